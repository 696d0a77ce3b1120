/*
 * Reads, inserts and disables rows of T_VE_DB_BILL_NODE_SET, each of which pairs a previous node
 * with a current node for a bill type, dealer and brand. QueryWorkflowSet returns only enabled
 * rows, narrowed by whichever of five keys carry a non-empty value. UpdateWorkflowSet inserts a
 * new enabled row under a fresh ID and returns that ID. StopWorkflowSet disables every enabled row
 * for one dealer and brand. All three read their values from a string dictionary whose keys match
 * the SQL parameter names, and the two writing methods pass the caller's transaction to
 * SqlQueryParser.Update.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Collections;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 销售流程配置数据访问类
    /// </summary>
    public class DSaleWorkflowSet
    {
        /// <summary>
        ///  查询销售流程配置信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryWorkflowSet(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Starts from the fixed select, where NVL(IS_ENABLE,0) = 1 treats a null IS_ENABLE as
            // disabled, then appends one AND clause for each supplied filter; for example, with
            // only DLR_ID and BILL_TYPE filled, exactly those two conditions are added.
            SqlQueryParser sqlParser = new SqlQueryParser();           
            sqlParser.Sql(@"SELECT
                NODE_SET_ID   ,/*节点配置ID*/
                PRE_NODE   ,/*前置节点*/
                CUR_NODE   ,/*当前节点*/
                BILL_TYPE   ,/*单据类型*/
                DLR_ID   ,/*专营店ID*/
                CAR_BRAND_CODE   ,/*品牌编码*/
                CREATOR   ,/*创建人*/
                CREATED_DATE   ,/*创建时间*/
                MODIFIER   ,/*最后更新人员*/
                LAST_UPDATED_DATE   ,/*最后更新时间*/
                IS_ENABLE   ,/*是否可用*/
                UPDATE_CONTROL_ID   /*并发控制字段*/
                FROM T_VE_DB_BILL_NODE_SET
                WHERE 1=1
            AND NVL(IS_ENABLE,0) = 1");
            // The key is checked before indexing because the dictionary indexer throws for a
            // missing key; an empty string counts as not supplied.
            if (dicData.ContainsKey("NODE_SET_ID") && !string.IsNullOrEmpty(dicData["NODE_SET_ID"]))
            {
                sqlParser.Sql("NODE_SET_ID", @"  AND NODE_SET_ID = @NODE_SET_ID");
            }
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                sqlParser.Sql("DLR_ID", @"  AND DLR_ID = @DLR_ID");
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                sqlParser.Sql("CAR_BRAND_CODE", @"  AND CAR_BRAND_CODE = @CAR_BRAND_CODE");
            }
            if (dicData.ContainsKey("CUR_NODE") && !string.IsNullOrEmpty(dicData["CUR_NODE"]))
            {
                sqlParser.Sql("CUR_NODE", @"  AND CUR_NODE = @CUR_NODE");
            }
            if (dicData.ContainsKey("BILL_TYPE") && !string.IsNullOrEmpty(dicData["BILL_TYPE"]))
            {
                sqlParser.Sql("BILL_TYPE", @"  AND BILL_TYPE = @BILL_TYPE");
            }
            // The same dictionary that decided which clauses were added is passed to Query as the
            // source of the @ parameter values.
            DataTable dt = sqlParser.Query(dicData);
            return dt;
        }

        /// <summary>
        /// 新增销售流程配置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string UpdateWorkflowSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Despite its name, this method inserts a row. The null check comes first so that the
            // USER_ID lookup below cannot run against a null dictionary.
            if (dicParam == null)
            {
                throw new EVRILIO.Tools.DataAccessException("传入的参数为空！");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new EVRILIO.Tools.DataAccessException("传入的参数USER_ID为空！");
            }

            // The new ID is written back into dicParam under NODE_SET_ID so the insert can bind
            // it, which means this call changes the caller's dictionary; the same value is
            // returned.
            string flag = StringHelper.GetGUID();
            dicParam["NODE_SET_ID"] = flag;

            // USER_ID fills both CREATOR and MODIFIER, SYSDATE fills both timestamps, IS_ENABLE is
            // fixed to 1 and UPDATE_CONTROL_ID gets a new SYS_GUID(). The brand column is bound
            // from the BRAND_CODE key, not CAR_BRAND_CODE as in the other two methods, and the
            // trailing list names the keys the statement draws on.
            int line = SqlQueryParser.Update
                                    (@"INSERT INTO T_VE_DB_BILL_NODE_SET
                                      (
                                      NODE_SET_ID   ,/*节点配置ID*/
                                      PRE_NODE   ,/*前置节点*/
                                      CUR_NODE   ,/*当前节点*/
                                      BILL_TYPE   ,/*单据类型*/
                                      DLR_ID   ,/*专营店ID*/
                                      CAR_BRAND_CODE   ,/*品牌编码*/
                                      CREATOR   ,/*创建人*/
                                      CREATED_DATE   ,/*创建时间*/
                                      MODIFIER   ,/*最后更新人员*/
                                      LAST_UPDATED_DATE   ,/*最后更新时间*/
                                      IS_ENABLE   ,/*是否可用*/
                                      UPDATE_CONTROL_ID   /*并发控制字段*/
                                      )
                                      VALUES
                                      (
                                        @NODE_SET_ID,
                                        @PRE_NODE,
                                        @CUR_NODE,
                                        @BILL_TYPE,
                                        @DLR_ID,
                                        @BRAND_CODE,
                                        @USER_ID,
                                        SYSDATE,
                                        @USER_ID,
                                        SYSDATE,
                                        1,
                                       SYS_GUID()
                                      )",
                                                dicParam, tran,
                                                "NODE_SET_ID", "PRE_NODE", "CUR_NODE", "BILL_TYPE", "DLR_ID", "BRAND_CODE", "USER_ID");
            // A count of zero or less raises ConcurrencyException instead of returning the new ID.
            if (!(line > 0))
            {
                throw new ConcurrencyException("更新销售流程方案失败！");
            }
            return flag;
        }

        /// <summary>
        /// 新增销售流程配置停用
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string StopWorkflowSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Disables every currently enabled row that matches both DLR_ID and CAR_BRAND_CODE;
            // the IS_ENABLE=1 condition leaves rows already at 0 untouched.
            int line = SqlQueryParser.Update
                                    (@"UPDATE T_VE_DB_BILL_NODE_SET
                          SET IS_ENABLE=0
                          WHERE 1=1
                          AND IS_ENABLE=1
                          AND DLR_ID = @DLR_ID
                          AND CAR_BRAND_CODE = @CAR_BRAND_CODE",
                                                    dicParam, tran, "DLR_ID", "CAR_BRAND_CODE");
            // Returns "1" whatever row count the update reported, including zero when nothing
            // matched.
            return "1";
        }
    }
}
