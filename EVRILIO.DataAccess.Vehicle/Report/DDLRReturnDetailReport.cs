/*
 * Builds and runs read-only Oracle report queries over vehicle return orders, each returning one
 * DataTable. Every method feeds a fresh SqlQueryParser a base SELECT and then, in order, filter
 * fragments and an ORDER BY, and finally calls Query with the caller's dictionary. Four methods
 * read dealer return orders (`T_VE_BU_PUR_RETURN_ORDER` with its detail lines), one reads sale
 * return orders, and one lists return-type lookup values. Three of the dealer-return queries use
 * the TYPE entry to choose which date column the date range filters. The flaw and sale queries
 * limit rows to a dealer list, falling back to the dealers of USER_ID through DCommonRule.
 */
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// DDLRReturnDetailReport
    /// </summary>
    public class DDLRReturnDetailReport
    {

        /// <summary>
        /// 经销商系统销退明细表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDLRRrturn(IDictionary<string, string> dicParam)
        {
            if (!dicParam.ContainsKey("TYPE") || string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                throw new DataAccessException("类型为空！");
            }
            // Each call builds its own parser, so no SQL text or state carries over between calls
            // or between the report methods.
            var sqlParser = new SqlQueryParser();
            // The base query keeps only return orders with `PUR_RETURN_TYPE` '3' that have a
            // change record D of type 'RET' billed to the same return id. Each matching D row
            // yields its own output row. OUTDATE is the latest type '16' change for the car at an
            // org of type '1' after a fixed lower bound, or null when none exists. Because of the
            // fixed '3' filter, the DECODE only ever yields its first label.
            sqlParser.Sql(
                    @"SELECT 
                            DLR.AREA_NAME,
                            DLR.BIG_AREA_NAME,
                            DLR.SMALL_AREA_NAME,
                            DLR.PROVINCE_NAME,
                            DLR.CITY_NAME,
                            DLR.DLR_SHORT_NAME,
                            CAR.VIN,
                            CAR.ENGINE_NO,
                            PRODUCT.CAR_SERIES_CNCODE,
                            PRODUCT.BASE_SERIES_CNCODE,
                            PRODUCT.SMALL_CAR_TYPE_CODE,
                            PRODUCT.SMALL_CAR_TYPE_CN,
                            PRODUCT.CAR_CONFIG_CODE,
                            PRODUCT.CAR_COLOR_NAMECODE,
                            (SELECT MAX(C.CHANGE_DATE) 
                            FROM T_VE_DB_CAR_R C
                            WHERE C.CAR_ID = B.CAR_ID
                           AND C.DLR_ID IN (SELECT ORG_ID 
                               FROM T_MDM_ORG_INFO ORG 
                               WHERE ORG.ORG_TYPE='1')
                           AND C.CHANGE_TYPE_ID = '16'
                           AND C.CHANGE_DATE >= TO_DATE('20040912000000', 'YYYYMMDDHH24MISS')) AS OUTDATE,
                            TO_CHAR(A.RETURN_DATE, 'YYYY-MM-DD HH24:MI:SS') RETURN_DATE,/*销退时间*/
                            DECODE(A.PUR_RETURN_TYPE, '3', '销货退回', '4', '车损退回', '') AS RETURN_TYPE,/*销退类型*/
                            (SELECT HOUSE.CAR_HOUSE_NAME||'.'||AREA.CAR_AREA_NAME||'.'||HOUSE.CAR_HOUSE_NAME
                            FROM T_VE_DB_CAR_STOCK_PLACE PLACE, T_VE_DB_CAR_STOCK_AREA AREA, T_VE_DB_CAR_STOCK_HOUSE HOUSE
                            WHERE PLACE.CAR_STOCK_AREA_ID = AREA.CAR_STOCK_AREA_ID
                            AND AREA.CAR_STOCK_HOUSE_ID = HOUSE.CAR_STOCK_HOUSE_ID
                            AND PLACE.CAR_STOCK_PLACE_ID = B.PUR_RETURN_HOUSE_ID) AS STORE_NAME/*目前状态*/
                        FROM T_VE_BU_PUR_RETURN_ORDER A,
                            T_VE_BU_PUR_RETURN_ORDER_D B,
                            V_CYVATRA_DLR_ORG_VE DLR,
                           V_VE_PRODUCE PRODUCT,
                           T_MDM_DLR_CAR CAR,
                           T_VE_DB_CAR_R D
                        WHERE A.PUR_RETURN_ID = B.PUR_RETURN_ID
                            AND CAR.CAR_ID = B.CAR_ID
                            AND A.RETURN_DLR_ID = DLR.DLR_ID
                            AND B.CAR_CONFIG_ID = PRODUCT.CAR_CONFIG_ID
                            AND B.CAR_COLOR_ID = PRODUCT.CAR_COLOR_ID
                            AND B.CAR_INCOLOR_ID = PRODUCT.CAR_INCOLOR_ID
                            AND A.RETURN_DLR_ID = DLR.DLR_ID
                            AND B.CAR_ID = D.CAR_ID
                            AND D.CHANGE_BILL_ID = A.PUR_RETURN_ID
                            AND D.CHANGE_TYPE_ID = 'RET'
                            AND A.PUR_RETURN_TYPE = '3'
                        ");
            // These fragments write their parameter inside IN (...), so a caller can pass a list
            // of ids in each key, which must match the @name used in the fragment.
            sqlParser.Sql("CAR_COLOR_ID", @"    AND B.CAR_COLOR_ID IN (@CAR_COLOR_ID)");
            sqlParser.Sql("CAR_BRAND_CODE", @"    AND DLR.CAR_BRAND_CODE IN (@CAR_BRAND_CODE)");
            sqlParser.Sql("CAR_CONFIG_ID", @"    AND B.CAR_CONFIG_ID IN (@CAR_CONFIG_ID)");
            sqlParser.Sql("DLR_ID", @"    AND DLR.DLR_ID IN (@DLR_ID)");


            // TYPE "2" filters on the return order's creation time (A.CREATED_DATE). Any other
            // non-empty value filters on the change record's time (D.CHANGE_DATE).
            if (dicParam["TYPE"].Equals("2"))
            {
                // The dates arrive as YYYY-MM-DD text. The start gets ' 00:00:00' and the end '
                // 23:59:59' appended, so both boundary days are included in full, and a value in
                // another format fails in Oracle's TO_DATE.
                sqlParser.Sql("START_DATE", @"    AND A.CREATED_DATE >= TO_DATE(@START_DATE|| ' 00:00:00','YYYY-MM-DD HH24:MI:SS')");
                sqlParser.Sql("END_DATE", @"    AND A.CREATED_DATE <= TO_DATE(@END_DATE|| ' 23:59:59','YYYY-MM-DD HH24:MI:SS')");
            }
            else
            {
                // Same inclusive whole-day range as the TYPE "2" branch, applied to D.CHANGE_DATE,
                // i.e. the moment the 'RET' change record was written.
                sqlParser.Sql("START_DATE", @"    AND D.CHANGE_DATE >= TO_DATE(@START_DATE|| ' 00:00:00','YYYY-MM-DD HH24:MI:SS')");
                sqlParser.Sql("END_DATE", @"    AND D.CHANGE_DATE <= TO_DATE(@END_DATE|| ' 23:59:59','YYYY-MM-DD HH24:MI:SS')");
            }

            // Appended last so it follows every AND fragment; moving any filter call after this
            // one would put it behind the ORDER BY and break the SQL.
            sqlParser.Sql(@"    ORDER BY A.RETURN_DATE DESC
                        ");
            // dicParam supplies the values for the @ placeholders, so the keys used above must be
            // the same keys the caller fills in.
            return sqlParser.Query(dicParam);
        }


        /// <summary>
        /// 大客户流水统计
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryBigCustomerReturn(IDictionary<string, string> dicParam)
        {
            if (!dicParam.ContainsKey("TYPE") || string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                throw new DataAccessException("类型为空！");
            }
            var sqlParser = new SqlQueryParser();
            // Unlike the dealer query, this one neither filters on PUR_RETURN_TYPE nor on the D
            // change type. Instead it keeps orders whose purchasing dealer is not an org of type
            // '1' and whose `RETURN_STATUS` is '160' or '200'. Every D record for the car billed
            // to that order produces a row. It returns no OUTDATE or RETURN_TYPE columns.
            sqlParser.Sql(
                    @"SELECT 
                            DLR.AREA_NAME,
                            DLR.BIG_AREA_NAME,
                            DLR.SMALL_AREA_NAME,
                            DLR.PROVINCE_NAME,
                            DLR.CITY_NAME,
                            DLR.DLR_SHORT_NAME,
                            CAR.VIN,
                            CAR.ENGINE_NO,
                            PRODUCT.CAR_SERIES_CNCODE,
                            PRODUCT.BASE_SERIES_CNCODE,
                            PRODUCT.SMALL_CAR_TYPE_CODE,
                            PRODUCT.SMALL_CAR_TYPE_CN,
                            PRODUCT.CAR_CONFIG_CODE,
                            PRODUCT.CAR_COLOR_NAMECODE,
                            TO_CHAR(A.RETURN_DATE, 'YYYY-MM-DD HH24:MI:SS') RETURN_DATE,/*销退时间*/
                            (SELECT HOUSE.CAR_HOUSE_NAME||'.'||AREA.CAR_AREA_NAME||'.'||HOUSE.CAR_HOUSE_NAME
                            FROM T_VE_DB_CAR_STOCK_PLACE PLACE, T_VE_DB_CAR_STOCK_AREA AREA, T_VE_DB_CAR_STOCK_HOUSE HOUSE
                            WHERE PLACE.CAR_STOCK_AREA_ID = AREA.CAR_STOCK_AREA_ID
                            AND AREA.CAR_STOCK_HOUSE_ID = HOUSE.CAR_STOCK_HOUSE_ID
                            AND PLACE.CAR_STOCK_PLACE_ID = B.PUR_RETURN_HOUSE_ID) AS STORE_NAME/*目前状态*/
                        FROM T_VE_BU_PUR_RETURN_ORDER A,
                            T_VE_BU_PUR_RETURN_ORDER_D B,
                            V_CYVATRA_DLR_ORG_VE DLR,
                           V_VE_PRODUCE PRODUCT,
                           T_MDM_DLR_CAR CAR,
                           T_VE_DB_CAR_R D
                        WHERE A.PUR_RETURN_ID = B.PUR_RETURN_ID
                            AND CAR.CAR_ID = B.CAR_ID
                            AND B.CAR_CONFIG_ID = PRODUCT.CAR_CONFIG_ID
                            AND B.CAR_COLOR_ID = PRODUCT.CAR_COLOR_ID
                            AND B.CAR_INCOLOR_ID = PRODUCT.CAR_INCOLOR_ID
                            AND A.RETURN_DLR_ID = DLR.DLR_ID
                            AND B.CAR_ID = D.CAR_ID
                            AND D.CHANGE_BILL_ID = A.PUR_RETURN_ID
                            AND A.PURCHASE_DLR_ID NOT IN (SELECT ORG.ORG_ID FROM T_MDM_ORG_INFO ORG WHERE ORG.ORG_TYPE = '1')
                            AND A.RETURN_STATUS IN ('160', '200')
                        ");
            // Same list filters as the dealer query; the brand and dealer filters act on the
            // joined dealer view, colour and configuration on the detail line.
            sqlParser.Sql("CAR_COLOR_ID", @"    AND B.CAR_COLOR_ID IN (@CAR_COLOR_ID)");
            sqlParser.Sql("CAR_BRAND_CODE", @"    AND DLR.CAR_BRAND_CODE IN (@CAR_BRAND_CODE)");
            sqlParser.Sql("CAR_CONFIG_ID", @"    AND B.CAR_CONFIG_ID IN (@CAR_CONFIG_ID)");
            sqlParser.Sql("DLR_ID", @"    AND DLR.DLR_ID IN (@DLR_ID)");
            // TYPE "2" again picks the order creation time; any other value picks D.CHANGE_DATE.
            // Because D here is not narrowed to one change type, that date can come from any
            // change record of the order.
            if (dicParam["TYPE"].Equals("2"))
            {
                sqlParser.Sql("START_DATE", @"    AND A.CREATED_DATE >= TO_DATE(@START_DATE|| ' 00:00:00','YYYY-MM-DD HH24:MI:SS')");
                sqlParser.Sql("END_DATE", @"    AND A.CREATED_DATE <= TO_DATE(@END_DATE|| ' 23:59:59','YYYY-MM-DD HH24:MI:SS')");
            }
            else
            {
                sqlParser.Sql("START_DATE", @"    AND D.CHANGE_DATE >= TO_DATE(@START_DATE|| ' 00:00:00','YYYY-MM-DD HH24:MI:SS')");
                sqlParser.Sql("END_DATE", @"    AND D.CHANGE_DATE <= TO_DATE(@END_DATE|| ' 23:59:59','YYYY-MM-DD HH24:MI:SS')");
            }

            // ORDER BY goes last, newest return first.
            sqlParser.Sql(@"    ORDER BY A.RETURN_DATE DESC
                        ");
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 个人（零售）
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCustomerReturn(IDictionary<string, string> dicParam)
        {
            if (!dicParam.ContainsKey("TYPE") || string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                throw new DataAccessException("类型为空！");
            }
            var sqlParser = new SqlQueryParser();
            // Keeps orders with `PUR_RETURN_TYPE` '4' joined to change records of type '20'. The
            // DECODE maps `CAR_RETURN_TYPE` '0', '1' and '2' to labels and, having no default,
            // yields null for any other value. OUTDATE and STORE_NAME are scalar subqueries, so
            // they are null when no matching row exists.
            sqlParser.Sql(
                    @"SELECT 
                            DLR.AREA_NAME,
                            DLR.BIG_AREA_NAME,
                            DLR.SMALL_AREA_NAME,
                            DLR.PROVINCE_NAME,
                            DLR.CITY_NAME,
                            DLR.DLR_SHORT_NAME,
                            CAR.VIN,
                            CAR.ENGINE_NO,
                            PRODUCT.CAR_SERIES_CNCODE,
                            PRODUCT.BASE_SERIES_CNCODE,
                            PRODUCT.SMALL_CAR_TYPE_CODE,
                            PRODUCT.SMALL_CAR_TYPE_CN,
                            PRODUCT.CAR_CONFIG_CODE,
                            PRODUCT.CAR_COLOR_NAMECODE,
                            (SELECT MAX(C.CHANGE_DATE) 
                            FROM T_VE_DB_CAR_R C
                            WHERE C.CAR_ID = B.CAR_ID
                           AND C.DLR_ID IN (SELECT ORG_ID 
                               FROM T_MDM_ORG_INFO ORG 
                               WHERE ORG.ORG_TYPE='1')
                           AND C.CHANGE_TYPE_ID = '16'
                           AND C.CHANGE_DATE >= TO_DATE('20040912000000', 'YYYYMMDDHH24MISS')) AS OUTDATE,
                            TO_CHAR(A.RETURN_DATE, 'YYYY-MM-DD HH24:MI:SS') RETURN_DATE,/*销退时间*/
                            DECODE(A.CAR_RETURN_TYPE, '0', '在库车损', '1', '在途车损', '2','到店车损') AS RETURN_TYPE,/*销退类型*/
                            (SELECT HOUSE.CAR_HOUSE_NAME||'.'||AREA.CAR_AREA_NAME||'.'||HOUSE.CAR_HOUSE_NAME
                            FROM T_VE_DB_CAR_STOCK_PLACE PLACE, T_VE_DB_CAR_STOCK_AREA AREA, T_VE_DB_CAR_STOCK_HOUSE HOUSE
                            WHERE PLACE.CAR_STOCK_AREA_ID = AREA.CAR_STOCK_AREA_ID
                            AND AREA.CAR_STOCK_HOUSE_ID = HOUSE.CAR_STOCK_HOUSE_ID
                            AND PLACE.CAR_STOCK_PLACE_ID = B.PUR_RETURN_HOUSE_ID) AS STORE_NAME/*目前状态*/
                        FROM T_VE_BU_PUR_RETURN_ORDER A,
                            T_VE_BU_PUR_RETURN_ORDER_D B,
                            V_CYVATRA_DLR_ORG_VE DLR,
                           V_VE_PRODUCE PRODUCT,
                           T_MDM_DLR_CAR CAR,
                           T_VE_DB_CAR_R D
                        WHERE A.PUR_RETURN_ID = B.PUR_RETURN_ID
                            AND CAR.CAR_ID = B.CAR_ID
                            AND A.RETURN_DLR_ID = DLR.DLR_ID
                            AND B.CAR_CONFIG_ID = PRODUCT.CAR_CONFIG_ID
                            AND B.CAR_COLOR_ID = PRODUCT.CAR_COLOR_ID
                            AND B.CAR_INCOLOR_ID = PRODUCT.CAR_INCOLOR_ID
                            AND A.RETURN_DLR_ID = DLR.DLR_ID
                            AND B.CAR_ID = D.CAR_ID
                            AND D.CHANGE_BILL_ID = A.PUR_RETURN_ID
                            AND A.PUR_RETURN_TYPE = '4'
                            AND D.CHANGE_TYPE_ID = '20'
                        ");
            // Parameter names and columns match the other two TYPE-driven queries, so one filter
            // form can feed all three.
            sqlParser.Sql("CAR_COLOR_ID", @"    AND B.CAR_COLOR_ID IN (@CAR_COLOR_ID)");
            sqlParser.Sql("CAR_BRAND_CODE", @"    AND DLR.CAR_BRAND_CODE IN (@CAR_BRAND_CODE)");
            sqlParser.Sql("CAR_CONFIG_ID", @"    AND B.CAR_CONFIG_ID IN (@CAR_CONFIG_ID)");
            sqlParser.Sql("DLR_ID", @"    AND DLR.DLR_ID IN (@DLR_ID)");


            // TYPE "2" ranges over A.CREATED_DATE; otherwise over the type '20' change record's
            // date.
            if (dicParam["TYPE"].Equals("2"))
            {
                sqlParser.Sql("START_DATE", @"    AND A.CREATED_DATE >= TO_DATE(@START_DATE|| ' 00:00:00','YYYY-MM-DD HH24:MI:SS')");
                sqlParser.Sql("END_DATE", @"    AND A.CREATED_DATE <= TO_DATE(@END_DATE|| ' 23:59:59','YYYY-MM-DD HH24:MI:SS')");
            }
            else
            {
                sqlParser.Sql("START_DATE", @"    AND D.CHANGE_DATE >= TO_DATE(@START_DATE|| ' 00:00:00','YYYY-MM-DD HH24:MI:SS')");
                sqlParser.Sql("END_DATE", @"    AND D.CHANGE_DATE <= TO_DATE(@END_DATE|| ' 23:59:59','YYYY-MM-DD HH24:MI:SS')");
            }

            // Appended after all filters so the SQL ends with the sort, newest return first.
            sqlParser.Sql(@"    ORDER BY A.RETURN_DATE DESC
                        ");
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 质损车辆流水统计表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryFlawReturn(IDictionary<string, string> dicParam)
        {
            // TYPE is checked but never read again in this method; the date range below always
            // uses the finance audit time.
            if (!dicParam.ContainsKey("TYPE") || string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                throw new DataAccessException("类型为空！");
            }
            // Unlike the three queries above, this one uses no D change-record join, so each
            // qualifying detail line appears once per matching VPO row.
            var sqlParser = new SqlQueryParser();

            // Keeps detail lines whose `RETURN_STATUS` is '980' or '990'. Colour text comes from
            // `T_MDM_CAR_COLOR` as name/code, and the return type and current status are turned
            // into display text by `f_db_getlookvalue` with lookup codes 'VE0097' and 'VE0040`.
            // VPO adds no columns; it only requires a matching purchase order detail.
            sqlParser.Sql(
                    @"SELECT 
                            DLR.AREA_NAME,
                            DLR.BIG_AREA_NAME,
                            DLR.SMALL_AREA_NAME,
                            DLR.PROVINCE_NAME,
                            DLR.CITY_NAME,
                            DLR.DLR_SHORT_NAME,
                            PRODUCT.CAR_BRAND_CN,
                            CAR.VIN,
                            CAR.ENGINE_NO,
                            PRODUCT.CAR_SERIES_CNCODE,
                             PRODUCT.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                            PRODUCT.SMALL_CAR_TYPE_CODE,
                            PRODUCT.SMALL_CAR_TYPE_CN,
                            PRODUCT.CAR_CONFIG_CODE,
                            C.CAR_COLOR_NAME || '/' || C.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                            TO_CHAR(A.RETURN_DATE, 'YYYY-MM-DD HH24:MI:SS') RETURN_DATE,/*销退时间*/
                            f_db_getlookvalue('VE0097', A.Car_Return_Type, null) AS CAR_RETURN_TYPE,
                            f_db_getlookvalue('VE0040', B.RETURN_STATUS, null) AS STORE_NAME/*目前状态*/
                        FROM T_VE_BU_PUR_RETURN_ORDER A,
                            T_VE_BU_PUR_RETURN_ORDER_D B,
                            V_CYVATRA_DLR_ORG_VE DLR,
                            VE.V_VE_BASE_CARTYPECONFIG_MV PRODUCT,
                            T_MDM_CAR_COLOR               C,
                            V_VE_PUR_ORDER                VPO, 
                           T_MDM_DLR_CAR CAR
                        WHERE A.PUR_RETURN_ID = B.PUR_RETURN_ID
                            AND CAR.CAR_ID = B.CAR_ID
                            AND B.CAR_CONFIG_ID = PRODUCT.CAR_CONFIG_ID
                            AND B.CAR_COLOR_ID = C.CAR_COLOR_ID
                            AND B.PUR_ORDER_D_ID = VPO.PUR_ORDER_D_ID                         
                            AND A.RETURN_DLR_ID = DLR.DLR_ID
                            AND B.RETURN_STATUS in ('980','990')
                        ");
            // `PUR_RETURN_TYPE` is compared with '=', so it takes a single value, not a list.
            sqlParser.Sql("PUR_RETURN_TYPE", @"   AND A.PUR_RETURN_TYPE = @PUR_RETURN_TYPE");
            sqlParser.Sql("CAR_BRAND_CODE", @"    AND B.CAR_BRAND_CODE IN (@CAR_BRAND_CODE)");

            // An explicit non-empty DLR_ID_LIST takes precedence. Its condition is produced as SQL
            // text by `StringHelper.GetQueryConditionUseOr` and appended without a parameter key.
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"] != String.Empty)
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "A.RETURN_DLR_ID ", 600));
            }
            else
            {
                // Without a dealer list, the caller's dealers are looked up from USER_ID.
                // `dicParam["USER_ID"]` is indexed directly, so a call that has neither a
                // non-empty DLR_ID_LIST nor USER_ID throws KeyNotFoundException.
                IDictionary<string, string> dicUser = new Dictionary<string, string>();
                dicUser["USER_ID"] = dicParam["USER_ID"];
                DCommonRule Bd = new DCommonRule();
                string strDealerId = Bd.QueryUserDealer(dicUser);
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(strDealerId, "A.RETURN_DLR_ID", 600));
            }

            // An empty string is treated like an absent key and adds no colour condition; the
            // condition applies to the colour table's id.
            if (dicParam.ContainsKey("CAR_COLOR_ID") && dicParam["CAR_COLOR_ID"] != String.Empty)
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "C.CAR_COLOR_ID ", 600));
            }
            // This filters on the dealer car record's configuration (CAR), not on the detail
            // line's `CAR_CONFIG_ID` used in the join.
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && dicParam["CAR_CONFIG_ID"] != String.Empty)
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "CAR.CAR_CONFIG_ID ", 600));
            }

            // The range applies to `PV_FI_AUDIT_TIME`, with the same whole-day padding as the
            // other reports: start at 00:00:00, end at 23:59:59.
            sqlParser.Sql("START_DATE", @"    AND A.PV_FI_AUDIT_TIME >= TO_DATE(@START_DATE|| ' 00:00:00','YYYY-MM-DD HH24:MI:SS')");
            sqlParser.Sql("END_DATE", @"    AND A.PV_FI_AUDIT_TIME <= TO_DATE(@END_DATE|| ' 23:59:59','YYYY-MM-DD HH24:MI:SS')");

            // Sorting follows the product hierarchy's order numbers, from series down to
            // configuration, rather than by date.
            sqlParser.Sql(@"    ORDER BY PRODUCT.CAR_SERIES_ORDER_NO,
                                  PRODUCT.BASE_SERIES_ORDER_NO,
                                  PRODUCT.SMALL_CAR_TYPE_ORDER_NO,
                                  PRODUCT.CAR_CONFIG_ORDER_NO");
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 备车车辆流水统计表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QuerySaleReturn(IDictionary<string, string> dicParam)
        {

            // This report takes no TYPE and does no TYPE check. It reads sale return orders
            // instead of purchase return orders.
            var sqlParser = new SqlQueryParser();
            // Cars are matched by VIN, not by id. The (+) makes the customer an outer join, so
            // orders without a matching customer still appear with a null `CUST_NAME`. The
            // RETURN_DATE column is the order's creation time, and RETURN_STATE is translated
            // through lookup 'VE0033'.
            sqlParser.Sql(
                    @"SELECT DLR.AREA_NAME,
                                DLR.BIG_AREA_NAME,
                                DLR.SMALL_AREA_NAME,
                                DLR.PROVINCE_NAME,
                                DLR.CITY_NAME,
                                DLR.DLR_SHORT_NAME,
                                PRODUCT.CAR_BRAND_CN,
                                CAR.VIN,
                                CAR.ENGINE_NO,
                                PRODUCT.CAR_SERIES_CNCODE,
                                 PRODUCT.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE,
                                PRODUCT.SMALL_CAR_TYPE_CODE,
                                PRODUCT.SMALL_CAR_TYPE_CN,
                                PRODUCT.CAR_CONFIG_CODE,
                                C.CAR_COLOR_NAME || '/' || C.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE,
                                CUST.CUST_NAME,
                                TO_CHAR(A.CREATED_DATE, 'YYYY-MM-DD HH24:MI:SS') RETURN_DATE, /*销退时间*/
                                f_db_getlookvalue('VE0033', A.RETURN_STATE, null) RETURN_STATE /*目前状态*/
                            FROM T_VE_BU_SALE_RETURN_ORDER    A,
                                t_mdm_dlr_cust_info          CUST,
                                V_CYVATRA_DLR_ORG_VE               DLR,
                                VE.V_VE_BASE_CARTYPECONFIG_MV PRODUCT,
                                T_MDM_CAR_COLOR               C,
                                T_MDM_DLR_CAR                CAR
                            WHERE CAR.VIN = A.VIN
                            AND A.BUY_CUST_ID = CUST.DLR_CUST_NO(+)
                            AND A.CAR_CONFIG_ID = PRODUCT.CAR_CONFIG_ID
                            AND A.CAR_COLOR_ID = C.CAR_COLOR_ID
                            AND A.ORDER_DLR_ID = DLR.DLR_ID
                           
                        ");
            // `SALE_ORDER_TYPE` is compared with '=', so it takes a single value; the brand filter
            // uses IN (...) on the dealer car record.
            sqlParser.Sql("SALE_ORDER_TYPE", @"   AND A.SALE_ORDER_TYPE = @SALE_ORDER_TYPE");
            sqlParser.Sql("CAR_BRAND_CODE", @"   AND CAR.CAR_BRAND_CODE IN (@CAR_BRAND_CODE)");

            // Dealer scope works as in QueryFlawReturn, but on the ordering dealer
            // (A.ORDER_DLR_ID).
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"] != String.Empty)
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "A.ORDER_DLR_ID ", 600));
            }
            else
            {
                // USER_ID is read unguarded here as well, so it must be present whenever
                // DLR_ID_LIST is absent or empty.
                IDictionary<string, string> dicUser = new Dictionary<string, string>();
                dicUser["USER_ID"] = dicParam["USER_ID"];
                DCommonRule Bd = new DCommonRule();
                string strDealerId = Bd.QueryUserDealer(dicUser);
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(strDealerId, "A.ORDER_DLR_ID", 600));
            }

            // Colour is matched on the dealer car record found by VIN, not on A.CAR_COLOR_ID,
            // which drives the colour-name join.
            if (dicParam.ContainsKey("CAR_COLOR_ID") && dicParam["CAR_COLOR_ID"] != String.Empty)
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "CAR.CAR_COLOR_ID ", 600));
            }
            // Configuration is matched on the order's own `CAR_CONFIG_ID`, the same column joined
            // to PRODUCT.
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && dicParam["CAR_CONFIG_ID"] != String.Empty)
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "A.CAR_CONFIG_ID ", 600));
            }

            // Both ends filter A.CREATED_DATE, the same column shown as RETURN_DATE, with
            // whole-day padding on each side.
            sqlParser.Sql("START_DATE", @"  AND A.CREATED_DATE >= TO_DATE(@START_DATE || ' 00:00:00', 'YYYY-MM-DD HH24:MI:SS')");
            sqlParser.Sql("END_DATE", @"  AND A.CREATED_DATE <=  TO_DATE(@END_DATE || ' 23:59:59', 'YYYY-MM-DD HH24:MI:SS')");

            // Appended after every condition; rows follow the product hierarchy's order numbers.
            sqlParser.Sql(@"  ORDER BY PRODUCT.CAR_SERIES_ORDER_NO,
                                    PRODUCT.BASE_SERIES_ORDER_NO,
                                    PRODUCT.SMALL_CAR_TYPE_ORDER_NO,
                                    PRODUCT.CAR_CONFIG_ORDER_NO
                        ");
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 查询退回类型
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryReturnType(IDictionary<string, string> dicParam)
        {
            // The SQL has no @ placeholders, so the dictionary passed to Query supplies no values
            // here.
            var sqlParser = new SqlQueryParser();
            // Lists the enabled values of lookup type 'VE0039' plus one constant row whose type
            // code and value code are both '20'. UNION removes duplicate rows, so if the lookup
            // already holds an identical row it appears once.
            sqlParser.Sql(
                    @"SELECT C.LOOKUP_TYPE_CODE, C.LOOKUP_VALUE_CODE, C.LOOKUP_VALUE_NAME
                        FROM  T_CYVATRA_LOOKUP_VALUE C 
                        WHERE  C.LOOKUP_TYPE_CODE = 'VE0039' 
                               AND C.IS_ENABLE = '1'
                        UNION
                        SELECT '20' AS LOOKUP_TYPE_CODE, '20' AS LOOKUP_VALUE_CODE, '客户销退' AS LOOKUP_VALUE_NAME
                        FROM  DUAL
                        ");

            return sqlParser.Query(dicParam);
        }
    }
}
