/*
 * Updates and queries vehicle records as they move through dealer purchase orders: shipment
 * confirmation, NO2 stock assignment and release, dealer return confirmations and damage returns.
 * Every method except QueryLimitReasonInfo takes a caller-supplied DbTransaction and a dictionary
 * whose keys are wrapped in '#'. Those methods run named SQL configurations built from strPath
 * through DBHelper or DPurchaseOrder. Many of them write derived values back into the caller's
 * dictionary, so later steps in the same method, or later calls that reuse the dictionary, see
 * those keys. The *Full methods first perform the vehicle update, then fill change-record keys and
 * pass the same dictionary to dCarChange.AddCarChangeRecord. QueryLimitReasonInfo builds its SQL
 * in code instead and uses keys without the '#' wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.Bill;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DHostCar
    {
        /// <summary>
        /// 检验整车采购账面上的车籍是否已到经销商的库存车
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicData">采购单明细ID</param>
        /// <returns>true,已到库存  false,未到库存</returns>
        public bool CheckCarInStore(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The result stays false unless one of the stock queries below returns at least one
            // row; a null result from the "查询是否分库" query also leaves it false without raising an
            // error.
            bool bRest = false;

            // Both keys must be present and non-empty; a null dictionary or a missing key throws
            // DataAccessException before any database call.
            if (dicData != null)
            {
                 if (!dicData.ContainsKey("#PUR_ORDER_D_ID#") || string.IsNullOrEmpty(dicData["#PUR_ORDER_D_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.CheckCarInStore,获取整车采购单明细ID失败!");
                }
                 if (!dicData.ContainsKey("#CAR_ID#") || string.IsNullOrEmpty(dicData["#CAR_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.CheckCarInStore,获取车籍ID失败!");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.CheckCarInStore,获取数据输入参数失败！");
            }
            DataTable queryData;
            DPurchaseOrder queryDSql = new DPurchaseOrder();
            // This first detail lookup is used only to read CASH_TYPE_ID from its first row; a
            // null table throws DataAccessException in the else branch at the end.
            queryData = queryDSql.QueryPurchaseOrderDetailInfo(dicData, tran);

            if (queryData != null)
            {
                // Cash type "3" takes a two-step path that first runs the "查询是否分库" check; every
                // other cash type goes straight to the stock lookup in the else branch.
                if (queryData.Rows[0]["CASH_TYPE_ID"].ToString() == "3")
                {
                    queryData = DBHelper.QueryDataFromConfig(strPath + "查询是否分库", dicData, tran);
                    if (queryData != null)
                    {
                        // A first cell of "1" leads to the detail query re-run with #WL_STATUS#
                        // set; that key is written into the caller's dictionary and stays there
                        // after return, so a reused dictionary carries it into later queries.
                        if (queryData.Rows[0][0].ToString() == "1")
                        {
                            dicData["#WL_STATUS#"] = "1";
                            queryData = queryDSql.QueryPurchaseOrderDetailInfo(dicData, tran);//查询库存车
                            if (queryData.Rows.Count > 0)
                            {
                                bRest = true;
                            }
                        }
                        else
                        {
                            // Any other first-cell value uses the separate "查询是否非分库存车"
                            // configuration, where a single returned row is enough for true.
                            queryData = DBHelper.QueryDataFromConfig(strPath + "查询是否非分库存车", dicData, tran);
                            if (queryData.Rows.Count > 0)
                            {
                                bRest = true;
                            }
                        }
                    }
                }
                else
                {
                    // This is the same lookup as the "1" path above, reached without the "查询是否分库"
                    // check for every cash type other than "3".
                    dicData["#WL_STATUS#"] = "1";
                    queryData = queryDSql.QueryPurchaseOrderDetailInfo(dicData, tran);//查询库存车
                    if (queryData.Rows.Count > 0)
                    {
                        bRest = true;
                    }
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.CheckCarInStore,获取采购单明细数据失败！");
            }
            return bRest;
        }
        //更新车籍状态（初次出货确认）
        private void UpdateOutConfirmCar(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Requires CAR_ID, USER_ID, CAR_STORE_ID and UPDATE_CONTROL_ID; it does not check
            // PUR_ORDER_D_ID, which UpdateOutConfirmCarFull reads after this method returns.
            int i = 0;
            if (dicData != null)
            {
                if (!dicData.ContainsKey("#CAR_ID#") || string.IsNullOrEmpty(dicData["#CAR_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateOutConfirmCar,获取车籍ID失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateOutConfirmCar,获取当前登录用户ID失败！");
                }

                if (!dicData.ContainsKey("#CAR_STORE_ID#") || string.IsNullOrEmpty(dicData["#CAR_STORE_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateOutConfirmCar,获取库存车ID失败！");
                }

                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateOutConfirmCar,获取并发控制字段失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateOutConfirmCar,获取数据输入参数失败！");
            }
            // #BILL_STATUS# must be set before QueryCarMoveState, which throws without it. With
            // "700", the move state comes from the "查询单据状态对应流转状态" mapping and is stored as
            // #MOVE_STATE# for the update; both keys remain in the caller's dictionary.
            dicData["#BILL_STATUS#"] = "700";
            dicData["#MOVE_STATE#"] = QueryCarMoveState(tran, dicData);
            i = DBHelper.UpdateDataInfo(strPath + "更新车籍出货确认信息", dicData, tran);
            // An affected count of zero or less is reported as ConcurrencyException, the
            // convention used by most updates here; this method does not roll back, so undoing
            // earlier work in the transaction is up to the caller.
            if (i <= 0)
            {
                throw new ConcurrencyException();
            }
        }
        /// <summary>
        /// 解配NO2库存车
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicData">采购单明细ID</param>
        public void UpdateReleaseNO2Store(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Only #PUR_ORDER_D_ID# is required; the vehicle attributes the release needs are read
            // from the purchase order detail.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("#PUR_ORDER_D_ID#") || string.IsNullOrEmpty(dicData["#PUR_ORDER_D_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateReleaseNO2Store,获取整车采购单明细ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateReleaseNO2Store,获取数据输入参数失败！");
            }
            DPurchaseOrder dPurChase = new DPurchaseOrder();
            DataTable dPurChaseDetail = dPurChase.QueryPurchaseOrderDetailInfo(dicData, tran);
            // Lookup results go into dicParam, which ObjectExtentions.DicConstruct builds from
            // dicData, so the four keys set below are written to dicParam rather than to dicData.
            IDictionary<string, string> dicParam = ObjectExtentions.DicConstruct(dicData);
            if (dPurChaseDetail.Rows.Count > 0)
            {
                //发车仓库
                if (dPurChaseDetail.Columns.Contains("SEND_SH_ID") && !string.IsNullOrEmpty(dPurChaseDetail.Rows[0]["SEND_SH_ID"].ToString()))
                {
                    dicParam["#SEND_SH_ID#"] = dPurChaseDetail.Rows[0]["SEND_SH_ID"].ToString();
                }
                else
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateReleaseNO2Store,获取采购单明细信息的发车仓库失败！");
                }
                //车型配置ID
                if (dPurChaseDetail.Columns.Contains("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dPurChaseDetail.Rows[0]["CAR_CONFIG_ID"].ToString()))
                {
                    dicParam["#CAR_CONFIG_ID#"] = dPurChaseDetail.Rows[0]["CAR_CONFIG_ID"].ToString();
                }
                else
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateReleaseNO2Store,获取采购单明细信息的车型配置ID失败！");
                }
                //车身颜色ID
                if (dPurChaseDetail.Columns.Contains("CAR_COLOR_ID") && !string.IsNullOrEmpty(dPurChaseDetail.Rows[0]["CAR_COLOR_ID"].ToString()))
                {
                    dicParam["#CAR_COLOR_ID#"] = dPurChaseDetail.Rows[0]["CAR_COLOR_ID"].ToString();
                }
                else
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateReleaseNO2Store,获取采购单明细信息的车身颜色ID失败！");
                }
                //内饰颜色
                if (dPurChaseDetail.Columns.Contains("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dPurChaseDetail.Rows[0]["CAR_INCOLOR_ID"].ToString()))
                {
                    dicParam["#CAR_INCOLOR_ID#"] = dPurChaseDetail.Rows[0]["CAR_INCOLOR_ID"].ToString();
                }
                else
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateReleaseNO2Store,获取采购单明细信息的内饰颜色ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateReleaseNO2Store,获取采购单明细信息失败！");
            }
            //解除车籍关联的NO2计划
            int iResult = DBHelper.UpdateDataInfo(strPath + "解配NO2库存", dicParam, tran);
        }
        /// <summary>
        /// 分配NO2库存车
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicData">采购单明细ID,NO2计划ID</param>
        public void UpdateAssignNO2Store(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Assignment needs the NO2 plan ID, the concurrency field and the user ID, in addition
            // to the detail ID that the release path also requires.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("#PUR_ORDER_D_ID#") || string.IsNullOrEmpty(dicData["#PUR_ORDER_D_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateAssignNO2Store,获取整车采购单明细ID失败！");
                }
                if (!dicData.ContainsKey("#NO2_PLAN_ID#") || string.IsNullOrEmpty(dicData["#NO2_PLAN_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateAssignNO2Store,获取NO2计划ID失败！");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateAssignNO2Store,获取并发控制字段失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateAssignNO2Store,获取当前登录用户ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateAssignNO2Store,获取数据输入参数失败！");
            }
            DPurchaseOrder dPurChase = new DPurchaseOrder();
            DataTable dPurChaseDetail = dPurChase.QueryPurchaseOrderDetailInfo(dicData, tran);
            // This is the same four-column copy as in the release path, but it writes straight
            // into the caller's dictionary, so #SEND_SH_ID#, #CAR_CONFIG_ID#, #CAR_COLOR_ID# and
            // #CAR_INCOLOR_ID# remain there after the call.
            if (dPurChaseDetail.Rows.Count > 0)
            {
                //发车仓库
                if (dPurChaseDetail.Columns.Contains("SEND_SH_ID") && !string.IsNullOrEmpty(dPurChaseDetail.Rows[0]["SEND_SH_ID"].ToString()))
                {
                    dicData["#SEND_SH_ID#"] = dPurChaseDetail.Rows[0]["SEND_SH_ID"].ToString();
                }
                else
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateAssignNO2Store,获取采购单明细信息的发车仓库失败！");
                }
                //车型配置ID
                if (dPurChaseDetail.Columns.Contains("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dPurChaseDetail.Rows[0]["CAR_CONFIG_ID"].ToString()))
                {
                    dicData["#CAR_CONFIG_ID#"] = dPurChaseDetail.Rows[0]["CAR_CONFIG_ID"].ToString();
                }
                else
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateAssignNO2Store,获取采购单明细信息的车型配置ID失败！");
                }
                //车身颜色ID
                if (dPurChaseDetail.Columns.Contains("CAR_COLOR_ID") && !string.IsNullOrEmpty(dPurChaseDetail.Rows[0]["CAR_COLOR_ID"].ToString()))
                {
                    dicData["#CAR_COLOR_ID#"] = dPurChaseDetail.Rows[0]["CAR_COLOR_ID"].ToString();
                }
                else
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateAssignNO2Store,获取采购单明细信息的车身颜色ID失败！");
                }
                //内饰颜色
                if (dPurChaseDetail.Columns.Contains("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dPurChaseDetail.Rows[0]["CAR_INCOLOR_ID"].ToString()))
                {
                    dicData["#CAR_INCOLOR_ID#"] = dPurChaseDetail.Rows[0]["CAR_INCOLOR_ID"].ToString();
                }
                else
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateAssignNO2Store,获取采购单明细信息的内饰颜色ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateAssignNO2Store,获取采购单明细信息失败！");
            }
            // "分配NO2库存" receives the plan ID, the concurrency field and the four copied attributes
            // together; if no rows are affected, ConcurrencyException is thrown.
            int iResult = DBHelper.UpdateDataInfo(strPath + "分配NO2库存", dicData, tran);
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }
        }
        /// <summary>
        /// 经销商销退确认
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicData">CAR_ID,USER_ID,OPERATE_TYPE,CAR_STORE_ID,UPDATE_CONTROL_ID</param>
        public void UpdateDlrReturnPVConfirmCar(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int i = 0;
            if (dicData != null)
            {
                if (!dicData.ContainsKey("#CAR_ID#") || string.IsNullOrEmpty(dicData["#CAR_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateDlrReturnPVConfirmCar,获取车籍ID失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateDlrReturnPVConfirmCar,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("#OPERATE_TYPE#") || string.IsNullOrEmpty(dicData["#OPERATE_TYPE#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateDlrReturnPVConfirmCar,获取操作类型失败！");
                }
                // Beyond being present, #OPERATE_TYPE# must equal OperationType.驳回 or
                // OperationType.审核; any other value throws before any update runs.
                if (dicData["#OPERATE_TYPE#"].ToString() != OperationType.驳回 && dicData["#OPERATE_TYPE#"].ToString() != OperationType.审核)
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateDlrReturnPVConfirmCar,获取操作类型的值错误，必须为审核或者驳回！");
                }
                if (!dicData.ContainsKey("#CAR_STORE_ID#") || string.IsNullOrEmpty(dicData["#CAR_STORE_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateDlrReturnPVConfirmCar,获取库存车ID失败！");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateDlrReturnPVConfirmCar,获取并发控制字段失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateDlrReturnPVConfirmCar,获取数据输入参数失败！");
            }

            // Because the value was restricted above, exactly one of the two branches runs. 审核
            // uses the "确认通过" configuration and 驳回 uses the "确认驳回" one, and each throws
            // ConcurrencyException when no row changes.
            if (dicData["#OPERATE_TYPE#"].ToString() == OperationType.审核)
            {
                i = DBHelper.UpdateDataInfo(strPath + "DLR销退PV业务确认通过更新车籍", dicData, tran);
                if (i <= 0)
                {
                    throw new ConcurrencyException();
                }
            }
            if (dicData["#OPERATE_TYPE#"].ToString() == OperationType.驳回)
            {
                i = DBHelper.UpdateDataInfo(strPath + "DLR销退PV业务确认驳回更新车籍", dicData, tran);
                if (i <= 0)
                {
                    throw new ConcurrencyException();
                }
            }
        }
        /// <summary>
        /// 查询车籍流转状态
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicParam">单据状态</param>
        /// <returns>流转状态</returns>
        public string QueryCarMoveState(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // #BILL_STATUS# is the only required key, but the whole dictionary is still passed to
            // the query as parameters.
            if (dicParam != null)
            {
                if (!dicParam.ContainsKey("#BILL_STATUS#") || string.IsNullOrEmpty(dicParam["#BILL_STATUS#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.QueryCarMoveState,获取单据状态失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.QueryCarMoveState,获取数据输入参数失败！");
            }
            string strConfigName = strPath + "查询单据状态对应流转状态";
            DataTable dtCarMoveState = DBHelper.QueryDataFromConfig(strConfigName, dicParam, tran);
            // Only the first cell of the first row is used, so any further matching rows are
            // ignored; when no row matches, DataAccessException is thrown instead of returning
            // null or an empty string.
            if (dtCarMoveState.Rows.Count > 0)
            {
                return dtCarMoveState.Rows[0][0].ToString();
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.QueryCarMoveState,无法获取单据状态对应流转状态！");
            }
        }
        /// <summary>
        /// 经销商销退财务确认
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicData">CAR_ID,USER_ID,CAR_STORE_ID,UPDATE_CONTROL_ID</param>
        public void UpdateDlrReturnFIConfirmCar(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The required keys are those of the PV confirmation minus #OPERATE_TYPE#; the single
            // configuration "DLR销退PV财务确认更新车籍" has no approve or reject split.
            int i = 0;
            if (dicData != null)
            {
                if (!dicData.ContainsKey("#CAR_ID#") || string.IsNullOrEmpty(dicData["#CAR_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateDlrReturnFIConfirmCar,获取车籍ID失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateDlrReturnFIConfirmCar,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("#CAR_STORE_ID#") || string.IsNullOrEmpty(dicData["#CAR_STORE_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateDlrReturnFIConfirmCar,获取库存车ID失败！");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateDlrReturnFIConfirmCar,获取并发控制字段失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateDlrReturnFIConfirmCar,获取数据输入参数失败！");
            }
            i = DBHelper.UpdateDataInfo(strPath + "DLR销退PV财务确认更新车籍", dicData, tran);
            if (i <= 0)
            {
                throw new ConcurrencyException();
            }
        }
        /// <summary>
        /// 车损退回财务确认
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicData">CAR_RETURN_TYPE,CAR_ID,USER_ID,CAR_STORE_ID,UPDATE_CONTROL_ID</param>
        public void UpdateHurtReturnFIConfirmCar(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int i = 0;
            if (dicData != null)
            {
                // #CAR_RETURN_TYPE# is checked here only for presence; its value selects the
                // configuration below.
                if (!dicData.ContainsKey("#CAR_RETURN_TYPE#") || string.IsNullOrEmpty(dicData["#CAR_RETURN_TYPE#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateHurtReturnFIConfirmCar,获取车损退回类型失败！");
                }
                if (!dicData.ContainsKey("#CAR_ID#") || string.IsNullOrEmpty(dicData["#CAR_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateHurtReturnFIConfirmCar,获取车籍ID失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateHurtReturnFIConfirmCar,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("#CAR_STORE_ID#") || string.IsNullOrEmpty(dicData["#CAR_STORE_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateHurtReturnFIConfirmCar,获取库存车ID失败！");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateHurtReturnFIConfirmCar,获取并发控制字段失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateHurtReturnFIConfirmCar,获取数据输入参数失败！");
            }
            // Return type "0" selects the "/在库" configuration and first sets #DLR_ID# to
            // StaticConstant.MAIN_ID for it. Every other non-empty value, for example "1", takes
            // the "/非在库" configuration without touching #DLR_ID#.
            if (dicData["#CAR_RETURN_TYPE#"].ToString() == "0")
            {
                dicData["#DLR_ID#"] = StaticConstant.MAIN_ID;
                i = DBHelper.UpdateDataInfo(strPath + "车损退回财务确认更新车籍/在库", dicData, tran);
                if (i <= 0)
                {
                    throw new ConcurrencyException();
                }
            }
            else
            {
                i = DBHelper.UpdateDataInfo(strPath + "车损退回财务确认更新车籍/非在库", dicData, tran);
                if (i <= 0)
                {
                    throw new ConcurrencyException();
                }
            }
        }
        /// <summary>
        /// 更新车籍出货确认信息及记录变更数据
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicData">CAR_ID,PUR_ORDER_D_ID,CAR_STORE_ID,USER_ID,UPDATE_CONTROL_ID</param>
        public void UpdateOutConfirmCarFull(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The vehicle update runs first and throws on a validation or concurrency failure, so
            // no change record is written unless that update succeeded.
            UpdateOutConfirmCar(tran, dicData);
            // These keys describe the change record: bill type "1", source and target place types
            // "2", source place MAIN_ID, and the purchase order detail ID as the change bill ID.
            // They overwrite any keys of the same name the caller passed.
            dicData["#DLR_ID#"] = StaticConstant.MAIN_ID;
            dicData["#CHANGE_TYPE_ID#"] = "OUTCONFIRM";
            dicData["#CHANGE_BILL_TYPE#"] = "1";
            dicData["#CHANGE_EMP_ID#"] = dicData["#USER_ID#"];
            dicData["#SOURCE_PLACE_ID#"] = StaticConstant.MAIN_ID;
            dicData["#SOURCE_PLACE_TYPE#"] = "2";
            dicData["#CHANGE_BILL_ID#"] = dicData["#PUR_ORDER_D_ID#"];
            dicData["#TAGET_PLACE_TYPE#"] = "2";
            // The detail lookup supplies the record's bill code, brand and target dealer (DLR_ID
            // and DLR_SHORT_NAME). The record therefore points from MAIN_ID to the ordering
            // dealer, unlike the assign and release records, whose source and target are both
            // MAIN_ID.
            DataTable dt = dPurchaseOrder.QueryPurchaseOrderDetailInfo(dicData, tran);
            if (dt.Rows.Count > 0)
            {
                dicData["#CHANGE_BILL_CODE#"] = dt.Rows[0]["PUR_ORDER_D_CODE"].ToString();
                dicData["#TAGET_PLACE_ID#"] = dt.Rows[0]["DLR_ID"].ToString();
                dicData["#TARGET_PLACE#"] = dt.Rows[0]["DLR_SHORT_NAME"].ToString();
                dicData["#CAR_BRAND_CODE#"] = dt.Rows[0]["CAR_BRAND_CODE"].ToString();
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateOutConfirmCarFull,获取采购单明细信息失败！");
            }
            // The whole dictionary is passed on, including the keys UpdateOutConfirmCar set
            // earlier, such as #BILL_STATUS# and #MOVE_STATE#.
            dCarChange.AddCarChangeRecord(tran, dicData);
        }
        /// <summary>
        /// 更新车籍分配信息及记录变更数据
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicData">CAR_ID,USER_ID,OPERATE_TYPE,UPDATE_CONTROL_ID,ASSIGN_NO,PUR_ORDER_D_ID</param>
        public void UpdateAssignCarFull(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The detail is read before UpdateAssignCar runs, and the same first row is read again
            // after that call for ASSIGN_TYPE; an empty result throws before any update happens.
            DataTable dt = dPurchaseOrder.QueryPurchaseOrderDetailInfo(dicData, tran);
            if (dt.Rows.Count > 0)
            {
                dicData["#CHANGE_BILL_CODE#"] = dt.Rows[0]["PUR_ORDER_D_CODE"].ToString();
                dicData["#CAR_BRAND_CODE#"] = dt.Rows[0]["CAR_BRAND_CODE"].ToString();
                // The value is stored under the key "#ASSING_CODE#", spelled as it stands, so a
                // reader of this dictionary must use that exact key.
                dicData["#ASSING_CODE#"] = dt.Rows[0]["ASSIGN_NO"].ToString();
                string ss= dt.Rows[0]["ASSIGN_TYPE"].ToString();//分配类型0：资源 2：运力

            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateAssignCarFull,获取采购单明细信息失败！");
            }
            UpdateAssignCar(tran, dicData);
            // ASSIGN_TYPE "0" gives change type RASSIGN and "2" gives HASSIGN. An empty or other
            // value sets nothing here, so #CHANGE_TYPE_ID# keeps whatever the caller put there, or
            // stays absent.
            if (!string.IsNullOrEmpty(dt.Rows[0]["ASSIGN_TYPE"].ToString()))
            {
                if (dt.Rows[0]["ASSIGN_TYPE"].ToString() == "0")
                {
                    dicData["#CHANGE_TYPE_ID#"] = "RASSIGN";
                }
                else if (dt.Rows[0]["ASSIGN_TYPE"].ToString() == "2")
                {
                    dicData["#CHANGE_TYPE_ID#"] = "HASSIGN";
                }

            }
            // Source and target are both MAIN_ID with place type "2". The keys "#TAGET_PLACE_ID#"
            // and "#TAGET_PLACE_TYPE#" are spelled as they stand and must match what
            // AddCarChangeRecord reads.
            dicData["#DLR_ID#"] = StaticConstant.MAIN_ID;
            dicData["#CHANGE_BILL_TYPE#"] = "1";
            dicData["#CHANGE_EMP_ID#"] = dicData["#USER_ID#"];
            dicData["#SOURCE_PLACE_ID#"] = StaticConstant.MAIN_ID;
            dicData["#SOURCE_PLACE_TYPE#"] = "2";
            dicData["#TAGET_PLACE_ID#"] = StaticConstant.MAIN_ID;
            dicData["#TAGET_PLACE_TYPE#"] = "2";
            dicData["#CHANGE_BILL_ID#"] = dicData["#PUR_ORDER_D_ID#"];
            dCarChange.AddCarChangeRecord(tran, dicData);
        }
        /// <summary>
        /// 更新车籍解配信息及记录变更数据
        /// </summary>
        /// <param name="dicData">CAR_ID,USER_ID,UPDATE_CONTROL_ID,PUR_ORDER_D_ID,CAR_STORE_ID</param>
        public void UpdateReleaseCarFull(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Reading the detail before UpdateReleaseCar means an unknown detail ID throws before
            // the vehicle is changed.
            DataTable dt = dPurchaseOrder.QueryPurchaseOrderDetailInfo(dicData, tran);
            if (dt.Rows.Count > 0)
            {
                dicData["#CHANGE_BILL_CODE#"] = dt.Rows[0]["PUR_ORDER_D_CODE"].ToString();
                dicData["#CAR_BRAND_CODE#"] = dt.Rows[0]["CAR_BRAND_CODE"].ToString();
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DHostCar.UpdateReleaseCarFull,获取采购单明细信息失败！");
            }
            UpdateReleaseCar(tran, dicData);

            dicData["#DLR_ID#"] = StaticConstant.MAIN_ID;
            // Release records always use change type "ASSIGNCCARLIMIT", with the same
            // MAIN_ID-to-MAIN_ID places as assignment records.
            dicData["#CHANGE_TYPE_ID#"] = "ASSIGNCCARLIMIT";
            dicData["#CHANGE_BILL_TYPE#"] = "1";
            dicData["#CHANGE_EMP_ID#"] = dicData["#USER_ID#"];
            dicData["#SOURCE_PLACE_ID#"] = StaticConstant.MAIN_ID;
            dicData["#SOURCE_PLACE_TYPE#"] = "2";
            dicData["#TAGET_PLACE_ID#"] = StaticConstant.MAIN_ID;
            dicData["#TAGET_PLACE_TYPE#"] = "2";
            dicData["#CHANGE_BILL_ID#"] = dicData["#PUR_ORDER_D_ID#"];
            dCarChange.AddCarChangeRecord(tran, dicData);
        }
        
        /// <summary>
        /// 查询销退原因数据
        /// </summary>
        /// <param name="dicData">CAR_BRAND_CODE,CAR_BRAND_CODE_LIST(多个品牌代码,号分隔查询)</param>
        /// <returns>销退原因数据</returns>
        public DataTable QueryLimitReasonInfo(IDictionary<string, string> dicData)
        {
            //查询出所销退原因数据
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // The inner UNION adds two synthetic reasons for each enabled brand next to the stored
            // reasons: ID '0' (空白) and ID '0ALL' (全部). UNION also drops exact duplicate rows. The
            // trailing WHERE 1 = 1 lets every filter appended below start with AND.
            sqlQuery.Sql(@"  
 SELECT LIMITR_EASON_ID, LIMITR_EASON, CAR_BRAND_CODE, IS_ENABLE
   FROM (SELECT LIMITR_EASON_ID, LIMITR_EASON, CAR_BRAND_CODE, IS_ENABLE
           FROM T_VE_DB_LIMITR_EASON
          WHERE 1 = 1
         UNION
         SELECT '0' LIMITR_EASON_ID,
                '空白' LIMITR_EASON,
                CB.CAR_BRAND_CODE,
                '1' IS_ENABLE
           FROM T_MDM_CAR_BRAND CB
          WHERE CB.IS_ENABLE = '1'
         UNION
        SELECT '0ALL' LIMITR_EASON_ID,
               '全部' LIMITR_EASON,
               CB.CAR_BRAND_CODE,
               '1' IS_ENABLE
          FROM T_MDM_CAR_BRAND CB
         WHERE CB.IS_ENABLE = '1')
  WHERE 1 = 1 ");
            // The Dictionary constructor makes a copy, so the numbered list parameters added below
            // never reach the caller's dictionary. dicData must not be null. Keys here have no '#'
            // wrapper, unlike in the other methods.
            IDictionary<string, string> param = new Dictionary<string, string>(dicData);
            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                // The IS_ENABLE filter also applies to the synthetic rows, which always carry '1',
                // so they survive a filter of '1' and are dropped by any other value.
                sqlQuery.Sql("IS_ENABLE", @"     AND IS_ENABLE = @IS_ENABLE ", DbDataType.CHAR);
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                sqlQuery.Sql("CAR_BRAND_CODE", @"AND  CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.CHAR);
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE_LIST"]))
            {
                // Empty pieces are dropped, so "A,,B" yields ["A","B"]; a value made only of
                // commas yields no codes and adds no clause at all.
                string[] brandCodes = dicData["CAR_BRAND_CODE_LIST"].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (brandCodes.Length > 0)
                {
                    // "1 = 0" lets each code be appended with OR. For ["A","B"] the SQL becomes
                    // AND (1 = 0 OR CAR_BRAND_CODE = @CAR_BRAND_CODE_LIST_0 OR CAR_BRAND_CODE =
                    // @CAR_BRAND_CODE_LIST_1 ), with both values bound in param. If CAR_BRAND_CODE
                    // is also given, both conditions must hold.
                    sqlQuery.Sql(@"     AND (1 = 0 ");
                    for (int n = 0; n < brandCodes.Length; n++)
                    {
                        string paramName = "CAR_BRAND_CODE_LIST_" + n;
                        param[paramName] = brandCodes[n];
                        sqlQuery.Sql(paramName, @" OR CAR_BRAND_CODE = @" + paramName + " ", DbDataType.CHAR);
                    }
                    sqlQuery.Sql(@") ");
                }
            }
            return sqlQuery.Query(param, null);
        }
    }
}
