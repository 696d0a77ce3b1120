/*
 * LinkLabel for the shared control set that, like LYButton, stores a ConnectProperty and an
 * EapControlSet naming the database field it relates to. The designer shows that setting through
 * ExpandConverter as an expandable, comma-joined value.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
  [Description("可显示超链接的标签控件")]
  [Category("Eap公共控件")]
  [ToolboxBitmap(typeof (LinkLabel))]
  public class LYLinkLabel : LinkLabel, IControlDataBinding
  {
    private IContainer components = (IContainer) null;
    private ConnectPropertyType connectPropertyType = ConnectPropertyType.Text;
    private EapControlSetting eapControlSet = new EapControlSetting();

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the container Dispose releases and anchors the label to the left edge.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = (IContainer) new Container();
      this.Anchor = AnchorStyles.Left;
    }

    public LYLinkLabel()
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
    [Category("数据库关联信息")]
    [Description("数据字段关联控件属性")]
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
    [Category("数据库关联信息")]
    [TypeConverter(typeof (ExpandConverter))]
    [ReadOnly(false)]
    public EapControlSetting EapControlSet
    {
      get
      {
        return this.eapControlSet;
      }
      set
      {
        this.eapControlSet = value;
      }
    }
  }
}
