/*
 * Changes dealer fund amounts in T_VE_DB_DLR_OTH_FUND inside a caller's transaction and writes a
 * fund log row for each change. Every public method follows the same path. It copies the incoming
 * dictionary with nulls turned into empty strings, rejects missing required keys, and calls
 * DPubFunFinance.LockDlr to obtain the row's current control ID. It then runs one UPDATE keyed by
 * dealer, cash type, brand code and that control ID, requires exactly one affected row, and fills
 * log fields in the copy before passing it to DFundLog.AddFundLog. The methods differ in the
 * columns TRAN_AMOUNT is added to, in whether IsDlr is checked first, and in the log labels; the
 * caller's dictionary is left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common.Finance
{
    public class DFundHandleV_New
    {
        //累加专营店资金账户金额
        public bool AddDlrAmount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool tag = true;
            string resultInfo = string.Empty;
            int effectRow = 0;
            DPubFunFinance CSBDPubFunFinance = new DPubFunFinance();

            //重新构造
            IDictionary<string, string> dicParam = new Dictionary<string, string>(dicData.Count);
            // Copying lets the control ID and log fields be added without touching the caller's
            // dictionary. Null values become empty strings, so the IsNullOrEmpty checks below
            // treat them as missing.
            foreach (KeyValuePair<string, string> kvPair in dicData)
            {
                dicParam[kvPair.Key] = kvPair.Value == null ? string.Empty : kvPair.Value.ToString();
            }

            //检查参数
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID为空");
            }
            if (!dicParam.ContainsKey("CASH_TYPE") || string.IsNullOrEmpty(dicParam["CASH_TYPE"]))
            {
                throw new DataAccessException("资金类型为空");
            }
            // For CASH_TYPE "4" the account code is replaced by a single full-width space, which
            // passes the non-empty check below and is what the UPDATE compares CAR_BRAND_CODE
            // with; any account code the caller sent is discarded.
            if (dicParam["CASH_TYPE"] == "4")
            {
                dicParam["DLR_ACCOUNT_CODE"] = "　";
            }
            if (!dicParam.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicParam["DLR_ACCOUNT_CODE"]))
            {
                throw new DataAccessException("账户编码为空");
            }
            if (!dicParam.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(dicParam["TRAN_AMOUNT"]))
            {
                throw new DataAccessException("金额为空");
            }

            //锁定专营店
            string dealerUpdateControlID = CSBDPubFunFinance.LockDlr(tran, dicParam);
            // LockDlr's result is the dealer's current control ID; an empty string is taken as a
            // failed lock and stops the change before any row is written.
            if (dealerUpdateControlID == string.Empty)
            {
                throw new DataAccessException("资金表锁定失败，请稍后再试");
            }
            //设置专营店并发控制ID
            if (dicParam.ContainsKey("DLR_UPDATE_CONTROL_ID"))
            {
                dicParam.Remove("DLR_UPDATE_CONTROL_ID");
            }
            // The UPDATE's WHERE clause compares against this value, so it must be the one LockDlr
            // just returned rather than anything the caller passed in.
            dicParam["DLR_UPDATE_CONTROL_ID"] = dealerUpdateControlID;
            // A new GUID is stored under StaticConstant.UNIQUE_FLAG in the copy that later goes to
            // AddFundLog.
            dicParam[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();

            //参数
            IDictionary<string, string> dicUpdateToDLR = new Dictionary<string, string>();
            // Names the dictionary keys supplied with the SQL; each matches one @ placeholder in
            // the statement.
            string[] arrPara = { "TRAN_AMOUNT", "USER_ID", "DLR_ID", "CASH_TYPE",
                "DLR_ACCOUNT_CODE", "DLR_UPDATE_CONTROL_ID"
                                };
            // REMAIN_AMOUNT and INPUT_TOTA both grow by TRAN_AMOUNT, with NVL reading nulls as 0:
            // 800 and 5000 plus 200 become 1000 and 5200. The row also gets a new SYS_GUID()
            // control ID, so the value read by LockDlr no longer matches afterwards.
            StringBuilder sbCheckSql = new StringBuilder();
            //修改专营店资金账户
            //更新专营店账户
            sbCheckSql.Append(@"UPDATE T_VE_DB_DLR_OTH_FUND SET REMAIN_AMOUNT=NVL(REMAIN_AMOUNT,0) + @TRAN_AMOUNT,
                INPUT_TOTA=NVL(INPUT_TOTA,0) +  @TRAN_AMOUNT,
                UPDATE_CONTROL_ID=SYS_GUID(),
                MODIFIER=@USER_ID,
                LAST_UPDATED_DATE=SYSDATE 
                WHERE DLR_ID=@DLR_ID
                AND CASH_TYPE=@CASH_TYPE
                AND CAR_BRAND_CODE=@DLR_ACCOUNT_CODE
                AND UPDATE_CONTROL_ID=@DLR_UPDATE_CONTROL_ID");
            effectRow = SqlQueryParser.Update(sbCheckSql.ToString(), dicParam, tran, arrPara);
            // Anything but exactly one row raises ConcurrencyException before any log is written.
            // This covers zero rows, when the control ID changed or no row has this dealer, cash
            // type and brand, and it covers several rows.
            if (effectRow != 1)
            {
                throw new ConcurrencyException("累加专营店资金产生失败");
            }

            //日志信息
            dicParam["RELATE_TYPE"] = "TMP";
            dicParam["LINK_ORDER_ID"] = "0";
            dicParam["PURCASH_TYPE_ID"] = dicParam["CASH_TYPE"];
            dicParam["BUSINESS_TYPE"] = "TMP_IN";
            dicParam["REMARK"] = "累加资金，强制日志";
            dicParam["MODEL_NAME"] = "VE";
            DFundLog fundLog = new DFundLog();
            //添加专营店资金流水账
            fundLog.AddFundLog(tran, dicParam);

            // Every path that reaches here returns true; failures are reported only by exceptions.
            tag = true;
            return tag;
        }
        //累加专营店资金账户金额  END

        //累加专营店资金账户信用额度
        public bool AddDlrCreditLimitAmount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool tag = true;
            string resultInfo = string.Empty;
            int effectRow = 0;

            //重新构造
            IDictionary<string, string> dicParam = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> kvPair in dicData)
            {
                dicParam[kvPair.Key] = kvPair.Value == null ? string.Empty : kvPair.Value.ToString();
            }

            //检查参数
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID为空");
            }
            if (!dicParam.ContainsKey("CASH_TYPE") || string.IsNullOrEmpty(dicParam["CASH_TYPE"]))
            {
                throw new DataAccessException("资金类型为空");
            }
            if (dicParam["CASH_TYPE"] == "4")
            {
                dicParam["DLR_ACCOUNT_CODE"] = "　";
            }
            if (!dicParam.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicParam["DLR_ACCOUNT_CODE"]))
            {
                throw new DataAccessException("账户编码为空");
            }
            if (!dicParam.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(dicParam["TRAN_AMOUNT"]))
            {
                throw new DataAccessException("金额为空");
            }

            //检查专营店
            DPubFunFinance CSBDPubFunFinance = new DPubFunFinance();
            // Unlike AddDlrAmount, this method checks the dealer through IsDlr before locking, and
            // it does not set UNIQUE_FLAG.
            if (!CSBDPubFunFinance.IsDlr(tran, dicParam))
            {
                throw new DataAccessException("专营店非法");
            }

            //锁定专营店
            string dealerUpdateControlID = CSBDPubFunFinance.LockDlr(tran, dicParam);
            // As in AddDlrAmount, an empty control ID from LockDlr means the lock failed.
            if (dealerUpdateControlID == string.Empty)
            {
                throw new DataAccessException("资金表锁定失败，请稍后再试");
            }

            //检查专营店并发控制ID是否为空
            dicParam["DLR_UPDATE_CONTROL_ID"] = dealerUpdateControlID;
            // The key was just assigned, so this test can only fire when LockDlr returned null,
            // since an empty string was already rejected above.
            if (!dicParam.ContainsKey("DLR_UPDATE_CONTROL_ID")
                || string.IsNullOrEmpty(dicParam["DLR_UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("账户资金并发控制为空");
            }

            //参数
            IDictionary<string, string> dicUpdateToDLR = new Dictionary<string, string>();
            string[] arrPara = { "TRAN_AMOUNT", "USER_ID", "DLR_ID", "CASH_TYPE",
                "DLR_ACCOUNT_CODE", "DLR_UPDATE_CONTROL_ID"
                                };
            // Only CREDIT_QUOTA changes: a null quota with TRAN_AMOUNT 300 becomes 300, and a
            // negative TRAN_AMOUNT lowers it by the same path.
            StringBuilder sbCheckSql = new StringBuilder();
            //修改专营店资金账户
            //更新专营店账户
            sbCheckSql.Append(@"UPDATE T_VE_DB_DLR_OTH_FUND SET CREDIT_QUOTA=NVL(CREDIT_QUOTA,0) + @TRAN_AMOUNT,
               UPDATE_CONTROL_ID=SYS_GUID(),
                MODIFIER=@USER_ID,
                LAST_UPDATED_DATE=SYSDATE 
                WHERE DLR_ID=@DLR_ID
                AND CASH_TYPE=@CASH_TYPE
                AND CAR_BRAND_CODE=@DLR_ACCOUNT_CODE
                AND UPDATE_CONTROL_ID=@DLR_UPDATE_CONTROL_ID");
            effectRow = SqlQueryParser.Update(sbCheckSql.ToString(), dicParam, tran, arrPara);
            // Same one-row rule as AddDlrAmount.
            if (effectRow != 1)
            {
                throw new ConcurrencyException("累加专营店现金信用额失败");
            }

            //日志信息
            dicParam["RELATE_TYPE"] = "TMP";
            dicParam["LINK_ORDER_ID"] = "0";
            dicParam["PURCASH_TYPE_ID"] = dicParam["CASH_TYPE"];
            // Log labels differ from AddDlrAmount only in BUSINESS_TYPE and REMARK; RELATE_TYPE
            // stays 'TMP'.
            dicParam["BUSINESS_TYPE"] = "TMP_ADD_CreditLimit";
            dicParam["REMARK"] = "累加信用额度，强制日志";
            dicParam["MODEL_NAME"] = "VE";
            DFundLog CSBDFundLog = new DFundLog();
            //添加专营店资金流水账
            CSBDFundLog.AddFundLog(tran, dicParam);

            tag = true;
            // Returns true whenever the update succeeded; AddFundLog's result does not change it.
            return tag;
        }
        //累加专营店资金账户信用额度  END


        //冻结资金
        public bool FreezeDlrAmount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool tag = true;
            string resultInfo = string.Empty;
            int effectRow = 0;
            DPubFunFinance CSBDPubFunFinance = new DPubFunFinance();

            //重构 字典
            IDictionary<string, string> dicParam = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> kvPair in dicData)
            {
                dicParam[kvPair.Key] = kvPair.Value == null ? string.Empty : kvPair.Value.ToString();
            }

            //检查参数
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID为空");
            }
            if (!dicParam.ContainsKey("CASH_TYPE") || string.IsNullOrEmpty(dicParam["CASH_TYPE"]))
            {
                throw new DataAccessException("资金类型为空");
            }
            if (dicParam["CASH_TYPE"] == "4")
            {
                dicParam["DLR_ACCOUNT_CODE"] = "　";
            }
            if (!dicParam.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicParam["DLR_ACCOUNT_CODE"]))
            {
                throw new DataAccessException("账户编码为空");
            }
            if (!dicParam.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(dicParam["TRAN_AMOUNT"]))
            {
                throw new DataAccessException("金额为空");
            }

            //锁定专营店
            string dealerUpdateControlID = CSBDPubFunFinance.LockDlr(tran, dicParam);
            if (dealerUpdateControlID == string.Empty)
            {
                throw new DataAccessException("资金表锁定失败，请稍后再试");
            }

            //设置专营店并发控制ID
            if (dicParam.ContainsKey("DLR_UPDATE_CONTROL_ID"))
            {
                dicParam.Remove("DLR_UPDATE_CONTROL_ID");
            }
            // Replaces any caller-supplied control ID with the locked one, as in AddDlrAmount.
            dicParam["DLR_UPDATE_CONTROL_ID"] = dealerUpdateControlID;

            // Only this method and AddDlrAmount store a UNIQUE_FLAG GUID before logging.
            dicParam[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();


            //参数
            IDictionary<string, string> dicUpdateToDLR = new Dictionary<string, string>();
            string[] arrPara = { "TRAN_AMOUNT", "USER_ID", "DLR_ID", "CASH_TYPE", 
                "DLR_ACCOUNT_CODE", "DLR_UPDATE_CONTROL_ID" 
                                };
            // Only CREDIT_LIMIT changes: a stored 1000 plus TRAN_AMOUNT 250 gives 1250, with a
            // null read as 0, and no other amount column is touched.
            StringBuilder sbCheckSql = new StringBuilder();
            //修改专营店资金账户
            //更新专营店账户
            sbCheckSql.Append(@"UPDATE T_VE_DB_DLR_OTH_FUND 
                  SET CREDIT_LIMIT=NVL(CREDIT_LIMIT,0) + @TRAN_AMOUNT,
                UPDATE_CONTROL_ID=SYS_GUID(),
                MODIFIER=@USER_ID,
                LAST_UPDATED_DATE=SYSDATE 
                WHERE DLR_ID=@DLR_ID
                AND CASH_TYPE=@CASH_TYPE
                AND CAR_BRAND_CODE=@DLR_ACCOUNT_CODE
                AND UPDATE_CONTROL_ID=@DLR_UPDATE_CONTROL_ID");
            effectRow = SqlQueryParser.Update(sbCheckSql.ToString(), dicParam, tran, arrPara);
            // Zero or several affected rows raise ConcurrencyException, as in the other methods.
            if (effectRow != 1)
            {
                throw new ConcurrencyException("冻结专营店资金产生失败");
            }

            //日志信息
            dicParam["RELATE_TYPE"] = "TMP_FREEZE";
            dicParam["LINK_ORDER_ID"] = "0";
            dicParam["PURCASH_TYPE_ID"] = dicParam["CASH_TYPE"];
            dicParam["BUSINESS_TYPE"] = "TMP_FREEZE";
            dicParam["REMARK"] = "冻结资金，强制日志";
            dicParam["MODEL_NAME"] = "VE";
            DFundLog fundLog = new DFundLog();
            //添加专营店资金流水账
            fundLog.AddFundLog(tran, dicParam);

            tag = true;
            return tag;
        }

        /// <summary>
        /// 出货扣减冻结资金
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public bool Deduct_FreezeDlrAmount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool tag = true;
            string resultInfo = string.Empty;
            int effectRow = 0;

            //重构 字典
            IDictionary<string, string> dicParam = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> kvPair in dicData)
            {
                dicParam[kvPair.Key] = kvPair.Value == null ? string.Empty : kvPair.Value.ToString();
            }

            //检查参数
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID为空");
            }
            // Validation order differs here: DLR_ACCOUNT_CODE is checked before CASH_TYPE and
            // there is no CASH_TYPE "4" substitution, so every caller must send a non-empty
            // account code.
            if (!dicParam.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicParam["DLR_ACCOUNT_CODE"]))
            {
                throw new DataAccessException("账户编码为空");
            }
            if (!dicParam.ContainsKey("CASH_TYPE") || string.IsNullOrEmpty(dicParam["CASH_TYPE"]))
            {
                throw new DataAccessException("资金类型为空");
            }
            if (!dicParam.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(dicParam["TRAN_AMOUNT"]))
            {
                throw new DataAccessException("金额为空");
            }

            //检查专营店
            DPubFunFinance CSBDPubFunFinance = new DPubFunFinance();
            // Checks the dealer through IsDlr before locking, as AddDlrCreditLimitAmount does.
            if (!CSBDPubFunFinance.IsDlr(tran, dicParam))
            {
                throw new DataAccessException("专营店非法");
            }

            //锁定专营店
            string dealerUpdateControlID = CSBDPubFunFinance.LockDlr(tran, dicParam);
            if (dealerUpdateControlID == string.Empty)
            {
                throw new DataAccessException("资金表锁定失败，请稍后再试");
            }

            //检查专营店并发控制ID是否为空
            dicParam["DLR_UPDATE_CONTROL_ID"] = dealerUpdateControlID;
            // Can only fire when LockDlr returned null, since the key was just set and an empty
            // string was rejected above.
            if (!dicParam.ContainsKey("DLR_UPDATE_CONTROL_ID")
                || string.IsNullOrEmpty(dicParam["DLR_UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("账户资金并发控制为空");
            }

            //参数
            IDictionary<string, string> dicUpdateToDLR = new Dictionary<string, string>();
            string[] arrPara = { "TRAN_AMOUNT", "USER_ID", "DLR_ID", "CASH_TYPE",
                "DLR_ACCOUNT_CODE", "DLR_UPDATE_CONTROL_ID"
                                };
            // One TRAN_AMOUNT moves three columns: FREEZE_BAIL and INPUT_TOTA rise and USED_AMOUNT
            // falls. With FREEZE_BAIL 0, USED_AMOUNT 300, INPUT_TOTA 1000 and TRAN_AMOUNT 100, the
            // row ends at 100, 200 and 1100.
            StringBuilder sbCheckSql = new StringBuilder();
            //修改专营店资金账户
            //更新专营店账户
            sbCheckSql.Append(@"UPDATE T_VE_DB_DLR_OTH_FUND
                       SET FREEZE_BAIL=NVL(FREEZE_BAIL,0) + @TRAN_AMOUNT,  
                           USED_AMOUNT=NVL(USED_AMOUNT,0) - @TRAN_AMOUNT,
                           UPDATE_CONTROL_ID=SYS_GUID(),
                INPUT_TOTA=NVL(INPUT_TOTA,0) +  @TRAN_AMOUNT,
                MODIFIER=@USER_ID,
                LAST_UPDATED_DATE=SYSDATE 
                WHERE DLR_ID=@DLR_ID
                AND CASH_TYPE=@CASH_TYPE
                AND CAR_BRAND_CODE=@DLR_ACCOUNT_CODE
                AND UPDATE_CONTROL_ID=@DLR_UPDATE_CONTROL_ID");
            effectRow = SqlQueryParser.Update(sbCheckSql.ToString(), dicParam, tran, arrPara);
            // Same one-row rule; the exception message matches AddDlrCreditLimitAmount's.
            if (effectRow != 1)
            {
                throw new ConcurrencyException("累加专营店现金信用额失败");
            }

            //日志信息
            dicParam["RELATE_TYPE"] = "TMP_OUT";
            dicParam["LINK_ORDER_ID"] = "0";
            dicParam["PURCASH_TYPE_ID"] = dicParam["CASH_TYPE"];
            dicParam["BUSINESS_TYPE"] = "TMP_ADD_CreditLimit";
            dicParam["REMARK"] = "免息信用额度出货确认，强制日志";
            dicParam["MODEL_NAME"] = "VE";
            DFundLog CSBDFundLog = new DFundLog();
            //添加专营店资金流水账
            CSBDFundLog.AddFundLog(tran, dicParam);

            // Returns true whenever the update succeeded; AddFundLog's result does not change it.
            tag = true;
            return tag;
        }
    }
}
