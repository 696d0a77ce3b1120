/*
 * Data-access helpers for dealer fund accounts and the bill ledger table T_FI_BILL_INFO. Queries
 * are SQL text run through SqlQueryParser or DBVairable, with string dictionaries supplying the
 * parameter values. IsPurcashType falls back through IsBailType to GetLookupValue. LockDlr creates
 * a missing fund row and re-reads it with FOR UPDATE inside the caller's transaction, returning
 * UPDATE_CONTROL_ID for later guarded updates. The bill methods add a bill on a positive amount
 * and disable it when an opposite amount cancels the stored one. The account queries work out
 * usable cash and credit in SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using EVRILIO.CacheData.COMMON;
using System.Linq.Expressions;

namespace EVRILIO.DataAccess.Common.Finance
{
    /// <summary>
    /// 财务公共函数
    /// </summary>
    public class DPubFunFinance
    {
        private  string strPath = "CYVATRA/系统公共/财务公共方法/";

        #region 检查专营店
        /// <summary>
        /// 检查是否有此专营店
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public bool IsDlr(DbTransaction tran, IDictionary<string, string> dicData)
        {
 
            bool result = false;

            #region 赋值与判空
            // At least one of DLR_ID or DLR_CODE must be non-empty. A dictionary holding only an
            // empty DLR_ID and a filled DLR_CODE passes this check.
            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                if (!dicData.ContainsKey("DLR_CODE") || string.IsNullOrEmpty(dicData["DLR_CODE"]))
                {
                    throw new DataAccessException("请输入专营店ID或CODE");
                }
            } 

            // Single quotes are stripped in place, so the caller's dictionary also sees the
            // cleaned DLR_ID afterwards.
            if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"] != null)
            {
                dicData["DLR_ID"] = dicData["DLR_ID"].ToString().Replace("'", "");
            }
            #endregion
             
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // MODEL_NAME "PA" switches to a view that exposes only DLR_ID. Every other value, or a
            // missing key, searches the combined source below.
            if (dicData.ContainsKey("MODEL_NAME") && dicData["MODEL_NAME"]=="PA") { 
                sqlQuery.Sql(" SELECT O.DLR_ID FROM V_CYVATRA_DLR_ORG_PA O WHERE 1=1 ");
            }
            else { 
                // Wraps a UNION ALL of dealer sale info, active organisations (STATUS '1') and
                // enabled non-dealer rows, so the outer DLR_ID/DLR_CODE filters apply to all three
                // sources at once. ORGID goes through TO_CHAR so the union columns share a type.
                sqlQuery.Sql(@"SELECT * FROM (SELECT S.DLR_ID,S.DLR_CODE,D.SAP_DLR_ID,D.DLR_SHORT_NAME,S.INV_NAME,'THS' SYS_NAME,D.COMP_TYPE FROM T_VE_DB_DLR_SALEINFO S,T_MDM_ORG_DLR D
WHERE S.DLR_ID=D.DLR_ID
UNION ALL SELECT TO_CHAR(O.ORGID) AS DLR_ID,O.DEALERNO DLR_CODE,O.SAPORGID AS SAP_DLR_ID,O.COPNAME_S,O.INVCOPNAME AS INV_NAME,'INFI' SYS_NAME,'D' AS COMP_TYPE
FROM T_VORG_ORGANIZATION O WHERE O.STATUS='1'
UNION ALL SELECT N.DLR_ID,N.DLR_CODE, N.SAP_ORGID AS SAP_DLR_ID,N.DLR_SHORT_NAME,N.INV_NAME,'OTH' SYS_NAME,'D' AS COMP_TYPE FROM T_FI_NONDLR N WHERE N.IS_ENABLE='1') WHERE 1=1 ");
            }
            sqlQuery.Condition("DLR_ID", " AND DLR_ID=@DLR_ID ", DbDataType.Char);
            // The DLR_CODE filter is added only when no DLR_ID was given, so a supplied ID takes
            // priority over a code.
            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                sqlQuery.Condition("DLR_CODE", " AND DLR_CODE=@DLR_CODE ", DbDataType.Char);
            }
 
            DataTable dt = sqlQuery.Query(dicData);

            // Any matching row counts, whichever source it came from; a null table or zero rows
            // leaves the result false.
            if (dt != null)
            {
                if (dt.Rows.Count >= 1)
                {
                    result = true;
                }
            }
            return result;
        }
        #endregion

        #region 对专营店进行控制锁定
        /// <summary>
        ///  对专营店进行控制锁定  版本控制三要素，对专营账户进行锁定
        ///  必须是selectfor Update语句
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string LockDlr(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Returns the UPDATE_CONTROL_ID of the locked fund row, or an empty string when no row
            // can be read back even after the insert attempt.
            string update_control_id = string.Empty;
            int iResult = 0;
            #region 赋值与判空
            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("专营店为空");
            }
            // DLR_ACCOUNT_CODE is required even for cash type "4", because this check runs before
            // the value is overwritten further down.
            if (!dicData.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                throw new DataAccessException("账户为空");
            }
            //此处应该是采购品牌账户
            if (!dicData.ContainsKey("CASH_TYPE") || string.IsNullOrEmpty(dicData["CASH_TYPE"]))
            {
                throw new DataAccessException("资金类型为空");
            }
            // Cash type "4" rows are stored under a single full-width space instead of a brand
            // account code (QueryDlrAccount labels this type as the shared account). The override
            // is written into the caller's dictionary and is used by both the select and the
            // insert.
            if (dicData["CASH_TYPE"] == "4")
            {
                dicData["DLR_ACCOUNT_CODE"] = "　";
            } 
            // Falls back to "SYS" when USER_ID is missing or blank; the trimmed value is written
            // back into dicData before any insert.
            string createBy = "SYS";
            if (dicData.ContainsKey("USER_ID") && !string.IsNullOrWhiteSpace(dicData["USER_ID"]))
            {
                createBy = dicData["USER_ID"].Trim();
            } 
            #endregion

            SqlQueryParser query = new SqlQueryParser(); 
            // A fund row is identified by dealer, cash type and CAR_BRAND_CODE, which holds the
            // account code; only enabled rows are considered.
            query.Sql(@"SELECT F.DLR_FUND_ID,F.UPDATE_CONTROL_ID FROM T_VE_DB_DLR_OTH_FUND F
                        WHERE F.IS_ENABLE='1'");
            query.Condition("DLR_ID", " AND F.DLR_ID=@DLR_ID ", DbDataType.Char);
            query.Condition("CASH_TYPE", " AND F.CASH_TYPE=@CASH_TYPE ", DbDataType.Char);
            query.Condition("DLR_ACCOUNT_CODE", " AND F.CAR_BRAND_CODE=@DLR_ACCOUNT_CODE ", DbDataType.Char);

            // This first read runs inside tran without locking and only decides whether a row must
            // be created.
            DataTable dtResult = query.Query(dicData, tran); 
            if (dtResult != null)
            {
                if (dtResult.Rows.Count == 0)
                {
                    //如果是币种下限以下的记录直接插入，
                    //如果是具体的资金类型。必须是厂家限制的资金。。如果查询不出来则说明不存在或者厂家没有统一编码
                    dicData["USER_ID"] = createBy;
                    SqlQueryParser insertQuery = new SqlQueryParser();
                    //如果采购资金类型小于130（保证金，下限为101） 
                    if (dicData["CASH_TYPE"].Trim().CompareTo("101") >= 0 && dicData["CASH_TYPE"].Trim().CompareTo("130") < 0)
                    {
                        insertQuery.Sql(@"INSERT INTO T_VE_DB_DLR_OTH_FUND(DLR_FUND_ID,DLR_ID,CASH_TYPE,CASH_NAME,CAR_BRAND_CODE,MODEL_NAME,CREATOR,MODIFIER)");
                        // The INSERT ... SELECT is assembled from fragments keyed on DLR_ID,
                        // DLR_ACCOUNT_CODE, USER_ID and CASH_TYPE, each a value this method has
                        // already checked or set. The selected columns map in order to
                        // DLR_FUND_ID, DLR_ID, CASH_TYPE, CASH_NAME, CAR_BRAND_CODE, MODEL_NAME
                        // 'VE', CREATOR and MODIFIER.
                        insertQuery.Condition("DLR_ID", " SELECT SYS_GUID(),@DLR_ID," + 
                            "T.LOOKUP_VALUE_CODE,T.LOOKUP_VALUE_NAME,", DbDataType.Char);
                        insertQuery.Condition("DLR_ACCOUNT_CODE", "@DLR_ACCOUNT_CODE,'VE',", DbDataType.Char); 
                        insertQuery.Condition("USER_ID", "@USER_ID,@USER_ID", DbDataType.Char);
                        insertQuery.Condition("CASH_TYPE"," FROM T_CYVATRA_LOOKUP_VALUE T WHERE T.LOOKUP_TYPE_CODE='VE0173' AND T.LOOKUP_VALUE_CODE=@CASH_TYPE ", DbDataType.Char);
                    }
                    else
                    {
                        // Outside 101–129 the code and name come from T_VE_DB_PURCASH_TYPE. If no
                        // enabled purchase type has that ID, the select yields no row and the
                        // check below throws.
                        insertQuery.Sql(@"INSERT INTO T_VE_DB_DLR_OTH_FUND(DLR_FUND_ID,DLR_ID,CASH_TYPE,CASH_NAME,CAR_BRAND_CODE,MODEL_NAME,CREATOR,MODIFIER) ");
                        insertQuery.Condition("DLR_ID", " SELECT SYS_GUID(),@DLR_ID,", DbDataType.Char);
                        insertQuery.Condition("DLR_ACCOUNT_CODE", "T.PURCASH_TYPE_ID,T.PURCASH_TYPE_NAME,@DLR_ACCOUNT_CODE,", DbDataType.Char);
                        insertQuery.Condition("USER_ID", "'VE',@USER_ID,@USER_ID ", DbDataType.Char);
                        insertQuery.Condition("CASH_TYPE", " FROM T_VE_DB_PURCASH_TYPE T WHERE T.PURCASH_TYPE_ID=@CASH_TYPE ", DbDataType.Char);
                    }
                   
                    iResult = insertQuery.Update(dicData, tran);
                    // Exactly one row must be inserted. Zero means the cash type code was not
                    // found in its source table; more than one means the source returned
                    // duplicates. Either way, the exception leaves the caller's transaction to
                    // roll back.
                    if (iResult != 1)
                    {
                        throw new Exception("新增资金记录失败！");
                    }
                }
            }
            // Appends to the same parser, so the second query is the first select plus FOR UPDATE
            // WAIT 100. It locks the existing or newly inserted row for the rest of tran and waits
            // up to 100 seconds for another holder before failing.
            query.Sql(@"  FOR UPDATE WAIT 100  ");
            dtResult = query.Query(dicData, tran);
            
            if (dtResult != null)
            {
                if (dtResult.Rows.Count >= 1)
                {
                    // Only the first locked row's control ID is returned. Callers compare it in
                    // their own update statements to detect concurrent changes.
                    update_control_id = dtResult.Rows[0]["UPDATE_CONTROL_ID"].ToString().Trim();
                }
            }

            return update_control_id;
        }
        #endregion

        #region 获取lookupValue的值或者通用搜索数据

        /// <summary>
        /// 从lookupvalue中获取Column值
        /// </summary>
        /// <param name="lookup_type_code"></param>
        /// <param name="lookup_value_code"></param> 
        /// <param name="columnValue"> 取第几列的值</param>
        /// <returns></returns>
        public string GetLookupValue(string lookup_type_code,string lookup_value_code, int columnValue, IDictionary<string, string> dicData)
        {
            // The second overload reads StaticConstant.UNIQUE_FLAG from the dictionary it
            // receives, so dicData must carry that key for this call to succeed.
            IDictionary<string, string> dicReq = ObjectExtentions.DicConstruct(dicData);
            dicReq["LOOKUP_TYPE_CODE"] = lookup_type_code;
            dicReq["LOOKUP_VALUE_CODE"] = lookup_value_code;

            return GetLookupValue(columnValue, dicReq);
        }

        public string GetLookupValue(int columnValue, IDictionary<string, string> dicData)
        {
            string result = string.Empty;
            try
            {
                // An empty LOOKUP_TYPE_CODE or LOOKUP_VALUE_CODE drops that filter, and the first
                // enabled row of a wider result is used instead.
                IDictionary<string, string> dicPara = new Dictionary<string, string>();
                StringBuilder sbSql = new StringBuilder();

                sbSql.Append(@"SELECT LOOKUP_VALUE_NAME,ATTRIBUTE1,ATTRIBUTE2,ATTRIBUTE3,ATTRIBUTE4,ATTRIBUTE5 
                      FROM  T_CYVATRA_LOOKUP_VALUE WHERE IS_ENABLE='1' ");

                if (dicData.ContainsKey("LOOKUP_TYPE_CODE") && dicData["LOOKUP_TYPE_CODE"].ToString() != "")
                {
                    sbSql.Append(@" AND LOOKUP_TYPE_CODE=@LOOKUP_TYPE_CODE ");
                    dicPara.Add("LOOKUP_TYPE_CODE", dicData["LOOKUP_TYPE_CODE"].ToString());
                }
                if (dicData.ContainsKey("LOOKUP_VALUE_CODE") && dicData["LOOKUP_VALUE_CODE"].ToString() != "")
                {
                    sbSql.Append(@" AND LOOKUP_VALUE_CODE=@LOOKUP_VALUE_CODE ");
                    dicPara.Add("LOOKUP_VALUE_CODE", dicData["LOOKUP_VALUE_CODE"].ToString());
                } 
                // Throws KeyNotFoundException when UNIQUE_FLAG is missing; only
                // DataAccessException is caught below.
                DataTable dtResult = DBVairable.QueryDataByVairable(sbSql.ToString(), dicPara, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);

                if (dtResult != null)
                {
                    if (dtResult.Rows.Count >= 1)
                    {
                        // The column index follows the select list: 0 is LOOKUP_VALUE_NAME and 1–5
                        // are ATTRIBUTE1–ATTRIBUTE5. For example, columnValue 2 returns ATTRIBUTE2
                        // of the first row, and an index of 6 or more yields an empty string.
                        if (dtResult.Columns.Count > columnValue)
                        {
                            result = dtResult.Rows[0][columnValue].ToString().Trim();
                        }
                    }
                }
            
            }
            catch (DataAccessException e)
            {
                string errorMsg = e.Message;
                result = string.Empty;
            }
            return result;
        }
        #endregion

        #region  根据缓存方式获取LOOKUP值
        public DataTable GetLookupValueByCacheData(string lookuptype)
        {
            // Reads the type from the lookup cache rather than the database. Indexing the returned
            // dictionary throws if it has no entry for lookuptype.
            IDictionary<string, object> dic = CYVATRALookupValue.GetMutiTypeValue(new List<string> { lookuptype });
            return (DataTable)dic[lookuptype];
        } 
        #endregion

        #region 判断当期日期是否在财务分期内
        /// <summary>
        /// 判断当期日期是否在财务分期内
        /// </summary>
        /// <returns></returns>
        public bool IsFinancePeriod(string curDateStr)
        {
            return true;
        }
        #endregion
         
        #region 获取当前财务分期
        public string GetFinancePeriod()
        {
            string result = string.Empty;
            try
            {
                #region  处理前台特殊数据

                IDictionary<string, string> dicReq = new Dictionary<string, string>();
                // A fresh GUID serves as the unique flag because this method receives no request
                // dictionary.
                dicReq[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
                IDictionary<string, string> dicPara = new Dictionary<string, string>();
                #endregion

                StringBuilder sbPeriod = new StringBuilder();
                // Dates are formatted in SQL as YYYY-MM-DD, so the message below does not depend
                // on the client culture.
                sbPeriod.Append(@"SELECT TO_CHAR(BEGIN_DATE,'YYYY-MM-DD') BEGIN_DATE,TO_CHAR(END_DATE,'YYYY-MM-DD') END_DATE
                     FROM T_VE_DB_FINANCE_PERIOD 
                     WHERE PERIOD_STATUS='1' AND IS_ENABLE='1'");
                DataTable dtPeriod = DBVairable.QueryDataByVairable(sbPeriod.ToString(), dicPara, dicReq[StaticConstant.UNIQUE_FLAG].ToString());

                if (dtPeriod != null)
                {
                    if (dtPeriod.Rows.Count >= 1)
                    {
                        string begin_date = dtPeriod.Rows[0]["BEGIN_DATE"].ToString();
                        string end_date = dtPeriod.Rows[0]["END_DATE"].ToString();
                        // Uses the first open, enabled period. The text takes the form
                        // "当前财务分期为：BEGIN--END", and is empty when no period is open or the query
                        // raises DataAccessException.
                        result = "当前财务分期为：" + begin_date + "--" + end_date;
                    }
                }
            }
            catch (DataAccessException e)
            {
                string errorMsg = e.Message;
                result = string.Empty;
            }

            return result;

        }
        #endregion

        #region 判断是否是采购资金类型
        /// <summary>
        /// 判断是否是采购资金类型
        /// </summary>
        /// <param name="PURCASH_TYPE_ID"></param>
        /// <returns></returns>
        public bool IsPurcashType(string PURCASH_TYPE_ID, IDictionary<string, string> dicData)
        {
            bool result = false;
            DataTable dtPurcash = GetPurcashType(PURCASH_TYPE_ID, dicData);
            // Exactly one enabled purchase type must match. Null (query failure), zero rows, or
            // several rows (an empty ID lists every type) all fall through to the bail-type check.
            if (dtPurcash != null && dtPurcash.Rows.Count==1)
            {
                result = true;
            }
            else
            {
                //从注册信息中获取保证金
                result = IsBailType(PURCASH_TYPE_ID, dicData);
            }
            return result;
        }
        #endregion

        #region 判断是否是保证金类型
        /// <summary>
        /// 判断是否是保证金类型
        /// </summary>
        /// <param name="PURCASH_TYPE_ID"></param>
        /// <returns></returns>
        public bool IsBailType(string PURCASH_TYPE_ID, IDictionary<string, string> dicData)
        {
            bool result = false;

            // A code counts as bail when lookup type VE0173 has an enabled value with that code
            // and a non-empty name (column 0). dicData must hold UNIQUE_FLAG for the lookup to
            // run.
            string result_value = GetLookupValue("VE0173", PURCASH_TYPE_ID, 0, dicData);
            if (result_value.Trim() != string.Empty)
            {
                result = true;
            }

            return result;
        }
        #endregion

        #region 获取资金类型
        /// <summary>
        /// 获取资金类型
        /// </summary>
        /// <param name="PURCASH_TYPE_ID"></param>
        /// <returns></returns>
        public DataTable GetPurcashType(string PURCASH_TYPE_ID, IDictionary<string, string> dicData)
        {
            DataTable result = null;
            try
            {
                IDictionary<string, string> dicPara = new Dictionary<string, string>();

                StringBuilder sbSql = new StringBuilder();


                sbSql.Append(@"SELECT T.PURCASH_TYPE_ID,T.PURCASH_TYPE_NAME FROM T_VE_DB_PURCASH_TYPE T WHERE IS_ENABLE='1' ");

                // A null PURCASH_TYPE_ID throws here, outside the DataAccessException handler. An
                // empty one returns every enabled purchase type.
                if (PURCASH_TYPE_ID.Trim() != string.Empty)
                {
                    sbSql.Append(@" AND T.PURCASH_TYPE_ID=@PURCASH_TYPE_ID ");
                    dicPara.Add("PURCASH_TYPE_ID", PURCASH_TYPE_ID);
                } 

                // Returns null when the query raises DataAccessException, which IsPurcashType
                // treats the same as no match.
                result = DBVairable.QueryDataByVairable(sbSql.ToString(), dicPara, StringHelper.GetGUID());
            }
            catch (DataAccessException e)
            {
                string errorMsg = e.Message;
                result = null;
            }

            return result;
        }
        #endregion

        #region 生成票据台账清单
        /// <summary>
        /// 生成票据台账清单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateToBillInfo(DbTransaction tran, IDictionary<string, string> dicData)
        {
           
          
           
            #region 变量初始化
            IDictionary<string, object> resultDic = new Dictionary<string, object>();
            StringBuilder sbSql = new StringBuilder();
            string update_control_id = string.Empty;
            //汇票金额
            decimal tran_amount = 0;
            int iresult = 0;
            #endregion

           
            #region 赋值与判空
            // Null values become empty strings in reqDic so the checks below can treat a null and
            // an empty value alike. dicData itself is still read directly further down.
            IDictionary<string, string> reqDic = new Dictionary<string, string>(dicData.Count);
            foreach (var pair in dicData)
            {
                reqDic[pair.Key] = pair.Value == null ? string.Empty : pair.Value.ToString();
            }
            
            // DLR_ACCOUNT_R_ID is required here although this method's insert does not use it;
            // UpdateToBillInfo_handle applies the same checks.
            if (!reqDic.ContainsKey("DLR_ACCOUNT_R_ID") || string.IsNullOrEmpty(reqDic["DLR_ACCOUNT_R_ID"]))
            {
                throw new DataAccessException("汇票ID为空");
            }
            if (!reqDic.ContainsKey("TICKET_NO") || string.IsNullOrEmpty(reqDic["TICKET_NO"]))
            {
                throw new DataAccessException("汇票号码为空");
            }
            if (!reqDic.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(reqDic["TRAN_AMOUNT"]))
            {
                throw new DataAccessException("汇票金额为空");
            } 
            // A zero amount is rejected because it could neither create a ledger entry nor cancel
            // one.
            tran_amount = NumberHelper.ToDecimal(reqDic["TRAN_AMOUNT"]);
            if (tran_amount == 0)
            {
                throw new DataAccessException("汇票金额异常");
            } 
            #endregion

            #region 查询是否操作过此出入账
            IDictionary<string, string> dicBill = new Dictionary<string, string>();

            // Reads the ledger row for this exact bill number within tran, so rows written earlier
            // in the same transaction are visible.
            sbSql.Append(@"SELECT BILL_INFO_ID, AMOUNT,IS_ENABLE, UPDATE_CONTROL_ID 
                  FROM T_FI_BILL_INFO
                  WHERE BILL_NO=@TICKET_NO");
            if (dicData.ContainsKey("TICKET_NO") && dicData["TICKET_NO"].ToString() != "")
            {
                sbSql.Append(@" AND BILL_NO=@TICKET_NO ");
                dicBill.Add("TICKET_NO", dicData["TICKET_NO"].ToString());
            }

            
            DataTable dtBill = DBVairable.QueryDataByVairableWithTrans(sbSql.ToString(), dicBill, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            // With no existing row, is_enable stays "0" and the flow takes the delete-and-insert
            // path.
            string is_enable = "0";//1正常，0 代表台账记录状态为停用
            decimal bill_amount = 0;
            if (dtBill != null)
            {
                if (dtBill.Rows.Count >= 1)
                {
                    update_control_id = dtBill.Rows[0]["UPDATE_CONTROL_ID"].ToString().Trim();
                    if (dicData.ContainsKey("UPDATE_CONTROL_I"))
                    {
                        dicData.Remove("UPDATE_CONTROL_ID");
                    }
                    if (reqDic.ContainsKey("UPDATE_CONTROL_ID"))
                    {
                        reqDic.Remove("UPDATE_CONTROL_ID");
                    }
                    // The control ID from the database replaces any caller-supplied value, so the
                    // reversal update is guarded by what was just read.
                    reqDic["UPDATE_CONTROL_ID"] = update_control_id;
                    bill_amount = NumberHelper.ToDecimal(dtBill.Rows[0]["AMOUNT"]);
                    is_enable = dtBill.Rows[0]["IS_ENABLE"].ToString().Trim();
                }
            }
            #endregion

           
            #region 调用过程
            // Only an enabled row ("1") leads to reversal or rejection; a disabled row, any other
            // status or no row is rebuilt from bill detail.
            switch (is_enable)
            {
                case "1":/*如果数据库中存在记录，且记录是启用的*/
                    #region 如果金额加元金额等于0，即冲销
                    // A reversal must cancel the stored amount exactly. Stored 50000 with incoming
                    // -50000 gives 0 and disables the row; incoming 50000 gives 100000 and throws
                    // the duplicate error.
                    if ((bill_amount + tran_amount) == 0)
                    {
                        #region 执行Update
                        sbSql = new StringBuilder();
                        // Only TICKET_NO and UPDATE_CONTROL_ID are passed, matching the two
                        // parameters the update names.
                        var upDicInfo = reqDic.DicFilterToNew("TICKET_NO,UPDATE_CONTROL_ID");
                        sbSql.Append(@"UPDATE T_FI_BILL_INFO SET IS_ENABLE='0',AMOUNT=0 WHERE 1=1 
                                 AND BILL_NO=@TICKET_NO AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ");
                        iresult = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), upDicInfo, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                        // Zero rows means the row's control ID changed or the row vanished after
                        // the read above. The exception lets the caller roll back instead of
                        // silently skipping the reversal.
                        if (iresult != 1)
                        {
                            throw new DataAccessException("票据冲销失败");
                        }
                        #endregion
                    }
                    #endregion
                    else
                    {
                        #region 如果金额加原金额不等于0，抛错
                        throw new DataAccessException("汇票号码在台账中已存在");
                        #endregion 
                    }
                    break;
              
                default:
                    #region 从台账中删除此记录并备份
                    if (update_control_id != string.Empty)
                    {

                        #region 执行Update
                        sbSql = new StringBuilder();
                        var updictemp = dicData.DicFilterToNew("TICKET_NO");
                        sbSql.Append(@"DELETE T_FI_BILL_INFO WHERE IS_ENABLE='0' 
                                 AND BILL_NO=@TICKET_NO  ");
                        iresult = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), updictemp, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                        #endregion
                    }

                    #region 执行Update

                    // Removes disabled ledger rows for this bill number, so the insert's NOT
                    // EXISTS check is not blocked by an earlier reversed entry.
                    sbSql = new StringBuilder();
                    var newDic = dicData.DicFilterToNew("TICKET_NO");
                    sbSql.Append(@"DELETE T_FI_BILL_INFO WHERE IS_ENABLE='0' 
                                 AND BILL_NO=@TICKET_NO  ");
                    iresult = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), newDic, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                    #endregion

                   

                    #endregion
                    #region 插入数据库
                    SqlQueryParser queryInsert = new SqlQueryParser();
                    // Copies the bill from T_FI_BILL_DETAIL into the ledger, reusing
                    // BILL_DETAIL_ID as BILL_INFO_ID. A BILL_NO longer than 20 characters keeps
                    // the 15 characters starting at position 16, so a 30-character number stores
                    // characters 16–30.
                    queryInsert.Sql(@"INSERT INTO T_FI_BILL_INFO
          (BILL_INFO_ID,
           BILL_NO,
           IS_ELECTRO,
           IS_OPENER,
           SIGN_DATE,
           BILL_OPEN_DATE,
           BILL_DUE_DATE,
           AMOUNT,
           DLR_ID,
           BILL_ENDORSER_NAME,
           BILL_OPEN_NAME,
           OPENER_LEVEL,
           OPENER_CORP,
           BILL_OPEN_ACCOUNT,
           BILL_OPEN_BANK,
           OPEN_ENSURE_DATE,
           OPEN_ENSURE_ADDRESS,
           OPEN_ENSURE_NAME,
           ACCEPT_NAME,
           ACCEPT_LEVEL,
           ACCEPT_BANK_NO,
           ACCEPT_ENSURE_ADDRESS,
           ACCEPT_ENSURE_DATE,
           ACCEPT_ACCOUNT,
           ACCEPT_DATE,
           ACCEPT_CORP,
           ACCEPT_DUE_DATE,
           ACCEPT_BANK,
           ACCEPT_ENSURE_NAME,
           BILL_HOLD_NAME,
           BILL_TYPE,
           OPENER_DUE_DATE,
           RECEIVE_ACCOUNT,
           BILL_FLAG,
           SIGN_ACCOUNT,
           BILL_HOLD_BANK,
           RECEIVE_BANK,
           BILL_STATE,
           RECITE_FLAG,
           CONTRACT_FLAG,
           RECEIVE_NAME,
           REFERENCE_NO,
           HOLD_ACCOUNT,
           BILL_HOLD_ACCOUNT,
           CONTRACT_CODE,
           INVOICE_NO,
           DISCARD_REMARK,
           CREATOR,
           MODIFIER,
           PV_COMP_CODE,
           PRE_SAP_DLR_ID,
           DLR_ACCOUNT_CODE,
           ACCOUNT_TYPE,
           MODEL_NAME)
          SELECT BILL_DETAIL_ID,
                 CASE
                   WHEN LENGTH(BILL_NO) > 20 THEN
                    SUBSTR(BILL_NO, 16, 15)
                   ELSE
                    BILL_NO
                 END,
                 '1',
                 CASE
                   WHEN (SELECT NVL(S.INV_NAME, S.DLR_SHORT_NAME)
                           FROM T_VE_DB_DLR_SALEINFO S ");
                    // IS_OPENER becomes '1' when the dealer's invoice name, or its short name if
                    // that is null, equals the bill's opener name; otherwise it is '0'.
                    queryInsert.Sql("DLR_ID", @"  WHERE S.DLR_ID = @DLR_ID ) = BILL_OPEN_NAME THEN ", DbDataType.Char); 
                    queryInsert.Sql(@"  '1'
                   ELSE
                    '0'
                 END,
                 SIGN_DATE,
                 BILL_OPEN_DATE,
                 BILL_DUE_DATE,
                 AMOUNT,");
                    // DLR_ID comes from the request, not from the detail row.
                    queryInsert.Sql("DLR_ID", "@DLR_ID,", DbDataType.Char);
                    queryInsert.Sql(@" CASE
                   WHEN (SELECT NVL(S.INV_NAME, S.DLR_SHORT_NAME)
                           FROM T_VE_DB_DLR_SALEINFO S ");
                    // BILL_ENDORSER_NAME is NULL when the dealer itself opened the bill, and the
                    // dealer's invoice or short name otherwise.
                    queryInsert.Sql("DLR_ID", @"        WHERE S.DLR_ID = @DLR_ID) = BILL_OPEN_NAME THEN ", DbDataType.Char);
                    queryInsert.Sql(@"  NULL
                   ELSE
                    (SELECT NVL(S.INV_NAME, S.DLR_SHORT_NAME)
                       FROM T_VE_DB_DLR_SALEINFO S ");
                    queryInsert.Sql("DLR_ID", @"          WHERE S.DLR_ID = @DLR_ID) ", DbDataType.Char); 
                    queryInsert.Sql(@" END,
                 BILL_OPEN_NAME,
                 OPENER_LEVEL,
                 OPENER_CORP,
                 BILL_OPEN_ACCOUNT,
                 BILL_OPEN_BANK,
                 OPEN_ENSURE_DATE,
                 OPEN_ENSURE_ADDRESS,
                 OPEN_ENSURE_NAME,
                 ACCEPT_NAME,
                 ACCEPT_LEVEL,
                 ACCEPT_BANK_NO,
                 ACCEPT_ENSURE_ADDRESS,
                 ACCEPT_ENSURE_DATE,
                 ACCEPT_ACCOUNT,
                 ACCEPT_DATE,
                 ACCEPT_CORP,
                 ACCEPT_DUE_DATE,
                 ACCEPT_BANK,
                 ACCEPT_ENSURE_NAME,
                 BILL_HOLD_NAME,
                 BILL_TYPE,
                 OPENER_DUE_DATE,
                 RECEIVE_ACCOUNT,
                 BILL_FLAG,
                 SIGN_ACCOUNT,
                 BILL_HOLD_BANK,
                 RECEIVE_BANK,
                 BILL_STATE,
                 RECITE_FLAG,
                 CONTRACT_FLAG,
                 RECEIVE_NAME,
                 REFERENCE_NO,
                 HOLD_ACCOUNT,
                 BILL_HOLD_ACCOUNT,
                 CONTRACT_CODE,
                 INVOICE_NO,
                 DISCARD_REMARK,
                 CREATOR,
                 MODIFIER,
                 (SELECT AC.TOPORGNO
                    FROM T_VE_BU_HOST_ACCOUNTNO AC
                   WHERE AC.IS_ENABLE = '1'
                     AND AC.HOST_ACCOUNT = A.BILL_HOLD_ACCOUNT),
                 NULL,");
                    // The tail of the select maps, in order, to PV_COMP_CODE (host account
                    // lookup), PRE_SAP_DLR_ID (NULL), DLR_ACCOUNT_CODE, ACCOUNT_TYPE (from
                    // PURCASH_TYPE_ID) and MODEL_NAME 'VE'.
                    queryInsert.Sql("DLR_ACCOUNT_CODE", "@DLR_ACCOUNT_CODE,", DbDataType.Char);
                    queryInsert.Sql("PURCASH_TYPE_ID", "@PURCASH_TYPE_ID,", DbDataType.Char);
                    queryInsert.Sql("'VE' ");
                    queryInsert.Sql(@" FROM T_FI_BILL_DETAIL A
           WHERE 1=1 ");
                    // Matches detail rows whose BILL_NO ends with the trimmed ticket number, which
                    // covers the long numbers shortened above.
                    queryInsert.Sql("TICKET_NO", " AND BILL_NO LIKE '%' || TRIM(@TICKET_NO) ", DbDataType.Char);
                    // Skips the insert when any ledger row already ends with this number. Together
                    // with the deletes above, this means only a missing or just-cleared entry is
                    // recreated.
                    queryInsert.Sql("TICKET_NO", @"  AND NOT EXISTS
           (SELECT 1
                    FROM T_FI_BILL_INFO B
                   WHERE B.BILL_NO LIKE '%' || TRIM(@TICKET_NO) )", DbDataType.Char);

                    // Exactly one row must be inserted. Zero means no detail row matched or the
                    // ledger already had one; more means several detail rows end with the same
                    // number.
                    iresult = queryInsert.Update(dicData, tran);
                    if (iresult != 1)
                    {
                        throw new DataAccessException("票据插入到台账失败");
                    }
                    #endregion

                    break;
            }
            #endregion

            // Success is reported through the result dictionary; every failure path above throws
            // instead of returning a flag.
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = dicData["TICKET_NO"].ToString().Trim() + "票据台账处理成功！";
            #region 返回值
            return resultDic;
            #endregion
         

        }
        #endregion

        #region 生成票据台账清单
        /// <summary>
        /// 生成票据台账清单 
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateToBillInfo_handle(DbTransaction tran, IDictionary<string, string> dicData)
        {
                #region 变量初始化
                IDictionary<string, object> resultDic = new Dictionary<string, object>();
                StringBuilder sbSql = new StringBuilder();
                string update_control_id = string.Empty;
                //汇票金额
                decimal tran_amount = 0;
                int iresult = 0;
                #endregion

                #region 赋值与判空
                // Follows the same validation, lookup, reversal and cleanup as UpdateToBillInfo.
                // Only the insert source differs: the draft row identified by DLR_ACCOUNT_R_ID.
                IDictionary<string, string> reqDic = new Dictionary<string, string>(dicData.Count);
                foreach (var pair in dicData)
                {
                    reqDic[pair.Key] = pair.Value == null ? string.Empty : pair.Value.ToString();
                }

                if (!reqDic.ContainsKey("DLR_ACCOUNT_R_ID") || string.IsNullOrEmpty(reqDic["DLR_ACCOUNT_R_ID"]))
                {
                    throw new DataAccessException("汇票ID为空");
                }
                if (!reqDic.ContainsKey("TICKET_NO") || string.IsNullOrEmpty(reqDic["TICKET_NO"]))
                {
                    throw new DataAccessException("汇票号码为空");
                }
                if (!reqDic.ContainsKey("TRAN_AMOUNT") || string.IsNullOrEmpty(reqDic["TRAN_AMOUNT"]))
                {
                    throw new DataAccessException("汇票金额为空");
                }
                tran_amount = NumberHelper.ToDecimal(reqDic["TRAN_AMOUNT"]);
                if (tran_amount == 0)
                {
                    throw new DataAccessException("汇票金额异常");
                }
                #endregion

                #region 查询是否操作过此出入账
                IDictionary<string, string> dicBill = new Dictionary<string, string>();

                sbSql.Append(@"SELECT BILL_INFO_ID, AMOUNT,IS_ENABLE, UPDATE_CONTROL_ID 
                  FROM T_FI_BILL_INFO
                  WHERE BILL_NO=@TICKET_NO");
                if (dicData.ContainsKey("TICKET_NO") && dicData["TICKET_NO"].ToString() != "")
                {
                    sbSql.Append(@" AND BILL_NO=@TICKET_NO ");
                    dicBill.Add("TICKET_NO", dicData["TICKET_NO"].ToString());
                }


                DataTable dtBill = DBVairable.QueryDataByVairableWithTrans(sbSql.ToString(), dicBill, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                string is_enable = "0";//1正常，0 代表台账记录状态为停用
                decimal bill_amount = 0;
                if (dtBill != null)
                {
                    if (dtBill.Rows.Count >= 1)
                    {
                        update_control_id = dtBill.Rows[0]["UPDATE_CONTROL_ID"].ToString().Trim();
                        if (dicData.ContainsKey("UPDATE_CONTROL_I"))
                        {
                            dicData.Remove("UPDATE_CONTROL_ID");
                        }
                        if (reqDic.ContainsKey("UPDATE_CONTROL_ID"))
                        {
                            reqDic.Remove("UPDATE_CONTROL_ID");
                        }
                        reqDic["UPDATE_CONTROL_ID"] = update_control_id;
                        bill_amount = NumberHelper.ToDecimal(dtBill.Rows[0]["AMOUNT"]);
                        is_enable = dtBill.Rows[0]["IS_ENABLE"].ToString().Trim();
                    }
                }
                #endregion


                #region 调用过程
                switch (is_enable)
                {
                    case "1":/*如果数据库中存在记录，且记录是启用的*/
                        #region 如果金额加元金额等于0，即冲销
                        // Same exact-cancel rule as UpdateToBillInfo: the stored amount plus the
                        // incoming one must be zero for a reversal.
                        if ((bill_amount + tran_amount) == 0)
                        {
                            #region 执行Update
                            sbSql = new StringBuilder();
                            var upDicInfo = reqDic.DicFilterToNew("TICKET_NO,UPDATE_CONTROL_ID");
                            sbSql.Append(@"UPDATE T_FI_BILL_INFO SET IS_ENABLE='0',AMOUNT=0 WHERE 1=1 
                                 AND BILL_NO=@TICKET_NO AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ");
                            iresult = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), upDicInfo, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                            if (iresult != 1)
                            {
                                throw new DataAccessException("票据冲销失败");
                            }
                            #endregion
                        }
                        #endregion
                        else
                        {
                            #region 如果金额加原金额不等于0，抛错
                            throw new DataAccessException("汇票号码在台账中已存在");
                            #endregion
                        }
                        break;

                    default:
                        #region 从台账中删除此记录并备份
                        if (update_control_id != string.Empty)
                        {

                            #region 执行Update
                            sbSql = new StringBuilder();
                            var updictemp = dicData.DicFilterToNew("TICKET_NO");
                            sbSql.Append(@"DELETE T_FI_BILL_INFO WHERE IS_ENABLE='0' 
                                 AND BILL_NO=@TICKET_NO  ");
                            iresult = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), updictemp, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                            #endregion
                        }

                        #region 执行Update

                        // Clears disabled rows for the bill number so the NOT EXISTS check of the
                        // draft insert below can pass.
                        sbSql = new StringBuilder();
                        var newDic = dicData.DicFilterToNew("TICKET_NO");
                        sbSql.Append(@"DELETE T_FI_BILL_INFO WHERE IS_ENABLE='0' 
                                 AND BILL_NO=@TICKET_NO  ");
                        iresult = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), newDic, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                        #endregion



                        #endregion
                        #region 插入数据库
                        #region 插入数据--临时插入，存储过程之前没有插入
                        sbSql = new StringBuilder();
                        // USER_ID must be present in dicData; it fills both CREATOR and MODIFIER.
                        var newDic2 = dicData.DicFilterToNew("DLR_ACCOUNT_R_ID,USER_ID");
                        // Builds the ledger row from the draft record. Draft ID becomes
                        // BILL_INFO_ID, TICKET_TYPE becomes IS_ELECTRO, and TRAN_AMOUNT becomes
                        // AMOUNT. CAR_BRAND_CODE fills DLR_ACCOUNT_CODE and PURCASH_TYPE_ID fills
                        // ACCOUNT_TYPE. IS_OPENER is '1' when IS_OUT_TICKET_MAN is null, and the
                        // endorser is null when that flag is '1'.
                        sbSql.Append(@"INSERT INTO T_FI_BILL_INFO (BILL_INFO_ID, RECEIVE_BANK,BILL_NO, IS_ELECTRO, IS_OPENER, 
                                       SIGN_DATE, BILL_OPEN_DATE, BILL_DUE_DATE, 
                                       AMOUNT, DLR_ID, BILL_ENDORSER_NAME, BILL_OPEN_NAME, 
                                       BILL_OPEN_BANK, BILL_TYPE,  RECEIVE_ACCOUNT,BILL_STATE,  HOLD_ACCOUNT, BILL_HOLD_ACCOUNT,BILL_HOLD_BANK,  CREATOR,  MODIFIER,PV_COMP_CODE,DLR_ACCOUNT_CODE,ACCOUNT_TYPE,MODEL_NAME)   
                                    SELECT DLR_ACCOUNT_R_DRAFT_ID,PV_BANK,TICKET_NO,TICKET_TYPE,decode(IS_OUT_TICKET_MAN,null,'1',0),
                                      RECEIVE_TICKET_DATE,OUT_TICKET_DATE,END_TICKET_DATE, 
                                      TRAN_AMOUNT,DLR_ID,decode(IS_OUT_TICKET_MAN,'1',null,(SELECT NVL(S.INV_NAME,S.DLR_SHORT_NAME) FROM T_VE_DB_DLR_SALEINFO S WHERE S.DLR_ID=D.DLR_ID)),DLR_NAME,
                                      OUT_TICKET_BANK,'A01',PV_ACCOUNT,'030006',PV_ACCOUNT,PV_ACCOUNT,PV_BANK,@USER_ID,@USER_ID,COMP_CODE,CAR_BRAND_CODE
                                      ,PURCASH_TYPE_ID,MODEL_NAME
                                      FROM T_VE_BU_DLR_ACCOUNT_R_DRAFT D
                                     WHERE DLR_ACCOUNT_R_DRAFT_ID=@DLR_ACCOUNT_R_ID
                                      AND NOT EXISTS(SELECT 1 FROM T_FI_BILL_INFO B WHERE B.BILL_NO=D.TICKET_NO)");
                        iresult = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), newDic2, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                        // Exactly one row must come from the draft. Zero means the draft ID was
                        // not found or a ledger row with that exact bill number already exists.
                        if (iresult != 1)
                        {
                            throw new DataAccessException("票据插入到台账失败");
                        }
                        #endregion
                        #endregion

                        break;
                }
                #endregion

                resultDic[MessageType.消息返回标记] = "1";
                resultDic[MessageType.用户提醒信息] = dicData["TICKET_NO"].ToString().Trim() + "票据台账处理成功！";
                #region 返回值
                return resultDic;
                #endregion
            

        }

        #endregion

        #region 库存核算插入票据台账
        /// <summary>
        /// 库存核算插入票据台账 传入业务表名，业务表BID参数，业务表用户ID参数，业务表专营店ID参数
        /// 所有参数字段为硬性参数
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="bid"></param>
        /// <param name="tablename"></param>
        /// <param name="userid"></param>
        /// <param name="orgid"></param>
        /// <returns></returns>
        public bool AddBillAccountINFI(DbTransaction tran, string bid, string tablename, string userid, string orgid)
        {
            // CHANGEID is the only parameter; the same dictionary later drives the insert from the
            // business table.
            IDictionary<string, string> dicReq = new Dictionary<string, string>();
            dicReq["CHANGEID"] = bid;
            string sql = string.Empty;
            // The table named by tablename must have TICKET_NO, CASH, ORGID, END_DATE and CHANGEID
            // columns. Rows without a ticket number or end date are not considered.
            sql = "SELECT TICKET_NO,CASH,ORGID FROM " + tablename + " WHERE TICKET_NO IS NOT NULL AND END_DATE IS NOT NULL AND CHANGEID=@CHANGEID";
         
            DataTable dt = DBVairable.QueryDataByVairable(sql, dicReq, StringHelper.GetGUID());
            // No qualifying business row means there is nothing to post, which counts as success.
            if (dt.Rows.Count <= 0)
            {
                return true;
            }


            string TICKET_NO = dt.Rows[0]["TICKET_NO"].ToString().Trim();
            string CASH = dt.Rows[0]["CASH"].ToString().Trim();

            // An empty orgid argument is filled from the row's ORGID. If it is still empty, the
            // bill cannot be assigned to a dealer and the method throws.
            if (orgid == string.Empty)
            {
                if (dt.Columns.Contains("ORGID"))
                {
                    orgid = dt.Rows[0]["ORGID"].ToString().Trim();
                }
            }
            if (orgid == string.Empty)
            {
                throw new Exception(TICKET_NO + "加入台账时无ORGID");
            }

            // An unparsable CASH aborts the posting with the bill number and bid in the message;
            // cash is never used after such a failure.
            double cash = 0;
            try
            {
                cash = double.Parse(CASH);
            }
            catch (Exception e)
            {
                cash = 0;
                throw new Exception(TICKET_NO + ",ID为" + bid + "加入台账时，金额异常！" + e.Message);
            }

            #region 赋值与查询
            // The ledger is searched by exact bill number. AMOUNT and DLR_ID are aliased to CASH
            // and ORGID to match the business-table names.
            IDictionary<string, string> dicBill = new Dictionary<string, string>();
            dicBill["TICKET_NO"] = TICKET_NO;
            sql = @"SELECT BILL_INFO_ID, AMOUNT CASH,IS_ENABLE, UPDATE_CONTROL_ID ,DLR_ID AS ORGID,BILL_NO AS TICKET_NO
                  FROM T_FI_BILL_INFO
                  WHERE BILL_NO=@TICKET_NO";

            DataTable dtBill = DBVairable.QueryDataByVairable(sql, dicBill, StringHelper.GetGUID());

            double amount = 0;

            // An unparsable stored amount is treated as 0, which sends a positive posting down the
            // re-insert path.
            if (dtBill.Rows.Count >= 1)
            {
                string cash1 = dtBill.Rows[0]["CASH"].ToString().Trim();
                try
                {
                    amount = double.Parse(cash1);
                }
                catch (Exception e)
                {
                    amount = 0;
                    string msg_error = e.Message;
                }
            }
            #endregion

            #region 没有查询到并且大于0，即新增


            #region 插入值
            #region 赋值与查询
            // A positive amount is inserted when there is no ledger row, or when the existing
            // row's amount is zero or negative (already reversed). For example, cash 100000 over a
            // stored -100000 deletes and re-adds the bill.
            if ((dtBill.Rows.Count <= 0 && cash > 0)
                    || (cash > 0 && amount <= 0))
            {
               
                #endregion

                #region 执行Delete
                // Deletes every ledger row with this bill number, enabled or not, so the insert
                // below starts clean.
                sql = "DELETE  T_FI_BILL_INFO  WHERE BILL_NO=@TICKET_NO";

                DBVairable.UpdateDataByVairableWithTrans(sql, dicBill, StringHelper.GetGUID(), tran);
                #endregion

                #region 执行Insert
                // Fills the ledger from the business row with a new SYS_GUID ID. Creator and
                // modifier default to '1' when CUSERID is null. The account code comes from the
                // first matching enabled VE account, defaulting to '03'.
                sql = @"INSERT INTO T_FI_BILL_INFO (BILL_INFO_ID, RECEIVE_BANK,BILL_NO, IS_ELECTRO, IS_OPENER, 
                   SIGN_DATE, BILL_OPEN_DATE, BILL_DUE_DATE, 
                   AMOUNT, DLR_ID, BILL_ENDORSER_NAME, BILL_OPEN_NAME, 
                   BILL_OPEN_BANK, BILL_TYPE,  RECEIVE_ACCOUNT,BILL_STATE,  HOLD_ACCOUNT, BILL_HOLD_ACCOUNT,BILL_HOLD_BANK,  CREATOR,  MODIFIER,PV_COMP_CODE,DLR_ACCOUNT_CODE,ACCOUNT_TYPE,MODEL_NAME)  " +
                @"SELECT SYS_GUID(),Q.OUT_BANK_NAME,Q.TICKET_NO,Q.BILLCLASS,Q.ISTRANS,
                        Q.TICKET_RECEIVE_DATE,Q.OUT_DATE,Q.END_DATE,
                        Q.CASH,Q.ORGID, decode(Q.ISTRANS,'1',null,(SELECT INV_NAME FROM V_CYVATRA_ORGANIZATION_ALL WHERE DLR_ID=TO_CHAR(Q.ORGID))),Q.BILLOPENNAME,
                   Q.OUT_BANK_NAME,'A01',Q.PV_ACCOUNT,'030006',Q.PV_ACCOUNT,Q.PV_ACCOUNT,Q.PV_BANK_NAME,NVL(Q.CUSERID,'1'),
NVL(Q.CUSERID,'1'),'A000',NVL((SELECT CT.DLR_ACCOUNT_CODE FROM T_VE_DB_DLR_ACCOUNT CT WHERE CT.IS_ENABLE='1'
      AND CT.DLR_ACCOUNT_NAME  LIKE '%英菲尼迪%' AND CT.MODEL_NAME='VE' AND ROWNUM<=1),'03'),'1','VE'  FROM " + tablename + " Q WHERE CHANGEID=@CHANGEID";
                // At least one inserted row counts as success; zero rows throws so the caller can
                // roll back the delete above.
                if (DBVairable.UpdateDataByVairableWithTrans(sql, dicReq, StringHelper.GetGUID(), tran) >= 1)
                {
                    return true;
                }
                else
                {
                    throw new Exception(TICKET_NO + ",ID为" + bid + "加入台账失败，原因为保存数据库没有失败！");
                }
                #endregion 
               
            }
            #endregion
            #endregion

            #region 红冲
            #region 赋值/判断是否是冲销的数据
            // A zero or negative amount with no ledger row has nothing to cancel.
            if (dtBill.Rows.Count <= 0 && cash <= 0)
            {
                throw new Exception(TICKET_NO + ",ID为" + bid + "加入台账失败，原因为冲销时无对应的原记录！");
            }
            #endregion

            string strORG = string.Empty;
            if (dtBill.Rows.Count>0)
            {
                #region 赋值
                strORG = dtBill.Rows[0]["ORGID"].ToString().Trim();
                // A reversal must match the stored amount in absolute value. Stored 80000 with
                // cash -50000 is rejected.
                if (cash <= 0 && amount > 0 && Math.Abs(cash) != Math.Abs(amount))
                {
                    throw new Exception(TICKET_NO + ",ID为" + bid + "加入台账失败，原因为冲销不一致！");
                }

                // A matching reversal also requires the same organisation as the stored DLR_ID.
                // Stored 80000 with cash -80000 for the same org updates the row.
                if (cash <= 0 && amount > 0 && Math.Abs(cash) == Math.Abs(amount) && orgid == strORG)
                {
                    #region 执行Update
                    IDictionary<string, string> dicUpdate = new Dictionary<string, string>();
                    dicUpdate["CASH"] = cash.ToString();
                    dicUpdate["ORGID"] = orgid;
                    dicUpdate["USER_ID"] = userid;
                    dicUpdate["TICKET_NO"] = TICKET_NO;
                    // The row is disabled and AMOUNT is set to the negative posting, so a later
                    // positive posting qualifies for re-insert via the amount <= 0 test.
                    sql = @"UPDATE  T_FI_BILL_INFO SET AMOUNT=@CASH,BILL_STATE='030006',IS_ENABLE='0',DLR_ID=@ORGID,MODIFIER=@USER_ID" +
                   "  WHERE BILL_NO=@TICKET_NO";

                    if (DBVairable.UpdateDataByVairableWithTrans(sql, dicUpdate, StringHelper.GetGUID(), tran) >= 1)
                    {
                        return true;
                    }
                    else
                    {
                        throw new Exception(TICKET_NO + ",ID为" + bid + "加入台账失败，原因为更新冲销时数据库失败！");
                    }
                    #endregion
                }
                #endregion

               
            }
            #endregion

            // Reached by every remaining combination, for example a positive posting over a
            // positive stored amount, or a matching reversal for a different organisation.
            throw new Exception(TICKET_NO + ",ID为" + bid + "加入台账失败，原因为不能重复插入！");
            
             

        }
        #endregion

        #region 获取品牌
         
            /// <summary>
            /// 获取品牌
            /// </summary>
            /// <returns></returns>
            public DataTable GetCarBrand()
            {
                // Both overloads pass straight through to Brand.GetBrandInfo; the list overload
                // forwards the requested brand codes.
                return Brand.GetBrandInfo();
            }

          
            public DataTable GetCarBrand(IList<string> lstBrandCode)
            {
                return Brand.GetBrandInfo(lstBrandCode);

            }


        #endregion


            public DataTable GetData(IDictionary<string, string> dicData)
            {
                // Runs the SQL text from dicData["SQL"] without passing any parameter values;
                // dicData must also carry UNIQUE_FLAG.
                if (!dicData.ContainsKey("SQL") || string.IsNullOrEmpty(dicData["SQL"]))
                {
                    throw new Exception("没有传入SQL语句。");
                }
                string strsql= dicData["SQL"];
                IDictionary<string, string> dicPara = new Dictionary<string, string> { };
              
                DataTable dt = DBVairable.QueryDataByVairable(strsql, dicPara, dicData[StaticConstant.UNIQUE_FLAG].ToString());
                return dt;

            }

            public DataTable GetData_Parameter(IDictionary<string, string> dicData,string sql,string unique_flag)
            {
                // A null sql throws NullReferenceException here; whitespace-only text throws the
                // message below.
                if (sql.Trim()== string.Empty)
                {
                    throw new Exception("没有传入SQL语句。");
                }
                // dicData serves as the parameter source, so each @NAME in sql is expected to have
                // a matching key.
                DataTable dt = DBVairable.QueryDataByVairable(sql, dicData, unique_flag);
                return dt;

            }
            
            public DataTable GetData(DbTransaction tran, IDictionary<string, string> dicData)
            {
               

               
                
                

                if (!dicData.ContainsKey("SQL") || string.IsNullOrEmpty(dicData["SQL"]))
                {
                    throw new Exception("没有传入SQL语句。");
                }
                string strsql= dicData["SQL"];

                // Unlike the other GetData overload, this one runs through SqlQueryParser inside
                // tran and uses dicData as its parameter values.
                SqlQueryParser reader = new SqlQueryParser();

                reader.Sql(strsql);

                DataTable dt = reader.Query(dicData, tran);
                return dt;

            }

            public void ExecUpdate(DbTransaction tran, IDictionary<string, string> dicData)
            {
                if (!dicData.ContainsKey("SQL") || string.IsNullOrEmpty(dicData["SQL"]))
                {
                    throw new Exception("没有传入SQL语句。");
                }
                string strsql= dicData["SQL"];
              
                // KEYS is required: a missing key throws KeyNotFoundException. Its comma-separated
                // names are passed to SqlQueryParser.Update along with the statement.
                string[] keys = dicData["KEYS"].Split(',');
                int result = SqlQueryParser.Update(strsql, dicData, tran, keys);
                // Zero affected rows is treated as a concurrency conflict and raised as
                // ConcurrencyException.
                if (result == 0)
                {
                    throw new ConcurrencyException();
                }
            }
        #region 车险专营店账户代码获取
            /// <summary>
        /// 获取专营店账户代码
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetDlrPurcashCode(IDictionary<string, string> dicData)
        {


            string result = string.Empty;
            SqlQueryParser query = new SqlQueryParser();

            // Lists enabled VE-model dealer accounts as CODE/NAME pairs. The DLR_ACCOUNT_CODE
            // condition narrows the list to one account.
            query.Sql(@"SELECT A.DLR_ACCOUNT_CODE CODE,A.DLR_ACCOUNT_NAME NAME FROM T_VE_DB_DLR_ACCOUNT A WHERE A.IS_ENABLE='1' AND A.Model_Name='VE'");
            query.Condition("DLR_ACCOUNT_CODE", " AND DLR_ACCOUNT_CODE=@DLR_ACCOUNT_CODE ", DbDataType.Char);

            DataTable dt = query.Query(dicData);

            return dt;
        }

        /// <summary>
        /// 获取采购资金类型的分组
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string GetFundGroupByPurcash(IDictionary<string, string> dicData)
        {
            // Returns FUND_GROUP for one purchase type, using the group codes listed in
            // QueryDlrAccountSimple's select.
            if (!dicData.ContainsKey("PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicData["PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("采购资金类型为空");
            }
            string result = string.Empty;
            
            SqlQueryParser query = new SqlQueryParser();

            query.Sql(@"SELECT FUND_GROUP,ACCOUNT_MARK FROM T_VE_DB_PURCASH_TYPE WHERE 1=1 ");

            query.Condition("PURCASH_TYPE_ID", " AND PURCASH_TYPE_ID=@PURCASH_TYPE_ID ", DbDataType.Char);
            DataTable dt = query.Query(dicData);

            // Anything other than exactly one matching row returns an empty string; the type's
            // IS_ENABLE flag is not checked.
            if (dt != null && dt.Rows.Count == 1)
            {
                result = dt.Rows[0]["FUND_GROUP"].ToString().Trim();
            }
            return result;
        }

        /// <summary>
        /// 获取品牌的乘用车账户编码
        /// </summary>
        /// <param name="car_brand_code"></param>
        /// <param name="mode_name"></param>
        /// <returns></returns>
        public string GetDlrAccountCode(string car_brand_code, string mode_name)
        {
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            dicData["CAR_BRAND_CODE"] = car_brand_code;
            dicData["MODEL_NAME"] = mode_name;
            string result = string.Empty;

            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@"SELECT B.USED_CAR_BRAND_CODE
               FROM T_VE_DB_PURCASH_BRAND B 
               WHERE B.IS_ENABLE='1'
               AND B.MODEL_NAME=@MODEL_NAME
               AND B.CAR_BRAND_CODE=@CAR_BRAND_CODE");

            // Uses the first enabled brand mapping for the model; an empty or missing
            // USED_CAR_BRAND_CODE throws below rather than returning blank.
            DataTable dt = GetData_Parameter(dicData, sbSql.ToString(), StringHelper.GetGUID());
            if (dt != null && dt.Rows.Count >= 1)
            {
                result = dt.Rows[0]["USED_CAR_BRAND_CODE"].ToString();
            }
            if (result == string.Empty)
            {
                throw new Exception("获取品牌的账户错误");
            }
            return result;
        }

        /// <summary>
        /// 获取品牌账户
        /// </summary>
        /// <param name="dlr_id"></param>
        /// <param name="mode_name"></param>
        /// <returns></returns>
        public DataTable GetDlrAccountDt(string dlr_id, string mode_name)
        {
            IDictionary<string, string> dicData = new Dictionary<string, string>();

            dicData["MODEL_NAME"] = mode_name;
            string result = string.Empty;

            StringBuilder sbSql = new StringBuilder();
            // Joins brand mappings to enabled dealer accounts through USED_CAR_BRAND_CODE to list
            // the accounts in use for a model.
            sbSql.Append(@"SELECT D.DLR_ACCOUNT_CODE CODE,D.DLR_ACCOUNT_NAME NAME
               FROM T_VE_DB_PURCASH_BRAND B ,T_VE_DB_DLR_ACCOUNT D
               WHERE B.IS_ENABLE='1' AND D.IS_ENABLE='1' AND B.USED_CAR_BRAND_CODE=D.DLR_ACCOUNT_CODE
               AND B.MODEL_NAME=@MODEL_NAME");
            // An empty dlr_id returns accounts across all dealers; a null one throws at Trim.
            if (dlr_id.Trim() != string.Empty)
            {
                sbSql.Append(" AND B.DLR_ID=@DLR_ID");
                dicData["DLR_ID"] = dlr_id;
            }
            // Grouping removes duplicates when several brands or dealers map to the same account.
            sbSql.Append(" GROUP BY D.DLR_ACCOUNT_CODE,D.DLR_ACCOUNT_NAME");

            DataTable dt = GetData_Parameter(dicData, sbSql.ToString(), StringHelper.GetGUID());
            return dt;
        }

        /// <summary>
        /// 获取专营店车品牌代码
        /// </summary>
        /// <param name="dlr_id"></param>
        /// <returns></returns>
        public string GetDlrBrandCode(string dlr_id, string mode_name)
        {
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            string result = string.Empty;

            StringBuilder sbSql = new StringBuilder();
            DataTable dt = null;
            // Only "VE" and "PA" produce a query; any other mode returns an empty string.
            if (mode_name == "VE")
            {
                sbSql.Append(@"SELECT D.DLR_ID,R.CAR_BRAND_CODE
                 FROM T_MDM_ORG_DLR D,T_MDM_ORG_INFO O,T_MDM_ORG_BRAND_R R
                 WHERE D.DLR_ID=O.LINK_ID AND O.ORG_ID=R.ORG_ID
                 AND O.IS_ENABLE='1' AND R.IS_ENABLE='1' ");
                //查询单个专营店专车品牌还是所有
                if (dlr_id.Trim() != string.Empty)
                {
                    sbSql.Append(" AND D.DLR_ID=@DLR_ID");
                    dicData["DLR_ID"] = dlr_id.Trim();
                }

                dt = GetData_Parameter(dicData, sbSql.ToString(), StringHelper.GetGUID());
                if (dt != null && dt.Rows.Count >= 1)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Builds a quoted, comma-separated list usable inside an SQL IN clause.
                        // Brand codes X then Y give "'X','Y'"; no rows give "".
                        result += (result == string.Empty ? "" : ",") + "'" + dt.Rows[i]["CAR_BRAND_CODE"].ToString().Trim() + "'";
                    }
                }
            }
            else if (mode_name == "PA")
            {
                sbSql.Append(@"SELECT D.DLR_ID,R.CAR_BRAND_CODE
                 FROM T_MDM_ORG_DLR D,T_MDM_ORG_INFO O,T_MDM_ORG_BRAND_R R
                 WHERE D.DLR_ID=O.LINK_ID AND O.ORG_ID=R.ORG_ID
                 AND O.IS_ENABLE='1' AND R.IS_ENABLE='1' ");
                //查询单个专营店专车品牌还是所有
                if (dlr_id.Trim() != string.Empty)
                {
                    sbSql.Append(" AND D.DLR_ID=@DLR_ID");
                    dicData["DLR_ID"] = dlr_id.Trim();
                }

                dt = GetData_Parameter(dicData, sbSql.ToString(), StringHelper.GetGUID());
                if (dt != null && dt.Rows.Count >= 1)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        result += (result == string.Empty ? "" : ",") + "'" + dt.Rows[i]["CAR_BRAND_CODE"].ToString().Trim() + "'";
                    }
                }
            }
            return result;
        }
        #endregion

            #region 查询专营店账户
            /// <summary>
            /// 查询专营店账户
            /// </summary>
            /// <param name="tran"></param>
            /// <param name="dicData"></param>
            /// <returns></returns>
            public DataTable QueryDlrAccount(DbTransaction tran, IDictionary<string, string> dicData)
            {
                IDictionary<string, object> resultDic = new Dictionary<string, object>();
                DataTable result = null;

                IDictionary<string, string> dicParameter = new Dictionary<string, string> { };

                #region 查询
                SqlQueryParser query = new SqlQueryParser();

                // Starts from dealers left-joined to their fund rows. TOTAL_CREDIT_QUOTA leaves
                // out CREDIT_QUOTA for cash type '1' because AMOUNT already adds it there.
                // CAN_USE_AMOUNT for types outside 3/4/8 is remain + type-1 credit − frozen bail:
                // remain 100, credit 50, bail 20 gives 130. CAN_USE_QUOTA for types 3/4/8 is
                // credit + valid temporary limit − bail − used: 1000 + 200 − 100 − 300 gives 800.
                query.Sql(@"SELECT 
             A.DLR_FUND_ID,	/*专营店资金ID*/
	                       A.DLR_ID,	/*专营店ID*/
                           O.DLR_SHORT_NAME ,
                            A.CAR_BRAND_CODE AS DLR_ACCOUNT_CODE,	/*账户编码*/
                           DECODE(A.CASH_TYPE,'4','公用账户',(SELECT T.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT T WHERE T.DLR_ACCOUNT_CODE=A.CAR_BRAND_CODE AND T.MODEL_NAME='VE' AND T.IS_ENABLE='1')) AS DLR_ACCOUNT_NAME,/*账户名称*/
	                       A.CASH_TYPE,	/*资金类型*/
                             (SELECT T.PURCASH_TYPE_NAME FROM T_VE_DB_PURCASH_TYPE T WHERE T.PURCASH_TYPE_ID=A.CASH_TYPE AND T.IS_ENABLE='1')  AS PURCASH_TYPE_ID_NAME,/*资金名称*/
	                       A.CASH_NAME,	/*资金名称*/
	                       A.INPUT_TOTA,	/*输入金额总价*/
	                       A.OUTPUT_TOTAL,	/*输出金额总价*/
	                       A.REMAIN_AMOUNT,	/*账户余额 剩余钱款*/
	                       A.CREDIT_QUOTA,	/*信用额度*/
	                       A.TEMP_CREDIT_LIMIT,	/*临时信用额度*/
                            DECODE(A.CASH_TYPE,'1',0,NVL(A.CREDIT_QUOTA,0)) 
                            + CASE WHEN A.CREDIT_STATUS='1' AND (A.TEMP_LIMIT_DUEDATE IS NULL OR A.TEMP_LIMIT_DUEDATE>=TRUNC(SYSDATE)) THEN TEMP_CREDIT_LIMIT ELSE 0 END
                            AS TOTAL_CREDIT_QUOTA,/*总信用额度*/
                           NVL(A.REMAIN_AMOUNT,0) + DECODE(A.CASH_TYPE,'1',NVL(A.CREDIT_QUOTA,0),0)  AS AMOUNT, /*现金账户余额*/
	                       NVL(A.FREEZE_BAIL,0) AS BAIL,	/*冻结金额*/
                           CASE WHEN A.CASH_TYPE NOT IN ('3','4','8') THEN NVL(A.FREEZE_BAIL,0) ELSE 0 END AS CASH_BAIL,	/*现金冻结金额*/
                           CASE WHEN A.CASH_TYPE IN ('3','4','8') THEN  NVL(A.FREEZE_BAIL,0) ELSE 0 END AS QUOTA_BAIL,	/*额度冻结金额*/
                           CASE WHEN A.CASH_TYPE NOT IN ('3','4','8') THEN NVL(A.REMAIN_AMOUNT,0) + DECODE(A.CASH_TYPE,'1',NVL(A.CREDIT_QUOTA,0),0)
                            -  DECODE(A.CASH_TYPE,'4', 0,NVL(A.FREEZE_BAIL,0)) ELSE CASE WHEN A.CASH_TYPE='4' THEN NVL(A.REMAIN_AMOUNT,0) ELSE 0 END  END  AS CAN_USE_AMOUNT,/*现金可用总额 */
	                       A.USED_AMOUNT,	/*已用金额*/
	                       TO_CHAR(A.TEMP_LIMIT_DUEDATE,'YYYY-MM-DD') TEMP_LIMIT_DUEDATE,	/*信用额度到期日 临时额度到期日*/
	                       A.CREDIT_STATUS,	/*信用状态*/
                           CASE WHEN A.CASH_TYPE IN ('3','4','8') THEN  NVL(A.CREDIT_QUOTA,0)+ CASE WHEN A.CREDIT_STATUS='1' AND (A.TEMP_LIMIT_DUEDATE IS NULL OR A.TEMP_LIMIT_DUEDATE>=TRUNC(SYSDATE)) THEN TEMP_CREDIT_LIMIT ELSE 0 END
                                   -NVL(A.FREEZE_BAIL,0)- NVL(A.USED_AMOUNT,0)
                           ELSE 0 END AS  CAN_USE_QUOTA,     /*额度可用总额 */
                            DECODE( A.CREDIT_STATUS, '1', '有效', '无效') CREDIT_STATUS_NAME,	/*信用状态名称*/
	                       (SELECT V.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE='DB0001' AND V.LOOKUP_VALUE_CODE=A.MODEL_NAME AND V.IS_ENABLE='1') MODEL_NAME,	/*模块名称*/	                      
	                       A.IS_ENABLE,	/*是否可用*/
	                       DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,	/*是否可用*/
	                       A.UPDATE_CONTROL_ID,	/*并发控制字段*/
             R.AREA_NAME,
             R.BIG_AREA_NAME,
             R.SMALL_AREA_NAME,
             R.PROVINCE_NAME,
             R.CITY_NAME,
             O.DLR_CODE,
             O.DLR_SHORT_NAME,
             0 INPUT_TOTA_MONTH,/*本月输入金额合计  待定*/
             0 OUTPUT_TOTAL_MONTH /*本月输出金额合计  待定*/
             FROM T_MDM_ORG_DLR O LEFT JOIN V_CYVATRA_DLR_ORG_INFO R ON O.DLR_ID=R.DLR_ID AND R.TREE_TYPE = '1'
             LEFT JOIN T_VE_DB_DLR_OTH_FUND A ON O.DLR_ID=A.DLR_ID WHERE 1=1 ");

                if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"].ToString() != "")
                {
                    // The literal "HOST" is matched as a bound parameter; any other value is
                    // treated as a list of dealer IDs.
                    if (dicData["DLR_ID"].ToString().Equals("HOST"))
                    {
                        query.Sql("DLR_ID", " AND A.DLR_ID  =@DLR_ID", DbDataType.Char);
                    }
                    else
                    {
                        // The ID list is expanded by StringHelper.GetQueryConditionUseOr against
                        // A.DLR_ID, with 600 passed as its third argument.
                        string dlr_ids = dicData["DLR_ID"].ToString().Trim();
                        StringBuilder sbCondition = new StringBuilder();
                        sbCondition.AppendFormat(StringHelper.GetQueryConditionUseOr(dlr_ids, "A.DLR_ID", 600));
                        query.Sql(sbCondition.ToString());
                    }
                }

                if (dicData.ContainsKey("DLR_CODE") && dicData["DLR_CODE"].ToString() != "")
                {
                    query.Sql("DLR_CODE", " AND O.DLR_CODE=@DLR_CODE ", DbDataType.Char);
                    dicParameter.Add("DLR_CODE", dicData["DLR_CODE"].ToString());
                }
                if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && dicData["DLR_ACCOUNT_CODE"].ToString() != "")
                {
                    query.Sql("DLR_ACCOUNT_CODE", " AND A.CAR_BRAND_CODE=@DLR_ACCOUNT_CODE ", DbDataType.Char);
                    dicParameter.Add("DLR_ACCOUNT_CODE", dicData["DLR_ACCOUNT_CODE"].ToString());
                }
                if (dicData.ContainsKey("MONEY_LITTLE") && dicData["MONEY_LITTLE"].ToString() != "")
                {
                    query.Sql("MONEY_LITTLE", " AND A.REMAIN_AMOUNT>= @MONEY_LITTLE ", DbDataType.Char);
                    dicParameter.Add("MONEY_LITTLE", dicData["MONEY_LITTLE"].ToString());
                }
                if (dicData.ContainsKey("MONEY_MANY") && dicData["MONEY_MANY"].ToString() != "")
                {
                    query.Sql("MONEY_MANY", " AND A.REMAIN_AMOUNT<= @MONEY_MANY ", DbDataType.Char);
                    dicParameter.Add("MONEY_MANY", dicData["MONEY_MANY"].ToString());
                }
                // An explicit CASH_TYPE list and the ISNeed_RZ restriction are alternatives; when
                // CASH_TYPE is given, ISNeed_RZ is ignored.
                if (dicData.ContainsKey("CASH_TYPE") && dicData["CASH_TYPE"].ToString() != "")
                {
                    query.Sql(" AND A.CASH_TYPE IN ('" + dicData["CASH_TYPE"].Replace("'", "").Replace(",", "','") + "') ");
                }
                else
                {
                    //报单统计仅查询采购资金类型
                    if (dicData.ContainsKey("ISNeed_RZ"))
                    {
                        // ISNeed_RZ requires DLR_ID in dicData; without that key the indexer
                        // throws.
                        string dlr_ids = dicData["DLR_ID"].ToString().Trim();
                        string condition_dlr_ids = StringHelper.GetQueryConditionUseOr(dlr_ids, "A.DLR_ID", 600);
                        // Inside this subquery, A is T_VE_DB_ORG_PURCASH_TYPE, so the appended OR
                        // condition filters the purchase types configured for those dealers'
                        // brands.
                        string str_ziliao = @"select distinct PURCASH_TYPE_ID from (
                        SELECT  A.PURCASH_TYPE_ID FROM T_VE_DB_ORG_PURCASH_TYPE A, T_MDM_ORG_DLR C
                         WHERE  A.CAR_BRAND_CODE = C.CAR_BRAND_CODE
                           AND A.IS_ENABLE = '1'
                           AND A.DLR_ID = C.DLR_ID" + condition_dlr_ids;

                        // Adds every enabled VE0173 lookup code, so bail-type funds stay visible
                        // next to the dealer's purchase types.
                        str_ziliao += @" union
                        SELECT E.LOOKUP_VALUE_CODE AS PURCASH_TYPE_ID
                                FROM T_CYVATRA_LOOKUP_VALUE E
                                WHERE LOOKUP_TYPE_CODE = 'VE0173'
                                AND IS_ENABLE = '1'";

                        str_ziliao += ") t";

                        query.Sql(" AND A.CASH_TYPE IN (" + str_ziliao + ") ");
                    }


                }


                // Sorting by LENGTH before CASH_TYPE orders codes by length first, so '4' comes
                // before '101' within each account.
                query.Sql(" ORDER BY A.CAR_BRAND_CODE ,LENGTH(A.CASH_TYPE),A.CASH_TYPE");

                // dicData is the parameter source here, so DLR_ID, DLR_CODE and DLR_ACCOUNT_CODE
                // are bound from it.
                result = query.Query(dicData, tran);
                #endregion
                return result;
            }
            #endregion

            #region 查询专营店账户[有财务分期的（采购资金），查询除分期（财务资金分期）以外的账户资金]
            /// <summary>
            /// 查询专营店账户
            /// </summary>
            /// <param name="tran"></param>
            /// <param name="dicData"></param>
            /// <returns></returns>
            public DataTable QueryDlrAccountSimple(DbTransaction tran, IDictionary<string, string> dicData)
            {
                IDictionary<string, object> resultDic = new Dictionary<string, object>();


                #region 变量处理
                if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
                {
                    throw new DataAccessException("专营店ID为空");
                }

                // Same shared-account rule as LockDlr: cash type "4" forces the full-width space
                // account code into the caller's dictionary.
                if (dicData.ContainsKey("CASH_TYPE") && !string.IsNullOrEmpty(dicData["CASH_TYPE"]))
                {
                    if (dicData["CASH_TYPE"] == "4")
                    {
                        dicData["DLR_ACCOUNT_CODE"] = "　";
                    }
                }
                #endregion
                DataTable result = null;


                #region 查询
                SqlQueryParser query = new SqlQueryParser();

                // The inner join to T_VE_DB_PURCASH_TYPE drops fund rows whose cash type has no
                // purchase-type entry. Here CAN_USE_AMOUNT also subtracts USED_AMOUNT: remain 100,
                // type-1 credit 50, bail 20, used 10 gives 120. TOTAL_CREDIT_QUOTA includes
                // CREDIT_QUOTA for every type.
                query.Sql(@"SELECT A.DLR_FUND_ID, /*专营店资金ID*/
                           A.DLR_ID, /*专营店ID*/
                           (SELECT D.DLR_SHORT_NAME
                              FROM T_MDM_ORG_DLR D
                             WHERE D.DLR_ID = A.DLR_ID) DLR_SHORT_NAME,
                           A.CAR_BRAND_CODE AS DLR_ACCOUNT_CODE, /*账户编码*/
                           (SELECT T.DLR_ACCOUNT_NAME
                              FROM T_VE_DB_DLR_ACCOUNT T
                             WHERE T.DLR_ACCOUNT_CODE = A.CAR_BRAND_CODE and T.Model_Name='VE' AND T.IS_ENABLE='1') AS DLR_ACCOUNT_NAME, /*账户名称*/
                           A.CASH_TYPE, /*资金类型*/
                           A.CASH_NAME, /*资金名称*/
                           T.FUND_GROUP, /*资金分组 1 自筹，2融资，3 额度，4 融资和额度*/
                           A.INPUT_TOTA, /*输入金额总价*/
                           A.OUTPUT_TOTAL, /*输出金额总价*/
                           A.REMAIN_AMOUNT, /*账户余额 剩余钱款*/
                           A.CREDIT_QUOTA, /*信用额度*/
                           A.TEMP_CREDIT_LIMIT, /*临时信用额度*/
                           NVL(A.CREDIT_QUOTA, 0) + CASE
                             WHEN A.CREDIT_STATUS = '1' AND
                                  (A.TEMP_LIMIT_DUEDATE IS NULL OR
                                  A.TEMP_LIMIT_DUEDATE >= TRUNC(SYSDATE)) THEN
                              TEMP_CREDIT_LIMIT
                             ELSE
                              0
                           END AS TOTAL_CREDIT_QUOTA, /*总信用额度*/
                           NVL(A.CREDIT_QUOTA, 0) + CASE
                             WHEN A.CREDIT_STATUS = '1' AND
                                  (A.TEMP_LIMIT_DUEDATE IS NULL OR
                                  A.TEMP_LIMIT_DUEDATE >= TRUNC(SYSDATE)) THEN
                              TEMP_CREDIT_LIMIT
                             ELSE
                              0
                           END - NVL(A.FREEZE_BAIL, 0) - NVL(A.USED_AMOUNT, 0) AS CAN_USE_CREDIT_QUOTA, /*可用信用额度*/
                           NVL(A.REMAIN_AMOUNT, 0) +
                           DECODE(A.CASH_TYPE, '1', NVL(A.CREDIT_QUOTA, 0), 0) AS AMOUNT, /*现金账户余额*/
                           NVL(A.FREEZE_BAIL, 0) AS BAIL, /*冻结金额*/
                           NVL(A.REMAIN_AMOUNT, 0) +
                           DECODE(A.CASH_TYPE, '1', NVL(A.CREDIT_QUOTA, 0), 0) -
                           NVL(A.FREEZE_BAIL, 0) - NVL(A.USED_AMOUNT, 0) AS CAN_USE_AMOUNT, /*现金可用总额 */
                           A.USED_AMOUNT, /*已用金额*/
                           A.TEMP_LIMIT_DUEDATE TEMP_LIMIT_DUEDATE, /*信用额度到期日 临时额度到期日*/
                           A.CREDIT_STATUS, /*信用状态*/
                           DECODE(A.CREDIT_STATUS, '1', '有效', '无效') CREDIT_STATUS_NAME, /*信用状态名称*/
                           (SELECT V.LOOKUP_VALUE_NAME
                              FROM T_CYVATRA_LOOKUP_VALUE V
                             WHERE V.LOOKUP_TYPE_CODE = 'DB0001'
                               AND V.LOOKUP_VALUE_CODE = A.MODEL_NAME) MODEL_NAME, /*模块名称*/
                           A.IS_ENABLE, /*是否可用*/
                           DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
                           A.UPDATE_CONTROL_ID /*并发控制字段*/
                      FROM T_VE_DB_DLR_OTH_FUND A /*辅助资金表*/, T_VE_DB_PURCASH_TYPE T
                     WHERE 1 = 1
                       AND A.CASH_TYPE = T.PURCASH_TYPE_ID");

                // DLR_ID has been checked above; account and cash type narrow the result only when
                // the request supplies them.
                query.Condition("DLR_ID", " AND A.DLR_ID=@DLR_ID ", DbDataType.Char);
                query.Condition("DLR_ACCOUNT_CODE", " AND A.CAR_BRAND_CODE=@DLR_ACCOUNT_CODE ", DbDataType.Char);
                query.Condition("CASH_TYPE", " AND A.CASH_TYPE=@CASH_TYPE ", DbDataType.Char);

                result = query.Query(dicData);
                #endregion


                return result;
            }
            #endregion

            #region 专营店堆存费分担条件下查询专营店可用的现金余额的方法[专营店账户现金总余额+公共账户目前余额]
                /// <summary>
            /// 专营店堆存费分担条件下查询专营店可用的现金余额的方法[专营店账户现金总余额+公共账户目前余额]
            /// </summary>
            /// <param name="tran"></param>
            /// <param name="dicData"></param>
            /// <returns></returns>
            public DataTable QueryDlrCanUsedAmount(DbTransaction tran, IDictionary<string, string> dicData)
            {
                IDictionary<string, object> resultDic = new Dictionary<string, object>();
                #region 变量处理
                if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
                {
                    throw new DataAccessException("专营店ID为空");
                }

                if (!dicData.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
                {
                    throw new DataAccessException("账户编码为空");
                }
                // Holds the inner part of a quoted list; the concatenation below turns it into IN
                // ('1','2').
                dicData["FUND_GROUP"] = "1','2";//自筹金和融资金限额
                // The default "N" is written into the caller's dictionary and, unlike FUND_GROUP,
                // is not removed afterwards.
                if (!dicData.ContainsKey("INCLUSION_DNAF") || string.IsNullOrEmpty(dicData["INCLUSION_DNAF"]))
                {
                    dicData["INCLUSION_DNAF"] = "N";//表示账户不包含厂家保证金，默认没有
                }

                DataTable result = null;

                #endregion
                #region 查询
                SqlQueryParser query = new SqlQueryParser();

                // Sums remain + type-1 credit − frozen bail over each dealer account's qualifying
                // fund rows. Net values 100 and 50 give 150.
                query.Sql(@"SELECT A.DLR_ID, /*专营店ID*/
                       (SELECT D.DLR_SHORT_NAME
                          FROM T_MDM_ORG_DLR D
                         WHERE D.DLR_ID = A.DLR_ID) DLR_SHORT_NAME,
                       A.CAR_BRAND_CODE, /*账户编码*/
                       (SELECT T.DLR_ACCOUNT_NAME
                          FROM T_VE_DB_DLR_ACCOUNT T
                         WHERE T.DLR_ACCOUNT_CODE = A.CAR_BRAND_CODE AND T.IS_ENABLE='1'
                           AND T.MODEL_NAME = 'VE') AS DLR_ACCOUNT_NAME, /*账户名称*/

                       NVL(SUM(NVL(A.REMAIN_AMOUNT, 0) +
                               DECODE(A.CASH_TYPE, '1', NVL(A.CREDIT_QUOTA, 0), 0) -
                               NVL(A.FREEZE_BAIL, 0)),0) ");
                // With "Y", the smallest remaining amount among the dealer's enabled cash type '4'
                // rows is added once per group. Using the example above with a shared balance of
                // 30, the total becomes 180.
                if (dicData["INCLUSION_DNAF"] == "Y")
                {
                    //如果包含厂家保证金
                    query.Sql(@"+NVL((SELECT MIN(B.REMAIN_AMOUNT)
                  FROM T_VE_DB_DLR_OTH_FUND B
                 WHERE B.IS_ENABLE = '1'
                   AND B.DLR_ID = A.DLR_ID
                   AND B.CASH_TYPE = '4'),0) ");//只能查询公用账户
                }
                // Only enabled funds whose enabled purchase type has ACCOUNT_MARK '1' take part in
                // the sum.
                query.Sql(@" AS CAN_USE_AMOUNT /*现金可用总额 */

                  FROM T_VE_DB_DLR_OTH_FUND A, T_VE_DB_PURCASH_TYPE T
                 WHERE A.CASH_TYPE = T.PURCASH_TYPE_ID
                   AND A.IS_ENABLE = '1'
                   AND T.IS_ENABLE = '1'
                   AND T.ACCOUNT_MARK = '1'");

                query.Condition("DLR_ID", " AND  A.DLR_ID=@DLR_ID ", DbDataType.Char);
                query.Condition("DLR_ACCOUNT_CODE", " AND  A.CAR_BRAND_CODE=@DLR_ACCOUNT_CODE ", DbDataType.Char);
                // The cash type condition is registered only when the key exists, so requests
                // without CASH_TYPE sum across all qualifying types.
                if (dicData.ContainsKey("CASH_TYPE"))
                {
                    query.Condition("CASH_TYPE", " AND A.CASH_TYPE=@CASH_TYPE ", DbDataType.Char);
                }
                query.Sql(" AND T.FUND_GROUP IN ('" + dicData["FUND_GROUP"] + "') ");//自筹金和融资金额度
                query.Sql(" GROUP BY A.DLR_ID,A.CAR_BRAND_CODE");


                result = query.Query(dicData);

                // The temporary FUND_GROUP entry is taken back out of the caller's dictionary once
                // the query has run.
                dicData.Remove("FUND_GROUP");//自筹金和融资金限额
               
                #endregion

                return result;
            }
            #endregion

            #region 组织下FI＿BILL Where 里OR最多不超过600

        /// <summary>
        /// 组织下FI＿BILL Where 里OR最多不超过600
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public string InStringCondition(string condition)
        {
            // Normalises a comma list into a quoted SQL list: "A,B" becomes "'A','B'", "A" becomes
            // "'A'", and "'A','B'" is returned as is. An empty or whitespace string throws at the
            // Substring call below.
            string strcondition = string.Empty;
            strcondition = condition.Trim();
            if (strcondition.Substring(0, 1) != "'")
            {
                strcondition = "'" + strcondition;
            }
            if (strcondition.Substring(strcondition.Length - 1, 1) != "'")
            {
               strcondition = strcondition + "'";
            }
            // Commas are expanded only when the text has no "','" yet, so an already quoted list
            // is not quoted twice.
            if (strcondition.IndexOf("','") < 0)
            {
                strcondition = strcondition.Replace(",", "','");
            }
            return strcondition;
        }
        #endregion
    }
}
