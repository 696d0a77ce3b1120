/*
 * A tab control built on C1DockingTab that adds no behaviour of its own. Its paint override only
 * passes through to the base class, and its setup gives it a component container and a left-only
 * anchor.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.C1Command;
using System.Resources;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// LYDockingTab - 基于C1DockingTab扩展的标签页控件
    /// </summary>
    [Description("这个类实现了熟悉的标签控制接口：几个覆盖页面（每个可包含任意控制）可以通过在标签方面的控制。")]
    [ToolboxBitmap(typeof(C1DockingTab))]
    [Category("Eap标签页控件")]
    public class LYDockingTab : C1DockingTab
    {
        private System.ComponentModel.IContainer components = null;

        public LYDockingTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗体绘制函数
        /// </summary>
        /// <param name="pe"></param>
        protected  override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint((PaintEventArgs)pe);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Anchor is set to Left alone, with no Top or Bottom. When the parent is resized, the tab
        /// keeps its left margin, while its vertical position shifts with the parent instead of
        /// staying pinned to the top edge.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.Anchor = System.Windows.Forms.AnchorStyles.Left;
        }


    }
}
