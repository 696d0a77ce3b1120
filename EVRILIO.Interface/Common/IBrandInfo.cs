/*
 * Declares two argument-free brand lookups, one named FromDB, and an area lookup taking a
 * string-valued dictionary.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common
{
    public interface IBrandInfo
    {
        IDictionary<string, object> GetBrandInfo();
        IDictionary<string, object> GetBrandInfoFromDB();
        IDictionary<string, object> GetAreaInfo(IDictionary<string, string> dic);
    }
}
