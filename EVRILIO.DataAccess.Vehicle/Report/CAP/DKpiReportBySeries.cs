/*
 * Builds and runs two SQL report queries that sum one KPI's positive values over a date range per
 * vehicle series, either per big area (QueryArea) or per parent dealer (QueryDlr). Each method
 * pivots the requested series codes into one column per code plus an AMOUNT column that adds them.
 * Both methods apply the same brand, dealer, date and series filters, read from dicParam. Literal
 * values are spliced into the SQL through EscapeSql and series codes become column aliases through
 * SeriesColumn, while the two dates are bound as @START_DATE and @END_DATE parameters. Each call
 * returns a new dictionary holding the DataTable under DT_RESULT.
 */
using EVRILIO.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using VELTALIX.TEC.Data;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    /// <summary>
    /// 车系KPI报表
    /// </summary>
    public class DKpiReportBySeries
    {
        /// <summary>
        /// 大区-车系
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="strKpiID"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryArea(IDictionary<string, object> dicParam, string strKpiID)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            IDictionary<string, object> params1 = new Dictionary<string, object>();
            DataTable tbl = null;

            StringBuilder strb = new StringBuilder();
            StringBuilder sbSQL = new StringBuilder();

            #region SQL
            
            // The big area name is repeated as SMALL_AREA_NAME and DLR_SHORT_NAME so the leading
            // columns match QueryDlr's table; B_AREA_SERIES.* brings in BIG_AREA_ID and the
            // pivoted SERIES_ columns.
            sbSQL.Append(@"SELECT 
                BIG_AREA.BIG_AREA_NAME,
                BIG_AREA.BIG_AREA_NAME SMALL_AREA_NAME,
                BIG_AREA.BIG_AREA_NAME DLR_SHORT_NAME,
                B_AREA_SERIES.*, ");

            // For CAR_SERIES_CODE "A1,B2" this branch emits "(SERIES_A1+SERIES_B2 ) AMOUNT" and,
            // for the inner query, ", SUM(CASE ... WHEN 'A1' ...) SERIES_A1, SUM(CASE ... WHEN
            // 'B2' ...) SERIES_B2,". An empty code between commas yields the column SERIES_.
            if (dicParam.ContainsKey("CAR_SERIES_CODE") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_CODE"].ToString()))
            {
                string[] strSeries = dicParam["CAR_SERIES_CODE"].ToString().Split(',');
                strb.Append("(");

                for (int i = 0; i < strSeries.Length; i++)
                {
                    strb.Append(SeriesColumn(strSeries[i]));

                    // The '+' goes only between terms, so a single code gives "(SERIES_A1 )
                    // AMOUNT".
                    if (i < strSeries.Length - 1) strb.Append("+");
                }
                strb.Append(" ) AMOUNT ");
                sbSQL.Append(strb.ToString());
                strb.Clear();

                strb.Append(",");
                for (int i = 0; i < strSeries.Length; i++)
                {
                    // Each CASE picks one series' grouped total on an area row, so the inner rows
                    // per area and series become one column per requested code; the literal goes
                    // through EscapeSql and the alias through SeriesColumn.
                    strb.Append(" SUM(CASE CAR_SERIES_TMP.BASE_CAR_SERIES_CODE WHEN '" + EscapeSql(strSeries[i]) + "' THEN SERIES_AMOUNT ELSE 0 END) " + SeriesColumn(strSeries[i]) + ",");
                }
            }
            else
                sbSQL.Append(" 0 AMOUNT ");

            sbSQL.Append(@"FROM (SELECT B_AREA.BIG_AREA_ID");
            sbSQL.Append(strb.ToString().TrimEnd(','));
            // Because this is an inner join, an area with no matching KPI rows gets no row at all
            // rather than a row of zeros. KPI rows reach an area through their dealer W and then
            // W's parent's org row DLR.
            sbSQL.Append(@" FROM MDM.T_MDM_ORG_BIG_AREA B_AREA
                INNER JOIN 
                (SELECT SUM(KPIS.KPIS_VALUE) SERIES_AMOUNT,
                        DLR.BIG_AREA_ID BIG_AREA_ID,
                        KPIS.BASE_CAR_SERIES_CODE
                   FROM VE.T_VE_CAP_KPIS_DATE_SUM KPIS 
             INNER JOIN MDM.T_MDM_ORG_DLR W ON KPIS.DLR_ID = W.DLR_ID
             INNER JOIN VE.V_CYVATRA_DLR_ORG_VE DLR ON DLR.DLR_ID=W.PARENT_DLR_ID
                 WHERE 1=1  ");

            #region 车型查询公共部分

            //整车品牌
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("CAR_BRAND_CODE")))
            {
                // The KPI row is filtered on the given brand code; the dealer org row is filtered
                // on '1' when that code is "4", and on the same code otherwise.
                sbSQL.Append(" AND KPIS.CAR_BRAND_CODE IN ('" + EscapeSql(dicParam["CAR_BRAND_CODE"].ToString()) + "')");
                if (dicParam["CAR_BRAND_CODE"].ToString() == "4")
                {
                    sbSQL.Append(" AND DLR.CAR_BRAND_CODE IN ('1') ");
                }
                else
                {
                    sbSQL.Append(" AND DLR.CAR_BRAND_CODE IN ('" + EscapeSql(dicParam["CAR_BRAND_CODE"].ToString()) + "')");
                }
            }

            //经销商
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // With dealer ids given, CONTAIN_SECOND "TRUE" matches them against the parent
                // dealer, so every dealer under a picked parent counts; any other value matches
                // the KPI's own dealer. The list, the column and 600 go unchanged to
                // StringHelper.GetQueryConditionUseOr, whose output is appended.
                if (dicParam.ContainsKey("CONTAIN_SECOND") && dicParam["CONTAIN_SECOND"].ToString() == "TRUE")
                {
                    sbSQL.Append(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "DLR.DLR_ID", 600));
                }
                else
                {
                    sbSQL.Append(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "KPIS.DLR_ID", 600));

                }
            }
            else
            {
                // Without dealer ids, "FALSE" keeps only dealers that are their own parent; a
                // missing key or any other value adds no dealer condition.
                if (dicParam.ContainsKey("CONTAIN_SECOND") && dicParam["CONTAIN_SECOND"].ToString() == "FALSE")
                {
                    sbSQL.Append(" AND W.DLR_ID = W.PARENT_DLR_ID ");
                }
            }
            #endregion

            // END_DATE plus one day with a strict less-than keeps every row dated on the end day
            // itself. Only positive KPI values are summed.
            sbSQL.Append(@" AND  KPIS.KPIS_DATE >= TO_DATE(@START_DATE,'YYYY-MM-DD') 
                         AND KPIS.KPIS_DATE <TO_DATE(@END_DATE,'YYYY-MM-DD') + 1
                         AND KPIS.KPIS_ID='" + EscapeSql(strKpiID) + @"' AND KPIS.KPIS_VALUE > 0  ");
            // Escaping runs before commas become "','", so "A1,B2" turns into IN('A1','B2')
            // without the added quotes being doubled.
            if (dicParam.ContainsKey("CAR_SERIES_CODE") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_CODE"].ToString()))
                sbSQL.Append(" AND KPIS.BASE_CAR_SERIES_CODE IN('" + EscapeSql(dicParam["CAR_SERIES_CODE"].ToString()).Replace(",", "','") + "')");
            // The inner GROUP BY yields one row per area and series; the outer one collapses them
            // to one row per area. The final join keeps only areas found in the enabled relation
            // tree, sorted by ORDER_NO.
            sbSQL.Append(@"
                            GROUP BY DLR.BIG_AREA_ID,KPIS.BASE_CAR_SERIES_CODE
                            ) CAR_SERIES_TMP  ON   CAR_SERIES_TMP.BIG_AREA_ID = B_AREA.BIG_AREA_ID
                            GROUP BY B_AREA.BIG_AREA_ID
                            ) B_AREA_SERIES
                            INNER JOIN (SELECT A.BIG_AREA_ID,A.BIG_AREA_CODE,A.BIG_AREA_NAME,A.ORDER_NO 
                                          FROM MDM.T_MDM_ORG_RELATION_REAL T 
                                    INNER JOIN VE.T_MDM_ORG_BIG_AREA A ON T.LINK_ID=A.BIG_AREA_ID 
                                         WHERE  T.TREE_TYPE='1' AND T.ORG_BELONG_TYPE='4' 
                                           AND T.IS_ENABLE='1' AND A.IS_ENABLE='1') BIG_AREA
                            ON BIG_AREA.BIG_AREA_ID=B_AREA_SERIES.BIG_AREA_ID
                            ORDER BY BIG_AREA.ORDER_NO");
            #endregion

            // START_DATE and END_DATE are read without the presence checks used for the other
            // keys, so both must be in dicParam.
            params1.Add("START_DATE", dicParam["START_DATE"].ToString());
            params1.Add("END_DATE", dicParam["END_DATE"].ToString());

            tbl = DBVairable.QueryDataByVairable(sbSQL.ToString(), params1, StringHelper.GetGUID(), null);

            dicResult.Add("DT_RESULT", tbl);

            return dicResult;
        }

        /// <summary>
        /// 经销商-车系
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="strKpiID"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDlr(IDictionary<string, object> dicParam, string strKpiID)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            IDictionary<string, object> params1 = new Dictionary<string, object>();
            DataTable tbl = null;

            StringBuilder strb = new StringBuilder();
            StringBuilder sbSQL = new StringBuilder();

            #region SQL
            
            // A dealer with no big or small area shows the '未分配区' label instead of null.
            sbSQL.Append(@"SELECT nvl(DLR.BIG_AREA_NAME,'未分配区') BIG_AREA_NAME,
                               nvl(DLR.SMALL_AREA_NAME,'未分配区') SMALL_AREA_NAME,
                               DLR.DLR_SHORT_NAME,");

            // Each requested code adds NVL(TMP.SERIES_x,0) SERIES_x followed by a comma, and the
            // AMOUNT expression appended next closes the list; without codes the list ends at
            // DLR_SHORT_NAME and " 0 AMOUNT ".
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("CAR_SERIES_CODE")))
            {
                string[] strSeries = dicParam["CAR_SERIES_CODE"].ToString().Split(',');
                foreach (string s in strSeries)
                {
                    sbSQL.Append(@"NVL(TMP." + SeriesColumn(s) + ",0) " + SeriesColumn(s) + ",");
                }
            }

            if (dicParam.ContainsKey("CAR_SERIES_CODE") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_CODE"].ToString()))
            {
                string[] strSeries = dicParam["CAR_SERIES_CODE"].ToString().Split(',');
                strb.Append("NVL((");

                for (int i = 0; i < strSeries.Length; i++)
                {
                    strb.Append(SeriesColumn(strSeries[i]));

                    if (i < strSeries.Length - 1) strb.Append("+");
                }
                strb.Append(" ),0) AMOUNT ");
                sbSQL.Append(strb.ToString());
                strb.Clear();

                strb.Append(",");
                for (int i = 0; i < strSeries.Length; i++)
                {
                    strb.Append(" SUM(CASE DLR_SERIES_TMP.BASE_CAR_SERIES_CODE WHEN '" + EscapeSql(strSeries[i]) + "' THEN SERIES_AMOUNT ELSE 0 END) " + SeriesColumn(strSeries[i]) + ",");
                }
            }
            else
                sbSQL.Append(" 0 AMOUNT ");

            // The inner join keeps only org-view dealers that have at least one matching KPI row.
            sbSQL.Append(@" FROM CYVATRA.V_CYVATRA_DLR_ORG_VE DLR 
                    INNER JOIN (SELECT DLR_SERIES_TMP.DLR_ID ");
            sbSQL.Append(strb.ToString().TrimEnd(','));
            // KPI rows join their dealer W and W's parent Q and are grouped under Q, so a
            // secondary dealer's values add to its parent's row.
            sbSQL.Append(@" FROM (SELECT SUM(KPIS.KPIS_VALUE) SERIES_AMOUNT, 
                                      Q.DLR_ID DLR_ID,
                                      KPIS.BASE_CAR_SERIES_CODE 
                                 FROM VE.T_VE_CAP_KPIS_DATE_SUM KPIS,
                                      MDM.T_MDM_ORG_DLR W,
                                      CYVATRA.V_CYVATRA_DLR_ORG_VE Q
                                WHERE 1 = 1 
                                  AND KPIS.DLR_ID = W.DLR_ID
                                  AND W.PARENT_DLR_ID = Q.DLR_ID ");

            // The dealer rules match QueryArea's, with Q standing for the parent and W for the
            // KPI's own dealer.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                if (dicParam.ContainsKey("CONTAIN_SECOND") && dicParam["CONTAIN_SECOND"].ToString() == "TRUE")
                {
                    sbSQL.Append(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "Q.DLR_ID", 600));
                }
                else
                {
                    sbSQL.Append(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "W.DLR_ID", 600));

                }
            }
            else
            {
                if (dicParam.ContainsKey("CONTAIN_SECOND") && dicParam["CONTAIN_SECOND"].ToString() == "FALSE")
                {
                    sbSQL.Append(" AND W.DLR_ID = W.PARENT_DLR_ID ");
                }
            }

            #region 车型查询公共部分

            //整车品牌
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("CAR_BRAND_CODE")))
            {
                // The brand rule matches QueryArea's, with the code "4" mapped to '1' on the
                // parent row Q.
                sbSQL.Append(" AND KPIS.CAR_BRAND_CODE IN ('" + EscapeSql(dicParam["CAR_BRAND_CODE"].ToString()) + "')");
                if (dicParam["CAR_BRAND_CODE"].ToString() == "4")
                {
                    sbSQL.Append(" AND Q.CAR_BRAND_CODE IN ('1') ");
                }
                else
                {
                    sbSQL.Append(" AND Q.CAR_BRAND_CODE IN ('" + EscapeSql(dicParam["CAR_BRAND_CODE"].ToString()) + "')");
                }
            }
            #endregion

            sbSQL.Append(@" AND KPIS.KPIS_DATE >= TO_DATE(@START_DATE, 'YYYY-MM-DD') 
                         AND KPIS.KPIS_DATE <  TO_DATE(@END_DATE, 'YYYY-MM-DD') + 1
                        AND KPIS.KPIS_ID ='" + EscapeSql(strKpiID) + @"' 
                        AND KPIS.KPIS_VALUE > 0");

            if (dicParam.ContainsKey("CAR_SERIES_CODE") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_CODE"].ToString()))
                sbSQL.Append(" AND KPIS.BASE_CAR_SERIES_CODE IN('" + EscapeSql(dicParam["CAR_SERIES_CODE"].ToString()).Replace(",", "','") + "')");

            // Rows are grouped per parent dealer and series, then per dealer into the pivot
            // columns, and joined back to the org view on DLR_ID.
            sbSQL.Append(@"  GROUP BY Q.DLR_ID, KPIS.BASE_CAR_SERIES_CODE) DLR_SERIES_TMP
                          GROUP BY DLR_SERIES_TMP.DLR_ID) TMP
                            ON TMP.DLR_ID = DLR.DLR_ID WHERE 1=1  ");

            // With CONTAIN_SECOND "TRUE" the picked dealer list is applied again to the parent
            // dealer. Otherwise the rows of picked secondary dealers are kept on their parent's
            // row, even when the parent itself was not picked.
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DLR_ID")) && dicParam.ContainsKey("CONTAIN_SECOND") && dicParam["CONTAIN_SECOND"].ToString() == "TRUE")
            {
                sbSQL.Append(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "DLR.DLR_ID", 600));
            }

            sbSQL.Append(@" ORDER BY DLR.BIG_AREA_ORDER_NO,
						DLR.SMALL_AREA_ORDER_NO,
						DLR.DLR_ORDER_NO");

            #endregion

            params1.Add("START_DATE", dicParam["START_DATE"].ToString());
            params1.Add("END_DATE", dicParam["END_DATE"].ToString());

            tbl = DBVairable.QueryDataByVairable(sbSQL.ToString(), params1, StringHelper.GetGUID(), null);

            dicResult.Add("DT_RESULT", tbl);

            return dicResult;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so a value like O'B stays one literal, 'O''B'; null is
            // returned as null, which string concatenation turns into an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 车系编码对应的列名
        /// </summary>
        private static string SeriesColumn(string seriesCode)
        {
            // The same call names a series both as the inner SUM(CASE) alias and as the outer
            // reference, so the two always match; for example "A 1" becomes SERIES_A_1.
            string name = "SERIES_" + seriesCode.Replace(" ", "_");
            foreach (char c in name)
            {
                // Any character other than a letter, digit, '_', '$' or '#' throws
                // ArgumentException, so no quote, comma or space can enter the SQL as part of an
                // alias. char.IsLetterOrDigit also accepts non-Latin letters.
                if (!char.IsLetterOrDigit(c) && c != '_' && c != '$' && c != '#')
                    throw new ArgumentException("CAR_SERIES_CODE");
            }
            return name;
        }
    }
}
