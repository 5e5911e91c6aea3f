/*
 * Describes one chart: its name, axis labels and chart type, an optional Event being charted, a GI
 * channel number, and the GraphModel series drawn in it. The x-axis label starts as
 * AppTextsCalrevel.TIME and the type starts as EVENT. DateTimeStart finds the earliest start time
 * across the graphs.
 */
using System;
using ZalraNo;

using ZalraNo.Model.Event ;

namespace TeldaVo.Model
{
    public class ChartModel
    {
    	private string chartName = "" ;
    	private string xAxisLabel = "";
    	private string y1AxisLabel = "";
    	private string y2AxisLabel = "";
    	
    	public Event ChartedEvent
    	{
    		get { return chartedEvent; }
    		set { chartedEvent = value; }
    	}
    	
    	public ChartType Type
    	{
    		get { return _type; }
    		set { _type = value; }
    	}
    	
    	private Event chartedEvent = null ;
    	public int GIChannel
    	{
    		get { return _gIChannel; }
    		set { _gIChannel = value; }
    	}
    	
    	private int _gIChannel = 0;
    	
    	private ChartType _type = ChartType.EVENT;
    	
    	/// <summary>
    	/// Holds GraphModel objects; DateTimeStart casts every element, so any other type set in
    	/// through GraphList throws InvalidCastException there.
    	/// </summary>
    	private System.Collections.ArrayList graphList = new System.Collections.ArrayList();

        public enum ChartType
        {
            VOLTAGE_CURRENT,
            GI,
            FLICKER,
            UNBALANCE,
            HARMONICS_THD,
            HARMONICS,
            POWER,
            FREQUENCY,
            EVENT,
            DIGITAL_INPUTS,
            CURRENT,
            HARMONICS_CURRENT,
            HARMONICS_THD_CURRENT,
            ENERGY,
        	INTERHARMONICS,
        	POWERHARMONICS
        };
    
        public ChartModel()
        {
        	XAxisLabel = AppTextsCalrevel.TIME;
        }
        
        
        /// <summary>
        /// Scans for the smallest StartTime, so graphs starting at 10:00 and 09:30 give 09:30, and
        /// an empty list returns DateTime.MaxValue.
        /// </summary>
        public DateTime DateTimeStart
        {
            get
            {
                DateTime dt = DateTime.MaxValue;
                foreach (Object o in graphList)
                {
                    GraphModel gm = (GraphModel)o;
                    if (gm.StartTime < dt)
                        dt = gm.StartTime;
                }
                return dt;
            }

        }
        
        public string ChartName
        {
            get { return chartName; }
            set { chartName = value; }
        }

        public string XAxisLabel
        {
            get { return xAxisLabel; }
            set { xAxisLabel = value; }
        }

        public string Y1AxisLabel
        {
            get { return y1AxisLabel; }
            set { y1AxisLabel = value; }
        }

        public string Y2AxisLabel
        {
            get { return y2AxisLabel; }
            set { y2AxisLabel = value; }
        }
    

        public System.Collections.ArrayList GraphList
        {
            get { return graphList; }
            set { graphList = value; }
        }

        /// <summary>
        /// A null argument is ignored, so entries added through this method are never null.
        /// </summary>
        public void AddGraph(GraphModel graphModel)
        {
            if (graphModel != null)
            {
                graphList.Add(graphModel);
            }
        }
    }
}
