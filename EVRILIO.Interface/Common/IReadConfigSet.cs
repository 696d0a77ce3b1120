/*
 * Declares query, insert, update and delete of a read configuration on string-valued dictionaries,
 * plus a menu query.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common
{
    public interface IReadConfigSet
    {
        IDictionary<string, object> QueryDBReadConfig(IDictionary<string, string> dic);
        IDictionary<string, object> InsertDBReadConfig(IDictionary<string, string> dic);
        IDictionary<string, object> UpdateDBReadConfig(IDictionary<string, string> dic);
        IDictionary<string, object> DeleteDBReadConfig(IDictionary<string, string> dic);
        /// <summary>
        /// Takes no argument and returns the time as a string.
        /// </summary>
        string GetServiceTime();
        DataTable QueryMenu(IDictionary<string, string> dic);
    }
}
