/*
 * Builds a WinForms user control that puts a C1DropDownControl in front of an LYDropDownPanel,
 * which serves as its drop-down list of checkable items. Data assigned through DataSource or
 * BindingData goes to both the C1 control and the panel, using the current display and value
 * members. Selection and check members forward to the panel, and the text box reports validation
 * state through a ToolTipManager. Every text change runs UpdateState, and closing the drop-down
 * raises CheckedValueChanged. The constructor writes the prompt text before the tool tip manager
 * exists, so the _init flag must stay true during that write to skip validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.C1Input;
/// <summary>
/// 下拉数据绑定控件
/// Create Date： 2013-05-21
/// </summary>
namespace VELTALIX.Framework.Controls
{
    [ToolboxBitmap(typeof(C1DropDownControl)),
        Description("组合框控件"), DefaultEvent("CheckedValueChanged"), ToolboxItem(true), Category("Eap公共控件")]
    public class LYDropDownList2 : UserControl, IControlDataBinding, IToolTip, IRequireValidation, IAutoComplete, ILYCheckList<object,object,object>, IResettable
    {

        /// <summary>
        /// Separator that ListToString places between checked values and then trims from the end of
        /// the joined result.
        /// </summary>
        const string _spit = ",";

        /// <summary>
        /// Visible text box with a drop-down button; docked to fill this control, so it takes the
        /// user control's size.
        /// </summary>
        private C1DropDownControl _dpCtrl;
        /// <summary>
        /// Drop-down form attached to _dpCtrl; holds the bound items and all check and selection
        /// state.
        /// </summary>
        private LYDropDownPanel _dpfrm;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Order matters here: SetdefaultText changes the text, which runs UpdateState, while _tip
        /// is still null until InitToolTip. SetdefaultText sets _init for the length of that write,
        /// so UpdateState returns before it reaches _tip.
        /// </summary>
        public LYDropDownList2()
        {
            InitializeComponent();
            _dpCtrl = new C1DropDownControl();
            _dpCtrl.Size = new Size(130, 20);
            _dpCtrl.Dock = DockStyle.Fill;
            _dpCtrl.VisibleButtons = DropDownControlButtonFlags.DropDown;
            _dpfrm = new LYDropDownPanel();
            // Starts at the same size as the text box; OnResize keeps it matched to the inner
            // control afterwards.
            _dpfrm.Size = new Size(130, 20);
            _dpfrm.DropDownAlign = DropDownFormAlignmentEnum.Left;
            _dpCtrl.DropDownForm = _dpfrm;
            // Runs validation and updates the tool tip state on each text change, whether typed,
            // picked or set in code.
            _dpCtrl.TextChanged += new EventHandler(_dpCtrl_TextChanged);
            // The handler raises CheckedValueChanged each time the list closes, whether or not any
            // check actually changed.
            _dpCtrl.DropDownClosed += new DropDownClosedEventHandler(_dpCtrl_DropDownClosed);
            // While ReadOnly is set, typed characters and the Delete key are discarded. The ReadOnly
            // setter itself changes only colours: the list still opens and its checks can change.
            _dpCtrl.KeyPress += (sender, e) =>
            {
                if (ReadOnly)
                    e.Handled = true;
            };
            _dpCtrl.KeyDown += (sender, e) =>
            {
                if (ReadOnly && e.KeyCode == Keys.Delete)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
            };
            // Must come before InitToolTip; see the _init guard in SetdefaultText.
            SetdefaultText();
            this.Controls.Add(_dpCtrl);
            InitToolTip();
            // Set last so the style reaches the already created _dpCtrl through the property
            // setter.
            LYVisualStyle = VisualStyle.Office2007Blue;
        }

        #region 公共属性

        //只读状态
        public bool _readOnly = false;

        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                // Assigning the value it already holds does nothing, so the colours are only
                // repainted when the state actually flips.
                if (_readOnly != value)
                {
                    _readOnly = value;
                    if (_readOnly)
                    {
                        this._dpCtrl.BackColor = Color.FromArgb(239, 239, 239);
                        this._dpCtrl.ForeColor = Color.FromArgb(109, 109, 109);
                    }
                    else
                    {
                        this._dpCtrl.BackColor = Color.FromArgb(234, 242, 255);
                        this._dpCtrl.ForeColor = Color.Black;
                    }
                }
            }
        }

        #endregion

        #region Eap 属性

        private BindType autoBindType = BindType.None;


        public BindType AutoBindType
        {
            get { return autoBindType; }
            set { autoBindType = value; }
        }

        private string _valueMember = "sKey";
        /// <summary>
        /// Changing this only stores the name; items already bound keep their old member until the
        /// next BindData call.
        /// </summary>
        public string ValueMember
        {
            get { return _valueMember; }
            set
            {
                if (_valueMember != value)
                {
                    _valueMember = value;

                }
            }
        }

        private string _displayMember = "sValue";
        /// <summary>
        /// Like ValueMember, this takes effect only at the next bind.
        /// </summary>
        public string DisplayMember
        {
            get { return _displayMember; }
            set
            {
                if (_displayMember != value)
                {
                    _displayMember = value;

                }
            }
        }

        private string bindSQL = "";
        public string BindSQL
        {
            get { return bindSQL; }
            set { bindSQL = value; }
        }

        private string tableName = "";

        /// <summary>
        /// OData服务表名、存储过程集合名
        /// </summary>
        public string TableName
        {
            get { return tableName; }
            set { tableName = value; }
        }

        private string cacheName = "";
        public string CacheName
        {
            get { return cacheName; }
            set { cacheName = value; }
        }

        private EapControlSetting fkEapControlSet = new EapControlSetting();

        /// <summary>
        /// 当关联外键SQL语句时绑定数据字段与关联控件属性
        /// </summary>
        [Category("外键数据库关联信息"),
        ReadOnly(false),
        TypeConverter(typeof(ExpandConverter))]
        public EapControlSetting FKEapControlSet
        {
            get { return fkEapControlSet; }
            set { fkEapControlSet = value; }
        }

        private ConnectPropertyType fkConnectPropertyType = ConnectPropertyType.Text;
        /// <summary>
        /// 当关联主外键数据源时绑定控件属性
        /// </summary>
        [Category("数据库关联信息"),
        Description("外键数据字段关联控件属性")]
        public ConnectPropertyType FKConnectProperty
        {
            get { return fkConnectPropertyType; }
            set { fkConnectPropertyType = value; }
        }

        #endregion

        #region 扩展下拉列表属性

        private object _dataSource;

        /// <summary>
        /// The comparison is by reference, so assigning the same object again does not rebind it. A
        /// null value is stored, but BindData skips null, so the previously bound items stay in the
        /// list.
        /// </summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                if (_dataSource != value)
                {
                    _dataSource = value;
                    this.BindData(value);
                }
            }
        }

        /// <summary>
        /// The members are set before DataSource so that the bind triggered by that assignment
        /// already uses them. If data is the object already bound, no rebind happens and the new
        /// members wait for a later bind.
        /// </summary>
        public void BindingData(object data, string displayMember, string valueMember)
        {
            this._valueMember = valueMember;
            this._displayMember = displayMember;
            this.DataSource = data;
        }

        /// <summary>
        /// Gives the same data to the C1 control and to the panel, then sizes the panel to the text
        /// box width. With autocompletion on, it refills the suggestion list from the panel's items
        /// on every bind.
        /// </summary>
        private void BindData(object data)
        {
            if (_dpCtrl != null && data != null)
            {
                this._dpCtrl.DataSource = data;
                this._dpfrm.BindingData(data, this._displayMember, this._valueMember);
                this._dpfrm.UpdateSize(this._dpCtrl.Width);

                //自动搜索 下拉列表绑定的是空表是，文本回写报索引越界。列表绑定数据源后不触发此事件。需要下拉列表重新绑定时触发
                if (this.AutoCompletion)
                {
                    // These assignments go through this control's forwarding properties to
                    // _dpCtrl.
                    this.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                    this.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    this.AutoCompleteCustomSource = this._dpfrm.ItemList;
                }
            }
        }

        #endregion

        public void Test()
        {
            _dpfrm.Test();
        }

        #region 属性

        private string _displayName = string.Empty;

        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// Reading returns the inner control's text. Writing only acts when the text differs: it
        /// assigns the text, which runs validation through TextChanged, then asks the panel to set
        /// its checks from that text. Any exception from either step is discarded, so callers
        /// receive no error.
        /// </summary>
        public override string Text
        {
            get
            {
                return this._dpCtrl.Text;
            }
            set
            {
                try
                {
                    if (this._dpCtrl.Text != value)
                    {
                        this._dpCtrl.Text = value;
                        _dpfrm.TextToCheck();
                    }
                }
                catch (Exception)
                { }
            }
        }

        public DropDownControlButtonFlags VisibleButtons
        {
            // With no inner control the getter reports 0, meaning no buttons.
            get { if (_dpCtrl != null) return _dpCtrl.VisibleButtons; else return 0; }
            set { if (_dpCtrl != null) _dpCtrl.VisibleButtons = value; }
        }

        public ListBox.SelectedObjectCollection SelectedItems
        {
            get { return _dpfrm.SelectedItems; }
        }

        public int MaxDropDownLength
        {
            // Reports 150 when the panel does not exist yet.
            get { if (_dpfrm != null) return _dpfrm.MaxDropDownLength; else return 150; }
            set { if (_dpfrm != null) _dpfrm.MaxDropDownLength = value; }
        }

        private string _defaultText = "--请选择--";
        /// <summary>
        /// Each assignment also writes the new prompt into the box, replacing whatever text is
        /// shown, with validation suppressed.
        /// </summary>
        public string DefaultText
        {
            get { return _defaultText; }
            set
            {
                _defaultText = value;
                this.SetdefaultText();
            }
        }
        #endregion

        #region 事件
        [Description("CheckedValue值改变时发生")]
        public event EventHandler CheckedValueChanged;
        #endregion

        #region EapProperty
        /// <summary>
        /// Defaults to Value, whereas FKConnectProperty defaults to Text.
        /// </summary>
        private ConnectPropertyType connectPropertyType = ConnectPropertyType.Value;

        [Category("数据库关联信息"),
        Description("数据字段关联控件属性")]
        public ConnectPropertyType ConnectProperty
        {
            get { return connectPropertyType; }
            set { connectPropertyType = value; }
        }


        private EapControlSetting eapControlSet = new EapControlSetting();
        /// <summary>
        /// 绑定数据与控件属性
        /// </summary>
        [Category("数据库关联信息"),
        ReadOnly(false),
        TypeConverter(typeof(ExpandConverter))]
        public EapControlSetting EapControlSet
        {
            get { return eapControlSet; }
            set { eapControlSet = value; }
        }

        #endregion

        #region IToolTip Members

        private ImageVisibility _imageVisiable = ImageVisibility.Hide;

        public ImageVisibility ImageVisible
        {
            get { return _imageVisiable; }
            set
            {
                if (_imageVisiable != value)
                {
                    // The new value is passed to the tool tip manager first, so SetIconVisibility
                    // works from the updated state.
                    _imageVisiable = value;
                    if (_tip != null)
                        _tip.ImageVisibility = value;
                    SetIconVisibility();
                }


            }
        }

        private bool _required = false;
        public bool Required
        {
            get
            {
                return _required;
            }
            set
            {
                if (_required != value)
                {
                    _required = value;
                    if (_tip != null)
                        _tip.Required = value;
                    SetIconVisibility();
                }


            }
        }

        /// <summary>
        /// Required takes precedence and shows the warning image. Otherwise ImageVisible Show
        /// displays the tip with no image, and any other value hides it.
        /// </summary>
        private void SetIconVisibility()
        {
            if (Required)
            {
                this._tip.ImageLabel.Image = Properties.Resource.T_warning;
                this._tip.ShowToolTip();
            }
            else
            {
                if (ImageVisible == ImageVisibility.Show)
                {
                    this._tip.ImageLabel.Image = null;
                    this._tip.ShowToolTip();
                }
                else
                    this._tip.HideToolTip();
            }
        }

        private ToolTipManager _tip;


        /// <summary>
        /// Creates the manager from the current image and required values. Calling it again
        /// replaces the existing manager.
        /// </summary>
        public void InitToolTip()
        {
            this._tip = new ToolTipManager(this, _imageVisiable, _required);
        }

        #endregion

        #region IVerify Members

        /// <summary>
        /// True only while SetdefaultText writes the prompt; in that window UpdateState returns
        /// without validating.
        /// </summary>
        private bool _init = false;
        /// <summary>
        /// Maps the result of Verify to a tool tip state: Success gives Right, Empty gives Warning,
        /// and any other result gives Wrong. Verify as written here only returns Success or Empty.
        /// </summary>
        public void UpdateState()
        {
            if (_init) return;
            ValidationResult result = Verify();
            if (result.Valid == ValidType.Success)
            {
                this._tip.State = ToolTipState.Right;
            }
            else if (result.Valid == ValidType.Empty)
            {
                this._tip.State = ToolTipState.Warning;
            }
            else
            {
                this._tip.State = ToolTipState.Wrong;
            }
        }

        private VisualStyle _lyVisualStyle = VisualStyle.Office2007Blue;
        public VisualStyle LYVisualStyle
        {
            get
            {
                return _lyVisualStyle;
            }
            set
            {
                // The value is stored even when the inner control is missing, and it is applied to
                // the control only when the control exists.
                _lyVisualStyle = value;
                if (this._dpCtrl!= null)
                    this._dpCtrl.VisualStyle = value;
            }
        }


        /// <summary>
        /// An empty text or the default prompt text fails, so a required list still showing its
        /// prompt does not pass. With DisplayName "部门" the message is "部门不能为空".
        /// </summary>
        public ValidationResult Verify()
        {
            if (Required)
            {
                // An empty or null DisplayName gives a message of just "不能为空".
                string dispname = string.IsNullOrEmpty(DisplayName) ? string.Empty : DisplayName;
                if (string.IsNullOrEmpty(this._dpCtrl.Text) || this._dpCtrl.Text == _defaultText)
                {
                    string msg = string.Format("{0}不能为空", dispname);
                    this._tip.Message = msg;
                    return ValidationResult.Empty(msg);
                }
            }
            return ValidationResult.Success;

        }

        #endregion

        #region 绑定

        private bool _autoCompletion = false;
        /// <summary>
        /// Turning this on switches the inner control to suggest-and-append from a custom source
        /// but does not fill that source; BindData fills it, so enabling after a bind leaves the
        /// suggestions unchanged until the next bind.
        /// </summary>
        public bool AutoCompletion
        {
            get
            {
                return _autoCompletion;
            }
            set
            {
                if (_autoCompletion != value)
                {
                    _autoCompletion = value;
                    if (_autoCompletion)
                    {
                        this._dpCtrl.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
                        this._dpCtrl.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
                    }
                    else
                    {
                        this._dpCtrl.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
                        this._dpCtrl.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
                    }
                }
            }
        }

        public AutoCompleteStringCollection AutoCompleteCustomSource
        {
            get { if (this._dpCtrl != null) return this._dpCtrl.AutoCompleteCustomSource; else return null; }
            set { if (this._dpCtrl != null) this._dpCtrl.AutoCompleteCustomSource = value; }
        }
        public System.Windows.Forms.AutoCompleteMode AutoCompleteMode
        {
            get { if (this._dpCtrl != null) return this._dpCtrl.AutoCompleteMode; else return AutoCompleteMode.None; }
            set { if (this._dpCtrl != null) this._dpCtrl.AutoCompleteMode = value; }
        }


        public System.Windows.Forms.AutoCompleteSource AutoCompleteSource
        {
            get { if (this._dpCtrl != null) return this._dpCtrl.AutoCompleteSource; else return AutoCompleteSource.None; }
            set { if (this._dpCtrl != null) this._dpCtrl.AutoCompleteSource = value; }
        }

        #endregion

        #region C1DropDown
        /// <summary>
        /// Every member in this region forwards directly to the panel, which owns the list's
        /// selection and check state.
        /// </summary>
        public int SelectedIndex
        {
            get { return _dpfrm.SelectedIndex; }
            set { _dpfrm.SelectedIndex = value; }
        }

        public List<int> CheckedIndexs
        {
            get { return _dpfrm.CheckedIndexs; }
        }

        public object SelectedItem
        {
            get { return _dpfrm.SelectedItem; }
        }

        public List<object> CheckedItems
        {
            get { return _dpfrm.CheckedItems; }
            set { _dpfrm.CheckedItems = value; }
        }

        public object SelectedValue
        {
            get { return _dpfrm.SelectedValue; }
        }

        public List<object> CheckedValues
        {
            get { return _dpfrm.CheckedValues;  }
        }

        //获取逗号分隔字符串
        public string Values
        {
            // Joins the checked values with commas and skips nulls, for example values 1, null and
            // 3 give "1,3".
            get { return ListToString(this.CheckedValues); }
        }

        public object SelectedText
        {
            get { return _dpfrm.SelectedText; }
        }

        public List<object> CheckedTexts
        {
            get { return _dpfrm.CheckedTexts; }
        }

        public void SetCheckedItems(System.Collections.Generic.List<object> valueList)
        {
            // Forwards the list to the panel's SetCheckeItems.
            _dpfrm.SetCheckeItems(valueList);
        }

        public void UnCheckAll()
        {
            _dpfrm.UnCheckAll();
        }

        public void CheckAll()
        {
            _dpfrm.CheckAll();
        }

        #endregion

        #region IResettable Members

        /// <summary>
        /// Only clears the checks through the panel; this method does not itself write the prompt
        /// text back into the box.
        /// </summary>
        public void Reset()
        {
            this.UnCheckAll();
        }

        #endregion

        #region private
        /// <summary>
        /// Copies nothing first; the handler is read and invoked directly only when at least one
        /// subscriber exists.
        /// </summary>
        private void _dpCtrl_DropDownClosed(object sender, DropDownClosedEventArgs e)
        {
            if (CheckedValueChanged != null)
            {
                CheckedValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Does nothing before the inner control exists. The Text setter skips the write when the
        /// text already equals the prompt, and in that case no validation would have run anyway.
        /// </summary>
        private void SetdefaultText()
        {
            if (_dpCtrl == null) return;
            this._init = true;
            this.Text = _defaultText;
            this._init = false;
        }

        /// <summary>
        /// Keeps the drop-down form the same width and height as the docked text box, so the list
        /// opens aligned to it.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_dpfrm != null && _dpCtrl != null) _dpfrm.Size = new Size(_dpCtrl.Width, _dpCtrl.Height);
        }

        private void _dpCtrl_TextChanged(object sender, EventArgs e)
        {
            this.UpdateState();
        }

        /// <summary>
        /// Overridable binding hook that goes through DataSource, so the same-reference and null
        /// rules apply.
        /// </summary>
        protected virtual void BindDropDownList(DataTable dt)
        {
            this.DataSource = dt;
        }

        /// <summary>
        /// Appends each non-null value followed by a comma, then trims trailing commas. For example
        /// "a" and "b" give "a,b," and then "a,b". TrimEnd removes every trailing comma, so a last
        /// value ending in commas also loses them: "x," gives "x".
        /// </summary>
        private string ListToString(List<object> values)
        {
            if (values == null || values.Count < 1)
            {
                return "";
            }
            string result = "";
            foreach (object v in values)
            {
                if (v != null)
                    result += v.ToString() + _spit;
            }
            // Convert.ToChar accepts the separator because it is exactly one character long.
            return result.TrimEnd(System.Convert.ToChar(_spit));
        }
        #endregion

        /// <summary>
        /// Disposes the designer container when one exists, then the base class disposes the child
        /// controls, including _dpCtrl.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs first in the constructor and gives the control its name and a default 150 by 20
        /// size before the inner controls are added.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "LYDropDownList2";
            this.Size = new System.Drawing.Size(150, 20);
            this.ResumeLayout(false);
        }
    }
}
