/*
 * Overlay control that fills its client area with its BackColor at a chosen alpha. When enabled,
 * it also centres a 32 by 32 AutoCircle on itself, built lazily during the first paint and
 * re-centred on every paint. Setting TransparentBG or Alpha invalidates the control, so the next
 * paint uses the new value.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
  [ToolboxBitmap(typeof (OpaqueLayer))]
  public class OpaqueLayer : Control
  {
    public AutoCircle m_autoCircle;
    private bool _transparentBG = true;
    private int _alpha = 125;
    private bool _isShowLoadingImage = true;
    private Container components = new Container();

    /// <summary>
    /// The default layer uses alpha 125 and shows the circle.
    /// </summary>
    public OpaqueLayer()
      : this(125, true)
    {
    }

    public OpaqueLayer(int Alpha, bool IsShowLoadingImage)
    {
      this._alpha = Alpha;
      this._isShowLoadingImage = IsShowLoadingImage;
      // With the Opaque style the base does not paint a background, so the fill in OnPaint is the
      // only one drawn.
      this.SetStyle(ControlStyles.Opaque, true);
      this.CreateControl();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // Alpha must lie in 0 to 255 for Color.FromArgb, or it throws an ArgumentException.
      Color drawColor = this._transparentBG ? Color.FromArgb(this._alpha, this.BackColor) : this.BackColor;
      using (SolidBrush backBrush = new SolidBrush(drawColor))
        e.Graphics.FillRectangle(backBrush, this.ClientRectangle);
      base.OnPaint(e);
      if (this.m_autoCircle == null && this._isShowLoadingImage)
      {
        this.m_autoCircle = new AutoCircle();
        this.m_autoCircle.Size = new Size(32, 32);
        this.m_autoCircle.Interval = 100;
        this.m_autoCircle.TailNumber = 10;
        this.m_autoCircle.SectorNumber = 10;
        this.m_autoCircle.RingThickness = 12;
        this.m_autoCircle.Dock = DockStyle.None;
        this.m_autoCircle.RingColor = Color.BlueViolet;
        this.m_autoCircle.ForeColor = SystemColors.ControlText;
      }
      if (this.m_autoCircle != null)
      {
        // Example: a 200 by 100 layer puts the 32 by 32 circle at (84, 34).
        Point point = new Point((this.Width - this.m_autoCircle.Width) / 2, (this.Height - this.m_autoCircle.Height) / 2);
        this.m_autoCircle.Location = point;
        this.Controls.Add((Control) this.m_autoCircle);
      }
      this.MinimumSize = new Size(100, 30);
    }

    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams createParams = base.CreateParams;
        // ORing keeps every style bit the base class already set.
        createParams.ExStyle |= 32;
        return createParams;
      }
    }

    [Category("MyOpaqueLayer")]
    [Description("是否使用透明,默认为True")]
    public bool TransparentBG
    {
      get
      {
        return this._transparentBG;
      }
      set
      {
        this._transparentBG = value;
        this.Invalidate();
      }
    }

    [Description("设置透明度")]
    [Category("MyOpaqueLayer")]
    public int Alpha
    {
      get
      {
        return this._alpha;
      }
      set
      {
        // Nothing limits the value here; the 0 to 255 range is only enforced when painting.
        this._alpha = value;
        this.Invalidate();
      }
    }
  }
}
