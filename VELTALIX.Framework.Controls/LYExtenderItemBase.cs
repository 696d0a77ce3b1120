using System;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 扩展器为一个控件挂上的附加控件及其开关
    /// </summary>
    public class LYExtenderItemBase<TItmCtrl> where TItmCtrl : Control, IExtenderInit
    {
        public bool Prop { get; set; }

        public TItmCtrl Ctrl { get; set; }

        /// <summary>
        /// 关闭：标记后释放附加控件
        /// </summary>
        public void Close()
        {
            if (Ctrl != null)
            {
                Ctrl.CloseTag = true;
                Ctrl.Dispose();
            }
        }
    }

    /// <summary>
    /// 把附加控件放到目标控件上：目标移动、缩放时重新定位，鼠标进入目标时显示，离开后隐藏
    /// </summary>
    public class LYExtenderCtrlBind
    {
        private readonly Control target;
        private readonly Control item;
        private readonly bool showOnHover;

        public LYExtenderCtrlBind(Control target, Control item, bool showOnHover)
        {
            this.target = target;
            this.item = item;
            this.showOnHover = showOnHover;
            target.Controls.Add(item);
            item.BringToFront();
            target.Resize += (s, e) => Locate();
            target.MouseEnter += (s, e) => Show(true);
            target.MouseLeave += (s, e) => Show(target.ClientRectangle.Contains(target.PointToClient(Cursor.Position)));
            item.MouseLeave += (s, e) => Show(target.ClientRectangle.Contains(target.PointToClient(Cursor.Position)));
            Locate();
        }

        private void Locate()
        {
            IExtenderInit init = item as IExtenderInit;
            if (init != null && !init.CloseTag)
            {
                init.SetLocation();
            }
        }

        private void Show(bool visible)
        {
            if (!showOnHover || item.IsDisposed)
            {
                return;
            }
            Locate();
            item.Visible = visible && target.Enabled;
        }
    }
}
