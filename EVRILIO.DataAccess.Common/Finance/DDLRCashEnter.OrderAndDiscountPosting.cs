/*
 * Posts money to dealer accounts inside a transaction supplied by the caller; none of these
 * methods commit or roll back, and every failed step throws DataAccessException.
 * IncreaseAmountByOtherOrder posts a signed amount from another order to the account balance.
 * IncreaseCreditLimitByDiscount posts a discount order to the credit limit.
 * IncreaseAmountByDiscount posts a discount order's full amount to the balance, or reverses that
 * posting. Each path builds a working dictionary, calls DFundHandleV_New to change the balance or
 * credit limit, writes a DFundLog entry, and inserts one row into VE.LS_T_VORG_DEALERACCOUNT_R.
 * The discount methods track progress in IS_PREPAY: '1' after a credit-limit posting, '2' after a
 * summary posting, and '0' after either is reversed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;

using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Common.Finance
{
    /// <summary>
    /// 资金上账处理
    /// </summary>
    public partial class DDLRCashEnter
    {
        #region 其他单据上账（退票使用）
        /// <summary>
        /// 其他单据上账（退票使用）
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> IncreaseAmountByOtherOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Only the success path fills and returns this dictionary; every failure path throws
            // instead.
            IDictionary<string, object> result = new Dictionary<string, object>();
            //专营店ID
            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID字段为空");
            }
            //车辆品牌
            if (!dicData.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty( dicData["DLR_ACCOUNT_CODE"]))
            {
                throw new DataAccessException("车辆品牌字段为空");
            }
            
            DPubFunFinance dpunFi = new DPubFunFinance();
            //如果为车辆品牌则转换成资金品牌(网络侧传数据不知道传的是什么，所以先判断是不是资金品牌，如果不是再作转换)
            if (!dicData.ContainsKey("IS_DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicData["IS_DLR_ACCOUNT_CODE"]))
            {
                // Conversion runs only when IS_DLR_ACCOUNT_CODE is absent or empty, and the result
                // is written back into the caller's dicData. Any non-empty flag value, even "0",
                // skips the conversion and uses DLR_ACCOUNT_CODE as given.
                dicData["DLR_ACCOUNT_CODE"] = dpunFi.GetDlrAccountCode(dicData["DLR_ACCOUNT_CODE"].ToString().Trim(), "VE");
            }
            
            //现金类型
            if (!dicData.ContainsKey("PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicData["PURCASH_TYPE_ID"]))
            {
                //默认为现金
                dicData["PURCASH_TYPE_ID"] = "1";
            }
            //金额(金额是负数为退票,否则为正常)
            if (!dicData.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(dicData["TRAN_AMOUNT"]))
            {
                throw new DataAccessException("金额为空");
            }
            // Only zero is rejected below. The sign is kept, so a negative amount passes unchanged
            // into AddDlrAmount and into the CASH column of the interface row.
            decimal tranAmount = NumberHelper.ToDecimal(dicData["TRAN_AMOUNT"].ToString().Trim());
            if (tranAmount == 0.0M)
            {
                throw new DataAccessException("金额异常");
            }
            //单据ID
            if (!dicData.ContainsKey("OTHER_ORDER_ID") || string.IsNullOrEmpty(dicData["OTHER_ORDER_ID"]))
            {
                throw new DataAccessException("单据ID为空");
            }
            //单据类型
            if (!dicData.ContainsKey("RELATE_TYPE") || string.IsNullOrEmpty(dicData["RELATE_TYPE"]))
            {
                throw new DataAccessException("关联单据类型为空");
            }
            // DFund changes the balance and log writes the fund history. Both use the same tran,
            // so their writes stand or fall with the caller's transaction.
            DFundHandleV_New DFund = new DFundHandleV_New();           
            DFundLog log = new DFundLog();
            //增加参数  
            IDictionary<string, string> dicData1 = ObjectExtentions.DicConstruct(dicData);
            // Each key is set explicitly, so the posting, the log and the interface insert all
            // read the same trimmed values.
            dicData1["LINK_ORDER_ID"] = dicData["OTHER_ORDER_ID"].ToString().Trim();
            dicData1["RELATE_TYPE"] = dicData["RELATE_TYPE"];                       //退票
            dicData1["DLR_ID"] = dicData["DLR_ID"].ToString().Trim();
            dicData1["DLR_ACCOUNT_CODE"] = dicData["DLR_ACCOUNT_CODE"].ToString().Trim();
            // The business date is the server's current date, not a value from the input.
            dicData1["BUSINESS_DATE"] = DateTime.Now.ToString("yyyy-MM-dd");
            // MODIFIER and USER_ID are read without the presence checks used above, so the caller
            // must supply them.
            dicData1["MODIFIER"] = dicData["MODIFIER"].ToString().Trim();
            dicData1["PURCASH_TYPE_ID"] = dicData["PURCASH_TYPE_ID"].ToString().Trim();
            // CASH_TYPE mirrors PURCASH_TYPE_ID, which defaults to "1" above when missing.
            dicData1["CASH_TYPE"] = dicData1["PURCASH_TYPE_ID"];
            dicData1["TRAN_AMOUNT"] = dicData["TRAN_AMOUNT"].ToString().Trim();
            dicData1["USER_ID"] = dicData["USER_ID"].ToString().Trim();
            // MODEL_NAME defaults to "VE" only when the key is absent. A key that is present with
            // an empty value keeps the empty value.
            if (dicData.ContainsKey("MODEL_NAME"))
            {
                dicData1["MODEL_NAME"] = dicData["MODEL_NAME"].ToString().Trim();
            }
            else
            {
                dicData1["MODEL_NAME"] = "VE";
            }
            // "EC" also matches the OPERTYPE literal written into the interface row below.
            dicData1["BUSINESS_TYPE"] = "EC";

            // The order is balance posting, fund log, then interface row. A throw at any step
            // leaves the earlier writes pending in tran for the caller to roll back.
            dicData1["REMARK"] = "其他单据上账(退票)";
            //账户上账
            if (!DFund.AddDlrAmount(tran, dicData1))
            {
                throw new DataAccessException("上账失败");
            }
            //增加日志
            if (!log.AddFundLog(tran, dicData1))
            {
                throw new DataAccessException("增加日志失败");
            }
            //记录临时接口上账日志
            string insertSql = "INSERT INTO VE.LS_T_VORG_DEALERACCOUNT_R(CHANGEID,ORGID,BILLID,BILLTYPE,OPERTYPE,CASH,PAYTYPE,NOTE,\r\n                  INDATE,AUSTATUS,CDATE,CUSERID,CASH_TYPE_NO,STATUS,SC_ID) \r\n                   SELECT VE.SQ_LS_VORG_DEALERACCOUNT_R.NEXTVAL,O.OLD_DLR_ID,NULL,NULL,'EC',@TRAN_AMOUNT,\r\n                  '2','其他单扣款(退票)',SYSDATE,'2',SYSDATE,'0',NULL,'1',@LINK_ORDER_ID\r\n                        FROM T_MDM_ORG_DLR O\r\n                       WHERE O.DLR_ID = @DLR_ID";
            // Only the three named keys are bound. The INSERT ... SELECT produces one row per
            // matching T_MDM_ORG_DLR dealer, so a DLR_ID missing from that table inserts 0 rows
            // and fails the check below.
            int rows = SqlQueryParser.Update(insertSql, dicData1, tran, "TRAN_AMOUNT", "LINK_ORDER_ID", "DLR_ID");

            if (rows != 1)
            {
                throw new DataAccessException("新增临时接口其他单据上账日志失败");
            }

            result[MessageType.消息返回标记] = "1";
            result[MessageType.用户提醒信息] = "上账成功！";
            // AMOUNT returns the trimmed input string, not the parsed decimal.
            result["AMOUNT"] = dicData1["TRAN_AMOUNT"];
            return result;
        }
        #endregion

        #region 折扣单上账
        /// <summary>
        /// 折扣单上账
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> IncreaseCreditLimitByDiscount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Unlike the refund posting, a zero amount is accepted here; it selects its own branch
            // below.
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作者为空");
            }
            if (!dicData.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(dicData["TRAN_AMOUNT"]))
            {
                throw new DataAccessException("金额为空");
            }
            // tranAmount chooses the branch and the success message. The string form in dicData is
            // what gets posted.
            decimal tranAmount = NumberHelper.ToDecimal(dicData["TRAN_AMOUNT"].ToString().Trim());
            if (!dicData.ContainsKey("DISCOUNT_ORDER_ID") || string.IsNullOrEmpty(dicData["DISCOUNT_ORDER_ID"]))
            {
                throw new DataAccessException("折扣单ID为空");
            }

            IDictionary<string, object> result = new Dictionary<string, object>();
            string sql = string.Empty;

            SqlQueryParser parserSelect = new SqlQueryParser();
            // Only enabled, finance-checked VE orders are eligible. DLR_ACCOUNT_CODE prefers the
            // stored BILL_BRAND_CODE and otherwise derives it from dealer and brand. NVL turns a
            // null IS_PREPAY into '0' and null amounts into 0.
            parserSelect.Sql(@"SELECT D.DISCOUNT_ORDER_ID,D.DISCOUNT_ORDER_CODE,D.BRAND_CODE,D.DLR_ID,NVL(BILL_BRAND_CODE,PACK_DLR_ACCOUNT.FUN_GET_ACCOUNTCODE_BYCARBRAND(D.DLR_ID,D.BRAND_CODE,'VE')) DLR_ACCOUNT_CODE,NVL(D.DISCOUNT_AMOUNT,0) DISCOUNT_AMOUNT,NVL(D.IS_PREPAY,'0') IS_PREPAY,NVL(D.PREPAY_AMOUNT,0) PREPAY_AMOUNT
                       FROM T_CYVATRA_BU_DISCOUNT_ORDER D
                       WHERE D.MODULE_ID='VE' AND D.IS_ENABLE='1' AND D.FI_CHECK_FLAG='1'");
            parserSelect.Condition("DISCOUNT_ORDER_ID", "AND D.DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.CHAR);
            // FOR UPDATE locks the order row until the transaction ends. A concurrent posting for
            // the same order waits instead of reading the same IS_PREPAY.
            parserSelect.Sql(" FOR UPDATE ");
            DataTable dtDiscount = parserSelect.Query(dicData, tran);

            if (dtDiscount == null || dtDiscount.Rows.Count <= 0)
            {
                throw new DataAccessException("折扣单不符合上账要求");
            }
            // '2' means the order has already been summary-posted to the balance, so it cannot
            // also be posted to the credit limit.
            if (dtDiscount.Rows[0]["IS_PREPAY"].ToString().Trim() == "2")
            {
                throw new DataAccessException("折扣单已做汇总上账，不能重复执行");
            }

            IDictionary<string, string> dicData1 = ObjectExtentions.DicConstruct(dicData);
            dicData1["USER_ID"] = dicData["USER_ID"];
            dicData1["DISCOUNT_ORDER_ID"] = dicData["DISCOUNT_ORDER_ID"];
            // Dealer and account code come from the order row, not from the input.
            dicData1["DLR_ID"] = dtDiscount.Rows[0]["DLR_ID"].ToString();
            dicData1["DLR_ACCOUNT_CODE"] = dtDiscount.Rows[0]["DLR_ACCOUNT_CODE"].ToString();
            dicData1["PURCASH_TYPE_ID"] = "1";
            dicData1["CASH_TYPE"] = "1";
            dicData1["TRAN_AMOUNT"] = dicData["TRAN_AMOUNT"];
            // NVL in the query means PREPAY_AMOUNT is never null here, so Parse sees a number.
            decimal discountPrepay = decimal.Parse(dtDiscount.Rows[0]["PREPAY_AMOUNT"].ToString());

            DPubFunFinance dpunFi = new DPubFunFinance();
            DFundHandleV_New dfund = new DFundHandleV_New();
            DFundLog dfundLog = new DFundLog();
            // With IS_PREPAY '0' and a non-zero amount, the input amount goes to the credit limit.
            // The order is then marked '1' and the amount is stored as PREPAY_AMOUNT, so a later
            // call can reverse exactly that figure.
            if (dtDiscount.Rows[0]["IS_PREPAY"].ToString().Trim() == "0" && tranAmount != 0.0M)
            {
                if (!dfund.AddDlrCreditLimitAmount(tran, dicData1))
                {
                    throw new DataAccessException("上账失败");
                }
                // Each update is assembled from Condition fragments, and its affected-row count is
                // not checked.
                parserSelect = new SqlQueryParser();
                parserSelect.Sql(@"UPDATE T_CYVATRA_BU_DISCOUNT_ORDER 
                             SET IS_PREPAY='1' ");
                parserSelect.Condition("TRAN_AMOUNT", ",PREPAY_AMOUNT=@TRAN_AMOUNT", DbDataType.CHAR);
                parserSelect.Condition("DLR_ACCOUNT_CODE", ",BILL_BRAND_CODE=@DLR_ACCOUNT_CODE", DbDataType.CHAR);
                parserSelect.Condition("USER_ID", ",MODIFIER=@USER_ID,LAST_UPDATED_DATE=SYSDATE", DbDataType.CHAR);
                parserSelect.Sql(" WHERE 1=1 ");
                parserSelect.Condition("DISCOUNT_ORDER_ID", " AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.CHAR);
                parserSelect.Update(dicData1, tran);
            }
            else if (dtDiscount.Rows[0]["IS_PREPAY"].ToString().Trim() == "1")
            {
                //先处理折扣单
                dicData1["TRAN_AMOUNT"] = (-1 * discountPrepay).ToString();
                // In the '1' branch the input amount is replaced by the negated stored prepay. For
                // PREPAY_AMOUNT 5000, TRAN_AMOUNT becomes "-5000". That value also reaches the
                // log, the interface row and the returned AMOUNT.
                if (!dfund.AddDlrCreditLimitAmount(tran, dicData1))
                {
                    throw new DataAccessException("上账失败");
                }
                parserSelect = new SqlQueryParser();
                parserSelect.Sql(@"UPDATE T_CYVATRA_BU_DISCOUNT_ORDER 
                             SET IS_PREPAY='0' ");
                // Adding the negated prepay to the stored one clears it: 5000 + (-5000) = 0. The
                // order then returns to '0'.
                parserSelect.Condition("TRAN_AMOUNT", ",PREPAY_AMOUNT=NVL(PREPAY_AMOUNT,0) + @TRAN_AMOUNT", DbDataType.CHAR);
                parserSelect.Condition("DLR_ACCOUNT_CODE", ",BILL_BRAND_CODE=@DLR_ACCOUNT_CODE", DbDataType.CHAR);
                parserSelect.Condition("USER_ID", ",MODIFIER=@USER_ID,LAST_UPDATED_DATE=SYSDATE", DbDataType.CHAR);
                parserSelect.Sql(" WHERE 1=1 ");
                parserSelect.Condition("DISCOUNT_ORDER_ID", " AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.CHAR);
                parserSelect.Update(dicData1, tran);
            }
            else if (dtDiscount.Rows[0]["IS_PREPAY"].ToString().Trim() == "0" && tranAmount == 0.0M)
            {
                // A zero amount on an unposted order makes no fund change. It only marks the order
                // '1' with PREPAY_AMOUNT set to the zero string from the input.
                parserSelect = new SqlQueryParser();
                parserSelect.Sql(@"UPDATE T_CYVATRA_BU_DISCOUNT_ORDER 
                             SET IS_PREPAY='1' ");
                parserSelect.Condition("TRAN_AMOUNT", ",PREPAY_AMOUNT=@TRAN_AMOUNT", DbDataType.CHAR);
                parserSelect.Condition("DLR_ACCOUNT_CODE", ",BILL_BRAND_CODE=@DLR_ACCOUNT_CODE", DbDataType.CHAR);
                parserSelect.Condition("USER_ID", ",MODIFIER=@USER_ID,LAST_UPDATED_DATE=SYSDATE", DbDataType.CHAR);
                parserSelect.Sql(" WHERE 1=1 ");
                parserSelect.Condition("DISCOUNT_ORDER_ID", " AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.CHAR);
                parserSelect.Update(dicData1, tran);
            }
            else
            {
                // Reached for IS_PREPAY values other than '0', '1' and '2'; '2' has already been
                // rejected above.
                throw new DataAccessException("此折扣单已上账");
            }

            //增加日志
            dicData1["RELATE_TYPE"] = "8";
            // The log and the interface row are written after every branch, including the
            // zero-amount one.
            dicData1["BUSINESS_DATE"] = DateTime.Now.ToString("yyyy-MM-dd");
            dicData1["LINK_ORDER_ID"] = dicData["DISCOUNT_ORDER_ID"];
            dicData1["BUSINESS_TYPE"] = "CADD_8";
            dicData1["REMARK"] = "折扣单上账";
            dicData1["MODEL_NAME"] = "VE";
            if (!dfundLog.AddFundLog(tran, dicData1))
            {
                throw new DataAccessException("新增日志失败");
            }
            //记录临时接口上账日志
            string insertSql = "INSERT INTO VE.LS_T_VORG_DEALERACCOUNT_R(CHANGEID,ORGID,BILLID,BILLTYPE,OPERTYPE,CASH,PAYTYPE,NOTE,\r\n                  INDATE,AUSTATUS,CDATE,CUSERID,CASH_TYPE_NO,STATUS,SC_ID) \r\n                   SELECT VE.SQ_LS_VORG_DEALERACCOUNT_R.NEXTVAL,O.OLD_DLR_ID,NULL,'9','CADD',@TRAN_AMOUNT,\r\n                       '40','折扣单上账',SYSDATE,'2',SYSDATE,'0','41','1',@DISCOUNT_ORDER_ID\r\n                        FROM T_MDM_ORG_DLR O\r\n                       WHERE O.DLR_ID = @DLR_ID";
            // OPERTYPE 'CADD' with BILLTYPE '9' marks this as a credit-limit posting of a discount
            // order. Exactly one row must be inserted.
            int rows = SqlQueryParser.Update(insertSql, dicData1, tran, "TRAN_AMOUNT", "DISCOUNT_ORDER_ID", "DLR_ID");

            if (rows != 1)
            {
                throw new DataAccessException("新增临时接口折扣单上账日志失败");
            }

            result[MessageType.消息返回标记] = "1";
            // The message follows the sign of the input amount. In the '1' branch, the amount
            // actually posted is the negated stored prepay.
            if (tranAmount > 0.0M)
            {
                result[MessageType.用户提醒信息] = "折扣单上账成功！";
            }
            else if (tranAmount < 0.0M)
            {
                result[MessageType.用户提醒信息] = "折扣单上账撤销成功！";
            }
            else
            {
                result[MessageType.用户提醒信息] = "折扣单上账完成！";
            }
            // AMOUNT is the amount that was posted, which in the '1' branch is the negated prepay.
            result["AMOUNT"] = dicData1["TRAN_AMOUNT"];
            return result;
        }
        #endregion

        #region 折扣单汇总上账
        /// <summary>
        /// 折扣单汇总上账
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> IncreaseAmountByDiscount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            string sql = string.Empty;

            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作者为空");
            }

            //强制上账
            bool isStrike = false;
            // Strike mode is on only when IS_STRIKE is exactly "1"; any other value runs the
            // normal summary posting.
            if (dicData.ContainsKey("IS_STRIKE") && !string.IsNullOrEmpty(dicData["IS_STRIKE"]) && dicData["IS_STRIKE"].ToString() == "1")
            {
                isStrike = true;
            }
            if (!dicData.ContainsKey("DISCOUNT_ORDER_ID") || string.IsNullOrEmpty(dicData["DISCOUNT_ORDER_ID"]))
            {
                throw new DataAccessException("折扣单ID为空");
            }

            DPubFunFinance dpunFi = new DPubFunFinance();
            DFundHandleV_New dfund = new DFundHandleV_New();
            DFundLog dfundLog = new DFundLog();

            // This first query locks the order row with FOR UPDATE before the column read below.
            SqlQueryParser parserSelect = new SqlQueryParser();
            parserSelect.Sql(@"SELECT D.DISCOUNT_ORDER_ID
                      FROM T_CYVATRA_BU_DISCOUNT_ORDER D
                     WHERE D.MODULE_ID = 'VE'
                       AND D.IS_ENABLE = '1'
                       AND D.FI_CHECK_FLAG = '1'");
            parserSelect.Condition("DISCOUNT_ORDER_ID", "AND D.DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.CHAR);
            parserSelect.Sql(" FOR UPDATE ");
            DataTable dtDis = parserSelect.Query(dicData, tran);

            parserSelect = new SqlQueryParser();
            // This read differs from the credit-limit method in two ways. DLR_ACCOUNT_CODE is
            // always derived from dealer and brand, with no BILL_BRAND_CODE fallback. IS_PREPAY
            // has no NVL, so a null arrives as an empty string and counts as not '2'.
            parserSelect.Sql(@"SELECT D.DISCOUNT_ORDER_ID,
                           D.DISCOUNT_ORDER_CODE,
                           D.BRAND_CODE,
                           D.DLR_ID,
                           PACK_DLR_ACCOUNT.FUN_GET_ACCOUNTCODE_BYCARBRAND(D.DLR_ID,
                                                                               D.BRAND_CODE,
                                                                               'VE') DLR_ACCOUNT_CODE,
                           NVL(D.DISCOUNT_AMOUNT, 0) DISCOUNT_AMOUNT,
                           D.IS_PREPAY,
                           NVL(D.PREPAY_AMOUNT, 0) PREPAY_AMOUNT
                      FROM T_CYVATRA_BU_DISCOUNT_ORDER D
                     WHERE D.MODULE_ID = 'VE'
                       AND D.IS_ENABLE = '1'
                       AND D.FI_CHECK_FLAG = '1'");
            parserSelect.Condition("DISCOUNT_ORDER_ID", "AND D.DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.CHAR);
            DataTable dtDiscount = parserSelect.Query(dicData, tran);

            if (dtDiscount == null || dtDiscount.Rows.Count <= 0)
            {
                throw new DataAccessException("折扣单不符合上账要求");
            }

            IDictionary<string, string> dicData1;
            // Strike mode reverses a summary posting. An order not at '2' returns the normal
            // success result with nothing changed.
            if (isStrike)
            {
                //处理未汇总上账前上账
                if (dtDiscount.Rows[0]["IS_PREPAY"].ToString().Trim() != "2")
                {
                    result[MessageType.消息返回标记] = "1";
                    result[MessageType.用户提醒信息] = "折扣单汇总上账！";
                    result["DISCOUNT_ORDER_ID"] = dicData["DISCOUNT_ORDER_ID"];
                    return result;
                }

                dicData1 = ObjectExtentions.DicConstruct(dicData);
                dicData1["USER_ID"] = dicData["USER_ID"];
                dicData1["DISCOUNT_ORDER_ID"] = dicData["DISCOUNT_ORDER_ID"];
                dicData1["DLR_ID"] = dtDiscount.Rows[0]["DLR_ID"].ToString();
                dicData1["DLR_ACCOUNT_CODE"] = dtDiscount.Rows[0]["DLR_ACCOUNT_CODE"].ToString();
                dicData1["PURCASH_TYPE_ID"] = "1";
                dicData1["CASH_TYPE"] = "1";

                string outValue = string.Empty;
                // The stored amount is negated as text. For 3000 the result is "-3000". For -3000
                // the result is " 3000", because the minus sign is replaced by a leading space.
                // For 0 the result stays "0".
                if (Convert.ToDecimal(dtDiscount.Rows[0]["PREPAY_AMOUNT"].ToString()) <= 0.0M)
                {
                    outValue = Convert.ToDecimal(dtDiscount.Rows[0]["PREPAY_AMOUNT"].ToString()).ToString().Replace('-', ' ');
                }
                else
                {
                    outValue = "-" + dtDiscount.Rows[0]["PREPAY_AMOUNT"].ToString();
                }
                dicData1["TRAN_AMOUNT"] = outValue;
                // The negated summary amount goes to the account balance, not the credit limit,
                // mirroring the summary posting.
                if (!dfund.AddDlrAmount(tran, dicData1))
                {
                    throw new DataAccessException("上账失败");
                }
                //增加日志
                dicData1["RELATE_TYPE"] = "8";
                dicData1["BUSINESS_DATE"] = DateTime.Now.ToString("yyyy-MM-dd");
                dicData1["LINK_ORDER_ID"] = dicData["DISCOUNT_ORDER_ID"];
                // IN_CADD matches the summary posting's business type; only the remark
                // distinguishes the reversal.
                dicData1["BUSINESS_TYPE"] = "IN_CADD";
                dicData1["REMARK"] = "折扣单汇总上账退回";
                dicData1["MODEL_NAME"] = "VE";
                if (!dfundLog.AddFundLog(tran, dicData1))
                {
                    throw new DataAccessException("新增日志失败");
                }


                parserSelect = new SqlQueryParser();
                // Resetting to '0' with a prepay of 0 lets the order be credit-posted or
                // summary-posted again.
                parserSelect.Sql(@"UPDATE T_CYVATRA_BU_DISCOUNT_ORDER 
                             SET IS_PREPAY='0',PREPAY_AMOUNT=0");
                parserSelect.Condition("DLR_ACCOUNT_CODE", ",BILL_BRAND_CODE=@DLR_ACCOUNT_CODE", DbDataType.CHAR);
                parserSelect.Condition("USER_ID", ",MODIFIER=@USER_ID,LAST_UPDATED_DATE=SYSDATE", DbDataType.CHAR);
                parserSelect.Sql(" WHERE 1=1 ");
                parserSelect.Condition("DISCOUNT_ORDER_ID", "AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.CHAR);
                parserSelect.Update(dicData1, tran);

                //记录临时接口上账日志
                string insertSql = "INSERT INTO VE.LS_T_VORG_DEALERACCOUNT_R(CHANGEID,ORGID,BILLID,BILLTYPE,OPERTYPE,CASH,PAYTYPE,NOTE,\r\n                  INDATE,AUSTATUS,CDATE,CUSERID,CASH_TYPE_NO,STATUS,SC_ID) \r\n                  " + "SELECT VE.SQ_LS_VORG_DEALERACCOUNT_R.NEXTVAL,O.OLD_DLR_ID,NULL,'9','IN',@TRAN_AMOUNT,\r\n                  '2','折扣单汇总上账退回',SYSDATE,NULL,SYSDATE,'0','41','1',@DISCOUNT_ORDER_ID\r\n                        FROM T_MDM_ORG_DLR O\r\n                       WHERE O.DLR_ID = @DLR_ID";
                // The reversal row uses OPERTYPE 'IN', like the summary row, and must insert
                // exactly one row.
                int rows = SqlQueryParser.Update(insertSql, dicData1, tran, "TRAN_AMOUNT", "DISCOUNT_ORDER_ID", "DLR_ID");

                if (rows != 1)
                {
                    throw new DataAccessException("新增临时接口折扣单上账日志失败");
                }
            }
            else
            {
                // Without strike, a second summary posting of the same order is refused.
                if (dtDiscount.Rows[0]["IS_PREPAY"].ToString().Trim() == "2")
                {
                    throw new DataAccessException("折扣单已做汇总上账，不能重复执行");
                }
                dicData1 = ObjectExtentions.DicConstruct(dicData);
                dicData1["USER_ID"] = dicData["USER_ID"];
                dicData1["DISCOUNT_ORDER_ID"] = dicData["DISCOUNT_ORDER_ID"];
                dicData1["DLR_ID"] = dtDiscount.Rows[0]["DLR_ID"].ToString();
                dicData1["DLR_ACCOUNT_CODE"] = dtDiscount.Rows[0]["DLR_ACCOUNT_CODE"].ToString();
                dicData1["PURCASH_TYPE_ID"] = "1";
                dicData1["CASH_TYPE"] = "1";
                // Any non-zero stored prepay, positive or negative, is reversed from the credit
                // limit before the balance posting.
                decimal discountPrepay = decimal.Parse(dtDiscount.Rows[0]["PREPAY_AMOUNT"].ToString());

                //如果有预支，需要先处理预支单金额
                if (discountPrepay != 0.0M)
                {
                    // For a prepay of 5000, "-5000" goes to the credit limit. The order is then
                    // reset to '0' with a prepay of 0, followed by a CADD log entry and an
                    // interface row.
                    dicData1["TRAN_AMOUNT"] = (discountPrepay * -1).ToString();
                    if (!dfund.AddDlrCreditLimitAmount(tran, dicData1))
                    {
                        throw new DataAccessException("信用额度上账失败");
                    }
                    parserSelect = new SqlQueryParser();
                    parserSelect.Sql(@"UPDATE T_CYVATRA_BU_DISCOUNT_ORDER 
                             SET IS_PREPAY='0',PREPAY_AMOUNT=0 WHERE 1=1 ");
                    parserSelect.Condition("DISCOUNT_ORDER_ID", "AND DISCOUNT_ORDER_ID=@DISCOUNT_ORDER_ID", DbDataType.CHAR);
                    parserSelect.Update(dicData1, tran);

                    //增加日志
                    dicData1["RELATE_TYPE"] = "8";
                    dicData1["BUSINESS_DATE"] = DateTime.Now.ToString("yyyy-MM-dd");
                    dicData1["LINK_ORDER_ID"] = dicData["DISCOUNT_ORDER_ID"];
                    dicData1["BUSINESS_TYPE"] = "CADD";
                    dicData1["REMARK"] = "折扣单上账";
                    dicData1["MODEL_NAME"] = "VE";
                    if (!dfundLog.AddFundLog(tran, dicData1))
                    {
                        throw new DataAccessException("新增日志失败");
                    }
                    //记录临时接口上账日志
                    string insertSql = "INSERT INTO VE.LS_T_VORG_DEALERACCOUNT_R(CHANGEID,ORGID,BILLID,BILLTYPE,OPERTYPE,CASH,PAYTYPE,NOTE,\r\n                  INDATE,AUSTATUS,CDATE,CUSERID,CASH_TYPE_NO,STATUS,SC_ID) \r\n                     SELECT VE.SQ_LS_VORG_DEALERACCOUNT_R.NEXTVAL,O.OLD_DLR_ID,NULL,'9','CADD',@TRAN_AMOUNT,\r\n                          '40','折扣单上账',SYSDATE,'2',SYSDATE,'0','41','1',@DISCOUNT_ORDER_ID\r\n                        FROM T_MDM_ORG_DLR O\r\n                       WHERE O.DLR_ID = @DLR_ID";
                    int rows = SqlQueryParser.Update(insertSql, dicData1, tran, "TRAN_AMOUNT", "DISCOUNT_ORDER_ID", "DLR_ID");

                    if (rows != 1)
                    {
                        throw new DataAccessException("新增临时接口折扣单上账日志失败");
                    }

                }

                //再进行折扣上账
                dicData1["TRAN_AMOUNT"] = dtDiscount.Rows[0]["DISCOUNT_AMOUNT"].ToString();
                // TRAN_AMOUNT is overwritten with DISCOUNT_AMOUNT (0 when null), so the
                // credit-limit reversal above must run first. The full discount then goes to the
                // account balance.
                if (!dfund.AddDlrAmount(tran, dicData1))
                {
                    throw new DataAccessException("上账失败");
                }
                //增加日志
                dicData1["RELATE_TYPE"] = "8";
                dicData1["BUSINESS_DATE"] = DateTime.Now.ToString("yyyy-MM-dd");
                dicData1["LINK_ORDER_ID"] = dicData["DISCOUNT_ORDER_ID"];
                dicData1["BUSINESS_TYPE"] = "IN_CADD";
                dicData1["REMARK"] = "折扣单汇总上账";
                dicData1["MODEL_NAME"] = "VE";
                if (!dfundLog.AddFundLog(tran, dicData1))
                {
                    throw new DataAccessException("新增日志失败");
                }


                // Marks the order '2' and stores the posted discount in PREPAY_AMOUNT; strike mode
                // later negates this value.
                sql = @"UPDATE T_CYVATRA_BU_DISCOUNT_ORDER
                               SET IS_PREPAY         = '2',
                                   PREPAY_AMOUNT     = @TRAN_AMOUNT,
                                   BILL_BRAND_CODE   = @DLR_ACCOUNT_CODE,
                                   MODIFIER          = @USER_ID,
                                   LAST_UPDATED_DATE = SYSDATE
                             WHERE 1 = 1
                               AND DISCOUNT_ORDER_ID = @DISCOUNT_ORDER_ID";

                // Exactly one order row must change; otherwise the whole summary posting fails.
                int updatedRows = SqlQueryParser.Update(sql, dicData1, tran, "TRAN_AMOUNT", "USER_ID", "DLR_ACCOUNT_CODE", "DISCOUNT_ORDER_ID");
                if (updatedRows != 1)
                {
                    throw new DataAccessException("折扣单上账修改失败");
                }

                //记录临时接口上账日志
                string summarySql = @"INSERT INTO VE.LS_T_VORG_DEALERACCOUNT_R
                          (CHANGEID,
                           ORGID,
                           BILLID,
                           BILLTYPE,
                           OPERTYPE,
                           CASH,
                           PAYTYPE,
                           NOTE,
                           INDATE,
                           AUSTATUS,
                           CDATE,
                           CUSERID,
                           CASH_TYPE_NO,
                           STATUS,
                           SC_ID)
                    " + "SELECT VE.SQ_LS_VORG_DEALERACCOUNT_R.NEXTVAL,O.OLD_DLR_ID,\r\n                         NULL,'9','IN',@TRAN_AMOUNT,'2','折扣单汇总上账',SYSDATE,NULL,SYSDATE,'0',NULL,'1',@DISCOUNT_ORDER_ID\r\n                        FROM T_MDM_ORG_DLR O\r\n                       WHERE O.DLR_ID = @DLR_ID";
                // The summary row writes NULL for AUSTATUS and CASH_TYPE_NO, unlike the CADD rows.
                // It must also insert exactly one row.
                int rows1 = SqlQueryParser.Update(summarySql, dicData1, tran, "TRAN_AMOUNT", "DISCOUNT_ORDER_ID", "DLR_ID");

                if (rows1 != 1)
                {
                    throw new DataAccessException("新增临时接口折扣汇总上账日志失败");
                }
            }

            // Both paths end with the same message and DISCOUNT_ORDER_ID, as does the early return
            // in strike mode.
            result[MessageType.消息返回标记] = "1";
            result[MessageType.用户提醒信息] = "折扣单汇总上账！";
            result["DISCOUNT_ORDER_ID"] = dicData["DISCOUNT_ORDER_ID"];
            return result;
        }
        #endregion
    }
}
