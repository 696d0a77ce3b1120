/*
 * Each of the two methods ignores its transaction and parameter dictionary and returns a new empty
 * dictionary, so a caller reads no result table, count or status flag from either of them.
 */
namespace EVRILIO.DataAccess.Vehicle.Bill
{
    using System.Collections.Generic;
    using System.Data.Common;

    public class DGDScarseriesSaleInfo
    {
        public IDictionary<string, object> QueryGDScarseriesSaleInfo(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dictionary = new Dictionary<string, object>();   
            return dictionary;
        }
        public IDictionary<string, object> CreateGDScarseriesSaleInfo(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dictionary = new Dictionary<string, object>();
            return dictionary;
        }
    }
}
