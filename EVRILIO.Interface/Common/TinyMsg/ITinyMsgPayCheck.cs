/*
 * Declares combo-box source and pay-data queries on string-valued dictionaries, plus a refresh
 * that alone takes object values.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common.TinyMsg
{
    public interface ITinyMsgPayCheck
    {
        IDictionary<string, object> GetComBoxDataSource(IDictionary<string, string> dic);
        IDictionary<string, object> QueryMsgPayDataInfo(IDictionary<string, string> dic);
        IDictionary<string, object> RefurbishMsgPayDataInfo(IDictionary<string, object> dic);
    }
}
