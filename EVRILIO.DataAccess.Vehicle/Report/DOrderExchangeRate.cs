/*
 * Builds and runs one SQL report that gives, for each enabled car series, counts of sales-order
 * lines carried over from before a cutoff date and placed from that date on. The counts are split
 * into delivered, returned or cancelled, and still open, plus a delivery conversion ratio.
 * QueryOrderExchangeRate assembles the statement piece by piece on one SqlQueryParser: a distinct
 * car-series base set, then six grouped count subqueries left-joined to it. Each piece is narrowed
 * by dealer list, brand code and the ORDER_DATE cutoff read from the same dictionary, which is
 * finally passed to Query.
 */
namespace EVRILIO.DataAccess.Vehicle.Report
{
    using EVRILIO.Tools;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;

    /// <summary>
    /// Holds no fields; each query call builds its own parser.
    /// </summary>
    public class DOrderExchangeRate
    {
        /// <summary>
        /// Reads the optional keys DLR_ID_LIST (comma-separated dealer IDs), CAR_BRAND_CODE and
        /// ORDER_DATE; a missing or blank key drops that filter from every part of the statement.
        /// Returns one row per car series with the five counts and HAND_OVER_EXCHANGE_RATE. The
        /// dictionary itself must not be null, since ContainsKey is called on it.
        /// </summary>
        public DataTable QueryOrderExchangeRate(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // The select list folds six per-series counts into five totals and a ratio:
            // carried-over is H1+H2+H3, current is H4+H5+H6, delivered H1+H4, returned or
            // cancelled H2+H5, open H3+H6. The ratio is delivered over the sum of all six,
            // truncated rather than rounded to two decimals, and 0 when that sum is 0 so no
            // division by zero occurs. Example: H1=1, H4=1, H3=1 and the rest missing (NVL gives
            // 0) yields 2/3 = 0.666…, reported as 0.66.
            parser.Sql("SELECT H.CAR_SERIES_CN,   /*车系中文名*/\r\n                               (NVL(H1.ORDERNUM,0) + NVL(H2.ORDERNUM,0) + NVL(H3.ORDERNUM,0)) AS LEAVE_OVER_NUM,  /*上月遗留订单*/\r\n                               (NVL(H4.ORDERNUM,0) + NVL(H5.ORDERNUM,0) + NVL(H6.ORDERNUM,0)) AS TOTAL_ORDER_NUM,  /*本月订单*/\r\n                               (NVL(H1.ORDERNUM,0) + NVL(H4.ORDERNUM,0)) AS TOTAL_INVOICE_NUM,   /*本月开票*/\r\n                               (NVL(H2.ORDERNUM,0) + NVL(H5.ORDERNUM,0)) AS RETRUN_ORDER_NUM,   /*本月累计退订*/\r\n                               (NVL(H3.ORDERNUM,0) + NVL(H6.ORDERNUM,0)) AS REMAIN_ORDER_NUM,   /*余留订单*/\r\n                               CASE WHEN (NVL(H1.ORDERNUM,0) + NVL(H2.ORDERNUM,0) + NVL(H3.ORDERNUM,0) + NVL(H4.ORDERNUM,0) + NVL(H5.ORDERNUM,0) + NVL(H6.ORDERNUM,0))>0 THEN\r\n                                  TRUNC((NVL(H1.ORDERNUM,0) + NVL(H4.ORDERNUM,0))/(NVL(H1.ORDERNUM,0) + NVL(H2.ORDERNUM,0) + NVL(H3.ORDERNUM,0) + NVL(H4.ORDERNUM,0) + NVL(H5.ORDERNUM,0) + NVL(H6.ORDERNUM,0)),2) \r\n                               ELSE 0\r\n                               END AS HAND_OVER_EXCHANGE_RATE  /*转化率*/\r\n                          FROM (SELECT DISTINCT B.CAR_SERIES_ID, B.CAR_SERIES_CN\r\n                                  FROM T_VE_DB_VE_ORG_CAR_CONFIG A,\r\n                                       V_VE_BASE_CARTYPECONFIG   B \r\n                                 WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID \r\n                                       AND A.IS_ENABLE = '1'\r\n                        ");
            // Dealer IDs are spliced into the text through BuildInList, unlike brand and date,
            // which go in as placeholders. A present key must map to a non-null string, because
            // ToString on a null value throws. The same test is repeated before all seven sets, so
            // they share one dealer filter.
            if (dicParam.ContainsKey("DLR_ID_LIST") && (dicParam["DLR_ID_LIST"].ToString().Trim() != ""))
            {
                parser.Sql(" AND A.DLR_ID IN (" + BuildInList(dicParam["DLR_ID_LIST"].ToString().Trim()) + ") ");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && (dicParam["CAR_BRAND_CODE"].ToString().Trim() != ""))
            {
                // Added only for a non-blank brand; the fragment carries the @CAR_BRAND_CODE
                // placeholder, tagged with its key and a Varchar2 type, instead of embedding the
                // value.
                parser.Sql("CAR_BRAND_CODE", "               AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Varchar2);
            }
            // Closes the base set H only after its optional filters, so they land inside its
            // WHERE. DISTINCT gives one row per series however many configs or dealers match, and
            // the LEFT JOINs below keep series with no orders, whose counts NVL turns into 0.
            parser.Sql(") H");
            // H1 and H4 count joined order-line rows in pre-delivery or delivered state with a
            // normal abnormal type and an enabled delivery order; they differ only in their
            // ORDER_DATE conditions.
            parser.Sql("  \r\n                          LEFT JOIN (SELECT A.CAR_SERIES_ID,\r\n                                       COUNT(1) AS ORDERNUM\r\n                                  FROM T_VE_BU_SALE_ORDER         M,\r\n                                       T_VE_BU_SALE_ORDER_D       D,\r\n                                       V_VE_PRODUCE               A,\r\n                                       T_VE_BU_DELIVERY_ORDER     B \r\n                                 WHERE M.SALE_ORDER_ID = D.SALE_ORDER_ID\r\n                                   AND D.CAR_CONFIG_ID = A.CAR_CONFIG_ID\r\n                                   AND D.CAR_COLOR_ID = A.CAR_COLOR_ID\r\n                                   AND D.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID\r\n                                   AND M.DLR_ID = A.DLR_ID       /*必须关联专营店ID，因为不同专营店授权可以出现多条记录*/\r\n                                   AND D.SALE_ORDER_D_ID = B.SALE_ORDER_D_ID\r\n                                   AND M.IS_ENABLE = '1'\r\n                                   AND D.IS_ENABLE = '1'\r\n                                   AND B.IS_ENABLE = '1'\r\n                                   AND M.SALE_TYPE_ID IN (1, 2, 5, 6) /*值列表VE0026 一般销售订单，二级网点，本店大客户（异店交车），本店大客户（本店交车）*/\r\n                                   AND D.SALE_ORDER_STATE IN ('04', '05') /*值列表VE0020 预交车、已交车*/\r\n                                   AND NVL(D.ABNORMAL_TYPE, '0') = '0'  /*异常类型  值列表VE0021  正常*/\r\n                        ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && (dicParam["DLR_ID_LIST"].ToString().Trim() != ""))
            {
                parser.Sql(" AND M.DLR_ID IN (" + BuildInList(dicParam["DLR_ID_LIST"].ToString().Trim()) + ") ");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && (dicParam["CAR_BRAND_CODE"].ToString().Trim() != ""))
            {
                parser.Sql("CAR_BRAND_CODE", "           AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Varchar2);
            }
            // When ORDER_DATE is missing or blank, no date bound is added in any subquery, so each
            // carried-over subquery and its current-period counterpart apply the same filters.
            if (dicParam.ContainsKey("ORDER_DATE") && (dicParam["ORDER_DATE"].ToString().Trim() != ""))
            {
                // Carried-over deliveries: order placed before the cutoff but delivered on or
                // after it. TO_DATE yields midnight of the given year-month-day text, so orders
                // dated on the cutoff day fall into the current-period subqueries.
                parser.Sql("ORDER_DATE", " AND M.SALE_ORDER_DATE < TO_DATE(@ORDER_DATE, 'yyyy-MM-dd')  ", DbDataType.Varchar2);
                parser.Sql("ORDER_DATE", " AND B.DELIVERY_DATE >= TO_DATE(@ORDER_DATE, 'yyyy-MM-dd')  ", DbDataType.Varchar2);
            }
            // H2 and H5 count lines with an enabled return order in one of the listed return
            // states and abnormal type 1 or 2; NVL maps a missing type to '0', which excludes the
            // line.
            parser.Sql("         GROUP BY A.CAR_SERIES_ID) H1 ON H.CAR_SERIES_ID = H1.CAR_SERIES_ID/*上月遗留且本月交车订单数*/\r\n                                   \r\n                          LEFT JOIN ( SELECT A.CAR_SERIES_ID,\r\n                                             COUNT(1) AS ORDERNUM\r\n                                        FROM T_VE_BU_SALE_ORDER         M,\r\n                                             T_VE_BU_SALE_ORDER_D       D,\r\n                                             V_VE_PRODUCE               A,\r\n                                             T_VE_BU_SALE_RETURN_ORDER  B \r\n                                       WHERE M.SALE_ORDER_ID = D.SALE_ORDER_ID\r\n                                         AND D.CAR_CONFIG_ID = A.CAR_CONFIG_ID\r\n                                         AND D.CAR_COLOR_ID = A.CAR_COLOR_ID\r\n                                         AND D.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID\r\n                                         AND M.DLR_ID = A.DLR_ID       /*必须关联专营店ID，因为不同专营店授权可以出现多条记录*/\r\n                                         AND D.SALE_ORDER_D_ID = B.SALE_ORDER_D_ID\r\n                                         AND M.IS_ENABLE = '1'\r\n                                         AND D.IS_ENABLE = '1'\r\n                                         AND B.IS_ENABLE = '1'\r\n                                         AND M.SALE_TYPE_ID IN ('1', '2', '5', '6') /*销售类型 值列表VE0026 一般销售订单，二级网点，本店大客户（异店交车），本店大客户（本店交车）*/\r\n                                         AND B.RETURN_STATE IN ('1','3','5','7') /*销退状态 值列表VE0033 已作废(未收款)、已确认(业务审核)、已入库、已退款*/\r\n                                         AND NVL(D.ABNORMAL_TYPE, '0') IN ('1','2')  /*异常类型  值列表VE0021  退定、销退*/\r\n                        ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && (dicParam["DLR_ID_LIST"].ToString().Trim() != ""))
            {
                parser.Sql(" AND M.DLR_ID IN (" + BuildInList(dicParam["DLR_ID_LIST"].ToString().Trim()) + ") ");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && (dicParam["CAR_BRAND_CODE"].ToString().Trim() != ""))
            {
                parser.Sql("CAR_BRAND_CODE", "           AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Varchar2);
            }
            if (dicParam.ContainsKey("ORDER_DATE") && (dicParam["ORDER_DATE"].ToString().Trim() != ""))
            {
                parser.Sql("ORDER_DATE", " AND M.SALE_ORDER_DATE < TO_DATE(@ORDER_DATE, 'yyyy-MM-dd')  ", DbDataType.Varchar2);
                // Carried-over returns are bounded by the return's AUDIT_DATE, not by any delivery
                // date.
                parser.Sql("ORDER_DATE", " AND B.AUDIT_DATE >= TO_DATE(@ORDER_DATE, 'yyyy-MM-dd')  ", DbDataType.Varchar2);
            }
            // H3 and H6 count still-open lines in states 01 to 03 with a normal type; no event
            // table is joined, so only the order date can split them.
            parser.Sql("               GROUP BY A.CAR_SERIES_ID) H2 ON H.CAR_SERIES_ID = H2.CAR_SERIES_ID/*上月遗留且本月销退退订订单数*/\r\n                                        \r\n                          LEFT JOIN ( SELECT A.CAR_SERIES_ID,\r\n                                             COUNT(1) AS ORDERNUM\r\n                                        FROM T_VE_BU_SALE_ORDER         M,\r\n                                             T_VE_BU_SALE_ORDER_D       D,\r\n                                             V_VE_PRODUCE               A \r\n                                       WHERE M.SALE_ORDER_ID = D.SALE_ORDER_ID\r\n                                         AND D.CAR_CONFIG_ID = A.CAR_CONFIG_ID\r\n                                         AND D.CAR_COLOR_ID = A.CAR_COLOR_ID\r\n                                         AND D.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID\r\n                                         AND M.DLR_ID = A.DLR_ID       /*必须关联专营店ID，因为不同专营店授权可以出现多条记录*/\r\n                                         AND M.IS_ENABLE = '1'\r\n                                         AND D.IS_ENABLE = '1'\r\n                                         AND M.SALE_TYPE_ID IN (1, 2, 5, 6) /*值列表VE0026 一般销售订单，二级网点，本店大客户（异店交车），本店大客户（本店交车）*/\r\n                                         AND D.SALE_ORDER_STATE IN ('01', '02', '03') /*值列表VE0020 已做订单、已做合同、车辆已出库*/\r\n                                         AND NVL(D.ABNORMAL_TYPE, '0') = '0' /*异常类型  值列表VE0021  正常*/\r\n                        ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && (dicParam["DLR_ID_LIST"].ToString().Trim() != ""))
            {
                parser.Sql(" AND M.DLR_ID IN (" + BuildInList(dicParam["DLR_ID_LIST"].ToString().Trim()) + ") ");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && (dicParam["CAR_BRAND_CODE"].ToString().Trim() != ""))
            {
                parser.Sql("CAR_BRAND_CODE", "           AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Varchar2);
            }
            if (dicParam.ContainsKey("ORDER_DATE") && (dicParam["ORDER_DATE"].ToString().Trim() != ""))
            {
                // Open lines placed before the cutoff, with no lower bound on their order date.
                parser.Sql("ORDER_DATE", " AND M.SALE_ORDER_DATE < TO_DATE(@ORDER_DATE, 'yyyy-MM-dd')  ", DbDataType.Varchar2);
            }
            parser.Sql("               GROUP BY A.CAR_SERIES_ID) H3 ON H.CAR_SERIES_ID = H3.CAR_SERIES_ID/*上月遗留订单本月有效未交车*/\r\n                                        \r\n                          LEFT JOIN ( SELECT A.CAR_SERIES_ID,\r\n                                             COUNT(1) AS ORDERNUM\r\n                                        FROM T_VE_BU_SALE_ORDER         M,\r\n                                             T_VE_BU_SALE_ORDER_D       D,\r\n                                             V_VE_PRODUCE               A,\r\n                                             T_VE_BU_DELIVERY_ORDER     B \r\n                                       WHERE M.SALE_ORDER_ID = D.SALE_ORDER_ID\r\n                                         AND D.CAR_CONFIG_ID = A.CAR_CONFIG_ID\r\n                                         AND D.CAR_COLOR_ID = A.CAR_COLOR_ID\r\n                                         AND D.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID\r\n                                         AND M.DLR_ID = A.DLR_ID       /*必须关联专营店ID，因为不同专营店授权可以出现多条记录*/\r\n                                         AND D.SALE_ORDER_D_ID = B.SALE_ORDER_D_ID\r\n                                         AND M.IS_ENABLE = '1'\r\n                                         AND D.IS_ENABLE = '1'\r\n                                         AND B.IS_ENABLE = '1'\r\n                                         AND M.SALE_TYPE_ID IN (1, 2, 5, 6) /*值列表VE0026 一般销售订单，二级网点，本店大客户（异店交车），本店大客户（本店交车）*/\r\n                                         AND D.SALE_ORDER_STATE IN ('04', '05') /*值列表VE0020 预交车、已交车*/\r\n                                         AND NVL(D.ABNORMAL_TYPE, '0') = '0'  /*异常类型  值列表VE0021  正常*/\r\n                        ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && (dicParam["DLR_ID_LIST"].ToString().Trim() != ""))
            {
                parser.Sql(" AND M.DLR_ID IN (" + BuildInList(dicParam["DLR_ID_LIST"].ToString().Trim()) + ") ");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && (dicParam["CAR_BRAND_CODE"].ToString().Trim() != ""))
            {
                parser.Sql("CAR_BRAND_CODE", "           AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Varchar2);
            }
            if (dicParam.ContainsKey("ORDER_DATE") && (dicParam["ORDER_DATE"].ToString().Trim() != ""))
            {
                // Current-period deliveries: both the order and the delivery are on or after the
                // cutoff.
                parser.Sql("ORDER_DATE", " AND M.SALE_ORDER_DATE >= TO_DATE(@ORDER_DATE, 'yyyy-MM-dd')  ", DbDataType.Varchar2);
                parser.Sql("ORDER_DATE", " AND B.DELIVERY_DATE >= TO_DATE(@ORDER_DATE, 'yyyy-MM-dd')  ", DbDataType.Varchar2);
            }
            parser.Sql("               GROUP BY A.CAR_SERIES_ID) H4 ON H.CAR_SERIES_ID = H4.CAR_SERIES_ID/*本月订单有效且交车*/\r\n                                        \r\n                          LEFT JOIN (SELECT A.CAR_SERIES_ID,\r\n                                             COUNT(1) AS ORDERNUM\r\n                                        FROM T_VE_BU_SALE_ORDER         M,\r\n                                             T_VE_BU_SALE_ORDER_D       D,\r\n                                             V_VE_PRODUCE               A,\r\n                                             T_VE_BU_SALE_RETURN_ORDER  B \r\n                                       WHERE M.SALE_ORDER_ID = D.SALE_ORDER_ID\r\n                                         AND D.CAR_CONFIG_ID = A.CAR_CONFIG_ID\r\n                                         AND D.CAR_COLOR_ID = A.CAR_COLOR_ID\r\n                                         AND D.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID\r\n                                         AND M.DLR_ID = A.DLR_ID       /*必须关联专营店ID，因为不同专营店授权可以出现多条记录*/\r\n                                         AND D.SALE_ORDER_D_ID = B.SALE_ORDER_D_ID\r\n                                         AND M.IS_ENABLE = '1'\r\n                                         AND D.IS_ENABLE = '1'\r\n                                         AND B.IS_ENABLE = '1'\r\n                                         AND M.SALE_TYPE_ID IN ('1', '2', '5', '6') /*销售类型 值列表VE0026 一般销售订单，二级网点，本店大客户（异店交车），本店大客户（本店交车）*/\r\n                                         AND B.RETURN_STATE IN ('1','3','5','7') /*销退状态 值列表VE0033 已作废(未收款)、已确认(业务审核)、已入库、已退款*/\r\n                                         AND NVL(D.ABNORMAL_TYPE, '0') IN ('1','2')  /*异常类型  值列表VE0021  退定、销退*/\r\n                        ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && (dicParam["DLR_ID_LIST"].ToString().Trim() != ""))
            {
                parser.Sql(" AND M.DLR_ID IN (" + BuildInList(dicParam["DLR_ID_LIST"].ToString().Trim()) + ") ");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && (dicParam["CAR_BRAND_CODE"].ToString().Trim() != ""))
            {
                parser.Sql("CAR_BRAND_CODE", "           AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Varchar2);
            }
            if (dicParam.ContainsKey("ORDER_DATE") && (dicParam["ORDER_DATE"].ToString().Trim() != ""))
            {
                // Current-period returns: order placed and return audited on or after the cutoff.
                parser.Sql("ORDER_DATE", " AND M.SALE_ORDER_DATE >= TO_DATE(@ORDER_DATE, 'yyyy-MM-dd')  ", DbDataType.Varchar2);
                parser.Sql("ORDER_DATE", " AND B.AUDIT_DATE >= TO_DATE(@ORDER_DATE, 'yyyy-MM-dd')  ", DbDataType.Varchar2);
            }
            parser.Sql("          GROUP BY A.CAR_SERIES_ID) H5 ON H.CAR_SERIES_ID = H5.CAR_SERIES_ID/*本月订单销退退订*/\r\n                                        \r\n                          LEFT JOIN (SELECT A.CAR_SERIES_ID,\r\n                                             COUNT(1) AS ORDERNUM\r\n                                        FROM T_VE_BU_SALE_ORDER         M,\r\n                                             T_VE_BU_SALE_ORDER_D       D,\r\n                                             V_VE_PRODUCE               A \r\n                                       WHERE M.SALE_ORDER_ID = D.SALE_ORDER_ID\r\n                                         AND D.CAR_CONFIG_ID = A.CAR_CONFIG_ID\r\n                                         AND D.CAR_COLOR_ID = A.CAR_COLOR_ID\r\n                                         AND D.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID\r\n                                         AND M.DLR_ID = A.DLR_ID       /*必须关联专营店ID，因为不同专营店授权可以出现多条记录*/\r\n                                         AND M.IS_ENABLE = '1'\r\n                                         AND D.IS_ENABLE = '1'\r\n                                         AND M.SALE_TYPE_ID IN (1, 2, 5, 6) /*值列表VE0026 一般销售订单，二级网点，本店大客户（异店交车），本店大客户（本店交车）*/\r\n                                         AND D.SALE_ORDER_STATE IN ('01', '02', '03') /*值列表VE0020 已做订单、已做合同、车辆已出库*/\r\n                                         AND NVL(D.ABNORMAL_TYPE, '0') = '0' /*异常类型  值列表VE0021  正常*/\r\n                        ");
            if (dicParam.ContainsKey("DLR_ID_LIST") && (dicParam["DLR_ID_LIST"].ToString().Trim() != ""))
            {
                parser.Sql(" AND M.DLR_ID IN (" + BuildInList(dicParam["DLR_ID_LIST"].ToString().Trim()) + ") ");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && (dicParam["CAR_BRAND_CODE"].ToString().Trim() != ""))
            {
                parser.Sql("CAR_BRAND_CODE", "           AND M.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Varchar2);
            }
            if (dicParam.ContainsKey("ORDER_DATE") && (dicParam["ORDER_DATE"].ToString().Trim() != ""))
            {
                // Open lines placed on or after the cutoff.
                parser.Sql("ORDER_DATE", " AND M.SALE_ORDER_DATE >= TO_DATE(@ORDER_DATE, 'yyyy-MM-dd')  ", DbDataType.Varchar2);
            }
            // Ends the last join; there is no ORDER BY, so the database decides the row order.
            parser.Sql("               GROUP BY A.CAR_SERIES_ID) H6 ON H.CAR_SERIES_ID = H6.CAR_SERIES_ID/*本月订单未交车*/");
            // Runs the finished text with the same dictionary whose keys chose the filters, and a
            // null transaction.
            return parser.Query(dicParam, (DbTransaction) null);
        }

        /// <summary>
        /// Turns a comma-separated ID string into a quoted SQL IN list. Example: the input 'A01',
        /// B02 ,,O'K splits into four parts; 'A01' loses its quotes and is requoted, B02 is quoted,
        /// the empty part is dropped and O'K gets its inner quote doubled, giving
        /// 'A01','B02','O''K'.
        /// </summary>
        private static string BuildInList(string idList)
        {
            List<string> items = new List<string>();
            foreach (string part in idList.Split(','))
            {
                string item = part.Trim();
                // Strips one pair of surrounding quotes so pre-quoted input is not quoted twice; a
                // lone quote character of length 1 is left as it is.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                // Blank parts, such as those from doubled or trailing commas, are skipped.
                if (item != "")
                {
                    // Doubling embedded quotes keeps each ID inside its own string literal.
                    items.Add("'" + item.Replace("'", "''") + "'");
                }
            }
            // If every part was blank, the result is an empty string.
            return string.Join(",", items.ToArray());
        }
    }
}
