/*
 * Builds and runs a dealer KPI report query over monthly KPI rows joined to dealer and big-area
 * tables. The inner SQL computes each ratio twice: as percentage text such as '74%' and as a plain
 * number in the columns ending in 1. Optional IN filters taken from dicData are pasted into that
 * inner SQL as literal text. The whole statement is then wrapped as derived table X, so that
 * SqlQueryParser can add range conditions on the computed aliases, ordering, and either a paged or
 * a full query.
 */
namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    using EVRILIO.Tools;
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class DRptKPIDataAnalyse
    {
        /// <summary>
        /// Reads filter values, range bounds and paging keys from dicData. The paged branch returns
        /// the parser's own result; otherwise the only entry in the returned dictionary is the full
        /// result under StaticConstant.DT_RESULT.
        /// </summary>
        public IDictionary<string, object> QueryRptKPIDataAnalyse(IDictionary<string, string> dicData)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT C.BIG_AREA_NAME AREANAME,\r\n                               B.DLR_SHORT_NAME,\r\n                               C.BIG_AREA_ID,\r\n                               B.CAR_BRAND_CODE,\r\n                               DECODE(DEALER_PLAN_NUM,\r\n                                      0,\r\n                                      '0%',\r\n                                      ROUND((A.DEALER_FACT_NUM / A.DEALER_PLAN_NUM) * 100, 0) || '%') ZTLD,/*展厅来电批次完成进度*/\r\n                               DECODE(A.ADD_NEW_CUSTOMER_NUM,\r\n                                      0,\r\n                                      '0%',\r\n                                      ROUND((A.TEST_DRIVE_CAR_NUM / A.ADD_NEW_CUSTOMER_NUM) * 100,\r\n                                            0) || '%') ZTSJ,/*展厅试驾比率*/\r\n                               DECODE(A.DEALER_FACT_NUM,\r\n                                      0,\r\n                                      '0%',\r\n                                      ROUND((A.ADD_NEW_CUSTOMER_NUM / A.DEALER_FACT_NUM) * 100,\r\n                                            0) || '%') LYZL,/*展厅留有资料比率*/\r\n                               DECODE(A.ADD_NEW_CUSTOMER_NUM,\r\n                                      0,\r\n                                      '0%',\r\n                                      ROUND((A.ADD_INTENT_ORDER_NUM / A.ADD_NEW_CUSTOMER_NUM) * 100,\r\n                                            0) || '%') XZYX,/*展厅新增意向客户订单转换比率*/\r\n                               DECODE(A.ADD_INTENT_CUSTOMER_NUM,\r\n                                      0,\r\n                                      '0%',\r\n                                      ROUND((A.LEAVE_INTENT_ORDER_NUM /\r\n                                            A.ADD_INTENT_CUSTOMER_NUM) * 100,\r\n                                            0) || '%') LCYX,/*展厅留存意向客户订单转化率*/\r\n                               DECODE(A.DELIVERY_QTY,\r\n                                      0,\r\n                                      '0%',\r\n                                      ROUND((A.RETAIN_SALE_CAR_NUM / A.DELIVERY_QTY) * 100, 0) || '%') BYJC,\r\n                               DECODE(A.DEALER_FACT_NUM,\r\n                                      0,\r\n                                      '0%',\r\n                                      ROUND((A.DELIVERY_QTY / A.DEALER_FACT_NUM) * 100, 0) || '%') ZTJCB,/*保有客户交车结构比率*/\r\n                               A.*,\r\n                               DECODE(DEALER_PLAN_NUM,\r\n                                      0,\r\n                                      0,\r\n                                      ROUND((A.DEALER_FACT_NUM / A.DEALER_PLAN_NUM) * 100, 0)) ZTLD1,/*展厅来店交车比率*/\r\n                               B.ORDER_NO ORDERNOASC2,\r\n                               C.ORDER_NO ORDERNOASC1,\r\n                               DECODE(A.ADD_NEW_CUSTOMER_NUM,\r\n                                      0,\r\n                                      0,\r\n                                      ROUND((A.TEST_DRIVE_CAR_NUM / A.ADD_NEW_CUSTOMER_NUM) * 100,\r\n                                            0)) ZTSJ1,\r\n                               DECODE(A.DEALER_FACT_NUM,\r\n                                      0,\r\n                                      0,\r\n                                      ROUND((A.ADD_NEW_CUSTOMER_NUM / A.DEALER_FACT_NUM) * 100,\r\n                                            0)) LYZL1,\r\n                               DECODE(A.ADD_NEW_CUSTOMER_NUM,\r\n                                      0,\r\n                                      0,\r\n                                      ROUND((A.ADD_INTENT_ORDER_NUM / A.ADD_NEW_CUSTOMER_NUM) * 100,\r\n                                            0)) XZYX1,\r\n                               DECODE(A.ADD_INTENT_CUSTOMER_NUM,\r\n                                      0,\r\n                                      0,\r\n                                      ROUND((A.LEAVE_INTENT_ORDER_NUM /\r\n                                            A.ADD_INTENT_CUSTOMER_NUM) * 100,\r\n                                            0)) LCYX1,\r\n                               DECODE(A.DELIVERY_QTY,\r\n                                      0,\r\n                                      0,\r\n                                      ROUND((A.RETAIN_SALE_CAR_NUM / A.DELIVERY_QTY) * 100, 0)) BYJC1,\r\n                               DECODE(A.DEALER_FACT_NUM,\r\n                                      0,\r\n                                      0,\r\n                                      ROUND((A.DELIVERY_QTY / A.DEALER_FACT_NUM) * 100, 0)) ZTJCB1\r\n                          FROM T_VE_CAP_VOPR_DLRKPI_INFO A\r\n                         INNER JOIN T_MDM_ORG_DLR B\r\n                            ON A.DLR_ID = B.DLR_ID\r\n                         INNER JOIN T_MDM_ORG_BIG_AREA C\r\n                            ON C.BIG_AREA_ID = B.BIG_AREA_ID\r\n                         WHERE A.IS_ENABLE = '1'\r\n                        /*AND B.CAR_BRAND_CODE='1' --品牌\r\n                        AND B.DLR_ID IN ()--专营店\r\n                          AND A.KPI_YEAR_AND_MONTH IN ('201206', '201205', '201204', '201203')--时间*/");
            // A comma-separated value becomes a quoted IN list: "D1,D2" turns into IN ('D1','D2').
            // Single quotes are removed first, so the value cannot close the literal early. A
            // missing or empty key adds no filter.
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                builder.AppendFormat(" AND  B.DLR_ID IN ('{0}')", dicData["DLR_ID"].Replace("'", "").Replace(",", "','"));
            }
            // Same list expansion as the dealer filter, applied to the big-area id of the dealer's
            // area.
            if (dicData.ContainsKey("BIG_AREA_ID") && !string.IsNullOrEmpty(dicData["BIG_AREA_ID"]))
            {
                builder.AppendFormat(" AND  C.BIG_AREA_ID IN ('{0}')", dicData["BIG_AREA_ID"].Replace("'", "").Replace(",", "','"));
            }
            // Filters on the dealer's brand code, which comes from table B, not on a column of the
            // KPI row.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                builder.AppendFormat(" AND B.CAR_BRAND_CODE IN ('{0}')", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','"));
            }
            // Months are compared as text against KPI_YEAR_AND_MONTH, so each value must match the
            // stored format exactly, such as a six-digit year-and-month string.
            if (dicData.ContainsKey("KPI_YEAR_AND_MONTH") && !string.IsNullOrEmpty(dicData["KPI_YEAR_AND_MONTH"]))
            {
                builder.AppendFormat(" AND A.KPI_YEAR_AND_MONTH IN ('{0}')", dicData["KPI_YEAR_AND_MONTH"].Replace("'", "").Replace(",", "','"));
            }
            SqlQueryParser parser = new SqlQueryParser();
            // Wrapping the query as X lets later conditions use the computed aliases (ZTLD, ZTSJ,
            // ...), which Oracle does not allow in the WHERE clause of the same SELECT. The "WHERE
            // 1 = 1" lets every added fragment begin with AND.
            parser.Sql(string.Format("SELECT *\r\n                  FROM ({0}) X\r\n                 WHERE 1 = 1\r\n                 ", builder.ToString()));
            // The percentage columns are text, so each bound strips the '%' and converts with
            // TO_NUMBER before comparing. '74%' then compares as 74, and a ZTLD_MIN of 60 would
            // let that row through. Each fragment is registered under the same name as its @
            // parameter.
            parser.Condition("ZTLD_MIN", "AND TO_NUMBER(REPLACE(X.ZTLD,'%','')) >= @ZTLD_MIN", DbDataType.AnsiStringFixedLength);
            parser.Condition("ZTLD_MAX", "AND TO_NUMBER(REPLACE(X.ZTLD,'%','')) <= @ZTLD_MAX", DbDataType.AnsiStringFixedLength);
            parser.Condition("ZTSJ_MIN", "AND TO_NUMBER(REPLACE(X.ZTSJ,'%','')) >= @ZTSJ_MIN", DbDataType.AnsiStringFixedLength);
            parser.Condition("ZTSJ_MAX", "AND TO_NUMBER(REPLACE(X.ZTSJ,'%','')) <= @ZTSJ_MAX", DbDataType.AnsiStringFixedLength);
            parser.Condition("LYZL_MIN", "AND TO_NUMBER(REPLACE(X.LYZL,'%','')) >= @LYZL_MIN", DbDataType.AnsiStringFixedLength);
            parser.Condition("LYZL_MAX", "AND TO_NUMBER(REPLACE(X.LYZL,'%','')) <= @LYZL_MAX", DbDataType.AnsiStringFixedLength);
            parser.Condition("XZYX_MIN", "AND TO_NUMBER(REPLACE(X.XZYX,'%','')) >= @XZYX_MIN", DbDataType.AnsiStringFixedLength);
            parser.Condition("XZYX_MAX", "AND TO_NUMBER(REPLACE(X.XZYX,'%','')) <= @XZYX_MAX", DbDataType.AnsiStringFixedLength);
            parser.Condition("LCYX_MIN", "AND TO_NUMBER(REPLACE(X.LCYX,'%','')) >= @LCYX_MIN", DbDataType.AnsiStringFixedLength);
            parser.Condition("LCYX_MAX", "AND TO_NUMBER(REPLACE(X.LCYX,'%','')) <= @LCYX_MAX", DbDataType.AnsiStringFixedLength);
            // The ZTJCB bounds follow the same pattern as the ones above and act on the
            // delivery-to-visit ratio text.
            parser.Condition("ZTJCB_MIN", "AND TO_NUMBER(REPLACE(X.ZTJCB,'%','')) >= @ZTJCB_MIN", DbDataType.AnsiStringFixedLength);
            parser.Condition("ZTJCB_MAX", "AND TO_NUMBER(REPLACE(X.ZTJCB,'%','')) <= @ZTJCB_MAX", DbDataType.AnsiStringFixedLength);
            // ZTLD1 is already numeric; REPLACE turns it into text and TO_NUMBER turns it back, so
            // the compared value is unchanged.
            parser.Condition("ZTLD1_MIN", "AND TO_NUMBER(REPLACE(X.ZTLD1,'%','')) >= @ZTLD1_MIN", DbDataType.AnsiStringFixedLength);
            parser.Condition("ZTLD1_MAX", "AND TO_NUMBER(REPLACE(X.ZTLD1,'%','')) <= @ZTLD1_MAX", DbDataType.AnsiStringFixedLength);
            // Sorts by area order number first, then dealer order number within an area. This call
            // must stay after all Condition calls so that ORDER BY ends up after the WHERE
            // fragments in the generated SQL.
            parser.Sql("ORDER BY ORDERNOASC1, ORDERNOASC2 ASC");
            // Paging runs only when both the page-number key and the page-size key are present. If
            // either one is missing, every matching row is returned.
            if (dicData.ContainsKey(StaticConstant.PAGE_NO) && dicData.ContainsKey(StaticConstant.PAGE_NUM))
            {
                return parser.QueryPage(dicData, null);
            }
            IDictionary<string, object> dictionary2 = new Dictionary<string, object>();
            // The unpaged result is wrapped under StaticConstant.DT_RESULT, so callers read the
            // rows from that one key.
            dictionary2[StaticConstant.DT_RESULT] = parser.Query(dicData, null);
            return dictionary2;
        }
    }
}
