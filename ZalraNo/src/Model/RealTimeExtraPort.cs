/*
 * Holds one real-time reading as a mutable bag of properties: a timestamp, a frequency, three
 * voltages and three currents, phase values for U2, U3 and I1 to I3, total import and export of P
 * and Q, three cos phi values and Ifl1 to Ifl3. Each numeric field starts as Double.NaN and the
 * time starts as DateTime.MinValue, so a consumer can tell a value that was never filled in from a
 * measured zero. Each property only reads or writes its field, with no checks or conversions.
 */
using System;
using ZalraNo.Utils;
namespace ZalraNo.Model
{
    public class RealTimeExtraPort
    {
        /// <summary>
        /// DateTime.MinValue marks a snapshot whose time was never set; test against it rather than
        /// against null, since a DateTime cannot be null.
        /// </summary>
        private DateTime time = DateTime.MinValue;
        /// <summary>
        /// NaN is unequal to everything, itself included, so use double.IsNaN to detect an unset
        /// value; freq == Double.NaN is false even when freq is unset.
        /// </summary>
        private double freq = Double.NaN;
        private double u1 = Double.NaN;
        private double u2 = Double.NaN;
        private double u3 = Double.NaN;
        /// <summary>
        /// Voltage phase is stored only for U2 and U3; the class has no field for a U1 phase.
        /// </summary>
        private double phU2 = Double.NaN;
        private double phU3 = Double.NaN;
        private double i1 = Double.NaN;
        private double i2 = Double.NaN;
        private double i3 = Double.NaN;
        private double phI1 = Double.NaN;
        private double phI2 = Double.NaN;
        private double phI3 = Double.NaN;
        /// <summary>
        /// Import and export are kept as two separate values rather than one signed total, and each
        /// stays NaN until it is set.
        /// </summary>
        private double pTotImp = Double.NaN;
        private double pTotExp = Double.NaN;
        private double qTotImp = Double.NaN;
        private double qTotExp = Double.NaN;
        private double cosPhi1 = Double.NaN;
        private double cosPhi2 = Double.NaN;
        private double cosPhi3 = Double.NaN;
        private double ifl1 = Double.NaN;
        private double ifl2 = Double.NaN;
        private double ifl3 = Double.NaN;

        /// <summary>
        /// The setter accepts any value, including MinValue, which puts the snapshot back into its
        /// unset state.
        /// </summary>
        public DateTime Time
        {
            get {  return time;  }
            set {  time = value;  }
        }

        public double Freq
        {
            get {  return freq;  }
            set {  freq = value;  }
        }

        public double U1
        {
            get {  return u1;  }
            set {  u1 = value;  }
        }

        public double U2
        {
            get {  return u2;  }
            set {  u2 = value;  }
        }

        public double U3
        {
            get {  return u3;  }
            set {  u3 = value;  }
        }

        public double PhU2
        {
            get {  return phU2;  }
            set {  phU2 = value;  }
        }

        public double PhU3
        {
            get {  return phU3;  }
            set {  phU3 = value;  }
        }

        public double I1
        {
            get {  return i1;  }
            set {  i1 = value;  }
        }

        public double I2
        {
            get {  return i2;  }
            set {  i2 = value;  }
        }

        public double I3
        {
            get {  return i3;  }
            set {  i3 = value;  }
        }

        public double PhI1
        {
            get {  return phI1;  }
            set {  phI1 = value;  }
        }

        public double PhI2
        {
            get {  return phI2;  }
            set {  phI2 = value;  }
        }

        public double PhI3
        {
            get {  return phI3;  }
            set {  phI3 = value;  }
        }

        public double PTotImp
        {
            get {  return pTotImp;  }
            set {  pTotImp = value;  }
        }

        public double PTotExp
        {
            get {  return pTotExp;  }
            set {  pTotExp = value;  }
        }

        public double QTotImp
        {
            get {  return qTotImp;  }
            set {  qTotImp = value;  }
        }

        public double QTotExp
        {
            get {  return qTotExp;  }
            set {  qTotExp = value;  }
        }

        public double CosPhi1
        {
            get {  return cosPhi1;  }
            set {  cosPhi1 = value;  }
        }

        public double CosPhi2
        {
            get {  return cosPhi2;  }
            set {  cosPhi2 = value;  }
        }

        public double CosPhi3
        {
            get {  return cosPhi3;  }
            set {  cosPhi3 = value;  }
        }

        public double Ifl1
        {
            get {  return ifl1;  }
            set {  ifl1 = value;  }
        }

        public double Ifl2
        {
            get {  return ifl2;  }
            set {  ifl2 = value;  }
        }

        public double Ifl3
        {
            get {  return ifl3;  }
            set {  ifl3 = value;  }
        }
        
    }
}
