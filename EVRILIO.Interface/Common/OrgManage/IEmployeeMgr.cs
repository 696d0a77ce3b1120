/*
 * Declares employee selection calls. Init and the list return dictionaries, while the position
 * list returns a DataTable.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common.OrgManage
{
    public interface IEmployeeMgr
    {
        IDictionary<string, object> EmployeeSelInitData(IDictionary<string, string> dic);
        IDictionary<string, object> GetEmployeeListSimplePage(IDictionary<string, object> dic);
        DataTable GetPositionList(IDictionary<string, string> dic);
    }
}
