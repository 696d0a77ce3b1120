using System;
using System.Runtime.Caching;

namespace EVRILIO.Caching
{
    /// <summary>
    /// The program's cache of objects (tables, lists, traces), kept in this process's memory
    /// cache. Entries stay until replaced or the process ends.
    /// </summary>
    public class CacheClient
    {
        private static readonly object _lock = new object();

        /// <summary>The object kept under the key, or null.</summary>
        public object Get(string key)
        {
            return MemoryCache.Default.Get(key);
        }

        /// <summary>Keeps the object under the key, replacing any earlier one.</summary>
        public bool Set(string key, object value)
        {
            MemoryCache.Default.Set(key, value, ObjectCache.InfiniteAbsoluteExpiration);
            return true;
        }

        /// <summary>Drops the object kept under the key, so the next reader loads it again.</summary>
        public void Remove(string key)
        {
            MemoryCache.Default.Remove(key);
        }

        /// <summary>Replaces the object kept under the key; false when none was kept.</summary>
        public bool Update(string key, object value)
        {
            lock (_lock)
            {
                if (!MemoryCache.Default.Contains(key))
                    return false;
                return Set(key, value);
            }
        }

        /// <summary>
        /// Adds <paramref name="delta"/> to the counter under the key and returns it; a missing
        /// counter starts at <paramref name="defaultValue"/>.
        /// </summary>
        public ulong Increment(string key, ulong defaultValue, ulong delta)
        {
            lock (_lock)
            {
                object current = MemoryCache.Default.Get(key);
                ulong value = current == null ? defaultValue : Convert.ToUInt64(current) + delta;
                Set(key, value);
                return value;
            }
        }
    }
}
