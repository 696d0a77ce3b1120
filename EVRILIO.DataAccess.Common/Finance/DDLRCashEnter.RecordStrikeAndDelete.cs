/*
 * Data-access methods for dealer cash-flow records: a lookup-value query, a filtered record query,
 * an adjust-switch query, a raw SQL query, and delete and strike (reversal) operations. Records
 * live either in the T_VE_BU_DLR_ACCOUNT_R_INFO table or in the T_VE_BU_DLR_ACCOUNT_R_DRAFT table.
 * Delete and strike both pick the DRAFT table when a non-empty TICKET_NO is supplied, and the INFO
 * table otherwise. Both require USER_ID, UPDATE_CONTROL_ID and DLR_ACCOUNT_R_ID. Both match rows
 * on UPDATE_CONTROL_ID and turn a zero row count into a ConcurrencyException, running inside the
 * caller's transaction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;

using EVRILIO.Tools;
using EVRILIO.CacheData;

namespace EVRILIO.DataAccess.Common.Finance
{
    public partial class DDLRCashEnter
    {
        /// <summary>
        ///  查找专属属性权限范围
        /// </summary>
        /// <param name="dicParam">条件参数</param>
        /// <returns>查询结果</returns>
        public DataTable QueryATTRIBUTE(IDictionary<string, string> dicParam)
        {
            // Builds the lookup query from ordered fragments, restricted to lookup type code
            // 'VE0138', so the result is the list of detail-class values that
            // QueryAmountRecortDlrAccount also decodes through the same lookup type.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(
                    @"      SELECT
                                                      E.LOOKUP_VALUE_CODE,    /*值编码*/
                                                      LOOKUP_VALUE_NAME     /*值名称*/
                                                      FROM T_CYVATRA_LOOKUP_VALUE E 
                                                      WHERE LOOKUP_TYPE_CODE='VE0138'
                        "
                );
            // Unlike the unkeyed fragments around it, this condition is registered under the
            // ATTRIBUTE1 key with an integer type.
            sqlParser.Sql("ATTRIBUTE1", @"                              AND ATTRIBUTE1=@ATTRIBUTE1", DbDataType.Int);
            // Every fragment after the base WHERE begins with AND, so the enabled-only condition
            // is valid whether or not the ATTRIBUTE1 fragment is part of the statement.
            sqlParser.Sql(
                    @"                              AND IS_ENABLE='1'
                        "
                );

            // dicParam supplies the parameter values for the assembled statement.
            return sqlParser.Query(dicParam);
        }
        /// <summary>
        /// 查询专营店资金流水
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryAmountRecortDlrAccount(DbTransaction tran, IDictionary<string, string> dic)
        {
            // dicParam collects only the parameters whose filters are actually appended below, so
            // every @name in the final SQL has a value and no unused parameters are passed.
            DataTable dt = null;
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            StringBuilder strSql = new StringBuilder();

            // The base query resolves display names through scalar subqueries and
            // F_DB_GETLOOKVALUE, using lookup types VE0137, VE0138 and VE0141. It aliases the
            // record ID as DLR_ACCOUNT_R_ID and CAR_BRAND_CODE as DLR_ACCOUNT_CODE. Only enabled
            // rows are returned, and "WHERE 1=1" lets each optional filter start with AND.
            strSql.Append(@"SELECT R.DLR_ACCOUNT_R_INFO_ID AS DLR_ACCOUNT_R_ID, /*记录ID*/
                 R.DLR_ID, /*专营店ID*/
                 R.PURCASH_TYPE_ID, /*资金ID*/
                 (SELECT T.PURCASH_TYPE_NAME FROM T_VE_DB_PURCASH_TYPE T WHERE T.PURCASH_TYPE_ID=R.PURCASH_TYPE_ID) PURCASH_TYPE_NAME,/*资金名称*/
                  R.BUSINESS_TYPE,/*操作类型*/
                 CYVATRA.F_DB_GETLOOKVALUE('VE0137',R.BUSINESS_TYPE,'') BUSINESS_TYPE_NAME, /*操作类型名称*/               
                 BUSINESS_CLASS,/*明细类别*/
                  CYVATRA.F_DB_GETLOOKVALUE('VE0138',R.BUSINESS_CLASS,'') BUSINESS_CLASS_NAME,/*明细类别名称*/
                  R.TRAN_AMOUNT, /*金额*/
                  R.BUSINESS_DATE, /*日期*/
                  R.REMARK, /*备注*/
                  R.PV_BANK, /*到账银行*/
                  R.PV_ACCOUNT, /*到账账号*/
                  R.BANK_NUMBER, /*银行流水号*/
                 (SELECT D.DLR_SHORT_NAME FROM  T_VE_DB_DLR_SALEINFO D WHERE D.DLR_ID=R.DLR_ID) DLR_NAME, /*专营店名称*/
                 OFFSETSTATUS,/*冲销标示*/
                 DECODE(OFFSETSTATUS,'0','正常','1','冲销','') OFFSETSTATUS_NAME, /*冲销标示名称*/
                 AUDIT_STATUS,/*审核状态*/
                  CYVATRA.F_DB_GETLOOKVALUE('VE0141',R.AUDIT_STATUS,'') AUDIT_STATUS_NAME,/*审核状态名称*/
                 CAR_BRAND_CODE AS DLR_ACCOUNT_CODE,
                 (SELECT T.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT T WHERE T.DLR_ACCOUNT_CODE=R.CAR_BRAND_CODE AND T.MODEL_NAME='VE' AND T.IS_ENABLE='1') DLR_ACCOUNT_NAME,/*账户*/
                 MODEL_NAME,/*模块名称*/
                 CREATED_DATE,f_cyvatra_get_empname_by_userid(CREATOR) CREATOR,
                 UPDATE_CONTROL_ID /*并发控制字段*/ 
                 FROM T_VE_BU_DLR_ACCOUNT_R_INFO  R
                 WHERE 1=1 AND R.IS_ENABLE='1'");

            // Each filter is applied only when its key is present and its value is non-empty; an
            // empty string therefore means "no filter" rather than "match empty".
            if (dic.ContainsKey("DLR_ID") && dic["DLR_ID"].ToString() != "")//专营店ID
            {
                strSql.Append(" AND R.DLR_ID=@DLR_ID ");
                dicParam.Add("DLR_ID", dic["DLR_ID"].ToString());
            }
            if (dic.ContainsKey("BUSINESS_TYPE") && dic["BUSINESS_TYPE"].ToString() != "")//操作类型
            {
                strSql.Append(" AND R.BUSINESS_TYPE=@BUSINESS_TYPE ");
                dicParam.Add("BUSINESS_TYPE", dic["BUSINESS_TYPE"].ToString());
            }
            if (dic.ContainsKey("BUSINESS_CLASS") && dic["BUSINESS_CLASS"].ToString() != "")//明细类别
            {
                strSql.Append(" AND R.BUSINESS_CLASS=@BUSINESS_CLASS ");
                dicParam.Add("BUSINESS_CLASS", dic["BUSINESS_CLASS"].ToString());
            }
            // The DLR_ACCOUNT_CODE filter targets the CAR_BRAND_CODE column, matching the alias in
            // the SELECT list, so a value read from a result row can be passed back as a filter.
            if (dic.ContainsKey("DLR_ACCOUNT_CODE") && dic["DLR_ACCOUNT_CODE"].ToString() != "")//专营店资金账户
            {
                strSql.Append(" AND R.CAR_BRAND_CODE=@DLR_ACCOUNT_CODE ");
                dicParam.Add("DLR_ACCOUNT_CODE", dic["DLR_ACCOUNT_CODE"].ToString());
            }
            if (dic.ContainsKey("AUDIT_STATUS") && dic["AUDIT_STATUS"].ToString() != "")//审核状态
            {
                strSql.Append(" AND R.AUDIT_STATUS=@AUDIT_STATUS ");
                dicParam.Add("AUDIT_STATUS", dic["AUDIT_STATUS"].ToString());
            }
            // Both DLR_ACCOUNT_R_INFO_ID and DLR_ACCOUNT_R_ID filter the same column. If both are
            // given with different values, both conditions apply and no rows are returned.
            if (dic.ContainsKey("DLR_ACCOUNT_R_INFO_ID") && dic["DLR_ACCOUNT_R_INFO_ID"].ToString() != "")//ID
            {
                strSql.Append(" AND R.DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_INFO_ID ");
                dicParam.Add("DLR_ACCOUNT_R_INFO_ID", dic["DLR_ACCOUNT_R_INFO_ID"].ToString());
            }
            if (dic.ContainsKey("DLR_ACCOUNT_R_ID") && dic["DLR_ACCOUNT_R_ID"].ToString() != "")//ID
            {
                strSql.Append(" AND R.DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_ID ");
                dicParam.Add("DLR_ACCOUNT_R_ID", dic["DLR_ACCOUNT_R_ID"].ToString());
            }
            if (dic.ContainsKey("MODEL_NAME") && dic["MODEL_NAME"].ToString() != "")//模块名称
            {
                strSql.Append(" AND R.MODEL_NAME=@MODEL_NAME ");
                dicParam.Add("MODEL_NAME", dic["MODEL_NAME"].ToString());
            }
            // A null transaction runs the query on its own; otherwise it runs inside tran and can
            // see uncommitted changes made there. In both branches dic must contain the
            // StaticConstant.UNIQUE_FLAG key, or the indexer throws.
            if (tran == null)
            {
                dt = DBVairable.QueryDataByVairable(strSql.ToString(), dicParam, dic[StaticConstant.UNIQUE_FLAG].ToString());
            }
            else
            {
                dt = DBVairable.QueryDataByVairableWithTrans(strSql.ToString(), dicParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            }
            return dt;
        }

        /// <summary>
        /// 查询专营店调拨开关
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryDlrAdjustSwitch(DbTransaction tran, IDictionary<string, string> dic)
        {
            var SqlParser = new SqlQueryParser();
            // With no DLR_ID filter, the query returns the switch row for every dealer.
            SqlParser.Sql("SELECT A.DLR_ID,A.DLR_ADJUST_SWITCH FROM VE.T_VE_DB_DLR_CASH_SWITCH A WHERE 1 = 1");
            if (dic.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dic["DLR_ID"]))
            {
                // The DLR_ID value is turned into a WHERE fragment by
                // StringHelper.SplitJointWhereStr and appended after "WHERE 1 = 1".
                SqlParser.Sql(StringHelper.SplitJointWhereStr("A.DLR_ID", dic["DLR_ID"]));
            }
            // The whole input dictionary is handed to the parser as the parameter source; the
            // transaction argument is not used by this query.
            var dt = SqlParser.Query(dic);
            return dt;
        }

        /// <summary>
        /// 删除专营店资金流水
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public bool DeleteDlrAmountRecort(DbTransaction tran, IDictionary<string, string> dicData)
        {
            bool bResult = false;

            int iResult = 0;
            //定义交易编码是否存在
            bool bDataTionExists = false;
            // All input checks run before any SQL is built, so a missing operator, control ID or
            // record ID throws DataAccessException without touching the database.
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }

            bDataTionExists = false;
            // A non-empty TICKET_NO selects the draft table; a missing or empty one selects the
            // info table.
            if (dicData.ContainsKey("TICKET_NO"))
            {
                if (!string.IsNullOrEmpty(dicData["TICKET_NO"]))
                {
                    bDataTionExists = true;
                }
            }

            if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制字段为空");
            }

            if (!dicData.ContainsKey("DLR_ACCOUNT_R_ID") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_R_ID"]))
            {
                throw new DataAccessException("ID字段为空");
            }

            // The key list names the three validated fields that the statement below reads through
            // parameters.
            IDictionary<string, string> _dicParam = ObjectExtentions.DicFilterToNew(dicData, "USER_ID,DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID");

            StringBuilder _strSql = new StringBuilder();
            // Only enabled rows with AUDIT_STATUS '1' and an unchanged UPDATE_CONTROL_ID are
            // deleted. The single @DLR_ACCOUNT_R_ID parameter is matched against the draft ID
            // column or the info ID column, depending on the table.
            if (bDataTionExists)
            {
                _strSql.Append(
                    @"DELETE T_VE_BU_DLR_ACCOUNT_R_DRAFT 
                WHERE IS_ENABLE='1' AND AUDIT_STATUS='1' AND DLR_ACCOUNT_R_DRAFT_ID=@DLR_ACCOUNT_R_ID
                 AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            }
            else
            {
                _strSql.Append(
                   @"DELETE T_VE_BU_DLR_ACCOUNT_R_INFO 
                WHERE IS_ENABLE='1' AND AUDIT_STATUS='1' AND DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_ID
                 AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            }

            // The delete always runs inside the supplied transaction, and dicData must carry the
            // UNIQUE_FLAG key.
            iResult = DBVairable.UpdateDataByVairableWithTrans(_strSql.ToString(), _dicParam, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);

            // Zero rows affected covers a record that is missing, disabled, not in audit status
            // '1', or whose UPDATE_CONTROL_ID has changed since it was read; all are reported as
            // ConcurrencyException. The method therefore returns true whenever it returns at all.
            if (iResult <= 0)
            {
                throw new ConcurrencyException("删除失败");
            }
            bResult = true;
            return bResult;
        }

        /// <summary>
        /// 冲销专营店资金流水
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string StrickDlrAmountRecort(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int iResult = 0;
            //定义交易编码是否存在
            bool bDataTionExists = false;
            // Same validation order as DeleteDlrAmountRecort; TICKET_NO again decides between the
            // draft and info tables.
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }
            if (dicData.ContainsKey("TICKET_NO"))
            {
                if (!string.IsNullOrEmpty(dicData["TICKET_NO"]))
                {
                    bDataTionExists = true;
                }
            }


            if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制字段为空");
            }

            if (!dicData.ContainsKey("DLR_ACCOUNT_R_ID") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_R_ID"]))
            {
                throw new DataAccessException("ID字段为空");
            }

            // When the caller supplies no new ID, a GUID is generated and written back into
            // dicData. The same value is used as the insert parameter and as the return value, and
            // the caller's dictionary also sees it.
            if (!dicData.ContainsKey("NEW_DLR_ACCOUNT_R_ID") || string.IsNullOrEmpty(dicData["NEW_DLR_ACCOUNT_R_ID"]))
            {
                dicData["NEW_DLR_ACCOUNT_R_ID"] = StringHelper.GetGUID();
            }

            IDictionary<string, string> _dicParam = ObjectExtentions.DicFilterToNew(dicData, "USER_ID,DLR_ACCOUNT_R_ID,UPDATE_CONTROL_ID,NEW_DLR_ACCOUNT_R_ID");

            StringBuilder _strSql = new StringBuilder();
            // The reversal row copies the original with TRAN_AMOUNT negated, today's truncated
            // date, a fixed remark, OFFSETSTATUS '1' and LINK_ORDER_ID pointing at the original
            // ID. For example, an original of 5000 yields a new row of -5000, so the pair nets to
            // zero. The draft variant also copies the ticket columns.
            if (bDataTionExists)
            {
                _strSql.Append(
                    @"INSERT INTO T_VE_BU_DLR_ACCOUNT_R_DRAFT (DLR_ACCOUNT_R_DRAFT_ID, DLR_ID, PURCASH_TYPE_ID, 
                BUSINESS_TYPE,BUSINESS_CLASS, TRAN_AMOUNT, BUSINESS_DATE, REMARK, PV_BANK, PV_ACCOUNT, BANK_NUMBER, 
                DLR_NAME,  OUT_TICKET_BANK, TICKET_NO, 
                RECEIVE_TICKET_DATE, OUT_TICKET_DATE, END_TICKET_DATE, 
                IS_OUT_TICKET_MAN, TICKET_TYPE, OFFSETSTATUS, CAR_BRAND_CODE, CREATOR,  MODIFIER,LINK_ORDER_ID,MODEL_NAME)
                SELECT @NEW_DLR_ACCOUNT_R_ID,DLR_ID, PURCASH_TYPE_ID, 
                BUSINESS_TYPE,BUSINESS_CLASS, -TRAN_AMOUNT, TRUNC(SYSDATE), '到帐冲销', PV_BANK, PV_ACCOUNT, BANK_NUMBER, 
                DLR_NAME,  OUT_TICKET_BANK, TICKET_NO, 
                RECEIVE_TICKET_DATE, OUT_TICKET_DATE, END_TICKET_DATE, 
                IS_OUT_TICKET_MAN, TICKET_TYPE, '1', CAR_BRAND_CODE, @USER_ID,  @USER_ID,DLR_ACCOUNT_R_DRAFT_ID,MODEL_NAME
                FROM T_VE_BU_DLR_ACCOUNT_R_DRAFT WHERE IS_ENABLE='1' AND DLR_ACCOUNT_R_DRAFT_ID=@DLR_ACCOUNT_R_ID
                  AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            }
            else
            {
                // The info variant copies fewer columns, but the sign flip, date, remark, offset
                // flag and back-link are the same as in the draft variant.
                _strSql.Append(
                    @"INSERT INTO T_VE_BU_DLR_ACCOUNT_R_INFO(DLR_ACCOUNT_R_INFO_ID, DLR_ID, PURCASH_TYPE_ID, 
                  BUSINESS_TYPE,BUSINESS_CLASS, TRAN_AMOUNT, BUSINESS_DATE, REMARK, PV_BANK, PV_ACCOUNT, BANK_NUMBER,   
                  OFFSETSTATUS, CAR_BRAND_CODE, CREATOR,  MODIFIER,LINK_ORDER_ID,MODEL_NAME)
                  SELECT @NEW_DLR_ACCOUNT_R_ID,DLR_ID, PURCASH_TYPE_ID, 
                  BUSINESS_TYPE,BUSINESS_CLASS, -TRAN_AMOUNT, TRUNC(SYSDATE), '到帐冲销',PV_BANK, PV_ACCOUNT,BANK_NUMBER,  
                  '1', CAR_BRAND_CODE, @USER_ID,  @USER_ID,DLR_ACCOUNT_R_INFO_ID,MODEL_NAME
                  FROM T_VE_BU_DLR_ACCOUNT_R_INFO WHERE IS_ENABLE='1' AND DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_ID
                  AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            }

            //冲销产生新的记录
            iResult = DBVairable.UpdateDataByVairableWithTrans(_strSql.ToString(), _dicParam, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);

            // The INSERT…SELECT inserts nothing when the source row is missing, disabled or has a
            // different UPDATE_CONTROL_ID, so zero rows here means the original could not be
            // matched.
            if (iResult <= 0)
            {
                throw new ConcurrencyException("冲销记录产生失败");
            }


            // The original is flagged as offset only after the reversal row exists. The update
            // matches the same UPDATE_CONTROL_ID the insert read; the insert does not modify the
            // original row. If this step throws, the inserted row is still in tran, and rolling
            // back is left to whoever owns the transaction.
            if (bDataTionExists)
            {
                string _sqlStr =
                    @"UPDATE T_VE_BU_DLR_ACCOUNT_R_DRAFT T
              SET T.OFFSETSTATUS='1',
              T.MODIFIER=@USER_ID,
              T.LAST_UPDATED_DATE=SYSTIMESTAMP
              WHERE 1=1
              AND T.DLR_ACCOUNT_R_DRAFT_ID=@DLR_ACCOUNT_R_ID
              AND T.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID";
                // The static Update is given the parameter key names explicitly: operator, record
                // ID and control ID.
                iResult = SqlQueryParser.Update(_sqlStr, _dicParam, tran, "USER_ID", "DLR_ACCOUNT_R_ID", "UPDATE_CONTROL_ID");

                if (iResult <= 0)
                {
                    throw new ConcurrencyException("更新冲销标志产生失败");
                }
            }
            else
            {
                string _sqlStr =
                    @"UPDATE T_VE_BU_DLR_ACCOUNT_R_INFO T
              SET T.OFFSETSTATUS='1',
              T.MODIFIER=@USER_ID,
              T.LAST_UPDATED_DATE=SYSTIMESTAMP
              WHERE 1=1
              AND T.DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_ID
              AND T.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID";
                iResult = SqlQueryParser.Update(_sqlStr, _dicParam, tran, "USER_ID", "DLR_ACCOUNT_R_ID", "UPDATE_CONTROL_ID");
                if (iResult <= 0)
                {
                    throw new ConcurrencyException("更新冲销标志产生失败");
                }
            }


            // Returns the ID of the newly inserted reversal record, not the original one.
            return dicData["NEW_DLR_ACCOUNT_R_ID"];
        }


        /// <summary>
        /// 获取动态数据集
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns></returns>
        public DataTable GetDataTableFromSql(string sql)
        {
            // Runs the caller's SQL text exactly as given, with an empty parameter dictionary, so
            // the statement must be complete without any bound parameter values.
            DataTable returnValue = null;
            IDictionary<string, string> dicParam = new Dictionary<string, string>();

            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(sql);

            returnValue = sqlParser.Query(dicParam);
            return returnValue;
        }
    }
}
