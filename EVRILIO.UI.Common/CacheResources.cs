/*
 * Wraps a ComponentResourceManager for one type and memoizes its lookups in a static dictionary
 * shared by all instances. Each entry's key is the type's full name followed by the resource key,
 * and a value is fetched from the manager only on its first request.
 */
using System.ComponentModel;
using System.Resources;
using System.Collections.Generic;
using System;
namespace EVRILIO.UI.Common
{
    public class CacheResources
    {
        public CacheResources(Type T)
        {
            resources = new ComponentResourceManager(T);
            typeName = T.FullName;
        }

        public object GetObject(string key)
        {
            object result = null;
            // A null result is stored too, so a missing resource is asked of the manager only
            // once.
            if (resourcesCache.ContainsKey(typeName + key))
            {
                result = resourcesCache[typeName + key];
            }
            else
            {
                result = resources.GetObject(key);
                resourcesCache.Add(typeName + key, result);
            }

            return result;
        }

        public string GetString(string key)
        {
            string result = null;
            // Uses the same entries as GetObject, so a key already read by either method is served
            // from the cache.
            if (resourcesCache.ContainsKey(typeName + key))
            {
                result = (string)(resourcesCache[typeName + key]);
            }
            else
            {
                result = resources.GetString(key);
                resourcesCache.Add(typeName + key, result);
            }
            return result;
        }
        /// <summary>
        /// Static, so entries persist across instances and forms for the life of the process.
        /// </summary>
        internal static Dictionary<string, object> resourcesCache = new Dictionary<string, object>();
        private ComponentResourceManager resources = null;
        private string typeName = null;
    }
}
