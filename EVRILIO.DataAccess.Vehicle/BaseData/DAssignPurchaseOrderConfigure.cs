/*
 * Reads and updates purchase-order capital-type allocation settings through SQL kept in
 * configuration, finding each statement by strSqlPre plus a statement name. The update checks
 * eight required parameters, then writes a log entry and applies the change in the same
 * transaction, in that order. It stops at the first step that affects no row.
 */
using System.Collections.Generic;

using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using VELTALIX.TEC.Data;
using VELTALIX.TEC.Data.Data2;
namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DAssignPurchaseOrderConfigure
    {
        private readonly string strSqlPre = "CYVATRA/整车管理/基础数据/采购单类型分配设置/";
        


        /// <summary>
        /// Unlike the update, this passes no transaction and checks no parameter before the
        /// configured query runs.
        /// </summary>
        public DataTable QueryPurCashAssignConfig(IDictionary<string, string> paraIn)
        {
            DataTable table = DBHelper.QueryDataFromConfig(strSqlPre + "查询采购单资金类型分配设置", paraIn);
            return table;
        }

        /// <summary>
        /// 根据前台传入的数据,记录日志并更新采购单资金类型分配设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void UpdatePurCashAssignConfig(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // All eight keys are written with # marks and must be present and non-empty; the first
            // one that fails throws DataAccessException naming it.
            if (!dicParam.ContainsKey("#DISCASHTYPE_ID#") || string.IsNullOrEmpty(dicParam["#DISCASHTYPE_ID#"]))
            {
                throw new DataAccessException("参数#DISCASHTYPE_ID#不能为空");
            }
            if (!dicParam.ContainsKey("#PURCASH_TYPE_ID#") || string.IsNullOrEmpty(dicParam["#PURCASH_TYPE_ID#"]))
            {
                throw new DataAccessException("参数#PURCASH_TYPE_ID#不能为空");
            }
            if (!dicParam.ContainsKey("#ORDER_NO#") || string.IsNullOrEmpty(dicParam["#ORDER_NO#"]))
            {
                throw new DataAccessException("参数#ORDER_NO#不能为空");
            }
            if (!dicParam.ContainsKey("#IS_ONLINE_STATUS#") || string.IsNullOrEmpty(dicParam["#IS_ONLINE_STATUS#"]))
            {
                throw new DataAccessException("参数#IS_ONLINE_STATUS#不能为空");
            }
            if (!dicParam.ContainsKey("#IS_BATCH_STATUS#") || string.IsNullOrEmpty(dicParam["#IS_BATCH_STATUS#"]))
            {
                throw new DataAccessException("参数#IS_BATCH_STATUS#不能为空");
            }
            if (!dicParam.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
            {
                throw new DataAccessException("参数#CAR_BRAND_CODE#不能为空");
            }
            if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }
            if (!dicParam.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParam["#USER_ID#"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }
            // The log step runs first. If it affects no row, ConcurrencyException is thrown and
            // the update below never runs.
            if (DBHelper.UpdateDataInfo(strSqlPre + "记录采购单资金类型分配设置日志", dicParam, tran) <= 0)
            {
                throw new  ConcurrencyException("记录采购单资金类型分配设置日志失败！");
            }
            // Zero rows updated is also reported as a concurrency failure. The log entry already
            // written is part of tran, so the caller's rollback decides whether it persists.
            if (DBHelper.UpdateDataInfo(strSqlPre + "更新采购单资金类型分配设置", dicParam, tran) <= 0)
            {
                throw new ConcurrencyException("更新采购单资金类型分配设置失败！");
            }
        }
    }
}
