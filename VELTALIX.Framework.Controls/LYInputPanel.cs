/*
 * A C1InputPanel whose constructor runs InitializeComponent, which creates the components
 * container and anchors the panel to its container's left edge only.
 */
using C1.Win.C1InputPanel;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 该控件功能如同是一个完整的数据输入表单一样，掌管多个输入控件的设计、布局、外观和行为。
    /// </summary>
    [Category("Eap布局控件")]
    [Description("该控件功能如同是一个完整的数据输入表单一样，掌管多个输入控件的设计、布局、外观和行为。")]
    [ToolboxBitmap(typeof(C1InputPanel))]
    public class LYInputPanel:C1InputPanel
    {
        #region 组件设计器生成的代码
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public LYInputPanel()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Calls only the base implementation, so painting is unchanged.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
             base.OnPaint(pe);
        }
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components is created in InitializeComponent, so it is disposed here together with
            // anything added to it, before the base dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left)));
        }
        #endregion
        #endregion

    }
}
