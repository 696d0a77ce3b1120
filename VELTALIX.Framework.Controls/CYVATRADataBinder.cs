/*
 * Connects Windows Forms controls to a BindingSource and picks the bound property from the
 * control's type. The two-parameter BindControl reads each control's Tag as the column name and
 * skips controls whose Tag is null. It also walks into the children of any container that no
 * branch matches. The three-parameter overload takes the column name directly and never recurses.
 * Both overloads hand off to one protected Bind method per control kind, and Default is a shared
 * instance.
 */
namespace VELTALIX.Framework.Controls
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// mds数据绑定器
    /// </summary>
    public class CYVATRADataBinder
    {
        /// <summary>
        /// 提供默认的数据绑定器
        /// </summary>
        public static readonly CYVATRADataBinder Default = new CYVATRADataBinder();

        /// <summary>
        /// Branches are tested in order and the first match wins, so a matched control's own
        /// children are never visited. Only a control that matches no branch and has children is
        /// descended into. For example, a plain Panel holding tagged text boxes binds each box to
        /// the column named in that box's Tag.
        /// </summary>
        public virtual void BindControl(Control ctrl, BindingSource bindingSource)
        {
            if (ctrl is LYFlexGrid)
            {
                if (ctrl.Tag != null)
                {
                    LYFlexGrid grid = ctrl as LYFlexGrid;
                    // The grid binds to the whole data source rather than to the column named in
                    // Tag. The cast throws InvalidCastException unless DataSource is a DataTable.
                    grid.Bind((DataTable)bindingSource.DataSource);
                }
            }
            else if (ctrl is LYTextBox2 || ctrl is TextBox)
            {
                if (ctrl.Tag != null)
                {
                    this.BindTextBox(ctrl, bindingSource, ctrl.Tag.ToString());
                }
            }
            else if (ctrl is LYDateEdit2 || ctrl is DateTimePicker)
            {
                if (ctrl.Tag != null)
                {
                    this.BindDateTime(ctrl, bindingSource, ctrl.Tag.ToString());
                }
            }
            else if (ctrl is LYCombox2 || ctrl is ComboBox)
            {
                if (ctrl.Tag != null)
                {
                    this.BindComboBox(ctrl, bindingSource, ctrl.Tag.ToString());
                }
            }
            else if (ctrl is LYCheckBox || ctrl is CheckBox)
            {
                if (ctrl.Tag != null)
                {
                    this.BindCheckBox(ctrl, bindingSource, ctrl.Tag.ToString());
                }
            }
            else if (ctrl is LYCheckedListBox || ctrl is CheckedListBox)
            {
                if (ctrl.Tag != null)
                {
                    this.BindCheckedListBox(ctrl, bindingSource, ctrl.Tag.ToString());
                }
            }
            else if (ctrl is LYLabel || ctrl is Label)
            {
                if (ctrl.Tag != null)
                {
                    this.BindLabel(ctrl, bindingSource, ctrl.Tag.ToString());
                }
            }
            else if (ctrl is LYSelectWindow)
            {
                if (ctrl.Tag != null)
                {
                    this.BindSelectWindow(ctrl as LYSelectWindow, bindingSource, ctrl.Tag.ToString());
                }
            }
            else if (ctrl is LYMoneyEdit)
            {
                if (ctrl.Tag != null)
                {
                    this.BindMoneyEdit(ctrl, bindingSource, ctrl.Tag.ToString());
                }
            }
            else if (ctrl is LYPhoneNoBlock)
            {
                // Unlike the other branches, this one does not check Tag and binds whenever the
                // control is this type.
                this.BindPhoneNoBlock(ctrl, bindingSource);
            }
            else if (ctrl.HasChildren)
            {
                foreach (Control childControl in ctrl.Controls)
                {
                    this.BindControl(childControl, bindingSource);
                }
            }
        }

        /// <summary>
        /// Uses the same type dispatch as the Tag-driven overload, but no Tag is needed and
        /// containers are not searched. A control that matches no branch is left unchanged.
        /// </summary>
        public virtual void BindControl(Control ctrl, BindingSource bindingSource, string dataMember)
        {
            if (ctrl is LYFlexGrid)
            {
                LYFlexGrid grid = ctrl as LYFlexGrid;
                // dataMember is not used here; the grid always receives the whole DataTable.
                grid.Bind((DataTable)bindingSource.DataSource);
            }
            else if (ctrl is LYTextBox2 || ctrl is TextBox)
            {
                this.BindTextBox(ctrl, bindingSource, dataMember);
            }
            else if (ctrl is LYDateEdit2 || ctrl is DateTimePicker)
            {
                this.BindDateTime(ctrl, bindingSource, dataMember);
            }
            else if (ctrl is LYCombox2 || ctrl is ComboBox)
            {
                this.BindComboBox(ctrl, bindingSource, dataMember);
            }
            else if (ctrl is LYCheckBox || ctrl is CheckBox)
            {
                this.BindCheckBox(ctrl, bindingSource, dataMember);
            }
            else if (ctrl is LYCheckedListBox || ctrl is CheckedListBox)
            {
                this.BindCheckedListBox(ctrl, bindingSource, dataMember);
            }
            else if (ctrl is LYLabel || ctrl is Label)
            {
                this.BindLabel(ctrl, bindingSource, dataMember);
            }
            else if (ctrl is LYSelectWindow)
            {
                this.BindSelectWindow(ctrl as LYSelectWindow, bindingSource, dataMember);
            }
            else if (ctrl is LYMoneyEdit)
            {
                this.BindMoneyEdit(ctrl, bindingSource, dataMember);
            }
            else if (ctrl is LYPhoneNoBlock)
            {
                this.BindPhoneNoBlock(ctrl, bindingSource);
            }
        }

        protected virtual void BindPhoneNoBlock(Control control, BindingSource bindingSource)
        {
            LYPhoneNoBlock phoneNo = control as LYPhoneNoBlock;
            // Passes the BindingSource's underlying DataSource object, not the BindingSource
            // itself, and uses no column name.
            phoneNo.DataSource = bindingSource.DataSource;
        }

        protected virtual void BindTextBox(Control control, BindingSource bindingSource, string dataMember)
        {
            control.Binding(() => 
            {
                // Clearing first lets a control be bound again. Windows Forms throws
                // ArgumentException when a second binding targets the same property.
                control.DataBindings.Clear();
                // true enables formatting, so the column value is converted to the property's type
                // through the binding's format and parse steps instead of being assigned raw.
                control.DataBindings.Add("Text", bindingSource, dataMember, true);
            });
        }

        protected virtual void BindMoneyEdit(Control control, BindingSource bindingSource, string dataMember)
        {
            control.Binding(() => 
            {
                control.DataBindings.Clear();
                // Numeric and date controls bind Value rather than Text, so the column's typed
                // value is exchanged.
                control.DataBindings.Add("Value", bindingSource, dataMember, true);
            });
        }

        protected virtual void BindDateTime(Control control, BindingSource bindingSource, string dataMember)
        {
            control.Binding(() => 
            {
                control.DataBindings.Clear();
                control.DataBindings.Add("Value", bindingSource, dataMember, true);
            });
        }

        protected virtual void BindComboBox(Control control, BindingSource bindingSource, string dataMember)
        {
            control.Binding(() => 
            {
                control.DataBindings.Clear();
                // Binding SelectedValue means the column holds the item's value member, not its
                // displayed text.
                control.DataBindings.Add("SelectedValue", bindingSource, dataMember, true);
            });
        }

        protected virtual void BindCheckBox(Control control, BindingSource bindingSource, string dataMember)
        {
            control.Binding(() => 
            {
                control.DataBindings.Clear();
                control.DataBindings.Add("Checked", bindingSource, dataMember, true);
            });
        }

        protected virtual void BindCheckedListBox(Control control, BindingSource bindingSource, string dataMember)
        {
            control.Binding(() =>
            {
                control.DataBindings.Clear();
                // Like the combo box, the checked list binds SelectedValue rather than its set of
                // checked items.
                control.DataBindings.Add("SelectedValue", bindingSource, dataMember, true);
            });
        }

        protected void BindLabel(Control control, BindingSource bindingSource, string dataMember)
        {
            control.Binding(() =>
            {
                control.DataBindings.Clear();
                control.DataBindings.Add("Text", bindingSource, dataMember, true);
            });
        }

        protected virtual void BindSelectWindow(LYSelectWindow control, BindingSource bindingSource, string dataMember)
        {
            control.Binding(() =>
            {
                control.DataBindings.Clear();
                // A data member of the form "IdColumn:NameColumn" binds Value and Text to separate
                // columns. Without a colon, both properties bind to the same column.
                if (dataMember.Contains(":"))
                {
                    // Both sides of the colon must be non-empty, because RemoveEmptyEntries drops
                    // blank parts: "Id:" yields one entry and ids[1] throws
                    // IndexOutOfRangeException. Anything after a second colon is ignored. Example:
                    // " DeptId : DeptName " binds Value to DeptId and Text to DeptName after Trim.
                    string[] ids = dataMember.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                    control.DataBindings.Add("Value", bindingSource, ids[0].Trim(), true);
                    control.DataBindings.Add("Text", bindingSource, ids[1].Trim(), true);
                }
                else
                {
                    control.DataBindings.Add("Value", bindingSource, dataMember, true);
                    control.DataBindings.Add("Text", bindingSource, dataMember, true);
                }
            });
        }
    }
}
