/*
 * Declares organization selection init and query, both exchanging object-valued dictionaries.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common.OrgManage
{
    public interface IOrganizationMgr
    {
        IDictionary<string, object> InitOrgInfoSelect(IDictionary<string, object> dic);
        IDictionary<string, object> QueryOrgInfo(IDictionary<string, object> dic);
    }
}
