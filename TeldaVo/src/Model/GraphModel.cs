/*
 * Describes one plotted series: its points, start time, color, dash style and name, whether point
 * markers are drawn, whether it uses the second y axis, and a list of flagged indexes. ChartModel
 * collects these and reads StartTime to find a chart's earliest start.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D ;


namespace TeldaVo.Model
{
    public class GraphModel
    {
        /// <summary>
        /// An untyped list; AddPoint stores PointF values, but the setter accepts a list holding
        /// anything.
        /// </summary>
        private System.Collections.ArrayList points = new System.Collections.ArrayList();
        private DateTime startTime;
        private System.Drawing.Color color = Color.Black; 
        /// <summary>
        /// Never set here, so it starts as DashStyle.Solid, the enum's zero value.
        /// </summary>
        private System.Drawing.Drawing2D.DashStyle dashStyle ;
        private string graphName = "" ;
        private bool showPoints; 
        private bool isY2Axis ;
        
        /// <summary>
        /// Starts empty; the setter swaps in the caller's list reference.
        /// </summary>
        private List<int> flaggedIndexes = new List<int>();

        public GraphModel()
        {}

		public List<int> FlaggedIndexes
		{
			get {return flaggedIndexes;}
			set {flaggedIndexes = value;}
		}
		
        public System.Collections.ArrayList Points
        {
            get { return points; }
            set { points = value; }
        }

        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        public DashStyle DashStyle
        {
            get { return dashStyle; }
            set { dashStyle = value; }
        }

        public System.Drawing.Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public string GraphName
        {
            get { return graphName; }
            set { graphName = value; }
        }

        public bool ShowPoints
        {
            get { return showPoints; }
            set { showPoints = value; }
        }

        public bool IsY2Axis
        {
            get { return isY2Axis; }
            set { isY2Axis = value; }
        }
        
        public void ClearPoints()
        {
        	points.Clear();
        }
        
        /// <summary>
        /// PointF is a struct, so each point is boxed as it goes into the ArrayList.
        /// </summary>
        public void AddPoint(PointF point)
        {
        	points.Add(point);
        }
    }
}
