/*
 * Runs two APP functions end to end. Request packs a call into request JSON and parses it back.
 * Parameters turns the JSON parameters into the string dictionary that the data access classes
 * take. Answer packs a DataTable into the router response JSON. After the dealer query, a menu is
 * saved twice, each time in its own committed transaction, and menus are listed. Finally the
 * request parameters are stored in memcached under the user and server code and read back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.APP;
using EVRILIO.DataAccess.APP.Public;
using EVRILIO.Tools;
using LitJson;
using VELTALIX.APP;
using VELTALIX.APP.Common.Entity;
using VELTALIX.APP.Common.Helper;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.Examples
{
    /// <summary>001 with 004: APP requests packed and read back, handed to the APP data access, their answers packed back;
    /// and a value kept in memcached (database/db.sh starts it).</summary>
    public static class AppCommonExample
    {
        public static void Run()
        {
            AppRstContent content = Request("QueryDlrInfo", "{\"DLR_ID\":\"HOST\"}");
            Answer(content, new DPublic().QueryDlrInfo(Parameters(content)));

            // A menu saved in a transaction, as the APP server does; the same code again is refused; then the menus listed.
            content = Request("SaveMenuInfo", "{\"MENU_ID\":\"\",\"MENU_CODE\":\"APP01\",\"MENU_NAME\":\"库存查询\",\"PARENT_CODE\":\"0\","
                + "\"ORDER_NO\":\"1\",\"MENU_TYPE\":\"2\",\"MENU_USER\":\"2\",\"REMARK\":\"专营店手机菜单\"}");
            DSystemManage system = new DSystemManage();
            // Each pass begins and commits its own transaction, so the second save runs after the
            // first menu is committed.
            for (int k = 0; k < 2; k++)
            {
                DbTransaction tran = Gateway.Default.BeginTransaction();
                // Parameters is rebuilt on each pass, so both saves receive an identical
                // dictionary with MENU_ID empty.
                IDictionary<string, object> saved = system.SaveMenuInfo(Parameters(content), tran);
                tran.Commit();
                Console.WriteLine("saved: " + saved[MessageType.消息返回标记] + " " + saved[MessageType.用户提醒信息]);
            }
            // QueryMenuList returns a keyed result. The DataTable sits under
            // StaticConstant.DT_RESULT and is cast out for Answer.
            Answer(content, (DataTable)system.QueryMenuList(new Dictionary<string, string> { { "MENU_CODE", "APP" } })[StaticConstant.DT_RESULT]);

            // Set stores the raw parameters JSON. Get, called with the same user and server code,
            // reads it back for printing.
            MemCachedHelper.Set(content.data.user, content.data.body.parameters, content.data.servercode);
            Console.WriteLine("memcached " + content.data.servercode + "_" + content.data.user + ": "
                + MemCachedHelper.Get(content.data.user, content.data.servercode));
        }

        static AppRstContent Request(string function, string parameters)
        {
            // Packing and then parsing shows that user, server code, function and parameters come
            // back out of the request JSON, as the next lines print.
            string request = PackageHelper.CreateRequestJson("admin", "", "CHN", "VE", function, parameters);
            Console.WriteLine("request: " + request);
            AppRstContent content = PackageHelper.ParseRequestJson(request);
            Console.WriteLine("parsed: user " + content.data.user + ", server " + content.data.servercode
                + ", function " + content.data.body.functioncode + ", parameters " + content.data.body.parameters);
            return content;
        }

        static Dictionary<string, string> Parameters(AppRstContent content)
        {
            // The example payloads quote every value, ORDER_NO included, so each one maps to a
            // string in the dictionary.
            return JsonMapper.ToObject<Dictionary<string, string>>(content.data.body.parameters);
        }

        static void Answer(AppRstContent content, DataTable result)
        {
            // The reply echoes the request's user, device token, protocol version, encryption type
            // and default flag. The arguments "0" and "" go in before the table's JSON.
            Console.WriteLine("answer: " + PackageHelper.CreateRouterReponseJson(content.data.user, content.data.devicetoken,
                content.protocolversion, content.encrytype, "0", "", result.DataTable2Json(), content.data.isdefault));
        }
    }
}
