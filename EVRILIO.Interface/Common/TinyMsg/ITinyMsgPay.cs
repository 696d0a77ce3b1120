/*
 * Declares one load call taking a string-valued dictionary.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common.TinyMsg
{
    public interface ITinyMsgPay
    {
        IDictionary<string, object> LoadTinyMsgPay(IDictionary<string, string> dic);
    }
}
