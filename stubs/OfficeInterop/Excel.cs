// Stand-in for Microsoft.Office.Interop.Excel (the Excel host program): the types and members the code calls; starting Excel fails as it does where Excel is not installed.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlAutoFillType { xlFillSeries = 2, xlFillWeekdays = 6, xlFillMonths = 7 }
    public enum XlDirection { xlDown = -4121 }
    public enum XlFileFormat { xlCSV = 6, xlHtml = 44 }
    public enum XlHAlign { xlHAlignLeft = -4131, xlHAlignCenter = -4108 }
    public enum XlVAlign { xlVAlignCenter = -4108 }
    public enum XlLineStyle { xlContinuous = 1 }
    public enum XlPattern { xlPatternSolid = 1 }
    public enum XlSaveAsAccessMode { xlExclusive = 3 }
    public enum XlSheetVisibility { xlSheetHidden = 0 }

    /// <summary>Excel.Application: creating it fails, since no Excel host program is installed here.</summary>
    public class Application
    {
        public Application()
        {
            throw new COMException("Excel is not installed on this machine.");
        }

        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; }
        public bool AlertBeforeOverwriting { get; set; }
        public Workbooks Workbooks { get; }
        public Window ActiveWindow { get; }
        public void Quit() { }
    }

    public interface Window
    {
        int SplitColumn { get; set; }
        int SplitRow { get; set; }
        bool FreezePanes { get; set; }
    }

    public interface Workbooks
    {
        Workbook Add(object template);
        void Close();
        Workbook Open(string filename, object updateLinks, object readOnly, object format, object password, object writeResPassword, object ignoreReadOnlyRecommended, object origin, object delimiter, object editable, object notify, object converter, object addToMru, object local, object corruptLoad);
    }

    public interface Workbook
    {
        object ActiveSheet { get; }
        Sheets Worksheets { get; }
        Sheets Sheets { get; }
        Styles Styles { get; }
        void SaveCopyAs(object filename);
        void Save();
        void SaveAs(object filename, object fileFormat, object password, object writeResPassword, object readOnlyRecommended, object createBackup, XlSaveAsAccessMode accessMode, object conflictResolution, object addToMru, object textCodepage, object textVisualLayout, object local);
        void Close(object saveChanges, object filename, object routeWorkbook);
    }

    public interface Sheets
    {
        int Count { get; }
        object this[object index] { get; }
        object Add(object before, object after, object count, object type);
    }

    public interface Worksheet
    {
        string Name { get; set; }
        int Index { get; }
        Range Cells { get; }
        Range Rows { get; }
        Range Columns { get; }
        XlSheetVisibility Visible { get; set; }
        object Next { get; }
        Range get_Range(object cell1, object cell2);
        object TextBoxes(object index);
        void Copy(object before, object after);
        void Delete();
    }

    public interface Range
    {
        object this[object row, object column] { get; set; }
        Range Cells { get; }
        Interior Interior { get; }
        object FormulaR1C1 { get; set; }
        object AutoFit();
        object Value { get; set; }
        object Value2 { get; set; }
        object Text { get; }
        object FormulaArray { get; set; }
        object MergeCells { get; set; }
        object HorizontalAlignment { get; set; }
        object VerticalAlignment { get; set; }
        object RowHeight { get; set; }
        object Style { get; set; }
        Font Font { get; }
        Borders Borders { get; }
        Range EntireColumn { get; }
        Range Columns { get; }
        Range Rows { get; }
        Range get_Resize(object rowSize, object columnSize);
        Range get_End(XlDirection direction);
        object Insert(object shift, object copyOrigin);
        object Delete(object shift);
        object ClearContents();
        object AutoFill(Range destination, XlAutoFillType type);
        object Select();
        object Copy(object destination);
    }

    public interface TextBox
    {
        object Text { get; set; }
    }

    public interface Styles
    {
        Style this[object index] { get; }
        Style Add(string name, object basedOn);
    }

    public interface Style
    {
        Font Font { get; }
        Interior Interior { get; }
        object HorizontalAlignment { get; set; }
        object VerticalAlignment { get; set; }
    }

    public interface Font
    {
        object Name { get; set; }
        object Size { get; set; }
        object Bold { get; set; }
        object Color { get; set; }
        object ColorIndex { get; set; }
    }

    public interface Interior
    {
        object Color { get; set; }
        object ColorIndex { get; set; }
        object Pattern { get; set; }
    }

    public interface Borders
    {
        object LineStyle { get; set; }
        object Weight { get; set; }
    }
}
