namespace VELTALIX.APP.Common.Entity
{
    /// <summary>
    /// 服务信息
    /// </summary>
    public class RouterServer
    {
        /// <summary>
        /// 服务代码
        /// </summary>
        private  string ServerCode { get; set; }

        /// <summary>
        /// 服务URL
        /// </summary>
        private string ServerUrl { get; set; }
    }
}
