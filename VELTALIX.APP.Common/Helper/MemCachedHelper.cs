/*
 * Thin static wrapper over MemcachedCache.Default for string values. Both methods build the same
 * key, trimmed and optionally prefixed with a server code plus "_", so a value set with a given
 * code can only be read back with the same code. Cache errors are logged and turned into a false
 * or null result.
 */
using System;
using System.Runtime.Caching;
using VELTALIX.TEC.Framework.Component.Cache;

namespace VELTALIX.APP.Common.Helper
{
    /// <summary>
    /// 分布式内存缓存
    /// </summary>
    public static class MemCachedHelper
    {
        /// <summary>
        /// 设置缓存
        /// </summary>
        /// <param name="keyName"></param>
        /// <param name="keyValue"></param>
        public static bool Set(string keyName, string keyValue, string serverCode = "")
        {
            // The trim happens before the try, so a null key throws to the caller instead of being
            // logged.
            keyName = keyName.Trim();
            try
            {
                //“服务代码”+“_”+“用户唯一标识”
                if (!String.IsNullOrEmpty(serverCode))
                {
                    // Example: key " 42 " with server code "1003" becomes "1003_42"; with an empty
                    // code it stays "42".
                    keyName = serverCode + "_" + keyName;
                }
                MemcachedCache.Default[keyName] = keyValue;
                return true;
            }
            catch (Exception exp)
            {
                LogerHelper.Error(exp);
                return false;
            }
        }

        /// <summary>
        /// 获取缓存
        /// </summary>
        /// <param name="keyName"></param>
        public static object Get(string keyName, string serverCode = "")
        {
            keyName = keyName.Trim();
            try
            {
                //“服务代码”+“_”+“用户唯一标识”
                if (!String.IsNullOrEmpty(serverCode))
                {
                    keyName = serverCode + "_" + keyName;
                }
                // A null result means either a failed read or no value; callers cannot tell these
                // apart.
                object objValue = MemcachedCache.Default[keyName];
                return objValue;
            }
            catch (Exception exp)
            {
                LogerHelper.Error(exp);
                return null;
            }
        }
    }
}
