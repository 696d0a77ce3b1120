using VELTALIX.TEC.Framework.Component.Cache;

namespace EVRILIO.Caching
{
    /// <summary>
    /// The program's cache of objects (tables, lists, traces), kept on the memcached server of the
    /// appSettings "MemcachedServer", which every client reads. Entries stay until replaced or removed.
    /// </summary>
    public class CacheClient
    {
        /// <summary>The object kept under the key, or null.</summary>
        public object Get(string key)
        {
            return MemcachedCache.Default[key];
        }

        /// <summary>Keeps the object under the key, replacing any earlier one.</summary>
        public bool Set(string key, object value)
        {
            MemcachedCache.Default[key] = value;
            return true;
        }

        /// <summary>Drops the object kept under the key, so the next reader loads it again.</summary>
        public void Remove(string key)
        {
            MemcachedCache.Default[key] = null;
        }

        /// <summary>Replaces the object kept under the key; false when none was kept.</summary>
        public bool Update(string key, object value)
        {
            return MemcachedCache.Default.Replace(key, value);
        }

        /// <summary>
        /// Adds <paramref name="delta"/> to the counter under the key and returns it; a missing
        /// counter starts at <paramref name="defaultValue"/>.
        /// </summary>
        public ulong Increment(string key, ulong defaultValue, ulong delta)
        {
            return MemcachedCache.Default.Increment(key, defaultValue, delta);
        }
    }
}
