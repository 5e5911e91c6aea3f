/*
 * Classifies a voltage dip from three recorded phase waveforms. PostAnalyze runs the pipeline:
 * each phase is multiplied by cosine and sine at an assumed 50 Hz fundamental and averaged over a
 * sliding period to give a phasor per sample, all phasors are divided by phase A's first complete
 * one, and symmetrical components are formed. The angle of the negative-sequence component over
 * one minus the positive one is binned into six 60-degree classes, and GetDipClass counts them in
 * a window around the trigger. RMS values, component magnitudes, class values and the result are
 * stored on ev.PostAnalysis.
 */
using System;
using System.Collections.Generic;
using ZalraNo.Model.Event;
using MathNet.Numerics;
using System.Numerics;

namespace ZalraNo.Model.Event
{
    [Serializable]
    public static class EventHelper
    {
        /// <summary>
        /// Returns the first match in the enumeration order of ev.Data.Values, or null when there
        /// is no data or no match.
        /// </summary>
        public static RecordDataModel GetRecordedData(Event ev, RecordDataModel.EventDataType dataType)
        {
            if (ev.Data != null)
                foreach (RecordDataModel rdm in ev.Data.Values)
                    if (rdm.DataTypeAsType == dataType)
                        return rdm;
            return null;
        }

        /// <summary>
        /// Returns null without touching the event when IsDipClassPossible is false. Channels "0",
        /// "1" and "2" act as phases A, B and C. Every list has one entry per sample and the first
        /// ppp averages are NaN, so index ppp holds the first complete phasor, used as the base.
        /// </summary>
        public static DipClassInfo PostAnalyze(Event ev)
        {
            if (ev.PostAnalysis.IsDipClassPossible)
            {
                RecordDataModel rdmWave = GetRecordedData(ev, RecordDataModel.EventDataType.WAVE);
                int ppp = GetPointsPerPeriod(rdmWave);
                List<double> valsCh1 = rdmWave.getChannelData("0").GetValues();
                List<double> valsCh2 = rdmWave.getChannelData("1").GetValues();
                List<double> valsCh3 = rdmWave.getChannelData("2").GetValues();
                List<double> vDCh1 = GetVDValues(valsCh1, ppp);
                List<double> vQCh1 = GetVQValues(valsCh1, ppp);
                List<double> vDCh2 = GetVDValues(valsCh2, ppp);
                List<double> vQCh2 = GetVQValues(valsCh2, ppp);
                List<double> vDCh3 = GetVDValues(valsCh3, ppp);
                List<double> vQCh3 = GetVQValues(valsCh3, ppp);
                List<double> vDAverageCh1 = GetOnePeriodAvgs(vDCh1, ppp);
                List<double> vQAverageCh1 = GetOnePeriodAvgs(vQCh1, ppp);
                List<double> vDAverageCh2 = GetOnePeriodAvgs(vDCh2, ppp);
                List<double> vQAverageCh2 = GetOnePeriodAvgs(vQCh2, ppp);
                List<double> vDAverageCh3 = GetOnePeriodAvgs(vDCh3, ppp);
                List<double> vQAverageCh3 = GetOnePeriodAvgs(vQCh3, ppp);
                ev.PostAnalysis.RMS_U1 = GetRMS(valsCh1, ppp);
                ev.PostAnalysis.RMS_U2 = GetRMS(valsCh2, ppp);
                ev.PostAnalysis.RMS_U3 = GetRMS(valsCh3, ppp);
                List<Complex> zA = GetComplexVectors(vDAverageCh1, vQAverageCh1);
                List<Complex> zB = GetComplexVectors(vDAverageCh2, vQAverageCh2);
                List<Complex> zC = GetComplexVectors(vDAverageCh3, vQAverageCh3);
                Complex zBase = zA[ppp];
                List<Complex> zABase = NormalizeVectors(zA, zBase);
                List<Complex> zBBase = NormalizeVectors(zB, zBase);
                List<Complex> zCBase = NormalizeVectors(zC, zBase);
                List<Complex> z1 = GetSymmetricalComponent_1(zABase, zBBase, zCBase);
                List<Complex> z2 = GetSymmetricalComponent_2(zABase, zBBase, zCBase);
                List<Complex> z0 = GetSymmetricalComponent_0(zABase, zBBase, zCBase);
                List<double> z1Values = GetModulus(z1);
                List<double> z2Values = GetModulus(z2);
                List<double> z0Values = GetModulus(z0);
                ev.PostAnalysis.SymmComp_Positive = z1Values;
                ev.PostAnalysis.SymmComp_Negative = z2Values;
                ev.PostAnalysis.SymmComp_Zero = z0Values;
                List<double> angles = GetAngles(z1, z2);
                List<double> classValues = GetClassValues(angles);
                ev.PostAnalysis.DipClassValues = classValues;
                DipClassInfo dci = GetDipClass(classValues, rdmWave);
                ev.PostAnalysis.DipClass = dci;
                return dci;
            }
            return null;
        }

