using VELTALIX.APP.Common;
namespace VELTALIX.APP.Common
{
    /// <summary>
    /// 缓存实体类
    /// </summary>
    public class UserMemCacheEntity
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string user { get; set; }

        /// <summary>
        /// 用户名称
        /// </summary>
        public string username { get; set; }

        /// <summary>
        /// 用户类型
        /// </summary>
        public string usertype { get; set; }

        /// <summary>
        /// 所属机构
        /// </summary>
        public string organization { get; set; }

        /// <summary>
        /// 员工ID
        /// </summary>
        public string emplyeeid { get; set; }

        /// <summary>
        /// 设备列表
        /// </summary>
        public UserDevice[] device { get; set; }
    }


    /// <summary>
    /// 用户APP登录信息
    /// </summary>
    public class UserDevice
    {
        /// <summary>
        /// 设备类型
        /// </summary>
        public string devicetype { get; set; }

        /// <summary>
        /// 设备令牌
        /// </summary>
        public string devicetoken { get; set; }

        /// <summary>
        /// 在线状态
        /// </summary>
        public string state { get; set; }

        /// <summary>
        /// 动态密钥
        /// </summary>
        public string dynamickey { get; set; }

        /// <summary>
        /// 登录时间
        /// </summary>
        public string logintime { get; set; }

        /// <summary>
        /// APP名称
        /// </summary>
        public string appname { get; set; }

        /// <summary>
        /// APP版本
        /// </summary>
        public string appversion { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        public string ipaddress { get; set; }

        /// <summary>
        /// 经度
        /// </summary>
        public string longitude { get; set; }

        /// <summary>
        /// 纬度
        /// </summary>
        public string latitude { get; set; }
    }

}
