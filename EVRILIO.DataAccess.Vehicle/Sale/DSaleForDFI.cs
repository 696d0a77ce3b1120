/*
 * Calls the P_DMS_IF_TO_DFS_SYSTEM stored procedure inside the caller's transaction, passing a
 * scene code, a dealer ID and up to five business keys. Missing required inputs are reported by
 * returning a message string instead of throwing. Success returns "1", so callers must compare the
 * result with "1".
 */
using System;
using System.Collections.Generic;
using VELTALIX.TEC.Data.Data2;
using System.Data;
using System.Data.Common;
using VELTALIX.TEC.Data;

namespace EVRILIO.DataAccess.Vehicle.Sale
{
    /// <summary>
    /// 与DFI集成接口
    /// </summary>
    public class DSaleForDFI
    {

        #region 变量
        /// <summary>
        /// 存储过程名
        /// </summary>
        protected const string PROCEDURE_NAME = "P_DMS_IF_TO_DFS_SYSTEM";
        #endregion

        #region 方法

        /// <summary>
        /// 插入到DFI接口表
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="V_IF_CODE">场景编码</param>
        /// <param name="V_DLR_ID">专营店ID</param>
        /// <param name="BIZ_KEY1">关键业务字段1</param>
        /// <param name="BIZ_KEYS">关键业务字段（局部）</param>
        /// <returns></returns>
        public string SendToDFI(DbTransaction tran, string V_IF_CODE, string V_DLR_ID, string BIZ_KEY1, params string[] BIZ_KEYS)
        {
            // The checks run in order and stop at the first failure, returning its message.
            if (tran == null)
            {
                return "事务不能为空！";
            }

            if (string.IsNullOrEmpty(V_IF_CODE))
            {
                return "场景编码不能为空！";
            }

            if (string.IsNullOrEmpty(V_DLR_ID))
            {
                return "专营店ID不能为空";
            }

            if (string.IsNullOrEmpty(BIZ_KEY1))
            {
                return "关键业务字段不能为空！";
            }

            int KEYS_LENGH = 4;

            IDictionary<string, string> dicReturn = new Dictionary<string, string>(4);

            //如果关键业务字段2-5有传入值则转成字典
            if (BIZ_KEYS != null && BIZ_KEYS.Length > 0)
            {
                // At most 4 extra keys are used, named V_BIZ_KEY2 to V_BIZ_KEY5. With 6 extras,
                // nNumber is 4 and the last two are ignored. Null or empty extras are still
                // passed.
                int nNumber = BIZ_KEYS.Length > KEYS_LENGH ? KEYS_LENGH : BIZ_KEYS.Length;
                //只要前4个key
                for (int i = 0; i < nNumber; i++)
                {
                    dicReturn.Add("V_BIZ_KEY" + (i + 2), BIZ_KEYS[i]);
                }
            }

            try
            {
                StoredProcedureSection section = Gateway.Default.FromStoredProcedure(PROCEDURE_NAME);
                section.AddInputParameter("V_IF_CODE", DbType.String, V_IF_CODE);
                section.AddInputParameter("V_DLR_ID", DbType.String, V_DLR_ID);
                section.AddInputParameter("V_BIZ_KEY1", DbType.String, BIZ_KEY1);

                foreach (var item in dicReturn)
                {
                    section.AddInputParameter(item.Key, DbType.String, item.Value);
                }

                // The procedure runs on the caller's transaction, and this method neither commits
                // nor rolls back. Database errors propagate to the caller, who decides what
                // happens to the transaction.
                section.SetTransaction(tran).ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw e;
            }

            return "1";
        }

        #endregion
    }
}
