/*
 * Lists base car series with their inventory-turnover weight coefficients, and saves a new set of
 * coefficients brand by brand. The query left-joins the coefficient table onto the base series
 * view and shows 0 where no enabled coefficient exists. Its optional brand and base series filters
 * arrive as comma-separated IN lists, which must match IsSafeInList before they are placed into
 * the SQL. The save takes a DataTable of rows and refuses to run while batch assignment is in
 * progress. Inside the caller's transaction it then deletes each brand's enabled coefficient rows
 * and inserts one new row per incoming row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData.PurchaseBatchAssignRule
{
    /// <summary>
    /// 批次分配设置-库存周转率 基准车系权重系数设置
    /// </summary>
    public class DBaseSeriesCoefficientSet
    {
        private String PATHsql = "CYVATRA/整车管理/基础数据/车辆分配/库存周转率基准车系权重系数设置/";

        /// <summary>
        /// 库存周转率 基准车系权重系数设置 分页查询
        /// </summary>
        public DataTable QueryBaseSeriesCoefficient(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();

            // NVL turns a missing coefficient into 0, the same value the save writes for a blank
            // coefficient.
            sqlQuery.Sql(@"   SELECT VB.CAR_BRAND_CN, /*车辆品牌*/
                                  VB.CAR_BRAND_CODE, /*品牌编码*/
                                  VB.CAR_SERIES_ID, /*车系ID*/
                                  VB.CAR_SERIES_CNCODE, /*车系*/
                                  VB.BASE_SERIES_ID, /*基准车系ID*/
                                  VB.BASE_CAR_SERIES_CNCODE, /*基准车系*/
                                  D.BASE_SERIES_COEF_ID /*基准车系权重系数ID*/,
                                  NVL(D.COEFFICIENT,0) COEFFICIENT /*权重系数*/,
                                  D.UPDATE_CONTROL_ID /*并发控制字段*/
                             FROM V_VE_BASE_BASESERIES VB
                             LEFT JOIN T_VE_DB_BASE_SERIES_COEF D ON VB.BASE_SERIES_ID =
                                                                     D.BASE_SERIES_ID
                                                                 AND D.IS_ENABLE = '1'
                                                                   AND VB.IS_ENABLE='1'
                            WHERE 1 = 1 
                        ");

            // The list must match IsSafeInList before it is used. For example, "'A01','B02'" and
            // "A01, B-02" pass, while "A01;B02" fails and throws.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                if (!IsSafeInList(dicParam["CAR_BRAND_CODE_LIST"]))
                {
                    throw new DataAccessException("品牌编码列表格式不正确！");
                }
                // The checked text goes verbatim between the parentheses, so quoted and bare
                // values reach the SQL exactly as written.
                sqlQuery.Sql(" AND VB.CAR_BRAND_CODE IN ( " + dicParam["CAR_BRAND_CODE_LIST"] + " ) ");
            }
            if (dicParam.ContainsKey("BASE_SERIES_ID") && dicParam["BASE_SERIES_ID"] != null && dicParam["BASE_SERIES_ID"].ToString() != "")
            {
                if (!IsSafeInList(dicParam["BASE_SERIES_ID"]))
                {
                    throw new DataAccessException("基准车系ID列表格式不正确！");
                }
                // BASE_SERIES_ID is handled as a list too, with the same format rule as the brand
                // list.
                sqlQuery.Sql(" AND VB.BASE_SERIES_ID IN ( " + dicParam["BASE_SERIES_ID"] + " ) ");
            }

            sqlQuery.Sql("CAR_BRAND_CODE", "      AND VB.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/");
            sqlQuery.Sql(@"    ORDER BY VB.CAR_BRAND_CODE, VB.CAR_SERIES_CODE, VB.BASE_SERIES_CODE ");

            DataTable dt = sqlQuery.Query(dicParam);

            return dt;
        }

        /// <summary>
        /// 保存基准车系权重系数
        /// </summary>
        public void SaveBaseSeriesCoefficient(DbTransaction tran, IDictionary<string, object> dicParam)
        {

            // A direct cast is used, so the entry must hold a DataTable; a null table or one with
            // zero rows is rejected before anything runs.
            DataTable dt = (DataTable)dicParam["BaseSeriesCoefficient"];
            if (dt == null || dt.Rows.Count <= 0)
            {
                throw new DataAccessException("没有传入库存周转率基准车系权重系数！");
            }

            IDictionary<string, string> dic = dicParam.DicConstructWithChange();
            dic["USER_ID"] = dicParam["USER_ID"].ToString();

            // An empty user ID stops the save before the batch-assignment check and any delete.
            if (!dic.ContainsKey("USER_ID") || string.IsNullOrEmpty(dic["USER_ID"]))
            {
                throw new DataAccessException(string.Format("操作人ID" + "[{0}]" + "{1}", "USER_ID", "不能为空;"));
            }

            //先判断批次分配是否正在运行
            DCommonRule dComRule = new DCommonRule();
            // The running check comes before the loop, so no rows are deleted or inserted while
            // batch assignment is running.
            if (dComRule.CheckIsBatchAssignRunning(dic) == true)
            {
                throw new DataAccessException("批次分配正在运行，不允许修改库存周转率基准车系权重系数！");
            }

            //先删除品牌下所有的记录
            string CAR_BRAND_CODE = "";

            // CAR_BRAND_CODE holds the brand last deleted. Because a delete runs whenever a row's
            // brand differs from the previous row's, rows of one brand are expected to arrive
            // together. For example, brands A, A, B delete A, insert twice, delete B, then insert.
            foreach (DataRow tmpDR in dt.Rows)
            {
                dic["BASE_SERIES_COEF_ID"] = tmpDR["BASE_SERIES_COEF_ID"].ToString();
                dic["CAR_BRAND_CODE"] = tmpDR["CAR_BRAND_CODE"].ToString();
                dic["COEFFICIENT"] = tmpDR["COEFFICIENT"].ToString();
                dic["BASE_SERIES_ID"] = tmpDR["BASE_SERIES_ID"].ToString();

                // A blank or whitespace coefficient is stored as 0.
                if (dic["COEFFICIENT"].ToString().Trim().Length == 0)
                {
                    dic["COEFFICIENT"] = "0";
                }

                int res;
                if (CAR_BRAND_CODE != dic["CAR_BRAND_CODE"].ToString())
                {

                    // The delete removes enabled coefficient rows whose base series belongs to the
                    // row's brand in T_MDM_VE_BASE_SERIES. Zero deleted rows are fine, as for a
                    // brand saved the first time.
                    string deleteSql = @"DELETE FROM T_VE_DB_BASE_SERIES_COEF B
                                       WHERE 1 = 1
                                         AND EXISTS (SELECT 1
                                                FROM T_MDM_VE_BASE_SERIES C
                                               WHERE B.BASE_SERIES_ID = C.BASE_SERIES_ID
                                                 AND C.CAR_BRAND_CODE = @CAR_BRAND_CODE)
                                         AND B.IS_ENABLE = '1'
                                        ";

                    res = SqlQueryParser.Update(deleteSql, dic, tran, "CAR_BRAND_CODE");
                    CAR_BRAND_CODE = dic["CAR_BRAND_CODE"];
                }

                // Each inserted row gets new SYS_GUID values for its ID and UPDATE_CONTROL_ID,
                // SYSDATE for both timestamps and IS_ENABLE '1'.
                string insertSql = @"INSERT INTO T_VE_DB_BASE_SERIES_COEF (
                                                 BASE_SERIES_COEF_ID /*基准车系权重系数ID*/,
                                                 BASE_SERIES_ID /*基准车系ID*/,
                                                 COEFFICIENT /*权重系数*/,
                                                 CREATOR /*创建人*/,
                                                 CREATED_DATE /*创建时间*/,
                                                 MODIFIER /*最后更新人员*/,
                                                 LAST_UPDATED_DATE /*最后更新时间*/,
                                                 IS_ENABLE /*是否可用*/,
                                                 UPDATE_CONTROL_ID /*并发控制字段*/
                                            )
                                             VALUES(
                                                 SYS_GUID(),     
                                                 @BASE_SERIES_ID,
                                                 @COEFFICIENT,
                                                 @USER_ID,
                                                 SYSDATE,
                                                  @USER_ID,
                                                 SYSDATE,
                                                 '1',
                                                SYS_GUID() )";

                res = SqlQueryParser.Update(insertSql, dic, tran, "BASE_SERIES_ID", "COEFFICIENT", "USER_ID");

                // Only the insert count is checked; a zero count aborts the save, leaving earlier
                // statements to the caller's transaction.
                if (res == 0)
                {
                    throw new DataAccessException("保存库存周转率基准车系权重系数失败！");
                }

            }

        }

        /// <summary>
        /// 校验IN列表只包含带引号的值或简单编码
        /// </summary>
        private static bool IsSafeInList(string value)
        {
            // The pattern accepts a comma-separated list whose items are either a single-quoted
            // run without inner quotes or a run of word characters and hyphens, with spaces
            // allowed around commas and at the ends. For example, "'A','B'" matches, and "'A' OR
            // 1=1" does not.
            return Regex.IsMatch(value, @"^\s*('[^']*'|[\w\-]+)(\s*,\s*('[^']*'|[\w\-]+))*\s*$");
        }

    }
}
