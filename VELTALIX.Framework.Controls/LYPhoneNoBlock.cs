/*
 * A WinForms user control for entering a landline number as an area code box, a fixed dash label
 * and a main number box. Key presses are limited to digits and backspace. Every text change in
 * either box runs the same chain: CheckState classifies the pair into an EditState that the
 * ToolTipManager shows, Text is rebuilt as area-dash-body, Value is rebuilt from whichever parts
 * pass the regexes, and then the control's own TextChanged is raised. Incoming values take the
 * reverse path: Text is split at the dash, Value is split by length, and AreaNo and PhoneNo accept
 * only strings their regex matches. DataSource binds these four properties using member names that
 * must be set beforehand.
 */
using C1.Win.C1Input;
using EapTableDef = VELTALIX.Framework.Controls;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace VELTALIX.Framework.Controls
{
    [DefaultProperty("Text"), Description("固定电话输入控件"), ToolboxBitmap(typeof(TextBox)), DefaultBindingProperty("Value"), DefaultEvent("TextChanged")]
    public class LYPhoneNoBlock : UserControl, IResettable
    {

        /// <summary>
        /// Separator shown in lbTag. updateText writes it between the two parts, and setDesplay
        /// searches for it when splitting Text.
        /// </summary>
        private const string _defaultTag = "-";
        private const string _AreaErrorMsg = "区号格式错误！";
        private const string _BodyErrorMsg = "电话号码格式错误！";
        private const string _AreaEmptyMsg = "区号为空！";
        private const string _BodyEmptyMsg = "电话号码为空！";

        #region regex 
        /// <summary>
        /// 区号
        /// </summary>
        private const string _areaRegex = @"(^010$)|(^02[0-9]$)|(^0[1-9][1-9][0-9]$)";
        /// <summary>
        /// 电话主号
        /// </summary>
        private const string _bodyRegex = @"^[1-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9]?$";
        #endregion regex

        /// <summary>
        /// Fixed dash label docked between the two boxes; it takes no input.
        /// </summary>
        private LYLabel lbTag;

        #region 扩充属性


        /// <summary>
        /// Last classification made by CheckState, which UpdateState turns into the tooltip's state
        /// and message. It starts as None, which shows a warning with an empty message.
        /// </summary>
        private LYPhoneNoBlock.EditState _state;
        /// <summary>
        /// Built on first use by validateArea and validateBody, then reused on later calls.
        /// </summary>
        private Regex areaRegex;
        private Regex bodyRegex;

        /// <summary>
        /// 最小高度
        /// </summary>
        [Browsable(false)]
        public static readonly int MinHeight = 24;

        /// <summary>
        /// 最小宽度
        /// </summary>
        [Browsable(false)]
        public static readonly int MinWidth = 120;

        #endregion 扩充属性

        private LYTextBox txtBodyNo;
        private LYTextBox txtAreaNo;
        /// <summary>
        /// Created once by initTip. ImageVisible and Required use it without a null check, so it
        /// must exist before either is set; the constructor creates it.
        /// </summary>
        private ToolTipManager _tip;
        private VisualStyle _lYVisualStyle;


        [Description("Text属性值改变时发生")]
        [Browsable(true)]
        [Category("PropertyChanged")]
        public new event EventHandler TextChanged;
        /// <summary>
        /// These are plain public delegate fields, not events. The box key handlers invoke them
        /// with this control as the sender.
        /// </summary>
        public new KeyEventHandler KeyDown;
        public new KeyPressEventHandler KeyPress;
        public new KeyEventHandler KeyUp;



        /// <summary>
        /// Kept only so a repeated assignment of the same source can be detected; bindingData
        /// rebuilds the bindings from it.
        /// </summary>
        private object _dataSource;
        private AutoCompleteStringCollection _autoCompleteCustomSource;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            EapTableDef.EapControlSetting eapControlSetting1 = new EapTableDef.EapControlSetting();
            EapTableDef.EapControlSetting eapControlSetting2 = new EapTableDef.EapControlSetting();
            EapTableDef.EapControlSetting eapControlSetting3 = new EapTableDef.EapControlSetting();
            this.txtBodyNo = new VELTALIX.Framework.Controls.LYTextBox();
            this.lbTag = new VELTALIX.Framework.Controls.LYLabel();
            this.txtAreaNo = new VELTALIX.Framework.Controls.LYTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.txtBodyNo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAreaNo)).BeginInit();
            this.SuspendLayout();
            // 
            // txtBodyNo
            // 
            this.txtBodyNo.AutoSize = false;
            this.txtBodyNo.ConnectProperty = ConnectPropertyType.Text;
            this.txtBodyNo.Dock = System.Windows.Forms.DockStyle.Fill;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.txtBodyNo.EapControlSet = eapControlSetting1;
            this.txtBodyNo.IsFormat = false;
            this.txtBodyNo.IsShowThousandSymbol = false;
            this.txtBodyNo.Location = new System.Drawing.Point(40, 0);
            this.txtBodyNo.LYControlsStyle = ControlsComm.ControlsStyle.Custom;
            this.txtBodyNo.Margin = new System.Windows.Forms.Padding(0);
            this.txtBodyNo.MaxLength = 8;
            this.txtBodyNo.Name = "txtBodyNo";
            this.txtBodyNo.Required = true;
            this.txtBodyNo.Size = new System.Drawing.Size(200, 26);
            this.txtBodyNo.TabIndex = 1;
            this.txtBodyNo.Tag = null;
            this.txtBodyNo.Value = "88888888";
            this.txtBodyNo.TextChanged += new System.EventHandler(this.txtBodyNo_TextChanged);
            this.txtBodyNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_KeyPress);
            this.txtBodyNo.Leave += new System.EventHandler(this.txt_Leave);
            this.txtBodyNo.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.previewKeyDown);
            // 
            // lbTag
            // 
            this.lbTag.ConnectProperty = ConnectPropertyType.Text;
            this.lbTag.Dock = System.Windows.Forms.DockStyle.Left;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lbTag.EapControlSet = eapControlSetting2;
            this.lbTag.Location = new System.Drawing.Point(32, 0);
            this.lbTag.Margin = new System.Windows.Forms.Padding(0);
            this.lbTag.Name = "lbTag";
            this.lbTag.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lbTag.Size = new System.Drawing.Size(8, 26);
            this.lbTag.TabIndex = 2;
            this.lbTag.Text = "-";
            this.lbTag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbTag.Value = "-";
            // 
            // txtAreaNo
            // 
            this.txtAreaNo.AutoSize = false;
            this.txtAreaNo.ConnectProperty = ConnectPropertyType.Text;
            this.txtAreaNo.Dock = System.Windows.Forms.DockStyle.Left;
            eapControlSetting3.FieldLength = -1;
            eapControlSetting3.FieldName = "";
            eapControlSetting3.FieldType = "";
            eapControlSetting3.TableName = "";
            this.txtAreaNo.EapControlSet = eapControlSetting3;
            this.txtAreaNo.IsFormat = false;
            this.txtAreaNo.IsShowThousandSymbol = false;
            this.txtAreaNo.Location = new System.Drawing.Point(0, 0);
            this.txtAreaNo.LYControlsStyle = ControlsComm.ControlsStyle.Custom;
            this.txtAreaNo.Margin = new System.Windows.Forms.Padding(0);
            this.txtAreaNo.Name = "txtAreaNo";
            this.txtAreaNo.Required = false;
            this.txtAreaNo.Size = new System.Drawing.Size(32, 26);
            this.txtAreaNo.TabIndex = 0;
            this.txtAreaNo.Tag = null;
            this.txtAreaNo.Value = "020";
            this.txtAreaNo.TextChanged += new System.EventHandler(this.txtAreaNo_TextChanged);
            this.txtAreaNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_KeyPress);
            this.txtAreaNo.Leave += new System.EventHandler(this.txt_Leave);
            this.txtAreaNo.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.previewKeyDown);
            // 
            // LYPhoneNoBlock
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtBodyNo);
            this.Controls.Add(this.lbTag);
            this.Controls.Add(this.txtAreaNo);
            this.Name = "LYPhoneNoBlock";
            this.Size = new System.Drawing.Size(240, 26);
            ((System.ComponentModel.ISupportInitialize)(this.txtBodyNo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAreaNo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region  变量


        /// <summary>
        /// Captured by SetPlaceHolder and restored by ClearPlaceHolder when the gray placeholder is
        /// removed.
        /// </summary>
        private Color originalForeColor = Control.DefaultForeColor;
        private Color PlaceHolderColor = Color.Gray;
        private string _placeHolder = string.Empty;

        private string _areaNoMember = string.Empty;
        private string _phoneNoMember = string.Empty;
        /// <summary>
        /// Backing value for Text. updateText rebuilds it on every box change as area + "-" + body,
        /// so with both boxes empty it reads "-".
        /// </summary>
        private string _text = string.Empty;
        private string _textMember = string.Empty;
        /// <summary>
        /// 区号加主号组合
        /// </summary>
        private string _value = string.Empty;
        /// <summary>
        /// Backing value for ValueMember, read by bindingData.
        /// </summary>
        private string _valueMembere = string.Empty;

        /// <summary>
        /// 只读模式
        /// </summary>
        private bool _readOnly = false;

        private string _dispalyName = string.Empty;
        /// <summary>
        /// 显示提示图片类型
        /// </summary>
        private ImageVisibility _imageVisible = ImageVisibility.Hide;
        private bool _required = false;
        /// <summary>
        /// 重置格式
        /// </summary>
        private TextBoxResetFormat _resetFormat = TextBoxResetFormat.ResetEditable;
        /// <summary>
        /// Read by previewKeyDown to decide whether Return is turned into Tab.
        /// </summary>
        private bool _enterToTab = true;// 将回车转Tab标识

        /// <summary>
        /// 自动完成提示显示模式
        /// </summary>
        private AutoCompleteMode _autoCompleteMode = AutoCompleteMode.None;
        /// <summary>
        /// 自动完成显示的数据来源
        /// </summary>
        private AutoCompleteSource _autoCompleteSource = AutoCompleteSource.None;

        #endregion

        /// <summary>
        /// initTip runs before anything reads _tip. The forwarding key handlers are attached after
        /// InitializeComponent, so for KeyPress the digit filter txt_KeyPress runs first and
        /// forwarded subscribers see the Handled value it set.
        /// </summary>
        public LYPhoneNoBlock()
        {
            InitializeComponent();
            initTip();
            lbTag.Text = _defaultTag;
            txtAreaNo.LYControlsStyle = ControlsComm.ControlsStyle.Custom;
            txtAreaNo.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            txtBodyNo.LYControlsStyle = ControlsComm.ControlsStyle.Custom;
            txtBodyNo.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            ((System.Windows.Forms.TextBox)this.txtBodyNo).MaxLength = 8;
            ((System.Windows.Forms.TextBox)this.txtAreaNo).MaxLength = 4;
            // 多行模式失效
            ((System.Windows.Forms.TextBox)this.txtAreaNo).Multiline = false;
            // 多行模式失效
            ((System.Windows.Forms.TextBox)this.txtBodyNo).Multiline = false;

            this.txtAreaNo.KeyDown += new KeyEventHandler(this.txtAreaNo_KeyDown);
            this.txtAreaNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAreaNo_KeyPress);
            this.txtAreaNo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtAreaNo_KeyUp);

            this.txtBodyNo.KeyDown += new KeyEventHandler(this.txtAreaNo_KeyDown);
            this.txtBodyNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAreaNo_KeyPress);
            this.txtBodyNo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtAreaNo_KeyUp);
            // Only the main number box carries a placeholder, so only its Enter event clears it.
            this.txtBodyNo.Enter += (s, e) => ClearPlaceHolder();
            // Starting in None gives a warning state with no message until the first check runs.
            _state = LYPhoneNoBlock.EditState.None;
            UpdateState();
        }

        /// <summary>
        /// Creates the tooltip manager with the current image visibility and required flag; later
        /// calls do nothing. Changes to those settings afterward reach the manager only through
        /// ImageVisible and Required.
        /// </summary>
        private void initTip()
        {
            if (_tip == null)
            {
                _tip = new ToolTipManager(this, _imageVisible, _required);
            }
        }

        #region 输入区
        /// <summary>
        /// 控件的状态
        /// </summary>
        private enum EditState
        {
            /// <summary>
            /// 刚进入时
            /// </summary>
            None,
            /// <summary>
            /// 区号为空
            /// </summary>
            AreaEmpty,
            /// <summary>
            /// 区号格式错误
            /// </summary>
            AreaError,
            /// <summary>
            /// 电话主号
            /// </summary>
            BodyEmpty,
            /// <summary>
            /// 电话主号格式错误
            /// </summary>
            BodyError,
            /// <summary>
            /// 内容无误
            /// </summary>
            Fine
        }


        /// <summary>
        /// Empty parts map to Warning, regex failures map to Wrong, and Fine maps to Right with an
        /// empty message.
        /// </summary>
        private void UpdateState()
        {
            initTip();
            switch (_state)
            {
                case LYPhoneNoBlock.EditState.None:
                    _tip.State = ToolTipState.Warning;
                    _tip.Message = string.Empty;
                    break;
                case LYPhoneNoBlock.EditState.AreaEmpty:
                    _tip.State = ToolTipState.Warning;
                    _tip.Message = _AreaEmptyMsg;
                    break;
                case LYPhoneNoBlock.EditState.AreaError:
                    _tip.State = ToolTipState.Wrong;
                    _tip.Message = _AreaErrorMsg;
                    break;
                case LYPhoneNoBlock.EditState.BodyEmpty:
                    _tip.State = ToolTipState.Warning;
                    _tip.Message = _BodyEmptyMsg;
                    break;
                case LYPhoneNoBlock.EditState.BodyError:
                    _tip.State = ToolTipState.Wrong;
                    _tip.Message = _BodyErrorMsg;
                    break;
                case LYPhoneNoBlock.EditState.Fine:
                    _tip.State = ToolTipState.Right;
                    _tip.Message = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Shared by both boxes. It re-raises the key event with this control as sender, so
        /// subscribers cannot tell which box the key came from.
        /// </summary>
        private void txtAreaNo_KeyUp(object sender, KeyEventArgs e)
        {
            if (KeyUp != null) KeyUp(this, e);
        }

        private void txtAreaNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (KeyPress != null)
            {
                KeyPress(this, e);
            }
        }

        private void txtAreaNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (KeyDown != null)
            {
                KeyDown(this, e);
            }
        }
        /// <summary>
        /// Minimum size is enforced once here, not on later resizes. The placeholder is applied
        /// after the base load has run.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ResizeControlWidth();
            SetPlaceHolder();
        }


        private void ResizeControlWidth()
        {
            if (this.Height < MinHeight)
            {
                this.Height = MinHeight;
            }
            if (this.Width < MinWidth)
            {
                this.Width = MinWidth;
            }
        }

        private void SetPlaceHolder()
        {
            // Does nothing for a disabled or read-only control. Otherwise it writes the
            // placeholder in gray, but only into an empty main number box; originalForeColor takes
            // the control's ForeColor, not the box's.
            if (this.Enabled == false || ReadOnly == true)
            {
                return;
            }
            this.originalForeColor = this.ForeColor;
            if (!string.IsNullOrEmpty(PlaceHolder) && (this.txtBodyNo.Text == string.Empty))
            {
                this.txtBodyNo.Text = this._placeHolder;
                this.txtBodyNo.ForeColor = PlaceHolderColor;
            }
        }
        private void ClearPlaceHolder()
        {
            if (this.Enabled == false || ReadOnly == true)
            {
                return;
            }
            // Clears the box only while it has focus and its text equals the placeholder exactly,
            // so a typed number that differs is kept. An empty PlaceHolder never clears anything.
            if (this.txtBodyNo.Focused)
            {
                if (!(string.IsNullOrEmpty(PlaceHolder) || this.txtBodyNo.Text != PlaceHolder))
                {
                    this.txtBodyNo.Text = string.Empty;
                    this.txtBodyNo.ForeColor = originalForeColor;
                }
            }
        }
        #endregion 输入区

        #region 自定义属性

        [Description("设置控件的样式")]
        [Category("MDS扩展")]
        [DefaultValue(typeof(VisualStyle), "Office2010Blue")]
        [Browsable(false)]
        public VisualStyle LYVisualStyle
        {
            get
            {
                return _lYVisualStyle;
            }
            set
            {
                // Pushes the style to both boxes only when it actually changes.
                if (_lYVisualStyle != value)
                {
                    this._lYVisualStyle = value;
                    txtAreaNo.VisualStyle = this._lYVisualStyle;
                    txtBodyNo.VisualStyle = this._lYVisualStyle;
                }
            }
        }

        [Category("MDS扩展")]
        [DefaultValue("")]
        [Description("获取或者设置提供可描述输入字段预期值的提示信息，默认为空")]
        public string PlaceHolder
        {
            get
            {
                return this._placeHolder;
            }
            set
            {
                this._placeHolder = value;
                // In the designer the placeholder shows at once; at run time it waits for OnLoad.
                if (this.DesignMode == true)
                {
                    this.txtBodyNo.Text = value;
                    this.txtBodyNo.ForeColor = PlaceHolderColor;
                }
            }
        }
        #endregion 自定义属性

        #region 电话号码

        /// <summary>
        /// 区号
        /// </summary>
        [Browsable(true), DefaultValue("")]
        [Bindable(true), Category("Appearance"), Description("电话区号")]
        [Editor()]
        public string AreaNo
        {
            get
            {
                return this.txtAreaNo.Text;
            }
            set
            {
                // Values the area regex rejects are silently ignored. For example "021" is stored,
                // while "21" or "" is ignored, so AreaNo cannot clear the box; ResetText or Value
                // = "" can.
                if (validateArea(value))
                {
                    this.txtAreaNo.Text = value;
                }
            }
        }
        [Browsable(true)]
        [DefaultValue("")]
        [Category("Appearance"), Description("电话区号绑定字段名")]
        [Editor()]
        public string AreaNoMember
        {
            get
            {
                return _areaNoMember;
            }
            set
            {
                _areaNoMember = value;
            }
        }


        /// <summary>
        /// 不包括区号的固定电话
        /// </summary>
        [Browsable(true), DefaultValue("")]
        [Category("Appearance"), Description("电话主号")]
        [Bindable(true)]
        [Editor()]
        public string PhoneNo
        {
            get
            {
                return this.txtBodyNo.Text;
            }
            set
            {
                // Same rule for the main number: "1234567" is accepted, but "0123456" is ignored
                // because the first digit must be 1-9.
                if (validateBody(value))
                {
                    this.txtBodyNo.Text = value;
                }
            }
        }
        [Browsable(true), DefaultValue("")]
        [Category("Appearance"), Description("电话主号绑定字段名")]
        [Editor()]
        public string PhoneNoMember
        {
            get
            {
                return _phoneNoMember;
            }
            set
            {
                _phoneNoMember = value;
            }
        }

        /// <summary>
        /// 全部文本
        /// </summary>
        [Browsable(true), DefaultValue("")]
        [Bindable(true), Category("Appearance"), Description("电话号码全文")]
        [Editor()]
        public override string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Null or empty is ignored, so Text cannot clear the boxes. "021-12345678" fills
                // area "021" and body "12345678"; the stored string is then rebuilt by updateText
                // from the boxes.
                if (value != null && value.Length > 0)
                {
                    this._text = value;
                    setDesplay(this._text, true);
                }
            }
        }

        [Browsable(true)]
        [DefaultValue("")]
        [Category("Appearance"), Description("电话号码全文绑定字段名")]
        [Editor()]
        public string TextMember
        {
            get
            {
                return _textMember;
            }
            set
            {
                _textMember = value;
            }
        }

        /// <summary>
        /// 区号加主号的组合
        /// </summary>
        [Browsable(false)]
        [Bindable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Value
        {
            get
            {
                return this._value;
            }
            set
            {
                // An empty value is stored and clears both boxes.
                if (value != null)
                {
                    // The raw string is stored before splitting because setDesplayNoTag's
                    // length-10 branch reads _value. When the boxes raise TextChanged, updateValue
                    // recomputes _value from them.
                    this._value = value;
                    if (value.Length == 0)
                    {
                        this.txtAreaNo.Text = string.Empty;
                        this.txtBodyNo.Text = string.Empty;
                    }
                    else
                    {
                        setDesplay(this._value, false);
                    }
                }
            }
        }
        [Browsable(true)]
        [DefaultValue("")]
        [Category("Appearance"), Description("电话号码文本绑定字段名")]
        [Editor()]
        public string ValueMember
        {
            get
            {
                return _valueMembere;
            }
            set
            {
                _valueMembere = value;
            }
        }
        #endregion


        #region 私有方法
        /// <summary>
        /// 设置显示值，直接传文本值
        /// </summary>
        /// <param name="value">配置显示值的字符串</param>
        /// <param name="tag">true：区号中包含了“-”；false：区号中不包含“-”</param>
        private void setDesplay(string value, bool tag)
        {
            // true splits at the dash (Text), false splits by length (Value).
            if (tag)
            {
                setDesplay(value);
            }
            else
            {
                setDesplayNoTag(value);
            }
        }

        /// <summary>
        /// 以"-"分隔符配置显示值字符串
        /// </summary>
        /// <param name="value"></param>
        private void setDesplay(string value)
        {
            // Splits only when the first dash comes after the first character. For example
            // "0755-1234567" has the dash at index 4, giving area "0755" and body "1234567". With
            // no dash or a leading dash, the whole string goes into the area box and the body
            // keeps its text; "021-" sets only the area.
            int tag = value.IndexOf(_defaultTag);
            if (tag > 0)
            {
                this.txtAreaNo.Text = value.Substring(0, tag);
                if (value.Length > tag + 1)
                {
                    this.txtBodyNo.Text = value.Substring(tag + 1, value.Length - tag - 1);
                }

            }
            else
            {
                this.txtAreaNo.Text = value;
            }
        }
        /// <summary>
        /// 没有分隔符的情况下配置显示值字符串
        /// </summary>
        /// <param name="value"></param>
        private void setDesplayNoTag(string value)
        {
            // Cuts the string to 12 characters, then splits by length: 7 or 8 goes to the body
            // with the area cleared; 10 splits 3+7; 11 is decided below; 12 splits 4+8. Other
            // lengths leave both boxes unchanged, and the parts are shown without regex checks.
            if (value.Length > 12)
            {
                value = value.Substring(0, 12);
            }

            #region 只有主号的时候
            if (value.Length == 7 || value.Length == 8)
            {
                this.txtBodyNo.Text = value;
                this.txtAreaNo.Text = string.Empty;
            }
            #endregion region 主号

            #region 区号+7位主号的时候
            else if (_value.Length == 10)
            {
                this.txtAreaNo.Text = value.Substring(0, 3);
                this.txtBodyNo.Text = value.Substring(3, 7);
            }
            #endregion region 区号+7位主号的时候
            #region 区号+8位主号的时候
            else if (value.Length == 11)
            {
                // For example, "02012345678" starts with "020", which is valid, so it splits
                // 020/12345678. "07551234567" starts with "075", which fails, so it splits
                // 0755/1234567.
                string temp = value.Substring(0, 3);
                if (validateArea(temp))
                {
                    this.txtAreaNo.Text = value.Substring(0, 3);
                    this.txtBodyNo.Text = value.Substring(3, 8);

                }
                else
                {
                    this.txtAreaNo.Text = value.Substring(0, 4);
                    this.txtBodyNo.Text = value.Substring(4, 7);
                }

            }
            #endregion region 区号+8位主号的时候
            #region 固定值：区号+8位主号
            else if (value.Length == 12)
            {
                this.txtAreaNo.Text = value.Substring(0, 4);
                this.txtBodyNo.Text = value.Substring(4, 8);

            }
            #endregion region 固定值：区号+8位主号
        }

        /// <summary>
        /// 更新Value属性
        /// </summary>
        private void updateValue()
        {
            // Builds the result from the valid parts. Both valid gives the concatenation ("021" +
            // "12345678" = "02112345678"). A valid body alone gives just the body. An invalid body
            // gives empty, even when the area code is valid.
            bool tag1 = validateArea(this.txtAreaNo.Text);
            bool tag2 = validateBody(this.txtBodyNo.Text);
            if (tag1 && tag2)
            {
                this._value = this.txtAreaNo.Text + this.txtBodyNo.Text;
            }
            else if (tag2 && !tag1)
            {
                this._value = this.txtBodyNo.Text;
            }
            else
            {
                this._value = string.Empty;
            }
        }
        /// <summary>
        /// 更新Text
        /// </summary>
        private void updateText()
        {
            // The dash is always inserted, even when one or both parts are empty.
            this._text = this.txtAreaNo.Text + _defaultTag + this.txtBodyNo.Text;
        }
        #endregion 私有方法

        [Description("控制能否更改编辑控件中的文本")]
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                // Read-only state is pushed to both boxes only on change; SetPlaceHolder,
                // ClearPlaceHolder and Reset also read it.
                if (_readOnly != value)
                {
                    _readOnly = value;
                    txtAreaNo.ReadOnly = _readOnly;
                    txtBodyNo.ReadOnly = _readOnly;
                }
            }
        }

        [Category("MDS扩展")]
        [DefaultValue("")]
        [Description("设置或者获取控件的显示名")]
        public string DisplayName
        {
            get
            {
                return _dispalyName;
            }
            set
            {
                _dispalyName = value;
            }
        }

        public ImageVisibility ImageVisible
        {
            get
            {
                return _imageVisible;
            }
            set
            {
                if (_imageVisible != value)
                {
                    _imageVisible = value;
                    // Uses _tip directly; it exists from the constructor on.
                    _tip.ImageVisibility = value;
                }

            }
        }



        [Category("MDS扩展")]
        [Description("设置或者获取是否必须，默认为false")]
        [DefaultValue(false)]
        public bool Required
        {
            get
            {
                return _required;
            }

            set
            {
                // Compares with the tooltip's flag rather than _required, then sets all four
                // stores so they stay in step.
                if (_tip.Required != value)
                {
                    _required = value;
                    _tip.Required = value;
                    this.txtAreaNo.Required = value;
                    this.txtBodyNo.Required = value;
                }
            }
        }


        [Description("设置或者获取文本的重置格式，默认重置可编辑的")]
        [DefaultValue(typeof(TextBoxResetFormat), "ResetEditable")]
        [Category("MDS扩展")]
        public TextBoxResetFormat ResetFormat
        {
            get
            {
                return this._resetFormat;
            }

            set
            {
                // Read by Reset to choose between always clearing and clearing only when editable.
                this._resetFormat = value;
            }
        }

        [Description("设置是否将回车键转为Tab键, 默认为true。注意：多行模式时不转换")]
        [DefaultValue(true)]
        [Category("MDS扩展")]
        public bool EnterToTab
        {
            get
            {
                return this._enterToTab;
            }

            set
            {
                this._enterToTab = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        [Description("获取或者设置控件的绑定数据源")]
        [TypeConverterAttribute("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
        [DefaultValueAttribute("")]
        [Category("Data")]
        public Object DataSource
        {
            get
            {
                return this._dataSource;
            }
            set
            {
                // Null and the same instance are ignored. A new source rebuilds the bindings, so
                // member names must be set before DataSource; changing a member later has no
                // effect until a different source is assigned.
                if (value != null)
                    if (this._dataSource != value)
                    {
                        this._dataSource = value;
                        bindingData(this._dataSource);
                    }
            }
        }

        /// <summary>
        /// Clears every existing binding on this control, including ones added elsewhere. It then
        /// binds each of the four properties whose member name is non-empty.
        /// </summary>
        private void bindingData(Object source)
        {
            if (source == null) return;
            this.DataBindings.Clear();
            if (!string.IsNullOrEmpty(this.TextMember))
            {
                this.DataBindings.Add(new System.Windows.Forms.Binding("Text", source, this.TextMember));
            }
            if (!string.IsNullOrEmpty(this.ValueMember))
            {
                this.DataBindings.Add(new System.Windows.Forms.Binding("Value", source, this.ValueMember));
            }
            if (!string.IsNullOrEmpty(this.AreaNoMember))
            {
                this.DataBindings.Add(new System.Windows.Forms.Binding("AreaNo", source, this.AreaNoMember));
            }
            if (!string.IsNullOrEmpty(this.PhoneNoMember))
            {
                this.DataBindings.Add(new System.Windows.Forms.Binding("PhoneNo", source, this.PhoneNoMember));
            }
        }


        [Description("获取或者设置控件的自动完成属性，默认为None")]
        [DefaultValue(typeof(AutoCompleteMode), "None")]
        [Category("MDS扩展")]
        [Browsable(false)]
        public AutoCompleteMode AutoCompleteMode
        {
            get
            {
                return this._autoCompleteMode;
            }

            set
            {
                if (this._autoCompleteMode != value)
                {
                    this._autoCompleteMode = value;
                    // Pushed to both boxes, so both offer the same completion.
                    this.txtBodyNo.AutoCompleteMode = this._autoCompleteMode;
                    this.txtAreaNo.AutoCompleteMode = this._autoCompleteMode;

                }
            }
        }

        [Description("获取或者设置控件的自动完成数据源类型，默认为None")]
        [DefaultValue(typeof(AutoCompleteSource), "None")]
        [Category("MDS扩展")]
        [Browsable(false)]
        public AutoCompleteSource AutoCompleteSource
        {
            get
            {
                return this._autoCompleteSource;
            }

            set
            {
                if (this._autoCompleteSource != value)
                {
                    this._autoCompleteSource = value;
                    // Same as AutoCompleteMode: both boxes share one source type, set only on
                    // change.
                    this.txtAreaNo.AutoCompleteSource = this._autoCompleteSource;
                    this.txtBodyNo.AutoCompleteSource = this._autoCompleteSource;
                }
            }
        }

        [DefaultValue(typeof(AutoCompleteSource), "None")]
        [Category("MDS扩展")]
        [Browsable(false)]
        public AutoCompleteStringCollection AutoCompleteCustomSource
        {
            get
            {
                return this._autoCompleteCustomSource;
            }

            set
            {
                if (this._autoCompleteCustomSource != value)
                {
                    this._autoCompleteCustomSource = value;
                    // The same collection instance is handed to both boxes.
                    this.txtAreaNo.AutoCompleteCustomSource = this._autoCompleteCustomSource;
                    this.txtBodyNo.AutoCompleteCustomSource = this._autoCompleteCustomSource;
                }
            }
        }

        #region 事件绑定

        /// <summary>
        /// 做一个基本的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Rejects any key that is not a digit. It also rejects a character that takes two
            // bytes in the system default encoding, even if Char.IsDigit accepts it. Backspace
            // (code 8) is allowed again afterward, since it fails the digit test.
            byte[] byte1 = System.Text.Encoding.Default.GetBytes(e.KeyChar.ToString());
            if (!Char.IsDigit(e.KeyChar) || byte1.LongLength == 2)
                e.Handled = true;
            if ((int)e.KeyChar == 8)
                e.Handled = false;
        }

        private void txtAreaNo_TextChanged(object sender, EventArgs e)
        {
            lock (sender)
            {
                LYTextBox t = sender as LYTextBox;
                if (t == null) return;

                // A valid area code moves focus to the body box with a Tab keystroke, but only
                // while the area box has focus, so text set from code, such as AreaNo, Text,
                // Value or binding, does not move focus.
                if (validateArea(t.Text) && t.Focused)
                {
                    this.moveNext();
                }
                else
                {
                    // A four-character area code that fails the regex, such as "0012", is
                    // selected. The next digit then replaces it instead of being blocked by
                    // MaxLength 4.
                    if (this.txtAreaNo.Text.Length == 4)
                        this.txtAreaNo.SelectAll();
                }
                // State is updated first, then Text, then Value, and only then the public event,
                // so TextChanged subscribers read the updated Text and Value.
                CheckState();
                updateText();
                updateValue();
                raiseTextChange(e);
            }
        }

        /// <summary>
        /// Same chain as for the area box, but without auto-advancing focus.
        /// </summary>
        private void txtBodyNo_TextChanged(object sender, EventArgs e)
        {
            lock (sender)
            {

                LYTextBox t = sender as LYTextBox;
                if (t == null) return;
                CheckState();
                updateText();
                updateValue();
                raiseTextChange(e);
            }
        }

        private void raiseTextChange(EventArgs e)
        {
            if (TextChanged != null)
            {
                TextChanged(this, e);
            }
        }

        private void moveNext()
        {
            // Sends a Tab keystroke, so focus goes to the next tab stop; inside this control that
            // is the main number box (TabIndex 0 to 1).
            SendKeys.Send("{Tab}");
        }

        /// <summary>
        /// Accepts "010", "02" plus any digit, or 0 followed by 1-9, 1-9, 0-9. "010", "025" and
        /// "0755" pass; "0101" fails because its third digit is 0, and "075" fails.
        /// </summary>
        private bool validateArea(string txt)
        {
            if (areaRegex == null)
            {
                areaRegex = new Regex(_areaRegex, RegexOptions.IgnoreCase);
            }
            return areaRegex.IsMatch(txt);
        }

        /// <summary>
        /// Accepts 7 or 8 digits whose first digit is not zero: "1234567" and "87654321" pass,
        /// "0123456" fails.
        /// </summary>
        private bool validateBody(string txt)
        {
            if (bodyRegex == null)
            {
                bodyRegex = new Regex(_bodyRegex, RegexOptions.IgnoreCase);
            }
            return bodyRegex.IsMatch(txt);
        }

        #endregion 事件绑定


        #region IResettable 成员

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // ResetALL clears in every case. ResetEditable, and any other value, clears only when
            // the control is editable and enabled.
            switch (ResetFormat)
            {
                case TextBoxResetFormat.ResetALL:
                    {
                        this.ResetText();
                        break;
                    }
                case TextBoxResetFormat.ResetEditable:
                default:
                    {
                        if (!this.ReadOnly && this.Enabled)
                        {
                            this.ResetText();
                        }
                        break;
                    }
            }
        }



        public override void ResetText()
        {
            // base.ResetText writes an empty Text, which the Text setter ignores, so both boxes
            // are cleared here explicitly.
            base.ResetText();
            this.txtAreaNo.Text = string.Empty;
            this.txtBodyNo.Text = string.Empty;
        }

        /// <summary>
        /// The explicit interface member calls the public Reset, so both entry points share the
        /// same rules.
        /// </summary>
        void IResettable.Reset()
        {
            Reset();
        }

        #endregion

        #region 钩子事件

        private void previewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Return is turned into Tab with SendWait, which waits for the keystroke to be
            // processed; the Return itself is not suppressed here.
            if (this.EnterToTab && e.KeyCode == Keys.Return)
            {
                SendKeys.SendWait("{Tab}");
            }
        }
        #endregion 钩子事件


        private void txt_Leave(object sender, EventArgs e)
        {
            // Leaving either box re-checks the state, so the tooltip updates on focus loss even
            // without a text change.
            CheckState();
        }

        /// <summary>
        /// Checks the area code before the body and reports only the first problem. For example, an
        /// empty area with an invalid body gives AreaEmpty. Fine therefore needs a valid area code,
        /// even though updateValue accepts a body alone.
        /// </summary>
        private void CheckState()
        {
            if (string.IsNullOrEmpty(this.txtAreaNo.Text))
            {
                _state = LYPhoneNoBlock.EditState.AreaEmpty;

            }
            else if (!validateArea(this.txtAreaNo.Text))
            {
                _state = LYPhoneNoBlock.EditState.AreaError;
            }
            else if (string.IsNullOrEmpty(this.txtBodyNo.Text))
            {
                _state = LYPhoneNoBlock.EditState.BodyEmpty;
            }
            else if (!validateBody(this.txtBodyNo.Text))
            {
                _state = EditState.BodyError;
            }
            else
            {
                _state = EditState.Fine;
            }
            UpdateState();
        }


    }
}
