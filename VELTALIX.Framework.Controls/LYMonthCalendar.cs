/*
 * A MonthCalendar with two designer properties for database binding: which calendar property a
 * data field connects to, defaulting to SetDate, and an expandable EapControlSetting.
 * InitializeComponent creates a components container and anchors the control to its left edge
 * only. The OnPaint override only calls the base painting.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;

namespace VELTALIX.Framework.Controls
{
    [ToolboxBitmap(typeof(MonthCalendar)), Description("日期控件"), Category("Eap公共控件")]
    public class LYMonthCalendar : MonthCalendar, IControlDataBinding
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region 属性

        /// <summary>
        /// New calendars connect through SetDate until another property type is chosen.
        /// </summary>
        private ConnectPropertyType connectPropertyType = ConnectPropertyType.SetDate;

        [Description("数据字段关联控件属性"),
        Category("数据库关联信息")]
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
        /// Each calendar starts with its own setting object.
        /// </summary>
        private EapControlSetting eapControlSet = new EapControlSetting();

        [ReadOnly(false),
        Category("数据库关联信息"),
        TypeConverter(typeof(ExpandConverter))]
        public EapControlSetting EapControlSet
        {
            get { return eapControlSet; }
            set { eapControlSet = value; }
        }

        #endregion

        public LYMonthCalendar()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Adds nothing to the base painting.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Anchor = System.Windows.Forms.AnchorStyles.Left;
        }
    }
}
