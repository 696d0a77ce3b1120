/*
 * Turns a separated car-series rule string into a SQL condition fragment that starts with " and ",
 * for appending to a WHERE clause. The first element names a CarSeriesType and decides the shape
 * of the fragment. The remaining elements become quoted values joined with OR inside parentheses.
 */
using System;
using System.Linq;
using System.Text;
using EVRILIO.Tools.Enum;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common.SparePart
{
    /// <summary>
    /// 车系规则转换接口类
    /// 注：该类是根据MDS系统中的功能需求编写的
    /// </summary>
    public class CarSeriesSplit
    {
        /// <summary>
        /// 返回条件查询语句
        /// </summary>
        /// <param name="str">分组字符串</param>
        /// <param name="s">分割符</param>
        /// <param name="alias">数据库别名 若是空则使用:'' </param>
        /// <returns>列SQL 条件</returns>
        public static string Parse(string str, string s = ",", string alias = "")
        {
            // Each character of s is a separator on its own, so s = ",;" splits on both commas and
            // semicolons.
            string[] arr = str.Split(s.ToCharArray());
            if (!string.IsNullOrEmpty(alias.Trim()))
            {
                // A trimmed alias " t " becomes "t.", while an empty or blank alias leaves column
                // names unqualified.
                alias = alias.Trim() + ".";
            }
            // Enum.Parse throws ArgumentException when the first element is not a CarSeriesType
            // name.
            CarSeriesType type = (CarSeriesType)Enum.Parse(typeof(CarSeriesType), arr[0]);
            StringBuilder builder = new StringBuilder();
            switch (type)
            {
                // These two types emit a fixed flag test and ignore any elements after the first.
                case CarSeriesType.VehicleApply:
                    builder.AppendFormat(" and {0}PUB_SERIES_FLAG='99' ", alias);
                    break;
                case CarSeriesType.SalePart:
                    builder.AppendFormat(" and {0}PUB_SERIES_FLAG='88' ", alias);
                    break;
                default:
                    builder.Append(" and ( ");
                    for (int i = 1; i < arr.Length; i++)
                    {
                        // Doubling single quotes keeps a value such as O'K inside its SQL string
                        // literal.
                        string value = arr[i].Replace("'", "''");
                        switch (type)
                        {
                            case CarSeriesType.SerName:
                                builder.AppendFormat(
                                    "  {0}PUB_SERIES_FLAG='0' AND F_PA_CAR_SPEC_GROUP({0}Pub_Series_Code) LIKE '%@{1}@%' ",
                                    alias, value);
                                break;
                            case CarSeriesType.SerCode:
                                builder.AppendFormat("  {0}Pub_Series_Code='{1}'  ", alias, value);
                                break;
                            case CarSeriesType.SerCodeLeft:
                                builder.AppendFormat("  F_PA_CAR_SPEC_GROUP({0}Pub_Series_Code) LIKE '%@{1}@%' ",
                                                     alias, value);
                                break;
                        }
                        // For example, "SerCode,A1,B2" with alias "t" yields
                        // "t.Pub_Series_Code='A1' OR t.Pub_Series_Code='B2'" inside " and ( ... )
                        // ".
                        if (i < arr.Length - 1)
                        {
                            builder.Append(" OR ");
                        }
                    }
                    builder.Append(" ) ");
                    break;
            }
            return builder.ToString();
        }
    }
}
