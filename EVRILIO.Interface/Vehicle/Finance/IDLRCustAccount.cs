/*
 * Declares three queries, for customers, accounts and balance lists, each taking a string-valued
 * dictionary and returning a dictionary.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Vehicle.Finance
{
    public interface IDLRCustAccount
    {
        IDictionary<string, object> QueryCollectCust(IDictionary<string, string> dic);
        IDictionary<string, object> QueryCollectAccount(IDictionary<string, string> dic);
        IDictionary<string, object> QueryCollectBalanceList(IDictionary<string, string> dic);
    }
}
