/*
 * Holds one measured power-quality event as a flat record: a type code, a timestamp, ten
 * floating-point fields F0–F9, three integer fields S0–S2 and free text. It reads those generic
 * fields differently for each event type. The Has* properties decide from EventType which fields
 * carry meaning. The nullable typed properties (Duration, VoltageValue and so on) read the
 * matching field only when that check passes, and the Display* properties format the result as
 * text or return an empty string. Static helpers map type codes to localized names through
 * resource keys, and EventToMpq writes an event and its recorded data blocks out as MPQ text with
 * embedded binary samples.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.IO.Compression;
using ZalraNo.Utils;
using ZalraNo.Parsing;

namespace ZalraNo.Model.Event
{
    /// <summary>
    /// En hendelse, som kan inneholde et utklipp av med spenning og strøm fra
    /// alle målte kanaler. Hendelser kan beskrives som en type (se egenskapen 
    /// EventType), og alle hendelsene har et antall standardfelter med
    /// løssere definerte innhold. Hva disse betyr beskrives i forklaringen
    /// til de ulike hendelsene.
    /// 
    /// For hendelser som har data tilhørende seg, må disse legges til i 
    /// egenskapen Data.
    /// </summary>
    [Serializable]
    public class Event
    {
        #region static stuff

        /// <summary>
        /// Type codes are three-digit strings matched by exact string equality in every switch
        /// below, so a code read from a file must match character for character, leading zeros
        /// included.
        /// </summary>
        public const string SHORT_INTERRUPT = "000";
        public const string LONG_INTERRUPT = "010";
        public const string SAG = "020";
        public const string SPECIAL_SAG = "021";
        public const string VOLTAGE_STEP = "025";
        public const string SWELL = "030";
        public const string ZERO_VOLTAGE_FAULT = "035";
        public const string DC_TRIG = "036";
        public const string TRANSIENT = "040";
        public const string MANUALLY_TRIGGED_RECORDING = "041";
        public const string HV_TRANSIENT = "045";
        public const string NORM_REPORT_OK = "050";
        public const string NORM_REPORT_FAILED = "051";
        public const string HF_TRIG = "070";
        public const string DIGITAL_TRIG_RISING_EDGE = "080";
        public const string DIGITAL_TRIG_FALLING_EDGE = "081";
        public const string PROTROL_INTERMITTENT = "087";
        public const string PROTROL_GROUND_FAULT = "088";
        public const string CURRENT_INRUSH = "090";
        /// <summary>
        /// Each deviation and alarm code comes in a pair, where the end or stop code is the start
        /// code plus one, for example 100 and 101 or 172 and 173.
        /// </summary>
        public const string DEVIATION_VOLTAGE_VAR_MAX_START = "100";
        public const string DEVIATION_VOLTAGE_VAR_MAX_END = "101";
        public const string DEVIATION_VOLTAGE_VAR_MIN_START = "110";
        public const string DEVIATION_VOLTAGE_VAR_MIN_END = "111";
        public const string DEVIATION_HARM_U_THD_MAX_START = "120";
        public const string DEVIATION_HARM_U_THD_MAX_END = "121";
        public const string DEVIATION_FLICKER_PLT_MAX_START = "130";
        public const string DEVIATION_FLICKER_PLT_MAX_END = "131";
        public const string DEVIATION_FLICKER_PST_MAX_START = "140";
        public const string DEVIATION_FLICKER_PST_MAX_END = "141";
        public const string DEVIATION_UNBALANCE_MAX_START = "150";
        public const string DEVIATION_UNBALANCE_MAX_END = "151";
        public const string VOLTAGE_ALARM_ZALVIVO_START = "160";
        public const string VOLTAGE_ALARM_ZALVIVO_END = "161";
        public const string DEVIATION_POWER_PTOT_MAX_START = "170";
        public const string DEVIATION_POWER_PTOT_MAX_STOP = "171";
        public const string DEVIATION_POWER_QTOT_MAX_START = "172";
        public const string DEVIATION_POWER_QTOT_MAX_STOP = "173";
        public const string UNIT_TIME_SYNCHRONIZED = "200";
        public const string SYSTEM_INFO_START_AFTER_ERASE = "201";
        public const string SYSTEM_INFO_PARTIAL_DOWNLOAD_FAILED = "202";
        public const string PARAMETER_SETUP = "203";
        public const string CONFIGURATION_HISTORY = "204";
        public const string UNIT_CONNECTED = "210";
        public const string DATA_TRANSMISSION_SUCCESSFUL = "220";
        public const string COMMUNICATION_INTERRUPTED = "230";
        public const string TEMPERATURE_ALARM_MAX = "240";

        /// <summary>
        /// Holds each of the 46 type constants declared above exactly once; the literal codes "082"
        /// and "083" accepted by HasDigitalTrigPhase are not in it.
        /// </summary>
        public static string[] EVENT_TYPES = { SHORT_INTERRUPT, LONG_INTERRUPT, SAG, SPECIAL_SAG, VOLTAGE_STEP, SWELL, ZERO_VOLTAGE_FAULT, DC_TRIG, TRANSIENT, MANUALLY_TRIGGED_RECORDING,
            HV_TRANSIENT,NORM_REPORT_OK,NORM_REPORT_FAILED, HF_TRIG, DIGITAL_TRIG_RISING_EDGE, DIGITAL_TRIG_FALLING_EDGE,
            PROTROL_GROUND_FAULT, PROTROL_INTERMITTENT, CURRENT_INRUSH, DEVIATION_VOLTAGE_VAR_MAX_START, DEVIATION_VOLTAGE_VAR_MAX_END,
            DEVIATION_VOLTAGE_VAR_MIN_START,DEVIATION_VOLTAGE_VAR_MIN_END,DEVIATION_HARM_U_THD_MAX_START,DEVIATION_HARM_U_THD_MAX_END,
            DEVIATION_FLICKER_PLT_MAX_START,DEVIATION_FLICKER_PLT_MAX_END,DEVIATION_FLICKER_PST_MAX_START, DEVIATION_FLICKER_PST_MAX_END,
            DEVIATION_UNBALANCE_MAX_START, DEVIATION_UNBALANCE_MAX_END, VOLTAGE_ALARM_ZALVIVO_START,VOLTAGE_ALARM_ZALVIVO_END, 
            DEVIATION_POWER_PTOT_MAX_START, DEVIATION_POWER_PTOT_MAX_STOP,DEVIATION_POWER_QTOT_MAX_START, DEVIATION_POWER_QTOT_MAX_STOP, 
            UNIT_TIME_SYNCHRONIZED,SYSTEM_INFO_START_AFTER_ERASE,SYSTEM_INFO_PARTIAL_DOWNLOAD_FAILED,PARAMETER_SETUP,CONFIGURATION_HISTORY,
            UNIT_CONNECTED,DATA_TRANSMISSION_SUCCESSFUL, COMMUNICATION_INTERRUPTED, TEMPERATURE_ALARM_MAX};

        /// <summary>
        /// Returns a new list filled from EVENT_TYPES in the same order, so callers can add or
        /// remove entries without changing the shared array.
        /// </summary>
        public static List<string> GetEventTypes()
        {
            List<string> types = new List<string>();
            foreach (string t in EVENT_TYPES) types.Add(t);
            return types;
        }
        #endregion

        #region internal flags

        private bool hackHideData = false;

        /// <summary>
        /// When set, HasData reports false whatever S0 and EventType say, so DisplayHasData then
        /// shows the no text; only code in the same assembly can set it.
        /// </summary>
        internal bool HackHideData
        {
            get { return hackHideData; }
            set { hackHideData = value; }
        }

        #endregion

        #region fields

        private DateTime time = DateTime.MinValue;
        private int eventId;
        private string eventType = "";
        string code = "";
        string comment = "";
        /// <summary>
        /// What each F and S field means depends on EventType; the property comments give the usual
        /// use, and the Has* properties decide which fields the typed accessors read.
        /// </summary>
        private double f0;
        private double f1;
        private double f2;
        private double f3;
        private double f4;
        private double f5;
        private double f6;
        private double f7;
        private double f8;
        private double f9;
        private int s0;
        private int s1;
        private int s2;
        private string text = "";
        long dbId = -1;
        #endregion

        #region constructors

        /// <summary>
        /// Both constructors create an EventPostAnalysis bound to this instance, so PostAnalysis is
        /// non-null unless a caller later sets it otherwise. With this constructor EventType stays
        /// empty, so every Has* property and IsReport return false and every typed value is null.
        /// </summary>
        public Event()
        {
            _postAnalysis = new EventPostAnalysis(this);
        }

        /// <summary>
        /// Copies each argument into its field; Code, Comment, Data and DbId keep their defaults
        /// and must be set separately.
        /// </summary>
        public Event(int eventId, DateTime time, string eventType, double f0, double f1, double f2, double f3, double f4,
            double f5, double f6, double f7, double f8, double f9, int s0, int s1, int s2, string text)
        {
            this.eventId = eventId;
            this.time = time;
            this.eventType = eventType;
            this.f0 = f0;
            this.f1 = f1;
            this.f2 = f2;
            this.f3 = f3;
            this.f4 = f4;
            this.f5 = f5;
            this.f6 = f6;
            this.f7 = f7;
            this.f8 = f8;
            this.f9 = f9;
            this.s0 = s0;
            this.s1 = s1;
            this.s2 = s2;
            this.text = text;
            _postAnalysis = new EventPostAnalysis(this);
        }

        #endregion

        #region properties

        /// <summary>
        /// Information about the underlying raw data for this event, if any.
        /// 
        /// May be null depending on how the object was created, some parse 
        /// methods do not parse the data associated with the event because
        /// of performance issues. Since most events do not have any data they
        /// will be null except for true transients.
        /// </summary>
        RecordedEventData eventData;
        /// <summary>
        /// EventToMpq takes recorded data as its own argument and does not read this property.
        /// </summary>
        public RecordedEventData Data
        {
            get { return eventData; }
            set { eventData = value; }
        }


        EventPostAnalysis _postAnalysis;
        public EventPostAnalysis PostAnalysis
        {
            get { return _postAnalysis; }
            set { _postAnalysis = value; }
        }

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }


        public long DbId
        {
            get
            {
                return dbId;
            }
            set
            {
                dbId = value;
            }
        }



        /// <summary>
        /// Internal identification number for the event. Typically corresponds
        /// to it's place in a parsed MPQ file, which is also when an instance
        /// of this class is created.
        /// </summary>
        public int EventId
        {
            get { return eventId; }
            set { eventId = value; }
        }

        /// <summary>
        /// Formats Time through Parser.DateTimeToString; EventList sorts this column by Time rather
        /// than by the formatted text.
        /// </summary>
        public string DisplayTime
        {
            get { return Parser.DateTimeToString(time); }
        }

        /// <summary>
        /// Time of the event
        /// </summary>
        public DateTime Time
        {
            get { return time; }
            set { time = value; }
        }

        /// <summary>
        /// Looks up the resource key "EVENT_" plus the type code, for example "EVENT_020" for SAG.
        /// The upper-case unknown text is returned only when the lookup throws; a lookup that finds
        /// no entry returns whatever GetString gives back.
        /// </summary>
        public string DisplayEventType 
        { 
            get
            {
                string translated = AppTextsCalrevel.UNKNOWN.ToUpper();
                try
                {
                    translated = AppTextsCalrevel.ResourceManager.GetString("EVENT_" + EventType);
                }
                catch
                {
                }
                return translated;
            }
        }

        /// <summary>
        /// Denotes the type of event. Assumed to be the number-part of the basic file name.
        /// _000_ = Short interruption
        /// _010_ = Long interruption _020_ = Sag (dip)
        /// _030_ = Swell (swelling)
        /// _035_ = Zero voltage fault
        /// _040_ = Transient
        /// _045_ = High Voltage transient
        /// _050_ = Norm report OK, _051_ = Norm report failed
        /// </summary>
        public string EventType
        {
            get { return eventType; }
            set { eventType = value; }
        }


        /// <summary>
        /// Field 0 (trig phase) [AUC-{0-3}]
        /// </summary>
        public double F0
        {
            get { return f0; }
            set { f0 = value; }
        }

        /// <summary>
        /// Field 1 (duration) [AF in seconds, typically]
        /// </summary>
        public double F1
        {
            get { return f1; }
            set { f1 = value; }
        }

        /// <summary>
        /// Field 2 (voltage) [AF Volt]
        /// </summary>
        public double F2 { get { return f2; } set { f2 = value; } }


        /// <summary>
        /// Field 3 (percentage of nominal voltage)
        /// </summary>
        public double F3
        {
            get { return f3; }
            set { f3 = value; }
        }

        /// <summary>
        /// Field 4 (nominal voltage)
        /// </summary>
        public double F4
        {
            get { return f4; }
            set { f4 = value; }
        }

        /// <summary>
        /// Field 5 (dual trig time) [AF single = 0.000E+00 dual = -2,000E-02]
        /// </summary>
        public double F5
        {
            get { return f5; }
            set { f5 = value; }
        }

        /// <summary>
        /// Field 6 (voltage for transients)
        /// </summary>
        public double F6
        {
            get { return f6; }
            set { f6 = value; }
        }

        /// <summary>
        /// Field 7 (direction) [AF] 1 = Upstream, 2 = Downstream
        /// </summary>
        public double F7
        {
            get { return f7; }
            set { f7 = value; }
        }

        /// <summary>
        /// Field 8 (trig offset) [AF seconds]
        /// </summary>
        public double F8
        {
            get { return f8; }
            set { f8 = value; }
        }

        /// <summary>
        /// Field 9 (effect loss) [AF Watt]
        /// </summary>
        public double F9
        {
            get { return f9; }
            set { f9 = value; }
        }

        /// <summary>
        /// Field 0 (sample frequency of attached data) [AS Hz]
        /// </summary>
        public int S0
        {
            get { return s0; }
            set { s0 = value; }
        }

        /// <summary>
        /// Field 1 (cycles before event) [A32 = fixed 16]
        /// </summary>
        public int S1
        {
            get { return s1; }
            set { s1 = value; }
        }

        /// <summary>
        /// Field 2 (cycles after event) [A32 = fixed 48]
        /// </summary>
        public int S2
        {
            get { return s2; }
            set { s2 = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }


        /// <summary>
        /// The internal ID + 1
        /// </summary>
        public int DisplayEventId
        {
            // Converts the zero-based EventId to a one-based number for display, so EventId 0
            // shows as 1.
            get {
                return this.EventId + 1;
            }
        }

        /// <summary>
        /// Converts F0 to a one-based phase number: F0 = 2.0 gives "3", and a fractional value such
        /// as 1.7 is truncated to 1 before one is added, giving "2". Only types with an analog or
        /// digital trig phase show anything.
        /// </summary>
        public string DisplayTrigPhase
        {
            get
            {
                if (this.HasTrigPhase || this.HasDigitalTrigPhase)
                {
                    try
                    {
                        return ((int)this.F0+1).ToString();
                    }
                    catch (Exception exc)
                    {
                       
                       // Any failure is rethrown with the event type and id so the offending
                       // record can be located.
                       throw new Exception("Failed to parse trig phase value from F0, event type "+EventType+" event id "+EventId, exc);
                    }
                }
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Reads the direction from F7 by exact comparison: 1 maps to the upstream text, 2 to
        /// downstream and any other value to unknown. Types without a direction get an empty
        /// string, not the unknown text.
        /// </summary>
        public string DisplayDirection
        {
            get
            {
                if (this.HasDirection)
                {
                    if (f7 == (double)1) return AppTextsCalrevel.UPSTREAM;
                    else if (f7 == (double)2) return AppTextsCalrevel.DOWNSTREAM;
                    else return AppTextsCalrevel.UNKNOWN;
                }
                return "";
            }
        }

        /// <summary>
        /// Empty whenever Duration is null, which is the case for every type that HasDuration
        /// rejects.
        /// </summary>
        public string DisplayDuration
        {
            get
            {
                if (this.Duration != null)
                {
                    return Parser.SecondsToTimeString(this.Duration.Value);
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Reads F1 only for types that HasDuration accepts. For TRANSIENT and HF_TRIG, F1 is
        /// divided by one million, so F1 = 2500 yields 0.0025; the other accepted types return F1
        /// unchanged. Returning null rather than zero keeps "no duration" distinct from a
        /// zero-length one when sorting and displaying.
        /// </summary>
        public double? Duration
        {
            get
            {
                double? val = null;
                if (this.HasDuration)
                {
                    switch (this.EventType)
                    {
                        case SHORT_INTERRUPT:
                        case LONG_INTERRUPT:
                        case SAG:
                        case VOLTAGE_STEP:
                        case SPECIAL_SAG:
                        case SWELL:
                        case ZERO_VOLTAGE_FAULT:
                            val = this.F1;
                            break;
                        case TRANSIENT:
                        case HV_TRANSIENT:
                        case HF_TRIG:
                            val = this.F1 / 1000000.0;
                            break;
                        case PROTROL_GROUND_FAULT:
                        case PROTROL_INTERMITTENT:
                            val = this.F1;
                            break;
                        default:
                            val = this.F1;
                            break;
                    }

                }
                return val;
            }

        }

        public string DisplayVoltage
        {
            get
            {
                if (this.VoltageValue != null)
                {
                    return Parser.DoubleToUnit(this.VoltageValue.Value, "V");
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Takes F6 for TRANSIENT and F2 for the other voltage-carrying types (SAG, VOLTAGE_STEP,
        /// SPECIAL_SAG, SWELL, ZERO_VOLTAGE_FAULT); all other types give null.
        /// </summary>
        public double? VoltageValue
        {
            get
            {
                double? val = null;
                if (this.HasVoltageValue)
                {
                    if (this.EventType.Equals(Event.TRANSIENT))
                    {
                        val = this.F6;
                    }
                    else
                    {
                        val = this.F2;
                    }
                }
                return val;
            }

        }

        /// <summary>
        /// Formats with the "N" pattern and Parser.NfiView, then appends a space and a percent
        /// sign.
        /// </summary>
        public string DisplayPercentageOfUnom
        {
            get
            {
                if (this.PercentageOfUnom != null)
                {
                    return this.PercentageOfUnom.Value.ToString("N", Parser.NfiView) + " %";
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// F3 is read only for SAG, SPECIAL_SAG and SWELL.
        /// </summary>
        public double? PercentageOfUnom
        {
            get
            {
                double? val = null;
                if (this.HasPercentageOfUnom)
                {
                    val = this.F3;
                }
                return val;
            }

        }

        public string DisplayNominalVoltage
        {
            get
            {
                if (this.NominalVoltage != null)
                {
                    return Parser.DoubleToUnit(this.NominalVoltage.Value, "V");
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// F4 is read only for SAG, SPECIAL_SAG, VOLTAGE_STEP and SWELL.
        /// </summary>
        public double? NominalVoltage
        {
            get
            {
                double? val = null;
                if (this.HasNominalVoltage)
                {
                    val = this.F4;
                }
                return val;
            }

        }

        /// <summary>
        /// This list gates Duration, so a type added here also needs a case in Duration's switch if
        /// its F1 must be scaled.
        /// </summary>
        public bool HasDuration
        {
            get
            {
                switch (this.EventType)
                {
                    case Event.SHORT_INTERRUPT:
                    case Event.LONG_INTERRUPT:
                    case Event.SAG:
                    case Event.VOLTAGE_STEP:
                    case Event.SPECIAL_SAG:
                    case Event.SWELL:
                    case Event.ZERO_VOLTAGE_FAULT:
                    case Event.TRANSIENT:
                    case Event.HF_TRIG:
                    case Event.PROTROL_GROUND_FAULT:
                    case Event.PROTROL_INTERMITTENT:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Gates VoltageValue; only TRANSIENT among these reads F6, so a new type that stores its
        /// voltage elsewhere also needs a change there.
        /// </summary>
        public bool HasVoltageValue
        {
            get
            {
                switch (this.EventType)
                {
                    case Event.SAG:
                    case Event.VOLTAGE_STEP:
                    case Event.SPECIAL_SAG:
                    case Event.SWELL:
                    case Event.ZERO_VOLTAGE_FAULT:
                    case Event.TRANSIENT:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public bool HasPercentageOfUnom
        {
            get
            {
                switch (this.EventType)
                {
                    case Event.SAG:
                    case Event.SPECIAL_SAG:
                    case Event.SWELL:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Does this type of event have a direction?
        /// </summary>
        public bool HasDirection
        {
            get
            {
                // Same three types as HasPercentageOfUnom; DisplayDirection checks this before it
                // inspects F7.
                switch (this.EventType)
                {
                    case Event.SAG:
                    case Event.SPECIAL_SAG:
                    case Event.SWELL:
                        return true;
                    default:
                        return false;
                }
            }
        }




        /// <summary>
        /// Does this type of event have a trigphase?
        /// </summary>
        public bool HasTrigPhase
        {
            // Covers the interruptions, sags, swells, steps, zero voltage faults, transients and
            // HF_TRIG, plus every deviation and voltage-alarm start/end pair from 100 to 161; the
            // power deviation codes 170 to 173 are not included.
            get
            {
                switch (this.EventType)
                {
                    case SHORT_INTERRUPT:
                    case LONG_INTERRUPT:
                    case SAG:
                    case SPECIAL_SAG:
                    case VOLTAGE_STEP:
                    case SWELL:
                    case ZERO_VOLTAGE_FAULT:
                    case TRANSIENT:
                    case HF_TRIG:
                    case HV_TRANSIENT:
                    case DEVIATION_VOLTAGE_VAR_MAX_START:
                    case DEVIATION_VOLTAGE_VAR_MAX_END:
                    case DEVIATION_VOLTAGE_VAR_MIN_START:
                    case DEVIATION_VOLTAGE_VAR_MIN_END:
                    case DEVIATION_HARM_U_THD_MAX_START:
                    case DEVIATION_HARM_U_THD_MAX_END:
                    case DEVIATION_FLICKER_PLT_MAX_START:
                    case DEVIATION_FLICKER_PLT_MAX_END:
                    case DEVIATION_FLICKER_PST_MAX_START:
                    case DEVIATION_FLICKER_PST_MAX_END:
                    case DEVIATION_UNBALANCE_MAX_START:
                    case DEVIATION_UNBALANCE_MAX_END:
                    case VOLTAGE_ALARM_ZALVIVO_START:
                    case VOLTAGE_ALARM_ZALVIVO_END:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public bool HasDigitalTrigPhase
        {
            get
            {
                // Accepts the two named digital-edge codes plus the literal codes "082" and "083",
                // which have no named constant; DisplayTrigPhase treats all four like the analog
                // trig phases.
                switch (this.EventType)
                {
                    case DIGITAL_TRIG_RISING_EDGE:
                    case DIGITAL_TRIG_FALLING_EDGE:
                    case "082":
                    case "083":
                        return true;
                    default:
                        return false;
                }
            }
        }




        public bool HasNominalVoltage
        {
            get
            {
                switch (this.EventType)
                {
                    case Event.SAG:
                    case Event.SPECIAL_SAG:
                    case Event.VOLTAGE_STEP:
                    case Event.SWELL:
                        return true;
                    default:
                        return false;
                }
            }
        }


        /// <summary>
        /// Does this event point to a report?
        /// </summary>
        public bool IsReport
        {
            get
            {
                // Only the two norm-report codes count, and HasData excludes these same codes.
                switch (this.EventType)
                {
                    case NORM_REPORT_OK:
                    case NORM_REPORT_FAILED:
                        return true;


                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Returns 1000 for SAG, SPECIAL_SAG and SWELL and 1 for every other type.
        /// </summary>
        public double GetScaleFactor()
        {
            switch (this.EventType)
            {
                case Event.SAG:
                case Event.SPECIAL_SAG:
                case Event.SWELL:
                    return 1000.0;
                default:
                    return 1.0;
            }

        }

        public string DisplayHasData
        {
            get {
                if (!HasData) return AppTextsCalrevel.NO;
                return AppTextsCalrevel.YES;
            }
        }

        /// <summary>
        /// Checks if this event has associated data. 
        /// </summary>
        public bool HasData
        {
            // Checks run in order: the hidden flag first, then an S0 of zero (S0 holds the sample
            // frequency of attached data), then the status and report codes listed below. Any
            // other case reports data. An S0 of 50 on a SAG therefore gives true, while the same
            // S0 on UNIT_CONNECTED gives false.
            get
            {
                if (HackHideData) return false;
                if (this.S0 == 0 ) return false;

                switch (this.EventType)
                {
                    case NORM_REPORT_OK:
                    case NORM_REPORT_FAILED:
                    case UNIT_TIME_SYNCHRONIZED:
                    case SYSTEM_INFO_START_AFTER_ERASE:
                    case SYSTEM_INFO_PARTIAL_DOWNLOAD_FAILED:
                    case PARAMETER_SETUP:
                    case CONFIGURATION_HISTORY:
                    case UNIT_CONNECTED:
                    case DATA_TRANSMISSION_SUCCESSFUL:
                        return false;


                    default:
                        return true;
                }
            }
        }
        #endregion

        #region static

        /// <summary>
        /// Six common types have their own plural text; every other code falls back to the singular
        /// name from GetName.
        /// </summary>
        public static string GetNamePlural(string eventType)
        {
            switch (eventType)
            {
                case SAG:
                    return AppTextsCalrevel.SAGS;
                case SWELL:
                    return AppTextsCalrevel.SWELLS;
                case SHORT_INTERRUPT:
                    return AppTextsCalrevel.SHORT_INTERRUPTS;
                case LONG_INTERRUPT:
                    return AppTextsCalrevel.LONG_INTERRUPTS;
                case VOLTAGE_STEP:
                    return AppTextsCalrevel.VOLTAGE_LEAPS;
                case TRANSIENT:
                    return AppTextsCalrevel.TRANSIENTS;
            }
            return GetName(eventType);
        }

        /// <summary>
        /// Builds the resource key as "EVENT_" plus the code; a missing or empty entry is replaced
        /// by the unknown text.
        /// </summary>
        public static string GetName(string eventType)
        {
            string name = AppTextsCalrevel.ResourceManager.GetString("EVENT_" + eventType);
            if (string.IsNullOrEmpty(name)) name = AppTextsCalrevel.UNKNOWN;
            return name;
        }

        /// <summary>
        /// Tries "EVENT_SHORT_" plus the code first, then the full name and finally the unknown
        /// text, so types without a short form show their long name.
        /// </summary>
        public static string GetShortName(string eventType)
        {
            string name = AppTextsCalrevel.ResourceManager.GetString("EVENT_SHORT_" + eventType);
            if (string.IsNullOrEmpty(name)) name = GetName(eventType);
            return name;
        }


        #endregion

        #region misc stuff

        /// <summary>
        /// An event with id 4 and type SAG prints as "[Event: 4 020]".
        /// </summary>
        public override string ToString()
        {
            return string.Format("[Event: {0} {1}]", eventId, eventType);
        }

        #endregion




        #region parsing

        /// <summary>
        /// Serialize the given event (with attached data) to the given stream in the MPQ format. 
        /// That is Metrums event to MPQ file format.
        /// 
        /// Note that the output may not be identical to the original file.
        /// </summary>
        public static void EventToMpq(Event ev, RecordedEventData red, Stream s)
        {
            // The output is a "0001" line, one semicolon-separated event line, a "$" marker, one
            // block per entry in red.Values (a text header followed by raw float samples), and
            // finally a terminating block header whose fields are all zero.
            int blocksLeft;
            int y;
            int z;

            // Disposing the writer at the end of this block also closes s, so callers cannot write
            // further to the stream afterwards.
            using (StreamWriter sw = new StreamWriter(s, Parser.GetEncoding()))
            {
                sw.WriteLine("0001");
                sw.Write("0000;");
                // Date, time and milliseconds become three separate fields, formatted with the
                // invariant culture so the separators do not depend on the machine's locale.
                sw.Write(ev.Time.ToString("yyyy-MM-dd;HH:mm:ss;fff;", System.Globalization.CultureInfo.InvariantCulture));
                sw.Write(ev.EventType + ";");
                // Each of F0 to F9 goes through Parser.DoubleToSpcAF, the same conversion used for
                // the numeric fields of the block headers.
                sw.Write(Parser.DoubleToSpcAF(ev.F0) + ";");
                sw.Write(Parser.DoubleToSpcAF(ev.F1) + ";");
                sw.Write(Parser.DoubleToSpcAF(ev.F2) + ";");
                sw.Write(Parser.DoubleToSpcAF(ev.F3) + ";");
                sw.Write(Parser.DoubleToSpcAF(ev.F4) + ";");
                sw.Write(Parser.DoubleToSpcAF(ev.F5) + ";");
                sw.Write(Parser.DoubleToSpcAF(ev.F6) + ";");
                sw.Write(Parser.DoubleToSpcAF(ev.F7) + ";");
                sw.Write(Parser.DoubleToSpcAF(ev.F8) + ";");
                sw.Write(Parser.DoubleToSpcAF(ev.F9) + ";");
                sw.Write(ev.S0.ToString() + ";");
                sw.Write(ev.S1.ToString() + ";");
                sw.Write(ev.S2.ToString() + ";");
                // Trailing NUL characters are stripped from the text, which is the last field and
                // takes no trailing semicolon.
                sw.Write(ev.Text.TrimEnd(new char[] { '\0' }));

                sw.WriteLine(); // then the ending stuff...
                // No line break follows the "$", so it shares a line with the first block's count
                // or with the terminator's first "0000".
                sw.Write("$");

                if (red != null)
                {
                    // Each block begins with the number of blocks still to come, itself included,
                    // as four hex digits; with three blocks the headers start with "0003", "0002"
                    // and "0001".
                    blocksLeft = red.Values.Count;
                    foreach (RecordDataModel r in red.Values)
                    {
                        sw.WriteLine(blocksLeft.ToString("x4"));
                        blocksLeft--;
                        sw.WriteLine("0000");
                        sw.WriteLine(r.DataType);
                        // DataLength is written as eight hex digits, so 256 becomes "00000100".
                        sw.WriteLine(r.DataLength.ToString("x8"));
                        sw.WriteLine(Parser.DoubleToSpcAF(r.NrOfChannels));
                        sw.WriteLine(Parser.DoubleToSpcAF(r.PreTrigTime));
                        sw.WriteLine(Parser.DoubleToSpcAF(r.PostTrigTime));
                        sw.WriteLine(Parser.DoubleToSpcAF(r.SampleRate));

                        // This flush is required because the samples below are written straight to
                        // s. Without it, the buffered header text would land after the binary
                        // data.
                        sw.Flush();

                        //write data...
                        ChannelDataModel[] clist = r.getChannelData();
                        // getChannelData is expected to return NrOfChannels channels, because this
                        // array is sized by NrOfChannels and filled by index from it.
                        ArrayList[] calist = new ArrayList[r.NrOfChannels];

                        for (y = 0; y < clist.Length; y++)
                        {
                            calist[y] = clist[y].getValues();
                        }

                        // The sample count is taken from the first channel, so every channel must
                        // hold at least that many values.
                        y = calist[0].Count;
                        // Samples are interleaved by time: with two channels the order is ch0[0],
                        // ch1[0], ch0[1], ch1[1]. Each sample is narrowed from double to a 4-byte
                        // float in the platform's byte order.
                        for (int i = 0; i < y; i++)
                        {
                            for (z = 0; z < r.NrOfChannels; z++)
                            {
                                // The double cast unboxes the ArrayList item, so each stored value
                                // must be a boxed double; any other boxed type throws
                                // InvalidCastException.
                                byte[] b = BitConverter.GetBytes((float)(double)calist[z][i]);
                                s.Write(b, 0, 4);
                            }
                        }
                    }
                }

                // The closing header has zero remaining blocks, zero length and zero numeric
                // fields, marking the end of the data.
                sw.WriteLine("0000");
                sw.WriteLine("0000");
                sw.WriteLine("00");
                sw.WriteLine("00000000");
                sw.WriteLine("+0.000E+00");
                sw.WriteLine("+0.000E+00");
                sw.WriteLine("+0.000E+00");
                sw.WriteLine("+0.000E+00");
            }
        }
        #endregion



    }
}
