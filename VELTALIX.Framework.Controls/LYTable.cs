using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 布局表格：Reset 把其中的输入控件恢复初始值
    /// </summary>
    [ToolboxBitmap(typeof(TableLayoutPanel)), Description("布局表格"), Category("Eap公共控件")]
    public class LYTable : TableLayoutPanel, IResettable
    {
        public void Reset()
        {
            foreach (Control control in this.Controls)
            {
                IResettable resettable = control as IResettable;
                if (resettable != null)
                {
                    resettable.Reset();
                }
                else if (control is TextBox)
                {
                    control.Text = string.Empty;
                }
            }
        }
    }
}
