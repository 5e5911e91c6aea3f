using System;
using System.Collections;
using System.Collections.Generic;

namespace ZalraNo.Model.Event
{
    /// <summary>
    /// A parsed .mpq file: the overview values, the events with their recorded data, the reports,
    /// the configuration blocks, the long-time data (keyed by LTD id) and the comments. Every
    /// collection is created here; the parser only fills them.
    /// </summary>
    public class MPQ
    {
        private ParameterCollection configuration = new ParameterCollection();

        public MPQ()
        {
            LongTimeDataHelper = new LtdHelper(this);
            PQModel = "";
            SerialNumber = "";
            Version = "";
            UnitName = "";
            NoOfSags = NoOfSwells = NoOfTransients = NoOfShortInterrupts = NoOfLongInterrupts = -1;
            Events = new Dictionary<int, Event>();
            RecordedEventDataCollection = new Dictionary<int, RecordedEventData>();
            Reports = new Dictionary<int, Report>();
            ConfigurationHistory = new Dictionary<int, ParameterCollection>();
            LongTimeDataCollection = new Dictionary<string, LongTimeData>();
            EventComments = new Dictionary<int, string>();
            LongTimeDataComments = new Dictionary<string, string>();
            EventIdsDuplicateHeaderIds = new List<int>();
            EventIdsCorruptHeaders = new List<int>();
            EventIdsSkippedEventData = new List<int>();
            EventIdsDuplicateEventData = new List<int>();
        }

        /// <summary>True when the file starts with an mpq2 XML overview.</summary>
        public bool HasOverview { get; set; }
        public string PQModel { get; set; }
        public string SerialNumber { get; set; }
        public string Version { get; set; }
        /// <summary>The meter's name from the configuration (key AH), or set by the user.</summary>
        public string UnitName { get; set; }

        /// <summary>Counts from the overview; -1 when missing or unreadable.</summary>
        public int NoOfSags { get; set; }
        public int NoOfSwells { get; set; }
        public int NoOfTransients { get; set; }
        public int NoOfShortInterrupts { get; set; }
        public int NoOfLongInterrupts { get; set; }

        public Dictionary<int, Event> Events { get; private set; }
        public Dictionary<int, RecordedEventData> RecordedEventDataCollection { get; private set; }
        public Dictionary<int, Report> Reports { get; private set; }
        public Dictionary<int, ParameterCollection> ConfigurationHistory { get; private set; }
        public Dictionary<string, LongTimeData> LongTimeDataCollection { get; private set; }
        public LtdHelper LongTimeDataHelper { get; private set; }

        /// <summary>Event comments keyed by event id.</summary>
        public Dictionary<int, string> EventComments { get; private set; }
        /// <summary>Long-time-data comments keyed by chart tag (e.g. "FREQUENCY").</summary>
        public Dictionary<string, string> LongTimeDataComments { get; private set; }

        public List<int> EventIdsDuplicateHeaderIds { get; private set; }
        public List<int> EventIdsCorruptHeaders { get; private set; }
        public List<int> EventIdsSkippedEventData { get; private set; }
        public List<int> EventIdsDuplicateEventData { get; private set; }

        /// <summary>The meter configuration of the file (the last configuration block); empty when the file has none.</summary>
        public ParameterCollection Configuration
        {
            get { return configuration; }
        }

        public void SetConfiguration(Hashtable config)
        {
            configuration = config as ParameterCollection ?? new ParameterCollection(config);
        }

        /// <summary>
        /// True when an event or a long-time series is stamped before 2000 (an unset clock) or more
        /// than a day in the future.
        /// </summary>
        public bool BadTimesIncluded
        {
            get
            {
                foreach (Event ev in Events.Values)
                    if (IsBadTime(ev.Time))
                        return true;
                foreach (LongTimeData ltd in LongTimeDataCollection.Values)
                    if (IsBadTime(ltd.StartTime) || IsBadTime(ltd.StopTime))
                        return true;
                return false;
            }
        }

        private static bool IsBadTime(DateTime time)
        {
            return time < new DateTime(2000, 1, 1) || time > DateTime.Now.AddDays(1);
        }
    }
}
