// Stands in for ComponentOne C1Input (C1.Win.C1Input): text, date, numeric, check and picture editors and the drop-down form, on Windows Forms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
    public enum VisualStyle { Custom, System, Office2007Blue, Office2007Silver, Office2007Black, Office2010Blue, Office2010Silver, Office2010Black, Summer2008 }
    public enum FormatTypeEnum { DefaultFormat, CustomFormat, GeneralNumber, ShortDate, LongDate, ShortTime, LongTime, GeneralDate }
    [Flags]
    public enum FormatInfoInheritFlags { None = 0, CustomFormat = 1, NullText = 2, EmptyAsNull = 4, TrimStart = 8, TrimEnd = 16, All = 31 }
    [Flags]
    public enum DropDownControlButtonFlags { None = 0, DropDown = 1, Modal = 2, UpDown = 4 }
    public enum DropDownFormAlignmentEnum { Default, Left, Center, Right }

    public class DropDownClosedEventArgs : EventArgs
    {
        public DropDownClosedEventArgs(bool selected) { Selected = selected; }
        /// <summary>True when the drop-down was closed with its changes posted.</summary>
        public bool Selected { get; private set; }
    }

    public delegate void DropDownClosedEventHandler(object sender, DropDownClosedEventArgs e);

    /// <summary>Format settings of an editor: which of them come from the control's own.</summary>
    public class FormatInfo
    {
        public FormatInfoInheritFlags Inherit { get; set; }
    }

    /// <summary>
    /// Text box with a typed Value: the text is parsed to DataType, and a value is shown through
    /// FormatType/CustomFormat.
    /// </summary>
    public class C1TextBox : TextBox, ISupportInitialize
    {
        public void BeginInit() { SuspendLayout(); }
        public void EndInit() { ResumeLayout(); }

        private Type dataType = typeof(string);
        private FormatTypeEnum formatType = FormatTypeEnum.DefaultFormat;
        private string customFormat = string.Empty;
        private object value;
        private bool settingValue;

        public event EventHandler ValueChanged;

        /// <summary>
        /// VisualStyle and VisualStyleBaseStyle only store a value in this stub and change nothing
        /// on screen, unlike C1Input, whose visual styles restyle the control.
        /// </summary>
        public VisualStyle VisualStyle { get; set; }
        public VisualStyle VisualStyleBaseStyle { get; set; }
        public Color BorderColor { get; set; }
        public bool ShowContextMenu { get; set; }
        public bool EmptyAsNull { get; set; }
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public string DisplayFormat { get; set; }
        /// <summary>
        /// DataSource and DataField are only stored here and nothing is bound to them, while
        /// C1Input's editors bind their Value to the named field of the data source.
        /// </summary>
        public object DataSource { get; set; }
        public string DataField { get; set; }

        public Type DataType
        {
            get { return dataType; }
            set { dataType = value ?? typeof(string); }
        }

        public FormatTypeEnum FormatType
        {
            get { return formatType; }
            set { formatType = value; ShowValue(); }
        }

        public string CustomFormat
        {
            get { return customFormat; }
            set { customFormat = value ?? string.Empty; ShowValue(); }
        }

        /// <summary>The text as it stands, without parsing.</summary>
        public string BaseText
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        /// <summary>The typed value: null (or DBNull when EmptyAsNull is off) for empty text.</summary>
        [Bindable(true)]
        public object Value
        {
            get { return value ?? Parse(string.Empty); }
            set
            {
                this.value = value is string ? Parse((string)value) : value;
                ShowValue();
                OnValueChanged(EventArgs.Empty);
            }
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null) ValueChanged(this, e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!settingValue)
            {
                object parsed = Parse(base.Text);
                if (!Equals(parsed, value))
                {
                    value = parsed;
                    OnValueChanged(EventArgs.Empty);
                }
            }
            base.OnTextChanged(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            ShowValue();
            base.OnLeave(e);
        }

        private object Parse(string text)
        {
            if (string.IsNullOrEmpty(text)) return EmptyAsNull ? null : (object)DBNull.Value;
            if (dataType == typeof(string)) return text;
            try
            {
                if (dataType == typeof(DateTime))
                {
                    DateTime d;
                    if (formatType == FormatTypeEnum.CustomFormat && customFormat.Length > 0
                        && DateTime.TryParseExact(text, customFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)) return d;
                    return DateTime.Parse(text, CultureInfo.CurrentCulture);
                }
                return Convert.ChangeType(text.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, string.Empty)
                    .TrimStart(CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol.ToCharArray()), dataType, CultureInfo.CurrentCulture);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
            {
                return text;
            }
        }

        /// <summary>Shows the value as text through the format.</summary>
        protected string Format(object v)
        {
            if (v == null || v == DBNull.Value) return string.Empty;
            var f = v as IFormattable;
            if (f == null) return v.ToString();
            switch (formatType)
            {
                case FormatTypeEnum.CustomFormat: return customFormat.Length > 0 ? f.ToString(customFormat, CultureInfo.CurrentCulture) : v.ToString();
                case FormatTypeEnum.ShortDate: return f.ToString("d", CultureInfo.CurrentCulture);
                case FormatTypeEnum.LongDate: return f.ToString("D", CultureInfo.CurrentCulture);
                case FormatTypeEnum.ShortTime: return f.ToString("t", CultureInfo.CurrentCulture);
                case FormatTypeEnum.LongTime: return f.ToString("T", CultureInfo.CurrentCulture);
                case FormatTypeEnum.GeneralDate: return f.ToString("G", CultureInfo.CurrentCulture);
                default: return v.ToString();
            }
        }

        private void ShowValue()
        {
            settingValue = true;
            try { base.Text = Format(value); }
            finally { settingValue = false; }
        }
    }

    public class DropDownButtonImages
    {
        public Image DropImage { get; set; }
    }

    /// <summary>Text box with a button that opens its DropDownForm under it.</summary>
    public class C1DropDownControl : C1TextBox
    {
        private readonly Button button = new Button();
        private readonly DropDownButtonImages buttonImages = new DropDownButtonImages();
        private DropDownControlButtonFlags visibleButtons = DropDownControlButtonFlags.None;
        private DropDownForm dropDownForm;

        public C1DropDownControl()
        {
            button.Dock = DockStyle.Right;
            button.Width = 18;
            button.Text = "▾";
            button.Cursor = Cursors.Default;
            button.Visible = false;
            button.Click += (s, e) => OpenDropDown();
            Controls.Add(button);
        }

        public event DropDownClosedEventHandler DropDownClosed;

        public DropDownControlButtonFlags VisibleButtons
        {
            get { return visibleButtons; }
            set { visibleButtons = value; button.Visible = (value & DropDownControlButtonFlags.DropDown) != 0; }
        }

        public int ButtonWidth { get { return button.Width; } set { button.Width = value; } }

        public DropDownButtonImages ButtonImages { get { return buttonImages; } }

        public DropDownForm DropDownForm
        {
            get { return dropDownForm; }
            set { dropDownForm = value; if (value != null) value.OwnerControl = this; }
        }

        public virtual void OpenDropDown()
        {
            if (dropDownForm == null || ReadOnly) return;
            dropDownForm.ShowUnder(this);
        }

        public void CloseDropDown()
        {
            if (dropDownForm != null && dropDownForm.Visible) dropDownForm.CloseDropDown(true);
        }

        protected internal virtual void OnDropDownClosed(DropDownClosedEventArgs e)
        {
            if (DropDownClosed != null) DropDownClosed(this, e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down && e.Alt) OpenDropDown();
            base.OnKeyDown(e);
        }
    }

    /// <summary>Date editor: DateTime value, drop-down month calendar.</summary>
    public class C1DateEdit : C1DropDownControl
    {
        private readonly DateEditCalendar calendar = new DateEditCalendar();
        private readonly DropDownForm calendarForm = new DropDownForm();
        private readonly FlowLayoutPanel buttonBar = new FlowLayoutPanel();

        public C1DateEdit()
        {
            DataType = typeof(DateTime);
            VisibleButtons = DropDownControlButtonFlags.DropDown;
            buttonBar.Dock = DockStyle.Bottom;
            buttonBar.Height = 26;
            buttonBar.Controls.Add(calendar.todayButton);
            buttonBar.Controls.Add(calendar.clearButton);
            calendarForm.Controls.Add(calendar);
            calendarForm.Controls.Add(buttonBar);
            calendar.DateSelected += (s, e) => { Value = e.Start; calendarForm.CloseDropDown(true); };
            calendar.Today += (s, e) => { Value = DateTime.Today; calendarForm.CloseDropDown(true); };
            calendar.Clear += (s, e) => { Value = null; calendarForm.CloseDropDown(true); };
            DropDownForm = calendarForm;
        }

        public DateEditCalendar Calendar { get { return calendar; } }

        public override void OpenDropDown()
        {
            if (Value is DateTime) calendar.SetDate((DateTime)Value);
            calendarForm.ClientSize = new Size(calendar.Width, calendar.Height + buttonBar.Height);
            base.OpenDropDown();
        }
    }

    /// <summary>The drop-down calendar of C1DateEdit with its Today and Clear buttons.</summary>
    public class DateEditCalendar : MonthCalendar
    {
        internal readonly Button todayButton = new Button();
        internal readonly Button clearButton = new Button();

        public DateEditCalendar()
        {
            MaxSelectionCount = 1;
            todayButton.Text = "Today";
            clearButton.Text = "Clear";
            todayButton.Click += (s, e) => { if (Today != null) Today(this, e); };
            clearButton.Click += (s, e) => { if (Clear != null) Clear(this, e); };
            clearButton.Visible = false;
        }

        internal event EventHandler Today;
        internal event EventHandler Clear;

        public string TodayText { get { return todayButton.Text; } set { todayButton.Text = value; } }
        public string ClearText { get { return clearButton.Text; } set { clearButton.Text = value; } }
        public bool ShowTodayButton { get { return todayButton.Visible; } set { todayButton.Visible = value; } }
        public bool ShowClearButton { get { return clearButton.Visible; } set { clearButton.Visible = value; } }
        public int DayNameLength { get; set; }
    }

    /// <summary>Numeric editor: decimal value.</summary>
    public class C1NumericEdit : C1DropDownControl
    {
        public C1NumericEdit()
        {
            DataType = typeof(decimal);
            EmptyAsNull = true;
            TextAlign = HorizontalAlignment.Right;
        }
    }

    /// <summary>
    /// This stub navigator is an empty control with no buttons and no navigation, unlike C1's
    /// navigator, which shows buttons that move through a bound data source.
    /// </summary>
    public class C1DbNavigator : Control
    {
    }

    public class C1CheckBox : CheckBox
    {
        public BorderStyle BorderStyle { get; set; }

        /// <summary>The check as a value: true/false, or null when indeterminate. Null, DBNull or "" unchecks a two-state box.</summary>
        [Bindable(true)]
        public object Value
        {
            get { return CheckState == CheckState.Indeterminate ? null : (object)Checked; }
            set
            {
                if (value == null || value == DBNull.Value || "".Equals(value))
                    CheckState = ThreeState ? CheckState.Indeterminate : CheckState.Unchecked;
                else if (value is bool)
                    Checked = (bool)value;
                else
                {
                    string text = value.ToString().Trim();
                    Checked = text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(text, "Y", StringComparison.OrdinalIgnoreCase);
                }
            }
        }
    }

    public class C1PictureBox : PictureBox
    {
    }

    /// <summary>
    /// Borderless form shown under its owner control. Open fires when it opens; leaving it posts the
    /// changes (PostChanges) and closes it.
    /// </summary>
    public class DropDownForm : Form
    {
        public DropDownForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
        }

        public event EventHandler Open;
        public event EventHandler PostChanges;

        public C1DropDownControl OwnerControl { get; internal set; }
        public DropDownFormAlignmentEnum DropDownAlign { get; set; }

        internal void ShowUnder(Control owner)
        {
            Point p = owner.PointToScreen(new Point(0, owner.Height));
            if (DropDownAlign == DropDownFormAlignmentEnum.Right) p.X += owner.Width - Width;
            Location = p;
            if (Open != null) Open(this, EventArgs.Empty);
            Show(owner.FindForm());
            Activate();
        }

        internal void CloseDropDown(bool post)
        {
            if (!Visible) return;
            if (post && PostChanges != null) PostChanges(this, EventArgs.Empty);
            Hide();
            if (OwnerControl != null) OwnerControl.OnDropDownClosed(new DropDownClosedEventArgs(post));
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            CloseDropDown(true);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape) { CloseDropDown(false); return true; }
            if (keyData == Keys.Enter) { CloseDropDown(true); return true; }
            return base.ProcessDialogKey(keyData);
        }
    }
}
