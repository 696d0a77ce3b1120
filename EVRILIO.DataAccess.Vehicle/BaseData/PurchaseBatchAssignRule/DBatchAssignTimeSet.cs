/*
 * Keeps per-brand batch assignment run times in T_VE_DB_BATCH_ASSIGN_TIME, with an IS_ENABLE flag,
 * using inline SQL through SqlQueryParser. Both write methods refuse to proceed while DCommonRule
 * reports a batch assignment run in progress. Saving can first disable the brand's enabled times
 * on the same weekday and then inserts a new time; resetting only disables them. The query lists
 * the enabled times together with brand names.
 */
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;
namespace EVRILIO.DataAccess.Vehicle.BaseData.PurchaseBatchAssignRule
{
    /// <summary>
    /// 批次分配时机设置数据访问类
    /// </summary>
    public class DBatchAssignTimeSet
    {
        /// <summary>
        /// 数据访问基础路径
        /// </summary>
        private string strPath = "CYVATRA/整车管理/基础数据/采购规则/批次分配规则/批次分配时机设置/";

        /// <summary>
        /// 新增批次分配时机设置
        /// </summary>
        /// <param name="tran">数据库连接</param>
        /// <param name="dicParam">新增的批次分配时机设置参数</param>
        public void SaveBatchAssignTime(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            #region  校验批次分配是否允许操作

            DCommonRule comRuleDA = new DCommonRule();
            IDictionary<string, string> dicData = new Dictionary<string, string>();

            // The running check is passed an empty dictionary and is not given tran, so it runs
            // independently of the caller's transaction.
            bool IsBatchAssignRunning = comRuleDA.CheckIsBatchAssignRunning(dicData);
            if (IsBatchAssignRunning)
            {
                throw new DataAccessException("批次分配正在运行，不允许修改批次分配时机！");
            }
            #endregion

            //更新数据，将该品牌该星期原有的批次时机设置为无效
            if (dicParam.ContainsKey("UPDATE_DATA") && dicParam["UPDATE_DATA"] != null && dicParam["UPDATE_DATA"].ToString() == "true")
            {
                // Runs only when UPDATE_DATA's text is exactly "true", so "True" does not match.
                // Rows are matched by TO_CHAR(RUNTIME, 'day'), so @WEEK must equal Oracle's
                // lowercase, blank-padded day name under the same language settings, or nothing is
                // disabled.
                SqlQueryParser.Update(@"UPDATE T_VE_DB_BATCH_ASSIGN_TIME SET IS_ENABLE = '0'
                                            WHERE 1 = 1
                                                AND TO_CHAR(RUNTIME, 'day') = @WEEK
                                                AND CAR_BRAND_CODE = @CAR_BRAND_CODE
                                                AND IS_ENABLE='1' 
                                                    ", dicParam, tran, new string[] { "WEEK", "CAR_BRAND_CODE" });
            }

            //1、新增一条批次分配时机数据
            int res = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_BATCH_ASSIGN_TIME A /*批次分配时机设置表*/
                                                        (A.BATCH_ASSIGN_TIME_ID,
                                                        A.RUNTIME,
                                                        A.CAR_BRAND_CODE,
                                                        A.CREATOR,
                                                        A.MODIFIER,
                                                        A.UPDATE_CONTROL_ID)
                                                    VALUES
                                                        (SYS_GUID(), /*BATCH_ASSIGN_TIME_ID:批次分配时机ID*/
                                                        TO_DATE(@RUNTIME, 'YYYY/MM/DD HH24:MI:SS'), /*RUNTIME:运行时机*/
                                                        @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                                                        @USER_ID, /*CREATOR:创建人*/
                                                        @USER_ID, /*MODIFIER:最后更新人员*/
                                                        SYS_GUID() /*UPDATE_CONTROL_ID:并发控制字段*/)
                                                                ", dicParam, tran, new string[] { "RUNTIME", "CAR_BRAND_CODE", "USER_ID" });

            // The insert above needs RUNTIME as text in YYYY/MM/DD HH24:MI:SS form for TO_DATE.
            // SYS_GUID supplies both the row id and UPDATE_CONTROL_ID, and USER_ID fills both
            // creator and modifier. If no row is inserted, ConcurrencyException is thrown.
            if (res == 0)
            {
                throw new ConcurrencyException();
            }
        }

        /// <summary>
        /// 删除批次分配时机设置
        /// </summary>
        /// <param name="tran">数据库连接</param>
        /// <param name="dicParam">删除的批次分配时机设置参数</param>
        public void ResetBatchAssignTime(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            #region  校验批次分配是否允许操作

            // Uses the same running-assignment guard as SaveBatchAssignTime. Removal below is
            // logical: matching rows get IS_ENABLE '0', and a weekday and brand with no enabled
            // rows simply updates nothing.
            DCommonRule comRuleDA = new DCommonRule();
            IDictionary<string, string> dicData = new Dictionary<string, string>();

            bool IsBatchAssignRunning = comRuleDA.CheckIsBatchAssignRunning(dicData);
            if (IsBatchAssignRunning)
            {
                throw new DataAccessException("批次分配正在运行，不允许修改批次分配时机！");
            }
            #endregion

            //删除数据只是逻辑删除
            int res = SqlQueryParser.Update(@"UPDATE T_VE_DB_BATCH_ASSIGN_TIME SET IS_ENABLE = '0'
                                            WHERE 1 = 1
                                                AND TO_CHAR(RUNTIME, 'day') = @WEEK
                                                AND CAR_BRAND_CODE = @CAR_BRAND_CODE
                                                AND IS_ENABLE='1' 
                                                    ", dicParam, tran, new string[] { "WEEK", "CAR_BRAND_CODE" });
        }

        /// <summary>
        /// Lists enabled run times and takes no transaction. DISTINCT merges rows that share brand,
        /// weekday name and HH24:MI, so two runs seconds apart appear once.
        /// </summary>
        public DataTable QueryBatchAssignTimeInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sp = new SqlQueryParser();

            sp.Sql(@"  SELECT DISTINCT CB.CAR_BRAND_CN, /*品牌名称*/
                                          CB.CAR_BRAND_CODE, /*品牌编码*/
                                          TO_CHAR(RUNTIME, 'DAY') RUNTIMEDAY, /*星期*/
                                          TO_CHAR(RUNTIME, 'HH24:MI') AS RUNTIME /*时机*/
                            FROM T_VE_DB_BATCH_ASSIGN_TIME A, T_MDM_CAR_BRAND CB
                           WHERE A.IS_ENABLE = '1'
                             AND CB.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                        ");

            sp.Sql("CAR_BRAND_CODE", "     AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/");

            // Sorting is by brand code only, so this query does not fix the order of weekdays and
            // times within one brand.
            sp.Sql(@"   ORDER BY A.CAR_BRAND_CODE
                        ");

            return sp.Query(dicParam);
        }
    }
}
