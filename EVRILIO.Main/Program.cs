using System;
using System.Configuration;
using System.Windows.Forms;

namespace EVRILIO.Main
{
    /// <summary>
    /// The program's start: reads app.config and opens the main window.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(ConfigurationManager.AppSettings["UserCode"]));
        }
    }
}
