/*
 * Drives an installed Excel through COM interop to turn DataTables and string arrays into workbook
 * files: a template workbook is copied to the target path, opened, written to and saved.
 * Constructors start Excel, open the workbook and set the current worksheet, and several of them
 * run a whole export and save in one call. The public methods then act on the shared app, workBook
 * and current workSheet fields, and many of them reassign workSheet as they loop over sheets.
 * Every save or output method ends in the private Dispose, which quits Excel and nulls the COM
 * fields, so an instance is finished after its first save. Times taken just before and just after
 * Excel starts let KillExcelProcess end only the Excel processes launched in that window, and most
 * error paths call it before they throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;
using System.IO;
using System.Diagnostics;
using Microsoft.Office.Interop.Excel;

namespace EVRILIO.UI.Common
{
    /// <summary>
    /// Holds one Excel application and one open workbook per instance; callers pick a constructor
    /// to start Excel (or the empty one followed by ExcelExport), make any number of edit calls,
    /// and finish with a save or output method, since only those (through Dispose) or
    /// KillExcelProcess end the Excel process.
    /// </summary>
    public class ExcelHelper2
    {
        /// <summary>
        /// Both stay at DateTime.MinValue until a constructor or ExcelExport sets them around the
        /// Application creation; KillExcelProcess kills only processes whose start time falls
        /// strictly between them, so with default values, or when Excel failed to start before
        /// afterTime was set, it kills nothing.
        /// </summary>
        System.DateTime beforeTime;  //Excel启动之前时间
        System.DateTime afterTime; //Excel启动之后时间

        /// <summary>
        /// templetFile is read only by the first constructor when it opens the workbook; outputFile
        /// is the target of OutputExcelFile, OutputFile and the parameterless SaveAsFile overloads,
        /// which throw when it is null.
        /// </summary>
        private string templetFile = null;
        private string outputFile = null;
        /// <summary>
        /// Passed wherever a COM optional argument is left out, so Excel applies its own default
        /// for that parameter.
        /// </summary>
        private object missing = Missing.Value;

        /// <summary>
        /// Set by a constructor or ExcelExport and owned by this instance; Dispose closes and
        /// releases them and sets them to null, after which any member that touches the workbook
        /// throws a NullReferenceException.
        /// </summary>
        private Application app;
        private Workbook workBook;
        /// <summary>
        /// The current sheet used by methods without a sheet argument; loops over sheets and
        /// sheet-index methods reassign it, so after SetCells(Hashtable), for example, it points at
        /// the last sheet visited rather than the first.
        /// </summary>
        private Worksheet workSheet;

        /// <summary>
        /// Hold the most recent COM ranges and text box so Dispose can release them; each method
        /// overwrites them, so only the last ones are released explicitly.
        /// </summary>
        private Range range, range1, range2;
        private TextBox textBox;

        /// <summary>
        /// Starts at 1 and is overwritten by GetSheetCount in the paging exports; RangeCopy by
        /// sheet name reads it as a repeat count.
        /// </summary>
        private int sheetCount = 1;

        /// <summary>
        /// Paging exports name sheets prefix + "-" + number, so with the default prefix the sheets
        /// become 页-1, 页-2 and so on.
        /// </summary>
        private string sheetPrefixName = "页";

        /// <summary>
        /// 设置多工作薄的工作薄名称前缀，默认为“页”
        /// </summary>
        public string SheetPrefixName
        {
            // Write-only; it has to be set before a paging export for the names to take effect.
            set { sheetPrefixName = value; }
        }

        /// <summary>
        /// 工作薄总数
        /// </summary>
        public int WorkSheetCount
        {
            // Counts every item in the workbook's Sheets collection; it is re-read on each loop
            // test in the sheet loops and needs an open workbook.
            get
            {
                return this.workBook.Sheets.Count;
            }
        }

        /// <summary>
        /// 设置Excel模板文件路径
        /// </summary>
        public string TempletFilePath
        {
            set
            {
                this.templetFile = value;
            }
        }

        /// <summary>
        /// 设置Excel导出路径
        /// </summary>
        public string OutputFilePath
        {
            // Lets a caller supply or change the path later used by the parameterless output and
            // SaveAs methods.
            set
            {
                this.outputFile = value;
            }
        }
     

        /// <summary>
        /// 构造函数
        /// </summary>
        public ExcelHelper2(string templetFilePath, string outputFilePath)
        {
            // Null paths and a missing template are rejected before Excel is started, so no
            // process has to be killed on these errors.
            if (templetFilePath == null)
                throw new Exception("Excel模板文件路径不能为空！");
            if (outputFilePath == null)
                throw new Exception("输出Excel文件路径不能为空！");
            if (!System.IO.File.Exists(templetFilePath))
                throw new Exception("指定路径的Excel模板文件不存在！");

            this.templetFile = templetFilePath;
            this.outputFile = outputFilePath;

            //获取Excel启动之前的时间
            this.beforeTime = System.DateTime.Now;

            // Excel is made visible here and the template itself is opened, not a copy; SaveFile
            // would therefore write back into the template, while OutputExcelFile and SaveAsFile
            // write to outputFile.
            this.app = new Application();
            this.app.Visible = true;

            this.afterTime = System.DateTime.Now; //获取Excel启动之后的时间
            this.workBook = app.Workbooks.Open(this.templetFile,
                missing, missing, missing, missing, missing,
                missing, missing, missing, missing, missing,
                missing, missing, Missing.Value, Missing.Value);
            // Sheets is 1-based, so this makes the first sheet current for later calls.
            this.workSheet = (Worksheet)workBook.Sheets[1];
        }

        public ExcelHelper2(string _openFileName, bool _isOpen)
        {
            //模板文件的写入
            string templetFilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template\\导出数据模板.xls");
            if (!System.IO.File.Exists(templetFilePath))  //　判断模板文件是否存在？
                throw new Exception("指定路径的Excel文件不存在！");

            //复制文件：复制Template中的模板文件，然后改名为指定的文件名，然后打开
            string saveFileSrc = templetFilePath.Replace("导出数据模板", _openFileName);  //指定导出文件的名字
            // The target path is the full template path with every occurrence of 导出数据模板 replaced,
            // so the copy lands in the same Template folder with the template's extension; for
            // _openFileName "月报" it is Template\月报.xls, and an existing file of that name is
            // overwritten.
            File.Copy(templetFilePath, saveFileSrc, true);    //复制文件
            //获取Excel启动之前的时间
            this.beforeTime = System.DateTime.Now;
            // Only Excel start-up and opening are guarded; the copy above runs first, so a copy
            // failure surfaces as an IO exception with no Excel running.
            try
            {
                this.app = new Application(); //启动Excel程序
                this.app.Visible = _isOpen;

                this.afterTime = System.DateTime.Now; //获取Excel启动之后的时间
                this.workBook = app.Workbooks.Open(saveFileSrc, Type.Missing,//打开保存路径的Excel文件，
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Missing.Value, Missing.Value);

                this.workSheet = (Worksheet)workBook.Sheets[1];
            }
            catch (Exception ex)
            { 
                // When Application() itself failed, afterTime still holds its default, so the kill
                // finds nothing to end. After the message the constructor returns normally with
                // the workbook unset, and later calls on the instance fail.
                KillExcelProcess();
                CYVATRA_FrmMsgBox.Show("导出出错，请检查机器上是否有安装Microsoft Excel！", "信息提示", "");
            }
        }

        /// <summary>
        /// Opens an existing file only to save it again: no data is written and the closing
        /// SaveFile disposes the instance, so the net effect is clearing ReadOnly and letting Excel
        /// re-save the file in place. A missing file makes GetAttributes throw before Excel starts.
        /// </summary>
        public ExcelHelper2(string _saveFileSrc)
        {
            //将文件的属性只读去掉
            if (File.GetAttributes(_saveFileSrc).ToString().IndexOf("ReadOnly") != -1)
            {
                // FileAttributes.Normal replaces the whole attribute set, so hidden, archive and
                // other flags are dropped along with ReadOnly; the ToString test works because a
                // flags enum prints its names, e.g. "ReadOnly, Archive".
                File.SetAttributes(_saveFileSrc, FileAttributes.Normal);
            }

            //获取Excel程序
            try
            {
                //获取Excel启动之前的时间
                this.beforeTime = System.DateTime.Now;
                this.app = new Application();//启动Excel程序
                this.app.Visible = false;
                this.afterTime = System.DateTime.Now; //获取Excel启动之后的时间
            }
            catch (Exception ex)
            {
                // A failure to start Excel is passed up without calling KillExcelProcess.
                throw ex;
            }

            //打开路径中的Excel文件
            try
            {
                this.workBook = this.app.Workbooks.Open(_saveFileSrc,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Missing.Value, Missing.Value);
                this.workSheet = (Worksheet)workBook.Sheets[1];
            }
            catch (Exception ex)
            {
                // Opening failed after Excel started, so the kill window is valid and the process
                // started above is ended before the exception is raised.
                KillExcelProcess();
                throw new Exception("导出出错，请检查机器上是否有安装Microsoft Excel！");
            }
            // The instance is disposed from here on; calling any other workbook member on it
            // fails.
            this.SaveFile();
            return;
        }

        //DataTable、Excel保存路径、指示是否打开Excel
        /// <summary>
        /// 将数据导出到Excel，可以弹出Excel，也可以不弹出Excel，由isOpen决定
        /// </summary>
        /// <param name="_saveFileSrc"></param>
        /// <param name="_isOpen"></param>
        /// <param name="dtData">数据集</param>
        /// <param name="dicCols">导出的列（键为列名，值为显示名）</param>
        public ExcelHelper2(string _saveFileSrc, bool _isOpen, DataTable dtData, IDictionary<string, string> dicCols = null)
        {
            // Copies the fixed .xls template from the application's Template folder over
            // _saveFileSrc; a missing template fails before Excel starts.
            string templetFilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template\\导出数据模板.xls");
            if (!System.IO.File.Exists(templetFilePath))
                throw new Exception("指定路径的Excel文件不存在！");

            // Excel is started before the copy, so a failure in copying, clearing ReadOnly or
            // opening reaches the catch with a valid kill window and ends the just-started Excel
            // before the generic error is thrown.
            try
            {
                //获取Excel启动之前的时间
                this.beforeTime = System.DateTime.Now;
                this.app = new Application(); //启动Excel程序
                this.app.Visible = _isOpen;
                this.afterTime = System.DateTime.Now; //获取Excel启动之后的时间

                //复制模板文件到目标文件，已存在时直接覆盖
                System.IO.File.Copy(templetFilePath, _saveFileSrc, true);

                //将文件属性改成只读的去掉
                if (File.GetAttributes(_saveFileSrc).ToString().IndexOf("ReadOnly") != -1)
                {
                    File.SetAttributes(_saveFileSrc, FileAttributes.Normal);
                }

                this.workBook = app.Workbooks.Open(_saveFileSrc,//打开生成的模板路径上生成的文件
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Missing.Value, Missing.Value);

                this.workSheet = (Worksheet)workBook.Sheets[1];
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw new Exception("导出出错，请检查机器上是否有安装Microsoft Excel！");
            }
            


            //忽略table列
            if (dicCols != null)
                dtData = RemoveColumns(dtData, dicCols);

            //datatable导出到Excel
            DataTableToExcel(dtData, 1, 1);

            // With Excel visible the workbook is saved but left open for the user and this
            // instance keeps its COM references; with Excel hidden, SaveFile saves, quits Excel
            // and disposes.
            if (_isOpen)
            {
                this.workBook.Save();
            }
            else
            {
                this.SaveFile();
            }
        }

        /// <summary>
        /// Same export as the previous overload plus a title: row 1 of sheet 1 is merged from
        /// column 1 to the column count and styled at font size 12, row height 20 and bold, the
        /// header goes to row 2 and data starts at row 3. The merge width is read after
        /// RemoveColumns, so it matches the exported columns.
        /// </summary>
        public ExcelHelper2(string _saveFileSrc, bool _isOpen, DataTable dtData, string _title, IDictionary<string, string> dicCols = null)
        {
            string templetFilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template\\导出数据模板.xls");
            if (!System.IO.File.Exists(templetFilePath))
                throw new Exception("指定路径的Excel文件不存在！");

            try
            {
                //获取Excel启动之前的时间
                this.beforeTime = System.DateTime.Now;
                this.app = new Application(); //启动Excel程序
                this.app.Visible = _isOpen;
                this.afterTime = System.DateTime.Now; //获取Excel启动之后的时间

                //复制模板文件到目标文件，已存在时直接覆盖
                File.Copy(templetFilePath, _saveFileSrc, true);

                // Clearing ReadOnly on the fresh copy keeps Excel able to save over it later in
                // this constructor.
                if (File.GetAttributes(_saveFileSrc).ToString().IndexOf("ReadOnly") != -1)
                {
                    File.SetAttributes(_saveFileSrc, FileAttributes.Normal);
                }

                this.workBook = app.Workbooks.Open(_saveFileSrc,//打开生成的模板路径上的文件
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Missing.Value, Missing.Value);

                this.workSheet = (Worksheet)workBook.Sheets[1];

            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw new Exception("导出出错，请检查机器上是否有安装Microsoft Excel！");
            }

            //忽略table列
            if (dicCols != null) //移除在对话框里面隐藏列名
                dtData = RemoveColumns(dtData, dicCols);

            //Excel第一行添加标题
            MergeCells(1, 1, 1, 1, dtData.Columns.Count, _title, 12, 20, true, false);
            //datatable导出到Excel，表头从第二行开始
            DataTableToExcel(dtData, 2, 1);

            if (_isOpen)
            {
                this.workBook.Save();
            }
            else
            {
                this.SaveFile();
            }
        }

        //导出表格到Excel：带2行表头
        public ExcelHelper2(string _saveFileSrc, bool _isOpen, DataTable dtData, string _title, string _queryparms, IDictionary<string, string> dicCols = null)
        {
            // Unlike the other exporting constructors this one copies the .xlsx template; the
            // saved file keeps that format whatever extension _saveFileSrc carries, because Save
            // writes the workbook in the format it was opened in.
            string templetFilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template\\导出数据模板.xlsx");
            if (!System.IO.File.Exists(templetFilePath))
                throw new Exception("指定路径的Excel文件不存在！");

            try
            {
                //获取Excel启动之前的时间
                this.beforeTime = System.DateTime.Now;
                this.app = new Application(); //启动Excel程序
                this.app.Visible = _isOpen;
                this.afterTime = System.DateTime.Now; //获取Excel启动之后的时间

                //复制模板文件到目标文件，已存在时直接覆盖
                File.Copy(templetFilePath, _saveFileSrc, true);

                if (File.GetAttributes(_saveFileSrc).ToString().IndexOf("ReadOnly") != -1)
                {
                    File.SetAttributes(_saveFileSrc, FileAttributes.Normal);
                }

                this.workBook = app.Workbooks.Open(_saveFileSrc,//打开生成的模板路径上的文件
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Missing.Value, Missing.Value);

                this.workSheet = (Worksheet)workBook.Sheets[1];

            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw new Exception("导出出错，请检查机器上是否有安装Microsoft Excel！");
            }

            //忽略table列
            if (dicCols != null) //移除在对话框里面隐藏列名
                dtData = RemoveColumns(dtData, dicCols);

            //Excel第一行添加标题
            MergeCells(1, 1, 1, 1, dtData.Columns.Count, _title, 12, 20, true, false);
            //Excel第二行添加查询条件
            MergeCells(1, 2, 1, 2, dtData.Columns.Count, _queryparms, 12, 20, true, false);
            //datatable导出到Excel
            DataTableToExcel(dtData, 3, 1);

            // Layout here: title merged across row 1, query text merged across row 2, header on
            // row 3 and data from row 4, with rows 1 to 3 frozen by DataTableToExcel.
            if (_isOpen)
            {
                this.workBook.Save();
            }
            else
            {
                this.SaveFile();
            }
        }


        /// <summary>
        /// 将DataTable表格数据导出到Excel
        /// </summary>
        /// <param name="dtData">导出的数据集（DataTable）</param>
        /// <param name="dicCols">导出的列（键为列名，值为显示名）</param>
        /// <param name="_saveFileSrc">excel保存路径</param>
        /// <param name="fileName">模板文件路径，为空时使用默认模板</param>
        public ExcelHelper2(DataTable dtData, IDictionary<string, string> dicCols = null, string _saveFileSrc = null, string fileName = null)
        {
            // Exports a DataTable in one call with Excel kept hidden; fileName replaces the
            // default template when it is not empty, and the template is copied to _saveFileSrc
            // before that copy is opened.
            string templetFilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template\\导出数据模板.xls");
            if (!string.IsNullOrEmpty(fileName))
                templetFilePath = fileName;
            if (!System.IO.File.Exists(templetFilePath))  //　判断模板文件是否存在？
                throw new Exception("指定路径的Excel模板文件不存在！");

            // Fixed to false and never reassigned, so Excel stays hidden and the branch at the end
            // always takes SaveFile.
            bool isOpen = false;
            try
            {
                //获取Excel启动之前的时间
                this.beforeTime = System.DateTime.Now;
                this.app = new Microsoft.Office.Interop.Excel.Application(); //启动Excel程序
                this.app.Visible = isOpen;
                this.afterTime = System.DateTime.Now; //获取Excel启动之后的时间
                //复制模板文件到保存路径
                System.IO.File.Copy(templetFilePath, _saveFileSrc, true);

                if (File.GetAttributes(_saveFileSrc).ToString().IndexOf("ReadOnly") != -1)
                {
                    File.SetAttributes(_saveFileSrc, FileAttributes.Normal);
                }

                //根据路径saveFileSrc打开模板文件
                this.workBook = app.Workbooks.Open(_saveFileSrc,//打开生成的模板路径上的文件
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Missing.Value, Missing.Value);

                this.workSheet = (Worksheet)workBook.Sheets[1];
            }
            catch (Exception ex)
            {
                //打开模板时出错
                KillExcelProcess();
                // A null _saveFileSrc also lands here, since File.Copy throws
                // ArgumentNullException inside the try; after the message the constructor returns
                // without exporting and leaves the workbook unset.
                CYVATRA_FrmMsgBox.Show("导出出错，请检查机器上是否有安装Microsoft Excel！", "信息提示", "");
                return;
            }

            //忽略table列
            if (dicCols != null) //移除在对话框里面隐藏列名
                dtData = RemoveColumns(dtData, dicCols);

            //datatable导出到Excel
            DataTableToExcel(dtData, 1, 1);

            if (isOpen)
            {
                this.workBook.Save();
            }
            else
            {
                this.SaveFile();
            }
        }

        /// <summary>
        /// Starts no Excel and sets no times, so KillExcelProcess on such an instance matches no
        /// process; ExcelExport creates the Excel objects itself and works from here, while most
        /// other members need a workbook and fail without one.
        /// </summary>
        public ExcelHelper2()
        {
        }

        /// <summary>
        /// 将DataTable表格数据导出到Excel，导出文件已存在时询问是否覆盖
        /// </summary>
        /// <param name="dtData">导出的数据集（DataTable）</param>
        /// <param name="dicCols">导出的列（键为列名，值为显示名）</param>
        /// <param name="_saveFileSrc">excel保存路径</param>
        /// <param name="fileName">模板文件路径，为空时使用默认模板</param>
        /// <returns>是否导出成功</returns>
        public bool ExcelExport(DataTable dtData, IDictionary<string, string> dicCols = null, string _saveFileSrc = null, string fileName = null)
        {
            // Like the DataTable constructor but reports problems through message boxes and a
            // false return instead of throwing, and it asks before overwriting an existing target;
            // Excel stays hidden because isOpen is never set to true.
            bool isOpen = false;
            string templetFilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template\\导出数据模板.xls");
            if (!string.IsNullOrEmpty(fileName))
                templetFilePath = fileName;
            if (!System.IO.File.Exists(templetFilePath))
            {
                CYVATRA_FrmMsgBox.Show("指定路径的Excel模板文件不存在！", "信息提示", "");
                return false;
            }

            try
            {
                // File.Exists returns false for a null path, so a null _saveFileSrc skips the
                // overwrite prompt and fails later in File.Copy, which the second try turns into
                // the install message and a false return.
                if (File.Exists(_saveFileSrc))
                {
                    //文件被占用时移动会出错
                    File.Move(_saveFileSrc, _saveFileSrc);
                    // On Yes the old file is deleted before the template copy; any exception in
                    // this block, from the move probe, the prompt or the delete, is reported as
                    // the file being in use and returns false.
                    if (CYVATRA_FrmMsgBox.Show("导出文件已存在，是否继续覆盖导出？", "提示信息", CYVATRA_FrmMsgBox.MyButtons.YesNo, "") == System.Windows.Forms.DialogResult.Yes)
                    {
                        File.Delete(_saveFileSrc);
                    }
                    else
                        return false;
                }
            }
            catch
            {
                CYVATRA_FrmMsgBox.Show("导出失败，文件已打开(占用)，请关闭后重试！", "信息提示", "");
                return false;
            }

            // Excel is started before the copy so every failure below has a valid kill window.
            try
            {
                //获取Excel启动之前的时间
                this.beforeTime = System.DateTime.Now;
                this.app = new Application(); //启动Excel程序
                this.app.Visible = isOpen;
                this.afterTime = System.DateTime.Now; //获取Excel启动之后的时间
                //复制模板文件到保存路径
                System.IO.File.Copy(templetFilePath, _saveFileSrc, true);

                if (File.GetAttributes(_saveFileSrc).ToString().IndexOf("ReadOnly") != -1)
                {
                    File.SetAttributes(_saveFileSrc, FileAttributes.Normal);
                }

                this.workBook = app.Workbooks.Open(_saveFileSrc,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Missing.Value, Missing.Value);

                this.workSheet = (Worksheet)workBook.Sheets[1];
            }
            catch (Exception ex)
            {
                // Ends the Excel started above before the message box is shown.
                KillExcelProcess();
                CYVATRA_FrmMsgBox.Show("导出出错，请检查机器上是否有安装Microsoft Excel或重装Microsoft Excel！", "信息提示", "");
                return false;
            }

            //忽略table列
            if (dicCols != null)
                dtData = RemoveColumns(dtData, dicCols);

            //datatable导出到Excel
            DataTableToExcel(dtData, 1, 1);

            // isOpen is false here, so this path ends in SaveFile and leaves the instance
            // disposed; true is returned only after that save has run.
            if (isOpen)
            {
                this.workBook.Save();
            }
            else
            {
                this.SaveFile();
            }
            return true;
        }

        //将表格数据导出到Excel最大为65535行，256列，超出会报错
        //参数1：DataTable是表格数据，参数2：每个工作表的行数，参数3：上边距，参数4：左边距
        public void DataTableToExcel(DataTable dt, int rows, int top, int left)
        {
            // Splits the table over as many sheets as needed, rows rows per sheet, writing values
            // only, with no header, at the same top and left on each sheet. The first sheet is
            // copied forward to make the extra sheets, so every sheet inherits its layout and the
            // data is written over it.
            int rowCount = dt.Rows.Count;
            int columnCount = dt.Columns.Count;

            // For example 250 rows at 100 per sheet gives 3 sheets; rows has to be above zero or
            // GetSheetCount divides by zero.
            sheetCount = GetSheetCount(rowCount, rows);//计算得到要插入sheetCount个工作表
            //首先复制出所有sheet
            for (int i = 1; i < sheetCount; i++)
            {
                //激活第i个工作表，复制一份放在其后
                workSheet = (Worksheet)workBook.Worksheets[i];
                // Copy(Before: missing, After: sheet i) places the copy at index i+1 and the next
                // pass copies that copy, so after the loop sheets 1 to sheetCount are all copies
                // of the original first sheet.
                this.workSheet.Copy(missing, this.workBook.Worksheets[i]);
            }

            //循环写入每个Sheet页
            for (int k = 1; k <= sheetCount; k++)
            {
                //确定Sheet的数据起止行索引
                int row1 = (k - 1) * rows;
                // With 250 rows and 100 per sheet, sheet 1 takes rows 0–99, sheet 2 rows 100–199,
                // and sheet 3, the last, is cut to rowCount and takes rows 200–249.
                int row2 = k * rows;
                if (k == sheetCount)
                    row2 = rowCount;

                //激活一个工作表
                workSheet = (Worksheet)this.workBook.Worksheets[k];
                //重命名工作表
                workSheet.Name = this.sheetPrefixName + "-" + k.ToString();

                // varRowCount equals rows on every sheet but the last, which holds the remainder.
                int varRowCount = row2 - row1;
                //写入一个sheet数据
                string[,] datas = new string[varRowCount, columnCount];

                for (int r = 0; r < varRowCount; r++)  //行中循环
                {
                    for (int i = 0; i < columnCount; i++)
                    {
                        // Each value is written as its ToString() text, so numbers become text and
                        // DBNull becomes an empty string.
                        datas[r, i] = dt.Rows[row1 + r][i].ToString();
                    }
                }

                // Building the block in memory and assigning it to one resized range makes one COM
                // write per sheet instead of one per cell.
                this.range = (Range)this.workSheet.Cells[top, left];
                range = range.get_Resize(varRowCount, columnCount);
                range.Value = datas;
            }
        }

        //和上边的不同，上边的参数多了rows，是分工作表导出，注意：Excel总共256列，65535行
        //参数1：DataTable是表格数据，参数2：表头所在的行，参数3：开始的列
        public void DataTableToExcel(DataTable dt, int top = 1, int left = 1)
        {
            // Writes the column names as a header at (top, left) and the data below it one column
            // at a time, then freezes the panes under the header and colours and bolds the header
            // cells. It writes to the current workSheet and does no sheet paging.
            int rowCount = dt.Rows.Count; //行数
            int columnCount = dt.Columns.Count; //列数

            //写入表头
            string[,] header = new string[top, columnCount];

            for (int i = 0; i < columnCount; i++)
            {
                header[0, i] = dt.Columns[i].ColumnName.ToString();
            }

            // The header array has top rows but only the first is filled, so the resized range
            // also writes blanks into the top−1 rows under the header; with top 3 the header goes
            // to row 3, rows 4 and 5 are blanked, and the data columns written next start at row
            // 4.
            this.range = (Range)this.workSheet.Cells[top, left];
            range = range.get_Resize(top, columnCount);
            range.Value = header;
            // The border covers the header row together with those blank rows.
            range.Borders.LineStyle = XlLineStyle.xlContinuous;

            for (int i = 0; i < columnCount; i++)
            {
                object[,] data = null;

                // The type test compares the runtime type's short Name, so only Decimal, Int32,
                // Double, Int16 and Int64 columns get an object array; any other type, such as
                // DateTime or String, gets a string array.
                if (dt.Columns[i].DataType.Name == "Decimal" ||
                    dt.Columns[i].DataType.Name == "Int32" ||
                    dt.Columns[i].DataType.Name == "Double" ||
                    dt.Columns[i].DataType.Name == "Int16" ||
                    dt.Columns[i].DataType.Name == "Int64")
                {
                    data = new object[rowCount, 1];
                }
                else
                {
                    data = new string[rowCount, 1];
                }

                for (int r = 0; r < rowCount; r++)
                {
                    // Both array kinds receive ToString() text, so the cells are filled from
                    // strings and a DBNull value becomes an empty string.
                    data[r, 0] = dt.Rows[r][i].ToString();
                }

                // Each column is written and formatted as its own one-column range, so borders and
                // AutoFit are applied column by column over header and data.
                this.range = (Range)this.workSheet.Cells[top + 1, left + i];
                range = range.get_Resize(rowCount, 1);
                range.Value = data;
                range.Borders.LineStyle = XlLineStyle.xlContinuous;
                range.EntireColumn.AutoFit();//自动调整列宽
            }

            // The header range runs from column left to column columnCount, which matches the
            // written header exactly when left is 1.
            Range myrange = this.workSheet.get_Range(workSheet.Cells[top, left], workSheet.Cells[top, columnCount]);
            // Freezing acts on the application's active window; SplitRow = top keeps rows 1 to top
            // in view, e.g. title, query line and header when top is 3.
            this.app.ActiveWindow.SplitColumn = 0;//冻结列
            this.app.ActiveWindow.SplitRow = top;//冻结行
            this.app.ActiveWindow.FreezePanes = true;//冻结窗口

            //填充颜色和字体加粗
            myrange.Cells.Interior.Color = System.Drawing.Color.FromArgb(255, 204, 153).ToArgb();
            myrange.Font.Bold = true;
        }


        //导出表格
        //将表格数据导出到Excel最大为65535行，256列，超出会报错
        //参数1：DataTable是表格数据，参数2：每个工作表的行数，参数3：上边距，参数4：左边距，参数5：合并的列
        public void DataTableToExcel(DataTable dt, int rows, int top, int left, int mergeColumnIndex)
        {
            // Same paging as the four-argument overload, followed on each sheet by merging
            // repeated values in one column of that sheet's block.
            int rowCount = dt.Rows.Count;
            int columnCount = dt.Columns.Count;

            sheetCount = GetSheetCount(rowCount, rows);
            for (int i = 1; i < sheetCount; i++)
            {
                this.workSheet = (Worksheet)workBook.Worksheets[i];
                this.workSheet.Copy(missing, this.workBook.Worksheets[i]);
            }

            for (int k = 1; k <= sheetCount; k++)
            {
                int row1 = (k - 1) * rows;
                int row2 = k * rows;
                if (k == sheetCount)
                    row2 = rowCount;

                this.workSheet = (Worksheet)this.workBook.Worksheets[k];
                this.workSheet.Name = this.sheetPrefixName + "-" + k.ToString();

                int varRowCount = row2 - row1;
                string[,] datas = new string[varRowCount, columnCount];

                for (int r = 0; r < varRowCount; r++)
                {
                    for (int i = 0; i < columnCount; i++)
                    {
                        datas[r, i] = dt.Rows[row1 + r][i].ToString();
                    }
                }

                // After the block is written, the column left + mergeColumnIndex is merged
                // starting at row top over rows rows, the per-sheet size, also on the shorter last
                // sheet; with left 1 and mergeColumnIndex 2 that is column 3.
                this.range = (Range)this.workSheet.Cells[top, left];
                range = range.get_Resize(varRowCount, columnCount);
                range.Value = datas;

                //合并行
                MergeRows(this.workSheet, left + mergeColumnIndex, top, rows);
            }
        }


        /// <summary>
        /// 将数组数据导出到EXCEL，按行数分工作表导出
        /// </summary>
        /// <param name="arr">所有需要写到Excel中的字符串数组</param>
        /// <param name="rows">每个工作表的行数</param>
        /// <param name="top">开始写数组的上边距</param>
        /// <param name="left">开始写数组的左边距</param>
        public void ArrayToExcel(string[,] arr, int rows, int top, int left)
        {
            // Paging export for a string array with the same row split and sheet copying as the
            // DataTable version, filling the sheets from the last to the first.
            int rowCount = arr.GetLength(0);    // 将数组的行数赋给RowCount
            int columnCount = arr.GetLength(1); // 将数组的列数赋给ColumnCount

            sheetCount = GetSheetCount(rowCount, rows);
            //添加多个工作表
            for (int i = 1; i < sheetCount; i++)
            {
                this.workSheet = (Worksheet)workBook.Worksheets[i];
                this.workSheet.Copy(missing, this.workBook.Worksheets[i]);
            }

            //每一张表填充数据
            for (int k = sheetCount; k >= 1; k--)
            {
                // The row window does not depend on fill order: with 250 rows and 100 per sheet,
                // sheet 3 still receives rows 200–249 although it is filled first.
                int row1 = (k - 1) * rows;
                int row2 = k * rows;
                if (k == sheetCount)
                    row2 = rowCount;

                this.workSheet = (Worksheet)this.workBook.Worksheets[k]; //设置工作表的名字
                this.workSheet.Name = this.sheetPrefixName + "-" + k.ToString();

                int varRowCount = row2 - row1;
                string[,] datas = new string[varRowCount, columnCount];

                for (int r = 0; r < varRowCount; r++)
                {
                    for (int i = 0; i < columnCount; i++)
                    {
                        datas[r, i] = arr[row1 + r, i];
                    }
                }
                //从指定的单元格开始   
                this.range = (Range)this.workSheet.Cells[top, left];
                range = range.get_Resize(varRowCount, columnCount);
                range.Value = datas;
            }
        }

        //数组以公式方式写入当前工作表
        //参数顺序：字符串类型的数组，上边距，左边距
        public void ArrayToExcel(string[,] arr, int top, int left)
        {
            // Assigns the array through FormulaArray over a block of its own size at (top, left)
            // on the current sheet, with no paging or formatting.
            int rowCount = arr.GetLength(0);    // 将数组的行数赋给RowCount
            int columnCount = arr.GetLength(1); // 将数组的列数赋给ColumnCount

            this.range = (Range)this.workSheet.Cells[top, left];
            range = range.get_Resize(rowCount, columnCount);
            range.FormulaArray = arr;
        }

        //新增是否为公式的选项
        //参数顺序：字符串类型的数组，上边距，左边距，是否是公式
        public void ArrayToExcel(string[,] arr, int top, int left, bool isFormula)
        {
            // isFormula picks between FormulaArray and Value for the assignment; the block size
            // and position are derived from the array as in the previous overload.
            int rowCount = arr.GetLength(0);    // 将数组的行数赋给RowCount
            int columnCount = arr.GetLength(1); // 将数组的列数赋给ColumnCount

            this.range = (Range)this.workSheet.Cells[top, left];
            range = range.get_Resize(rowCount, columnCount);

            if (isFormula)
                range.FormulaArray = arr;    //以公式赋值到工作表
            else
                range.Value = arr;          //赋值到工作表
        }

        //将数组导出到Excel并合并指定列中重复的内容
        //参数1：数组，参数2：上边距，参数3：左边距，参数4：是否是公式，参数5：合并的列
        public void ArrayToExcel(string[,] arr, int top, int left, bool isFormula, int mergeColumnIndex)
        {
            // Writes the array like the isFormula overload, then merges repeated values in one
            // column.
            int rowCount = arr.GetLength(0);    // 获取数组的行数
            int columnCount = arr.GetLength(1); // 获取数组的列数

            this.range = (Range)this.workSheet.Cells[top, left];
            range = range.get_Resize(rowCount, columnCount);

            if (isFormula)
                range.FormulaArray = arr;  //将数组赋值给工作表
            else
                range.Value = arr;

            // Here mergeColumnIndex is used as an absolute sheet column and rowCount as the span,
            // whereas the paging overloads add left to it; with left 2 and mergeColumnIndex 3 this
            // merges column 3, the paging forms column 5.
            MergeRows(this.workSheet, mergeColumnIndex, top, rowCount);
        }

        //导出表格，数据插入到第几个工作表
        //将数组数据导出到Excel:工作薄序号+数组+上边距+左边距
        public void ArrayToExcel(int sheetIndex, string[,] arr, int top, int left)
        {
            // Only the upper bound is checked; the sheet at sheetIndex becomes the current sheet
            // for later calls, and the data goes in through Value2.
            if (sheetIndex > WorkSheetCount)
            {
                KillExcelProcess();
                throw new Exception("索引超出范围，WorkSheet索引不能大于WorkSheet数量！");
            }
            this.workSheet = (Worksheet)workBook.Sheets[sheetIndex];
            int rowCount = arr.GetLength(0);
            int columnCount = arr.GetLength(1);

            this.range = (Range)this.workSheet.Cells[top, left];
            range = range.get_Resize(rowCount, columnCount);
            range.Value2 = arr;
        }

        /// <summary>
        /// 将数组数据导出到EXCEL
        /// </summary>
        /// <param name="arr">待导出到Excel的数据数组</param>
        /// <param name="rows">设置每隔多少行换一个工作表</param>
        /// <param name="top">开始写数组的上边距</param>
        /// <param name="left">开始写数组的左边距</param>
        /// <param name="mergeColumnIndex">在Excel中合并的列</param>
        public void ArrayToExcel(string[,] arr, int rows, int top, int left, int mergeColumnIndex)
        {
            // Paging export of a string array that also merges repeated values on each sheet;
            // sheets are copied from the first and then filled from the last to the first.
            int rowCount = arr.GetLength(0);    // 将数组的行数赋给RowCount
            int columnCount = arr.GetLength(1); // 将数组的列数赋给ColumnCount

            sheetCount = GetSheetCount(rowCount, rows);

            //增加多余工作表
            for (int i = 1; i < sheetCount; i++)
            {
                this.workSheet = (Worksheet)workBook.Worksheets[i];
                this.workSheet.Copy(missing, this.workBook.Worksheets[i]);
            }

            // Each sheet's merge, done after its data is written, uses column left +
            // mergeColumnIndex starting at row top over rows rows.
            for (int k = sheetCount; k >= 1; k--)
            {
                //判断Sheet的数据起止行下标
                int row1 = (k - 1) * rows;
                int row2 = k * rows;
                if (k == sheetCount)
                    row2 = rowCount;

                //激活一个sheet
                this.workSheet = (Worksheet)this.workBook.Worksheets[k]; //设置工作表的名字
                this.workSheet.Name = this.sheetPrefixName + "-" + k.ToString();

                //逐个单元格写入当前Sheet中的数据
                for (int r = 0; r < row2 - row1; r++)
                {
                    // Each cell is first written one by one and then the same values are written
                    // again as one block below, so the sheet ends with the array values either
                    // way.
                    for (int i = 0; i < columnCount; i++)
                    {
                        this.workSheet.Cells[top + r, left + i] = arr[row1 + r, i];
                    }
                }

                //写入当前Sheet中的数据
                int varRowCount = row2 - row1; //行数量
                string[,] datas = new string[varRowCount, columnCount]; //相应列的数据

                //数据先装载到数组datas中，再从数组中导出到Excel
                for (int r = 0; r < varRowCount; r++)
                {
                    for (int i = 0; i < columnCount; i++)
                    {
                        datas[r, i] = arr[row1 + r, i];
                    }
                }

                //从指定的单元格开始导出到Excel         
                this.range = (Range)this.workSheet.Cells[top, left];
                range = range.get_Resize(varRowCount, columnCount);//从左上这个点拉出varRowCount行：columnCount列
                range.Value = datas; //将值赋值到这个范围

                //合并行
                MergeRows(this.workSheet, left + mergeColumnIndex, top, rows);
            }
        }

        /// <summary>
        /// 设置当前的工作表
        /// </summary>
        /// <param name="sheetIndex">工作表索引</param>
        public void ChangeCurrentWorkSheet(int sheetIndex)
        {
            // Indices below 1 or above the sheet count are ignored without error, leaving the
            // current sheet as it was.
            if (sheetIndex < 1)
                return;
            if (sheetIndex > this.WorkSheetCount)
                return;
            this.workSheet = (Worksheet)this.workBook.Sheets[sheetIndex];
        }

        /// <summary>
        /// 隐藏工作薄
        /// </summary>
        /// <param name="sheetName"></param>
        public void HiddenWorkSheet(string sheetName)
        {
            // Scans every sheet, compares names with ordinal, case-sensitive ==, hides the match,
            // and leaves workSheet on the last sheet scanned; an unknown name kills this
            // instance's Excel and throws.
            try
            {
                Worksheet sheet = null;
                for (int i = 1; i <= this.WorkSheetCount; i++)
                {
                    this.workSheet = (Worksheet)this.workBook.Sheets[i];
                    if (this.workSheet.Name == sheetName)
                        sheet = this.workSheet;
                }
                if (sheet != null)
                    sheet.Visible = XlSheetVisibility.xlSheetHidden;  //顶部栏不显示，但能取出来
                else
                {
                    // This throw is caught by the outer catch, so KillExcelProcess runs twice on
                    // this path before the exception leaves the method.
                    KillExcelProcess();
                    throw (new Exception("名称为\"" + sheetName + "\"的工作表不存在"));
                }
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }


        public void HiddenWorkSheet(int sheetIndex)
        {
            // An index above the count kills and throws; the sheet at sheetIndex is hidden without
            // changing the current sheet field.
            if (sheetIndex > this.WorkSheetCount)
            {
                KillExcelProcess();
                throw new Exception("索引超出范围，WorkSheet索引不能大于WorkSheet数量！");
            }
            try
            {
                Worksheet sheet = null;
                sheet = (Worksheet)this.workBook.Sheets[sheetIndex];
                sheet.Visible = XlSheetVisibility.xlSheetHidden;
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }


        /// <summary>
        /// 复制工作表
        /// </summary>
        /// <param name="sheetName"></param>
        /// <param name="sheetCount"></param>
        public void CopyWorkSheets(string sheetName, int sheetCount)
        {
            // Makes sheetCount copies of the named sheet directly after it, then renames the
            // original and its copies name-1, name-2 and so on in index order; the parameter
            // sheetCount hides the field of the same name.
            try
            {
                Worksheet sheet = null;
                int nIndex = 0;
                for (int i = 1; i <= this.WorkSheetCount; i++)
                {
                    this.workSheet = (Worksheet)this.workBook.Sheets[i];
                    if (this.workSheet.Name == sheetName)
                    {
                        sheet = this.workSheet;
                        nIndex = this.workSheet.Index;
                    }
                }
                if (sheet != null)
                {
                    for (int i = sheetCount; i >= 1; i--)
                    {
                        // Each copy is placed right after the original, so all copies sit between
                        // the original and whatever sheet followed it.
                        sheet.Copy(missing, sheet);
                    }
                    // For sheet "A" at index 2 and sheetCount 2, indices 2, 3 and 4 become A-1,
                    // A-2 and A-3, the original included.
                    for (int i = nIndex; i <= nIndex + sheetCount; i++)
                    {
                        this.workSheet = (Worksheet)this.workBook.Sheets[i];
                        this.workSheet.Name = sheetName + "-" + Convert.ToString(i - nIndex + 1);
                    }
                }
                else
                {
                    KillExcelProcess();
                    throw (new Exception("名称为\"" + sheetName + "\"的工作表不存在"));
                }
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }


        /// <summary>
        /// 复制工作表
        /// </summary>
        /// <param name="srcSheetIndex">源工作表</param>
        /// <param name="aimSheetIndex">目标工作表</param>
        /// <param name="newSheetName">新工作表的名字</param>
        public void CopyWorkSheet(int srcSheetIndex, int aimSheetIndex, string newSheetName)
        {
            // Copies the source sheet to just after the target sheet and names the copy; only the
            // upper bounds of both indices are checked.
            if (srcSheetIndex > this.WorkSheetCount || aimSheetIndex > this.WorkSheetCount)
            {
                KillExcelProcess();
                throw new Exception("索引超出范围，WorkSheet索引不能大于WorkSheet数量！");
            }
            try
            {
                Worksheet sheet1 = (Worksheet)this.workBook.Sheets[srcSheetIndex];
                Worksheet sheet2 = (Worksheet)this.workBook.Sheets[aimSheetIndex];
                sheet1.Copy(missing, sheet2);
                // The copy lands right after sheet2, so sheet2.Next is the new sheet, and it also
                // becomes the current sheet.
                this.workSheet = (Worksheet)sheet2.Next;
                this.workSheet.Name = newSheetName;
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }


        /// <summary>
        /// 删除工作薄
        /// </summary>
        /// <param name="sheetName"></param>
        public void DeleteWorkSheet(string sheetName)
        {
            // Finds the sheet by exact name across all sheets and deletes it, leaving workSheet
            // set to the last sheet scanned; an unknown name kills Excel and throws.
            try
            {
                Worksheet sheet = null;
                for (int i = 1; i <= this.WorkSheetCount; i++)
                {
                    this.workSheet = (Worksheet)this.workBook.Sheets[i];
                    if (this.workSheet.Name == sheetName)
                    {
                        sheet = this.workSheet;
                    }
                }
                if (sheet != null)
                {
                    sheet.Delete();
                }
                else
                {
                    KillExcelProcess();
                    throw (new Exception("名称为\"" + sheetName + "\"的工作表不存在"));
                }
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }


        /// <summary>
        /// 删除工作薄
        /// </summary>
        /// <param name="sheetIndex"></param>
        public void DeleteWorkSheet(int sheetIndex)
        {
            // An index above the count kills and throws; the sheet at sheetIndex is deleted
            // without changing the current sheet field.
            if (sheetIndex > this.WorkSheetCount)
            {
                KillExcelProcess();
                throw new Exception("索引超出范围，WorkSheet索引不能大于WorkSheet数量！");
            }
            try
            {
                Worksheet sheet = null;
                sheet = (Worksheet)this.workBook.Sheets[sheetIndex];
                sheet.Delete();
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }


        /// <summary>
        /// 设置文本框中的数据
        /// </summary>
        /// <param name="textboxName">文本框名称</param>
        /// <param name="text">文本内容</param>
        public void SetTextBox(string textboxName, string text)
        {
            // Sets the same named text box on every sheet; a sheet without it kills Excel and
            // throws, so every sheet has to contain that text box.
            for (int i = 1; i <= this.WorkSheetCount; i++)
            {
                this.workSheet = (Worksheet)this.workBook.Worksheets[i];
                try
                {
                    this.textBox = (TextBox)this.workSheet.TextBoxes(textboxName);
                    textBox.Text = text;
                }
                catch
                {
                    KillExcelProcess();
                    throw new Exception("不存在ID为\"" + textboxName + "\"的文本框！");
                }
            }
        }


        /// <summary>
        /// 设置文本框中的数据
        /// </summary>
        /// <param name="sheetIndex">工作表索引</param>
        /// <param name="textboxName">文本框名称</param>
        /// <param name="text">文本内容</param>
        public void SetTextBox(int sheetIndex, string textboxName, string text)
        {
            // sheetIndex is not checked, and the sheet lookup sits outside the try, so a bad index
            // raises Excel's own error without KillExcelProcess.
            this.workSheet = (Worksheet)this.workBook.Worksheets[sheetIndex];
            try
            {
                this.textBox = (TextBox)this.workSheet.TextBoxes(textboxName);
                textBox.Text = text;
            }
            catch
            {
                KillExcelProcess();
                throw new Exception("不存在ID为\"" + textboxName + "\"的文本框！");
            }
        }


        /// <summary>
        /// 设置文本框中的数据
        /// </summary>
        /// <param name="ht">key为textboxName，value为text</param>
        public void SetTextBoxes(Hashtable ht)
        {
            // An empty table returns before anything is touched; otherwise every key must name a
            // text box on every sheet, and a null value makes ToString fail, which ends in the
            // same not-found error.
            if (ht.Count == 0) return;
            for (int i = 1; i <= this.WorkSheetCount; i++)
            {
                this.workSheet = (Worksheet)this.workBook.Worksheets[i];
                foreach (DictionaryEntry de in ht)
                {
                    try
                    {
                        this.textBox = (TextBox)this.workSheet.TextBoxes(de.Key);
                        textBox.Text = de.Value.ToString();
                    }
                    catch
                    {
                        KillExcelProcess();
                        throw new Exception("不存在ID为\"" + de.Key.ToString() + "\"的文本框！");
                    }
                }
            }
        }



        /// <summary>
        /// 设置文本框中的数据
        /// </summary>
        /// <param name="ht">key为textboxName，value为text</param>
        public void SetTextBoxes(int sheetIndex, Hashtable ht)
        {
            // The empty check runs before the index check, so an empty table with a bad index
            // returns quietly.
            if (ht.Count == 0) return;
            if (sheetIndex > this.WorkSheetCount)
            {
                KillExcelProcess();
                throw new Exception("索引超出范围，WorkSheet索引不能大于WorkSheet数量！");
            }
            this.workSheet = (Worksheet)this.workBook.Worksheets[sheetIndex];
            foreach (DictionaryEntry de in ht)
            {
                try
                {
                    this.textBox = (TextBox)this.workSheet.TextBoxes(de.Key);
                    textBox.Text = de.Value.ToString();
                }
                catch
                {
                    KillExcelProcess();
                    throw new Exception("不存在ID为\"" + de.Key.ToString() + "\"的文本框！");
                }
            }
        }


        /// <summary>
        /// 给单元格赋值
        /// </summary>
        /// <param name="rowIndex">行序号</param>
        /// <param name="columnIndex">列序号</param>
        /// <param name="text">值</param>
        public void SetCells(int rowIndex, int columnIndex, string text)
        {
            // Writes to the current sheet; any Excel error kills this instance's Excel and throws
            // with the cell coordinates in the message.
            try
            {
                this.workSheet.Cells[rowIndex, columnIndex] = text; //赋值
            }
            catch
            {
                KillExcelProcess();
                throw new Exception("向单元格[" + rowIndex + "," + columnIndex + "]写数据出错！");
            }
        }



        /// <summary>
        /// 给特定工作表的单元格赋值
        /// </summary>
        /// <param name="sheetIndex">工作表索引</param>
        /// <param name="rowIndex">行序号</param>
        /// <param name="columnIndex">列序号</param>
        /// <param name="text">值</param>
        public void SetCells(int sheetIndex, int rowIndex, int columnIndex, string text)
        {
            try
            {
                // ChangeCurrentWorkSheet ignores an out-of-range index, so the text then goes to
                // whichever sheet was current instead of failing.
                this.ChangeCurrentWorkSheet(sheetIndex);
                this.workSheet.Cells[rowIndex, columnIndex] = text;
            }
            catch
            {
                KillExcelProcess();
                throw new Exception("向单元格[" + rowIndex + "," + columnIndex + "]写数据出错！");
            }
        }


        /// <summary>
        /// 批量给单元格赋值
        /// </summary>
        /// <param name="ht">key为单元格序号：rowIndex,columnIndex，value为值</param>
        public void SetCells(Hashtable ht)
        {
            // Keys are "row,column" strings, e.g. "3,2" writes row 3, column 2, and every pair is
            // written to every sheet; a key that does not split into two integers, such as "3",
            // kills Excel and throws.
            if (ht.Count == 0) return;
            for (int i = 1; i <= this.WorkSheetCount; i++)
            {
                this.workSheet = (Worksheet)this.workBook.Worksheets[i];
                foreach (DictionaryEntry de in ht)
                {
                    int rowIndex;
                    int columnIndex;
                    try
                    {
                        string key = de.Key.ToString();
                        // Only the first two parts of the split are read, so "3,2,9" is taken as
                        // row 3, column 2.
                        rowIndex = Convert.ToInt32(key.Split(',')[0]);
                        columnIndex = Convert.ToInt32(key.Split(',')[1]);
                        this.workSheet.Cells[rowIndex, columnIndex] = de.Value;
                    }
                    catch
                    {
                        KillExcelProcess();
                        throw new Exception("向单元格[" + de.Key + "]写数据出错！");
                    }
                }
            }
        }


        /// <summary>
        /// 批量给特定工作表的单元格赋值
        /// </summary>
        /// <param name="sheetIndex">工作表索引</param>
        /// <param name="ht">key为单元格序号：rowIndex,columnIndex，value为值</param>
        public void SetCells(int sheetIndex, Hashtable ht)
        {
            // The index is checked first, with kill and throw, and only then does an empty table
            // return; keys use the same "row,column" form.
            if (sheetIndex > this.WorkSheetCount)
            {
                KillExcelProcess();
                throw new Exception("索引超出范围，WorkSheet索引不能大于WorkSheet数量！");
            }
            if (ht.Count == 0) return;
            this.workSheet = (Worksheet)this.workBook.Worksheets[sheetIndex];
            foreach (DictionaryEntry de in ht)
            {
                int rowIndex;
                int columnIndex;
                try
                {
                    string key = de.Key.ToString();
                    rowIndex = Convert.ToInt32(key.Split(',')[0]);
                    columnIndex = Convert.ToInt32(key.Split(',')[1]);
                    this.workSheet.Cells[rowIndex, columnIndex] = de.Value;
                }
                catch
                {
                    KillExcelProcess();
                    throw new Exception("向单元格[" + de.Key + "]写数据出错！");
                }
            }
        }


        /// <summary>
        /// 重新计算特定工作表的单元格
        /// </summary>
        /// <param name="sheetIndex">工作表索引</param>
        /// <param name="arr">字符串数组arr，每个值的格式:"rowIndex,columnIndex"</param>
        public void SetCells(int sheetIndex, string[] arr)
        {
            // Each entry is "row,column"; each listed cell is rewritten from its own displayed
            // text through FormulaR1C1, so text that reads as a formula is entered as a live
            // formula and calculated.
            if (sheetIndex > this.WorkSheetCount)
            {
                KillExcelProcess();
                throw new Exception("索引超出范围，WorkSheet索引不能大于WorkSheet数量！");
            }
            if (arr.Length == 0) return;
            this.workSheet = (Worksheet)this.workBook.Worksheets[sheetIndex];
            int rowIndex;
            int columnIndex;
            for (int i = 0; i < arr.Length; i++)
            {
                try
                {
                    string key = arr[i];
                    rowIndex = Convert.ToInt32(key.Split(',')[0]);
                    columnIndex = Convert.ToInt32(key.Split(',')[1]);
                    Range r = (Range)this.workSheet.Cells[rowIndex, columnIndex];
                    // r.Text is what the cell shows, including number formatting, so a formatted
                    // number is re-entered as that shown text.
                    r.FormulaR1C1 = r.Text;
                }
                catch
                {
                    KillExcelProcess();
                    throw new Exception(string.Format("计算单元格{0}出错！", arr[i]));
                }
            }
        }

        /// <summary>
        /// 对指定的工作表进行赋值
        /// </summary>
        /// <param name="sheetName">工作表名称</param>
        /// <param name="ht">哈希表（键为"行索引,列索引"，值为单元格的值）</param>
        public void SetCells(string sheetName, Hashtable ht)
        {
            int rowIndex;
            int columnIndex;

            Worksheet sheet = null;
            int nIndex = 0;
            if (ht.Count == 0)
            {
                return;
            }

            try
            {
                // Looks the sheet up by exact name and writes through the local reference, leaving
                // workSheet on the last sheet scanned; a failed write runs KillExcelProcess in the
                // inner catch and again in the outer one before the exception leaves.
                for (int i = 1; i <= this.WorkSheetCount; i++)
                {
                    this.workSheet = (Worksheet)this.workBook.Sheets[i];
                    if (this.workSheet.Name == sheetName)
                    {
                        sheet = this.workSheet;
                        nIndex = this.workSheet.Index;
                    }
                }

                if (sheet != null)
                {
                    foreach (DictionaryEntry de in ht)
                    {
                        try
                        {
                            string key = de.Key.ToString();
                            rowIndex = Convert.ToInt32(key.Split(',')[0]);
                            columnIndex = Convert.ToInt32(key.Split(',')[1]);
                            sheet.Cells[rowIndex, columnIndex] = de.Value;
                        }
                        catch
                        {
                            KillExcelProcess();
                            throw new Exception("向单元格[" + de.Key + "]写数据出错！");
                        }
                    }
                }
                else
                {
                    KillExcelProcess();
                    throw (new Exception("名称为\"" + sheetName + "\"的工作表不存在"));
                }
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }

        /// <summary>
        /// 合并单元格
        /// </summary>
        /// <param name="beginRowIndex"></param>
        /// <param name="beginColumnIndex"></param>
        /// <param name="endRowIndex"></param>
        /// <param name="endColumnIndex"></param>
        /// <param name="text"></param>
        public void MergeCells(int beginRowIndex, int beginColumnIndex, int endRowIndex, int endColumnIndex, string text)
        {
            // Merges the same block on every sheet, puts the text into it and centres it
            // horizontally and vertically.
            for (int i = 1; i <= this.WorkSheetCount; i++)
            {
                this.workSheet = (Worksheet)this.workBook.Worksheets[i];
                range = this.workSheet.get_Range(this.workSheet.Cells[beginRowIndex, beginColumnIndex],
                    this.workSheet.Cells[endRowIndex, endColumnIndex]);
                // Clearing first leaves only the new text in the merged area.
                range.ClearContents();
                range.MergeCells = true;
                range.Value = text;
                range.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                range.VerticalAlignment = XlVAlign.xlVAlignCenter; //垂直方向调整
            }
        }

        /// <summary>
        /// 合并单元格并设置标题样式
        /// </summary>
        /// <param name="sheetIndex"></param>
        /// <param name="beginRowIndex"></param>
        /// <param name="beginColumnIndex"></param>
        /// <param name="endRowIndex"></param>
        /// <param name="endColumnIndex"></param>
        /// <param name="title"></param>
        public void MergeCells(int sheetIndex, int beginRowIndex, int beginColumnIndex, int endRowIndex, int endColumnIndex,
                                string title,
                                int fontSize, int RowHeight, bool _isBold, bool _isSelectTitle, bool _isCenter = true)
        {
            // Unlike the other sheet-index overloads it does not check sheetIndex. RowHeight is
            // applied to every row of the block, and bold is only ever switched on, so passing
            // false keeps any bold already there.
            this.workSheet = (Worksheet)this.workBook.Worksheets[sheetIndex];
            range = this.workSheet.get_Range(workSheet.Cells[beginRowIndex, beginColumnIndex],
                this.workSheet.Cells[endRowIndex, endColumnIndex]);

            //格式化单元格的样式合并
            range.ClearContents();
            range.MergeCells = true;
            range.Value = title;
            if (_isCenter)
                range.HorizontalAlignment = XlHAlign.xlHAlignCenter;
            else
                range.HorizontalAlignment = XlHAlign.xlHAlignLeft;
            range.VerticalAlignment = XlVAlign.xlVAlignCenter;
            range.RowHeight = RowHeight;
            range.Font.Size = fontSize;
            if (_isBold)
                range.Font.Bold = _isBold;
            if (_isSelectTitle)
                range.Select(); //是否被选择的状态，被选择时有深色渲染效果
        }

        /// <summary>
        /// 合并单元格
        /// </summary>
        /// <param name="sheetIndex">工作表索引</param>
        /// <param name="beginRowIndex"></param>
        /// <param name="beginColumnIndex"></param>
        /// <param name="endRowIndex"></param>
        /// <param name="endColumnIndex"></param>
        /// <param name="text"></param>
        public void MergeCells(int sheetIndex, int beginRowIndex, int beginColumnIndex, int endRowIndex, int endColumnIndex, string text)
        {
            // Checks only the upper bound before switching the current sheet to sheetIndex and
            // merging the block there.
            if (sheetIndex > this.WorkSheetCount)
            {
                KillExcelProcess();
                throw new Exception("索引超出范围，WorkSheet索引不能大于WorkSheet数量！");
            }
            this.workSheet = (Worksheet)this.workBook.Worksheets[sheetIndex];
            range = this.workSheet.get_Range(this.workSheet.Cells[beginRowIndex, beginColumnIndex],
                this.workSheet.Cells[endRowIndex, endColumnIndex]);

            //格式化单元格的样式
            range.ClearContents();
            range.MergeCells = true;
            range.Value = text;
            range.HorizontalAlignment = XlHAlign.xlHAlignCenter;
            range.VerticalAlignment = XlVAlign.xlVAlignCenter; //垂直方向
        }


        /// <summary>
        /// 合并指定列中指定行范围中重复的内容
        /// </summary>
        /// <param name="columnIndex">指定的列</param>
        /// <param name="beginRowIndex">开始行</param>
        /// <param name="endRowIndex">截止行</param>
        public void MergeRows(int columnIndex, int beginRowIndex, int endRowIndex)
        {
            // Merges runs of equal displayed text in one column on every sheet: row j is compared
            // with row j+1 and a run is merged when a different value ends it. For rows 2–5
            // holding x, x, x, y and an empty row 6, rows 2–4 are merged as "x" and row 5 stays
            // alone.
            if (endRowIndex - beginRowIndex < 1)
                return;

            for (int i = 1; i <= this.WorkSheetCount; i++)
            {
                int beginRow = beginRowIndex;
                int num = 0;
                this.workSheet = (Worksheet)this.workBook.Worksheets[i];

                string str1, str2;
                for (int j = beginRowIndex; j <= endRowIndex; j++)
                {
                    this.range = (Range)this.workSheet.Cells[j, columnIndex];

                    // The comparison uses Text, the displayed string, so equal values shown with
                    // different formats do not match.
                    str1 = this.range.Text.ToString();
                    this.range = (Range)this.workSheet.Cells[j + 1, columnIndex];
                    str2 = this.range.Text.ToString();
                    if (str1 == str2)
                    {
                        num++;
                    }
                    else
                    {
                        if (num > 0)
                        {
                            // beginRow + num is the last equal row of the run; after the merge the
                            // next run starts at j+1.
                            MergeCells(this.workSheet, beginRow, columnIndex, beginRow + num, columnIndex, str1);
                        }
                        beginRow = j + 1;
                        num = 0;
                    }
                }
            }
        }

        /// <summary>
        /// 合并指定列中指定行范围中重复的内容
        /// </summary>
        /// <param name="sheetIndex">工作表索引</param>
        /// <param name="columnIndex">指定的列</param>
        /// <param name="beginRowIndex">开始行</param>
        /// <param name="endRowIndex">截止行</param>
        public void MergeRows(int sheetIndex, int columnIndex, int beginRowIndex, int endRowIndex)
        {
            // Single-sheet form of the same merge; the sheet index is checked first, then a span
            // of fewer than two rows returns without merging.
            if (sheetIndex > this.WorkSheetCount)
            {
                KillExcelProcess();
                throw new Exception("索引超出范围，WorkSheet索引不能大于WorkSheet数量！");
            }
            //定义什么时候需要合并
            if (endRowIndex - beginRowIndex < 1)
                return;

            int beginRow = beginRowIndex;
            int num = 0;
            this.workSheet = (Worksheet)this.workBook.Worksheets[sheetIndex];

            string str1, str2;
            for (int j = beginRowIndex; j <= endRowIndex; j++)
            {
                this.range = (Range)this.workSheet.Cells[j, columnIndex];
                str1 = this.range.Text.ToString();
                this.range = (Range)this.workSheet.Cells[j + 1, columnIndex];
                str2 = this.range.Text.ToString();
                if (str1 == str2)
                {
                    num++;
                }
                else
                {
                    if (num > 0)
                    {
                        MergeCells(this.workSheet, beginRow, columnIndex, beginRow + num, columnIndex, str1);
                    }
                    beginRow = j + 1;
                    num = 0;
                }
            }
        }

        #region 插入、复制、删除行和列

        /// <summary>
        /// 插入行
        /// </summary>
        /// <param name="rowIndex">行索引</param>
        /// <param name="count">插入行数</param>
        public void InsertRows(int rowIndex, int count)
        {
            // On every sheet, takes one reference to the whole row at rowIndex and calls Insert on
            // it count times.
            try
            {
                for (int i = 1; i <= this.WorkSheetCount; i++)
                {
                    this.workSheet = (Worksheet)this.workBook.Worksheets[i];
                    this.range = (Range)this.workSheet.Rows[rowIndex, missing];
                    for (int j = 0; j < count; j++)
                    {
                        this.range.Insert(XlDirection.xlDown, Type.Missing);
                    }
                }
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }

        /// <summary>
        /// 插入行
        /// </summary>
        /// <param name="sheetIndex">工作表索引</param>
        /// <param name="rowIndex">行索引</param>
        /// <param name="count">插入行数</param>
        public void InsertRows(int sheetIndex, int rowIndex, int count)
        {
            // Single-sheet form; only the upper bound of sheetIndex is checked.
            if (sheetIndex > this.WorkSheetCount)
            {
                KillExcelProcess();
                throw new Exception("索引超出范围，WorkSheet索引不能大于WorkSheet数量！");
            }
            try
            {
                this.workSheet = (Worksheet)this.workBook.Worksheets[sheetIndex];
                this.range = (Range)this.workSheet.Rows[rowIndex, missing];
                for (int i = 0; i < count; i++)
                {
                    this.range.Insert(XlDirection.xlDown, Type.Missing);
                }
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }

        /// <summary>
        /// 复制行
        /// </summary>
        /// <param name="rowIndex">复制的行索引</param>
        /// <param name="count">复制的数量</param>
        public void CopyRows(int rowIndex, int count)
        {
            // Copies row rowIndex over the next count rows on every sheet, overwriting them rather
            // than inserting; rowIndex 5 with count 3 fills rows 6, 7 and 8 with copies of row 5.
            try
            {
                for (int i = 1; i <= this.WorkSheetCount; i++)
                {
                    this.workSheet = (Worksheet)this.workBook.Worksheets[i];
                    this.range1 = (Range)this.workSheet.Rows[rowIndex, missing];
                    for (int j = 1; j <= count; j++)
                    {
                        this.range2 = (Range)this.workSheet.Rows[rowIndex + j, missing];
                        this.range1.Copy(range2);
                    }
                }
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }

        /// <summary>
        /// 复制行
        /// </summary>
        /// <param name="sheetIndex">工作表索引</param>
        /// <param name="rowIndex">复制的行索引</param>
        /// <param name="count">复制的数量</param>
        public void CopyRows(int sheetIndex, int rowIndex, int count)
        {
            if (sheetIndex > this.WorkSheetCount)
            {
                KillExcelProcess();
                throw new Exception("索引超出范围，WorkSheet索引不能大于WorkSheet数量！");
            }
            try
            {
                this.workSheet = (Worksheet)this.workBook.Worksheets[sheetIndex];
                this.range1 = (Range)this.workSheet.Rows[rowIndex, missing];
                for (int j = 1; j <= count; j++)
                {
                    this.range2 = (Range)this.workSheet.Rows[rowIndex + j, missing];
                    this.range1.Copy(range2);
                }
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }

        /// <summary>
        /// 删除行
        /// </summary>
        /// <param name="rowIndex">删除的行索引</param>
        /// <param name="count">删除的数量</param>
        public void DeleteRows(int rowIndex, int count)
        {
            // On every sheet, takes one reference to the whole row at rowIndex and calls Delete on
            // it count times.
            try
            {
                for (int i = 1; i <= this.WorkSheetCount; i++)
                {
                    this.workSheet = (Worksheet)this.workBook.Worksheets[i];
                    this.range = (Range)this.workSheet.Rows[rowIndex, missing];
                    for (int j = 0; j < count; j++)
                    {
                        this.range.Delete(XlDirection.xlDown);
                    }
                }
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }

        /// <summary>
        /// 删除行
        /// </summary>
        /// <param name="sheetIndex">工作表索引</param>
        /// <param name="rowIndex">删除的行索引</param>
        /// <param name="count">删除的数量</param>
        public void DeleteRows(int sheetIndex, int rowIndex, int count)
        {
            if (sheetIndex > this.WorkSheetCount)
            {
                KillExcelProcess();
                throw new Exception("索引超出范围，WorkSheet索引不能大于WorkSheet数量！");
            }
            try
            {
                this.workSheet = (Worksheet)this.workBook.Worksheets[sheetIndex];
                this.range = (Range)this.workSheet.Rows[rowIndex, missing];
                for (int j = 0; j < count; j++)
                {
                    this.range.Delete(XlDirection.xlDown);
                }
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }

        /// <summary>
        /// 插入列
        /// </summary>
        /// <param name="columnIndex">列索引</param>
        /// <param name="count">插入数量</param>
        public void InsertColumns(int columnIndex, int count)
        {
            // Whole columns are addressed through Columns[missing, columnIndex]; count inserts are
            // made through that one reference on every sheet.
            try
            {
                for (int i = 1; i <= this.WorkSheetCount; i++)
                {
                    this.workSheet = (Worksheet)this.workBook.Worksheets[i];
                    this.range = (Range)this.workSheet.Columns[missing, columnIndex];
                    for (int j = 0; j < count; j++)
                    {
                        this.range.Insert(XlDirection.xlDown, Type.Missing);
                    }
                }
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }

        /// <summary>
        /// 插入列
        /// </summary>
        /// <param name="sheetIndex">工作表索引</param>
        /// <param name="columnIndex">列索引</param>
        /// <param name="count">插入数量</param>
        public void InsertColumns(int sheetIndex, int columnIndex, int count)
        {
            if (sheetIndex > this.WorkSheetCount)
            {
                KillExcelProcess();
                throw new Exception("索引超出范围，WorkSheet索引不能大于WorkSheet数量！");
            }
            try
            {
                this.workSheet = (Worksheet)this.workBook.Worksheets[sheetIndex];
                this.range = (Range)this.workSheet.Columns[missing, columnIndex];
                for (int j = 0; j < count; j++)
                {
                    this.range.Insert(XlDirection.xlDown, Type.Missing);
                }
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }

        /// <summary>
        /// 复制列
        /// </summary>
        /// <param name="columnIndex">复制的列索引</param>
        /// <param name="count">复制的数量</param>
        public void CopyColumns(int columnIndex, int count)
        {
            // Copies rows 1–10000 of the column over the next count columns on every sheet;
            // columnIndex 3 with count 2 copies C1:C10000 onto D and E. A target past column 256
            // makes IntToLetter throw, which kills Excel and rethrows.
            try
            {
                for (int i = 1; i <= this.WorkSheetCount; i++)
                {
                    this.workSheet = (Worksheet)this.workBook.Worksheets[i];
                    // The A1 address is built with IntToLetter, so this covers columns up to 256
                    // and only the first 10000 rows.
                    this.range1 = this.workSheet.get_Range(IntToLetter(columnIndex) + "1", IntToLetter(columnIndex) + "10000");
                    for (int j = 1; j <= count; j++)
                    {
                        this.range2 = this.workSheet.get_Range(IntToLetter(columnIndex + j) + "1",
                            IntToLetter(columnIndex + j) + "10000");
                        this.range1.Copy(range2);
                    }
                }
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }

        /// <summary>
        /// 复制列
        /// </summary>
        /// <param name="sheetIndex">工作表索引</param>
        /// <param name="columnIndex">复制的列索引</param>
        /// <param name="count">复制的数量</param>
        public void CopyColumns(int sheetIndex, int columnIndex, int count)
        {
            if (sheetIndex > this.WorkSheetCount)
            {
                KillExcelProcess();
                throw new Exception("索引超出范围，WorkSheet索引不能大于WorkSheet数量！");
            }
            try
            {
                this.workSheet = (Worksheet)this.workBook.Worksheets[sheetIndex];
                this.range1 = this.workSheet.get_Range(IntToLetter(columnIndex) + "1", IntToLetter(columnIndex) + "10000");
                for (int j = 1; j <= count; j++)
                {
                    this.range2 = this.workSheet.get_Range(IntToLetter(columnIndex + j) + "1",
                        IntToLetter(columnIndex + j) + "10000");
                    this.range1.Copy(range2);
                }
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }

        /// <summary>
        /// 删除列
        /// </summary>
        /// <param name="columnIndex">删除的列索引</param>
        /// <param name="count">删除的数量</param>
        public void DeleteColumns(int columnIndex, int count)
        {
            try
            {
                for (int i = 1; i <= this.WorkSheetCount; i++)
                {
                    this.workSheet = (Worksheet)this.workBook.Worksheets[i];
                    this.range = (Range)this.workSheet.Columns[missing, columnIndex];
                    for (int j = 0; j < count; j++)
                    {
                        this.range.Delete(XlDirection.xlDown);
                    }
                }
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }

        /// <summary>
        /// 删除列
        /// </summary>
        /// <param name="sheetIndex">工作表索引</param>
        /// <param name="columnIndex">删除的列索引</param>
        /// <param name="count">删除的数量</param>
        public void DeleteColumns(int sheetIndex, int columnIndex, int count)
        {
            if (sheetIndex > this.WorkSheetCount)
            {
                KillExcelProcess();
                throw new Exception("索引超出范围，WorkSheet索引不能大于WorkSheet数量！");
            }
            try
            {
                this.workSheet = (Worksheet)this.workBook.Worksheets[sheetIndex];
                this.range = (Range)this.workSheet.Columns[missing, columnIndex];
                for (int j = 0; j < count; j++)
                {
                    this.range.Delete(XlDirection.xlDown);
                }
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }

        #endregion

        #region 复制区域

        /// <summary>
        /// 复制一个范围的数据到另一个位置
        /// </summary>
        /// <param name="sheetIndex">工作表索引</param>
        /// <param name="startCell">复制的范围：开始单元格</param>
        /// <param name="endCell">复制的范围：结束单元格</param>
        /// <param name="targetCell">目标单元格</param>
        public void RangeCopy(int sheetIndex, string startCell, string endCell, string targetCell)
        {
            // Cells are A1-style addresses such as "B2"; the block from startCell to endCell is
            // pasted with its top-left corner at targetCell.
            if (sheetIndex > this.WorkSheetCount)
            {
                KillExcelProcess();
                throw new Exception("索引超出范围，WorkSheet索引不能大于WorkSheet数量！");
            }
            try
            {
                this.workSheet = (Worksheet)workBook.Worksheets[sheetIndex];
                this.range1 = (Range)this.workSheet.get_Range(startCell, endCell);
                this.range2 = (Range)this.workSheet.get_Range(targetCell, missing);
                this.range1.Copy(range2);
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }

        /// <summary>
        /// 复制一个范围的数据到另一个位置
        /// </summary>
        /// <param name="sheetName">工作表名称</param>
        /// <param name="startCell">复制的范围：开始单元格</param>
        /// <param name="endCell">复制的范围：结束单元格</param>
        /// <param name="targetCell">目标单元格</param>
        public void RangeCopy(string sheetName, string startCell, string endCell, string targetCell)
        {
            try
            {
                Worksheet sheet = null;
                for (int i = 1; i <= this.WorkSheetCount; i++)
                {
                    this.workSheet = (Worksheet)this.workBook.Sheets[i];
                    if (this.workSheet.Name == sheetName)
                    {
                        sheet = this.workSheet;
                    }
                }
                if (sheet != null)
                {
                    // The same copy runs once per value of the sheetCount field (1 unless a paging
                    // export changed it), each time with the same source and target.
                    for (int i = sheetCount; i >= 1; i--)
                    {
                        this.range1 = (Range)sheet.get_Range(startCell, endCell);
                        this.range2 = (Range)sheet.get_Range(targetCell, missing);
                        this.range1.Copy(range2);
                    }
                }
                else
                {
                    KillExcelProcess();
                    throw (new Exception("名称为\"" + sheetName + "\"的工作表不存在"));
                }
            }
            catch (Exception ex)
            {
                KillExcelProcess();
                throw ex;
            }
        }

        /// <summary>
        /// 自动填充
        /// </summary>
        public void RangAutoFill()
        {
            //自动填充日期
            Range range = this.workSheet.get_Range("B4", Type.Missing);
            // Fills fixed sample series on the current sheet: B4:B9 by the weekday fill type from
            // the text seeded in B4, C4:C9 by month fill, D4:D9 as a series from 1, and E4:E9 from
            // two seeds.
            range.Value2 = "星期一 ";
            range.AutoFill(workSheet.get_Range("B4", "B9"), XlAutoFillType.xlFillWeekdays);

            //自动填充月份
            range = this.workSheet.get_Range("C4", Type.Missing);
            range.Value = "一月";
            range.AutoFill(workSheet.get_Range("C4", "C9"), XlAutoFillType.xlFillMonths);


            //自动填充数列
            range = this.workSheet.get_Range("D4", Type.Missing);
            range.Value2 = "1";
            range.AutoFill(workSheet.get_Range("D4", "D9"), XlAutoFillType.xlFillSeries);

            //自动填充等差数列
            range = this.workSheet.get_Range("E4", Type.Missing);
            // Seeding two cells gives AutoFill its step: 3 and 6 continue as 9, 12, 15 and 18 down
            // to E9.
            range.Value2 = "3";
            range = this.workSheet.get_Range("E5", Type.Missing);
            range.Value2 = "6";
            range = (Range)this.workSheet.get_Range("E4", "E5");
            range.AutoFill(workSheet.get_Range("E4", "E9"), XlAutoFillType.xlFillSeries);
        }

        /// <summary>
        /// 应用样式
        /// </summary>
        public void ApplyStyle()
        {
            // Writes a fixed text into B3:L23 of the current sheet, applies the workbook style
            // NewStyle, creating it with fixed font and fill settings when it is not found, and
            // autofits the columns.
            object oMissnig = Type.Missing;
            Range range = (Range)this.workSheet.get_Range("B3", "L23");

            Microsoft.Office.Interop.Excel.Style myStyle;
            try
            {
                // The null branch and the catch create the same style, so NewStyle exists by the
                // time it is applied whichever way the lookup fails.
                myStyle = this.workBook.Styles["NewStyle"];
                if (myStyle == null)
                {
                    myStyle = this.workBook.Styles.Add("NewStyle", oMissnig);
                    myStyle.Font.Name = "Verdana";
                    myStyle.Font.Size = 12;
                    myStyle.Font.Color = 255;
                    myStyle.Interior.Color = 13158600;
                    myStyle.Interior.Pattern = XlPattern.xlPatternSolid;
                }
            }
            catch
            {
                myStyle = this.workBook.Styles.Add("NewStyle", oMissnig);
                myStyle.Font.Name = "Verdana";
                myStyle.Font.Size = 12;
                myStyle.Font.Color = 255;
                myStyle.Interior.Color = 13158600;
                myStyle.Interior.Pattern = XlPattern.xlPatternSolid;
            }
            // The leading apostrophe makes Excel store the value as text.
            range.Value2 = @"'Style Test";
            range.Style = "NewStyle";
            range.Columns.AutoFit();
        }

        #endregion

        /// <summary>
        /// 字母标签转换为列索引，如A列转换为1 
        /// </summary>
        /// <param name="letter"></param>
        /// <returns></returns>
        public int LetterToInt(string letter)
        {
            // Turns a column label into a 1-based index: a single letter maps to its character
            // code minus 64, "C" → 3, and two letters give first × 26 + second, "AB" → 1 × 26 + 2
            // = 28. Lowercase is upper-cased first, and empty or blank input throws.
            int iRetCol = 0;
            if (letter.Trim().Length == 0) throw new Exception("不接受空字符串！");
            char oneChar;
            // Only the first two characters are read, so "ABC" gives the same 28 as "AB".
            if (letter.Length >= 2)
            {
                oneChar = letter.ToCharArray(0, 2)[0];
                char twoChar = letter.ToCharArray(0, 2)[1];
                if (!char.IsLetter(oneChar) || !char.IsLetter(twoChar))
                {
                    throw new Exception("格式不正确，必须是字母！");
                }
                oneChar = char.ToUpper(oneChar);
                twoChar = char.ToUpper(twoChar);
                int iOne = System.Convert.ToInt32(oneChar) - 64;
                int iTwo = System.Convert.ToInt32(twoChar) - 64;
                iRetCol = iOne * 26 + iTwo;
            }
            if (letter.Length == 1)
            {
                oneChar = letter.ToCharArray()[0];
                if (!char.IsLetter(oneChar))
                {
                    throw new Exception("格式不正确，必须是字母！");
                }
                oneChar = char.ToUpper(oneChar);
                iRetCol = System.Convert.ToInt32(oneChar) - 64;
            }
            // Results above 256 throw, e.g. "IW" → 9 × 26 + 23 = 257.
            if (iRetCol > 256) throw new Exception("索引超出范围，Excel的列索引不能超过256！");
            return iRetCol;
        }


        /// <summary>
        /// 一个数字序号转换成Excel列索引字母
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public string IntToLetter(int n)
        {
            // Turns a 1-based column index into letters: (n−1)/26 picks the first letter and
            // (n−1)%26+1 the second, each added to 64 for the character code; only values above
            // 256 are rejected.
            if (n > 256)
                throw new Exception("索引超出范围，Excel的列索引不能超过256！");
            // For n = 28: s1 = 27/26 = 1 ('A') and s2 = 27%26+1 = 2 ('B'), giving "AB"; n = 52
            // gives s1 = 1 and s2 = 26, "AZ".
            int s1 = System.Convert.ToInt32((n - 1) / 26);
            int s2 = (n - 1) % 26 + 1;
            char a = System.Convert.ToChar(s1 + 64);
            char b = System.Convert.ToChar(s2 + 64);
            // For n up to 26, s1 is 0, so only the second letter is used; 26 would also come out
            // as "Z" through s2, and the branch below returns it directly.
            if (n > 26)
            {
                return a.ToString() + b.ToString();
            }
            else if (n == 26)
            {
                return "Z";
            }
            else
            {
                return b.ToString();
            }
        }

        /// <summary>
        /// 输出Excel文件
        /// </summary>
        public void OutputExcelFile()
        {
            // Saves the workbook under outputFile in the default format and disposes in the
            // finally, whether or not the save worked, so the instance cannot be used afterwards.
            if (this.outputFile == null)
                throw new Exception("没有指定输出文件路径！");
            try
            {
                this.workBook.SaveAs(this.outputFile, missing, missing, missing, missing, missing,
                    XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, Missing.Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.Dispose();
            }
        }

        /// <summary>
        /// 输出Excel文件
        /// </summary>
        public void OutputFile(string format)
        {
            // Format strings are matched exactly: "HTML", "CSV" and "TEXT" pick those file
            // formats, and any other string, lowercase included, saves with no format argument;
            // the CSV and text formats save only the active sheet.
            if (this.outputFile == null)
                throw new Exception("没有指定输出文件路径！");
            try
            {
                switch (format)
                {
                    case "HTML":
                        this.workBook.SaveAs(this.outputFile, Microsoft.Office.Interop.Excel.XlFileFormat.xlHtml, missing, missing, missing, missing, XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, Missing.Value);
                        break;
                    case "CSV":
                        this.workBook.SaveAs(this.outputFile, Microsoft.Office.Interop.Excel.XlFileFormat.xlCSV, missing, missing, missing, missing, XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, Missing.Value);
                        break;
                    case "TEXT":
                        this.workBook.SaveAs(this.outputFile, Microsoft.Office.Interop.Excel.XlFileFormat.xlTextWindows, missing, missing, missing, missing, XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, Missing.Value);
                        break;
                    default:
                        this.workBook.SaveAs(this.outputFile, missing, missing, missing, missing, missing, XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, Missing.Value);
                        break;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.Dispose();
            }
        }

        /// <summary>
        /// 保存Excel文件
        /// </summary>
        public void SaveFile()
        {
            // Saves to the file the workbook was opened from and disposes in the finally, so Excel
            // is quit and the COM fields are null even when Save throws.
            try
            {
                this.workBook.Save();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.Dispose();
            }
        }

        /// <summary>
        /// 保存Excel文件
        /// </summary>
        public void SaveAsFile()
        {
            // Same behaviour as OutputExcelFile: SaveAs to outputFile, then dispose.
            if (this.outputFile == null)
                throw new Exception("没有指定输出文件路径！");
            try
            {
                this.workBook.SaveAs(this.outputFile, missing, missing, missing, missing, missing,
                    XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, Missing.Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.Dispose();
            }
        }

        /// <summary>
        /// 保存Excel文件
        /// </summary>
        public void SaveAsFile(string format)
        {
            // Same format switch as OutputFile, writing to outputFile and disposing afterwards.
            if (this.outputFile == null)
                throw new Exception("没有指定输出文件路径！");
            try
            {
                switch (format)
                {
                    case "HTML":
                        this.workBook.SaveAs(this.outputFile, Microsoft.Office.Interop.Excel.XlFileFormat.xlHtml, missing, missing, missing, missing, XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, Missing.Value);
                        break;
                    case "CSV":
                        this.workBook.SaveAs(this.outputFile, Microsoft.Office.Interop.Excel.XlFileFormat.xlCSV, missing, missing, missing, missing, XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, Missing.Value);
                        break;
                    case "TEXT":
                        this.workBook.SaveAs(this.outputFile, Microsoft.Office.Interop.Excel.XlFileFormat.xlTextWindows, missing, missing, missing, missing, XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, Missing.Value);
                        break;
                    default:
                        this.workBook.SaveAs(this.outputFile, missing, missing, missing, missing, missing, XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, Missing.Value);
                        break;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.Dispose();
            }
        }

        /// <summary>
        /// 保存Excel文件
        /// </summary>
        public void SaveFile(string fileName)
        {
            // Saves under fileName in the default format and disposes; outputFile is not involved.
            try
            {
                this.workBook.SaveAs(fileName, missing, missing, missing, missing, missing,
                    XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, Missing.Value);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.Dispose();
            }
        }

        /// <summary>
        /// 保存Excel文件
        /// </summary>
        public void SaveAsFile(string fileName, string format)
        {
            // Format switch as in OutputFile, but to the given fileName, which is not checked for
            // null.
            try
            {
                switch (format)
                {
                    case "HTML":
                        this.workBook.SaveAs(fileName, Microsoft.Office.Interop.Excel.XlFileFormat.xlHtml, missing, missing, missing, missing, XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, Missing.Value);
                        break;
                    case "CSV":
                        this.workBook.SaveAs(fileName, Microsoft.Office.Interop.Excel.XlFileFormat.xlCSV, missing, missing, missing, missing, XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, Missing.Value);
                        break;
                    case "TEXT":
                        this.workBook.SaveAs(fileName, Microsoft.Office.Interop.Excel.XlFileFormat.xlTextWindows, missing, missing, missing, missing, XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, Missing.Value);
                        break;
                    default:
                        this.workBook.SaveAs(fileName, missing, missing, missing, missing, missing, XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, Missing.Value);
                        break;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.Dispose();
            }
        }


        #region 私有函数

        /// <summary>
        /// 合并单元格
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="beginRowIndex"></param>
        /// <param name="beginColumnIndex"></param>
        /// <param name="endRowIndex"></param>
        /// <param name="endColumnIndex"></param>
        /// <param name="text"></param>
        private void MergeCells(Worksheet sheet, int beginRowIndex, int beginColumnIndex, int endRowIndex, int endColumnIndex, string text)
        {
            // Sheet-level merge used by the row-merging methods; a null sheet returns, otherwise
            // the block is cleared, merged, filled and centred both ways.
            if (sheet == null) return;
            this.range = sheet.get_Range(sheet.Cells[beginRowIndex, beginColumnIndex], sheet.Cells[endRowIndex, endColumnIndex]);
            //格式化单元格的样式
            range.ClearContents();
            range.MergeCells = true;
            range.Value = text;
            range.HorizontalAlignment = XlHAlign.xlHAlignCenter;
            range.VerticalAlignment = XlVAlign.xlVAlignCenter;
        }

        /// <summary>
        /// 合并指定列中重复的内容
        /// </summary>
        /// <param name="sheet">工作表</param>
        /// <param name="columnIndex">指定的列</param>
        /// <param name="beginRowIndex">开始行</param>
        /// <param name="rows">行数</param>
        private void MergeRows(Worksheet sheet, int columnIndex, int beginRowIndex, int rows)
        {
            // Takes a row count rather than an end row: j runs from beginRowIndex to beginRowIndex
            // + rows − 1, each compared with the row below, so the last comparison reads row
            // beginRowIndex + rows; runs are merged when a different value ends them, as in the
            // public MergeRows.
            int beginRow = beginRowIndex;
            int num = 0;
            if (sheet == null) return;
            string str1, str2;
            for (int j = beginRowIndex; j < beginRowIndex + rows; j++)
            {
                this.range1 = (Range)sheet.Cells[j, columnIndex];
                this.range2 = (Range)sheet.Cells[j + 1, columnIndex];
                str1 = this.range1.Text.ToString();
                str2 = this.range2.Text.ToString();
                if (str1 == str2)
                {
                    num++;
                }
                else
                {
                    if (num > 0)
                    {
                        MergeCells(sheet, beginRow, columnIndex, beginRow + num, columnIndex, str1);
                    }
                    beginRow = j + 1;
                    num = 0;
                }
            }
        }

        /// <summary>
        /// 计算出数据可以分到多少个工作表
        /// </summary>
        /// <param name="rowCount"></param>
        /// <param name="rows"></param>
        /// <returns></returns>
        public int GetSheetCount(int rowCount, int rows)
        {
            // Ceiling division: 200 rows at 100 per sheet gives 2, 250 gives 2 + 1 = 3, and 0 rows
            // gives 0, so the paging exports then copy and fill no sheets; a rows value of 0
            // throws DivideByZeroException.
            int flag = rowCount % rows;
            if (flag == 0)
                return rowCount / rows;
            else
                return System.Convert.ToInt32(rowCount / rows) + 1;
        }

        /// <summary>
        /// 忽略列名
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable RemoveColumns(DataTable dt, IDictionary<string, string> dic)
        {
            //删除表格的特定列
            if (dt.Columns.Contains("IS_SELECTED"))
            {
                // Changes the passed DataTable in place and returns that same table, so the
                // caller's table loses columns and gets new names. IS_SELECTED is dropped; with
                // dic, columns whose names are keys are renamed to the values, all others are
                // removed, and the rest are reordered in dic's enumeration order.
                dt.Columns.Remove("IS_SELECTED");
            }

            if (dic != null)
            {
                int i = 0;
                // Removing a column shifts the later ones down, so i-- makes the loop test the
                // same index again; for columns ID, AGE, NAME with keys AGE and NAME, ID is
                // removed at index 0 and AGE, now at index 0, is then renamed.
                for (i = 0; i < dt.Columns.Count; i++)
                {
                    if (dic.ContainsKey(dt.Columns[i].ColumnName))
                    {
                        // Two keys mapping to the same display name make the second rename throw
                        // DuplicateNameException.
                        dt.Columns[i].ColumnName = dic[dt.Columns[i].ColumnName];
                    }
                    else
                    {
                        dt.Columns.Remove(dt.Columns[i].ColumnName);
                        i--;
                    }
                }

                //移列
                int index = 0;
                // Each display name present gets the next ordinal, so with dic {AGE: 年龄, NAME: 姓名}
                // enumerated in that order the columns end up 年龄 then 姓名.
                foreach (KeyValuePair<string, string> kv in dic)
                {
                    if (dt.Columns.Contains(kv.Value))
                    {
                        dt.Columns[kv.Value].SetOrdinal(index);
                        index++;
                    }
                }
            }

            // Only a column still named ROWNO at this point is renamed, so with dic this applies
            // only when ROWNO is itself one of the display values.
            if (dt.Columns.Contains("ROWNO"))
            {
                dt.Columns["ROWNO"].ColumnName = "序号";
            }

            return dt;
        }

        /// <summary>
        /// 杀死所有带有excel进程，解决打开并关闭excel对象后，excel对象仍在任务中的问题
        /// </summary>
        public void KillExcelProcess()
        {
            // Ends every process named Excel whose start time falls strictly between beforeTime
            // and afterTime, the window around this instance's Application creation; Excel
            // sessions started outside it keep running, while an Excel launched by any program
            // inside that window is ended too.
            Process[] myProcesses;
            DateTime startTime;
            myProcesses = Process.GetProcessesByName("Excel");

            //只杀死在本对象启动Excel期间启动的Excel进程
            foreach (Process myProcess in myProcesses)
            {
                startTime = myProcess.StartTime;
                if (startTime > beforeTime && startTime < afterTime)
                {
                    myProcess.Kill();
                }
            }
        }


        /// <summary>
        /// 释放内存
        /// </summary>
        private void Dispose()
        {
            // The Excel shutdown calls run first, while the COM references are still valid; the
            // cached wrappers are released only afterwards.
            this.workBook.Close(null, null, null);
            this.app.Workbooks.Close();
            this.app.Quit();

            // Each cached wrapper is released only if set and then nulled, so later code in this
            // instance does not reach a released wrapper.
            if (range != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(range);
                range = null;
            }
            if (range1 != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(range1);
                range1 = null;
            }
            if (range2 != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(range2);
                range2 = null;
            }
            if (textBox != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(textBox);
                textBox = null;
            }
            if (workSheet != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(workSheet);
                workSheet = null;
            }
            if (workBook != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(workBook);
                workBook = null;
            }
            if (app != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                app = null;
            }
            // Collecting garbage lets the runtime drop COM wrappers that were not released
            // explicitly, such as ranges from earlier calls; the kill afterwards ends this
            // instance's Excel if it is still running.
            GC.Collect();
            //释放后再杀一遍
            this.KillExcelProcess();
        }

        #endregion

    }
}
