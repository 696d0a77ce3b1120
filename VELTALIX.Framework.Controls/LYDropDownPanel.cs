/*
 * A drop-down form from the C1 input library that hosts a CheckedListBox for picking several items
 * from a DataTable or any IEnumerable. BindingData fills the list from the DisplayMember column or
 * property, or falls back to the first column or the item itself. It keeps the source in _dt or
 * _lst, and _type chooses which of the two the index-based getters read. The Selected properties
 * map the highlighted index back to a row, a ValueMember value or a DisplayMember value, and the
 * Checked properties do the same for the ticked indices. Opening the panel ticks the items named
 * in the owner's text, and highlight changes or the CheckAll, UnCheckAll and SetCheckeItems
 * methods write the ticked texts back to the owner C1TextBox.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Input;
using System.Collections;
using System.ComponentModel;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 下拉面板
    /// </summary>
    public class LYDropDownPanel : DropDownForm, ILYCheckList<object, object, object>
    {
        /// <summary>
        /// Default maximum height
        /// </summary>
        public const int MaxLength = 150;

        /// <summary>
        /// 绑定数据类型
        /// </summary>
        private enum _dataType
        {
            /// <summary>
            /// 数据表
            /// </summary>
            DataTable,
            /// <summary>
            /// 集合（默认识别IEnumerable）
            /// </summary>
            List,
            /// <summary>
            /// 其他（符合IEnumerable接口的类型，转为集合List类型）
            /// </summary>
            Other
        }

        /// <summary>
        /// Default ItemHeight
        /// </summary>
        private const int itemHeight = 20;
        /// <summary>
        /// Its Items hold display values only, in the same order as the source, so a list index is
        /// also an index into _dt or _lst.
        /// </summary>
        private CheckedListBox checkedListBox1;

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent wires SelectedIndexChanged to CheckToText and the form's Open event
        /// to TextToCheck.
        /// </summary>
        public LYDropDownPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.CheckOnClick = true;
            this.checkedListBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.Location = new System.Drawing.Point(0, 0);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new System.Drawing.Size(195, 238);
            this.checkedListBox1.TabIndex = 0;
            this.checkedListBox1.SelectedIndexChanged += new System.EventHandler(this.checkedListBox1_SelectedIndexChanged);
            // 
            // LYDropDownPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(195, 238);
            this.Controls.Add(this.checkedListBox1);
            this.Name = "LYDropDownPanel";
            this.Text = "TabbedLists";
            this.PostChanges += new System.EventHandler(this.CheckedListBox_PostChanges);
            this.Open += new System.EventHandler(this.CheckedListBox_Open);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 下项集合数据类型
        /// </summary>
        private _dataType _type = _dataType.Other;

        /// <summary>
        /// 自动搜索项列表集合
        /// </summary>
        private AutoCompleteStringCollection _itemList;

        /// <summary>
        /// get類型ItemList
        /// </summary>
        public AutoCompleteStringCollection ItemList
        {
            get
            {
                // Created on first use; BindingData clears it and refills it with the ToString of
                // each displayed value, in list order.
                if (this._itemList == null)
                {
                    this._itemList = new AutoCompleteStringCollection();
                }
                return this._itemList;
            }
        }
        /// <summary>
        /// 選擇項(簽名擋用)
        /// </summary>
        public ListBox.SelectedObjectCollection SelectedItems
        {
            get
            {
                // Returns the list box's own collection of highlighted entries, which are display
                // values rather than source rows.
                return checkedListBox1.SelectedItems;
            }
        }

        /// <summary>
        /// 下项列表最大张开高度
        /// </summary>
        private int _maxDropDownLength = MaxLength;
        /// <summary>
        /// 下项列表最大张开高度
        /// </summary>
        public int MaxDropDownLength
        {
            // Caps the height that UpdateSize gives the panel; it starts at MaxLength, which is
            // 150.
            get { return _maxDropDownLength; }
            set { _maxDropDownLength = value; }
        }

        /// <summary>
        /// 下项单一项列表高度
        /// </summary>
        private int _itemHeight;
        /// <summary>
        /// 下项单一项列表高度
        /// </summary>
        public int ItemHeight
        {
            // UpdateSize sizes rows by the constant itemHeight of 20, not by this value.
            get { return _itemHeight; }
            set { _itemHeight = value; }
        }

        /// <summary>
        /// 获取集合项
        /// </summary>
        /// <returns></returns>
        private object getItem(int index)
        {
            // Returns a DataRow for a table, or the enumerated element for a list; an index at or
            // past the end, or the Other state, gives null.
            switch (_type)
            {
                case _dataType.DataTable:
                    if (_dt != null && _dt.Rows.Count > index)
                    {
                        return _dt.Rows[index];
                    }
                    break;
                case _dataType.List:
                    if (_lst != null && _lst.Count() > index)
                    {
                        return _lst.GetItem(index);
                    }
                    break;
                case _dataType.Other:
                    break;
            }

            return null;
        }

        /// <summary>
        /// 获取键值
        /// </summary>
        /// <returns></returns>
        private object getKey(int index)
        {
            // Reads the ValueMember of the entry, with the fallbacks of getSelectedValueOrKey.
            return getSelectedValueOrKey(index, _valueMember);
        }

        /// <summary>
        /// 获取标识
        /// </summary>
        /// <returns></returns>
        private object getText(int index)
        {
            // Reads the DisplayMember of the entry, with the same fallbacks as getKey.
            return getSelectedValueOrKey(index, _displayMember);
        }

        /// <summary>
        /// 获取选择的键值和标识
        /// </summary>
        /// <param name="index"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        private object getSelectedValueOrKey(int index, string field)
        {
            // SelectedIndex is -1 when nothing is highlighted, so that case returns null before
            // any lookup.
            if (index < 0) return null;
            switch (_type)
            {
                case _dataType.DataTable:
                    if (_dt != null && _dt.Rows.Count > index)
                    {
                        // A missing column falls back to column 0: with ValueMember "Id" and
                        // columns Name and Code, the Name value is returned. A table with no
                        // columns gives null.
                        if (_dt.Columns.Contains(field)) return _dt.Rows[index][field];
                        else if (_dt.Columns.Count > 0) return _dt.Rows[index][0];
                        else return null;
                    }
                    break;
                case _dataType.List:
                    if (_lst != null && _lst.Count() > index)
                    {
                        object obj = _lst.GetItem(index);
                        // When Contains reports no member named field, the element itself is
                        // returned, so a list of plain strings gives the string as both key and
                        // text.
                        if (obj.Contains(field)) return obj.GetPropertyValue(field);
                        else return obj;
                    }
                    break;
                case _dataType.Other:
                    break;
            }

            return null;
        }

        /// <summary>
        /// 获取一组集合项
        /// </summary>
        /// <returns></returns>
        private List<object> getItems(List<int> indexs)
        {
            // A null or empty index list gives null, not an empty list, so CheckedItems,
            // CheckedValues and CheckedTexts return null when nothing is ticked.
            if (indexs == null || indexs.Count < 1) return null;
            switch (_type)
            {
                case _dataType.DataTable:
                    List<object> listDT = new List<object>();
                    if (_dt != null)
                    {
                        foreach (int index in indexs)
                        {
                            var Row = index;
                            // Indexes past the row count are skipped, so the result can be shorter
                            // than the index list.
                            if (_dt.Rows.Count > Row)
                            {
                                listDT.Add(_dt.Rows[Row]);
                            }
                        }
                    }
                    // The table case returns a list even when _dt is null, while the List case
                    // returns null when _lst is null.
                    return listDT;
                case _dataType.List:
                    if (_lst != null)
                    {
                        List<object> listlst = new List<object>();
                        foreach (int index in indexs)
                        {
                            var Row = index;
                            if (_lst.Count() > Row)
                            {
                                listlst.Add(_lst.GetItem(Row));
                            }
                        }
                        return listlst;
                    }
                    else
                    {
                        return null;
                    }
                case _dataType.Other:
                    break;
            }

            return null;
        }

        /// <summary>
        /// 获取一组键值
        /// </summary>
        /// <returns></returns>
        private List<object> getValues(List<int> indexs)
        {
            // Collects the ValueMember of each ticked entry through getCheckedValueOrKeys.
            return getCheckedValueOrKeys(indexs, _valueMember);
        }

        /// <summary>
        /// 获取一组标识
        /// </summary>
        /// <returns></returns>
        private List<object> getTexts(List<int> indexs)
        {
            // Collects the DisplayMember of each ticked entry through getCheckedValueOrKeys.
            return getCheckedValueOrKeys(indexs, _displayMember);
        }

        /// <summary>
        /// 获取选择的一组键值和标识
        /// </summary>
        /// <param name="indexs"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        private List<object> getCheckedValueOrKeys(List<int> indexs, string field)
        {
            if (indexs == null || indexs.Count < 1) return null;
            switch (_type)
            {
                case _dataType.DataTable:
                    List<object> listDT = new List<object>();
                    if (_dt != null)
                    {
                        foreach (int index in indexs)
                        {
                            var Row = index;
                            if (_dt.Rows.Count > Row)
                            {
                                // Uses the same column fallback as the single-entry case; a table
                                // without columns adds nothing for that index.
                                if (_dt.Columns.Contains(field)) { listDT.Add(_dt.Rows[Row][field]); }
                                else if (_dt.Columns.Count > 0) { listDT.Add(_dt.Rows[Row][0]); }
                            }
                        }
                    }
                    return listDT;
                case _dataType.List:
                    if (_lst != null)
                    {
                        List<object> listlst = new List<object>();
                        foreach (int index in indexs)
                        {
                            var Row = index;
                            if (_lst.Count() > Row)
                            {
                                object obj = _lst.GetItem(Row);
                                // An element without the member is added whole, just as
                                // getSelectedValueOrKey returns it.
                                if (obj.Contains(field)) listlst.Add(obj.GetPropertyValue(field));
                                else listlst.Add(obj);
                            }
                        }
                        return listlst;
                    }
                    else
                    {
                        return null;
                    }
                case _dataType.Other:
                    break;
            }

            return null;
        }

        /// <summary>
        /// 是否根据控件的Text属性，自动设置checkBox的显示
        /// </summary>
        private bool _updateTag = true;

        /// <summary>
        /// 绑定数据
        /// </summary>
        /// <param name="data">数据源</param>
        private void BindingData(object data)
        {
            // Clearing comes first, so a null source leaves an empty list; in that case _type, _dt
            // and _lst keep their old values and the panel is not resized.
            this.checkedListBox1.Items.Clear();
            this.ItemList.Clear();
            if (data == null) return;
            if (data is DataTable)
            {
                _type = _dataType.DataTable;
                _lst = null;
                _dt = data as DataTable;
                // An empty table records _type and _dt but returns before UpdateSize, so the panel
                // keeps its earlier height.
                if (_dt == null || _dt.Rows.Count < 1) return;
                if (_dt.Columns.Contains(_displayMember))
                {
                    for (int i = 0; i < _dt.Rows.Count; i++)
                    {
                        // A DBNull cell is added as the DBNull value itself, and as an empty
                        // string in ItemList.
                        checkedListBox1.Items.Add(_dt.Rows[i][_displayMember]);
                        this.ItemList.Add(_dt.Rows[i][_displayMember].ToString());
                    }
                }
                else if (_dt.Columns.Count > 0)
                {
                    for (int i = 0; i < _dt.Rows.Count; i++)
                    {
                        checkedListBox1.Items.Add(_dt.Rows[i][0]);
                        this.ItemList.Add(_dt.Rows[i][0].ToString());
                    }
                }
            }
            else if (data is IEnumerable)
            {
                _type = _dataType.List;
                _dt = null;
                _lst = data as IEnumerable;
                foreach (object item in _lst)
                {
                    if (item.Contains(_displayMember))
                    {
                        // A null member value is shown as an empty string, so the ToString that
                        // follows cannot fail.
                        object obj = item.GetPropertyValue(_displayMember) ?? string.Empty;
                        checkedListBox1.Items.Add(obj);
                        this.ItemList.Add(obj.ToString());
                    }
                    else
                    {
                        // Elements without the DisplayMember member are shown through their own
                        // ToString.
                        checkedListBox1.Items.Add(item);
                        this.ItemList.Add(item.ToString());
                    }
                }
            }
            else
            {
                // Data that is neither a table nor enumerable leaves no source, so every getter
                // returns null and DataSource then reads back as null rather than the object that
                // was assigned.
                _type = _dataType.List;
                _dt = null;
                _lst = null;
            }
            // Recomputes the height from the new item count at the current width.
            UpdateSize(Width);
        }

        /// <summary>
        /// 测试
        /// </summary>
        public void Test()
        {
            // With 12 items at the default cap, this shows "150:12", because 12 × 20 = 240 is
            // capped to 150.
            MessageBox.Show(this.Height.ToString() + ":" + this._itemList.Count.ToString());
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        /// <param name="data">数据源</param>
        /// <param name="displayMember">显示属性名</param>
        /// <param name="valueMember">绑定属性名</param>
        public void BindingData(object data, string displayMember, string valueMember)
        {
            // Both members are stored before binding because BindingData reads them; setting
            // DisplayMember and ValueMember one by one would rebind after each change, while this
            // binds once.
            this._valueMember = valueMember;
            this._displayMember = displayMember;
            this._data = data;
            BindingData(data);
        }

        /// <summary>
        /// 更新列表大小
        /// </summary>
        public void UpdateSize(int width)
        {
            // Each row is 20 pixels: 5 items give 100, 10 items give 200, which is capped to 150,
            // exactly one item gives a fixed 30, and an empty list gives 0.
            int height = itemHeight * checkedListBox1.Items.Count;
            if(checkedListBox1.Items.Count == 1)
                height = 30;
            else
                height = height < MaxDropDownLength ? height : MaxDropDownLength;
            // Setting Size can raise OnResize, which calls UpdateSize again with the same width;
            // that second pass computes the same size, so the sizing settles.
            Size = new Size(width, height);
            checkedListBox1.Size = new Size(width, height);
        }

        /// <summary>
        /// Whatever size is requested, the height is recomputed from the item count and only the
        /// width is kept.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateSize(Width);
        }

        /// <summary>
        /// 选择项索引
        /// </summary>
        public int SelectedIndex
        {
            // This is the highlighted row and is separate from the tick states; setting it raises
            // SelectedIndexChanged, which in turn runs CheckToText.
            get { return checkedListBox1.SelectedIndex; }
            set { checkedListBox1.SelectedIndex = value; }
        }

        /// <summary>
        /// 检选项索引
        /// </summary>
        private List<int> _checkedIndexs;
        /// <summary>
        /// 检选项索引
        /// </summary>
        public List<int> CheckedIndexs
        {
            get
            {
                // The same list instance is cleared and refilled on each read, so a list taken
                // earlier changes on the next read; copy it to keep its contents.
                if (_checkedIndexs == null) { _checkedIndexs = new List<int>(); }
                _checkedIndexs.Clear();
                if (checkedListBox1.CheckedIndices.Count > 0)
                {
                    for (int i = 0; i < checkedListBox1.CheckedIndices.Count; i++)
                    {
                        _checkedIndexs.Add(checkedListBox1.CheckedIndices[i]);
                    }
                }
                return _checkedIndexs;
            }
        }

        /// <summary>
        /// 选择项数据
        /// </summary>
        public object SelectedItem
        {
            get
            {
                // Maps the highlighted index to a row or element through getItem.
                return getItem(SelectedIndex);
            }
        }

        /// <summary>
        /// 检选项数据集合
        /// </summary>
        public List<object> CheckedItems
        {
            get
            {
                // Null when nothing is ticked, because getItems returns null for an empty index
                // list.
                return getItems(CheckedIndexs);
            }
            set
            {
                // Matches values by their ValueMember column, or the rows themselves; see SetCheckeItems.
                SetCheckeItems(value);
            }
        }

        /// <summary>
        /// 选择项键值
        /// </summary>
        public object SelectedValue
        {
            get
            {
                return getKey(SelectedIndex);
            }
        }

        /// <summary>
        /// 检选项键值集合
        /// </summary>
        public List<object> CheckedValues
        {
            get
            {
                // Null when nothing is ticked; otherwise one ValueMember value for each ticked
                // index.
                return getValues(CheckedIndexs);
            }
        }

        /// <summary>
        /// 选择项标识
        /// </summary>
        public object SelectedText
        {
            get
            {
                return getText(SelectedIndex);
            }
        }

        /// <summary>
        /// 检选项标识集合
        /// </summary>
        public List<object> CheckedTexts
        {
            get
            {
                // Null when nothing is ticked; otherwise one DisplayMember value for each ticked
                // index.
                return getTexts(CheckedIndexs);
            }
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        private object _data;
        /// <summary>
        /// 绑定数据
        /// </summary>
        private DataTable _dt;
        /// <summary>
        /// 绑定数据
        /// </summary>
        private IEnumerable _lst;
        /// <summary>
        /// 绑定数据
        /// </summary>
        public object DataSource
        {
            get
            {
                // The raw _data is returned only while _type is still Other, which holds until the
                // first non-null binding.
                switch (_type)
                {
                    case _dataType.DataTable:
                        return _dt;
                    case _dataType.List:
                        return _lst;
                    case _dataType.Other:
                        break;
                }
                return _data;
            }
            set
            {
                // The check compares references, so assigning the same DataTable again after
                // editing its rows does not rebind; BindingData(data, display, value) always
                // rebinds.
                if (_data != value)
                {
                    _data = value;
                    BindingData(_data);
                }
            }
        }

        /// <summary>
        /// 绑定属性名
        /// </summary>
        private string _valueMember;
        /// <summary>
        /// 绑定属性名
        /// </summary>
        public string ValueMember
        {
            get { return _valueMember; }
            set
            {
                if (_valueMember != value)
                {
                    // Rebinding rebuilds the list from _data, so all ticks are lost.
                    _valueMember = value;
                    BindingData(_data);
                }
            }
        }

        /// <summary>
        /// 显示属性名
        /// </summary>
        private string _displayMember;
        /// <summary>
        /// 显示属性名
        /// </summary>
        public string DisplayMember
        {
            get { return _displayMember; }
            set
            {
                if (_displayMember != value)
                {
                    _displayMember = value;
                    BindingData(_data);
                }
            }
        }

        /// <summary>
        /// Runs when the drop-down opens, so the ticks follow the owner's current text.
        /// </summary>
        private void CheckedListBox_Open(object sender, EventArgs e)
        {
            this.TextToCheck();
        }

        public void TextToCheck()
        {
            // All spaces are removed from the owner text, which is then wrapped in commas, so an
            // item matches only as a whole entry. For example, "A, B" becomes ",A,B,", which
            // checks A and B but not AB. Item texts have their spaces removed too, so an item
            // containing a space still matches.
            string strContorlText = ((Control)this.OwnerControl).Text;

            if (_updateTag)
            {
                string strContorlText2 = "," + strContorlText.Replace(" ", "") + ",";
                int lastIndex = -1;
                for (int i = 0; i < checkedListBox1.Items.Count; i++)
                {
                    string strSItemText = checkedListBox1.Items[i].ToString().Replace(" ", "");

                    if (strContorlText2.Contains("," + strSItemText + ","))
                    {
                        checkedListBox1.SetItemChecked(i, true);
                        // The last matching item ends up highlighted once the loop is done.
                        lastIndex = i;
                    }
                    else
                    {
                        // Items not named in the text are unticked, so ticks made before opening
                        // do not survive.
                        checkedListBox1.SetItemChecked(i, false);
                    }
                }
                // When the index changes, this raises SelectedIndexChanged, which rewrites the
                // owner text through CheckToText after all checks are set.
                if (lastIndex >= 0) checkedListBox1.SelectedIndex = lastIndex;
            }
        }

        private void CheckedListBox_PostChanges(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// The owner text is rebuilt when the highlighted index changes, not from a tick-state
        /// event.
        /// </summary>
        private void checkedListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.CheckToText();
        }

        private void CheckToText()
        {
            string strControlText = "";
            // Joins the ticked display values: ticking A and C builds "A, C, ", and the trailing
            // ", " is removed to leave "A, C"; no ticks give "".
            foreach (object str in  checkedListBox1.CheckedItems)
            {
                strControlText = strControlText + str + ", ";
            }
            if (strControlText.Length > 0)
                strControlText = strControlText.Remove(strControlText.LastIndexOf(','), 2);

            ((C1TextBox)OwnerControl).Value = strControlText;
        }

        /// <summary>
        /// 取消全部选项
        /// </summary>
        public void UnCheckAll()
        {
            // Unticks every item and then rewrites the owner text once.
            Checked(false);
        }

        /// <summary>
        /// 全部选中
        /// </summary>
        public void CheckAll()
        {
            // Ticks every item and then rewrites the owner text once.
            Checked(true);
        }

        /// <summary>
        /// 设置选中状态
        /// </summary>
        /// <param name="tag"></param>
        private void Checked(bool tag)
        {
            // On an empty list this returns early, and the owner text is left unchanged.
            if (checkedListBox1 == null || checkedListBox1.Items.Count < 1) return;
            for (int i = 0; i < checkedListBox1.Items.Count; i++)
            {
                checkedListBox1.SetItemChecked(i, tag);
            }
            this.CheckToText();
        }


        public void SetCheckeItems(List<object> valueList)
        {
            // This only adds checks, so items already checked stay checked. Each item's key (its
            // ValueMember) is read from the table or the list source. Values are compared by
            // ToString, so an int 5 matches "5"; a row or object that is the item itself, as
            // CheckedItems returns them, checks that item too.
            if (valueList == null || checkedListBox1 == null || checkedListBox1.Items.Count < 1) return;
            for (int i = 0; i < checkedListBox1.Items.Count; i++)
            {
                // Every item is compared with every value, so the work grows with the item count
                // times the value count.
                for (int j = 0; j < valueList.Count; j++)
                {
                    if (Convert.ToString(getKey(i)) == valueList[j].ToString() || Equals(getItem(i), valueList[j])) checkedListBox1.SetItemChecked(i, true);
                }
            }
            // The owner text is written once, after all ticks are set.
            CheckToText();
        }
    }
}
