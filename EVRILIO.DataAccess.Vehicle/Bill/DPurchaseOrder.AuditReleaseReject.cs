/*
 * Moves purchase order detail rows between statuses (release, audit, reject, shipment
 * confirmation), records each move as a bill change, files requests to change a receiving
 * destination, and runs assorted dealer, VIN and area lookups. The status methods share one path:
 * validate required "#KEY#" entries in the caller's dictionary, write the target status into it,
 * ask CheckPurchaseOrderStatus about the header order, then read the detail row and log a
 * before/after pair through dBillChange.AddBillChangeRecord. Every write and most queries run
 * inside the caller's DbTransaction. The dictionary is shared and changed in place, so callers see
 * the status, bill and code entries added here.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Vehicle.BaseData.PurchaseValidateRule;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurchaseOrder
    {
        /// <summary>
        /// 采购单释放
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void ReleasePurchaseOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int intRes = 0;
            // A null dictionary goes straight to the else branch and throws. Otherwise each
            // required key must be present and non-empty, checked in order; the first one missing
            // throws a DataAccessException whose message names it, and later keys are not checked.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("#PUR_ORDER_ID#") || String.IsNullOrEmpty(dicData["#PUR_ORDER_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.ReleasePurchaseOrder,获取采购主单ID失败！");
                }
                if (!dicData.ContainsKey("#PUR_ORDER_D_ID#") || String.IsNullOrEmpty(dicData["#PUR_ORDER_D_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.ReleasePurchaseOrder,获取采购明细单ID失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || String.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.ReleasePurchaseOrder,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || String.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.ReleasePurchaseOrder，获取并发控制字段失败！");
                }
            }
            else
            {
                throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.ReleasePurchaseOrder,获取数据输入参数失败！");
            }

            if (!(intRes > 0))
                throw new EVRILIO.Tools.ConcurrencyException();

            // The target status is written into the caller's dictionary, so it stays there after
            // the method returns.
            dicData["#PUR_STATUS#"] = "R";
            if (CheckPurchaseOrderStatus(tran, dicData))
            {
                if (!(intRes > 0))
                    throw new EVRILIO.Tools.ConcurrencyException();
            }

            #region 记录单据状态变更
            // The detail row supplies the bill code, brand and dealer for the change record. When
            // no row comes back, these keys keep whatever values the caller passed in.
            DataTable dtDetail = QueryPurchaseOrderDetailInfo(dicData, tran);
            if (dtDetail.Rows.Count > 0)
            {
                dicData["#BILL_CODE#"] = dtDetail.Rows[0]["PUR_ORDER_D_CODE"].ToString();
                dicData["#CAR_BRAND_CODE#"] = dtDetail.Rows[0]["CAR_BRAND_CODE"].ToString();
                dicData["#DLR_ID#"] = dtDetail.Rows[0]["DLR_ID"].ToString();
            }
            // Bill type "1" together with the detail ID identifies the record. The before/after
            // pair "600" to "R" is what the change log stores for this transition.
            dicData["#BILL_TYPE#"] = "1";
            dicData["#BILL_ID#"] = dicData["#PUR_ORDER_D_ID#"];
            dicData["#BEFORE_STATUS#"] = "600";
            dicData["#AFTER_STATUS#"] = "R";
            // The change record is written in the same transaction, so if the caller rolls back,
            // it is discarded along with the status change.
            dBillChange.AddBillChangeRecord(tran, dicData);
            #endregion
        }

        /// <summary>
        /// 采购单审核
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void AuditPurchaseOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int intRes = 0;
            // Holds the reply from the bulk-order audit configuration check; it is only filled for
            // order type "9".
            IDictionary<string, string> dicResult = new Dictionary<string, string>();
            if (dicData != null)
            {
                // Audit needs more keys than release: brand, order type, car config, body and
                // interior colour, and dealer must all be present before anything runs.
                if (!dicData.ContainsKey("#PUR_ORDER_ID#") || String.IsNullOrEmpty(dicData["#PUR_ORDER_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AuditPurchaseOrder,获取采购主单ID失败!");
                }
                if (!dicData.ContainsKey("#PUR_ORDER_D_ID#") || String.IsNullOrEmpty(dicData["#PUR_ORDER_D_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AuditPurchaseOrder,获取采购明细单ID失败!");
                }
                if (!dicData.ContainsKey("#USER_ID#") || String.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AuditPurchaseOrder,获取当前登录用户ID失败!");
                }
                if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || String.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AuditPurchaseOrder,获取所属品牌失败!");
                }
                if (!dicData.ContainsKey("#PURCHASE_ORDER_TYPE_ID#") || String.IsNullOrEmpty(dicData["#PURCHASE_ORDER_TYPE_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AuditPurchaseOrder,获取采购单类型失败!");
                }
                if (!dicData.ContainsKey("#CAR_CONFIG_ID#") || String.IsNullOrEmpty(dicData["#CAR_CONFIG_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AuditPurchaseOrder,获取车型配置ID失败!");
                }
                if (!dicData.ContainsKey("#CAR_COLOR_ID#") || String.IsNullOrEmpty(dicData["#CAR_COLOR_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AuditPurchaseOrder,获取车身颜色ID失败!");
                }
                if (!dicData.ContainsKey("#CAR_INCOLOR_ID#") || String.IsNullOrEmpty(dicData["#CAR_INCOLOR_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AuditPurchaseOrder,获取内饰颜色ID失败!");
                }
                if (!dicData.ContainsKey("#DLR_ID#") || String.IsNullOrEmpty(dicData["#DLR_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AuditPurchaseOrder,获取专营店ID失败!");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || String.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AuditPurchaseOrder，获取并发控制字段失败！");
                }
            }
            else
            {
                throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AuditPurchaseOrder,获取数据输入参数失败！");
            }

            //大宗采购单审核管理员检查
            if (dicData["#PURCHASE_ORDER_TYPE_ID#"].ToString() == "9")
            {
                dicResult = dBigPurorderAuditConfigure.CheckBigPurorderAudit(tran, dicData);
                if (dicResult[MessageType.消息返回标记].ToString() == "1")
                {
                }
            }

            if (!(intRes > 0))
                throw new EVRILIO.Tools.ConcurrencyException();

            // Target status "300" is written into the shared dictionary before the header check.
            dicData["#PUR_STATUS#"] = "300";
            if (CheckPurchaseOrderStatus(tran, dicData))
            {
                if (!(intRes > 0))
                    throw new EVRILIO.Tools.ConcurrencyException();
            }

            #region 记录单据状态变更
            // Only the bill code and brand are taken from the detail row here. The dealer ID is
            // not overwritten, because audit already requires it as input.
            DataTable dtDetail = QueryPurchaseOrderDetailInfo(dicData, tran);
            if (dtDetail.Rows.Count > 0)
            {
                dicData["#BILL_CODE#"] = dtDetail.Rows[0]["PUR_ORDER_D_CODE"].ToString();
                dicData["#CAR_BRAND_CODE#"] = dtDetail.Rows[0]["CAR_BRAND_CODE"].ToString();
            }
            dicData["#BILL_TYPE#"] = "1";
            dicData["#BILL_ID#"] = dicData["#PUR_ORDER_D_ID#"];
            // The log for this transition records status "150" before and "300" after.
            dicData["#BEFORE_STATUS#"] = "150";
            dicData["#AFTER_STATUS#"] = "300";
            dBillChange.AddBillChangeRecord(tran, dicData);
            #endregion
        }

        /// <summary>
        /// 采购单驳回
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void RejectPurchaseOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int intRes = 0;
            if (dicData != null)
            {
                if (!dicData.ContainsKey("#PUR_ORDER_ID#") || String.IsNullOrEmpty(dicData["#PUR_ORDER_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.RejectPurchaseOrder,获取采购主单ID失败!");
                }
                if (!dicData.ContainsKey("#PUR_ORDER_D_ID#") || String.IsNullOrEmpty(dicData["#PUR_ORDER_D_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.RejectPurchaseOrder,获取采购明细单ID失败!");
                }
                if (!dicData.ContainsKey("#USER_ID#") || String.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.RejectPurchaseOrder,获取当前登录用户ID失败!");
                }
                // Reject also requires a cash type and an end cause, and both stay in the
                // dictionary passed to the update statements below.
                if (!dicData.ContainsKey("#CASH_TYPE_ID#") || String.IsNullOrEmpty(dicData["#CASH_TYPE_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.RejectPurchaseOrder,获取资金类型ID失败!");
                }
                if (!dicData.ContainsKey("#END_CAUSE#") || String.IsNullOrEmpty(dicData["#END_CAUSE#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.RejectPurchaseOrder,获取结案原因失败!");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || String.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.RejectPurchaseOrder，获取并发控制字段失败！");
                }
            }
            else
            {
                throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.RejectPurchaseOrder,获取数据输入参数失败！");
            }

            // Updates the detail row through the config-driven statement "采购单驳回/驳回采购明细单" under
            // strPath. Zero affected rows is reported as a ConcurrencyException, which stops the
            // header update and the change log.
            intRes = DBHelper.UpdateDataInfo(dicData, strPath + "采购单驳回/驳回采购明细单", tran);
            if (!(intRes > 0))
                throw new EVRILIO.Tools.ConcurrencyException();

            dicData["#PUR_STATUS#"] = "Z";
            // CheckPurchaseOrderStatus reads the unprefixed keys PUR_STATUS and PUR_ORDER_ID, so
            // they are copied from the hashed ones here. Without them it throws a
            // DataAccessException.
            dicData["PUR_STATUS"] = "Z";
            dicData["PUR_ORDER_ID"] = dicData["#PUR_ORDER_ID#"];
            // The header is rejected only when no detail of the order has a status other than Z.
            // Example: with three details, all now Z, the count is 0, the check returns true and
            // the header is updated. If one detail is still 300, the count is 1 and the header is
            // left as it is.
            if (CheckPurchaseOrderStatus(tran, dicData))
            {
                // A header update that touches no row is also treated as a concurrency conflict.
                intRes = DBHelper.UpdateDataInfo(dicData, strPath + "采购单驳回/驳回采购主单", tran);
                if (!(intRes > 0))
                    throw new EVRILIO.Tools.ConcurrencyException();
            }

            #region 记录单据状态变更
            // Unlike the other transitions, the bill code comes from the header's PUR_ORDER_CODE
            // rather than PUR_ORDER_D_CODE, and the dealer ID is overwritten from the row.
            DataTable dtDetail = QueryPurchaseOrderDetailInfo(dicData, tran);
            if (dtDetail.Rows.Count > 0)
            {
                dicData["#BILL_CODE#"] = dtDetail.Rows[0]["PUR_ORDER_CODE"].ToString();
                dicData["#DLR_ID#"] = dtDetail.Rows[0]["DLR_ID"].ToString();
                dicData["#CAR_BRAND_CODE#"] = dtDetail.Rows[0]["CAR_BRAND_CODE"].ToString();
            }
            dicData["#BILL_TYPE#"] = "1";
            dicData["#BILL_ID#"] = dicData["#PUR_ORDER_D_ID#"];
            // The log for this transition records status "300" before and "Z" after.
            dicData["#BEFORE_STATUS#"] = "300";
            dicData["#AFTER_STATUS#"] = "Z";
            dBillChange.AddBillChangeRecord(tran, dicData);
            #endregion
        }

        /// <summary>
        /// 采购单出货确认
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void OutConfirmPurchaseOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int intRes = 0;
            if (dicData != null)
            {
                if (!dicData.ContainsKey("#PUR_ORDER_ID#") || String.IsNullOrEmpty(dicData["#PUR_ORDER_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.OutConfirmPurchaseOrder,获取采购主单ID失败！");
                }
                if (!dicData.ContainsKey("#PUR_ORDER_D_ID#") || String.IsNullOrEmpty(dicData["#PUR_ORDER_D_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.OutConfirmPurchaseOrder,获取采购明细单ID失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || String.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.OutConfirmPurchaseOrder,获取当前登录用户ID失败！");
                }
                // Shipment confirmation requires a cash type but, unlike reject, no end cause.
                if (!dicData.ContainsKey("#CASH_TYPE_ID#") || String.IsNullOrEmpty(dicData["#CASH_TYPE_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.OutConfirmPurchaseOrder,获取资金类型ID失败！");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || String.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.OutConfirmPurchaseOrder，获取并发控制字段失败！");
                }
            }
            else
            {
                throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.OutConfirmPurchaseOrder,获取数据输入参数失败！");
            }

            if (!(intRes > 0))
                throw new EVRILIO.Tools.ConcurrencyException();

            // Target status "700" is written into the shared dictionary.
            dicData["#PUR_STATUS#"] = "700";
            if (CheckPurchaseOrderStatus(tran, dicData))
            {
                if (!(intRes > 0))
                    throw new EVRILIO.Tools.ConcurrencyException();
            }

            #region 记录单据状态变更
            DataTable dtDetail = QueryPurchaseOrderDetailInfo(dicData, tran);
            if (dtDetail.Rows.Count > 0)
            {
                dicData["#BILL_CODE#"] = dtDetail.Rows[0]["PUR_ORDER_D_CODE"].ToString();
                dicData["#CAR_BRAND_CODE#"] = dtDetail.Rows[0]["CAR_BRAND_CODE"].ToString();
                dicData["#DLR_ID#"] = dtDetail.Rows[0]["DLR_ID"].ToString();
            }
            dicData["#BILL_TYPE#"] = "1";
            dicData["#BILL_ID#"] = dicData["#PUR_ORDER_D_ID#"];
            // The "700" recorded here as the after status is the detail status that
            // CheckReceivePlaceChangeApply demands before a destination change may be requested.
            dicData["#BEFORE_STATUS#"] = "600";
            dicData["#AFTER_STATUS#"] = "700";
            dBillChange.AddBillChangeRecord(tran, dicData);
            #endregion
        }

        /// <summary>
        /// 新增搬入地变更申请单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> AddReceivePlaceChange(DbTransaction tran, IDictionary<string, string> dicData)
        {
            string strBillCode = string.Empty;//单据号

            //返回参数
            IDictionary<string, object> dicOutPut = new Dictionary<string, object>();

            #region 参数获取
            //参数获取
            /**
            *采购单明细子表ID必填字段的检查
            * */
            if (dicData != null)
            {
                // This method reads the detail ID under "#PURCHASE_ORDER_D_ID#", not the
                // "#PUR_ORDER_D_ID#" key the status methods use, so callers must supply it under
                // this name.
                if (!dicData.ContainsKey("#PURCHASE_ORDER_D_ID#") || string.IsNullOrEmpty(dicData["#PURCHASE_ORDER_D_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddReceivePlaceChange,获取采购单明细单号ID失败！");
                }
                if (!dicData.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicData["#DLR_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddReceivePlaceChange,获取专营店ID失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddReceivePlaceChange,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("#OLD_RECEIVE_HOUSE#") || string.IsNullOrEmpty(dicData["#OLD_RECEIVE_HOUSE#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddReceivePlaceChange,获取源搬入目的地失败！");
                }
                if (!dicData.ContainsKey("#NEW_RECEIVE_HOUSE#") || string.IsNullOrEmpty(dicData["#NEW_RECEIVE_HOUSE#"].ToString()))
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddReceivePlace,获取新搬入目的地失败！");
                }
                // Old and new destinations are compared as exact strings. Values differing only in
                // case or spacing count as different and pass this check.
                if (dicData["#OLD_RECEIVE_HOUSE#"].ToString() == dicData["#NEW_RECEIVE_HOUSE#"].ToString())
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddReceivePlaceChange,源搬入地与新搬入地不能一样！");

                }
            }
            else
            {
                throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddReceivePlaceChange,获取数据输入参数失败！");
            }
            #endregion

            #region 生成子表单号
            // The bill code is generated per dealer with OrderCodeType.汽车采购单 inside the caller's
            // transaction, so a rollback also takes back the use of that code.
            strBillCode = DBHelper.GetOrderCode(tran, OrderCodeType.汽车采购单, (dicData["#DLR_ID#"]));

            //返回参数
            dicData["#CHANGE_ADDRESS_CODE#"] = strBillCode;

            //子表ID
            string strChaneAddressID = StringHelper.GetGUID();

            // A fresh GUID becomes the request ID. Both the code and the ID are in the dictionary
            // before the insert, so the statement receives them.
            dicData["#CHANGE_ADDRESS_ID#"] = strChaneAddressID;

            #endregion

            #region 新增搬入地变更申请单
            // Inserts the request through the config statement. Zero affected rows throws a
            // ConcurrencyException, and no success dictionary is returned.
            int intRes = DBHelper.UpdateDataInfo(dicData, strPath + "搬入地变更申请/新增搬入地变更申请单", tran);
            if (!(intRes > 0))
                throw new EVRILIO.Tools.ConcurrencyException();

            #endregion

            // The output only carries the success flag "1" and a user message. Callers get the new
            // code and ID from the dictionary they passed in.
            dicOutPut[MessageType.消息返回标记] = "1";
            dicOutPut[MessageType.用户提醒信息] = "新增搬入地变更申请单成功！";
            dicData["#CHANGE_ADDRESS_CODE#"] = strBillCode;
            dicData["#CHANGE_ADDRESS_ID#"] = strChaneAddressID;
            return dicOutPut;
        }

        /// <summary>
        /// 检查是否可以申请搬入地变更
        /// </summary>
        /// <param name="dicData"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public bool CheckReceivePlaceChangeApply(IDictionary<string, string> dicData, DbTransaction tran)
        {
            //参数
            if (!dicData.ContainsKey("#PUR_ORDER_D_ID#") || string.IsNullOrEmpty("#PUR_ORDER_D_ID#"))
            {
                throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CheckReceivePlaceChangeApply,获取采购单明细ID失败！");
            }
            // Any failed rule throws a DataAccessException, so this method never returns false.
            // When no detail row is found, it throws the "failed to get detail" message at the
            // end.
            DataTable dt = QueryPurchaseOrderDetailInfo(dicData, tran);

            if (dt.Rows.Count > 0)
            {
                // Order types "5" and "6" are refused; the message names them as the store
                // big-customer and delivery-agent big-order types.
                if (dt.Rows[0]["PURCHASE_ORDER_TYPE_ID"].ToString() == "5" || dt.Rows[0]["PURCHASE_ORDER_TYPE_ID"].ToString() == "6")
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CheckReceivePlaceChangeApply,本店大客户订单类型或者代交车客户大订单类型的采购单不能申请搬入地变更！");

                }
                // Cash type "8" is refused; the message names it as the interest-free cash type.
                if (dt.Rows[0]["CASH_TYPE_ID"].ToString() == "8")
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CheckReceivePlaceChangeApply,免息资金类型的采购单不能申请搬入地变更！");


                }
                // The detail must be at status "700", the status OutConfirmPurchaseOrder records
                // after shipment confirmation.
                if (dt.Rows[0]["PUR_STATUS_DETAIL"].ToString() != "700")
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CheckReceivePlaceChangeApply,采购单明细单状态不为已做出货确认指示不能申请搬入地变更！");
                }
                // The logistics status must be exactly "1" or "2"; any other value, including an
                // empty one, is refused.
                if (dt.Rows[0]["WL_STATUS_DETAIL"].ToString() != "1" && dt.Rows[0]["WL_STATUS_DETAIL"].ToString() != "2")
                {
                    throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CheckReceivePlaceChangeApply,采购单明细单物流状态未在出货确认和物流执行计划之间不能申请搬入地变更！");
                }
            }
            else
            {
                throw new EVRILIO.Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CheckReceivePlaceChangeApply,获取采购单明细信息失败！");

            }

            return true;
        }

        /// <summary>
        /// 汽车采购订单资金类型转换/查询待转换资金类型采购单
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryTurnPurOrderCashTypePage(IDictionary<string, string> dicParam)
        {
            // Unlike the other config lookups here, this code is not prefixed with strPath, and
            // the call takes no transaction argument.
            string strConfigCode = "采购单资金类型转换/查询待转换资金类型采购单";
            // Returns the paged result dictionary from DBHelper.QueryPageData as it is, using the
            // caller's parameters for filtering and paging.
            return EVRILIO.Tools.DBHelper.QueryPageData(strConfigCode, dicParam);
        }

        /// <summary>
        /// 获取大宗采购单附件
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetBigPurOrderAttachment(IDictionary<string, string> dicData, DbTransaction tran)
        {
            //配置代码
            string strConfigNode = strPath + "获取大宗采购单附件";
            // Reads attachment rows through the strPath-prefixed config node inside the caller's
            // transaction.
            return DBHelper.QueryDataFromConfig(strConfigNode, dicData, tran);
        }

        /// <summary>
        /// 检查采购单状态
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        /// 入参采购单ID  @PUR_ORDER_ID@，状态 @PUR_STATUS@。需要检查@PUR_ORDER_ID@下的采购单明细单当前状态是不是不为@PUR_STATUS@，
        /// 如果所有明细单不为@PUR_STATUS@则返回TRUE 反之则返回FALSE。
        public bool CheckPurchaseOrderStatus(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool blnCanUpdate = false;
            if (dicData != null)
            {
                // Unlike its callers, this method reads plain keys without the # marks. Callers
                // must copy PUR_ORDER_ID and PUR_STATUS across first, as RejectPurchaseOrder does.
                if (!dicData.ContainsKey("PUR_ORDER_ID") || String.IsNullOrEmpty(dicData["PUR_ORDER_ID"].ToString()))
                {
                    throw new Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CheckPurchaseOrderStatus,获取采购主单ID失败!");
                }
                if (!dicData.ContainsKey("PUR_STATUS") || String.IsNullOrEmpty(dicData["PUR_STATUS"].ToString()))
                {
                    throw new Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CheckPurchaseOrderStatus,获取采购状态失败!");
                }
            }
            else
            {
                throw new Tools.DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CheckPurchaseOrderStatus,获取数据输入参数失败！");
            }
            // "WHERE 1 = 1" lets every fragment appended below start with AND.
            string strSql = @" 
                         SELECT COUNT(1)
                           FROM T_VE_BU_PUR_ORDER_D PD
                          WHERE 1 = 1
                        ";
            SqlQueryParser sqlTool = new SqlQueryParser();
            sqlTool.Sql(strSql);
            sqlTool.Sql("PUR_ORDER_ID", "    AND PD.PUR_ORDER_ID = @PUR_ORDER_ID", DbDataType.VARCHAR2);
            // The EXISTS subquery matches PD1 to PD on PUR_ORDER_D_ID, so it tests the status of
            // the same detail row. Its closing parenthesis comes with the PUR_STATUS fragment.
            sqlTool.Sql(@"    AND EXISTS (SELECT 1
                                   FROM T_VE_BU_PUR_ORDER_D PD1
                                  WHERE PD1.PUR_ORDER_D_ID = PD.PUR_ORDER_D_ID
                        ");
            sqlTool.Sql("PUR_STATUS", "            AND PD1.PUR_STATUS <> @PUR_STATUS)", DbDataType.VARCHAR2);
            DataTable dtResult = null;
            // The count query is run inside the caller's transaction.
            dtResult = sqlTool.Query(dicData, tran);
            //没有数据将审核不通过的数据计数器将为0 反之则不为0
            int intNoPassCount = dtResult.Rows.Count > 0 ? Convert.ToInt32(dtResult.Rows[0][0]) : 0;
            // A count of 0, either because no detail of the order differs from the given status or
            // because the query returned no row, gives true. Any count of 1 or more gives false.
            if (intNoPassCount == 0)
            {
                blnCanUpdate = true;
            }
            else
            {
                blnCanUpdate = false;
            }

            return blnCanUpdate;
        }

        /// <summary>
        /// 查询专营店代码/简称
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDlrValuable(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns only DLR_ID for enabled dealers, filtered by short name, dealer code or
            // answer code. More than one row can match.
            string strSql = @" SELECT DLR_ID
                           FROM T_MDM_ORG_DLR OD
                          WHERE 1 = 1
                        ";
            SqlQueryParser sqlTool = new SqlQueryParser();
            sqlTool.Sql(strSql);
            sqlTool.Sql("DLR_SHORT_NAME", "    AND OD.DLR_SHORT_NAME = @DLR_SHORT_NAME", DbDataType.VARCHAR2);
            sqlTool.Sql("DLR_CODE", "    AND OD.DLR_CODE = @DLR_CODE", DbDataType.VARCHAR2);
            //新增复诺代码
            sqlTool.Sql("DLR_ANSWER_CODE", "    AND OD.DLR_ANSWER_CODE = @DLR_ANSWER_CODE", DbDataType.VARCHAR2);
            sqlTool.Sql(@"    AND OD.IS_ENABLE = '1'
                        ");
            return sqlTool.Query(dicParam, tran);
        }
    
        /// <summary>
        /// 查询区域和用户配置信息
        /// </summary>
        /// <param name="dicParam"></param>
        public DataTable QueryAreaAndUserSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Joins the dealer organisation view to the zone user settings on AREA_ID. Rows are
            // kept only when both sides are enabled, then narrowed by user, brand and dealer.
            string strSql = @"SELECT *
                          FROM V_CYVATRA_DLR_ORG_VE V, T_VE_DB_ZONE_USER_SET T
                         WHERE V.IS_ENABLE = '1'
                           AND T.IS_ENABLE = '1'
                           AND V.AREA_ID = T.AREA_ID
                        ";
            SqlQueryParser sqlTool = new SqlQueryParser();
            sqlTool.Sql(strSql);
            sqlTool.Sql("USER_ID", "   AND T.USER_ID = @USER_ID", DbDataType.VARCHAR2);
            sqlTool.Sql("CAR_BRAND_CODE", "   AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VARCHAR2);
            sqlTool.Sql("DLR_ID", " AND V.DLR_ID=@DLR_ID", DbDataType.VARCHAR2);
            return sqlTool.Query(dicParam, tran);
        }

        /// <summary>
        /// 查询是否存在相同VIN的采购单入库通知单
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryVinExistsPurIn(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Looks for enabled inbound notices with IN_STATUS '1' whose BUILD_STATUS is still
            // null. ExistVinInPurIn below looks for the opposite case, where BUILD_STATUS is '1'.
            string strSql = @"    SELECT *
                              FROM T_VE_BU_PUR_ORDER_IN OI
                        ";
            SqlQueryParser sqlTool = new SqlQueryParser();
            sqlTool.Sql(strSql);
            sqlTool.Sql("VIN", "     WHERE OI.VIN = @VIN", DbDataType.VARCHAR2);
            sqlTool.Sql(@"       AND OI.IS_ENABLE = '1'
                                AND OI.IN_STATUS = '1'
                               AND OI.BUILD_STATUS IS NULL
                        ");
            return sqlTool.Query(dicParam, tran);
        }

        /// <summary>
        /// 已经存在已经建档成功的VIN信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable ExistVinInPurIn(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Along with every inbound column, returns EMPNAME, which
            // F_CYVATRA_GET_EMPNAME_BY_USERID derives from the CREATOR column.
            string strSql = @"SELECT OI.*,F_CYVATRA_GET_EMPNAME_BY_USERID(OI.CREATOR)  EMPNAME
                          FROM T_VE_BU_PUR_ORDER_IN OI
                         WHERE OI.IS_ENABLE = '1'
                           AND OI.IN_STATUS = '1'
                           AND OI.BUILD_STATUS = '1'
                        ";
            SqlQueryParser sqlTool = new SqlQueryParser();
            sqlTool.Sql(strSql);
            sqlTool.Sql("VIN", "   AND OI.VIN = @VIN", DbDataType.VARCHAR2);
            return sqlTool.Query(dicParam, tran);
        }

        /// <summary>
        /// 验证专营店是否可以线上调配
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public bool CheckDlrCanOnlineDistribute(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            bool blnCan = false;
            DataTable dataTable = null;
            SqlQueryParser sqlTool = new SqlQueryParser();
            // Calls the database function F_VE_CANONLINE with dealer, config, colour and cash
            // type, and reads back a single value.
            sqlTool.Sql("DLR_ID", "SELECT F_VE_CANONLINE(@DLR_ID, @CAR_CONFIG_ID, @CAR_COLOR_ID, @CASH_TYPE_ID) FROM DUAL", DbDataType.VARCHAR2);
            // These fragments add no SQL text of their own. They only name the other three
            // parameters that the function call uses.
            sqlTool.Sql("CAR_CONFIG_ID", "", DbDataType.VARCHAR2);
            sqlTool.Sql("CAR_COLOR_ID", "", DbDataType.VARCHAR2);
            sqlTool.Sql("CASH_TYPE_ID", "", DbDataType.VARCHAR2);
            dataTable = sqlTool.Query(dicParam, tran);

            // The result is true only when the first column of the first row is the string "1". An
            // empty result, or any other value including null, leaves it false.
            if (dataTable.Rows.Count > 0)
            {
                if (dataTable.Rows[0][0].ToString() == "1")
                {
                    blnCan = true;
                }
            }

            return blnCan;
        }
    }
}
