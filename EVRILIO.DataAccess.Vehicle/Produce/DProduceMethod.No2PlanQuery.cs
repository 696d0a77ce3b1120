/*
 * Builds Oracle queries over plan headers (T_VE_BU_DATE_HOS_MM) and their daily rows
 * (T_VE_BU_DATE_HOS_DD), and returns the DataTable that SqlQueryParser.Query produces. The methods
 * that take a dictionary share one pattern: a fixed SELECT, then optional conditions for brand,
 * series, code, body and interior colour, factory and a month range, each added only when its key
 * exists and is non-blank after trimming, with any GROUP BY or ORDER BY appended last. The two
 * methods that take plain strings format every value into the SQL text instead. They left-join
 * plan quantities onto the day calendar in T_VE_BU_EMP_M/T_VE_BU_EMP_D, so every enabled JOB_DATE
 * of the chosen month gives a row numbered N_NUM, even when no plan exists for that day. No state
 * is kept between calls; each method builds and runs its own parser.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;                                                 // 数据库事务（Transaction）
using VELTALIX.TEC.Data.Data2;
using EVRILIO.DataAccess.Common;
namespace EVRILIO.DataAccess.Vehicle.Produce
{
    public partial class DProduceMethod
    {

        /// <summary>
        /// No. 2按月查询
        /// </summary>
        /// <returns></returns>
        public DataTable GetNO2ByDate(string FACTORY_CODE,
                                                     string BASE_SERIES_CODE,
                                                     string PRODUCE_CONFIG_CODE,
                                                     string PRODUCE_TYPE,
                                                     string EIGTEEN_CODE,
                                                     string CAR_COLOR,
                                                     string INCOLOR,
                                                     string PRODUCT_LINE_DIFF,
                                                     string PLANDATE)
        {
            // A new parser per call, so SQL text from one query never carries into another.
            SqlQueryParser parser = new SqlQueryParser();
            // Stays empty and is passed to Query only because Query needs a dictionary; this SQL
            // names no @ parameters, since every value is formatted into the text.
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            // string.Format fills {0}–{7} into the plan subquery and {8} into the month test, each
            // value first passed through EscapeSqlLiteral and placed between single quotes; a
            // literal brace added to this SQL would have to be doubled or Format throws. Subquery
            // A numbers each enabled JOB_DATE within its JOB_YEAR/JOB_MONTH in date order, so the
            // first day of a month gets N_NUM 1, the second 2, and so on. The LEFT JOIN keeps days
            // with no matching plan row, and NVL turns their missing PLANY_QTY into 0. The month
            // test compares the text JOB_YEAR || '-' || JOB_MONTH, not a date, so PLANDATE must
            // match that concatenation character for character. Row order comes from the outer
            // ORDER BY.
            string sql = string.Format(@"SELECT N_NUM,
                                            FACTORY_CODE,
                                            BASE_SERIES_CODE,
                                            PRODUCE_CONFIG_CODE,
                                            PRODUCE_TYPE,
                                            EIGTEEN_CODE,
                                            CAR_COLOR,
                                            INCOLOR,
                                            PRODUCT_LINE_DIFF,
                                            PLAN_YEAR,
                                            PLAN_MONTH,
                                            PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE,
                                            SUM(NVL(PLANY_QTY, 0)) QTY,
                                            PLAN_DAYS,
                                            JOB_WEEK,
                                            JOB_YEAR,
                                            JOB_MONTH
                                            FROM (SELECT ROW_NUMBER() OVER(PARTITION BY M.JOB_YEAR, M.JOB_MONTH ORDER BY D.JOB_DATE) AS N_NUM,
                                                    D.JOB_DATE,
                                                    M.JOB_YEAR,
                                                    M.JOB_MONTH,
                                                    D.PASS_COUNT_WEEK
                                                FROM T_VE_BU_EMP_M M, T_VE_BU_EMP_D D
                                                WHERE M.EMP_M_ID = D.EMP_M_ID
                                                AND M.IS_ENABLE = '1'
                                                AND D.IS_ENABLE = '1'
                                                ORDER BY D.JOB_DATE ASC) A
                                            LEFT JOIN (SELECT M.FACTORY_CODE,
                                                        M.BASE_SERIES_CODE,
                                                        M.PRODUCE_CONFIG_CODE,
                                                        M.PRODUCE_TYPE,
                                                        M.EIGTEEN_CODE,
                                                        M.CAR_COLOR,
                                                        M.INCOLOR,
                                                        M.PRODUCT_LINE_DIFF,
                                                        M.PLAN_YEAR,
                                                        M.PLAN_MONTH,
                                                        M.PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE,
                                                        D.PLANY_QTY,
                                                        D.PLAN_DAYS,
                                                        D.JOB_WEEK
                                                    FROM T_VE_BU_DATE_HOS_MM M, T_VE_BU_DATE_HOS_DD D
                                                    WHERE M.DATE_HOS_MM_ID = D.DATE_HOS_MM_ID
                                                    AND M.IS_ENABLE = '1'
                                                    AND D.IS_ENABLE = '1'
                                                    AND M.FACTORY_CODE = '{0}'
                                                    AND M.BASE_SERIES_CODE = '{1}'
                                                    AND M.PRODUCE_CONFIG_CODE = '{2}'
                                                    AND M.PRODUCE_TYPE = '{3}'
                                                    AND M.EIGTEEN_CODE = '{4}'
                                                    AND M.CAR_COLOR = '{5}'
                                                    AND M.INCOLOR = '{6}'
                                                    AND M.PRODUCT_LINE_DIFF = '{7}'
                                                    ORDER BY D.PLAN_DAYS ASC) D ON JOB_DATE = D.PLAN_DAYS
                                            WHERE JOB_YEAR || '-' || JOB_MONTH = '{8}'
                                            GROUP BY N_NUM,
                                                FACTORY_CODE,
                                                BASE_SERIES_CODE,
                                                PRODUCE_CONFIG_CODE,
                                                PRODUCE_TYPE,
                                                EIGTEEN_CODE,
                                                CAR_COLOR,
                                                INCOLOR,
                                                PRODUCT_LINE_DIFF,
                                                PLAN_YEAR,
                                                PLAN_MONTH,
                                                PLAN_DAYS,
                                                JOB_WEEK,
                                                JOB_YEAR,
                                                JOB_MONTH
                                            ORDER BY JOB_YEAR, JOB_MONTH, N_NUM ", EscapeSqlLiteral(FACTORY_CODE), EscapeSqlLiteral(BASE_SERIES_CODE),
                                          EscapeSqlLiteral(PRODUCE_CONFIG_CODE), EscapeSqlLiteral(PRODUCE_TYPE), EscapeSqlLiteral(EIGTEEN_CODE),
                                          EscapeSqlLiteral(CAR_COLOR), EscapeSqlLiteral(INCOLOR), EscapeSqlLiteral(PRODUCT_LINE_DIFF), EscapeSqlLiteral(PLANDATE));
            // The whole statement goes in as one fragment; nothing else is appended before the
            // query runs.
            parser.Sql(sql);
            // Returns one row per numbered day and plan key, with QTY summed over all plan detail
            // rows that fall on that JOB_DATE for the eight given codes.
            return parser.Query(dicData);
        }


        /// <summary>
        /// No. 2数据查询
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetNO2MainInfoByMonth(IDictionary<string, string> dicData)
        {
            // Nothing is grouped here, so filters may be appended in any order up to the Query
            // call.
            SqlQueryParser parser = new SqlQueryParser();

            // DISTINCT collapses the one-row-per-day result of joining the daily table down to one
            // row per brand and plan key; the daily table contributes only PLAN_DAYS for the date
            // filter below. CAR_BRAND carries the brand's CAR_BRAND_CN from T_MDM_CAR_BRAND, not
            // the stored code. For a code 18 characters long, TYPE, BASE and SEP cover positions
            // 1–7, 8–10 and 11–18 with no overlap. XZM is a scalar subquery: it is null when no
            // enabled master row matches, and Oracle raises an error for the whole query if more
            // than one does.
            parser.Sql(@"SELECT DISTINCT A.CAR_BRAND_CN AS CAR_BRAND,
                                M.FACTORY_CODE,
                                M.BASE_SERIES_CODE,
                                M.PRODUCE_CONFIG_CODE,
                                M.PRODUCE_TYPE,
                                SUBSTR(M.EIGTEEN_CODE, 1, 7) AS TYPE,
                                SUBSTR(M.EIGTEEN_CODE, 8, 3) AS BASE,
                                SUBSTR(M.EIGTEEN_CODE, -8) AS SEP,
                                (SELECT CM.CHOICE_CODE
                                   FROM T_VE_BU_CAR_MASTER_M CM
                                  WHERE CM.EIGTEEN_CODE = M.EIGTEEN_CODE
                                    AND CM.IS_ENABLE = '1') AS XZM,
                                M.EIGTEEN_CODE,
                                M.CAR_COLOR,
                                M.INCOLOR,
                                M.PRODUCT_LINE_DIFF
                  FROM T_VE_BU_DATE_HOS_MM M, T_VE_BU_DATE_HOS_DD D, T_MDM_CAR_BRAND A
                 WHERE M.CAR_BRAND = A.CAR_BRAND_CODE
                   AND M.DATE_HOS_MM_ID = D.DATE_HOS_MM_ID
                   AND M.IS_ENABLE = '1' ");

            // ContainsKey is checked first so a missing key never reaches the indexer, and a blank
            // or whitespace-only value adds no condition.
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                // The value is not spliced into the text here; the fragment refers to @CAR_BRAND,
                // whose name matches the dicData key, and the same dictionary is handed to Query
                // at the end.
                parser.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.VARCHAR);
            }

            ////车系
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                // The trimmed series value and the column name go to
                // StringHelper.GetQueryConditionUseOr, and the text it returns is appended as it
                // stands.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }

            //18码
            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                // Same pattern as the series filter, applied to M.EIGTEEN_CODE.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
            }
            //车身颜色
            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                // Same pattern, applied to the body colour column.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
            }
            //内饰颜色
            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                // Same pattern, applied to the interior colour column.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
            }
            //生产工厂
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                // Same pattern, applied to the factory column.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
            }

            // Both BEGIN_DATE and END_DATE must be non-blank; if only one is given, no date
            // condition is added at all. The range is half-open over whole months: with BEGIN_DATE
            // 'Y-03' and END_DATE 'Y-05', PLAN_DAYS from the first of March up to but not
            // including the first of June pass, so all of May is kept. Both values must parse as
            // 'YYYY-MM' or TO_DATE fails when the query runs.
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != ""
                && dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                //开始日
                parser.Sql(" AND D.PLAN_DAYS >=  TO_DATE('" + EscapeSqlLiteral(dicData["BEGIN_DATE"].ToString().Trim()) + "','YYYY-MM') ");
                //结束日
                parser.Sql(" AND D.PLAN_DAYS < ADD_MONTHS(TO_DATE('" + EscapeSqlLiteral(dicData["END_DATE"].ToString().Trim()) + "','YYYY-MM'),1) ");

            }

            // The dictionary supplies @CAR_BRAND when that condition was appended; the other
            // filters are already literal text.
            return parser.Query(dicData);
        }


        /// <summary>
        /// No. 2数据查询
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetNO2DetailInfoByMonth(IDictionary<string, string> dicData)
        {
            // The GROUP BY must be the last fragment, so every optional filter below has to be
            // appended before it.
            SqlQueryParser parser = new SqlQueryParser();

            // Unlike the summary query, CAR_BRAND here is the raw M.CAR_BRAND code, not the brand
            // name, so callers matching rows from both methods by CAR_BRAND see different values.
            // COUNTMONTH is the plan day's month as 'YYYY-MM', and NVL lets null quantities count
            // as 0 in QTY.
            parser.Sql(@"SELECT M.CAR_BRAND,
                               M.FACTORY_CODE,
                               M.BASE_SERIES_CODE,
                               M.PRODUCE_CONFIG_CODE,
                               M.PRODUCE_TYPE,
                               M.EIGTEEN_CODE,
                               M.CAR_COLOR,
                               M.INCOLOR,
                               M.PRODUCT_LINE_DIFF,
                               TO_CHAR(D.PLAN_DAYS, 'YYYY-MM') AS COUNTMONTH,
                               SUM(NVL(D.PLANY_QTY, 0)) AS QTY
                          FROM T_VE_BU_DATE_HOS_MM M, T_VE_BU_DATE_HOS_DD D
                         WHERE M.DATE_HOS_MM_ID = D.DATE_HOS_MM_ID
                           AND M.IS_ENABLE = '1' ");

            // Same optional filters as the summary query, so both methods select the same set of
            // plan rows for the same dictionary.
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                // Bound through @CAR_BRAND from dicData when Query runs, like the other methods.
                parser.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.VARCHAR);
            }

            ////车系
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }

            //18码
            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
            }
            //车身颜色
            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
            }
            //内饰颜色
            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
            }
            //生产工厂
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
            }
            // Same half-open month range on D.PLAN_DAYS; for example BEGIN_DATE and END_DATE both
            // 'Y-04' keep only April's days.
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != ""
                && dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                //开始日
                parser.Sql(" AND D.PLAN_DAYS >=  TO_DATE('" + EscapeSqlLiteral(dicData["BEGIN_DATE"].ToString().Trim()) + "','YYYY-MM') ");
                //结束日
                parser.Sql(" AND D.PLAN_DAYS < ADD_MONTHS(TO_DATE('" + EscapeSqlLiteral(dicData["END_DATE"].ToString().Trim()) + "','YYYY-MM'),1) ");

            }

            // Grouping by the plan key plus TO_CHAR(D.PLAN_DAYS, 'YYYY-MM') gives one row per key
            // per calendar month, with QTY summed over that month's days. The ORDER BY repeats the
            // same list, so each key's months come out together in ascending text order. A filter
            // appended after this point would land behind GROUP BY and produce invalid SQL.
            parser.Sql(@" GROUP BY M.CAR_BRAND,
                                  M.FACTORY_CODE,
                                  M.BASE_SERIES_CODE,
                                  M.PRODUCE_CONFIG_CODE,
                                  M.PRODUCE_TYPE,
                                  M.EIGTEEN_CODE,
                                  M.CAR_COLOR,
                                  M.INCOLOR,
                                  M.PRODUCT_LINE_DIFF,
                                  TO_CHAR(D.PLAN_DAYS, 'YYYY-MM')
                         ORDER BY M.CAR_BRAND,
                                  M.FACTORY_CODE,
                                  M.BASE_SERIES_CODE,
                                  M.PRODUCE_CONFIG_CODE,
                                  M.PRODUCE_TYPE,
                                  M.EIGTEEN_CODE,
                                  M.CAR_COLOR,
                                  M.INCOLOR,
                                  M.PRODUCT_LINE_DIFF,
                                  TO_CHAR(D.PLAN_DAYS, 'YYYY-MM') ");


            // Returns the monthly totals; months in the range with no plan days for a key produce
            // no row.
            return parser.Query(dicData);
        }

        /// <summary>
        /// No. 2年月数据查询
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetNO2MainInfo1(IDictionary<string, string> dicData)
        {
            // Reads only plan headers, so the year and month used for filtering come from the
            // header, not from individual days.
            SqlQueryParser parser = new SqlQueryParser();

            // DISTINCT leaves one row per brand name, factory, series and plan month. The header
            // table is not joined to daily rows here, so a header is listed even if it has no
            // detail rows.
            parser.Sql(@"SELECT DISTINCT A.CAR_BRAND_CN AS CAR_BRAND,
                                M.FACTORY_CODE,
                                M.BASE_SERIES_CODE,
                                M.PLAN_YEAR,
                                M.PLAN_MONTH,
                                M.PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE
                  FROM T_VE_BU_DATE_HOS_MM M, T_MDM_CAR_BRAND A
                 WHERE M.CAR_BRAND = A.CAR_BRAND_CODE
                   AND M.IS_ENABLE = '1' ");

            // The code, colour and factory filters below run against header columns only, since no
            // daily table is joined.
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                parser.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.VARCHAR);
            }

            ////车系
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }

            //18码
            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
            }
            //车身颜色
            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
            }
            //内饰颜色
            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
            }
            //生产工厂
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
            }

            // The range is tested on the header month built as
            // TO_DATE(PLAN_YEAR||'-'||PLAN_MONTH,'YYYY-MM'), which is the first day of that month;
            // it passes when that day is on or after the first of BEGIN_DATE's month and before
            // the first of the month after END_DATE. A header whose year and month text does not
            // parse as 'YYYY-MM' makes TO_DATE fail at run time.
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != ""
                && dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                //开始日
                parser.Sql(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') >=  TO_DATE('" + EscapeSqlLiteral(dicData["BEGIN_DATE"].ToString().Trim()) + "','YYYY-MM') ");
                //结束日
                parser.Sql(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') < ADD_MONTHS(TO_DATE('" + EscapeSqlLiteral(dicData["END_DATE"].ToString().Trim()) + "','YYYY-MM'),1) ");

            }

            // Sorts on the concatenated PLANDATE text, not on a date value.
            parser.Sql(@" ORDER BY PLANDATE ASC ");
            // Must follow the ORDER BY, which has to stay the last fragment appended.
            return parser.Query(dicData);
        }


        /// <summary>
        /// No. 2天数据查询
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetNO2DetailInfo1(IDictionary<string, string> dicData)
        {
            // Each row is one day's total for a brand code, factory, series and plan month.
            SqlQueryParser parser = new SqlQueryParser();

            // CAR_BRAND is the raw code here, while GetNO2MainInfo1 returns the brand name under
            // that alias. QTY sums PLANY_QTY over every daily row sharing the same day and
            // JOB_WEEK, across all configurations, codes and colours of the series; null
            // quantities count as 0.
            parser.Sql(@"SELECT M.CAR_BRAND,
                               M.FACTORY_CODE,
                               M.BASE_SERIES_CODE,
                               M.PLAN_YEAR,
                               M.PLAN_MONTH,
                               M.PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE,
                               SUM(NVL(D.PLANY_QTY, 0)) AS QTY,
                               D.PLAN_DAYS,
                               D.JOB_WEEK
                          FROM T_VE_BU_DATE_HOS_MM M, T_VE_BU_DATE_HOS_DD D
                         WHERE M.DATE_HOS_MM_ID = D.DATE_HOS_MM_ID
                           AND M.IS_ENABLE = '1' ");

            // Same optional filters as GetNO2MainInfo1, all applied to header columns.
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                parser.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.VARCHAR);
            }

            ////车系
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }

            //18码
            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
            }
            //车身颜色
            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
            }
            //内饰颜色
            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
            }
            //生产工厂
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
            }
            // Filters on the header month rather than on D.PLAN_DAYS, so every day of a matching
            // header is returned, even a day whose own date lies outside the requested months.
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != ""
                && dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                //开始日
                parser.Sql(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') >=  TO_DATE('" + EscapeSqlLiteral(dicData["BEGIN_DATE"].ToString().Trim()) + "','YYYY-MM') ");
                //结束日
                parser.Sql(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') < ADD_MONTHS(TO_DATE('" + EscapeSqlLiteral(dicData["END_DATE"].ToString().Trim()) + "','YYYY-MM'),1) ");

            }

            // The GROUP BY and ORDER BY lists must match the selected non-aggregate columns,
            // including the PLANDATE expression, or Oracle rejects the query. Rows come out per
            // key in plan-month order and then by day.
            parser.Sql(@" GROUP BY M.CAR_BRAND,
                                  M.FACTORY_CODE,
                                  M.BASE_SERIES_CODE,
                                  M.PLAN_YEAR,
                                  M.PLAN_MONTH,
                                  M.PLAN_YEAR || '-' || PLAN_MONTH,
                                  D.PLAN_DAYS,
                                  D.JOB_WEEK
                         ORDER BY M.CAR_BRAND,
                                  M.FACTORY_CODE,
                                  M.BASE_SERIES_CODE,
                                  M.PLAN_YEAR,
                                  M.PLAN_MONTH,
                                  M.PLAN_YEAR || '-' || PLAN_MONTH,
                                  D.PLAN_DAYS,
                                  D.JOB_WEEK ASC ");
            // Returns the daily breakdown; days with no daily row for a key do not appear, unlike
            // in GetNO2DetailByDate.
            return parser.Query(dicData);
        }


        /// <summary>
        /// No. 2按月查询
        /// </summary>
        /// <returns></returns>
        public DataTable GetNO2DetailByDate(string FACTORY_CODE,
                                              string BASE_SERIES_CODE,
                                               string PLANDATE)
        {
            // Fresh parser per call, as in the other methods.
            SqlQueryParser parser = new SqlQueryParser();
            // Empty because the values are formatted into the SQL rather than bound by name.
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            // Same calendar-based shape as GetNO2ByDate, filtered only by factory and series: the
            // inner plan subquery first sums PLANY_QTY per factory, series, plan month, day and
            // JOB_WEEK, folding all configurations, codes and colours into one value per day
            // before the join. The LEFT JOIN keeps every enabled JOB_DATE of the requested month,
            // so days without a plan still give a row with QTY 0 through NVL. As before, '{2}' is
            // compared as text to JOB_YEAR || '-' || JOB_MONTH, and N_NUM restarts at 1 for each
            // JOB_YEAR/JOB_MONTH.
            string sql = string.Format(@"SELECT N_NUM,
                                                   FACTORY_CODE,
                                                   BASE_SERIES_CODE,
                                                   PLAN_YEAR,
                                                   PLAN_MONTH,
                                                   PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE,
                                                   SUM(NVL(PLANY_QTY, 0)) QTY,
                                                   PLAN_DAYS,
                                                   JOB_WEEK,
                                                   JOB_YEAR,
                                                   JOB_MONTH
                                              FROM (SELECT ROW_NUMBER() OVER(PARTITION BY M.JOB_YEAR, M.JOB_MONTH ORDER BY D.JOB_DATE) AS N_NUM,
                                                           D.JOB_DATE,
                                                           M.JOB_YEAR,
                                                           M.JOB_MONTH,
                                                           D.PASS_COUNT_WEEK
                                                      FROM T_VE_BU_EMP_M M, T_VE_BU_EMP_D D
                                                     WHERE M.EMP_M_ID = D.EMP_M_ID
                                                       AND M.IS_ENABLE = '1'
                                                       AND D.IS_ENABLE = '1'
                                                     ORDER BY D.JOB_DATE ASC) A
                                              LEFT JOIN (SELECT M.FACTORY_CODE,
                                                                M.BASE_SERIES_CODE,
                                                                M.PLAN_YEAR,
                                                                M.PLAN_MONTH,
                                                                M.PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE,
                                                                SUM(D.PLANY_QTY) AS PLANY_QTY,
                                                                D.PLAN_DAYS,
                                                                D.JOB_WEEK
                                                           FROM T_VE_BU_DATE_HOS_MM M, T_VE_BU_DATE_HOS_DD D
                                                          WHERE M.DATE_HOS_MM_ID = D.DATE_HOS_MM_ID
                                                            AND M.IS_ENABLE = '1'
                                                            AND D.IS_ENABLE = '1'
                                                            AND M.FACTORY_CODE = '{0}'
                                                            AND M.BASE_SERIES_CODE = '{1}'
                                                          GROUP BY M.FACTORY_CODE,
                                                                   M.BASE_SERIES_CODE,
                                                                   M.PLAN_YEAR,
                                                                   M.PLAN_MONTH,
                                                                   M.PLAN_YEAR || '-' || PLAN_MONTH,
                                                                   D.PLAN_DAYS,
                                                                   D.JOB_WEEK) D ON JOB_DATE = D.PLAN_DAYS
                                             WHERE JOB_YEAR || '-' || JOB_MONTH = '{2}'
                                             GROUP BY N_NUM,
                                                      FACTORY_CODE,
                                                      BASE_SERIES_CODE,
                                                      PLAN_YEAR,
                                                      PLAN_MONTH,
                                                      PLAN_DAYS,
                                                      JOB_WEEK,
                                                      JOB_YEAR,
                                                      JOB_MONTH
                                             ORDER BY JOB_YEAR, JOB_MONTH, N_NUM ", EscapeSqlLiteral(FACTORY_CODE), EscapeSqlLiteral(BASE_SERIES_CODE), EscapeSqlLiteral(PLANDATE));
            // The formatted statement is the only fragment.
            parser.Sql(sql);
            // Rows are ordered by year, month and N_NUM, so they follow the calendar day by day.
            return parser.Query(dicData);
        }


        /// <summary>
        /// No. 2年月数据查询
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetNO2MainInfoByMonth1(IDictionary<string, string> dicData)
        {
            // Lists the distinct brand, factory and series combinations that have plan days in the
            // requested range.
            SqlQueryParser parser = new SqlQueryParser();

            // Joining the daily table lets the date filter test D.PLAN_DAYS, and DISTINCT folds
            // the per-day rows down to one per brand name, factory and series. CAR_BRAND carries
            // CAR_BRAND_CN from T_MDM_CAR_BRAND.
            parser.Sql(@"SELECT DISTINCT A.CAR_BRAND_CN AS CAR_BRAND,
                                M.FACTORY_CODE,
                                M.BASE_SERIES_CODE
                  FROM T_VE_BU_DATE_HOS_MM M, T_VE_BU_DATE_HOS_DD D, T_MDM_CAR_BRAND A
                 WHERE M.CAR_BRAND = A.CAR_BRAND_CODE
                   AND M.DATE_HOS_MM_ID = D.DATE_HOS_MM_ID
                   AND M.IS_ENABLE = '1' ");

            // Same optional filters as GetNO2MainInfoByMonth, so for equal input both return the
            // same brand, factory and series combinations, this one without the code and colour
            // columns.
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                parser.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.VARCHAR);
            }

            ////车系
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }

            //18码
            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
            }
            //车身颜色
            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
            }
            //内饰颜色
            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
            }
            //生产工厂
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
            }

            // Half-open month range on D.PLAN_DAYS; applied only when both ends are given.
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != ""
                && dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                //开始日
                parser.Sql(" AND D.PLAN_DAYS >=  TO_DATE('" + EscapeSqlLiteral(dicData["BEGIN_DATE"].ToString().Trim()) + "','YYYY-MM') ");
                //结束日
                parser.Sql(" AND D.PLAN_DAYS < ADD_MONTHS(TO_DATE('" + EscapeSqlLiteral(dicData["END_DATE"].ToString().Trim()) + "','YYYY-MM'),1) ");

            }

            // No ORDER BY is appended, so row order is whatever Oracle returns for the DISTINCT.
            return parser.Query(dicData);
        }
    }
}
