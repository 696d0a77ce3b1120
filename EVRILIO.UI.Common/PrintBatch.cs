/*
 * Builds a LocalReport from a report path, queued parameters and named DataTables, renders it to
 * EMF pages and sends them to the default printer. The Add and Set methods return the same
 * instance, so they can be chained before PrintData. PrintData binds the queued data. Export then
 * fills m_streams with one temporary file per page, and Print walks those files through PrintPage
 * using m_currentPageIndex. Afterwards the files are closed and deleted. Page size and margins are
 * inch strings placed into the render device settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using Microsoft.Reporting.WinForms;
using VELTALIX.TEC.Framework.Component;
using VELTALIX.TEC.Framework.Component.Container;
using EVRILIO.Tools;
using C1.Win.C1FlexGrid;
using System.Windows.Forms;
using PrintForm;

namespace EVRILIO.UI.Common
{
    public class PrintBatch
    {
        #region 属性
        /// <summary>
        /// Parameters are kept after printing, so each later PrintData call sends every parameter
        /// ever added; only dtList is cleared after a print.
        /// </summary>
        List<ReportParameter> rptParameters = new List<ReportParameter>();
        List<DataTable> dtList = new List<DataTable>();
        private string rptPath = string.Empty;
        private string pageWidth = "9in";
        private string pageHeight = "11in";
        private string marginTop = "0.25in";
        private string marginLeft = "0.25in";
        private string marginRight = "0.25in";
        private string marginBottom = "0.25in";
        /// <summary>
        /// When true, Export overwrites pageWidth and pageHeight with 8.5in by 5.5in, and those
        /// values stay in effect for later prints even after the flag is cleared; Print sets a
        /// matching paper size.
        /// </summary>
        private bool isNeedLetterHalf = false;
        #endregion

        #region 方法
        public DataTable CurrentDLRData
        {
            get
            {
                return PrintHelper.CurrentDLRData;
            }
        }

        #region 报表
        /// <summary>
        /// Index of the next page to draw; PrintData sets it to 0 before each print.
        /// </summary>
        private int m_currentPageIndex;
        /// <summary>
        /// Holds one stream per rendered page, in page order. Export creates it and PrintData sets
        /// it back to null after the files are deleted.
        /// </summary>
        private IList<Stream> m_streams;
        private LocalReport _report;
        public LocalReport Report
        {
            get
            {
                // The report is created on first access, so setting the path or name on a new
                // instance works without assigning Report.
                if (null == _report)
                {
                    _report = new LocalReport();
                }
                return _report;
            }
            set
            {
                _report = value;
            }
        }
        #endregion

        #region 纸张大小
        public string PageWidth
        {
            get { return pageWidth; }
            set { pageWidth = value; }
        }

        public string PageHeight
        {
            get { return pageHeight; }
            set { pageHeight = value; }
        }

        public string MarginTop
        {
            get { return marginTop; }
            set { marginTop = value; }
        }

        public string MarginLeft
        {
            get { return marginLeft; }
            set { marginLeft = value; }
        }

        public string MarginRight
        {
            get { return marginRight; }
            set { marginRight = value; }
        }

        public string MarginBottom
        {
            get { return marginBottom; }
            set { marginBottom = value; }
        }

        public bool IsNeedLetterHalf
        {
            get { return isNeedLetterHalf; }
            set { isNeedLetterHalf = value; }
        }
        #endregion
        #region 报表参数
        public PrintBatch AddParameter(string name, string value)
        {
            rptParameters.Add(new ReportParameter(name, value));
            return this;
        }
        public PrintBatch AddParameter(ReportParameter parameter)
        {
            rptParameters.Add(parameter);
            return this;
        }
        #endregion

        #region 报表数据源
        public PrintBatch AddDataSource(DataSet ds)
        {
            foreach (DataTable dt in ds.Tables)
            {
                AddDataSource(dt);
            }
            return this;
        }

        public PrintBatch AddDataSource(DataTable dt)
        {
            // TableName becomes the ReportDataSource name, which the report matches against its
            // dataset names. An unnamed table is therefore refused with an exception and not
            // queued.
            if (string.IsNullOrEmpty(dt.TableName))
            {
                throw new Exception("DataTable的TableName不能为空");
            }
            dtList.Add(dt);
            return this;
        }
        #endregion

        #region 设置报表参数
        public PrintBatch SetReportPath(string moduelName, string fileName)
        {
            if (string.IsNullOrEmpty(moduelName))
            {
                rptPath = PrintHelper.GetRDLCFullPath(fileName);
            }
            else
            {
                // The module name and the file name are joined with a backslash before PrintHelper
                // resolves the full path; with an empty module the file name is used alone.
                rptPath = PrintHelper.GetRDLCFullPath(moduelName + "\\" + fileName);
            }
            Report.ReportPath = rptPath;
            return this;
        }

        public PrintBatch SetReportName(string rptName)
        {
            Report.DisplayName = rptName;
            return this;
        }

        #endregion

        #region 获取图片或条码参数
        public ReportParameter GetDLRLogo()
        {
            return PrintHelper.GetDLRLogo();
        }

        public ReportParameter GetLogo(string carBrandCode)
        {
            return PrintHelper.GetLogo(carBrandCode);
        }

        public ReportParameter GetBarcode(string barcodeText, string paraName)
        {
            return PrintHelper.GetBarcode(barcodeText, paraName);
        }

        /// <summary>
        /// 获取图片参数
        /// </summary>
        /// <param name="filePath">图片路径</param>
        /// <returns></returns>
        public ReportParameter GetImage(string filePath, string name)
        {
            return PrintHelper.GetImage(filePath, name);
        }
        #endregion

        #region 数据打印
        private Stream CreateStream(string name, string fileNameExtension, Encoding encoding,
                                string mimeType, bool willSeek)
        {
            // Render calls this once per page. Each file goes in the current directory as
            // name.extension, and FileMode.Create overwrites any earlier file with that name.
            // Adding each stream to m_streams keeps the page order that PrintPage relies on.
            Stream stream = new FileStream(name + "." + fileNameExtension, FileMode.Create);
            m_streams.Add(stream);
            return stream;
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="report"></param>
        private void Export(LocalReport report)
        {
            if (isNeedLetterHalf)
            {
                pageWidth = "8.5in";
                pageHeight = "5.5in";
            }
            // Asking for EMF output from the "Image" renderer makes each page a metafile that
            // PrintPage can draw.
            string deviceInfo =
              "<DeviceInfo>" +
              "  <OutputFormat>EMF</OutputFormat>" +
              "  <PageWidth>" + pageWidth + "</PageWidth>" +
              "  <PageHeight>" + pageHeight + "</PageHeight>" +
              "  <MarginTop>" + marginTop + "</MarginTop>" +
              "  <MarginLeft>" + marginLeft + "</MarginLeft>" +
              "  <MarginRight>" + marginRight + "</MarginRight>" +
              "  <MarginBottom>" + marginBottom + "</MarginBottom>" +
              "</DeviceInfo>";
            m_streams = new List<Stream>();
            Warning[] warnings;
            report.Render("Image", deviceInfo, CreateStream, out warnings);
            // Writing leaves each stream at its end, so the position is reset for Metafile to read
            // from the start.
            foreach (Stream stream in m_streams)
                stream.Position = 0;
        }

        private void PrintPage(object sender, PrintPageEventArgs ev)
        {
            // Each call draws one page scaled to the full page bounds and advances the index. With
            // three pages, HasMorePages is true after pages 0 and 1 and false after page 2, when
            // the index reaches 3.
            Metafile pageImage = new Metafile(m_streams[m_currentPageIndex]);
            ev.Graphics.DrawImage(pageImage, ev.PageBounds);

            m_currentPageIndex++;
            ev.HasMorePages = (m_currentPageIndex < m_streams.Count);
        }

        private void Print()
        {
            // This first PrintDocument is used only to read the default printer name, and the
            // second one is pointed at that printer.
            var pdf = new PrintDocument();
            var ipName = pdf.PrinterSettings.PrinterName;
            var printerName = ipName;
            if (m_streams == null || m_streams.Count == 0) return;
            PrintDocument printDoc = new PrintDocument();
            printDoc.PrinterSettings.PrinterName = printerName;
            if (isNeedLetterHalf)
            {
                // PaperSize takes hundredths of an inch, so 850 by 550 is 8.5 by 5.5 inches, the
                // same size Export uses in this mode.
                printDoc.DefaultPageSettings.PaperSize = new PaperSize("Custum", 850, 550);
                printDoc.DefaultPageSettings.Landscape = false;
            }
            // For a printer that is not valid, only a console message is written and nothing
            // prints; PrintData still deletes the page files afterwards.
            if (!printDoc.PrinterSettings.IsValid)
            {
                String msg = String.Format("Can't find printer \"{0}\".", printerName);
                Console.WriteLine(msg);
            }
            else
            {
                printDoc.PrintPage += new PrintPageEventHandler(PrintPage);
                printDoc.Print();
            }
            
        }

        /// <summary>
        /// 自已指定参数并添加数据源
        /// </summary>
        public void PrintData()
        {
            
            if (rptParameters.Count > 0)
            {
                ReportParameter[] rptParams = rptParameters.ToArray();
                // Parameters are set on every call. Data sources replace any bound source of the
                // same name.
                Report.SetParameters(rptParams);
            }
            ReportDataSource rds;
            foreach (DataTable dt in dtList)
            {
                // Walking backwards stops RemoveAt from shifting entries that are still to be
                // checked.
                for (int i = Report.DataSources.Count - 1; i >= 0; i--)
                {
                    if (Report.DataSources[i].Name == dt.TableName)
                    {
                        Report.DataSources.RemoveAt(i);
                    }
                }
                rds = new ReportDataSource();
                rds.Name = dt.TableName;
                rds.Value = dt;
                Report.DataSources.Add(rds);
            }
            // Because the queue is cleared, a later PrintData call with no new AddDataSource calls
            // reuses the sources already bound to Report.
            dtList.Clear();

            Export(Report);
            m_currentPageIndex = 0;
            Print();
            //先释放资源才删除文件
            List<string> tempFile = new List<string>();
            if (m_streams != null)
            {
                foreach (Stream stream in m_streams)
                {
                    // The cast holds because CreateStream only makes FileStream objects. Each name
                    // is saved before Close, so the file can be deleted once no stream holds it.
                    tempFile.Add(((FileStream)stream).Name);
                    stream.Close();
                }
                m_streams = null;
            }
            if (tempFile.Count > 0)
            {
                foreach (string fileName in tempFile)
                {
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }
                }
            }
        }

        /// <summary>
        /// 传入报表路径与文件名
        /// </summary>
        /// <param name="moduelName"></param>
        /// <param name="fileName"></param>
        public void PrintData(String moduelName, String fileName)
        {
            SetReportPath(moduelName, fileName);
            PrintData();
        }

        /// <summary>
        /// 传入报表路径与文件名以及数据源
        /// </summary> 
        /// <param name="moduelName"></param>
        /// <param name="fileName"></param>
        public void PrintData(String moduelName, String fileName, params DataTable[] arrayDt)
        {
            // The tables are queued before the path is set, and both happen before the shared
            // PrintData does the binding.
            if (arrayDt.Length > 0)
            {
                for (int i = 0; i < arrayDt.Length; i++)
                {
                    AddDataSource(arrayDt[i]);
                }
            }
            PrintData(moduelName, fileName);
        }

        /// <summary>
        /// 在不打印时，释放这些资源
        /// </summary>
        public void Dispose()
        {
            // Only the reference is dropped. A later access to Report makes a new LocalReport, and
            // the queued parameters and tables are kept.
            if (null != _report)
            {
                _report = null;
            }
        }
        #endregion
        #endregion
    }
}
