/*
 * Derives from the standard WinForms radio button rather than a C1 control and adds no binding
 * settings; its constructor only creates the component container and anchors the control to the
 * left, and painting stays with the base class.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 公共控件单选框
    /// </summary>
    [Description("单选控件")]
    [Category("Eap公共控件")]
    [ToolboxBitmap(typeof(System.Windows.Forms.RadioButton))]
    public class LYRadioButton : RadioButton
	{
		private System.ComponentModel.IContainer components=null;
        /// <summary>
        /// 公共控件单选框
        /// </summary>
        public LYRadioButton()
		{
		    InitializeComponent();
		}
        // 重绘
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region 组件设计器生成的代码
		private void InitializeComponent()
		{
			components=new System.ComponentModel.Container();
            this.Anchor = System.Windows.Forms.AnchorStyles.Left;
		}
		#endregion
	}
}
