/*
 * Declares two reads of one type's values and one read of all types, each returning a DataTable.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common
{
    public interface IMDMLookupValue
    {
        DataTable QuerySingleValueList(string typeCode);
        DataTable QuerySingleValueListFromDB(string typeCode);
        DataTable QueryTypeListFromDB();
    }
}
