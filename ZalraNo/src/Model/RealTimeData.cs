/*
 * Holds one snapshot of readings as plain properties: U, I, PhU and PhI values for four channels,
 * power, energy, frequency and unbalance, three timestamps and a file/memory size pair. Numeric
 * readings start as NaN and timestamps as DateTime.MinValue, so a value that was never set can be
 * told apart from a real zero. MemoryUsedPercentage is the only derived value and is recomputed
 * from the two sizes on each read.
 */
using System;

namespace ZalraNo.Model
{
    public class RealTimeData
    {
        /// <summary>
        /// NaN is the "not set" marker here: any arithmetic with an unset reading yields NaN, and
        /// NaN is unequal even to itself, so test with double.IsNaN.
        /// </summary>
        private double _u1 = double.NaN;
        private double _u2 = double.NaN;
        private double _u3 = double.NaN;
        private double _u4 = double.NaN;
        private double _i1 = double.NaN;
        private double _i2 = double.NaN;
        private double _i3 = double.NaN;
        private double _i4 = double.NaN;

        private double _phU1 = double.NaN;
        private double _phU2 = double.NaN;
        private double _phU3 = double.NaN;
        private double _phU4 = double.NaN;
        private double _phI1 = double.NaN;
        private double _phI2 = double.NaN;
        private double _phI3 = double.NaN;
        private double _phI4 = double.NaN;

        private double _powActive = double.NaN;
        private double _powReactive = double.NaN;
        private double _powApparent = double.NaN;

        /// <summary>
        /// Power and energy also start as NaN, so a sum over several snapshots turns NaN if any one
        /// of them is unset.
        /// </summary>
        private double _energyActive = double.NaN;
        private double _energyReactive = double.NaN;

        private double _frequency = double.NaN;
        private double _unbalance = double.NaN;
        /// <summary>
        /// The three timestamps start at DateTime.MinValue, which equals default(DateTime), so an
        /// unassigned timestamp and a default-constructed one look the same.
        /// </summary>
        private DateTime _unitTime = DateTime.MinValue;
        private DateTime _dataFrom = DateTime.MinValue;
        private DateTime _dataTo = DateTime.MinValue;

        /// <summary>
        /// Unlike the readings, FileSize starts at 0 and MemorySize at 1, so MemoryUsedPercentage
        /// is 0 on a new instance instead of NaN or a division by zero.
        /// </summary>
        private double _fileSize = 0.0;
        public double FileSize
        {
            get { return _fileSize; }
            set { _fileSize = value; }
        }

        private double _memorySize = 1.0;
        public double MemorySize
        {
            get { return _memorySize; }
            set { _memorySize = value; }
        }

        public double U1
        {
            get { return _u1; }
            set { _u1 = value; }
        }

        public double U2
        {
            get { return _u2; }
            set { _u2 = value; }
        }

        public double U3
        {
            get { return _u3; }
            set { _u3 = value; }
        }

        public double U4
        {
            get { return _u4; }
            set { _u4 = value; }
        }

        public double I1
        {
            get { return _i1; }
            set { _i1 = value; }
        }

        public double I2
        {
            get { return _i2; }
            set { _i2 = value; }
        }

        public double I3
        {
            get { return _i3; }
            set { _i3 = value; }
        }

        public double I4
        {
            get { return _i4; }
            set { _i4 = value; }
        }

        public double PhU1
        {
            get { return _phU1; }
            set { _phU1 = value; }
        }

        public double PhU2
        {
            get { return _phU2; }
            set { _phU2 = value; }
        }

        public double PhU3
        {
            get { return _phU3; }
            set { _phU3 = value; }
        }

        public double PhU4
        {
            get { return _phU4; }
            set { _phU4 = value; }
        }

        public double PhI1
        {
            get { return _phI1; }
            set { _phI1 = value; }
        }

        public double PhI2
        {
            get { return _phI2; }
            set { _phI2 = value; }
        }

        public double PhI3
        {
            get { return _phI3; }
            set { _phI3 = value; }
        }

        public double PhI4
        {
            get { return _phI4; }
            set { _phI4 = value; }
        }

        public double PowActive
        {
            get { return _powActive; }
            set { _powActive = value; }
        }

        public double PowReactive
        {
            get { return _powReactive; }
            set { _powReactive = value; }
        }

        public double PowApparent
        {
            get { return _powApparent; }
            set { _powApparent = value; }
        }

        public double EnergyActive
        {
            get { return _energyActive; }
            set { _energyActive = value; }
        }

        public double EnergyReactive
        {
            get { return _energyReactive; }
            set { _energyReactive = value; }
        }

        public double Frequency
        {
            get { return _frequency; }
            set { _frequency = value; }
        }

        public double Unbalance
        {
            get { return _unbalance; }
            set { _unbalance = value; }
        }

        public DateTime UnitTime
        {
            get { return _unitTime; }
            set { _unitTime = value; }
        }

        public DateTime DataFrom
        {
            get { return _dataFrom; }
            set { _dataFrom = value; }
        }

        public DateTime DataTo
        {
            get { return _dataTo; }
            set { _dataTo = value; }
        }

        /// <summary>
        /// Returns a plain ratio, not multiplied by 100: FileSize 250 and MemorySize 1000 give
        /// 0.25; with MemorySize 0 the double division gives an infinity, or NaN when FileSize is
        /// also 0, and never throws.
        /// </summary>
        public double MemoryUsedPercentage
        {
            get { return this._fileSize / this._memorySize; }
        }


    }
}
