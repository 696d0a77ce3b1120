// Stands in for ComponentOne C1List (C1.Win.C1List): the multi-column combo box, on a Windows Forms ComboBox.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1List
{
    public enum VisualStyle { Custom, System, Office2007Blue, Office2007Silver, Office2007Black, Office2010Blue, Office2010Silver, Office2010Black }
    public enum DropdownPositionEnum { Default, LeftDown, DownLeft, Automatic, Fixed, Bottom, Auto, Standard = Default }
    public enum LineStyleEnum { None, Single, Raised, Inset }
    public enum ComboStyleEnum { DropdownCombo, DropdownList, SimpleCombo, Editable = DropdownCombo }
    public enum ScrollBarStyleEnum { None, Always, Automatic }

    /// <summary>A column of the drop-down list.</summary>
    public class C1DisplayColumn
    {
        internal C1DisplayColumn(string name) { Name = name; Visible = true; Width = 100; }
        public string Name { get; private set; }
        public bool Visible { get; set; }
        public int Width { get; set; }
    }

    public class C1DisplayColumnCollection : IEnumerable<C1DisplayColumn>
    {
        internal readonly List<C1DisplayColumn> items = new List<C1DisplayColumn>();
        public int Count { get { return items.Count; } }
        public C1DisplayColumn this[int index] { get { return items[index]; } }
        public C1DisplayColumn this[string name] { get { return items.Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)); } }
        public IEnumerator<C1DisplayColumn> GetEnumerator() { return items.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    public class GridLines
    {
        public LineStyleEnum Style { get; set; }
        public Color Color { get; set; }
    }

    public class ScrollBar
    {
        public ScrollBarStyleEnum Style { get; set; }
    }

    public class Split
    {
        private readonly C1DisplayColumnCollection displayColumns = new C1DisplayColumnCollection();
        public C1DisplayColumnCollection DisplayColumns { get { return displayColumns; } }
    }

    public class SplitCollection
    {
        private readonly List<Split> splits = new List<Split> { new Split() };
        public int Count { get { return splits.Count; } }
        public Split this[int index] { get { return splits[index]; } }
    }

    /// <summary>
    /// The combo: a drop-down list over a data source; its display columns follow the source's columns.
    /// </summary>
    public class C1Combo : ComboBox, ISupportInitialize
    {
        public void BeginInit() { BeginUpdate(); }
        public void EndInit() { EndUpdate(); }

        private readonly SplitCollection splits = new SplitCollection();
        private readonly ScrollBar hScrollBar = new ScrollBar();
        private readonly ScrollBar vScrollBar = new ScrollBar();
        private ComboStyleEnum comboStyle = ComboStyleEnum.DropdownCombo;

        public SplitCollection Splits { get { return splits; } }
        /// <summary>The columns of the drop-down list (those of the first split).</summary>
        public C1DisplayColumnCollection Columns { get { return splits[0].DisplayColumns; } }
        /// <summary>
        /// Visual style, headers, footers, caption and grid line settings are only stored in this
        /// stub, and the list is a plain ComboBox list, unlike C1List, which drops down a
        /// multi-column grid drawn with them.
        /// </summary>
        public VisualStyle VisualStyle { get; set; }
        public DropdownPositionEnum DropdownPosition { get; set; }
        public bool ExtendRightColumn { get; set; }
        public bool ColumnHeaders { get; set; }
        public bool ColumnFooters { get; set; }
        public string Caption { get; set; }
        public ScrollBar HScrollBar { get { return hScrollBar; } }
        public ScrollBar VScrollBar { get { return vScrollBar; } }
        public HorizontalAlignment TextAlign { get; set; }
        public BorderStyle BorderStyle { get; set; }
        public Font EditorFont { get { return Font; } set { Font = value; } }
        public Color EditorForeColor { get { return ForeColor; } set { ForeColor = value; } }
        public Color EditorBackColor { get { return BackColor; } set { BackColor = value; } }
        public Cursor MouseCursor { get { return Cursor; } set { Cursor = value; } }
        public int EditorHeight { get; set; }
        public int ContentHeight { get; set; }
        public int CaptionHeight { get; set; }
        public int ColumnCaptionHeight { get; set; }
        public int ColumnFooterHeight { get; set; }
        public Color DeadAreaBackColor { get; set; }
        public Color RowSubDividerColor { get; set; }
        public GridLines RowDivider { get { return rowDivider; } }
        private readonly GridLines rowDivider = new GridLines();
        public List<Image> Images { get { return images; } }
        private readonly List<Image> images = new List<Image>();
        public CharacterCasing CharacterCasing { get; set; }
        public long MatchEntryTimeout { get; set; }
        public char AddItemSeparator { get; set; }
        /// <summary>Layout text as the designer writes it; kept as given.</summary>
        public string PropBag { get; set; }

        /// <summary>Typing completes the text from the list.</summary>
        public bool AutoCompletion
        {
            get { return AutoCompleteMode != AutoCompleteMode.None; }
            set
            {
                AutoCompleteSource = value ? AutoCompleteSource.ListItems : AutoCompleteSource.None;
                AutoCompleteMode = value ? AutoCompleteMode.SuggestAppend : AutoCompleteMode.None;
            }
        }

        private string displayMember = string.Empty;

        /// <summary>The column shown; unlike a ComboBox's, it stays empty when only the value column is set.</summary>
        public new string DisplayMember
        {
            get { return displayMember; }
            set { displayMember = value ?? string.Empty; base.DisplayMember = value; }
        }

        /// <summary>The text of the chosen item, which the combo selects whole on choosing; else the edit's selection.</summary>
        public new string SelectedText
        {
            get { return SelectedIndex >= 0 ? GetItemText(SelectedItem) : base.SelectedText; }
            set { base.SelectedText = value; }
        }

        /// <summary>The value of the selected row; a value is also found by its text, so "" selects the row whose value is empty.</summary>
        public new object SelectedValue
        {
            get { return base.SelectedValue; }
            set
            {
                base.SelectedValue = value;
                if (SelectedIndex < 0 && value != null && ValueMember.Length > 0)
                    for (int i = 0; i < Items.Count; i++)
                        if (Convert.ToString(FilterItemOnProperty(Items[i], ValueMember)) == value.ToString()) { SelectedIndex = i; break; }
            }
        }

        /// <summary>The text is selected when the combo gets the focus.</summary>
        public bool AutoSelect { get; set; }

        /// <summary>A read-only combo keeps its value: it neither drops down nor takes typing.</summary>
        public bool ReadOnly { get; set; }

        public ComboStyleEnum ComboStyle
        {
            get { return comboStyle; }
            set
            {
                comboStyle = value;
                DropDownStyle = value == ComboStyleEnum.DropdownList ? ComboBoxStyle.DropDownList : value == ComboStyleEnum.SimpleCombo ? ComboBoxStyle.Simple : ComboBoxStyle.DropDown;
            }
        }

        /// <summary>Width of every list column; 0 leaves the widths as they are.</summary>
        public int ColumnWidth
        {
            get { return Columns.Count > 0 ? Columns[0].Width : 0; }
            set { if (value > 0) foreach (var c in Columns) c.Width = value; }
        }

        public new short MaxDropDownItems
        {
            get { return (short)base.MaxDropDownItems; }
            set { base.MaxDropDownItems = Math.Max((short)1, value); }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (AutoSelect && DropDownStyle != ComboBoxStyle.DropDownList) SelectAll();
        }

        protected override void OnDropDown(EventArgs e)
        {
            if (ReadOnly) { BeginInvoke((MethodInvoker)(() => DroppedDown = false)); return; }
            base.OnDropDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (ReadOnly) e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnDataSourceChanged(EventArgs e)
        {
            var columns = splits[0].DisplayColumns.items;
            columns.Clear();
            if (DataSource != null)
                foreach (PropertyDescriptor pd in ListBindingHelper.GetListItemProperties(DataSource))
                    columns.Add(new C1DisplayColumn(pd.Name));
            base.OnDataSourceChanged(e);
        }
    }
}
