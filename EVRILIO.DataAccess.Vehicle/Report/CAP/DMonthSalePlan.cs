/*
 * Builds Oracle SQL for one dealer's monthly KPI report and runs it through SqlQueryParser, which
 * returns each result as a DataTable. Each statement is assembled from literal text and
 * placeholder fragments whose expressions are split across calls, so the Sql calls must keep their
 * written order. QueryMonthSalePlan runs three independent statements one after another, each on
 * its own parser, and returns them in one dictionary under AddJiaoChe, CheXing and Base_Car.
 * QueryXX rebuilds the third statement alone and returns its table. Every statement reads two
 * inputs from dicParam: ADD_MONTHS, a 'YYYY-MM-DD' date from which all month and ten-day windows
 * are derived, and DLR_ID, which filters both actual figures and plans. The class keeps no fields,
 * so calls share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;


namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    /// <summary>
    /// Data access for the monthly sales plan report. Every query is for one dealer and one month.
    /// Each compares actual KPI totals per ten-day period, for the whole month and for the previous
    /// month, with the planned figures, and adds an achievement ratio.
    /// </summary>
    public class DMonthSalePlan
    {
       public IDictionary<string, object> QueryMonthSalePlanPage(IDictionary<string, string> dicParam)
        {
            return null;
        }

        /// <summary>
        /// 查询月计划
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryMonthSalePlan(IDictionary<string, string> dicParam)
        {
            // Holds exactly three entries once all three queries have run. The indexer assignment
            // replaces any earlier value stored under the same key, so the three keys used below
            // must stay distinct or one table would take another's place.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            //加入交车信息查询SQL
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // The NEMETABLE subquery lists the four KPI ids with their display names. It is FULL
            // JOINed to the totals, so each named KPI still yields a row, with null figures, when
            // the dealer has no data for it. KPIS_ID IN (7, 8, 20, 31) further down must stay in
            // step with these ids.
            string structCar = @"SELECT NEMETABLE.NAME AS KPINAME,
                               SH,
                               ZH,
                               XI,
                               YU,
                               SY,
                               PLAND.来店计划 PLANSH,
                               PLAND.保有计划 PLANZH,
                               PLAND.开拓计划 PLANXI,
                               PLAND.月计划 PLANYU,
                               PLAND.上月计划 PLANSY,
                               DECODE(NVL(PLAND.月计划, 0), 0, '', YU / PLAND.月计划) LV
                          FROM (SELECT 7 AS ID, '来店批数' AS NAME
                                  FROM DUAL
                                UNION
                                SELECT 8, '新增意向客户'
                                  FROM DUAL
                                UNION
                                SELECT 20, '新增订单'
                                  FROM DUAL
                                UNION
                                SELECT 31, '新增订单交车' FROM DUAL) NEMETABLE
                          FULL JOIN (SELECT KPIS_ID,
                                            DLR_ID,
                                            
                                            SUM(上旬) SH,
                                            SUM(中旬) ZH,
                                            SUM(下旬) XI,
                                            SUM(月) YU,
                                            SUM(上月) SY
                                       FROM (SELECT KPIS_ID,
                                                    DLR_ID,
                                                    
                                                    CASE
                                                      WHEN A.KPIS_DATE BETWEEN
                        ";
            // The pieces below are appended in order and build one SQL text. Each BETWEEN bound is
            // split across a parameterised fragment and a literal tail. Reordering the calls or
            // dropping one breaks the statement.
            sqlQueryParser.Sql(structCar);
            // ADD_MONTHS(LAST_DAY(d) + 1, -1) is the first day of d's month. LAST_DAY gives the
            // month's last day, +1 moves to day 1 of the next month, and -1 month brings it back.
            // For d on day 15 of a 31-day month this gives day 1 of the same month.
            sqlQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // TO_DATE reads the ADD_MONTHS value with this mask, so dicParam must carry it as
            // 'YYYY-MM-DD' text; text that TO_DATE cannot read against the mask makes Oracle
            // reject the statement when it runs. Only the month of the value matters: every bound
            // is derived from LAST_DAY, so any day inside the same month yields the same windows.
            sqlQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 1,
                                                                      -1) AND
                        ");
            // LAST_DAY(d) + 10 is day 10 of the next month, and stepping back one month gives day
            // 10 of d's month. The first period therefore covers days 1 to 10, with both ends
            // inclusive under BETWEEN.
            sqlQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // For a 30-day month, LAST_DAY(d) is day 30, adding 10 lands on day 10 of the
            // following month, and ADD_MONTHS(..., -1) returns day 10 of d's month. Every month
            // has at least 28 days, so stepping back onto day 1, 10, 11, 20 or 21 always finds
            // that day and the shift never clamps to a month end.
            sqlQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 10,
                                                                      -1) THEN
                                                       SUM(A.KPIS_VALUE)
                                                    END AS 上旬,
                                                    CASE
                                                      WHEN A.KPIS_DATE BETWEEN
                        ");
            // +11 and +20, shifted back one month, make the second period days 11 to 20.
            sqlQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // The second window opens on day 11, the day after the first closes on day 10, so the
            // first two windows share no date and leave none out between them.
            sqlQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 11,
                                                                      -1) AND
                        ");
            sqlQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // Day 20 closes the second window, so it always spans ten dates whatever the month
            // length. The THEN branch may use SUM because the enclosing subquery groups by
            // KPIS_DATE: the CASE tests the single date of each group, and SUM adds the values of
            // that date's rows for the KPI and dealer.
            sqlQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 20,
                                                                      -1) THEN
                                                       SUM(A.KPIS_VALUE)
                                                    END AS 中旬,
                                                    CASE
                                                      WHEN A.KPIS_DATE BETWEEN
                        ");
            // The third period starts on day 21 and ends on LAST_DAY(d). Its length therefore
            // follows the month: days 21 to 28 in a 28-day month and days 21 to 31 in a 31-day
            // month.
            sqlQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // Day 21 opens the third window right after the second one ends. Because day 21 exists
            // in every month, the shifted value is always day 21 of d's month.
            sqlQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 21,
                                                                      -1) AND
                        ");
            // The third window closes on LAST_DAY of d itself rather than on a shifted date, so no
            // ADD_MONTHS is needed and the whole bound, format mask included, fits in this one
            // fragment. TO_DATE keeps the year, so LAST_DAY follows leap years: February of a leap
            // year gives days 21 to 29.
            sqlQueryParser.Sql("ADD_MONTHS", "                                   LAST_DAY(TO_DATE(@ADD_MONTHS, 'YYYY-MM-DD')) THEN", DbDataType.String);
            // The three ten-day windows split the month without overlap, so for any KPI the SH, ZH
            // and XI values add up to YU when a null period is read as zero. For example, SH 4, ZH
            // null and XI 6 go with YU 10.
            sqlQueryParser.Sql(@"                               SUM(A.KPIS_VALUE)
                                                    END AS 下旬,
                                                    CASE
                                                      WHEN A.KPIS_DATE BETWEEN
                        ");
            // The whole-month column runs from day 1 to the last day of d's month.
            sqlQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // The month column starts on day 1, the same bound the first window uses, so a date in
            // the first ten days fills both 上旬 and 月 in its group.
            sqlQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 1,
                                                                      -1) AND
                        ");
            // Closing the month column on LAST_DAY(d) puts each date of d's month into exactly two
            // columns: its ten-day period and 月.
            sqlQueryParser.Sql("ADD_MONTHS", "                                   LAST_DAY(TO_DATE(@ADD_MONTHS, 'YYYY-MM-DD')) THEN", DbDataType.String);
            // The 上月 column that follows covers only dates before d's month, so one date group
            // never has values in both the current-month columns and 上月.
            sqlQueryParser.Sql(@"                               SUM(A.KPIS_VALUE)
                                                    END AS 月,
                                                    CASE
                                                      WHEN A.KPIS_DATE BETWEEN
                        ");
            // The -2 month shift gives day 1 of the previous month. The upper bound shifts
            // LAST_DAY(d) back one month, which gives the last day of the previous month.
            sqlQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // The previous-month window carries the year with it because ADD_MONTHS works on full
            // dates. For d in January, LAST_DAY(d) + 1 is day 1 of February, and shifting back two
            // months gives day 1 of December of the year before.
            sqlQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 1,
                                                                      -2) AND
                        ");
            // ADD_MONTHS maps a month's last day to the last day of the target month, which is
            // what keeps this upper bound valid. For d in March, LAST_DAY(d) is day 31, and
            // shifting back one month gives day 28 or 29 of February instead of a day that does
            // not exist. For d in May it gives day 30 of April.
            sqlQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // The WHERE clause filters on KPI id and dealer but not on date, so rows of every date
            // reach the grouping. A date outside d's month and the month before matches no CASE,
            // gives nulls in every column and adds nothing to the outer sums.
            sqlQueryParser.Sql(@"                                                               'YYYY-MM-DD')),
                                                                      -1) THEN
                                                       SUM(A.KPIS_VALUE)
                                                    END AS 上月
                                               FROM T_VE_CAP_KPIS_DATE_SUM A
                                              WHERE KPIS_ID IN (7, 8, 20, 31)
                        ");
            // Restricts the KPI rows to the dealer given by the DLR_ID parameter.
            sqlQueryParser.Sql("DLR_ID", "                        AND (A.DLR_ID = @DLR_ID)", DbDataType.String);
            // The inner grouping is by date, so each CASE picks whole per-date sums into the
            // period column that date falls in and leaves the others null. The outer SUM then adds
            // those per-date sums into one figure per KPI and period, ignoring the nulls.
            sqlQueryParser.Sql(@"                      GROUP BY KPIS_ID, DLR_ID, A.KPIS_DATE)
                                      GROUP BY KPIS_ID, DLR_ID) KPI ON KPI.KPIS_ID = NEMETABLE.ID
                          LEFT JOIN (SELECT DLR_ID,
                                            REPTYPE,
                                            SUM(来店计划) 来店计划,
                                            SUM(保有计划) 保有计划,
                                            SUM(开拓计划) 开拓计划,
                                            SUM(月计划) 月计划,
                                            SUM(上月计划) 上月计划
                                       FROM (SELECT DLR_ID,
                                            B.REPTYPE,
                                            CASE
                        ");
            // Plan rows are matched on YEAR_MONTH against only the two-digit month from
            // TO_CHAR(..., 'MM'), for example '03'. The year of d is not part of the comparison.
            sqlQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // TRUNC without a format only drops the time of day from the day-1 date, and TO_CHAR
            // with 'MM' then renders its month as two characters, such as '07' for July. Only plan
            // rows whose YEAR_MONTH equals that text feed this column.
            sqlQueryParser.Sql(@"                                                                                    'YYYY-MM-DD')) + 1,
                                                                                           -1),
                                                                                'MM')) THEN
                                               B.COME_ORDER_WAY_NUM
                                            END AS 来店计划,
                                            CASE
                        ");
            // These CASE expressions are evaluated per plan row, with no grouping at this level.
            // Each row whose YEAR_MONTH matches contributes its own BYKH, any other row yields
            // null here, and the outer SUM per dealer and report type skips those nulls.
            sqlQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            sqlQueryParser.Sql(@"                                                                                    'YYYY-MM-DD')) + 1,
                                                                                           -1),
                                                                                'MM')) THEN
                                               B.BYKH
                                            END AS 保有计划,
                                            CASE
                        ");
            // 开拓计划 takes EXP_CUST_WAY_NUM from matching rows in the same way. The three
            // single-column plans surface as PLANSH, PLANZH and PLANXI in the select list, in the
            // order 来店计划, 保有计划, 开拓计划.
            sqlQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            sqlQueryParser.Sql(@"                                                                                    'YYYY-MM-DD')) + 1,
                                                                                           -1),
                                                                                'MM')) THEN
                                               B.EXP_CUST_WAY_NUM
                                            END AS 开拓计划,
                                            CASE
                        ");
            // 月计划 is the figure LV divides by. DECODE takes the empty branch when NVL turns a null
            // plan into 0 or when the plan itself is 0, and gives YU / 月计划 otherwise. With YU 45
            // and a 月计划 of 50, LV is 0.9.
            sqlQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // The month plan is the sum of three columns. If any of them is null, the whole sum is
            // null, and LV then comes out as the empty string.
            sqlQueryParser.Sql(@"                                                                                    'YYYY-MM-DD')) + 1,
                                                                                           -1),
                                                                                'MM')) THEN
                                               (B.COME_ORDER_WAY_NUM + B.BYKH + B.EXP_CUST_WAY_NUM)
                                            END
                                            
                                            AS 月计划,
                                            CASE
                        ");
            // The -2 shift selects the previous month's two-digit number. For d in January this
            // yields '12'.
            sqlQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // 上月计划 is returned as PLANSY for display beside SY and takes no part in LV, which uses
            // only the current month's plan.
            sqlQueryParser.Sql(@"                                                                                    'YYYY-MM-DD')) + 1,
                                                                                           -2),
                                                                                'MM')) THEN
                                               (B.COME_ORDER_WAY_NUM + B.BYKH + B.EXP_CUST_WAY_NUM)
                                            END AS
                                            
                                            上月计划
                                     
                                       FROM T_VE_CA_KPIS_PLAN_SOURCE B
                                      WHERE B.REPTYPE IN ('来店批数', '新增意向客户', '新增订单', '新增订单交车')
                        ");
            // Filters the plan rows to the same dealer. The plan is summed per dealer and report
            // type, and joined on DLR_ID and the KPI name.
            sqlQueryParser.Sql("DLR_ID", "                AND (DLR_ID = @DLR_ID)", DbDataType.String);
            // PLAND is grouped by dealer and report type, and REPTYPE is limited to the four KPI
            // names, so each name meets at most one plan row. The join takes DLR_ID from the KPI
            // side, so a named KPI with no actual rows, whose KPI columns are all null, also gets
            // null plan figures.
            sqlQueryParser.Sql(@"                ) GROUP BY DLR_ID, REPTYPE) PLAND ON KPI.DLR_ID = PLAND.DLR_ID AND PLAND.REPTYPE = NEMETABLE.NAME
                        ");

            // First result: the four showroom and prospect KPIs with their plans, stored under
            // "AddJiaoChe".
            DataTable dtCar = sqlQueryParser.Query(dicParam, null);
            // dtCar has four rows, one per name in NEMETABLE. The KPI side holds one row per KPI
            // id for the single dealer, every id it can hold is named, and PLAND holds one row per
            // name, so the joins neither add nor duplicate rows.
            dicResult["AddJiaoChe"] = dtCar;



            //按车系分析交车
            SqlQueryParser sqlCarQueryParser = new SqlQueryParser();
            // Per car series breakdown of KPI 13. It uses the same period windows as above, plus
            // previous-month figures for KPIs 13, 30, 31 and intent levels H/A/B of KPI 10, and
            // the series delivery plan.
            string structCarJC = @"SELECT JX.BASE_CAR_SERIES_CODE,
                               SH,
                               ZH,
                               XI,
                               YU,
                               SY,
                               DD,
                               LD,
                               XD,
                               H,
                               A,
                               B,
                               PLANSH,
                               PLANZH,
                               PLANXI,
                               PLANYU,
                               PLANSY,
                               DECODE(NVL(PLANYU, 0), 0, '', YU / PLANYU) LV
                          FROM (SELECT BASE_CAR_SERIES_CODE,
                                       DLR_ID,
                                       
                                       SUM(上旬) SH,
                                       SUM(中旬) ZH,
                                       SUM(下旬) XI,
                                       SUM(月) YU,
                                       SUM(上月) SY
                                  FROM (SELECT BASE_CAR_SERIES_CODE,
                                               DLR_ID,
                                               
                                               CASE
                                                 WHEN A.KPIS_DATE BETWEEN
                        ";
            // The date fragments repeat the period arithmetic explained in QueryMonthSalePlan's
            // first query: days 1-10, 11-20, 21 to month end, the whole month, and the previous
            // month.
            sqlCarQueryParser.Sql(structCarJC);
            // This statement groups the actual figures by series code, dealer and date instead of
            // by KPI id, so its period columns SH to SY come out once per series, for KPI 13
            // alone.
            sqlCarQueryParser.Sql("ADD_MONTHS", "                              ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS, ", DbDataType.String);
            // Every bound in this statement is computed from the same ADD_MONTHS placeholder, so
            // all windows here are measured from one month, and the value has to be passed in the
            // 'YYYY-MM-DD' form the mask expects.
            sqlCarQueryParser.Sql(@"                                                          'YYYY-MM-DD')) + 1,
                                                                 -1) AND
                        ");
            sqlCarQueryParser.Sql("ADD_MONTHS", "                              ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS, ", DbDataType.String);
            // Day 10 closes the first period, as in the first query. The date arithmetic, not the
            // series, decides which column a date group lands in.
            sqlCarQueryParser.Sql(@"                                                          'YYYY-MM-DD')) + 10,
                                                                 -1) THEN
                                                  SUM(A.KPIS_VALUE)
                                               END AS 上旬,
                                               CASE
                                                 WHEN A.KPIS_DATE BETWEEN
                        ");
            sqlCarQueryParser.Sql("ADD_MONTHS", "                              ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS, ", DbDataType.String);
            // Day 11 starts the middle period here as well. The one-month shift keeps the day
            // number because day 11 exists in every month.
            sqlCarQueryParser.Sql(@"                                                          'YYYY-MM-DD')) + 11,
                                                                 -1) AND
                        ");
            sqlCarQueryParser.Sql("ADD_MONTHS", "                              ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS, ", DbDataType.String);
            // Day 20 ends the middle period, so 中旬 for each series always covers ten dates.
            sqlCarQueryParser.Sql(@"                                                          'YYYY-MM-DD')) + 20,
                                                                 -1) THEN
                                                  SUM(A.KPIS_VALUE)
                                               END AS 中旬,
                                               CASE
                                                 WHEN A.KPIS_DATE BETWEEN
                        ");
            sqlCarQueryParser.Sql("ADD_MONTHS", "                              ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS, ", DbDataType.String);
            sqlCarQueryParser.Sql(@"                                                          'YYYY-MM-DD')) + 21,
                                                                 -1) AND
                        ");
            // This fragment holds the complete LAST_DAY expression with its format mask, so unlike
            // the shifted bounds it needs no literal tail to finish it.
            sqlCarQueryParser.Sql("ADD_MONTHS", "                              LAST_DAY(TO_DATE(@ADD_MONTHS, 'YYYY-MM-DD')) THEN", DbDataType.String);
            // Summing per date and then per series means a series with rows only in the first ten
            // days gets values in SH and YU and nulls in ZH and XI.
            sqlCarQueryParser.Sql(@"                          SUM(A.KPIS_VALUE)
                                               END AS 下旬,
                                               CASE
                                                 WHEN A.KPIS_DATE BETWEEN
                        ");
            sqlCarQueryParser.Sql("ADD_MONTHS", "                              ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS, ", DbDataType.String);
            // The month column reuses the day-1 start of the first period.
            sqlCarQueryParser.Sql(@"                                                          'YYYY-MM-DD')) + 1,
                                                                 -1) AND
                        ");
            sqlCarQueryParser.Sql("ADD_MONTHS", "                              LAST_DAY(TO_DATE(@ADD_MONTHS, 'YYYY-MM-DD')) THEN", DbDataType.String);
            // 月 per series becomes YU, the numerator of this statement's LV.
            sqlCarQueryParser.Sql(@"                          SUM(A.KPIS_VALUE)
                                               END AS 月,
                                               CASE
                                                 WHEN A.KPIS_DATE BETWEEN
                        ");
            sqlCarQueryParser.Sql("ADD_MONTHS", "                              ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS, ", DbDataType.String);
            // Shifting the day-1 date back two months gives day 1 of the previous month, year
            // included, which opens the SY window.
            sqlCarQueryParser.Sql(@"                                                          'YYYY-MM-DD')) + 1,
                                                                 -2) AND
                        ");
            sqlCarQueryParser.Sql("ADD_MONTHS", "                              ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS, ", DbDataType.String);
            // ADD_MONTHS applied to LAST_DAY(d) yields the previous month's last day, so SY spans
            // that whole month.
            sqlCarQueryParser.Sql(@"                                                          'YYYY-MM-DD')),
                                                                 -1) THEN
                                                  SUM(A.KPIS_VALUE)
                                               END AS 上月
                                          FROM T_VE_CAP_KPIS_DATE_SUM A
                                         WHERE KPIS_ID = 13
                        ");
            // This dealer filter applies to the actual figures only. KH and the plan subquery each
            // receive their own DLR_ID fragment further down.
            sqlCarQueryParser.Sql("DLR_ID", "                AND (A.DLR_ID = @DLR_ID) ", DbDataType.String);
            // The series code list appears three times in this query: in the actual figures, the
            // previous-month figures and the plan. A series must be in all of them to get complete
            // rows.
            sqlCarQueryParser.Sql(@"                AND (A.BASE_CAR_SERIES_CODE IN
                                            ('10C1', 'S10C1', '10D1', '10D2', '123', 'N171', 'NN1',
                                             'ZE02', 'QCA', 'QCB'))  /*基准车系编号*/
                                         GROUP BY BASE_CAR_SERIES_CODE, DLR_ID, A.KPIS_DATE)
                                 GROUP BY BASE_CAR_SERIES_CODE, DLR_ID) JX
                         INNER JOIN
                        /*上月留存意向客户*/
                         (SELECT BASE_CAR_SERIES_CODE,
                                 SUM(留存订单) DD,
                                 SUM(留存订单交车) LD,
                                 SUM(新增订单交车) XD,
                                 SUM(H) H,
                                 SUM(A) A,
                                 SUM(B) B
                            FROM (SELECT BASE_CAR_SERIES_CODE,
                                         CASE
                                           WHEN KPIS_ID = 13 THEN
                                            SUM(A.KPIS_VALUE)
                                         END AS 留存订单,
                                         CASE
                                           WHEN KPIS_ID = 30 THEN
                                            SUM(A.KPIS_VALUE)
                                         END AS 留存订单交车,
                                         CASE
                                           WHEN KPIS_ID = 31 THEN
                                            SUM(A.KPIS_VALUE)
                                         END AS 新增订单交车,
                                         CASE
                                           WHEN A.INTENT_LEVEL_CODE = 'H' AND KPIS_ID = 10 THEN
                                            SUM(A.KPIS_VALUE)
                                         END AS H,
                                         CASE
                                           WHEN A.INTENT_LEVEL_CODE = 'A' AND KPIS_ID = 10 THEN
                                            SUM(A.KPIS_VALUE)
                                         END AS A,
                                         CASE
                                           WHEN A.INTENT_LEVEL_CODE = 'B' AND KPIS_ID = 10 THEN
                                            SUM(A.KPIS_VALUE)
                                         END AS B
                                    FROM T_VE_CAP_KPIS_DATE_SUM A
                                   WHERE A.KPIS_DATE BETWEEN
                        ");
            // The KH window runs from day 1 of the previous month to the last day of the previous
            // month, inclusive, and covers every KPI id in the table for that window.
            sqlCarQueryParser.Sql("ADD_MONTHS", "                 ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS, 'YYYY-MM-DD')) + 1, ", DbDataType.String);
            // The -2 shift of the day-1 date gives day 1 of the previous month, so KH reaches
            // exactly one month back and includes nothing from d's own month.
            sqlCarQueryParser.Sql(@"                            -2) AND
                        ");
            // ADD_MONTHS(LAST_DAY(d), -1) lands on the previous month's last day; for d in July
            // that is day 30 of June. Together with the lower bound this is the same window that
            // the SY column uses.
            sqlCarQueryParser.Sql("ADD_MONTHS", "                 ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS, 'YYYY-MM-DD')), ", DbDataType.String);
            // This window is KH's only date filter. KPI ids are sorted into columns by the CASE
            // expressions rather than by the WHERE clause, so rows of other KPI ids pass the
            // filter and fall into no column.
            sqlCarQueryParser.Sql(@"                            -1)
                        ");
            // Same dealer filter as in the JX subquery, applied here to the previous-month rows.
            sqlCarQueryParser.Sql("DLR_ID", "          AND (A.DLR_ID = @DLR_ID) ", DbDataType.String);
            // Grouping by series, intent level and KPI id lets each CASE test KPIS_ID and
            // INTENT_LEVEL_CODE on a whole group and sum its values. For example, KPI 10 groups
            // with intent 'H' summing to 3 and 'A' to 2 give H 3 and A 2, while intent levels
            // other than H, A and B reach no column. KPI 13 groups of every intent level are added
            // into DD by the outer SUM per series. The INNER JOIN then drops any series with no
            // row at all in this window.
            sqlCarQueryParser.Sql(@"          AND (A.BASE_CAR_SERIES_CODE IN ('10C1', 'S10C1', '10D1', '10D2', '123',
                                       'N171', 'NN1', 'ZE02', 'QCA', 'QCB'))   /*基准车系编号*/
                                   GROUP BY A.BASE_CAR_SERIES_CODE, A.INTENT_LEVEL_CODE, A.KPIS_ID)
                           GROUP BY BASE_CAR_SERIES_CODE) KH
                            ON JX.BASE_CAR_SERIES_CODE = KH.BASE_CAR_SERIES_CODE
                          LEFT JOIN (SELECT BASE_CAR_SERIES_CODE,
                                            SUM(PLANSH) PLANSH,
                                            SUM(PLANZH) PLANZH,
                                            SUM(PLANXI) PLANXI,
                                            SUM(PLANYU) PLANYU,
                                            SUM(PLANSY) PLANSY
                                       FROM (SELECT BASE_CAR_SERIES_CODE,
                                            CASE
                        ");
            // As in the first query, YEAR_MONTH is compared against the two-digit month only.
            sqlCarQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS, ", DbDataType.String);
            // The plan here is per series, taken from T_VE_CAP_CA_KPIS_PLAN_TAKE, with
            // BEFORE_PLAN_QTY as the first-period plan PLANSH. Rows of other months give null and
            // are skipped by the outer SUM.
            sqlCarQueryParser.Sql(@"                                                                                    'YYYY-MM-DD')) + 1,
                                                                                           -1),
                                                                                'MM')) THEN
                                               B.BEFORE_PLAN_QTY
                                            END AS PLANSH,
                                            CASE
                        ");
            // MIDDLE_PLAN_QTY supplies the middle-period plan PLANZH from rows of d's month.
            sqlCarQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS, ", DbDataType.String);
            sqlCarQueryParser.Sql(@"                                                                                    'YYYY-MM-DD')) + 1,
                                                                                           -1),
                                                                                'MM')) THEN
                                               B.MIDDLE_PLAN_QTY
                                            END AS PLANZH,
                                            CASE
                        ");
            // AFTER_PLAN_QTY supplies the last-period plan PLANXI.
            sqlCarQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS, ", DbDataType.String);
            sqlCarQueryParser.Sql(@"                                                                                    'YYYY-MM-DD')) + 1,
                                                                                           -1),
                                                                                'MM')) THEN
                                               B.AFTER_PLAN_QTY
                                            END AS PLANXI,
                                            CASE
                        ");
            // PLANYU adds the three quantities row by row before the outer SUM. A row holding 10,
            // 12 and 8 adds 30 to PLANYU, while a row with any null quantity adds nothing to it.
            // PLANYU is the divisor of LV for the series.
            sqlCarQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS, ", DbDataType.String);
            sqlCarQueryParser.Sql(@"                                                                                    'YYYY-MM-DD')) + 1,
                                                                                           -1),
                                                                                'MM')) THEN
                                               (B.BEFORE_PLAN_QTY + B.MIDDLE_PLAN_QTY +
                                               B.AFTER_PLAN_QTY)
                                            END
                                            
                                            AS PLANYU,
                                            CASE
                        ");
            // PLANSY uses the same row sum for the previous month's two-digit number, which is
            // '12' for d in January.
            sqlCarQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS, ", DbDataType.String);
            sqlCarQueryParser.Sql(@"                                                                                    'YYYY-MM-DD')) + 1,
                                                                                           -2),
                                                                                'MM')) THEN
                                               (B.BEFORE_PLAN_QTY + B.MIDDLE_PLAN_QTY +
                                               B.AFTER_PLAN_QTY)
                                            END AS
                                            
                                            PLANSY
                                     
                                       FROM T_VE_CAP_CA_KPIS_PLAN_TAKE B
                                      WHERE 1 = 1
                                     AND B.BASE_CAR_SERIES_CODE IN
                                         ('10C1', 'S10C1', '10D1', '10D2', '123', 'N171', 'NN1',
                                          'ZE02', 'QCA', 'QCB')  /*基准车系编号*/
                        ");
            // The dealer filter is placed inside the plan subquery. The join to JX is then on
            // series code only.
            sqlCarQueryParser.Sql("DLR_ID", "             AND DLR_ID = @DLR_ID", DbDataType.String);
            // The LEFT JOIN keeps a series that has actuals and KH rows but no plan row. Its plan
            // columns are then null, so its LV is blank.
            sqlCarQueryParser.Sql(@"             ) GROUP BY BASE_CAR_SERIES_CODE)   /*专营店ID*/
                        PLAND
                            ON JX.BASE_CAR_SERIES_CODE = PLAND.BASE_CAR_SERIES_CODE
                        ");
            // Second result: the per series table, stored under "CheXing".
            DataTable dt = sqlCarQueryParser.Query(dicParam, null);
            // dt holds one row for each series code in the fixed list that has KPI 13 rows of any
            // date for the dealer and at least one row of any KPI in the previous month.
            dicResult["CheXing"] = dt;


            //加入交车信息查询SQL
            SqlQueryParser sqlJXQueryParser = new SqlQueryParser();
            // Third query: the delivery and order KPIs listed in NEMETABLE against the 3M plan
            // table. The KPIS_ID IN list below must match the ids listed here, or named rows lose
            // their figures or unnamed ids surface with no name.
            string structCarJX = @"SELECT '月交车计划' TITLE,
                               NEMETABLE.NAME AS KPINAME,
                               SH,
                               ZH,
                               XI,
                               YU,
                               SY,
                               PLAND.上旬计划 PLANSH,
                               PLAND.中旬计划 PLANZH,
                               PLAND.下旬计划 PLANXI,
                               PLAND.月计划 PLANYU,
                               PLAND.上月计划 PLANSY,
                               DECODE(NVL(PLAND.月计划, 0), 0, '', YU / PLAND.月计划) LV
                          FROM (SELECT 13 AS ID, '交车总数' AS NAME
                                  FROM DUAL
                                UNION
                                SELECT 31, '新增订单交车'
                                  FROM DUAL
                                UNION
                                SELECT 11, '展厅新增意向客户产生订单'
                                  FROM DUAL
                                UNION
                                SELECT 24, '展厅交车'
                                  FROM DUAL
                                UNION
                                SELECT 12, '展厅留存意向客户产生订单'
                                  FROM DUAL
                                UNION
                                SELECT 21, '展厅留存订单'
                                  FROM DUAL
                                UNION
                                SELECT 20, '展厅新增订单合计'
                                  FROM DUAL
                                UNION
                                SELECT 30, '留存订单交车'
                                  FROM DUAL
                                UNION
                                SELECT 23, '大客户交车HT'
                                  FROM DUAL
                                UNION
                                SELECT 29, '直营二级网点交车'
                                  FROM DUAL
                                UNION
                                SELECT 33, '非直营二级网点交车' FROM DUAL) NEMETABLE
                          FULL JOIN (SELECT KPIS_ID,
                                            DLR_ID,
                                            
                                            SUM(上旬) SH,
                                            SUM(中旬) ZH,
                                            SUM(下旬) XI,
                                            SUM(月) YU,
                                            SUM(上月) SY
                                       FROM (SELECT KPIS_ID,
                                                    DLR_ID,
                                                    
                                                    CASE
                                                      WHEN A.KPIS_DATE BETWEEN
                        ";
            // The date fragments follow the same period arithmetic as the first query.
            sqlJXQueryParser.Sql(structCarJX);
            // The structure matches the first query, with eleven KPI ids instead of four. The date
            // arithmetic is the same, so a change to the windows has to be made in all four
            // statements this class builds.
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            sqlJXQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 1,
                                                                      -1) AND
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // Day 10 closes the first period, using the same +10 and one-month shift as before.
            sqlJXQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 10,
                                                                      -1) THEN
                                                       SUM(A.KPIS_VALUE)
                                                    END AS 上旬,
                                                    CASE
                                                      WHEN A.KPIS_DATE BETWEEN
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            sqlJXQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 11,
                                                                      -1) AND
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // Day 20 closes the second period, which therefore always spans ten dates.
            sqlJXQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 20,
                                                                      -1) THEN
                                                       SUM(A.KPIS_VALUE)
                                                    END AS 中旬,
                                                    CASE
                                                      WHEN A.KPIS_DATE BETWEEN
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            sqlJXQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 21,
                                                                      -1) AND
                        ");
            // The third period ends on the month's last day, read directly from LAST_DAY(d).
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   LAST_DAY(TO_DATE(@ADD_MONTHS, 'YYYY-MM-DD')) THEN", DbDataType.String);
            sqlJXQueryParser.Sql(@"                               SUM(A.KPIS_VALUE)
                                                    END AS 下旬,
                                                    CASE
                                                      WHEN A.KPIS_DATE BETWEEN
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            sqlJXQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 1,
                                                                      -1) AND
                        ");
            // The month total ends on LAST_DAY(d) and becomes YU, the LV numerator for each KPI
            // row.
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   LAST_DAY(TO_DATE(@ADD_MONTHS, 'YYYY-MM-DD')) THEN", DbDataType.String);
            sqlJXQueryParser.Sql(@"                               SUM(A.KPIS_VALUE)
                                                    END AS 月,
                                                    CASE
                                                      WHEN A.KPIS_DATE BETWEEN
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // The -2 shift on the day-1 date opens the previous-month window, crossing into the
            // prior year for d in January.
            sqlJXQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 1,
                                                                      -2) AND
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // The upper bound is the previous month's last day, because ADD_MONTHS maps a month
            // end onto a month end.
            sqlJXQueryParser.Sql(@"                                                               'YYYY-MM-DD')),
                                                                      -1) THEN
                                                       SUM(A.KPIS_VALUE)
                                                    END AS 上月
                                               FROM T_VE_CAP_KPIS_DATE_SUM A
                                              WHERE KPIS_ID IN
                                                    (11, 12, 20, 21, 30, 31, 24, 23, 13, 29, 33)
                        ");
            // Restricts the KPI totals to the dealer given by DLR_ID.
            sqlJXQueryParser.Sql("DLR_ID", "                        AND (A.DLR_ID =@DLR_ID)", DbDataType.String);
            // The WHERE list and NEMETABLE hold the same eleven ids, and only one dealer is read,
            // so the FULL JOIN returns eleven rows, one per name, including ids with no figures at
            // all.
            sqlJXQueryParser.Sql(@"                      GROUP BY KPIS_ID, DLR_ID, A.KPIS_DATE)
                                      GROUP BY KPIS_ID, DLR_ID) KPI
                            ON KPI.KPIS_ID = NEMETABLE.ID
                          LEFT JOIN (SELECT DLR_ID,
                                            SUM(上旬计划) 上旬计划,
                                            SUM(中旬计划) 中旬计划,
                                            SUM(下旬计划) 下旬计划,
                                            SUM(月计划) 月计划,
                                            SUM(上月计划) 上月计划
                                       FROM (SELECT DLR_ID,
                                            CASE
                        ");
            // The plan columns come from BEFORE/MIDDLE/AFTER_PLAN_QTY for the first, second and
            // third periods. The month plan is their sum, so a null in any one of them makes the
            // month plan and LV blank.
            sqlJXQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // The plan source here is T_VE_CA_KPIS_PLAN_3M, and its quantities are not split by
            // KPI. The subquery groups only by dealer, so every KPI row with figures shares the
            // same plan totals.
            sqlJXQueryParser.Sql(@"                                                                            'YYYY-MM-DD')) + 1,
                                                                                   -1),
                                                                        'MM')) THEN
                                               B.BEFORE_PLAN_QTY
                                            END AS 上旬计划,
                                            CASE
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            sqlJXQueryParser.Sql(@"                                                                            'YYYY-MM-DD')) + 1,
                                                                                   -1),
                                                                        'MM')) THEN
                                               B.MIDDLE_PLAN_QTY
                                            END AS 中旬计划,
                                            CASE
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            sqlJXQueryParser.Sql(@"                                                                            'YYYY-MM-DD')) + 1,
                                                                                   -1),
                                                                        'MM')) THEN
                                               B.AFTER_PLAN_QTY
                                            END AS 下旬计划,
                                            CASE
                        ");
            // If the dealer's plan rows for d's month sum to 120 and KPI 13 has YU 60, that row's
            // LV is 0.5. KPI 31 with YU 30 gets 0.25 against the same 120.
            sqlJXQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            sqlJXQueryParser.Sql(@"                                                                            'YYYY-MM-DD')) + 1,
                                                                                   -1),
                                                                        'MM')) THEN
                                               (B.BEFORE_PLAN_QTY + B.MIDDLE_PLAN_QTY + B.AFTER_PLAN_QTY)
                                            END
                                            
                                            AS 月计划,
                                            CASE
                        ");
            // The previous month's plan, summed over every listed PLAN_TYPE, is shown as PLANSY
            // and is not used in LV.
            sqlJXQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            sqlJXQueryParser.Sql(@"                                                                            'YYYY-MM-DD')) + 1,
                                                                                   -2),
                                                                        'MM')) THEN
                                               (B.BEFORE_PLAN_QTY + B.MIDDLE_PLAN_QTY + B.AFTER_PLAN_QTY)
                                            END AS
                                            
                                            上月计划
                                     
                                       FROM T_VE_CA_KPIS_PLAN_3M B
                                      WHERE B.PLAN_TYPE IN (1, 2, 3, 4, 5, 6, 7, 8, 9, 10)
                        ");
            // Rows of PLAN_TYPE 1 to 10 are summed together, so the plan figures do not
            // distinguish between plan types.
            sqlJXQueryParser.Sql("DLR_ID", "                AND (DLR_ID = @DLR_ID)  /*专营店*/", DbDataType.String);
            // The join is on dealer only. A named KPI with no actual rows has a null KPI.DLR_ID
            // and therefore gets null plan columns and a blank LV.
            sqlJXQueryParser.Sql(@"                ) GROUP BY DLR_ID) PLAND
                            ON KPI.DLR_ID = PLAND.DLR_ID
                        ");

            // Third result: the delivery KPIs against the period plan, stored under "Base_Car".
            DataTable dtJX = sqlJXQueryParser.Query(dicParam, null);
            // dtJX holds the eleven KPI rows for the dealer, each carrying the dealer-wide plan
            // figures when it has actuals.
            dicResult["Base_Car"] = dtJX;

            // All three statements have run by this point, one after another. An exception from
            // any Query call leaves the method without returning a dictionary, since none is
            // caught here.
            return dicResult;
          
        }

        /// <summary>
        /// Builds the same statement as the third query of QueryMonthSalePlan and returns only that
        /// table. A change to either copy has to be repeated in the other to keep both outputs the
        /// same.
        /// </summary>
        public DataTable QueryXX(IDictionary<string, string> dicParam)
        {
            //加入交车信息查询SQL
            SqlQueryParser sqlJXQueryParser = new SqlQueryParser();
            // The KPI ids in NEMETABLE and in the KPIS_ID IN list below must stay in step.
            string structCarJX = @"SELECT '月交车计划' TITLE,
                               NEMETABLE.NAME AS KPINAME,
                               SH,
                               ZH,
                               XI,
                               YU,
                               SY,
                               PLAND.上旬计划 PLANSH,
                               PLAND.中旬计划 PLANZH,
                               PLAND.下旬计划 PLANXI,
                               PLAND.月计划 PLANYU,
                               PLAND.上月计划 PLANSY,
                               DECODE(NVL(PLAND.月计划, 0), 0, '', YU / PLAND.月计划) LV
                          FROM (SELECT 13 AS ID, '交车总数' AS NAME
                                  FROM DUAL
                                UNION
                                SELECT 31, '新增订单交车'
                                  FROM DUAL
                                UNION
                                SELECT 11, '展厅新增意向客户产生订单'
                                  FROM DUAL
                                UNION
                                SELECT 24, '展厅交车'
                                  FROM DUAL
                                UNION
                                SELECT 12, '展厅留存意向客户产生订单'
                                  FROM DUAL
                                UNION
                                SELECT 21, '展厅留存订单'
                                  FROM DUAL
                                UNION
                                SELECT 20, '展厅新增订单合计'
                                  FROM DUAL
                                UNION
                                SELECT 30, '留存订单交车'
                                  FROM DUAL
                                UNION
                                SELECT 23, '大客户交车HT'
                                  FROM DUAL
                                UNION
                                SELECT 29, '直营二级网点交车'
                                  FROM DUAL
                                UNION
                                SELECT 33, '非直营二级网点交车' FROM DUAL) NEMETABLE
                          FULL JOIN (SELECT KPIS_ID,
                                            DLR_ID,
                                            
                                            SUM(上旬) SH,
                                            SUM(中旬) ZH,
                                            SUM(下旬) XI,
                                            SUM(月) YU,
                                            SUM(上月) SY
                                       FROM (SELECT KPIS_ID,
                                                    DLR_ID,
                                                    
                                                    CASE
                                                      WHEN A.KPIS_DATE BETWEEN
                        ";
            // The pieces are appended in order to form one statement. The periods are days 1-10,
            // 11-20, 21 to month end, the whole month, and day 1 to the last day of the previous
            // month.
            sqlJXQueryParser.Sql(structCarJX);
            // Fragments are added in the same order as in the third statement of
            // QueryMonthSalePlan. This first bound is day 1 of d's month, formed as LAST_DAY(d) +
            // 1 shifted back one month.
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            sqlJXQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 1,
                                                                      -1) AND
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // The +10 bound, shifted back a month, closes the first period on day 10.
            sqlJXQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 10,
                                                                      -1) THEN
                                                       SUM(A.KPIS_VALUE)
                                                    END AS 上旬,
                                                    CASE
                                                      WHEN A.KPIS_DATE BETWEEN
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // Day 11 starts the second period, directly after the first.
            sqlJXQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 11,
                                                                      -1) AND
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // Day 20 closes the second period.
            sqlJXQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 20,
                                                                      -1) THEN
                                                       SUM(A.KPIS_VALUE)
                                                    END AS 中旬,
                                                    CASE
                                                      WHEN A.KPIS_DATE BETWEEN
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // Day 21 starts the third period, which runs to LAST_DAY(d).
            sqlJXQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 21,
                                                                      -1) AND
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   LAST_DAY(TO_DATE(@ADD_MONTHS, 'YYYY-MM-DD')) THEN", DbDataType.String);
            sqlJXQueryParser.Sql(@"                               SUM(A.KPIS_VALUE)
                                                    END AS 下旬,
                                                    CASE
                                                      WHEN A.KPIS_DATE BETWEEN
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // The month column spans day 1 to LAST_DAY(d), so each date inside the month counts in
            // its period and in YU.
            sqlJXQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 1,
                                                                      -1) AND
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   LAST_DAY(TO_DATE(@ADD_MONTHS, 'YYYY-MM-DD')) THEN", DbDataType.String);
            sqlJXQueryParser.Sql(@"                               SUM(A.KPIS_VALUE)
                                                    END AS 月,
                                                    CASE
                                                      WHEN A.KPIS_DATE BETWEEN
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // The -2 shift on the day-1 date opens the previous-month window.
            sqlJXQueryParser.Sql(@"                                                               'YYYY-MM-DD')) + 1,
                                                                      -2) AND
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                                   ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // The upper bound is the previous month's last day; for d in March that is day 28 or
            // 29 of February.
            sqlJXQueryParser.Sql(@"                                                               'YYYY-MM-DD')),
                                                                      -1) THEN
                                                       SUM(A.KPIS_VALUE)
                                                    END AS 上月
                                               FROM T_VE_CAP_KPIS_DATE_SUM A
                                              WHERE KPIS_ID IN
                                                    (11, 12, 20, 21, 30, 31, 24, 23, 13, 29, 33)
                        ");
            // Only this dealer's KPI rows are grouped.
            sqlJXQueryParser.Sql("DLR_ID", "                        AND (A.DLR_ID =@DLR_ID)", DbDataType.String);
            // The inner grouping per KPI, dealer and date feeds the CASE expressions, and the
            // outer grouping per KPI and dealer adds the dates up into one row per KPI.
            sqlJXQueryParser.Sql(@"                      GROUP BY KPIS_ID, DLR_ID, A.KPIS_DATE)
                                      GROUP BY KPIS_ID, DLR_ID) KPI
                            ON KPI.KPIS_ID = NEMETABLE.ID
                          LEFT JOIN (SELECT DLR_ID,
                                            SUM(上旬计划) 上旬计划,
                                            SUM(中旬计划) 中旬计划,
                                            SUM(下旬计划) 下旬计划,
                                            SUM(月计划) 月计划,
                                            SUM(上月计划) 上月计划
                                       FROM (SELECT DLR_ID,
                                            CASE
                        ");
            // Plan rows match on the two-digit month of d only. -2 selects the previous month,
            // which is '12' when d is in January.
            sqlJXQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // BEFORE_PLAN_QTY of the rows for d's month becomes the first-period plan.
            sqlJXQueryParser.Sql(@"                                                                            'YYYY-MM-DD')) + 1,
                                                                                   -1),
                                                                        'MM')) THEN
                                               B.BEFORE_PLAN_QTY
                                            END AS 上旬计划,
                                            CASE
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            sqlJXQueryParser.Sql(@"                                                                            'YYYY-MM-DD')) + 1,
                                                                                   -1),
                                                                        'MM')) THEN
                                               B.MIDDLE_PLAN_QTY
                                            END AS 中旬计划,
                                            CASE
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            sqlJXQueryParser.Sql(@"                                                                            'YYYY-MM-DD')) + 1,
                                                                                   -1),
                                                                        'MM')) THEN
                                               B.AFTER_PLAN_QTY
                                            END AS 下旬计划,
                                            CASE
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            // The month plan is the row sum of the three period quantities, and it divides YU in
            // LV.
            sqlJXQueryParser.Sql(@"                                                                            'YYYY-MM-DD')) + 1,
                                                                                   -1),
                                                                        'MM')) THEN
                                               (B.BEFORE_PLAN_QTY + B.MIDDLE_PLAN_QTY + B.AFTER_PLAN_QTY)
                                            END
                                            
                                            AS 月计划,
                                            CASE
                        ");
            sqlJXQueryParser.Sql("ADD_MONTHS", "                      WHEN B.YEAR_MONTH = TO_CHAR(TRUNC(ADD_MONTHS(LAST_DAY(TO_DATE(@ADD_MONTHS,", DbDataType.String);
            sqlJXQueryParser.Sql(@"                                                                            'YYYY-MM-DD')) + 1,
                                                                                   -2),
                                                                        'MM')) THEN
                                               (B.BEFORE_PLAN_QTY + B.MIDDLE_PLAN_QTY + B.AFTER_PLAN_QTY)
                                            END AS
                                            
                                            上月计划
                                     
                                       FROM T_VE_CA_KPIS_PLAN_3M B
                                      WHERE B.PLAN_TYPE IN (1, 2, 3, 4, 5, 6, 7, 8, 9, 10)
                        ");
            // Only the dealer's plan rows are summed.
            sqlJXQueryParser.Sql("DLR_ID", "                AND (DLR_ID = @DLR_ID)  /*专营店*/", DbDataType.String);
            // PLAND holds one row for the dealer and is attached to every KPI row that has actual
            // figures. The returned table has the same eleven rows and the same columns as the
            // Base_Car table.
            sqlJXQueryParser.Sql(@"                ) GROUP BY DLR_ID) PLAND
                            ON KPI.DLR_ID = PLAND.DLR_ID
                        ");

            // Runs with the same dicParam keys as QueryMonthSalePlan: ADD_MONTHS as a 'YYYY-MM-DD'
            // string and DLR_ID.
            return sqlJXQueryParser.Query(dicParam, null);
        }

    }
}
