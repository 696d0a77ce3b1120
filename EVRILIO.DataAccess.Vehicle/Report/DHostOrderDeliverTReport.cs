/*
 * Builds and runs one aggregate SQL report that sets side by side the orders, actual deliveries,
 * pickups and remaining open orders of dealers, with day, month and year totals for the date in
 * paras. OrderDeliverExtractQuery first fills in the dealer from the user when no dealer is given.
 * It then picks the grouping columns from SHOW_TYPE and the car options. Next it appends to one
 * SqlQueryParser, in order, the select list, a four-branch UNION ALL inner query, the outer joins,
 * optional filters, GROUP BY and ORDER BY. The same paras dictionary is read for options and
 * handed to the parser's Query, so a key added to it is seen there too.
 */
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;
using System;
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 订交明细表
    /// </summary> 
    public class DHostOrderDeliverTReport
    {

        /// <summary>
        /// Requires a DATE key that Convert.ToDateTime can parse, and every other key is optional.
        /// It may write DLR_ID into the caller's paras. The result table is returned inside a new
        /// dictionary.
        /// </summary>
        public IDictionary<string, object> OrderDeliverExtractQuery(IDictionary<string, string> paras)
        {
            // When no dealer is given, the caller's user is mapped to a dealer. If USER_ID is also
            // absent or empty, DLR_ID stays unset, no dealer filter is added below, and all
            // dealers are reported.
            if (!paras.ContainsKey("DLR_ID") || string.IsNullOrEmpty(paras["DLR_ID"]))
            {
                if (paras.ContainsKey("USER_ID") && !string.IsNullOrEmpty(paras["USER_ID"]))
                {
                    IDictionary<string, string> paradlr = new Dictionary<string, string>();
                    paradlr["USER_ID"] = paras["USER_ID"];
                    DCommonRule dcommom = new DCommonRule();
                    // Written back into paras so both the B.DLR_ID filter further down and
                    // parser.Query see the looked-up dealer.
                    paras["DLR_ID"] = dcommom.QueryUserDealer(paradlr);
                }
            }
            // DATE fixes all three windows: its day, its month and its calendar year. A missing
            // key throws KeyNotFoundException before any SQL is built.
            DateTime currenttime = Convert.ToDateTime(paras["DATE"]);
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql("SELECT ");
            // These defaults apply only when SHOW_TYPE is absent: one row per area and record
            // type, with no ORDER BY. The car options are then ignored, because they are read only
            // inside the SHOW_TYPE block.
            string tempshowtype = "B.AREA_NAME,";
            string groupby = " GROUP BY B.AREA_NAME,A.C_TYPE";
            //获取展示订单、交车、交车余量、提车的方式（区域、大区、小区、省份、城市、经销商）
            string orderby = "";
            // Each SHOW_TYPE from 1 to 6 adds a deeper level of the dealer organisation from view
            // B. The matching *_ORDER_NO columns are not selected, but they are put into GROUP BY
            // so that ORDER BY may use them in this aggregate query.
            if (paras.ContainsKey("SHOW_TYPE"))
            {
                switch (paras["SHOW_TYPE"])
                {
                    case "1":
                        tempshowtype = "B.AREA_NAME,";
		                orderby="B.ZONE_ORDER_NO";
                        break;
                    case "2":
                        tempshowtype = "B.AREA_NAME,B.BIG_AREA_NAME,";
                        orderby = "B.ZONE_ORDER_NO,B.BIG_AREA_ORDER_NO";
                     break;
                    case "3":
                        tempshowtype = "B.AREA_NAME,B.BIG_AREA_NAME,B.SMALL_AREA_NAME,";
                        orderby = "B.ZONE_ORDER_NO,B.BIG_AREA_ORDER_NO,B.SMALL_AREA_ORDER_NO";
                        break;
                    case "4":
                        tempshowtype = "B.AREA_NAME,B.BIG_AREA_NAME,B.SMALL_AREA_NAME,B.PROVINCE_NAME,";
                        // From province level on, ordering uses only the single finest order
                        // number rather than the chain of zone and area order numbers.
                        orderby = "B.PROVINCE_ORDER_NO";
                        break;
                    case "5":
                        tempshowtype = "B.AREA_NAME,B.BIG_AREA_NAME,B.SMALL_AREA_NAME,B.PROVINCE_NAME,B.CITY_NAME,";
                        orderby = "B.CITY_ORDER_NO";
                        break;
                    case "6":
                        tempshowtype = "B.AREA_NAME,B.BIG_AREA_NAME,B.SMALL_AREA_NAME,B.DLR_SHORT_NAME,";
                        orderby = "B.DLR_ORDER_NO";
                        break;
                    default:
                        break;
                }
                // Example: SHOW_TYPE 2 gives " GROUP BY
                // B.AREA_NAME,B.BIG_AREA_NAME,B.ZONE_ORDER_NO,B.BIG_AREA_ORDER_NO," here. Car
                // columns and A.C_TYPE are appended below, so the trailing comma is needed.
                groupby = " GROUP BY " + tempshowtype + orderby + ",";
                if (paras.ContainsKey("SHOW_CAR_CONFIG") && paras["SHOW_CAR_CONFIG"] == "1")
                {
                    // CAR_SHOW_TYPE is read without a key check, so it must be present whenever
                    // SHOW_CAR_CONFIG is 1. Levels 1 to 4 add series, base series, small type and
                    // config code to all three lists at once, which keeps select, group and order
                    // in step.
                    string CAR_SHOW_TYPE = paras["CAR_SHOW_TYPE"].ToString();
                    switch (CAR_SHOW_TYPE)
                    {
                        case "1":
                            tempshowtype += "A.CAR_SERIES_CODE,";
                            groupby += "A.CAR_SERIES_CODE,";
                            orderby += ",A.CAR_SERIES_CODE";
                            break;
                        case "2":
                            tempshowtype += "A.CAR_SERIES_CODE,A.BASE_SERIES_CODE,";
                            groupby += "A.CAR_SERIES_CODE,A.BASE_SERIES_CODE,";
                            orderby += ",A.CAR_SERIES_CODE,A.BASE_SERIES_CODE";
                            break;
                        case "3":
                            tempshowtype += "A.CAR_SERIES_CODE,A.BASE_SERIES_CODE,A.SMALL_CAR_TYPE_CODE,";
                            groupby += "A.CAR_SERIES_CODE,A.BASE_SERIES_CODE,A.SMALL_CAR_TYPE_CODE,";
                            orderby += ",A.CAR_SERIES_CODE,A.BASE_SERIES_CODE,A.SMALL_CAR_TYPE_CODE";
                            break;
                        case "4":
                            tempshowtype += "A.CAR_SERIES_CODE,A.BASE_SERIES_CODE,A.SMALL_CAR_TYPE_CODE,A.CAR_CONFIG_CODE,";
                            groupby += "A.CAR_SERIES_CODE,A.BASE_SERIES_CODE,A.SMALL_CAR_TYPE_CODE,A.CAR_CONFIG_CODE,";
                            orderby += ",A.CAR_SERIES_CODE,A.BASE_SERIES_CODE,A.SMALL_CAR_TYPE_CODE,A.CAR_CONFIG_CODE";
                            // Colour and interior colour are offered only at config level 4. GROUP
                            // BY repeats the concatenation expression rather than the alias,
                            // because Oracle does not accept select aliases in GROUP BY.
                            if (paras.ContainsKey("SHOW_CAR_COLOR") && paras["SHOW_CAR_COLOR"] == "1")
                            {
                                tempshowtype += "D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,";
                                groupby += "D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE,";
                                orderby += ",D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE";
                            }
                            if (paras.ContainsKey("SHOW_CAR_INCOLOR") && paras["SHOW_CAR_INCOLOR"] == "1")
                            {
                                tempshowtype += "E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE CAR_INCOLOR_NAMECODE,";
                                groupby += "E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE,";
                                orderby += ",E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE";
                            }
                            break;
                        default://不判断
                            break;
                    }
                }
                // A.C_TYPE always closes the grouping, so orders, deliveries, pickups and
                // remainders stay in separate rows within each group.
                groupby += "A.C_TYPE";
                // Continuing the example, with CAR_SHOW_TYPE 1 this becomes " ORDER BY
                // B.ZONE_ORDER_NO,B.BIG_AREA_ORDER_NO,A.CAR_SERIES_CODE".
                orderby = " ORDER BY " + orderby;
            }
                // tempshowtype always ends with a comma, and the fixed A.C_TYPE column in the next
                // fragment relies on it.
                parser.Sql(tempshowtype);


                // Every inner branch supplies 0 for REMAIN_NUM, so this sum is 0. The
                // remaining-order figure reaches the result through DAY_NUM of the last branch.
                parser.Sql(@"
               A.C_TYPE,
               SUM(A.DAY_NUM) as DAY_NUM,
               SUM(A.MONTH_NUM) as MONTH_NUM,
               SUM(A.YEAR_NUM) as YEAR_NUM,
               SUM(A.REMAIN_NUM) as REMAIN_NUM
            FROM (");

                // Order branch: {0} is DATE as yyyy-MM-dd, {1} is the first of its month and {2}
                // is the first of January of its year. Adding 1 to an Oracle date moves one day,
                // so the day window runs from midnight to the next midnight, excluding the end.
                // ADD_MONTHS by 1 and by 12 bound the whole month and the whole calendar year. So
                // for a DATE in mid-March, MONTH_NUM covers all of March. Sale type '3' is
                // excluded, and quantities are credited to parent dealer P of recording dealer W.
                parser.Sql(string.Format(@"
            SELECT '订单' AS C_TYPE,
                   P.DLR_ID,
                   M.CAR_BRAND_CODE,
                   Q.CAR_SERIES_CODE,
                   Q.BASE_SERIES_CODE,
                   Q.SMALL_CAR_TYPE_CODE,
                   Q.CAR_CONFIG_CODE,
                   M.CAR_CONFIG_ID,
                   M.CAR_COLOR_ID,
                   M.CAR_INCOLOR_ID,
                   SUM(CASE
                         WHEN M.SALE_ORDER_DATE >= TO_DATE('{0}','YYYY-MM-DD') AND
                              M.SALE_ORDER_DATE < TO_DATE('{0}','YYYY-MM-DD') + 1 
                         THEN
                          M.PUR_QTY
                         ELSE
                          0
                       END) AS DAY_NUM /*数量*/,
                   SUM(CASE
                         WHEN M.SALE_ORDER_DATE >= TO_DATE('{1}','YYYY-MM-DD') AND
                              M.SALE_ORDER_DATE < ADD_MONTHS(TO_DATE('{1}','YYYY-MM-DD'), 1) 
                         THEN
                          M.PUR_QTY
                         ELSE
                          0
                       END) AS MONTH_NUM /*数量*/,
                   SUM(M.PUR_QTY) AS YEAR_NUM /*数量*/,
                   0 AS REMAIN_NUM
              FROM VE.T_VE_BU_SALE_FEAT_REPORT M,
                   VE.V_VE_BASE_CARTYPECONFIG_MV Q,
                   MDM.T_MDM_ORG_DLR W,
                   MDM.T_MDM_ORG_DLR P
             WHERE 1 = 1
               AND M.CAR_CONFIG_ID = Q.CAR_CONFIG_ID
               AND M.DLR_ID = W.DLR_ID
               AND W.PARENT_DLR_ID = P.DLR_ID
               AND M.SALE_TYPE_ID <> '3'
               AND M.SALE_ORDER_DATE >= TO_DATE('{2}','YYYY-MM-DD') 
               AND M.SALE_ORDER_DATE < ADD_MONTHS(TO_DATE('{2}','YYYY-MM-DD'), 12)", currenttime.ToString("yyyy-MM-dd"),currenttime.ToString("yyyy-MM-01"),currenttime.ToString("yyyy-01-01")));

                // The inner GROUP BY lists every non-aggregate column of the branch. All four
                // branches return the same fourteen columns in the same order, which UNION ALL
                // needs.
                parser.Sql(@"
             GROUP BY P.DLR_ID,
                   M.CAR_BRAND_CODE,
                   Q.CAR_SERIES_CODE,
                   Q.BASE_SERIES_CODE,
                   Q.SMALL_CAR_TYPE_CODE,
                   Q.CAR_CONFIG_CODE,
                   M.CAR_CONFIG_ID,
                   M.CAR_COLOR_ID,
                   M.CAR_INCOLOR_ID ");
                parser.Sql(" UNION ALL ");
                // Delivery branch: it uses the same three windows and the same parent-dealer
                // rollup, keyed on DELIVERY_DATE and DELIVERY_QTY, with no sale-type exclusion.
                parser.Sql(string.Format(@"
            SELECT '实际交车' AS C_TYPE,
                   P.DLR_ID,
                   M.CAR_BRAND_CODE,
                   Q.CAR_SERIES_CODE,
                   Q.BASE_SERIES_CODE,
                   Q.SMALL_CAR_TYPE_CODE,
                   Q.CAR_CONFIG_CODE,
                   M.CAR_CONFIG_ID,
                   M.CAR_COLOR_ID,
                   M.CAR_INCOLOR_ID,
                   SUM(CASE
                         WHEN M.DELIVERY_DATE >= TO_DATE('{0}','YYYY-MM-DD') AND
                              M.DELIVERY_DATE < TO_DATE('{0}','YYYY-MM-DD') + 1 
                         THEN
                          M.DELIVERY_QTY
                         ELSE
                          0
                       END) AS DAY_NUM /*数量*/,
                   SUM(CASE
                         WHEN M.DELIVERY_DATE >= TO_DATE('{1}','YYYY-MM-DD') AND
                              M.DELIVERY_DATE < ADD_MONTHS(TO_DATE('{1}','YYYY-MM-DD'), 1) 
                         THEN
                          M.DELIVERY_QTY
                         ELSE
                          0
                       END) AS MONTH_NUM /*数量*/,
                   SUM(M.DELIVERY_QTY) AS YEAR_NUM /*数量*/,
                   0 AS REMAIN_NUM
              FROM VE.V_VE_BU_DELIVER_FEAT_REPORT  M,
                   VE.V_VE_BASE_CARTYPECONFIG_MV Q,
                   MDM.T_MDM_ORG_DLR W,
                   MDM.T_MDM_ORG_DLR P
             WHERE 1 = 1 
               AND M.CAR_CONFIG_ID = Q.CAR_CONFIG_ID
               AND M.DLR_ID = W.DLR_ID
               AND W.PARENT_DLR_ID = P.DLR_ID
               AND M.DELIVERY_DATE >= TO_DATE('{2}','YYYY-MM-DD') 
               AND M.DELIVERY_DATE < ADD_MONTHS(TO_DATE('{2}','YYYY-MM-DD'), 12)", currenttime.ToString("yyyy-MM-dd"), currenttime.ToString("yyyy-MM-01"), currenttime.ToString("yyyy-01-01")));

                parser.Sql(@"
             GROUP BY P.DLR_ID,
                   M.CAR_BRAND_CODE,
                   Q.CAR_SERIES_CODE,
                   Q.BASE_SERIES_CODE,
                   Q.SMALL_CAR_TYPE_CODE,
                   Q.CAR_CONFIG_CODE,
                   M.CAR_CONFIG_ID,
                   M.CAR_COLOR_ID,
                   M.CAR_INCOLOR_ID ");
                parser.Sql(" UNION ALL ");
                // Pickup branch: it is keyed on PUR_DATE. The VIN join to the dealer car store
                // drops rows with no store record and keeps only vehicles whose CAR_COST_LIMIT is
                // null or '0'.
                parser.Sql(string.Format(@"
            SELECT '提车' AS C_TYPE,
                   P.DLR_ID,
                   M.CAR_BRAND_CODE,
                   Q.CAR_SERIES_CODE,
                   Q.BASE_SERIES_CODE,
                   Q.SMALL_CAR_TYPE_CODE,
                   Q.CAR_CONFIG_CODE,
                   M.CAR_CONFIG_ID,
                   M.CAR_COLOR_ID,
                   M.CAR_INCOLOR_ID,
                   SUM(CASE
                         WHEN M.PUR_DATE >= TO_DATE('{0}','YYYY-MM-DD') AND
                              M.PUR_DATE < TO_DATE('{0}','YYYY-MM-DD') + 1 
                         THEN
                          M.PUR_QTY
                         ELSE
                          0
                       END) AS DAY_NUM /*数量*/,
                   SUM(CASE
                         WHEN M.PUR_DATE >= TO_DATE('{1}','YYYY-MM-DD') AND
                              M.PUR_DATE < ADD_MONTHS(TO_DATE('{1}','YYYY-MM-DD'), 1) 
                         THEN
                          M.PUR_QTY
                         ELSE
                          0
                       END) AS MONTH_NUM /*数量*/,
                   SUM(M.PUR_QTY) AS YEAR_NUM /*数量*/,
                   0 AS REMAIN_NUM
              FROM VE.T_VE_BU_PUR_FEAT_REPORT M, 
                   MDM.T_MDM_DLR_CAR_STORE S,
                   VE.V_VE_BASE_CARTYPECONFIG_MV Q,
                   MDM.T_MDM_ORG_DLR W,
                   MDM.T_MDM_ORG_DLR P
             WHERE M.VIN = S.VIN
               AND M.CAR_CONFIG_ID = Q.CAR_CONFIG_ID
               AND M.DLR_ID = W.DLR_ID
               AND W.PARENT_DLR_ID = P.DLR_ID
               AND NVL(S.CAR_COST_LIMIT, '0') = '0' /*成本价大于0*/
               AND M.PUR_DATE >= TO_DATE('{2}','YYYY-MM-DD') 
               AND M.PUR_DATE < ADD_MONTHS(TO_DATE('{2}','YYYY-MM-DD'), 12) ", currenttime.ToString("yyyy-MM-dd"), currenttime.ToString("yyyy-MM-01"), currenttime.ToString("yyyy-01-01")));
                
                parser.Sql(@"
             GROUP BY P.DLR_ID,
                   M.CAR_BRAND_CODE,
                   Q.CAR_SERIES_CODE,
                   Q.BASE_SERIES_CODE,
                   Q.SMALL_CAR_TYPE_CODE,
                   Q.CAR_CONFIG_CODE,
                   M.CAR_CONFIG_ID,
                   M.CAR_COLOR_ID,
                   M.CAR_INCOLOR_ID ");
                parser.Sql(" UNION ALL ");
            // When HIS is 1 or true (in any case), remaining orders are read from the stored
            // snapshot for DATE. Otherwise they are counted live from open order lines.
            if (paras.ContainsKey("HIS") && (paras["HIS"] == "1" || paras["HIS"].ToLower() == "true"))
            {
                //按历史
                parser.Sql(@"
                SELECT '订单余量' AS C_TYPE,
                       P.DLR_ID,
                       R.CAR_BRAND_CODE,
                       Q.CAR_SERIES_CODE,
                       Q.BASE_SERIES_CODE,
                       Q.SMALL_CAR_TYPE_CODE,
                       Q.CAR_CONFIG_CODE,
                       R.CAR_CONFIG_ID,
                       R.CAR_COLOR_ID,
                       R.CAR_INCOLOR_ID,
                       SUM(R.REMAIN_NUM) AS DAY_NUM ,
                       0 AS MONTH_NUM,
                       0 AS YEAR_NUM,
                       0 AS REMAIN_NUM
                  FROM VE.T_VE_BU_ORDER_REMAIN R,
                       VE.V_VE_BASE_CARTYPECONFIG_MV Q,
                       MDM.T_MDM_ORG_DLR W,
                       MDM.T_MDM_ORG_DLR P
                 WHERE 1 = 1
                 AND R.CAR_CONFIG_ID = Q.CAR_CONFIG_ID
                 AND R.DLR_ID = W.DLR_ID
                 AND W.PARENT_DLR_ID = P.DLR_ID ");
                // Only snapshot rows created within the DATE day, from midnight to the next
                // midnight, are summed.
                parser.Sql(string.Format(@" AND R.CREATED_DATE >= TO_DATE('{0}','yyyy-MM-dd') 
                   AND R.CREATED_DATE< TO_DATE('{0}','yyyy-MM-dd')+1", currenttime.ToString("yyyy-MM-dd")));
                                
                parser.Sql(@"
                 GROUP BY P.DLR_ID,
                          R.CAR_BRAND_CODE,
                          Q.CAR_SERIES_CODE,
                          Q.BASE_SERIES_CODE,
                          Q.SMALL_CAR_TYPE_CODE,
                          Q.CAR_CONFIG_CODE,
                          R.CAR_CONFIG_ID,
                          R.CAR_COLOR_ID,
                          R.CAR_INCOLOR_ID");
            }else
            {
                // This live branch ignores DATE. It counts current order lines that have no VIN,
                // no abnormal type and sale type 1, 2, 5 or 6. A line must also be in state 01 to
                // 03 with a first gathering date, or in state P, and both header and line must be
                // enabled. Each line counts once, whatever its quantity.
                parser.Sql(@"
                SELECT '订单余量' AS C_TYPE,
                       P.DLR_ID,
                       N.CAR_BRAND_CODE,
                       Q.CAR_SERIES_CODE,
                       Q.BASE_SERIES_CODE,
                       Q.SMALL_CAR_TYPE_CODE,
                       Q.CAR_CONFIG_CODE,
                       N.CAR_CONFIG_ID,
                       N.CAR_COLOR_ID,
                       N.CAR_INCOLOR_ID,
                       COUNT(N.SALE_ORDER_D_ID) AS DAY_NUM ,
                       0 AS MONTH_NUM,
                       0 AS YEAR_NUM,
                       0 AS REMAIN_NUM
                  FROM VE.T_VE_BU_SALE_ORDER M, 
                       VE.T_VE_BU_SALE_ORDER_D N,
                       VE.V_VE_BASE_CARTYPECONFIG_MV Q,
                       MDM.T_MDM_ORG_DLR W,
                       MDM.T_MDM_ORG_DLR P
                 WHERE M.SALE_ORDER_ID = N.SALE_ORDER_ID
                   AND N.CAR_CONFIG_ID = Q.CAR_CONFIG_ID
                   AND M.DLR_ID = W.DLR_ID
                   AND W.PARENT_DLR_ID = P.DLR_ID
                   AND N.VIN IS NULL
                   AND NVL(N.ABNORMAL_TYPE, '0') = '0'
                   AND M.SALE_TYPE_ID IN ('1', '2', '5', '6')
                   AND ((N.SALE_ORDER_STATE IN ('01', '02', '03') AND
                       N.FIRST_GATHERING_DATE IS NOT NULL) OR N.SALE_ORDER_STATE = 'P')
                   AND M.IS_ENABLE = '1'
                   AND N.IS_ENABLE = '1' ");
                parser.Sql(@"
                 GROUP BY P.DLR_ID,
                          N.CAR_BRAND_CODE,
                          Q.CAR_SERIES_CODE,
                          Q.BASE_SERIES_CODE,
                          Q.SMALL_CAR_TYPE_CODE,
                          Q.CAR_CONFIG_CODE,
                          N.CAR_CONFIG_ID,
                          N.CAR_COLOR_ID,
                          N.CAR_INCOLOR_ID");
            }
            // These are inner joins to the dealer organisation view, config, colour and interior
            // colour. A row whose dealer, config, colour or interior colour has no match is
            // dropped, even when colour is not displayed. C stays joined so that the SUPPLY_STATUS
            // and CAR_CONFIG_IS_ENABLE conditions can refer to it.
            parser.Sql(@") A,
                   CYVATRA.V_CYVATRA_DLR_ORG_VE B,
                   MDM.T_MDM_VE_CAR_CONFIG C,
                   MDM.T_MDM_CAR_COLOR D,
                   MDM.T_MDM_CAR_INCOLOR E
             WHERE A.DLR_ID = B.DLR_ID
               AND A.CAR_CONFIG_ID = C.CAR_CONFIG_ID
               AND A.CAR_COLOR_ID = D.CAR_COLOR_ID
               AND A.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID");

               
            // Optional filters come after the join conditions and must come before GROUP BY.
            // B.DLR_ID matches the parent dealer, since A.DLR_ID came from P. Each condition's
            // text comes from StringHelper.SplitJointWhereStr, given the column and the raw value.
            if (paras.ContainsKey("DLR_ID") &&!string.IsNullOrEmpty(paras["DLR_ID"])){
                  parser.Sql(StringHelper.SplitJointWhereStr("B.DLR_ID",paras["DLR_ID"]));
            }

                // The filters on brand, config, colour and interior colour apply to the inner
                // query's columns through alias A. They therefore narrow all four record types
                // alike.
                if (paras.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(paras["CAR_BRAND_CODE"]))
                {
                    parser.Sql(StringHelper.SplitJointWhereStr("A.CAR_BRAND_CODE", paras["CAR_BRAND_CODE"]));
                }

                if (paras.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(paras["CAR_CONFIG_ID"]))
                {
                    parser.Sql(StringHelper.SplitJointWhereStr("A.CAR_CONFIG_ID", paras["CAR_CONFIG_ID"]));
                }

                if (paras.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(paras["CAR_COLOR_ID"]))
                {
                    parser.Sql(StringHelper.SplitJointWhereStr("A.CAR_COLOR_ID", paras["CAR_COLOR_ID"]));
                }

                if (paras.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(paras["CAR_INCOLOR_ID"]))
                {
                    parser.Sql(StringHelper.SplitJointWhereStr("A.CAR_INCOLOR_ID", paras["CAR_INCOLOR_ID"]));
                }

                if (paras.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(paras["SUPPLY_STATUS"]))
                {
                    parser.Sql(StringHelper.SplitJointWhereStr("C.SUPPLY_STATUS", paras["SUPPLY_STATUS"]));
                }

                // These two-argument Sql calls are keyed by parameter name. Their @ placeholders
                // use the same names as keys of paras, the dictionary later passed to Query.
                parser.Sql("DLR_IS_ENABLE", " AND B.IS_ENABLE = @DLR_IS_ENABLE")
                      .Sql("CAR_CONFIG_IS_ENABLE", " AND C.IS_ENABLE = @CAR_CONFIG_IS_ENABLE");

                // GROUP BY and then ORDER BY must come last, in this order. orderby is an empty
                // string when SHOW_TYPE is absent.
                parser.Sql(groupby);
                parser.Sql(orderby);
                IDictionary<string, object> retForm = new Dictionary<string, object>();
                // Query receives paras, including any DLR_ID filled in from USER_ID above.
                DataTable dtResult = parser.Query(paras);
                // Callers read the table under the shared StaticConstant.DT_RESULT key.
                retForm[EVRILIO.Tools.StaticConstant.DT_RESULT] = dtResult;
            return retForm;
        }
    }
}
