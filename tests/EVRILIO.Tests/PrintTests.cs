/*
 * Tests the printing helpers against real files and a local web server. They cover settings read
 * from an AppConfig.xml written beside the program, report lookup under an RDLC folder, image
 * parameters built as file URIs, and publicFun's two-step QR download. Each test that writes a
 * file deletes it in a finally block, so no file is left for another test.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using EVRILIO.Tools;
using PrintForm;
using Xunit;

namespace EVRILIO.Tests
{
    public class PrintTests
    {
        [Fact]
        public void XmlConfigIsReadFromAppConfigBesideTheProgram()
        {
            // GetFullPath resolves the name against the program's folder, and GetXmlConfig reads
            // from that same place, so writing the file here is what the lookup sees.
            string file = PrintHelper.GetFullPath("AppConfig.xml");
            File.WriteAllText(file, "<APP><RouterUrl>http://127.0.0.1:1/router</RouterUrl></APP>");
            try
            {
                Assert.Equal("http://127.0.0.1:1/router", PrintHelper.GetXmlConfig("RouterUrl"));
                // An element the file does not contain gives an empty string, not an exception or
                // null.
                Assert.Equal("", PrintHelper.GetXmlConfig("Missing"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void CachedXmlConfigIsReadFromAppConfigBesideTheProgram()
        {
            string file = PrintHelper.GetFullPath("AppConfig.xml");
            File.WriteAllText(file, "<APP><PrintServer>http://127.0.0.1:1/print</PrintServer></APP>");
            try
            {
                // GetXmlConfig4Cache is only checked on a file it has not read before, so the
                // value must come from this file.
                Assert.Equal("http://127.0.0.1:1/print", PrintHelper.GetXmlConfig4Cache("PrintServer"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ReportFilesAreFoundUnderRdlcAndImagesPassedAsFileUris()
        {
            // Before the file exists under RDLC, the lookup throws FileNotFoundException instead
            // of returning a path that does not exist.
            Assert.Throws<FileNotFoundException>(() => PrintHelper.GetRDLCFullPath("none.rdlc"));
            Directory.CreateDirectory(PrintHelper.GetFullPath("RDLC"));
            string rdlc = PrintHelper.GetFullPath(Path.Combine("RDLC", "test.rdlc"));
            File.WriteAllText(rdlc, "<Report/>");
            try
            {
                Assert.EndsWith("test.rdlc", PrintHelper.GetRDLCFullPath("test.rdlc"));
            }
            finally
            {
                File.Delete(rdlc);
            }
            // The image file is not created, and only the parameter's name and value are checked:
            // "/tmp/logo.jpg" becomes the single value "file:/tmp/logo.jpg".
            var logo = PrintHelper.GetImage("/tmp/logo.jpg", "Logo");
            Assert.Equal("Logo", logo.Name);
            Assert.Equal("file:/tmp/logo.jpg", logo.Values[0]);
        }

        [Fact]
        public void QrImageIsDownloadedFromTheAddressTheJsonNames()
        {
            byte[] image = { 0xFF, 0xD8, 0x01, 0x02 };
            using (HttpListener web = new HttpListener())
            {
                web.Prefixes.Add("http://127.0.0.1:18891/");
                web.Start();
                // The server thread answers exactly two requests, in order: the /qr JSON, whose
                // "address" points back to /img, and then the image bytes. IsBackground keeps a
                // thread still blocked in GetContext from holding the test process open.
                new Thread(() =>
                {
                    for (int i = 0; i < 2; i++)
                    {
                        HttpListenerContext ctx = web.GetContext();
                        byte[] body = ctx.Request.Url.AbsolutePath == "/qr"
                            ? Encoding.UTF8.GetBytes("{\"address\":\"http://127.0.0.1:18891/img\",\"msg\":\"ok\"}") : image;
                        ctx.Response.OutputStream.Write(body, 0, body.Length);
                        ctx.Response.Close();
                    }
                }) { IsBackground = true }.Start();

                // The call must fetch the JSON, follow its address and return the raw bytes under
                // DT_RESULT. Only then does the result equal the four bytes served.
                IDictionary<string, object> result = new publicFun().DownloadQRAddrByte("http://127.0.0.1:18891/qr");
                Assert.Equal(image, (byte[])result[StaticConstant.DT_RESULT]);
            }
        }

        [Fact]
        public void RepairPrintDataNeedsTheOrderId()
        {
            // An empty dictionary has no order id, so the query throws ArgumentNullException
            // before any request is made.
            Assert.Throws<System.ArgumentNullException>(() => new publicFun().QueryRepairPrintData(new Dictionary<string, string>()));
        }
    }
}
