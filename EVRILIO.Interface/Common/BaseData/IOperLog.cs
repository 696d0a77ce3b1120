/*
 * Declares operation-log, online-user and version-announcement calls. Requests arrive as key/value
 * dictionaries or DataTables, and results come back as DataTables, int values or object-valued
 * dictionaries.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common.BaseData
{
    public interface IOperLog
    {
        int DeleteVerAnnouncement(DataTable dt);
        /// <summary>
        /// The log queries take string-valued dictionaries, unlike GetOnLineUserList, so every
        /// argument must be passed as text.
        /// </summary>
        IDictionary<string, object> GetALLOperLog(IDictionary<string, string> dic);
        DataTable GetAllUserList(IDictionary<string, object> dic);
        IDictionary<string, object> GetOnLineUserList(IDictionary<string, object> dic);
        IDictionary<string, object> GetOperDetailLog(IDictionary<string, string> dic);
        IDictionary<string, object> GetOperLog(IDictionary<string, string> dic);
        DataTable GetRepeatItems(DataTable dt);
        DataTable GetVersionAnnouncement(IDictionary<string, string> dic);
        IDictionary<string, object> InitUserOnlineForm(IDictionary<string, object> dic);
        IDictionary<string, object> QuerySysSqlExecInfo(IDictionary<string, string> dic);
        int SaveVersionAnnouncPatch(DataTable dt);
        int SaveVersionAnnouncement(IDictionary<string, string> dic);
    }
}
