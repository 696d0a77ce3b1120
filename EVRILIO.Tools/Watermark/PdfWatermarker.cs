/*
 * Stamps a text watermark over each page of an existing PDF and writes the result to a new file
 * using iTextSharp. The constructor checks and stores the source path, output path and text;
 * Generate then reads the source, draws two columns of rotated text on each page's over-content,
 * and closes stamper and reader even when drawing fails.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.IO;

namespace EVRILIO.Tools.Watermark
{
    /// <summary>
    /// 生成PDF水印
    /// </summary>
    public class PdfWatermarker
    {
        #region Private Properties

        private string sourceFilePath;
        private string saveFilePath;
        private string watermarkText;

        #endregion
        //构造函数：1.传输源文件，2.保存水印文件，3.水印文本
        public PdfWatermarker(string sourceFilePath, string saveFilePath, string watermarkText)
        {
            // StringHelper.IsNullOrEmpty also treats whitespace-only strings as missing, so "  "
            // throws ArgumentNullException too.
            if (StringHelper.IsNullOrEmpty(sourceFilePath))
            {
                throw new ArgumentNullException("sourceFilePath");
            }
            if (StringHelper.IsNullOrEmpty(saveFilePath))
            {
                throw new ArgumentNullException("saveFilePath");
            }
            if (StringHelper.IsNullOrEmpty(watermarkText))
            {
                throw new ArgumentNullException("watermarkText");
            }
            this.SourceFilePath = sourceFilePath;
            this.SaveFilePath = saveFilePath;
            this.WatermarkText = watermarkText;
        }

        #region Public Properties

        /// <summary>
        /// 源文件
        /// </summary>
        public string SourceFilePath
        {
            get { return sourceFilePath; }
            private set { sourceFilePath = value; }
        }

        /// <summary>
        /// 保存文件生成的路径
        /// </summary>
        public string SaveFilePath
        {
            get { return saveFilePath; }
            private set { saveFilePath = value; }
        }

        /// <summary>
        /// 水印文本
        /// </summary>
        public string WatermarkText
        {
            get { return watermarkText; }
            private set { watermarkText = value; }
        }

        #endregion
        /// <summary>
        /// 生成水印文件 按照WatermarkText生成
        /// </summary>
        public void Generate(System.Drawing.Color fontColor, float fontSize, float fillOpacity = 0.5f, float rotation = 30)
        {
            PdfReader pdfReader = null;
            PdfStamper pdfStamper = null;
            try
            {
                pdfReader = new PdfReader(this.SourceFilePath);
                // FileMode.Create overwrites any existing file at SaveFilePath; the stamper copies
                // the source pages into that stream.
                pdfStamper = new PdfStamper(pdfReader, new FileStream(SaveFilePath, FileMode.Create));
                int pageCount = pdfReader.NumberOfPages;
                // Page 1's size sets the row count for every page.
                iTextSharp.text.Rectangle rectangle = pdfReader.GetPageSize(1);
                float pageWidth = rectangle.Width;//PDF文档宽度
                float pageHeight = rectangle.Height;//PDF文档高度
                PdfContentByte waterMarkContent;
                // The font comes from the WatermarkFont app setting, with a fixed path as
                // fallback; IDENTITY_H with embedding lets the text hold Chinese and other
                // multi-byte characters.
                BaseFont baseFont = BaseFont.CreateFont(System.Configuration.ConfigurationManager.AppSettings["WatermarkFont"] ?? @"C:\WINDOWS\Fonts\SIMFANG.TTF", BaseFont.IDENTITY_H, BaseFont.EMBEDDED);//设置字体
                PdfGState pdfGState = new PdfGState();//透明度等设置
                for (int i = 1; i <= pageCount; i++)
                {
                    // Over-content is drawn above the page's existing content, so images do not
                    // hide the text.
                    waterMarkContent = pdfStamper.GetOverContent(i);
                    pdfGState.FillOpacity = fillOpacity;//设置不透明度
                    waterMarkContent.SetGState(pdfGState);
                    //开始写入文本
                    waterMarkContent.BeginText();
                    iTextSharp.text.BaseColor baseColor = new iTextSharp.text.BaseColor(fontColor);
                    waterMarkContent.SetColorFill(baseColor);
                    waterMarkContent.SetFontAndSize(baseFont, fontSize);
                    // The cast applies to pageHeight before integer division: a height of 842
                    // gives 16, so j runs 1 to 15 and y from 700 down to 0 in 50-point steps; y
                    // always starts from 750 whatever the height.
                    int totalWaterCount = (int)pageHeight / 50;//计算页面最多能写入水印个数
                    for (int j = 1; j < totalWaterCount; j++)
                    {
                        waterMarkContent.ShowTextAligned(PdfContentByte.ALIGN_LEFT, WatermarkText, 50, 750 - j * 50, rotation);
                    }
                    for (int j = 1; j < totalWaterCount; j++)
                    {
                        // A second column at x = 300 mirrors the first at x = 50.
                        waterMarkContent.ShowTextAligned(PdfContentByte.ALIGN_LEFT, WatermarkText, 300, 750 - j * 50, rotation);//水印位置和角度
                    }
                    waterMarkContent.EndText();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Closing the stamper writes the stamped output and closes its FileStream; it
                // still reads from the reader while writing, so it is closed first.
                if (pdfStamper != null)
                    pdfStamper.Close();
                if (pdfReader != null)
                    pdfReader.Close();
            }
        }
    }
}
