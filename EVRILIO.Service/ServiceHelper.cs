/*
 * Shared building blocks for the service classes. They provide result dictionaries in two key
 * styles, a commit-or-rollback wrapper around Gateway.Default transactions, a helper that adds
 * UNIQUE_FLAG, and lookup lists fetched by type name. Every result dictionary starts from Flag or
 * UserFlag, so callers can add their own keys beside the flag and message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.Service
{
    /// <summary>
    /// 服务层共用：结果字典、事务、按类型名称取下拉值
    /// </summary>
    internal static class ServiceHelper
    {
        /// <summary>查询结果：表放在 DT_RESULT 与 DataTable 下</summary>
        public static IDictionary<string, object> Table(DataTable dt)
        {
            // The same DataTable instance goes under both keys, so a change made through one key
            // is seen through the other.
            IDictionary<string, object> result = Flag(true, "查询成功！");
            result[StaticConstant.DT_RESULT] = dt;
            result["DataTable"] = dt;
            return result;
        }

        /// <summary>处理结果：成功标记与提示</summary>
        public static IDictionary<string, object> Flag(bool ok, string message)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            // The flag is the string "1" or "0", not a bool.
            result[MessageType.消息返回标记] = ok ? "1" : "0";
            result[MessageType.用户提醒信息] = message;
            return result;
        }

        /// <summary>处理结果，以界面读的 FLAG、USER_MSG 为键</summary>
        public static IDictionary<string, object> UserFlag(bool ok, string message)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            // Same values as Flag, but under the FLAG and USER_MSG keys read by screens that do
            // not use the MessageType keys.
            result["FLAG"] = ok ? "1" : "0";
            result["USER_MSG"] = message;
            return result;
        }

        public static IDictionary<string, object> Saved(int rows)
        {
            // Any count above zero is success: 3 rows gives the saved message, while 0 or a
            // negative count gives the failure message.
            return Flag(rows > 0, rows > 0 ? "保存成功！" : "保存失败！");
        }

        /// <summary>在一个事务中执行，成功提交，异常回滚</summary>
        public static T InTransaction<T>(Func<DbTransaction, T> work)
        {
            DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                // Commit is inside the try, so a failure while committing also triggers the
                // rollback; throw; passes the original exception on to the caller.
                T result = work(tran);
                tran.Commit();
                return result;
            }
            catch
            {
                tran.Rollback();
                throw;
            }
        }

        /// <summary>数据层以 #UNIQUE_FLAG# 记执行日志：界面未带时补一个</summary>
        public static IDictionary<string, string> WithUniqueFlag(IDictionary<string, string> dic)
        {
            // The dictionary is changed in place and returned, so the caller's own reference also
            // sees the new flag.
            if (!dic.ContainsKey(StaticConstant.UNIQUE_FLAG)) dic[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            return dic;
        }

        /// <summary>按下拉类型名称（如"是否启用"）取各类型的值，键为类型名称</summary>
        public static IDictionary<string, object> LookupByName(params string[] typeNames)
        {
            DLookupValue lookup = new DLookupValue();
            // All types are read once, then each requested name is matched by TYPE_NAME. A name
            // with no match gets an empty table, and when several rows match, the first row's
            // TYPE_VALUE is used.
            DataTable types = lookup.QueryTypeList();
            IDictionary<string, object> result = Flag(true, "查询成功！");
            foreach (string name in typeNames)
            {
                DataRow[] rows = types.Select("TYPE_NAME = '" + name + "'");
                result[name] = rows.Length == 0 ? new DataTable() : lookup.QuerySingleValueList(rows[0]["TYPE_VALUE"].ToString());
            }
            return result;
        }
    }
}
