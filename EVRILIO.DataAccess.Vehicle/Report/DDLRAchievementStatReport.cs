/*
 * Builds one large Oracle SQL statement piece by piece, runs it, and reshapes the
 * per-configuration result into a report of eleven counts covering purchases, orders, order
 * backlog and deliveries. The statement starts from the car configurations linked to dealers (H1)
 * and left-joins four aggregates keyed by CAR_CONFIG_ID, so configurations with no activity still
 * get a row of zeros. Optional filters taken from the parameter dictionary are spliced into each
 * subquery before its GROUP BY, which is why the order of the Sql calls carries meaning. After the
 * query, rows with all-zero counts can be dropped, and SHOW_TYPE picks one of four groupings. The
 * subtotal and total rows for those groupings are built by summing row subsets fetched through
 * three private Select-based helpers.
 */
using EVRILIO.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 大区和省级秘书处版本的达成统计报表
    /// </summary>
    public class DDLRAchievementStatReport
    {
        /// <summary>
        /// 查询大区和省级秘书处版本的达成统计报表
        /// </summary>
        public DataTable QueryDLRAchievementStatReport(IDictionary<string, string> dicParam)
        {
            // The fragments passed to successive Sql calls are partial SQL that only form a
            // statement together, so the position of each call decides which subquery a filter
            // lands in. Moving a filter call above or below a closing fragment would attach it to
            // a different subquery, or break the statement. The opening text leaves H1's WHERE
            // clause open with 1 = 1, so every optional filter appended after it can begin with
            // AND.
            SqlQueryParser sqlQueryUtil = new SqlQueryParser();
            // H1 is the backbone of the report: DISTINCT configurations from
            // T_VE_DB_VE_ORG_CAR_CONFIG whose dealer is either a dealer in V_CYVATRA_DLR_ORG_VE or
            // the parent of one. Missing order numbers become the string '9999', so the final
            // ORDER BY always has a key and those rows sort after any order number that compares
            // lower as text. Every metric is wrapped in NVL(...,0) because the LEFT JOINs give
            // nulls to configurations with no matching activity, and the Convert calls after the
            // query would throw on DBNull. The outer select also adds the constants AB = 'HB' and
            // QTY = 0.
            sqlQueryUtil.Sql(
                        @"SELECT CAR_SERIES_CNCODE,
                                BASE_SERIES_CNCODE,
                                NVL(SMALL_CAR_TYPE_CN, ' ') AS SMALL_CAR_TYPE_CN,
                                SMALL_CAR_TYPE_CODE,
                                CAR_CONFIG_CODE,
                                TCS,
                                XTS,
                                YXTCS,
                                DDS,
                                TDS,
                                YXDDS,
                                DDYL,
                                JCS,
                                JCXTS,
                                YXJCS,
                                DJCS,
                                'HB' AS AB,
                                0 AS QTY
                            FROM (SELECT H1.CAR_SERIES_CNCODE,
                                        H1.BASE_SERIES_CNCODE,
                                        H1.SMALL_CAR_TYPE_CN,
                                        H1.SMALL_CAR_TYPE_CODE,
                                        H1.CAR_CONFIG_CODE,
                                        H1.CAR_CONFIG_ID,
                                        H1.SERIES_ORDER_NO,
                                        H1.BASE_SERIES_ORDER_NO,
                                        H1.SMALL_CAR_TYPE_ORDER_NO,
                                        H1.CAR_CONFIG_ORDER_NO,
                                        NVL(H2.TCS, 0) TCS, /*提车数*/
                                        NVL(H2.XTS, 0) XTS, /*专营店销退数*/
                                        NVL(H2.YXTCS, 0) YXTCS, /*有效提车数*/
                                        NVL(H3.DDS, 0) DDS, /*全部订单数*/
                                        NVL(H3.TDS, 0) TDS, /*退订数*/
                                        NVL(H3.YXDDS, 0) YXDDS, /*有效订单数*/
                                        NVL(H4.DDYL, 0) DDYL, /*订单余量*/
                                        NVL(H5.JCS, 0) JCS, /*交车数*/
                                        NVL(H5.JCXTS, 0) JCXTS, /*客户销退数*/
                                        NVL(H5.YXJCS, 0) YXJCS, /*有效交车数*/
                                        NVL(H5.DJCS, 0) DJCS /*代交车数*/
                                    FROM (SELECT DISTINCT CON.CAR_SERIES_CNCODE,
                                                CON.BASE_CAR_SERIES_CNCODE BASE_SERIES_CNCODE,
                                                CON.CAR_CONFIG_CN AS SMALL_CAR_TYPE_CN,
                                                CON.SMALL_CAR_TYPE_CODE,
                                                CON.CAR_CONFIG_CODE,
                                                CON.CAR_CONFIG_ID,
                                                NVL(CON.SERIES_ORDER_NO, '9999') SERIES_ORDER_NO,
                                                NVL(CON.BASE_SERIES_ORDER_NO, '9999') BASE_SERIES_ORDER_NO,
                                                NVL(CON.SMALL_CAR_TYPE_ORDER_NO, '9999') SMALL_CAR_TYPE_ORDER_NO,
                                                NVL(CON.CAR_CONFIG_ORDER_NO, '9999') CAR_CONFIG_ORDER_NO
                                            FROM T_VE_DB_VE_ORG_CAR_CONFIG C
                                            INNER JOIN V_VE_BASE_CARTYPECONFIG CON ON C.CAR_CONFIG_ID =
                                                                                    CON.CAR_CONFIG_ID
                                            INNER JOIN V_CYVATRA_DLR_ORG_VE D ON (D.DLR_ID = C.DLR_ID OR
                                                                            C.DLR_ID = D.PARENT_DLR_ID)
                                            WHERE 1 = 1 ");
            // The ContainsKey guard keeps the dictionary indexer from throwing when CAR_CONFIG_ID
            // was not supplied. An empty value is skipped the same way, so leaving the field blank
            // means no configuration restriction in H1.
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !dicParam["CAR_CONFIG_ID"].ToString().IsNullOrEmpty())
            {
                // GetQueryConditionUseOr builds the condition from the raw CAR_CONFIG_ID value and
                // the column name CON.CAR_CONFIG_ID. The same value is reapplied further down to
                // every activity subquery under that subquery's own alias, so H1 and the
                // aggregates are cut by the same configuration filter.
                sqlQueryUtil.Sql(dicParam["CAR_CONFIG_ID"].GetQueryConditionUseOr("CON.CAR_CONFIG_ID"));
            }
            // In H1 the dealer filter targets D.DLR_ID on the org-view side of the OR join. A
            // configuration row therefore survives when its own dealer C.DLR_ID is a selected
            // dealer, or is the parent of a selected dealer.
            if (!dicParam.SafeGet("DLR_ID").IsNullOrEmpty())
            {
                sqlQueryUtil.Sql(dicParam["DLR_ID"].GetQueryConditionUseOr("D.DLR_ID"));
            }
            
            // The two-argument form pairs the fragment with the dictionary key CAR_BRAND_CODE,
            // whose value is referenced in the text as @CAR_BRAND_CODE. The brand, date and type
            // filters below all use this same pairing. Here the brand limits H1 through the
            // configuration view.
            sqlQueryUtil.Sql("CAR_BRAND_CODE", " AND CON.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // Closes H1 and opens H2, the purchase aggregate. H2 is an inner UNION of two branches
            // over T_VE_BU_PUR_FEAT_REPORT, each yielding (CAR_CONFIG_ID, TCS, XTS) with the other
            // metric fixed at 0, re-summed per configuration. Example: config A with PUR_QTY rows
            // 6 and 4 under PUR_TYPE '1', and two distinct VINs under PUR_TYPE '0', gives branch
            // rows (A,10,0) and (A,0,2), so TCS 10, XTS 2 and YXTCS 8. UNION only merges the two
            // rows when both are (A,0,0), which leaves every sum unchanged.
            sqlQueryUtil.Sql(
                        @") H1
                    LEFT JOIN ( /*采购相关：提车数、专营店销退数、有效提车数*/
                            SELECT T.CAR_CONFIG_ID,
                                    NVL(SUM(T.TCS), 0) TCS,
                                    NVL(SUM(T.XTS), 0) XTS,
                                    NVL(SUM(T.TCS), 0) - NVL(SUM(T.XTS), 0) YXTCS
                                FROM (
                                        /*提车数*/
                                        SELECT R.CAR_CONFIG_ID,
                                                SUM(R.PUR_QTY) AS TCS,
                                                0 XTS
                                        FROM T_VE_BU_PUR_FEAT_REPORT R
                                        WHERE 1 = 1
                                        AND R.PUR_TYPE = '1' ");
            // These two filters fall inside the PUR_TYPE '1' branch because they are appended
            // before its GROUP BY. Order type and cash type are applied only to the purchase
            // aggregate, never to orders, backlog or deliveries.
            sqlQueryUtil.Sql("PURCHASE_ORDER_TYPE_ID", " AND R.PURCHASE_ORDER_TYPE_ID=@PURCHASE_ORDER_TYPE_ID");
            sqlQueryUtil.Sql("CASH_TYPE_ID", " AND R.CASH_TYPE_ID=@CASH_TYPE_ID");
            // Purchase rows are filtered on their own R.DLR_ID, so here only exact dealer matches
            // count. This differs from H1, where a parent dealer also matches.
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "DLR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["DLR_ID"].GetQueryConditionUseOr("R.DLR_ID"));
            }
            
            // CAR_CONFIG_ID narrows the purchase rows to the same configurations H1 was limited
            // to.
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_CONFIG_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_CONFIG_ID"].GetQueryConditionUseOr("R.CAR_CONFIG_ID"));
            }
            // The colour filters CAR_COLOR_ID and CAR_INCOLOR_ID have no counterpart in H1. A
            // configuration with no purchases in the chosen colours still appears, with zero
            // purchase counts, unless CONTAIN_ZERO later removes it.
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_COLOR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_COLOR_ID"].GetQueryConditionUseOr("R.CAR_COLOR_ID"));
            }
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_INCOLOR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_INCOLOR_ID"].GetQueryConditionUseOr("R.CAR_INCOLOR_ID"));
            }
            // Brand is applied at every level, H1 and each aggregate branch, so a single brand
            // parameter restricts all eleven metrics the same way.
            sqlQueryUtil.Sql("CAR_BRAND_CODE", " AND R.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            // The date window is half-open. PUR_DATE must be at or after midnight of BEGIN_DATE
            // and before midnight of the day after END_DATE, so times late on the end day are
            // included. Both bounds are parsed with the 'YYYY-MM-DD' mask, so a value in another
            // format makes TO_DATE fail when the statement runs.
            sqlQueryUtil.Sql("BEGIN_DATE", " AND R.PUR_DATE>=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD')");
            sqlQueryUtil.Sql("END_DATE", " AND R.PUR_DATE<TO_DATE(@END_DATE,'YYYY-MM-DD')+1");
            // Ends the first branch with its GROUP BY and starts the PUR_TYPE '0' branch. This
            // branch counts distinct VINs instead of summing PUR_QTY, so a vehicle appearing on
            // several return rows of one configuration counts once.
            sqlQueryUtil.Sql(
                                @"
                                GROUP BY R.CAR_CONFIG_ID
                             UNION
                             /*专营店销退数*/
                             SELECT R.CAR_CONFIG_ID,
                                    0 TCS,
                                    COUNT(DISTINCT VIN) AS XTS
                               FROM T_VE_BU_PUR_FEAT_REPORT R
                              WHERE 1 = 1
                                AND R.PUR_TYPE = '0' ");

            // The second branch repeats every purchase filter. Otherwise the return count would
            // cover types, dealers and dates the TCS branch excluded, and YXTCS would subtract
            // returns from a different population.
            sqlQueryUtil.Sql("PURCHASE_ORDER_TYPE_ID", " AND R.PURCHASE_ORDER_TYPE_ID=@PURCHASE_ORDER_TYPE_ID");
            sqlQueryUtil.Sql("CASH_TYPE_ID", " AND R.CASH_TYPE_ID=@CASH_TYPE_ID");
            // Same exact-dealer match on R.DLR_ID as the first branch.
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "DLR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["DLR_ID"].GetQueryConditionUseOr("R.DLR_ID"));
            }
            
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_CONFIG_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_CONFIG_ID"].GetQueryConditionUseOr("R.CAR_CONFIG_ID"));
            }
            // Colour filters repeated so that returns are counted in the same colours as pickups.
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_COLOR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_COLOR_ID"].GetQueryConditionUseOr("R.CAR_COLOR_ID"));
            }
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_INCOLOR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_INCOLOR_ID"].GetQueryConditionUseOr("R.CAR_INCOLOR_ID"));
            }
            sqlQueryUtil.Sql("CAR_BRAND_CODE", " AND R.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            // Same half-open PUR_DATE window as the first branch, keeping TCS and XTS over an
            // identical period.
            sqlQueryUtil.Sql("BEGIN_DATE", " AND R.PUR_DATE>=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD')");
            sqlQueryUtil.Sql("END_DATE", " AND R.PUR_DATE<TO_DATE(@END_DATE,'YYYY-MM-DD')+1");
            // Closes branch two, the inner T and H2, then opens H3 for orders. The first branch
            // sums PUR_QTY over T_VE_BU_SALE_FEAT_REPORT rows with ORDER_TYPE '1'. It joins to the
            // sale order by code and brand, and to T_MDM_ORG_DLR so that only dealers with
            // COMP_TYPE 'D' count, and rows with SALE_TYPE_ID '3' are left out. YXDDS is DDS minus
            // TDS: for example, 15 ordered and 3 counted under ORDER_TYPE '0' give 12.
            sqlQueryUtil.Sql(" GROUP BY R.CAR_CONFIG_ID) T" +
                                    @"
                    GROUP BY T.CAR_CONFIG_ID) H2 ON H1.CAR_CONFIG_ID =
                                                    H2.CAR_CONFIG_ID
        
        LEFT JOIN ( /*订单相关：全部订单数、退订数、有效订单数*/
                SELECT T.CAR_CONFIG_ID,
                        NVL(SUM(T.DDS), 0) DDS,
                        NVL(SUM(T.TDS), 0) TDS,
                        NVL(SUM(T.DDS), 0) - NVL(SUM(T.TDS), 0) YXDDS
                    FROM (
                            /*全部订单*/
                            SELECT RS.CAR_CONFIG_ID, SUM(RS.PUR_QTY) DDS, 0 TDS
                            FROM T_VE_BU_SALE_FEAT_REPORT RS,
                                 T_VE_BU_SALE_ORDER       AA,
                                 T_MDM_ORG_DLR            W
                          WHERE RS.SALE_ORDER_CODE = AA.SALE_ORDER_CODE
                            AND RS.CAR_BRAND_CODE = AA.CAR_BRAND_CODE
                            AND RS.DLR_ID = W.DLR_ID
                            AND W.COMP_TYPE = 'D'
                            AND RS.ORDER_TYPE = '1'
                            AND RS.SALE_TYPE_ID <> '3' ");
            // In H3 the dealer filter is on AA.DLR_ID, the dealer on the sale order header. The
            // COMP_TYPE check, by contrast, uses RS.DLR_ID from the report row.
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "DLR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["DLR_ID"].GetQueryConditionUseOr("AA.DLR_ID"));
            }

            // Configuration and colour filters apply to the report rows RS, not to the order
            // header.
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_CONFIG_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_CONFIG_ID"].GetQueryConditionUseOr("RS.CAR_CONFIG_ID"));
            }
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_COLOR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_COLOR_ID"].GetQueryConditionUseOr("RS.CAR_COLOR_ID"));
            }
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_INCOLOR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_INCOLOR_ID"].GetQueryConditionUseOr("RS.CAR_INCOLOR_ID"));
            }
            // RS brand is already tied to AA brand by the join condition, so this filter also
            // fixes the brand of the matched order header.
            sqlQueryUtil.Sql("CAR_BRAND_CODE", " AND RS.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            // Orders use the same half-open window as purchases, applied to RS.SALE_ORDER_DATE.
            sqlQueryUtil.Sql("BEGIN_DATE", " AND RS.SALE_ORDER_DATE>=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD')");
            sqlQueryUtil.Sql("END_DATE", " AND RS.SALE_ORDER_DATE < TO_DATE(@END_DATE,'YYYY-MM-DD')+1");
            // The second H3 branch counts report rows with ORDER_TYPE '0' using COUNT(1), one per
            // row, whereas the first branch sums quantities. Both branches keep the same joins and
            // exclusions, so TDS and DDS come from the same order population.
            sqlQueryUtil.Sql(
                            @"
                            GROUP BY RS.CAR_CONFIG_ID
                             
                             UNION
                             /*退订数*/
                             SELECT RS.CAR_CONFIG_ID, 0 DDS, COUNT(1) TDS
                               FROM T_VE_BU_SALE_FEAT_REPORT RS,
                                    T_VE_BU_SALE_ORDER       AA,
                                    T_MDM_ORG_DLR            W
                              WHERE RS.SALE_ORDER_CODE = AA.SALE_ORDER_CODE
                                AND RS.CAR_BRAND_CODE = AA.CAR_BRAND_CODE
                                AND RS.DLR_ID = W.DLR_ID
                                AND W.COMP_TYPE = 'D'
                                AND RS.ORDER_TYPE = '0'
                                AND RS.SALE_TYPE_ID <> '3' ");
            // These filters mirror the first order branch, so TDS is measured over the same
            // dealers, configurations, colours, brand and dates as DDS.
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "DLR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["DLR_ID"].GetQueryConditionUseOr("AA.DLR_ID"));
            }

            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_CONFIG_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_CONFIG_ID"].GetQueryConditionUseOr("RS.CAR_CONFIG_ID"));
            }
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_COLOR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_COLOR_ID"].GetQueryConditionUseOr("RS.CAR_COLOR_ID"));
            }
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_INCOLOR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_INCOLOR_ID"].GetQueryConditionUseOr("RS.CAR_INCOLOR_ID"));
            }
            // Same brand and date window as the DDS branch.
            sqlQueryUtil.Sql("CAR_BRAND_CODE", " AND RS.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            sqlQueryUtil.Sql("BEGIN_DATE", " AND RS.SALE_ORDER_DATE>=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD')");
            sqlQueryUtil.Sql("END_DATE", " AND RS.SALE_ORDER_DATE < TO_DATE(@END_DATE,'YYYY-MM-DD')+1");
            // Closes H3. No text for H4 has been appended yet, because which backlog source
            // follows depends on IS_TODAY.
            sqlQueryUtil.Sql(
                            @"
                           GROUP BY RS.CAR_CONFIG_ID) T
                     GROUP BY T.CAR_CONFIG_ID) H3 ON H1.CAR_CONFIG_ID =
                                                     H3.CAR_CONFIG_ID ");
            // isToday defaults to true, so a missing or empty IS_TODAY selects the live backlog
            // query. When the value is present, only the trimmed text "TODAY" keeps it true. The
            // comparison is ordinal and case-sensitive, so "today" or any other value switches to
            // the stored remainder table.
            bool isToday = true;
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "IS_TODAY")))
            {
                isToday = dicParam.SafeGet("IS_TODAY").ToString().Trim() == "TODAY";
            }

            if (isToday)
            {
                // The live backlog counts order detail lines that have no VIN yet, have
                // ABNORMAL_TYPE null or '0', have detail state '01', '02' or '03', and belong to
                // an order whose sale type is '1', '2', '5' or '6'. It reads current order state,
                // so BEGIN_DATE plays no part here.
                sqlQueryUtil.Sql(
                            @"       LEFT JOIN ( /*订单相关：订单余量*/
                    SELECT OD.CAR_CONFIG_ID, COUNT(1) DDYL
                      FROM T_VE_BU_SALE_ORDER_D OD
                      JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID =
                                                   OD.SALE_ORDER_ID
                     WHERE OD.VIN IS NULL
                       AND NVL(OD.ABNORMAL_TYPE, '0') = '0'
                       AND OD.SALE_ORDER_STATE IN ('01', '02', '03')
                       AND O.SALE_TYPE_ID IN ('1', '2', '5', '6') ");
                // The dealer filter uses the order header O.DLR_ID, while configuration and
                // colours come from the detail line OD.
                if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "DLR_ID")))
                {
                    sqlQueryUtil.Sql(dicParam["DLR_ID"].GetQueryConditionUseOr("O.DLR_ID"));
                }

                if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_CONFIG_ID")))
                {
                    // Configuration filter on the detail line, since the header carries no
                    // configuration column in this join.
                    sqlQueryUtil.Sql(dicParam["CAR_CONFIG_ID"].GetQueryConditionUseOr("OD.CAR_CONFIG_ID"));
                }
                if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_COLOR_ID")))
                {
                    sqlQueryUtil.Sql(dicParam["CAR_COLOR_ID"].GetQueryConditionUseOr("OD.CAR_COLOR_ID"));
                }
                if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_INCOLOR_ID")))
                {
                    sqlQueryUtil.Sql(dicParam["CAR_INCOLOR_ID"].GetQueryConditionUseOr("OD.CAR_INCOLOR_ID"));
                }
                // Brand is taken from the detail line OD in the live backlog.
                sqlQueryUtil.Sql("CAR_BRAND_CODE", " AND OD.CAR_BRAND_CODE=@CAR_BRAND_CODE");
                // Only an upper bound on SALE_ORDER_DATE is set, so orders placed before
                // BEGIN_DATE still count as open backlog as long as they meet the state conditions
                // above.
                sqlQueryUtil.Sql("END_DATE", " AND O.SALE_ORDER_DATE < TO_DATE(@END_DATE,'YYYY-MM-DD')+1");
                // Each branch appends its own GROUP BY, while the closing parenthesis and the H4
                // alias come after the if/else. Both branches must therefore leave the subquery
                // open at the same point.
                sqlQueryUtil.Sql(
                            @"
                            GROUP BY OD.CAR_CONFIG_ID ");
            }
            else
            {
                // The stored backlog sums REMAIN_NUM from T_VE_BU_ORDER_REMAIN, turning a null
                // remainder into 0 on each row before summing. A configuration with only null
                // remainders therefore gets 0 rather than null.
                sqlQueryUtil.Sql(
                            @"   LEFT JOIN (/*订单相关：订单余量*/
                                             SELECT T.CAR_CONFIG_ID,SUM(NVL(T.REMAIN_NUM, 0)) DDYL
                                                FROM T_VE_BU_ORDER_REMAIN T
                                                WHERE 1=1 ");
                // The stored remainder table is filtered on its own T.DLR_ID. The alias T here is
                // separate from the T aliases used inside H2, H3 and H5, because each subquery has
                // its own scope.
                if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "DLR_ID")))
                {
                    sqlQueryUtil.Sql(dicParam["DLR_ID"].GetQueryConditionUseOr("T.DLR_ID"));
                }

                if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_CONFIG_ID")))
                {
                    sqlQueryUtil.Sql(dicParam["CAR_CONFIG_ID"].GetQueryConditionUseOr("T.CAR_CONFIG_ID"));
                }
                if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_COLOR_ID")))
                {
                    sqlQueryUtil.Sql(dicParam["CAR_COLOR_ID"].GetQueryConditionUseOr("T.CAR_COLOR_ID"));
                }
                if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_INCOLOR_ID")))
                {
                    sqlQueryUtil.Sql(dicParam["CAR_INCOLOR_ID"].GetQueryConditionUseOr("T.CAR_INCOLOR_ID"));
                }
                // Brand filter on the stored remainder rows.
                sqlQueryUtil.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE=@CAR_BRAND_CODE");
                // Together with the next condition this keeps rows whose CREATED_DATE falls within
                // the single day END_DATE, from its midnight to the following midnight. The stored
                // branch therefore reports the remainders recorded on that one day.
                sqlQueryUtil.Sql("END_DATE", " AND T.CREATED_DATE >= TO_DATE(@END_DATE,'YYYY-MM-DD')");
                sqlQueryUtil.Sql("END_DATE", " AND T.CREATED_DATE < TO_DATE(@END_DATE,'YYYY-MM-DD')+1");
                sqlQueryUtil.Sql(
                            @"
                            GROUP BY T.CAR_CONFIG_ID ");
            }
            // Closes H4 and opens H5 for deliveries from V_VE_BU_DELIVER_FEAT_REPORT. The first
            // branch sums DELIVERY_QTY for FEAT_TYPE '1' or '2' as JCS, using the same sale-order
            // join and COMP_TYPE 'D' restriction as H3. YXJCS is JCS minus JCXTS, while DJCS is
            // reported alongside but is not subtracted from anything.
            sqlQueryUtil.Sql(
                                @"       ) H4 ON H1.CAR_CONFIG_ID =
                                                      H4.CAR_CONFIG_ID
          LEFT JOIN ( /*交车相关：交车数、客户销退数、有效交车数、代交车数*/
                    SELECT T.CAR_CONFIG_ID,
                            NVL(SUM(T.JCS), 0) JCS,
                            NVL(SUM(T.JCXTS), 0) JCXTS,
                            NVL(SUM(T.DJCS), 0) DJCS,
                            NVL(SUM(T.JCS), 0) - NVL(SUM(T.JCXTS), 0) YXJCS
                      FROM ( /*交车数*/
                             SELECT RD.CAR_CONFIG_ID,
                                     SUM(RD.DELIVERY_QTY) JCS,
                                     0 JCXTS,
                                     0 DJCS
                               FROM V_VE_BU_DELIVER_FEAT_REPORT RD,
                                    T_VE_BU_SALE_ORDER          AA,
                                    T_MDM_ORG_DLR               W
                              WHERE RD.ORDER_CODE = AA.SALE_ORDER_CODE
                                AND RD.CAR_BRAND_CODE = AA.CAR_BRAND_CODE
                                AND RD.DLR_ID = W.DLR_ID
                                AND W.COMP_TYPE = 'D'
                                AND RD.FEAT_TYPE IN ('1', '2') ");
            // Delivery rows are filtered by the dealer on the sale order header AA, not by
            // RD.DLR_ID.
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "DLR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["DLR_ID"].GetQueryConditionUseOr("AA.DLR_ID"));
            }
            
            // Configuration filter on the delivery report side RD.
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_CONFIG_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_CONFIG_ID"].GetQueryConditionUseOr("RD.CAR_CONFIG_Id"));
            }
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_COLOR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_COLOR_ID"].GetQueryConditionUseOr("RD.CAR_COLOR_ID"));
            }
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_INCOLOR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_INCOLOR_ID"].GetQueryConditionUseOr("RD.CAR_INCOLOR_ID"));
            }
            // Brand on RD; the join already ties RD and AA brands.
            sqlQueryUtil.Sql("CAR_BRAND_CODE", " AND RD.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            // Half-open window on RD.DELIVERY_DATE, matching the purchase and order windows.
            sqlQueryUtil.Sql("BEGIN_DATE", " AND RD.DELIVERY_DATE>=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD')");
            sqlQueryUtil.Sql("END_DATE", " AND RD.DELIVERY_DATE < TO_DATE(@END_DATE,'YYYY-MM-DD')+1");
            // The second branch takes FEAT_TYPE '4' rows and negates their summed DELIVERY_QTY, so
            // JCXTS has the opposite sign of the stored quantities. If the stored quantities are
            // -2 and -1, JCXTS becomes 3, and with JCS 10 YXJCS becomes 10 - 3 = 7.
            sqlQueryUtil.Sql(
                            @"
                            GROUP BY RD.CAR_CONFIG_ID
                             
                             UNION
                             /*客户销退数*/
                             SELECT RD.CAR_CONFIG_ID,
                                    0 JCS,
                                    -SUM(RD.DELIVERY_QTY) JCXTS,
                                    0 DJCS
                               FROM V_VE_BU_DELIVER_FEAT_REPORT RD,
                                    T_VE_BU_SALE_ORDER          AA,
                                    T_MDM_ORG_DLR               W
                              WHERE RD.ORDER_CODE = AA.SALE_ORDER_CODE
                                AND RD.CAR_BRAND_CODE = AA.CAR_BRAND_CODE
                                AND RD.DLR_ID = W.DLR_ID
                                AND W.COMP_TYPE = 'D'
                                AND RD.FEAT_TYPE = '4' ");
            // Same dealer, configuration, colour, brand and date filters as the JCS branch, so the
            // two counts share one population.
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "DLR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["DLR_ID"].GetQueryConditionUseOr("AA.DLR_ID"));
            }
            
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_CONFIG_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_CONFIG_ID"].GetQueryConditionUseOr("RD.CAR_CONFIG_ID"));
            }
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_COLOR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_COLOR_ID"].GetQueryConditionUseOr("RD.CAR_COLOR_ID"));
            }
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_INCOLOR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_INCOLOR_ID"].GetQueryConditionUseOr("RD.CAR_INCOLOR_ID"));
            }
            sqlQueryUtil.Sql("CAR_BRAND_CODE", " AND RD.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            sqlQueryUtil.Sql("BEGIN_DATE", " AND RD.DELIVERY_DATE>=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD')");
            sqlQueryUtil.Sql("END_DATE", " AND RD.DELIVERY_DATE < TO_DATE(@END_DATE,'YYYY-MM-DD')+1");
            // The third branch sums deliveries as DJCS for orders with SALE_TYPE_ID '4' or '7',
            // where the dealer on the delivery report differs from the detail line's
            // DELIVERY_DLR_ID. FEAT_TYPE '4' rows are excluded. It reaches the detail line through
            // VIN and order id and, unlike the other delivery branches, has no COMP_TYPE check.
            sqlQueryUtil.Sql(
                            @"
                           GROUP BY RD.CAR_CONFIG_ID
                             
                             UNION
                             /*代交车数*/
                             SELECT RD.CAR_CONFIG_ID,
                                    0 JCS,
                                    0 JCXTS,
                                    SUM(RD.DELIVERY_QTY) DJCS
                               FROM V_VE_BU_DELIVER_FEAT_REPORT RD,
                                    T_VE_BU_SALE_ORDER          MM,
                                    T_VE_BU_SALE_ORDER_D        DD
                              WHERE RD.ORDER_CODE = MM.SALE_ORDER_CODE
                                AND RD.CAR_BRAND_CODE = MM.CAR_BRAND_CODE
                                AND RD.VIN = DD.VIN
                                AND MM.SALE_ORDER_ID = DD.SALE_ORDER_ID
                                AND MM.SALE_TYPE_ID IN ('4', '7')
                                AND RD.DLR_ID <> DD.DELIVERY_DLR_ID
                                AND RD.FEAT_TYPE <> '4' ");
            // The dealer filter here is on DD.DELIVERY_DLR_ID. A selected dealer's DJCS therefore
            // counts vehicles named for it on the detail line even though the delivery report row
            // carries another dealer.
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "DLR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["DLR_ID"].GetQueryConditionUseOr("DD.DELIVERY_DLR_ID"));
            }
            
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_CONFIG_ID")))
            {
                // Configuration and colour filters apply to RD, the delivery report row, not to
                // the order detail DD.
                sqlQueryUtil.Sql(dicParam["CAR_CONFIG_ID"].GetQueryConditionUseOr("RD.CAR_CONFIG_ID"));
            }
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_COLOR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_COLOR_ID"].GetQueryConditionUseOr("RD.CAR_COLOR_ID"));
            }
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam, "CAR_INCOLOR_ID")))
            {
                sqlQueryUtil.Sql(dicParam["CAR_INCOLOR_ID"].GetQueryConditionUseOr("RD.CAR_INCOLOR_ID"));
            }
            // Brand and the half-open DELIVERY_DATE window apply to this branch as well.
            sqlQueryUtil.Sql("CAR_BRAND_CODE", " AND RD.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            sqlQueryUtil.Sql("BEGIN_DATE", " AND RD.DELIVERY_DATE>=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD')");
            sqlQueryUtil.Sql("END_DATE", " AND RD.DELIVERY_DATE < TO_DATE(@END_DATE,'YYYY-MM-DD')+1");
            // Closes branch three, the inner T, H5 and TT, then sorts by series, base series,
            // small type and config order numbers. The grouping loops after the query depend on
            // this sort to put rows of one series, and of one base series, next to each other.
            sqlQueryUtil.Sql(
                            @" GROUP BY RD.CAR_CONFIG_ID) T
                     GROUP BY T.CAR_CONFIG_ID) H5 ON H1.CAR_CONFIG_ID =
                                                     H5.CAR_CONFIG_ID) TT
                 ORDER BY TT.SERIES_ORDER_NO,
                          TT.BASE_SERIES_ORDER_NO,
                          TT.SMALL_CAR_TYPE_ORDER_NO,
                          TT.CAR_CONFIG_ORDER_NO ");

            // Query is given the same dictionary whose keys the @-named parameters in the text
            // refer to, and it returns one row per H1 configuration with the eighteen selected
            // columns.
            DataTable dt = sqlQueryUtil.Query(dicParam);

            //1,筛选车型类别数据用到
            DataTable resultTable = null;

            //2、筛选数值为零的数据
            if (dicParam["CONTAIN_ZERO"].ToString().Trim() == "0")
            {
                // CONTAIN_ZERO is read through the indexer without a guard, so the key must be
                // present. When its trimmed value is "0", rows are filtered into a copy; any other
                // value keeps the query result unchanged. Clone copies the schema without rows, so
                // NewRow below yields rows with the query's columns and types.
                resultTable = dt.Clone();

                foreach (DataRow row in dt.Rows)
                {
                    // swapNum adds absolute values so that positive and negative metrics cannot
                    // cancel out. A row with JCS 0, JCXTS 3 and YXJCS -3 has a plain sum of 0 and
                    // would be lost, but its absolute sum is 6, so it is kept.
                    decimal swapNum = 0;
                    swapNum += Math.Abs(Convert.ToDecimal(row["TCS"]));
                    swapNum += Math.Abs(Convert.ToDecimal(row["XTS"]));
                    swapNum += Math.Abs(Convert.ToDecimal(row["YXTCS"]));
                    swapNum += Math.Abs(Convert.ToDecimal(row["DDS"]));
                    swapNum += Math.Abs(Convert.ToDecimal(row["TDS"]));
                    swapNum += Math.Abs(Convert.ToDecimal(row["YXDDS"]));
                    swapNum += Math.Abs(Convert.ToDecimal(row["DDYL"]));
                    swapNum += Math.Abs(Convert.ToDecimal(row["JCS"]));
                    swapNum += Math.Abs(Convert.ToDecimal(row["JCXTS"]));
                    swapNum += Math.Abs(Convert.ToDecimal(row["YXJCS"]));
                    swapNum += Math.Abs(Convert.ToDecimal(row["DJCS"]));
                    // Only rows with some non-zero metric are copied. A configuration that H1
                    // supplied without any activity has all eleven values at 0 after NVL and is
                    // dropped here.
                    if (swapNum > 0)
                    {
                        // All eighteen columns are copied one by one. A column added to the SQL
                        // select list would stay DBNull in resultTable unless it is also copied
                        // here.
                        DataRow swapRow = resultTable.NewRow();
                        swapRow["CAR_SERIES_CNCODE"] = row["CAR_SERIES_CNCODE"];
                        swapRow["BASE_SERIES_CNCODE"] = row["BASE_SERIES_CNCODE"];
                        swapRow["SMALL_CAR_TYPE_CN"] = row["SMALL_CAR_TYPE_CN"];
                        swapRow["SMALL_CAR_TYPE_CODE"] = row["SMALL_CAR_TYPE_CODE"];
                        swapRow["CAR_CONFIG_CODE"] = row["CAR_CONFIG_CODE"];
                        swapRow["TCS"] = row["TCS"];
                        swapRow["XTS"] = row["XTS"];
                        swapRow["YXTCS"] = row["YXTCS"];
                        swapRow["DDS"] = row["DDS"];
                        swapRow["TDS"] = row["TDS"];
                        swapRow["YXDDS"] = row["YXDDS"];
                        swapRow["DDYL"] = row["DDYL"];
                        swapRow["JCS"] = row["JCS"];
                        swapRow["JCXTS"] = row["JCXTS"];
                        swapRow["YXJCS"] = row["YXJCS"];
                        swapRow["DJCS"] = row["DJCS"];
                        swapRow["AB"] = row["AB"];
                        swapRow["QTY"] = row["QTY"];
                        resultTable.Rows.Add(swapRow);
                    }
                }
            }
            else
            {
                // Without the zero filter, resultTable is the query result itself rather than a
                // copy.
                resultTable = dt;
            }

            //3、筛选选择的车型类别
            string showType = dicParam["SHOW_TYPE"].ToString().Trim();

            // Columns below are added by name only, which makes them string columns. The int sums
            // assigned to them are stored as text, and SHOW_TYPE, which is read with the indexer
            // and so must be present, decides which columns exist.
            DataTable returnTable = new DataTable();

            //4、统计总计数据
            int sumTCS = 0;//提车数
            int sumXTS = 0;//专营店销退数
            int sumYXTCS = 0;//有效提车数
            int sumDDS = 0;//全部订单数
            int sumTDS = 0;//退订数
            int sumYXDDS = 0;//有效订单数
            int sumDDYL = 0;//订单余量
            int sumJCS = 0;//交车数
            int sumJCXTS = 0;//客户销退数
            int sumYXJCS = 0;//有效交车数
            int sumDJCS = 0;//代交车数

            // The grand totals are taken once, before the layout is chosen, and feed the 合计 row of
            // whichever layout follows. Dropping zero rows leaves these totals unchanged because
            // the removed rows are all zero. Convert.ToInt32 throws OverflowException for a value
            // outside the int range.
            if (resultTable != null && resultTable.Rows.Count > 0)
            {
                // Every row of resultTable is a configuration-level row, so the totals here count
                // each configuration exactly once.
                for (int i = 0; i < resultTable.Rows.Count; ++i)
                {
                    sumTCS += Convert.ToInt32(resultTable.Rows[i]["TCS"]);
                    sumXTS += Convert.ToInt32(resultTable.Rows[i]["XTS"]);
                    sumYXTCS += Convert.ToInt32(resultTable.Rows[i]["YXTCS"]);
                    sumDDS += Convert.ToInt32(resultTable.Rows[i]["DDS"]);
                    sumTDS += Convert.ToInt32(resultTable.Rows[i]["TDS"]);
                    sumYXDDS += Convert.ToInt32(resultTable.Rows[i]["YXDDS"]);
                    sumDDYL += Convert.ToInt32(resultTable.Rows[i]["DDYL"]);
                    sumJCS += Convert.ToInt32(resultTable.Rows[i]["JCS"]);
                    sumJCXTS += Convert.ToInt32(resultTable.Rows[i]["JCXTS"]);
                    sumYXJCS += Convert.ToInt32(resultTable.Rows[i]["YXJCS"]);
                    sumDJCS += Convert.ToInt32(resultTable.Rows[i]["DJCS"]);
                }
            }

            //车系
            if (showType == "1")
            {
                // SHOW_TYPE "1" produces one row per CAR_SERIES_CNCODE followed by a single 合计
                // row.
                returnTable.Columns.Add("CAR_SERIES_CNCODE");
                returnTable.Columns.Add("TCS");
                returnTable.Columns.Add("XTS");
                returnTable.Columns.Add("YXTCS");
                returnTable.Columns.Add("DDS");
                returnTable.Columns.Add("TDS");
                returnTable.Columns.Add("YXDDS");
                returnTable.Columns.Add("DDYL");
                returnTable.Columns.Add("JCS");
                returnTable.Columns.Add("JCXTS");
                returnTable.Columns.Add("YXJCS");
                returnTable.Columns.Add("DJCS");

                // With no data rows the table is returned with headers only and no 合計-style total
                // row; the other layouts behave the same way.
                if (resultTable == null || resultTable.Rows.Count == 0)
                {
                    return returnTable;
                }

                // seriesList records series already emitted, so the output follows the order of
                // first appearance. Rows of a series need not be adjacent in this layout, because
                // the first occurrence pulls every matching row through GetDTBySeries.
                List<string> seriesList = new List<string>();

                for (int i = 0; i < resultTable.Rows.Count; ++i)
                {
                    // List.Contains is a linear scan, and the key compared is the text form of the
                    // series code.
                    if (!seriesList.Contains(resultTable.Rows[i]["CAR_SERIES_CNCODE"].ToString()))
                    {
                        DataRow row = returnTable.NewRow();
                        row["CAR_SERIES_CNCODE"] = resultTable.Rows[i]["CAR_SERIES_CNCODE"].ToString();

                        // GetDTBySeries returns null when nothing matches. The null check below
                        // then leaves all sums at zero instead of failing.
                        DataTable swapTable = GetDTBySeries(resultTable, row["CAR_SERIES_CNCODE"].ToString());

                        int swapSumTCS = 0;//提车数
                        int swapSumXTS = 0;//专营店销退数
                        int swapSumYXTCS = 0;//有效提车数
                        int swapSumDDS = 0;//全部订单数
                        int swapSumTDS = 0;//退订数
                        int swapSumYXDDS = 0;//有效订单数
                        int swapSumDDYL = 0;//订单余量
                        int swapSumJCS = 0;//交车数
                        int swapSumJCXTS = 0;//客户销退数
                        int swapSumYXJCS = 0;//有效交车数
                        int swapSumDJCS = 0;//代交车数

                        if (swapTable != null && swapTable.Rows.Count > 0)
                        {
                            for (int j = 0; j < swapTable.Rows.Count; ++j)
                            {
                                swapSumTCS += Convert.ToInt32(swapTable.Rows[j]["TCS"]);
                                swapSumXTS += Convert.ToInt32(swapTable.Rows[j]["XTS"]);
                                swapSumYXTCS += Convert.ToInt32(swapTable.Rows[j]["YXTCS"]);
                                swapSumDDS += Convert.ToInt32(swapTable.Rows[j]["DDS"]);
                                swapSumTDS += Convert.ToInt32(swapTable.Rows[j]["TDS"]);
                                swapSumYXDDS += Convert.ToInt32(swapTable.Rows[j]["YXDDS"]);
                                swapSumDDYL += Convert.ToInt32(swapTable.Rows[j]["DDYL"]);
                                swapSumJCS += Convert.ToInt32(swapTable.Rows[j]["JCS"]);
                                swapSumJCXTS += Convert.ToInt32(swapTable.Rows[j]["JCXTS"]);
                                swapSumYXJCS += Convert.ToInt32(swapTable.Rows[j]["YXJCS"]);
                                swapSumDJCS += Convert.ToInt32(swapTable.Rows[j]["DJCS"]);
                            }
                        }

                        // Worked example: a series whose configurations have TCS 5 and 7 gets TCS
                        // 12 here. If another series totals 3, the 合计 row later shows 15.
                        row["TCS"] = swapSumTCS;
                        row["XTS"] = swapSumXTS;
                        row["YXTCS"] = swapSumYXTCS;
                        row["DDS"] = swapSumDDS;
                        row["TDS"] = swapSumTDS;
                        row["YXDDS"] = swapSumYXDDS;
                        row["DDYL"] = swapSumDDYL;
                        row["JCS"] = swapSumJCS;
                        row["JCXTS"] = swapSumJCXTS;
                        row["YXJCS"] = swapSumYXJCS;
                        row["DJCS"] = swapSumDJCS;
                        returnTable.Rows.Add(row);
                        // Recording the series after its row is added makes later rows of the same
                        // series skip the block above.
                        seriesList.Add(row["CAR_SERIES_CNCODE"].ToString());
                    }
                }

                // The 合计 row uses the totals computed before the layout branch, so it equals the
                // sum of the series rows above it.
                DataRow sumRow = returnTable.NewRow();
                sumRow["CAR_SERIES_CNCODE"] = "合计";
                sumRow["TCS"] = sumTCS;
                sumRow["XTS"] = sumXTS;
                sumRow["YXTCS"] = sumYXTCS;
                sumRow["DDS"] = sumDDS;
                sumRow["TDS"] = sumTDS;
                sumRow["YXDDS"] = sumYXDDS;
                sumRow["DDYL"] = sumDDYL;
                sumRow["JCS"] = sumJCS;
                sumRow["JCXTS"] = sumJCXTS;
                sumRow["YXJCS"] = sumYXJCS;
                sumRow["DJCS"] = sumDJCS;
                returnTable.Rows.Add(sumRow);
            }
            //车型
            else if (showType == "2")
            {
                // SHOW_TYPE "2" lists one row per BASE_SERIES_CNCODE, a 小计 row after each series,
                // and a final 合计 row. Trace for rows (S1,B1),(S1,B1),(S1,B2),(S2,B3): B1 with both
                // rows summed, B2, S1 小计, B3, S2 小计, 合计.
                returnTable.Columns.Add("CAR_SERIES_CNCODE");
                returnTable.Columns.Add("BASE_SERIES_CNCODE");
                returnTable.Columns.Add("TCS");
                returnTable.Columns.Add("XTS");
                returnTable.Columns.Add("YXTCS");
                returnTable.Columns.Add("DDS");
                returnTable.Columns.Add("TDS");
                returnTable.Columns.Add("YXDDS");
                returnTable.Columns.Add("DDYL");
                returnTable.Columns.Add("JCS");
                returnTable.Columns.Add("JCXTS");
                returnTable.Columns.Add("YXJCS");
                returnTable.Columns.Add("DJCS");

                if (resultTable == null || resultTable.Rows.Count == 0)
                {
                    return returnTable;
                }

                // baseSeriesList keys on BASE_SERIES_CNCODE alone. A base code emitted once is not
                // emitted again even under a different series, and its first row already holds the
                // sum for that series-and-base pair.
                List<string> baseSeriesList = new List<string>();

                for (int i = 0; i < resultTable.Rows.Count; ++i)
                {
                    // A 小计 for the previous series is written when the series code differs from
                    // the row before, and before the current row is handled. Placement relies on
                    // each series forming one run in resultTable; if a series reappeared later it
                    // would get another 小计, each summing all its rows.
                    if (i != 0 && resultTable.Rows[i]["CAR_SERIES_CNCODE"].ToString() != resultTable.Rows[i - 1]["CAR_SERIES_CNCODE"].ToString())
                    {
                        DataRow swapSumRow = returnTable.NewRow();
                        swapSumRow["CAR_SERIES_CNCODE"] = resultTable.Rows[i - 1]["CAR_SERIES_CNCODE"].ToString();
                        swapSumRow["BASE_SERIES_CNCODE"] = "小计";
                        // The subtotal is recomputed by selecting every row of the series instead
                        // of being accumulated during the loop. It therefore covers all rows of
                        // that series wherever they sit in resultTable.
                        DataTable swapSumTable = GetDTBySeries(resultTable, resultTable.Rows[i - 1]["CAR_SERIES_CNCODE"].ToString());

                        int swapSumTotalTCS = 0;//提车数
                        int swapSumTotalXTS = 0;//专营店销退数
                        int swapSumTotalYXTCS = 0;//有效提车数
                        int swapSumTotalDDS = 0;//全部订单数
                        int swapSumTotalTDS = 0;//退订数
                        int swapSumTotalYXDDS = 0;//有效订单数
                        int swapSumTotalDDYL = 0;//订单余量
                        int swapSumTotalJCS = 0;//交车数
                        int swapSumTotalJCXTS = 0;//客户销退数
                        int swapSumTotalYXJCS = 0;//有效交车数
                        int swapSumTotalDJCS = 0;//代交车数

                        if (swapSumTable != null && swapSumTable.Rows.Count > 0)
                        {
                            for (int j = 0; j < swapSumTable.Rows.Count; ++j)
                            {
                                swapSumTotalTCS += Convert.ToInt32(swapSumTable.Rows[j]["TCS"]);
                                swapSumTotalXTS += Convert.ToInt32(swapSumTable.Rows[j]["XTS"]);
                                swapSumTotalYXTCS += Convert.ToInt32(swapSumTable.Rows[j]["YXTCS"]);
                                swapSumTotalDDS += Convert.ToInt32(swapSumTable.Rows[j]["DDS"]);
                                swapSumTotalTDS += Convert.ToInt32(swapSumTable.Rows[j]["TDS"]);
                                swapSumTotalYXDDS += Convert.ToInt32(swapSumTable.Rows[j]["YXDDS"]);
                                swapSumTotalDDYL += Convert.ToInt32(swapSumTable.Rows[j]["DDYL"]);
                                swapSumTotalJCS += Convert.ToInt32(swapSumTable.Rows[j]["JCS"]);
                                swapSumTotalJCXTS += Convert.ToInt32(swapSumTable.Rows[j]["JCXTS"]);
                                swapSumTotalYXJCS += Convert.ToInt32(swapSumTable.Rows[j]["YXJCS"]);
                                swapSumTotalDJCS += Convert.ToInt32(swapSumTable.Rows[j]["DJCS"]);
                            }
                        }

                        swapSumRow["TCS"] = swapSumTotalTCS;
                        swapSumRow["XTS"] = swapSumTotalXTS;
                        swapSumRow["YXTCS"] = swapSumTotalYXTCS;
                        swapSumRow["DDS"] = swapSumTotalDDS;
                        swapSumRow["TDS"] = swapSumTotalTDS;
                        swapSumRow["YXDDS"] = swapSumTotalYXDDS;
                        swapSumRow["DDYL"] = swapSumTotalDDYL;
                        swapSumRow["JCS"] = swapSumTotalJCS;
                        swapSumRow["JCXTS"] = swapSumTotalJCXTS;
                        swapSumRow["YXJCS"] = swapSumTotalYXJCS;
                        swapSumRow["DJCS"] = swapSumTotalDJCS;
                        returnTable.Rows.Add(swapSumRow);
                    }

                    // The first row of each base series code emits that base series, summing all
                    // rows with the same series and base code through GetDTByBaseSeries.
                    if (!baseSeriesList.Contains(resultTable.Rows[i]["BASE_SERIES_CNCODE"].ToString()))
                    {
                        DataRow row = returnTable.NewRow();
                        row["CAR_SERIES_CNCODE"] = resultTable.Rows[i]["CAR_SERIES_CNCODE"].ToString();
                        row["BASE_SERIES_CNCODE"] = resultTable.Rows[i]["BASE_SERIES_CNCODE"].ToString();

                        // The helper matches series and base together, so a base code shared by
                        // two series would be summed only within the series of its first row.
                        DataTable swapTable = GetDTByBaseSeries(resultTable, row["CAR_SERIES_CNCODE"].ToString(), row["BASE_SERIES_CNCODE"].ToString());

                        int swapSumTCS = 0;//提车数
                        int swapSumXTS = 0;//专营店销退数
                        int swapSumYXTCS = 0;//有效提车数
                        int swapSumDDS = 0;//全部订单数
                        int swapSumTDS = 0;//退订数
                        int swapSumYXDDS = 0;//有效订单数
                        int swapSumDDYL = 0;//订单余量
                        int swapSumJCS = 0;//交车数
                        int swapSumJCXTS = 0;//客户销退数
                        int swapSumYXJCS = 0;//有效交车数
                        int swapSumDJCS = 0;//代交车数

                        if (swapTable != null && swapTable.Rows.Count > 0)
                        {
                            for (int j = 0; j < swapTable.Rows.Count; ++j)
                            {
                                swapSumTCS += Convert.ToInt32(swapTable.Rows[j]["TCS"]);
                                swapSumXTS += Convert.ToInt32(swapTable.Rows[j]["XTS"]);
                                swapSumYXTCS += Convert.ToInt32(swapTable.Rows[j]["YXTCS"]);
                                swapSumDDS += Convert.ToInt32(swapTable.Rows[j]["DDS"]);
                                swapSumTDS += Convert.ToInt32(swapTable.Rows[j]["TDS"]);
                                swapSumYXDDS += Convert.ToInt32(swapTable.Rows[j]["YXDDS"]);
                                swapSumDDYL += Convert.ToInt32(swapTable.Rows[j]["DDYL"]);
                                swapSumJCS += Convert.ToInt32(swapTable.Rows[j]["JCS"]);
                                swapSumJCXTS += Convert.ToInt32(swapTable.Rows[j]["JCXTS"]);
                                swapSumYXJCS += Convert.ToInt32(swapTable.Rows[j]["YXJCS"]);
                                swapSumDJCS += Convert.ToInt32(swapTable.Rows[j]["DJCS"]);
                            }
                        }

                        row["TCS"] = swapSumTCS;
                        row["XTS"] = swapSumXTS;
                        row["YXTCS"] = swapSumYXTCS;
                        row["DDS"] = swapSumDDS;
                        row["TDS"] = swapSumTDS;
                        row["YXDDS"] = swapSumYXDDS;
                        row["DDYL"] = swapSumDDYL;
                        row["JCS"] = swapSumJCS;
                        row["JCXTS"] = swapSumJCXTS;
                        row["YXJCS"] = swapSumYXJCS;
                        row["DJCS"] = swapSumDJCS;
                        returnTable.Rows.Add(row);
                        baseSeriesList.Add(row["BASE_SERIES_CNCODE"].ToString());
                    }

                    // The last row closes the final series. The change check above never fires for
                    // it because no row follows, so without this block the final series would have
                    // no 小计.
                    if (i == resultTable.Rows.Count - 1)
                    {
                        DataRow swapSumRow = returnTable.NewRow();
                        swapSumRow["CAR_SERIES_CNCODE"] = resultTable.Rows[i]["CAR_SERIES_CNCODE"].ToString();
                        swapSumRow["BASE_SERIES_CNCODE"] = "小计";
                        DataTable swapSumTable = GetDTBySeries(resultTable, resultTable.Rows[i]["CAR_SERIES_CNCODE"].ToString());

                        int swapSumTotalTCS = 0;//提车数
                        int swapSumTotalXTS = 0;//专营店销退数
                        int swapSumTotalYXTCS = 0;//有效提车数
                        int swapSumTotalDDS = 0;//全部订单数
                        int swapSumTotalTDS = 0;//退订数
                        int swapSumTotalYXDDS = 0;//有效订单数
                        int swapSumTotalDDYL = 0;//订单余量
                        int swapSumTotalJCS = 0;//交车数
                        int swapSumTotalJCXTS = 0;//客户销退数
                        int swapSumTotalYXJCS = 0;//有效交车数
                        int swapSumTotalDJCS = 0;//代交车数

                        if (swapSumTable != null && swapSumTable.Rows.Count > 0)
                        {
                            for (int j = 0; j < swapSumTable.Rows.Count; ++j)
                            {
                                swapSumTotalTCS += Convert.ToInt32(swapSumTable.Rows[j]["TCS"]);
                                swapSumTotalXTS += Convert.ToInt32(swapSumTable.Rows[j]["XTS"]);
                                swapSumTotalYXTCS += Convert.ToInt32(swapSumTable.Rows[j]["YXTCS"]);
                                swapSumTotalDDS += Convert.ToInt32(swapSumTable.Rows[j]["DDS"]);
                                swapSumTotalTDS += Convert.ToInt32(swapSumTable.Rows[j]["TDS"]);
                                swapSumTotalYXDDS += Convert.ToInt32(swapSumTable.Rows[j]["YXDDS"]);
                                swapSumTotalDDYL += Convert.ToInt32(swapSumTable.Rows[j]["DDYL"]);
                                swapSumTotalJCS += Convert.ToInt32(swapSumTable.Rows[j]["JCS"]);
                                swapSumTotalJCXTS += Convert.ToInt32(swapSumTable.Rows[j]["JCXTS"]);
                                swapSumTotalYXJCS += Convert.ToInt32(swapSumTable.Rows[j]["YXJCS"]);
                                swapSumTotalDJCS += Convert.ToInt32(swapSumTable.Rows[j]["DJCS"]);
                            }
                        }

                        swapSumRow["TCS"] = swapSumTotalTCS;
                        swapSumRow["XTS"] = swapSumTotalXTS;
                        swapSumRow["YXTCS"] = swapSumTotalYXTCS;
                        swapSumRow["DDS"] = swapSumTotalDDS;
                        swapSumRow["TDS"] = swapSumTotalTDS;
                        swapSumRow["YXDDS"] = swapSumTotalYXDDS;
                        swapSumRow["DDYL"] = swapSumTotalDDYL;
                        swapSumRow["JCS"] = swapSumTotalJCS;
                        swapSumRow["JCXTS"] = swapSumTotalJCXTS;
                        swapSumRow["YXJCS"] = swapSumTotalYXJCS;
                        swapSumRow["DJCS"] = swapSumTotalDJCS;
                        returnTable.Rows.Add(swapSumRow);
                    }
                }

                // Both label columns read 合计 so the grand total cannot be mistaken for a series or
                // base series row.
                DataRow sumRow = returnTable.NewRow();
                sumRow["CAR_SERIES_CNCODE"] = "合计";
                sumRow["BASE_SERIES_CNCODE"] = "合计";
                sumRow["TCS"] = sumTCS;
                sumRow["XTS"] = sumXTS;
                sumRow["YXTCS"] = sumYXTCS;
                sumRow["DDS"] = sumDDS;
                sumRow["TDS"] = sumTDS;
                sumRow["YXDDS"] = sumYXDDS;
                sumRow["DDYL"] = sumDDYL;
                sumRow["JCS"] = sumJCS;
                sumRow["JCXTS"] = sumJCXTS;
                sumRow["YXJCS"] = sumYXJCS;
                sumRow["DJCS"] = sumDJCS;
                returnTable.Rows.Add(sumRow);
            }
            //车系车型
            else if (showType == "3")
            {
                // SHOW_TYPE "3" adds a row per small car type with two levels of 小计. A base series
                // 小计 fills the two small-type columns with 小计, while a series 小计 fills the base
                // and small-type columns.
                returnTable.Columns.Add("CAR_SERIES_CNCODE");
                returnTable.Columns.Add("BASE_SERIES_CNCODE");
                returnTable.Columns.Add("SMALL_CAR_TYPE_CN");
                returnTable.Columns.Add("SMALL_CAR_TYPE_CODE");
                returnTable.Columns.Add("TCS");
                returnTable.Columns.Add("XTS");
                returnTable.Columns.Add("YXTCS");
                returnTable.Columns.Add("DDS");
                returnTable.Columns.Add("TDS");
                returnTable.Columns.Add("YXDDS");
                returnTable.Columns.Add("DDYL");
                returnTable.Columns.Add("JCS");
                returnTable.Columns.Add("JCXTS");
                returnTable.Columns.Add("YXJCS");
                returnTable.Columns.Add("DJCS");

                if (resultTable == null || resultTable.Rows.Count == 0)
                {
                    return returnTable;
                }

                // carTypeList keys on SMALL_CAR_TYPE_CODE alone. The first row of each code emits
                // that code's sums within its series and base series, and later rows with the same
                // code are skipped.
                List<string> carTypeList = new List<string>();

                for (int i = 0; i < resultTable.Rows.Count; ++i)
                {
                    // When the base series changes, its 小计 is written first, and the series check
                    // below may then add the series 小计. Trace for
                    // (S1,B1,T1),(S1,B2,T2),(S2,B3,T3): T1, B1 小计, T2, B2 小计, S1 小计, T3, B3 小计, S2
                    // 小计, 合计.
                    if (i != 0 && resultTable.Rows[i]["BASE_SERIES_CNCODE"].ToString() != resultTable.Rows[i - 1]["BASE_SERIES_CNCODE"].ToString())
                    {
                        DataRow swapSumRow = returnTable.NewRow();
                        swapSumRow["CAR_SERIES_CNCODE"] = resultTable.Rows[i - 1]["CAR_SERIES_CNCODE"].ToString();
                        swapSumRow["BASE_SERIES_CNCODE"] = resultTable.Rows[i - 1]["BASE_SERIES_CNCODE"].ToString();
                        swapSumRow["SMALL_CAR_TYPE_CN"] = "小计";
                        swapSumRow["SMALL_CAR_TYPE_CODE"] = "小计";
                        // Base subtotals use both series and base code of the previous row, so
                        // they cover only that pair's rows.
                        DataTable swapSumTable = GetDTByBaseSeries(resultTable, resultTable.Rows[i - 1]["CAR_SERIES_CNCODE"].ToString(), resultTable.Rows[i - 1]["BASE_SERIES_CNCODE"].ToString());

                        int swapSumTotalTCS = 0;//提车数
                        int swapSumTotalXTS = 0;//专营店销退数
                        int swapSumTotalYXTCS = 0;//有效提车数
                        int swapSumTotalDDS = 0;//全部订单数
                        int swapSumTotalTDS = 0;//退订数
                        int swapSumTotalYXDDS = 0;//有效订单数
                        int swapSumTotalDDYL = 0;//订单余量
                        int swapSumTotalJCS = 0;//交车数
                        int swapSumTotalJCXTS = 0;//客户销退数
                        int swapSumTotalYXJCS = 0;//有效交车数
                        int swapSumTotalDJCS = 0;//代交车数

                        if (swapSumTable != null && swapSumTable.Rows.Count > 0)
                        {
                            for (int j = 0; j < swapSumTable.Rows.Count; ++j)
                            {
                                swapSumTotalTCS += Convert.ToInt32(swapSumTable.Rows[j]["TCS"]);
                                swapSumTotalXTS += Convert.ToInt32(swapSumTable.Rows[j]["XTS"]);
                                swapSumTotalYXTCS += Convert.ToInt32(swapSumTable.Rows[j]["YXTCS"]);
                                swapSumTotalDDS += Convert.ToInt32(swapSumTable.Rows[j]["DDS"]);
                                swapSumTotalTDS += Convert.ToInt32(swapSumTable.Rows[j]["TDS"]);
                                swapSumTotalYXDDS += Convert.ToInt32(swapSumTable.Rows[j]["YXDDS"]);
                                swapSumTotalDDYL += Convert.ToInt32(swapSumTable.Rows[j]["DDYL"]);
                                swapSumTotalJCS += Convert.ToInt32(swapSumTable.Rows[j]["JCS"]);
                                swapSumTotalJCXTS += Convert.ToInt32(swapSumTable.Rows[j]["JCXTS"]);
                                swapSumTotalYXJCS += Convert.ToInt32(swapSumTable.Rows[j]["YXJCS"]);
                                swapSumTotalDJCS += Convert.ToInt32(swapSumTable.Rows[j]["DJCS"]);
                            }
                        }

                        swapSumRow["TCS"] = swapSumTotalTCS;
                        swapSumRow["XTS"] = swapSumTotalXTS;
                        swapSumRow["YXTCS"] = swapSumTotalYXTCS;
                        swapSumRow["DDS"] = swapSumTotalDDS;
                        swapSumRow["TDS"] = swapSumTotalTDS;
                        swapSumRow["YXDDS"] = swapSumTotalYXDDS;
                        swapSumRow["DDYL"] = swapSumTotalDDYL;
                        swapSumRow["JCS"] = swapSumTotalJCS;
                        swapSumRow["JCXTS"] = swapSumTotalJCXTS;
                        swapSumRow["YXJCS"] = swapSumTotalYXJCS;
                        swapSumRow["DJCS"] = swapSumTotalDJCS;
                        returnTable.Rows.Add(swapSumRow);
                    }

                    // This check compares series codes only. When two neighbouring rows share a
                    // base code but not a series, only this series 小计 is written, without a base
                    // 小计 before it.
                    if (i != 0 && resultTable.Rows[i]["CAR_SERIES_CNCODE"].ToString() != resultTable.Rows[i - 1]["CAR_SERIES_CNCODE"].ToString())
                    {
                        DataRow swapSumRow = returnTable.NewRow();
                        swapSumRow["CAR_SERIES_CNCODE"] = resultTable.Rows[i - 1]["CAR_SERIES_CNCODE"].ToString();
                        swapSumRow["BASE_SERIES_CNCODE"] = "小计";
                        swapSumRow["SMALL_CAR_TYPE_CN"] = "小计";
                        swapSumRow["SMALL_CAR_TYPE_CODE"] = "小计";
                        DataTable swapSumTable = GetDTBySeries(resultTable, resultTable.Rows[i - 1]["CAR_SERIES_CNCODE"].ToString());

                        int swapSumTotalTCS = 0;//提车数
                        int swapSumTotalXTS = 0;//专营店销退数
                        int swapSumTotalYXTCS = 0;//有效提车数
                        int swapSumTotalDDS = 0;//全部订单数
                        int swapSumTotalTDS = 0;//退订数
                        int swapSumTotalYXDDS = 0;//有效订单数
                        int swapSumTotalDDYL = 0;//订单余量
                        int swapSumTotalJCS = 0;//交车数
                        int swapSumTotalJCXTS = 0;//客户销退数
                        int swapSumTotalYXJCS = 0;//有效交车数
                        int swapSumTotalDJCS = 0;//代交车数

                        if (swapSumTable != null && swapSumTable.Rows.Count > 0)
                        {
                            for (int j = 0; j < swapSumTable.Rows.Count; ++j)
                            {
                                swapSumTotalTCS += Convert.ToInt32(swapSumTable.Rows[j]["TCS"]);
                                swapSumTotalXTS += Convert.ToInt32(swapSumTable.Rows[j]["XTS"]);
                                swapSumTotalYXTCS += Convert.ToInt32(swapSumTable.Rows[j]["YXTCS"]);
                                swapSumTotalDDS += Convert.ToInt32(swapSumTable.Rows[j]["DDS"]);
                                swapSumTotalTDS += Convert.ToInt32(swapSumTable.Rows[j]["TDS"]);
                                swapSumTotalYXDDS += Convert.ToInt32(swapSumTable.Rows[j]["YXDDS"]);
                                swapSumTotalDDYL += Convert.ToInt32(swapSumTable.Rows[j]["DDYL"]);
                                swapSumTotalJCS += Convert.ToInt32(swapSumTable.Rows[j]["JCS"]);
                                swapSumTotalJCXTS += Convert.ToInt32(swapSumTable.Rows[j]["JCXTS"]);
                                swapSumTotalYXJCS += Convert.ToInt32(swapSumTable.Rows[j]["YXJCS"]);
                                swapSumTotalDJCS += Convert.ToInt32(swapSumTable.Rows[j]["DJCS"]);
                            }
                        }
                        swapSumRow["TCS"] = swapSumTotalTCS;
                        swapSumRow["XTS"] = swapSumTotalXTS;
                        swapSumRow["YXTCS"] = swapSumTotalYXTCS;
                        swapSumRow["DDS"] = swapSumTotalDDS;
                        swapSumRow["TDS"] = swapSumTotalTDS;
                        swapSumRow["YXDDS"] = swapSumTotalYXDDS;
                        swapSumRow["DDYL"] = swapSumTotalDDYL;
                        swapSumRow["JCS"] = swapSumTotalJCS;
                        swapSumRow["JCXTS"] = swapSumTotalJCXTS;
                        swapSumRow["YXJCS"] = swapSumTotalYXJCS;
                        swapSumRow["DJCS"] = swapSumTotalDJCS;
                        returnTable.Rows.Add(swapSumRow);
                    }

                    if (!carTypeList.Contains(resultTable.Rows[i]["SMALL_CAR_TYPE_CODE"].ToString()))
                    {
                        DataRow row = returnTable.NewRow();
                        row["CAR_SERIES_CNCODE"] = resultTable.Rows[i]["CAR_SERIES_CNCODE"].ToString();
                        row["BASE_SERIES_CNCODE"] = resultTable.Rows[i]["BASE_SERIES_CNCODE"].ToString();
                        row["SMALL_CAR_TYPE_CN"] = resultTable.Rows[i]["SMALL_CAR_TYPE_CN"].ToString();
                        row["SMALL_CAR_TYPE_CODE"] = resultTable.Rows[i]["SMALL_CAR_TYPE_CODE"].ToString();

                        // GetDTByCarType matches series, base and small type together, so the row
                        // sums all configurations of that small type within its base series.
                        DataTable swapTable = GetDTByCarType(resultTable, row["CAR_SERIES_CNCODE"].ToString(), row["BASE_SERIES_CNCODE"].ToString(), row["SMALL_CAR_TYPE_CODE"].ToString());

                        int swapSumTCS = 0;//提车数
                        int swapSumXTS = 0;//专营店销退数
                        int swapSumYXTCS = 0;//有效提车数
                        int swapSumDDS = 0;//全部订单数
                        int swapSumTDS = 0;//退订数
                        int swapSumYXDDS = 0;//有效订单数
                        int swapSumDDYL = 0;//订单余量
                        int swapSumJCS = 0;//交车数
                        int swapSumJCXTS = 0;//客户销退数
                        int swapSumYXJCS = 0;//有效交车数
                        int swapSumDJCS = 0;//代交车数

                        if (swapTable != null && swapTable.Rows.Count > 0)
                        {
                            for (int j = 0; j < swapTable.Rows.Count; ++j)
                            {
                                swapSumTCS += Convert.ToInt32(swapTable.Rows[j]["TCS"]);
                                swapSumXTS += Convert.ToInt32(swapTable.Rows[j]["XTS"]);
                                swapSumYXTCS += Convert.ToInt32(swapTable.Rows[j]["YXTCS"]);
                                swapSumDDS += Convert.ToInt32(swapTable.Rows[j]["DDS"]);
                                swapSumTDS += Convert.ToInt32(swapTable.Rows[j]["TDS"]);
                                swapSumYXDDS += Convert.ToInt32(swapTable.Rows[j]["YXDDS"]);
                                swapSumDDYL += Convert.ToInt32(swapTable.Rows[j]["DDYL"]);
                                swapSumJCS += Convert.ToInt32(swapTable.Rows[j]["JCS"]);
                                swapSumJCXTS += Convert.ToInt32(swapTable.Rows[j]["JCXTS"]);
                                swapSumYXJCS += Convert.ToInt32(swapTable.Rows[j]["YXJCS"]);
                                swapSumDJCS += Convert.ToInt32(swapTable.Rows[j]["DJCS"]);
                            }
                        }

                        row["TCS"] = swapSumTCS;
                        row["XTS"] = swapSumXTS;
                        row["YXTCS"] = swapSumYXTCS;
                        row["DDS"] = swapSumDDS;
                        row["TDS"] = swapSumTDS;
                        row["YXDDS"] = swapSumYXDDS;
                        row["DDYL"] = swapSumDDYL;
                        row["JCS"] = swapSumJCS;
                        row["JCXTS"] = swapSumJCXTS;
                        row["YXJCS"] = swapSumYXJCS;
                        row["DJCS"] = swapSumDJCS;
                        returnTable.Rows.Add(row);
                        carTypeList.Add(row["SMALL_CAR_TYPE_CODE"].ToString());
                    }

                    // For the last row both closing subtotals are written, base before series, in
                    // the same order used when a change occurs mid-table.
                    if (i == resultTable.Rows.Count - 1)
                    {
                        DataRow swapSumRow = returnTable.NewRow();
                        swapSumRow["CAR_SERIES_CNCODE"] = resultTable.Rows[i]["CAR_SERIES_CNCODE"].ToString();
                        swapSumRow["BASE_SERIES_CNCODE"] = resultTable.Rows[i]["BASE_SERIES_CNCODE"].ToString();
                        swapSumRow["SMALL_CAR_TYPE_CN"] = "小计";
                        swapSumRow["SMALL_CAR_TYPE_CODE"] = "小计";
                        DataTable swapSumTable = GetDTByBaseSeries(resultTable, resultTable.Rows[i]["CAR_SERIES_CNCODE"].ToString(), resultTable.Rows[i]["BASE_SERIES_CNCODE"].ToString());

                        int swapSumTotalTCS = 0;//提车数
                        int swapSumTotalXTS = 0;//专营店销退数
                        int swapSumTotalYXTCS = 0;//有效提车数
                        int swapSumTotalDDS = 0;//全部订单数
                        int swapSumTotalTDS = 0;//退订数
                        int swapSumTotalYXDDS = 0;//有效订单数
                        int swapSumTotalDDYL = 0;//订单余量
                        int swapSumTotalJCS = 0;//交车数
                        int swapSumTotalJCXTS = 0;//客户销退数
                        int swapSumTotalYXJCS = 0;//有效交车数
                        int swapSumTotalDJCS = 0;//代交车数

                        if (swapSumTable != null && swapSumTable.Rows.Count > 0)
                        {
                            for (int j = 0; j < swapSumTable.Rows.Count; ++j)
                            {
                                swapSumTotalTCS += Convert.ToInt32(swapSumTable.Rows[j]["TCS"]);
                                swapSumTotalXTS += Convert.ToInt32(swapSumTable.Rows[j]["XTS"]);
                                swapSumTotalYXTCS += Convert.ToInt32(swapSumTable.Rows[j]["YXTCS"]);
                                swapSumTotalDDS += Convert.ToInt32(swapSumTable.Rows[j]["DDS"]);
                                swapSumTotalTDS += Convert.ToInt32(swapSumTable.Rows[j]["TDS"]);
                                swapSumTotalYXDDS += Convert.ToInt32(swapSumTable.Rows[j]["YXDDS"]);
                                swapSumTotalDDYL += Convert.ToInt32(swapSumTable.Rows[j]["DDYL"]);
                                swapSumTotalJCS += Convert.ToInt32(swapSumTable.Rows[j]["JCS"]);
                                swapSumTotalJCXTS += Convert.ToInt32(swapSumTable.Rows[j]["JCXTS"]);
                                swapSumTotalYXJCS += Convert.ToInt32(swapSumTable.Rows[j]["YXJCS"]);
                                swapSumTotalDJCS += Convert.ToInt32(swapSumTable.Rows[j]["DJCS"]);
                            }
                        }

                        swapSumRow["TCS"] = swapSumTotalTCS;
                        swapSumRow["XTS"] = swapSumTotalXTS;
                        swapSumRow["YXTCS"] = swapSumTotalYXTCS;
                        swapSumRow["DDS"] = swapSumTotalDDS;
                        swapSumRow["TDS"] = swapSumTotalTDS;
                        swapSumRow["YXDDS"] = swapSumTotalYXDDS;
                        swapSumRow["DDYL"] = swapSumTotalDDYL;
                        swapSumRow["JCS"] = swapSumTotalJCS;
                        swapSumRow["JCXTS"] = swapSumTotalJCXTS;
                        swapSumRow["YXJCS"] = swapSumTotalYXJCS;
                        swapSumRow["DJCS"] = swapSumTotalDJCS;
                        returnTable.Rows.Add(swapSumRow);
                    }

                    // This second last-row block closes the final series; it must stay after the
                    // base 小计 block so the final rows keep the base-then-series order.
                    if (i == resultTable.Rows.Count - 1)
                    {
                        DataRow swapSumRow = returnTable.NewRow();
                        swapSumRow["CAR_SERIES_CNCODE"] = resultTable.Rows[i]["CAR_SERIES_CNCODE"].ToString();
                        swapSumRow["BASE_SERIES_CNCODE"] = "小计";
                        swapSumRow["SMALL_CAR_TYPE_CN"] = "小计";
                        swapSumRow["SMALL_CAR_TYPE_CODE"] = "小计";
                        DataTable swapSumTable = GetDTBySeries(resultTable, resultTable.Rows[i]["CAR_SERIES_CNCODE"].ToString());

                        int swapSumTotalTCS = 0;//提车数
                        int swapSumTotalXTS = 0;//专营店销退数
                        int swapSumTotalYXTCS = 0;//有效提车数
                        int swapSumTotalDDS = 0;//全部订单数
                        int swapSumTotalTDS = 0;//退订数
                        int swapSumTotalYXDDS = 0;//有效订单数
                        int swapSumTotalDDYL = 0;//订单余量
                        int swapSumTotalJCS = 0;//交车数
                        int swapSumTotalJCXTS = 0;//客户销退数
                        int swapSumTotalYXJCS = 0;//有效交车数
                        int swapSumTotalDJCS = 0;//代交车数

                        if (swapSumTable != null && swapSumTable.Rows.Count > 0)
                        {
                            for (int j = 0; j < swapSumTable.Rows.Count; ++j)
                            {
                                swapSumTotalTCS += Convert.ToInt32(swapSumTable.Rows[j]["TCS"]);
                                swapSumTotalXTS += Convert.ToInt32(swapSumTable.Rows[j]["XTS"]);
                                swapSumTotalYXTCS += Convert.ToInt32(swapSumTable.Rows[j]["YXTCS"]);
                                swapSumTotalDDS += Convert.ToInt32(swapSumTable.Rows[j]["DDS"]);
                                swapSumTotalTDS += Convert.ToInt32(swapSumTable.Rows[j]["TDS"]);
                                swapSumTotalYXDDS += Convert.ToInt32(swapSumTable.Rows[j]["YXDDS"]);
                                swapSumTotalDDYL += Convert.ToInt32(swapSumTable.Rows[j]["DDYL"]);
                                swapSumTotalJCS += Convert.ToInt32(swapSumTable.Rows[j]["JCS"]);
                                swapSumTotalJCXTS += Convert.ToInt32(swapSumTable.Rows[j]["JCXTS"]);
                                swapSumTotalYXJCS += Convert.ToInt32(swapSumTable.Rows[j]["YXJCS"]);
                                swapSumTotalDJCS += Convert.ToInt32(swapSumTable.Rows[j]["DJCS"]);
                            }
                        }
                        swapSumRow["TCS"] = swapSumTotalTCS;
                        swapSumRow["XTS"] = swapSumTotalXTS;
                        swapSumRow["YXTCS"] = swapSumTotalYXTCS;
                        swapSumRow["DDS"] = swapSumTotalDDS;
                        swapSumRow["TDS"] = swapSumTotalTDS;
                        swapSumRow["YXDDS"] = swapSumTotalYXDDS;
                        swapSumRow["DDYL"] = swapSumTotalDDYL;
                        swapSumRow["JCS"] = swapSumTotalJCS;
                        swapSumRow["JCXTS"] = swapSumTotalJCXTS;
                        swapSumRow["YXJCS"] = swapSumTotalYXJCS;
                        swapSumRow["DJCS"] = swapSumTotalDJCS;
                        returnTable.Rows.Add(swapSumRow);
                    }
                }

                // All four label columns read 合计 for the grand total row.
                DataRow sumRow = returnTable.NewRow();
                sumRow["CAR_SERIES_CNCODE"] = "合计";
                sumRow["BASE_SERIES_CNCODE"] = "合计";
                sumRow["SMALL_CAR_TYPE_CN"] = "合计";
                sumRow["SMALL_CAR_TYPE_CODE"] = "合计";
                sumRow["TCS"] = sumTCS;
                sumRow["XTS"] = sumXTS;
                sumRow["YXTCS"] = sumYXTCS;
                sumRow["DDS"] = sumDDS;
                sumRow["TDS"] = sumTDS;
                sumRow["YXDDS"] = sumYXDDS;
                sumRow["DDYL"] = sumDDYL;
                sumRow["JCS"] = sumJCS;
                sumRow["JCXTS"] = sumJCXTS;
                sumRow["YXJCS"] = sumYXJCS;
                sumRow["DJCS"] = sumDJCS;
                returnTable.Rows.Add(sumRow);
            }
            else
            {
                // Any SHOW_TYPE other than "1", "2" or "3" yields the detailed layout. It has one
                // output row per query row and the same base and series 小计 rows as the small-type
                // layout, with CAR_CONFIG_CODE also set to 小计 on those rows.
                returnTable.Columns.Add("CAR_SERIES_CNCODE");
                returnTable.Columns.Add("BASE_SERIES_CNCODE");
                returnTable.Columns.Add("SMALL_CAR_TYPE_CN");
                returnTable.Columns.Add("SMALL_CAR_TYPE_CODE");
                returnTable.Columns.Add("CAR_CONFIG_CODE");
                returnTable.Columns.Add("TCS");
                returnTable.Columns.Add("XTS");
                returnTable.Columns.Add("YXTCS");
                returnTable.Columns.Add("DDS");
                returnTable.Columns.Add("TDS");
                returnTable.Columns.Add("YXDDS");
                returnTable.Columns.Add("DDYL");
                returnTable.Columns.Add("JCS");
                returnTable.Columns.Add("JCXTS");
                returnTable.Columns.Add("YXJCS");
                returnTable.Columns.Add("DJCS");

                if (resultTable == null || resultTable.Rows.Count == 0)
                {
                    return returnTable;
                }

                List<string> carConfigList = new List<string>();

                for (int i = 0; i < resultTable.Rows.Count; ++i)
                {
                    // Same closing order as the small-type layout: the base series 小计 for the
                    // previous row is written before any series 小计.
                    if (i != 0 && resultTable.Rows[i]["BASE_SERIES_CNCODE"].ToString() != resultTable.Rows[i - 1]["BASE_SERIES_CNCODE"].ToString())
                    {
                        DataRow swapSumRow = returnTable.NewRow();
                        swapSumRow["CAR_SERIES_CNCODE"] = resultTable.Rows[i - 1]["CAR_SERIES_CNCODE"].ToString();
                        swapSumRow["BASE_SERIES_CNCODE"] = resultTable.Rows[i - 1]["BASE_SERIES_CNCODE"].ToString();
                        swapSumRow["SMALL_CAR_TYPE_CN"] = "小计";
                        swapSumRow["SMALL_CAR_TYPE_CODE"] = "小计";
                        swapSumRow["CAR_CONFIG_CODE"] = "小计";
                        DataTable swapSumTable = GetDTByBaseSeries(resultTable, resultTable.Rows[i - 1]["CAR_SERIES_CNCODE"].ToString(), resultTable.Rows[i - 1]["BASE_SERIES_CNCODE"].ToString());

                        int swapSumTotalTCS = 0;//提车数
                        int swapSumTotalXTS = 0;//专营店销退数
                        int swapSumTotalYXTCS = 0;//有效提车数
                        int swapSumTotalDDS = 0;//全部订单数
                        int swapSumTotalTDS = 0;//退订数
                        int swapSumTotalYXDDS = 0;//有效订单数
                        int swapSumTotalDDYL = 0;//订单余量
                        int swapSumTotalJCS = 0;//交车数
                        int swapSumTotalJCXTS = 0;//客户销退数
                        int swapSumTotalYXJCS = 0;//有效交车数
                        int swapSumTotalDJCS = 0;//代交车数

                        if (swapSumTable != null && swapSumTable.Rows.Count > 0)
                        {
                            for (int j = 0; j < swapSumTable.Rows.Count; ++j)
                            {
                                swapSumTotalTCS += Convert.ToInt32(swapSumTable.Rows[j]["TCS"]);
                                swapSumTotalXTS += Convert.ToInt32(swapSumTable.Rows[j]["XTS"]);
                                swapSumTotalYXTCS += Convert.ToInt32(swapSumTable.Rows[j]["YXTCS"]);
                                swapSumTotalDDS += Convert.ToInt32(swapSumTable.Rows[j]["DDS"]);
                                swapSumTotalTDS += Convert.ToInt32(swapSumTable.Rows[j]["TDS"]);
                                swapSumTotalYXDDS += Convert.ToInt32(swapSumTable.Rows[j]["YXDDS"]);
                                swapSumTotalDDYL += Convert.ToInt32(swapSumTable.Rows[j]["DDYL"]);
                                swapSumTotalJCS += Convert.ToInt32(swapSumTable.Rows[j]["JCS"]);
                                swapSumTotalJCXTS += Convert.ToInt32(swapSumTable.Rows[j]["JCXTS"]);
                                swapSumTotalYXJCS += Convert.ToInt32(swapSumTable.Rows[j]["YXJCS"]);
                                swapSumTotalDJCS += Convert.ToInt32(swapSumTable.Rows[j]["DJCS"]);
                            }
                        }

                        swapSumRow["TCS"] = swapSumTotalTCS;
                        swapSumRow["XTS"] = swapSumTotalXTS;
                        swapSumRow["YXTCS"] = swapSumTotalYXTCS;
                        swapSumRow["DDS"] = swapSumTotalDDS;
                        swapSumRow["TDS"] = swapSumTotalTDS;
                        swapSumRow["YXDDS"] = swapSumTotalYXDDS;
                        swapSumRow["DDYL"] = swapSumTotalDDYL;
                        swapSumRow["JCS"] = swapSumTotalJCS;
                        swapSumRow["JCXTS"] = swapSumTotalJCXTS;
                        swapSumRow["YXJCS"] = swapSumTotalYXJCS;
                        swapSumRow["DJCS"] = swapSumTotalDJCS;
                        returnTable.Rows.Add(swapSumRow);
                    }

                    // A series change writes the previous series' 小计 after any base 小计 from the
                    // block above, again using the order of resultTable.
                    if (i != 0 && resultTable.Rows[i]["CAR_SERIES_CNCODE"].ToString() != resultTable.Rows[i - 1]["CAR_SERIES_CNCODE"].ToString())
                    {
                        DataRow swapSumRow = returnTable.NewRow();
                        swapSumRow["CAR_SERIES_CNCODE"] = resultTable.Rows[i - 1]["CAR_SERIES_CNCODE"].ToString();
                        swapSumRow["BASE_SERIES_CNCODE"] = "小计";
                        swapSumRow["SMALL_CAR_TYPE_CN"] = "小计";
                        swapSumRow["SMALL_CAR_TYPE_CODE"] = "小计";
                        swapSumRow["CAR_CONFIG_CODE"] = "小计";
                        DataTable swapSumTable = GetDTBySeries(resultTable, resultTable.Rows[i - 1]["CAR_SERIES_CNCODE"].ToString());

                        int swapSumTotalTCS = 0;//提车数
                        int swapSumTotalXTS = 0;//专营店销退数
                        int swapSumTotalYXTCS = 0;//有效提车数
                        int swapSumTotalDDS = 0;//全部订单数
                        int swapSumTotalTDS = 0;//退订数
                        int swapSumTotalYXDDS = 0;//有效订单数
                        int swapSumTotalDDYL = 0;//订单余量
                        int swapSumTotalJCS = 0;//交车数
                        int swapSumTotalJCXTS = 0;//客户销退数
                        int swapSumTotalYXJCS = 0;//有效交车数
                        int swapSumTotalDJCS = 0;//代交车数

                        if (swapSumTable != null && swapSumTable.Rows.Count > 0)
                        {
                            for (int j = 0; j < swapSumTable.Rows.Count; ++j)
                            {
                                swapSumTotalTCS += Convert.ToInt32(swapSumTable.Rows[j]["TCS"]);
                                swapSumTotalXTS += Convert.ToInt32(swapSumTable.Rows[j]["XTS"]);
                                swapSumTotalYXTCS += Convert.ToInt32(swapSumTable.Rows[j]["YXTCS"]);
                                swapSumTotalDDS += Convert.ToInt32(swapSumTable.Rows[j]["DDS"]);
                                swapSumTotalTDS += Convert.ToInt32(swapSumTable.Rows[j]["TDS"]);
                                swapSumTotalYXDDS += Convert.ToInt32(swapSumTable.Rows[j]["YXDDS"]);
                                swapSumTotalDDYL += Convert.ToInt32(swapSumTable.Rows[j]["DDYL"]);
                                swapSumTotalJCS += Convert.ToInt32(swapSumTable.Rows[j]["JCS"]);
                                swapSumTotalJCXTS += Convert.ToInt32(swapSumTable.Rows[j]["JCXTS"]);
                                swapSumTotalYXJCS += Convert.ToInt32(swapSumTable.Rows[j]["YXJCS"]);
                                swapSumTotalDJCS += Convert.ToInt32(swapSumTable.Rows[j]["DJCS"]);
                            }
                        }
                        swapSumRow["TCS"] = swapSumTotalTCS;
                        swapSumRow["XTS"] = swapSumTotalXTS;
                        swapSumRow["YXTCS"] = swapSumTotalYXTCS;
                        swapSumRow["DDS"] = swapSumTotalDDS;
                        swapSumRow["TDS"] = swapSumTotalTDS;
                        swapSumRow["YXDDS"] = swapSumTotalYXDDS;
                        swapSumRow["DDYL"] = swapSumTotalDDYL;
                        swapSumRow["JCS"] = swapSumTotalJCS;
                        swapSumRow["JCXTS"] = swapSumTotalJCXTS;
                        swapSumRow["YXJCS"] = swapSumTotalYXJCS;
                        swapSumRow["DJCS"] = swapSumTotalDJCS;
                        returnTable.Rows.Add(swapSumRow);
                    }

                    // Detail rows copy values straight from the query row without deduplication or
                    // summing. Two query rows with the same CAR_CONFIG_CODE therefore appear as
                    // two lines, and their numbers go in as text.
                    DataRow row = returnTable.NewRow();
                    row["CAR_SERIES_CNCODE"] = resultTable.Rows[i]["CAR_SERIES_CNCODE"].ToString();
                    row["BASE_SERIES_CNCODE"] = resultTable.Rows[i]["BASE_SERIES_CNCODE"].ToString();
                    row["SMALL_CAR_TYPE_CN"] = resultTable.Rows[i]["SMALL_CAR_TYPE_CN"].ToString();
                    row["SMALL_CAR_TYPE_CODE"] = resultTable.Rows[i]["SMALL_CAR_TYPE_CODE"].ToString();
                    row["CAR_CONFIG_CODE"] = resultTable.Rows[i]["CAR_CONFIG_CODE"].ToString();
                    row["TCS"] = resultTable.Rows[i]["TCS"].ToString();
                    row["XTS"] = resultTable.Rows[i]["XTS"].ToString();
                    row["YXTCS"] = resultTable.Rows[i]["YXTCS"].ToString();
                    row["DDS"] = resultTable.Rows[i]["DDS"].ToString();
                    row["TDS"] = resultTable.Rows[i]["TDS"].ToString();
                    row["YXDDS"] = resultTable.Rows[i]["YXDDS"].ToString();
                    row["DDYL"] = resultTable.Rows[i]["DDYL"].ToString();
                    row["JCS"] = resultTable.Rows[i]["JCS"].ToString();
                    row["JCXTS"] = resultTable.Rows[i]["JCXTS"].ToString();
                    row["YXJCS"] = resultTable.Rows[i]["YXJCS"].ToString();
                    row["DJCS"] = resultTable.Rows[i]["DJCS"].ToString();
                    returnTable.Rows.Add(row);

                    // The last row closes its base series; this block must precede the series 小计
                    // below to keep the same order as mid-table changes.
                    if (i == resultTable.Rows.Count - 1)
                    {
                        DataRow swapSumRow = returnTable.NewRow();
                        swapSumRow["CAR_SERIES_CNCODE"] = resultTable.Rows[i]["CAR_SERIES_CNCODE"].ToString();
                        swapSumRow["BASE_SERIES_CNCODE"] = resultTable.Rows[i]["BASE_SERIES_CNCODE"].ToString();
                        swapSumRow["SMALL_CAR_TYPE_CN"] = "小计";
                        swapSumRow["SMALL_CAR_TYPE_CODE"] = "小计";
                        swapSumRow["CAR_CONFIG_CODE"] = "小计";
                        DataTable swapSumTable = GetDTByBaseSeries(resultTable, resultTable.Rows[i]["CAR_SERIES_CNCODE"].ToString(), resultTable.Rows[i]["BASE_SERIES_CNCODE"].ToString());

                        int swapSumTotalTCS = 0;//提车数
                        int swapSumTotalXTS = 0;//专营店销退数
                        int swapSumTotalYXTCS = 0;//有效提车数
                        int swapSumTotalDDS = 0;//全部订单数
                        int swapSumTotalTDS = 0;//退订数
                        int swapSumTotalYXDDS = 0;//有效订单数
                        int swapSumTotalDDYL = 0;//订单余量
                        int swapSumTotalJCS = 0;//交车数
                        int swapSumTotalJCXTS = 0;//客户销退数
                        int swapSumTotalYXJCS = 0;//有效交车数
                        int swapSumTotalDJCS = 0;//代交车数

                        if (swapSumTable != null && swapSumTable.Rows.Count > 0)
                        {
                            for (int j = 0; j < swapSumTable.Rows.Count; ++j)
                            {
                                swapSumTotalTCS += Convert.ToInt32(swapSumTable.Rows[j]["TCS"]);
                                swapSumTotalXTS += Convert.ToInt32(swapSumTable.Rows[j]["XTS"]);
                                swapSumTotalYXTCS += Convert.ToInt32(swapSumTable.Rows[j]["YXTCS"]);
                                swapSumTotalDDS += Convert.ToInt32(swapSumTable.Rows[j]["DDS"]);
                                swapSumTotalTDS += Convert.ToInt32(swapSumTable.Rows[j]["TDS"]);
                                swapSumTotalYXDDS += Convert.ToInt32(swapSumTable.Rows[j]["YXDDS"]);
                                swapSumTotalDDYL += Convert.ToInt32(swapSumTable.Rows[j]["DDYL"]);
                                swapSumTotalJCS += Convert.ToInt32(swapSumTable.Rows[j]["JCS"]);
                                swapSumTotalJCXTS += Convert.ToInt32(swapSumTable.Rows[j]["JCXTS"]);
                                swapSumTotalYXJCS += Convert.ToInt32(swapSumTable.Rows[j]["YXJCS"]);
                                swapSumTotalDJCS += Convert.ToInt32(swapSumTable.Rows[j]["DJCS"]);
                            }
                        }

                        swapSumRow["TCS"] = swapSumTotalTCS;
                        swapSumRow["XTS"] = swapSumTotalXTS;
                        swapSumRow["YXTCS"] = swapSumTotalYXTCS;
                        swapSumRow["DDS"] = swapSumTotalDDS;
                        swapSumRow["TDS"] = swapSumTotalTDS;
                        swapSumRow["YXDDS"] = swapSumTotalYXDDS;
                        swapSumRow["DDYL"] = swapSumTotalDDYL;
                        swapSumRow["JCS"] = swapSumTotalJCS;
                        swapSumRow["JCXTS"] = swapSumTotalJCXTS;
                        swapSumRow["YXJCS"] = swapSumTotalYXJCS;
                        swapSumRow["DJCS"] = swapSumTotalDJCS;
                        returnTable.Rows.Add(swapSumRow);
                    }

                    // Final series 小计 for the detailed layout, summed over every row of that
                    // series.
                    if (i == resultTable.Rows.Count - 1)
                    {
                        DataRow swapSumRow = returnTable.NewRow();
                        swapSumRow["CAR_SERIES_CNCODE"] = resultTable.Rows[i]["CAR_SERIES_CNCODE"].ToString();
                        swapSumRow["BASE_SERIES_CNCODE"] = "小计";
                        swapSumRow["SMALL_CAR_TYPE_CN"] = "小计";
                        swapSumRow["SMALL_CAR_TYPE_CODE"] = "小计";
                        swapSumRow["CAR_CONFIG_CODE"] = "小计";
                        DataTable swapSumTable = GetDTBySeries(resultTable, resultTable.Rows[i]["CAR_SERIES_CNCODE"].ToString());

                        int swapSumTotalTCS = 0;//提车数
                        int swapSumTotalXTS = 0;//专营店销退数
                        int swapSumTotalYXTCS = 0;//有效提车数
                        int swapSumTotalDDS = 0;//全部订单数
                        int swapSumTotalTDS = 0;//退订数
                        int swapSumTotalYXDDS = 0;//有效订单数
                        int swapSumTotalDDYL = 0;//订单余量
                        int swapSumTotalJCS = 0;//交车数
                        int swapSumTotalJCXTS = 0;//客户销退数
                        int swapSumTotalYXJCS = 0;//有效交车数
                        int swapSumTotalDJCS = 0;//代交车数

                        if (swapSumTable != null && swapSumTable.Rows.Count > 0)
                        {
                            for (int j = 0; j < swapSumTable.Rows.Count; ++j)
                            {
                                swapSumTotalTCS += Convert.ToInt32(swapSumTable.Rows[j]["TCS"]);
                                swapSumTotalXTS += Convert.ToInt32(swapSumTable.Rows[j]["XTS"]);
                                swapSumTotalYXTCS += Convert.ToInt32(swapSumTable.Rows[j]["YXTCS"]);
                                swapSumTotalDDS += Convert.ToInt32(swapSumTable.Rows[j]["DDS"]);
                                swapSumTotalTDS += Convert.ToInt32(swapSumTable.Rows[j]["TDS"]);
                                swapSumTotalYXDDS += Convert.ToInt32(swapSumTable.Rows[j]["YXDDS"]);
                                swapSumTotalDDYL += Convert.ToInt32(swapSumTable.Rows[j]["DDYL"]);
                                swapSumTotalJCS += Convert.ToInt32(swapSumTable.Rows[j]["JCS"]);
                                swapSumTotalJCXTS += Convert.ToInt32(swapSumTable.Rows[j]["JCXTS"]);
                                swapSumTotalYXJCS += Convert.ToInt32(swapSumTable.Rows[j]["YXJCS"]);
                                swapSumTotalDJCS += Convert.ToInt32(swapSumTable.Rows[j]["DJCS"]);
                            }
                        }
                        swapSumRow["TCS"] = swapSumTotalTCS;
                        swapSumRow["XTS"] = swapSumTotalXTS;
                        swapSumRow["YXTCS"] = swapSumTotalYXTCS;
                        swapSumRow["DDS"] = swapSumTotalDDS;
                        swapSumRow["TDS"] = swapSumTotalTDS;
                        swapSumRow["YXDDS"] = swapSumTotalYXDDS;
                        swapSumRow["DDYL"] = swapSumTotalDDYL;
                        swapSumRow["JCS"] = swapSumTotalJCS;
                        swapSumRow["JCXTS"] = swapSumTotalJCXTS;
                        swapSumRow["YXJCS"] = swapSumTotalYXJCS;
                        swapSumRow["DJCS"] = swapSumTotalDJCS;
                        returnTable.Rows.Add(swapSumRow);
                    }
                }

                // All five label columns read 合计 for the grand total row.
                DataRow sumRow = returnTable.NewRow();
                sumRow["CAR_SERIES_CNCODE"] = "合计";
                sumRow["BASE_SERIES_CNCODE"] = "合计";
                sumRow["SMALL_CAR_TYPE_CN"] = "合计";
                sumRow["SMALL_CAR_TYPE_CODE"] = "合计";
                sumRow["CAR_CONFIG_CODE"] = "合计";
                sumRow["TCS"] = sumTCS;
                sumRow["XTS"] = sumXTS;
                sumRow["YXTCS"] = sumYXTCS;
                sumRow["DDS"] = sumDDS;
                sumRow["TDS"] = sumTDS;
                sumRow["YXDDS"] = sumYXDDS;
                sumRow["DDYL"] = sumDDYL;
                sumRow["JCS"] = sumJCS;
                sumRow["JCXTS"] = sumJCXTS;
                sumRow["YXJCS"] = sumYXJCS;
                sumRow["DJCS"] = sumDJCS;
                returnTable.Rows.Add(sumRow);
            }

            // Whichever layout ran, the table holds string columns and, when any data row existed,
            // ends with the 合计 row.
            return returnTable;
        }

        /// <summary>
        /// Returns copies of the rows matching series, base series and small type code, or null
        /// when the input is null or empty or nothing matches. Callers treat null as zero sums.
        /// </summary>
        private DataTable GetDTByCarType(DataTable dt, string CAR_SERIES_CNCODE, string BASE_SERIES_CNCODE, string SMALL_CAR_TYPE_CODE)
        {
            if (dt != null && dt.Rows.Count > 0)
            {
                // The filter expression quotes each code in single quotes and joins the three
                // equality tests with AND.
                DataRow[] drArray = dt.Select(" CAR_SERIES_CNCODE ='" + CAR_SERIES_CNCODE + "' AND BASE_SERIES_CNCODE = '" + BASE_SERIES_CNCODE + "' AND SMALL_CAR_TYPE_CODE = '" + SMALL_CAR_TYPE_CODE + "' ");

                // The length check matters because CopyToDataTable throws
                // InvalidOperationException on an empty sequence.
                if (drArray.Length > 0)
                {
                    // CopyToDataTable builds a new table with the source schema, so summing over
                    // the result never touches resultTable.
                    return drArray.CopyToDataTable();
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same pattern as GetDTByCarType with a two-column filter on series and base series code.
        /// It feeds the base series rows and the base series 小计 rows.
        /// </summary>
        private DataTable GetDTByBaseSeries(DataTable dt, string CAR_SERIES_CNCODE, string BASE_SERIES_CNCODE)
        {
            if (dt != null && dt.Rows.Count > 0)
            {
                // Both codes must match; a base code under a different series is not included.
                DataRow[] drArray = dt.Select(" CAR_SERIES_CNCODE ='" + CAR_SERIES_CNCODE + "' AND BASE_SERIES_CNCODE = '" + BASE_SERIES_CNCODE + "' ");

                if (drArray.Length > 0)
                {
                    // A fresh table is returned on each call, so the caller can iterate it freely
                    // while resultTable keeps its rows.
                    return drArray.CopyToDataTable();
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Single-column variant used for series rows and series 小计 rows, returning null under the
        /// same conditions as the other helpers.
        /// </summary>
        private DataTable GetDTBySeries(DataTable dt, string CAR_SERIES_CNCODE)
        {
            if (dt != null && dt.Rows.Count > 0)
            {
                // Every row whose CAR_SERIES_CNCODE equals the given code is selected, regardless
                // of its position in dt.
                DataRow[] drArray = dt.Select(" CAR_SERIES_CNCODE ='" + CAR_SERIES_CNCODE + "' ");

                if (drArray.Length > 0)
                {
                    // The returned rows are copies, so the loops summing them cannot modify dt.
                    return drArray.CopyToDataTable();
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

    }
}
