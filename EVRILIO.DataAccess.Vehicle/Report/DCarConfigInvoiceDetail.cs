/*
 * Produces an invoiced-car count report as a grid of strings. GetInvoiceByDate runs one grouped
 * query that counts qualifying sale invoice rows per dealer and base series, for a period set by
 * SHOW_TYPE and ORDER_DATE. QueryCarConfigInvoiceDetail calls it and pivots the result into two
 * header rows, one row per dealer name in DLR_NAME_LIST, a subtotal column and a closing total
 * row. Query rows are matched to grid rows by DLR_SHORT_NAME, so counts appear only for list
 * entries that equal a dealer short name once trimmed. SHOW_TYPE, ORDER_DATE and DLR_NAME_LIST are
 * read by indexer, so all three keys must be present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using System.Data.Common;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 车型开票明细表
    /// </summary>
    public class DCarConfigInvoiceDetail
    {
        /// <summary>
        /// Counts invoiced cars per dealer and base series. First_Gathering_Date is filtered by
        /// SHOW_TYPE: 1 is the day of ORDER_DATE, 2 its month, 3 everything before the first of
        /// that month, 4 everything up to and including that day. Types 3 and 4 start at
        /// January 1 of that year.
        /// </summary>
        public DataTable GetInvoiceByDate(IDictionary<string, string> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // A detail line qualifies when its abnormal type is '0' and the received contract
            // price is at least the fact price, or when its abnormal type is '1' or '2' and the
            // invoice has a number. Sale types '4' and '7' are excluded, and only invoice_state
            // '1' counts. count(1) counts joined rows, so an order with several enabled detail
            // lines is counted once per line.
            parser.Sql(@"select c.CAR_SERIES_CN,
       c.BASE_SERIES_CODE,
       o.dlr_id,
       d.dlr_short_name,
       count(1) as Count
  from t_fi_bu_car_sale_invoice i
  join t_ve_bu_sale_order o on o.sale_order_code = i.sub_sale_order_code
  join T_VE_BU_SALE_ORDER_D OD ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID
  JOIN T_MDM_DLR_CUST_INFO CU ON O.BUY_CUST_ID = CU.DLR_CUST_NO
  JOIN T_MDM_ORG_EMPLOYEE EMP ON O.CA_EMP_ID = EMP.EMP_ID
  JOIN T_MDM_CAR_BRAND BRA ON BRA.CAR_BRAND_CODE = OD.CAR_BRAND_CODE
  JOIN T_MDM_VE_CAR_CONFIG CONFIG ON CONFIG.CAR_CONFIG_ID =
                                     OD.CAR_CONFIG_ID
  join v_ve_base_cartypeconfig c on c.car_config_id = od.car_config_id
  join t_mdm_org_dlr d on d.dlr_id = o.dlr_id
 where 1 = 1
   AND OD.IS_ENABLE = '1'
   AND CU.IS_ENABLE = '1'
   AND CONFIG.IS_ENABLE = '1'
   AND ((OD.ABNORMAL_TYPE = '0' AND
       (OD.RECE_CONTRACT_PRICE >= OD.FACT_PRICE)) /*整车款付齐即可开票*/
       OR (OD.ABNORMAL_TYPE IN ('1', '2') AND I.INVOICE_NO IS NOT NULL))
   AND O.SALE_TYPE_ID NOT IN ('4', '7')
   and i.invoice_state = '1' ");

            if (dicData.ContainsKey("DLR_ID_LIST")
                && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // Each id is trimmed, stripped of surrounding single quotes, and any inner quote
                // is doubled before the IN list is built. For example, " 'D1', D2" becomes IN
                // ('D1','D2').
                string[] dlrIds = dicData["DLR_ID_LIST"].ToString().Trim().Split(',');
                parser.Sql(" AND o.DLR_ID IN ('" + string.Join("','", dlrIds.Select(id => id.Trim().Trim('\'').Replace("'", "''")).ToArray()) + "') ");
            }
            // Only the presence of the key is tested here; the value reaches the SQL as the
            // @CAR_BRAND_CODE parameter.
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                parser.Sql("CAR_BRAND_CODE", @" AND od.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }

            // ORDER_DATE is converted whatever SHOW_TYPE is, so an unparsable date throws from
            // Convert.ToDateTime. A SHOW_TYPE other than 1 to 4 adds no date filter, and all dates
            // are counted.
            string showTpye = dicData["SHOW_TYPE"].ToString().Trim();
            string OrderDate = string.Empty;
            DateTime dtTime = System.Convert.ToDateTime(dicData["ORDER_DATE"]);
            if (showTpye == "1")
            {
                OrderDate = dicData["ORDER_DATE"].ToString().Trim();
                parser.Sql(" AND to_char(OD.First_Gathering_Date,'yyyy-MM-dd') = '" + dtTime.ToString("yyyy-MM-dd") + "'");
            }
            else if (showTpye == "2")
            {
                parser.Sql(" AND to_char(OD.First_Gathering_Date,'yyyy-MM') = '" + dtTime.ToString("yyyy-MM") + "'");
            }
            else if (showTpye == "3")
            {
                // Moves to the first of ORDER_DATE's month so that the upper bound excludes that
                // whole month. For any day in March of year Y, the window is January 1 of Y up to
                // before March 1, which is January and February. For a day in January, both bounds
                // are January 1, and no row can match.
                dtTime = System.Convert.ToDateTime(dtTime.ToString("yyyy-MM") + "-01");
                parser.Sql(" AND OD.First_Gathering_Date >= TO_DATE('" + dtTime.ToString("yyyy") + "-01-01','yyyy-MM-dd')  ");
                parser.Sql(" AND OD.First_Gathering_Date < TO_DATE('" + dtTime.ToString("yyyy-MM-dd") + "','yyyy-MM-dd')  ");
            }
            else if (showTpye == "4")
            {
                parser.Sql(" AND OD.First_Gathering_Date >= TO_DATE('" + dtTime.ToString("yyyy") + "-01-01','yyyy-MM-dd')  ");
                // The start was already taken from ORDER_DATE's year, and the day is added only
                // afterwards. Adding one day makes the exclusive bound midnight after ORDER_DATE,
                // so that whole day is included. On December 31 the bound rolls into the next
                // year, but the start stays on January 1 of ORDER_DATE's year.
                dtTime = dtTime.AddDays(1);
                parser.Sql(" AND OD.First_Gathering_Date < TO_DATE('" + dtTime.ToString("yyyy-MM-dd") + "','yyyy-MM-dd')  ");
            }

            // dlr_short_name is grouped and returned so that the pivot can find counts by dealer
            // name.
            parser.Sql(@" group by d.dlr_short_name, o.dlr_id, c.CAR_SERIES_CN, c.BASE_SERIES_CODE
                          ORDER BY c.CAR_SERIES_CN, o.DLR_ID ");

            DataTable result = parser.Query(dicData);
            return result;
        }
        /// <summary>
        /// Pivots the counts into COLUMN1 to COLUMN(3+N) for N distinct base series. Column 0 holds
        /// the sequence number, column 1 the dealer name, columns 2 to N+1 one series each, and the
        /// last column the subtotal. Row 0 holds series names and row 1 series codes, which later
        /// serve as lookup keys. The dealer rows follow, and a total row closes the grid. For
        /// example, 2 series and "A,B" give 5 columns and 5 rows.
        /// </summary>
        public DataTable QueryCarConfigInvoiceDetail(IDictionary<string, string> dicData)
        {
            DataTable dtTable = new DataTable();
            DataTable dtInvoice = GetInvoiceByDate(dicData);

            List<string> CarSeriesList = new List<string>();
            if (dtInvoice != null && dtInvoice.Rows.Count > 0)
            {
                for (int i = 0; i < dtInvoice.Rows.Count; i++)
                {
                    // Keeps distinct trimmed codes in the order they first appear. Because the
                    // query orders by CAR_SERIES_CN, the series columns follow series name order.
                    if (!CarSeriesList.Contains(dtInvoice.Rows[i]["BASE_SERIES_CODE"].ToString().Trim()))
                    {
                        CarSeriesList.Add(dtInvoice.Rows[i]["BASE_SERIES_CODE"].ToString().Trim());
                    }
                }
                if (CarSeriesList.Count > 0)
                {
                    for (int i = 0; i < 3 + CarSeriesList.Count; i++)
                    {
                        dtTable.Columns.Add("COLUMN" + (i + 1));
                    }
                }
                // iLoop equals the column count, so iLoop - 1 is the index of the subtotal column.
                int iLoop = 3 + CarSeriesList.Count;
                string CarSeries = string.Empty;
                System.Data.DataRow drNew1 = dtTable.NewRow();
                System.Data.DataRow drNew2 = dtTable.NewRow();
                drNew1[0] = "序号";
                drNew2[0] = "序号";
                string showTpye = dicData["SHOW_TYPE"].ToString().Trim();
                // A SHOW_TYPE outside 1 to 4 leaves the label in column 1 of both header rows
                // empty.
                if (showTpye == "1")
                {
                    drNew1[1] = "当日开票";
                    drNew2[1] = "当日开票";
                }
                else if (showTpye == "2")
                {
                    string Month = System.Convert.ToDateTime(dicData["ORDER_DATE"].ToString().Trim()).Month.ToString();
                    drNew1[1] = Month + "月开票";
                    drNew2[1] = Month + "月开票";
                }
                else if (showTpye == "3")
                {
                    string Year = System.Convert.ToDateTime(dicData["ORDER_DATE"].ToString().Trim()).Year.ToString();
                    drNew1[1] = Year + "年截止上月底累计开票数";
                    drNew2[1] = Year + "年截止上月底累计开票数";
                }
                else if (showTpye == "4")
                {
                    string Year = System.Convert.ToDateTime(dicData["ORDER_DATE"].ToString().Trim()).Year.ToString();
                    drNew1[1] = Year + "年累计开票数";
                    drNew2[1] = Year + "年累计开票数";
                }
                drNew1[iLoop - 1] = "小计";
                drNew2[iLoop - 1] = "小计";
                for (int i = 0; i < CarSeriesList.Count; i++)
                {
                    // The code came from dtInvoice, so the name is taken from the first row that
                    // carries it.
                    DataRow[] dr2 = dtInvoice.Select(" BASE_SERIES_CODE = '" + CarSeriesList[i] + "'");
                    CarSeries = dr2[0]["CAR_SERIES_CN"].ToString().Trim();
                    drNew1[i + 2] = CarSeries;
                    drNew2[i + 2] = CarSeriesList[i];
                }
                dtTable.Rows.Add(drNew1);
                dtTable.Rows.Add(drNew2);

                // Entries are not trimmed here, but they are trimmed at lookup. Every entry,
                // including empty or repeated ones, gets its own row, numbered from 1 in list
                // order.
                string[] sName = dicData["DLR_NAME_LIST"].ToString().Split(new char[] { ',' });

                for (int i = 0; i < sName.Length; i++)
                {
                    drNew1 = dtTable.NewRow();
                    drNew1[0] = i + 1;
                    drNew1[1] = sName[i];
                    dtTable.Rows.Add(drNew1);
                }
                // Fills the dealer rows, starting at index 2 to skip the two header rows. The
                // inner loop stops before the last column so that the subtotal is not read as a
                // series. A dealer with counts 3 and 2 gets a subtotal of 5. A dealer with no
                // counts keeps blank cells and no subtotal, because a zero sum is not written.
                for (int i = 2; i < dtTable.Rows.Count; i++)
                {
                    int iSum = 0;
                    for (int j = 2; j < dtTable.Columns.Count - 1; j++)
                    {
                        string CarSeriesCode = dtTable.Rows[1][j].ToString().Trim();
                        string DlrName = dtTable.Rows[i][1].ToString().Trim();
                        // When two query rows share a series and a short name, for example two
                        // dealer ids with the same short name, only the first count is used.
                        DataRow[] dr2 = dtInvoice.Select(" BASE_SERIES_CODE = '" + CarSeriesCode + "' AND DLR_SHORT_NAME = '" + DlrName + "'");
                        if (dr2 != null && dr2.Length > 0)
                        {
                            dtTable.Rows[i][j] = dr2[0]["COUNT"].ToString();
                            iSum = iSum + System.Convert.ToInt32(dr2[0]["COUNT"].ToString());
                        }

                    }
                    if (iSum > 0)
                    {
                        dtTable.Rows[i][iLoop - 1] = iSum;
                    }
                }
                // The total row sums columns 2 through the subtotal over rows 2 onward, skipping
                // blank cells. Unlike the dealer rows, it writes 0 into a column with nothing in
                // it. A column holding 3 and a blank totals 3.
                drNew1 = dtTable.NewRow();
                drNew1[0] = "合计";
                drNew1[1] = "合计";
                for (int i = 2; i < dtTable.Columns.Count; i++)
                {
                    int iSum = 0;
                    for (int j = 2; j < dtTable.Rows.Count; j++)
                    {
                        if (dtTable.Rows[j][i] != null && dtTable.Rows[j][i].ToString().Trim() != "")
                        {
                            iSum = iSum + System.Convert.ToInt32(dtTable.Rows[j][i].ToString().Trim());
                        }
                    }
                    drNew1[i] = iSum;
                }
                dtTable.Rows.Add(drNew1);
            }
            else
            {
                // When the query returns no rows, the grid has only the sequence, label and
                // subtotal columns. Dealer rows are still listed, and the total row carries only
                // its labels, with no zeros.
                for (int i = 0; i < 3; i++)
                {
                    dtTable.Columns.Add("COLUMN" + (i + 1));
                }
                int iLoop = 3;
                System.Data.DataRow drNew1 = dtTable.NewRow();
                System.Data.DataRow drNew2 = dtTable.NewRow();
                drNew1[0] = "序号";
                drNew2[0] = "序号";
                string showTpye = dicData["SHOW_TYPE"].ToString().Trim();
                if (showTpye == "1")
                {
                    drNew1[1] = "当日开票";
                    drNew2[1] = "当日开票";
                }
                else if (showTpye == "2")
                {
                    string Month = System.Convert.ToDateTime(dicData["ORDER_DATE"].ToString().Trim()).Month.ToString();
                    drNew1[1] = Month + "月开票";
                    drNew2[1] = Month + "月开票";
                }
                else if (showTpye == "3")
                {
                    string Year = System.Convert.ToDateTime(dicData["ORDER_DATE"].ToString().Trim()).Year.ToString();
                    drNew1[1] = Year + "年截止上月底累计开票数";
                    drNew2[1] = Year + "年截止上月底累计开票数";
                }
                else if (showTpye == "4")
                {
                    string Year = System.Convert.ToDateTime(dicData["ORDER_DATE"].ToString().Trim()).Year.ToString();
                    drNew1[1] = Year + "年累计开票数";
                    drNew2[1] = Year + "年累计开票数";
                }
                drNew1[iLoop - 1] = "小计";
                drNew2[iLoop - 1] = "小计";
                dtTable.Rows.Add(drNew1);
                dtTable.Rows.Add(drNew2);

                string[] sName = dicData["DLR_NAME_LIST"].ToString().Split(new char[] { ',' });

                for (int i = 0; i < sName.Length; i++)
                {
                    drNew1 = dtTable.NewRow();
                    drNew1[0] = i + 1;
                    drNew1[1] = sName[i];
                    dtTable.Rows.Add(drNew1);
                }

                drNew1 = dtTable.NewRow();
                drNew1[0] = "合计";
                drNew1[1] = "合计";
                dtTable.Rows.Add(drNew1);
            }
            return dtTable;
        }
    }
}
