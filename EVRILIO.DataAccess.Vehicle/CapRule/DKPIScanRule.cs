/*
 * Maintains KPI scan rules in table T_VE_CAP_BASE_KPIS_SCAN, each holding a code, a name, a
 * minimum and a maximum standard value, a remark and an enable flag. QueryKPIScanRule builds a
 * SELECT over enabled rows and appends an equality filter for each optional key found in dicParam,
 * then returns the table under "DT_RESULT". AddKPIScanRule fills in defaults, checks required
 * fields and inserts one row. UpdateKPIScanRule changes one row guarded by UPDATE_CONTROL_ID. All
 * statements run on the caller's DbTransaction; failures are thrown as DataAccessException, and
 * successes return the MessageType flag "1" with a user message.
 */
using System.Collections.Generic;
using System.Text;
using System.Collections;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.CapRule
{
    /// <summary>
    /// KPI扫描标准维护
    /// </summary>
    public class DKPIScanRule
    {
        public IDictionary<string, object> SaveKPIScanRule(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> backKpiList = new Dictionary<string, object>();

            return backKpiList;
        }

        /// <summary>
        /// 查询KPI扫描标准配置
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数列表</param>
        /// <returns>数据</returns>
        public IDictionary<string, object> QueryKPIScanRule(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();
            IDictionary<string, object> dicSql = new Dictionary<string, object>();
            DataTable dtKpiList = null;
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // "WHERE 1=1" lets every optional filter below be appended starting with AND; the
            // fixed IS_ENABLE='1' means disabled rules are never returned, even when a matching
            // SCAN_ID is given.
            sqlQuery.Sql(@"SELECT S.SCAN_ID,/*KPI扫描标准配置ID*/
                S.KPI_RULE_CODE,/*,KPI扫描标准编码*/
                S.KPI_RULE_NAME,/*KPI扫描标准名称*/
                S.MIN_VALUE,/*最小标准值*/
                S.MAX_VALUE,/*最大标准值*/
                S.REMARK,/*备注*/
                S.IS_ENABLE,/*是否可用*/
                S.UPDATE_CONTROL_ID/*并发控制字段*/
                FROM T_VE_CAP_BASE_KPIS_SCAN S
                WHERE 1=1
                AND S.IS_ENABLE='1'");
            //KPI扫描标准配置ID
            if (dicParam.ContainsKey("SCAN_ID"))
            {
                // A filter is added only when the key exists in dicParam. The value is read with
                // "as string", so a non-string value such as a decimal 5 for MIN_VALUE becomes a
                // null parameter rather than "5".
                sqlQuery.Sql("SCAN_ID", "AND S.SCAN_ID=@SCAN_ID");
                dicSql.Add("SCAN_ID", dicParam["SCAN_ID"] as string);
            }
            //KPI扫描标准编码
            if (dicParam.ContainsKey("KPI_RULE_CODE"))
            {
                sqlQuery.Sql("KPI_RULE_CODE", " AND S.KPI_RULE_CODE =@KPI_RULE_CODE");
                dicSql.Add("KPI_RULE_CODE", dicParam["KPI_RULE_CODE"] as string);
            }
            //KPI扫描标准名称
            if (dicParam.ContainsKey("KPI_RULE_NAME"))
            {
                // Names are matched by exact equality, so a partial name finds no rows.
                sqlQuery.Sql("KPI_RULE_NAME", " AND S.KPI_RULE_NAME =@KPI_RULE_NAME");
                dicSql.Add("KPI_RULE_NAME", dicParam["KPI_RULE_NAME"] as string);
            }
            //最小标准值
            if (dicParam.ContainsKey("MIN_VALUE"))
            {
                sqlQuery.Sql("MIN_VALUE", " AND S.MIN_VALUE=@MIN_VALUE");
                dicSql.Add("MIN_VALUE", dicParam["MIN_VALUE"] as string);
            }
            // Runs the assembled SQL with only the parameters collected above, inside the caller's
            // transaction.
            dtKpiList = sqlQuery.Query(dicSql, tran);
            // Callers read the result DataTable from the "DT_RESULT" key.
            dic.Add("DT_RESULT", dtKpiList);
            return dic;
        }

        /// <summary>
        /// 新增KPI扫描标准维护
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">数据列表</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> AddKPIScanRule(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            StringBuilder sb = new StringBuilder();
            int count = 0;

            // 主键为空则生成主键
            if (string.IsNullOrEmpty(dicParam.SafeGet("SCAN_ID") as string))
            {
                // A missing, null or empty SCAN_ID is replaced by a new GUID string, written back
                // into the caller's dictionary.
                string scanID = StringHelper.GetGUID();
                dicParam["SCAN_ID"] = scanID;
            }

            // 是否可用默认为"1"
            if (dicParam.ContainsKey("IS_ENABLE") && string.IsNullOrEmpty(dicParam["IS_ENABLE"] as string))
            {
                dicParam["IS_ENABLE"] = "1";
            }
            else if (!dicParam.ContainsKey("IS_ENABLE"))
            {
                dicParam.Add("IS_ENABLE", "1");
            }

            // 验证必填项
            string[] federationKeys = new string[] { "KPI_RULE_CODE", "KPI_RULE_NAME", "MIN_VALUE","MAX_VALUE","REMARK","USER_ID","IS_ENABLE" };
            string[] federationKeysName = new string[] { "KPI扫描标准编码", "KPI扫描标准名称", "最小标准值", "最大标准值","备注","创建人","是否可用" };
            // A non-empty return from CheckValue aborts the insert before any SQL runs, and the
            // text is thrown to the caller as the error message.
            string checkValue = DCapRuleHelper.CheckValue(dicParam, federationKeys, federationKeysName);
            if (checkValue.Length > 0)
            {
                throw new DataAccessException(checkValue);
            }

            // CREATOR and MODIFIER both take @USER_ID, so a new row shows the same creator and
            // last modifier. Columns not listed here are left to the table's defaults or null.
            sb.Append(@"INSERT INTO T_VE_CAP_BASE_KPIS_SCAN(
                      SCAN_ID,/*KPI扫描标准配置ID*/
                      KPI_RULE_CODE,/*KPI扫描标准编码*/
                      KPI_RULE_NAME,/*KPI扫描标准名称*/
                      MIN_VALUE,/*最小标准值*/
                      MAX_VALUE,/*最大标准值*/
                      REMARK,/*备注*/
                      IS_ENABLE,/*是否可用*/
                      CREATOR,/*创建人*/
                      MODIFIER/*最后更新人*/
                      ) VALUES(
                      SYS_GUID(),
                      @KPI_RULE_CODE,
                      @KPI_RULE_NAME,
                      @MIN_VALUE,
                      @MAX_VALUE,
                      @REMARK,
                      @IS_ENABLE,
                      @USER_ID,
                      @USER_ID
                      )");
            // count is the number of affected rows; zero or less is treated as a failed insert and
            // thrown, leaving the transaction outcome to the caller.
            count = SqlQueryParser.Update(sb.ToString(), dicParam, tran, federationKeys);
            if (count <= 0)
            {
                throw new DataAccessException("新增KPI扫描标准维护失败！");
            }

            // The success result carries the return flag "1" and a user-facing message, matching
            // UpdateKPIScanRule.
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "新增KPI扫描标准维护成功！";
            return dicResult;
        }

        /// <summary>
        /// 修改KPI扫描标准维护
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">数据列表</param>
        /// <returns>返回数据</returns>
        public IDictionary<string, object> UpdateKPIScanRule(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            StringBuilder sb = new StringBuilder();
            int count = 0;

            // 验证必填项
            string[] federationKeys = new string[] { "SCAN_ID", "KPI_RULE_CODE", "MIN_VALUE","MAX_VALUE","REMARK","USER_ID", "UPDATE_CONTROL_ID" };
            string[] federationKeysName = new string[] { "KPI扫描标准配置ID", "KPI扫描标准编码", "最小标准值", "最大标准值","备注","修改人", "UPDATE_CONTROL_ID" };
            string checkValue = DCapRuleHelper.CheckValue(dicParam, federationKeys, federationKeysName);
            if (checkValue.Length > 0)
            {
                throw new DataAccessException(checkValue);
            }

            // The row must match both SCAN_ID and the UPDATE_CONTROL_ID the caller read earlier,
            // and the SET resets UPDATE_CONTROL_ID and LAST_UPDATED_DATE to their column defaults.
            // Example: if two users load the same row and the first saves, the second user's older
            // UPDATE_CONTROL_ID matches no row, so count is 0.
            sb.Append(@"UPDATE T_VE_CAP_BASE_KPIS_SCAN SET
                    KPI_RULE_CODE=@KPI_RULE_CODE,
                    MIN_VALUE=@MIN_VALUE,
                    MAX_VALUE=@MAX_VALUE,
                    REMARK=@REMARK,
                    MODIFIER=@USER_ID,
                    UPDATE_CONTROL_ID=DEFAULT,
                    LAST_UPDATED_DATE=DEFAULT
                    WHERE SCAN_ID=@SCAN_ID
                    AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            count = SqlQueryParser.Update(sb.ToString(), dicParam, tran, federationKeys);
            if (count <= 0)
            {
                // A count of zero can also come from a SCAN_ID that does not exist or whose row
                // was removed, but the message always reports a concurrent change and asks for a
                // reload.
                throw new DataAccessException("修改KPI扫描标准维护失败,该记录已被修改，请重新加载！");
            }

            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "修改KPI扫描标准维护成功！";
            return dicResult;
        }
    }
}
