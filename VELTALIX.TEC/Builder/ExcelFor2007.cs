using System.Collections.Generic;
using System.Data;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace VELTALIX.Builder.ExcelUtilityFor2007
{
    /// <summary>Writes a table to an Excel 2007 (.xlsx) file.</summary>
    public class ExcelFor2007
    {
        /// <summary>
        /// Writes <paramref name="dt"/> to <paramref name="path"/> on one sheet: a title row when
        /// <paramref name="title"/> is given, then a header row (the heading in <paramref name="colName"/>,
        /// else the column name), then the rows as text.
        /// </summary>
        public void ExportExcelByPath(DataTable dt, string path, string sheetName, string title, IDictionary<string, string> colName)
        {
            IWorkbook book = new XSSFWorkbook();
            ISheet sheet = book.CreateSheet(sheetName);
            int r = 0;
            if (!string.IsNullOrEmpty(title))
                sheet.CreateRow(r++).CreateCell(0).SetCellValue(title);
            IRow header = sheet.CreateRow(r++);
            for (int c = 0; c < dt.Columns.Count; c++)
            {
                string name = dt.Columns[c].ColumnName;
                header.CreateCell(c).SetCellValue(colName != null && colName.ContainsKey(name) ? colName[name] : name);
            }
            foreach (DataRow row in dt.Rows)
            {
                IRow line = sheet.CreateRow(r++);
                for (int c = 0; c < dt.Columns.Count; c++)
                    line.CreateCell(c).SetCellValue(row[c] == null ? string.Empty : row[c].ToString());
            }
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                book.Write(fs);
        }
    }
}