        private static int GetPointsPerPeriod(RecordDataModel rdm)
        {
            // Integer division: a sample rate of 10000 gives 200 points per period.
            int frequency = 50;
            return rdm.SampleRate / frequency;
        }

        /// <summary>
        /// Entry i, for i of ppp and above, is the RMS of the ppp samples before i; the first ppp
        /// entries are NaN. With ppp 2 and values 3, 4, 0, 0 the result is NaN, NaN, 3.54, 2.83.
        /// </summary>
        private static List<double> GetRMS(List<double> values, int ppp)
        {
            if (values.Count < ppp * 2)
                throw new Exception("Too few values to get RMS");
            List<double> ret = new List<double>();
            double squareSum = 0;
            for (int i = 0; i < ppp; i++)
            {
                ret.Add(double.NaN);
                squareSum += Math.Pow(values[i], 2);
            }
            for (int i = ppp; i < values.Count; i++)
            {
                ret.Add(Math.Sqrt(squareSum / ppp));
                squareSum -= Math.Pow(values[i - ppp], 2);
                squareSum += Math.Pow(values[i], 2);
            }
            return ret;
        }

        private static List<double> GetClassValues(List<double> angles)
        {
            List<double> ret = new List<double>();
            foreach (double angle in angles)
            {
                // Math.Round rounds ties to even, then +6 and % 6 map -3..3 to 0..5: -70 degrees
                // gives round(-1.17) = -1, hence 5; 180 and -180 both give 3. A NaN angle stays
                // NaN.
                ret.Add(((Math.Round(angle / 60) + 6) % 6));
            }
            return ret;
        }

        private static DipClassInfo GetDipClass(List<double> classValues, RecordDataModel rdmWave)
        {
            DipClassInfo dci = new DipClassInfo();
            int ppp = GetPointsPerPeriod(rdmWave);
            // Seconds between samples. PreTrigTime is in milliseconds, so the
            // trigger index is the trigger time multiplied by the sample rate.
            float sampleInterval = 1 / (float)rdmWave.SampleRate;
            float preTrigTime = (float)rdmWave.PreTrigTime / 1000;
            int triggerIndex = (int)(Math.Round(preTrigTime / sampleInterval));
            // With SampleRate 10000 and PreTrigTime 100 ms: ppp 200, trigger index 1000, window
            // 900 to 1199, so at least 1200 class values are needed.
            int startIndex = triggerIndex - (ppp / 2);
            int noOfValues = (int)(1.5 * ppp);
            if (classValues.Count < startIndex + noOfValues)
                throw new Exception("Too few values to evaluate class");
            dci.NoOfValues = noOfValues;
            for (int i = startIndex; i < (startIndex + noOfValues); i++)
            {
                double doubleVal = classValues[i];
                // NaN, from the unaveraged first period, votes for slot 6, N_A.
                if (!double.IsNaN(doubleVal))
                {
                    int val = (int)doubleVal;
                    if (val < 0 || val > 5)
                        throw new Exception("Invalid int value: " + val);
                    dci.ScoreCard[val]++;
                }
                else
                    dci.ScoreCard[6]++;
            }
            int maxIndex = -1;
            int highestScore = 0;
            // The strict comparison keeps the lowest index on ties; the ratio is the winner's
            // share, so 240 of 300 votes gives 0.8.
            for (int i = 0; i < dci.ScoreCard.Length; i++)
                if (dci.ScoreCard[i] > highestScore)
                {
                    maxIndex = i;
                    highestScore = dci.ScoreCard[i];
                }
            dci.DominatingClass = (DipClassInfo.Type)maxIndex;
            dci.DominationRatio = (double)highestScore / (double)noOfValues;
            return dci;
        }

        private static List<double> GetAngles(List<Complex> Vsymm1, List<Complex> Vsymm2)
        {
            List<double> ret = new List<double>();
            for (int i = 0; i < Vsymm1.Count; i++)
            {
                // Phase in degrees, from -180 to 180, of the negative-sequence component over one
                // minus the positive-sequence component.
                Complex Vtemp = Vsymm2[i] / (Complex.One - Vsymm1[i]);
                ret.Add((180.0 / Math.PI) * (Vtemp.Phase));
            }
            return ret;
        }

        /// <summary>
        /// For v = A cos(2πn/ppp + φ) the one-period mean of this product is A cos φ / √2, the real
        /// part of the RMS phasor; the sine product averages to -A sin φ / √2. This holds exactly
        /// only when ppp samples span one period.
        /// </summary>
        private static List<double> GetVDValues(List<double> values, int ppp)
        {
            List<double> ret = new List<double>();
            int index = 0;
            foreach (double value in values)
            {
                ret.Add(Math.Sqrt(2) * value * Math.Cos((2 * Math.PI * index) / ppp));
                index++;
            }
            return ret;
        }

        private static List<double> GetVQValues(List<double> values, int ppp)
        {
            List<double> ret = new List<double>();
            int index = 0;
            foreach (double value in values)
            {
                ret.Add(Math.Sqrt(2) * value * Math.Sin((2 * Math.PI * index) / ppp));
                index++;
            }
            return ret;
        }

