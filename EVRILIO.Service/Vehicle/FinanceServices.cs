/*
 * Read-only queries for dealer customer prepayment accounts. Each passes the caller's dictionary,
 * with null as the first argument, to DDLRCustAccount and wraps the returned table in a UserFlag
 * result under a key of its own.
 */
using System.Collections.Generic;
using System.Data;
using EVRILIO.DataAccess.Vehicle.Finance;
using EVRILIO.Interface.Vehicle.Finance;

namespace EVRILIO.Service.Vehicle.Finance
{
    /// <summary>预收款账户：客户关联、账户、子账户（界面读 FLAG、USER_MSG 与表名键）</summary>
    public class DLRCustAccountService : IDLRCustAccount
    {
        private readonly DDLRCustAccount da = new DDLRCustAccount();

        public IDictionary<string, object> QueryCollectCust(IDictionary<string, string> dic) { return Result("客户与预收款账户关联信息", da.QueryCollectCust(null, dic)); }
        public IDictionary<string, object> QueryCollectAccount(IDictionary<string, string> dic) { return Result("CollectAccountData", da.QueryCollectAccount(null, dic)); }
        public IDictionary<string, object> QueryCollectBalanceList(IDictionary<string, string> dic) { return Result("CollectBalanceList", da.QueryCollectBalanceList(null, dic)); }

        /// <summary>
        /// The flag is always success, and the table sits under the given key beside FLAG and
        /// USER_MSG, the keys these screens read.
        /// </summary>
        private static IDictionary<string, object> Result(string key, DataTable dt)
        {
            IDictionary<string, object> result = ServiceHelper.UserFlag(true, "查询成功！");
            result[key] = dt;
            return result;
        }
    }
}
