/*
 * Adjusts a dealer's cash balance and several credit limits inside a transaction supplied by the
 * caller, and writes a fund-log entry for each change. Each public method copies the input into a
 * local dictionary with nulls turned into empty strings, checks the required keys, and confirms
 * the dealer with DPubFunFinance.IsDlr. It then runs one update that must touch exactly one row,
 * adds fixed log fields to the same dictionary and passes it to DFundLog.AddFundLog. AddDlrAmount
 * and AddDlrCreditLimitAmount get the concurrency id from LockDlr; the other four need the caller
 * to pass DLR_UPDATE_CONTROL_ID. Failures are thrown as DataAccessException or
 * ConcurrencyException, and a normal return is always true.
 */
using System;
using System.Collections.Generic;
using System.Text;
using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Common.Finance
{
    /// <summary>
    /// 资金处理 新增和修改
    /// </summary>
    public class DFundHandle_Vnn
    {
        /// <summary>
        /// Prefix for the named update statements given to DBHelper.UpdateDataInfo; each method
        /// appends a statement name, so strPath + "更新专营店现金信用额" becomes
        /// "CYVATRA/系统公共/资金处理MDSV/更新专营店现金信用额". AddDlrAmount does not use it and runs inline SQL
        /// instead.
        /// </summary>
        string strPath = "CYVATRA/系统公共/资金处理MDSV/";

        #region 累加专营店现金账户
        /// <summary>
        /// 累加专营店现金账户
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicData">数据参数集</param>
        /// <returns>是否成功</returns>
        public bool AddDlrAmount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool isUpdate = true;
            string temp = string.Empty;
            int iRowsAffected = 0;
            DPubFunFinance DPubEr = new DPubFunFinance();
            // Works on a copy so that the keys added below (the control id, UNIQUE_FLAG and the
            // log fields) never change the caller's dictionary.
            IDictionary<string, string> dicTemp = new Dictionary<string, string>(dicData.Count);
            foreach (var item in dicData)
            {
                // Null values become empty strings, so the IsNullOrEmpty checks below treat a null
                // value the same as a missing key.
                dicTemp[item.Key] = item.Value == null ? string.Empty : item.Value.ToString();
            }

            // The checks run in order and the first missing or empty key throws; nothing has
            // touched the database at this point.
            if (!dicTemp.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicTemp["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            if (!dicTemp.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicTemp["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID为空");
            }

            if (!dicTemp.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicTemp["DLR_ACCOUNT_CODE"]))
            {
                throw new DataAccessException("账户编码为空");
            }

            if (!dicTemp.ContainsKey("CASH_TYPE") || string.IsNullOrEmpty(dicTemp["CASH_TYPE"]))
            {
                throw new DataAccessException("资金类型为空");
            }

            if (!dicTemp.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(dicTemp["TRAN_AMOUNT"]))
            {
                throw new DataAccessException("金额为空");
            }
            // Here LockDlr runs before IsDlr, and its return value is the control id that the
            // update must match; an empty result means the lock was not obtained and the method
            // stops.
            string id = DPubEr.LockDlr(tran, dicTemp);
            if (id == string.Empty)
            {
                throw new DataAccessException("资金表锁定失败，请稍后再试");
            }

            //增加专营店更新控制:专营店控制ID
            if (dicTemp.ContainsKey("DLR_UPDATE_CONTROL_ID"))
            {
                dicTemp.Remove("DLR_UPDATE_CONTROL_ID");
            }
            // Any control id the caller passed is replaced by the one from LockDlr, so the
            // UPDATE's WHERE clause matches the row as it stood when locked.
            dicTemp["DLR_UPDATE_CONTROL_ID"] = id;
            //判断专营店是否存在
            if (!DPubEr.IsDlr(tran, dicTemp))
            {
                throw new DataAccessException("专营店非法");
            }
            // Each call gets a fresh GUID under UNIQUE_FLAG, which is also passed on its own as
            // the third argument of UpdateDataByVairableWithTrans.
            dicTemp[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            //2更新专营店现金账户
            StringBuilder sbUpdate = new StringBuilder();
            // TRAN_AMOUNT is added to both REMAIN_AMOUNT and INPUT_TOTA, with NVL treating a null
            // column as 0. For example, REMAIN_AMOUNT null, INPUT_TOTA 500 and an amount of 200
            // give 200 and 700. UPDATE_CONTROL_ID is replaced by SYS_GUID(), so a second update
            // that carries the old id matches no row.
            sbUpdate.Append(@"
                UPDATE T_VE_DB_DLR_SALEINFO SET REMAIN_AMOUNT=NVL(REMAIN_AMOUNT,0) + @TRAN_AMOUNT,
                INPUT_TOTA=NVL(INPUT_TOTA,0) +  @TRAN_AMOUNT,
                UPDATE_CONTROL_ID=SYS_GUID(),
                MODIFIER=@USER_ID,
                LAST_UPDATED_DATE=SYSDATE 
                WHERE DLR_ID=@DLR_ID
                AND UPDATE_CONTROL_ID=@DLR_UPDATE_CONTROL_ID");
            iRowsAffected = DBVairable.UpdateDataByVairableWithTrans(sbUpdate.ToString(), dicTemp, dicTemp[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            // Anything other than one row throws. Zero rows means no row has this DLR_ID with the
            // locked control id, for example because the id changed after the lock.
            if (iRowsAffected != 1)
            {
                throw new ConcurrencyException("累加专营店现金产生失败");
            }


            //3.生成资金流水
            dicTemp["RELATE_TYPE"] = "TMP";
            // These fixed values overwrite any caller keys with the same names; the log also
            // receives everything else in dicTemp, such as DLR_ID, USER_ID and TRAN_AMOUNT.
            dicTemp["LINK_ORDER_ID"] = "0";
            // PURCASH_TYPE_ID is "1" in both cash-account methods, "3" in the DFDLC methods and
            // "8" in the free-interest methods.
            dicTemp["PURCASH_TYPE_ID"] = "1";
            dicTemp["BUSINESS_TYPE"] = "TMP_IN";
            dicTemp["REMARK"] = "累加现金，强制日志";
            dicTemp["MODEL_NAME"] = "E3SV";
            DFundLog fundLogDao = new DFundLog();
            // The log insert uses the same tran as the balance update, so both are committed or
            // rolled back together when the caller ends the transaction.
            fundLogDao.AddFundLog(tran, dicTemp);
            isUpdate = true;

            return isUpdate;
        }
        #endregion

        /// <summary>
        /// 更新专营店现金账户
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicData">数据参数集</param>
        /// <returns>是否成功</returns>
        public bool UpdateDlrCreditLimitAmount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool isUpdate = true;
            string temp = string.Empty;
            int iRowsAffected = 0;
            IDictionary<string, string> dicTemp = new Dictionary<string, string>(dicData.Count);
            foreach (var item in dicData)
            {
                dicTemp[item.Key] = item.Value == null ? string.Empty : item.Value.ToString();
            }

            if (!dicTemp.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicTemp["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            if (!dicTemp.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicTemp["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID为空");
            }


            if (!dicTemp.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(dicTemp["TRAN_AMOUNT"]))
            {
                throw new DataAccessException("金额为空");
            }

            // This method does not call LockDlr; the caller must already hold the account's
            // current control id and pass it in.
            if (!dicTemp.ContainsKey("DLR_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicTemp["DLR_UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("账户资金并发控制为空");
            }
            DPubFunFinance DPubEr = new DPubFunFinance();

            //判断专营店是否存在
            if (!DPubEr.IsDlr(tran, dicTemp))
            {
                throw new DataAccessException("专营店非法");
            }

            //1更新专营店现金账户
            iRowsAffected = DBHelper.UpdateDataInfo(dicTemp, strPath + "更新专营店现金信用额", tran);
            if (iRowsAffected != 1)
            {
                throw new ConcurrencyException("更新专营店现金信用额失败");
            }


            //2.生成资金流水
            dicTemp["RELATE_TYPE"] = "TMP";
            dicTemp["LINK_ORDER_ID"] = "0";
            dicTemp["PURCASH_TYPE_ID"] = "1";
            // BUSINESS_TYPE and REMARK are the only log values that differ between this method and
            // AddDlrCreditLimitAmount.
            dicTemp["BUSINESS_TYPE"] = "TMP_UPDATE_CreditLimit";
            dicTemp["REMARK"] = "更新现金信用额度，强制日志";
            dicTemp["MODEL_NAME"] = "E3SV";
            DFundLog fundLogDao = new DFundLog();
            fundLogDao.AddFundLog(tran, dicTemp);
            isUpdate = true;

            return isUpdate;
        }

        #region 累加专营店现金账户信用额度
        /// <summary>
        /// 累加专营店现金账户信用额度
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicData">数据参数集</param>
        /// <returns>是否成功</returns>
        public bool AddDlrCreditLimitAmount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool isUpdate = true;
            string temp = string.Empty;
            int iRowsAffected = 0;
            IDictionary<string, string> dicTemp = new Dictionary<string, string>(dicData.Count);
            foreach (var item in dicData)
            {
                dicTemp[item.Key] = item.Value == null ? string.Empty : item.Value.ToString();
            }

            if (!dicTemp.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicTemp["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            if (!dicTemp.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicTemp["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID为空");
            }


            // This method requires CAR_BRAND_CODE in place of the DLR_ACCOUNT_CODE that
            // AddDlrAmount requires.
            if (!dicTemp.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicTemp["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("账户编码为空");
            }

            if (!dicTemp.ContainsKey("CASH_TYPE") || string.IsNullOrEmpty(dicTemp["CASH_TYPE"]))
            {
                throw new DataAccessException("资金类型为空");
            }

            if (!dicTemp.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(dicTemp["TRAN_AMOUNT"]))
            {
                throw new DataAccessException("金额为空");
            }

            //判断专营店是否存在
            DPubFunFinance DPubEr = new DPubFunFinance();
            // Unlike AddDlrAmount, this method confirms the dealer before taking the lock.
            if (!DPubEr.IsDlr(tran, dicTemp))
            {
                throw new DataAccessException("专营店非法");
            }
            string id = DPubEr.LockDlr(tran, dicTemp);
            if (id == string.Empty)
            {
                throw new DataAccessException("资金表锁定失败，请稍后再试");
            }
            // Any DLR_UPDATE_CONTROL_ID the caller supplied is overwritten with the id returned by
            // the lock, so the caller cannot choose the version being matched.
            dicTemp["DLR_UPDATE_CONTROL_ID"] = id;
            if (!dicTemp.ContainsKey("DLR_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicTemp["DLR_UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("账户资金并发控制为空");
            }




            //1更新专营店现金信用额度
            iRowsAffected = DBHelper.UpdateDataInfo(dicTemp, strPath + "累加专营店现金信用额", tran);
            if (iRowsAffected != 1)
            {
                throw new ConcurrencyException("累加专营店现金信用额失败");
            }

            //3.生成资金流水
            dicTemp["RELATE_TYPE"] = "TMP";
            dicTemp["LINK_ORDER_ID"] = "0";
            dicTemp["PURCASH_TYPE_ID"] = "1";
            dicTemp["BUSINESS_TYPE"] = "TMP_ADD_CreditLimit";
            dicTemp["REMARK"] = "累加现金信用额度，强制日志";
            dicTemp["MODEL_NAME"] = "E3SV";
            DFundLog fundLogDao = new DFundLog();
            fundLogDao.AddFundLog(tran, dicTemp);
            isUpdate = true;

            return isUpdate;
        }
        #endregion

        /// <summary>
        /// 更新专营店DFDLC账户 保证金信用额
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicData">数据参数集</param>
        /// <returns>是否成功</returns>
        public bool UpdateDlrDFDLCCreditLimit(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool isUpdate = true;
            string temp = string.Empty;
            int iRowsAffected = 0;
            IDictionary<string, string> dicTemp = new Dictionary<string, string>(dicData.Count);
            foreach (var item in dicData)
            {
                dicTemp[item.Key] = item.Value == null ? string.Empty : item.Value.ToString();
            }

            if (!dicTemp.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicTemp["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            if (!dicTemp.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicTemp["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID为空");
            }


            if (!dicTemp.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(dicTemp["TRAN_AMOUNT"]))
            {
                throw new DataAccessException("金额为空");
            }

            // Like UpdateDlrCreditLimitAmount, this method takes the concurrency id from the
            // caller and does not lock through LockDlr.
            if (!dicTemp.ContainsKey("DLR_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicTemp["DLR_UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("账户资金并发控制为空");
            }
            DPubFunFinance DPubEr = new DPubFunFinance();

            //判断专营店是否存在
            if (!DPubEr.IsDlr(tran, dicTemp))
            {
                throw new DataAccessException("专营店非法");
            }

            //1更新专营店DFDLC账户 保证金信用额
            iRowsAffected = DBHelper.UpdateDataInfo(dicTemp, strPath + "更新专营店DFDLC信用额", tran);
            if (iRowsAffected != 1)
            {
                throw new ConcurrencyException("更新专营店DFDLC信用额失败");
            }


            //2.生成资金流水
            dicTemp["RELATE_TYPE"] = "TMP";
            dicTemp["LINK_ORDER_ID"] = "0";
            dicTemp["PURCASH_TYPE_ID"] = "3";
            // The log is tagged TMP_UPDATE_DFDLCCreditLimit so it can be told apart from the
            // accumulate variant, which uses TMP_ADD_DFDLCCreditLimit.
            dicTemp["BUSINESS_TYPE"] = "TMP_UPDATE_DFDLCCreditLimit";
            dicTemp["REMARK"] = "更新远航信用证额度，强制日志";
            dicTemp["MODEL_NAME"] = "E3SV";
            DFundLog fundLogDao = new DFundLog();
            fundLogDao.AddFundLog(tran, dicTemp);
            isUpdate = true;

            return isUpdate;
        }

        #region 累加专营店DFDLC账户 保证金信用额度
        /// <summary>
        /// 累加专营店DFDLC账户 保证金信用额度
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicData">数据参数集</param>
        /// <returns>是否成功</returns>
        public bool AddDlrDFDLCCreditLimit(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool isUpdate = true;
            string temp = string.Empty;
            int iRowsAffected = 0;
            IDictionary<string, string> dicTemp = new Dictionary<string, string>(dicData.Count);
            foreach (var item in dicData)
            {
                dicTemp[item.Key] = item.Value == null ? string.Empty : item.Value.ToString();
            }

            if (!dicTemp.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicTemp["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            if (!dicTemp.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicTemp["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID为空");
            }



            if (!dicTemp.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(dicTemp["TRAN_AMOUNT"]))
            {
                throw new DataAccessException("金额为空");
            }

            // The accumulate variant also requires the caller's control id; among the accumulate
            // methods, only AddDlrCreditLimitAmount fetches its own.
            if (!dicTemp.ContainsKey("DLR_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicTemp["DLR_UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("账户资金并发控制为空");
            }

            //判断专营店是否存在
            DPubFunFinance DPubEr = new DPubFunFinance();
            if (!DPubEr.IsDlr(tran, dicTemp))
            {
                throw new DataAccessException("专营店非法");
            }



            //1更新专营店DFDLC信用额度
            iRowsAffected = DBHelper.UpdateDataInfo(dicTemp, strPath + "累加专营店DFDLC信用额", tran);
            if (iRowsAffected != 1)
            {
                throw new ConcurrencyException("累加专营店DFDLC信用额失败");
            }

            //3.生成资金流水
            dicTemp["RELATE_TYPE"] = "TMP";
            dicTemp["LINK_ORDER_ID"] = "0";
            dicTemp["PURCASH_TYPE_ID"] = "3";
            dicTemp["BUSINESS_TYPE"] = "TMP_ADD_DFDLCCreditLimit";
            dicTemp["REMARK"] = "累加远航信用证额度，强制日志";
            dicTemp["MODEL_NAME"] = "E3SV";
            DFundLog fundLogDao = new DFundLog();
            fundLogDao.AddFundLog(tran, dicTemp);
            isUpdate = true;

            return isUpdate;
        }
        #endregion

        /// <summary>
        /// 更新专营店免息账户 保证金信用额
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicData">数据参数集</param>
        /// <returns>是否成功</returns>
        public bool UpdateDlrFreeAmountCreditLimit(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool isUpdate = true;
            string temp = string.Empty;
            int iRowsAffected = 0;
            IDictionary<string, string> dicTemp = new Dictionary<string, string>(dicData.Count);
            foreach (var item in dicData)
            {
                dicTemp[item.Key] = item.Value == null ? string.Empty : item.Value.ToString();
            }

            if (!dicTemp.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicTemp["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            if (!dicTemp.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicTemp["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID为空");
            }


            if (!dicTemp.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(dicTemp["TRAN_AMOUNT"]))
            {
                throw new DataAccessException("金额为空");
            }

            // Validation is the same as in the other update methods: operator, dealer, amount and
            // control id must all be non-empty.
            if (!dicTemp.ContainsKey("DLR_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicTemp["DLR_UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("账户资金并发控制为空");
            }
            DPubFunFinance DPubEr = new DPubFunFinance();

            //判断专营店是否存在
            if (!DPubEr.IsDlr(tran, dicTemp))
            {
                throw new DataAccessException("专营店非法");
            }

            //1更新专营店免息账户专营店
            iRowsAffected = DBHelper.UpdateDataInfo(dicTemp, strPath + "更新专营店免息信用额", tran);
            if (iRowsAffected != 1)
            {
                throw new ConcurrencyException("更新专营店免息信用额失败");
            }

            //2.生成资金流水
            dicTemp["RELATE_TYPE"] = "TMP";
            dicTemp["LINK_ORDER_ID"] = "0";
            // Both free-interest methods log with PURCASH_TYPE_ID "8".
            dicTemp["PURCASH_TYPE_ID"] = "8";
            dicTemp["BUSINESS_TYPE"] = "TMP_UPDATE_FreeAmount";
            dicTemp["REMARK"] = "更新免息信用额度，强制日志";
            dicTemp["MODEL_NAME"] = "E3SV";
            DFundLog fundLogDao = new DFundLog();
            fundLogDao.AddFundLog(tran, dicTemp);
            isUpdate = true;
            return isUpdate;
        }

        #region 累加专营店免息账户信用额度
        /// <summary>
        /// 累加专营店免息账户信用额度
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicData">数据参数集</param>
        /// <returns>是否成功</returns>
        public bool AddDlrFreeAmountCreditLimit(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool isUpdate = true;
            string temp = string.Empty;
            int iRowsAffected = 0;
            IDictionary<string, string> dicTemp = new Dictionary<string, string>(dicData.Count);
            foreach (var item in dicData)
            {
                dicTemp[item.Key] = item.Value == null ? string.Empty : item.Value.ToString();
            }

            if (!dicTemp.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicTemp["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            if (!dicTemp.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicTemp["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID为空");
            }

            if (!dicTemp.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(dicTemp["TRAN_AMOUNT"]))
            {
                throw new DataAccessException("金额为空");
            }

            // Without a caller-supplied control id the method throws before any database call is
            // made.
            if (!dicTemp.ContainsKey("DLR_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicTemp["DLR_UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("账户资金并发控制为空");
            }

            //判断专营店是否存在
            DPubFunFinance DPubEr = new DPubFunFinance();
            if (!DPubEr.IsDlr(tran, dicTemp))
            {
                throw new DataAccessException("专营店非法");
            }



            //1更新专营店免息账户专营店信用额度
            iRowsAffected = DBHelper.UpdateDataInfo(dicTemp, strPath + "累加专营店免息信用额", tran);
            if (iRowsAffected != 1)
            {
                throw new ConcurrencyException("累加专营店免息信用额失败");
            }

            //3.生成资金流水
            dicTemp["RELATE_TYPE"] = "TMP";
            dicTemp["LINK_ORDER_ID"] = "0";
            dicTemp["PURCASH_TYPE_ID"] = "8";
            dicTemp["BUSINESS_TYPE"] = "TMP_ADD_FreeAmount";
            dicTemp["REMARK"] = "累加免息信用额度，强制日志";
            dicTemp["MODEL_NAME"] = "E3SV";
            DFundLog fundLogDao = new DFundLog();
            // The log is written only after the update succeeds, so a failed update never leaves a
            // log entry behind.
            fundLogDao.AddFundLog(tran, dicTemp);
            isUpdate = true;

            return isUpdate;
        }
        #endregion
    }
}
