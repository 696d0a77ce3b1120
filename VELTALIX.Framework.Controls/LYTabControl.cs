using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 关闭标签页前的参数：Cancel 为 true 时不关闭
    /// </summary>
    public class PageClosingEventArgs : CancelEventArgs
    {
        public PageClosingEventArgs(TabPage page, int index)
        {
            this.Page = page;
            this.Index = index;
        }

        public TabPage Page { get; private set; }

        public int Index { get; private set; }
    }

    /// <summary>
    /// 可关闭的标签页控件：双击标签关闭该页
    /// </summary>
    [ToolboxBitmap(typeof(TabControl))]
    public class LYTabControl : TabControl
    {
        public Color ArrowColor { get; set; }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public override Color BackColor { get; set; }

        public event Action<object, PageClosingEventArgs> TabPageClosing;

        public event Action<object, EventArgs, int> TabPageClosed;

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            for (int i = 0; i < this.TabCount; i++)
            {
                if (this.GetTabRect(i).Contains(e.Location))
                {
                    ClosePage(i);
                    break;
                }
            }
        }

        private void ClosePage(int index)
        {
            PageClosingEventArgs args = new PageClosingEventArgs(this.TabPages[index], index);
            if (TabPageClosing != null)
            {
                TabPageClosing(this, args);
            }
            if (args.Cancel)
            {
                return;
            }
            this.TabPages.RemoveAt(index);
            if (TabPageClosed != null)
            {
                TabPageClosed(this, EventArgs.Empty, index);
            }
        }
    }
}
