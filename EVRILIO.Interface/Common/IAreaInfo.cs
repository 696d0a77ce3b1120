/*
 * Declares province, city and area lookups. The province list takes no argument; the others take
 * string-valued dictionaries.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common
{
    public interface IAreaInfo
    {
        DataTable GetProvinceInfo();
        DataTable GetCityInfo(IDictionary<string, string> dic);
        IDictionary<string, object> GetAreaInfo(IDictionary<string, string> dic);
        DataTable GetSinAreaInfo(IDictionary<string, string> dic);
    }
}
