/*
 * Builds the result dictionaries a data-access call returns: a user notice and a flag, "1" for
 * success or "0" for failure, kept as text. Also names the request key for operations and its
 * values.
 */
using System.Collections.Generic;

namespace EVRILIO.Tools
{
    /// <summary>The message a data-access call returns.</summary>
    public static class ExecutionResult
    {
        public static IDictionary<string, object> Success()
        {
            return Result("1", "操作成功！");
        }

        public static IDictionary<string, object> QuerySuccess()
        {
            return Result("1", "查询成功！");
        }

        public static IDictionary<string, object> Fail(string message)
        {
            return Result("0", message);
        }

        private static IDictionary<string, object> Result(string flag, string message)
        {
            // Each call makes a new dictionary, so a caller may add rows or counts to it without
            // changing any other result.
            IDictionary<string, object> result = new Dictionary<string, object>();
            result[MessageType.消息返回标记] = flag;
            result[MessageType.用户提醒信息] = message;
            return result;
        }
    }

    /// <summary>The operation a request asks for, under the key 操作Key值定义.</summary>
    public static class OperationType
    {
        public const string 操作Key值定义 = "#OPERATE_TYPE#";
        public const string 新增 = "新增";
        public const string 修改 = "修改";
        public const string 审核 = "审核";
        public const string 驳回 = "驳回";
    }
}
