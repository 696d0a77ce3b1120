/*
 * Builds a month grid of new sale-order quantities per day and per customer county, returned as a
 * DataTable of string columns COLUMN1 to COLUMNn. QueryCityNewOrder sums PUR_QTY per county and
 * order date, and QueryCommunityInfo lists the distinct counties. QueryCityNewOrderDistribution
 * makes each county a column and each day of ORDER_MONTH a row, then fills the cells. Both queries
 * apply the same dealer, brand, order-type and month filters, and orders whose customer has no
 * county fall under 其他 in both. Dealer ids are matched on the parent dealer when IS_PV is "1";
 * otherwise they are matched on the order's own dealer through GetDlrIdInCondition.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 市区新车订单分布报表
    /// </summary>
    public class DCityNewOrderDistribution
    {
        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryCityNewOrderDistribution(IDictionary<string,string> dicData)
        {
            DataTable newOrderTable = QueryCityNewOrder(dicData);
            DataTable commTable = QueryCommunityInfo(dicData);
            DataTable returnTable = new DataTable();

            // With no order rows, the returned table has no columns and no rows.
            if (newOrderTable != null && newOrderTable.Rows.Count > 0)
            {
                //序号、日期两列加每个区域一列
                for (int i = 1; i <= commTable.Rows.Count + 2; i++)
                {
                    // There are two label columns and then one per county, e.g. 3 counties give
                    // COLUMN1 to COLUMN5. Columns.Add with only a name creates string columns.
                    returnTable.Columns.Add("COLUMN" + i);
                }
                // Row 0 is the header, so day d later sits at Rows[d] with no offset.
                DataRow workRow = returnTable.NewRow();
                workRow[0] = "序号";
                workRow[1] = "日期";
                returnTable.Rows.Add(workRow);

                //当月每天一行
                int iYear = Convert.ToInt32(dicData["ORDER_MONTH"].ToString().Trim().Substring(0, 4));
                // ORDER_MONTH must be present and start with a four-digit year, one separator and
                // a two-digit month. DaysInMonth sets the day rows, e.g. 30 days give rows 1 to 30
                // and 33 rows once the two sum rows are added.
                int iMonth = Convert.ToInt32(dicData["ORDER_MONTH"].ToString().Trim().Substring(5, 2));
                int iDays = DateTime.DaysInMonth(iYear, iMonth);
                for (int iDay = 1; iDay <= iDays; iDay++)
                {
                    workRow = returnTable.NewRow();
                    workRow[0] = iDay;
                    workRow[1] = iDay + "日";
                    returnTable.Rows.Add(workRow);
                }

                //填充各区域每日订单数
                string strArea = string.Empty;
                string strDate = string.Empty;
                for (int iCol = 0; iCol < commTable.Rows.Count; iCol++)
                {
                    // The county name is trimmed here and in the filter below, so padded values
                    // still match.
                    strArea = commTable.Rows[iCol]["ADDR_COUNTY"].ToString().Trim();
                    returnTable.Rows[0][iCol + 2] = strArea;
                    DataRow[] areaRows = newOrderTable.Select(" TRIM(ADDR_COUNTY) = '" + strArea + "'");
                    foreach (DataRow areaRow in areaRows)
                    {
                        // The day is the last two characters of the yyyy-MM-dd text, e.g. "07"
                        // gives 7, which is also the row index. Plain assignment suffices because
                        // the order query groups by county and date, so each pair appears only
                        // once.
                        strDate = Convert.ToDateTime(areaRow["SALE_ORDER_DATE"]).ToString("yyyy-MM-dd").Trim();
                        int iDay = Convert.ToInt32(strDate.Substring(strDate.Length - 2, 2));
                        returnTable.Rows[iDay][iCol + 2] = areaRow["COUNT"].ToString().Trim();
                    }
                }

                //合计行
                workRow = returnTable.NewRow();
                workRow[0] = "合计";
                workRow[1] = "合计";
                int iAllSum = 0;
                for (int iCol = 0; iCol < commTable.Rows.Count; iCol++)
                {
                    int iSum = 0;
                    for (int iDay = 1; iDay <= iDays; iDay++)
                    {
                        // Days without orders were never set, so their cells hold DBNull. Its text
                        // is empty, so the check skips it rather than passing it to
                        // Convert.ToInt32.
                        object cell = returnTable.Rows[iDay][iCol + 2];
                        if (cell != null && cell.ToString().Trim() != "")
                        {
                            iSum = iSum + Convert.ToInt32(cell.ToString().Trim());
                        }
                    }
                    workRow[iCol + 2] = iSum;
                    iAllSum = iAllSum + iSum;
                }
                // The 合计 row holds each county's monthly sum, e.g. 4 and 6.
                returnTable.Rows.Add(workRow);

                //总计行
                workRow = returnTable.NewRow();
                // The 总计 row repeats the grand total of all counties in every county column, e.g.
                // sums of 4 and 6 give 10 and 10.
                workRow[0] = "总计";
                workRow[1] = "总计";
                for (int iCol = 0; iCol < commTable.Rows.Count; iCol++)
                {
                    workRow[iCol + 2] = iAllSum;
                }
                returnTable.Rows.Add(workRow);
            }
            return returnTable;
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        public DataTable QueryCityNewOrder(IDictionary<string, string> dicData)
        {
            SqlQueryParser sql = new SqlQueryParser();
            // B is a DISTINCT list of order ids, so an order with several detail rows joins once
            // and its PUR_QTY is not multiplied. C keeps one county per customer through MAX. The
            // (+) outer join keeps orders without an address, and NVL labels them 其他.
            sql.Sql(@"SELECT NVL(C.ADDR_COUNTY, '其他') AS ADDR_COUNTY, 
                                TO_CHAR(M.SALE_ORDER_DATE,'yyyy-MM-dd') SALE_ORDER_DATE,
                                SUM(M.PUR_QTY) AS COUNT
                          FROM T_VE_BU_SALE_FEAT_REPORT M,
                               T_VE_BU_SALE_ORDER A,
                               (SELECT DISTINCT SALE_ORDER_ID FROM T_VE_BU_SALE_ORDER_D) B,
                               (SELECT DLR_CUST_NO, MAX(T.ADDR_COUNTY) AS ADDR_COUNTY
                                  FROM T_MDM_DLR_CUST_ADDR T
                                 GROUP BY T.DLR_CUST_NO) C,
                               T_MDM_ORG_DLR D
                         WHERE M.SALE_ORDER_CODE = A.SALE_ORDER_CODE
                           AND A.SALE_ORDER_ID = B.SALE_ORDER_ID
                           AND A.BUY_CUST_ID = C.DLR_CUST_NO(+)
                           AND M.DLR_ID = D.DLR_ID ");

            // IS_PV "1" matches the list against D.PARENT_DLR_ID, which covers all child dealers.
            // Any other value matches M.DLR_ID directly.
            if (dicData.ContainsKey("IS_PV") && dicData["IS_PV"].ToString() == "1")
            {
                //父级经销商
                if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
                {
                    sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "D.PARENT_DLR_ID", 600));
                }
            }
            else
            {
                //经销商为二网
                if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
                {
                    sql.Sql(GetDlrIdInCondition(dicData["DLR_ID_LIST"].ToString().Trim()));
                }
            }
            //订单类型
            if (dicData.ContainsKey("ORDER_TYPE") && dicData["ORDER_TYPE"].ToString().Trim() == "1")
            {
                sql.Sql(" AND M.ORDER_TYPE = '1' ");
            }
            //品牌
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                // Only the key's presence is checked here; the value is bound from dicData, which
                // is passed to Query.
                sql.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }
            //订单日期
            if (dicData.ContainsKey("ORDER_MONTH"))
            {
                // The window runs from the first day of the month (inclusive) to the first day of
                // the next month (exclusive). AddMonths rolls month 12 into January of the next
                // year.
                string strStartDate = Convert.ToDateTime(dicData["ORDER_MONTH"].ToString() + "-01").ToString("yyyy-MM-dd");
                string strEndDate = Convert.ToDateTime(dicData["ORDER_MONTH"].ToString() + "-01").AddMonths(1).ToString("yyyy-MM-dd");
                sql.Sql("AND M.SALE_ORDER_DATE >= TO_DATE('" + strStartDate + "', 'yyyy-MM-dd') ");
                sql.Sql("AND M.SALE_ORDER_DATE < TO_DATE('" + strEndDate + "', 'yyyy-MM-dd') ");
            }

            sql.Sql(@" GROUP BY NVL(C.ADDR_COUNTY, '其他'),
                          TO_CHAR(M.SALE_ORDER_DATE,'yyyy-MM-dd') ");
            return sql.Query(dicData, null);
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        public DataTable QueryCommunityInfo(IDictionary<string, string> dicData)
        {
            SqlQueryParser sql = new SqlQueryParser();
            // Joins the detail table directly, and DISTINCT removes the repeated counties this
            // causes. ORDER BY fixes the left-to-right order of the county columns in the grid.
            sql.Sql(@"SELECT DISTINCT NVL(C.ADDR_COUNTY, '其他') AS ADDR_COUNTY
                          FROM T_VE_BU_SALE_FEAT_REPORT M,
                               T_VE_BU_SALE_ORDER A,
                               T_VE_BU_SALE_ORDER_D B,
                               (SELECT DLR_CUST_NO, MAX(T.ADDR_COUNTY) AS ADDR_COUNTY
                                  FROM T_MDM_DLR_CUST_ADDR T
                                 GROUP BY T.DLR_CUST_NO) C,
                               T_MDM_ORG_DLR D
                         WHERE M.SALE_ORDER_CODE = A.SALE_ORDER_CODE
                           AND A.SALE_ORDER_ID = B.SALE_ORDER_ID
                           AND A.BUY_CUST_ID = C.DLR_CUST_NO(+)
                           AND M.DLR_ID = D.DLR_ID ");

            if (dicData.ContainsKey("IS_PV") && dicData["IS_PV"].ToString() == "1") //一网
            {
                if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
                {
                    sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString().Trim(), "D.PARENT_DLR_ID", 600));
                }
            }
            else
            {
                if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
                {
                    sql.Sql(GetDlrIdInCondition(dicData["DLR_ID_LIST"].ToString().Trim()));
                }
            }
            //品牌
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                sql.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            }
            //订单类型
            if (dicData.ContainsKey("ORDER_TYPE") && dicData["ORDER_TYPE"].ToString().Trim() == "1")
            {
                sql.Sql(" AND M.ORDER_TYPE = '1' ");
            }
            //订单日期
            if (dicData.ContainsKey("ORDER_MONTH"))
            {
                string strStartDate = Convert.ToDateTime(dicData["ORDER_MONTH"].ToString() + "-01").ToString("yyyy-MM-dd");
                string strEndDate = Convert.ToDateTime(dicData["ORDER_MONTH"].ToString() + "-01").AddMonths(1).ToString("yyyy-MM-dd");
                sql.Sql("AND M.SALE_ORDER_DATE >= TO_DATE('" + strStartDate + "', 'yyyy-MM-dd') ");
                sql.Sql("AND M.SALE_ORDER_DATE < TO_DATE('" + strEndDate + "', 'yyyy-MM-dd') ");
            }

            sql.Sql(" ORDER BY NVL(C.ADDR_COUNTY, '其他') ");
            return sql.Query(dicData, null);
        }

        /// <summary>
        /// 经销商ID列表条件，只接受由逗号分隔的ID
        /// </summary>
        private static string GetDlrIdInCondition(string dlrIdList)
        {
            // Accepts only a comma-separated list in which each item is a bare run of word
            // characters or a single-quoted run of word characters and hyphens, with optional
            // spaces, e.g. "101,102" or "'A1', 'B-2'". Anything else, such as "101;102", yields
            // AND 1 = 0, which matches no row, so the report comes back empty.
            if (!Regex.IsMatch(dlrIdList, @"^\s*('[\w-]*'|\w+)(\s*,\s*('[\w-]*'|\w+))*\s*$"))
            {
                return " AND 1 = 0 ";
            }
            return " AND M.DLR_ID IN (" + dlrIdList + ") ";
        }
    }
}
