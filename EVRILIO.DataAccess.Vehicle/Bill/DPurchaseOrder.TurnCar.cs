/*
 * Cancels an existing vehicle purchase order detail and rebuilds it as a new purchase order header
 * and detail, all inside the caller's transaction. TrunCar runs the steps in a fixed order: cancel
 * procedure, mark the old detail row, insert a new header and then a new detail copied from the
 * old rows, write a change record, assign the VIN, freeze the amount, set the pre-off date and
 * notify the delivery-time procedure. The steps share dicParam: generated IDs and codes are
 * written into it so later SQL statements bind them by name. Any failed procedure flag or zero-row
 * write throws, which stops every step after it. QueryDLRCanAssginStock separately lists the
 * enabled stock houses in a dealer's priority table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using VELTALIX.TEC.Data;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 采购单数据访问类
    /// 采购单模块的逻辑均在数据访问层给予实现，表现层均是对本层的调用；
    /// </summary> 
    public partial class DPurchaseOrder
    {
        #region 变量申明
        /// <summary>
        /// Change-record writer used by TrunCar after the new detail row exists; each
        /// DPurchaseOrder instance creates its own.
        /// </summary>
        DBillChange dBillChange = new DBillChange();
        #endregion
        /// <summary>
        /// 分配转特殊采购单空调
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> TrunCar(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // dicParam must carry OLD_PUR_ORDER_D_ID, OLD_PUR_ORDER_ID, USER_ID, DLR_ID, VIN, the
            // UNIQUE_FLAG key and the price, config, colour, PUR_STATUS and SEND_SH_ID values
            // bound by the detail insert; the method also writes new keys into this same
            // dictionary.
            SqlQueryParser queryParser = new SqlQueryParser();
            int count = 0;
            IDictionary<string, string> dic = new Dictionary<string, string>();
            IDictionary<string, object> returnParam = new Dictionary<string, object>();
            //空调分配单
            string[] paraValues111 = new string[] { 
                                dicParam["OLD_PUR_ORDER_D_ID"],
                                dicParam["USER_ID"],      
                                string.Empty,
                                string.Empty};
            // The descriptor gives the procedure name, then each parameter as name, type,
            // direction and size, then the execution mode; paraValues111 supplies values in the
            // same order, and the two empty strings fill the output slots.
            string spName111 = @"VE.PACK_PURCHASE_ORDER.PRO_PURORDER_CAR_CANCEL-V_PUR_ORDER_D_ID:VARCHAR2:INPUT:36,
                                        V_USER_ID:VARCHAR2:INPUT:36,
                                        V_IF_SUCCEED:VARCHAR2:OUTPUT:2,
                                        V_MSG:VARCHAR2:OUTPUT:200-ExecuteNonQuery";

            // The call runs on tran, as does every later write in this method, so committing or
            // rolling back the whole sequence is left to the caller; the cast needs the returned
            // object to be a Dictionary.
            returnParam = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(spName111, paraValues111, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            // The procedure outputs are copied under the shared message keys so callers read one
            // result shape no matter which step produced it.
            returnParam[MessageType.消息返回标记] = returnParam["V_IF_SUCCEED"];
            returnParam[MessageType.用户提醒信息] = returnParam["V_MSG"];
            // Only a non-null flag other than "1" counts as failure: "0" throws with the V_MSG
            // text, while a null flag lets execution continue to the status update.
            if (returnParam[MessageType.消息返回标记] != null && returnParam[MessageType.消息返回标记].ToString() != "1")
            {
                throw new Exception(returnParam[MessageType.用户提醒信息].ToString());
            }
            //修改老采购单明细为已取消
            count = SqlQueryParser.Update(
                     @"UPDATE T_VE_BU_PUR_ORDER_D A
                 SET A.PUR_STATUS        = 'Z',
                     A.END_CAUSE         = '18',
                     A.MODIFIER          = @USER_ID,
                     A.LAST_UPDATED_DATE = SYSDATE
               WHERE A.PUR_ORDER_D_ID = @OLD_PUR_ORDER_D_ID",
                     dicParam,
                     tran,
                     "USER_ID",
                     "OLD_PUR_ORDER_D_ID");
            // Zero rows means no detail matched OLD_PUR_ORDER_D_ID, so nothing was cancelled and
            // the method stops before creating the replacement order.
            if (!(count > 0))
            {
                throw new ConcurrencyException();
            }
            //插入采购单主表
            string pur_order_code = DBHelper.GetOrderCode(tran, OrderCodeType.特殊采购单, dicParam["DLR_ID"].ToString());
            // Writing into dicParam overwrites any caller value under this key; the header insert
            // and the detail code below both read it from here.
            dicParam["PUR_ORDER_CODE"] = pur_order_code;
            //GUID编码也得重新生成
            string pur_order_Id = StringHelper.GetGUID();
            // A new GUID is used as the header ID because the new row is a copy of the old header
            // and cannot reuse its key.
            dicParam["PUR_ORDER_ID"] = pur_order_Id;
           
            // INSERT ... SELECT copies most header columns from the row matching OLD_PUR_ORDER_ID,
            // and sets the type, status, confirmer, creator, dates, enable flag, quantity and a
            // new concurrency GUID itself.
            count = SqlQueryParser.Update(
                    @"INSERT INTO T_VE_BU_PUR_ORDER
                (PUR_ORDER_ID, /*采购单ID*/
                 PUR_ORDER_CODE, /*采购单编号*/
                 DLR_ID, /*专营店ID*/
                 SUPPLY_ID, /*供应商ID*/
                 PURCHASE_ORDER_TYPE_ID, /*采购单类型ID*/
                 CASH_TYPE_ID, /*资金类型ID*/
                 DELIVER_MODE_ID, /*送货方式ID*/
                 PUR_DATE, /*采购日期*/
                 PUR_STATUS, /*采购单状态*/
                 WL_STATUS, /*物流状态*/
                 FI_STATUS, /*财务状态*/
                 PRE_DELIVERY_DATE, /*预计交车日期*/
                 CONFIR_EMP_ID, /*确认人员*/
                 CONFIR_DATE, /*确认时间*/
                 AUDIT_EMP_ID, /*审核人员*/
                 AUDIT_DATE, /*审核日期*/
                 MAKE_EMP_ID, /*制单人员*/
                 PV_AUDIT_EMP_ID, /*PV审核人员*/
                 PV_AUDITOR, /*PV审核人*/
                 PV_REJECT_EMP_ID, /*PV驳回人员*/
                 PV_REJECT_DATE, /*PV驳回时间*/
                 SPECIAL_REASON, /*特殊采购原因*/
                 CREATOR, /*创建人*/
                 CREATED_DATE, /*创建时间*/
                 MODIFIER, /*最后更新人员*/
                 LAST_UPDATED_DATE, /*最后更新时间*/
                 IS_ENABLE, /*是否可用*/
                 
                 UPDATE_CONTROL_ID, /*并发控制字段*/
                 OLD_CASH_TYPE_ID /*原资金类型ID*/,
                 PUR_QTY)
                SELECT @PUR_ORDER_ID/*采购单ID*/,
                       @PUR_ORDER_CODE/*采购单编号*/,
                       M.DLR_ID /*专营店ID*/,
                       M.SUPPLY_ID /*供应商ID*/,
                       '2' /*采购单类型ID*/,
                       M.CASH_TYPE_ID /*资金类型ID*/,
                       M.DELIVER_MODE_ID /*送货方式ID*/,
                       SYSDATE /*采购日期*/,
                       '400' /*采购单状态*/,
                       M.WL_STATUS /*物流状态*/,
                       M.FI_STATUS /*财务状态*/,
                       M.PRE_DELIVERY_DATE /*预计交车日期*/,
                       @USER_ID /*确认人员*/,
                       SYSDATE /*确认时间*/,
                       M.AUDIT_EMP_ID /*审核人员*/,
                       M.AUDIT_DATE /*审核日期*/,
                       M.MAKE_EMP_ID /*制单人员*/,
                       M.PV_AUDIT_EMP_ID /*PV审核人员*/,
                       M.PV_AUDITOR /*PV审核人*/,
                       M.PV_REJECT_EMP_ID /*PV驳回人员*/,
                       M.PV_REJECT_DATE /*PV驳回时间*/,
                       M.SPECIAL_REASON /*特殊采购原因*/,
                       @USER_ID /*创建人*/,
                       SYSDATE /*创建时间*/,
                       @USER_ID /*最后更新人员*/,
                       SYSDATE /*最后更新时间*/,
                       '1' /*是否可用*/,
                       SYS_GUID() /*并发控制字段*/,
                       M.CASH_TYPE_ID /*原资金类型ID*/,
                       '1'
                  FROM T_VE_BU_PUR_ORDER M WHERE  M.PUR_ORDER_ID = @OLD_PUR_ORDER_ID",
                     dicParam,
                     tran,
                     "PUR_ORDER_ID",
                     "PUR_ORDER_CODE",
                     "USER_ID",
                     "OLD_PUR_ORDER_ID");
            // Zero rows here means OLD_PUR_ORDER_ID matched no header, so no header was copied.
            if (!(count > 0))
            {
                throw new ConcurrencyException();
            }
            //插入主机分配表
            string pur_order_d_code = dicParam["PUR_ORDER_CODE"].ToString() + (1).ToString("0000");
            // Stored in dicParam so the detail insert and the change record both use the same
            // code.
            dicParam["PUR_ORDER_D_CODE"] = pur_order_d_code;
            // Kept in a local as well as in dicParam because the VIN, freeze and pre-off-date
            // steps below pass it directly.
            string pur_order_d_id = StringHelper.GetGUID();
            dicParam["PUR_ORDER_D_ID"] = pur_order_d_id;
            
            // The new detail copies the old detail row, but takes prices, config, colours, status
            // and send warehouse from dicParam. It leaves CAR_ID and VIN empty for the VIN
            // procedure to fill. The old row's config, colours, ID, codes and VIN go into the
            // SOURCE_ columns, and LINK_ORDER_ID and LINK_ORDER_CODE point back to the old detail.
            count = SqlQueryParser.Update(
                          @"INSERT INTO
               T_VE_BU_PUR_ORDER_D(PUR_ORDER_D_ID, /*整车采购单明细ID*/
                                         PUR_ORDER_ID, /*采购单ID*/
                                         PUR_ORDER_CODE, /*采购单编号*/
                                         PUR_ORDER_D_CODE, /*采购单明细单号*/
                                         CAR_PRODUCT_PRICE, /*产品采购价*/
                                         CAR_PRICE, /*车身价*/
                                         CAR_COLOR_PRICE, /*车身颜色价*/
                                         CAR_INCOLOR_PRICE, /*内饰颜色价*/
                                         CAR_CONFIG_PRICE, /*配置采购价*/
                                         PUR_QTY, /*采购数量*/
                                         IS_ONLINE_ASSIGN, /*是否参与在线分配*/
                                         IS_TWO_ASSING, /*是否参与NO2分配*/
                                         CUST_CERT_NO, /*客户证件号*/
                                         CUST_ID, /*客户ID*/
                                         OLD_RECEIVE_SH_ID, /*原搬入地ID*/
                                         RECEIVE_SH_ID, /*搬入地ID*/
                                         SEND_SH_ID, /*发车仓库ID*/
                                         WL_STATUS, /*物流状态*/
                                         FI_STATUS, /*财务状态*/
                                         ASSIGN_DATE, /*分配时间*/
                                         ASSIGN_TYPE, /*分配类型*/
                                         ASSIGN_MODE, /*分配模式*/
                                         
                                         ASSIGN_NO, /*车辆分配号*/
                                         CAR_ASSIGN_TYPE, /*车辆分配类型*/
                                         BAIL, /*保证金*/
                                         CAR_ID, /*车籍ID*/
                                         VIN, /*VIN码*/
                                         SOURCE_CAR_CONFIG_ID, /*原车型配置ID*/
                                         SOURCE_CAR_COLOR_ID, /*原车身颜色ID*/
                                         SOURCE_CAR_INCOLOR_ID, /*原内饰ID*/
                                         SOURCE_PUR_ORDER_D_ID,/*原整车采购单明细ID*/
                                         SOURCE_PUR_ORDER_CODE,/*原采购单编号*/
                                         SOURCE_PUR_ORDER_D_CODE,/*原采购单明细单号*/                                         
                                         SOURCE_VIN,/*原VIN*/
                                         CAR_CONFIG_ID, /*车型配置ID*/
                                         CAR_COLOR_ID, /*车身颜色ID*/
                                         CAR_INCOLOR_ID, /*内饰ID*/
                                         PV_INSTORE_DATE, /*PV入库日期*/
                                         OUT_CONFIRIM_DATE, /*出货确认指示时间*/
                                         ARRIVE_PREP_DATE, /*店铺到达预定日期*/
                                         RECEIVE_DATE, /*到货实际日期*/
                                         CHECK_INSTOCK_DATE, /*验收入库时间*/
                                         
                                         RELATE_TYPE, /*关联类型*/
                                         LINK_ORDER_ID, /*关联单据ID*/
                                         IS_PAY, /*是否还款*/
                                         IS_CERT, /*是否合格证*/
                                         QUALIFIED_CERT_DATE, /*合格证日期*/
                                         FREE_DUE_DATE, /*免息到期日期*/
                                         REPAYMENT_DATE, /*还款日期*/
                                         DESTINATION_STATUS, /*目的地变更状态*/
                                         PUR_STATUS, /*采购单状态*/
                                         CAROUT_CONFIRM_TYPE, /*出货确认方式*/
                                         SEND_CAR_FLAG, /*发车标志*/
                                         DELIVERY_DLR_ID, /*交货专营店ID*/
                                         CAR_BRAND_CODE, /*品牌编码*/
                                         CREATOR, /*创建人*/
                                         CREATED_DATE, /*创建时间*/
                                         MODIFIER, /*最后更新人员*/
                                         LAST_UPDATED_DATE, /*最后更新时间*/
                                         IS_ENABLE, /*是否可用*/
                                         UPDATE_CONTROL_ID, /*并发控制字段*/
                                         LINK_ORDER_CODE, /*关联单号*/
                                         DLR_ID, /*专营店ID*/
                                         PRE_PUR_STATUS, /*采购单前状态*/
                                         CAROUT_PRI_FLAG, /*自动出货优化标识*/
                                         WAIT_ASSIGN_TIME, /*进入分配池时间*/
                                         FREEZE_TIME, /*冻结时间*/
                                         FIRST_LOGISTICS_TIME, /*首次物流执行计划时间*/
                                         FIRST_DELIVERY_TIME, /*首次送车通知时间*/
                                         FIRST_OUT_STOCK_TIME, /*首次出库时间*/
                                         FIRST_OUT_DOOR_TIME, /*首次出门时间*/
                                         FIRST_TRUN_IN_STOCK_TIME, /*首次转入入库时间*/
                                         LAST_TRUN_IN_STOCK_TIME, /*最后转入入库时间*/
                                         LAST_LOGISTICS_TIME, /*最后物流执行计划时间*/
                                         LAST_DELIVERY_TIME, /*最后送车通知时间*/
                                         LAST_OUT_STOCK_TIME, /*最后出库时间*/
                                         LAST_OUT_DOOR_TIME, /*最后出门时间*/
                                         LOGISTICS_PLACE, /*物流配送地*/
                                         REPAY_TYPE, /*还款方式：值列表：VE0191*/
                                         DNAF_REPAY_FLAG, /*是否DNAF还款*/
                                         DNAF_REPAY_TIME, /*DNAF还款确认日期*/
                                         DRI_NAME, /*司机姓名*/
                                         DRIMOBILE, /*司机手机号*/
                                         OUT_CONFIRIM_DESTINE_DATE, /*出货预订日*/
                                         THREE_PL_CODE, /*3PL编码*/
                                         MAKE_CASH_TYPE_ID, /*下单资金类型*/
                                         DEDUCT_CASH_TYPE_ID /*扣款现金账户*/)
                SELECT @PUR_ORDER_D_ID /*整车采购单明细ID*/,
                       @PUR_ORDER_ID/*采购单ID*/,
                       @PUR_ORDER_CODE /*采购单编号*/,
                       @PUR_ORDER_D_CODE/*采购单明细单号*/,
                       @CAR_PRODUCT_PRICE/*产品采购价*/,
                       @CAR_PRICE/*车身价*/,
                       @CAR_COLOR_PRICE/*车身颜色价*/,
                       @CAR_INCOLOR_PRICE/*内饰颜色价*/,
                       @CAR_CONFIG_PRICE/*配置采购价*/,
                       D.PUR_QTY /*采购数量*/,
                       D.IS_ONLINE_ASSIGN /*是否参与在线分配*/,
                       D.IS_TWO_ASSING /*是否参与NO2分配*/,
                       D.CUST_CERT_NO /*客户证件号*/,
                       D.CUST_ID /*客户ID*/,
                       D.OLD_RECEIVE_SH_ID /*原搬入地ID*/,
                       D.RECEIVE_SH_ID /*搬入地ID*/,
                       @SEND_SH_ID /*发车仓库ID*/,
                       D.WL_STATUS /*物流状态*/,
                       D.FI_STATUS /*财务状态*/,
                       SYSDATE /*分配时间*/,
                       D.ASSIGN_TYPE /*分配类型*/,
                       D.ASSIGN_MODE /*分配模式*/,
                      
                       D.ASSIGN_NO /*车辆分配号*/,
                       D.CAR_ASSIGN_TYPE /*车辆分配类型*/,
                       D.BAIL /*保证金*/,
                       '' /*车籍ID*/,
                       '' /*VIN码*/,
                       D.CAR_CONFIG_ID /*原车型配置ID*/,
                       D.CAR_COLOR_ID /*原车身颜色ID*/,
                       D.CAR_INCOLOR_ID /*原内饰ID*/,
                       D.PUR_ORDER_D_ID,                      
                       D.PUR_ORDER_CODE,
                       D.PUR_ORDER_D_CODE,
                       D.VIN,
                       @CAR_CONFIG_ID /*车型配置ID*/,
                       @CAR_COLOR_ID/*车身颜色ID*/,
                       @CAR_INCOLOR_ID /*内饰ID*/,
                       
                       D.PV_INSTORE_DATE /*PV入库日期*/,
                       D.OUT_CONFIRIM_DATE /*出货确认指示时间*/,
                       D.ARRIVE_PREP_DATE /*店铺到达预定日期*/,
                       D.RECEIVE_DATE /*到货实际日期*/,
                       D.CHECK_INSTOCK_DATE /*验收入库时间*/,
                       
                       D.RELATE_TYPE /*关联类型*/,
                       D.PUR_ORDER_D_ID /*关联单据ID*/,
                       D.IS_PAY /*是否还款*/,
                       D.IS_CERT /*是否合格证*/,
                       D.QUALIFIED_CERT_DATE /*合格证日期*/,
                       D.FREE_DUE_DATE /*免息到期日期*/,
                       D.REPAYMENT_DATE /*还款日期*/,
                       D.DESTINATION_STATUS /*目的地变更状态*/,
                       @PUR_STATUS /*采购单状态*/,
                       D.CAROUT_CONFIRM_TYPE /*出货确认方式*/,
                       D.SEND_CAR_FLAG /*发车标志*/,
                       D.DELIVERY_DLR_ID /*交货专营店ID*/,
                       D.CAR_BRAND_CODE /*品牌编码*/,
                       @USER_ID /*创建人*/,
                       SYSDATE /*创建时间*/,
                       @USER_ID /*最后更新人员*/,
                       SYSDATE /*最后更新时间*/,
                       '1' /*是否可用*/,
                       SYS_GUID() /*并发控制字段*/,
                       D.PUR_ORDER_D_CODE /*关联单号*/,
                       D.DLR_ID /*专营店ID*/,
                       D.PRE_PUR_STATUS /*采购单前状态*/,
                       D.CAROUT_PRI_FLAG /*自动出货优化标识*/,
                       D.WAIT_ASSIGN_TIME /*进入分配池时间*/,
                       D.FREEZE_TIME /*冻结时间*/,
                       D.FIRST_LOGISTICS_TIME /*首次物流执行计划时间*/,
                       D.FIRST_DELIVERY_TIME /*首次送车通知时间*/,
                       D.FIRST_OUT_STOCK_TIME /*首次出库时间*/,
                       D.FIRST_OUT_DOOR_TIME /*首次出门时间*/,
                       D.FIRST_TRUN_IN_STOCK_TIME /*首次转入入库时间*/,
                       D.LAST_TRUN_IN_STOCK_TIME /*最后转入入库时间*/,
                       D.LAST_LOGISTICS_TIME /*最后物流执行计划时间*/,
                       D.LAST_DELIVERY_TIME /*最后送车通知时间*/,
                       D.LAST_OUT_STOCK_TIME /*最后出库时间*/,
                       D.LAST_OUT_DOOR_TIME /*最后出门时间*/,
                       D.LOGISTICS_PLACE /*物流配送地*/,
                       D.REPAY_TYPE /*还款方式：值列表：VE0191*/,
                       D.DNAF_REPAY_FLAG /*是否DNAF还款*/,
                       D.DNAF_REPAY_TIME /*DNAF还款确认日期*/,
                       D.DRI_NAME /*司机姓名*/,
                       D.DRIMOBILE /*司机手机号*/,
                       D.OUT_CONFIRIM_DESTINE_DATE /*出货预订日*/,
                       D.THREE_PL_CODE /*3PL编码*/,
                       D.MAKE_CASH_TYPE_ID /*下单资金类型*/,
                       D.DEDUCT_CASH_TYPE_ID /*扣款现金账户*/
                       FROM T_VE_BU_PUR_ORDER_D D
                       WHERE D.PUR_ORDER_D_ID = @OLD_PUR_ORDER_D_ID",
                     dicParam,
                     tran,
                     "PUR_ORDER_D_ID",
                     "PUR_ORDER_ID",
                     "PUR_ORDER_CODE",
                     "PUR_ORDER_D_CODE",
                     "CAR_PRODUCT_PRICE",
                     "CAR_PRICE",
                     "CAR_COLOR_PRICE",
                     "CAR_INCOLOR_PRICE",
                     "CAR_CONFIG_PRICE",
                     "PUR_STATUS",
                     "USER_ID",
                     "CAR_CONFIG_ID",
                     "CAR_COLOR_ID",
                     "CAR_INCOLOR_ID",
                     "OLD_PUR_ORDER_D_ID",
                      "SEND_SH_ID");
            // Zero rows means OLD_PUR_ORDER_D_ID no longer matched a detail row during the copy,
            // so the new detail does not exist.
            if (!(count > 0))
            {
                throw new ConcurrencyException();
            }

                // The change record receives the whole dicParam, so these bill fields are set on
                // it first; BILL_ID and BILL_CODE refer to the new detail, not the old one.
                dicParam["BILL_CODE"] = dicParam["PUR_ORDER_D_CODE"].ToString();
                dicParam["BILL_TYPE"] = "1";
                dicParam["BILL_ID"] = dicParam["PUR_ORDER_D_ID"];
                dicParam["BEFORE_STATUS"] = string.Empty;
                // The before status is empty because the record logs the creation of the detail
                // rather than a transition from an earlier status.
                dicParam["AFTER_STATUS"] = "600";
                dicParam["REMARK"] = "新建特殊采购单";
                 //添加时插入操作日志
                dBillChange.AddBillChangeRecord(tran, dicParam);


                //分配VIN
                string[] paraValues11 = new string[] { 
                                pur_order_d_id.Trim(), 
                                dicParam["VIN"],
                                dicParam["USER_ID"],      
                                string.Empty,
                                string.Empty};
                // The VIN procedure takes the new detail ID, the VIN from dicParam and the user
                // ID; it must run after the detail insert because it works on that new row.
                string spName = @"VE.PACK_PURCHASE_ORDER.PRO_PURORDER_ASSIGN_VIN-P_PUR_ORDER_D_ID:VARCHAR2:INPUT:36,P_VIN:VARCHAR2:INPUT:17,P_USERID:VARCHAR2:INPUT:36,P_IF_SUCCEED:VARCHAR2:OUTPUT:200,P_MSG:VARCHAR2:OUTPUT:200-ExecuteNonQuery";

                // Same success check as the cancel step: only a non-null flag other than "1"
                // throws, with P_MSG as the message.
                returnParam = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(spName, paraValues11, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                returnParam[MessageType.消息返回标记] = returnParam["P_IF_SUCCEED"];
                returnParam[MessageType.用户提醒信息] = returnParam["P_MSG"];
                if (returnParam[MessageType.消息返回标记] != null && returnParam[MessageType.消息返回标记].ToString() != "1")
                {
                    throw new Exception(returnParam[MessageType.用户提醒信息].ToString());
                }

                //调用冻结金额存储过程
                string[] paraValues112 = new string[] { 
                                pur_order_d_id,
                                "CONFIRM",
                                "",
                                dicParam["USER_ID"],  
                                string.Empty,
                                string.Empty};
                // The freeze procedure is called for the new detail with the node name "CONFIRM"
                // and an empty assign type, after the VIN has been assigned.
                string spName2 = @"VE.PACK_PURCHASE_ORDER.PRO_PURORDER_FREEZEAMT_BYUSER-P_PUR_ORDER_D_ID:VARCHAR2:INPUT:36,P_FREEZE_NODE_NAME:VARCHAR2:INPUT:17,P_ASSIGN_TYPE:VARCHAR2:INPUT:36,P_USERID:VARCHAR2:INPUT:36,P_IF_SUCCEED:VARCHAR2:OUTPUT:2,P_MSG:VARCHAR2:OUTPUT:200-ExecuteNonQuery";
                // This result replaces returnParam, so the dictionary finally returned holds this
                // call's output entries.
                returnParam = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(spName2, paraValues112, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                returnParam[MessageType.消息返回标记] = returnParam["P_IF_SUCCEED"];
                returnParam[MessageType.用户提醒信息] = returnParam["P_MSG"];
                // A failed freeze throws here, so the pre-off-date update and the delivery-time
                // procedure below do not run.
                if (returnParam[MessageType.消息返回标记] != null && returnParam[MessageType.消息返回标记].ToString() != "1")
                {
                    throw new Exception(returnParam[MessageType.用户提醒信息].ToString());
                }




            #region 调出指示日定义取值

            //空调新车订单分配后、特殊采购单新建后同步分配的数据到物流系统中
            Dictionary<string, string> paraDict2 = new Dictionary<string, string>();
            // A separate dictionary is used so the update binds only PUR_ORDER_D_ID and is not
            // affected by the many keys already in dicParam.
            paraDict2["PUR_ORDER_D_ID"] = pur_order_d_id;
            // Throws ConcurrencyException if the new detail row is not updated, which stops the
            // method before the delivery-time procedure.
            UpdatePurOrderDPreOffDate(tran,paraDict2);

            string[] paraValuesCar2 = new string[] { 
                                pur_order_d_id,
                                string.Empty};
            // The delivery-time procedure takes only the new detail ID plus one output slot, and
            // runs after the pre-off date has been written.
            string spNameCar2 = @"VE.PACK_DELIVERY_TIME_ANSWER.PRO_ANSWER_ASSGIN-
                                                V_PUR_ORDER_D_ID:VARCHAR2:INPUT:36,P_MSG:VARCHAR2:OUTPUT:200-ExecuteNonQuery";
            SqlQueryParser.CallStoredProcedure(spNameCar2, paraValuesCar2, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            returnParam[MessageType.用户提醒信息] = returnParam["P_MSG"];
            #endregion
           
            // The flag and message are set to fixed success values at the end, replacing whatever
            // the earlier procedure outputs left under these two keys.
            returnParam[MessageType.消息返回标记] = '1';
            returnParam[MessageType.用户提醒信息] = "保存成功";
            return returnParam;
        }
        #region 查询
        /// <summary>
        /// 查询专营店可用的库管网点
        /// </summary>
        /// <param name="dicParam">查询参数</param>
        /// <returns>专营店可用的库管网点</returns>
        public DataTable QueryDLRCanAssginStock(IDictionary<string, string> dicParam)
        {
            SqlQueryParser queryParser = new SqlQueryParser();

            // Joins the dealer priority table to the stock house table and keeps rows where both
            // are enabled; "WHERE 1=1" lets every optional fragment below start with AND.
            queryParser.Sql(
                        @"SELECT A.CAR_STOCK_HOUSE_ID
                          FROM T_VE_DB_CAR_STOCK_PRIORITY A,T_VE_DB_CAR_STOCK_HOUSE B
                         WHERE 1=1
                           AND A.IS_ENABLE='1'
                           AND A.CAR_STOCK_HOUSE_ID=B.CAR_STOCK_HOUSE_ID
                           AND B.IS_ENABLE='1'
                        ");
            // This fragment is tied to the DLR_ID key in the parameters given to Query and binds
            // it as @DLR_ID.
            queryParser.Sql("DLR_ID", " AND A.DLR_ID = @DLR_ID",
                                DbDataType.BigInt);
            // Tied in the same way to the CAR_BRAND_CODE key, bound as @CAR_BRAND_CODE.
            queryParser.Sql("CAR_BRAND_CODE",
                                "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE",
                                DbDataType.BigInt);
            
          
            // Runs the assembled SQL with dicParam as the source for the named fragments; no
            // transaction is passed, unlike the write methods in this class.
            return queryParser.Query(dicParam, null);
        }

        #endregion
        
        #region 更新调出指示日

        /// <summary>
        /// 更新采购单明细的调出指示日
        /// </summary>
        /// <param name="dicParam">params</param>
        /// <returns>int</returns>
        public int UpdatePurOrderDPreOffDate(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Sets SOURCE_PRE_OFF_DATE from the store table row whose VIN matches the VIN of the
            // same detail. If no store row matches, the subquery gives NULL and the column is set
            // to NULL. In Oracle, more than one matching store row makes the single-row subquery
            // raise an error.
            int count = SqlQueryParser.Update(
                @"UPDATE T_VE_BU_PUR_ORDER_D D
                 SET D.SOURCE_PRE_OFF_DATE = (SELECT CS.OFFLINE_PER_DATE
                                                FROM T_MDM_DLR_CAR_STORE CS,T_VE_BU_PUR_ORDER_D DD
                                               WHERE CS.VIN = DD.VIN
                                               AND DD.PUR_ORDER_D_ID=@PUR_ORDER_D_ID)
               WHERE D.PUR_ORDER_D_ID = @PUR_ORDER_D_ID",
                dicParam,
                tran,
                "PUR_ORDER_D_ID");

            // Zero rows means the detail ID matched nothing; TrunCar relies on this exception to
            // stop before the delivery-time procedure.
            if (!(count > 0))
            {
                throw new ConcurrencyException();
            }

            // For a single detail ID the count is normally 1.
            return count;
        }
        #endregion
    }
}
