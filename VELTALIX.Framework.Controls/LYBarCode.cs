using System.ComponentModel;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 条形码
    /// </summary>
    [Description("条形码"), Category("Eap公共控件")]
    public class LYBarCode : C1.Win.C1BarCode.C1BarCode
    {
    }

    /// <summary>
    /// 二维码
    /// </summary>
    [Description("二维码"), Category("Eap公共控件")]
    public class LYQRCode : C1.Win.C1BarCode.C1QRCode
    {
    }
}
