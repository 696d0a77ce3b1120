using System;
using System.Windows.Forms;

namespace EVRILIO.Main
{
    /// <summary>
    /// The main window: its menu opens each screen of EVRILIO.UI.Common.
    /// </summary>
    public class MainForm : Form
    {
        public MainForm(string userCode)
        {
            Text = "EVRILIO - " + userCode;
            Width = 1024;
            Height = 700;
            IsMdiContainer = true;
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem screens = new ToolStripMenuItem("Screens");
            ToolStripMenuItem exit = new ToolStripMenuItem("Exit", null, (s, e) => Close());
            menu.Items.Add(screens);
            menu.Items.Add(exit);
            MainMenuStrip = menu;
            Controls.Add(menu);
        }

        /// <summary>Adds a menu entry that opens the screen that <paramref name="create"/> makes.</summary>
        public void AddScreen(ToolStripMenuItem parent, string text, Func<Form> create)
        {
            parent.DropDownItems.Add(new ToolStripMenuItem(text, null, (s, e) =>
            {
                Form form = create();
                form.MdiParent = this;
                form.Show();
            }));
        }
    }
}
