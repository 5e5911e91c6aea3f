using System;
using System.Collections;
using System.Windows.Forms;
using ZalraNo;
using ZalraNo.Model.Event;
using ZalraNo.Utils;

namespace TeldaVo.Model
{
	/// <summary>
	/// EventLog model handles all event data and keeps track of user input
	/// </summary>

	internal class EventLogInfoModel
	{
		// Event Log Data
		private String eventType             = "";
		private String eventTypeNumber       = "";
		private String eventNr               = "";
		private String trigPhase             = "";
		private String duration              = "";
		private String deviationUdiffV       = "";
		private String deviationUdiffPerc    = "";
		private String nominalValue          = "";
		private String slidingReference      = "";
		private String dataGraph             = "";
		private String direction             = "";

		// For event log
		private Hashtable dataFieldsHashtable= new Hashtable();

	        public EventLogInfoModel()
		{
		}


		/// <summary>
		/// Expects slash-separated parts in the order phase, duration, deviation in volts,
		/// deviation in percent, nominal value; for "L1/0.5/12/5.2/230" trigPhase is "L1" and
		/// nominalValue is "230".
		/// </summary>
		public void UpdateValues( String values )
		{
			// Split string into the different parts

			// A null argument throws here.
			String[] arr = values.Split(new char[]{'/'});
			// Fields beyond the fifth part are ignored; fields with no matching part keep their
			// previous values, so a short string only partly overwrites earlier data.
			for (int i=0; i<arr.Length; i++)
			{
				// Event type, number, sliding reference, graph and direction are never set from
				// this string and must be assigned through their properties.
				switch(i)
				{
					case 0:
						trigPhase = arr[i];
						break;
					case 1:
						duration = arr[i];
						break;
					case 2:
						deviationUdiffV = arr[i];
						break;
					case 3:
						deviationUdiffPerc = arr[i];
						break;
					case 4:
          					nominalValue = arr[i];
						break;
				}
			}
		}

		/// <summary>
		/// Get set EventTypeNumber
		/// </summary>
		public String EventTypeNumber
		{
			get{ return eventTypeNumber; }
			set{ eventTypeNumber = value; }
		}

		/// <summary>
		/// Get set EventType
		/// </summary>
		public String EventType
		{
			get{ return eventType; }
			set{ eventType = value; }
		}

		/// <summary>
		/// Get set EventNr
		/// </summary>
		public String EventNr
		{
			get{ return eventNr; }
			set{ eventNr = value; }
		}

		/// <summary>
		/// Get set TrigPhase
		/// </summary>
		public String TrigPhase
		{
			get{ return trigPhase; }
			set{ trigPhase = value; }
		}

		/// <summary>
		/// Get set Duration
		/// </summary>
		public String Duration
		{
			get{ return duration; }
			set{ duration = value; }
		}

		/// <summary>
		/// Get set DeviationUdiffV
		/// </summary>
		public String DeviationUdiffV
		{
			get{ return deviationUdiffV; }
			set{ deviationUdiffV = value; }
		}

		/// <summary>
		/// Get set DeviationUdiffPerc
		/// </summary>
		public String DeviationUdiffPerc
		{
			get{ return deviationUdiffPerc; }
			set{ deviationUdiffPerc = value; }
		}

		/// <summary>
		/// Get set NominalValue
		/// </summary>
		public String NominalValue
		{
			get{ return nominalValue; }
			set{ nominalValue = value; }
		}

		/// <summary>
		/// Get set SlidingReference
		/// </summary>
		public String SlidingReference
		{
			get{ return slidingReference; }
			set{ slidingReference = value; }
		}

		/// <summary>
		/// Get set DataGraph
		/// </summary>
		public String DataGraph
		{
			get{ return dataGraph; }
			set{ dataGraph = value; }
		}

		/// <summary>
		/// Get set Direction
		/// </summary>
		public String Direction
		{
			get{ return direction; }
			set{ direction = value; }
		}

		/// <summary>
		/// Get set DataFieldHashtable
		/// </summary>
		public Hashtable DataFieldsHashtable
		{
			// The setter replaces the table by reference, so the model and the caller share one
			// table.
			get{ return dataFieldsHashtable; }
			set{ dataFieldsHashtable = value; }
		}
	}
}
