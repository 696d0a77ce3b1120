/*
 * Declares cache reads and refreshes keyed by category name, server-status and trace-flag reads,
 * and reading and saving of periods. Only SavePeriod takes a dictionary.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common
{
    public interface ICacheManage
    {
        DataTable GetCategory();
        DataTable GetRefreshRecord();
        DataTable GetCacheData(string categoryName);
        DataTable GetServerStatus();
        IDictionary<string, string> GetTraceFlag();
        DataTable QueryPeriod();
        void RefreshCategoryData(string categoryName);
        int SavePeriod(IDictionary<string, object> dicInfo);
    }
}
