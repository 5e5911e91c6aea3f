/*
 * Orders LongTimeData by StartTime and, for equal starts, by StopTime; separately orders id
 * strings by their position in LongTimeData.ID_TYPE_ARRAY after upper-casing them.
 */
using System.Collections.Generic;
using System;

namespace ZalraNo.Model.Event
{
    public class LongTimeDataTimeComparer : IComparer<LongTimeData>
    {
        public int Compare(LongTimeData x, LongTimeData y)
        {
            if (x.StartTime.Equals(y.StartTime))
            {
                return x.StopTime.CompareTo(y.StopTime);
            }
            else
            {
                return x.StartTime.CompareTo(y.StartTime);
            }
        }
    }

    public class LongTimeDataIdComparer : IComparer<String>
    {
        public int Compare(String x, String y)
        {
            return this.GetIndexOfId(x).CompareTo(this.GetIndexOfId(y));
        }

        private int GetIndexOfId(String ltdId)
        {
            for (int i = 0; i < LongTimeData.ID_TYPE_ARRAY.Length; i++)
            {
                if (LongTimeData.ID_TYPE_ARRAY[i].Equals(ltdId.ToUpper()))
                {
                    return i;
                }
            }
            // Ids not found all get index 999, so they compare equal to one another and sort after
            // every listed id while the array holds fewer than 999 entries; a null id throws at
            // ToUpper.
            return 999;
        }
    }
}
