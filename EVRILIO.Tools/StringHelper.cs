/*
 * Gathers string and data helpers for the tool layer: copying a filtered DataTable, format checks,
 * lenient conversions, date comparisons, random codes, and builders for SQL WHERE fragments. Most
 * checks and conversions trim their input, swallow exceptions and fall back to false, 0 or a fixed
 * date, so a null argument usually yields the fallback rather than an error. IsNullOrEmpty is also
 * what NumberHelper and PdfWatermarker use to reject null, DBNull and blank values. The WHERE
 * builders return a fragment starting with " AND ", or an empty or blank string, for appending to
 * an existing condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace EVRILIO.Tools
{
    /// <summary>
    /// 字符串助手类
    /// </summary>
    public static class StringHelper
    {
        #region 数据处理
        /// <summary>
        /// 数据表查询
        /// </summary>
        /// <param name="dtValue"></param>
        /// <param name="filter"></param>
        public static System.Data.DataTable DataTableSelect(System.Data.DataTable dtValue, string filter)
        {
            // Clone copies only the schema, and adding each ItemArray creates a new row, so the
            // result holds copies in the Added state that can change without touching dtValue.
            System.Data.DataRow[] drs = dtValue.Select(filter);
            System.Data.DataTable dt = dtValue.Clone();
            foreach (System.Data.DataRow dr in drs)
            {
                dt.Rows.Add(dr.ItemArray);
            }
            return dt;
        }
        #endregion

        #region GUID生成
        /// <summary>
        ///GUID生成
        /// </summary>
        /// <returns></returns>
        public static string GetGUID()
        {
            // Format "N" gives 32 hex digits without hyphens, which are then upper-cased.
            return Guid.NewGuid().ToString("N").ToUpper();
        }
        #endregion
        
        #region 验证数据格式
        /// <summary>
        /// 整数验证
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsInter(string str)
        {
            try
            {
                // A null str throws in Trim and lands in the empty catch, so null, blank text,
                // non-integer text like "1.5" and values beyond the int range all give false.
                if (!string.IsNullOrEmpty(str.Trim()))
                {
                    int v = int.Parse(str.Trim());
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// 整数大于等于0验证
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsLargeInter(string str)
        {
            try
            {
                if (!string.IsNullOrEmpty(str.Trim()))
                {
                    int v = int.Parse(str.Trim());
                    // Zero counts here: "0" gives true and "-1" gives false.
                    return v >= 0;
                }
            }
            catch
            {
            }

            return false;
        }
        /// <summary>
        /// 大于0验证
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsSignlessInter(string str)
        {
            try
            {
                if (!string.IsNullOrEmpty(str.Trim()))
                {
                    int v = int.Parse(str.Trim());
                    // Unlike IsLargeInter, zero is rejected.
                    if (v>0)
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

       /// <summary>
       /// 浮点数验证
       /// </summary>
       /// <param name="str"></param>
       /// <returns></returns>
        public static bool IsDouble(this string str)
        {
            try
            {
                if (!string.IsNullOrEmpty(str.Trim()))
                {
                    // double.Parse uses the current culture and also accepts exponent forms such
                    // as "1e3".
                    double v = double.Parse(str.Trim());
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }
        /// <summary>
        /// 匹配手机格式
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool CheckMobile(string str)
        {
            try
            {
                if (!string.IsNullOrEmpty(str.Trim()))
                {
                    str = str.Trim();
                    // This pattern requires only digits with at least one non-zero digit, so "000"
                    // fails before the configured pattern is tried.
                    if (!System.Text.RegularExpressions.Regex.IsMatch(str, @"^[0-9]*[1-9][0-9]*$"))  //判断是否全部是数字
                    {
                        return false;
                    }
                    // If the strRegex app setting is missing, ToString on null throws and the
                    // catch returns false.
                    string strRegex = System.Configuration.ConfigurationManager.AppSettings["strRegex"].ToString(); //匹配电话的正则表达式
                    return System.Text.RegularExpressions.Regex.IsMatch(str, strRegex);
                } 
            }
            catch
            {
            }

            return false;  
        }

        /// <summary>
        ///数据中包含汉字 
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsContainChinese(string str)
        {
            //存在异常，则返回认为错误的结果
            try
            { 
                // Returns false only when trimmed non-blank text has no character in U+4E00 to
                // U+9FA5; blank input skips this block and returns true, and null throws in Trim
                // and also returns true through the catch.
                if (!string.IsNullOrEmpty(str.Trim()))
                {
                    str = str.Trim();
                    Regex r = new Regex(@"[\u4e00-\u9fa5]+");
                    Match md = r.Match(str);
                    if (md.Length == 0)
                    {
                        return false;
                    }
                } 
            }
            catch
            { 
                return true;
            }

            return true;
        } 
        #endregion

        #region 类型转换
        /// <summary>
        ///类型转换
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsDateTime(string str)
        {
            try
            {
                if (!string.IsNullOrEmpty(str.Trim()))
                {
                    // Parsing uses the current culture; null input throws in Trim and the catch
                    // returns false.
                    DateTime dt = DateTime.Parse(str.Trim());
                    return true;
                }
            }
            catch
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// 类型转换
        /// </summary>
        /// <param name="?"></param>
        /// <returns></returns>
        public static int ToInt(string str)
        {
            try
            {
                if (!string.IsNullOrEmpty(str.Trim()))
                {
                    str = str.Trim();
                    // With a decimal point the value is rounded half away from zero using only the
                    // first fractional digit: "2.5" gives 3, "2.49" gives 2, "-2.7" gives -3.
                    if (str.Contains("."))
                    {
                        int a = int.Parse(str.Split('.')[0]);
                        // The test below equals b >= 5; a trailing point as in "3." leaves an
                        // empty fraction, Substring throws and the result is 0.
                        int b = int.Parse(str.Split('.')[1].Substring(0, 1));
                        //精确到百位后一位 
                        if ((double)(b * 1.0 / 10) >= 0.5)
                        {
                            // The sign is read from the text because a alone loses it between -1
                            // and 0: "-0.7" parses a as 0 and returns -1.
                            return str.StartsWith("-") ? a - 1 : a + 1;
                        }
                        else
                        {
                            return a;
                        }
                    }

                    int v = int.Parse(str);
                    return v;
                }
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// 类型转换
        /// </summary>
        /// <param name="?"></param>
        /// <returns></returns>
        public static DateTime ToDateTime(string str)
        {
            try
            {
                if (!string.IsNullOrEmpty(str.Trim()))
                {
                    DateTime v = DateTime.Parse(str.Trim());
                    return v;
                }
            }
            catch
            {
            }

            // Empty, null or unparseable text falls back to the current time minus ten years.
            return DateTime.Now.AddYears(-10);
        }

        /// <summary>
        /// 类型转换
        /// </summary>
        /// <param name="?"></param>
        /// <returns></returns>
        public static double ToDouble(string str)
        {
            try
            {
                if (!string.IsNullOrEmpty(str.Trim()))
                {
                    double v = double.Parse(str.Trim());
                    return v;
                }
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// 转换为decimal
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static decimal ConvertToDecimal(string str)
        {
            // There is no try block here, so a null str throws NullReferenceException from Trim;
            // text that fails TryParse leaves rate at 0.
            if (!string.IsNullOrEmpty(str.Trim()))
            {
                decimal rate = 0;
                decimal.TryParse(str.Trim(), out rate);
                return rate;
            }
            else
            {
                return 0;
            }
        }
        #endregion

        #region 比较
        /// <summary>
        /// 时间比较
        /// </summary>
        /// <param name="?"></param>
        /// <returns></returns>
        public static bool CompareDateTime(string beginTime, string endTime)
        {
            try
            {
                if (!string.IsNullOrEmpty(beginTime.Trim()) && !string.IsNullOrEmpty(endTime.Trim()))
                {
                    DateTime begindt = DateTime.Parse(beginTime.Trim());
                    DateTime enddt = DateTime.Parse(endTime.Trim());
                    // True when begin is on or before end; blank, null or unparseable input on
                    // either side gives false.
                    if (begindt < enddt || begindt == enddt)
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// 时间比较
        /// </summary>
        /// <param name="?"></param>
        /// <returns></returns>
        public static bool CompareCurrentTime(string time, bool isLargerCurrent)
        {
            try
            {
                if (!string.IsNullOrEmpty(time.Trim()))
                {
                    DateTime timedt = DateTime.Parse(time.Trim());
                    // isLargerCurrent picks the test: false asks whether time is before now, true
                    // whether it is now or later; DateTime.Now is read separately for each test.
                    if (timedt < DateTime.Now && !isLargerCurrent)
                    {
                        return true;
                    }

                    if (timedt >= DateTime.Now && isLargerCurrent)
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }
        #endregion

        #region 内容生成
        /// <summary>
        /// 随机数生成
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string GetCode(int num)
        {
            string[] strArr = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
            string str = "";
            using (System.Security.Cryptography.RNGCryptoServiceProvider random = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                byte[] buffer = new byte[4];
                for (int i = 0; i < num; i++)
                {
                    random.GetBytes(buffer);
                    // Four random bytes form a uint whose remainder by 36 picks a digit or capital
                    // letter, e.g. 40 % 36 = 4 gives "4"; num of 0 or less returns an empty
                    // string.
                    str += strArr[BitConverter.ToUInt32(buffer, 0) % (uint)strArr.Length];
                }
            }

            return str;
        }

        #endregion
        /// <summary>
        /// Extension on any object: null, DBNull.Value, or a value whose ToString() is null, empty
        /// or whitespace counts as empty, so "  " is empty while 0 is not.
        /// </summary>
        public static bool IsNullOrEmpty(this object val)
        {
            if (val == null || val == DBNull.Value)
            {
                return true;
            }
            else
            {
                string s = val.ToString();
                if (string.IsNullOrWhiteSpace(s))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Maps null to an empty string instead of throwing.
        /// </summary>
        public static string ToString(object obj)
        {
            if (obj == null)
            {
                return String.Empty;
            }
            else
            {
                return obj.ToString();
            }
        }
        /// <summary>
        /// 针对相等具备
        /// </summary>
        /// <param name="strCondition">逗号分割的字符串</param>
        /// <param name="strOtherName">数据库字段名称</param>
        /// <param name="iSplit">默认600</param>
        /// <returns></returns> 
        public static string GetQueryConditionUseOr(this string strCondition, string strOtherName, int iSplit = 600)
        {
            string strWIN = "";
            try
            {
                // Quotes are stripped before splitting on commas; Split always yields at least one
                // item, so an empty input still produces " AND f IN('')".
                strCondition = strCondition.Replace("'", "");
                string[] arrValue = strCondition.Split(',');
                if (arrValue != null && arrValue.Length > 0)
                {
                    // Above iSplit items the values are split into several IN lists joined by OR,
                    // keeping each list bounded.
                    if (arrValue.Length > iSplit)
                    {
                        StringBuilder sbWhere = new StringBuilder();
                        int i = 0;
                        sbWhere.AppendFormat(" {0} IN('", strOtherName);
                        foreach (string strItem in arrValue)
                        {
                            string strValue = strItem.Replace("'", "").Trim();
                            // The test is i > iSplit, so each group holds iSplit + 1 items: with
                            // iSplit 2 and field f, "a,b,c,d" gives " AND ( f IN('a','b','c') OR f
                            // IN('d'))".
                            if (i > iSplit)
                            {
                                i = 0;
                                sbWhere.AppendFormat("') OR {0} IN('", strOtherName);
                            }

                            if (sbWhere.Length > 0 && i > 0)
                            {
                                sbWhere.Append(",");
                            }

                            sbWhere.Append(strValue);
                            i++;
                        }

                        sbWhere.Append("')");
                        // Items are joined with plain commas while building, and this Replace
                        // turns each comma into ',' so every value ends up quoted.
                        strWIN = string.Format(" AND ({0})", sbWhere.ToString().Replace(",", "','"));

                    }
                    else
                    {
                        string strValues = "";
                        foreach (string strItem in arrValue)
                        {
                            strValues = strValues + strItem.Trim() + ",";
                        }

                        // TrimEnd removes every trailing comma, so trailing empty items vanish:
                        // "a,b," gives " AND f IN('a','b')".
                        strValues = strValues.TrimEnd(',');
                        strWIN = string.Format(" AND {0} IN('{1}')", strOtherName, strValues.Replace("'", "").Replace(",", "','"));
                    }

                }
            }
            catch (Exception)
            {
            }
            return strWIN;
        }

        /// <summary>
        /// 针对模糊查询
        /// </summary>
        /// <param name="strCondition">处理的字符串 可超过1000限制</param>
        /// <param name="strOtherName">数据库字段名称</param>
        /// <param name="arrSplit">字符类型数组</param>
        /// <returns></returns>
        public static string SplitQueryConditionUseLike(this string strCondition, string strOtherName, string[] arrSplit = null)
        {
            // A blank condition or field name returns a single space, not an empty string.
            if (string.IsNullOrEmpty(strCondition))
                return " ";

            if (string.IsNullOrEmpty(strOtherName))
                return " ";

            if (arrSplit == null)
                arrSplit = new string[] { " ", ",", "，" };


            string strWIN = "";
            try
            {
                strCondition = strCondition.Replace("'", "");
                // Each separator after the first is turned into arrSplit[0], so with the defaults
                // all commas become spaces and only the space pass does the splitting.
                foreach (string strItem in arrSplit.Skip(1))
                    strCondition = strCondition.Replace(strItem, arrSplit[0]);
                foreach (string strItem in arrSplit)
                {
                    // Runs of a separator collapse to one and edge separators are trimmed, so no
                    // empty LIKE '%%' term appears between or around values.
                    Regex regex = new Regex(strItem + "{2,}");
                    strCondition = regex.Replace(strCondition, strItem);

                    strCondition = strCondition.TrimStart(strItem.ToCharArray()).TrimEnd(strItem.ToCharArray());

                    // On field F, "a, b" ends as " AND (1=1 AND F LIKE '%a%' OR F LIKE '%b%')";
                    // since AND binds before OR, a row matching either value passes.
                    if (strCondition.Contains(strItem))
                        strCondition = strCondition.Replace(strItem, string.Format("%' OR {0} LIKE '%", strOtherName));
                }

                strWIN = string.Format(" AND (1=1 AND {0} LIKE '%{1}%')", strOtherName, strCondition);
            }
            catch (Exception)
            {
            }
            return strWIN;
        }
        /// <summary>
        /// 拼接WHERE查询语句 spec: IMEI精准匹配，其余模糊匹配 (适用于IN几百个值的时候不能用)
        /// </summary>
        /// <param name="filterStr"></param>
        /// <param name="filterField"></param>
        /// <param name="valueStr"></param>
        /// <returns></returns>
        public static string SplitJointWhereStr(string filterField, string valueStr, bool precise)
        {
            // true passes an empty length list, making every value exact; false passes {0}, so
            // only values whose trimmed length is 0 are exact and all others become LIKE terms.
            if (precise)
            { return SplitJointWhereStr(filterField, valueStr, new int[] { }); }
            else
            { return SplitJointWhereStr(filterField, valueStr, new int[1]); }
        }
        /// <summary>
        /// 拼接WHERE查询语句 spec: IMEI精准匹配，其余模糊匹配 (若arrPreciseLen是空的话，那么都是精准匹配)
        /// </summary>
        /// <param name="filterStr"></param>
        /// <param name="filterField"></param>
        /// <param name="valueStr"></param>
        /// <returns></returns>
        public static string SplitJointWhereStr(string filterField, string valueStr, params int[] arrPreciseLen)
        {
            try
            {
                if (filterField == null || valueStr == null)
                {
                    return "";
                }
                string strPreciseLen = "";
                if (arrPreciseLen != null && arrPreciseLen.Length > 0)
                {
                    // Lengths are wrapped in dots, e.g. {15,17} gives ".15.17.", so the IndexOf
                    // test below matches a whole length and 5 does not match inside 15.
                    strPreciseLen = "." + string.Join(".", arrPreciseLen) + ".";
                }

                string strWhere = "";
                List<string> lstWin = new List<string>();
                // Values are split on ASCII and full-width commas; quotes are removed and each
                // value is trimmed below.
                System.Text.RegularExpressions.MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(valueStr, @"[^\,，]+");   //排除符号
                if (mc != null)
                {
                    List<string> lstValue = new List<string>();
                    foreach (System.Text.RegularExpressions.Match item in mc)
                    {
                        string strValue = item.Value;
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            strValue = strValue.Replace("'", "").Trim();
                            // A value is exact when no lengths were given or its length is listed;
                            // any other value gets its own LIKE term.
                            if (string.IsNullOrEmpty(strPreciseLen) || strPreciseLen.IndexOf("." + strValue.Length + ".") >= 0)
                            {
                                lstValue.Add(strValue);
                            }
                            else
                            {
                                lstWin.Add(filterField + " LIKE '%" + strValue + "%'");
                            }
                            // Once 501 exact values have built up they are flushed as one IN list,
                            // so no list holds more than 501 items.
                            if (lstValue.Count > 500)
                            {
                                lstWin.Add(filterField + " IN ('" + string.Join("','", lstValue) + "')");
                                lstValue.Clear();
                            }
                        }
                    }
                    // Remaining exact values become an IN list, or "=" for a single value, placed
                    // after any LIKE terms.
                    if (lstValue.Count > 1)
                    {
                        lstWin.Add(filterField + " IN ('" + string.Join("','", lstValue) + "')");
                    }
                    else if (lstValue.Count > 0)
                    {
                        lstWin.Add(filterField + " = '" + lstValue[0] + "'");
                    }
                    lstValue.Clear();
                }
                // With field F, "123456789012345,ab" and length 15 give " AND (F LIKE '%ab%' OR F
                // = '123456789012345')"; no values give an empty string.
                if (lstWin != null && lstWin.Count > 1)
                {
                    strWhere = " AND (" + string.Join(" OR ", lstWin) + ")";
                }
                else if (lstWin != null && lstWin.Count > 0)
                {
                    strWhere = " AND " + lstWin[0];
                }

                lstWin.Clear();
                return strWhere;

            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
