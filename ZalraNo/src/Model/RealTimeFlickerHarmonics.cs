/*
 * Holds one set of flicker and harmonic readings as plain settable values: Ifl, Pst and Plt for U1
 * to U3, THD for U1 to U4 and I1 to I4, and a dictionary of per-channel arrays. Nothing is
 * computed here; values are only stored and returned.
 */
using System;
using System.Collections.Generic;

namespace ZalraNo.Model
{
    public class RealTimeFlickerHarmonics
    {
        /// <summary>
        /// Every scalar starts as NaN rather than 0, so a reading that was never set stays
        /// distinguishable from a real zero. Test with double.IsNaN, because NaN never compares
        /// equal to itself.
        /// </summary>
        private double _ifl_U1 = Double.NaN;
        public double Ifl_U1
        {
            get { return _ifl_U1; }
            set { _ifl_U1 = value; }
        }
        private double _ifl_U2 = Double.NaN;
        public double Ifl_U2
        {
            get { return _ifl_U2; }
            set { _ifl_U2 = value; }
        }
        private double _ifl_U3 = Double.NaN;
        public double Ifl_U3
        {
            get { return _ifl_U3; }
            set { _ifl_U3 = value; }
        }
        private double _pst_U1 = Double.NaN;
        public double Pst_U1
        {
            get { return _pst_U1; }
            set { _pst_U1 = value; }
        }
        private double _pst_U2 = Double.NaN;
        public double Pst_U2
        {
            get { return _pst_U2; }
            set { _pst_U2 = value; }
        }
        private double _pst_U3 = Double.NaN;
        public double Pst_U3
        {
            get { return _pst_U3; }
            set { _pst_U3 = value; }
        }
        private double _plt_U1 = Double.NaN;
        public double Plt_U1
        {
            get { return _plt_U1; }
            set { _plt_U1 = value; }
        }
        private double _plt_U2 = Double.NaN;
        public double Plt_U2
        {
            get { return _plt_U2; }
            set { _plt_U2 = value; }
        }
        private double _plt_U3 = Double.NaN;
        public double Plt_U3
        {
            get { return _plt_U3; }
            set { _plt_U3 = value; }
        }

        private double _tHD_U1 = Double.NaN;
        public double THD_U1
        {
            get { return _tHD_U1; }
            set { _tHD_U1 = value; }
        }
        private double _tHD_U2 = Double.NaN;
        public double THD_U2
        {
            get { return _tHD_U2; }
            set { _tHD_U2 = value; }
        }
        private double _tHD_U3 = Double.NaN;
        public double THD_U3
        {
            get { return _tHD_U3; }
            set { _tHD_U3 = value; }
        }
        private double _tHD_U4 = Double.NaN;
        public double THD_U4
        {
            get { return _tHD_U4; }
            set { _tHD_U4 = value; }
        }

        private double _tHD_I1 = Double.NaN;
        public double THD_I1
        {
            get { return _tHD_I1; }
            set { _tHD_I1 = value; }
        }
        private double _tHD_I2 = Double.NaN;
        public double THD_I2
        {
            get { return _tHD_I2; }
            set { _tHD_I2 = value; }
        }
        private double _tHD_I3 = Double.NaN;
        public double THD_I3
        {
            get { return _tHD_I3; }
            set { _tHD_I3 = value; }
        }
        private double _tHD_I4 = Double.NaN;
        public double THD_I4
        {
            get { return _tHD_I4; }
            set { _tHD_I4 = value; }
        }

       
        /// <summary>
        /// Starts as an empty dictionary. Keys and array lengths are whatever the caller stores,
        /// since nothing here checks them, and the setter replaces the whole instance rather than
        /// merging entries.
        /// </summary>
        private Dictionary<string, double[]> _indHarmsByChannel = new Dictionary<string, double[]>();
        public Dictionary<string, double[]> IndHarmsByChannel
        {
            get { return _indHarmsByChannel; }
            set { _indHarmsByChannel = value; }
        }
    }
}
