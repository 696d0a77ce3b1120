/*
 * Paint arguments for an up-down button that carry, along with the graphics and clip rectangle,
 * three mouse flags fixed at construction: hover, press, and whether the pointer is over the upper
 * button.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    ///  按钮绘制事件传输参数
    /// </summary>
    public class UpDownButtonPaintEventArgs : PaintEventArgs
    {
        /// <summary>
        /// Set only by the constructor and exposed read-only, so a handler cannot change the state
        /// it was given.
        /// </summary>
        bool _mouseOver, _mousePress, _mouseInUpButton;

        public UpDownButtonPaintEventArgs(Graphics graphics, Rectangle clipRect, bool mouseOver, bool mousePress, bool mouseInUpButton)
            : base(graphics, clipRect)
        {
            this._mouseOver = mouseOver;
            this._mousePress = mousePress;
            this._mouseInUpButton = mouseInUpButton;
        }

        /// <summary>
        /// 鼠标是否移过
        /// </summary>
        public bool MouseOver
        {
            get { return _mouseOver; }
        }

        /// <summary>
        /// 鼠标是否按下
        /// </summary>
        public bool MousePress
        {
            get { return _mousePress; }
        }

        /// <summary>
        /// 绘图区是否上面的按钮
        /// </summary>
        public bool MouseInUpButton
        {
            get { return _mouseInUpButton; }
        }
    }
}
