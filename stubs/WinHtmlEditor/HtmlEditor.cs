// Stand-in for the third-party WinHtmlEditor control: a plain text box holding the HTML body.
using System.Windows.Forms;

namespace WinHtmlEditor
{
    public enum FontSize { One, Two, Three, Four, Five, Six, Seven }

    /// <summary>HTML editor: the body's HTML is edited as text; InnerText is the HTML without tags.</summary>
    public class HtmlEditor : UserControl
    {
        private readonly TextBox text = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both };

        public HtmlEditor()
        {
            Controls.Add(text);
        }

        public string BodyHtml
        {
            get { return text.Text; }
            set { text.Text = value ?? string.Empty; }
        }

        public string BodyInnerHTML
        {
            get { return BodyHtml; }
            set { BodyHtml = value; }
        }

        public string BodyInnerText
        {
            get { return System.Text.RegularExpressions.Regex.Replace(text.Text, "<[^>]*>", string.Empty); }
            set { text.Text = value ?? string.Empty; }
        }

        public bool ReadOnly
        {
            get { return text.ReadOnly; }
            set { text.ReadOnly = value; }
        }

        public bool EnterToBR { get; set; }
        public FontSize FontSize { get; set; }
        public bool ShowStatusBar { get; set; }
        public bool ShowToolBar { get; set; }
        public bool ShowWb { get; set; }
        public bool WebBrowserShortcutsEnabled { get; set; }
    }
}
