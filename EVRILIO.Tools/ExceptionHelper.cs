using System;
using System.Collections.Generic;

namespace EVRILIO.Tools
{
    /// <summary>Turns an exception into the failure message of a result dictionary.</summary>
    public static class ExceptionHelper
    {
        public static IDictionary<string, object> ExceptioinManage(Exception ex)
        {
            return ExceptioinManage(ex, new Dictionary<string, object>());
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
