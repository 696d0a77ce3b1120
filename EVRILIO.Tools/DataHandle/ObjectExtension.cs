/*
 * Extension methods that convert strings or any objects to numbers with a fallback default, format
 * numbers as money text and dates as fixed-pattern text, filter a DataTable into a new table, and
 * test a dictionary for a non-empty value. The numeric converters do not throw on bad input: null
 * or unparsable text returns the caller's default, which is -1 unless given. The object overloads
 * parse the object's ToString() text, so a boxed 5 becomes '5' and then 5.
 */
using System.Collections.Generic;
using System;
using System.Data;

namespace EVRILIO.Tools.DataHandle
{
    /// <summary>
    /// A string argument binds to the string overloads, because string is more specific than
    /// object; every other type uses the object overloads.
    /// </summary>
    public static class ObjectExtension
    {
        #region 数据类型装换针对字符串
        /// <summary>
        /// 将字符串装换为int,出现异常则返回默认的值 -1
        /// </summary>
        /// <param name="str"></param>
        /// <param name="defaultvalue"></param>
        /// <returns></returns>
        public static int ToInt(this string str, int defaultvalue = -1)
        {
            // value is seeded with the default so the null branch can return it. TryParse sets
            // value to 0 when it fails, which is why the failure branch returns defaultvalue and
            // not value.
            int value = defaultvalue;
            if (str == null)
                return value;

            // Uses the default integer style, which allows a sign and surrounding spaces but not a
            // decimal point or group separators: '12' gives 12, while '12.0' or '1,000' gives the
            // default.
            if (int.TryParse(str, out value))
                return value;
            else
                return defaultvalue;
        }

        /// <summary>
        /// 将字符串装换为double,出现异常则返回默认的值 -1
        /// </summary>
        /// <param name="str"></param>
        /// <param name="defaultvalue"></param>
        /// <returns></returns>
        public static double ToDouble(this string str, double defaultvalue = -1d)
        {
            double value = defaultvalue;
            if (str == null)
                return value;

            // double parsing accepts the current culture's decimal and group separators, so
            // '1,234.5' gives 1234.5 under a culture that uses a comma for grouping and a period
            // for decimals.
            if (double.TryParse(str, out value))
                return value;
            else
                return defaultvalue;
        }

        /// <summary>
        /// 将字符串装换为decimal,出现异常则返回默认的值 -1
        /// </summary>
        /// <param name="str"></param>
        /// <param name="defaultvalue"></param>
        /// <returns></returns>
        public static decimal ToDecimal(this string str, decimal defaultvalue = -1m)
        {
            decimal value = defaultvalue;
            if (str == null)
                return value;

            // decimal parsing uses the Number style, which has no exponent, so '1e3' returns the
            // default even though the double version accepts it.
            if (decimal.TryParse(str, out value))
                return value;
            else
                return defaultvalue;
        }

        /// <summary>
        /// 将字符串装换为float,出现异常则返回默认的值 -1
        /// </summary>
        /// <param name="str"></param>
        /// <param name="defaultvalue"></param>
        /// <returns></returns>
        public static float Tofloat(this string str, float defaultvalue = -1f)
        {
            float value = defaultvalue;
            if (str == null)
                return value;

            if (float.TryParse(str, out value))
                return value;
            else
                return defaultvalue;
        }

        #endregion


        #region 数据类型装换针对object
        /// <summary>
        /// 将字符串装换为int,出现异常则返回默认的值 -1
        /// </summary>
        /// <param name="str"></param>
        /// <param name="defaultvalue"></param>
        /// <returns></returns>
        public static int ToInt(this object obj, int defaultvalue = -1)
        {
            // A null object returns the default without ToString being called.
            int value = defaultvalue;
            if (obj == null)
                return value;

            // Parses the text form of the object, so a boxed 3.7 becomes '3.7', which int parsing
            // rejects, and the result is the default, not a rounded 3. DBNull turns into an empty
            // string and also yields the default.
            if (int.TryParse(obj.ToString(), out value))
                return value;
            else
                return defaultvalue;
        }

        /// <summary>
        /// 将字符串装换为double,出现异常则返回默认的值 -1
        /// </summary>
        /// <param name="str"></param>
        /// <param name="defaultvalue"></param>
        /// <returns></returns>
        public static double ToDouble(this object obj, double defaultvalue = -1d)
        {
            double value = defaultvalue;
            if (obj == null)
                return value;

            if (double.TryParse(obj.ToString(), out value))
                return value;
            else
                return defaultvalue;
        }

