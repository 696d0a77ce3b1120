/*
 * Button for the shared control set that stamps each click with a new identifier and time. It also
 * carries a ConnectProperty and an EapControlSet that describe the database field it relates to,
 * edited in the designer through ExpandConverter. BeginInit and EndInit bracket designer
 * initialization by suspending and resuming layout.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
  [ToolboxBitmap(typeof (Button))]
  [Category("Eap公共控件")]
  [Description("按钮控件")]
  public class LYButton : Button, IControlDataBinding, ISupportInitialize
  {
    private IContainer components = (IContainer) null;
    private ConnectPropertyType connectPropertyType = ConnectPropertyType.Text;
    private EapControlSetting eapControlSet = new EapControlSetting();

    /// <summary>
    /// The container made in InitializeComponent is released only on an explicit dispose, not from
    /// the finalizer path.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the container Dispose releases and anchors the button to the top and right edges by
    /// default.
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

    /// <summary>
    /// 本次点击的操作标识，每次点击换新，查询日志以它关联
    /// </summary>
    public string Guid { get; set; }

    /// <summary>
    /// 本次点击的时间
    /// </summary>
    public System.DateTime Click_date { get; set; }

    public C1.Win.C1Input.VisualStyle VisualStyle { get; set; }

    public C1.Win.C1Input.VisualStyle VisualStyleBaseStyle { get; set; }

    /// <summary>
    /// 界面设计器初始化期间暂停布局
    /// </summary>
    public void BeginInit()
    {
      this.SuspendLayout();
    }

    /// <summary>
    /// Must follow BeginInit so the layout suspend and resume stay paired.
    /// </summary>
    public void EndInit()
    {
      this.ResumeLayout();
    }

    protected override void OnClick(System.EventArgs e)
    {
      // Both values are set before base.OnClick raises Click, so handlers already see this click's
      // identifier and time.
      this.Guid = System.Guid.NewGuid().ToString();
      this.Click_date = System.DateTime.Now;
      base.OnClick(e);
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
        this.eapControlSet = value;
      }
    }
  }
}
