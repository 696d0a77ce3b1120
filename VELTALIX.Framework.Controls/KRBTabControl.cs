using System.Windows.Forms;

namespace KRBTabControl
{
    /// <summary>
    /// 主窗口承载子窗口的标签页控件
    /// </summary>
    public class KRBTabControl : TabControl
    {
        /// <summary>
        /// 显示并选中该页
        /// </summary>
        public void ShowTab(TabPage page)
        {
            if (!this.TabPages.Contains(page))
            {
                this.TabPages.Add(page);
            }
            this.SelectedTab = page;
        }
    }
}

namespace VELTALIX.KRBTabControl
{
    /// <summary>
    /// KRBTabControl 的标签页
    /// </summary>
    public class TabPageEx : TabPage
    {
        public TabPageEx()
        {
        }

        public TabPageEx(string text) : base(text)
        {
        }
    }
}
