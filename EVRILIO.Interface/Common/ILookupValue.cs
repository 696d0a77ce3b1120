/*
 * Declares lookup-value reads by type code. A list of codes returns a dictionary, while a single
 * code returns a DataTable.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common
{
    public interface ILookupValue
    {
        DataTable GetValueTypeListFromCache();
        DataTable GetValueTypeListFromDB();
        DataTable QuerySingleValueList(string typeCode);
        DataTable QuerySingleValueListFromDB(string typeCode);
        IDictionary<string, object> QueryValueList(List<string> typeCodeList);
    }
}
