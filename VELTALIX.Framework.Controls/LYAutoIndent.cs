using System.ComponentModel;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 自动缩进扩展：为控件挂上 LYAutoIndentBar，可把控件收成一条再展开
    /// </summary>
    [ToolboxItem(true)]
    [ProvideProperty("AutoIndent", typeof(Control))]
    public class LYAutoIndent : LYExtenderBase<Control, LYAutoIndentBar>
    {
        public LYAutoIndent()
            : base() { }
        public LYAutoIndent(IContainer cont)
            : base(cont) { }

        public void SetAutoIndent(Control control, bool autoIndent)
        {
            base.SetAppendValue(control, autoIndent);
        }

        public bool GetAutoIndent(Control control)
        {
            return base.GetAppendValue(control);
        }
    }
}
