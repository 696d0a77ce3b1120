/*
 * Produces a dealer-by-period count report. A private method builds and runs a SQL query for the
 * requested TYPE, and the public method pivots its result into a DataTable with one row per dealer
 * name and one column per month or year. Every query returns NET_NAME, SYEAR and CNT, grouped by
 * dealer short name and by TO_CHAR of a date with REPORT_TYPE as the Oracle format mask; this is
 * what lets the pivot match rows by name and period text. Request values are spliced into SQL text
 * and DataTable.Select filters as literals after SqlText or SqlInList doubles their single quotes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    public class DNetAchievementAnalyse
    {

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubling each single quote keeps a value inside one quoted literal, both in Oracle
            // SQL and in DataTable filter expressions. Null becomes an empty string rather than
            // throwing.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// 将逗号分隔的ID列表转为带引号的IN列表
        /// </summary>
        private static string SqlInList(string value)
        {
            // A null list yields a single empty literal; Oracle treats '' as NULL, so IN ('')
            // matches no rows.
            if (value == null)
            {
                return "''";
            }
            string[] items = value.Split(',');
            for (int j = 0; j < items.Length; j++)
            {
                // Each item is trimmed of spaces and then of surrounding quotes before being
                // escaped and re-quoted. Input a, b and input 'a','b' both become 'a','b'. An
                // empty item, as from a trailing comma, becomes '' and matches nothing.
                items[j] = "'" + SqlText(items[j].Trim().Trim('\'')) + "'";
            }
            return string.Join(",", items);
        }

        /// <summary>
        /// Picks one of seven queries by TYPE: "1" to "6", with anything else falling to the last
        /// branch. DLR_ID_LIST and the BEGIN_DATE/END_DATE pair are optional filters; the dates
        /// apply only when both keys exist and are read as yyyy-MM-dd. TYPE and REPORT_TYPE must be
        /// present or the indexer throws. dicData is also handed to parser.Query with a null second
        /// argument.
        /// </summary>
        private DataTable QueryNetAchievementAnalyseByType(IDictionary<string, string> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();
            if (dicData["TYPE"] == "1")//销售订单
            {
                // Counts sale order detail lines per dealer and first-gathering period. Only
                // enabled orders of sale types 1, 2, 5, 6 count, with state other than 00 and
                // abnormal state other than 10. NVL lets a null abnormal state pass that test.
                parser.Sql(" SELECT A.DLR_SHORT_NAME AS NET_NAME, ");
                parser.Sql(" TO_CHAR(D.FIRST_GATHERING_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "') AS SYEAR, ");
                parser.Sql(" COUNT(1) AS CNT");
                //订单计划单
                parser.Sql(@"
                      FROM T_VE_BU_SALE_ORDER M
                     INNER JOIN T_VE_BU_SALE_ORDER_D D ON M.SALE_ORDER_ID = D.SALE_ORDER_ID
                     INNER JOIN T_MDM_ORG_DLR A ON A.DLR_ID = D.SALE_DLR_ID
                     WHERE M.IS_ENABLE = '1'
                       AND D.IS_ENABLE = '1'
                       AND M.SALE_TYPE_ID IN ('1', '2', '5', '6')
                       AND D.SALE_ORDER_STATE <> '00'
                   AND NVL(D.ABNORMAL_STATE, 'XX') <> '10'
                       AND D.FIRST_GATHERING_DATE IS NOT NULL ");
                if (dicData.ContainsKey("DLR_ID_LIST"))
                {
                    parser.Sql(" AND D.SALE_DLR_ID IN (" + SqlInList(dicData["DLR_ID_LIST"].ToString()) + ") ");
                }
                if (dicData.ContainsKey("BEGIN_DATE") && dicData.ContainsKey("END_DATE"))
                {
                    // TO_DATE with this mask gives midnight, so <= on END_DATE counts a row on the
                    // end day only when its time part is midnight. Types 2 and 4 use < instead,
                    // which leaves the end day out entirely.
                    parser.Sql(" AND D.FIRST_GATHERING_DATE >= TO_DATE('" + SqlText(dicData["BEGIN_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                    parser.Sql(" AND D.FIRST_GATHERING_DATE <= TO_DATE('" + SqlText(dicData["END_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                }
                parser.Sql("  GROUP BY TO_CHAR(D.FIRST_GATHERING_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "'), A.DLR_SHORT_NAME ");
                parser.Sql("  ORDER BY TO_CHAR(D.FIRST_GATHERING_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "'), A.DLR_SHORT_NAME ");
                return parser.Query(dicData, null);
            }
            else if (dicData["TYPE"] == "2")//合同下达
            {
                parser.Sql(" SELECT A.DLR_SHORT_NAME AS NET_NAME, ");
                // Counts sale-feature report rows of order type 0 by order date. Each row is
                // credited to the joined order's second-level dealer when that is set, otherwise
                // to the report's dealer; in Oracle, DECODE against '' tests for NULL.
                parser.Sql(" TO_CHAR(T.SALE_ORDER_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "') AS SYEAR, ");
                parser.Sql(" COUNT(1) AS CNT");
                //合同量
                parser.Sql(@"
                            FROM T_VE_BU_SALE_FEAT_REPORT T
                 INNER JOIN T_VE_BU_SALE_ORDER  C ON T.ORDER_TYPE='0' AND C.SALE_ORDER_CODE = T.SALE_ORDER_CODE
                 INNER JOIN T_MDM_ORG_DLR A ON DECODE(C.SEC_DLR_ID,'',T.DLR_ID,C.SEC_DLR_ID)=A.DLR_ID
                 WHERE  A.IS_ENABLE = '1' ");
                if (dicData.ContainsKey("DLR_ID_LIST"))
                {
                    parser.Sql(" AND A.DLR_ID IN (" + SqlInList(dicData["DLR_ID_LIST"].ToString()) + ") ");
                }
                if (dicData.ContainsKey("BEGIN_DATE") && dicData.ContainsKey("END_DATE"))
                {
                    parser.Sql(" AND T.SALE_ORDER_DATE >= TO_DATE('" + SqlText(dicData["BEGIN_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                    parser.Sql(" AND T.SALE_ORDER_DATE < TO_DATE('" + SqlText(dicData["END_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                }
                parser.Sql("  GROUP BY TO_CHAR(T.SALE_ORDER_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "'), A.DLR_SHORT_NAME ");
                parser.Sql("  ORDER BY TO_CHAR(T.SALE_ORDER_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "'), A.DLR_SHORT_NAME ");
                return parser.Query(dicData, null);
            }
            else if (dicData["TYPE"] == "3")//合同关闭
            {
                // Nets two counts per dealer and period. Enabled sale order details with a first
                // gathering date add positively, with no state-00 exclusion here, unlike type 1.
                // Returns in states 3, 5, 7 dated by audit date subtract through -COUNT(1). UNION
                // ALL keeps both rows and the outer SUM combines them; for example, 8 orders and 3
                // returns in one month give CNT 5.
                parser.Sql("SELECT AA.NET_NAME,AA.SYEAR,SUM(CNT) as CNT FROM ( SELECT NI.DLR_SHORT_NAME AS NET_NAME, ");
                parser.Sql(" TO_CHAR(D.FIRST_GATHERING_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "') AS SYEAR, ");
                parser.Sql(" COUNT(1) AS CNT");
                parser.Sql(@"
                          FROM T_VE_BU_SALE_ORDER M
                         INNER JOIN T_VE_BU_SALE_ORDER_D D
                            ON M.SALE_ORDER_ID = D.SALE_ORDER_ID
                         INNER JOIN T_MDM_ORG_DLR NI
                            ON NI.DLR_ID = D.SALE_DLR_ID
                         WHERE M.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1'
                           AND M.SALE_TYPE_ID IN ('1', '2', '5', '6')
                           AND NVL(D.ABNORMAL_STATE, 'XX') <> '10'
                           AND D.FIRST_GATHERING_DATE IS NOT NULL ");
                if (dicData.ContainsKey("DLR_ID_LIST"))
                {
                    parser.Sql(" AND D.SALE_DLR_ID IN (" + SqlInList(dicData["DLR_ID_LIST"].ToString()) + ") ");
                }
                if (dicData.ContainsKey("BEGIN_DATE") && dicData.ContainsKey("END_DATE"))
                {
                    parser.Sql(" AND D.FIRST_GATHERING_DATE >= TO_DATE('" + SqlText(dicData["BEGIN_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                    parser.Sql(" AND D.FIRST_GATHERING_DATE <= TO_DATE('" + SqlText(dicData["END_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                }
                parser.Sql("  GROUP BY TO_CHAR(D.FIRST_GATHERING_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "'), NI.DLR_SHORT_NAME ");
                parser.Sql(" UNION ALL SELECT NI.DLR_SHORT_NAME AS NET_NAME,");
                parser.Sql(" TO_CHAR(T.AUDIT_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "') AS SYEAR, ");
                parser.Sql(" -COUNT(1) AS CNT");
                // A return counts only when its ordering dealer equals the sale dealer of the
                // detail it points at, and it is credited to that dealer.
                parser.Sql(" " + @"
                                      FROM T_VE_BU_SALE_RETURN_ORDER T
                                     INNER JOIN T_VE_BU_SALE_ORDER_D D1
                                        ON T.SALE_ORDER_D_ID = D1.SALE_ORDER_D_ID
                                     INNER JOIN T_MDM_ORG_DLR NI
                                        ON NI.DLR_ID = T.ORDER_DLR_ID
                                     WHERE T.IS_ENABLE = '1'
                                       AND D1.IS_ENABLE = '1'
                                       AND NI.IS_ENABLE = '1'
                                       AND T.ORDER_DLR_ID = D1.SALE_DLR_ID
                                       AND T.RETURN_STATE IN ('3', '5', '7') ");
                if (dicData.ContainsKey("DLR_ID_LIST"))
                {
                    parser.Sql(" AND T.ORDER_DLR_ID IN (" + SqlInList(dicData["DLR_ID_LIST"].ToString()) + ") ");
                }
                if (dicData.ContainsKey("BEGIN_DATE") && dicData.ContainsKey("END_DATE"))
                {
                    parser.Sql(" AND T.AUDIT_DATE >= TO_DATE('" + SqlText(dicData["BEGIN_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                    parser.Sql(" AND T.AUDIT_DATE <= TO_DATE('" + SqlText(dicData["END_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                }
                parser.Sql("  GROUP BY NI.DLR_SHORT_NAME, TO_CHAR(T.AUDIT_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "')) AA ");
                parser.Sql("GROUP BY AA.NET_NAME,AA.SYEAR\r\n                  ORDER BY AA.SYEAR,AA.NET_NAME");
                return parser.Query(dicData, null);
            }
            else if (dicData["TYPE"] == "4")//终端交车量
            {
                // The inner query reduces delivery report rows of feature type 1 or 2 to one row
                // per order code and VIN, so a vehicle with several delivery rows counts once. It
                // keeps the earliest delivery date and credits the second-level dealer when set,
                // else the report's dealer. The date range applies outside, to that earliest date,
                // with an exclusive end.
                parser.Sql(" SELECT A.DLR_SHORT_NAME AS NET_NAME, TO_CHAR(T.DELIVERY_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "') AS SYEAR,COUNT(1) AS CNT ");
                parser.Sql(@" FROM (SELECT R.ORDER_CODE,R.VIN, NVL(B.SEC_DLR_ID,R.DLR_ID) AS DLR_ID,MIN(R.DELIVERY_DATE) AS DELIVERY_DATE,1 AS DELIVERY_QTY  
                                     FROM V_VE_BU_DELIVER_FEAT_REPORT R,T_VE_BU_SALE_ORDER B WHERE  R.ORDER_CODE=B.SALE_ORDER_CODE AND R.FEAT_TYPE IN (1,2)  ");
                if (dicData.ContainsKey("DLR_ID_LIST"))
                {
                    // The list filter accepts a vehicle if either candidate dealer is listed. The
                    // outer join uses the NVL result, so the vehicle is still credited to its
                    // second-level dealer when only the other dealer was listed.
                    parser.Sql(" AND (B.SEC_DLR_ID IN (" + SqlInList(dicData["DLR_ID_LIST"].ToString()) + ") ");
                    parser.Sql(" OR  R.DLR_ID IN (" + SqlInList(dicData["DLR_ID_LIST"].ToString()) + ")) ");
                }
                parser.Sql(" AND B.SALE_TYPE_ID IN ('1','2','5','6')");
                parser.Sql(@" GROUP BY R.ORDER_CODE,R.VIN,B.SEC_DLR_ID,R.DLR_ID 
                            ) T, T_MDM_ORG_DLR A
                        WHERE T.DLR_ID = A.DLR_ID 
                          AND A.IS_ENABLE = '1' ");
                if (dicData.ContainsKey("BEGIN_DATE") && dicData.ContainsKey("END_DATE"))
                {
                    parser.Sql(" AND T.DELIVERY_DATE >= TO_DATE('" + SqlText(dicData["BEGIN_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                    parser.Sql(" AND T.DELIVERY_DATE < TO_DATE('" + SqlText(dicData["END_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                }
                parser.Sql("  GROUP BY A.DLR_SHORT_NAME, TO_CHAR(T.DELIVERY_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "') ");
                parser.Sql("  ORDER BY A.DLR_SHORT_NAME, TO_CHAR(T.DELIVERY_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "') ");
                return parser.Query(dicData, null);
            }
            else if (dicData["TYPE"] == "5")//特殊交车量
            {
                // Counts delivery report rows of feature type 4 directly, without the per-vehicle
                // collapse used in types 4 and 6.
                parser.Sql(" SELECT A.DLR_SHORT_NAME AS NET_NAME,  ");
                parser.Sql(" TO_CHAR(R.DELIVERY_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "') AS SYEAR,  ");
                parser.Sql(" COUNT(1) AS CNT");
                parser.Sql(@"
                        FROM V_VE_BU_DELIVER_FEAT_REPORT R, 
                                T_MDM_ORG_DLR A
                        WHERE R.DLR_ID = A.DLR_ID
                        AND R.FEAT_TYPE = '4'
                        AND A.IS_ENABLE = '1' ");
                if (dicData.ContainsKey("DLR_ID_LIST"))
                {
                    parser.Sql(" AND R.DLR_ID IN (" + SqlInList(dicData["DLR_ID_LIST"].ToString()) + ") ");
                }
                if (dicData.ContainsKey("BEGIN_DATE") && dicData.ContainsKey("END_DATE"))
                {
                    parser.Sql(" AND R.DELIVERY_DATE >= TO_DATE('" + SqlText(dicData["BEGIN_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                    parser.Sql(" AND R.DELIVERY_DATE <= TO_DATE('" + SqlText(dicData["END_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                }
                parser.Sql("  GROUP BY A.DLR_SHORT_NAME, TO_CHAR(R.DELIVERY_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "') ");
                parser.Sql("  ORDER BY A.DLR_SHORT_NAME, TO_CHAR(R.DELIVERY_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "') ");
                return parser.Query(dicData, null);
            }
            else if (dicData["TYPE"] == "6")//交车提报数
            {
                // Takes type 4's per-vehicle count, using the order's own dealer as fallback
                // instead of the report's. It then subtracts a count of feature-type-4 rows, and
                // the outer SUM nets the two per dealer and period.
                parser.Sql(" SELECT M.NET_NAME,M.SYEAR,SUM(CNT) AS CNT FROM ( ");
                parser.Sql(" SELECT A.DLR_SHORT_NAME AS NET_NAME, TO_CHAR(T.DELIVERY_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString().Trim()) + "') AS SYEAR,COUNT(1) AS CNT ");
                parser.Sql(@" FROM (
                                  SELECT R.ORDER_CODE,R.VIN,NVL(B.SEC_DLR_ID,B.DLR_ID) AS DLR_ID,MIN(R.DELIVERY_DATE) AS DELIVERY_DATE,1 AS DELIVERY_QTY  
                                  FROM V_VE_BU_DELIVER_FEAT_REPORT R,T_VE_BU_SALE_ORDER B WHERE R.ORDER_CODE=B.SALE_ORDER_CODE AND R.FEAT_TYPE IN (1,2)  ");

                if (dicData.ContainsKey("DLR_ID_LIST"))
                {
                    parser.Sql(" AND (B.SEC_DLR_ID IN (" + SqlInList(dicData["DLR_ID_LIST"].ToString()) + ") ");
                    parser.Sql(" OR  B.DLR_ID IN (" + SqlInList(dicData["DLR_ID_LIST"].ToString()) + ")) ");
                }
                parser.Sql("AND B.SALE_TYPE_ID IN ('1','2','5','6')");
                if (dicData.ContainsKey("BEGIN_DATE") && dicData.ContainsKey("END_DATE"))
                {
                    // The date range is applied twice here: inside on each raw delivery row and
                    // again outside on the earliest date, both inclusive.
                    parser.Sql(" AND R.DELIVERY_DATE >= TO_DATE('" + SqlText(dicData["BEGIN_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                    parser.Sql(" AND R.DELIVERY_DATE <= TO_DATE('" + SqlText(dicData["END_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                }
                parser.Sql(" GROUP BY R.ORDER_CODE,R.VIN,B.SEC_DLR_ID,B.DLR_ID\r\n                            ) T, T_MDM_ORG_DLR A\r\n                        WHERE T.DLR_ID = A.DLR_ID \r\n                          AND A.IS_ENABLE = '1' ");

                if (dicData.ContainsKey("BEGIN_DATE") && dicData.ContainsKey("END_DATE"))
                {
                    parser.Sql(" AND T.DELIVERY_DATE >= TO_DATE('" + SqlText(dicData["BEGIN_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                    parser.Sql(" AND T.DELIVERY_DATE <= TO_DATE('" + SqlText(dicData["END_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                }

                parser.Sql("  GROUP BY A.DLR_SHORT_NAME, TO_CHAR(T.DELIVERY_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "') ");
                // UNION drops exact duplicate rows across the branches. Each branch is grouped by
                // dealer and period, and positive and negative counts never coincide, so both rows
                // for a pair survive.
                parser.Sql("  UNION \r\n                                 SELECT A.DLR_SHORT_NAME AS NET_NAME,  ");
                parser.Sql(" TO_CHAR(R.DELIVERY_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "') AS SYEAR,  ");
                parser.Sql(" - COUNT(1) AS CNT");
                // The subtracted rows join dealers by either the second-level or the order's
                // dealer. When both are set and differ, one special delivery row is subtracted
                // under each of the two names.
                parser.Sql(@"
                              FROM V_VE_BU_DELIVER_FEAT_REPORT R, T_VE_BU_SALE_ORDER B,
                                   T_MDM_ORG_DLR A
                             WHERE R.ORDER_CODE=B.SALE_ORDER_CODE AND  (B.SEC_DLR_ID = A.DLR_ID
                                OR B.DLR_ID=A.DLR_ID)
                              AND R.FEAT_TYPE = '4'
                              AND A.IS_ENABLE = '1' ");
                if (dicData.ContainsKey("DLR_ID_LIST"))
                {
                    parser.Sql(" AND R.DLR_ID IN (" + SqlInList(dicData["DLR_ID_LIST"].ToString()) + ") ");
                }
                if (dicData.ContainsKey("BEGIN_DATE") && dicData.ContainsKey("END_DATE"))
                {
                    parser.Sql(" AND R.DELIVERY_DATE >= TO_DATE('" + SqlText(dicData["BEGIN_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                    parser.Sql(" AND R.DELIVERY_DATE <= TO_DATE('" + SqlText(dicData["END_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                }
                parser.Sql("  GROUP BY A.DLR_SHORT_NAME, TO_CHAR(R.DELIVERY_DATE, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "') ");
                parser.Sql(" ) M\r\n                           GROUP BY M.NET_NAME, M.SYEAR\r\n                           ORDER BY M.NET_NAME, M.SYEAR ");
                return parser.Query(dicData, null);
            }
            else//战败及提车
            {
                // Any other TYPE counts come orders that have a leave date and a customer source
                // among 9, 2, 10, 11, 3, grouped by come time.
                parser.Sql(" SELECT NI.DLR_SHORT_NAME AS NET_NAME, ");
                parser.Sql(" TO_CHAR(T.COME_TIME, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "') AS SYEAR, ");
                parser.Sql(" COUNT(1) AS CNT");
                parser.Sql(@"
                              FROM T_MDM_BU_COME_ORDER T
                             INNER JOIN T_MDM_ORG_DLR NI
                                ON NI.DLR_ID = T.DLR_ID
                             WHERE T.IS_ENABLE = '1'
                               AND NI.IS_ENABLE = '1'
                               AND T.LEAVE_DATE IS NOT NULL
                               AND T.CUST_SOURCE IN ('9', '2', '10', '11', '3') ");
                if (dicData.ContainsKey("DLR_ID_LIST"))
                {
                    parser.Sql(" AND T.DLR_ID IN (" + SqlInList(dicData["DLR_ID_LIST"].ToString()) + ") ");
                }
                if (dicData.ContainsKey("BEGIN_DATE") && dicData.ContainsKey("END_DATE"))
                {
                    parser.Sql(" AND T.COME_TIME >= TO_DATE('" + SqlText(dicData["BEGIN_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                    parser.Sql(" AND T.COME_TIME <= TO_DATE('" + SqlText(dicData["END_DATE"].ToString().Trim()) + "', 'yyyy-MM-dd') ");
                }
                parser.Sql("  GROUP BY NI.DLR_SHORT_NAME, TO_CHAR(T.COME_TIME, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "') ");
                parser.Sql("  ORDER BY NI.DLR_SHORT_NAME, TO_CHAR(T.COME_TIME, '" + SqlText(dicData["REPORT_TYPE"].ToString()) + "') ");
                return parser.Query(dicData, null);
            }
        }

        /// <summary>
        /// Builds the displayed table from DLR_NAME_LIST, not from the query result. Listed dealers
        /// with no rows still appear with blank cells, and result rows for unlisted names are
        /// dropped. Each cell takes CNT from the first result row whose NET_NAME and SYEAR match
        /// the trimmed name and period; unmatched cells stay DBNull.
        /// </summary>
        public DataTable QueryNetAchievementAnalyse(IDictionary<string, string> dicData)
        {
            DataTable dtSqlQuery = QueryNetAchievementAnalyseByType(dicData);
            DataTable dt = new DataTable();

            string[] arrDlrList = dicData["DLR_NAME_LIST"].ToString().Trim().Split(new char[] { ',' });
            int i;
            DataRow row;
            int m;
            string datetime;
            DataRow[] dataRow;
            // With mask MM the SQL groups by month number alone, so counts for the same month in
            // different years of the range land in one column. The table has 13 columns: dealer
            // name, then 1月 to 12月.
            if (dicData["REPORT_TYPE"].ToString().Trim() == "MM")
            {
                dt.Columns.Add("二级网点");
                for (i = 1; i <= 12; i++)
                {
                    dt.Columns.Add(i + "月");
                }
                for (i = 0; i < arrDlrList.Length; i++)
                {
                    row = dt.NewRow();
                    row[0] = arrDlrList[i];
                    for (m = 1; m < dt.Columns.Count; m++)
                    {

                        // Column m holds month m, padded to two digits to match the MM output; for
                        // example, column 3 looks up SYEAR '03'.
                        datetime = m.ToString().PadLeft(2, '0');
                        dataRow = dtSqlQuery.Select(" NET_NAME = '" + SqlText(arrDlrList[i].Trim()) + "' AND SYEAR ='" + SqlText(datetime.Trim()) + "' ");
                        if (dataRow != null && dataRow.Length > 0)
                        {
                            row[m] = dataRow[0]["CNT"].ToString().Trim();
                        }
                    }
                    dt.Rows.Add(row);
                }
            }
            else
            {
                dt.Columns.Add("二级网点");
                // Any other mask is treated as yearly, with columns from the BEGIN_DATE year to
                // one less than the END_DATE year, read from the first four characters. For
                // example, begin year Y and end year Y+3 give columns Y, Y+1, Y+2. Both date keys
                // are required here, and an end year not after the begin year leaves only the name
                // column.
                int beginDate = Convert.ToInt32(dicData["BEGIN_DATE"].ToString().Trim().Substring(0, 4));
                int endDate = Convert.ToInt32(dicData["END_DATE"].ToString().Trim().Substring(0, 4)) - 1;
                for (i = beginDate; i <= endDate; i++)
                {
                    dt.Columns.Add(i.ToString());
                }
                for (i = 0; i < arrDlrList.Length; i++)
                {
                    row = dt.NewRow();
                    row[0] = arrDlrList[i].Trim().ToString();
                    for (m = 1; m < dt.Columns.Count; m++)
                    {
                        // Column m maps back to year beginDate + m - 1, the text a four-digit year
                        // mask would put in SYEAR.
                        datetime = (beginDate + (m - 1)).ToString();//从时间
                        dataRow = dtSqlQuery.Select("NET_NAME='" + SqlText(arrDlrList[i].Trim()) + "'" + "AND SYEAR='" + SqlText(datetime.Trim()) + "'");
                        if (dataRow != null && dataRow.Length > 0)
                        {
                            row[m] = dataRow[0]["CNT"].ToString().Trim();
                        }
                    }
                    dt.Rows.Add(row);
                }
            }
            return dt;
        }
    }
}
