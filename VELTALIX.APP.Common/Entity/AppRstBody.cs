namespace VELTALIX.APP.Common.Entity
{
    /// <summary>
    /// 请求协议
    /// </summary>
    public class AppRstBody
    {
        /// <summary>
        /// Both start empty rather than null, so reading or splitting parameters on a new body does
        /// not throw.
        /// </summary>
        public AppRstBody()
        {
            this.functioncode = "";
            this.parameters = "";
        }

        /// <summary>
        /// 功能模块代码
        /// </summary>
        public string functioncode { get; set; }

        /// <summary>
        /// 结果集、根据请求的业务类型定义，用“,”间隔。
        /// </summary>
        public string parameters { get; set; }
    }
}
