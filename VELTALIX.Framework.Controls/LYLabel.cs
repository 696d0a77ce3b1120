using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 标签：带数据库关联信息的 Label
    /// </summary>
    [ToolboxBitmap(typeof(Label)), Description("标签"), Category("Eap公共控件")]
    public class LYLabel : Label, IControlDataBinding
    {
        private ConnectPropertyType connectPropertyType = ConnectPropertyType.Text;
        private EapControlSetting eapControlSet = new EapControlSetting();

        [Description("数据字段关联控件属性"), Category("数据库关联信息")]
        public ConnectPropertyType ConnectProperty
        {
            get { return this.connectPropertyType; }
            set { this.connectPropertyType = value; }
        }

        [Category("数据库关联信息"), TypeConverter(typeof(ExpandConverter))]
        public EapControlSetting EapControlSet
        {
            get { return eapControlSet; }
            set { eapControlSet = value; }
        }

        /// <summary>
        /// 标签对应的值
        /// </summary>
        [Category("数据库关联信息")]
        public object Value { get; set; }
    }
}
