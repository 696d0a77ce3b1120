/*
 * Reads, saves, deletes and bulk-inserts bill discount records in T_FI_DISCOUNT, each tied to one
 * bill in T_FI_BILL_INFO through BILL_INFO_ID. The query joins bills to their enabled discount
 * rows and hides any bill that already has a receipt or endorsement record, the same rule
 * SaveDiscount enforces before it writes. SaveDiscount validates and normalizes the caller's
 * dictionary in place, then either updates the existing discount row under the UPDATE_CONTROL_ID
 * check or inserts a new one, and then moves the bill's state through UpdateBillStatus.
 * DeleteDiscount resets bill state in the live and history tables before deleting the discount
 * row, because both state updates find the bill through that row. Every write statement here runs
 * on the caller's DbTransaction.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DBillLedger
    {
        /// <summary>
        /// 查询贴现票据明晰账
        /// </summary>
        public DataTable QueryDiscountGather(IDictionary<string, string> dicParam)
        {
            // The base SELECT is built first and filter fragments are appended after it, so every
            // fragment must start with AND to chain onto the WHERE clause ending the base text.
            SqlQueryParser dq = new SqlQueryParser();
            // Amounts come back as formatted text, not numbers: with this TO_CHAR mask 1234.5
            // becomes "1,234.50" (Oracle adds a leading blank for the sign), so callers cannot sum
            // or compare AMOUNT or ACCRUAL_AMOUNT without parsing. Although T is LEFT JOINed, the
            // WHERE filter T.IS_ENABLE='1' drops any bill that has no enabled discount row, so
            // only discounted bills are returned. SELECTED is a constant '0' column on every row.
            dq.Sql(@"SELECT 
                       '0' SELECTED,
                        F.BILL_STATE,  /*票据状态*/
                        F.DLR_ID,  /*专营店ID*/
                        (SELECT D.DLR_SHORT_NAME FROM  V_CYVATRA_ORGANIZATION_ALL D WHERE D.DLR_ID=F.DLR_ID) DLR_NAME, /*专营店名称*/
                        (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0158' AND P.LOOKUP_VALUE_CODE=F.BILL_STATE) AS BILL_STATE_CN,  /*票据状态*/
                        F.PV_COMP_CODE,  /*公司代码*/
                        F.IS_ELECTRO,  /*票据形式*/
                        (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0143' AND P.LOOKUP_VALUE_CODE=F.IS_ELECTRO) AS IS_ELECTRO_CN ,   /*票据形式名*/
                        F.BILL_NO,  /*票据号码*/
                        T.BILL_INFO_ID,   /*票据ID*/
                        TO_CHAR(F.BILL_OPEN_DATE,'YYYY-MM-DD') BILL_OPEN_DATE,   /*出票日期*/
                        TO_CHAR(F.BILL_DUE_DATE,'YYYY-MM-DD') BILL_DUE_DATE,  /*到期日期*/
                       to_char( F.AMOUNT, '999,999,999,999,999,999,999,990.00') as AMOUNT,  /*票面金额*/
                        TO_CHAR(F.SIGN_DATE,'YYYY-MM-DD') SIGN_DATE,  /*收票日期*/
                        F.BILL_OPEN_BANK,  /*出票银行*/
                        TO_CHAR(T.DEAL_DATE,'YYYY-MM-DD') DEAL_DATE,  /*交票日期*/
                        T.ACCRUAL_BANK,  /*贴现行*/
                        (SELECT DISTINCT HOST_BANK_NAME FROM T_VE_BU_HOST_ACCOUNTNO H WHERE H.HOST_ACCOUNTNO_ID=T.ACCRUAL_BANK) AS ACCRUAL_BANK_CN,
                        T.TOTAL_NO,    /*汇总单号*/
                        F.RECEIVE_BANK, /*到款银行*/
                        F.RECEIVE_ACCOUNT, /*到款帐号*/
                        TO_CHAR(T.ACCRUAL_DATE,'YYYY-MM-DD') ACCRUAL_DATE,   /*贴现日期*/
                        T.ACCRUAL_RATE,   /*贴现率*/
                       TO_CHAR( T.ACCRUAL_AMOUNT,   '999,999,999,999,999,999,999,990.00') as ACCRUAL_AMOUNT, /*银行实收贴现率*/
                        T.DISCOUNT_DAYS,  /*银行计息贴现期*/
                        TO_CHAR(T.RECEIPT_DATE,'YYYY-MM-DD') RECEIPT_DATE,  /*到帐日期*/
                        F.DLR_ACCOUNT_CODE,  /*帐户*/
                        (SELECT T.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT T WHERE T.DLR_ACCOUNT_CODE=F.DLR_ACCOUNT_CODE AND T.MODEL_NAME='VE') DLR_ACCOUNT_NAME,/*账户*/
                        T.BANK_SERIAL_NO , /*银行浪水*/
                        T.SEND_FLAG,   /*发送标记*/
                        DECODE(T.SEND_FLAG,'1','已发送','未发送') SENDFLAGNAME,  /*发送状态*/
                        T.BILL_DISCOUNT_ID,   /*ID*/
                      to_char(  T.ACCRUAL_AMOUNT,  '999,999,999,999,999,999,999,990.00') as   ACCRUAL_AMOUNT ,/*贴息金额*/
                        T.UPDATE_CONTROL_ID,  /*并发*/
                        BILL_HOLD_BANK,
                        BILL_HOLD_ACCOUNT
                        FROM 
                       T_FI_BILL_INFO F
                        LEFT JOIN T_FI_DISCOUNT T
                        ON F.BILL_INFO_ID=T.BILL_INFO_ID
                        WHERE T.IS_ENABLE='1'
                        ");
            // The dealer filter is built from the DLR_ID value by a string helper rather than
            // bound as a parameter, so it is appended only when the key exists.
            if (dicParam.ContainsKey("DLR_ID"))
            {
                dq.Sql(Tools.StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "F.DLR_ID", 600));
            }
           
            // Each keyed fragment is paired with the dicParam key whose @ placeholder it uses;
            // dq.Query(dicParam) at the end supplies the values.
            dq.Sql("IS_ELECTRO", " AND F.IS_ELECTRO=@IS_ELECTRO");
            dq.Sql("PV_COMP_CODE", "      AND F.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
            dq.Like("BILL_OPEN_BANK", " AND F.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");
            dq.Sql("BILL_OPEN_DATE", " AND F.BILL_OPEN_DATE >= TO_DATE(@BILL_OPEN_DATE,'YYYY-MM-DD') /*出票日*/");
            dq.Sql("BILL_DUE_DATE", " AND F.BILL_DUE_DATE <= TO_DATE(@BILL_DUE_DATE,'YYYY-MM-DD')");
            dq.Sql("SIGN_DATE_BEGIN", " AND F.SIGN_DATE >= TO_DATE(@SIGN_DATE_BEGIN,'YYYY-MM-DD')  /*收票日*/");
            // End dates use "< date + 1" so the whole end day is included: an end date D matches
            // SIGN_DATE values up to just before midnight of D+1. BILL_DUE_DATE above uses "<="
            // and so only matches up to midnight at the start of its day.
            dq.Sql("SIGN_DATE_END", " AND F.SIGN_DATE < TO_DATE(@SIGN_DATE_END,'YYYY-MM-DD')+1 ");
            dq.Sql("ACCRUAL_DATE_BEGIN", " AND T.ACCRUAL_DATE >= TO_DATE(@ACCRUAL_DATE_BEGIN,'YYYY-MM-DD') /*贴现开始时间*/");
            dq.Sql("ACCRUAL_DATE_END", " AND T.ACCRUAL_DATE < TO_DATE(@ACCRUAL_DATE_END,'YYYY-MM-DD')+1 /*贴现开始时间*/");
            dq.Sql("AMOUNT_BEGIN", " AND F.AMOUNT >= @AMOUNT_BEGIN");
            dq.Sql("AMOUNT_END", " AND F.AMOUNT <= @AMOUNT_END");
            dq.Like("BILL_NO", " AND F.BILL_NO LIKE @BILL_NO");
            dq.Like("BILL_HOLD_ACCOUNT", " AND F.BILL_HOLD_ACCOUNT LIKE @BILL_HOLD_ACCOUNT");
            dq.Like("BILL_HOLD_BANK", " AND F.BILL_HOLD_BANK LIKE @BILL_HOLD_BANK");
            dq.Sql("BILL_STATE", " AND F.BILL_STATE=@BILL_STATE");
            // BILL_STATES "0" keeps discounts not yet placed in a summary (TOTAL_NO empty), "1"
            // keeps those already summarized; any other value or a missing key applies no filter
            // on TOTAL_NO.
            if (dicParam.ContainsKey("BILL_STATES") && dicParam["BILL_STATES"]== "0")
            {
                dq.Sql(" AND T.TOTAL_NO IS NULL");
            }
            else if (dicParam.ContainsKey("BILL_STATES") && dicParam["BILL_STATES"] == "1")
            {
                dq.Sql(" AND T.TOTAL_NO IS NOT  NULL");
            }
           
            dq.Like("TOTAL_NO", " AND T.TOTAL_NO LIKE @TOTAL_NO");
            // Bills with a receipt or an endorsement record are excluded whatever the other
            // filters, matching the checks SaveDiscount makes before saving.
            dq.Sql(" AND NOT EXISTS(SELECT 1 FROM T_FI_RECEIPT S WHERE S.BILL_INFO_ID=F.BILL_INFO_ID)  /*收款*/");
            dq.Sql(" AND NOT EXISTS(SELECT 1 FROM T_FI_ENDORSEMENT N WHERE N.BILL_INFO_ID=F.BILL_INFO_ID)   /**/");
            // These two use explicit '%' concatenation inside the SQL, so the caller passes the
            // bare text and it matches anywhere in the column.
            dq.Condition("RECEIVE_BANK", "AND F.RECEIVE_BANK LIKE '%' || @RECEIVE_BANK || '%'");
            dq.Condition("RECEIVE_ACCOUNT", "AND F.RECEIVE_ACCOUNT LIKE '%' || @RECEIVE_ACCOUNT || '%'");
            // The same dictionary that chose the fragments supplies their parameter values.
            return dq.Query(dicParam);
        }
      
        /// <summary>
        /// 删除票据贴现
        /// </summary>
       public  int  DeleteDiscount(DbTransaction tran, IDictionary<string, string> dicParam)
       {
           // All three statements share BILL_DISCOUNT_ID and UPDATE_CONTROL_ID from dicParam, so
           // the bill-state updates and the delete act on the same discount row only while its
           // control id still matches.
           string strSql = string.Empty;
           int result;
           // The bill row is found through a correlated subquery on T_FI_DISCOUNT, so this update
           // must run before the DELETE below; afterwards the subquery would find nothing and the
           // state would stay unchanged.
           strSql = @"UPDATE T_FI_BILL_INFO I
                    SET I.BILL_STATE='030006' WHERE I.BILL_INFO_ID=(SELECT  D.BILL_INFO_ID FROM T_FI_DISCOUNT D 
                        WHERE D.BILL_INFO_ID=I.BILL_INFO_ID AND D.BILL_DISCOUNT_ID=@BILL_DISCOUNT_ID AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID) ";
           // The row counts of the two state updates are overwritten and never checked; a bill
           // with no match simply updates zero rows.
           result = Tools.SqlQueryParser.Update(strSql, dicParam, tran, new string[] { "BILL_DISCOUNT_ID", "UPDATE_CONTROL_ID" });

           strSql = @"UPDATE T_FI_BILL_INFO_HIS I
                    SET I.BILL_STATE='030009' WHERE I.BILL_INFO_ID=(SELECT  D.BILL_INFO_ID FROM T_FI_DISCOUNT D 
                        WHERE D.BILL_INFO_ID=I.BILL_INFO_ID AND D.BILL_DISCOUNT_ID=@BILL_DISCOUNT_ID AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID) ";
           result = Tools.SqlQueryParser.Update(strSql, dicParam, tran, new string[] { "BILL_DISCOUNT_ID", "UPDATE_CONTROL_ID" });


           // The delete is the last step because the two updates above read this row.
           strSql = "DELETE T_FI_DISCOUNT D  WHERE D.BILL_DISCOUNT_ID=@BILL_DISCOUNT_ID AND D.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID";
           result = Tools.SqlQueryParser.Update(strSql, dicParam, tran, new string[] { "BILL_DISCOUNT_ID", "UPDATE_CONTROL_ID" });
           // Only the delete count decides success: zero rows means the discount row is gone or
           // its UPDATE_CONTROL_ID changed since the caller read it, and the exception stops the
           // method with the earlier updates still pending in tran.
           if (result <= 0)
           {
               throw new Exception("删除失败！");
           }
           return result;
       }
        /// <summary>
        /// Creates or edits the single discount record of a bill, after checking required fields
        /// and that the bill has no receipt or endorsement, then sets the bill state; dicData is
        /// changed in place, so the caller sees normalized dates and the final BILL_DISCOUNT_ID.
        /// </summary>
        public IDictionary<string, object> SaveDiscount(DbTransaction tran, IDictionary<string, string> dicData)
       {
           IDictionary<string, object> dicResult = new Dictionary<string, object>();
           string message = string.Empty;
           int result = 0;
           // Required fields are checked one at a time in this order, so the first missing one
           // decides the message; a key present with an empty value counts as missing.
           if (!dicData.ContainsKey("DEAL_DATE") || string.IsNullOrEmpty(dicData["DEAL_DATE"]))
           {
               throw new DataAccessException("交票日期为空");
           }
           else
           {
               // Dates are rewritten as yyyy-MM-dd so the TO_DATE(...,'YYYY-MM-DD') calls in the
               // SQL can parse them; text Convert.ToDateTime cannot read under the current culture
               // throws FormatException here instead of a DataAccessException.
               dicData["DEAL_DATE"] = (Convert.ToDateTime(dicData["DEAL_DATE"])).ToString("yyyy-MM-dd");
           }
           if (!dicData.ContainsKey("ACCRUAL_BANK") || string.IsNullOrEmpty(dicData["ACCRUAL_BANK"]))
           {
               throw new DataAccessException("贴现银行为空");
           }
           if (!dicData.ContainsKey("ACCRUAL_DATE") || string.IsNullOrEmpty(dicData["ACCRUAL_DATE"]))
           {
               throw new DataAccessException("贴现日期为空");
           }
           else
           {
               dicData["ACCRUAL_DATE"] = (Convert.ToDateTime(dicData["ACCRUAL_DATE"])).ToString("yyyy-MM-dd");
           }
           if (!dicData.ContainsKey("ACCRUAL_RATE") || string.IsNullOrEmpty(dicData["ACCRUAL_RATE"]))
           {
               throw new DataAccessException("贴现率为空");
           }
           if (!dicData.ContainsKey("ACCRUAL_AMOUNT") || string.IsNullOrEmpty(dicData["ACCRUAL_AMOUNT"]))
           {
               throw new DataAccessException("银行实收贴现息");
           }
           if (!dicData.ContainsKey("RECEIPT_DATE") || string.IsNullOrEmpty(dicData["RECEIPT_DATE"]))
           {
               throw new DataAccessException("到账日期为空");
           }
           else
           {
               dicData["RECEIPT_DATE"] = (Convert.ToDateTime(dicData["RECEIPT_DATE"])).ToString("yyyy-MM-dd");
           }
           if (!dicData.ContainsKey("BANK_SERIAL_NO") || string.IsNullOrEmpty(dicData["BANK_SERIAL_NO"]))
           {
               throw new DataAccessException("到款流水号为空");
           }
           if (!dicData.ContainsKey("BILL_INFO_ID") || string.IsNullOrEmpty(dicData["BILL_INFO_ID"]))
           {
               throw new DataAccessException("票据ID为空");
           }
           if (!dicData.ContainsKey("DISCOUNT_DAYS") || string.IsNullOrEmpty(dicData["DISCOUNT_DAYS"]))
           {
               throw new DataAccessException("银行计息贴现期为空");
           }
           else
           {
               // Zero is allowed and only negative day counts are rejected.
               int days = Tools.NumberHelper.ToInt(dicData["DISCOUNT_DAYS"]);
               if (days < 0)
               {
                   throw new DataAccessException("银行计息贴现期必须为正整数或者0");
               }
           }
           // The parsed value in result1 is discarded; both TryParse calls only prove that the
           // amount and the rate are numeric before they reach the SQL.
           decimal result1 = 0;
           if (!decimal.TryParse(dicData["ACCRUAL_AMOUNT"].ToString(), out result1))
           {
               throw new DataAccessException("贴息金额必须为数字");
           }

           if (!decimal.TryParse(dicData["ACCRUAL_RATE"].ToString(), out result1))
           {
               throw new DataAccessException("贴现率必须为数字");
           }
           if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
           {
               throw new DataAccessException("操作人为空");
           }
           // The three lookups below all filter on BILL_INFO_ID, which was checked non-empty
           // above, so the key each FROM fragment is tied to always has a value.
           SqlQueryParser sp = new SqlQueryParser();
           sp.Sql(@"                 
                                    SELECT A.BILL_RECEIPT_ID ID,	/*BILL_RECEIPT_ID:票据收款登记单ID*/
                                    A.BILL_INFO_ID,	/*票据ID*/
                                    A.UPDATE_CONTROL_ID, /*并发控制字段*/
                                    A.TOTAL_NO  /*汇总单号*/
                        ");
           sp.Sql("BILL_INFO_ID", "            FROM T_FI_RECEIPT A WHERE 1=1 AND A.BILL_INFO_ID=@BILL_INFO_ID");
           DataTable receiveGather = sp.Query(dicData,tran);
           if (receiveGather == null)
           {
               throw new DataAccessException("查询票据收款失败");
           }
           // One receipt row is enough to refuse the discount, since a received bill cannot also
           // be discounted.
           if (receiveGather.Rows.Count >= 1)
           {
               throw new DataAccessException("此票据已做收款操作");
           }
           sp = new SqlQueryParser();
           sp.Sql(@"   SELECT A.BILL_ENDORSEMENT_ID ID,/*票据背书登记单ID*/
                                    A.BILL_INFO_ID,/*票据ID*/
                                    A.UPDATE_CONTROL_ID,/*并发控制字段*/
                                    A.TOTAL_NO,/*汇总单号*/
                                    A.ENDORSEMENT_REASON,/*背书原因*/
                                    A.ENDORSER,/*背书人*/
                                    A.DLR_ID /*背书专营店ID*/
                        ");
           sp.Sql("BILL_INFO_ID", "              FROM T_FI_ENDORSEMENT A WHERE A.BILL_INFO_ID=@BILL_INFO_ID");
           DataTable endorsement = sp.Query(dicData,tran);
           if (endorsement == null)
           {
               throw new DataAccessException("查询票据背书失败");
           }
           // Likewise, any endorsement row blocks the discount.
           if (endorsement.Rows.Count >= 1)
           {
               throw new DataAccessException("此票据已做背书操作");
           }
           sp = new SqlQueryParser();
           sp.Sql(@"  SELECT A.BILL_DISCOUNT_ID ID,/*票据贴现登记单ID*/
                                    A.BILL_INFO_ID,/*票据ID*/
                                    A.UPDATE_CONTROL_ID,/*并发控制字段*/
                                    A.TOTAL_NO /*汇总单号*/
                        ");
           sp.Sql("BILL_INFO_ID", "             FROM T_FI_DISCOUNT A WHERE A.BILL_INFO_ID=@BILL_INFO_ID");
           DataTable discount = sp.Query(dicData,tran);
           if (discount == null)
           {
               throw new DataAccessException("查询票据贴现失败");
           }
           // A caller-supplied BILL_DISCOUNT_ID is dropped so the id always comes from the
           // existing row or a new GUID, never from input.
           if (dicData.ContainsKey("BILL_DISCOUNT_ID"))
           {
               dicData.Remove("BILL_DISCOUNT_ID");
           }
           // An existing discount row for the bill switches to the edit path; only the first row's
           // ID is used, as a bill is kept to one discount record.
           if (discount.Rows.Count >= 1)
           {
               // Editing needs the control id the caller last read, so a row changed meanwhile can
               // be detected.
               if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
               {
                   throw new DataAccessException("并发控制字段为空");
               }
               dicData["BILL_DISCOUNT_ID"] = discount.Rows[0]["ID"].ToString().Trim();
               // The update matches only when TOTAL_NO is still empty and the control id is
               // unchanged, then issues a new SYS_GUID() control id and sets IS_ENABLE back to
               // '1', so a second save with the old id fails.
               string sqlUp = @"   UPDATE  T_FI_DISCOUNT A 	/*票据贴现登记单*/
                            SET  A.ACCRUAL_DATE=TO_DATE(@ACCRUAL_DATE,'YYYY-MM-DD'),	/*贴现日期*/
                            A.RECEIPT_DATE=TO_DATE(@RECEIPT_DATE,'YYYY-MM-DD'),	/*到帐日期*/
                            A.ACCRUAL_BANK=@ACCRUAL_BANK,	/*贴现银行*/
                            A.DISCOUNT_DAYS=@DISCOUNT_DAYS,	/*银行计息贴现期*/
                            A.DEAL_DATE=TO_DATE(@DEAL_DATE,'YYYY-MM-DD'),	/*交票日期*/
                            A.ACCRUAL_RATE=@ACCRUAL_RATE,	/*贴现率*/
                            A.BANK_SERIAL_NO=@BANK_SERIAL_NO,	/*到款银行流水号*/
                            A.ACCRUAL_AMOUNT=@ACCRUAL_AMOUNT,	/*贴息金额*/
                            A.MODIFIER=@USER_ID,	/*最后更新人员*/
                            A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                            A.UPDATE_CONTROL_ID=SYS_GUID(),	/*并发控制字段*/
                            A.IS_ENABLE='1'
                           WHERE 1=1 AND  A.TOTAL_NO IS NULL
                            AND A.BILL_INFO_ID=@BILL_INFO_ID
                            AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID";
               result = Tools.SqlQueryParser.Update(sqlUp, dicData, tran, new string[] { "ACCRUAL_DATE", "RECEIPT_DATE", "ACCRUAL_BANK", "DISCOUNT_DAYS", "DEAL_DATE", "ACCRUAL_RATE", "BANK_SERIAL_NO", "ACCRUAL_AMOUNT", "USER_ID", "BILL_INFO_ID", "UPDATE_CONTROL_ID" });
               // Zero rows covers both a stale control id and a record already placed in a summary
               // (TOTAL_NO set); both are reported as a concurrency failure.
               if (result != 1)
               {
                   throw new ConcurrencyException("修改票据贴现失败");
               }
           }
           else
           {
               // A new GUID is made here rather than in SQL so the id can be returned to the
               // caller after the insert.
               dicData["BILL_DISCOUNT_ID"] = Tools.StringHelper.GetGUID();
               string sqlIn = @"                      
                         INSERT INTO  T_FI_DISCOUNT	/*票据贴现登记单*/
                          (
              	            BILL_DISCOUNT_ID,
              	            BILL_INFO_ID,
              	            ACCRUAL_DATE,
              	            RECEIPT_DATE,
              	            ACCRUAL_BANK,
              	            DISCOUNT_DAYS,
              	            DEAL_DATE,
              	            ACCRUAL_RATE,
              	            BANK_SERIAL_NO,
              	            ACCRUAL_AMOUNT,
              	            CREATOR,
                          	MODIFIER
                           )
                        VALUES
                        (
              	            @BILL_DISCOUNT_ID,	/*BILL_DISCOUNT_ID:票据贴现登记单ID*/
              	            @BILL_INFO_ID,	/*BILL_INFO_ID:票据ID*/
              	            TO_DATE(@ACCRUAL_DATE,'YYYY-MM-DD'),	/*ACCRUAL_DATE:贴现日期*/
              	            TO_DATE(@RECEIPT_DATE,'YYYY-MM-DD'),	/*RECEIPT_DATE:到帐日期*/
              	            @ACCRUAL_BANK,	/*ACCRUAL_BANK:贴现银行*/
              	            @DISCOUNT_DAYS,	/*DISCOUNT_DAYS:银行计息贴现期*/
                          	TO_DATE(@DEAL_DATE,'YYYY-MM-DD'),	/*DEAL_DATE:交票日期*/
                          	@ACCRUAL_RATE,	/*ACCRUAL_RATE:贴现率*/
                          	@BANK_SERIAL_NO,	/*BANK_SERIAL_NO:源*/
              	            @ACCRUAL_AMOUNT,	/*SALE_DISCOUNT_AMOUNT:销售折让金额*/
              	            @USER_ID,	/*CREATOR:创建人*/
                          	@USER_ID	/*MODIFIER:最后更新人员*/
                        )
                        ";
               // The string array names the dictionary keys bound as parameters; USER_ID is bound
               // once and fills both CREATOR and MODIFIER.
               result = Tools.SqlQueryParser.Update(sqlIn, dicData, tran, new string[] { "BILL_DISCOUNT_ID", "BILL_INFO_ID", "ACCRUAL_DATE", "RECEIPT_DATE", "ACCRUAL_BANK", "DISCOUNT_DAYS", "DEAL_DATE", "ACCRUAL_RATE", "BANK_SERIAL_NO", "ACCRUAL_AMOUNT", "USER_ID" });
               if (result != 1)
               {
                   throw new ConcurrencyException("新增票据贴现失败");
               }
           }

           // Any incoming BILL_STATE is replaced so the status update always receives the state
           // chosen by GetBillState for this step.
           if (dicData.ContainsKey("BILL_STATE"))
           {
               dicData.Remove("BILL_STATE");
           }
           dicData["BILL_STATE"] =GetBillState("贴现","持有");
           IDictionary<string, object> idicLocat = UpdateBillStatus(tran, dicData);
           // UpdateBillStatus reports success with "1" under the return-flag key; anything else
           // throws, leaving the discount write uncommitted in tran.
           if (idicLocat[MessageType.消息返回标记].ToString().Trim() != "1")
           {
               throw new DataAccessException("同步票据状态失败");
           }
           // The result carries the success flag, a user message and the discount id used, whether
           // it was edited or new.
           dicResult[MessageType.消息返回标记] = "1";
           dicResult[MessageType.用户提醒信息] = "票据贴现维护成功！";
           dicResult["BILL_DISCOUNT_ID"] = dicData["BILL_DISCOUNT_ID"];
           return dicResult;
       }
        /// <summary>
        /// Inserts one discount row per call for import, with the id generated by SYS_GUID() in
        /// SQL. It makes none of SaveDiscount's checks, so callers must pass dates already in
        /// YYYY-MM-DD and values that are already validated, with no receipt, endorsement or
        /// existing discount for the bill.
        /// </summary>
        public string DiscountImport(DbTransaction tran, IDictionary<string, string> dicData)
       {
           // A transaction is required; without one the method throws instead of running the
           // insert on its own.
           if (tran != null)
           {
               int result = 0;
               string sqlIn = @"                      
                         INSERT INTO  T_FI_DISCOUNT	/*票据贴现登记单*/
                          (
              	            BILL_DISCOUNT_ID,
              	            BILL_INFO_ID,
              	            ACCRUAL_DATE,
              	            RECEIPT_DATE,
              	            ACCRUAL_BANK,
              	            DISCOUNT_DAYS,
              	            DEAL_DATE,
              	            ACCRUAL_RATE,
              	            BANK_SERIAL_NO,
              	            ACCRUAL_AMOUNT,
              	            CREATOR,
                          	MODIFIER
                           )
                        VALUES
                        (
              	            SYS_GUID(),	/*BILL_DISCOUNT_ID:票据贴现登记单ID*/
              	            @BILL_INFO_ID,	/*BILL_INFO_ID:票据ID*/
              	            TO_DATE(@ACCRUAL_DATE,'YYYY-MM-DD'),	/*ACCRUAL_DATE:贴现日期*/
              	            TO_DATE(@RECEIPT_DATE,'YYYY-MM-DD'),	/*RECEIPT_DATE:到帐日期*/
              	            @ACCRUAL_BANK,	/*ACCRUAL_BANK:贴现银行*/
              	            @DISCOUNT_DAYS,	/*DISCOUNT_DAYS:银行计息贴现期*/
                          	TO_DATE(@DEAL_DATE,'YYYY-MM-DD'),	/*DEAL_DATE:交票日期*/
                          	@ACCRUAL_RATE,	/*ACCRUAL_RATE:贴现率*/
                          	@BANK_SERIAL_NO,	/*BANK_SERIAL_NO:源*/
              	            @ACCRUAL_AMOUNT,	/*SALE_DISCOUNT_AMOUNT:销售折让金额*/
              	            @USER_ID,	/*CREATOR:创建人*/
                          	@USER_ID	/*MODIFIER:最后更新人员*/
                        )
                        ";
               // BILL_DISCOUNT_ID is not bound because the SQL generates it, so the new id is not
               // returned to the caller.
               result = Tools.SqlQueryParser.Update(sqlIn, dicData, tran, new string[] { "BILL_INFO_ID", "ACCRUAL_DATE", "RECEIPT_DATE", "ACCRUAL_BANK", "DISCOUNT_DAYS", "DEAL_DATE", "ACCRUAL_RATE", "BANK_SERIAL_NO", "ACCRUAL_AMOUNT", "USER_ID" });
               if (result != 1)
               {
                   throw new ConcurrencyException("新增票据贴现失败");
               }
               // On success the count is always 1, so the returned string is "1".
               return result.ToString();
           }
           else
           {
               throw new ConcurrencyException("事物为空");
           }
       }
    }
}
