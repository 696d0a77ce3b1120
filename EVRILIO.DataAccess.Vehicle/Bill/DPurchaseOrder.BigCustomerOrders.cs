/*
 * Holds two data-access steps for purchase orders, and both run inside the caller's DbTransaction.
 * The first audits one purchase detail row, moving it from status 310 to 350. If the check says
 * so, it also moves the main order to 350, and then it logs the change. The second creates one
 * main order and one detail row for a special purchase, and logs that creation too. Both methods
 * write the values they work out back into the caller's dicData, so the caller sees the new keys
 * after the call returns. Each row write is checked through its row count, and a zero count throws
 * ConcurrencyException so the caller can roll back.
 */
using System.Collections.Generic;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using System.Data.Common;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 整车采购单数据访问
    /// </summary>
    public partial class DPurchaseOrder
    {
        /// <summary>
        /// 大宗采购单审核
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void AuditBigPurchaseOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Holds the row count of the last UPDATE, which decides between going on and throwing
            // ConcurrencyException.
            int count = 0;
            #region 参数校验
            // A null dictionary is rejected outright, because every later step reads from it and
            // writes to it.
            if (dicData != null)
            {
                // ContainsKey is checked first, so a missing key raises the DataAccessException
                // below and not a KeyNotFoundException from the indexer.
                if (!dicData.ContainsKey("PUR_ORDER_ID") || string.IsNullOrEmpty(dicData["PUR_ORDER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AuditBigPurchaseOrder,获取采购主单ID失败!");
                }
                if (!dicData.ContainsKey("PUR_ORDER_D_ID") || string.IsNullOrEmpty(dicData["PUR_ORDER_D_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AuditBigPurchaseOrder,获取采购明细单ID失败!");
                }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AuditBigPurchaseOrder,获取当前登录用户ID失败!");
                }
                // The row's current UPDATE_CONTROL_ID is required because the UPDATE matches on
                // it, so an edit saved since the caller read the row makes the update hit nothing.
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AuditBigPurchaseOrder，获取并发控制字段失败！");
                }
            }
            else
            {
                // Reached only when dicData is null.
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AuditBigPurchaseOrder,获取数据输入参数失败！");
            }
            #endregion
            #region 更新采购单状态

            // The WHERE clause needs PUR_STATUS = '310' and a matching UPDATE_CONTROL_ID. A row in
            // any other status, or one changed by another session, updates zero rows. On success
            // SYS_GUID() issues a new control value, so a second call with the same old value also
            // matches nothing.
            string strUpdateSql = @"UPDATE T_VE_BU_PUR_ORDER_D A /*整车采购明细单*/
                 SET A.PUR_STATUS        = '350', /*采购单状态*/
                     A.MODIFIER          = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE A.PUR_ORDER_D_ID = @PUR_ORDER_D_ID
                 AND A.PUR_STATUS = '310'
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            // The string array lists the dicData keys bound as parameters for this statement.
            count = SqlQueryParser.Update(strUpdateSql, dicData, tran, new string[] { "USER_ID", "PUR_ORDER_D_ID", "UPDATE_CONTROL_ID" });
            // Zero rows means the detail row was not in status 310 or its control value had
            // changed, and the else branch throws.
            if (count > 0)
            {
                // The detail's new status is put into dicData before CheckPurchaseOrderStatus is
                // called with the same dictionary.
                dicData["PUR_STATUS"] = "350";
                #region 更新采购主单状态
                // The main order's UPDATE runs only when CheckPurchaseOrderStatus returns true.
                // Otherwise the main order keeps its status and only the detail row changes.
                if (CheckPurchaseOrderStatus(tran, dicData))
                {
                    // The main order has its own control value, read from dicData under
                    // UPDATE_CONTROL_ID_M and kept apart from the detail's UPDATE_CONTROL_ID. This
                    // UPDATE does not filter on the current status.
                    string strUpdateSqlMain = @"    UPDATE T_VE_BU_PUR_ORDER
                                 SET PUR_STATUS        = '350', /*采购单状态*/
                                     LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                     MODIFIER          = @USER_ID, /*最后更新人员*/
                                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                               WHERE PUR_ORDER_ID = @PUR_ORDER_ID
                                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_M";
                    count = SqlQueryParser.Update(strUpdateSqlMain, dicData, tran, new string[] { "USER_ID", "PUR_ORDER_ID", "UPDATE_CONTROL_ID_M" });
                    // A zero count here throws after the detail UPDATE has already run, so the
                    // caller's transaction must be rolled back to undo it.
                    if (count <= 0)
                    {
                        throw new ConcurrencyException();
                    }
                }
                #endregion
            }
            else
            {
                // The detail UPDATE matched no row, so nothing was changed and no change record is
                // written.
                throw new ConcurrencyException();
            }

            // Reads the detail row again so the change record can carry its code and brand.
            DataTable purOrderDetailInfo = QueryPurchaseOrderDetailInfo(dicData, tran);
            // When no row comes back, BILL_CODE and CAR_BRAND_CODE keep whatever the caller passed
            // in, if anything.
            if (purOrderDetailInfo.Rows.Count > 0)
            {
                // Overwrites any BILL_CODE the caller supplied with the detail code from the
                // database.
                dicData["BILL_CODE"] = purOrderDetailInfo.Rows[0]["PUR_ORDER_D_CODE"].ToString();
                dicData["CAR_BRAND_CODE"] = purOrderDetailInfo.Rows[0]["CAR_BRAND_CODE"].ToString();
            }
            #endregion
            #region 记录单据变更
            // The change-record fields are put into the same dictionary that AddBillChangeRecord
            // then reads.
            dicData["BILL_TYPE"] = "1";
            // The change record points to the detail row, not the main order.
            dicData["BILL_ID"] = dicData["PUR_ORDER_D_ID"];
            // This fallback applies only when the query returned no row and the caller gave no
            // BILL_CODE. If PUR_ORDER_D_CODE is also missing, BILL_CODE stays unset.
            if (!dicData.ContainsKey("BILL_CODE") && dicData.ContainsKey("PUR_ORDER_D_CODE"))
            {
                dicData["BILL_CODE"] = dicData["PUR_ORDER_D_CODE"];
            }
            // The before and after statuses are fixed to match the transition enforced by the
            // UPDATE above.
            dicData["BEFORE_STATUS"] = "310";
            dicData["AFTER_STATUS"] = "350";
            dicData["REMARK"] = "大宗采购单审核";

            // Runs last, inside the same transaction, so the record is written only after both
            // status updates succeed.
            dBillChange.AddBillChangeRecord(tran, dicData);

            #endregion

        }

        /// <summary>
        /// 新建大客户特殊采购单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> AddSpecialPurOrderForBigCust(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Collects the result flag, the message and the new IDs for the caller.
            IDictionary<string, object> outParams = new Dictionary<string, object>();
            int count = 0;

            #region 参数校验

            // When dicData is null no check runs, and the method fails later where it first reads
            // the dictionary.
            if (dicData != null)
            {

                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("CASH_TYPE_ID") || string.IsNullOrEmpty(dicData["CASH_TYPE_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取资金类型ID失败！");
                }
                if (!dicData.ContainsKey("DELIVER_MODE_ID") || string.IsNullOrEmpty(dicData["DELIVER_MODE_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取送货方式ID失败！");
                }
                if (!dicData.ContainsKey("SEND_SH_ID") || string.IsNullOrEmpty(dicData["SEND_SH_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取发车仓库ID失败！");
                }
                if (!dicData.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicData["CAR_CONFIG_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取车型配置ID失败！");
                }
                if (!dicData.ContainsKey("CAR_COLOR_ID") || string.IsNullOrEmpty(dicData["CAR_COLOR_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取车身颜色ID失败！");
                }
                if (!dicData.ContainsKey("CAR_INCOLOR_ID") || string.IsNullOrEmpty(dicData["CAR_INCOLOR_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取内饰ID失败！");
                }
                if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取品牌编码失败！");
                }
                // BAIL, VIN and CAR_ID must be non-empty because the detail INSERT writes them for
                // the single vehicle this order is for.
                if (!dicData.ContainsKey("BAIL") || string.IsNullOrEmpty(dicData["BAIL"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取保证金失败！");
                }
                if (!dicData.ContainsKey("VIN") || string.IsNullOrEmpty(dicData["VIN"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取VIN失败！");
                }
                if (!dicData.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicData["CAR_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddSpecialPurchaseOrder,获取车籍ID失败！");
                }
                
                
                
            }
            #endregion

            #region 生成采购单号
            // The order number is made inside the same transaction, from the special-purchase code
            // type and the DLR_ID value.
            string orderCode = DBHelper.GetOrderCode(tran, OrderCodeType.特殊采购单, dicData["DLR_ID"].ToString());
            dicData["PUR_ORDER_CODE"] = orderCode;
            // The primary key is a new GUID, not a database sequence, so it is known before the
            // INSERT and can be returned to the caller.
            string orderID = StringHelper.GetGUID();
            dicData["PUR_ORDER_ID"] = orderID;
            //采购类型
            if (dicData.ContainsKey("CUST_ID") && !string.IsNullOrEmpty(dicData["CUST_ID"].ToString()))
            {
                dicData["PURCHASE_ORDER_TYPE_ID"] = "6";//新增为【大客户指定】
            }
            else
            {
                dicData["PURCHASE_ORDER_TYPE_ID"] = "2";//新增为【主机厂指定】
            }
            #endregion

            #region 新增采购主单

            // The main order is inserted with fixed WL_STATUS '1', FI_STATUS '20', PUR_STATUS
            // '600' and PUR_QTY '1'. MAKE_EMP_ID fills the maker, confirmer and auditor columns,
            // and SYSDATE fills both the confirm and audit dates, so the order is stored as
            // already confirmed and audited.
            string strInsertSql = @"INSERT INTO T_VE_BU_PUR_ORDER
                (PUR_ORDER_ID,
                 PUR_ORDER_CODE,
                 DLR_ID,
                 SUPPLY_ID,
                 PURCHASE_ORDER_TYPE_ID,
                 CASH_TYPE_ID,
                 OLD_CASH_TYPE_ID,
                 DELIVER_MODE_ID,
                 WL_STATUS,
                 FI_STATUS,
                 PUR_DATE,
                 PUR_STATUS,
                 MAKE_EMP_ID,
                 CONFIR_EMP_ID,
                 CONFIR_DATE,
                 AUDIT_EMP_ID,
                 AUDIT_DATE,
                 PUR_QTY,
                 SPECIAL_REASON,
                 CREATOR,
                 MODIFIER
              )
              VALUES
                (@PUR_ORDER_ID, /*PUR_ORDER_ID:采购单ID  GUID*/
                 @PUR_ORDER_CODE, /*PUR_ORDER_CODE:采购单编号  专营店编码+采购单类型+日期+4位流水号：V2321BU2012030009*/
                 @DLR_ID, /*DLR_ID:专营店ID*/
                 @SUPPLY_ID, /*SUPPLY_ID:供应商ID*/
                 @PURCHASE_ORDER_TYPE_ID, /*PURCHASE_ORDER_TYPE_ID:采购单类型ID*/
                 @CASH_TYPE_ID, /*CASH_TYPE_ID:资金类型ID*/
                 @OLD_CASH_TYPE_ID, /*OLD_CASH_TYPE_ID:原资金类型ID*/
                 @DELIVER_MODE_ID, /*DELIVER_MODE_ID:送货方式ID*/
                 '1',	/*WL_STATUS:物流状态*/
                 '20',	/*FI_STATUS:财务状态*/
                 SYSDATE, /*PUR_DATE:采购日期*/
                 '600', /*PUR_STATUS:采购单状态*/
                 @MAKE_EMP_ID, /*MAKE_EMP_ID:制单人员*/
                 @MAKE_EMP_ID,
                 SYSDATE, /*解决业务测试PV大客户代交车订单无确认日期*/
                 @MAKE_EMP_ID,
                 SYSDATE,
                 '1', /*采购数量*/
                 @SPECIAL_REASON, /*SPECIAL_REASON:特殊采购原因*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID /*MODIFIER:最后更新人员*/
              )";

            // SUPPLY_ID, OLD_CASH_TYPE_ID, MAKE_EMP_ID and SPECIAL_REASON are bound from dicData
            // but were not checked above.
            count = SqlQueryParser.Update(strInsertSql, dicData, tran, new string[] { "PUR_ORDER_ID", "PUR_ORDER_CODE", "DLR_ID", "SUPPLY_ID", "PURCHASE_ORDER_TYPE_ID", "CASH_TYPE_ID", "OLD_CASH_TYPE_ID", "DELIVER_MODE_ID", "MAKE_EMP_ID", "SPECIAL_REASON", "USER_ID" });
            if (count <= 0)
            {
                throw new ConcurrencyException();
            }

            #endregion

            #region 新增采购明细单

            // Only one detail row is created, so the index is always 0.
            int pIndex = 0;
            string purOrderDID = StringHelper.GetGUID();
            // The detail code is the order code plus the one-based index padded to four digits.
            // For example, order code "ABC" with pIndex 0 gives "ABC0001".
            dicData["PUR_ORDER_D_CODE"] = dicData["PUR_ORDER_CODE"].ToString() + (pIndex + 1).ToString("0000");
            dicData["PUR_ORDER_D_ID"] = purOrderDID;
            // The assignment number comes from GetAssignNO, is stored in the detail row and is
            // also returned to the caller.
            dicData["ASSIGN_NO"] = GetAssignNO();

            // The detail gets status "601" only when SPECIAL is exactly "601". Any other value, or
            // none, gives "600". The main order above is always '600'.
            if (dicData.ContainsKey("SPECIAL") && !string.IsNullOrEmpty(dicData["SPECIAL"].ToString()) && dicData["SPECIAL"].ToString() == "601")
            {
                dicData["PUR_STATUS"] = "601";
            }
            else
            {
                dicData["PUR_STATUS"] = "600";
            }

            // When no delivery dealer is given, the ordering dealer's DLR_ID is used as the
            // delivery dealer.
            if (dicData.ContainsKey("DELIVERY_DLR_ID") && !string.IsNullOrEmpty(dicData["DELIVERY_DLR_ID"].ToString()))
            {
                dicData["DELIVERY_DLR_ID"] = dicData["DELIVERY_DLR_ID"].ToString();
            }
            else
            {
                dicData["DELIVERY_DLR_ID"] = dicData["DLR_ID"].ToString();
            }

            // The SOURCE_CAR_* columns take the same parameters as CAR_CONFIG_ID, CAR_COLOR_ID and
            // CAR_INCOLOR_ID, so at creation the source and current vehicle settings are the same.
            string strInsertSqlD = @"INSERT INTO T_VE_BU_PUR_ORDER_D(
                    PUR_ORDER_D_ID,
                    PUR_ORDER_ID,
                    PUR_ORDER_CODE,
                    PUR_ORDER_D_CODE,
                    CAR_PRODUCT_PRICE,
                    CAR_PRICE,
                    CAR_COLOR_PRICE,
                    CAR_INCOLOR_PRICE,
                    CAR_CONFIG_PRICE,
                    PUR_QTY,
                    IS_ONLINE_ASSIGN,
                    IS_TWO_ASSING,
                    CUST_CERT_NO,
                    CUST_ID,
                    RECEIVE_SH_ID,
                    SEND_SH_ID,
                    WL_STATUS,
                    FI_STATUS,
                    ASSIGN_DATE,
                    ASSIGN_TYPE,
                    ASSIGN_MODE,
                    ASSIGN_NO,
                    CAR_ASSIGN_TYPE,
                    BAIL,
                    CAR_ID,
                    VIN,
                    CAR_CONFIG_ID,
                    CAR_COLOR_ID,
                    CAR_INCOLOR_ID,
                    SOURCE_CAR_CONFIG_ID,
                    SOURCE_CAR_COLOR_ID,
                    SOURCE_CAR_INCOLOR_ID,
                    PUR_STATUS,
                    CAR_BRAND_CODE,
                    MAKE_CASH_TYPE_ID,
                    DLR_ACCOUNT_ID,
                    DELIVERY_DLR_ID,
                    CREATOR,
                    MODIFIER,
                    DLR_ID)
                  VALUES
                  (
                    @PUR_ORDER_D_ID,  /*PUR_ORDER_D_ID:整车采购单明细ID  SE_VE_BU_PUR_ORDER_D_ID*/
                    @PUR_ORDER_ID,  /*PUR_ORDER_ID:采购单ID  GUID*/
                    @PUR_ORDER_CODE,  /*PUR_ORDER_CODE:采购单编号  专营店编码(5位)+单据编码('BU')+时间戳(YYYYMMDD)+5位流水号(00001)*/
                    @PUR_ORDER_D_CODE,  /*PUR_ORDER_D_CODE:采购单明细单号*/
                    @CAR_PRODUCT_PRICE,  /*CAR_PRODUCT_PRICE:产品采购价*/
                    @CAR_PRICE,  /*CAR_PRICE:车身价*/
                    @CAR_COLOR_PRICE,  /*CAR_COLOR_PRICE:车身颜色价*/
                    @CAR_INCOLOR_PRICE,  /*CAR_INCOLOR_PRICE:内饰颜色价*/
                    @CAR_CONFIG_PRICE,  /*CAR_CONFIG_PRICE:配置采购价*/
                    '1',  /*PUR_QTY:1.一般采购单和大宗采购单可手填，二级网点需求采购和订单余量采购由来源单据中车辆数量带出且不能更改，订单生产车型采购只能为1辆，不可更改2、二网采购需求类型可手填，采购数量须大于0小于或等于50*/
                    @IS_ONLINE_ASSIGN,  /*IS_ONLINE_ASSIGN:是否参与在线分配  1.状态：1-在库；2-在线2.默认为参与状态*/
                    @IS_TWO_ASSING,  /*IS_TWO_ASSING:是否参与NO2分配*/
                    @CUST_CERT_NO,  /*CUST_CERT_NO:客户证件号*/
                    @CUST_ID,  /*CUST_ID:客户ID*/
                    @RECEIVE_SH_ID,  /*RECEIVE_SH_ID:搬入地ID*/
                    @SEND_SH_ID,  /*SEND_SH_ID:发车仓库ID*/
                    '1',  /*WL_STATUS:物流状态*/
                    '20',  /*FI_STATUS:财务状态*/
                    SYSDATE,  /*ASSIGN_DATE:分配时间*/
                    @ASSIGN_TYPE,  /*ASSIGN_TYPE:分配类型*/
                    @ASSIGN_MODE,  /*ASSIGN_MODE:分配模式*/
                    @ASSIGN_NO,  /*ASSIGN_NO:车辆分配号*/
                    @CAR_ASSIGN_TYPE,  /*CAR_ASSIGN_TYPE:车辆分配类型*/
                    @BAIL,  /*BAIL:保证金*/
                    @CAR_ID,  /*CAR_ID:车籍ID*/
                    @VIN,  /*VIN:VIN*/
                    @CAR_CONFIG_ID,  /*CAR_CONFIG_ID:车型配置ID*/
                    @CAR_COLOR_ID,  /*CAR_COLOR_ID:车身颜色ID*/
                    @CAR_INCOLOR_ID,  /*CAR_INCOLOR_ID:内饰ID*/
                    @CAR_CONFIG_ID,  /*CAR_CONFIG_ID:车型配置ID*/
                    @CAR_COLOR_ID,  /*CAR_COLOR_ID:车身颜色ID*/
                    @CAR_INCOLOR_ID,  /*CAR_INCOLOR_ID:内饰ID*/
                    @PUR_STATUS,  /*PUR_STATUS:采购单状态*/
                    @CAR_BRAND_CODE,  /*CAR_BRAND_CODE:品牌编码*/
                    @MAKE_CASH_TYPE_ID,
                    @DLR_ACCOUNT_ID,
                    @DELIVERY_DLR_ID,
                    @USER_ID,  /*CREATOR:创建人*/
                    @USER_ID,  /*MODIFIER:最后更新人员*/
                    @DLR_ID  /*DLR_ID:专营店ID*/ 
                    )";

            // This list must match the @ names in the SQL above. The SOURCE_* columns reuse the
            // CAR_* parameters, so no extra keys are needed.
            count = SqlQueryParser.Update(strInsertSqlD, dicData, tran, new string[] { "PUR_ORDER_D_ID", "PUR_ORDER_ID", "PUR_ORDER_CODE", "PUR_ORDER_D_CODE", "CAR_PRODUCT_PRICE", "CAR_PRICE",
                "CAR_COLOR_PRICE", "CAR_INCOLOR_PRICE", "CAR_CONFIG_PRICE", "IS_ONLINE_ASSIGN",
                "IS_TWO_ASSING", "CUST_CERT_NO", "CUST_ID", "RECEIVE_SH_ID", "SEND_SH_ID", "ASSIGN_TYPE", "ASSIGN_MODE", "ASSIGN_NO",
                "CAR_ASSIGN_TYPE", "BAIL", "CAR_ID", "VIN", "CAR_CONFIG_ID", "CAR_COLOR_ID", "CAR_INCOLOR_ID",
                "PUR_STATUS", "CAR_BRAND_CODE", "MAKE_CASH_TYPE_ID", "DLR_ACCOUNT_ID", "DELIVERY_DLR_ID", "USER_ID", "DLR_ID" });
            // A zero count throws after the main order INSERT, so the caller must roll back to
            // avoid leaving a main order with no detail row.
            if (count <= 0)
            {
                throw new ConcurrencyException();
            }

            #endregion

            #region 记录单据变更
            // The change record is keyed to the new detail row, using the code built above.
            dicData["BILL_CODE"] = dicData["PUR_ORDER_D_CODE"].ToString();
            dicData["BILL_TYPE"] = "1";
            dicData["BILL_ID"] = dicData["PUR_ORDER_D_ID"];
            // The empty before-status marks a newly created bill with no earlier state.
            dicData["BEFORE_STATUS"] = "";
            // The after-status is fixed at "600", whatever status was written to the detail row.
            dicData["AFTER_STATUS"] = "600";
            dicData["REMARK"] = "新建特殊采购单";

            dBillChange.AddBillChangeRecord(tran, dicData);

            #endregion

            #region 返回结果
            // The "1" flag and the message are only reached after both INSERTs and the change
            // record succeed. Every failure path throws instead of returning.
            outParams[MessageType.消息返回标记] = "1";
            outParams[MessageType.用户提醒信息] = ("新建特殊采购单成功！");
            outParams["PUR_ORDER_D_ID"] = purOrderDID;
            outParams["PUR_ORDER_ID"] = orderID;
            // Returns the assignment number generated above, read back from dicData.
            outParams["ASSIGN_NO"] = dicData["ASSIGN_NO"];
            return outParams;
            #endregion
        }
    }   
}
