/*
 * Declares one call that records a user action and answers with a string-valued dictionary.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common
{
    public interface IMDS_BaseForm
    {
        IDictionary<string, string> RecordUserAction(IDictionary<string, object> dic);
    }
}
