using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using C1.Win.C1FlexGrid;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 网格的列定义：列集合与冻结行列数，文本形式为各列 FlexGridColumn.ToString() 以逗号相连
    /// </summary>
    public class FlexGridColumnDefinition
    {
        private List<FlexGridColumn> columns = new List<FlexGridColumn>();

        public List<FlexGridColumn> Columns
        {
            get { return columns; }
        }

        public int FrozenRows { get; set; }

        public int FrozenCols { get; set; }

        /// <summary>
        /// 追加一列，返回本定义以便连写
        /// </summary>
        public FlexGridColumnDefinition AddColumn(string caption, string name, FlexGridTextAlignment alignment, int width,
            bool allowEditing = false, bool visible = true, string cellFormat = "")
        {
            FlexGridColumn column = new FlexGridColumn();
            column.Caption = caption;
            column.Name = name;
            column.Alignment = alignment;
            column.Width = width;
            column.AllowEditing = allowEditing;
            column.Visible = visible;
            column.CellFormat = cellFormat;
            columns.Add(column);
            return this;
        }

        /// <summary>
        /// 两个定义的列名依次相同才算同一布局
        /// </summary>
        public bool IsSame(FlexGridColumnDefinition other)
        {
            if (other == null || other.Columns.Count != columns.Count)
            {
                return false;
            }
            return columns.Select(x => x.Name).SequenceEqual(other.Columns.Select(x => x.Name), StringComparer.OrdinalIgnoreCase);
        }

        public override string ToString()
        {
            return string.Join(",", columns.Select(x => x.ToString()));
        }

        public static FlexGridColumnDefinition GetDefinitionFromTagString(string tag)
        {
            FlexGridColumnDefinition definition = new FlexGridColumnDefinition();
            foreach (string text in tag.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (text.Trim().Length > 0)
                {
                    definition.Columns.Add(FlexGridColumn.FromString(text.Trim()));
                }
            }
            return definition;
        }

        /// <summary>
        /// 读取记忆的列定义文件；没有路径或文件时返回 null
        /// </summary>
        public static FlexGridColumnDefinition GetDefinitionFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            return GetDefinitionFromTagString(File.ReadAllText(path));
        }

        /// <summary>
        /// Left/Center/Right 即网格的对齐值；其他写法按百位归到居左、居中、居右
        /// </summary>
        public static TextAlignEnum ConvertToC1TextAlign(FlexGridTextAlignment alignment)
        {
            switch ((int)alignment / 100)
            {
                case 1:
                    return TextAlignEnum.LeftCenter;
                case 2:
                    return TextAlignEnum.CenterCenter;
                case 3:
                    return TextAlignEnum.RightCenter;
                default:
                    return (TextAlignEnum)(int)alignment;
            }
        }
    }
}
