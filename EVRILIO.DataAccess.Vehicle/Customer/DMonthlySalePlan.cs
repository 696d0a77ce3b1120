/*
 * Declares the add, query, audit and refuse operations for monthly sale plans. Each one takes the
 * caller's transaction and a parameter dictionary and returns a newly created dictionary.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Customer
{
    /// <summary>
    /// 月度销售计划
    /// </summary>
    public class DMonthlySalePLan
    {
        /// <summary>
        /// Neither tran nor dicParam is read here, and the returned dictionary has no entries. The
        /// other three methods behave the same way.
        /// </summary>
        public IDictionary<string, object> AddMonthlySalePLan(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();

            return dic;
        }

        public IDictionary<string, object> QueryMonthlySalePLan(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();
            return dic;
        }

        public IDictionary<string, object> AuditMonthlySalePLan(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();

            return dic;
        }


        public IDictionary<string, object> RefuseMonthlySalePLan(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();

            return dic;
        }
    }
}
