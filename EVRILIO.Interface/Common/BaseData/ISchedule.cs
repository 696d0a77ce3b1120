/*
 * Declares one schedule write that takes a string-valued dictionary and returns an int.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common.BaseData
{
    public interface ISchedule
    {
        int WriteSchdule(IDictionary<string, string> dic);
    }
}
