/*
 * Stores one channel of equally spaced samples with a start time and a spacing in seconds, and
 * keeps running statistics as values are appended. addValue is the one path for adding data: it
 * records NaN values without counting them, keeps flagged indexes in a sorted list, updates
 * average, min and max from unflagged values, and keeps a separate min and max that include
 * flagged values. The static transforms clone a model, reset the target's lists and replay every
 * value through addValue, so statistics and flags are rebuilt. GetChannelData splits a timestamped
 * series into such models wherever the spacing changes, and GetValue maps a time back to a sample
 * index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZalraNo.Model.Event
{
    [Serializable]
    [ComVisible(true)]
    public class ChannelDataModel : ICloneable
    {
        /// <summary>
        /// Raw samples in arrival order, including NaN and flagged ones; the sample index used by
        /// flags, GetValue and Trim is the position in this list.
        /// </summary>
        private List<double> values = new List<double>();
        private const string CHC_UNDEFINED = "UNDEF";
        /// <summary>
        /// Sentinels that the first counted value replaces; with no unflagged values Max stays
        /// double.MinValue, Min stays double.MaxValue and Avg stays 0.
        /// </summary>
        private double maxVal = double.MinValue, minVal = double.MaxValue, avg, maxWithFlags = double.MinValue, minWithFlags = double.MaxValue;
        /// <summary>
        /// Count of values that are neither NaN nor flagged; it is the divisor of the running
        /// average in addValue.
        /// </summary>
        private int noOfNonFlaggedValues;
        public string ChannelCode
        {
            get { return channelCode; }
            set { channelCode = value; }
        }
        private string channelCode = CHC_UNDEFINED;

        /// <summary>
        /// Builds the data type's prefix plus up to two channel parts joined by dots, then
        /// upper-cases the whole. For example VOLTAGE with ch1 "l1" and no ch2 gives "U.L1";
        /// POWER_P_Q_S with ch1 matching AppTextsCalrevel.ACTIVE and ch2 matching IMPORTED gives
        /// "P.A.I". ch2 is ignored when ch1 is null or empty.
        /// </summary>
        public static string GetChannelCode(LongTimeData.LtdType ltdType, string ch1, string ch2)
        {
            string ret = "";

            switch (ltdType)
            {
                case LongTimeData.LtdType.VOLTAGE: ret = "U"; break;
                case LongTimeData.LtdType.CURRENT: ret = "I"; break;
                case LongTimeData.LtdType.ENERGY: ret = "E"; break;
                case LongTimeData.LtdType.FLICKER: ret = "FL"; break;
                case LongTimeData.LtdType.FREQUENCY: ret = "FR"; break;
                case LongTimeData.LtdType.GENERAL_INPUT_1: ret = "G1"; break;
                case LongTimeData.LtdType.GENERAL_INPUT_2: ret = "G2"; break;
                case LongTimeData.LtdType.GENERAL_INPUT_3: ret = "G3"; break;
                case LongTimeData.LtdType.GENERAL_INPUT_4: ret = "G4"; break;
                case LongTimeData.LtdType.GENERAL_INPUTS: ret = "G"; break;
                case LongTimeData.LtdType.IND_HARM_I: ret = "HI"; break;
                case LongTimeData.LtdType.IND_HARM_U: ret = "HU"; break;
                case LongTimeData.LtdType.INTERHARMONICS: ret = "IH"; break;
                case LongTimeData.LtdType.PHASE: ret = "PH"; break;
                case LongTimeData.LtdType.POWER_HARMONICS: ret = "HP"; break;
                case LongTimeData.LtdType.POWER_P_Q_S: ret = "P"; break;
                case LongTimeData.LtdType.POWER_PF_COS_PHI: ret = "PF"; break;
                case LongTimeData.LtdType.THD_I: ret = "TI"; break;
                case LongTimeData.LtdType.THD_U: ret = "TU"; break;
                case LongTimeData.LtdType.UNBALANCE: ret = "U"; break;
                case LongTimeData.LtdType.UNKNOWN: break;
            }

            // UNKNOWN, and any type the switch does not list, leaves the prefix empty and ends
            // here with an exception.
            if (ret.Length == 0)
                throw new Exception("Ltd type not recognized");

            if (!String.IsNullOrEmpty(ch1))
            {
                ch1 = Abbreviate1(ch1);
                ret += "." + ch1;
                if (!String.IsNullOrEmpty(ch2))
                {
                    ch2 = Abbreviate2(ch2);
                    ret += "." + ch2;
                }
            }
            ret = ret.ToUpper();
            return ret;
        }

        private static string Abbreviate1(string ch1)
        {
            // Compared by current culture without case; text matching neither word is returned
            // unchanged and upper-cased later by the caller.
            if (ch1.Equals(ZalraNo.AppTextsCalrevel.ACTIVE, StringComparison.CurrentCultureIgnoreCase))
                ch1 = "A";
            else if (ch1.Equals(ZalraNo.AppTextsCalrevel.REACTIVE, StringComparison.CurrentCultureIgnoreCase))
                ch1 = "R";
            return ch1;
        }

        private static string Abbreviate2(string ch2)
        {
            if (ch2.Equals(ZalraNo.AppTextsCalrevel.IMPORTED, StringComparison.CurrentCultureIgnoreCase))
                ch2 = "I";
            else if (ch2.Equals(ZalraNo.AppTextsCalrevel.EXPORTED, StringComparison.CurrentCultureIgnoreCase))
                ch2 = "E";
            return ch2;
        }

        /// <summary>
        /// Keys are sample indexes of flagged values, each mapped to the flagged value; the
        /// property exposes this live list, which ResetValueList replaces with a new instance.
        /// </summary>
        private SortedList<int, double> _flagIndexesSortedList = new SortedList<int, double>();
        public SortedList<int, double> FlagIndexesSortedList
        {
            get { return _flagIndexesSortedList; }
        }
        [ComVisible(false)]
        public List<int> FlagIndexes
        {
            get
            {
                // A new list of flagged indexes in ascending order, so callers can change it
                // without touching the model.
                List<int> ret = new List<int>();
                foreach (int i in _flagIndexesSortedList.Keys)
                    ret.Add(i);
                return ret;
            }
        }
        public bool IsIndexFlagged(int index)
        {
            return _flagIndexesSortedList.ContainsKey(index);
        }

        [ComVisible(false)]
        public bool TooManyFlags
        {
            get { return _tooManyFlags; }
        }

        /// <summary>
        /// Seconds between consecutive samples as measured by GetChannelData; -1 means it was never
        /// set.
        /// </summary>
        private int sampleRate = -1;
        public int SampleRate
        {
            get
            {
                return sampleRate;
            }
            set
            {
                sampleRate = value;
            }
        }

        private DateTime startTime = DateTime.MaxValue;
        public DateTime StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                startTime = value;
            }
        }

        private int channelIndex = -1;
        [ComVisible(false)]
        public int ChannelIndex
        {
            get { return channelIndex; }
            set { channelIndex = value; }
        }

        public ChannelDataModel()
        {
        }

        private bool _tooManyFlags;

        [ComVisible(false)]
        public void addValue(double val, bool flag)
        {
            values.Add(val);
            int index = values.Count - 1;
            if (Double.IsNaN(val))
                return;
            if (flag)
            {
                if (!_tooManyFlags)
                    _flagIndexesSortedList.Add(index, val);
            }
            else
            {
                noOfNonFlaggedValues++;
                // Incremental mean with no running sum: unflagged values 2 then 4 give avg 2, then
                // 2 + (4 - 2) / 2 = 3.
                avg += (val - avg) / noOfNonFlaggedValues;
                maxVal = Math.Max(maxVal, val);
                minVal = Math.Min(minVal, val);
            }
            maxWithFlags = Math.Max(maxWithFlags, val);
            minWithFlags = Math.Min(minWithFlags, val);
        }
        [Obsolete, ComVisible(false)]
        public ArrayList getValues()
        {
            ArrayList ret = new ArrayList();
            foreach (double val in values)
            {
                ret.Add(val);
            }
            return ret;
        }

        [ComVisible(false)]
        public List<double> Values
        {
            // Returns the live list, not a copy; changes made through it bypass the statistics and
            // flags kept by addValue.
            get
            {
                return values;
            }
        }

        /// <summary>
        /// Rounds the offset from StartTime, in units of SampleRate seconds, to the nearest sample,
        /// and returns NaN before StartTime or past the last sample. With StartTime 10:00:00 and
        /// SampleRate 60, 10:02:29 gives 149 / 60 = 2.48, so index 2.
        /// </summary>
        public double GetValue(DateTime t)
        {
            TimeSpan ts = t - startTime;
            if (ts.TotalSeconds >= 0)
            {
                int index = (int)Math.Round(ts.TotalSeconds / sampleRate);
                if (index >= 0 && values.Count > index)
                {
                    return values[index];
                }
            }
            return double.NaN;
        }

        [Obsolete, ComVisible(false)]
        public List<double> GetValues()
        {
            return values;
        }

        public double[] GetValueArray()
        {
            return values.ToArray();
        }

        public double Max
        {
            get { return maxVal; }
        }

        public double Min
        {
            get { return minVal; }
        }

        public double Avg
        {
            get { return avg; }
        }

        [ComVisible(false)]
        public double MaxWithFlags
        {
            get { return maxWithFlags; }
        }

        [ComVisible(false)]
        public double MinWithFlags
        {
            get { return minWithFlags; }
        }

        [ComVisible(false)]
        public static List<ChannelDataModel> GetChannelData(List<TimeStampDouble> inData)
        {
            List<ChannelDataModel> channelData = new List<ChannelDataModel>();
            if (inData.Count > 0)
            {
                int index = 0;
                while(index < inData.Count)
                {
                    ChannelDataModel cdm = GetChannelData(inData, ref index);
                    if (cdm.Values.Count > 0)
                        channelData.Add(cdm);
                }
            }
            return channelData;
        }

        /// <summary>
        /// From the noOfVals-th value on, each value becomes the median of the last noOfVals values
        /// ending at it; earlier values are copied unchanged and flags keep their indexes. With
        /// noOfVals 3, values 5, 9, 2, 3 become 5, 9, 5, 3. A noOfVals of zero or less never fills
        /// the queue, so every value is copied.
        /// </summary>
        public static void MedianFilter(ChannelDataModel chdm, int noOfVals)
        {
            // Clone is shallow, so tmpChdm keeps the original lists after ResetValueList gives
            // chdm new ones; that lets the loop read old values while writing new ones.
            ChannelDataModel tmpChdm = (ChannelDataModel)chdm.Clone();
            chdm.ResetValueList();   // reset recorded values
            Queue<double> que = new Queue<double>();
            for (int i = 0; i < tmpChdm.values.Count; i++)
            {
                que.Enqueue(tmpChdm.values[i]);
                if (que.Count == noOfVals)      // que is full
                {
                    // ToArray gives a separate array, so the in-place sort in GetMedian does not
                    // reorder the queue.
                    double medianVal = GetMedian(que.ToArray());
                    chdm.addValue(medianVal, tmpChdm.IsIndexFlagged(i));

                    que.Dequeue();      // remove the first value
                }
                else
                {
                    chdm.addValue(tmpChdm.values[i], tmpChdm.IsIndexFlagged(i));
                }
            }
        }

        private static double GetMedian(double[] values)
        {
            // Sorts the passed array in place. An even length averages the two middle values: 1,
            // 2, 5, 9 gives (2 + 5) / 2 = 3.5.
            Array.Sort(values);
            int value_size = (values).Length;
            if (value_size == 0)
                throw new InvalidOperationException("Empty collection");
            else if (value_size % 2 == 0) // even number of elements
            {
                double lower = values[value_size / 2 - 1];
                double upper = values[value_size / 2];
                return (lower + upper) / 2;
            }
            else // odd number of elements
            {
                return values[value_size / 2];
            }
        }

        /// <summary>
        /// The C# remainder keeps the sign of the value, so -370 % 360 is -10; flags keep their
        /// indexes.
        /// </summary>
        public static void Mod(ChannelDataModel chdm, double modVal)
        {
            ChannelDataModel tmpChdm = (ChannelDataModel)chdm.Clone();   // save original data
            chdm.ResetValueList();   // reset recorded values
            for (int i = 0; i < tmpChdm.values.Count; i++)
            {
                chdm.addValue(tmpChdm.values[i] % modVal, tmpChdm.IsIndexFlagged(i));
            }
        }

        /// <summary>
        /// After the remainder by 360 the value lies strictly between -360 and 360, and one shift
        /// of 360 brings it into -180 to 180: 350 becomes -10 and -200 becomes 160, while exactly
        /// 180 and -180 stay.
        /// </summary>
        public static void AbsPhase(ChannelDataModel phaseChdm)
        {
            ChannelDataModel tmpChdm = (ChannelDataModel)phaseChdm.Clone();   // save original data
            phaseChdm.ResetValueList();     // reset recorded data. Data is saved in tmpChdm
            for (int i = 0; i < tmpChdm.values.Count; i++)
            {
                double val = tmpChdm.values[i];
                val %= 360;
                if (val < -180)     // negative angles larger than -180 are not presented
                    val += 360;
                if (val > 180)      // values larger than 180 are not presented
                    val -= 360;
                phaseChdm.addValue(val, tmpChdm.IsIndexFlagged(i));
            }
        }

        /// <summary>
        /// Both inputs must have the same count, start time and sample rate. The result copies
        /// chdm1's settings through Clone and carries only chdm1's flags.
        /// </summary>
        public static ChannelDataModel Minus(ChannelDataModel chdm1, ChannelDataModel chdm2)
        {
            if (chdm1.values.Count != chdm2.values.Count || chdm1.startTime != chdm2.startTime || chdm1.sampleRate != chdm2.sampleRate)
                throw new Exception("Channel data do not match: " + chdm1.ToString() + " " + chdm2.ToString());
            ChannelDataModel ret = (ChannelDataModel)chdm1.Clone();
            ret.ResetValueList();   // reset recorded values
            for (int i = 0; i < chdm1.Values.Count; i++)
            {
                double difference = chdm1.values[i] - chdm2.values[i];
                ret.addValue(difference, chdm1.IsIndexFlagged(i));
            }
            return ret;
        }

        /// <summary>
        /// Same matching rule as Minus, with chdm's flags. A zero in fund gives an infinite value,
        /// which counts toward the statistics, or NaN for 0 / 0, which addValue skips.
        /// </summary>
        public static ChannelDataModel PercentageOf(ChannelDataModel chdm, ChannelDataModel fund)
        {
            if (chdm.values.Count != fund.values.Count || chdm.startTime != fund.startTime || chdm.sampleRate != fund.sampleRate)
                throw new Exception("Channel data do not match: " + chdm.ToString() + " " + fund.ToString());
            ChannelDataModel ret = (ChannelDataModel)chdm.Clone();
            ret.ResetValueList();   // reset recorded values
            for (int i = 0; i < chdm.Values.Count; i++)
            {
                double percentVal = (chdm.values[i] / fund.values[i]) * 100;
                ret.addValue(percentVal, chdm.IsIndexFlagged(i));
            }
            return ret;
        }

        /// <summary>
        /// Restores the initial sentinels and empty lists but keeps StartTime, SampleRate,
        /// ChannelCode and ChannelIndex.
        /// </summary>
        private void ResetValueList()
        {
            avg = 0;
            minVal = minWithFlags = double.MaxValue;    // reset min value
            maxVal = maxWithFlags = double.MinValue;    // reset max value
            _flagIndexesSortedList = new SortedList<int, double>();
            values = new List<double>();
            noOfNonFlaggedValues = 0;
        }

        /// <summary>
        /// Adds values while the gap to the next timestamp equals the first gap; the value where
        /// the gap changes is still added as the last of the run. Times 0, 10, 20, 35, 45 s give a
        /// run 0, 10, 20 with SampleRate 10, then a run 35, 45. A lone final timestamp forms a
        /// one-value run with SampleRate -1.
        /// </summary>
        private static ChannelDataModel GetChannelData(List<TimeStampDouble> inData, ref int index)
        {
            ChannelDataModel ret = new ChannelDataModel();
            ret.startTime = inData[index].Time;
            bool matching = true;
            while (matching)
            {
                TimeStampDouble ts = inData[index];
                TimeStampDouble tsNext = Peek(inData, index);
                if (tsNext != null)
                {
                    DateTime nextTime = tsNext.Time;
                    // Truncated to whole seconds before the comparison.
                    int diffInSec = (int)(nextTime - ts.Time).TotalSeconds;
                    if (ret.sampleRate > 0)
                    {
                        if (diffInSec != ret.sampleRate)
                            matching = false;
                    }
                    else
                        ret.sampleRate = diffInSec;
                }
                else
                    matching = false;
                ret.addValue(ts.Value, false);
                index++;
            }
            return ret;
        }
        private static TimeStampDouble Peek(List<TimeStampDouble> inData, int index)
        {
            TimeStampDouble ret = null;
            if (inData.Count > (index + 1))
            {
                ret = inData[index + 1];
            }
            return ret;
        }


        /// <summary>
        /// Copies values from trimAtStart up to Count - trimAtEnd, exclusive, with their flags;
        /// positions outside the source become NaN, so negative trims pad. With 5 values,
        /// trimAtStart -2 and trimAtEnd 1, the result is NaN, NaN, then the first four values.
        /// ChannelCode keeps its default.
        /// </summary>
        internal static ChannelDataModel Trim(ChannelDataModel cdm, int trimAtStart, int trimAtEnd, DateTime startTime)
        {
            ChannelDataModel ret = new ChannelDataModel();
            ret.startTime = startTime;
            ret.sampleRate = cdm.sampleRate;
            ret.channelIndex = cdm.channelIndex;
            for (int i = trimAtStart; i < (cdm.values.Count - trimAtEnd); i++)
            {
                if (i < 0 || i >= cdm.values.Count)
                    ret.addValue(double.NaN, false);
                else
                    ret.addValue(cdm.values[i], cdm.IsIndexFlagged(i));
            }
            return ret;
        }

        public override string ToString()
        {
            return String.Format("Start:{0} Values:{1} Sample rate:{2}", startTime, values.Count, sampleRate);
        }

        /// <summary>
        /// The copy shares the values list and flag list with the source until ResetValueList gives
        /// one of them new lists; scalar fields and statistics are copied.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
