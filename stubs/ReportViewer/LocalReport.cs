// Stand-in for Microsoft.Reporting.WinForms (report viewer): a plain renderer that draws the report's name, parameters and data rows as page images.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Microsoft.Reporting.WinForms
{
    public delegate Stream CreateStreamCallback(string name, string extension, Encoding encoding, string mimeType, bool willSeek);

    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values = new List<string> { value };
        }

        public string Name { get; set; }

        public List<string> Values { get; private set; }
    }

    public class ReportDataSource
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class Warning
    {
        public string Message { get; set; }
    }

    public class LocalReport
    {
        private readonly List<ReportParameter> parameters = new List<ReportParameter>();

        public LocalReport()
        {
            DataSources = new Collection<ReportDataSource>();
        }

        public string ReportPath { get; set; }

        public string DisplayName { get; set; }

        public Collection<ReportDataSource> DataSources { get; private set; }

        public void SetParameters(IEnumerable<ReportParameter> values)
        {
            foreach (ReportParameter p in values)
            {
                parameters.RemoveAll(x => x.Name == p.Name);
                parameters.Add(p);
            }
        }

        /// <summary>
        /// Draws the report as text lines on pages of the device info's size; one stream per page, PNG.
        /// </summary>
        public void Render(string format, string deviceInfo, CreateStreamCallback createStream, out Warning[] warnings)
        {
            // This stub only checks that ReportPath exists and never reads the definition. It
            // ignores format and draws the display name, parameters and DataTable rows as plain
            // text on PNG pages, whereas the real LocalReport lays the report out from its
            // definition in the requested format.
            if (!string.IsNullOrEmpty(ReportPath) && !File.Exists(ReportPath))
            {
                throw new FileNotFoundException("report definition not found", ReportPath);
            }
            XmlDocument info = new XmlDocument();
            info.LoadXml(string.IsNullOrEmpty(deviceInfo) ? "<DeviceInfo/>" : deviceInfo);
            int width = Inches(info, "PageWidth", 8.5);
            int height = Inches(info, "PageHeight", 11);

            List<string> lines = new List<string>();
            lines.Add(DisplayName ?? Path.GetFileNameWithoutExtension(ReportPath ?? string.Empty));
            foreach (ReportParameter p in parameters)
            {
                lines.Add(p.Name + ": " + string.Join(", ", p.Values));
            }
            foreach (ReportDataSource ds in DataSources)
            {
                DataTable dt = ds.Value as DataTable;
                if (dt == null) continue;
                lines.Add("[" + ds.Name + "]");
                foreach (DataRow row in dt.Rows)
                {
                    lines.Add(string.Join(" | ", row.ItemArray));
                }
            }

            using (Font font = new Font(FontFamily.GenericMonospace, 9f))
            {
                int lineHeight = font.Height + 2;
                int perPage = Math.Max(1, (height - 40) / lineHeight);
                for (int page = 0; page * perPage < lines.Count; page++)
                {
                    Stream stream = createStream("page" + (page + 1).ToString(CultureInfo.InvariantCulture), "png", null, "image/png", true);
                    using (Bitmap bmp = new Bitmap(width, height))
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.White);
                        for (int i = 0; i < perPage && page * perPage + i < lines.Count; i++)
                        {
                            g.DrawString(lines[page * perPage + i], font, Brushes.Black, 20, 20 + i * lineHeight);
                        }
                        bmp.Save(stream, ImageFormat.Png);
                    }
                }
            }
            // Warnings are always an empty array in this stub.
            warnings = new Warning[0];
        }

        private static int Inches(XmlDocument info, string name, double fallback)
        {
            XmlNode node = info.SelectSingleNode("DeviceInfo/" + name);
            double value;
            if (node == null || !double.TryParse(node.InnerText.Trim().Replace("in", ""), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                value = fallback;
            }
            return (int)(value * 96);
        }
    }
}
