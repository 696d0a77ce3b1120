/*
 * Declares announcement and message calls: listing, saving, resending and deleting notices,
 * reading attachments and read lists, and module and position lookups.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common.NotifyManage
{
    public interface INotifyManage
    {
        /// <summary>
        /// DeleteModule returns nothing, unlike DeleteNotice, which returns an int.
        /// </summary>
        void DeleteModule(IDictionary<string, object> dic);
        int DeleteNotice(IDictionary<string, object> dic);
        IDictionary<string, object> GetALLMsg(IDictionary<string, object> dic);
        IDictionary<string, object> GetAnnounceAttachments(IDictionary<string, object> dic);
        DataTable GetCertifyMsg(IDictionary<string, string> dic);
        DataTable GetModuleEmpList(IDictionary<string, string> dic);
        DataTable GetModulIDList(IDictionary<string, string> dic);
        IDictionary<string, object> GetNoticeList(IDictionary<string, object> dic);
        DataTable GetReadedList(IDictionary<string, object> dic);
        DataTable GetSysPosition(IDictionary<string, string> dic);
        int ResendMsg(IDictionary<string, object> dic);
        int SaveNotice(IDictionary<string, object> dic);
        /// <summary>
        /// Among the dictionary-returning calls, SendInit alone takes a string-valued request.
        /// </summary>
        IDictionary<string, object> SendInit(IDictionary<string, string> dic);
    }
}
