/*
 * Builds Oracle queries over dealer invoice collections and their SAP accounting vouchers, letting
 * a caller's string dictionary supply optional filters. QueryDataExport returns an unpaged
 * DataTable whose column names are Chinese captions, and it compares each collection's total with
 * its SAP voucher amount. QueryData works at cash-bill level instead. It sums cash bills per
 * gather bill number, joins the latest SAP voucher for that number, and returns a paged result.
 * Both methods build a fresh SqlQueryParser, append fixed SQL first and then the optional
 * fragments, and run it once.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using EVRILIO.Tools;
using EVRILIO.DataAccess;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 会计凭证查询
    /// </summary>
    public class DAccountVoucher
    {
        /// <summary>
        /// The Oracle (+) markers make B (SAP voucher) and X (collection master) outer joins, so a
        /// collection with no voucher still appears with null voucher columns. Z (dealer) is an
        /// inner join, so a collection whose DLR_ID has no dealer row is dropped. The sub-count
        /// counts only child invoices with INV_OTH_STATUS = 1. The difference column is voucher
        /// total minus collection total and is null when either side is missing.
        /// </summary>
        public DataTable QueryDataExport(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlpSel = new SqlQueryParser();
            sqlpSel.Sql(@"SELECT Z.DLR_SHORT_NAME AS 专营店/*专营店*/,
                               A.OTH_INV_COLLECT_ID AS 汇总结算编号/*汇总结算编号*/,
                               TO_CHAR(A.COLLECT_SPAN_END, 'YYYY-MM-DD') AS 汇总结算日期/*汇总结算日期*/,
                               (SELECT COUNT(1)
                                  FROM T_VE_BU_OTH_INV BI, T_VE_BU_OTH_INV_COLLECT Y
                                 WHERE BI.OTH_INV_COLLECT_ID = Y.OTH_INV_COLLECT_ID
                                   AND Y.OTH_INV_COLLECT_ID = A.OTH_INV_COLLECT_ID
                                   AND BI.INV_OTH_STATUS = 1) AS 汇总子单数量/*汇总子单数量*/,
                               A.INVOICE_NO AS 发票号/*发票号*/,
                               A.OTH_INV_COLLECT_NO AS 远帆汇总编号/*远帆汇总编号*/,
                               X.TOTAL_MONEY_ALL AS 汇总金额/*汇总金额*/,
                               B.TOTALMONEY AS SAP凭证金额/*SAP凭证金额*/,
                               (B.TOTALMONEY - X.TOTAL_MONEY_ALL) AS 差异/*差异*/,
                               B.ACCOUNTYEAR AS 会计年度/*会计年度*/,
                               B.CREDENCENO AS SAP发票会计凭证号/*SAP发票会计凭证号*/,
                               TO_CHAR(TO_DATE(B.CREDENCEDATE, 'YYYYMMDD'), 'YYYY-MM-DD') AS 凭证日期/*凭证日期*/,
                               B.DETAILNUM AS 行项目数量/*行项目数量*/
                          FROM T_VE_BU_OTH_INV_COLLECT A,
                               (SELECT * FROM T_VE_FI_SAPCREDENCE) B,
                               (SELECT *
                                  FROM T_VE_BU_OTH_INV_COLLECT C, T_VE_BU_INV_COLLECT_M D
                                 WHERE C.OTH_INV_COLLECT_ID = D.COLLECT_INVOICE_M_ID) X,
                               T_MDM_ORG_DLR Z
                         WHERE 1 = 1
                           AND A.DLR_ID = Z.DLR_ID
                           AND A.OTH_INV_COLLECT_NO = B.COLLECTNO(+)
                           AND A.OTH_INV_COLLECT_ID = X.OTH_INV_COLLECT_ID(+)
                           AND A.ASTATUS IN ('40', '35', '25')
                        ");
            // The optional filters follow the fixed WHERE clause, and each one starts with AND so
            // it can be appended directly. They read the request key named in their first
            // argument.
            sqlpSel.Sql("SAPCREDENCEID", "    AND B.SAPCREDENCEID = @SAPCREDENCEID/*会计凭证号*/", DbDataType.String);
            sqlpSel.Sql("INVOICE_NO", "    AND A.INVOICE_NO = @INVOICE_NO/*发票号码*/", DbDataType.String);
            sqlpSel.Sql("COLLECT_BILL_NO", "    AND X.COLLECT_BILL_NO = @COLLECT_BILL_NO/*汇总结算号*/", DbDataType.String);
            sqlpSel.Sql("CUST_TYPE", "  AND A.CUST_TYPE = @CUST_TYPE/*客户分组*/", DbDataType.String);
            sqlpSel.Sql("DLR_ID", "  AND A.DLR_ID = @DLR_ID/*专营店*/", DbDataType.String);
            // The two +1 terms cancel, so this keeps rows whose span end is on or after the start
            // date. FLOOR lets any time on that same day pass: a span end at 15:00 on the start
            // day gives 0.625, which floors to 0.
            sqlpSel.Sql("S_COLLECT_SPAN_END", "  AND FLOOR((A.COLLECT_SPAN_END+1)-(TO_DATE(@S_COLLECT_SPAN_END,'YYYY-MM-DD')+1))>=0/*汇总开始日期*/", DbDataType.String);
            // The expression reduces to FLOOR(end date + 1 − span end) ≥ 0, which includes the
            // whole end day. A span end at 18:00 on the end day gives 0.25 and passes. One at
            // 06:00 the next day gives −0.25, which floors to −1 and fails.
            sqlpSel.Sql("E_COLLECT_SPAN_END", "  AND FLOOR((TO_DATE(@E_COLLECT_SPAN_END,'YYYY-MM-DD')+1)-(A.COLLECT_SPAN_END+1-1))>=0/*汇总结束日期*/", DbDataType.String);
            sqlpSel.Sql("  ORDER BY A.OTH_INV_COLLECT_ID");

            return sqlpSel.Query(dicParam);
        }
        public IDictionary<string, object> QueryData(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlpSelFund = new SqlQueryParser();


            sqlpSelFund.Clear();
            // DIFF_AMT is SAP voucher total minus summed cash amount. Because B is left-joined, it
            // is null when no voucher matches.
            sqlpSelFund.Sql("SELECT A.*, B.*, (B.TOTALMONEY - A.TRAN_AMOUNT) DIFF_AMT /*差异*/  FROM (");
            // Groups cash bills by gather bill number, summing TRAN_AMOUNT and counting the rows.
            // Bills without a gather number are excluded.
            sqlpSelFund.Sql(@"SELECT GATHER_BILL_NO, SUM(TRAN_AMOUNT) AS TRAN_AMOUNT,COUNT(1) as COLLECT_NUM
              FROM T_VE_FI_FINANCE_CASH_BILL WHERE GATHER_BILL_NO IS NOT NULL AND MODEL_NAME='VE' ");
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
            {
                // The dealer filter is appended only when the key is present and non-empty. A
                // helper builds it from the raw value.
                sqlpSelFund.Sql(Tools.StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "DLR_ID", 600));
            }

            sqlpSelFund.Condition("GATHER_BILL_NO", " AND GATHER_BILL_NO LIKE '%' || @GATHER_BILL_NO || '%'", DbDataType.String);
            sqlpSelFund.Condition("TICKET_NO", " AND TICKET_NO LIKE '%' || @TICKET_NO || '%'", DbDataType.String);
            sqlpSelFund.Condition("S_BUSINESS_DATE", " AND BUSINESS_DATE >= TO_DATE(@S_BUSINESS_DATE,'YYYY-MM-DD')", DbDataType.String);
            // The end bound is exclusive at midnight after the end date, so business dates
            // anywhere on the end day are still included.
            sqlpSelFund.Condition("E_BUSINESS_DATE", " AND BUSINESS_DATE < TO_DATE(@E_BUSINESS_DATE,'YYYY-MM-DD') + 1", DbDataType.String);
            // Every condition above sits inside the grouped subquery, so it filters individual
            // cash rows before they are summed.
            sqlpSelFund.Sql("GROUP BY GATHER_BILL_NO) A  LEFT JOIN (");
            // The correlated MAX(CREATED_DATE) keeps only the newest voucher rows per COLLECTNO.
            // Grouping then collapses ties to one row per number, so the join cannot multiply cash
            // totals. Each MAX is taken per column independently.
            sqlpSelFund.Sql(@"SELECT COLLECTNO,
                    MAX(TOTALMONEY) as TOTALMONEY,
                    MAX(DETAILNUM) as DETAILNUM,
                    
                    MAX(CREDENCENO) as CREDENCENO, /*会计凭证号*/
                    MAX(CREDENCEDATE) as CREDENCEDATE, /*凭证日期*/
                    MAX(ACCOUNTYEAR) as ACCOUNTYEAR
                    
               FROM T_VE_FI_SAPCREDENCE T
              WHERE CREATED_DATE =
                    (SELECT MAX(BB.CREATED_DATE)
                       from T_VE_FI_SAPCREDENCE BB
                      WHERE BB.COLLECTNO = T.COLLECTNO)");
            // WHERE 1=1 lets the following conditions each begin with AND. These filter on B after
            // the left join, so any of them drops gather bills that have no voucher.
            sqlpSelFund.Sql("GROUP BY COLLECTNO) B ON A.GATHER_BILL_NO = B.COLLECTNO WHERE 1=1");
            sqlpSelFund.Condition("ACCOUNTYEAR", " AND B.ACCOUNTYEAR = @ACCOUNTYEAR", DbDataType.String);
            sqlpSelFund.Condition("CREDENCENO", " AND B.CREDENCENO LIKE '%' || @CREDENCENO || '%'", DbDataType.String);
            // Orders by the eight characters starting at position 5 of the gather number, then by
            // the full number to break ties.
            sqlpSelFund.Sql(" ORDER BY SUBSTR(A.GATHER_BILL_NO,5,8),A.GATHER_BILL_NO ");

            return sqlpSelFund.QueryPage(dicParam);
        }
    }
}
