/*
 * Wraps a third-party combo box and a 16-pixel status image in a one-row, two-column table and
 * exposes them as a single control whose height is pinned to MinHeight. Most public properties
 * pass straight through to the inner combo. Both constructors set the paint styles, create the
 * components container and then call InitControl, which builds the layout once and subscribes to
 * the inner combo's events. When Required is true, Verify checks the selected value or the text,
 * and SetTipImage and ShowTipImage turn the result into one of three images, plus a tooltip on
 * hover. Reset clears or rewinds the selection according to ResetFormat, and the inner combo's
 * value changes are raised again as this control's SelectedValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using VELTALIX.Framework.Controls.Properties;
using C1.Win.C1List;
using System.Drawing;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 自定义下拉框
    /// </summary>
    [DefaultProperty("Text")]
    [Description("下拉列表控件")]
    [ToolboxBitmap(typeof(C1.Win.C1List.C1Combo))]
    [DefaultEvent("SelectedValueChanged")]
    public class LYCombox2 : Control, IRequireValidation, IResettable
    {
        /// <summary>
        /// Backing delegate for SelectedValueChanged. It is invoked only from
        /// lyComboxInternal1_SelectedValueChanged, with this control as the sender.
        /// </summary>
        private EventHandler mSelectedValueChanged;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// With the default ResetEditable, Reset leaves the control untouched while it is read-only
        /// or disabled.
        /// </summary>
        private ComboBoxResetFormat resetFormat = ComboBoxResetFormat.ResetEditable;
        /// <summary>
        /// The three status images, for a filled, an empty and an erroneous state, are chosen by
        /// SetTipImage and ShowTipImage and placed in lb_img.
        /// </summary>
        private System.Drawing.Image _checkOKImage = Resource.T_right;
        private System.Drawing.Image _checkNoPutImage = Resource.T_warning;
        private System.Drawing.Image _checkWrongImage = Resource.T_wrong;
        /// <summary>
        /// Verify reads this field as it currently stands, so a DisplayName change appears in the
        /// message only after a later SetNOT_EMPTY_MSG call.
        /// </summary>
        private string NOT_EMPTY_MSG = string.Empty;
        /// <summary>
        /// Lets InitControl build the layout and subscribe to events only once.
        /// </summary>
        private bool _first = true;
        private ToolTip tip = new ToolTip();
        /// <summary>
        /// Column 0 holds the combo and column 1 holds lb_img. InitControl adds the table to this
        /// control's Controls.
        /// </summary>
        private LYTable lyTable1 = new LYTable();
        private LYLabel lb_img = new LYLabel();
        private C1.Win.C1List.C1Combo lyComboxInternal1 = new C1.Win.C1List.C1Combo();
        private bool mRequired = false;
        private ImageVisibility imageVisibility = ImageVisibility.Hide;
        private string dispalyName = string.Empty;
        private bool _isValueDefault = false;
        /// <summary>
        /// Requested drop-down width. It is read only by SetDisplayColumnWidth, so a new value
        /// takes effect the next time the inner combo's size changes, and 0 falls back to the
        /// combo's own width.
        /// </summary>
        private int mDropDownWidth = 0;

        /// <summary>
        /// 最小高度
        /// </summary>
        [Browsable(false)]
        public static readonly int MinHeight = 20;

        /// <summary>
        /// 构造
        /// </summary>
        public LYCombox2()
        {
            // The paint styles are set before the child controls are created. InitControl must run
            // after InitializeComponent and after the two combo options are set, and it does the
            // rest of the setup.
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.InitializeComponent();
            this.lyComboxInternal1.ExtendRightColumn = true;
            this.lyComboxInternal1.AutoCompletion = true;
            this.InitControl();
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="container"></param>
        public LYCombox2(IContainer container)
        {
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // Registers the control with the container before setup, so the container's disposal
            // also disposes this control.
            container.Add(this);
            this.InitializeComponent();
            this.lyComboxInternal1.ExtendRightColumn = true;
            this.lyComboxInternal1.AutoCompletion = true;
            this.InitControl();
        }

        /// <summary>
        /// components only holds the empty container from InitializeComponent. The table, the combo
        /// and the label are children in Controls, and base.Dispose disposes them.
        /// </summary>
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
        }

        /// <summary>
        /// SelectedValue改变时发生
        /// </summary>
        [Description("SelectedValue值改变时发生")]
        public event EventHandler SelectedValueChanged
        {
            add
            {
                // Lock-free add. The code takes the current delegate, combines the new handler
                // into a new delegate and swaps it in only if the field still holds the snapshot.
                // If another thread changed the field in between, it retries from the fresh value.
                EventHandler eventHandler = mSelectedValueChanged;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref mSelectedValueChanged, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler eventHandler = mSelectedValueChanged;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    // Same compare-and-swap loop for removal. Removing a handler that is not in
                    // the list produces an unchanged delegate, so the loop ends after one pass.
                    EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref mSelectedValueChanged, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// 设置或者获取自动完成
        /// </summary>
        public bool AutoCompletion
        {
            get { return lyComboxInternal1.AutoCompletion; }
            set { lyComboxInternal1.AutoCompletion = value; }
        }
        /// <summary>
        /// 设置或者获取是否必须
        /// </summary>
        [DefaultValue(false)]
        [Category("MDS扩展")]
        [Description("设置或者获取是否必须，默认为false")]
        public bool Required
        {
            get { return mRequired; }
            set
            {
                // The layout is refreshed only on a real change. ResizeControlWidth shows or hides
                // the image column and sets its starting image.
                if (value != mRequired)
                {
                    mRequired = value;
                    ResizeControlWidth();
                }
            }
        }
        /// <summary>
        /// 设置或者获取图片可见性属性
        /// </summary>
        [Category("MDS扩展")]
        [Description("设置图片的可见性，当且仅当Required属性为true时生效")]
        [DefaultValue(ImageVisibility.Hide)]
        public ImageVisibility ImageVisibility
        {
            get { return imageVisibility; }
            set
            {
                if (value != imageVisibility)
                {
                    // When Required is false, Show keeps the 16-pixel column visible with no
                    // image, and Hide collapses it. When Required is true, the image is shown
                    // whatever this value is.
                    imageVisibility = value;
                    ResizeControlWidth();
                }
            }
        }

        /// <summary>
        /// 设置或者获取显示名
        /// </summary>
        [Description("设置或者获取控件的显示名")]
        [Category("MDS扩展")]
        [DefaultValue("")]
        public string DisplayName
        {
            get { return dispalyName; }
            set { dispalyName = value; }
        }

        /// <summary>
        /// 设置或者获取显示的文本
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("")]
        [Description("设置或者获取控件显示的文本")]
        public override string Text
        {
            // Reads and writes the inner combo's text, not the base Control.Text.
            get { return lyComboxInternal1.Text; }
            set { lyComboxInternal1.Text = value; }
        }

        /// <summary>
        /// 设置或者获取控内文本对齐方式
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(HorizontalAlignment.Left)]
        [Description("指示应该如何对齐控件中的文本")]
        public HorizontalAlignment TextAlign
        {
            get { return lyComboxInternal1.TextAlign; }
            set { lyComboxInternal1.TextAlign = value; }
        }
        /// <summary>
        /// 设置或者获取是否只读
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("控制能否更改编辑控件中的文本")]
        public bool ReadOnly
        {
            get { return lyComboxInternal1.ReadOnly; }
            set { lyComboxInternal1.ReadOnly = value; }
        }
        /// <summary>
        /// 设置或者获取下拉框类型
        /// </summary>
        [Category("MDS扩展")]
        [DefaultValue(ComboStyleEnum.DropdownList)]
        [Description("指示下拉框的显示类型")]
        public ComboStyleEnum ComboStyle
        {
            get { return lyComboxInternal1.ComboStyle; }
            set { lyComboxInternal1.ComboStyle = value; }
        }

        /// <summary>
        /// 设置或者获取控件样式
        /// </summary>
        [DefaultValue(VisualStyle.Office2007Blue)]
        [Description("设置控件的样式")]
        [Category("MDS扩展")]
        [Browsable(true)]
        public VisualStyle LYVisualStyle
        {
            get { return lyComboxInternal1.VisualStyle; }
            set { lyComboxInternal1.VisualStyle = value; }

        }
        /// <summary>
        /// 设置或者获取下拉框的重置格式
        /// </summary>
        [Description("设置或者获取下拉框的重置格式，默认为ResetEditable")]
        [DefaultValue(ComboBoxResetFormat.ResetEditable)]
        [Category("MDS扩展")]
        public ComboBoxResetFormat ResetFormat
        {
            get { return resetFormat; }
            set { resetFormat = value; }
        }
        /// <summary>
        /// 设置或者获取绑定到下拉框的数据源
        /// </summary>
        [Description("获取或者设置绑定到下拉框的数据源")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue("")]
        [Category("Data")]

        public object DataSource
        {
            // The list, display member, value member, index and value all live on the inner combo,
            // so binding this control binds the combo.
            get { return lyComboxInternal1.DataSource; }
            set { lyComboxInternal1.DataSource = value; }
        }
        /// <summary>
        /// 设置或者获取在下拉框显示的数据表字段
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [Category("MDS扩展")]
        [Description("指示要为此控件中的项显示的属性")]
        public string DisplayMember
        {
            get { return lyComboxInternal1.DisplayMember; }
            set { lyComboxInternal1.DisplayMember = value; }
        }
        /// <summary>
        /// 设置或者获取下拉框的绑定的数据表字段
        /// </summary>
        [DefaultValue("")]
        [Category("MDS扩展")]
        [Description("指示用作此控件中的实际值的属性")]
        public string ValueMember
        {
            get { return lyComboxInternal1.ValueMember; }
            set { lyComboxInternal1.ValueMember = value; }
        }

        /// <summary>
        /// 设置或者获取下拉框的选中项的索引
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Bindable(true)]

        public int SelectedIndex
        {
            get{ return lyComboxInternal1.SelectedIndex; }
            set { lyComboxInternal1.SelectedIndex = value; }
        }
        /// <summary>
        /// 设置或者获取选中项的值
        /// </summary>
        [Bindable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]


        public object SelectedValue
        {
            get { return lyComboxInternal1.SelectedValue; }
            set { lyComboxInternal1.SelectedValue = value; }
        }

        public bool IsValueDefault
        {
            get { return _isValueDefault; }
            set
            {
                if (value != _isValueDefault)
                {
                    _isValueDefault = value;
                }
            }
        }
        /// <summary>
        /// 设置或者获取下拉框选中项的文本
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedText
        {
            get { return lyComboxInternal1.SelectedText; }
            set { lyComboxInternal1.SelectedText = value; }
        }
        /// <summary>
        /// 设置获取底层库的Splits集合
        /// </summary>
        [Browsable(false)]
        public C1.Win.C1List.SplitCollection Splits
        {
            // Gives callers the inner combo's split collection, for example to configure the
            // columns shown in the list. It is read-only.
            get { return lyComboxInternal1.Splits; }
        }
        /// <summary>
        /// 设置或者获取下拉列表显示的宽度
        /// </summary>
        [DefaultValue(0)]
        [Description("获取或者设置下拉区域的大小")]
        [Category("MDS扩展")]
        public int DropDownWidth
        {
            get
            {
                return mDropDownWidth;
            }
            set
            {
                mDropDownWidth = value;
            }
        }
        /// <summary>
        /// 设置或者获取下拉列表显示的方位
        /// </summary>
        [DefaultValue(DropdownPositionEnum.LeftDown)]
        [Description("获取或者设置下拉区域的位置")]
        [Category("MDS扩展")]
        public DropdownPositionEnum DropdownPosition
        {
            get { return lyComboxInternal1.DropdownPosition; }
            set { lyComboxInternal1.DropdownPosition = value; }
        }
        /// <summary>
        /// 设置或者获取文本最大长度
        /// </summary>
        [Description("获取或者设置文本的最大长度")]
        [Category("Behavior")]
        [DefaultValue(32767)]
        public int MaxLength
        {
            get { return lyComboxInternal1.MaxLength; }
            set { lyComboxInternal1.MaxLength = value; }
        }
        /// <summary>
        /// 设置或者获取下拉框下拉后显示的条目数
        /// </summary>
        [Category("Behavior")]
        [Description("或者或者设置下拉框显示的条目数")]
        [DefaultValue(8)]
        public short MaxDropDownItems
        {
            get { return lyComboxInternal1.MaxDropDownItems; }
            set { lyComboxInternal1.MaxDropDownItems = value; }
        }
        /// <summary>
        /// 设置或者获取是否必填控件
        /// </summary>
        bool IRequireValidation.Required
        {
            // Routes the interface setter through the public property, so the image column is
            // refreshed when validation code sets Required.
            get { return Required; }
            set
            {
                Required = value;
            }
        }

        /// <summary>
        /// 校验方法
        /// </summary>
        /// <returns></returns>
        public ValidationResult Verify()
        {
            // When Required is false, the result is always Success. Otherwise this method returns
            // only Empty or Success, never Error.
            if (Required)
            {
                if (ComboStyle == ComboStyleEnum.DropdownList)
                {
                    // In DropdownList style only the bound value counts. A null value, or one
                    // whose ToString is empty, such as DBNull.Value, is reported as Empty, even if
                    // the text shows something.
                    if (this.SelectedValue == null || this.SelectedValue.ToString() == string.Empty)
                    {
                        return ValidationResult.Empty(NOT_EMPTY_MSG);
                    }
                }
                else
                {
                    // In editable styles the typed text is checked. For example, "" fails the
                    // first test and "   " fails the second after trimming, so both return Empty.
                    if (this.Text.Length == 0 || this.Text.Trim().Length == 0)
                    {
                        return ValidationResult.Empty(NOT_EMPTY_MSG);
                    }
                }
            }

            return ValidationResult.Success;
        }
        /// <summary>
        /// 必填校验
        /// </summary>
        /// <returns></returns>
        ValidationResult IRequireValidation.Verify()
        {
            return Verify();
        }

        /// <summary>
        /// Resetable实现
        /// </summary>
        public void Reset()
        {
            // ResetAll resets even a read-only or disabled control, NotReset does nothing, and
            // ResetEditable and any other value reset only an editable, enabled control.
            switch (ResetFormat)
            {
                case ComboBoxResetFormat.ResetAll:
                    // A non-null value moves the selection to the first row rather than clearing
                    // it, so a list A, B with B selected ends on A. With no value, the text is
                    // cleared instead.
                    if (lyComboxInternal1.SelectedValue != null)
                    {
                        lyComboxInternal1.SelectedIndex = 0;
                    }
                    else
                    {
                        lyComboxInternal1.Text = string.Empty;
                    }
                    break;
                case ComboBoxResetFormat.NotReset:
                    break;
                case ComboBoxResetFormat.ResetEditable:
                default:
                    {
                        // Checks this control's Enabled and the inner combo's ReadOnly through the
                        // forwarding property.
                        if (!this.ReadOnly && (this.Enabled))
                        {
                            if (lyComboxInternal1.SelectedValue != null)
                            {
                                lyComboxInternal1.SelectedIndex = 0;
                            }
                            else
                            {
                                lyComboxInternal1.Text = string.Empty;
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// 获取或者设置自动选择属性
        /// </summary>
        public bool AutoSelect
        {
            get { return lyComboxInternal1.AutoSelect; }
            set { lyComboxInternal1.AutoSelect = value; }
        }
        /// <summary>
        /// 重定义Resetable接口方法
        /// </summary>
        void IResettable.Reset()
        {
            Reset();
        }
        /// <summary>
        /// 调整控件宽度
        /// </summary>
        private void ResizeControlWidth()
        {

            // Despite its name, this pins the height to MinHeight and sizes the image column. It
            // runs from InitControl, OnResize, OnCreateControl and the Required and
            // ImageVisibility setters.
            if (this.Height != MinHeight)
            {
                this.Height = MinHeight;
            }
            lyTable1.Height = this.Height;
            if (Required)
            {
                // Any existing image is kept, so an OK or wrong state already shown is not
                // overwritten. Only an empty label gets the warning image.
                if (lb_img.Image == null)
                {
                    lb_img.Image = _checkNoPutImage;
                }
                lb_img.Visible = true;
            }
            else
            {
                // Clearing the image means that turning Required back on starts from the warning
                // image.
                lb_img.Image = null;

                lb_img.Visible = this.ImageVisibility == ImageVisibility.Show;
            }
            // The last column is the image column. It is set to 16 pixels when the label is
            // visible and to 0 when it is hidden, so the combo's 100 percent column takes the
            // whole width.
            lyTable1.ColumnStyles[lyTable1.ColumnStyles.Count - 1].Width = lb_img.Visible ? 16 : 0;

        }
        /// <summary>
        /// 设置记录的显示宽度
        /// </summary>
        private void SetDisplayColumnWidth()
        {

            // The combo's drop-down is widened only when the requested width is larger than the
            // combo. Otherwise the combo keeps its own drop-down width.
            if (DropDownWidth > lyComboxInternal1.Width)
            {
                lyComboxInternal1.DropDownWidth = DropDownWidth;
            }
            // The column width is the larger of the two widths, less 20 pixels when that is over
            // 20. For example, DropDownWidth 0 with a 150-pixel combo gives ColumnWidth 130,
            // DropDownWidth 300 gives 280, and a 15-pixel combo keeps 15.
            var dropWidth = Math.Max(DropDownWidth, lyComboxInternal1.Width);
            var temp = dropWidth;
            temp = dropWidth > 20 ? dropWidth - 20 : dropWidth;
            lyComboxInternal1.ColumnWidth = temp;



        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }
        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitControl()
        {
            // Called by both constructors. The _first flag makes a repeat call do nothing.
            if (_first)
            {
                // Column 0 stretches to fill the width, and column 1 starts at 16 pixels.
                // ResizeControlWidth later sets it to 16 or 0.
                lyTable1.ColumnCount = 2;

                lyTable1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
                lyTable1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 16F));
                // Puts the image in cell (1, 0) and the combo in cell (0, 0), matching the column
                // styles above.
                this.lyTable1.Controls.Add(this.lb_img, 1, 0);
                this.lyTable1.Controls.Add(this.lyComboxInternal1, 0, 0);

                this.lyTable1.Dock = System.Windows.Forms.DockStyle.Fill;
                this.lyTable1.Location = new System.Drawing.Point(0, 0);
                this.lyTable1.Margin = new System.Windows.Forms.Padding(0);
                this.lyTable1.Name = "lyTable1";
                this.lyTable1.RowCount = 1;
                this.lyTable1.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 100f));
                this.lyTable1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));


                this.lyComboxInternal1.Caption = "";
                this.lyComboxInternal1.ColumnHeaders = false;
                this.lyComboxInternal1.ColumnFooters = false;

                this.lyComboxInternal1.HScrollBar.Style = C1.Win.C1List.ScrollBarStyleEnum.Automatic;
                this.lyComboxInternal1.VScrollBar.Style = C1.Win.C1List.ScrollBarStyleEnum.Automatic;

                // Matches the DefaultValue attributes on ComboStyle and LYVisualStyle, so the
                // designer treats these as the unchanged state.
                lyComboxInternal1.ComboStyle = C1.Win.C1List.ComboStyleEnum.DropdownList;
                lyComboxInternal1.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;

                lyComboxInternal1.Location = new System.Drawing.Point(0, 0);
                lyComboxInternal1.Margin = new System.Windows.Forms.Padding(0);
                lyComboxInternal1.Dock = System.Windows.Forms.DockStyle.Fill;
                lyComboxInternal1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

                // Event paths: a size change recomputes the list column width, a text change
                // refreshes the image in editable styles, and a value change refreshes the image
                // and raises SelectedValueChanged. Arrow keys open the list, and mouse-enter and
                // key presses are passed on to this control.
                this.lyComboxInternal1.SizeChanged += new EventHandler(LYCombox_SizeChanged);
                this.lyComboxInternal1.TextChanged += new EventHandler(lyComboxInternal1_TextChanged);
                this.lyComboxInternal1.SelectedValueChanged += lyComboxInternal1_SelectedValueChanged;
                this.lyComboxInternal1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(lyComboxInternal1_PreviewKeyDown);
                this.lyComboxInternal1.MouseEnter += new EventHandler(lyComboxInternal1_MouseEnter);
                this.lyComboxInternal1.KeyPress += new KeyPressEventHandler(lyComboxInternal1_KeyPress);

                lb_img.Size = new System.Drawing.Size(16, 16);

                lb_img.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                lb_img.Margin = new System.Windows.Forms.Padding(0);
                lb_img.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

                lb_img.MouseEnter += new EventHandler(lb_img_MouseEnter);
                lb_img.MouseLeave += new EventHandler(lb_img_MouseLeave);
                // At construction the label has no image, so it gets the warning image. The
                // message is built now, while DisplayName is still empty, so it has no name prefix
                // until SetNOT_EMPTY_MSG runs again.
                if (lb_img.Image == null)
                {
                    lb_img.Image = _checkNoPutImage;
                    SetNOT_EMPTY_MSG();
                }
                // The table is added only after it is fully configured. _first is cleared before
                // ResizeControlWidth, which, with the default Required false and ImageVisibility
                // Hide, clears the image and collapses the column.
                this.Controls.Add(lyTable1);
                _first = false;
                ResizeControlWidth();


            }


        }

        /// <summary>
        /// Lets KeyPress handlers on this control see keys typed into the inner combo.
        /// </summary>
        void lyComboxInternal1_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.OnKeyPress(e);
        }
        /// <summary>
        /// 设置必填项非空提示信息
        /// </summary>
        private void SetNOT_EMPTY_MSG()
        {
            // An empty DisplayName gives a message with no name before the fixed suffix, and a
            // DisplayName of "Dept" gives "Dept" followed by the suffix.
            string name = DisplayName.Length > 0 ? DisplayName : string.Empty;
            NOT_EMPTY_MSG = string.Format("{0}不能为空", name);
        }

        protected override void OnResize(EventArgs e)
        {
            // Every resize reapplies the height pin and the image column width.
            base.OnResize(e);
            ResizeControlWidth();
        }

        /// <summary>
        /// Takes every height as MinHeight when the bounds are set, so a parent that docks the control
        /// (Dock = Fill in a taller cell) and the height forced on resize don't resize each other in turn.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, MinHeight, specified);
        }
        void lyComboxInternal1_MouseEnter(object sender, EventArgs e)
        {
            // Lets MouseEnter handlers on this control fire when the pointer enters the inner
            // combo.
            OnMouseEnter(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
        }
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Reapplies the layout once the handle exists, so Required and ImageVisibility values
            // set before creation are reflected.
            ResizeControlWidth();
        }

       
        /// <summary>
        /// 调整下拉区域的显示宽度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void LYCombox_SizeChanged(object sender, EventArgs e)
        {
            SetDisplayColumnWidth();

        }
        /// <summary>
        /// SelectedValue改变时的事件处理方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void lyComboxInternal1_SelectedValueChanged(object sender, EventArgs e)
        {
            // The image is updated before subscribers run, so handlers already see the new status.
            // Subscribers receive this control as the sender, not the inner combo.
            SetTipImage();
            EventHandler eventHandler = this.mSelectedValueChanged;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }
        /// <summary>
        /// Does nothing when Required is false. It updates only the image, with no tooltip, and is
        /// used on value and text changes.
        /// </summary>
        private void SetTipImage()
        {
            if (Required)
            {
                var result = Verify();

                if (result.Valid == ValidType.Empty)
                {
                    SetNOT_EMPTY_MSG();
                    lb_img.Image = _checkNoPutImage;

                }
                else if (result.Valid == ValidType.Error)
                {
                    lb_img.Image = _checkWrongImage;
                }
                else
                {
                    lb_img.Image = _checkOKImage;
                }
            }

        }
        /// <summary>
        /// Like SetTipImage, but the Empty and Error states also show the result message as a
        /// tooltip on the image for 2000 ms. The OK state shows no tooltip.
        /// </summary>
        private void ShowTipImage()
        {
            if (Required)
            {
                var result = Verify();
                if (result.Valid == ValidType.Empty)
                {
                    SetNOT_EMPTY_MSG();
                    lb_img.Image = _checkNoPutImage;
                    tip.Show(result.ErrorMessage, lb_img, 2000);
                }
                else if (result.Valid == ValidType.Error)
                {
                    lb_img.Image = _checkWrongImage;
                    tip.Show(result.ErrorMessage, lb_img, 2000);
                }

                else
                {
                    lb_img.Image = _checkOKImage;
                }
            }
        }
        /// <summary>
        /// 控制左右方向键的处理方式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lyComboxInternal1_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            // Left or Right on a closed list sends an F4 keystroke to the focused control. While
            // the list is open, the arrows are left to the combo.
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                if (this.lyComboxInternal1.DroppedDown)
                {
                    return;
                }
                SendKeys.Send("{F4}");
            }

        }
        /// <summary>
        /// 当鼠标移动到必填图片上面时显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lb_img_MouseEnter(object sender, EventArgs e)
        {
            ShowTipImage();

        }
        /// <summary>
        /// 当鼠标离开时隐藏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lb_img_MouseLeave(object sender, EventArgs e)
        {
            // Hides the tooltip that ShowTipImage showed on the same label.
            tip.Hide(lb_img);
        }

        private void lyComboxInternal1_TextChanged(object sender, EventArgs e)
        {
            // In DropdownList style the image follows SelectedValueChanged, so text changes
            // refresh it only in editable styles, where Verify checks the typed text.
            if (ComboStyle != ComboStyleEnum.DropdownList)
            {
                SetTipImage();

            }
        }
    }
}
