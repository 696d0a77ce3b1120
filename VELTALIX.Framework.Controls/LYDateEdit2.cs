/*
 * Wraps a date editor and a small status label in one user control, adding a required-field check,
 * a status image and a configurable reset. Most public properties forward straight to the inner
 * editor, so value, text, format and data bindings all live there. Text changes in the editor are
 * re-raised as this control's TextChanged and then drive CheckState, which picks the label image
 * from the Verify result. ResizeControlWidth places the editor and the label side by side. It runs
 * on load, on every size change and whenever Required or ImageVisibility changes.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1Input;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 日期控件ly版
    /// </summary>
    [Description("显示和编辑的日期和/或时间值。包括一个下拉式日历，方便输入日期时间值。支持必填校验和个性化重置功能")]
    [DefaultEvent("TextChanged")]
    [ToolboxBitmap(typeof(DateTimePicker))]
    public class LYDateEdit2 : UserControl, IRequireValidation, IResettable
    {
        /// <summary>
        /// Holds the value and the text; the wrapper stores no date of its own.
        /// </summary>
        private LYDateEdit lyDateEditInternal1;
        /// <summary>
        /// Shows the status image at the editor's right edge; it is visible only while Required is
        /// true.
        /// </summary>
        private LYLabel lb_img;
        [Browsable(false)]
        public static readonly int MinHeight = 20;
        private System.ComponentModel.IContainer components = null;
        private string mValue = string.Empty;
        private bool enterToTab = true;
        /// <summary>
        /// Images for the valid, empty and wrong states, chosen in CheckState.
        /// </summary>
        Image _checkOKImage = Properties.Resource.T_right;
        Image _checkNoPutImage = Properties.Resource.T_warning;
        Image _checkWrongImage = Properties.Resource.T_wrong;
        /// <summary>
        /// The default reset clears the value, but only while the control is editable.
        /// </summary>
        DateTimeResetFormat resetFormat = DateTimeResetFormat.ResetToNullEditable;
        string dispalyName = string.Empty;
        private ToolTip tip = new ToolTip();
        private ImageVisibility imageVisibility = ImageVisibility.Hide;

        /// <summary>
        /// 构造函数
        /// </summary>
        public LYDateEdit2()
        {
            // Designer setup runs first so that the inner editor exists before it is styled and
            // its events are hooked.
            InitializeComponent();
            this.lyDateEditInternal1.LYControlsStyle = ControlsComm.ControlsStyle.Custom;
            this.lyDateEditInternal1.VisualStyle = VisualStyle.Office2010Blue;
            this.lyDateEditInternal1.FormatType = FormatTypeEnum.ShortDate;
            // Starts on the empty-state image, which matches an editor that has no value yet.
            this.lb_img.Image = _checkNoPutImage;
            this.lyDateEditInternal1.Calendar.TodayText = "&今天";
            this.lyDateEditInternal1.Calendar.ClearText = "&清空";
            this.lyDateEditInternal1.ShowContextMenu = false;
            // Both handlers re-raise the editor's events with this wrapper as the sender.
            this.lyDateEditInternal1.ValueChanged += new EventHandler(lyDateEditInternal1_ValueChanged);
            this.lyDateEditInternal1.TextChanged += new EventHandler(lyDateEditInternal1_TextChanged);

        }

        private void lyDateEditInternal1_TextChanged(object sender, EventArgs e)
        {
            // The delegate is copied to a local before the null test so an unsubscribe between the
            // test and the call cannot leave a null to invoke. CheckState runs after the
            // subscribers, so they still see the previous status image.
            EventHandler h = TextChanged;
            if (h != null)
            {
                h(this, e);
            }
            CheckState();
        }

        private void lyDateEditInternal1_ValueChanged(object sender, EventArgs e)
        {
            EventHandler h = ValueChanged;
            if (h != null)
            {
                h(this, e);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The label is fixed at 16 by 16 before layout, because its width is subtracted from
            // the editor's width.
            this.lb_img.Width = this.lb_img.Height = 16;
            ResizeControlWidth();
        }

        /// <summary>
        /// 字段名称属性重新定义
        /// </summary>
        [Category("MDS扩展")]
        [DefaultValue("")]
        [Description("设置或者获取控件的显示名")]
        public string DisplayName
        {
            get
            {
                return dispalyName;
            }
            set
            {
                dispalyName = value;
            }
        }

        /// <summary>
        /// 重写Text属性，将其值关联内部控件Text属性值
        /// </summary>
        [Browsable(false)]
        public override string Text
        {
            get
            {
                // Read and written through the inner editor, so Verify checks the editor's own
                // text.
                return this.lyDateEditInternal1.Text;
            }
            set
            {
                this.lyDateEditInternal1.Text = value;
            }
        }
        /// <summary>
        ///  指示应该如何对齐控件中的文本
        /// </summary>
        [Category("Appearance")]
        [Description("指示应该如何对齐控件中的文本")]
        [DefaultValue(HorizontalAlignment.Left)]

        public HorizontalAlignment TextAlign
        {
            get
            {
                return this.lyDateEditInternal1.TextAlign;
            }
            set
            {
                this.lyDateEditInternal1.TextAlign = value;
            }
        }
        /// <summary>
        /// Set and get the value of control
        /// </summary>
        [Browsable(false)]
        [Bindable(true)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get
            {
                return this.lyDateEditInternal1.Value;
            }
            set
            {

                // Passes straight to the editor, whose ValueChanged this wrapper re-raises.
                this.lyDateEditInternal1.Value = value;
            }
        }

        /// <summary>
        /// 控制能否更改编辑控件中的文本
        /// </summary>
        [Description("控制能否更改编辑控件中的文本")]
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return this.lyDateEditInternal1.ReadOnly;
            }
            set
            {
                this.lyDateEditInternal1.ReadOnly = value;
            }
        }


        /// <summary>
        /// Gets or sets the Required Field.
        /// </summary>
        [Category("MDS扩展")]
        [DefaultValue(false)]
        [Description("设置或者获取是否必须，默认为false")]
        public bool Required
        {
            get
            {
                return this.lyDateEditInternal1.Required;
            }
            set
            {
                // Relays out only on a real change, because both the label's visibility and the
                // editor's width depend on Required.
                if (this.lyDateEditInternal1.Required != value)
                {
                    this.lyDateEditInternal1.Required = value;
                    ResizeControlWidth();
                }
            }
        }
        /// <summary>
        ///  Gets or sets the ImageVisibility Field.
        /// </summary>
        [Category("MDS扩展"), DefaultValue(ImageVisibility.Hide)]
        [Description("设置图片的可见性，当且仅当Required属性为true时生效")]
        public ImageVisibility ImageVisibility
        {
            get
            {
                return imageVisibility;
            }
            set
            {
                // Only a changed value triggers layout. With Required false, any value other than
                // Hide still narrows the editor by the label's width while the label stays hidden.
                if (value != imageVisibility)
                {
                    imageVisibility = value;
                    ResizeControlWidth();
                }
            }
        }
        /// <summary>
        /// 设置是否将回车键转为Tab键
        /// </summary>
        [Category("MDS扩展")]
        [DefaultValue(true)]
        [Description("设置是否将回车键转为Tab键, 默认为true")]
        public bool EnterToTab
        {
            get
            {
                return enterToTab;
            }
            set
            {
                enterToTab = value;
            }
        }
        /// <summary>
        /// 获取或者设置日期的格式
        /// </summary>
        [Category("MDS扩展")]
        [DefaultValue(FormatTypeEnum.ShortDate)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("获取或者设置日期格式，默认为ShortDate")]
        public FormatTypeEnum FormatType
        {
            get
            {
                return this.lyDateEditInternal1.FormatType;
            }
            set
            {
                this.lyDateEditInternal1.FormatType = value;
            }
        }
        /// <summary>
        /// 自定义日期格式
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [Category("MDS扩展")]
        [Description("设置自定义日期格式（当FormatType为CustomFormat时生效）")]
        [DefaultValue("")]
        public string CustomFormat
        {
            get
            {
                return this.lyDateEditInternal1.CustomFormat;
            }
            set
            {
                this.lyDateEditInternal1.CustomFormat = value;
            }
        }
        /// <summary>
        /// 设置或者获取控件的样式
        /// </summary>
        [Category("MDS扩展")]
        [DefaultValue(VisualStyle.Custom)]
        [Description("设置控件的样式")]
        [Browsable(true)]
        public VisualStyle LYVisualStyle
        {
            get
            {
                return this.lyDateEditInternal1.VisualStyle;
            }
            set
            {
                this.lyDateEditInternal1.VisualStyle = value;
            }
        }
        /// <summary>
        /// 获取或者设置重置格式
        /// </summary>
        [Category("MDS扩展")]
        [DefaultValue(DateTimeResetFormat.ResetToNullEditable)]
        [Description("设置或者获取日期时间的重置格式，默认重置为null")]
        public DateTimeResetFormat ResetFormat
        {
            get
            {
                return resetFormat;
            }
            set
            {
                resetFormat = value;
            }
        }

        [Category("Data")]
        [Description("为该控件获取数据绑定")]
        [ParenthesizePropertyName(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [RefreshProperties(RefreshProperties.All)]
        public new ControlBindingsCollection DataBindings
        {
            get
            {
                // Hides the base collection so that bindings added to the wrapper attach to the
                // inner editor, where the value lives.
                return this.lyDateEditInternal1.DataBindings;
            }
        }
        /// <summary>
        /// 绑定数据源
        /// </summary>
        [Category("Data")]
        [Description("获取或者设置控件的绑定数据源")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue("")]
        [TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public object DataSource
        {
            get
            {
                return this.lyDateEditInternal1.DataSource;
            }
            set
            {
                this.lyDateEditInternal1.DataSource = value;
            }
        }
        /// <summary>
        /// 设置是否显示清除按钮
        /// </summary>
        [Category("MDS扩展")]
        [DefaultValue(true)]
        [Description("指示日期控件是否显示清除按钮，默认显示")]
        public bool ShowClearButton
        {
            get
            {
                return this.lyDateEditInternal1.Calendar.ShowClearButton;
            }
            set
            {
                this.lyDateEditInternal1.Calendar.ShowClearButton = value;
            }
        }
        /// <summary>
        /// 设置是否显示回到当前日期按钮
        /// </summary>
        [Category("MDS扩展")]
        [DefaultValue(true)]
        [Description("指示日期控件是否显示今天按钮，默认显示")]
        public bool ShowTodayButton
        {
            get
            {
                return this.lyDateEditInternal1.Calendar.ShowTodayButton;
            }
            set
            {
                this.lyDateEditInternal1.Calendar.ShowTodayButton = value;
            }
        }

        #region IRequireValidation 成员


        /// <summary>
        /// Explicit interface member that forwards to the public Required, so a change made through
        /// the interface also triggers layout.
        /// </summary>
        bool IRequireValidation.Required
        {
            get
            {
                return this.Required;
            }
            set
            {
                this.Required = value;
            }
        }

        /// <summary>
        /// 必填检查
        /// </summary>
        /// <returns></returns>
        public ValidationResult Verify()
        {
            // Fails only when Required is true and the text is empty, and then the result is
            // Empty, never Error. Example: with Required set, DisplayName "Birth date" and blank
            // text, Verify gives Empty with the display name formatted into the message.
            if (this.Required && Text.Length == 0)
            {
                string fieldName = DisplayName.Length > 0 ? DisplayName : string.Empty;
                return ValidationResult.Empty(string.Format("{0}不能为空", fieldName));
            }
            return ValidationResult.Success;
        }

        ValidationResult IRequireValidation.Verify()
        {
            return Verify();
        }

        #endregion

        #region IResettable 成员
        public void Reset()
        {
            // The Editable variants act only when the control is not ReadOnly and is Enabled; the
            // All variants overwrite the value in every case.
            switch (ResetFormat)
            {
                case DateTimeResetFormat.ResetToTodayEditable:
                    if (!this.ReadOnly && this.Enabled)
                    {
                        this.lyDateEditInternal1.Value = DateTime.Today;
                    }
                    break;
                case DateTimeResetFormat.ResetToNowEditable:
                    if (!this.ReadOnly && this.Enabled)
                    {
                        this.lyDateEditInternal1.Value = DateTime.Now;
                    }
                    break;
                case DateTimeResetFormat.ResetToNullAll:
                    this.lyDateEditInternal1.Value = null;
                    break;
                case DateTimeResetFormat.ResetToNowAll:
                    this.lyDateEditInternal1.Value = DateTime.Now;
                    break;
                case DateTimeResetFormat.ResetToTodayAll:
                    this.lyDateEditInternal1.Value = DateTime.Today;
                    break;
                //默认为空
                case DateTimeResetFormat.ResetToNullEditable:
                // Any enum value not listed above is handled like ResetToNullEditable.
                default:
                    if (!this.ReadOnly && this.Enabled)
                    {
                        this.lyDateEditInternal1.Value = null;
                    }
                    break;
            };
            // Refreshes the status image, because the value may have changed.
            CheckState();
        }

        void IResettable.Reset()
        {
            Reset();
        }
        #endregion


        /// <summary>
        /// 检查数据状态
        /// </summary>
        private void CheckState()
        {
            // With Required false the image is left as it was; the label is hidden in that case
            // anyway.
            if (Required)
            {

                ValidationResult result = Verify();
                // Error selects the wrong image, Empty the warning image, and any other result the
                // OK image.
                if (result.Valid == ValidType.Error)
                {
                    lb_img.Image = _checkWrongImage;
                }
                else if (result.Valid == ValidType.Empty)
                {
                    lb_img.Image = _checkNoPutImage;

                }
                else
                {
                    lb_img.Image = _checkOKImage;
                }
            }
        }

        private void ResizeControlWidth()
        {
            // The height is clamped first, because the editor is then sized to the wrapper's
            // height.
            if (this.Height < MinHeight)
            {
                this.Height = MinHeight;
            }
            this.lyDateEditInternal1.Height = this.Height;
            if (Required)
            {
                // Restores the empty-state image if none is set, so a control that has just become
                // required still shows an indicator.
                if (lb_img.Image == null)
                {
                    lb_img.Image = _checkNoPutImage;
                }
                // A hidden wrapper still does not show its indicator, since a child is only
                // shown together with its parent.
                lb_img.Visible = true;
            }
            else
            {
                lb_img.Visible = false;
            }
            // Width example: a wrapper 173 wide with a 16-pixel label gives an editor 157 wide
            // when room is kept for the label, or 173 wide when it is not.
            if (!Required && ImageVisibility == ImageVisibility.Hide)
            {
                this.lyDateEditInternal1.Width = this.Width;
            }
            else
            {
                this.lyDateEditInternal1.Width = this.Width - lb_img.Width;
            }
            // The label sits just past the editor and is centred vertically: a height of 20 and a
            // label of 16 put it at y = (20 - 16) / 2 = 2.
            int pictureX = this.lyDateEditInternal1.Width;
            int pictureY = (this.Height - lb_img.Height) / 2;
            this.lb_img.Location = new Point(pictureX, pictureY);
        }

        private void LYDateEdit_SizeChanged(object sender, EventArgs e)
        {
            ResizeControlWidth();
        }

        private void lyDateEditInternal1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter moves focus onward by sending a Tab keystroke, but only while EnterToTab is
            // true.
            if (EnterToTab && e.KeyCode == Keys.Return)
            {
                SendKeys.Send("{Tab}");
            }
        }

        /// <summary>
        /// 内置的时间控件设置选中事件
        /// </summary>
        [Browsable(true)]
        public new event EventHandler TextChanged;

        /// <summary>
        /// 内置的时间控件设置选中事件
        /// </summary>
        public event EventHandler ValueChanged;

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Frees only the components held in the designer container here; the base call
            // disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the editor is anchored left at 155 by 20 and the label anchored right
        /// at 16 by 16. EmptyAsNull is set on the editor, and SizeChanged is wired to
        /// ResizeControlWidth so that later resizes run the layout again.
        /// </summary>
        private void InitializeComponent()
        {
            EapControlSetting eapControlSetting1 = new EapControlSetting();
            EapControlSetting eapControlSetting2 = new EapControlSetting();
            this.lb_img = new LYLabel();
            this.lyDateEditInternal1 = new LYDateEdit();
            ((System.ComponentModel.ISupportInitialize)(this.lyDateEditInternal1)).BeginInit();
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
            this.lb_img.Location = new System.Drawing.Point(152, 0);
            this.lb_img.Margin = new System.Windows.Forms.Padding(0);
            this.lb_img.Name = "lb_img";
            this.lb_img.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lb_img.Size = new System.Drawing.Size(16, 16);
            this.lb_img.TabIndex = 2;
            this.lb_img.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lb_img.Value = "";
            // 
            // lyDateEditInternal1
            // 
            this.lyDateEditInternal1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lyDateEditInternal1.AutoSize = false;
            this.lyDateEditInternal1.Calendar.DayNameLength = 1;
            this.lyDateEditInternal1.ConnectProperty = ConnectPropertyType.Text;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyDateEditInternal1.EapControlSet = eapControlSetting2;
            this.lyDateEditInternal1.EmptyAsNull = true;
            this.lyDateEditInternal1.IsShowThousandSymbol = false;
            this.lyDateEditInternal1.Location = new System.Drawing.Point(0, 0);
            this.lyDateEditInternal1.LYControlsStyle = ControlsComm.ControlsStyle.Custom;
            this.lyDateEditInternal1.Name = "lyDateEditInternal1";
            this.lyDateEditInternal1.Required = false;
            this.lyDateEditInternal1.Size = new System.Drawing.Size(155, 20);
            this.lyDateEditInternal1.TabIndex = 0;
            this.lyDateEditInternal1.Tag = null;
            this.lyDateEditInternal1.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            this.lyDateEditInternal1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.lyDateEditInternal1_PreviewKeyDown);
            // 
            // LYDateEdit2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lb_img);
            this.Controls.Add(this.lyDateEditInternal1);
            this.Name = "LYDateEdit2";
            this.Size = new System.Drawing.Size(173, 20);
            this.SizeChanged += new System.EventHandler(this.LYDateEdit_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.lyDateEditInternal1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
