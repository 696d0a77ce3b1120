/*
 * Gathers and cancels the gathering of bill records for discount, receipt, subsidy and endorsement
 * registers, and archives a bill ledger row into a history table. Each gather or cancel method
 * runs the same chain inside the caller's transaction: a guarded UPDATE that must hit exactly one
 * row, a target BILL_STATE written into the shared dictionary, a lookup of the register row's
 * BILL_INFO_ID, and then a status or log call that is given that same dictionary. The order
 * matters because later calls read the keys that earlier steps wrote into the dictionary. Any
 * failed step throws rather than returning a failure flag. HistoryOfBill copies a ledger row into
 * history with a supplied state, optionally deletes it, and writes a log entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.DataAccess.Common;
using System.Data.SqlClient;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common.Interface;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DBillLedger
    {
        /// <summary>
        /// 票据贴现汇总
        /// </summary>
        public IDictionary<string, object> TotalBillDicount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The return dictionary is filled only on the success path; every failure below throws
            // instead.
            IDictionary<string, object> dicReturnData = new Dictionary<string, object>();
            string strBillStatus = string.Empty;
            int ret = 0;
            // Validation happens before any database work, so rejected input changes nothing.
            if (!dicData.ContainsKey("BILL_DISCOUNT_ID") || string.IsNullOrEmpty(dicData["BILL_DISCOUNT_ID"]))
            {
                throw new DataAccessException("票据贴现ID为空");
            }
            // UPDATE_CONTROL_ID is the version token the caller last read; the UPDATE matches on
            // it, and on success it is replaced by SYS_GUID(), so a second call with the same
            // token matches no row.
            if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制字段为空");
            }
            //汇总单号生成
            IDictionary<string, string> dicCode;
            // A caller-supplied TOTAL_NO is used as given; a new gather number is requested only
            // when the key is missing or empty.
            if (!dicData.ContainsKey("TOTAL_NO") || string.IsNullOrEmpty(dicData["TOTAL_NO"]))
            {
                // dicCode starts from the caller's values, then DLR_ID and FORM_TYPE_ID are set so
                // that the number is requested for StaticConstant.MAIN_ID under the
                // discount-gather form type.
                dicCode = ObjectExtentions.DicConstruct(dicData);
                dicCode["DLR_ID"] = StaticConstant.MAIN_ID;
                dicCode["FORM_TYPE_ID"] = OrderCodeType.贴现汇总单号;
                // The number is written back into dicData so that the UPDATE below binds it as
                // @TOTAL_NO.
                dicData["TOTAL_NO"] = DBHelper.GetOrderCode(dicCode);
            }
            // This check runs after number generation, so a missing operator is rejected only
            // after a gather number may already have been requested.
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }
            //票据贴现登记单汇总单号处理
            int iDFiDiscount = SqlQueryParser.Update(@"       UPDATE  T_FI_DISCOUNT A   /*票据贴现登记单*/
                            SET  A.TOTAL_DATE=SYSDATE,  /*汇总日期*/
                            A.TOTAL_NO=@TOTAL_NO,  /*汇总单号*/             
                            A.MODIFIER=@USER_ID,  /*最后更新人员*/
                            A.LAST_UPDATED_DATE=SYSDATE,  /*最后更新时间*/             
                            A.UPDATE_CONTROL_ID=SYS_GUID()  /*并发控制字段*/
                           WHERE 1=1 AND A.BILL_DISCOUNT_ID=@BILL_DISCOUNT_ID
                            AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID  
                            AND  A.TOTAL_NO IS NULL
                            AND A.SEND_FLAG ='0'", dicData, tran,
                    "TOTAL_NO", "USER_ID", "BILL_DISCOUNT_ID", "UPDATE_CONTROL_ID");

            // The UPDATE only matches a row with the same ID and control token, no TOTAL_NO yet
            // and SEND_FLAG '0'. A stale token, an already gathered row, a sent row or an unknown
            // ID all give 0 and raise ConcurrencyException.
            if (iDFiDiscount != 1)
            {
                throw new ConcurrencyException("汇总票据贴现失败");
            }
            //得到票据状态
            if (dicData.ContainsKey("BILL_STATE"))
            {
                dicData.Remove("BILL_STATE");
            }
            // The target state is placed in dicData because UpdateBillStatus is later handed this
            // same dictionary.
            dicData["BILL_STATE"] = GetBillState("贴现", "汇总");

            // The register row is read back to find the bill it belongs to; its own ID is returned
            // under the alias ID.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"  SELECT A.BILL_DISCOUNT_ID ID,/*票据贴现登记单ID*/
                                    A.BILL_INFO_ID,/*票据ID*/
                                    A.UPDATE_CONTROL_ID,/*并发控制字段*/
                                    A.TOTAL_NO /*汇总单号*/
                            FROM T_FI_DISCOUNT A WHERE 1=1 
                        ");
            // Here, as in the receipt query, the FROM clause sits in the fixed part. Both
            // fragments are bound as CHAR.
            sqlParser.Sql("BILL_INFO_ID", @"             AND A.BILL_INFO_ID=@BILL_INFO_ID", DbDataType.CHAR);
            sqlParser.Sql("BILL_DISCOUNT_ID", @"              AND A.BILL_DISCOUNT_ID=@BILL_DISCOUNT_ID", DbDataType.CHAR);
            // The query is bound from dicData, so a BILL_INFO_ID that the caller already supplied
            // also filters the row.
            DataTable dt = sqlParser.Query(dicData, tran);
            // Only a null table is rejected here.
            if (dt == null)
            {
                throw new DataAccessException("查询票据贴现失败");
            }
            // BILL_INFO_ID is overwritten with the first row's value, so the status update targets
            // the bill linked to this register row.
            dicData["BILL_INFO_ID"] = dt.Rows[0]["BILL_INFO_ID"].ToString();
            //更新票据状态
            IDictionary<string, object> dicStatus = this.UpdateBillStatus(tran, dicData);
            // UpdateBillStatus reports success as the flag "1" (compared after Trim); any other
            // value becomes an exception, so the caller sees a single failure path.
            if (dicStatus[MessageType.消息返回标记].ToString().Trim() != "1")
            {
                throw new DataAccessException("同步票据状态失败");
            }
            // A separate dictionary passes only the register ID, under the key CASH_BILL_ID, and
            // none of the other dicData keys.
            IDictionary<string, string> dicPicc = new Dictionary<string, string>();
            dicPicc["CASH_BILL_ID"] = dicData["BILL_DISCOUNT_ID"];
            DSAPInterface dapInterface=new DSAPInterface();
            // This interface insert runs only after the UPDATE and the status change have both
            // succeeded, and it is the last database step.
            dapInterface.InsertSAPS002(tran, dicPicc);
            dicReturnData[MessageType.消息返回标记] = "1";
            dicReturnData[MessageType.用户提醒信息] = "票据贴现汇总成功！";
            // The register ID is echoed back so the caller can identify the row it just gathered.
            dicReturnData["BILL_DISCOUNT_ID"] = dicData["BILL_DISCOUNT_ID"];
            return dicReturnData;

        }

        /// <summary>
        /// 票据贴现取消汇总
        /// </summary>
        public IDictionary<string, object> DiscountGatherCancel(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // No keys are checked before the UPDATE, unlike the gather method.
            IDictionary<string, object> dicReturnData = new Dictionary<string, object>();
            int iDFiDiscount = SqlQueryParser.Update(@"                         /*取消汇总SQL，取消汇总时须意判断是否有发送*/
                                         UPDATE  T_FI_DISCOUNT A   /*票据贴现登记单*/
                                          SET  A.TOTAL_DATE=SYSDATE,  /*汇总日期*/
                                          A.TOTAL_NO=@TOTAL_NO,  /*汇总单号*/             
                                          A.MODIFIER=@USER_ID,  /*最后更新人员*/
                                          A.LAST_UPDATED_DATE=SYSDATE,  /*最后更新时间*/             
                                          A.UPDATE_CONTROL_ID=SYS_GUID()  /*并发控制字段*/
                                         WHERE 1=1 
                                         AND A.BILL_DISCOUNT_ID=@BILL_DISCOUNT_ID
                                         AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID  
                                         AND A.SEND_FLAG ='0'", dicData, tran,
          "TOTAL_NO", "USER_ID", "BILL_DISCOUNT_ID", "UPDATE_CONTROL_ID");

            // The WHERE clause has no TOTAL_NO condition, so the row matches whatever its current
            // gather number is; TOTAL_NO takes the caller's @TOTAL_NO and TOTAL_DATE is reset.
            // SEND_FLAG '0' is still required, so a sent row cannot be cancelled.
            if (iDFiDiscount != 1)
            {
                throw new ConcurrencyException("取消汇总票据贴现失败");
            }

            //得到票据状态
            if (dicData.ContainsKey("BILL_STATE"))
            {
                dicData.Remove("BILL_STATE");
            }
            // The second word switches from 汇总 to 持有, which gives the state the bill returns to.
            dicData["BILL_STATE"] = GetBillState("贴现", "持有");

            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"  SELECT A.BILL_DISCOUNT_ID ID,/*票据贴现登记单ID*/
                                    A.BILL_INFO_ID,/*票据ID*/
                                    A.UPDATE_CONTROL_ID,/*并发控制字段*/
                                    A.TOTAL_NO /*汇总单号*/
                            FROM T_FI_DISCOUNT A WHERE 1=1 
                        ");
            sqlParser.Sql("BILL_INFO_ID", @"             AND A.BILL_INFO_ID=@BILL_INFO_ID", DbDataType.CHAR);
            sqlParser.Sql("BILL_DISCOUNT_ID", @"              AND A.BILL_DISCOUNT_ID=@BILL_DISCOUNT_ID", DbDataType.CHAR);
            // The same lookup as in the gather method; BILL_INFO_ID from the caller also narrows
            // it.
            DataTable dt = sqlParser.Query(dicData, tran);
            if (dt == null)
            {
                throw new DataAccessException("查询票据贴现失败");
            }
            // The linked bill ID replaces any caller value before the status update.
            dicData["BILL_INFO_ID"] = dt.Rows[0]["BILL_INFO_ID"].ToString();

            //更新票据状态
            IDictionary<string, object> dicDataStatus = this.UpdateBillStatus(tran, dicData);
            // A status result other than "1" is raised as an exception, as in the gather method.
            if (dicDataStatus[MessageType.消息返回标记].ToString().Trim() != "1")
            {
                throw new DataAccessException("同步票据状态失败");
            }
            // Cancelling makes no interface insert; only gathering does.
            dicReturnData[MessageType.消息返回标记] = "1";
            dicReturnData[MessageType.用户提醒信息] = "票据贴现取消汇总成功！";
            dicReturnData["BILL_DISCOUNT_ID"] = dicData["BILL_DISCOUNT_ID"];
            return dicReturnData;

        }

        /// <summary>
        /// 票据收款取消汇总
        /// </summary>
        public IDictionary<string, object> BillReceiptCancel(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Receipt cancellation mirrors discount cancellation on T_FI_RECEIPT and is keyed by
            // BILL_RECEIPT_ID.
            IDictionary<string, object> dicReturnData = new Dictionary<string, object>();
            int ret = SqlQueryParser.Update(@"                         /*取消汇总SQL，取消汇总时须意判断是否有发送*/
                                         UPDATE  T_FI_RECEIPT A   /*票据贴现登记单*/
                                          SET  A.TOTAL_DATE=SYSDATE,  /*汇总日期*/
                                          A.TOTAL_NO=@TOTAL_NO,  /*汇总单号*/             
                                          A.MODIFIER=@USER_ID,  /*最后更新人员*/
                                          A.LAST_UPDATED_DATE=SYSDATE,  /*最后更新时间*/             
                                          A.UPDATE_CONTROL_ID=SYS_GUID()  /*并发控制字段*/
                                         WHERE 1=1 
                                         AND A.BILL_RECEIPT_ID=@BILL_RECEIPT_ID
                                         AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID  
                                         AND A.SEND_FLAG ='0'", dicData, tran,
          "TOTAL_NO", "USER_ID", "BILL_RECEIPT_ID", "UPDATE_CONTROL_ID");

            // A stale token, a sent row or an unknown receipt ID gives 0 rows and raises
            // ConcurrencyException.
            if (ret != 1)
            {
                throw new ConcurrencyException("取消汇总票据贴现失败");
            }

            //得到票据状态
            if (dicData.ContainsKey("BILL_STATE"))
            {
                dicData.Remove("BILL_STATE");
            }
            // The state pair uses 收款 for the business type and 持有 for the target.
            dicData["BILL_STATE"] = GetBillState("收款", "持有");

            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"  SELECT A.BILL_RECEIPT_ID ID,/*票据贴现登记单ID*/
                                    A.BILL_INFO_ID,/*票据ID*/
                                    A.UPDATE_CONTROL_ID,/*并发控制字段*/
                                    A.TOTAL_NO /*汇总单号*/ 
                            FROM T_FI_RECEIPT A WHERE 1=1 
                        ");
            sqlParser.Sql("BILL_INFO_ID", @"             AND A.BILL_INFO_ID=@BILL_INFO_ID", DbDataType.CHAR);
            sqlParser.Sql("BILL_RECEIPT_ID", @"              AND A.BILL_RECEIPT_ID=@BILL_RECEIPT_ID", DbDataType.CHAR);
            // The lookup filters by BILL_RECEIPT_ID, plus BILL_INFO_ID when the caller passed it.
            DataTable dt = sqlParser.Query(dicData, tran);
            if (dt == null)
            {
                throw new DataAccessException("查询票据贴现失败");
            }
            // The receipt's bill ID drives the following status update.
            dicData["BILL_INFO_ID"] = dt.Rows[0]["BILL_INFO_ID"].ToString();

            //更新票据状态
            IDictionary<string, object> dicDataStatus = this.UpdateBillStatus(tran, dicData);
            // A non-"1" flag from UpdateBillStatus aborts with an exception.
            if (dicDataStatus[MessageType.消息返回标记].ToString().Trim() != "1")
            {
                throw new DataAccessException("同步票据状态失败");
            }
            dicReturnData[MessageType.消息返回标记] = "1";
            dicReturnData[MessageType.用户提醒信息] = "票据收款取消汇总成功！";
            // The result is keyed BILL_RECEIPT_ID, not BILL_DISCOUNT_ID.
            dicReturnData["BILL_RECEIPT_ID"] = dicData["BILL_RECEIPT_ID"];
            return dicReturnData;
        }

        /// <summary>
        /// 专营店贴息取消汇总
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> AccuralGatherCancel(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The input dictionary here is named dicParam and is changed in place the same way.
            IDictionary<string, object> dicReturnData = new Dictionary<string, object>();
            int iDFiAccural = SqlQueryParser.Update(@"  UPDATE  T_FI_ACCURAL A   /*专营店贴息单*/
                                         SET   A.TOTAL_DATE=SYSDATE,  /*汇总日期*/
                                         A.TOTAL_NO=@TOTAL_NO,  /*汇总单号*/            
                                         A.MODIFIER=@USER_ID,  /*最后更新人员*/
                                         A.LAST_UPDATED_DATE=SYSDATE,  /*最后更新时间*/            
                                         A.UPDATE_CONTROL_ID=SYS_GUID()  /*并发控制字段*/
                                         WHERE  IS_ENABLE='1'
                                         AND A.SEND_FLAG ='0' 
                                         AND A.DLR_ACCRUAL_ID=@DLR_ACCRUAL_ID
                                         AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParam, tran,
              "TOTAL_NO", "USER_ID", "DLR_ACCRUAL_ID", "UPDATE_CONTROL_ID");
            // The WHERE clause also requires IS_ENABLE '1', so a disabled subsidy row matches
            // nothing and raises ConcurrencyException, just like a stale token or a sent row.
            if (iDFiAccural != 1)
            {
                throw new ConcurrencyException("取消汇总专营店贴息失败");
            }
            // BILL_STATE is assigned directly; the indexer replaces any existing value.
            dicParam["BILL_STATE"] = GetBillState("贴息", "持有");

            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"     SELECT A.DLR_ACCRUAL_ID ID,/*票据贴息登记单ID*/
                                    A.BILL_INFO_ID,/*票据ID*/
                                    A.UPDATE_CONTROL_ID,/*并发控制字段*/
                                    A.TOTAL_NO /*汇总单号*/
                            FROM T_FI_ACCURAL A WHERE 1=1 
                        ");
            // This lookup filters by the caller's BILL_INFO_ID and DLR_ACCRUAL_ID, either of which
            // may be missing. Its result replaces BILL_INFO_ID with the first row's value.
            sqlParser.Sql("BILL_INFO_ID", @"     AND A.BILL_INFO_ID=@BILL_INFO_ID", DbDataType.CHAR);
            sqlParser.Sql("DLR_ACCRUAL_ID", @"     AND A.DLR_ACCRUAL_ID=@DLR_ACCRUAL_ID", DbDataType.CHAR);
            // The query reads T_FI_ACCURAL, so the bill ID comes from the subsidy row.
            DataTable dt = sqlParser.Query(dicParam, tran);
            if (dt == null)
            {
                throw new DataAccessException("查询票据贴息失败");
            }
            // CancelDiscountBil and AddBillLog both receive dicParam with this bill ID and the
            // target state already in place.
            dicParam["BILL_INFO_ID"] = dt.Rows[0]["BILL_INFO_ID"].ToString();

            //取消折扣单
            if (!this.CancelDiscountBil(tran, dicParam))
            {
                // A false result becomes an exception whose message asks the user to check whether
                // the discount document has passed business review.
                throw new DataAccessException("取消折扣单失败,请确认折扣单是否已做业务审核。");
            }
            //插入票据操作日志
            IDictionary<string, object> dicDataStatus = this.AddBillLog(tran, dicParam);
            // This path writes an operation log through AddBillLog instead of calling
            // UpdateBillStatus; its flag is checked the same way.
            if (dicDataStatus[MessageType.消息返回标记].ToString().Trim() != "1")
            {
                throw new DataAccessException("同步票据状态失败");
            }
            dicReturnData[MessageType.消息返回标记] = "1";
            dicReturnData[MessageType.用户提醒信息] = "专营店贴息取消汇总成功！";
            // The subsidy ID is echoed back under DLR_ACCRUAL_ID.
            dicReturnData["DLR_ACCRUAL_ID"] = dicParam["DLR_ACCRUAL_ID"];
            return dicReturnData;
        }

        /// <summary>
        /// 专营店背书取消汇总
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> EndorseGatherCancel(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Endorsement cancellation follows the subsidy pattern on T_FI_ENDORSEMENT, keyed by
            // BILL_ENDORSEMENT_ID.
            IDictionary<string, object> dicReturnData = new Dictionary<string, object>();
            int iDFiAccural = SqlQueryParser.Update(@"   UPDATE  T_FI_ENDORSEMENT A   /*专营店背书单*/
                                                       SET   
                                                       A.TOTAL_DATE=SYSDATE,  /*汇总日期*/
                                                       A.TOTAL_NO=@TOTAL_NO,  /*汇总单号*/            
                                                       A.MODIFIER=@USER_ID,  /*最后更新人员*/
                                                       A.LAST_UPDATED_DATE=SYSDATE,  /*最后更新时间*/            
                                                       A.UPDATE_CONTROL_ID=SYS_GUID()  /*并发控制字段*/
                                                       WHERE  IS_ENABLE='1'
                                                       AND A.SEND_FLAG ='0' 
                                                       AND A.BILL_ENDORSEMENT_ID=@BILL_ENDORSEMENT_ID
                                                       AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParam, tran,
              "TOTAL_NO", "USER_ID", "BILL_ENDORSEMENT_ID", "UPDATE_CONTROL_ID");
            // IS_ENABLE '1', SEND_FLAG '0' and a matching token are all required; any other
            // outcome than one row throws.
            if (iDFiAccural != 1)
            {
                throw new ConcurrencyException("取消汇总专营店背书失败");
            }
            // The state pair uses 背书 with 持有 as the target.
            dicParam["BILL_STATE"] = GetBillState("背书", "持有");
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"     SELECT A.BILL_ENDORSEMENT_ID ID,/*票据背书登记单ID*/
                                    A.BILL_INFO_ID,/*票据ID*/
                                    A.UPDATE_CONTROL_ID,/*并发控制字段*/
                                    A.TOTAL_NO /*汇总单号*/
                            FROM T_FI_ENDORSEMENT A WHERE 1=1 
                        ");
            // As with subsidies, the lookup filters by the caller's BILL_INFO_ID and
            // BILL_ENDORSEMENT_ID.
            sqlParser.Sql("BILL_INFO_ID", @"     AND A.BILL_INFO_ID=@BILL_INFO_ID", DbDataType.CHAR);
            sqlParser.Sql("BILL_ENDORSEMENT_ID", @"     AND A.BILL_ENDORSEMENT_ID=@BILL_ENDORSEMENT_ID", DbDataType.CHAR);
            // The lookup reads the endorsement row to find its bill.
            DataTable dt = sqlParser.Query(dicParam, tran);
            if (dt == null)
            {
                throw new DataAccessException("查询票据背书失败");
            }
            // The bill ID is replaced before UpdateBillStatus runs.
            dicParam["BILL_INFO_ID"] = dt.Rows[0]["BILL_INFO_ID"].ToString();
            //更新票据状态
            IDictionary<string, object> dicDataStatus = this.UpdateBillStatus(tran, dicParam);
            // A status flag other than "1" aborts with an exception.
            if (dicDataStatus[MessageType.消息返回标记].ToString().Trim() != "1")
            {
                throw new DataAccessException("同步票据状态失败");
            }
            dicReturnData[MessageType.消息返回标记] = "1";
            dicReturnData[MessageType.用户提醒信息] = "专营店背书取消汇总成功！";
            // The result is keyed BILL_ENDORSEMENT_ID.
            dicReturnData["BILL_ENDORSEMENT_ID"] = dicParam["BILL_ENDORSEMENT_ID"];
            return dicReturnData;
        }

        /// <summary>
        /// 历史票据
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData">BILL_INFO_ID:票据信息ID;BILL_STATE:票据状态</param>
        /// <returns></returns>
        private bool HistoryOfBill(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The method either returns true or throws, so callers never see false.
            bool blnHistoryOfBill = false;
            // The ledger row is deleted after archiving unless the caller opts out.
            bool blnIsDeleteBill = true;//票据删除，默认历史归档后删除票据
            // BILL_STATE must be present because the history row takes it in place of the ledger's
            // own state.
            if (!dicData.ContainsKey("BILL_STATE") || string.IsNullOrEmpty(dicData["BILL_STATE"]))
            {
                throw new DataAccessException("票据状态为空");
            }
            // Only presence counts: any non-empty ISNOT_DELETE_BILL, even "0", keeps the ledger
            // row; only a missing or empty value lets the delete run.
            if (dicData.ContainsKey("ISNOT_DELETE_BILL") && !string.IsNullOrEmpty(dicData["ISNOT_DELETE_BILL"]))
            {
                blnIsDeleteBill = false;
            }
            // BILL_INFO_ID selects both the row to copy and the row to delete.
            if (!dicData.ContainsKey("BILL_INFO_ID") || string.IsNullOrEmpty(dicData["BILL_INFO_ID"]))
            {
                throw new DataAccessException("票据ID为空");
            }
            // INSERT … SELECT copies the ledger row column for column, except that BILL_STATE
            // takes @BILL_STATE and ARCHIVE_DATE takes SYSDATE.
            int iDFiBillInfo = SqlQueryParser.Update(@"  INSERT INTO  T_FI_BILL_INFO_HIS	/*票据台账历史单*/
              (
              	BILL_INFO_ID,
              	BILL_NO,
              	IS_ELECTRO,
              	IS_OPENER,
              	SIGN_DATE,
              	BILL_OPEN_DATE,
              	BILL_DUE_DATE,
              	AMOUNT,
              	DLR_ID,
              	BILL_ENDORSER_NAME,
              	BILL_OPEN_NAME,
              	OPENER_LEVEL,
              	OPENER_CORP,
              	BILL_OPEN_ACCOUNT,
              	BILL_OPEN_BANK,
              	OPEN_ENSURE_DATE,
              	OPEN_ENSURE_ADDRESS,
              	OPEN_ENSURE_NAME,
              	ACCEPT_NAME,
              	ACCEPT_LEVEL,
              	ACCEPT_BANK_NO,
              	ACCEPT_ENSURE_ADDRESS,
              	ACCEPT_ENSURE_DATE,
              	ACCEPT_ACCOUNT,
              	ACCEPT_DATE,
              	ACCEPT_CORP,
              	ACCEPT_DUE_DATE,
              	ACCEPT_BANK,
              	ACCEPT_ENSURE_NAME,
              	BILL_HOLD_NAME,
              	BILL_TYPE,
              	OPENER_DUE_DATE,
              	RECEIVE_ACCOUNT,
              	BILL_FLAG,
              	SIGN_ACCOUNT,
              	BILL_HOLD_BANK,
              	RECEIVE_BANK,
              	BILL_STATE,
              	RECITE_FLAG,
              	CONTRACT_FLAG,
              	RECEIVE_NAME,
              	REFERENCE_NO,
              	HOLD_ACCOUNT,
              	BILL_HOLD_ACCOUNT,
              	CONTRACT_CODE,
              	INVOICE_NO,
              	DISCARD_REMARK,
              	ARCHIVE_DATE,
              	CREATOR,
              	CREATED_DATE,
              	MODIFIER,
              	LAST_UPDATED_DATE,
              	IS_ENABLE,
              	UPDATE_CONTROL_ID,
                PV_COMP_CODE,
                PRE_SAP_DLR_ID ,
                CERTIFICATE_NO,
                CERTIFICATE_YEAR,
                CERTIFICATE_DATE,
                PAYMENT_TERM,
                DLR_ACCOUNT_CODE,
                MODEL_NAME,
                ACCOUNT_TYPE,
                TOTAL_NO
                    )
                    SELECT 	 A.BILL_INFO_ID,	/*GUID*/
              	 A.BILL_NO,	/*源*/
              	 A.IS_ELECTRO,	/*区分电子票（1）据和纸票（0）*/
              	 A.IS_OPENER,	/*区分是否出票人（0）还是是背书人（1）*/
              	 A.SIGN_DATE,	/*签收日期*/
              	 A.BILL_OPEN_DATE,	/*开票日期*/
              	 A.BILL_DUE_DATE,	/*到期日*/
              	 A.AMOUNT,	/*金额*/
              	 A.DLR_ID,  /*专营店ID*/
                 A.BILL_ENDORSER_NAME,  /*被背书人*/
                 A.BILL_OPEN_NAME,  /*出票人*/
                 A.OPENER_LEVEL,  /*出票人评级等级*/
                 A.OPENER_CORP,  /*出票人评级主体*/
                 A.BILL_OPEN_ACCOUNT,  /*出票人账号*/
                 A.BILL_OPEN_BANK,  /*出票人银行名称*/
                 A.OPEN_ENSURE_DATE,  /*出票保证日期*/
                 A.OPEN_ENSURE_ADDRESS,  /*出票保证人地址*/
                 A.OPEN_ENSURE_NAME,  /*出票保证人名称*/
                 A.ACCEPT_NAME,  /*承兑人-承兑行名称*/
                 A.ACCEPT_LEVEL,  /*承兑人评级等级*/
                 A.ACCEPT_BANK_NO,  /*承兑行行号-承兑人开户行行号*/
                 A.ACCEPT_ENSURE_ADDRESS,  /*承兑保证人地址*/
                 A.ACCEPT_ENSURE_DATE,  /*承兑保证日期*/
                 A.ACCEPT_ACCOUNT,  /*承兑人账号*/
                 A.ACCEPT_DATE,  /*承兑日期*/
                 A.ACCEPT_CORP,  /*源*/
                 A.ACCEPT_DUE_DATE,  /*源*/
                 A.ACCEPT_BANK,  /*源*/
                 A.ACCEPT_ENSURE_NAME,  /*承兑保证人名称*/
                 A.BILL_HOLD_NAME,  /*当前持票人名称*/
                 A.BILL_TYPE,  /*票据种类*/
                 A.OPENER_DUE_DATE,  /*出票保证日期*/
                 A.RECEIVE_ACCOUNT,  /*收款人账号*/
                 A.BILL_FLAG,  /*付款票据通标志*/
                 A.SIGN_ACCOUNT,  /*待签收人账号*/
                 A.BILL_HOLD_BANK,  /*当前持票人银行*/
                 A.RECEIVE_BANK,  /*收款人银行名称*/
                 @BILL_STATE,  /*票据状态*/
                 A.RECITE_FLAG,  /*禁止背书标志*/
                 A.CONTRACT_FLAG,  /*合同使用标识*/
                 A.RECEIVE_NAME,  /*收款人名称*/
                 A.REFERENCE_NO,  /*收款人账号名称*/
                 A.HOLD_ACCOUNT,  /*源*/
                 A.BILL_HOLD_ACCOUNT,  /*当前持票人账号*/
                 A.CONTRACT_CODE,  /*交易合同号*/
                 A.INVOICE_NO,  /*发票号码*/
                 A.DISCARD_REMARK,  /*源*/
                SYSDATE,
                A.CREATOR,
                A.CREATED_DATE,
                A.MODIFIER,
                A.LAST_UPDATED_DATE,
                A.IS_ENABLE,
                A.UPDATE_CONTROL_ID,
                PV_COMP_CODE,
                PRE_SAP_DLR_ID ,
                CERTIFICATE_NO,
                CERTIFICATE_YEAR,
                CERTIFICATE_DATE,
                PAYMENT_TERM,
                DLR_ACCOUNT_CODE,
                MODEL_NAME,
                ACCOUNT_TYPE,
                TOTAL_NO
                      FROM T_FI_BILL_INFO A   /*票据台账信息单*/
                WHERE A.BILL_INFO_ID=@BILL_INFO_ID", dicData, tran,
              "BILL_STATE", "BILL_INFO_ID");
            // Zero rows means no ledger row has that BILL_INFO_ID, so nothing was archived.
            if (iDFiBillInfo != 1)
            {
                throw new ConcurrencyException("票据归档失败");
            }
            // The delete runs only after the history copy exists.
            if (blnIsDeleteBill)
            {
                // Deletion is keyed only by BILL_INFO_ID, without a control token.
                int iDFiBillInfo2 = SqlQueryParser.Update(@"   DELETE T_FI_BILL_INFO A   /*票据台账信息单*/
                       WHERE A.BILL_INFO_ID=@BILL_INFO_ID", dicData, tran,
                 "BILL_INFO_ID");
                // A count other than 1 aborts, so the history copy and the delete either both
                // apply or the method throws.
                if (iDFiBillInfo2 != 1)
                {
                    throw new ConcurrencyException("归档票据删除失败");
                }
            }
            //插入票据操作日志
            IDictionary<string, object> dicDataStatus = this.AddBillLog(tran, dicData);
            // The log call receives the same dictionary, including BILL_STATE, and a non-"1" flag
            // throws.
            if (dicDataStatus[MessageType.消息返回标记].ToString().Trim() != "1")
            {
                throw new DataAccessException("同步票据状态失败");
            }
            // Reached only when every step above succeeded.
            blnHistoryOfBill = true;
            return blnHistoryOfBill;
        }
    }
}
