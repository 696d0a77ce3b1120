//===============================================================
//系统名称:销售管理二期
//模块名称:销售订单异动表
//功能说明:销售订单异动表
//创建日期:2012/3/12 14:11:14
//修改记录:
// --------------------------------
//修改人  日期 问题单号  描述 
//===============================================================
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 营销订单异动表
    /// </summary>
    public class DSaleOrderLog
    {
        /// <summary>
        /// SQLPATH is the prefix for the config entries used by both methods. Each method appends
        /// an entry name to it, so the lookup key is SQLPATH followed directly by a name such as
        /// "查询销售订单异动"; the prefix must keep its trailing slash.
        /// </summary>
        private readonly string SQLPATH = "CYVATRA/整车管理/单据/销售订单异动/";

        /// <summary>
        /// 查询营销订单异动
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public DataTable QuerySaleOrderLog(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // The query does no checks of its own. The caller's dictionary and transaction are
            // passed straight to DBHelper, and the rows come back as a DataTable.
            return DBHelper.QueryDataFromConfig(string.Format("{0}{1}", SQLPATH, "查询销售订单异动"), dicParameter, tran);
        }
        /// <summary>
        /// 新增销售订单异动
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        public void AddSaleOrderLog(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Insert needs a live transaction and a dictionary. The transaction is checked first,
            // then the dictionary, so a null dictionary is reported before any key is read.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");

            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");

            // Each required key is checked in turn and the first one missing or empty throws at
            // once. A call that lacks several keys therefore reports only the first of them, in
            // the order of this list.
            if (!dicParameter.ContainsKey("#SALE_ORDER_D_ID#") || string.IsNullOrEmpty(dicParameter["#SALE_ORDER_D_ID#"].ToString()))
            {
                throw new DataAccessException("参数#SALE_ORDER_D_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#SALE_ORDER_CODE#") || string.IsNullOrEmpty(dicParameter["#SALE_ORDER_CODE#"].ToString()))
            {
                throw new DataAccessException("参数#SALE_ORDER_CODE#不能为空");
            }

            if (!dicParameter.ContainsKey("#SUB_SALE_ORDER_CODE#") || string.IsNullOrEmpty(dicParameter["#SUB_SALE_ORDER_CODE#"].ToString()))
            {
                throw new DataAccessException("参数#SUB_SALE_ORDER_CODE#不能为空");
            }
            if (!dicParameter.ContainsKey("#OPERATE_TYPE#") || string.IsNullOrEmpty(dicParameter["#OPERATE_TYPE#"].ToString()))
            {
                throw new DataAccessException("参数#OPERATE_TYPE#不能为空");
            }
            if (!dicParameter.ContainsKey("#BUY_CUST_ID#") || string.IsNullOrEmpty(dicParameter["#BUY_CUST_ID#"].ToString()))
            {
                throw new DataAccessException("参数#BUY_CUST_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicParameter["#DLR_ID#"].ToString()))
            {
                throw new DataAccessException("参数#DLR_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParameter["#CAR_BRAND_CODE#"].ToString()))
            {
                throw new DataAccessException("参数#CAR_BRAND_CODE#不能为空");
            }
            if (!dicParameter.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParameter["#USER_ID#"].ToString()))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }

            // The insert must affect exactly one row. A count of 0, or of more than 1, throws
            // ConcurrencyException, so the caller's transaction sees the failure rather than a
            // silent partial write.
            if (1 != DBHelper.UpdateDataInfo(string.Format("{0}{1}", SQLPATH, "新增销售订单异动"), dicParameter, tran)) throw new ConcurrencyException("新增销售订单异动失败");
        }
    }
}
