/*
 * Composite text input that places an LYTextBox beside a small status-icon label and adds
 * required-field checking, a grey placeholder, Enter-as-Tab and reset rules. Most properties pass
 * straight through to the inner textbox, and its key, text-change and mouse-enter events are
 * re-raised with this control as sender. Edits, leaving focus and changes of Required feed
 * CheckState, which runs Verify and swaps the icon image; hovering the icon shows the last message
 * in a tooltip. Focus entry clears the placeholder, focus exit restores it, and ResizeControlWidth
 * lays out both children after size, Required, ImageVisibility or Multiline changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 允许用户输入文本，并提多行编辑和密码掩码功能；提供必填校验和回车转Tab及重置功能
    /// </summary>
    [ToolboxBitmap(typeof(TextBox))]
    [DefaultProperty("Text")]
    [DefaultEvent("TextChanged")]
    [DefaultBindingProperty("Text")]
    [Description("允许用户输入文本，并提多行编辑和密码掩码功能；提供必填校验和回车转Tab及重置功能")]
    public class LYTextBox2 : UserControl, IRequireValidation, IResettable, ISupportInitialize
    {
        /// <summary>
        /// 图片和文本框控件宽度之间是否分开，true表示分开
        /// </summary>
        private const bool _split = true;
        
        /// <summary>
        /// 最小高度
        /// </summary>
        [Browsable(false)]
        public static readonly int MinHeight = 20;

        /// <summary>
        /// 属性变化事件
        /// </summary>
        EventHandler br;

        /// <summary>
        /// 文本框按键按下
        /// </summary>
        public new KeyEventHandler KeyDown;
        /// <summary>
        /// 文本框按键
        /// </summary>
        public new KeyPressEventHandler KeyPress;
        /// <summary>
        /// 文本框按键弹起
        /// </summary>
        public new KeyEventHandler KeyUp;

        /// <summary>
        /// 文本框
        /// </summary>
        private LYTextBox textbox;
        /// <summary>
        /// 校验图片
        /// </summary>
        private LYLabel lb_img;

        /// <summary>
        /// 属性变化事件
        /// </summary>
        [Description("Text属性值改变时发生")]
        [Category("PropertyChanged")]
        [Browsable(true)]
        public new event EventHandler TextChanged
        {
            // Lock-free subscribe: reads the current delegate, builds the combined list and stores
            // it only if br still holds the value read; if another thread changed br meanwhile,
            // CompareExchange returns that newer value and the loop retries from it.
            add
            {
                EventHandler handler2;
                EventHandler handler = this.br;
                do
                {
                    handler2 = handler;
                    EventHandler handler3 = (EventHandler)Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.br, handler3, handler2);
                }
                while (handler != handler2);
            }
            // Same compare-and-swap retry as add, but removing the handler; removing one that was
            // never subscribed leaves the list as it was.
            remove
            {
                EventHandler handler2;
                EventHandler handler = this.br;
                do
                {
                    handler2 = handler;
                    EventHandler handler3 = (EventHandler)Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.br, handler3, handler2);
                }
                while (handler != handler2);
            }
        }

        /// <summary>
        /// tip
        /// </summary>
        private ToolTip tip = new ToolTip();
        /// <summary>
        /// 验证消息
        /// </summary>
        private String validateMessage = String.Empty;
        /// <summary>
        /// 文本显示类型，默认为字符型
        /// </summary>
        private TextDataType _datatype = TextDataType.String;
        /// <summary>
        /// 正则表达式
        /// </summary>
        private String regexText = String.Empty;//如果为自定义类型的话，则赋值这个正则表达式字符串
        /// <summary>
        /// 必填消息
        /// </summary>
        private String requiredMessage = String.Empty;
        /// <summary>
        /// 字段显示名
        /// </summary>
        private String dispalyName = String.Empty;
        /// <summary>
        /// 重置格式
        /// </summary>
        private TextBoxResetFormat resetFormat = TextBoxResetFormat.ResetEditable;//默认为重置可编辑的
        /// <summary>
        /// 默认return转Tab制
        /// </summary>
        private bool enterToTab = true;//默认return转Tab制
        /// <summary>
        /// 勾的图片
        /// </summary>
        private Image _checkOKImage = Properties.Resource.T_right;//勾的图片
        /// <summary>
        /// 感叹号图片
        /// </summary>
        private Image _checkNoPutImage = Properties.Resource.T_warning;//感叹号图片
        /// <summary>
        /// xcha图片
        /// </summary>
        private Image _checkWrongImage = Properties.Resource.T_wrong;//xcha图片
        /// <summary>
        /// 初始的ForeColor颜色
        /// </summary>
        private Color originalForeColor = Control.DefaultForeColor;
        /// <summary>
        /// 占位符
        /// </summary>
        private String placeHolder = String.Empty;
        /// <summary>
        /// 占位符颜色
        /// </summary>
        public Color PlaceHolderColor = Color.Gray;
        /// <summary>
        /// 校验图片的可见性
        /// </summary>
        private ImageVisibility imageVisibility = ImageVisibility.Hide;

        /// <summary>
        /// Gates the type-specific checks in Verify; while false, Verify only checks for empty
        /// input and single quotes.
        /// </summary>
        private bool _IsVerify = false;

        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public LYTextBox2()
        {
            // InitializeComponent must run first, since it creates textbox and lb_img that the
            // following lines use; the icon starts as the warning image.
            InitializeComponent();
            this.textbox.LYControlsStyle = ControlsComm.ControlsStyle.Custom;
            // Matches the DefaultValue on LYVisualStyle, so the designer only serialises a
            // different style.
            this.textbox.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lb_img.Image = _checkNoPutImage;
            // The key and mouse-enter handlers are wired here rather than in InitializeComponent;
            // each key handler forwards to the public delegate field of the same name.
            this.textbox.KeyDown += new KeyEventHandler(textbox_KeyDown);
            this.textbox.KeyPress += new KeyPressEventHandler(textbox_KeyPress);
            this.textbox.KeyUp += new KeyEventHandler(textbox_KeyUp);
            this.textbox.MouseEnter += new EventHandler(textbox_MouseEnter);

            _IsVerify = false;
        }

        /// <summary>
        /// 进入控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void textbox_MouseEnter(object sender, EventArgs e)
        {
            // Raises this control's MouseEnter when the pointer enters the inner textbox, so
            // subscribers also hear about the area the textbox covers.
            this.OnMouseEnter(e);
        }

        /// <summary>
        /// Adds nothing to the base behaviour; textbox_MouseEnter routes through it.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
        }

        void textbox_KeyUp(object sender, KeyEventArgs e)
        {
            KeyEventHandler handler = KeyUp;
            if (handler != null)
            {
                // Subscribers receive this control as sender, not the inner LYTextBox.
                handler(this, e);
            }
        }

        void textbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            KeyPressEventHandler handler = KeyPress;
            // A typed single quote is swallowed before subscribers run, so they receive e.Handled
            // already true for it; text that arrives by paste never passes through KeyPress and is
            // caught by Verify instead.
            if (e.KeyChar == '\'')
            {
                e.Handled = true;
            }
            if (handler != null)
            {
                handler(this, e);
            }

        }

        void textbox_KeyDown(object sender, KeyEventArgs e)
        {
            var handler = KeyDown;
            if (handler != null)
            {
                // Forwarded with this control as sender; Enter-to-Tab is handled separately in
                // textbox_PreviewKeyDown.
                handler(this, e);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // lb_img is forced to 16 by 16 before layout, so ResizeControlWidth subtracts and
            // centres using that size; the placeholder is applied last, once the box is sized.
            base.OnLoad(e);
            this.lb_img.Width = this.lb_img.Height = 16;
            ResizeControlWidth();
            SetPlaceHolder();
        }

        /// <summary>
        /// 控件外观
        /// </summary>
        [Category("MDS扩展")]
        [Browsable(true)]
        [Description("设置控件的样式")]
        [DefaultValue(typeof(C1.Win.C1Input.VisualStyle), "Office2010Blue")]
        public C1.Win.C1Input.VisualStyle LYVisualStyle
        {
            get
            {
                return this.textbox.VisualStyle;
            }
            set
            {
                this.textbox.VisualStyle = value;
            }
        }

        /// <summary>
        /// Used as the prefix of every validation message, e.g. DisplayName "Age" yields "Age不能为空"
        /// for empty required input.
        /// </summary>
        [Category("MDS扩展")]
        [DefaultValue("")]
        [Description("设置或者获取控件的显示名")]
        public String DisplayName
        {
            get
            {
                return this.dispalyName;
            }
            set
            {
                this.dispalyName = value;
            }
        }


        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue(typeof(string), "")]
        [Editor]
        [Browsable(true)]
        [Description("与控件关联的文本")]
        public override String Text
        {
            get
            {
                // While the placeholder is showing, callers read an empty string: with PlaceHolder
                // "Enter name" displayed, Text returns "". A user who types exactly the
                // placeholder text is likewise reported as empty.
                if (!String.IsNullOrEmpty(PlaceHolder) && textbox.Text == PlaceHolder)
                {
                    return String.Empty;
                }
                return textbox.Text;
            }
            set
            {
                // Writes through, restoring the normal colour if the placeholder is showing. The
                // placeholder is not reapplied here, only on Load or Leave.
                if (!String.IsNullOrEmpty(PlaceHolder) && textbox.Text == PlaceHolder)
                {
                    textbox.ForeColor = this.originalForeColor;
                }
                textbox.Text = value;
            }
        }

        /// <summary>
        /// 设置或者获取是否必须，默认为false
        /// </summary>
        [Description("设置或者获取是否必须，默认为false")]
        [Category("MDS扩展")]
        [DefaultValue(false)]
        public bool Required
        {
            get
            {
                return this.textbox.Required;
            }
            set
            {
                // Only a real change relayouts and re-checks: showing or hiding the icon alters
                // the textbox width, and CheckState picks the icon for the current text.
                if (value != this.textbox.Required)
                {
                    this.textbox.Required = value;
                    ResizeControlWidth();
                    CheckState();
                }
            }
        }

        /// <summary>
        /// 获取或者设置完整度图片的可见性，默认为不可见
        /// </summary>
        [Description("设置图片的可见性，当且仅当Required属性为true时生效")]
        [Category("MDS扩展")]
        [DefaultValue(typeof(ImageVisibility), "Hide")]
        public ImageVisibility ImageVisibility
        {
            get
            {
                return this.imageVisibility;
            }
            set
            {
                // Affects layout only: any value other than Hide narrows the textbox by the icon
                // width, while the icon itself is made visible only when Required is true.
                if (value != this.imageVisibility)
                {
                    this.imageVisibility = value;
                    ResizeControlWidth();
                }
            }
        }

        /// <summary>
        /// 获取或者设置文本类型，默认为字符型
        /// </summary>
        [Description("获取或者设置文本类型，默认为字符型")]
        [Category("MDS扩展")]
        [DefaultValue(typeof(TextDataType), "String")]
        public TextDataType DataType
        {
            get
            {
                return _datatype;
            }
            set
            {
                _datatype = value;
                // Numeric and date types cannot carry a placeholder, because the PlaceHolder
                // setter rejects non-empty values for them, so any existing one is cleared;
                // assigning an empty value never throws.
                if (value == TextDataType.Int || value == TextDataType.Double || value == TextDataType.Decimal || value == TextDataType.DateTime)
                {
                    PlaceHolder = String.Empty;
                }
                // Only Int, Double and Decimal give the inner box a numeric type; DateTime, String
                // and the pattern-based types all keep string.
                switch (value)
                {
                    case TextDataType.Int:
                        textbox.DataType = typeof(int);
                        break;
                    case TextDataType.Double:
                        textbox.DataType = typeof(double);
                        break;
                    case TextDataType.Decimal:
                        textbox.DataType = typeof(Decimal);
                        break;
                    default:
                        textbox.DataType = typeof(string);
                        break;
                }
            }
        }

        /// <summary>
        /// 获取或者设置提供可描述输入字段预期值的提示信息，默认为空
        /// </summary>
        [Description("获取或者设置提供可描述输入字段预期值的提示信息，默认为空")]
        [Category("MDS扩展")]
        [DefaultValue("")]
        public String PlaceHolder
        {
            get
            {
                return this.placeHolder;
            }
            set
            {
                // Throws NotSupportedException for a non-empty placeholder while DataType is Int,
                // Double, Decimal or DateTime; an empty value is always accepted.
                if (!String.IsNullOrEmpty(value) && (DataType == TextDataType.Int || DataType == TextDataType.Double || DataType == TextDataType.Decimal || DataType == TextDataType.DateTime))
                {
                    throw new NotSupportedException("文本类型为数字或者日期时，不能设置PlaceHolder");
                }
                this.placeHolder = value;
                // In the designer the placeholder is written straight into the box in
                // PlaceHolderColor so it can be previewed; at run time it appears only through
                // SetPlaceHolder on Load or Leave.
                if (this.DesignMode)
                {
                    textbox.Text = value;
                    textbox.ForeColor = this.PlaceHolderColor;
                }
            }
        }

        /// <summary>
        /// 文本颜色
        /// </summary>
        [Category("CatAppearance")]
        [System.Runtime.InteropServices.DispId(-513)]
        [Description("ControlForeColorDescr")]
        public Color ForeColor
        {
            get
            {
                // Reads and writes the inner textbox's colour; SetPlaceHolder records this colour
                // before switching to PlaceHolderColor.
                return this.textbox.ForeColor;
            }
            set
            {
                this.textbox.ForeColor = value;
            }
        }

        /// <summary>
        /// 滚动条
        /// </summary>
        public ScrollBars ScrollBars
        {
            get
            {
                return textbox.ScrollBars;
            }
            set
            {
                textbox.ScrollBars = value;
            }
        }

        /// <summary>
        /// 是否只读
        /// </summary>
        [DefaultValue(false)]
        [Description("控制能否更改编辑控件中的文本")]
        [Category("Behavior")]
        public bool ReadOnly
        {
            get
            {
                return this.textbox.ReadOnly;
            }
            set
            {
                // In design mode a read-only box is drawn in PlaceHolderColor; at run time only
                // the inner box's ReadOnly flag changes.
                if (value && this.DesignMode)
                {
                    this.textbox.ForeColor = this.PlaceHolderColor;//只读设计模式下显示placeHolder
                }
                textbox.ReadOnly = value;
            }
        }

        /// <summary>
        /// 文本对齐方式
        /// </summary>
        [Category("Appearance")]
        [Description("指示应该如何对齐控件中的文本")]
        [DefaultValue(HorizontalAlignment.Left)]
        public HorizontalAlignment TextAlign
        {
            get
            {
                return textbox.TextAlign;
            }
            set
            {
                textbox.TextAlign = value;
            }
        }

        /// <summary>
        /// 最大字符长度
        /// </summary>
        [DefaultValue(32767)]
        [Category("Behavior")]
        [Description("控制文本框控件中可输入的字符数")]
        public int MaxLength
        {
            get
            {
                return this.textbox.MaxLength;
            }
            set
            {
                this.textbox.MaxLength = value;
            }
        }

        /// <summary>
        /// 密码输入
        /// </summary>
        [Category("Behavior")]
        [DefaultValue((char)0)]
        [Description("指示控件密码输入显示的字符")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public char PasswordChar
        {
            get
            {
                return this.textbox.PasswordChar;
            }
            set
            {
                this.textbox.PasswordChar = value;
            }
        }

        /// <summary>
        /// 多行
        /// </summary>
        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("指示控件是否显示多行")]
        public bool Multiline
        {
            get
            {
                return textbox.Multiline;
            }
            set
            {
                // Relayout follows because ResizeControlWidth resets the textbox height to this
                // control's height.
                if (textbox.Multiline != value)
                {
                    textbox.Multiline = value;
                    ResizeControlWidth();
                }
            }
        }

        /// <summary>
        /// 正则表达式文本
        /// </summary>
        [Category("MDS扩展")]
        [DefaultValue("")]
        [Description("当DataType为Custom，请设置正则表达式文本")]
        public String RegexText
        {
            get
            {
                return this.regexText;
            }
            set
            {
                // The pattern is kept only while DataType is Custom, so DataType must already be
                // Custom when RegexText is assigned; under any other type an empty string is
                // stored instead.
                if (_datatype != TextDataType.Custom)
                {
                    this.regexText = String.Empty;
                }
                else
                {
                    this.regexText = value;
                }
            }
        }

        /// <summary>
        /// 验证消息
        /// </summary>
        [Browsable(false)]
        public String ValidateMessage
        {
            get
            {
                // Holds the message from the most recent Verify, or from hovering the icon over
                // empty input; Verify clears it on success.
                return this.validateMessage;
            }
        }

        /// <summary>
        /// 重置文本格式
        /// </summary>
        [Category("MDS扩展")]
        [DefaultValue(typeof(TextBoxResetFormat), "ResetEditable")]
        [Description("设置或者获取文本的重置格式，默认重置可编辑的")]
        public TextBoxResetFormat ResetFormat
        {
            get
            {
                return this.resetFormat;
            }
            set
            {
                this.resetFormat = value;
            }
        }

        /// <summary>
        /// Enter转Tab键
        /// </summary>
        [Category("MDS扩展")]
        [DefaultValue(true)]
        [Description("设置是否将回车键转为Tab键, 默认为true。注意：多行模式时不转换")]
        public bool EnterToTab
        {
            get
            {
                return this.enterToTab;
            }
            set
            {
                this.enterToTab = value;
            }
        }

        /// <summary>
        /// 文本框的数据绑定
        /// </summary>
        [Description("为该控件获取数据绑定")]
        [Category("Data")]
        [ParenthesizePropertyName(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ControlBindingsCollection DataBindings { get { return textbox.DataBindings; } }
        
        /// <summary>
        /// 数据绑定数据
        /// </summary>
        [Category("Data")]
        [Description("获取或者设置控件的绑定数据源")]
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
        public object DataSource
        {
            // Forwarded to the inner box, so binding sources attach to it rather than to this
            // UserControl.
            get { return textbox.DataSource; }
            set { textbox.DataSource = value; }
        }

        /// <summary>
        /// 获取或者设置控件的自动完成属性，默认为None
        /// </summary>
        [Description("获取或者设置控件的自动完成属性，默认为None")]
        [Category("MDS扩展")]
        [Browsable(false)]
        [DefaultValue(typeof(AutoCompleteMode), "None")]
        public AutoCompleteMode AutoCompleteMode
        {
            get
            {
                return textbox.AutoCompleteMode;
            }
            set
            {
                textbox.AutoCompleteMode = value;
            }
        }

        /// <summary>
        /// 获取或者设置控件的自动完成数据源类型，默认为None
        /// </summary>
        [Description("获取或者设置控件的自动完成数据源类型，默认为None")]
        [Category("MDS扩展")]
        [Browsable(false)]
        [DefaultValue(typeof(AutoCompleteSource), "None")]
        public AutoCompleteSource AutoCompleteSource
        {
            get
            {
                return textbox.AutoCompleteSource;
            }
            set
            {
                textbox.AutoCompleteSource = value;
            }
        }

        /// <summary>
        /// 获取或者设置控件自定义的自动完成数据源类型
        /// </summary>
        [DefaultValue(typeof(AutoCompleteSource), "None")]
        [Browsable(false)]
        [Category("MDS扩展")]
        public AutoCompleteStringCollection AutoCompleteCustomSource
        {
            get
            {
                return textbox.AutoCompleteCustomSource;
            }
            set
            {
                textbox.AutoCompleteCustomSource = value;
            }
        }

        /// <summary>
        /// 选择所有文本
        /// </summary>
        public void SelectAll()
        {
            // Selects the inner box's text, including the placeholder when it is showing.
            this.textbox.SelectAll();
        }

        /// <summary>
        /// SizeChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LYTextBox2_SizeChanged(object sender, EventArgs e)
        {
            // Wired to SizeChanged in InitializeComponent, so every resize relays both children
            // out.
            ResizeControlWidth();
        }

        /// <summary>
        /// 鼠标移动到lb_img
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lb_img_MouseEnter(object sender, EventArgs e)
        {
            // The tooltip appears only for a Required box whose icon is not the OK image.
            if (this.Required && this.lb_img.Image != this._checkOKImage)
            {
                tip.UseAnimation = true;
                tip.UseFading = true;
                // For empty input the message is rebuilt here, so the tooltip has text even before
                // Verify has run; otherwise it shows whatever Verify last stored.
                if (String.IsNullOrEmpty(Text))
                {
                    String _msg = DisplayName.Length > 0 ? DisplayName : String.Empty;
                    validateMessage = _msg + "不能为空";
                }
                tip.Show(ValidateMessage, this.lb_img);
            }
        }

        /// <summary>
        /// 鼠标移动走lb_img
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lb_img_MouseLeave(object sender, EventArgs e)
        {
            // Hides the shared tooltip as soon as the pointer leaves the icon.
            tip.Hide(this.lb_img);
        }

        /// <summary>
        /// 文本值改变时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textbox_TextChanged(object sender, EventArgs e)
        {
            // Re-raises the change to subscribers of this control's TextChanged before refreshing
            // the icon, so they also run when the text is swapped for or from the placeholder.
            EventHandler handler = br;
            if (handler != null)
            {
                handler(this, e);
            }
            CheckState();
        }

        /// <summary>
        /// 文本框离开焦点要设定占位符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textbox_Leave(object sender, EventArgs e)
        {
            // The placeholder is restored before checking; Verify reads Text through the
            // overridden getter, which reports a showing placeholder as empty, so an unfilled
            // Required box ends with the warning icon.
            SetPlaceHolder();
            CheckState();
        }

        /// <summary>
        /// 检查状态，确定图标类型
        /// </summary>
        private void CheckState()
        {
            // Without Required the icon image is left untouched, since ResizeControlWidth keeps
            // the icon hidden in that case.
            if (this.Required)
            {
                ValidationResult v = Verify();
                if (v.Valid == ValidType.Error)
                {
                    this.lb_img.Image = this._checkWrongImage;
                }
                else if (v.Valid == ValidType.Empty)
                {
                    this.lb_img.Image = this._checkNoPutImage;
                }
                else
                {
                    this.lb_img.Image = this._checkOKImage;
                }
            }
        }

        /// <summary>
        /// 文本框得到焦点要清除占位符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textbox_Enter(object sender, EventArgs e)
        {
            // Focus entry removes the placeholder so the user types into an empty box.
            ClearPlaceHolder();
        }

        /// <summary>
        /// 预览键处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textbox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter in a single-line box is turned into a Tab keystroke through SendKeys, which
            // moves focus to the next control in tab order.
            if (!this.Multiline && this.EnterToTab && e.KeyCode == Keys.Return)
            {
                SendKeys.Send("{Tab}");
            }
        }

        /// <summary>
        /// 显式实现 IRequireValidation.Required
        /// </summary>
        bool IRequireValidation.Required
        {
            // Goes through the public property, so interface callers also trigger the relayout and
            // icon refresh.
            get { return this.Required; }
            set { this.Required = value; }
        }

        [DefaultValue(false)]
        public bool IsVerify
        {
            get { return _IsVerify; }
            set { _IsVerify = value; }
        }

        /// <summary>
        /// 校验
        /// </summary>
        /// <returns></returns>
        public ValidationResult Verify()
        {
            // A non-required box always passes with the message cleared; for a required one the
            // checks run in order (empty, single quote, then type-specific), and the first failure
            // returns.
            if (this.Required)
            {
                String _msg = DisplayName.Length > 0 ? DisplayName : String.Empty;

                // A showing placeholder already reads as empty through the Text getter, so it
                // lands in this branch as missing input.
                if (String.IsNullOrEmpty(this.Text) || this.Text == this.PlaceHolder)
                {
                    validateMessage = _msg + "不能为空";
                    return ValidationResult.Empty(validateMessage);
                }

                // Rejects a single quote anywhere in the text, including quotes that arrived by
                // paste or by setting Text, which the KeyPress filter never sees.
                if (this.Text.Contains("'"))
                {
                    validateMessage = _msg + "不允许输入单引号";
                    return ValidationResult.Fail(validateMessage);   
                }

                if (_IsVerify)
                {
                    // DateTime has no case here, so any non-empty DateTime text passes.
                    switch (DataType)
                    {
                        case TextDataType.String:
                            if (!ValidationHelper.IsValidChar(Text))
                            {
                                validateMessage = _msg + "包含特殊字符";
                                return ValidationResult.Fail(validateMessage);
                            }
                            break;
                        case TextDataType.Int:
                            if (!ValidationHelper.IsInt(Text))
                            {
                                validateMessage = _msg + "不是整数";
                                return ValidationResult.Fail(validateMessage);
                            }
                            break;
                        case TextDataType.Double:
                            if (!ValidationHelper.IsDouble(Text))
                            {
                                validateMessage = _msg + "不是有效的小数";
                                return ValidationResult.Fail(validateMessage);
                            }
                            break;
                        case TextDataType.Decimal:
                            if (!ValidationHelper.IsDecimal(Text))
                            {
                                validateMessage = _msg + "不是有效的小数";
                                return ValidationResult.Fail(validateMessage);
                            }
                            break;
                        case TextDataType.Email:
                            if (!ValidationHelper.IsEmail(Text))
                            {
                                validateMessage = _msg + "不是有效的Email";
                                return ValidationResult.Fail(validateMessage);
                            }
                            break;
                        case TextDataType.Mobile:
                            if (!ValidationHelper.IsMobile(Text))
                            {
                                validateMessage = _msg + "不是有效的手机号码";
                                return ValidationResult.Fail(validateMessage);
                            }
                            break;
                        case TextDataType.CertNo:
                            if (!ValidationHelper.IsIDCardNo(Text))
                            {
                                validateMessage = _msg + "不是有效的身份证号，必须是15或者18位";
                                return ValidationResult.Fail(validateMessage);
                            }
                            break;
                        case TextDataType.Custom:
                            if (this.RegexText.Length > 0)
                            {
                                // The pattern is compiled on each call, and IsMatch succeeds on a
                                // match anywhere in the text unless the pattern is anchored: "\d+"
                                // accepts "a1b", while "^\d+$" does not. An empty RegexText skips
                                // the check.
                                Regex regExp = new Regex(this.RegexText, RegexOptions.IgnoreCase);
                                if (!regExp.IsMatch(this.Text))
                                {
                                    validateMessage = _msg + "不是有效的字符";
                                    return ValidationResult.Fail(validateMessage);
                                }
                            }
                            break;
                    }
                }
                // Reached when every enabled check passes; clearing the message stops the tooltip
                // and ValidateMessage from showing an old error.
                validateMessage = string.Empty;
                return ValidationResult.Success;
            }
            validateMessage = string.Empty;
            return ValidationResult.Success;
        }

        /// <summary>
        /// 显式实现 IRequireValidation.Verify
        /// </summary>
        /// <returns></returns>
        ValidationResult IRequireValidation.Verify()
        {
            // Forwards to the public method, so interface callers get the same checks and message
            // updates.
            return this.Verify();
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // ResetALL clears regardless of state; ResetEditable and any other value clear only an
            // enabled, non-read-only box.
            switch (this.ResetFormat)
            {
                case TextBoxResetFormat.ResetALL:
                    // ResetText assigns an empty Text through the overridden setter, which
                    // restores the normal colour if the placeholder was showing.
                    this.ResetText();
                    break;
                case TextBoxResetFormat.ResetEditable:
                    if (!this.ReadOnly && this.Enabled)
                    {
                        this.ResetText();
                    }
                    break;
                default:
                    if (!this.ReadOnly && this.Enabled)
                    {
                        this.ResetText();
                    }
                    break;
            }
        }

        /// <summary>
        /// 显式实现 IResettable.Reset()
        /// </summary>
        void IResettable.Reset()
        {
            // Forwards so interface callers get the same ResetFormat rules.
            this.Reset();
        }

        /// <summary>
        /// 重新整理控件宽度
        /// </summary>
        private void ResizeControlWidth()
        {
            // Raising Height here raises SizeChanged, which calls back into this method; that
            // inner pass finds Height at least MinHeight and lays out normally.
            if (this.Height < MinHeight)
            {
                this.Height = MinHeight;
            }
            textbox.Height = this.Height;
            // With Required, a missing image is replaced by the warning image and the icon is made
            // visible; otherwise the icon is hidden.
            if (this.Required)
            {
                if (this.lb_img.Image == null)
                {
                    this.lb_img.Image = this._checkNoPutImage;
                }
                // A hidden control still does not show its icon, since a child is only shown
                // together with its parent.
                this.lb_img.Visible = true;
            }
            else
            {
                this.lb_img.Visible = false;
            }
            int _width, _y;
            // Example: Width 157 with a 16-wide icon gives a 141-wide textbox and places the icon
            // at x 141; with neither Required nor a non-Hide ImageVisibility, the textbox takes
            // all 157.
            if (!this.Required && this.ImageVisibility == ImageVisibility.Hide)
            {
                textbox.Width = this.Width;
            }
            else
            {
                textbox.Width = (this.Width - this.lb_img.Width);
            }
            _width = this.textbox.Width;
            // Centres the icon vertically by integer division: Height 20 gives (20 - 16) / 2 = 2,
            // and Height 25 gives 4.
            _y = (this.Height - this.lb_img.Height) / 2;
            this.lb_img.Location = new Point(_width, _y);
        }

        /// <summary>
        /// 设置占位符
        /// </summary>
        private void SetPlaceHolder()
        {
            // Records the current colour before greying, so ClearPlaceHolder and the Text setter
            // can restore it; the placeholder is inserted only into an empty box.
            originalForeColor = this.textbox.ForeColor;
            if (!String.IsNullOrEmpty(PlaceHolder) && textbox.Text == String.Empty)
            {
                this.textbox.Text = this.placeHolder;
                this.textbox.ForeColor = this.PlaceHolderColor;
            }
        }

        /// <summary>
        /// 清除占位符
        /// </summary>
        private void ClearPlaceHolder()
        {
            // A disabled or read-only box keeps its placeholder when focused.
            if (!this.Enabled || this.ReadOnly)
            { return; }
            // Acts only while the inner box holds focus, and only when the displayed text is the
            // placeholder.
            if (this.textbox.Focused)
            {
                if (!String.IsNullOrEmpty(PlaceHolder) && textbox.Text == PlaceHolder)
                {
                    textbox.Text = String.Empty;
                    textbox.ForeColor = this.originalForeColor;
                }
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the component container only on an explicit Dispose, then lets UserControl
            // dispose the child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            EapControlSetting eapControlSetting1 = new EapControlSetting();
            EapControlSetting eapControlSetting2 = new EapControlSetting();
            this.lb_img = new LYLabel();
            this.textbox = new LYTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.textbox)).BeginInit();
            this.SuspendLayout();
            // 
            // lb_img
            // 
            this.lb_img.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lb_img.ConnectProperty = ConnectPropertyType.Text;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lb_img.EapControlSet = eapControlSetting1;
            this.lb_img.Location = new System.Drawing.Point(137, 0);
            this.lb_img.Margin = new System.Windows.Forms.Padding(0);
            this.lb_img.Name = "lb_img";
            this.lb_img.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lb_img.Size = new System.Drawing.Size(16, 16);
            this.lb_img.TabIndex = 1;
            this.lb_img.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lb_img.Value = "";
            this.lb_img.MouseEnter += new System.EventHandler(this.lb_img_MouseEnter);
            this.lb_img.MouseLeave += new System.EventHandler(this.lb_img_MouseLeave);
            // 
            // textbox
            // 
            this.textbox.AutoSize = false;
            this.textbox.ConnectProperty = ConnectPropertyType.Text;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.textbox.EapControlSet = eapControlSetting2;
            this.textbox.IsFormat = false;
            this.textbox.IsShowThousandSymbol = false;
            this.textbox.Location = new System.Drawing.Point(0, 0);
            this.textbox.LYControlsStyle = ControlsComm.ControlsStyle.Custom;
            this.textbox.Margin = new System.Windows.Forms.Padding(0);
            this.textbox.Name = "textbox";
            this.textbox.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.textbox.Required = false;
            this.textbox.Size = new System.Drawing.Size(136, 20);
            this.textbox.TabIndex = 0;
            this.textbox.Tag = null;
            this.textbox.Value = "";
            this.textbox.TextChanged += new System.EventHandler(this.textbox_TextChanged);
            this.textbox.Enter += new System.EventHandler(this.textbox_Enter);
            this.textbox.Leave += new System.EventHandler(this.textbox_Leave);
            this.textbox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.textbox_PreviewKeyDown);
            // 
            // LYTextBox2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lb_img);
            this.Controls.Add(this.textbox);
            this.Name = "LYTextBox2";
            this.Size = new System.Drawing.Size(157, 20);
            this.SizeChanged += new System.EventHandler(this.LYTextBox2_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.textbox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// 界面设计器初始化期间暂停布局
        /// </summary>
        public void BeginInit()
        {
            // Meant to be called as a pair with EndInit around designer property setting; layout
            // stays suspended between the two calls.
            this.SuspendLayout();
        }

        public void EndInit()
        {
            // Resumes layout and applies any layout held back since BeginInit.
            this.ResumeLayout();
        }
    }
}
