/*
 * Creates, confirms and edits vehicle purchase orders in the database, with every statement run
 * inside a transaction that the caller supplies. Each method takes a string dictionary keyed by
 * VehicleDataType constants and checks the keys it needs. It then hands the dictionary and a list
 * of key names to SqlQueryParser.Update, and an affected-row count of zero or less becomes a
 * ConcurrencyException. AddPurchaseOrderMain writes the new order code and GUID back into the
 * caller's dictionary, so that same dictionary can then feed AddPurchaseOrderDetail, which inserts
 * one detail row per vehicle. UpdatePurchaseOrderDetail deletes the detail rows and rebuilds them
 * through AddPurchaseOrderDetail. ConfirmPurchaseOrder moves the details and then the header from
 * status '100' to '150' and logs the change through dBillChange.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 采购单管理管理
    /// </summary>
    public partial class DPurchaseOrder
    {

        /// <summary>
        /// 功能：新建采购单主单
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParam">参数字典</param>
        /// <returns>
        /// KEY:PUR_ORDER_CODE--采购主单号
        ///     PUR_ORDER_ID--采购主单ID
        /// </returns>
        public IDictionary<string, string> AddPurchaseOrderMain(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //添加采购主单单号
            string strSeqCode = string.Empty;
            // Filled only on success, with the result flag, a user message, the generated order
            // code and the generated order GUID.
            IDictionary<string, string> dicReturn = new Dictionary<string, string>();

            // A null dictionary is rejected before any database work or code generation.
            if (dicParam != null)
            {
                // The quantity and the order type ID must both be present and non-empty. If either
                // is missing, the else branch throws, so the numeric checks below can index both
                // keys.
                if (dicParam.ContainsKey(VehicleDataType.采购数量)
                    && !string.IsNullOrEmpty(dicParam[VehicleDataType.采购数量].ToString())
                    && dicParam.ContainsKey(VehicleDataType.采购单类型ID)
                    && !string.IsNullOrEmpty(dicParam[VehicleDataType.采购单类型ID].ToString()))
                {//进口采购采购数量为1
                    // Order type "12" (the import type, according to the error text) must have a
                    // quantity of exactly 1. For example, "2" or "0" throws here. A non-numeric
                    // quantity makes int.Parse throw a FormatException instead.
                    if (dicParam[VehicleDataType.采购单类型ID].ToString() == "12")
                    {
                        if (int.Parse(dicParam[VehicleDataType.采购数量].ToString()) != 1)
                        {
                            throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddPurchaseOrderMain,进口采购单只能采购一台！");
                        }
                    }
                    //采购单报错数据库时存在255的部分导入采购数量不能大于999的标记
                    if (int.Parse(dicParam[VehicleDataType.采购数量].ToString()) > 999)
                    {
                        // This cap applies to every order type. For example, a quantity of "1000"
                        // throws, while "999" passes. Zero and negative values are not rejected
                        // here.
                        throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddPurchaseOrderMain,采购数量不能大于999！");
                    }
                }
                else
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddPurchaseOrderMain,获取采购数量和采购单类型失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddPurchaseOrderMain,获取数据输入参数失败！");
            }
            // The order code is generated only after validation passes, so rejected input never
            // reaches DBHelper.GetOrderCode. The dealer ID key is read without a check, so it must
            // be present.
            strSeqCode = DBHelper.GetOrderCode(tran, OrderCodeType.汽车采购单, dicParam[VehicleDataType.专营店ID]);
            // Writing the code back into the caller's dictionary lets the INSERT bind
            // @PUR_ORDER_CODE. It also means a later AddPurchaseOrderDetail call with the same
            // dictionary finds the header code it requires.
            dicParam[VehicleDataType.采购单编码] = strSeqCode;

            string strSeqID = StringHelper.GetGUID();
            // The header GUID is also stored in the shared dictionary, so the detail rows created
            // later bind the same value to their PUR_ORDER_ID.
            dicParam[VehicleDataType.采购单标识] = strSeqID;

            #region 插入语句
            // The status is fixed to '100', which is the status ConfirmPurchaseOrder requires in
            // its WHERE clauses. TO_DATE parses the purchase date string, so it must use the
            // 'YYYY-MM-DD HH24:MI:SS' format.
            string strSqlInsertPurchaseOrderMain = @"INSERT INTO T_VE_BU_PUR_ORDER
                (PUR_ORDER_ID,
                 PUR_ORDER_CODE,
                 DLR_ID,
                 SUPPLY_ID,
                 PURCHASE_ORDER_TYPE_ID,
                 CASH_TYPE_ID,
                 OLD_CASH_TYPE_ID,
                 DELIVER_MODE_ID,
                 PUR_DATE,
                 PUR_STATUS,
                 MAKE_EMP_ID,
                 SPECIAL_REASON,
                 PUR_QTY,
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
                 TO_DATE(@PUR_DATE,'YYYY-MM-DD HH24:MI:SS'), /*PUR_DATE:采购日期*/
                 '100', /*PUR_STATUS:采购单状态*/
                 @MAKE_EMP_ID, /*MAKE_EMP_ID:制单人员*/
                 @SPECIAL_REASON, /*SPECIAL_REASON:特殊采购原因*/
                 @PUR_QTY, /*采购数量*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID /*MODIFIER:最后更新人员*/
              )";
            #endregion

            // These are the dictionary keys the statement binds. The user ID key appears once,
            // although @USER_ID fills both CREATOR and MODIFIER.
            string[] ParametersName ={ VehicleDataType.采购单标识
                                        , VehicleDataType.采购单编码
                                        , VehicleDataType.专营店ID
                                        , VehicleDataType.供应商ID
                                        , VehicleDataType.采购单类型ID
                                        , VehicleDataType.资金类型ID
                                        , VehicleDataType.原资金类型ID
                                        , VehicleDataType.送货方式ID
                                        , VehicleDataType.采购日期
                                        , VehicleDataType.制单人ID
                                        , VehicleDataType.特殊采购原因
                                        , VehicleDataType.采购数量
                                        , VehicleDataType.用户ID
                                    };
            int count = SqlQueryParser.Update(strSqlInsertPurchaseOrderMain, dicParam, tran, ParametersName);

            // An INSERT that reports no affected row is treated the same way as a failed
            // optimistic update, so callers handle both cases with one exception type.
            if (count <= 0)
            {
                throw new ConcurrencyException();
            }

            // A flag of "1" marks success for the caller. The code and GUID are returned as well
            // as left in dicParam.
            dicReturn[MessageType.消息返回标记] = "1";
            dicReturn[MessageType.用户提醒信息] = "新建采购主单成功！";
            dicReturn[VehicleDataType.采购单编码] = strSeqCode;
            dicReturn[VehicleDataType.采购单标识] = strSeqID;
            return dicReturn;
        }


        /// <summary>
        /// 功能：新建采购单明细单
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicData">字典表</param>
        /// <returns>
        /// key:PUR_ORDER_D_CODE--采购明细单号
        /// PUR_ORDER_D_ID--采购明细单标识
        /// </returns>
        public IDictionary<string, object> AddPurchaseOrderDetail(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int count = 0;
            // Holds the success flag, the message and the code and GUID of a detail row. Values
            // are typed as object, unlike the header result.
            IDictionary<string, object> dicReturnMessage = new Dictionary<string, object>();
            if (dicData != null)
            {
                // Only the header code and the user ID are checked. The order type, link code,
                // quantity and every bound key are read later without checks, so callers must
                // supply them all.
                if (!dicData.ContainsKey(VehicleDataType.采购单编码) || string.IsNullOrEmpty(dicData[VehicleDataType.采购单编码].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddPurchaseOrderDetail,获取采购主单号失败！");
                }
                if (!dicData.ContainsKey(VehicleDataType.用户ID) || string.IsNullOrEmpty(dicData[VehicleDataType.用户ID].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddPurchaseOrderDetail,获取当前登录用户ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddPurchaseOrderDetail,获取数据输入参数失败！");
            }



            // For order types "1" and "9" with a link code, the monthly requirement rows whose
            // MONTH_PLAN_CODE equals the link code get DEMAND_STATE '2'. If no row matches, the
            // method throws before any detail is inserted.
            if ((dicData[VehicleDataType.采购单类型ID] == "1" || dicData[VehicleDataType.采购单类型ID] == "9") && !string.IsNullOrEmpty(dicData[VehicleDataType.关联单编码]))
            {//来源月需求计划是正常采购和库存调整采购需要调整月需求计划子表中的需求状态为2、已经转采购 
                #region 更新月需求计划子表SQL语句
                string strSqlUpdateMonthPlanSub = @"        UPDATE T_VE_BU_PUR_REQUIRE
                         SET DEMAND_STATE = '2' /*已经转采购单*/
                       WHERE T_VE_BU_PUR_REQUIRE.MONTH_PLAN_CODE = @LINK_ORDER_CODE";
                #endregion

                string[] strParametersName ={ VehicleDataType.关联单编码 };

                // The throw below does not undo this UPDATE. The caller must roll back the
                // transaction.
                count = SqlQueryParser.Update(strSqlUpdateMonthPlanSub, dicData, tran, strParametersName);
                if (count <= 0)
                {
                    throw new ConcurrencyException();
                }
            }
            else if (dicData[VehicleDataType.采购单类型ID] == "7" && !string.IsNullOrEmpty(dicData[VehicleDataType.关联单编码]))
            {//来源单据为客户订车单需要把客户订车单上是否转采购单2改为1已经考采购单


                #region 更新销售订单SQL语句
                // For type "7", the sale order is matched by both dealer and code, so a code from
                // another dealer updates nothing, and the count check then throws.
                string strSqlUpdateSaleOrder = @"      UPDATE T_VE_BU_SALE_ORDER
                       SET IS_TO_PURCHASE = '1' /*已经转采购单*/
                     WHERE DLR_ID = @DLR_ID
                       AND T_VE_BU_SALE_ORDER.SALE_ORDER_CODE = @LINK_ORDER_CODE";
                #endregion

                string[] ParametersName ={ VehicleDataType.专营店ID, VehicleDataType.关联单编码 };

                count = SqlQueryParser.Update(strSqlUpdateSaleOrder, dicData, tran, ParametersName);
                if (count <= 0)
                {
                    throw new ConcurrencyException();
                }

                // A separate dictionary is built for UpdateOrderNomismatching, with the link code
                // passed under the sale order number key. The customer ID number is read without a
                // check, so it must be present for type "7".
                IDictionary<string, string> dicUpdateOrderNomismatching = new Dictionary<string, string>();
                dicUpdateOrderNomismatching[VehicleDataType.专营店ID] = dicData[VehicleDataType.专营店ID].ToString();
                dicUpdateOrderNomismatching[VehicleDataType.采购单编码] = dicData[VehicleDataType.采购单编码].ToString();
                dicUpdateOrderNomismatching[VehicleDataType.销售单单号] = dicData[VehicleDataType.关联单编码].ToString();
                dicUpdateOrderNomismatching[VehicleDataType.客户证件号] = dicData[VehicleDataType.客户证件号].ToString();
                dicUpdateOrderNomismatching[VehicleDataType.用户ID] = dicData[VehicleDataType.用户ID].ToString();
                UpdateOrderNomismatching(tran,dicUpdateOrderNomismatching);//更新客订差异单数量和来源单关联是采购单
            }

            // The quantity is parsed again here. Zero or a negative value skips the loop, and the
            // method returns success without inserting rows or returning any detail code.
            int intPurQty = int.Parse(dicData[VehicleDataType.采购数量].ToString());
            for (int i = 0; i < intPurQty; i++)
            {
                // Each detail code is the header code plus a four-digit, one-based index. For
                // example, header "X" gives "X0001" when i is 0 and "X0012" when i is 11. The
                // suffix stays four digits up to a quantity of 9999.
                dicData[VehicleDataType.采购单明细单编码] = dicData[VehicleDataType.采购单编码].ToString() + (i + 1).ToString("0000");

                //获取一个GUID
                string strSeqID = StringHelper.GetGUID();
                // A new GUID is created for each row and overwrites the previous one in dicData,
                // so every insert binds its own row ID.
                dicData[VehicleDataType.采购单明细标识] = strSeqID;

                #region 插入采购单明细SQL语句
                // Each detail row stands for one vehicle, so PUR_QTY is fixed at '1'. The SOURCE_
                // configuration and color columns bind the same parameters as the current ones, so
                // they start out equal. The purchase and finance statuses are fixed to '100' and
                // '10'.
                string strSqlInsertPurchaseOrderDetailIntfo = @"INSERT INTO T_VE_BU_PUR_ORDER_D
                                    (PUR_ORDER_D_ID,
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
                                     ASSIGN_MODE,
                                     CUST_CERT_NO,
                                     CUST_ID,
                                     DLR_ID,
                                     LINK_ORDER_CODE,
                                     LINK_ORDER_ID,
                                     RECEIVE_SH_ID,
                                     SEND_SH_ID,
                                     CAR_CONFIG_ID,
                                     CAR_COLOR_ID,
                                     CAR_INCOLOR_ID,
                                     SOURCE_CAR_CONFIG_ID,
                                     SOURCE_CAR_COLOR_ID,
                                     SOURCE_CAR_INCOLOR_ID,
                                     PUR_STATUS,
                                     FI_STATUS,
                                     MAKE_CASH_TYPE_ID,
                                     CAR_BRAND_CODE,
                                     CREATOR,
                                     MODIFIER
                                  )
                                  VALUES
                                    (@PUR_ORDER_D_ID, /*PUR_ORDER_D_ID:整车采购单明细ID  SE_VE_BU_PUR_ORDER_D_ID*/
                                     @PUR_ORDER_ID, /*PUR_ORDER_ID:采购单ID  GUID*/
                                     @PUR_ORDER_CODE, /*PUR_ORDER_CODE:采购单编号  专营店编码(5位)+单据编码('BU')+时间戳(YYYYMMDD)+5位流水号(00001)*/
                                     @PUR_ORDER_D_CODE, /*PUR_ORDER_D_CODE:采购单明细单号*/
                                     @CAR_PRODUCT_PRICE, /*CAR_PRODUCT_PRICE:产品采购价*/
                                     @CAR_PRICE, /*CAR_PRICE:车身价*/
                                     @CAR_COLOR_PRICE, /*CAR_COLOR_PRICE:车身颜色价*/
                                     @CAR_INCOLOR_PRICE, /*CAR_INCOLOR_PRICE:内饰颜色价*/
                                     @CAR_CONFIG_PRICE, /*CAR_CONFIG_PRICE:配置采购价*/
                                     '1', /*PUR_QTY:1.一般采购单和大宗采购单可手填，二级网点需求采购和订单余量采购由来源单据中车辆数量带出且不能更改，订单生产车型采购只能为1辆，不可更改2、二网采购需求类型可手填，采购数量须大于0小于或等于50*/
                                     @IS_ONLINE_ASSIGN, /*IS_ONLINE_ASSIGN:是否参与在线分配  1.状态：1-在库；2-在线2.默认为参与状态*/
                                     @IS_TWO_ASSING, /*IS_TWO_ASSING:是否参与NO2分配*/
                                     @ASSIGN_MODE,	/*ASSIGN_MODE:分配模式*/
                                     @CUST_CERT_NO, /*CUST_CERT_NO:客户证件号*/
                                     @CUST_ID, /*CUST_ID:客户ID*/
                                     @DLR_ID, /*DLR_ID:专营店ID*/
                                     @LINK_ORDER_CODE, /*LINK_ORDER_CODE:关联单号*/
                                     @LINK_ORDER_ID, /*LINK_ORDER_ID:关联单ID*/
                                     @RECEIVE_SH_ID, /*RECEIVE_SH_ID:搬入地ID*/
                                     @SEND_SH_ID, /*SEND_SH_ID:发车仓库ID*/
                                     @CAR_CONFIG_ID, /*CAR_CONFIG_ID:车型配置ID*/
                                     @CAR_COLOR_ID, /*CAR_COLOR_ID:车身颜色ID*/
                                     @CAR_INCOLOR_ID, /*CAR_INCOLOR_ID:内饰ID*/
                                     @CAR_CONFIG_ID, /*CAR_CONFIG_ID:车型配置ID*/
                                     @CAR_COLOR_ID, /*CAR_COLOR_ID:车身颜色ID*/
                                     @CAR_INCOLOR_ID, /*CAR_INCOLOR_ID:内饰ID*/
                                     '100', /*PUR_STATUS:采购单状态*/
                                     '10',/*财务状态*/
                                     @MAKE_CASH_TYPE_ID, /*MAKE_CASH_TYPE_ID:下单资金类型*/
                                     @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                                     @USER_ID, /*CREATOR:创建人*/
                                     @USER_ID /*MODIFIER:最后更新人员*/
                                    )";
                #endregion

                // The user ID appears once, although it fills both CREATOR and MODIFIER.
                string[] ParametersName ={ VehicleDataType.采购单明细标识
                                        , VehicleDataType.采购单标识
                                        , VehicleDataType.采购单编码
                                        , VehicleDataType.采购单明细单编码
                                        , VehicleDataType.产品采购价
                                        , VehicleDataType.车身价
                                        , VehicleDataType.车身颜色价
                                        , VehicleDataType.内饰颜色价
                                        , VehicleDataType.配置采购价
                                        , VehicleDataType.是否参与在线分配
                                        , VehicleDataType.是否参与NO2分配
                                        , VehicleDataType.分配模式
                                        , VehicleDataType.客户证件号
                                        , VehicleDataType.客户ID
                                        , VehicleDataType.专营店ID
                                        , VehicleDataType.关联单编码
                                        , VehicleDataType.关联单标识
                                        , VehicleDataType.搬入仓库ID
                                        , VehicleDataType.发送仓库ID
                                        , VehicleDataType.车型配置ID
                                        , VehicleDataType.车身颜色ID
                                        , VehicleDataType.内饰ID
                                        , VehicleDataType.下单资金类型ID
                                        , VehicleDataType.品牌编码
                                        , VehicleDataType.用户ID
                                    };

                // If an insert partway through the loop fails, the rows already inserted stay in
                // the transaction until the caller rolls back.
                count = SqlQueryParser.Update(strSqlInsertPurchaseOrderDetailIntfo, dicData, tran, ParametersName);
                if (count <= 0)
                {
                    throw new ConcurrencyException();
                }
                // These keys are overwritten on every pass, so the returned dictionary holds only
                // the last row's code and GUID. For a quantity of 3, that is the code ending in
                // "0003".
                dicReturnMessage[VehicleDataType.采购单明细单编码] = dicData[VehicleDataType.采购单明细单编码].ToString();
                dicReturnMessage[VehicleDataType.采购单明细标识] = strSeqID;
            }

            // Set once after the loop, so success is reported only when every row was inserted.
            dicReturnMessage[MessageType.消息返回标记] = "1";
            dicReturnMessage[MessageType.用户提醒信息] = "新建采购明细单成功！";
            return dicReturnMessage;
        }

        /// <summary>
        /// 功能：采购单确认
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData">PUR_ORDER_ID--采购单ID</param>
        public void ConfirmPurchaseOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int count = 0;
            DataTable dtPurchaseOrderInfo = null;
            if (dicData != null)
            {
                // The order GUID selects both the detail rows and the header row in the updates
                // below.
                if (!dicData.ContainsKey(VehicleDataType.采购单标识) || string.IsNullOrEmpty(dicData[VehicleDataType.采购单标识].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.ConfirmPurchaseOrder,获取采购主单ID失败！");
                }
                if (!dicData.ContainsKey(VehicleDataType.用户ID) || string.IsNullOrEmpty(dicData[VehicleDataType.用户ID].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.ConfirmPurchaseOrder,获取当前登录用户ID失败！");
                }
                // The concurrency value is needed only by the header UPDATE, which must match the
                // value the caller last read.
                if (!dicData.ContainsKey(VehicleDataType.并发控制ID) || string.IsNullOrEmpty(dicData[VehicleDataType.并发控制ID].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.ConfirmPurchaseOrder，获取并发控制字段失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.ConfirmPurchaseOrder,获取数据输入参数失败！");
            }

            // Despite its variable name, this statement updates the detail table. It moves every
            // detail row still at '100' to '150' and records '100' as the previous status. An
            // order with no such rows makes the count check throw.
            string strSqlUpdatePurchaseOrder = @"          UPDATE T_VE_BU_PUR_ORDER_D
                                 SET PUR_STATUS        = '150', /*采购单状态*/
                                     PRE_PUR_STATUS    = '100', /*采购单前状态*/
                                     LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                     MODIFIER          = @USER_ID, /*最后更新人员*/
                                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                               WHERE PUR_ORDER_ID = @PUR_ORDER_ID
                                 AND PUR_STATUS='100'";
            // The order of the names follows the order of the placeholders in the statement above.
            string[] parametersName ={ VehicleDataType.用户ID, VehicleDataType.采购单标识 };

            count = SqlQueryParser.Update(strSqlUpdatePurchaseOrder, dicData, tran, parametersName);
            if (count <= 0)
            {
                throw new ConcurrencyException();
            }

            // The header is confirmed only if its UPDATE_CONTROL_ID still equals the caller's
            // value and its status is '100'. SYS_GUID() then replaces that value, so the caller's
            // copy is stale for any later optimistic update. @EMP_ID comes from the staff ID key,
            // which is not checked above.
            string strSqlUpdatePurchaseOrderD= @"UPDATE T_VE_BU_PUR_ORDER
                                                 SET PUR_STATUS        = '150', /*采购单状态*/
                                                     CONFIR_EMP_ID     = @EMP_ID, /*最后更新人员*/
                                                     CONFIR_DATE       = SYSDATE, /*最后更新时间*/
                                                     LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                                     MODIFIER          = @USER_ID, /*最后更新人员*/
                                                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                               WHERE PUR_ORDER_ID = @PUR_ORDER_ID
                                                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                                 AND PUR_STATUS = '100'";
            string[] parametersNameD = { VehicleDataType.人员标识,VehicleDataType.用户ID, VehicleDataType.采购单标识, VehicleDataType.并发控制ID};

            // The detail rows were already moved to '150' in this transaction, so when the header
            // check fails, the caller must roll back to keep details and header in step.
            count = SqlQueryParser.Update(strSqlUpdatePurchaseOrderD, dicData, tran, parametersNameD);
            if (count <= 0)
            {
                throw new ConcurrencyException();
            }

            // The stored order is read again to fill in the document code and dealer for the
            // change record. If no row comes back, whatever values the caller already had in those
            // keys are kept.
            dtPurchaseOrderInfo = QueryPurchaseOrderInfo(dicData, tran);
            if (dtPurchaseOrderInfo.Rows.Count>0)
            {
                dicData[VehicleDataType.单据编码] = dtPurchaseOrderInfo.Rows[0]["PUR_ORDER_CODE"].ToString();
                dicData[VehicleDataType.专营店ID] = dtPurchaseOrderInfo.Rows[0]["DLR_ID"].ToString();
            }
            // The fields of the change record are added to the caller's dictionary, so it is
            // modified as a side effect. The before and after states repeat the '100' and '150'
            // used in the updates above.
            dicData[VehicleDataType.单据类型] = "1";
            dicData[VehicleDataType.单据标识] = dicData[VehicleDataType.采购单标识];
            dicData[VehicleDataType.变更前状态] = "100";
            dicData[VehicleDataType.变更后状态] = "150";
            dicData[VehicleDataType.备注] = "采购单确认";
            // The whole dictionary is passed on, including the keys just added, so
            // AddBillChangeRecord sees both the order data and the change fields.
            dBillChange.AddBillChangeRecord(tran, dicData);
        }


        /// <summary>
        /// 功能：修改采购单主单
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public void UpdatePurchaseOrderMain(DbTransaction tran, IDictionary<string, string> dicData)
        {
            if (dicData != null)
            {
                // The order GUID and the concurrency value together identify the header version
                // the caller read.
                if (!dicData.ContainsKey(VehicleDataType.采购单标识) || string.IsNullOrEmpty(dicData[VehicleDataType.采购单标识].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.UpdatePurchaseOrderMain,获取采购主单ID失败！");
                }
                if (!dicData.ContainsKey(VehicleDataType.用户ID) || string.IsNullOrEmpty(dicData[VehicleDataType.用户ID].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.UpdatePurchaseOrderMain,获取当前登录用户ID失败！");
                }
               if (!dicData.ContainsKey(VehicleDataType.并发控制ID) || string.IsNullOrEmpty(dicData[VehicleDataType.并发控制ID].ToString()))
               {
                   throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.UpdatePurchaseOrderMain，获取并发控制字段失败！");
               }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.UpdatePurchaseOrderMain,获取数据输入参数失败！");
            }

            #region 修改采购单主单SQL语句
            // Only the type, cash types, delivery mode, special reason and quantity change. The
            // code, dealer, supplier and date stay as they are. No status is checked. Changing
            // PUR_QTY here leaves the detail rows as they are; UpdatePurchaseOrderDetail rebuilds
            // those.
            string strSqlUpdatePurchaseOrder = @"UPDATE T_VE_BU_PUR_ORDER A /*采购主单*/
                 SET A.PURCHASE_ORDER_TYPE_ID = @PURCHASE_ORDER_TYPE_ID, /*采购单类型ID*/
                     A.CASH_TYPE_ID           = @CASH_TYPE_ID, /*资金类型ID*/
                     A.OLD_CASH_TYPE_ID       = @OLD_CASH_TYPE_ID, /*资金类型ID*/
                     A.DELIVER_MODE_ID        = @DELIVER_MODE_ID, /*送货方式ID*/
                     A.SPECIAL_REASON         = @SPECIAL_REASON, /*特殊采购原因*/
                     A.PUR_QTY                = @PUR_QTY, /*采购数量*/
                     A.MODIFIER               = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE      = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID      = SYS_GUID() /*并发控制字段*/
               WHERE PUR_ORDER_ID = @PUR_ORDER_ID
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            #endregion

            string[] ParametersName ={ VehicleDataType.采购单类型ID
                                    , VehicleDataType.资金类型ID
                                    , VehicleDataType.原资金类型ID
                                    , VehicleDataType.送货方式ID
                                    , VehicleDataType.特殊采购原因
                                    , VehicleDataType.采购数量
                                    , VehicleDataType.用户ID
                                    , VehicleDataType.采购单标识
                                    , VehicleDataType.并发控制ID
                };


            // If another update changed UPDATE_CONTROL_ID after the caller read the row, no row
            // matches and the count check throws. A successful update issues a new control value.
            int count = SqlQueryParser.Update(strSqlUpdatePurchaseOrder, dicData, tran, ParametersName);

            if (count <= 0)
            {
                throw new ConcurrencyException();
            }
        }


        /// <summary>
        /// 功能：修改采购单明细单
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicData">字典表</param>
        /// <returns></returns>
        public void UpdatePurchaseOrderDetail(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int count = 0;
            if (dicData != null)
            {
                // The header GUID selects the rows to delete, and it is bound again by the inserts
                // that follow.
                if (!dicData.ContainsKey(VehicleDataType.采购单标识) || string.IsNullOrEmpty(dicData[VehicleDataType.采购单标识].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.UpdatePurchaseOrderDetail,获取采购主单ID失败！");
                }
                // The header code is required because AddPurchaseOrderDetail builds the new detail
                // codes from it.
                if (!dicData.ContainsKey(VehicleDataType.采购单编码) || string.IsNullOrEmpty(dicData[VehicleDataType.采购单编码].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.UpdatePurchaseOrderDetail,获取采购主单编号失败！");
                }
                if (!dicData.ContainsKey(VehicleDataType.用户ID) || string.IsNullOrEmpty(dicData[VehicleDataType.用户ID].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.UpdatePurchaseOrderDetail,获取当前登录用户ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.UpdatePurchaseOrderDetail,获取数据输入参数失败！");
            }
            #region 更新采购单明细SQL语句
            // Every detail row of the order is deleted, whatever its status. If the order has no
            // detail rows, nothing is deleted and the count check throws.
            string strSqlUpdatePurchaseOrderDetail = @"DELETE T_VE_BU_PUR_ORDER_D
               WHERE T_VE_BU_PUR_ORDER_D.PUR_ORDER_ID = @PUR_ORDER_ID";
            #endregion

            string[] strUpdatePurchaseOrderDetail ={ VehicleDataType.采购单标识 };
            count = SqlQueryParser.Update(strSqlUpdatePurchaseOrderDetail, dicData, tran, strUpdatePurchaseOrderDetail);
            if (count <= 0)
            {
                throw new ConcurrencyException();
            }

            // The rows are rebuilt from the same dictionary, so the detail codes restart at suffix
            // "0001" and each row gets a new GUID. The linked-document updates for types "1", "9"
            // and "7" run again, and the returned dictionary is discarded.
            IDictionary<string, object> dicReturn = AddPurchaseOrderDetail(tran, dicData);
        }
     
    }
}
