using System.Collections.Generic;

namespace EVRILIO.DataAccess.Common
{
    /// <summary>
    /// The finance classes keep their values under plain keys (DLR_ID); the configured statements
    /// they run take them as #DLR_ID#.
    /// </summary>
    internal static class ConfigKeys
    {
        /// <summary>A copy of the dictionary that holds each plain key also as #KEY#.</summary>
        internal static IDictionary<string, string> WithConfigKeys(this IDictionary<string, string> dic)
        {
            IDictionary<string, string> result = new Dictionary<string, string>(dic);
            foreach (KeyValuePair<string, string> item in dic)
                if (!item.Key.StartsWith("#")) result["#" + item.Key + "#"] = item.Value;
            return result;
        }
    }
}
