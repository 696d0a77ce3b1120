/*
 * Declares one employee role lookup, returned as a DataTable.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common
{
    public interface IEmployeeInfo
    {
        DataTable GetEmployeeRole(IDictionary<string, string> dic);
    }
}
