using System;

namespace ZalraNo.Model
{
    /// <summary>
    /// Test readings from the meter: raw A/D values, counters and FPGA versions, then the scaled
    /// channel values and the meter time.
    /// </summary>
    public class RealTimeTestData
    {
        public short ADU1, ADU2, ADU3;
        public short ADI1, ADI2, ADI3, ADI4;
        public short ADHV1, ADHV2, ADHV3;
        public short ADG1, ADG2, ADG3, ADG4;
        public int FREQ_CTR1;
        public short FREQ_CTR2;
        public short NO_BAD_BLOCKS;
        public byte FPGA_PQX1, FPGA_CB;

        public double U1_Data, U2_Data, U3_Data;
        public double I1_Data, I2_Data, I3_Data, I4_Data;
        public double HV1_Data, HV2_Data, HV3_Data;
        public double G1_Data, G2_Data, G3_Data, G4_Data;
        public double Freq_Data;

        public DateTime Time;
    }
}
