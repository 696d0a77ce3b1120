/*
 * Builds a dealer receipt-voucher report as dynamic SQL. A fixed query over the cash-bill summary
 * table is left-joined to voucher and dealer rows. It gets one AND clause for each optional filter
 * found in the input, followed by a GROUP BY. The result is fetched through DBVairable with a
 * separate parameter dictionary.
 */
using EVRILIO.Tools;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

namespace EVRILIO.DataAccess.Common.Finance
{
    public class DReceivingVoucher
    {
        string strPath = "CYVATRA/系统公共/SAP会计凭证/";
        /// <summary>
        /// 查询专营店收款会计凭证
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dic">参数词典</param>
        /// <returns>信息表</returns>
        public DataTable QueryReceivingVoucherOfDLR(DbTransaction tran, IDictionary<string, string> dic)
        {
            DataTable dt = null;
            // Only filters that are actually appended are added to dicParam, so every @name in the
            // SQL has a matching entry and no unused ones are sent.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            StringBuilder strSql = new StringBuilder();
            // The left joins keep bills that have no voucher or dealer row, with those columns
            // null. Only enabled bills in status '20' or '25' that have a summary number are read,
            // and amounts are summed per group with null treated as 0.
            strSql.Append(@"SELECT B.GATHER_BILL_NO, /*汇总单号*/
                               F_DB_GETLOOKVALUE('VE0138', B.CASH_TYPE_NO, '') CASH_TYPE_NO, /*类型*/
                               TRUNC(B.BUSINESS_DATE) BUSINESS_DATE, /*日期*/
                               SUM(NVL(B.TRAN_AMOUNT, 0)) TRAN_AMOUNT, /*汇总金额*/
                               B.MODEL_NAME, /*模块名称*/
                               A.CREDENCEDATE, /*凭证日期*/
                               A.ACCOUNTYEAR, /*会计年度*/
                               A.CREDENCENO, /*会计凭证号*/
                               A.TOTALMONEY, /*会计凭证金额*/
                               D.DLR_SHORT_NAME, /*专营店简称*/
                               SYSDATE AS FI_AUDIT_DATE /*汇总日期，此字段需替换成业务字段*/
                          FROM T_VE_FI_FINANCE_CASH_BILL B /*收款单汇总表*/
                          LEFT JOIN T_VE_FI_SAPCREDENCE A /*会计凭证表*/
                            ON B.GATHER_BILL_NO = A.COLLECTNO
                          LEFT JOIN T_MDM_ORG_DLR D
                            ON D.DLR_ID = B.DLR_ID
                         WHERE B.IS_ENABLE = '1'
                           AND B.STATUS IN ('20', '25')
                           AND B.GATHER_BILL_NO IS NOT NULL");
            // A filter applies only when its key exists and its value is non-empty; values are
            // bound as parameters, never concatenated into the SQL.
            if (dic.ContainsKey("DLR_ID") && dic["DLR_ID"].ToString() != "")
            {
                strSql.Append(" AND B.DLR_ID=@DLR_ID ");
                dicParam.Add("DLR_ID", dic["DLR_ID"].ToString());
            }
            if (dic.ContainsKey("OPERATION_TYPE") && dic["OPERATION_TYPE"].ToString() != "")
            {
                strSql.Append(" AND B.OPERATION_TYPE=@OPERATION_TYPE ");
                dicParam.Add("OPERATION_TYPE", dic["OPERATION_TYPE"].ToString());
            }
            if (dic.ContainsKey("BUSINESS_DATE_BEG") && dic["BUSINESS_DATE_BEG"].ToString() != "")
            {
                strSql.Append(" AND B.BUSINESS_DATE>=TO_DATE(@BUSINESS_DATE_BEG,'YYYY-MM-DD') ");
                dicParam.Add("BUSINESS_DATE_BEG", dic["BUSINESS_DATE_BEG"].ToString());
            }
            if (dic.ContainsKey("BUSINESS_DATE_END") && dic["BUSINESS_DATE_END"].ToString() != "")
            {
                // Adding one day to the end date and comparing with < makes the end date
                // inclusive, so rows later than midnight on that day are kept; the begin date is
                // compared with >=.
                strSql.Append(" AND B.BUSINESS_DATE<TO_DATE(@BUSINESS_DATE_END,'YYYY-MM-DD')+1 ");
                dicParam.Add("BUSINESS_DATE_END", dic["BUSINESS_DATE_END"].ToString());
            }
            if (dic.ContainsKey("MODEL_NAME") && dic["MODEL_NAME"].ToString() != "")
            {
                strSql.Append(" AND B.MODEL_NAME=@MODEL_NAME ");
                dicParam.Add("MODEL_NAME", dic["MODEL_NAME"].ToString());
            }
            // Every non-aggregated select column is grouped, with the date truncated, so the rows
            // of one summary bill on the same day collapse into one line with a summed amount.
            strSql.Append(@"  GROUP BY B.GATHER_BILL_NO,B.CASH_TYPE_NO,TRUNC(B.BUSINESS_DATE),B.MODEL_NAME,A.CREDENCEDATE,A.ACCOUNTYEAR, A.CREDENCENO,A.TOTALMONEY,D.DLR_SHORT_NAME");
            // dic must contain StaticConstant.UNIQUE_FLAG; a missing key makes the indexer throw
            // KeyNotFoundException before the query runs.
            dt = DBVairable.QueryDataByVairable(
                                 strSql.ToString(),
                                 dicParam,
                                 dic[StaticConstant.UNIQUE_FLAG].ToString()
                                 , null);
            return dt;
        }

        /// <summary>
        ///查询开票人小时会计凭证
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryInvoiceVoucher(DbTransaction tran, IDictionary<string, string> dicData)
        {
            return new DataTable();
        }
    }
}
