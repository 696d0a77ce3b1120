/*
 * Writes bill-ledger records inside a caller-supplied DbTransaction: an interest-subsidy (accrual)
 * entry, an endorsement entry, and a change of bill state. AddBillAccural and AddBillEndorsement
 * each validate a string dictionary and look for an existing row for the bill. If one exists they
 * update it under optimistic concurrency, matching UPDATE_CONTROL_ID and replacing it with
 * SYS_GUID(); otherwise they insert a row with a new GUID. Both then move the bill to a state
 * taken from GetBillState. The accrual path logs that state directly through AddBillLog. The
 * endorsement path goes through UpdateBillStatus, which updates T_FI_BILL_INFO and then calls
 * AddBillLog itself. Validation and lookup failures throw DataAccessException, and the checked
 * writes throw ConcurrencyException when they affect other than exactly one row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DBillLedger
    {
        #region 新增贴息登记单
        /// <summary>
        /// 新增贴息登记单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData">贴息数据</param>
        /// <returns></returns>
        public IDictionary<string, object> AddBillAccural(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The result dictionary is only filled on success; every failure leaves the method by
            // exception rather than by a flag value.
            IDictionary<string, object> ret = new Dictionary<string, object>();
            String WhereStr = String.Empty;
            int rows = 0;
            #region 输入信息校验
            //票据ID
            if (!dicData.ContainsKey("BILL_INFO_ID") || string.IsNullOrEmpty(dicData["BILL_INFO_ID"]))
            {
                throw new DataAccessException("票据ID为空");
            }
            //减免天数。
            if (!dicData.ContainsKey("EXEMPT_DAYS") || string.IsNullOrEmpty(dicData["EXEMPT_DAYS"]))
            {
                throw new DataAccessException("减免天数为空");
            }
            else
            {
                int checkExemptDays = NumberHelper.ToInt(dicData["EXEMPT_DAYS"]);
                // Negative day counts are rejected but zero is allowed, so "0" passes and "-3"
                // throws.
                if (checkExemptDays < 0)
                {
                    throw new DataAccessException("减免天数必须为正整数或者0");
                }
            }

            //贴息天数。
            if (!dicData.ContainsKey("ACCRUAL_DAYS") || string.IsNullOrEmpty(dicData["ACCRUAL_DAYS"]))
            {
                throw new DataAccessException("贴息天数为空");
            }
            else
            {
                // Same rule as the exemption days: zero or more.
                int checkAccrualDays = NumberHelper.ToInt(dicData["ACCRUAL_DAYS"]);
                if (checkAccrualDays < 0)
                {
                    throw new DataAccessException("贴息天数必须为正整数或者0");
                }
            }

            //贴息利率或者优惠利率。
            decimal ckRate = new decimal();
            // At least one of the two rates must be given. ACCRUAL_RATE wins when present, and
            // PREFERENCE_RATE is then not checked at all. For example, ACCRUAL_RATE empty with
            // PREFERENCE_RATE "3.5" passes, while both empty throws.
            if (!dicData.ContainsKey("ACCRUAL_RATE") || string.IsNullOrEmpty(dicData["ACCRUAL_RATE"]))
            {
                if (!dicData.ContainsKey("PREFERENCE_RATE") || string.IsNullOrEmpty(dicData["PREFERENCE_RATE"]))
                {
                    //为空！
                    throw new DataAccessException("贴息利率和优惠利率都为空");
                }
                else
                {
                    // Only the format is checked here; the statement below binds the original
                    // strings from dicData, not the parsed decimal.
                    if (!(decimal.TryParse(dicData["PREFERENCE_RATE"].ToString(),out ckRate)))
                    {
                        throw new DataAccessException("优惠利率必须为数字");
                    }
                }                
            }
            else
            {
                if (!(decimal.TryParse(dicData["ACCRUAL_RATE"].ToString(), out ckRate)))
                {
                    throw new DataAccessException("贴息利率必须为数字");
                }
                
            }

            //贴息金额。
            if (!dicData.ContainsKey("ACCRUAL_AMOUNT") || string.IsNullOrEmpty(dicData["ACCRUAL_AMOUNT"]))
            {
                throw new DataAccessException("贴息金额为空");
            }
            // The amount must also parse as a decimal; ckRate is reused as the scratch target for
            // this check.
            if (!(decimal.TryParse(dicData["ACCRUAL_AMOUNT"].ToString(),out ckRate)))
            {
                throw new DataAccessException("贴息金额必须为数字");
            }

            //操作人ID。
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }
            #endregion 输入信息校验

            #region 判断修改还是新增
            {
                //根据票据ID查询贴息。
                SqlQueryParser query = new SqlQueryParser();
                // Looks for an existing accrual row for this bill; a caller-supplied
                // DLR_ACCRUAL_ID narrows the match further. Each fragment is registered with the
                // dictionary key whose parameter it uses.
                query.Sql(@"    SELECT A.DLR_ACCRUAL_ID ID,/*票据贴息登记单ID*/
                                    A.BILL_INFO_ID,/*票据ID*/
                                    A.UPDATE_CONTROL_ID /*并发控制字段*/
                        ");

                query.Sql("BILL_INFO_ID", @"            FROM T_FI_ACCURAL A WHERE A.BILL_INFO_ID=@BILL_INFO_ID");
                query.Sql("DLR_ACCRUAL_ID", @"            AND A.DLR_ACCRUAL_ID=@DLR_ACCRUAL_ID");
                // Runs inside tran, so rows written earlier in the same transaction are visible. A
                // null table is treated as a query failure, which is distinct from zero rows.
                DataTable dt = query.Query(dicData, tran);
                if (dt == null) { throw new DataAccessException("查询专营店贴息失败"); }
                // The caller's DLR_ACCRUAL_ID is dropped once the lookup has used it, so the id
                // written back and returned is always either the found row's ID or a fresh GUID.
                if (dicData.ContainsKey("DLR_ACCRUAL_ID"))
                {
                    dicData.Remove("DLR_ACCRUAL_ID");
                }
                // Any existing row makes this an update; when several rows match, only the first
                // row's ID is taken.
                if (dt.Rows.Count >= 1)//修改。
                {
                    // Updates need the UPDATE_CONTROL_ID the caller last read. It is checked here
                    // rather than in the validation block because inserts do not need it.
                    if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
                    {
                        throw new DataAccessException("并发控制字段为空");
                    }
                    // The UPDATE statement does not bind DLR_ACCRUAL_ID; the value is set so the
                    // caller gets the row's id back in the result.
                    dicData["DLR_ACCRUAL_ID"] = dt.Rows[0]["ID"].ToString().Trim();
                    // The row is matched by bill and control id rather than by DLR_ACCRUAL_ID, and
                    // only while TOTAL_NO is null. A row that already has a TOTAL_NO, or whose
                    // control id changed since the caller read it, matches nothing. SYS_GUID()
                    // issues a new control id, so the same UPDATE_CONTROL_ID can succeed only
                    // once.
                    WhereStr = @"    UPDATE  T_FI_ACCURAL A 	/*专营店贴息单*/
                          SET 
                           A.EXEMPT_DAYS=@EXEMPT_DAYS,	/*减免天数*/
                           A.ACCRUAL_DAYS=@ACCRUAL_DAYS,	/*贴息天数*/
                           A.ACCRUAL_RATE=@ACCRUAL_RATE,	/*贴现利率*/
                           A.PREFERENCE_RATE=@PREFERENCE_RATE,  /*优惠利率*/
                           A.ACCRUAL_AMOUNT=@ACCRUAL_AMOUNT,  /*贴息金额*/            
                           A.MODIFIER=@USER_ID,  /*最后更新人员*/
                           A.LAST_UPDATED_DATE=SYSDATE,  /*最后更新时间*/            
                           A.UPDATE_CONTROL_ID=SYS_GUID(),  /*并发控制字段*/
                           IS_ENABLE='1'
                          WHERE 1=1 AND A.TOTAL_NO IS NULL
                           AND A.BILL_INFO_ID=@BILL_INFO_ID
                           AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID  ";
                    // The key list names the same eight parameters that the statement uses.
                    int count = SqlQueryParser.Update(WhereStr, dicData, tran, new string[] { "EXEMPT_DAYS", "ACCRUAL_DAYS", "ACCRUAL_RATE", "PREFERENCE_RATE", "ACCRUAL_AMOUNT", "USER_ID", "BILL_INFO_ID", "UPDATE_CONTROL_ID" });
                    // Exactly one row must change. Zero means a stale control id or a row that
                    // already carries TOTAL_NO, and this is raised as a concurrency conflict so
                    // the user can refresh and retry.
                    if (count != 1)//提醒数据已发生变化，请刷新页面后重试
                    {
                        throw new ConcurrencyException("修改专营店贴息失败");
                    }
                }
                else//新增。
                {
                    // New rows get a generated GUID key, which is also returned to the caller.
                    dicData["DLR_ACCRUAL_ID"] = StringHelper.GetGUID();

                    // IS_ENABLE, the date columns and UPDATE_CONTROL_ID are not listed, so the new
                    // row takes whatever the table supplies for them. USER_ID fills both CREATOR
                    // and MODIFIER.
                    WhereStr = @"   INSERT INTO  T_FI_ACCURAL	/*专营店贴息单*/
                          (
              	           DLR_ACCRUAL_ID,
              	           BILL_INFO_ID,
              	           EXEMPT_DAYS,
              	           ACCRUAL_DAYS,
              	           ACCRUAL_RATE,
              	           PREFERENCE_RATE,
              	           ACCRUAL_AMOUNT,
              	           CREATOR,
              	           MODIFIER
                         )
                         VALUES
                         (
              	           @DLR_ACCRUAL_ID,	/*DLR_ACCRUAL_ID:专营店贴息单ID*/
              	           @BILL_INFO_ID,	/*BILL_INFO_ID:票据ID*/
              	           @EXEMPT_DAYS,	/*EXEMPT_DAYS:减免天数*/
              	           @ACCRUAL_DAYS,	/*ACCRUAL_DAYS:贴息天数*/
                         	@ACCRUAL_RATE,	/*ACCRUAL_RATE:贴现利率*/
                         	@PREFERENCE_RATE,	/*PREFERENCE_RATE:优惠利率*/
                         	@ACCRUAL_AMOUNT,	/*ACCRUAL_AMOUNT:贴息金额*/
              	          @USER_ID,	/*CREATOR:创建人*/
              	          @USER_ID  /*MODIFIER:最后更新人员*/
                         )";
                    int count = SqlQueryParser.Update(WhereStr, dicData, tran, new string[] { "DLR_ACCRUAL_ID", "BILL_INFO_ID", "EXEMPT_DAYS", "ACCRUAL_DAYS", "ACCRUAL_RATE", "PREFERENCE_RATE", "ACCRUAL_AMOUNT", "USER_ID" });
                    if (count != 1)//提醒数据已发生变化，请刷新页面后重试
                    {
                        throw new ConcurrencyException("新增专营店贴息失败");
                    }
                }
            }
            #endregion 判断修改还是新增

            // Both branches end here. The bill state is resolved by GetBillState and placed into
            // the caller's dicData, which AddBillLog then receives together with DLR_ACCRUAL_ID.
            // As a result, the caller's dictionary comes back holding both added keys.
            dicData["BILL_STATE"] = this.GetBillState("贴息", "贴息");
            //新增人票据日志
            IDictionary<string, object> tmp = this.AddBillLog(tran, dicData);
            // AddBillLog reports success with "1" under the return-flag key. Any other value
            // aborts the method after the accrual row has already been written in tran.
            if (tmp[MessageType.消息返回标记].ToString().Trim() != "1")
            {
                throw new DataAccessException("同步票据状态失败");
            }

            // On success the result holds flag "1", a user message, and the accrual id from
            // whichever branch ran.
            ret[MessageType.消息返回标记] = "1";
            ret[MessageType.用户提醒信息] = "专营店贴息维护成功！";
            ret["DLR_ACCRUAL_ID"] = dicData["DLR_ACCRUAL_ID"];
            return ret;
        }
        #endregion 新增贴息登记单

        #region 新增票据背书
        /// <summary>
        /// 新增票据背书
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData">票据背书数据</param>
        /// <returns></returns>
        public IDictionary<string, object> AddBillEndorsement(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> ret = new Dictionary<string, object>();
            String WhereStr = String.Empty;
            int rows = 0;
            #region 输入信息校验
            //票据ID
            if (!dicData.ContainsKey("BILL_INFO_ID") || string.IsNullOrEmpty(dicData["BILL_INFO_ID"]))
            {
                throw new DataAccessException("票据ID为空");
            }
            //背书原因
            if (!dicData.ContainsKey("ENDORSEMENT_REASON") || string.IsNullOrEmpty(dicData["ENDORSEMENT_REASON"]))
            {
                throw new DataAccessException("背书原因为空");
            }
            //背书日期
            if (!dicData.ContainsKey("ENDORSEMENT_DATE") || string.IsNullOrEmpty(dicData["ENDORSEMENT_DATE"]))
            {
                throw new DataAccessException("背书日期为空");
            }
            // Normalizes the date to a four-digit-year, month, day string so it matches the
            // 'YYYY-MM-DD' mask in both TO_DATE calls below. Text that Convert.ToDateTime cannot
            // parse raises its FormatException directly, not a DataAccessException. The normalized
            // value is written back into the caller's dictionary.
            dicData["ENDORSEMENT_DATE"] = Convert.ToDateTime(dicData["ENDORSEMENT_DATE"]).ToString("yyyy-MM-dd");

            //凭证处理
            if (!dicData.ContainsKey("CERTIFICATE_NO"))
            {
                dicData["CERTIFICATE_NO"] = "";
            }
            if (!dicData.ContainsKey("CERTIFICATE_YEAR"))
            {
                dicData["CERTIFICATE_YEAR"] = "";
            }
            // Number and year go together: both must be empty or both filled. A number "X" with an
            // empty year throws, and so does a year with no number.
            if ((!string.IsNullOrEmpty(dicData["CERTIFICATE_NO"]))
                && (string.IsNullOrEmpty(dicData["CERTIFICATE_YEAR"])))
            {
                //凭证号码有时，凭证年份也要有值
                throw new DataAccessException("凭证号码或凭证年份为空，凭证号码和凭证年份必须同时为空或不为空");
            }
            else if ((string.IsNullOrEmpty(dicData["CERTIFICATE_NO"]))
                && (!string.IsNullOrEmpty(dicData["CERTIFICATE_YEAR"])))
            {
                //凭证号码无时，凭证年份也没有值
                throw new DataAccessException("凭证号码或凭证年份为空，凭证号码和凭证年份必须同时为空或不为空");
            }

            //票据归档标识，默认是“未归档”,如果背书凭证号码不为空，则归档
            if (!string.IsNullOrEmpty(dicData["CERTIFICATE_NO"]))
            {
                // A certificate number marks the endorsement as archived with flag "1"; without
                // one the flag is "0". Any ARCHIVE_FLAG sent by the caller is overwritten in both
                // branches.
                if (dicData.ContainsKey("ARCHIVE_FLAG"))
                {
                    dicData.Remove("ARCHIVE_FLAG");
                }
                dicData["ARCHIVE_FLAG"] = "1";//背书成功，票据自动归档
            }
            else
            {
                dicData["ARCHIVE_FLAG"] = "0";//没有背书成功，票据未归档。
            }

            //操作人ID
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }
            #endregion 输入信息校验


            #region 背书单的新增或者修改
            // Everything after validation works on this copy, so keys added later, such as
            // ENDORSER_DLR_ID, BILL_ENDORSEMENT_ID and BILL_STATE, do not reach the caller's
            // dictionary. The date, certificate and archive keys set above were written before the
            // copy and do reach it. Null values become empty strings in the copy.
            IDictionary<string, string> tmpDicData = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> valuePair in dicData)
            {
                tmpDicData[valuePair.Key] = (valuePair.Value == null) ? string.Empty : valuePair.Value.ToString();
            }
            {

                #region 被背书人不为空查询[被背书人、被背书人专营店ID]
                // Reason "2" derives the endorsee from the bill itself. The bill's dealer id and
                // that dealer's enabled INV_NAME from T_VE_DB_DLR_SALEINFO replace any ENDORSER
                // the caller sent.
                if (tmpDicData["ENDORSEMENT_REASON"].Trim() == "2")//串保
                {
                    SqlQueryParser parserBill = new SqlQueryParser();
                    parserBill.Sql(@"   SELECT A.DLR_ID,/*专营店ID*/
                                   B.INV_NAME AS DLR_FULL_NAME/*专营店全称*/
                                   FROM T_FI_BILL_INFO A, T_VE_DB_DLR_SALEINFO B
                                   WHERE B.IS_ENABLE='1' AND A.DLR_ID=B.DLR_ID
                        ");
                    parserBill.Sql("BILL_INFO_ID", @"           AND A.BILL_INFO_ID  =@BILL_INFO_ID");
                    parserBill.Sql("BILL_NO", @"           AND A.BILL_NO =@BILL_NO");
                    // No matching row, or a dealer with a blank name, stops the endorsement. When
                    // the join returns several rows, only the first is used.
                    DataTable dtBill = parserBill.Query(tmpDicData, tran);
                    if (dtBill == null || dtBill.Rows.Count == 0)
                    {
                        throw new DataAccessException("查询票据专营店信息失败");
                    }
                    string checkDlrName = dtBill.Rows[0]["DLR_FULL_NAME"].ToString().Trim();
                    if (checkDlrName == string.Empty)
                    {
                        throw new DataAccessException("票据专营店信息异常");
                    }
                    tmpDicData["ENDORSER"] = checkDlrName;//被背书人
                    tmpDicData["ENDORSER_DLR_ID"] = dtBill.Rows[0]["DLR_ID"].ToString().Trim();//被背书人专营店ID
                }
                else
                {
                    //被背书人不为空
                    if (!tmpDicData.ContainsKey("ENDORSER") || string.IsNullOrEmpty(tmpDicData["ENDORSER"]))
                    {
                        throw new DataAccessException("被背书人为空");
                    }
                    // Every other reason needs an ENDORSER that the query matches against the
                    // short name of an enabled T_FI_NONDLR record.
                    SqlQueryParser parserBill = new SqlQueryParser();
                    parserBill.Sql(@"  SELECT DLR_ID,/*专营店ID*/
                                    DLR_CODE,/*专营店代码*/
                                    UPDATE_CONTROL_ID,/*并发控制字段*/
                                    DEALER_TYPE,/*专营店类型*/
                                    DLR_SHORT_NAME /*专营店简称*/
                                    FROM T_FI_NONDLR  WHERE IS_ENABLE='1'
                        ");
                    parserBill.Sql("ENDORSER", @"  AND DLR_SHORT_NAME=@ENDORSER ");
                    DataTable dtBill = parserBill.Query(tmpDicData, tran);
                    if (dtBill == null || dtBill.Rows.Count <= 0)
                    {
                        throw new DataAccessException("背书人不存在，请设置背书人信息");
                    }
                    else
                    {
                        // Several matches are accepted only when the first two rows share a
                        // DLR_CODE; rows past the second are not compared. In every accepted case
                        // the first row supplies the dealer id.
                        if (dtBill.Rows.Count > 1)
                        {
                            if (dtBill.Rows[0]["DLR_CODE"].ToString() != dtBill.Rows[1]["DLR_CODE"].ToString())
                            {
                                throw new DataAccessException("背书人“" + tmpDicData["ENDORSER"] + "”查询到多条记录，请检查。");
                            }
                        }
                    }
                    string checkDlrFullName = dtBill.Rows[0]["DLR_SHORT_NAME"].ToString().Trim();
                    if (checkDlrFullName == string.Empty)
                    {
                        throw new DataAccessException("被背书信息异常");
                    }

                    // Only the dealer id is taken from the lookup; ENDORSER keeps the caller's
                    // text.
                    tmpDicData["ENDORSER_DLR_ID"] = dtBill.Rows[0]["DLR_ID"].ToString().Trim();//被背书人专营店ID
                }
                #endregion

                #region 判断如果票据贴现已做收款操作，则不能新增背书

                {
                    //判断贴现表中根据票据ID查询是否有信
                    SqlQueryParser query = new SqlQueryParser();
                    // Any discount row for the bill blocks the endorsement. Together with the
                    // receipt check below, this means a bill can be endorsed only while it has
                    // neither record. The optional BILL_DISCOUNT_ID key narrows this check
                    // further.
                    query.Sql(@"  SELECT A.BILL_DISCOUNT_ID ID,/*票据贴现登记单ID*/
                                    A.BILL_INFO_ID,/*票据ID*/
                                    A.UPDATE_CONTROL_ID,/*并发控制字段*/
                                    A.TOTAL_NO /*汇总单号*/
                            FROM T_FI_DISCOUNT A WHERE 1=1 
                        ");
                    query.Sql("BILL_INFO_ID", @"   AND  A.BILL_INFO_ID=@BILL_INFO_ID");
                    query.Sql("BILL_DISCOUNT_ID", @" AND A.BILL_DISCOUNT_ID=@BILL_DISCOUNT_ID");
                    DataTable dt = query.Query(tmpDicData, tran);
                    if (dt == null)
                    {
                        throw new DataAccessException("查询票据贴现失败");
                    }

                    if (dt.Rows.Count >= 1)//有。不能新增背书
                    {
                        throw new DataAccessException("此票据已做收款操作");
                    }
                }
                #endregion 判断如果票据贴现已做收款操作，则不能新增背书

                #region 判断如果票据收款已做收款操作，则不能新增背书

                {
                    //判断收款表中根据票据ID查询是否有信
                    SqlQueryParser query = new SqlQueryParser();
                    // Same guard against T_FI_RECEIPT: a single receipt row for the bill is enough
                    // to refuse.
                    query.Sql(@"        SELECT A.BILL_RECEIPT_ID ID,	/*BILL_RECEIPT_ID:票据收款登记单ID*/
                                    A.BILL_INFO_ID,	/*票据ID*/
                                    A.UPDATE_CONTROL_ID, /*并发控制字段*/
                                    A.TOTAL_NO  /*汇总单号*/
                             FROM T_FI_RECEIPT A WHERE 1=1 
                        ");
                    query.Sql("BILL_INFO_ID", @" AND A.BILL_INFO_ID=@BILL_INFO_ID");
                    query.Sql("BILL_RECEIPT_ID", @"  AND A.BILL_RECEIPT_ID=@BILL_RECEIPT_ID");
                    DataTable dt = query.Query(tmpDicData, tran);
                    if (dt == null)
                    {
                        throw new DataAccessException("查询票据收款失败");
                    }

                    if (dt.Rows.Count >= 1)//有。不能新增背书
                    {
                        throw new DataAccessException("此票据已做收款操作");
                    }
                }
                #endregion 判断如果票据收款已做收款操作，则不能新增背书

                #region 判断新增多次背书
                {
                    //根据票据ID查询票据背书。
                    SqlQueryParser query = new SqlQueryParser();
                    // Decides between update and insert: any endorsement row for the bill,
                    // optionally narrowed by BILL_ENDORSEMENT_ID, means this call edits it.
                    query.Sql(@"   SELECT A.BILL_ENDORSEMENT_ID ID,/*票据背书登记单ID*/
                                    A.BILL_INFO_ID,/*票据ID*/
                                    A.UPDATE_CONTROL_ID,/*并发控制字段*/
                                    A.TOTAL_NO,/*汇总单号*/
                                    A.ENDORSEMENT_REASON,/*背书原因*/
                                    A.ENDORSER,/*背书人*/
                                    A.DLR_ID /*背书专营店ID*/
                              FROM T_FI_ENDORSEMENT A WHERE 1=1 
                        ");
                    query.Sql("BILL_INFO_ID", @" AND A.BILL_INFO_ID=@BILL_INFO_ID");
                    query.Sql("BILL_ENDORSEMENT_ID", @" AND A.BILL_ENDORSEMENT_ID=@BILL_ENDORSEMENT_ID");
                    DataTable dt = query.Query(tmpDicData, tran);
                    if (dt == null)
                    {
                        throw new DataAccessException("查询票据收款失败");
                    }

                    // The caller's BILL_ENDORSEMENT_ID is discarded after the lookup, so the id
                    // returned is either the first found row's ID or a new GUID.
                    if (tmpDicData.ContainsKey("BILL_ENDORSEMENT_ID"))
                    {
                        tmpDicData.Remove("BILL_ENDORSEMENT_ID");
                    }
                    if (dt.Rows.Count >= 1)//修改。
                    {
                        // Editing needs the control id the caller last read.
                        if (!tmpDicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(tmpDicData["UPDATE_CONTROL_ID"]))
                        {
                            throw new DataAccessException("并发控制字段为空");
                        }
                        tmpDicData["BILL_ENDORSEMENT_ID"] = dt.Rows[0]["ID"].ToString().Trim();

                        // The row is matched by bill and control id rather than by
                        // BILL_ENDORSEMENT_ID, and the DLR_ID column receives ENDORSER_DLR_ID.
                        // SYS_GUID() replaces the control id, so a second save with the old value
                        // matches no row and raises ConcurrencyException below.
                        WhereStr = @"     UPDATE  T_FI_ENDORSEMENT A   /*票据背书单*/
                            SET  A.ENDORSEMENT_REASON=@ENDORSEMENT_REASON,  /*背书原因*/
                            A.ENDORSER=@ENDORSER,  /*被背书人*/
                            A.DLR_ID=@ENDORSER_DLR_ID,
                            A.ENDORSEMENT_DATE=TO_DATE(@ENDORSEMENT_DATE,'YYYY-MM-DD'),  /*背书日期*/
                            A.CERTIFICATE_NO=@CERTIFICATE_NO,  /*会计凭证号*/
                            A.CERTIFICATE_YEAR=@CERTIFICATE_YEAR,  /*凭证年份*/
                            A.ARCHIVE_FLAG=@ARCHIVE_FLAG,	/*归档标识*/
                            A.MODIFIER=@USER_ID,	/*最后更新人员*/
                            A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                            A.IS_ENABLE='1',	/*是否可用*/
                            A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                           WHERE 1=1 AND  A.BILL_INFO_ID=@BILL_INFO_ID
                            AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID";

                        rows = SqlQueryParser.Update(WhereStr, tmpDicData, tran, new string[] { "ENDORSEMENT_REASON", "ENDORSER", "ENDORSER_DLR_ID", "ENDORSEMENT_DATE", "CERTIFICATE_NO", "CERTIFICATE_YEAR", "ARCHIVE_FLAG", "USER_ID", "BILL_INFO_ID", "UPDATE_CONTROL_ID" });
                        if (rows != 1)
                        {
                            throw new ConcurrencyException("修改票据背书失败");
                        }//更新票据状态

                        // Sets the bill's BILL_STATE to a fixed code when the bill owns an
                        // endorsement with the bound id and control id. UpdateBillStatus below
                        // writes BILL_STATE again on the same bill.
                        WhereStr = @"UPDATE T_FI_BILL_INFO I
                    SET I.BILL_STATE='530006' WHERE I.BILL_INFO_ID=(SELECT  D.BILL_INFO_ID FROM T_FI_ENDORSEMENT D 
                        WHERE D.BILL_INFO_ID=I.BILL_INFO_ID AND D.BILL_ENDORSEMENT_ID=@BILL_ENDORSEMENT_ID AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID) ";
                        rows = SqlQueryParser.Update(WhereStr, dicData, tran, new string[] { "BILL_ENDORSEMENT_ID", "UPDATE_CONTROL_ID" });
                    }
                    else//新增。
                    {
                        // New endorsements get a GUID key. The insert writes the resolved
                        // ENDORSER_DLR_ID into DLR_ID and leaves the control id, enable flag and
                        // dates to the table.
                        tmpDicData["BILL_ENDORSEMENT_ID"] = StringHelper.GetGUID();

                        WhereStr = @"  
                INSERT INTO T_FI_ENDORSEMENT /*票据背书单*/
                  (BILL_ENDORSEMENT_ID,
                   BILL_INFO_ID,
                   ENDORSEMENT_REASON,
                   ENDORSER,
                   ENDORSEMENT_DATE,
                   CERTIFICATE_NO,
                   CERTIFICATE_YEAR,
                   ARCHIVE_FLAG,
                   CREATOR,
                   MODIFIER,
                   DLR_ID)
                VALUES
                  (@BILL_ENDORSEMENT_ID, /*BILL_ENDORSEMENT_ID:票据背书ID*/
                   @BILL_INFO_ID, /*BILL_INFO_ID:票据ID*/
                   @ENDORSEMENT_REASON, /*ENDORSEMENT_REASON:背书原因*/
                   @ENDORSER, /*ENDORSER:被背书人*/
                   TO_DATE(@ENDORSEMENT_DATE, 'YYYY-MM-DD'), /*ENDORSEMENT_DATE:背书日期*/
                   @CERTIFICATE_NO, /*CERTIFICATE_NO:会计凭证号*/
                   @CERTIFICATE_YEAR, /*CERTIFICATE_YEAR:凭证年份*/
                   @ARCHIVE_FLAG, /*ARCHIVE_FLAG:归档标识*/
                   @USER_ID, /*CREATOR:创建人*/
                   @USER_ID, /*MODIFIER:最后更新人员*/
                   @ENDORSER_DLR_ID)";

                        rows = SqlQueryParser.Update(WhereStr, tmpDicData, tran, new string[] { "BILL_ENDORSEMENT_ID", "BILL_INFO_ID", "ENDORSEMENT_REASON", "ENDORSER", "ENDORSEMENT_DATE", "CERTIFICATE_NO", "CERTIFICATE_YEAR", "ARCHIVE_FLAG", "USER_ID", "ENDORSER_DLR_ID" });
                        // Exactly one inserted row is required.
                        if (rows != 1)
                        {
                            throw new ConcurrencyException("新增票据背书失败");
                        }
                    }

                }
                #endregion 判断新增多次背书
            }
            #endregion 背书单的新增或者修改

            #region 票据状态处理
            {
                // Any BILL_STATE the caller sent is discarded, and the state is chosen from the
                // archive flag instead. An archived bill gets GetBillState("背书", "历史"); otherwise
                // it gets GetBillState("背书", "持有").
                if (tmpDicData.ContainsKey("BILL_STATE"))
                {
                    tmpDicData.Remove("BILL_STATE");
                }
                if (tmpDicData["ARCHIVE_FLAG"] == "1")//票据归档。
                {
                    tmpDicData["BILL_STATE"] = this.GetBillState("背书", "历史");
                }
                else//票据不归档。
                {
                    tmpDicData["BILL_STATE"] = this.GetBillState("背书", "持有");
                }

                //同步票据状态和日志。
                IDictionary<string, object> tmp = this.UpdateBillStatus(tran, tmpDicData);
                if (tmp[MessageType.消息返回标记].ToString().Trim() != "1")
                {
                    throw new DataAccessException("同步票据状态失败");
                }
            }
            #endregion 票据状态处理

            #region 票据档案处理
            {
                //如果票据归档（背书号不为空），插入票据档案数据。
                if (tmpDicData["ARCHIVE_FLAG"] == "1")
                {
                    // Archived bills also get an archive record through HistoryOfBill, which
                    // receives the copy with BILL_ENDORSEMENT_ID and the new BILL_STATE. A false
                    // result aborts the method.
                    if (!this.HistoryOfBill(tran, tmpDicData))
                    {
                        throw new DataAccessException("票据归档失败");
                    }
                }
            }
            #endregion 票据档案处理

            // Returns the endorsement id chosen in whichever branch ran.
            ret[MessageType.消息返回标记] = "1";
            ret[MessageType.用户提醒信息] = "票据背书维护成功！";
            ret["BILL_ENDORSEMENT_ID"] = tmpDicData["BILL_ENDORSEMENT_ID"];
            return ret;
        }
        #endregion 新增票据背书

        #region 更新票据状态

        /// <summary>
        /// 更新票据状态
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData">票据数据</param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateBillStatus(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> ret = new Dictionary<string, object>();
            String WhereStr = String.Empty;
            int rows = 0;
            #region 输入信息校验
            //票据ID
            if (!dicData.ContainsKey("BILL_INFO_ID") || string.IsNullOrEmpty(dicData["BILL_INFO_ID"]))
            {
                throw new DataAccessException("票据ID为空");
            }
            //票据状态
            if (!dicData.ContainsKey("BILL_STATE") || string.IsNullOrEmpty(dicData["BILL_STATE"]))
            {
                throw new DataAccessException("票据状态为空");
            }

            //操作人ID。
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }
            #endregion 输入信息校验

            #region 更新票据信息
            // Works on a copy, so the UPDATE_CONTROL_ID replaced below does not reach the caller's
            // dictionary. Null values become empty strings.
            IDictionary<string, string> tmpDicData = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> valuePair in dicData)
            {
                tmpDicData[valuePair.Key] = (valuePair.Value == null) ? string.Empty : valuePair.Value.ToString();
            }

            //根据票据ID,原，或者源，查询，并取票据最新的并发控制字段
            {
                SqlQueryParser query = new SqlQueryParser();
                // Reads the bill by BILL_INFO_ID, narrowed by BILL_NO when that key is given;
                // finding no row is an error. Only UPDATE_CONTROL_ID is used from the result.
                query.Sql(@"SELECT A.BILL_INFO_ID, /*GUID*/
                               A.BILL_NO, /*源*/
                               A.IS_ELECTRO, /*区分电子票（1）据和纸票（0）*/
                               A.MODIFIER,
                               A.LAST_UPDATED_DATE,
                               A.IS_ENABLE,
                               A.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_FI_BILL_INFO A /*票据台账信息单*/
                        ");
                query.Sql("BILL_INFO_ID", @"  WHERE 1=1 AND A.BILL_INFO_ID=@BILL_INFO_ID");
                query.Sql("BILL_NO", @"          AND A.BILL_NO=@BILL_NO  ");
                DataTable dt = query.Query(dicData, tran);
                if (dt == null || dt.Rows.Count <= 0)
                {
                    throw new DataAccessException("查询票据信息失败");
                }
                // The control id comes from the database, not from the caller. The check in the
                // UPDATE therefore only guards against a change between this read and the write,
                // and a stale id held by the caller cannot make it fail.
                tmpDicData["UPDATE_CONTROL_ID"] = dt.Rows[0]["UPDATE_CONTROL_ID"].ToString().Trim();

                // Besides the state and modifier, SEND_FLAG is reset to '0' and the control id is
                // regenerated. Anyone still holding the old id will fail their next
                // concurrency-checked update of this bill.
                WhereStr = @"  UPDATE T_FI_BILL_INFO A   /*票据台账信息单*/
                                SET BILL_STATE=@BILL_STATE,
                                 A.MODIFIER=@USER_ID,  /*最后更新人员*/
                                 A.SEND_FLAG='0',
                                 A.LAST_UPDATED_DATE=SYSDATE,  /*最后更新时间*/
                                 A.UPDATE_CONTROL_ID=SYS_GUID()  /*并发控制字段*/
                                WHERE A.BILL_INFO_ID=@BILL_INFO_ID
                                AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID";
                rows = SqlQueryParser.Update(WhereStr, tmpDicData, tran, new string[] { "BILL_STATE", "USER_ID", "BILL_INFO_ID", "UPDATE_CONTROL_ID" });
                // Zero rows means the bill changed between the read above and this write.
                if (rows != 1)
                {
                    throw new ConcurrencyException("同步票据状态失败");
                }
            }
            #endregion 更新票据信息

            // The log receives the copy, which holds BILL_STATE, USER_ID and the pre-update
            // control id read above.
            IDictionary<string, object> tmp = this.AddBillLog(tran, tmpDicData);
            if (tmp[MessageType.消息返回标记].ToString().Trim() != "1")
            {
                throw new DataAccessException("新增票据日志失败");
            }

            // The result carries only the flag and a message; AddBillEndorsement checks the flag.
            ret[MessageType.消息返回标记] = "1";
            ret[MessageType.用户提醒信息] = "同步票据状态成功！";
            return ret;
        }
        #endregion 更新票据状态
    }
}
