/*
 * Rolls an invoice back by one workflow step inside the caller's DbTransaction, choosing the step
 * from the incoming STATUS and INVOICE_TYPE values. A first switch turns the status into target
 * status codes and integer action flags. For status "45" it also restores discount-order amounts
 * at once. Later switches then act on those flags in a fixed order: apply-form header and details,
 * collect header and details, discount-order link, sales-return orders, and finally the invoice
 * import record. Every statement reuses one scratch dictionary, which is cleared before each use.
 * Optimistic concurrency rests on UPDATE_CONTROL_ID, and a checked update that touches no rows
 * throws ConcurrencyException.
 */
using System;
using EVRILIO.Tools;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using EVRILIO.DataAccess.Common; 
using EVRILIO.DataAccess.Common.Finance;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 汇总汇总开票、执行汇总开票信息
    /// </summary>
    public partial class DHostInvoice_New
    {
        /// <summary>
        /// 车市发票汇总开票回退
        /// </summary>
        /// <param name="tran">事务对象</param>
        /// <param name="dicParas">传入field参数，包括发票申请单ID</param>
        /// <returns>包括返回的信息及错误信息</returns>
        
        public IDictionary<string, object> CollectInvoiceRollback(DbTransaction tran, IDictionary<string, string> dicParas)
        {
            // These four keys are required; a missing or empty value throws DataAccessException
            // before any database statement runs.
            if (!dicParas.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParas["UPDATE_CONTROL_ID"])) throw new DataAccessException("并发控制值为空！");
            if (!dicParas.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParas["USER_ID"])) throw new DataAccessException("操作人为空！");
            if (!dicParas.ContainsKey("STATUS") || string.IsNullOrEmpty(dicParas["STATUS"])) throw new DataAccessException("发票状态为空！");
            if (!dicParas.ContainsKey("INVOICE_TYPE") || string.IsNullOrEmpty(dicParas["INVOICE_TYPE"])) throw new DataAccessException("发票类型为空");

            // A missing or empty ID is written back into the caller's dictionary as an empty
            // string. Later reads of these keys through the indexer therefore always find the key.
            if (!dicParas.ContainsKey("INV_APPLY_M_ID") || string.IsNullOrEmpty(dicParas["INV_APPLY_M_ID"])) dicParas["INV_APPLY_M_ID"] = "";
            if (!dicParas.ContainsKey("COLLECT_INVOICE_M_ID") || string.IsNullOrEmpty(dicParas["COLLECT_INVOICE_M_ID"])) dicParas["COLLECT_INVOICE_M_ID"] = "";

            // At least one ID must be present, but each later branch reads only one of them.
            // Status-driven paths that use apply_id (opType 1 and 2, opVool) or collect_id (opType
            // 3 and 4, opColumn, opFStatus, opImportStatus) still run with an empty string if only
            // the other ID was given.
            if (dicParas["INV_APPLY_M_ID"] == "" && dicParas["COLLECT_INVOICE_M_ID"] == "")
            {//==申请单和汇总开票单ID不能要同时为空
                throw new DataAccessException("必须传入申请单ID或汇总单ID。");
            }
             

            //处理回退到哪个状态
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Filled only at the very end, so callers receive it only when every step before it
            // succeeded.
            IDictionary<string, object> rValue = new Dictionary<string, object>();
            // Scratch parameter dictionary shared by every statement below; each block clears it
            // first so that keys from an earlier statement do not leak into the next one.
            Dictionary<string, string> dicPara = new Dictionary<string, string>();

            DataTable dtObj = null;
            // Reused for every UPDATE or SELECT text built below; each block assigns its own
            // statement before executing it.
            string updateSql = "";
            string apply_id = dicParas["INV_APPLY_M_ID"];
            string collect_id = dicParas["COLLECT_INVOICE_M_ID"];
            string status = dicParas["STATUS"];
            string invType = dicParas["INVOICE_TYPE"];

            //回退到哪个状态
            string applyStatus ="";
            // collectStatus is the target status written to apply-form rows by opType 1, 3 and 4.
            // applyStatus is the ASTATUS written to the collect header by opColumn 1, 3 and 4.
            string collectStatus = "";
            //需要做的操作标记
            int opType = 0;//1：回退申请单状态，2，作废申请单，3，按汇总单回退申请单并解除关系，4，按汇总单回退申请单状态
            int opColumn = 0;//1：修改汇总开票单状态；2，作废汇总开票单；3，修改状态并清空发票号及实开日期，4，修改状态并清空导出日期
            int opFStatus = 0;//1：删除折扣单发票开票状态相关
            int opVool = 0;//1退回销退单，；2，不处理 
            int opImportStatus = 0;//1：作废发票导入记录
            // Only the listed status strings are accepted. Worked example for "35": collectStatus
            // and applyStatus become "25", opType 4 and opColumn 4. Apply rows linked to the
            // collect ID then get status "25", and the collect header gets ASTATUS "25" with
            // EXPORTE_DATE cleared.
            switch (status)
            {
                //发票状态为申请时		X		32	撤销申请不成功申请状态已申请，可正常使用
                case "1":
                    // This case and the default case throw System.Exception rather than
                    // DataAccessException, before anything is written.
                    throw new Exception("@申请状态单据无法回退！");
                //发票状态为已审核		撤销发票申请后合法		42	申请单有效申请单状态回退为已申请
                case "2":
                    // Disables the apply form (opType 2) and resets linked sales-return orders
                    // (opVool 1); no collect row is touched because opColumn stays 0.
                    opType = 2;
                    opVool = 1;
                    break;
                //发票状态为汇总开票
                case "3":
                    // An invType of "3" maps to target "2" and "2" maps to "1". Any other invType
                    // leaves every flag at 0, so nothing is written and the method still returns
                    // the success message.
                    if (invType == "3") { collectStatus = "2"; opType = 1; }
                    if(invType=="2"){ collectStatus = "1"; opType = 1; }
                    break;
                //发票状态为执行开票	撤销开票执行合法		022	开票单有效开票单状态回退为汇总开票
                case "4":
                    collectStatus = "2";
                    opType = 1;
                    break;
                //发票状态为开票成功	撤销开票成功合法	set	102	开票单状态回退为执行开票
                case "15":
                    // As with status "3", an invType other than "2" or "4" leaves all flags at 0
                    // and the call writes nothing. The "4" branch disables the apply form but,
                    // unlike status "2", does not touch sales returns.
                    if (invType == "2")
                    {
                        collectStatus = "1";
                        opType = 1;
                    }
                    else if(invType =="4")
                    {
                        opType = 2;
                    }
                    break;
                //发票状态为正常冲红		撤销冲红发票合法		202	汇总开票单有效汇总开票单状态回退为开票成功
                case "20":
                    // The comparison is case-insensitive, so "RED" or "Add" also match. All three
                    // branches unlink the apply forms (opType 3), disable the collect header and
                    // details (opColumn 2) and clear the discount-order link (opFStatus 1).
                    // applyStatus is not needed here because opColumn 2 writes no ASTATUS.
                    if (invType.ToLower() == "red")
                    {
                        collectStatus = "4";
                        opType = 3;
                        opColumn = 2;
                        opFStatus = 1;
                    }
                    else if (invType.ToLower() == "add")
                    {
                        collectStatus = "15";
                        opType = 3;
                        opColumn = 2; 
                        opFStatus = 1;
                    }
                    else if (invType.ToLower() == "4")
                    {
                        collectStatus = "1";
                        opType = 3;
                        opColumn = 2;
                        opFStatus = 1;
                    }
                    break;
                //发票状态为取消开票		撤销取消开票合法		252	汇总开票单有效汇总开票单状态回退为正常冲红
                case "25":
                    // From here on, opType 4 moves apply rows by collect ID and opColumn picks how
                    // the collect header changes; collectStatus and applyStatus are the same value
                    // in each case.
                    collectStatus = "20"; applyStatus = "20"; opType = 4; opColumn = 1;
                    break;
                //发票状态为出具发票		撤销出具发票合法		352	回退发票申请单状态在出具发票后保留原状态，查询维护时需求可保留状态，没需求：汇总开票单状态20，开票单状态25，发票申请单状态在出具发票后保留原状态，查询维护时需求可保留状态，没需求：汇总开票单状态20，开票单状态25
                case "35":
                    collectStatus = "25"; applyStatus = "25"; opType = 4; opColumn =4;
                    break;
                //发票状态为列账		X		402	申请单状态还原为出具发票前状态
                case "40":
                    // Only this status sets opImportStatus, so only a rollback from "40" disables
                    // an invoice import record, and it also clears INVOICE_NO and INVOICE_DATE
                    // through opColumn 3.
                    collectStatus = "35"; applyStatus = "35"; opType = 4; opColumn =3; opImportStatus = 1;
                    break;
                //发票状态为合账		撤销合账注意回退合账返回的入账金额的处理合法	set	452	申请单状态还原为出具发票前状态，返回合账金额后，删除合账记录
                case "45":
                    // Besides setting flags, this case restores discount orders immediately,
                    // before any apply or collect row is updated.
                    collectStatus = "40"; applyStatus = "40"; opType = 4; opColumn = 1;

                    dicPara.Clear();
                    dicPara["COLLECT_INVOICE_M_ID"] = dicParas["COLLECT_INVOICE_M_ID"];
                    // Selects enabled discount orders whose COLLECT_BILL_NO matches that of the
                    // collect header identified by COLLECT_INVOICE_M_ID; the EXISTS clause is
                    // registered under that parameter key.
                    sqlParser.Sql(@"SELECT A.DISCOUNT_ORDER_ID
                          FROM T_CYVATRA_BU_DISCOUNT_ORDER A
                         WHERE A.IS_ENABLE = '1'
                           ");
                    sqlParser.Condition("COLLECT_INVOICE_M_ID", @"AND EXISTS (SELECT *
                                  FROM T_VE_BU_INV_COLLECT_M CM
                                 WHERE CM.COLLECT_BILL_NO = A.COLLECT_BILL_NO
                                   AND CM.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID)");

                    DataTable disObj = sqlParser.Query(dicPara, null);
                    
                    // A null or empty result skips both the amount restore and the date-clearing
                    // update, and the rollback continues without error.
                    if (disObj != null && disObj.Rows.Count > 0)
                    {
                        dicPara.Clear();
                        dicPara["USER_ID"] = dicParas["USER_ID"];
                        // IS_STRIKE "1" is sent to IncreaseAmountByDiscount together with USER_ID
                        // and the current DISCOUNT_ORDER_ID.
                        dicPara["IS_STRIKE"] = "1";
                        List<string> ids = new List<string>();
                        //把折扣单的金额加回，并清除折扣单的合账日期
                        Common.Finance.DDLRCashEnter ddlrCash = new Common.Finance.DDLRCashEnter();
                        foreach (DataRow dr in disObj.Rows)
                        {
                            //让折扣单的钱加回去                          
                            dicPara["DISCOUNT_ORDER_ID"] = dr["DISCOUNT_ORDER_ID"].ToString();
                            // Called once per row in the same transaction; the dictionary is
                            // reused, so each call sees only the current row's DISCOUNT_ORDER_ID.
                            ddlrCash.IncreaseAmountByDiscount(tran, dicPara);
                            ids.Add(dicPara["DISCOUNT_ORDER_ID"]);
                        }

                        // USER_ID is listed first so the update binds it along with the generated
                        // names. With three orders the names are DIS_ORDER_P0_, DIS_ORDER_P1_ and
                        // DIS_ORDER_P2_, and the clause becomes IN (@DIS_ORDER_P0_,
                        // @DIS_ORDER_P1_, @DIS_ORDER_P2_). Only these names enter the SQL text;
                        // the IDs travel as parameter values.
                        List<string> paraNames = new List<string>();
                        List<string> inParas = new List<string>();
                        paraNames.Add("USER_ID");
                        for (int i = 0; i < ids.Count; i++)
                        {
                            string paraName = "DIS_ORDER_P" + i + "_";
                            dicPara[paraName] = ids[i];
                            paraNames.Add(paraName);
                            inParas.Add("@" + paraName);
                        }

                        // Clears COLLECT_PREPAY_DATE on every discount order whose amount was just
                        // restored.
                        updateSql = @"UPDATE T_CYVATRA_BU_DISCOUNT_ORDER
                               SET COLLECT_PREPAY_DATE = '',
                                   LAST_UPDATED_DATE   = SYSDATE,
                                   MODIFIER            = @USER_ID
                             WHERE 1 = 1
                               AND DISCOUNT_ORDER_ID IN (" + string.Join(", ", inParas) + ")";                         
                        // The update passes if any one of the listed orders was updated; it throws
                        // only when none matched.
                        if (SqlQueryParser.Update(updateSql, dicPara, tran, paraNames.ToArray()) < 1) 
                        { 
                            throw new DataAccessException("折扣单上账撤销失败!");
                        }
                    }
                    break;


                //1055		出具发票后的逆操作：撤销开票合法            	50	撤销开票回退：汇总开票单状态25，发票申请单状态在出具发票后保留原状态，查询维护时需求可保留状态，没需求：汇总开票单状态20，开票单状态25
                case "50":
                    // Statuses "50", "55" and "60" all share the same target "45" and the same
                    // flags.
                    collectStatus = "45"; applyStatus = "45"; opType = 4; opColumn = 1;
                    break;
                //1055		出具发票后的逆操作：撤销列账合法            	55	撤销列账回退：清空汇总开票单实开日期，申请单状态为出具发票前状态，去除发票返回的入账金额，返回即给对应单据增加入账金额
                case "55":
                    collectStatus = "45"; applyStatus = "45"; opType = 4; opColumn = 1;
                    break;
                //55            出具发票后的逆操作：撤销合账合法            	60	撤销合账回退：申请单状态为出具发票前状态，返回即给对应单据增加入账金额
                case "60":
                    collectStatus = "45"; applyStatus = "45"; opType = 4; opColumn = 1;
                    break;
                default:
                    // Any status string not listed, including null-free values such as "5", ends
                    // here before anything is written.
                    throw new Exception("@未知单据类型无法进行回退！");
            }
             
            //处理发票申请单状态
        
            int iTotal1 = 0;
            // opType 0 (statuses "3" or "15" with an unmatched invType) skips the apply-form step
            // entirely.
            if(opType>0){
                switch (opType)
                {
                    // Uses apply_id and collectStatus as the new INVOICE_APPLY_STATUS. A
                    // non-positive count is treated as a concurrency conflict.
                    case 1:
                        dicPara.Clear();
                        dicPara["UPDATE_CONTROL_ID"] = dicParas["UPDATE_CONTROL_ID"];
                        dicPara["USER_ID"] = dicParas["USER_ID"];
                        dicPara["INV_APPLY_M_ID"] = apply_id;
                        dicPara["INVOICE_APPLY_STATUS"] = collectStatus;
                        iTotal1 = Up_T_VE_BU_INV_APPLY_Status(tran, dicPara);                    
                        if (iTotal1 <= 0) { throw new ConcurrencyException(); }
                        break;
                    case 2:
                        dicPara.Clear();
                        dicPara["UPDATE_CONTROL_ID"] = dicParas["UPDATE_CONTROL_ID"];
                        dicPara["USER_ID"] = dicParas["USER_ID"];
                        dicPara["INV_APPLY_M_ID"] = apply_id;
                        dicPara["IS_ENABLE"] = "0";
                        // Disables the apply header only when its UPDATE_CONTROL_ID still matches
                        // the caller's value, which is the concurrency check for this path.
                        iTotal1 = Up_T_VE_BU_INV_APPLY_M(tran,dicPara,new string[]{"IS_ENABLE"} ,new string[]{"UPDATE_CONTROL_ID" ,"INV_APPLY_M_ID"} );                    
                        if (iTotal1 <= 0) { throw new ConcurrencyException(); } 

                        // The details are matched by INV_APPLY_M_ID alone, using the same dicPara
                        // with IS_ENABLE "0". If no detail row is updated, ConcurrencyException is
                        // raised even though the header was already disabled in the transaction.
                        iTotal1 = Up_T_VE_BU_INV_APPLY_D(tran,dicPara,new string[]{"IS_ENABLE"} ,new string[]{"INV_APPLY_M_ID"} );                    
                        if (iTotal1 <= 0) {  throw new ConcurrencyException(); }
                        break;
                    case 3:
                        dicPara.Clear();
                        dicPara["UPDATE_CONTROL_ID"] = dicParas["UPDATE_CONTROL_ID"];
                        dicPara["USER_ID"] = dicParas["USER_ID"];
                        dicPara["COLLECT_INVOICE_M_ID"] = collect_id;
                        dicPara["INVOICE_APPLY_STATUS"] =collectStatus;
                        // The details are found through M.COLLECT_INVOICE_ID, which the header
                        // update below clears, so they are updated first. Neither row count here
                        // is checked.
                        updateSql = @"UPDATE T_VE_BU_INV_APPLY_D D
                                       SET D.INVOICE_APPLY_STATUS = @INVOICE_APPLY_STATUS /*状态*/,
                                           D.MODIFIER             = @USER_ID /*最后更新人员*/,
                                           D.LAST_UPDATED_DATE    = SYSDATE /*最后更新时间*/,
                                           D.UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                                     WHERE 1 = 1
                                       AND D.IS_ENABLE = '1'
                                       AND EXISTS (SELECT *
                                              FROM T_VE_BU_INV_APPLY_M M
                                             WHERE D.INV_APPLY_M_ID = M.INV_APPLY_M_ID
                                               AND M.COLLECT_INVOICE_ID = @COLLECT_INVOICE_M_ID)";
                        iTotal1 = SqlQueryParser.Update(updateSql, dicPara, tran, "INVOICE_APPLY_STATUS", "USER_ID", "COLLECT_INVOICE_M_ID"); 
                        // Header rows are matched only while the collect header still carries the
                        // caller's UPDATE_CONTROL_ID. This statement does not change the collect
                        // header, so the control-ID check in opColumn 2 below still sees the same
                        // value.
                        updateSql = @"UPDATE T_VE_BU_INV_APPLY_M A
                                   SET A.UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/,
                                       A.INVOICE_APPLY_STATUS = @INVOICE_APPLY_STATUS /*发票申请单状态，  VE0146*/,
                                       A.COLLECT_INVOICE_ID   = '' /*汇总发票号*/,
                                       A.MODIFIER             = @USER_ID /*最后更新人员*/,
                                       A.LAST_UPDATED_DATE    = SYSDATE /*最后更新时间*/
                                 WHERE 1 = 1
                                   AND EXISTS (SELECT 1
                                          FROM T_VE_BU_INV_COLLECT_M M
                                         WHERE M.COLLECT_INVOICE_M_ID = A.COLLECT_INVOICE_ID
                                           AND M.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID
                                           AND M.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID)";
                        iTotal1 = SqlQueryParser.Update(updateSql, dicPara, tran, "INVOICE_APPLY_STATUS","USER_ID","UPDATE_CONTROL_ID" ,"COLLECT_INVOICE_M_ID");
                        break;
                    // Moves all apply headers and details linked to collect_id to collectStatus.
                    // Neither count is checked here; the concurrency check happens in the
                    // collect-header update that follows.
                    case 4://退到发票申请单
                        
                        dicPara.Clear();
                        dicPara["UPDATE_CONTROL_ID"] = dicParas["UPDATE_CONTROL_ID"];
                        dicPara["USER_ID"] = dicParas["USER_ID"];
                        dicPara["COLLECT_INVOICE_ID"] = collect_id;
                        dicPara["INVOICE_APPLY_STATUS"] = collectStatus;
                        //   ---------------发票申请单M表
                        iTotal1 = Up_T_VE_BU_INV_APPLY_M(tran,dicPara,new string []{"INVOICE_APPLY_STATUS"}, new string[]{"COLLECT_INVOICE_ID"} );                    
                          
                        updateSql = @"UPDATE T_VE_BU_INV_APPLY_D D
                                       SET D.INVOICE_APPLY_STATUS = @INVOICE_APPLY_STATUS /*状态*/,
                                           D.MODIFIER             = @USER_ID /*最后更新人员*/,
                                           D.LAST_UPDATED_DATE    = SYSDATE /*最后更新时间*/,
                                           D.UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                                     WHERE 1 = 1
                                       AND D.IS_ENABLE = '1'
                                       AND EXISTS (SELECT *
                                              FROM T_VE_BU_INV_APPLY_M M
                                             WHERE D.INV_APPLY_M_ID = M.INV_APPLY_M_ID
                                               AND M.COLLECT_INVOICE_ID = @COLLECT_INVOICE_ID)";
                        iTotal1 = SqlQueryParser.Update(updateSql, dicPara, tran, "INVOICE_APPLY_STATUS","USER_ID","COLLECT_INVOICE_ID");
                    
                          break;
                }
          
            }
            // --------------------------------汇总开票单
            int iTotal = 0;
            // Statuses "2", "3", "4" and "15" leave opColumn at 0 and change no collect row.
            switch (opColumn)
            {
                case 1:
                    dicPara.Clear();
                    dicPara["UPDATE_CONTROL_ID"] = dicParas["UPDATE_CONTROL_ID"];
                    dicPara["USER_ID"] = dicParas["USER_ID"];
                    dicPara["COLLECT_INVOICE_M_ID"] = collect_id;
                    dicPara["ASTATUS"] = applyStatus;
                    // Writes applyStatus as the header's ASTATUS: "20" for status "25", "40" for
                    // "45", and "45" for "50", "55" and "60".
                    iTotal = Up_T_VE_BU_INV_COLLECT_Status(tran, dicPara);                    
                    if(iTotal<=0){throw new ConcurrencyException();} 
                    break;
                // Disables the collect header only while it is enabled and its UPDATE_CONTROL_ID
                // matches. The detail rows follow, matched by header ID alone, and at least one
                // enabled detail must exist or ConcurrencyException is raised.
                case 2:
                    
                    dicPara.Clear();
                    dicPara["UPDATE_CONTROL_ID"] = dicParas["UPDATE_CONTROL_ID"];
                    dicPara["COLLECT_INVOICE_M_ID"] = collect_id;
                    dicPara["USER_ID"] = dicParas["USER_ID"];                  
                    updateSql = @"UPDATE T_VE_BU_INV_COLLECT_M A
                                       SET A.MODIFIER             = @USER_ID /*最后更新人员*/,
                                           A.LAST_UPDATED_DATE    = SYSDATE /*最后更新时间*/,
                                           A.IS_ENABLE            = '0' /*是否可用*/,
                                           A.UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                                     WHERE A.IS_ENABLE = '1'
                                       AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                       AND A.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID";
                    iTotal = SqlQueryParser.Update(updateSql, dicPara, tran, "USER_ID", "UPDATE_CONTROL_ID", "COLLECT_INVOICE_M_ID");
                    if(iTotal<=0){throw new ConcurrencyException();} 

                     updateSql = @"UPDATE T_VE_BU_INV_COLLECT_D A
                                       SET A.MODIFIER             = @USER_ID /*最后更新人员*/,
                                           A.LAST_UPDATED_DATE    = SYSDATE /*最后更新时间*/,
                                           A.IS_ENABLE            = '0' /*是否可用*/,
                                           A.UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                                     WHERE A.IS_ENABLE = '1'
                                       AND A.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID";
                     iTotal = SqlQueryParser.Update(updateSql, dicPara, tran, "USER_ID", "COLLECT_INVOICE_M_ID");
                    if(iTotal<=0){throw new ConcurrencyException();} 

                    break;
                // Uses the parameter name MODIFIER instead of USER_ID, matching the @MODIFIER
                // placeholder; the name list passed to Update must stay in step with the SQL text.
                case 3://修改状态
                    dicPara.Clear(); 
                    dicPara["UPDATE_CONTROL_ID"] = dicParas["UPDATE_CONTROL_ID"];
                    dicPara["MODIFIER"] = dicParas["USER_ID"];
                    dicPara["COLLECT_INVOICE_M_ID"] = collect_id;
                    dicPara["ASTATUS"] = applyStatus;
                    /**发票号、实开日期需要清空 */
                    updateSql = @"UPDATE T_VE_BU_INV_COLLECT_M A
                                       SET A.MODIFIER           = @MODIFIER /*最后更新人员*/,
                                           A.LAST_UPDATED_DATE  = SYSDATE /*最后更新时间*/,
                                           A.UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/,
                                           A.ASTATUS            = @ASTATUS /*汇总开票单状态 */,
                                           A.INVOICE_NO         = '' /*清空发票号码*/,
                                           A.INVOICE_DATE       = ''
                                     WHERE A.IS_ENABLE = '1'
                                       AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                       AND A.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID";
                    // Beyond ASTATUS, this clears INVOICE_NO and INVOICE_DATE; a changed
                    // UPDATE_CONTROL_ID or a disabled header gives zero rows and a
                    // ConcurrencyException.
                    iTotal = SqlQueryParser.Update(updateSql, dicPara, tran,  new string[] { "COLLECT_INVOICE_M_ID", "UPDATE_CONTROL_ID", "MODIFIER", "ASTATUS" });
                    if (iTotal <= 0) { throw new ConcurrencyException(); }
                    break;
                // Same guard as case 3, but only EXPORTE_DATE is cleared alongside the new
                // ASTATUS.
                case 4:
                    dicPara.Clear();
                    dicPara["UPDATE_CONTROL_ID"] = dicParas["UPDATE_CONTROL_ID"];
                    dicPara["MODIFIER"] = dicParas["USER_ID"];
                    dicPara["COLLECT_INVOICE_M_ID"] = collect_id;
                    dicPara["ASTATUS"] = applyStatus;
                    /**导出日期需要清空 */
                    updateSql = @"UPDATE T_VE_BU_INV_COLLECT_M A
                                       SET A.MODIFIER           = @MODIFIER /*最后更新人员*/,
                                           A.LAST_UPDATED_DATE  = SYSDATE /*最后更新时间*/,
                                           A.UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/,
                                           A.ASTATUS            = @ASTATUS /*汇总开票单状态 */,
                                           A.EXPORTE_DATE       = '' /*清空发票号码*/
                                     WHERE A.IS_ENABLE = '1'
                                       AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                       AND A.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID";
                    iTotal = SqlQueryParser.Update(updateSql, dicPara, tran, new string[] { "COLLECT_INVOICE_M_ID", "UPDATE_CONTROL_ID", "MODIFIER", "ASTATUS" });
                    if (iTotal <= 0) { throw new ConcurrencyException(); }
                    break;
            }
            
            //删除称为夹账或折扣单的发票状态
            int iOtherTypeRed = 0;
            // Runs after opColumn 2 has disabled the collect header for status "20".
            switch (opFStatus)
            {
                case 1:

                    dicPara.Clear(); 
                    dicPara["COLLECT_INVOICE_M_ID"] = collect_id;
                    dicPara["USER_ID"] = dicParas["USER_ID"];
                    // The EXISTS subquery does not filter CM.IS_ENABLE, so it still finds the
                    // just-disabled header. The count is not checked, so a collect with no
                    // discount orders passes.
                    updateSql = @"UPDATE T_CYVATRA_BU_DISCOUNT_ORDER A
                                       SET A.COLLECT_BILL_NO   = '' /*汇总单号*/,
                                           A.MODIFIER          = @USER_ID /*最后更新人员*/,
                                           A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                           A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                     WHERE A.IS_ENABLE = '1'
                                       AND EXISTS (SELECT *
                                              FROM T_VE_BU_INV_COLLECT_M CM
                                             WHERE CM.COLLECT_BILL_NO = A.COLLECT_BILL_NO
                                               AND CM.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID)";
                        iOtherTypeRed = SqlQueryParser.Update(updateSql, dicPara, tran,"COLLECT_INVOICE_M_ID","USER_ID");
                    break;
                case 2:
                    break;
            }

            // ----------------------------------销退单信息处理
            int iTotalTR = 0;
            // Runs only for status "2", after opType 2 has disabled the apply header and details.
            switch (opVool)
            {
                case 1:
                     dicPara.Clear(); 
                    dicPara["INV_APPLY_M_ID"] = apply_id;
                    dicPara["MODIFIER"] = dicParas["USER_ID"];
                    // Sets RETURN_STATUS '980' on return headers reached through a chain: apply
                    // detail D, then the detail DD it links to via D.LINK_ORDER_ID, then return
                    // detail B via DD.LINK_ORDER_ID = B.PUR_ORDER_D_ID. No IS_ENABLE filter
                    // appears, so the just-disabled apply rows still qualify.
                    updateSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER A
                                       SET A.RETURN_STATUS     = '980' /*销退状态*/,
                                           A.MODIFIER          = @MODIFIER /*最后更新人员*/,
                                           A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                           A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                     WHERE EXISTS (SELECT 1
                                              FROM T_VE_BU_INV_APPLY_D        D,
                                                   T_VE_BU_INV_APPLY_D        DD,
                                                   T_VE_BU_INV_APPLY_M        M,
                                                   T_VE_BU_PUR_RETURN_ORDER_D B
                                             WHERE D.INV_APPLY_M_ID = M.INV_APPLY_M_ID
                                               AND DD.INV_APPLY_D_ID = D.LINK_ORDER_ID
                                               AND DD.LINK_ORDER_ID = B.PUR_ORDER_D_ID
                                               AND A.PUR_RETURN_ID = B.PUR_RETURN_ID
                                               AND M.INV_APPLY_M_ID = @INV_APPLY_M_ID)";
                    iTotalTR = SqlQueryParser.Update(updateSql, dicPara, tran,"INV_APPLY_M_ID","MODIFIER");
                                // Applies the same status to the return detail rows through the
                                // same D-to-DD chain. Neither count is checked, so an apply form
                                // with no linked returns passes.
                                updateSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER_D A
                                      SET A.RETURN_STATUS     = '980' /*销退状态*/,
                                          A.MODIFIER          = @MODIFIER /*最后更新人员*/,
                                          A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                          A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                    WHERE EXISTS
                                    (SELECT 1
                                             FROM T_VE_BU_INV_APPLY_D D,
                                                  T_VE_BU_INV_APPLY_D DD,
                                                  T_VE_BU_INV_APPLY_M M
                                            WHERE D.INV_APPLY_M_ID = M.INV_APPLY_M_ID
                                              AND DD.INV_APPLY_D_ID = D.LINK_ORDER_ID
                                              AND DD.LINK_ORDER_ID = A.PUR_ORDER_D_ID
                                              AND M.INV_APPLY_M_ID = @INV_APPLY_M_ID)";
                    iTotalTR = SqlQueryParser.Update(updateSql, dicPara, tran,"INV_APPLY_M_ID","MODIFIER");
                    break;
                case 2: break;
            }

          
               //作废发票导入记录
            int iTotalDele = 0;
            // Runs only for status "40". sqlParser was otherwise configured only in the "45"
            // branch, so the two uses never share one call.
            switch (opImportStatus)
            {
                case 1:
                    dicPara.Clear();
                    dicPara["COLLECT_INVOICE_M_ID"] = collect_id;  
                    updateSql = @"SELECT A.IMPORT_ID         AS IMPORT_ID /*导入记录ID*/,
                                           A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID /*并发控制字段*/
                                      FROM T_VE_DB_INVOICE_IMPORT A
                                     WHERE A.IS_ENABLE = '1'
                                       AND EXISTS (SELECT *
                                              FROM T_VE_BU_INV_COLLECT_M CM
                                             WHERE CM.COLLECT_BILL_NO = A.COLLECT_BILL_NO
                                               AND CM.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID)";
                    // Finds enabled import records whose COLLECT_BILL_NO matches the collect
                    // header's, reading each record's own UPDATE_CONTROL_ID for the update below.
                    sqlParser.Sql("COLLECT_INVOICE_M_ID", updateSql);
                    dtObj = sqlParser.Query(dicPara, null);
                    if (dtObj != null && dtObj.Rows.Count > 0)
                    {
                        dicPara.Clear();
                        // Only the first returned record is disabled, guarded by the control ID
                        // read a moment earlier; no matching record means nothing happens and no
                        // error is raised.
                        dicPara["IMPORT_ID"] = dtObj.Rows[0]["IMPORT_ID"].ToString();
                        dicPara["UPDATE_CONTROL_ID"] = dtObj.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                        dicPara["MODIFIER"] = dicParas["USER_ID"];
                        updateSql = @"UPDATE T_VE_DB_INVOICE_IMPORT A
                                           SET A.IS_ENABLE         = '0',
                                               A.MODIFIER          = @MODIFIER /*最后更新人员*/,
                                               A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                               A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                         WHERE 1 = 1
                                           AND A.IMPORT_ID = @IMPORT_ID
                                           AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                        // A zero count means the record changed between the SELECT and this
                        // UPDATE, so it is reported as a concurrency conflict.
                        iTotalDele = SqlQueryParser.Update(updateSql, dicPara, tran, "IMPORT_ID", "UPDATE_CONTROL_ID", "MODIFIER");
                        if (iTotalDele <= 0) { throw new ConcurrencyException(); }
                    }
                    break; 
                case 2:
                    break;
            }

            // Reached only when no step threw, including the cases where the flags caused nothing
            // to be written; the caller reads these two message keys.
            rValue[MessageType.消息返回标记] = "1";
            rValue[MessageType.用户提醒信息] = "回退成功！";
            return rValue;
        }
    }
}