        /// <summary>
        /// Same layout as GetRMS: entry i is the mean of the ppp samples before i.
        /// </summary>
        private static List<double> GetOnePeriodAvgs(List<double> values, int ppp)
        {
            if (values.Count < ppp * 2)
                throw new Exception("Too few values to get average");
            List<double> ret = new List<double>();
            double sum = 0;
            for (int i = 0; i < ppp; i++)
            {
                ret.Add(double.NaN);
                sum += values[i] / ppp;
            }
            for (int i = ppp; i < values.Count; i++)
            {
                ret.Add(sum);
                sum -= values[i - ppp] / ppp;
                sum += values[i] / ppp;
            }
            return ret;
        }

        private static List<Complex> GetComplexVectors(List<double> vdAvg, List<double> vqAvg)
        {
            List<Complex> ret = new List<Complex>();
            for (int i = 0; i < vdAvg.Count; i++)
            {
                // The q part is negated so the phasor's angle equals the input's phase shift φ.
                ret.Add(new Complex(vdAvg[i], -(vqAvg[i])));
            }
            return ret;
        }
        /// <summary>
        /// The 1∠120° operator; aOperator squared is 1∠240°.
        /// </summary>
        private static Complex aOperator = new Complex((-1d / 2d), Math.Sqrt(3) / 2d);
        private static List<Complex> NormalizeVectors(List<Complex> zValues, Complex za)
        {
            List<Complex> ret = new List<Complex>();
            for (int i = 0; i < zValues.Count; i++)
            {
                // Makes phase A's base phasor 1∠0, so every phasor is per unit of it.
                ret.Add(zValues[i] / za);
            }
            return ret;
        }

        private static List<Complex> GetSymmetricalComponent_1(List<Complex> va, List<Complex> vb, List<Complex> vc)
        {
            List<Complex> ret = new List<Complex>();
            for (int i = 0; i < va.Count; i++)
            {
                // Positive sequence, (Va + a·Vb + a²·Vc) / 3.
                ret.Add((1d / 3d) * (va[i] + (aOperator * vb[i]) + (aOperator * aOperator * vc[i])));
            }
            return ret;
        }

        private static List<Complex> GetSymmetricalComponent_2(List<Complex> va, List<Complex> vb, List<Complex> vc)
        {
            List<Complex> ret = new List<Complex>();
            for (int i = 0; i < va.Count; i++)
            {
                // Negative sequence, (Va + a²·Vb + a·Vc) / 3.
                ret.Add((1d / 3d) * (va[i] + (aOperator * aOperator * vb[i]) + (aOperator * vc[i])));
            }
            return ret;
        }

        private static List<Complex> GetSymmetricalComponent_0(List<Complex> va, List<Complex> vb, List<Complex> vc)
        {
            List<Complex> ret = new List<Complex>();
            for (int i = 0; i < va.Count; i++)
            {
                // Zero sequence; NaN inputs stay NaN.
                ret.Add((1d / 3d) * (va[i] + vb[i] + vc[i]));
            }
            return ret;
        }

        private static List<double> GetModulus(List<Complex> values)
        {
            List<double> ret = new List<double>();
            foreach (Complex c in values)
                ret.Add(c.Magnitude);
            return ret;
        }
    }

    public class DipClassInfo
    {
        /// <summary>
        /// Values 0 to 5 equal the class values from GetClassValues, one per 60-degree sector; 6
        /// holds NaN votes.
        /// </summary>
        public enum Type
        {
            CA = 0,
            DC = 1,
            CB = 2,
            DA = 3,
            CC = 4,
            DB = 5,
            N_A = 6
        }

        /// <summary>
        /// One counter per Type value, indexed by its integer.
        /// </summary>
        private int[] scoreCard = new int[7];
        public int[] ScoreCard
        {
            get { return scoreCard; }
        }

        /// <summary>
        /// -1 marks a value not yet set, here and in the fields below.
        /// </summary>
        private int noOfValues = -1;

        public int NoOfValues
        {
            get
            {
                return noOfValues;
            }
            set
            {
                noOfValues = value;
            }
        }

        private double dominationRatio = -1;

        public double DominationRatio
        {
            get
            {
                return dominationRatio;
            }
            set
            {
                dominationRatio = value;
            }
        }
        private int dominatingClass = -1;

        public Type DominatingClass
        {
            get
            {
                return (Type)dominatingClass;
            }
            set
            {
                dominatingClass = (int)value;
            }
        }

        public string DisplayDipClass
        {
            get
            {
                switch (DominatingClass)
                {
                    case Type.CA: return "Ca";
                    case Type.CB: return "Cb";
                    case Type.CC: return "Cc";
                    case Type.DA: return "Da";
                    case Type.DB: return "Db";
                    case Type.DC: return "Dc";
                    case Type.N_A: return "NaN";
                    // Any value outside the enum, including the initial -1, throws.
                    default: throw new Exception("unknown value");
                }
            }
        }
        public string DisplayRatioPercentage
        {
            get
            {
                // 0.8 gives "80.00 %"; the decimal separator follows the current culture.
                return (dominationRatio * 100).ToString("0.00") + " %";
            }
        }
    }

}
