/*
 * A DataGridView text-box column that carries two extra designer-visible settings: a free-text
 * record of a source control type, and an EapControlSetting object that ExpandConverter shows as
 * an expandable group. Both constructors build a components container in InitializeComponent. The
 * container overload first adds the column to the given container so that the designer tracks it.
 * Dispose releases that container before the base column is disposed.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    [ToolboxBitmap(typeof(DataGridTextBoxColumn)), Description("数据列控件"), Category("Eap公共控件")]
    public class LYDataGridViewTextBoxColumn : DataGridViewTextBoxColumn,IControlDataBinding
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public LYDataGridViewTextBoxColumn()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 構造方法
        /// </summary>
        /// <param name="container"></param>
        public LYDataGridViewTextBoxColumn(System.ComponentModel.IContainer container)
        {
            ///
            /// 必须添加此行，以支持 Windows.Forms 类撰写设计器的支持
            ///
            container.Add(this);

            InitializeComponent();
        }

        #region 属性
        /// <summary>
        /// Stored exactly as given, with no checking of the value.
        /// </summary>
        private string sourceControlType;
        /// <summary>
        /// 原控件类型
        /// </summary>
        [Description("储存数据列的原控件类型"),
        Category("原控件类型")]
        public string SourceControlType
        {
            get
            {
                return sourceControlType;
            }
            set
            {
                sourceControlType = value;
            }
        }

        /// <summary>
        /// Each column starts with its own setting object, so EapControlSet is not null unless null
        /// is assigned to it.
        /// </summary>
        private EapControlSetting eapControlSet = new EapControlSetting();

        [Category("数据库关联信息")]
        [TypeConverter(typeof(ExpandConverter))]
        [ReadOnly(false)]
        public EapControlSetting EapControlSet
        {
            get { return eapControlSet; }
            set { eapControlSet = value; }
        }

        #endregion

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container exists only after InitializeComponent, which is why it is null-checked
            // here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
