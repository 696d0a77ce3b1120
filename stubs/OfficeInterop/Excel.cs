// Stand-in for Microsoft.Office.Interop.Excel (the Excel host program): the types and members that ExcelHelper2 and ExcelHandle call,
// working on the workbook files through NPOI (.xls and .xlsx); nothing is shown.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlAutoFillType { xlFillSeries = 2, xlFillWeekdays = 6, xlFillMonths = 7 }
    public enum XlDirection { xlDown = -4121 }
    public enum XlFileFormat { xlCSV = 6, xlTextWindows = 20, xlHtml = 44 }
    public enum XlHAlign { xlHAlignLeft = -4131, xlHAlignCenter = -4108 }
    public enum XlVAlign { xlVAlignCenter = -4108 }
    public enum XlLineStyle { xlContinuous = 1 }
    public enum XlPattern { xlPatternSolid = 1 }
    public enum XlSaveAsAccessMode { xlExclusive = 3 }
    public enum XlSheetVisibility { xlSheetHidden = 0 }

    /// <summary>Excel.Application: the host of the open workbooks.</summary>
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks();
            ActiveWindow = new Window(this);
        }

        /// <summary>
        /// These three setters do nothing in this stub. In Excel, Visible shows the application
        /// window and the other two turn its prompts on or off.
        /// </summary>
        public bool Visible { set { } }
        public bool DisplayAlerts { set { } }
        public bool AlertBeforeOverwriting { set { } }
        public Workbooks Workbooks { get; private set; }
        public Window ActiveWindow { get; private set; }
        /// <summary>
        /// Quit here only forgets the open workbooks and saves nothing, where Excel ends the
        /// application.
        /// </summary>
        public void Quit() { Workbooks.Close(); }
    }

    /// <summary>The window of the active workbook: freezing panes freezes its active sheet at the split.</summary>
    public class Window
    {
        private readonly Application app;
        private int splitColumn, splitRow;
        internal Window(Application app) { this.app = app; }
        public int SplitColumn { set { splitColumn = value; } }
        public int SplitRow { set { splitRow = value; } }
        public bool FreezePanes
        {
            set
            {
                IWorkbook book = app.Workbooks.Active.book;
                book.GetSheetAt(book.ActiveSheetIndex).CreateFreezePane(value ? splitColumn : 0, value ? splitRow : 0);
            }
        }
    }

    public class Workbooks
    {
        private readonly List<Workbook> open = new List<Workbook>();
        internal Workbook Active { get { return open.Last(); } }

        /// <summary>A new workbook of one empty sheet.</summary>
        public Workbook Add(object template)
        {
            // The template argument is ignored here, unlike Excel, which bases the new workbook on
            // a template file given there.
            IWorkbook book = new XSSFWorkbook();
            book.CreateSheet("Sheet1");
            return Opened(new Workbook(this, book, null));
        }

        public Workbook Open(string filename, object updateLinks, object readOnly, object format, object password, object writeResPassword, object ignoreReadOnlyRecommended, object origin, object delimiter, object editable, object notify, object converter, object addToMru, object local, object corruptLoad)
        {
            // Only filename is used. The read-only, password, delimiter and other arguments that
            // Excel applies are ignored.
            return Opened(new Workbook(this, WorkbookFactory.Create(new MemoryStream(File.ReadAllBytes(filename))), filename));
        }

        public void Close() { open.Clear(); }

        private Workbook Opened(Workbook workbook) { open.Add(workbook); return workbook; }
        internal void Remove(Workbook workbook) { open.Remove(workbook); }
    }

    public class Workbook
    {
        internal readonly IWorkbook book;
        private readonly Workbooks owner;
        private string path;
        /// <summary>The styles made from each cell style by a change, so cells given the same change share one.</summary>
        internal readonly Dictionary<string, ICellStyle> changed = new Dictionary<string, ICellStyle>();

        internal Workbook(Workbooks owner, IWorkbook book, string path)
        {
            this.owner = owner;
            this.book = book;
            this.path = path;
            Styles = new Styles(this);
        }

        public object ActiveSheet { get { return new Worksheet(this, book.GetSheetAt(book.ActiveSheetIndex)); } }
        public Sheets Worksheets { get { return new Sheets(this); } }
        public Sheets Sheets { get { return new Sheets(this); } }
        public Styles Styles { get; private set; }

        public void SaveCopyAs(object filename) { Write((string)filename, null); }
        public void Save() { Write(path, null); }

        public void SaveAs(object filename, object fileFormat, object password, object writeResPassword, object readOnlyRecommended, object createBackup, XlSaveAsAccessMode accessMode, object conflictResolution, object addToMru, object textCodepage, object textVisualLayout, object local)
        {
            path = (string)filename;
            // Only the file name and a CSV, text or HTML format take effect. The password, access
            // mode and other arguments are ignored, unlike Excel.
            Write(path, fileFormat as XlFileFormat?);
        }

        public void Close(object saveChanges, object filename, object routeWorkbook)
        {
            // Only a true saveChanges saves. A missing one closes without saving, where Excel asks
            // the user about a changed workbook.
            if (true.Equals(saveChanges)) SaveAs(filename as string ?? path, null, null, null, null, null, XlSaveAsAccessMode.xlExclusive, null, null, null, null, null);
            owner.Remove(this);
        }

        /// <summary>The palette's colour nearest to an Excel colour (red in the low byte, then green, then blue).</summary>
        internal static short ColorIndex(int color)
        {
            // Excel keeps any RGB colour. This stub rounds it to the palette colour with the least
            // summed squared difference of red, green and blue.
            int[] rgb = { color & 0xFF, (color >> 8) & 0xFF, (color >> 16) & 0xFF };
            return HSSFColor.GetIndexHash().Values.OrderBy(c => Enumerable.Range(0, 3).Sum(i => (c.RGB[i] - rgb[i]) * (c.RGB[i] - rgb[i]))).First().Indexed;
        }

        /// <summary>Writes the workbook, or its active sheet's cells as shown for CSV (comma-separated), text (tab-separated) and HTML (a table).</summary>
        private void Write(string file, XlFileFormat? format)
        {
            if (format == null)
            {
                using (FileStream fs = File.Create(file)) book.Write(fs);
                return;
            }
            var formatter = new DataFormatter();
            var lines = new List<string>();
            ISheet sheet = book.GetSheetAt(book.ActiveSheetIndex);
            for (int r = 0; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                IEnumerable<string> texts = Enumerable.Range(0, row == null ? 0 : Math.Max((int)row.LastCellNum, 0)).Select(c => formatter.FormatCellValue(row.GetCell(c)));
                lines.Add(format == XlFileFormat.xlCSV || format == XlFileFormat.xlTextWindows
                    ? string.Join(format == XlFileFormat.xlCSV ? "," : "\t", texts.Select(t => t.IndexOfAny(new[] { format == XlFileFormat.xlCSV ? ',' : '\t', '"', '\n' }) < 0 ? t : "\"" + t.Replace("\"", "\"\"") + "\""))
                    : "<tr>" + string.Concat(texts.Select(t => "<td>" + WebUtility.HtmlEncode(t) + "</td>")) + "</tr>");
            }
            File.WriteAllLines(file, format != XlFileFormat.xlHtml ? lines : new[] { "<html><body><table>" }.Concat(lines).Concat(new[] { "</table></body></html>" }));
        }
    }

    /// <summary>The sheets of a workbook, by number from 1 or by name.</summary>
    public class Sheets
    {
        private readonly Workbook workbook;
        internal Sheets(Workbook workbook) { this.workbook = workbook; }
        public int Count { get { return workbook.book.NumberOfSheets; } }
        public object this[object index]
        {
            // An unknown sheet name gives a Worksheet over null here, because NPOI's GetSheet
            // returns null, where Excel throws at once.
            get { return new Worksheet(workbook, index is string ? workbook.book.GetSheet((string)index) : workbook.book.GetSheetAt(Convert.ToInt32(index) - 1)); }
        }
    }

    public class Worksheet
    {
        internal readonly Workbook workbook;
        internal readonly ISheet sheet;
        internal Worksheet(Workbook workbook, ISheet sheet) { this.workbook = workbook; this.sheet = sheet; }

        public string Name { get { return sheet.SheetName; } set { workbook.book.SetSheetName(Index - 1, value); } }
        public int Index { get { return workbook.book.GetSheetIndex(sheet) + 1; } }
        public Range Cells { get { return new Range(this, 1, 1, MaxRow, MaxColumn); } }
        /// <summary>
        /// Rows and Columns are the same block as Cells here, unlike Excel, where they are
        /// collections of whole rows and whole columns.
        /// </summary>
        public Range Rows { get { return Cells; } }
        public Range Columns { get { return Cells; } }
        /// <summary>
        /// Any value hides the sheet in this stub. In Excel, xlSheetVisible shows it again.
        /// </summary>
        public XlSheetVisibility Visible { set { workbook.book.SetSheetHidden(Index - 1, SheetState.Hidden); } }
        public object Next { get { return Index < workbook.book.NumberOfSheets ? new Worksheet(workbook, workbook.book.GetSheetAt(Index)) : null; } }
        internal int MaxRow { get { return workbook.book.SpreadsheetVersion.MaxRows; } }
        internal int MaxColumn { get { return workbook.book.SpreadsheetVersion.MaxColumns; } }

        /// <summary>The block from cell1 to cell2 (each a Range or an address such as "B4"); cell2 missing gives cell1 alone.</summary>
        public Range get_Range(object cell1, object cell2)
        {
            Range a = At(cell1), b = cell2 == null || cell2 == Missing.Value ? a : At(cell2);
            return new Range(this, Math.Min(a.r1, b.r1), Math.Min(a.c1, b.c1), Math.Max(a.r2, b.r2), Math.Max(a.c2, b.c2));
        }

        private Range At(object cell)
        {
            var range = cell as Range;
            if (range != null) return range;
            var reference = new CellReference((string)cell);
            return new Range(this, reference.Row + 1, reference.Col + 1, reference.Row + 1, reference.Col + 1);
        }

        /// <summary>The text box of that name on the sheet.</summary>
        public object TextBoxes(object index)
        {
            // Only a name finds a box here: a number is turned into text and compared with the
            // names, where Excel takes it as the box's index.
            string name = Convert.ToString(index);
            var hssf = sheet.DrawingPatriarch as HSSFPatriarch;
            if (hssf != null)
            {
                HSSFTextbox box = hssf.Children.OfType<HSSFTextbox>().First(t => t.ShapeName == name);
                return new TextBox(text => box.String = new HSSFRichTextString(text));
            }
            XSSFSimpleShape shape = ((XSSFDrawing)sheet.DrawingPatriarch).GetShapes().OfType<XSSFSimpleShape>().First(s => s.Name == name);
            return new TextBox(text => shape.SetText(text));
        }

        /// <summary>A copy of the sheet, put before the sheet before or after the sheet after.</summary>
        public void Copy(object before, object after)
        {
            ISheet copy = workbook.book.CloneSheet(Index - 1);
            var next = after as Worksheet;
            workbook.book.SetSheetOrder(copy.SheetName, next != null ? next.Index : ((Worksheet)before).Index - 1);
        }

        public void Delete() { workbook.book.RemoveSheetAt(Index - 1); }
    }

    /// <summary>A block of cells of a sheet, rows r1..r2 and columns c1..c2 counted from 1.</summary>
    public class Range
    {
        internal readonly Worksheet worksheet;
        internal readonly int r1, c1, r2, c2;

        internal Range(Worksheet worksheet, int r1, int c1, int r2, int c2)
        {
            this.worksheet = worksheet;
            this.r1 = r1; this.c1 = c1; this.r2 = r2; this.c2 = c2;
        }

        private ISheet Sheet { get { return worksheet.sheet; } }
        private bool WholeColumns { get { return r1 == 1 && r2 == worksheet.MaxRow; } }

        /// <summary>The cell at row and column from the block's top-left; a missing row gives the whole column, a missing column the whole row.</summary>
        public object this[object row, object column]
        {
            get
            {
                if (row == Missing.Value) return new Range(worksheet, 1, c1 + Convert.ToInt32(column) - 1, worksheet.MaxRow, c1 + Convert.ToInt32(column) - 1);
                int r = r1 + Convert.ToInt32(row) - 1;
                if (column == Missing.Value) return new Range(worksheet, r, 1, r, worksheet.MaxColumn);
                int c = c1 + Convert.ToInt32(column) - 1;
                return new Range(worksheet, r, c, r, c);
            }
            set { ((Range)this[row, column]).Value = value; }
        }

        public Range Cells { get { return this; } }
        public Range Columns { get { return this; } }
        public Range EntireColumn { get { return new Range(worksheet, 1, c1, worksheet.MaxRow, c2); } }
        public Range get_Resize(object rowSize, object columnSize) { return new Range(worksheet, r1, c1, r1 + Convert.ToInt32(rowSize) - 1, c1 + Convert.ToInt32(columnSize) - 1); }

        /// <summary>A two-dimensional array fills the block from its top-left; any other value goes into every cell (of merged cells,
        /// the top-left one holds it). Text starting with '=' is a formula, with an apostrophe text as it stands.</summary>
        public object Value
        {
            set
            {
                var array = value as Array;
                if (array != null && array.Rank == 2)
                {
                    for (int r = 0; r < Math.Min(array.GetLength(0), r2 - r1 + 1); r++)
                        for (int c = 0; c < Math.Min(array.GetLength(1), c2 - c1 + 1); c++)
                            SetCell(Cell(r1 + r, c1 + c), array.GetValue(r, c));
                    return;
                }
                foreach (ICell cell in Each())
                    if (!Sheet.MergedRegions.Any(m => m.IsInRange(cell.RowIndex, cell.ColumnIndex) && (m.FirstRow != cell.RowIndex || m.FirstColumn != cell.ColumnIndex)))
                        SetCell(cell, value);
            }
        }

        public object Value2 { set { Value = value; } }
        public object FormulaArray { set { Value = value; } }
        /// <summary>
        /// Both are set like Value here. An R1C1 formula is not translated to A1 references, and an
        /// array formula becomes one formula per cell, unlike Excel.
        /// </summary>
        public object FormulaR1C1 { set { Value = value; } }

        /// <summary>The top-left cell's text as shown.</summary>
        public object Text
        {
            get
            {
                // Only the top-left cell is read, where Excel gives null for a block whose cells
                // show different texts.
                IRow row = Sheet.GetRow(r1 - 1);
                return new DataFormatter().FormatCellValue(row == null ? null : row.GetCell(c1 - 1), worksheet.workbook.book.GetCreationHelper().CreateFormulaEvaluator());
            }
        }

        private static void SetCell(ICell cell, object value)
        {
            string text = value as string;
            if (value == null || value == DBNull.Value) cell.SetBlank();
            else if (value is bool) cell.SetCellValue((bool)value);
            else if (value is DateTime) cell.SetCellValue((DateTime)value);
            else if (text == null) cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            else if (text.StartsWith("=")) cell.SetCellFormula(text.Substring(1));
            else cell.SetCellValue(text.StartsWith("'") ? text.Substring(1) : text);
        }

        private ICell Cell(int r, int c)
        {
            IRow row = Sheet.GetRow(r - 1) ?? Sheet.CreateRow(r - 1);
            return row.GetCell(c - 1) ?? row.CreateCell(c - 1);
        }

        /// <summary>Every cell of the block, made where missing.</summary>
        private IEnumerable<ICell> Each()
        {
            for (int r = r1; r <= r2; r++)
                for (int c = c1; c <= c2; c++)
                    yield return Cell(r, c);
        }

        /// <summary>The cells of the block that hold something.</summary>
        private IEnumerable<ICell> Existing()
        {
            for (int r = r1; r <= Math.Min(r2, Sheet.LastRowNum + 1); r++)
            {
                IRow row = Sheet.GetRow(r - 1);
                if (row != null)
                    foreach (ICell cell in row.Cells.ToList())
                        if (cell.ColumnIndex + 1 >= c1 && cell.ColumnIndex + 1 <= c2) yield return cell;
            }
        }

        /// <summary>Gives each cell of the block its style with the change named key made (one new style per old style and change).</summary>
        internal void Restyle(string key, Action<ICellStyle> change)
        {
            Workbook workbook = worksheet.workbook;
            foreach (ICell cell in Each())
            {
                ICellStyle style;
                string name = cell.CellStyle.Index + "|" + key;
                if (!workbook.changed.TryGetValue(name, out style))
                {
                    style = workbook.book.CreateCellStyle();
                    style.CloneStyleFrom(cell.CellStyle);
                    change(style);
                    workbook.changed[name] = style;
                }
                cell.CellStyle = style;
            }
        }

        public object MergeCells { set { if (true.Equals(value) && (r2 > r1 || c2 > c1)) Sheet.AddMergedRegion(new CellRangeAddress(r1 - 1, r2 - 1, c1 - 1, c2 - 1)); } }
        public object HorizontalAlignment { set { Restyle("h" + value, s => s.Alignment = HAlign(value)); } }
        /// <summary>
        /// Any value centres vertically here, while Excel applies the alignment given.
        /// </summary>
        public object VerticalAlignment { set { Restyle("v" + value, s => s.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center); } }
        public object RowHeight { set { for (int r = r1; r <= r2; r++) (Sheet.GetRow(r - 1) ?? Sheet.CreateRow(r - 1)).HeightInPoints = Convert.ToSingle(value); } }
        /// <summary>The named style of the workbook for every cell.</summary>
        public object Style { set { ICellStyle style = worksheet.workbook.Styles[value].style; foreach (ICell cell in Each()) cell.CellStyle = style; } }
        public Font Font { get { return new Font(worksheet.workbook, Restyle); } }
        public Interior Interior { get { return new Interior(Restyle); } }
        public Borders Borders { get { return new Borders(Restyle); } }

        internal static NPOI.SS.UserModel.HorizontalAlignment HAlign(object value)
        {
            // Any value but centre gives left alignment here, where Excel keeps right, justify and
            // the other alignments.
            return Equals(value, XlHAlign.xlHAlignCenter) ? NPOI.SS.UserModel.HorizontalAlignment.Center : NPOI.SS.UserModel.HorizontalAlignment.Left;
        }

        /// <summary>Each column of the block as wide as its widest text.</summary>
        public object AutoFit()
        {
            for (int c = c1; c <= c2; c++) Sheet.AutoSizeColumn(c - 1);
            return null;
        }

        /// <summary>Empties the cells, keeping their formats.</summary>
        public object ClearContents()
        {
            foreach (ICell cell in Existing()) cell.SetBlank();
            return null;
        }

        /// <summary>Makes the block's top-left cell the sheet's active cell.</summary>
        public object Select()
        {
            Sheet.ActiveCell = new CellAddress(r1 - 1, c1 - 1);
            return null;
        }

        /// <summary>Whole columns move the columns from here right; otherwise the rows from here move down.</summary>
        public object Insert(object shift, object copyOrigin)
        {
            // shift and copyOrigin are ignored. A block short of whole columns moves whole sheet
            // rows down, where Excel can shift only the block's cells, and can shift them to the
            // right.
            if (WholeColumns) MoveColumns(c1, c2 - c1 + 1);
            else if (r1 <= Sheet.LastRowNum + 1) Sheet.ShiftRows(r1 - 1, Sheet.LastRowNum, r2 - r1 + 1);
            return null;
        }

        /// <summary>Whole columns go and the columns right of them move left; otherwise the rows go and the rows below move up.</summary>
        public object Delete(object shift)
        {
            if (WholeColumns)
            {
                foreach (ICell cell in Existing()) cell.Row.RemoveCell(cell);
                MoveColumns(c2 + 1, c1 - c2 - 1);
                return null;
            }
            for (int r = r1; r <= r2; r++) { IRow row = Sheet.GetRow(r - 1); if (row != null) Sheet.RemoveRow(row); }
            if (r2 <= Sheet.LastRowNum) Sheet.ShiftRows(r2, Sheet.LastRowNum, r1 - r2 - 1);
            return null;
        }

        /// <summary>Moves the cells of every row from column first on by n columns.</summary>
        private void MoveColumns(int first, int n)
        {
            foreach (IRow row in Sheet)
            {
                List<ICell> cells = row.Cells.Where(cell => cell.ColumnIndex + 1 >= first).ToList();
                foreach (ICell cell in n > 0 ? cells.OrderByDescending(cell => cell.ColumnIndex) : cells.OrderBy(cell => cell.ColumnIndex))
                {
                    ICell moved = row.CreateCell(cell.ColumnIndex + n);
                    CopyCell(cell, moved);
                    row.RemoveCell(cell);
                }
            }
        }

        private static void CopyCell(ICell from, ICell to)
        {
            to.CellStyle = from.CellStyle;
            switch (from.CellType)
            {
                case CellType.Numeric: to.SetCellValue(from.NumericCellValue); break;
                case CellType.Boolean: to.SetCellValue(from.BooleanCellValue); break;
                // The formula text is copied as it stands, where Excel moves its relative
                // references along with the copy.
                case CellType.Formula: to.SetCellFormula(from.CellFormula); break;
                case CellType.String: to.SetCellValue(from.StringCellValue); break;
                default: to.SetBlank(); break;
            }
        }

        /// <summary>Copies the cells and their formats onto the block whose top-left is destination's.</summary>
        public object Copy(object destination)
        {
            var target = (Range)destination;
            foreach (ICell cell in Existing().ToList())
                CopyCell(cell, target.Cell(target.r1 + cell.RowIndex + 1 - r1, target.c1 + cell.ColumnIndex + 1 - c1));
            return null;
        }

        /// <summary>Continues the block's first cells through destination: numbers by their step (1 from one number), day and
        /// month names through the week (working days only for weekdays) and the year; other text is copied.</summary>
        public object AutoFill(Range destination, XlAutoFillType type)
        {
            DateTimeFormatInfo names = CultureInfo.CurrentCulture.DateTimeFormat;
            string[] list = type == XlAutoFillType.xlFillMonths ? names.MonthNames.Take(12).ToArray() : names.DayNames;
            string first = Convert.ToString(Text);
            int at = Array.IndexOf(list, first.Trim()), i = 0;
            double start, second;
            bool number = double.TryParse(first, NumberStyles.Float, CultureInfo.InvariantCulture, out start);
            // Text ending in a number, such as "Item 1", is copied unchanged here, where Excel's
            // series fill counts the number up.
            double step = r2 > r1 && double.TryParse(Convert.ToString(new Range(worksheet, r1 + 1, c1, r1 + 1, c1).Text), NumberStyles.Float, CultureInfo.InvariantCulture, out second) ? second - start : 1;
            foreach (ICell cell in destination.Each())
            {
                if (number) SetCell(cell, start + step * i++);
                else if (at < 0) SetCell(cell, first);
                else
                {
                    SetCell(cell, list[at]);
                    do at = (at + 1) % list.Length;
                    while (type == XlAutoFillType.xlFillWeekdays && (at == (int)DayOfWeek.Saturday || at == (int)DayOfWeek.Sunday));
                }
            }
            return null;
        }
    }

    /// <summary>A text box shape on a sheet.</summary>
    public class TextBox
    {
        private readonly Action<string> setText;
        internal TextBox(Action<string> setText) { this.setText = setText; }
        public object Text { set { setText(Convert.ToString(value)); } }
    }

    /// <summary>The workbook's named styles.</summary>
    public class Styles
    {
        private readonly Workbook workbook;
        private readonly Dictionary<string, Style> named = new Dictionary<string, Style>();
        internal Styles(Workbook workbook) { this.workbook = workbook; }
        /// <summary>
        /// Only styles made by Add are known, so a built-in name such as "Normal" throws here,
        /// unlike Excel. Add also ignores basedOn.
        /// </summary>
        public Style this[object index] { get { return named[Convert.ToString(index)]; } }
        public Style Add(string name, object basedOn) { return named[name] = new Style(workbook, workbook.book.CreateCellStyle()); }
    }

    public class Style
    {
        internal readonly ICellStyle style;
        private readonly Workbook workbook;
        internal Style(Workbook workbook, ICellStyle style) { this.workbook = workbook; this.style = style; }
        public Font Font { get { return new Font(workbook, (key, change) => change(style)); } }
        public Interior Interior { get { return new Interior((key, change) => change(style)); } }
        public object HorizontalAlignment { set { style.Alignment = Range.HAlign(value); } }
        public object VerticalAlignment { set { style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center; } }
    }

    /// <summary>The font of a range or a style: each change gives the cells a copy of their font so changed.</summary>
    public class Font
    {
        private readonly Workbook workbook;
        private readonly Action<string, Action<ICellStyle>> restyle;
        internal Font(Workbook workbook, Action<string, Action<ICellStyle>> restyle) { this.workbook = workbook; this.restyle = restyle; }

        public object Name { set { Change("n" + value, f => f.FontName = Convert.ToString(value)); } }
        public object Size { set { Change("s" + value, f => f.FontHeightInPoints = Convert.ToDouble(value)); } }
        public object Bold { set { Change("b" + value, f => f.IsBold = Convert.ToBoolean(value)); } }
        public object Color { set { Change("c" + value, f => f.Color = Workbook.ColorIndex(Convert.ToInt32(value))); } }

        private void Change(string key, Action<IFont> change)
        {
            restyle("font" + key, style =>
            {
                // The new font keeps only the name, size, bold and colour of the old one, so
                // italic, underline and the like are lost, unlike Excel.
                IFont old = style.GetFont(workbook.book), font = workbook.book.CreateFont();
                font.FontName = old.FontName;
                font.FontHeightInPoints = old.FontHeightInPoints;
                font.IsBold = old.IsBold;
                font.Color = old.Color;
                change(font);
                style.SetFont(font);
            });
        }
    }

    /// <summary>The fill of a range or a style; a colour fills solid.</summary>
    public class Interior
    {
        private readonly Action<string, Action<ICellStyle>> restyle;
        internal Interior(Action<string, Action<ICellStyle>> restyle) { this.restyle = restyle; }

        public object Color
        {
            set
            {
                short index = Workbook.ColorIndex(Convert.ToInt32(value));
                restyle("fill" + index, s => { s.FillForegroundColor = index; s.FillPattern = FillPattern.SolidForeground; });
            }
        }

        /// <summary>
        /// Any value gives a solid fill here, while Excel applies the pattern given.
        /// </summary>
        public object Pattern { set { restyle("solid", s => s.FillPattern = FillPattern.SolidForeground); } }
    }

    /// <summary>The borders of a range: a line style draws all four sides thin.</summary>
    public class Borders
    {
        private readonly Action<string, Action<ICellStyle>> restyle;
        internal Borders(Action<string, Action<ICellStyle>> restyle) { this.restyle = restyle; }

        public object LineStyle
        {
            // Any value draws thin lines on all four sides here, where Excel applies the style
            // given, including none.
            set { restyle("border", s => s.BorderTop = s.BorderBottom = s.BorderLeft = s.BorderRight = BorderStyle.Thin); }
        }
    }
}
