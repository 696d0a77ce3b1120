namespace VELTALIX.APP.Common.Entity
{
    /// <summary>
    /// 请求协议
    /// </summary>
    public class AppRstData
    {
        public AppRstData()
        {
            //'sploginname,password
            this.user = "";
            this.lan = "";
            //客户端逻辑域代号
            this.servercode = "";
            //1
            this.isdefault = "1";
            this.devicetoken = "";
            // body starts non-null so callers can set body fields on a new request directly.
            this.body = new AppRstBody();
        }


        /// <summary>
        /// 登陆账号及密码
        /// 'spl:登陆账号
        /// password：加密后的登陆密码
        /// </summary>
        public string user { get; set; }

        /// <summary>
        /// 语言种类
        /// 中文：”CHN”，英文：“ENG”。
        /// </summary>
        public string lan { get; set; }

        /// <summary>
        /// 客户端逻辑域代号
        /// </summary>
        public string servercode { get; set; }

        /// <summary>
        /// 是否使用协商密钥（1，0）
        /// 当前使用的是“1”
        /// </summary>
        public string isdefault { get; set; }

        /// <summary>
        /// 设备ID
        /// </summary>
        public string devicetoken { get; set; }

        /// <summary>
        /// 请求节数据包含内容的字符串
        /// </summary>
        public AppRstBody body { get; set; }
    }
}
