/*
 * Holds one block of real-time data: a data length, three timestamps, four IRMS values, a memory
 * figure, a 20-byte reserved area and a dictionary of sample arrays keyed by integer id. The short
 * constants come in three groups of four, at 1-4, 17-20 and 33-36, each group 16 above the
 * previous one, and convert implicitly to int, the dictionary's key type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
namespace ZalraNo.Model
{
    public class SSRRealTimeData
    {
        public const short ID_AMPL_1S_PH1 = 1;
        public const short ID_AMPL_1S_PH2 = 2;
        public const short ID_AMPL_1S_PH3 = 3;
        public const short ID_AMPL_1S_PH4 = 4;
        public const short ID_AMPL_10S_PH1 = 17;
        public const short ID_AMPL_10S_PH2 = 18;
        public const short ID_AMPL_10S_PH3 = 19;
        public const short ID_AMPL_10S_PH4 = 20;
        public const short ID_WAVEFORM_PH1 = 33;
        public const short ID_WAVEFORM_PH2 = 34;
        public const short ID_WAVEFORM_PH3 = 35;
        public const short ID_WAVEFORM_PH4 = 36;

        private int _DataLength;
        /// <summary>
        /// Parsing the fixed text with the invariant format info gives the same value whatever the
        /// machine's culture, with DateTimeKind.Unspecified; all three timestamp fields start at
        /// that value.
        /// </summary>
        private DateTime _CurrentTime = DateTime.ParseExact("2000-01-01;00:00:00", "yyyy-MM-dd;HH:mm:ss", DateTimeFormatInfo.InvariantInfo);

        private DateTime _FromTime = DateTime.ParseExact("2000-01-01;00:00:00", "yyyy-MM-dd;HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
        private DateTime _ToTime = DateTime.ParseExact("2000-01-01;00:00:00", "yyyy-MM-dd;HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
        /// <summary>
        /// Unlike RealTimeData, these numeric fields are not NaN-initialised, so unset values read
        /// as 0.
        /// </summary>
        private double _IRMS1;
        private double _IRMS2;
        private double _IRMS3;
        private double _IRMS4;
        private double _MemUsed;

        /// <summary>
        /// Starts as 20 zero bytes, but the setter accepts an array of any length, or null.
        /// </summary>
        private byte[] _Reserved = new byte[20];

        private Dictionary<int, double[]> _AmplitudeAndWaveformData = new Dictionary<int, double[]>();


        public int DataLength
        {
            get { return _DataLength; }
            set { this._DataLength = value; }
        }

        public DateTime CurrentTime
        {
            get { return _CurrentTime; }
            set { _CurrentTime = value; }
        }

        public DateTime FromTime
        {
            get { return _FromTime; }
            set { _FromTime = value; }
        }
        public DateTime ToTime
        {
            get { return _ToTime; }
            set { _ToTime = value; }
        }


        public double IRMS1
        {
            get { return _IRMS1; }
            set { _IRMS1 = value; }
        }

        public double IRMS2
        {
            get { return _IRMS2; }
            set { _IRMS2 = value; }
        }
        public double IRMS3
        {
            get { return _IRMS3; }
            set { _IRMS3 = value; }
        }
        public double IRMS4
        {
            get { return _IRMS4; }
            set { _IRMS4 = value; }
        }
        public double MemUsed
        {
            get { return _MemUsed; }
            set { _MemUsed = value; }
        }


        public byte[] Reserved
        {
            get { return _Reserved; }
            set { _Reserved = value; }
        }


        /// <summary>
        /// The getter returns the live dictionary, so callers add entries to it directly; a new
        /// instance starts with it empty.
        /// </summary>
        public Dictionary<int, double[]> AmplitudeAndWaveformData
        {
            get { return _AmplitudeAndWaveformData; }
            set { _AmplitudeAndWaveformData = value; }
        }




    }
}
