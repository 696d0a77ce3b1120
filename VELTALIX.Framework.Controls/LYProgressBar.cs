/*
 * ProgressBar for the shared control set that adds no drawing of its own and only owns a component
 * container.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
  [ToolboxBitmap(typeof (ProgressBar))]
  [Category("Eap公共控件")]
  [Description("进度添充条控件")]
  public class LYProgressBar : ProgressBar
  {
    private IContainer components = (IContainer) null;

    /// <summary>
    /// The container is disposed only when disposing is true.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = (IContainer) new Container();
    }

    public LYProgressBar()
    {
      this.InitializeComponent();
    }

    protected override void OnPaint(PaintEventArgs pe)
    {
      base.OnPaint(pe);
    }
  }
}
