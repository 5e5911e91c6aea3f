using System.Collections.Generic;

namespace ZalraNo.Model
{
    /// <summary>
    /// Test waveforms from the meter, one sample array per channel, in CHANNEL_NAME_ARRAY order.
    /// </summary>
    public class RealTimeTestWaveforms
    {
        public readonly string[] CHANNEL_NAME_ARRAY = new string[] {
            "U1", "U2", "U3", "I1", "I2", "I3", "I4", "HV1", "HV2", "HV3", "G1", "G2", "G3", "G4" };

        private Dictionary<string, double[]> _waveformsByChannel = new Dictionary<string, double[]>();

        public Dictionary<string, double[]> WaveformsByChannel
        {
            get { return _waveformsByChannel; }
        }
    }
}
