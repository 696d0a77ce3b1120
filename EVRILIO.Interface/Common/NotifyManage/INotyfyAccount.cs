/*
 * Declares the same init, query and save shape as INotifyTemplateSet, each on object-valued
 * dictionaries.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common.NotifyManage
{
    public interface INotyfyAccount
    {
        IDictionary<string, object> InitFormInfo(IDictionary<string, object> dic);
        IDictionary<string, object> QueryInfo(IDictionary<string, object> dic);
        IDictionary<string, object> SaveData(IDictionary<string, object> dic);
    }
}
