/*
 * Declares init, query, detail and save calls on object-valued dictionaries. Only the detail query
 * returns a DataTable; the others return dictionaries.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common.BaseData
{
    public interface IValueListsManage
    {
        IDictionary<string, object> InitFormInfo(IDictionary<string, object> dic);
        IDictionary<string, object> QueryInfo(IDictionary<string, object> dic);
        DataTable QueryInfoDetail(IDictionary<string, object> dic);
        IDictionary<string, object> SaveData(IDictionary<string, object> dic);
    }
}
