/*
 * Edits or publishes an announcement made of a title, an HTML body and attached files. A
 * constructor sets ID when an existing notice is opened. The Load handler then sets autoid, either
 * to that ID (filling the title, body and attachment field from the notify service) or to a fresh
 * GUID. autoid links the files chosen in the upload dialog to the saved notice, so Load must run
 * before anything is attached or saved. On save, images in the body are uploaded over FTP and
 * their src rewritten to the picture server before SaveNotice is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;
using System.Windows.Forms;
using System.Net;

using EVRILIO.UI.Common.FileUpLoad;
using EVRILIO.Interface.Common.FileUpLoad;
using EVRILIO.Interface.Common.NotifyManage;
using EVRILIO.Tools;
using EVRILIO.Tools.UIHelper;
using VELTALIX.TEC.Framework.Component.Container;
using EVRILIO.UI.Common.NotifyManage;

namespace EVRILIO.UI.Common.NotifyManage
{
    /// <summary>
    /// 公告维护界面
    /// </summary>
    public partial class FrmAnnouncementMaintain : CYVATRA_BaseForm
    {
        /// <summary>
        /// Only chooses the wording of the message shown after saving; the guid and parameterless
        /// constructors leave it at the enum's default value.
        /// </summary>
        private MaintainMode maintainMode;
        private DataRow noticeRow;
        /// <summary>
        /// Resolved from the container as a field initializer, so it is ready before any
        /// constructor body runs.
        /// </summary>
        private EVRILIO.Interface.Common.NotifyManage.INotifyManage Instance = ContainerContext.Container.Resolve<EVRILIO.Interface.Common.NotifyManage.INotifyManage>();

        /// <summary>
        /// autoid is the MSG_ID used for both the notice and its attachments and stays empty until
        /// Load runs; ID holds an existing notice's key and stays empty for a new one.
        /// </summary>
        private string autoid = string.Empty;
        private string ID = string.Empty;

        /// <summary>
        /// 初始化
        /// </summary>
        public FrmAnnouncementMaintain()
        {
            InitializeComponent();
        }

        public FrmAnnouncementMaintain(string guid)
        {
            InitializeComponent();
            ID = guid;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="noticeRow"></param>
        public FrmAnnouncementMaintain(MaintainMode mode, DataRow noticeRow = null)
        {
            InitializeComponent();
            this.maintainMode = mode;
            this.noticeRow = noticeRow;
            // A null row means a new notice, so ID stays empty and Load generates a fresh autoid.
            if (noticeRow != null)
                ID = noticeRow["ANNOUNCEMENT_ID"].ToString();
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Only an exactly empty title is rejected; a title made only of spaces passes this
            // check and is then saved trimmed to an empty string.
            if (txtTitle.Text == string.Empty)
            {
                CYVATRA_FrmMsgBox.Show("请填写公告标题", "信息提示", "");
            }
            else
            {
                IDictionary<string, object> conditions = DictionaryNew.CreateObjectDictionary(false);
                // IS_NEW is set to "0" only for an existing notice; for a new notice the key is
                // left out of the dictionary.
                if (ID != string.Empty)
                    conditions["IS_NEW"] = "0";
                conditions["MSG_ID"] = autoid;
                conditions["TITLE"] = txtTitle.Text.Trim();
                // AnaHtml uploads every embedded image before SaveNotice is called, so an
                // exception during an image upload stops the save.
                conditions["CONTENT"] = AnaHtml(htmlEditor1.BodyHtml);
                conditions["EMP_ID"] = UserBusiInfo.EMP_ID;

                int result = Instance.SaveNotice(conditions);

                // Only a result above zero counts as success; on success the form closes with
                // DialogResult.OK, otherwise it stays open so the user can try again.
                if (result > 0)
                {
                    CYVATRA_FrmMsgBox.Show(maintainMode == MaintainMode.Add ? "发布成功" : "保存成功", "信息提示", "");
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
                else
                {
                    CYVATRA_FrmMsgBox.Show(maintainMode == MaintainMode.Add ? "发布失败" : "保存失败", "信息提示", "");
                }
            }
        }

        /// <summary>
        /// 附件选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void winAttachment_Click(object sender, EventArgs e)
        {
            // The dialog gets autoid as its link key, so files can be attached before the notice
            // itself exists; after the dialog closes, its Files text replaces the field's display
            // text.
            FrmFileUpLoadDetail frm = new FrmFileUpLoadDetail("999", autoid, "cyvatra_common_notice");
            frm.ShowDialog();

            winAttachment.Text = frm.Files;
        }

        /// <summary>
        /// Formats a byte count given as text with two decimals, in MB above 1 MB and in KB
        /// otherwise: "2097152" gives "2.00 MB", "1536" gives "1.50 KB", and exactly 1048576 is not
        /// above the limit, so it gives "1024.00 KB". Non-numeric text makes double.Parse throw.
        /// </summary>
        private string ByteConvert(string bytes)
        {
            double sizeNum = double.Parse(bytes);         // 取得字符串大小 
            string strSize = string.Empty;            // 保存转换后的文件大小 
            if (sizeNum > 1024 * 1024)                      // 如果大于1MB，以MB为显示单位 
            {
                sizeNum = sizeNum / 1024 / 1024;
                return string.Format("{0:F2} MB", sizeNum);
            }
            else                                            // 如果小于1MB，已KB为显示单位 
            {
                sizeNum = sizeNum / 1024;
                return string.Format("{0:F2} KB", sizeNum);
            }
        }

        /// <summary>
        /// Reads the stored attachments for msgid, fills winAttachment with the file names (as
        /// text) and upload IDs (as value) joined by semicolons, and returns the same files as an
        /// AttachmentInfo.
        /// </summary>
        private AttachmentInfo GetAttachments(string msgid)
        {
            string text = string.Empty;
            string value = string.Empty;

            Dictionary<string, object> conditions = DictionaryNew.CreateObjectDictionary(false);
            conditions["MSG_ID"] = msgid;

            DataTable dtAttachments = (Instance.GetAnnounceAttachments(conditions))[StaticConstant.DT_RESULT] as DataTable;
            AttachmentInfo info = new AttachmentInfo();
            info.LinkCode = msgid;
            File file;
            foreach (DataRow item in dtAttachments.Rows)
            {
                file = new File();
                // Each UploadId and FileName keeps its trailing ";", both in the joined string and
                // in the File object itself.
                file.UploadId = item["UPLOAD_ID"].ToString() + ";";
                value += file.UploadId;
                file.FileName = item["AT_FILE_NAME"].ToString() + ";";
                text += file.FileName;
                file.FileSize = ByteConvert(item["FILE_SIZE"].ToString());
                info.Files.Add(file);
                // Scene and brand codes are read from the first row on every pass, so they are set
                // only when at least one attachment exists.
                info.SceneCode = dtAttachments.Rows[0]["SCENE_CODE"].ToString();
                info.BrandCode = dtAttachments.Rows[0]["BRAND_CODE"].ToString();
            }
            info.AttCount = info.Files.Count;
            // Drops the separator left after the last entry, so "a.doc;b.pdf;" becomes
            // "a.doc;b.pdf"; with no rows both strings stay empty and the field is cleared.
            if (text != string.Empty) text = text.Substring(0, text.Length - 1);
            if (value != string.Empty) value = value.Substring(0, value.Length - 1);
            winAttachment.Text = text;
            winAttachment.Value = value;
            return info;
        }

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmAnnouncementMaintain_Load(object sender, EventArgs e)
        {
            // An existing notice reuses its ID as autoid, so newly added files join the ones
            // already stored under it.
            if (ID != string.Empty)
            {
                this.autoid = ID;

                IDictionary<string, object> inparam = new Dictionary<string, object>();
                // Requests the first page of up to 10 rows filtered by GUID; only the first row
                // returned is used.
                inparam[StaticConstant.PAGE_NO] = 1;
                inparam[StaticConstant.PAGE_NUM] = 10;
                inparam[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
                inparam["GUID"] = ID;

                EVRILIO.Interface.Common.NotifyManage.INotifyManage Instance = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<EVRILIO.Interface.Common.NotifyManage.INotifyManage>();
                IDictionary<string, object> outparam = Instance.GetNoticeList(inparam);
                DataTable dtTemp = outparam.SafeGet(StaticConstant.DT_RESULT) as DataTable;
                // If no row matches, the title and body stay blank, but the attachments are still
                // loaded below.
                if (dtTemp.Rows.Count > 0)
                {
                    htmlEditor1.BodyHtml = dtTemp.Rows[0]["announ_content"].ToString();
                    this.txtTitle.Text = dtTemp.Rows[0]["announ_title"].ToString();
                }
                Dictionary<string, object> conditions = new Dictionary<string, object>();
                conditions["MSG_ID"] = ID;
                DataTable dtAttachments = (Instance.GetAnnounceAttachments(conditions))[StaticConstant.DT_RESULT] as DataTable;

                // Fills winAttachment's text and value from the stored attachments of this notice.
                GetAttachments(ID);
            }
            else
                this.autoid = StringHelper.GetGUID();
        }

        /// <summary>
        /// 分辨出图像并将其转换
        /// </summary>
        /// <param name="htmls"></param>
        /// <returns></returns>
        private string AnaHtml(string htmls)
        {
            // The match is case-sensitive on "<IMG" and non-greedy, so each match ends at the
            // first ">"; each matched tag is replaced by a new tag whose only attribute is a
            // single-quoted src pointing at the uploaded copy.
            string result = htmls;
            Regex regex = new Regex("<IMG.*?>");      //regular expression... (只有img会被识别)
            MatchCollection mc = regex.Matches(htmls);    // search for regular expression...
            for (int i = 0; i < mc.Count; i++)
            {
                int p = mc[i].ToString().IndexOf("src");//src起始的index
                // The path starts 13 characters after the index where "src" begins and ends 2
                // characters before the end of the tag: the start p+13 plus the length len-p-15
                // reaches len-2.
                string fileName = mc[i].ToString().Substring(p + 13, mc[i].ToString().Length - p - 15);
                string str = "<IMG src=" + "'" + FileUpload(fileName) + "'" + ">";
                // Replace rewrites every occurrence of this exact tag text in the result, not only
                // the matched one.
                result = result.Replace(mc[i].ToString(), str);
            }
            return result;
        }

        /// <summary>
        /// Reads the FTP settings for the notice-picture scene, creates DIR level by level, uploads
        /// the local file into it, and returns an address on the PICTURES server built from that
        /// server's IP, its port and the file name.
        /// </summary>
        private string FileUpload(string fileName)
        {
            string result = string.Empty;
            EVRILIO.Interface.Common.FileUpLoad.IFileUpLoadManage bll = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<EVRILIO.Interface.Common.FileUpLoad.IFileUpLoadManage>();
            IDictionary<string, object> param = DictionaryNew.CreateObjectDictionary(false);
            param.Add("SCENE_CODE", "cyvatra_notice_pic");

            IDictionary<string, object> outPram = bll.GetUploadConfig(param);
            DataTable dtsetting = outPram.SafeGet("DataTable") as DataTable;
            if (dtsetting.Rows[0]["IS_ENABLE"].ToString() != "1")
            {
                CYVATRA_FrmMsgBox.Show("图片上传失败！", "信息提示", "");
            }
            string ip = dtsetting.Rows[0]["IP"].ToString();
            // Convert.ToInt32 throws if the configured PORT is not numeric.
            int port = Convert.ToInt32(dtsetting.Rows[0]["PORT"].ToString());
            string user = dtsetting.Rows[0]["FTPUSER"].ToString();
            string pwd = dtsetting.Rows[0]["FTPPWD"].ToString();
            string dir = dtsetting.Rows[0]["DIR"].ToString();
            string scencode = dtsetting.Rows[0]["SCENE_NAME"].ToString();
            string orgtype = dtsetting.Rows[0]["ORGTYPE"].ToString();
            EVRILIO.Tools.FtpWeb fw = new EVRILIO.Tools.FtpWeb(ip + ":" + port, "", user, pwd);
            string str = dir;
            string[] strArr = str.Split('/');
            string currentDir = string.Empty;
            // Creates DIR one segment at a time. For "a/b", "a" is made at the root, the client is
            // rebuilt at "a/", "b" is made there, and the client ends at "a/b/", which is where
            // the upload lands.
            foreach (string item in strArr)   //循环创建文件夹
            {
                try
                {
                    fw.MakeDir(item);
                }
                catch (Exception ex)
                {
                    // An FTP error whose message contains "already" is taken as an existing folder
                    // and ignored; any other error is rethrown.
                    if (!ex.Message.Contains("already"))
                        throw;
                }
                currentDir += item + "/";
                fw = new EVRILIO.Tools.FtpWeb(ip + ":" + port, currentDir, user, pwd);
            }

            fw.Upload(fileName);

            // Keeps the part after the last backslash, so "C:\tmp\x.jpg" yields "x.jpg" for the
            // returned address.
            string[] strFile = fileName.Split('\\');

            IDictionary<string, string> param2 = new Dictionary<string, string>();
            param2["SERVER_CODE"] = "PICTURES";
            dtsetting = bll.GetServerConfig(param2);
            // The result has the form IP:PORT/name taken from the PICTURES server config; the DIR
            // path is not part of it.
            result = dtsetting.Rows[0]["IP"].ToString() + ":" + dtsetting.Rows[0]["PORT"].ToString() + "/" + strFile[strFile.Length - 1];
            return result;
        }

        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="strFileToUpload">路径</param>
        /// <param name="strUrl"></param>
        public void MyUploader(string strFileToUpload, string strUrl)
        {
            // Posts a local file to strUrl as multipart/form-data in three parts: a header with a
            // "ck" field and the file part's headers, then the raw file bytes, then the footer
            // fields and the closing boundary. The file part is declared as image/jpeg whatever
            // the actual file type.
            string fileName = "file";//表单中input项的name属性
            Uri uri = new Uri(strUrl);
            // The same boundary string separates every part, and with "--" appended to it, it also
            // closes the body.
            string strSeparator = "----WebKitFormBoundary0vLxY1AmJKo0M2nx";

            HttpWebRequest httpReq = (HttpWebRequest)WebRequest.Create(strUrl);
            httpReq.Method = "post";
            httpReq.ContentType = "multipart/form-data; boundary=" + strSeparator;
            httpReq.Referer = "http://203.0.113.10:8001/";
            httpReq.UserAgent = "Mozilla/5.0 (Windows NT 6.1) AppleWebKit/536.11 (KHTML, like Gecko) Chrome/20.0.1132.57 Safari/536.11";

            StringBuilder sb = new StringBuilder();//构造一个txt文本 
            sb.Append("--");
            sb.Append(strSeparator);
            sb.Append("\r\n");
            sb.Append("Content-Disposition: form-data; name=\"ck\"");
            sb.Append("\r\n");
            sb.Append("\r\n");
            sb.Append("ck");
            sb.Append("\r\n");
            sb.Append("--");
            sb.Append(strSeparator);
            sb.Append("\r\n");
            sb.Append("Content-Disposition: form-data; name=\"picfile\";filename=\"");
            sb.Append(Path.GetFileName(strFileToUpload));
            sb.Append("\"");
            sb.Append("\r\n");
            sb.Append("Content-Type: ");
            sb.Append("image/jpeg");
            sb.Append("\r\n");
            sb.Append("\r\n");
            string strPostHeader = sb.ToString();
            byte[] postHeaderBytes = Encoding.UTF8.GetBytes(strPostHeader);//抓包获取的数据类型是Form表单中字段类型

            // 构造结尾的数据--上传照片
            StringBuilder stb = new StringBuilder();
            stb.Append("\r\n");
            stb.Append("--");
            stb.Append(strSeparator);
            stb.Append("\r\n");
            stb.Append("Content-Disposition: form-data; name=\"icon_submit\"");
            stb.Append("\r\n");
            stb.Append("\r\n");
            stb.Append("上传照片");
            stb.Append("\r\n");
            stb.Append("--");
            stb.Append(strSeparator);
            stb.Append("\r\n");
            stb.Append("Content-Disposition: form-data; name=\"ck\"");
            stb.Append("\r\n");
            stb.Append("\r\n");
            stb.Append("ck");
            stb.Append("\r\n");
            stb.Append("--");
            stb.Append(strSeparator);
            stb.Append("\r\n");
            stb.Append("Content-Disposition: form-data; name=\"imgpos\"");
            stb.Append("\r\n");
            stb.Append("\r\n");
            stb.Append("imgpos");
            stb.Append("\r\n");
            stb.Append("--");
            stb.Append(strSeparator);
            stb.Append("--");
            stb.Append("\r\n");
            byte[] endBoundaryBytes = Encoding.ASCII.GetBytes(stb.ToString());

            //文件数据
            FileStream fstream = new FileStream(strFileToUpload, FileMode.Open, FileAccess.Read);
            // ContentLength must be set before the request stream is opened and must equal the
            // header, file and footer byte counts added together, because the stream expects
            // exactly that many bytes.
            long length = postHeaderBytes.Length + fstream.Length + endBoundaryBytes.Length;//body的总长度就是三个部分的和
            httpReq.ContentLength = length;//这个是必填信息  

            // Write out our post header...
            Stream rs = httpReq.GetRequestStream();
            rs.Write(postHeaderBytes, 0, postHeaderBytes.Length);

            //Write out the file contents.
            byte[] buffer = new byte[(int)fstream.Length];
            int bytesRead = 0;
            while ((bytesRead = fstream.Read(buffer, 0, buffer.Length)) != 0) rs.Write(buffer, 0, bytesRead);

            // Write out footer...
            rs.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);
            rs.Close();

            HttpWebResponse httpResp = (HttpWebResponse)httpReq.GetResponse();

            StreamReader sr = new StreamReader(httpResp.GetResponseStream(), System.Text.Encoding.Default);
            // The response is read to the end and appended to sb; the method itself returns
            // nothing.
            sb.Append(sr.ReadToEnd());
            httpResp.Close();
            httpReq.Abort();
        }
    }
}
