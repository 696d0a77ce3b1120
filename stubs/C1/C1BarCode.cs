// Stands in for ComponentOne C1BarCode (C1.Win.C1BarCode): bar code and QR code controls, their images drawn by ZXing.Net.
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ZXing;
using ZXing.Common;

namespace C1.Win.C1BarCode
{
    /// <summary>Ansi39x: Code 39 over full ASCII.</summary>
    public enum CodeTypeEnum { Ansi39x }

    /// <summary>A bar code of Text, shown in the control and given as an image.</summary>
    public class C1BarCode : Control
    {
        public C1BarCode()
        {
            BarWide = 1;
            ShowText = true;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public CodeTypeEnum CodeType { get; set; }

        /// <summary>Width in pixels of the narrow bar, used when the image size is left to the code.</summary>
        public int BarWide { get; set; }

        public bool ShowText { get; set; }

        public Image GetImage(ImageFormat format, int width, int height)
        {
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.CODE_39,
                Options = new EncodingOptions { Width = width, Height = height, PureBarcode = !ShowText, Margin = BarWide }
            };
            return writer.Write(Text ?? string.Empty);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (string.IsNullOrEmpty(Text) || Width <= 0 || Height <= 0) return;
            using (Image image = GetImage(ImageFormat.Png, Width, Height))
                e.Graphics.DrawImage(image, ClientRectangle);
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }
    }

    /// <summary>A QR code of Text, shown in the control and given as an image.</summary>
    public class C1QRCode : Control
    {
        public C1QRCode()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>The image at the control's size, or 100 x 100 pixels for a control without a size.</summary>
        public Image GetImage(ImageFormat format)
        {
            int size = System.Math.Min(Width, Height);
            if (size <= 0) size = 100;
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new EncodingOptions { Width = size, Height = size, Margin = 1 }
            };
            writer.Options.Hints[EncodeHintType.CHARACTER_SET] = "UTF-8";
            return writer.Write(Text ?? string.Empty);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (string.IsNullOrEmpty(Text) || Width <= 0 || Height <= 0) return;
            using (Image image = GetImage(ImageFormat.Png))
                e.Graphics.DrawImage(image, 0, 0);
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }
    }
}
