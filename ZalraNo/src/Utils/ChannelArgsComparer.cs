/*
 * Orders channel names such as "U1" or "I2" by their first two characters; the constructor
 * argument decides which character leads, and the parameterless constructor leaves it false.
 */
using System;
using System.Collections.Generic;

namespace ZalraNo.Utils
{
    class ChannelArgsComparer : Comparer<string>
    {
        private bool flickerHarmonicsReplyMode;

        public ChannelArgsComparer(bool flickerHarmonicsReplyMode)
        {
            this.flickerHarmonicsReplyMode = flickerHarmonicsReplyMode;
        }

        public ChannelArgsComparer()
        {
        }

        /// <summary>
        /// A string shorter than two characters makes the indexing throw. Default mode sorts "U2",
        /// "I1", "U1" as U1, I1, U2 (digit ascending, then letter descending); true mode gives U1,
        /// U2, I1.
        /// </summary>
        public override int Compare(string x, string y)
        {
            if (flickerHarmonicsReplyMode)
            {
                if (x[0] == y[0])
                {
                    return x[1].CompareTo(y[1]);
                }
                else
                {
                    return y[0].CompareTo(x[0]);
                }
            }
            else
            {
                if (x[1] == y[1])
                {
                    return y[0].CompareTo(x[0]);
                }
                else
                {
                    return x[1].CompareTo(y[1]);
                }
            }
        }
    }
}
