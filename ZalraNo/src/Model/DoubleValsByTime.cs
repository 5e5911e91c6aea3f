/*
 * Maps each timestamp to one double value. It adds no members to Dictionary<DateTime, double>.
 */
using System;
using System.Collections.Generic;

namespace ZalraNo.Model
{
    public class DoubleValsByTime : Dictionary<DateTime, double>
    {

    }
}
