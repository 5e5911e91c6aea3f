/*
 * Holds the time-ordered values of one parameter, keyed by DateTime, with only one value per time.
 * ParameterName records which parameter the list belongs to.
 */
using System;
using System.Collections.Generic;

namespace ZalraNo.Model
{
    public class SortedTimeValues : SortedList<DateTime, object>
    {
        private string parameterName;

        public string ParameterName {
            get { return parameterName; }
            set { parameterName = value; }
        }
    }
}
