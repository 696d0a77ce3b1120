/*
 * Defines the numeric codes for encryption methods, the default-key flag and device kinds; the
 * Description attributes hold Chinese display labels. PackageHelper and SecurityHelper compare
 * EncryType values as integer text, so NULL travels as "0", DES as "1" and AES as "3".
 */
using System.ComponentModel;

namespace VELTALIX.APP.Common
{
    /// <summary>
    /// 加解密方式
    /// </summary>
    public enum EncryType
    {
        [Description("不加密")]
        NULL = 0,
        [Description("DES加密方法")]
        DES = 1,
        [Description("SSL加密方法")]
        SSL = 2,
        [Description("AES加密方法")]
        AES = 3,
        [Description("MD5加密方法")]
        MD5 = 4
    }

    /// <summary>
    /// 是否是默认密钥
    /// </summary>
    public enum DefaultEncryKey
    {
        [Description("是")]
        YES = 1,
        [Description("否")]
        NO = 2
    }

    /// <summary>
    /// 设备类型
    /// </summary>
    public enum DeviceType
    {
        PC = 1,
        Iphone = 2,
        Ipad = 3,
        AndroidPhone = 4,
        AndroidPad = 5
    }

}
