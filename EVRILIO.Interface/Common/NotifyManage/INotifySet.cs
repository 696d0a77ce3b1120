/*
 * Declares scene-setting calls for a header and its detail. Get, insert and delete exist in both
 * forms, while update exists only for the header.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common.NotifyManage
{
    public interface INotifySet
    {
        /// <summary>
        /// The only member returning a bool; every other member returns a dictionary.
        /// </summary>
        bool CheckSceneCodeExist(IDictionary<string, string> dic);
        IDictionary<string, object> DeleteSceneSettings(IDictionary<string, string> dic);
        IDictionary<string, object> DeleteSceneSettingsDetail(IDictionary<string, string> dic);
        IDictionary<string, object> GetSceneSettings(IDictionary<string, string> dic);
        IDictionary<string, object> GetSceneSettingsDetail(IDictionary<string, string> dic);
        IDictionary<string, object> InsertSceneSettings(IDictionary<string, string> dic);
        IDictionary<string, object> InsertSceneSettingsDetail(IDictionary<string, string> dic);
        IDictionary<string, object> UpdateSceneSettings(IDictionary<string, string> dic);
    }
}
