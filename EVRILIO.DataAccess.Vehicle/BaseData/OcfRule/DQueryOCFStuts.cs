/*
 * Builds Oracle reports of OCF quota figures per configuration ID, pivoted into one column per
 * working day or per week, and returns the calendar rows a caller needs to draw the matching table
 * headers. Each method assembles its SQL through a new SqlQueryParser and runs it with Query,
 * passing the caller's dictionary. QueryOCFStuts runs QueryObjctDayParams first and pastes its
 * comma-joined list of quoted dates into the PIVOT IN clause; QueryOCFStutsWeek does the same with
 * QueryObjectWeekParams. Every query here uses one period rule: from the first day of the month
 * holding the earliest date of the target week recorded for today's working week, with no upper
 * limit. QueryObjectData and QueryObjectDataWeek return month, week and day rows over that same
 * period.
 */
using System.Data;
using System.Collections.Generic;
using EVRILIO.Tools;
namespace EVRILIO.DataAccess.Vehicle.BaseData.OcfRule
{
    /// <summary>
    /// Has no fields, so calls share no state and can be made in any order on any instance. Each
    /// pivot report costs two database round trips: the header query with an empty dictionary, then
    /// the report itself. The header methods are public, so a caller can fetch the same column list
    /// the report was built from, as long as the calendar tables do not change between the two
    /// calls. Because the period has no upper limit, the number of pivot columns grows with every
    /// later month entered in the calendar tables.
    /// </summary>
    public class DQueryOcfStuts
    {
        /// <summary>
        /// OCF
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryOCFStuts(IDictionary<string, string> dicParam)
        {
            // The date header query runs first because its result becomes the PIVOT column list
            // below. Oracle PIVOT needs literal IN values, so the list is formatted into the SQL
            // text rather than bound as a parameter.
            DataTable dtObjctDayParams = QueryObjctDayParams(new Dictionary<string, string>());
            // The scalar subquery inside TRUNC sets the period start. It takes today's enabled
            // T_VE_BU_EMP_D row (JOB_DATE = TRUNC(SYSDATE)), the T_VE_BU_EMP_W rows of the same
            // master and week, and then every enabled job date in the week and year those rows
            // name as OBJECT_WEEK and OBJECT_YEAR. MIN picks the earliest and the YYYYMM round
            // trip moves it to the first of its month, so an earliest date on the 17th gives a
            // bound on the 1st. With no row for today, MIN is null and no detail row passes the
            // test.
            var sqlQ = new SqlQueryParser();
            // The result is one row per OCF_NUM_M_ID and TYPE, with one column per working day.
            // TYPE is 'OCF' for the quota total, '订单' for assigned orders and '余量' for the
            // remaining quantity. The three branches are stacked with UNION ALL and then pivoted
            // on CREATED_DATE.
            sqlQ.Sql(@"SELECT *
                          FROM (SELECT AA.OCF_NUM_M_ID,
                                       AA.CAR_BRAND_CN,
                                       AA.FACTORY_CODE,
                                       AA.BASE_SERIES_CODE,
                                       AA.BOX_CODE,
                                       AA.RECOGNITION_CODE,
                                       BB.CREATED_DATE,
                                       BB.TOTALNUM NUM,
                                       'OCF' TYPE
                                  FROM (SELECT DISTINCT M.OCF_NUM_M_ID,
                                                        BR.CAR_BRAND_CN,
                                                        M.FACTORY_CODE,
                                                        M.BASE_SERIES_CODE,
                                                        M.BOX_CODE,
                                                        M.RECOGNITION_CODE
                                          FROM T_VE_BU_OCF_NUM_M M,
                                               T_VE_BU_OCF_NUM_D D,
                                               T_MDM_CAR_BRAND   BR
                                         WHERE M.OCF_NUM_M_ID = D.OCF_NUM_M_ID
                                           AND M.IS_ENABLE = '1'
                                           AND D.IS_ENABLE = '1'
                                           AND M.CAR_BRAND = BR.CAR_BRAND_CODE
                                           AND D.CREATED_DATE >=
                                               TRUNC(TO_DATE((SELECT TO_CHAR(MIN(DD.JOB_DATE),
                                                                            'YYYYMM')
                                                               FROM T_VE_BU_EMP_W W,
                                                                    T_VE_BU_EMP_D D,
                                                                    T_VE_BU_EMP_M M,
                                                                    T_VE_BU_EMP_D DD,
                                                                    T_VE_BU_EMP_M MM
                                                              WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                                                AND D.PASS_COUNT_WEEK =
                                                                    W.PASS_COUNT_WEEK
                                                                AND M.EMP_M_ID = D.EMP_M_ID
                                                                AND W.EMP_M_ID = M.EMP_M_ID
                                                                AND MM.EMP_M_ID = DD.EMP_M_ID
                                                                AND DD.PASS_COUNT_WEEK =
                                                                    W.OBJECT_WEEK
                                                                AND MM.JOB_YEAR = W.OBJECT_YEAR
                                                                AND W.IS_ENABLE = '1'
                                                                AND M.IS_ENABLE = '1'
                                                                AND D.IS_ENABLE = '1'
                                                                AND DD.IS_ENABLE = '1'
                                                                AND MM.IS_ENABLE = '1'),
                                                             'YYYYMM'),
                                                     'MM')
                        ");
            // The same four filters are repeated in every subquery. Each list of IDs (AA) and each
            // aggregate then covers the same set of quota rows. A filter added to one subquery and
            // not its partner gives IDs with empty values, or drops aggregates.
            sqlQ.Sql("CAR_BRAND_CODE", "                   AND BR.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // FACTORY_CODE and BASE_SERIES_CODE go into IN lists, so they can carry several codes.
            // BOX_CODE and brand are compared for equality with a single value.
            sqlQ.Sql("FACTORY_CODE", "                   AND M.FACTORY_CODE IN (@FACTORY_CODE)");
            // AA joins each master to its details only to test that an enabled detail row exists
            // in the period. That join yields one row per detail, and DISTINCT folds them back to
            // one row per ID, so the LEFT JOIN below pairs each aggregate row with its ID once.
            // Without it, an ID with 5 detail rows would carry each of its day values 5 times into
            // the stacked rows before the PIVOT.
            sqlQ.Sql("BASE_SERIES_CODE", "                   AND M.BASE_SERIES_CODE IN (@BASE_SERIES_CODE)");
            // These fragments end AA's WHERE clause: each begins with AND and extends the
            // conditions above it, and the text appended next opens with AA's ORDER BY. A new
            // filter for the ID list has to be appended here, before that text, or it would follow
            // ORDER BY and make the statement invalid.
            sqlQ.Sql("BOX_CODE", "                   AND M.BOX_CODE = @BOX_CODE");
            // The LEFT JOIN keeps quota IDs that have no aggregate rows in the period. Such an ID
            // still yields its TYPE row, with a null date and null number, so every pivoted date
            // column is empty for it.
            sqlQ.Sql(@"                --查询条件
                                         ORDER BY M.FACTORY_CODE,
                                                  M.BASE_SERIES_CODE,
                                                  M.BOX_CODE,
                                                  M.RECOGNITION_CODE) AA
                                  LEFT JOIN (SELECT M.OCF_NUM_M_ID,
                                                   BR.CAR_BRAND_CN,
                                                   M.FACTORY_CODE,
                                                   M.BASE_SERIES_CODE,
                                                   M.BOX_CODE,
                                                   M.RECOGNITION_CODE,
                                                   TO_CHAR(D.CREATED_DATE, 'YYYYMMDD') AS CREATED_DATE,
                                                   SUM(D.OCF_TOTAL_NUMBER) AS TOTALNUM
                                              FROM T_VE_BU_OCF_NUM_M M,
                                                   T_VE_BU_OCF_NUM_D D,
                                                   T_MDM_CAR_BRAND   BR
                                             WHERE M.OCF_NUM_M_ID = D.OCF_NUM_M_ID
                                               AND M.IS_ENABLE = '1'
                                               AND D.IS_ENABLE = '1'
                                               AND M.CAR_BRAND = BR.CAR_BRAND_CODE
                                               AND D.CREATED_DATE >=
                                                   TRUNC(TO_DATE((SELECT TO_CHAR(MIN(DD.JOB_DATE),
                                                                                'YYYYMM')
                                                                   FROM T_VE_BU_EMP_W W,
                                                                        T_VE_BU_EMP_D D,
                                                                        T_VE_BU_EMP_M M,
                                                                        T_VE_BU_EMP_D DD,
                                                                        T_VE_BU_EMP_M MM
                                                                  WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                                                    AND D.PASS_COUNT_WEEK =
                                                                        W.PASS_COUNT_WEEK
                                                                    AND M.EMP_M_ID = D.EMP_M_ID
                                                                    AND W.EMP_M_ID = M.EMP_M_ID
                                                                    AND MM.EMP_M_ID = DD.EMP_M_ID
                                                                    AND DD.PASS_COUNT_WEEK =
                                                                        W.OBJECT_WEEK
                                                                    AND MM.JOB_YEAR = W.OBJECT_YEAR
                                                                    AND W.IS_ENABLE = '1'
                                                                    AND M.IS_ENABLE = '1'
                                                                    AND D.IS_ENABLE = '1'
                                                                    AND DD.IS_ENABLE = '1'
                                                                    AND MM.IS_ENABLE = '1'),
                                                                 'YYYYMM'),
                                                         'MM')
                        ");
            // Filters for BB, the per-day sum of OCF_TOTAL_NUMBER. They come before the GROUP BY
            // text of the next call; a condition placed after it would no longer belong to the
            // WHERE clause.
            sqlQ.Sql("CAR_BRAND_CODE", "                       AND BR.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // BB adds up only detail rows that are enabled, dated on or after the period start and
            // pass these filters, so figures an ID had in earlier months are not counted, though
            // the ID itself is listed when it also has rows inside the period.
            sqlQ.Sql("FACTORY_CODE", "                       AND M.FACTORY_CODE IN (@FACTORY_CODE)");
            // AA and BB meet only on OCF_NUM_M_ID, so the brand, factory, series, box and
            // recognition columns BB selects are not used; every output row takes them from AA.
            sqlQ.Sql("BASE_SERIES_CODE", "                       AND M.BASE_SERIES_CODE IN (@BASE_SERIES_CODE)");
            // The ORDER BY closing BB, like the one closing AA, orders a derived table only. The
            // final row order comes from the ORDER BY after the PIVOT, and the order of the date
            // columns comes from the IN list.
            sqlQ.Sql("BOX_CODE", "                       AND M.BOX_CODE = @BOX_CODE");
            // Grouping includes the raw D.CREATED_DATE, so two detail rows on the same day with
            // different time parts give two groups under the same formatted date.
            sqlQ.Sql(@"                    --查询条件
                                             GROUP BY M.OCF_NUM_M_ID,
                                                      BR.CAR_BRAND_CN,
                                                      M.FACTORY_CODE,
                                                      M.BASE_SERIES_CODE,
                                                      M.BOX_CODE,
                                                      M.RECOGNITION_CODE,
                                                      D.CREATED_DATE
                                            
                                             ORDER BY D.CREATED_DATE ASC) BB ON AA.OCF_NUM_M_ID =
                                                                                BB.OCF_NUM_M_ID
                                UNION ALL
                                SELECT AA.OCF_NUM_M_ID,
                                       AA.CAR_BRAND_CN,
                                       AA.FACTORY_CODE,
                                       AA.BASE_SERIES_CODE,
                                       AA.BOX_CODE,
                                       AA.RECOGNITION_CODE,
                                       CC.CREATED_DATE,
                                       CC.ASSNUM NUM,
                                       '订单' TYPE
                                  FROM (SELECT DISTINCT M.OCF_NUM_M_ID,
                                                        BR.CAR_BRAND_CN,
                                                        M.FACTORY_CODE,
                                                        M.BASE_SERIES_CODE,
                                                        M.BOX_CODE,
                                                        M.RECOGNITION_CODE
                                          FROM T_VE_BU_OCF_NUM_M M,
                                               T_VE_BU_OCF_NUM_D D,
                                               T_MDM_CAR_BRAND   BR
                                         WHERE M.OCF_NUM_M_ID = D.OCF_NUM_M_ID
                                           AND M.IS_ENABLE = '1'
                                           AND D.IS_ENABLE = '1'
                                           AND M.CAR_BRAND = BR.CAR_BRAND_CODE
                                           AND D.CREATED_DATE >=
                                               TRUNC(TO_DATE((SELECT TO_CHAR(MIN(DD.JOB_DATE),
                                                                            'YYYYMM')
                                                               FROM T_VE_BU_EMP_W W,
                                                                    T_VE_BU_EMP_D D,
                                                                    T_VE_BU_EMP_M M,
                                                                    T_VE_BU_EMP_D DD,
                                                                    T_VE_BU_EMP_M MM
                                                              WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                                                AND D.PASS_COUNT_WEEK =
                                                                    W.PASS_COUNT_WEEK
                                                                AND M.EMP_M_ID = D.EMP_M_ID
                                                                AND W.EMP_M_ID = M.EMP_M_ID
                                                                AND MM.EMP_M_ID = DD.EMP_M_ID
                                                                AND DD.PASS_COUNT_WEEK =
                                                                    W.OBJECT_WEEK
                                                                AND MM.JOB_YEAR = W.OBJECT_YEAR
                                                                AND W.IS_ENABLE = '1'
                                                                AND M.IS_ENABLE = '1'
                                                                AND D.IS_ENABLE = '1'
                                                                AND DD.IS_ENABLE = '1'
                                                                AND MM.IS_ENABLE = '1'),
                                                             'YYYYMM'),
                                                     'MM')
                        ");
            // Every UNION ALL branch selects the same nine columns in the same order: the six
            // attributes from AA, a date key, NUM and TYPE. A column added to one branch has to be
            // added to the other two, since the branches are stacked by position. UNION ALL also
            // keeps duplicate rows, which the PIVOT later folds.
            sqlQ.Sql("CAR_BRAND_CODE", "                   AND BR.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // With the same filters on all three ID lists, each listed ID appears in every branch,
            // so after the PIVOT groups by the non-pivot columns there are three rows per ID, one
            // per TYPE: five IDs give fifteen rows.
            sqlQ.Sql("FACTORY_CODE", "                   AND M.FACTORY_CODE IN (@FACTORY_CODE)");
            // AA lists an ID only when it has at least one enabled detail row dated from the
            // period start, because it is built from the master-detail join. An ID whose details
            // are all older or disabled is absent from every TYPE, rather than shown with empty
            // cells.
            sqlQ.Sql("BASE_SERIES_CODE", "                   AND M.BASE_SERIES_CODE IN (@BASE_SERIES_CODE)");
            // @CAR_BRAND_CODE, @FACTORY_CODE, @BASE_SERIES_CODE and @BOX_CODE bear the same names
            // as the keys passed beside them, and the dictionary reaching Query at the end is the
            // caller's dicParam, so these are the key names a caller of this method fills in.
            sqlQ.Sql("BOX_CODE", "                   AND M.BOX_CODE = @BOX_CODE");
            // This branch sums ASSIGN_NUMBER per ID and per day formatted as YYYYMMDD, which
            // matches the quoted header values used in the PIVOT list.
            sqlQ.Sql(@"                --查询条件
                                         ORDER BY BR.CAR_BRAND_CN,
                                                  M.FACTORY_CODE,
                                                  M.BASE_SERIES_CODE,
                                                  M.BOX_CODE,
                                                  M.RECOGNITION_CODE) AA
                                  LEFT JOIN (SELECT M.OCF_NUM_M_ID,
                                                    BR.CAR_BRAND_CN,
                                                    M.FACTORY_CODE,
                                                    M.BASE_SERIES_CODE,
                                                    M.BOX_CODE,
                                                    M.RECOGNITION_CODE,
                                                    TO_CHAR(D.CREATED_DATE, 'YYYYMMDD') AS CREATED_DATE,
                                                    SUM(D.ASSIGN_NUMBER) AS ASSNUM
                                               FROM T_VE_BU_OCF_NUM_M M,
                                                    T_VE_BU_OCF_NUM_D D,
                                                    T_MDM_CAR_BRAND   BR
                                              WHERE M.OCF_NUM_M_ID = D.OCF_NUM_M_ID
                                                AND M.IS_ENABLE = '1'
                                                AND D.IS_ENABLE = '1'
                                                AND M.CAR_BRAND = BR.CAR_BRAND_CODE
                                                AND D.CREATED_DATE >=
                                                    TRUNC(TO_DATE((SELECT TO_CHAR(MIN(DD.JOB_DATE),
                                                                                 'YYYYMM')
                                                                    FROM T_VE_BU_EMP_W W,
                                                                         T_VE_BU_EMP_D D,
                                                                         T_VE_BU_EMP_M M,
                                                                         T_VE_BU_EMP_D DD,
                                                                         T_VE_BU_EMP_M MM
                                                                   WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                                                     AND D.PASS_COUNT_WEEK =
                                                                         W.PASS_COUNT_WEEK
                                                                     AND M.EMP_M_ID = D.EMP_M_ID
                                                                     AND W.EMP_M_ID = M.EMP_M_ID
                                                                     AND MM.EMP_M_ID = DD.EMP_M_ID
                                                                     AND DD.PASS_COUNT_WEEK =
                                                                         W.OBJECT_WEEK
                                                                     AND MM.JOB_YEAR = W.OBJECT_YEAR
                                                                     AND W.IS_ENABLE = '1'
                                                                     AND M.IS_ENABLE = '1'
                                                                     AND D.IS_ENABLE = '1'
                                                                     AND DD.IS_ENABLE = '1'
                                                                     AND MM.IS_ENABLE = '1'),
                                                                  'YYYYMM'),
                                                          'MM')
                        ");
            // CC sums ASSIGN_NUMBER without NVL. A day whose detail rows all hold null
            // ASSIGN_NUMBER therefore gives a null '订单' cell, while the '余量' row, which wraps both
            // sums in NVL, still shows the total: with a total of 10 the two cells read null and
            // 10.
            sqlQ.Sql("CAR_BRAND_CODE", "                        AND BR.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // CC formats its date key with the same YYYYMMDD pattern as BB, so for one ID the
            // 'OCF' and '订单' figures of a day fall into the same pivot column.
            sqlQ.Sql("FACTORY_CODE", "                        AND M.FACTORY_CODE IN (@FACTORY_CODE)");
            // The date key is text, matched to the header list by string equality. A change to the
            // TO_CHAR pattern has to be made in BB, CC, DD and QueryObjctDayParams together; a key
            // that matches no header value is dropped along with its figures.
            sqlQ.Sql("BASE_SERIES_CODE", "                        AND M.BASE_SERIES_CODE IN (@BASE_SERIES_CODE)");
            sqlQ.Sql("BOX_CODE", "                        AND M.BOX_CODE = @BOX_CODE");
            // This block closes CC, joins it to the '订单' list and opens the third branch.
            // Parentheses run across Sql calls: the '(SELECT DISTINCT' opened at the end of this
            // text is closed by ') AA' in the block after the filters, so blocks and their filter
            // fragments must keep this order.
            sqlQ.Sql(@"                     
                                             --查询条件
                                              GROUP BY M.OCF_NUM_M_ID,
                                                       BR.CAR_BRAND_CN,
                                                       M.FACTORY_CODE,
                                                       M.BASE_SERIES_CODE,
                                                       M.BOX_CODE,
                                                       M.RECOGNITION_CODE,
                                                       D.CREATED_DATE
                                              ORDER BY D.CREATED_DATE ASC) CC ON AA.OCF_NUM_M_ID =
                                                                                 CC.OCF_NUM_M_ID
                                UNION ALL
                                SELECT AA.OCF_NUM_M_ID,
                                       AA.CAR_BRAND_CN,
                                       AA.FACTORY_CODE,
                                       AA.BASE_SERIES_CODE,
                                       AA.BOX_CODE,
                                       AA.RECOGNITION_CODE,
                                       DD.CREATED_DATE,
                                       DD.AVGNUM NUM,
                                       '余量' TYPE
                                  FROM (SELECT DISTINCT M.OCF_NUM_M_ID,
                                                        BR.CAR_BRAND_CN,
                                                        M.FACTORY_CODE,
                                                        M.BASE_SERIES_CODE,
                                                        M.BOX_CODE,
                                                        M.RECOGNITION_CODE
                                          FROM T_VE_BU_OCF_NUM_M M,
                                               T_VE_BU_OCF_NUM_D D,
                                               T_MDM_CAR_BRAND   BR
                                         WHERE M.OCF_NUM_M_ID = D.OCF_NUM_M_ID
                                           AND M.IS_ENABLE = '1'
                                           AND D.IS_ENABLE = '1'
                                           AND M.CAR_BRAND = BR.CAR_BRAND_CODE
                                           AND D.CREATED_DATE >=
                                               TRUNC(TO_DATE((SELECT TO_CHAR(MIN(DD.JOB_DATE),
                                                                            'YYYYMM')
                                                               FROM T_VE_BU_EMP_W W,
                                                                    T_VE_BU_EMP_D D,
                                                                    T_VE_BU_EMP_M M,
                                                                    T_VE_BU_EMP_D DD,
                                                                    T_VE_BU_EMP_M MM
                                                              WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                                                AND D.PASS_COUNT_WEEK =
                                                                    W.PASS_COUNT_WEEK
                                                                AND M.EMP_M_ID = D.EMP_M_ID
                                                                AND W.EMP_M_ID = M.EMP_M_ID
                                                                AND MM.EMP_M_ID = DD.EMP_M_ID
                                                                AND DD.PASS_COUNT_WEEK =
                                                                    W.OBJECT_WEEK
                                                                AND MM.JOB_YEAR = W.OBJECT_YEAR
                                                                AND W.IS_ENABLE = '1'
                                                                AND M.IS_ENABLE = '1'
                                                                AND D.IS_ENABLE = '1'
                                                                AND DD.IS_ENABLE = '1'
                                                                AND MM.IS_ENABLE = '1'),
                                                             'YYYYMM'),
                                                     'MM')
                        ");
            // Third copy of the ID list, for the '余量' rows, and the fifth of the six subqueries in
            // this method that take the same four filter fragments.
            sqlQ.Sql("CAR_BRAND_CODE", "                   AND BR.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            sqlQ.Sql("FACTORY_CODE", "                   AND M.FACTORY_CODE IN (@FACTORY_CODE)");
            sqlQ.Sql("BASE_SERIES_CODE", "                   AND M.BASE_SERIES_CODE IN (@BASE_SERIES_CODE)");
            sqlQ.Sql("BOX_CODE", "                   AND M.BOX_CODE = @BOX_CODE");
            // The remaining quantity is total minus assigned, each sum wrapped in NVL. A day with
            // total 10 and no assigned value gives 10 rather than null. A day with assigned 12 and
            // total 10 gives -2, because nothing clamps the result.
            sqlQ.Sql(@"                ---查询条件
                                         ORDER BY M.FACTORY_CODE,
                                                  M.BASE_SERIES_CODE,
                                                  M.BOX_CODE,
                                                  M.RECOGNITION_CODE) AA
                                  LEFT JOIN (SELECT M.OCF_NUM_M_ID,
                                                    BR.CAR_BRAND_CN,
                                                    M.FACTORY_CODE,
                                                    M.BASE_SERIES_CODE,
                                                    M.BOX_CODE,
                                                    M.RECOGNITION_CODE,
                                                    TO_CHAR(D.CREATED_DATE, 'YYYYMMDD') AS CREATED_DATE,
                                                    NVL(SUM(D.OCF_TOTAL_NUMBER), 0) -
                                                    NVL(SUM(D.ASSIGN_NUMBER), 0) AS AVGNUM
                                               FROM T_VE_BU_OCF_NUM_M M,
                                                    T_VE_BU_OCF_NUM_D D,
                                                    T_MDM_CAR_BRAND   BR
                                              WHERE M.OCF_NUM_M_ID = D.OCF_NUM_M_ID
                                                AND M.IS_ENABLE = '1'
                                                AND D.IS_ENABLE = '1'
                                                AND M.CAR_BRAND = BR.CAR_BRAND_CODE
                                                AND D.CREATED_DATE >=
                                                    TRUNC(TO_DATE((SELECT TO_CHAR(MIN(DD.JOB_DATE),
                                                                                 'YYYYMM')
                                                                    FROM T_VE_BU_EMP_W W,
                                                                         T_VE_BU_EMP_D D,
                                                                         T_VE_BU_EMP_M M,
                                                                         T_VE_BU_EMP_D DD,
                                                                         T_VE_BU_EMP_M MM
                                                                   WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                                                     AND D.PASS_COUNT_WEEK =
                                                                         W.PASS_COUNT_WEEK
                                                                     AND M.EMP_M_ID = D.EMP_M_ID
                                                                     AND W.EMP_M_ID = M.EMP_M_ID
                                                                     AND MM.EMP_M_ID = DD.EMP_M_ID
                                                                     AND DD.PASS_COUNT_WEEK =
                                                                         W.OBJECT_WEEK
                                                                     AND MM.JOB_YEAR = W.OBJECT_YEAR
                                                                     AND W.IS_ENABLE = '1'
                                                                     AND M.IS_ENABLE = '1'
                                                                     AND D.IS_ENABLE = '1'
                                                                     AND DD.IS_ENABLE = '1'
                                                                     AND MM.IS_ENABLE = '1'),
                                                                  'YYYYMM'),
                                                          'MM')
                        ");
            // Inside the scalar subquery, D, M, DD and MM name calendar tables; that scope is
            // separate from the enclosing query, where D and M are the OCF detail and master
            // tables and DD is the derived table of remaining quantities closed in the next block.
            sqlQ.Sql("CAR_BRAND_CODE", "                        AND BR.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // AVGNUM is computed within each group from that group's own sums, so a cell is that
            // day's total minus that day's assigned amount, not a running balance: total 10 and
            // assigned 4 show 6 whatever earlier days held.
            sqlQ.Sql("FACTORY_CODE", "                        AND M.FACTORY_CODE IN (@FACTORY_CODE)");
            // When one day splits into several groups because of time parts, the PIVOT's MAX keeps
            // the largest of them rather than their sum: 'OCF' groups of 4 and 6 on one day show
            // 6.
            sqlQ.Sql("BASE_SERIES_CODE", "                        AND M.BASE_SERIES_CODE IN (@BASE_SERIES_CODE)");
            // The next block goes through string.Format, so any brace added to its SQL text has to
            // be written doubled. {0} receives the first cell of the header row, and its quoted
            // YYYYMMDD values become the date columns in the order listed.
            sqlQ.Sql("BOX_CODE", "                        AND M.BOX_CODE = @BOX_CODE");
            // PIVOT MAX(NUM) turns each CREATED_DATE value listed in {0} into its own column.
            // Dates not in the header list are dropped. MAX only matters when several rows share
            // an ID, TYPE and date; otherwise it returns the single value.
            sqlQ.Sql(string.Format(@"                     --查询条件
                                              GROUP BY M.OCF_NUM_M_ID,
                                                       BR.CAR_BRAND_CN,
                                                       M.FACTORY_CODE,
                                                       M.BASE_SERIES_CODE,
                                                       M.BOX_CODE,
                                                       M.RECOGNITION_CODE,
                                                       D.CREATED_DATE
                                              ORDER BY D.CREATED_DATE ASC) DD ON AA.OCF_NUM_M_ID =
                                                                                 DD.OCF_NUM_M_ID) EE PIVOT(MAX(NUM) FOR CREATED_DATE IN ({0})) KK
                         ORDER BY OCF_NUM_M_ID,
                                  FACTORY_CODE,
                                  BASE_SERIES_CODE,
                                  BOX_CODE,
                                  RECOGNITION_CODE,
                                  TYPE
                        ", dtObjctDayParams.Rows[0][0].ToString()));
            // Runs the assembled statement with the caller's dictionary. The header query ran with
            // an empty one, so the set of date columns does not depend on the filters: an ID with
            // no figures on a listed day still has that column, holding null. SELECT * returns the
            // seven non-pivot columns and then one column per header value, so a header of 40
            // working days gives 47 columns.
            return sqlQ.Query(dicParam);
        }
        /// <summary>
        /// 获取ocf表头
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryObjctDayParams(IDictionary<string, string> dicParam)
        {

            // The SQL has no @ placeholders, so nothing in dicParam is referenced by it, and
            // QueryOCFStuts passes an empty dictionary. A day qualifies by the JOB_YEAR and
            // JOB_MONTH of its master row, read together as YYYYMM and compared with the start
            // month, not by JOB_DATE itself.
            var sqlQ = new SqlQueryParser();
            // Builds the day header for QueryOCFStuts. It returns one row whose single column,
            // SCDATES, holds every enabled working day from the period's start month onward. Each
            // day is formatted YYYYMMDD and wrapped in single quotes so the value can be pasted
            // into a PIVOT IN clause.
            sqlQ.Sql(@"SELECT WMSYS.WM_CONCAT('''' || SCDATE || '''') AS SCDATES
  FROM (SELECT TO_CHAR(A.JOB_DATE, 'YYYYMMDD') AS SCDATE
          FROM (SELECT DISTINCT M.JOB_YEAR || '-' || M.JOB_MONTH AS MONTHS,
                                D.PASS_COUNT_WEEK AS WEEK,
                                D.JOB_DATE
                  FROM T_VE_BU_EMP_M M, T_VE_BU_EMP_D D
                 WHERE M.IS_ENABLE = '1'
                   AND D.IS_ENABLE = '1'
                   AND M.EMP_M_ID = D.EMP_M_ID
                   AND TO_DATE(M.JOB_YEAR || M.JOB_MONTH, 'YYYYMM') >=
                       TO_DATE((SELECT TO_CHAR(MIN(DD.JOB_DATE), 'YYYYMM')
                                 FROM T_VE_BU_EMP_W W,
                                      T_VE_BU_EMP_D D,
                                      T_VE_BU_EMP_M M,
                                      T_VE_BU_EMP_D DD,
                                      T_VE_BU_EMP_M MM
                                WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                  AND D.PASS_COUNT_WEEK = W.PASS_COUNT_WEEK
                                  AND M.EMP_M_ID = D.EMP_M_ID
                                  AND W.EMP_M_ID = M.EMP_M_ID
                                  AND MM.EMP_M_ID = DD.EMP_M_ID
                                  AND DD.PASS_COUNT_WEEK = W.OBJECT_WEEK
                                  AND MM.JOB_YEAR = W.OBJECT_YEAR
                                  AND W.IS_ENABLE = '1'
                                  AND M.IS_ENABLE = '1'
                                  AND D.IS_ENABLE = '1'
                                  AND DD.IS_ENABLE = '1'
                                  AND MM.IS_ENABLE = '1'),
                               'YYYYMM')) A
          LEFT JOIN (SELECT DISTINCT DD.JOB_DATE
                      FROM T_VE_BU_EMP_W W,
                           T_VE_BU_EMP_D D,
                           T_VE_BU_EMP_M M,
                           T_VE_BU_EMP_D DD,
                           T_VE_BU_EMP_M MM
                     WHERE D.JOB_DATE = TRUNC(SYSDATE)
                       AND D.PASS_COUNT_WEEK = W.PASS_COUNT_WEEK
                       AND M.EMP_M_ID = D.EMP_M_ID
                       AND W.EMP_M_ID = M.EMP_M_ID
                       AND MM.EMP_M_ID = DD.EMP_M_ID
                       AND DD.PASS_COUNT_WEEK = W.OBJECT_WEEK
                       AND MM.JOB_YEAR = W.OBJECT_YEAR
                       AND W.IS_ENABLE = '1'
                       AND M.IS_ENABLE = '1'
                       AND D.IS_ENABLE = '1'
                       AND DD.IS_ENABLE = '1'
                       AND MM.IS_ENABLE = '1') B ON A.JOB_DATE = B.JOB_DATE
         ORDER BY MONTHS, WEEK, A.JOB_DATE        
        )

                        ");
            // WM_CONCAT aggregates without GROUP BY, so the result has one row even when no day
            // qualifies, and then SCDATES is null. The LEFT JOIN to B matches distinct dates, so
            // it neither drops nor repeats days. QueryOCFStuts reads the value by position, so it
            // has to stay the first column.
            return sqlQ.Query(dicParam);
        }
        /// <summary>
        /// OCF-周
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryOCFStutsWeek(IDictionary<string, string> dicParam)
        {
            // The weekly report keeps the daily report's period bound and three TYPE branches. Its
            // header query runs only when the final string.Format argument is evaluated, after all
            // earlier text has been appended and before Query. TRUNC(SYSDATE) in the bound takes
            // today from the database server's clock.
            var sqlQ = new SqlQueryParser();
            // Weekly version of QueryOCFStuts. It has the same three TYPE rows per ID, but the
            // values are grouped by PASS_COUNT_WEEK and pivoted on WEEK instead of day.
            sqlQ.Sql(@"SELECT *
                          FROM (SELECT AA.OCF_NUM_M_ID,
                                       AA.CAR_BRAND_CN,
                                       AA.FACTORY_CODE,
                                       AA.BASE_SERIES_CODE,
                                       AA.BOX_CODE,
                                       AA.RECOGNITION_CODE,
                                       BB.WEEK,
                                       BB.TOTALNUM NUM,
                                       'OCF' TYPE
                                  FROM (SELECT M.OCF_NUM_M_ID,
                                               BR.CAR_BRAND_CN,
                                               M.FACTORY_CODE,
                                               M.BASE_SERIES_CODE,
                                               M.BOX_CODE,
                                               M.RECOGNITION_CODE
                                          FROM T_VE_BU_OCF_NUM_M M,
                                               T_VE_BU_OCF_NUM_D D,
                                               T_MDM_CAR_BRAND   BR
                                         WHERE M.OCF_NUM_M_ID = D.OCF_NUM_M_ID
                                           AND M.IS_ENABLE = '1'
                                           AND M.CAR_BRAND = BR.CAR_BRAND_CODE
                                           AND D.IS_ENABLE = '1'
                                           AND D.CREATED_DATE >=
                                               TRUNC(TO_DATE((SELECT TO_CHAR(MIN(DD.JOB_DATE),
                                                                            'YYYYMM')
                                                               FROM T_VE_BU_EMP_W W,
                                                                    T_VE_BU_EMP_D D,
                                                                    T_VE_BU_EMP_M M,
                                                                    T_VE_BU_EMP_D DD,
                                                                    T_VE_BU_EMP_M MM
                                                              WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                                                AND D.PASS_COUNT_WEEK =
                                                                    W.PASS_COUNT_WEEK
                                                                AND M.EMP_M_ID = D.EMP_M_ID
                                                                AND W.EMP_M_ID = M.EMP_M_ID
                                                                AND MM.EMP_M_ID = DD.EMP_M_ID
                                                                AND DD.PASS_COUNT_WEEK =
                                                                    W.OBJECT_WEEK
                                                                AND MM.JOB_YEAR = W.OBJECT_YEAR
                                                                AND W.IS_ENABLE = '1'
                                                                AND M.IS_ENABLE = '1'
                                                                AND D.IS_ENABLE = '1'
                                                                AND DD.IS_ENABLE = '1'
                                                                AND MM.IS_ENABLE = '1'),
                                                             'YYYYMM'),
                                                     'MM')
                        ");
            // These fragments are keyed CAR_BRAND, not the CAR_BRAND_CODE key of the daily report,
            // and test M.CAR_BRAND instead of BR.CAR_BRAND_CODE. The join M.CAR_BRAND =
            // BR.CAR_BRAND_CODE makes both tests select the same rows, but a caller sharing one
            // dictionary between the two reports has to set both keys.
            sqlQ.Sql("CAR_BRAND", "                   AND M.CAR_BRAND = @CAR_BRAND");
            // Unlike the daily list, this AA has no DISTINCT, so it holds one row per enabled
            // detail row in the period. With 3 such rows and 2 weekly groups, the LEFT JOIN gives
            // 6 rows for the ID and TYPE; the values repeat, and the PIVOT's grouping and MAX fold
            // them into one cell per week with the same number.
            sqlQ.Sql("FACTORY_CODE", "                   AND M.FACTORY_CODE IN (@FACTORY_CODE)");
            // FACTORY_CODE and BASE_SERIES_CODE act on master columns, so an ID that matches keeps
            // all of its detail rows, both in this list and in the sums below.
            sqlQ.Sql("BASE_SERIES_CODE", "                   AND M.BASE_SERIES_CODE IN (@BASE_SERIES_CODE)");
            // Each weekly ID list uses the same enabled-detail-in-period test as the daily one, so
            // with the same values under both brand keys an ID appears in the weekly report
            // exactly when it appears in the daily one.
            sqlQ.Sql("BOX_CODE", "                   AND M.BOX_CODE = @BOX_CODE");
            // Each weekly aggregate computes TOTALNUM, ASSNUM and AVGNUM, but each branch reads
            // only the column that matches its TYPE.
            sqlQ.Sql(@"                 ORDER BY M.FACTORY_CODE,
                                                  M.BASE_SERIES_CODE,
                                                  M.BOX_CODE,
                                                  M.RECOGNITION_CODE) AA
                                  LEFT JOIN (SELECT M.OCF_NUM_M_ID,
                                                   M.FACTORY_CODE,
                                                   M.BASE_SERIES_CODE,
                                                   M.BOX_CODE,
                                                   M.RECOGNITION_CODE,
                                                   DD.PASS_COUNT_WEEK AS WEEK,
                                                   SUM(D.OCF_TOTAL_NUMBER) AS TOTALNUM,
                                                   SUM(D.ASSIGN_NUMBER) AS ASSNUM,
                                                   NVL(SUM(D.OCF_TOTAL_NUMBER), 0) -
                                                   NVL(SUM(D.ASSIGN_NUMBER), 0) AS AVGNUM
                                              FROM T_VE_BU_OCF_NUM_M M,
                                                   T_VE_BU_OCF_NUM_D D,
                                                   T_MDM_CAR_BRAND   BR,
                                                   T_VE_BU_EMP_M     MM,
                                                   T_VE_BU_EMP_D     DD
                                             WHERE M.OCF_NUM_M_ID = D.OCF_NUM_M_ID
                                               AND MM.EMP_M_ID = DD.EMP_M_ID
                                               AND M.CAR_BRAND = BR.CAR_BRAND_CODE
                                               AND M.IS_ENABLE = '1'
                                               AND D.IS_ENABLE = '1'
                                               AND MM.IS_ENABLE = '1'
                                               AND DD.IS_ENABLE = '1'
                                               AND DD.JOB_DATE = D.CREATED_DATE
                                               AND D.CREATED_DATE >=
                                                   TRUNC(TO_DATE((SELECT TO_CHAR(MIN(DD.JOB_DATE),
                                                                                'YYYYMM')
                                                                   FROM T_VE_BU_EMP_W W,
                                                                        T_VE_BU_EMP_D D,
                                                                        T_VE_BU_EMP_M M,
                                                                        T_VE_BU_EMP_D DD,
                                                                        T_VE_BU_EMP_M MM
                                                                  WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                                                    AND D.PASS_COUNT_WEEK =
                                                                        W.PASS_COUNT_WEEK
                                                                    AND M.EMP_M_ID = D.EMP_M_ID
                                                                    AND W.EMP_M_ID = M.EMP_M_ID
                                                                    AND MM.EMP_M_ID = DD.EMP_M_ID
                                                                    AND DD.PASS_COUNT_WEEK =
                                                                        W.OBJECT_WEEK
                                                                    AND MM.JOB_YEAR = W.OBJECT_YEAR
                                                                    AND W.IS_ENABLE = '1'
                                                                    AND M.IS_ENABLE = '1'
                                                                    AND D.IS_ENABLE = '1'
                                                                    AND DD.IS_ENABLE = '1'
                                                                    AND MM.IS_ENABLE = '1'),
                                                                 'YYYYMM'),
                                                         'MM')
                        ");
            // BB finds each detail row's week by joining it to calendar rows with DD.JOB_DATE =
            // D.CREATED_DATE. The match is exact, time part included, so a detail row with no
            // enabled calendar row on that date, under an enabled master, is left out of every
            // weekly figure.
            sqlQ.Sql("CAR_BRAND", "                       AND M.CAR_BRAND = @CAR_BRAND");
            // The calendar rows are not reduced to distinct dates first, so a detail row is summed
            // once for each enabled calendar row that carries its date: with two such rows, a
            // total of 10 counts as 20 in that week.
            sqlQ.Sql("FACTORY_CODE", "                       AND M.FACTORY_CODE IN (@FACTORY_CODE)");
            // BB groups by CAR_BRAND_CN without selecting it; the brand in the output comes from
            // AA, and the join on OCF_NUM_M_ID alone leaves BB's other attribute columns unused as
            // well.
            sqlQ.Sql("BASE_SERIES_CODE", "                       AND M.BASE_SERIES_CODE IN (@BASE_SERIES_CODE)");
            sqlQ.Sql("BOX_CODE", "                       AND M.BOX_CODE = @BOX_CODE");
            // Grouping by MM.JOB_YEAR as well as the week means the same week number in two years
            // gives two rows with the same WEEK value. After the pivot, MAX keeps the larger of
            // them.
            sqlQ.Sql(@"                     GROUP BY M.OCF_NUM_M_ID,
                                                      BR.CAR_BRAND_CN,
                                                      M.FACTORY_CODE,
                                                      M.BASE_SERIES_CODE,
                                                      M.BOX_CODE,
                                                      M.RECOGNITION_CODE,
                                                      DD.PASS_COUNT_WEEK,
                                                      MM.JOB_YEAR) BB ON AA.OCF_NUM_M_ID =
                                                                         BB.OCF_NUM_M_ID
                                UNION ALL
                                SELECT AA.OCF_NUM_M_ID,
                                       AA.CAR_BRAND_CN,
                                       AA.FACTORY_CODE,
                                       AA.BASE_SERIES_CODE,
                                       AA.BOX_CODE,
                                       AA.RECOGNITION_CODE,
                                       CC.WEEK,
                                       CC.ASSNUM NUM,
                                       '订单' TYPE
                                  FROM (SELECT M.OCF_NUM_M_ID,
                                               BR.CAR_BRAND_CN,
                                               M.FACTORY_CODE,
                                               M.BASE_SERIES_CODE,
                                               M.BOX_CODE,
                                               M.RECOGNITION_CODE
                                          FROM T_VE_BU_OCF_NUM_M M,
                                               T_VE_BU_OCF_NUM_D D,
                                               T_MDM_CAR_BRAND   BR
                                         WHERE M.OCF_NUM_M_ID = D.OCF_NUM_M_ID
                                           AND M.IS_ENABLE = '1'
                                           AND M.CAR_BRAND = BR.CAR_BRAND_CODE
                                           AND D.IS_ENABLE = '1'
                                           AND D.CREATED_DATE >=
                                               TRUNC(TO_DATE((SELECT TO_CHAR(MIN(DD.JOB_DATE),
                                                                            'YYYYMM')
                                                               FROM T_VE_BU_EMP_W W,
                                                                    T_VE_BU_EMP_D D,
                                                                    T_VE_BU_EMP_M M,
                                                                    T_VE_BU_EMP_D DD,
                                                                    T_VE_BU_EMP_M MM
                                                              WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                                                AND D.PASS_COUNT_WEEK =
                                                                    W.PASS_COUNT_WEEK
                                                                AND M.EMP_M_ID = D.EMP_M_ID
                                                                AND W.EMP_M_ID = M.EMP_M_ID
                                                                AND MM.EMP_M_ID = DD.EMP_M_ID
                                                                AND DD.PASS_COUNT_WEEK =
                                                                    W.OBJECT_WEEK
                                                                AND MM.JOB_YEAR = W.OBJECT_YEAR
                                                                AND W.IS_ENABLE = '1'
                                                                AND M.IS_ENABLE = '1'
                                                                AND D.IS_ENABLE = '1'
                                                                AND DD.IS_ENABLE = '1'
                                                                AND MM.IS_ENABLE = '1'),
                                                             'YYYYMM'),
                                                     'MM')
                        ");
            // '订单' branch: it rebuilds the same ID list as the first branch, one row per enabled
            // detail row in the period, and reads ASSNUM from CC.
            sqlQ.Sql("CAR_BRAND", "                   AND M.CAR_BRAND = @CAR_BRAND");
            sqlQ.Sql("FACTORY_CODE", "                   AND M.FACTORY_CODE IN (@FACTORY_CODE)");
            sqlQ.Sql("BASE_SERIES_CODE", "                   AND M.BASE_SERIES_CODE IN (@BASE_SERIES_CODE)");
            sqlQ.Sql("BOX_CODE", "                   AND M.BOX_CODE = @BOX_CODE");
            // CC repeats BB's query, so within one week-and-year group AVGNUM equals TOTALNUM
            // minus ASSNUM whenever both sums are non-null. After the PIVOT folds groups of
            // different years with MAX, each TYPE row picks its own largest value, so the three
            // cells of a week need not add up: totals 10 and 8 with assigned 9 and 1 show 10, 9
            // and 7.
            sqlQ.Sql(@"                 ORDER BY M.FACTORY_CODE,
                                                  M.BASE_SERIES_CODE,
                                                  M.BOX_CODE,
                                                  M.RECOGNITION_CODE) AA
                                  LEFT JOIN (SELECT M.OCF_NUM_M_ID,
                                                    M.FACTORY_CODE,
                                                    M.BASE_SERIES_CODE,
                                                    M.BOX_CODE,
                                                    M.RECOGNITION_CODE,
                                                    DD.PASS_COUNT_WEEK AS WEEK,
                                                    SUM(D.OCF_TOTAL_NUMBER) AS TOTALNUM,
                                                    SUM(D.ASSIGN_NUMBER) AS ASSNUM,
                                                    NVL(SUM(D.OCF_TOTAL_NUMBER), 0) -
                                                    NVL(SUM(D.ASSIGN_NUMBER), 0) AS AVGNUM
                                               FROM T_VE_BU_OCF_NUM_M M,
                                                    T_VE_BU_OCF_NUM_D D,
                                                    T_MDM_CAR_BRAND   BR,
                                                    T_VE_BU_EMP_M     MM,
                                                    T_VE_BU_EMP_D     DD
                                              WHERE M.OCF_NUM_M_ID = D.OCF_NUM_M_ID
                                                AND MM.EMP_M_ID = DD.EMP_M_ID
                                                AND M.CAR_BRAND = BR.CAR_BRAND_CODE
                                                AND M.IS_ENABLE = '1'
                                                AND D.IS_ENABLE = '1'
                                                AND MM.IS_ENABLE = '1'
                                                AND DD.IS_ENABLE = '1'
                                                AND DD.JOB_DATE = D.CREATED_DATE
                                                AND D.CREATED_DATE >=
                                                    TRUNC(TO_DATE((SELECT TO_CHAR(MIN(DD.JOB_DATE),
                                                                                 'YYYYMM')
                                                                    FROM T_VE_BU_EMP_W W,
                                                                         T_VE_BU_EMP_D D,
                                                                         T_VE_BU_EMP_M M,
                                                                         T_VE_BU_EMP_D DD,
                                                                         T_VE_BU_EMP_M MM
                                                                   WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                                                     AND D.PASS_COUNT_WEEK =
                                                                         W.PASS_COUNT_WEEK
                                                                     AND M.EMP_M_ID = D.EMP_M_ID
                                                                     AND W.EMP_M_ID = M.EMP_M_ID
                                                                     AND MM.EMP_M_ID = DD.EMP_M_ID
                                                                     AND DD.PASS_COUNT_WEEK =
                                                                         W.OBJECT_WEEK
                                                                     AND MM.JOB_YEAR = W.OBJECT_YEAR
                                                                     AND W.IS_ENABLE = '1'
                                                                     AND M.IS_ENABLE = '1'
                                                                     AND D.IS_ENABLE = '1'
                                                                     AND DD.IS_ENABLE = '1'
                                                                     AND MM.IS_ENABLE = '1'),
                                                                  'YYYYMM'),
                                                          'MM')
                        ");
            // As in the daily report, CC's ASSNUM has no NVL, so a week whose assigned amounts are
            // all null leaves the '订单' cell null while the other two rows still show numbers.
            sqlQ.Sql("CAR_BRAND", "                        AND M.CAR_BRAND = @CAR_BRAND");
            sqlQ.Sql("FACTORY_CODE", "                        AND M.FACTORY_CODE IN (@FACTORY_CODE)");
            sqlQ.Sql("BASE_SERIES_CODE", "                        AND M.BASE_SERIES_CODE IN (@BASE_SERIES_CODE)");
            sqlQ.Sql("BOX_CODE", "                        AND M.BOX_CODE = @BOX_CODE");
            // Closes CC and opens the '余量' branch. CC is joined on OCF_NUM_M_ID alone, so every
            // weekly group of an ID is paired with every AA row of that ID before the PIVOT folds
            // them.
            sqlQ.Sql(@"                      GROUP BY M.OCF_NUM_M_ID,
                                                       BR.CAR_BRAND_CN,
                                                       M.FACTORY_CODE,
                                                       M.BASE_SERIES_CODE,
                                                       M.BOX_CODE,
                                                       M.RECOGNITION_CODE,
                                                       DD.PASS_COUNT_WEEK,
                                                       MM.JOB_YEAR) CC ON AA.OCF_NUM_M_ID =
                                                                          CC.OCF_NUM_M_ID
                                UNION ALL
                                SELECT AA.OCF_NUM_M_ID,
                                       AA.CAR_BRAND_CN,
                                       AA.FACTORY_CODE,
                                       AA.BASE_SERIES_CODE,
                                       AA.BOX_CODE,
                                       AA.RECOGNITION_CODE,
                                       DD.WEEK,
                                       DD.AVGNUM NUM,
                                       '余量' TYPE
                                  FROM (SELECT M.OCF_NUM_M_ID,
                                               BR.CAR_BRAND_CN,
                                               M.FACTORY_CODE,
                                               M.BASE_SERIES_CODE,
                                               M.BOX_CODE,
                                               M.RECOGNITION_CODE
                                          FROM T_VE_BU_OCF_NUM_M M,
                                               T_VE_BU_OCF_NUM_D D,
                                               T_MDM_CAR_BRAND   BR
                                         WHERE M.OCF_NUM_M_ID = D.OCF_NUM_M_ID
                                           AND M.IS_ENABLE = '1'
                                           AND M.CAR_BRAND = BR.CAR_BRAND_CODE
                                           AND D.IS_ENABLE = '1'
                                           AND D.CREATED_DATE >=
                                               TRUNC(TO_DATE((SELECT TO_CHAR(MIN(DD.JOB_DATE),
                                                                            'YYYYMM')
                                                               FROM T_VE_BU_EMP_W W,
                                                                    T_VE_BU_EMP_D D,
                                                                    T_VE_BU_EMP_M M,
                                                                    T_VE_BU_EMP_D DD,
                                                                    T_VE_BU_EMP_M MM
                                                              WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                                                AND D.PASS_COUNT_WEEK =
                                                                    W.PASS_COUNT_WEEK
                                                                AND M.EMP_M_ID = D.EMP_M_ID
                                                                AND W.EMP_M_ID = M.EMP_M_ID
                                                                AND MM.EMP_M_ID = DD.EMP_M_ID
                                                                AND DD.PASS_COUNT_WEEK =
                                                                    W.OBJECT_WEEK
                                                                AND MM.JOB_YEAR = W.OBJECT_YEAR
                                                                AND W.IS_ENABLE = '1'
                                                                AND M.IS_ENABLE = '1'
                                                                AND D.IS_ENABLE = '1'
                                                                AND DD.IS_ENABLE = '1'
                                                                AND MM.IS_ENABLE = '1'),
                                                             'YYYYMM'),
                                                     'MM')
                        ");
            // '余量' branch: it reads AVGNUM, the only weekly value built from NVL sums, so any week
            // with a group holds a number here even when both sums are null, since 0 minus 0 gives
            // 0.
            sqlQ.Sql("CAR_BRAND", "                   AND M.CAR_BRAND = @CAR_BRAND");
            sqlQ.Sql("FACTORY_CODE", "                   AND M.FACTORY_CODE IN (@FACTORY_CODE)");
            sqlQ.Sql("BASE_SERIES_CODE", "                   AND M.BASE_SERIES_CODE IN (@BASE_SERIES_CODE)");
            sqlQ.Sql("BOX_CODE", "                   AND M.BOX_CODE = @BOX_CODE");
            // Opens the last weekly aggregate. Inside it DD names T_VE_BU_EMP_D and supplies
            // PASS_COUNT_WEEK; the same letters then name the derived table itself, whose WEEK and
            // AVGNUM columns the '余量' branch selects as DD.WEEK and DD.AVGNUM.
            sqlQ.Sql(@"                 ORDER BY M.FACTORY_CODE,
                                                  M.BASE_SERIES_CODE,
                                                  M.BOX_CODE,
                                                  M.RECOGNITION_CODE) AA
                                  LEFT JOIN (SELECT M.OCF_NUM_M_ID,
                                                    M.FACTORY_CODE,
                                                    M.BASE_SERIES_CODE,
                                                    M.BOX_CODE,
                                                    M.RECOGNITION_CODE,
                                                    DD.PASS_COUNT_WEEK AS WEEK,
                                                    SUM(D.OCF_TOTAL_NUMBER) AS TOTALNUM,
                                                    SUM(D.ASSIGN_NUMBER) AS ASSNUM,
                                                    NVL(SUM(D.OCF_TOTAL_NUMBER), 0) -
                                                    NVL(SUM(D.ASSIGN_NUMBER), 0) AS AVGNUM
                                               FROM T_VE_BU_OCF_NUM_M M,
                                                    T_VE_BU_OCF_NUM_D D,
                                                    T_MDM_CAR_BRAND   BR,
                                                    T_VE_BU_EMP_M     MM,
                                                    T_VE_BU_EMP_D     DD
                                              WHERE M.OCF_NUM_M_ID = D.OCF_NUM_M_ID
                                                AND MM.EMP_M_ID = DD.EMP_M_ID
                                                AND M.CAR_BRAND = BR.CAR_BRAND_CODE
                                                AND M.IS_ENABLE = '1'
                                                AND D.IS_ENABLE = '1'
                                                AND MM.IS_ENABLE = '1'
                                                AND DD.IS_ENABLE = '1'
                                                AND DD.JOB_DATE = D.CREATED_DATE
                                                AND D.CREATED_DATE >=
                                                    TRUNC(TO_DATE((SELECT TO_CHAR(MIN(DD.JOB_DATE),
                                                                                 'YYYYMM')
                                                                    FROM T_VE_BU_EMP_W W,
                                                                         T_VE_BU_EMP_D D,
                                                                         T_VE_BU_EMP_M M,
                                                                         T_VE_BU_EMP_D DD,
                                                                         T_VE_BU_EMP_M MM
                                                                   WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                                                     AND D.PASS_COUNT_WEEK =
                                                                         W.PASS_COUNT_WEEK
                                                                     AND M.EMP_M_ID = D.EMP_M_ID
                                                                     AND W.EMP_M_ID = M.EMP_M_ID
                                                                     AND MM.EMP_M_ID = DD.EMP_M_ID
                                                                     AND DD.PASS_COUNT_WEEK =
                                                                         W.OBJECT_WEEK
                                                                     AND MM.JOB_YEAR = W.OBJECT_YEAR
                                                                     AND W.IS_ENABLE = '1'
                                                                     AND M.IS_ENABLE = '1'
                                                                     AND D.IS_ENABLE = '1'
                                                                     AND DD.IS_ENABLE = '1'
                                                                     AND MM.IS_ENABLE = '1'),
                                                                  'YYYYMM'),
                                                          'MM')
                        ");
            // These fragments close the WHERE of the last weekly aggregate; its GROUP BY follows
            // in the formatted block.
            sqlQ.Sql("CAR_BRAND", "                        AND M.CAR_BRAND = @CAR_BRAND");
            sqlQ.Sql("FACTORY_CODE", "                        AND M.FACTORY_CODE IN (@FACTORY_CODE)");
            sqlQ.Sql("BASE_SERIES_CODE", "                        AND M.BASE_SERIES_CODE IN (@BASE_SERIES_CODE)");
            // The formatted block that follows embeds the header's quoted week list in the PIVOT
            // IN clause, so a brace added to that SQL text has to be doubled. The header is read
            // by the column name WEEK, so the alias in QueryObjectWeekParams and this lookup must
            // stay in step.
            sqlQ.Sql("BOX_CODE", "                        AND M.BOX_CODE = @BOX_CODE");
            // The PIVOT list comes from QueryObjectWeekParams and holds quoted PASS_COUNT_WEEK
            // values. Weeks outside that list are dropped from the output.
            sqlQ.Sql(string.Format(@"                      GROUP BY M.OCF_NUM_M_ID,
                                                       BR.CAR_BRAND_CN,
                                                       M.FACTORY_CODE,
                                                       M.BASE_SERIES_CODE,
                                                       M.BOX_CODE,
                                                       M.RECOGNITION_CODE,
                                                       DD.PASS_COUNT_WEEK,
                                                       MM.JOB_YEAR) DD ON AA.OCF_NUM_M_ID =
                                                                          DD.OCF_NUM_M_ID) EE PIVOT(MAX(NUM) FOR WEEK IN ({0})) KK
                         ORDER BY OCF_NUM_M_ID, /*ID*/
                                  CAR_BRAND_CN,
                                  FACTORY_CODE, /*工厂*/
                                  BASE_SERIES_CODE, /*基准车系*/
                                  BOX_CODE, /*框*/
                                  RECOGNITION_CODE /*识别码*/,
                                  TYPE
                        ", QueryObjectWeekParams(new Dictionary<string, string>()).Rows[0]["WEEK"].ToString()));
            // Runs the weekly statement with the caller's dictionary, whose keys here are
            // CAR_BRAND, FACTORY_CODE, BASE_SERIES_CODE and BOX_CODE. The week columns come from a
            // header fetched without filters, so an ID with no figures in a listed week still has
            // a null cell for it.
            return sqlQ.Query(dicParam);
        }
        /// <summary>
        /// 获取ocf-周表头
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryObjectWeekParams(IDictionary<string, string> dicParam)
        {
            // A is DISTINCT on PASS_COUNT_WEEK alone, so a week number that occurs in two years,
            // or in two months, appears once in the list and becomes a single pivot column. The
            // LEFT JOIN to B, also distinct on week, keeps every row of A and adds none, and the
            // SQL has no placeholders for dicParam to fill.
            var sqlQ = new SqlQueryParser();
            // Builds the week header for QueryOCFStutsWeek. It returns one row with the distinct
            // enabled PASS_COUNT_WEEK values from the period's start month onward, each quoted and
            // comma-joined for a PIVOT IN list.
            sqlQ.Sql(@"SELECT WMSYS.WM_CONCAT('''' || WEEK || '''') AS WEEK
                          FROM (SELECT A.WEEK
                                  FROM (SELECT DISTINCT /* M.JOB_YEAR || '-' || M.JOB_MONTH AS MONTHS,*/
                                                        D.PASS_COUNT_WEEK AS WEEK
                                        /*  D.JOB_DATE*/
                                          FROM T_VE_BU_EMP_M M, T_VE_BU_EMP_D D
                                         WHERE M.IS_ENABLE = '1'
                                           AND D.IS_ENABLE = '1'
                                           AND M.EMP_M_ID = D.EMP_M_ID
                                           AND TO_DATE(M.JOB_YEAR || M.JOB_MONTH, 'YYYYMM') >=
                                               TO_DATE((SELECT TO_CHAR(MIN(DD.JOB_DATE), 'YYYYMM')
                                                         FROM T_VE_BU_EMP_W W,
                                                              T_VE_BU_EMP_D D,
                                                              T_VE_BU_EMP_M M,
                                                              T_VE_BU_EMP_D DD,
                                                              T_VE_BU_EMP_M MM
                                                        WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                                          AND D.PASS_COUNT_WEEK = W.PASS_COUNT_WEEK
                                                          AND M.EMP_M_ID = D.EMP_M_ID
                                                          AND W.EMP_M_ID = M.EMP_M_ID
                                                          AND MM.EMP_M_ID = DD.EMP_M_ID
                                                          AND DD.PASS_COUNT_WEEK = W.OBJECT_WEEK
                                                          AND MM.JOB_YEAR = W.OBJECT_YEAR
                                                          AND W.IS_ENABLE = '1'
                                                          AND M.IS_ENABLE = '1'
                                                          AND D.IS_ENABLE = '1'
                                                          AND DD.IS_ENABLE = '1'
                                                          AND MM.IS_ENABLE = '1'),
                                                       'YYYYMM')
                                         ORDER BY WEEK ASC) A
                                  LEFT JOIN (SELECT DISTINCT DD.PASS_COUNT_WEEK WEEK
                                              FROM T_VE_BU_EMP_W W,
                                                   T_VE_BU_EMP_D D,
                                                   T_VE_BU_EMP_M M,
                                                   T_VE_BU_EMP_D DD,
                                                   T_VE_BU_EMP_M MM
                                             WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                               AND D.PASS_COUNT_WEEK = W.PASS_COUNT_WEEK
                                               AND M.EMP_M_ID = D.EMP_M_ID
                                               AND W.EMP_M_ID = M.EMP_M_ID
                                               AND MM.EMP_M_ID = DD.EMP_M_ID
                                               AND DD.PASS_COUNT_WEEK = W.OBJECT_WEEK
                                               AND MM.JOB_YEAR = W.OBJECT_YEAR
                                               AND W.IS_ENABLE = '1'
                                               AND M.IS_ENABLE = '1'
                                               AND D.IS_ENABLE = '1'
                                               AND DD.IS_ENABLE = '1'
                                               AND MM.IS_ENABLE = '1') B ON A.WEEK = B.WEEK
                                 ORDER BY WEEK)
                        ");
            // WM_CONCAT aggregates with no GROUP BY, so one row comes back even when no week
            // qualifies, with a null WEEK. QueryOCFStutsWeek reads that cell by name, and a column
            // name missing from the table makes the DataRow indexer throw.
            return sqlQ.Query(dicParam);

        }


        /// <summary>
        /// Returns the distinct month, week and two-digit day for every enabled working day from
        /// the period's start month on. This gives the layout of the daily table header.
        /// </summary>
        public DataTable QueryObjectData(IDictionary<string, string> dicParam)
        {
            // Draws its days from the same calendar rows and period test as QueryObjctDayParams,
            // split into MONTHS, WEEK and DAY instead of one quoted YYYYMMDD string. B is not
            // distinct here, so a date held by several target-week rows can repeat in the join;
            // DISTINCT in the outer select folds those repeats.
            var sqlQ = new SqlQueryParser();
            // The LEFT JOIN to B only adds matching job dates that are never selected, so it
            // neither filters rows nor changes them.
            sqlQ.Sql(@"SELECT  DISTINCT
A.MONTHS,
A.WEEK,
TO_CHAR(A.JOB_DATE,'DD') DAY
          FROM (SELECT M.JOB_YEAR || '-' || M.JOB_MONTH AS MONTHS,
                       D.PASS_COUNT_WEEK AS WEEK,
                       D.JOB_DATE
                  FROM T_VE_BU_EMP_M M, T_VE_BU_EMP_D D
                 WHERE M.IS_ENABLE = '1'
                   AND D.IS_ENABLE = '1'
                   AND M.EMP_M_ID = D.EMP_M_ID
                   AND TO_DATE(M.JOB_YEAR || M.JOB_MONTH, 'YYYYMM') >=
                       TO_DATE((SELECT TO_CHAR(MIN(DD.JOB_DATE), 'YYYYMM')
                                 FROM T_VE_BU_EMP_W W,
                                      T_VE_BU_EMP_D D,
                                      T_VE_BU_EMP_M M,
                                      T_VE_BU_EMP_D DD,
                                      T_VE_BU_EMP_M MM
                                WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                  AND D.PASS_COUNT_WEEK = W.PASS_COUNT_WEEK
                                  AND M.EMP_M_ID = D.EMP_M_ID
                                  AND W.EMP_M_ID = M.EMP_M_ID
                                  AND MM.EMP_M_ID = DD.EMP_M_ID
                                  AND DD.PASS_COUNT_WEEK = W.OBJECT_WEEK
                                  AND MM.JOB_YEAR = W.OBJECT_YEAR
                                  AND W.IS_ENABLE = '1'
                                  AND M.IS_ENABLE = '1'
                                  AND D.IS_ENABLE = '1'
                                  AND DD.IS_ENABLE = '1'
                                  AND MM.IS_ENABLE = '1'),
                               'YYYYMM')) A
          LEFT JOIN (SELECT DD.JOB_DATE, W.IS_ENABLE
                      FROM T_VE_BU_EMP_W W,
                           T_VE_BU_EMP_D D,
                           T_VE_BU_EMP_M M,
                           T_VE_BU_EMP_D DD,
                           T_VE_BU_EMP_M MM
                     WHERE D.JOB_DATE = TRUNC(SYSDATE)
                       AND D.PASS_COUNT_WEEK = W.PASS_COUNT_WEEK
                       AND M.EMP_M_ID = D.EMP_M_ID
                       AND W.EMP_M_ID = M.EMP_M_ID
                       AND MM.EMP_M_ID = DD.EMP_M_ID
                       AND DD.PASS_COUNT_WEEK = W.OBJECT_WEEK
                       AND MM.JOB_YEAR = W.OBJECT_YEAR
                       AND W.IS_ENABLE = '1'
                       AND M.IS_ENABLE = '1'
                       AND D.IS_ENABLE = '1'
                       AND DD.IS_ENABLE = '1'
                       AND MM.IS_ENABLE = '1') B ON A.JOB_DATE = B.JOB_DATE
         ORDER BY MONTHS,WEEK,DAY

                        ");
            // DAY is TO_CHAR with 'DD', two-digit text such as 05, so ordering by it matches
            // numeric order within a week; MONTHS is the master year, a hyphen and the master
            // month, sorted as text.
            return sqlQ.Query(dicParam);

        }

        /// <summary>
        /// 查询OCF周
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryObjectDataWeek(IDictionary<string, string> dicParam)
        {
            // The weekly pivot list holds each week number once, while these rows pair each week
            // with each month it touches, so a week running across two months gives two header
            // rows here but one pivot column.
            var sqlQ = new SqlQueryParser();
            // Same period and ordering as QueryObjectData, but without the day. It gives one row
            // per distinct month and week pair, the layout of the weekly table header. A week that
            // spans two months appears once under each month.
            sqlQ.Sql(@"SELECT  DISTINCT
                        A.MONTHS,
                        A.WEEK
                                  FROM (SELECT M.JOB_YEAR || '-' || M.JOB_MONTH AS MONTHS,
                                               D.PASS_COUNT_WEEK AS WEEK,
                                               D.JOB_DATE
                                          FROM T_VE_BU_EMP_M M, T_VE_BU_EMP_D D
                                         WHERE M.IS_ENABLE = '1'
                                           AND D.IS_ENABLE = '1'
                                           AND M.EMP_M_ID = D.EMP_M_ID
                                           AND TO_DATE(M.JOB_YEAR || M.JOB_MONTH, 'YYYYMM') >=
                                               TO_DATE((SELECT TO_CHAR(MIN(DD.JOB_DATE), 'YYYYMM')
                                                         FROM T_VE_BU_EMP_W W,
                                                              T_VE_BU_EMP_D D,
                                                              T_VE_BU_EMP_M M,
                                                              T_VE_BU_EMP_D DD,
                                                              T_VE_BU_EMP_M MM
                                                        WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                                          AND D.PASS_COUNT_WEEK = W.PASS_COUNT_WEEK
                                                          AND M.EMP_M_ID = D.EMP_M_ID
                                                          AND W.EMP_M_ID = M.EMP_M_ID
                                                          AND MM.EMP_M_ID = DD.EMP_M_ID
                                                          AND DD.PASS_COUNT_WEEK = W.OBJECT_WEEK
                                                          AND MM.JOB_YEAR = W.OBJECT_YEAR
                                                          AND W.IS_ENABLE = '1'
                                                          AND M.IS_ENABLE = '1'
                                                          AND D.IS_ENABLE = '1'
                                                          AND DD.IS_ENABLE = '1'
                                                          AND MM.IS_ENABLE = '1'),
                                                       'YYYYMM')) A
                                  LEFT JOIN (SELECT DD.JOB_DATE, W.IS_ENABLE
                                              FROM T_VE_BU_EMP_W W,
                                                   T_VE_BU_EMP_D D,
                                                   T_VE_BU_EMP_M M,
                                                   T_VE_BU_EMP_D DD,
                                                   T_VE_BU_EMP_M MM
                                             WHERE D.JOB_DATE = TRUNC(SYSDATE)
                                               AND D.PASS_COUNT_WEEK = W.PASS_COUNT_WEEK
                                               AND M.EMP_M_ID = D.EMP_M_ID
                                               AND W.EMP_M_ID = M.EMP_M_ID
                                               AND MM.EMP_M_ID = DD.EMP_M_ID
                                               AND DD.PASS_COUNT_WEEK = W.OBJECT_WEEK
                                               AND MM.JOB_YEAR = W.OBJECT_YEAR
                                               AND W.IS_ENABLE = '1'
                                               AND M.IS_ENABLE = '1'
                                               AND D.IS_ENABLE = '1'
                                               AND DD.IS_ENABLE = '1'
                                               AND MM.IS_ENABLE = '1') B ON A.JOB_DATE = B.JOB_DATE
                                 ORDER BY MONTHS,WEEK
                        ");
            // No placeholders appear in the SQL, so dicParam supplies no values here. As in
            // QueryObjectData, repeats that the join to B can add are removed by DISTINCT, and B's
            // columns are not selected.
            return sqlQ.Query(dicParam);
        }
    }
}
