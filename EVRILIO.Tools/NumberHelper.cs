/*
 * Converts loosely typed values, such as DataRow cells, to numbers without throwing on bad input.
 * null, DBNull and blank strings give 0 through StringHelper.IsNullOrEmpty; any other value is
 * parsed from its trimmed ToString() text, and both int overloads go through ToDecimal.
 */
using System;

namespace EVRILIO.Tools
{
    /// <summary>
    /// 数字助手类
    /// </summary>
    public static class NumberHelper
    {
        /// <summary>
        /// object类型转decimal类型，如果object为null或者DBNull，返回0，都转换失败直接返回0
        /// </summary>
        /// <param name="o">Object</param>
        /// <returns>decimal</returns>
        public static decimal ToDecimal(object o)
        {
            if (StringHelper.IsNullOrEmpty(o))
            {
                return 0;
            }
            decimal d;
            // Parsing uses the current culture; text that does not parse, such as "abc", gives 0
            // just as null does.
            if (decimal.TryParse(o.ToString().Trim(), out d))
            {
                return d;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// object类型转double类型，如果object为null或者DBNull，返回0，都转换失败直接返回0
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static double ToDouble(object o)
        {
            if (StringHelper.IsNullOrEmpty(o))
            {
                return 0;
            }
            double d;
            if (double.TryParse(o.ToString().Trim(), out d))
            {
                return d;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// object类型转int类型，如果object为null或者DBNull，返回0，都转换失败直接返回0
        /// </summary>
        /// <param name="o">Object</param>
        /// <returns>int</returns>
        public static int ToInt(object o)
        {
            return ToInt(o, false);
        }

        /// <summary>
        /// object类型转int类型，如果object为null或者DBNull，返回0，都转换失败直接返回0，里面判断是否4舍5入转换，
        /// round=true使用4舍5入转换，round=false直接截取不4舍5入
        /// </summary>
        /// <param name="o"></param>
        /// <param name="round"></param>
        /// <returns></returns>
        public static int ToInt(object o, bool round)
        {
            if (StringHelper.IsNullOrEmpty(o))
            {
                return 0;
            }
            decimal d = ToDecimal(o);
            if (round)
            {
                // AwayFromZero rounds halves outward: 2.5 gives 3 and -2.5 gives -3, where
                // banker's rounding would give 2 and -2.
                return (int)Math.Round(d, 0, MidpointRounding.AwayFromZero);
            }
            else
            {
                // The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2; a value outside
                // the int range throws OverflowException here and in the rounded branch.
                return (int)d;
            }
        }
    }
}
