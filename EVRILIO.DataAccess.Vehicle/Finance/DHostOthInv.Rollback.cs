/*
 * Steps an other-sales invoice, and where needed its summary batch, back one status inside a
 * transaction the caller owns. It also holds helpers that write an invoice change log and that
 * move a batch and its invoices to a new status. FinanceOtherInvoiceRollback turns the incoming
 * STATUS into a target status and two action codes. It then runs an invoice-side step followed by
 * a batch-side step, so invoice rows are written before the batch row. Each UPDATE statement here
 * stamps a fresh SYS_GUID() into UPDATE_CONTROL_ID, so a caller holding an older value makes a
 * guarded update match zero rows. UpdateStatusOfCollectOtherInvoice writes the batch, then its
 * invoices, then a log row through AddInvoiceLog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data.Common;
using System.Data;
using EVRILIO.DataAccess.Common.Finance;
namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DHostOthInv
    {
        /// <summary>
        /// 根据当前状态和单据类型，进行回退
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParas"></param>
        /// <returns></returns>
        public IDictionary<string, object> FinanceOtherInvoiceRollback(DbTransaction tran, IDictionary<string, string> dicParas)
        {
            // UPDATE_CONTROL_ID, USER_ID, DLR_ACCOUNT_CODE and STATUS must be present and
            // non-empty. Otherwise a DataAccessException is thrown before any query runs.
            if (!dicParas.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParas["UPDATE_CONTROL_ID"])) throw new DataAccessException("并发控制值为空！");
            if (!dicParas.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParas["USER_ID"])) throw new DataAccessException("操作人为空！");
            if (!dicParas.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicParas["DLR_ACCOUNT_CODE"])) throw new DataAccessException("账户编码为空！");
            if (!dicParas.ContainsKey("STATUS") || string.IsNullOrEmpty(dicParas["STATUS"])) throw new DataAccessException("发票状态为空！");
            // Missing IDs are written back into the caller's dictionary as empty strings, so the
            // later reads of these keys cannot hit a missing key. The caller will see the added
            // keys afterwards.
            if (!dicParas.ContainsKey("INV_OTH_ID") || string.IsNullOrEmpty(dicParas["INV_OTH_ID"])) dicParas["INV_OTH_ID"] = "";
            if (!dicParas.ContainsKey("OTH_INV_COLLECT_ID") || string.IsNullOrEmpty(dicParas["OTH_INV_COLLECT_ID"])) dicParas["OTH_INV_COLLECT_ID"] = "";
            // Only one ID is required here, but the status decides which one is used. Statuses 1
            // to 15 work on INV_OTH_ID, and statuses 20 and above work on OTH_INV_COLLECT_ID.
            if (dicParas["INV_OTH_ID"] == "" && dicParas["OTH_INV_COLLECT_ID"] == "")
            {
                throw new DataAccessException("必须传入申请单ID或汇总单ID。");
            }
            // A single query builder serves all reads below. On any one status path it runs at
            // most one query: the deduction check for 15, the batch join for 20, or the refund
            // read for 14.
            SqlQueryParser _spHelper = new SqlQueryParser();
            // Starts empty. On the refund path it is replaced by the deduction call's result, and
            // in every case the success flag and message are written into it at the end.
            IDictionary<string, object> returnDate = new Dictionary<string, object>();
            Dictionary<string, string> dicValue = new Dictionary<string, string>();
            DataTable dt = null;
            string sql = "";
            string invOthId = dicParas["INV_OTH_ID"];
            string othInvCollectId = dicParas["OTH_INV_COLLECT_ID"];
            string invOthStatusNow = dicParas["STATUS"];
            // invOthStatusThen is the invoice's target status. oroferOthStatus is the batch's
            // target ASTATUS and is set only for statuses 25 and above.
            string invOthStatusThen = "";
            string oroferOthStatus = "";
            // canDelInv selects the invoice-side case and canDelCollect the batch-side case. The
            // value -1 matches no batch case, so no batch step runs.
            int canDelInv = 0;  //单子类型
            int canDelCollect = 0; // 汇总单子类型
            // Worked example: STATUS "35" gives target 25 for both invoices and batch. The
            // invoices in the batch still at 35 move to 25, and the batch ASTATUS becomes 25 with
            // ORDER_SERIAL cleared.
            switch (invOthStatusNow)  //当前状态
            {
                case "1": //已填写
                    #region 无开票单
                    // An invoice still at status 1 has nothing to step back to, so it is deleted
                    // and no target status is set.
                    canDelInv = 3; //删除发票
                    canDelCollect = -1;//不操作
                    #endregion
                    break;
                case "5": //已申请
                    #region 有开票单
                    invOthStatusThen = "1";//变为已填写
                    canDelInv = 1;  //变为已填写
                    canDelCollect = -1;//不操作
                    #endregion
                    break;
                case "12": //退款失败
                    #region 有开票单
                    // Status 12 goes back to 5 with only a status change. Status 14 also goes back
                    // to 5, but it additionally refunds any deduction.
                    invOthStatusThen = "5";//变为已申请
                    canDelInv = 1;  //变为已申请
                    canDelCollect = -1;//不操作
                    #endregion
                    break;
                case "14": //待退款
                    #region 有开票单
                    invOthStatusThen = "5";//变为已申请
                    canDelInv = 5;  //执行扣款
                    canDelCollect = -1;//不操作
                    #endregion
                    break;
                case "15": //已退款
                    #region 有开票单 
                    // 先判断发票是否已扣款，若已扣，需退款
                    dicValue.Clear();
                    dicValue["INV_OTH_ID"] = invOthId;
                    // Returns a row only when this enabled invoice has a DEDUCT_DATE. That choice
                    // picks 14 (deducted, so the refund path stays open) or 12.
                    _spHelper.Sql("SELECT DEDUCT_DATE " +
                               " FROM T_VE_BU_OTH_INV WHERE IS_ENABLE = '1' AND DEDUCT_DATE IS NOT NULL");
                    _spHelper.Sql("INV_OTH_ID", "AND INV_OTH_ID = @INV_OTH_ID");
                    dt = _spHelper.Query(dicValue);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        //扣款回退状态为待退款，执行回退，
                        //--17-07-3 根据客户反映的，汇总后退款成功，按作废汇总提示退款失败，此时回退成代退款
                        invOthStatusThen = "14";
                    }
                    else
                    {
                        invOthStatusThen = "12";//未扣款的发票直接置为退款失败
                    }
                    canDelInv = 1;  //变为已申请
                    canDelCollect = -1;//不操作
                    #endregion
                    break;
                case "20": //已汇总
                    #region 无开票单
                    // Rolling back a batch at 20 deletes the batch. Its invoices drop to 15 and
                    // are detached from it.
                    invOthStatusThen = "15"; //已退款
                    canDelInv = 2;  //发票汇总单的ID留空
                    canDelCollect = 2;//删除汇总单
                    #endregion
                    break;
                case "25": //销售数据已导出
                    #region 
                    // Statuses 25 to 55 move the invoices and the batch to the same target.
                    // Invoice case 2 then pairs with batch case 1, 3 or 4, depending on which
                    // batch fields must be cleared.
                    invOthStatusThen = "20"; //已汇总
                    oroferOthStatus = "20"; //已汇总
                    canDelInv = 2;  //发票状态回退，保留汇总单ID
                    canDelCollect = 1;//修改汇总单状态为已汇总
                    #endregion
                    break;
                case "30": //增值税发票复核
                    #region 
                    // Both 30 and 35 land on 25. Only 35 also clears the batch ORDER_SERIAL,
                    // through batch case 3.
                    invOthStatusThen = "25"; //销售数据已导出
                    oroferOthStatus = "25"; //;销售数据已导出
                    canDelInv = 2;  //发票状态回退，保留汇总单ID
                    canDelCollect = 1;//修改汇总单状态为已导出
                    #endregion
                    break;
                case "35": //已提交
                    #region 
                    invOthStatusThen = "25"; //销售数据已导出
                    oroferOthStatus = "25"; //;销售数据已导出
                    canDelInv = 2;  //发票状态回退，保留汇总单ID
                    canDelCollect = 3;//清空汇总单发票流水号，修改汇总单状态
                    #endregion
                    break;
                case "40": //已发送(4月7日修改)
                    #region 更改为提交接口，原来该接口被删除。
                    // From 40 the target is 35, and batch case 4 clears the batch INVOICE_NO along
                    // with setting ASTATUS.
                    invOthStatusThen = "35"; //已提交
                    oroferOthStatus = "35"; //已提交
                    canDelInv = 2;  //发票状态回退，保留汇总单ID
                    canDelCollect = 4;//清空发票号，订单状态置为已提交
                    #endregion
                    break;
                case "45":
                    #region 
                    invOthStatusThen = "40"; //已发送
                    oroferOthStatus = "40"; //已发送
                    canDelInv = 2;  //发票状态回退，保留汇总单ID
                    canDelCollect = 1;//修改汇总单状态
                    #endregion
                    break;
                case "50":
                    #region 
                    invOthStatusThen = "45";
                    oroferOthStatus = "45";
                    canDelInv = 2;  //发票状态回退，保留汇总单ID
                    canDelCollect = 1;//修改汇总单状态
                    #endregion
                    break;
                case "55": //取消SAP发送状态
                    #region 
                    // Status 55 shares target 45 with status 50.
                    invOthStatusThen = "45";
                    oroferOthStatus = "45";
                    canDelInv = 2;  //发票状态回退，保留汇总单ID
                    canDelCollect = 1;//修改汇总单状态
                    #endregion
                    break;
                default:
                    // Any other status throws a plain Exception before anything is written.
                    throw new Exception("@未知单据类型无法进行回退！");
            }
            // Invoice-side action. 1 updates one invoice's status with a concurrency check. 2
            // steps back every invoice in the batch, detaching them when the batch is deleted. 3
            // deletes the invoice. 5 resets the status and refunds. The batch-side switch runs
            // afterwards using the same dicParas values.
            // For canDelCollect 2 the batch number is read here, while the invoices are still linked.
            if (canDelCollect == 2)
            {
                // Read while the invoices still carry the batch ID. Only the first joined row is
                // used later, for LINK_ORDER_ID, INV_OTH_TYPE_ID and OTH_INV_COLLECT_NO.
                dicValue.Clear();
                _spHelper.Clear();
                dicValue["INV_OTH_ID"] = invOthId;  //其他销售发票ID
                dicValue["OTH_INV_COLLECT_ID"] = othInvCollectId;
                _spHelper.Sql("SELECT A.LINK_ORDER_ID,A.INV_OTH_TYPE_ID, B.OTH_INV_COLLECT_NO"
                + " FROM T_VE_BU_OTH_INV A, T_VE_BU_OTH_INV_COLLECT B"
                + " WHERE A.OTH_INV_COLLECT_ID = B.OTH_INV_COLLECT_ID");
                _spHelper.Sql("OTH_INV_COLLECT_ID", "AND A.OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID");
                dt = _spHelper.Query(dicValue);
            }
            switch (canDelInv)
            {
                case 1:
                    //修改发票单为已申请
                    dicValue.Clear();
                    dicValue["UPDATE_CONTROL_ID"] = dicParas["UPDATE_CONTROL_ID"];
                    dicValue["USER_ID"] = dicParas["USER_ID"];
                    dicValue["INV_OTH_ID"] = invOthId;
                    dicValue["INV_OTH_STATUS"] = invOthStatusThen;
                    // The row count from the guarded update is stored back into canDelInv. Zero
                    // means UPDATE_CONTROL_ID no longer matches the invoice.
                    canDelInv = UpdateOtherApplyInvoiceStatus(tran, dicValue);
                    if (canDelInv <= 0) { throw new ConcurrencyException(); }
                    break;
                case 2: //无开票单,但有汇总，
                    #region 无开票单,但有汇总
                    dicValue.Clear();
                    // The current status doubles as a filter, so only invoices of this batch still
                    // at the status the caller saw are moved. For example, at 25 only invoices at
                    // 25 become 20. No per-invoice concurrency value is checked here.
                    dicValue["INV_OTH_STATUS_ROLLBACK"] = invOthStatusThen;
                    dicValue["INV_OTH_STATUS"] = invOthStatusNow;
                    dicValue["OTH_INV_COLLECT_ID"] = othInvCollectId;
                    dicValue["MODIFIER"] = dicParas["USER_ID"];
                    // The link is cleared only when the batch itself is deleted (canDelCollect 2).
                    // A batch that only steps back a status keeps its invoices.
                    sql = @"UPDATE T_VE_BU_OTH_INV
                               SET INV_OTH_STATUS     = @INV_OTH_STATUS_ROLLBACK /*状态*/,
                                   MODIFIER           = @MODIFIER /*最后更新人员*/,
                                   LAST_UPDATED_DATE  = SYSDATE /*最后更新时间*/,
                                   OTH_INV_COLLECT_ID = " + (canDelCollect == 2 ? "''" : "OTH_INV_COLLECT_ID") + @",
                                   UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND IS_ENABLE = '1'
                               AND INV_OTH_STATUS = @INV_OTH_STATUS
                               AND OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID
                               ";
                    // The affected count lands in canDelInv and is not tested. A batch with no
                    // invoices at the current status does not stop the rollback.
                    canDelInv = SqlQueryParser.Update(sql, dicValue, tran, new string[] {"OTH_INV_COLLECT_ID" , "MODIFIER",
                        "INV_OTH_STATUS","INV_OTH_STATUS_ROLLBACK"});
                    #endregion
                    break;
                case 3://删除发票单
                    #region
                    dicValue.Clear();
                    dicValue["UPDATE_CONTROL_ID"] = dicParas["UPDATE_CONTROL_ID"];
                    dicValue["INV_OTH_ID"] = invOthId;
                    dicValue["USER_ID"] = dicParas["USER_ID"];
                    // Status 1 path: the invoice ID, concurrency value and user are handed to
                    // DeleteOtherApplyInvoice, and its return value is not read.
                    DeleteOtherApplyInvoice(tran, dicValue);
                    #endregion
                    break;
                case 4: //无开票单且有汇总,处理状态为已提交
                    #region 无开票单且有汇总,处理状态为已提交
                    //清空汇总ID，订单状态置为回退后的状态
                    dicValue.Clear();
                    dicValue["INV_OTH_STATUS"] = invOthStatusThen;
                    dicValue["OTH_INV_COLLECT_ID"] = othInvCollectId;
                    dicValue["MODIFIER"] = dicParas["USER_ID"];
                    sql = @"UPDATE T_VE_BU_OTH_INV
                               SET OTH_INV_COLLECT_ID = '',/*清空汇总ID*/
                                   INV_OTH_STATUS     = @INV_OTH_STATUS /*状态*/,
                                   MODIFIER           = @MODIFIER /*最后更新人员*/,
                                   LAST_UPDATED_DATE  = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND IS_ENABLE = '1'
                               AND INV_OTH_STATUS = '20'
                               AND OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID
                               ";
                    canDelInv = SqlQueryParser.Update(sql, dicValue, tran, new string[] { "OTH_INV_COLLECT_ID", "MODIFIER", "INV_OTH_STATUS" });
                    #endregion
                    break;
                case 5: //执行退款
                    #region 执行退款
                    dicValue.Clear();
                    dicValue["INV_OTH_ID"] = invOthId;
                    // This read must come before the update below, because that update blanks
                    // DEDUCT_DATE, which decides whether a refund is owed. NVL turns a null
                    // INV_OTH_SUM into 0.
                    _spHelper.Sql("SELECT DLR_ID,"
                                 + " NVL(INV_OTH_SUM,0) INV_OTH_SUM, "
                                 + " LINK_ORDER_ID,"
                                 + " INV_OTH_TYPE_ID,"
                                 + " DEDUCT_DATE /*扣款日期*/,REMARK"
                                 + " FROM T_VE_BU_OTH_INV"
                                 + " WHERE IS_ENABLE = '1'");
                    _spHelper.Sql("INV_OTH_ID", "AND INV_OTH_ID = @INV_OTH_ID");
                    dt = _spHelper.Query(dicValue);

                    //修改单据状态
                    dicValue.Clear();
                    dicValue["INV_OTH_STATUS"] = invOthStatusThen; //待退款
                    // dicParas["INV_OTH_ID"] holds the same value as invOthId at this point.
                    dicValue["INV_OTH_ID"] = dicParas["INV_OTH_ID"];
                    dicValue["UPDATE_CONTROL_ID"] = dicParas["UPDATE_CONTROL_ID"];
                    dicValue["MODIFIER"] = dicParas["USER_ID"];
                
                    sql = @"UPDATE T_VE_BU_OTH_INV
                               SET INV_OTH_STATUS    = @INV_OTH_STATUS /*状态*/,
                                   MODIFIER          = @MODIFIER /*最后更新人员*/,
                                   DEDUCT_DATE       = '',/*清空扣款日期*/
                                   LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND IS_ENABLE = '1'
                               AND INV_OTH_ID = @INV_OTH_ID
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                    // If the concurrency value no longer matches, zero rows change and no refund
                    // is made.
                    int ret = SqlQueryParser.Update(sql, dicValue, tran, new string[] { "INV_OTH_ID", "UPDATE_CONTROL_ID",
                        "MODIFIER","INV_OTH_STATUS"});
                    // A failed concurrency check throws before any money is moved.
                    if (ret <= 0) { throw new ConcurrencyException(); }
                    //判断是否发票已扣款，若未扣款，则无需退款
                    if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["DEDUCT_DATE"].ToString().Trim() != "")
                    {
                        dicValue.Clear();
                        // The refund request starts from dicParas.DicConstruct(), and the keys
                        // below then set or override the values the deduction call reads.
                        dicValue = dicParas.DicConstruct();
                        dicValue["ACTION"] = "RETURN";
                        dicValue["OTHER_ORDER_ID"] = invOthId;  //其他销售发票申请单ID
                        dicValue["RELATE_TYPE"] = "9"; //扣款类型
                        dicValue["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                        // The invoice sum is negated, so 1200.50 becomes "-1200.50" and a null sum
                        // becomes "0". Together with ACTION "RETURN", this sends the deducted
                        // amount back.
                        dicValue["DEDUCT_PRICE"] = (0 - Convert.ToDecimal(dt.Rows[0]["INV_OTH_SUM"])).ToString();//扣款金额
                        dicValue["USER_ID"] = dicParas["USER_ID"];
                        dicValue["DLR_ACCOUNT_CODE"] = dicParas["DLR_ACCOUNT_CODE"];
                        dicValue["PURCASH_TYPE_ID"] = "1";  //采购模式：1 经销商采购;2 代理商采购
                        dicValue["CASH_TYPE"] = "1"; //购车类型：1现金购车；2赊销购车；
                        // CAR_BRAND_CODE receives the account code, the same pairing that
                        // AddInvoiceLog uses for its CAR_BRAND_CODE column.
                        dicValue["CAR_BRAND_CODE"] = dicParas["DLR_ACCOUNT_CODE"];
                        dicValue["REMARK"] = dt.Rows[0]["REMARK"].ToString();
                        DDLRAccount donwload = new DDLRAccount();
                        returnDate = donwload.DeductAmountByOtherOrder(tran, dicValue);
                        // The deduction call must return a dictionary whose 消息返回标记 is "1".
                        // Anything else throws, so the caller's transaction can undo the status
                        // reset.
                        if (returnDate == null || returnDate[MessageType.消息返回标记].ToString() != "1")
                        {
                            throw new Exception("@退款失败！");
                        }
                        canDelInv = 1;
                        dicValue.Clear();
                        // Reports the reversal under the invoice's LINK_ORDER_ID with STATUS "3".
                        // The batch-delete path reports the same source with STATUS "4".
                        dicValue["AI_SRC_NO"] = dt.Rows[0]["LINK_ORDER_ID"].ToString();//来源单据
                        dicValue["STATUS"] = "3";//其他销售发票申请切换3；
                        // Formatted from local server time as yyyy-MM-dd.
                        dicValue["OPERATE_DATE"] = System.DateTime.Now.ToString("yyyy-MM-dd");  //操作日期
                        dicValue["COLLECT_NO"] = "";  //产品将此字段废了
                        dicValue["FLAG"] = "";
                        dicValue["OTHER_SALE_TYPE_ID"] = dt.Rows[0]["INV_OTH_TYPE_ID"].ToString();
                        // This path and the batch-delete path read StaticConstant.UNIQUE_FLAG from
                        // dicParas, so the caller must supply that key for statuses 14 and 20.
                        dicValue[StaticConstant.UNIQUE_FLAG] = dicParas[StaticConstant.UNIQUE_FLAG];
                        EXEC_AI_P_AI_GET_COLLECT(tran, dicValue);
                    }
                    #endregion
                    break;
            }
            switch (canDelCollect)
            {
                case 1:
                    dicValue.Clear();
                    // The single UPDATE_CONTROL_ID from the caller is checked against the batch
                    // here. For statuses 1 to 15 it is checked against the invoice instead, so the
                    // caller must send the value of whichever row the status acts on.
                    dicValue["UPDATE_CONTROL_ID"] = dicParas["UPDATE_CONTROL_ID"];
                    dicValue["USER_ID"] = dicParas["USER_ID"];
                    dicValue["OTH_INV_COLLECT_ID"] = othInvCollectId;
                    dicValue["ASTATUS"] = oroferOthStatus;
                    // Passes the batch target status as ASTATUS. A zero return means the batch
                    // changed since the caller read it.
                    canDelCollect = UpdateOtherCollectInvoiceStatus(tran, dicValue);
                    if (canDelCollect <= 0) { throw new ConcurrencyException(); }
                    break;
                case 2:
                    dicValue.Clear();
                    dicValue["UPDATE_CONTROL_ID"] = dicParas["UPDATE_CONTROL_ID"];
                    // Status 20 path: the invoices were already detached by the invoice-side step
                    // before the batch is handed to DeleteOtherCollectInvoice.
                    dicValue["OTH_INV_COLLECT_ID"] = othInvCollectId;
                    dicValue["USER_ID"] = dicParas["USER_ID"];
                    // dt holds the join read before the invoice-side step blanked
                    // OTH_INV_COLLECT_ID, so an empty result throws "汇总单关联错误" and rolls back
                    // the transaction.
                    DeleteOtherCollectInvoice(tran, dicValue);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        dicValue.Clear();
                        dicValue["AI_SRC_NO"] = dt.Rows[0]["LINK_ORDER_ID"].ToString();//来源单据
                        dicValue["STATUS"] = "4";//其他销售发票申请切换3 正常，退款4；
                        dicValue["OPERATE_DATE"] = System.DateTime.Now.ToString("yyyy-MM-dd");  //操作日期
                        // The batch number comes from the join read earlier, because the batch row
                        // is gone by now.
                        dicValue["COLLECT_NO"] = dt.Rows[0]["OTH_INV_COLLECT_NO"].ToString();
                        dicValue["FLAG"] = "";
                        dicValue["OTHER_SALE_TYPE_ID"] = dt.Rows[0]["INV_OTH_TYPE_ID"].ToString();
                        dicValue[StaticConstant.UNIQUE_FLAG] = dicParas[StaticConstant.UNIQUE_FLAG];
                        EXEC_AI_P_AI_GET_COLLECT(tran, dicValue);
                    }
                    else
                    {
                        throw new Exception("@汇总单关联错误！");
                    }
                    break;
                case 3:  //清空发票流水号
                    dicValue.Clear();
                    dicValue["UPDATE_CONTROL_ID"] = dicParas["UPDATE_CONTROL_ID"];
                    dicValue["MODIFIER"] = dicParas["USER_ID"];
                    // After the defaulting at the top, this holds the same value as
                    // othInvCollectId.
                    dicValue["OTH_INV_COLLECT_ID"] = dicParas["OTH_INV_COLLECT_ID"];
                    dicValue["ASTATUS"] = oroferOthStatus;
                    // Reached only from status 35. It sets ASTATUS to 25 and clears ORDER_SERIAL
                    // under the batch concurrency check.
                    sql = @"UPDATE T_VE_BU_OTH_INV_COLLECT A
                                           SET A.ASTATUS            = @ASTATUS,
                                               A.ORDER_SERIAL       = '' /*发票流水号*/,
                                               A.MODIFIER           = @MODIFIER /*最后更新人员*/,
                                               A.LAST_UPDATED_DATE  = SYSDATE /*最后更新时间*/,
                                               A.UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/
                                         WHERE 1 = 1
                                           AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                           AND A.OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID";
                    // As in cases 1 and 4, zero rows means the batch changed since it was read.
                    canDelCollect = SqlQueryParser.Update(sql, dicValue, tran, new string[] { "ASTATUS", "MODIFIER",
                    "UPDATE_CONTROL_ID","OTH_INV_COLLECT_ID" });
                    if (canDelCollect <= 0) { throw new ConcurrencyException(); }
                    break;
                case 4: //清空发票号
                    dicValue.Clear();
                    dicValue["UPDATE_CONTROL_ID"] = dicParas["UPDATE_CONTROL_ID"];
                    dicValue["MODIFIER"] = dicParas["USER_ID"];
                    dicValue["OTH_INV_COLLECT_ID"] = dicParas["OTH_INV_COLLECT_ID"];
                    dicValue["ASTATUS"] = oroferOthStatus;
                    // Reached only from status 40. It sets ASTATUS to 35 and clears INVOICE_NO
                    // under the batch concurrency check.
                    sql = @"UPDATE T_VE_BU_OTH_INV_COLLECT A
                                           SET A.ASTATUS            = @ASTATUS,
                                               A.INVOICE_NO         = '' /*清空发票号*/,
                                               A.MODIFIER           = @MODIFIER /*最后更新人员*/,
                                               A.LAST_UPDATED_DATE  = SYSDATE /*最后更新时间*/,
                                               A.UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/
                                         WHERE 1 = 1
                                           AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                           AND A.OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID";
                    canDelCollect = SqlQueryParser.Update(sql, dicValue, tran, new string[] { "ASTATUS", "MODIFIER",
                    "UPDATE_CONTROL_ID","OTH_INV_COLLECT_ID" });
                    if (canDelCollect <= 0) { throw new ConcurrencyException(); }
                    break;
            }
            // Success is reported whenever no exception was thrown. A stale concurrency value
            // throws ConcurrencyException above.
            returnDate[MessageType.消息返回标记] = "1";
            returnDate[MessageType.用户提醒信息] = "回退成功！";
            return returnDate;
        }
        #region 发票日志
        /// <summary>
        /// 新增发票日志
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> AddInvoiceLog(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Builds a normalized copy of the input, fills defaults, validates it and inserts one
            // row into T_VE_BU_INV_LOG. The new log ID is returned.
            IDictionary<string, object> result = new Dictionary<string, object>();
            //错误代码
            string errorCode = string.Empty;
            IDictionary<string, string> dicParas = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> de in dicData)
            {
               
                // Leading and trailing '#' are stripped from each key, so "#USER_ID#" becomes
                // "USER_ID". Null values become empty strings, and the caller's dictionary is left
                // unchanged.
                dicParas[de.Key.Trim('#')] = de.Value == null ? string.Empty : de.Value.ToString();
            }
           
            // An ID is generated when the key is absent. The next check also replaces one that is
            // present but empty.
            if (!dicParas.ContainsKey("INV_LOG_ID"))
            {
                //记录id
                dicParas["INV_LOG_ID"] = StringHelper.GetGUID();
            }
            if (string.IsNullOrEmpty(dicParas["INV_LOG_ID"]))
            {
                //记录id
                dicParas["INV_LOG_ID"] = StringHelper.GetGUID();
            }
            // LINK_ORDER_ID, LOG_TYPE, USER_ID and RACTIONCODE are required before the action text
            // can be resolved.
            if (!dicParas.ContainsKey("LINK_ORDER_ID") || string.IsNullOrEmpty(dicParas["LINK_ORDER_ID"]))
            {
                throw new DataAccessException("发票ID为空");
            }
            if (!dicParas.ContainsKey("LOG_TYPE") || string.IsNullOrEmpty(dicParas["LOG_TYPE"]))
            {
                throw new DataAccessException("记录类型为空");
            }
            if (!dicParas.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParas["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }
            if (!dicParas.ContainsKey("RACTIONCODE") || string.IsNullOrEmpty(dicParas["RACTIONCODE"]))
            {
                throw new DataAccessException("异动操作代码为空");
            }
            // A missing action text is looked up from RACTIONCODE, using the table chosen by the
            // LOG_TYPE prefix. A LOG_TYPE shorter than nine characters must start with CARSELL, or
            // Substring throws.
            if (!dicParas.ContainsKey("RACTION") || string.IsNullOrEmpty(dicParas["RACTION"]))
            {
                //根据查找表设置
                DPubFunFinance finance = new DPubFunFinance();
                // Example: "OtherSellCollect" gives "OTHERSE" here, which does not match. Its
                // first nine characters, "OTHERSELL", then select lookup VE0147.
                if (dicParas["LOG_TYPE"].Trim().Substring(0, 7).ToUpper() == "CARSELL")
                {
                    //VE0146 新车销售发票日志异动操作
                    dicParas["RACTION"] = finance.GetLookupValue("VE0146", dicParas["RACTIONCODE"], 0, dicParas);
                }

                else if (dicParas["LOG_TYPE"].Trim().Substring(0, 9).ToUpper() == "OTHERSELL")
                {
                    //VE0147 其他销售发票日志异动操作。
                    dicParas["RACTION"] = finance.GetLookupValue("VE0147", dicParas["RACTIONCODE"], 0, dicParas);
                }
            }
            // If the lookup found nothing, or the prefix matched neither table, the code itself is
            // stored as the action text.
            if (!dicParas.ContainsKey("RACTION") || string.IsNullOrEmpty(dicParas["RACTION"]))
            {
                dicParas["RACTION"] = dicParas["RACTIONCODE"];
                //异动操作
            }
            if (!dicParas.ContainsKey("MODEL_NAME") || string.IsNullOrEmpty(dicParas["MODEL_NAME"]))
            {
                dicParas["MODEL_NAME"] = "VE";
                //模块名称
            }
            // The account code is checked only after the lookup, so a lookup may already have run
            // when this throws.
            if (!dicParas.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicParas["DLR_ACCOUNT_CODE"]))
            {
                throw new DataAccessException("账户编码为空");
                //账户编码
            }
            if (!dicParas.ContainsKey("REMARK"))
            {
                dicParas["REMARK"] = "";
                //备注
            }
            // USER_ID fills both CREATOR and MODIFIER, and DLR_ACCOUNT_CODE is stored in
            // CAR_BRAND_CODE.
            string sql = @"INSERT INTO  T_VE_BU_INV_LOG  /*发票异动*/
                                  (
                             INV_LOG_ID,
                             LINK_ORDER_ID,
                             LOG_TYPE,
                             RACTION,
                             RACTIONCODE,
                             REMARK,
                             MODEL_NAME,
                             CAR_BRAND_CODE,
                             CREATOR,
                             MODIFIER
                                  )
                                  VALUES
                                  (
                             @INV_LOG_ID,  /*INV_LOG_ID:记录id*/
                             @LINK_ORDER_ID,  /*LINK_ORDER_ID:关联单据ID*/
                             @LOG_TYPE,  /*LOG_TYPE:记录类型*/
                             @RACTION,  /*RACTION:异动操作*/
                             @RACTIONCODE,  /*RACTIONCODE:异动操作代码*/
                             @REMARK,  /*REMARK:备注*/
                             @MODEL_NAME,  /*MODEL_NAME:模块名称*/
                             @DLR_ACCOUNT_CODE,  /*DLR_ACCOUNT_CODE:账户编码*/
                             @USER_ID,  /*CREATOR:创建人*/  
                             @USER_ID  /*MODIFIER:最后更新人员*/)";
            int intResult = SqlQueryParser.Update(sql, dicParas, tran, new string[] { "INV_LOG_ID", "LINK_ORDER_ID", "LOG_TYPE", "RACTION","RACTIONCODE","REMARK","MODEL_NAME",
            "DLR_ACCOUNT_CODE", "USER_ID"});
            // Anything other than exactly one inserted row throws ConcurrencyException.
            if (intResult != 1)
            {
                throw new ConcurrencyException("新增主机厂发票日志失败");
            }
            result[MessageType.消息返回标记] = "1";
            result[MessageType.用户提醒信息] = "新增主机厂发票日志成功！";
            // Returned so a caller can learn the ID that was generated when none was supplied.
            result["INV_LOG_ID"] = dicParas["INV_LOG_ID"];
            return result;
        }


        #endregion


        #region 汇总单的ASTATUS

        /// <summary>
        /// 更新汇总发票状态
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private IDictionary<string, object> UpdateStatusOfCollectOtherInvoice(DbTransaction tran,
            IDictionary<string, string> dicData)
        {
            // Sets one batch's ASTATUS under its concurrency value, gives every enabled invoice in
            // that batch the same status, and then logs the change. All of this happens in the
            // caller's transaction.
            IDictionary<string, object> result = new Dictionary<string, object>();
            //错误代码
            string errorCode = string.Empty;
            int alterCount = 0;

            IDictionary<string, string> dicParas = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> de in dicData)
            {
                // Copies the input with null values turned into empty strings. Keys are kept as
                // they are, and the log helper later strips '#' itself.
                dicParas[de.Key] = de.Value == null ? string.Empty : de.Value.ToString();
            }

            #region 参数校验

            // ASTATUS is not validated, but it must be present, because it is read to set the
            // invoice status and the log code.
            if (!dicParas.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParas["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicParas.ContainsKey("OTH_INV_COLLECT_ID") || string.IsNullOrEmpty(dicParas["OTH_INV_COLLECT_ID"]))
            {
                throw new DataAccessException("其他销售发票汇总单ID为空");
            }
            if (!dicParas.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParas["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }
            if (!dicParas.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicParas["DLR_ACCOUNT_CODE"]))
            {
                throw new DataAccessException("账户编码为空");
            }
            #endregion

            string sql = "";

            sql = @"UPDATE T_VE_BU_OTH_INV_COLLECT A /*其他销售发票汇总表*/
                           SET A.ASTATUS           = @ASTATUS, /*汇总开票单状态 1 已汇总；5 已审核；10 反审核;15 销售数据已导出;20 增值税发票已登记;22 增值税发票已复核;25 已提交;35 已发送;40 返回凭证;30是取消SAP发送状态*/
                               A.MODIFIER          = @USER_ID, /*最后更新人员*/
                               A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                               A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                           AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                           AND A.OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID /*汇总开票单ID*/
                        ";
            alterCount = SqlQueryParser.Update(sql, dicParas, tran, new string[] { "ASTATUS", "USER_ID",
            "UPDATE_CONTROL_ID","OTH_INV_COLLECT_ID"});
            // Exactly one batch row must match the ID and concurrency value. Otherwise nothing
            // further runs.
            if (alterCount != 1)
            {
                throw new ConcurrencyException();
            }


            //修改其他销售发票表的状态
            dicParas["INV_OTH_STATUS"] = dicParas["ASTATUS"];
            // The invoices are updated without a concurrency check. They follow the batch that
            // passed its check.
            sql = @"UPDATE T_VE_BU_OTH_INV A /*其他销售发票*/
                           SET A.INV_OTH_STATUS    = @INV_OTH_STATUS, /*状态*/
                               A.MODIFIER          = @USER_ID, /*最后更新人员*/
                               A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                               A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段 */
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                           AND A.OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID";
            // alterCount now holds the invoice row count, and this is what is returned as
            // ALTERCOUNT.
            alterCount = SqlQueryParser.Update(sql, dicParas, tran, new string[] { "INV_OTH_STATUS", "USER_ID", "OTH_INV_COLLECT_ID" });

            // The log row is linked to the batch ID. Its LOG_TYPE "OtherSellCollect" makes
            // AddInvoiceLog resolve the action text from lookup VE0147, using the new ASTATUS.
            dicParas["LINK_ORDER_ID"] = dicParas["OTH_INV_COLLECT_ID"];
            dicParas["LOG_TYPE"] = "OtherSellCollect";
            dicParas["RACTIONCODE"] = dicParas["ASTATUS"];
            AddInvoiceLog(tran, dicParas);

            result["ALTERCOUNT"] = alterCount;
            result[MessageType.消息返回标记] = "1";
            result[MessageType.用户提醒信息] = "其他销售汇总状态修改成功！";
            // Read from the original input, which holds the same value as the copied dictionary.
            result["OTH_INV_COLLECT_ID"] = dicData["OTH_INV_COLLECT_ID"];
            return result;

        }

        //修改其他销售发票申请单状态
        private int UpdateOtherApplyInvoiceStatus(DbTransaction tran, IDictionary<string, string> dicParas)
        {
            //参数检查
            if (!dicParas.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParas["UPDATE_CONTROL_ID"])) throw new DataAccessException("并发控制值为空！");
            // Sets one invoice's status under its concurrency value and returns the affected row
            // count. The caller decides what zero means; FinanceOtherInvoiceRollback throws
            // ConcurrencyException on it.
            if (!dicParas.ContainsKey("INV_OTH_ID") || string.IsNullOrEmpty(dicParas["INV_OTH_ID"])) throw new DataAccessException("其他销售发票申请单ID为空！");
            if (!dicParas.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParas["USER_ID"])) throw new DataAccessException("操作人为空！");
            if (!dicParas.ContainsKey("INV_OTH_STATUS") || string.IsNullOrEmpty(dicParas["INV_OTH_STATUS"])) throw new DataAccessException("发票状态为空！");

            System.Text.StringBuilder sql = new StringBuilder();
            // MODIFIER is written into the caller's dictionary, so the caller sees that key
            // afterwards.
            dicParas["MODIFIER"] = dicParas["USER_ID"];
            sql.Append(@"UPDATE T_VE_BU_OTH_INV
                               SET INV_OTH_STATUS    = @INV_OTH_STATUS /*状态*/,
                                   MODIFIER          = @MODIFIER /*最后更新人员*/,
                                   LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND IS_ENABLE = '1'
                               AND INV_OTH_ID = @INV_OTH_ID
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
            // Matches only an enabled invoice whose UPDATE_CONTROL_ID equals the caller's value,
            // and the update then replaces that value with a new GUID.
            int intResult = SqlQueryParser.Update(sql.ToString(), dicParas, tran, new string[] {"INV_OTH_ID",
                "UPDATE_CONTROL_ID","MODIFIER","INV_OTH_STATUS"});
            return intResult;
        }

        #endregion
    }
}
