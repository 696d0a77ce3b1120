namespace VELTALIX.APP.Common.Entity
{
    /// <summary>
    /// 请求协议
    /// </summary>
    public class AppDevice
    {
        /// <summary>
        /// 设备ID
        /// </summary>
        private string device_id { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        private string device_name { get; set; }

        /// <summary>
        /// 设备类型（1.PC 2.iphone 3.ipad  4. android  ）
        /// </summary>
        private string device_type { get; set; }

        /// <summary>
        /// 设备顺序（ 排序 0/1）
        /// </summary>
        private string device_order { get; set; }

        /// <summary>
        /// 设备令牌
        /// </summary>
        private string device_token { get; set; }
    }
}
