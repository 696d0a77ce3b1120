/*
 * Declares a single load call that exchanges object-valued dictionaries.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common
{
    public interface ICompLoad
    {
        IDictionary<string, object> LoadCompData(IDictionary<string, object> dic);
    }
}
