/*
 * Builds and runs eight-branch Oracle report queries that return monthly vehicle KPI figures at
 * four levels: per dealer, per reference group, per big area and nationwide. Each public method
 * builds one SQL statement piece by piece on a fresh SqlQueryParser. The pieces are literal text,
 * keyed fragments carrying @ placeholders, and conditions produced by StringHelper from optional
 * id lists. The method then passes the same dictionary to Query to run it. Every statement is a
 * UNION ALL of eight branches, one per measure, each tagged with a fixed TYPE1 label; three of the
 * methods also add an ORDER1 rank from 1 to 8 for sorting. All four results expose TYPE1, SORDER,
 * BIG_AREA_NAME, REFERENCE_NAME and DLR_SHORT_NAME, so they share one column layout.
 */
namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    using EVRILIO.Tools;
    using System.Collections.Generic;
    using System.Data;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Has no fields, so each call builds its own parser and nothing carries over between calls. In
    /// ORDER1 sequence, the eight measures are: last month actual, orders actual, delivery target,
    /// delivery actual, pickup target, pickup actual, actual inventory, and the average delivery of
    /// the previous two months. The Chinese TYPE1 literals in the SQL are these labels and are
    /// returned as-is, so editing one changes the text that comes back in TYPE1.
    /// </summary>
    public class DKPI1CompleteSchedule
    {
        /// <summary>
        /// Returns one row per dealer and measure for the dealers linked to the supervisor in
        /// EMP_ID, limited to the brand and optionally to DLR_ID_LIST and BASE_SERIES_CODE_LIST.
        /// Each branch LEFT JOINs a dealer roster (alias a) to a per-dealer aggregate (alias b). A
        /// dealer with no matching KPI rows still appears, and the outer nvl turns its missing
        /// SORDER into 0. CAR_BRAND_CODE and EMP_ID are required; a null dicParam fails at the
        /// first ContainsKey call.
        /// </summary>
        public DataTable GetDLR_Dable(IDictionary<string, string> dicParam)
        {
            // Throws when the key is absent or its value is null or empty; a value made only of
            // spaces passes. The message says the brand may not be empty. Every roster and
            // aggregate below filters on @CAR_BRAND_CODE.
            if (!(dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"])))
            {
                throw new DataAccessException("品牌不能为空");
            }
            // EMP_ID is required here because each roster inner-joins the supervisor mapping on
            // @EMP_ID. QuerySumXQ uses that same join but does not check the key.
            if (!(dicParam.ContainsKey("EMP_ID") && !string.IsNullOrEmpty(dicParam["EMP_ID"])))
            {
                throw new DataAccessException("EMP_ID不能为空");
            }
            // One parser collects the whole statement and each call appends to it. The order of
            // the Sql calls is therefore the order of the SQL text, and moving a call moves its
            // clause, for example from an ON clause into a WHERE.
            SqlQueryParser o = new SqlQueryParser();
            // Outer shell plus the first branch, last month actual with order1 1. Roster a lists
            // each dealer with its big area name, reference name and area ORDER_NO. The inner
            // joins to the reference mapping tables drop dealers that have no reference
            // assignment. The outer select returns five columns, but ORDER_NO, dlr_id and order1
            // stay available to the final ORDER BY because the outer query is not DISTINCT.
            o.Sql("select type1, nvl(SORDER,0)SORDER,BIG_AREA_NAME,reference_name,DLR_SHORT_NAME \r\n                         from (select * from (select a.BIG_AREA_NAME,a.reference_name,a.DLR_SHORT_NAME,a.dlr_id,'上月实际' type1, 1 order1,b.SORDER,a.ORDER_NO from (SELECT P.BIG_AREA_NAME           BIG_AREA_NAME,\r\n                               r.reference_name reference_name,\r\n                               D.DLR_SHORT_NAME      DLR_SHORT_NAME,\r\n                               D.dlr_id       dlr_id,\r\n                               p.ORDER_NO\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id\r\n                           ");
            // Optional dealer filter. Its text lands right after the ON clause of the reference
            // join, before the supervisor join and the WHERE, so it has to read as a continuation
            // of that ON clause. The same call is repeated in every branch, because each branch
            // builds its own roster; leaving it out of one branch would give that measure a
            // different dealer set.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.DLR_ID", 600));
            }
            // Inner join to the supervisor mapping keeps only dealers linked to @EMP_ID; a dealer
            // mapped more than once to that employee would appear more than once in the roster.
            // The value comes from the dictionary passed to Query, not from text pasted into the
            // SQL.
            o.Sql("EMP_ID", "  inner join T_VE_CAP_SUPERVISOR_FOR_DLR S on s.dlr_id=d.dlr_id and s.emp_id=@EMP_ID  ", DbDataType.NChar);
            // This WHERE must follow every join in the roster. Together with the supervisor join
            // above, it is what narrows the dealer set, because aggregate b is not filtered by
            // EMP_ID or DLR_ID_LIST; the left join onto the roster limits the output.
            o.Sql("CAR_BRAND_CODE", "  WHERE d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // Closes roster a and opens aggregate b for last month. KPI summary rows are joined to
            // series, area and reference tables and summed per dealer short name. The ORDER BY
            // inside a and b does not decide the output order; only the closing ORDER BY of the
            // statement does. WHERE 1 = 1 lets each following condition start with AND.
            o.Sql(" \r\n                         order by p.ORDER_NO, r.reference_name, D.dlr_id)a\r\n                         left join\r\n                        (SELECT P.BIG_AREA_NAME BIG_AREA_NAME,\r\n                               R.REFERENCE_NAME reference_name,\r\n                               D.DLR_SHORT_NAME DLR_SHORT_NAME,\r\n                               nvl(SUM(S.KPIS_VALUE), 0) SORDER,\r\n                               P.ORDER_NO\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_VE_CAP_KPIS_DATE_SUM S\r\n                            ON D.dlr_id = S.dlr_id\r\n                         INNER JOIN T_MDM_VE_BASE_SERIES B ON B.BASE_SERIES_CODE = S.BASE_CAR_SERIES_CODE\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id\r\n                         WHERE 1 = 1 ");
            // Brand test on the dealer side of b, so only the brand's dealers contribute to the
            // sums.
            o.Sql("CAR_BRAND_CODE", "  AND d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // Keeps only summary rows whose series is enabled (IS_ENABLE = '1'). The subquery is
            // left open so a brand condition can be placed inside it before the closing
            // parenthesis on the following call.
            o.Sql("\r\n                         \r\n                           AND B.BASE_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE\r\n                                                       FROM T_MDM_VE_BASE_SERIES\r\n                                                      WHERE IS_ENABLE = '1' ");
            // Inside this subquery the alias d still refers to the outer dealer row, because the
            // series table in the subquery has no alias of its own. The test therefore acts as a
            // correlated condition on the outer dealer.
            o.Sql("CAR_BRAND_CODE", "  AND d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // Closes the series subquery and keeps only summary rows whose kpis_id is one of the
            // four listed ids. The orders-actual branch uses the same tables and the same id set,
            // so the two branches differ only in the month they cover.
            o.Sql("   )    and s.kpis_id in (20, 22, 34, 35) ");
            // The conditions are joined by AND, so this further brand test outside the subquery
            // keeps the same dealer rows as the test on the dealer side above.
            o.Sql("CAR_BRAND_CODE", "  AND d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // Month window from KPIS_DATE_BEFOR, given as yyyy-mm-dd. to_char keeps year and
            // month, appending '01' gives the first day, and last_day gives the end. For a value
            // on the 15th of a 30-day month, the window runs from day 1 to day 30 of that month.
            o.Sql("KPIS_DATE_BEFOR", " And S.KPIS_DATE >=\r\n                               to_date(to_char(to_date(@KPIS_DATE_BEFOR, 'yyyy-mm-dd'), 'yyyymm') || '01', \r\n                                       'yyyymmdd')\r\n                           AND S.KPIS_DATE <= last_day(to_date(@KPIS_DATE_BEFOR, 'yyyy-mm-dd'))  ", DbDataType.NChar);
            // Optional series filter, applied to b only, on B.BASE_SERIES_CODE. It narrows the
            // enabled-series set above rather than replacing it, because both conditions are
            // ANDed.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // The 600 is passed through unchanged to StringHelper, as in every other list
                // condition in this class.
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "B.BASE_SERIES_CODE", 600));
            }
            // Closes b, grouped by area order, area, reference and short name. b attaches to the
            // roster on DLR_SHORT_NAME alone, not on dlr_id. UNION ALL keeps every row, including
            // identical ones. The next branch, orders actual with order1 2, rebuilds the same
            // roster.
            o.Sql("   group by P.ORDER_NO, P.BIG_AREA_NAME, R.REFERENCE_NAME, D.DLR_SHORT_NAME\r\n                         order by P.ORDER_NO) b\r\n                         on a.DLR_SHORT_NAME=b.DLR_SHORT_NAME)\r\n                         union all\r\n                         select * from (select a.BIG_AREA_NAME,a.reference_name,a.DLR_SHORT_NAME,a.dlr_id,'订单实际' type1, 2 order1,b.SORDER,a.ORDER_NO from \r\n                        (SELECT P.BIG_AREA_NAME           BIG_AREA_NAME,\r\n                               r.reference_name reference_name,\r\n                               D.DLR_SHORT_NAME      DLR_SHORT_NAME,\r\n                               D.dlr_id       dlr_id,p.ORDER_NO\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id ");
            // Dealer filter for the orders roster, in the same position as in the first branch.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.DLR_ID", 600));
            }
            // Supervisor join for the orders roster; without it this measure would list every
            // brand dealer while the others list only the supervisor's dealers.
            o.Sql("EMP_ID", "  inner join T_VE_CAP_SUPERVISOR_FOR_DLR S on s.dlr_id=d.dlr_id and s.emp_id=@EMP_ID  ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  WHERE d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // Aggregate b for orders actual reads the same KPI summary table through the same
            // joins as the first branch. Only the date parameter changes, from KPIS_DATE_BEFOR to
            // KPIS_DATE.
            o.Sql("\r\n                         order by p.ORDER_NO, r.reference_name, D.dlr_id)a\r\n                         left join\r\n                        (SELECT P.BIG_AREA_NAME BIG_AREA_NAME,\r\n                               R.REFERENCE_NAME REFERENCE_NAME,\r\n                               D.DLR_SHORT_NAME DLR_SHORT_NAME,\r\n                               nvl(SUM(S.KPIS_VALUE), 0) SORDER,\r\n                               P.ORDER_NO\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_VE_CAP_KPIS_DATE_SUM S\r\n                            ON D.dlr_id = S.dlr_id\r\n                         INNER JOIN T_MDM_VE_BASE_SERIES B ON B.BASE_SERIES_CODE = S.BASE_CAR_SERIES_CODE\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id\r\n                         WHERE 1 = 1 ");
            o.Sql("CAR_BRAND_CODE", " AND   d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            o.Sql("    AND B.BASE_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE\r\n                                                       FROM T_MDM_VE_BASE_SERIES\r\n                                                      WHERE IS_ENABLE = '1'  ");
            // Here the brand test inside the series subquery names car_brand_code without an
            // alias. SQL resolves it against the subquery's own table if that table has such a
            // column, and otherwise against the outer rows.
            o.Sql("CAR_BRAND_CODE", " AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("    )   and s.kpis_id in (20, 22, 34, 35) ");
            // Calendar month of KPIS_DATE, built the same way as the last-month window (first day
            // from year and month plus '01', end from last_day) but driven by the other parameter.
            o.Sql("KPIS_DATE", " And S.KPIS_DATE >= To_Date(TO_CHAR(TO_DATE(@KPIS_DATE, 'yyyy-mm-dd'),'yyyymm' )||'01','YYYYMMDD') \r\n                           And S.KPIS_DATE <= LAST_DAY(To_Date(@KPIS_DATE, 'yyyy-mm-dd'))   ", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Optional series list for the orders aggregate, again on B.BASE_SERIES_CODE
                // because this b joins the series table.
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "B.BASE_SERIES_CODE", 600));
            }
            // Closes the orders branch and opens delivery target with order1 3, using the same
            // roster shape of dealer, area, reference and area ORDER_NO.
            o.Sql("  \r\n                         group by P.ORDER_NO, P.BIG_AREA_NAME, R.REFERENCE_NAME, D.DLR_SHORT_NAME\r\n                         order by P.ORDER_NO) b\r\n                         on a.DLR_SHORT_NAME=b.DLR_SHORT_NAME\r\n                        )\r\n                        union all\r\n                        select * from (select a.BIG_AREA_NAME,a.reference_name,a.DLR_SHORT_NAME,a.dlr_id,'交车目标' type1, 3 order1,b.SORDER,a.ORDER_NO from \r\n                        (SELECT P.BIG_AREA_NAME           BIG_AREA_NAME,\r\n                               r.reference_name reference_name,\r\n                               D.DLR_SHORT_NAME      DLR_SHORT_NAME,\r\n                               D.dlr_id       dlr_id,p.ORDER_NO\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id  ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.DLR_ID", 600));
            }
            o.Sql("EMP_ID", "  inner join T_VE_CAP_SUPERVISOR_FOR_DLR S on s.dlr_id=d.dlr_id and s.emp_id=@EMP_ID  ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  WHERE d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // For targets, b reads V_VE_CAP_NEWKPIS_CMT_PLAN, which already has area, reference
            // and short name columns, so no joins are needed. Unlike the first two branches, it is
            // not filtered by kpis_id.
            o.Sql("  \r\n                         order by p.ORDER_NO, r.reference_name, D.dlr_id)a\r\n                         left join\r\n                        (select BIG_AREA_NAME BIG_AREA_NAME,\r\n                               reference_name reference_name,\r\n                               DLR_SHORT_NAME DLR_SHORT_NAME,\r\n                               sum(KPIS_VALUE)SORDER,\r\n                               ORDER_NO\r\n                          from V_VE_CAP_NEWKPIS_CMT_PLAN   ");
            // Month match made by truncating both sides to the first of the month, so any
            // KPIS_DATE on day 1 through the last day of the @KPIS_DATE month compares equal. This
            // fragment also opens the WHERE that the following AND conditions extend.
            o.Sql("KPIS_DATE", " where trunc(KPIS_DATE, 'mm') =\r\n                               trunc(To_Date(@KPIS_DATE, 'yyyy-mm-dd'), 'mm')", DbDataType.NChar);
            // Brand test on the view's own car_brand_code; this subquery has no dealer alias to
            // refer to.
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            // Restricts to enabled series through the view's BASE_CAR_SERIES_CODE column instead
            // of a join to the series table.
            o.Sql("   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1'  ");
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("    ) ");
            // Optional series list, applied to BASE_CAR_SERIES_CODE because that is the view's
            // column name.
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Closes delivery target, grouped by area order, area, reference and short name and
            // matched on short name. Opens delivery actual with order1 4.
            o.Sql("   group by ORDER_NO, BIG_AREA_NAME, reference_name, DLR_SHORT_NAME\r\n                         order by ORDER_NO) b\r\n                         on a.DLR_SHORT_NAME=b.DLR_SHORT_NAME\r\n                        )\r\n                        union all\r\n                        select * from (select a.BIG_AREA_NAME,a.reference_name,a.DLR_SHORT_NAME,a.dlr_id,'交车实际' type1, 4 order1,b.SORDER,a.ORDER_NO from \r\n                        (SELECT P.BIG_AREA_NAME           BIG_AREA_NAME,\r\n                               r.reference_name reference_name,\r\n                               D.DLR_SHORT_NAME      DLR_SHORT_NAME,\r\n                               D.dlr_id       dlr_id,p.ORDER_NO\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.DLR_ID", 600));
            }
            o.Sql("EMP_ID", "  inner join T_VE_CAP_SUPERVISOR_FOR_DLR S on s.dlr_id=d.dlr_id and s.emp_id=@EMP_ID  ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  WHERE d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // Delivery actual sums V_VE_CAP_NEWKPIS_CONSIGNMENT for the month. The same view feeds
            // the two-month average branch at the end, so both measures draw on the same delivery
            // rows.
            o.Sql(" order by p.ORDER_NO, r.reference_name, D.dlr_id)a\r\n                         left join\r\n                        (select BIG_AREA_NAME BIG_AREA_NAME,\r\n                               reference_name reference_name,\r\n                               DLR_SHORT_NAME DLR_SHORT_NAME,\r\n                               sum(KPIS_VALUE)SORDER,\r\n                               ORDER_NO\r\n                          from V_VE_CAP_NEWKPIS_CONSIGNMENT ");
            // Same whole-month match as the target branch, again the opening WHERE for the
            // conditions that follow.
            o.Sql("KPIS_DATE", " where trunc(KPIS_DATE, 'mm') =\r\n                               trunc(To_Date(@KPIS_DATE, 'yyyy-mm-dd'), 'mm')", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1'  ");
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("    )");
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Closes delivery actual and opens pickup target with order1 5.
            o.Sql("   group by ORDER_NO, BIG_AREA_NAME, reference_name, DLR_SHORT_NAME\r\n                         order by ORDER_NO) b\r\n                         on a.DLR_SHORT_NAME=b.DLR_SHORT_NAME\r\n                        )\r\n                        union all\r\n                        select * from (select a.BIG_AREA_NAME,a.reference_name,a.DLR_SHORT_NAME,a.dlr_id,'提车目标' type1, 5 order1,b.SORDER,a.ORDER_NO from \r\n                        (SELECT P.BIG_AREA_NAME           BIG_AREA_NAME,\r\n                               r.reference_name reference_name,\r\n                               D.DLR_SHORT_NAME      DLR_SHORT_NAME,\r\n                               D.dlr_id       dlr_id,p.ORDER_NO\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.DLR_ID", 600));
            }
            o.Sql("EMP_ID", "  inner join T_VE_CAP_SUPERVISOR_FOR_DLR S on s.dlr_id=d.dlr_id and s.emp_id=@EMP_ID  ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  WHERE d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // Pickup target reads V_VE_CAP_NEWKPIS_LADINGPLAN with the same month, brand and
            // enabled-series filters as delivery target.
            o.Sql("   order by p.ORDER_NO, r.reference_name, D.dlr_id)a\r\n                         left join\r\n                        (select BIG_AREA_NAME BIG_AREA_NAME,\r\n                               reference_name reference_name,\r\n                               DLR_SHORT_NAME DLR_SHORT_NAME,\r\n                               sum(KPIS_VALUE)SORDER,\r\n                               ORDER_NO\r\n                          from V_VE_CAP_NEWKPIS_LADINGPLAN ");
            o.Sql("KPIS_DATE", " where trunc(KPIS_DATE, 'mm') =\r\n                               trunc(To_Date(@KPIS_DATE, 'yyyy-mm-dd'), 'mm')", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1'  ");
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("    )");
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Closes pickup target and opens pickup actual with order1 6.
            o.Sql("     group by ORDER_NO, BIG_AREA_NAME, reference_name, DLR_SHORT_NAME\r\n                         order by ORDER_NO) b\r\n                         on a.DLR_SHORT_NAME=b.DLR_SHORT_NAME\r\n                        )\r\n                        union all\r\n                        select * from (select a.BIG_AREA_NAME,a.reference_name,a.DLR_SHORT_NAME,a.dlr_id,'提车实际' type1, 6 order1,b.SORDER,a.ORDER_NO from \r\n                        (SELECT P.BIG_AREA_NAME           BIG_AREA_NAME,\r\n                               r.reference_name reference_name,\r\n                               D.DLR_SHORT_NAME      DLR_SHORT_NAME,\r\n                               D.dlr_id       dlr_id,p.ORDER_NO\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.DLR_ID", 600));
            }
            o.Sql("EMP_ID", "  inner join T_VE_CAP_SUPERVISOR_FOR_DLR S on s.dlr_id=d.dlr_id and s.emp_id=@EMP_ID  ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  WHERE d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // Pickup actual reads V_VE_CAP_NEWKPIS_LADING with the same filter pattern as the
            // other view-based branches.
            o.Sql("   order by p.ORDER_NO, r.reference_name, D.dlr_id)a\r\n                         left join\r\n                        (select BIG_AREA_NAME BIG_AREA_NAME,\r\n                               reference_name reference_name,\r\n                               DLR_SHORT_NAME DLR_SHORT_NAME,\r\n                               sum(KPIS_VALUE)SORDER,\r\n                               ORDER_NO\r\n                          from V_VE_CAP_NEWKPIS_LADING ");
            o.Sql("KPIS_DATE", " where trunc(KPIS_DATE, 'mm') =\r\n                               trunc(To_Date(@KPIS_DATE, 'yyyy-mm-dd'), 'mm')", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1'  ");
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("    ) ");
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Closes pickup actual and opens actual inventory with order1 7.
            o.Sql("    group by ORDER_NO, BIG_AREA_NAME, reference_name, DLR_SHORT_NAME\r\n                         order by ORDER_NO) b\r\n                         on a.DLR_SHORT_NAME=b.DLR_SHORT_NAME\r\n                        )\r\n                        union all\r\n                        select * from (select a.BIG_AREA_NAME,a.reference_name,a.DLR_SHORT_NAME,a.dlr_id,'实际库存' type1, 7 order1,b.SORDER,a.ORDER_NO from \r\n                        (SELECT P.BIG_AREA_NAME           BIG_AREA_NAME,\r\n                               r.reference_name reference_name,\r\n                               D.DLR_SHORT_NAME      DLR_SHORT_NAME,\r\n                               D.dlr_id       dlr_id,p.ORDER_NO\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.DLR_ID", 600));
            }
            o.Sql("EMP_ID", "  inner join T_VE_CAP_SUPERVISOR_FOR_DLR S on s.dlr_id=d.dlr_id and s.emp_id=@EMP_ID  ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  WHERE d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // Inventory reads V_VE_CAP_NEWKPIS_STORAGE and still sums per dealer, but the date
            // filter below makes it a one-day snapshot instead of a month total.
            o.Sql("    order by p.ORDER_NO, r.reference_name, D.dlr_id)a\r\n                         left join\r\n                        (select BIG_AREA_NAME BIG_AREA_NAME,\r\n                               reference_name reference_name,\r\n                               DLR_SHORT_NAME DLR_SHORT_NAME,\r\n                               sum(KPIS_VALUE)SORDER,\r\n                               ORDER_NO\r\n                          from V_VE_CAP_NEWKPIS_STORAGE ");
            // Only rows dated on the last day of the @KPIS_DATE month count. For a value on the
            // 10th of a 31-day month, rows of day 31 are summed and days 1 to 30 are ignored.
            // trunc with 'dd' on both sides drops any time of day before comparing.
            o.Sql("KPIS_DATE", " where trunc(KPIS_DATE, 'dd') =\r\n                               trunc(LAST_DAY(To_Date(@KPIS_DATE, 'yyyy-mm-dd')), 'dd')", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1'  ");
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("    ) ");
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Closes inventory and opens the last branch, the two-month average delivery with
            // order1 8, with the same roster.
            o.Sql("     group by ORDER_NO, BIG_AREA_NAME, reference_name, DLR_SHORT_NAME\r\n                         order by ORDER_NO) b\r\n                         on a.DLR_SHORT_NAME=b.DLR_SHORT_NAME\r\n                        )\r\n                        union all\r\n                        select * from (select a.BIG_AREA_NAME,a.reference_name,a.DLR_SHORT_NAME,a.dlr_id,'前两月平均交车' type1, 8 order1,b.SORDER,a.ORDER_NO from \r\n                        (SELECT P.BIG_AREA_NAME           BIG_AREA_NAME,\r\n                               r.reference_name reference_name,\r\n                               D.DLR_SHORT_NAME      DLR_SHORT_NAME,\r\n                               D.dlr_id       dlr_id,p.ORDER_NO\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.DLR_ID", 600));
            }
            o.Sql("EMP_ID", "  inner join T_VE_CAP_SUPERVISOR_FOR_DLR S on s.dlr_id=d.dlr_id and s.emp_id=@EMP_ID  ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  WHERE d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // Sums delivery actual over a window and divides by a fixed 2; the divisor does not
            // depend on how many months the window spans. With 40 delivered in the first month and
            // 60 in the second, SORDER is 100 / 2 = 50.
            o.Sql(" order by p.ORDER_NO, r.reference_name, D.dlr_id)a\r\n                         left join\r\n                        (select BIG_AREA_NAME BIG_AREA_NAME,\r\n                               reference_name reference_name,\r\n                               DLR_SHORT_NAME DLR_SHORT_NAME,\r\n                               sum(KPIS_VALUE) / 2 SORDER,\r\n                               ORDER_NO\r\n                          from V_VE_CAP_NEWKPIS_CONSIGNMENT ");
            // Window from the month of KPIS_DATE_BEFOR through the month of KPIS_DATE, both ends
            // included, compared at month precision. Although keyed on KPIS_DATE_BEFOR, the
            // fragment also uses @KPIS_DATE, so both placeholders need values when it is part of
            // the statement.
            o.Sql("KPIS_DATE_BEFOR", "  WHERE TRUNC(KPIS_DATE, 'MM') >=\r\n                               TRUNC(TO_DATE(@KPIS_DATE_BEFOR, 'YYYY-MM-DD'), 'MM') \r\n                           AND TRUNC(KPIS_DATE, 'MM') <=\r\n                               TRUNC(TO_DATE(@KPIS_DATE, 'YYYY-MM-DD'), 'MM') ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1'  ");
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("    ) ");
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Closes the last branch and the outer FROM. It sorts by area ORDER_NO, reference
            // name, dlr_id and finally order1, so each dealer's eight measures come out together
            // in the fixed 1 to 8 sequence.
            o.Sql("    group by ORDER_NO, BIG_AREA_NAME, reference_name, DLR_SHORT_NAME\r\n                         order by ORDER_NO) b\r\n                         on a.DLR_SHORT_NAME=b.DLR_SHORT_NAME\r\n                        )\r\n                        ) order by ORDER_NO,reference_name,dlr_id,order1\r\n                        ");
            // Runs the assembled SQL with dicParam supplying the values for @EMP_ID,
            // @CAR_BRAND_CODE, @KPIS_DATE and @KPIS_DATE_BEFOR.
            return o.Query(dicParam);
        }

        /// <summary>
        /// Returns the nationwide total for each of the eight measures, with '全国' (nationwide) in
        /// place of area, reference and dealer names. There is no roster and no per-group join:
        /// each branch is a single aggregate, and no parameter is checked. EMP_ID and DLR_ID_LIST
        /// are never read, so the totals cover all dealers of the brand.
        /// </summary>
        public DataTable QueryAllQG(IDictionary<string, string> dicParam)
        {
            SqlQueryParser o = new SqlQueryParser();
            // Outer select plus the first branch, last month actual. The first two branches still
            // join the dealer, area and reference tables, so only KPI rows of dealers with an area
            // and a reference mapping are counted. The outer nvl maps a NULL sum to 0.
            o.Sql(" SELECT TYPE1, NVL(SORDER,0) SORDER, BIG_AREA_NAME,'全国' REFERENCE_NAME,'全国' DLR_SHORT_NAME FROM (\r\n                        SELECT '全国' BIG_AREA_NAME,\r\n                               '上月实际' TYPE1,\r\n                               NVL(SUM(S.KPIS_VALUE), 0) SORDER\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_VE_CAP_KPIS_DATE_SUM S ON D.DLR_ID = S.DLR_ID\r\n                         INNER JOIN T_MDM_VE_BASE_SERIES B ON B.BASE_SERIES_CODE = S.BASE_CAR_SERIES_CODE\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.BIG_AREA_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I ON I.DLR_ID = D.DLR_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON I.REFERENCE_ID =R.REFERENCE_ID\r\n                         WHERE 1 = 1 ");
            // Brand test on the dealer side, after WHERE 1 = 1 so it can start with AND.
            o.Sql("CAR_BRAND_CODE", "  AND D.CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("   AND B.BASE_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE\r\n                                                       FROM T_MDM_VE_BASE_SERIES\r\n                                                      WHERE IS_ENABLE = '1' ");
            // The closing parenthesis of the enabled-series subquery sits inside this keyed
            // fragment, so the statement's bracket balance depends on this call staying as
            // written.
            o.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE ) ", DbDataType.NChar);
            // The kpis_id restriction and the last-month window both live in this one fragment
            // keyed on KPIS_DATE_BEFOR. The window is built as in the per-dealer query: first day
            // from year and month plus '01', end from last_day.
            o.Sql("KPIS_DATE_BEFOR", "   AND S.KPIS_ID IN (20, 22, 34, 35)\r\n                           AND S.KPIS_DATE >=\r\n                               TO_DATE(TO_CHAR(TO_DATE(@KPIS_DATE_BEFOR, 'YYYY-MM-DD'), 'YYYYMM') || '01', \r\n                                       'YYYYMMDD')\r\n                           AND S.KPIS_DATE <= LAST_DAY(TO_DATE(@KPIS_DATE_BEFOR, 'YYYY-MM-DD'))   ", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Filters on BASE_CAR_SERIES_CODE. The join equates that column with
                // B.BASE_SERIES_CODE, so filtering either one keeps the same rows.
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Orders actual uses the same tables, joins and id set as the first branch, with the
            // month taken from KPIS_DATE instead.
            o.Sql("  UNION ALL\r\n                        SELECT '全国' BIG_AREA_NAME,\r\n                               '订单实际' TYPE1,\r\n                               NVL(SUM(S.KPIS_VALUE), 0) SORDER\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_VE_CAP_KPIS_DATE_SUM S ON D.DLR_ID = S.DLR_ID\r\n                         INNER JOIN T_MDM_VE_BASE_SERIES B ON B.BASE_SERIES_CODE = S.BASE_CAR_SERIES_CODE\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.BIG_AREA_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I ON I.DLR_ID = D.DLR_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON I.REFERENCE_ID =R.REFERENCE_ID\r\n                         WHERE 1 = 1 ");
            o.Sql("CAR_BRAND_CODE", " AND D.CAR_BRAND_CODE=@CAR_BRAND_CODE  ", DbDataType.NChar);
            o.Sql("     AND B.BASE_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE\r\n                                                       FROM T_MDM_VE_BASE_SERIES\r\n                                                      WHERE IS_ENABLE = '1'  ");
            o.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NChar);
            // In this branch, the closing parenthesis of the series subquery travels in the
            // KPIS_DATE fragment, together with the kpis_id list and the month window.
            o.Sql("KPIS_DATE", "   )\r\n                           AND S.KPIS_ID IN (20, 22, 34, 35)\r\n                           AND S.KPIS_DATE >= TO_DATE(TO_CHAR(TO_DATE(@KPIS_DATE, 'YYYY-MM-DD'),'YYYYMM')||'01' ,  \r\n                           'YYYYMMDD')\r\n                           AND S.KPIS_DATE <= LAST_DAY(TO_DATE(@KPIS_DATE, 'YYYY-MM-DD'))   ", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Delivery target is a plain SUM over the plan view. With no GROUP BY, each branch
            // yields exactly one row even when nothing matches, so the result always has eight
            // rows. This column has no alias, but UNION ALL takes column names from the first
            // branch, so the outer select still reads it as SORDER.
            o.Sql("    UNION ALL\r\n                        SELECT '全国' BIG_AREA_NAME, '交车目标' TYPE1, SUM(KPIS_VALUE)\r\n                          FROM V_VE_CAP_NEWKPIS_CMT_PLAN ");
            // Whole-month match at month precision. This fragment provides the WHERE that the
            // brand condition after it extends.
            o.Sql("KPIS_DATE", "   WHERE TRUNC(KPIS_DATE, 'MM') =\r\n                               TRUNC(TO_DATE(@KPIS_DATE, 'YYYY-MM-DD'), 'MM')   ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "   AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("   AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1' ");
            // Brand test inside the enabled-series subquery; the fragment also closes that
            // subquery.
            o.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE    ) ", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Delivery actual from the consignment view for the same month, under the same brand
            // and series filters.
            o.Sql("   UNION ALL\r\n                        SELECT '全国' BIG_AREA_NAME, '交车实际' TYPE1, SUM(KPIS_VALUE)\r\n                          FROM V_VE_CAP_NEWKPIS_CONSIGNMENT ");
            o.Sql("KPIS_DATE", " WHERE TRUNC(KPIS_DATE, 'MM') =\r\n                               TRUNC(TO_DATE(@KPIS_DATE, 'YYYY-MM-DD'), 'MM') ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "   AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("    AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1' ");
            o.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ) ", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Pickup target from the pickup plan view for the month of @KPIS_DATE.
            o.Sql("  UNION ALL\r\n                        SELECT '全国' BIG_AREA_NAME, '提车目标' TYPE1, SUM(KPIS_VALUE)\r\n                          FROM V_VE_CAP_NEWKPIS_LADINGPLAN ");
            o.Sql("KPIS_DATE", " WHERE TRUNC(KPIS_DATE, 'MM') =\r\n                               TRUNC(TO_DATE(@KPIS_DATE, 'YYYY-MM-DD'), 'MM') ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "   AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ", DbDataType.NChar);
            o.Sql("    \r\n                           AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1' ");
            o.Sql("CAR_BRAND_CODE", "AND CAR_BRAND_CODE=@CAR_BRAND_CODE  )", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Pickup actual from the pickup view for the month of @KPIS_DATE.
            o.Sql("  UNION ALL\r\n                        SELECT '全国' BIG_AREA_NAME, '提车实际' TYPE1, SUM(KPIS_VALUE)\r\n                          FROM V_VE_CAP_NEWKPIS_LADING ");
            o.Sql("KPIS_DATE", " WHERE TRUNC(KPIS_DATE, 'MM') =\r\n                               TRUNC(TO_DATE(@KPIS_DATE, 'YYYY-MM-DD'), 'MM') ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ", DbDataType.NChar);
            o.Sql(" \r\n                           AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1' ");
            o.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE  )    ", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Actual inventory from the storage view; like the other view branches it has no
            // kpis_id filter.
            o.Sql("      UNION ALL\r\n                        SELECT '全国' BIG_AREA_NAME, '实际库存' TYPE1, SUM(KPIS_VALUE)\r\n                          FROM V_VE_CAP_NEWKPIS_STORAGE ");
            // Snapshot on the last day of the @KPIS_DATE month, as in the per-dealer query; the
            // extra parentheses around to_date do not change the value.
            o.Sql("KPIS_DATE", "  WHERE TRUNC(KPIS_DATE, 'DD') =\r\n                               TRUNC(last_day((to_date(@KPIS_DATE, 'YYYY-MM-DD'))), 'DD')   ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ", DbDataType.NChar);
            o.Sql("  AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1' ");
            o.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ) ", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Two-month average delivery: the window runs from the month of KPIS_DATE_BEFOR
            // through the month of KPIS_DATE, and the sum is halved. The alias on this branch is
            // not used; the union names the column SORDER after the first branch.
            o.Sql("    UNION ALL\r\n                        SELECT '全国' BIG_AREA_NAME, '前两月平均交车' TYPE1,SUM(KPIS_VALUE) / 2 平均数据\r\n                          FROM V_VE_CAP_NEWKPIS_CONSIGNMENT ");
            // The window fragment is keyed on KPIS_DATE_BEFOR but also reads @KPIS_DATE.
            o.Sql("KPIS_DATE_BEFOR", "  WHERE TRUNC(KPIS_DATE, 'MM') >=\r\n                               TRUNC(TO_DATE(@KPIS_DATE_BEFOR, 'YYYY-MM-DD'), 'MM') \r\n                           AND TRUNC(KPIS_DATE, 'MM') <=\r\n                               TRUNC(TO_DATE(@KPIS_DATE, 'YYYY-MM-DD'), 'MM') ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "   AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ", DbDataType.NChar);
            o.Sql("    AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1'  ");
            o.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE )", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Closes the outer FROM. No ORDER BY is added, so the order of the eight rows is left
            // to the database.
            o.Sql(" ) ");
            return o.Query(dicParam);
        }

        /// <summary>
        /// Returns one row per big area and measure for the brand, with the area name repeated in
        /// REFERENCE_NAME and DLR_SHORT_NAME to match the shared column layout. EMP_ID and
        /// DLR_ID_LIST are not used, so every area with a brand dealer that has a reference mapping
        /// is listed. Each branch left-joins a distinct area list A to per-area sums B on
        /// BIG_AREA_NAME.
        /// </summary>
        public DataTable QueryBigArea(IDictionary<string, string> dicParam)
        {
            SqlQueryParser o = new SqlQueryParser();
            // Roster A uses DISTINCT to fold the dealers of an area into one row per area name and
            // ORDER_NO. The first branch is last month actual with ORDER1 1.
            o.Sql("SELECT TYPE1,NVL(SORDER,0) SORDER, BIG_AREA_NAME, BIG_AREA_NAME REFERENCE_NAME,BIG_AREA_NAME DLR_SHORT_NAME   FROM \r\n                        (SELECT * FROM(SELECT A.BIG_AREA_NAME, TYPE1, SORDER,A.ORDER_NO,ORDER1 FROM \r\n                        (SELECT DISTINCT (P.BIG_AREA_NAME) BIG_AREA_NAME,'上月实际' TYPE1, P.ORDER_NO,1 ORDER1\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.BIG_AREA_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I ON I.DLR_ID = D.DLR_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON I.REFERENCE_ID =R.REFERENCE_ID ");
            // Only the first two rosters bring in the brand through a WHERE; later rosters append
            // it with AND.
            o.Sql("CAR_BRAND_CODE", "  WHERE D.CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NChar);
            // B sums the KPI summary per area, through the same dealer, series, area and reference
            // joins used in the per-dealer query.
            o.Sql(" \r\n                         ORDER BY P.ORDER_NO) A\r\n                         LEFT JOIN\r\n                         (SELECT P.BIG_AREA_NAME BIG_AREA_NAME,NVL(SUM(S.KPIS_VALUE), 0) SORDER, P.ORDER_NO\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_VE_CAP_KPIS_DATE_SUM S\r\n                            ON D.DLR_ID = S.DLR_ID\r\n                         INNER JOIN T_MDM_VE_BASE_SERIES B ON B.BASE_SERIES_CODE = S.BASE_CAR_SERIES_CODE\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.BIG_AREA_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I ON I.DLR_ID = D.DLR_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON I.REFERENCE_ID =R.REFERENCE_ID\r\n                         WHERE 1 = 1 ");
            o.Sql("CAR_BRAND_CODE", "  AND D.CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("\r\n                        \r\n                           AND B.BASE_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE\r\n                                                       FROM T_MDM_VE_BASE_SERIES\r\n                                                      WHERE IS_ENABLE = '1' ");
            o.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NChar);
            // Same four kpis_id values as the dealer and national queries.
            o.Sql("    )  AND S.KPIS_ID IN (20, 22, 34, 35) ");
            // Month of KPIS_DATE_BEFOR, from its first day to last_day.
            o.Sql("KPIS_DATE_BEFOR", "  \r\n                           AND S.KPIS_DATE >=\r\n                               TO_DATE(TO_CHAR(TO_DATE(@KPIS_DATE_BEFOR, 'YYYY-MM-DD'), 'YYYYMM') || '01',  \r\n                                       'YYYYMMDD')\r\n                           AND S.KPIS_DATE <= LAST_DAY(TO_DATE(@KPIS_DATE_BEFOR, 'YYYY-MM-DD'))   ", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                // Optional series list on B.BASE_SERIES_CODE, since this B joins the series table.
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "B.BASE_SERIES_CODE", 600));
            }
            // Groups B by area name and ORDER_NO and joins it to A on BIG_AREA_NAME. An area with
            // no KPI rows keeps a NULL SORDER, which the outer nvl turns into 0. Then opens orders
            // actual with ORDER1 2.
            o.Sql("  GROUP BY P.BIG_AREA_NAME, P.ORDER_NO\r\n                         ORDER BY P.ORDER_NO\r\n                        ) B ON A.BIG_AREA_NAME=B.BIG_AREA_NAME\r\n                        ORDER BY A.ORDER_NO)\r\n                        UNION ALL\r\n                        SELECT * FROM(SELECT A.BIG_AREA_NAME, TYPE1,SORDER,A.ORDER_NO,ORDER1 FROM \r\n                       (SELECT DISTINCT (P.BIG_AREA_NAME) BIG_AREA_NAME,  '订单实际' TYPE1,P.ORDER_NO,2 ORDER1\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.BIG_AREA_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I ON I.DLR_ID = D.DLR_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON I.REFERENCE_ID =R.REFERENCE_ID ");
            o.Sql("CAR_BRAND_CODE", " WHERE   D.CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("  ORDER BY P.ORDER_NO) A\r\n                         LEFT JOIN\r\n                         (SELECT P.BIG_AREA_NAME BIG_AREA_NAME,NVL(SUM(S.KPIS_VALUE), 0) SORDER, P.ORDER_NO\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_VE_CAP_KPIS_DATE_SUM S\r\n                            ON D.DLR_ID = S.DLR_ID\r\n                         INNER JOIN T_MDM_VE_BASE_SERIES B ON B.BASE_SERIES_CODE = S.BASE_CAR_SERIES_CODE\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.BIG_AREA_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I ON I.DLR_ID = D.DLR_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON I.REFERENCE_ID =R.REFERENCE_ID\r\n                         WHERE 1 = 1 ");
            o.Sql("CAR_BRAND_CODE", "  AND D.CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql(" AND B.BASE_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE\r\n                                                       FROM T_MDM_VE_BASE_SERIES\r\n                                                      WHERE IS_ENABLE = '1' ");
            o.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("  )  AND S.KPIS_ID IN (20, 22, 34, 35) ");
            // Orders take the month of KPIS_DATE with the same first-day to last_day range.
            o.Sql("KPIS_DATE", "    AND S.KPIS_DATE >= TO_DATE(TO_CHAR(TO_DATE(@KPIS_DATE, 'YYYY-MM-DD'),'YYYYMM')||'01' , \r\n                           'YYYYMMDD')\r\n                           AND S.KPIS_DATE <= LAST_DAY(TO_DATE(@KPIS_DATE, 'YYYY-MM-DD'))    ", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "B.BASE_SERIES_CODE", 600));
            }
            // Opens delivery target with ORDER1 3, using the same DISTINCT area roster.
            o.Sql("  GROUP BY P.BIG_AREA_NAME, P.ORDER_NO\r\n                         ORDER BY P.ORDER_NO\r\n                        ) B ON A.BIG_AREA_NAME=B.BIG_AREA_NAME\r\n                        ORDER BY A.ORDER_NO)\r\n                        UNION ALL\r\n                        SELECT * FROM(SELECT A.BIG_AREA_NAME, TYPE1,SORDER,A.ORDER_NO,ORDER1 FROM (SELECT DISTINCT (P.BIG_AREA_NAME) BIG_AREA_NAME,  '交车目标' TYPE1,P.ORDER_NO,3 ORDER1\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.BIG_AREA_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I ON I.DLR_ID = D.DLR_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON I.REFERENCE_ID =R.REFERENCE_ID ");
            // This roster has no WHERE, so the leading AND continues the ON clause of the
            // reference join. With an inner join, that removes the same rows a WHERE filter would.
            o.Sql("CAR_BRAND_CODE", "  AND D.CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NChar);
            // B groups the plan view per area; the view's own BIG_AREA_NAME is what matches A.
            o.Sql("  ORDER BY P.ORDER_NO) A\r\n                         LEFT JOIN\r\n                         (SELECT BIG_AREA_NAME BIG_AREA_NAME,SUM(KPIS_VALUE) SORDER, ORDER_NO\r\n                          FROM V_VE_CAP_NEWKPIS_CMT_PLAN ");
            // Whole-month match for the target, opening the WHERE of this aggregate.
            o.Sql("KPIS_DATE", "   WHERE TRUNC(KPIS_DATE, 'MM') =\r\n                               TRUNC(TO_DATE(@KPIS_DATE, 'YYYY-MM-DD'), 'MM')  ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "   AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("   AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1' ");
            o.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE    ) ", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Opens delivery actual with ORDER1 4; the brand again joins the reference join's ON
            // clause.
            o.Sql("  GROUP BY BIG_AREA_NAME, ORDER_NO\r\n                         ORDER BY ORDER_NO\r\n                        ) B ON A.BIG_AREA_NAME=B.BIG_AREA_NAME\r\n                        ORDER BY A.ORDER_NO)\r\n                        UNION ALL\r\n                        SELECT * FROM(SELECT A.BIG_AREA_NAME, TYPE1,SORDER,A.ORDER_NO,ORDER1 FROM\r\n                        (SELECT DISTINCT (P.BIG_AREA_NAME) BIG_AREA_NAME,  '交车实际' TYPE1,P.ORDER_NO,4 ORDER1\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.BIG_AREA_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I ON I.DLR_ID = D.DLR_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON I.REFERENCE_ID =R.REFERENCE_ID ");
            o.Sql("CAR_BRAND_CODE", "   AND D.CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NChar);
            // Consignment view summed per area for the month.
            o.Sql(" ORDER BY P.ORDER_NO) A\r\n                         LEFT JOIN\r\n                         (SELECT BIG_AREA_NAME BIG_AREA_NAME,SUM(KPIS_VALUE) SORDER, ORDER_NO\r\n                          FROM V_VE_CAP_NEWKPIS_CONSIGNMENT ");
            o.Sql("KPIS_DATE", " WHERE TRUNC(KPIS_DATE, 'MM') =\r\n                               TRUNC(TO_DATE(@KPIS_DATE, 'YYYY-MM-DD'), 'MM') ", DbDataType.NChar);
            o.Sql("    AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1' ");
            o.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ) ", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Opens pickup target with ORDER1 5.
            o.Sql("   GROUP BY BIG_AREA_NAME, ORDER_NO\r\n                         ORDER BY ORDER_NO\r\n                        ) B ON A.BIG_AREA_NAME=B.BIG_AREA_NAME\r\n                        ORDER BY A.ORDER_NO)\r\n                        UNION ALL\r\n                        SELECT * FROM(SELECT A.BIG_AREA_NAME, TYPE1,SORDER,A.ORDER_NO,ORDER1 FROM \r\n                        (SELECT DISTINCT (P.BIG_AREA_NAME) BIG_AREA_NAME,  '提车目标' TYPE1,P.ORDER_NO,5 ORDER1\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.BIG_AREA_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I ON I.DLR_ID = D.DLR_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON I.REFERENCE_ID =R.REFERENCE_ID ");
            o.Sql("CAR_BRAND_CODE", "   AND D.CAR_BRAND_CODE=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // Pickup plan view summed per area, filtered to the month and to enabled series of the
            // brand.
            o.Sql(" ORDER BY P.ORDER_NO) A\r\n                         LEFT JOIN\r\n                         (SELECT BIG_AREA_NAME BIG_AREA_NAME,SUM(KPIS_VALUE) SORDER, ORDER_NO\r\n                          FROM V_VE_CAP_NEWKPIS_LADINGPLAN ");
            o.Sql("KPIS_DATE", " WHERE TRUNC(KPIS_DATE, 'MM') =\r\n                               TRUNC(TO_DATE(@KPIS_DATE, 'YYYY-MM-DD'), 'MM') ", DbDataType.NChar);
            o.Sql("    \r\n                           AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1' ");
            o.Sql("CAR_BRAND_CODE", "AND CAR_BRAND_CODE=@CAR_BRAND_CODE  )", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Opens pickup actual with ORDER1 6.
            o.Sql("   GROUP BY BIG_AREA_NAME, ORDER_NO\r\n                         ORDER BY ORDER_NO\r\n                        ) B ON A.BIG_AREA_NAME=B.BIG_AREA_NAME\r\n                        ORDER BY A.ORDER_NO)\r\n                        UNION ALL\r\n                        SELECT * FROM(SELECT A.BIG_AREA_NAME, TYPE1,SORDER,A.ORDER_NO,ORDER1 FROM \r\n                       (SELECT DISTINCT (P.BIG_AREA_NAME) BIG_AREA_NAME,  '提车实际' TYPE1,P.ORDER_NO,6 ORDER1\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.BIG_AREA_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I ON I.DLR_ID = D.DLR_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON I.REFERENCE_ID =R.REFERENCE_ID ");
            o.Sql("CAR_BRAND_CODE", "  AND D.CAR_BRAND_CODE=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // Pickup view summed per area.
            o.Sql("  ORDER BY P.ORDER_NO) A\r\n                         LEFT JOIN\r\n                         (SELECT BIG_AREA_NAME BIG_AREA_NAME,SUM(KPIS_VALUE) SORDER, ORDER_NO\r\n                          FROM V_VE_CAP_NEWKPIS_LADING ");
            o.Sql("KPIS_DATE", " WHERE TRUNC(KPIS_DATE, 'MM') =\r\n                               TRUNC(TO_DATE(@KPIS_DATE, 'YYYY-MM-DD'), 'MM') ", DbDataType.NChar);
            o.Sql(" \r\n                           AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1' ");
            o.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE  )    ", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Opens actual inventory with ORDER1 7.
            o.Sql("  GROUP BY BIG_AREA_NAME, ORDER_NO\r\n                         ORDER BY ORDER_NO\r\n                        ) B ON A.BIG_AREA_NAME=B.BIG_AREA_NAME\r\n                        ORDER BY A.ORDER_NO)\r\n                        UNION ALL\r\n                        SELECT * FROM(SELECT A.BIG_AREA_NAME, TYPE1,SORDER,A.ORDER_NO,ORDER1 FROM \r\n                       (SELECT DISTINCT (P.BIG_AREA_NAME) BIG_AREA_NAME,  '实际库存' TYPE1,P.ORDER_NO,7 ORDER1\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.BIG_AREA_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I ON I.DLR_ID = D.DLR_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON I.REFERENCE_ID =R.REFERENCE_ID ");
            o.Sql("CAR_BRAND_CODE", " AND D.CAR_BRAND_CODE=@CAR_BRAND_CODE  ", DbDataType.NChar);
            o.Sql("  ORDER BY P.ORDER_NO) A\r\n                         LEFT JOIN\r\n                         (SELECT BIG_AREA_NAME BIG_AREA_NAME,SUM(KPIS_VALUE)SORDER, ORDER_NO\r\n                          FROM V_VE_CAP_NEWKPIS_STORAGE ");
            // Last-day snapshot of the @KPIS_DATE month, as in the other methods, rather than a
            // month total.
            o.Sql("KPIS_DATE", "  WHERE TRUNC(KPIS_DATE, 'DD') =\r\n                               TRUNC(last_day((to_date(@KPIS_DATE, 'YYYY-MM-DD'))), 'DD')   ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ", DbDataType.NChar);
            o.Sql("  AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1' ");
            o.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ) ", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Opens the two-month average delivery with ORDER1 8.
            o.Sql("  GROUP BY BIG_AREA_NAME, ORDER_NO\r\n                         ORDER BY ORDER_NO\r\n                        ) B ON A.BIG_AREA_NAME=B.BIG_AREA_NAME\r\n                        ORDER BY A.ORDER_NO)\r\n                        UNION ALL\r\n                        SELECT * FROM(SELECT A.BIG_AREA_NAME, TYPE1,SORDER,A.ORDER_NO,ORDER1 FROM \r\n                       (SELECT DISTINCT (P.BIG_AREA_NAME) BIG_AREA_NAME,  '前两月平均交车' TYPE1,P.ORDER_NO,8 ORDER1\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.BIG_AREA_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERDLR_INFO I ON I.DLR_ID = D.DLR_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON I.REFERENCE_ID =R.REFERENCE_ID ");
            o.Sql("CAR_BRAND_CODE", "   AND D.CAR_BRAND_CODE=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // Halves the consignment sum per area, with the same fixed divisor of 2 as the dealer
            // and national branches.
            o.Sql("  ORDER BY P.ORDER_NO) A\r\n                         LEFT JOIN\r\n                         (SELECT BIG_AREA_NAME BIG_AREA_NAME,SUM(KPIS_VALUE) / 2 SORDER, ORDER_NO\r\n                          FROM V_VE_CAP_NEWKPIS_CONSIGNMENT ");
            // Window from the month of KPIS_DATE_BEFOR through the month of KPIS_DATE, both
            // included.
            o.Sql("KPIS_DATE_BEFOR", "  WHERE TRUNC(KPIS_DATE, 'MM') >=\r\n                               TRUNC(TO_DATE(@KPIS_DATE_BEFOR, 'YYYY-MM-DD'), 'MM') \r\n                           AND TRUNC(KPIS_DATE, 'MM') <=\r\n                               TRUNC(TO_DATE(@KPIS_DATE, 'YYYY-MM-DD'), 'MM') ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "   AND CAR_BRAND_CODE=@CAR_BRAND_CODE  ", DbDataType.NChar);
            o.Sql("    AND BASE_CAR_SERIES_CODE IN (SELECT DISTINCT BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1'  ");
            o.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE )", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // The final ORDER BY uses area ORDER_NO then ORDER1, so each area's eight measures
            // stay together in 1 to 8 order.
            o.Sql(" \r\n                         GROUP BY BIG_AREA_NAME, ORDER_NO\r\n                         ORDER BY ORDER_NO\r\n                        ) B ON A.BIG_AREA_NAME=B.BIG_AREA_NAME\r\n                        ORDER BY A.ORDER_NO)\r\n                        )ORDER BY ORDER_NO,ORDER1\r\n                        ");
            return o.Query(dicParam);
        }

        /// <summary>
        /// Returns one subtotal row per reference and measure for the supervisor's dealers,
        /// labelled '小区合计' (sub-area total) in DLR_SHORT_NAME. Rosters use the same EMP_ID,
        /// DLR_ID_LIST and brand filters as GetDLR_Dable, but with DISTINCT, so each reference
        /// appears once per big area. The aggregates b are grouped and joined by REFERENCE_NAME. No
        /// key is checked before use.
        /// </summary>
        public DataTable QuerySumXQ(IDictionary<string, string> dicParam)
        {
            SqlQueryParser o = new SqlQueryParser();
            // First branch, last month actual with order1 1. Roster a keeps big area, reference
            // name and area ORDER_NO, and DISTINCT folds all dealers of a reference into one row.
            o.Sql("select type1,nvl(SORDER,0) SORDER,BIG_AREA_NAME,reference_name,'小区合计' DLR_SHORT_NAME from\r\n                        (select * from (select BIG_AREA_NAME,a.reference_name,type1,ORDER_NO,orderno2,SORDER,1 order1 from ( \r\n                         SELECT distinct (P.BIG_AREA_NAME)  BIG_AREA_NAME, \r\n                               r.reference_name reference_name,'上月实际' type1,p.ORDER_NO,r.ORDER_NO orderno2\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id   ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                // Optional dealer filter, placed after the reference join as in GetDLR_Dable so it
                // extends that ON clause.
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.dlr_id", 600));
            }
            // The supervisor join keeps only references that have at least one dealer linked to
            // @EMP_ID.
            o.Sql("EMP_ID", "  inner join T_VE_CAP_SUPERVISOR_FOR_DLR S on s.dlr_id=d.dlr_id and s.emp_id=@EMP_ID  ", DbDataType.NChar);
            // The WHERE with the brand must follow the supervisor join, because it closes the
            // roster's join list.
            o.Sql("CAR_BRAND_CODE", "  WHERE d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // b sums per REFERENCE_NAME only and is not limited by EMP_ID or DLR_ID_LIST. A
            // reference's total therefore covers all its dealers that match the series, KPI and
            // date filters, not only the supervisor's. b has no direct dealer brand test; the
            // brand enters only inside the series subquery.
            o.Sql("    order by p.ORDER_NO) a\r\n                         left join \r\n                         (SELECT R.REFERENCE_NAME REFERENCE_NAME, nvl(SUM(S.KPIS_VALUE), 0) SORDER\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_VE_CAP_KPIS_DATE_SUM S\r\n                            ON D.dlr_id = S.dlr_id\r\n                         INNER JOIN T_MDM_VE_BASE_SERIES B ON B.BASE_SERIES_CODE = S.BASE_CAR_SERIES_CODE\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id\r\n                         WHERE 1 = 1\r\n                           AND B.BASE_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE\r\n                                                       FROM T_MDM_VE_BASE_SERIES\r\n                                                      WHERE IS_ENABLE = '1'  ");
            o.Sql("CAR_BRAND_CODE", "AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            // Closes the series subquery and applies the same four kpis_id values as the other
            // methods.
            o.Sql("                           )\r\n                           and s.kpis_id in (20, 22, 34, 35) ");
            // Last-month window from KPIS_DATE_BEFOR, first day to last_day.
            o.Sql("KPIS_DATE_BEFOR", " And S.KPIS_DATE >=\r\n                               to_date(to_char(to_date(@KPIS_DATE_BEFOR, 'yyyy-mm-dd'), 'yyyymm') || '01', \r\n                                       'yyyymmdd')\r\n                           AND S.KPIS_DATE <= last_day(to_date(@KPIS_DATE_BEFOR, 'yyyy-mm-dd'))  ", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "B.BASE_SERIES_CODE", 600));
            }
            // Groups and joins b on REFERENCE_NAME. If two big areas hold a reference with the
            // same name, both roster rows get the same combined total. Opens orders actual with
            // order1 2.
            o.Sql("\r\n                         group by R.REFERENCE_NAME\r\n                         order by R.REFERENCE_NAME\r\n                        ) b on a.REFERENCE_NAME=b.REFERENCE_NAME\r\n                        order by a.ORDER_NO)\r\n                        union all\r\n                        select * from (select BIG_AREA_NAME,a.reference_name,type1,ORDER_NO,orderno2,SORDER,2 order1 from ( \r\n                         SELECT distinct (P.BIG_AREA_NAME)  BIG_AREA_NAME, \r\n                               r.reference_name reference_name,'订单实际' type1,p.ORDER_NO,r.ORDER_NO orderno2\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.dlr_id", 600));
            }
            o.Sql("EMP_ID", "  inner join T_VE_CAP_SUPERVISOR_FOR_DLR S on s.dlr_id=d.dlr_id and s.emp_id=@EMP_ID  ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  WHERE d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            o.Sql(" \r\n                         order by p.ORDER_NO) a\r\n                         left join \r\n                         (SELECT R.REFERENCE_NAME REFERENCE_NAME, nvl(SUM(S.KPIS_VALUE), 0) SORDER\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_VE_CAP_KPIS_DATE_SUM S\r\n                            ON D.dlr_id = S.dlr_id\r\n                         INNER JOIN T_MDM_VE_BASE_SERIES B ON B.BASE_SERIES_CODE = S.BASE_CAR_SERIES_CODE\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         INNER JOIN t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         INNER JOIN T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id\r\n                         WHERE 1 = 1\r\n                           AND B.BASE_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE\r\n                                                       FROM T_MDM_VE_BASE_SERIES\r\n                                                      WHERE IS_ENABLE = '1' ");
            o.Sql("CAR_BRAND_CODE", "AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("                           )\r\n                           and s.kpis_id in (20, 22, 34, 35) ");
            // Orders use the KPIS_DATE month with the same first-day to last_day range.
            o.Sql("KPIS_DATE", " And S.KPIS_DATE >=\r\n                               to_date(to_char(to_date(@KPIS_DATE, 'yyyy-mm-dd'), 'yyyymm') || '01', \r\n                                       'yyyymmdd')\r\n                           AND S.KPIS_DATE <= last_day(to_date(@KPIS_DATE, 'yyyy-mm-dd'))  ", DbDataType.NChar);
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "B.BASE_SERIES_CODE", 600));
            }
            // Opens delivery target with order1 3.
            o.Sql("  group by R.REFERENCE_NAME\r\n                         order by R.REFERENCE_NAME\r\n                        ) b on a.REFERENCE_NAME=b.REFERENCE_NAME\r\n                        order by a.ORDER_NO)\r\n                        union all\r\n                        select * from (select BIG_AREA_NAME,a.reference_name,type1,ORDER_NO,orderno2,SORDER,3 order1 from ( \r\n                         SELECT distinct (P.BIG_AREA_NAME)  BIG_AREA_NAME, \r\n                               r.reference_name reference_name,'交车目标' type1,p.ORDER_NO,r.ORDER_NO orderno2\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.dlr_id", 600));
            }
            o.Sql("EMP_ID", "  inner join T_VE_CAP_SUPERVISOR_FOR_DLR S on s.dlr_id=d.dlr_id and s.emp_id=@EMP_ID  ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  WHERE d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // Plan view summed per reference name; no kpis_id filter applies to the view branches.
            o.Sql(" \r\n                         order by p.ORDER_NO) a\r\n                         left join \r\n                         (select reference_name reference_name, sum(KPIS_VALUE)SORDER\r\n                          from V_VE_CAP_NEWKPIS_CMT_PLAN  ");
            // Whole-month match at month precision, opening the WHERE of this aggregate.
            o.Sql("KPIS_DATE", " where trunc(KPIS_DATE, 'mm') =\r\n                               trunc(To_Date(@KPIS_DATE, 'yyyy-mm-dd'), 'mm')", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1'  ");
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("    ) ");
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Opens delivery actual with order1 4.
            o.Sql(" \r\n                         group by reference_name\r\n                         order by reference_name\r\n                        ) b on a.REFERENCE_NAME=b.REFERENCE_NAME\r\n                        order by a.ORDER_NO)\r\n                        union all\r\n                        select * from (select BIG_AREA_NAME,a.reference_name,type1,ORDER_NO,orderno2,SORDER,4 order1 from ( \r\n                         SELECT distinct (P.BIG_AREA_NAME)  BIG_AREA_NAME, \r\n                               r.reference_name reference_name,'交车实际' type1,p.ORDER_NO,r.ORDER_NO orderno2\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.dlr_id", 600));
            }
            o.Sql("EMP_ID", "  inner join T_VE_CAP_SUPERVISOR_FOR_DLR S on s.dlr_id=d.dlr_id and s.emp_id=@EMP_ID  ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  WHERE d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // Consignment view summed per reference for the month.
            o.Sql(" \r\n                         order by p.ORDER_NO) a\r\n                         left join \r\n                         (select reference_name reference_name, sum(KPIS_VALUE)SORDER\r\n                          from V_VE_CAP_NEWKPIS_CONSIGNMENT ");
            o.Sql("KPIS_DATE", " where trunc(KPIS_DATE, 'mm') =\r\n                               trunc(To_Date(@KPIS_DATE, 'yyyy-mm-dd'), 'mm')", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1'  ");
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("    )");
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Opens pickup target with order1 5.
            o.Sql(" \r\n                         group by reference_name\r\n                         order by reference_name\r\n                        ) b on a.REFERENCE_NAME=b.REFERENCE_NAME\r\n                        order by a.ORDER_NO)\r\n                        union all\r\n                        select * from (select BIG_AREA_NAME,a.reference_name,type1,ORDER_NO,orderno2,SORDER,5 order1 from ( \r\n                         SELECT distinct (P.BIG_AREA_NAME)  BIG_AREA_NAME, \r\n                               r.reference_name reference_name,'提车目标' type1,p.ORDER_NO,r.ORDER_NO orderno2\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.dlr_id", 600));
            }
            o.Sql("EMP_ID", "  inner join T_VE_CAP_SUPERVISOR_FOR_DLR S on s.dlr_id=d.dlr_id and s.emp_id=@EMP_ID  ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  WHERE d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // Pickup plan view summed per reference.
            o.Sql(" \r\n                         order by p.ORDER_NO) a\r\n                         left join \r\n                         (select reference_name reference_name, sum(KPIS_VALUE)SORDER\r\n                          from V_VE_CAP_NEWKPIS_LADINGPLAN ");
            o.Sql("KPIS_DATE", " where trunc(KPIS_DATE, 'mm') =\r\n                               trunc(To_Date(@KPIS_DATE, 'yyyy-mm-dd'), 'mm')", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1'  ");
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("    )");
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Opens pickup actual with order1 6.
            o.Sql(" \r\n                         group by reference_name\r\n                         order by reference_name\r\n                        ) b on a.REFERENCE_NAME=b.REFERENCE_NAME\r\n                        order by a.ORDER_NO)\r\n                        union all\r\n                        select * from (select BIG_AREA_NAME,a.reference_name,type1,ORDER_NO,orderno2,SORDER,6 order1 from ( \r\n                         SELECT distinct (P.BIG_AREA_NAME)  BIG_AREA_NAME, \r\n                               r.reference_name reference_name,'提车实际' type1,p.ORDER_NO,r.ORDER_NO orderno2\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.dlr_id", 600));
            }
            o.Sql("EMP_ID", "  inner join T_VE_CAP_SUPERVISOR_FOR_DLR S on s.dlr_id=d.dlr_id and s.emp_id=@EMP_ID  ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  WHERE d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // Pickup view summed per reference.
            o.Sql(" \r\n                         order by p.ORDER_NO) a\r\n                         left join \r\n                         (select reference_name reference_name, sum(KPIS_VALUE)SORDER\r\n                          from V_VE_CAP_NEWKPIS_LADING ");
            o.Sql("KPIS_DATE", " where trunc(KPIS_DATE, 'mm') =\r\n                               trunc(To_Date(@KPIS_DATE, 'yyyy-mm-dd'), 'mm')", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1'  ");
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("    ) ");
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Opens actual inventory with order1 7.
            o.Sql(" \r\n                         group by reference_name\r\n                         order by reference_name\r\n                        ) b on a.REFERENCE_NAME=b.REFERENCE_NAME\r\n                        order by a.ORDER_NO)\r\n                        union all\r\n                        select * from (select BIG_AREA_NAME,a.reference_name,type1,ORDER_NO,orderno2,SORDER,7 order1 from ( \r\n                         SELECT distinct (P.BIG_AREA_NAME)  BIG_AREA_NAME, \r\n                               r.reference_name reference_name,'实际库存' type1,p.ORDER_NO,r.ORDER_NO orderno2\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.dlr_id", 600));
            }
            o.Sql("EMP_ID", "  inner join T_VE_CAP_SUPERVISOR_FOR_DLR S on s.dlr_id=d.dlr_id and s.emp_id=@EMP_ID  ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  WHERE d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            o.Sql(" \r\n                         order by p.ORDER_NO) a\r\n                         left join \r\n                         (select reference_name reference_name, sum(KPIS_VALUE)SORDER\r\n                          from V_VE_CAP_NEWKPIS_STORAGE ");
            // Inventory counts only rows dated on the last day of the @KPIS_DATE month, so it is a
            // one-day snapshot per reference.
            o.Sql("KPIS_DATE", " where trunc(KPIS_DATE, 'dd') =\r\n                               trunc(LAST_DAY(To_Date(@KPIS_DATE, 'yyyy-mm-dd')), 'dd')", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1'  ");
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("    ) ");
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Opens the two-month average delivery with order1 8.
            o.Sql(" \r\n                         group by reference_name\r\n                         order by reference_name\r\n                        ) b on a.REFERENCE_NAME=b.REFERENCE_NAME\r\n                        order by a.ORDER_NO)\r\n                        union all\r\n                        select * from (select BIG_AREA_NAME,a.reference_name,type1,ORDER_NO,orderno2,SORDER,8 order1 from ( \r\n                         SELECT distinct (P.BIG_AREA_NAME)  BIG_AREA_NAME, \r\n                               r.reference_name reference_name,'前两月平均交车' type1,p.ORDER_NO,r.ORDER_NO orderno2\r\n                          FROM T_MDM_ORG_DLR D\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA P ON D.BIG_AREA_ID = P.Big_Area_Id\r\n                         inner join t_Ve_Cap_Base_Referdlr_Info I on I.Dlr_Id = D.DLR_ID\r\n                         inner join T_VE_CAP_BASE_REFERENCE_SYS R ON i.reference_id =r.reference_id ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.dlr_id", 600));
            }
            o.Sql("EMP_ID", "  inner join T_VE_CAP_SUPERVISOR_FOR_DLR S on s.dlr_id=d.dlr_id and s.emp_id=@EMP_ID  ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  WHERE d.car_brand_code=@CAR_BRAND_CODE  ", DbDataType.NChar);
            // Halved consignment sum per reference: 30 and 50 over the two months give 80 / 2 =
            // 40.
            o.Sql(" \r\n                         order by p.ORDER_NO) a\r\n                         left join \r\n                         (select reference_name reference_name, sum(KPIS_VALUE) / 2 SORDER\r\n                          from V_VE_CAP_NEWKPIS_CONSIGNMENT ");
            // Window from the month of KPIS_DATE_BEFOR through the month of KPIS_DATE; both
            // placeholders need values.
            o.Sql("KPIS_DATE_BEFOR", "  WHERE TRUNC(KPIS_DATE, 'MM') >=\r\n                               TRUNC(TO_DATE(@KPIS_DATE_BEFOR, 'YYYY-MM-DD'), 'MM') \r\n                           AND TRUNC(KPIS_DATE, 'MM') <=\r\n                               TRUNC(TO_DATE(@KPIS_DATE, 'YYYY-MM-DD'), 'MM') ", DbDataType.NChar);
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("   and BASE_CAR_SERIES_CODE in (SELECT distinct BASE_SERIES_CODE\r\n                                                     FROM T_MDM_VE_BASE_SERIES\r\n                                                    WHERE IS_ENABLE = '1'  ");
            o.Sql("CAR_BRAND_CODE", "  AND car_brand_code=@CAR_BRAND_CODE ", DbDataType.NChar);
            o.Sql("    ) ");
            if (dicParam.ContainsKey("BASE_SERIES_CODE_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_CODE_LIST"]))
            {
                o.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_CODE_LIST"], "BASE_CAR_SERIES_CODE", 600));
            }
            // Sorts by area ORDER_NO and then order1. Within one area, the rows of all its
            // references are interleaved: all order1 1 rows first, then all order1 2 rows, and so
            // on, with no set order among references.
            o.Sql(" \r\n                         group by reference_name\r\n                         order by reference_name\r\n                        ) b on a.REFERENCE_NAME=b.REFERENCE_NAME\r\n                        order by a.ORDER_NO)\r\n                        )order by ORDER_NO,order1\r\n                        ");
            // Runs the statement with dicParam supplying @EMP_ID, @CAR_BRAND_CODE, @KPIS_DATE and
            // @KPIS_DATE_BEFOR.
            return o.Query(dicParam);
        }
    }
}
