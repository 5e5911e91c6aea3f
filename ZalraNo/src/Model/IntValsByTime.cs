/*
 * Maps each timestamp to one int value. It adds no members to Dictionary<DateTime, int>.
 */
using System;
using System.Collections.Generic;

namespace ZalraNo.Model
{
    public class IntValsByTime : Dictionary<DateTime, int>
    {

    }
}
