/*
 * Holds real-time waveform samples as one array of doubles per string key; the setter replaces the
 * whole dictionary.
 */
using System.Collections.Generic;

namespace ZalraNo.Model
{
    public class RealTimeWaveform
    {
        private Dictionary<string, double[]> _waveformsByChannel = new Dictionary<string, double[]>();
        
        public Dictionary<string, double[]> WaveformsByChannel
        {
            get { return _waveformsByChannel; }
            set { _waveformsByChannel = value; }
        }
    }
}
