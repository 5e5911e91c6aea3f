/*
 * Holds which licensed features are enabled: three boolean flags and a count of digital outputs.
 * All four are plain settable properties with no validation, defaulting to false and 0.
 */
namespace ZalraNo.Model
{
	/// <summary>
	/// LicenseInfo is a utility class to hold License information
	/// </summary>
	public class LicenseInfo
	{
        /// <summary>
        /// Two-character feature ids. No member of this class refers to them, so they do not set
        /// the properties by themselves.
        /// </summary>
        public const string LIC_ID_INRUSH = "01";
        public const string LIC_ID_FAULT_RECORDER = "02";
        public const string LIC_ID_DIG_OUT = "03";
        public const string LIC_ID_PSTX_IFL = "04";
        /// <summary>
        /// Four characters long, unlike the two-character ids above.
        /// </summary>
        public const string LIC_VAL_ACTIVATED = "0001";

        private bool inrush;
        private bool faultRecorder;
        /// <summary>
        /// An int rather than a flag, so it holds a number of outputs instead of on or off.
        /// </summary>
        private int digitalOutputs;
        private bool pstxIfl;

        public bool Inrush
        {
            get
            {
                return inrush;
            }
            set
            {
                inrush = value;
            }
        }
        public bool FaultRecorder
        {
            get
            {
                return faultRecorder;
            }
            set
            {
                faultRecorder = value;
            }
        }
        public int DigitalOutputs
        {
            get
            {
                return digitalOutputs;
            }
            set
            {
                digitalOutputs = value;
            }
        }
        public bool PstxIfl
        {
            get
            {
                return pstxIfl;
            }
            set
            {
                pstxIfl = value;
            }
        }
	}
}
