using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 网格：按 Tag（列定义对象或列定义文本）生成列后绑定数据表
    /// </summary>
    [ToolboxItem(true)]
    public class LYFlexGrid : C1FlexGrid
    {
        private Dictionary<string, bool> checkBoxColumns = new Dictionary<string, bool>();
        private bool autoAddRowNumber = true;

        /// <summary>
        /// 绑定时是否在最前面加序号列
        /// </summary>
        [DefaultValue(true)]
        public bool AutoAddRowNumber
        {
            get { return autoAddRowNumber; }
            set { autoAddRowNumber = value; }
        }

        /// <summary>
        /// 记忆列定义的文件路径
        /// </summary>
        public string MemorizePath { get; set; }

        public bool IsPaste { get; set; }

        public string IndexColName { get; set; }

        public LYGridPager GridPager { get; set; }

        /// <summary>
        /// 勾选列：列名 -> 表头是否显示全选勾
        /// </summary>
        [Browsable(false)]
        public Dictionary<string, bool> CheckBoxColumns
        {
            get { return checkBoxColumns; }
        }

        /// <summary>
        /// 新建列定义，放入 Tag
        /// </summary>
        public FlexGridColumnDefinition NewColumnDefinition()
        {
            FlexGridColumnDefinition definition = new FlexGridColumnDefinition();
            this.Tag = definition;
            return definition;
        }

        public void AddCheckBoxCol(string colName, bool showHeaderCheck)
        {
            checkBoxColumns[colName.ToUpper()] = showHeaderCheck;
        }

        /// <summary>
        /// 按列定义绑定数据表；null 绑定按列定义生成的空表
        /// </summary>
        public void Bind(DataTable dt = null)
        {
            FlexGridBinder.Bind(this, dt);
        }

        /// <summary>
        /// 网格当前绑定的数据表
        /// </summary>
        public DataTable FetchData()
        {
            object source = this.DataSource;
            BindingSource bindingSource = source as BindingSource;
            if (bindingSource != null)
            {
                source = bindingSource.DataSource;
            }
            DataView view = source as DataView;
            return view != null ? view.Table : source as DataTable;
        }

        public bool IsCellCheckBox(int row, int col)
        {
            return this.Cols[col].DataType == typeof(bool) || this.GetCellCheck(row, col) != CheckEnum.None;
        }

        /// <summary>
        /// 当前编辑框按 list 中的文本自动补全
        /// </summary>
        public void DoAutoComplete(IList list)
        {
            AutoCompleteStringCollection source = new AutoCompleteStringCollection();
            foreach (object item in list)
            {
                source.Add(Convert.ToString(item));
            }
            MethodInvoker apply = () =>
            {
                TextBox editor = this.Editor as TextBox;
                if (editor != null)
                {
                    editor.AutoCompleteCustomSource = source;
                    editor.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    editor.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                }
            };
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(apply);
            }
        }
    }
}
