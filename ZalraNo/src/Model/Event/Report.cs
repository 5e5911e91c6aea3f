/*
 * Holds one report's parameters, inherited from ParameterCollection, together with its data type,
 * length, channel count, trigger times, sample rate, day count and a failed flag fixed at
 * construction.
 */
namespace ZalraNo.Model.Event
{
    public class Report:ParameterCollection
    {
        private string dataType = string.Empty;
        /// <summary>
        /// -1 means no day count was set, and IsComplete7Days treats that as complete.
        /// </summary>
        private int noOfDays = -1;
        private int dataLength;
        private int nrOfChannels;
        private int preTrigTime;
        private int postTrigTime;
        private int sampleRate;
        private bool _isReportFailed = false;
        public Report(bool failed)
        {
            _isReportFailed = failed;
        }
        public Report(ParameterCollection paramColl, bool failed)
        {
            _isReportFailed = failed;
            // Copies every key and value of paramColl into this collection through Add.
            foreach(object key in paramColl.Keys)
            {
                Add(key, paramColl[key]);
            }
        }
        public int NoOfDays
        {
            get { return noOfDays; }
            set { noOfDays = value; }
        }
        public bool IsComplete7Days
        {
            // True for zero or less, or for seven or more. The default -1 gives true, 3 gives
            // false and 7 gives true.
            get { return NoOfDays <= 0 || NoOfDays >= 7; }
        }
        public string DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }
        public int DataLength
        {
            get { return dataLength; }
            set { dataLength = value; }
        }
        public int NrOfChannels
        {
            get { return nrOfChannels; }
            set { nrOfChannels = value; }
        }

        public int PreTrigTime
        {
            get { return preTrigTime; }
            set { preTrigTime = value; }
        }

        public int PostTrigTime
        {
            get { return postTrigTime; }
            set { postTrigTime = value; }
        }

        public int SampleRate
        {
            get { return sampleRate; }
            set { sampleRate = value; }
        }
        /// <summary>
        /// Read-only; whichever constructor built the report sets it.
        /// </summary>
        public bool IsReportFailed
        {
            get { return _isReportFailed; }
        }

        public override string ToString()
        {
            // Gives "[Report <failed>]" for a failed report and "[Report]" otherwise.
            return "[Report" + (IsReportFailed ? " <failed>" :  "")+ "]";
        }
    }
}
