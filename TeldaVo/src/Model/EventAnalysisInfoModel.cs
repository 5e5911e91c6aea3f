/*
 * Holds what is shown for the event being browsed: the event counts, the zero-based index of the
 * current event, and its attributes as ready-made strings. The Display properties turn the numbers
 * into text, and DisplayCurrentEvent also shifts the index to one-based.
 */
using System;
using ZalraNo;

namespace TeldaVo.Model
{
	class EventAnalysisInfoModel
	{
		private int numberOfEvents;
		private int numberOfEventsWithData;
		private int currentEvent;
		
		public int NumberOfEvents
		{
			get { return numberOfEvents; }
			set { numberOfEvents = value; }
		}
		
		public int NumberOfEventsWithData
		{
			get { return numberOfEventsWithData; }
			set { numberOfEventsWithData = value; }
		}
		
		private string currentEventDisplay = "";
		private string dateTime = "";
		private string eventType = "";
		private string nominalVoltage = "";
		private string triggerPhase = "";
		private string eventId = "";
		private string s0 = "";
		
		public string S0
		{
			get { return s0; }
			set { s0 = value; }
		}
		
		/// <summary>
		/// The plain ToString of NumberOfEvents, with no formatting.
		/// </summary>
		public string DisplayNumberOfEvents
		{
			get { return numberOfEvents.ToString(); }
		}
		
		public int CurrentEvent
		{
			get { return currentEvent; }
			set { currentEvent = value; }
		}
		
		public string DisplayCurrentEvent
		{
			get
			{
				// Turns the zero-based index into a one-based number, so index 0 shows as "1".
				return (currentEvent + 1).ToString();
			}
		}
		
		public string DateTime
		{
			get { return dateTime; }
			set { dateTime = value; }
		}
		
		public string EventType
		{
			get { return eventType; }
			set { eventType = value; }
		}
		
		public string TriggerPhase
		{
			get { return triggerPhase; }
			set { triggerPhase = value; }
		}
		
		public string NominalVoltage
		{
			get { return nominalVoltage; }
			set { nominalVoltage = value; }
		}
		
		public string EventId
		{
			get { return eventId; }
			set { eventId = value; }
		}
	}
}
