/*
 * Stores and reads rules in T_FI_DB_U8_RULE that link sale-method codes (lookup type VE0018) to
 * U8-side codes and names; both queries only read enabled rules with FILE_TYPE '4'.
 * SaveSaleMethods inserts or updates one rule and uses UPDATE_CONTROL_ID as an
 * optimistic-concurrency token. QuerySaleMethods lists sale methods together with any matching
 * rule, and CheckSaleMethods looks up existing rules by optional filters. Every method runs its
 * SQL through SqlQueryParser on the caller's transaction and returns a dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using EVRILIO.Tools;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DSaleMethods
    {
        /// <summary>
        /// An empty UPDATE_CONTROL_ID means a new rule; any other value means editing the row whose
        /// RULE_ID and token both match. The key must be present with a non-null value, because its
        /// ToString result is tested directly. On success it returns flag "1" and a user message.
        /// </summary>
        public IDictionary<string, object> SaveSaleMethods(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            StringBuilder sqlstr = new StringBuilder();
            int iRet = 0;
            string[] agrs =null;
            if (string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"].ToString()))
            {
                sqlstr.Append(@"INSERT INTO T_FI_DB_U8_RULE(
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
                // RULE_ID comes from sys_guid() and is not read from dicParam, and USER_ID fills
                // both CREATOR and MODIFIER.
                agrs = new string[] { "U8_CODE", "U8_NAME", "FILE_TYPE", "BUSINESS_CODE", "BUSINESS_NAME", "DLR_ID", "USER_ID" };

            }
            else 
            {
                // Because the WHERE clause matches the caller's UPDATE_CONTROL_ID as well as
                // RULE_ID, the update touches zero rows if the row was saved or removed after the
                // caller read it.
                sqlstr.Append(@"UPDATE T_FI_DB_U8_RULE SET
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
                agrs = new string[] { "U8_CODE", "U8_NAME", "FILE_TYPE", "BUSINESS_CODE", "BUSINESS_NAME", "DLR_ID", "USER_ID", "RULE_ID", "UPDATE_CONTROL_ID" };
            }
            iRet = SqlQueryParser.Update(sqlstr.ToString(), dicParam, tran, agrs);
            // Zero affected rows on either path raises ConcurrencyException, so the caller gets no
            // result dictionary.
            if (iRet <= 0)
            {
                throw new ConcurrencyException("保存销售方式档案失败！");
            }
            result[MessageType.消息返回标记] = "1";
            result[MessageType.用户提醒信息] = "保存销售方式档案成功！";
            return result;
        }

        /// <summary>
        /// Lists every enabled VE0018 lookup value in code order and left-joins enabled FILE_TYPE
        /// '4' rules with the same business code. A sale method with no such rule still appears,
        /// with its rule columns null.
        /// </summary>
        public IDictionary<string, object> QuerySaleMethods(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            IDictionary<string, object> paramNew = new Dictionary<string, object>();
            DataTable dtResult = null;
            SqlQueryParser sQueryParser = new SqlQueryParser();
            sQueryParser.Sql(@"SELECT 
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
               AND R.FILE_TYPE='4'
               AND R.IS_ENABLE='1' ");
            // This fragment is appended before the WHERE clause, so it becomes part of the LEFT
            // JOIN condition: it narrows which rules are attached, not which sale methods are
            // listed. A non-string DLR_ID becomes null through `as string`.
            if (dicParam.ContainsKey("DLR_ID"))
            {
                sQueryParser.Sql("DLR_ID", "AND R.DLR_ID=@DLR_ID");
                paramNew.Add("DLR_ID", dicParam["DLR_ID"] as string);
            }
            sQueryParser.Sql(@"WHERE 1=1 
            AND V.IS_ENABLE='1'
            AND  V.LOOKUP_TYPE_CODE='VE0018'
            ORDER BY V.LOOKUP_VALUE_CODE ASC");
            
            dtResult = sQueryParser.Query(paramNew, tran);
            result.Add("DT_RESULT", dtResult);
            return result;
        }


        /// <summary>
        /// Each filter is skipped when its key is missing or holds an empty string, so with no
        /// filters every enabled FILE_TYPE '4' rule is returned. A key that is present with a null
        /// value throws on ToString.
        /// </summary>
        public IDictionary<string, object> CheckSaleMethods(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            DataTable dtResult = null;
            SqlQueryParser sQueryParser = new SqlQueryParser();
            sQueryParser.Sql(@"SELECT 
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
            WHERE R.FILE_TYPE='4'
               AND R.IS_ENABLE='1' ");
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                sQueryParser.Sql("DLR_ID", " AND R.DLR_ID=@DLR_ID");
            }
            if (dicParam.ContainsKey("BUSINESS_CODE") && !string.IsNullOrEmpty(dicParam["BUSINESS_CODE"].ToString()))
            {
                sQueryParser.Sql("BUSINESS_CODE", " AND R.BUSINESS_CODE=@BUSINESS_CODE");
            }
            if (dicParam.ContainsKey("BUSINESS_NAME") && !string.IsNullOrEmpty(dicParam["BUSINESS_NAME"].ToString()))
            {
                sQueryParser.Sql("BUSINESS_NAME", " AND R.BUSINESS_NAME=@BUSINESS_NAME");
            }
            // U8 code and name are compared after upper-casing both sides, so "ab01" finds a
            // stored "AB01". Business code and name must match exactly.
            if (dicParam.ContainsKey("U8_CODE") && !string.IsNullOrEmpty(dicParam["U8_CODE"].ToString()))
            {
                sQueryParser.Sql("U8_CODE", " AND UPPER(R.U8_CODE)=UPPER(@U8_CODE)");
            }
            if (dicParam.ContainsKey("U8_NAME") && !string.IsNullOrEmpty(dicParam["U8_NAME"].ToString()))
            {
                sQueryParser.Sql("U8_NAME", " AND UPPER(R.U8_NAME)=UPPER(@U8_NAME)");
            }
            dtResult = sQueryParser.Query(dicParam, tran);
            result.Add("DT_RESULT", dtResult);
            return result;
        }
    }
}
