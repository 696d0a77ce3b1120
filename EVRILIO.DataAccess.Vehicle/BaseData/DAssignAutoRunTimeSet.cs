/*
 * Reads, inserts and deletes per-brand timing settings for automatically running documents that
 * take part in batch allocation, always on a caller-supplied transaction. The day query loads its
 * SQL from configuration, while the other methods build Oracle statements inline through
 * SqlQueryParser. Every method takes its values from one string dictionary. Deletion first copies
 * the brand's rows into a log table and then removes them, so the two statements must run in that
 * order on the same transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using VELTALIX.TEC.Data;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DAssignAutoRunTimeSet
    {
        /// <summary>
        /// Configuration key prefix: the configured query ID is this prefix plus a statement name,
        /// so changing it redirects the lookup in QueryAssignAutoRunDay.
        /// </summary>
        private string PATHsql = "CYVATRA/整车管理/基础数据/车辆分配/参与批次分配单据自动运行时机设置/";

        /// <summary>
        /// 查询参与批次分配单据自动运行日期
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAssignAutoRunDay(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // This method expects the brand key wrapped in # marks. A missing key, or a null or
            // empty value, is rejected before any database call.
            if (!dicParam.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("品牌编码[CAR_BRAND_CODE]不能为空;");
            }
            DataTable dtInfo;
            string SQLID = PATHsql + "查询参与批次分配单据自动运行时机日期";
            dtInfo = DBHelper.QueryDataFromConfig(SQLID, dicParam,tran);
            return dtInfo;

        }

        /// <summary>
        /// 查询参与批次分配单据自动运行时机
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAssignAutoRunTime(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //参数检查
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // This method reads the plain CAR_BRAND_CODE key without # marks, so callers must
                // supply the key form that each method checks.
                throw new DataAccessException("品牌编码[CAR_BRAND_CODE]不能为空;");
            }
           
            
            SqlQueryParser parser = new SqlQueryParser();
            // Only enabled settings (IS_ENABLE = '1') are returned; WHERE 1 = 1 lets the AND
            // fragment below be appended unconditionally.
            parser.Sql(@"SELECT 
                               A.RUNTIME AS RUNTIME,/*运行时机*/
                               A.BATCH_ASSIGN_AUTO_RUN_ID AS BATCH_ASSIGN_AUTO_RUN_ID /*参与批次分配单据自动运行时机设置ID*/,
                               A.CAR_BRAND_CODE AS CAR_BRAND_CODE /*品牌编码*/,
                               A.IS_ENABLE AS IS_ENABLE /*是否可用*/,
                               A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_VE_DB_BATCH_ASSIGN_AUTO_RUN A
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'");
            parser.Sql("CAR_BRAND_CODE", @"  AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.String);
           
            DataTable paraTable = parser.Query(dicParam,tran);
            return paraTable;

        }

        /// <summary>
        /// 新增参与批次分配单据自动运行时机设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void AssignAutoRunTime(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            StringBuilder insertSql = new StringBuilder();
            SqlQueryParser insert = new SqlQueryParser();
            // Both the row ID and UPDATE_CONTROL_ID get fresh SYS_GUID values and both dates take
            // SYSDATE, so the caller supplies only the four bound values. RUNTIME must be text in
            // the YYYY-MM-DD HH24:MI:SS pattern, or to_date fails and the statement errors.
            insertSql.Append(@"Insert into T_VE_DB_BATCH_ASSIGN_AUTO_RUn(BATCH_ASSIGN_AUTO_RUN_ID,
                                    RUNTIME,
                                    CAR_BRAND_CODE,
                                    CREATOR,
                                    CREATED_DATE,
                                    MODIFIER,
                                    LAST_UPDATED_DATE,
                                    UPDATE_CONTROL_ID
                                    )
                                    values(SYS_GUID()/*参与批次分配单据自动运行时机设置ID*/,
                                    to_date(@RUNTIME,'YYYY-MM-DD HH24:MI:SS')/*运行时机*/,
                                    @CAR_BRAND_CODE/*品牌编码*/,
                                    @CREATOR/*创建人*/,
                                    SYSDATE/*创建时间*/,
                                    @MODIFIER/*最后更新人员*/,
                                    SYSDATE/*最后更新时间*/,
                                    SYS_GUID()/*并发控制字段*/
                                    )");

            int iEffected = SqlQueryParser.Update(insertSql.ToString(),dicParam, tran, "RUNTIME", "CAR_BRAND_CODE", "CREATOR", "MODIFIER");
            if (iEffected <= 0)
            {
                // A single-row VALUES insert affects one row on success, so zero means nothing was
                // written; a plain Exception is thrown here, not DataAccessException.
                throw new Exception("新增失败");
            }

        }

        /// <summary>
        /// 备份参与批次分配单据自动运行时机设置后删除
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int DeleteAssignAutoRunDay(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            //备份日志

            SqlQueryParser parser = new SqlQueryParser();

            // Copies each matching setting into the log table under a new SYS_GUID ID, keeping the
            // other columns, including the old UPDATE_CONTROL_ID. This must run before the DELETE
            // below, or the rows would be gone before they could be logged.
            parser.Sql(@"INSERT INTO T_VE_DB_BATCH_ASSIGN_RUN_LOG
                                  (BATCH_ASSIGN_AUTO_RUN_ID /*参与批次分配单据自动运行时机设置ID*/,
                                   RUNTIME /*运行时机*/,
                                   CAR_BRAND_CODE /*品牌编码*/,
                                   CREATOR /*创建人*/,
                                   CREATED_DATE /*创建时间*/,
                                   MODIFIER /*最后更新人员*/,
                                   LAST_UPDATED_DATE /*最后更新时间*/,
                                   IS_ENABLE /*是否可用*/,
                                   UPDATE_CONTROL_ID /*并发控制字段*/)
                                  SELECT SYS_GUID()  /*参与批次分配单据自动运行时机设置ID*/,
                                         RUNTIME /*运行时机*/,
                                         CAR_BRAND_CODE /*品牌编码*/,
                                         CREATOR /*创建人*/,
                                         CREATED_DATE /*创建时间*/,
                                         MODIFIER /*最后更新人员*/,
                                         LAST_UPDATED_DATE /*最后更新时间*/,
                                         IS_ENABLE /*是否可用*/,
                                         UPDATE_CONTROL_ID
                                    FROM T_VE_DB_BATCH_ASSIGN_AUTO_RUN A
                                   WHERE 1 = 1");
            // The same brand fragment is attached to both the copy and the delete, so on the same
            // transaction they act on the same set of rows.
            parser.Sql("CAR_BRAND_CODE", @"  AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.String);

            int iRowAffected = 0;

            // This count is overwritten by the delete below, so the method returns only the number
            // of rows deleted.
            iRowAffected = parser.Update(dicParam, tran);

            // The parser is emptied so that it can be reused to build the DELETE.
            parser.Clear();

            parser.Sql(@"DELETE T_VE_DB_BATCH_ASSIGN_AUTO_RUN A 
                         WHERE 1 = 1 ");
            parser.Sql("CAR_BRAND_CODE", @"  AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.String);
            iRowAffected = parser.Update(dicParam, tran);

            return iRowAffected;

        }
    }
}
