/*
 * Builds the inputs for RDLC reports printed through Microsoft.Reporting.WinForms: full paths to
 * report files, and named image parameters whose values are "file:" paths. GetFullPath resolves
 * paths against the application base directory. GetRDLCFullPath, the logo methods and the config
 * readers all use it. The logo, barcode and QR code methods first find or write a JPEG, then pass
 * its path to GetImage. Dealer data stays in static fields until the logged-in dealer ID changes,
 * and settings come from AppConfig.xml, either directly or through MemCachedHelper.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Microsoft.Reporting.WinForms;
using System.Drawing.Imaging;
using System.Data;
using System.Web;
using VELTALIX.APP.Common.Helper;
using System.Xml;

namespace PrintForm
{
    /// <summary>
    /// 辅助类
    /// </summary>
    public class PrintHelper
    {
        /// <summary>
        /// 供应商ID
        /// </summary>
        private static string Current_DLR_ID;
        /// <summary>
        /// 供应商上级机构ID
        /// </summary>
        private static string Parent_DLR_ID;
        /// <summary>
        /// 当前登录经销商数据
        /// </summary>
        private static DataTable mCurrentDLRData;
        /// <summary>
        /// 发票上的经销商数据
        /// </summary>
        private static DataTable mFirstDLRData;

        /// <summary>
        /// 应用的路径
        /// </summary>
        public static string ApplicationPath
        {
            get
            {
                return AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            }
        }

        #region 2.0 Common
        /// <summary>
        /// Example: "Invoice.rdlc" becomes &lt;application base&gt;\RDLC\Invoice.rdlc. If that file
        /// is missing, FileNotFoundException is raised with the short name passed in, not the
        /// combined path.
        /// </summary>
        public static string GetRDLCFullPath(string fileName)
        {
            string path = PrintHelper.GetFullPath("RDLC\\" + fileName);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("报表文件没有找到", fileName);
            }
            return path;
        }

        /// <summary>
        /// Path.Combine returns the second argument alone when it is rooted, so an absolute path
        /// skips the application directory.
        /// </summary>
        public static string GetFullPath(string path)
        {
            return Path.Combine(ApplicationPath, path);
        }

        /// <summary>
        /// 当前登录经销商数据（T_MDM_ORG_DLR 中登录用户所在经销商的一行），经销商变了重新读取
        /// </summary>
        public static DataTable CurrentDLRData
        {
            get
            {
                // The cached table is reused only while the session's dealer ID matches the ID it
                // was loaded for. A change of dealer runs the query again.
                if (mCurrentDLRData == null || Current_DLR_ID != EVRILIO.Tools.UserBusiInfo.DLR_ID)
                {
                    Current_DLR_ID = EVRILIO.Tools.UserBusiInfo.DLR_ID;
                    System.Collections.Generic.IDictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();
                    param["DLR_ID"] = Current_DLR_ID;
                    mCurrentDLRData = EVRILIO.Tools.DBVairable.QueryDataByVairable("SELECT * FROM T_MDM_ORG_DLR WHERE DLR_ID = :DLR_ID", param, string.Empty);
                }
                return mCurrentDLRData;
            }
        }

        /// <summary>
        /// 当前经销商的标志：Logo 文件夹中以经销商编码命名的 JPEG
        /// </summary>
        public static ReportParameter GetDLRLogo()
        {
            // Example: dealer code D001 maps to Logo\D001.jpg. The file's existence is not checked
            // here.
            string fullPath = GetFullPath(string.Format("Logo\\{0}.jpg", EVRILIO.Tools.UserBusiInfo.DLR_CODE));
            return GetImage(fullPath, "DLRLogo");
        }

        public static ReportParameter GetLogo(string carBrandCode)
        {
            // Null and empty codes are both rejected before any path is built.
            if (string.IsNullOrEmpty(carBrandCode))
            {
                throw new ArgumentNullException("carBrandCode");
            }
            string filename = string.Format("{0}.jpg", carBrandCode);
            string fullPath = GetFullPath(string.Format("Logo\\{0}", filename));
            return GetImage(fullPath, "Logo");
        }

        public static ReportParameter GetBarcode(string barcodeText, string name)
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify);
            // The JPEG is written to one fixed name in local application data, so each call
            // replaces the previous image. The report receives only the path, so the file must
            // still exist when the report renders.
            string filePath = Path.Combine(appData, string.Format("BarCode_{0}.jpg", "barcode"));
            var barcode = new C1.Win.C1BarCode.C1BarCode();
            barcode.CodeType = C1.Win.C1BarCode.CodeTypeEnum.Ansi39x;
            barcode.BarWide = 1;
            barcode.ShowText = true;
            barcode.Text = barcodeText;
            // Rendered at 290 by 80 pixels. The bitmap and the control are disposed once the file
            // is saved, since only the file is passed on.
            var image = barcode.GetImage(ImageFormat.Jpeg, 290, 80);
            image.Save(filePath, ImageFormat.Jpeg);
            image.Dispose();
            barcode.Dispose();
            return GetImage(filePath, name);
        }

        public static ReportParameter GetQRcode(string codeText, string name)
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify);
            // As in GetBarcode, one fixed file is reused across calls, and the image size is left
            // to the control.
            string filePath = Path.Combine(appData, string.Format("QRCode_{0}.jpg", "QRCode"));
            var qrcode = new C1.Win.C1BarCode.C1QRCode();
            qrcode.Text = codeText;
            var image = qrcode.GetImage(ImageFormat.Jpeg);
            image.Save(filePath, ImageFormat.Jpeg);
            image.Dispose();
            qrcode.Dispose();
            return GetImage(filePath, name);
        }

        /// <summary>
        /// Example: C:\App\Logo\A.jpg gives the value file:C:\App\Logo\A.jpg. A null or empty path
        /// gives an empty value instead.
        /// </summary>
        public static ReportParameter GetImage(string filePath, string name)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                var filepath = "file:" + filePath;
                var parameter = new ReportParameter(name, filepath);
                return parameter;
            }
            else
            {
                var parameter = new ReportParameter(name, "");
                return parameter;
            }
        }

        private static readonly string CONFIG_FILE_NAME = "AppConfig.xml";
        private static readonly string CACHE_CONNSTRING = "E3SAPP_CONFIG_CONNSTRING";
        private static readonly string CACHE_E3S_WS_URL = "E3SAPP_CONFIG_E3SWSURL";
        private static readonly string CACHE_DBCONFIG_PREFIX = "E3SAPP_DBCONFIG_";
        private static readonly string CACHE_XMLCONFIG_PREFIX = "E3SAPP_XMLCONFIG_";

        /// <summary>
        /// Reloads AppConfig.xml on every call and returns the text of APP/&lt;configName&gt;. A
        /// missing file, invalid XML or absent node (node is then null) is logged and yields "".
        /// </summary>
        public static string GetXmlConfig(string configName)
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(GetFullPath(CONFIG_FILE_NAME));
                XmlNode node = xmldoc.SelectSingleNode("APP/" + configName);
                return node.InnerText;
            }
            catch (Exception ex)
            {
                LogerHelper.Error(ex.Message, null);
                return "";
            }
        }

        /// <summary>
        /// 获取xml配置
        /// </summary>
        /// <param name="configName"></param>
        /// <returns></returns>
        public static string GetXmlConfig4Cache(string configName)
        {
            // configName must not be null, because ToUpper runs before the try. The key is
            // upper-cased, so "DbConn" gives E3SAPP_XMLCONFIG_DBCONN, while the XPath below keeps
            // the original casing.
            string mKey = CACHE_XMLCONFIG_PREFIX + configName.ToUpper();
            // A non-null cached entry skips the file read, and its value is returned through
            // ToString.
            if (MemCachedHelper.Get(mKey, "") != null)
            {
                return MemCachedHelper.Get(mKey, "").ToString();
            }
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                // The file is read beside the program, as GetXmlConfig does. If the node is
                // missing, the exception is logged and "" is returned. Nothing is cached in that
                // case, so the next call tries the file again.
                xmldoc.Load(GetFullPath(CONFIG_FILE_NAME));
                XmlNode node = xmldoc.SelectSingleNode("APP/" + configName);
                string dbconfigStr = node.InnerText;

                // Only a value read successfully is stored, including empty node text.
                MemCachedHelper.Set(mKey, dbconfigStr, "");
                return dbconfigStr;
            }
            catch (Exception ex)
            {
                LogerHelper.Error(ex.Message, null);
                return "";
            }
        }
        #endregion
    }
}
