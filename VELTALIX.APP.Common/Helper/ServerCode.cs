namespace VELTALIX.APP.Common.Helper
{
    /// <summary>
    /// 服务代码
    /// </summary>
    public class ServerCode
    {
        /// <summary>
        /// 数据接入
        /// </summary>
        public const string DataAccess = "1003";

        /// <summary>
        /// 升级服务
        /// </summary>
        public const string Upgrade = "1005";

        /// <summary>
        /// 认证服务
        /// </summary>
        public const string Authentication = "1006";

        /// <summary>
        /// 通知管理
        /// </summary>
        public const string Notification = "1011";
    }
}
