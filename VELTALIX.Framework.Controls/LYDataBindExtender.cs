/*
 * Lets input controls placed in the designer each carry a column name, then binds all of them to
 * one DataTable in a single call. CanExtend limits which controls get the extra DataMember
 * property. GetDataMember and SetDataMember keep each control's name in a dictionary. BindData
 * wraps the table in a new BindingSource and passes each control, that source and its name to the
 * current binder, which SetDataBinder can replace. FetchData returns the table from the latest
 * BindData call, so it yields null until BindData has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 智能输入控件的绑定数据扩展
    /// </summary>
    [ProvideProperty("DataMember", typeof(Control))]
    [Description("绑定数据到控件的扩展")]
    [Category("MDS扩展")]
    [ToolboxItem(true)]
    public class LYDataBindExtender : Component, IExtenderProvider
    {
        /// <summary>
        /// Placeholder {0} takes the control's Name and {1} takes the column name that was not
        /// found.
        /// </summary>
        private static readonly string Msg_NotMatch = "控件{0}的绑定列{1}不在表格中";


        private BindingSource bindingSource;

        /// <summary>
        /// Holds only non-empty names. A control with no entry reports an empty string, which
        /// matches DefaultValue(""), so the designer does not serialize unset controls.
        /// </summary>
        private Dictionary<Control, string> propertyList = new Dictionary<Control, string>();

        /// <summary>
        /// Starts as the shared default binder. BindData hands every control to whichever binder is
        /// set at the time of the call.
        /// </summary>
        private CYVATRADataBinder dataBinder = CYVATRADataBinder.Default;


        #region 组件设计工具自动生成的字段

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region 构造函数

        public LYDataBindExtender()
        {
            InitializeComponent();
        }

        public LYDataBindExtender(System.ComponentModel.IContainer container)
        {
            ///
            /// 必需的支持以使组件设计器能够正常工作
            ///
            container.Add(this);
            InitializeComponent();
        }

        #endregion

        #region 组件扩展

        /// <summary>
        /// The checks use "is", so a subclass of any listed type, such as a derived TextBox, is
        /// extended as well.
        /// </summary>
        public bool CanExtend(object extendee)
        {
            // 目前主要支持的输入控件
            if (extendee is LYFlexGrid || extendee is LYTextBox2 || extendee is TextBox ||
                extendee is LYDateEdit2 || extendee is DateTimePicker ||
                extendee is LYCombox2 || extendee is ComboBox ||
                extendee is LYCheckBox || extendee is CheckBox ||
                extendee is LYCheckedListBox || extendee is CheckedListBox ||
                extendee is LYLabel || extendee is Label ||
                extendee is LYSelectWindow ||
                extendee is LYMoneyEdit ||
                extendee is LYPhoneNoBlock ||
                extendee is LYDropDownList2)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 获取输入框对应绑定的数据项名称
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        [DefaultValue("")]
        [Category("MDS扩展")]
        [Description("获取或者设置控件的数据成员，对应表格的列名")]
        public string GetDataMember(Control control)
        {
            if (propertyList.ContainsKey(control))
            {
                return propertyList[control];
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 设置输入框对应绑定的数据项名称
        /// </summary>
        /// <param name="control"></param>
        /// <param name="dataMember"></param>
        public void SetDataMember(Control control, string dataMember)
        {
            // 不包含控件,且非空
            if (!propertyList.ContainsKey(control))
            {
                // Setting an empty name on a control with no entry does nothing, so the dictionary
                // never stores empty strings.
                if (!string.IsNullOrEmpty(dataMember))
                {
                    propertyList.Add(control, dataMember);
                }
            }
            else
            {
                // 包含控件但设置为空,则移除控件
                if (string.IsNullOrEmpty(dataMember))
                {
                    propertyList.Remove(control);
                }
                else
                {
                    propertyList[control] = dataMember;
                }
            }
        }

        public void BindData(DataTable dt, bool throwExpWhenDataMemberNotMatch = true)
        {
            // A new source is made on each call, so after a second BindData, FetchData returns the
            // second table.
            bindingSource = new BindingSource();
            bindingSource.DataSource = dt;
            foreach (KeyValuePair<Control, string> property in propertyList)
            {
                // For example, the name "Price" with no such column throws when the flag is true;
                // otherwise that control is silently left unbound. A name with a colon skips the
                // column check and goes to the binder as is.
                if (!dt.Columns.Contains(property.Value) && !property.Value.Contains(":"))
                {
                    if (throwExpWhenDataMemberNotMatch)
                    {
                        // Throwing stops the loop, so controls that come earlier in dictionary
                        // order are already bound.
                        throw new Exception(string.Format(Msg_NotMatch, property.Key.Name, property.Value));
                    }
                }
                else
                {
                    dataBinder.BindControl(property.Key, bindingSource, property.Value);
                }
            }
        }

        public DataTable FetchData()
        {
            if (bindingSource != null)
            {
                return bindingSource.DataSource as DataTable;
            }
            else
            {
                return null;
            }
        }

        public void SetDataBinder(CYVATRADataBinder dataBinder)
        {
            // A null binder is ignored, so the current binder, by default CYVATRADataBinder.Default,
            // stays in use.
            if (dataBinder != null)
            {
                this.dataBinder = dataBinder;
            }
        }

        #endregion

        #region 组件设计工具自动生成的方法

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both constructors call this, so components is set before Dispose can use it.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion

    }
}