        /// <summary>
        /// 将字符串装换为decimal,出现异常则返回默认的值 -1
        /// </summary>
        /// <param name="str"></param>
        /// <param name="defaultvalue"></param>
        /// <returns></returns>
        public static decimal ToDecimal(this object obj, decimal defaultvalue = -1m)
        {
            decimal value = defaultvalue;
            if (obj == null)
                return value;

            if (decimal.TryParse(obj.ToString(), out value))
                return value;
            else
                return defaultvalue;
        }

        /// <summary>
        /// 将字符串装换为float,出现异常则返回默认的值 -1
        /// </summary>
        /// <param name="str"></param>
        /// <param name="defaultvalue"></param>
        /// <returns></returns>
        public static float Tofloat(this object obj, float defaultvalue = -1f)
        {
            float value = defaultvalue;
            if (obj == null)
                return value;

            if (float.TryParse(obj.ToString(), out value))
                return value;
            else
                return defaultvalue;
        }
        #endregion

        #region 货币字符串装换
        /// <summary>
        ///  将decimal 装换为#,#0.00格式
        /// </summary>
        /// <param name="money"></param>
        /// <returns></returns>
        public static string ToMoney(this decimal money)
        {
            // The pattern groups thousands and always shows two decimals, rounding the rest:
            // 1234.567m gives '1,234.57' and 0 gives '0.00', with separators taken from the
            // current culture.
            return money.ToString("##,##0.00");
        }

        /// <summary>
        /// 将double 装换为#,#0.00格式
        /// </summary>
        /// <param name="money"></param>
        /// <returns></returns>
        public static string ToMoney(this double money)
        {
            return money.ToString("##,##0.00");
        }

        /// <summary>
        /// 将float 装换为#,#0.00格式
        /// </summary>
        /// <param name="money"></param>
        /// <returns></returns>
        public static string ToMoney(this float money)
        {
            return money.ToString("##,##0.00");
        }
        #endregion


        #region 时间字符串转换
        /// <summary>
        /// 将日期装换为年月日格式
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static string ToChinaDate(this DateTime date)
        {
            // Fixed pattern: four-digit year, two-digit month and two-digit day, joined by dashes.
            return date.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// 将日期装换为年月日时分秒
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static string ToChinaTime(this DateTime date)
        {
            // HH is the 24-hour clock, so three in the afternoon prints as 15.
            return date.ToString("yyyy-MM-dd HH:mm:ss");
        }
        #endregion

        #region DataTable 扩展

        public static DataTable Query(this DataTable dt, string filter)
        {
            // A null table returns null, not an empty table.
            if (dt == null) return null;
            // An empty table returns an empty copy of its schema without the filter being
            // evaluated, so a malformed filter raises no error in this case.
            if (dt.Rows.Count < 1) return dt.Clone();

            // Clone copies the columns and constraints but no rows. ImportRow then copies each
            // matching row with its values and row state, and the source table is left unchanged.
            DataTable new_table = dt.Clone();
            // filter uses DataColumn expression syntax, for example "QTY > 5 AND CODE = 'A'"; an
            // invalid expression throws here.
            DataRow[] rows = dt.Select(filter);

            foreach (DataRow row in rows)
            {
                new_table.ImportRow(row);
            }
            return new_table;
        }

        public static DataTable Query(this DataTable dt, string format, params object[] args)
        {
            // Arguments are placed into the filter text, so string values need quotes in the
            // format, as in Query(dt, "CODE = '{0}'", code).
            return Query(dt, string.Format(format, args));
        }
        #endregion

        #region 字典类型扩展

        /// <summary>
        /// 判断字典是否为空
        /// true 保存一个值，且该值不为空
        /// false 该字典为空，或者该字典内包含的值为空
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool IsNotNull(this IDictionary<string, string> dic, string key)
        {
            // Makes the same test as DictionaryCheck.CheckStringNoEmpty, but returns false instead
            // of throwing, and a null dictionary also gives false.
            if (dic == null)
                return false;

            if (!dic.ContainsKey(key) || String.IsNullOrEmpty(dic[key]))
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
