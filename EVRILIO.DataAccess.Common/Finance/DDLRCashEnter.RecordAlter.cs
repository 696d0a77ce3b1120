/*
 * Updates one dealer account record inside the caller's transaction, with every input read from a
 * string dictionary that the method also changes in place. It first checks the required keys and
 * fills defaults. It then derives the fund type from BUSINESS_CLASS when none is given and rejects
 * a bad OFFSETSTATUS. After that it branches on brand: the default path picks a draft or info
 * table by MODEL_NAME, BUSINESS_TYPE and the presence of a ticket number, then runs a
 * parameterized UPDATE guarded by the UPDATE_CONTROL_ID token. The INFI path builds a literal
 * UPDATE of T_VORG_DEALERACCOUNT_R with values passed through EscapeSqlLiteral, and adds record
 * and dealer filters through SqlQueryParser. Every path that updates zero rows throws
 * ConcurrencyException; success returns the record id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data.Common;
using System.Data;

namespace EVRILIO.DataAccess.Common.Finance
{
    public partial class DDLRCashEnter
    {
        #region 函数 AlterDlrAmountRecort 经销商账户记录修改
        //经销商账户记录修改
        public string AlterDlrAmountRecort(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Each path below appends exactly one UPDATE to sbSql and runs it once, so the builder
            // never holds more than one statement per call.
            StringBuilder sbSql = new StringBuilder();
            int intResult = 0;
            // Only the exact, case-sensitive value "INFI" selects the infi path. A missing BRAND
            // key or any other value, such as "infi", keeps the default "this" path.
            string BRAND = "this";
            if (dicData.ContainsKey("BRAND") && dicData["BRAND"] == "INFI")
            {
                BRAND = "infi";
            }
            // The record id is required on both paths because it is the key in every WHERE clause
            // and is also the method's return value.
            if ((!dicData.ContainsKey("DLR_ACCOUNT_R_ID")) || (string.IsNullOrEmpty(dicData["DLR_ACCOUNT_R_ID"])))
            {
                throw new DataAccessException("记录ID为空，不合法");
            }
            // On the "this" path USER_ID is bound to MODIFIER. The infi SQL writes a fixed CUSERID
            // of '1' instead, so there the key is checked but its value is not stored.
            if ((!dicData.ContainsKey("USER_ID")) || (string.IsNullOrEmpty(dicData["USER_ID"])))
            {
                throw new DataAccessException("操作人为空，不合法");
            }
            // The concurrency token is required only on the "this" path, because only those UPDATE
            // statements compare UPDATE_CONTROL_ID in their WHERE clause.
            if (BRAND == "this")
            {
                if ((!dicData.ContainsKey("UPDATE_CONTROL_ID")) || (string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"])))
                {
                    throw new DataAccessException("并发控制字段为空，不合法");
                }
            }
            // This runs after the required-key checks but before any defaults are filled, so it
            // sees only the keys the caller actually supplied.
            IsEnableData_AddDlrAmountRecort(dicData);
            // The defaults below make sure every later indexer read and parameter list finds its
            // key. Without them, a missing optional field would raise KeyNotFoundException instead
            // of being written as empty.
            if (!dicData.ContainsKey("REMARK"))
            {
                dicData["REMARK"] = "";
            }
            if (!dicData.ContainsKey("DLR_NAME"))
            {
                dicData["DLR_NAME"] = "";
            }
            // OFFSETSTATUS ends up as exactly "0" or "1": a missing or whitespace-only value
            // becomes "0", and anything else throws. Because the value is not trimmed before the
            // final test, " 1" passes the blank check and is then rejected.
            if (!dicData.ContainsKey("OFFSETSTATUS"))
            {
                dicData["OFFSETSTATUS"] = "0";
            }
            if (dicData["OFFSETSTATUS"].Trim() == string.Empty)
            {
                // Removing the key and then assigning it has the same effect as a plain
                // assignment; the key always ends up holding "0".
                dicData.Remove("OFFSETSTATUS");
                dicData["OFFSETSTATUS"] = "0";
            }
            // OFFSETSTATUS is validated here but is not bound in any of the UPDATE statements
            // below, so it does not change what gets written.
            if ((dicData["OFFSETSTATUS"] != "0") && (dicData["OFFSETSTATUS"] != "1"))
            {
                throw new DataAccessException("冲销字段的值错误");
            }
            // The lookup reads dicData["BUSINESS_CLASS"] directly, so BUSINESS_CLASS must be
            // present whenever PURCASH_TYPE_ID is not, or the indexer throws before the lookup
            // runs.
            DPubFunFinance dPubFunFinance = new DPubFunFinance();
            if (!dicData.ContainsKey("PURCASH_TYPE_ID"))
            {
                // The fund type is derived from lookup VE0138 using the trimmed BUSINESS_CLASS. A
                // value the caller supplied, even an empty one, skips the lookup entirely.
                dicData["PURCASH_TYPE_ID"] = dPubFunFinance.GetLookupValue("VE0138", (dicData["BUSINESS_CLASS"]).ToString().Trim(), 2, dicData);
            }
            // This catches both a lookup that returns null or empty and a caller-supplied empty
            // value. Every update path binds or writes PURCASH_TYPE_ID, so it cannot be blank.
            if ((!dicData.ContainsKey("PURCASH_TYPE_ID")) || (string.IsNullOrEmpty(dicData["PURCASH_TYPE_ID"])))
            {
                throw new DataAccessException("资金类型非法");
            }
            // These defaults let every parameter list that names PV_BANK, PV_ACCOUNT, COMP_CODE or
            // BANK_NUMBER find the key, even when the statement's branch does not need a real
            // value.
            if (!dicData.ContainsKey("PV_BANK"))
            {
                dicData["PV_BANK"] = "";
            }
            if (!dicData.ContainsKey("PV_ACCOUNT"))
            {
                // PV_ACCOUNT and COMP_CODE default to a one-character placeholder rather than "".
                // The online-banking checks below treat the placeholder the same as empty, so a
                // defaulted value still counts as absent there.
                dicData["PV_ACCOUNT"] = "　";
            }
            if (!dicData.ContainsKey("COMP_CODE"))
            {
                dicData["COMP_CODE"] = "　";
            }
            if (!dicData.ContainsKey("BANK_NUMBER"))
            {
                dicData["BANK_NUMBER"] = "";
            }

            // The default path splits on the trimmed MODEL_NAME, which must be present: "VE" has
            // per-business-type handling, "PA" has a simpler two-way split, and any other module
            // throws.
            if (BRAND == "this")
            {
                if (dicData["MODEL_NAME"].Trim() == "VE")
                {
                    // BUSINESS_TYPE is compared untrimmed against exact codes, so " 10" falls
                    // through to the default case and throws.
                    switch (dicData["BUSINESS_TYPE"])
                    {
                        case "10"://网银
                            // An online-banking edit must name a real receiving account. Both ""
                            // and the placeholder set earlier are rejected.
                            if ((!dicData.ContainsKey("PV_ACCOUNT")) || (dicData["PV_ACCOUNT"] == "") || (dicData["PV_ACCOUNT"] == "　"))
                            {
                                throw new DataAccessException("到款账户为空");
                            }
                            // When no company code is given, it is resolved from the enabled
                            // host-account row that matches PV_ACCOUNT and has a non-null
                            // TOPORGNO. Only the first row is used, and it is written back into
                            // dicData so @COMP_CODE binds it.
                            if (((!dicData.ContainsKey("COMP_CODE")) || (dicData["COMP_CODE"] == "") || (dicData["COMP_CODE"] == "　")))
                            {
                                // The account text is embedded in the SQL literal after
                                // EscapeSqlLiteral doubles any single quote, so O'B is sent as
                                // O''B.
                                string strSqlTmp = @"SELECT AC.TOPORGNO FROM T_VE_BU_HOST_ACCOUNTNO AC
                              WHERE AC.IS_ENABLE='1' AND AC.TOPORGNO IS NOT NULL AND AC.HOST_ACCOUNT='" + EscapeSqlLiteral(dicData["PV_ACCOUNT"]) + "'";
                                DataTable dtAccountInfo = GetDataTableFromSql(strSqlTmp);
                                if ((dtAccountInfo != null) && (dtAccountInfo.Rows.Count >= 1))
                                {
                                    dicData["COMP_CODE"] = (dtAccountInfo.Rows[0]["TOPORGNO"]).ToString();
                                }
                                else {
                                    throw new DataAccessException("到款账户对应的公司代码为空");
                                
                                }
                            }
                            // A non-empty TICKET_NO sends the edit to the draft table; otherwise
                            // it goes to the info table. Unlike codes 20, 30 and 60, this branch
                            // does not require PURCASH_TYPE_ID to be "1" for a ticket.
                            if ((dicData.ContainsKey("TICKET_NO")) && (!string.IsNullOrEmpty(dicData["TICKET_NO"])))//修改为汇票
                            {
                                if (!dicData.ContainsKey("BANK_NUMBER"))
                                {
                                    dicData["BANK_NUMBER"] = "";
                                }
                                // The listed keys are exactly the placeholders used in the
                                // statement below. DLR_ACCOUNT_CODE feeds CAR_BRAND_CODE, and
                                // DLR_ACCOUNT_R_ID and UPDATE_CONTROL_ID feed only the WHERE
                                // clause.
                                IDictionary<string, string> parametersCash = dicData.DicFilterToNew(@"DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID,PURCASH_TYPE_ID,
                                  BUSINESS_TYPE,BUSINESS_CLASS,TRAN_AMOUNT,BUSINESS_DATE,REMARK,PV_BANK,PV_ACCOUNT,BANK_NUMBER,
                                  DLR_NAME,OUT_TICKET_BANK,TICKET_NO,
                                  RECEIVE_TICKET_DATE,OUT_TICKET_DATE,END_TICKET_DATE,IS_OUT_TICKET_MAN,TICKET_TYPE,
                                  USER_ID,MODEL_NAME,DLR_ACCOUNT_CODE,COMP_CODE");
                                // Dates arrive as text and are converted with TO_DATE in
                                // YYYY-MM-DD form. The row must be enabled, have AUDIT_STATUS '1'
                                // and carry the caller's token. SYS_GUID() then replaces the
                                // token, so a second save that reuses the old token matches no
                                // row.
                                sbSql.Append(@"UPDATE T_VE_BU_DLR_ACCOUNT_R_DRAFT 
                                 SET PURCASH_TYPE_ID=@PURCASH_TYPE_ID, 
                                 BUSINESS_TYPE=@BUSINESS_TYPE, 
                                 BUSINESS_CLASS=@BUSINESS_CLASS, 
                                 TRAN_AMOUNT=@TRAN_AMOUNT, 
                                 BUSINESS_DATE=TO_DATE(@BUSINESS_DATE,'YYYY-MM-DD'), 
                                 REMARK=@REMARK,
                                 PV_BANK=@PV_BANK,
                                 PV_ACCOUNT=@PV_ACCOUNT,
                                 BANK_NUMBER=@BANK_NUMBER,
                                 DLR_NAME=@DLR_NAME,
                                 OUT_TICKET_BANK=@OUT_TICKET_BANK, 
                                 TICKET_NO=@TICKET_NO, 
                                 RECEIVE_TICKET_DATE=TO_DATE(@RECEIVE_TICKET_DATE,'YYYY-MM-DD'), 
                                 OUT_TICKET_DATE=TO_DATE(@OUT_TICKET_DATE,'YYYY-MM-DD'),
                                 END_TICKET_DATE=TO_DATE(@END_TICKET_DATE,'YYYY-MM-DD'),
                                 IS_OUT_TICKET_MAN=@IS_OUT_TICKET_MAN, 
                                 TICKET_TYPE=@TICKET_TYPE,
                                 CAR_BRAND_CODE=@DLR_ACCOUNT_CODE,
                                 MODEL_NAME=@MODEL_NAME,
                                 UPDATE_CONTROL_ID=SYS_GUID(),
                                 MODIFIER=@USER_ID,
                                 LAST_UPDATED_DATE=SYSDATE,
                                 COMP_CODE=@COMP_CODE
                                WHERE IS_ENABLE='1' AND AUDIT_STATUS='1' AND DLR_ACCOUNT_R_DRAFT_ID=@DLR_ACCOUNT_R_ID 
                                AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");

                                // The UNIQUE_FLAG entry must be present in dicData. A result of
                                // zero means the id, status or token did not match, and it is
                                // reported as a concurrency failure. Rolling back is left to
                                // whoever owns tran.
                                intResult = sbSql.ToString().UpdateDataByVairableWithTrans(parametersCash, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                                if (intResult <= 0)
                                {
                                    throw new ConcurrencyException("保存失败");
                                }
                            }
                            else//修改为现金
                            {
                                // A cash edit needs a real bank serial number. Because BANK_NUMBER
                                // was defaulted to "", a missing key reaches this point as empty
                                // and is rejected here.
                                if ((!dicData.ContainsKey("BANK_NUMBER")) || string.IsNullOrEmpty(dicData["BANK_NUMBER"]))
                                {
                                    throw new DataAccessException("银行流水号为空，不合法");
                                }
                                IDictionary<string, string> parametersCash = dicData.DicFilterToNew(@"DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID,PURCASH_TYPE_ID,
                                  BUSINESS_TYPE,BUSINESS_CLASS,TRAN_AMOUNT,BUSINESS_DATE,REMARK,PV_BANK,PV_ACCOUNT,BANK_NUMBER,
                                 USER_ID,MODEL_NAME,DLR_ACCOUNT_CODE,COMP_CODE");
                                // The info table is keyed by DLR_ACCOUNT_R_INFO_ID but still binds
                                // the same @DLR_ACCOUNT_R_ID value. This branch also writes
                                // COMP_CODE, which the code-20/30/60 info updates do not.
                                sbSql.Append(@"UPDATE T_VE_BU_DLR_ACCOUNT_R_INFO
                              SET PURCASH_TYPE_ID=@PURCASH_TYPE_ID, 
                              BUSINESS_TYPE=@BUSINESS_TYPE, 
                              BUSINESS_CLASS=@BUSINESS_CLASS, 
                              TRAN_AMOUNT=@TRAN_AMOUNT, 
                              BUSINESS_DATE=TO_DATE(@BUSINESS_DATE,'YYYY-MM-DD'), 
                              REMARK=@REMARK,
                              PV_BANK=@PV_BANK,
                              PV_ACCOUNT=@PV_ACCOUNT,
                              BANK_NUMBER=@BANK_NUMBER,
                              CAR_BRAND_CODE=@DLR_ACCOUNT_CODE,
                              MODEL_NAME=@MODEL_NAME,
                              UPDATE_CONTROL_ID=SYS_GUID(),
                              MODIFIER=@USER_ID,
                              LAST_UPDATED_DATE=SYSDATE,
                              COMP_CODE=@COMP_CODE
                              WHERE IS_ENABLE='1' AND AUDIT_STATUS='1' AND DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_ID 
                              AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                                intResult = sbSql.ToString().UpdateDataByVairableWithTrans(parametersCash, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                                if (intResult <= 0)
                                {
                                    throw new ConcurrencyException("保存失败");
                                }
                            }
                            break;
                        // Cheque edits follow the same draft-or-info split as online banking, but
                        // they neither resolve nor write COMP_CODE.
                        case "20"://支票
                            if ((dicData.ContainsKey("TICKET_NO")) && (!string.IsNullOrEmpty(dicData["TICKET_NO"])))
                            {
                                // For a ticket, the fund type must be exactly "1"; any other value
                                // throws instead of writing a draft.
                                if (dicData["PURCASH_TYPE_ID"] == "1")
                                {
                                    if (!dicData.ContainsKey("BANK_NUMBER"))
                                    {
                                        dicData["BANK_NUMBER"] = "";
                                    }
                                    // The draft parameters here match the online-banking draft set
                                    // minus COMP_CODE, because this statement has no COMP_CODE
                                    // column.
                                    IDictionary<string, string> parametersCash = dicData.DicFilterToNew(@"DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID,PURCASH_TYPE_ID,
                                  BUSINESS_TYPE,BUSINESS_CLASS,TRAN_AMOUNT,BUSINESS_DATE,REMARK,PV_BANK,PV_ACCOUNT,BANK_NUMBER,
                                  DLR_NAME,OUT_TICKET_BANK,TICKET_NO,
                                  RECEIVE_TICKET_DATE,OUT_TICKET_DATE,END_TICKET_DATE,IS_OUT_TICKET_MAN,TICKET_TYPE,
                                  USER_ID,MODEL_NAME,DLR_ACCOUNT_CODE");
                                    sbSql.Append(@"UPDATE T_VE_BU_DLR_ACCOUNT_R_DRAFT 
                                 SET PURCASH_TYPE_ID=@PURCASH_TYPE_ID, 
                                 BUSINESS_TYPE=@BUSINESS_TYPE, 
                                 BUSINESS_CLASS=@BUSINESS_CLASS, 
                                 TRAN_AMOUNT=@TRAN_AMOUNT, 
                                 BUSINESS_DATE=TO_DATE(@BUSINESS_DATE,'YYYY-MM-DD'), 
                                 REMARK=@REMARK,
                                 PV_BANK=@PV_BANK,
                                 PV_ACCOUNT=@PV_ACCOUNT,
                                 BANK_NUMBER=@BANK_NUMBER,
                                 DLR_NAME=@DLR_NAME,
                                 OUT_TICKET_BANK=@OUT_TICKET_BANK, 
                                 TICKET_NO=@TICKET_NO, 
                                 RECEIVE_TICKET_DATE=TO_DATE(@RECEIVE_TICKET_DATE,'YYYY-MM-DD'), 
                                 OUT_TICKET_DATE=TO_DATE(@OUT_TICKET_DATE,'YYYY-MM-DD'),
                                 END_TICKET_DATE=TO_DATE(@END_TICKET_DATE,'YYYY-MM-DD'),
                                 IS_OUT_TICKET_MAN=@IS_OUT_TICKET_MAN, 
                                 TICKET_TYPE=@TICKET_TYPE,
                                 CAR_BRAND_CODE=@DLR_ACCOUNT_CODE,
                                 MODEL_NAME=@MODEL_NAME,
                                 UPDATE_CONTROL_ID=SYS_GUID(),
                                 MODIFIER=@USER_ID,
                                 LAST_UPDATED_DATE=SYSDATE
                                WHERE IS_ENABLE='1' AND AUDIT_STATUS='1' AND DLR_ACCOUNT_R_DRAFT_ID=@DLR_ACCOUNT_R_ID 
                                AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");

                                    intResult = sbSql.ToString().UpdateDataByVairableWithTrans(parametersCash, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                                    if (intResult <= 0)
                                    {
                                        throw new ConcurrencyException("保存失败");
                                    }
                                }
                                else
                                {
                                    throw new DataAccessException("汇票的资金类型为现金，请查核");
                                }

                            }
                            else
                            {
                                // This only checks that the key exists, so an empty bank number is
                                // accepted here, unlike the non-ticket online-banking branch.
                                if (!dicData.ContainsKey("BANK_NUMBER"))
                                {
                                    throw new DataAccessException("银行流水号为空，不合法");
                                }
                                IDictionary<string, string> parametersCash = dicData.DicFilterToNew(@"DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID,PURCASH_TYPE_ID,
                                  BUSINESS_TYPE,BUSINESS_CLASS,TRAN_AMOUNT,BUSINESS_DATE,REMARK,PV_BANK,PV_ACCOUNT,BANK_NUMBER,
                                 USER_ID,MODEL_NAME,DLR_ACCOUNT_CODE");
                                sbSql.Append(@"UPDATE T_VE_BU_DLR_ACCOUNT_R_INFO
                              SET PURCASH_TYPE_ID=@PURCASH_TYPE_ID, 
                              BUSINESS_TYPE=@BUSINESS_TYPE, 
                              BUSINESS_CLASS=@BUSINESS_CLASS, 
                              TRAN_AMOUNT=@TRAN_AMOUNT, 
                              BUSINESS_DATE=TO_DATE(@BUSINESS_DATE,'YYYY-MM-DD'), 
                              REMARK=@REMARK,
                              PV_BANK=@PV_BANK,
                              PV_ACCOUNT=@PV_ACCOUNT,
                              BANK_NUMBER=@BANK_NUMBER,
                              CAR_BRAND_CODE=@DLR_ACCOUNT_CODE,
                              MODEL_NAME=@MODEL_NAME,
                              UPDATE_CONTROL_ID=SYS_GUID(),
                              MODIFIER=@USER_ID,
                              LAST_UPDATED_DATE=SYSDATE
                              WHERE IS_ENABLE='1' AND AUDIT_STATUS='1' AND DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_ID 
                              AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                                intResult = sbSql.ToString().UpdateDataByVairableWithTrans(parametersCash, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                                if (intResult <= 0)
                                {
                                    throw new ConcurrencyException("保存失败");
                                }
                            }
                            break;
                        // Bank drafts repeat the cheque rules for the ticket case, including the
                        // fund type "1" requirement.
                        case "30"://银行汇票
                            if ((dicData.ContainsKey("TICKET_NO")) && (!string.IsNullOrEmpty(dicData["TICKET_NO"])))
                            {
                                if (dicData["PURCASH_TYPE_ID"] == "1")
                                {
                                    if (!dicData.ContainsKey("BANK_NUMBER"))
                                    {
                                        dicData["BANK_NUMBER"] = "";
                                    }
                                    IDictionary<string, string> parametersCash = dicData.DicFilterToNew(@"DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID,PURCASH_TYPE_ID,
                                  BUSINESS_TYPE,BUSINESS_CLASS,TRAN_AMOUNT,BUSINESS_DATE,REMARK,PV_BANK,PV_ACCOUNT,BANK_NUMBER,
                                  DLR_NAME,OUT_TICKET_BANK,TICKET_NO,
                                  RECEIVE_TICKET_DATE,OUT_TICKET_DATE,END_TICKET_DATE,IS_OUT_TICKET_MAN,TICKET_TYPE,
                                  USER_ID,MODEL_NAME,DLR_ACCOUNT_CODE");
                                    sbSql.Append(@"UPDATE T_VE_BU_DLR_ACCOUNT_R_DRAFT 
                                 SET PURCASH_TYPE_ID=@PURCASH_TYPE_ID, 
                                 BUSINESS_TYPE=@BUSINESS_TYPE, 
                                 BUSINESS_CLASS=@BUSINESS_CLASS, 
                                 TRAN_AMOUNT=@TRAN_AMOUNT, 
                                 BUSINESS_DATE=TO_DATE(@BUSINESS_DATE,'YYYY-MM-DD'), 
                                 REMARK=@REMARK,
                                 PV_BANK=@PV_BANK,
                                 PV_ACCOUNT=@PV_ACCOUNT,
                                 BANK_NUMBER=@BANK_NUMBER,
                                 DLR_NAME=@DLR_NAME,
                                 OUT_TICKET_BANK=@OUT_TICKET_BANK, 
                                 TICKET_NO=@TICKET_NO, 
                                 RECEIVE_TICKET_DATE=TO_DATE(@RECEIVE_TICKET_DATE,'YYYY-MM-DD'), 
                                 OUT_TICKET_DATE=TO_DATE(@OUT_TICKET_DATE,'YYYY-MM-DD'),
                                 END_TICKET_DATE=TO_DATE(@END_TICKET_DATE,'YYYY-MM-DD'),
                                 IS_OUT_TICKET_MAN=@IS_OUT_TICKET_MAN, 
                                 TICKET_TYPE=@TICKET_TYPE,
                                 CAR_BRAND_CODE=@DLR_ACCOUNT_CODE,
                                 MODEL_NAME=@MODEL_NAME,
                                 UPDATE_CONTROL_ID=SYS_GUID(),
                                 MODIFIER=@USER_ID,
                                 LAST_UPDATED_DATE=SYSDATE
                                WHERE IS_ENABLE='1' AND AUDIT_STATUS='1' AND DLR_ACCOUNT_R_DRAFT_ID=@DLR_ACCOUNT_R_ID 
                                AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                                    intResult = sbSql.ToString().UpdateDataByVairableWithTrans(parametersCash, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                                    if (intResult <= 0)
                                    {
                                        throw new ConcurrencyException("保存失败");
                                    }
                                }
                                else
                                {
                                    throw new DataAccessException("汇票的资金类型为现金，请查核");
                                }

                            }
                            else
                            {
                                // In the non-ticket case a missing bank number is defaulted to
                                // empty rather than rejected, so this branch accepts an edit
                                // without a serial number.
                                if ((!dicData.ContainsKey("BANK_NUMBER")))
                                {
                                    dicData["BANK_NUMBER"] = "";
                                }
                                IDictionary<string, string> parametersCash = dicData.DicFilterToNew(@"DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID,PURCASH_TYPE_ID,
                                  BUSINESS_TYPE,BUSINESS_CLASS,TRAN_AMOUNT,BUSINESS_DATE,REMARK,PV_BANK,PV_ACCOUNT,BANK_NUMBER,
                                 USER_ID,MODEL_NAME,DLR_ACCOUNT_CODE");
                                sbSql.Append(@"UPDATE T_VE_BU_DLR_ACCOUNT_R_INFO
                              SET PURCASH_TYPE_ID=@PURCASH_TYPE_ID, 
                              BUSINESS_TYPE=@BUSINESS_TYPE, 
                              BUSINESS_CLASS=@BUSINESS_CLASS, 
                              TRAN_AMOUNT=@TRAN_AMOUNT, 
                              BUSINESS_DATE=TO_DATE(@BUSINESS_DATE,'YYYY-MM-DD'), 
                              REMARK=@REMARK,
                              PV_BANK=@PV_BANK,
                              PV_ACCOUNT=@PV_ACCOUNT,
                              BANK_NUMBER=@BANK_NUMBER,
                              CAR_BRAND_CODE=@DLR_ACCOUNT_CODE,
                              MODEL_NAME=@MODEL_NAME,
                              UPDATE_CONTROL_ID=SYS_GUID(),
                              MODIFIER=@USER_ID,
                              LAST_UPDATED_DATE=SYSDATE
                              WHERE IS_ENABLE='1' AND AUDIT_STATUS='1' AND DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_ID 
                              AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                                intResult = sbSql.ToString().UpdateDataByVairableWithTrans(parametersCash, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                                if (intResult <= 0)
                                {
                                    throw new ConcurrencyException("保存失败");
                                }
                            }
                            break;
                        // Code 40 writes only the core amount, date, class, remark and ownership
                        // columns. Bank, account and ticket fields in dicData are ignored, even
                        // when present.
                        case "40":

                            // The variable is named parameters1 rather than parametersCash because
                            // this case declares no nested block, and all cases share one switch
                            // scope.
                            IDictionary<string, string> parameters1 = dicData.DicFilterToNew(@"DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID,PURCASH_TYPE_ID,
                                  BUSINESS_TYPE,BUSINESS_CLASS,TRAN_AMOUNT,BUSINESS_DATE,REMARK,
                                 USER_ID,MODEL_NAME,DLR_ACCOUNT_CODE");
                            sbSql.Append(@"UPDATE T_VE_BU_DLR_ACCOUNT_R_INFO
                               SET PURCASH_TYPE_ID=@PURCASH_TYPE_ID, 
                              BUSINESS_TYPE=@BUSINESS_TYPE, 
                              BUSINESS_CLASS=@BUSINESS_CLASS, 
                              TRAN_AMOUNT=@TRAN_AMOUNT, 
                              BUSINESS_DATE=TO_DATE(@BUSINESS_DATE,'YYYY-MM-DD'), 
                              REMARK=@REMARK,
                              CAR_BRAND_CODE=@DLR_ACCOUNT_CODE,
                              MODEL_NAME=@MODEL_NAME,
                              UPDATE_CONTROL_ID=SYS_GUID(),
                              MODIFIER=@USER_ID,
                              LAST_UPDATED_DATE=SYSDATE
                              WHERE IS_ENABLE='1' AND AUDIT_STATUS='1' AND DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_ID
                              AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                            intResult = sbSql.ToString().UpdateDataByVairableWithTrans(parameters1, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                            if (intResult <= 0)
                            {
                                throw new ConcurrencyException("保存失败");
                            }
                            break;
                        // The "other" type applies the same ticket and fund-type rules as cheques
                        // and bank drafts.
                        case "60"://其他
                            if ((dicData.ContainsKey("TICKET_NO")) && (!string.IsNullOrEmpty(dicData["TICKET_NO"])))
                            {
                                if (dicData["PURCASH_TYPE_ID"] == "1")
                                {
                                    if (!dicData.ContainsKey("BANK_NUMBER"))
                                    {
                                        dicData["BANK_NUMBER"] = "";
                                    }
                                    IDictionary<string, string> parametersCash = dicData.DicFilterToNew(@"DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID,PURCASH_TYPE_ID,
                                  BUSINESS_TYPE,BUSINESS_CLASS,TRAN_AMOUNT,BUSINESS_DATE,REMARK,PV_BANK,PV_ACCOUNT,BANK_NUMBER,
                                  DLR_NAME,OUT_TICKET_BANK,TICKET_NO,
                                  RECEIVE_TICKET_DATE,OUT_TICKET_DATE,END_TICKET_DATE,IS_OUT_TICKET_MAN,TICKET_TYPE,
                                  USER_ID,MODEL_NAME,DLR_ACCOUNT_CODE");
                                    sbSql.Append(@"UPDATE T_VE_BU_DLR_ACCOUNT_R_DRAFT 
                                 SET PURCASH_TYPE_ID=@PURCASH_TYPE_ID, 
                                 BUSINESS_TYPE=@BUSINESS_TYPE, 
                                 BUSINESS_CLASS=@BUSINESS_CLASS, 
                                 TRAN_AMOUNT=@TRAN_AMOUNT, 
                                 BUSINESS_DATE=TO_DATE(@BUSINESS_DATE,'YYYY-MM-DD'), 
                                 REMARK=@REMARK,
                                 PV_BANK=@PV_BANK,
                                 PV_ACCOUNT=@PV_ACCOUNT,
                                 BANK_NUMBER=@BANK_NUMBER,
                                 DLR_NAME=@DLR_NAME,
                                 OUT_TICKET_BANK=@OUT_TICKET_BANK, 
                                 TICKET_NO=@TICKET_NO, 
                                 RECEIVE_TICKET_DATE=TO_DATE(@RECEIVE_TICKET_DATE,'YYYY-MM-DD'), 
                                 OUT_TICKET_DATE=TO_DATE(@OUT_TICKET_DATE,'YYYY-MM-DD'),
                                 END_TICKET_DATE=TO_DATE(@END_TICKET_DATE,'YYYY-MM-DD'),
                                 IS_OUT_TICKET_MAN=@IS_OUT_TICKET_MAN, 
                                 TICKET_TYPE=@TICKET_TYPE,
                                 CAR_BRAND_CODE=@DLR_ACCOUNT_CODE,
                                 MODEL_NAME=@MODEL_NAME,
                                 UPDATE_CONTROL_ID=SYS_GUID(),
                                 MODIFIER=@USER_ID,
                                 LAST_UPDATED_DATE=SYSDATE
                                WHERE IS_ENABLE='1' AND AUDIT_STATUS='1' AND DLR_ACCOUNT_R_DRAFT_ID=@DLR_ACCOUNT_R_ID 
                                AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");

                                    intResult = sbSql.ToString().UpdateDataByVairableWithTrans(parametersCash, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                                    if (intResult <= 0)
                                    {
                                        throw new ConcurrencyException("保存失败");
                                    }
                                }
                                else
                                {
                                    throw new DataAccessException("汇票的资金类型为现金，请查核");
                                }

                            }
                            else
                            {
                                // As with cheques, only the key's presence is checked, so an empty
                                // bank number reaches the info update.
                                if (!dicData.ContainsKey("BANK_NUMBER"))
                                {
                                    throw new DataAccessException("银行流水号为空，不合法");
                                }
                                IDictionary<string, string> parametersCash = dicData.DicFilterToNew(@"DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID,PURCASH_TYPE_ID,
                                  BUSINESS_TYPE,BUSINESS_CLASS,TRAN_AMOUNT,BUSINESS_DATE,REMARK,PV_BANK,PV_ACCOUNT,BANK_NUMBER,
                                 USER_ID,MODEL_NAME,DLR_ACCOUNT_CODE");
                                sbSql.Append(@"UPDATE T_VE_BU_DLR_ACCOUNT_R_INFO
                              SET PURCASH_TYPE_ID=@PURCASH_TYPE_ID, 
                              BUSINESS_TYPE=@BUSINESS_TYPE, 
                              BUSINESS_CLASS=@BUSINESS_CLASS, 
                              TRAN_AMOUNT=@TRAN_AMOUNT, 
                              BUSINESS_DATE=TO_DATE(@BUSINESS_DATE,'YYYY-MM-DD'), 
                              REMARK=@REMARK,
                              PV_BANK=@PV_BANK,
                              PV_ACCOUNT=@PV_ACCOUNT,
                              BANK_NUMBER=@BANK_NUMBER,
                              CAR_BRAND_CODE=@DLR_ACCOUNT_CODE,
                              MODEL_NAME=@MODEL_NAME,
                              UPDATE_CONTROL_ID=SYS_GUID(),
                              MODIFIER=@USER_ID,
                              LAST_UPDATED_DATE=SYSDATE
                              WHERE IS_ENABLE='1' AND AUDIT_STATUS='1' AND DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_ID 
                              AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                                intResult = sbSql.ToString().UpdateDataByVairableWithTrans(parametersCash, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                                if (intResult <= 0)
                                {
                                    throw new ConcurrencyException("保存失败");
                                }
                            }
                            break;
                        default:
                            // Any BUSINESS_TYPE outside 10, 20, 30, 40 and 60 stops the VE edit
                            // before any SQL is built.
                            throw new DataAccessException("不支持的操作类型");
                    }
                }
                else if (dicData["MODEL_NAME"].Trim() == "PA")
                {
                    // PA records always go to the info table, with no ticket handling. Only
                    // business type "10" also writes COMP_CODE, which here is whatever the caller
                    // sent or the placeholder, since the PA path has no host-account lookup.
                    if (dicData["BUSINESS_TYPE"] == "10")
                    {
                        IDictionary<string, string> parameterPA = dicData.DicFilterToNew(@"DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID,PURCASH_TYPE_ID,
                                  BUSINESS_TYPE,BUSINESS_CLASS,TRAN_AMOUNT,BUSINESS_DATE,REMARK,PV_BANK,PV_ACCOUNT,BANK_NUMBER,
                                 USER_ID,MODEL_NAME,DLR_ACCOUNT_CODE,COMP_CODE");
                        sbSql.Append(@"UPDATE T_VE_BU_DLR_ACCOUNT_R_INFO
                              SET PURCASH_TYPE_ID=@PURCASH_TYPE_ID, 
                              BUSINESS_TYPE=@BUSINESS_TYPE, 
                              BUSINESS_CLASS=@BUSINESS_CLASS, 
                              TRAN_AMOUNT=@TRAN_AMOUNT, 
                              BUSINESS_DATE=TO_DATE(@BUSINESS_DATE,'YYYY-MM-DD'), 
                              REMARK=@REMARK,
                              PV_BANK=@PV_BANK,
                              PV_ACCOUNT=@PV_ACCOUNT,
                              BANK_NUMBER=@BANK_NUMBER,
                              CAR_BRAND_CODE=@DLR_ACCOUNT_CODE,
                              MODEL_NAME=@MODEL_NAME,
                              UPDATE_CONTROL_ID=SYS_GUID(),
                              MODIFIER=@USER_ID,
                              LAST_UPDATED_DATE=SYSDATE,
                              COMP_CODE=@COMP_CODE
                              WHERE IS_ENABLE='1' AND AUDIT_STATUS='1' AND DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_ID 
                              AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                        intResult = sbSql.ToString().UpdateDataByVairableWithTrans(parameterPA, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                        if (intResult <= 0)
                        {
                            throw new ConcurrencyException("保存失败");
                        }
                    }
                    else
                    {
                        // Every other PA business type uses the same update without COMP_CODE. Its
                        // failure message differs from the type-10 branch.
                        IDictionary<string, string> parameterPA = dicData.DicFilterToNew(@"DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID,PURCASH_TYPE_ID,
                                  BUSINESS_TYPE,BUSINESS_CLASS,TRAN_AMOUNT,BUSINESS_DATE,REMARK,PV_BANK,PV_ACCOUNT,BANK_NUMBER,
                                 USER_ID,MODEL_NAME,DLR_ACCOUNT_CODE");
                        sbSql.Append(@"UPDATE T_VE_BU_DLR_ACCOUNT_R_INFO
                               SET PURCASH_TYPE_ID=@PURCASH_TYPE_ID, 
                              BUSINESS_TYPE=@BUSINESS_TYPE, 
                              BUSINESS_CLASS=@BUSINESS_CLASS, 
                              TRAN_AMOUNT=@TRAN_AMOUNT, 
                              BUSINESS_DATE=TO_DATE(@BUSINESS_DATE,'YYYY-MM-DD'), 
                              REMARK=@REMARK,
                              PV_BANK=@PV_BANK,
                              PV_ACCOUNT=@PV_ACCOUNT,
                              BANK_NUMBER=@BANK_NUMBER,
                              CAR_BRAND_CODE=@DLR_ACCOUNT_CODE,
                              MODEL_NAME=@MODEL_NAME,
                              UPDATE_CONTROL_ID=SYS_GUID(),
                              MODIFIER=@USER_ID,
                              LAST_UPDATED_DATE=SYSDATE 
                              WHERE IS_ENABLE='1' AND AUDIT_STATUS='1' AND DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_ID
                              AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                        intResult = sbSql.ToString().UpdateDataByVairableWithTrans(parameterPA, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                        if (intResult <= 0)
                        {
                            throw new ConcurrencyException("修改失败");
                        }
                    }
                }
                else
                {
                    // An unrecognised module is reported with ConcurrencyException, not
                    // DataAccessException, so callers that catch by type will see it as a save
                    // conflict.
                    throw new ConcurrencyException("此模块不支持");
                }
            }
            else
            {
                // On the infi path DLR_NAME depends on BUSINESS_CLASS. For "P2" an empty name is
                // filled from the organization view; for any other class it is cleared,
                // overwriting whatever the caller passed.
                if (dicData["BUSINESS_CLASS"] == "P2")
                {
                    if ((!dicData.ContainsKey("DLR_NAME")) || dicData["DLR_NAME"] == "")
                    {
                        IDictionary<string, string> pDlrTable = new Dictionary<string, string>();
                        // The query goes into a dictionary under a name key, and the result table
                        // is read back under the same key. DLR_ID must be present in dicData, or
                        // the indexer throws.
                        pDlrTable["LYSELECTWINDOW_DLR"] = @" SELECT O.INV_NAME FROM V_CYVATRA_ORGANIZATION_ALL O WHERE 1=1
                                         AND O.DLR_ID='" + EscapeSqlLiteral(dicData["DLR_ID"]) + @"'";
                        IDictionary<string, DataTable> dDlrTable = GetDataTableFromSQL(pDlrTable);
                        DataTable dtDlr = dDlrTable["LYSELECTWINDOW_DLR"];
                        // If no organization row matches, DLR_NAME stays empty and the update
                        // continues without an error.
                        if ((dtDlr != null) && (dtDlr.Rows.Count >= 1))
                        {
                            dicData["DLR_NAME"] = (dtDlr.Rows[0]["INV_NAME"]).ToString();
                        }
                    }
                }
                else
                {
                    dicData["DLR_NAME"] = "";
                }
                // Mandatory values are spliced in as quoted literals after quote-doubling. CUSERID
                // is fixed to '1', AUSTATUS is set to '1' and CDATE to the database time. A null
                // value concatenates as empty text inside its quotes.
                string sql = " update T_VORG_DEALERACCOUNT_R set CASH='" + EscapeSqlLiteral(dicData["TRAN_AMOUNT"]) + "',CDATE=sysdate,CUSERID='1',PAYTYPE='"
                                + EscapeSqlLiteral(dicData["BUSINESS_TYPE"]) + "',NOTE='" + EscapeSqlLiteral(dicData["REMARK"]) + "', CASHTYPEID='"
                                + EscapeSqlLiteral(dicData["PURCASH_TYPE_ID"]) + "',INDATE=to_date('" + EscapeSqlLiteral(dicData["BUSINESS_DATE"]) + "','yyyy-MM-dd'),AUSTATUS='1',PV_BANK_NAME='"
                                + EscapeSqlLiteral(dicData["PV_BANK"]) + "',PV_ACCOUNT='" + EscapeSqlLiteral(dicData["PV_ACCOUNT"]) + "',CASH_TYPE_NO='" + EscapeSqlLiteral(dicData["BUSINESS_CLASS"]) + "',";
                // Optional columns are added only when their key exists and is non-empty, so an
                // omitted field keeps its stored value. Each fragment ends with a comma, ready for
                // the next fixed fragment.
                sql += ((dicData.ContainsKey("OUT_TICKET_DATE")) && (dicData["OUT_TICKET_DATE"] != "")) ? (" OUT_DATE=to_date('" + EscapeSqlLiteral(dicData["OUT_TICKET_DATE"]) + "','yyyy-MM-dd'),") : ("");
                sql += ((dicData.ContainsKey("END_TICKET_DATE")) && (dicData["END_TICKET_DATE"] != "")) ? (" END_DATE=to_date('" + EscapeSqlLiteral(dicData["END_TICKET_DATE"]) + "','yyyy-MM-dd'),") : ("");
                sql += ((dicData.ContainsKey("TICKET_NO")) && (dicData["TICKET_NO"] != "")) ? (" TICKET_NO='" + EscapeSqlLiteral(dicData["TICKET_NO"]) + "',") : ("");
                // Every edit resets BILL_STATUS to '0'. The receive date is written only when one
                // is supplied.
                sql += @"BILL_STATUS='0'," + ((dicData.ContainsKey("RECEIVE_TICKET_DATE")) && (dicData["RECEIVE_TICKET_DATE"] != "") ? (" Ticket_Receive_Date=to_date('" + EscapeSqlLiteral(dicData["RECEIVE_TICKET_DATE"]) + "','yyyy-MM-dd'),") : (""));//修改时
                // bill_no is regenerated on each edit from the database clock in YYYYMMDD-HH24MISS
                // form, so two edits in the same second produce the same text.
                sql += "bill_no=to_char(sysdate,'YYYYMMDD-HH24MISS') ,BANK_TRAN_SERIAL='" + EscapeSqlLiteral(dicData["BANK_NUMBER"]) + "', ";
                // Ticket type, transfer flag and issuing bank map to BILLCLASS, ISTRANS and
                // OUT_BANK_NAME, and are included under the same present-and-non-empty rule.
                sql += ((dicData.ContainsKey("TICKET_TYPE")) && (dicData["TICKET_TYPE"] != "")) ? (" BILLCLASS='" + EscapeSqlLiteral(dicData["TICKET_TYPE"]) + "',") : ("");
                sql += ((dicData.ContainsKey("IS_OUT_TICKET_MAN")) && (dicData["IS_OUT_TICKET_MAN"] != "")) ? (" ISTRANS='" + EscapeSqlLiteral(dicData["IS_OUT_TICKET_MAN"]) + "',") : ("");
                sql += ((dicData.ContainsKey("OUT_TICKET_BANK")) && (dicData["OUT_TICKET_BANK"] != "")) ? (" OUT_BANK_NAME='" + EscapeSqlLiteral(dicData["OUT_TICKET_BANK"]) + "',") : ("");
                // BILLOPENNAME is the final SET column and has no trailing comma. The fixed WHERE
                // limits the update to rows with AUSTATUS and STATUS '1' whose OPERTYPE is in the
                // listed set.
                sql += @"BILLOPENNAME='" + EscapeSqlLiteral(dicData["DLR_NAME"]) + "'" +
                    @"  where 1=1 AND AUSTATUS = '1' AND STATUS='1' AND OPERTYPE IN ('IN_A', 'CRD_A','CRD_B', 'ADJUST','CRD_C','DNAF_A','CRD_D') ";
                // The literal text is handed to SqlQueryParser, which appends the record and
                // dealer conditions as bound variables rather than literals.
                SqlQueryParser parser = new SqlQueryParser();
                parser.Sql(sql);
                // The dictionary key DLR_ACCOUNT_R_ID is matched against CHANGEID, not against a
                // table id column as in the default path.
                parser.Sql("DLR_ACCOUNT_R_ID", " AND CHANGEID=@DLR_ACCOUNT_R_ID", DbDataType.NotString);
                parser.Sql("DLR_ID", " AND ORGID=@DLR_ID", DbDataType.NotString);
                // The parser runs the finished statement with dicData as its value source inside
                // the caller's transaction.
                intResult = parser.Update(dicData, tran);
                // Zero rows updated, for example when the record's AUSTATUS is not '1', is
                // reported as a concurrency failure, just as on the default path.
                if (!(intResult > 0))
                {
                    throw new ConcurrencyException("修改失败");
                }
            }
            // The returned id is the caller's own value, which the checks at the top guarantee is
            // non-empty. It is not re-read from the database.
            return dicData["DLR_ACCOUNT_R_ID"];
        }
        #endregion

        //转义SQL字符串常量中的单引号
        private static string EscapeSqlLiteral(string value)
        {
            // Doubling each single quote keeps the value inside its SQL string literal: "A'B"
            // becomes "A''B". A null input returns null, which string concatenation turns into
            // empty text.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
