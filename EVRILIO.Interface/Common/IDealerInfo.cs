/*
 * Declares five dealer lookups returning DataTables. GetMutiBrandDealerInfo and
 * GetProvinceDealerInfo take object-valued dictionaries; the other three take string-valued ones.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common
{
    public interface IDealerInfo
    {
        DataTable GetDealerInfo(IDictionary<string, string> dic);
        DataTable GetDealerInfoFromDB(IDictionary<string, string> dic);
        DataTable GetMutiBrandDealerInfo(IDictionary<string, object> dic);
        DataTable GetProvinceDealer(IDictionary<string, string> dic);
        DataTable GetProvinceDealerInfo(IDictionary<string, object> dic);
    }
}
