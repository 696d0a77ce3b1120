/*
 * A GroupBox whose Reset calls Reset on each direct child implementing IResettable. Nested
 * controls are reached only through children that forward Reset themselves.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace VELTALIX.Framework.Controls
{
    [Description("分组容器控件，实现了IResettable接口")]
    [ToolboxBitmap(typeof(GroupBox))]
    public class LYGroupBox : GroupBox, IResettable
    {
        /// <summary>
        /// 循环调用可重置内部控件的Reset方法
        /// </summary>
        public void Reset()
        {
            foreach (Control ctl in Controls)
            {
                if (ctl is IResettable)
                {
                    ((IResettable)ctl).Reset();
                }
            }
        }

        #region IResettable Members

        /// <summary>
        /// The explicit interface member delegates to the public Reset, so both call paths behave
        /// the same.
        /// </summary>
        void IResettable.Reset()
        {
            Reset();
        }

        #endregion
    }
}
