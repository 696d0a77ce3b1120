// Stands in for ComponentOne C1BarCode (C1.Win.C1BarCode): bar code and QR code images, drawn through ZXing.Net.
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.C1BarCode
{
    public enum CodeTypeEnum { Ansi39x }

    public class C1BarCode : Control
    {
    }

    public class C1QRCode : Control
    {
    }
}
