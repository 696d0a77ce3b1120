/*
 * Builds and runs Oracle aggregate queries that return planned quantities and assigned order
 * counts per factory, configuration code, exterior colour and interior colour, bucketed by day,
 * week or month. The two methods use the same dictionary: SHOW_TYPE picks the time bucket, and
 * optional keys such as CAR_BRAND, BASE_SERIES_CODE, EIGTEEN_CODE, CAR_COLOR, INCOLOR,
 * FACTORY_CODE, BEGIN_DATE and END_DATE narrow the rows. For a given SHOW_TYPE, both methods build
 * SHOW_TIME the same way, so a plan row and an order row for the same period share one label. Each
 * query is assembled in a fixed order on a SqlQueryParser: base SELECT with joins, then the
 * optional AND filters, then GROUP BY, and finally Query with the same dictionary.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
    public partial class DProduceMethod
    {
        /// <summary>
        /// 查询排产计划详情
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetNO3PlanDetailInfo(IDictionary<string, string> dicData)
        {
            // Starts as null, but every branch below assigns it from parser.Query, so the method
            // never returns this initial null.
            DataTable dt = null;
            // SHOW_TYPE is required: the indexer throws KeyNotFoundException if the key is absent.
            // The value is trimmed, so " 1 " still selects the daily view. Any value other than
            // "1" or "2", including an empty string, falls through to the monthly branch.
            string showType = dicData["SHOW_TYPE"].ToString().Trim();

            // The parser collects SQL fragments in call order. The base query must be added first
            // and the GROUP BY last, with every filter in between.
            SqlQueryParser parser = new SqlQueryParser();
            // Daily view: each row is one plan day, labelled as an eight-digit YYYYMMDD string
            // built from D.PLAN_DAYS.
            if (showType == "1")
            {
                // Header rows (M) and detail rows (D) are joined on DATE_HOS_M_ID, and both must
                // have IS_ENABLE = '1'. SUM(NVL(PLANY_QTY, 0)) treats a null quantity as zero, so
                // a group whose quantities are all null reports 0 rather than null.
                parser.Sql(@"SELECT M.FACTORY_CODE,
                               M.EIGTEEN_CODE,
                               M.CAR_COLOR,
                               M.INCOLOR,
                               TO_CHAR(D.PLAN_DAYS,'YYYYMMDD') AS SHOW_TIME,
                               SUM(NVL(D.PLANY_QTY, 0)) AS QTY
                          FROM T_VE_BU_DATE_HOS_M M, 
                               T_VE_BU_DATE_HOS_D D
                         WHERE M.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1'
                           AND M.DATE_HOS_M_ID = D.DATE_HOS_M_ID ");

                // Each optional filter is added only when its key is present and its trimmed value
                // is non-empty. A missing key, an empty value or a whitespace-only value leaves
                // that column unfiltered.
                if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
                {
                    // The first argument names the dictionary key behind the @CAR_BRAND
                    // placeholder. The brand value is not pasted into the SQL text; it is bound
                    // when parser.Query receives dicData. The match is an exact equality.
                    parser.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.String);
                }

                if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
                {
                    // The SQL text returned by GetQueryConditionUseOr is appended directly as a
                    // fragment, with no bound parameter. The column name and the 600 are passed to
                    // it as they stand. The same helper call builds the series, configuration,
                    // colour, interior colour and factory filters below.
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
                }

                if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
                }

                if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
                }

                if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
                }

                if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
                }

                // The date bounds are strings that TO_DATE parses with the format yyyy-MM-dd. Both
                // bounds are inclusive comparisons on D.PLAN_DAYS. A value in any other format
                // makes Oracle reject the whole query at execution.
                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
                {
                    parser.Sql("BEGIN_DATE", " AND D.PLAN_DAYS >= TO_DATE(@BEGIN_DATE,'yyyy-MM-dd') ", DbDataType.String);
                }

                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
                {
                    parser.Sql("END_DATE", " AND D.PLAN_DAYS <= TO_DATE(@END_DATE,'yyyy-MM-dd') ", DbDataType.String);
                }

                // The grouping columns match the non-aggregated SELECT columns. The SHOW_TIME
                // expression is derived from PLAN_DAYS, which is grouped here. Only this daily
                // branch adds an ORDER BY, so its rows come back by ascending plan day.
                parser.Sql(@" GROUP BY M.FACTORY_CODE,
                                  M.EIGTEEN_CODE,
                                  M.CAR_COLOR,
                                  M.INCOLOR,
                                  D.PLAN_DAYS
                         ORDER BY D.PLAN_DAYS ");

                // Query receives the whole dictionary, which supplies the values for the bound
                // parameters added above.
                dt = parser.Query(dicData);
            }
            else if (showType == "2")
            {
                // Weekly view: each plan day is matched to a row of T_VE_BU_EMP_D by date, and
                // SHOW_TIME becomes JOB_YEAR, the letter W, then the week number. TO_NUMBER drops
                // leading zeros, so a PASS_COUNT_WEEK of '07' yields "W7" after the year. Because
                // this is an inner join, plan days with no enabled matching EMP row are left out.
                // A non-numeric week value makes the query fail.
                parser.Sql(@"SELECT M.FACTORY_CODE,
                                   M.EIGTEEN_CODE,
                                   M.CAR_COLOR,
                                   M.INCOLOR,
                                   MM.JOB_YEAR || 'W' || TO_NUMBER(DD.PASS_COUNT_WEEK) AS SHOW_TIME,
                                   SUM(NVL(D.PLANY_QTY, 0)) AS QTY
                              FROM T_VE_BU_DATE_HOS_M M, 
                                   T_VE_BU_DATE_HOS_D D,
                                   T_VE_BU_EMP_M      MM,
                                   T_VE_BU_EMP_D      DD
                             WHERE M.IS_ENABLE = '1'
                               AND D.IS_ENABLE = '1'
                               AND M.DATE_HOS_M_ID = D.DATE_HOS_M_ID
                               AND MM.EMP_M_ID = DD.EMP_M_ID
                               AND MM.IS_ENABLE = '1'
                               AND DD.IS_ENABLE = '1'
                               AND D.PLAN_DAYS = DD.JOB_DATE ");

                // The same filters as the daily branch are repeated here. They still apply to M
                // and D columns, not to the EMP tables.
                if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
                {
                    parser.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.String);
                }

                if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
                }

                if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
                }

                if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
                }

                if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
                }

                if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
                }

                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
                {
                    parser.Sql("BEGIN_DATE", " AND D.PLAN_DAYS >= TO_DATE(@BEGIN_DATE,'yyyy-MM-dd') ", DbDataType.String);
                }

                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
                {
                    parser.Sql("END_DATE", " AND D.PLAN_DAYS <= TO_DATE(@END_DATE,'yyyy-MM-dd') ", DbDataType.String);
                }

                // The grouping is by year and week, so the daily quantities in one week add into a
                // single QTY. No ORDER BY is added, so the row order is whatever the database
                // returns.
                parser.Sql(@" GROUP BY M.FACTORY_CODE,
                                      M.EIGTEEN_CODE,
                                      M.CAR_COLOR,
                                      M.INCOLOR,
                                      MM.JOB_YEAR,
                                      DD.PASS_COUNT_WEEK ");

                // The query runs with the same dictionary. The result has the same columns as the
                // daily branch; only the SHOW_TIME format differs.
                dt = parser.Query(dicData);
            }
            else
            {
                // Monthly view, used for every SHOW_TYPE other than "1" and "2". SHOW_TIME is
                // JOB_YEAR followed directly by JOB_MONTH, with no separator, using JOB_MONTH
                // exactly as stored. Like the weekly view, it keeps only plan days that have an
                // enabled EMP detail row on the same date.
                parser.Sql(@"SELECT M.FACTORY_CODE,
                                    M.EIGTEEN_CODE,
                                    M.CAR_COLOR,
                                    M.INCOLOR,
                                    MM.JOB_YEAR || MM.JOB_MONTH AS SHOW_TIME,
                                    SUM(NVL(D.PLANY_QTY, 0)) AS QTY
                                FROM T_VE_BU_DATE_HOS_M M,
                                    T_VE_BU_DATE_HOS_D D,
                                    T_VE_BU_EMP_M      MM,
                                    T_VE_BU_EMP_D      DD
                                WHERE M.IS_ENABLE = '1'
                                AND D.IS_ENABLE = '1'
                                AND M.DATE_HOS_M_ID = D.DATE_HOS_M_ID
                                AND MM.EMP_M_ID = DD.EMP_M_ID
                                AND MM.IS_ENABLE = '1'
                                AND DD.IS_ENABLE = '1'
                                AND D.PLAN_DAYS = DD.JOB_DATE ");

                // The filters are identical to the other two branches. A change to one filter has
                // to be repeated in all three branches of this method.
                if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
                {
                    parser.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.String);
                }

                if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
                }

                if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
                }

                if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "M.CAR_COLOR", 600));
                }

                if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "M.INCOLOR", 600));
                }

                if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
                }

                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
                {
                    parser.Sql("BEGIN_DATE", " AND D.PLAN_DAYS >= TO_DATE(@BEGIN_DATE,'yyyy-MM-dd') ", DbDataType.String);
                }

                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
                {
                    parser.Sql("END_DATE", " AND D.PLAN_DAYS <= TO_DATE(@END_DATE,'yyyy-MM-dd') ", DbDataType.String);
                }

                // The grouping by year and month collapses all plan days of a month into one row
                // per factory, configuration and colour pair, again without ordering.
                parser.Sql(@" GROUP BY M.FACTORY_CODE,
                                        M.EIGTEEN_CODE,
                                        M.CAR_COLOR,
                                        M.INCOLOR,
                                        MM.JOB_YEAR,
                                        MM.JOB_MONTH ");

                dt = parser.Query(dicData);
            }

            // The result is whatever the chosen branch returned. An empty match gives an empty
            // table, not null.
            return dt;
        }

        /// <summary>
        /// 查询生产分析表中订单
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetOCFOrderDetailInfo(IDictionary<string, string> dicData)
        {
            // This method counts order rows instead of summing planned quantities, using the same
            // three time buckets. Unlike the plan method, SHOW_TYPE is not trimmed here, so " 1"
            // falls through to the monthly branch. A missing SHOW_TYPE key throws
            // KeyNotFoundException.
            string showType = dicData["SHOW_TYPE"].ToString();

            // The query is built in the same order as the plan method, but it runs once at the end
            // of the method instead of inside each branch.
            SqlQueryParser parser = new SqlQueryParser();

            // Daily view: SHOW_TIME comes from M.ASSIGN_DATE in YYYYMMDD form, and QTY is the
            // number of joined order rows in the group.
            if (showType == "1")
            {
                // An order row is counted only if it is enabled, has a factory code, and its
                // purchase order detail status is not 'Z'. The detail's configuration, exterior
                // colour and interior colour ids must all match one row of
                // V_VE_BASE_CARTYPECONFIGCOLOR; if any of the three finds no match, the order is
                // dropped. The codes reported are taken from that view.
                parser.Sql(@"SELECT M.FACTORY_CODE,
                               TO_CHAR(M.ASSIGN_DATE,'YYYYMMDD') AS SHOW_TIME,
                               COUNT(1) AS QTY,
                               A.CAR_CONFIG_CODE,
                               A.CAR_COLOR_CODE,
                               A.CAR_INCOLOR_CODE
                          FROM T_VE_DB_OCF_ORDER_M          M,
                               T_VE_BU_PUR_ORDER_D          D,
                               V_VE_BASE_CARTYPECONFIGCOLOR A
                         WHERE M.PUR_ORDER_D_ID = D.PUR_ORDER_D_ID
                           AND M.IS_ENABLE = '1'
                           AND M.FACTORY_CODE IS NOT NULL
                           AND D.PUR_STATUS NOT IN ('Z')
                           AND D.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                           AND D.CAR_COLOR_ID = A.CAR_COLOR_ID
                           AND D.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID ");

                // Here CAR_BRAND is compared with M.CAR_BRAND_CODE rather than a CAR_BRAND column.
                // The dictionary key and parameter name stay the same as in the plan method.
                if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
                {
                    parser.Sql("CAR_BRAND", " AND M.CAR_BRAND_CODE = @CAR_BRAND ", DbDataType.String);
                }

                if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
                }

                if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
                {
                    // The EIGTEEN_CODE key filters the view's CAR_CONFIG_CODE, and the colour keys
                    // below filter the view's colour codes. One set of input values therefore
                    // narrows both the plan rows and the order rows.
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "A.CAR_CONFIG_CODE", 600));
                }

                if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "A.CAR_COLOR_CODE", 600));
                }

                if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "A.CAR_INCOLOR_CODE", 600));
                }

                if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
                }

                // The date bounds apply to M.ASSIGN_DATE and are parsed the same way as in the
                // plan method.
                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
                {
                    parser.Sql("BEGIN_DATE", " AND M.ASSIGN_DATE >= TO_DATE(@BEGIN_DATE,'yyyy-MM-dd') ", DbDataType.String);
                }

                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
                {
                    parser.Sql("END_DATE", " AND M.ASSIGN_DATE <= TO_DATE(@END_DATE,'yyyy-MM-dd') ", DbDataType.String);
                }

                // The grouping is by the raw ASSIGN_DATE value rather than by the formatted
                // string. This branch adds no ORDER BY, unlike the plan method's daily branch.
                parser.Sql(@" GROUP BY M.FACTORY_CODE,
                                  M.ASSIGN_DATE,
                                  A.CAR_CONFIG_CODE,
                                  A.CAR_COLOR_CODE,
                                  A.CAR_INCOLOR_CODE ");
            }
            else if (showType == "2")
            {
                // Weekly view: ASSIGN_DATE is matched to an EMP detail date, and SHOW_TIME is
                // built with the same year, W, week-number expression as the plan query, so the
                // labels line up. Orders whose assign date has no enabled EMP detail row are not
                // counted.
                parser.Sql(@"SELECT M.FACTORY_CODE,
                                   A.CAR_CONFIG_CODE,
                                   A.CAR_COLOR_CODE,
                                   A.CAR_INCOLOR_CODE,
                                   MM.JOB_YEAR || 'W' || TO_NUMBER(DD.PASS_COUNT_WEEK) AS SHOW_TIME,
                                   COUNT(1) AS QTY
                              FROM T_VE_DB_OCF_ORDER_M          M,
                                   T_VE_BU_PUR_ORDER_D          D,
                                   V_VE_BASE_CARTYPECONFIGCOLOR A,
                                   T_VE_BU_EMP_M                MM,
                                   T_VE_BU_EMP_D                DD
                             WHERE M.PUR_ORDER_D_ID = D.PUR_ORDER_D_ID
                               AND M.IS_ENABLE = '1'
                               AND M.FACTORY_CODE IS NOT NULL
                               AND D.PUR_STATUS NOT IN ('Z')
                               AND D.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                               AND D.CAR_COLOR_ID = A.CAR_COLOR_ID
                               AND D.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID
                               AND MM.EMP_M_ID = DD.EMP_M_ID
                               AND MM.IS_ENABLE = '1'
                               AND DD.IS_ENABLE = '1'
                               AND M.ASSIGN_DATE = DD.JOB_DATE ");

                // The filters repeat those of the daily branch. They must be kept in step with it
                // and with the monthly branch.
                if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
                {
                    parser.Sql("CAR_BRAND", " AND M.CAR_BRAND_CODE = @CAR_BRAND ", DbDataType.String);
                }

                if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
                }

                if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "A.CAR_CONFIG_CODE", 600));
                }

                if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "A.CAR_COLOR_CODE", 600));
                }

                if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "A.CAR_INCOLOR_CODE", 600));
                }

                if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
                }

                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
                {
                    parser.Sql("BEGIN_DATE", " AND M.ASSIGN_DATE >= TO_DATE(@BEGIN_DATE,'yyyy-MM-dd') ", DbDataType.String);
                }

                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
                {
                    parser.Sql("END_DATE", " AND M.ASSIGN_DATE <= TO_DATE(@END_DATE,'yyyy-MM-dd') ", DbDataType.String);
                }

                // The grouping is by configuration, colours, year and week. Each output row counts
                // every qualifying order assigned within that week.
                parser.Sql(@" GROUP BY M.FACTORY_CODE,
                                      A.CAR_CONFIG_CODE,
                                      A.CAR_COLOR_CODE,
                                      A.CAR_INCOLOR_CODE,
                                      MM.JOB_YEAR,
                                      DD.PASS_COUNT_WEEK ");
            }
            else
            {
                // Monthly view for every other SHOW_TYPE value. SHOW_TIME is built from JOB_YEAR
                // and JOB_MONTH exactly as in the plan method's monthly branch.
                parser.Sql(@"SELECT M.FACTORY_CODE,
                                    A.CAR_CONFIG_CODE,
                                    A.CAR_COLOR_CODE,
                                    A.CAR_INCOLOR_CODE,
                                    MM.JOB_YEAR || MM.JOB_MONTH AS SHOW_TIME,
                                    COUNT(1) AS QTY
                                FROM T_VE_DB_OCF_ORDER_M          M,
                                    T_VE_BU_PUR_ORDER_D          D,
                                    V_VE_BASE_CARTYPECONFIGCOLOR A,
                                    T_VE_BU_EMP_M                MM,
                                    T_VE_BU_EMP_D                DD
                                WHERE M.PUR_ORDER_D_ID = D.PUR_ORDER_D_ID
                                AND M.IS_ENABLE = '1'
                                AND M.FACTORY_CODE IS NOT NULL
                                AND D.PUR_STATUS NOT IN ('Z')
                                AND D.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                                AND D.CAR_COLOR_ID = A.CAR_COLOR_ID
                                AND D.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID
                                AND MM.EMP_M_ID = DD.EMP_M_ID
                                AND MM.IS_ENABLE = '1'
                                AND DD.IS_ENABLE = '1'
                                AND M.ASSIGN_DATE = DD.JOB_DATE ");

                // Again the same filters, with CAR_BRAND matched against M.CAR_BRAND_CODE.
                if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
                {
                    parser.Sql("CAR_BRAND", " AND M.CAR_BRAND_CODE = @CAR_BRAND ", DbDataType.String);
                }

                if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
                }

                if (dicData.ContainsKey("EIGTEEN_CODE") && dicData["EIGTEEN_CODE"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["EIGTEEN_CODE"].ToString().Trim(), "A.CAR_CONFIG_CODE", 600));
                }

                if (dicData.ContainsKey("CAR_COLOR") && dicData["CAR_COLOR"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_COLOR"].ToString().Trim(), "A.CAR_COLOR_CODE", 600));
                }

                if (dicData.ContainsKey("INCOLOR") && dicData["INCOLOR"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["INCOLOR"].ToString().Trim(), "A.CAR_INCOLOR_CODE", 600));
                }

                if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
                }

                if (dicData.ContainsKey("BEGIN_DATE") && dicData["BEGIN_DATE"].ToString().Trim() != "")
                {
                    parser.Sql("BEGIN_DATE", " AND M.ASSIGN_DATE >= TO_DATE(@BEGIN_DATE,'yyyy-MM-dd') ", DbDataType.String);
                }

                if (dicData.ContainsKey("END_DATE") && dicData["END_DATE"].ToString().Trim() != "")
                {
                    parser.Sql("END_DATE", " AND M.ASSIGN_DATE <= TO_DATE(@END_DATE,'yyyy-MM-dd') ", DbDataType.String);
                }

                // The grouping is by year and month, so each row holds the order count for one
                // month, with no ordering applied.
                parser.Sql(@" GROUP BY M.FACTORY_CODE,
                                        A.CAR_CONFIG_CODE,
                                        A.CAR_COLOR_CODE,
                                        A.CAR_INCOLOR_CODE,
                                        MM.JOB_YEAR,
                                        MM.JOB_MONTH ");
            }

            // The query runs once for whichever branch was built, using dicData to bind the
            // CAR_BRAND and date parameters.
            return parser.Query(dicData);
        }
    }
}
