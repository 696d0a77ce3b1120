/*
 * Posts one bank-enterprise staging receipt (a T_IFR_VE_FI_Y2V_YQ row keyed by Y2V_YQ_ID) into
 * dealer funds inside the caller's transaction, then archives and deletes that staging row.
 * IncreaseAmountByBank validates the request dictionary and copies it into a working dictionary
 * with a derived business type. For CUST_TYPE other than C it updates balances through module
 * helpers, writes a fund log, copies the receipt into a draft (with ticket) or info (no ticket)
 * table and may mirror it into the VE schema. For C it writes a dealer account record and raises
 * T_VORG_CASHORG.REMAIN directly. Most writes check their row count and throw; the method never
 * commits or rolls back, so the caller owns the transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Collections;

using EVRILIO.DataAccess.Common.Finance;
using EVRILIO.Tools;
using EVRILIO.Tools.DataHandle;

namespace EVRILIO.DataAccess.Common.Finance
{
    /// <summary>
    /// 类   名：DDLRCashEnter
    /// 说   明：银企自动付款入账(新)
    /// </summary>
    public partial class DDLRCashEnter
    {
        /// <summary>
        /// 银企出账、小金库到账和冲账
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicData">参数</param>
        /// <returns>返回值</returns>
        public IDictionary<string, object> IncreaseAmountByBank(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Result dictionary, filled only on success; every failure leaves by exception, so a
            // caller that gets a return value can rely on the success flag being "1".
            IDictionary<string, object> htReturn = new Dictionary<string, object>();
            // Reused for the draft or info insert and later replaced with new builders for the
            // history insert and the staging delete.
            StringBuilder strBuilder = new System.Text.StringBuilder();
            int intResult = 0;
            // CUST_TYPE drives the rest of the method: "A" takes the dealer path, "C" takes the
            // else branch, and any other value is posted as "B".
            if (!dicData.ContainsKey("CUST_TYPE") || String.IsNullOrEmpty(dicData["CUST_TYPE"]))
            {
                throw new EVRILIO.Tools.DataAccessException("客户类型为空");
            }
            if (!dicData.ContainsKey("DLR_ID") || String.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new EVRILIO.Tools.DataAccessException("专营店ID字段为空");
            }
            // Only CUST_TYPE "A" must supply an account code and cash type here, since the A path
            // writes them into balances and account rows.
            if (dicData["CUST_TYPE"] == "A")
            {
                if (!dicData.ContainsKey("DLR_ACCOUNT_CODE") || String.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
                {
                    throw new EVRILIO.Tools.DataAccessException("账户字段为空");
                }
                if (!dicData.ContainsKey("PURCASH_TYPE_ID") || String.IsNullOrEmpty(dicData["PURCASH_TYPE_ID"]))
                {
                    throw new EVRILIO.Tools.DataAccessException("资金类型字段为空");
                }
            }
            // UPDATE_CONTROL_ID is the staging row's concurrency token; the history insert and
            // delete at the end match on it, so a stale value makes them affect zero rows.
            if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || String.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
            {
                throw new EVRILIO.Tools.DataAccessException("银企并发控制字段为空");
            }
            if (!dicData.ContainsKey("TRAN_AMOUNT") || String.IsNullOrEmpty(dicData["TRAN_AMOUNT"]))
            {
                throw new EVRILIO.Tools.DataAccessException("金额为空");
            }

            // The parsed amount is used only for this range check; later SQL reads the amount from
            // the staging row or binds the original string.
            decimal TRAN_AMOUNT = dicData["TRAN_AMOUNT"].ToString().Trim().ToDecimal();
            // Zero and negative amounts are rejected, so "0.00" or "-5" stops the posting before
            // any write.
            if (TRAN_AMOUNT <= 0)
            {
                throw new EVRILIO.Tools.DataAccessException("金额异常");
            }
            if (!dicData.ContainsKey("Y2V_YQ_ID") || String.IsNullOrEmpty(dicData["Y2V_YQ_ID"]))
            {
                throw new EVRILIO.Tools.DataAccessException("单据ID为空");
            }
            //处理入账金额
            IDictionary<string ,string > dicNew=new Dictionary<string ,string >(dicData.Count);
            // Copies into dicNew so the extra keys and the CUST_TYPE rewrite do not change the
            // caller's dictionary; null values become empty strings.
            foreach(KeyValuePair<string,string> kv in dicData)
            {
                dicNew[kv.Key]=kv.Value==null?string.Empty:kv.Value.ToString();
            }

            dicNew["RELATE_TYPE"] = "3";//来源类型:银企接口
            dicNew["BUSINESS_DATE"] = DateTime.Now.ToString("yyyy-MM-dd");
            // The receipt id doubles as the account-record id, which later lets the VE mirror
            // inserts find the draft or info row by that id.
            dicNew["DLR_ACCOUNT_R_ID"] = dicData["Y2V_YQ_ID"];
            // Example: CUST_TYPE "C" gives AT; "A" with AUTO_MANUAL "A" gives AI; "A" with
            // AUTO_MANUAL missing or anything else gives EC.
            if (dicNew.ContainsKey("CUST_TYPE") && dicNew["CUST_TYPE"] != "A")
            {
                dicNew["BUSINESS_TYPE"] = "AT"; //大客户上账
                dicNew["REMARK"] = "大客户上账";
            }
            else
            {
                if (dicNew.ContainsKey("AUTO_MANUAL") && dicNew["AUTO_MANUAL"] == "A")
                {
                    dicNew["BUSINESS_TYPE"] = "AI"; //自动
                    dicNew["REMARK"] = "银企自动上账";
                }
                else
                {
                    dicNew["BUSINESS_TYPE"] = "EC"; //银企
                    dicNew["REMARK"] = "银企手动上账";
                }
            }
            IDictionary<string, string> htPara = null;
            // Shared by both branches: IsDlr validates the dealer and UpdateToBillInfo handles
            // ticket receipts after the branch.
            DPubFunFinance dm = new DPubFunFinance();
            if (dicNew["CUST_TYPE"] != "C")  //小金库不做经销商过滤
            {
                DFundHandleV_New fundHandle = new DFundHandleV_New();
                DFundLog fundLog = new DFundLog();
                // Only CUST_TYPE "A" changes balances through module helpers; other non-C types
                // skip straight to logging as "B".
                if (dicNew.ContainsKey("CUST_TYPE") && dicNew["CUST_TYPE"] == "A")
                {
                    if (!dm.IsDlr(tran, dicNew))
                    {
                        throw new EVRILIO.Tools.DataAccessException("专营店非法");
                    }
                    // MODEL_NAME selects the balance update: VE adds to the dealer cash balance,
                    // PA updates the dealer account by dealer and brand, anything else aborts. A
                    // missing MODEL_NAME key throws KeyNotFoundException from the indexer.
                    switch (dicNew["MODEL_NAME"].ToString().Trim())
                    {
                        case "VE":
                            if (!fundHandle.AddDlrAmount(tran, dicNew))
                            {
                                throw new EVRILIO.Tools.DataAccessException("累加专营店现金余额失败");
                            }
                            break;
                        case "PA":
                            DDLRAccountManage ddlDM = new DDLRAccountManage();
                            if (!ddlDM.UpdateDlrAccountByDlrIDAndBrand(tran, dicNew))
                            {
                                // Thrown with no message, unlike the other failures.
                                throw new EVRILIO.Tools.DataAccessException();
                            }
                            break;
                        default:
                            throw new EVRILIO.Tools.DataAccessException("不支持的模块");
                    }
                }
                else
                {
                    // Only dicNew is rewritten; later parameter sets built from dicData still
                    // carry the caller's original CUST_TYPE.
                    dicNew["CUST_TYPE"] = "B"; //网络
                }
                // Runs for both A and B receipts after any balance update, so the log sees the
                // final CUST_TYPE and BUSINESS_TYPE.
                if (!fundLog.AddBankFundLog(tran, dicNew))
                {
                    throw new EVRILIO.Tools.DataAccessException("新增日志失败");
                }
                // Parameters come from dicData, not dicNew, so only the caller's values for these
                // five keys reach the SQL.
                htPara = dicData.DicFilterToNew("DLR_ID,USER_ID,Y2V_YQ_ID,DLR_ACCOUNT_CODE,PURCASH_TYPE_ID");
                // A non-blank TICKET_NO sends the receipt to the draft table (class P2), otherwise
                // to the info table (P1). Each insert also filters the staging row on TICKET_NO
                // being set or not, so a dictionary that disagrees with the staging row inserts
                // zero rows and fails the count check.
                if (dicNew.ContainsKey("TICKET_NO") && !String.IsNullOrEmpty(dicNew["TICKET_NO"]))
                {
                    // Copies the staging row into the draft table with id = Y2V_YQ_ID and audit
                    // status '2'. COMP_CODE falls back to the enabled host-account mapping for the
                    // receiving PV account.
                    strBuilder.Append(@"INSERT INTO T_VE_BU_DLR_ACCOUNT_R_DRAFT
               (DLR_ACCOUNT_R_DRAFT_ID, DLR_ID, PURCASH_TYPE_ID, BUSINESS_TYPE, TRAN_AMOUNT, BUSINESS_DATE, REMARK, 
                PV_BANK, PV_ACCOUNT, BANK_NUMBER, DLR_NAME, 
                DLR_ACCOUNT, OUT_TICKET_BANK, COMP_CODE, TICKET_NO, RECEIVE_TICKET_DATE, OUT_TICKET_DATE, END_TICKET_DATE, 
                IS_OUT_TICKET_MAN, TICKET_TYPE, CAR_BRAND_CODE, CREATOR, MODIFIER,  AUDIT_STATUS, AUDIT_DATE, BUSINESS_CLASS,MODEL_NAME)
               SELECT 	 A.Y2V_YQ_ID,	/*序号*/
               @DLR_ID,@PURCASH_TYPE_ID,'EC',
               A.TRAN_AMOUNT,	/*金额*/
	          A.BUSINESS_DATE , /* TRUNC(SYSDATE) A.BUSINESS_DATE,	交易日期*/
	           A.REMARK,	/*备注*/	 
               A.PV_BANK_NAME,	/*PV银行名称*/
	           A.PV_ACCOUNT,	/*PV银行账号*/
               A.BANK_NUMBER,	/*银行流水号*/
               A.BILLOPENNAME,	/*出票人*/  
               A.INVACCOUNT,	/*转出银行账号*/
	           A.INVBANKNAME,	/*转出银行名称*/  
	           NVL(A.COMP_CODE,(SELECT AC.TOPORGNO FROM T_VE_BU_HOST_ACCOUNTNO AC WHERE  AC.IS_ENABLE='1' AND   AC.HOST_ACCOUNT=A.PV_ACCOUNT)),	/*公司代码*/	 
	           A.TICKET_NO,	/*票据号码*/
	           A.RECEIVE_TICKET_DATE,	/*收票日期*/
	           A.OUT_TICKET_DATE,	/*出票日期*/
	           A.END_TICKET_DATE,	/*到期日*/  
                 A.IS_OUT_TICKET_MAN,	/*是否出票人*/
                 '1',  
	        @DLR_ACCOUNT_CODE,	/*账户*/
	        @USER_ID,
	        @USER_ID,
                '2',sysdate,'P2',MODEL_NAME
                FROM 	T_IFR_VE_FI_Y2V_YQ A 	/*银企接口*/
                WHERE A.TICKET_NO IS NOT NULL AND A.Y2V_YQ_ID=@Y2V_YQ_ID ");
                    // The staging row is unique by Y2V_YQ_ID, so exactly one inserted row is
                    // expected. dicData must contain StaticConstant.UNIQUE_FLAG, or the indexer
                    // throws.
                    intResult = DBVairable.UpdateDataByVairableWithTrans(strBuilder.ToString(), htPara, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                    if (intResult != 1)
                    {
                        throw new EVRILIO.Tools.ConcurrencyException("上账后同步到资金记录表失败");
                    }
                    // Mirroring into the VE schema happens only for the VE module and a
                    // one-character cash type id; for example "1" qualifies and "10" does not.
                    if (dicNew["MODEL_NAME"].ToString().Trim() == "VE" && dicData["PURCASH_TYPE_ID"].Trim().Length == 1
                        )
                    {
                        // Reads back the draft row just inserted, so it must run after that
                        // insert. ORGID is mapped through OLD_DLR_ID, OPERTYPE is the derived
                        // BUSINESS_TYPE spliced in as a literal, and NOTE keeps the first 100
                        // characters of the remark.
                        string strVESQL = @"INSERT INTO VE.LS_T_VORG_DEALERACCOUNT_R
              (CHANGEID,
               ORGID,
               CHANGE_ORGID,
               BILLID,
               OPERTYPE,
               CASH,
               PAYTYPE,
               NOTE,
               INDATE,
               AUSTATUS,
               ACCOUNTID,
               SENDID,
               CICASH,
               BILLTYPE,
               CDATE,
               CUSERID,
               MDATE,
               MUSERID,
               STATUS,
               PV_BANK_NAME,
               PV_ACCOUNT,
               CASH_TYPE_NO,
               OUT_DATE,
               END_DATE,
               TICKET_RECEIVE_DATE,
               TICKET_NO,
               BILL_STATUS,
               OFFSETSTATUS,
               SUBDLRORDERID,
               BANK_TRAN_SERIAL,
               OUT_BANK_NAME,
               STATE,
               ISTRANS,
               BILLCLASS,
               BILLOPENNAME,
               SC_ID,
               CAR_BRAND_CODE)
              SELECT VE.SQ_LS_VORG_DEALERACCOUNT_R.NEXTVAL,
                     (SELECT O.OLD_DLR_ID
                        FROM T_MDM_ORG_DLR O
                       WHERE O.DLR_ID = R.DLR_ID),
                     NULL,
                     NULL,
                     '" + dicNew["BUSINESS_TYPE"] + @"',
                     R.TRAN_AMOUNT,
                      'A',
                     SUBSTR(R.REMARK, 1, 100),
                    R.BUSINESS_DATE, /*R.BUSINESS_DATE,TRUNC(SYSDATE)*/
                     '2', 
                     NULL,
                     NULL,
                     NULL,
                     NULL,
                     R.BUSINESS_DATE, /*SYSDATE,*/
                     NULL,
                     R.AUDIT_DATE, /*SYSDATE,*/
                     NULL,
                     '1',
                     R.PV_BANK,
                     R.PV_ACCOUNT,
                     'P2',
                     OUT_TICKET_DATE,
                     END_TICKET_DATE,
                     RECEIVE_TICKET_DATE,
                     TICKET_NO,
                     '1',
                     '0',
                     NULL,
                     R.BANK_NUMBER,
                     OUT_TICKET_BANK,
                     NULL,
                     IS_OUT_TICKET_MAN,
                     TICKET_TYPE,
                     DLR_NAME,
                     R.DLR_ACCOUNT_R_DRAFT_ID,
                     R.CAR_BRAND_CODE
                FROM T_VE_BU_DLR_ACCOUNT_R_DRAFT R
               WHERE 1=1";
                        SqlQueryParser sqlp = new SqlQueryParser();
                        sqlp.Sql(strVESQL);
                        // WHERE 1=1 lets this keyed fragment be appended with AND; it binds
                        // Y2V_YQ_ID, which equals the draft row id.
                        sqlp.Sql("Y2V_YQ_ID", " AND R.DLR_ACCOUNT_R_DRAFT_ID = @Y2V_YQ_ID", DbDataType.VarChar);
                        // Parameters come from dicData; exactly one mirrored row is required.
                        intResult = sqlp.Update(dicData, tran);
                        if (intResult != 1)
                        {
                            throw new EVRILIO.Tools.ConcurrencyException("上账后同步到资金记录表失败");
                        }
                    }

                }
                else
                {
                    // Unlike the draft path, the stored BUSINESS_TYPE comes from the staging
                    // MODEL_NAME: VE stores EC and PA stores '10', whatever AI/EC/AT was derived
                    // above.
                    strBuilder.Append(@"INSERT INTO T_VE_BU_DLR_ACCOUNT_R_INFO
         (DLR_ACCOUNT_R_INFO_ID, DLR_ID, PURCASH_TYPE_ID, BUSINESS_TYPE, TRAN_AMOUNT, BUSINESS_DATE, REMARK, PV_BANK, PV_ACCOUNT, 
          BANK_NUMBER, DLR_NAME, DLR_ACCOUNT, DLR_BANK, COMP_CODE,  CAR_BRAND_CODE, CREATOR, MODIFIER, 
          AUDIT_STATUS, AUDIT_DATE, BUSINESS_CLASS,MODEL_NAME)
         SELECT 	 A.Y2V_YQ_ID,	/*序号*/
         @DLR_ID,@PURCASH_TYPE_ID,DECODE(MODEL_NAME,'VE','EC','PA','10',''),
         A.TRAN_AMOUNT,	/*金额*/
	     A.BUSINESS_DATE ,	/*交易日期 TRUNC(SYSDATE) A.BUSINESS_DATE*/
	     A.REMARK,	/*备注*/	 
         A.PV_BANK_NAME,	/*PV银行名称*/
	     A.PV_ACCOUNT,	/*PV银行账号*/  
         A.BANK_NUMBER,	/*银行流水号*/
         A.BILLOPENNAME,	/*出票人*/  
         A.INVACCOUNT,	/*转出银行账号*/
	     A.INVBANKNAME,	/*转出银行名称*/  
	     A.COMP_CODE,	/*公司代码*/	 
	     @DLR_ACCOUNT_CODE,	/*账户*/
	     @USER_ID,
	     @USER_ID,
         '2',sysdate,'P1',MODEL_NAME 
         FROM 	T_IFR_VE_FI_Y2V_YQ A 	/*银企接口*/
         WHERE A.TICKET_NO IS NULL AND A.Y2V_YQ_ID=@Y2V_YQ_ID ");
                    // Same rule as the draft insert: exactly one staging row without a ticket must
                    // match.
                    intResult = DBVairable.UpdateDataByVairableWithTrans(strBuilder.ToString(), htPara, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                    if (intResult != 1)
                    {
                        throw new EVRILIO.Tools.ConcurrencyException("上账后同步到资金记录表失败");
                    }
                    if (dicNew["MODEL_NAME"].ToString().Trim() == "VE" && dicData["PURCASH_TYPE_ID"].Trim().Length == 1
                        )
                    {
                        // Same VE mirror as the draft path but reads the info row, sets
                        // CASH_TYPE_NO 'P1' and leaves every ticket column NULL.
                        string strVESQL = @"INSERT INTO VE.LS_T_VORG_DEALERACCOUNT_R
              (CHANGEID,
               ORGID,
               CHANGE_ORGID,
               BILLID,
               OPERTYPE,
               CASH,
               PAYTYPE,
               NOTE,
               INDATE,
               AUSTATUS,
               ACCOUNTID,
               SENDID,
               CICASH,
               BILLTYPE,
               CDATE,
               CUSERID,
               MDATE,
               MUSERID,
               STATUS,
               PV_BANK_NAME,
               PV_ACCOUNT,
               CASH_TYPE_NO,
               OUT_DATE,
               END_DATE,
               TICKET_RECEIVE_DATE,
               TICKET_NO,
               BILL_STATUS,
               OFFSETSTATUS,
               SUBDLRORDERID,
               BANK_TRAN_SERIAL,
               OUT_BANK_NAME,
               STATE,
               ISTRANS,
               BILLCLASS,
               BILLOPENNAME,
               SC_ID,
               CAR_BRAND_CODE)
              SELECT VE.SQ_LS_VORG_DEALERACCOUNT_R.NEXTVAL,
                     (SELECT O.OLD_DLR_ID
                        FROM T_MDM_ORG_DLR O
                       WHERE O.DLR_ID = R.DLR_ID),
                     NULL,
                     NULL,
                     '" + dicNew["BUSINESS_TYPE"] + @"',
                     R.TRAN_AMOUNT,
                     'A',
                     SUBSTR(R.REMARK, 1, 100),
                     R.BUSINESS_DATE,/* R.BUSINESS_DATE,TRUNC(SYSDATE) */
                     '2',
                     NULL,
                     NULL,
                     NULL,
                     NULL,
                      R.BUSINESS_DATE,
                     NULL,
                     R.AUDIT_DATE,
                     NULL,
                     '1',
                     R.PV_BANK,
                     R.PV_ACCOUNT,
                     'P1',
                     NULL,
                     NULL,
                     NULL,
                     NULL,
                     '1',
                     '0',
                     NULL,
                     R.BANK_NUMBER,
                     NULL,
                     NULL,
                     NULL,
                     NULL,
                     NULL,
                     R.DLR_ACCOUNT_R_INFO_ID,
                     R.CAR_BRAND_CODE
                FROM T_VE_BU_DLR_ACCOUNT_R_INFO R
               WHERE 1=1";
                        SqlQueryParser sqlp = new SqlQueryParser();
                        sqlp.Sql(strVESQL);
                        // Matches the info row by the receipt id it was given on insert.
                        sqlp.Sql("Y2V_YQ_ID", " AND R.DLR_ACCOUNT_R_INFO_ID=@Y2V_YQ_ID", DbDataType.VarChar);
                        intResult = sqlp.Update(dicData, tran);
                        if (intResult != 1)
                        {
                            throw new EVRILIO.Tools.ConcurrencyException("上账后同步到资金记录表失败");
                        }
                    }

                }
                // For one-character cash types, the remitter's bank account is registered once per
                // account number, account name and module.
                if (dicData["PURCASH_TYPE_ID"].Trim().Length == 1)
                {
                    htPara = dicData.DicFilterToNew("INVACCOUNT,INVUNAME,MODEL_NAME,USER_ID");
                    SqlQueryParser sqlp = new SqlQueryParser();
                    // Only enabled rows count, so a disabled registration leads to a new row
                    // rather than being re-enabled.
                    sqlp.Sql(@"SELECT *  FROM T_VE_BU_DLR_ACCOUNTNO T  WHERE  1=1 AND T.IS_ENABLE='1' ");
                    sqlp.Sql("INVACCOUNT", " AND T.INV_ACCOUNT=@INVACCOUNT ", DbDataType.VarChar);
                    sqlp.Sql("INVUNAME", " AND T.INVUNAME=@INVUNAME", DbDataType.VarChar);
                    sqlp.Sql("MODEL_NAME", " AND T.MODEL_NAME=@MODEL_NAME", DbDataType.VarChar);
                    DataTable dtCheckResult = sqlp.Query(htPara,null);
                    // An empty result means the remitter is not registered yet.
                    if (dtCheckResult.Rows.Count <= 0)
                    {
                        // Values come from dicData, so CUST_TYPE is the caller's original value,
                        // not the "B" written into dicNew.
                        htPara = dicData.DicFilterToNew("INVUNAME,INVACCOUNT,CASH_TYPE,USER_ID,DLR_ACCOUNT_CODE,MODEL_NAME,DLR_ID,CUST_TYPE");
                        // Fills ACCOUNT_TYPE from CASH_TYPE, CAR_BRAND_CODE from DLR_ACCOUNT_CODE
                        // and CUST_ID from the dealer id; both ids come from SYS_GUID().
                        string strSQL = @"INSERT INTO T_VE_BU_DLR_ACCOUNTNO
                (ACCOUNTNO_ID, /*银行帐号ID*/
                 INVUNAME, /*开户名*/
                 INV_ACCOUNT, /*开户帐号*/
                 ACCOUNT_TYPE, /*帐号类型*/
                 CREATED_DATE, /*创建时间*/
                 CREATOR, /*创建人*/
                 MODIFIER, /*最后更新人员*/
                 CAR_BRAND_CODE, /*车辆品牌编码*/
                 MODEL_NAME,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID /*更新控制ID*/
                ,CUST_ID
               ,CUST_TYPE
                )
              VALUES
                (SYS_GUID(),
                 @INVUNAME,
                 @INVACCOUNT,                 
                 @CASH_TYPE,
                 SYSTIMESTAMP,
                 @USER_ID,
                 @USER_ID,
                 @DLR_ACCOUNT_CODE,
                 @MODEL_NAME,
                 '1',
                 SYS_GUID()
                 ,@DLR_ID
                 ,@CUST_TYPE
                  )";
                        intResult = SqlQueryParser.Update(strSQL, htPara, tran, "INVUNAME", "INVACCOUNT", "CASH_TYPE",
                            "USER_ID", "DLR_ACCOUNT_CODE", "MODEL_NAME", "DLR_ID", "CUST_TYPE");
                    }
                }
            }
            else
            {
                // The C path also requires a valid dealer before any write.
                if (!dm.IsDlr(tran, dicNew))
                {
                    throw new EVRILIO.Tools.DataAccessException("专营店非法");
                }
                IDictionary<string, string> dictParams = new Dictionary<string, string>();
                // The chosen cash type is looked up among the allowed types; the check below
                // rejects only a returned table with no rows.
                dictParams["CASHTYPEID"] = dicNew["PURCASH_TYPE_ID"];//资金类型
                DataTable dp2 = SQLPuchTypeINFI(dictParams);
                if (dp2 != null && dp2.Rows.Count <= 0)
                {
                    //资金类型不为英菲尼迪的时退出
                    throw new EVRILIO.Tools.ConcurrencyException("选择的现金账户 为非英菲尼迪的！");
                }
                // In Oracle, NEXTVAL used twice in one row yields the same value, so CHANGEID and
                // SENDID share one sequence number.
                string sql = "INSERT INTO T_VORG_DEALERACCOUNT_R(CHANGEID,ACCOUNTID,SENDID,OPERTYPE,ORGID,CASH, " +
                    "MDATE,PAYTYPE,INDATE,AUSTATUS,NOTE,PV_BANK_NAME,PV_ACCOUNT,TICKET_RECEIVE_DATE,OUT_DATE,END_DATE,CASH_TYPE_NO," +
                    "TICKET_NO,BANK_TRAN_SERIAL,ISTRANS,BILLCLASS,STATE,CASHTYPEID,REMAIN) SELECT SQ_VORG_DEALERACCOUNT_R.NEXTVAL,'',SQ_VORG_DEALERACCOUNT_R.NEXTVAL,'EC',@DLR_ID,";
                // NOTE becomes "[上账者:" + USER_NAME + "]" + trimmed remark + "[" + SENDID + "]".
                sql = sql + "TRAN_AMOUNT,SYSDATE,'A',TRUNC(SYSDATE),'2','[上账者:' || @USER_NAME || ']' || RTRIM(REMARK) || '[' || SENDID || ']',PV_BANK_NAME,PV_ACCOUNT,RECEIVE_TICKET_DATE,OUT_TICKET_DATE,END_TICKET_DATE,";
                // CASH_TYPE_NO is P1 without a ticket and P2 with one, the same classes as the
                // non-C paths.
                sql += "DECODE(TICKET_NO,NULL,'P1','P2'),TICKET_NO,BANK_NUMBER,IS_OUT_TICKET_MAN,'1','030006'";
                // REMAIN records the balance before this posting, or 0 when no active cash-org row
                // exists. Example: balance 500 and amount 200 store 500 here, and the update below
                // makes the balance 700.
                sql = sql + ",@PURCASH_TYPE_ID,NVL((SELECT NVL(REMAIN,0) FROM T_VORG_CASHORG CS WHERE CS.STATUS='1' "
                                      + "                          AND CS.ORGID=@DLR_ID AND CS.CASHTYPEID=@PURCASH_TYPE_ID),0)";
                sql = sql + " FROM T_IFR_VE_FI_Y2V_YQ WHERE Y2V_YQ_ID=@Y2V_YQ_ID";
                SqlQueryParser txsql = new SqlQueryParser();
                // Exactly one staging row must be copied; USER_NAME is bound from dicNew, so a
                // missing key reaches the SQL as absent.
                intResult = DBVairable.UpdateDataByVairableWithTrans(sql, dicNew.DicFilterToNew("DLR_ID,USER_NAME,PURCASH_TYPE_ID,Y2V_YQ_ID"), dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (intResult != 1)
                {
                    throw new EVRILIO.Tools.ConcurrencyException("新增专营店银行到款记录失败！");
                }
                // One parser is cleared and reused for the existence check, the optional insert
                // and the balance update.
                txsql.Clear();
                txsql.Sql("SELECT 1 FROM T_VORG_CASHORG CS WHERE CS.STATUS='1' ");
                txsql.Sql("DLR_ID", " AND CS.ORGID=@DLR_ID ", DbDataType.VarChar);
                txsql.Sql("PURCASH_TYPE_ID", " AND CS.CASHTYPEID=@PURCASH_TYPE_ID", DbDataType.VarChar);
                // Checks for an active cash-org row for this dealer and cash type; the update
                // below needs one.
                DataTable dtExsit = txsql.Query(dicNew, tran);
                if (dtExsit == null || dtExsit.Rows.Count <= 0)
                {
                    txsql.Clear();
                    // Creates the missing cash-org row with creator and modifier '1'; REMAIN is
                    // not set, which is why the update wraps it in NVL.
                    txsql.Sql("INSERT INTO T_VORG_CASHORG(\r\n                             CASHORGID,ORGID,CASHTYPEID,\r\n                             CDATE,CUSERID,MDATE,MUSERID)");
                    txsql.Sql(" VALUES(SQ_VORG_CASHORG.NEXTVAL");
                    txsql.Sql("DLR_ID", ", @DLR_ID ", DbDataType.VarChar);
                    txsql.Sql("PURCASH_TYPE_ID", " ,@PURCASH_TYPE_ID", DbDataType.VarChar);
                    txsql.Sql(",SYSDATE,'1',SYSDATE,'1')");
                    intResult = txsql.Update(dicNew, tran);
                    if (intResult != 1)
                    {
                        throw new EVRILIO.Tools.ConcurrencyException("资金记录初始化失败");
                    }
                }
                txsql.Clear();
                txsql.Sql("UPDATE T_VORG_CASHORG CS SET MDATE=SYSDATE");
                // Adds the amount to the balance; NVL makes a new row start from 0. The amount is
                // bound from dicNew as the original string.
                txsql.Sql("TRAN_AMOUNT", ",REMAIN=NVL(REMAIN,0) + @TRAN_AMOUNT", DbDataType.VarChar);
                txsql.Sql(" WHERE 1=1");
                txsql.Sql("DLR_ID", " AND CS.ORGID=@DLR_ID ", DbDataType.VarChar);
                txsql.Sql("PURCASH_TYPE_ID", " AND CS.CASHTYPEID=@PURCASH_TYPE_ID", DbDataType.VarChar);
                // Exactly one active row must change; two active rows for the same dealer and cash
                // type would also fail this check.
                intResult = txsql.Update(dicNew, tran);
                if (intResult != 1)
                {
                    throw new EVRILIO.Tools.ConcurrencyException("银行到款上账失败！");
                }

                // Records the remitter's account name and number against the dealer with CUSTTYPE
                // 'A' and the chosen cash type.
                sql = "INSERT INTO T_VCTM_ACCOUNTS (ACCOUNTID,BANKID,CUSTID,BANKNAME,INVUNAME,INVACCOUNT,CUSTTYPE,CDATE,CUSERID,STATUS,CASHTYPEID) " +
                       "SELECT SQ_VCTM_ACCOUNTS.NEXTVAL,NULL,";
                sql = sql + "@DLR_ID,NULL,INVUNAME,INVACCOUNT,'A',SYSDATE,'1','1' ,@PURCASH_TYPE_ID ";

                sql = sql + " FROM T_IFR_VE_FI_Y2V_YQ WHERE Y2V_YQ_ID=@Y2V_YQ_ID";
                txsql.Clear();
                intResult = DBVairable.UpdateDataByVairableWithTrans(sql, dicNew.DicFilterToNew("DLR_ID,PURCASH_TYPE_ID,Y2V_YQ_ID"), dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);

            }
            //开票返回
            if (dicNew.ContainsKey("TICKET_NO") && dicNew["TICKET_NO"].ToString().Trim() != string.Empty)
            {
                // Ticket receipts from every branch are also passed to UpdateToBillInfo; a return
                // flag other than "1" aborts with its user message.
                IDictionary<string, object> ht = dm.UpdateToBillInfo(tran, dicNew);
                if (ht[MessageType.消息返回标记].ToString() != "1")
                {
                    throw new EVRILIO.Tools.DataAccessException(ht[MessageType.用户提醒信息].ToString());

                }
            }
            /***********************处理银企账历史表**************************************/
            if (dicNew.ContainsKey("UPDATE_CONTROL_ID"))
            {
                dicNew.Remove("UPDATE_CONTROL_ID");
            }
            dicNew["UPDATE_CONTROL_ID"] = dicData["UPDATE_CONTROL_ID"].ToString().Trim();
            // Parameters come from dicData. CAR_BRAND_CODE in history takes the account code and
            // CASH_TYPE takes the cash type id.
            htPara = dicData.DicFilterToNew("Y2V_YQ_ID,UPDATE_CONTROL_ID,DLR_ACCOUNT_CODE,DLR_ID,PURCASH_TYPE_ID,MODEL_NAME");
            // The history insert must come before the delete, because it selects from the staging
            // row.
            strBuilder = new StringBuilder();
            //备份到历史表
            strBuilder.Append(@"INSERT INTO T_IFR_VE_FI_Y2V_YQ_HIS
                 (Y2V_YQ_ID, SENDID, BUSINESS_DATE, REMARK, TRAN_AMOUNT, INVUNAME, INVACCOUNT, INVBANKNAME, PV_BANK_NAME, PV_ACCOUNT, TICKET_NO, 
                 RECEIVE_TICKET_DATE, OUT_TICKET_DATE, END_TICKET_DATE, CAR_BRAND_CODE, HANDLE_FLAG, BANK_NUMBER, TICKET_STATE, 
                 IS_OUT_TICKET_MAN, BILLOPENNAME, COMP_CODE, IFSTATUS, CREATOR, CREATED_DATE, MODIFIER, LAST_UPDATED_DATE, IS_ENABLE, UPDATE_CONTROL_ID, MODEL_NAME,DLR_ID,CASH_TYPE)
               SELECT Y2V_YQ_ID, SENDID, BUSINESS_DATE, REMARK, TRAN_AMOUNT, INVUNAME, INVACCOUNT, INVBANKNAME, PV_BANK_NAME, PV_ACCOUNT, TICKET_NO, 
               RECEIVE_TICKET_DATE, OUT_TICKET_DATE, END_TICKET_DATE, @DLR_ACCOUNT_CODE, HANDLE_FLAG, BANK_NUMBER, TICKET_STATE, 
               IS_OUT_TICKET_MAN, BILLOPENNAME, COMP_CODE, '2', CREATOR, CREATED_DATE, MODIFIER, SYSDATE, IS_ENABLE, UPDATE_CONTROL_ID
               ,@MODEL_NAME,@DLR_ID,@PURCASH_TYPE_ID
               FROM T_IFR_VE_FI_Y2V_YQ AA WHERE Y2V_YQ_ID=@Y2V_YQ_ID AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
                AND NOT EXISTS(SELECT 1 FROM T_IFR_VE_FI_Y2V_YQ_HIS BB WHERE BB.SENDID=AA.SENDID)
            ");
            // Zero rows means the staging row's UPDATE_CONTROL_ID changed or a history row with
            // the same SENDID already exists, so a receipt cannot be archived twice.
            intResult = DBVairable.UpdateDataByVairableWithTrans(strBuilder.ToString(), htPara, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            if (intResult != 1)
            {
                throw new EVRILIO.Tools.ConcurrencyException("银企上账后备份到历史表失败,请确认是否重复上账");
            }
            //删除银企表数据
            htPara = dicData.DicFilterToNew("Y2V_YQ_ID,UPDATE_CONTROL_ID");
            // Removes the staging row only with the same id and concurrency token; this must be
            // last, since every earlier insert selects from it.
            strBuilder = new StringBuilder();
            strBuilder.Append(@"DELETE T_IFR_VE_FI_Y2V_YQ WHERE Y2V_YQ_ID=@Y2V_YQ_ID  AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            intResult = DBVairable.UpdateDataByVairableWithTrans(strBuilder.ToString(), htPara, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            if (intResult != 1)
            {
                throw new EVRILIO.Tools.ConcurrencyException("银企上账后备份到历史表失败");
            }
            htReturn[MessageType.消息返回标记] = "1";
            htReturn[MessageType.用户提醒信息] = "上账成功！";
            // AMOUNT is the caller's original amount string, not the parsed decimal.
            htReturn["AMOUNT"] = dicNew["TRAN_AMOUNT"];
            return htReturn;
        }
    }
}
