namespace VELTALIX.APP.Common.Entity
{
    /// <summary>
    /// 统一应答数据协议
    /// </summary>
    public class AppResponse
    {
        /// <summary>
        /// All three start as empty strings, not null, so an unfilled response serialises with
        /// empty values instead of nulls.
        /// </summary>
        public AppResponse()
        {
            this.error = "";
            this.errormessage = "";
            this.result = "";
        }

        /// <summary>
        /// 响应结果代码
        /// </summary>
        public string error { get; set; }

        /// <summary>
        /// 响应结果消息
        /// </summary>
        public string errormessage { get; set; }

        /// <summary>
        /// 响应结果集
        /// </summary>
        public string result { get; set; }
    }
}
