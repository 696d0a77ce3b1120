/*
 * Keeps the rules that map sales-channel lookup values of type VE0112 to U8 codes and names,
 * stored in T_FI_DB_U8_RULE and read back with FILE_TYPE '5'. SaveSaleChannels inserts or updates
 * one rule, choosing by whether UPDATE_CONTROL_ID is empty. QuerySaleChannels lists every enabled
 * channel value together with its rule, if it has one. CheckSaleChannels returns the existing
 * rules that match the given fields. All three run in the caller's transaction and return
 * dictionaries; the two queries put their table under the key DT_RESULT.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;

using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 销售渠道档案
    /// </summary>
    public class DSaleChannels
    {
        /// <summary>
        /// 新增、修改销售渠道档案
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> SaveSaleChannels(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            StringBuilder strSql = new StringBuilder();
            int iNum = 0;
            string[] strList=null;
            // An empty UPDATE_CONTROL_ID marks a new rule. The key must exist and hold a non-null
            // value, otherwise the lookup or ToString throws.
            if (string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"].ToString()))
            {
                // RULE_ID comes from sys_guid(), and USER_ID fills both CREATOR and MODIFIER.
                strSql.Append(@"INSERT INTO T_FI_DB_U8_RULE(
                RULE_ID,/*规则ID*/
                U8_CODE,/*U8编码  U8端编码*/
                U8_NAME,/*U8名称  U8端名称*/
                FILE_TYPE,/*档案类别  档案类型,值列表:DB0075*/
                BUSINESS_CODE,/*业务编码  业务端编码*/
                BUSINESS_NAME,/*业务名称  业务端名称*/
                DLR_ID,/*专营店ID*/
                /*IS_ENABLE,是否可用*/
                CREATOR,/*创建人*/
                MODIFIER/*最后更新人员*/
                )VALUES(
                sys_guid(),
                @U8_CODE,
                @U8_NAME,
                @FILE_TYPE,
                @BUSINESS_CODE,
                @BUSINESS_NAME,
                @DLR_ID,
                /*@IS_ENABLE,*/
                @USER_ID,
                @USER_ID
                )");

                // These are the parameter names SqlQueryParser.Update binds from dicParam for this
                // statement. The update's list is longer only because its WHERE clause also needs
                // RULE_ID and UPDATE_CONTROL_ID.
                strList = new string[] { "U8_CODE", "U8_NAME", "FILE_TYPE", "BUSINESS_CODE", "BUSINESS_NAME", "DLR_ID", "USER_ID" };
            }
            else
            {
                // The WHERE clause requires the caller's UPDATE_CONTROL_ID to still match the
                // stored one. UPDATE_CONTROL_ID and LAST_UPDATED_DATE are reset to their column
                // defaults.
                strSql.Append(@"UPDATE T_FI_DB_U8_RULE SET
                U8_CODE=@U8_CODE,
                U8_NAME=@U8_NAME,
                FILE_TYPE=@FILE_TYPE,
                BUSINESS_CODE=@BUSINESS_CODE,
                BUSINESS_NAME=@BUSINESS_NAME,
                DLR_ID=@DLR_ID,
                /*IS_ENABLE=@IS_ENABLE,*/
                MODIFIER=@USER_ID,
                UPDATE_CONTROL_ID=DEFAULT,
                LAST_UPDATED_DATE=DEFAULT
                WHERE RULE_ID=@RULE_ID
                AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");

                strList = new string[] {"U8_CODE", "U8_NAME", "FILE_TYPE", "BUSINESS_CODE", "BUSINESS_NAME", "DLR_ID",
                    "USER_ID","RULE_ID","UPDATE_CONTROL_ID"};
            }

            iNum = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, strList);
            // Zero rows, for example from a stale concurrency ID or an unknown RULE_ID, raises
            // ConcurrencyException. This check applies to the insert as well.
            if (!(iNum > 0))
                throw new ConcurrencyException("保存销售渠道档案失败！");

            // Success is reported as flag "1" plus a user message, stored under the MessageType
            // keys.
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "保存销售渠道档案成功！";
            return dicResult;
        }

        /// <summary>
        /// 查询销售渠道
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QuerySaleChannels(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();
            DataTable dt = null;
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The LEFT JOIN keeps every enabled VE0112 value even when it has no rule, leaving the
            // rule columns null. That is why the rule filters sit in the ON clause rather than in
            // WHERE.
            sqlParser.Sql(@"SELECT 
            V.LOOKUP_TYPE_CODE ,
            V.LOOKUP_VALUE_CODE AS BUSINESS_CODE,/*业务编码  业务端编码*/
            V.LOOKUP_VALUE_NAME AS BUSINESS_NAME,/*业务名称  业务端名称*/
            V.ORDER_NO,
            R.RULE_ID,/*规则ID*/
            R.U8_CODE,/*U8编码  U8端编码*/
            R.U8_NAME,/*U8名称  U8端名称*/
            R.FILE_TYPE,/*档案类别  档案类型,值列表:DB0075*/
            R.DLR_ID,/*专营店ID*/
            R.IS_ENABLE,/*是否可用*/
            R.UPDATE_CONTROL_ID/* 并发控制字段*/
            FROM T_CYVATRA_LOOKUP_VALUE V
              LEFT JOIN T_FI_DB_U8_RULE R 
              ON R.BUSINESS_CODE=V.LOOKUP_VALUE_CODE
               AND R.FILE_TYPE='5'
               AND R.IS_ENABLE='1' ");
            // This condition is appended before the WHERE text, so it becomes part of the ON
            // clause. It narrows which rules attach, not which channel values appear. Only the
            // presence of the key is checked here.
            if (dicParam.ContainsKey("DLR_ID"))
                sqlParser.Sql("DLR_ID", "AND R.DLR_ID=@DLR_ID", DbDataType.VARCHAR);

            //只能选择销售单据 调拨不需要在这里维护
            sqlParser.Sql(@"WHERE 1=1 
            AND V.IS_ENABLE='1'
            AND  V.LOOKUP_TYPE_CODE='VE0112'
            ORDER BY V.LOOKUP_VALUE_CODE ASC");
            // The query runs inside the caller's transaction, so it sees rows that transaction has
            // not yet committed.
            dt = sqlParser.Query(dicParam, tran);
            dic.Add("DT_RESULT", dt);
            return dic;
        }

        /// <summary>
        /// 唯一性验证
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> CheckSaleChannels(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();
            DataTable dt = null;
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Each condition below is added only when its key is present with a non-empty value.
            // With none of them given, every enabled FILE_TYPE '5' rule is returned. A present key
            // holding null throws at ToString.
            sqlParser.Sql(@"SELECT 
            R.BUSINESS_CODE,/*业务编码  业务端编码*/
            R.BUSINESS_NAME,/*业务名称  业务端名称*/
            R.RULE_ID,/*规则ID*/
            R.U8_CODE,/*U8编码  U8端编码*/
            R.U8_NAME,/*U8名称  U8端名称*/
            R.FILE_TYPE,/*档案类别  档案类型,值列表:DB0075*/
            R.DLR_ID,/*专营店ID*/
            R.IS_ENABLE,/*是否可用*/
            R.UPDATE_CONTROL_ID/* 并发控制字段*/
            FROM T_FI_DB_U8_RULE R
            WHERE R.FILE_TYPE='5'
               AND R.IS_ENABLE='1' ");
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
                sqlParser.Sql("DLR_ID", " AND R.DLR_ID=@DLR_ID", DbDataType.VARCHAR);
            if (dicParam.ContainsKey("BUSINESS_CODE") && !string.IsNullOrEmpty(dicParam["BUSINESS_CODE"].ToString()))
                sqlParser.Sql("BUSINESS_CODE", " AND R.BUSINESS_CODE=@BUSINESS_CODE", DbDataType.VARCHAR);
            if (dicParam.ContainsKey("BUSINESS_NAME") && !string.IsNullOrEmpty(dicParam["BUSINESS_NAME"].ToString()))
                sqlParser.Sql("BUSINESS_NAME", " AND R.BUSINESS_NAME=@BUSINESS_NAME", DbDataType.VARCHAR);
            // U8 code and name are compared through UPPER on both sides, so 'ab1' matches a stored
            // 'AB1'.
            if (dicParam.ContainsKey("U8_CODE") && !string.IsNullOrEmpty(dicParam["U8_CODE"].ToString()))
                sqlParser.Sql("U8_CODE", " AND UPPER(R.U8_CODE)=UPPER(@U8_CODE)", DbDataType.VARCHAR);
            if (dicParam.ContainsKey("U8_NAME") && !string.IsNullOrEmpty(dicParam["U8_NAME"].ToString()))
                sqlParser.Sql("U8_NAME", " AND UPPER(R.U8_NAME)=UPPER(@U8_NAME)", DbDataType.VARCHAR);
            dt = sqlParser.Query(dicParam, tran);
            dic.Add("DT_RESULT", dt);
            return dic;
        }
    }
}
