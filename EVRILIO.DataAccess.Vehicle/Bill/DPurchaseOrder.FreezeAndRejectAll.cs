/*
 * Updates the build status of imported purchase-order rows, closes a rejected purchase-order
 * detail and releases its funds, records receive-place change requests, saves delivery-priority
 * settings, and runs several lookups. Each method reads its inputs from a string-keyed dictionary
 * and checks the required keys before any database work, throwing DataAccessException or Exception
 * when one is missing or empty. Every UPDATE statement matches rows on UPDATE_CONTROL_ID as an
 * optimistic-concurrency token, and zero affected rows usually becomes a ConcurrencyException.
 * Methods given a DbTransaction pass it to every database call, so the caller can roll back a
 * multi-step operation such as the reject flow as one unit. Several methods write derived values
 * back into the caller's dictionary, and later steps read those values from it.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Vehicle.BaseData.PurchaseValidateRule;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 类名：DPurchaseOrder
    /// 描述：采购单XML管理文件
    /// </summary>
    public partial class DPurchaseOrder
    {
        #region 批量导入 采购单导入信息
        /// <summary>
        /// 批量导入 采购单导入信息
        /// </summary>
        /// <param name="dicData">存储过程用参数</param>
        public void UpdatePurOrderInBuildStatus(IDictionary<string, string> dicData)
        {
            #region 输入参数校验
            // Each required key must be present with a non-empty value; a null dictionary or a
            // missing key throws DataAccessException naming this method.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("PUR_ORDER_IN_ID") || string.IsNullOrEmpty(dicData["PUR_ORDER_IN_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.UpdatePurOrderInBuildStatus,获取采购单导入ID失败！");
                }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.UpdatePurOrderInBuildStatus,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.UpdatePurOrderInBuildStatus，获取并发控制字段失败！");
                }
                if (!dicData.ContainsKey("BUILD_STATUS") || string.IsNullOrEmpty(dicData["BUILD_STATUS"].ToString())) 
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.UpdatePurOrderInBuildStatus，获取生成状态失败！");
                }
                // MESSAGE is required only when BUILD_STATUS is "3", because that status copies
                // MESSAGE into REMARK below; other statuses may omit it.
                if (dicData["BUILD_STATUS"].ToString() == "3"&& (!dicData.ContainsKey("MESSAGE") || string.IsNullOrEmpty(dicData["MESSAGE"].ToString())))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.UpdatePurOrderInBuildStatus，获取生成失败的原因失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.UpdatePurOrderInBuildStatus,获取数据输入参数失败！");
            }
            #endregion

            #region 业务逻辑
            //影响行数
            int intResult ;
            //备注
            switch (dicData["BUILD_STATUS"].ToString())
            {
                // REMARK is overwritten in the caller's dictionary for statuses 2, 3 and 4; for
                // any other status the REMARK the caller supplied, if any, is sent unchanged.
                // Example: BUILD_STATUS "3" with MESSAGE "x" stores "x" as the remark.
                case "2":
                    dicData["REMARK"] = "驳回批量导入采购单信息"; break;
                case "3":
                    dicData["REMARK"] = dicData["MESSAGE"].ToString(); break;
                case "4":
                    dicData["REMARK"] = "生成成功"; break;
                default:
                    break;
            }

            #region sql
            // Runs without a transaction (null is passed to Update). The token assignment is
            // commented out, so this update leaves UPDATE_CONTROL_ID unchanged. PUR_ORDER_CODE and
            // ORDER_TYPE_ID are bound here but are not checked above.
            string strSql = @" UPDATE T_VE_BU_PUR_ORDER_IN A /*采购单导入信息*/
                 SET A.BUILD_STATUS      = @BUILD_STATUS, /*生成状态 生成状态  VE0169*/
                     A.REMARK            = @REMARK, /*备注*/
                     A.PUR_ORDER_CODE    = @PUR_ORDER_CODE, /*采购单号*/
                     A.ORDER_TYPE_ID     = @ORDER_TYPE_ID, /*采购单ID*/
                     A.MODIFIER          = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/
                    /* ,A.UPDATE_CONTROL_ID = SYS_GUID() 并发控制字段*/
               WHERE 1 = 1
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                 AND A.PUR_ORDER_IN_ID = @PUR_ORDER_IN_ID";

            #endregion

            //要替换的参数数组
            string[] strReplaceParam = { "BUILD_STATUS", "REMARK", "PUR_ORDER_CODE", "ORDER_TYPE_ID", "USER_ID", "UPDATE_CONTROL_ID", "PUR_ORDER_IN_ID" };
            //更新
            intResult = SqlQueryParser.Update(strSql, dicData, null, strReplaceParam);
            //是否出现并发异常
            if (!(intResult > 0))
            {
                // Zero affected rows means either no row has this import ID or its stored token
                // differs from the caller's; both cases surface as the same exception.
                throw new ConcurrencyException();
            }
            #endregion

        }
        #endregion

        #region 冻结采购单
        /// <summary>
        ///  冻结采购单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void FreezePurchaseOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            #region 输入参数校验
            string strCON_PARAM_DESC = string.Empty;
            int intResult = 0;
            // Checks only that the car-configuration ID, user ID and brand code are present and
            // non-empty. These keys use the #NAME# form, unlike the plain keys used by the update
            // methods.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("#CAR_CONFIG_ID#") || string.IsNullOrEmpty(dicData["#CAR_CONFIG_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.FreezePurchaseOrder,获取车型配置ID失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.FreezePurchaseOrder,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicData["#CAR_BRAND_CODE#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.FreezePurchaseOrder,获取品牌编码失败！");
                }

            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.FreezePurchaseOrder,获取数据输入参数失败！");
            }
            #endregion

            if (!(intResult > 0))
            {
                throw new ConcurrencyException();
            }
        }
        #endregion

        #region 一键解冻
        /// <summary>
        /// 一键解冻
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void UnFreezePurchaseOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            #region 输入参数校验
            string strCON_PARAM_DESC = string.Empty;
            int intResult = 0;
            // Same checks as FreezePurchaseOrder, without the brand code.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("#CAR_CONFIG_ID#") || string.IsNullOrEmpty(dicData["#CAR_CONFIG_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.UnFreezePurchaseOrder,获取车型配置ID失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.UnFreezePurchaseOrder,获取当前登录用户ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.UnFreezePurchaseOrder,获取数据输入参数失败！");
            }
            #endregion
            if (!(intResult > 0))
            {
                throw new ConcurrencyException();
            }
        }
        #endregion
        /// <summary>
        /// 查询采购单物流状态类别
        /// </summary>
        public System.Data.DataTable QueryLogisticsStatusInfo(IDictionary<string, string> dicData, DbTransaction tran)
        {
            // The configured query is looked up by this name alone, without the strPath prefix
            // that QueryPurchaseStatusInfo and QueryPurchaseOrderFree add.
            string strFtlName = "采购单公共/查询采购单物流状态类别";
            return DBHelper.QueryDataFromConfig(strFtlName, dicData, tran);
        }

        #region 查询采购单状态类别
        /// <summary>
        /// 查询采购单状态的下拉列表
        /// </summary>
        /// <param name="dicData"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public DataTable QueryPurchaseStatusInfo(IDictionary<string, string> dicData, DbTransaction tran)
        {
            // The local strPath shadows the class member and is built from this.strPath plus the
            // query name.
            string strPath = this.strPath + "采购单公共/查询采购单状态类别";
            return DBHelper.QueryDataFromConfig(strPath, dicData, tran);
        }

        #endregion 

        #region 采购单驳回整单点击后将整单的状态修改为结案
        /// <summary>
        /// 采购单驳回整单点击后将整单的状态修改为结案
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicData">采购单ID词典</param>
        /// <returns></returns>
        public void RejectPurchaseOrderAll(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int intResult = 0;
            // dicStoProParam is replaced by the result of each stored-procedure call below; the
            // empty dictionary created here is not read.
            IDictionary<string, object> dicStoProParam = new Dictionary<string, object>();//调用存储过程参数
            IDictionary<string, string> dicResult = new Dictionary<string, string>();     //配置项类型编号
            #region 输入参数非空判断
            // Besides these keys, the method later reads StaticConstant.UNIQUE_FLAG and
            // UPDATE_CONTROL_ID_M from dicData without checking them here.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("PUR_ORDER_ID") || string.IsNullOrEmpty(dicData["PUR_ORDER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.RejectPurchaseOrder,获取采购主单ID失败!");
                }
                if (!dicData.ContainsKey("PUR_ORDER_D_ID") || string.IsNullOrEmpty(dicData["PUR_ORDER_D_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.RejectPurchaseOrder,获取采购明细单ID失败!");
                }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.RejectPurchaseOrder,获取当前登录用户ID失败!");
                }
                if (!dicData.ContainsKey("END_CAUSE") || string.IsNullOrEmpty(dicData["END_CAUSE"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.RejectPurchaseOrder,获取结案原因失败!");
                }
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.RejectPurchaseOrder，获取并发控制字段失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.RejectPurchaseOrder,获取数据输入参数失败！");
            }
            #endregion
            #region 更新整车采购单明细T_VE_BU_PUR_ORDER_D:采购单状态Z+结案原因+最后更新时间+最后更新人员
            #region sql
            // Closes the detail with status Z only if its current status is 350, 310, 400 or 450
            // and its token matches. Any other status, including a detail already at Z, affects
            // zero rows and throws ConcurrencyException. SYS_GUID gives the row a new token, so
            // after this step the caller's UPDATE_CONTROL_ID no longer matches the detail.
            string strSql = @"UPDATE T_VE_BU_PUR_ORDER_D A /*整车采购明细单*/
                 SET A.PUR_STATUS        = 'Z', /*采购单状态*/
                     A.END_CAUSE         = @END_CAUSE, /*结案原因*/
                     A.MODIFIER          = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE A.PUR_ORDER_D_ID = @PUR_ORDER_D_ID
                 AND A.PUR_STATUS IN ('350', '310', '400', '450')
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            #endregion
            intResult = SqlQueryParser.Update(strSql, dicData, tran, new string[] { "END_CAUSE", "USER_ID", "PUR_ORDER_D_ID", "UPDATE_CONTROL_ID" });
            if (!(intResult > 0))
            {
                throw new ConcurrencyException();
            }
            #endregion
            #region 释放资金
            // Detail data is read after the status update, inside the same transaction. Only the
            // first row is used, and its fields are copied into dicData under the names later
            // steps read; for example, BAIL becomes FREEZE_PRICE and PUR_ORDER_D_CODE becomes
            // BILL_CODE.
            DataTable dt = QueryPurchaseOrderDetailInfo(dicData, tran);
            if (dt.Rows.Count > 0)
            {
                dicData["PURCASH_TYPE_ID"] = dt.Rows[0]["CASH_TYPE_ID"].ToString();
                dicData["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString();
                dicData["FREEZE_PRICE"] = dt.Rows[0]["BAIL"].ToString();
                dicData["CAR_CONFIG_ID"] = dt.Rows[0]["CAR_CONFIG_ID"].ToString();
                dicData["CAR_BRAND_CODE"] = dt.Rows[0]["CAR_BRAND_CODE"].ToString();
                dicData["BILL_CODE"] = dt.Rows[0]["PUR_ORDER_D_CODE"].ToString();
            }
            else
            {
                // No detail row stops the reject before any funds are released.
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.RejectPurchaseOrder,获取采购单明细信息失败！");
            }
            //拼接存储过程参数---Start
            object[] objParam = { dicData["PUR_ORDER_D_ID"], dicData["USER_ID"], string.Empty, string.Empty };
            // The descriptor gives the procedure name, then each parameter as
            // NAME:TYPE:DIRECTION:SIZE separated by commas, then the execution mode after the last
            // dash. objParam supplies the values in the same order, with empty strings in the two
            // output slots.
            const string strParamList = "PACK_PURCHASE_ORDER.PRO_PURORDER_UNFREEZEAMT_USER" 
                + "-P_PUR_ORDER_D_ID:VARCHAR2:INPUT:36"
                + ",P_USERID:VARCHAR2:INPUT:36"
                + ",P_IF_SUCCEED:VARCHAR2:OUTPUT:2"
                + ",P_MSG:VARCHAR2:OUTPUT:200-ExecuteNonQuery";//采购单释放资金存储过程
                dicStoProParam = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(strParamList, objParam, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            //拼接end
            dicStoProParam[MessageType.消息返回标记] = dicStoProParam["P_IF_SUCCEED"];
            dicStoProParam[MessageType.用户提醒信息] = dicStoProParam["P_MSG"];
            // The procedure reports its result in P_IF_SUCCEED, and that value is copied under the
            // MessageType keys. Any value other than "1" throws with P_MSG as the message, so the
            // node handling, header close and change record do not run.
            if (dicStoProParam[MessageType.消息返回标记].ToString() != "1")
            {
                throw new Exception(dicStoProParam[MessageType.用户提醒信息].ToString());
            }
            #endregion
            #region 调用存储过程，明细单转入驳回控制 
            // Copies TYPE, SECTION and ORDER_SECTION from the configuration lookup into dicData.
            // These values are not among the node-handler arguments below, so only readers of
            // dicData see them.
            dicResult = dCarConfigureSection.OrderConfigureType(tran, dicData);
            dicData["TYPE"] = dicResult["TYPE"];
            dicData["SECTION"] = dicResult["SECTION"];
            dicData["ORDER_SECTION"] = dicResult["ORDER_SECTION"];
            // The node handler gets the detail ID, the node name CANCEL, the current local time as
            // text and the user ID. DateTime.Now.ToString() formats the time using the current
            // culture, although the descriptor declares P_DATE as DATETIME.
            object[] objParam2 = { dicData["PUR_ORDER_D_ID"], "CANCEL", DateTime.Now.ToString(), dicData["USER_ID"], string.Empty, string.Empty };//节点处理存储过程参数
            const string strParamList2 = "PACK_VE_BASE_DATA.PRO_SECION_HANDLE_USER"
                                        + "-P_PUR_ORDER_D_ID:VARCHAR2:INPUT:36"
                                        + ",P_NODE_NAME:VARCHAR2:INPUT:36"
                                        + ",P_DATE:DATETIME:INPUT:0"
                                        + ", P_USERID:VARCHAR2:INPUT:36"
                                        + ",P_IF_SUCCEED:VARCHAR2:OUTPUT:2"
                                        + ",P_MSG:VARCHAR2:OUTPUT:200-ExecuteNonQuery";//端到节点的接口
            dicStoProParam = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure(strParamList2, objParam2, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            dicStoProParam[MessageType.消息返回标记] = dicStoProParam["P_IF_SUCCEED"];
            dicStoProParam[MessageType.用户提醒信息] = dicStoProParam["P_MSG"];
            // Same success rule as the fund release: anything other than "1" throws with the
            // procedure message.
            if (dicStoProParam[MessageType.消息返回标记].ToString() != "1")
            {
                throw new Exception(dicStoProParam[MessageType.用户提醒信息].ToString());
            }
            #endregion

            #region 更新整车采购单:采购单状态=Z+最后更新时间+最后更新人员+并发控制更新 +增加并发控制字段
            //检查整单下面的明细是否全为Z
            dicData["PUR_STATUS"] = "Z";
            // The header is closed only when CheckPurchaseOrderStatus returns true for PUR_STATUS
            // Z. Otherwise this block is skipped and only the detail stays closed. The header
            // update uses UPDATE_CONTROL_ID_M, a separate token for the header row.
            if (this.CheckPurchaseOrderStatus(tran, dicData))
            {
                #region 更新整车采购单:采购单状态=Z+最后更新时间+最后更新人员+并发控制更新 +增加并发控制字段
                strSql = @"                UPDATE T_VE_BU_PUR_ORDER
                                 SET PUR_STATUS        = 'Z', /*采购单状态*/
                                     LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                     MODIFIER          = @USER_ID, /*最后更新人员*/
                                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                               WHERE PUR_ORDER_ID = @PUR_ORDER_ID
                                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_M";

                //要替换的参数数组
                const string strSubstitute = "USER_ID|PUR_ORDER_ID|UPDATE_CONTROL_ID_M";
                // The '|'-separated list splits into the three parameter names USER_ID,
                // PUR_ORDER_ID and UPDATE_CONTROL_ID_M.
                string[] strReplaceParam = strSubstitute.Split('|');
                //更新
                intResult = SqlQueryParser.Update(strSql, dicData, tran, strReplaceParam);
                //是否出现并发异常
                if (!(intResult > 0))
                {
                    // A header token mismatch throws after the detail update and both procedures
                    // have already run in this transaction; only a rollback by the caller undoes
                    // them.
                    throw new ConcurrencyException();
                }
                #endregion
            }
            #endregion

            #region T_VE_BU_BILL_CHANGE:单据变更记录
            //业务编码
            dicData["BILL_TYPE"] = "1";
            //单据ID
            dicData["BILL_ID"] = dicData["PUR_ORDER_D_ID"];
            //变更前状态
            dicData["BEFORE_STATUS"] = "350";
            //变更后状态
            dicData["AFTER_STATUS"] = "Z";
            // Uses the detail ID as BILL_ID and records the change as 350 to Z with bill type 1
            // for every reject, whichever allowed status the detail had. This REMARK overwrites
            // any earlier value in dicData.
            dicData["REMARK"] = "采购单驳回";
            // The whole dicData is passed on, including the keys added by the earlier steps.
            dBillChange.AddBillChangeRecord(tran, dicData);
            #endregion
        }
        #endregion

        #region 采购单批量导入检查VIN是否被分配
        /// <summary>
        /// 采购单批量导入检查VIN是否被分配
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicData">采购单VIN</param>
        /// <returns>true :VIN已被分配 false:VIN未被分配</returns>
        public bool CheckVINIsAssign(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool isAssign = false;
            #region 输入参数非空判断
            // Only #VIN# is required; a missing or empty value throws before the query runs.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("#VIN#") || string.IsNullOrEmpty(dicData["#VIN#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CheckVINIsAssign,获取VIN失败!");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.CheckVINIsAssign,获取数据输入参数失败！");
            }
            #endregion
            //状态待生成
            dicData["#IN_STATUS#"] = "1";
            //状态未生成
            dicData["#BUILD_STATUS#"] = "1";
            // Sets #IN_STATUS# and #BUILD_STATUS# to "1" in the caller's dictionary before
            // counting import rows that match the configured query. Example: a count of 0 returns
            // false and a count of 2 returns true.
            int intResult = DBHelper.QueryDataToRowCount(dicData, strPath + "采购单导入/查询采购单导入信息", tran);
            if (intResult == 0)
            {
                isAssign = false;
            }
            else
            {
                isAssign = true;
            }


            return isAssign;
        } 
        #endregion
        #region 保存变更搬入地
        /// <summary>
        /// 保存变更搬入地
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void SaveReceivePlace(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            //经销商ID
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // Only DLR_ID is checked. The other keys bound by the two statements below, such
                // as PUR_ORDER_D_ID, VIN and UPDATE_CONTROL_ID, are not validated here.
                throw new Exception("参数DLR_ID存在");
            }
            // A change code is generated for the dealer using the purchase-order code type and
            // stored in dicParam so the insert can bind it.
            string strChangeAddressCode = DBHelper.GetOrderCode(tran, OrderCodeType.汽车采购单, dicParam["DLR_ID"]);
            dicParam["CHANGE_ADDRESS_CODE"] = strChangeAddressCode;

            #region 保存搬入地
            // Inserts the request with status A, IS_ENABLE 1, and new GUIDs for the ID and the
            // token. The dicParam key PUR_ORDER_D_ID is bound into column PURCHASE_ORDER_D_ID, and
            // USER_ID fills both CREATOR and MODIFIER.
            const string strSql = @" INSERT INTO T_VE_BU_STOCK_CHANGE
                 (CHANGE_ADDRESS_ID,
                  CHANGE_ADDRESS_CODE,
                  PURCHASE_ORDER_D_ID,
                  DLR_ID,
                  APPLY_DATE,
                  OLD_RECEIVE_HOUSE,
                  NEW_RECEIVE_HOUSE,
                  CHANGE_STATUS,
                  CAR_BRAND_CODE,
                  VIN,
                  CREATOR,
                  CREATED_DATE,
                  MODIFIER,
                  LAST_UPDATED_DATE,
                  IS_ENABLE,
                  UPDATE_CONTROL_ID)
               VALUES
                 (SYS_GUID(),
                  @CHANGE_ADDRESS_CODE,
                  @PUR_ORDER_D_ID,
                  @DLR_ID,
                  SYSDATE,
                  @OLD_RECEIVE_HOUSE,
                  @NEW_RECEIVE_HOUSE,
                  'A',
                  @CAR_BRAND_CODE,
                  @VIN,
                  @USER_ID,
                  SYSDATE,
                  @USER_ID,
                  SYSDATE,
                  '1',
                  SYS_GUID())";
            int intResult = SqlQueryParser.Update(strSql, dicParam, tran, new string[] { 
                "CHANGE_ADDRESS_CODE", "PUR_ORDER_D_ID", "DLR_ID", "OLD_RECEIVE_HOUSE", "NEW_RECEIVE_HOUSE", "CAR_BRAND_CODE", "VIN", "USER_ID" });
            // Fewer than one inserted row throws before the detail is marked.
            if (intResult < 1)
            {
                throw new Exception("新增搬入地变更申请失败");
            }

            #endregion

            #region 修改采购单明细表的是否变更搬入地:搬入地申请中
            // Marks the detail's DESTINATION_STATUS as A only if detail ID, header ID, both codes
            // and the token all match, and gives the detail a new token. A mismatch affects zero
            // rows and throws after the insert above has already run in the same transaction.
            const string strSql2 = @"UPDATE T_VE_BU_PUR_ORDER_D D
                 SET D.DESTINATION_STATUS='A',
                     D.MODIFIER          = @USER_ID,
                     D.LAST_UPDATED_DATE = SYSDATE,
                     D.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE 1 = 1
                 AND D.PUR_ORDER_D_ID = @PUR_ORDER_D_ID
                 AND D.PUR_ORDER_ID = @PUR_ORDER_ID
                 AND D.PUR_ORDER_D_CODE = @PUR_ORDER_D_CODE
                 AND D.PUR_ORDER_CODE = @PUR_ORDER_CODE
                 AND D.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            int intResult2 = SqlQueryParser.Update(strSql2, dicParam, tran, new string[] { 
                "USER_ID","PUR_ORDER_D_ID","PUR_ORDER_ID","PUR_ORDER_D_CODE","PUR_ORDER_CODE","UPDATE_CONTROL_ID" });
            if (intResult2 < 1)
            {
                throw new Exception("修改失败,请重新查询再做修改");
            }
            #endregion

        }
        #endregion
        #region 查询是否存在搬入地变更申请
        /// <summary>
        /// 查询是否存在搬入地变更申请
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryExistStockChange(IDictionary<string, string> dicParam)
        {
            // Counts enabled change requests instead of returning them. Each filter is registered
            // under its parameter name with sqlquery.Sql(name, fragment). The detail key here is
            // PURCHASE_ORDER_D_ID, not the PUR_ORDER_D_ID key that SaveReceivePlace reads.
            SqlQueryParser sqlquery = new SqlQueryParser();
            #region 基本Sql
            sqlquery.Sql(@"SELECT COUNT(1)
                          FROM T_VE_BU_STOCK_CHANGE
                         WHERE 1 = 1
                         AND IS_ENABLE='1'
                        ");
            #endregion
            #region 采购单明细表主键
            sqlquery.Sql("PURCHASE_ORDER_D_ID", "   AND PURCHASE_ORDER_D_ID = @PURCHASE_ORDER_D_ID");
            #endregion
            #region 经销商ID
            sqlquery.Sql("DLR_ID", "   AND DLR_ID = @DLR_ID");
            #endregion
            #region 品牌编码
            sqlquery.Sql("CAR_BRAND_CODE", "   AND CAR_BRAND_CODE=@CAR_BRAND_CODE");
            #endregion
            #region 申请状态
            // Statuses A and B both count as an existing request; A is the status SaveReceivePlace
            // inserts.
            sqlquery.Sql(@"   AND CHANGE_STATUS IN ('A', 'B')
                        ");
            #endregion
            // Runs without a transaction and returns a one-row table holding the count.
            return sqlquery.Query(dicParam, null);

        }
        #endregion

        #region 查询是否满足同城免息配板
        /// <summary>
        /// 查询是否满足同城免息配板
        /// </summary>
        /// <param name="dicData"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public DataTable QueryPurchaseOrderFree(IDictionary<string, string> dicData, DbTransaction tran)
        {
            // The local strPath shadows the class member, as in QueryPurchaseStatusInfo.
            string strPath = this.strPath + "查询免息同城配板";
            return DBHelper.QueryDataFromConfig(strPath, dicData, tran);
        }
        #endregion

        #region 保存整车采购单扣款优先顺序表
        /// <summary>
        /// 保存整车采购单扣款优先顺序表
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> SavePurOrderDeductPrioritySet(DbTransaction tran, IDictionary<string, object> dicParam)
        {

            #region 变量声明
            // DT_PARAM must exist and hold a DataTable, and USER_ID must be non-empty. Both checks
            // throw plain Exception rather than DataAccessException.
            if (!dicParam.ContainsKey("DT_PARAM") || (DataTable)dicParam["DT_PARAM"] == null)
            {
                throw new Exception("参数DT_PARAM不存在");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"].ToString()))
            {
                throw new Exception("参数USER_ID不存在");
            }
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            // One parameter dictionary is reused for every row: each pass overwrites the four row
            // keys, while USER_ID stays from the first assignment.
            IDictionary<string, string> dicFirstParam = new Dictionary<string, string>();

            dicFirstParam["USER_ID"] = dicParam["USER_ID"].ToString();
            DataTable dt = dicParam["DT_PARAM"] as DataTable;
            #endregion
            #region 整车采购单扣款顺序Table：更新出货优先和资金出款日期
            // With zero rows the loop is skipped and the method still returns the success result
            // without touching the database.
            for (int i = 0; i < dt.Rows.Count; i++)
            {

                dicFirstParam["CAROUT_PRI_FLAG"] = dt.Rows[i]["CAROUT_PRI_FLAG"].ToString();
                // CAN_OUT_CONFIRM_DATE is passed as the cell's text and parsed by to_date with the
                // pattern 'yyyy-mm-dd hh24:mi:ss', so that text must match the pattern.
                dicFirstParam["CAN_OUT_CONFIRM_DATE"] = dt.Rows[i]["CAN_OUT_CONFIRM_DATE"].ToString();
                dicFirstParam["PUR_ORDER_D_ID"] = dt.Rows[i]["PUR_ORDER_D_ID"].ToString();
                // The row's token comes from column UPDATE_CONTROL_ID_DETAIL but is bound under
                // the name UPDATE_CONTROL_ID.
                dicFirstParam["UPDATE_CONTROL_ID"] = dt.Rows[i]["UPDATE_CONTROL_ID_DETAIL"].ToString();

                // This update does not assign UPDATE_CONTROL_ID, so each row keeps its token after
                // the change.
                int intUpdateResultDetail = SqlQueryParser.Update(@"UPDATE T_VE_BU_PUR_ORDER_D P
                 SET P.CAROUT_PRI_FLAG    = @CAROUT_PRI_FLAG,
                     CAN_OUT_CONFIRM_DATE = to_date(@CAN_OUT_CONFIRM_DATE,'yyyy-mm-dd hh24:mi:ss'),
                     P.MODIFIER           = @USER_ID,
                     P.LAST_UPDATED_DATE  = SYSDATE
               WHERE 1 = 1
                 AND P.PUR_ORDER_D_ID = @PUR_ORDER_D_ID
                 AND P.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicFirstParam, tran, new string[] { "CAROUT_PRI_FLAG", "CAN_OUT_CONFIRM_DATE", "USER_ID", "PUR_ORDER_D_ID", "UPDATE_CONTROL_ID" });
                // A stale token on any row throws at once; rows updated earlier in the loop stay
                // in the transaction until the caller commits or rolls back.
                if (!(intUpdateResultDetail > 0))
                {
                    throw new ConcurrencyException();
                }
            }

            // FLAG "1" and the success message are returned once the loop ends, after every
            // update has changed a row.
            dicResult["FLAG"] = "1";
            dicResult["USER_MSG"] = "保存自动出货优先标识设置成功";
            #endregion
            return dicResult;
        }
        #endregion

    }
}
