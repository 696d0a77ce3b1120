/*
 * Queues documents for SAP by copying rows from business tables into the IFS.T_IFS_VE_SAP_S001 to
 * S004 tables with INSERT ... SELECT. Each new row gets a SYS_GUID id and SYSDATE. The public
 * methods differ only in their SQL and in the one parameter key they read. All of them pass
 * through Insert, which binds that single value, runs the statement in the caller's transaction
 * and returns the helper's result under INSERT_ROWS.
 */
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common.Interface
{
    /// <summary>
    /// SAP接口：把单据写入SAP发送队列表(IFS.T_IFS_VE_SAP_S001..S004)，由接口服务发往SAP
    /// </summary>
    public class DSAPInterface
    {
        /// <summary>
        /// S001 整车发票汇总：CollectInvoiceIDList 为逗号分隔的汇总单ID
        /// </summary>
        public Dictionary<string, object> InsertSAPS001(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Wrapping both sides in commas matches whole IDs only. With IDS "A1,B2" the search
            // text is ",A1,B2,", so ID A1 matches as ",A1," while an ID of A does not. A list
            // written "A1, B2" would miss B2, because of the space. A missing CollectInvoiceIDList
            // key throws in the dictionary indexer.
            return Insert(@"INSERT INTO IFS.T_IFS_VE_SAP_S001 (S001_ID, COLLECT_INVOICE_M_ID, COLLECT_BILL_NO, CREATED_DATE)
                SELECT SYS_GUID(), M.COLLECT_INVOICE_M_ID, M.COLLECT_BILL_NO, SYSDATE FROM T_VE_BU_INV_COLLECT_M M
                 WHERE INSTR(',' || @IDS || ',', ',' || M.COLLECT_INVOICE_M_ID || ',') > 0", "IDS", dicParam["CollectInvoiceIDList"], tran);
        }

        /// <summary>
        /// S002 收款单：CASH_BILL_ID
        /// </summary>
        public Dictionary<string, object> InsertSAPS002(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // dicParam is string-valued here, unlike the other three methods. A CASH_BILL_ID that
            // matches no cash bill inserts no row.
            return Insert(@"INSERT INTO IFS.T_IFS_VE_SAP_S002 (S002_ID, CASH_BILL_ID, CASH_BILL_NO, CREATED_DATE)
                SELECT SYS_GUID(), A.CASH_BILL_ID, A.CASH_BILL_NO, SYSDATE FROM T_VE_FI_FINANCE_CASH_BILL A
                 WHERE A.CASH_BILL_ID = @CASH_BILL_ID", "CASH_BILL_ID", dicParam["CASH_BILL_ID"], tran);
        }

        /// <summary>
        /// S003 整车应收：CollectInvoiceIDList 为逗号分隔的汇总单ID
        /// </summary>
        public Dictionary<string, object> InsertSAPS003(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Uses the same summary rows and ID matching as S001, but writes to the S003 table.
            return Insert(@"INSERT INTO IFS.T_IFS_VE_SAP_S003 (S003_ID, COLLECT_INVOICE_M_ID, COLLECT_BILL_NO, CREATED_DATE)
                SELECT SYS_GUID(), M.COLLECT_INVOICE_M_ID, M.COLLECT_BILL_NO, SYSDATE FROM T_VE_BU_INV_COLLECT_M M
                 WHERE INSTR(',' || @IDS || ',', ',' || M.COLLECT_INVOICE_M_ID || ',') > 0", "IDS", dicParam["CollectInvoiceIDList"], tran);
        }

        /// <summary>
        /// S004 其他发票汇总：OTH_INV_COLLECT_ID
        /// </summary>
        public Dictionary<string, object> InsertSAPS004(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Inserts one queue row for each matching other-invoice collection; an unknown ID
            // inserts none.
            return Insert(@"INSERT INTO IFS.T_IFS_VE_SAP_S004 (S004_ID, OTH_INV_COLLECT_ID, CREATED_DATE)
                SELECT SYS_GUID(), C.OTH_INV_COLLECT_ID, SYSDATE FROM T_VE_BU_OTH_INV_COLLECT C
                 WHERE C.OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID", "OTH_INV_COLLECT_ID", dicParam["OTH_INV_COLLECT_ID"], tran);
        }

        /// <summary>
        /// 执行入队语句，INSERT_ROWS 返回写入的行数
        /// </summary>
        private Dictionary<string, object> Insert(string sql, string name, object value, DbTransaction tran)
        {
            // Each statement above uses exactly one placeholder, bound here under the name the
            // caller passes.
            IDictionary<string, object> dicSql = new Dictionary<string, object>();
            dicSql[name] = value;
            Dictionary<string, object> dicReturn = new Dictionary<string, object>();
            dicReturn["INSERT_ROWS"] = DBVairable.UpdateDataByVairableWithTrans(sql, dicSql, StringHelper.GetGUID(), tran);
            return dicReturn;
        }
    }
}
