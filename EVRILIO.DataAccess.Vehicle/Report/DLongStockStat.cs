/*
 * Counts vehicles in dealer stock, grouped by vehicle type at a depth chosen by Show_Type. Store
 * rows are joined to car master data, the configuration/colour view and enabled stock houses, and
 * filtered by move state and online flag. Optional conditions narrow the rows by an offline-date
 * month window, dealer, brand, and comma-separated ID lists, which ToSqlInList turns into quoted
 * IN lists.
 */
using EVRILIO.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 在库车辆超期情况统计数据访问
    /// </summary>
    public class DLongStockStat
    {
        /// <summary>
        /// 在库车辆超期情况统计查询
        /// </summary>
        /// <param name="dicParam">查询条件</param>
        /// <returns>统计结果</returns>
        public DataTable QueryLongStockStat(IDictionary<string, string> dicParam)
        {
            SqlQueryParser cmd = new SqlQueryParser();

            string selectClause = string.Empty;
            string groupClause = string.Empty;

            // Show_Type is required; with a standard Dictionary, a missing key throws
            // KeyNotFoundException.
            string showType = dicParam["Show_Type"];

            // Each case sets a matching SELECT column list and GROUP BY list, so any column added
            // to one must be added to the other. "1" groups by brand and series, "2" adds base
            // series, and "3" adds small car type, each row counting A.CAR_ID.
            switch (showType)
            {
                case "1":
                    selectClause = @"SELECT B.CAR_BRAND_CN,
                               B.CAR_SERIES_CNCODE,
                               COUNT(A.CAR_ID) AS NUM";
                    groupClause = @"GROUP BY B.CAR_BRAND_CN,
                                  B.CAR_SERIES_CNCODE";
                    break;

                case "2":
                    selectClause = @"SELECT B.CAR_BRAND_CN,
                               B.CAR_SERIES_CNCODE,
                               B.BASE_SERIES_CNCODE,
                               COUNT(A.CAR_ID) AS NUM";
                    groupClause = @"GROUP BY B.CAR_BRAND_CN,
                                  B.CAR_SERIES_CNCODE,
                               B.BASE_SERIES_CNCODE";
                    break;
                case "3":
                    selectClause = @"SELECT B.CAR_BRAND_CN,
                               B.CAR_SERIES_CNCODE,
                               B.BASE_SERIES_CNCODE,
                               B.SMALL_CAR_TYPE_CN,
                               COUNT(A.CAR_ID) AS NUM";
                    groupClause = @"
                              GROUP BY B.CAR_BRAND_CN,
                                  B.CAR_SERIES_CNCODE,
                               B.BASE_SERIES_CNCODE,
                               B.SMALL_CAR_TYPE_CN";
                    break;
                default:
                    break;
            }

            cmd.Sql(selectClause);                                        
            cmd.Sql(@"
                          FROM T_MDM_DLR_CAR_STORE     A,
                               T_MDM_DLR_CAR           M,
                               V_VE_BASE_CARTYPECONFIGCOLOR            B,
                               T_VE_DB_CAR_STOCK_HOUSE SH
                         WHERE 1 = 1
                           AND M.CAR_ID = A.CAR_ID
                           AND M.VIN = A.VIN
                           AND B.CAR_BRAND_CODE = M.CAR_BRAND_CODE
                           AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                           AND B.CAR_COLOR_ID = M.CAR_COLOR_ID
                           AND B.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID                          
                           AND SH.CAR_STOCK_HOUSE_ID = A.CAR_STOCK_HOUSE_ID
                           AND SH.IS_ENABLE = '1'
                           AND A.MOVE_STATE = 'HS001'
                           AND A.IF_ONLINE = '0'
                        ");
            // Both bounds count months back from today. For example, BEGIN_MONTH 6 and END_MONTH 3
            // keep cars whose OFFLINE_DATE falls from six months ago up to, but not including,
            // three months ago, so BEGIN_MONTH must be the larger number.
            cmd.Sql("BEGIN_MONTH", @"   AND M.OFFLINE_DATE >= ADD_MONTHS(SYSDATE, - @BEGIN_MONTH)");
            cmd.Sql("END_MONTH", @"   AND M.OFFLINE_DATE < ADD_MONTHS(SYSDATE, - @END_MONTH)");
            // The one HOST value restricts both the stock rows and the stock house to the same
            // dealer.
            cmd.Sql("HOST", @"   AND A.DLR_ID = @HOST");
            cmd.Sql("HOST", @"   AND SH.DLR_ID = @HOST");
            cmd.Sql("CAR_BRAND_CODE", @"   AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE");

            // These lists are written into the SQL text as literals rather than bound as
            // parameters, so quoting depends entirely on ToSqlInList.
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                cmd.Sql(@"   AND B.CAR_CONFIG_ID IN (" + ToSqlInList(dicParam["CAR_CONFIG_ID_LIST"]) + ")");
            }

            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                cmd.Sql(@"   AND B.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_ID_LIST"]) + ")");
            }

            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                cmd.Sql(@"   AND B.CAR_INCOLOR_ID IN (" + ToSqlInList(dicParam["CAR_INCOLOR_ID_LIST"]) + ")");
            }

            // The grouping goes last because GROUP BY must follow every WHERE condition appended
            // above.
            cmd.Sql(groupClause);

            return cmd.Query(dicParam);
        }

        /// <summary>
        /// 将逗号分隔的ID列表转换为安全的SQL字符串常量列表
        /// </summary>
        /// <param name="idList">逗号分隔的ID列表</param>
        /// <returns>SQL IN 子句内容</returns>
        private static string ToSqlInList(string idList)
        {
            // Each comma-separated item is trimmed, loses one surrounding pair of single quotes,
            // has inner quotes doubled and is then re-quoted. For example, " a1, 'b2' ,c'3"
            // becomes 'a1','b2','c''3', and "a,,b" becomes 'a','','b'. An ID that contains a comma
            // cannot be expressed.
            List<string> items = new List<string>();
            foreach (string item in idList.Split(','))
            {
                string value = item.Trim();
                if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
                {
                    value = value.Substring(1, value.Length - 2);
                }
                items.Add("'" + value.Replace("'", "''") + "'");
            }
            return string.Join(",", items);
        }
    }
}
