/*
 * Builds and runs Oracle queries for a dealer stock-age report. The report returns one row per car
 * in dealer stock, labelled with a month bucket by how long ago the car entered stock. The file
 * also returns row counts for the same selections and, for one dealer, the number of cars older
 * than 90 days. Each report method creates its own SqlQueryParser, appends a fixed SQL body, then
 * appends optional filters from the dictionary in a set order before closing the inner query and
 * adding the ORDER BY. The list and count methods send TYPE_TIME = "HIS" to versions that read a
 * monthly snapshot table instead of live stock, and the list methods page results only when
 * SHOWTYPE is "4". Dealer scope comes from DLR_ID_LIST, or failing that from the dealers that
 * DCommonRule resolves for USER_ID.
 */
using System;
using System.Collections.Generic;
using System.Data;

using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 车辆库龄统计报表
    /// </summary>
    public class DDLRStockAgeStatistics
    {
        /// <summary>
        /// 查询车辆库龄统计表的基础信息
        /// </summary>
        /// <param name="dicParam">查询参数</param>
        /// <returns>车辆库龄统计表的信息</returns>
        public DataTable QueryDLRStockAgeStatistics(IDictionary<string, string> dicParam)
        {

            // Any TYPE_TIME other than "HIS", or none at all, takes the live-stock branch below;
            // the history branch reads the monthly snapshot table and selects one snapshot by
            // HIS_RECORD_TIME.
            if (dicParam.ContainsKey("TYPE_TIME") && dicParam["TYPE_TIME"].ToString() == "HIS")
            {
                return QueryDLRStockAgeStatisticsHIS(dicParam);

            }
            else
            {

                // A fresh parser is made per call, and each Sql call adds to its statement text,
                // so the order of the calls below is the order of the clauses in the final SQL.
                SqlQueryParser query = new SqlQueryParser();

                // Opens an inline view N that stays open until the ORDER BY appended after the
                // filters, so every filter added before then lands in N's WHERE. TIMESPAN buckets
                // LAST_IN_DLRSTOCK_DATE in calendar months against the database clock: a car
                // stocked 45 days ago fails the first test, because it is older than
                // ADD_MONTHS(SYSDATE,-1), and passes the third, giving '2个月'; one 18 months old
                // gets '12个月以上', one 30 months old '24个月以上'. A NULL date is labelled '1个月', while
                // a date on or after SYSDATE + 1 matches no branch and leaves TIMESPAN NULL.
                query.Sql(@"SELECT '全国' Country,
                           N.AREA_NAME,
                           N.AREA_ID,
                           N.BIG_AREA_NAME,
                           N.SMALL_AREA_NAME,
                           N.PROVINCE_NAME,
                           N.CITY_NAME,
                           N.DLR_ID,
                           N.DLR_SHORT_NAME,
                           N.VIN,
                           N.CAR_BRAND_CN,
                           N.CAR_SERIES_CNCODE,
                           N.BASE_SERIES_CNCODE,
                           N.SMALL_CAR_TYPE_CODE,
                           N.CAR_CONFIG_CODE,
                           N.QTY,
                           N.TIMESPAN,
                           N.TIMEOLD,
                           N.CAR_COLOR_NAMECODE,
                           N.CAR_INCOLOR_NAMECODE,
                           N.FIRST_IN_HOSTSTOCK_DATE,
                           N.FIRST_IN_DLRSTOCK_DATE,
                           N.MOVE_STATE_NAME,
                           N.CAR_LOCATION,
                           N.OUT_COMFIRM_DATE,
                           N.REMARK,
                           N.ENGINE_NO
                      FROM  (SELECT VD.AREA_NAME,
                          VD.AREA_ID,
                          VD.BIG_AREA_NAME,
                          VD.SMALL_AREA_NAME,
                          VD.PROVINCE_NAME,
                          VD.CITY_NAME,
                          VD.DLR_SHORT_NAME,
                          AA.DLR_ID,
                          A.LAST_IN_DLRSTOCK_DATE,
                          A.VIN,
                          M.CAR_BRAND_CODE,
                          B.CAR_BRAND_CN,
                          B.CAR_SERIES_CODE,
                          B.CAR_SERIES_CNCODE,
                          B.BASE_SERIES_CODE,
                          B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                          B.SMALL_CAR_TYPE_CODE,
                          B.CAR_CONFIG_CODE,
                          CASE
                            WHEN A.LAST_IN_DLRSTOCK_DATE < SYSDATE + 1 AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -1) THEN
                             '1个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE IS NULL THEN
                             '1个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -1) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -2) THEN
                             '2个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -2) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -3) THEN
                             '3个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -3) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -4) THEN
                             '4个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -4) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -5) THEN
                             '5个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -5) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -6) THEN
                             '6个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -6) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -7) THEN
                             '7个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -7) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -8) THEN
                             '8个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -8) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -9) THEN
                             '9个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -9) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -10) THEN
                             '10个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -10) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -11) THEN
                             '11个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -11) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -12) THEN
                             '12个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -12) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -24) THEN
                             '12个月以上'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -24) THEN
                             '24个月以上'
                          END TIMESPAN,
                          1 AS QTY,
                          '库龄时间' TIMEOLD,
                          D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                          E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                          TO_CHAR(A.FIRST_IN_HOSTSTOCK_DATE,
                                  'YYYY-MM-DD HH24:MI:SS') FIRST_IN_HOSTSTOCK_DATE,
                          TO_CHAR(A.FIRST_IN_DLRSTOCK_DATE,
                                  'YYYY-MM-DD HH24:MI:SS') FIRST_IN_DLRSTOCK_DATE, /*专营店入库时间*/
                          A.MOVE_STATE, /*流转状态*/
                          F_DB_GETLOOKVALUE('VE0212', A.MOVE_STATE, '') MOVE_STATE_NAME, /*流转状态名*/
                          TO_CHAR(A.OUT_COMFIRM_DATE,
                                  'YYYY-MM-DD HH24:MI:SS') OUT_COMFIRM_DATE, /*出货确认时间*/
                          SH.CAR_HOUSE_NAME || '.' || SA.CAR_AREA_NAME || '.' ||
                          SP.CAR_PLACE_NAME AS CAR_LOCATION,
                          A.REMARK,
                          M.ENGINE_NO
                     FROM (SELECT VIN, DLR_ID
                             FROM T_MDM_DLR_CAR_STORE S
                            WHERE 1 = 1
                              AND S.MOVE_STATE IN
                                  ('PM910', 'DS012', 'SM003', 'DS063', 'DS065', 'PR009', 'PR100', 'PR800', 'PR801') 
                              AND S.DLR_ID <> 'HOST'

                           UNION ALL

                           SELECT PD.VIN, PD.DLR_ID
                             FROM T_VE_BU_PUR_ORDER_D PD,T_MDM_DLR_CAR_STORE DCS
                             WHERE  PD.VIN = DCS.VIN 
                             AND PD.PUR_STATUS = '700'
                             AND DCS.MOVE_STATE IN
                               ('PM700', 'PM800', 'PL040', 'PL041', 'PL042', 'HS082', 'HS001', 'PR009')
                           ) AA,
                          T_MDM_ORG_DLR W,
                          V_CYVATRA_DLR_ORG_VE VD,
                          T_MDM_DLR_CAR_STORE A,
                          T_MDM_DLR_CAR M,
                          VE.V_VE_BASE_CARTYPECONFIG_MV B,
                          T_MDM_CAR_COLOR D,
                          T_MDM_CAR_INCOLOR E,
                          T_VE_DB_CAR_STOCK_AREA SA,
                          T_VE_DB_CAR_STOCK_PLACE SP,
                          T_VE_DB_CAR_STOCK_HOUSE SH
                    WHERE 1 = 1
                      AND W.DLR_ID = AA.DLR_ID
                      AND VD.DLR_ID=W.PARENT_DLR_ID
                      AND AA.VIN = A.VIN
                      AND M.VIN = A.VIN
                      AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                      AND D.CAR_COLOR_ID = M.CAR_COLOR_ID
                      AND E.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID
                      AND A.CAR_STOCK_HOUSE_ID = SH.CAR_STOCK_HOUSE_ID(+)
                      AND A.CAR_STOCK_AREA_ID = SA.CAR_STOCK_AREA_ID(+)
                      AND A.CAR_STOCK_PLACE_ID = SP.CAR_STOCK_PLACE_ID(+)                     
                        ");
                // A non-empty DLR_ID_LIST wins and USER_ID is then ignored. The condition is on
                // VD.DLR_ID, which the joins reach through W.PARENT_DLR_ID, so it matches the
                // parent organisation of the dealer holding the car rather than AA.DLR_ID itself.
                if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"].ToString() != string.Empty)
                {
                    query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "VD.DLR_ID"));
                }
                else
                {
                    // With neither a DLR_ID_LIST nor a USER_ID, no dealer condition is added and
                    // the query spans every dealer the joins reach.
                    if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"]))
                    {
                        // Only USER_ID is passed on to the dealer lookup; the rest of dicParam
                        // stays out of it.
                        IDictionary<string, string> dicUserDealer = new Dictionary<string, string>();
                        dicUserDealer["USER_ID"] = dicParam["USER_ID"];
                        DCommonRule dao = new DCommonRule();
                        // The lookup returns the user's dealers as one string, which goes through
                        // the same OR-condition builder as an explicit DLR_ID_LIST.
                        string dlrIds = dao.QueryUserDealer(dicUserDealer);
                        query.Sql(StringHelper.GetQueryConditionUseOr(dlrIds, "VD.DLR_ID"));
                    }
                }

                // In the keyed Sql form, the key given to Sql carries the same name as the
                // @CAR_BRAND_CODE placeholder and as the dicParam entry, so all three must be
                // renamed together.
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString() != string.Empty)
                {
                    query.Sql("CAR_BRAND_CODE", @"  AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                }


                //导入专营店库存日期（查询的入库日期条件）
                if (dicParam.ContainsKey("DLR_IN_DATE") && dicParam["DLR_IN_DATE"].ToString() != string.Empty)
                {
                    // Adding one day to the parsed date moves the cut-off to midnight of the
                    // following day, so cars stocked at any time on the given day are kept; the
                    // value must fit the 'YYYY-MM-DD' mask.
                    query.Sql("DLR_IN_DATE", "AND A.LAST_IN_DLRSTOCK_DATE < TO_DATE(@DLR_IN_DATE, 'YYYY-MM-DD') + 1");
                }

                //主机厂入库日期

                if (dicParam.ContainsKey("PV_IN_DATE") && dicParam["PV_IN_DATE"].ToString() != string.Empty)
                {
                    // The same whole-day rule applies to LAST_IN_HOSTSTOCK_DATE, a column that
                    // only this filter reads and that the select list never returns.
                    query.Sql("PV_IN_DATE", "AND A.LAST_IN_HOSTSTOCK_DATE < TO_DATE(@PV_IN_DATE, 'YYYY-MM-DD') + 1");
                }

                // Closes N, so any filter on the inner tables must be appended above this call.
                // Sorting by LENGTH first puts single-digit buckets ahead of two-digit ones. '2个月'
                // has 3 characters and '10个月' has 4, so the text order that would put '10个月'
                // before '2个月' is avoided. The two 6-character labels then order by text, '12个月以上'
                // before '24个月以上'.
                query.Sql(@" ORDER BY LENGTH(TIMESPAN),TIMESPAN) N ");

                //导出最底层数据
                string showType = dicParam["SHOWTYPE"].ToString();
                // SHOWTYPE is read with the indexer, so a dictionary without that key throws
                // KeyNotFoundException. "4" selects the detail export, ordered by dealer and model
                // and fetched a page at a time. Any other value loads the whole result ordered by
                // bucket first.
                if (showType == "4")
                {
                    query.Sql(@" ORDER BY 
                               N.DLR_SHORT_NAME,
                              N.CAR_BRAND_CN,
                              N.CAR_SERIES_CNCODE,
                              N.BASE_SERIES_CNCODE,
                              N.SMALL_CAR_TYPE_CODE,
                              N.CAR_CONFIG_CODE ");

                    // QueryPage returns a dictionary whose StaticConstant.DT_RESULT entry holds
                    // the page. The cast throws if the return value is not an IDictionary<string,
                    // object>, and the as-conversion yields null if that entry is not a DataTable.
                    var dataTable = ((IDictionary<string, object>)query.QueryPage(dicParam))[StaticConstant.DT_RESULT] as DataTable;
                    return dataTable;
                }

                // Repeats the length-then-text bucket order used inside N, then walks the region
                // hierarchy down to dealer and model, so the rows of one bucket stay together.
                query.Sql(@"   ORDER BY LENGTH(TIMESPAN),
                                  TIMESPAN,
                                  N.AREA_NAME,
                               N.BIG_AREA_NAME,
                               N.SMALL_AREA_NAME,
                               N.PROVINCE_NAME,
                               N.CITY_NAME,
                               N.DLR_SHORT_NAME,
                               N.CAR_BRAND_CN,
                               N.CAR_SERIES_CNCODE,
                               N.BASE_SERIES_CNCODE,
                               N.SMALL_CAR_TYPE_CODE,
                               N.CAR_CONFIG_CODE ");

                // This call is unpaged, so every matching row is loaded into one DataTable.
                var dataTable2 = query.Query(dicParam);


                return dataTable2;
            }
        }

        /// <summary>
        /// 查询车辆库龄统计表的信息-合计值
        /// </summary>
        /// <param name="dicParam">查询参数</param>
        /// <returns>车辆库龄统计表的信息-合计值</returns>
        public DataTable QueryDLRStockAgeStatisticsTotal(IDictionary<string, string> dicParam)
        {
            // Uses the same TYPE_TIME switch as the list method, so a count and its list come from
            // the same source table.
            if (dicParam.ContainsKey("TYPE_TIME") && dicParam["TYPE_TIME"].ToString() == "HIS")
            {
                return QueryDLRStockAgeStatisticsTotalHIS(dicParam);

            }
            else
            {

                SqlQueryParser query = new SqlQueryParser();

                // Wraps the whole list query as inline view TTT and counts its rows, giving a
                // one-row table with a COUNT column. The closing parenthesis and alias are
                // appended last, after the ORDER BY.
                query.Sql(@"SELECT  COUNT(1) AS COUNT
                         FROM (");
                // Same body as the list query minus the Country column. AA gathers cars from two
                // sources: store rows in the first set of move states outside 'HOST', and
                // purchase-order lines with PUR_STATUS '700' whose store row is in the second set.
                // UNION ALL keeps duplicates, so a VIN matched by both branches (PR009 is in both
                // lists) gives two rows. Colour, interior colour and configuration are inner
                // joins, so a car lacking any of them drops out. Stock house, area and place are
                // outer joins, and since Oracle's || treats NULL as empty, a car with none yields
                // CAR_LOCATION '..'.
                query.Sql(@"SELECT N.AREA_NAME,
                               N.AREA_ID,
                               N.BIG_AREA_NAME,
                               N.SMALL_AREA_NAME,
                               N.PROVINCE_NAME,
                               N.CITY_NAME,
                               N.DLR_ID,
                               N.DLR_SHORT_NAME,
                               N.VIN,
                               N.CAR_BRAND_CN,
                               N.CAR_SERIES_CNCODE,
                               N.BASE_SERIES_CNCODE,
                               N.SMALL_CAR_TYPE_CODE,
                               N.CAR_CONFIG_CODE,
                               N.QTY,
                               N.TIMESPAN,
                               N.TIMEOLD,
                               N.CAR_COLOR_NAMECODE,
                               N.CAR_INCOLOR_NAMECODE,
                               N.FIRST_IN_HOSTSTOCK_DATE,
                               N.FIRST_IN_DLRSTOCK_DATE,
                               N.MOVE_STATE_NAME,
                               N.CAR_LOCATION,
                               N.OUT_COMFIRM_DATE,
                               N.REMARK,
                               N.ENGINE_NO
             FROM (SELECT VD.AREA_NAME,
                          VD.AREA_ID,
                          VD.BIG_AREA_NAME,
                          VD.SMALL_AREA_NAME,
                          VD.PROVINCE_NAME,
                          VD.CITY_NAME,
                          VD.DLR_SHORT_NAME,
                          AA.DLR_ID,
                          A.LAST_IN_DLRSTOCK_DATE,
                          A.Vin,
                          M.CAR_BRAND_CODE,
                          B.CAR_BRAND_CN,
                          B.CAR_SERIES_CODE,
                          B.CAR_SERIES_CNCODE,
                          B.BASE_SERIES_CODE,
                          B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                          B.SMALL_CAR_TYPE_CODE,
                          B.CAR_CONFIG_CODE,
                          CASE
                            WHEN A.LAST_IN_DLRSTOCK_DATE < SYSDATE + 1 AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -1) THEN
                             '1个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE IS NULL THEN
                             '1个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -1) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -2) THEN
                             '2个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -2) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -3) THEN
                             '3个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -3) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -4) THEN
                             '4个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -4) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -5) THEN
                             '5个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -5) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -6) THEN
                             '6个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -6) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -7) THEN
                             '7个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -7) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -8) THEN
                             '8个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -8) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -9) THEN
                             '9个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -9) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -10) THEN
                             '10个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -10) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -11) THEN
                             '11个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -11) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -12) THEN
                             '12个月'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -12) AND
                                 A.LAST_IN_DLRSTOCK_DATE >=
                                 ADD_MONTHS(SYSDATE, -24) THEN
                             '12个月以上'
                            WHEN A.LAST_IN_DLRSTOCK_DATE <
                                 ADD_MONTHS(SYSDATE, -24) THEN
                             '24个月以上'
                          END TIMESPAN,
                          1 AS QTY,
                          '库龄时间' TIMEOLD,
                          D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                          E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                          TO_CHAR(A.FIRST_IN_HOSTSTOCK_DATE,
                                  'YYYY-MM-DD HH24:MI:SS') FIRST_IN_HOSTSTOCK_DATE,
                          TO_CHAR(A.FIRST_IN_DLRSTOCK_DATE,
                                  'YYYY-MM-DD HH24:MI:SS') FIRST_IN_DLRSTOCK_DATE, /*专营店入库时间*/
                          A.MOVE_STATE, /*流转状态*/
                          F_DB_GETLOOKVALUE('VE0212', A.MOVE_STATE, '') MOVE_STATE_NAME, /*流转状态名*/
                          TO_CHAR(A.OUT_COMFIRM_DATE,
                                  'YYYY-MM-DD HH24:MI:SS') OUT_COMFIRM_DATE, /*出货确认时间*/
                          SH.CAR_HOUSE_NAME || '.' || SA.CAR_AREA_NAME || '.' ||
                          SP.CAR_PLACE_NAME AS CAR_LOCATION,
                          A.REMARK,
                          M.ENGINE_NO
                     FROM (SELECT VIN, DLR_ID
                             FROM T_MDM_DLR_CAR_STORE S
                            WHERE 1 = 1
                              AND S.MOVE_STATE IN
                                  ('PM910', 'DS012', 'SM003', 'DS063', 'DS065', 'PR009', 'PR100', 'PR800', 'PR801') 
                              AND S.DLR_ID <> 'HOST'

                           UNION ALL

                           SELECT PD.VIN, PD.DLR_ID
                             FROM T_VE_BU_PUR_ORDER_D PD,
                                  T_MDM_DLR_CAR_STORE DCS
                             WHERE  PD.VIN = DCS.VIN 
                             AND PD.PUR_STATUS = '700'
                             AND DCS.MOVE_STATE IN ('PM700', 'PM800', 'PL040', 'PL041', 'PL042', 'HS082', 'HS001', 'PR009')
                          ) AA,
                          T_MDM_ORG_DLR W,
                          V_CYVATRA_DLR_ORG_VE VD,
                          T_MDM_DLR_CAR_STORE A,
                          T_MDM_DLR_CAR M,
                          VE.V_VE_BASE_CARTYPECONFIG_MV B,
                          T_MDM_CAR_COLOR D,
                          T_MDM_CAR_INCOLOR E,
                          T_VE_DB_CAR_STOCK_AREA SA,
                          T_VE_DB_CAR_STOCK_PLACE SP,
                          T_VE_DB_CAR_STOCK_HOUSE SH
                    WHERE 1 = 1
                      AND AA.DLR_ID=W.DLR_ID
                      AND W.PARENT_DLR_ID = VD.DLR_ID
                      AND AA.VIN = A.VIN
                      AND M.VIN = A.VIN
                      AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                      AND D.CAR_COLOR_ID = M.CAR_COLOR_ID
                      AND E.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID
                      AND A.CAR_STOCK_HOUSE_ID = SH.CAR_STOCK_HOUSE_ID(+)
                      AND A.CAR_STOCK_AREA_ID = SA.CAR_STOCK_AREA_ID(+)
                      AND A.CAR_STOCK_PLACE_ID = SP.CAR_STOCK_PLACE_ID(+)
                        ");
                // These filters must match the list method's condition for condition, or the count
                // and the list will describe different rows.
                if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"].ToString() != string.Empty)
                {
                    query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "VD.DLR_ID"));
                }
                else
                {
                    if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"]))
                    {
                        IDictionary<string, string> dicUserDealer = new Dictionary<string, string>();
                        dicUserDealer["USER_ID"] = dicParam["USER_ID"];
                        DCommonRule dao = new DCommonRule();
                        // The dealer lookup runs again here rather than sharing a result with the
                        // list query, so the count reflects the user's dealers at the moment it
                        // runs.
                        string dlrIds = dao.QueryUserDealer(dicUserDealer);
                        query.Sql(StringHelper.GetQueryConditionUseOr(dlrIds, "VD.DLR_ID"));
                    }
                }

                if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString() != string.Empty)
                {
                    query.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                }


                //导入专营店库存日期（查询的入库日期条件）
                if (dicParam.ContainsKey("DLR_IN_DATE") && dicParam["DLR_IN_DATE"].ToString() != string.Empty)
                {
                    // Each filter is added before the closing ") N" below, so it limits rows
                    // inside N and therefore the count.
                    query.Sql("DLR_IN_DATE", "AND A.LAST_IN_DLRSTOCK_DATE < TO_DATE(@DLR_IN_DATE, 'YYYY-MM-DD') + 1");
                }

                //主机厂入库日期

                if (dicParam.ContainsKey("PV_IN_DATE") && dicParam["PV_IN_DATE"].ToString() != string.Empty)
                {
                    query.Sql("PV_IN_DATE", "AND A.LAST_IN_HOSTSTOCK_DATE < TO_DATE(@PV_IN_DATE, 'YYYY-MM-DD') + 1");
                }

                // Closes N; its inner ORDER BY, like the outer one added next, does not change how
                // many rows there are.
                query.Sql(@" ORDER BY LENGTH(TIMESPAN),TIMESPAN) N ");

                //导出最底层数据
                string showType = dicParam["SHOWTYPE"].ToString();
                // The two branches differ only in the ORDER BY they append, so they return the
                // same count for any SHOWTYPE, provided the key is present.
                if (showType == "4")
                {
                    query.Sql(@"   ORDER BY 
                               N.DLR_SHORT_NAME,
                               N.CAR_BRAND_CN,
                               N.CAR_SERIES_CNCODE,
                               N.BASE_SERIES_CNCODE,
                               N.SMALL_CAR_TYPE_CODE,
                               N.CAR_CONFIG_CODE ");
                    // Closes the "FROM (" opened by the COUNT wrapper; without it the statement's
                    // parentheses do not balance.
                    query.Sql(@") TTT");
                    // Runs unpaged, so the count covers every matching row rather than one page.
                    var dataTable = query.Query(dicParam);
                    return dataTable;
                }


                query.Sql(@"   ORDER BY LENGTH(TIMESPAN),
                                  TIMESPAN,
                                  N.AREA_NAME,
                               N.BIG_AREA_NAME,
                               N.SMALL_AREA_NAME,
                               N.PROVINCE_NAME,
                               N.CITY_NAME,
                               N.DLR_SHORT_NAME,
                               N.CAR_BRAND_CN,
                               N.CAR_SERIES_CNCODE,
                               N.BASE_SERIES_CNCODE,
                               N.SMALL_CAR_TYPE_CODE,
                               N.CAR_CONFIG_CODE ");
                query.Sql(@") TTT");
                var dataTable2 = query.Query(dicParam);

                return dataTable2;
            }
        }

        /// <summary>
        /// 查询车辆库龄统计表的基础信息-历史趋势
        /// </summary>
        /// <param name="dicParam">查询参数</param>
        /// <returns>车辆库龄统计表-历史趋势的信息</returns>
        public DataTable QueryDLRStockAgeStatisticsHIS(IDictionary<string, string> dicParam)
        {

            SqlQueryParser query = new SqlQueryParser();

            // Starts from the dealer view M and left-joins inline view N, which stays open until
            // the ON clause appended after the filters. Because the join is outer, each M row that
            // passes the outer WHERE appears even when the snapshot holds no cars for that dealer,
            // with NULL car columns. CAR_LOCATION is an empty literal, which Oracle treats as
            // NULL. FIRST_IN_HOSTSTOCK_DATE carries the raw PV_INSTORE_DATE rather than formatted
            // text. TIMESPAN here buckets PV_INSTORE_DATE with the same month edges but has no
            // NULL branch, so a missing date leaves TIMESPAN NULL.
            query.Sql(@"SELECT  '全国' Country,
                               M.AREA_NAME,
                               M.AREA_ID,
                               M.BIG_AREA_NAME,
                               M.SMALL_AREA_NAME,
                               M.PROVINCE_NAME,
                               M.CITY_NAME,
                               M.DLR_ID,
                               M.DLR_SHORT_NAME,
                               N.VIN,
                               N.CAR_BRAND_CN,
                               N.CAR_SERIES_CNCODE,
                               N.BASE_SERIES_CNCODE,
                               N.SMALL_CAR_TYPE_CODE,
                               N.CAR_CONFIG_CODE,
                               N.QTY,
                               N.TIMESPAN,
                               N.TIMEOLD,
                               N.CAR_COLOR_NAMECODE,
                               N.CAR_INCOLOR_NAMECODE,
                               N.PV_INSTORE_DATE AS FIRST_IN_HOSTSTOCK_DATE ,
                               N.FIRST_IN_DLRSTOCK_DATE,
                               N.MOVE_STATE_NAME,
                               '' CAR_LOCATION,
                               N.OUT_COMFIRM_DATE,
                               N.REMARK,
                               N.ENGINE_NO
                          FROM V_CYVATRA_DLR_ORG_VE M
                          LEFT OUTER JOIN (SELECT Q.DLR_ID,
                                                   A.PV_INSTORE_DATE,
                                                   A.VIN,
                                                   M.CAR_BRAND_CODE,
                                                   B.CAR_BRAND_CN,
                                                   B.CAR_SERIES_CODE,
                                                   B.CAR_SERIES_CNCODE,
                                                   B.BASE_SERIES_CODE,
                                                   B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                                                   B.SMALL_CAR_TYPE_CODE,
                                                   B.CAR_CONFIG_CODE,
                                                   CASE
                                                     WHEN A.PV_INSTORE_DATE < SYSDATE + 1 AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -1) THEN
                                                      '1个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -1) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -2) THEN
                                                      '2个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -2) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -3) THEN
                                                      '3个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -3) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -4) THEN
                                                      '4个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -4) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -5) THEN
                                                      '5个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -5) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -6) THEN
                                                      '6个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -6) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -7) THEN
                                                      '7个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -7) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -8) THEN
                                                      '8个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -8) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -9) THEN
                                                      '9个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -9) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -10) THEN
                                                      '10个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -10) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -11) THEN
                                                      '11个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -11) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -12) THEN
                                                      '12个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -12) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -24) THEN
                                                      '12个月以上'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -24) THEN
                                                      '24个月以上'
                                                   END TIMESPAN,
                                                   1 AS QTY,
                                                   '库龄时间' TIMEOLD,
                                                    D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                                     E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                                                    /* TO_CHAR( A.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_HOSTSTOCK_DATE,*/
                                                     TO_CHAR(A.FIRST_IN_DLRSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_DLRSTOCK_DATE,/*专营店入库时间*/
                                                    A.MOVE_STATE, /*流转状态*/
                                                    F_DB_GETLOOKVALUE('VE0212', A.MOVE_STATE, '') MOVE_STATE_NAME,/*流转状态名*/
                                                    TO_CHAR(A.OUT_CONFIRIM_DATE,'YYYY-MM-DD HH24:MI:SS') OUT_COMFIRM_DATE, /*出货确认时间*/
                                                    A.REMARK,
                                                    M.ENGINE_NO
                                              FROM VE.T_VE_MONTHLY_DLR_STORAGE   A,
                                                   T_MDM_ORG_DLR                 W,
                                                   T_MDM_ORG_DLR                 Q,
                                                   T_MDM_DLR_CAR                 M,
                                                   VE.V_VE_BASE_CARTYPECONFIG_MV B,
                                                   T_MDM_CAR_COLOR               D,
                                                   T_MDM_CAR_INCOLOR             E
                                             WHERE 1 = 1
                                               AND A.DLR_ID = W.DLR_ID
                                               AND W.PARENT_DLR_ID = Q.DLR_ID
                                               AND A.MOVE_STATE IN ('PM910', 'DS012', 'SM003', 'DS063', 'DS065', 'PR009', 'PR100', 'PR800',
                                                    'PR801','PM700', 'PM800', 'PL040', 'PL041', 'PL042', 'HS082', 'HS001') 
                                               AND M.VIN = A.VIN
                                               AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                                               AND D.CAR_COLOR_ID = M.CAR_COLOR_ID
                                               AND E.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID
                                               AND A.DLR_ID <> 'HOST'
                        ");

            // Inside N the scope is on Q.DLR_ID, the parent of the snapshot row's dealer W. That
            // is also the DLR_ID that N exposes for the join to M.
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"].ToString() != string.Empty)
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "Q.DLR_ID"));
            }
            else
            {
                if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"]))
                {
                    IDictionary<string, string> dicUserDealer = new Dictionary<string, string>();
                    dicUserDealer["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule dao = new DCommonRule();
                    string dlrIds = dao.QueryUserDealer(dicUserDealer);
                    query.Sql(StringHelper.GetQueryConditionUseOr(dlrIds, "Q.DLR_ID"));
                }
            }

            // Selects one snapshot by RECORD_TIME. Unlike the other filters, it has no ContainsKey
            // test here, so the keyed Sql overload decides how an absent HIS_RECORD_TIME is
            // treated.
            query.Sql("HIS_RECORD_TIME", @"                      AND A.RECORD_TIME = @HIS_RECORD_TIME");


            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString() != string.Empty)
            {
                query.Sql("CAR_BRAND_CODE", "   AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            }


            //导入专营店库存日期（查询的入库日期条件）
            if (dicParam.ContainsKey("DLR_IN_DATE") && dicParam["DLR_IN_DATE"].ToString() != string.Empty)
            {
                // In history mode the dealer-date filter tests FIRST_IN_DLRSTOCK_DATE, whereas the
                // live query tests LAST_IN_DLRSTOCK_DATE; the +1 again keeps the whole given day.
                query.Sql("DLR_IN_DATE", "AND A.FIRST_IN_DLRSTOCK_DATE < TO_DATE(@DLR_IN_DATE, 'YYYY-MM-DD') + 1");
            }

            //主机厂入库日期

            if (dicParam.ContainsKey("PV_IN_DATE") && dicParam["PV_IN_DATE"].ToString() != string.Empty)
            {
                // PV_INSTORE_DATE is also the column that drives TIMESPAN, so a past cut-off here
                // removes the youngest buckets from the result.
                query.Sql("PV_IN_DATE", "AND A.PV_INSTORE_DATE < TO_DATE(@PV_IN_DATE, 'YYYY-MM-DD') + 1");
            }

            // Closes N and joins it on dealer id. Inside N that id is Q.DLR_ID, the parent dealer,
            // so cars land under their parent's row in M; N's inner ORDER BY does not fix the
            // final order.
            query.Sql(@" ORDER BY LENGTH(TIMESPAN),TIMESPAN) N ON M.DLR_ID = N.DLR_ID ");
            // The outer level needs its own HOST test: N's A.DLR_ID <> 'HOST' removes only cars,
            // and the outer join keeps every M row whatever N holds.
            query.Sql(@" WHERE 1=1
                            AND M.DLR_ID<> 'HOST' ");
            // The dealer scope is applied a second time, on M.DLR_ID. The copy inside N limits
            // which cars are joined; this one limits which dealer rows appear, including those
            // left with no cars.
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"].ToString() != string.Empty)
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "M.DLR_ID"));
            }
            else
            {
                // The user's dealers are looked up again, so a USER_ID request makes two
                // QueryUserDealer calls in this method.
                if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"]))
                {
                    IDictionary<string, string> dicUserDealer = new Dictionary<string, string>();
                    dicUserDealer["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule dao = new DCommonRule();
                    string dlrIds = dao.QueryUserDealer(dicUserDealer);
                    query.Sql(StringHelper.GetQueryConditionUseOr(dlrIds, "M.DLR_ID"));
                }
            }

            //导出最底层数据
            string showType = dicParam["SHOWTYPE"].ToString();
            // Same SHOWTYPE split as the live query: "4" pages the detail ordered from
            // M.DLR_SHORT_NAME, and any other value loads every row.
            if (showType == "4")
            {
                query.Sql(@"   ORDER BY 
                               M.DLR_SHORT_NAME,
                               N.CAR_BRAND_CN,
                               N.CAR_SERIES_CNCODE,
                               N.BASE_SERIES_CNCODE,
                               N.SMALL_CAR_TYPE_CODE,
                               N.CAR_CONFIG_CODE ");

                var dataTable = ((IDictionary<string, object>)query.QueryPage(dicParam))[StaticConstant.DT_RESULT] as DataTable;
                return dataTable;
            }

            // Dealer rows with no cars have NULL TIMESPAN. Oracle sorts NULLs last in ascending
            // order by default, so those rows follow all bucketed rows.
            query.Sql(@"   ORDER BY LENGTH(TIMESPAN),
                                  TIMESPAN,
                                  M.AREA_NAME,
                               M.BIG_AREA_NAME,
                               M.SMALL_AREA_NAME,
                               M.PROVINCE_NAME,
                               M.CITY_NAME,
                               M.DLR_SHORT_NAME,
                               N.CAR_BRAND_CN,
                               N.CAR_SERIES_CNCODE,
                               N.BASE_SERIES_CNCODE,
                               N.SMALL_CAR_TYPE_CODE,
                               N.CAR_CONFIG_CODE ");

            var dataTable2 = query.Query(dicParam);


            return dataTable2;
        }

        /// <summary>
        /// 查询车辆库龄统计表的信息-合计值-历史
        /// </summary>
        /// <param name="dicParam">查询参数</param>
        /// <returns>车辆库龄统计表的信息-合计值-历史</returns>
        public DataTable QueryDLRStockAgeStatisticsTotalHIS(IDictionary<string, string> dicParam)
        {

            SqlQueryParser query = new SqlQueryParser();

            // Counts the rows of the history query, so a dealer with no snapshot cars still adds
            // one, for its NULL-filled row from the outer join.
            query.Sql(@"SELECT  COUNT(1) AS COUNT
                         FROM (");
            // Inside N the alias M names T_MDM_DLR_CAR and shadows the outer dealer view M, so
            // M.CAR_BRAND_CODE in the brand filter refers to the car table. Outside N, M is the
            // dealer view again. PV_INSTORE_DATE is exposed under the name LAST_IN_DLRSTOCK_DATE,
            // which does not affect the count.
            query.Sql(@"SELECT 
                               M.AREA_NAME,
                               M.AREA_ID,
                               M.BIG_AREA_NAME,
                               M.SMALL_AREA_NAME,
                               M.PROVINCE_NAME,
                               M.CITY_NAME,
                               M.DLR_ID,
                               M.DLR_SHORT_NAME,
                               N.VIN,
                               N.CAR_BRAND_CN,
                               N.CAR_SERIES_CNCODE,
                               N.BASE_SERIES_CNCODE,
                               N.SMALL_CAR_TYPE_CODE,
                               N.CAR_CONFIG_CODE,
                               N.QTY,
                               N.TIMESPAN,
                               N.TIMEOLD,
                               N.CAR_COLOR_NAMECODE,
                               N.CAR_INCOLOR_NAMECODE,
                               N.PV_INSTORE_DATE AS LAST_IN_DLRSTOCK_DATE ,
                               N.FIRST_IN_DLRSTOCK_DATE,
                               N.MOVE_STATE_NAME
                          FROM V_CYVATRA_DLR_ORG_VE M
                          LEFT OUTER JOIN (SELECT Q.DLR_ID,
                                                   A.PV_INSTORE_DATE,
                                                   A.VIN,
                                                   M.CAR_BRAND_CODE,
                                                   B.CAR_BRAND_CN,
                                                   B.CAR_SERIES_CODE,
                                                   B.CAR_SERIES_CNCODE,
                                                   B.BASE_SERIES_CODE,
                                                   B.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                                                   B.SMALL_CAR_TYPE_CODE,
                                                   B.CAR_CONFIG_CODE,
                                                   CASE
                                                     WHEN A.PV_INSTORE_DATE < SYSDATE + 1 AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -1) THEN
                                                      '1个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -1) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -2) THEN
                                                      '2个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -2) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -3) THEN
                                                      '3个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -3) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -4) THEN
                                                      '4个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -4) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -5) THEN
                                                      '5个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -5) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -6) THEN
                                                      '6个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -6) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -7) THEN
                                                      '7个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -7) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -8) THEN
                                                      '8个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -8) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -9) THEN
                                                      '9个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -9) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -10) THEN
                                                      '10个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -10) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -11) THEN
                                                      '11个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -11) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -12) THEN
                                                      '12个月'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -12) AND
                                                          A.PV_INSTORE_DATE >= ADD_MONTHS(SYSDATE, -24) THEN
                                                      '12个月以上'
                                                     WHEN A.PV_INSTORE_DATE < ADD_MONTHS(SYSDATE, -24) THEN
                                                      '24个月以上'
                                                   END TIMESPAN,
                                                   1 AS QTY,
                                                   '库龄时间' TIMEOLD,
                                                    D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                                     E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                                                    /* TO_CHAR( A.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_HOSTSTOCK_DATE,*/
                                                     TO_CHAR(A.FIRST_IN_DLRSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_DLRSTOCK_DATE,/*专营店入库时间*/
                                                    A.MOVE_STATE, /*流转状态*/
                                                    F_DB_GETLOOKVALUE('VE0212', A.MOVE_STATE, '') MOVE_STATE_NAME/*流转状态名*/
                                              FROM VE.T_VE_MONTHLY_DLR_STORAGE   A,
                                                   T_MDM_ORG_DLR                 W,
                                                   T_MDM_ORG_DLR                 Q,
                                                   T_MDM_DLR_CAR                 M,
                                                   VE.V_VE_BASE_CARTYPECONFIG_MV B,
                                                   T_MDM_CAR_COLOR               D,
                                                   T_MDM_CAR_INCOLOR             E
                                             WHERE 1 = 1
                                               AND A.DLR_ID = W.DLR_ID
                                               AND W.PARENT_DLR_ID = Q.DLR_ID
                                               AND A.MOVE_STATE IN ('PM910', 'DS012', 'SM003', 'DS063', 'DS065', 'PR009', 'PR100', 'PR800',
                                                    'PR801','PM700', 'PM800', 'PL040', 'PL041', 'PL042', 'HS082', 'HS001') 
                                               AND M.VIN = A.VIN
                                               AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                                               AND D.CAR_COLOR_ID = M.CAR_COLOR_ID
                                               AND E.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID
                                               AND A.DLR_ID <> 'HOST'
                        ");

            // The filters again mirror the history list method, including the double dealer scope,
            // so the count matches the rows that method returns.
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"].ToString() != string.Empty)
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "Q.DLR_ID"));
            }
            else
            {
                if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"]))
                {
                    IDictionary<string, string> dicUserDealer = new Dictionary<string, string>();
                    dicUserDealer["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule dao = new DCommonRule();
                    string dlrIds = dao.QueryUserDealer(dicUserDealer);
                    query.Sql(StringHelper.GetQueryConditionUseOr(dlrIds, "Q.DLR_ID"));
                }
            }

            // The record time must be the value given to the history list, or the count describes
            // a different snapshot.
            query.Sql("HIS_RECORD_TIME", @"  AND A.RECORD_TIME = @HIS_RECORD_TIME");

            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString() != string.Empty)
            {
                // Appended inside N, where M is the car table, so this tests the car's brand.
                query.Sql("CAR_BRAND_CODE", "                      AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            }


            //导入专营店库存日期（查询的入库日期条件）
            if (dicParam.ContainsKey("DLR_IN_DATE") && dicParam["DLR_IN_DATE"].ToString() != string.Empty)
            {
                query.Sql("DLR_IN_DATE", "AND A.FIRST_IN_DLRSTOCK_DATE < TO_DATE(@DLR_IN_DATE, 'YYYY-MM-DD') + 1");
            }

            //主机厂入库日期

            if (dicParam.ContainsKey("PV_IN_DATE") && dicParam["PV_IN_DATE"].ToString() != string.Empty)
            {
                query.Sql("PV_IN_DATE", "AND A.PV_INSTORE_DATE < TO_DATE(@PV_IN_DATE, 'YYYY-MM-DD') + 1");
            }

            // Closes N with the same dealer-id join as the history list; the extra parentheses
            // around the ON condition change nothing.
            query.Sql(@" ORDER BY LENGTH(TIMESPAN),TIMESPAN) N ON (M.DLR_ID = N.DLR_ID )");
            query.Sql(@" WHERE 1=1
                            AND M.DLR_ID<>'HOST' ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"].ToString() != string.Empty)
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "M.DLR_ID"));
            }
            else
            {
                if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"]))
                {
                    IDictionary<string, string> dicUserDealer = new Dictionary<string, string>();
                    dicUserDealer["USER_ID"] = dicParam["USER_ID"];
                    DCommonRule dao = new DCommonRule();
                    string dlrIds = dao.QueryUserDealer(dicUserDealer);
                    query.Sql(StringHelper.GetQueryConditionUseOr(dlrIds, "M.DLR_ID"));
                }
            }

            //导出最底层数据
            string showType = dicParam["SHOWTYPE"].ToString();
            // As in the live count, the two branches differ only in ORDER BY and return the same
            // number.
            if (showType == "4")
            {
                query.Sql(@"   ORDER BY 
                               M.DLR_SHORT_NAME,
                               N.CAR_BRAND_CN,
                               N.CAR_SERIES_CNCODE,
                               N.BASE_SERIES_CNCODE,
                               N.SMALL_CAR_TYPE_CODE,
                               N.CAR_CONFIG_CODE ");
                // Closes the COUNT wrapper's "FROM (". It must come after the ORDER BY, which sits
                // inside TTT.
                query.Sql(@") TTT");
                var dataTable = query.Query(dicParam);
                return dataTable;
            }


            query.Sql(@"   ORDER BY LENGTH(TIMESPAN),
                                  TIMESPAN,
                                  M.AREA_NAME,
                               M.BIG_AREA_NAME,
                               M.SMALL_AREA_NAME,
                               M.PROVINCE_NAME,
                               M.CITY_NAME,
                               M.DLR_SHORT_NAME,
                               N.CAR_BRAND_CN,
                               N.CAR_SERIES_CNCODE,
                               N.BASE_SERIES_CNCODE,
                               N.SMALL_CAR_TYPE_CODE,
                               N.CAR_CONFIG_CODE ");
            query.Sql(@") TTT");
            // Runs unpaged and returns the single COUNT row.
            var dataTable2 = query.Query(dicParam);

            return dataTable2;
        }

        /// <summary>
        /// 查询专营店库龄超过90天的车辆数
        /// </summary>
        /// <param name="dicParam">查询参数（DLR_ID）</param>
        /// <returns>车辆数，总部或未指定专营店时为0</returns>
        public int QueryLogAgeCar(IDictionary<string, string> dicParam)
        {
            // Returns 0 without querying when no DLR_ID is supplied. A null value stored under the
            // key would throw at ToString on the next line.
            if (!dicParam.ContainsKey("DLR_ID")) return 0;
            // The host organisation id gets 0 instead of a count.
            if (dicParam["DLR_ID"].ToString() == "HOST") return 0;
            // Writes the cut-off into the caller's dictionary, replacing any DLR_IN_DATE it held,
            // so the caller sees the change after return. The date is 90 days before now by the
            // application server's clock, not the database's SYSDATE, with dashes swapped for
            // slashes before it reaches TO_DATE.
            dicParam["DLR_IN_DATE"] = DateHelper.ToYYYY_MM_DD(DateTime.Now.AddDays(-90)).Replace("-", "/");
            SqlQueryParser query = new SqlQueryParser();

            // Uses the same car sources and dealer joins as the live report but leaves out the
            // colour, configuration and location tables, so cars without those rows are counted
            // here even though the report's inner joins drop them. The dealer test that follows is
            // on VD.DLR_ID, the parent dealer reached through W.
            query.Sql(@"select  COUNT(1)
  FROM (SELECT VIN, DLR_ID
          FROM T_MDM_DLR_CAR_STORE S
         WHERE 1 = 1
           AND S.MOVE_STATE IN ('PM910', 'DS012', 'SM003', 'DS063', 'DS065',
                'PR009', 'PR100', 'PR800', 'PR801')
           AND S.DLR_ID <> 'HOST'
        
        UNION ALL
        
                                   SELECT PD.VIN, PD.DLR_ID
                                     FROM T_VE_BU_PUR_ORDER_D PD,
                                          T_MDM_DLR_CAR_STORE DCS
                                     WHERE  PD.VIN = DCS.VIN 
                                     AND PD.PUR_STATUS = '700'
                                     AND DCS.MOVE_STATE IN ('PM700', 'PM800', 'PL040', 'PL041', 'PL042', 'HS082', 'HS001', 'PR009')
        ) AA,
       T_MDM_ORG_DLR W,
       V_CYVATRA_DLR_ORG_VE VD,
       T_MDM_DLR_CAR_STORE A,
       T_MDM_DLR_CAR M
   WHERE 1 = 1
   AND AA.DLR_ID = W.DLR_ID
   AND W.PARENT_DLR_ID = VD.DLR_ID
   AND AA.VIN = A.VIN
   AND M.VIN = A.VIN");
            //处理参数
            query.Sql("DLR_ID", "                      AND VD.DLR_ID = @DLR_ID");
            //导入专营店库存日期（查询的入库日期条件）
            if (dicParam.ContainsKey("DLR_IN_DATE") && dicParam["DLR_IN_DATE"].ToString() != string.Empty)
            {
                // The key was set just above, so this branch runs whenever the formatted date is
                // non-empty. It keeps cars whose LAST_IN_DLRSTOCK_DATE falls on or before the day
                // 90 days ago. Cars with a NULL date are not counted, since the comparison is
                // never true for NULL, although the report labels them '1个月'.
                query.Sql("DLR_IN_DATE", "AND A.LAST_IN_DLRSTOCK_DATE < TO_DATE(@DLR_IN_DATE, 'YYYY-MM-DD') + 1");
            }

            var dt = query.Query(dicParam);

            // COUNT(1) without GROUP BY returns exactly one row, so Rows[0][0] exists. The value
            // goes through its string form into Convert.ToInt32, which throws OverflowException
            // above Int32.MaxValue.
            return Convert.ToInt32(dt.Rows[0][0].ToString());
        }

    }


}
