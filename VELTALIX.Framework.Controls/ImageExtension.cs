using System.Drawing;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 从拼在一张图上的若干状态图中取出一张
    /// </summary>
    public static class ImageExtension
    {
        /// <summary>
        /// 图片上下等分为 count 份，取第 index 份（从 1 开始）
        /// </summary>
        public static Image ExtractImageV(this Image image, int index, int count)
        {
            int height = image.Height / count;
            return Extract(image, new Rectangle(0, (index - 1) * height, image.Width, height));
        }

        /// <summary>
        /// 图片左右等分为 count 份，取第 index 份（从 1 开始）
        /// </summary>
        public static Image ExtractImageH(this Image image, int index, int count)
        {
            int width = image.Width / count;
            return Extract(image, new Rectangle((index - 1) * width, 0, width, image.Height));
        }

        private static Image Extract(Image image, Rectangle rect)
        {
            Bitmap result = new Bitmap(rect.Width, rect.Height);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.DrawImage(image, new Rectangle(0, 0, rect.Width, rect.Height), rect, GraphicsUnit.Pixel);
            }
            return result;
        }
    }
}
