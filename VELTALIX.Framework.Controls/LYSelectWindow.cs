using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 选择窗口：只读文本框显示选中项（Text），按钮触发 Click 由界面弹出选择窗口后回填 Value 与 Text
    /// </summary>
    [Description("选择窗口"), Category("Eap公共控件"), DefaultEvent("Click")]
    public class LYSelectWindow : UserControl, IRequireValidation, IResettable
    {
        private readonly TextBox textBox = new TextBox();
        private readonly Button button = new Button();
        private readonly LYLabel lb_img = new LYLabel();
        private object value;
        private bool required;
        private ImageVisibility imageVisibility = ImageVisibility.Hide;

        public LYSelectWindow()
        {
            textBox.ReadOnly = true;
            textBox.BackColor = Color.White;
            button.Text = "...";
            button.Width = 24;
            button.Dock = DockStyle.Right;
            button.Click += (s, e) => { if (!ReadOnly) this.OnClick(e); };
            lb_img.AutoSize = false;
            lb_img.Size = new Size(16, 16);
            lb_img.Dock = DockStyle.Right;
            lb_img.Visible = false;
            this.Controls.Add(textBox);
            this.Controls.Add(button);
            this.Controls.Add(lb_img);
            this.Size = new Size(150, 21);
        }

        public LYSelectWindow(IContainer container) : this()
        {
            container.Add(this);
        }

        /// <summary>
        /// 选中项的值
        /// </summary>
        [Bindable(true), Browsable(false)]
        public object Value
        {
            get { return value; }
            set { this.value = value; ShowImage(); }
        }

        /// <summary>
        /// 选中项的显示文本
        /// </summary>
        [Bindable(true), Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        [DefaultValue(false)]
        public bool ReadOnly { get; set; }

        [DefaultValue(false)]
        public bool Required
        {
            get { return required; }
            set { required = value; ShowImage(); }
        }

        public string DisplayName { get; set; }

        public ControlsComm.ControlsStyle LYControlsStyle { get; set; }

        /// <summary>
        /// 窗体风格（C1 的 VisualStyle 或界面自己的风格枚举）
        /// </summary>
        public Enum LYVisualStyle { get; set; }

        [DefaultValue(ImageVisibility.Hide)]
        public ImageVisibility ImageVisibility
        {
            get { return imageVisibility; }
            set { imageVisibility = value; ShowImage(); }
        }

        /// <summary>
        /// 文本框部分的宽度
        /// </summary>
        [Browsable(false)]
        public int TextBoxWidth
        {
            get { return textBox.Width; }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int right = button.Width + (lb_img.Visible ? lb_img.Width : 0);
            textBox.SetBounds(0, 0, Math.Max(this.Width - right, 0), this.Height);
        }

        private void ShowImage()
        {
            lb_img.Visible = required || imageVisibility == ImageVisibility.Show;
            lb_img.Image = required && IsEmpty() ? Properties.Resource.T_warning : Properties.Resource.T_right;
            this.PerformLayout();
        }

        private bool IsEmpty()
        {
            return value == null || value == DBNull.Value || value.ToString().Length == 0;
        }

        public ValidationResult Verify()
        {
            if (Required && IsEmpty())
            {
                return ValidationResult.Empty(string.Format("{0}不能为空", DisplayName));
            }
            return ValidationResult.Success;
        }

        public void Reset()
        {
            this.Value = null;
            this.Text = string.Empty;
        }
    }
}
