/*
 * Writes changes to host-factory invoice records inside a transaction the caller supplies; nothing
 * here commits or rolls back. AlterCollectInvoiceInfo stages the incoming rows into
 * T_VE_DB_INVOICE_IMPORT_BAK under one batch id and a per-call GUID marker. It then re-reads that
 * batch joined to the collect master table, checks the invoice dates, and may log or return the
 * rows that need confirming. After that it sets the master status, inserts or updates
 * T_VE_DB_INVOICE_IMPORT, and marks the batch as processed. The other methods each run one guarded
 * UPDATE on the apply master or detail table and throw when the count SqlQueryParser.Update
 * returns is not what they expect.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using EVRILIO.Tools;
namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 模块名称：主机厂发票开票信息导入
    /// 功能描述：主机厂发票开票信息导入
    /// </summary>
    public partial class DHostInvoice_New
    {
        /// <summary>
        /// 修改发票导入数据（主机厂发票管理模块）
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public Dictionary<string, object> AlterCollectInvoiceInfo(DbTransaction tran, IDictionary<string, object> dicData)
        {
            // ALTERDATA must be present; the as-cast gives null when the value is not a DataTable,
            // and the loop over dtData.Rows then fails with a NullReferenceException.
            if (!dicData.ContainsKey("ALTERDATA")) throw new Exception("没有传入修改后的数据“ALTERDATA”(DataTable)");
            Dictionary<string, object> rt = new Dictionary<string, object>();
            DataTable dtData = dicData["ALTERDATA"] as DataTable;
            SqlQueryParser sqlQryPsr = new SqlQueryParser();
            Dictionary<string, string> pDic = new Dictionary<string, string>();
            DataTable dt;
            int i;
            // This GUID is written as REMARK on every staged row, so that together with bid the
            // re-query below reads back only this call's rows.
            string tempguid = StringHelper.GetGUID();
            //将要修改数据插入到临时表
            sqlQryPsr.Clear();
            // One sequence value is taken per call and shared by every staged row, which lets the
            // final status update address the whole batch by BID alone.
            sqlQryPsr.Sql("SELECT  SQE_CYVATRA_INVOICE_IMPORT_BAK.NEXTVAL AS BID FROM DUAL");
            dt = sqlQryPsr.Query(new Dictionary<string, string>(), null);
            string bid = dt.Rows[0]["BID"].ToString(); ;
            // These names are the parameters bound by the staging INSERT; USER_ID, REMARK and BID
            // are filled below whatever the input table holds.
            string[] parms = new string[] { "BID", "COLLECT_BILL_NO", "INVOICE_NO", "INVOICE_DATE", "GROUP_TAX", "USER_ID", "REMARK" };
            foreach (DataRow dr in dtData.Rows)
            {
                pDic.Clear();
                foreach (string column in parms)
                {
                    // Only columns that exist in the input table are copied, so an input without,
                    // say, INVOICE_DATE leaves that key unset for this row.
                    if (dtData.Columns.Contains(column)) pDic[column] = dr[column].ToString();
                }
                // TAX_MONEY is applied after the copy loop, so it wins over GROUP_TAX when both
                // columns exist: GROUP_TAX 10 and TAX_MONEY 12 stage 12.
                if (dtData.Columns.Contains("TAX_MONEY"))
                {
                    pDic["GROUP_TAX"] = dr["TAX_MONEY"].ToString();
                }
                // These overwrite any REMARK or BID column from the input, tying each staged row
                // to this call's batch.
                pDic["REMARK"] = tempguid;
                pDic["BID"] = bid;
                // The operator comes from dicData rather than from the row, so USER_ID must be
                // present in dicData or a KeyNotFoundException is thrown.
                pDic["USER_ID"] = dicData["USER_ID"].ToString();
                // Rows are staged with STATUS 0, and INVOICE_DATE must be text in the 'YYYY-MM-DD'
                // form, because TO_DATE parses it with that mask.
                i = SqlQueryParser.Update("INSERT INTO T_VE_DB_INVOICE_IMPORT_BAK\r\n                      (BID,\r\n                       INVOICE_NO,\r\n                       COLLECT_BILL_NO,\r\n                       INVOICE_DATE,\r\n                       GROUP_TAX,\r\n                       CREATOR,\r\n                       CREATED_DATE,\r\n                       MODIFIER,\r\n                       LAST_UPDATED_DATE,\r\n                       STATUS,\r\n                       REMARK)\r\n                    VALUES\r\n                      (@BID ,\r\n                       @INVOICE_NO ,\r\n                       @COLLECT_BILL_NO ,\r\n                       TO_DATE(@INVOICE_DATE, 'YYYY-MM-DD') ,\r\n                       @GROUP_TAX ,\r\n                       @USER_ID ,\r\n                       SYSDATE,\r\n                       @USER_ID ,\r\n                       SYSDATE,\r\n                       0,\r\n                       @REMARK)"
                , pDic, tran, parms);
                // A row that inserts nothing aborts the whole call; the earlier rows stay in the
                // caller's transaction, and the caller decides whether to roll it back.
                if (i < 1)
                {
                    throw new Exception("新增数据失败！");
                }
            }
            #region [检查发票汇总单]
            //检查发票日期是否与汇总日期相符（不能早于该汇总日期，且晚于该汇总日期[不能超过七天](未选择强制修改时不能出现情况)）
            string sql = @"SELECT 
                   A.COLLECT_INVOICE_M_ID,
                   A.UPDATE_CONTROL_ID,
                   A.CAR_BRAND_CODE,
                   B.INVOICE_NO,
                   A.COLLECT_BILL_NO,
                   B.COLLECT_BILL_NO as COLLECT_BILL_NO_2,
                   A.COLLECT_INVOICE_DATE,
                   TO_CHAR(NVL(B.INVOICE_DATE,A.COLLECT_INVOICE_DATE),'YYYY-MM-DD') as INVOICE_DATE,
                   A.TOTAL_MONEY_ALL AS GROU_MONEY,
                   A.TOTAL_MONEY_NOTAX AS GROUP_NOTAX_MONEY,
                   NVL(B.GROUP_TAX,A.TAX_MONEY) AS GROUP_TAX,
                   1 AS COLLECT_NUM,
                   '' AS CREATOR,
                   SYSDATE AS CREATED_DATE,
                   '' AS MODIFIER,
                   SYSDATE AS LAST_UPDATED_DATE,
                   SYS_GUID() UPDATE_CONTROL_ID,
                   A.RET_AMOUNT,
                   '0' AS RET_AMOUNT_TAX,
                   (SELECT D.PNAME
                      FROM T_VE_BU_INV_COLLECT_D D
                     WHERE D.COLLECT_INVOICE_M_ID = A.COLLECT_INVOICE_M_ID
                       AND ROWNUM = 1) AS PNAME,
                   (SELECT D.CAR_PRICE
                      FROM T_VE_BU_INV_COLLECT_D D
                     WHERE D.COLLECT_INVOICE_M_ID = A.COLLECT_INVOICE_M_ID
                       AND ROWNUM = 1) AS CAR_TYPE_PRICE,
                   A.TAX_MONEY AS CAR_TYPE_TAX,
                   'VE' MODEL_NAME,
                   (SELECT D.IMPORT_ID
                      FROM T_VE_DB_INVOICE_IMPORT D
                     WHERE D.COLLECT_BILL_NO = B.COLLECT_BILL_NO
                       AND D.INVOICE_NO = B.INVOICE_NO
                       AND ROWNUM = 1) IMPORT_ID
              FROM T_VE_DB_INVOICE_IMPORT_BAK B
              LEFT JOIN T_VE_BU_INV_COLLECT_M A
                ON A.COLLECT_BILL_NO = B.COLLECT_BILL_NO WHERE 1=1 ";
            // The query is a LEFT JOIN from the staged rows to the collect master. A staged bill
            // number with no master row still comes back, with empty master columns. NVL falls
            // back to the master's collect date and tax when the staged values are null. The
            // IMPORT_ID subquery finds an existing import row with the same bill and invoice
            // number.
            sqlQryPsr.Clear();
            sqlQryPsr.Sql(sql + " AND B.BID='" + bid + "' AND B.REMARK='" + tempguid + "'");
            // The rows read here drive the validation, the master update and the import sync
            // below.
            dt = sqlQryPsr.Query(new Dictionary<string, string>(), tran);
            DataTable dtWrongData = new DataTable();
            dtWrongData.Columns.Add("COLLECT_BILL_NO");
            dtWrongData.Columns.Add("INVOICE_NO");
            foreach (DataRow dr in dt.Rows)
            {
                // The master's COLLECT_BILL_NO is empty only when the join found no master row
                // (DBNull.ToString gives an empty string). The message therefore quotes the staged
                // bill number from COLLECT_BILL_NO_2.
                if (dr["COLLECT_BILL_NO"].ToString() == "")
                {
                    throw new Exception("@汇总单号“" + dr["COLLECT_BILL_NO_2"] + "”不存在！");
                }
                // INVOICE_DATE comes back as 'YYYY-MM-DD' text from TO_CHAR and is parsed here;
                // both dates are cut to the day so time parts do not affect the comparison.
                DateTime invoiceDate = Convert.ToDateTime(dr["INVOICE_DATE"]).Date;
                DateTime collectDate = Convert.ToDateTime(dr["COLLECT_INVOICE_DATE"]).Date;
                // An invoice dated before its collect date is a hard error that no confirmation
                // can override.
                if (invoiceDate < collectDate)
                {
                    throw new Exception("@发票号“" + dr["INVOICE_NO"] + "”的发票日期早于汇总日期！");
                }
                // The gap is allowed up to seven whole days. For a collect date on day D, an
                // invoice on D+7 passes, while D+8 gives 8 > 7 and the pair is added to
                // dtWrongData.
                if ((invoiceDate - collectDate).TotalDays > 7)
                {
                    dtWrongData.Rows.Add(dtWrongData.NewRow());
                    dtWrongData.Rows[dtWrongData.Rows.Count - 1]["COLLECT_BILL_NO"] = dr["COLLECT_BILL_NO"];
                    dtWrongData.Rows[dtWrongData.Rows.Count - 1]["INVOICE_NO"] = dr["INVOICE_NO"];
                }
            }
            // Late invoices do not stop processing when the caller sends CONFIRM = "1". Otherwise
            // the method returns early and the staged rows stay in the transaction at STATUS 0.
            if (dtWrongData.Rows.Count > 0)
            {
                if (dicData.ContainsKey("CONFIRM") && dicData["CONFIRM"].ToString() == "1")  //已确认
                {
                    // The bill numbers of the flagged rows only, used to limit the log insert to
                    // them.
                    List<string> collect_bill_nos = new List<string>();
                    foreach (DataRow dr in dtWrongData.Rows)
                    {
                        collect_bill_nos.Add(dr["COLLECT_BILL_NO"].ToString());
                    }
                    Dictionary<string, string> args = new Dictionary<string, string>();
                    args["BID"] = bid;
                    // Writes one information log row per staged row of this batch, recording its
                    // invoice number and date, through an INSERT ... SELECT over the staging
                    // table.
                    string sql2 = @"
                    INSERT INTO T_CYVATRA_LOG_INFO
                      (ID,
                       MODEL_TYPE,
                       PRO_FUN_NAME,
                       EXECUTE_STEP,
                       LOG_LEVEL,
                       LOG_MESSAGE,
                       LOG_TIME)
                      select SEQ_CYVATRA_LOGGER_SEQ.NEXTVAL, /*ID:日志ID*/
                             'VE', /*MODEL_TYPE:模块名称：VE-整车，PA-备件，SE-服务*/
                             'T_VE_BU_INV_COLLECT_M', /*PRO_FUN_NAME:存储过程或方法名称*/
                             '汇总单发票信息修改', /*EXECUTE_STEP:存储过程或方法执行到什么步骤*/
                             'I', /*LOG_LEVEL:日志级别：I-信息，E-错误，W-警告*/
                             ('发票号码：[' || a.invoice_no || ']，发票日期：[' || a.invoice_date || ']。') as P_LOG_MESSAGE,
                             SYSDATE /*LOG_TIME:日志时间*/
                        from T_VE_DB_INVOICE_IMPORT_BAK a
                       where a.BID = @BID";
                    // The flagged bill numbers, joined with commas, go to
                    // StringHelper.SplitJointWhereStr, and the text it returns is appended to the
                    // WHERE clause after the BID filter.
                    sql2 += StringHelper.SplitJointWhereStr("a.COLLECT_BILL_NO", string.Join(",", collect_bill_nos.ToArray()));
                    i = SqlQueryParser.Update(sql2, args, tran, "BID");
                    // A log insert that writes no rows is treated as a failure of the whole call.
                    if (i == 0)
                    {
                        throw new Exception("新增日志失败！");
                    }
                }
                else
                {
                    // Only DATA_WRONG is returned, holding the bill and invoice numbers the caller
                    // must confirm before calling again with CONFIRM = "1".
                    rt["DATA_WRONG"] = dtWrongData;
                    return rt;
                }
            }
            #endregion
            #region 更新发票汇总主单状态
            //更新发票汇总主单状态[40-已开票]
            sql = @"UPDATE T_VE_BU_INV_COLLECT_M A
                           SET A.ASTATUS           = '40',
                               A.INVOICE_NO        = @INVOICE_NO  /*发票号码*/,
                               A.INVOICE_DATE      = TO_DATE(@INVOICE_DATE,'YYYY-MM-DD')/*发票日期*/,
                               A.MODIFIER          = @USER_ID /*最后更新人员*/,
                               A.UPDATE_CONTROL_ID = SYS_GUID(),
                               A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/
                         WHERE A.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID
                           AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            // One UPDATE runs per staged row. It matches only when the row's UPDATE_CONTROL_ID
            // still equals the stored one, and the new SYS_GUID() it writes means a stale or
            // repeated value affects zero rows and raises a ConcurrencyException.
            foreach (DataRow dr in dt.Rows)
            {
                pDic.Clear();
                pDic["USER_ID"] = dicData["USER_ID"].ToString();
                pDic["INVOICE_NO"] = dr["INVOICE_NO"].ToString();
                pDic["INVOICE_DATE"] = dr["INVOICE_DATE"].ToString();
                pDic["COLLECT_INVOICE_M_ID"] = dr["COLLECT_INVOICE_M_ID"].ToString();
                pDic["UPDATE_CONTROL_ID"] = dr["UPDATE_CONTROL_ID"].ToString();
                i = SqlQueryParser.Update(sql, pDic, tran, "USER_ID", "INVOICE_NO", "INVOICE_DATE", "COLLECT_INVOICE_M_ID", "UPDATE_CONTROL_ID");
                if (i < 1)   //数据未更改
                {
                    throw new ConcurrencyException();
                }
            }
            #endregion
            #region 同步数据录入
            // These are the values bound to the import INSERT; they come from the joined query, so
            // amounts and names fall back to the master's values where the SELECT says so.
            string[] parms2 = { "INVOICE_NO", "CAR_BRAND_CODE", "COLLECT_BILL_NO", "INVOICE_DATE", "GROU_MONEY", "GROUP_NOTAX_MONEY", "GROUP_TAX", "COLLECT_NUM", "USER_ID", "RET_AMOUNT", "RET_AMOUNT_TAX", "PNAME", "CAR_TYPE_PRICE", "CAR_TYPE_TAX" };
            foreach (DataRow dr in dt.Rows)
            {
                pDic.Clear();
                foreach (string column in parms2)
                {
                    // Only columns present in the query result are copied.
                    if (dt.Columns.Contains(column)) pDic[column] = dr[column].ToString();
                }
                // The operator is set after the copy loop so that it always comes from the
                // caller's dicData.
                pDic["USER_ID"] = dicData["USER_ID"].ToString();
                // An empty IMPORT_ID means no import row exists for this bill and invoice number,
                // so a new one is inserted; otherwise the existing row is updated.
                if (dr["IMPORT_ID"].ToString() == "")
                {
                    // A new import row gets SYS_GUID() values for both its id and its concurrency
                    // field, and MODEL_NAME is fixed to 'VE'.
                    i = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_INVOICE_IMPORT(IMPORT_ID,                    
                            CAR_BRAND_CODE,
                            INVOICE_NO,
                            COLLECT_BILL_NO,
                            INVOICE_DATE,
                            GROU_MONEY,
                            GROUP_NOTAX_MONEY,
                            GROUP_TAX,
                            COLLECT_NUM,
                            CREATOR,
                            CREATED_DATE,
                            MODIFIER,
                            LAST_UPDATED_DATE,
                            UPDATE_CONTROL_ID,
                            RET_AMOUNT,
	                        RET_AMOUNT_TAX	,
	                        PNAME,	
	                        CAR_TYPE_PRICE	,
	                        CAR_TYPE_TAX,
                            MODEL_NAME
                            )
                            VALUES(SYS_GUID(),/*导入记录ID*/
                            @CAR_BRAND_CODE,/*品牌编码*/
                            @INVOICE_NO,/*发票号 8位发票号*/
                            @COLLECT_BILL_NO,/*申请单号*/
                            TO_DATE(@INVOICE_DATE, 'YYYY-MM-DD'),/*开票日期*/
                            @GROU_MONEY,/*总金额*/
                            @GROUP_NOTAX_MONEY,/*不含税金额*/
                            @GROUP_TAX,/*税额*/
                            @COLLECT_NUM,/*数量*/
                            @USER_ID,/*创建人*/
                            SYSDATE,/*创建时间*/
                            @USER_ID,/*最后更新人员*/
                            SYSDATE,/*最后更新时间*/
                            SYS_GUID(), /*并发控制字段*/
                            @RET_AMOUNT,/*折扣返利金额*/
	                        @RET_AMOUNT_TAX	,/*折扣返利税额*/
	                        @PNAME	,/*14位车型码*/
	                        @CAR_TYPE_PRICE	,/*车型金额*/
	                        @CAR_TYPE_TAX ,/*车型税额*/
                            'VE'
                            )", pDic, tran, parms2);
                    // A failed insert aborts the call with the earlier writes still pending in the
                    // caller's transaction.
                    if (i < 1)
                    {
                        throw new Exception("新增数据失败！");
                    }
                }
                else
                {
                    // The id found by the subquery is the only key of the UPDATE below; no
                    // concurrency value is checked here.
                    pDic["IMPORT_ID"] = dr["IMPORT_ID"].ToString();
                    // Only the three amounts and the audit fields are rewritten; invoice number,
                    // date, brand and the car-type columns of an existing import row are left as
                    // they are.
                    sql = @"UPDATE T_VE_DB_INVOICE_IMPORT A
               SET A.GROU_MONEY        = @GROU_MONEY /*总金额*/,
                   A.GROUP_NOTAX_MONEY = @GROUP_NOTAX_MONEY /*不含税金额*/,
                   A.GROUP_TAX         = @GROUP_TAX /*税额*/,
                   A.LAST_UPDATED_DATE = sysdate /*最后更新时间*/,
                   A.UPDATE_CONTROL_ID = sys_guid() /*并发控制字段*/,
                   A.MODIFIER          = @USER_ID
             WHERE 1 = 1
               AND A.IMPORT_ID = @IMPORT_ID";
                    i = SqlQueryParser.Update(sql, pDic, tran, "GROU_MONEY", "GROUP_NOTAX_MONEY", "GROUP_TAX", "USER_ID", "IMPORT_ID");
                    // Zero rows means the import row found moments earlier no longer matched its
                    // IMPORT_ID.
                    if (i < 1)
                    {
                        throw new Exception("更新数据失败！");
                    }
                }
            }
            #endregion
            #region [更新临时表数据状态]
            // This final step closes the batch: rows of this BID still at STATUS 0 move to 1.
            // REMARK is replaced with the caller's REMARK, which dicData must contain, and the
            // GUID marker is lost. The returned row count is not checked.
            pDic.Clear();
            pDic["BID"] = bid;
            pDic["REMARK"] = dicData["REMARK"].ToString();
            sql = @"UPDATE T_VE_DB_INVOICE_IMPORT_BAK SET STATUS='1',REMARK=@REMARK 
            WHERE STATUS='0' AND BID = @BID";
            SqlQueryParser.Update(sql, pDic, tran, "BID", "REMARK");
            #endregion
            // On success rt is empty; a caller can tell success from a confirmation request by the
            // missing DATA_WRONG key.
            return rt;
        }

        /// <summary>
        /// 修改主机厂发票的主单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateHostInvoiceMain(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Input keys are wrapped in '#', such as "#USER_ID#", and the keys of the result use
            // the same form.
            IDictionary<string, object> rt = new Dictionary<string, object>();
            string strNotice = string.Empty;        //操作提示
            int iRes = 0;

            #region [参数检查]

            if (!dicData.ContainsKey("#INV_APPLY_M_ID#") || string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID#"]))
            {
                throw new DataAccessException("发票主单ID为空");
            }

            if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("并发控制值为空");
            }

            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }

            // A missing transport cost defaults to "0". This writes into the caller's dictionary,
            // so the default is visible to the caller afterwards.
            if (!dicData.ContainsKey("#TRANSPORT_COST#"))
            {
                dicData["#TRANSPORT_COST#"] = "0";
            }

            if (!dicData.ContainsKey("#INV_APPLY_AMOUNT#") || string.IsNullOrEmpty(dicData["#INV_APPLY_AMOUNT#"]))
            {
                throw new DataAccessException("发票金额为空");
            }

            // Only an amount of exactly zero is rejected here, so negative amounts pass; the
            // amount is converted with NumberHelper.ToDecimal.
            if (NumberHelper.ToDecimal(dicData["#INV_APPLY_AMOUNT#"]) == 0)
            {
                throw new DataAccessException("发票金额等于0");
            }

            if (NumberHelper.ToDecimal(dicData["#TRANSPORT_COST#"]) <= 0)
            {
            }

            #endregion

            Dictionary<string, string> dicParam = new Dictionary<string, string>();

            // Trim removes the '#' at both ends, so "#INV_APPLY_M_ID#" becomes the parameter name
            // INV_APPLY_M_ID used in the SQL.
            foreach (var item in dicData.Keys)
            {
                dicParam[item.Trim(new char[] { '#' })] = dicData[item];
            }

            StringBuilder sbSql = new StringBuilder();

            #region [编写sql]

            // The row must be enabled, still have apply status '1', and carry the concurrency
            // value the caller read. Its UPDATE_CONTROL_ID is then renewed, so a second update
            // with the same old value matches nothing.
            sbSql.Append(@"UPDATE T_VE_BU_INV_APPLY_M A /*主机厂发票主单*/
                           SET A.TRANSPORT_COST    = @TRANSPORT_COST, /*运费*/
                               A.INV_APPLY_AMOUNT  = @INV_APPLY_AMOUNT, /*发票申请单总金额*/
                               A.MODIFIER          = @USER_ID, /*最后更新人员*/
                               A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                               A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                           AND A.INVOICE_APPLY_STATUS = '1'
                           AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                           AND A.INV_APPLY_M_ID = @INV_APPLY_M_ID");
            #endregion

            iRes = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, new string[] { "TRANSPORT_COST", "INV_APPLY_AMOUNT", "USER_ID", "UPDATE_CONTROL_ID", "INV_APPLY_M_ID" });

            // Any count other than exactly one is reported as a concurrency conflict, whether
            // nothing matched or more than one row did.
            if (iRes != 1)
            {
                throw new ConcurrencyException("修改主机厂发票的主单失败");
            }

            rt[MessageType.消息返回标记] = "1";
            rt[MessageType.用户提醒信息] = "修改主机厂发票的主单成功！";
            // The master id is handed back under its '#' key so the caller can chain it into the
            // detail update.
            rt["#INV_APPLY_M_ID#"] = dicData["#INV_APPLY_M_ID#"];

            return rt;
        }

        /// <summary>
        /// 修改主机厂发票的主单（发票申请单编号）
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string UpdateHostInvoiceMainByApplyNo(DbTransaction tran, IDictionary<string, string> dicData)
        {
            double value;
            // Unlike UpdateHostInvoiceMain, this method uses plain keys without '#' and validates
            // nothing but the amount format. double.TryParse uses the current culture, and a
            // missing key throws a KeyNotFoundException.
            if (!double.TryParse(dicData["INV_APPLY_AMOUNT"], out value))
                throw new Exception("@金额“" + dicData["INV_APPLY_AMOUNT"] + "”格式不对！");
            StringBuilder sbSql = new StringBuilder();
            #region [编写sql]

            // The row is found by its apply number instead of by id and concurrency value; it must
            // still be enabled and at apply status '1'.
            sbSql.Append(@"UPDATE T_VE_BU_INV_APPLY_M A /*主机厂发票主单*/
                           SET A.TRANSPORT_COST    = @TRANSPORT_COST, /*运费*/
                               A.INV_APPLY_AMOUNT  = @INV_APPLY_AMOUNT, /*发票申请单总金额*/
                               A.MODIFIER          = @USER_ID, /*最后更新人员*/
                               A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                               A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                           AND A.INVOICE_APPLY_STATUS = '1'
                           AND A.INVOICE_APPLY_NO = @INVOICE_APPLY_NO");
            #endregion

            // dicData is bound directly, so its keys must already match the parameter names
            // without '#'.
            int iRes = SqlQueryParser.Update(sbSql.ToString(), dicData, tran, new string[] { "TRANSPORT_COST", "INV_APPLY_AMOUNT", "USER_ID", "INVOICE_APPLY_NO" });

            // The same "does not exist" message covers zero matches, more than one match, and a
            // row that exists but is disabled or not at status '1'.
            if (iRes != 1)
            {
                throw new Exception("@发票号“"+dicData["INVOICE_APPLY_NO"]+"”不存在！");
            }
            return "";
        }

        /// <summary>
        /// 修改主机厂发票的明细单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateHostInvoiceDetail(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Works like UpdateHostInvoiceMain but on the detail table, keyed by both the detail
            // and the master id.
            IDictionary<string, object> rt = new Dictionary<string, object>();
            string strNotice = string.Empty;        //操作提示
            int iRes = 0;

            #region [参数检查]

            if (!dicData.ContainsKey("#INV_APPLY_M_ID#") || string.IsNullOrEmpty(dicData["#INV_APPLY_M_ID#"]))
            {
                throw new DataAccessException("发票主单ID为空");
            }

            if (!dicData.ContainsKey("#INV_APPLY_D_ID#") || string.IsNullOrEmpty(dicData["#INV_APPLY_D_ID#"]))
            {
                throw new DataAccessException("发票明细单ID为空");
            }

            if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("并发控制值为空");
            }

            if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"]))
            {
                throw new DataAccessException("操作人为空");
            }

            if (!dicData.ContainsKey("#INVOICE_AMOUNT#") || string.IsNullOrEmpty(dicData["#INVOICE_AMOUNT#"]))
            {
                throw new DataAccessException("发票金额为空");
            }

            // The detail amount must be strictly positive, while the master check above rejects
            // only exactly zero.
            if (NumberHelper.ToDecimal(dicData["#INVOICE_AMOUNT#"]) <= 0)
            {
                throw new DataAccessException("发票金额必须大于0！");
            }

            #endregion

            Dictionary<string, string> dicParam = new Dictionary<string, string>();

            foreach (var item in dicData.Keys)
            {
                // Strips the surrounding '#' from each key to form the parameter names, as in the
                // master update.
                dicParam[item.Trim(new char[] { '#' })] = dicData[item];
            }

            StringBuilder sbSql = new StringBuilder();

            #region [编写sql]

            // Besides the amount, this resets the detail's INVOICE_APPLY_STATUS to '1'; the row
            // must match detail id, master id and the current concurrency value.
            sbSql.Append(@"UPDATE T_VE_BU_INV_APPLY_D A /*主机厂发票明细单*/
                           SET A.INVOICE_APPLY_STATUS = '1', /*发票申请单状态*/
                               A.INVOICE_AMOUNT       = @INVOICE_AMOUNT, /*发票金额*/
                               A.MODIFIER             = @USER_ID, /*最后更新人员*/
                               A.LAST_UPDATED_DATE    = SYSDATE, /*最后更新时间*/
                               A.UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                           AND A.INV_APPLY_D_ID = @INV_APPLY_D_ID
                           AND A.INV_APPLY_M_ID = @INV_APPLY_M_ID
                           AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
            #endregion

            iRes = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, new string[] { "INVOICE_AMOUNT", "INV_APPLY_D_ID", "USER_ID", "UPDATE_CONTROL_ID", "INV_APPLY_M_ID" });

            // Zero rows, and in principle more than one, are both reported as a concurrency
            // failure.
            if (iRes != 1)
            {
                throw new ConcurrencyException("修改主机厂发票的明细单失败");
            }

            rt[MessageType.消息返回标记] = "1";
            rt[MessageType.用户提醒信息] = "修改主机厂发票的明细单成功！";
            rt["#INV_APPLY_D_ID#"] = dicData["#INV_APPLY_D_ID#"];

            return rt;
        }

        /// <summary>
        /// 修改主机厂发票的明细单（发票申请单编号）
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string UpdateHostInvoiceDetailByApplyNo(DbTransaction tran, IDictionary<string, string> dicData)
        {
            double value;
            // Only the amount's format is checked, with the current culture; INVOICE_APPLY_NO and
            // USER_ID must be present under plain keys.
            if (!double.TryParse(dicData["INVOICE_AMOUNT"], out value))
                throw new Exception("@金额“" + dicData["INVOICE_AMOUNT"] + "”格式不对！");
            StringBuilder sbSql = new StringBuilder();
            #region [编写sql]

            // EXISTS matches every enabled detail row whose master carries the given apply number,
            // so this one statement can update several rows.
            sbSql.Append(@"UPDATE T_VE_BU_INV_APPLY_D A /*主机厂发票明细单*/
                           SET A.INVOICE_APPLY_STATUS = '1', /*发票申请单状态*/
                               A.INVOICE_AMOUNT       = @INVOICE_AMOUNT, /*发票金额*/
                               A.MODIFIER             = @USER_ID, /*最后更新人员*/
                               A.LAST_UPDATED_DATE    = SYSDATE, /*最后更新时间*/
                               A.UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                           AND EXISTS (SELECT 0
                                          FROM T_VE_BU_INV_APPLY_M M
                                         WHERE A.INV_APPLY_M_ID = M.INV_APPLY_M_ID
                                           AND M.INVOICE_APPLY_NO = @INVOICE_APPLY_NO)");
            #endregion

            int iRes = SqlQueryParser.Update(sbSql.ToString(), dicData, tran, new string[] { "INVOICE_AMOUNT", "INVOICE_APPLY_NO", "USER_ID" });

            // The call succeeds only when exactly one detail row was updated. With two enabled
            // details the count is 2 and this throws, while both updates remain in the caller's
            // transaction.
            if (iRes != 1)
            {
                throw new Exception(string.Format("@未找到申请单号“{0}”对应的明细数据，请检查数据！", dicData["INVOICE_APPLY_NO"]));
            }

            return "";
        }

        /// <summary>
        /// 发票申请单审核
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string ApplyBillAudit(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The new INVOICE_APPLY_STATUS comes from the caller, so this one statement can serve
            // any audit outcome; the row must still carry the caller's UPDATE_CONTROL_ID.
            string updateSql = @"UPDATE T_VE_BU_INV_APPLY_M
                               SET CHECK_EMP_ID         = @CHECK_EMP_ID,
                                   CHECK_DATE           = SYSDATE,
                                   MODIFIER             = @MODIFIER,
                                   INVOICE_APPLY_STATUS = @INVOICE_APPLY_STATUS, /*审核状态*/
                                   LAST_UPDATED_DATE    = SYSDATE,
                                   UPDATE_CONTROL_ID    = SYS_GUID()
                             WHERE INV_APPLY_M_ID = @INV_APPLY_M_ID
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID ";
            string[] arrayKey = new string[] { "CHECK_EMP_ID", "MODIFIER", "INVOICE_APPLY_STATUS", "INV_APPLY_M_ID", "UPDATE_CONTROL_ID" };
            int iRes = SqlQueryParser.Update(updateSql, dicParam, tran, arrayKey);
            // Only a zero count is treated as a conflict here, unlike the update methods above,
            // which require exactly one row.
            if (iRes == 0)
            {
                throw new EVRILIO.Tools.ConcurrencyException();
            }
            return string.Empty;
        }
    }
}
