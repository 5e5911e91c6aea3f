/*
 * Holds one recorded event block: its header values and a table of channels keyed by index
 * strings. Channels go in through addChannelData and come back by key, by name, or all at once in
 * key order. A name lookup uses the type code to pick one of five name tables, finds the name's
 * position there and reads the channel stored under that position as a string. GetEventDataType
 * maps the same code to an EventDataType. The header values come from the constructor or the
 * properties and are never checked against the channels actually added.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace ZalraNo.Model.Event {
	/// <summary>
	/// One recorded event data block. Channels are stored under index keys "0", "1", … and resolved
	/// by name through a layout chosen from the data type code.
	/// </summary>
	[Serializable()]
	public class RecordDataModel  {	
        /// <summary>
        /// Values come only from GetEventDataType, where code "0E" gives DC_TRIG_5Hz and "0F" gives
        /// DC_TRIG_1Hz.
        /// </summary>
        public enum EventDataType
        {
            RMS,
            WAVE,
            PHASE,
            DIGITAL,
            REPORT,
            CONFIGURATION,
            DC_TRIG_1Hz,
            DC_TRIG_5Hz,
            UNKNOWN
        }

		/// <summary>
		/// A null assigned through DataType makes the ToUpper calls in the name lookups and
		/// DataTypeAsType throw.
		/// </summary>
		private string dataType = string.Empty;
		private int dataLength; 
		private int nrOfChannels;
		private int preTrigTime;
		private int postTrigTime;
		private int sampleRate;
		/// <summary>
		/// Keys are strings and values are ChannelDataModel objects, cast back when read.
		/// </summary>
		private Hashtable channels = new Hashtable();
        /// <summary>
        /// A name's position in its table is its channel key. For example, "I1" is key "3" in u3_i4
        /// but key "4" in u4_i4.
        /// </summary>
        private static string[] u3 = new string[] { "U1", "U2", "U3" };
        private static string[] u4 = new string[] { "U1", "U2", "U3", "U4" };
        private static string[] u3_i4 = new string[] { "U1", "U2", "U3", "I1", "I2", "I3", "I4" };
        private static string[] u4_i4 = new string[] { "U1", "U2", "U3", "U4", "I1", "I2", "I3", "I4" };
        private static string[] dcu4i4_acu4i4 = new string[] { "DC U1", "DC U2", "DC U3", "DC U4", "DC I1", "DC I2", "DC I3", "DC I4",
                                                            "AC U1", "AC U2", "AC U3", "AC U4", "AC I1", "AC I2", "AC I3", "AC I4"};

		public RecordDataModel() {

		}

		public RecordDataModel(string dataType, int dataLength, int nrOfChannels, int preTrigTime,
			int postTrigTime, int sampleRate) {
			this.dataType = dataType;
			this.dataLength = dataLength;
			this.nrOfChannels = nrOfChannels;
			this.preTrigTime = preTrigTime;
			this.postTrigTime = postTrigTime;
			this.sampleRate = sampleRate;
		}

		/// <summary>
		/// Hashtable.Add throws ArgumentException if the key is already present.
		/// </summary>
		public void addChannelData(string key, ChannelDataModel cdm) {
			channels.Add( key, cdm );
		}

        public bool HasChannel(string channelName)
        {
            if (GetChannelDataByChannelName(channelName) == null)
                return false;
            return true;
        }



        /// <summary>
        /// Type codes outside these groups, such as "0C", give null, so HasChannel returns false
        /// for every name.
        /// </summary>
        public ChannelDataModel GetChannelDataByChannelName(string channelName)
        {
            // Upper-casing lets a stored code such as "0a" pick the same table as "0A".
            string dataTypeAsString = dataType.ToUpper();
            switch (dataTypeAsString)
            {
                case "00":
                case "01":
                case "02":
                    return GetChannelDataByChannelName(channelName, u3);
                case "03":
                case "04":
                case "05":
                    return GetChannelDataByChannelName(channelName, u4);
                case "06":
                case "07":
                case "08":
                    return GetChannelDataByChannelName(channelName, u3_i4);
                case "09":
                case "0A":
                case "0B":
                case "0D":
                    return GetChannelDataByChannelName(channelName, u4_i4);
                case "0E":
                case "0F":
                    return GetChannelDataByChannelName(channelName, dcu4i4_acu4i4);
                default:
                    return null;
            }

        }

        /// <summary>
        /// Returns null both when the name is not in the table and when no channel was added under
        /// its position, so HasChannel cannot tell these cases apart.
        /// </summary>
        private ChannelDataModel GetChannelDataByChannelName(string channelName, string[] channelNames)
        {
            for (int i = 0; i < channelNames.Length; i++)
            {
                // Only the requested name is upper-cased; the tables are already upper case, so
                // "dc u1" matches index 0.
                if (channelNames[i].Equals(channelName.ToUpper()))
                {
                    // The key is the decimal position, so "AC U1" in dcu4i4_acu4i4 reads key "8"
                    // and "I4" in u3_i4 reads key "6".
                    return getChannelData(i.ToString());
                }
            }
            return null;
        }

		public ChannelDataModel getChannelData(string key) {
			// The Hashtable indexer gives null for a missing key, so an unknown key returns null
			// rather than throwing.
			return (ChannelDataModel) channels[key];
		}

		/// <summary>
		/// Keys are copied into a list first so they can be sorted; the Hashtable itself keeps no
		/// order.
		/// </summary>
		public ChannelDataModel[] getChannelData() {
			List<string> keys = new List<string>();
			foreach (string key in channels.Keys) {
				keys.Add(key);
			}
			// Numeric keys are sorted by value, so "2" comes before "10".
			keys.Sort(CompareChannelKeys);

			// The array length is the number of channels actually added, not NrOfChannels.
			ChannelDataModel[] cdmArr = new ChannelDataModel[channels.Count];
			for (int i = 0; i < channels.Count; i++) {
				cdmArr[i] = getChannelData( keys[i] );
			}

			return cdmArr;
		}

		/// <summary>
		/// Numeric keys come before non-numeric ones, and two non-numeric keys fall back to a
		/// culture-sensitive string compare. For example, "x" against "3" gives aNum false and bNum
		/// true, so the result is 1 and "3" sorts first.
		/// </summary>
		private static int CompareChannelKeys(string a, string b) {
			int ia, ib;
			bool aNum = int.TryParse(a, out ia);
			bool bNum = int.TryParse(b, out ib);
			if (aNum && bNum)
				return ia.CompareTo(ib);
			if (aNum != bNum)
				return aNum ? -1 : 1;
			return string.Compare(a, b);
		}

        public EventDataType DataTypeAsType
        {
            // The code is upper-cased here and again inside GetEventDataType, which does no harm.
            get { return GetEventDataType(dataType.ToUpper()); }

        }

        public string DataType {
			get {return dataType;}
			set {dataType = value;}
		}

		public int DataLength {
			get {return dataLength;}
			set {dataLength = value;}
		}

		public int NrOfChannels {
			get {return nrOfChannels;}
			set {nrOfChannels = value;}
		}

		public int PreTrigTime {
			get {return preTrigTime;}
			set {preTrigTime = value;}
		}

		public int PostTrigTime{
			get {return postTrigTime;}
			set {postTrigTime = value;}
		}

		public int SampleRate{
			get {return sampleRate;}
			set {sampleRate = value;}
		}

        /// <summary>
        /// Case-insensitive. Codes not listed here, including an empty string, give UNKNOWN.
        /// </summary>
        public static EventDataType GetEventDataType(string dataTypeString)
        {
            // Because of this step, "0a" gives WAVE just like "0A".
            dataTypeString = dataTypeString.ToUpper();
            switch (dataTypeString)
            {
                case "00":
                case "03":
                case "06": 
                case "09": 
                    return EventDataType.RMS;
                case "01":
                case "04":
                case "07":
                case "0A": 
                case "0D":
                    return EventDataType.WAVE;
                case "02": 
                case "05":
                case "08":
                case "0B":
                    return EventDataType.PHASE;
                case "0C": 
                    return EventDataType.DIGITAL;
                case "14": 
                    return EventDataType.REPORT;
                case "64": 
                    return EventDataType.CONFIGURATION;
                case "0E" :
                    return EventDataType.DC_TRIG_5Hz;
                case "0F" :
                    return EventDataType.DC_TRIG_1Hz;      
                default:
                    return EventDataType.UNKNOWN;
            }
            
        }

        /// <summary>
        /// Only header values are shown; the channel contents are left out.
        /// </summary>
        public override string ToString()
        {
            return "[Recorded data, data type " + DataType + " data length " + DataLength + " no of channels" + NrOfChannels + "]";
        }
	}
}
