/*
 * Declares auto-send configuration and log calls on object-valued dictionaries. ConfigCodeExist
 * answers as a bool, and the two writes return int.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common.NotifyManage
{
    public interface IAutoSend
    {
        IDictionary<string, object> QueryConfig(IDictionary<string, object> dic);
        IDictionary<string, object> QueryReceivers(IDictionary<string, object> dic);
        bool ConfigCodeExist(IDictionary<string, object> dic);
        int UpdateConfig(IDictionary<string, object> dic);
        int WriteSendLog(IDictionary<string, object> dic);
        IDictionary<string, object> QuerySendLog(IDictionary<string, object> dic);
    }
}
