/*
 * Builds the unprocessed-order report. It selects sale order lines in states 01, 02 or 03 at
 * dealers of org type 1 or 3 and joins them with dealer, car configuration and customer data. The
 * result is then left-joined to dealer region data and sorted by region and creation time.
 * QueryUnheadOrder returns a paged result for display, and ExportUnheadOrder returns the full set
 * as a DataTable with a fixed column list. Both assemble the same inner query, add optional brand,
 * dealer and date filters inside it, and close it before the region join.
 */
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Holds no state; each call builds its own SqlQueryParser, so calls share no query text.
    /// </summary>
    public class DUnhandOrderDetial
    {
        /// <summary>
        /// 查询当前未处理订单数
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryUnheadOrder(IDictionary<string, string> dicParam)
        {
            var queryParser = new SqlQueryParser();
            // Gives one row per order detail line in B, so an order with several lines appears
            // several times. REMARK is a blank column for the report. ADDR takes the customer's
            // newest address: the inline view orders addresses by CREATED_DATE descending, and
            // ROWNUM = 1 keeps the first match.
            queryParser.Sql(@"SELECT AA.*,
                               BB.AREA_NAME,
                               BB.BIG_AREA_NAME,
                               BB.SMALL_AREA_NAME,
                               BB.PROVINCE_NAME,
                               BB.CITY_NAME
                          FROM (SELECT C.DLR_SHORT_NAME,
                                       D.CAR_BRAND_CN,
                                       F_DB_GETLOOKVALUE('VE0026',A.SALE_TYPE_ID, '') AS ORDTYPE,
                                       A.SALE_ORDER_CODE,
                                       D.SMALL_CAR_TYPE_CODE,
                                       D.CAR_CONFIG_CODE,
                                       C.DLR_ID,
                                       D.CAR_COLOR_NAMECODE,
                                       E.DLR_CUST_NO,
                                       E.CUST_NAME,
                                       E.PHONE,
                                       '' AS REMARK,
                                       (SELECT T2.ADDR
                                          FROM (SELECT T1.ADDR, T1.DLR_CUST_NO
                                                  FROM T_MDM_DLR_CUST_ADDR T1
                                                 ORDER BY T1.CREATED_DATE DESC) T2
                                         WHERE T2.DLR_CUST_NO = E.DLR_CUST_NO
                                           AND ROWNUM = 1) AS ADDR,
                                       C.CITY_ID,
                                       A.CREATED_DATE,
                                       TO_CHAR(A.SALE_ORDER_DATE,'YYYY-MM-DD') AS SALE_ORDER_DATE
                                  FROM T_VE_BU_SALE_ORDER           A,
                                       T_VE_BU_SALE_ORDER_D         B,
                                       T_MDM_ORG_DLR                C,
                                       V_VE_BASE_CARTYPECONFIGCOLOR D,
                                       T_MDM_DLR_CUST_INFO          E
                                 WHERE A.SALE_ORDER_ID = B.SALE_ORDER_ID
                                   AND A.DLR_ID = C.DLR_ID
                                   AND B.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                   AND B.CAR_COLOR_ID = D.CAR_COLOR_ID
                                   AND B.CAR_INCOLOR_ID = D.CAR_INCOLOR_ID
                                   AND B.CAR_CUST_ID = E.DLR_CUST_NO
                                   AND B.SALE_ORDER_STATE IN ('01', '02', '03') AND C.ORG_TYPE IN ('1','3')
                        ");
            // Each filter trims its value and writes it back into the caller's dictionary, so the
            // bound parameter is trimmed; a blank or whitespace-only value adds no condition.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                dicParam["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].Trim();
                queryParser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            }
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString().Trim() != "")
            {
                // The dealer list is stripped of spaces and quotes; the comma-wrapped INSTR test
                // then matches whole ids only, so ",D1,D22," contains ",D22," but not ",D2,".
                dicParam["DLR_ID"] = ToIdList(dicParam["DLR_ID"]);
                queryParser.Sql("DLR_ID", " AND INSTR(',' || @DLR_ID || ',', ',' || A.DLR_ID || ',') > 0");
            }
            if (dicParam.ContainsKey("BEGIN_DATE") && dicParam["BEGIN_DATE"].ToString().Trim() != "")
            {
                dicParam["BEGIN_DATE"] = dicParam["BEGIN_DATE"].Trim();
                // The begin date is inclusive from midnight of the given day.
                queryParser.Sql("BEGIN_DATE", " AND A.CREATED_DATE >=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD')");
            }
            if (dicParam.ContainsKey("END_DATE") && dicParam["END_DATE"].ToString().Trim() != "")
            {
                dicParam["END_DATE"] = dicParam["END_DATE"].Trim();
                // Adding one day makes the end date inclusive: an end of X admits orders created
                // at any time on X, up to but not including the following midnight.
                queryParser.Sql("END_DATE", " AND A.CREATED_DATE < TO_DATE(@END_DATE,'YYYY-MM-DD') + 1");
            }
            // The filters above sit in the inline view's WHERE clause, so ")AA" must be appended
            // after all of them and before the join.
            queryParser.Sql(")AA");
            // The left join keeps orders whose dealer is missing from V_CYVATRA_DLR_ORG_VE; their
            // region columns are null.
            queryParser.Sql(@"              LEFT JOIN V_CYVATRA_DLR_ORG_VE BB ON AA.DLR_ID = BB.DLR_ID
                         ORDER BY BB.AREA_NAME,
                                  BB.BIG_AREA_NAME,
                                  BB.SMALL_AREA_NAME,
                                  BB.PROVINCE_NAME,
                                  BB.CITY_NAME,
                                  AA.CREATED_DATE
                        ");
            // In Oracle's ascending sort, nulls come last, so orders whose dealer has no region
            // row end up at the end of the ordering.
            return queryParser.QueryPage(dicParam);

        }


        /// <summary>
        /// 导出当前未处理订单数
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable ExportUnheadOrder(IDictionary<string, string> dicParam)
        {
            var qureyParser = new SqlQueryParser();
            // Selects a fixed column list in export order and leaves out DLR_ID, DLR_CUST_NO,
            // CITY_ID and CREATED_DATE, which the inner view still needs for the join and the
            // sort.
            qureyParser.Sql(@"SELECT AA.CAR_BRAND_CN,
                                BB.AREA_NAME,
                                BB.BIG_AREA_NAME,
                                BB.SMALL_AREA_NAME,
                                BB.PROVINCE_NAME,
                                BB.CITY_NAME,
                                AA.DLR_SHORT_NAME,
                                AA.ORDTYPE,
                                AA.SALE_ORDER_CODE,
                                AA.SALE_ORDER_DATE,
                                AA.SMALL_CAR_TYPE_CODE,
                                AA.CAR_CONFIG_CODE,
                                AA.CAR_COLOR_NAMECODE,
                                AA.CUST_NAME,
                                AA.ADDR,
                                AA.PHONE,
                                AA.REMARK
                          FROM (SELECT C.DLR_SHORT_NAME,
                                       D.CAR_BRAND_CN,
                                       F_DB_GETLOOKVALUE('VE0026',A.SALE_TYPE_ID, '') AS ORDTYPE,
                                       A.SALE_ORDER_CODE,
                                       TO_CHAR(A.SALE_ORDER_DATE,'YYYY-MM-DD') AS SALE_ORDER_DATE,
                                       D.SMALL_CAR_TYPE_CODE,
                                       D.CAR_CONFIG_CODE,
                                       C.DLR_ID,
                                       D.CAR_COLOR_NAMECODE,
                                       E.DLR_CUST_NO,
                                       E.CUST_NAME,
                                       E.PHONE,
                                       '' AS REMARK,
                                       (SELECT T2.ADDR
                                          FROM (SELECT T1.ADDR, T1.DLR_CUST_NO
                                                  FROM T_MDM_DLR_CUST_ADDR T1
                                                 ORDER BY T1.CREATED_DATE DESC) T2
                                         WHERE T2.DLR_CUST_NO = E.DLR_CUST_NO
                                           AND ROWNUM = 1) AS ADDR,
                                       C.CITY_ID,
                                       A.CREATED_DATE
                                  FROM T_VE_BU_SALE_ORDER           A,
                                       T_VE_BU_SALE_ORDER_D         B,
                                       T_MDM_ORG_DLR                C,
                                       V_VE_BASE_CARTYPECONFIGCOLOR D,
                                       T_MDM_DLR_CUST_INFO          E
                                 WHERE A.SALE_ORDER_ID = B.SALE_ORDER_ID
                                   AND A.DLR_ID = C.DLR_ID
                                   AND B.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                   AND B.CAR_COLOR_ID = D.CAR_COLOR_ID
                                   AND B.CAR_INCOLOR_ID = D.CAR_INCOLOR_ID
                                   AND B.CAR_CUST_ID = E.DLR_CUST_NO
                                   AND B.SALE_ORDER_STATE IN ('01', '02', '03') AND C.ORG_TYPE IN ('1','3')
                        ");
            // The filters repeat QueryUnheadOrder's, with the same trimming and write-back into
            // the caller's dictionary.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString().Trim() != "")
            {
                dicParam["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].Trim();
                qureyParser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            }
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString().Trim() != "")
            {
                dicParam["DLR_ID"] = ToIdList(dicParam["DLR_ID"]);
                // Same whole-id INSTR test as in QueryUnheadOrder.
                qureyParser.Sql("DLR_ID", " AND INSTR(',' || @DLR_ID || ',', ',' || A.DLR_ID || ',') > 0");
            }
            if (dicParam.ContainsKey("BEGIN_DATE") && dicParam["BEGIN_DATE"].ToString().Trim() != "")
            {
                dicParam["BEGIN_DATE"] = dicParam["BEGIN_DATE"].Trim();
                qureyParser.Sql("BEGIN_DATE", " AND A.CREATED_DATE >=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD')");
            }
            if (dicParam.ContainsKey("END_DATE") && dicParam["END_DATE"].ToString().Trim() != "")
            {
                dicParam["END_DATE"] = dicParam["END_DATE"].Trim();
                qureyParser.Sql("END_DATE", " AND A.CREATED_DATE < TO_DATE(@END_DATE,'YYYY-MM-DD') + 1");
            }
            // Closes the inline view after all filters, as in QueryUnheadOrder.
            qureyParser.Sql(")AA");
            qureyParser.Sql(@"              LEFT JOIN V_CYVATRA_DLR_ORG_VE BB ON AA.DLR_ID = BB.DLR_ID
                         ORDER BY BB.AREA_NAME,
                                  BB.BIG_AREA_NAME,
                                  BB.SMALL_AREA_NAME,
                                  BB.PROVINCE_NAME,
                                  BB.CITY_NAME,
                                  AA.CREATED_DATE
                        ");
            // Returns every match without paging, in the same order as the paged query.
            return qureyParser.Query(dicParam);
        }

        /// <summary>
        /// Same normalisation as in DCarResouresSet: each comma-separated item loses surrounding
        /// spaces and single quotes, so "'D1', 'D2'" becomes "D1,D2".
        /// </summary>
        private static string ToIdList(string value)
        {
            string[] items = value.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = items[i].Trim().Trim('\'').Trim();
            }
            return string.Join(",", items);
        }
    }
}
