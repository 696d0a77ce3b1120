/*
 * C1ContextMenu subclass with a toolbox icon and description. Its only addition is a component
 * container that is created in InitializeComponent and disposed with the menu when disposing is
 * true.
 */
namespace VELTALIX.Framework.Controls
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Win.C1Command;

    [ToolboxBitmap(typeof(ContextMenuStrip))]
    [Description("C1上下文菜单")]
    public class LYContextMenu : C1.Win.C1Command.C1ContextMenu
    {
        private System.ComponentModel.IContainer components = null;

        public LYContextMenu()
        {
            InitializeComponent();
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
        }
    }
}
