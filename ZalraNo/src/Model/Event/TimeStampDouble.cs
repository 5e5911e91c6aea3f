/*
 * One sample value with its timestamp; ChannelDataModel.GetChannelData splits lists of these into
 * evenly spaced channels.
 */
using System;

namespace ZalraNo.Model.Event
{
    public class TimeStampDouble
    {
        private double value;

        public double Value
        {
            get { return value; }
            set { this.value = value; }
        }
        private DateTime time;

        public DateTime Time
        {
            get { return time; }
            set { time = value; }
        }
    }
}
