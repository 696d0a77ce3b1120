namespace VELTALIX.APP.Common.Entity
{
    /// <summary>
    /// 统一请求协议
    /// </summary>
    public class AppRstContent
    {
        /// <summary>
        /// 协议版本
        /// </summary>
        public string protocolversion { get; set; }

        /// <summary>
        /// 加密方式
        /// </summary>
        public string encrytype { get; set; }

        /// <summary>
        /// 协议数据
        /// </summary>
        public AppRstData data { get; set; }

        /// <summary>
        /// 初始化统一请求协议
        /// </summary>
        public AppRstContent()
        {
            // Every level starts non-null, so a new request can be filled in as
            // content.data.body.parameters without null checks.
            this.protocolversion = "";
            this.encrytype = "";
            this.data = new AppRstData();
            this.data.body = new AppRstBody();
        }
    }
}
