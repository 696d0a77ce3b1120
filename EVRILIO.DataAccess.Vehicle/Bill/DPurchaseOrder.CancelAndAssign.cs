/*
 * Cancels and assigns vehicle purchase orders inside a DbTransaction supplied by the caller. Each
 * public method first validates its input. It then issues SQL through SqlQueryParser.Update, where
 * a guarded update that affects zero rows raises a ConcurrencyException, and finally writes an
 * audit row through dBillChange.AddBillChangeRecord. Whole-order cancellation moves detail and
 * header rows from '100' to 'C'. Line cancellation moves one detail to 'Z' and runs a database
 * procedure, and assignment moves a detail from '400' to '600' and, when CheckPurchaseOrderStatus
 * agrees, the header too. No method commits or rolls back; the caller owns the transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Vehicle.BaseData.PurchaseValidateRule;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurchaseOrder
    {
          /// <summary>
          /// 作废
          /// </summary>
          /// <param name="tran"></param>
          /// <param name="dicParameter">
          ///  参数模板：
          ///[DataTable] CancelPurOrder{PUR_ORDER_ID,
          ///                           UPDATE_CONTROL_ID,
          ///                           CAR_BRAND_CODE}
          ///[String]    USER_ID,
          ///[String]    DLR_ID
          /// </param>
        public void CancelPurchaseOrder(DbTransaction tran, IDictionary<string, object> dicParameter)
        {
            // One parameter map is reused for every row, and per-row keys are overwritten on each
            // pass. Every row is validated before any write, so one bad row stops the call with
            // nothing updated.
            IDictionary<string, string> parm = new Dictionary<string, string>();
            string sql = string.Empty;
            int ret = 0;            
            //提取输入参数
            DataTable dtPurOrder=(DataTable)dicParameter["CancelPurOrder"];            
            // A missing USER_ID or DLR_ID key throws KeyNotFoundException here, and a null value
            // throws on ToString, before the explicit checks below run. Those checks therefore
            // only reject empty strings.
            parm["USER_ID"] = dicParameter["USER_ID"].ToString();
            parm["DLR_ID"] = dicParameter["DLR_ID"].ToString();

            // A null table is rejected, but an empty table passes validation and the write loop
            // below then does nothing.
            if (dtPurOrder != null)
            {
                if (dtPurOrder.Rows.Count > 0)
                {
                    for (int i = 0; i < dtPurOrder.Rows.Count; i++)
                    {
                        // A DBNull cell converts to an empty string, so it fails the same way as a
                        // missing column. For example, a row with PUR_ORDER_ID set and
                        // CAR_BRAND_CODE null throws the brand error.
                        if (!dtPurOrder.Columns.Contains("PUR_ORDER_ID") || string.IsNullOrEmpty(dtPurOrder.Rows[i]["PUR_ORDER_ID"].ToString()))
                        {
                            throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CancelPurchaseOrder,获取采购主单ID失败！");
                        }
                        if (!dtPurOrder.Columns.Contains("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dtPurOrder.Rows[i]["UPDATE_CONTROL_ID"].ToString()))
                        {
                            throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CancelPurchaseOrder，获取并发控制字段失败！");
                        }
                        if (!dtPurOrder.Columns.Contains("CAR_BRAND_CODE") || string.IsNullOrEmpty(dtPurOrder.Rows[i]["CAR_BRAND_CODE"].ToString()))
                        {
                            throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CancelPurchaseOrder，获取品牌失败！");
                        }
                    }
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CancelPurchaseOrder,获取数据输入参数失败！");
            }
            
            if (!parm.ContainsKey("USER_ID") || string.IsNullOrEmpty(parm["USER_ID"].ToString()))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CancelPurchaseOrder,获取当前登录用户ID失败！");
            }
            if (!parm.ContainsKey("DLR_ID") || string.IsNullOrEmpty(parm["DLR_ID"].ToString()))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CancelPurchaseOrder,获取专营店ID失败！");
            }

            //写数据库
            for (int i = 0; i < dtPurOrder.Rows.Count; i++)
            {
                // CAR_BRAND_CODE is copied for each row but is not bound by any statement in this
                // method; it only travels in parm to the lookup and audit calls.
                parm["PUR_ORDER_ID"] = dtPurOrder.Rows[i]["PUR_ORDER_ID"].ToString();
                parm["UPDATE_CONTROL_ID"] = dtPurOrder.Rows[i]["UPDATE_CONTROL_ID"].ToString();
                parm["CAR_BRAND_CODE"] = dtPurOrder.Rows[i]["CAR_BRAND_CODE"].ToString();

                // Every detail line of the order still at status '100' for this dealer is
                // cancelled at once. No token is checked here; only the header update below
                // compares UPDATE_CONTROL_ID.
                sql = @"                 UPDATE T_VE_BU_PUR_ORDER_D
                                  SET PUR_STATUS        = 'C', /*采购单状态*/
                                      LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                      MODIFIER          = @USER_ID, /*最后更新人员*/
                                      UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                WHERE PUR_ORDER_ID = @PUR_ORDER_ID
                                  AND PUR_STATUS = '100'
                                  AND DLR_ID =@DLR_ID ";
             ret = SqlQueryParser.Update(sql, parm, tran, new string[] { "USER_ID", "PUR_ORDER_ID", "DLR_ID" });
             // Zero rows means the order has no '100' details for this dealer, for example when it
             // has already been cancelled.
             if (!(ret > 0))
             {
                 throw new ConcurrencyException();
             }
                /*******************整车销售订单的锁定标示**************************/
             string Opera = @"        UPDATE T_VE_BU_SALE_ORDER /*Y00201_销售订单*/
                                 SET IS_TO_PURCHASE = '0'
                               WHERE DLR_ID = @DLR_ID
                                 AND EXISTS
                               (SELECT 1
                                        FROM T_VE_BU_PUR_ORDER_D D, T_VE_BU_PUR_ORDER O
                                       WHERE O.PUR_ORDER_ID = @PUR_ORDER_ID
                                         AND D.LINK_ORDER_CODE =
                                             T_VE_BU_SALE_ORDER.SALE_ORDER_CODE
                                         AND O.PURCHASE_ORDER_TYPE_ID = '7'
                                         AND D.PUR_ORDER_ID = O.PUR_ORDER_ID)";
             // Releases sales orders linked to the order's details, but only for purchase order
             // type '7' and only within the same dealer. The row count is not checked, because
             // orders of other types match nothing here.
             ret = SqlQueryParser.Update(Opera, parm, tran, new string[] { "DLR_ID", "PUR_ORDER_ID" });

             // Demand plans whose MONTH_PLAN_CODE equals a detail's LINK_ORDER_CODE go back to
             // state '1' for order types '1' and '9'. This statement is filtered by order ID
             // alone, without DLR_ID.
             sql = @"        UPDATE T_VE_BU_PUR_REQUIRE
                                             SET DEMAND_STATE = '1' /*需求单已制作*/
                                           WHERE EXISTS (SELECT 1
                                                    FROM T_VE_BU_PUR_ORDER_D D, T_VE_BU_PUR_ORDER O
                                                   WHERE O.PUR_ORDER_ID = @PUR_ORDER_ID
                                                     AND D.LINK_ORDER_CODE =
                                                         T_VE_BU_PUR_REQUIRE.MONTH_PLAN_CODE
                                                     AND O.PURCHASE_ORDER_TYPE_ID IN ('1', '9')
                                                     AND D.PUR_ORDER_ID = O.PUR_ORDER_ID)";
            ret = SqlQueryParser.Update(sql, parm, tran, new string[] { "PUR_ORDER_ID"});


               // The header is updated last, and only if its UPDATE_CONTROL_ID still equals the
               // value the caller read. Because the update refreshes the token with SYS_GUID(), a
               // second call with the same input finds zero rows.
               sql = @"           UPDATE T_VE_BU_PUR_ORDER
                                SET PUR_STATUS        = 'C', /*采购单状态*/
                                    LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                    MODIFIER          = @USER_ID, /*最后更新人员*/
                                    UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                            WHERE PUR_ORDER_ID = @PUR_ORDER_ID 
                                AND PUR_STATUS = '100'
                                AND DLR_ID = @DLR_ID
                                AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID ";
                ret = SqlQueryParser.Update(sql, parm, tran, new string[] { "USER_ID", "PUR_ORDER_ID", "DLR_ID", "UPDATE_CONTROL_ID" });
                // On a token mismatch, the detail and release updates above have already run
                // inside tran. They remain there, and undoing them is up to whoever owns the
                // transaction.
                if (!(ret > 0))
                {
                    throw new ConcurrencyException();
                }

                // The header code is read after the status change only to label the audit record.
                // If no row comes back, BILL_CODE keeps the value set by an earlier row, or stays
                // absent on the first row.
                DataTable dtPurOrderInfo = QueryPurchaseOrderInfo(parm, tran);
                if (dtPurOrderInfo.Rows.Count > 0)
                {
                    parm["BILL_CODE"] = dtPurOrderInfo.Rows[0]["PUR_ORDER_CODE"].ToString();
                }
                // The audit entry covers the whole order: bill type '1', keyed by PUR_ORDER_ID,
                // moving from status '100' to 'C'.
                parm["BILL_TYPE"] = "1";
                parm["BILL_ID"] = parm["PUR_ORDER_ID"];
                parm["BEFORE_STATUS"] = "100";
                parm["AFTER_STATUS"] = "C";
                parm["REMARK"] = "采购单取消";
                dBillChange.AddBillChangeRecord(tran,parm);
            }
        }

        /// <summary>
        /// 待分配到取消合并修改成调存储(自营采购的取消)
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">
        ///  参数模板：
        ///[DataTable] CancelPurOrder
        ///[String]   {PUR_ORDER_D_ID--采购订单ID
        ///[String]    PUR_ORDER_ID--采购主单ID
        ///[String]   UPDATE_CONTROL_ID_DETAIL,--子单采购订单ID
        ///[String]    CAR_BRAND_CODE--采购品牌
        ///}  
        /// </param>
        public void WaitCancelPurchaseOrder(DbTransaction tran, IDictionary<string, object> dicParameter)
        {
            // Cancels individual purchase-order lines rather than whole orders. For each row, the
            // detail goes to 'Z' with END_CAUSE '4', the sales orders and demand plans linked to
            // that line are released, a database procedure runs for the line, and an audit entry
            // is written. The header row is not updated.
            IDictionary<string, string> parm = new Dictionary<string, string>();
            IDictionary<string, string> dicRet = new Dictionary<string, string>();
            // Holds the procedure's output for the current row; it is replaced, not merged, on
            // each call.
            IDictionary<string, object> returnDic = new Dictionary<string, object>();
            string sql = string.Empty;
            int ret = 0;
            //提取输入参数
            DataTable dtPurOrder = (DataTable)dicParameter["CancelPurOrder"];
            parm["USER_ID"] = dicParameter["USER_ID"].ToString();
            parm["DLR_ID"] = dicParameter["DLR_ID"].ToString();
            // StaticConstant.UNIQUE_FLAG is required in the input and is passed as the third
            // argument of CallStoredProcedure.
            parm[StaticConstant.UNIQUE_FLAG] = dicParameter[StaticConstant.UNIQUE_FLAG].ToString();

            if (dtPurOrder != null)
            {
                if (dtPurOrder.Rows.Count > 0)
                {
                    // Only PUR_ORDER_ID, UPDATE_CONTROL_ID_DETAIL and CAR_BRAND_CODE are
                    // validated. PUR_ORDER_D_ID, PUR_ORDER_CODE and PUR_STATUS_DETAIL are read in
                    // the write loop, where a missing column makes the DataRow indexer throw
                    // ArgumentException after earlier rows have already been written.
                    for (int i = 0; i < dtPurOrder.Rows.Count; i++)
                    {
                        if (!dtPurOrder.Columns.Contains("PUR_ORDER_ID") || string.IsNullOrEmpty(dtPurOrder.Rows[i]["PUR_ORDER_ID"].ToString()))
                        {
                            throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CancelPurchaseOrder,获取采购主单ID失败！");
                        }
                        if (!dtPurOrder.Columns.Contains("UPDATE_CONTROL_ID_DETAIL") || string.IsNullOrEmpty(dtPurOrder.Rows[i]["UPDATE_CONTROL_ID_DETAIL"].ToString()))
                        {
                            throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CancelPurchaseOrder，获取并发控制字段失败！");
                        }
                        if (!dtPurOrder.Columns.Contains("CAR_BRAND_CODE") || string.IsNullOrEmpty(dtPurOrder.Rows[i]["CAR_BRAND_CODE"].ToString()))
                        {
                            throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CancelPurchaseOrder，获取品牌失败！");
                        }
                    }
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CancelPurchaseOrder,获取数据输入参数失败！");
            }

            if (!parm.ContainsKey("USER_ID") || string.IsNullOrEmpty(parm["USER_ID"].ToString()))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CancelPurchaseOrder,获取当前登录用户ID失败！");
            }
            if (!parm.ContainsKey("DLR_ID") || string.IsNullOrEmpty(parm["DLR_ID"].ToString()))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CancelPurchaseOrder,获取专营店ID失败！");
            }

            //写数据库
            for (int i = 0; i < dtPurOrder.Rows.Count; i++)
            {
                parm["PUR_ORDER_D_ID"] = dtPurOrder.Rows[i]["PUR_ORDER_D_ID"].ToString();
                // The detail row's token is stored under UPDATE_CONTROL_ID so that the SQL below
                // can bind it by that name.
                parm["UPDATE_CONTROL_ID"] = dtPurOrder.Rows[i]["UPDATE_CONTROL_ID_DETAIL"].ToString();
                parm["CAR_BRAND_CODE"] = dtPurOrder.Rows[i]["CAR_BRAND_CODE"].ToString();
                parm["PUR_ORDER_ID"] = dtPurOrder.Rows[i]["PUR_ORDER_ID"].ToString();
                parm["PUR_ORDER_CODE"] = dtPurOrder.Rows[i]["PUR_ORDER_CODE"].ToString();
                // PUR_STATUS_DETAIL is the caller's view of the line's status and becomes
                // BEFORE_STATUS in the audit record. It is not re-read from the database.
                parm["PUR_STATUS_DETAIL"] = dtPurOrder.Rows[i]["PUR_STATUS_DETAIL"].ToString();


                // Unlike whole-order cancellation, no status filter applies here. Any line
                // matching the ID, order, token, brand and dealer is ended, so the token alone
                // keeps a line that changed since it was read from being cancelled.
                sql = @"                   UPDATE T_VE_BU_PUR_ORDER_D
                                  SET PUR_STATUS        = 'Z', /*采购单状态*/
                                      END_CAUSE         = '4',
                                      LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                      MODIFIER          = @USER_ID, /*最后更新人员*/
                                      UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                WHERE PUR_ORDER_D_ID = @PUR_ORDER_D_ID
                                  AND PUR_ORDER_ID = @PUR_ORDER_ID
                                  AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                                  AND CAR_BRAND_CODE = @CAR_BRAND_CODE
                                  AND DLR_ID =@DLR_ID ";
                ret = SqlQueryParser.Update(sql, parm, tran, new string[] { "USER_ID", "PUR_ORDER_D_ID", "PUR_ORDER_ID", "UPDATE_CONTROL_ID", "CAR_BRAND_CODE","DLR_ID" });
                // Zero rows means any one of the five filters failed, and every such failure is
                // reported as a ConcurrencyException.
                if (!(ret > 0))
                {
                    throw new ConcurrencyException();
                }

                /******************(修改整车销售订单的锁定标识)***********************/
                string Opera = @"        UPDATE T_VE_BU_SALE_ORDER /*Y00201_销售订单*/
                                 SET IS_TO_PURCHASE = '0'
                               WHERE DLR_ID = @DLR_ID
                                 AND EXISTS
                               (SELECT 1
                                        FROM T_VE_BU_PUR_ORDER_D D, T_VE_BU_PUR_ORDER O
                                       WHERE O.PUR_ORDER_ID = @PUR_ORDER_ID
                                         AND D.LINK_ORDER_CODE =
                                             T_VE_BU_SALE_ORDER.SALE_ORDER_CODE
                                         AND O.PURCHASE_ORDER_TYPE_ID = '7'
                                         AND D.PUR_ORDER_D_ID = @PUR_ORDER_D_ID
                                         AND D.PUR_ORDER_ID = O.PUR_ORDER_ID)";
                // These two releases are keyed on the cancelled line, so only the sales order and
                // demand plan linked to that line are reset.
                ret = SqlQueryParser.Update(Opera, parm, tran, new string[] { "DLR_ID", "PUR_ORDER_ID", "PUR_ORDER_D_ID" });

                sql = @"        UPDATE T_VE_BU_PUR_REQUIRE
                                             SET DEMAND_STATE = '1' /*需求单已制作*/
                                           WHERE EXISTS (SELECT 1
                                                    FROM T_VE_BU_PUR_ORDER_D D, T_VE_BU_PUR_ORDER O
                                                   WHERE O.PUR_ORDER_ID = @PUR_ORDER_ID
                                                     AND D.LINK_ORDER_CODE =
                                                         T_VE_BU_PUR_REQUIRE.MONTH_PLAN_CODE
                                                     AND O.PURCHASE_ORDER_TYPE_ID IN ('1', '9')
                                                     AND D.PUR_ORDER_D_ID = @PUR_ORDER_D_ID
                                                     AND D.PUR_ORDER_ID = O.PUR_ORDER_ID)";
                ret = SqlQueryParser.Update(sql, parm, tran, new string[] { "PUR_ORDER_ID", "PUR_ORDER_D_ID"});
               // The configure-section lookup must return TYPE, SECTION and ORDER_SECTION, or the
               // indexer throws. The three values then travel in parm to the detail lookup and the
               // audit call.
               dicRet = dCarConfigureSection.OrderConfigureType(tran, parm);
               parm["TYPE"] = dicRet["TYPE"];
               parm["SECTION"] = dicRet["SECTION"];
               parm["ORDER_SECTION"] = dicRet["ORDER_SECTION"];

                // The values match the descriptor below by position: line ID, node name 'CANCEL',
                // the current local time as a culture-dependent string, user ID, and empty strings
                // for the two OUTPUT parameters.
                string[] value = new string[] { parm["PUR_ORDER_D_ID"], "CANCEL", DateTime.Now.ToString(), parm["USER_ID"], string.Empty, string.Empty };
                // Hyphens split the descriptor into procedure name, parameter list and execution
                // mode, and each comma-separated parameter entry reads name:type:direction:size.
                string storedParam ="PACK_VE_BASE_DATA.PRO_SECION_HANDLE_USER"
                        + "-P_PUR_ORDER_D_ID:VARCHAR2:INPUT:36"
                        + ",P_NODE_NAME:VARCHAR2:INPUT:36"
                        + ",P_DATE:DATETIME:INPUT:0"
                        + ", P_USERID:VARCHAR2:INPUT:36"
                        + ",P_IF_SUCCEED:VARCHAR2:OUTPUT:2"
                        + ",P_MSG:VARCHAR2:OUTPUT:200"
                        + "-ExecuteNonQuery";
                // The cast requires CallStoredProcedure to return a Dictionary<string, object>.
                // P_IF_SUCCEED and P_MSG are then copied under the shared message-flag keys.
                returnDic = (Dictionary<string, object>)(SqlQueryParser.CallStoredProcedure(storedParam, value, parm[StaticConstant.UNIQUE_FLAG].ToString(), tran));
                returnDic[EVRILIO.Tools.MessageType.消息返回标记] = returnDic["P_IF_SUCCEED"];
                returnDic[EVRILIO.Tools.MessageType.用户提醒信息] = returnDic["P_MSG"];
                // Any flag other than the string '1' aborts with the procedure's P_MSG as the
                // message. This row's SQL updates, and those of earlier rows, stay in tran.
                if (returnDic[EVRILIO.Tools.MessageType.消息返回标记].ToString() != "1")
                {
                    throw new Exception(returnDic[EVRILIO.Tools.MessageType.用户提醒信息].ToString());
                }

                // The detail code labels the audit record; an empty result leaves BILL_CODE as an
                // earlier row set it.
                DataTable dtPurOrderDetailInfo = QueryPurchaseOrderDetailInfo(parm, tran);
                if (dtPurOrderDetailInfo.Rows.Count > 0)
                {
                    parm["BILL_CODE"] = dtPurOrderDetailInfo.Rows[0]["PUR_ORDER_D_CODE"].ToString();
                }

                // The audit entry is per line: BILL_ID is the detail ID, and the status moves from
                // the caller-supplied value to 'Z'.
                parm["BILL_TYPE"] = "1";
                parm["BILL_ID"] = parm["PUR_ORDER_D_ID"];
                parm["BEFORE_STATUS"] = parm["PUR_STATUS_DETAIL"];
                parm["AFTER_STATUS"] = "Z";
                parm["REMARK"] = "采购单待分配取消";
                dBillChange.AddBillChangeRecord(tran ,parm);
            }
        }
     #region ------------分配新车i自营采购单----------------
          /// <summary>
        /// 分配新车-自营采购单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void AssignPurchaseOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Assigns a vehicle to one purchase-order line. The detail moves from '400' to '600'
            // with price, warehouse, VIN and configuration data, the header may follow, and an
            // audit entry is written. dicData is the caller's own dictionary and is written to
            // directly, so ASSIGN_NO, PUR_STATUS, the BILL_* keys and the looked-up values stay
            // visible to the caller afterwards.
            int ret = 0;

            if (dicData != null)
            {
                // Only five keys are checked here. The price, car and configuration keys bound in
                // the update, and UPDATE_CONTROL_ID_M used for the header, are not validated in
                // this method.
                if (!dicData.ContainsKey("PUR_ORDER_ID") || string.IsNullOrEmpty(dicData["PUR_ORDER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AssignPurchaseOrder,获取采购主单ID失败！");
                }
                if (!dicData.ContainsKey("PUR_ORDER_D_ID") || string.IsNullOrEmpty(dicData["PUR_ORDER_D_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AssignPurchaseOrder,获取采购明细单ID失败！");
                }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AssignPurchaseOrder,获取当前登录用户ID失败！");
                }

                if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AssignPurchaseOrder，获取并发控制字段失败！");
                }
                if (!dicData.ContainsKey("DLR_ACCOUNT_ID") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AssignPurchaseOrder，获取专营店账户ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AssignPurchaseOrder,获取数据输入参数失败！");
            }

            // The assignment number from GetAssignNO is stored before the update so that it is
            // bound as @ASSIGN_NO, overwriting any ASSIGN_NO the caller supplied.
            dicData["ASSIGN_NO"] = GetAssignNO();

            // The update succeeds only while the line is still at '400' and its token matches. It
            // sets WL_STATUS '1', FI_STATUS '20' and a new token, so a repeat call with the same
            // token matches no row.
            string sql = @"UPDATE T_VE_BU_PUR_ORDER_D A /*整车采购明细单*/
                 SET A.CAR_PRODUCT_PRICE     = @CAR_PRODUCT_PRICE, /*产品采购价*/
                     A.CAR_PRICE             = @CAR_PRICE, /*车身价*/
                     A.CAR_COLOR_PRICE       = @CAR_COLOR_PRICE, /*车身颜色价*/
                     A.CAR_INCOLOR_PRICE     = @CAR_INCOLOR_PRICE, /*内饰颜色价*/
                     A.CAR_CONFIG_PRICE      = @CAR_CONFIG_PRICE, /*配置采购价*/
                     A.SEND_SH_ID            = @SEND_SH_ID, /*发车仓库ID*/
                     A.WL_STATUS             = '1', /*物流状态*/
                     A.FI_STATUS             = '20', /*财务状态*/
                     A.ASSIGN_DATE           = SYSDATE, /*分配时间*/
                     A.ASSIGN_TYPE           = @ASSIGN_TYPE, /*分配类型*/
                     A.ASSIGN_MODE           = @ASSIGN_MODE, /*分配模式*/
                     A.ASSIGN_NO             = @ASSIGN_NO, /*车辆分配号*/
                     A.CAR_ASSIGN_TYPE       = @CAR_ASSIGN_TYPE, /*车辆分配类型*/
                     A.BAIL                  = @BAIL, /*保证金*/
                     A.CAR_ID                = @CAR_ID, /*车籍ID*/
                     A.VIN                   = @VIN, /*VIN*/
                     A.SOURCE_CAR_CONFIG_ID  = @SOURCE_CAR_CONFIG_ID, /*原车型配置ID*/
                     A.SOURCE_CAR_COLOR_ID   = @SOURCE_CAR_COLOR_ID, /*原车身颜色ID*/
                     A.SOURCE_CAR_INCOLOR_ID = @SOURCE_CAR_INCOLOR_ID, /*原内饰ID*/
                     A.CAR_CONFIG_ID         = @CAR_CONFIG_ID, /*车型配置ID*/
                     A.CAR_COLOR_ID          = @CAR_COLOR_ID, /*车身颜色ID*/
                     A.CAR_INCOLOR_ID        = @CAR_INCOLOR_ID, /*内饰ID*/
                     A.PUR_STATUS            = '600', /*采购单状态*/
                     A.DLR_ACCOUNT_ID        = @DLR_ACCOUNT_ID, /*专营店账户ID*/
                     A.MODIFIER              = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE     = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID     = SYS_GUID() /*并发控制字段*/
               WHERE A.PUR_ORDER_D_ID = @PUR_ORDER_D_ID
                 AND A.PUR_STATUS = '400' 
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            ret = SqlQueryParser.Update(sql, dicData, tran, new string[] { "CAR_PRODUCT_PRICE", "CAR_PRICE"
                                                                        , "CAR_COLOR_PRICE", "CAR_INCOLOR_PRICE"
                                                                        , "CAR_CONFIG_PRICE", "SEND_SH_ID", "ASSIGN_TYPE"
                                                                        , "ASSIGN_MODE", "ASSIGN_NO"
                                                                        , "CAR_ASSIGN_TYPE", "BAIL"
                                                                        , "CAR_ID", "VIN"
                                                                        , "SOURCE_CAR_CONFIG_ID", "SOURCE_CAR_COLOR_ID", "SOURCE_CAR_INCOLOR_ID"
                                                                        , "CAR_CONFIG_ID", "CAR_COLOR_ID", "CAR_INCOLOR_ID"
                                                                        , "DLR_ACCOUNT_ID"
                                                                        , "USER_ID", "PUR_ORDER_D_ID", "UPDATE_CONTROL_ID" });
            // Zero rows means the line has left '400' or was changed after the caller read it.
            if (!(ret > 0))
            {
                throw new ConcurrencyException();
            }

            // PUR_STATUS '600' is put into dicData before CheckPurchaseOrderStatus receives that
            // same dictionary. The header update runs only when the check returns true.
            dicData["PUR_STATUS"] = "600";
            if (CheckPurchaseOrderStatus(tran, dicData))
            {
                // The header is guarded by its own token, UPDATE_CONTROL_ID_M, which is separate
                // from the detail token. It gets the same '600', '1' and '20' statuses as the
                // line.
                sql = @"                UPDATE T_VE_BU_PUR_ORDER
                                 SET PUR_STATUS        = '600', /*采购单状态*/
                                     WL_STATUS             = '1', /*物流状态*/
                                     FI_STATUS             = '20', /*财务状态*/
                                     LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                     MODIFIER          = @USER_ID, /*最后更新人员*/
                                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                               WHERE PUR_ORDER_ID = @PUR_ORDER_ID
                                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_M";
                ret = SqlQueryParser.Update(sql, dicData, tran, new string[] { "USER_ID", "PUR_ORDER_ID" ,"UPDATE_CONTROL_ID_M"});
                if (!(ret > 0))
                {
                    throw new ConcurrencyException();
                }
            }

            // The line is re-read after the update so that the audit record gets the detail code,
            // brand and dealer from the database. If nothing is found, these keys keep any values
            // the caller passed in.
            DataTable dt = QueryPurchaseOrderDetailInfo(dicData, tran);
            if (dt.Rows.Count > 0)
            {
                dicData["BILL_CODE"] = dt.Rows[0]["PUR_ORDER_D_CODE"].ToString();
                dicData["CAR_BRAND_CODE"] = dt.Rows[0]["CAR_BRAND_CODE"].ToString();
                dicData["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
            }

            // The audit entry is keyed by the detail ID and records the fixed move from '400' to
            // '600' that the detail update's WHERE clause enforced.
            dicData["BILL_TYPE"] = "1";
            dicData["BILL_ID"] = dicData["PUR_ORDER_D_ID"];
            dicData["BEFORE_STATUS"] = "400";
            dicData["AFTER_STATUS"] = "600";

            dBillChange.AddBillChangeRecord(tran, dicData);
        }

        #endregion
    }
}
