/*
 * Wraps the C1 picture box to carry the same data-binding settings as the other controls here,
 * with ConnectProperty defaulting to ImageLocation instead of Text. The constructor runs
 * InitializeComponent, which creates the component container that Dispose later releases and
 * anchors the control to the left. Painting is left entirely to the base class.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;


namespace VELTALIX.Framework.Controls
{
    [ToolboxBitmap(typeof(System.Windows.Forms.PictureBox))]
    [Category("Eap公共控件")]
    [Description("图片控件")]
    public class LYPictureBox : C1.Win.C1Input.C1PictureBox ,IControlDataBinding
	{
		private System.ComponentModel.IContainer components=null;
        private ConnectPropertyType connectPropertyType = ConnectPropertyType.ImageLocation;

         //子类化系统支持
        private EapControlSetting eapControlSet = new EapControlSetting();
        /// <summary>
        /// 公共控件图片框
        /// </summary>
        public LYPictureBox()
        {
           
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.Anchor = System.Windows.Forms.AnchorStyles.Left;
        }

        // 重绘
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            // Only forwards to the base paint, so the image is drawn just as the C1 control draws
            // it.
            base.OnPaint(pe);
        }

        /// <summary>
        /// 数据关联属性[绑定属性,默认是ImageLocation]
        /// </summary>
        [Category("数据库关联信息")]
        [Description("数据字段关联控件属性")]
        public ConnectPropertyType ConnectProperty
        {
            set
            {
                this.connectPropertyType = value;
            }
            get
            {
                return this.connectPropertyType;
            }
        }

        [TypeConverter(typeof(ExpandConverter))]
        [Category("数据库关联信息"), ReadOnly(false)]
        public EapControlSetting EapControlSet
        {
             // Returns the instance created with the field unless a caller has assigned another
             // one.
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
