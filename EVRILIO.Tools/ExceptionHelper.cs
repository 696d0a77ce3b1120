/*
 * Marks a result dictionary as failed from an exception: flag "0", the exception's Message as the
 * user notice, and its ToString, with type and stack trace, as the raw text.
 */
using System;
using System.Collections.Generic;

namespace EVRILIO.Tools
{
    /// <summary>Turns an exception into the failure message of a result dictionary.</summary>
    public static class ExceptionHelper
    {
        public static IDictionary<string, string> ExceptioinManage(Exception ex)
        {
            return ExceptioinManage(ex, new Dictionary<string, string>());
        }

        public static IDictionary<string, string> ExceptioinManage(Exception ex, IDictionary<string, string> dicReturn)
        {
            // A null dictionary gets a new one; otherwise the caller's own dictionary is changed
            // and returned, keeping its other entries and overwriting these three.
            IDictionary<string, string> result = dicReturn ?? new Dictionary<string, string>();
            result[MessageType.消息返回标记] = "0";
            result[MessageType.用户提醒信息] = ex.Message;
            result[MessageType.原始异常信息] = ex.ToString();
            return result;
        }

        public static IDictionary<string, object> ExceptioinManage(Exception ex, IDictionary<string, object> dicReturn)
        {
            IDictionary<string, object> result = dicReturn ?? new Dictionary<string, object>();
            result[MessageType.消息返回标记] = "0";
            result[MessageType.用户提醒信息] = ex.Message;
            result[MessageType.原始异常信息] = ex.ToString();
            return result;
        }
    }
}
