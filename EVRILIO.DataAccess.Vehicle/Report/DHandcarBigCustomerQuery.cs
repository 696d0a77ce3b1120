/*
 * Builds and runs report queries in Oracle-style SQL that count vehicles delivered under sale
 * types 4, 5 and 6, by dealer region, dealer and vehicle model. QueryHandcarBigCustomer is the
 * entry point. When NEW_FUN is "1" it hands the whole request to QueryHandcarBigCustomer_2, which
 * returns one row per delivered vehicle. Otherwise it builds an aggregated query in a
 * SqlQueryParser, choosing a layout from SHOW_TYPE and IS_COLOR. Optional filters from the
 * parameter dictionary are appended between fixed fragments, so the order of the Sql calls decides
 * which subquery each filter lands in. Both paths finish by passing the whole dictionary to
 * SqlQueryParser.Query and returning its DataTable.
 */
#region 命名空间
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.Tools;

#endregion
namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Holds no fields, so calls share no state; each query method creates its own SqlQueryParser
    /// and keeps the SQL text it builds local to that call.
    /// </summary>
    public class DHandcarBigCustomerQuery
    {
        #region 查询车型大客户车辆交付逻辑层
        /// <summary>
        /// Reads NEW_FUN, SHOW_TYPE, IS_COLOR, IS_SUPPLY, CAR_BRAND_CODE, CAR_CONFIG_ID,
        /// CAR_COLOR_ID, DLR_ID, BEGIN_DATE, END_DATE and USER_ID from the dictionary. On this path
        /// SHOW_TYPE is read with the indexer, so a dictionary without that key throws
        /// KeyNotFoundException before any SQL runs. A SHOW_TYPE other than "1" or "2" appends no
        /// SQL text before Query is called.
        /// </summary>
        public DataTable QueryHandcarBigCustomer(IDictionary<string, string> dicParam)
        {
            // ContainsKey guards the indexer, so a missing NEW_FUN falls through to the aggregated
            // queries below instead of throwing.
            if (dicParam.ContainsKey("NEW_FUN") && dicParam["NEW_FUN"] == "1")
            {
                return QueryHandcarBigCustomer_2(dicParam);
            }
            else
            {
                // The parser accumulates text in the order of the Sql calls. Each fragment below
                // continues the previous one, so the open parentheses and WHERE clauses only
                // balance when the calls run in this exact sequence.
                SqlQueryParser sqlParser = new SqlQueryParser();
                // Layout "1" counts deliveries per dealer and vehicle configuration. When IS_COLOR
                // is "1", the exterior color name code is added as a further breakdown.
                if (dicParam["SHOW_TYPE"].ToString() == "1")
                {
                    // Both branches select CAR_COLOR_NAMECODE in the inner query. Only this branch
                    // carries it into the outer SELECT and GROUP BY, so any other IS_COLOR value
                    // sums the colors of a configuration together.
                    if (dicParam["IS_COLOR"].ToString() == "1")
                    {
                        // Every dealer row M is joined ON 1 = 1 to every enabled product O, so
                        // each dealer gets one row per product even when nothing was delivered.
                        // Delivery rows N are then left-joined. DECODE(N.FEAT_ID, '', 0, 1) gives
                        // 0 when N found no match, because Oracle treats '' as NULL and DECODE
                        // treats two NULLs as equal. Example: a dealer with three matching
                        // deliveries of one product gets three rows with NUM 1 and sums to 3,
                        // while a dealer with none keeps one row with NUM 0. This fragment stops
                        // inside O's WHERE clause, so the next conditions narrow the product list.
                        sqlParser.Sql(@"SELECT AREA_NAME,
                                               BIG_AREA_NAME,
                                               SMALL_AREA_NAME,
                                               PROVINCE_NAME,
                                               CITY_NAME,
                                               DLR_ID,
                                               DLR_SHORT_NAME,
                                               CAR_SERIES_CODE,
                                               BASE_SERIES_CODE,
                                               SMALL_CAR_TYPE_CODE,
                                               CAR_CONFIG_CODE,
                                               CAR_COLOR_NAMECODE,
                                               SUM(NUM) AS NUM
                                          FROM (SELECT P.AREA_NAME,
                                                       P.BIG_AREA_NAME,
                                                       P.SMALL_AREA_NAME,
                                                       P.PROVINCE_NAME,
                                                       P.CITY_NAME,
                                                       M.DLR_ID,
                                                       M.DLR_SHORT_NAME,
                                                       O.CAR_SERIES_CODE,
                                                       O.BASE_SERIES_CODE,
                                                       O.SMALL_CAR_TYPE_CODE,
                                                       O.CAR_CONFIG_ID,
                                                       O.CAR_CONFIG_CODE,
                                                       O.CAR_COLOR_NAMECODE,
                                                       DECODE(N.FEAT_ID, '', 0, 1) AS NUM
                                                  FROM T_MDM_ORG_DLR M
                                                  LEFT JOIN (SELECT T.CAR_SERIES_ID,
                                                                   T.CAR_SERIES_CODE,
                                                                   T.BASE_SERIES_ID,
                                                                   T.BASE_SERIES_CODE,
                                                                   T.SMALL_CAR_TYPE_CODE,
                                                                   T.CAR_CONFIG_ID,
                                                                   T.CAR_CONFIG_CODE,
                                                                   T.CAR_COLOR_NAMECODE,
                                                                  T.CAR_COLOR_ID,
                                                                  T.CAR_INCOLOR_ID
                                                              FROM V_VE_OEM_PRODUCT T
                                                              WHERE T.IS_ENABLE = '1'");
                        // The configuration filter is applied here to the product list and again
                        // below to the order details (D), so both sides of the join are restricted
                        // to the same configurations.
                        if (dicParam.ContainsKey("CAR_CONFIG_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
                        {
                            sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "T.CAR_CONFIG_ID", 600));
                        }
                        if (dicParam.ContainsKey("CAR_COLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
                        {
                            sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "T.CAR_COLOR_ID", 600));
                        }
                        // IS_SUPPLY "0" keeps only products whose supply status is SP or TP. Any
                        // other value, or no key at all, leaves every enabled product in the list.
                        if (dicParam.ContainsKey("IS_SUPPLY") && dicParam["IS_SUPPLY"].ToString() == "0")//供给状态
                        {
                            sqlParser.Sql("                 AND T.SUPPLY_STATUS IN ('SP', 'TP')");
                        }
                        if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                        {
                            // Single quotes in the brand code are doubled so the value stays
                            // inside the quoted SQL literal it is concatenated into.
                            sqlParser.Sql("        AND    T.CAR_BRAND_CODE = '" + dicParam["CAR_BRAND_CODE"].Replace("'", "''") + "'");
                        }
                        // Closes O and opens N. The delivery report first drops rows with
                        // feat_type '4'. It is then cut down to one row per VIN by row_number
                        // partitioned by vin and ordered by del_type, which keeps the row with the
                        // lowest del_type. Those rows are joined to the sale order header C and
                        // detail D. Detail rows whose ABNORMAL_TYPE is neither null nor '0' are
                        // skipped. The text ends inside N's WHERE clause, so the filters that
                        // follow restrict deliveries.
                        sqlParser.Sql(@"                     ) O ON 1 = 1
                                                  LEFT JOIN (SELECT B.FEAT_ID, B.DLR_ID, D.CAR_CONFIG_ID, b.vin, b.feat_type, B.CAR_COLOR_ID, B.CAR_INCOLOR_ID
                                                              FROM (select * from (
SELECT row_number()over(partition by fr.vin order by fr.del_type) rm, fr.*
FROM T_VE_BU_DELIVER_FEAT_REPORT fr WHERE fr.feat_type<>'4' 
) t where t.rm=1) B,
                                                                   T_VE_BU_SALE_ORDER          C,
                                                                   T_VE_BU_SALE_ORDER_D        D
                                                             WHERE C.SALE_ORDER_CODE = B.ORDER_CODE
                                                               AND C.SALE_ORDER_ID = D.SALE_ORDER_ID AND NVL(D.ABNORMAL_TYPE,'0')='0' ");
                        // Same configuration and color lists as above, now applied to the order
                        // detail columns.
                        if (dicParam.ContainsKey("CAR_CONFIG_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
                        {
                            sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "D.CAR_CONFIG_ID", 600));
                        }
                        if (dicParam.ContainsKey("CAR_COLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
                        {
                            sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "D.CAR_COLOR_ID", 600));
                        }
                        // The begin date is inclusive from midnight of that day; the text is
                        // parsed with the yyyy-mm-dd mask.
                        if (dicParam.ContainsKey("BEGIN_DATE") && !StringHelper.IsNullOrEmpty(dicParam["BEGIN_DATE"].ToString()))
                        {
                            sqlParser.Sql(" AND B.DELIVERY_DATE>=TO_DATE('" + dicParam["BEGIN_DATE"].ToString().Replace("'", "''") + "','yyyy-mm-dd')");
                        }
                        if (dicParam.ContainsKey("END_DATE") && !StringHelper.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
                        {
                            // Adding 1 to the end date and using < takes in every delivery time on
                            // the end day itself, up to but not including midnight of the next
                            // day.
                            sqlParser.Sql(" AND B.DELIVERY_DATE<TO_DATE('" + dicParam["END_DATE"].ToString().Replace("'", "''") + "','yyyy-mm-dd')+1");
                        }

                        // Closes N with the sale-type filter. N is matched on dealer,
                        // configuration, exterior color and interior color, so a delivery counts
                        // only against its exact product row. The INNER JOIN to the dealer
                        // organisation view drops dealers that have no row there. The text ends in
                        // the outer WHERE clause, so the following filters act on the dealer table
                        // M.
                        sqlParser.Sql(@"                           AND C.SALE_TYPE_ID IN ('4','5', '6')) N ON M.DLR_ID =
                                                                                                      N.DLR_ID
                                                                                                  AND O.CAR_CONFIG_ID =
                                                                                                      N.CAR_CONFIG_ID
                                                                        AND O.CAR_COLOR_ID =
                                                                            N.CAR_COLOR_ID AND O.CAR_INCOLOR_ID=N.CAR_INCOLOR_ID
                                                                 INNER JOIN V_CYVATRA_DLR_ORG_VE P ON P.DLR_ID = M.DLR_ID        
                                                                 WHERE M.COMP_TYPE = 'D'");

                        if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                        {
                            // The brand is filtered again on the dealer, so dealers of other
                            // brands produce no zero rows either.
                            sqlParser.Sql(" AND M.CAR_BRAND_CODE = '" + dicParam["CAR_BRAND_CODE"].Replace("'", "''") + "'");
                        }
                        // An explicit DLR_ID list takes priority. Only when it is absent or empty
                        // are the dealers limited to those returned for USER_ID.
                        if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
                        {
                            sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID", 600));
                        }
                        else
                        {
                            // A new dictionary carrying only USER_ID is passed to QueryUserDealer,
                            // which keeps the report's other keys out of that lookup.
                            // dicParam["USER_ID"] uses the indexer and throws if the key is
                            // missing.
                            IDictionary<string, string> dicParamTemp = new Dictionary<string, string>();
                            dicParamTemp["USER_ID"] = dicParam["USER_ID"];
                            DCommonRule dCommonRule = new DCommonRule();
                            string strDlrIdVal = dCommonRule.QueryUserDealer(dicParamTemp);
                            sqlParser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIdVal, "M.DLR_ID", 600));
                        }
                        // Closes the inner query T. CAR_CONFIG_ID is grouped on but not selected,
                        // so two configurations sharing one CAR_CONFIG_CODE stay on separate rows
                        // with repeated codes.
                        sqlParser.Sql(@"       ) T
                                         GROUP BY AREA_NAME,
                                                  BIG_AREA_NAME,
                                                  SMALL_AREA_NAME,
                                                  PROVINCE_NAME,
                                                  CITY_NAME,
                                                  DLR_ID,
                                                  DLR_SHORT_NAME,
                                                  CAR_SERIES_CODE,
                                                  BASE_SERIES_CODE,
                                                  SMALL_CAR_TYPE_CODE,
                                                  CAR_CONFIG_ID,
                                                  CAR_CONFIG_CODE,
                                                  CAR_COLOR_NAMECODE
                                         ORDER BY AREA_NAME,
                                                  BIG_AREA_NAME,
                                                  SMALL_AREA_NAME,
                                                  PROVINCE_NAME,
                                                  CITY_NAME,
                                                  DLR_ID,
                                                  DLR_SHORT_NAME,
                                                  CAR_SERIES_CODE,
                                                  BASE_SERIES_CODE,
                                                  SMALL_CAR_TYPE_CODE,
                                                  CAR_CONFIG_CODE,
                                                  CAR_COLOR_NAMECODE
                                        ");
                    }
                    else
                    {
                        // Same shape as the color branch, but without CAR_COLOR_NAMECODE in the
                        // outer SELECT. Example: a configuration delivered twice in one color and
                        // once in another gives a single row with NUM 3.
                        sqlParser.Sql(@"SELECT AREA_NAME,
                                               BIG_AREA_NAME,
                                               SMALL_AREA_NAME,
                                               PROVINCE_NAME,
                                               CITY_NAME,
                                               DLR_ID,
                                               DLR_SHORT_NAME,
                                               CAR_SERIES_CODE,
                                               BASE_SERIES_CODE,
                                               SMALL_CAR_TYPE_CODE,
                                               CAR_CONFIG_CODE,                               
                                               SUM(NUM) AS NUM
                                          FROM (SELECT P.AREA_NAME,
                                                       P.BIG_AREA_NAME,
                                                       P.SMALL_AREA_NAME,
                                                       P.PROVINCE_NAME,
                                                       P.CITY_NAME,
                                                       M.DLR_ID,
                                                       M.DLR_SHORT_NAME,
                                                       O.CAR_SERIES_CODE,
                                                       O.BASE_SERIES_CODE,
                                                       O.SMALL_CAR_TYPE_CODE,
                                                       O.CAR_CONFIG_ID,
                                                       O.CAR_CONFIG_CODE,
                                                       O.CAR_COLOR_NAMECODE,
                                                       DECODE(N.FEAT_ID, '', 0, 1) AS NUM
                                                  FROM T_MDM_ORG_DLR M
                                                  LEFT JOIN (SELECT T.CAR_SERIES_ID,
                                                                   T.CAR_SERIES_CODE,
                                                                   T.BASE_SERIES_ID,
                                                                   T.BASE_SERIES_CODE,
                                                                   T.SMALL_CAR_TYPE_CODE,
                                                                   T.CAR_CONFIG_ID,
                                                                   T.CAR_CONFIG_CODE,
                                                                   T.CAR_COLOR_NAMECODE,
T.CAR_COLOR_ID,
T.CAR_INCOLOR_ID
                                                              FROM V_VE_OEM_PRODUCT T
                                                             WHERE T.IS_ENABLE = '1'");
                        // These product-list filters and the IS_SUPPLY and brand conditions mirror
                        // the color branch. A change to one branch needs the same change in the
                        // other.
                        if (dicParam.ContainsKey("CAR_CONFIG_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
                        {
                            sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "T.CAR_CONFIG_ID", 600));
                        }
                        if (dicParam.ContainsKey("CAR_COLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
                        {
                            sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "T.CAR_COLOR_ID", 600));
                        }
                        if (dicParam.ContainsKey("IS_SUPPLY") && dicParam["IS_SUPPLY"].ToString() == "0")//供给状态
                        {
                            sqlParser.Sql("                 AND T.SUPPLY_STATUS IN ('SP', 'TP')");
                        }
                        if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                        {
                            sqlParser.Sql("        AND    T.CAR_BRAND_CODE = '" + dicParam["CAR_BRAND_CODE"].Replace("'", "''") + "'");
                        }
                        // Same delivery subquery N as the color branch: one report row per VIN,
                        // the feat_type '4' rows excluded, and detail rows with an abnormal type
                        // skipped.
                        sqlParser.Sql(@"                     ) O ON 1 = 1
                                                  LEFT JOIN (SELECT B.FEAT_ID, B.DLR_ID, D.CAR_CONFIG_ID, b.vin, b.feat_type, B.CAR_COLOR_ID, B.CAR_INCOLOR_ID
                                                              FROM (select * from (
SELECT row_number()over(partition by fr.vin order by fr.del_type) rm, fr.*
FROM T_VE_BU_DELIVER_FEAT_REPORT fr WHERE fr.feat_type<>'4' 
) t where t.rm=1) B,
                                                                   T_VE_BU_SALE_ORDER          C,
                                                                   T_VE_BU_SALE_ORDER_D        D
                                                             WHERE C.SALE_ORDER_CODE = B.ORDER_CODE
                                                               AND C.SALE_ORDER_ID = D.SALE_ORDER_ID AND NVL(D.ABNORMAL_TYPE,'0')='0' ");
                        if (dicParam.ContainsKey("CAR_CONFIG_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
                        {
                            sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "D.CAR_CONFIG_ID", 600));
                        }
                        if (dicParam.ContainsKey("CAR_COLOR_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
                        {
                            sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "D.CAR_COLOR_ID", 600));
                        }
                        if (dicParam.ContainsKey("BEGIN_DATE") && !StringHelper.IsNullOrEmpty(dicParam["BEGIN_DATE"].ToString()))
                        {
                            sqlParser.Sql(" AND B.DELIVERY_DATE>=TO_DATE('" + dicParam["BEGIN_DATE"].ToString().Replace("'", "''") + "','yyyy-mm-dd')");
                        }
                        if (dicParam.ContainsKey("END_DATE") && !StringHelper.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
                        {
                            sqlParser.Sql(" AND B.DELIVERY_DATE<TO_DATE('" + dicParam["END_DATE"].ToString().Replace("'", "''") + "','yyyy-mm-dd')+1");
                        }

                        // The join conditions are unchanged, so colors still match exactly inside
                        // the subquery; only the outer grouping removes the color breakdown.
                        sqlParser.Sql(@"                           AND C.SALE_TYPE_ID IN ('4','5', '6')) N ON M.DLR_ID =
                                                                                                      N.DLR_ID
                                                                                                  AND O.CAR_CONFIG_ID =
                                                                                                      N.CAR_CONFIG_ID
AND O.CAR_COLOR_ID=N.CAR_COLOR_ID AND O.CAR_INCOLOR_ID=N.CAR_INCOLOR_ID
                                                                 INNER JOIN V_CYVATRA_DLR_ORG_VE P ON P.DLR_ID = M.DLR_ID             
                                                                 WHERE M.COMP_TYPE = 'D'");

                        if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                        {
                            sqlParser.Sql(" AND M.CAR_BRAND_CODE = '" + dicParam["CAR_BRAND_CODE"].Replace("'", "''") + "'");
                        }
                        // Same dealer restriction as the color branch: an explicit DLR_ID list,
                        // otherwise the dealers returned for USER_ID.
                        if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
                        {
                            sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "M.DLR_ID", 600));
                        }
                        else
                        {
                            IDictionary<string, string> dicParamTemp = new Dictionary<string, string>();
                            dicParamTemp["USER_ID"] = dicParam["USER_ID"];
                            DCommonRule dCommonRule = new DCommonRule();
                            string strDlrIdVal = dCommonRule.QueryUserDealer(dicParamTemp);
                            sqlParser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIdVal, "M.DLR_ID", 600));
                        }
                        // The GROUP BY has no color columns, so rows for different colors of one
                        // configuration fold into one sum.
                        sqlParser.Sql(@"       ) T
                                         GROUP BY AREA_NAME,
                                                  BIG_AREA_NAME,
                                                  SMALL_AREA_NAME,
                                                  PROVINCE_NAME,
                                                  CITY_NAME,
                                                  DLR_ID,
                                                  DLR_SHORT_NAME,
                                                  CAR_SERIES_CODE,
                                                  BASE_SERIES_CODE,
                                                  SMALL_CAR_TYPE_CODE,
                                                  CAR_CONFIG_ID,
                                                  CAR_CONFIG_CODE                                  
                                         ORDER BY AREA_NAME,
                                                  BIG_AREA_NAME,
                                                  SMALL_AREA_NAME,
                                                  PROVINCE_NAME,
                                                  CITY_NAME,
                                                  DLR_ID,
                                                  DLR_SHORT_NAME,
                                                  CAR_SERIES_CODE,
                                                  BASE_SERIES_CODE,
                                                  SMALL_CAR_TYPE_CODE,
                                                  CAR_CONFIG_CODE                                  
                                        ");
                    }
                }
                // Layout "2" breaks deliveries to VIP intent customers down by the buyer category
                // name looked up from BUY_USER_ID, rather than by configuration.
                if (dicParam["SHOW_TYPE"].ToString() == "2")
                {

                    // Starts from the dealer organisation view p with no product cross join. A
                    // dealer without matching deliveries therefore yields one row with null series
                    // codes, a null category and NUM 0. The CNCODE columns are aliased to the same
                    // names used in layout 1. N also carries C.BUY_USER_ID for the category lookup
                    // further down.
                    sqlParser.Sql(@"select area_name,
       big_area_name,
       small_area_name,
       province_name,
       city_name,
       dlr_id,
       dlr_short_name,
       car_series_code,
       base_series_code,
       lookup_value_name,
       sum(num) as num
  from (select p.area_name,
               p.BIG_AREA_NAME,
               p.SMALL_AREA_NAME,
               p.PROVINCE_NAME,
               p.CITY_NAME,
               p.dlr_id,
               p.dlr_short_name,
               o.CAR_SERIES_CNCODE as car_series_code,
               o.BASE_SERIES_CNCODE as base_series_code,
               f.lookup_value_name,
               DECODE(N.FEAT_ID, '', 0, 1) AS NUM
          from v_cyvatra_dlr_org_ve p
          left join (SELECT B.FEAT_ID,
                           B.DLR_ID,
                           D.CAR_CONFIG_ID,
                           b.vin,
                           b.feat_type,
                           B.CAR_COLOR_ID,
                           B.CAR_INCOLOR_ID,
                           C.BUY_USER_ID
                      FROM (select *
                              from (SELECT row_number() over(partition by fr.vin order by fr.del_type) rm,
                                           fr.*
                                      FROM T_VE_BU_DELIVER_FEAT_REPORT fr
                                     WHERE fr.feat_type <> '4') t
                             where t.rm = 1) B,
                           T_VE_BU_SALE_ORDER C,
                           T_VE_BU_SALE_ORDER_D D
                     WHERE C.SALE_ORDER_CODE = B.ORDER_CODE
                       AND C.SALE_ORDER_ID = D.SALE_ORDER_ID
                       AND NVL(D.ABNORMAL_TYPE,'0')='0' ");    // 不统计被拦截的订单
                    if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("BEGIN_DATE")))
                    {
                        // Unlike layout 1, the date is not concatenated into the text. It is
                        // written as the placeholder @BEGIN_DATE and registered under the key
                        // BEGIN_DATE with text type, while the dictionary itself reaches the
                        // parser in Query.
                        sqlParser.Sql("BEGIN_DATE", " and b.delivery_date>= to_date(@BEGIN_DATE, 'YYYY-MM-DD')", DbDataType.Text);
                    }
                    if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("END_DATE")))
                    {
                        // Same +1 rule as layout 1: the whole end day is included.
                        sqlParser.Sql("END_DATE", " AND B.DELIVERY_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD')+1", DbDataType.Text);
                    }
                    if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("CAR_CONFIG_ID")))
                    {
                        // Here the configuration is filtered on the delivery report row b, while
                        // the color is filtered on the order detail d.
                        sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "b.car_config_id", 600));
                    }
                    if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("CAR_COLOR_ID")))
                    {
                        sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "d.CAR_COLOR_ID", 600));
                    }
                    // Closes N. Only sale types 4, 5 and 6 are kept, and only orders whose
                    // customer intent appears among VIP intents with VIP type 2A, 2B or 2C. N
                    // joins p on dealer alone. The product view o is then left-joined on
                    // configuration, exterior color and interior color.
                    sqlParser.Sql(@"
                       AND C.SALE_TYPE_ID IN ('4', '5', '6')
                       AND C.CUST_INTENT_ID IN
                           (SELECT CI.INTENT_CUST_NO
                              FROM T_MDM_DLR_CUST_INTENT CI
                             WHERE CI.IS_VIP = '1'
                               AND CI.VIP_TYPE_CODE IN ('2A', '2B', '2C'))) N on N.dlr_id =
                                                                                 p.dlr_id
          left join v_ve_base_cartypeconfigcolor o on o.car_config_id =
                                                      n.car_config_id
                                                  and o.car_color_id =
                                                      n.car_color_id
                                                  and o.car_incolor_id =
                                                      n.car_incolor_id");
                    // This condition ends up in o's ON clause, so a product outside SP or TP only
                    // leaves the o columns null and does not remove the delivery row. The WHERE
                    // condition added further down does the actual filtering.
                    if (dicParam.ContainsKey("IS_SUPPLY") && dicParam["IS_SUPPLY"].ToString() == "0")
                    {
                        sqlParser.Sql("                 AND o.SUPPLY_STATUS IN ('SP', 'TP')");
                    }
                    // VE0216 lookup values map BUY_USER_ID to a display name; a buyer with no
                    // enabled match gets a null name. WHERE 1 = 1 lets every optional filter below
                    // begin with AND.
                    sqlParser.Sql(@"
          left join (select lookup_value_name, lookup_value_code
                      from t_cyvatra_lookup_value
                     where lookup_type_code = 'VE0216'
                       AND is_enable = '1') f on f.lookup_value_code =
                                                 n.BUY_USER_ID
         where 1 = 1");
                    if (dicParam.ContainsKey("IS_SUPPLY") && dicParam["IS_SUPPLY"].ToString() == "0")
                    {
                        // Keeps dealers with no delivery (FEAT_ID null) but drops delivered rows
                        // whose product is not SP or TP. Example: a delivery whose product has
                        // another supply status leaves o's columns null through the ON condition,
                        // and this test then removes the row.
                        sqlParser.Sql(" AND (N.FEAT_ID IS NULL OR o.SUPPLY_STATUS IN ('SP', 'TP'))");
                    }
                    // Unlike layout 1, there is no fallback to the user's dealer list here; an
                    // empty DLR_ID leaves every dealer in the view.
                    if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DLR_ID")))
                    {
                        sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "P.DLR_ID", 600));
                    }
                    // The configuration and color lists are applied a second time, to the
                    // left-joined product columns in the outer WHERE clause.
                    if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("CAR_CONFIG_ID")))
                    {
                        sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "O.car_config_id", 600));
                    }
                    if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("CAR_COLOR_ID")))
                    {
                        sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "O.CAR_COLOR_ID", 600));
                    }
                    // Closes tm and groups by buyer category name, so one dealer and series can
                    // appear once per category, including a null category.
                    sqlParser.Sql(@") tm
 where 1 = 1
 GROUP BY AREA_NAME,
          BIG_AREA_NAME,
          SMALL_AREA_NAME,
          PROVINCE_NAME,
          CITY_NAME,
          DLR_ID,
          DLR_SHORT_NAME,
          CAR_SERIES_CODE,
          BASE_SERIES_CODE,
          LOOKUP_VALUE_NAME
 ORDER BY AREA_NAME,
          BIG_AREA_NAME,
          SMALL_AREA_NAME,
          PROVINCE_NAME,
          CITY_NAME,
          DLR_ID,
          DLR_SHORT_NAME,
          CAR_SERIES_CODE,
          BASE_SERIES_CODE,
          LOOKUP_VALUE_NAME
");

                }

                // The whole dictionary goes to Query, which is where the named dates of layout 2
                // can be supplied; the concatenated literals of layout 1 need nothing from it.
                DataTable result = sqlParser.Query(dicParam);

                return result;
            }
        }

        /// <summary>
        /// Builds two complete statements, one for all deliveries and one for VIP deliveries,
        /// applies the same filters to both, and runs only the one that SHOW_TYPE selects. There is
        /// no GROUP BY: each delivered vehicle is one row with CAR_NUM 1, so any totalling happens
        /// outside this method. The date keys here are S_DELIVERY_DATE and E_DELIVERY_DATE, not
        /// BEGIN_DATE and END_DATE.
        /// </summary>
        public DataTable QueryHandcarBigCustomer_2(IDictionary<string, string> dicParam)
        {
            // All joins are inner joins. A vehicle appears only if it has a delivery row, a sale
            // order, a detail row with the same VIN, a product row and a dealer organisation row,
            // and no zero rows are produced for dealers without deliveries.
            StringBuilder sbr = new StringBuilder();

            sbr.Append(@"SELECT F.AREA_NAME,
                   F.BIG_AREA_NAME,
                   F.SMALL_AREA_NAME,
                   F.PROVINCE_NAME,
                   F.CITY_NAME,
                   F.DLR_ID,
                   F.DLR_SHORT_NAME,
                   E.CAR_SERIES_ID,
                   E.CAR_SERIES_CODE,
                   E.BASE_SERIES_ID,
                   E.BASE_SERIES_CODE,
                   E.SMALL_CAR_TYPE_CODE,
                   E.CAR_CONFIG_ID,
                   E.CAR_CONFIG_CODE,
                   E.CAR_COLOR_NAMECODE,
                   1 as CAR_NUM
              FROM V_VE_BU_DELIVER_FEAT_REPORT B,
                   T_VE_BU_SALE_ORDER          C,
                   T_VE_BU_SALE_ORDER_D        D,
                   V_VE_OEM_PRODUCT            E,
                   V_CYVATRA_DLR_ORG_VE            F
             WHERE C.SALE_ORDER_CODE = B.ORDER_CODE
               and D.Vin = b.VIN
               AND C.SALE_ORDER_ID = D.SALE_ORDER_ID
               and b.CAR_BRAND_CODE = c.car_brand_code
               AND E.CAR_CONFIG_ID = B.CAR_CONFIG_ID
               AND E.CAR_COLOR_ID = B.CAR_COLOR_ID
               AND E.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
               AND F.DLR_ID = C.DLR_ID
               AND B.FEAT_TYPE <> '4'
               AND NVL(D.ABNORMAL_TYPE, '0') = '0'
               AND C.SALE_TYPE_ID IN ('4', '5', '6')");

            // The VIP statement uses V_VE_BASE_CARTYPECONFIGCOLOR for product data and adds
            // USE_NAME through a scalar subquery on the VE0216 lookup, which yields null when no
            // enabled value matches BUY_USER_ID. The customer intent must be a VIP of type 2A, 2B
            // or 2C.
            StringBuilder vipSbr = new StringBuilder();
            vipSbr.Append(@"SELECT F.AREA_NAME,
                   F.BIG_AREA_NAME,
                   F.SMALL_AREA_NAME,
                   F.PROVINCE_NAME,
                   F.CITY_NAME,
                   F.DLR_ID,
                   F.DLR_SHORT_NAME,
                   E.CAR_SERIES_ID,
                   E.CAR_SERIES_CODE,
                   E.BASE_SERIES_ID,
                   E.BASE_SERIES_CODE,
                   E.SMALL_CAR_TYPE_CODE,
                   E.CAR_CONFIG_ID,
                   E.CAR_CONFIG_CODE,
                   E.CAR_COLOR_NAMECODE,
                   (SELECT LV.LOOKUP_VALUE_NAME
                      FROM T_CYVATRA_LOOKUP_VALUE LV
                     WHERE LOOKUP_TYPE_CODE = 'VE0216'
                       AND IS_ENABLE = '1'
                       AND LV.LOOKUP_VALUE_CODE = C.BUY_USER_ID) USE_NAME,
                   1 AS CAR_NUM
              FROM V_VE_BU_DELIVER_FEAT_REPORT  B,
                   T_VE_BU_SALE_ORDER           C,
                   T_VE_BU_SALE_ORDER_D         D,
                   V_VE_BASE_CARTYPECONFIGCOLOR E,
                   V_CYVATRA_DLR_ORG_VE             F
             WHERE C.SALE_ORDER_CODE = B.ORDER_CODE
               AND D.VIN = B.VIN
               AND C.SALE_ORDER_ID = D.SALE_ORDER_ID
               AND B.CAR_BRAND_CODE = C.CAR_BRAND_CODE
               AND E.CAR_CONFIG_ID = B.CAR_CONFIG_ID
               AND E.CAR_COLOR_ID = B.CAR_COLOR_ID
               AND E.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
               AND F.DLR_ID = C.DLR_ID
               AND B.FEAT_TYPE <> '4'
               AND NVL(D.ABNORMAL_TYPE, '0') = '0'
               AND C.SALE_TYPE_ID IN ('4', '5', '6')
               AND C.CUST_INTENT_ID IN
                   (SELECT CI.INTENT_CUST_NO
                      FROM T_MDM_DLR_CUST_INTENT CI
                     WHERE CI.IS_VIP = '1'
                       AND CI.VIP_TYPE_CODE IN ('2A', '2B', '2C'))");

            // sWhere is reused for each filter and appended to both builders right away, so
            // whichever statement SHOW_TYPE picks later carries identical conditions.
            string sWhere = "";
           
            // The fragment built by SplitJointWhereStr for the brand is appended as it comes, so
            // it has to carry its own leading AND.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sWhere = StringHelper.SplitJointWhereStr("C.CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"]);
                sbr.Append(sWhere);
                vipSbr.Append(sWhere);
            }
            // The dealer is filtered on the order header C. This path has no fallback to the
            // user's dealers when DLR_ID is empty.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sWhere = StringHelper.SplitJointWhereStr("C.DLR_ID", dicParam["DLR_ID"]);
                sbr.Append(sWhere);
                vipSbr.Append(sWhere);
            }

            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                sWhere = StringHelper.SplitJointWhereStr("B.CAR_CONFIG_ID", dicParam["CAR_CONFIG_ID"]);
                sbr.Append(sWhere);
                vipSbr.Append(sWhere);
            }

            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                sWhere = StringHelper.SplitJointWhereStr("B.CAR_COLOR_ID", dicParam["CAR_COLOR_ID"]);
                sbr.Append(sWhere);
                vipSbr.Append(sWhere);
            }

            if (dicParam.ContainsKey("S_DELIVERY_DATE") && !string.IsNullOrEmpty(dicParam["S_DELIVERY_DATE"]))
            {
                // The start date is inclusive from midnight. Quotes are doubled so the value stays
                // inside the TO_DATE literal.
                sWhere = " AND B.DELIVERY_DATE >= TO_DATE('" + dicParam["S_DELIVERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD')";
                sbr.Append(sWhere);
                vipSbr.Append(sWhere);
            }

            if (dicParam.ContainsKey("E_DELIVERY_DATE") && !string.IsNullOrEmpty(dicParam["E_DELIVERY_DATE"]))
            {
                // The +1 day with < includes every delivery time on the end date itself.
                sWhere = " AND B.DELIVERY_DATE < TO_DATE('" + dicParam["E_DELIVERY_DATE"].Replace("'", "''") + "','YYYY-MM-DD')+1";
                sbr.Append(sWhere);
                vipSbr.Append(sWhere);
            }
            // In the VIP statement, E is the color configuration view rather than
            // V_VE_OEM_PRODUCT, so SUPPLY_STATUS is read from a different source in each
            // statement.
            if (dicParam.ContainsKey("IS_SUPPLY") && dicParam["IS_SUPPLY"].ToString() == "0")//供给状态
            {
                sWhere = "  AND E.SUPPLY_STATUS IN ('SP', 'TP')";
                sbr.Append(sWhere);
                vipSbr.Append(sWhere);
            }
            // dt stays null when SHOW_TYPE is missing or is neither "1" nor "2", and the method
            // then returns null without querying.
            DataTable dt = null;
            // The parser is created only after both statements are finished, so it receives one
            // whole statement in a single Sql call.
            SqlQueryParser sqlParser = new SqlQueryParser();

            if (dicParam.ContainsKey("SHOW_TYPE") && dicParam["SHOW_TYPE"] == "1")
            {
                sqlParser.Sql(sbr.ToString());
                dt = sqlParser.Query(dicParam);
            }
            else if (dicParam.ContainsKey("SHOW_TYPE") && dicParam["SHOW_TYPE"] == "2")
            {
                sqlParser.Sql(vipSbr.ToString());
                dt = sqlParser.Query(dicParam);
            }

            return dt;
        }
        #endregion
    }
}
