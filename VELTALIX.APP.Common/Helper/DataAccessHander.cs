namespace VELTALIX.APP.Common.Helper
{
    /// <summary>
    /// 数据处理消息处理代码
    /// </summary>
    public class DataAccessHander
    {
        /// <summary>
        /// 通过用户名获取用户信息
        /// </summary>
        public const string GetUserByName = "10030001";
     
        /// <summary>
        /// 通知读取
        /// </summary>
        public const string ReadNotification = "10030003";
        
        /// <summary>
        /// 通知写入
        /// </summary>
        public const string WriteNotification = "10030004";

        /// <summary>
        /// 获取最新版本 
        /// </summary>
        public const string GetNextApplicationVersion = "10030005";

        /// <summary>
        /// 增加设备
        /// </summary>
        public const string WriteDevice = "10030006";

        /// <summary>
        /// 用户修改密码
        /// </summary>
        public const string UpdatePassword = "10030007";

        /// <summary>
        /// 附件上传
        /// </summary>
        public const string WriteAttachment = "10030008";

        /// <summary>
        /// 按用户读取设备
        /// </summary>
        public const string ReadDevicesByUserId = "10030009";

        /// <summary>
        /// 修改设备令牌
        /// </summary>
        public const string UpdateDevice = "10030010";

    }
}
