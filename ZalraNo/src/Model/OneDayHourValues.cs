/*
 * Keeps one day as a list of 24 HourValue objects created by the constructor, with the date
 * alongside. The missing-hour count and the per-channel day sums both walk that list and read each
 * hour's Status.
 */
using System;
using System.Collections.Generic;

namespace ZalraNo.Model
{
    public class OneDayHourValues
    {
        private DateTime day;

        public DateTime Day
        {
            get { return day; }
            set { day = value; }
        }

        private List<HourValue> hourValues = new List<HourValue>();

        public OneDayHourValues()
        {
            // A new instance holds exactly 24 entries, all with status OK and NaN channels; the
            // list is exposed through HourValues, so callers can still add or remove entries.
            for (int i = 0; i < 24; i++)
            {
                this.hourValues.Add(new HourValue());
            }
        }

        public OneDayHourValues(DateTime day)
            : this()
        {
            this.day = day;
        }

        public bool HasMissingHourValues
        {
            get { return this.NoOfMissingHourValues > 0; }
        }

        public int NoOfMissingHourValues
        {
            get
            {
                int noOfMissing = 0;
                foreach (HourValue hv in hourValues)
                {
                    if (hv.Status == HourValue.StatusCode.MISSING)
                    {
                        noOfMissing++;
                    }
                }
                return noOfMissing;
            }
        }


        /// <summary>
        /// Hours marked MISSING and NaN channels are skipped rather than propagated, so hours with
        /// active import 1.0, NaN and 2.0 give 3.0; a day with no usable values returns four zeros,
        /// not NaN.
        /// </summary>
        public double[] GetDaySums()
        {
            double[] tmpDaySums = new double[] { 0.0, 0.0, 0.0, 0.0 };
            foreach (HourValue hv in this.hourValues)
            {
                if (hv.Status != HourValue.StatusCode.MISSING)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (!Double.IsNaN(hv.EnergyVals_4Channels[i]))
                        {
                            tmpDaySums[i] += hv.EnergyVals_4Channels[i];
                        }
                    }
                }
            }
            return tmpDaySums;
        }

        public List<HourValue> HourValues
        {
            get { return this.hourValues; }
        }

        public override String ToString()
        {
            // Starts with the current culture's long date pattern, then appends each hour numbered
            // from 1, e.g. " 1:" before the first hour's text.
            String retS = this.Day.ToString("D");
            int cnt = 1;
            foreach (HourValue hv in this.hourValues)
            {
                retS += " " + cnt.ToString() + ":" + hv.ToString();
                cnt++;
            }
            return retS;
        }
    }
}
