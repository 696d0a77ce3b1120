/*
 * Moves tabular data between ADO.NET DataTables and Excel workbooks. NPOI builds and reads the
 * workbooks, Windows Forms save dialogs pick the targets, and one method drives Excel itself
 * through COM automation. The DataTable exports run in a fixed order. First they choose or receive
 * a path and call IsFileOpened, which also deletes an existing unlocked file. Then RemoveColumns
 * trims or renames columns, one of the RenderToExcel methods renders into a MemoryStream, and its
 * bytes are copied into a FileStream. The grid exports take their header block from an LYFlexGrid
 * and merge neighbouring header cells with equal text into regions that are applied after the
 * scan. Imports treat row 0 as upper-cased column names, copy numeric and string cells into string
 * columns, and work on a temporary copy when given a path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.IO;

namespace EVRILIO.UI.Common
{
    /// <summary>
    /// The class has no fields, so calls share no state and one instance can serve any number of
    /// calls in any order. Several export methods create a fresh ExcelHandle just for the render
    /// step, and it behaves exactly like the current instance. What does carry over between calls
    /// is the caller's DataTable, which RemoveColumns changes in place and RenderToExcel(DataTable)
    /// disposes.
    /// </summary>
    public class ExcelHandle
    {
        /// <summary>
        /// 从内存转换为Excel
        /// </summary>
        /// <param name="table">要转换的DataTable</param>
        /// <returns>转换后的Excel</returns>
        public MemoryStream RenderToExcel(DataTable table)
        {
            // The stream is created outside the using block, so it stays usable after the table
            // has been disposed. The caller receives the stream and owns it. Each export caller in
            // this class only copies it out with ToArray and does not dispose it.
            MemoryStream ms = new MemoryStream();
            // Disposing the table here means callers must not reuse the DataTable after the
            // render.
            using (table)
            {
                NPOI.SS.UserModel.IWorkbook workbook;
                NPOI.SS.UserModel.ISheet sheet;
                NPOI.SS.UserModel.IRow headerRow;
                NPOI.SS.UserModel.IFont font;
                NPOI.SS.UserModel.ICellStyle titleStyle;
                // XSSFWorkbook builds the zip-based xlsx format entirely in memory. Nothing
                // reaches disk until workbook.Write copies the finished package into ms, so a
                // failure part way through leaves no partial output in the stream.
                workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
                // Exactly one sheet is created, and every header and data row below goes into it.
                sheet = workbook.CreateSheet();
                // Row 0 is reserved for the column captions. Data rows start at sheet row 1
                // through rowIndex, so the header is never overwritten.
                headerRow = sheet.CreateRow(0);
                // One bold 10-point font and one header style are created and shared by every
                // header cell. The header therefore adds a fixed number of fonts and styles to the
                // workbook, no matter how many columns the table has.
                font = workbook.CreateFont();
                font.FontHeightInPoints = 10;
                font.FontName = "微软雅黑";
                font.Boldweight = 700;
                titleStyle = workbook.CreateCellStyle();
                titleStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                titleStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                titleStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                titleStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                // The fill index only takes effect because FillPattern is set to SolidForeground
                // on the next line. Without a fill pattern, the foreground colour is not drawn.
                // The other render methods use a different index for their header fill.
                titleStyle.FillForegroundColor = 44;
                titleStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
                titleStyle.SetFont(font);
                // Header cells are placed by column.Ordinal, so the sheet's column order is the
                // DataTable's current ordinal order. RemoveColumns may have rearranged that order
                // before this call.
                foreach (DataColumn column in table.Columns)
                {
                    NPOI.SS.UserModel.ICell headerCell = headerRow.CreateCell(column.Ordinal);//创建单元格
                    // Caption falls back to ColumnName when no caption has been set. Names that
                    // RemoveColumns changed through its dictionary therefore appear here as the
                    // header text.
                    headerCell.SetCellValue(column.Caption);//设置单元格值
                    headerCell.CellStyle = titleStyle;//设置样式
                }

                int rowIndex = 1;
                // This style carries borders only and no font, so rows in a table without a
                // FONTCOLOR column use the workbook's default font. The same style object is
                // shared by all such rows and cells, which keeps the style count fixed.
                NPOI.SS.UserModel.ICellStyle dataStyle = workbook.CreateCellStyle();
                dataStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                dataStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                dataStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                dataStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                // Rows are written in the table's collection order, one sheet row per DataRow,
                // with no paging or row limit.
                foreach (DataRow row in table.Rows)
                {
                    NPOI.SS.UserModel.IRow dataRow = sheet.CreateRow(rowIndex);
                    // By default every cell in the row uses the shared dataStyle. The FONTCOLOR
                    // branch below replaces it with a style made for this row only.
                    NPOI.SS.UserModel.ICellStyle rowCellStyle = dataStyle;
                    // A FONTCOLOR column switches on per-row font styling. Its value selects a
                    // palette index, and any other value leaves the font's default colour.
                    if (table.Columns.Contains("FONTCOLOR"))
                    {
                        // The data font repeats the header font's size and family but starts
                        // without a weight. FONTBOLD sets the weight below, and FONTCOLOR sets the
                        // colour.
                        NPOI.SS.UserModel.IFont data1Font = workbook.CreateFont();
                        data1Font.FontHeightInPoints = 10;
                        data1Font.FontName = "微软雅黑";
                        // The match is exact and case-sensitive, so "red" or " RED" hits no case.
                        // A DBNull value prints as an empty string and hits no case either,
                        // leaving the colour unset.
                        switch (row["FONTCOLOR"].ToString())
                        {
                            case "RED":
                                data1Font.Color = 10;
                                break;
                            case "WHITE":
                                data1Font.Color = 9;
                                break;
                            case "BLACK":
                                data1Font.Color = 8;
                                break;
                            case "GREEN":
                                data1Font.Color = 17;
                                break;
                            case "BLUE":
                                data1Font.Color = 12;
                                break;
                        }
                        // A row is bold only when FONTBOLD exists and its text is exactly "1";
                        // every other value gives normal weight.
                        if (table.Columns.Contains("FONTBOLD") && row["FONTBOLD"].ToString() == "1")
                        {
                            data1Font.Boldweight = 700;
                        }
                        else
                        {
                            data1Font.Boldweight = 400;
                        }
                        // The row style is created fresh for each row, so the workbook gains one
                        // style and one font per data row.
                        rowCellStyle = workbook.CreateCellStyle();
                        // CloneStyleFrom copies the borders from dataStyle first, and SetFont then
                        // replaces only the font. Coloured rows therefore keep the same borders as
                        // plain rows.
                        rowCellStyle.CloneStyleFrom(dataStyle);
                        rowCellStyle.SetFont(data1Font);
                        // The style is set on the row here and is also assigned to each cell that
                        // the column loop below creates.
                        dataRow.RowStyle = rowCellStyle;
                    }

                    // The loop covers every column, so FONTCOLOR and FONTBOLD are also written out
                    // as ordinary data cells next to the colouring they control.
                    foreach (DataColumn column in table.Columns)
                    {
                        NPOI.SS.UserModel.ICell dataCell = dataRow.CreateCell(column.Ordinal);
                        // hh is only read after a successful parse, so its initial 0 never reaches
                        // a cell.
                        double hh = 0;
                        try
                        {
                            // String columns stay text even when their content looks numeric, for
                            // example codes with leading zeros. Other types are written as numbers
                            // when they parse.
                            if (column.DataType == typeof(string))
                            {
                                dataCell.SetCellValue(row[column].ToString());
                            }
                            else
                            {
                                // TryParse uses the current culture, which is the same culture
                                // ToString printed with. A decimal 12.50 prints as "12.50" and
                                // becomes the number 12.5. A DBNull prints as "", fails, and gives
                                // an empty text cell. A DateTime or bool value fails as well and
                                // stays text.
                                if (double.TryParse(row[column].ToString(), out hh))
                                {
                                    dataCell.SetCellValue(hh);
                                }
                                else
                                {
                                    dataCell.SetCellValue(row[column].ToString());
                                }
                            }

                        }
                        catch
                        {
                            // The catch writes the value's printed form as text, so a failure in
                            // the typed path above gets one more attempt as a string cell.
                            dataCell.SetCellValue(row[column].ToString());
                        }
                        // The bordered data style, carrying the row font when one is set, is
                        // applied to every cell.
                        dataCell.CellStyle = rowCellStyle;
                    }
                    // rowIndex advances once per DataRow, so table row N, counted from 0, lands on
                    // sheet row N + 1.
                    rowIndex++;
                }
                // Columns are auto-sized after all rows are written so that the widths cover the
                // data, not only the headers.
                for (int i = 0; i <= table.Columns.Count; i++)
                {
                    sheet.AutoSizeColumn(i);
                }
                // The stream is returned positioned at its end. Callers here use ToArray, which
                // does not depend on the position.
                workbook.Write(ms);
                ms.Flush();
            }
            return ms;
        }

        /// <summary>
        /// 从内存转换为Excel
        /// </summary>
        /// <param name="table">要转换的DataTable</param>
        /// <returns>转换后的Excel</returns>
        public MemoryStream RenderToExcelFilter(DataTable table, params string[] filterStr)
        {
            // The header and row styling below match RenderToExcel. Only the header fill index and
            // the rule that decides between a number and text differ.
            MemoryStream ms = new MemoryStream();
            using (table)
            {
                NPOI.SS.UserModel.IWorkbook workbook;
                NPOI.SS.UserModel.ISheet sheet;
                NPOI.SS.UserModel.IRow headerRow;
                NPOI.SS.UserModel.IFont font;
                NPOI.SS.UserModel.ICellStyle titleStyle;
                workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
                sheet = workbook.CreateSheet();
                headerRow = sheet.CreateRow(0);
                font = workbook.CreateFont();
                font.FontHeightInPoints = 10;
                font.FontName = "微软雅黑";
                font.Boldweight = 700;
                titleStyle = workbook.CreateCellStyle();
                titleStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                titleStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                titleStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                titleStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                titleStyle.FillForegroundColor = 23;
                titleStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
                titleStyle.SetFont(font);
                foreach (DataColumn column in table.Columns)
                {
                    NPOI.SS.UserModel.ICell headerCell = headerRow.CreateCell(column.Ordinal);//创建单元格
                    headerCell.SetCellValue(column.Caption);//设置单元格值
                    headerCell.CellStyle = titleStyle;//设置样式
                }

                int rowIndex = 1;
                NPOI.SS.UserModel.ICellStyle dataStyle = workbook.CreateCellStyle();
                dataStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                dataStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                dataStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                dataStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                foreach (DataRow row in table.Rows)
                {
                    NPOI.SS.UserModel.IRow dataRow = sheet.CreateRow(rowIndex);
                    NPOI.SS.UserModel.ICellStyle rowCellStyle = dataStyle;
                    // Per-row styling works exactly as in RenderToExcel. Colour names are matched
                    // in upper case, a row is bold only for "1", and each coloured row gets one
                    // new font and one new style.
                    if (table.Columns.Contains("FONTCOLOR"))
                    {
                        NPOI.SS.UserModel.IFont data1Font = workbook.CreateFont();
                        data1Font.FontHeightInPoints = 10;
                        data1Font.FontName = "微软雅黑";
                        switch (row["FONTCOLOR"].ToString())
                        {
                            case "RED":
                                data1Font.Color = 10;
                                break;
                            case "WHITE":
                                data1Font.Color = 9;
                                break;
                            case "BLACK":
                                data1Font.Color = 8;
                                break;
                            case "GREEN":
                                data1Font.Color = 17;
                                break;
                            case "BLUE":
                                data1Font.Color = 12;
                                break;
                        }
                        if (table.Columns.Contains("FONTBOLD") && row["FONTBOLD"].ToString() == "1")
                        {
                            data1Font.Boldweight = 700;
                        }
                        else
                        {
                            data1Font.Boldweight = 400;
                        }
                        rowCellStyle = workbook.CreateCellStyle();
                        rowCellStyle.CloneStyleFrom(dataStyle);
                        rowCellStyle.SetFont(data1Font);
                        dataRow.RowStyle = rowCellStyle;
                    }

                    foreach (DataColumn column in table.Columns)
                    {
                        // isFilter is declared inside the column loop, so it starts false for
                        // every cell. Only a match on this column skips the numeric attempt.
                        bool isFilter = false;
                        NPOI.SS.UserModel.ICell dataCell = dataRow.CreateCell(column.Ordinal);
                        // A column whose ToString matches any filterStr entry is written as text
                        // only and skips the numeric attempt.
                        foreach (var item in filterStr)
                        {
                            // Matching is exact and case-sensitive against column.ToString(). With
                            // filterStr empty the loop body never runs, and every column then
                            // takes the numeric attempt.
                            if (column.ToString().Equals(item))
                            {
                                dataCell.SetCellValue(row[column].ToString());
                                // The style is set inside the match branch because the continue
                                // below skips the shared style assignment at the end of the loop.
                                dataCell.CellStyle = rowCellStyle;
                                isFilter = true;
                                break;
                            }
                        }
                        if (isFilter)
                        {
                            continue;
                        }
                        // Unlike RenderToExcel, string-typed columns are also tried as numbers
                        // here. A text code "00123" becomes the number 123 and loses its zeros
                        // unless its column is listed in filterStr.
                        double hh = 0;
                        try
                        {
                            // double.Parse throws on empty or non-numeric text, and the catch
                            // turns that into a string cell.
                            hh = double.Parse(row[column].ToString());
                            dataCell.SetCellValue(hh);
                        }
                        catch
                        {
                            dataCell.SetCellValue(row[column].ToString());
                        }
                        dataCell.CellStyle = rowCellStyle;
                    }
                    rowIndex++;
                }
                for (int i = 0; i <= table.Columns.Count; i++)
                {
                    sheet.AutoSizeColumn(i);
                }
                workbook.Write(ms);
                ms.Flush();
            }
            return ms;
        }
        /// <summary>
        /// 从内存转换为Excel列数据按数字显示
        /// </summary>
        /// <param name="table">要转换的DataTable</param>
        /// <returns>转换后的Excel</returns>
        public MemoryStream RenderToExcelAutoToDouble(DataTable table)
        {
            // Layout and styling follow RenderToExcel. The difference is that the numeric decision
            // depends on the column's DataType, not on whether the printed value happens to parse.
            MemoryStream ms = new MemoryStream();
            using (table)
            {
                NPOI.SS.UserModel.IWorkbook workbook;
                NPOI.SS.UserModel.ISheet sheet;
                NPOI.SS.UserModel.IRow headerRow;
                NPOI.SS.UserModel.IFont font;
                NPOI.SS.UserModel.ICellStyle titleStyle;
                workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
                sheet = workbook.CreateSheet();
                headerRow = sheet.CreateRow(0);
                font = workbook.CreateFont();
                font.FontHeightInPoints = 10;
                font.FontName = "微软雅黑";
                font.Boldweight = 700;
                titleStyle = workbook.CreateCellStyle();
                titleStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                titleStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                titleStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                titleStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                titleStyle.FillForegroundColor = 23;
                titleStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
                titleStyle.SetFont(font);
                foreach (DataColumn column in table.Columns)
                {
                    NPOI.SS.UserModel.ICell headerCell = headerRow.CreateCell(column.Ordinal);//创建单元格
                    headerCell.SetCellValue(column.Caption);//设置单元格值
                    headerCell.CellStyle = titleStyle;//设置样式
                }
                int rowIndex = 1;
                NPOI.SS.UserModel.ICellStyle dataStyle = workbook.CreateCellStyle();
                dataStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                dataStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                dataStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                dataStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                foreach (DataRow row in table.Rows)
                {
                    NPOI.SS.UserModel.IRow dataRow = sheet.CreateRow(rowIndex);
                    NPOI.SS.UserModel.ICellStyle rowCellStyle = dataStyle;
                    if (table.Columns.Contains("FONTCOLOR"))
                    {
                        NPOI.SS.UserModel.IFont data1Font = workbook.CreateFont();
                        data1Font.FontHeightInPoints = 10;
                        data1Font.FontName = "微软雅黑";
                        switch (row["FONTCOLOR"].ToString())
                        {
                            case "RED":
                                data1Font.Color = 10;
                                break;
                            case "WHITE":
                                data1Font.Color = 9;
                                break;
                            case "BLACK":
                                data1Font.Color = 8;
                                break;
                            case "GREEN":
                                data1Font.Color = 17;
                                break;
                            case "BLUE":
                                data1Font.Color = 12;
                                break;
                        }
                        if (table.Columns.Contains("FONTBOLD") && row["FONTBOLD"].ToString() == "1")
                        {
                            data1Font.Boldweight = 700;
                        }
                        else
                        {
                            data1Font.Boldweight = 400;
                        }
                        rowCellStyle = workbook.CreateCellStyle();
                        rowCellStyle.CloneStyleFrom(dataStyle);
                        rowCellStyle.SetFont(data1Font);
                        dataRow.RowStyle = rowCellStyle;
                    }

                    foreach (DataColumn column in table.Columns)
                    {
                        NPOI.SS.UserModel.ICell dataCell = dataRow.CreateCell(column.Ordinal);
                        double hh = 0;
                        // Only Int32, decimal and Double columns are written as numbers. All other
                        // types are always written as text.
                        if (column.DataType == typeof(System.Int32) || column.DataType == typeof(decimal) || column.DataType == typeof(System.Double))
                        {
                            // A DBNull value is not null, so it reaches TryParse and is written as
                            // the empty string it prints as.
                            if (row[column] == null)
                            {
                                dataCell.SetCellValue("");
                            }
                            else
                            {
                                try
                                {
                                    // Int32, decimal and Double values print in a form the same
                                    // culture parses back. For example, 7 becomes 7.0 and 3.25m
                                    // becomes 3.25, while a DBNull prints as "", fails the parse
                                    // and gives an empty text cell.
                                    if (double.TryParse(row[column].ToString(), out hh))
                                    {
                                        dataCell.SetCellValue(hh);
                                    }
                                    else
                                    {
                                        dataCell.SetCellValue(row[column].ToString());
                                    }
                                }
                                catch
                                {
                                    dataCell.SetCellValue(row[column].ToString());
                                }
                            }
                        }
                        else
                        {
                            // For example, an Int64 value 5, a float, or a string "00123" is
                            // written as text here. Excel then keeps the leading zeros but treats
                            // those long and float values as text rather than numbers.
                            dataCell.SetCellValue(row[column].ToString());
                        }
                        dataCell.CellStyle = rowCellStyle;
                    }
                    rowIndex++;
                }
                for (int i = 0; i <= table.Columns.Count; i++)
                {
                    sheet.AutoSizeColumn(i);
                }
                workbook.Write(ms);
                ms.Flush();
            }
            return ms;
        }
        /// <summary>
        /// 从Excel转换为内存
        /// </summary>
        /// <param name="excelFileStream">文件数据流</param>
        /// <returns>转换后的DataTable</returns>
        public DataTable RenderFromExcel(Stream excelFileStream)
        {
            // Disposing the stream here closes it for the caller as well.
            using (excelFileStream)
            {
                NPOI.SS.UserModel.IWorkbook workbook = null;
                // Only the binary .xls format is read here, so a .xlsx stream will not load.
                workbook = new NPOI.HSSF.UserModel.HSSFWorkbook(excelFileStream);
                NPOI.SS.UserModel.ISheet sheet = workbook.GetSheetAt(0);//获取sheet，name或者index位置

                // The columns are created without a type, so each one is a string column. A
                // numeric cell value is stored as its text in the table's culture, for example 3.0
                // becomes "3" and 12.5 becomes "12.5".
                DataTable dt = new DataTable();
                // Row 0 is taken as the header whatever FirstRowNum says. If the sheet has no row
                // 0, headerRow is null and reading LastCellNum on the next line throws.
                NPOI.SS.UserModel.IRow headerRow = sheet.GetRow(0);
                // LastCellNum is one past the last header cell, so it serves as an exclusive bound
                // for the columns.
                int cellCount = headerRow.LastCellNum;
                int rowCount = sheet.LastRowNum;
                // Header cells left of FirstCellNum are not read. With a header that starts in
                // sheet column 2, DataTable column 0 is named after sheet column 2.
                int FirstCellNum = headerRow.FirstCellNum;
                for (int j = FirstCellNum; j < cellCount; j++)
                {
                    // Column names are the upper-cased header texts. A blank header cell makes
                    // GetCell return null, and a duplicate header text makes Columns.Add throw.
                    DataColumn column = new DataColumn(headerRow.GetCell(j).ToString().ToUpper());
                    dt.Columns.Add(column);
                }
                // LastRowNum is the index of the last row, so the bound is inclusive. Missing
                // sheet rows still add an empty DataRow, which keeps the row positions aligned.
                for (int i = (sheet.FirstRowNum + 1); i <= rowCount; i++)
                {
                    NPOI.SS.UserModel.IRow row = sheet.GetRow(i);
                    DataRow dataRow = dt.NewRow();
                    if (row != null)
                    {
                        // Cells left of the row's own first cell do not exist, so starting there
                        // skips no data. Cells at or beyond cellCount are dropped because the
                        // header defined no column for them.
                        int FirstcellNum = row.FirstCellNum;
                        // The sheet column index is used directly as the DataTable column index.
                        // This lines up only when the header row starts at column 0.
                        for (int j = FirstcellNum; j < cellCount; j++)
                        {
                            NPOI.SS.UserModel.ICell ccc = row.GetCell(j);
                            if (ccc != null)
                            {
                                // Only numeric and string cells are copied. Formula, boolean and
                                // blank cells leave the field as DBNull.
                                if (row.GetCell(j).CellType == NPOI.SS.UserModel.CellType.Numeric)
                                    dataRow[j] = row.GetCell(j).NumericCellValue;
                                else if (row.GetCell(j).CellType == NPOI.SS.UserModel.CellType.String)
                                    dataRow[j] = row.GetCell(j).StringCellValue;
                            }
                        }
                    }
                    dt.Rows.Add(dataRow);
                }
                // Returning inside the using block disposes the input stream after the table is
                // built. The DataTable itself is returned open and owned by the caller.
                return dt;
            }

        }


        /// <summary>
        /// 从Excel转换为内存
        /// </summary>
        /// <param name="fullPath">要转换的文件物理路径</param>
        /// <returns>转换后的DataTable</returns>
        public DataTable ImportExcelByPath(string fullPath)
        {
            // The table is declared before the try blocks so it can be returned after the temp
            // copy has been removed.
            DataTable dt = new DataTable();
            NPOI.SS.UserModel.IWorkbook workbook = null;
            //新建文件将要转换的excel文件拷贝过来进行转换，主要用于解决excel占用文件问题
            string tempPath = AppDomain.CurrentDomain.BaseDirectory + "/temp.xls";
            if (File.Exists(tempPath))
            {
                // A leftover copy is removed first because File.Copy without its overwrite flag
                // throws when the target already exists.
                File.Delete(tempPath);
            }
            File.Copy(fullPath, tempPath);
            // OpenRead allows other readers only. This handle has to be closed before File.Delete
            // can remove the copy, which is why the explicit Close calls come first.
            using (FileStream fs = File.OpenRead(tempPath))
            {
                try
                {
                    // XSSF is tried first. When it fails, the stream is rewound and handed to
                    // HSSF.
                    workbook = new NPOI.XSSF.UserModel.XSSFWorkbook(fs); //自动识别 xls xlsx 以流的形式传入
                }
                catch (Exception e)
                {
                    fs.Position = 0;
                    // HSSF reads the older binary format, so a file that XSSF rejected is read
                    // here. If HSSF fails as well, its exception leaves the method.
                    workbook = new NPOI.HSSF.UserModel.HSSFWorkbook(fs); //自动识别 xls xlsx 以流的形式传入
                }

                try
                {
                    // Parsing follows the same rules as RenderFromExcel. Only the first sheet is
                    // read, row 0 gives upper-cased string columns, and only numeric and string
                    // cells are copied.
                    NPOI.SS.UserModel.ISheet sheet = workbook.GetSheetAt(0);//获取sheet，name或者index位置

                    NPOI.SS.UserModel.IRow headerRow = sheet.GetRow(0);
                    int cellCount = headerRow.LastCellNum;
                    int rowCount = sheet.LastRowNum;
                    int FirstCellNum = headerRow.FirstCellNum;
                    for (int j = FirstCellNum; j < cellCount; j++)
                    {
                        DataColumn column = new DataColumn(headerRow.GetCell(j).ToString().ToUpper());
                        dt.Columns.Add(column);
                    }

                    for (int i = (sheet.FirstRowNum + 1); i <= rowCount; i++)
                    {
                        NPOI.SS.UserModel.IRow row = sheet.GetRow(i);
                        DataRow dataRow = dt.NewRow();
                        if (row != null)
                        {
                            int FirstcellNum = row.FirstCellNum;
                            for (int j = FirstcellNum; j < cellCount; j++)
                            {
                                NPOI.SS.UserModel.ICell ccc = row.GetCell(j);
                                if (ccc != null)
                                {
                                    if (row.GetCell(j).CellType == NPOI.SS.UserModel.CellType.Numeric)
                                        dataRow[j] = row.GetCell(j).NumericCellValue;
                                    else if (row.GetCell(j).CellType == NPOI.SS.UserModel.CellType.String)
                                        dataRow[j] = row.GetCell(j).StringCellValue;
                                }
                            }
                        }
                        dt.Rows.Add(dataRow);
                    }
                    // Closing before deleting is required, because the open read handle would
                    // block File.Delete. The using block disposes fs again afterwards, which a
                    // stream allows.
                    fs.Close();
                    File.Delete(tempPath);
                }
                catch
                {
                    fs.Close();
                    File.Delete(tempPath);
                    // After the same cleanup, throw rethrows the original exception with its stack
                    // trace, so the caller sees the parsing failure and not a cleanup error.
                    throw;
                }
                return dt;
            }
        }

        /// <summary>
        /// Reads the first sheetnum sheets into one DataSet, one table per sheet that has a row 0.
        /// The same header and cell rules apply as in ImportExcelByPath, and the work is done on a
        /// temporary copy of fullPath.
        /// </summary>
        public DataSet ImportExcelByPathToDataSet(string fullPath, int sheetnum)
        {
            DataSet ds = new DataSet();
            NPOI.SS.UserModel.IWorkbook workbook = null;
            //新建文件将要转换的excel文件拷贝过来进行转换，主要用于解决excel占用文件问题
            string dir = "/" + Guid.NewGuid().ToString() + ".xls";
            string tempPath = AppDomain.CurrentDomain.BaseDirectory + dir;
            File.Copy(fullPath, tempPath, true);
            // File.Open with only a mode requests read and write access. The copy is deleted after
            // reading, so no write ever happens through this handle.
            using (FileStream fs = File.Open(tempPath, FileMode.Open))
            {
                try
                {
                    workbook = new NPOI.XSSF.UserModel.XSSFWorkbook(fs); //自动识别 xls xlsx 以流的形式传入
                }
                catch (Exception e)
                {
                    fs.Position = 0;
                    workbook = new NPOI.HSSF.UserModel.HSSFWorkbook(fs); //自动识别 xls xlsx 以流的形式传入
                }

                try
                {
                    // Sheets 0 through sheetnum - 1 are read. A sheet without row 0 is skipped and
                    // adds no table, so the table names follow the sheet index, not the count of
                    // tables added.
                    for (int i = 0; i < sheetnum; i++)
                    {
                        DataTable dt = new DataTable();
                        NPOI.SS.UserModel.ISheet sheet = workbook.GetSheetAt(i);//获取sheet，name或者index位置
                        int jj = sheet.FirstRowNum;
                        NPOI.SS.UserModel.IRow headerRow = sheet.GetRow(0);
                        if (headerRow != null)
                        {
                            int cellCount = headerRow.LastCellNum;
                            int rowCount = sheet.LastRowNum;
                            int FirstCellNum = headerRow.FirstCellNum;
                            for (int j = FirstCellNum; j < cellCount; j++)
                            {
                                // Each sheet's header is built with the same rules, so "Qty" and
                                // "QTY" in one header row both become QTY and collide.
                                DataColumn column = new DataColumn(headerRow.GetCell(j).ToString().ToUpper());
                                dt.Columns.Add(column);
                            }
                            // For every sheet, data rows run from FirstRowNum + 1 through
                            // LastRowNum. Each one becomes a DataRow even when the sheet row is
                            // missing, so row positions stay aligned with the sheet.
                            for (int i1 = (sheet.FirstRowNum + 1); i1 <= rowCount; i1++)
                            {
                                NPOI.SS.UserModel.IRow row = sheet.GetRow(i1);
                                DataRow dataRow = dt.NewRow();
                                if (row != null)
                                {
                                    int FirstcellNum = row.FirstCellNum;
                                    for (int j = FirstcellNum; j < cellCount; j++)
                                    {
                                        NPOI.SS.UserModel.ICell ccc = row.GetCell(j);
                                        if (ccc != null)
                                        {
                                            if (row.GetCell(j).CellType == NPOI.SS.UserModel.CellType.Numeric)
                                                dataRow[j] = row.GetCell(j).NumericCellValue;
                                            else if (row.GetCell(j).CellType == NPOI.SS.UserModel.CellType.String)
                                                dataRow[j] = row.GetCell(j).StringCellValue;
                                        }
                                    }
                                }

                                dt.Rows.Add(dataRow);
                            }
                            // For example, if sheets 0 and 2 have a header row and sheet 1 does
                            // not, the DataSet holds Table1 and Table3 and has no Table2.
                            dt.TableName = "Table" + (i + 1).ToString();

                            ds.Tables.Add(dt);
                        }
                    }
                    fs.Close();
                    File.Delete(tempPath);
                }
                catch
                {
                    fs.Close();
                    File.Delete(tempPath);
                    throw;
                }
                return ds;
            }
        }

        /// <summary>
        /// 从内存将数据导出到Excel
        /// </summary>
        /// <param name="dt">要转换的DataTable</param>
        /// <param name="fullPath">Excel物理路径</param>
        /// <returns>true/false</returns>
        public bool ExportExcelByPath(DataTable dt, string fullPath)
        {
            // b is set to true only after the bytes have been written and the stream closed, so a
            // true result means the whole workbook reached the file.
            bool b = false;
            try
            {
                // The lock check runs before the file is created, and it may delete an existing
                // unlocked file.
                if (IsFileOpened(fullPath))
                {
                    // A locked target is reported to the user and returns false without touching
                    // the file.
                    CYVATRA_FrmMsgBox.Show("文件已经在另一个进程中打开,导出失败，请关闭文件后重新进行导出",
                    "信息提示", "");
                    return false;
                }
                // FileMode.Create truncates the file, so no bytes from an older, longer file
                // remain.
                using (FileStream fs = new FileStream(fullPath, FileMode.Create, FileAccess.Write))
                {
                    // RemoveColumns changes the caller's table in place, and RenderToExcel then
                    // disposes it.
                    dt = RemoveColumns(dt);
                    // ToArray copies the whole rendered workbook regardless of the stream
                    // position, which RenderToExcel leaves at the end.
                    byte[] data = RenderToExcel(dt).ToArray();
                    fs.Write(data, 0, data.Length);
                    fs.Flush();
                    data = null;
                }
                b = true;
                return b;
            }
            catch
            {
                // Any exception from the lock check, the column removal, the render or the write
                // ends up here as false with no message. Only the locked-file case shows one
                // first.
                return false;
            }
        }

        /// <summary>
        /// 从内存将数据导出到Excel
        /// </summary>
        /// <param name="dt">要转换的DataTable</param>
        /// <param name="fileName">默认文件名</param>
        public void ExportExcelByDialog(DataTable dt, string fileName = null)
        {
            try
            {
                // A new dialog is created for each call. Cancelling it skips the whole export
                // without any message.
                System.Windows.Forms.SaveFileDialog fileDialog = new SaveFileDialog();
                // The filter offers .xls while the content written is an XSSF (xlsx) workbook.
                fileDialog.Filter = "Execl files(*.xls)|*.xls";
                fileDialog.FilterIndex = 0;
                fileDialog.RestoreDirectory = true;
                fileDialog.Title = "导出Excel文件到";
                // A null fileName leaves the dialog's name box empty, so the user must type a
                // name.
                fileDialog.FileName = fileName;
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Because of Trim, a name made only of spaces counts as empty. The trimmed
                    // name is then used as the target path.
                    if (fileDialog.FileName.Trim() == "")
                    {
                        CYVATRA_FrmMsgBox.Show("请输入要保存的文件名", "提示", "");
                        return;
                    }

                    string fullPath = fileDialog.FileName.Trim();
                    // ExcelHandle holds no state, so this new instance renders exactly as the
                    // current one would.
                    ExcelHandle excelHandle = new ExcelHandle();
                    if (IsFileOpened(fullPath))
                    {
                        CYVATRA_FrmMsgBox.Show("文件已经在另一个进程中打开,导出失败，请关闭文件后重新进行导出",
                    "信息提示", "");
                        return;
                    }
                    // OpenOrCreate does not truncate. Writing to a new file works only because
                    // IsFileOpened has just deleted any existing unlocked file.
                    using (FileStream fs = new FileStream(fullPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                    {
                        // After this line the caller's table has lost IS_SELECTED and ROWNO.
                        // RenderToExcel then disposes it, so the caller must not reuse it.
                        dt = RemoveColumns(dt);
                        byte[] data = excelHandle.RenderToExcel(dt).ToArray();
                        fs.Write(data, 0, data.Length);
                        fs.Flush();
                        data = null;
                    }
                    // Success is reported only after the using block has closed and flushed the
                    // file.
                    CYVATRA_FrmMsgBox.Show("导出成功",
                    "信息提示", "");
                }
            }
            catch (Exception e)
            {
                // Every exception in the method is shown through ShowException instead of reaching
                // the caller. That includes dialog, lock check, render and write failures.
                CYVATRA_FrmMsgBox.ShowException(e);
            }
        }

        /// <summary>
        /// 从内存将数据导出到Excel（数字自动）
        /// </summary>
        /// <param name="dt">要转换的DataTable</param>
        /// <param name="fileName">默认文件名</param>
        public void ExportExcelByDialogAutoToDedouble(DataTable dt, string fileName = null)
        {
            // Apart from the renderer, this flow matches ExportExcelByDialog step for step:
            // dialog, empty-name check, lock check, column removal, render and write.
            try
            {
                System.Windows.Forms.SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.Filter = "Execl files(*.xls)|*.xls";
                fileDialog.FilterIndex = 0;
                fileDialog.RestoreDirectory = true;
                fileDialog.Title = "导出Excel文件到";
                fileDialog.FileName = fileName;
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (fileDialog.FileName.Trim() == "")
                    {
                        CYVATRA_FrmMsgBox.Show("请输入要保存的文件名", "提示", "");
                        return;
                    }

                    string fullPath = fileDialog.FileName.Trim();
                    ExcelHandle excelHandle = new ExcelHandle();
                    if (IsFileOpened(fullPath))
                    {
                        CYVATRA_FrmMsgBox.Show("文件已经在另一个进程中打开,导出失败，请关闭文件后重新进行导出",
                    "信息提示", "");
                        return;
                    }
                    using (FileStream fs = new FileStream(fullPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                    {
                        dt = RemoveColumns(dt);
                        // RenderToExcelAutoToDouble decides by column type. An Int32 column
                        // holding 5 becomes the number 5, while a string column holding "5" stays
                        // text.
                        byte[] data = excelHandle.RenderToExcelAutoToDouble(dt).ToArray();
                        fs.Write(data, 0, data.Length);
                        fs.Flush();
                        data = null;
                    }
                    CYVATRA_FrmMsgBox.Show("导出成功",
                    "信息提示", "");
                }
            }
            catch (Exception e)
            {
                CYVATRA_FrmMsgBox.ShowException(e);
            }
        }

        /// <summary>
        /// filterStr names the columns to be written as text. It is passed unchanged to
        /// RenderToExcelFilter after RemoveColumns, so each name must match a column as it stands
        /// after IS_SELECTED and ROWNO are dropped.
        /// </summary>
        public void ExportExcelByDialogFilter(DataTable dt, string fileName = null, params string[] filterStr)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.Filter = "Execl files(*.xls)|*.xls";
                fileDialog.FilterIndex = 0;
                fileDialog.RestoreDirectory = true;
                fileDialog.Title = "导出Excel文件到";
                fileDialog.FileName = fileName;
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (fileDialog.FileName.Trim() == "")
                    {
                        CYVATRA_FrmMsgBox.Show("请输入要保存的文件名", "提示", "");
                        return;
                    }

                    string fullPath = fileDialog.FileName.Trim();
                    ExcelHandle excelHandle = new ExcelHandle();
                    if (IsFileOpened(fullPath))
                    {
                        CYVATRA_FrmMsgBox.Show("文件已经在另一个进程中打开,导出失败，请关闭文件后重新进行导出",
                    "信息提示", "");
                        return;
                    }
                    using (FileStream fs = new FileStream(fullPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                    {
                        dt = RemoveColumns(dt);
                        // With no filterStr arguments the params array is empty, and every column
                        // is then tried as a number.
                        byte[] data = excelHandle.RenderToExcelFilter(dt,filterStr).ToArray();
                        fs.Write(data, 0, data.Length);
                        fs.Flush();
                        data = null;
                    }
                    CYVATRA_FrmMsgBox.Show("导出成功",
                    "信息提示", "");
                }
            }
            catch (Exception e)
            {
                CYVATRA_FrmMsgBox.ShowException(e);
            }
        }


        /// <summary>
        /// 从内存将数据导出到Excel
        /// </summary>
        /// <param name="dt">要转换的DataTable</param>
        /// <param name="fileName">默认文件名</param>
        public void ExportExcelByDialogWithColor(DataTable dt, string fileName = null)
        {
            // The body matches ExportExcelByDialog. The colouring comes from RenderToExcel, which
            // styles each row from its FONTCOLOR and FONTBOLD values whenever those columns exist.
            try
            {
                System.Windows.Forms.SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.Filter = "Execl files(*.xls)|*.xls";
                fileDialog.FilterIndex = 0;
                fileDialog.RestoreDirectory = true;
                fileDialog.Title = "导出Excel文件到";
                fileDialog.FileName = fileName;
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (fileDialog.FileName.Trim() == "")
                    {
                        CYVATRA_FrmMsgBox.Show("请输入要保存的文件名", "提示", "");
                        return;
                    }

                    string fullPath = fileDialog.FileName.Trim();
                    ExcelHandle excelHandle = new ExcelHandle();
                    if (IsFileOpened(fullPath))
                    {
                        CYVATRA_FrmMsgBox.Show("文件已经在另一个进程中打开,导出失败，请关闭文件后重新进行导出",
                    "信息提示", "");
                        return;
                    }
                    using (FileStream fs = new FileStream(fullPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                    {
                        // RemoveColumns does not touch FONTCOLOR or FONTBOLD. Both are exported as
                        // visible data columns alongside the colouring they drive.
                        dt = RemoveColumns(dt);
                        byte[] data = excelHandle.RenderToExcel(dt).ToArray();
                        fs.Write(data, 0, data.Length);
                        fs.Flush();
                        data = null;
                    }
                    CYVATRA_FrmMsgBox.Show("导出成功",
                    "信息提示", "");
                }
            }
            catch (Exception e)
            {
                CYVATRA_FrmMsgBox.ShowException(e);
            }
        }

        /// <summary>
        /// Returns 1 after a successful write and 0 in every other case. Failures are still shown
        /// through CYVATRA_FrmMsgBox, so the return value only tells the caller whether a file was
        /// produced.
        /// </summary>
        public int ExportExcelByDialogWithReturn(DataTable dt, string fileName = null)
        {
            int i = 0;
            try
            {
                System.Windows.Forms.SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.Filter = "Execl files(*.xls)|*.xls";
                fileDialog.FilterIndex = 0;
                fileDialog.RestoreDirectory = true;
                fileDialog.Title = "导出Excel文件到";
                fileDialog.FileName = fileName;
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // An empty name only shows the message and does not return, so the flow goes
                    // on with the empty path and the failure is reported through the catch.
                    if (fileDialog.FileName.Trim() == "")
                    {
                        CYVATRA_FrmMsgBox.Show("请输入要保存的文件名", "提示", "");
                    }

                    string fullPath = fileDialog.FileName.Trim();
                    ExcelHandle excelHandle = new ExcelHandle();
                    if (IsFileOpened(fullPath))
                    {
                        CYVATRA_FrmMsgBox.Show("文件已经在另一个进程中打开,导出失败，请关闭文件后重新进行导出",
                    "信息提示", "");
                        // A locked file returns 0 right after the message, before anything is
                        // rendered or written.
                        return 0;
                    }
                    using (FileStream fs = new FileStream(fullPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                    {
                        dt = RemoveColumns(dt);
                        byte[] data = excelHandle.RenderToExcel(dt).ToArray();
                        fs.Write(data, 0, data.Length);
                        fs.Flush();
                        data = null;
                    }
                    // 1 means the file was written. 0 covers cancel, a locked file and any error.
                    i = 1;
                }
            }
            catch (Exception e)
            {
                CYVATRA_FrmMsgBox.ShowException(e);
            }
            return i;
        }

        /// <summary>
        /// 导出带表头的
        /// </summary>
        public void ExportFlexGridExcelByDialog(VELTALIX.Framework.Controls.LYFlexGrid grid, int headerRowCount, DataTable dt, string fileName = null)
        {
            // The grid supplies both the header block and the column list. Its first
            // headerRowCount rows become the sheet header, and its Cols decide which DataTable
            // columns are written and in what order.
            try
            {
                System.Windows.Forms.SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.Filter = "Execl files(*.xls)|*.xls";
                fileDialog.FilterIndex = 0;
                fileDialog.RestoreDirectory = true;
                fileDialog.Title = "导出Excel文件到";
                fileDialog.FileName = fileName;
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (fileDialog.FileName.Trim() == "")
                    {
                        CYVATRA_FrmMsgBox.Show("请输入要保存的文件名", "提示", "");
                        return;
                    }

                    string fullPath = fileDialog.FileName.Trim();
                    ExcelHandle excelHandle = new ExcelHandle();
                    if (IsFileOpened(fullPath))
                    {
                        CYVATRA_FrmMsgBox.Show("文件已经在另一个进程中打开,导出失败，请关闭文件后重新进行导出",
                    "信息提示", "");
                        return;
                    }
                    using (FileStream fs = new FileStream(fullPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                    {
                        NPOI.SS.UserModel.IWorkbook workbook;
                        NPOI.SS.UserModel.IRow headerRow;
                        NPOI.SS.UserModel.IFont font;
                        NPOI.SS.UserModel.ICellStyle titleStyle;
                        // The workbook is built here directly, not through a render method,
                        // because the header comes from the grid and not from the column captions.
                        workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
                        font = workbook.CreateFont();
                        font.FontHeightInPoints = 10;
                        font.FontName = "微软雅黑";
                        // This colour value is applied to the data-cell font used by titleStyle,
                        // which is the style for every data cell here despite its name.
                        font.Color = 32767;
                        titleStyle = workbook.CreateCellStyle();
                        titleStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                        titleStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                        titleStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                        titleStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                        titleStyle.SetFont(font);
                        // One sheet is created. The header block fills sheet rows 0 to
                        // headerRowCount - 1, and data follows right below.
                        NPOI.SS.UserModel.ISheet sheet = workbook.CreateSheet();
                        // mergedcells lists each region once, in the order its first cell is met.
                        // regionOfCell points every header cell that joined a region to that
                        // region, so later cells can find the region of their left or upper
                        // neighbour.
                        List<mergedCells> mergedcells = new List<mergedCells>();
                        // The map has one slot per header cell, indexed by grid row and column.
                        // All slots start null, and a slot is filled only when its cell joins or
                        // opens a region.
                        mergedCells[,] regionOfCell = new mergedCells[headerRowCount, grid.Cols.Count];
                        for (int i = 0; i < headerRowCount; i++)
                        {
                            // grid.Rows[i] is read as header row i, so the grid's first
                            // headerRowCount rows must hold the header texts.
                            headerRow = sheet.CreateRow(i);
                            for (int j = 0; j < grid.Cols.Count; j++)
                            {

                                // Null grid header cells get no sheet cell. They also never match
                                // a neighbour, so they never join a merge.
                                if (grid.Rows[i][j] != null)
                                {
                                    NPOI.SS.UserModel.ICell headerCell = headerRow.CreateCell(j);//创建单元格
                                    headerCell.SetCellValue(grid.Rows[i][j].ToString());//设置单元格值
                                    // A new style and font are created for each header cell, so
                                    // the style count grows with the header size.
                                    NPOI.SS.UserModel.ICellStyle titleStyle2 = workbook.CreateCellStyle();
                                    titleStyle2.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                                    titleStyle2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
                                    NPOI.SS.UserModel.IFont font2 = workbook.CreateFont();
                                    font2.Boldweight = 700;
                                    titleStyle2.SetFont(font2);
                                    titleStyle2.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                                    titleStyle2.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                                    titleStyle2.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                                    titleStyle2.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                                    titleStyle2.FillForegroundColor = 23;
                                    titleStyle2.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
                                    headerCell.CellStyle = titleStyle2;//设置样式
                                }

                                // The four checks below test the right, lower, upper and left
                                // neighbour in that order and stop at the first match. Text is
                                // compared through ToString, so two values that print the same
                                // count as equal.
                                bool flag = false;
                                if (!flag)
                                {
                                    // j < Cols.Count - 1 keeps j + 1 inside the grid, and the
                                    // later checks use i < headerRowCount - 1, i > 0 and j > 0 for
                                    // the same purpose. A null on either side skips that check.
                                    if (j < grid.Cols.Count - 1 && grid.Rows[i][j] != null && grid.Rows[i][j + 1] != null)
                                    {
                                        if (grid.Rows[i][j].ToString() == grid.Rows[i][j + 1].ToString())
                                        {
                                            flag = true;
                                        }
                                    }
                                }

                                if (!flag)
                                {
                                    // The lower neighbour is compared only while it is still
                                    // inside the header block. A header text that repeats in the
                                    // first data row does not start a merge.
                                    if (i < headerRowCount - 1 && grid.Rows[i][j] != null && grid.Rows[i + 1][j] != null)
                                    {
                                        if (grid.Rows[i][j].ToString() == grid.Rows[i + 1][j].ToString())
                                        {
                                            flag = true;
                                        }
                                    }
                                }

                                if (!flag)
                                {
                                    if (i > 0 && grid.Rows[i][j] != null && grid.Rows[i - 1][j] != null)
                                    {
                                        if (grid.Rows[i][j].ToString() == grid.Rows[i - 1][j].ToString())
                                        {
                                            flag = true;
                                        }
                                    }
                                }

                                if (!flag)
                                {
                                    if (j > 0 && grid.Rows[i][j] != null && grid.Rows[i][j - 1] != null)
                                    {
                                        if (grid.Rows[i][j].ToString() == grid.Rows[i][j - 1].ToString())
                                        {
                                            flag = true;
                                        }
                                    }
                                }

                                // A cell joins a merge region only when at least one of its four
                                // neighbours in the header block shows the same text; otherwise it
                                // stays a standalone cell.
                                if (flag)
                                {
                                    // A cell whose left or upper neighbour shows the same text
                                    // joins that neighbour's region; any other cell creates a
                                    // region with its top-left corner. Scanning goes row by row,
                                    // left to right, so that cell is always the top-left of the
                                    // block.
                                    var tempRegion = j > 0 && regionOfCell[i, j - 1]?.columnName == grid.Rows[i][j].ToString() ? regionOfCell[i, j - 1] : i > 0 && regionOfCell[i - 1, j]?.columnName == grid.Rows[i][j].ToString() ? regionOfCell[i - 1, j] : null;
                                    // Worked example with row 0 = Name, Score, Score and row 1 =
                                    // Name, Math, Art. (0,0) opens R1, (0,1) opens R2, (0,2) joins
                                    // R2 and sets endColumn to 2, and (1,0) joins R1 and sets
                                    // endRow to 1. Math and Art match no neighbour and stay single
                                    // cells.
                                    if (tempRegion != null)
                                    {
                                        // ii and jj collect this cell's right-edge column and
                                        // bottom-edge row. Each stays 0 when the cell is not on
                                        // that edge of its block.
                                        int ii = 0, jj = 0;
                                        // The right edge is taken when the cell is in the last
                                        // grid column or its right neighbour differs. The bottom
                                        // edge is taken when the cell is in the last header row or
                                        // its lower neighbour differs.
                                        if (j == grid.Cols.Count - 1 || (j < grid.Cols.Count - 1 && grid.Rows[i][j] != null && grid.Rows[i][j + 1] != null && grid.Rows[i][j].ToString() != grid.Rows[i][j + 1].ToString()))
                                        {
                                            flag = true;
                                            ii = j;
                                        }
                                        if (i == headerRowCount - 1 || (i < headerRowCount - 1 && grid.Rows[i][j] != null && grid.Rows[i + 1][j] != null && grid.Rows[i][j].ToString() != grid.Rows[i + 1][j].ToString()))
                                        {
                                            flag = true;
                                            jj = i;
                                        }



                                        // Zero means no edge was found for this cell, so an edge
                                        // already recorded at column 0 or row 0 is never written
                                        // here. A region whose end stays at its default is emitted
                                        // with that default end.
                                        if (ii != 0)
                                        {
                                            tempRegion.endColumn = ii;
                                        }
                                        if (jj != 0)
                                        {
                                            tempRegion.endRow = jj;
                                        }
                                    }
                                    else
                                    {
                                        // A new region starts at this cell and is appended to
                                        // mergedcells. Only its begin fields and text are set
                                        // here; later cells that join the region write its end
                                        // fields.
                                        tempRegion = new mergedCells();
                                        tempRegion.columnName = grid.Rows[i][j].ToString();
                                        tempRegion.beginColumn = j;
                                        tempRegion.beginRow = i;
                                        mergedcells.Add(tempRegion);
                                    }
                                    // Recording the region under this cell lets the cells to its
                                    // right and below find it through the lookup above.
                                    regionOfCell[i, j] = tempRegion;
                                }
                            }
                        }
                        foreach (var item in mergedcells)
                        {
                            // The regions are added only after the whole header block has been
                            // scanned, because each region's end is known only once its last cell
                            // has been seen.
                            sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(item.beginRow, item.endRow, item.beginColumn, item.endColumn));
                        }
                        // Data rows start directly under the header block, so row N of the table
                        // lands on sheet row headerRowCount + N.
                        int rowIndex = headerRowCount;
                        foreach (DataRow row in dt.Rows)
                        {
                            NPOI.SS.UserModel.IRow dataRow = sheet.CreateRow(rowIndex);
                            // Data columns follow grid.Cols order and are looked up in each
                            // DataRow by the grid column's Name. The table must have a column with
                            // each of those names, or the lookup throws and the export ends in the
                            // catch.
                            for (int i = 0; i < grid.Cols.Count; i++)
                            {
                                NPOI.SS.UserModel.ICell dataCell = dataRow.CreateCell(i);
                                try
                                {
                                    // Each value is tried as a number first. The exception from
                                    // double.Parse is the signal to fall back to text, so empty or
                                    // non-numeric values end up as strings.
                                    double hh = double.Parse(row[grid.Cols[i].Name].ToString());
                                    dataCell.SetCellValue(hh);
                                }
                                catch
                                {
                                    dataCell.SetCellValue(row[grid.Cols[i].Name].ToString());
                                }
                                // Every data cell shares titleStyle, the bordered style with the
                                // coloured font set above, so the data block adds no styles
                                // however many rows it has.
                                dataCell.CellStyle = titleStyle;
                            }
                            rowIndex++;
                        }
                        for (int i = 0; i < grid.Cols.Count; i++)
                        {
                            // Hidden grid columns are still written, but they are hidden in the
                            // sheet, which keeps the sheet column indexes equal to the grid column
                            // indexes.
                            if (!grid.Cols[i].Visible)
                            {
                                sheet.SetColumnHidden(i, true);
                                continue;
                            }
                            sheet.AutoSizeColumn(i);
                        }

                        // The workbook is first written to a MemoryStream, and its bytes then go
                        // to fs in one Write call.
                        MemoryStream ms = new MemoryStream();
                        workbook.Write(ms);
                        ms.Flush();
                        byte[] data = ms.ToArray();
                        fs.Write(data, 0, data.Length);
                        fs.Flush();
                        data = null;


                    }
                    CYVATRA_FrmMsgBox.Show("导出成功",
                    "信息提示", "");
                }
            }
            catch (Exception e)
            {
                CYVATRA_FrmMsgBox.ShowException(e);
            }
        }

        /// <summary>
        /// This overload writes to a given path without a dialog. fileName is only checked for
        /// being blank and is not used for the path.
        /// </summary>
        public void ExportFlexGridExcelByDialog(VELTALIX.Framework.Controls.LYFlexGrid grid, int headerRowCount, DataTable dt, string fileName, string fullPath)
        {
            // Apart from taking fullPath and skipping the dialog, this builds the sheet exactly as
            // the dialog overload above: same header merging, same data rules, same hidden
            // columns.
            try
            {
                // A null fileName throws on Trim, and that exception is reported through the
                // catch.
                if (fileName.Trim() == "")
                {
                    CYVATRA_FrmMsgBox.Show("请输入要保存的文件名", "提示", "");
                    return;
                }
                ExcelHandle excelHandle = new ExcelHandle();
                if (IsFileOpened(fullPath))
                {
                    CYVATRA_FrmMsgBox.Show("文件已经在另一个进程中打开,导出失败，请关闭文件后重新进行导出",
                "信息提示", "");
                    return;
                }
                using (FileStream fs = new FileStream(fullPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                {
                    NPOI.SS.UserModel.IWorkbook workbook;
                    NPOI.SS.UserModel.IRow headerRow;
                    NPOI.SS.UserModel.IFont font;
                    NPOI.SS.UserModel.ICellStyle titleStyle;
                    workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
                    font = workbook.CreateFont();
                    font.FontHeightInPoints = 10;
                    font.FontName = "微软雅黑";
                    font.Color = 32767;
                    titleStyle = workbook.CreateCellStyle();
                    titleStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                    titleStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                    titleStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                    titleStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                    titleStyle.SetFont(font);
                    NPOI.SS.UserModel.ISheet sheet = workbook.CreateSheet();
                    List<mergedCells> mergedcells = new List<mergedCells>();
                    // As in the dialog overload, the region map covers only the header block, so
                    // data rows are never merged in this overload.
                    mergedCells[,] regionOfCell = new mergedCells[headerRowCount, grid.Cols.Count];
                    for (int i = 0; i < headerRowCount; i++)
                    {
                        headerRow = sheet.CreateRow(i);
                        for (int j = 0; j < grid.Cols.Count; j++)
                        {

                            if (grid.Rows[i][j] != null)
                            {
                                NPOI.SS.UserModel.ICell headerCell = headerRow.CreateCell(j);//创建单元格
                                headerCell.SetCellValue(grid.Rows[i][j].ToString());//设置单元格值
                                NPOI.SS.UserModel.ICellStyle titleStyle2 = workbook.CreateCellStyle();
                                titleStyle2.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                                titleStyle2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
                                NPOI.SS.UserModel.IFont font2 = workbook.CreateFont();
                                font2.Boldweight = 700;
                                titleStyle2.SetFont(font2);
                                titleStyle2.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                                titleStyle2.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                                titleStyle2.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                                titleStyle2.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                                titleStyle2.FillForegroundColor = 23;
                                titleStyle2.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
                                headerCell.CellStyle = titleStyle2;//设置样式
                            }

                            bool flag = false;
                            if (!flag)
                            {
                                if (j < grid.Cols.Count - 1 && grid.Rows[i][j] != null && grid.Rows[i][j + 1] != null)
                                {
                                    if (grid.Rows[i][j].ToString() == grid.Rows[i][j + 1].ToString())
                                    {
                                        flag = true;
                                    }
                                }
                            }

                            if (!flag)
                            {
                                if (i < headerRowCount - 1 && grid.Rows[i][j] != null && grid.Rows[i + 1][j] != null)
                                {
                                    if (grid.Rows[i][j].ToString() == grid.Rows[i + 1][j].ToString())
                                    {
                                        flag = true;
                                    }
                                }
                            }

                            if (!flag)
                            {
                                if (i > 0 && grid.Rows[i][j] != null && grid.Rows[i - 1][j] != null)
                                {
                                    if (grid.Rows[i][j].ToString() == grid.Rows[i - 1][j].ToString())
                                    {
                                        flag = true;
                                    }
                                }
                            }

                            if (!flag)
                            {
                                if (j > 0 && grid.Rows[i][j] != null && grid.Rows[i][j - 1] != null)
                                {
                                    if (grid.Rows[i][j].ToString() == grid.Rows[i][j - 1].ToString())
                                    {
                                        flag = true;
                                    }
                                }
                            }

                            if (flag)
                            {
                                // Same merge rule as the dialog overload: one region per block
                                // of equal header text, anchored at its first cell in scan order.
                                var tempRegion = j > 0 && regionOfCell[i, j - 1]?.columnName == grid.Rows[i][j].ToString() ? regionOfCell[i, j - 1] : i > 0 && regionOfCell[i - 1, j]?.columnName == grid.Rows[i][j].ToString() ? regionOfCell[i - 1, j] : null;
                                if (tempRegion != null)
                                {
                                    int ii = 0, jj = 0;
                                    if (j == grid.Cols.Count - 1 || (j < grid.Cols.Count - 1 && grid.Rows[i][j] != null && grid.Rows[i][j + 1] != null && grid.Rows[i][j].ToString() != grid.Rows[i][j + 1].ToString()))
                                    {
                                        flag = true;
                                        ii = j;
                                    }
                                    if (i == headerRowCount - 1 || (i < headerRowCount - 1 && grid.Rows[i][j] != null && grid.Rows[i + 1][j] != null && grid.Rows[i][j].ToString() != grid.Rows[i + 1][j].ToString()))
                                    {
                                        flag = true;
                                        jj = i;
                                    }



                                    if (ii != 0)
                                    {
                                        tempRegion.endColumn = ii;
                                    }
                                    if (jj != 0)
                                    {
                                        tempRegion.endRow = jj;
                                    }
                                }
                                else
                                {
                                    tempRegion = new mergedCells();
                                    tempRegion.columnName = grid.Rows[i][j].ToString();
                                    tempRegion.beginColumn = j;
                                    tempRegion.beginRow = i;
                                    mergedcells.Add(tempRegion);
                                }
                                regionOfCell[i, j] = tempRegion;
                            }
                        }
                    }
                    foreach (var item in mergedcells)
                    {
                        // Regions are applied after the full scan so that their end row and column
                        // are final.
                        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(item.beginRow, item.endRow, item.beginColumn, item.endColumn));
                    }
                    // Data rows again start right under the header, at sheet row headerRowCount.
                    int rowIndex = headerRowCount;
                    foreach (DataRow row in dt.Rows)
                    {
                        NPOI.SS.UserModel.IRow dataRow = sheet.CreateRow(rowIndex);
                        // Data values are read by grid column name, and parsing falls back to text
                        // when double.Parse throws, as in the dialog overload.
                        for (int i = 0; i < grid.Cols.Count; i++)
                        {
                            NPOI.SS.UserModel.ICell dataCell = dataRow.CreateCell(i);
                            try
                            {
                                double hh = double.Parse(row[grid.Cols[i].Name].ToString());
                                dataCell.SetCellValue(hh);
                            }
                            catch
                            {
                                dataCell.SetCellValue(row[grid.Cols[i].Name].ToString());
                            }
                            dataCell.CellStyle = titleStyle;
                        }
                        rowIndex++;
                    }
                    for (int i = 0; i < grid.Cols.Count; i++)
                    {
                        if (!grid.Cols[i].Visible)
                        {
                            sheet.SetColumnHidden(i, true);
                            continue;
                        }
                        sheet.AutoSizeColumn(i);
                    }

                    MemoryStream ms = new MemoryStream();
                    workbook.Write(ms);
                    ms.Flush();
                    byte[] data = ms.ToArray();
                    fs.Write(data, 0, data.Length);
                    fs.Flush();
                    data = null;


                }
                // The success message is shown even though this overload opened no dialog, so
                // callers running without a user still get a message box.
                CYVATRA_FrmMsgBox.Show("导出成功",
                "信息提示", "");
            }
            catch (Exception e)
            {
                CYVATRA_FrmMsgBox.ShowException(e);
            }
        }


        /// <summary>
        /// This overload adds a title row and a description row above the header block. It also
        /// merges equal neighbouring values in the data, not only in the header. When askOpen is
        /// set, it opens the file afterwards instead of showing a message.
        /// </summary>
        public void ExportFlexGridExcelByDialog(VELTALIX.Framework.Controls.LYFlexGrid grid, int headerRowCount, DataTable dt, string fileName, bool askOpen, string titleName, string desc)
        {
            // fff keeps the untrimmed dialog name for the optional open at the end. It stays empty
            // when the dialog is cancelled, and in that case nothing runs.
            string fff = string.Empty;
            try
            {
                System.Windows.Forms.SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.Filter = "Execl files(*.xls)|*.xls";
                fileDialog.FilterIndex = 0;
                fileDialog.RestoreDirectory = true;
                fileDialog.Title = "导出Excel文件到";
                fileDialog.FileName = fileName;
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    fff = fileDialog.FileName;
                    if (fileDialog.FileName.Trim() == "")
                    {
                        CYVATRA_FrmMsgBox.Show("请输入要保存的文件名", "提示", "");
                        return;
                    }

                    string fullPath = fileDialog.FileName.Trim();
                    ExcelHandle excelHandle = new ExcelHandle();
                    if (IsFileOpened(fullPath))
                    {
                        CYVATRA_FrmMsgBox.Show("文件已经在另一个进程中打开,导出失败，请关闭文件后重新进行导出",
                    "信息提示", "");
                        return;
                    }
                    using (FileStream fs = new FileStream(fullPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                    {
                        NPOI.SS.UserModel.IWorkbook workbook;
                        NPOI.SS.UserModel.IFont font;
                        NPOI.SS.UserModel.ICellStyle titleStyle;
                        workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
                        font = workbook.CreateFont();
                        font.FontHeightInPoints = 10;
                        font.FontName = "微软雅黑";
                        font.Color = 32767;
                        titleStyle = workbook.CreateCellStyle();
                        titleStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                        titleStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                        titleStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                        titleStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                        titleStyle.SetFont(font);
                        NPOI.SS.UserModel.ISheet sheet = workbook.CreateSheet();
                        List<mergedCells> mergedcells = new List<mergedCells>();
                        mergedCells[,] regionOfCell = new mergedCells[headerRowCount, grid.Cols.Count];

                        //添加标题
                        NPOI.SS.UserModel.IRow row0 = sheet.CreateRow(0);
                        // Every cell in row 0 gets the title text and its own new style and font.
                        // The merge added below then shows the title once across all grid columns,
                        // because a merged region displays its top-left cell.
                        for (int j = 0; j < grid.Cols.Count; j++)
                        {
                            var cell = row0.CreateCell(j);
                            cell.SetCellValue(titleName);
                            //改变单元格的背景色
                            var cellStyle = workbook.CreateCellStyle();
                            cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                            cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;
                            var cellFont = workbook.CreateFont();
                            cellFont.Boldweight = 700;
                            cellStyle.SetFont(cellFont);
                            cellStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                            cellStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                            cellStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                            cellStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                            cellStyle.FillForegroundColor = 23;
                            cellStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
                            cell.CellStyle = cellStyle;
                        }
                        //添加描述
                        NPOI.SS.UserModel.IRow row1 = sheet.CreateRow(1);
                        // Row 1 repeats the same pattern for desc: the text in every cell, a
                        // left-aligned bold style for each, and one merge across the grid width.
                        for (int j = 0; j < grid.Cols.Count; j++)
                        {
                            var cell = row1.CreateCell(j);
                            cell.SetCellValue(desc);
                            //改变单元格的背景色
                            var cellStyle = workbook.CreateCellStyle();
                            cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                            cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;
                            var cellFont = workbook.CreateFont();
                            cellFont.Boldweight = 700;
                            cellStyle.SetFont(cellFont);
                            cellStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                            cellStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                            cellStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                            cellStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                            cellStyle.FillForegroundColor = 23;
                            cellStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
                            cell.CellStyle = cellStyle;
                        }
                        // The title and the description each span every grid column, from column 0
                        // to Cols.Count - 1. With 5 columns each one covers columns 0 to 4.
                        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(0, 0, 0, grid.Cols.Count - 1));
                        sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(1, 1, 0, grid.Cols.Count - 1));
                        for (int i = 0; i < headerRowCount; i++)
                        {
                            // The header block is shifted down by two rows to leave room for the
                            // title and description rows. For example, grid header row 0 goes to
                            // sheet row 2.
                            var headerRow = sheet.CreateRow(i + 2);
                            for (int j = 0; j < grid.Cols.Count; j++)
                            {

                                if (grid.Rows[i][j] != null)
                                {
                                    NPOI.SS.UserModel.ICell headerCell = headerRow.CreateCell(j);//创建单元格
                                    headerCell.SetCellValue(grid.Rows[i][j].ToString());//设置单元格值
                                    NPOI.SS.UserModel.ICellStyle titleStyle2 = workbook.CreateCellStyle();
                                    titleStyle2.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                                    titleStyle2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
                                    NPOI.SS.UserModel.IFont font2 = workbook.CreateFont();
                                    font2.Boldweight = 700;
                                    titleStyle2.SetFont(font2);
                                    titleStyle2.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                                    titleStyle2.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                                    titleStyle2.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                                    titleStyle2.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                                    titleStyle2.FillForegroundColor = 23;
                                    titleStyle2.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
                                    headerCell.CellStyle = titleStyle2;//设置样式
                                }

                                bool flag = false;
                                if (!flag)
                                {
                                    if (j < grid.Cols.Count - 1 && grid.Rows[i][j] != null && grid.Rows[i][j + 1] != null)
                                    {
                                        if (grid.Rows[i][j].ToString() == grid.Rows[i][j + 1].ToString())
                                        {
                                            flag = true;
                                        }
                                    }
                                }

                                if (!flag)
                                {
                                    if (i < headerRowCount - 1 && grid.Rows[i][j] != null && grid.Rows[i + 1][j] != null)
                                    {
                                        if (grid.Rows[i][j].ToString() == grid.Rows[i + 1][j].ToString())
                                        {
                                            flag = true;
                                        }
                                    }
                                }

                                if (!flag)
                                {
                                    if (i > 0 && grid.Rows[i][j] != null && grid.Rows[i - 1][j] != null)
                                    {
                                        if (grid.Rows[i][j].ToString() == grid.Rows[i - 1][j].ToString())
                                        {
                                            flag = true;
                                        }
                                    }
                                }

                                if (!flag)
                                {
                                    if (j > 0 && grid.Rows[i][j] != null && grid.Rows[i][j - 1] != null)
                                    {
                                        if (grid.Rows[i][j].ToString() == grid.Rows[i][j - 1].ToString())
                                        {
                                            flag = true;
                                        }
                                    }
                                }

                                if (flag)
                                {
                                    // The lookup uses regionOfCell with the grid indexes i and j,
                                    // while the region itself stores sheet rows shifted down by 2.
                                    var tempRegion = j > 0 && regionOfCell[i, j - 1]?.columnName == grid.Rows[i][j].ToString() ? regionOfCell[i, j - 1] : i > 0 && regionOfCell[i - 1, j]?.columnName == grid.Rows[i][j].ToString() ? regionOfCell[i - 1, j] : null;
                                    if (tempRegion != null)
                                    {
                                        int ii = 0, jj = 0;
                                        if (j == grid.Cols.Count - 1 || (j < grid.Cols.Count - 1 && grid.Rows[i][j] != null && grid.Rows[i][j + 1] != null && grid.Rows[i][j].ToString() != grid.Rows[i][j + 1].ToString()))
                                        {
                                            flag = true;
                                            ii = j;
                                        }
                                        if (i == headerRowCount - 1 || (i < headerRowCount - 1 && grid.Rows[i][j] != null && grid.Rows[i + 1][j] != null && grid.Rows[i][j].ToString() != grid.Rows[i + 1][j].ToString()))
                                        {
                                            flag = true;
                                            // The bottom edge is stored in sheet coordinates, so
                                            // the offset of 2 is added here in the same way as it
                                            // is for beginRow.
                                            jj = i + 2;
                                        }



                                        if (ii != 0)
                                        {
                                            tempRegion.endColumn = ii;
                                        }
                                        if (jj != 0)
                                        {
                                            tempRegion.endRow = jj;
                                        }
                                    }
                                    else
                                    {
                                        tempRegion = new mergedCells();
                                        tempRegion.columnName = grid.Rows[i][j].ToString();
                                        tempRegion.beginColumn = j;
                                        // beginRow is the sheet row i + 2, which matches the
                                        // header row created for grid row i.
                                        tempRegion.beginRow = i + 2;
                                        mergedcells.Add(tempRegion);
                                    }
                                    regionOfCell[i, j] = tempRegion;
                                }
                            }
                        }

                        // The map is replaced by one sized to the data. Header regions can no
                        // longer be found by data cells, so a header block and a data block are
                        // never merged together.
                        regionOfCell = new mergedCells[dt.Rows.Count, grid.Cols.Count];
                        // Data starts below the two title rows plus the header block. With 2
                        // header rows, the first data row is sheet row 4.
                        int rowIndex = headerRowCount + 2;
                        // Rows are walked by index so that the neighbour checks can read dt.Rows[i
                        // + 1] and dt.Rows[i - 1].
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            NPOI.SS.UserModel.IRow dataRow = sheet.CreateRow(rowIndex);
                            for (int j = 0; j < grid.Cols.Count; j++)
                            {
                                NPOI.SS.UserModel.ICell dataCell = dataRow.CreateCell(j);
                                try
                                {
                                    // Data cells here are read by column position, not by grid
                                    // column name, so the table columns must be in the same order
                                    // as the grid columns.
                                    double hh = double.Parse(dt.Rows[i][j].ToString());
                                    dataCell.SetCellValue(hh);
                                }
                                catch
                                {
                                    dataCell.SetCellValue(dt.Rows[i][j].ToString());
                                }
                                // Data cells share titleStyle as in the other grid exports,
                                // including cells that end up inside a merged region.
                                dataCell.CellStyle = titleStyle;

                                // Empty values never take part in merging. Any non-empty value
                                // equal to a neighbour in the table is merged, and its region goes
                                // into the same list as the headers.
                                if (dt.Rows[i][j].ToString() != string.Empty)
                                {
                                    bool flag = false;
                                    if (!flag)
                                    {
                                        if (j < grid.Cols.Count - 1 && dt.Rows[i][j] != null && dt.Rows[i][j + 1] != null)
                                        {
                                            if (dt.Rows[i][j].ToString() == dt.Rows[i][j + 1].ToString())
                                            {
                                                flag = true;
                                            }
                                        }
                                    }

                                    if (!flag)
                                    {
                                        if (i < dt.Rows.Count - 1 && dt.Rows[i][j] != null && dt.Rows[i + 1][j] != null)
                                        {
                                            if (dt.Rows[i][j].ToString() == dt.Rows[i + 1][j].ToString())
                                            {
                                                flag = true;
                                            }
                                        }
                                    }

                                    if (!flag)
                                    {
                                        if (i > 0 && dt.Rows[i][j] != null && dt.Rows[i - 1][j] != null)
                                        {
                                            if (dt.Rows[i][j].ToString() == dt.Rows[i - 1][j].ToString())
                                            {
                                                flag = true;
                                            }
                                        }
                                    }

                                    if (!flag)
                                    {
                                        if (j > 0 && dt.Rows[i][j] != null && dt.Rows[i][j - 1] != null)
                                        {
                                            if (dt.Rows[i][j].ToString() == dt.Rows[i][j - 1].ToString())
                                            {
                                                flag = true;
                                            }
                                        }
                                    }

                                    if (flag)
                                    {
                                        // Example with two header rows and only two data rows,
                                        // both holding "A" in column 0. Row 0 opens a region at
                                        // sheet row 4, column 0. Row 1 finds it through
                                        // regionOfCell[0, 0] and, being the last row, sets endRow
                                        // to its own sheet row 5.
                                        var tempRegion = j > 0 && regionOfCell[i, j - 1]?.columnName == dt.Rows[i][j].ToString() ? regionOfCell[i, j - 1] : i > 0 && regionOfCell[i - 1, j]?.columnName == dt.Rows[i][j].ToString() ? regionOfCell[i - 1, j] : null;
                                        if (tempRegion != null)
                                        {
                                            int ii = 0, jj = 0;
                                            if (j == grid.Cols.Count - 1 || (j < grid.Cols.Count - 1 && dt.Rows[i][j] != null && dt.Rows[i][j + 1] != null && dt.Rows[i][j].ToString() != dt.Rows[i][j + 1].ToString()))
                                            {
                                                flag = true;
                                                ii = j;
                                            }
                                            // The row-end test compares the data row index with
                                            // the table's row count. The
                                            // stored end row is the sheet row, rowIndex.
                                            if (i == dt.Rows.Count - 1 || (i < dt.Rows.Count - 1 && dt.Rows[i][j] != null && dt.Rows[i + 1][j] != null && dt.Rows[i][j].ToString() != dt.Rows[i + 1][j].ToString()))
                                            {
                                                flag = true;
                                                jj = rowIndex;
                                            }



                                            if (ii != 0)
                                            {
                                                tempRegion.endColumn = ii;
                                            }
                                            if (jj != 0)
                                            {
                                                tempRegion.endRow = jj;
                                            }
                                        }
                                        else
                                        {
                                            tempRegion = new mergedCells();
                                            tempRegion.columnName = dt.Rows[i][j].ToString();
                                            tempRegion.beginColumn = j;
                                            // beginRow is stored as the sheet row rowIndex, while
                                            // regionOfCell is indexed by the data row i.
                                            tempRegion.beginRow = rowIndex;
                                            mergedcells.Add(tempRegion);
                                        }
                                        regionOfCell[i, j] = tempRegion;
                                    }
                                }
                            }
                            // rowIndex advances only after all columns of a data row, so every
                            // region opened or extended in that row records the same sheet row.
                            rowIndex++;
                        }
                        // Header and data regions are all added together after the data pass,
                        // because both share one list.
                        foreach (var item in mergedcells)
                        {
                            sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(item.beginRow, item.endRow, item.beginColumn, item.endColumn));
                        }
                        for (int i = 0; i < grid.Cols.Count; i++)
                        {
                            if (!grid.Cols[i].Visible)
                            {
                                sheet.SetColumnHidden(i, true);
                                continue;
                            }
                            sheet.AutoSizeColumn(i);
                        }

                        MemoryStream ms = new MemoryStream();
                        workbook.Write(ms);
                        ms.Flush();
                        byte[] data = ms.ToArray();
                        fs.Write(data, 0, data.Length);
                        fs.Flush();
                        data = null;


                    }
                    // When askOpen is set, the saved file is opened with its default program and
                    // the success message is skipped.
                    if (askOpen)
                    {
                        // The path used here is the untrimmed dialog name captured earlier in fff.
                        System.Diagnostics.Process.Start(fff);
                    }
                    else
                    {
                        CYVATRA_FrmMsgBox.Show("导出成功",
                    "信息提示", "");
                    }
                }
            }
            catch (Exception e)
            {
                CYVATRA_FrmMsgBox.ShowException(e);
            }
        }

        /// <summary>
        /// 从内存将数据导出到Excel
        /// </summary>
        /// <param name="dt">要转换的DataTable</param>
        /// <param name="dic">保留列</param>
        /// <param name="fileName">Excel物理路径</param>

        public void ExportExcelByCols(DataTable dt, IDictionary<string, string> dic, string fileName = null)
        {
            // No dialog is shown and no success message follows. Only a locked file or an
            // exception is reported to the user.
            try
            {
                // fileName is used as the full output path, and a null value throws here.
                string fullPath = fileName.Trim();
                ExcelHandle excelHandle = new ExcelHandle();
                if (IsFileOpened(fullPath))
                {
                    CYVATRA_FrmMsgBox.Show("文件已经在另一个进程中打开,导出失败，请关闭文件后重新进行导出",
                "信息提示", "");
                    return;
                }
                using (FileStream fs = new FileStream(fullPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                {
                    // With dic given, RemoveColumns keeps only dic's keys, renames them to dic's
                    // values and orders them as dic enumerates. The sheet headers are therefore
                    // the mapped names.
                    dt = RemoveColumns(dt, dic);
                    byte[] data = excelHandle.RenderToExcel(dt).ToArray();
                    fs.Write(data, 0, data.Length);
                    fs.Flush();
                    data = null;
                }
            }
            catch (Exception e)
            {
                CYVATRA_FrmMsgBox.ShowException(e);
            }

        }

        /// <summary>
        /// Header building and merging match the first ExportFlexGridExcelByDialog overload. The
        /// difference is that grid columns named in filterStr are written as text without a numeric
        /// attempt.
        /// </summary>
        public void ExportFlexGridExcelByDialogFilter(VELTALIX.Framework.Controls.LYFlexGrid grid, int headerRowCount, DataTable dt, string fileName = null, params string[] filterStr)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.Filter = "Execl files(*.xls)|*.xls";
                fileDialog.FilterIndex = 0;
                fileDialog.RestoreDirectory = true;
                fileDialog.Title = "导出Excel文件到";
                fileDialog.FileName = fileName;
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (fileDialog.FileName.Trim() == "")
                    {
                        CYVATRA_FrmMsgBox.Show("请输入要保存的文件名", "提示", "");
                        return;
                    }

                    string fullPath = fileDialog.FileName.Trim();
                    ExcelHandle excelHandle = new ExcelHandle();
                    if (IsFileOpened(fullPath))
                    {
                        CYVATRA_FrmMsgBox.Show("文件已经在另一个进程中打开,导出失败，请关闭文件后重新进行导出",
                    "信息提示", "");
                        return;
                    }
                    using (FileStream fs = new FileStream(fullPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                    {
                        NPOI.SS.UserModel.IWorkbook workbook;
                        NPOI.SS.UserModel.IFont font;
                        NPOI.SS.UserModel.ICellStyle titleStyle;
                        workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
                        font = workbook.CreateFont();
                        font.FontHeightInPoints = 10;
                        font.FontName = "微软雅黑";
                        font.Color = 32767;
                        titleStyle = workbook.CreateCellStyle();
                        titleStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                        titleStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                        titleStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                        titleStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                        titleStyle.SetFont(font);
                        NPOI.SS.UserModel.ISheet sheet = workbook.CreateSheet();
                        List<mergedCells> mergedcells = new List<mergedCells>();
                        mergedCells[,] regionOfCell = new mergedCells[headerRowCount, grid.Cols.Count];
                        for (int i = 0; i < headerRowCount; i++)
                        {
                            var headerRow = sheet.CreateRow(i);
                            for (int j = 0; j < grid.Cols.Count; j++)
                            {

                                if (grid.Rows[i][j] != null)
                                {
                                    NPOI.SS.UserModel.ICell headerCell = headerRow.CreateCell(j);//创建单元格
                                    headerCell.SetCellValue(grid.Rows[i][j].ToString());//设置单元格值
                                    NPOI.SS.UserModel.ICellStyle titleStyle2 = workbook.CreateCellStyle();
                                    titleStyle2.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                                    titleStyle2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
                                    NPOI.SS.UserModel.IFont font2 = workbook.CreateFont();
                                    font2.Boldweight = 700;
                                    titleStyle2.SetFont(font2);
                                    titleStyle2.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                                    titleStyle2.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                                    titleStyle2.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                                    titleStyle2.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                                    titleStyle2.FillForegroundColor = 23;
                                    titleStyle2.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
                                    headerCell.CellStyle = titleStyle2;//设置样式
                                }

                                bool flag = false;
                                if (!flag)
                                {
                                    if (j < grid.Cols.Count - 1 && grid.Rows[i][j] != null && grid.Rows[i][j + 1] != null)
                                    {
                                        if (grid.Rows[i][j].ToString() == grid.Rows[i][j + 1].ToString())
                                        {
                                            flag = true;
                                        }
                                    }
                                }

                                if (!flag)
                                {
                                    if (i < headerRowCount - 1 && grid.Rows[i][j] != null && grid.Rows[i + 1][j] != null)
                                    {
                                        if (grid.Rows[i][j].ToString() == grid.Rows[i + 1][j].ToString())
                                        {
                                            flag = true;
                                        }
                                    }
                                }

                                if (!flag)
                                {
                                    if (i > 0 && grid.Rows[i][j] != null && grid.Rows[i - 1][j] != null)
                                    {
                                        if (grid.Rows[i][j].ToString() == grid.Rows[i - 1][j].ToString())
                                        {
                                            flag = true;
                                        }
                                    }
                                }

                                if (!flag)
                                {
                                    if (j > 0 && grid.Rows[i][j] != null && grid.Rows[i][j - 1] != null)
                                    {
                                        if (grid.Rows[i][j].ToString() == grid.Rows[i][j - 1].ToString())
                                        {
                                            flag = true;
                                        }
                                    }
                                }

                                if (flag)
                                {
                                    var tempRegion = j > 0 && regionOfCell[i, j - 1]?.columnName == grid.Rows[i][j].ToString() ? regionOfCell[i, j - 1] : i > 0 && regionOfCell[i - 1, j]?.columnName == grid.Rows[i][j].ToString() ? regionOfCell[i - 1, j] : null;
                                    if (tempRegion != null)
                                    {
                                        int ii = 0, jj = 0;
                                        if (j == grid.Cols.Count - 1 || (j < grid.Cols.Count - 1 && grid.Rows[i][j] != null && grid.Rows[i][j + 1] != null && grid.Rows[i][j].ToString() != grid.Rows[i][j + 1].ToString()))
                                        {
                                            flag = true;
                                            ii = j;
                                        }
                                        if (i == headerRowCount - 1 || (i < headerRowCount - 1 && grid.Rows[i][j] != null && grid.Rows[i + 1][j] != null && grid.Rows[i][j].ToString() != grid.Rows[i + 1][j].ToString()))
                                        {
                                            flag = true;
                                            jj = i;
                                        }



                                        if (ii != 0)
                                        {
                                            tempRegion.endColumn = ii;
                                        }
                                        if (jj != 0)
                                        {
                                            tempRegion.endRow = jj;
                                        }
                                    }
                                    else
                                    {
                                        tempRegion = new mergedCells();
                                        tempRegion.columnName = grid.Rows[i][j].ToString();
                                        tempRegion.beginColumn = j;
                                        tempRegion.beginRow = i;
                                        mergedcells.Add(tempRegion);
                                    }
                                    regionOfCell[i, j] = tempRegion;
                                }
                            }
                        }
                        foreach (var item in mergedcells)
                        {
                            sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(item.beginRow, item.endRow, item.beginColumn, item.endColumn));
                        }
                        int rowIndex = headerRowCount;
                        foreach (DataRow row in dt.Rows)
                        {
                            var dataRow = sheet.CreateRow(rowIndex);
                            // isFilter is reset for every filter entry that is checked, so only a
                            // match on the current column leaves it true.
                            bool isFilter = false;
                            for (int i = 0; i < grid.Cols.Count; i++)
                            {
                                NPOI.SS.UserModel.ICell dataCell = dataRow.CreateCell(i);
                                // Columns named in filterStr are always written as text, even when
                                // they look numeric; every other column is tried as a number
                                // first.
                                foreach (var item in filterStr)
                                {
                                    isFilter = false;
                                    // Name is matched exactly and case-sensitively against each
                                    // entry. For a grid column named CODE with "CODE" in
                                    // filterStr, the value "00123" is written as text and keeps
                                    // its zeros.
                                    if (grid.Cols[i].Name.ToString().Equals(item))
                                    {
                                        dataCell.SetCellValue(row[grid.Cols[i].Name].ToString());
                                        // The style is set here because the continue below skips
                                        // the style assignment at the end of the column loop.
                                        dataCell.CellStyle = titleStyle;
                                        isFilter = true;
                                        break;
                                    }
                                }
                                if (isFilter)
                                {
                                    continue;
                                }

                                try
                                {
                                    double hh = double.Parse(row[grid.Cols[i].Name].ToString());
                                    dataCell.SetCellValue(hh);
                                }
                                catch
                                {
                                    dataCell.SetCellValue(row[grid.Cols[i].Name].ToString());
                                }
                                dataCell.CellStyle = titleStyle;
                            }
                            rowIndex++;
                        }
                        for (int i = 0; i < grid.Cols.Count; i++)
                        {
                            if (!grid.Cols[i].Visible)
                            {
                                sheet.SetColumnHidden(i, true);
                                continue;
                            }
                            sheet.AutoSizeColumn(i);
                        }

                        MemoryStream ms = new MemoryStream();
                        workbook.Write(ms);
                        ms.Flush();
                        byte[] data = ms.ToArray();
                        fs.Write(data, 0, data.Length);
                        fs.Flush();
                        data = null;


                    }
                    CYVATRA_FrmMsgBox.Show("导出成功",
                    "信息提示", "");
                }
            }
            catch (Exception e)
            {
                CYVATRA_FrmMsgBox.ShowException(e);
            }
        }


        /// <summary>
        /// 从内存将数据导出到Excel
        /// </summary>
        /// <param name="dt">要转换的DataTable</param>
        /// <param name="dic">保留列</param>
        /// <param name="fileName">默认文件名</param>
        public void ExportExcelByDialog(DataTable dt, IDictionary<string, string> dic, string fileName = null)
        {
            // This is ExportExcelByDialog with column selection: only the keys of dic survive,
            // under their mapped names and in dic's order.
            try
            {
                System.Windows.Forms.SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.Filter = "Execl files(*.xls)|*.xls";
                fileDialog.FilterIndex = 0;
                fileDialog.RestoreDirectory = true;
                fileDialog.Title = "导出Excel文件到";
                fileDialog.FileName = fileName;
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (fileDialog.FileName.Trim() == "")
                    {
                        CYVATRA_FrmMsgBox.Show("请输入要保存的文件名", "提示", "");
                        return;
                    }

                    string fullPath = fileDialog.FileName.Trim();
                    ExcelHandle excelHandle = new ExcelHandle();
                    if (IsFileOpened(fullPath))
                    {
                        CYVATRA_FrmMsgBox.Show("文件已经在另一个进程中打开,导出失败，请关闭文件后重新进行导出",
                    "信息提示", "");
                        return;
                    }
                    using (FileStream fs = new FileStream(fullPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                    {
                        // The dictionary-driven removal and renaming happen on the caller's table
                        // before it is rendered and disposed.
                        dt = RemoveColumns(dt, dic);
                        byte[] data = excelHandle.RenderToExcel(dt).ToArray();
                        fs.Write(data, 0, data.Length);
                        fs.Flush();
                        data = null;
                    }
                    CYVATRA_FrmMsgBox.Show("导出成功",
                    "信息提示", "");
                }
            }
            catch (Exception e)
            {
                CYVATRA_FrmMsgBox.ShowException(e);
            }
        }

        /// <summary>
        /// 功能：用于从列头中去除DataTable不需要导出的列
        /// </summary>
        /// <param name="dt">要去除列数的DataTable</param>
        /// <returns>已去除列头后的DataTable</returns>
        private DataTable RemoveColumns(DataTable dt, IDictionary<string, string> dic = null)
        {
            #region 删除不需要的列

            // IS_SELECTED is always dropped before export, whether or not dic is given.
            if (dt.Columns.Contains("IS_SELECTED"))
            {
                // Removal changes the caller's table itself, because dt is the same object the
                // caller passed in.
                dt.Columns.Remove("IS_SELECTED");
            }
            if (dic != null)
            {
                // Columns not found in dic are removed, and columns found in it are renamed to the
                // mapped value. i is stepped back after a removal because the later columns shift
                // left by one.
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    // Renaming to dic's value throws DuplicateNameException when that name already
                    // belongs to another column in the table.
                    if (dic.ContainsKey(dt.Columns[i].ColumnName))
                    {
                        dt.Columns[i].ColumnName = dic[dt.Columns[i].ColumnName];
                        continue;
                    }
                    dt.Columns.Remove(dt.Columns[i].ColumnName);
                    // Example: columns A, B, C with dic {A: Name, C: Code}. At i = 0, A is renamed
                    // to Name. At i = 1, B is removed and i steps back, so the next pass at i = 1
                    // reaches C and renames it to Code. Two columns remain.
                    i--;
                }
            }
            // ROWNO is removed after the dic filtering, so it is dropped even when dic maps a
            // column to that name.
            if (dt.Columns.Contains("ROWNO"))
            {
                dt.Columns.Remove("ROWNO");
            }
            // The kept columns are reordered to follow dic's enumeration order, using the renamed
            // names. A value that is missing from the table is skipped without using up a
            // position.
            if (dic != null)
            {
                // Continuing the example, Name gets ordinal 0 and Code gets ordinal 1, so the
                // sheet shows them in dic's order even if the table held them the other way round.
                int j = 0;
                foreach (var item in dic)
                {
                    if (dt.Columns.Contains(item.Value))
                    {
                        dt.Columns[item.Value].SetOrdinal(j);
                        j++;
                    }
                }
            }
            #endregion

            // The same table object is returned. Callers assign it back, but the changes have
            // already been made in place.
            return dt;
        }

        /// <summary>
        /// 判断Excel是否被打开
        /// </summary>
        /// <param name="fullPath">Excel物理路径</param>
        /// <returns>true已打开/false未打开</returns>
        private bool IsFileOpened(string fullPath)
        {
            // The result starts as true, so any exception from the exclusive open counts as the
            // file being open elsewhere.
            bool bResult = true;
            if (File.Exists(fullPath))
            {
                // fsSuper is declared outside the try so the finally block can close it when the
                // exclusive open succeeded.
                FileStream fsSuper = null;
                try
                {
                    // FileShare.None makes the open fail whenever any other handle is open on the
                    // file, which is how a file held by another process is detected.
                    fsSuper = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.None);
                    // Reaching this line means the exclusive open succeeded, so no other handle is
                    // open on the file.
                    bResult = false;
                }
                catch (Exception exc)
                {
                    // The failure text only goes to the console. Callers see nothing but the true
                    // result.
                    Console.WriteLine(exc.Message.ToString());
                }
                finally
                {
                    if (fsSuper != null)
                    {
                        fsSuper.Close();
                        // When the file can be opened exclusively it is not locked by another
                        // process. It is deleted before false is returned, so every caller then
                        // writes a new file at that path.
                        File.Delete(fullPath);
                    }
                }

                return bResult;
            }
            else
            {
                // A path that does not exist is reported as not open.
                return false;
            }
        }

        /// <summary>
        /// 用 Microsoft.Office.Interop.Excel 将 DataTable 导出到 Excel 文件
        /// </summary>
        public void MicAppToExcel(DataTable dt, string fileName)
        {
            // The table is first copied into a string array and then sent to Excel in one
            // assignment. Excel runs hidden and saves a copy to fileName.
            try
            {
                int rowsCount = dt.Rows.Count;//数据行数
                int colsCount = dt.Columns.Count;//数据列数

                // Row 0 holds the column names, so the array has one more row than the table.
                string[,] rowValues = new string[rowsCount + 1, colsCount];


                int i = 0;
                // Every value goes through ToString, so numbers and dates reach Excel as strings,
                // and a DBNull becomes an empty string.
                for (; i < dt.Columns.Count; i++)
                {
                    rowValues[0, i] = dt.Columns[i].ColumnName;
                    int j = 1;
                    while (j < dt.Rows.Count + 1)
                    {
                        // Row j of the array holds table row j - 1. For 2 rows and 3 columns the
                        // array is 3 by 3, with the column names in row 0 and the data in rows 1
                        // and 2.
                        rowValues[j, i] = dt.Rows[j - 1][i].ToString();
                        j++;
                    }
                }

                // Creating the Application starts an Excel process through COM, so Excel must be
                // installed where this runs.
                Microsoft.Office.Interop.Excel.Application application = new Microsoft.Office.Interop.Excel.Application();
                application.Visible = false;
                Microsoft.Office.Interop.Excel.Workbook workBookX = application.Workbooks.Add(true);
                Microsoft.Office.Interop.Excel.Worksheet worksheet = workBookX.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;

                worksheet.Name = "MyWorkSheet";
                // Cells is 1-based, so A1 is Cells[1, 1]. For 2 rows and 3 columns the range runs
                // from A1 to C3.
                Microsoft.Office.Interop.Excel.Range range1 = ((Microsoft.Office.Interop.Excel.Range)worksheet.Cells[1, 1]);
                // The target range is exactly as large as the array: rowsCount + 1 rows by
                // colsCount columns, starting at A1.
                Microsoft.Office.Interop.Excel.Range range2 = ((Microsoft.Office.Interop.Excel.Range)worksheet.Cells[rowsCount + 1, colsCount]);
                Microsoft.Office.Interop.Excel.Range range = worksheet.get_Range(range1, range2);
                // Assigning the whole 2D array in one Value2 call avoids a separate automation
                // call for every cell.
                range.Value2 = rowValues;
                application.DisplayAlerts = false;//关闭是否保存的提示
                application.AlertBeforeOverwriting = false; //禁止"替换"警告框的显示
                // SaveCopyAs writes the file without renaming the open workbook. With alerts off,
                // an existing file is replaced without a prompt.
                workBookX.SaveCopyAs(fileName);
                // Quit, dropping the reference and GC.Collect together let the Excel process end
                // once the runtime wrappers are collected.
                application.Quit();
                application = null;
                GC.Collect();
            }
            catch (Exception e)
            {
                // Any COM or data error is shown through ShowException and does not reach the
                // caller.
                CYVATRA_FrmMsgBox.ShowException(e);
            }
        }

        /// <summary>
        /// Opens an existing workbook at pathName and moves its first sheet down two rows. It then
        /// writes a title and a description into rows 0 and 1, merges each over colNo columns, and
        /// saves back to the same file.
        /// </summary>
        public void AddTitle(string pathName, string titleName, string desc, int colNo)
        {
            // 添加一个标题
            ExcelHelper2 eh = new ExcelHelper2(pathName);
            // The workbook is loaded fully from this read stream before the file is reopened below
            // for writing.
            FileStream file = new FileStream(pathName, FileMode.Open, FileAccess.Read);
            NPOI.SS.UserModel.IWorkbook workbook;

            try
            {
                // XSSF is tried first. If it fails, the stream is rewound and read as HSSF, so
                // both workbook formats are accepted.
                workbook = new NPOI.XSSF.UserModel.XSSFWorkbook(file);
            }
            catch (Exception e)
            {
                file.Position = 0;
                workbook = new NPOI.HSSF.UserModel.HSSFWorkbook(file);
            }
            // The read stream is closed before the file is reopened for writing, so the two
            // handles never overlap.
            file.Close();

            NPOI.SS.UserModel.ISheet sheet = workbook.GetSheetAt(0);
            // All existing rows move down two rows to free rows 0 and 1 for the title and the
            // description.
            sheet.ShiftRows(0, sheet.PhysicalNumberOfRows, 2); //移动行   
            // After the shift, row 0 is empty and is created fresh. Only cell 0 is filled, and the
            // merge below stretches it across the columns.
            NPOI.SS.UserModel.IRow dataRow = sheet.CreateRow(0);
            NPOI.SS.UserModel.ICell dataCell = dataRow.CreateCell(0);
            dataCell.SetCellValue(titleName);
            // One style is shared by the title cell and the description cell: bold, left-aligned,
            // bordered, with a solid fill.
            NPOI.SS.UserModel.ICellStyle dataStyle = workbook.CreateCellStyle();
            dataStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            dataStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;
            NPOI.SS.UserModel.IFont font = workbook.CreateFont();
            font.Boldweight = 700;
            dataStyle.SetFont(font);
            dataStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
            dataStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
            dataStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
            dataStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
            dataStyle.FillForegroundColor = 23;
            dataStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            dataCell.CellStyle = dataStyle;

            NPOI.SS.UserModel.IRow dataRow1 = sheet.CreateRow(1);

            NPOI.SS.UserModel.ICell dataCell1 = dataRow1.CreateCell(0);
            dataCell1.SetCellValue(desc);
            dataCell1.CellStyle = dataStyle;
            // Both merges span colNo columns, from 0 to colNo - 1. colNo must be at least 1, or
            // the range is inverted.
            sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(0, 0, 0, colNo - 1));
            sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(1, 1, 0, colNo - 1));
            // FileMode.Open with Write does not truncate, so if the new workbook is shorter than
            // the old file, old bytes remain after it.
            file = new FileStream(pathName, FileMode.Open, FileAccess.Write);
            workbook.Write(file);
            // Closing the write stream pushes the saved workbook to disk.
            file.Close();
        }



        /// <summary>
        /// Exports a DataSet of four tables to one sheet through RenderToExcel(DataSet) and then
        /// offers to open the saved file.
        /// </summary>
        public void SpecialExportExcelByDialog(DataSet ds, string fileName = null)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.Filter = "Execl files(*.xls)|*.xls";
                fileDialog.FilterIndex = 0;
                fileDialog.RestoreDirectory = true;
                fileDialog.Title = "导出Excel文件到";
                fileDialog.FileName = fileName;
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (fileDialog.FileName.Trim() == "")
                    {
                        CYVATRA_FrmMsgBox.Show("请输入要保存的文件名", "提示", "");
                        return;
                    }

                    string fullPath = fileDialog.FileName.Trim();
                    ExcelHandle excelHandle = new ExcelHandle();
                    if (IsFileOpened(fullPath))
                    {
                        CYVATRA_FrmMsgBox.Show("文件已经在另一个进程中打开,导出失败，请关闭文件后重新进行导出",
                    "信息提示", "");
                        return;
                    }
                    using (FileStream fs = new FileStream(fullPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                    {
                        // Removing columns from the first table must happen before rendering. The
                        // render reads ds.Tables[0] again and sees the same, already-changed
                        // object.
                        DataTable dt = ds.Tables[0];
                        dt = RemoveColumns(dt);

                        // The DataSet overload is chosen by the argument type and renders the four
                        // tables stacked. Only table 0 has had IS_SELECTED and ROWNO removed, so
                        // tables 1 to 3 still include them.
                        byte[] data = excelHandle.RenderToExcel(ds).ToArray();
                        fs.Write(data, 0, data.Length);
                        fs.Flush();
                        data = null;
                    }
                    // Choosing Yes opens the saved file with the shell's default handler for its
                    // extension.
                    if (CYVATRA_FrmMsgBox.Show("导出成功，是否立即打开？",
                    "系统提示", CYVATRA_FrmMsgBox.MyButtons.YesNo, "") == System.Windows.Forms.DialogResult.Yes)
                    {
                        // The untrimmed dialog name is used here, while the file was written to
                        // the trimmed fullPath.
                        System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo(fileDialog.FileName);
                        System.Diagnostics.Process.Start(psi);
                    }
                }
            }
            catch (Exception e)
            {
                CYVATRA_FrmMsgBox.ShowException(e);
            }
        }

        /// <summary>
        /// Exactly four tables are stacked on one sheet. Each one gets its own header row and
        /// continues directly below the previous table with no gap row, and ds must hold at least
        /// four tables.
        /// </summary>
        public MemoryStream RenderToExcel(DataSet ds)
        {
            // Unlike RenderToExcel(DataTable), no table is disposed here, so the DataSet stays
            // usable after the render.
            MemoryStream ms = new MemoryStream();

            DataTable table = ds.Tables[0];

            NPOI.SS.UserModel.IWorkbook workbook;
            NPOI.SS.UserModel.ISheet sheet;
            NPOI.SS.UserModel.IRow headerRow;
            NPOI.SS.UserModel.IFont font;
            NPOI.SS.UserModel.ICellStyle titleStyle;
            workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
            sheet = workbook.CreateSheet();
            headerRow = sheet.CreateRow(0);
            font = workbook.CreateFont();
            font.FontHeightInPoints = 10;
            font.FontName = "微软雅黑";
            font.Boldweight = 700;
            titleStyle = workbook.CreateCellStyle();
            titleStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
            titleStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
            titleStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
            titleStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
            titleStyle.FillForegroundColor = 23;
            titleStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            titleStyle.SetFont(font);
            foreach (DataColumn column in table.Columns)
            {
                NPOI.SS.UserModel.ICell headerCell = headerRow.CreateCell(column.Ordinal);//创建单元格
                headerCell.SetCellValue(column.Caption);//设置单元格值
                headerCell.CellStyle = titleStyle;//设置样式
            }

            // rowIndex carries across all four tables. Each block's header goes on the row right
            // after the previous block's last data row.
            int rowIndex = 1;
            NPOI.SS.UserModel.ICellStyle dataStyle = workbook.CreateCellStyle();
            dataStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
            dataStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
            dataStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
            dataStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
            // Each block repeats RenderToExcel's row rules: FONTCOLOR and FONTBOLD styling per
            // row, string columns as text, and other columns as numbers when they parse.
            foreach (DataRow row in table.Rows)
            {
                NPOI.SS.UserModel.IRow dataRow = sheet.CreateRow(rowIndex);
                NPOI.SS.UserModel.ICellStyle rowCellStyle = dataStyle;
                if (table.Columns.Contains("FONTCOLOR"))
                {
                    NPOI.SS.UserModel.IFont data1Font = workbook.CreateFont();
                    data1Font.FontHeightInPoints = 10;
                    data1Font.FontName = "微软雅黑";
                    switch (row["FONTCOLOR"].ToString())
                    {
                        case "RED":
                            data1Font.Color = 10;
                            break;
                        case "WHITE":
                            data1Font.Color = 9;
                            break;
                        case "BLACK":
                            data1Font.Color = 8;
                            break;
                        case "GREEN":
                            data1Font.Color = 17;
                            break;
                        case "BLUE":
                            data1Font.Color = 12;
                            break;
                    }
                    if (table.Columns.Contains("FONTBOLD") && row["FONTBOLD"].ToString() == "1")
                    {
                        data1Font.Boldweight = 700;
                    }
                    else
                    {
                        data1Font.Boldweight = 400;
                    }
                    rowCellStyle = workbook.CreateCellStyle();
                    rowCellStyle.CloneStyleFrom(dataStyle);
                    rowCellStyle.SetFont(data1Font);
                    dataRow.RowStyle = rowCellStyle;
                }
                foreach (DataColumn column in table.Columns)
                {
                    NPOI.SS.UserModel.ICell dataCell = dataRow.CreateCell(column.Ordinal);
                    double hh = 0;
                    try
                    {
                        if (column.DataType == typeof(string))
                        {
                            dataCell.SetCellValue(row[column].ToString());
                        }
                        else
                        {
                            if (double.TryParse(row[column].ToString(), out hh))
                            {
                                dataCell.SetCellValue(hh);
                            }
                            else
                            {
                                dataCell.SetCellValue(row[column].ToString());
                            }
                        }

                    }
                    catch
                    {
                        dataCell.SetCellValue(row[column].ToString());
                    }
                    dataCell.CellStyle = rowCellStyle;
                }
                rowIndex++;
            }



            // Auto-sizing runs after each table, so the final widths fit the widest content seen
            // across all four tables.
            for (int i = 0; i <= table.Columns.Count; i++)
            {
                sheet.AutoSizeColumn(i);
            }

            // The next header row is written at the current rowIndex, the row just after the last
            // data row of the previous table.
            table = ds.Tables[1];

            // Example with tables of 3, 2, 0 and 1 rows: the headers land on sheet rows 0, 4, 7
            // and 8. The data goes to rows 1 to 3, 5 to 6, none, and 9.
            headerRow = sheet.CreateRow(rowIndex);
            foreach (DataColumn column in table.Columns)
            {
                NPOI.SS.UserModel.ICell headerCell = headerRow.CreateCell(column.Ordinal);//创建单元格
                headerCell.SetCellValue(column.Caption);//设置单元格值
                headerCell.CellStyle = titleStyle;//设置样式
            }

            rowIndex++;
            // Each block gets its own base data style with the same borders, while titleStyle is
            // reused for every header row.
            NPOI.SS.UserModel.ICellStyle dataStyle2 = workbook.CreateCellStyle();
            dataStyle2.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
            dataStyle2.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
            dataStyle2.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
            dataStyle2.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
            foreach (DataRow row in table.Rows)
            {
                NPOI.SS.UserModel.IRow dataRow = sheet.CreateRow(rowIndex);
                NPOI.SS.UserModel.ICellStyle rowCellStyle = dataStyle2;
                if (table.Columns.Contains("FONTCOLOR"))
                {
                    NPOI.SS.UserModel.IFont data1Font = workbook.CreateFont();
                    data1Font.FontHeightInPoints = 10;
                    data1Font.FontName = "微软雅黑";
                    switch (row["FONTCOLOR"].ToString())
                    {
                        case "RED":
                            data1Font.Color = 10;
                            break;
                        case "WHITE":
                            data1Font.Color = 9;
                            break;
                        case "BLACK":
                            data1Font.Color = 8;
                            break;
                        case "GREEN":
                            data1Font.Color = 17;
                            break;
                        case "BLUE":
                            data1Font.Color = 12;
                            break;
                    }
                    if (table.Columns.Contains("FONTBOLD") && row["FONTBOLD"].ToString() == "1")
                    {
                        data1Font.Boldweight = 700;
                    }
                    else
                    {
                        data1Font.Boldweight = 400;
                    }
                    rowCellStyle = workbook.CreateCellStyle();
                    rowCellStyle.CloneStyleFrom(dataStyle2);
                    rowCellStyle.SetFont(data1Font);
                    dataRow.RowStyle = rowCellStyle;
                }
                foreach (DataColumn column in table.Columns)
                {
                    NPOI.SS.UserModel.ICell dataCell = dataRow.CreateCell(column.Ordinal);
                    double hh = 0;
                    try
                    {
                        if (column.DataType == typeof(string))
                        {
                            dataCell.SetCellValue(row[column].ToString());
                        }
                        else
                        {
                            if (double.TryParse(row[column].ToString(), out hh))
                            {
                                dataCell.SetCellValue(hh);
                            }
                            else
                            {
                                dataCell.SetCellValue(row[column].ToString());
                            }
                        }

                    }
                    catch
                    {
                        dataCell.SetCellValue(row[column].ToString());
                    }
                    dataCell.CellStyle = rowCellStyle;
                }
                rowIndex++;
            }



            for (int i = 0; i <= table.Columns.Count; i++)
            {
                sheet.AutoSizeColumn(i);
            }


            // The third block starts at the current rowIndex. A table with no rows still gets its
            // header row, and the next block starts directly below it.
            table = ds.Tables[2];

            headerRow = sheet.CreateRow(rowIndex);
            foreach (DataColumn column in table.Columns)
            {
                NPOI.SS.UserModel.ICell headerCell = headerRow.CreateCell(column.Ordinal);//创建单元格
                headerCell.SetCellValue(column.Caption);//设置单元格值
                headerCell.CellStyle = titleStyle;//设置样式
            }

            rowIndex++;
            NPOI.SS.UserModel.ICellStyle dataStyle3 = workbook.CreateCellStyle();
            dataStyle3.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
            dataStyle3.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
            dataStyle3.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
            dataStyle3.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
            foreach (DataRow row in table.Rows)
            {
                NPOI.SS.UserModel.IRow dataRow = sheet.CreateRow(rowIndex);
                NPOI.SS.UserModel.ICellStyle rowCellStyle = dataStyle3;
                if (table.Columns.Contains("FONTCOLOR"))
                {
                    NPOI.SS.UserModel.IFont data1Font = workbook.CreateFont();
                    data1Font.FontHeightInPoints = 10;
                    data1Font.FontName = "微软雅黑";
                    switch (row["FONTCOLOR"].ToString())
                    {
                        case "RED":
                            data1Font.Color = 10;
                            break;
                        case "WHITE":
                            data1Font.Color = 9;
                            break;
                        case "BLACK":
                            data1Font.Color = 8;
                            break;
                        case "GREEN":
                            data1Font.Color = 17;
                            break;
                        case "BLUE":
                            data1Font.Color = 12;
                            break;
                    }
                    if (table.Columns.Contains("FONTBOLD") && row["FONTBOLD"].ToString() == "1")
                    {
                        data1Font.Boldweight = 700;
                    }
                    else
                    {
                        data1Font.Boldweight = 400;
                    }
                    rowCellStyle = workbook.CreateCellStyle();
                    rowCellStyle.CloneStyleFrom(dataStyle3);
                    rowCellStyle.SetFont(data1Font);
                    dataRow.RowStyle = rowCellStyle;
                }
                foreach (DataColumn column in table.Columns)
                {
                    NPOI.SS.UserModel.ICell dataCell = dataRow.CreateCell(column.Ordinal);
                    double hh = 0;
                    try
                    {
                        if (column.DataType == typeof(string))
                        {
                            dataCell.SetCellValue(row[column].ToString());
                        }
                        else
                        {
                            if (double.TryParse(row[column].ToString(), out hh))
                            {
                                dataCell.SetCellValue(hh);
                            }
                            else
                            {
                                dataCell.SetCellValue(row[column].ToString());
                            }
                        }

                    }
                    catch
                    {
                        dataCell.SetCellValue(row[column].ToString());
                    }
                    dataCell.CellStyle = rowCellStyle;
                }
                rowIndex++;
            }



            for (int i = 0; i <= table.Columns.Count; i++)
            {
                sheet.AutoSizeColumn(i);
            }
            // The fourth block is the last one, and nothing is written after its final data row.
            table = ds.Tables[3];

            headerRow = sheet.CreateRow(rowIndex);
            foreach (DataColumn column in table.Columns)
            {
                NPOI.SS.UserModel.ICell headerCell = headerRow.CreateCell(column.Ordinal);//创建单元格
                headerCell.SetCellValue(column.Caption);//设置单元格值
                headerCell.CellStyle = titleStyle;//设置样式
            }

            rowIndex++;
            NPOI.SS.UserModel.ICellStyle dataStyle4 = workbook.CreateCellStyle();
            dataStyle4.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
            dataStyle4.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
            dataStyle4.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
            dataStyle4.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
            foreach (DataRow row in table.Rows)
            {
                NPOI.SS.UserModel.IRow dataRow = sheet.CreateRow(rowIndex);
                NPOI.SS.UserModel.ICellStyle rowCellStyle = dataStyle4;
                if (table.Columns.Contains("FONTCOLOR"))
                {
                    NPOI.SS.UserModel.IFont data1Font = workbook.CreateFont();
                    data1Font.FontHeightInPoints = 10;
                    data1Font.FontName = "微软雅黑";
                    switch (row["FONTCOLOR"].ToString())
                    {
                        case "RED":
                            data1Font.Color = 10;
                            break;
                        case "WHITE":
                            data1Font.Color = 9;
                            break;
                        case "BLACK":
                            data1Font.Color = 8;
                            break;
                        case "GREEN":
                            data1Font.Color = 17;
                            break;
                        case "BLUE":
                            data1Font.Color = 12;
                            break;
                    }
                    if (table.Columns.Contains("FONTBOLD") && row["FONTBOLD"].ToString() == "1")
                    {
                        data1Font.Boldweight = 700;
                    }
                    else
                    {
                        data1Font.Boldweight = 400;
                    }
                    rowCellStyle = workbook.CreateCellStyle();
                    rowCellStyle.CloneStyleFrom(dataStyle4);
                    rowCellStyle.SetFont(data1Font);
                    dataRow.RowStyle = rowCellStyle;
                }
                foreach (DataColumn column in table.Columns)
                {
                    NPOI.SS.UserModel.ICell dataCell = dataRow.CreateCell(column.Ordinal);
                    double hh = 0;
                    try
                    {
                        if (column.DataType == typeof(string))
                        {
                            dataCell.SetCellValue(row[column].ToString());
                        }
                        else
                        {
                            if (double.TryParse(row[column].ToString(), out hh))
                            {
                                dataCell.SetCellValue(hh);
                            }
                            else
                            {
                                dataCell.SetCellValue(row[column].ToString());
                            }
                        }

                    }
                    catch
                    {
                        dataCell.SetCellValue(row[column].ToString());
                    }
                    dataCell.CellStyle = rowCellStyle;
                }
                rowIndex++;
            }



            for (int i = 0; i <= table.Columns.Count; i++)
            {
                sheet.AutoSizeColumn(i);
            }


            // The whole sheet is written once at the end, so the stream holds all four blocks. It
            // is left at its end position, and callers read it with ToArray.
            workbook.Write(ms);
            ms.Flush();

            return ms;
        }


        
    }
}
