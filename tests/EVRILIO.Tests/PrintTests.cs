using System.Collections.Generic;
using System.IO;
using PrintForm;
using Xunit;

namespace EVRILIO.Tests
{
    public class PrintTests
    {
        [Fact]
        public void XmlConfigIsReadFromAppConfigBesideTheProgram()
        {
            string file = PrintHelper.GetFullPath("AppConfig.xml");
            File.WriteAllText(file, "<APP><RouterUrl>http://127.0.0.1:1/router</RouterUrl></APP>");
            try
            {
                Assert.Equal("http://127.0.0.1:1/router", PrintHelper.GetXmlConfig("RouterUrl"));
                Assert.Equal("", PrintHelper.GetXmlConfig("Missing"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ReportFilesAreFoundUnderRdlcAndImagesPassedAsFileUris()
        {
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
            var logo = PrintHelper.GetImage("/tmp/logo.jpg", "Logo");
            Assert.Equal("Logo", logo.Name);
            Assert.Equal("file:/tmp/logo.jpg", logo.Values[0]);
        }

        [Fact]
        public void RepairPrintDataNeedsTheOrderId()
        {
            Assert.Throws<System.ArgumentNullException>(() => new publicFun().QueryRepairPrintData(new Dictionary<string, string>()));
        }
    }
}
