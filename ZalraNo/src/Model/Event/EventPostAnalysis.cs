using System;
using System.Collections.Generic;

namespace ZalraNo.Model.Event
{
    /// <summary>
    /// Keeps information about rank tests and other results from event data analyzer
    /// </summary>
    public class EventPostAnalysis
    {
        /// <summary>
        /// Attachable event
        /// </summary>
        private Event ev;
        /// <summary>
        /// Dip class info
        /// </summary>
        private DipClassInfo dipClass = null;
        /// <summary>
        /// U1 RMS values for post analysis
        /// </summary>
        private List<Double> rMS_U1 = null;
        /// <summary>
        /// U2 RMS values for post analysis
        /// </summary>
        private List<Double> rMS_U2 = null;
        /// <summary>
        /// U3 RMS values for post analysis
        /// </summary>
        private List<Double> rMS_U3 = null;
        /// <summary>
        /// Symmetric component positive sequence list
        /// </summary>
        private List<Double> symmComp_Positive = null;
        /// <summary>
        /// Symmetric component negative sequence list
        /// </summary>
        private List<Double> symmComp_Negative = null;
        /// <summary>
        /// Symmetric component zero sequence list
        /// </summary>
        private List<Double> symmComp_Zero = null;
        /// <summary>
        /// Dip class value lits
        /// </summary>
        private List<Double> dipClassValues = null;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ev">Event to attach analysis results to</param>
        public EventPostAnalysis(Event ev)
        {
            // ev is used unchecked by IsDipClassPossible, so a null event makes that property
            // throw.
            this.ev = ev;
        }
        /// <summary>
        /// Dip class information
        /// </summary>
        public DipClassInfo DipClass { get { return dipClass; } set { dipClass = value; } }
        /// <summary>
        /// Check if it is possible to do dip class analysis for this event
        /// </summary>
        public bool IsDipClassPossible {
            // True only for event types "020", "021" or "030" that have at least one WAVE data
            // item. Other analysis fields are not checked here.
            get
            {
                // Only possible with specific trigger types and when wave is available
                if(ev.EventType.Equals(Event.SAG) || ev.EventType.Equals(Event.SPECIAL_SAG) || ev.EventType.Equals(Event.SWELL))
                {
                    // Both HasData and a non-null Data are required, since one can be set without
                    // the other.
                    if (ev.HasData && ev.Data != null)
                    {
                        foreach (var dataItem in ev.Data.Values)
                        {
                            if (dataItem.DataTypeAsType == RecordDataModel.EventDataType.WAVE)
                                return true;
                        }
                    }
                }
                // Covers other event types, events with no data, and data without a waveform.
                return false; 
            } 
        }
        /// <summary>
        /// RMS values for powerfactor analysis (U1)
        /// </summary>
        public List<Double> RMS_U1 { get { return rMS_U1; } set { rMS_U1 = value; } }
        /// <summary>
        /// RMS values for powerfactor analysis (U2)
        /// </summary>
        public List<Double> RMS_U2 { get { return rMS_U2; } set { rMS_U2 = value; } }
        /// <summary>
        /// RMS values for powerfactor analysis (U3)
        /// </summary>
        public List<Double> RMS_U3 { get { return rMS_U3; } set { rMS_U3 = value; } }
        /// <summary>
        /// Symmetric component analysis positive sequence component
        /// </summary>
        public List<Double> SymmComp_Positive { get { return symmComp_Positive; } set { symmComp_Positive = value; } }
        /// <summary>
        /// Symmetric component analysis negative sequence component
        /// </summary>
        public List<Double> SymmComp_Negative { get { return symmComp_Negative; } set { symmComp_Negative = value; } }
        /// <summary>
        /// Symmetric component analysis zero sequence component
        /// </summary>
        public List<Double> SymmComp_Zero { get { return symmComp_Zero; } set { symmComp_Zero = value; } }
        /// <summary>
        /// Dip class categories
        /// </summary>
        public List<Double> DipClassValues { get { return dipClassValues; } set { dipClassValues = value; } }
    }
}
