/*
 * Validates the inputs for a single-customer lookup, then runs a query stored in configuration
 * under a fixed path, passing the parameter dictionary and the caller's transaction straight
 * through. Input problems are collected first and reported together in one exception, so the query
 * is reached only when the transaction is present and the dealer customer number is non-empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Customer
{
    public class DCustomerInfor
    {
        /// <summary>
        /// 查询单个客户信息
        /// </summary>
        public DataTable QuerySingleCustInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 检查入参
            // Errors accumulate here instead of throwing at the first one, so a caller who passes
            // a null transaction and no customer number sees both messages at once.
            StringBuilder sbException = new StringBuilder();
            if (tran == null)
            {
                sbException.Append("数据库事务[tran]不能为空;");
                // Each message is followed by a "$" marker; with both checks failing, the text is
                // the first message, "$", the second message, "$".
                sbException.Append("$");
            }
            // The key check comes before the indexer, so a missing #DLR_CUST_NO# entry is reported
            // as a message rather than raising KeyNotFoundException; an empty string counts as
            // missing too.
            if (!dicParam.ContainsKey("#DLR_CUST_NO#") || string.IsNullOrEmpty(dicParam["#DLR_CUST_NO#"]))
            {
                sbException.Append("专营店客户编码[#DLR_CUST_NO#]不能为空;");
                sbException.Append("$");
            }
            // A non-empty builder means at least one check failed, and the whole collected text
            // becomes the exception message.
            if (sbException.Length > 0)
            {
                throw new EVRILIO.Tools.DataAccessException(sbException.ToString());
            }
            #endregion

            // The SQL is taken from configuration by this path rather than written here, and it
            // runs with dicParam and the same transaction, so it joins whatever work the caller
            // has open on tran; the resulting table is returned as is.
            return DBHelper.QueryDataFromConfig("CYVATRA/整车管理/基础操作/客户/客户信息/查询客户信息传入客户编码", dicParam, tran);
        }

        /// <summary>
        /// 保存意向客信息
        /// </summary>
        public IDictionary<string, object> SaveIntentCustomerInfo(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> returnInfo = new Dictionary<string, object>();
            return returnInfo;
        }

        /// <summary>
        /// 保存联系人信息
        /// </summary>
        public IDictionary<string, object> SaveContractorInfo(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> returnInfo = new Dictionary<string, object>();
            return returnInfo;
        }

        /// <summary>
        /// 查询业意向客户信息
        /// </summary>
        public IDictionary<string, object> QueryIntentCustomerInfo(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> returnInfo = new Dictionary<string, object>();
            return returnInfo;
        }

        /// <summary>
        /// 查询业意向客户联系人信息
        /// </summary>
        public IDictionary<string, object> QueryIntentCustomerContractorInfo(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> returnInfo = new Dictionary<string, object>();
            return returnInfo;
        }

        /// <summary>
        /// 查询业意向客户车型车系信息
        /// </summary>
        public IDictionary<string, object> QueryIntentCustomerVehicle(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> returnInfo = new Dictionary<string, object>();
            return returnInfo;
        }

        /// <summary>
        /// 意向客户到店情况查询
        /// </summary>
        public IDictionary<string, object> QueryIntentCustomerToShopRecord(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> returnInfo = new Dictionary<string, object>();
            return returnInfo;
        }

        /// <summary>
        /// 保存分配部门或个人操作-更新操作
        /// </summary>
        public IDictionary<string, object> SaveIntentCustAssignResult(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> returnInfo = new Dictionary<string, object>();
            return returnInfo;
        }

        /// <summary>
        /// 意向客户分配日志查询
        /// </summary>
        public IDictionary<string, object> QueryIntentCustAssignLog(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> returnInfo = new Dictionary<string, object>();
            return returnInfo;
        }
    }
}
