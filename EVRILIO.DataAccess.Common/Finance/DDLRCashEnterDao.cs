/*
 * Reads dealer fund requisitions and dealer account ledger log rows from the database, filtered by
 * values in a string dictionary. Each method starts from a fixed SELECT that keeps only rows with
 * IS_ENABLE='1'. For every filter key that is present with a non-empty value, it appends an AND
 * clause and usually a named parameter, then hands the SQL to SqlQueryParser or DBVairable. The
 * two requisition queries require start and end dates and throw DataAccessException before
 * building any SQL when either is missing; the ledger queries accept open date ranges and sort by
 * business date. QueryStrickAmountLog also adds a total amount and a row count, taken over all
 * matching rows, to its paged result.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Collections;

using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common.Finance
{
    /// <summary>
    /// 车厂收款Dao实现
    /// </summary>
    public partial class DDLRCashEnter
    {
        /// <summary>
        /// 查询专营店资金申请
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryDlrFinRequistion(DbTransaction tran, IDictionary<string, string> dicData)
        {
            //1.检查输入参数合法性
            if (!dicData.ContainsKey("REQUISTION_DATE_BEG") || string.IsNullOrEmpty(dicData["REQUISTION_DATE_BEG"]))
            {
                // Both date keys are required. A missing key, or a null or empty value, stops the
                // method here with DataAccessException, so the date filters further down always
                // apply in this method.
                throw new DataAccessException("通知开始日期为空");
            }
            //1.检查输入参数合法性
            if (!dicData.ContainsKey("REQUISTION_DATE_END") || string.IsNullOrEmpty(dicData["REQUISTION_DATE_END"]))
            {
                throw new DataAccessException("通知结束日期为空");
            }

            // Returns every matching enabled requisition as one DataTable, with no paging.
            DataTable dt = null;
            // dicParam holds only the parameters for clauses actually appended, keyed by the names
            // that follow @ in the SQL. Each Add must stay paired with its query.Sql call, or a
            // placeholder is left without a value.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();

            SqlQueryParser query = new SqlQueryParser();
            // Display names come from correlated subqueries and from F_DB_GETLOOKVALUE with lookup
            // types VE0137 and VE0138. CAR_BRAND_CODE is returned as DLR_ACCOUNT_CODE, and the
            // account name is matched on that code among enabled accounts only. WHERE 1=1 lets
            // every later filter begin with AND.
            query.Sql(@"SELECT R.REQUISTION_ID, /*记录ID*/
                 R.DLR_ID, /*专营店ID*/
                 (SELECT D.DLR_SHORT_NAME FROM  T_VE_DB_DLR_SALEINFO D WHERE D.DLR_ID=R.DLR_ID) DLR_NAME, /*专营店名称*/
                 R.PURCASH_TYPE_ID, /*资金ID*/
                 (SELECT T.PURCASH_TYPE_NAME FROM T_VE_DB_PURCASH_TYPE T WHERE T.PURCASH_TYPE_ID=R.PURCASH_TYPE_ID) PURCASH_TYPE_NAME,/*资金名称*/
                  R.BUSINESS_TYPE,/*操作类型*/
                 F_DB_GETLOOKVALUE('VE0137',R.BUSINESS_TYPE,'') BUSINESS_TYPE_NAME, /*操作类型名称*/               
                 BUSINESS_CLASS,/*明细类别*/
                 F_DB_GETLOOKVALUE('VE0138',R.BUSINESS_CLASS,'') BUSINESS_CLASS_NAME,/*明细类别名称*/
                  R.AMOUNT, /*金额*/
                  R.REQUISTION_DATE, /*日期*/                                
                 CAR_BRAND_CODE AS DLR_ACCOUNT_CODE,/*账户*/
	              (SELECT T.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT T WHERE T.DLR_ACCOUNT_CODE=R.CAR_BRAND_CODE AND T.IS_ENABLE='1') DLR_ACCOUNT_NAME,	/*账户名称*/
                 (SELECT V.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE='DB0001' AND V.LOOKUP_VALUE_CODE=R.MODEL_NAME) MODEL_NAME,/*模块名称*/
                 UPDATE_CONTROL_ID /*并发控制字段*/ 
                 FROM T_VE_BU_FIN_REQUISTION  R
                 WHERE 1=1 AND R.IS_ENABLE='1'");
            // An optional filter is added only when its key exists and its value is not empty; an
            // absent key and an empty string both leave that column unfiltered.
            if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"].ToString() != "")
            {
                query.Sql(" AND R.DLR_ID=@DLR_ID ");
                dicParam.Add("DLR_ID", dicData["DLR_ID"].ToString());
            }
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && dicData["DLR_ACCOUNT_CODE"].ToString() != "")
            {
                // The caller's DLR_ACCOUNT_CODE is compared with CAR_BRAND_CODE, the column the
                // SELECT exposes under that alias.
                query.Sql(" AND R.CAR_BRAND_CODE=@DLR_ACCOUNT_CODE ");
                dicParam.Add("DLR_ACCOUNT_CODE", dicData["DLR_ACCOUNT_CODE"].ToString());
            }
            if (dicData.ContainsKey("BUSINESS_TYPE") && dicData["BUSINESS_TYPE"].ToString() != "")
            {
                query.Sql(" AND R.BUSINESS_TYPE=@BUSINESS_TYPE ");
                dicParam.Add("BUSINESS_TYPE", dicData["BUSINESS_TYPE"].ToString());
            }
            if (dicData.ContainsKey("PURCASH_TYPE_ID") && dicData["PURCASH_TYPE_ID"].ToString() != "")
            {
                query.Sql(" AND R.PURCASH_TYPE_ID=@PURCASH_TYPE_ID ");
                dicParam.Add("PURCASH_TYPE_ID", dicData["PURCASH_TYPE_ID"].ToString());
            }
            if (dicData.ContainsKey("IS_PRINT") && dicData["IS_PRINT"].ToString() != "")
            {
                // An IS_PRINT of "0" keeps rows printed at least once (PRINT_TIME > 0). Any other
                // non-empty value, such as "1", keeps rows never printed. Neither branch binds a
                // parameter.
                if (dicData["IS_PRINT"].ToString().Equals("0"))//是
                {
                    query.Sql(" AND R.PRINT_TIME > 0 ");
                }
                else//否
                {
                    query.Sql(" AND R.PRINT_TIME = 0  ");
                }
            }
            if (dicData.ContainsKey("BUSINESS_CLASS") && dicData["BUSINESS_CLASS"].ToString() != "")
            {
                query.Sql(" AND R.BUSINESS_CLASS=@BUSINESS_CLASS ");
                dicParam.Add("BUSINESS_CLASS", dicData["BUSINESS_CLASS"].ToString());
            }
            if (dicData.ContainsKey("MODEL_NAME") && dicData["MODEL_NAME"].ToString() != "")
            {
                query.Sql(" AND R.MODEL_NAME=@MODEL_NAME ");
                dicParam.Add("MODEL_NAME", dicData["MODEL_NAME"].ToString());
            }
            if (dicData.ContainsKey("REQUISTION_DATE_BEG") && dicData["REQUISTION_DATE_BEG"].ToString() != "")
            {
                // Dates arrive as strings and are converted by TO_DATE with the YYYY-MM-DD
                // pattern, so input in another format fails in the database rather than in this
                // method.
                query.Sql(" AND R.REQUISTION_DATE>=TO_DATE(@REQUISTION_DATE_BEG,'YYYY-MM-DD') ");
                dicParam.Add("REQUISTION_DATE_BEG", dicData["REQUISTION_DATE_BEG"].ToString());
            }
            if (dicData.ContainsKey("REQUISTION_DATE_END") && dicData["REQUISTION_DATE_END"].ToString() != "")
            {
                // Adding one day to the end date and comparing with < makes the whole end day
                // inclusive. With END set to day D, a row stamped late on D matches, while one at
                // the midnight that starts D+1 does not.
                query.Sql(" AND R.REQUISTION_DATE<TO_DATE(@REQUISTION_DATE_END,'YYYY-MM-DD')+1 ");
                dicParam.Add("REQUISTION_DATE_END", dicData["REQUISTION_DATE_END"].ToString());
            }
            // The query runs through DBVairable with the bound parameters and the value stored
            // under StaticConstant.UNIQUE_FLAG in dicData. That key must be present, or the
            // dictionary indexer throws before the query runs.
            dt = DBVairable.QueryDataByVairable(query.ToString(), dicParam, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dt;
        }

        /// <summary>
        /// 查询专营店资金申请
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDlrFinRequistionPage(DbTransaction tran, IDictionary<string, string> dicData)
        {
            //1.检查输入参数合法性
            if (!dicData.ContainsKey("REQUISTION_DATE_BEG") || string.IsNullOrEmpty(dicData["REQUISTION_DATE_BEG"]))
            {
                // The same required-date rule as in QueryDlrFinRequistion applies here, with
                // different messages.
                throw new DataAccessException("单据开始日期不能为空");
            }
            //1.检查输入参数合法性
            if (!dicData.ContainsKey("REQUISTION_DATE_END") || string.IsNullOrEmpty(dicData["REQUISTION_DATE_END"]))
            {
                throw new DataAccessException("单据结束日期不能为空");
            }

            DataTable dt = null;
            // The paged variant returns whatever dictionary QueryPage builds, instead of a bare
            // DataTable.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();

            SqlQueryParser query = new SqlQueryParser();
            // Beyond the columns of QueryDlrFinRequistion, this SELECT returns today's date as
            // TIMENOW, a constant PERSONS column, PRINT_TIME, an IS_PRINT text flag derived from
            // PRINT_TIME = 0, REMARK, and the requisition date as YYYY-MM-DD text. The
            // account-name lookup here also requires MODEL_NAME='VE'.
            query.Sql(@"SELECT R.REQUISTION_ID, /*记录ID*/
                 R.DLR_ID, /*专营店ID*/
                 TO_CHAR(SYSDATE,'YYYY-MM-DD') AS TIMENOW,    /*当前时间*/
                 '王明' AS PERSONS,   /*会计名*/
                 (SELECT D.DLR_SHORT_NAME FROM  T_VE_DB_DLR_SALEINFO D WHERE D.DLR_ID=R.DLR_ID) DLR_NAME, /*专营店名称*/
                 R.PURCASH_TYPE_ID, /*资金ID*/
                 (SELECT T.PURCASH_TYPE_NAME FROM T_VE_DB_PURCASH_TYPE T WHERE T.PURCASH_TYPE_ID=R.PURCASH_TYPE_ID) PURCASH_TYPE_NAME,/*资金名称*/
                  R.BUSINESS_TYPE,/*操作类型*/
                 F_DB_GETLOOKVALUE('VE0137',R.BUSINESS_TYPE,'') BUSINESS_TYPE_NAME, /*操作类型名称*/               
                 BUSINESS_CLASS,/*明细类别*/
                 F_DB_GETLOOKVALUE('VE0138',R.BUSINESS_CLASS,'') BUSINESS_CLASS_NAME,/*明细类别名称*/
                  R.AMOUNT, /*金额*/
                  TO_CHAR(R.REQUISTION_DATE,'YYYY-MM-DD') AS REQUISTION_DATE , /*日期*/                                
                 CAR_BRAND_CODE AS DLR_ACCOUNT_CODE,/*账户*/
                  R.PRINT_TIME,   /*打印次数*/
                  CASE R.PRINT_TIME WHEN 0 THEN '否' ELSE '是' END AS IS_PRINT,   /*是否打印*/
                  R.REMARK,     /*备注*/
	              (SELECT T.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT T WHERE T.DLR_ACCOUNT_CODE=R.CAR_BRAND_CODE AND  T.MODEL_NAME='VE' AND T.IS_ENABLE='1') DLR_ACCOUNT_NAME,	/*账户名称*/
                 (SELECT V.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE='DB0001' AND V.LOOKUP_VALUE_CODE=R.MODEL_NAME) MODEL_NAME,/*模块名称*/
                 UPDATE_CONTROL_ID /*并发控制字段*/ 
                 FROM T_VE_BU_FIN_REQUISTION  R
                 WHERE 1=1 AND R.IS_ENABLE='1'");
            if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"].ToString() != "")
            {
                // DLR_ID is passed through InStringCondition, and the result is concatenated into
                // the SQL as an IN list instead of being bound through dicParam. This lets one
                // call filter on several dealers.
                query.Sql(" AND R.DLR_ID IN (" + InStringCondition(dicData["DLR_ID"].ToString()) + ") ");
            }
         
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && dicData["DLR_ACCOUNT_CODE"].ToString() != "")
            {
                // From here query.Sql receives the filter key as its first argument along with the
                // fragment. The matching value is still bound separately through dicParam.
                query.Sql("DLR_ACCOUNT_CODE", " AND R.CAR_BRAND_CODE=@DLR_ACCOUNT_CODE ");
                dicParam.Add("DLR_ACCOUNT_CODE", dicData["DLR_ACCOUNT_CODE"].ToString());
            }
            if (dicData.ContainsKey("BUSINESS_TYPE") && dicData["BUSINESS_TYPE"].ToString() != "")
            {
                query.Sql("BUSINESS_TYPE", " AND R.BUSINESS_TYPE=@BUSINESS_TYPE ");
                dicParam.Add("BUSINESS_TYPE", dicData["BUSINESS_TYPE"].ToString());
            }
            if (dicData.ContainsKey("PURCASH_TYPE_ID") && dicData["PURCASH_TYPE_ID"].ToString() != "")
            {
                query.Sql("PURCASH_TYPE_ID", " AND R.PURCASH_TYPE_ID=@PURCASH_TYPE_ID ");
                dicParam.Add("PURCASH_TYPE_ID", dicData["PURCASH_TYPE_ID"].ToString());
            }
            if (dicData.ContainsKey("IS_PRINT") && dicData["IS_PRINT"].ToString() != "")
            {
                if (dicData["IS_PRINT"].ToString().Equals("0"))//是
                {
                    query.Sql(" AND R.PRINT_TIME > 0 ");
                }
                else//否
                {
                    query.Sql(" AND R.PRINT_TIME = 0  ");
                }
            }
            if (dicData.ContainsKey("BUSINESS_CLASS") && dicData["BUSINESS_CLASS"].ToString() != "")
            {
                query.Sql("BUSINESS_CLASS", " AND R.BUSINESS_CLASS=@BUSINESS_CLASS ");
                dicParam.Add("BUSINESS_CLASS", dicData["BUSINESS_CLASS"].ToString());
            }
            if (dicData.ContainsKey("MODEL_NAME") && dicData["MODEL_NAME"].ToString() != "")
            {
                query.Sql("MODEL_NAME", " AND R.MODEL_NAME=@MODEL_NAME ");
                dicParam.Add("MODEL_NAME", dicData["MODEL_NAME"].ToString());
            }
            if (dicData.ContainsKey("REQUISTION_DATE_BEG") && dicData["REQUISTION_DATE_BEG"].ToString() != "")
            {
                query.Sql("REQUISTION_DATE_BEG", " AND R.REQUISTION_DATE>=TO_DATE(@REQUISTION_DATE_BEG,'YYYY-MM-DD') ");
                dicParam.Add("REQUISTION_DATE_BEG", dicData["REQUISTION_DATE_BEG"].ToString());
            }
            if (dicData.ContainsKey("REQUISTION_DATE_END") && dicData["REQUISTION_DATE_END"].ToString() != "")
            {
                query.Sql("REQUISTION_DATE_END", " AND R.REQUISTION_DATE<TO_DATE(@REQUISTION_DATE_END,'YYYY-MM-DD')+1 ");
                dicParam.Add("REQUISTION_DATE_END", dicData["REQUISTION_DATE_END"].ToString());
            }

            // QueryPage receives the bound parameters and the caller's transaction, and its result
            // is returned unchanged.
            return query.QueryPage(dicParam, tran);
        }

        /// <summary>
        /// 查询车厂授信额(信用)
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryStrickAmountLog(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Lists dealer account ledger log rows one page at a time and attaches the sum of
            // TRAN_AMOUNT and the row count over all matching rows.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            SqlQueryParser query = new SqlQueryParser();
            // The SELECT adds a constant IS_SELECTED column of 0 to every row. It resolves
            // BUSINESS_TYPE names with lookup type DB0053 and LOG_STATUS names with VE0170, and it
            // drops rows whose RELATE_TYPE begins with TMP.
            query.Sql(@"
          SELECT BUSINESS_DATE,DLR_ACCOUNT_R_LOG_ID, RELATE_TYPE, LINK_ORDER_ID,0 IS_SELECTED ,
          DLR_ID,
          (SELECT D.DLR_SHORT_NAME FROM  T_MDM_ORG_DLR D WHERE D.DLR_ID=R.DLR_ID) DLR_NAME, /*专营店名称*/
           CAR_BRAND_CODE AS DLR_ACCOUNT_CODE,
          (SELECT T.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT T WHERE T.DLR_ACCOUNT_CODE=R.CAR_BRAND_CODE AND T.MODEL_NAME='VE' AND T.IS_ENABLE='1') DLR_ACCOUNT_NAME,
          PURCASH_TYPE_ID,
          (SELECT T.PURCASH_TYPE_NAME FROM T_VE_DB_PURCASH_TYPE T WHERE T.PURCASH_TYPE_ID=R.PURCASH_TYPE_ID) PURCASH_TYPE_NAME,/*资金名称*/
          BUSINESS_TYPE,
          F_DB_GETLOOKVALUE('DB0053',R.BUSINESS_TYPE,'') BUSINESS_TYPE_NAME, /*资金操作类型名称*/
          TRAN_AMOUNT, 
          (SELECT V.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE='DB0001' AND V.LOOKUP_VALUE_CODE=R.MODEL_NAME) MODEL_NAME,          
          UPDATE_CONTROL_ID,
          LOG_STATUS,
          F_DB_GETLOOKVALUE('VE0170',R.LOG_STATUS,'') LOG_STATUS_NAME /*冲账状态名称*/
          FROM T_VE_BU_DLR_ACCOUNT_R_LOG R
          WHERE IS_ENABLE='1' AND  RELATE_TYPE NOT LIKE 'TMP%' ");
            if (dicData.ContainsKey("LOG_STATUS") && dicData["LOG_STATUS"].ToString() != "")
            {
                query.Sql("LOG_STATUS", " AND R.LOG_STATUS=@LOG_STATUS ");
                dicParam.Add("LOG_STATUS", dicData["LOG_STATUS"].ToString());
            }
            if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"].ToString() != "")
            {
                // As in the paged requisition query, the dealer list is concatenated into the SQL
                // through InStringCondition rather than bound.
                query.Sql(" AND R.DLR_ID IN (" + InStringCondition(dicData["DLR_ID"].ToString()) + ") ");
            }

            if (dicData.ContainsKey("PURCASH_TYPE_ID") && dicData["PURCASH_TYPE_ID"].ToString() != "")
            {
                query.Sql("PURCASH_TYPE_ID", " AND R.PURCASH_TYPE_ID=@PURCASH_TYPE_ID ");
                dicParam.Add("PURCASH_TYPE_ID", dicData["PURCASH_TYPE_ID"].ToString());
            }
            if (dicData.ContainsKey("BUSINESS_TYPE") && dicData["BUSINESS_TYPE"].ToString() != "")
            {
                query.Sql("BUSINESS_TYPE", " AND R.BUSINESS_TYPE=@BUSINESS_TYPE ");
                dicParam.Add("BUSINESS_TYPE", dicData["BUSINESS_TYPE"].ToString());
            }
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && dicData["DLR_ACCOUNT_CODE"].ToString() != "")
            {
                query.Sql("DLR_ACCOUNT_CODE", " AND R.CAR_BRAND_CODE=@DLR_ACCOUNT_CODE ");
                dicParam.Add("DLR_ACCOUNT_CODE", dicData["DLR_ACCOUNT_CODE"].ToString());
            }
            if (dicData.ContainsKey("MODEL_NAME") && dicData["MODEL_NAME"].ToString() != "")
            {
                query.Sql("MODEL_NAME", " AND R.MODEL_NAME=@MODEL_NAME ");
                dicParam.Add("MODEL_NAME", dicData["MODEL_NAME"].ToString());
            }
            if (dicData.ContainsKey("BUSINESS_DATE_BEG") && dicData["BUSINESS_DATE_BEG"].ToString() != "")
            {
                // Both business-date bounds are optional, so either, both or neither may be given.
                // The end bound covers the whole end day by the same +1 rule used for requisition
                // dates.
                query.Sql("BUSINESS_DATE_BEG", " AND R.BUSINESS_DATE>=TO_DATE(@BUSINESS_DATE_BEG,'YYYY-MM-DD') ");
                dicParam.Add("BUSINESS_DATE_BEG", dicData["BUSINESS_DATE_BEG"].ToString());
            }
            if (dicData.ContainsKey("BUSINESS_DATE_END") && dicData["BUSINESS_DATE_END"].ToString() != "")
            {
                query.Sql("BUSINESS_DATE_END", " AND R.BUSINESS_DATE<TO_DATE(@BUSINESS_DATE_END,'YYYY-MM-DD')+1 ");
                dicParam.Add("BUSINESS_DATE_END", dicData["BUSINESS_DATE_END"].ToString());
            }
            // ORDER BY must be appended after every filter; a filter added after this call would
            // follow the ORDER BY and produce invalid SQL.
            query.Sql(" ORDER BY R.BUSINESS_DATE");
            // The full, unpaged result is loaded first so that the totals below cover every
            // matching row, not only the page returned later.
            DataTable dt = query.Query(dicData, null);
            double tranAmt;
            // Both totals start at zero, so when no rows match the result carries sum 0 and cot 0.
            double sumAmt = 0;
            int count = 0;
            foreach (DataRow dr in dt.Rows)
            {
                // TRAN_AMOUNT is read through its string form. A value that does not parse, such
                // as a null that yields an empty string, leaves tranAmt at 0, so the row adds
                // nothing to the sum but is still counted. For amounts 100.5, null and 20, the
                // totals are sum 120.5 and cot 3.
                double.TryParse(dr["TRAN_AMOUNT"].ToString(),out tranAmt);
                sumAmt+=tranAmt;  
                count++;                           
            }
            // The same SQL runs a second time through QueryPage. The unpaged totals are then
            // written into its result under "sum" and "cot", replacing any entries with those
            // names.
            IDictionary<string, object> result = query.QueryPage(dicData, null);
            result["sum"] = sumAmt;
            result["cot"] = count;
            return result;
        }

        /// <summary>
        /// 查询车厂授信额(信用)
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryStrickAmount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Returns the same columns, filters and ordering as QueryStrickAmountLog as one
            // unpaged DataTable, without totals.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            DataTable dt = null;
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            SqlQueryParser query = new SqlQueryParser();
            // Only the IS_ENABLE condition is fixed here. Unlike QueryStrickAmountLog, rows whose
            // RELATE_TYPE starts with TMP are included.
            query.Sql(@"
          SELECT BUSINESS_DATE,DLR_ACCOUNT_R_LOG_ID, RELATE_TYPE, LINK_ORDER_ID,0 IS_SELECTED ,
          DLR_ID,
          (SELECT D.DLR_SHORT_NAME FROM  T_MDM_ORG_DLR D WHERE D.DLR_ID=R.DLR_ID) DLR_NAME, /*专营店名称*/
           CAR_BRAND_CODE AS DLR_ACCOUNT_CODE,
          (SELECT T.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT T WHERE T.DLR_ACCOUNT_CODE=R.CAR_BRAND_CODE AND T.MODEL_NAME='VE' AND T.IS_ENABLE='1') DLR_ACCOUNT_NAME,
          PURCASH_TYPE_ID,
          (SELECT T.PURCASH_TYPE_NAME FROM T_VE_DB_PURCASH_TYPE T WHERE T.PURCASH_TYPE_ID=R.PURCASH_TYPE_ID) PURCASH_TYPE_NAME,/*资金名称*/
          BUSINESS_TYPE,
          F_DB_GETLOOKVALUE('DB0053',R.BUSINESS_TYPE,'') BUSINESS_TYPE_NAME, /*资金操作类型名称*/
          TRAN_AMOUNT, 
          (SELECT V.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE='DB0001' AND V.LOOKUP_VALUE_CODE=R.MODEL_NAME) MODEL_NAME,          
          UPDATE_CONTROL_ID,
          LOG_STATUS,
          F_DB_GETLOOKVALUE('VE0170',R.LOG_STATUS,'') LOG_STATUS_NAME /*冲账状态名称*/
          FROM T_VE_BU_DLR_ACCOUNT_R_LOG R
          WHERE IS_ENABLE='1' ");
            if (dicData.ContainsKey("LOG_STATUS") && dicData["LOG_STATUS"].ToString() != "")
            {
                query.Sql("LOG_STATUS", " AND R.LOG_STATUS=@LOG_STATUS ");
                dicParam.Add("LOG_STATUS", dicData["LOG_STATUS"].ToString());
            }
            if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"].ToString() != "")
            {
                // Dealer ids are again concatenated into the IN list rather than bound as
                // parameters.
                query.Sql(" AND R.DLR_ID IN (" + InStringCondition(dicData["DLR_ID"].ToString()) + ") ");
            }
           
            if (dicData.ContainsKey("PURCASH_TYPE_ID") && dicData["PURCASH_TYPE_ID"].ToString() != "")
            {
                query.Sql("PURCASH_TYPE_ID", " AND R.PURCASH_TYPE_ID=@PURCASH_TYPE_ID ");
                dicParam.Add("PURCASH_TYPE_ID", dicData["PURCASH_TYPE_ID"].ToString());
            }
            if (dicData.ContainsKey("BUSINESS_TYPE") && dicData["BUSINESS_TYPE"].ToString() != "")
            {
                query.Sql("BUSINESS_TYPE", " AND R.BUSINESS_TYPE=@BUSINESS_TYPE ");
                dicParam.Add("BUSINESS_TYPE", dicData["BUSINESS_TYPE"].ToString());
            }
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && dicData["DLR_ACCOUNT_CODE"].ToString() != "")
            {
                query.Sql("DLR_ACCOUNT_CODE", " AND R.CAR_BRAND_CODE=@DLR_ACCOUNT_CODE ");
                dicParam.Add("DLR_ACCOUNT_CODE", dicData["DLR_ACCOUNT_CODE"].ToString());
            }
            if (dicData.ContainsKey("MODEL_NAME") && dicData["MODEL_NAME"].ToString() != "")
            {
                query.Sql("MODEL_NAME", " AND R.MODEL_NAME=@MODEL_NAME ");
                dicParam.Add("MODEL_NAME", dicData["MODEL_NAME"].ToString());
            }
            // Business-date bounds are optional here too, and the end date is inclusive through
            // the +1 comparison.
            if (dicData.ContainsKey("BUSINESS_DATE_BEG") && dicData["BUSINESS_DATE_BEG"].ToString() != "")
            {
                query.Sql("BUSINESS_DATE_BEG", " AND R.BUSINESS_DATE>=TO_DATE(@BUSINESS_DATE_BEG,'YYYY-MM-DD') ");
                dicParam.Add("BUSINESS_DATE_BEG", dicData["BUSINESS_DATE_BEG"].ToString());
            }
            if (dicData.ContainsKey("BUSINESS_DATE_END") && dicData["BUSINESS_DATE_END"].ToString() != "")
            {
                query.Sql("BUSINESS_DATE_END", " AND R.BUSINESS_DATE<TO_DATE(@BUSINESS_DATE_END,'YYYY-MM-DD')+1 ");
                dicParam.Add("BUSINESS_DATE_END", dicData["BUSINESS_DATE_END"].ToString());
            }
            // The sort is appended last so that every optional filter stays inside the WHERE
            // clause.
            query.Sql(" ORDER BY R.BUSINESS_DATE");
            // The table comes back sorted by BUSINESS_DATE and holds every matching row, with no
            // paging applied.
            dt = query.Query(dicData, null);
            return dt;
        }
    }
}
