/*
 * Declares add, delete, update and query of TinyMsg base user settings, plus a per-dealer enable
 * check. All take string-valued dictionaries and return dictionaries.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common.TinyMsg
{
    public interface ITinyMsgBaseUserSet
    {
        IDictionary<string, object> AddTinyMsgBaseUserSetInfo(IDictionary<string, string> dic);
        IDictionary<string, object> DeteleTinyMsgBaseUserSetInfo(IDictionary<string, string> dic);
        IDictionary<string, object> IsEnableOnlyOneByDlr(IDictionary<string, string> dic);
        IDictionary<string, object> QueryTinyMsgBaseUserSetInfo(IDictionary<string, string> dic);
        IDictionary<string, object> UpdateTinyMsgBaseUserSetInfo(IDictionary<string, string> dic);
    }
}
