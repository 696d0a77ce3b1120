using System;
using VELTALIX.APP.Common.Entity;
using VELTALIX.APP.Common.Helper;

namespace EVRILIO.Examples
{
    /// <summary>001: an APP request packed and read back, and a value kept in memcached (database/db.sh starts it).</summary>
    public static class AppCommonExample
    {
        public static void Run()
        {
            string request = PackageHelper.CreateRequestJson("admin", "", "CHN", "VE", "QueryDlrInfo", "{\"DLR_ID\":\"HOST\"}");
            Console.WriteLine("request: " + request);
            AppRstContent content = PackageHelper.ParseRequestJson(request);
            Console.WriteLine("parsed: user " + content.data.user + ", server " + content.data.servercode
                + ", function " + content.data.body.functioncode + ", parameters " + content.data.body.parameters);

            MemCachedHelper.Set(content.data.user, content.data.body.parameters, content.data.servercode);
            Console.WriteLine("memcached " + content.data.servercode + "_" + content.data.user + ": "
                + MemCachedHelper.Get(content.data.user, content.data.servercode));
        }
    }
}
