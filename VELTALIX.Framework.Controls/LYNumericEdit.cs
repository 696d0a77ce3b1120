/*
 * Numeric input control derived from C1NumericEdit. The constructor's InitializeComponent creates
 * a component container and anchors the control to the left edge, and Dispose releases that
 * container before the base cleanup.
 */
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1Input;

namespace VELTALIX.Framework.Controls
{
    /// <summary> 
    /// 显示和编辑数字值。包括一个下拉计算器方便输入数值。
    /// </summary> 
    [ToolboxItem(true)] 
    [ToolboxBitmap(typeof(C1DbNavigator))]
    [Category("Eap编辑数字值控件")]
    [Description("显示和编辑数字值。包括一个下拉计算器方便输入数值。")] 
    public class LYNumericEdit : C1NumericEdit
    {
        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit Dispose; the finalizer path passes
            // false and skips it.
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        private System.ComponentModel.IContainer components = null;
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Anchor = System.Windows.Forms.AnchorStyles.Left;
        }
        #endregion

        public LYNumericEdit()
        {
            this.InitializeComponent();
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }
    }
}
