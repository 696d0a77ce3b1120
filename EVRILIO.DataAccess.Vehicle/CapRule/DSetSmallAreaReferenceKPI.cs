/*
 * Reads and writes the small-area reference-system KPI standards kept in
 * T_VE_CAP_SAREA_REFERKPI_INFO. The query pairs every enabled reference system with every enabled
 * KPI and left-joins any stored standard onto each pair, so callers see both saved and
 * not-yet-saved combinations. The add and update methods check their required keys through
 * DCapRuleHelper.CheckValue and write one row inside the caller's transaction. They throw when no
 * row is affected. An update needs the UPDATE_CONTROL_ID that the query returned, and the UPDATE
 * resets that column on each successful write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.CapRule
{
    /// <summary>
    /// 小区参考系KPI标准设置
    /// </summary>
    public class DSetSmallAreaReferenceKPI
    {
        /// <summary>
        /// 小区参考系KPI标准设置-查询
        /// </summary>
        public IDictionary<string, object> QuerySetSmallAreaReferenceKPI(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();

            // Only filters that bind a parameter put a value here; comma-separated IN lists are
            // written straight into the SQL text instead.
            IDictionary<string, object> param = new Dictionary<string, object>();

            DataTable dt=null;

            SqlQueryParser query = new SqlQueryParser();
            query.Sql(@"SELECT I.REFERENCEKPI_ID,/*参考系KPI标准ID*/
                          AK.REFERENCE_ID,/*参考系ID*/
                          ");
            // With CONCATREFNAME equal to "1", the name column becomes the big-area name, a hyphen
            // and the reference name; for example "East" and "A" give "East-A". The nested
            // two-argument CONCAT builds this. Any other value, or a missing key, keeps the plain
            // reference name under the same REFERENCE_NAME alias.
            if (dicParam.ContainsKey("CONCATREFNAME") && dicParam["CONCATREFNAME"].ToString() == "1")
            {
                query.Sql("CONCAT(AK.BIG_REFERENCE_NAME,CONCAT('-',AK.REFERENCE_NAME)) AS REFERENCE_NAME,/*小区名称*/");
            }
            else {
                query.Sql("AK.REFERENCE_NAME,/*参考系名称*/");
            }
                       

            query.Sql(@"AK.KPIS_ID,/*KPI指标ID*/
                          AK.KPIS_NAME,/*KPI指标名称*/
                          AK.KPIS_CODE,/*DMS指标编号*/
                          I.HISTORY_CRITERION,/*历史数据变动标准*/
                          I.KPI_CRITERION,/*参考系变动标准*/
                          I.IS_ENABLE,/*是否可用*/
                          I.UPDATE_CONTROL_ID/*并发控制字段*/
                          FROM (
                          SELECT R.REFERENCE_ID,
                          R.REFERENCE_NAME,
							R.ORDER_NO,
							B.BIG_REFERENCE_NAME,
                          K.KPIS_ID,K.KPIS_CODE,
							K.KPIS_NAME
                          FROM T_VE_CAP_BASE_REFERENCE_SYS R 
							INNER JOIN T_VE_CAP_BASE_BIG_REFERENCE B ON B.BIG_REFERENCE_ID=R.BIG_AREA_ID AND B.IS_ENABLE='1'
                          LEFT JOIN T_VE_CAP_KPIS K ON 1=1 AND K.IS_ENABLE='1'
                          WHERE R.IS_ENABLE='1'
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
                          WHERE 1=1");




            if (dicParam.ContainsKey("REFERENCEKPI_ID"))
            {
                query.Sql("REFERENCEKPI_ID", "AND I.REFERENCEKPI_ID=@REFERENCEKPI_ID");
                param.Add("REFERENCEKPI_ID", dicParam["REFERENCEKPI_ID"] as string);
            }
            // A value containing a comma is split into an IN list of quoted literals, so "R1,R2"
            // gives AND AK.REFERENCE_ID IN ('R1','R2'). A single value is bound as the
            // @REFERENCE_ID parameter instead.
            if (dicParam.ContainsKey("REFERENCE_ID"))
            {
                string reference = dicParam["REFERENCE_ID"] as string;
                if (reference.Contains(','))
                {
                    string[] str = reference.Split(',');

                    query.Sql(" AND AK.REFERENCE_ID IN (");
                    for (int i = 0; i < str.Length; i++)
                    {
                        // Every element except the last is followed by a comma, so the list ends
                        // cleanly at the ")" appended after the loop.
                        if (i < str.Length - 1)
                            query.Sql("'" + str[i].Replace("'", "''") + "',");
                        else
                            query.Sql("'" + str[i].Replace("'", "''") + "'");
                    }
                    query.Sql(")");
                }
                else
                {
                    query.Sql("REFERENCE_ID", " AND AK.REFERENCE_ID =@REFERENCE_ID");
                    param.Add("REFERENCE_ID", dicParam["REFERENCE_ID"] as string);
                }
            }
            // Same split-or-bind handling as REFERENCE_ID, applied to the KPI id.
            if (dicParam.ContainsKey("KPIS_ID"))
            {
                string kpis = dicParam["KPIS_ID"] as string;
                if (kpis.Contains(','))
                {
                    string[] str = kpis.Split(',');

                    query.Sql(" AND AK.KPIS_ID IN (");
                    for (int i = 0; i < str.Length; i++)
                    {
                        if (i < str.Length - 1)
                            query.Sql("'" + str[i].Replace("'", "''") + "',");
                        else
                            query.Sql("'" + str[i].Replace("'", "''") + "'");
                    }
                    query.Sql(")");
                }
                else
                {
                    query.Sql("KPIS_ID", " AND AK.KPIS_ID=@KPIS_ID");
                    param.Add("KPIS_ID", dicParam["KPIS_ID"] as string);
                }
            }
            if (dicParam.ContainsKey("HISTORY_CRITERION"))
            {
                query.Sql("HISTORY_CRITERION", "AND I.HISTORY_CRITERION=@HISTORY_CRITERION");
                param.Add("HISTORY_CRITERION", dicParam["HISTORY_CRITERION"] as string);
            }
            if (dicParam.ContainsKey("KPI_CRITERION"))
            {
                query.Sql("KPI_CRITERION", "AND I.KPI_CRITERION=@KPI_CRITERION");
                param.Add("KPI_CRITERION", dicParam["KPI_CRITERION"] as string);
            }
           
            // AK.REFERENCE_NAME is the plain reference name even when the concatenated alias is
            // selected, so rows sort by ORDER_NO and then by plain reference name in both modes.
            query.Sql("ORDER BY AK.ORDER_NO,AK.REFERENCE_NAME ASC");

            // The table is returned under the DT_RESULT key, which is the only entry in the
            // result.
            dt = query.Query(param, tran);
            result.Add("DT_RESULT", dt);
            return result;
        }
        /// <summary>
        /// 小区参考系KPI标准设置-保存
        /// </summary>
        public IDictionary<string, object> SaveSetSmallAreaReferenceKPI(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            return dicResult;
        }
        /// <summary>
        /// 小区参考系KPI标准设置-添加
        /// </summary>
        public IDictionary<string, object> AddSetSmallAreaReferenceKPI(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
                        
            StringBuilder sb = new StringBuilder();
            // Holds the affected-row count returned by the INSERT.
            int deleted = 0;

            /*给默认值*/
            if (!dicParam.ContainsKey("REFERENCEKPI_ID"))
            {
                // The key is added first because the indexer read just below would throw on an
                // absent key. Both defaults are written into the caller's dictionary, so the
                // caller can read the generated REFERENCEKPI_ID after the call.
                dicParam.Add("REFERENCEKPI_ID", StringHelper.GetGUID());
            }
            // Together with the step above, this gives a new GUID whether the id is absent, null
            // or empty.
            if (string.IsNullOrEmpty(dicParam["REFERENCEKPI_ID"] as string))
            {
                dicParam["REFERENCEKPI_ID"] = StringHelper.GetGUID();
            }
            // IS_ENABLE defaults to "1" in the same two steps, so a new standard is enabled unless
            // the caller supplies another value.
            if (!dicParam.ContainsKey("IS_ENABLE"))
            {
                dicParam.Add("IS_ENABLE", "1");
            }
            if (string.IsNullOrEmpty(dicParam["IS_ENABLE"] as string))
            {
                dicParam["IS_ENABLE"] = "1";
            }

            // keys and CNNames are parallel arrays: the Chinese name at each index labels the key
            // at the same index in the validation message. USER_ID is required because it fills
            // both CREATOR and MODIFIER.
            string[] keys = new string[] { "REFERENCEKPI_ID", "REFERENCE_ID", "KPIS_ID","HISTORY_CRITERION","KPI_CRITERION","USER_ID", "IS_ENABLE"};
            string[] CNNames = new string[] { "参考系KPI标准ID", "参考系ID", "KPI指标ID", "历史数据变动标准","参考系变动标准", "创建人","是否可用" };

            string strResult = DCapRuleHelper.CheckValue(dicParam, keys, CNNames);

            // A non-empty message from CheckValue aborts before any SQL runs.
            if (strResult.Length > 0)
            {
                throw new Exception(strResult);
            }

            sb.Append(@"INSERT INTO T_VE_CAP_SAREA_REFERKPI_INFO (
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
            deleted = SqlQueryParser.Update(sb.ToString(), dicParam, tran, keys);
            // Zero affected rows is reported as a ConcurrencyException. On success, the result
            // carries the return flag "1" and the user message.
            if (deleted <= 0)
            {
                throw new ConcurrencyException("新增小区参考系KPI标准设置失败！");
            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "新增小区参考系KPI标准设置成功！";

            return dicResult;
        }

        /// <summary>
        /// 小区参考系KPI标准设置-修改
        /// </summary>
        public IDictionary<string, object> UpdateSetSmallAreaReferenceKPI(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            
            StringBuilder sb = new StringBuilder();
            int deleted = 0;
            // UPDATE_CONTROL_ID is required because it is the concurrency token the caller read
            // through the query. IS_ENABLE is not in the list and stays unchanged by this UPDATE.
            string[] keys =new string[] {"UPDATE_CONTROL_ID" ,"REFERENCEKPI_ID", "REFERENCE_ID", "KPIS_ID","HISTORY_CRITERION","KPI_CRITERION","USER_ID"};
            string[] CNNames =new string[] {"更新控制ID" ,"参考系KPI标准ID", "参考系ID", "KPI指标ID", "历史数据变动标准","参考系变动标准", "修改人员"};

            string strResult = DCapRuleHelper.CheckValue(dicParam, keys, CNNames);

            if (strResult.Length>0)
            {
                throw new Exception(strResult);
            }

            // The WHERE matches only while the stored UPDATE_CONTROL_ID still equals the caller's
            // copy. The SET then resets that column and LAST_UPDATED_DATE to their column
            // defaults. If another write has changed the token since it was read, this statement
            // matches 0 rows and the ConcurrencyException below is thrown.
            sb.Append(@"UPDATE T_VE_CAP_SAREA_REFERKPI_INFO SET
                  REFERENCE_ID=@REFERENCE_ID,
                  KPIS_ID=@KPIS_ID,
                  HISTORY_CRITERION=@HISTORY_CRITERION,
                  KPI_CRITERION=@KPI_CRITERION,
                  MODIFIER=@USER_ID,
                  UPDATE_CONTROL_ID=DEFAULT,
                  LAST_UPDATED_DATE=DEFAULT
                  WHERE REFERENCEKPI_ID=@REFERENCEKPI_ID
                  AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            // Affected-row count; 0 means the id was not found or the token no longer matched.
            deleted = SqlQueryParser.Update(sb.ToString(), dicParam, tran, keys);
            if (deleted <= 0)
            {
                throw new ConcurrencyException("修改小区参考系KPI标准设置失败！");
            }
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "修改小区参考系KPI标准设置成功！";

            return dicResult;
        }
       
    }
}
