/*
 * Builds and runs a paged Oracle query over invoice collection bills, joining each bill to its
 * dealer and to its SAP voucher record. Optional filters are appended only for dictionary keys
 * that hold a non-empty value. InStringCondition separately turns a comma-separated list into a
 * quoted SQL IN list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.CacheData;
using VELTALIX.TEC.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common.Finance
{
    public partial class DDLRCashEnter
    {
        //文件路径
        private string strPath = "CYVATRA/资金/上账/财务/";

        //通用的经销商机构大区对象
        private DDLRAccountManage manage = new DDLRAccountManage();

        /// <summary>
        /// 构造函数
        /// </summary>
        public DDLRCashEnter()
        {

        }

        /// <summary>
        /// 处理in查询条件
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        private string InStringCondition(string condition)
        {

            // Example: " a,b " is trimmed to "a,b", then becomes "'a','b'". Single quotes in the
            // input are stripped first. Spaces after commas are kept, so "a, b" gives "'a',' b'".
            // Empty input gives "''", and null input throws on Trim.
            string stringInCondition = string.Empty;
            stringInCondition = condition.Trim();
            stringInCondition = "'" + stringInCondition.Replace("'", "").Replace(",", "','") + "'";
            return stringInCondition;
        }


        #region 清算
        /// <summary>
        /// 查询SAP账单信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dic"></param>
        /// <returns></returns>
        public IDictionary<string, object> QuerySAPAccountQuery(DbTransaction tran, IDictionary<string, string> dic)
        {
            // Each later fragment is passed with a parameter name that matches the dictionary key
            // checked just before it.
            SqlQueryParser qry = new SqlQueryParser();
            // The (+) outer joins keep bills that have no dealer or SAP voucher row.
            // TOTAL_MONEY_ALLC treats nulls as zero, so TOTALMONEY 1000 with a null INV_AMOUNT
            // gives 1000. ALL_SUM counts the collection's invoices whose INV_OTH_STATUS is 1.
            // WHERE 1 = 1 lets every optional filter start with "and".
            qry.Sql(@"SELECT Z.DLR_SHORT_NAME AS DLR_SHORT_NAME,A.APPLICANT_NAME,
                   A.COLLECT_INVOICE_M_ID AS OTH_INV_COLLECT_ID,
                   TO_CHAR(A.COLLECT_SPAN_END, 'YYYY-MM-DD') AS COLLECT_SPAN_END,
                   (SELECT COUNT(1)
                      FROM T_VE_BU_OTH_INV BI, T_VE_BU_OTH_INV_COLLECT Y
                     WHERE BI.OTH_INV_COLLECT_ID = Y.OTH_INV_COLLECT_ID
                       AND Y.OTH_INV_COLLECT_ID = A.COLLECT_INVOICE_M_ID
                       AND BI.INV_OTH_STATUS = 1) AS ALL_SUM,
                   A.INVOICE_NO AS INVOICE_NO,
                   A.COLLECT_BILL_NO AS OTH_INV_COLLECT_NO,
              /*     A.INV_OTH_NUM AS TOTAL_MONEY_ALL,*/
                   B.TOTALMONEY AS TOTALMONEY,
                   (NVL(B.TOTALMONEY, 0) - NVL(A.INV_AMOUNT, 0)) AS TOTAL_MONEY_ALLC,
                   B.ACCOUNTYEAR AS ACCOUNTYEAR,
                   B.CREDENCENO AS CREDENCENO,
                   TO_CHAR(TO_DATE(B.CREDENCEDATE, 'YYYYMMDD'), 'YYYY-MM-DD') AS CREDENCEDATE,
                   B.DETAILNUM AS DETAILNUM
              FROM T_VE_BU_INV_COLLECT_M A, T_MDM_ORG_DLR Z, T_VE_FI_SAPCREDENCE B
             WHERE 1 = 1
               and a.dlr_id = z.dlr_id (+)
               and a.COLLECT_BILL_NO = b.COLLECTNO(+)
               and a.ASTATUS IN ('25', '30', '35','40','45','50','55','60') ");

            // A key that is present but holds an empty string adds no filter. A key whose value is
            // null throws on ToString.
            if (dic.ContainsKey("SAPCREDENCEID") && dic["SAPCREDENCEID"].ToString() != "")
            {
                qry.Sql("SAPCREDENCEID", " and b.SAPCREDENCEID=@SAPCREDENCEID", DbDataType.VarChar);
            }

            if (dic.ContainsKey("INVOICE_NO") && dic["INVOICE_NO"].ToString() != "")
            {
                qry.Sql("INVOICE_NO", " and a.INVOICE_NO=@INVOICE_NO", DbDataType.VarChar);
            }

            if (dic.ContainsKey("COLLECT_BILL_NO") && dic["COLLECT_BILL_NO"].ToString() != "")
            {
                qry.Sql("COLLECT_BILL_NO", " and A.COLLECT_BILL_NO=@COLLECT_BILL_NO", DbDataType.VarChar);
            }
            if (dic.ContainsKey("DLR_ID") && dic["DLR_ID"].ToString() != "")
            {
                qry.Sql("DLR_ID", " and a.DLR_ID=@DLR_ID", DbDataType.VarChar);
            }
            if (dic.ContainsKey("S_COLLECT_SPAN_END") && dic["S_COLLECT_SPAN_END"].ToString() != "")
            {
                // The date must be YYYY-MM-DD text for TO_DATE. This lower bound is compared with
                // COLLECT_SPAN_BEGIN.
                qry.Sql("S_COLLECT_SPAN_END", " and A.COLLECT_SPAN_BEGIN >= TO_DATE(@S_COLLECT_SPAN_END,'YYYY-MM-DD')", DbDataType.VarChar);
            }
            if (dic.ContainsKey("E_COLLECT_SPAN_END") && dic["E_COLLECT_SPAN_END"].ToString() != "")
            {
                // This upper bound is compared with COLLECT_SPAN_END, not with the begin date.
                qry.Sql("E_COLLECT_SPAN_END", " and A.COLLECT_SPAN_END <= TO_DATE(@E_COLLECT_SPAN_END,'YYYY-MM-DD')", DbDataType.VarChar);
            }

            // The ORDER BY must come after all filters, and it gives paging a fixed row order.
            qry.Sql(" ORDER BY A.COLLECT_INVOICE_M_ID");
            return qry.QueryPage(dic, tran);
        }

     
        #endregion
    }
}
