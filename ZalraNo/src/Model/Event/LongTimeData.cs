/*
 * Holds one block of time-series measurement data: an id string, a start time, the number of
 * seconds between samples, a byte length, and a dictionary of ChannelDataModel channels keyed by
 * index. Static tables turn each id into a coarse LtdType, a channel count, channel and row names,
 * units and name-to-index lookups, and the instance members call these through Id and
 * DescriptionByte. Static operations copy, trim, merge, combine, split and subtract whole records,
 * passing the work on each channel to ChannelDataModel. Hourly energy records can be turned into
 * per-day lists of hour differences. DataLength and ValueType, which is stored in ChannelNumber,
 * together fix the sample count and StopTime, so both must stay consistent with the channel data.
 */
using ZalraNo.Parsing;
using ZalraNo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalraNo.Model.Event
{
    /// <summary>
    /// The attribute lets runtime serializers write every instance field, including the channel
    /// dictionary and the obsolete comment text.
    /// </summary>
    [Serializable]
    public class LongTimeData
    {
        /// <summary>
        /// Coarse categories that GetLtdType assigns to ids. Several ids share one category, so
        /// going from a category back to ids needs GetLtdIds. The first members take the values 0
        /// to 17 in the order declared, so inserting a member before PHASE_POWER shifts the numbers
        /// that follow it.
        /// </summary>
        public enum LtdType
        {
            VOLTAGE,
            CURRENT,
            THD_U,
            THD_I,
            IND_HARM_U,
            IND_HARM_I,
            FREQUENCY,
            UNBALANCE,
            FLICKER,
            POWER_PF_COS_PHI,
            POWER_P_Q_S,
            GENERAL_INPUTS,
            UNKNOWN,
            ENERGY,
            INTERHARMONICS,
            POWER_HARMONICS,
            PHASE,
            PHASE_POWER,

            /// <summary>
            /// The explicit 1001 starts a separate numeric range for the four single-input types,
            /// numbered 1001 to 1004, which stays fixed when members are added to the first block.
            /// </summary>
            GENERAL_INPUT_1 = 1001,
            GENERAL_INPUT_2,
            GENERAL_INPUT_3,
            GENERAL_INPUT_4,
        };

        /// <summary>
        /// Single-channel power ids. GetLtdType checks this array before its switch, so all five
        /// map to POWER_P_Q_S, and GetChannelIndex returns -1 for each of them.
        /// </summary>
        public static string[] CHANNEL_LTDS_POWER = new string[] { ID_POWER_AI, ID_POWER_AE, ID_POWER_RI, ID_POWER_RE, ID_POWER_ATOT };
        /// <summary>
        /// The order is active imported, active exported, reactive imported, reactive exported.
        /// This matches the ID_ENERGY channel indexes 0 to 3 in GetChannelIndex, and
        /// CombineChannelsToLtd places the channels in exactly this order.
        /// </summary>
        public static string[] CHANNEL_LTDS_ENERGY = new string[] { ID_ENERGY_AI, ID_ENERGY_AE, ID_ENERGY_RI, ID_ENERGY_RE };
        public static string[] CHANNEL_LTDS_CURRENT = new string[] { ID_CURRENT_L1, ID_CURRENT_L2, ID_CURRENT_L3 };
        public static string[] CHANNEL_LTDS_VOLTAGE = new string[] { ID_VOLTAGE_L1, ID_VOLTAGE_L2, ID_VOLTAGE_L3 };

        /// <summary>
        /// The ids are used as case labels in many switches, so they must stay const and distinct;
        /// two equal values would stop the switches from compiling. The matching is exact and
        /// case-sensitive everywhere except IsImplemented.
        /// </summary>
        public const string ID_SUPPLY_VOLTAGE = "0001";
        public const string ID_SUPPLY_VOLTAGE_L4 = "0002";
        public const string ID_POWER_FREQ = "0003";
        public const string ID_TOTAL_HARMONIC_DIST_U = "0005";
        public const string ID_UNBALANCE_FACTOR = "0006";
        public const string ID_UNBALANCE_FACTOR_UB = "0007";
        public const string ID_POWER_ENERGY = "0008";
        public const string ID_FLICKER_PST = "0009";
        public const string ID_FLICKER_PLT = "000A";
        public const string ID_SIGNALING_VOLT = "000B";
        public const string ID_INDIVIDUAL_VOLT_HARM = "000C";
        public const string ID_INDIVIDUAL_VOLT_HARM_L4 = "000D";
        public const string ID_SUPPLY_CURRENT_L4 = "0010";
        public const string ID_INDIVIDUAL_CURR_HARM_L4 = "0011";
        public const string ID_POWER_PARAMETERS = "0012";
        public const string ID_TOTAL_HARMONIC_DIST_I = "0013";
        public const string ID_GENERAL_INPUTS = "0014";
        public const string ID_INDIVIDUAL_POWER_HARMONICS = "0015";
        public const string ID_INTERHARMONICS = "0016";
        public const string ID_PHASE_POWER = "001D";
        public const string ID_FLICKER_PSTX = "0018";
        public const string ID_FLICKER_IFL = "0019";
        public const string ID_FFT_DATA_4096 = "0020";
        public const string ID_FFT_DATA_8192 = "0021";
        public const string ID_FFT_DATA_MMM_4096 = "0022";
        public const string ID_FFT_DATA_MMM_8192 = "0023";
        public const string ID_SUPPLY_VOLTAGE_L2 = "0030";
        public const string ID_THD_L2 = "0031";
        public const string ID_FLICKER_PST_L2 = "0032";
        public const string ID_FLICKER_PLT_L2 = "0033";
        public const string ID_INDIVIDUAL_VOLT_HARM_L2 = "0034";
        public const string ID_INTERHARM_L2 = "0035";
        public const string ID_TEMPERATURE = "0036";
        public const string ID_ENERGY = "001A";
        public const string ID_POWER_HARM_COMPLEX = "001B";
        public const string ID_PHASE = "001C";

        public const string ID_EXT_ENERGY_1_CH = "0101";
        public const string ID_EXT_ENERGY_1_CH_EXPORTED = "0102";

        /// <summary>
        /// These ids do not start with "C", so GetNoOfChannels reaches its switch for them and
        /// returns 1 through an explicit case.
        /// </summary>
        public const string ID_GENERAL_INPUT_1 = "SI01";
        public const string ID_GENERAL_INPUT_2 = "SI02";
        public const string ID_GENERAL_INPUT_3 = "SI03";
        public const string ID_GENERAL_INPUT_4 = "SI04";

        /// <summary>
        /// Every id that starts with "C" is treated as a record with one channel: GetNoOfChannels
        /// returns 1 for such an id before it looks at the switch.
        /// </summary>
        public const string ID_CURRENT_L1 = "CCR1";
        public const string ID_CURRENT_L2 = "CCR2";
        public const string ID_CURRENT_L3 = "CCR3";
        public const string ID_VOLTAGE_L1 = "CVL1";
        public const string ID_VOLTAGE_L2 = "CVL2";
        public const string ID_VOLTAGE_L3 = "CVL3";
        public const string ID_ENERGY_AI = "CEN0";
        public const string ID_ENERGY_AE = "CEN1";
        public const string ID_ENERGY_RI = "CEN2";
        public const string ID_ENERGY_RE = "CEN3";
        public const string ID_POWER_AI = "CPAI";
        public const string ID_POWER_AE = "CPAE";
        public const string ID_POWER_RI = "CPRI";
        public const string ID_POWER_RE = "CPRE";
        public const string ID_POWER_ATOT = "CPAT";

        /// <summary>
        /// Names of the four ID_UNBALANCE_FACTOR_UB channels. GetChannelNames lists them and
        /// GetChannelIndex maps them back to 0 to 3, so both must keep using these same constants.
        /// </summary>
        public const string CH_UB_PERC = "Ub(%)";
        public const string CH_UB_POS = "Ub+";
        public const string CH_UB_NEG = "Ub-";
        public const string CH_UB_ZERO = "Ub0";

        /// <summary>
        /// IsImplemented accepts only ids in this array, and GetLtdIds returns matches in this
        /// order. The general input ids SI01 to SI04 are not listed here, so IsImplemented rejects
        /// them and GetLtdIds does not return them, although GetLtdType, GetNoOfChannels and
        /// GetChannelIndex handle them.
        /// </summary>
        public static string[] ID_TYPE_ARRAY = new string[] {   ID_SUPPLY_VOLTAGE,
                                                                    ID_SUPPLY_VOLTAGE_L4,
                                                                    ID_SUPPLY_VOLTAGE_L2,
                                                                    ID_SUPPLY_CURRENT_L4,
                                                                    ID_TOTAL_HARMONIC_DIST_U,
                                                                    ID_THD_L2,
                                                                    ID_TOTAL_HARMONIC_DIST_I,
                                                                    ID_INDIVIDUAL_VOLT_HARM,
                                                                    ID_INDIVIDUAL_VOLT_HARM_L4,
                                                                    ID_INDIVIDUAL_VOLT_HARM_L2,
                                                                    ID_INDIVIDUAL_CURR_HARM_L4,
                                                                    ID_POWER_FREQ,
                                                                    ID_UNBALANCE_FACTOR,
                                                                    ID_UNBALANCE_FACTOR_UB,
                                                                    ID_FLICKER_PST,
                                                                    ID_FLICKER_PLT,
                                                                    ID_FLICKER_PST_L2,
                                                                    ID_FLICKER_PLT_L2,
                                                                    ID_FLICKER_PSTX,
                                                                    ID_FLICKER_IFL,
                                                                    ID_SIGNALING_VOLT,
                                                                    ID_POWER_ENERGY,
                                                                    ID_POWER_PARAMETERS,
                                                                    ID_INDIVIDUAL_POWER_HARMONICS,
                                                                    ID_INTERHARMONICS,
                                                                    ID_INTERHARM_L2, 
                                                                    ID_GENERAL_INPUTS,
                                                                    ID_FFT_DATA_4096,
                                                                    ID_FFT_DATA_8192,
                                                                    ID_FFT_DATA_MMM_4096,
                                                                    ID_FFT_DATA_MMM_8192,
                                                                    ID_TEMPERATURE,
                                                                    ID_ENERGY,
                                                                    ID_POWER_HARM_COMPLEX,
                                                                    ID_EXT_ENERGY_1_CH,
                                                                    ID_EXT_ENERGY_1_CH_EXPORTED, 
                                                                    ID_PHASE,
                                                                    ID_PHASE_POWER,
                                                                    ID_CURRENT_L1,
                                                                    ID_CURRENT_L2,
                                                                    ID_CURRENT_L3,
                                                                    ID_VOLTAGE_L1,
                                                                    ID_VOLTAGE_L2,
                                                                    ID_VOLTAGE_L3,
                                                                    ID_ENERGY_AI,
                                                                    ID_ENERGY_AE,
                                                                    ID_ENERGY_RI,
                                                                    ID_ENERGY_RE,
                                                                    ID_POWER_AI,
                                                                    ID_POWER_AE,
                                                                    ID_POWER_RI,
                                                                    ID_POWER_RE,
                                                                    ID_POWER_ATOT,
                                                                };

        

        /// <summary>
        /// A case-sensitive prefix test on a raw id, so "c..." does not match. A null id throws
        /// NullReferenceException from StartsWith.
        /// </summary>
        public static bool IsItChannelAsLtd(string ltdId)
        {
            return ltdId.StartsWith("C"); 
        }

        /// <summary>
        /// The same test on this record's id. The id defaults to an empty string, so a
        /// default-constructed record reports false.
        /// </summary>
        public bool IsChannelAsLtd
        {
            get { return id.StartsWith("C"); }
        }

        /// <summary>
        /// The input is upper-cased before the comparison, so "000a" matches ID_FLICKER_PLT. The
        /// scan stops at the first match, and a null id throws from ToUpper.
        /// </summary>
        public static bool IsImplemented(string ltdId)
        {
            bool ret = false;
            foreach(string id in ID_TYPE_ARRAY)
            {
                if(id.Equals(ltdId.ToUpper()))
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Harmonic ids use this as a per-phase block size, which multiplies their channel count;
        /// ID_SIGNALING_VOLT uses it directly as its channel count.
        /// </summary>
        private int descriptionByte;
        /// <summary>
        /// Seconds between samples. Every time calculation passes it to AddSeconds, and
        /// EnergyToHourValues requires 3600, one value per hour.
        /// </summary>
        private int sampleRate;
        /// <summary>
        /// Byte size summed over all channels. Samples per channel are dataLength divided by the
        /// sample size (4 or 8) and then by GetNoOfChannels.
        /// </summary>
        private long dataLength;
        /// <summary>
        /// ToString is the only member here that reads this flag, adding a marker to its output.
        /// </summary>
        private bool parseFailed = false;
        /// <summary>
        /// The Obsolete attribute makes the compiler warn every caller of this property; it only
        /// wraps the comment field.
        /// </summary>
        [Obsolete]
        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        /// <summary>
        /// The value type is kept in ChannelNumber: "01" reads as DOUBLE with 8-byte samples, and
        /// any other text, such as "02", reads as SINGLE with 4-byte samples. Setting SINGLE writes
        /// "00". StopTime, TrimTo and the sizing constructor all take the sample size from this.
        /// </summary>
        public LtdValueType ValueType 
        { 
            get { return ChannelNumber.Equals("01") ? LtdValueType.DOUBLE : LtdValueType.SINGLE; }  
            set { ChannelNumber = value == LtdValueType.DOUBLE ? "01" : "00"; }
        }

        private string comment = "";
        private string id = string.Empty;
        private string channelNumber = string.Empty;
        private string channelDescription = string.Empty;
        private string unit = string.Empty;

        private DateTime startTime = DateTime.MinValue;
        /// <summary>
        /// Keyed by channel index. Copy, Merge, Minus and the per-channel filters walk keys 0 to
        /// Count-1 directly, so the keys are expected to run without gaps from 0.
        /// </summary>
        private Dictionary<int, ChannelDataModel> channelData = new Dictionary<int, ChannelDataModel>();

        /// <summary>
        /// Every string starts empty, so GetNoOfChannels, StopTime and ToString throw until Id is
        /// set. GetChannelIndex uses such an instance as a scratch record for its bounds check.
        /// </summary>
        public LongTimeData()
        {
           
        }

        /// <summary>
        /// Builds an empty record sized for noSamplesOneChannel samples per channel: it chains with
        /// DescriptionByte 0, sets ValueType, computes dataLength and adds one empty channel per
        /// index. Example: ID_ENERGY, DOUBLE, 24 samples gives 24 × 4 × 8 = 768 bytes and channels
        /// 0 to 3. Because DescriptionByte is 0, a harmonic id gets no channels. Callers append
        /// values or replace the entries.
        /// </summary>
        public LongTimeData(string ltdId, int sampleRate, DateTime startTime, LtdValueType valueType, int noSamplesOneChannel) : 
            this(ltdId, 0, "00", "00", string.Empty, sampleRate, startTime, 0)
        {
            ValueType = valueType;
            // This ternary mirrors the ValueType getter, so the byte count agrees with what
            // StopTime and TrimTo later divide by.
            int sampleSize = valueType == LtdValueType.DOUBLE ? 8 : 4;
            dataLength = noSamplesOneChannel * GetNoOfChannels() * sampleSize;
            for (int i = 0; i < GetNoOfChannels(); i++)
            {
                ChannelDataModel cdm = new ChannelDataModel();
                cdm.StartTime = startTime;
                cdm.SampleRate = sampleRate;
                cdm.ChannelIndex = i;
                channelData.Add(i, cdm);
            }
        }

        /// <summary>
        /// Stores every argument exactly as given and leaves channelData empty, so a parser using
        /// it must add the channels itself.
        /// </summary>
        public LongTimeData(
            string id, 
            int DescriptionByte, 
            string channelNumber, 
            string channelDescription, 
            string unit, 
            int sampleRate, 
            DateTime startTime, 
            long DataLength)
        {
            this.id = id;
            this.descriptionByte = DescriptionByte;
            this.channelNumber = channelNumber;
            this.channelDescription = channelDescription;
            this.unit = unit;
            this.sampleRate = sampleRate;
            this.startTime = startTime;
            this.dataLength = DataLength;            
        }

        public long DataLength { get { return dataLength; } set { dataLength = value; } }

        public int DescriptionByte { get { return descriptionByte; } set { descriptionByte = value; } }
        
        public string ChannelNumber { get { return channelNumber; } set { channelNumber = value; } }

        public DateTime StartTime { get { return startTime; } set { startTime = value; } }
        
        /// <summary>
        /// The time of the last sample: start plus SampleRate × (samples per channel − 1). Example:
        /// DOUBLE, 4 channels and 768 bytes give 768 / 8 / 4 = 24 samples, so with SampleRate 3600
        /// this is 23 hours after the start. Integer division drops partial samples. With
        /// DataLength 0 the result is one period before StartTime, which is why
        /// CombineChannelsToLtd skips empty records.
        /// </summary>
        public DateTime StopTime
        {
            get
            {
                int sampleSize = channelNumber.Equals("01") ? 8 : 4;
                return StartTime.AddSeconds(SampleRate * (DataLength / sampleSize / GetNoOfChannels() - 1));
                
            }
        }
        public string Id { get { return id; } set { id = value; } }

        public int SampleRate { get { return sampleRate; } set { sampleRate = value; } }

        public string Unit { get { return unit; } set { unit = value; } }

        public string ChannelDescription { get { return channelDescription; } set { channelDescription = value; } }

        /// <summary>
        /// The setter replaces the whole dictionary; Copy uses it so that the clone stops sharing
        /// the source's dictionary.
        /// </summary>
        public Dictionary<int, ChannelDataModel> ChannelData {
            get { return channelData; }
            set { channelData = value; }
        }

        public bool ParseFailed
        {
            get { return parseFailed; }
            set { parseFailed = value; }
        }

        /// <summary>
        /// GetChannelData_IndHarm_U and PercentageOfFundamental use this to accept only the three
        /// voltage harmonic ids.
        /// </summary>
        public bool IsIndHarmonic_U
        {
            get 
            {
                switch (id)
                {
                    case ID_INDIVIDUAL_VOLT_HARM: 
                    case ID_INDIVIDUAL_VOLT_HARM_L2: 
                    case ID_INDIVIDUAL_VOLT_HARM_L4: return true;
                    default: break;
                }
                return false;
            }
        }

        /// <summary>
        /// Only the four-phase current harmonic id counts; GetChannelData_IndHarm_I throws for
        /// every other id.
        /// </summary>
        public bool IsIndHarmonic_I
        {
            get
            {
                switch (id)
                {                    
                    case ID_INDIVIDUAL_CURR_HARM_L4: return true;
                    default: break;
                }
                return false;
            }
        }

        /// <summary>
        /// Includes the single-channel ids ID_VOLTAGE_L1 to L3 as well as the multi-channel supply
        /// voltage ids.
        /// </summary>
        public bool IsVoltage
        {
            get
            {
                switch (id)
                {
                    case ID_SUPPLY_VOLTAGE:
                    case ID_SUPPLY_VOLTAGE_L2:
                    case ID_SUPPLY_VOLTAGE_L4:
                    case ID_VOLTAGE_L1:
                    case ID_VOLTAGE_L2:
                    case ID_VOLTAGE_L3:
                        return true;
                    default: break;
                }
                return false;
            }
        }

        /// <summary>
        /// Covers the four-phase supply current id and the single-channel current ids ID_CURRENT_L1
        /// to L3.
        /// </summary>
        public bool IsCurrent
        {
            get
            {
                switch (id)
                {
                    case ID_SUPPLY_CURRENT_L4:
                    case ID_CURRENT_L1:
                    case ID_CURRENT_L2:
                    case ID_CURRENT_L3:
                        return true;
                    default: break;
                }
                return false;
            }
        }

        public bool IsFrequency
        {
            get
            {
                switch (id)
                {
                    case ID_POWER_FREQ: return true;
                    default: break;
                }
                return false;
            }
        }

        /// <summary>
        /// The two voltage THD ids count here; ID_TOTAL_HARMONIC_DIST_I is left to GetLtdType,
        /// which maps it to THD_I.
        /// </summary>
        public bool IsTHD_U
        {
            get
            {
                switch (id)
                {
                    case ID_TOTAL_HARMONIC_DIST_U: 
                    case ID_THD_L2: return true;
                    default: break;
                }
                return false;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match on the two Pst ids; ID_FLICKER_PSTX does not count.
        /// </summary>
        public static bool IsIdPst(string ltdId)
        {
            switch (ltdId)
            {
                case ID_FLICKER_PST:
                case ID_FLICKER_PST_L2:
                    return true;
                default: break;
            }
            return false;
        }

        /// <summary>
        /// Accepts the four single-input ids and the combined ID_GENERAL_INPUTS id.
        /// </summary>
        public static bool IsIdGeneralInputs(string ltdId)
        {
            switch (ltdId)
            {
                case ID_GENERAL_INPUT_1:
                case ID_GENERAL_INPUT_2:
                case ID_GENERAL_INPUT_3:
                case ID_GENERAL_INPUT_4:
                case ID_GENERAL_INPUTS:
                    return true;
                default: break;
            }
            return false;
        }

        public bool IsGeneralInputs
        {
            get
            {
                return IsIdGeneralInputs(Id);
            }
        }

        public bool IsPst
        {
            get
            {
                return IsIdPst(id);
            }
        }

        public static bool IsIdPlt(string ltdId)
        {
            switch (ltdId)
            {
                case ID_FLICKER_PLT:
                case ID_FLICKER_PLT_L2:
                    return true;
                default: break;
            }
            return false;
        }

        public bool IsPlt
        {
            get
            {
                return IsIdPlt(id);
            }
        }

        /// <summary>
        /// Voltage interharmonics in the three-phase and two-phase layouts; GetChannelIndex indexes
        /// both like individual harmonics.
        /// </summary>
        public bool IsInterHarmonics
        {
            get
            {
                switch (id)
                {
                    case ID_INTERHARMONICS:
                    case ID_INTERHARM_L2:
                        return true;
                    default: break;
                }
                return false;
            }
        }

        /// <summary>
        /// Both unbalance ids count, although ID_UNBALANCE_FACTOR has one channel and
        /// ID_UNBALANCE_FACTOR_UB has four.
        /// </summary>
        public bool IsUnbalance
        {
            get 
            {
                switch (id)
                {
                    case ID_UNBALANCE_FACTOR:
                    case ID_UNBALANCE_FACTOR_UB: return true;
                    default: break;
                }
                return false; 
            }
        }

        /// <summary>
        /// Channels are stored phase-major, with DescriptionByte harmonics for each phase. The
        /// index is phase * DescriptionByte + (harmNo - 1). Example: with DescriptionByte 50, "U3"
        /// H5 gives 100 + 4 = 104. Returns null when the phase holds no such harmonic or that index
        /// is not present.
        /// </summary>
        public ChannelDataModel GetChannelData_IndHarm_U(string channel, int harmNo)
        {
            // The type check comes before any index work, so a wrong id throws even for a channel
            // name that would be valid.
            if (!IsIndHarmonic_U)
            {
                throw new Exception("Data type not individual voltage harmonics");
            }
            int channelIndex = 0;
            switch (channel)
            {
                case "U1":
                    break;
                case "U2":
                    channelIndex += DescriptionByte;
                    break;
                case "U3":
                    channelIndex += (DescriptionByte * 2);
                    break;
                case "U4":
                    channelIndex += (DescriptionByte * 3);
                    break;
                default:
                    throw new Exception("Unrecognised channel " + channel);
            }
            channelIndex += (harmNo - 1);
            // The ContainsKey test returns null for an absent channel instead of letting the
            // indexer throw KeyNotFoundException.
            if (harmNo <= DescriptionByte && ChannelData.ContainsKey(channelIndex))
            {
                return ChannelData[channelIndex];
            }
            return null;
        }

        /// <summary>
        /// Works like the voltage version with the names I1 to I4. Example: DescriptionByte 50,
        /// "I2" H3 gives 50 + 2 = 52. It throws for an unknown name or an id that is not current
        /// harmonics, and returns null when harmNo exceeds DescriptionByte or the index is absent.
        /// </summary>
        public ChannelDataModel GetChannelData_IndHarm_I(string channel, int harmNo)
        {
            if (!IsIndHarmonic_I)
            {
                throw new Exception("Data type not individual current harmonics");
            }
            int channelIndex = 0;
            switch (channel)
            {
                case "I1":
                    break;
                case "I2":
                    channelIndex += DescriptionByte;
                    break;
                case "I3":
                    channelIndex += (DescriptionByte * 2);
                    break;
                case "I4":
                    channelIndex += (DescriptionByte * 3);
                    break;
                default:
                    throw new Exception("Unrecognised channel " + channel);
            }
            channelIndex += (harmNo - 1);
            if (harmNo <= DescriptionByte && ChannelData.ContainsKey(channelIndex))
            {
                return ChannelData[channelIndex];
            }
            return null;
        }

        /// <summary>
        /// TrimTo and Minus call this so they can change channels without touching the record they
        /// were given.
        /// </summary>
        public static LongTimeData Copy(LongTimeData ltd)
        {
            // The shallow copy gets a dictionary of its own, filled with clones of the source
            // channels, so the source keeps its channels. The loop assumes the keys are
            // contiguous from 0.
            LongTimeData copy = (LongTimeData)ltd.MemberwiseClone();
            copy.ChannelData = new Dictionary<int, ChannelDataModel>();
            for (int i = 0; i < ltd.ChannelData.Count; i++)
            {
                copy.ChannelData[i] = (ChannelDataModel)ltd.ChannelData[i].Clone();
            }
            return copy;
        }

        /// <summary>
        /// Builds one multi-channel record from single-channel records. For ENERGY, CEN0 to CEN3
        /// become ID_ENERGY channels 0 to 3. For POWER_P_Q_S, CPAT becomes ID_POWER_PARAMETERS
        /// channel 9, and CPRI minus CPRE becomes channel 10. Every channel is trimmed to the span
        /// from the earliest start to the latest stop among non-empty inputs. It returns null when
        /// that span is empty.
        /// </summary>
        public static LongTimeData CombineChannelsToLtd(LtdType ltdType, List<LongTimeData> channelLtds)
        {
            string[] expectedIds = new string[0];
            if (ltdType == LtdType.ENERGY)
            {
                expectedIds = LongTimeData.CHANNEL_LTDS_ENERGY;
            }
            else if (ltdType == LtdType.POWER_P_Q_S)
            {
                expectedIds = new string[] { ID_POWER_ATOT, ID_POWER_RI, ID_POWER_RE };
            }
            string ltdId = "";
            if (ltdType == LtdType.ENERGY)
            {
                ltdId = ID_ENERGY;
            }
            else if (ltdType == LtdType.POWER_P_Q_S)
            {
                ltdId = LongTimeData.ID_POWER_PARAMETERS;
            }
            LongTimeData result = null;
            // The extremes let the first non-empty record set both bounds. If no record has data,
            // start stays MaxValue, start < end fails and the method returns null.
            DateTime start = DateTime.MaxValue;
            DateTime end = DateTime.MinValue;
            foreach (LongTimeData ltd in channelLtds)
            {
                if (ltd != null && ltd.DataLength > 0)
                {
                    if (ltd.startTime < start)
                        start = ltd.startTime;
                    if (ltd.StopTime > end)
                        end = ltd.StopTime;
                }
            }
            if (start < end)
            {                
                // The list cannot be empty here, because start < end needs at least one record
                // with data. The first element supplies the sample rate and value type for
                // placeholders and for the result.
                LongTimeData firstLtd = channelLtds.First();
                List<ChannelDataModel> trimmedChannels = new List<ChannelDataModel>();
                for (int i = 0; i < expectedIds.Length; i++)
                {
                    ChannelDataModel cdm = new ChannelDataModel();
                    // The first record with the expected id is used, and later duplicates are
                    // ignored.
                    LongTimeData ltd = channelLtds.FirstOrDefault(
                      delegate (LongTimeData ltd_)
                      {
                          return ltd_.id.Equals(expectedIds[i]);
                      });
                    // A missing id gets a placeholder whose dataLength covers one sample and whose
                    // only channel is empty, so its position in the combined record is still
                    // filled.
                    if (ltd == null)
                    {
                        ltd = new LongTimeData(expectedIds[i], firstLtd.sampleRate, start, firstLtd.ValueType, 1);
                    }
                    // TrimTo works on a copy, so the caller's records keep their data.
                    ltd = LongTimeData.TrimTo(ltd, start, end);

                    // Only channel 0 is read, since these ids hold one channel. Its ChannelIndex
                    // is reset to its position in the combined record.
                    cdm = ltd.channelData[0];
                    cdm.ChannelIndex = i;
                    trimmedChannels.Add(cdm);
                }
                // The result is sized by the value count of the first trimmed channel; the empty
                // channels created for it are then overwritten. ID_POWER_PARAMETERS has 12
                // channels, so with 96 values its dataLength is 96 × 12 × the sample size.
                result = new LongTimeData(ltdId, firstLtd.sampleRate, start, firstLtd.ValueType, trimmedChannels[0].Values.Count);
                if (ltdType == LtdType.POWER_P_Q_S)
                {
                    if (trimmedChannels.Count != 3)
                    {
                        return null;
                    }
                    // Indexes 9 and 10 are the Ptot and Qtot positions in GetChannelIndex. Channel
                    // 11 and the per-phase channels 0 to 8 stay empty.
                    result.ChannelData[9] = trimmedChannels[0];
                    result.ChannelData[10] = ChannelDataModel.Minus(trimmedChannels[1], trimmedChannels[2]);
                }
                else
                {
                    // For ENERGY the four trimmed channels fill indexes 0 to 3 in the order of
                    // CHANNEL_LTDS_ENERGY.
                    for (int i = 0; i < trimmedChannels.Count; i++)
                        result.ChannelData[i] = trimmedChannels[i];
                }
            }
            return result;
        }

        /// <summary>
        /// Sorts the caller's list in place with LongTimeDataTimeComparer, then merges pairwise
        /// from left to right. A null or empty list gives null. A one-element list returns that
        /// same object, not a copy.
        /// </summary>
        public static LongTimeData Merge(List<LongTimeData> ltds)
        {
            LongTimeData merged = null;
            if (ltds != null && ltds.Count > 0)
            {
                ltds.Sort(new LongTimeDataTimeComparer());
                merged = ltds[0];
                for (int i = 1; i < ltds.Count; i++)
                {
                    merged = LongTimeData.Merge(merged, ltds[i]);
                }
            }
            return merged;
        }
        /// <summary>
        /// Orders the two records by start time and checks that they can be combined. It then
        /// builds a new record from ltd1's start to ltd2's stop: ltd1's values up to ltd2's start,
        /// NaN for any gap, then all of ltd2. Example: rate 600, ltd1 at 10:00 with 6 values and
        /// ltd2 at 11:20 with 3 give 8 slots (6 values and 2 NaN) plus 3, so 11. Samples of ltd1 at
        /// or after ltd2's start are dropped.
        /// </summary>
        public static LongTimeData Merge(LongTimeData ltd1, LongTimeData ltd2)
        {
            // With a null first argument, the second becomes the only input, and the method builds
            // a fresh copy of it.
            if (ltd1 == null)
            {
                ltd1 = ltd2;
                ltd2 = null;
            }

            if (ltd2 != null && ltd1.StartTime > ltd2.StartTime)
            {
                var tmp = ltd1;
                ltd1 = ltd2;
                ltd2 = tmp;
            }

            var start = ltd1.StartTime;
            var end = ltd1.StopTime;
            var ts = end - start;

            if (ltd2 != null)
            {
                end = ltd2.StopTime;
                ts = end - start;

                if (ltd1.Id != ltd2.Id)
                {
                    throw new Exception("Could not merge - not the same ltd id");
                }
                if (ltd1.SampleRate != ltd2.SampleRate)
                {
                    throw new Exception("Could not merge - not the same sample rate");
                }
                // Only the span from ltd1's start to ltd2's stop has to be a whole number of
                // periods. Example: rate 600 and a span from 10:00 to 11:40, which is 6000 s,
                // passes; moving ltd2 by five minutes gives 6300 s and fails.
                if (ts.TotalSeconds % ltd1.SampleRate != 0)
                {
                    throw new Exception("Could not merge - samples out of synch");
                }
                // ValueType is decoded from ChannelNumber, so the two records must agree on "01"
                // against any other text.
                if (ltd1.ValueType != ltd2.ValueType)
                {
                    throw new Exception("Could not merge - not the same value type");
                }
            }
            // The checks above sit outside the try, so their messages reach the caller unchanged.
            // Any failure while copying, such as a missing key or too few values, is wrapped with
            // the original as the inner exception.
            try
            {
                // Slots = span / period + 1, truncated by the cast. This only sizes dataLength and
                // creates empty channels; the values are appended below with addValue.
                int length = (int)(ts.TotalSeconds / ltd1.sampleRate) + 1;
                LongTimeData merged = new LongTimeData(ltd1.id, ltd1.sampleRate, ltd1.startTime,
                    ltd1.ValueType, length);
                int index = 0;
                // The extra second lets the strict < comparison include the sample at StopTime
                // when there is no second record.
                var stopTime = ltd1.StopTime.AddSeconds(1);
                if (ltd2 != null)
                    stopTime = ltd2.startTime;
                for (var time = ltd1.startTime; time < stopTime; time = time.AddSeconds(ltd1.SampleRate))
                {
                    // Only channel 0's count is checked, so every channel of ltd1 is expected to
                    // hold the same number of values.
                    if (index < ltd1.channelData[0].Values.Count)
                    {
                        for (int i = 0; i < ltd1.channelData.Count; i++) // Channels
                        {
                            // Each value is appended together with its flag, so flagged samples
                            // stay flagged in the merged record.
                            merged.channelData[i].addValue(ltd1.channelData[i].Values[index], ltd1.channelData[i].IsIndexFlagged(index));
                        }
                    }
                    else
                    { // fill with nan
                        // A gap fills every merged channel with NaN and an unset flag.
                        foreach (ChannelDataModel cdm in merged.channelData.Values)
                        {
                            cdm.addValue(double.NaN, false);
                        }
                    }
                    index++;
                }
                if (ltd2 != null)
                {
                    index = 0;
                    // ltd1's rate is used because the check above made the two rates equal. The
                    // bound is inclusive, and the number of steps comes from ltd2's DataLength, so
                    // its channels must hold at least that many values.
                    for (var time = ltd2.startTime; time <= ltd2.StopTime; time = time.AddSeconds(ltd1.SampleRate))
                    {
                        for (int i = 0; i < ltd2.channelData.Count; i++)
                        {
                            merged.channelData[i].addValue(ltd2.channelData[i].Values[index], ltd2.channelData[i].IsIndexFlagged(index));
                        }
                        index++;
                    }
                }
                return merged;

            }
            catch (Exception e)
            {
                throw new Exception("Failed to merge long time data", e);
            }
        }
        /// <summary>
        /// Returns the first channel index of the phase block that contains channelIndex. Harmonic
        /// channels are laid out as consecutive blocks of equal size, one block per phase, each
        /// DescriptionByte (the harmonics per phase) long. Example: DescriptionByte 50 gives
        /// blocks of 50, so channel 57 maps to 50.
        /// </summary>
        public static int GetFundamentalChannelIndex(LongTimeData ltd, int channelIndex)
        {
            int result = -1;
            int noOfHarmonics = ltd.DescriptionByte;
            // The modulo gives the offset inside the block, and subtracting it rounds down to the
            // start of the block. A DescriptionByte of 0 throws DivideByZeroException.
            int channel = channelIndex % noOfHarmonics;
            result = channelIndex - channel;
            return result;
        }        

        /// <summary>
        /// Returns the value of harmonic harmNo as a percentage of harmonic 1 at one sample
        /// position. Example: a fundamental of 230 and an H5 of 6.9 give 3. Current ids are checked
        /// before voltage ids. Any other id leaves harmonics null and throws. A dataPosition out of
        /// range throws ArgumentOutOfRangeException. A zero fundamental gives an infinite or NaN
        /// result through double division.
        /// </summary>
        public static double PercentageOfFundamental(LongTimeData ltd, string channel, int harmNo, int dataPosition)
        {
            ChannelDataModel harmonics = null;
            ChannelDataModel fundamental = null;

            try
            {
                if (ltd.IsIndHarmonic_I)
                {
                    fundamental = ltd.GetChannelData_IndHarm_I(channel, 1);
                    harmonics = ltd.GetChannelData_IndHarm_I(channel, harmNo);
                }
                else if (ltd.IsIndHarmonic_U)
                {
                    fundamental = ltd.GetChannelData_IndHarm_U(channel, 1);
                    harmonics = ltd.GetChannelData_IndHarm_U(channel, harmNo);
                }
                if(harmonics == null)
                {
                    throw new Exception("Wrong long time data type");
                }
                List<double> harmValues = harmonics.Values;
                List<double> fundValues = fundamental.Values;
                double harmVal = harmValues[dataPosition];
                double fundVal = fundValues[dataPosition];
                return (harmVal / fundVal) * 100;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the channel count for Id; any id starting with "C" gives 1 before the switch.
        /// Harmonic ids scale with DescriptionByte: ID_INDIVIDUAL_VOLT_HARM_L4 with 50 gives 200,
        /// and ID_POWER_HARM_COMPLEX with 25 gives 150. An unknown id keeps the -1 sentinel and
        /// throws, which also breaks StopTime, TrimTo, ToString and the sizing constructor.
        /// </summary>
        public int GetNoOfChannels()
        {
            int noOfChannels = -1;
            if (IsChannelAsLtd)
            {
                return 1;
            }
            switch (Id)
            {
                // Nine channels are three phases times the RMS, minimum and maximum rows that
                // GetChannelNames lists. The 12-channel ids follow the same pattern of three
                // channels per phase block.
                case ID_SUPPLY_VOLTAGE: noOfChannels = 9; break;
                case ID_SUPPLY_VOLTAGE_L4: noOfChannels = 12; break;
                case ID_POWER_FREQ: noOfChannels = 1; break;
                case ID_TOTAL_HARMONIC_DIST_U: noOfChannels = 3; break;
                case ID_UNBALANCE_FACTOR: noOfChannels = 1; break;
                case ID_UNBALANCE_FACTOR_UB: noOfChannels = 4; break;
                // Eight channels are four phases, each with a PF and a cos(phi) channel, at index
                // 2 × phase + 0 or 1.
                case ID_POWER_ENERGY: noOfChannels = 8; break;
                case ID_FLICKER_PST:
                case ID_FLICKER_PLT:
                case ID_FLICKER_PSTX:
                case ID_FLICKER_IFL:
                case ID_PHASE:
                    noOfChannels = 3; break;
                case ID_SIGNALING_VOLT: noOfChannels = DescriptionByte; break;
                case ID_INDIVIDUAL_VOLT_HARM: noOfChannels = DescriptionByte * 3; break;
                case ID_INDIVIDUAL_VOLT_HARM_L4: noOfChannels = DescriptionByte * 4; break;
                
                case ID_SUPPLY_CURRENT_L4: noOfChannels = 12; break;
                case ID_INDIVIDUAL_CURR_HARM_L4: noOfChannels = DescriptionByte * 4; break;
                // ID_POWER_PARAMETERS has 12 channels: three phases with P, Q and S each, then
                // Ptot, Qtot and Stot at 9 to 11. ID_PHASE_POWER fills the same 12 with four
                // phases of P, Q and S.
                case ID_POWER_PARAMETERS:
                case ID_PHASE_POWER:
                    noOfChannels = 12; break;
                case ID_TOTAL_HARMONIC_DIST_I: noOfChannels = 4; break;
                case ID_GENERAL_INPUTS: noOfChannels = 4; break;
                case ID_INDIVIDUAL_POWER_HARMONICS: noOfChannels = DescriptionByte * 3; break;
                case ID_INTERHARMONICS: noOfChannels = DescriptionByte * 3; break;
                case ID_FFT_DATA_4096: noOfChannels = 1; break;
                case ID_FFT_DATA_8192: noOfChannels = 1; break;
                case ID_FFT_DATA_MMM_4096: noOfChannels = 3; break;
                case ID_FFT_DATA_MMM_8192: noOfChannels = 3; break;

                case ID_SUPPLY_VOLTAGE_L2: noOfChannels = 6; break;
                case ID_THD_L2: noOfChannels = 2; break;
                case ID_FLICKER_PST_L2: noOfChannels = 2; break;
                case ID_FLICKER_PLT_L2: noOfChannels = 2; break;
                case ID_INDIVIDUAL_VOLT_HARM_L2: noOfChannels = DescriptionByte * 2; break;
                case ID_INTERHARM_L2: noOfChannels = DescriptionByte * 2; break;

                case ID_TEMPERATURE: noOfChannels = 1; break;
                case ID_ENERGY: noOfChannels = 4; break;
                // Six per harmonic means a P and a Q channel for each of three phases, which
                // matches the interleaved layout in GetChannelIndex.
                case ID_POWER_HARM_COMPLEX: noOfChannels = DescriptionByte * 6; break;
                case ID_EXT_ENERGY_1_CH:
                case ID_EXT_ENERGY_1_CH_EXPORTED:
                case ID_GENERAL_INPUT_1:
                case ID_GENERAL_INPUT_2:
                case ID_GENERAL_INPUT_3:
                case ID_GENERAL_INPUT_4: noOfChannels = 1; break;
                default: break;
            }
            if (noOfChannels < 0)
            {
                throw new Exception("Unrecognised long time data id " + Id);
            }
            return noOfChannels;
        }

        /// <summary>
        /// Returns a display name from the resource texts, or from GetName for a representative id.
        /// UNKNOWN is the only member without a case, so it falls through to "Unknown". Any
        /// exception during the lookup is swallowed and also gives "Unknown".
        /// </summary>
        public static string GetName(LtdType ltdType)
        {
            try
            {
                switch (ltdType)
                {
                    case LtdType.VOLTAGE: return AppTextsCalrevel.VOLTAGE;
                    case LtdType.CURRENT: return AppTextsCalrevel.CURRENT;
                    case LtdType.THD_U: return AppTextsCalrevel.THD + " (U)";
                    case LtdType.THD_I: return AppTextsCalrevel.THD + " (I)";
                    case LtdType.IND_HARM_U: return AppTextsCalrevel.INDIVIDUAL_HARMONICS + " (U)";
                    case LtdType.IND_HARM_I: return AppTextsCalrevel.INDIVIDUAL_HARMONICS + " (I)";
                    case LtdType.FREQUENCY: return AppTextsCalrevel.FREQUENCY;
                    case LtdType.UNBALANCE: return AppTextsCalrevel.UNBALANCE;
               
                    case LtdType.POWER_PF_COS_PHI: return GetName(ID_POWER_ENERGY);
                    case LtdType.POWER_P_Q_S: return GetName(ID_POWER_PARAMETERS);
                    case LtdType.FLICKER: return AppTextsCalrevel.FLICKER;
                    case LtdType.GENERAL_INPUTS: return GetName(ID_GENERAL_INPUTS);
                    case LtdType.GENERAL_INPUT_1: return GetName(ID_GENERAL_INPUT_1);
                    case LtdType.GENERAL_INPUT_2: return GetName(ID_GENERAL_INPUT_2);
                    case LtdType.GENERAL_INPUT_3: return GetName(ID_GENERAL_INPUT_3);
                    case LtdType.GENERAL_INPUT_4: return GetName(ID_GENERAL_INPUT_4);
                    case LtdType.ENERGY: return GetName(ID_ENERGY);
                    case LtdType.INTERHARMONICS: return GetName(ID_INTERHARMONICS);
                    case LtdType.POWER_HARMONICS: return GetName(ID_INDIVIDUAL_POWER_HARMONICS);
                    case LtdType.PHASE: return GetName(ID_PHASE);
                    case LtdType.PHASE_POWER: return GetName(ID_PHASE_POWER);
                    default: break;
                }
            }
            catch
            {

            }
            return "Unknown";
        }

        /// <summary>
        /// ID_PHASE and ID_ENERGY have fixed texts. Other ids are looked up as "LTD_DESCR_" plus
        /// the upper-cased id, so "000a" looks up "LTD_DESCR_000A". ResourceManager.GetString
        /// returns null for a missing key, so the result can be null. An exception, such as a null
        /// id failing in ToUpper, returns the id itself.
        /// </summary>
        public static string GetName(string ltdId)
        {
            string result = "";
            try
            {
                switch (ltdId)
                {
                    case ID_PHASE: return AppTextsCalrevel.PHASE;
                    case ID_ENERGY: return AppTextsCalrevel.ENERGY;
                    default:
                        break;
                }
                result = AppTextsCalrevel.ResourceManager.GetString("LTD_DESCR_" + ltdId.ToUpper());
            }
            catch
            {
                result = ltdId;
            }
            return result;
        }
        /// <summary>
        /// Returns the ids in ID_TYPE_ARRAY whose type equals the argument, in array order. VOLTAGE
        /// gives 0001, 0002, 0030 and CVL1 to CVL3.
        /// </summary>
        public static List<string> GetLtdIds(LtdType type)
        {
            List<string> ret = new List<string>();
            foreach (string id in ID_TYPE_ARRAY)
            {
                if (GetLtdType(id) == type)
                {
                    ret.Add(id);
                }
            }
            return ret;
        }
        /// <summary>
        /// Exact, case-sensitive mapping. The five single-channel power ids are checked first. Ids
        /// without a case, such as the FFT ids, ID_TEMPERATURE, ID_SIGNALING_VOLT, ID_FLICKER_PSTX
        /// and ID_FLICKER_IFL, give UNKNOWN.
        /// </summary>
        public static LtdType GetLtdType(string ltdId)
        {
            if (CHANNEL_LTDS_POWER.Any(id => id.Equals(ltdId)))
            {
                return LtdType.POWER_P_Q_S;
            }

            switch (ltdId)
            {
                case ID_SUPPLY_VOLTAGE:
                case ID_SUPPLY_VOLTAGE_L2:
                case ID_SUPPLY_VOLTAGE_L4:
                case ID_VOLTAGE_L1:
                case ID_VOLTAGE_L2:
                case ID_VOLTAGE_L3:
                    return LtdType.VOLTAGE;
                case ID_SUPPLY_CURRENT_L4:
                case ID_CURRENT_L1:
                case ID_CURRENT_L2:
                case ID_CURRENT_L3:
                    return LtdType.CURRENT;
                case ID_TOTAL_HARMONIC_DIST_U:
                case ID_THD_L2:
                    return LtdType.THD_U;
                case ID_TOTAL_HARMONIC_DIST_I:
                    return LtdType.THD_I;
                case ID_INDIVIDUAL_VOLT_HARM:
                case ID_INDIVIDUAL_VOLT_HARM_L2:
                case ID_INDIVIDUAL_VOLT_HARM_L4:
                    return LtdType.IND_HARM_U;
                case ID_INDIVIDUAL_CURR_HARM_L4:
                    return LtdType.IND_HARM_I;
                case ID_POWER_FREQ:
                    return LtdType.FREQUENCY;
                case ID_UNBALANCE_FACTOR:
                case ID_UNBALANCE_FACTOR_UB:
                    return LtdType.UNBALANCE;
                case ID_POWER_ENERGY:
                    return LtdType.POWER_PF_COS_PHI;
                case ID_POWER_PARAMETERS:
                    return LtdType.POWER_P_Q_S;
                case ID_FLICKER_PLT:
                case ID_FLICKER_PLT_L2:
                case ID_FLICKER_PST:
                case ID_FLICKER_PST_L2:
                    return LtdType.FLICKER;
                case ID_GENERAL_INPUTS: return LtdType.GENERAL_INPUTS;
                case ID_ENERGY:
                case ID_EXT_ENERGY_1_CH:
                case ID_EXT_ENERGY_1_CH_EXPORTED:
                case ID_ENERGY_AI:
                case ID_ENERGY_AE:
                case ID_ENERGY_RI:
                case ID_ENERGY_RE:
                    return LtdType.ENERGY;
                case ID_INTERHARM_L2:
                case ID_INTERHARMONICS:
                    return LtdType.INTERHARMONICS;
                case ID_INDIVIDUAL_POWER_HARMONICS:
                case ID_POWER_HARM_COMPLEX:
                    return LtdType.POWER_HARMONICS;
                case ID_PHASE: return LtdType.PHASE;
                case ID_GENERAL_INPUT_1: return LtdType.GENERAL_INPUT_1;
                case ID_GENERAL_INPUT_2: return LtdType.GENERAL_INPUT_2;
                case ID_GENERAL_INPUT_3: return LtdType.GENERAL_INPUT_3;
                case ID_GENERAL_INPUT_4: return LtdType.GENERAL_INPUT_4;
                case ID_PHASE_POWER: return LtdType.PHASE_POWER;
                default: break;
            }
            return LtdType.UNKNOWN;
        }
        /// <summary>
        /// Picks one representative id per type, usually the widest layout, with fixed harmonic
        /// counts of 50, or 25 for power harmonics. It returns the three lists built by
        /// GetChannelNames(string, int). A type without a case throws.
        /// </summary>
        public static List<List<string>> GetChannelNames(LtdType ltdType)
        {
            try
            {
                switch (ltdType)
                {
                    case LtdType.VOLTAGE: return GetChannelNames(ID_SUPPLY_VOLTAGE_L4);
                    case LtdType.CURRENT: return GetChannelNames(ID_SUPPLY_CURRENT_L4);
                    case LtdType.THD_U: return GetChannelNames(ID_TOTAL_HARMONIC_DIST_U);
                    case LtdType.THD_I: return GetChannelNames(ID_TOTAL_HARMONIC_DIST_I);
                    case LtdType.IND_HARM_U: return GetChannelNames(ID_INDIVIDUAL_VOLT_HARM_L4, 50);
                    case LtdType.IND_HARM_I: return GetChannelNames(ID_INDIVIDUAL_CURR_HARM_L4, 50);
                    case LtdType.FREQUENCY: return GetChannelNames(ID_POWER_FREQ);
                    case LtdType.UNBALANCE: return GetChannelNames(ID_UNBALANCE_FACTOR_UB);
                    case LtdType.POWER_PF_COS_PHI: return GetChannelNames(ID_POWER_ENERGY);
                    case LtdType.POWER_P_Q_S: return GetChannelNames(ID_POWER_PARAMETERS);
                    case LtdType.FLICKER:
                        // The Pst layout is reused and "Plt" is appended to its rows list, so
                        // FLICKER shows the rows Pst and Plt under U1 to U3.
                        List<List<string>> ret = GetChannelNames(ID_FLICKER_PST);
                        ret[1].Add("Plt");
                        return ret;
                    case LtdType.GENERAL_INPUTS: return GetChannelNames(ID_GENERAL_INPUTS);
                    case LtdType.ENERGY: return GetChannelNames(ID_ENERGY);
                    case LtdType.INTERHARMONICS: return GetChannelNames(ID_INTERHARMONICS, 50);
                    case LtdType.POWER_HARMONICS: return GetChannelNames(ID_POWER_HARM_COMPLEX, 25);
                    case LtdType.PHASE: return GetChannelNames(ID_PHASE);
                    case LtdType.GENERAL_INPUT_1: return GetChannelNames(ID_GENERAL_INPUT_1);
                    case LtdType.GENERAL_INPUT_2: return GetChannelNames(ID_GENERAL_INPUT_2);
                    case LtdType.GENERAL_INPUT_3: return GetChannelNames(ID_GENERAL_INPUT_3);
                    case LtdType.GENERAL_INPUT_4: return GetChannelNames(ID_GENERAL_INPUT_4);
                    case LtdType.PHASE_POWER: return GetChannelNames(ID_PHASE_POWER);
                    default: break;
                }
            }
            catch
            {
                throw;
            }
            throw new Exception("Unknown Ltd type");
        }
        /// <summary>
        /// Passes a harmonic count of 1, so harmonic ids get a single "H1" row; the instance
        /// overload passes DescriptionByte instead.
        /// </summary>
        public static List<List<string>> GetChannelNames(string ltdId)
        {
            try
            {
                return GetChannelNames(ltdId, 1);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Collects channel indexes for a selection. With subtypes, every pair of main channel and
        /// subtype is tried, and both -1 results and exceptions are skipped without notice. Without
        /// subtypes, the result is added even when it is -1, and exceptions propagate. For extra
        /// channels, -1 is skipped but exceptions propagate. The list is sorted ascending, and
        /// duplicates are kept.
        /// </summary>
        public static List<int> GetAllChannelIndexes(string ltdId, ChannelSelection chSel)
        {
            List<int> ret = new List<int>();
            foreach (string channel in chSel.MainChannels)
            {
                if (chSel.UseSubtypes)
                {
                    foreach (string subtype in chSel.SubTypes)
                    {
                        try
                        {
                            int index = GetChannelIndex(ltdId, channel, subtype);
                            if (index > -1)
                            {
                                ret.Add(index);
                            }
                        }
                        catch { }
                    }
                }
                else
                {
                    ret.Add(GetChannelIndex(ltdId, channel, null));
                }
            }
            foreach (string extraChannel in chSel.ExtraChannels)
            {
                int index = GetChannelIndex(ltdId, extraChannel, null);
                if (index > -1)
                {
                    ret.Add(index);
                }
            }
            ret.Sort();
            return ret;
        }
        /// <summary>
        /// The default of 50 harmonics, or 25 for POWER_HARMONICS ids, matches the counts
        /// GetChannelNames(LtdType) uses, so names listed there map back to the same indexes.
        /// </summary>
        public static int GetChannelIndex(string ltdId, string chName1, string chName2)
        {
            int noOfHarm = 50;
            if (GetLtdType(ltdId) == LtdType.POWER_HARMONICS)
            {
                noOfHarm = 25;
            }
            return GetChannelIndex(ltdId, chName1, chName2, noOfHarm);
        }
        /// <summary>
        /// Maps a channel name and an optional row name to an index for the id, with null names
        /// treated as "". The number after the first character of a name gives the phase. The
        /// result is then bounds-checked against GetNoOfChannels, using noOfHarmonics as
        /// DescriptionByte, and an index past the end gives -1. Ids without a case throw.
        /// </summary>
        public static int GetChannelIndex(string ltdId, string chName1, string chName2, int noOfHarmonics)
        {
            if (chName1 == null)
            {
                chName1 = "";
            }
            if (chName2 == null)
            {
                chName2 = "";
            }
            int index = 0;
            int phaseIndex = -1;
            switch (ltdId)
            {
                case ID_CURRENT_L1:
                case ID_VOLTAGE_L1:
                    // Single-channel ids accept any name ending in their phase digit:
                    // ID_VOLTAGE_L2 with "U2" or "I2" gives 0, and with "U1" gives -1.
                    if (!chName1.EndsWith("1"))
                        index = -1;
                    break;
                case ID_CURRENT_L2:
                case ID_VOLTAGE_L2:
                    if (!chName1.EndsWith("2"))
                        index = -1;
                    break;
                case ID_CURRENT_L3:
                case ID_VOLTAGE_L3:
                    if (!chName1.EndsWith("3"))
                        index = -1;
                    break;
                case ID_ENERGY_AI:
                    // The energy channel ids compare both names against the resource texts without
                    // regard to case, so "active" matches whatever case that text uses.
                    if (!(chName1.ToLower().Equals(AppTextsCalrevel.ACTIVE.ToLower()) && chName2.ToLower().Equals(AppTextsCalrevel.IMPORTED.ToLower())))
                        index = -1;
                    break;
                case ID_ENERGY_AE:
                    if (!(chName1.ToLower().Equals(AppTextsCalrevel.ACTIVE.ToLower()) && chName2.ToLower().Equals(AppTextsCalrevel.EXPORTED.ToLower())))
                        index = -1;
                    break;
                case ID_ENERGY_RI:
                    if (!(chName1.ToLower().Equals(AppTextsCalrevel.REACTIVE.ToLower()) && chName2.ToLower().Equals(AppTextsCalrevel.IMPORTED.ToLower())))
                        index = -1;
                    break;
                case ID_ENERGY_RE:
                    if (!(chName1.ToLower().Equals(AppTextsCalrevel.REACTIVE.ToLower()) && chName2.ToLower().Equals(AppTextsCalrevel.EXPORTED.ToLower())))
                        index = -1;
                    break;
                case ID_POWER_ATOT:
                case ID_POWER_AI:
                case ID_POWER_AE:
                case ID_POWER_RI:
                case ID_POWER_RE:
                    // The single-channel power ids give -1 for every name, because -1 also passes
                    // the bounds check at the end.
                    index = -1;
                    break;
                case ID_SUPPLY_VOLTAGE:
                case ID_SUPPLY_VOLTAGE_L4:
                case ID_SUPPLY_VOLTAGE_L2:
                case ID_SUPPLY_CURRENT_L4:
                case ID_POWER_PARAMETERS:
                case ID_PHASE_POWER:
                    // Ptot, Qtot and Stot map to 9, 10 and 11. For the 9-channel ID_SUPPLY_VOLTAGE
                    // these hit the bounds check and give -1. Otherwise the phase block is 3 ×
                    // (phase − 1): "U3" with "Q" gives 7. A minimum text or "Q" adds 1, a maximum
                    // text or "S" adds 2, and any other row adds 0.
                    if (chName1.Equals("Ptot"))
                        index = 9;
                    else if (chName1.Equals("Qtot"))
                        index = 10;
                    else if (chName1.Equals("Stot"))
                        index = 11;
                    else
                    {
                        // A name with no number after its first character, such as "Ptotal",
                        // throws FormatException from int.Parse.
                        phaseIndex = int.Parse(chName1.Substring(1)) - 1;
                        index += 3 * phaseIndex;
                        if (chName2.Equals(AppTextsCalrevel.MIN_SHORT_MINIMUM) || chName2.Equals("Q"))
                            index += 1;
                        else if (chName2.Equals(AppTextsCalrevel.MAX_SHORT_MAXIMUM) || chName2.Equals("S"))
                            index += 2;
                    }
                    break;
                case ID_TOTAL_HARMONIC_DIST_U:
                case ID_THD_L2:
                case ID_TOTAL_HARMONIC_DIST_I:
                case ID_FLICKER_PST:
                case ID_FLICKER_PLT:
                case ID_FLICKER_PST_L2:
                case ID_FLICKER_PLT_L2:
                case ID_FLICKER_PSTX:
                case ID_FLICKER_IFL:
                case ID_PHASE:
                case ID_GENERAL_INPUTS:
                    // Only the digits matter: "U3", "I3" or "G3" all give 2.
                    index = int.Parse(chName1.Substring(1)) - 1;
                    break;
                case ID_INDIVIDUAL_VOLT_HARM:
                case ID_INDIVIDUAL_VOLT_HARM_L4:
                case ID_INDIVIDUAL_VOLT_HARM_L2:
                case ID_INDIVIDUAL_CURR_HARM_L4:
                case ID_INTERHARMONICS:
                case ID_INTERHARM_L2:
                    // Index = noOfHarmonics × (phase − 1) + (harmonic − 1). With 50, "U2" and "H3"
                    // give 50 + 2 = 52. Both names drop their first character before parsing.
                    phaseIndex = int.Parse(chName1.Substring(1)) - 1;
                    index += noOfHarmonics * phaseIndex;
                    int harmNo2 = int.Parse(chName2.Substring(1)) - 1;
                    index += harmNo2;
                    break;
                case ID_TEMPERATURE:
                case ID_POWER_FREQ:
                case ID_UNBALANCE_FACTOR:
                case LongTimeData.ID_GENERAL_INPUT_1:
                case LongTimeData.ID_GENERAL_INPUT_2:
                case LongTimeData.ID_GENERAL_INPUT_3:
                case LongTimeData.ID_GENERAL_INPUT_4:
                    index = 0;
                    break;
                case ID_UNBALANCE_FACTOR_UB:
                    // An unknown unbalance name throws instead of returning -1, so
                    // GetAllChannelIndexes skips it only on its subtype path.
                    if (chName1.Equals(CH_UB_PERC))
                    {
                        index = 0;
                    }
                    else if (chName1.Equals(CH_UB_POS))
                    {
                        index = 1;
                    }
                    else if (chName1.Equals(CH_UB_NEG))
                    {
                        index = 2;
                    }
                    else if (chName1.Equals(CH_UB_ZERO))
                    {
                        index = 3;
                    }
                    else
                    {
                        throw new Exception("Unknown unbalance channel " + chName1);
                    }
                    break;
                case ID_POWER_ENERGY:
                    // A block of two per phase, plus 1 for any row starting with "cos": "U2" with
                    // "cos(phi)" gives 3, and with "PF" gives 2.
                    phaseIndex = int.Parse(chName1.Substring(1)) - 1;
                    index += 2 * phaseIndex;
                    if (chName2.StartsWith("cos"))
                        index += 1;
                    break;
                case ID_ENERGY:
                    // Names that match none of the texts leave index 0, the active imported
                    // channel, instead of -1.
                    if (chName1.ToLower().Equals(AppTextsCalrevel.ACTIVE.ToLower()))
                    {
                        if (chName2.ToLower().Equals(AppTextsCalrevel.IMPORTED.ToLower()))
                        {
                            index = 0;
                        }
                        else if (chName2.ToLower().Equals(AppTextsCalrevel.EXPORTED.ToLower()))
                        {
                            index = 1;
                        }
                    }
                    else if (chName1.ToLower().Equals(AppTextsCalrevel.REACTIVE.ToLower()))
                    {
                        if (chName2.ToLower().Equals(AppTextsCalrevel.IMPORTED.ToLower()))
                        {
                            index = 2;
                        }
                        else if (chName2.ToLower().Equals(AppTextsCalrevel.EXPORTED.ToLower()))
                        {
                            index = 3;
                        }
                    }
                    break;
                case ID_EXT_ENERGY_1_CH:
                    index = 0;
                    break;
                case ID_EXT_ENERGY_1_CH_EXPORTED:
                    index = 0;
                    break;
                case ID_INDIVIDUAL_POWER_HARMONICS:
                    phaseIndex = int.Parse(chName1.Substring(1)) - 1;
                    index += noOfHarmonics * phaseIndex;
                    // The harmonic number is parsed from the third character onward, so a name like
                    // "PH3" yields 3.
                    int harmIndex = int.Parse(chName2.Substring(2)) - 1;
                    // The parse above runs before this prefix check, so a non-numeric name throws
                    // FormatException before reaching it. With 25, "U2" and "PH3" give 25 + 2 =
                    // 27.
                    if (chName2.StartsWith("P"))
                    {
                        index += harmIndex;
                    }
                    else
                    {
                        throw new Exception("unrecognized channel name " + chName2);
                    }
                    break;
                case ID_POWER_HARM_COMPLEX:
                    phaseIndex = int.Parse(chName1.Substring(1)) - 1;
                    // Each phase block is 2 × noOfHarmonics wide, with P and Q interleaved. With
                    // 25, "U2" and "QH3" give 50 + 4 + 1 = 55, which matches the PH1, QH1, PH2 row
                    // order in GetChannelNames.
                    index += noOfHarmonics * phaseIndex * 2;
                    int comp2 = int.Parse(chName2.Substring(2)) - 1;
                    if (chName2.StartsWith("P"))
                    {
                        index += comp2 * 2;
                    }
                    else if (chName2.StartsWith("Q"))
                    {
                        index += comp2 * 2 + 1;
                    }
                    else
                    {
                        throw new Exception("unrecognized channel name " + chName2);
                    }
                    break;
                default: throw new Exception("Id " + ltdId + " not supported");
            }
            // The scratch record exists only to call GetNoOfChannels with noOfHarmonics as
            // DescriptionByte. For ID_INDIVIDUAL_VOLT_HARM with 50, "U4" and "H1" give 150, which
            // is not below 150, so the result is -1.
            LongTimeData temp = new LongTimeData();
            temp.Id = ltdId;
            temp.DescriptionByte = noOfHarmonics;
            if (index >= temp.GetNoOfChannels())
                return -1;
            return index;
        }

        /// <summary>
        /// Returns the unit text for one channel of an id, passing the rescale factor and base unit
        /// to Parser.DoubleToUnit. Types without a case, such as flicker, phase, general inputs and
        /// UNKNOWN, give "".
        /// </summary>
        public static string GetUnitString(string ltdId, int channel, double rescaleFactor)
        {
            LtdType type = GetLtdType(ltdId);
            switch (type)
            {                
                case LongTimeData.LtdType.POWER_P_Q_S:
                case LongTimeData.LtdType.PHASE_POWER:
                    // Channel modulo 3 follows the P, Q, S order inside each phase block: 7 gives
                    // VAr, and the totals 9, 10 and 11 give W, VAr and VA.
                    int index = channel % 3;
                    if (index == 0)
                        return Parser.DoubleToUnit(rescaleFactor, "W");
                    if (index == 1)
                        return Parser.DoubleToUnit(rescaleFactor, "VAr");
                    return Parser.DoubleToUnit(rescaleFactor, "VA");
                case LongTimeData.LtdType.POWER_HARMONICS:
                    // Channels 0 to 24 use W and every channel from 25 up uses VAr.
                    if (channel >= 25)
                        return Parser.DoubleToUnit(rescaleFactor, "VAr");
                    return Parser.DoubleToUnit(rescaleFactor, "W");
                case LongTimeData.LtdType.ENERGY:
                    // The factor is multiplied by 1000 before formatting. Channels 0 and 1, active
                    // imported and exported, use Wh; channels 2 and 3 use VArh.
                    rescaleFactor *= 1e3;
                    if (channel < 2)
                        return Parser.DoubleToUnit(rescaleFactor, "Wh");
                    return Parser.DoubleToUnit(rescaleFactor, "VArh");
                case LongTimeData.LtdType.THD_U:
                case LongTimeData.LtdType.THD_I:
                    return "%";
                case LongTimeData.LtdType.VOLTAGE:
                case LongTimeData.LtdType.IND_HARM_U:
                    return Parser.DoubleToUnit(rescaleFactor, "V");
                case LongTimeData.LtdType.FREQUENCY:
                    return Parser.DoubleToUnit(rescaleFactor, "Hz");
                case LongTimeData.LtdType.UNBALANCE:
                        // The percentage channel Ub(%) is index 0; the other three unbalance
                        // channels use V.
                        if(channel == 0)
                            return "%";
                    return Parser.DoubleToUnit(rescaleFactor, "V");
                case LongTimeData.LtdType.CURRENT:
                case LongTimeData.LtdType.IND_HARM_I:
                    return Parser.DoubleToUnit(rescaleFactor, "A");
                default:
                    break;
            }
            return "";
        }

        /// <summary>
        /// Returns three lists: channel (phase) names, row names, and total names, the last filled
        /// only for ID_POWER_PARAMETERS. Rows come in the order GetChannelIndex adds its offsets,
        /// and harmonic ids get noOfHarmonics rows. Ids without a case throw, including the
        /// single-channel power ids and the ID_EXT_ENERGY ids.
        /// </summary>
        public static List<List<string>> GetChannelNames(string ltdId, int noOfHarmonics)
        {
            List<List<string>> result = new List<List<string>>();
            List<string> channels = new List<string>();
            List<string> rows = new List<string>();
            List<string> rows2 = new List<string>();
            switch (ltdId)
            {
                case ID_SUPPLY_VOLTAGE:
                    channels.Add("U1");
                    channels.Add("U2");
                    channels.Add("U3");
                    rows.Add("RMS");
                    rows.Add(AppTextsCalrevel.MIN_SHORT_MINIMUM);
                    rows.Add(AppTextsCalrevel.MAX_SHORT_MAXIMUM);
                    break;
                case ID_SUPPLY_VOLTAGE_L4:
                    channels.Add("U1");
                    channels.Add("U2");
                    channels.Add("U3");
                    channels.Add("U4");
                    rows.Add("RMS");
                    rows.Add(AppTextsCalrevel.MIN_SHORT_MINIMUM);
                    rows.Add(AppTextsCalrevel.MAX_SHORT_MAXIMUM);
                    break;
                case ID_POWER_FREQ:
                    channels.Add(AppTextsCalrevel.FREQUENCY);
                    break;
                case ID_TOTAL_HARMONIC_DIST_U:
                    channels.Add("U1");
                    channels.Add("U2");
                    channels.Add("U3");
                    rows.Add(AppTextsCalrevel.THD);
                    break;
                case ID_UNBALANCE_FACTOR:
                    channels.Add(AppTextsCalrevel.UNBALANCE);
                    break;
                case ID_UNBALANCE_FACTOR_UB:
                    channels.Add(CH_UB_PERC);
                    channels.Add(CH_UB_POS);
                    channels.Add(CH_UB_NEG);
                    channels.Add(CH_UB_ZERO);
                    break;
                case ID_POWER_ENERGY:
                    channels.Add("U1");
                    channels.Add("U2");
                    channels.Add("U3");
                    channels.Add("U4");
                    rows.Add("PF");
                    rows.Add("cos(phi)");
                    break;
                case ID_FLICKER_PST:
                    channels.Add("U1");
                    channels.Add("U2");
                    channels.Add("U3");
                    rows.Add("Pst");
                    break;
                case ID_FLICKER_PLT:
                    channels.Add("U1");
                    channels.Add("U2");
                    channels.Add("U3");
                    rows.Add("Plt");
                    break;
                case ID_FLICKER_PSTX:
                    channels.Add("U1");
                    channels.Add("U2");
                    channels.Add("U3");
                    rows.Add("Pxst");
                    break;
                case ID_FLICKER_IFL:
                    channels.Add("U1");
                    channels.Add("U2");
                    channels.Add("U3");
                    rows.Add("Ifl");
                    break;
                case ID_PHASE:
                    channels.Add("U1");
                    channels.Add("U2");
                    channels.Add("U3");
                    rows.Add(AppTextsCalrevel.PHASE);
                    break;
                case ID_SIGNALING_VOLT:
                    channels.Add(AppTextsCalrevel.SIGNALLING_VOLTAGES);
                    break;
                case ID_INDIVIDUAL_VOLT_HARM:
                case ID_INTERHARMONICS:
                    channels.Add("U1");
                    channels.Add("U2");
                    channels.Add("U3");
                    for (int i = 1; i <= noOfHarmonics; i++)
                        rows.Add("H" + i);
                    break;
                case ID_INDIVIDUAL_VOLT_HARM_L4:
                    channels.Add("U1");
                    channels.Add("U2");
                    channels.Add("U3");
                    channels.Add("U4");
                    for (int i = 1; i <= noOfHarmonics; i++)
                        rows.Add("H" + i);
                    break;
                case ID_SUPPLY_CURRENT_L4:
                    channels.Add("I1");
                    channels.Add("I2");
                    channels.Add("I3");
                    channels.Add("I4");
                    rows.Add("RMS");
                    rows.Add(AppTextsCalrevel.MIN_SHORT_MINIMUM);
                    rows.Add(AppTextsCalrevel.MAX_SHORT_MAXIMUM);
                    break;
                case ID_CURRENT_L1:
                    channels.Add("I1");
                    break;
                case ID_CURRENT_L2:
                    channels.Add("I2");
                    break;
                case ID_CURRENT_L3:
                    channels.Add("I3");
                    break;
                case ID_VOLTAGE_L1:
                    channels.Add("U1");
                    break;
                case ID_VOLTAGE_L2:
                    channels.Add("U2");
                    break;
                case ID_VOLTAGE_L3:
                    channels.Add("U3");
                    break;
                case ID_GENERAL_INPUT_1:
                    channels.Add("G1");
                    break;
                case ID_GENERAL_INPUT_2:
                    channels.Add("G2");
                    break;
                case ID_GENERAL_INPUT_3:
                    channels.Add("G3");
                    break;
                case ID_GENERAL_INPUT_4:
                    channels.Add("G4");
                    break;
                case ID_ENERGY_AI:
                    channels.Add(AppTextsCalrevel.ACTIVE);
                    rows.Add(AppTextsCalrevel.IMPORTED);
                    break;
                case ID_ENERGY_AE:
                    channels.Add(AppTextsCalrevel.ACTIVE);
                    rows.Add(AppTextsCalrevel.EXPORTED);
                    break;
                case ID_ENERGY_RI:
                    channels.Add(AppTextsCalrevel.REACTIVE);
                    rows.Add(AppTextsCalrevel.IMPORTED);
                    break;
                case ID_ENERGY_RE:
                    channels.Add(AppTextsCalrevel.REACTIVE);
                    rows.Add(AppTextsCalrevel.EXPORTED);
                    break;
                case ID_INDIVIDUAL_CURR_HARM_L4:
                    channels.Add("I1");
                    channels.Add("I2");
                    channels.Add("I3");
                    channels.Add("I4");
                    for (int i = 1; i <= noOfHarmonics; i++)
                        rows.Add("H" + i);
                    break;
                case ID_POWER_PARAMETERS:
                    channels.Add("U1");
                    channels.Add("U2");
                    channels.Add("U3");
                    // P, Q and S are offsets 0, 1 and 2 inside each phase block, and Ptot, Qtot
                    // and Stot map to the fixed indexes 9, 10 and 11.
                    rows.Add("P");
                    rows.Add("Q");
                    rows.Add("S");
                    rows2.Add("Ptot");
                    rows2.Add("Qtot");
                    rows2.Add("Stot");
                    break;
                case ID_PHASE_POWER:
                    channels.Add("U1");
                    channels.Add("U2");
                    channels.Add("U3");
                    channels.Add("U4");
                    rows.Add("P");
                    rows.Add("Q");
                    rows.Add("S");
                    break;case ID_TOTAL_HARMONIC_DIST_I:
                    channels.Add("I1");
                    channels.Add("I2");
                    channels.Add("I3");
                    channels.Add("I4");
                    rows.Add(AppTextsCalrevel.THD);
                    break;
                case ID_GENERAL_INPUTS:
                    channels.Add("G1");
                    channels.Add("G2");
                    channels.Add("G3");
                    channels.Add("G4");
                    break;
                case ID_INDIVIDUAL_POWER_HARMONICS:
                    channels.Add("U1");
                    channels.Add("U2");
                    channels.Add("U3");
                    for (int i = 1; i <= noOfHarmonics; i++)
                        rows.Add("PH" + i);
                    break;
                case ID_POWER_HARM_COMPLEX:
                    channels.Add("U1");
                    channels.Add("U2");
                    channels.Add("U3");
                    // PH and QH rows alternate per harmonic, matching the indexes comp × 2 and
                    // comp × 2 + 1 in GetChannelIndex.
                    for (int i = 1; i <= noOfHarmonics; i++)
                    {
                        rows.Add("PH" + i);
                        rows.Add("QH" + i);
                    }
                    break;
                case ID_FFT_DATA_4096:
                    channels.Add("FFT");
                    break;
                case ID_FFT_DATA_8192:
                    channels.Add("FFT");
                    break;
                case ID_FFT_DATA_MMM_4096:
                    channels.Add("FFT");
                    rows.Add(AppTextsCalrevel.AVG);
                    rows.Add(AppTextsCalrevel.MIN_SHORT_MINIMUM);
                    rows.Add(AppTextsCalrevel.MAX_SHORT_MAXIMUM);
                    break;
                case ID_FFT_DATA_MMM_8192:
                    channels.Add("FFT");
                    rows.Add(AppTextsCalrevel.AVG);
                    rows.Add(AppTextsCalrevel.MIN_SHORT_MINIMUM);
                    rows.Add(AppTextsCalrevel.MAX_SHORT_MAXIMUM);
                    break;
                case ID_SUPPLY_VOLTAGE_L2:
                    channels.Add("U1");
                    channels.Add("U2");
                    rows.Add("RMS");
                    rows.Add(AppTextsCalrevel.MIN_SHORT_MINIMUM);
                    rows.Add(AppTextsCalrevel.MAX_SHORT_MAXIMUM);
                    break;
                case ID_THD_L2:
                    channels.Add("U1");
                    channels.Add("U2");
                    rows.Add(AppTextsCalrevel.THD);
                    break;
                case ID_FLICKER_PST_L2:
                    channels.Add("U1");
                    channels.Add("U2");
                    rows.Add("Pst");
                    break;
                case ID_FLICKER_PLT_L2:
                    channels.Add("U1");
                    channels.Add("U2");
                    rows.Add("Plt");
                    break;
                case ID_INDIVIDUAL_VOLT_HARM_L2:
                    channels.Add("U1");
                    channels.Add("U2");
                    for (int i = 1; i <= noOfHarmonics; i++)
                        rows.Add("H" + i);
                    break;
                case ID_INTERHARM_L2:
                    channels.Add("U1");
                    channels.Add("U2");
                    for (int i = 1; i <= noOfHarmonics; i++)
                        rows.Add("H" + i);
                    break;
                case ID_TEMPERATURE:
                    channels.Add(AppTextsCalrevel.TEMPERATURE);
                    break;
                case ID_ENERGY:
                    channels.Add(AppTextsCalrevel.ACTIVE);
                    channels.Add(AppTextsCalrevel.REACTIVE);
                    rows.Add(AppTextsCalrevel.IMPORTED);
                    rows.Add(AppTextsCalrevel.EXPORTED);
                    break;
                default: throw new Exception("Unrecognised long time data id");
            }
            result.Add(channels);
            result.Add(rows);
            result.Add(rows2);
            return result;
        }

        /// <summary>
        /// Splits a display name on single spaces: "U2 H3" gives "U2" and "H3", and further parts
        /// are ignored. The index uses the fixed harmonic count from GetChannelIndex, not this
        /// record's DescriptionByte. A -1 gives null, but a non-negative index that is not a key
        /// throws KeyNotFoundException.
        /// </summary>
        public ChannelDataModel GetChannel(string channelNameString)
        {
            ChannelDataModel result = null;
            string[] parts = channelNameString.Split(' ');
            string chName1 = parts.Length > 0 ? parts[0] : "";
            string chName2 = parts.Length > 1 ? parts[1] : "";
            int index = GetChannelIndex(id, chName1, chName2);            
            if (index > -1)
            {
                result = ChannelData[index];
            }
            return result;
        }
        /// <summary>
        /// Uses this record's DescriptionByte, so the harmonic rows match the channels it holds.
        /// </summary>
        public List<List<string>> GetChannelNames()
        {
            try
            {
                return GetChannelNames(Id, DescriptionByte);
            }
            catch
            {
                throw;
            }
        }        
        /// <summary>
        /// ToString calls GetNoOfChannels, so it throws for a record whose Id is empty or unknown.
        /// </summary>
        public override string ToString()
        {
            var s = string.Format("[LongTimeData {0} data length: {1} no of channels: {2}]", 
                Id, DataLength, GetNoOfChannels());
            if (ParseFailed) s += " <Parse failed!>";
            return s;
        }

        /// <summary>
        /// SINGLE samples take 4 bytes and DOUBLE samples take 8 in every DataLength calculation
        /// here.
        /// </summary>
        public enum LtdValueType { SINGLE, DOUBLE }

        /// <summary>
        /// Clones one channel into a new record under newLtdId, so the source stays unchanged. The
        /// record is sized for newLtdId's channel count, and only channel 0 is replaced, so a
        /// one-channel id gives a consistent record. A missing channelIndex throws
        /// KeyNotFoundException.
        /// </summary>
        public static LongTimeData SplitOffChannel(LongTimeData ltd, string newLtdId, int channelIndex)
        {
            ChannelDataModel oldChannel = (ChannelDataModel)ltd.ChannelData[channelIndex].Clone();
            LongTimeData result = new LongTimeData(newLtdId, ltd.SampleRate, ltd.startTime, ltd.ValueType, oldChannel.Values.Count);
            oldChannel.ChannelIndex = 0;
            result.ChannelData[0] = oldChannel;
            return result;
        }

        /// <summary>
        /// Copies ltd1, including its id, times and length, and replaces each channel with
        /// ChannelDataModel.Minus of the matching pair. ltd2 must have a key for every index of
        /// ltd1.
        /// </summary>
        public static LongTimeData Minus(LongTimeData ltd1, LongTimeData ltd2)
        {
            LongTimeData result = LongTimeData.Copy(ltd1);
            for(int i = 0; i < ltd1.channelData.Count; i++)
            {
                result.channelData[i] = ChannelDataModel.Minus(ltd1.channelData[i], ltd2.channelData[i]);
            }            
            return result;
        }

        /// <summary>
        /// Runs ChannelDataModel.Mod with modVal on every channel of the given record in place;
        /// call Copy first to keep the original.
        /// </summary>
        public static void Mod(LongTimeData ltd, double modVal)
        {
            for (int i = 0; i < ltd.channelData.Count; i++)
            {
                ChannelDataModel.Mod(ltd.channelData[i], modVal);
            }            
        }

        /// <summary>
        /// Works in place on every channel, like Mod, so the caller's record itself changes.
        /// </summary>
        public static void AbsPhase(LongTimeData phaseLtd)
        {
            for (int i = 0; i < phaseLtd.channelData.Count; i++)
            {
                ChannelDataModel.AbsPhase(phaseLtd.channelData[i]);
            }
        }

        /// <summary>
        /// Passes noOfVals to ChannelDataModel.MedianFilter for each channel in place.
        /// </summary>
        public static void MedianFilter(LongTimeData ltd, int noOfVals)
        {
            for (int i = 0; i < ltd.channelData.Count; i++)
            {
                ChannelDataModel.MedianFilter(ltd.channelData[i], noOfVals);
            }
        }

        /// <summary>
        /// Returns a copy cut to whole samples between start and end, with each count rounded away
        /// from zero. Example: period 600 and a record from 10:00 to 12:00; a start of 10:05 gives
        /// 0.5, which rounds to 1, so the new start is 10:10. An end of 11:55 removes one sample,
        /// so the last sample is 11:50. A negative count moves the start earlier and increases
        /// dataLength.
        /// </summary>
        public static LongTimeData TrimTo(LongTimeData ltd, DateTime start, DateTime end)
        {
            LongTimeData trimmed = LongTimeData.Copy(ltd);

            // Writes a timing line to the trace listeners on every call.
            System.Diagnostics.Trace.WriteLine($"Copy: {Logger.Tick}");            
            int noOfSamplesRemovedFront = 0;
            int noOfSamplesRemovedEnd = 0;

            int valueSize = trimmed.ValueType == LtdValueType.DOUBLE ? 8 : 4;
            int noOfCurrentValuesPerChannel = (int)trimmed.dataLength / trimmed.GetNoOfChannels() / valueSize;

            TimeSpan frontDiff = start - trimmed.startTime;

            TimeSpan endDiff = trimmed.StopTime - end;

            double noOfSamplesRemFront = frontDiff.TotalSeconds / trimmed.sampleRate;
            double noOfSamplesRemEnd = endDiff.TotalSeconds / trimmed.sampleRate;

            // trick to never remove more old samples than we want
            if (noOfSamplesRemFront < 0)
                noOfSamplesRemFront = Math.Floor(noOfSamplesRemFront);
            else
                noOfSamplesRemFront = Math.Ceiling(noOfSamplesRemFront);

            if (noOfSamplesRemEnd < 0)
                noOfSamplesRemEnd = Math.Floor(noOfSamplesRemEnd);
            else
                noOfSamplesRemEnd = Math.Ceiling(noOfSamplesRemEnd);

            noOfSamplesRemovedFront = (int)noOfSamplesRemFront;
            noOfSamplesRemovedEnd = (int)noOfSamplesRemEnd;

            // The new start is the old start shifted by whole periods, so it stays on the sample
            // grid, and dataLength drops by the removed samples across all channels.
            trimmed.startTime = trimmed.startTime.AddSeconds(noOfSamplesRemovedFront * trimmed.sampleRate);
            trimmed.dataLength -= noOfSamplesRemovedFront * trimmed.GetNoOfChannels() * valueSize;
            trimmed.dataLength -= noOfSamplesRemovedEnd * trimmed.GetNoOfChannels() * valueSize;
            Dictionary<int, ChannelDataModel> trimmedChannels = new Dictionary<int, ChannelDataModel>();
            // Every channel is trimmed by the same front and end counts and given the new start
            // time; the keys are kept.
            foreach (int key in trimmed.channelData.Keys)
            {
                trimmedChannels.Add(key, ChannelDataModel.Trim(
                    trimmed.channelData[key], noOfSamplesRemovedFront, noOfSamplesRemovedEnd, trimmed.startTime));
            }
            trimmed.channelData = trimmedChannels;

            return trimmed;
        }

        /// <summary>
        /// Turns an hourly ID_ENERGY record into one OneDayHourValues entry per full day. An empty
        /// record returns an empty list before any check. Otherwise the id must be ID_ENERGY, the
        /// rate 3600 and the start at minute 0, second 0, or it throws. The hour differences of
        /// each day are taken from the four channels.
        /// </summary>
        public static List<OneDayHourValues> EnergyToHourValues(LongTimeData energy)
        {
            List<OneDayHourValues> result = new List<OneDayHourValues>();
            if (energy.DataLength > 0)
            {
                try
                {
                    if (energy.Id != LongTimeData.ID_ENERGY)
                    {
                        throw new Exception("Wrong id " + energy.Id);
                    }

                    bool ltdHasInvalidSampleRateAndOrStartTime 
                        = energy.SampleRate != 3600 || energy.StartTime.Minute != 0 || energy.StartTime.Second != 0;

                    if (ltdHasInvalidSampleRateAndOrStartTime)
                        throw new Exception("Only supports sample rate 1h, on the hour, as for now");

                    int lastIndexDayBefore = 0;
                    DateTime firstFullDay = GetFirstFullDayWithOneLastHourBefore(energy, out lastIndexDayBefore);
                    // MaxValue means fewer than 25 values remain from the first midnight, so no
                    // day can be built.
                    if (firstFullDay == DateTime.MaxValue)
                        return result; // no full day data in this "energy"

                    // The loop passes the index by ref, so each day starts 24 samples after the
                    // previous one.
                    DateTime lastFullDay = GetLastFullDay(energy, firstFullDay, lastIndexDayBefore);
                    for (DateTime day = firstFullDay; day <= lastFullDay; day = day.AddDays(1))
                    {
                        result.Add(GetOneDayEnergy(energy, day, ref lastIndexDayBefore));
                    }
                }
                catch
                {
                    throw;
                }
            }            
            return result;
        }

        /// <summary>
        /// Walks forward hour by hour to the first midnight, counting the samples skipped. The day
        /// only counts as full if 25 values are available from that midnight, the last one closing
        /// hour 23. Example: a start at 22:00 gives index 2, and 27 or more values are needed.
        /// </summary>
        static DateTime GetFirstFullDayWithOneLastHourBefore(LongTimeData energy, out int index)
        {
            DateTime result = energy.startTime;
            for (index = 0; result.Hour != 0; result = result.AddHours(1), index++)
            { }
            // Example: a start at 22:00 gives index 2, so at least 27 values are needed.
            if (energy.channelData[0].Values.Count < (index + 25))
            {
                return DateTime.MaxValue;
            }
            return result;
        }

        /// <summary>
        /// Counts the further days that fit: day k needs index + 24k + 24 &lt; Count. Example:
        /// index 2 and 75 values give extra days at 50 and 74, so three days in total.
        /// </summary>
        static DateTime GetLastFullDay(LongTimeData energy, DateTime startDay, int indexMidnightStartDay)
        {
            DateTime last = startDay;
            for (int i = indexMidnightStartDay + 48; i < energy.channelData[0].Values.Count; i += 24)
            {
                last = last.AddDays(1);
            }
            return last;
        }

        /// <summary>
        /// Fills 24 hours from channels 0 to 3, in the order of active imported, active exported,
        /// reactive imported and reactive exported used by GetChannelIndex. The ref index advances
        /// by 24 only after all 24 hours succeed.
        /// </summary>
        static OneDayHourValues GetOneDayEnergy(LongTimeData energy, DateTime day, ref int lastIndexDayBefore)
        {
            OneDayHourValues one = new OneDayHourValues(day);
            try
            {
                for (int i = 0; i < 24; i++)
                {
                    int index = lastIndexDayBefore + i;
                    HourValue hourValue = new HourValue();
                    hourValue.ActiveImported = GetHourValueDiff(energy.ChannelData[0], index);

                    hourValue.ActiveExported = GetHourValueDiff(energy.ChannelData[1], index);

                    hourValue.ReactiveImported = GetHourValueDiff(energy.ChannelData[2], index);

                    hourValue.ReactiveExported = GetHourValueDiff(energy.ChannelData[3], index);
                    
                    one.HourValues[i] = hourValue;
                }
                lastIndexDayBefore += 24;
            }
            catch
            {
                throw;
            }

            return one;
        }

        /// <summary>
        /// The difference between the value at i + 1 and the value at i: 1520.5 and then 1523.0
        /// gives 2.5. A NaN on either side gives NaN, and i + 1 past the end throws.
        /// </summary>
        static double GetHourValueDiff(ChannelDataModel channelDataModel, int i)
        {
            List<double> fullList = channelDataModel.Values;
            return fullList[i + 1] - fullList[i];
        }

        /// <summary>
        /// Finds the first whole hour of data and moves startIndex past samples that fall before
        /// it. With one value per hour, no index shift is made. The loop counts sample periods, not
        /// seconds.
        /// </summary>
        static DateTime SynchFirstFullHourFirstIndex(LongTimeData power, List<double> chValues, int noOfValuesPerHour, ref int startIndex)
        {            
            DateTime firstFullHourStart = RoundUpHour(power.StartTime);
            if (noOfValuesPerHour == 1)
            {
                return firstFullHourStart;
            }
            DateTime roundDownStart = power.startTime;
            int noOfSamplesToSkip = 0;
            // Counts the samples at or before the first full hour. Example: rate 600 and a start
            // at 10:25 count 10:25, 10:35, 10:45 and 10:55, giving 4. That is fewer than 6 per
            // hour, so 4 are skipped and 12:00 is returned.
            while (roundDownStart <= firstFullHourStart)
            {
                noOfSamplesToSkip++;
                roundDownStart = roundDownStart.AddSeconds(power.sampleRate);
            }
            if (noOfSamplesToSkip < noOfValuesPerHour)
            {
                startIndex += noOfSamplesToSkip;
                return firstFullHourStart.AddHours(1);
            }            
            return firstFullHourStart;
        }

        /// <summary>
        /// Drops minutes, seconds and fractions. The new DateTime has Kind Unspecified whatever the
        /// input's Kind.
        /// </summary>
        public static DateTime RoundDownHour(DateTime time)
        {
            return new DateTime(time.Year, time.Month, time.Day, time.Hour, 0, 0);
        }

        /// <summary>
        /// 10:25 becomes 11:00, and 10:00:00.5 also becomes 11:00. An exact hour is returned
        /// unchanged, keeping its Kind.
        /// </summary>
        public static DateTime RoundUpHour(DateTime time)
        {
            DateTime down = RoundDownHour(time);
            if (time > down)
            {
                return down.AddHours(1);
            }
            return time;
        }

        /// <summary>
        /// 600 gives 6 samples per hour. 700 throws because 3600 % 700 = 100, and 0 throws
        /// DivideByZeroException.
        /// </summary>
        private static int GetNoOfSamplesPerHourWithCheck(int sampleRate)
        {
            if (3600 % sampleRate != 0)
            {
                throw new Exception("Sample rate not compatible with hour value generation, sample rate: " + sampleRate);
            }
            return 3600 / sampleRate;
        }
        }
}
