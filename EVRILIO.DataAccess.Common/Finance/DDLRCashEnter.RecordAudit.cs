/*
 * Posts an audited dealer fund record to the dealer's balances, all inside the caller's
 * transaction. AuditDlrAmountRecort checks its input and reloads the stored record, then compares
 * the concurrency token. It then branches on module (VE or PA), business type and business class.
 * Each branch changes the record's status, updates the dealer balance or credit limit, writes a
 * fund log and, for VE, writes an interface posting row. Records with brand "INFI" go to
 * AuditDlrAmountRecort_Infi instead, which works directly on the dealer account change table and
 * the cash table keyed by CHANGEID. Every failure throws, so the caller must roll back the
 * transaction.
 */
using System;
using System.Data.Common;
using System.Data;
using System.Collections.Generic;
using EVRILIO.CacheData;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common.Finance
{
    public partial class DDLRCashEnter
    {
        /// <summary>
        /// Audits one record identified by DLR_ACCOUNT_R_ID and returns that ID, read from the
        /// caller's dictionary. It needs USER_ID, UPDATE_CONTROL_ID and DLR_ACCOUNT_R_ID, and it
        /// either finishes every step or throws.
        /// </summary>
        public string AuditDlrAmountRecort(DbTransaction tran, IDictionary<string, string> dicData)
        {
         // Only the exact brand "INFI" takes the alternate path; any other brand, or no BRAND key,
         // continues with the standard audit below.
         if(dicData.ContainsKey("BRAND") && !string.IsNullOrEmpty(dicData["BRAND"]) && dicData["BRAND"] == "INFI")
            {
                return AuditDlrAmountRecort_Infi(tran,dicData);
            }


            // The work is done on a copy, so keys added or changed below (AUDIT_STATUS, REMARK,
            // TRAN_AMOUNT and others) never reach the caller's dicData. Null values become empty
            // strings so later Trim and ToString calls cannot throw on them.
            IDictionary<string, string> dic = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> item in dicData)
            {
                dic[item.Key] = item.Value == null ? string.Empty : item.Value.ToString();
            }

            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            int count = 0;

            // All three required keys are checked before any query runs, so a missing value fails
            // without touching the database.
            if (!dic.ContainsKey("USER_ID") || string.IsNullOrEmpty(dic["USER_ID"]))
            {
                throw new DataAccessException("审核人为空");
            }
            if (!dic.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dic["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制字段为空");
            }
            if (!dic.ContainsKey("DLR_ACCOUNT_R_ID") || string.IsNullOrEmpty(dic["DLR_ACCOUNT_R_ID"]))
            {
                throw new DataAccessException("ID字段为空");
            }
            // The draft lookup on the next lines runs while AUDIT_STATUS is "1". The value is
            // replaced with "2" further down, before any update reads the dictionary.
            dic["AUDIT_STATUS"] = "1";
            // The stored remark always starts with the fixed audit prefix, followed by any remark
            // the caller gave; for example a caller remark "abc" becomes "审核上账abc", and no REMARK
            // key gives just the prefix.
            string dicTempRemark = string.Empty;
            if (dic.ContainsKey("REMARK"))
            {
                dicTempRemark = dic["REMARK"].ToString();
                dic.Remove("REMARK");
            }
            dic["REMARK"] = "审核上账" + dicTempRemark;
            // Reloads the record so that module, type, class, amount and dealer come from the
            // database, not from the caller. No row means the ID is unknown and the audit stops.
            DataTable dt = QueryRecortDlrAccountDraftAduit(tran, dic);
            if (dt == null || dt.Rows.Count <= 0)
            {
                throw new DataAccessException("获取相关值失败");
            }

            dic["MODEL_NAME"] = dt.Rows[0]["MODEL_NAME"].ToString().Trim();
            // The business date is formatted as yyyy-MM-dd because both period checks below take
            // it as a string.
            string strBusinessDate = Convert.ToDateTime(dt.Rows[0]["BUSINESS_DATE"]).ToString("yyyy-MM-dd");
            DPubFunFinance tempPubFunFinance = new DPubFunFinance();

            // VE and PA records must have their business date in the open financial period, and
            // each module checks this through its own helper. A module name other than VE or PA
            // skips this check but is rejected by the default case of the module switch below.
            if (dic["MODEL_NAME"].Trim() == "VE")
            {
                if(!tempPubFunFinance.IsFinancePeriod(strBusinessDate))
                {
                     throw new DataAccessException("交易日期不在当前财务分期内," + tempPubFunFinance.GetFinancePeriod());
                }
            }
            else if (dic["MODEL_NAME"].Trim() == "PA")
            {
                DDLRAccountManage tempDLRAccountManage = new DDLRAccountManage();
                if (!tempDLRAccountManage.GetFIStages(strBusinessDate))
                {
                    throw new DataAccessException("交易日期不在当前财务分期内");
                }
            }
            
            // These values overwrite anything the caller sent for the same keys, so the balance
            // and log calls below see the stored record's values.
            dic["BUSINESS_TYPE"] = dt.Rows[0]["BUSINESS_TYPE"].ToString().Trim();
            dic["BUSINESS_CLASS"] = dt.Rows[0]["BUSINESS_CLASS"].ToString().Trim();
            dic["DLR_ID"] = dt.Rows[0]["DLR_ID"].ToString().Trim();
            dic["DLR_ACCOUNT_CODE"] = dt.Rows[0]["DLR_ACCOUNT_CODE"].ToString().Trim();
            dic["PURCASH_TYPE_ID"] = dt.Rows[0]["PURCASH_TYPE_ID"].ToString().Trim();

            // CASH_TYPE is a copy of PURCASH_TYPE_ID, so both keys carry the same cash type into
            // the calls that follow.
            dic["CASH_TYPE"] = dic["PURCASH_TYPE_ID"];

            dic["TRAN_AMOUNT"] = dt.Rows[0]["TRAN_AMOUNT"].ToString().Trim();
            dic["TICKET_NO"] = dt.Rows[0]["TICKET_NO"].ToString().Trim();

            // Default link values for the fund log, pointing back to this record as its source
            // order.
            dic["RELATE_TYPE"] = "1";
            dic["LINK_ORDER_ID"] = dic["DLR_ACCOUNT_R_ID"];
            if (!dic.ContainsKey("AUDIT_STATUS"))
            {
                dic.Remove("AUDIT_STATUS");
            }
            dic["AUDIT_STATUS"] = "2";
            // Optimistic concurrency: the caller's UPDATE_CONTROL_ID must equal the stored one. If
            // someone changed the record after the caller loaded it, the values differ and the
            // audit stops before any write.
            if (dic["UPDATE_CONTROL_ID"].ToString().Trim() != dt.Rows[0]["UPDATE_CONTROL_ID"].ToString().Trim())
            {
                throw new DataAccessException("记录的并发控制异常");
            }

            #region 业务信息的更新

            // strLogBusinessType becomes CASH_TYPE_NO in the interface row. strRegionType becomes
            // its OPERTYPE and stays "IN" unless a credit class changes it.
            string strLogBusinessType = "";
            string strRegionType = "IN";

            //crm dms 对第三方专营店的账户更新
            DFundHandleV_New tempDFundHandle = new DFundHandleV_New();
            DFundLog tempDFundLog = new DFundLog();

            //1.更新专营店账户额度:注意,有一些是不需要更新账户额度,如用于三包开票的非活动服务费,还有备用金充值与发放,零售. 
            //2.把数据更新到审核日志加入1条资金流水记录,需要注意计算余额,加到日志前判断1额度是否足够扣减,计算的时候额度为0也要加,用于解冻保证金时操作
            //3.产生借/贷款台账
            switch (dic["MODEL_NAME"].ToString().Trim())
            {
                // Each VE branch first changes the record's status and requires at least one
                // affected row, then changes the balance, then writes the fund log. Each step
                // throws on failure, so a partial posting is never left for the caller to commit.
                case "VE":
                    switch (dic["BUSINESS_TYPE"].ToString().Trim())
                    {
                        //现金审核
                        case "10":
                            // For cash audits only classes P1 (direct) and P2 (bills) are
                            // accepted, and both fix the log business type here. P1 uses the plain
                            // status update; P2 uses the draft variant.
                            switch (dic["BUSINESS_CLASS"].ToString().Trim())
                            {
                                //大客户的直接对公
                                case "P1":
                                    count = AlterStatusOfDlrAmountRecor(tran, dic);
                                    if (count <= 0) throw new ConcurrencyException("审核资金失败");
                                    if (!tempDFundHandle.AddDlrAmount(tran, dic)) throw new ConcurrencyException("累加余额专营店现金失败");
                                    // IS_DRAF tells the fund log which kind of source record this
                                    // is: INFO for the plain record, DRAF for the bill record.
                                    dic["IS_DRAF"] = "INFO";
                                    if (!tempDFundLog.AddInfoFundLog(tran, dic)) throw new ConcurrencyException("新增日志失败");
                                    strLogBusinessType = "P1";
                                    break;
                                //大客户的票据
                                case "P2":
                                    count = AlterStatusOfDlrAmountRecor_DRAFT(tran, dic);
                                    if (count <= 0) throw new ConcurrencyException("审核资金失败");
                                    if (!tempDFundHandle.AddDlrAmount(tran, dic)) throw new ConcurrencyException("累加余额专营店现金失败");
                                    dic["IS_DRAF"] = "DRAF";
                                    if (!tempDFundLog.AddInfoFundLog(tran, dic)) throw new ConcurrencyException("新增日志失败");
                                    IDictionary<string, object> dicPara;
                                    // After the P2 posting the bill information is updated, and
                                    // the helper reports success by a return flag of "1". Any
                                    // other flag throws with the helper's user message.
                                    dicPara = tempPubFunFinance.UpdateToBillInfo_handle(tran, dic);
                                    if (dicPara[MessageType.消息返回标记].ToString() != "1")
                                    {
                                        throw new DataAccessException(dicPara[MessageType.用户提醒信息].ToString());
                                    }
                                    strLogBusinessType = "P2";
                                    break;
                                default:
                                    throw new DataAccessException("此操作明细不支持");
                            }
                            break;
                        //储蓄返利
                        case "20":
                            count = AlterStatusOfDlrAmountRecor(tran, dic);
                            if (count <= 0) throw new ConcurrencyException("审核资金失败");
                            if (!tempDFundHandle.AddDlrAmount(tran, dic)) throw new ConcurrencyException("累加余额专营店现金失败");
                            if (!tempDFundLog.AddInfoFundLog(tran, dic)) throw new ConcurrencyException("新增日志失败");
                            break;
                        //手续费返利
                        case "30":
                            count = AlterStatusOfDlrAmountRecor(tran, dic);
                            if (count <= 0) throw new ConcurrencyException("审核资金失败");
                            if (!tempDFundHandle.AddDlrAmount(tran, dic)) throw new ConcurrencyException("累加余额专营店现金失败");
                            if (!tempDFundLog.AddInfoFundLog(tran, dic)) throw new ConcurrencyException("新增日志失败");
                            break;
                        //装潢/新建装饰返利
                        case "40":
                            //装潢补助现金
                            #region 装潢补助现金

                            switch (dic["BUSINESS_CLASS"].ToString().Trim())
                            {
                                // Only CRDB, 51 and 56 are posted under type 40, and they raise
                                // the dealer's credit limit instead of the cash balance. Classes
                                // 40, 50 and 55 throw as withdrawn, and any other class throws as
                                // unsupported.
                                case "40":
                                    throw new DataAccessException("此方法已取消");
                                case "CRDB":
                                case "51":
                                case "56":
                                    count = AlterStatusOfDlrAmountRecor(tran, dic);
                                    if (count <= 0) throw new ConcurrencyException("审核资金失败");
                                    break;
                                case "50":
                                    throw new DataAccessException("此方法已取消");
                                case "55":
                                    throw new DataAccessException("此方法已取消");
                                default:
                                    throw new DataAccessException("此操作明细不支持");
                            }
                            // This runs only for the accepted classes, because every other class
                            // has already thrown in the switch above.
                            if (!tempDFundHandle.AddDlrCreditLimitAmount(tran, dic)) throw new ConcurrencyException("更新专营店现金信用额度失败");
                            if (!tempDFundLog.AddInfoFundLog(tran, dic)) throw new ConcurrencyException("新增日志失败");

                            #endregion
                            break;
                        //厂家补偿款
                        case "60":
                            count = AlterStatusOfDlrAmountRecor(tran, dic);
                            if (count <= 0) throw new ConcurrencyException("审核资金失败");
                            if (!tempDFundHandle.AddDlrAmount(tran, dic)) throw new ConcurrencyException("累加余额专营店现金失败");
                            if (!tempDFundLog.AddInfoFundLog(tran, dic)) throw new ConcurrencyException("新增日志失败");
                            break;
                        default:
                            throw new DataAccessException("此交易类型不支持");
                    }

                    // Credit classes get their own operation type in the interface row: CRDB stays
                    // CRDB, 56 becomes CRDD and 51 becomes CRDC. All other classes keep "IN".
                    if (dic["BUSINESS_CLASS"] == "CRDB")
                    {
                        strRegionType = "CRDB";
                    }
                    else if (dic["BUSINESS_CLASS"] == "56")
                    {
                        strRegionType = "CRDD";
                    }
                    else if (dic["BUSINESS_CLASS"] == "51")
                    {
                        strRegionType = "CRDC";
                    }

                    // When no branch set a log type, it is taken from BUSINESS_CLASS by
                    // culture-aware string order, not by number. For example "15" gives "15", "35"
                    // or "36" give "34", and only an exact "37" gives "35". Type "40" always ends
                    // with "40", whatever range check matched before it.
                    if (strLogBusinessType == "")
                    {
                        if (dic["BUSINESS_CLASS"].CompareTo("10") >= 0 && dic["BUSINESS_CLASS"].CompareTo("34") <= 0)
                        {
                            strLogBusinessType = dic["BUSINESS_CLASS"];
                        }
                        if (dic["BUSINESS_CLASS"].CompareTo("35") >= 0 && dic["BUSINESS_CLASS"].CompareTo("36") <= 0)
                        {
                            strLogBusinessType = "34";
                        }
                        if (dic["BUSINESS_CLASS"].CompareTo("37") >= 0 && dic["BUSINESS_CLASS"].CompareTo("37") <= 0)
                        {
                            strLogBusinessType = "35";
                        }
                        if (dic["BUSINESS_TYPE"].CompareTo("40") == 0)
                        {
                            strLogBusinessType = "40";
                        }
                    }
                    // Fallback: the first two characters of the class, padded with "0". For
                    // example "7" gives "70" and an empty class gives "00", so Substring always
                    // has at least two characters.
                    if (strLogBusinessType == "")
                    {
                        strLogBusinessType = (dic["BUSINESS_CLASS"] + "00").Substring(0, 2);
                    }

                    // P2 records are read from the draft table, which carries ticket dates, bank
                    // and type, and written with a fixed 'IN' operation and 'P2' cash type. All
                    // other records are read from the info table, using the operation and log
                    // types worked out above.
                    if (dic["BUSINESS_CLASS"] != "P2")
                    {
                        //审核产生临时接口的上账日志
                        strSql.Append(@"INSERT INTO VE.LS_T_VORG_DEALERACCOUNT_R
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
                     '" + strRegionType + @"',
                     R.TRAN_AMOUNT,
                     DECODE(BUSINESS_TYPE,'20','10','10','1',BUSINESS_TYPE),
                     SUBSTR(R.REMARK, 1, 100),
                     TRUNC(SYSDATE), /*R.BUSINESS_DATE,*/
                     '2',
                     NULL,
                     NULL,
                     NULL,
                     NULL,
                     SYSDATE,
                     NULL,
                     R.BUSINESS_DATE,
                     NULL,
                     '1',
                     R.PV_BANK,
                     R.PV_ACCOUNT,
                     '" + strLogBusinessType + @"',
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
               WHERE R.DLR_ACCOUNT_R_INFO_ID=");
                        // The SQL ends with "WHERE ... =", and the fragment keyed by
                        // DLR_ACCOUNT_R_ID completes it with that record ID from dic when Update
                        // runs.
                        EVRILIO.Tools.SqlQueryParser query = new EVRILIO.Tools.SqlQueryParser();
                        query.Sql(strSql.ToString());
                        query.Sql("DLR_ACCOUNT_R_ID", " @DLR_ACCOUNT_R_ID ");
                        int intCount = query.Update(dic, tran);

                        // Exactly one interface row must be inserted; zero means the source row
                        // was not found by that ID, and the audit stops.
                        if (intCount != 1)
                        {
                            throw new ConcurrencyException("审核资金产生临时接口的上账日志失败");
                        }
                    }
                    else
                    {
                        //审核产生临时接口的上账日志
                        strSql.Append(@"INSERT INTO VE.LS_T_VORG_DEALERACCOUNT_R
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
                     'IN',
                     R.TRAN_AMOUNT,
                     DECODE(BUSINESS_TYPE,'20','10','10','1',BUSINESS_TYPE),
                     SUBSTR(R.REMARK, 1, 100),
                     TRUNC(SYSDATE), /*R.BUSINESS_DATE,*/
                     '2',
                     NULL,
                     NULL,
                     NULL,
                     NULL,
                     SYSDATE,
                     NULL,
                     R.BUSINESS_DATE,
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
               WHERE R.DLR_ACCOUNT_R_DRAFT_ID = ");
                        // The same pattern as the non-P2 branch, except that the ID is matched
                        // against DLR_ACCOUNT_R_DRAFT_ID in the draft table.
                        EVRILIO.Tools.SqlQueryParser query = new EVRILIO.Tools.SqlQueryParser();
                        query.Sql(strSql.ToString());
                        query.Sql("DLR_ACCOUNT_R_ID", " @DLR_ACCOUNT_R_ID ");
                        int intCount = query.Update(dic, tran);

                        if (intCount != 1)
                        {
                            throw new ConcurrencyException("审核资金产生临时接口的上账日志失败");
                        }
                    }

                    break;
                case "PA":
                    {
                        // PA records use a PA-specific status update and change the dealer account
                        // through the account manager, keyed by dealer and brand.
                        count = AlterStatusOfDlrAmountRecorPA(tran, dic);
                        if (count <= 0) throw new ConcurrencyException("审核资金失败");
                        DDLRAccountManage tempDLRAccountManage = new DDLRAccountManage();
                        // Lookup PA0036 for the business class decides the sign. When it returns
                        // "N" the amount becomes a negated text expression; for example
                        // TRAN_AMOUNT "250" gives "(-1 * 250)". That expression replaces
                        // TRAN_AMOUNT too, so the fund log carries the same signed text.
                        if (tempPubFunFinance.GetLookupValue("PA0036", dic["BUSINESS_CLASS"].ToString().Trim(), 1, dicData) == "N")
                        {
                            dic["CHANGE_BALANCE"] = "(-1 * " + dic["TRAN_AMOUNT"].Trim() + ")";
                            dic["TRAN_AMOUNT"] = dic["CHANGE_BALANCE"];
                        }
                        else
                        {
                            dic["CHANGE_BALANCE"] = dic["TRAN_AMOUNT"];
                        }
                        if (!tempDLRAccountManage.UpdateDlrAccountByDlrIDAndBrand(tran, dic))
                        {
                            throw new ConcurrencyException("更新P的资金账户");
                        }
                        // In the PA path RELATE_TYPE and LINK_ORDER_ID hold the same values
                        // as the defaults set earlier (RELATE_TYPE "1", LINK_ORDER_ID
                        // the record ID); the fund log written next reads these keys.
                        dic["RELATE_TYPE"] = "1";
                        dic["LINK_ORDER_ID"] = dic["DLR_ACCOUNT_R_ID"];
                        // These overrides make the PA fund log record a cash-type "1" inflow with
                        // a fixed remark. They replace the stored business type, which is not read
                        // again for PA, since the posting notice below is for VE only.
                        dic["PURCASH_TYPE_ID"] = "1";
                        dic["BUSINESS_TYPE"] = "IN";
                        dic["REMARK"] = "审核资金上账";
                        if (!tempDFundLog.AddInfoFundLog(tran, dic)) throw new ConcurrencyException("新增日志失败");
                    }
                    break;
                default:
                    throw new DataAccessException("此模块类型不支持");
            }



            #endregion

            #region 产生记账通知-接口

            // A posting notice is created only for VE records whose business type is listed under
            // lookup VE0167. Other VE types, and all PA records, finish without one.
            if (dic["MODEL_NAME"].Trim() == "VE")
            {
                if (EVRILIO.CacheData.COMMON.CYVATRALookupValue.CheckValueList("VE0167", dic["BUSINESS_TYPE"].ToString().Trim()))//产生相关的记账通知
                {
                    if (!ADDDlrFinRequistion(tran, dic))
                    {
                        throw new ConcurrencyException("新增记账通知单失败");
                    }
                }
            }
            #endregion

            // The result comes from the caller's dicData, not from the working copy, so the caller
            // gets back the ID it passed in.
            return dicData["DLR_ACCOUNT_R_ID"];
        }


        /// <summary>
        /// INFI audit keyed by CHANGEID in the dealer account change table. It expects CHANGEID,
        /// ORGID, OPERTYPE and CASH_TYPE_NO in dicData, and the SQL fragments below also bind
        /// PURCASH_TYPE_ID and TRAN_AMOUNT. It returns the CHANGEID it was given.
        /// </summary>
        public string AuditDlrAmountRecort_Infi(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int count = 0;

            EVRILIO.Tools.SqlQueryParser sqlParser = new EVRILIO.Tools.SqlQueryParser();
            // Moves the record from status 1 to status 2. The "austatus='1'" condition means a
            // record already audited matches no row, so a second audit of the same CHANGEID throws
            // here.
            string strSql = "update t_vorg_dealeraccount_r set austatus='2',mdate=sysdate,muserid='1' where changeid=";

            sqlParser.Clear();
            sqlParser.Sql(strSql);
            sqlParser.Sql("CHANGEID", " @CHANGEID ");
            sqlParser.Sql(" AND  austatus='1'");

           count = sqlParser.Update(dicData, tran);
           if (count != 1)
           {
               throw new ConcurrencyException("修改专营店帐务异动状态");
           }

            // Maps the request's OPERTYPE to the value stored on the new audited row; for example
            // CRD_B gives CRDB and IN_A gives IN. Any OPERTYPE not listed throws before the copy
            // row is inserted.
            string strOperType = "";
            if (dicData["OPERTYPE"]=="IN_A")
            {
                strOperType = "IN";
            }
            else if (dicData["OPERTYPE"] == "CRD_A")
            {
                strOperType = "CRD";
            }
            else if (dicData["OPERTYPE"] == "CRD_B")
            {
                strOperType = "CRDB";
            }
            else if (dicData["OPERTYPE"] == "CRD_D")
            {
               strOperType = "CRDD";
            }
            else if (dicData["OPERTYPE"] == "CRD_C")
            {
                strOperType = "CRDC";
            }
            else
            {
                throw new ConcurrencyException("未知的审核类型！");
            }
            // Inserts an audited copy of the source row with a new CHANGEID from the sequence,
            // ORGID from dicData and the mapped operation type. Most other columns are copied from
            // the source row selected by CHANGEID.
            strSql = " INSERT INTO T_VORG_DEALERACCOUNT_R "
               + "  (CHANGEID, ORGID, CHANGE_ORGID, BILLID,  "
               + "  OPERTYPE, CASH, PAYTYPE, NOTE,  "
               + "  INDATE, AUSTATUS, ACCOUNTID, SENDID,  "
               + "  CICASH, BILLTYPE, CDATE, CUSERID,  "
               + "  MDATE, MUSERID, STATUS, PV_BANK_NAME,  "
               + "  PV_ACCOUNT, CASH_TYPE_NO, OUT_DATE, END_DATE,  "
               + "  TICKET_RECEIVE_DATE, TICKET_NO, BILL_STATUS, OFFSETSTATUS,  "
               + "  SUBDLRORDERID,bill_no,BANK_TRAN_SERIAL,BILLCLASS,ISTRANS,OUT_BANK_NAME,STATE,BILLOPENNAME,CASHTYPEID,REMAIN) "
               + " SELECT  "
               + "  SQ_vorg_dealeraccount_r.nextval,";

            sqlParser.Clear();
            sqlParser.Sql(strSql);
            sqlParser.Sql("ORGID", " @ORGID ");

            strSql = ", CHANGE_ORGID, BILLID,  "
               + "  '" + strOperType + "', CASH, PAYTYPE, NOTE,  "
               + "  SYSDATE, '2', ACCOUNTID, SENDID,  "
               + "  CICASH, BILLTYPE, CDATE,CUSERID,  "
               + "  SYSDATE, 1, '1', PV_BANK_NAME,  "
               + "  PV_ACCOUNT, CASH_TYPE_NO, OUT_DATE, END_DATE,  "
               + "  TICKET_RECEIVE_DATE, TICKET_NO, BILL_STATUS, OFFSETSTATUS,  "
               + "  SUBDLRORDERID,bill_no,BANK_TRAN_SERIAL,BILLCLASS,ISTRANS,OUT_BANK_NAME,STATE,BILLOPENNAME,CASHTYPEID  "
               + "  ,NVL((SELECT NVL(REMAIN,0) FROM T_VORG_CASHORG CS WHERE CS.STATUS='1' AND CS.ORGID=R.ORGID AND CS.CASHTYPEID=R.CASHTYPEID),0) FROM T_VORG_DEALERACCOUNT_R  R "
               + " WHERE CHANGEID=";

            sqlParser.Sql(strSql);
            sqlParser.Sql("CHANGEID", " @CHANGEID ");

            // Exactly one source row must be copied; any other count means the CHANGEID did not
            // match one row.
            count = sqlParser.Update(dicData, tran);
            if (count != 1)
            {
                throw new ConcurrencyException("产生审核异动记录失败");
            }

            //判断资金明细是否为存在，如果不存在新增一条
            sqlParser.Clear();
            // The balance updates below require exactly one active cash row for this organisation
            // and cash type, so a missing row is created first with empty amounts.
            sqlParser.Sql("SELECT 1 FROM T_VORG_CASHORG CS WHERE CS.STATUS='1' ");
            sqlParser.Sql("ORGID", " AND CS.ORGID=@ORGID ");
            sqlParser.Sql("PURCASH_TYPE_ID", " AND CS.CASHTYPEID=@PURCASH_TYPE_ID");

            DataTable dt = sqlParser.Query(dicData, tran);
            sqlParser.Clear();
            if (dt == null || dt.Rows.Count <= 0)
            {
                sqlParser.Sql("INSERT INTO T_VORG_CASHORG(\r\n                             CASHORGID,ORGID,CASHTYPEID,\r\n                             CDATE,CUSERID,MDATE,MUSERID)");
                sqlParser.Sql(" VALUES(SQ_VORG_CASHORG.NEXTVAL");
                sqlParser.Sql("ORGID", ", @ORGID ");
                sqlParser.Sql("PURCASH_TYPE_ID", " ,@PURCASH_TYPE_ID");
                sqlParser.Sql(",SYSDATE,'1',SYSDATE,'1')");

                count = sqlParser.Update(dicData, tran);
                if (count != 1)
                {
                    throw new ConcurrencyException("资金记录初始化失败");
                }
            }

            //更新专营店现金或其他资金
            switch (dicData["OPERTYPE"])
            {
                case "IN_A":
                    sqlParser.Clear();

                    // P4 income raises the credit amount DE_CREDIT, while other income raises the
                    // cash balance REMAIN. For example REMAIN 500 with TRAN_AMOUNT 200 becomes
                    // 700, and a null balance counts as 0.
                    if (dicData["CASH_TYPE_NO"]=="P4")
                    {
                        sqlParser.Sql("UPDATE T_VORG_CASHORG CS SET MDATE=SYSDATE");
                        sqlParser.Sql("TRAN_AMOUNT", ",DE_CREDIT=NVL(DE_CREDIT,0) + @TRAN_AMOUNT");
                        sqlParser.Sql(" WHERE 1=1");
                        sqlParser.Sql("ORGID", " AND CS.ORGID=@ORGID ");
                        sqlParser.Sql("PURCASH_TYPE_ID", " AND CS.CASHTYPEID=@PURCASH_TYPE_ID");
                    }
                    //正常收款的 回款
                    else
                    {
                        sqlParser.Sql("UPDATE T_VORG_CASHORG CS SET MDATE=SYSDATE");
                        sqlParser.Sql("TRAN_AMOUNT", ",REMAIN=NVL(REMAIN,0) + @TRAN_AMOUNT");
                        sqlParser.Sql(" WHERE 1=1");
                        sqlParser.Sql("ORGID", " AND CS.ORGID=@ORGID ");
                        sqlParser.Sql("PURCASH_TYPE_ID", " AND CS.CASHTYPEID=@PURCASH_TYPE_ID");
                    }

                    count = sqlParser.Update(dicData, tran);
                    if (count  != 1)
                    {
                        throw new ConcurrencyException("上账失败");
                    }

                    //如果是账户，要自动产生账户
                    if (dicData["CASH_TYPE_NO"].ToString().Trim() == "P2")
                    {
                        DPubFunFinance tempPubFun = new DPubFunFinance();

                        if (!tempPubFun.AddBillAccountINFI(tran, dicData["CHANGEID"], "T_VORG_DEALERACCOUNT_R", "1", dicData["ORGID"]))
                        {
                            throw new DataAccessException("加入到台账失败");
                        }

                    }
                    break;
                case "ADJUST":
                    sqlParser.Clear();
                    sqlParser.Sql("UPDATE T_VORG_CASHORG CS SET MDATE=SYSDATE");
                    sqlParser.Sql("TRAN_AMOUNT", ",REMAIN=NVL(REMAIN,0) + @TRAN_AMOUNT");
                    sqlParser.Sql(" WHERE 1=1");
                    sqlParser.Sql("ORGID", " AND CS.ORGID=@ORGID ");
                    sqlParser.Sql("PURCASH_TYPE_ID", " AND CS.CASHTYPEID=@PURCASH_TYPE_ID");

                    count = sqlParser.Update(dicData, tran);

                    if (count != 1)
                    {
                        throw new ConcurrencyException("上账失败");
                    }
                    break; 
                // CRD_B raises DE_CREDIT, then renames the source row to CREDITB and sets its
                // status back to 1. The "opertype='CRD_B'" condition lets this rename match only
                // once.
                case "CRD_B":
                    sqlParser.Clear();
                    sqlParser.Sql("UPDATE T_VORG_CASHORG CS SET MDATE=SYSDATE");
                    sqlParser.Sql("TRAN_AMOUNT", ",DE_CREDIT=NVL(DE_CREDIT,0) + @TRAN_AMOUNT");
                    sqlParser.Sql(" WHERE 1=1");
                    sqlParser.Sql("ORGID", " AND CS.ORGID=@ORGID ");
                    sqlParser.Sql("PURCASH_TYPE_ID", " AND CS.CASHTYPEID=@PURCASH_TYPE_ID");
                    count = sqlParser.Update(dicData, tran);

                    if (count != 1)
                    {
                        throw new ConcurrencyException("上账失败");
                    }

                    strSql = "update t_vorg_dealeraccount_r set opertype='CREDITB',austatus='1' where changeid=";
                    sqlParser.Clear();
                    sqlParser.Sql(strSql);
                    sqlParser.Sql("CHANGEID", " @CHANGEID ");
                    sqlParser.Sql(" and opertype='CRD_B'");
                    count = sqlParser.Update(dicData, tran);

                    if (count != 1)
                    {
                        throw new ConcurrencyException("上账失败");
                    }
                    break;
                case "CRD_D":
                    sqlParser.Clear();
                    sqlParser.Sql("UPDATE T_VORG_CASHORG CS SET MDATE=SYSDATE");
                    sqlParser.Sql("TRAN_AMOUNT", ",DE_CREDIT=NVL(DE_CREDIT,0) + @TRAN_AMOUNT");
                    sqlParser.Sql(" WHERE 1=1");
                    sqlParser.Sql("ORGID", " AND CS.ORGID=@ORGID ");
                    sqlParser.Sql("PURCASH_TYPE_ID", " AND CS.CASHTYPEID=@PURCASH_TYPE_ID");
                    count = sqlParser.Update(dicData, tran);

                    if (count != 1)
                    {
                        throw new ConcurrencyException("上账失败");
                    }
                    break;
                // Operation types without a case here, such as CRD_A and CRD_C, keep the status
                // change and the audited copy but change no balance.
                default:
                    break;
            }


            return dicData["CHANGEID"];
        }
    }
}
