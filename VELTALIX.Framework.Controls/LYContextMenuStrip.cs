using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 右键菜单
    /// </summary>
    [ToolboxBitmap(typeof(ContextMenuStrip))]
    public class LYContextMenuStrip : ContextMenuStrip
    {
        public LYContextMenuStrip()
        {
        }

        public LYContextMenuStrip(IContainer container) : base(container)
        {
        }
    }
}
