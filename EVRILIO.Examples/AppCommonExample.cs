using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.DataAccess.APP.Public;
using LitJson;
using VELTALIX.APP;
using VELTALIX.APP.Common.Entity;
using VELTALIX.APP.Common.Helper;

namespace EVRILIO.Examples
{
    /// <summary>001 with 004: an APP request packed and read back, handed to the APP data access, its answer packed back;
    /// and a value kept in memcached (database/db.sh starts it).</summary>
    public static class AppCommonExample
    {
        public static void Run()
        {
            string request = PackageHelper.CreateRequestJson("admin", "", "CHN", "VE", "QueryDlrInfo", "{\"DLR_ID\":\"HOST\"}");
            Console.WriteLine("request: " + request);
            AppRstContent content = PackageHelper.ParseRequestJson(request);
            Console.WriteLine("parsed: user " + content.data.user + ", server " + content.data.servercode
                + ", function " + content.data.body.functioncode + ", parameters " + content.data.body.parameters);

            DataTable dealers = new DPublic().QueryDlrInfo(JsonMapper.ToObject<Dictionary<string, string>>(content.data.body.parameters));
            Console.WriteLine("answer: " + PackageHelper.CreateRouterReponseJson(content.data.user, content.data.devicetoken,
                content.protocolversion, content.encrytype, "0", "", dealers.DataTable2Json(), content.data.isdefault));

            MemCachedHelper.Set(content.data.user, content.data.body.parameters, content.data.servercode);
            Console.WriteLine("memcached " + content.data.servercode + "_" + content.data.user + ": "
                + MemCachedHelper.Get(content.data.user, content.data.servercode));
        }
    }
}
