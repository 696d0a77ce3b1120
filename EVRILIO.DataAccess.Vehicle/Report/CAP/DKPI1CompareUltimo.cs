/*
 * Builds and runs one Oracle statement per level of the KPI1 comparison report, and each public
 * method returns the resulting DataTable. Each method creates its own SqlQueryParser and appends
 * fixed SQL text and keyed fragments in a strict textual order. Parentheses, ON clauses and WHERE
 * clauses line up only while fragments stay where they are, and the same dictionary then goes to
 * Query. Order counts are summed from T_VE_CAP_KPIS_DATE_SUM joined through the dealer, region and
 * reference tables. Delivery, pick-up and stock counts come from three views that carry their own
 * region and dealer columns. The series and dealer lists are comma-separated strings that
 * ToSqlInList turns into quoted IN lists written into the text, and the methods share no state, so
 * they can be called in any order.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

/***  
 * 此方法用来mockup车厂报表（KPi1对比）
 * */
namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    /// <summary>
    /// Data access for the carmaker KPI1 comparison report at four levels: national (QG), large
    /// region (DQ), sub-region (XQ) and dealer (DLR). Each method builds one Oracle statement
    /// fragment by fragment and runs it with the same dictionary it was given. Keys read directly:
    /// CAR_BRAND_CODE, KPIS_CZ_DATE_BEGIN, KPIS_CZ_DATE_END, BASE_SERIES_CODE_LIST, DLR_ID_LIST and
    /// EMP_ID.
    /// </summary>
    public class DKPI1CompareUltimo
    {
        /// <summary> 全国 </summary>
        public DataTable QueryKPI1CompareQG(IDictionary<string, string> dicParam)
        {
         
            // Builds the national statement as eight UNION ALL branches, each labelled through
            // TYPE1.
            var sql = new SqlQueryParser();
            // The national result is one row per TYPE1 label, eight rows in all, each an NVL(SUM)
            // over every matching row. An empty filter result therefore still yields 0, not a
            // missing row. REFERENCE_NAME and DLR_SHORT_NAME are fixed to '全国' so the shape lines
            // up with the other levels.
            sql.Sql(@"SELECT    '全国' BIG_AREA_NAME, '全国' REFERENCE_NAME, '全国' DLR_SHORT_NAME,TYPE1,KPIS_VALUE FROM(SELECT *
                          FROM (SELECT '全国'BIG_AREA_NAME,'订单数量' TYPE1,NVL(SUM(S.KPIS_VALUE), 0) KPIS_VALUE
                          FROM T_MDM_ORG_DLR D
                         INNER JOIN T_VE_CAP_KPIS_DATE_SUM S ON D.DLR_ID = S.DLR_ID
                         INNER JOIN T_MDM_VE_BASE_SERIES B ON B.BASE_SERIES_CODE = S.BASE_CAR_SERIES_CODE
                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.BIG_AREA_ID
                         INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I ON I.DLR_ID = D.DLR_ID
                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON I.REFERENCE_ID =R.REFERENCE_ID
                         WHERE 1 = 1 ");
            // Brand filter on the dealer table. The inner subquery filters the series table on the
            // same key separately.
            sql.Sql("CAR_BRAND_CODE", "   AND  D.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Only enabled series are counted (IS_ENABLE = '1'). When a brand is given, this is
            // also limited to that brand's series.
            sql.Sql(@"   AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                       FROM T_MDM_VE_BASE_SERIES
                                                      WHERE IS_ENABLE = '1' ");
            // This fragment is appended inside the open subquery, so its CAR_BRAND_CODE refers to
            // T_MDM_VE_BASE_SERIES. It must come before the closing parenthesis written next.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Closes the enabled-series subquery. Every keyed fragment after this applies to the
            // outer query.
            sql.Sql(@"
                                                      )
                           AND S.KPIS_ID IN ('20', '22', '34', '35') ");
            // Order rows from T_VE_CAP_KPIS_DATE_SUM are compared on KPIS_DATE without TRUNC. The
            // upper bound is midnight at the start of the end date, so a row on that day counts
            // only if its time part is 00:00:00. The view-based blocks below truncate both sides
            // instead.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "     AND S.KPIS_DATE >= TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD') ");
            // Together with the begin bound above, this gives a closed range on the raw
            // S.KPIS_DATE. Each bound is its own keyed fragment, so a caller that supplies only
            // KPIS_CZ_DATE_END gets every order row up to that point with no lower limit. TO_DATE
            // with the 'YYYY-MM-DD' mask expects the value as a four-digit year, month and day
            // separated by dashes.
            sql.Sql("KPIS_CZ_DATE_END", "     AND S.KPIS_DATE <= TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD') ");
            // ContainsKey is checked before the indexer because reading a missing key through the
            // indexer throws. IsNullOrEmpty then stops a key mapped to null or an empty string
            // from reaching ToSqlInList. The series IN clause is spliced in only when both checks
            // pass.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Series codes are inlined as quoted literals. This narrows the set already
                // limited by the enabled-series subquery above, so a code that is disabled or
                // belongs to another brand still matches nothing.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // UNION ALL keeps all eight rows even when two sums are equal. A plain UNION would
            // merge identical rows. Each branch is wrapped in its own parenthesised SELECT so that
            // it can carry its ORDER BY.
            sql.Sql(@"  
                         ORDER BY MIN(P.ORDER_NO))
                         UNION ALL
                         SELECT * FROM (SELECT '全国'BIG_AREA_NAME,'订单数量1' TYPE1,NVL(SUM(S.KPIS_VALUE), 0) KPIS_VALUE
                          FROM T_MDM_ORG_DLR D
                         INNER JOIN T_VE_CAP_KPIS_DATE_SUM S ON D.DLR_ID = S.DLR_ID
                         INNER JOIN T_MDM_VE_BASE_SERIES B ON B.BASE_SERIES_CODE = S.BASE_CAR_SERIES_CODE
                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.BIG_AREA_ID
                         INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I ON I.DLR_ID = D.DLR_ID
                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON I.REFERENCE_ID =R.REFERENCE_ID
                         WHERE 1 = 1 ");
            // Start of the second order branch, labelled 订单数量1. It reads the same tables and joins
            // as the first branch. The brand, series, KPI, date and list fragments are written
            // again because each branch is a separate SELECT whose WHERE clause cannot reuse
            // another branch's text.
            sql.Sql("CAR_BRAND_CODE", "   AND  D.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Opens this branch's enabled-series subquery. The parenthesis stays open until the
            // call two lines below, so the keyed brand line between them filters
            // T_MDM_VE_BASE_SERIES rather than the dealer table.
            sql.Sql(@"   AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                       FROM T_MDM_VE_BASE_SERIES
                                                      WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table of the second branch. It sits between the
            // opening SELECT DISTINCT text and the closing parenthesis, exactly as in the first
            // branch.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Closes the series subquery. The KPI ID list that follows selects the same four IDs
            // as the first branch, so only those summary rows are summed into this branch's value.
            sql.Sql(@"
                                                      )
                           AND S.KPIS_ID IN (20, 22, 34, 35) ");
            // Begin bound on the raw order date for the second order branch. It must follow the
            // KPI ID text so that it lands in this branch's outer WHERE and not in the series
            // subquery.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "     AND S.KPIS_DATE >= TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD') ");
            // End bound for the second order branch, with no TRUNC, so its day boundary is the
            // same as in the first order branch.
            sql.Sql("KPIS_CZ_DATE_END", "     AND S.KPIS_DATE <= TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD') ");
            // Same presence and emptiness check as for the first branch. The dictionary is read
            // again here, and each branch repeats the test.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // The list is converted again for every branch, so all eight national branches
                // carry an identical IN list built from the same string.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes the second order branch and opens the first delivery branch, 交车数量. From here
            // on, each branch reads a view through alias A instead of joining the dealer, region
            // and reference tables. Its ORDER BY uses the view's own ORDER_NO, because no table P
            // is in scope.
            sql.Sql(@" ORDER BY MIN(P.ORDER_NO))
                        UNION ALL
                        SELECT * FROM (SELECT '全国'BIG_AREA_NAME,'交车数量' TYPE1,NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE
                          FROM V_VE_CAP_NEWKPIS_CONSIGNMENT A
                         WHERE 1 = 1 ");
            // The view is filtered on its own CAR_BRAND_CODE. The delivery, pick-up and stock
            // views are not joined back to the dealer or region tables.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // The view's BASE_CAR_SERIES_CODE is limited to enabled series in the same way as the
            // order rows. Disabling a series in T_MDM_VE_BASE_SERIES therefore removes it from the
            // national delivery, pick-up and stock counts as well.
            sql.Sql(@"   AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                       FROM T_MDM_VE_BASE_SERIES
                                                      WHERE IS_ENABLE = '1' ");
            // Appended inside the series subquery before its closing parenthesis on the next line,
            // so it filters series by brand.
            sql.Sql("CAR_BRAND_CODE", "   AND  CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Closes the series subquery. The date and list fragments that follow belong to the
            // outer WHERE.
            sql.Sql("  )  ");
            // Both sides are truncated to the day, so any time on the end date is included.
            // Example: 2-28 15:00 passes an end date of 2-28.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "  AND TRUNC(A.KPIS_DATE, 'DD') >=  TRUNC(TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD'), 'DD') ");
            // Inclusive end bound on the day. With a begin and an end on the same day, only that
            // day's rows are summed, whatever their time of day.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') <= TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for the first delivery branch. It is checked after the date
            // fragments so that the clause joins the same outer WHERE.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // When BASE_SERIES_CODE_LIST is absent or empty, the delivery count covers every
                // enabled series that passes the brand filters above.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes the first delivery branch and opens 交车数量1 on the same consignment view. ORDER
            // BY MIN(A.ORDER_NO) aggregates the order number because the branch's SELECT list
            // holds only constants and an aggregate and has no GROUP BY, so a bare ORDER_NO would
            // not be allowed there.
            sql.Sql(@"     ORDER BY MIN(A.ORDER_NO))
                        UNION ALL
                        SELECT * FROM (SELECT '全国'BIG_AREA_NAME,'交车数量1' TYPE1,NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE
                          FROM V_VE_CAP_NEWKPIS_CONSIGNMENT A
                         WHERE 1 = 1 ");
            // Brand filter on the view's own column in this branch's outer WHERE. The matching
            // keyed line below repeats it inside the series subquery.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Opens the enabled-series subquery for 交车数量1. Its closing parenthesis is a separate
            // call so that the keyed brand fragment can go between them.
            sql.Sql(@"   AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                       FROM T_MDM_VE_BASE_SERIES
                                                      WHERE IS_ENABLE = '1' ");
            // Brand condition applied to T_MDM_VE_BASE_SERIES inside the open subquery.
            sql.Sql("CAR_BRAND_CODE", "   AND  CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Closes the series subquery. The date fragments after it must stay outside the
            // parenthesis so that they restrict the view rows in the outer WHERE rather than
            // becoming part of the series subquery.
            sql.Sql("  )  ");
            // Begin bound for 交车数量1. Both sides are cut to midnight before they are compared, so
            // any row on the begin day counts.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "  AND TRUNC(A.KPIS_DATE, 'DD') >=  TRUNC(TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD'), 'DD') ");
            // End bound for 交车数量1, inclusive of the whole end day as in the first delivery branch.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') <= TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for 交车数量1, checked in the same way as in every other branch.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // The IN list narrows the consignment rows further. A code that is not among the
                // enabled series of the brand matches nothing.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes the second delivery branch and opens the first pick-up branch, 提车数量, on
            // V_VE_CAP_NEWKPIS_LADING. Like the delivery branches, it filters only through the
            // view's own columns.
            sql.Sql(@"   
                         ORDER BY MIN(A.ORDER_NO))
                         UNION ALL
                         SELECT * FROM (SELECT '全国'BIG_AREA_NAME,'提车数量'TYPE1,NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE
                          FROM V_VE_CAP_NEWKPIS_LADING A
                         WHERE 1 = 1 ");
            // Brand filter on the pick-up view's CAR_BRAND_CODE in the branch's outer WHERE.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Opens the enabled-series subquery for the pick-up count.
            sql.Sql(@"   AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                       FROM T_MDM_VE_BASE_SERIES
                                                      WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table, kept inside the subquery by its position
            // before the closing parenthesis.
            sql.Sql("CAR_BRAND_CODE", "   AND  CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Closes the series subquery so that the date fragments below apply to the pick-up
            // view.
            sql.Sql("  )  ");
            // Pick-up rows use the same day-truncated range as deliveries. A row timed late on the
            // begin day still counts, because both sides are cut to midnight before the
            // comparison.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "  AND TRUNC(A.KPIS_DATE, 'DD') >=  TRUNC(TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD'), 'DD') ");
            // Inclusive end-day bound for the pick-up count.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') <= TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for 提车数量.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // The series list is inlined through ToSqlInList here as well.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Opens 提车数量1 on the same pick-up view. The filter sequence is repeated unchanged:
            // brand, enabled-series subquery, date range, then the optional list.
            sql.Sql(@"    
                         ORDER BY MIN(A.ORDER_NO))
                        UNION ALL
                        SELECT * FROM (SELECT '全国'BIG_AREA_NAME,'提车数量1'TYPE1,NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE
                          FROM V_VE_CAP_NEWKPIS_LADING A
                         WHERE 1 = 1 ");
            // Brand filter on the pick-up view for 提车数量1.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Opens the enabled-series subquery for 提车数量1.
            sql.Sql(@"   AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                       FROM T_MDM_VE_BASE_SERIES
                                                      WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table in 提车数量1.
            sql.Sql("CAR_BRAND_CODE", "   AND  CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Closes the series subquery of 提车数量1.
            sql.Sql("  )  ");
            // Begin bound for 提车数量1, truncated to the day on both sides.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "  AND TRUNC(A.KPIS_DATE, 'DD') >=  TRUNC(TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD'), 'DD') ");
            // End bound for 提车数量1, inclusive of the whole end day.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') <= TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for 提车数量1.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined IN list for 提车数量1.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Opens the first stock branch, 库存数量, on V_VE_CAP_NEWKPIS_STORAGE. Only the view and
            // the series subquery are read, as in the other view branches.
            sql.Sql(@"   
                         ORDER BY MIN(A.ORDER_NO))
                        UNION ALL
                        SELECT * FROM (SELECT '全国'BIG_AREA_NAME,'库存数量'TYPE1,NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE
                          FROM V_VE_CAP_NEWKPIS_STORAGE A
                         WHERE 1 = 1 ");
            // Brand filter on the stock view's own column.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Opens the enabled-series subquery for stock.
            sql.Sql(@"   AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                       FROM T_MDM_VE_BASE_SERIES
                                                      WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table in the stock branch.
            sql.Sql("CAR_BRAND_CODE", "   AND  CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Closes the series subquery. The stock branch then takes only an end-date condition,
            // unlike the range pair used by the other six branches.
            sql.Sql("  )  ");
            // Stock is read as a snapshot. Only rows whose KPIS_DATE falls on the end date's day
            // are summed, and KPIS_CZ_DATE_BEGIN is not used. Example: a range from 2-01 to 2-28
            // gives stock as at 2-28 only.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') = TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for 库存数量, applied on top of the snapshot day.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // A series outside this list contributes no stock, even on the snapshot day.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Opens 库存数量1, the last branch, again on the stock view. Its closing text is written
            // separately below because that text also closes the outer FROM.
            sql.Sql(@"    
                         ORDER BY MIN(A.ORDER_NO))
                        UNION ALL
                        SELECT * FROM (SELECT '全国'BIG_AREA_NAME,'库存数量1'TYPE1,NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE
                          FROM V_VE_CAP_NEWKPIS_STORAGE A
                         WHERE 1 = 1 ");
            // Brand filter on the stock view for 库存数量1.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Opens the enabled-series subquery for 库存数量1.
            sql.Sql(@"   AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                       FROM T_MDM_VE_BASE_SERIES
                                                      WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table in the last branch.
            sql.Sql("CAR_BRAND_CODE", "   AND  CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Closes the last series subquery.
            sql.Sql("  )  ");
            // Same end-date snapshot rule as the other stock block. The begin date is not applied.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') = TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for the last branch.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Last inlined IN list before the closing text.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // The final text closes both the last branch and the outer FROM (...). Added branches
            // must keep this parenthesis balance.
            sql.Sql(@"    ORDER BY MIN(A.ORDER_NO)))  ");
            // The statement is run with the same dictionary that decided which fragments were
            // appended, so every @ name written above has a matching key.
            return sql.Query(dicParam);
        }

        /// <summary>
        /// 大区
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryKPI1CompareDQ(IDictionary<string, string> dicParam)
        {
            var sql = new SqlQueryParser();

            // The KPI columns come back as strings through to_char(nvl(...)). A region with no
            // matching KPI rows shows "0" rather than null. reference_name and DLR_SHORT_NAME
            // repeat the region name so the row shape matches the other levels.
            sql.Sql(@"SELECT BIG_AREA_NAME,
                     BIG_AREA_NAME  reference_name,
                   BIG_AREA_NAME   DLR_SHORT_NAME,
                      to_char(nvl(订单数量, 0)) DingD,
                       to_char(nvl(订单数量1, 0)) DingD1,
                       to_char(nvl(交车数量, 0)) JiaoC,
                       to_char(nvl(交车数量1, 0)) JiaoC1,
                       to_char(nvl(提车数量, 0)) TiC,
                       to_char(nvl(提车数量1, 0)) TiC1,
                       to_char(nvl(库存数量, 0)) KuC,
                       to_char(nvl(库存数量1, 0)) KuC1  
                          FROM (SELECT A.BIG_AREA_NAME,
                                       B.KPIS_VALUE    订单数量,
                                       C.KPIS_VALUE    订单数量1,
                                       D.KPIS_VALUE    交车数量,
                                       E.KPIS_VALUE    交车数量1,
                                       F.KPIS_VALUE    提车数量,
                                       G.KPIS_VALUE    提车数量1,
                                       H.KPIS_VALUE    库存数量,
                                       I.KPIS_VALUE    库存数量1,
                                       A.ORDER_NO
                                  FROM (SELECT P.BIG_AREA_NAME BIG_AREA_NAME, P.ORDER_NO
                                          FROM T_MDM_ORG_DLR D
                                         INNER JOIN T_MDM_ORG_BIG_AREA P
                                            ON D.BIG_AREA_ID = P.BIG_AREA_ID
                                         INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I
                                            ON I.DLR_ID = D.DLR_ID
                                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R
                                            ON I.REFERENCE_ID = R.REFERENCE_ID
                                         WHERE 1 = 1 ");
            // The region anchor set A is grouped by name and ORDER_NO, so each region appears once
            // no matter how many dealers it has. It controls which regions are shown and in what
            // order.
            sql.Sql("CAR_BRAND_CODE", "    AND D.CAR_BRAND_CODE = @CAR_BRAND_CODE   ");
            // Closes anchor A and opens subquery B, the first order column. The anchor reads only
            // CAR_BRAND_CODE, so DLR_ID_LIST and EMP_ID do not narrow the region list. A region is
            // listed when one of its brand dealers has a link in T_VE_CAP_BASE_REFERDLR_INFO, even
            // if every KPI for it is zero.
            sql.Sql(@"  
                                         GROUP BY P.BIG_AREA_NAME, P.ORDER_NO
                                         ORDER BY P.ORDER_NO) A
                                  LEFT JOIN (SELECT P.BIG_AREA_NAME BIG_AREA_NAME,
                                                   NVL(SUM(S.KPIS_VALUE), 0) KPIS_VALUE,
                                                   P.ORDER_NO ORDER_NO
                                              FROM T_MDM_ORG_DLR D
                                             INNER JOIN T_VE_CAP_KPIS_DATE_SUM S
                                                ON D.DLR_ID = S.DLR_ID
                                             INNER JOIN T_MDM_VE_BASE_SERIES B
                                                ON B.BASE_SERIES_CODE = S.BASE_CAR_SERIES_CODE
                                             INNER JOIN T_MDM_ORG_BIG_AREA P
                                                ON D.BIG_AREA_ID = P.BIG_AREA_ID
                                             INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I
                                                ON I.DLR_ID = D.DLR_ID
                                             INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R
                                                ON I.REFERENCE_ID = R.REFERENCE_ID
                                             WHERE 1 = 1 ");
            // Brand filter on the dealer table inside B. It is separate from the anchor's
            // identical filter, because B has its own FROM and WHERE and sees none of A's
            // conditions.
            sql.Sql("CAR_BRAND_CODE", "    AND D.CAR_BRAND_CODE = @CAR_BRAND_CODE   ");
            // Opens B's enabled-series subquery. Its closing parenthesis is written two calls
            // below, after the keyed brand line meant for the series table.
            sql.Sql(@"   AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                                            FROM T_MDM_VE_BASE_SERIES
                                                                           WHERE IS_ENABLE = '1' ");
            // Inside the series subquery this key filters T_MDM_VE_BASE_SERIES. The line above
            // applies the same key to the dealer table.
            sql.Sql("CAR_BRAND_CODE", "    AND CAR_BRAND_CODE = @CAR_BRAND_CODE   ");
            // Closes the series subquery and restricts B to the four KPI IDs that make up the
            // order count.
            sql.Sql(@"                          )
                                               AND S.KPIS_ID IN (20, 22, 34, 35) ");
            // Region order rows compare the raw KPIS_DATE without TRUNC and use the same joins and
            // filters as the national order branches.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "     AND S.KPIS_DATE >= TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD') ");
            // End bound on the raw date for B. It pairs with the begin bound on the line above.
            sql.Sql("KPIS_CZ_DATE_END", "     AND S.KPIS_DATE <= TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD') ");
            // The optional series list narrows B beyond the enabled-series rule. It is appended
            // after the date bounds but still inside B's WHERE, before the GROUP BY text that
            // follows.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for B.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Each KPI subquery is grouped by BIG_AREA_NAME and ORDER_NO and joined to A on name
            // alone. A region name must map to a single ORDER_NO; otherwise a subquery returns two
            // rows and that region is repeated.
            sql.Sql(@"                    GROUP BY P.BIG_AREA_NAME, P.ORDER_NO
                                             ORDER BY P.ORDER_NO) B
                                    ON A.BIG_AREA_NAME = B.BIG_AREA_NAME
                                  LEFT JOIN (SELECT P.BIG_AREA_NAME BIG_AREA_NAME,
                                                   NVL(SUM(S.KPIS_VALUE), 0) KPIS_VALUE,
                                                   P.ORDER_NO ORDER_NO
                                              FROM T_MDM_ORG_DLR D
                                             INNER JOIN T_VE_CAP_KPIS_DATE_SUM S
                                                ON D.DLR_ID = S.DLR_ID
                                             INNER JOIN T_MDM_VE_BASE_SERIES B
                                                ON B.BASE_SERIES_CODE = S.BASE_CAR_SERIES_CODE
                                             INNER JOIN T_MDM_ORG_BIG_AREA P
                                                ON D.BIG_AREA_ID = P.BIG_AREA_ID
                                             INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I
                                                ON I.DLR_ID = D.DLR_ID
                                             INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R
                                                ON I.REFERENCE_ID = R.REFERENCE_ID
                                             WHERE 1 = 1 ");
            // Brand filter on the dealer table inside C, which feeds the 订单数量1 column.
            sql.Sql("CAR_BRAND_CODE", "    AND D.CAR_BRAND_CODE = @CAR_BRAND_CODE   ");
            // Opens C's enabled-series subquery.
            sql.Sql(@"   AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                                            FROM T_MDM_VE_BASE_SERIES
                                                                           WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside C's open subquery.
            sql.Sql("CAR_BRAND_CODE", "    AND CAR_BRAND_CODE = @CAR_BRAND_CODE   ");
            // Closes C's series subquery and applies the same four KPI IDs as B.
            sql.Sql(@"                          )
                                               AND S.KPIS_ID IN (20, 22, 34, 35) ");
            // Begin bound on the raw order date for C.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "     AND S.KPIS_DATE >= TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD') ");
            // End bound on the raw order date for C.
            sql.Sql("KPIS_CZ_DATE_END", "     AND S.KPIS_DATE <= TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD') ");
            // Optional series list for C.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for C.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes C's WHERE, groups it by region and attaches it to the anchor under 订单数量1. D,
            // which follows, sums the consignment view and takes BIG_AREA_NAME and ORDER_NO from
            // the view itself rather than from T_MDM_ORG_BIG_AREA.
            sql.Sql(@"   
                                             GROUP BY P.BIG_AREA_NAME, P.ORDER_NO
                                             ORDER BY P.ORDER_NO) C
                                    ON A.BIG_AREA_NAME = C.BIG_AREA_NAME
                                  LEFT JOIN (SELECT BIG_AREA_NAME BIG_AREA_NAME,
                                                   NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE,
                                                   A.ORDER_NO
                                              FROM V_VE_CAP_NEWKPIS_CONSIGNMENT A
                                             WHERE 1 = 1 ");
            // Inside D the unqualified CAR_BRAND_CODE resolves to the view, because the view is
            // the only table in this subquery's FROM.
            sql.Sql("CAR_BRAND_CODE", "    AND CAR_BRAND_CODE = @CAR_BRAND_CODE   ");
            // Opens D's enabled-series subquery on the view's series codes.
            sql.Sql(@"   AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                                            FROM T_MDM_VE_BASE_SERIES
                                                                           WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside D's subquery.
            sql.Sql("CAR_BRAND_CODE", "    AND CAR_BRAND_CODE = @CAR_BRAND_CODE   ");
            // Closes the series subquery for D. The alias A inside D names the consignment view,
            // not the anchor A, which is out of scope inside this inline view.
            sql.Sql(@"       )    ");
            // Delivery dates are cut to the day on both sides, so the whole begin day counts,
            // unlike the raw comparison in B and C.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "     AND TRUNC(A.KPIS_DATE, 'DD') >=  TRUNC(TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD'), 'DD')  ");
            // Inclusive end-day bound for D.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') <= TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for D.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for D.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // The consignment view supplies BIG_AREA_NAME and ORDER_NO itself. Its region names
            // must match T_MDM_ORG_BIG_AREA text for the join to A to hit.
            sql.Sql(@"     GROUP BY BIG_AREA_NAME, A.ORDER_NO
                                             ORDER BY A.ORDER_NO) D
                                    ON A.BIG_AREA_NAME = D.BIG_AREA_NAME
                                  LEFT JOIN (SELECT BIG_AREA_NAME BIG_AREA_NAME,
                                                   NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE,
                                                   A.ORDER_NO
                                              FROM V_VE_CAP_NEWKPIS_CONSIGNMENT A
                                             WHERE 1 = 1 ");
            // E repeats D's brand filter on the same consignment view and feeds the 交车数量1 column.
            sql.Sql("CAR_BRAND_CODE", "    AND CAR_BRAND_CODE = @CAR_BRAND_CODE   ");
            // Opens E's enabled-series subquery.
            sql.Sql(@"   AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                                            FROM T_MDM_VE_BASE_SERIES
                                                                           WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside E's subquery.
            sql.Sql("CAR_BRAND_CODE", "    AND CAR_BRAND_CODE = @CAR_BRAND_CODE   ");
            // Closes E's series subquery.
            sql.Sql(@"       )    ");
            // Day-truncated begin bound for E.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "     AND TRUNC(A.KPIS_DATE, 'DD') >=  TRUNC(TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD'), 'DD')  ");
            // Day-truncated end bound for E.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') <= TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for E.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for E.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes E and joins it on region name, then opens F, the first pick-up column, on
            // V_VE_CAP_NEWKPIS_LADING.
            sql.Sql(@"                     
                                             GROUP BY BIG_AREA_NAME, A.ORDER_NO
                                             ORDER BY A.ORDER_NO) E
                                    ON A.BIG_AREA_NAME = E.BIG_AREA_NAME
                                  LEFT JOIN (SELECT BIG_AREA_NAME BIG_AREA_NAME,
                                                   NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE,
                                                   A.ORDER_NO
                                              FROM V_VE_CAP_NEWKPIS_LADING A
                                             WHERE 1 = 1 ");
            // Brand filter on the pick-up view inside F.
            sql.Sql("CAR_BRAND_CODE", "    AND CAR_BRAND_CODE = @CAR_BRAND_CODE   ");
            // Opens F's enabled-series subquery.
            sql.Sql(@"   AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                                            FROM T_MDM_VE_BASE_SERIES
                                                                           WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside F's subquery.
            sql.Sql("CAR_BRAND_CODE", "    AND CAR_BRAND_CODE = @CAR_BRAND_CODE   ");
            // Closes F's series subquery.
            sql.Sql(@"       )    ");
            // Day-truncated begin bound for pick-ups in F.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "     AND TRUNC(A.KPIS_DATE, 'DD') >=  TRUNC(TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD'), 'DD')  ");
            // Day-truncated end bound for pick-ups in F.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') <= TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for F.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for F.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes F and opens G, the second pick-up column, on the same view with the same
            // filters.
            sql.Sql(@"                      GROUP BY BIG_AREA_NAME, A.ORDER_NO
                                             ORDER BY A.ORDER_NO) F
                                    ON A.BIG_AREA_NAME = F.BIG_AREA_NAME
                                  LEFT JOIN (SELECT BIG_AREA_NAME BIG_AREA_NAME,
                                                   NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE,
                                                   A.ORDER_NO
                                              FROM V_VE_CAP_NEWKPIS_LADING A
                                             WHERE 1 = 1 ");
            // Brand filter on the pick-up view inside G.
            sql.Sql("CAR_BRAND_CODE", "    AND CAR_BRAND_CODE = @CAR_BRAND_CODE   ");
            // Opens G's enabled-series subquery.
            sql.Sql(@"   AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                                            FROM T_MDM_VE_BASE_SERIES
                                                                           WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside G's subquery.
            sql.Sql("CAR_BRAND_CODE", "    AND CAR_BRAND_CODE = @CAR_BRAND_CODE   ");
            // Closes G's series subquery.
            sql.Sql(@"       )    ");
            // Day-truncated begin bound for G.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "     AND TRUNC(A.KPIS_DATE, 'DD') >=  TRUNC(TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD'), 'DD')  ");
            // Day-truncated end bound for G.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') <= TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for G.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for G.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes G and opens H, the first stock column, on V_VE_CAP_NEWKPIS_STORAGE.
            sql.Sql(@" 
                                             GROUP BY BIG_AREA_NAME, A.ORDER_NO
                                             ORDER BY A.ORDER_NO) G
                                    ON A.BIG_AREA_NAME = G.BIG_AREA_NAME
                                  LEFT JOIN (SELECT BIG_AREA_NAME BIG_AREA_NAME,
                                                   NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE,
                                                   A.ORDER_NO
                                              FROM V_VE_CAP_NEWKPIS_STORAGE A
                                             WHERE 1 = 1 ");
            // Brand filter on the stock view inside H.
            sql.Sql("CAR_BRAND_CODE", "    AND CAR_BRAND_CODE = @CAR_BRAND_CODE   ");
            // Opens H's enabled-series subquery.
            sql.Sql(@"   AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                                            FROM T_MDM_VE_BASE_SERIES
                                                                           WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside H's subquery.
            sql.Sql("CAR_BRAND_CODE", "    AND CAR_BRAND_CODE = @CAR_BRAND_CODE   ");
            // Closes H's series subquery. Only the end-date snapshot condition follows, with no
            // begin bound.
            sql.Sql(@"       )    ");
            // The region stock columns use only the end date's day, matched by equality, so there
            // is one snapshot per region.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') = TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for H, applied to the snapshot rows.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for H.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes H and opens I, the last KPI subquery, again on the stock view.
            sql.Sql(@" 
                                             GROUP BY BIG_AREA_NAME, A.ORDER_NO
                                             ORDER BY A.ORDER_NO) H
                                    ON A.BIG_AREA_NAME = H.BIG_AREA_NAME
                                  LEFT JOIN (SELECT BIG_AREA_NAME BIG_AREA_NAME,
                                                   NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE,
                                                   A.ORDER_NO
                                              FROM V_VE_CAP_NEWKPIS_STORAGE A
                                             WHERE 1 = 1 ");
            // Brand filter on the stock view inside I.
            sql.Sql("CAR_BRAND_CODE", "    AND CAR_BRAND_CODE = @CAR_BRAND_CODE   ");
            // Opens I's enabled-series subquery.
            sql.Sql(@"   AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                                            FROM T_MDM_VE_BASE_SERIES
                                                                           WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside I's subquery.
            sql.Sql("CAR_BRAND_CODE", "    AND CAR_BRAND_CODE = @CAR_BRAND_CODE   ");
            // Closes I's series subquery.
            sql.Sql(@"       )    ");
            // Snapshot on the end date, as in subquery H.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') = TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for I.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for I.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes I, joins it on region name and closes the inline view. The ORDER BY
            // A.ORDER_NO sits inside that inline view, and the outer SELECT only renames the
            // columns and applies to_char and nvl.
            sql.Sql(@" 
                                             GROUP BY BIG_AREA_NAME, A.ORDER_NO
                                             ORDER BY A.ORDER_NO) I
                                    ON A.BIG_AREA_NAME = I.BIG_AREA_NAME
                                 ORDER BY A.ORDER_NO)
                        ");
            // All keys read by keyed fragments come from dicParam. A missing key leaves out that
            // filter.
            return sql.Query(dicParam);
        }

        /// <summary>
        /// 经销商
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryKPI1CompareDLR(IDictionary<string, string> dicParam)
        {
            // Builds the dealer-level statement: anchor A plus eight LEFT JOINed KPI subqueries, B
            // to I.
            var sql = new SqlQueryParser();

            // Anchor A here is neither grouped nor DISTINCT, so it yields one row for each
            // combination of dealer, reference link and supervisor row that passes the joins. A
            // dealer with no row in T_VE_CAP_SUPERVISOR_FOR_DLR is left out even when EMP_ID is
            // not given, because that join is an INNER JOIN. In this anchor the alias S names the
            // supervisor table, while inside the KPI subqueries S names T_VE_CAP_KPIS_DATE_SUM.
            sql.Sql(@"SELECT BIG_AREA_NAME,
                       reference_name,
                       DLR_SHORT_NAME,
                      to_char(nvl(订单数量, 0)) DingD,
                       to_char(nvl(订单数量1, 0)) DingD1,
                       to_char(nvl(交车数量, 0)) JiaoC,
                       to_char(nvl(交车数量1, 0)) JiaoC1,
                       to_char(nvl(提车数量, 0)) TiC,
                       to_char(nvl(提车数量1, 0)) TiC1,
                       to_char(nvl(库存数量, 0)) KuC,
                       to_char(nvl(库存数量1, 0)) KuC1 
                  FROM (SELECT A.BIG_AREA_NAME,
                               A.REFERENCE_NAME,
                               A.DLR_SHORT_NAME,
                               B.KPIS_VALUE     订单数量,
                               C.KPIS_VALUE     订单数量1,
                               D.KPIS_VALUE     交车数量,
                               E.KPIS_VALUE     交车数量1,
                               F.KPIS_VALUE     提车数量,
                               G.KPIS_VALUE     提车数量1,
                               H.KPIS_VALUE     库存数量,
                               I.KPIS_VALUE     库存数量1
                          FROM (SELECT P.BIG_AREA_NAME  BIG_AREA_NAME,
                                       R.REFERENCE_NAME REFERENCE_NAME,
                                       D.DLR_SHORT_NAME DLR_SHORT_NAME,
                                       D.DLR_ID         DLR_ID,
                                       D.DLR_CODE,
                                       P.ORDER_NO
                                  FROM T_MDM_ORG_DLR D
                                 INNER JOIN T_MDM_ORG_BIG_AREA P
                                    ON D.BIG_AREA_ID = P.BIG_AREA_ID
                                 INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I
                                    ON I.DLR_ID = D.DLR_ID
                                 INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R
                                    ON I.REFERENCE_ID = R.REFERENCE_ID 
                                INNER JOIN T_VE_CAP_SUPERVISOR_FOR_DLR S ON S.DLR_ID=D.DLR_ID");
            // This fragment is appended before " WHERE 1=1", so it lands in the ON clause of the
            // supervisor join. Keep it ahead of the WHERE line. If it is moved after the WHERE
            // line, the AND would attach to the wrong clause.
            sql.Sql("EMP_ID", " AND S.EMP_ID=@EMP_ID   ");

            // Everything after this line belongs to the anchor set A's WHERE clause. The EMP_ID
            // condition must already have been written above it.
            sql.Sql("   WHERE 1=1 ");
            // Brand filter on the anchor's dealer table. Each KPI subquery applies the brand again
            // on its own, because none of them can see the anchor's WHERE.
            sql.Sql("CAR_BRAND_CODE", "  AND D.CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // DLR_ID_LIST is applied only to the anchor. The KPI subqueries still aggregate every
            // dealer, but the LEFT JOINs keep only rows that match an anchor row, so the returned
            // rows cover just the listed dealers.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                // Dealer IDs are inlined as quoted literals by ToSqlInList rather than bound as
                // parameters.
                sql.Sql(" AND D.DLR_ID IN ( " + ToSqlInList(dicParam["DLR_ID_LIST"]) + " )");
            }
            // Anchor A sorts dealers by region order, sub-region name and dealer code. The outer
            // ORDER BY repeats this, and that is what sets the returned order.
            sql.Sql(@"   
                                 ORDER BY P.ORDER_NO, R.REFERENCE_NAME, D.DLR_CODE) A
                          LEFT JOIN (SELECT P.BIG_AREA_NAME BIG_AREA_NAME,
                                            R.REFERENCE_NAME REFERENCE_NAME,
                                            D.DLR_SHORT_NAME DLR_SHORT_NAME,
                                            D.DLR_ID,
                                            NVL(SUM(S.KPIS_VALUE), 0) KPIS_VALUE,
                                            P.ORDER_NO ORDER_NO
                                       FROM T_MDM_ORG_DLR D
                                      INNER JOIN T_VE_CAP_KPIS_DATE_SUM S
                                         ON D.DLR_ID = S.DLR_ID
                                      INNER JOIN T_MDM_VE_BASE_SERIES B
                                         ON B.BASE_SERIES_CODE = S.BASE_CAR_SERIES_CODE  ");
            // Appended straight after the series join's ON clause, so the brand condition becomes
            // part of that join. It must precede the next INNER JOIN text.
            sql.Sql("CAR_BRAND_CODE", "  AND B.CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Remaining joins of subquery B. B has no enabled-series subquery, so at dealer level
            // its series set is limited by the brand condition on the series join and by the
            // optional list.
            sql.Sql(@"
                                      INNER JOIN T_MDM_ORG_BIG_AREA P
                                         ON D.BIG_AREA_ID = P.BIG_AREA_ID
                                      INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I
                                         ON I.DLR_ID = D.DLR_ID
                                      INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R
                                         ON I.REFERENCE_ID = R.REFERENCE_ID
                                      WHERE 1 = 1
                                        AND S.KPIS_ID IN (20, 22, 34, 35) ");
            // Order dates are compared without TRUNC here too, as at the national level.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "     AND S.KPIS_DATE >= TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD') ");
            // End bound on the raw date for B. It pairs with the begin bound above.
            sql.Sql("KPIS_CZ_DATE_END", "     AND S.KPIS_DATE <= TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD') ");
            // Optional series list for the dealer order column B.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for B, added after the date bounds and before B's GROUP BY.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Grouped by dealer within region and sub-region. The join below matches on all three,
            // so a dealer linked to two sub-regions gets one row in each.
            sql.Sql(@" 
                                      GROUP BY D.DLR_SHORT_NAME,
                                               D.DLR_ID,
                                               R.REFERENCE_NAME,
                                               P.BIG_AREA_NAME,
                                               P.ORDER_NO
                                      ORDER BY P.ORDER_NO) B
                            ON A.BIG_AREA_NAME = B.BIG_AREA_NAME
                           AND A.REFERENCE_NAME = B.REFERENCE_NAME
                           AND A.DLR_ID = B.DLR_ID
                          LEFT JOIN (SELECT P.BIG_AREA_NAME BIG_AREA_NAME,
                                            R.REFERENCE_NAME REFERENCE_NAME,
                                            D.DLR_SHORT_NAME DLR_SHORT_NAME,
                                            D.DLR_ID,
                                            NVL(SUM(S.KPIS_VALUE), 0) KPIS_VALUE,
                                            P.ORDER_NO ORDER_NO
                                       FROM T_MDM_ORG_DLR D
                                      INNER JOIN T_VE_CAP_KPIS_DATE_SUM S
                                         ON D.DLR_ID = S.DLR_ID
                                      INNER JOIN T_MDM_VE_BASE_SERIES B
                                         ON B.BASE_SERIES_CODE = S.BASE_CAR_SERIES_CODE ");
            // Same ON-clause placement as in B: the brand condition is written right after C's
            // series join and before its region join.
            sql.Sql("CAR_BRAND_CODE", "  AND B.CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // C's remaining joins and KPI ID list match B's, so C feeds the 订单数量1 column from the
            // same order rows.
            sql.Sql(@"
                                      INNER JOIN T_MDM_ORG_BIG_AREA P
                                         ON D.BIG_AREA_ID = P.BIG_AREA_ID
                                      INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I
                                         ON I.DLR_ID = D.DLR_ID
                                      INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R
                                         ON I.REFERENCE_ID = R.REFERENCE_ID
                                      WHERE 1 = 1 
                                        AND S.KPIS_ID IN (20, 22, 34, 35) ");
            // Raw begin bound for C.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "     AND S.KPIS_DATE >= TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD') ");
            // Raw end bound for C.
            sql.Sql("KPIS_CZ_DATE_END", "     AND S.KPIS_DATE <= TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD') ");
            // Optional series list for C.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for C.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes C and joins it on region, sub-region and dealer ID. D then switches to the
            // consignment view, whose rows already carry region, sub-region, dealer and ORDER_NO,
            // so no dealer or region tables are joined.
            sql.Sql(@"    
                                      GROUP BY D.DLR_SHORT_NAME,
                                               D.DLR_ID,
                                               R.REFERENCE_NAME,
                                               P.BIG_AREA_NAME,
                                               P.ORDER_NO
                                      ORDER BY P.ORDER_NO) C
                            ON A.BIG_AREA_NAME = C.BIG_AREA_NAME
                           AND A.REFERENCE_NAME = C.REFERENCE_NAME
                           AND A.DLR_ID = C.DLR_ID
                          LEFT JOIN (SELECT BIG_AREA_NAME BIG_AREA_NAME,
                                            A.REFERENCE_NAME REFERENCE_NAME,
                                            A.DLR_SHORT_NAME DLR_SHORT_NAME,
                                            A.DLR_ID,
                                            NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE,
                                            A.ORDER_NO
                                       FROM V_VE_CAP_NEWKPIS_CONSIGNMENT A
                                      WHERE 1 = 1 ");
            // The view filters are the same as at the other levels: brand, enabled series, the
            // date range truncated to the day, and the optional series list.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Unlike B and C, the view subqueries keep the enabled-series subquery, so disabled
            // series drop out of dealer deliveries, pick-ups and stock.
            sql.Sql(@" 
                                        AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                                       FROM T_MDM_VE_BASE_SERIES
                                                                      WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside D's subquery.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Closes D's series subquery. The date and list fragments after it belong to D's outer
            // WHERE.
            sql.Sql(@" ) ");
            // Both bounds are truncated to the day, so every time of day on the begin and end days
            // counts.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "    AND TRUNC(A.KPIS_DATE, 'DD') >=  TRUNC(TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD'), 'DD') ");
            // Inclusive end-day bound for D.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') <=    TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD')  ");
            // Optional series list for D.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for D.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // The view supplies REFERENCE_NAME, BIG_AREA_NAME and DLR_ID itself, and these must
            // equal the anchor's values for the counts to attach.
            sql.Sql(@"  
                                      GROUP BY A.DLR_SHORT_NAME,
                                               A.DLR_ID,
                                               A.REFERENCE_NAME,
                                               A.BIG_AREA_NAME,
                                               A.ORDER_NO
                                      ORDER BY A.ORDER_NO) D
                            ON A.BIG_AREA_NAME = D.BIG_AREA_NAME
                           AND A.REFERENCE_NAME = D.REFERENCE_NAME
                           AND A.DLR_ID = D.DLR_ID
                          LEFT JOIN (SELECT BIG_AREA_NAME BIG_AREA_NAME,
                                            A.REFERENCE_NAME REFERENCE_NAME,
                                            A.DLR_SHORT_NAME DLR_SHORT_NAME,
                                            A.DLR_ID,
                                            NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE,
                                            A.ORDER_NO
                                       FROM V_VE_CAP_NEWKPIS_CONSIGNMENT A
                                      WHERE 1 = 1 ");
            // Brand filter on the consignment view inside E, which feeds 交车数量1.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Opens E's enabled-series subquery.
            sql.Sql(@" 
                                        AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                                       FROM T_MDM_VE_BASE_SERIES
                                                                      WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside E's subquery.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Closes E's series subquery.
            sql.Sql(@" ) ");
            // Day-truncated begin bound for E.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "    AND TRUNC(A.KPIS_DATE, 'DD') >=  TRUNC(TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD'), 'DD') ");
            // Day-truncated end bound for E.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') <=    TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for E.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for E.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes E, joined on the same three keys as D, and opens F on the pick-up view
            // V_VE_CAP_NEWKPIS_LADING.
            sql.Sql(@"    
                                      GROUP BY A.DLR_SHORT_NAME,
                                               A.DLR_ID,
                                               A.REFERENCE_NAME,
                                               A.BIG_AREA_NAME,
                                               A.ORDER_NO
                                      ORDER BY A.ORDER_NO) E
                            ON A.BIG_AREA_NAME = E.BIG_AREA_NAME
                           AND A.REFERENCE_NAME = E.REFERENCE_NAME
                           AND A.DLR_ID = E.DLR_ID
                          LEFT JOIN (SELECT BIG_AREA_NAME BIG_AREA_NAME,
                                            A.REFERENCE_NAME REFERENCE_NAME,
                                            A.DLR_SHORT_NAME DLR_SHORT_NAME,
                                            A.DLR_ID,
                                            NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE,
                                            A.ORDER_NO
                                       FROM V_VE_CAP_NEWKPIS_LADING A
                                      WHERE 1 = 1 ");
            // Brand filter on the pick-up view inside F.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Opens F's enabled-series subquery.
            sql.Sql(@" 
                                        AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                                       FROM T_MDM_VE_BASE_SERIES
                                                                      WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside F's subquery.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Closes F's series subquery.
            sql.Sql(@" ) ");
            // Day-truncated begin bound for F.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "    AND TRUNC(A.KPIS_DATE, 'DD') >=  TRUNC(TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD'), 'DD') ");
            // Day-truncated end bound for F.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') <=    TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD')  ");
            // Optional series list for F.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for F.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes F and opens G, the second pick-up subquery, on the same view.
            sql.Sql(@"  GROUP BY A.DLR_SHORT_NAME,
                                               A.DLR_ID,
                                               A.REFERENCE_NAME,
                                               A.BIG_AREA_NAME,
                                               A.ORDER_NO
                                      ORDER BY A.ORDER_NO) F
                            ON A.BIG_AREA_NAME = F.BIG_AREA_NAME
                           AND A.REFERENCE_NAME = F.REFERENCE_NAME
                           AND A.DLR_ID = F.DLR_ID
                          LEFT JOIN (SELECT BIG_AREA_NAME BIG_AREA_NAME,
                                            A.REFERENCE_NAME REFERENCE_NAME,
                                            A.DLR_SHORT_NAME DLR_SHORT_NAME,
                                            A.DLR_ID,
                                            NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE,
                                            A.ORDER_NO
                                       FROM V_VE_CAP_NEWKPIS_LADING A
                                      WHERE 1 = 1 ");
            // Brand filter on the pick-up view inside G.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Opens G's enabled-series subquery.
            sql.Sql(@" 
                                        AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                                       FROM T_MDM_VE_BASE_SERIES
                                                                      WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside G's subquery.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Closes G's series subquery.
            sql.Sql(@" ) ");
            // Day-truncated begin bound for G.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "    AND TRUNC(A.KPIS_DATE, 'DD') >=  TRUNC(TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD'), 'DD') ");
            // Day-truncated end bound for G.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') <=    TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD')  ");
            // Optional series list for G.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for G.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes G and opens H on the stock view V_VE_CAP_NEWKPIS_STORAGE.
            sql.Sql(@" 
                                      GROUP BY A.DLR_SHORT_NAME,
                                               A.DLR_ID,
                                               A.REFERENCE_NAME,
                                               A.BIG_AREA_NAME,
                                               A.ORDER_NO
                                      ORDER BY A.ORDER_NO) G
                            ON A.BIG_AREA_NAME = G.BIG_AREA_NAME
                           AND A.REFERENCE_NAME = G.REFERENCE_NAME
                           AND A.DLR_ID = G.DLR_ID
                          LEFT JOIN (SELECT BIG_AREA_NAME BIG_AREA_NAME,
                                            A.REFERENCE_NAME REFERENCE_NAME,
                                            A.DLR_SHORT_NAME DLR_SHORT_NAME,
                                            A.DLR_ID,
                                            NVL(NVL(SUM(KPIS_VALUE), 0), 0) KPIS_VALUE,
                                            A.ORDER_NO
                                       FROM V_VE_CAP_NEWKPIS_STORAGE A
                                      WHERE 1 = 1 ");
            // Brand filter on the stock view inside H.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Opens H's enabled-series subquery.
            sql.Sql(@" 
                                        AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                                       FROM T_MDM_VE_BASE_SERIES
                                                                      WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside H's subquery.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Closes H's series subquery. Only the end-date snapshot condition follows.
            sql.Sql(@" ) ");
            // Dealer stock is a snapshot on the end date's day. The range start does not take
            // part.
            sql.Sql("KPIS_CZ_DATE_END", "    AND TRUNC(A.KPIS_DATE, 'DD') =  TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for H, applied to that day's stock rows.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for H.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes H and opens I, the last subquery, also on the stock view.
            sql.Sql(@"   GROUP BY A.DLR_SHORT_NAME,
                                               A.DLR_ID,
                                               A.REFERENCE_NAME,
                                               A.BIG_AREA_NAME,
                                               A.ORDER_NO
                                      ORDER BY A.ORDER_NO) H
                            ON A.BIG_AREA_NAME = H.BIG_AREA_NAME
                           AND A.REFERENCE_NAME = H.REFERENCE_NAME
                           AND A.DLR_ID = H.DLR_ID
                          LEFT JOIN (SELECT BIG_AREA_NAME BIG_AREA_NAME,
                                            A.REFERENCE_NAME REFERENCE_NAME,
                                            A.DLR_SHORT_NAME DLR_SHORT_NAME,
                                            A.DLR_ID,
                                            NVL(NVL(SUM(KPIS_VALUE), 0), 0) KPIS_VALUE,
                                            A.ORDER_NO
                                       FROM V_VE_CAP_NEWKPIS_STORAGE A
                                      WHERE 1 = 1 ");
            // Brand filter on the stock view inside I.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Opens I's enabled-series subquery.
            sql.Sql(@" 
                                        AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE
                                                                       FROM T_MDM_VE_BASE_SERIES
                                                                      WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside I's subquery.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            // Closes I's series subquery.
            sql.Sql(@" ) ");
            // End-date snapshot, as in subquery H.
            sql.Sql("KPIS_CZ_DATE_END", "    AND TRUNC(A.KPIS_DATE, 'DD') =  TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for I.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for I.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            sql.Sql(@" 
                                      GROUP BY A.DLR_SHORT_NAME,
                                               A.DLR_ID,
                                               A.REFERENCE_NAME,
                                               A.BIG_AREA_NAME,
                                               A.ORDER_NO
                                      ORDER BY A.ORDER_NO) I
                            ON A.BIG_AREA_NAME = I.BIG_AREA_NAME
                           AND A.REFERENCE_NAME = I.REFERENCE_NAME
                           AND A.DLR_ID = I.DLR_ID
                         ORDER BY A.ORDER_NO, A.REFERENCE_NAME, A.DLR_CODE)
                        ");
            // The result has one row per anchor dealer, with every KPI as text and missing values
            // shown as "0".
            return sql.Query(dicParam);
        }

        /// <summary>
        /// 小区
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryKPI1CompareXQ(IDictionary<string, string> dicParam)
        {
            // Builds the sub-region statement: a DISTINCT anchor of region and sub-region pairs
            // plus eight LEFT JOINed KPI subqueries.
            var sql = new SqlQueryParser();

            // Unlike DQ and DLR, this method returns the nvl values as numbers, not to_char
            // strings. DLR_SHORT_NAME is the fixed label '小区合计', so these rows can sit beside
            // dealer rows as sub-region subtotals. Callers that merge this table with the DLR
            // table must handle the differing column types.
            sql.Sql(@"SELECT BIG_AREA_NAME,
                               REFERENCE_NAME,  
                        '小区合计'       DLR_SHORT_NAME,
                       nvl(订单数量, 0) DingD,
                       nvl(订单数量1, 0) DingD1,
                       nvl(交车数量, 0) JiaoC,
                       nvl(交车数量1, 0) JiaoC1,
                       nvl(提车数量, 0) TiC,
                       nvl(提车数量1, 0) TiC1,
                       nvl(库存数量, 0) KuC,
                       nvl(库存数量1, 0) KuC1 
                          FROM (SELECT A.BIG_AREA_NAME,
                                       A.REFERENCE_NAME,
                                       B.KPIS_VALUE     订单数量,
                                       C.KPIS_VALUE     订单数量1,
                                       D.KPIS_VALUE     交车数量,
                                       E.KPIS_VALUE     交车数量1,
                                       F.KPIS_VALUE     提车数量,
                                       G.KPIS_VALUE     提车数量1,
                                       H.KPIS_VALUE     库存数量,
                                       I.KPIS_VALUE     库存数量1,
                                       A.ORDER_NO
                                  FROM (SELECT DISTINCT (P.BIG_AREA_NAME) BIG_AREA_NAME,
                                                        R.REFERENCE_NAME REFERENCE_NAME,
                                                        P.ORDER_NO
                                          FROM T_MDM_ORG_DLR D
                                         INNER JOIN T_MDM_ORG_BIG_AREA P
                                            ON D.BIG_AREA_ID = P.BIG_AREA_ID
                                         INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I
                                            ON I.DLR_ID = D.DLR_ID
                                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R
                                            ON I.REFERENCE_ID = R.REFERENCE_ID INNER JOIN T_VE_CAP_SUPERVISOR_FOR_DLR S ON S.DLR_ID=D.DLR_ID  ");
            // Same placement rule as the dealer query. The EMP_ID condition joins the supervisor
            // ON clause, so it must precede the WHERE written on the next line.
            sql.Sql("EMP_ID", "    AND S.EMP_ID=@EMP_ID ");
            // Starts anchor A's WHERE. DISTINCT applies to the whole selected row even though
            // BIG_AREA_NAME is written in parentheses, so the many dealer and supervisor rows of a
            // sub-region collapse into one anchor row per region, sub-region and ORDER_NO.
            sql.Sql(" WHERE 1 = 1 ");
            // Brand filter on the anchor's dealers. A sub-region is listed only if at least one of
            // its dealers of this brand passes the supervisor join.
            sql.Sql("CAR_BRAND_CODE", "  AND D.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                // Inlined dealer list for the anchor.
                sql.Sql(" AND D.DLR_ID IN ( " + ToSqlInList(dicParam["DLR_ID_LIST"]) + " )");
            }
            // Closes the anchor and opens B. B groups by sub-region and region with no dealer
            // column, so one B row holds the sum over every matching dealer of that sub-region.
            sql.Sql(@"   
                                         ORDER BY P.ORDER_NO) A
                                  LEFT JOIN (SELECT P.BIG_AREA_NAME BIG_AREA_NAME,
                                                   R.REFERENCE_NAME REFERENCE_NAME,
                                                   NVL(SUM(S.KPIS_VALUE), 0) KPIS_VALUE,
                                                   P.ORDER_NO ORDER_NO
                                              FROM T_MDM_ORG_DLR D
                                             INNER JOIN T_VE_CAP_KPIS_DATE_SUM S
                                                ON D.DLR_ID = S.DLR_ID
                                             INNER JOIN T_MDM_VE_BASE_SERIES B
                                                ON B.BASE_SERIES_CODE = S.BASE_CAR_SERIES_CODE  ");
            // Appended right after the series join's ON clause, so it joins on brand as well. Its
            // position before the INNER JOIN on the next line is required.
            sql.Sql("CAR_BRAND_CODE", "  AND B.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Remaining joins of B. As at dealer level, the order subqueries here carry no
            // enabled-series subquery, and the brand is applied only through the series join.
            sql.Sql(@"                        INNER JOIN T_MDM_ORG_BIG_AREA P
                                                ON D.BIG_AREA_ID = P.BIG_AREA_ID
                                             INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I
                                                ON I.DLR_ID = D.DLR_ID
                                             INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R
                                                ON I.REFERENCE_ID = R.REFERENCE_ID
                                             WHERE 1 = 1
                                               AND S.KPIS_ID IN (20, 22, 34, 35) ");
            // Raw begin bound on KPIS_DATE for the sub-region order totals, the same as in the
            // dealer-level order columns.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "     AND S.KPIS_DATE >= TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD') ");
            // Raw end bound for B.
            sql.Sql("KPIS_CZ_DATE_END", "     AND S.KPIS_DATE <= TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD') ");
            // Optional series list for B.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for B.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Sub-region totals are grouped by sub-region and region and joined on both, since the
            // same sub-region name may appear under two regions.
            sql.Sql(@"    
                                             GROUP BY R.REFERENCE_NAME, P.BIG_AREA_NAME, P.ORDER_NO
                                             ORDER BY P.ORDER_NO) B
                                    ON A.BIG_AREA_NAME = B.BIG_AREA_NAME
                                   AND A.REFERENCE_NAME = B.REFERENCE_NAME
                                  LEFT JOIN (SELECT P.BIG_AREA_NAME BIG_AREA_NAME,
                                                   R.REFERENCE_NAME REFERENCE_NAME,
                                                   NVL(SUM(S.KPIS_VALUE), 0) KPIS_VALUE,
                                                   P.ORDER_NO ORDER_NO
                                              FROM T_MDM_ORG_DLR D
                                             INNER JOIN T_VE_CAP_KPIS_DATE_SUM S
                                                ON D.DLR_ID = S.DLR_ID
                                             INNER JOIN T_MDM_VE_BASE_SERIES B
                                                ON B.BASE_SERIES_CODE = S.BASE_CAR_SERIES_CODE  ");
            // C places the brand condition in its series join, as B does, just before the region
            // join text that follows.
            sql.Sql("CAR_BRAND_CODE", "  AND B.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // C's remaining joins and its KPI ID list match B's.
            sql.Sql(@" 
                                             INNER JOIN T_MDM_ORG_BIG_AREA P
                                                ON D.BIG_AREA_ID = P.BIG_AREA_ID
                                             INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I
                                                ON I.DLR_ID = D.DLR_ID
                                             INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R
                                                ON I.REFERENCE_ID = R.REFERENCE_ID
                                             WHERE 1 = 1   AND S.KPIS_ID IN (20, 22, 34, 35) ");
            // Raw begin bound for C.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "     AND S.KPIS_DATE >= TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD') ");
            // Raw end bound for C.
            sql.Sql("KPIS_CZ_DATE_END", "     AND S.KPIS_DATE <= TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD') ");
            // Optional series list for C.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for C.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes C and opens D on the consignment view. D groups by the view's REFERENCE_NAME,
            // BIG_AREA_NAME and ORDER_NO, so its sub-region names must match the text in
            // T_VE_CAP_BASE_REFERENCE_SYS for the join to the anchor to hit.
            sql.Sql(@"
                                            GROUP BY R.REFERENCE_NAME, P.BIG_AREA_NAME, P.ORDER_NO
                                             ORDER BY P.ORDER_NO) C
                                    ON A.BIG_AREA_NAME = C.BIG_AREA_NAME
                                   AND A.REFERENCE_NAME = C.REFERENCE_NAME
                                  LEFT JOIN (SELECT BIG_AREA_NAME BIG_AREA_NAME,
                                                   A.REFERENCE_NAME REFERENCE_NAME,
                                                   NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE,
                                                   A.ORDER_NO
                                              FROM V_VE_CAP_NEWKPIS_CONSIGNMENT A
                                             WHERE 1 = 1 ");
            // Brand filter on the consignment view inside D.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Opens D's enabled-series subquery.
            sql.Sql(@"      AND BASE_CAR_SERIES_CODE IN
                                                   (SELECT DISTINCT BASE_SERIES_CODE
                                                      FROM T_MDM_VE_BASE_SERIES
                                                     WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside D's subquery.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Closes D's series subquery. The brand line above applies to the series table, not to
            // the view.
            sql.Sql(@" ) ");
            // Delivery bounds are truncated to the day on both sides.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "      AND TRUNC(A.KPIS_DATE, 'DD') >=  TRUNC(TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD'), 'DD') ");
            // Inclusive end-day bound for D.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') <=   TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for D.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for D.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes D and opens E, the second delivery column, on the same view with the same
            // filters.
            sql.Sql(@"  
                                             GROUP BY A.REFERENCE_NAME, A.BIG_AREA_NAME, A.ORDER_NO
                                             ORDER BY A.ORDER_NO) D
                                    ON A.BIG_AREA_NAME = D.BIG_AREA_NAME
                                   AND A.REFERENCE_NAME = D.REFERENCE_NAME
                                  LEFT JOIN (SELECT BIG_AREA_NAME BIG_AREA_NAME,
                                                   A.REFERENCE_NAME REFERENCE_NAME,
                                                   NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE,
                                                   A.ORDER_NO
                                              FROM V_VE_CAP_NEWKPIS_CONSIGNMENT A
                                             WHERE 1 = 1 ");
            // Brand filter on the consignment view inside E.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Opens E's enabled-series subquery.
            sql.Sql(@"      AND BASE_CAR_SERIES_CODE IN
                                                   (SELECT DISTINCT BASE_SERIES_CODE
                                                      FROM T_MDM_VE_BASE_SERIES
                                                     WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside E's subquery.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Closes E's series subquery.
            sql.Sql(@" ) ");
            // Day-truncated begin bound for E.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "      AND TRUNC(A.KPIS_DATE, 'DD') >=  TRUNC(TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD'), 'DD') ");
            // Day-truncated end bound for E.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') <=   TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for E.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for E.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes E and opens F on the pick-up view.
            sql.Sql(@"           GROUP BY A.REFERENCE_NAME, A.BIG_AREA_NAME, A.ORDER_NO
                                             ORDER BY A.ORDER_NO) E
                                    ON A.BIG_AREA_NAME = E.BIG_AREA_NAME
                                   AND A.REFERENCE_NAME = E.REFERENCE_NAME
                                  LEFT JOIN (SELECT BIG_AREA_NAME BIG_AREA_NAME,
                                                   A.REFERENCE_NAME REFERENCE_NAME,
                                                   NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE,
                                                   A.ORDER_NO
                                              FROM V_VE_CAP_NEWKPIS_LADING A
                                             WHERE 1 = 1 ");
            // Brand filter on the pick-up view inside F.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Opens F's enabled-series subquery.
            sql.Sql(@"      AND BASE_CAR_SERIES_CODE IN
                                                   (SELECT DISTINCT BASE_SERIES_CODE
                                                      FROM T_MDM_VE_BASE_SERIES
                                                     WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside F's subquery.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Closes F's series subquery.
            sql.Sql(@" ) ");
            // Day-truncated begin bound for F.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "      AND TRUNC(A.KPIS_DATE, 'DD') >=  TRUNC(TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD'), 'DD') ");
            // Day-truncated end bound for F.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') <=   TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for F.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for F.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes F and opens G on the pick-up view again.
            sql.Sql(@"       
                                             GROUP BY A.REFERENCE_NAME, A.BIG_AREA_NAME, A.ORDER_NO
                                             ORDER BY A.ORDER_NO) F
                                    ON A.BIG_AREA_NAME = F.BIG_AREA_NAME
                                   AND A.REFERENCE_NAME = F.REFERENCE_NAME
                                  LEFT JOIN (SELECT BIG_AREA_NAME BIG_AREA_NAME,
                                                   A.REFERENCE_NAME REFERENCE_NAME,
                                                   NVL(SUM(KPIS_VALUE), 0) KPIS_VALUE,
                                                   A.ORDER_NO
                                              FROM V_VE_CAP_NEWKPIS_LADING A
                                             WHERE 1 = 1 ");
            // Brand filter on the pick-up view inside G.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Opens G's enabled-series subquery.
            sql.Sql(@"      AND BASE_CAR_SERIES_CODE IN
                                                   (SELECT DISTINCT BASE_SERIES_CODE
                                                      FROM T_MDM_VE_BASE_SERIES
                                                     WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside G's subquery.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Closes G's series subquery.
            sql.Sql(@" ) ");
            // Day-truncated begin bound for G.
            sql.Sql("KPIS_CZ_DATE_BEGIN", "      AND TRUNC(A.KPIS_DATE, 'DD') >=  TRUNC(TO_DATE(@KPIS_CZ_DATE_BEGIN, 'YYYY-MM-DD'), 'DD') ");
            // Day-truncated end bound for G.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') <=   TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for G.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for G.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            // Closes G and opens H on the stock view.
            sql.Sql(@" 
                                             GROUP BY A.REFERENCE_NAME, A.BIG_AREA_NAME, A.ORDER_NO
                                             ORDER BY A.ORDER_NO) G
                                    ON A.BIG_AREA_NAME = G.BIG_AREA_NAME
                                   AND A.REFERENCE_NAME = G.REFERENCE_NAME
                                  LEFT JOIN (SELECT BIG_AREA_NAME BIG_AREA_NAME,
                                                   A.REFERENCE_NAME REFERENCE_NAME,
                                                   NVL(NVL(SUM(KPIS_VALUE), 0), 0) KPIS_VALUE,
                                                   A.ORDER_NO
                                              FROM V_VE_CAP_NEWKPIS_STORAGE A
                                             WHERE 1 = 1 ");
            // Brand filter on the stock view inside H.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Opens H's enabled-series subquery.
            sql.Sql(@"      AND BASE_CAR_SERIES_CODE IN
                                                   (SELECT DISTINCT BASE_SERIES_CODE
                                                      FROM T_MDM_VE_BASE_SERIES
                                                     WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside H's subquery.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Closes H's series subquery. Only the end-date snapshot condition follows.
            sql.Sql(@" ) ");
            // Sub-region stock is a snapshot on the end date's day only.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') =   TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for H.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for H.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            sql.Sql(@" 
                                             GROUP BY A.REFERENCE_NAME, A.BIG_AREA_NAME, A.ORDER_NO
                                             ORDER BY A.ORDER_NO) H
                                    ON A.BIG_AREA_NAME = H.BIG_AREA_NAME
                                   AND A.REFERENCE_NAME = H.REFERENCE_NAME
                                  LEFT JOIN (SELECT BIG_AREA_NAME BIG_AREA_NAME,
                                                   A.REFERENCE_NAME REFERENCE_NAME,
                                                   NVL(NVL(SUM(KPIS_VALUE), 0), 0) KPIS_VALUE,
                                                   A.ORDER_NO
                                              FROM V_VE_CAP_NEWKPIS_STORAGE A
                                             WHERE 1 = 1 ");
            // Brand filter on the stock view inside I.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Opens I's enabled-series subquery.
            sql.Sql(@"      AND BASE_CAR_SERIES_CODE IN
                                                   (SELECT DISTINCT BASE_SERIES_CODE
                                                      FROM T_MDM_VE_BASE_SERIES
                                                     WHERE IS_ENABLE = '1' ");
            // Brand condition for the series table inside I's subquery.
            sql.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            // Closes I's series subquery.
            sql.Sql(@" ) ");
            // End-date snapshot, as in subquery H.
            sql.Sql("KPIS_CZ_DATE_END", "     AND TRUNC(A.KPIS_DATE, 'DD') =   TRUNC(TO_DATE(@KPIS_CZ_DATE_END, 'YYYY-MM-DD'), 'DD') ");
            // Optional series list for I.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Inlined list for I.
                sql.Sql(" AND BASE_CAR_SERIES_CODE IN ( " + ToSqlInList(dicParam["BASE_SERIES_CODE_LIST"]) + " )");
            }
            sql.Sql(@" 
                                             GROUP BY A.REFERENCE_NAME, A.BIG_AREA_NAME, A.ORDER_NO
                                             ORDER BY A.ORDER_NO) I
                                    ON A.BIG_AREA_NAME = I.BIG_AREA_NAME
                                   AND A.REFERENCE_NAME = I.REFERENCE_NAME
                                 ORDER BY A.ORDER_NO, A.REFERENCE_NAME)
                        ");
            // Returns one subtotal row per sub-region in anchor A, with numeric KPI columns.
            return sql.Query(dicParam);
        }

        /// <summary> 将逗号分隔的值转成带引号并转义的 IN 列表 </summary>
        private static string ToSqlInList(string list)
        {
            // Builds one quoted literal per comma-separated part. For example, "A1, 'B2',C'3"
            // splits into "A1", " 'B2'" and "C'3", which become 'A1', 'B2' and 'C''3' and are
            // joined as 'A1','B2','C''3'.
            var items = new List<string>();
            // Splits on every comma with no escape, so a value cannot itself contain a comma.
            // Trim('\'') removes quotes only at the ends of the trimmed part, so a quote in the
            // middle, as in C'3, stays in place and is doubled below.
            foreach (var part in list.Split(','))
            {
                // Spaces are trimmed before quotes, so " 'X' " becomes X. A value quoted and then
                // padded inside the quotes, such as "' X '", keeps its inner spaces.
                var value = part.Trim().Trim('\'');
                // Quotes are doubled after the outer quotes are removed. Only quotes that are part
                // of the value get escaped, and the wrapping pair is added back once.
                items.Add("'" + value.Replace("'", "''") + "'");
            }
            // Joined with a bare comma and no spaces. The result goes between "IN (" and ")", so a
            // list of one item produces a single-element IN.
            return string.Join(",", items);
        }
    }
}
