/*
 * Extender provider that adds a ShowTextClear property to each Control. Get and Set store and read
 * that flag as the base class's per-control append value, with LYTextClearButton as the companion
 * type.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    [ToolboxItem(true)]
    [ProvideProperty("ShowTextClear", typeof(Control))]
    public class LYTextClear : LYExtenderBase<Control, LYTextClearButton>
    {
        public LYTextClear()
            : base() { }
        public LYTextClear(IContainer cont)
            : base(cont) { }
        public void SetShowTextClear(Control control, bool showTextClear)
        {
            base.SetAppendValue(control, showTextClear);

        }
        public bool GetShowTextClear(Control control)
        {
            return base.GetAppendValue(control);
        }
    }
}
