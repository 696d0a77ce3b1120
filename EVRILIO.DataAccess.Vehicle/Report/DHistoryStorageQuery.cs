/*
 * Builds three Oracle reporting queries over vehicle storage records and runs them through
 * SqlQueryParser, with filters taken from a string-keyed parameter dictionary. Each public method
 * writes a fixed SELECT with a trailing WHERE 1 = 1, appends optional AND filters for the keys
 * that are present and non-empty, then adds grouping or ordering and executes. The private list
 * helper writes numbered entries back into the same dictionary, and the dictionary is then passed
 * to the query call. So the helper must run before execution, and callers will see those extra
 * keys afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// The class holds no fields, and each method creates its own SqlQueryParser. Calls are
    /// therefore independent and can happen in any order.
    /// </summary>
    public class DHistoryStorageQuery
    {   
        /// <summary>
        /// 将逗号分隔的取值列表以绑定参数方式追加为条件
        /// </summary>
        private static void AppendListCondition(SqlQueryParser query, IDictionary<string, string> dicParam, string key, string column)
        {
            // Splits on commas and cleans each piece in three passes: whitespace, then single
            // quotes, then whitespace again. For example, " ' X ' " becomes "' X '", then " X ",
            // then "X". Empty pieces are skipped, so the input "'A', B ,," yields only the values
            // A and B.
            string[] items = dicParam[key].Split(',');
            int count = 0;
            foreach (string item in items)
            {
                string value = item.Trim().Trim('\'').Trim();
                if (value.Length == 0)
                    continue;
                // Each name is prefixed with its source key and numbered from 0, such as
                // CAR_COLOR_ID_0 and CAR_COLOR_ID_1. This keeps values from different keys apart
                // in the shared dictionary. Writing the value back under that name is what lets
                // the bound parameter be resolved when the query runs.
                string name = key + "_" + count;
                dicParam[name] = value;
                // The first value opens a parenthesis after AND, and later values join with OR.
                // Two values give "AND (col = @key_0 OR col = @key_1)", so the alternatives do not
                // mix with the surrounding AND conditions.
                query.Sql(name, (count == 0 ? "   AND (" : " OR ") + column + " = @" + name, DbDataType.Char);
                count++;
            }
            // The closing parenthesis is added only if at least one value was emitted. An input
            // made only of commas or quotes therefore adds nothing, rather than leaving an
            // unmatched "AND (".
            if (count > 0)
                query.Sql(")");
        }
        /// <summary>
        /// 历史库存统计
        /// </summary>
        /// <param name="dicParam">参数列表 </param>
        /// <returns>库存统计数据</returns>
        public DataTable QueryHistoryStorage(IDictionary<string, string> dicParam)
        {
            //创建查询参数.
            SqlQueryParser query = new SqlQueryParser();

            // Despite its name, strWhere holds a select-list fragment and not a condition.
            string strWhere =  string.Empty;
        


            // Formats the day as YYYY-MM-DD text. The trailing comma is needed because the
            // fragment is spliced between B.CAR_CONFIG_CODE and the color column.
            strWhere = "TO_CHAR(A.DAILY_TIME,'YYYY-MM-DD') AS DAILY_TIME,";
          
            // Sums DAILY_NUM per brand, configuration, day and body color. Table E adds no
            // columns; its join only keeps rows whose interior color ID matches a row in
            // T_MDM_CAR_INCOLOR. WHERE 1 = 1 lets every optional filter below start with AND.
            query.Sql(@"SELECT A.CAR_BRAND_CODE,
                               B.CAR_BRAND_CN,                               
                               B.CAR_SERIES_CNCODE,
                               B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                               B.SMALL_CAR_TYPE_CODE,
                               B.CAR_CONFIG_CODE," + strWhere + @"                               
                               D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                               SUM(A.DAILY_NUM) AS NUM,
                               B.CAR_SERIES_ORDER_NO,
                                B.BASE_SERIES_ORDER_NO,
                                B.CAR_CONFIG_ORDER_NO
                          FROM T_VE_DAILY_STORAGE A, VE.V_VE_BASE_CARTYPECONFIG_MV B,
                               T_MDM_CAR_COLOR               D,
                               T_MDM_CAR_INCOLOR             E
                         WHERE 1 = 1
                           AND B.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                           AND A.CAR_COLOR_ID = D.CAR_COLOR_ID
                           AND A.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID
                        
                           AND B.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                           
                        ");

            // A filter is added only when the key exists and its value is non-empty, so an empty
            // string means no restriction. The brand list is turned into bound parameters by the
            // helper above.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"].ToString() != string.Empty)
                AppendListCondition(query, dicParam, "CAR_BRAND_CODE_LIST", "A.CAR_BRAND_CODE");
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && dicParam["CAR_CONFIG_ID"].ToString() != string.Empty)
            {
                // Unlike the list helper, this branch asks StringHelper.GetQueryConditionUseOr for
                // a condition text and appends it with no parameter name. No dictionary entries
                // are added for configuration IDs.
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "A.CAR_CONFIG_ID"));
            }
            // Body and interior color IDs go through the bound-parameter helper here. The stock
            // variant below builds its color conditions with StringHelper instead.
            if (dicParam.ContainsKey("CAR_COLOR_ID") && dicParam["CAR_COLOR_ID"].ToString() != string.Empty)
                AppendListCondition(query, dicParam, "CAR_COLOR_ID", "A.CAR_COLOR_ID");
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && dicParam["CAR_INCOLOR_ID"].ToString() != string.Empty)
                AppendListCondition(query, dicParam, "CAR_INCOLOR_ID", "A.CAR_INCOLOR_ID");
                
            
            // Warehouse IDs accept a comma-separated list. Each ID becomes its own numbered
            // parameter, combined with OR.
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && dicParam["CAR_STOCK_HOUSE_ID"].ToString() != string.Empty)
            {
                AppendListCondition(query, dicParam, "CAR_STOCK_HOUSE_ID", "A.CAR_STOCK_HOUSE_ID");
            }
           

            // The stored time is formatted as YYYYMMDD for this comparison. The caller must
            // therefore pass an eight-digit year-month-day string with no separators, which
            // differs from the YYYY-MM-DD form in the output column.
            if (dicParam.ContainsKey("DAILY_TIME") && dicParam["DAILY_TIME"].ToString() != string.Empty)
            {
                query.Sql("DAILY_TIME", "   AND TO_CHAR(A.DAILY_TIME,'YYYYMMDD') = @DAILY_TIME", DbDataType.Char);
            }


            // This is added without a ContainsKey check, unlike the filters above, so the
            // STOCK_TYPE parameter name is always given to the parser.
            query.Sql("STOCK_TYPE", "   AND A.STOCK_TYPE = @STOCK_TYPE", DbDataType.Char);


            // The GROUP BY list repeats every non-aggregated select expression, including the
            // color name/code concatenation. A column added to the SELECT must also be added here.
            // Rows are ordered by brand and then by the series and configuration order numbers.
            query.Sql(@" GROUP BY A.CAR_BRAND_CODE,
                                    B.CAR_BRAND_CN,
                                    B.CAR_SERIES_CNCODE,
                                    B.BASE_CAR_SERIES_CNCODE,
                                    B.SMALL_CAR_TYPE_CODE,
                                    B.CAR_CONFIG_CODE,
                                    DAILY_TIME,
                                    D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE,
                                    B.CAR_SERIES_ORDER_NO,
                                    B.BASE_SERIES_ORDER_NO,
                                    B.CAR_CONFIG_ORDER_NO
                         ORDER BY CAR_BRAND_CODE,
                                  B.CAR_SERIES_ORDER_NO,
                                  B.BASE_SERIES_ORDER_NO,
                                  B.CAR_CONFIG_ORDER_NO
                        ");
            // The dictionary passed here now also contains the numbered keys written by
            // AppendListCondition.
            return query.Query(dicParam);
        }

        /// <summary>
        /// Produces the same daily sum, but also splits it by A.CAR_HOUSE_NAME and reads color
        /// names from a combined configuration-and-color view rather than separate color tables.
        /// </summary>
        public DataTable QueryHistoryStorageWithStock(IDictionary<string, string> dicParam)
        {
            string strWhere = string.Empty ;

            //提取日
         
                strWhere = "TO_CHAR(A.DAILY_TIME,'YYYY-MM-DD') AS DAILY_TIME,";
          

             
            

              //创建查询参数.
            SqlQueryParser query = new SqlQueryParser();

            // The view row must match on configuration, body color, interior color and brand at
            // the same time. A storage row with any unmatched ID is dropped from the sum.
            query.Sql(@"SELECT A.CAR_BRAND_CODE,
                                B.CAR_BRAND_CN,
                                A.CAR_HOUSE_NAME,                 
                                B.CAR_SERIES_CNCODE,
                                B.BASE_SERIES_CNCODE,
                                B.SMALL_CAR_TYPE_CODE,
                                B.CAR_CONFIG_CODE,
                                " + strWhere + @"
                                B.CAR_COLOR_NAMECODE,
                                SUM(A.DAILY_NUM) as NUM
                        FROM T_VE_DAILY_STORAGE A, V_VE_BASE_CARTYPECONFIGCOLOR B
                        WHERE 1 = 1
                            AND B.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                            AND B.CAR_COLOR_ID = A.CAR_COLOR_ID
                            AND B.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID
                            
                            AND B.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                           
                        ");

            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"].ToString() != string.Empty)
                AppendListCondition(query, dicParam, "CAR_BRAND_CODE_LIST", "A.CAR_BRAND_CODE");
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && dicParam["CAR_CONFIG_ID"].ToString() != string.Empty)
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "A.CAR_CONFIG_ID"));
            }
            // Body and interior color filters here use StringHelper condition text, not numbered
            // bound parameters.
            if (dicParam.ContainsKey("CAR_COLOR_ID") && dicParam["CAR_COLOR_ID"].ToString() != string.Empty)
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "A.CAR_COLOR_ID"));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && dicParam["CAR_INCOLOR_ID"].ToString() != string.Empty)
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"], "A.CAR_INCOLOR_ID"));
            }
           
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && dicParam["CAR_STOCK_HOUSE_ID"].ToString() != string.Empty)
            {
                AppendListCondition(query, dicParam, "CAR_STOCK_HOUSE_ID", "A.CAR_STOCK_HOUSE_ID");
            }
            

            // As in the query above, the day filter expects the YYYYMMDD form.
            if (dicParam.ContainsKey("DAILY_TIME") && dicParam["DAILY_TIME"].ToString() != string.Empty)
            {
                query.Sql("DAILY_TIME", "   AND TO_CHAR(A.DAILY_TIME,'YYYYMMDD') = @DAILY_TIME", DbDataType.Char);
            }

            query.Sql("STOCK_TYPE", "   AND A.STOCK_TYPE = @STOCK_TYPE", DbDataType.Char);


            // Including A.CAR_HOUSE_NAME in the grouping yields one row per warehouse for each
            // configuration, day and color. The result is ordered by brand and warehouse name.
            query.Sql(@" GROUP BY A.CAR_BRAND_CODE,
                                  B.CAR_BRAND_CN,  
                                  A.CAR_HOUSE_NAME,       
                                  
                                  B.CAR_SERIES_CNCODE,
                                  B.BASE_SERIES_CNCODE,
                                  B.SMALL_CAR_TYPE_CODE,
                                  B.CAR_CONFIG_CODE,
                                  DAILY_TIME,
                                  B.CAR_COLOR_NAMECODE
                          ORDER BY CAR_BRAND_CODE,
                                   CAR_HOUSE_NAME
                        ");              
            return query.Query(dicParam);
        }

        /// <summary>
        /// 历史库存统计详细
        /// </summary>
        /// <param name="dicParam">参数列表 </param>
        /// <returns>库存统计统计详细</returns>
        public IDictionary<string, object> QueryHistoryDeatil(IDictionary<string, string> dicParam)
        {
            //创建查询参数.
            SqlQueryParser query = new SqlQueryParser();
            // Returns one row per vehicle record from T_VE_MONTH_STORAGE. The configuration view
            // BC is joined only to supply sort keys. Scalar subqueries look up the warehouse,
            // dealer, area, assigned dealer, assigned area and limit-reason names. NVL turns nulls
            // into defaults before DECODE, so a null quality state becomes 'A' and gets the normal
            // label. A null limit flag becomes '0' and gets the "no" label; any other value gets
            // "yes".
            query.Sql(@"SELECT D.CAR_BRAND_CODE, /*品牌编码*/
                                   D.CAR_BRAND_CN, /*品牌名称*/
                                   D.CAR_SERIES_ID, /*车系ID*/
                                   D.CAR_SERIES_CODE, /*车系编码*/
                                   D.CAR_SERIES_CN, /*车系中文名称*/
                                   D.CAR_SERIES_CN || '/' || D.CAR_SERIES_CODE AS CAR_SERIES_NAMECODE,
                                   D.BASE_SERIES_ID, /*基准车系ID*/
                                   D.BASE_SERIES_CODE, /*基准车系编码*/
                                   D.BASE_CAR_SERIES_CN, /*基准车系中文名称*/
                                   D.BASE_CAR_SERIES_CN || '/' || D.BASE_SERIES_CODE AS BASE_SERIES_NAMECODE,
                                   D.SMALL_CAR_TYPE_CN, /*车型小类中文名称*/
                                   D.CAR_CONFIG_ID, /*车型配置ID*/
                                   D.CAR_CONFIG_CODE, /*车型配置编码*/
                                   D.CAR_COLOR_ID, /*车身颜色ID*/
                                   D.CAR_COLOR_CODE, /*车身颜色编码*/
                                   D.CAR_COLOR_NAME, /*车身颜色名称*/
                                   D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                                   D.CAR_INCOLOR_ID, /*内饰颜色ID*/
                                   D.CAR_INCOLOR_CODE, /*内饰颜色编码*/
                                   D.CAR_INCOLOR_NAME, /*内饰颜色名称*/
                                   D.CAR_INCOLOR_NAME || '/' || D.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE,
                                   D.ENGINE_NO, /*发动机号*/
                                   D.VIN, /*VIN码*/
                                   D.ASSING_CODE, /*采购分配号*/
                                   D.OFFLINE_PER_DATE, /*下线预定日*/
                                   D.OFFLINE_DATE, /*下线日期*/
                                   D.CAR_STOCK_HOUSE_ID, /*整车仓库ID*/
                                   (SELECT HOUSE.CAR_HOUSE_NAME
                                      FROM T_VE_DB_CAR_STOCK_HOUSE HOUSE
                                     WHERE HOUSE.CAR_STOCK_HOUSE_ID = D.CAR_STOCK_HOUSE_ID) AS CAR_HOUSE_NAME,
                                   D.MOVE_STATE, /*流转状态*/
                                   F_DB_GETLOOKVALUE('VE0212', D.MOVE_STATE, '') MOVE_STATE_NAME, /*流转状态名*/
                                   D.ZC_CAR_STOCK_HOUSE_ID, /*转出仓库*/
                                   D.ZR_CAR_STOCK_HOUSE_ID, /*转入仓库*/
                                   D.DQ_CAR_STOCK_HOUSE_ID, /*当前仓库*/
                                   D.CAR_KEY_NO, /*钥匙号*/
                                   D.ZC_HOUSE_DATE, /*转出时间*/
                                   D.ZR_HOUSE_DATE, /*转入时间*/
                                   D.HOST_QUALITY_STATE, /*主机厂质量状态*/
                                   DECODE(NVL(D.HOST_QUALITY_STATE, 'A'), 'B', 'NG车辆', '正常车辆') HOST_QUALITY_STATE_NAME, /*主机厂质量状态名*/
                                   DECODE(NVL(D.PDI_LIMIT, '0'), 0, '否', '是') AS PDI_LIMIT_NAME, /*主机厂PDI限制*/
                                   D.OVER_STORE_LIMIT, /*主机厂超库存限制*/
                                   DECODE(NVL(D.OVER_STORE_LIMIT, '0'), 0, '否', '是') AS OVER_STORE_LIMIT_NAME,
                                   D.LOGISTICS_LIMIT, /*主机厂物流限制*/
                                   DECODE(NVL(D.LOGISTICS_LIMIT, '0'), 0, '否', '是') AS LOGISTICS_LIMIT_NAME,
                                   D.SHIFT_OUT_STOCK_LIMIT, /*主机厂转库限制*/
                                   DECODE(NVL(D.SHIFT_OUT_STOCK_LIMIT, '0'), 0, '否', '是') AS SHIFT_OUT_STOCK_LIMIT_NAME,
                                   D.LEASE_LIMIT, /*主机厂租借限制*/
                                   DECODE(NVL(D.LEASE_LIMIT, '0'), 0, '否', '是') AS LEASE_LIMIT_NAME,
                                   D.REMARK, /*备注*/
                                   D.DLR_ID, /*专营店ID*/
                                   (SELECT DLR.DLR_SHORT_NAME
                                      FROM T_MDM_ORG_DLR DLR
                                     WHERE DLR.DLR_ID = D.DLR_ID) AS DLR_SHORT_NAME,
                                   D.AREA_ID, /*地区ID*/
                                   (SELECT VB.AREA_NAME
                                      FROM CYVATRA.V_CYVATRA_VE_AREA_BRAND VB
                                     WHERE VB.AREA_ID = D.AREA_ID
                                       AND VB.CAR_BRAND_CODE = D.CAR_BRAND_CODE) AS AREA_NAME,
                                   (SELECT DLR.DLR_SHORT_NAME
                                      FROM T_MDM_ORG_DLR DLR
                                     WHERE DLR.DLR_ID = D.ASSGIN_DLR_ID) AS ASSGIN_DLR_NAME,
                                   ASSGIN_AREA_ID, /*分配地区ID*/
                                   (SELECT VB.AREA_NAME
                                      FROM CYVATRA.V_CYVATRA_VE_AREA_BRAND VB
                                     WHERE VB.AREA_ID = D.ASSGIN_AREA_ID
                                       AND VB.CAR_BRAND_CODE = D.CAR_BRAND_CODE) ASSGIN_AREA_NAME,
                                   D.STORGE_TYPE, /*库存类型*/
                                   D.DAILY_TIME, /*记录时间*/
                                   D.HOST_LIMIT_STATE, /*主机厂限制状态*/
                                   F_DB_GETLOOKVALUE('VE0213', NVL(D.HOST_LIMIT_STATE, '0'), '') HOST_LIMIT_STATE_NAME, /*主机厂限制状态名*/
                                   D.HOST_LIMITR_EASON_ID, /*主机厂限制原因ID*/
                                   (SELECT LE.LIMITR_EASON
                                      FROM T_VE_DB_LIMITR_EASON LE
                                     WHERE LE.LIMITR_EASON_ID = D.HOST_LIMITR_EASON_ID) LIMITR_EASON, /*主机厂限制原因*/
                                   DECODE(D.ETPT_CAR, 'ET/PT', 'ETPT车', '非ETPT车') ETPT_CAR_NAME, /*ETPT车名*/
                                   D.ETPT_CAR /*ETPT车*/
                          FROM T_VE_MONTH_STORAGE D,VE.V_VE_BASE_CARTYPECONFIG_MV BC WHERE 1=1 AND D.CAR_CONFIG_ID=BC.CAR_CONFIG_ID
                        ");

            // Filters here apply to the detail table's columns (D.*), with the same
            // present-and-non-empty rule used in the summary queries.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"].ToString() != string.Empty)
                AppendListCondition(query, dicParam, "CAR_BRAND_CODE_LIST", "D.CAR_BRAND_CODE");
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && dicParam["CAR_CONFIG_ID"].ToString() != string.Empty)
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "D.CAR_CONFIG_ID"));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && dicParam["CAR_COLOR_ID"].ToString() != string.Empty)
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "D.CAR_COLOR_ID"));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && dicParam["CAR_INCOLOR_ID"].ToString() != string.Empty)
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"], "D.CAR_INCOLOR_ID"));
            }
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && dicParam["CAR_STOCK_HOUSE_ID"].ToString() != string.Empty)
            {
                AppendListCondition(query, dicParam, "CAR_STOCK_HOUSE_ID", "D.CAR_STOCK_HOUSE_ID");
            }
            // Any non-empty VIN value enables a VIN filter.
            if (dicParam.ContainsKey("VIN") && dicParam["VIN"].ToString().Length > 0)
            {   
                // IndexOf returns -1 when there is no comma, and 0 when the comma comes first. So
                // "V1,V2" (index 2) becomes an exact-match list, while "V1" or ",V1" takes the
                // LIKE branch.
                if (dicParam["VIN"].ToString().IndexOf(",") > 0)
                {
                    AppendListCondition(query, dicParam, "VIN", "D.VIN");
                }
                else
                {
                    // A single VIN goes through query.Like with PercentSignStyle.BothSides, not an
                    // equality test.
                    query.Like("VIN", @"AND D.VIN LIKE @VIN/*VIN*/", PercentSignStyle.BothSides);
                }
            }

            if (dicParam.ContainsKey("QUERY_DATE_DETAIL") && dicParam["QUERY_DATE_DETAIL"].ToString() != string.Empty)
            {
                // The same parameter is bound twice to form a half-open range, from the start of
                // the given day up to the next day. For an eight-digit day value, any time within
                // that day matches, and the raw DAILY_TIME column is compared directly without
                // being formatted first.
                query.Sql("QUERY_DATE_DETAIL", " AND  D.DAILY_TIME>=TO_DATE(@QUERY_DATE_DETAIL,'YYYYMMDD')", DbDataType.Char);
                query.Sql("QUERY_DATE_DETAIL", " AND  D.DAILY_TIME <TO_DATE(@QUERY_DATE_DETAIL,'YYYYMMDD')+1", DbDataType.Char);
            }
            // The ordering uses order-number columns from BC, which is why the join with the
            // configuration view is needed.
            query.Sql(@" ORDER BY BC.CAR_BRAND_CODE,
                                  BC.CAR_SERIES_ORDER_NO,
                                  BC.BASE_SERIES_ORDER_NO,
                                  BC.SMALL_CAR_TYPE_ORDER_NO,
                                  BC.CAR_CONFIG_ORDER_NO");
           
            // Only the exact string "1" selects the unpaged result. A missing key, an empty value,
            // "0" or "true" all fall through to the paged query.
            bool IsAll = false;
            if (dicParam.ContainsKey("IS_ALL") && dicParam["IS_ALL"].ToString().Length > 0)
            {
                if (dicParam["IS_ALL"].ToString() == "1")
                {
                    IsAll = true;
                }
            }
            if (IsAll)
            {
                // The full DataTable is wrapped in a dictionary under StaticConstant.DT_RESULT, so
                // both branches return the same type as QueryPage.
                IDictionary<string, object> rs = new Dictionary<string, object>();
                rs[StaticConstant.DT_RESULT] = query.Query(dicParam);
                return rs;
            }
            else
            {
                // The paged branch hands the whole parameter dictionary to QueryPage, including
                // any numbered list keys added above.
                return query.QueryPage(dicParam);
            }
        }
    }
}
