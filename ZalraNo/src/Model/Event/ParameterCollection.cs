/*
 * Holds meter event parameters as a Hashtable keyed by short codes. Typed getters return null when
 * a key is absent, and named properties map each report field to its code. A list of parameter
 * names that were not recognized travels with the table through custom serialization. String
 * constants give the labels of the voltage-quality norms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using ZalraNo.Utils;
using ZalraNo;

namespace ZalraNo.Model.Event
{
    /// <summary>
    /// The serialization constructor and GetObjectData must use the same "NotRecognizedParameters"
    /// entry name.
    /// </summary>
    [Serializable]
    public class ParameterCollection: Hashtable
    {
        /// <summary>
        /// Fixed norm labels; nothing in this class reads them.
        /// </summary>
        public const string NORM_EN_50160_LV = "EN 50160 LV";
        public const string NORM_EN_50160_MV = "EN 50160 MV";
        public const string NORM_EN_50160_HV = "EN 50160 HV";
		public const string NORM_EN_61000_2_12_MV = "EN 61000-2-12 MV";
		public const string NORM_EN_61000_2_2_LV = "EN 61000-2-2 LV";
		public const string NORM_FOL_230V_35KV = "NORSK FORSKRIFT FOL_230V_35KV";
		public const string NORM_FOL_35KV_245KV = "NORSK FORSKRIFT FOL_35KV_245KV";
		public const string NORM_FOL_OVER245KV = "NORSK FORSKRIFT FOL_OVER245KV";
		public const string NORM_DEFU_REK16 = "DEFU-REK16";
        public const string NORM_EIFS_UNDER_1KV = "EIFS 2011 UNDER 1KV";
        public const string NORM_EIFS_1KV_36KV = "EIFS 2011 1KV 36KV";
        public const string NORM_EIFS_36KV_45KV = "EIFS 2011 36KV 45KV";
        public const string NORM_EIFS_OVER_45KV = "EIFS 2011 OVER 45KV";
		public const string NORM_FOL_2014_230V_35KV = "FOL_2014_230V_35KV";
		public const string NORM_FOL_2014_35KV_245KV = "FOL_2014_35KV_245KV";
		public const string NORM_FOL_2014_OVER245KV = "FOL_2014_OVER245KV";
		
        private List<string> _notRecognizedParameters = new List<string>();

        public ParameterCollection()
        {
        }

        /// <summary>
        /// The base constructor restores the table entries, and the unrecognized-name list is
        /// restored afterwards.
        /// </summary>
        protected ParameterCollection(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _notRecognizedParameters = (List<string>)info.GetValue("NotRecognizedParameters", typeof(List<string>));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("NotRecognizedParameters", _notRecognizedParameters);
        }

        /// <summary>
        /// Copies only the entries; the unrecognized-name list starts empty.
        /// </summary>
        public ParameterCollection(Hashtable hashtable)
        {
            foreach (object key in hashtable.Keys)
            {
                this.Add(key, hashtable[key]);
            }
        }

		public List<string> NotRecognizedParameters
		{
			get { return _notRecognizedParameters; }
			set { _notRecognizedParameters = value; }
		}

        public bool HasUnrecognizedParameters
        {
            get { return _notRecognizedParameters.Count > 0; }
        }

        /// <summary>
        /// The Hashtable indexer returns null for a missing key, so the catch runs only when the
        /// key itself is null.
        /// </summary>
        public object GetValue(string key)
        {
            try
            {
                return this[key];
            }
            catch
            {
                throw new Exception("Key " + key + " not found");
            }
        }

		/// <summary>
		/// Channels 1–4 map to fixed keys, and a key missing from the table yields null. An empty
		/// table or any other channel gives a default name, such as "General input channel 5" for
		/// channel 5. A stored value that is not a string throws InvalidCastException.
		/// </summary>
		public string GetGIName(int channel)
		{
			try
			{
				if (this.Count > 0)
				{
					switch (channel)
					{
						case 1:
							return (string)this["AT"];
						case 2:
							return (string)this["AU"];
						case 3:
							return (string)this["AV"];
						case 4:
							return (string)this["AW"];
					}
				}
				return "General input channel " + channel.ToString();
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Works like GetGIName but defaults to an empty string.
		/// </summary>
		public string GetGIUnit(int channel)
		{
			try
			{
				if (this.Count > 0)
				{
					switch (channel)
					{
						case 1:
							return (string)this["AX"];
						case 2:
							return (string)this["AY"];
						case 3:
							return (string)this["AZ"];
						case 4:
							return (string)this["A["];
					}
				}
				return string.Empty;
				
			}
			catch
			{
				throw;
			}
		}

        /// <summary>
        /// The stored value must be a boxed double or null; a boxed int or string throws
        /// InvalidCastException.
        /// </summary>
        public double? GetDouble(string key)
        {
            double? retVal = null;
            if (this.ContainsKey(key))
            {
                retVal = (double?)this[key];
            }

            return retVal;
        }

        /// <summary>
        /// Counts are stored as doubles and truncated toward zero, so 3.9 gives 3.
        /// </summary>
        public int? GetInt(string key)
        {
            int? retVal = null;
            if (this.ContainsKey(key))
            {
                retVal = (int)((double)this[key]);
            }

            return retVal;
        }

        public string GetString(string key)
        {
            string retVal = null;
            if (this.ContainsKey(key))
            {
                retVal = (string)this[key];
            }

            return retVal;
        }

        /// <summary>
        /// "0" gives false and "1" gives true. Any other string gives null, and a non-string value
        /// throws.
        /// </summary>
        public bool? GetBool(string key)
        {
            bool? retVal = null;

            if (this.ContainsKey(key))
            {
                if (((string)this[key]).Equals("0"))
                {
                    retVal = false;
                }
                else if (((string)this[key]).Equals("1"))
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Turns the "0"/"1" flag into the localized report text, or null when the flag is missing
        /// or unrecognized.
        /// </summary>
        private string GetPassedFailed(string key)
        {
            bool? passedVal = this.GetBool(key);
            if (passedVal.HasValue)
            {
                if (passedVal.Value == false)
                {
                    return AppTextsCalrevel.REPORT_FAILED;
                }
                else
                {
                    return AppTextsCalrevel.REPORT_PASSED;
                }
            }
            else
            {
                return null;
            }
        }

        public DateTime? GetDateTime(string key)
        {
            DateTime? retVal = null;
            if (this.ContainsKey(key))
            {
                retVal = (DateTime?)this[key];
            }

            return retVal;
        }

        #region Properties

        /// <summary>
        /// Reads the same key as NominalVoltage, so setting NominalVoltage also changes this value.
        /// </summary>
        public double? NormNominalVoltage
        {
            get { return this.GetDouble("B3"); }
        }

		public double? NormVoltageMinAbsolute
        {
            get { return this.GetDouble("70"); }
        }

		public double? NormVoltageMaxAbsolute
        {
            get { return this.GetDouble("AF"); }
        }

		public double? NormVoltageMinPOT
        {
            get { return this.GetDouble("A8"); }
        }

        public double? NormVoltageMaxPOT
        {
            get { return this.GetDouble("A7"); }
        }

        public double? NormVoltagePercentOfTime
        {
            get { return this.GetDouble("76"); }
        }

        public double? NormFrequencyMinAbsolute
        {
            get { return this.GetDouble("AC"); }
        }

        public double? NormFrequencyMaxAbsolute
        {
            get { return this.GetDouble("AD"); }
        }

        public double? NormFrequencyMinPOT
        {
            get { return this.GetDouble("AA"); }
        }

        public double? NormFrequencyMaxPOT
        {
            get { return this.GetDouble("AB"); }
        }

        public double? NormFrequencyPercentOfTime
        {
            get { return this.GetDouble("AE"); }
        }

        public double? NormPstMaxPOT
        {
            get { return this.GetDouble("B1"); }
        }

        public double? NormPstPercentOfTime
        {
            get { return this.GetDouble("75"); }
        }

        public double? NormPltMaxPOT
        {
            get { return this.GetDouble("B0"); }
        }

        public double? NormPltPercentOfTime
        {
            get { return this.GetDouble("74"); }
        }

        public double? NormUnbalanceMaxPOT
        {
            get { return this.GetDouble("B2"); }
        }

        public double? NormUnbalancePercentOfTime
        {
            get { return this.GetDouble("73"); }
        }
        
        public double? NormHarmUTHDMaxPOT
        {
            get { return this.GetDouble("A9"); }
        }

        public double? NormHarmUTHDPercentOfTime
        {
            get { return this.GetDouble("71"); }
        }

        public string MeterName
        {
            get { return this.GetString("AH"); }
            // Assigning null stores a null entry. ContainsKey then stays true and the getter
            // returns null.
            set { this["AH"] = value; }
        }

        public string MeterModel
        {
            get { return this.GetString("AJ"); }
            set { this["AJ"] = value; }
        }

        public string MeterSerial
        {
            get { return this.GetString("G0"); }
            set { this["G0"] = value; }
        }

        public double? NominalVoltage
        {
            get { return this.GetDouble("B3"); }
            // Stores a boxed double or null, which is what GetDouble expects to unbox.
            set { this["B3"] = value; }
        }

        public string ReportNormName
        {
            get
            {
                return this.GetString("C8");
            }
        }

        public string ReportRevision
        {
            get
            {
                return this.GetString("CE");
            }
        }

        public DateTime? ReportStart
        {
            get { return this.GetDateTime("G2"); }
            set { this["G2"] = value; }
        }

        public DateTime? ReportStop
        {
            get { return this.GetDateTime("G3"); }
            set { this["G3"] = value; }
        }

        /// <summary>
        /// Null when H0 is missing or holds neither "0" nor "1".
        /// </summary>
        public string ResultFreq_String
        {
            get { return this.GetPassedFailed("H0"); }
        }

        public string ResultVoltageVariations_String
        {
            get { return this.GetPassedFailed("H1"); }
        }

        public string ResultUnbalance_String
        {
            get { return this.GetPassedFailed("H2"); }
        }

        public string ResultTHD_String
        {
            get { return this.GetPassedFailed("H3"); }
        }

        public string ResultIndHarm_String
        {
            get { return this.GetPassedFailed("H4"); }
        }

        public string ResultPlt_String
        {
            get { return this.GetPassedFailed("H5"); }
        }

        public string ResultPst_String
        {
            get { return this.GetPassedFailed("H6"); }
        }

        public string ResultSignalingVoltages_String
        {
            get { return this.GetPassedFailed("H7"); }
        }

        /// <summary>
        /// Interrupt and event counts are read through GetInt, so they are truncated doubles.
        /// </summary>
        public int? NoOfShortInterrupts
        {
            get { return this.GetInt("H8"); }
        }

        public int? NoOfLongInterrupts
        {
            get { return this.GetInt("H9"); }
        }

        public int? NoOfSags
        {
            get { return this.GetInt("HA"); }
        }

        public int? NoOfSwells
        {
            get { return this.GetInt("HB"); }
        }

        public int? NoOfTransients
        {
            get { return this.GetInt("HC"); }
        }

        #endregion
    }
}
