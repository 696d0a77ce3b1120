/*
 * Small 16x16 icons drawn with GDI+ on demand. Each property draws a new bitmap on every access
 * through Draw, which the caller then owns, and the shared Page helper paints the white sheet each
 * icon starts from.
 */
using System;
using System.Drawing;

namespace EVRILIO.UI.Common.Properties
{
    /// <summary>
    /// 界面用到的图标：16x16 的小图，每次取用新画一张
    /// </summary>
    internal static class Resources
    {
        /// <summary>记录历史：一页纸加一个加号</summary>
        internal static Bitmap record_his { get { return Draw(g => { Page(g); g.DrawLine(Pens.Green, 8, 6, 8, 12); g.DrawLine(Pens.Green, 5, 9, 11, 9); }); } }

        /// <summary>取历史：一页纸加一个时钟</summary>
        internal static Bitmap get_his { get { return Draw(g => { Page(g); g.DrawEllipse(Pens.Blue, 4, 5, 8, 8); g.DrawLines(Pens.Blue, new[] { new Point(8, 6), new Point(8, 9), new Point(10, 9) }); }); } }

        /// <summary>附件文件</summary>
        internal static Bitmap file { get { return Draw(g => { Page(g); for (int y = 5; y <= 11; y += 3) g.DrawLine(Pens.Gray, 5, y, 11, y); }); } }

        private static void Page(Graphics g)
        {
            // Fills a 12x14 sheet starting at (2,1), leaving a transparent margin.
            g.FillRectangle(Brushes.White, 2, 1, 12, 14);
            // DrawRectangle covers one pixel more than its size, so the outline runs from x 2 to
            // 14 and from y 1 to 15, still inside 16x16.
            g.DrawRectangle(Pens.DimGray, 2, 1, 12, 14);
        }

        private static Bitmap Draw(Action<Graphics> paint)
        {
            // A new transparent 16x16 bitmap is created on each call, so no image is ever shared
            // between callers.
            Bitmap bmp = new Bitmap(16, 16);
            // The Graphics is disposed before the bitmap is returned, so all drawing is finished
            // when the caller gets it.
            using (Graphics g = Graphics.FromImage(bmp))
            {
                paint(g);
            }
            return bmp;
        }
    }
}
