/*
 * Moves other-sales invoice records in T_VE_BU_OTH_INV through their later statuses inside
 * database transactions: the business check sets status 5 to 12 and, when the dealer account
 * deduction succeeds, on to 14; the finance audit moves 14 to 15; the batch collection groups
 * status-15 records into summary bills and sets them to 20. The business check and finance audit
 * match each update on the record's expected status plus its UPDATE_CONTROL_ID, so a stale or
 * repeated request updates no row and raises ConcurrencyException. Every single-record status
 * change writes an invoice log through AddInvoiceLog. The deduction step and the collection step
 * also call EXEC_AI_P_AI_GET_COLLECT, which runs a stored procedure only for one particular
 * other-sale type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using System.Linq;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 其它销售发票数据访问层
    /// </summary>
    public partial class DHostOthInv
    {
        #region 方法

        #region 营业税发票

        /// <summary>
        /// 业务复核
        /// </summary>
        /// <param name="tran">有效事物</param>
        /// <param name="dicData">所需字段</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> BusinessCheckOtherInvoiceApply(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Runs inside the caller's transaction and never commits or rolls back itself, so
            // every exception thrown here leaves the rollback to the caller. When it returns, the
            // flag is "1"; IS_DEDUCT is 1 only when the deduction and the move to status 14 both
            // went through.
            IDictionary<string, object> rtn = new Dictionary<string, object>();
            string strInvOthID = string.Empty;
            int iPdid = 0;
            IDictionary<string, string> dicParam = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> item in dicData)
            {
                // Keys are copied with leading and trailing '#' removed, so "#INV_OTH_ID#" and
                // "INV_OTH_ID" both land on INV_OTH_ID; a null value becomes an empty string so
                // the checks below catch it. If two input keys trim to the same name, the one
                // enumerated later wins.
                dicParam[item.Key.Trim('#')] = item.Value == null ? string.Empty : item.Value.ToString();
            }

            // These three checks reject a missing key and an empty value alike with
            // DataAccessException, before any SQL runs.
            if (!dicParam.ContainsKey("INV_OTH_ID") || string.IsNullOrEmpty(dicParam["INV_OTH_ID"]))
            {
                throw new DataAccessException("其他销售单ID为空");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            // Only an enabled record in status 5 whose UPDATE_CONTROL_ID still equals the caller's
            // value moves to 12. UPDATE_CONTROL_ID is left unchanged here, which lets the 12-to-14
            // update further down match the same value the caller sent.
            string strSql = @" UPDATE T_VE_BU_OTH_INV A /*其他销售发票*/
                               SET A.INV_OTH_STATUS         = '12', /*状态,业务复核12*/
                                   A.BUSINESS_DOUBLE_PERSON = @USER_ID, /*业务复核人*/
                                   A.BUSINESS_DOUBLE_DATE   = SYSDATE, /*业务复核时间*/
                                   A.MODIFIER               = @USER_ID, /*最后更新人员*/
                                   A.LAST_UPDATED_DATE      = SYSDATE /*最后更新时间*/
                            /* ,A.UPDATE_CONTROL_ID=SYS_GUID()  并发控制字段 因为连续2次改变状态，此字段不边，待扣款14再变*/
                             WHERE 1 = 1
                               AND A.IS_ENABLE = '1'
                               AND A.INV_OTH_ID = @INV_OTH_ID
                               AND A.INV_OTH_STATUS = '5'
                               AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            iPdid = SqlQueryParser.Update(strSql, dicParam, tran, "USER_ID", "INV_OTH_ID", "UPDATE_CONTROL_ID");

            // A count other than 1 means the record was not in status 5, was disabled, or had its
            // control value changed since the caller read it.
            if (iPdid != 1)
            {
                throw new ConcurrencyException("业务审核其他销售单失败");
            }

            //记录日志
            dicParam["LINK_ORDER_ID"] = dicParam["INV_OTH_ID"];
            dicParam["LOG_TYPE"] = "OtherSell";
            dicParam["RACTION"] = "其它销售单业务复核";
            dicParam["RACTIONCODE"] = "12";
            this.AddInvoiceLog(tran, dicParam);

            //自动扣款
            SqlQueryParser sqlBill = new SqlQueryParser();
            // Re-reads the record for the dealer, total amount, remark, type and linked order
            // needed by the deduction and the stored-procedure sync; the INV_OTH_ID condition
            // narrows it to this one record.
            sqlBill.Sql(@"SELECT A.INV_OTH_ID, /*单据ID*/
                               A.INV_OTH_ITEM_ID, /*单据项目ID*/
                               A.INV_OTH_TYPE_ID, /*单据类别ID*/
                               A.INV_OTH_NO, /*单据号*/
                               A.DLR_ID, /*专营店ID*/
                               A.INVOIECES_ID, /*产品ID*/
                               A.INV_OTH_NUM, /*数量*/
                               A.PRICE, /*价格*/
                               A.INV_OTH_SUM, /*总金额*/
                               A.CAR_BRAND_CODE, /*品牌编码*/
                               A.INV_OTH_STATUS, /*状态*/
                               A.LINK_ORDER_ID,
                               A.REMARK
                          FROM T_VE_BU_OTH_INV A /*其他销售发票*/
                         WHERE A.IS_ENABLE = '1'");
            sqlBill.Condition("INV_OTH_ID", " AND A.INV_OTH_ID = @INV_OTH_ID", DbDataType.BigChar);
            DataTable dtBill = sqlBill.Query(dicParam);
            if (dtBill == null || dtBill.Rows.Count <= 0)
            {
                throw new DataAccessException("查询其他销售单发票申请单失败");
            }
            // Builds the deduction request with fixed RELATE_TYPE 9 and cash type values.
            // DLR_ACCOUNT_CODE is read with the dictionary indexer, so a request without that key
            // fails here with KeyNotFoundException after status 12 and its log were already
            // written in the transaction.
            IDictionary<string, string> dicMsg = dicParam.DicConstruct();
            dicMsg["OTHER_ORDER_ID"] = dicParam["INV_OTH_ID"];
            dicMsg["RELATE_TYPE"] = "9";
            dicMsg["DLR_ID"] = dtBill.Rows[0]["DLR_ID"].ToString();
            // DEDUCT_PRICE is the record's whole INV_OTH_SUM, as text exactly as the query
            // returned it.
            dicMsg["DEDUCT_PRICE"] = dtBill.Rows[0]["INV_OTH_SUM"].ToString();
            dicMsg["USER_ID"] =dicParam["USER_ID"];
            dicMsg["DLR_ACCOUNT_CODE"] = dicParam["DLR_ACCOUNT_CODE"];
            dicMsg["PURCASH_TYPE_ID"] = "1";//现金
            dicMsg["CASH_TYPE"] = "1";//存储现金类型
            dicMsg["CAR_BRAND_CODE"] = dicParam["DLR_ACCOUNT_CODE"];
            dicMsg["REMARK"] = dtBill.Rows[0]["REMARK"].ToString();//备注
            // A 120-character remark keeps its first 90 characters; a remark of 90 or fewer is
            // passed unchanged.
            if (dicMsg["REMARK"].Length > 90)
            {
                dicMsg["REMARK"] = dicMsg["REMARK"].Substring(0, 90);//截取指定长度字符串
            }
            DDLRAccount bll = new DDLRAccount();
             
            IDictionary<string, object> rtnAmount = new Dictionary<string, object>();
            // An exception whose Source is "OUTAMOUNT" is turned into a null result, so the check
            // still succeeds with the record left in status 12; any other exception is rethrown
            // and aborts the whole check, including the status 12 update.
            try
            {
                rtnAmount = bll.DeductAmountByOtherOrder(tran, dicMsg);
            }
            catch (Exception ex)
            {
                if (ex.Source == "OUTAMOUNT")
                    rtnAmount = null;
                else
                    throw ex;
            }
          
            string oStr = "！";
            int iRuln = 0;
            // When the deduction returns null or a flag other than "1", the record stays in status
            // 12, the message reports that no deduction was made and IS_DEDUCT stays 0, yet the
            // method still reports success. A non-null result without the flag key throws
            // KeyNotFoundException.
            if (rtnAmount == null || rtnAmount[MessageType.消息返回标记].ToString() != "1")
            {
                oStr = "未进行扣款！";
            }
            else
            {
                // Moves 12 to 14, stamps DEDUCT_DATE, which the finance audit requires, and sets a
                // new SYS_GUID control value, so the UPDATE_CONTROL_ID the caller holds no longer
                // matches for later steps.
                strSql = @" UPDATE T_VE_BU_OTH_INV A /*其他销售发票*/
                        SET A.INV_OTH_STATUS    = '14', /*状态,审核折扣单扣款14*/
                            A.MODIFIER          = @USER_ID, /*最后更新人员*/
                            A.DEDUCT_DATE       = SYSDATE,
                            A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                            A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                      WHERE 1 = 1
                        AND A.IS_ENABLE = '1'
                        AND A.INV_OTH_ID = @INV_OTH_ID
                        AND A.INV_OTH_STATUS = '12'
                        AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                iPdid = SqlQueryParser.Update(strSql, dicParam, tran, "USER_ID", "INV_OTH_ID", "UPDATE_CONTROL_ID");

                // This throw happens after the deduction call has already run, so undoing its
                // effect depends on the caller rolling back.
                if (iPdid != 1)
                {
                    throw new ConcurrencyException("未扣款成功！");
                }

                //记录日志
                dicParam["LINK_ORDER_ID"] = dicParam["INV_OTH_ID"];
                dicParam["LOG_TYPE"] = "OtherSell";
                dicParam["RACTION"] = "其它销售单业务复核扣款";
                dicParam["RACTIONCODE"] = "14";
                this.AddInvoiceLog(tran, dicParam);

                // Sync input for the deduction step: AI_SRC_NO is the invoice's LINK_ORDER_ID,
                // STATUS is "1", OPERATE_DATE is today as yyyy-MM-dd and COLLECT_NO is empty.
                // UNIQUE_FLAG is read from the untrimmed dicData, so it must be passed under
                // exactly that key.
                var dicPram = new Dictionary<string, string>();
                dicPram["AI_SRC_NO"] = dtBill.Rows[0]["LINK_ORDER_ID"].ToString();
                dicPram["STATUS"] = "1";
                dicPram["OPERATE_DATE"] = DateTime.Now.ToString("yyyy-MM-dd");
                dicPram["COLLECT_NO"] = "";
                dicPram["FLAG"] = "";
                dicPram["OTHER_SALE_TYPE_ID"] = dtBill.Rows[0]["INV_OTH_TYPE_ID"].ToString();
                dicPram[StaticConstant.UNIQUE_FLAG] = dicData[StaticConstant.UNIQUE_FLAG];
                EXEC_AI_P_AI_GET_COLLECT(tran, dicPram);

                iRuln = 1;
            }

            // The success flag and message are set on both branches; only the message suffix and
            // IS_DEDUCT tell whether the deduction happened.
            rtn[MessageType.消息返回标记] = "1";
            rtn[MessageType.用户提醒信息] = "业务审核其他销售单成功，" + oStr;
            rtn["INV_OTH_ID"] = dicParam["INV_OTH_ID"];
            rtn["IS_DEDUCT"] = iRuln;
            return rtn;
        }

        /// <summary>
        /// 执行代步车状态更改
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        private static int EXEC_AI_P_AI_GET_COLLECT(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // All five keys must be present, even with empty values; a missing one throws before
            // any query. Their values go into strParams in this fixed order, which matches the
            // order of the parameters in the procedure descriptor built below.
            string[] strParamKeys = new string[] { "AI_SRC_NO", "STATUS", "OPERATE_DATE", "COLLECT_NO", "FLAG" };
            string[] strParams = new string[strParamKeys.Length];
            for (int i = 0; i < strParamKeys.Length; i++)
            {
                if (dicData.ContainsKey(strParamKeys[i]))
                {
                    strParams[i] = dicData[strParamKeys[i]];
                }
                else
                {
                    throw new Exception("请传入参数“" + strParamKeys[i] + "”。");
                }
            }
            // Without OTHER_SALE_TYPE_ID, or when the type is not found, or when its Chinese name
            // differs from the compared literal, no procedure runs and the method just returns 1.
            if (dicData.ContainsKey("OTHER_SALE_TYPE_ID"))
            {
                SqlQueryParser sqlQuery = new SqlQueryParser();
                // Looks up the enabled sale type's Chinese name by OTHER_SALE_TYPE_ID; the name
                // decides whether the procedure is called.
                sqlQuery.Sql("OTHER_SALE_TYPE_ID", @"SELECT ST.OTHER_SALE_TYPE_CN
                  FROM T_VE_DB_OTHER_SALE_TYPE ST
                 WHERE ST.IS_ENABLE = '1'
                   and ST.OTHER_SALE_TYPE_ID = @OTHER_SALE_TYPE_ID", DbDataType.BigChar);
                DataTable dt1 = sqlQuery.Query(dicData);
                if (dt1 != null && dt1.Rows.Count > 0 && dt1.Rows[0]["OTHER_SALE_TYPE_CN"].ToString() == "代步险")
                {
                    // The descriptor is the procedure name, then comma-separated
                    // NAME:TYPE:DIRECTION:SIZE entries, then the execution mode, with the three
                    // parts joined by '-'. FLAG is the only OUTPUT parameter; callers pass an
                    // empty string for its slot.
                    StringBuilder strQuery = new StringBuilder();
                    strQuery.Append("AI.P_AI_GET_COLLECT-");
                    strQuery.Append("AI_SRC_NO:VARCHAR2:INPUT:36,");
                    strQuery.Append("STATUS:VARCHAR2:INPUT:36,");
                    strQuery.Append("OPERATE_DATE:DATETIME:INPUT:36,");
                    strQuery.Append("COLLECT_NO:VARCHAR2:INPUT:36,");
                    strQuery.Append("FLAG:VARCHAR2:OUTPUT:36");
                    strQuery.Append("-ExecuteNonQuery");
                    IDictionary<string, object> rsV = (Dictionary<string, object>)SqlQueryParser.CallStoredProcedure((strQuery.ToString()), strParams, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                    // A null result or FLAG "0" throws a plain Exception that aborts the caller's
                    // step in the same transaction; any other FLAG value counts as success.
                    if (rsV == null || rsV["FLAG"].ToString() == "0")
                    {
                        throw new Exception("@同步代步车状态失败，请检查关联单号是否正确！");
                    }
                }
            }
            // Returns 1 on every path that does not throw, so failure is signalled only by
            // exceptions.
            return 1;
        }

        /// <summary>
        /// 财务审核
        /// </summary>
        /// <param name="tran">有效事物</param>
        /// <param name="dicData">所需字段</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> FinanceAuditOtherInvoiceApply(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Same contract as the business check, but keys are copied as they are, without
            // trimming '#', so a '#'-wrapped key fails the checks below.
            IDictionary<string, object> rtn = new Dictionary<string, object>();
            string strInvOthID = string.Empty;
            int iPdid = 0;
            IDictionary<string, string> dicParam = new Dictionary<string, string>(dicData.Count);
            foreach (KeyValuePair<string, string> item in dicData)
            {
                dicParam[item.Key] = item.Value == null ? string.Empty : item.Value.ToString();
            }
            if (!dicParam.ContainsKey("INV_OTH_ID") || string.IsNullOrEmpty(dicParam["INV_OTH_ID"]))
            {
                throw new DataAccessException("其他销售单ID为空");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制值为空");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            // Only an enabled record in status 14 with a DEDUCT_DATE and a matching control value
            // moves to 15. A record left in status 12 after a failed deduction cannot be audited,
            // and the caller must send the control value produced by the 12-to-14 update.
            string strSql = @"UPDATE T_VE_BU_OTH_INV A /*其他销售发票*/
                               SET A.INV_OTH_STATUS    = '15', /*状态,财务审核15*/
                                   A.FI_ADUIT_PERSON   = @USER_ID, /*财务审核人*/
                                   A.FI_ADUIT_DATE     = SYSDATE, /*财务审核日期*/
                                   A.MODIFIER          = @USER_ID, /*最后更新人员*/
                                   A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                   A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND A.IS_ENABLE = '1'
                               AND A.INV_OTH_ID = @INV_OTH_ID
                               AND A.INV_OTH_STATUS = '14'
                               AND A.DEDUCT_DATE IS NOT NULL
                               AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            iPdid = SqlQueryParser.Update(strSql, dicParam, tran, "USER_ID", "INV_OTH_ID", "UPDATE_CONTROL_ID");

            // Any count other than 1 throws ConcurrencyException, which reuses the business-check
            // message text.
            if (iPdid != 1)
            {
                throw new ConcurrencyException("业务审核其他销售单失败");
            }

            //记录日志
            dicParam["LINK_ORDER_ID"] = dicParam["INV_OTH_ID"];
            dicParam["LOG_TYPE"] = "OtherSell";
            dicParam["RACTION"] = "其它销售单财务审核";
            dicParam["RACTIONCODE"] = "15";
            this.AddInvoiceLog(tran, dicParam);

            rtn[MessageType.消息返回标记] = "1";
            rtn[MessageType.用户提醒信息] = "其它销售单财务审核成功！";
            // INV_OTH_ID is echoed from the original dicData, which holds the same keys as
            // dicParam here.
            rtn["INV_OTH_ID"] = dicData["INV_OTH_ID"];
            return rtn;
        }

        /// <summary>
        /// 汇总其它销售发票
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> ExeCollectOthInvoiceBatch(IDictionary<string, string> dicParam)
        {
            // Opens its own transactions from Gateway.Default instead of taking one from the
            // caller: one per dealer/type/brand group, each committed at the end of its loop pass,
            // so groups committed before a failure stay committed.
            String strOthCollectNo = string.Empty;
            IDictionary<string, object> rtn = new Dictionary<string, object>();
            // INV_OTH_ID_LIST must be present, or the indexer throws. An empty or all-whitespace
            // list returns flag 0, as an int, with a "no records" message and does no other work.
            var strOthAppIDList = dicParam["INV_OTH_ID_LIST"].ToString().Trim();
            if (strOthAppIDList == string.Empty && strOthAppIDList == string.Empty)
            {
                rtn.Add(MessageType.消息返回标记, 0);
                rtn.Add(MessageType.用户提醒信息, "无汇总记录！");
                return rtn;
            }
            else
            {
                DbTransaction oTran = null;
                String strMsg = string.Empty;

                try
                {
                    // A fresh GUID tags this run: GetSqlByOthAppID receives it together with the
                    // ID list, and the temp-table rows read below are the ones whose
                    // UPDATE_CONTROL_ID equals it. An empty string from GetSqlByOthAppID is
                    // treated as failure.
                    String strOut = StringHelper.GetGUID();
                    IDictionary<string, string> dicForm = new Dictionary<string, string>();
                    dicForm.Add("UPDATE_CONTROL_ID", strOut);

                    string sqlQuery = GetSqlByOthAppID(strOthAppIDList, strOut);

                    //插入到中间表
                    if (sqlQuery == string.Empty)
                    {
                        throw new Exception("产生发票汇总中间数据异常");
                    }

                    // Each distinct DLR_ID, INV_OTH_TYPE_ID and CAR_BRAND_CODE combination becomes
                    // one summary bill. Five tagged records from two dealers of one type and brand
                    // give two bills. This read passes no transaction.
                    string strSql = @"SELECT DISTINCT DLR_ID,INV_OTH_TYPE_ID,CAR_BRAND_CODE 
                FROM T_VE_BU_OTH_INV_TMP WHERE UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                    DataTable dtDLR = DBVairable.QueryDataByVairable(strSql, dicForm, dicParam[StaticConstant.UNIQUE_FLAG].ToString(), null);
                    if (dtDLR == null)
                    {
                        throw new Exception("获取专营店信息失败");
                    }

                    #region 循环创建申请单
                    // strOthCollectNo is reset on each pass, so after the loop it holds only the
                    // last group's number; with zero groups it stays empty and the method still
                    // reports success.
                    for (int i = 0; i < dtDLR.Rows.Count; i++)
                    {
                        strOthCollectNo = string.Empty;

                        //专营店ID
                        String strDLR_ID = dtDLR.Rows[i]["DLR_ID"].ToString();
                        String strInvTypeID = dtDLR.Rows[i]["INV_OTH_TYPE_ID"].ToString();
                        String strBrandCode = dtDLR.Rows[i]["CAR_BRAND_CODE"].ToString();
                        IDictionary<string, string> dicApp = new Dictionary<string, string>();
                        dicApp.Add("DLR_ID", strDLR_ID);
                        dicApp.Add("INV_OTH_TYPE_ID", strInvTypeID);
                        dicApp.Add("CAR_BRAND_CODE", strBrandCode);
                        dicApp.Add("UPDATE_CONTROL_ID", strOut);
                        //获取扣款申请信息
                        SqlQueryParser apoInfo = new SqlQueryParser();
                        apoInfo.Sql(@" SELECT AA.INV_OTH_ID,      /*其他销售ID*/
                                               AA.INV_OTH_ITEM_ID, /*单据项目ID*/
                                               AA.INV_OTH_TYPE_ID, /*单据类别ID*/
                                               AA.DLR_ID,          /*专营店ID*/
                                               AA.INV_OTH_SUM,     /*其他销售总金额  总金额*/
                                               AA.CAR_BRAND_CODE,
                                              AA.CREATOR as LINK_ORDER_ID,
                                              S.INVOICE_TYPE   /*1 营业税，2 增值税*/
                                          FROM T_VE_BU_OTH_INV_TMP AA,T_VE_DB_OTHER_SALE_TYPE S
                                         WHERE 1 = 1 AND AA.INV_OTH_TYPE_ID=S.OTHER_SALE_TYPE_ID ");
                        apoInfo.Condition("UPDATE_CONTROL_ID", " AND AA.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID ");
                        apoInfo.Condition("DLR_ID", " AND AA.DLR_ID = @DLR_ID ");
                        apoInfo.Condition("INV_OTH_TYPE_ID", " AND AA.INV_OTH_TYPE_ID = @INV_OTH_TYPE_ID ");
                        apoInfo.Condition("CAR_BRAND_CODE", " AND AA.CAR_BRAND_CODE = @CAR_BRAND_CODE ");

                        // Reads the group's records joined to their sale type, before the group's
                        // transaction starts. INVOICE_TYPE from the first row picks the tax
                        // formula and defaults to "2" when no row comes back. LINK_ORDER_ID here
                        // is the temp table's CREATOR column under that alias.
                        DataTable dtApply = apoInfo.Query(dicApp);
                        string strInvoiceType = "2"; //发票类型
                        if (dtApply != null && dtApply.Rows.Count >= 1)
                        {
                            strInvoiceType = dtApply.Rows[0]["INVOICE_TYPE"].ToString();
                        }
                         
                        //开启事物
                        oTran = Gateway.Default.BeginTransaction();
                        
                        //汇总金额,获取汇总单基本信息                          
                        SqlQueryParser dtotal = new SqlQueryParser();
                        // NVL turns an empty group's sums into 0, so dtCount always has one row to
                        // read.
                        dtotal.Sql(@" SELECT NVL(SUM(INV_OTH_SUM), 0) AS INV_OTH_SUM,/*总金额*/
                                               NVL(SUM(INV_OTH_NUM), 0) AS INV_OTH_NUM /*数量*/
                                          FROM T_VE_BU_OTH_INV_TMP AA
                                         WHERE 1 = 1");
                        dtotal.Condition("UPDATE_CONTROL_ID", " AND AA.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ");
                        dtotal.Condition("DLR_ID", " AND AA.DLR_ID=@DLR_ID ");
                        dtotal.Condition("INV_OTH_TYPE_ID", " AND AA.INV_OTH_TYPE_ID=@INV_OTH_TYPE_ID ");
                        dtotal.Condition("CAR_BRAND_CODE", " AND AA.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                        DataTable dtCount = dtotal.Query(dicApp);

                        // The collect number is requested with StaticConstant.MAIN_ID as DLR_ID
                        // and the summary-bill form type, not with the group's dealer.
                        IDictionary<string, string> oParamForm = dicParam.DicConstruct();
                        oParamForm["DLR_ID"] = StaticConstant.MAIN_ID;
                        oParamForm["FORM_TYPE_ID"] = OrderCodeType.其他销售发票汇总单;
                        strOthCollectNo = DBHelper.GetOrderCode(oParamForm);

                        #region 汇总单主表

                        // INV_APPLY_M_ID is the new bill's key; it is reused below to link each
                        // invoice to the bill and to fill the bill's date span.
                        IDictionary<string, string> clMaster = new Dictionary<string, string>(); 
                        clMaster["COLLECT_BILL_NO"] = strOthCollectNo;//发票申请单号  IV+八位日期+四位流水(含字母)
                        clMaster["INV_APPLY_M_ID"] = StringHelper.GetGUID();//INV_APPLY_M_ID:发票汇总单ID
                        clMaster["INV_OTH_TYPE_ID"] = strInvTypeID;
                        clMaster["INV_OTH_ITEM_ID"] = "";
                        clMaster["DLR_ID"] = strDLR_ID;
                        clMaster["INV_OTH_NUM"] = dtCount.Rows[0]["INV_OTH_NUM"].ToString();
                        clMaster["INV_OTH_SUM"] = dtCount.Rows[0]["INV_OTH_SUM"].ToString();
                        clMaster["CAR_BRAND_CODE"] = strBrandCode;
                        clMaster["USER_ID"] = dicParam["USER_ID"];

                        SqlQueryParser cParser = new SqlQueryParser();
                        //复制基本信息
                        String insertSqlMaster = @"INSERT INTO T_VE_BU_OTH_INV_COLLECT
                                      (OTH_INV_COLLECT_ID,
                                       COLLECT_INVOICE_DATE,
                                       DLR_ID,/*主机厂*/
                                       APPLY_DLR_ID,
                                       OTH_INV_COLLECT_NO,
                                       CUST_TYPE,
                                       INV_OTH_TYPE_ID,
                                       INV_OTH_ITEM_ID,
                                       TAX,
                                       APPLY_COMP_SHORT_NAME,
                                       APPLICANT_NAME,
                                       APPLICANT_ADDR,
                                       APPLICANT_BANK,
                                       APPLICANT_TAX,
                                       APPLICANT_BANK_ACCOUNT,
                                       ASTATUS,
                                       INV_OTH_NUM,
                                       INV_OTH_SUM,
                                       PRINT_TIMES,
                                       
                                       MODEL_NAME,
                                       CAR_BRAND_CODE,
                                       CREATOR,
                                       MODIFIER,
                                       TAX_AMT,
                                       INVOICETYPE,
                                       COLLECT_TYPE
                                       )
                                      SELECT @INV_APPLY_M_ID, /*INV_APPLY_M_ID:发票汇总单ID*/
                                             TRUNC(SYSDATE),
                                             PACK_VE_BASE_DATA.F_VE_GET_OEM_ACCOUNT(@CAR_BRAND_CODE,A.DLR_ID),
                                             A.DLR_ID, /*DLR_ID*/
                                             @COLLECT_BILL_NO, /*INVOICE_APPLY_NO:发票申请单号  IV+八位日期+四位流水(含字母)*/
                                             'A',
                                             @INV_OTH_TYPE_ID,
                                             @INV_OTH_ITEM_ID,
                                             PACK_VE_BASE_DATA.F_VE_GET_OTH_RATE(@INV_OTH_TYPE_ID),/*获取税率*/
                                             A.DLR_SHORT_NAME, /*专营店简称*/
                                             A.INV_NAME, /*开票名称*/
                                             A.INV_ADDR, /*开票地址*/
                                             A.INV_BANK, /*开户银行*/
                                             A.TAX_NO, /*增值税号*/
                                             A.INV_ACCOUNT, /*开户银行帐号*/
                                             '20',
                                             @INV_OTH_NUM,
                                             @INV_OTH_SUM,
                                             0,
                                             'VE',
                                             @CAR_BRAND_CODE,
                                             @USER_ID, /*CREATOR:创建人*/
                                             @USER_ID /*MODIFIER:最后更新人员*/
                                          ," + (strInvoiceType == "1" ? "TO_NUMBER(@INV_OTH_SUM) * PACK_VE_BASE_DATA.F_VE_GET_OTH_RATE(@INV_OTH_TYPE_ID) " :
                    @"TO_NUMBER(@INV_OTH_SUM) /
                                           (PACK_VE_BASE_DATA.F_VE_GET_OTH_RATE(@INV_OTH_TYPE_ID) + 1) *
                                           PACK_VE_BASE_DATA.F_VE_GET_OTH_RATE(@INV_OTH_TYPE_ID)")
                         + @",
                                           (SELECT T.INVOICE_TYPE FROM T_VE_DB_OTHER_SALE_TYPE T 
                                                WHERE T.IS_ENABLE='1' AND T.OTHER_SALE_TYPE_ID=@INV_OTH_TYPE_ID),
                                           (SELECT T.INVOICE_TYPE FROM T_VE_DB_OTHER_SALE_TYPE T 
                                                WHERE T.IS_ENABLE='1' AND T.OTHER_SALE_TYPE_ID=@INV_OTH_TYPE_ID)
                                        FROM T_VE_DB_DLR_SALEINFO A
                                       WHERE A.IS_ENABLE = '1'
                                         AND A.DLR_ID = @DLR_ID";
                        // The insert selects from the dealer's enabled T_VE_DB_DLR_SALEINFO row,
                        // copying its short name and invoicing details, putting the dealer in
                        // APPLY_DLR_ID and the result of F_VE_GET_OEM_ACCOUNT in DLR_ID. With no
                        // such row nothing is inserted and the group fails.
                        int result = SqlQueryParser.Update(insertSqlMaster, clMaster, oTran, "COLLECT_BILL_NO", "INV_APPLY_M_ID",
                            "INV_OTH_TYPE_ID", "INV_OTH_ITEM_ID", "DLR_ID", "INV_OTH_NUM", "INV_OTH_SUM",
                            "CAR_BRAND_CODE", "USER_ID");
                        if (result < 1)
                        {
                            throw new Exception("@未找到专营店信息！");
                        }
                        #endregion 

                        // An empty group is rejected only after the bill insert, so the rollback
                        // in the catch removes that bill again.
                        if (dtApply.Rows.Count <= 0)
                        {
                            throw new Exception("@未获取到申请单信息！");
                        }

                        #region 更行申请单主表

                        // Each record moves from 15 to 20 and is linked to the bill. A record at
                        // any other status, for example not yet audited or already collected,
                        // makes its update hit 0 rows and aborts the whole group.
                        for (Int32 j = 0; j < dtApply.Rows.Count; j++)
                        {
                            IDictionary<string, string> cParam = new Dictionary<string, string>();
                            String strOId = dtApply.Rows[j]["INV_OTH_ID"].ToString().Trim();
                            cParam["INV_OTH_ID"] = strOId;
                            cParam["OTH_INV_COLLECT_ID"] = clMaster["INV_APPLY_M_ID"];

                            SqlQueryParser cParserMster = new SqlQueryParser();
                            cParserMster.Sql("UPDATE T_VE_BU_OTH_INV SET INV_OTH_STATUS='20',");
                            cParserMster.Sql("OTH_INV_COLLECT_ID", "OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID ");
                            cParserMster.Sql("INV_OTH_ID", " WHERE INV_OTH_STATUS='15' AND INV_OTH_ID = @INV_OTH_ID");
                            int resultM = cParserMster.Update(cParam, oTran);
                            if (resultM != 1)
                            {
                                throw new Exception("@其它销售申请单汇总并发处理异常！");
                            }

                            #region 自动审核申请单“9#其它销售”

                            // Sync with STATUS "2" and the new collect number. Taking the type
                            // from row 0 gives every row's type, since the group query filters on
                            // one INV_OTH_TYPE_ID.
                            var dicGetCollect = new Dictionary<string, string>();
                            dicGetCollect["AI_SRC_NO"] = dtApply.Rows[j]["LINK_ORDER_ID"].ToString();
                            dicGetCollect["STATUS"] = "2";
                            dicGetCollect["OPERATE_DATE"] = DateTime.Now.ToString("yyyy-MM-dd");
                            dicGetCollect["COLLECT_NO"] = strOthCollectNo;
                            dicGetCollect["FLAG"] = "";
                            dicGetCollect["OTHER_SALE_TYPE_ID"] = dtApply.Rows[0]["INV_OTH_TYPE_ID"].ToString();
                            dicGetCollect[StaticConstant.UNIQUE_FLAG] = dicParam[StaticConstant.UNIQUE_FLAG];

                            EXEC_AI_P_AI_GET_COLLECT(oTran, dicGetCollect);

                            #endregion 

                        }

                        #endregion

                        #region 更新时间

                        // Must run after the link loop: the subqueries find invoices by
                        // OTH_INV_COLLECT_ID, which the updates above set, and before that MIN and
                        // MAX would yield NULL. The row count of this update is not checked.
                        IDictionary<string, string> dicPara = new Dictionary<string, string>();
                        dicPara["OTH_INV_COLLECT_ID"] = clMaster["INV_APPLY_M_ID"];

                        string strUpd1 = @"UPDATE T_VE_BU_OTH_INV_COLLECT A
                               SET A.COLLECT_SPAN_BEGIN =
                                   (SELECT MIN(OI.BEGIN_DATE)
                                      FROM T_VE_BU_OTH_INV OI
                                     WHERE OI.OTH_INV_COLLECT_ID = A.OTH_INV_COLLECT_ID) /*汇总时段开始日期*/,
                                   A.COLLECT_SPAN_END  =
                                   (SELECT MAX(OI.END_DATE)
                                      FROM T_VE_BU_OTH_INV OI
                                     WHERE OI.OTH_INV_COLLECT_ID = A.OTH_INV_COLLECT_ID) /*汇总时段结束日期*/
                             WHERE 1 = 1 AND A.OTH_INV_COLLECT_ID = @OTH_INV_COLLECT_ID";
                        result = SqlQueryParser.Update(strUpd1, dicPara, oTran, "OTH_INV_COLLECT_ID");
                        #endregion

                        // Commits this group alone; a later group's failure does not undo it.
                        oTran.Commit();
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // Rolls back the group in progress; groups committed earlier remain. Because
                    // the exception is rethrown, the caller gets the exception and not the rtn
                    // values set here.
                    if (oTran != null)
                    {
                        oTran.Rollback();
                    }
                    rtn[MessageType.消息返回标记] = "0";
                    rtn[MessageType.用户提醒信息] = strOthCollectNo + "汇总其他销售发票失败！";
                    throw ex;
                }
                // The message carries only the last group's collect number, even when several
                // bills were created.
                rtn[MessageType.消息返回标记] = "1";
                rtn[MessageType.用户提醒信息] = strOthCollectNo + "汇总其他销售发票成功！";
                return rtn;
            }
        }
        #endregion
        #endregion
    }
}
