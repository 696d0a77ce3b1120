/*
 * Batch-adjusts the car unit price on collect-invoice detail rows inside a transaction supplied by
 * the caller, then recomputes the amounts that depend on that price on the detail, master and
 * invoice-apply tables; it also supplies an export query and a price-change log insert.
 * BatchAdjustCollectCarPrice works in one of two modes: input rows keyed by master ID get a fixed
 * price or a price difference taken from dicData, while input rows keyed by bill number and
 * 18-digit config code are validated and priced from the row itself. Each detail update is guarded
 * by an optimistic check on UPDATE_CONTROL_ID and stamps one GUID shared by the whole call. The
 * set-based updates that follow find the touched rows by that GUID, so they must run after the
 * per-row loop. Each successful row update is logged through AddAdjustPriceLog on the same
 * transaction.
 */
using EVRILIO.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DHostInvoice_New
    {
        /// <summary>
        /// Returns an empty string on success and reports every validation or concurrency failure
        /// by throwing, so rolling back tran is left to the caller. dicData must hold a DataTable
        /// under "DATA" and a "USER_ID"; "CAR_PRICE" and "CAR_PRICE_DIFF" are read only in
        /// master-ID mode.
        /// </summary>
        public string BatchAdjustCollectCarPrice(DbTransaction tran, IDictionary<string, object> dicData)
        {
            //执行SQL条数
            int iExe = 0;

            // If "DATA" is not a DataTable, the as-cast yields null and dt.Rows below throws.
            DataTable dt = dicData["DATA"] as DataTable;
            //初始化修改控制ID   用于后续修改时间查询
            string strUpdateId = StringHelper.GetGUID();
            // Reused as the parameter set for every update and cleared after each row.
            IDictionary<string, string> ExecDic = new Dictionary<string, string>();
            foreach (DataRow dr in dt.Rows)
            {
                DataTable tb;
                SqlQueryParser pager;
                // The mode is chosen by whether the column exists in the table, so every input row
                // takes the same branch.
                if (dt.Columns.Contains("COLLECT_INVOICE_M_ID"))
                {
                    pager = new SqlQueryParser();
                    pager.Sql($@"
                    SELECT A.COLLECT_INVOICE_D_ID,
                            A.UPDATE_CONTROL_ID,
                            A.CAR_CONFIG_ID,
                            A.CAR_PRICE,
                            A.CAR_PRICE AS CAR_PRICE_OLD
                        FROM T_VE_BU_INV_COLLECT_D A
                        WHERE A.IS_ENABLE = '1'
                        AND A.COLLECT_INVOICE_M_ID = '{dr["COLLECT_INVOICE_M_ID"].ToString().Replace("'", "''")}'");
                    // CAR_PRICE_OLD is a second copy of the stored price, kept so that the
                    // difference and the log message still have the original once CAR_PRICE is
                    // overwritten.
                    tb = pager.Query(new Dictionary<string, string>());
                    foreach (DataRow ROW in tb.Rows)
                    {
                        // These values come from dicData, not from dr, so every master row in the
                        // batch gets the same price or difference.
                        if (dicData.ContainsKey("CAR_PRICE") && !string.IsNullOrEmpty(dicData["CAR_PRICE"].ToString()))
                        {
                            ROW["CAR_PRICE"] = dicData["CAR_PRICE"].ToString();
                        }
                        // Applied after CAR_PRICE, so the difference wins when both are given. For
                        // example, old 100000 and diff 2000 gives 98000. If neither key is present
                        // the price stays as read, but the row is still re-stamped below.
                        if (dicData.ContainsKey("CAR_PRICE_DIFF") && !string.IsNullOrEmpty(dicData["CAR_PRICE_DIFF"].ToString()))
                        {
                            ROW["CAR_PRICE"] = (Convert.ToDecimal(ROW["CAR_PRICE_OLD"]) - Convert.ToDecimal(dicData["CAR_PRICE_DIFF"])).ToString();
                        }
                    }
                }
                else
                {
                    // Bill number and config code are both required in this mode; the bill number
                    // is checked first.
                    if (string.IsNullOrEmpty(dr["COLLECT_BILL_NO"].ToString()))
                    {
                        throw new Exception("@汇总单号不能为空！");
                    }
                    if (string.IsNullOrEmpty(dr["CAR_CONFIG_CODE"].ToString()))
                    {
                        throw new Exception("@车型18位码不能为空！");
                    }
                    pager = new SqlQueryParser();
                    // Selecting two scalar subqueries from DUAL always returns one row. A missing
                    // match comes back as null, which ToString turns into "", and the checks below
                    // rely on that.
                    pager.Sql($@"
                    SELECT (SELECT CC.CAR_CONFIG_ID
                              FROM MDM.T_MDM_VE_CAR_CONFIG CC
                             WHERE CC.IS_ENABLE = '1'
                               AND CC.CAR_CONFIG_CODE = '{dr["CAR_CONFIG_CODE"].ToString().Replace("'", "''")}') CAR_CONFIG_ID,
                           (SELECT CM.COLLECT_BILL_NO
                              FROM VE.T_VE_BU_INV_COLLECT_M CM
                             WHERE CM.IS_ENABLE = '1'
                               AND CM.COLLECT_BILL_NO = '{dr["COLLECT_BILL_NO"].ToString().Replace("'", "''")}') COLLECT_BILL_NO
                      FROM DUAL");
                    tb = pager.Query(new Dictionary<string, string>());
                    if (tb == null || tb.Rows[0]["COLLECT_BILL_NO"].ToString() == "")
                    {
                        throw new Exception($"@不存在汇总单号“{dr["COLLECT_BILL_NO"]}”，请检查！");
                    }
                    if (tb == null || tb.Rows[0]["CAR_CONFIG_ID"].ToString() == "")
                    {
                        throw new Exception($"@查询不到18位码“{dr["CAR_CONFIG_CODE"]}”，请检查！");
                    }
                    pager.Clear();
                    pager.Sql(@"
                    SELECT A.COLLECT_INVOICE_D_ID,
                           A.UPDATE_CONTROL_ID,
                           B.ASTATUS,
                           B.CUST_TYPE,
                           A.CAR_PRICE,
                           A.CAR_PRICE AS CAR_PRICE_OLD
                      FROM T_VE_BU_INV_COLLECT_D A, T_VE_BU_INV_COLLECT_M B
                     WHERE A.COLLECT_INVOICE_M_ID = B.COLLECT_INVOICE_M_ID
                       AND B.IS_ENABLE = '1'");
                    pager.Sql($" AND A.CAR_CONFIG_ID = '{tb.Rows[0]["CAR_CONFIG_ID"].ToString().Replace("'", "''")}'");
                    pager.Sql($" AND B.COLLECT_BILL_NO = '{dr["COLLECT_BILL_NO"].ToString().Replace("'", "''")}'");
                    tb = pager.Query(new Dictionary<string, string>());
                    if (tb == null || tb.Rows.Count == 0)
                    {
                        throw new Exception($"@第{dr["ROWNO"]}行，查询不到汇总单号“{dr["COLLECT_BILL_NO"]}”和18位码“{dr["CAR_CONFIG_CODE"]}”对应的数据！");
                    }
                    // Only ASTATUS "20" is treated as editable; any other status rejects the row
                    // as already audited.
                    if (tb.Rows[0]["ASTATUS"].ToString() != "20")
                    {
                        throw new Exception($"@汇总单号“{dr["COLLECT_BILL_NO"]}”已审核，无法修改金额！");
                    }
                    foreach (DataRow ROW in tb.Rows)
                    {
                        // The new price comes from the input row and is applied to every detail
                        // line with that config code under that bill.
                        ROW["CAR_PRICE"] = dr["CAR_PRICE"].ToString();
                    }
                }
                // Shared by both modes: each collected detail row is written one at a time.
                foreach (DataRow ROW in tb.Rows)
                {
                    ExecDic["USER_ID"] = dicData["USER_ID"].ToString();
                    ExecDic["COLLECT_INVOICE_D_ID"] = ROW["COLLECT_INVOICE_D_ID"].ToString();
                    ExecDic["UPDATE_CONTROL_ID"] = ROW["UPDATE_CONTROL_ID"].ToString();
                    ExecDic["NEW_UPDATE_CONTROL_ID"] = strUpdateId;
                    ExecDic["CAR_PRICE"] = ROW["CAR_PRICE"].ToString();
                    // Matching on the old UPDATE_CONTROL_ID makes the update affect zero rows if
                    // the row changed after it was read. The NVL sets PRE_CAR_PRICE only while it
                    // is null, so it keeps the earliest price.
                    string sql = $@"UPDATE T_VE_BU_INV_COLLECT_D A
                           SET A.PRE_CAR_PRICE     = NVL(A.PRE_CAR_PRICE, A.CAR_PRICE),
                               A.CAR_PRICE         = @CAR_PRICE /*单价（车价）*/,
                               A.MODIFIER          = @USER_ID /*最后更新人员*/,
                               A.UPDATE_CONTROL_ID = @NEW_UPDATE_CONTROL_ID,
                               A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/
                         WHERE A.COLLECT_INVOICE_D_ID = @COLLECT_INVOICE_D_ID
                           AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";

                    int iUpdated = SqlQueryParser.Update(sql, ExecDic, tran, "COLLECT_INVOICE_D_ID", "UPDATE_CONTROL_ID", "USER_ID", "CAR_PRICE", "NEW_UPDATE_CONTROL_ID");
                    if (iUpdated == 0)
                    {
                        throw new ConcurrencyException();
                    }
                    else
                    {
                        iExe++;
                    }
                    // Added after the update only for the log message; it is not one of the bound
                    // parameters.
                    ExecDic["CAR_PRICE_OLD"] = ROW["CAR_PRICE_OLD"].ToString();
                    // 金额调整记录日志
                    AddAdjustPriceLog(tran, ExecDic);
                    // Clearing here means USER_ID and the other keys must be set again on each
                    // iteration.
                    ExecDic.Clear();
                }
            }
            #region  更新总金额不含税和税额 
            // After the loop ExecDic is empty, so the batch GUID is the only parameter of the bulk
            // statements.
            ExecDic["UPDATE_CONTROL_ID"] = strUpdateId;
            // Recomputes each stamped row. For example QTY 2, price 100000 and master TAX_RATE
            // 0.13 give a total of 200000, a pre-tax amount of about 176991.15 and tax of about
            // 23008.85; a null rate falls back to 0.17. SET expressions see pre-update values, so
            // PRE_TOTAL_MONEY_ALL captures the old total when it is still null.
            string UpdateSqlD = $@"UPDATE T_VE_BU_INV_COLLECT_D A
               SET A.TOTAL_MONEY_ALL     = NVL(A.QTY, 0) * A.CAR_PRICE /*总金额（含税，折扣金额）*/,
                   A.TOTAL_MONEY_NOTAX   = NVL(A.QTY, 0) * A.CAR_PRICE /
                                           (1 + NVL((SELECT TO_NUMBER(MAX(M.TAX_RATE))
                                                      FROM T_VE_BU_INV_COLLECT_M M
                                                     WHERE M.COLLECT_INVOICE_M_ID =
                                                           A.COLLECT_INVOICE_M_ID),
                                                    0.17)) /*金额（不含税）*/,
                   A.TAX_MONEY           = NVL(A.QTY, 0) * A.CAR_PRICE -
                                           (NVL(A.QTY, 0) * A.CAR_PRICE /
                                            (1 + NVL((sELECT TO_NUMBER(MAX(M.TAX_RATE))
                                                       FROM T_VE_BU_INV_COLLECT_M M
                                                      WHERE M.COLLECT_INVOICE_M_ID =
                                                            A.COLLECT_INVOICE_M_ID),
                                                     0.17))) /*税额*/,
                   A.PRE_CAR_PRICE       = NVL(A.PRE_CAR_PRICE, A.CAR_PRICE),
                   A.PRE_TOTAL_MONEY_ALL = NVL(A.PRE_TOTAL_MONEY_ALL, TOTAL_MONEY_ALL),
                   A.LAST_UPDATED_DATE   = SYSDATE /*最后更新时间*/
             WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";

            int iResult = SqlQueryParser.Update(UpdateSqlD, ExecDic, tran, "UPDATE_CONTROL_ID");
            // If two input rows update the same detail row, iExe exceeds the number of distinct
            // stamped rows and this throws.
            if (iResult < iExe)
            {
                throw new ConcurrencyException();
            }
            // For each master that has a stamped detail, re-sums the totals from its enabled
            // details, replaces the master's control ID with SYS_GUID() and sets IS_EDITED.
            // INV_AMOUNT and TOTAL_MONEY_ALL both receive the sum of TOTAL_MONEY_ALL.
            string UpdateSqlM = $@"UPDATE T_VE_BU_INV_COLLECT_M A
               SET A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                   A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                   A.INV_AMOUNT       =
                   (SELECT SUM(D.TOTAL_MONEY_ALL)
                      FROM T_VE_BU_INV_COLLECT_D D
                     WHERE D.COLLECT_INVOICE_M_ID = A.COLLECT_INVOICE_M_ID
                       AND D.IS_ENABLE = '1'), /*总金额*/
                   A.TOTAL_MONEY_NOTAX =
                   (SELECT SUM(D.TOTAL_MONEY_NOTAX)
                      FROM T_VE_BU_INV_COLLECT_D D
                     WHERE D.COLLECT_INVOICE_M_ID = A.COLLECT_INVOICE_M_ID
                       AND D.IS_ENABLE = '1'), /*金额（不含税）*/
                   A.TOTAL_MONEY_ALL  =
                   (SELECT SUM(D.TOTAL_MONEY_ALL)
                      FROM T_VE_BU_INV_COLLECT_D D
                     WHERE D.COLLECT_INVOICE_M_ID = A.COLLECT_INVOICE_M_ID
                       AND D.IS_ENABLE = '1'), /*总金额*/
                   A.TAX_MONEY        =
                   (SELECT SUM(D.TAX_MONEY)
                      FROM T_VE_BU_INV_COLLECT_D D
                     WHERE D.COLLECT_INVOICE_M_ID = A.COLLECT_INVOICE_M_ID
                       AND D.IS_ENABLE = '1'), /*税额*/
                   A.IS_EDITED         = '1' /*修改状态*/
             WHERE A.COLLECT_INVOICE_M_ID IN
                   (SELECT B.COLLECT_INVOICE_M_ID
                      FROM T_VE_BU_INV_COLLECT_D B
                     WHERE B.IS_ENABLE = '1'
                       AND B.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                     GROUP BY B.COLLECT_INVOICE_M_ID)
            ";

            iResult = SqlQueryParser.Update(UpdateSqlM, ExecDic, tran, "UPDATE_CONTROL_ID");
            // Also fires when nothing was stamped, for example empty DATA or no matching details,
            // so an empty batch throws.
            if (iResult < 1)
            {
                throw new ConcurrencyException();
            }
            #endregion



            #region 更新发票申请金额
            //商品车换车型需要修改对应的申请单的金额
            string updateApplyMSql = $@"UPDATE T_VE_BU_INV_APPLY_M A
               SET A.INV_APPLY_AMOUNT = nvl((SELECT SUM(B.INVOICE_AMOUNT)
                                              FROM T_VE_BU_INV_APPLY_D B
                                             WHERE B.INV_APPLY_M_ID = A.INV_APPLY_M_ID
                                               AND B.IS_ENABLE = '1'),
                                            A.INV_APPLY_AMOUNT)
             WHERE A.IS_ENABLE = '1'
               AND A.COLLECT_INVOICE_ID in
                   (SELECT B.COLLECT_INVOICE_M_ID
                      FROM T_VE_BU_INV_COLLECT_D B
                     WHERE B.IS_ENABLE = '1'
                       AND B.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                     GROUP BY B.COLLECT_INVOICE_M_ID)";
            //执行更新发票申请单金额方法
            iResult = SqlQueryParser.Update(updateApplyMSql, ExecDic, tran, "UPDATE_CONTROL_ID");
            #endregion
            // Sets each apply detail's INVOICE_AMOUNT to the highest CAR_PRICE among collect
            // details of the linked master that share its config, keeping the old value when none
            // match. Neither apply update checks its row count. The apply master sum above ran
            // before this statement, so it reflects INVOICE_AMOUNT as it stood before it.
            string updateApplyDSql = $@"UPDATE T_VE_BU_INV_APPLY_D A
               SET A.INVOICE_AMOUNT = NVL((SELECT MAX(CD.CAR_PRICE)
                                            FROM T_VE_BU_INV_COLLECT_D CD,
                                                 T_VE_BU_INV_COLLECT_M CM,
                                                 T_VE_BU_INV_APPLY_M   AM
                                           WHERE CD.COLLECT_INVOICE_M_ID =
                                                 CM.COLLECT_INVOICE_M_ID
                                             AND CM.COLLECT_INVOICE_M_ID =
                                                 AM.COLLECT_INVOICE_ID
                                             AND AM.INV_APPLY_M_ID = A.INV_APPLY_M_ID
                                             AND CD.CAR_CONFIG_ID = A.CAR_CONFIG_ID),
                                          A.INVOICE_AMOUNT)
             WHERE A.INV_APPLY_M_ID IN
                   (SELECT M.INV_APPLY_M_ID
                      FROM T_VE_BU_INV_COLLECT_D B, T_VE_BU_INV_APPLY_M M
                     WHERE B.IS_ENABLE = '1'
                       AND B.COLLECT_INVOICE_M_ID = M.COLLECT_INVOICE_ID
                       AND B.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                     GROUP BY M.INV_APPLY_M_ID)";
            //执行更新发票申请单金额方法
            iResult = SqlQueryParser.Update(updateApplyDSql, ExecDic, tran, "UPDATE_CONTROL_ID");
            // Success has no payload; errors surface only as exceptions.
            return "";
        }

        /// <summary>
        /// 批量调整开票价-导出excel方法
        /// </summary>
        public IDictionary<string, object> ExportAlterAmtData(IDictionary<string, string> dicData)
        {
            // Builds rows for an export of applicant name, bill number, config code and car price
            // from joined master, detail and config rows.
            SqlQueryParser pager = new SqlQueryParser();
            // DECODE picks the name source: for CUST_TYPE '2' it takes the customer name from the
            // dealer-customer table, and otherwise the dealer short name.
            pager.Sql(@"SELECT DECODE(M.CUST_TYPE,
                          '2',
                          (SELECT CI.CUST_NAME
                             FROM T_MDM_DLR_CUST_INFO CI
                            WHERE CI.DLR_CUST_NO = M.APPLY_DLR_ID),
                          (SELECT E.DLR_SHORT_NAME
                             FROM T_MDM_ORG_DLR E
                            WHERE E.DLR_ID = M.APPLY_DLR_ID)) APPLY_DLR_NAME,
                   M.COLLECT_BILL_NO,
                   C.CAR_CONFIG_CODE,
                   D.CAR_PRICE
              FROM T_VE_BU_INV_COLLECT_M M,
                   T_VE_BU_INV_COLLECT_D D,
                   T_MDM_VE_CAR_CONFIG   C
             WHERE M.COLLECT_INVOICE_M_ID = D.COLLECT_INVOICE_M_ID
               AND C.CAR_CONFIG_ID = D.CAR_CONFIG_ID");
            // With no list, no bill-number filter is added and every joined row is returned.
            if (dicData.ContainsKey("COLLECT_BILL_NO_LIST") && !string.IsNullOrEmpty(dicData["COLLECT_BILL_NO_LIST"]))
            {
                //将COLLECT_BILL_NO_LIST切割多个字符串，or In 查询
                pager.Sql(StringHelper.GetQueryConditionUseOr(dicData["COLLECT_BILL_NO_LIST"], "M.COLLECT_BILL_NO", 600));
            }
            Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();
            DataTable tb = pager.Query(dicData, null);
            // The table is returned under StaticConstant.DT_RESULT for the caller to turn into the
            // export.
            keyValuePairs[StaticConstant.DT_RESULT] = tb;
            return keyValuePairs;
        }

        /// <summary>
        /// Expects COLLECT_INVOICE_D_ID, CAR_PRICE_OLD, CAR_PRICE and USER_ID in dicData; a missing
        /// key throws when the message is formatted.
        /// </summary>
        public void AddAdjustPriceLog(DbTransaction tran, IDictionary<string,string> dicData)
        {
            // Only the formatted message is bound; every other column value is fixed in the SQL.
            Dictionary<string, string> dicParam = new Dictionary<string, string>();

            //写业务日志
            dicParam["P_LOG_MESSAGE"] = string.Format("ID：[{0}]；原始单价：[{1}]；调整单价：[{2}]；操作人：[{3}]。",
                dicData["COLLECT_INVOICE_D_ID"], dicData["CAR_PRICE_OLD"],
                dicData["CAR_PRICE"],dicData["USER_ID"]);
            // The insert runs on the caller's transaction, so rolling back the price change also
            // discards its log entry. The ID comes from a sequence.
            string sqlLog = @"INSERT INTO T_CYVATRA_LOG_INFO(
                ID,
                MODEL_TYPE,
                PRO_FUN_NAME,
                EXECUTE_STEP,
                LOG_LEVEL,
                LOG_MESSAGE,
                LOG_TIME)
              VALUES
              (
                SEQ_CYVATRA_LOGGER_SEQ.NEXTVAL,  /*ID:日志ID*/
                'VE',  /*MODEL_TYPE:模块名称：VE-整车，PA-备件，SE-服务*/
                'T_VE_BU_INV_COLLECT_D',  /*PRO_FUN_NAME:存储过程或方法名称*/
                '汇总单金额修改-调整金额',  /*EXECUTE_STEP:存储过程或方法执行到什么步骤*/
                'I',  /*LOG_LEVEL:日志级别：I-信息，E-错误，W-警告*/
                @P_LOG_MESSAGE,  /*LOG_MESSAGE:日志信息*/
                SYSDATE  /*LOG_TIME:日志时间*/
              )";
            int iExe = SqlQueryParser.Update(sqlLog, dicParam, tran, "P_LOG_MESSAGE");
            // A failed insert throws, which aborts the caller's whole batch as well.
            if (iExe == 0)
            {
                throw new Exception("新增日志失败！");
            }
        }
    }
}
