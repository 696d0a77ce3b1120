/*
 * Left-anchored Panel that implements IResettable by resetting its direct children. Reset visits
 * only immediate child controls that implement IResettable. Deeper controls are reached only when
 * the child in between resets its own children, as a nested LYPanel does.
 */
namespace VELTALIX.Framework.Controls
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    [Description("用于对控件集合进行分组")]
    [ToolboxBitmap(typeof(Panel))]
    [Category("Eap布局控件")]
    public class LYPanel : System.Windows.Forms.Panel, IResettable
    {
        private System.ComponentModel.IContainer components = null;

        public LYPanel()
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
        #region IResettable 成员

        public void Reset()
        {
            foreach (Control control in this.Controls)
            {
                if (control is IResettable)
                {
                    (control as IResettable).Reset();
                }
            }
        }
        /// <summary>
        /// The explicit interface member forwards to the public Reset, so calls through the
        /// interface and through the class behave the same.
        /// </summary>
        void IResettable.Reset()
        {
            this.Reset();
        }
        #endregion
    }
}
