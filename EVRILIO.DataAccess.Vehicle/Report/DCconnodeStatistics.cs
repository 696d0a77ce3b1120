/*
 * Builds Oracle SQL for a dealer quota report, runs it through SqlQueryParser and returns each
 * result as a DataTable. Each method starts from a fixed SELECT whose WHERE clause is already
 * open. It then adds optional filters read from the caller's dictionary, each one only when its
 * key holds a non-empty value. The detail query and the totals query share the same joins and the
 * same filters, so for one dictionary the totals sum exactly the rows the detail query returns.
 * ToQuotedInList turns comma-separated brand codes into a quoted SQL IN list.
 */
using EVRILIO.Tools;
using System;
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Holds no fields, and each method builds its own SqlQueryParser, so the methods can be called
    /// in any order and on the same dictionary.
    /// </summary>
    public class DCconnodeStatistics
    {
        /// <summary>
        ///车辆下拨额度统计表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QuerycconnodeStatistics(IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // Quota rows (A) join dealer and brand rows (N) on both dealer ID and brand code, and
            // join configuration rows (G) on config ID. A row appears only when all three have
            // IS_ENABLE '1'. NVL turns missing quantities into 0. CAR_CONFIG_CODE comes from a
            // correlated subquery and is null when no config row matches. The WHERE 1 = 1 lets
            // every later fragment start with AND.
            query.Sql(
                  @"SELECT N.AREA_NAME,
                                N.BIG_AREA_NAME,
                                N.SMALL_AREA_NAME,
                                N.PROVINCE_NAME,
                                N.CITY_NAME,
                                N.DLR_SHORT_NAME,
                                A.DLR_ID,
                                G.CAR_SERIES_CNCODE,
                                G.BASE_CAR_SERIES_CNCODE,
                                G.CAR_SERIES_CODE,
                                A.CAR_CONFIG_ID,
                                (SELECT T.CAR_CONFIG_CODE
                                    FROM T_MDM_VE_CAR_CONFIG T
                                    WHERE T.CAR_CONFIG_ID = A.CAR_CONFIG_ID) CAR_CONFIG_CODE,
                                NVL(A.WAIT_ASSIGN_QTY, 0) waitdistri,
                                NVL(A.ASSIGN_QUOTA, 0) quantum,
                                NVL(A.CAN_USE_SECTION, 0) CANUSERNUM,
                                NVL(A.REPLACE_CARTYPE_ASSIGN_QTY, 0) tcartypenum,
                                NVL(A.SOURCE_CARTYPE_ASSIGN_QTY, 0) ccartypenum,
                                A.SECTION,
                                A.IS_ENABLE
                            FROM T_VE_DB_ASSING_QUOTA      A,
                                V_CYVATRA_DLR_SALE_BRAND_INFO N,
                                V_VE_BASE_CARTYPECONFIG   G
                            WHERE 1 = 1
                            AND A.DLR_ID = N.DLR_ID
                            AND A.CAR_BRAND_CODE = N.CAR_SALE_BRAND_CODE
                            AND A.CAR_CONFIG_ID = G.CAR_CONFIG_ID
                            AND G.IS_ENABLE = '1'
                            AND N.IS_ENABLE = '1'
                            AND A.IS_ENABLE = '1'");
            // A null value and an empty value are both treated as "no brand filter". Any other
            // value is passed to ToQuotedInList to build the quoted IN list.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                query.Sql(@"   AND A.CAR_BRAND_CODE IN ( " + ToQuotedInList(dicParam["CAR_BRAND_CODE_LIST"]) + " )");
            }
            if (dicParam.ContainsKey("SECTION_LIST") && dicParam["SECTION_LIST"] != null && dicParam["SECTION_LIST"].ToString() != "")
            {
                // Sections are quoted inline rather than through ToQuotedInList. For example,
                // "1,2" becomes IN( '1','2' ), while "1, 2" becomes IN( '1',' 2' ) because only
                // the outer string is trimmed.
                query.Sql(@"AND A.SECTION IN( '" + dicParam["SECTION_LIST"].ToString().Trim().Replace("'", "''").Replace(",", "','") + "' )");
            }
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"] != null && dicParam["DLR_ID_LIST"].ToString() != "")
            {
                // Dealer IDs are not quoted here. StringHelper builds the whole condition on
                // A.DLR_ID, and the same call shape is used for config IDs below.
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), "A.DLR_ID", 600));
            }
            //配置代码
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && dicParam["CAR_CONFIG_ID_LIST"] != null && dicParam["CAR_CONFIG_ID_LIST"].ToString() != "")
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "A.CAR_CONFIG_ID", 600));
            }
            // The dictionary is handed to Query together with the SQL assembled above.
            return query.Query(dicParam, null);
        }

        /// <summary>
        /// 查询车型信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCarInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // Builds one display string per configuration by joining a fixed prefix, the base
            // series, the small car type and the config code with '|'. In Oracle, || treats a null
            // part as an empty string, so a missing part leaves two adjacent separators instead of
            // a null TNAME.
            query.Sql(@"  
    SELECT '第*节'||'|'||T.BASE_CAR_SERIES_CNCODE||'|'|| T.SMALL_CAR_TYPE_CN||'|'||T.CAR_CONFIG_CODE as TNAME,T.CAR_CONFIG_ID
          FROM V_VE_BASE_CARTYPECONFIG T    WHERE 1 = 1   ");
            //品牌
            if(dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // Unlike the other methods, this check uses string.IsNullOrEmpty, which accepts
                // and rejects the same values as the null-and-"" check used elsewhere.
                query.Sql(" AND T.CAR_BRAND_CODE IN ("+ ToQuotedInList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");
            }
            //配置代码
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"])) 
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(),"T.CAR_CONFIG_ID",600));
            }
            return query.Query(dicParam,null);
        }

        /// <summary>
        /// 查询DRL信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDRL_LIST(IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // Lists enabled dealers whose ORG_TYPE is '1', taken from a different view than the
            // one the quota queries join.
            query.Sql(@" 
                         SELECT N.AREA_NAME,
                                N.BIG_AREA_NAME,
                                N.SMALL_AREA_NAME,
                                N.PROVINCE_NAME,
                                N.CITY_NAME,
                                N.DLR_SHORT_NAME,
                                N.DLR_ID
                           FROM V_CYVATRA_DLR_ORG_VE N
                          WHERE N.IS_ENABLE = '1'
                               AND N.ORG_TYPE='1'
                        ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                // Filters on N.CAR_BRAND_CODE of the dealer view, whereas the quota queries filter
                // on A.CAR_BRAND_CODE.
                query.Sql(@"   AND N.CAR_BRAND_CODE IN ( " + ToQuotedInList(dicParam["CAR_BRAND_CODE_LIST"]) + " )");
            }
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"] != null && dicParam["DLR_ID_LIST"].ToString() != "")
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), "N.DLR_ID", 600));
            }
            return query.Query(dicParam, null);
        }

        /// <summary>
        /// 小计
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCconnodeStaticsCounts(IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // Returns the same columns as QuerycconnodeStatistics except IS_ENABLE. The six dealer
            // columns and DLR_ID hold a fixed label, and the quantities are summed across dealers.
            query.Sql(
                @" 
                        SELECT '合计' AREA_NAME,
                               '合计' BIG_AREA_NAME,
                               '合计' SMALL_AREA_NAME,
                               '合计' PROVINCE_NAME,
                               '合计' CITY_NAME,
                               '合计' DLR_SHORT_NAME,
                               '合计' DLR_ID,
                               G.CAR_SERIES_CNCODE,
                               G.BASE_CAR_SERIES_CNCODE,
                               G.CAR_SERIES_CODE,
                               A.CAR_CONFIG_ID,
                               (SELECT T.CAR_CONFIG_CODE
                                  FROM T_MDM_VE_CAR_CONFIG T
                                 WHERE T.CAR_CONFIG_ID = A.CAR_CONFIG_ID) CAR_CONFIG_CODE,
                               sum(NVL(A.WAIT_ASSIGN_QTY, 0)) waitdistri,
                               sum(NVL(A.ASSIGN_QUOTA, 0)) quantum,
                               sum(NVL(A.CAN_USE_SECTION, 0)) CANUSERNUM,
                               sum(NVL(A.REPLACE_CARTYPE_ASSIGN_QTY, 0)) tcartypenum,
                               sum(NVL(A.SOURCE_CARTYPE_ASSIGN_QTY, 0)) ccartypenum,
                               A.SECTION
                            FROM T_VE_DB_ASSING_QUOTA      A,
                                V_CYVATRA_DLR_SALE_BRAND_INFO N,
                                V_VE_BASE_CARTYPECONFIG   G
                            WHERE 1 = 1
                            AND A.DLR_ID = N.DLR_ID
                            AND A.CAR_BRAND_CODE = N.CAR_SALE_BRAND_CODE
                            AND A.CAR_CONFIG_ID = G.CAR_CONFIG_ID
                            AND G.IS_ENABLE = '1'
                            AND N.IS_ENABLE = '1'
                            AND A.IS_ENABLE = '1'");
            // These filters must stay identical to the detail query's filters, or the totals will
            // no longer match the detail rows.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                query.Sql(@"   AND A.CAR_BRAND_CODE IN ( " + ToQuotedInList(dicParam["CAR_BRAND_CODE_LIST"]) + " )");
            }
            if (dicParam.ContainsKey("SECTION_LIST") && dicParam["SECTION_LIST"] != null && dicParam["SECTION_LIST"].ToString() != "")
            {
                query.Sql(@"AND A.SECTION IN( '" + dicParam["SECTION_LIST"].ToString().Trim().Replace("'", "''").Replace(",", "','") + "' )");
            }
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"] != null && dicParam["DLR_ID_LIST"].ToString() != "")
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), "A.DLR_ID", 600));
            }
            //配置代码
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && dicParam["CAR_CONFIG_ID_LIST"] != null && dicParam["CAR_CONFIG_ID_LIST"].ToString() != "")
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "A.CAR_CONFIG_ID", 600));
            }
            // The GROUP BY is added last because WHERE conditions cannot follow it. Grouping is by
            // series, config and section, so each total covers one config in one section.
            query.Sql(@"group by G.CAR_SERIES_CNCODE,
                                  G.BASE_CAR_SERIES_CNCODE,
                                  G.CAR_SERIES_CODE,
                                  A.CAR_CONFIG_ID,
                                  A.SECTION");
            return query.Query(dicParam, null);
        }

        /// <summary>
        /// Splits on commas, trims each item, removes one pair of surrounding quotes if present,
        /// and then re-quotes the item. For example, "A, 'B',C'D" becomes 'A','B','C''D'. An empty
        /// input still yields a single item, ''.
        /// </summary>
        private static string ToQuotedInList(string list)
        {
            List<string> items = new List<string>();
            foreach (string part in list.Split(','))
            {
                string item = part.Trim();
                // A lone "'" has length 1, so it is not treated as quoted and ends up as ''''.
                if (item.Length >= 2 && item[0] == '\'' && item[item.Length - 1] == '\'')
                {
                    // Inside an already-quoted item, doubled quotes are collapsed first so the
                    // next line can double them again without producing four quotes.
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                // Every single quote in the item is doubled, so the value is always closed by its
                // own outer quotes.
                items.Add("'" + item.Replace("'", "''") + "'");
            }
            return string.Join(",", items);
        }
    }
}
