/*
 * Holds the AVR and DSP version strings and build times for one device.
 */
using System;

namespace ZalraNo.Model
{
    public class Versions_PQ100
    {
        private string _avrVersion = "";
        private string _dspVersion = "";
        /// <summary>
        /// Build times stay at DateTime.MinValue, and the version strings stay empty, until they
        /// are assigned.
        /// </summary>
        private DateTime _avrBuildDate = DateTime.MinValue;
        private DateTime _dspBuildDate = DateTime.MinValue;

        public string AvrVersion {
            get { return _avrVersion; }
            set { _avrVersion = value; }
        }

        public string DspVersion {
            get { return _dspVersion; }
            set { _dspVersion = value; }
        }

        public DateTime AvrBuildTime {
            get { return _avrBuildDate; }
            set { _avrBuildDate = value; }
        }

        public DateTime DspBuildTime {
            get { return _dspBuildDate; }
            set { _dspBuildDate = value; }
        }
    }
}
