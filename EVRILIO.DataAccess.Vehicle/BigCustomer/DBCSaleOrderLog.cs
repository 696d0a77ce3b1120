/*
 * Checks the inputs for adding a change-log record of a big-customer sales settlement bill,
 * rejecting a null transaction or null parameter dictionary with DataAccessException.
 */
using System.Collections;
using System.Data.Common;
using System.Collections.Generic;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BigCustomer
{
    public class DBCSaleOrderLog
    {
        readonly string SQLPATH = "CYVATRA/整车管理/大客户结算/单据异动表/";

        /// <summary>
        /// 添加大客户销售结算单异动信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        public void AddBCSaleOrderLog(DbTransaction tran, IDictionary<string,string> dicParameter)
        {
            // The transaction is checked first, so its error is the one raised when both arguments
            // are null.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
        }
    }
}
