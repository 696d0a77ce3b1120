/*
 * A C1NavBar that InitializeComponent anchors to the left edge only and gives a components
 * container, which Dispose releases. The OnPaint override only calls the base painting.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.C1Command;

namespace VELTALIX.Framework.Controls
{
    [Category("Eap导航栏控件"), ToolboxBitmap(typeof(C1.Win.C1Command.C1NavBar)), Description("导航栏。")]
    public class LYNavBar : C1.Win.C1Command.C1NavBar
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public LYNavBar()
        {
            InitializeComponent();
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// Adds nothing to the base painting.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Anchor = System.Windows.Forms.AnchorStyles.Left;
        }
        #endregion
    }
}
