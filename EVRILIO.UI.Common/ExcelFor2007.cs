/*
 * Writes a DataTable or an LYFlexGrid into a new worksheet of an .xlsx package with EPPlus, either
 * at a given path or at one chosen in a save dialog. The path methods put the title in row 1 and
 * the description in row 2, each merged across the columns. They then write either the table's
 * column names in row 3 with data from row 4, or the grid's rows starting at row 3. Methods that
 * take a column dictionary first pass the table through RemoveColumns, which renames, drops and
 * reorders its columns in place. Path methods return true after saving and turn exceptions caught
 * in their try block into false, while the dialog method reports to the user with message boxes.
 */
using System;
using VELTALIX.Framework.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace EVRILIO.UI.Common
{
    public class ExcelFor2007
    {
		//直接导出
		public bool ExportExcelByPath(DataTable dt, string fullPath, string tableName, string tableDesc)
		{
			// Every cell is written as text here. The title and description repeat in each column
			// of rows 1 and 2 before the merge, the column names fill row 3 on a gray fill, and
			// table row j goes to sheet row j+4.
			bool reslut = false;
			try
			{
				DateTime currentTime = DateTime.Now;
				System.IO.FileInfo fi = new System.IO.FileInfo(fullPath);
				// EPPlus loads the workbook already at fullPath, if there is one, so the new sheet
				// is added to that file rather than replacing it.
				OfficeOpenXml.ExcelPackage excel = new OfficeOpenXml.ExcelPackage(fi);
				OfficeOpenXml.ExcelWorkbook wk = excel.Workbook;
				OfficeOpenXml.ExcelWorksheet sheet = wk.Worksheets.Add(tableName);
				for (int i = 0; i < dt.Columns.Count; i++)
				{

					sheet.Cells[1, i + 1].Value = tableName;
					sheet.Cells[2, i + 1].Value = tableDesc;
					sheet.Cells[3, i + 1].Value = dt.Columns[i].ColumnName;

					//设置列为灰色
					sheet.Cells[3, i + 1].Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
					sheet.Cells[3, i + 1].Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.Gray);

					string format = string.Empty;
					// In this method the chosen format only changes DateTime columns; all other
					// values go through ToString, so numeric columns reach the sheet as text, e.g.
					// a Decimal 12 becomes the text "12".
					if (dt.Columns[i].DataType == System.Type.GetType("System.Int"))
						format = "#,###0";
					else if (dt.Columns[i].DataType == System.Type.GetType("System.Double"))
						format = "#,###0.00";
					else if (dt.Columns[i].DataType == System.Type.GetType("System.DateTime"))
						format = "yyyy-mm-dd";
					else if (dt.Columns[i].DataType == System.Type.GetType("System.Decimal"))
						format = "#,##0.00";

					for (int j = 0; j < dt.Rows.Count; j++)
					{
						// Date columns are written as "yyyy-MM-dd" text. A DBNull date is
						// written as empty text.
						if (format != string.Empty)
						{
							if (format == "yyyy-mm-dd")
								sheet.Cells[j + 4, i + 1].Value = dt.Rows[j][i] is DateTime ? ((DateTime)dt.Rows[j][i]).ToString("yyyy-MM-dd") : dt.Rows[j][i].ToString();
							else
								sheet.Cells[j + 4, i + 1].Value = dt.Rows[j][i].ToString();
						}
						else
						{
							sheet.Cells[j + 4, i + 1].Value = dt.Rows[j][i].ToString();
						}
					}
				}
				//设置单元格格式
				sheet.Cells[1, 1, 1, dt.Columns.Count].Merge = true;
				sheet.Cells[2, 1, 2, dt.Columns.Count].Merge = true;
				// The argument is a minimum width of 0, so each column in the used range is sized
				// to its content.
				sheet.Cells.AutoFitColumns(0);
				sheet.View.PageLayoutView = false;
				// Save writes fullPath; an IO failure such as a file held open elsewhere lands in
				// the catch and gives false.
				excel.Save();
				reslut = true;
			}
			catch (Exception)
			{
				reslut = false;
			}
			return reslut;
		}
		//根据列名的字典导出excel
		public bool ExportExcelByPath(DataTable dt, string fullPath, string tableName, string tableDesc, IDictionary<string, string> dic)
		{
			bool reslut = false;
			// This call sits outside any try, so an exception from trimming the columns reaches
			// the caller instead of becoming false.
			dt = RemoveColumns(dt, dic);
			// Hands the trimmed, renamed table to the four-argument method, so the layout and
			// text-only cells are the same as there.
			reslut = ExportExcelByPath(dt, fullPath, tableName, tableDesc);
			return reslut;
		}

		//仅合并列
		public bool ExportExcelByPath(DataTable dt, string fullPath, string tableName, string tableDesc, IDictionary<string, string> dic, List<mergedCells> list)
		{
			bool reslut = false;
			try
			{
				// Here the column trimming is inside the try, so its failures also come back as
				// false.
				dt = RemoveColumns(dt, dic);
				DateTime currentTime = DateTime.Now;
				System.IO.FileInfo fi = new System.IO.FileInfo(fullPath);
				OfficeOpenXml.ExcelPackage excel = new OfficeOpenXml.ExcelPackage(fi);
				OfficeOpenXml.ExcelWorkbook wk = excel.Workbook;
				OfficeOpenXml.ExcelWorksheet sheet = wk.Worksheets.Add(tableName);
				for (int i = 0; i < dt.Columns.Count; i++)
				{
					sheet.Cells[1, i + 1].Value = tableName;
					sheet.Cells[2, i + 1].Value = tableDesc;
					sheet.Cells[3, i + 1].Value = dt.Columns[i].ColumnName;
					string format = string.Empty;
					// A non-empty format marks a typed column and switches on the decimal parse
					// below. A Double 12.5 becomes the number 12.5, while DBNull gives empty text
					// and stays a string; DateTime values keep their default ToString text rather
					// than the fixed yyyy-MM-dd of the four-argument method.
					if (dt.Columns[i].DataType == System.Type.GetType("System.Int"))
						format = "#,###0";
					else if (dt.Columns[i].DataType == System.Type.GetType("System.Double"))
						format = "#,###0.00";
					else if (dt.Columns[i].DataType == System.Type.GetType("System.DateTime"))
						format = "yyyy-mm-dd";
					else if (dt.Columns[i].DataType == System.Type.GetType("System.Decimal"))
						format = "#,##0.00";

					for (int j = 0; j < dt.Rows.Count; j++)
					{
						if (format != string.Empty)
						{
							// Typed columns other than DateTime are parsed as decimal. A parse
							// failure aborts the export.
							if (dt.Rows[j][i].ToString() != string.Empty && format != "yyyy-mm-dd")
								sheet.Cells[j + 4, i + 1].Value = decimal.Parse(dt.Rows[j][i].ToString());
							else
								sheet.Cells[j + 4, i + 1].Value = dt.Rows[j][i].ToString();
						}
						else
						{
							sheet.Cells[j + 4, i + 1].Value = dt.Rows[j][i].ToString();
						}
					}
				}
				//设置单元格格式
				sheet.Cells[1, 1, 1, dt.Columns.Count].Merge = true;
				sheet.Cells[2, 1, 2, dt.Columns.Count].Merge = true;
				for (int i = 0; i < list.Count; i++)
				{
					// Rows in the list are offset by 3 so that row 1 is the first data row, while
					// columns are used as given and so are 1-based sheet columns; e.g. beginRow 1,
					// endRow 2, beginColumn 2, endColumn 2 merges B4:B5.
					sheet.Cells[list[i].beginRow + 3, list[i].beginColumn, list[i].endRow + 3, list[i].endColumn].Merge = true;
				}
				sheet.Cells.AutoFitColumns(0);
				sheet.View.PageLayoutView = false;
				excel.Save();
				reslut = true;
			}
			catch (Exception)
			{
				reslut = false;
			}
			return reslut;
		}
		//根据grid导出excel
		public bool ExportExcelByPath(DataTable dt, string fullPath, string tableName, string tableDesc, IDictionary<string, string> dic, LYFlexGrid grid)
		{
			bool reslut = false;
			try
			{
				dt = RemoveColumns(dt, dic);
				DateTime currentTime = DateTime.Now;
				System.IO.FileInfo fi = new System.IO.FileInfo(fullPath);
				OfficeOpenXml.ExcelPackage excel = new OfficeOpenXml.ExcelPackage(fi);
				OfficeOpenXml.ExcelWorkbook wk = excel.Workbook;
				OfficeOpenXml.ExcelWorksheet sheet = wk.Worksheets.Add(tableName);
				for (int i = 0; i < dt.Columns.Count; i++)
				{
					sheet.Cells[1, i + 1].Value = tableName;
					sheet.Cells[2, i + 1].Value = tableDesc;
					sheet.Cells[3, i + 1].Value = dt.Columns[i].ColumnName;
					string format = string.Empty;
					if (dt.Columns[i].DataType == System.Type.GetType("System.Int"))
						format = "#,###0";
					else if (dt.Columns[i].DataType == System.Type.GetType("System.Double"))
						format = "#,###0.00";
					else if (dt.Columns[i].DataType == System.Type.GetType("System.DateTime"))
						format = "yyyy-mm-dd";
					else if (dt.Columns[i].DataType == System.Type.GetType("System.Decimal"))
						format = "#,##0.00";

					for (int j = 0; j < dt.Rows.Count; j++)
					{
						if (format != string.Empty)
						{
							if (dt.Rows[j][i].ToString() != string.Empty && format != "yyyy-mm-dd")
								sheet.Cells[j + 4, i + 1].Value = decimal.Parse(dt.Rows[j][i].ToString());
							else
								sheet.Cells[j + 4, i + 1].Value = dt.Rows[j][i].ToString();
						}
						else
						{

							sheet.Cells[j + 4, i + 1].Value = dt.Rows[j][i].ToString();
						}
					}
				}
				//设置单元格格式
				sheet.Cells[1, 1, 1, dt.Columns.Count].Merge = true;
				sheet.Cells[2, 1, 2, dt.Columns.Count].Merge = true;
				CellRangeCollection cellRC = grid.MergedRanges;
				for (int i = 0; i < cellRC.Count; i++)
				{
					// Grid rows are 0-based, so grid row r maps to sheet row r+3 and grid row 0
					// lands on the column-name row; column indices are passed unchanged.
					sheet.Cells[cellRC[i].r1 + 3, cellRC[i].c1, cellRC[i].r2 + 3, cellRC[i].c2].Merge = true;
				}
				sheet.Cells.AutoFitColumns(0);
				sheet.View.PageLayoutView = false;
				excel.Save();
				reslut = true;
			}
			catch (Exception)
			{
				reslut = false;
			}
			return reslut;
		}
		//根据grid导出excel
		public bool ExportExcelByPath(DataTable dt, string fullPath, string tableName, string tableDesc, LYFlexGrid grid)
		{
			bool reslut = false;
			try
			{
				// Deleting first makes EPPlus start from an empty package instead of loading the
				// old workbook; a file that cannot be deleted throws, and the call returns false.
				if (System.IO.File.Exists(fullPath))
					System.IO.File.Delete(fullPath);
				DateTime currentTime = DateTime.Now;
				System.IO.FileInfo fi = new System.IO.FileInfo(fullPath);
				OfficeOpenXml.ExcelPackage excel = new OfficeOpenXml.ExcelPackage(fi);
				OfficeOpenXml.ExcelWorkbook wk = excel.Workbook;
				OfficeOpenXml.ExcelWorksheet sheet = wk.Worksheets.Add(tableName);
				// After this, dt only supplies the column count for the title and description
				// merges; all cell content comes from the grid.
				if (dt == null)
					dt = grid.FetchData();
				// Every grid column is exported. Grid row j goes to sheet row j+3, so the fixed
				// header rows start right under the description, and column i goes to sheet column
				// i+1.
				for (int i = 0; i < grid.Cols.Count; i++)
				{
					sheet.Cells[1, i + 1].Value = tableName;
					sheet.Cells[1, i + 1].Style.Font.Bold = true;
					sheet.Cells[1, i + 1].Style.Border.Left.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
					sheet.Cells[1, i + 1].Style.Border.Right.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
					sheet.Cells[1, i + 1].Style.Border.Top.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
					sheet.Cells[1, i + 1].Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
					sheet.Cells[1, i + 1].Style.VerticalAlignment = OfficeOpenXml.Style.ExcelVerticalAlignment.Center;
					sheet.Cells[2, i + 1].Value = tableDesc;
					sheet.Cells[2, i + 1].Style.Font.Bold = true;
					sheet.Cells[2, i + 1].Style.Border.Left.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
					sheet.Cells[2, i + 1].Style.Border.Right.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
					sheet.Cells[2, i + 1].Style.Border.Top.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
					sheet.Cells[2, i + 1].Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
					sheet.Cells[2, i + 1].Style.VerticalAlignment = OfficeOpenXml.Style.ExcelVerticalAlignment.Center;

					for (int j = 0; j < grid.Rows.Fixed; j++)
					{
						// Fixed rows are copied as bold, centered, bordered text, with
						// Convert.ToString turning a null cell into empty text.
						sheet.Cells[j + 3, i + 1].Value = Convert.ToString(grid.Rows[j][i]);
						sheet.Cells[j + 3, i + 1].Style.Font.Bold = true;
						sheet.Cells[j + 3, i + 1].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
						sheet.Cells[j + 3, i + 1].Style.VerticalAlignment = OfficeOpenXml.Style.ExcelVerticalAlignment.Center;
						sheet.Cells[j + 3, i + 1].Style.Border.Left.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
						sheet.Cells[j + 3, i + 1].Style.Border.Right.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
						sheet.Cells[j + 3, i + 1].Style.Border.Top.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
						sheet.Cells[j + 3, i + 1].Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
					}
					string format = string.Empty;
					for (int j = grid.Rows.Fixed; j < grid.Rows.Count; j++)
					{
						decimal result;
						// TryParse uses the current culture: under en-US "1,234.5" becomes the
						// number 1234.5, while "ABC" or an empty cell fails and is written as
						// text.
						if (decimal.TryParse(Convert.ToString(grid.Rows[j][i]), out result))
							sheet.Cells[j + 3, i + 1].Value = result;
						else
							sheet.Cells[j + 3, i + 1].Value = Convert.ToString(grid.Rows[j][i]);

						sheet.Cells[j + 3, i + 1].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
						sheet.Cells[j + 3, i + 1].Style.VerticalAlignment = OfficeOpenXml.Style.ExcelVerticalAlignment.Center;
						sheet.Cells[j + 3, i + 1].Style.Border.Left.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
						sheet.Cells[j + 3, i + 1].Style.Border.Right.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
						sheet.Cells[j + 3, i + 1].Style.Border.Top.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
						sheet.Cells[j + 3, i + 1].Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
					}
				}
				//设置单元格格式
				sheet.Cells[1, 1, 1, dt.Columns.Count].Merge = true;
				sheet.Cells[2, 1, 2, dt.Columns.Count].Merge = true;
				// Ranges are shifted on both axes to match the j+3 and i+1 placement above, e.g.
				// grid rows 0–1, columns 0–2 merge A3:C4.
				CellRangeCollection cellRC = grid.MergedRanges;
				for (int i = 0; i < cellRC.Count; i++)
				{
					if (cellRC[i].c1 == cellRC[i].c2 && cellRC[i].r1 == cellRC[i].r2)//如果合并的一个单元格，则不处理
						continue;
					sheet.Cells[cellRC[i].r1 + 3, cellRC[i].c1 + 1, cellRC[i].r2 + 3, cellRC[i].c2 + 1].Merge = true;
				}
				// Column widths are fitted after merging, with no minimum.
				sheet.Cells.AutoFitColumns(0);
				sheet.View.PageLayoutView = false;
				excel.Save();
				reslut = true;
			}
			catch (Exception)
			{
				reslut = false;
			}
			return reslut;
		}
		/// <summary>
		/// Uses the same placement as the method above, with these differences: an existing file is
		/// not deleted first, the loops write only values and bold, borders and alignment are set
		/// once over the whole block, and columns are not auto-fitted.
		/// </summary>
		public bool ExportExcelByPath_Feat(DataTable dt, string fullPath, string tableName, string tableDesc, LYFlexGrid grid)
		{
			bool reslut = false;
			try
			{
				DateTime currentTime = DateTime.Now;
				System.IO.FileInfo fi = new System.IO.FileInfo(fullPath);
				OfficeOpenXml.ExcelPackage excel = new OfficeOpenXml.ExcelPackage(fi);
				OfficeOpenXml.ExcelWorkbook wk = excel.Workbook;
				OfficeOpenXml.ExcelWorksheet sheet = wk.Worksheets.Add(tableName);
				if (dt == null)
				{
					dt = grid.FetchData();
				}
				for (int i = 0; i < grid.Cols.Count; i++)
				{
					sheet.Cells[1, i + 1].Value = tableName;
					sheet.Cells[1, i + 1].Style.Font.Bold = true;
					sheet.Cells[2, i + 1].Value = tableDesc;
					sheet.Cells[2, i + 1].Style.Font.Bold = true;

					for (int j = 0; j < grid.Rows.Fixed; j++)
					{
						sheet.Cells[j + 3, i + 1].Value = Convert.ToString(grid.Rows[j][i]);
						sheet.Cells[j + 3, i + 1].Style.Font.Bold = true;
					}

					for (int j = grid.Rows.Fixed; j < grid.Rows.Count; j++)
					{
						decimal result;
						// The empty check keeps blank cells as empty text; anything else that
						// parses becomes a decimal cell.
						if ((!string.IsNullOrEmpty(Convert.ToString(grid.Rows[j][i]))) && decimal.TryParse(Convert.ToString(grid.Rows[j][i]), out result))
						{
							sheet.Cells[j + 3, i + 1].Value = result;
						}
						else
						{
							sheet.Cells[j + 3, i + 1].Value = Convert.ToString(grid.Rows[j][i]);
						}
					}
				}
				// The block runs to row Rows.Count+2 because the last grid row, Rows.Count-1,
				// lands on sheet row Rows.Count+2; e.g. 10 grid rows fill rows 3 to 12.
				sheet.Cells[1, 1, grid.Rows.Count + 2, grid.Cols.Count].Style.Border.Left.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
				sheet.Cells[1, 1, grid.Rows.Count + 2, grid.Cols.Count].Style.Border.Right.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
				sheet.Cells[1, 1, grid.Rows.Count + 2, grid.Cols.Count].Style.Border.Top.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
				sheet.Cells[1, 1, grid.Rows.Count + 2, grid.Cols.Count].Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
				sheet.Cells[1, 1, grid.Rows.Count + 2, grid.Cols.Count].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
				sheet.Cells[1, 1, grid.Rows.Count + 2, grid.Cols.Count].Style.VerticalAlignment = OfficeOpenXml.Style.ExcelVerticalAlignment.Center;
				// These two lines must follow the block-wide centering, which they override to
				// left for the title and description rows.
				sheet.Cells[1, 1, 1, grid.Cols.Count].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Left;
				sheet.Cells[2, 1, 2, grid.Cols.Count].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Left;

				//设置单元格格式
				sheet.Cells[1, 1, 1, dt.Columns.Count].Merge = true;
				sheet.Cells[2, 1, 2, dt.Columns.Count].Merge = true;
				CellRangeCollection cellRC = grid.MergedRanges;
				for (int i = 0; i < cellRC.Count; i++)
				{
					if (cellRC[i].c1 == cellRC[i].c2 && cellRC[i].r1 == cellRC[i].r2)//如果合并的一个单元格，则不处理
						continue;
					sheet.Cells[cellRC[i].r1 + 3, cellRC[i].c1 + 1, cellRC[i].r2 + 3, cellRC[i].c2 + 1].Merge = true;
				}
				excel.Save();
				reslut = true;
			}
			catch (Exception)
			{
				reslut = false;
			}
			return reslut;
		}
		//做一个导出窗体
		public void ExportExcelByDialog(DataTable dt, string tableName)
		{
			// This layout has no title rows: the column names sit in row 1 on yellow with a thin
			// black border, and table row j goes to sheet row j+2.
			try
			{
				// A null dt throws here and ends in the exception box at the bottom.
				if (dt.Rows.Count == 0)
				{
					CYVATRA_FrmMsgBox.Show("没有可导出的数据！", "信息提示", "");
					return;
				}
				SaveFileDialog sfd = new SaveFileDialog();
				sfd.Filter = "Excel 工作薄(*.xlsx)|*.xlsx";
				sfd.FileName = tableName;
				DateTime currentTime = DateTime.Now;
					
				// Cancelling the dialog ends the method with no message.
				if (sfd.ShowDialog() == DialogResult.OK)
				{
					//是否覆盖
					string fullPath = sfd.FileName;
					// Deleting first makes EPPlus start from an empty package; if the file is
					// locked, the user is told to close it and nothing is written.
					if (System.IO.File.Exists(fullPath))
					{
						try
						{
							System.IO.File.Delete(fullPath);
						}
						catch {
							CYVATRA_FrmMsgBox.Show("导出失败，文件已打开(占用)，请关闭后重试！", "信息提示", "");
							return;
						}
					}
							
					System.IO.FileInfo fi = new System.IO.FileInfo(fullPath);
					OfficeOpenXml.ExcelPackage excel = new OfficeOpenXml.ExcelPackage(fi);
					OfficeOpenXml.ExcelWorkbook wk = excel.Workbook;
					OfficeOpenXml.ExcelWorksheet sheet = wk.Worksheets.Add(tableName);
					for (int i = 0; i < dt.Columns.Count; i++)
					{
						sheet.Cells[1, i + 1].Value = dt.Columns[i].ColumnName;
						string format = string.Empty;
						// As in the list method, a non-empty format sends non-empty, non-date
						// values through decimal.Parse. A value that does not parse throws, skips
						// Save and shows the exception box, so the workbook is never saved.
						if (dt.Columns[i].DataType == System.Type.GetType("System.Int"))
							format = "#,###0";
						else if (dt.Columns[i].DataType == System.Type.GetType("System.Double"))
							format = "#,###0.00";
						else if (dt.Columns[i].DataType == System.Type.GetType("System.DateTime"))
							format = "yyyy-mm-dd";
						else if (dt.Columns[i].DataType == System.Type.GetType("System.Decimal"))
							format = "#,##0.00";
						sheet.Cells[1, i + 1].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
						sheet.Row(1).Height = 20;

						//设置列头
						sheet.Cells[1, i + 1].Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
						sheet.Cells[1, i + 1].Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.Yellow);
						sheet.Cells[1, i + 1].Style.Border.BorderAround(OfficeOpenXml.Style.ExcelBorderStyle.Thin, System.Drawing.Color.Black);
							
						for (int j = 0; j < dt.Rows.Count; j++)
						{
							if (format != string.Empty)
							{
								if (dt.Rows[j][i].ToString() != string.Empty && format != "yyyy-mm-dd")
									sheet.Cells[j + 2, i + 1].Value = decimal.Parse(dt.Rows[j][i].ToString());
								else
									sheet.Cells[j + 2, i + 1].Value = dt.Rows[j][i].ToString();
							}
							else
							{
								sheet.Cells[j + 2, i + 1].Value = dt.Rows[j][i].ToString();
							}
						}
					}
					// Column widths are fitted to content but kept between 8 and 44.
					sheet.Cells.AutoFitColumns(8, 44);
					sheet.View.PageLayoutView = false;
					excel.Save();
					CYVATRA_FrmMsgBox.Show("导出成功！", "信息提示", "");
				}
			}
			catch (Exception ex)
			{
				CYVATRA_FrmMsgBox.ShowException("导出失败！", ex);
			}
		}
		//移除多余的列
		private DataTable RemoveColumns(DataTable dt, IDictionary<string, string> dic = null)
		{
			//先移除Is_selected列
			if (dt.Columns.Contains("IS_SELECTED"))
			{
				// RemoveColumns edits the caller's DataTable and returns that same object, so the
				// caller's table keeps these removals and renames.
				dt.Columns.Remove("IS_SELECTED");
			}

			//移除没有的列
			if (dic != null)
			{
				for (int i = 0; i < dt.Columns.Count; i++)
				{
					// A column whose name is a key is renamed to its value, and any other column
					// is dropped; i-- re-checks the index the next column slides into. Renaming to
					// a name another column still has throws, since DataTable column names must be
					// unique.
					if (dic.ContainsKey(dt.Columns[i].ColumnName))
					{
						dt.Columns[i].ColumnName = dic[dt.Columns[i].ColumnName];
					}
					else
					{
						dt.Columns.Remove(dt.Columns[i].ColumnName);
						i--;
					}
				}
			}
			//移除行号
			if (dt.Columns.Contains("ROWNO"))
			{
				// With a dictionary, ROWNO is still present here only if some key maps a column to
				// that name.
				dt.Columns.Remove("ROWNO");
			}

			//排序
			if (dic != null)
			{
				int num = 0;
				// Columns are moved to the front in the order the dictionary yields its pairs,
				// skipping values with no column. For example, pairs A→Name, B→Code over columns
				// [B, A, C] leave [Code, Name] after the loop above, and then [Name, Code].
				foreach (KeyValuePair<string, string> kvp in dic)
				{
					if (dt.Columns.Contains(kvp.Value))
					{
						dt.Columns[kvp.Value].SetOrdinal(num);
						num++;
					}
				}
			}

			return dt;
		}
    }
}
