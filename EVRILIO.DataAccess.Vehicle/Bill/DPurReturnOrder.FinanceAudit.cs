/*
 * Moves a vehicle purchase-return request through its review steps: dealer-side rejection, finance
 * approval, finance rejection and PV confirmation. Each step changes the status of the header row
 * in T_VE_BU_PUR_RETURN_ORDER and then of its detail rows in T_VE_BU_PUR_RETURN_ORDER_D, all
 * inside the caller's transaction. Every step first checks that the input dictionary holds the
 * request ID, the user ID and the concurrency tokens. It then runs guarded UPDATEs whose WHERE
 * clauses require both the expected current status and the control ID the caller read, and a zero
 * row count becomes a ConcurrencyException. Finance approval takes 200 to 300, PV confirmation
 * takes 300 (types 2 and 12) or 101 (type 4) to 600, and the rejections take 100 to C or 200 to R.
 * Both rejections call UpdateCarMoveStatusToOld, every step ends with a change record through
 * dCarChange, and no method commits or rolls back, so the caller owns the transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess;
using EVRILIO.DataAccess.Vehicle.Car;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurReturnOrder
    {
        #region 专营店中的代理商居间驳回存储过程
        /// <summary>
        ///  专营店中的代理商居间驳回存储过程
        /// </summary>
        /// <param name="tran">数据库处理事物</param>
        /// <param name="dicData">包含采购销退主单ID,更新控制字段,并发控制字段,用户ID的键值对</param>
        public void RejectPurReturnOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            string strSql = string.Empty;
            int iResult = 0;
            // Validation runs before any SQL, in a fixed order, so the exception names the first
            // missing or empty entry and the database is not touched when input is incomplete.
            if (dicData != null)
            {
                // ContainsKey comes first so an absent key gives a DataAccessException rather than
                // a KeyNotFoundException from the indexer, and IsNullOrEmpty also rejects an empty
                // string.
                if (!dicData.ContainsKey("PUR_RETURN_ID") || string.IsNullOrEmpty(dicData["PUR_RETURN_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.RejectPurReturnOrder,获取专营店销退申请ID失败！");
                }

                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.RejectPurReturnOrder,获取当前登录用户ID失败！");
                }

                // The header and the detail rows each carry their own UPDATE_CONTROL_ID, so the
                // caller must pass two tokens: M_ for the header read and D_ for the detail read.
                if (!dicData.ContainsKey("M_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["M_UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.RejectPurReturnOrder，获取并发控制字段主单失败！");
                }

                if (!dicData.ContainsKey("D_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["D_UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.RejectPurReturnOrder，获取并发控制字段失败！");
                }

            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.RejectPurReturnOrder,获取数据输入参数失败！");
            }

            #region 更新采购销退申请装条件修改相关信息到已驳回状态

            // The update sets status C only while the header is still in status 100 and its
            // UPDATE_CONTROL_ID still matches the value the caller read. If another user changed
            // the row, or it has already left 100, zero rows match and a ConcurrencyException is
            // thrown. SYS_GUID() issues a new control ID, so a second submit with the same
            // M_UPDATE_CONTROL_ID also fails.
            strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER A /*采购销退主单*/
                   SET A.RETURN_STATUS     = 'C', /*销退状态*/
                       A.AUDIT_EMP_ID      = @EMP_ID, /*审核人员ID*/
                       A.AUDIT_DATE        = SYSDATE, /*审核日期*/
                       A.MODIFIER          = @USER_ID, /*最后更新人员*/
                       A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                       A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                 WHERE A.UPDATE_CONTROL_ID = @M_UPDATE_CONTROL_ID
                   AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                   AND A.RETURN_STATUS = '100'";

            // The SQL binds @EMP_ID, but the checks above do not require EMP_ID. The change-log
            // step below also reads EMP_ID, DLR_ID, CAR_BRAND_CODE, CAR_ID and PUR_RETURN_CODE by
            // indexer, so any of those missing from dicData throws KeyNotFoundException.
            iResult = SqlQueryParser.Update(strSql, dicData, tran, "USER_ID", "M_UPDATE_CONTROL_ID", "PUR_RETURN_ID", "EMP_ID");

            // The header UPDATE returns the number of affected rows. Any positive count passes;
            // zero means the token or the status no longer matched.
            if (!(iResult > 0))
            {
                throw new ConcurrencyException();
            }

            // All detail lines of the request share the one D_UPDATE_CONTROL_ID supplied by the
            // caller. Only lines that carry that value and are still in status 100 move to C. The
            // check below needs at least one matching line, not all of them.
            strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER_D A /*采购销退明细单*/
                   SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                       A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                       A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                       A.RETURN_STATUS     = 'C' /*销退状态*/
                 WHERE A.UPDATE_CONTROL_ID = @D_UPDATE_CONTROL_ID
                   AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                   AND A.RETURN_STATUS = '100'";

            // The detail rows have no audit columns here, so only USER_ID, the detail token and
            // the request ID are bound; EMP_ID is not needed for this statement.
            iResult = SqlQueryParser.Update(strSql, dicData, tran, "USER_ID", "D_UPDATE_CONTROL_ID", "PUR_RETURN_ID");

            // A zero here comes after the header has already been moved to C in the same
            // transaction, so the caller must roll back to restore it.
            if (!(iResult > 0))
            {
                throw new ConcurrencyException();
            }

            #endregion

            #region  恢复车辆移库中的车辆仓库为销退日志中的仓库

            // The car's storage location goes back to the one kept in the return log only after
            // both status updates have succeeded. This work runs inside the same transaction, so a
            // concurrency failure above leaves the location untouched once the caller rolls back.
            // The returned count is not checked.
            iResult = UpdateCarMoveStatusToOld(tran, dicData);

            #endregion 
            //变更日志 RETREJECT  代理商居间驳回
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // The change record is built in a fresh dictionary, so dicData keeps its own values.
            // DLR_ID fills the dealer, source place and target place, so the log shows no move
            // between places.
            dic["DLR_ID"] = dicData["DLR_ID"].ToString();
            dic["CHANGE_EMP_ID"] = dicData["EMP_ID"].ToString();
            dic["TAGET_PLACE_ID"] = dicData["DLR_ID"].ToString();
            dic["SOURCE_PLACE_ID"] = dicData["DLR_ID"].ToString();
            dic["SOURCE_PLACE_TYPE"] = "2";
            dic["TAGET_PLACE_TYPE"] = "2";
            dic["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"].ToString();
            dic["CAR_ID"] = dicData["CAR_ID"].ToString();
            dic["USER_ID"] = dicData["USER_ID"].ToString();
            // CHANGE_BILL_ID and CHANGE_BILL_CODE tie the log entry to this return request by its
            // ID and code.
            dic["CHANGE_BILL_ID"] = dicData["PUR_RETURN_ID"].ToString();
            dic["CHANGE_BILL_CODE"] = dicData["PUR_RETURN_CODE"].ToString();
            dic["CHANGE_BILL_TYPE"] = "4";
            dic["CHANGE_TYPE_ID"] = "RETREJECT"; //驳回
            // The record is written with the same transaction, so a rollback by the caller also
            // removes this log entry.
            dCarChange.AddCarChangeRecord(tran, dic);
        }
        #endregion

        #region 代理商申请，财务审核存储过程 财务审核代理商的车辆销退申请
        /// <summary>
        /// 代理商申请，财务审核存储过程 财务审核代理商的车辆销退申请
        /// </summary>
        /// <param name="tran">数据库处理事物</param>
        /// <param name="dicData">包含采购销退ID，更新控制字段,并发控制字段,用户ID的键值对</param>
        public void FIAuditPurReturnOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            string strSql = string.Empty;
            int iResult = 0;

            #region 检验参数
            
            if (dicData != null)
            {
                // The same four checks as the dealer rejection guard finance approval, and the
                // same two tokens, M_ and D_, are required.
                if (!dicData.ContainsKey("PUR_RETURN_ID") || string.IsNullOrEmpty(dicData["PUR_RETURN_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.FIAuditPurReturnOrder,获取专营店销退申请ID失败！");
                }

                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.FIAuditPurReturnOrder,获取当前登录用户ID失败！");
                }

                if (!dicData.ContainsKey("M_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["M_UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.FIAuditPurReturnOrder，获取并发控制字段主单失败！");
                }

                if (!dicData.ContainsKey("D_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["D_UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.FIAuditPurReturnOrder，获取并发控制字段失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.FIAuditPurReturnOrder,获取数据输入参数失败！");
            }

            #endregion

            #region 根据详细采购申请单，财务审核

            #region 更新T_VE_BU_PUR_RETURN_ORDER表的主单（状态更新为已财务审核 300）

            // Only a request in status 200 can be approved. Status 300 is the required starting
            // state for the PV confirmation of return types 2 and 12.
            strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER A /*采购销退主单*/
                   SET A.RETURN_STATUS     = '300', /*销退状态*/
                       A.FI_AUDIT_EMP_ID   = @EMP_ID, /*财务审核人员ID*/
                       A.FI_AUDIT_TIME     = SYSDATE, /*财务审核时间*/
                       A.MODIFIER          = @USER_ID, /*最后更新人员*/
                       A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                       A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                 WHERE A.UPDATE_CONTROL_ID = @M_UPDATE_CONTROL_ID
                   AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                   AND A.RETURN_STATUS = '200'"; //采购销退申请

            // Besides the status, the header records who approved and when in FI_AUDIT_EMP_ID and
            // FI_AUDIT_TIME. The caller read the header with token X while it was in 200; after
            // this step the header is in 300 with a fresh GUID, so repeating the call with X
            // matches zero rows and throws.
            iResult = SqlQueryParser.Update(strSql, dicData, tran, "USER_ID", "M_UPDATE_CONTROL_ID", "PUR_RETURN_ID" , "EMP_ID");

            if (!(iResult > 0))
            {
                throw new ConcurrencyException();
            }

            #endregion

            #region 更新T_VE_BU_PUR_RETURN_ORDER_D表的明细单（状态更新为已财务审核 300）

            // The detail rows follow the header from 200 to 300, guarded by D_UPDATE_CONTROL_ID,
            // so a detail row already changed by someone else is left alone.
            strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER_D A /*采购销退明细单*/
                   SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                       A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                       A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                       A.RETURN_STATUS     = '300' /*销退状态*/
                 WHERE A.UPDATE_CONTROL_ID = @D_UPDATE_CONTROL_ID
                   AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                   AND A.RETURN_STATUS = '200'"; //采购销退申请

            iResult = SqlQueryParser.Update(strSql, dicData, tran, "USER_ID", "D_UPDATE_CONTROL_ID", "PUR_RETURN_ID");

            // If the header matched but no detail row did, this throws after the header change,
            // which only a rollback by the caller undoes.
            if (!(iResult > 0))
            {
                throw new ConcurrencyException();
            }

            #endregion

            #endregion

            #region 插入变更日志RETDLRFI 代理商财务审核
            //变更日志 RETDLRFI  代理商财务审核
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // Unlike the two rejections, approval does not call UpdateCarMoveStatusToOld, so the
            // car's storage location is left as it is. The log copies the same fields as the
            // dealer rejection and changes only the change type.
            dic["DLR_ID"] = dicData["DLR_ID"].ToString();
            dic["CHANGE_EMP_ID"] = dicData["EMP_ID"].ToString();
            dic["TAGET_PLACE_ID"] = dicData["DLR_ID"].ToString();
            dic["SOURCE_PLACE_ID"] = dicData["DLR_ID"].ToString();
            dic["SOURCE_PLACE_TYPE"] = "2";
            dic["TAGET_PLACE_TYPE"] = "2";
            dic["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"].ToString();
            dic["CAR_ID"] = dicData["CAR_ID"].ToString();
            dic["USER_ID"] = dicData["USER_ID"].ToString();
            dic["CHANGE_BILL_ID"] = dicData["PUR_RETURN_ID"].ToString();
            dic["CHANGE_BILL_CODE"] = dicData["PUR_RETURN_CODE"].ToString();
            dic["CHANGE_BILL_TYPE"] = "4";
            dic["CHANGE_TYPE_ID"] = "RETDLRFI"; //代理商财务审核
            // Written in the caller's transaction, like the status updates above.
            dCarChange.AddCarChangeRecord(tran, dic);
            #endregion
        }

        #endregion

        #region 财务驳回代理商申请的车辆采购销退申请 Y 财务驳回
        /// <summary>
        /// 财务驳回代理商申请的车辆采购销退申请 Y 财务驳回
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicData">包含采购销退申请ID,更新控制字段和并发控制字段的字典</param>
        public void FIRejectPurReturnOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            string strSql = string.Empty;
            int iResult = 0;

            #region 检验参数
            if (dicData != null)
            {
                // Same input checks as finance approval. The summary mentions no user ID, but
                // USER_ID is required here as in the other steps.
                if (!dicData.ContainsKey("PUR_RETURN_ID") || string.IsNullOrEmpty(dicData["PUR_RETURN_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.FIRejectPurReturnOrder,获取专营店销退申请ID失败！");
                }

                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.FIRejectPurReturnOrder,获取当前登录用户ID失败！");
                }

                if (!dicData.ContainsKey("M_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["M_UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.FIRejectPurReturnOrder，获取并发控制字段主单失败！");
                }

                if (!dicData.ContainsKey("D_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["D_UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.FIRejectPurReturnOrder，获取并发控制字段失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.FIRejectPurReturnOrder,获取数据输入参数失败！");
            }
            #endregion

            #region 根据传入 采购销退单，驳回财务审核的车辆采购销退申请

            #region 更新T_VE_BU_PUR_RETURN_ORDER表采购销退申请信息的销退状态为 已驳回 R

            // This reuses the FI_AUDIT columns, so after a rejection they hold the person who
            // rejected the request and the time of rejection.
            strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER A /*采购销退主单*/
                   SET A.RETURN_STATUS     = 'R', /*销退状态*/
                       A.FI_AUDIT_EMP_ID   = @EMP_ID, /*财务审核人员ID*/
                       A.FI_AUDIT_TIME     = SYSDATE, /*财务审核时间*/
                       A.MODIFIER          = @USER_ID, /*最后更新人员*/
                       A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                       A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                 WHERE A.UPDATE_CONTROL_ID = @M_UPDATE_CONTROL_ID
                   AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                   AND A.RETURN_STATUS = '200'"; //采购销退申请
                
            // Starts from the same status 200 as finance approval, so for one request only one of
            // the two finance steps can succeed; whichever runs second finds a new token and
            // status and throws ConcurrencyException.
            iResult = SqlQueryParser.Update(strSql, dicData, tran, "USER_ID", "M_UPDATE_CONTROL_ID", "PUR_RETURN_ID", "EMP_ID");

            if (!(iResult > 0))
            {
                throw new ConcurrencyException();
            }

            #endregion

            #region 更新T_VE_BU_PUR_RETURN_ORDER_D表采购申请单中采购销退信息的销退状态为 已驳回 R
            
            // The detail rows move from 200 to R under the detail token, mirroring the header
            // update.
            strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER_D A /*采购销退明细单*/
                   SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                       A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                       A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                       A.RETURN_STATUS     = 'R' /*销退状态*/
                 WHERE A.UPDATE_CONTROL_ID = @D_UPDATE_CONTROL_ID
                   AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                   AND A.RETURN_STATUS = '200'"; //采购销退申请

            // Binds the same three names as the other detail updates, matching the @ parameters in
            // the statement.
            iResult = SqlQueryParser.Update(strSql, dicData, tran, "USER_ID", "D_UPDATE_CONTROL_ID", "PUR_RETURN_ID");

            if (!(iResult > 0))
            {
                throw new ConcurrencyException();
            }

            #endregion
            #endregion

            #region 恢复车辆移库中的车辆仓库为销退日志中的仓库
            // Runs only after both R updates succeed, so the storage location is restored only for
            // a request that really moved to R. As in the dealer rejection, the returned count is
            // not checked.
            iResult = UpdateCarMoveStatusToOld(tran, dicData);
            #endregion

            #region 插入变更日志RETREJECT 驳回
            //变更日志 RETREJECT  驳回
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // Dealer fields here come from RETURN_DLR_ID rather than DLR_ID, so the caller of this
            // method must supply RETURN_DLR_ID.
            dic["DLR_ID"] = dicData["RETURN_DLR_ID"].ToString();
            // Apart from the dealer fields, the log copies the same keys as the dealer rejection
            // and uses the same RETREJECT change type, so both rejections look alike in the change
            // log.
            dic["CHANGE_EMP_ID"] = dicData["EMP_ID"].ToString();
            dic["TAGET_PLACE_ID"] = dicData["RETURN_DLR_ID"].ToString();
            dic["SOURCE_PLACE_ID"] = dicData["RETURN_DLR_ID"].ToString();
            dic["SOURCE_PLACE_TYPE"] = "2";
            dic["TAGET_PLACE_TYPE"] = "2";
            dic["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"].ToString();
            dic["CAR_ID"] = dicData["CAR_ID"].ToString();
            dic["USER_ID"] = dicData["USER_ID"].ToString();
            dic["CHANGE_BILL_ID"] = dicData["PUR_RETURN_ID"].ToString();
            dic["CHANGE_BILL_CODE"] = dicData["PUR_RETURN_CODE"].ToString();
            dic["CHANGE_BILL_TYPE"] = "4";
            dic["CHANGE_TYPE_ID"] = "RETREJECT"; //驳回状态
            // The log write shares the caller's transaction with the status and storage changes
            // above.
            dCarChange.AddCarChangeRecord(tran, dic);
            #endregion

        }
        #endregion

        #region PV部确认审核存储过程 PV审核确认代理商的车辆销退申请 输入参数外加采购销退类型
        /// <summary>
        /// PV部确认审核存储过程 PV审核确认代理商的车辆销退申请 输入参数外加采购销退类型
        /// </summary>
        /// <param name="tran">数据库处理事物</param>
        /// <param name="dicData">包含采购销退ID，更新控制字段,并发控制字段,用户ID，采购销退类型的键值对</param>
        public void PVAuditPurReturnOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            string strSql = string.Empty;
            int iResult = 0;

            #region 检验参数
            
            // This step checks UPDATE_CONTROL_ID for the detail rows instead of
            // D_UPDATE_CONTROL_ID, so its callers must use that key name for the detail token.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("PUR_RETURN_ID") || string.IsNullOrEmpty(dicData["PUR_RETURN_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVAuditPurReturnOrder,获取专营店销退申请ID失败！");
                }

                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVAuditPurReturnOrder,获取当前登录用户ID失败！");
                }

                if (!dicData.ContainsKey("M_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["M_UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVAuditPurReturnOrder，获取并发控制字段主单失败！");
                }

                // Only non-emptiness is checked here; whether the token still matches is decided
                // by the detail UPDATE's WHERE clause.
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVAuditPurReturnOrder，获取并发控制字段失败！");
                }

            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVAuditPurReturnOrder,获取数据输入参数失败！");
            }

            #endregion

            #region 根据采购销退类型，确认审核信息
            // Holds the change type for the log. Each branch that reaches the log sets it, and the
            // remaining branch throws, so it is never empty when it is used below.
            string Changestr = string.Empty;//变更日志使用
            // PUR_RETURN_TYPE is read without a ContainsKey check, so a missing key throws
            // KeyNotFoundException here rather than the DataAccessException used for the other
            // inputs. Types 2 and 12 take the path from finance-approved status 300; type 4 takes
            // the path from status 101 and skips the finance step.
            if (dicData["PUR_RETURN_TYPE"].ToString() == "2" || dicData["PUR_RETURN_TYPE"].ToString() == "12")
            {
              
                #region 正常销售出库 专营店申请、集团大客户也能申请走这一逻辑

                #region 更新T_VE_BU_PUR_RETURN_ORDER表的状态为已审核 将销退信息的销退状态为 已审核 600

                // Types 2 and 12 run only after finance approval: the header must be in 300. It
                // moves to 600 and records the PV reviewer and date.
                strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER A /*采购销退主单*/
                        SET A.RETURN_STATUS     = '600', /*销退状态*/
                        A.PV_AUDIT_EMP_ID   = @EMP_ID, /*PV审核人员ID*/
                        A.PV_AUDIT_DATE     = SYSDATE, /*PV审核日期*/
                        A.MODIFIER          = @USER_ID, /*最后更新人员*/
                        A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                        A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                        WHERE A.UPDATE_CONTROL_ID = @M_UPDATE_CONTROL_ID
                        AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                        AND A.RETURN_STATUS = '300'"; //销退采购单

                // EMP_ID is bound for PV_AUDIT_EMP_ID, although the checks above do not require
                // it.
                iResult = SqlQueryParser.Update(strSql, dicData, tran, "USER_ID", "M_UPDATE_CONTROL_ID", "PUR_RETURN_ID", "EMP_ID");

                if (!(iResult > 0))
                {
                    throw new ConcurrencyException();
                }

                #endregion

                #region 采购销退明细表的销退状态为 已审核 600
                // The detail rows move from 300 to 600 under the detail token, so detail rows
                // still in 200 are not picked up.
                strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER_D A /*采购销退明细单*/
                        SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                        A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                        A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                        A.RETURN_STATUS     = '600' /*销退状态*/
                        WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                        AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                        AND A.RETURN_STATUS = '300'"; //销退采购单

                // Zero matching detail rows throws after the header is already in 600, so the
                // caller must roll back.
                iResult = SqlQueryParser.Update(strSql, dicData, tran, "USER_ID", "UPDATE_CONTROL_ID", "PUR_RETURN_ID");

                if (!(iResult > 0))
                {
                    throw new ConcurrencyException();
                }

                #endregion

                #region 插入变更日志

                // Only the log type is chosen here; the record itself is written once, after the
                // branches.
                Changestr = "RETPVBUS";

                #endregion
                #endregion
            }
            else if (dicData["PUR_RETURN_TYPE"].ToString() == "4")
            {
              
                #region 集团大客户直购取消

                #region 更新T_VE_BU_PUR_RETURN_ORDER表的状态为已审核

                // For direct-purchase cancellation, the request must still be in status 101. Both
                // paths end in status 600.
                strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER A /*采购销退主单*/
                        SET A.RETURN_STATUS     = '600', /*销退状态*/
                        A.PV_AUDIT_EMP_ID   = @EMP_ID, /*PV审核人员ID*/
                        A.PV_AUDIT_DATE     = SYSDATE, /*PV审核日期*/
                        A.MODIFIER          = @USER_ID, /*最后更新人员*/
                        A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                        A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                        WHERE A.UPDATE_CONTROL_ID = @M_UPDATE_CONTROL_ID
                        AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                        AND A.RETURN_STATUS = '101'";  //集团购车关怀申请中

                // Type 4 checks the same header token but the starting status 101, so a type 4
                // request that somehow reached 300 would match zero rows and throw.
                iResult = SqlQueryParser.Update(strSql, dicData, tran, "USER_ID", "M_UPDATE_CONTROL_ID", "PUR_RETURN_ID", "EMP_ID");

                if (!(iResult > 0))
                {
                    throw new ConcurrencyException();
                }

                #endregion

                #region 更新T_VE_BU_PUR_RETURN_ORDER_D的采购销退明细单

                // The type 4 detail rows must also be in 101; the detail token is the same
                // UPDATE_CONTROL_ID key as in the other branch.
                strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER_D A /*采购销退明细单*/
                        SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                        A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                        A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                        A.RETURN_STATUS     = '600' /*销退状态*/
                        WHERE A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                        AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                        AND A.RETURN_STATUS = '101'";  

                // The same three names as the other detail updates, bound to the statement's
                // parameters.
                iResult = SqlQueryParser.Update(strSql, dicData, tran, "USER_ID", "UPDATE_CONTROL_ID", "PUR_RETURN_ID");

                if (!(iResult > 0))
                {
                    throw new ConcurrencyException();
                }

                #endregion

                #region 插入变更日志

                // This type logs under its own change type, which keeps it apart from type 2 and
                // 12 confirmations.
                Changestr = "HURTBUSCONFIRM";

                #endregion
                #endregion
            }
            else
            {
                // Any other return type stops the confirmation before any row is changed.
                throw new Exception("审核失败！");
            }

            #region 插入变更日志
            // Unlike the other steps, this one writes the change-log fields into the caller's own
            // dictionary and passes that whole dictionary on. Keys such as DLR_ID are overwritten,
            // so a caller that reads dicData after this call sees the log values rather than its
            // own.
            dicData["DLR_ID"] = dicData["RETURN_DLR_ID"];
            // Copied by reference into the caller's dictionary. For example, CHANGE_EMP_ID gets
            // the value stored under EMP_ID.
            dicData["CHANGE_EMP_ID"] = dicData["EMP_ID"];
            // The dealer, target and source places all take RETURN_DLR_ID, as in the finance
            // rejection.
            dicData["TAGET_PLACE_ID"] = dicData["RETURN_DLR_ID"];
            dicData["TAGET_PLACE_TYPE"] = "2";
            dicData["SOURCE_PLACE_ID"] = dicData["RETURN_DLR_ID"];
            dicData["SOURCE_PLACE_TYPE"] = "2";
            // The bill ID and code come from the request, so the log links to this return.
            dicData["CHANGE_BILL_ID"] = dicData["PUR_RETURN_ID"];
            dicData["CHANGE_BILL_CODE"] = dicData["PUR_RETURN_CODE"];
            dicData["CHANGE_BILL_TYPE"] = "4";
            // Set from the branch above: RETPVBUS for types 2 and 12, HURTBUSCONFIRM for type 4.
            dicData["CHANGE_TYPE_ID"] = Changestr;
            // The whole input dictionary goes to the log, so CAR_ID, CAR_BRAND_CODE and USER_ID
            // reach it under their original names and are not copied like in the other steps. Any
            // other entries in dicData go along as well.
            dCarChange.AddCarChangeRecord(tran, dicData);
            #endregion
            #endregion
        }
        #endregion
    }
}
