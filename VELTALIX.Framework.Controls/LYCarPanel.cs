/*
 * A drop-down form for a C1 input control that shows a checked list bound to a DataTable or any
 * IEnumerable, and writes the checked items' texts back to its owner text box. Binding records the
 * source kind in _type and fills the list in source order, so a list index is also a row or
 * element index, and the item, value and text getters map list indices back to the source through
 * it. DisplayMember picks what is shown and ValueMember what counts as the key; each falls back to
 * column 0, or to the whole element, when absent. Checking through the list, CheckAll, UnCheckAll,
 * SetCheckeItems and SetCheckedItems all end in CheckToText, which rewrites the owner's Value. A
 * "全部" item at index 0 works as a toggle for all other items.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1Input;
using System.Collections.Generic;

namespace VELTALIX.Framework.Controls
{
    public partial class LYCarPanel : C1.Win.C1Input.DropDownForm, ILYCheckList<object, object, object>
    {

        /// <summary>
        /// Used by the designer as the form's default width and here as the initial cap on
        /// drop-down height.
        /// </summary>
        public const int MaxLength = 150;
        //列表每行的高度
        private const int itemHeight = 20;
        //文本框记忆功能
        AutoCompleteStringCollection _itemList;
        //最大下拉高度
        int _maxDropDownLength = MaxLength;
        //列表每行的高度
        int _itemHeight;

        //编辑更改Tag
        private bool _updateTag = true;


        //选择索引集合
        List<int> _checkedIndexs;


        /// <summary>
        /// The raw source is kept so that a change to ValueMember or DisplayMember can bind it
        /// again.
        /// </summary>
        object _data;
        DataTable _dt;
        IEnumerable _lst;
        string _valueMember;
        string _displayMember;

        /// <summary>
        /// Stays Other until the first non-null bind; after that it decides whether lookups read
        /// _dt or _lst.
        /// </summary>
        private dataType _type = dataType.Other;

        enum dataType : int
        {
            DataTable, List, Other
        }

        public LYCarPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lazily created; BindingData clears it and refills it with the same texts the list shows,
        /// in the same order.
        /// </summary>
        public AutoCompleteStringCollection ItemList
        {
            get
            {
                if (_itemList == null)
                {
                    _itemList = new AutoCompleteStringCollection();
                }
                return _itemList;
            }
        }

        /// <summary>
        /// Returns the highlighted entries, not the checked ones; checked entries come from
        /// CheckedIndexs.
        /// </summary>
        public ListBox.SelectedObjectCollection SelectedItems
        {
            get
            {
                return checkedListBox1.SelectedItems;
            }
        }

        /// <summary>
        /// Read by UpdateSize as the cap on the form's height in pixels.
        /// </summary>
        public int MaxDropDownLength
        {
            get { return _maxDropDownLength; }
            set { _maxDropDownLength = value; }
        }

        public int ItemHeight
        {
            get { return _itemHeight; }
            set { _itemHeight = value; }
        }

        #region 扩展

        /// <summary>
        /// 获取选中项对象
        /// </summary>
        /// <param name="index">获取项的索引</param>
        /// <returns></returns>
        private object getItem(int index)
        {
            // The list holds one entry per row or element in source order, so the list index is
            // the source index; Other mode and indices past the end give null.
            switch (_type)
            {
                case dataType.DataTable:
                    if (_dt != null && _dt.Rows.Count > index)
                    {
                        return _dt.Rows[index];
                    }
                    break;
                case dataType.List:
                    if (_lst != null && _lst.Count() > index)
                    {
                        return _lst.GetItem(index);
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// 获取选中项Key对象
        /// </summary>
        /// <param name="index">获取项的索引</param>
        /// <returns></returns>
        private object getKey(int index)
        {
          return  getSelectedValueOrKey(index,_valueMember);
        }
         

        /// <summary>
        /// 获取选中项Text对象
        /// </summary>
        /// <param name="index">获取项的索引</param>
        /// <returns></returns>
        private object getText(int index)
        {
          return  getSelectedValueOrKey(index,_displayMember);
        }

        /// <summary>
        /// 获取选中项Key对象
        /// </summary>
        /// <param name="index">获取项的索引</param>
        /// <returns></returns>
        private object getSelectedValueOrKey(int index,string field)
        {
            // SelectedIndex is -1 when nothing is highlighted, and that case ends here as null.
            if (index < 0) return null;

            switch (_type)
            {
                case dataType.DataTable:
                    if (_dt != null && _dt.Rows.Count > index)
                    {
                        // A missing field falls back to column 0, which matches the column
                        // BindingData shows in that case; a table without columns yields null.
                        if (_dt.Columns.Contains(field)) return _dt.Rows[index][field];
                        else if (_dt.Columns.Count > 0) return _dt.Rows[index][0];
                        return null;
                    }
                    break;
                case dataType.List:
                    if (_lst != null && _lst.Count() > index)
                    {
                       object obj = _lst.GetItem(index);
                       // If the element doesn't report the field through Contains, the element
                       // itself is returned as the value.
                       if (obj.Contains(field)) return obj.GetPropertyValue(field);
                       return obj;
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// 获取选中项集合对象
        /// </summary>
        /// <param name="indexs">选中项索引集合</param>
        /// <returns></returns>
        private List<object> getItems(List<int> indexs)
        {
            // No indices gives null rather than an empty list, so CheckedItems returns null when
            // nothing is checked.
            if (indexs == null || indexs.Count < 1) return null;

            List<object> lt = null;
            int vIndex = 0;
            switch (_type)
            {
                // Table mode always returns a list, empty when _dt is null; list mode returns null
                // when _lst is null. Indices past the end are skipped, so the result can be
                // shorter than the input.
                case dataType.DataTable:
                    lt = new List<object>();
                    if (_dt != null)
                    {
                        foreach (var item in indexs)
                        {
                            vIndex = item;
                            if (_dt.Rows.Count > vIndex)
                            {
                                lt.Add(_dt.Rows[vIndex]);
                            }
                        }
                    }
                    break;
                case dataType.List:
                    if (_lst != null)
                    {
                        lt = new List<object>();
                        foreach (var item in indexs)
                        {
                           vIndex=item;
                            if (_lst.Count() > vIndex)
                            {
                                lt.Add(_lst.GetItem(vIndex));
                            }
                        }
                    }
                    break;
            }
            return lt;
        }

        /// <summary>
        /// 获取所有选中值集合
        /// </summary>
        /// <param name="indexs">选中项索引集合</param>
        /// <returns></returns>
        private List<object> getValues(List<int> indexs)
        {
            return getCheckedValueOrKeys(indexs,_valueMember);
        }

        /// <summary>
        /// 获取所有选中Text集合
        /// </summary>
        /// <param name="indexs">选中项索引集合</param>
        /// <returns></returns>
        private List<object> getTexts(List<int> indexs)
        {
            return getCheckedValueOrKeys(indexs,_displayMember);
        }

        /// <summary>
        /// 获取所有选中值或key值集合
        /// </summary>
        /// <param name="indexs">选中项索引集合</param>
        /// <returns></returns>
        private List<object> getCheckedValueOrKeys(List<int> indexs,string field)
        {
            // Same shape as getItems: null for no indices, out-of-range indices skipped, at most
            // one entry per index; CheckedValues and CheckedTexts return null when nothing is
            // checked.
            if (indexs == null || indexs.Count < 1) return null;

            List<object> lt = null;
            int vIndex = 0;
            switch (_type)
            {
                case dataType.DataTable:
                    lt = new List<object>();
                    if (_dt != null)
                    {
                        foreach (var item in indexs)
                        {
                            vIndex = item;
                            if (_dt.Rows.Count > vIndex)
                            {
                                // For each row the named column is used when present, else column
                                // 0; a table with no columns adds nothing.
                                if (_dt.Columns.Contains(field))
                                {
                                    lt.Add(_dt.Rows[vIndex][field]);
                                }
                                else if (_dt.Columns.Count > 0)
                                {
                                    lt.Add(_dt.Rows[vIndex][0]);
                                }
                            }
                        }
                    }
                    break;
                case dataType.List:
                    if (_lst != null)
                    {
                        lt = new List<object>();
                        foreach (var item in indexs)
                        {
                            vIndex = item;
                            if (_lst.Count() > vIndex)
                            {
                                object obj = _lst.GetItem(vIndex);
                                if (obj.Contains(field))
                                    lt.Add(obj.GetPropertyValue(field));
                                else lt.Add(obj);
                            }
                        }
                    }
                    break;
            }
            return lt;
        }

        #endregion 扩展

        /// <summary>
        /// 绑定数据源
        /// </summary>
        /// <param name="data"></param>
        private void BindingData(object data)
        {
            // Both collections are emptied first, so binding again drops every check; a null
            // source leaves them empty and returns before _type or the size changes.
            checkedListBox1.Items.Clear();
            ItemList.Clear();
            if (data == null) return;

            if (data is DataTable)
            {
                _type = LYCarPanel.dataType.DataTable;
                _lst = null;
                _dt = data as DataTable;
                if (_dt == null || _dt.Rows.Count < 1) return;
                // With columns Id and Name and DisplayMember "Name", rows (1, "A") and (2, "B")
                // show A and B; without a Name column the Id values are shown.
                if (_dt.Columns.Contains(_displayMember))
                {
                    for (int i = 0; i < _dt.Rows.Count; i++)
                    {
                        checkedListBox1.Items.Add(_dt.Rows[i][_displayMember]);
                        ItemList.Add(_dt.Rows[i][_displayMember].ToString());

                    }
                }
                else if (_dt.Columns.Count > 0)
                {
                    for (int i = 0; i < _dt.Rows.Count; i++)
                    {
                        checkedListBox1.Items.Add(_dt.Rows[i][0]);
                        ItemList.Add(_dt.Rows[i][0].ToString());
                    }
                }
            }
            else if (data is IEnumerable)
            {
                _type = LYCarPanel.dataType.List;
                _dt = null;
                _lst = data as IEnumerable;

                // Elements are walked once in enumeration order, the same order getItem later
                // reads by index.
                foreach (var item in _lst)
                {
                    if (item.Contains(_displayMember))
                    {
                        // A null member value is shown as an empty string, so the ToString below
                        // has a value to work on.
                        object obj = item.GetPropertyValue(_displayMember) ?? string.Empty;
                        checkedListBox1.Items.Add(obj);
                        ItemList.Add(obj.ToString());
                    }
                    else
                    {
                        checkedListBox1.Items.Add(item);
                        ItemList.Add(item.ToString());
                    }
                }
            }
            else
            {
                // A source that is neither a table nor enumerable gives an empty list; _type
                // becomes List with no _lst, so every lookup returns null.
                _type = LYCarPanel.dataType.List;
                _dt = null;
                _lst = null;
            }
            // Fits the height to the new item count and keeps the current width.
            UpdateSize(this.Width);
        }


        public void Test()
        {
            // Shows the current height and the number of remembered texts in a message box.
            MessageBox.Show(this.Height.ToString() + ":" + _itemList.Count.ToString());
        }

        /// <summary>
        /// Sets both member names before a single rebuild; setting DisplayMember and ValueMember
        /// through their properties would rebuild once for each change.
        /// </summary>
        public void BindingData(object data, string displayMember, string valueMember)
        {
            _valueMember = valueMember;
            _displayMember = displayMember;
            _data = data;
            BindingData(data);
        }

        public void UpdateSize(int width)
        {
            //同步每个列表控件的高度
            int a = itemHeight * (checkedListBox1.Items.Count);
            // The height is 20 px per item, capped at MaxDropDownLength: 5 items give 100, while
            // 12 items give 240, which the default cap of 150 cuts down.
            if (a > this.MaxDropDownLength)                 //设置最大高度
                a = this.MaxDropDownLength;

            // The form and the list get the same size, so the list fills the drop-down exactly.
            this.Size = new System.Drawing.Size(width, a);
            checkedListBox1.Size = new System.Drawing.Size(width, a);
        }


        /// <summary>
        /// 窗口尺寸改变事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // After any resize the height is worked out again from the item count, so only the
            // width a caller sets survives.
            UpdateSize(this.Width);
        }


        #region 属性

        /// <summary>
        /// 起始选择的项的索引
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return checkedListBox1.SelectedIndex;
            }
            set
            {
                // Setting a new index changes the highlight and so raises the list's
                // SelectedIndexChanged handler, which adjusts checks and the owner text.
                checkedListBox1.SelectedIndex = value;
            }
        }

        /// <summary>
        /// 选择项的索引集合
        /// </summary>
        public List<int> CheckedIndexs
        {
            get
            {
                if (_checkedIndexs == null)
                {
                    _checkedIndexs = new List<int>();
                }
                // The same list instance is cleared and refilled on each read, so a list obtained
                // earlier is overwritten by the next read; indices come in list order.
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
        /// 选择项对象
        /// </summary>
        /// <value>DataRow,指定类型对象,KeyValue,默认对象</value>
        public object SelectedItem
        {
            get
            {
                return getItem(SelectedIndex);
            }
        }

        /// <summary>
        /// 所有选择项对象集合
        /// </summary>
        /// <value>DataRow,指定类型对象,KeyValue,默认对象</value>
        public List<object> CheckedItems
        {
            get
            {
                // Returns DataRow objects in table mode and source elements in list mode; setting
                // only adds checks and keeps the existing ones.
                return getItems(CheckedIndexs);
            }
            set
            {
                SetCheckeItems(value);
            }
        }

        /// <summary>
        /// 选择项值,(由ValueMember决定)
        /// </summary>
        public object SelectedValue
        {
            get
            {
                // Reads the highlighted entry, not the checked ones.
                return getKey(SelectedIndex);
            }
        }

        /// <summary>
        /// 所有选择项值集合
        /// </summary>
        public List<object> CheckedValues
        {
            get
            {
                return getValues(CheckedIndexs);
            }
        }

        /// <summary>
        /// 选择项对象(由DisplayMember决定)
        /// </summary>
        public object SelectedText
        {
            get
            {
                return getText(SelectedIndex);
            }
        }

        /// <summary>
        /// 所有选择项对象集合
        /// </summary>
        public List<object> CheckedTexts
        {
            get
            {
                return getTexts(CheckedIndexs);
            }
        }

        /// <summary>
        ///  数据来源
        /// </summary>
        public object DataSource
        {
            get{
                
                // In list mode with no _lst this returns null; _data is only returned before the
                // first non-null bind.
                switch (_type)
                {
                    case dataType.DataTable:
                        return _dt;
                    case dataType.List:
                        return _lst;
                   
                }
               return _data;
            }
            set
            {
                // The check is by reference, so assigning the same DataTable again after changing
                // its rows doesn't rebuild the list.
                if (_data != value)
                {
                    _data = value;
                    BindingData(_data);
                }
            }
        }

        /// <summary>
        /// 列表使用的值字段
        /// </summary>
        public string ValueMember
        {
            get
            {
                return _valueMember;
            }
            set
            {
                if (_valueMember != value)
                {
                    // Rebuilds the list, which clears all checks, though only key lookups read
                    // ValueMember.
                    _valueMember = value;
                   BindingData(_data);
                }
            }
        }

        /// <summary>
        /// Text使用的显示字段
        /// </summary>
        public string DisplayMember
        {
            get
            {
                return _displayMember;
            }
            set
            {
                if (_displayMember != value)
                {
                    // Rebuilds the list with the new display texts, and every check is cleared.
                    _displayMember = value;
                    BindingData(_data);
                }
            }
        }
        #endregion

        #region 方法

        private void CheckedListBox_Open(object sender, EventArgs e)
        {
            this.TextToCheck();
        }


        public void TextToCheck()
        {
            if (_updateTag)
            {
            }
        }

        private void CheckedListBox_PostChanges(object sender, EventArgs e)
        {
        }

        private void checkedListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When the highlighted entry is "全部", its check state is copied to every item.
            string selectStr = checkedListBox1.SelectedItem.ToString();
            if (selectStr == "全部")
            {
                if (checkedListBox1.CheckedItems.Contains("全部"))
                {
                    this.CheckAll();
                }
                else
                {
                    this.UnCheckAll();
                }
            }
            else
            {
                if (checkedListBox1.Items.Contains("全部"))//含有全部项
                {
                    // "全部" is taken to sit at index 0: it is unchecked so CheckedItems counts only
                    // the others, then checked again when all others are. With 5 items and the
                    // other 4 checked, 4 + 1 = 5, so it is checked; with 3 of 4 it stays off.
                    checkedListBox1.SetItemChecked(0, false);
                    int setValue = checkedListBox1.Items.Count;//获取项总数
                    int checkValue = checkedListBox1.CheckedItems.Count;//获取选定项总数
                    //判断如果选定的项数是减1以后刚好等于项总数，则把全部项给选中
                    if ((checkValue + 1) == setValue || (checkValue + 1) > setValue)
                    {
                        checkedListBox1.SetItemChecked(0, true);
                    }
                }
            }
            // The owner text is refreshed in both branches, after all check changes.
            this.CheckToText();
        }

        /// <summary>
        /// 选中的显示到上面的文本框
        /// </summary>
        private void CheckToText()
        {
            string checkedStr = "";
            // Each checked item is turned into its text, so bound values of any type are shown.
            foreach (object item in checkedListBox1.CheckedItems)
            {
                string obj = Convert.ToString(item);
                // The loop ends at "全部"; with it at index 0, as the handler takes it to be, the
                // text is just "全部".
                if (obj == "全部")
                {
                    checkedStr += obj + ", ";
                    break;
                }
                else
                {
                    checkedStr += obj + ", ";
                }

            }
            // Drops the trailing ", ", so "A, B, " becomes "A, B", and no checks leave an empty
            // string. The result is written through a cast, so the owner must be a C1TextBox.
            if (checkedStr.Length > 0) checkedStr = checkedStr.Remove(checkedStr.LastIndexOf(','), 2);
            ((C1.Win.C1Input.C1TextBox)this.OwnerControl).Value = checkedStr;// 作用类似于文本框GetItemText方法。
        }

        /// <summary>
        /// 全不选
        /// </summary>
        public void UnCheckAll()
        {
            Checked(false);
        }

        /// <summary>
        /// 全选
        /// </summary>
        public void CheckAll()
        {
            Checked(true);
        }

        private void Checked(Boolean tag)
        {
            // An empty list does nothing and skips CheckToText, leaving the owner text as it was.
            if (this.checkedListBox1 == null || this.checkedListBox1.Items.Count < 1) return;
            for (int i = 0; i < this.checkedListBox1.Items.Count; i++)
            {
                 
                // SetItemChecked raises ItemCheck, not SelectedIndexChanged, so this loop doesn't
                // call back into the "全部" handler.
                checkedListBox1.SetItemChecked(i, tag);
            }
            CheckToText();
        }

        /// <summary>
        /// Adds checks only and never clears the existing ones; matching compares the text of each
        /// item's ValueMember, in table or list mode, with each given value, or takes a given row or
        /// object that is the item itself, as CheckedItems returns them.
        /// </summary>
        public void SetCheckeItems(List<object> valueList)
        {
            // A null value list or an empty list returns without touching the owner text.
            if (valueList == null || this.checkedListBox1 == null || this.checkedListBox1.Items.Count < 1) return;
            for (int i = 0; i < this.checkedListBox1.Items.Count; i++)
            {
                for (int j = 0; j < valueList.Count; j++)
                {
                    // Every item is tested against every value; a value 3 and an int key 3 match
                    // because both become "3".
                    if (Convert.ToString(getKey(i)) == valueList[j].ToString() || Equals(getItem(i), valueList[j]))
                        checkedListBox1.SetItemChecked(i, true);
                }
            }
            // Runs once after all checks, so the owner text reflects the new set in a single
            // update.
            CheckToText();
        }

        /// <summary>
        /// 设置单选项
        /// </summary>
        public void SetCheckedItems(int i)
        {
            // Clearing first leaves i as the only checked entry; an i outside the list throws from
            // SetItemChecked after the clear.
            this.UnCheckAll();
            checkedListBox1.SetItemChecked(i, true);
            checkedListBox1.SelectedIndex = i;
            // Called directly because setting SelectedIndex to the value it already had raises no
            // event; this way the "全部" rules always run, so i = 0 on a list led by "全部" checks
            // every item.
            this.checkedListBox1_SelectedIndexChanged(null, null);
            CheckToText();
        }

        #endregion


    }
}
