// Stands in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): the grid, drawn by a Windows Forms DataGridView over its own rows, columns and cells.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public enum VisualStyle { Custom, System, Office2007Blue, Office2007Silver, Office2007Black, Office2010Blue, Office2010Silver, Office2010Black }
    public enum AllowSortingEnum { None, SingleColumn, MultiColumn }
    public enum SelectionModeEnum { Default, Cell, CellRange, Row, RowRange, Column, ColumnRange, ListBox }
    public enum FocusRectEnum { None, Light, Heavy, Solid, Raised, Inset }
    public enum AllowDraggingEnum { None, Columns, Rows, Both }
    public enum AllowFreezingEnum { None, Columns, Rows, Both }
    public enum AllowMergingEnum { None, Free, RestrictRows, RestrictCols, RestrictAll, FixedOnly, Spill, Nodes, Custom }
    [Flags]
    public enum EditFlags { None = 0, All = 0xff }
    [Flags]
    public enum SortFlags { None = 0, Ascending = 1, Descending = 2 }
    [Flags]
    public enum FileFlags { None = 0, IncludeFixedCells = 1, IncludeMergedRanges = 2, AsDisplayed = 4, IncludeCellStyles = 8 }
    public enum TextAlignEnum { LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom, GeneralTop, GeneralCenter, GeneralBottom }
    public enum ImageAlignEnum { LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom, Scale, Stretch, Tile, Hide }
    public enum CheckEnum { None, Checked, Unchecked, Grayed, TSChecked, TSUnchecked, TSGrayed }

    public delegate void RowColEventHandler(object sender, RowColEventArgs e);
    public delegate void KeyPressEditEventHandler(object sender, KeyPressEditEventArgs e);

    public class RowColEventArgs : EventArgs
    {
        public RowColEventArgs(int row, int col) { Row = row; Col = col; }
        public int Row { get; private set; }
        public int Col { get; private set; }
        public bool Cancel { get; set; }
    }

    public class KeyPressEditEventArgs : KeyPressEventArgs
    {
        public KeyPressEditEventArgs(int row, int col, char keyChar) : base(keyChar) { Row = row; Col = col; }
        public int Row { get; private set; }
        public int Col { get; private set; }
    }

    public class CellBorder
    {
        public Color Color { get; set; }
        public int Width { get; set; }
    }

    /// <summary>Colours, font, alignment and format of cells.</summary>
    public class CellStyle
    {
        private readonly CellBorder border = new CellBorder();
        internal CellStyle(string name) { Name = name; }
        public string Name { get; private set; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
        public string Format { get; set; }
        public TextAlignEnum TextAlign { get; set; }
        public ImageAlignEnum ImageAlign { get; set; }
        public Type DataType { get; set; }
        public CellBorder Border { get { return border; } }
    }

    public class CellStyleCollection
    {
        private readonly Dictionary<string, CellStyle> styles = new Dictionary<string, CellStyle>();
        public CellStyle this[string name] { get { CellStyle s; return styles.TryGetValue(name, out s) ? s : null; } }
        public CellStyle Add(string name) { var s = new CellStyle(name); styles[name] = s; return s; }
        private CellStyle Named(string name) { return this[name] ?? Add(name); }
        public CellStyle Normal { get { return Named("Normal"); } }
        public CellStyle Alternate { get { return Named("Alternate"); } }
        public CellStyle Highlight { get { return Named("Highlight"); } }
        public CellStyle EmptyArea { get { return Named("EmptyArea"); } }
        public CellStyle Editor { get { return Named("Editor"); } }
        public CellStyle Fixed { get { return Named("Fixed"); } }
        public CellStyle Focus { get { return Named("Focus"); } }
        public CellStyle SelectedRowHeader { get { return Named("SelectedRowHeader"); } }
        public CellStyle Frozen { get { return Named("Frozen"); } }
    }

    /// <summary>Base of Row and Column: a line of cells with its own style and visibility.</summary>
    public abstract class RowCol
    {
        internal C1FlexGrid grid;
        private CellStyle style;
        private bool visible = true;
        private bool allowEditing = true;
        internal RowCol(C1FlexGrid grid) { this.grid = grid; }
        public abstract int Index { get; }
        public CellStyle Style { get { return style ?? (style = new CellStyle(null)); } set { style = value; grid.Changed(); } }
        internal CellStyle StyleOrNull { get { return style; } }
        public CellStyle StyleNew { get { return Style; } }
        public bool Visible { get { return visible; } set { visible = value; grid.Changed(); } }
        public bool AllowEditing { get { return allowEditing; } set { allowEditing = value; grid.Changed(); } }
        public TextAlignEnum TextAlign { get { return Style.TextAlign; } set { Style.TextAlign = value; grid.Changed(); } }
        public string Format { get { return Style.Format; } set { Style.Format = value; grid.Changed(); } }
        public object UserData { get; set; }
        public bool AllowMerging { get; set; }
        public bool Selected { get; set; }
        /// <summary>The style the line is drawn with.</summary>
        public CellStyle StyleDisplay { get { return Style; } }
    }

    public class Row : RowCol
    {
        internal readonly Dictionary<int, object> cells = new Dictionary<int, object>();
        private int height = -1;
        internal Row(C1FlexGrid grid) : base(grid) { }
        public override int Index { get { return grid.Rows.IndexOf(this); } }
        /// <summary>
        /// A row's own Height is only stored here. The view gives every row Rows.DefaultSize
        /// through its row template, whereas C1FlexGrid sizes each row by its Height.
        /// </summary>
        public int Height { get { return height < 0 ? grid.Rows.DefaultSize : height; } set { height = value; grid.Changed(); } }
        /// <summary>The bound item (a DataRowView for a table), or null for a fixed or unbound row.</summary>
        public object DataSource { get; internal set; }
        public object this[int col] { get { return grid[Index, col]; } set { grid[Index, col] = value; } }
        public object this[string colName] { get { return grid[Index, colName]; } set { grid[Index, colName] = value; } }
    }

    public class Column : RowCol
    {
        private string caption;
        private int width = -1;
        private Type dataType = typeof(object);
        internal Column(C1FlexGrid grid) : base(grid) { }
        public override int Index { get { return grid.Cols.IndexOf(this); } }
        public string Name { get; set; }
        public string Caption { get { return caption ?? Name; } set { caption = value; grid.Changed(); } }
        public int Width { get { return width < 0 ? grid.Cols.DefaultSize : width; } set { width = value; grid.Changed(); } }
        public Type DataType { get { return dataType; } set { dataType = value ?? typeof(object); grid.Changed(); } }
        /// <summary>
        /// DataMap only turns a stored key into its shown value. An edit stores the typed text
        /// rather than a key, and no list of mapped values is offered, whereas C1FlexGrid edits a
        /// mapped column through a drop-down that writes the key back.
        /// </summary>
        public IDictionary DataMap { get; set; }
        /// <summary>
        /// ComboList, EditMask, Editor, ImageMap, Sort and the column's AllowSorting, AllowResizing
        /// and AllowDragging are only stored here. Cells are edited in a plain text box, whereas
        /// C1FlexGrid offers the combo list, masks the input or uses the given editor control.
        /// </summary>
        public string ComboList { get; set; }
        public string EditMask { get; set; }
        public Control Editor { get; set; }
        public bool AllowSorting { get; set; }
        public bool AllowResizing { get; set; }
        public bool AllowDragging { get; set; }
        public SortFlags Sort { get; set; }
        public IDictionary ImageMap { get; set; }
        public bool ImageAndText { get; set; }
        public ImageAlignEnum ImageAlign { get; set; }
        public ImageAlignEnum ImageAlignFixed { get; set; }
        public TextAlignEnum TextAlignFixed { get; set; }
        public CellStyle StyleFixed { get; set; }
        public int WidthDisplay { get { return Width; } set { Width = value; } }
        /// <summary>Position of the bound field in the data source's item properties, or -1 for an unbound column.</summary>
        public int DataIndex { get { return grid.DataIndexOf(Name); } }
        public object this[int row] { get { return grid[row, Index]; } set { grid[row, Index] = value; } }
    }

    public abstract class RowColCollection<T> : IEnumerable where T : RowCol
    {
        internal readonly List<T> items = new List<T>();
        internal readonly C1FlexGrid grid;
        private int fixedCount = 1;
        private int frozen;
        internal RowColCollection(C1FlexGrid grid) { this.grid = grid; }
        protected abstract T Create();
        public int Count
        {
            get { return items.Count; }
            set
            {
                while (items.Count > value) items.RemoveAt(items.Count - 1);
                while (items.Count < value) items.Add(Create());
                grid.Changed();
            }
        }
        public int Fixed
        {
            get { return fixedCount; }
            set { fixedCount = value; if (Count < value) Count = value; grid.Changed(); }
        }
        /// <summary>
        /// Rows.Frozen is stored but only Cols.Frozen reaches the view, whereas C1FlexGrid freezes
        /// rows as well.
        /// </summary>
        public int Frozen { get { return frozen; } set { frozen = value; grid.Changed(); } }
        public int DefaultSize { get; set; }
        public T this[int index] { get { return items[index]; } }
        public int IndexOf(T item) { return items.IndexOf(item); }
        public T Add() { var item = Create(); items.Add(item); grid.Changed(); return item; }
        public T Insert(int index) { var item = Create(); items.Insert(index, item); grid.Moved(this); return item; }
        public void Remove(int index) { items.RemoveAt(index); grid.Moved(this); }
        public void Remove(T item) { Remove(items.IndexOf(item)); }
        public void RemoveRange(int index, int count) { items.RemoveRange(index, count); grid.Moved(this); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class RowCollection : RowColCollection<Row>
    {
        internal RowCollection(C1FlexGrid grid) : base(grid) { DefaultSize = 20; }
        protected override Row Create() { return new Row(grid); }
    }

    public class ColumnCollection : RowColCollection<Column>
    {
        internal ColumnCollection(C1FlexGrid grid) : base(grid) { DefaultSize = 100; }
        protected override Column Create() { return new Column(grid); }
        public Column this[string name] { get { int i = IndexOf(name); return i < 0 ? null : items[i]; } }
        public int IndexOf(string name) { return items.FindIndex(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)); }
        public bool Contains(string name) { return IndexOf(name) >= 0; }
        public void Remove(string name) { int i = IndexOf(name); if (i >= 0) Remove(i); }
    }

    /// <summary>A block of cells from (r1, c1) to (r2, c2).</summary>
    public struct CellRange
    {
        private C1FlexGrid grid;
        public int r1, c1, r2, c2;
        internal CellRange(C1FlexGrid grid, int r1, int c1, int r2, int c2)
        {
            this.grid = grid;
            this.r1 = Math.Min(r1, r2); this.r2 = Math.Max(r1, r2);
            this.c1 = Math.Min(c1, c2); this.c2 = Math.Max(c1, c2);
        }
        public int TopRow { get { return r1; } }
        public int BottomRow { get { return r2; } }
        public int LeftCol { get { return c1; } }
        public int RightCol { get { return c2; } }
        public bool Contains(int row, int col) { return row >= r1 && row <= r2 && col >= c1 && col <= c2; }
        /// <summary>The value of the top-left cell; setting it sets every cell of the range.</summary>
        public string DataDisplay { get { return grid.GetDataDisplay(r1, c1); } }
        public object Data
        {
            get { return grid[r1, c1]; }
            set { for (int r = r1; r <= r2; r++) for (int c = c1; c <= c2; c++) grid[r, c] = value; }
        }
        public string Clip
        {
            get
            {
                var sb = new StringBuilder();
                for (int r = r1; r <= r2; r++)
                {
                    for (int c = c1; c <= c2; c++) { if (c > c1) sb.Append('\t'); sb.Append(grid.GetDataDisplay(r, c)); }
                    if (r < r2) sb.Append("\r\n");
                }
                return sb.ToString();
            }
        }
        public CellStyle Style
        {
            get { return grid.GetCellStyle(r1, c1); }
            set { for (int r = r1; r <= r2; r++) for (int c = c1; c <= c2; c++) grid.SetCellStyle(r, c, value); }
        }
        public CellStyle StyleNew
        {
            get
            {
                var s = grid.GetCellStyle(r1, c1) ?? grid.Styles.Add("r" + r1 + "c" + c1);
                Style = s;
                return s;
            }
        }
        public Image Image { get { return grid.GetCellImage(r1, c1); } set { for (int r = r1; r <= r2; r++) for (int c = c1; c <= c2; c++) grid.SetCellImage(r, c, value); } }
    }

    public class CellRangeCollection : IEnumerable
    {
        private readonly List<CellRange> ranges = new List<CellRange>();
        public int Count { get { return ranges.Count; } }
        public CellRange this[int index] { get { return ranges[index]; } }
        public int Add(CellRange range) { ranges.Add(range); return ranges.Count - 1; }
        public void Remove(int index) { ranges.RemoveAt(index); }
        public void Remove(CellRange range) { ranges.Remove(range); }
        public void Clear() { ranges.Clear(); }
        public IEnumerator GetEnumerator() { return ranges.GetEnumerator(); }
    }

    /// <summary>
    /// The grid: rows and columns of cells, the first Rows.Fixed rows holding the column captions.
    /// Bound to a DataTable, DataView or BindingSource, each scrollable row shows one item of the list.
    /// </summary>
    public class C1FlexGrid : Control, ISupportInitialize
    {
        private readonly RowCollection rows;
        private readonly ColumnCollection cols;
        private readonly CellStyleCollection styles = new CellStyleCollection();
        /// <summary>
        /// Merged ranges are only kept in this list: no cells are merged when the view is drawn,
        /// unlike C1FlexGrid, which shows an added range as one cell.
        /// </summary>
        private readonly CellRangeCollection mergedRanges = new CellRangeCollection();
        private readonly Dictionary<long, CellStyle> cellStyles = new Dictionary<long, CellStyle>();
        private readonly Dictionary<long, CheckEnum> cellChecks = new Dictionary<long, CheckEnum>();
        private readonly Dictionary<long, Image> cellImages = new Dictionary<long, Image>();
        private readonly DataGridView view = new DataGridView();
        private readonly List<int> viewRows = new List<int>();
        private readonly List<int> viewCols = new List<int>();
        private object dataSource;
        private IList list;
        private int updating;
        private bool syncPending;
        private bool syncing;
        private int row = -1, col = -1, rowSel = -1, colSel = -1;

        public C1FlexGrid()
        {
            rows = new RowCollection(this);
            cols = new ColumnCollection(this);
            rows.Count = 1;
            cols.Count = 1;
            AutoGenerateColumns = true;
            AllowEditing = true;
            AllowSorting = AllowSortingEnum.SingleColumn;
            view.Dock = DockStyle.Fill;
            view.VirtualMode = true;
            view.AllowUserToAddRows = false;
            view.AllowUserToDeleteRows = false;
            view.RowHeadersWidth = 24;
            view.BackgroundColor = Color.White;
            view.CellValueNeeded += (s, e) => { e.Value = GetViewValue(e.RowIndex, e.ColumnIndex); };
            view.CellValuePushed += View_CellValuePushed;
            view.CellBeginEdit += View_CellBeginEdit;
            view.CellFormatting += View_CellFormatting;
            view.CurrentCellChanged += View_CurrentCellChanged;
            view.SelectionChanged += (s, e) => { SelectionToRange(); OnSelChange(EventArgs.Empty); };
            view.CellContentClick += View_CellContentClick;
            // ChangeEdit is raised here when the view's current cell turns dirty or clean, so
            // about once per edit. C1FlexGrid raises it on each change to the editor's text.
            view.CurrentCellDirtyStateChanged += (s, e) => { if (view.IsCurrentCellDirty && view.CurrentCell is DataGridViewCheckBoxCell) view.CommitEdit(DataGridViewDataErrorContexts.Commit); OnChangeEdit(EventArgs.Empty); };
            view.EditingControlShowing += (s, e) => { e.Control.KeyPress -= Editor_KeyPress; e.Control.KeyPress += Editor_KeyPress; };
            view.ColumnHeaderMouseClick += View_ColumnHeaderMouseClick;
            view.DataError += (s, e) => { e.ThrowException = false; };
            view.Click += (s, e) => OnClick(e);
            view.DoubleClick += (s, e) => OnDoubleClick(e);
            view.MouseDown += (s, e) => OnMouseDown(e);
            view.MouseUp += (s, e) => OnMouseUp(e);
            view.KeyDown += (s, e) => OnKeyDown(e);
            view.KeyUp += (s, e) => OnKeyUp(e);
            view.KeyPress += (s, e) => OnKeyPress(e);
            Controls.Add(view);
        }

        #region rows, columns, styles
        public RowCollection Rows { get { return rows; } }
        public ColumnCollection Cols { get { return cols; } }
        public CellStyleCollection Styles { get { return styles; } }
        public CellRangeCollection MergedRanges { get { return mergedRanges; } }
        /// <summary>
        /// VisualStyle, AllowAddNew, AllowDelete, AutoClipboard, AutoResize, ShowCellLabels,
        /// AllowDragging, AllowFreezing, AllowMerging, EditOptions and FocusRect are only stored
        /// here. Nothing in this stub reads them, whereas C1FlexGrid acts on each, for instance by
        /// showing a new-row line for AllowAddNew or copying cells to the clipboard for
        /// AutoClipboard.
        /// </summary>
        public VisualStyle VisualStyle { get; set; }
        public bool AutoGenerateColumns { get; set; }
        public bool AllowEditing { get; set; }
        public bool AllowAddNew { get; set; }
        public bool AllowDelete { get; set; }
        public bool AutoClipboard { get; set; }
        public bool AutoResize { get; set; }
        public bool ExtendLastCol { get; set; }
        public bool ShowCellLabels { get; set; }
        public AllowSortingEnum AllowSorting { get; set; }
        public AllowDraggingEnum AllowDragging { get; set; }
        public AllowFreezingEnum AllowFreezing { get; set; }
        public AllowMergingEnum AllowMerging { get; set; }
        public EditFlags EditOptions { get; set; }
        public FocusRectEnum FocusRect { get; set; }
        public ScrollBars ScrollBars { get { return view.ScrollBars; } set { view.ScrollBars = value; } }
        /// <summary>
        /// Fixed3D, Light3D and XpThemes all give a single-line border in this stub, whereas
        /// C1FlexGrid draws each kind of border.
        /// </summary>
        public Util.BaseControls.BorderStyleEnum BorderStyle
        {
            get { return view.BorderStyle == System.Windows.Forms.BorderStyle.None ? Util.BaseControls.BorderStyleEnum.None : Util.BaseControls.BorderStyleEnum.FixedSingle; }
            set { view.BorderStyle = value == Util.BaseControls.BorderStyleEnum.None ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
        /// <summary>
        /// Column and ColumnRange select single cells here, not whole columns as in C1FlexGrid,
        /// because only row modes map to full-row selection.
        /// </summary>
        public SelectionModeEnum SelectionMode
        {
            get { return selectionMode; }
            set
            {
                selectionMode = value;
                view.SelectionMode = value == SelectionModeEnum.Row || value == SelectionModeEnum.RowRange || value == SelectionModeEnum.ListBox
                    ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
                view.MultiSelect = value != SelectionModeEnum.Cell && value != SelectionModeEnum.Row;
            }
        }
        private SelectionModeEnum selectionMode = SelectionModeEnum.Default;

        /// <summary>Column layout as the designer writes it: "count,fixed,...,Columns:"; only the counts are read.</summary>
        public string ColumnInfo
        {
            get { return string.Format("{0},{1},0,0,0,{2},Columns:", cols.Count, cols.Fixed, cols.DefaultSize); }
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                string[] parts = value.Split(',');
                int n;
                if (parts.Length > 1 && int.TryParse(parts[1], out n)) cols.Fixed = n;
                if (int.TryParse(parts[0], out n)) cols.Count = n;
            }
        }

        /// <summary>Style text as the designer writes it; kept as given.</summary>
        public string StyleInfo { get; set; }
        #endregion

        #region data
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                var bl = list as IBindingList;
                if (bl != null) bl.ListChanged -= List_ListChanged;
                dataSource = value;
                list = value == null ? null : ListBindingHelper.GetList(value, DataMember) as IList;
                bl = list as IBindingList;
                if (bl != null) bl.ListChanged += List_ListChanged;
                if (list != null && AutoGenerateColumns)
                {
                    cols.Count = cols.Fixed;
                    foreach (PropertyDescriptor pd in ListBindingHelper.GetListItemProperties(list))
                    {
                        var c = cols.Add();
                        c.Name = pd.Name;
                        c.DataType = pd.PropertyType;
                    }
                }
                LoadRows();
                OnDataSourceChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// DataMember is read only when DataSource is set, so changing it afterwards leaves the
        /// grid on the old list, whereas C1FlexGrid rebinds to the new member.
        /// </summary>
        public string DataMember { get; set; }

        internal int DataIndexOf(string name)
        {
            if (list == null || string.IsNullOrEmpty(name)) return -1;
            PropertyDescriptorCollection props = ListBindingHelper.GetListItemProperties(list);
            for (int i = 0; i < props.Count; i++)
                if (string.Equals(props[i].Name, name, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }

        public event EventHandler DataSourceChanged;
        protected virtual void OnDataSourceChanged(EventArgs e) { if (DataSourceChanged != null) DataSourceChanged(this, e); }

        private void List_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType != ListChangedType.ItemChanged) LoadRows(); else Changed();
        }

        /// <summary>Cells kept by position lose their place when rows or columns move: they are dropped.</summary>
        internal void Moved(object lines)
        {
            // In C1FlexGrid a cell's style, image, check and value move with its row or column
            // when lines are inserted or removed. Here they are dropped, and any change of columns
            // also clears every row's unbound values.
            bool byCol = lines == cols;
            foreach (var d in new IDictionary[] { cellStyles, cellChecks, cellImages })
            {
                var keys = new List<long>();
                foreach (long k in d.Keys) if (byCol || (int)(k >> 32) >= rows.Fixed) keys.Add(k);
                foreach (long k in keys) d.Remove(k);
            }
            if (byCol) foreach (Row r in rows) r.cells.Clear();
            Changed();
        }

        private void LoadRows()
        {
            Moved(rows);
            int fixedRows = rows.Fixed;
            if (rows.items.Count > fixedRows) rows.items.RemoveRange(fixedRows, rows.items.Count - fixedRows);
            if (list != null)
            {
                foreach (object item in list)
                {
                    var r = new Row(this);
                    r.DataSource = item;
                    rows.items.Add(r);
                }
            }
            Changed();
        }

        private object ReadItem(object item, string name)
        {
            if (item == null || string.IsNullOrEmpty(name)) return null;
            var drv = item as DataRowView;
            if (drv != null)
                return drv.Row.Table.Columns.Contains(name) ? drv[name] : null;
            var pd = TypeDescriptor.GetProperties(item).Find(name, true);
            return pd == null ? null : pd.GetValue(item);
        }

        private bool WriteItem(object item, string name, object value)
        {
            if (item == null || string.IsNullOrEmpty(name)) return false;
            var drv = item as DataRowView;
            if (drv != null)
            {
                DataColumn dc = drv.Row.Table.Columns[name];
                if (dc == null) return false;
                drv.Row[dc] = ConvertTo(value, dc.DataType) ?? DBNull.Value;
                return true;
            }
            var pd = TypeDescriptor.GetProperties(item).Find(name, true);
            if (pd == null || pd.IsReadOnly) return false;
            pd.SetValue(item, ConvertTo(value, pd.PropertyType));
            return true;
        }

        private static object ConvertTo(object value, Type type)
        {
            if (value == null || value == DBNull.Value) return null;
            if (type == null || type == typeof(object) || type.IsInstanceOfType(value)) return value;
            var s = value as string;
            if (s != null && s.Length == 0) return null;
            try { return Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.CurrentCulture); }
            catch (Exception) { return value; }
        }

        public object this[int row, int col]
        {
            get
            {
                if (row < 0 || row >= rows.Count || col < 0 || col >= cols.Count) return null;
                Row r = rows[row];
                Column c = cols[col];
                object v;
                if (row == rows.Fixed - 1) return c.Caption;
                if (r.cells.TryGetValue(col, out v)) return v;
                return r.DataSource != null ? ReadItem(r.DataSource, c.Name) : null;
            }
            set
            {
                Row r = rows[row];
                Column c = cols[col];
                if (row == rows.Fixed - 1)
                {
                    c.Caption = value == null ? null : value.ToString();
                    return;
                }
                if (r.DataSource == null || !WriteItem(r.DataSource, c.Name, value))
                    r.cells[col] = ConvertTo(value, c.DataType);
                Changed();
            }
        }

        public object this[int row, string colName]
        {
            get { int c = cols.IndexOf(colName); return c < 0 ? null : this[row, c]; }
            set { int c = cols.IndexOf(colName); if (c < 0) throw new ArgumentException(colName); this[row, c] = value; }
        }

        public object GetData(int row, int col) { return this[row, col]; }
        public object GetData(int row, string colName) { return this[row, colName]; }
        public bool SetData(int row, int col, object value) { this[row, col] = value; return true; }
        public bool SetData(int row, string colName, object value) { this[row, colName] = value; return true; }

        /// <summary>The cell's text as shown: the value through the column's format.</summary>
        public string GetDataDisplay(int row, int col)
        {
            object v = this[row, col];
            if (v == null || v == DBNull.Value) return string.Empty;
            string format = col < cols.Count ? cols[col].Format : null;
            var f = v as IFormattable;
            return f != null && !string.IsNullOrEmpty(format) ? f.ToString(format, CultureInfo.CurrentCulture) : v.ToString();
        }
        #endregion

        #region cells
        private static long Key(int row, int col) { return ((long)row << 32) | (uint)col; }

        public CellRange GetCellRange(int row, int col) { return new CellRange(this, row, col, row, col); }
        public CellRange GetCellRange(int r1, int c1, int r2, int c2) { return new CellRange(this, r1, c1, r2, c2); }

        public CellStyle GetCellStyle(int row, int col) { CellStyle s; return cellStyles.TryGetValue(Key(row, col), out s) ? s : null; }
        public void SetCellStyle(int row, int col, CellStyle style) { if (style == null) cellStyles.Remove(Key(row, col)); else cellStyles[Key(row, col)] = style; Changed(); }

        /// <summary>
        /// Cell images are kept but never drawn in this stub, unlike C1FlexGrid, which shows them
        /// in their cells.
        /// </summary>
        public Image GetCellImage(int row, int col) { Image i; return cellImages.TryGetValue(Key(row, col), out i) ? i : null; }
        public void SetCellImage(int row, int col, Image image) { if (image == null) cellImages.Remove(Key(row, col)); else cellImages[Key(row, col)] = image; Changed(); }

        /// <summary>A bool column's check follows its value; other cells keep the check they were given.</summary>
        public CheckEnum GetCellCheck(int row, int col)
        {
            CheckEnum c;
            if (cellChecks.TryGetValue(Key(row, col), out c)) return c;
            if (row >= rows.Fixed && col < cols.Count && cols[col].DataType == typeof(bool))
            {
                object v = this[row, col];
                return v is bool && (bool)v ? CheckEnum.Checked : CheckEnum.Unchecked;
            }
            return CheckEnum.None;
        }

        /// <summary>
        /// Outside bool columns the check is only stored, and the view shows a text box there.
        /// C1FlexGrid draws a check box in any cell that is given a check.
        /// </summary>
        public void SetCellCheck(int row, int col, CheckEnum check)
        {
            if (row >= rows.Fixed && col < cols.Count && cols[col].DataType == typeof(bool))
                this[row, col] = check == CheckEnum.Checked || check == CheckEnum.TSChecked;
            else
                cellChecks[Key(row, col)] = check;
            Changed();
        }

        public Rectangle GetCellRect(int row, int col)
        {
            SyncNow();
            int vr = viewRows.IndexOf(row), vc = viewCols.IndexOf(col);
            if (vc < 0) return Rectangle.Empty;
            Rectangle r = vr < 0 ? view.GetCellDisplayRectangle(vc, -1, false) : view.GetCellDisplayRectangle(vc, vr, false);
            r.Offset(view.Location);
            return r;
        }

        /// <summary>The cell's rectangle; with show, the cell's row is first scrolled into view.</summary>
        public Rectangle GetCellRect(int row, int col, bool show)
        {
            SyncNow();
            int vr = viewRows.IndexOf(row);
            // Only the row is scrolled into view, so a cell in a column out of sight stays hidden.
            // With show set, C1FlexGrid also scrolls the column into view.
            if (show && vr >= 0 && vr < view.RowCount)
            {
                view.FirstDisplayedScrollingRowIndex = vr;
            }
            return GetCellRect(row, col);
        }

        public void AutoSizeCols() { AutoSizeCols(0); }

        /// <summary>Sizes each scrollable column to its widest text plus extraSpace pixels.</summary>
        public void AutoSizeCols(int extraSpace)
        {
            using (Graphics g = CreateGraphics())
            {
                for (int c = cols.Fixed; c < cols.Count; c++)
                {
                    float w = g.MeasureString(cols[c].Caption ?? string.Empty, Font).Width;
                    for (int r = rows.Fixed; r < rows.Count; r++) w = Math.Max(w, g.MeasureString(GetDataDisplay(r, c), Font).Width);
                    cols[c].Width = (int)w + 12 + extraSpace;
                }
            }
        }
        #endregion

        #region selection
        public int Row { get { return row; } set { Select(value, col < 0 ? cols.Fixed : col); } }
        public int Col { get { return col; } set { Select(row < 0 ? rows.Fixed : row, value); } }
        /// <summary>
        /// Setting RowSel or ColSel changes what Selection reports but not the cells selected in
        /// the view, unlike C1FlexGrid, which extends the shown selection.
        /// </summary>
        public int RowSel { get { return rowSel < 0 ? row : rowSel; } set { rowSel = value; } }
        public int ColSel { get { return colSel < 0 ? col : colSel; } set { colSel = value; } }
        public CellRange Selection { get { return GetCellRange(row, col, RowSel, ColSel); } }

        public void Select(int row, int col)
        {
            this.row = row; this.col = col; rowSel = row; colSel = col;
            SyncNow();
            int vr = viewRows.IndexOf(row), vc = viewCols.IndexOf(col);
            if (vr >= 0 && vc >= 0)
            {
                syncing = true;
                try { view.CurrentCell = view[vc, vr]; } catch (InvalidOperationException) { }
                finally { syncing = false; }
            }
            MovePosition();
            OnSelChange(EventArgs.Empty);
        }

        /// <summary>The bound BindingSource's current item follows the grid's row.</summary>
        private void MovePosition()
        {
            var bs = dataSource as BindingSource;
            if (bs != null && row >= rows.Fixed && row < rows.Count && rows[row].DataSource != null) bs.Position = bs.IndexOf(rows[row].DataSource);
        }

        public event EventHandler SelChange;
        protected virtual void OnSelChange(EventArgs e) { if (SelChange != null) SelChange(this, e); }
        #endregion

        #region editing events
        /// <summary>The control editing the current cell, or null.</summary>
        public Control Editor { get { return view.EditingControl; } }

        public event RowColEventHandler BeforeEdit;
        public event RowColEventHandler AfterEdit;
        public event RowColEventHandler CellButtonClick;
        public event KeyPressEditEventHandler KeyPressEdit;
        public event EventHandler ChangeEdit;
        protected virtual void OnBeforeEdit(RowColEventArgs e) { if (BeforeEdit != null) BeforeEdit(this, e); }
        protected virtual void OnAfterEdit(RowColEventArgs e) { if (AfterEdit != null) AfterEdit(this, e); }
        protected virtual void OnCellButtonClick(RowColEventArgs e) { if (CellButtonClick != null) CellButtonClick(this, e); }
        protected virtual void OnKeyPressEdit(KeyPressEditEventArgs e) { if (KeyPressEdit != null) KeyPressEdit(this, e); }
        protected virtual void OnChangeEdit(EventArgs e) { if (ChangeEdit != null) ChangeEdit(this, e); }

        private void View_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            var args = new RowColEventArgs(viewRows[e.RowIndex], viewCols[e.ColumnIndex]);
            if (!CanEdit(args.Row, args.Col)) { e.Cancel = true; return; }
            OnBeforeEdit(args);
            e.Cancel = args.Cancel;
        }

        private void View_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            int r = viewRows[e.RowIndex], c = viewCols[e.ColumnIndex];
            this[r, c] = e.Value;
            OnAfterEdit(new RowColEventArgs(r, c));
        }

        private void View_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            // SyncNow only ever creates text and check box columns, so this test is never met and
            // CellButtonClick is not raised here. C1FlexGrid raises it when a cell's button is
            // clicked.
            if (view.Columns[e.ColumnIndex] is DataGridViewButtonColumn)
                OnCellButtonClick(new RowColEventArgs(viewRows[e.RowIndex], viewCols[e.ColumnIndex]));
        }

        private void Editor_KeyPress(object sender, KeyPressEventArgs e)
        {
            var args = new KeyPressEditEventArgs(row, col, e.KeyChar);
            OnKeyPressEdit(args);
            e.Handled = args.Handled;
        }

        private void View_CurrentCellChanged(object sender, EventArgs e)
        {
            if (syncing || view.CurrentCell == null) return;
            row = viewRows[view.CurrentCell.RowIndex];
            col = viewCols[view.CurrentCell.ColumnIndex];
            rowSel = row; colSel = col;
            MovePosition();
        }

        /// <summary>RowSel and ColSel: the selected cell farthest from the current one (the selection is set after the current cell).</summary>
        private void SelectionToRange()
        {
            if (syncing || view.CurrentCell == null) return;
            rowSel = row; colSel = col;
            foreach (DataGridViewCell cell in view.SelectedCells)
            {
                if (cell.RowIndex >= 0 && Math.Abs(viewRows[cell.RowIndex] - row) > Math.Abs(rowSel - row)) rowSel = viewRows[cell.RowIndex];
                if (cell.ColumnIndex >= 0 && Math.Abs(viewCols[cell.ColumnIndex] - col) > Math.Abs(colSel - col)) colSel = viewCols[cell.ColumnIndex];
            }
        }

        private bool CanEdit(int r, int c)
        {
            return AllowEditing && cols[c].AllowEditing && (r >= rows.Count || rows[r].AllowEditing);
        }

        private void View_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only a DataView or a sortable BindingSource is sorted here: an unbound grid never
            // sorts, MultiColumn acts like SingleColumn and the column's AllowSorting is not
            // checked. C1FlexGrid sorts unbound rows too.
            if (AllowSorting == AllowSortingEnum.None || e.Button != MouseButtons.Left) return;
            var dv = list as DataView;
            if (dv == null && dataSource is BindingSource && ((BindingSource)dataSource).SupportsSorting)
            {
                var bs = (BindingSource)dataSource;
                string name = cols[viewCols[e.ColumnIndex]].Name;
                bs.Sort = name + (bs.Sort == name + " ASC" ? " DESC" : " ASC");
            }
            else if (dv != null)
            {
                string name = cols[viewCols[e.ColumnIndex]].Name;
                dv.Sort = name + (dv.Sort == name + " ASC" ? " DESC" : " ASC");
            }
        }
        #endregion

        #region files
        /// <summary>Writes the grid as tab-separated text, the fixed rows included when asked.</summary>
        public void SaveExcel(string fileName, string sheetName, FileFlags flags)
        {
            // sheetName is ignored and tab-separated text is written instead of a workbook,
            // whereas C1FlexGrid saves an Excel file with a sheet of that name.
            SaveGrid(fileName, flags);
        }

        public void SaveExcel(string fileName, FileFlags flags) { SaveGrid(fileName, flags); }

        public void SaveGrid(string fileName, FileFlags flags)
        {
            // IncludeFixedCells adds only the last fixed row, the captions, and fixed columns are
            // never written; the other flags are ignored. C1FlexGrid writes every fixed cell when
            // asked.
            int first = (flags & FileFlags.IncludeFixedCells) != 0 ? rows.Fixed - 1 : rows.Fixed;
            var sb = new StringBuilder();
            for (int r = Math.Max(first, 0); r < rows.Count; r++)
            {
                if (!rows[r].Visible) continue;
                bool firstCol = true;
                for (int c = cols.Fixed; c < cols.Count; c++)
                {
                    if (!cols[c].Visible) continue;
                    if (!firstCol) sb.Append('\t');
                    sb.Append(r < rows.Fixed ? cols[c].Caption : GetDataDisplay(r, c));
                    firstCol = false;
                }
                sb.Append("\r\n");
            }
            File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
        }
        #endregion

        #region the view
        public void BeginUpdate() { updating++; }
        public void EndUpdate() { if (updating > 0) updating--; if (updating == 0) Changed(); }

        public void BeginInit() { BeginUpdate(); }
        public void EndInit() { EndUpdate(); }

        /// <summary>Called on each change: the view is brought up to date once the change is over.</summary>
        internal void Changed()
        {
            if (updating > 0 || syncPending) return;
            if (IsHandleCreated)
            {
                syncPending = true;
                BeginInvoke((MethodInvoker)SyncNow);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            SyncNow();
        }

        public override void Refresh()
        {
            SyncNow();
            base.Refresh();
        }

        private void SyncNow()
        {
            syncPending = false;
            if (syncing) return;
            syncing = true;
            try
            {
                viewCols.Clear();
                for (int c = cols.Fixed; c < cols.Count; c++) if (cols[c].Visible) viewCols.Add(c);
                viewRows.Clear();
                for (int r = rows.Fixed; r < rows.Count; r++) if (rows[r].Visible) viewRows.Add(r);

                bool same = view.Columns.Count == viewCols.Count;
                for (int i = 0; same && i < viewCols.Count; i++)
                    same = (view.Columns[i] is DataGridViewCheckBoxColumn) == (cols[viewCols[i]].DataType == typeof(bool));
                if (!same)
                {
                    view.RowCount = 0;
                    view.Columns.Clear();
                    foreach (int c in viewCols)
                    {
                        DataGridViewColumn dc = cols[c].DataType == typeof(bool) ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                        dc.SortMode = DataGridViewColumnSortMode.Programmatic;
                        view.Columns.Add(dc);
                    }
                }
                for (int i = 0; i < viewCols.Count; i++)
                {
                    Column c = cols[viewCols[i]];
                    DataGridViewColumn dc = view.Columns[i];
                    dc.Name = c.Name;
                    // Only the last fixed row reaches the view, as the column header texts.
                    // Further fixed rows and the contents of fixed columns are not shown, whereas
                    // C1FlexGrid draws every fixed cell.
                    dc.HeaderText = rows.Fixed > 0 ? Convert.ToString(this[rows.Fixed - 1, viewCols[i]]) : c.Caption;
                    dc.ReadOnly = !CanEdit(rows.Fixed, viewCols[i]);
                    dc.Frozen = viewCols[i] < cols.Frozen + cols.Fixed && cols.Frozen > 0;
                    dc.DefaultCellStyle.Alignment = ToContent(c.StyleOrNull == null ? TextAlignEnum.GeneralCenter : c.TextAlign, c.DataType);
                    bool fill = ExtendLastCol && i == viewCols.Count - 1 && !dc.Frozen;
                    dc.AutoSizeMode = fill ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.None;
                    if (!fill) dc.Width = Math.Max(c.Width, 2);
                }
                view.RowHeadersVisible = cols.Fixed > 0;
                view.ColumnHeadersVisible = rows.Fixed > 0;
                view.RowTemplate.Height = rows.DefaultSize;
                int count = view.Columns.Count == 0 ? 0 : viewRows.Count;
                if (view.RowCount != count) view.RowCount = count;
                int vr = viewRows.IndexOf(row), vc = viewCols.IndexOf(col);
                if (vr >= 0 && vc >= 0 && (view.CurrentCell == null || view.CurrentCell.RowIndex != vr || view.CurrentCell.ColumnIndex != vc) && !view.IsCurrentCellInEditMode)
                {
                    try { view.CurrentCell = view[vc, vr]; } catch (InvalidOperationException) { }
                }
                // Of the named styles, only the back colours of Alternate and Highlight reach the
                // view; Normal, Fixed, Focus and the rest are ignored, unlike C1FlexGrid.
                if (Styles["Alternate"] != null && !Styles.Alternate.BackColor.IsEmpty)
                    view.AlternatingRowsDefaultCellStyle.BackColor = Styles.Alternate.BackColor;
                if (Styles["Highlight"] != null && !Styles.Highlight.BackColor.IsEmpty)
                    view.DefaultCellStyle.SelectionBackColor = Styles.Highlight.BackColor;
                view.Invalidate();
            }
            finally { syncing = false; }
        }

        /// <summary>
        /// The vertical part of an alignment is dropped, so every cell is centred vertically,
        /// whereas C1FlexGrid honours Top and Bottom.
        /// </summary>
        private static DataGridViewContentAlignment ToContent(TextAlignEnum a, Type type)
        {
            switch (a)
            {
                case TextAlignEnum.CenterTop: case TextAlignEnum.CenterCenter: case TextAlignEnum.CenterBottom: return DataGridViewContentAlignment.MiddleCenter;
                case TextAlignEnum.RightTop: case TextAlignEnum.RightCenter: case TextAlignEnum.RightBottom: return DataGridViewContentAlignment.MiddleRight;
                case TextAlignEnum.LeftTop: case TextAlignEnum.LeftCenter: case TextAlignEnum.LeftBottom: return DataGridViewContentAlignment.MiddleLeft;
            }
            bool number = type != null && type.IsPrimitive && type != typeof(bool) || type == typeof(decimal);
            return number ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
        }

        private object GetViewValue(int vr, int vc)
        {
            if (vr < 0 || vr >= viewRows.Count || vc < 0 || vc >= viewCols.Count) return null;
            int r = viewRows[vr], c = viewCols[vc];
            if (cols[c].DataType == typeof(bool))
            {
                object v = this[r, c];
                return v is bool ? v : (object)(GetCellCheck(r, c) == CheckEnum.Checked);
            }
            if (cols[c].DataMap != null)
            {
                object key = this[r, c];
                if (key != null && cols[c].DataMap.Contains(key)) return cols[c].DataMap[key];
            }
            return GetDataDisplay(r, c);
        }

        private void View_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= viewRows.Count || e.ColumnIndex >= viewCols.Count) return;
            int r = viewRows[e.RowIndex], c = viewCols[e.ColumnIndex];
            // The first style found wins, with no merging of cell, row and column styles, and only
            // its colours and font are used. C1FlexGrid combines the styles and also applies their
            // alignment, format and border.
            CellStyle s = GetCellStyle(r, c) ?? rows[r].StyleOrNull ?? cols[c].StyleOrNull;
            if (s == null) return;
            if (!s.BackColor.IsEmpty) e.CellStyle.BackColor = s.BackColor;
            if (!s.ForeColor.IsEmpty) e.CellStyle.ForeColor = s.ForeColor;
            if (s.Font != null) e.CellStyle.Font = s.Font;
        }
        #endregion
    }
}

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
    public enum BorderStyleEnum { None, FixedSingle, Fixed3D, Light3D, XpThemes }
}
