namespace VELTALIX.APP.Common.Helper
{
    /// <summary>
    /// 通知消息处理代码
    /// </summary>
    public class NotificationHandler
    {
        /// <summary>
        /// 通知读取
        /// </summary>
        public const string ReadNotification = "10110001";

    }
}
