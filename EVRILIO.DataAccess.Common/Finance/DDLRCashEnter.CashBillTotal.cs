/*
 * Keeps dealer cash receipt bills and their linked records in step inside a caller-supplied
 * DbTransaction, taking every input from a string dictionary of request fields. The un-audit path
 * moves the linked draft or wire-transfer record back to AUDIT_STATUS '2' and deletes the cash
 * bill, while the two gather paths stamp a gather bill number and STATUS '20' on one bill or a
 * group of bills and, for model "VE", call DSAPInterface.InsertSAPS002 once per bill. The other
 * methods read unhandled rows from the bank-enterprise interface table with optional filters, or
 * insert one requisition row after validating and defaulting its fields. Writes go through
 * DBVairable.UpdateDataByVairableWithTrans with dicData[StaticConstant.UNIQUE_FLAG], and an
 * unexpected affected-row count throws ConcurrencyException. Most single-row statements match on
 * UPDATE_CONTROL_ID and then set it to SYS_GUID(), so a token the caller read before another
 * change matches no row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common.Interface;


namespace EVRILIO.DataAccess.Common.Finance
{
    //专营店收款单专用
    public partial class DDLRCashEnter
    {
        #region 反复核记录，需同步删除收款单
        /// <summary>
        /// 将票据或电汇反复核同步删除收款单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> DlrUnAuditRecordHandle(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Result dictionary; only the success path fills it, because every failure throws.
            IDictionary<string, object> dic = new Dictionary<string, object>();
            StringBuilder strSql = new StringBuilder();
            int iEffectRow = 0;
            // CASH_BILL_ID and USER_ID are required. UPDATE_CONTROL_ID is not checked here, yet
            // both statements match on it, and StaticConstant.UNIQUE_FLAG is only read in this
            // method, so the caller must have put it in dicData.
            if (!dicData.ContainsKey("CASH_BILL_ID") || string.IsNullOrEmpty(dicData["CASH_BILL_ID"]))
            {
                throw new DataAccessException("收款单ID字段为空");
            }

            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人字段为空");
            }
            //false为电汇反复核 true为票据反复核
            bool bTF = true;
            // A non-empty TICKET_NO selects the draft (票据) branch; a missing or empty one selects
            // the wire-transfer (电汇) branch, which updates T_VE_BU_DLR_ACCOUNT_R_INFO.
            if (!dicData.ContainsKey("TICKET_NO") || string.IsNullOrEmpty(dicData["TICKET_NO"]))
            {
                bTF = false;
            }
            if (true == bTF)//票据反核：操作相关联的票据记录为已新增状态
            {
                // Only the fields the statement binds are copied into a new dictionary. USER_ID
                // fills MODIFIER.
                IDictionary<string, string> parameter1 = dicData.DicFilterToNew("CASH_BILL_ID,UPDATE_CONTROL_ID,USER_ID");

                // The draft is found through the cash bill's LINK_ORDER_ID. The subquery matches
                // only when the caller's UPDATE_CONTROL_ID is still current on the cash bill. The
                // draft must be enabled and at AUDIT_STATUS '4'; it goes back to '2' and gets a
                // new control id.
                strSql.Append(@"UPDATE T_VE_BU_DLR_ACCOUNT_R_DRAFT SET AUDIT_STATUS='2',MODIFIER=@USER_ID,LAST_UPDATED_DATE=SYSDATE,
                      UPDATE_CONTROL_ID=SYS_GUID()
                 WHERE IS_ENABLE='1' AND AUDIT_STATUS='4' 
                   AND DLR_ACCOUNT_R_DRAFT_ID IN (SELECT A.LINK_ORDER_ID FROM T_VE_FI_FINANCE_CASH_BILL A 
                    WHERE A.CASH_BILL_ID=@CASH_BILL_ID AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	)");


                iEffectRow = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), parameter1, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                // Exactly one draft must change. Zero rows means the cash bill token is stale, the
                // link is missing, or the draft is not at '4'.
                if (iEffectRow != 1)
                {
                    throw new ConcurrencyException("票据反复核同步收款单状态失败");
                }
            }
            else//电汇反核:操作相关联的电汇记录为已新增状态
            {
                // Same binding set as the draft branch; only the target table and key column
                // differ.
                IDictionary<string, string> parameter2 = dicData.DicFilterToNew("CASH_BILL_ID,UPDATE_CONTROL_ID,USER_ID");

                // This mirrors the draft update, on the wire-transfer record linked through
                // LINK_ORDER_ID.
                strSql.Append(@"UPDATE T_VE_BU_DLR_ACCOUNT_R_INFO SET AUDIT_STATUS='2',MODIFIER=@USER_ID,LAST_UPDATED_DATE=SYSDATE,
                      UPDATE_CONTROL_ID=SYS_GUID()
                 WHERE IS_ENABLE='1' AND AUDIT_STATUS='4' 
                   AND DLR_ACCOUNT_R_INFO_ID IN (SELECT A.LINK_ORDER_ID FROM T_VE_FI_FINANCE_CASH_BILL A 
                    WHERE A.CASH_BILL_ID=@CASH_BILL_ID AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID )");

                // The row count is checked the same way as in the draft branch.
                iEffectRow = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), parameter2, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                if (iEffectRow != 1)
                {
                    throw new ConcurrencyException("电汇反复核同步收款单状态失败");
                }

            }

            //删除相关联的收款单
            IDictionary<string, string> parameter = dicData.DicFilterToNew("CASH_BILL_ID,UPDATE_CONTROL_ID");
            // A fresh builder is needed because strSql still holds the UPDATE text, and appending
            // to it would send both statements together.
            strSql = new StringBuilder();
            // The cash bill's UPDATE_CONTROL_ID can still match here because the statement above
            // changed the draft or wire-transfer table, not the cash bill itself.
            strSql.Append(@"DELETE T_VE_FI_FINANCE_CASH_BILL  WHERE IS_ENABLE='1'  AND  UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	
                       AND CASH_BILL_ID=@CASH_BILL_ID");
            iEffectRow = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), parameter, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);

            // Exactly one cash bill must be deleted. Because everything runs in tran, a throw here
            // leaves the earlier status change uncommitted within the same transaction.
            if (iEffectRow != 1)
            {
                throw new ConcurrencyException("收款单反复核失败");
            }

            dic[MessageType.消息返回标记] = "1";
            dic[MessageType.用户提醒信息] = "反复核成功！";
            return dic;
        }
        #endregion
        #region 专营店生成汇总收款单专用
        /// <summary>
        /// 专营店生成汇总收款单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> DlrTotalRecordHandle(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();
            StringBuilder strSql = new StringBuilder();

            // A new GUID replaces any UNIQUE_FLAG the caller sent, so every write below shares
            // this one value.
            dicData[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            int iEffectRow = 0;

            if (!dicData.ContainsKey("CASH_BILL_ID") || string.IsNullOrEmpty(dicData["CASH_BILL_ID"]))
            {
                throw new DataAccessException("收款单ID字段为空");
            }

            // IDLISTVE limits which bill ids may join the group. It is passed unchanged to
            // StringHelper.GetQueryConditionUseOr for both the select and the update.
            if (!dicData.ContainsKey("IDLISTVE") || string.IsNullOrEmpty(dicData["IDLISTVE"]))
            {
                throw new DataAccessException("收款单ID组为空");
            }
            string ids = dicData["IDLISTVE"];
            //查询当前要生成汇总收款单的基本信息
            SqlQueryParser sqlQuerydata = new SqlQueryParser();
            // This reads the anchor bill. CASHSIGN is '1' for a positive TRAN_AMOUNT and '-1' for
            // a negative one; DECODE yields NULL for zero.
            sqlQuerydata.Sql(@"SELECT M.GATHER_BILL_NO,M.DLR_ID,TO_CHAR(M.BUSINESS_DATE,'YYYY-MM-DD') BUSINESS_DATE,
                 M.CASH_TYPE_NO,M.PV_BANK_NAME,M.COMP_CODE,M.PV_ACCOUNT,
                 DECODE(SIGN(M.TRAN_AMOUNT), 1, '1', -1, '-1') AS CASHSIGN  
                FROM VE.T_VE_FI_FINANCE_CASH_BILL M WHERE 1=1 ");
            // Only a bill that has no gather number yet can anchor a new group.
            sqlQuerydata.Sql(@" AND M.GATHER_BILL_NO IS NULL ");
            sqlQuerydata.Sql("CASH_BILL_ID", " AND M.CASH_BILL_ID=@CASH_BILL_ID", DbDataType.文本类型);
            DataTable queryTabledata = sqlQuerydata.Query(dicData, tran);
            // If the anchor is already gathered or unknown, the method reports success and changes
            // nothing.
            if (queryTabledata != null && queryTabledata.Rows.Count <= 0)
            {
                dic[MessageType.消息返回标记] = "1";
                dic[MessageType.用户提醒信息] = "审核成功！";
                return dic;
            }
            //查询出当前需生成汇总收款单的一些基本信息
            string sBusinessDate = queryTabledata.Rows[0]["BUSINESS_DATE"].ToString();
            string sDlrID = queryTabledata.Rows[0]["DLR_ID"].ToString();
            string sCashType = queryTabledata.Rows[0]["CASH_TYPE_NO"].ToString();
            string sCompCode = queryTabledata.Rows[0]["COMP_CODE"].ToString();
            string sPVBankName = queryTabledata.Rows[0]["PV_BANK_NAME"].ToString();
            string sPVAccount = queryTabledata.Rows[0]["PV_ACCOUNT"].ToString();
            string sCashType_Sign = queryTabledata.Rows[0]["CASHSIGN"].ToString();
            string sGatherBillNo_P1 = string.Empty;//电汇收款单编码前缀
            string sGatherBillNo_P2 = string.Empty;//票据收款单编码前缀
            string sGatherBillNo_PA = string.Empty;//保金收款单编码前缀
            // A GATHER_BILL_NO sent by the caller is reused as is. Otherwise one is drawn from
            // DBHelper.GetOrderCode, and that value is written back into dicData.
            if (!dicData.ContainsKey("GATHER_BILL_NO") || string.IsNullOrEmpty(dicData["GATHER_BILL_NO"]))
            {
                //生成收款编码
                IDictionary<string, string> dicParam = dicData.DicConstruct();
                // Per the existing comments, GetOrderCode needs both DLR_ID and FORM_TYPE_ID.
                // DicConstruct gives a separate dictionary, so dicData keeps its own DLR_ID.
                dicParam["DLR_ID"] = StaticConstant.MAIN_ID;//必须加这个值
                dicParam["FORM_TYPE_ID"] = OrderCodeType.收款单审核;//必须加这个值
                bool bCashEnterExit = true;
                // The loop draws codes until the 12-character slice taken from index 2 appears at
                // the end of no stored GATHER_BILL_NO. For example, if the code's characters from
                // index 2 are 123456789012, the numbers become ZCDH123456789012, ZCYC123456789012
                // and BJDH123456789012.
                while (bCashEnterExit)
                {
                    string sGatherBillNo = DBHelper.GetOrderCode(dicParam).Trim();
                    dicData["GATHER_BILL_NO"] = sGatherBillNo;
                    //截取显示的12位编码
                    string sDisplay_GatherBillNo = sGatherBillNo.Substring(2, 12);
                    //拼接电汇渠道的编码
                    sGatherBillNo_P1 = "ZCDH" + dicData["GATHER_BILL_NO"].Substring(2, 12);
                    //拼接票据渠道的编码
                    sGatherBillNo_P2 = "ZCYC" + dicData["GATHER_BILL_NO"].Substring(2, 12);
                    //拼接保金的单号
                    sGatherBillNo_PA = "BJDH" + dicData["GATHER_BILL_NO"].Substring(2, 12);

                    SqlQueryParser sqlQuery = new SqlQueryParser();
                    sqlQuery.Sql(@"SELECT 1 FROM VE.T_VE_FI_FINANCE_CASH_BILL M WHERE 1=1 ");
                    // A leading % wildcard is used because stored numbers carry one of three
                    // 4-letter prefixes. Matching on the suffix therefore rejects a slice already
                    // used by any of the three channels.
                    sqlQuery.Sql(" AND M.GATHER_BILL_NO LIKE '%" + sDisplay_GatherBillNo.Trim() + "'");
                    DataTable queryTable = sqlQuery.Query(dicData, tran);
                    if (queryTable != null && queryTable.Rows.Count >= 1)
                    {
                        bCashEnterExit = true;
                    }
                    else
                        bCashEnterExit = false;
                }
            }
            else
            {
                // Substring(2, 12) needs the caller's number to be at least 14 characters long, or
                // it throws ArgumentOutOfRangeException.
                sGatherBillNo_P1 = "ZCDH" + dicData["GATHER_BILL_NO"].Substring(2, 12);
                sGatherBillNo_P2 = "ZCYC" + dicData["GATHER_BILL_NO"].Substring(2, 12);
                sGatherBillNo_PA = "BJDH" + dicData["GATHER_BILL_NO"].Substring(2, 12);
            }


            // USER_ID is checked only after a gather number may already have been drawn and
            // written into dicData.
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人字段为空");
            }


            //收款信息查询
            IDictionary<string, string> queryParam = new Dictionary<string, string>();
            // queryParam holds only the grouping key, so the select binds nothing taken straight
            // from the request.
            queryParam["BUSINESS_DATE"] = sBusinessDate;
            queryParam["CASH_TYPE_NO"] = sCashType;
            queryParam["COMP_CODE"] = sCompCode;
            queryParam["PV_BANK_NAME"] = sPVBankName;
            queryParam["PV_ACCOUNT"] = sPVAccount;
            queryParam["CASH_SIGN"] = sCashType_Sign;
            sqlQuerydata = new SqlQueryParser();
            // This selects every enabled, ungathered bill that shares the anchor's key and whose
            // id is in IDLISTVE. The anchor itself is included.
            sqlQuerydata.Sql(@"SELECT  M.CASH_BILL_ID 
                FROM VE.T_VE_FI_FINANCE_CASH_BILL M WHERE 1=1 AND M.IS_ENABLE='1' AND M.GATHER_BILL_NO IS NULL ");
            sqlQuerydata.Sql("BUSINESS_DATE", " AND TO_CHAR(BUSINESS_DATE,'YYYY-MM-DD')=@BUSINESS_DATE", DbDataType.文本类型);
            sqlQuerydata.Sql("CASH_TYPE_NO", " AND CASH_TYPE_NO=@CASH_TYPE_NO", DbDataType.文本类型);
            sqlQuerydata.Sql("COMP_CODE", " AND COMP_CODE=@COMP_CODE", DbDataType.文本类型);
            sqlQuerydata.Sql("PV_BANK_NAME", " AND PV_BANK_NAME=@PV_BANK_NAME", DbDataType.文本类型);
            sqlQuerydata.Sql("PV_ACCOUNT", " AND PV_ACCOUNT=@PV_ACCOUNT", DbDataType.文本类型);
            // The same DECODE as the anchor query, so bills are grouped by amount sign.
            sqlQuerydata.Sql("CASH_SIGN", " AND DECODE(SIGN(M.TRAN_AMOUNT), 1, '1', -1, '-1') =@CASH_SIGN", DbDataType.文本类型);
            sqlQuerydata.Sql(StringHelper.GetQueryConditionUseOr(ids, "M.CASH_BILL_ID", 600));
            queryTabledata = sqlQuerydata.Query(queryParam, tran);
            //修改收款单信息
            if (queryTabledata != null && queryTabledata.Rows.Count >= 1)
            {
                // The update binds USER_ID, the grouping key and the three candidate numbers.
                IDictionary<string, string> parameter1 = dicData.DicFilterToNew("USER_ID");
                foreach (KeyValuePair<string, string> item in queryParam)
                {
                    parameter1[item.Key] = item.Value;
                }
                parameter1["GATHER_BILL_NO_PA"] = sGatherBillNo_PA;
                parameter1["GATHER_BILL_NO_P1"] = sGatherBillNo_P1;
                parameter1["GATHER_BILL_NO_P2"] = sGatherBillNo_P2;

                #region 修改收款单信息
                strSql = new StringBuilder();
                strSql.Append(@"UPDATE  T_VE_FI_FINANCE_CASH_BILL B 	/*收款单汇总表*/");
                //根据判断设置GATHER_BILL_NO 的值 PA：保金抬头前缀
                strSql.Append(@"SET B.GATHER_BILL_NO=DECODE(MODEL_NAME,'PA',@GATHER_BILL_NO_PA,DECODE(CASH_TYPE_NO,'P1',@GATHER_BILL_NO_P1,@GATHER_BILL_NO_P2)),	");
                strSql.Append(@"  B.STATUS='20',	/*状态*/
                      B.MODIFIER=@USER_ID,	/*最后更新人员*/
                      B.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/ 
                      B.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                     WHERE 1=1 AND B.IS_ENABLE='1'");
                // The update repeats the select's key filters and id list rather than listing the
                // selected ids, and it does not check UPDATE_CONTROL_ID.
                strSql.Append(" AND TO_CHAR(BUSINESS_DATE,'YYYY-MM-DD')=@BUSINESS_DATE");
                strSql.Append(" AND CASH_TYPE_NO=@CASH_TYPE_NO");
                strSql.Append(" AND COMP_CODE=@COMP_CODE");
                strSql.Append(" AND PV_BANK_NAME=@PV_BANK_NAME");
                strSql.Append(" AND PV_ACCOUNT=@PV_ACCOUNT");
                strSql.Append(" AND DECODE(SIGN(TRAN_AMOUNT), 1, '1', -1, '-1') =@CASH_SIGN");
                strSql.Append(StringHelper.GetQueryConditionUseOr(ids, "B.CASH_BILL_ID", 600));
                iEffectRow = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), parameter1, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                // Any positive count is accepted because the group size varies. Only zero throws.
                if (iEffectRow <= 0)
                {
                    throw new ConcurrencyException("收款单审核失败");
                }

                #endregion

                #region 推送数据到SAP接口
                // The SAP push uses the request's MODEL_NAME, not each row's. That key must exist
                // in dicData, or the indexer throws.
                if (dicData["MODEL_NAME"].ToString().Equals("VE"))
                {
                    // One InsertSAPS002 call is made per id returned by the select, all within
                    // tran.
                    for (int i = 0; i < queryTabledata.Rows.Count; i++)
                    {
                        // DicFilterToNew copies the request's CASH_BILL_ID, which is then
                        // overwritten with the id of the current row.
                        IDictionary<string, string> parameter3 = dicData.DicFilterToNew("CASH_BILL_ID");
                        parameter3["CASH_BILL_ID"] = queryTabledata.Rows[i]["CASH_BILL_ID"].ToString();

                        DSAPInterface DSAPXzq = new DSAPInterface();
                        DSAPXzq.InsertSAPS002(tran, parameter3);
                    }
                }
                #endregion
            }

            dic[MessageType.消息返回标记] = "1";
            dic[MessageType.用户提醒信息] = "审核成功！";
            return dic;

        }
        #endregion
        #region 专营店单条生成汇总收款
        /// <summary>
        /// 专营店单条生成汇总收款单（取考核码）
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> DlrTotalRecordHandlePA(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();
            StringBuilder strSql = new StringBuilder();

            // As in DlrTotalRecordHandle, a new UNIQUE_FLAG GUID is set for this call's writes.
            dicData[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            int iEffectRow = 0;

            if (!dicData.ContainsKey("CASH_BILL_ID") || string.IsNullOrEmpty(dicData["CASH_BILL_ID"]))
            {
                throw new DataAccessException("收款单ID字段为空");
            }

            string sGatherBillNo_P1 = string.Empty;//电汇收款单编码前缀
            string sGatherBillNo_P2 = string.Empty;//票据收款单编码前缀
            // Unlike the batch method, the PA number is not derived from the drawn code. It is
            // taken as given from NEW_GATHER_BILL_NO.
            string sGatherBillNo_PA = string.Empty;//PA收款单编码
            if (!dicData.ContainsKey("GATHER_BILL_NO") || string.IsNullOrEmpty(dicData["GATHER_BILL_NO"]))
            {
                //生成收款编码
                IDictionary<string, string> dicParam = dicData.DicConstruct();
                dicParam["DLR_ID"] = StaticConstant.MAIN_ID;//必须加这个值
                dicParam["FORM_TYPE_ID"] = OrderCodeType.收款单审核;//必须加这个值
                bool bCashEnterExit = true;
                // The same uniqueness loop as the batch method: draw codes until no stored
                // GATHER_BILL_NO ends with the 12-character slice.
                while (bCashEnterExit)
                {
                    string sGatherBillNo = DBHelper.GetOrderCode(dicParam).Trim();
                    dicData["GATHER_BILL_NO"] = sGatherBillNo;
                    //截取显示的12位编码
                    string sDisplay_GatherBillNo = sGatherBillNo.Substring(2, 12);
                    //拼接电汇渠道的编码
                    sGatherBillNo_P1 = "ZCDH" + dicData["GATHER_BILL_NO"].Substring(2, 12);
                    //拼接票据渠道的编码
                    sGatherBillNo_P2 = "ZCYC" + dicData["GATHER_BILL_NO"].Substring(2, 12);
                    //拼接PA的单号
                    sGatherBillNo_PA = dicData["NEW_GATHER_BILL_NO"].ToString();

                    SqlQueryParser sqlQuery = new SqlQueryParser();
                    sqlQuery.Sql(@"SELECT 1 FROM VE.T_VE_FI_FINANCE_CASH_BILL M WHERE 1=1 ");
                    sqlQuery.Sql(" AND M.GATHER_BILL_NO LIKE '%" + sDisplay_GatherBillNo.Trim() + "'");
                    DataTable queryTable = sqlQuery.Query(dicData, tran);
                    if (queryTable != null && queryTable.Rows.Count >= 1)
                    {
                        bCashEnterExit = true;
                    }
                    else
                        bCashEnterExit = false;
                }
            }
            else
            {
                // A caller-supplied GATHER_BILL_NO must be at least 14 characters long for these
                // slices to work.
                sGatherBillNo_P1 = "ZCDH" + dicData["GATHER_BILL_NO"].Substring(2, 12);
                sGatherBillNo_P2 = "ZCYC" + dicData["GATHER_BILL_NO"].Substring(2, 12);
                sGatherBillNo_PA = dicData["NEW_GATHER_BILL_NO"].ToString();
            }


            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人字段为空");
            }

            // Only the single bill is targeted, matched by CASH_BILL_ID and its current
            // UPDATE_CONTROL_ID. Neither IDLISTVE nor grouping is used.
            IDictionary<string, string> parameter1 = dicData.DicFilterToNew("CASH_BILL_ID,UPDATE_CONTROL_ID,USER_ID");
            parameter1["GATHER_BILL_NO_PA"] = sGatherBillNo_PA;

            #region 修改收款单信息
            strSql = new StringBuilder();
            strSql.Append(@"UPDATE  T_VE_FI_FINANCE_CASH_BILL B 	/*收款单汇总表*/");
            //根据判断设置GATHER_BILL_NO 的值 PA：保金抬头前缀
            strSql.Append(@"SET B.GATHER_BILL_NO=DECODE(MODEL_NAME,'PA',@GATHER_BILL_NO_PA,DECODE(CASH_TYPE_NO,'P1','" + sGatherBillNo_P1 + "','" + sGatherBillNo_P2 + "')),	");
            strSql.Append(@"  B.STATUS='20',	/*状态*/
                      B.MODIFIER=@USER_ID,	/*最后更新人员*/
                      B.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/ 
                      B.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                     WHERE 1=1 AND B.IS_ENABLE='1'
                      AND  B.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	
                      AND B.CASH_BILL_ID=@CASH_BILL_ID");
            iEffectRow = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), parameter1, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            // Exactly one row must change. A stale UPDATE_CONTROL_ID or a disabled bill gives zero
            // and throws.
            if (iEffectRow != 1)
            {
                throw new ConcurrencyException("收款单审核失败");
            }

            #endregion



            #region 推送数据到SAP接口
            // For model "VE", only this one bill, identified by the request's CASH_BILL_ID, is
            // sent to InsertSAPS002.
            if (dicData["MODEL_NAME"].ToString().Equals("VE"))
            {

                IDictionary<string, string> parameter3 = dicData.DicFilterToNew("CASH_BILL_ID");

                DSAPInterface DSAPXzq = new DSAPInterface();
                DSAPXzq.InsertSAPS002(tran, parameter3);
            }
            #endregion

            dic[MessageType.消息返回标记] = "1";
            dic[MessageType.用户提醒信息] = "审核成功！";
            return dic;
        }
        #endregion

        #region 专营店增加记账通知单

        /// <summary>
        /// 专营店增加记账通知单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> ADDDlrAccountNo(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();
            return dic;

        }
        #endregion
        #region 专营店生成匹配记账通知单
        /// <summary>
        /// 查询银企接口中未处理的记录
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryBankRecord(DbTransaction tran, IDictionary<string, string> dic)
        {

            // Both dates are required. Later filters format them with 'YYYY-MM-DD', so that is the
            // format the database must accept.
            if (!dic.ContainsKey("BUSINESS_DATE_BEG") || string.IsNullOrEmpty(dic["BUSINESS_DATE_BEG"]))
            {
                throw new DataAccessException("开始日期为空");
            }

            if (!dic.ContainsKey("BUSINESS_DATE_END") || string.IsNullOrEmpty(dic["BUSINESS_DATE_END"]))
            {
                throw new DataAccessException("结束日期为空");
            }

            DataTable dt = null;
            IDictionary<string, string> parameter = new Dictionary<string, string>();
            SqlQueryParser sqlQueryData = new SqlQueryParser();
            // Only interface rows with HANDLE_FLAG '1' and IFSTATUS '0' are returned. IS_SELECTED,
            // CUST_TYPE, DLR_ID, DLR_ACCOUNT_CODE and CASH_TYPE are constant columns, and
            // DLR_ACCOUNT_NAME is looked up by CAR_BRAND_CODE among enabled 'VE' accounts.
            sqlQueryData.Sql(@"SELECT 	 
                0 IS_SELECTED, 
                'A' CUST_TYPE, /*客户类型：专营店、大客户*/
                '' DLR_ID, 
                '' DLR_ACCOUNT_CODE, 
                '' CASH_TYPE, 
                A.Y2V_YQ_ID,	/*序号*/
	              A.SENDID,	/*银企唯一ID*/
	              TO_CHAR(A.BUSINESS_DATE,'YYYY-MM-DD' )AS BUSINESS_DATE,	/*交易日期*/
	              A.REMARK,	/*备注*/
	              A.TRAN_AMOUNT,	/*金额*/
	              A.INVUNAME,	/*转出公司名称*/
	              A.INVACCOUNT,	/*转出银行账号*/
	              A.INVBANKNAME,	/*转出银行名称*/
	              A.PV_BANK_NAME,	/*PV银行名称*/
	              A.PV_ACCOUNT,	/*PV银行账号*/
	              A.TICKET_NO,	/*票据号码*/
	              A.RECEIVE_TICKET_DATE,	/*收票日期*/
	              A.OUT_TICKET_DATE,	/*出票日期*/
	              A.END_TICKET_DATE,	/*到期日*/
                  CAR_BRAND_CODE,/*账户*/
	              (SELECT T.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT T WHERE T.DLR_ACCOUNT_CODE=A.CAR_BRAND_CODE AND T.MODEL_NAME='VE' AND T.IS_ENABLE='1') DLR_ACCOUNT_NAME,	/*账户名称*/
	              A.HANDLE_FLAG,	/*自动成功处理标示，1为失败*/
	              A.BANK_NUMBER,	/*银行流水号*/
	              A.TICKET_STATE,	/*票据状态*/
	              A.IS_OUT_TICKET_MAN,	/*是否出票人*/
	              A.BILLOPENNAME,	/*出票人*/
	              A.COMP_CODE,	/*公司代码*/
	              A.IFSTATUS,	/*接口状态*/
                A.MODEL_NAME, /*模块名称*/
	              A.UPDATE_CONTROL_ID	/*并发控制字段*/
        FROM 	T_IFR_VE_FI_Y2V_YQ A 	/*银企接口*/
        WHERE HANDLE_FLAG='1'
        AND IFSTATUS='0'");
            // Each optional filter adds its condition and copies its value into a separate
            // parameter dictionary, so only the filters used are bound.
            if (dic.ContainsKey("BUSINESS_DATE_BEG") && dic["BUSINESS_DATE_BEG"].ToString() != "")
            {
                sqlQueryData.Sql("BUSINESS_DATE_BEG",
                    " AND A.BUSINESS_DATE>=TO_DATE(@BUSINESS_DATE_BEG,'YYYY-MM-DD') ", DbDataType.文本类型);
                parameter.Add("BUSINESS_DATE_BEG", dic["BUSINESS_DATE_BEG"].ToString());
            }
            if (dic.ContainsKey("BUSINESS_DATE_END") && dic["BUSINESS_DATE_END"].ToString() != "")
            {
                // Adding 1 to the end date includes the whole end day. With end day D, a
                // BUSINESS_DATE at any time on D is earlier than the start of D+1 and matches.
                sqlQueryData.Sql("BUSINESS_DATE_END",
                    " AND A.BUSINESS_DATE<TO_DATE(@BUSINESS_DATE_END,'YYYY-MM-DD')+1 ", DbDataType.文本类型);
                parameter.Add("BUSINESS_DATE_END", dic["BUSINESS_DATE_END"].ToString());
            }
            if (dic.ContainsKey("PV_ACCOUNT") && dic["PV_ACCOUNT"].ToString() != "")
            {
                sqlQueryData.Like("PV_ACCOUNT", "   AND A.PV_ACCOUNT LIKE @PV_ACCOUNT", PercentSignStyle.左右加);
                parameter.Add("PV_ACCOUNT", dic["PV_ACCOUNT"].ToString());
            }
            if (dic.ContainsKey("INVUNAME") && dic["INVUNAME"].ToString() != "")
            {
                sqlQueryData.Like("INVUNAME", " AND A.INVUNAME LIKE @INVUNAME ", PercentSignStyle.左右加);
                parameter.Add("INVUNAME", dic["INVUNAME"].ToString());
            }
            // The amount bounds are bound as text (DbDataType.文本类型) and compared with the numeric
            // TRAN_AMOUNT in the database.
            if (dic.ContainsKey("TRAN_AMOUNT_BEGIN") && dic["TRAN_AMOUNT_BEGIN"].ToString() != "")
            {
                sqlQueryData.Sql("TRAN_AMOUNT_BEGIN",
                    " AND A.TRAN_AMOUNT >= @TRAN_AMOUNT_BEGIN ", DbDataType.文本类型);
                parameter.Add("TRAN_AMOUNT_BEGIN", dic["TRAN_AMOUNT_BEGIN"].ToString());
            }
            if (dic.ContainsKey("TRAN_AMOUNT_END") && dic["TRAN_AMOUNT_END"].ToString() != "")
            {
                sqlQueryData.Sql("TRAN_AMOUNT_END",
                    " AND A.TRAN_AMOUNT <= @TRAN_AMOUNT_END ", DbDataType.文本类型);
                parameter.Add("TRAN_AMOUNT_END", dic["TRAN_AMOUNT_END"].ToString());
            }
            // MODEL_NAME is matched exactly. Account, company name, ticket number, bank name and
            // bank number use Like with PercentSignStyle.左右加.
            if (dic.ContainsKey("MODEL_NAME") && dic["MODEL_NAME"].ToString() != "")
            {
                sqlQueryData.Sql("MODEL_NAME",
                    " AND A.MODEL_NAME=@MODEL_NAME ", DbDataType.文本类型);
                parameter.Add("MODEL_NAME", dic["MODEL_NAME"].ToString());
            }

            if (dic.ContainsKey("TICKET_NO") && dic["TICKET_NO"].ToString() != "")
            {
                sqlQueryData.Like("TICKET_NO", " AND A.TICKET_NO LIKE @TICKET_NO ", PercentSignStyle.左右加);
                parameter.Add("TICKET_NO", dic["TICKET_NO"].ToString());
            }
            if (dic.ContainsKey("INVBANKNAME") && dic["INVBANKNAME"].ToString() != "")
            {
                sqlQueryData.Like("INVBANKNAME", " AND A.INVBANKNAME LIKE @INVBANKNAME ", PercentSignStyle.左右加);
                parameter.Add("INVBANKNAME", dic["INVBANKNAME"].ToString());
            }
            if (dic.ContainsKey("INVACCOUNT") && dic["INVACCOUNT"].ToString() != "")
            {
                sqlQueryData.Like("INVACCOUNT", " AND A.INVACCOUNT LIKE @INVACCOUNT ", PercentSignStyle.左右加);
                parameter.Add("INVACCOUNT", dic["INVACCOUNT"].ToString());
            }

            if (dic.ContainsKey("BANK_NUMBER") && dic["BANK_NUMBER"].ToString() != "")
            {
                sqlQueryData.Like("BANK_NUMBER", " AND A.BANK_NUMBER LIKE @BANK_NUMBER ", PercentSignStyle.左右加);
                parameter.Add("BANK_NUMBER", dic["BANK_NUMBER"].ToString());
            }
            // null is passed as the transaction argument instead of tran.
            dt = sqlQueryData.Query(parameter, null);

            return dt;

        }
        #endregion
        #region 专营店增加记账申请单
        /// <summary>
        /// 专营店增加记账申请单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public bool ADDDlrFinRequistion(DbTransaction tran, IDictionary<string, string> dicData)
        {
            StringBuilder strSql = new StringBuilder();
            int iEffectRow = 0;

            // MODEL_NAME defaults to an empty string so the insert always has a value to bind.
            if (!dicData.ContainsKey("MODEL_NAME"))
            {
                dicData["MODEL_NAME"] = "";
            }
            if (!dicData.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                throw new DataAccessException("账户编码为空");
            }
            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID为空");
            }
            // A missing date defaults to today in yyyy-MM-dd, which matches the TO_DATE format
            // used by the insert.
            if (!dicData.ContainsKey("REQUISTION_DATE") || string.IsNullOrEmpty(dicData["REQUISTION_DATE"]))
            {
                dicData["REQUISTION_DATE"] = DateTime.Now.ToString("yyyy-MM-dd");
            }
            if (!dicData.ContainsKey("BUSINESS_TYPE") || string.IsNullOrEmpty(dicData["BUSINESS_TYPE"]))
            {
                throw new DataAccessException("业务类型为空");
            }
            if (!dicData.ContainsKey("BUSINESS_CLASS") || string.IsNullOrEmpty(dicData["BUSINESS_CLASS"]))
            {
                throw new DataAccessException("明细类型为空");
            }
            // When PURCASH_TYPE_ID is missing, it is looked up from code set "VE0138" using the
            // trimmed BUSINESS_CLASS. The next check throws if the lookup returns null or empty.
            if (!dicData.ContainsKey("PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicData["PURCASH_TYPE_ID"]))
            {
                DPubFunFinance getpurcash = new DPubFunFinance();
                dicData["PURCASH_TYPE_ID"] = getpurcash.GetLookupValue("VE0138", dicData["BUSINESS_CLASS"].ToString().Trim(), 2, dicData);
            }
            if (string.IsNullOrEmpty(dicData["PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("资金类型为空");
            }
            if (!dicData.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(dicData["TRAN_AMOUNT"]))
            {
                throw new DataAccessException("金额为空");
            }
            if (!dicData.ContainsKey("RELATE_TYPE") || string.IsNullOrEmpty(dicData["RELATE_TYPE"]))
            {
                throw new DataAccessException("关联单据类型为空");
            }
            if (!dicData.ContainsKey("LINK_ORDER_ID") || string.IsNullOrEmpty(dicData["LINK_ORDER_ID"]))
            {
                throw new DataAccessException("关联单据ID为空");
            }
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人字段为空");
            }

            // dicData is changed in place by the defaults above, and the caller sees those values.
            // TRAN_AMOUNT fills the AMOUNT column, and DLR_ACCOUNT_CODE fills CAR_BRAND_CODE.
            IDictionary<string, string> parameter = dicData.DicFilterToNew(@"DLR_ID,REQUISTION_DATE,PURCASH_TYPE_ID,
                                  BUSINESS_TYPE,BUSINESS_CLASS,TRAN_AMOUNT,RELATE_TYPE,LINK_ORDER_ID,MODEL_NAME,DLR_ACCOUNT_CODE,USER_ID");
            strSql.Append(@"INSERT INTO T_VE_BU_FIN_REQUISTION(REQUISTION_ID, DLR_ID, REQUISTION_DATE, PURCASH_TYPE_ID, BUSINESS_TYPE, 
                BUSINESS_CLASS, AMOUNT, RELATE_TYPE, LINK_ORDER_ID, MODEL_NAME, CAR_BRAND_CODE, CREATOR, MODIFIER)
                VALUES(SYS_GUID(),@DLR_ID,TO_DATE(@REQUISTION_DATE,'YYYY-MM-DD'),@PURCASH_TYPE_ID, @BUSINESS_TYPE,
                @BUSINESS_CLASS, @TRAN_AMOUNT, @RELATE_TYPE, @LINK_ORDER_ID, @MODEL_NAME,
                @DLR_ACCOUNT_CODE, @USER_ID,@USER_ID)");

            // UNIQUE_FLAG is only read here, so the caller must supply it in dicData.
            iEffectRow = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), parameter,
                dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);

            // A single-row insert must report exactly one row. The method returns true only on
            // success; every failure throws.
            if (iEffectRow != 1)
            {
                throw new ConcurrencyException("新增记账通知单失败");
            }
            return true;
        }
        #endregion
    }

}
