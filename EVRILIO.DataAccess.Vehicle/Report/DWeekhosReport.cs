/*
 * Runs one Oracle query that totals planned quantity per brand, factory, base series, plan year
 * and month, and week label, then pads the result with zero-quantity rows labelled W1 to W5. The
 * SQL is built up in order on one SqlQueryParser. It first opens an outer aggregating SELECT, then
 * appends one of two inner sources chosen by DATA_SOURCE. Optional filters go into the inner
 * WHERE, and the outer GROUP BY and ORDER BY close it. The filters must be appended after the
 * inner source and before the closing parenthesis, or they would land outside the inner query.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 实销周生产计划
    /// </summary>
    public class DWeekhosReport
    {
        /// <summary>
        /// 查询实销周生产计划
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public static IDictionary<string, object> QueryWeekhosReport(IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicRes = new Dictionary<string, object>();
            SqlQueryParser sqlQuery = new SqlQueryParser();
            
            // The outer query reads only the grouped columns and QTY from the inner rows, so inner
            // columns such as colour, config code or PLAN_DAYS are not in the output.
            sqlQuery.Sql(@"
            SELECT T.CAR_BRAND,T.CAR_BRAND_CN,T.FACTORY_CODE,T.FACTORY_CN,T.BASE_SERIES_CODE,
                   T.PLAN_YEAR,T.PLAN_MONTH,T.WEEK_NO,SUM(T.QTY) QTY FROM (");

            // Only the exact value "SELL" selects the WEEKHOS tables, and a missing key or any
            // other value selects the schema-qualified SCWEEKHOS tables; both branches produce the
            // same column list.
            if (dicData.ContainsKey("DATA_SOURCE") && dicData["DATA_SOURCE"] == "SELL")
            {
                // Subquery C maps each job year, job month and count week to the largest WEEK_NO
                // among the matching EMP detail rows, so a detail row's JOB_WEEK becomes a label
                // such as W3. Detail rows without a matching C row drop out of the join, and NVL
                // turns a null PLANY_QTY into 0.
                sqlQuery.Sql(@"
                SELECT M.CAR_BRAND,
                   M.FACTORY_CODE,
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
                   NVL(D.PLANY_QTY, 0) AS QTY,
                   D.PLAN_DAYS,
                   D.JOB_WEEK,
                   'W' || C.WEEK_NO AS WEEK_NO,
                   (SELECT CB.CAR_BRAND_CN
                      FROM T_MDM_CAR_BRAND CB
                     WHERE CB.CAR_BRAND_CODE = M.CAR_BRAND
                       AND CB.IS_ENABLE = '1') AS CAR_BRAND_CN,
                   (SELECT LV.LOOKUP_VALUE_NAME || '(' || LV.ATTRIBUTE1 || ')'
                      FROM T_CYVATRA_LOOKUP_VALUE LV
                     WHERE LV.LOOKUP_TYPE_CODE = 'VE0120'
                       AND LV.ATTRIBUTE1 = M.FACTORY_CODE) AS FACTORY_CN
              FROM T_VE_BU_WEEKHOS_M M,
                   T_VE_BU_WEEKHOS_D D,
                   (SELECT EM.JOB_YEAR,
                           EM.JOB_MONTH,
                           ED.PASS_COUNT_WEEK,
                           MAX(ED.WEEK_NO) WEEK_NO
                      FROM T_VE_BU_EMP_M EM, T_VE_BU_EMP_D ED
                     WHERE EM.EMP_M_ID = ED.EMP_M_ID
                     GROUP BY EM.JOB_YEAR, EM.JOB_MONTH, ED.PASS_COUNT_WEEK) C
             WHERE M.WEEKHOS_M_ID = D.WEEKHOS_M_ID
               AND M.PLAN_YEAR = C.JOB_YEAR
               AND M.PLAN_MONTH = C.JOB_MONTH
               AND D.JOB_WEEK = C.PASS_COUNT_WEEK
               AND M.IS_ENABLE = '1'
               AND D.IS_ENABLE = '1'");
            }
            else
            {
                sqlQuery.Sql(@"
            SELECT M.CAR_BRAND,
                   M.FACTORY_CODE,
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
                   NVL(D.PLANY_QTY, 0) AS QTY,
                   D.PLAN_DAYS,
                   D.JOB_WEEK,
                   'W' || C.WEEK_NO AS WEEK_NO,
                   (SELECT CB.CAR_BRAND_CN
                      FROM MDM.T_MDM_CAR_BRAND CB
                     WHERE CB.CAR_BRAND_CODE = M.CAR_BRAND
                       AND CB.IS_ENABLE = '1') AS CAR_BRAND_CN,
                   (SELECT LV.LOOKUP_VALUE_NAME || '(' || LV.ATTRIBUTE1 || ')'
                      FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE LV
                     WHERE LV.LOOKUP_TYPE_CODE = 'VE0120'
                       AND LV.ATTRIBUTE1 = M.FACTORY_CODE) AS FACTORY_CN
              FROM VE.T_VE_BU_SCWEEKHOS_M M,
                   VE.T_VE_BU_SCWEEKHOS_D D,
                   (SELECT EM.JOB_YEAR,
                           EM.JOB_MONTH,
                           ED.PASS_COUNT_WEEK,
                           MAX(ED.WEEK_NO) WEEK_NO
                      FROM T_VE_BU_EMP_M EM, T_VE_BU_EMP_D ED
                     WHERE EM.EMP_M_ID = ED.EMP_M_ID
                     GROUP BY EM.JOB_YEAR, EM.JOB_MONTH, ED.PASS_COUNT_WEEK) C
             WHERE M.SCWEEKHOS_M_ID = D.SCWEEKHOS_M_ID
               AND M.PLAN_YEAR = C.JOB_YEAR
               AND M.PLAN_MONTH = C.JOB_MONTH
               AND D.JOB_WEEK = C.PASS_COUNT_WEEK
               AND M.IS_ENABLE = '1'
               AND D.IS_ENABLE = '1'");
            }

            // A filter is added only when its key exists with a non-empty value; only the brand
            // value is trimmed first.
            if (dicData.ContainsKey("CAR_BRAND") && !string.IsNullOrEmpty(dicData["CAR_BRAND"]))
            {
                sqlQuery.Sql((StringHelper.SplitJointWhereStr("M.CAR_BRAND", dicData["CAR_BRAND"].ToString().Trim())));
            }
            if (dicData.ContainsKey("BASE_SERIES_CODE") && !string.IsNullOrEmpty(dicData["BASE_SERIES_CODE"]))
            {
                sqlQuery.Sql((StringHelper.SplitJointWhereStr("M.BASE_SERIES_CODE", dicData["BASE_SERIES_CODE"])));
            }
            if (dicData.ContainsKey("EIGTEEN_CODE") && !string.IsNullOrEmpty(dicData["EIGTEEN_CODE"]))
            {
                sqlQuery.Sql((StringHelper.SplitJointWhereStr("M.EIGTEEN_CODE", dicData["EIGTEEN_CODE"])));
            }
            if (dicData.ContainsKey("CAR_COLOR") && !string.IsNullOrEmpty(dicData["CAR_COLOR"]))
            {
                sqlQuery.Sql((StringHelper.SplitJointWhereStr("M.CAR_COLOR", dicData["CAR_COLOR"])));
            }
            if (dicData.ContainsKey("INCOLOR") && !string.IsNullOrEmpty(dicData["INCOLOR"]))
            {
                sqlQuery.Sql((StringHelper.SplitJointWhereStr("M.INCOLOR", dicData["INCOLOR"])));
            }
            if (dicData.ContainsKey("FACTORY_CODE") && !string.IsNullOrEmpty(dicData["FACTORY_CODE"]))
            {
                sqlQuery.Sql(StringHelper.SplitJointWhereStr("M.FACTORY_CODE", dicData["FACTORY_CODE"]));
            }
            if (dicData.ContainsKey("S_DATE") && !string.IsNullOrEmpty(dicData["S_DATE"]))
            {
                // Plan year and month are joined and compared as whole months against S_DATE and
                // E_DATE in YYYY-MM form, so both bounds are inclusive; single quotes in the input
                // are doubled before it is placed in the literal.
                sqlQuery.Sql(string.Format(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') >=  TO_DATE('{0}','YYYY-MM') ", dicData["S_DATE"].Replace("'", "''")));
            }
            if (dicData.ContainsKey("E_DATE") && !string.IsNullOrEmpty(dicData["E_DATE"]))
            {
                sqlQuery.Sql(string.Format(" AND TO_DATE(M.PLAN_YEAR||'-'||M.PLAN_MONTH,'YYYY-MM') <= TO_DATE('{0}','YYYY-MM')", dicData["E_DATE"].Replace("'", "''")));
            }

            // Closes the inner query as T, so every filter appended above stays inside it.
            sqlQuery.Sql(@") T GROUP BY 
            T.CAR_BRAND,T.CAR_BRAND_CN,T.FACTORY_CODE,T.FACTORY_CN,T.BASE_SERIES_CODE,T.PLAN_YEAR,T.PLAN_MONTH,T.WEEK_NO");
            sqlQuery.Sql(@"ORDER BY T.PLAN_YEAR,T.PLAN_MONTH,T.CAR_BRAND,T.FACTORY_CODE,T.BASE_SERIES_CODE,T.WEEK_NO");

            // The same dictionary that supplied the filters is handed to the query call.
            DataTable dtTemp = sqlQuery.Query(dicData);
            if (dtTemp != null && dtTemp.Rows.Count > 0)
            {
                // Clone copies the column layout with no rows, so dt1 starts empty.
                DataTable dt1 = dtTemp.Clone();
                // The first result row is the template, so the padding rows carry that row's
                // brand, factory, series and month.
                object[] o = dtTemp.Rows[0].ItemArray;

                // Five rows W1 to W5 with QTY 0 are added, so all five labels appear at least once
                // even when the query returned fewer weeks. For example, a first row for month 3
                // with W2 = 40 yields five zero rows for that grouping, followed by all query
                // rows.
                for (int i = 1; i <= 5; i++)
                {
                    int d = dt1.Rows.Count;
                    dt1.Rows.Add(o);
                    // d is read before Add, so it indexes the row just appended.
                    dt1.Rows[d]["WEEK_NO"] = "W" + i;
                    dt1.Rows[d]["QTY"] = 0;
                }
                // The cloned table has no primary key, so Merge appends the query rows after the
                // padding instead of matching them.
                dt1.Merge(dtTemp);
                dicRes[StaticConstant.DT_RESULT] = dt1;
            }
            else
            {
                // A null or empty result is returned as it is, without padding.
                dicRes[StaticConstant.DT_RESULT] = dtTemp;
            }
            return dicRes;
        }

    }
}
