/*
 * C1OutBar subclass that anchors itself to the left edge when constructed and owns a component
 * container released in Dispose. Its paint override only calls the base.
 */
namespace VELTALIX.Framework.Controls
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Win.C1Command;

    [ToolboxBitmap(typeof(C1OutBar))]
    [Description("outlook-style容器/标签控件。")]
    [Category("Eap  outlook-style容器/标签控件")]
    public class LYOutBar : C1.Win.C1Command.C1OutBar
    {
        private System.ComponentModel.IContainer components = null;

        public LYOutBar()
        {
            InitializeComponent();
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Anchor = AnchorStyles.Left;

        }
    }
}
