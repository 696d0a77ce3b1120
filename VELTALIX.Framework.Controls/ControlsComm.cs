using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 控件公共定义：控件风格，以及按状态（1 正常、2 悬停、3 焦点、4 禁用）切出的皮肤图片
    /// </summary>
    public class ControlsComm
    {
        public enum ControlsStyle
        {
            Custom,
            EAPSilver,
            Default,
            NONE,
            Normal,
            CharacterHide,
            TagContext,
            ApplyControlsStyle,
            ControlDefaultStyle,
            BaseStyle,
            GeneralStyle,
            WhiteStyle,
            ToolBar,
            SingleSelect,
            inputOnly,
            通用
        }

        public enum ControlType
        {
            LYTextBox,
            LYCombox,
            LYDateTime,
            LYCheckBox,
            AllImag
        }

        public static class StaticTools
        {
        }

        private static readonly Dictionary<string, Bitmap> skins = new Dictionary<string, Bitmap>();

        /// <summary>
        /// 从控件类型、状态对应的皮肤图上切出 (x, y, width, height) 一块
        /// </summary>
        public static Image GetImage(ControlType type, int status, int x, int y, int width, int height)
        {
            Bitmap skin = GetSkin(type, status);
            Rectangle rect = Rectangle.Intersect(new Rectangle(x, y, width, height), new Rectangle(Point.Empty, skin.Size));
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return new Bitmap(System.Math.Max(width, 1), System.Math.Max(height, 1));
            }
            return skin.Clone(rect, skin.PixelFormat);
        }

        /// <summary>
        /// 皮肤图：200x25 的圆角边框（右侧 25 像素为下拉按钮），AllImag 为 1000x250 的按钮图
        /// </summary>
        private static Bitmap GetSkin(ControlType type, int status)
        {
            string key = type + ":" + status;
            lock (skins)
            {
                Bitmap skin;
                if (skins.TryGetValue(key, out skin))
                {
                    return skin;
                }
                Color border = status == 2 ? Color.FromArgb(110, 160, 220) : status == 3 ? Color.FromArgb(60, 120, 200) : status == 4 ? Color.Silver : Color.FromArgb(160, 170, 185);
                bool all = type == ControlType.AllImag;
                skin = new Bitmap(all ? 1000 : 200, all ? 250 : 25);
                using (Graphics g = Graphics.FromImage(skin))
                using (Pen pen = new Pen(border))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.Clear(status == 4 ? Color.Gainsboro : Color.White);
                    if (all)
                    {
                        g.FillRectangle(Brushes.AliceBlue, 600, 198, 25, 20);
                        g.FillPolygon(new SolidBrush(border), new[] { new Point(607, 205), new Point(619, 205), new Point(613, 211) });
                        g.DrawRectangle(pen, 900, 200, 24, 24);
                        g.DrawLines(new Pen(border, 3), new[] { new Point(904, 212), new Point(910, 218), new Point(920, 205) });
                    }
                    else
                    {
                        g.DrawRectangle(pen, 0, 0, 199, 24);
                        if (type == ControlType.LYCheckBox)
                        {
                            g.DrawRectangle(pen, 0, 0, 24, 24);
                        }
                        if (type == ControlType.LYCombox)
                        {
                            g.FillRectangle(Brushes.AliceBlue, 176, 1, 23, 23);
                            g.FillPolygon(new SolidBrush(border), new[] { new Point(182, 10), new Point(194, 10), new Point(188, 16) });
                        }
                    }
                }
                skins[key] = skin;
                return skin;
            }
        }
    }
}
