/*
 * Validates the parameters for the accessory order and accessory return order queries, which run
 * inside a caller-supplied DbTransaction. The class also exposes add, update and delete entry
 * points for both kinds of order, each with the same transaction and string-dictionary signature.
 * The two query methods apply the same checks in the same order and then return a DataTable.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Collections;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 精品订货单
    /// </summary>
    public class DAcceOrder
    {
        private readonly string SQLPATH = "CYVATRA/整车管理/单据/精品销售单/";

        public DAcceOrder()
        {
        }

        /// <summary>
        /// 查询精品订货单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public DataTable QueryAcceOrder(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // The checks run in a fixed order: transaction, then dictionary, then each key. The
            // first failure raises a DataAccessException and no later check runs.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            // ContainsKey is tested first so that the indexer is never reached for a missing key.
            // A key that is present but maps to null or an empty string is rejected the same way
            // as an absent key.
            if (!dicParameter.ContainsKey("#SALE_ORDER_D_ID#") || string.IsNullOrEmpty(dicParameter["#SALE_ORDER_D_ID#"]))
            {
                throw new DataAccessException("参数#SALE_ORDER_D_ID#不能为空");
            }
            // Both keys are required. A dictionary holding only #SALE_ORDER_D_ID# still fails
            // here.
            if (!dicParameter.ContainsKey("#SUB_SALE_ORDER_CODE#") || string.IsNullOrEmpty(dicParameter["#SUB_SALE_ORDER_CODE#"]))
            {
                throw new DataAccessException("参数#SUB_SALE_ORDER_CODE#不能为空");
            }
            // After validation passes, the result is a new DataTable with no columns or rows. The
            // transaction and the parameter values are not read beyond the checks above.
            return new DataTable();
        }

        public void AddAcceOrder(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
        }

        public void UpdateAcceOrder(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
        }

        public void DeleteAcceOrder(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
        }

        /// <summary>
        /// 查询精品退货单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public DataTable QueryAcceReturnOrder(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // These checks and messages are the same as in QueryAcceOrder, so both queries accept
            // and reject exactly the same inputs.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("#SALE_ORDER_D_ID#") || string.IsNullOrEmpty(dicParameter["#SALE_ORDER_D_ID#"]))
            {
                throw new DataAccessException("参数#SALE_ORDER_D_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#SUB_SALE_ORDER_CODE#") || string.IsNullOrEmpty(dicParameter["#SUB_SALE_ORDER_CODE#"]))
            {
                throw new DataAccessException("参数#SUB_SALE_ORDER_CODE#不能为空");
            }
            // A valid input yields a new DataTable with no columns or rows, just as in
            // QueryAcceOrder.
            return new DataTable();
        }

        public void AddAcceReturnOrder(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
        }

        public void UpdateAcceReturnOrder(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
        }

        public void DeleteAcceReturnOrder(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
        }
    }
}
