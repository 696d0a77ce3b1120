/*
 * Manages per-user device records cached in memcached under "user_" plus the user id, with no
 * server-code prefix. Each record is JSON with a "Devicies" array whose elements pair a device
 * token with an object holding DynamicKey. The methods read, replace or remove one device's
 * dynamic key by token. Each write reads the whole record, changes it and writes the whole record
 * back. PackageHelper uses the key getters to choose encryption keys.
 */
using System;
using VELTALIX.APP.Common.Entity;
using VELTALIX.APP.Common.Helper;
using LitJson;

namespace VELTALIX.APP.Common
{
    public class SyInfoHelper
    {
        #region Const
        /// <summary>
        /// 缓存Key
        /// </summary>
        private static string _cacheKey = "user_";
        /// <summary>
        /// Fixed key for the outer data layer and for bodies when isdefault is "1"; DES callers use
        /// only its first 8 characters.
        /// </summary>
        public static string DeaultEncryKey
        {
            get { return "PLACEHOLDERKEY16"; }
        }
        #endregion

        #region public static member function

        /// <summary>
        /// 获取动态密钥
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="DeviceToken"></param>
        /// <returns></returns>
        public static string GetEncryKeyByUserId(string userid, string DeviceToken)
        {
            // Returns "" when the user has no cached record or no device matches.
            string strKey = string.Empty;
            object objValue = MemCachedHelper.Get(_cacheKey + userid, "");
            if (objValue != null)
            {
                JsonData entity = JsonMapper.ToObject(objValue.ToString());
                for (int i = 0; i < entity["Devicies"].Count; i++)
                {
                    // Elements are read by position: the first member is compared with the token
                    // (case-sensitive) and the second holds DynamicKey. ClearEncryKeyByUser reads
                    // that first member by the name "Key".
                    if (DeviceToken == entity["Devicies"][i][0].ToString())
                    {
                        strKey = entity["Devicies"][i][1]["DynamicKey"].ToString();
                        break;
                    }
                }
            }
            return strKey;
        }


        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="DeviceToken"></param>
        /// <returns></returns>
        public static JsonData GetDeviceByUserId(string userid, string DeviceToken)
        {
            JsonData device = null;
            object objValue = MemCachedHelper.Get(_cacheKey + userid, "");
            if (objValue != null)
            {
                JsonData entity = JsonMapper.ToObject(objValue.ToString());
                for (int i = 0; i < entity["Devicies"].Count; i++)
                {
                    if (DeviceToken == entity["Devicies"][i][0].ToString())
                    {
                        // Returns the matching device's second member as a node, or null when
                        // nothing matches.
                        device = entity["Devicies"][i][1];
                        break;
                    }
                }
            }
            return device;
        }


        /// <summary>
        /// 设置动态密钥
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="DeviceToken"></param>
        public static void SetEncryKeyByUserId(string userid, string DeviceToken, string EncryKey)
        {
            object objValue = MemCachedHelper.Get(_cacheKey + userid, "");
            if (objValue != null)
            {
                string json = objValue.ToString();
                JsonData entity = JsonMapper.ToObject(json);
                for (int i = 0; i < entity["Devicies"].Count; i++)
                {
                    if (DeviceToken == entity["Devicies"][i][0].ToString())
                    {
                        //“DeviceToken”：“用户的DeviceToken”，“DeviceType”：“设备类型”，“DynamicKey”：“用户密钥”
                        entity["Devicies"][i][1]["DynamicKey"] = EncryKey;
                        // The text is re-serialized only on a match; otherwise the original text
                        // is written back unchanged.
                        json = entity.ToJson();
                        break;
                    }
                }
                MemCachedHelper.Set(_cacheKey + userid, json, "");
            }
        }

        /// <summary>
        /// 清除动态密钥
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="DeviceToken"></param>
        public static void ClearEncryKeyByUser(string userid, string DeviceToken)
        {
            object objValue = MemCachedHelper.Get(_cacheKey + userid, "");
            if (objValue != null)
            {
                string json = objValue.ToString();
                // Null values become empty strings before parsing, so a device with a null Key
                // compares as "" instead of null.
                json = json.Replace(":null", ":\"\"");
                JsonData entity = JsonMapper.ToObject(json);
                JsonData Devicies = entity["Devicies"];
                JsonData NewDevicies = new JsonData(); NewDevicies.SetJsonType(JsonType.Array);
                bool hasClearDevice = false;
                foreach (JsonData daily in Devicies)
                {
                    // Here the token is compared case-insensitively against the member named
                    // "Key", unlike the case-sensitive positional lookups above.
                    if ((object)daily["Key"] != null && daily["Key"].ToString().Equals(DeviceToken, StringComparison.OrdinalIgnoreCase))
                    {
                        hasClearDevice = true;
                    }
                    else
                    {
                        NewDevicies.Add(daily);
                    }
                }
                // The cache is written only when at least one device was removed; all devices with
                // the token are dropped.
                if (hasClearDevice)
                {
                    entity["Devicies"] = NewDevicies;
                    json = entity.ToJson();
                    MemCachedHelper.Set(_cacheKey + userid, json, "");
                }
            }
        }
        #endregion  public static member function
    }

}
