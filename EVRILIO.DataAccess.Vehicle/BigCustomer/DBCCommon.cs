/*
 * Builds an SQL IN condition on a given column from a comma-separated, already formatted list of
 * dealer values, splitting long lists into several IN groups joined by OR.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EVRILIO.DataAccess.Vehicle.BigCustomer
{
    public class DBCCommon
    {
        /// <summary>
        /// 根据经销店范围拆分经销店查询字符串
        /// </summary>
        /// <param name="dlr">经销店范围</param>
        /// <param name="pre_token">字段前缀</param>
        /// <param name="groupsize">经销店分组大小</param>
        /// <returns>若经销店范围小于1000则返回 " AND {pre_token} IN {dlr}"
        /// 否则返回 " AND ({column_name} IN dlrs OR {column_name} IN dlrs OR {column_name} IN dlrs...)</returns>
        public string SplitDLRString(string dlr, string pre_token, int groupsize = 500)
        {
            StringBuilder str = new StringBuilder();
            // The switch depends on the string's character length, not on the number of values.
            // Values are copied verbatim, so any quoting must already be done.
            if (dlr.Length < 1000)
            {
                str.Append(" AND ");
                str.Append(pre_token);
                str.Append(" IN (");
                str.Append(dlr);
                str.Append(")");
            }
            else
            {
                string[] dlrs = dlr.Split(',');
                // Ceiling division: 1200 values with groupsize 500 give (1200+499)/500 = 3 groups,
                // covering indexes 0–499, 500–999 and 1000–1199. A groupsize of 0 divides by zero.
                long groups = (dlrs.Count() + groupsize - 1) / groupsize;
                str.Append(" AND (");

                for (int j = 0; j < groups; j++)
                {
                    str.Append(pre_token + " IN (");
                    int begin = j * groupsize;
                    int end = (j + 1) * groupsize > dlrs.Count() ? dlrs.Count() : (j + 1) * groupsize;
                    for (int i = begin; i < end; i++)
                    {
                        str.Append(dlrs[i] + ",");
                    }
                    str = str.Remove(str.Length - 1, 1);
                    str.Append(") OR ");
                }
                // Removes the final "OR " left by the loop before the outer parenthesis is closed.
                str = str.Remove(str.Length - 3, 3);
                str.Append(")");
            }
            return str.ToString();
        }
    }
}
