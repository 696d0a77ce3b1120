/*
 * Builds and runs Oracle queries over the production plan header table T_VE_BU_DATE_HOS_M and its
 * daily detail table T_VE_BU_DATE_HOS_D, and returns each result as a DataTable. Each public
 * method creates its own SqlQueryParser, appends a fixed SELECT, appends optional filters read
 * from a string dictionary, and then passes that dictionary to Query, so no state is shared
 * between calls. The dictionary methods list monthly quantities or distinct plan headers. The two
 * GetDateHosDetailByDate overloads lay one month's plan quantities over a numbered working-day
 * calendar. Every value written straight into the SQL text goes through EscapeSqlLiteral first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
    /// <summary>
    /// 25.4.5 生产计划正式报表方法
    /// </summary>
    public partial class DProduceMethod
    {
        /// <summary>
        /// 25.4.5 生产计划正式报表方法--通过月份获取上线日期
        /// </summary>
        public DataTable GetDateHosDetailInfoByMonth(IDictionary<string, string> dicData)
        {
            // Produces monthly totals at the finest key: one row per combination of brand,
            // factory, series, configuration, type, code, colours and line, for each calendar
            // month of the detail days.
            SqlQueryParser qp = new SqlQueryParser();
            // The inner join on DATE_HOS_M_ID drops headers that have no detail rows, and only
            // enabled headers count. NVL inside SUM makes a null PLANY_QTY add zero, so a group
            // whose quantities are all null reports 0 instead of null.
            qp.Sql(@"SELECT M.CAR_BRAND,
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
                          FROM T_VE_BU_DATE_HOS_M M, T_VE_BU_DATE_HOS_D D
                         WHERE M.DATE_HOS_M_ID = D.DATE_HOS_M_ID
                           AND M.IS_ENABLE = '1' ");
            // Each filter below is applied only when its key exists and its trimmed value is
            // non-empty, so an absent or blank key widens the result rather than matching blanks.
            // CAR_BRAND goes through the two-argument Sql overload with a @CAR_BRAND placeholder
            // instead of being pasted into the text. The same dictionary is handed to Query at the
            // end.
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                qp.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ");
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                // The remaining key filters pass the trimmed value, the column name and 600 to
                // StringHelper.GetQueryConditionUseOr and append whatever text it returns, so the
                // form of each of these conditions is decided there.
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }
            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
            }
            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
            }
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
            }
            // The month range needs both BEGIN_DATE and END_DATE. If either one is missing or
            // blank, no date condition is added at all and every month is returned.
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "" && dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                // TO_DATE with 'YYYY-MM' yields the first day of the begin month, so the lower
                // bound includes that whole month. The value is concatenated into the text, which
                // is why it is quote-escaped.
                qp.Sql(" AND D.PLAN_DAYS >=  TO_DATE('" + EscapeSqlLiteral(dicData["BEGIN_DATE"].ToString().Trim()) + "','YYYY-MM') ");
                // The upper bound is the first day of the month after END_DATE, compared with
                // strict less-than. An END_DATE naming month N therefore keeps every day of month
                // N, including any time part on PLAN_DAYS, and excludes month N+1. Comparing with
                // END_DATE itself using <= would keep only the first instant of month N.
                qp.Sql(" AND D.PLAN_DAYS < ADD_MONTHS(TO_DATE('" + EscapeSqlLiteral(dicData["END_DATE"].ToString().Trim()) + "','YYYY-MM'),1) ");
            }
            // Oracle does not accept the COUNTMONTH alias in GROUP BY, so the TO_CHAR expression
            // is repeated. ORDER BY uses the same list, so rows come out sorted by key and then by
            // month text; the fixed YYYY-MM width makes that text order chronological.
            qp.Sql(@" GROUP BY M.CAR_BRAND,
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
            // Query receives the caller's dictionary, which is the only source here for the
            // @CAR_BRAND placeholder added above.
            return qp.Query(dicData);
        }

        /// <summary>
        /// 25.4.5 生产计划正式报表方法--通过月份获取上线日期
        /// </summary>
        public DataTable GetDateHosDetailInfoByMonth1(IDictionary<string, string> dicData)
        {
            // Uses the same filters and month range as GetDateHosDetailInfoByMonth, but groups
            // only by brand, factory and series. Each row therefore sums every configuration,
            // type, code, colour and line of a series in one month. The EIGTEEN_CODE, CAR_COLOR
            // and INCOLOR filters still narrow which headers feed the sum, even though those
            // columns are not returned.
            SqlQueryParser qp = new SqlQueryParser();
            qp.Sql(@"SELECT M.CAR_BRAND,
                               M.FACTORY_CODE,
                               M.BASE_SERIES_CODE,
                               TO_CHAR(D.PLAN_DAYS, 'YYYY-MM') AS COUNTMONTH,
                               SUM(NVL(D.PLANY_QTY, 0)) AS QTY
                          FROM T_VE_BU_DATE_HOS_M M, T_VE_BU_DATE_HOS_D D
                         WHERE M.DATE_HOS_M_ID = D.DATE_HOS_M_ID
                           AND M.IS_ENABLE = '1' ");
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                qp.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ");
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }
            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
            }
            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
            }
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
            }
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "" && dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                qp.Sql(" AND D.PLAN_DAYS >=  TO_DATE('" + EscapeSqlLiteral(dicData["BEGIN_DATE"].ToString().Trim()) + "','YYYY-MM') ");
                qp.Sql(" AND D.PLAN_DAYS < ADD_MONTHS(TO_DATE('" + EscapeSqlLiteral(dicData["END_DATE"].ToString().Trim()) + "','YYYY-MM'),1) ");
            }
            // Grouping and ordering drop to brand, factory, series and month. Any column added to
            // the SELECT list must also be added here, or Oracle rejects the query.
            qp.Sql(@" GROUP BY M.CAR_BRAND,
                                  M.FACTORY_CODE,
                                  M.BASE_SERIES_CODE,
                                  TO_CHAR(D.PLAN_DAYS, 'YYYY-MM')
                         ORDER BY M.CAR_BRAND,
                                  M.FACTORY_CODE,
                                  M.BASE_SERIES_CODE,
                                  TO_CHAR(D.PLAN_DAYS, 'YYYY-MM') ");
            return qp.Query(dicData);
        }

        /// <summary>
        /// 获取生产日历详细信息[工厂、车系、VIN、月份、上线日期]
        /// </summary>
        public DataTable GetDateHosDetailByDate(string FACTORY_CODE, string BASE_SERIES_CODE, string PRODUCE_CONFIG_CODE ,string PRODUCE_TYPE ,string EIGTEEN_CODE, string CAR_COLOR, string INCOLOR, string PRODUCT_LINE_DIFF, string PLANDATE)
        {
            // Returns one row per working day of the month PLANDATE, numbered in date order, with
            // the plan quantity of a single fully specified header key on that day. All nine
            // arguments are formatted straight into the SQL text after quote escaping.
            SqlQueryParser qp = new SqlQueryParser();
            // Left empty because every value is inlined into the text below, so Query gets no
            // entries from it.
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            // Subquery A numbers the enabled working days from T_VE_BU_EMP_M/D, with ROW_NUMBER
            // restarting for each JOB_YEAR and JOB_MONTH: the first job date of a month gets N_NUM
            // 1, the next gets 2, and so on. The LEFT JOIN on JOB_DATE = PLAN_DAYS keeps every
            // working day even when no plan detail falls on it. Such days carry null plan columns
            // and QTY 0 through NVL.
            string strSql = string.Format(@"SELECT N_NUM,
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
                                                    FROM T_VE_BU_DATE_HOS_M M, T_VE_BU_DATE_HOS_D D
                                                    WHERE M.DATE_HOS_M_ID = D.DATE_HOS_M_ID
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
                                            ORDER BY JOB_YEAR, JOB_MONTH, N_NUM ", EscapeSqlLiteral(FACTORY_CODE), EscapeSqlLiteral(BASE_SERIES_CODE), EscapeSqlLiteral(PRODUCE_CONFIG_CODE), EscapeSqlLiteral(PRODUCE_TYPE), EscapeSqlLiteral(EIGTEEN_CODE), EscapeSqlLiteral(CAR_COLOR), EscapeSqlLiteral(INCOLOR), EscapeSqlLiteral(PRODUCT_LINE_DIFF), EscapeSqlLiteral(PLANDATE));
            // The month filter in the text compares JOB_YEAR || '-' || JOB_MONTH as a string, so
            // PLANDATE must equal that concatenation exactly, including any padding the stored
            // month has. A value that matches no working month returns an empty table rather than
            // an error. The outer GROUP BY sums detail rows that share a day and key. Only the
            // final ORDER BY by year, month and N_NUM fixes the output order; the ORDER BY clauses
            // inside the subqueries do not.
            qp.Sql(strSql);
            return qp.Query(dicData);
        }

        /// <summary>
        /// 获取生产日历详细信息[工厂、车系、月份、上线日期]
        /// </summary>
        public DataTable GetDateHosDetailByDate(string FACTORY_CODE, string BASE_SERIES_CODE, string PLANDATE)
        {
            // Uses the same working-day calendar as the nine-argument overload, but matches only
            // on factory and series. The inner subquery first sums PLANY_QTY per plan month, day
            // and week across every configuration, type, code, colour and line of the series, so
            // each working day shows the series total.
            SqlQueryParser qp = new SqlQueryParser();
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            // In the inner sum, a day whose quantities are all null gives null, and the outer
            // SUM(NVL(...)) turns that, as well as days with no plan at all, into 0. JOB_WEEK,
            // PLAN_YEAR and PLAN_MONTH are grouping keys at both levels. If the detail rows for
            // one day differ in any of them, that day yields more than one output row under the
            // same N_NUM.
            string strSql = string.Format(@"SELECT N_NUM,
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
                                                           FROM T_VE_BU_DATE_HOS_M M, T_VE_BU_DATE_HOS_D D
                                                          WHERE M.DATE_HOS_M_ID = D.DATE_HOS_M_ID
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
            // The SQL text contains no other braces, so string.Format only fills {0} to {2}. Any
            // literal brace added to this text would have to be doubled.
            qp.Sql(strSql);
            return qp.Query(dicData);
        }

        /// <summary>
        /// 获取生产日历详细信息
        /// </summary>
        public DataTable GetDateHosMainInfo(IDictionary<string, string> dicData)
        {
            // Lists distinct plan headers with the brand's display column, the code split into
            // parts, and the header's plan month. The inner join to T_MDM_CAR_BRAND drops headers
            // whose brand code has no row there. CAR_BRAND in the result is CAR_BRAND_CN renamed,
            // while the filter below matches the code column M.CAR_BRAND.
            SqlQueryParser qp = new SqlQueryParser();
            // SUBSTR takes positions 1 to 7 as TYPE, 8 to 10 as BASE and the last 8 as SEP. These
            // together cover exactly 18 characters; for a shorter code the pieces overlap or come
            // back short. The XZM scalar subquery gives null when no enabled master row has the
            // same code, and Oracle raises an error if more than one does.
            qp.Sql(@"SELECT DISTINCT A.CAR_BRAND_CN AS CAR_BRAND,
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
                                M.PRODUCT_LINE_DIFF,
                                M.PLAN_YEAR,
                                M.PLAN_MONTH,
                                M.PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE
                  FROM T_VE_BU_DATE_HOS_M M, T_MDM_CAR_BRAND A
                 WHERE M.CAR_BRAND = A.CAR_BRAND_CODE
                   AND M.IS_ENABLE = '1' ");
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                qp.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ");
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }
            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
            }
            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
            }
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
            }
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "" && dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                // Here the range tests the header's own month: PLAN_YEAR and PLAN_MONTH are joined
                // and parsed with 'YYYY-MM', so both columns must fit that pattern or Oracle
                // raises a conversion error. The bounds run from the first day of BEGIN_DATE's
                // month up to, but not including, the month after END_DATE.
                qp.Sql(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') >=  TO_DATE('" + EscapeSqlLiteral(dicData["BEGIN_DATE"].ToString().Trim()) + "','YYYY-MM') ");
                qp.Sql(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') < ADD_MONTHS(TO_DATE('" + EscapeSqlLiteral(dicData["END_DATE"].ToString().Trim()) + "','YYYY-MM'),1) ");
            }
            // PLANDATE is a text alias, so months sort as strings. They come out in calendar order
            // only when every stored month has the same width.
            qp.Sql(@" ORDER BY PLANDATE ASC ");
            return qp.Query(dicData);
        }

        /// <summary>
        /// 获取生产计划月份信息
        /// </summary>
        public DataTable GetDateHosMainInfo1(IDictionary<string, string> dicData)
        {
            // Reduces the header list to one row per brand name, factory, series and plan month,
            // because DISTINCT merges headers that differ only in the columns left out. The code
            // and colour filters still decide which headers contribute, even though those columns
            // are not shown.
            SqlQueryParser qp = new SqlQueryParser();
            qp.Sql(@"SELECT DISTINCT A.CAR_BRAND_CN AS CAR_BRAND,
                                M.FACTORY_CODE,
                                M.BASE_SERIES_CODE,
                                M.PLAN_YEAR,
                                M.PLAN_MONTH,
                                M.PLAN_YEAR || '-' || PLAN_MONTH AS PLANDATE
                  FROM T_VE_BU_DATE_HOS_M M, T_MDM_CAR_BRAND A
                 WHERE M.CAR_BRAND = A.CAR_BRAND_CODE
                   AND M.IS_ENABLE = '1' ");
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                qp.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ");
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }
            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
            }
            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
            }
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
            }
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "" && dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                qp.Sql(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') >=  TO_DATE('" + EscapeSqlLiteral(dicData["BEGIN_DATE"].ToString().Trim()) + "','YYYY-MM') ");
                qp.Sql(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') < ADD_MONTHS(TO_DATE('" + EscapeSqlLiteral(dicData["END_DATE"].ToString().Trim()) + "','YYYY-MM'),1) ");
            }
            qp.Sql(@" ORDER BY PLANDATE ASC ");
            return qp.Query(dicData);
        }

        /// <summary>
        /// 获取生产日历详细信息--通过月份
        /// </summary>
        public DataTable GetDateHosMainInfoByMonth(IDictionary<string, string> dicData)
        {
            // Lists the distinct header keys that have at least one detail day in the requested
            // range. It uses the same code split and XZM lookup as GetDateHosMainInfo, but without
            // plan year and month.
            SqlQueryParser qp = new SqlQueryParser();
            // Joining T_VE_BU_DATE_HOS_D repeats each header once per detail row, and DISTINCT
            // collapses those copies. Headers with no detail rows drop out of the inner join
            // entirely.
            qp.Sql(@"SELECT DISTINCT A.CAR_BRAND_CN AS CAR_BRAND,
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
                  FROM T_VE_BU_DATE_HOS_M M, T_VE_BU_DATE_HOS_D D, T_MDM_CAR_BRAND A
                 WHERE M.CAR_BRAND = A.CAR_BRAND_CODE
                   AND M.DATE_HOS_M_ID = D.DATE_HOS_M_ID
                   AND M.IS_ENABLE = '1' ");
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                qp.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ");
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }
            if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
            }
            if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
            }
            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
            }
            if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "" && dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
            {
                // Unlike the header-month range in GetDateHosMainInfo, this range tests the detail
                // days. A header qualifies when any one of its PLAN_DAYS falls between the first
                // day of BEGIN_DATE's month and the end of END_DATE's month.
                qp.Sql(" AND D.PLAN_DAYS >=  TO_DATE('" + EscapeSqlLiteral(dicData["BEGIN_DATE"].ToString().Trim()) + "','YYYY-MM') ");
                qp.Sql(" AND D.PLAN_DAYS < ADD_MONTHS(TO_DATE('" + EscapeSqlLiteral(dicData["END_DATE"].ToString().Trim()) + "','YYYY-MM'),1) ");
            }
            // No ORDER BY is appended, so rows come back in whatever order the database produces,
            // and that order can change between runs.
            return qp.Query(dicData);
        }

        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each single quote so a value stays inside its SQL string literal; for
            // example, A'B becomes A''B. Null comes back as null, which string.Format renders as
            // empty text in the two GetDateHosDetailByDate overloads.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
