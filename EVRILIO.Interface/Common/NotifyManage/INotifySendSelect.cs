/*
 * Repeats the DeleteModule, GetModulIDList and GetModuleEmpList signatures of INotifyManage, and
 * adds init plus two saves, SaveData and SaveDatas.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common.NotifyManage
{
    public interface INotifySendSelect
    {
        void DeleteModule(IDictionary<string, object> dic);
        DataTable GetModulIDList(IDictionary<string, string> dic);
        DataTable GetModuleEmpList(IDictionary<string, string> dic);
        IDictionary<string, object> InitFormInfo(IDictionary<string, object> dic);
        IDictionary<string, object> SaveData(IDictionary<string, object> dic);
        IDictionary<string, object> SaveDatas(IDictionary<string, object> dic);
    }
}
