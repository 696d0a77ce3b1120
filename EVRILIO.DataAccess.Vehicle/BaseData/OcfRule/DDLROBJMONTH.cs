/*
 * Reads and maintains the monthly assessment settings kept in T_VE_DB_ASSGIN_MOUTH, one row per
 * brand, YEAR_MONTH and assessed month. Every method runs on the caller's DbTransaction and takes
 * its values from a string dictionary keyed by the @ parameter names. Rows are only disabled,
 * never removed: deletion sets IS_ENABLE to '0', and the query reads only enabled rows joined to
 * enabled brands. Insert and update both store a new SYS_GUID in UPDATE_CONTROL_ID, and the update
 * also checks that value as a concurrency token.
 */
using System.Text;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.BaseData.OcfRule
{
    /// <summary>
    ///  分配达成率月度考核
    /// </summary>
    public class DDLROBJMONTH
    {
        /// <summary>
        /// 查询分配达成率月度考核
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryObjMonthData(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The result has one row per brand and YEAR_MONTH. The inner select lists enabled
            // settings with their brand name, and the outer GROUP BY folds them, with WM_CONCAT
            // joining the group's CHECK_YEAR_MONTH values into one comma-separated string. For
            // example, two enabled rows for one brand and YEAR_MONTH give a single result row
            // holding both assessed months.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"SELECT T.CAR_BRAND_CODE,
                               MAX(T.CAR_BRAND_CN) CAR_BRAND_CN,
                               T.YEAR_MONTH,
                               WMSYS.WM_CONCAT(T.CHECK_YEAR_MONTH) CHECK_YEAR_MONTH
                          FROM (SELECT A.CAR_BRAND_CODE,
                                       A.YEAR_MONTH,
                                       A.CHECK_YEAR_MONTH,
                                       B.CAR_BRAND_CN
                                  FROM T_VE_DB_ASSGIN_MOUTH A, T_MDM_CAR_BRAND B
                                 WHERE A.IS_ENABLE = '1'
                                   AND B.IS_ENABLE = '1'
                                   AND A.CAR_BRAND_CODE = B.CAR_BRAND_CODE");
            // Optional filters, each tied by name to a key of dicData; the BEGIN and END keys
            // bound CHECK_YEAR_MONTH inclusively.
            sqlQuery.Sql("CAR_BRAND_CODE", "  AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.VarChar);
            sqlQuery.Sql("YEAR_MONTH", "  AND A.YEAR_MONTH=@YEAR_MONTH", DbDataType.VarChar);
            sqlQuery.Sql("CHECK_YEAR_MONTH_BEGIN", "  AND A.CHECK_YEAR_MONTH >= @CHECK_YEAR_MONTH_BEGIN", DbDataType.VarChar);
            sqlQuery.Sql("CHECK_YEAR_MONTH_END", "  AND A.CHECK_YEAR_MONTH <= @CHECK_YEAR_MONTH_END", DbDataType.VarChar);
            // This closing parenthesis ends the inner select, so every filter must be added before
            // this line.
            sqlQuery.Sql(@"  ORDER BY A.YEAR_MONTH, A.CHECK_YEAR_MONTH DESC) T
                           GROUP BY T.CAR_BRAND_CODE, T.YEAR_MONTH");
            return sqlQuery.QueryPage(dicData, tran);
        }

        /// <summary>
        /// 修改分配达成率月度考核
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public int UpdateObjMonthData1(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Rewrites one row found by ASSGIN_MOUTH_ID, but only while its UPDATE_CONTROL_ID
            // still equals the value the caller read. The statement then stores a new SYS_GUID
            // there, so a second save with the same old token matches no row.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"UPDATE T_VE_DB_ASSGIN_MOUTH
                           SET CAR_BRAND_CODE    = @CAR_BRAND_CODE /*车辆品牌编码*/,
                               YEAR_MONTH        = @YEAR_MONTH /*年月*/,
                               CHECK_YEAR_MONTH  = @CHECK_YEAR_MONTH /*被考核月份*/,
                               MODIFIER          = @MODIFIER /*最后更新人员*/,
                               LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                               UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                         WHERE 1 = 1
                           AND ASSGIN_MOUTH_ID = @ASSGIN_MOUTH_ID
                           AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
            return sqlQuery.Update(dicData, tran);
        }

        /// <summary>
        /// 删除分配达成率月度考核
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public int DeleteObjMonthData(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Disables a whole brand and YEAR_MONTH group, the same unit the query shows as one
            // row. It checks no ASSGIN_MOUTH_ID or control token.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"UPDATE T_VE_DB_ASSGIN_MOUTH
                           SET IS_ENABLE         = '0' /*车辆品牌编码*/,
                               MODIFIER          = @USER_ID /*最后更新人员*/,
                               LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                               UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                         WHERE 1 = 1
                           AND YEAR_MONTH = @YEAR_MONTH
                           AND CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // The listed names are the three @ parameters: USER_ID fills MODIFIER, and
            // CAR_BRAND_CODE and YEAR_MONTH select the rows.
            int result = SqlQueryParser.Update(strSql.ToString(), dicData, tran, new string[] { "USER_ID", "CAR_BRAND_CODE", "YEAR_MONTH" });

            return result;
        }

        /// <summary>
        /// 新增分配达成率月度考核
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public int SaveObjMonthData(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Adds one assessed month to a brand and YEAR_MONTH. The database generates the row ID
            // and the first control token with SYS_GUID, and USER_ID is written as both creator
            // and modifier. Repeated calls for the same brand and YEAR_MONTH build the group that
            // the query folds into one row.
            StringBuilder strSql = new StringBuilder();
            strSql.Clear();
            strSql.Append(@"INSERT INTO T_VE_DB_ASSGIN_MOUTH(CAR_BRAND_CODE,
                            ASSGIN_MOUTH_ID,
                            YEAR_MONTH,
                            CHECK_YEAR_MONTH,
                            CREATOR,
                            MODIFIER,
                            UPDATE_CONTROL_ID
                            )
                            VALUES(@CAR_BRAND_CODE/*车辆品牌编码*/,
                            SYS_GUID()/*分配达成率月度考核设置ID*/,
                            @YEAR_MONTH/*年月*/,
                            @CHECK_YEAR_MONTH/*被考核月份*/,
                            @USER_ID/*创建人*/,
                            @USER_ID/*最后更新人员*/,
                            SYS_GUID()/*并发控制字段*/
                            )");

            int result = SqlQueryParser.Update(strSql.ToString(), dicData, tran, new string[] { "CAR_BRAND_CODE", "YEAR_MONTH", "CHECK_YEAR_MONTH", "USER_ID" });

            return result;
        }

    }
}
