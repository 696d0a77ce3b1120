/*
 * Builds report tables that compare production-plan quantities with order quantities per vehicle
 * configuration, and runs the queries behind an order-scheduling status view. GetCompareInfo pulls
 * four tables from helper queries. It then lays out a result table whose columns follow SHOW_STYLE
 * and the list of time periods, and fills in plan, order and remaining quantities per period along
 * with totals. The other methods each build an Oracle query with SqlQueryParser in a fixed order:
 * base text first, then optional filters appended only when their dicData entry is non-blank, then
 * GROUP BY or ORDER BY last, before calling Query. SHOW_TYPE chooses between daily and weekly SQL
 * in the time-period and detail queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
    /// <summary>
    /// 其它方法
    /// </summary>
    public partial class DProduceMethod
    {
        /// <summary>
        /// 获取订单与排产对比查询信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetCompareInfo(IDictionary<string, string> dicData)
        {
            #region 原始数据的获取

            //主结果信息
            DataTable dtMainInfo = GetCompareMainInfo(dicData);

            //时间段
            DataTable dtTimeQuantum = GetCompareTimeQuantum(dicData);

            //排产（生产计划）
            DataTable dtNO3PlanDetailInfo = GetNO3PlanDetailInfo(dicData);
                       
            //排产（订单）
            DataTable dtOCFOrderDetailInfo = GetOCFOrderDetailInfo(dicData);

            #endregion

            #region 数据加工处理

            // Every column is added without a type, so each one holds strings; integers written to
            // it, such as the remaining quantity, are stored as text and later read back through
            // Convert.ToInt32.
            DataTable dtResult = new DataTable();

            #region 显示列

            // These eight key columns come first in both display styles, and their values are
            // copied unchanged from each main-info row.
            dtResult.Columns.Add("CAR_BRAND_CN");
            dtResult.Columns.Add("FACTORY_CODE");
            dtResult.Columns.Add("CAR_SERIES_CODE");
            dtResult.Columns.Add("BASE_SERIES_CODE");
            dtResult.Columns.Add("SMALL_CAR_TYPE_CODE");
            dtResult.Columns.Add("CAR_CONFIG_CODE");
            dtResult.Columns.Add("CAR_COLOR_NAME");
            dtResult.Columns.Add("INCOLOR_NAME");

            // Both keys must be present in dicData; with a standard Dictionary, a missing key
            // makes the indexer throw before any table is built.
            string visibleType = dicData["SHOW_TYPE"].ToString();//显示方式（按月，按周显示）
            string visibleStyle = dicData["SHOW_STYLE"].ToString();//显示模式（按时间横向展开，按项目横向展开）

            // Style 1 adds a PROJECT label column and one column per time period, with one row per
            // measure; style 2 adds three columns per period instead. Any other value leaves only
            // the eight key columns and adds no rows at all.
            if (visibleStyle == "1")
            {
                dtResult.Columns.Add("PROJECT");

                if (dtTimeQuantum != null && dtTimeQuantum.Rows.Count > 0)
                {
                    for (int j = 0; j < dtTimeQuantum.Rows.Count; j++)
                    {
                        // The first field of each period row becomes a column name; a repeated
                        // period name makes Columns.Add throw, because column names in a DataTable
                        // must be unique.
                        dtResult.Columns.Add(dtTimeQuantum.Rows[j][0].ToString());
                    }
                }

                dtResult.Columns.Add("TOTALNUM");
            }
            else if (visibleStyle == "2")
            {
                if (dtTimeQuantum != null && dtTimeQuantum.Rows.Count > 0)
                {
                    for (int j = 0; j < dtTimeQuantum.Rows.Count; j++)
                    {
                        // Suffix 1 holds the plan quantity, 2 the order quantity and 3 the
                        // remaining quantity, so a period named P yields the columns P1, P2 and
                        // P3.
                        dtResult.Columns.Add(dtTimeQuantum.Rows[j][0].ToString() + "1");
                        dtResult.Columns.Add(dtTimeQuantum.Rows[j][0].ToString() + "2");
                        dtResult.Columns.Add(dtTimeQuantum.Rows[j][0].ToString() + "3");
                    }
                }

                // The totals use the same 1/2/3 suffix meaning as the per-period columns.
                dtResult.Columns.Add("TOTALNUM1");
                dtResult.Columns.Add("TOTALNUM2");
                dtResult.Columns.Add("TOTALNUM3");
            }

            #endregion

            #region 行

            // A null or empty main table returns the result with its columns and no rows.
            if (dtMainInfo != null && dtMainInfo.Rows.Count > 0)
            {

                DataRow drNO3 = null;//生产计划
                DataRow drOrder = null;//订单
                DataRow drLeft = null;//剩余

                int total = 0;//生产计划总数
                int totalOrder = 0;//订单数量总数
                int totalLeft = 0;//剩余数量总数

                for (int j = 0; j < dtMainInfo.Rows.Count; j++)
                {
                    // Totals belong to a single main row; resetting them here keeps one
                    // configuration's sums from carrying into the next.
                    total = 0;
                    totalOrder = 0;
                    totalLeft = 0;

                    if (visibleStyle == "1")
                    {
                        #region 按时间横向展开

                        #region 填充行列数据
                        // The three rows share the same key values and differ only in PROJECT, so
                        // each configuration shows up as a consecutive plan/order/remaining
                        // triplet.
                        drNO3 = dtResult.NewRow();
                        drOrder = dtResult.NewRow();
                        drLeft = dtResult.NewRow();

                        // The chained assignment writes the same main-info value into all three
                        // rows.
                        drNO3["CAR_BRAND_CN"] = drOrder["CAR_BRAND_CN"] = drLeft["CAR_BRAND_CN"] = dtMainInfo.Rows[j]["CAR_BRAND_CN"];
                        drNO3["FACTORY_CODE"] = drOrder["FACTORY_CODE"] = drLeft["FACTORY_CODE"] = dtMainInfo.Rows[j]["FACTORY_CODE"];
                        drNO3["CAR_SERIES_CODE"] = drOrder["CAR_SERIES_CODE"] = drLeft["CAR_SERIES_CODE"] = dtMainInfo.Rows[j]["CAR_SERIES_CODE"];
                        drNO3["BASE_SERIES_CODE"] = drOrder["BASE_SERIES_CODE"] = drLeft["BASE_SERIES_CODE"] = dtMainInfo.Rows[j]["BASE_SERIES_CODE"];
                        drNO3["SMALL_CAR_TYPE_CODE"] = drOrder["SMALL_CAR_TYPE_CODE"] = drLeft["SMALL_CAR_TYPE_CODE"] = dtMainInfo.Rows[j]["SMALL_CAR_TYPE_CODE"];
                        drNO3["CAR_CONFIG_CODE"] = drOrder["CAR_CONFIG_CODE"] = drLeft["CAR_CONFIG_CODE"] = dtMainInfo.Rows[j]["CAR_CONFIG_CODE"];
                        drNO3["CAR_COLOR_NAME"] = drOrder["CAR_COLOR_NAME"] = drLeft["CAR_COLOR_NAME"] = dtMainInfo.Rows[j]["CAR_COLOR_NAME"];
                        drNO3["INCOLOR_NAME"] = drOrder["INCOLOR_NAME"] = drLeft["INCOLOR_NAME"] = dtMainInfo.Rows[j]["INCOLOR_NAME"];
                        drNO3["PROJECT"] = "生产计划";
                        drOrder["PROJECT"] = "订单";
                        drLeft["PROJECT"] = "剩余";

                        // When there are no periods, the three rows are still added, with every
                        // total at 0.
                        if (dtTimeQuantum != null && dtTimeQuantum.Rows.Count > 0)
                        {
                            for (int k = 0; k < dtTimeQuantum.Rows.Count; k++)
                            {
                                string columName = dtTimeQuantum.Rows[k][0].ToString();
                                // The plan table is matched on EIGTEEN_CODE against the
                                // configuration code, while the order table uses CAR_CONFIG_CODE.
                                // Colour and interior colour come from the main row's CAR_COLOR
                                // and INCOLOR code columns, not from the displayed names. Both
                                // detail tables must be non-null here, because Select is called on
                                // them whenever periods exist.
                                DataRow[] drSelectNO3 = dtNO3PlanDetailInfo.Select(" FACTORY_CODE='" + drNO3["FACTORY_CODE"].ToString() +
                                                                                  "' AND EIGTEEN_CODE='" + drNO3["CAR_CONFIG_CODE"].ToString() +
                                                                                  "' AND CAR_COLOR='" + dtMainInfo.Rows[j]["CAR_COLOR"].ToString() +
                                                                                  "' AND INCOLOR='" + dtMainInfo.Rows[j]["INCOLOR"].ToString() +
                                                                                  "' AND SHOW_TIME ='" + columName + "' ");

                                DataRow[] drSelectOrder = dtOCFOrderDetailInfo.Select(" FACTORY_CODE='" + drNO3["FACTORY_CODE"].ToString() +
                                                                                 "' AND CAR_CONFIG_CODE='" + drNO3["CAR_CONFIG_CODE"].ToString() +
                                                                                 "' AND CAR_COLOR_CODE='" + dtMainInfo.Rows[j]["CAR_COLOR"].ToString() +
                                                                                 "' AND CAR_INCOLOR_CODE='" + dtMainInfo.Rows[j]["INCOLOR"].ToString() +
                                                                                 "' AND SHOW_TIME ='" + columName + "' ");

                                // Only the first matching row's QTY is used; when nothing matches,
                                // the value is 0, so the subtraction below always has a number to
                                // work with.
                                if (drSelectNO3 != null && drSelectNO3.Length > 0)
                                {
                                    drNO3[columName] = drSelectNO3[0]["QTY"].ToString();
                                }
                                else
                                {
                                    drNO3[columName] = "0";
                                }

                                if (drSelectOrder != null && drSelectOrder.Length > 0)
                                {
                                    drOrder[columName] = drSelectOrder[0]["QTY"].ToString();
                                }
                                else
                                {
                                    drOrder[columName] = "0";
                                }

                                // Each QTY text must parse as an integer, or Convert.ToInt32
                                // throws. For example, a plan of 120 and orders of 80 give a
                                // remaining value of 40; the result goes negative when orders
                                // exceed the plan.
                                drLeft[columName] = System.Convert.ToInt32(drNO3[columName]) - System.Convert.ToInt32(drOrder[columName]);

                                // Across two periods with plans of 120 and 100 and orders of 80
                                // and 90, the totals come to 220, 170 and 50.
                                total += System.Convert.ToInt32(drNO3[columName]);
                                totalOrder += System.Convert.ToInt32(drOrder[columName]);
                                totalLeft += System.Convert.ToInt32(drLeft[columName]);
                            }
                        }

                        drNO3["TOTALNUM"] = total.ToString();
                        drOrder["TOTALNUM"] = totalOrder.ToString();
                        drLeft["TOTALNUM"] = totalLeft.ToString();
                        #endregion

                        #region 添加到结果表格中
                        // Rows made by NewRow stay detached until they are added, and adding them
                        // in this order fixes the plan, order, remaining display order.
                        dtResult.Rows.Add(drNO3);
                        dtResult.Rows.Add(drOrder);
                        dtResult.Rows.Add(drLeft); 
                        #endregion

                        #endregion
                    }
                    else if (visibleStyle == "2")
                    {
                        #region 按项目横向展开

                        #region 填充行列数据
                        // Style 2 keeps one row per configuration and places plan, order and
                        // remaining side by side in the suffixed columns.
                        DataRow drResult = dtResult.NewRow();

                        drResult["CAR_BRAND_CN"] = dtMainInfo.Rows[j]["CAR_BRAND_CN"];
                        drResult["FACTORY_CODE"] = dtMainInfo.Rows[j]["FACTORY_CODE"];
                        drResult["CAR_SERIES_CODE"] = dtMainInfo.Rows[j]["CAR_SERIES_CODE"];
                        drResult["BASE_SERIES_CODE"] = dtMainInfo.Rows[j]["BASE_SERIES_CODE"];
                        drResult["SMALL_CAR_TYPE_CODE"] = dtMainInfo.Rows[j]["SMALL_CAR_TYPE_CODE"];
                        drResult["CAR_CONFIG_CODE"] = dtMainInfo.Rows[j]["CAR_CONFIG_CODE"];
                        drResult["CAR_COLOR_NAME"] = dtMainInfo.Rows[j]["CAR_COLOR_NAME"];
                        drResult["INCOLOR_NAME"] = dtMainInfo.Rows[j]["INCOLOR_NAME"];


                        if (dtTimeQuantum != null && dtTimeQuantum.Rows.Count > 0)
                        {
                            for (int k = 0; k < dtTimeQuantum.Rows.Count; k++)
                            {
                                string columName = dtTimeQuantum.Rows[k][0].ToString();
                                // The lookup keys are the same as in the style 1 branch, so both
                                // styles report identical quantities for a given configuration and
                                // period.
                                DataRow[] drSelectNO3 = dtNO3PlanDetailInfo.Select(" FACTORY_CODE='" + drResult["FACTORY_CODE"].ToString() +
                                                                                  "' AND EIGTEEN_CODE='" + drResult["CAR_CONFIG_CODE"].ToString() +
                                                                                  "' AND CAR_COLOR='" + dtMainInfo.Rows[j]["CAR_COLOR"].ToString() +
                                                                                  "' AND INCOLOR='" + dtMainInfo.Rows[j]["INCOLOR"].ToString() +
                                                                                  "' AND SHOW_TIME ='" + columName + "' ");

                                DataRow[] drSelectOrder = dtOCFOrderDetailInfo.Select(" FACTORY_CODE='" + drResult["FACTORY_CODE"].ToString() +
                                                                                 "' AND CAR_CONFIG_CODE='" + drResult["CAR_CONFIG_CODE"].ToString() +
                                                                                 "' AND CAR_COLOR_CODE='" + dtMainInfo.Rows[j]["CAR_COLOR"].ToString() +
                                                                                 "' AND CAR_INCOLOR_CODE='" + dtMainInfo.Rows[j]["INCOLOR"].ToString() +
                                                                                 "' AND SHOW_TIME ='" + columName + "' ");


                                // Suffix 1 receives the plan quantity and suffix 2 the order
                                // quantity, each defaulting to 0 when no detail row matches.
                                if (drSelectNO3 != null && drSelectNO3.Length > 0)
                                {
                                    drResult[columName + "1"] = drSelectNO3[0]["QTY"].ToString();
                                }
                                else
                                {
                                    drResult[columName + "1"] = "0";
                                }

                                if (drSelectOrder != null && drSelectOrder.Length > 0)
                                {
                                    drResult[columName + "2"] = drSelectOrder[0]["QTY"].ToString();
                                }
                                else
                                {
                                    drResult[columName + "2"] = "0";
                                }

                                // For example, P1 = 120 and P2 = 80 store 40 in P3; the totals
                                // below then add up these same three values.
                                drResult[columName + "3"] = System.Convert.ToInt32(drResult[columName + "1"]) - System.Convert.ToInt32(drResult[columName + "2"]);

                                total += System.Convert.ToInt32(drResult[columName + "1"]);
                                totalOrder += System.Convert.ToInt32(drResult[columName + "2"]);
                                totalLeft += System.Convert.ToInt32(drResult[columName + "3"]);
                            }
                        }

                        drResult["TOTALNUM1"] = total.ToString();
                        drResult["TOTALNUM2"] = totalOrder.ToString();
                        drResult["TOTALNUM3"] = totalLeft.ToString();

                        #endregion

                        #region 添加到结果表格中
                        dtResult.Rows.Add(drResult);
                        #endregion

                        #endregion
                    }
                }
            } 
            #endregion
            #endregion

            // Every value in the returned table is a string, so callers that need numbers must
            // parse them.
            return dtResult;
        }


        #region 订单排产状态状态

        /// <summary>
        /// 获取拉动岛位信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetBoxTypeInfo()
        {
            // The query takes no parameters, so an empty dictionary is passed to Query.
            IDictionary<string, string> dicIn = new Dictionary<string, string>();

            SqlQueryParser sqlParser = new SqlQueryParser();
            // Lists each enabled box code once, and only when it has at least one enabled detail
            // row through the OCF_NUM_M_ID join.
            sqlParser.Sql(@"SELECT DISTINCT M.BOX_CODE
                            FROM T_VE_BU_OCF_NUM_M M, 
                                T_VE_BU_OCF_NUM_D D
                            WHERE M.OCF_NUM_M_ID = D.OCF_NUM_M_ID
                            AND M.IS_ENABLE = '1'
                            AND D.IS_ENABLE = '1'
                            ORDER BY M.BOX_CODE ");

            DataTable dtResult = sqlParser.Query(dicIn);
            return dtResult;

        }

        /// <summary>
        /// 获取开始日期信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetMinDateMonthInfo()
        {
            // No filters apply, so Query receives an empty dictionary.
            IDictionary<string, string> dicIn = new Dictionary<string, string>();

            SqlQueryParser sqlParser = new SqlQueryParser();
            // The earliest job date is taken among days of the object week that come after today
            // and lie less than ten weeks ahead of it, in this year or the next, anchored on the
            // week containing today.
            sqlParser.Sql(@"SELECT TO_CHAR(MIN(DD.JOB_DATE), 'YYYYMM') PLAN_PRODUCE_DATE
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
                            AND DD.JOB_DATE > D.JOB_DATE
                            AND DD.JOB_DATE < D.JOB_DATE + 10 * 7
                            AND W.IS_ENABLE = '1'
                            AND M.IS_ENABLE = '1'
                            AND D.IS_ENABLE = '1'
                            AND DD.IS_ENABLE = '1'
                            AND MM.IS_ENABLE = '1' ");

            // MIN without GROUP BY always returns exactly one row. Its value is null when today
            // has no enabled calendar day or when no day falls inside the window, so callers
            // should check for DBNull. The YYYYMM format matches what the PLAN_PRODUCE_DATE
            // filters in this class parse with TO_DATE(..., 'YYYYMM').
            DataTable dtResult = sqlParser.Query(dicIn);
            return dtResult;

        }

        /// <summary>
        /// 获取基本信息
        /// </summary>
        private DataTable GetOCFOrderStateMainInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();

            // DISTINCT reduces the detail join to one row per master key combination. The brand
            // display name comes from a scalar subquery, which gives null when the brand code has
            // no match in T_MDM_CAR_BRAND.
            sqlParser.Sql(@"SELECT DISTINCT (SELECT CAR_BRAND_CN
                                FROM T_MDM_CAR_BRAND T
                                WHERE T.CAR_BRAND_CODE = M.CAR_BRAND) CAR_BRAND_CN,
                            M.FACTORY_CODE,
                            M.BASE_SERIES_CODE,
                            M.BOX_CODE,
                            M.RECOGNITION_CODE
                FROM T_VE_BU_OCF_NUM_M M, 
                     T_VE_BU_OCF_NUM_D D
                WHERE M.OCF_NUM_M_ID = D.OCF_NUM_M_ID
                AND M.IS_ENABLE = '1'
                AND D.IS_ENABLE = '1' ");

            // Each filter is appended only when its dicData entry exists and is non-blank. The key
            // passed to Sql matches the dicData entry handed to Query at the end, and that entry
            // supplies the value for the @ placeholder.
            if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
            {
                sqlParser.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.Varchar);
            }

            if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
            {
                // The base series and factory conditions arrive from StringHelper as ready-made
                // text and are appended without a parameter name or type.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
            }

            if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
            }

            if (dicData.ContainsKey("BOX_CODE") && dicData["BOX_CODE"].ToString().Trim() != "")
            {
                sqlParser.Sql("BOX_CODE", " AND M.BOX_CODE = @BOX_CODE ", DbDataType.Varchar);
            }

            if (dicData.ContainsKey("PLAN_PRODUCE_DATE") && dicData["PLAN_PRODUCE_DATE"].ToString().Trim() != "")
            {
                // TO_DATE with 'YYYYMM' turns a month string into the first day of that month, and
                // TRUNC to 'MM' keeps it there, so details dated from the start of that month
                // onward pass the filter.
                sqlParser.Sql("PLAN_PRODUCE_DATE", " AND D.PLAN_PRODUCE_DATE >= TRUNC(TO_DATE(TRIM(@PLAN_PRODUCE_DATE), 'YYYYMM'), 'MM') ", DbDataType.Varchar);
            }

            //排序
            sqlParser.Sql(@" ORDER BY M.FACTORY_CODE,
                                  M.BASE_SERIES_CODE,
                                  M.BOX_CODE,
                                  M.RECOGNITION_CODE ");

            // The ORDER BY text is appended after every optional filter so that it closes the
            // statement; because the query uses DISTINCT, Oracle requires the ORDER BY columns to
            // appear in the select list, and they do.
            DataTable dtResult = sqlParser.Query(dicData);
            return dtResult;
        }

        /// <summary>
        /// 获取时间段
        /// </summary>
        public DataTable GetOCFOrderStateTimQuantum(IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();

            // A value of 1 selects daily rows; any other value falls through to the weekly branch.
            string visibleType = dicData["SHOW_TYPE"].ToString();  //1:按日显示：2：按周显示
         
            if (visibleType == "1")
            {
                // The daily text opens subquery A over the enabled calendar master and day tables
                // and leaves it unclosed, so the optional month filter can be placed inside A
                // before the closing text is appended.
                sqlParser.Sql(@" SELECT A.MONTHS, 
                               'W' || A.WEEK AS WEEK, 
                               TO_CHAR(A.JOB_DATE, 'DD') DAY
                          FROM (SELECT M.JOB_YEAR || '-' || M.JOB_MONTH AS MONTHS,
                                       D.PASS_COUNT_WEEK AS WEEK,
                                       D.JOB_DATE
                                  FROM T_VE_BU_EMP_M M, 
                                       T_VE_BU_EMP_D D
                                 WHERE M.IS_ENABLE = '1'
                                   AND D.IS_ENABLE = '1' ");

                // Keeps calendar months from the chosen month onward by concatenating year and
                // month and parsing the result as YYYYMM.
                if (dicData.ContainsKey("PLAN_PRODUCE_DATE") && dicData["PLAN_PRODUCE_DATE"].ToString().Trim() != "")
                {
                    sqlParser.Sql("PLAN_PRODUCE_DATE", "AND TO_DATE(M.JOB_YEAR || M.JOB_MONTH, 'YYYYMM') >= TO_DATE(@PLAN_PRODUCE_DATE, 'YYYYMM') ", DbDataType.Varchar);
                }

                // This text closes A by joining master rows to their days. B selects job dates of
                // the object week tied to the week containing today, where the concatenated
                // year-and-week value is greater than the current one and less than 10 above it.
                // Because this is a LEFT JOIN and none of B's columns are selected, it keeps every
                // day of A whether or not B matches.
                sqlParser.Sql(@" AND M.EMP_M_ID = D.EMP_M_ID) A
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
                                AND MM.JOB_YEAR || DD.PASS_COUNT_WEEK > W.OBJECT_YEAR || W.PASS_COUNT_WEEK
                                AND TO_NUMBER(MM.JOB_YEAR || DD.PASS_COUNT_WEEK) - TO_NUMBER(W.OBJECT_YEAR || W.PASS_COUNT_WEEK) < 10
                                AND W.IS_ENABLE = '1'
                                AND M.IS_ENABLE = '1'
                                AND D.IS_ENABLE = '1'
                                AND DD.IS_ENABLE = '1'
                                AND MM.IS_ENABLE = '1') B ON A.JOB_DATE = B.JOB_DATE
                 ORDER BY MONTHS, WEEK, A.JOB_DATE ");
            }
            else
            {
                // Weekly mode drops the day column, and DISTINCT then leaves one row per month and
                // week label, so a week whose days belong to two calendar months appears under
                // both.
                sqlParser.Sql(@" SELECT DISTINCT A.MONTHS, 
                               'W' || A.WEEK AS WEEK
                          FROM (SELECT M.JOB_YEAR || '-' || M.JOB_MONTH AS MONTHS,
                                       D.PASS_COUNT_WEEK AS WEEK,
                                       D.JOB_DATE
                                  FROM T_VE_BU_EMP_M M, 
                                       T_VE_BU_EMP_D D
                                 WHERE M.IS_ENABLE = '1'
                                   AND D.IS_ENABLE = '1' ");

                // This is the same month filter as in the daily branch, placed inside A for the
                // same reason.
                if (dicData.ContainsKey("PLAN_PRODUCE_DATE") && dicData["PLAN_PRODUCE_DATE"].ToString().Trim() != "")
                {
                    sqlParser.Sql("PLAN_PRODUCE_DATE", "AND TO_DATE(M.JOB_YEAR || M.JOB_MONTH, 'YYYYMM') >= TO_DATE(@PLAN_PRODUCE_DATE, 'YYYYMM') ", DbDataType.Varchar);
                }

                // This closing text matches the daily branch except that it sorts only by month
                // and week, because there is no day column.
                sqlParser.Sql(@" AND M.EMP_M_ID = D.EMP_M_ID) A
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
                                AND MM.JOB_YEAR || DD.PASS_COUNT_WEEK > W.OBJECT_YEAR || W.PASS_COUNT_WEEK
                                AND TO_NUMBER(MM.JOB_YEAR || DD.PASS_COUNT_WEEK) - TO_NUMBER(W.OBJECT_YEAR || W.PASS_COUNT_WEEK) < 10
                                AND W.IS_ENABLE = '1'
                                AND M.IS_ENABLE = '1'
                                AND D.IS_ENABLE = '1'
                                AND DD.IS_ENABLE = '1'
                                AND MM.IS_ENABLE = '1') B ON A.JOB_DATE = B.JOB_DATE
                 ORDER BY MONTHS,WEEK  ");
            }


            // Both branches return MONTHS and WEEK as text, sorted by text comparison.
            DataTable dtResult = sqlParser.Query(dicData);
            return dtResult;
        }

        /// <summary>
        /// 获取订单与排产状态查询信息,订单排产数信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private DataTable GetOCFOrderStateDetailInfo(IDictionary<string, string> dicData)
        {
            // A value of 1 selects daily grouping; anything else takes the weekly branch, which
            // joins the calendar tables.
            string visibleType = dicData["SHOW_TYPE"].ToString();  //1:按日显示：2：按周显示
            SqlQueryParser sqlParser = new SqlQueryParser();

            if (visibleType == "1")
            {
                // Daily mode groups detail quantities by the master key columns and the plan date.
                // It exposes that date as a full YYYYMMDD key plus separate YYYY-MM month and DD
                // day parts. NVL turns a null sum into 0 before subtracting, so AVG_NUM is total
                // minus assigned: a total of 50 with 30 assigned gives 20, and a total of 50 with
                // no assigned values gives 50.
                sqlParser.Sql(@"SELECT M.CAR_BRAND,
                               M.FACTORY_CODE,
                               M.BASE_SERIES_CODE,
                               M.BOX_CODE,
                               M.RECOGNITION_CODE,
                               TO_CHAR(D.PLAN_PRODUCE_DATE, 'YYYYMMDD') AS PLAN_PRODUCE_DATE,
                               TO_CHAR(D.PLAN_PRODUCE_DATE, 'YYYY-MM') AS PLAN_PRODUCE_MONTH,
                               TO_CHAR(D.PLAN_PRODUCE_DATE, 'DD') AS PLAN_PRODUCE_DAY,
                               SUM(D.OCF_TOTAL_NUMBER) AS OCF_TOTAL_NUMBER,
                               SUM(D.ASSIGN_NUMBER) AS ASSIGN_NUMBER,
                               NVL(SUM(D.OCF_TOTAL_NUMBER), 0) - NVL(SUM(D.ASSIGN_NUMBER), 0) AS AVG_NUM
                          FROM T_VE_BU_OCF_NUM_M M, 
                               T_VE_BU_OCF_NUM_D D
                         WHERE M.OCF_NUM_M_ID = D.OCF_NUM_M_ID
                           AND M.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1' ");

                // These filters are the same as in GetOCFOrderStateMainInfo, so the detail rows
                // come from the same filtered set of master records.
                if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
                {
                    sqlParser.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.Varchar);
                }

                if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
                {
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
                }

                if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
                {
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
                }

                if (dicData.ContainsKey("BOX_CODE") && dicData["BOX_CODE"].ToString().Trim() != "")
                {
                    sqlParser.Sql("BOX_CODE", " AND M.BOX_CODE = @BOX_CODE ", DbDataType.Varchar);
                }
                if (dicData.ContainsKey("PLAN_PRODUCE_DATE") && dicData["PLAN_PRODUCE_DATE"].ToString().Trim() != "")
                {
                    sqlParser.Sql("PLAN_PRODUCE_DATE", " AND D.PLAN_PRODUCE_DATE >= TRUNC(TO_DATE(TRIM(@PLAN_PRODUCE_DATE), 'YYYYMM'), 'MM') ", DbDataType.Varchar);
                }

                // Every non-aggregated selected column is covered here; the three formatted date
                // columns derive from D.PLAN_PRODUCE_DATE, which is grouped directly.
                sqlParser.Sql(@" GROUP BY M.CAR_BRAND,
                                   M.FACTORY_CODE,
                                   M.BASE_SERIES_CODE,
                                   M.BOX_CODE,
                                   M.RECOGNITION_CODE,
                                   D.PLAN_PRODUCE_DATE ");
            }
            else
            {
                // Weekly mode joins each detail row to the enabled calendar day equal to its plan
                // date, so a detail whose date has no such day drops out. YEARMONTH and
                // PASS_COUNT_WEEK come from the calendar, and the brand display name is added by a
                // scalar subquery.
                sqlParser.Sql(@"SELECT M.CAR_BRAND,
                                   (SELECT CAR_BRAND_CN
                                      FROM T_MDM_CAR_BRAND T
                                     WHERE T.CAR_BRAND_CODE = M.CAR_BRAND) CAR_BRAND_CN,
                                   M.FACTORY_CODE,
                                   M.BASE_SERIES_CODE,
                                   M.BOX_CODE,
                                   M.RECOGNITION_CODE,
                                   MM.JOB_YEAR || MM.JOB_MONTH AS YEARMONTH,
                                   DD.PASS_COUNT_WEEK,
                                   SUM(D.OCF_TOTAL_NUMBER) AS OCF_TOTAL_NUMBER,
                                   SUM(D.ASSIGN_NUMBER) AS ASSIGN_NUMBER,
                                   NVL(SUM(D.OCF_TOTAL_NUMBER), 0) - NVL(SUM(D.ASSIGN_NUMBER), 0) AS AVG_NUM
                              FROM T_VE_BU_OCF_NUM_M M,
                                   T_VE_BU_OCF_NUM_D D,
                                   T_VE_BU_EMP_M    MM,
                                   T_VE_BU_EMP_D    DD
                             WHERE M.OCF_NUM_M_ID = D.OCF_NUM_M_ID
                               AND MM.EMP_M_ID = DD.EMP_M_ID
                               AND M.IS_ENABLE = '1'
                               AND D.IS_ENABLE = '1'
                               AND MM.IS_ENABLE = '1'
                               AND DD.IS_ENABLE = '1'
                               AND DD.JOB_DATE = D.PLAN_PRODUCE_DATE ");

                if (dicData.ContainsKey("CAR_BRAND") && dicData["CAR_BRAND"].ToString().Trim() != "")
                {
                    sqlParser.Sql("CAR_BRAND", " AND M.CAR_BRAND = @CAR_BRAND ", DbDataType.Varchar);
                }

                if (dicData.ContainsKey("BASE_SERIES_CODE") && dicData["BASE_SERIES_CODE"].ToString().Trim() != "")
                {
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["BASE_SERIES_CODE"].ToString().Trim(), "M.BASE_SERIES_CODE", 600));
                }

                if (dicData.ContainsKey("FACTORY_CODE") && dicData["FACTORY_CODE"].ToString().Trim() != "")
                {
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["FACTORY_CODE"].ToString().Trim(), "M.FACTORY_CODE", 600));
                }

                if (dicData.ContainsKey("BOX_CODE") && dicData["BOX_CODE"].ToString().Trim() != "")
                {
                    sqlParser.Sql("BOX_CODE", " AND M.BOX_CODE = @BOX_CODE ", DbDataType.Varchar);
                }
                

                // As in the daily branch, this keeps details from the first day of the given month
                // onward.
                if (dicData.ContainsKey("PLAN_PRODUCE_DATE") && dicData["PLAN_PRODUCE_DATE"].ToString().Trim() != "")
                {
                    sqlParser.Sql("PLAN_PRODUCE_DATE", " AND D.PLAN_PRODUCE_DATE >= TRUNC(TO_DATE(TRIM(@PLAN_PRODUCE_DATE), 'YYYYMM'), 'MM') ", DbDataType.Varchar);
                }

                // Grouping also on M.OCF_NUM_M_ID, which is not selected, keeps separate master
                // records apart even when their displayed key columns are the same, so one key and
                // week can yield several rows. CAR_BRAND_CN needs no grouping entry because it is
                // a scalar subquery on the grouped M.CAR_BRAND.
                sqlParser.Sql(@" GROUP BY M.CAR_BRAND,
                                      M.OCF_NUM_M_ID,
                                      M.FACTORY_CODE,
                                      M.BASE_SERIES_CODE,
                                      M.BOX_CODE,
                                      M.RECOGNITION_CODE,
                                      DD.PASS_COUNT_WEEK,
                                      MM.JOB_YEAR,
                                      MM.JOB_MONTH ");

            }

            // Both branches pass dicData to Query, which supplies the values for whichever
            // placeholders were added above.
            DataTable dtResult = sqlParser.Query(dicData);
            return dtResult;
        } 
        #endregion
    }
}
