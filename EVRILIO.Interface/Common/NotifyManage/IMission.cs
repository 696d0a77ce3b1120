/*
 * Declares mission writes, deletes and lookups. WriteMission alone also takes a caller's
 * DbTransaction, which is why System.Data.Common is imported.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace EVRILIO.Interface.Common.NotifyManage
{
    public interface IMission
    {
        int DeleteMission(IDictionary<string, string> dic);
        DataTable GetDLLList();
        DataTable GetMenuID(IDictionary<string, string> dic);
        DataTable GetRemindType(IDictionary<string, string> dic);
        DataTable GetSysPositionType(IDictionary<string, object> dic);
        int WriteMission(IDictionary<string, string> dic, DbTransaction tran);
    }
}
