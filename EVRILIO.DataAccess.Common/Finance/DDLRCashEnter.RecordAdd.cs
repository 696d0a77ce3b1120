/*
 * Validates one dealer cash-entry request held in a string dictionary and writes it as one or two
 * inserts inside the caller's transaction. The method first checks the user, dealer, offset flag
 * and fund type, then fills defaults and generates a record ID in the same dictionary, so the
 * caller sees those changes. The BRAND value picks the target: by default, MODEL_NAME and
 * BUSINESS_TYPE choose between a draft-table insert and an info-table insert. When BRAND is
 * "INFI", BUSINESS_TYPE and BUSINESS_CLASS build one insert into T_VORG_DEALERACCOUNT_R. Every
 * write that reports zero or fewer affected rows raises ConcurrencyException, and the other checks
 * raise DataAccessException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Data;
using System.Data.Common;

using EVRILIO.Tools;

using VELTALIX.TEC.Data.Data2;
using EVRILIO.DataAccess.Common.Finance;

namespace EVRILIO.DataAccess.Common.Finance
{
    public partial class DDLRCashEnter
    {
        /// <summary>
        /// Returns the generated DLR_ACCOUNT_R_ID on the default-brand path and the literal "1" on
        /// the INFI path. tran is passed to the dealer check, the inserts and getCRDMaxNo. The
        /// dealer-name, account-company and lookup queries are given a null transaction. The
        /// dictionary must also carry the key named by StaticConstant.UNIQUE_FLAG on the
        /// default-brand insert paths, and MODEL_NAME and BUSINESS_TYPE on that brand, because
        /// those are read with the indexer and a missing key throws.
        /// </summary>
        public string AddDlrAmountRecort(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The builder starts empty and has exactly one statement appended before each execute;
            // only the reverse-record step in case "60" clears it to reuse it.
            StringBuilder sbSql = new StringBuilder();
            // Holds the affected-row count from each execute; any value of zero or less is treated
            // as a failed save.
            int i = 0;
            // The user check comes first, so no database call is made for a request with no
            // operator. A missing key and an empty value are rejected alike.
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空，不合法");
            }
            DPubFunFinance pubFun = new DPubFunFinance();
            // Dealer validity is checked through DPubFunFinance within tran before any defaults
            // are written into the dictionary.
            if (!pubFun.IsDlr(tran, dicData))
            {
                throw new DataAccessException("专营店非法");
            }
            // Runs the method's own field validation before the optional keys below receive
            // defaults, so that check sees the caller's original values.
            IsEnableData_AddDlrAmountRecort(dicData);
            // REMARK and DLR_NAME are defaulted to empty strings so the key lists handed to the
            // inserts always find them.
            if (!dicData.ContainsKey("REMARK"))
            {
                dicData["REMARK"] = "";
            }
            if (!dicData.ContainsKey("DLR_NAME"))
            {
                dicData["DLR_NAME"] = "";
            }
            if (!dicData.ContainsKey("OFFSETSTATUS"))
            {
                dicData["OFFSETSTATUS"] = "0";
            }
            // Normalises OFFSETSTATUS so only "0" or "1" reaches the inserts. For example, a
            // missing key becomes "0", an empty value becomes "0", and "2" throws below.
            if (string.IsNullOrEmpty(dicData["OFFSETSTATUS"]))
            {
                dicData.Remove("OFFSETSTATUS");
                dicData["OFFSETSTATUS"] = "0";
            }
            if (dicData["OFFSETSTATUS"] != "0" && dicData["OFFSETSTATUS"] != "1")
            {
                throw new DataAccessException("冲销字段的值错误");
            }
            // A fund type is required on every path because it is written to PURCASH_TYPE_ID or
            // CASHTYPEID.
            if (!dicData.ContainsKey("PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicData["PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("资金类型非法");
            }
            // Only DLR_ACCOUNT_CODE exactly "3" uses this class's IsPurcashType. A missing key or
            // any other value uses the shared DPubFunFinance check. Both get the trimmed ID and
            // the whole dictionary.
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && dicData["DLR_ACCOUNT_CODE"] == "3")
            {
                if (!IsPurcashType(dicData["PURCASH_TYPE_ID"].Trim(), dicData))
                {
                    throw new DataAccessException("资金类型错误");
                }
            }
            else
            {
                if (!pubFun.IsPurcashType(dicData["PURCASH_TYPE_ID"].Trim(), dicData))
                {
                    throw new DataAccessException("资金类型错误");
                }
            }
            // A new GUID is assigned on every call, overwriting any DLR_ACCOUNT_R_ID the caller
            // sent. It becomes the primary key of the draft or info row and the return value of
            // the default-brand path.
            dicData["DLR_ACCOUNT_R_ID"] = StringHelper.GetGUID();
            if (!dicData.ContainsKey("PV_ACCOUNT"))
            {
                dicData["PV_ACCOUNT"] = "";
            }
            if (!dicData.ContainsKey("COMP_CODE"))
            {
                dicData["COMP_CODE"] = "";
            }
            // An empty or missing bank serial is replaced by a single ideographic space (U+3000),
            // and an empty bank name below by two. The stored values are therefore non-empty
            // strings rather than empty.
            if (!dicData.ContainsKey("BANK_NUMBER") || dicData["BANK_NUMBER"] == "")
            {
                dicData["BANK_NUMBER"] = "\u3000";
            }
            if (!dicData.ContainsKey("PV_BANK") || dicData["PV_BANK"] == "")
            {
                dicData["PV_BANK"] = "\u3000\u3000";
            }
            // Any BRAND other than exactly "INFI", including a missing key, keeps the default
            // path.
            string strBrand = "this";
            if (dicData.ContainsKey("BRAND") && dicData["BRAND"] == "INFI")
            {
                strBrand = "infi";
            }

            // Key list for the draft insert: the info keys plus the ticket fields. It lines up
            // with the @ parameters in strDraftSql.
            string strDraftParameter = "DLR_ACCOUNT_R_ID,DLR_ID,PURCASH_TYPE_ID,BUSINESS_TYPE,BUSINESS_CLASS,TRAN_AMOUNT,BUSINESS_DATE,REMARK,PV_BANK,PV_ACCOUNT,BANK_NUMBER,DLR_NAME,OUT_TICKET_BANK,TICKET_NO,RECEIVE_TICKET_DATE,OUT_TICKET_DATE,END_TICKET_DATE,IS_OUT_TICKET_MAN,TICKET_TYPE,OFFSETSTATUS,DLR_ACCOUNT_CODE,USER_ID,MODEL_NAME,COMP_CODE";
            // Key list for the info insert; it lines up with the @ parameters in strInfoSql.
            string strInfoParameter = "DLR_ACCOUNT_R_ID,DLR_ID,PURCASH_TYPE_ID,BUSINESS_TYPE,BUSINESS_CLASS,TRAN_AMOUNT,BUSINESS_DATE,REMARK,PV_BANK,PV_ACCOUNT,BANK_NUMBER,DLR_NAME,OFFSETSTATUS,DLR_ACCOUNT_CODE,USER_ID,MODEL_NAME,COMP_CODE";
            // Both statements reuse @DLR_ACCOUNT_R_ID as the row ID and @USER_ID for both CREATOR
            // and MODIFIER. @DLR_ACCOUNT_CODE fills the CAR_BRAND_CODE column. Date strings are
            // parsed with 'YYYY-MM-DD', so BUSINESS_DATE and the ticket dates must arrive in that
            // format.
            string strDraftSql = @"INSERT INTO T_VE_BU_DLR_ACCOUNT_R_DRAFT (DLR_ACCOUNT_R_DRAFT_ID, DLR_ID, PURCASH_TYPE_ID, 
                                  BUSINESS_TYPE,BUSINESS_CLASS, TRAN_AMOUNT, BUSINESS_DATE, REMARK, PV_BANK, PV_ACCOUNT, BANK_NUMBER, 
                                  DLR_NAME,  OUT_TICKET_BANK, TICKET_NO, 
                                  RECEIVE_TICKET_DATE, OUT_TICKET_DATE, END_TICKET_DATE, 
                                  IS_OUT_TICKET_MAN, TICKET_TYPE, OFFSETSTATUS, CAR_BRAND_CODE, CREATOR,  MODIFIER,MODEL_NAME,COMP_CODE)
                                  VALUES(@DLR_ACCOUNT_R_ID, @DLR_ID, @PURCASH_TYPE_ID, 
                                  @BUSINESS_TYPE,@BUSINESS_CLASS, @TRAN_AMOUNT,TO_DATE( @BUSINESS_DATE,'YYYY-MM-DD'), @REMARK, @PV_BANK, @PV_ACCOUNT, @BANK_NUMBER, 
                                   @DLR_NAME, @OUT_TICKET_BANK, @TICKET_NO, 
                                   TO_DATE(@RECEIVE_TICKET_DATE,'YYYY-MM-DD'), TO_DATE(@OUT_TICKET_DATE,'YYYY-MM-DD'), TO_DATE(@END_TICKET_DATE,'YYYY-MM-DD'), 
                                   @IS_OUT_TICKET_MAN, @TICKET_TYPE, @OFFSETSTATUS, @DLR_ACCOUNT_CODE, @USER_ID, @USER_ID,@MODEL_NAME,@COMP_CODE)";
            string strInfoSql = @"INSERT INTO T_VE_BU_DLR_ACCOUNT_R_INFO(DLR_ACCOUNT_R_INFO_ID, DLR_ID, PURCASH_TYPE_ID, 
                               BUSINESS_TYPE,BUSINESS_CLASS, TRAN_AMOUNT, BUSINESS_DATE, REMARK, PV_BANK, PV_ACCOUNT, BANK_NUMBER, 
                               DLR_NAME, OFFSETSTATUS, CAR_BRAND_CODE, CREATOR,  MODIFIER,MODEL_NAME,COMP_CODE)
                               VALUES(@DLR_ACCOUNT_R_ID, @DLR_ID, @PURCASH_TYPE_ID, 
                               @BUSINESS_TYPE,@BUSINESS_CLASS, @TRAN_AMOUNT, TO_DATE(@BUSINESS_DATE,'YYYY-MM-DD'), @REMARK, @PV_BANK, @PV_ACCOUNT, @BANK_NUMBER, 
                               @DLR_NAME, @OFFSETSTATUS, @DLR_ACCOUNT_CODE, @USER_ID,@USER_ID,@MODEL_NAME,@COMP_CODE)";
            // Company lookup by receiving account. The AND clause appended later ties it to
            // HOST_ACCOUNT, and only enabled rows with a non-null TOPORGNO are returned.
            string strCompSql = @"SELECT AC.TOPORGNO FROM T_VE_BU_HOST_ACCOUNTNO AC
                              WHERE AC.IS_ENABLE='1' AND AC.TOPORGNO IS NOT NULL";

            if (strBrand == "this")
            {
                // MODEL_NAME is trimmed before comparison, so " VE " matches. Any value other than
                // VE or PA falls through to the ConcurrencyException at the end of this branch.
                if (dicData["MODEL_NAME"].Trim() == "VE")
                {
                    IDictionary<string, string> dicData1;
                    // Each BUSINESS_TYPE case decides between the draft and info tables. A
                    // non-empty TICKET_NO means a draft record. Any code not listed throws.
                    switch (dicData["BUSINESS_TYPE"])
                    {
                        case "10":
                            // PV_ACCOUNT was defaulted to an empty string earlier, so this check
                            // is the one that rejects a request with no receiving account.
                            if (!dicData.ContainsKey("PV_ACCOUNT") || dicData["PV_ACCOUNT"] == "")
                            {
                                throw new DataAccessException("到款账户为空");
                            }
                            //如果公司为空的话根据到款账户查询
                            if (!dicData.ContainsKey("COMP_CODE") || dicData["COMP_CODE"] == "")
                            {
                                // The first TOPORGNO row found is written back into
                                // dicData["COMP_CODE"], so the insert and the caller both see it.
                                // With no row, the request is rejected instead of being saved
                                // without a company.
                                SqlQueryParser compParser = new SqlQueryParser();
                                compParser.Sql(strCompSql);
                                compParser.Sql("PV_ACCOUNT", " AND AC.HOST_ACCOUNT=@PV_ACCOUNT", DbDataType.String);
                                DataTable dt = compParser.Query(dicData, (DbTransaction)null);
                                if (dt != null && dt.Rows.Count >= 1)
                                {
                                    dicData["COMP_CODE"] = dt.Rows[0]["TOPORGNO"].ToString();
                                }
                                else
                                {
                                    throw new DataAccessException("到款账户对应的公司代码为空");
                                }
                            }
                            // With a ticket number, the row goes to the draft table and the
                            // bank-serial check in the else branch is skipped.
                            if (dicData.ContainsKey("TICKET_NO") && !string.IsNullOrEmpty(dicData["TICKET_NO"]))
                            {
                                dicData1 = ObjectExtentions.DicFilterToNew(dicData, strDraftParameter);
                                sbSql.Append(strDraftSql);
                                // The UNIQUE_FLAG value from the full dictionary is passed
                                // alongside the filtered parameters. The same call pattern repeats
                                // for every default-brand insert below.
                                i = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), dicData1, dicData[StaticConstant.UNIQUE_FLAG], tran);
                                if (i <= 0)
                                {
                                    throw new ConcurrencyException("保存失败");
                                }
                            }
                            else
                            {
                                if (!dicData.ContainsKey("BANK_NUMBER") || string.IsNullOrEmpty(dicData["BANK_NUMBER"]))
                                {
                                    throw new DataAccessException("银行流水号为空，不合法");
                                }
                                dicData1 = ObjectExtentions.DicFilterToNew(dicData, strInfoParameter);
                                sbSql.Append(strInfoSql);
                                i = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), dicData1, dicData[StaticConstant.UNIQUE_FLAG], tran);
                                if (i <= 0)
                                {
                                    throw new ConcurrencyException("保存失败");
                                }
                            }
                            break;
                        case "20":
                            // Unlike case "10", type "20" does no account or company lookup, and
                            // its non-ticket branch has no bank-serial check.
                            if (dicData.ContainsKey("TICKET_NO") && !string.IsNullOrEmpty(dicData["TICKET_NO"]))
                            {
                                // A ticket entry is allowed only when PURCASH_TYPE_ID is exactly
                                // "1"; any other fund type throws before the draft insert.
                                if (dicData["PURCASH_TYPE_ID"] != "1")
                                {
                                    throw new DataAccessException("汇票的资金类型为现金，请查核");
                                }
                                dicData1 = ObjectExtentions.DicFilterToNew(dicData, strDraftParameter);
                                sbSql.Append(strDraftSql);
                                i = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), dicData1, dicData[StaticConstant.UNIQUE_FLAG], tran);
                                if (i <= 0)
                                {
                                    throw new ConcurrencyException("保存失败");
                                }
                            }
                            else
                            {
                                dicData1 = ObjectExtentions.DicFilterToNew(dicData, strInfoParameter);
                                sbSql.Append(strInfoSql);
                                i = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), dicData1, dicData[StaticConstant.UNIQUE_FLAG], tran);
                                if (i <= 0)
                                {
                                    throw new ConcurrencyException("保存失败");
                                }
                            }
                            break;
                        // Same shape as case "20", plus the bank-serial check on the non-ticket
                        // branch.
                        case "30":
                            if (dicData.ContainsKey("TICKET_NO") && !string.IsNullOrEmpty(dicData["TICKET_NO"]))
                            {
                                if (dicData["PURCASH_TYPE_ID"] != "1")
                                {
                                    throw new DataAccessException("汇票的资金类型为现金，请查核");
                                }
                                dicData1 = ObjectExtentions.DicFilterToNew(dicData, strDraftParameter);
                                sbSql.Append(strDraftSql);
                                i = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), dicData1, dicData[StaticConstant.UNIQUE_FLAG], tran);
                                if (i <= 0)
                                {
                                    throw new ConcurrencyException("保存失败");
                                }
                            }
                            else
                            {
                                if (!dicData.ContainsKey("BANK_NUMBER") || string.IsNullOrEmpty(dicData["BANK_NUMBER"]))
                                {
                                    throw new DataAccessException("银行流水号为空，不合法");
                                }
                                dicData1 = ObjectExtentions.DicFilterToNew(dicData, strInfoParameter);
                                sbSql.Append(strInfoSql);
                                i = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), dicData1, dicData[StaticConstant.UNIQUE_FLAG], tran);
                                if (i <= 0)
                                {
                                    throw new ConcurrencyException("保存失败");
                                }
                            }
                            break;
                        case "40":
                            // Type "40" never writes a draft row, and it omits the bank and
                            // dealer-name fields. Both the key list and the statement below leave
                            // out PV_BANK, PV_ACCOUNT, BANK_NUMBER and DLR_NAME.
                            dicData1 = ObjectExtentions.DicFilterToNew(dicData, "DLR_ACCOUNT_R_ID,DLR_ID,PURCASH_TYPE_ID,BUSINESS_TYPE,BUSINESS_CLASS,TRAN_AMOUNT,BUSINESS_DATE,REMARK,OFFSETSTATUS,DLR_ACCOUNT_CODE,USER_ID,MODEL_NAME,COMP_CODE");
                            sbSql.Append(@"INSERT INTO T_VE_BU_DLR_ACCOUNT_R_INFO(DLR_ACCOUNT_R_INFO_ID, DLR_ID, PURCASH_TYPE_ID, 
                          BUSINESS_TYPE,BUSINESS_CLASS, TRAN_AMOUNT, BUSINESS_DATE, REMARK,  
                          OFFSETSTATUS, CAR_BRAND_CODE, CREATOR,  MODIFIER,MODEL_NAME,COMP_CODE)
                          VALUES(@DLR_ACCOUNT_R_ID, @DLR_ID, @PURCASH_TYPE_ID, 
                          @BUSINESS_TYPE,@BUSINESS_CLASS, @TRAN_AMOUNT, TO_DATE(@BUSINESS_DATE,'YYYY-MM-DD'), @REMARK,  
                          @OFFSETSTATUS, @DLR_ACCOUNT_CODE, @USER_ID,@USER_ID,@MODEL_NAME,@COMP_CODE)");
                            i = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), dicData1, dicData[StaticConstant.UNIQUE_FLAG], tran);
                            if (i <= 0)
                            {
                                throw new ConcurrencyException("保存失败");
                            }
                            break;
                        // Type "50" writes nothing, but execution still reaches the return and
                        // hands back the newly generated ID.
                        case "50":
                            break;
                        case "60":
                            if (dicData.ContainsKey("TICKET_NO") && !string.IsNullOrEmpty(dicData["TICKET_NO"]))
                            {
                                if (dicData["PURCASH_TYPE_ID"] != "1")
                                {
                                    throw new DataAccessException("汇票的资金类型为现金，请查核");
                                }
                                dicData1 = ObjectExtentions.DicFilterToNew(dicData, strDraftParameter);
                                sbSql.Append(strDraftSql);
                                i = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), dicData1, dicData[StaticConstant.UNIQUE_FLAG], tran);
                                if (i <= 0)
                                {
                                    throw new ConcurrencyException("保存失败");
                                }
                            }
                            else
                            {
                                // Before the non-ticket insert, the fund type's display name is
                                // read from the lookup table. It is used only in the reverse
                                // record's remark and stays empty when no row matches.
                                SqlQueryParser typeParser = new SqlQueryParser();
                                typeParser.Sql(@"SELECT V.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE V
WHERE V.IS_ENABLE='1' AND V.LOOKUP_TYPE_CODE='VE0173' ");
                                typeParser.Sql("PURCASH_TYPE_ID", " AND V.LOOKUP_VALUE_CODE=@PURCASH_TYPE_ID", DbDataType.String);
                                DataTable dtType = typeParser.Query(dicData, (DbTransaction)null);
                                string strTypeName = string.Empty;
                                if (dtType != null && dtType.Rows.Count >= 1)
                                {
                                    strTypeName = dtType.Rows[0]["LOOKUP_VALUE_NAME"].ToString();
                                }
                                // The main info row is inserted first; the reverse record below
                                // points at it through LINK_ORDER_ID, so this order must be kept.
                                dicData1 = ObjectExtentions.DicFilterToNew(dicData, strInfoParameter);
                                sbSql.Append(strInfoSql);
                                i = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), dicData1, dicData[StaticConstant.UNIQUE_FLAG], tran);
                                if (i <= 0)
                                {
                                    throw new ConcurrencyException("保存失败");
                                }
                                //垫付：同时保存一条反向的自筹记录
                                if (dicData1["BUSINESS_CLASS"] != "86")
                                {
                                    // The reverse record is skipped when BUSINESS_CLASS is "86".
                                    // Its parameters omit PURCASH_TYPE_ID, BUSINESS_TYPE and
                                    // BUSINESS_CLASS because the statement below hard-codes them.
                                    IDictionary<string, string> dicSelf = ObjectExtentions.DicFilterToNew(dicData, "DLR_ACCOUNT_R_ID,DLR_ID,TRAN_AMOUNT,BUSINESS_DATE,REMARK,PV_BANK,PV_ACCOUNT,BANK_NUMBER,DLR_NAME,OFFSETSTATUS,DLR_ACCOUNT_CODE,USER_ID,MODEL_NAME,COMP_CODE");
                                    // Negates the original amount with decimal.Parse, so a
                                    // non-numeric TRAN_AMOUNT throws FormatException after the
                                    // main row is already written in tran. For example, "500"
                                    // becomes -500 and "-500" becomes 500.
                                    decimal amount = decimal.Parse(dicSelf["TRAN_AMOUNT"]) * -1;
                                    dicSelf["TRAN_AMOUNT"] = amount.ToString();
                                    dicSelf["REMARK"] = "垫付" + strTypeName;
                                    // Clearing is needed because the builder still holds the main
                                    // insert; appending without clearing would send two statements
                                    // as one.
                                    sbSql.Clear();
                                    // The row ID comes from SYS_GUID(), and the fund type is fixed
                                    // to '1'. The sign of the negated amount picks the type and
                                    // class. For example, 500 gives -500, which is below zero and
                                    // yields '20','16'. In contrast, -500 gives 500 and yields
                                    // '30','34'. LINK_ORDER_ID receives the main row's
                                    // DLR_ACCOUNT_R_ID.
                                    sbSql.Append(@"INSERT INTO T_VE_BU_DLR_ACCOUNT_R_INFO(DLR_ACCOUNT_R_INFO_ID, DLR_ID, PURCASH_TYPE_ID, 
                               BUSINESS_TYPE,BUSINESS_CLASS, TRAN_AMOUNT, BUSINESS_DATE, REMARK, PV_BANK, PV_ACCOUNT, BANK_NUMBER, 
                               DLR_NAME, OFFSETSTATUS, CAR_BRAND_CODE, CREATOR,  MODIFIER,MODEL_NAME,COMP_CODE,LINK_ORDER_ID)
                               VALUES(SYS_GUID(), @DLR_ID, '1', " + (amount >= 0 ? "'30'," : "'20',") + (amount >= 0 ? "'34'," : "'16',") + @" @TRAN_AMOUNT, TO_DATE(@BUSINESS_DATE,'YYYY-MM-DD'), @REMARK, @PV_BANK, @PV_ACCOUNT, @BANK_NUMBER, 
                               @DLR_NAME, @OFFSETSTATUS, @DLR_ACCOUNT_CODE, @USER_ID,@USER_ID,@MODEL_NAME,@COMP_CODE,@DLR_ACCOUNT_R_ID)");
                                    // Runs in the same transaction with the same UNIQUE_FLAG value
                                    // as the main insert. A failure here throws after the main row
                                    // was written, so the caller's handling of tran decides
                                    // whether both rows are kept.
                                    i = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), dicSelf, dicData[StaticConstant.UNIQUE_FLAG], tran);
                                    if (i <= 0)
                                    {
                                        throw new ConcurrencyException("保存对应的自筹记录失败");
                                    }
                                }
                            }
                            break;
                        default:
                            throw new DataAccessException("不支持的操作类型");
                    }
                }
                else if (dicData["MODEL_NAME"].Trim() == "PA")
                {
                    // The PA model handles BUSINESS_TYPE "10" like VE case "10" without the ticket
                    // split: it always writes an info row after the account, company and
                    // bank-serial checks.
                    if (dicData["BUSINESS_TYPE"] == "10")
                    {
                        if (!dicData.ContainsKey("PV_ACCOUNT") || dicData["PV_ACCOUNT"] == "")
                        {
                            throw new DataAccessException("到款账户为空");
                        }
                        //如果公司为空的话根据到款账户查询
                        if (!dicData.ContainsKey("COMP_CODE") || dicData["COMP_CODE"] == "")
                        {
                            SqlQueryParser compParser = new SqlQueryParser();
                            compParser.Sql(strCompSql);
                            compParser.Sql("PV_ACCOUNT", " AND AC.HOST_ACCOUNT=@PV_ACCOUNT", DbDataType.String);
                            DataTable dt = compParser.Query(dicData, (DbTransaction)null);
                            if (dt != null && dt.Rows.Count >= 1)
                            {
                                dicData["COMP_CODE"] = dt.Rows[0]["TOPORGNO"].ToString();
                            }
                            else
                            {
                                throw new DataAccessException("到款账户对应的公司代码为空");
                            }
                        }
                        if (!dicData.ContainsKey("BANK_NUMBER") || string.IsNullOrEmpty(dicData["BANK_NUMBER"]))
                        {
                            throw new DataAccessException("银行流水号为空，不合法");
                        }
                        IDictionary<string, string> dicData1 = ObjectExtentions.DicFilterToNew(dicData, strInfoParameter);
                        sbSql.Append(strInfoSql);
                        i = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), dicData1, dicData[StaticConstant.UNIQUE_FLAG], tran);
                        if (i <= 0)
                        {
                            throw new ConcurrencyException("保存失败");
                        }
                    }
                    else
                    {
                        // Every other PA business type writes the same info statement through
                        // SqlQueryParser.Update. It receives the whole dictionary plus an explicit
                        // list of keys to bind, instead of a pre-filtered copy.
                        i = SqlQueryParser.Update(strInfoSql, dicData, tran, new string[] {
                            "PV_BANK", "PV_ACCOUNT", "BANK_NUMBER", "DLR_ACCOUNT_R_ID", "DLR_ID", "PURCASH_TYPE_ID",
                            "BUSINESS_TYPE", "BUSINESS_CLASS", "TRAN_AMOUNT", "BUSINESS_DATE", "REMARK", "DLR_NAME",
                            "OFFSETSTATUS", "DLR_ACCOUNT_CODE", "USER_ID", "MODEL_NAME", "COMP_CODE" });
                        if (i <= 0)
                        {
                            throw new ConcurrencyException("保存失败");
                        }
                    }
                }
                else
                {
                    // A MODEL_NAME that is neither VE nor PA is rejected here, after the field
                    // checks above but before any insert.
                    throw new ConcurrencyException("此模块不支持");
                }
                // Returns the GUID generated earlier; this is the only return on the default-brand
                // path.
                return dicData["DLR_ACCOUNT_R_ID"];
            }
            else
            {
                // The INFI path reads BUSINESS_TYPE and BUSINESS_CLASS with the indexer, so both
                // keys must be present. It writes one row into T_VORG_DEALERACCOUNT_R, whose
                // CHANGEID comes from sq_vorg_dealeraccount_r.nextval.
                string strBusinessType = dicData["BUSINESS_TYPE"];
                string strBusinessClass = dicData["BUSINESS_CLASS"];
                string strSql = "";
                string[] updateKeys;
                // BUSINESS_TYPE "1" accepts only classes P1 and P2; any other class throws before
                // anything is written.
                if (strBusinessType == "1")
                {
                    if (strBusinessClass == "P1")
                    {
                        // The P1 row has operation type 'IN_A' with no ticket fields. NOTE is
                        // built by the database as a bracketed label holding USER_NAME followed by
                        // REMARK. The bill number is the database time as YYYYMMDD-HH24MISS.
                        // BUSINESS_DATE is parsed with a time-of-day mask here, unlike the
                        // default-brand tables.
                        strSql = @" INSERT INTO T_VORG_DEALERACCOUNT_R(CHANGEID,OPERTYPE,ORGID,CASH,CDATE,CUSERID,PAYTYPE,NOTE,INDATE,AUSTATUS,PV_BANK_NAME,PV_ACCOUNT,CASH_TYPE_NO,OUT_DATE,END_DATE,TICKET_NO,BILL_STATUS,BILL_NO,BANK_TRAN_SERIAL,CASHTYPEID)VALUES(sq_vorg_dealeraccount_r.nextval,'IN_A',@DLR_ID,@TRAN_AMOUNT,sysdate,  '1',@BUSINESS_TYPE,'[录入人：' || @USER_NAME || ']' || @REMARK,to_date(@BUSINESS_DATE,'yyyy-MM-dd HH24:MI:SS'),'1',@PV_BANK,@PV_ACCOUNT,@BUSINESS_CLASS,null,null,null,'0',to_char(sysdate,'YYYYMMDD-HH24MISS'),@BANK_NUMBER,@PURCASH_TYPE_ID)";
                        updateKeys = new string[] { "DLR_ID", "TRAN_AMOUNT", "BUSINESS_TYPE", "USER_NAME", "REMARK", "BUSINESS_DATE", "PV_BANK", "PV_ACCOUNT", "BUSINESS_CLASS", "BANK_NUMBER", "PURCASH_TYPE_ID" };
                    }
                    else if (strBusinessClass == "P2")
                    {
                        //如果单位名字为空则根据DLR_ID进行关联查询
                        if (!dicData.ContainsKey("DLR_NAME") || dicData["DLR_NAME"] == "")
                        {
                            // When no name was given, the INV_NAME of the first matching
                            // organisation row is used. If none is found, DLR_NAME keeps the empty
                            // string set earlier and the insert still runs.
                            SqlQueryParser nameParser = new SqlQueryParser();
                            nameParser.Sql(" SELECT O.INV_NAME FROM V_CYVATRA_ORGANIZATION_ALL O WHERE 1=1");
                            nameParser.Sql("DLR_ID", " AND O.DLR_ID=@DLR_ID", DbDataType.String);
                            DataTable dtDLRName = nameParser.Query(dicData, (DbTransaction)null);
                            if (dtDLRName != null && dtDLRName.Rows.Count >= 1)
                            {
                                dicData["DLR_NAME"] = dtDLRName.Rows[0]["INV_NAME"].ToString();
                            }
                        }
                        // The P2 row adds the ticket fields and stores DLR_NAME as BILLOPENNAME,
                        // with a fixed STATE value. updateKeys on the next line lists every
                        // parameter the statement binds.
                        strSql = @" INSERT INTO T_VORG_DEALERACCOUNT_R(CHANGEID,OPERTYPE,ORGID,CASH,CDATE,CUSERID,PAYTYPE,NOTE,INDATE,AUSTATUS,PV_BANK_NAME,PV_ACCOUNT,CASH_TYPE_NO,OUT_DATE,END_DATE,TICKET_NO,BILL_STATUS,Ticket_Receive_Date,bill_no,BANK_TRAN_SERIAL,BILLCLASS,ISTRANS,OUT_BANK_NAME,STATE,BILLOPENNAME,CASHTYPEID) VALUES (sq_vorg_dealeraccount_r.nextval,'IN_A',@DLR_ID,@TRAN_AMOUNT,sysdate,  '1',@BUSINESS_TYPE,'[录入人：' || @USER_NAME || ']' || @REMARK,to_date(@BUSINESS_DATE,'yyyy-MM-dd HH24:MI:SS'),'1',@PV_BANK,@PV_ACCOUNT,@BUSINESS_CLASS,to_date(@OUT_TICKET_DATE,'yyyy-MM-dd HH24:MI:SS'),to_date(@END_TICKET_DATE,'yyyy-MM-dd HH24:MI:SS'),@TICKET_NO,'0',to_date(@RECEIVE_TICKET_DATE,'yyyy-MM-dd HH24:MI:SS'),to_char(sysdate,'YYYYMMDD-HH24MISS'),@BANK_NUMBER,@TICKET_TYPE,@IS_OUT_TICKET_MAN,@OUT_TICKET_BANK,'030006',@DLR_NAME,@PURCASH_TYPE_ID)";
                        updateKeys = new string[] { "DLR_ID", "TRAN_AMOUNT", "BUSINESS_TYPE", "USER_NAME", "REMARK", "BUSINESS_DATE", "PV_BANK", "PV_ACCOUNT", "BUSINESS_CLASS", "OUT_TICKET_DATE", "END_TICKET_DATE", "TICKET_NO", "RECEIVE_TICKET_DATE", "BANK_NUMBER", "TICKET_TYPE", "IS_OUT_TICKET_MAN", "OUT_TICKET_BANK", "DLR_NAME", "PURCASH_TYPE_ID" };
                    }
                    else
                    {
                        throw new ConcurrencyException("到款类型不支持此类型" + strBusinessClass);
                    }
                }
                else
                {
                    string strOperType = "";
                    // The bill number defaults to the application server's local time formatted as
                    // yyyyMMdd-HHmmss. Only class "40" replaces it, with getCRDMaxNo read inside
                    // tran.
                    string strBillNo = DateTime.Now.ToString("yyyyMMdd-HHmmss");
                    switch (strBusinessClass)
                    {
                        // BUSINESS_CLASS chooses the operation type: "40" gives CRD_B, "50" gives
                        // CRD_C, "55" gives CRD_D, and any other class, empty included, gives
                        // IN_A.
                        case "40":
                            strOperType = "CRD_B";
                            strBillNo = getCRDMaxNo(tran);
                            break;
                        case "50":
                            strOperType = "CRD_C";
                            break;
                        case "55":
                            strOperType = "CRD_D";
                            break;
                        default:
                            strOperType = "IN_A";
                            break;
                    }
                    // The operation type and bill number are concatenated into the SQL text rather
                    // than bound; the other values are bound from updateKeys. No bank name,
                    // account or ticket fields are written for these types.
                    strSql = @" INSERT INTO T_VORG_DEALERACCOUNT_R(CHANGEID,OPERTYPE,ORGID,CASH,CDATE,CUSERID,PAYTYPE,NOTE,INDATE,AUSTATUS,CASH_TYPE_NO,OUT_DATE,END_DATE,TICKET_NO,BILL_STATUS,BILL_NO,BANK_TRAN_SERIAL,CASHTYPEID)VALUES(sq_vorg_dealeraccount_r.nextval,'" + strOperType + @"',@DLR_ID,@TRAN_AMOUNT,sysdate,  '1',@BUSINESS_TYPE,'[录入人：' || @USER_NAME || ']' || @REMARK,to_date(@BUSINESS_DATE,'yyyy-MM-dd HH24:MI:SS'),'1',@BUSINESS_CLASS,null,null,null,'0','" + strBillNo + @"',@BANK_NUMBER,@PURCASH_TYPE_ID)";
                    updateKeys = new string[] { "DLR_ID", "TRAN_AMOUNT", "BUSINESS_TYPE", "USER_NAME", "REMARK", "BUSINESS_DATE", "BUSINESS_CLASS", "BANK_NUMBER", "PURCASH_TYPE_ID" };
                }
                // Binds only the keys in updateKeys from the full dictionary and executes in tran;
                // zero or fewer affected rows means the insert failed.
                i = SqlQueryParser.Update(strSql, dicData, tran, updateKeys);
                if (i <= 0)
                {
                    throw new ConcurrencyException("保存失败");
                }
                // The INFI path returns the constant "1" rather than an ID.
                return "1";
            }
        }
    }
}
