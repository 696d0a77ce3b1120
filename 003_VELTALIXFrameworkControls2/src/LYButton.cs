using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
  /// <summary>
  /// Button carrying the same binding data as LYLinkLabel. ConnectProperty defaults to Text.
  /// </summary>
  [ToolboxBitmap(typeof (Button))]
  [Category("Eap公共控件")]
  [Description("按钮控件")]
  public class LYButton : Button, IControlDataBinding
  {
    private IContainer components = (IContainer) null;
    private ConnectPropertyType connectPropertyType = ConnectPropertyType.Text;
    /// <summary>
    /// A fresh setting per instance, which the designer edits through ExpandConverter.
    /// </summary>
    private EapControlSetting eapControlSet = new EapControlSetting();

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Called first in the constructor, so a designer-set Anchor replaces Top | Right.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = (IContainer) new Container();
      this.Anchor = AnchorStyles.Top | AnchorStyles.Right;
    }

    public LYButton()
    {
      this.InitializeComponent();
    }

    protected override void OnPaint(PaintEventArgs pe)
    {
      base.OnPaint(pe);
    }

    /// <summary>
    /// 与数据库关联字段的属性常量
    /// </summary>
    [Description("数据字段关联控件属性")]
    [Category("数据库关联信息")]
    public ConnectPropertyType ConnectProperty
    {
      get
      {
        return this.connectPropertyType;
      }
      set
      {
        this.connectPropertyType = value;
      }
    }

    /// <summary>
    /// 控件数据库绑定数据
    /// </summary>
    [TypeConverter(typeof (ExpandConverter))]
    [Category("数据库关联信息")]
    [ReadOnly(false)]
    public EapControlSetting EapControlSet
    {
      get
      {
        return this.eapControlSet;
      }
      set
      {
        // Null is stored as given, with no check.
        this.eapControlSet = value;
      }
    }
  }
}
