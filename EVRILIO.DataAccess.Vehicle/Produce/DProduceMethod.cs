  /*
   * Builds a month-by-month production plan grid. One aggregated query sums planned quantities per
   * brand, factory, series, EIGTEEN_CODE, colors and plan month. The rows are then pivoted in
   * memory into one row per product and one column per month. BuildInParameters turns
   * comma-separated request values into bound IN lists and is shared with the other query methods
   * of this class.
   */
  using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;

using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
		public partial class DProduceMethod
		{
			/// <summary>
			/// Blank keys add no filter. The result always has seven descriptive columns followed
			/// by 'yyyy-MM' month columns. A cell holds "0" where a product has no plan for that
			/// month.
			/// </summary>
			public DataTable QueryProductionPlan(IDictionary<string, string> iDic)
			{
				StringBuilder iSql = new StringBuilder();
                // The brand name comes from a scalar subquery for each row. Weekly-plan rows must
                // join to an enabled car master and detail with the same series, EIGTEEN_CODE and
                // both colors, so plans without such a master are dropped.
                iSql.Append(@"SELECT (SELECT CAR_BRAND_CN FROM T_MDM_CAR_BRAND T  WHERE T.CAR_BRAND_CODE=M.CAR_BRAND) AS CAR_BRAND_CN,
                M.FACTORY_CODE,
                MM.CHOICE_CODE,
                M.BASE_SERIES_CODE, 
                M.EIGTEEN_CODE,  
                M.CAR_COLOR,  
                M.INCOLOR,  
                D.PLAN_YEAR, 
                D.PLAN_MONTH,
                SUM(D.PLANY_QTY) AS QTY
                 FROM T_VE_BU_CAR_WEEKNO_M M,
                      T_VE_BU_CAR_WEEKNO_D D,
                      T_VE_BU_CAR_MASTER_M MM,
                      T_VE_BU_CAR_MASTER_D DD
                         WHERE M.CAR_WEEKNO_M_ID = D.CAR_WEEKNO_M_ID
                         AND MM.CAR_MASTER_M_ID = DD.CAR_MASTER_M_ID
                         AND MM.IS_ENABLE = '1'
                         AND DD.IS_ENABLE = '1'
                         AND MM.BASE_SERIES_CODE = M.BASE_SERIES_CODE
                         AND MM.EIGTEEN_CODE = M.EIGTEEN_CODE
                         AND M.CAR_COLOR = DD.CAR_COLOR
                         AND M.INCOLOR = DD.INCOLOR
                         AND M.IS_ENABLE = '1'
                         AND D.IS_ENABLE = '1'");
                IDictionary<string, string> dicPar = new Dictionary<string, string>();

                if (iDic.ContainsKey("CAR_BRAND") && iDic["CAR_BRAND"].ToString().Trim() != "")
                {
                    iSql.Append(@" AND M.CAR_BRAND = @CAR_BRAND ");
                    dicPar.Add("CAR_BRAND", iDic["CAR_BRAND"].ToString());
                }
                if (iDic.ContainsKey("CAR_COLOR") && iDic["CAR_COLOR"].ToString().Trim() != "")
                {
                    iSql.Append(@" AND M.CAR_COLOR IN ( " + BuildInParameters(iDic["CAR_COLOR"].ToString().Trim(), "CAR_COLOR", dicPar) + ")");
                }
                if (iDic.ContainsKey("INCOLOR") && iDic["INCOLOR"].ToString().Trim() != "")
                {
                    iSql.Append(@" AND M.INCOLOR IN ( " + BuildInParameters(iDic["INCOLOR"].ToString().Trim(), "INCOLOR", dicPar) + ")");
                }
                if (iDic.ContainsKey("BASE_SERIES_CODE") && iDic["BASE_SERIES_CODE"].ToString().Trim() != "")
                {
                    iSql.Append(@" AND M.BASE_SERIES_CODE IN ( " + BuildInParameters(iDic["BASE_SERIES_CODE"].ToString().Trim(), "BASE_SERIES_CODE", dicPar) + ")");
                }
                if (iDic.ContainsKey("EIGTEEN_CODE") && iDic["EIGTEEN_CODE"].ToString().Trim() != "")
                {
                    // EIGTEEN_CODE is the one list filter built by
                    // StringHelper.GetQueryConditionUseOr instead of bound parameters. The text it
                    // returns is appended as is.
                    iSql.Append(StringHelper.GetQueryConditionUseOr(iDic["EIGTEEN_CODE"].ToString().Trim(), "M.EIGTEEN_CODE", 600));
                }
                if (iDic.ContainsKey("BEGIN_MONTH") && iDic["BEGIN_MONTH"].ToString().Trim() != "")
                {
                    iSql.Append(" AND TO_DATE(D.PLAN_YEAR||D.PLAN_MONTH,'YYYYMM') >= TO_DATE(@BEGIN_MONTH,'YYYY-MM') ");
                    dicPar.Add("BEGIN_MONTH", iDic["BEGIN_MONTH"].ToString().Trim());
                }
                if (iDic.ContainsKey("END_MONTH") && iDic["END_MONTH"].ToString().Trim() != "")
                {
                    iSql.Append(" AND TO_DATE(D.PLAN_YEAR||D.PLAN_MONTH,'YYYYMM') <= TO_DATE(@END_MONTH,'YYYY-MM') ");
                    dicPar.Add("END_MONTH", iDic["END_MONTH"].ToString().Trim());
                }
                if (iDic.ContainsKey("FACTORY_CODE") && iDic["FACTORY_CODE"].ToString().Trim() != "")
                {
                    iSql.Append(@" AND M.FACTORY_CODE IN ( " + BuildInParameters(iDic["FACTORY_CODE"].ToString().Trim(), "FACTORY_CODE", dicPar) + ") ");
                }

                // CHOICE_CODE is in the GROUP BY, so one product can yield several rows that
                // differ only in choice code.
                iSql.Append(@"GROUP BY M.CAR_BRAND,
                                    M.FACTORY_CODE,
                                    M.BASE_SERIES_CODE,
                                    M.EIGTEEN_CODE,
                                    M.CAR_COLOR,
                                    M.INCOLOR,
                                    D.PLAN_YEAR,
                                    D.PLAN_MONTH,
                                    MM.CHOICE_CODE
                           ORDER BY CAR_BRAND_CN,
                                    M.FACTORY_CODE,
                                    M.BASE_SERIES_CODE,
                                    M.EIGTEEN_CODE,
                                    M.CAR_COLOR,
                                    M.INCOLOR,
                                    D.PLAN_YEAR,
                                    D.PLAN_MONTH");
                DataTable pDataTable = DBVairable.QueryDataByVairable(iSql.ToString(), dicPar, "", null);
                DataTable dt = new DataTable();
                if (pDataTable != null && pDataTable.Rows.Count > 0)
                {
                    dt.Columns.Add("CAR_BRAND_CN");
                    dt.Columns.Add("FACTORY_CODE");
                    dt.Columns.Add("CHOICE_CODE");
                    dt.Columns.Add("BASE_SERIES_CODE");
                    dt.Columns.Add("EIGTEEN_CODE");
                    dt.Columns.Add("CAR_COLOR");
                    dt.Columns.Add("INCOLOR");
                    // Start and end begin at the opposite extremes, so the first row sets both.
                    // Each row's PLAN_YEAR and PLAN_MONTH (columns 7 and 8) become the first day
                    // of that month.
                    DateTime iStartTime = DateTime.MaxValue;
                    DateTime iEndTime = DateTime.MinValue;
                    foreach (DataRow planRow in pDataTable.Rows)
                    {
                        DateTime iPlan = new DateTime(Convert.ToInt32(planRow[7].ToString().Trim()), Convert.ToInt32(planRow[8].ToString().Trim()), 1);
                        if (iPlan < iStartTime) iStartTime = iPlan;
                        if (iPlan > iEndTime) iEndTime = iPlan;
                    }
                    // An explicit BEGIN_MONTH or END_MONTH in 'yyyy-MM' form replaces the range
                    // found in the data. Beginning at March and ending at June of one year gives
                    // four month columns even if some of those months have no data.
                    if (iDic.ContainsKey("BEGIN_MONTH") && iDic["BEGIN_MONTH"].ToString().Trim() != "")
                        iStartTime = Convert.ToDateTime(iDic["BEGIN_MONTH"].ToString().Trim() + "-01");
                    if (iDic.ContainsKey("END_MONTH") && iDic["END_MONTH"].ToString().Trim() != "")
                        iEndTime = Convert.ToDateTime(iDic["END_MONTH"].ToString().Trim() + "-01");
                    DateTime iMonth = iStartTime;
                    // Column names are 'yyyy-MM', and the same strings are used below to address
                    // cells. If the start is after the end, no month columns are added.
                    for (; iMonth <= iEndTime; iMonth = iMonth.AddMonths(1))
                    {
                        dt.Columns.Add(iMonth.ToString("yyyy-MM"));
                    }
                    ArrayList pFiltrateList = new ArrayList();
                    string str;
                    DataRow[] dr;
                    foreach (DataRow row in pDataTable.Rows)
                    {
                        // The key joins columns 0, 1, 3, 4, 5 and 6 but leaves out CHOICE_CODE.
                        // Rows that differ only in choice code merge into one grid row, which
                        // keeps the first row's choice code.
                        str = row[0].ToString().Trim() + row[1].ToString().Trim() + row[3].ToString().Trim() + row[4].ToString().Trim() + row[5].ToString().Trim() + row[6].ToString().Trim();
                        if (!pFiltrateList.Contains(str))
                        {
                            pFiltrateList.Add(str);
                            DataRow tmpRow = dt.NewRow();
                            tmpRow[0] = row[0].ToString().Trim();
                            tmpRow[1] = row[1].ToString().Trim();
                            tmpRow[2] = row[2].ToString().Trim();
                            tmpRow[3] = row[3].ToString().Trim();
                            tmpRow[4] = row[4].ToString().Trim();
                            tmpRow[5] = row[5].ToString().Trim();
                            tmpRow[6] = row[6].ToString().Trim();
                            dt.Rows.Add(tmpRow);
                        }
                    }
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            iMonth = iStartTime;
                            for (; iMonth <= iEndTime; iMonth = iMonth.AddMonths(1))
                            {
                                // The year is taken as four digits and the month as two, so March
                                // gives '03'. A cell is filled only when PLAN_YEAR and PLAN_MONTH
                                // match in that form.
                                str = @"CAR_BRAND_CN='{0}' AND FACTORY_CODE='{1}' AND BASE_SERIES_CODE='{2}' AND EIGTEEN_CODE='{3}' AND CAR_COLOR='{4}'
                                            AND INCOLOR='{5}' AND PLAN_YEAR='{6}' AND PLAN_MONTH='{7}'";
                                str = string.Format(str
                                                    , row[0].ToString().Trim()
                                                    , row[1].ToString().Trim()
                                                    , row[3].ToString().Trim()
                                                    , row[4].ToString().Trim()
                                                    , row[5].ToString().Trim()
                                                    , row[6].ToString().Trim()
                                                    , iMonth.ToString("yyyyMMdd").Substring(0, 4)
                                                    , iMonth.ToString("yyyyMMdd").Substring(4, 2));
                                dr = pDataTable.Select(str);
                                if (dr != null && dr.Length > 0)
                                {
                                    // Column 9 is QTY. When several rows match, as when choice
                                    // codes differ, only the first match's quantity is shown.
                                    row[iMonth.ToString("yyyy-MM")] = dr[0][9].ToString();
                                }
                                else
                                {
                                    row[iMonth.ToString("yyyy-MM")] = "0";
                                }
                            }
                        }
                    }
                }
                else
                {
                    dt.Columns.Add("CAR_BRAND_CN");
                    dt.Columns.Add("FACTORY_CODE");
                    dt.Columns.Add("CHOICE_CODE");
                    dt.Columns.Add("BASE_SERIES_CODE");
                    dt.Columns.Add("EIGTEEN_CODE");
                    dt.Columns.Add("CAR_COLOR");
                    dt.Columns.Add("INCOLOR");
                    // With no data, ResolveMonth supplies the month bounds from the request. The
                    // caller still gets the full column layout, with no rows.
                    DateTime iStartTime = ResolveMonth(iDic, "BEGIN_MONTH", null, 0, true);
                    DateTime iEndTime = ResolveMonth(iDic, "END_MONTH", null, 0, false);
                    for (; iStartTime <= iEndTime; iStartTime = iStartTime.AddMonths(1))
                    {
                        dt.Columns.Add(iStartTime.ToString("yyyy-MM"));
                    }
                }
				return dt;
			}

			private static string BuildInParameters(string value, string name, IDictionary<string, string> dicPar)
			{
				List<string> names = new List<string>();
				foreach (string item in value.Split(','))
				{
					string v = item.Trim();
					// The length check keeps a lone quote character from being read as a quoted
					// pair.
					if (v.Length >= 2 && v.StartsWith("'") && v.EndsWith("'"))
					{
						v = v.Substring(1, v.Length - 2).Replace("''", "'");
					}
					string p = name + "_" + names.Count;
					dicPar.Add(p, v);
					names.Add("@" + p);
				}
				return string.Join(",", names.ToArray());
			}
        }
}
