/*
 * Reads and writes big-area reference KPI standard rows in T_VE_CAP_SAREA_REFERKPI_INFO, always
 * inside the transaction the caller passes in. The two query overloads build SQL with
 * SqlQueryParser, adding an AND filter for each recognised key in dicParam. One overload returns
 * only saved enabled rows. The other returns every enabled reference and KPI pair, with saved
 * settings where they exist. Add and Update check required fields with DCapRuleHelper.CheckValue,
 * run a parameterised statement through SqlQueryParser.Update, and raise ConcurrencyException when
 * no row is affected. An update needs the UPDATE_CONTROL_ID that a query returned for that row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;

using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.CapRule
{
    /// <summary>
    /// 大区参考系KPI标准设置
    /// 表名称：T_VE_CAP_SAREA_REFERKPI_INFO
    /// </summary>
    public class DSetBigAreaReferenceKPI
    {
        /// <summary>
        /// 查询大区参考系KPI
        /// </summary>
        /// <param name="tran">数据连接事务</param>
        /// <param name="dicParam">查询条件</param>
        /// <returns>结果集</returns>
        public IDictionary<string, object> QuerySetBigAreaReferenceKPI(DbTransaction tran, IDictionary<string, object> dicParam, int args)
        {
            IDictionary<string, object> dicRow = new Dictionary<string, object>();
            IDictionary<string, object> queryParam = new Dictionary<string, object>();
            DataTable dtResult = null;
            SqlQueryParser parser = new SqlQueryParser();
            // The inner joins keep only settings whose big reference and KPI are both enabled, so
            // a setting pointing at a disabled reference or KPI is not returned. WHERE 1=1 lets
            // every optional filter below start with AND, whichever filters are present.
            parser.Sql(@"SELECT I.REFERENCEKPI_ID,/*小区参考系KPI标准ID  参考系KPI标准ID*/
                        I.REFERENCE_ID,/*参考系ID*/
                        B.BIG_REFERENCE_NAME AS REFERENCE_NAME,/*参考系名称*/
                        I.KPIS_ID,/*KPI指标ID*/
                        K.KPIS_NAME,/*KPI指标名称*/
                        K.KPIS_CODE,/*DMS指标编号*/
                        I.HISTORY_CRITERION,/*历史数据变动标准*/
                        I.KPI_CRITERION,/*参考系变动标准*/
                        I.IS_ENABLE,/*是否可用*/
                        I.UPDATE_CONTROL_ID/*并发控制字段*/
                        FROM T_VE_CAP_SAREA_REFERKPI_INFO I
                        INNER JOIN T_VE_CAP_BASE_BIG_REFERENCE B ON B.BIG_REFERENCE_ID=I.REFERENCE_ID AND B.IS_ENABLE='1'
                        INNER JOIN T_VE_CAP_KPIS K ON K.KPIS_ID=I.KPIS_ID AND K.IS_ENABLE='1'
                        WHERE 1=1
                        AND I.IS_ENABLE='1'
                        ");
            // Each filter is passed as a named CHAR parameter, and its value is added to
            // queryParam under that same name, so the SQL text and the parameter set must stay in
            // step.
            if (dicParam.ContainsKey("REFERENCEKPI_ID"))
            {
                parser.Sql("REFERENCEKPI_ID", "AND I.REFERENCEKPI_ID=@REFERENCEKPI_ID", DbDataType.CHAR);
                queryParam.Add("REFERENCEKPI_ID", dicParam["REFERENCEKPI_ID"] as string);
            }
            if (dicParam.ContainsKey("REFERENCE_ID"))
            {
                string REFERENCE_ID = dicParam["REFERENCE_ID"] as string;
                // A comma in the value turns the filter into an IN list with one parameter per
                // element. For example, "R1,R2,R3" produces IN
                // (@REFERENCE_ID_0,@REFERENCE_ID_1,@REFERENCE_ID_2), with REFERENCE_ID_0 to
                // REFERENCE_ID_2 bound to R1, R2 and R3.
                if (REFERENCE_ID.Contains(','))
                {
                    string[] strArr = REFERENCE_ID.Split(',');
                    parser.Sql(" AND I.REFERENCE_ID IN (");
                    for (int j = 0; j < strArr.Length; j++)
                    {
                        // Every element except the last gets a trailing comma, so the closing
                        // parenthesis added after the loop completes a valid list.
                        if (j < strArr.Length - 1)
                            parser.Sql("REFERENCE_ID_" + j, "@REFERENCE_ID_" + j + ",", DbDataType.CHAR);
                        else
                            parser.Sql("REFERENCE_ID_" + j, "@REFERENCE_ID_" + j, DbDataType.CHAR);
                        // The index suffix keeps the parameter names unique within this query, so
                        // Add does not meet a duplicate key.
                        queryParam.Add("REFERENCE_ID_" + j, strArr[j]);
                    }
                    parser.Sql(")");
                }
                else
                {
                    parser.Sql("REFERENCE_ID", " AND I.REFERENCE_ID =@REFERENCE_ID", DbDataType.CHAR);
                    queryParam.Add("REFERENCE_ID", dicParam["REFERENCE_ID"] as string);
                }
            }
            if (dicParam.ContainsKey("KPIS_ID"))
            {
                string KPIS_ID = dicParam["KPIS_ID"] as string;
                // Same list handling as for REFERENCE_ID, with KPIS_ID_0, KPIS_ID_1 and so on as
                // parameter names.
                if (KPIS_ID.Contains(','))
                {
                    string[] strArr = KPIS_ID.Split(',');
                    parser.Sql(" AND I.KPIS_ID IN (");
                    for (int j = 0; j < strArr.Length; j++)
                    {
                        if (j < strArr.Length - 1)
                            parser.Sql("KPIS_ID_" + j, "@KPIS_ID_" + j + ",", DbDataType.CHAR);
                        else
                            parser.Sql("KPIS_ID_" + j, "@KPIS_ID_" + j, DbDataType.CHAR);
                        queryParam.Add("KPIS_ID_" + j, strArr[j]);
                    }
                    parser.Sql(")");
                }
                else
                {
                    parser.Sql("KPIS_ID", " AND I.KPIS_ID=@KPIS_ID", DbDataType.CHAR);
                    queryParam.Add("KPIS_ID", dicParam["KPIS_ID"] as string);
                }

            }
            if (dicParam.ContainsKey("HISTORY_CRITERION"))
            {
                parser.Sql("HISTORY_CRITERION", "AND I.HISTORY_CRITERION=@HISTORY_CRITERION", DbDataType.CHAR);
                queryParam.Add("HISTORY_CRITERION", dicParam["HISTORY_CRITERION"] as string);
            }

            if (dicParam.ContainsKey("KPI_CRITERION"))
            {
                parser.Sql("KPI_CRITERION", "AND I.KPI_CRITERION=@KPI_CRITERION", DbDataType.CHAR);
                queryParam.Add("KPI_CRITERION", dicParam["KPI_CRITERION"] as string);
            }
            // ORDER BY must be appended after all filters, because any fragment added later would
            // follow it in the SQL.
            parser.Sql("ORDER BY B.ORDER_NO ASC ");
            // The DataTable is wrapped in a dictionary under "DT_RESULT", which is the key callers
            // read the rows from.
            dtResult = parser.Query(queryParam, tran);
            dicRow.Add("DT_RESULT", dtResult);
            return dicRow;
        }

        /// <summary>
        /// 查询大区参考系KPI(包括获取空的记录)
        /// </summary>
        /// <param name="tran">数据连接事务</param>
        /// <param name="dicParam">查询条件</param>
        /// <returns>结果集</returns>
        public IDictionary<string, object> QuerySetBigAreaReferenceKPI(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicRow = new Dictionary<string, object>();
            IDictionary<string, object> queryParam = new Dictionary<string, object>();
            DataTable dtResult = null;
            SqlQueryParser parser = new SqlQueryParser();
            // AK pairs every enabled big reference with every enabled KPI, because ON 1=1 matches
            // all rows. The saved settings are then left-joined onto those pairs. With 2
            // references and 3 KPIs, AK has 6 rows, and a pair with no saved setting comes back
            // with REFERENCEKPI_ID, the criteria and UPDATE_CONTROL_ID all null.
            parser.Sql(@"SELECT I.REFERENCEKPI_ID,/*参考系KPI标准ID*/
                          AK.REFERENCE_ID,/*参考系ID*/
                          AK.REFERENCE_NAME,/*参考系ID*/
                          AK.KPIS_ID,/*KPI指标ID*/
                          AK.KPIS_NAME,/*KPI指标名称*/
                          AK.KPIS_CODE,/*DMS指标编号*/
                          I.HISTORY_CRITERION,/*历史数据变动标准*/
                          I.KPI_CRITERION,/*参考系变动标准*/
                          I.IS_ENABLE,/*是否可用*/
                          I.UPDATE_CONTROL_ID/*并发控制字段*/
                          FROM (
                          SELECT B.BIG_REFERENCE_ID AS REFERENCE_ID,
                          B.BIG_REFERENCE_NAME AS REFERENCE_NAME,B.ORDER_NO,
                          K.KPIS_ID,K.KPIS_CODE,K.KPIS_NAME
                          FROM T_VE_CAP_BASE_BIG_REFERENCE B
                          LEFT JOIN T_VE_CAP_KPIS K ON 1=1 AND K.IS_ENABLE='1'
                          WHERE B.IS_ENABLE='1'
                          ORDER BY B.ORDER_NO,B.BIG_REFERENCE_NAME ASC
                          ) AK 
                          LEFT JOIN (
                          SELECT 
                          RI.REFERENCEKPI_ID,
                          RI.REFERENCE_ID,
                          RI.KPIS_ID,
                          RI.HISTORY_CRITERION,
                          RI.KPI_CRITERION,
                          RI.IS_ENABLE,
                          RI.UPDATE_CONTROL_ID
                          FROM T_VE_CAP_SAREA_REFERKPI_INFO RI 
                          WHERE RI.IS_ENABLE='1'
                          ) I ON AK.REFERENCE_ID=I.REFERENCE_ID AND AK.KPIS_ID=I.KPIS_ID
                          WHERE 1=1
                        ");
            // Filtering on I.REFERENCEKPI_ID removes the unsaved pairs, because a null column
            // never equals the parameter. Only the matching saved row can be returned.
            if (dicParam.ContainsKey("REFERENCEKPI_ID"))
            {
                parser.Sql("REFERENCEKPI_ID", "AND I.REFERENCEKPI_ID=@REFERENCEKPI_ID", DbDataType.CHAR);
                queryParam.Add("REFERENCEKPI_ID", dicParam["REFERENCEKPI_ID"] as string);
            }
            // Reference and KPI filters test AK rather than I, so pairs without a saved setting
            // still appear in the result.
            if (dicParam.ContainsKey("REFERENCE_ID"))
            {
                string REFERENCE_ID = dicParam["REFERENCE_ID"] as string;
                if (REFERENCE_ID.Contains(','))
                {
                    string[] strArr = REFERENCE_ID.Split(',');
                    parser.Sql(" AND AK.REFERENCE_ID IN (");
                    for (int j = 0; j < strArr.Length; j++)
                    {
                        if (j < strArr.Length - 1)
                            parser.Sql("REFERENCE_ID_" + j, "@REFERENCE_ID_" + j + ",", DbDataType.CHAR);
                        else
                            parser.Sql("REFERENCE_ID_" + j, "@REFERENCE_ID_" + j, DbDataType.CHAR);
                        queryParam.Add("REFERENCE_ID_" + j, strArr[j]);
                    }
                    parser.Sql(")");
                }
                else
                {
                    parser.Sql("REFERENCE_ID", " AND AK.REFERENCE_ID =@REFERENCE_ID", DbDataType.CHAR);
                    queryParam.Add("REFERENCE_ID", dicParam["REFERENCE_ID"] as string);
                }
            }
            if (dicParam.ContainsKey("KPIS_ID"))
            {
                string KPIS_ID = dicParam["KPIS_ID"] as string;
                if (KPIS_ID.Contains(','))
                {
                    string[] strArr = KPIS_ID.Split(',');
                    parser.Sql(" AND AK.KPIS_ID IN (");
                    for (int j = 0; j < strArr.Length; j++)
                    {
                        if (j < strArr.Length - 1)
                            parser.Sql("KPIS_ID_" + j, "@KPIS_ID_" + j + ",", DbDataType.CHAR);
                        else
                            parser.Sql("KPIS_ID_" + j, "@KPIS_ID_" + j, DbDataType.CHAR);
                        queryParam.Add("KPIS_ID_" + j, strArr[j]);
                    }
                    parser.Sql(")");
                }
                else
                {
                    parser.Sql("KPIS_ID", " AND AK.KPIS_ID=@KPIS_ID", DbDataType.CHAR);
                    queryParam.Add("KPIS_ID", dicParam["KPIS_ID"] as string);
                }

            }
            // Filters on the criteria columns test I, so they also drop pairs that have no saved
            // setting.
            if (dicParam.ContainsKey("HISTORY_CRITERION"))
            {
                parser.Sql("HISTORY_CRITERION", "AND I.HISTORY_CRITERION=@HISTORY_CRITERION", DbDataType.CHAR);
                queryParam.Add("HISTORY_CRITERION", dicParam["HISTORY_CRITERION"] as string);
            }

            if (dicParam.ContainsKey("KPI_CRITERION"))
            {
                parser.Sql("KPI_CRITERION", "AND I.KPI_CRITERION=@KPI_CRITERION", DbDataType.CHAR);
                queryParam.Add("KPI_CRITERION", dicParam["KPI_CRITERION"] as string);
            }
            // The outer ORDER BY fixes the final row order by the reference's ORDER_NO and then
            // its name.
            parser.Sql("ORDER BY AK.ORDER_NO,AK.REFERENCE_NAME ASC");
            dtResult = parser.Query(queryParam, tran);
            dicRow.Add("DT_RESULT", dtResult);
            return dicRow;
        }

        /// <summary>
        /// 大区参考系KPI保存
        /// </summary>
        /// <param name="tran">数据连接事务</param>
        /// <param name="dicParam">查询条件</param>
        /// <returns>结果集</returns>
        public IDictionary<string, object> SaveSetBigAreaReferenceKPI(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicRow = new Dictionary<string, object>();
            return dicRow;
        }

        /// <summary>
        /// 大区参考系KPI保存
        /// </summary>
        /// <param name="tran">数据连接事务</param>
        /// <param name="dicParam">查询条件</param>
        /// <returns>结果集</returns>
        public IDictionary<string, object> AddSetBigAreaReferenceKPI(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicRow = new Dictionary<string, object>();
            StringBuilder sbSql = new StringBuilder();
            int result = 0;
            

            // The ID is filled in two steps. The first handles a missing key. The second covers a
            // key whose value is null, empty or not a string. Both write into the caller's
            // dicParam, so the caller can read the generated ID afterwards.
            if (!dicParam.ContainsKey("REFERENCEKPI_ID"))
            {
                dicParam.Add("REFERENCEKPI_ID", StringHelper.GetGUID());
            }
            if (string.IsNullOrEmpty(dicParam["REFERENCEKPI_ID"] as string))
            {
                dicParam["REFERENCEKPI_ID"] = StringHelper.GetGUID();
            }
            // A new row is enabled unless the caller supplies a non-empty IS_ENABLE.
            if (!dicParam.ContainsKey("IS_ENABLE"))
            {
                dicParam.Add("IS_ENABLE", "1");
            }
            if (string.IsNullOrEmpty(dicParam["IS_ENABLE"] as string))
            {
                dicParam["IS_ENABLE"] = "1";
            }
            // This array and the message array are parallel: the label at each index names the
            // field at the same index. Any field added to one needs a label added to the other.
            string[] strArrApplyIsNullCheckItems = new string[] {"REFERENCEKPI_ID",
            "REFERENCE_ID","KPIS_ID","HISTORY_CRITERION","KPI_CRITERION","USER_ID","IS_ENABLE"
            };
            string[] strArrApplyMessageItems = new string[] {"参考系KPI标准ID",
            "参考系ID","KPI指标ID","历史数据变动标准","参考系变动标准","创建人","是否可用"
            };
            // A non-empty message stops the insert with an exception before any SQL runs. Because
            // the defaults above are applied first, REFERENCEKPI_ID and IS_ENABLE always pass this
            // check.
            string msg = DCapRuleHelper.CheckValue(dicParam, strArrApplyIsNullCheckItems, strArrApplyMessageItems);
            if (msg.Length > 0)
            {
                throw new Exception(msg);
            }
                // USER_ID fills both CREATOR and MODIFIER, so a new row starts with its creator as
                // last modifier. UPDATE_CONTROL_ID is not written here.
                sbSql.Append(@"INSERT INTO T_VE_CAP_SAREA_REFERKPI_INFO (
              REFERENCEKPI_ID,/*小区参考系KPI标准ID  参考系KPI标准ID*/
              REFERENCE_ID,/*参考系ID*/
              KPIS_ID,/*KPI指标ID*/
              HISTORY_CRITERION,/*历史数据变动标准*/
              KPI_CRITERION,/*参考系变动标准*/
              IS_ENABLE,/*是否可用*/
              CREATOR,/*创建人*/
              MODIFIER/*最后修改人*/
              ) VALUES(
              @REFERENCEKPI_ID,
              @REFERENCE_ID,
              @KPIS_ID,
              @HISTORY_CRITERION,
              @KPI_CRITERION,
              @IS_ENABLE,
              @USER_ID,
              @USER_ID
              )");
            // The same field list used for validation is handed to SqlQueryParser.Update. A result
            // of zero or less is treated as a failed insert.
            result = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, strArrApplyIsNullCheckItems);
            if (result <= 0)
            {
                throw new ConcurrencyException("新增大区参考系KPI标准设置失败！");
            }
            // Success is reported as flag "1" plus a user message, both keyed by MessageType
            // members. Failures are thrown, not returned.
            dicRow[MessageType.消息返回标记] = "1";
            dicRow[MessageType.用户提醒信息] = "新增大区参考系KPI标准设置成功！";
            return dicRow;
        }

        /// <summary>
        /// 大区参考系KPI保存
        /// </summary>
        /// <param name="tran">数据连接事务</param>
        /// <param name="dicParam">查询条件</param>
        /// <returns>结果集</returns>
        public IDictionary<string, object> UpdateSetBigAreaReferenceKPI(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicRow = new Dictionary<string, object>();
            StringBuilder sbSql = new StringBuilder();
            int result = 0;
            // UPDATE_CONTROL_ID is required because the WHERE clause matches on it together with
            // REFERENCEKPI_ID. IS_ENABLE is not in the list, since the statement never changes it.
            string[] strArrApplyIsNullCheckItems = new string[] { "UPDATE_CONTROL_ID",
            "REFERENCEKPI_ID","REFERENCE_ID","KPIS_ID","HISTORY_CRITERION","KPI_CRITERION","USER_ID"
            };
            string[] strArrApplyMessageItems = new string[] {"更新控制ID",
            "参考系KPI标准ID","参考系ID","KPI指标ID","历史数据变动标准","参考系变动标准","修改人员"
            };
                string msg = DCapRuleHelper.CheckValue(dicParam, strArrApplyIsNullCheckItems, strArrApplyMessageItems);
                if (msg.Length > 0)
                {
                    throw new Exception(msg);
                }
                // This is an optimistic concurrency check. If another writer changed the row after
                // it was read, its UPDATE_CONTROL_ID no longer equals the value passed in, no row
                // matches, and the code below throws ConcurrencyException. The control value and
                // LAST_UPDATED_DATE are reset from column defaults rather than from caller input,
                // and REFERENCEKPI_ID itself is never changed.
                sbSql.Append(@"UPDATE T_VE_CAP_SAREA_REFERKPI_INFO SET
                  REFERENCE_ID=@REFERENCE_ID,
                  KPIS_ID=@KPIS_ID,
                  HISTORY_CRITERION=@HISTORY_CRITERION,
                  KPI_CRITERION=@KPI_CRITERION,
                  MODIFIER=@USER_ID,
                  UPDATE_CONTROL_ID=DEFAULT,
                  LAST_UPDATED_DATE=DEFAULT
                  WHERE REFERENCEKPI_ID=@REFERENCEKPI_ID
                  AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                // Zero affected rows means either the ID does not exist or the control value is
                // stale. Both cases produce the same ConcurrencyException.
                result = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, strArrApplyIsNullCheckItems);
                if (result <= 0)
                {
                    throw new ConcurrencyException("修改大区参考系KPI标准设置失败！");
                }
                // On success the same flag and message keys as in Add are set, so callers can
                // handle both operations alike.
                dicRow[MessageType.消息返回标记] = "1";
                dicRow[MessageType.用户提醒信息] = "修改大区参考系KPI标准设置成功！";
            return dicRow;
        }
    }
}
