/*
 * Builds Oracle SQL text for vehicle return reconciliation, area lookup and colour statistics
 * reports, and returns each result as a DataTable. Each public method creates its own
 * SqlQueryParser, appends a fixed SELECT, then appends filter fragments chosen from the dicParam
 * entries, and finally hands the same dictionary to Query, so no state is shared between calls.
 * Date bounds are spliced into the text as quoted literals after EscapeLiteral doubles their
 * quotes. ID lists go either through @-named fragments or through StringHelper. Several methods
 * index DATE_TYPE or FLAG without a ContainsKey check, so callers must supply those keys.
 */
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Has no fields, so the methods are independent of each other and can be called in any order
    /// on one instance.
    /// </summary>
    public class DCarConfigReturnSummarize
    {
        #region  车型退订对账报表


        /// <summary>
        /// 车型退订对账
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns>车型退订数据</returns>
        public DataTable QueryCarConfigReturnSummarize(IDictionary<string, string> dicParam)
        {
            // The Sql calls below are appended in order and form the statement text, so every
            // WHERE filter must be added before the GROUP BY and UNION fragment that follows it.
            SqlQueryParser sqlQuery = new SqlQueryParser();

            //在订单的基础上对预约退订做对账         不限订单车证是否上交
            //订单
            sqlQuery.Sql(@"SELECT B.DLR_ID, C.CAR_CONFIG_ID,  COUNT(C.LINK_ORDER_ID) AS COUNT
                           FROM T_VE_BU_SALE_ORDER B  
                           INNER JOIN T_VE_BU_SALE_ORDER_D C ON B.SALE_ORDER_ID = C.SALE_ORDER_ID AND C.SALE_ORDER_STATE = 'Z'
                           INNER JOIN T_VE_BU_BILL_CHANGE D ON D.AFTER_STATUS = 'P' AND D.BILL_TYPE IN ('1', '2') AND B.DLR_ID = D.DLR_ID AND D.BILL_ID = B.SALE_ORDER_ID
                           INNER JOIN T_VE_BU_SALE_RETURN_ORDER E ON  E.SALE_ORDER_REASON  = '3' AND E.SALE_ORDER_D_ID = C.SALE_ORDER_D_ID
                           INNER JOIN V_VE_PRODUCE P ON P.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                                                     AND P.CAR_COLOR_ID = C.CAR_COLOR_ID
                                                     AND P.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                           INNER JOIN T_MDM_VE_CAR_CONFIG CONFIG ON CONFIG.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                           WHERE B.SALE_TYPE_ID IN ('1', '2') 
                        ");

            // DATE_TYPE is read directly and compared with Equals, so a missing key or a null
            // value throws. "1" bounds the first branch by D.CREATED_DATE from the bill change
            // join; any other value bounds it by the order header's LAST_UPDATED_DATE.
            if (dicParam["DATE_TYPE"].Equals("1"))//按车商关闭订单时间查询
            {
                // This method reads START_DATE and END_DATE, while the other reconciliation
                // methods read DATE_START and END_DATE.
                if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"]))
                {
                    // The value is expected in yyyy-MM-dd form; " 00:00:00" is appended so the
                    // bound starts at the beginning of that day, e.g. a value shaped YYYY-MM-DD
                    // becomes 'YYYY-MM-DD 00:00:00'.
                    sqlQuery.Sql(string.Format("   AND D.CREATED_DATE >= TO_DATE('{0}" + " 00:00:00', 'yyyy-MM-dd hh24:mi:ss')", EscapeLiteral(dicParam["START_DATE"])));
                }
                if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
                {
                    // " 23:59:59" is appended so that the whole end day is included rather than
                    // only its first second.
                    sqlQuery.Sql(string.Format("   AND D.CREATED_DATE <= TO_DATE('{0}" + " 23:59:59', 'yyyy-MM-dd hh24:mi:ss')", EscapeLiteral(dicParam["END_DATE"])));
                }
            }
            else
            {
                if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"]))
                {
                    // Same bounds as above, applied to the order header instead of the bill change
                    // row.
                    sqlQuery.Sql(string.Format("   AND B.LAST_UPDATED_DATE >= TO_DATE('{0}" + " 00:00:00', 'yyyy-MM-dd hh24:mi:ss')", EscapeLiteral(dicParam["START_DATE"])));
                }
                if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
                {
                    sqlQuery.Sql(string.Format("   AND B.LAST_UPDATED_DATE <= TO_DATE('{0}" + " 23:59:59', 'yyyy-MM-dd hh24:mi:ss')", EscapeLiteral(dicParam["END_DATE"])));
                }
            }

            // The first argument names the dicParam key, and the fragment holds a matching @
            // placeholder; dicParam is passed to Query at the end, where these placeholders are
            // resolved from it.
            sqlQuery.Sql("CAR_CONFIG_ID", @"   AND C.CAR_CONFIG_ID IN ( @CAR_CONFIG_ID )");
            sqlQuery.Sql("CAR_COLOR_ID", @"   AND C.CAR_COLOR_ID IN (@CAR_COLOR_ID)");
            sqlQuery.Sql("CAR_INCOLOR_ID", @"   AND C.CAR_INCOLOR_ID IN (@CAR_INCOLOR_ID)");
            //配置状态     测试订单需要显示    [0:车商订单;1:测试订单]
            if (dicParam["FLAG"] != "1")
            {
                // Any FLAG value other than "1", including null, restricts configurations to
                // supply status SP or TP. A missing FLAG key throws because the indexer is used
                // directly.
                sqlQuery.Sql(@"   AND CONFIG.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            // In this branch C is the sale order detail table; the same alias means a different
            // table in the second branch.
            sqlQuery.Sql(@"               AND C.IS_ENABLE = '1'");
            // Ends the first branch, which counts order detail rows per dealer and configuration.
            // The second branch counts distinct return ids per dealer and configuration from the
            // return table. UNION drops rows that are identical in both branches, and the count
            // column takes the first branch's name, COUNT, not QTY.
            sqlQuery.Sql(@"               GROUP BY B.DLR_ID, C.CAR_CONFIG_ID
                           UNION
                           SELECT  TMP.DLR_ID, TMP.CAR_CONFIG_ID, COUNT(TMP.SALE_ORDER_RETRUN_ID) AS QTY      
                           FROM (SELECT DISTINCT A.ORDER_DLR_ID DLR_ID, A.CAR_CONFIG_ID,  A.SALE_ORDER_RETRUN_ID
                           FROM T_VE_BU_SALE_RETURN_ORDER A 
                           INNER JOIN T_VE_BU_SALE_ORDER_D E ON E.SALE_ORDER_D_ID = A.SALE_ORDER_D_ID 
                           INNER JOIN T_VE_DB_CAR_R B ON B.CAR_ID = E.CAR_ID
                           INNER JOIN T_MDM_DLR_CAR C ON C.CAR_ID = E.CAR_ID
                           INNER JOIN T_VE_DB_VE_ORG_CAR_CONFIG D ON D.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                           INNER JOIN T_MDM_VE_CAR_CONFIG CONFIG ON CONFIG.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                           INNER JOIN V_VE_PRODUCE P ON P.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                                                     AND P.CAR_COLOR_ID = A.CAR_COLOR_ID
                                                     AND P.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID
                           WHERE B.CHANGE_TYPE_ID= 'RET'
                           AND A.ORDER_DLR_ID = '1'
                           AND A.RETURN_STATE = '3'
                        ");

            // These filters repeat the ID filters for the second branch on alias A, because each
            // UNION branch has its own WHERE clause.
            sqlQuery.Sql("CAR_CONFIG_ID", @"   AND A.CAR_CONFIG_ID IN ( @CAR_CONFIG_ID )");
            sqlQuery.Sql("CAR_COLOR_ID", @"   AND A.CAR_COLOR_ID IN (@CAR_COLOR_ID)");
            sqlQuery.Sql("CAR_INCOLOR_ID", @"   AND A.CAR_INCOLOR_ID IN (@CAR_INCOLOR_ID)");

            // The second branch is date-filtered only when DATE_TYPE is not "1", and then by the
            // return row's LAST_UPDATED_DATE. With DATE_TYPE "1", the second branch has no date
            // bound at all.
            if (!dicParam["DATE_TYPE"].Equals("1"))//按退订或特殊退订通过时间查询
            {
                if (dicParam.ContainsKey("START_DATE") && !string.IsNullOrEmpty(dicParam["START_DATE"]))
                {
                    sqlQuery.Sql(string.Format("   AND A.LAST_UPDATED_DATE >= TO_DATE('{0}" + " 00:00:00', 'yyyy-MM-dd hh24:mi:ss')", EscapeLiteral(dicParam["START_DATE"])));
                }
                if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
                {
                    sqlQuery.Sql(string.Format("   AND A.LAST_UPDATED_DATE <= TO_DATE('{0}" + " 23:59:59', 'yyyy-MM-dd hh24:mi:ss')", EscapeLiteral(dicParam["END_DATE"])));
                }
            }

            //配置状态     测试订单需要显示    [0:车商订单;1:测试订单]
            if (dicParam["FLAG"] != "1")
            {
                // In this branch CONFIG is joined on A.CAR_CONFIG_ID, so the supply status test
                // applies to the return row's configuration.
                sqlQuery.Sql(@"   AND CONFIG.SUPPLY_STATUS IN ('SP', 'TP')");
            }

            // Here C is T_MDM_DLR_CAR, joined through the order detail's CAR_ID, so this tests
            // that car record rather than the order detail.
            sqlQuery.Sql(@"               AND C.IS_ENABLE = '1'");
            // Closes the inline view. Its DISTINCT makes each return id count once per dealer and
            // configuration even when joins such as T_VE_DB_CAR_R yield several rows for one car.
            sqlQuery.Sql(@" ) TMP GROUP BY TMP.CAR_CONFIG_ID, TMP.DLR_ID");

            // The same dictionary feeds the @ placeholders that were added to both branches.
            return sqlQuery.Query(dicParam);
        }
        #endregion

        #region 退选对账统计

        /// <summary> 退选对账统计1
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDeSubscription1(IDictionary<string, string> dicParam)
        {
            // Follows the same two-branch shape as QueryCarConfigReturnSummarize, with these
            // differences: the first branch takes only order details with ABNORMAL_TYPE '1' and
            // ABNORMAL_STATE '11' plus enabled type '1' return rows, joins V_VE_PRODUCE on the
            // dealer as well, and every row also carries the colour name code.
            SqlQueryParser sqlQuery = new SqlQueryParser();

            //在订单的基础上对预约退订做对账         不限订单车证是否上交
            //订单
            sqlQuery.Sql(@"SELECT B.DLR_ID, C.CAR_CONFIG_ID, P.CAR_COLOR_NAMECODE, COUNT(C.SALE_ORDER_D_ID) AS COUNT
                             FROM T_VE_BU_SALE_ORDER B
                             INNER JOIN T_VE_BU_SALE_ORDER_D C ON B.SALE_ORDER_ID = C.SALE_ORDER_ID
                                                            AND  C.ABNORMAL_TYPE='1' AND C.ABNORMAL_STATE='11'
                                
                             INNER JOIN T_VE_BU_SALE_RETURN_ORDER D  ON C.SALE_ORDER_D_ID=D.SALE_ORDER_D_ID
                             AND D.SALE_ORDER_D_ID=C.SALE_ORDER_D_ID
                             AND D.IS_ENABLE='1'
                             AND D.SALE_ORDER_TYPE='1'                             
                             INNER JOIN V_VE_PRODUCE P ON P.CAR_CONFIG_ID = C.CAR_CONFIG_ID 
                                                    AND P.CAR_COLOR_ID = C.CAR_COLOR_ID
                                                     AND P.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                                                     AND B.DLR_ID=P.DLR_ID
                             INNER JOIN T_MDM_VE_CAR_CONFIG CONFIG ON CONFIG.CAR_CONFIG_ID =
                                                                      C.CAR_CONFIG_ID
                             WHERE B.SALE_TYPE_ID IN ('1', '2')
                        ");

            // DATE_TYPE is read unguarded here too, so both DATE_TYPE and FLAG must be present.
            if (dicParam["DATE_TYPE"].Equals("1"))//按车商关闭订单时间查询
            {
                if (dicParam.ContainsKey("DATE_START") && !string.IsNullOrEmpty(dicParam["DATE_START"]))
                {
                    // The mask is yyyyMMdd, so DATE_START must be eight digits with no separators,
                    // e.g. YYYYMMDD followed by " 00:00:00"; this differs from the dashed form
                    // that QueryCarConfigReturnSummarize expects.
                    sqlQuery.Sql(string.Format("   AND D.CREATED_DATE >= TO_DATE('{0}" + " 00:00:00', 'yyyyMMdd hh24:mi:ss')", EscapeLiteral(dicParam["DATE_START"])));
                }
                if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
                {
                    // Appending 23:59:59 keeps the whole end day inside the range.
                    sqlQuery.Sql(string.Format("   AND D.CREATED_DATE <= TO_DATE('{0}" + " 23:59:59', 'yyyyMMdd hh24:mi:ss')", EscapeLiteral(dicParam["END_DATE"])));
                }
            }
            else
            {
                if (dicParam.ContainsKey("DATE_START") && !string.IsNullOrEmpty(dicParam["DATE_START"]))
                {
                    // With any DATE_TYPE other than "1", the order header's LAST_UPDATED_DATE is
                    // filtered instead of the return row's CREATED_DATE.
                    sqlQuery.Sql(string.Format("   AND B.LAST_UPDATED_DATE >= TO_DATE('{0}" + " 00:00:00', 'yyyyMMdd hh24:mi:ss')", EscapeLiteral(dicParam["DATE_START"])));
                }
                if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
                {
                    sqlQuery.Sql(string.Format("   AND B.LAST_UPDATED_DATE <= TO_DATE('{0}" + " 23:59:59', 'yyyyMMdd hh24:mi:ss')", EscapeLiteral(dicParam["END_DATE"])));
                }
            }

            // These ID filters narrow only the first branch; the second branch gets its own copies
            // after the UNION.
            sqlQuery.Sql("CAR_CONFIG_ID", @"   AND C.CAR_CONFIG_ID IN ( @CAR_CONFIG_ID )");
            sqlQuery.Sql("CAR_COLOR_ID", @"   AND C.CAR_COLOR_ID IN (@CAR_COLOR_ID)");
            sqlQuery.Sql("CAR_INCOLOR_ID", @"   AND C.CAR_INCOLOR_ID IN (@CAR_INCOLOR_ID)");
            //配置状态     测试订单需要显示    [0:车商订单;1:测试订单]
            if (dicParam["FLAG"] != "1")
            {
                // Any FLAG other than "1", including null, limits this branch to SP and TP
                // configurations.
                sqlQuery.Sql(@"   AND CONFIG.SUPPLY_STATUS IN ('SP', 'TP')");
            }
            sqlQuery.Sql(@"               AND C.IS_ENABLE = '1'");
            // The colour name code is part of the grouping, so one dealer and configuration pair
            // can give several rows, one per colour name code, in each branch.
            sqlQuery.Sql(@"               GROUP BY B.DLR_ID, C.CAR_CONFIG_ID, P.CAR_COLOR_NAMECODE
                           UNION
                           SELECT  TMP.DLR_ID, TMP.CAR_CONFIG_ID, TMP.CAR_COLOR_NAMECODE, COUNT(TMP.SALE_ORDER_RETRUN_ID) AS QTY      
                           FROM (SELECT DISTINCT A.ORDER_DLR_ID DLR_ID, A.CAR_CONFIG_ID, P.CAR_COLOR_NAMECODE, A.SALE_ORDER_RETRUN_ID
                           FROM T_VE_BU_SALE_RETURN_ORDER A 
                           INNER JOIN T_VE_BU_SALE_ORDER_D E ON E.SALE_ORDER_D_ID = A.SALE_ORDER_D_ID 
                           INNER JOIN T_VE_DB_CAR_R B ON B.CAR_ID = E.CAR_ID
                           INNER JOIN T_MDM_DLR_CAR C ON C.CAR_ID = E.CAR_ID
                           INNER JOIN T_VE_DB_VE_ORG_CAR_CONFIG D ON D.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                           INNER JOIN T_MDM_VE_CAR_CONFIG CONFIG ON CONFIG.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                           INNER JOIN V_VE_PRODUCE P ON P.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                                                     AND P.CAR_COLOR_ID = A.CAR_COLOR_ID
                                                     AND P.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID
                           WHERE B.CHANGE_TYPE_ID= 'RET'
                           AND A.ORDER_DLR_ID = '1'
                           AND A.RETURN_STATE = '3'
                        ");

            // Applies the ID filters to the return rows of the second branch.
            sqlQuery.Sql("CAR_CONFIG_ID", @"   AND A.CAR_CONFIG_ID IN ( @CAR_CONFIG_ID )");
            sqlQuery.Sql("CAR_COLOR_ID", @"   AND A.CAR_COLOR_ID IN (@CAR_COLOR_ID)");
            sqlQuery.Sql("CAR_INCOLOR_ID", @"   AND A.CAR_INCOLOR_ID IN (@CAR_INCOLOR_ID)");

            // As in the first method, the second branch is bounded by date only when DATE_TYPE is
            // not "1".
            if (!dicParam["DATE_TYPE"].Equals("1"))//按退订或特殊退订通过时间查询
            {
                if (dicParam.ContainsKey("DATE_START") && !string.IsNullOrEmpty(dicParam["DATE_START"]))
                {
                    sqlQuery.Sql(string.Format("   AND A.LAST_UPDATED_DATE >= TO_DATE('{0}" + " 00:00:00', 'yyyyMMdd hh24:mi:ss')", EscapeLiteral(dicParam["DATE_START"])));
                }
                if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
                {
                    sqlQuery.Sql(string.Format("   AND A.LAST_UPDATED_DATE <= TO_DATE('{0}" + " 23:59:59', 'yyyyMMdd hh24:mi:ss')", EscapeLiteral(dicParam["END_DATE"])));
                }
            }
            //配置状态     测试订单需要显示    [0:车商订单;1:测试订单]
            if (dicParam["FLAG"] != "1")
            {
                // Tests the configuration that the return row points to.
                sqlQuery.Sql(@"   AND CONFIG.SUPPLY_STATUS IN ('SP', 'TP')");
            }

            // C is the dealer car table in this branch.
            sqlQuery.Sql(@"               AND C.IS_ENABLE = '1'");
            // Counting distinct return ids from the inline view keeps duplicate join rows from
            // inflating QTY.
            sqlQuery.Sql(@" ) TMP GROUP BY TMP.CAR_CONFIG_ID, TMP.DLR_ID, TMP.CAR_COLOR_NAMECODE");

            // Both branches' placeholders are resolved from dicParam here.
            return sqlQuery.Query(dicParam);
        }


        /// <summary> 车型明细
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDeSubscription_CarType(IDictionary<string, string> dicParam)
        {
            // Unlike the two reconciliation methods above, this query has no dealer column and no
            // UNION. It totals the first-branch order details across dealers, grouped by
            // configuration and its product description fields.
            SqlQueryParser sqlQuery = new SqlQueryParser();

            sqlQuery.Sql(@"SELECT C.CAR_CONFIG_ID,
                               P.CAR_COLOR_NAMECODE,
                               P.CAR_BRAND_CN,
                               P.CAR_SERIES_CODE,
                               P.BASE_SERIES_CODE,
                               P.SMALL_CAR_TYPE_CODE,
                               P.CAR_CONFIG_CODE,
                               COUNT(C.SALE_ORDER_D_ID) AS COUNT
                          FROM T_VE_BU_SALE_ORDER B
                         INNER JOIN T_VE_BU_SALE_ORDER_D C ON B.SALE_ORDER_ID = C.SALE_ORDER_ID
                                                          AND C.ABNORMAL_TYPE = '1'
                                                          AND C.ABNORMAL_STATE = '11'

                         INNER JOIN T_VE_BU_SALE_RETURN_ORDER D ON C.SALE_ORDER_D_ID =
                                                                   D.SALE_ORDER_D_ID
                                                               AND D.SALE_ORDER_D_ID =
                                                                   C.SALE_ORDER_D_ID
                                                               AND D.IS_ENABLE = '1'
                                                               AND D.SALE_ORDER_TYPE = '1'
                         INNER JOIN V_VE_PRODUCE P ON P.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                                                  AND P.CAR_COLOR_ID = C.CAR_COLOR_ID
                                                  AND P.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                                                  AND B.DLR_ID = P.DLR_ID
                         INNER JOIN T_MDM_VE_CAR_CONFIG CONFIG ON CONFIG.CAR_CONFIG_ID =
                                                                  C.CAR_CONFIG_ID
                         WHERE B.SALE_TYPE_ID IN ('1', '2')
                        ");

            // DATE_TYPE and FLAG are indexed directly, so both must be present in dicParam.
            if (dicParam["DATE_TYPE"].Equals("1"))//按车商关闭订单时间查询
            {
                if (dicParam.ContainsKey("DATE_START") && !string.IsNullOrEmpty(dicParam["DATE_START"]))
                {
                    // DATE_START is expected as eight digits (yyyyMMdd) and is widened to the
                    // start of that day.
                    sqlQuery.Sql(string.Format("   AND D.CREATED_DATE >= TO_DATE('{0}" + " 00:00:00', 'yyyyMMdd hh24:mi:ss')", EscapeLiteral(dicParam["DATE_START"])));
                }
                if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
                {
                    // The end bound is widened to the last second of END_DATE.
                    sqlQuery.Sql(string.Format("   AND D.CREATED_DATE <= TO_DATE('{0}" + " 23:59:59', 'yyyyMMdd hh24:mi:ss')", EscapeLiteral(dicParam["END_DATE"])));
                }
            }
            else
            {
                if (dicParam.ContainsKey("DATE_START") && !string.IsNullOrEmpty(dicParam["DATE_START"]))
                {
                    // Any DATE_TYPE other than "1" bounds the order header's LAST_UPDATED_DATE.
                    sqlQuery.Sql(string.Format("   AND B.LAST_UPDATED_DATE >= TO_DATE('{0}" + " 00:00:00', 'yyyyMMdd hh24:mi:ss')", EscapeLiteral(dicParam["DATE_START"])));
                }
                if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
                {
                    sqlQuery.Sql(string.Format("   AND B.LAST_UPDATED_DATE <= TO_DATE('{0}" + " 23:59:59', 'yyyyMMdd hh24:mi:ss')", EscapeLiteral(dicParam["END_DATE"])));
                }
            }
            // The brand filter is added only for a non-empty value; its placeholder is filled from
            // dicParam at Query time.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sqlQuery.Sql("CAR_BRAND_CODE", @"             AND   P.CAR_BRAND_CODE=@CAR_BRAND_CODE             ");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                // ID lists here do not use @ placeholders. The raw value, the column name and the
                // number 600 go to StringHelper.GetQueryConditionUseOr, and its returned fragment
                // is appended unchanged.
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "C.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "C.CAR_COLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"], "C.CAR_INCOLOR_ID", 600));
            }

            //配置状态     测试订单需要显示    [0:车商订单;1:测试订单]
            if (dicParam["FLAG"] != "1")
            {
                // Any FLAG other than "1" keeps only SP and TP configurations.
                sqlQuery.Sql(@"   AND CONFIG.SUPPLY_STATUS IN ('SP', 'TP')");
            }

            sqlQuery.Sql(@"               AND C.IS_ENABLE = '1'");
            // Lists every non-aggregated column of the SELECT, so a column added to the SELECT
            // must also be added here or the statement fails.
            sqlQuery.Sql(@"               GROUP BY C.CAR_CONFIG_ID,
          P.CAR_COLOR_NAMECODE,
          P.CAR_BRAND_CN,
          P.CAR_SERIES_CODE,
          P.BASE_SERIES_CODE,
          P.SMALL_CAR_TYPE_CODE,
          P.CAR_CONFIG_CODE");

            // Only the CAR_BRAND_CODE placeholder is resolved from dicParam; the ID conditions are
            // already inline text.
            return sqlQuery.Query(dicParam);
        }



        /// <summary> 查询区域、省份、城市
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAreaProvinceDLR(IDictionary<string, string> dicParam)
        {
            // Returns dealer rows with their zone, big area, province and company name, optionally
            // narrowed to given dealer ids.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Uses Oracle's (+) outer-join notation. A dealer links to its small area by both area
            // id and brand code, then to the big area and zone, and separately to its city and
            // that city's province.
            sqlQuery.Sql(@"SELECT OB.BIG_AREA_ID, OZ.AREA_NAME, OP.PROVINCE_ID, OP.PROVINCE_NAME,OD.DLR_ID, OD.COMP_NAME
                        FROM   T_MDM_ORG_ZONE  OZ,
                               T_MDM_ORG_BIG_AREA   OB,
                               T_MDM_ORG_SMALL_AREA OS,
                               T_MDM_ORG_PROVINCE   OP,
                               T_MDM_ORG_CITY       OC,
                               T_MDM_ORG_DLR        OD
                         WHERE OZ.AREA_ID(+) = OB.AREA_ID
                           AND OB.BIG_AREA_ID(+) = OS.BIG_AREA_ID
                           AND ((OS.SMALL_AREA_ID(+) = OD.SMALL_AREA_ID)AND (OS.CAR_BRAND_CODE(+)=OD.CAR_BRAND_CODE))
                           AND OP.PROVINCE_ID(+) = OC.PROVINCE_ID
                           AND OC.CITY_ID(+) = OD.CITY_ID
                        ");

            // Added only in connection with the DLR_ID key, whose value fills the IN list at Query
            // time.
            sqlQuery.Sql("DLR_ID", @"   AND OD.DLR_ID IN (@DLR_ID)");

            // These tests have no (+), so a dealer whose province or big area is missing gets null
            // columns that fail them and is left out. A disabled province is kept only if it was
            // updated on or after the fixed cutoff date.
            sqlQuery.Sql(@"   AND (OP.IS_ENABLE = '1' OR (OP.IS_ENABLE = '0' AND OP.LAST_UPDATED_DATE >= TO_DATE('20050630', 'YYYYMMDD')))
                           AND OB.IS_ENABLE = '1'");
            return sqlQuery.Query(dicParam);
        }
        #endregion

        #region 颜色统计
        /// <summary>
        /// 查询不同销售颜色.不同采购颜色可配置
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>

        public DataTable QueryTypeCountOfColor(IDictionary<string, string> dicParam)
        {
            // Joins configuration colours to purchase order details and production data to count
            // rows per configuration, colour and series.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // COUNT counts joined rows per group, so every matching purchase order line and
            // production row adds one; DISTINCT has no extra effect because GROUP BY already makes
            // the rows unique.
            sqlQuery.Sql(@"SELECT
                        DISTINCT
                        P.CAR_SERIES_ID,
                        P.CAR_SERIES_CNCODE,
                        B.CAR_CONFIG_CODE,
                        COUNT(A.CAR_CONFIG_ID) COLOR_COUNT,
                        C.CAR_COLOR_ID,
                        P.CAR_COLOR_NAMECODE,
                        B.CAR_CONFIG_ID
                        FROM T_MDM_CAR_TYPE_COLOR A,
                          T_MDM_VE_CAR_CONFIG B,
                          T_MDM_CAR_COLOR C,
                          T_VE_BU_PUR_ORDER D,
                          T_VE_BU_PUR_ORDER_D E,
                          T_MDM_ORG_INFO F,
                          V_VE_PRODUCE P,
                          T_MDM_VE_CAR_CONFIG FB
                        WHERE A.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                        AND A.CAR_COLOR_ID = E.CAR_COLOR_ID
                        AND A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                        AND A.CAR_COLOR_ID = C.CAR_COLOR_ID
                        AND D.PUR_ORDER_ID = E.PUR_ORDER_ID
                        AND P.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                        AND P.CAR_COLOR_ID = E.CAR_COLOR_ID
                        AND P.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID
                        AND F.ORG_ID = P.DLR_ID
                        AND F.ORG_TYPE = '1'
                        AND FB.CAR_CONFIG_ID = A.CAR_CONFIG_ID");

            // The status filter is added only when FLAG is present and equals "0". A missing FLAG
            // or any other value, including "1", adds no filter, unlike the methods that test FLAG
            // != "1".
            if (dicParam.ContainsKey("FLAG") && dicParam["FLAG"] == "0")
            {
                // Filters on the purchase detail's PUR_STATUS, not on the configuration's
                // SUPPLY_STATUS.
                sqlQuery.Sql(@"   AND E.PUR_STATUS IN ('SP', 'TP')");
            }


            // Optional dealer, configuration and colour lists, each tied to its dicParam key and
            // filled at Query time.
            sqlQuery.Sql("DLR_ID", "AND P.DLR_ID IN (@DLR_ID)");
            sqlQuery.Sql("CAR_CONFIG_ID", "AND A.CAR_CONFIG_ID IN (@CAR_CONFIG_ID)");
            sqlQuery.Sql("CAR_COLOR_ID", "AND A.CAR_COLOR_ID IN (@CAR_COLOR_ID)");
            // The grouping matches every non-aggregated column of the SELECT.
            sqlQuery.Sql(@"GROUP BY B.CAR_CONFIG_ID, B.CAR_CONFIG_CODE, C.CAR_COLOR_ID, P.CAR_COLOR_NAMECODE, P.CAR_SERIES_ID,P.CAR_SERIES_CNCODE
                        ");
            return sqlQuery.Query(dicParam);
        }

        /// <summary>
        /// 查询设定范围内的车型,车型对应的内饰数(用于统计颜色的临时表)
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryTypesToStat(IDictionary<string, string> dicParam)
        {
            // Uses the same SELECT as QueryTypeCountOfColor, but also requires an enabled
            // configuration, has no colour filter, and reads FLAG through the indexer.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"SELECT
                        DISTINCT
                        P.CAR_SERIES_ID,
                        P.CAR_SERIES_CNCODE,
                        B.CAR_CONFIG_CODE,
                        COUNT(A.CAR_CONFIG_ID) COLOR_COUNT,
                        C.CAR_COLOR_ID,
                        P.CAR_COLOR_NAMECODE,
                        B.CAR_CONFIG_ID
                        FROM T_MDM_CAR_TYPE_COLOR A,
                          T_MDM_VE_CAR_CONFIG B,
                          T_MDM_CAR_COLOR C,
                          T_VE_BU_PUR_ORDER D,
                          T_VE_BU_PUR_ORDER_D E,
                          T_MDM_ORG_INFO F,
                          V_VE_PRODUCE P,
                          T_MDM_VE_CAR_CONFIG FB
                        WHERE A.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                        AND A.CAR_COLOR_ID = E.CAR_COLOR_ID
                        AND A.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                        AND A.CAR_COLOR_ID = C.CAR_COLOR_ID
                        AND D.PUR_ORDER_ID = E.PUR_ORDER_ID
                        AND P.CAR_CONFIG_ID = E.CAR_CONFIG_ID
                        AND P.CAR_COLOR_ID = E.CAR_COLOR_ID
                        AND P.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID
                        AND F.ORG_ID = P.DLR_ID
                        AND F.ORG_TYPE = '1'
                        AND FB.CAR_CONFIG_ID = A.CAR_CONFIG_ID");

            //配置状态     测试订单需要显示    [0:车商订单;1:测试订单]
            if (dicParam["FLAG"] != "1")
            {
                // Any FLAG other than "1", including null, adds the PUR_STATUS filter; a missing
                // FLAG key throws.
                sqlQuery.Sql(@"      AND E.PUR_STATUS IN ('SP', 'TP')");
            }

            // Optional dealer list resolved from dicParam.
            sqlQuery.Sql("DLR_ID", "    AND P.DLR_ID IN (@DLR_ID)");

            // Keeps only configurations whose B row is enabled.
            sqlQuery.Sql(@"   AND B.IS_ENABLE = '1'");
            sqlQuery.Sql("CAR_CONFIG_ID", "  AND A.CAR_CONFIG_ID IN (@CAR_CONFIG_ID)");

            // The grouping columns must mirror the non-aggregated SELECT list above.
            sqlQuery.Sql(@"  GROUP BY B.CAR_CONFIG_ID, B.CAR_CONFIG_CODE, C.CAR_COLOR_ID, P.CAR_COLOR_NAMECODE, P.CAR_SERIES_ID,P.CAR_SERIES_CNCODE
                        ");
            return sqlQuery.Query(dicParam);
        }
        #endregion

        /// <summary>
        /// 转义 SQL 字符串常量中的单引号
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            // Doubles each single quote so the value stays inside its Oracle string literal, e.g.
            // ab'c becomes ab''c. Null passes through as null, but every caller checks
            // IsNullOrEmpty first.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
