/*
 * Validates a value stored in a string dictionary under a key, and throws DataAccessException when
 * the key is missing, the value is null or empty, or the value does not parse as a decimal or a
 * date. The number and date checks run the presence check first and then parse. Their two-argument
 * overloads forward to the three-argument ones and pass the key itself as the display name.
 */
using System;
using System.Collections.Generic;

namespace EVRILIO.Tools.DataHandle
{
    /// <summary>
    /// 字典类验证值扩展类
    /// </summary>
    public static class DictionaryCheck
    {

        public static void CheckStringNoEmpty(IDictionary<String, String> dicData, String key)
        {
            DictionaryCheck.CheckStringNoEmpty(dicData, key, "传入的参数" + key + "为空！");
        }


        /// <summary>
        /// 判断dictionary是否含有key，然后判断key是否为空，为空则抛出异常
        ///   DictionaryCheck.CheckStringNoEmpty(paramdic, "VIN");
        /// </summary>
        /// <param name="dicData"></param>
        /// <param name="key"></param>
        public static void CheckStringNoEmpty(this IDictionary<String, String> dicData, String key, String name)
        {
            // ContainsKey is tested first, so the indexer never runs for a missing key; a value
            // made only of whitespace passes this check.
            if (!dicData.ContainsKey(key) || String.IsNullOrEmpty(dicData[key]))
            {
                throw new DataAccessException("传入的参数" + name + "为空！");
            }
        }


        /// <summary>
        /// 数字校验，默认错误信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <param name="key"></param>
        public static void CheckNumberNotEmtype(IDictionary<String, String> dicData, String key)
        {
            DictionaryCheck.CheckNumberNotEmtype(dicData, key, key);
        }

        /// <summary>
        /// 判断传入的value是否是数字
        /// DictionaryCheck.CheckNumberNotEmtype(paramdic, "VIN");
        /// </summary>
        /// <param name="dicData"></param>
        /// <param name="key"></param>
        public static void CheckNumberNotEmtype(IDictionary<String, String> dicData, String key, String name)
        {
            // The presence check comes first, so a missing key gives the empty-value message
            // instead of a KeyNotFoundException from the indexer below.
            CheckStringNoEmpty(dicData, key, name);
            decimal decimalvalue = 0;
            // Only validity matters, because the parsed number is discarded; parsing follows the
            // current culture, so ' 12.5 ' passes and '12a' throws.
            if (!Decimal.TryParse(dicData[key].Trim(), out decimalvalue))
            {
                throw new DataAccessException("传入的参数" + name + "格式不正确！");
            }
        }


        /// <summary>
        /// 判断时间格式，默认提示信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <param name="key"></param>
        public static void CheckDateNotEmtype(IDictionary<String, String> dicData, String key)
        {
            DictionaryCheck.CheckDateNotEmtype(dicData, key, key);
        }

        /// <summary>
        /// 判断时间格式，传入对应的错误信息
        /// DictionaryCheck.CheckDateNotEmtype(paramdic, "VIN");
        /// </summary>
        /// <param name="dicData"></param>
        /// <param name="key"></param>
        public static void CheckDateNotEmtype(IDictionary<String, String> dicData, String key, String name)
        {
            CheckStringNoEmpty(dicData, key, name);

            DateTime value = DateTime.Now;
            // The value is parsed untrimmed with the current culture's date formats; TryParse
            // overwrites the initial DateTime.Now, and the result is not used.
            if (!DateTime.TryParse(dicData[key], out value))
            {
                throw new DataAccessException("传入的参数" + name + "格式不正确！");
            }
        }

    }
}
