using System;

namespace EVRILIO.Caching
{
    /// <summary>Keeps execution-time entries in the cache, numbered under "ExcuteTimeClass".</summary>
    public static class TraceCache
    {
        /// <summary>Keeps [method, milliseconds, guid, start] as the next "ExcuteTimeClass_n" entry.</summary>
        public static void WriteTraceLog(string methodName, int time, string guidKey, DateTime dtStart)
        {
            CacheClient c = new CacheClient();
            object[] objArray = new object[] { methodName, time.ToString(), guidKey, dtStart };
            ulong unique = c.Increment("ExcuteTimeClass", 0, 1);
            c.Set("ExcuteTimeClass_" + unique, objArray);
        }
    }
}
