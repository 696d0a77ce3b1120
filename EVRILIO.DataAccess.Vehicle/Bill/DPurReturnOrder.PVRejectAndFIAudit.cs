/*
 * Moves dealer purchase-return orders through PV rejection and PV finance approval, and provides
 * the smaller reads and writes on purchase-order details, car-store rows and return invoices that
 * these flows use. Every write runs on the caller's DbTransaction and matches on an
 * UPDATE_CONTROL_ID token. The order-table writes also require a current RETURN_STATUS, and a zero
 * row count becomes a ConcurrencyException in most methods. The two status methods validate the
 * dictionary, update the master row before its detail rows, then add keys to that same dictionary
 * and pass it to dCarChange.AddCarChangeRecord, so the caller's dictionary comes back with those
 * entries. Inline-SQL methods take plain keys such as USER_ID, while the DBHelper methods run
 * named statements and expect keys wrapped in '#'.
 */
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Vehicle.Car;
using EVRILIO.Tools;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurReturnOrder
    {
        /// <summary>
        /// 销退驳回
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void PVRejectPurReturnOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            string strSql = string.Empty;
            int iRecordCount = 0;
            #region ---参数验证---
            // Only these four keys are checked up front. PUR_RETURN_TYPE, CAR_ID, CAR_BRAND_CODE,
            // CAR_STORE_ID, UPDATE_CONTROL_CAR_STORE_ID, EMP_ID, RETURN_DLR_ID and PUR_RETURN_CODE
            // are read later through the indexer, so the caller must supply them too. A missing
            // one fails at the point it is read, which for most of them is after the order updates
            // have already run on the transaction.
            if (null != dicData)
            {
                if (!dicData.ContainsKey("PUR_RETURN_ID") || string.IsNullOrEmpty(dicData["PUR_RETURN_ID"].ToString()))
                {

                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVRejectPurReturnOrder,获取专营店销退申请ID失败！");
                }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {

                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVRejectPurReturnOrder,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("M_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["M_UPDATE_CONTROL_ID"].ToString()))
                {

                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVRejectPurReturnOrder，获取并发控制字段主单失败！");
                }
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"].ToString()))
                {

                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVRejectPurReturnOrder，获取并发控制字段失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVRejectPurReturnOrder,获取数据输入参数失败！");
            }
            #endregion
            // Set by whichever branch runs and written later as the CHANGE_TYPE_ID of the car
            // change record.
            string strOperSourceType = string.Empty;
            // The return type decides which status the order must currently hold before it can be
            // rejected. Types "2" and "12" require '300' and record RETREJECT. Any other value,
            // for example "5", requires '101' and records HURTRETREJECT. Both branches set master
            // and detail to 'N'.
            if (dicData["PUR_RETURN_TYPE"].ToString() == "2" || dicData["PUR_RETURN_TYPE"].ToString() == "12")
            {
                #region 更新销退单主表
                // The WHERE clause combines three guards: the master token from
                // M_UPDATE_CONTROL_ID, the order id and the expected status. A second caller
                // holding the same old token, or an order already moved off '300', matches no row.
                // SYS_GUID() issues a fresh token so the next writer must reread the row.
                strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER A /*采购销退主单*/
                        SET A.RETURN_STATUS     = 'N', /*销退状态*/
                        A.PV_AUDIT_EMP_ID   = @EMP_ID, /*PV审核人员ID*/
                        A.PV_AUDIT_DATE     = SYSDATE, /*PV审核日期*/
                        A.MODIFIER          = @USER_ID, /*最后更新人员*/
                        A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                        A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                        WHERE A.UPDATE_CONTROL_ID = @M_UPDATE_CONTROL_ID
                        AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                        AND A.RETURN_STATUS = '300'";

                // The name array lists the dictionary keys whose values fill the statement's @
                // parameters. EMP_ID is bound here although it is not among the validated keys.
                iRecordCount = SqlQueryParser.Update(strSql, dicData, tran, new string[4] { "USER_ID", "M_UPDATE_CONTROL_ID", "PUR_RETURN_ID", "EMP_ID" });
                // Zero rows means the token was stale, the id did not exist or the status had
                // already changed. All three cases are reported the same way, and the detail
                // update is not attempted.
                if (iRecordCount <= 0)
                {
                    throw new ConcurrencyException();
                }
                #endregion
                #region 更新销退单明细表
                // The detail rows are matched by a single token, UPDATE_CONTROL_ID, together with
                // the order id. Only detail rows carrying that exact token change. With two detail
                // rows holding different tokens, one is updated, the count is 1 and no exception
                // is raised.
                strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER_D A /*采购销退明细单*/
                        SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                        A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                        A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                        A.RETURN_STATUS     = 'N' /*销退状态*/
                        WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                        AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                        AND A.RETURN_STATUS = '300'";

                // This runs only after the master update succeeded. A failure here leaves the
                // master change in the transaction, so the caller's handling of the exception
                // decides what is kept.
                iRecordCount = SqlQueryParser.Update(strSql, dicData, tran, new string[3] { "USER_ID", "UPDATE_CONTROL_ID", "PUR_RETURN_ID" });
                if (iRecordCount <= 0)
                {
                    throw new ConcurrencyException();
                }
                #endregion
                // Becomes the change type of the car history record written at the end.
                strOperSourceType = "RETREJECT";
            }
            else
            {
                #region 更新销退单主表
                // Same statement as the first branch except for the required status '101'. Any
                // change to the SET list must be made in both branches.
                strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER A /*采购销退主单*/
                        SET A.RETURN_STATUS     = 'N', /*销退状态*/
                        A.PV_AUDIT_EMP_ID   = @EMP_ID, /*PV审核人员ID*/
                        A.PV_AUDIT_DATE     = SYSDATE, /*PV审核日期*/
                        A.MODIFIER          = @USER_ID, /*最后更新人员*/
                        A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                        A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                        WHERE A.UPDATE_CONTROL_ID = @M_UPDATE_CONTROL_ID
                        AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                        AND A.RETURN_STATUS = '101'";

                iRecordCount = SqlQueryParser.Update(strSql, dicData, tran, new string[4] { "USER_ID", "M_UPDATE_CONTROL_ID", "PUR_RETURN_ID", "EMP_ID" });
                if (iRecordCount <= 0)
                {
                    throw new ConcurrencyException();
                }
                #endregion
                #region 更新销退单明细表
                strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER_D A /*采购销退明细单*/
                        SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                        A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                        A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                        A.RETURN_STATUS     = 'N' /*销退状态*/
                        WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                        AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                        AND A.RETURN_STATUS = '101'";

                iRecordCount = SqlQueryParser.Update(strSql, dicData, tran, new string[3] { "USER_ID", "UPDATE_CONTROL_ID", "PUR_RETURN_ID" });
                if (iRecordCount <= 0)
                {
                    throw new ConcurrencyException();
                }
                #endregion
                // Used instead of RETREJECT for every return type other than "2" and "12".
                strOperSourceType = "HURTRETREJECT";
            }
            #region 设置车辆设置
            // A separate dictionary lets @UPDATE_CONTROL_ID carry the car-store token. In dicData
            // that key already holds the detail token used above, and dicData itself is left
            // untouched by this step.
            IDictionary<string, string> dicData1 = new Dictionary<string, string>();
            dicData1["HOST_LIMIT_STATE"] = "0";
            dicData1["CAR_ID"] = dicData["CAR_ID"];
            dicData1["USER_ID"] = dicData["USER_ID"];
            dicData1["HOST_LIMITR_EASON_ID"] = "1";
            dicData1["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"];
            dicData1["CAR_STORE_ID"] = dicData["CAR_STORE_ID"];
            // The car-store row has its own concurrency token, supplied by the caller as
            // UPDATE_CONTROL_CAR_STORE_ID.
            dicData1["UPDATE_CONTROL_ID"] = dicData["UPDATE_CONTROL_CAR_STORE_ID"];
            dicData1["REMARK"] = "专营店销货退回PV业务驳回设置车辆设置。";
            #region 回写库存车状态
            // Clears the host limit on the car and restores MOVE_STATE from PRE_MOVE_STATE, so the
            // car returns to the move state saved in that column. Only enabled rows (IS_ENABLE =
            // '1') qualify.
            strSql = @"UPDATE T_MDM_DLR_CAR_STORE A /*库存车*/
                  SET A.HOST_LIMIT_STATE     = '0', /*主机厂限制状态*/
                      A.HOST_LIMITR_EASON_ID = '', /*主机厂限制原因ID*/
                      A.MODIFIER             = @USER_ID, /*最后更新人员*/
                      A.LAST_UPDATED_DATE    = SYSDATE, /*最后更新时间*/
                      A.REMARK               =@REMARK,
                      A.MOVE_STATE           = A.PRE_MOVE_STATE,
                      A.UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                WHERE A.IS_ENABLE = '1'
                  AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                  AND A.CAR_ID = @CAR_ID /*车籍ID*/
                  ";
            // A stale car token or a disabled car row matches no rows and is reported as a
            // concurrency conflict.
            iRecordCount = SqlQueryParser.Update(strSql, dicData1, tran, new string[] { "USER_ID", "UPDATE_CONTROL_ID", "CAR_ID", "REMARK" });
            if (iRecordCount <= 0)
            {
                throw new ConcurrencyException();
            }



            #endregion
            #region --记录车辆变更历史信息-增加车辆变更信息记录--
            // From here on the caller's own dictionary is modified: these keys are added or
            // overwritten, and the caller sees them after the method returns.
            dicData["DLR_ID"] = dicData["RETURN_DLR_ID"];
            // The rejection record uses EMP_ID as the changing employee; the finance approval
            // below uses USER_ID instead.
            dicData["CHANGE_EMP_ID"] = dicData["EMP_ID"];
            // Source and target are both the returning dealer with place type "2", so the record
            // logs a status change without moving the car between places.
            dicData["TAGET_PLACE_ID"] = dicData["RETURN_DLR_ID"];
            dicData["TAGET_PLACE_TYPE"] = "2";
            dicData["SOURCE_PLACE_ID"] = dicData["RETURN_DLR_ID"];
            dicData["SOURCE_PLACE_TYPE"] = "2";
            dicData["CHANGE_BILL_ID"] = dicData["PUR_RETURN_ID"];
            dicData["CHANGE_BILL_CODE"] = dicData["PUR_RETURN_CODE"];
            dicData["CHANGE_BILL_TYPE"] = "4";
            dicData["CHANGE_TYPE_ID"] = strOperSourceType;
            // Receives the whole enlarged dictionary on the same transaction, after every update
            // above has succeeded.
            dCarChange.AddCarChangeRecord(tran, dicData);
            #endregion
            #endregion
        }
        /// <summary>
        /// PV财务审核专营店采购销退单
        /// </summary>
        /// <param name="dicData">输入参数</param>
        /// <returns></returns>
        public void PVFIAuditPurReturnOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            #region --参数验证-
            // Same validation pattern as the rejection. D_UPDATE_CONTROL_ID replaces
            // UPDATE_CONTROL_ID as the detail token, and PUR_RETURN_TYPE is checked as well.
            string strSql = string.Empty;
            int iRecordCount = 0;
            if (null != dicData)
            {
                if (!dicData.ContainsKey("PUR_RETURN_ID") || string.IsNullOrEmpty(dicData["PUR_RETURN_ID"].ToString()))
                {

                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVFIAuditPurReturnOrder,获取专营店销退申请ID失败！");
                }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {

                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVFIAuditPurReturnOrder,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("M_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["M_UPDATE_CONTROL_ID"].ToString()))
                {

                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVFIAuditPurReturnOrder，获取并发控制字段主单失败！");
                }
                if (!dicData.ContainsKey("D_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["D_UPDATE_CONTROL_ID"].ToString()))
                {

                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVFIAuditPurReturnOrder，获取并发控制字段失败！");
                }
                // Checked here because the branch below reads it. An empty string is rejected just
                // like a missing key.
                if (!dicData.ContainsKey("PUR_RETURN_TYPE") || string.IsNullOrEmpty(dicData["PUR_RETURN_TYPE"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVFIAuditPurReturnOrder，获取销退类型失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVFIAuditPurReturnOrder,获取数据输入参数失败！");
            }
            #endregion
            // Both branches issue the same two statements, moving master and detail from '850' to
            // '980'. Every non-empty return type therefore takes the same path.
            if (dicData["PUR_RETURN_TYPE"].ToString() == "2")
            {
                #region 更新销退单主表
                // Records the approver in PV_FI_AUDIT_EMP_ID and PV_FI_AUDIT_TIME; the rejection
                // writes PV_AUDIT_EMP_ID and PV_AUDIT_DATE. An order not currently at '850'
                // matches nothing and raises a ConcurrencyException.
                strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER A /*采购销退主单*/
                        SET A.RETURN_STATUS     = '980', /*销退状态*/
                        A.PV_FI_AUDIT_EMP_ID   = @EMP_ID, /*PV审核人员ID*/
                        A.PV_FI_AUDIT_TIME     = SYSDATE, /*PV审核日期*/
                        A.MODIFIER          = @USER_ID, /*最后更新人员*/
                        A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                        A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                        WHERE A.UPDATE_CONTROL_ID = @M_UPDATE_CONTROL_ID
                        AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                        AND A.RETURN_STATUS = '850'";

                iRecordCount = SqlQueryParser.Update(strSql, dicData, tran, new string[4] { "USER_ID", "M_UPDATE_CONTROL_ID", "PUR_RETURN_ID", "EMP_ID" });
                if (iRecordCount <= 0)
                {
                    throw new ConcurrencyException();
                }
                #endregion
                #region 更新销退单明细表
                // The detail token comes from D_UPDATE_CONTROL_ID, so the same dictionary can hold
                // both tokens without clashing.
                strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER_D A /*采购销退明细单*/
                        SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                        A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                        A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                        A.RETURN_STATUS     = '980' /*销退状态*/
                        WHERE A.UPDATE_CONTROL_ID = @D_UPDATE_CONTROL_ID
                        AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                        AND A.RETURN_STATUS = '850'";

                // In this branch the row count of the detail update is tested as well.
                iRecordCount = SqlQueryParser.Update(strSql, dicData, tran, new string[3] { "USER_ID", "D_UPDATE_CONTROL_ID", "PUR_RETURN_ID" });
                if (iRecordCount <= 0)
                {
                    throw new ConcurrencyException();
                }
                #endregion
            }
            else
            {
                #region 更新销退单主表
                // Identical to the type "2" statements; any change here must be repeated there.
                strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER A /*采购销退主单*/
                        SET A.RETURN_STATUS     = '980', /*销退状态*/
                        A.PV_FI_AUDIT_EMP_ID   = @EMP_ID, /*PV审核人员ID*/
                        A.PV_FI_AUDIT_TIME     = SYSDATE, /*PV审核日期*/
                        A.MODIFIER          = @USER_ID, /*最后更新人员*/
                        A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                        A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                        WHERE A.UPDATE_CONTROL_ID = @M_UPDATE_CONTROL_ID
                        AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                        AND A.RETURN_STATUS = '850'";

                iRecordCount = SqlQueryParser.Update(strSql, dicData, tran, new string[4] { "USER_ID", "M_UPDATE_CONTROL_ID", "PUR_RETURN_ID", "EMP_ID" });
                if (iRecordCount <= 0)
                {
                    throw new ConcurrencyException();
                }
                #endregion
                #region 更新销退单明细表
                strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER_D A /*采购销退明细单*/
                        SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                        A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                        A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                        A.RETURN_STATUS     = '980' /*销退状态*/
                        WHERE A.UPDATE_CONTROL_ID = @D_UPDATE_CONTROL_ID
                        AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                        AND A.RETURN_STATUS = '850'";

                iRecordCount = SqlQueryParser.Update(strSql, dicData, tran, new string[3] { "USER_ID", "D_UPDATE_CONTROL_ID", "PUR_RETURN_ID" });
                if (iRecordCount <= 0)
                {
                    throw new ConcurrencyException();
                }
                #endregion
            }
            #region --记录车辆变更历史信息-增加车辆变更信息记录--
            dicData["DLR_ID"] = dicData["DLR_ID"];
            // USER_ID, not EMP_ID, is recorded as the changing employee on approval.
            dicData["CHANGE_EMP_ID"] = dicData["USER_ID"].ToString();
            dicData["TAGET_PLACE_ID"] = dicData["DLR_ID"];
            dicData["TAGET_PLACE_TYPE"] = "2";
            // Unlike the rejection, source and target differ: the car is recorded as moving from
            // RETURN_DLR_ID to DLR_ID, both with place type "2". DLR_ID and RETURN_DLR_ID are read
            // without a prior check.
            dicData["SOURCE_PLACE_ID"] = dicData["RETURN_DLR_ID"];
            dicData["SOURCE_PLACE_TYPE"] = "2";
            dicData["CHANGE_BILL_ID"] = dicData["PUR_RETURN_ID"];
            dicData["CHANGE_BILL_CODE"] = dicData["PUR_RETURN_CODE"];
            dicData["CHANGE_BILL_TYPE"] = "4";
            // RETAPP marks approval, in contrast to RETREJECT and HURTRETREJECT used by the
            // rejection.
            dicData["CHANGE_TYPE_ID"] = "RETAPP";
            // As in the rejection, the caller's dictionary is passed on with the change-record
            // keys added to it.
            dCarChange.AddCarChangeRecord(tran, dicData);
            #endregion
        }
        /// <summary>
        /// 查询采购订单发票
        /// </summary>
        /// <param name="dicParam">输入条见</param>
        /// <returns>采购订单信息</returns>
        public DataTable QueryPurReturnFiInfo(IDictionary<string, string> dicParam)
        {
            // Builds the query in pieces: a fixed base statement followed by keyed filter
            // fragments tied to dictionary keys.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Joins purchase-order detail B to invoice-apply detail D through D.LINK_ORDER_ID, and
            // D to its master M. CASH_TYPE_ID is fetched per row from the purchase-order header by
            // scalar subquery. A detail with no invoice-apply row does not appear in the result.
            sqlQuery.Sql(
                    @"SELECT B.PUR_ORDER_D_ID,
                               B.PUR_ORDER_ID,
                               D.INVOICE_APPLY_STATUS,
                               M.INV_APPLY_M_ID,
                               D.INV_APPLY_D_ID,
                               (SELECT A.CASH_TYPE_ID
                                  FROM T_VE_BU_PUR_ORDER A
                                 WHERE A.PUR_ORDER_ID = B.PUR_ORDER_ID) AS CASH_TYPE_ID,
                               B.CAR_PRODUCT_PRICE
                          FROM T_VE_BU_PUR_ORDER_D B, T_VE_BU_INV_APPLY_M M, T_VE_BU_INV_APPLY_D D
                          WHERE D.INV_APPLY_M_ID=M.INV_APPLY_M_ID
                          AND B.PUR_ORDER_D_ID=D.LINK_ORDER_ID
                        ");
            // The base statement already ends in WHERE conditions, so each fragment begins with
            // AND.
            sqlQuery.Sql("PUR_ORDER_D_ID", "  AND B.PUR_ORDER_D_ID=@PUR_ORDER_D_ID", DbDataType.VarChar);
            sqlQuery.Sql("CAR_ID", "  AND B.CAR_ID=@CAR_ID", DbDataType.VarChar);
            // The one CAR_ID key filters both B and D, so a returned row has the car on the
            // purchase detail and on the invoice-apply detail.
            sqlQuery.Sql("CAR_ID", "  AND D.CAR_ID=@CAR_ID", DbDataType.VarChar);
            return sqlQuery.Query(dicParam);
        }
        /// <summary>
        /// 回写库存车
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">输入条见</param>
        /// <returns>影响行数</returns>
        public int UpdateCarInfoReturnOther(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region ---回写库存车信息---
            // Sets HOST_LIMIT_STATE to '10', clears ASSING_CODE and resets ASSIGN_FLAG. Unlike
            // most writers here, it does not throw on zero rows: it returns the count, and the
            // caller must check it to detect a stale UPDATE_CONTROL_ID.
            int iResult = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_STORE A
              SET A.HOST_LIMIT_STATE='10',
              A.ASSING_CODE='',
              A.ASSIGN_FLAG='0',
              A.MODIFIER=@USER_ID,
              A.LAST_UPDATED_DATE=SYSDATE,
              A.UPDATE_CONTROL_ID=SYS_GUID()
              WHERE A.CAR_ID=@CAR_ID
              AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID",
                   dicParam, tran, "USER_ID", "CAR_ID",
                            "UPDATE_CONTROL_ID");
            #endregion
            // The count is 0 on a stale token or an unknown CAR_ID, otherwise the number of
            // matching car rows.
            return iResult;
        }
        /// <summary>
        /// Resets a car-store row for a return: writes HOST_LIMIT_STATE from the caller, sets
        /// MOVE_STATE to 'HS001', moves DLR_ID to the value of HOST, and clears the assignment and
        /// DFDLC flags. The token is read from UPDATE_CONTROL_CAR_STORE_ID, the same key the
        /// rejection uses for the car row.
        /// </summary>
        public int UpdateCarInfoReturnNg(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region ---回写库存车信息---
            int iResult = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_STORE A 
              SET A.HOST_LIMIT_STATE=@HOST_LIMIT_STATE,
              A.ASSING_CODE='',
              A.MOVE_STATE='HS001',
              A.DLR_ID=@HOST,
              A.ASSIGN_FLAG='0',
              A.DFDLC_FLAG='0',
              A.MODIFIER=@USER_ID,
              A.LAST_UPDATED_DATE=SYSDATE,
              A.UPDATE_CONTROL_ID=SYS_GUID()
              WHERE A.CAR_ID=@CAR_ID
                AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_CAR_STORE_ID",
                   dicParam, tran, "HOST",
                           "USER_ID",
                            "CAR_ID",
                            "UPDATE_CONTROL_CAR_STORE_ID",
                            "HOST_LIMIT_STATE");
            #endregion
            // Zero rows raises a ConcurrencyException, so a returned value is always at least 1.
            if (iResult <= 0) throw new ConcurrencyException();
            return iResult;
        }
        /// <summary>
        /// 采购订单明细回写销退明细ID
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">输入条见</param>
        /// <returns>影响行数</returns>
        public int UpdatePurOrderD(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region ---回写采购单明细表---
            // Writes the return-detail id into both LINK_ORDER_ID and PUR_RETURN_D_ID. The token
            // condition compares the row with its own current token read by the subquery, so no
            // caller token is needed. The statement matches whenever a detail with PUR_ORDER_D_ID
            // exists.
            int iResult = SqlQueryParser.Update(@"UPDATE T_VE_BU_PUR_ORDER_D D
                 SET D.LINK_ORDER_ID     = @PUR_RETURN_D_ID,
                     D.UPDATE_CONTROL_ID = SYS_GUID(),
                     D.LAST_UPDATED_DATE = SYSDATE,
                     D.PUR_RETURN_D_ID=@PUR_RETURN_D_ID,
                     D.MODIFIER          = @USER_ID
               WHERE D.PUR_ORDER_D_ID = @PUR_ORDER_D_ID
                 AND D.UPDATE_CONTROL_ID =
                     (SELECT A.UPDATE_CONTROL_ID
                        FROM T_VE_BU_PUR_ORDER_D A
                       WHERE A.PUR_ORDER_D_ID = @PUR_ORDER_D_ID)", dicParam, tran, "PUR_RETURN_D_ID",
                            "USER_ID",
                            "PUR_ORDER_D_ID");
            #endregion
            // Zero rows here means no purchase-order detail has the given PUR_ORDER_D_ID.
            if (iResult <= 0) throw new ConcurrencyException();
            return iResult;
        }
        /// <summary>
        /// 更新采购订单明细作废
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">输入条见</param>
        /// <returns>影响行数</returns>
        public int UpdateCancelPurOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region ---回写采购单明细表---
            // Voids one purchase-order detail by setting PUR_STATUS to 'Z' and storing END_CAUSE.
            // It uses the same self-token subquery as UpdatePurOrderD, so only an unknown
            // PUR_ORDER_D_ID yields zero rows and the exception.
            int iResult = SqlQueryParser.Update(@"UPDATE T_VE_BU_PUR_ORDER_D D
                 SET D.PUR_STATUS='Z',
                     D.END_CAUSE=@END_CAUSE,
                     D.UPDATE_CONTROL_ID = SYS_GUID(),
                     D.LAST_UPDATED_DATE = SYSDATE,
                     D.MODIFIER          = @USER_ID
               WHERE D.PUR_ORDER_D_ID = @PUR_ORDER_D_ID
                 AND D.UPDATE_CONTROL_ID =
                     (SELECT A.UPDATE_CONTROL_ID
                        FROM T_VE_BU_PUR_ORDER_D A
                       WHERE A.PUR_ORDER_D_ID = @PUR_ORDER_D_ID)", dicParam, tran, "END_CAUSE",
                            "PUR_ORDER_D_ID",
                            "USER_ID");
            #endregion
            if (iResult <= 0) throw new ConcurrencyException();
            return iResult;
        }
        /// <summary>
        /// 查询采购订单状态
        /// </summary>
        /// <param name="dicParam">输入条见</param>
        /// <returns>采购订单信息</returns>
        public string QueryPurOrderStatus(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // WHERE 1=1 lets the optional fragment below start with AND whether or not it is
            // added.
            sqlQuery.Sql(
                    @"SELECT * FROM T_VE_BU_PUR_ORDER_D D WHERE 1=1");
            sqlQuery.Sql("PUR_ORDER_D_ID", "   AND D.PUR_ORDER_D_ID=@PUR_ORDER_D_ID", DbDataType.VarChar);
            DataTable dt = sqlQuery.Query(dicParam);
            // Only the first row is read. With one PUR_ORDER_D_ID there is at most one detail, and
            // the method returns its PUR_STATUS, or an empty string when nothing matches.
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0]["PUR_STATUS"].ToString();
            }
            return string.Empty;
        }
        /// <summary>
        /// 查询采购销退单发票信息
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        public DataTable QueryReturnOrderInvoiceInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The SQL lives with DBHelper under a name: strPath joined with this fixed title
            // selects the statement, and the dictionary supplies its parameters.
            string sPath = strPath + "查询采购销退单发票信息";
            return DBHelper.QueryDataFromConfig(sPath, dicParam, tran);
        }
        /// <summary>
        /// 更新采购销退单明细发票
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicData">参数</param>
        public void UpdatReturnOrderInvoiceMethod(DbTransaction tran, IDictionary<string, string> dicData)
        {
            #region ---参数验证---
            // From here on the keys carry '#' on both sides, the convention the DBHelper named
            // statements in this class expect, unlike the plain keys used by the inline SQL above.
            string strSql = string.Empty;
            int iRecordCount = 0;
            if (null != dicData)
            {
                // All four values must be present and non-empty. INVOICE_HANDLE_METHOD is the
                // value being written; the rest identify the row, the modifier and the token.
                if (!dicData.ContainsKey("#PUR_RETURN_D_ID#") || string.IsNullOrEmpty(dicData["#PUR_RETURN_D_ID#"].ToString()))
                {

                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdatReturnOrderInvoiceMethod,获取专营店销退申请明细ID失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {

                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdatReturnOrderInvoiceMethod,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("#INVOICE_HANDLE_METHOD#") || string.IsNullOrEmpty(dicData["#INVOICE_HANDLE_METHOD#"].ToString()))
                {

                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdatReturnOrderInvoiceMethod，获取发票处理方式失败！");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"].ToString()))
                {

                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdatReturnOrderInvoiceMethod，获取并发控制字段失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdatReturnOrderInvoiceMethod,获取数据输入参数失败！");
            }
            #endregion
            #region --更新销退单明细发票--
            // The named statement is expected to match on #UPDATE_CONTROL_ID#. Zero rows is
            // treated as a concurrency conflict, just like the inline-SQL updates.
            iRecordCount = DBHelper.UpdateDataInfo(strPath + "更新销退单明细发票处理方式", dicData, tran);
            if (iRecordCount <= 0)
            {
                throw new ConcurrencyException();
            }
            #endregion
        }


        /// <summary>
        /// 更新采购销退单出库
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicData">参数</param>
        public void UpdatePurReturnOrderOut(DbTransaction tran, IDictionary<string, string> dicData)
        {
            #region ---参数验证---
            string strSql = string.Empty;
            int iRecordCount = 0;
            if (null != dicData)
            {
                // Separate master and detail tokens are required, #UPDATE_CONTROL_ID_M# and
                // #UPDATE_CONTROL_ID#, because two named statements run, one per table.
                if (!dicData.ContainsKey("#PUR_RETURN_ID#") || string.IsNullOrEmpty(dicData["#PUR_RETURN_ID#"].ToString()))
                {

                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdatePurReturnOrderOut,获取专营店销退申请ID失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {

                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdatePurReturnOrderOut,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID_M#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID_M#"].ToString()))
                {

                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdatePurReturnOrderOut，获取并发控制字段主单失败！");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"].ToString()))
                {

                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdatePurReturnOrderOut，获取并发控制字段失败！");
                }

            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdatePurReturnOrderOut,获取数据输入参数失败！");
            }
            #endregion
            #region --更新采购销退单出库主表--
            // The master update runs first. If it matches nothing, the detail update is skipped
            // and a ConcurrencyException is thrown.
            iRecordCount = DBHelper.UpdateDataInfo(strPath + "更新采购销退单出库主", dicData, tran);
            if (iRecordCount <= 0)
            {
                throw new ConcurrencyException();
            }
            #endregion
            #region --更新采购销退单出库明细表--
            // This runs only after the master succeeded. A zero count here throws with the master
            // change already made in the transaction, so the caller decides whether it is kept.
            iRecordCount = DBHelper.UpdateDataInfo(strPath + "更新采购销退单出库明细", dicData, tran);
            if (iRecordCount <= 0)
            {
                throw new ConcurrencyException();
            }
            #endregion
        }

        /// <summary>
        /// 查询客户销退明细
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public DataTable QueryClientReturnOrderInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Same lookup scheme as QueryReturnOrderInvoiceInfo: the transaction is passed
            // through, so the read sees uncommitted changes made earlier on it.
            string sPath = strPath + "查询客户销退明细查询";
            return DBHelper.QueryDataFromConfig(sPath, dicParam, tran);
        }
    }
}
