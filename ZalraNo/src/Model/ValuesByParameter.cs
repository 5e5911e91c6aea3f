/*
 * Maps each parameter code to its time-sorted values. MactorData uses it as its store.
 */
using System.Collections.Generic;

namespace ZalraNo.Model
{
    public class ValuesByParameter : Dictionary<string, SortedTimeValues>
    {

    }
}
