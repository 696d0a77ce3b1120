/*
 * Lists the attachments that match a brand, business number and scene, and downloads chosen ones
 * over FTP into a folder the user picks. On load the form checks the three codes, builds the grid
 * columns, fills the grid from IFileUpLoadManage and fills the read-only header boxes. The batch
 * button or a click in the DOWNLOAD column fills rows_waitingToDownload, and PrepareToDownload
 * then asks for a folder, shows a progress box and starts a thread running DownLoadFile. That
 * thread reads the list, box and folder set just before it starts, and logs each successful
 * download through the same service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VELTALIX.Framework.Controls;
using EVRILIO.Caching;
using System.Data;
using EVRILIO.Interface.Common;
using VELTALIX.TEC.Framework.Component.Container;
using C1.Win.C1FlexGrid;
using System.IO;
using EVRILIO.Interface.Common.FileUpLoad;
using System.Threading;
using EVRILIO.Tools;
using System.Text.RegularExpressions;
using System.Collections;
using DictionaryNew = EVRILIO.Tools.UIHelper.DictionaryNew;

namespace EVRILIO.UI.Common.FileUpLoad
{
    /// <summary>
    /// 附件下载
    /// </summary>
    public partial class FrmFileDownload : CYVATRA_BaseForm
    {
        /// <summary>
        /// Resolved once per form instance from the container. It serves the file list, form info,
        /// scene config and the download log.
        /// </summary>
        IFileUpLoadManage iFile = ContainerContext.Container.Resolve<IFileUpLoadManage>();

        /// <summary>
        /// This field, downloadWaitingBox and directory hand work to the worker thread. They are
        /// set on the UI thread before the thread starts, and DownLoadFile copies them into locals
        /// first.
        /// </summary>
        List<Row> rows_waitingToDownload;
        CYVATRA_FrmMsgBox downloadWaitingBox;


        private string directory = string.Empty;
        private DataTable dtBrand = null;

        public string LINK_CODE { get; set; }

        public string BRAND_CODE { get; set; }

        public string SCENE_CODE { get; set; }

        public FrmFileDownload()
        {
            InitializeComponent();

            // Turns off the WinForms check that throws when a control is used from a thread other
            // than the one that created it. DownLoadFile updates and closes the progress box from
            // a worker thread.
            Control.CheckForIllegalCrossThreadCalls = false;
        }

        /// <summary>
        /// All three codes must be non-blank, or FrmFileDownload_Load shows a message and closes
        /// the form.
        /// </summary>
        public FrmFileDownload(string BRAND_CODE, string LINK_CODE, string SCENE_CODE)
        {
            InitializeComponent();

            Control.CheckForIllegalCrossThreadCalls = false;

            this.BRAND_CODE = BRAND_CODE;
            this.LINK_CODE = LINK_CODE;
            this.SCENE_CODE = SCENE_CODE;
        }


        /// <summary>  
        /// Byte大小转换为适当单位  
        /// </summary>  
        /// <param name="bytes">Byte</param>  
        /// <returns></returns>  
        private string ByteConvert(string bytes)
        {
            // Throws FormatException on empty or non-numeric text. Sizes above 1048576 bytes show
            // as MB: 2097152 gives "2.00 MB", while exactly 1048576 is not greater and gives
            // "1024.00 KB", and 512 gives "0.50 KB".
            double size = double.Parse(bytes);
            string unit = string.Empty;
            if (size > 1048576)
            {
                size = size / 1024 / 1024;
                return String.Format("{0:F2} MB", size);
            }
            else
            {
                size = size / 1024;
                return String.Format("{0:F2} KB", size);
            }
        }

        private void InitGrid()
        {
            // DownLoadFile and the click handlers read UPLOAD_ID, FILE_SRC, FILE_REAL_NAME,
            // SERVER_M_USER, SERVER_M_PAWD, AT_FILE_NAME, IS_SELECTED and DOWNLOAD by name, so
            // renaming any of these columns breaks downloading.
            this.grid_attachments.NewColumnDefinition().AddColumn("pk", "UPLOAD_ID", FlexGridTextAlignment.MiddleCenter, 100, false, false).AddColumn("关联业务单号", "LINK_CODE", FlexGridTextAlignment.MiddleCenter, 100, false, false).AddColumn("场景编码", "SCENE_CODE", FlexGridTextAlignment.MiddleCenter, 100, false, false).AddColumn("请选择", "IS_SELECTED", FlexGridTextAlignment.MiddleLeft, 70, true, true).AddColumn("附件名称", "AT_FILE_NAME", FlexGridTextAlignment.MiddleCenter, 200, false, true).AddColumn("附件路径", "FILE_SRC", FlexGridTextAlignment.MiddleCenter, 200, false, false).AddColumn("附件保存名称", "FILE_REAL_NAME", FlexGridTextAlignment.MiddleCenter, 200, false, false).AddColumn("附件大小", "FILE_SIZE", FlexGridTextAlignment.MiddleCenter, 80).AddColumn("上传时间", "UPLOAD_TIME", FlexGridTextAlignment.MiddleCenter, 130).AddColumn("FTP用户名", "SERVER_M_USER", FlexGridTextAlignment.MiddleCenter, 100, false, false).AddColumn("FTP密码", "SERVER_M_PAWD", FlexGridTextAlignment.MiddleCenter, 100, false, false).AddColumn("附件下载", "DOWNLOAD", FlexGridTextAlignment.MiddleCenter, 50);
            this.grid_attachments.Bind(null);
            this.grid_attachments.AddCheckBoxCol("IS_SELECTED", true);
            this.grid_attachments.Cols["UPLOAD_TIME"].Style.Format = "yyyy-MM-dd";
        }

        private void GetFilesList()
        {

            IDictionary<string, object> inDict = DictionaryNew.CreateObjectDictionary();
            inDict["LINK_CODE"] = LINK_CODE;
            inDict["SCENE_CODE"] = SCENE_CODE;
            inDict["BRAND_CODE"] = BRAND_CODE;
            var res = iFile.GetFilesList(inDict);
            var dt = res.SafeGet("DataTable") as DataTable;

            // The service table has no selection or link columns, so they are added here. Every
            // row starts unselected, and the DOWNLOAD cell holds the text the user clicks.
            dt.Columns.Add("IS_SELECTED", typeof(bool));
            dt.Columns.Add("DOWNLOAD");
            foreach (DataRow r in dt.Rows)
            {
                r["IS_SELECTED"] = false;
                r["DOWNLOAD"] = "下载";
                // Replaces the raw byte count with display text, so after this loop FILE_SIZE
                // holds strings, not numbers.
                r["FILE_SIZE"] = ByteConvert(r["FILE_SIZE"].ToString());
            }
            grid_attachments.Bind(dt);
            // Styled after Bind so the settings apply to the bound DOWNLOAD column.
            grid_attachments.Cols["DOWNLOAD"].Style.ForeColor = Color.Blue;

            grid_attachments.Cols["DOWNLOAD"].Style.Font = new Font("宋体", 9, FontStyle.Underline);
        }

        /// <summary>
        /// Linear search of dtBrand, which Bind must load first. Returns an empty string when no
        /// brand code matches.
        /// </summary>
        private string GetBrandNameByCode(string brandcode)
        {
            foreach (DataRow dr in dtBrand.Rows)
            {
                if (string.Equals(dr["CAR_BRAND_CODE"].ToString(), brandcode))
                    return dr["CAR_BRAND_CN"].ToString();
            }
            return string.Empty;
        }

        private void Bind()
        {
            this.txtLinkCode.Text = this.LINK_CODE;
            IDictionary<string, object> inDict = DictionaryNew.CreateObjectDictionary();
            inDict[StaticConstant.UNIQUE_FLAG] = this.form_GUID;
            IDictionary<string, object> getValue = iFile.InitFormInfo(inDict);
            // The brand table comes back from InitFormInfo under a fixed key and is kept for
            // GetBrandNameByCode.
            dtBrand = (DataTable)getValue["品牌信息"];
            this.txtBrand.Text = this.GetBrandNameByCode(BRAND_CODE);


            IDictionary<string, object> inDict2 = DictionaryNew.CreateObjectDictionary();
            inDict2.Add("SCENE_CODE", this.SCENE_CODE);
            IDictionary<string, object> getConfig = iFile.GetUploadConfig(inDict2);
            DataTable dtConfig = getConfig.SafeGet("DataTable") as DataTable;

            // Uses the first config row only. If the scene has no config row, Rows[0] throws.
            this.txtScene.Text = dtConfig.Rows[0]["SCENE_NAME"].ToString();

        }

        private void FrmFileDownload_Load(object sender, EventArgs e)
        {
            // Without all three codes there is nothing to query, so the form closes before
            // building the grid.
            if (string.IsNullOrWhiteSpace(BRAND_CODE) || string.IsNullOrWhiteSpace(LINK_CODE) || string.IsNullOrWhiteSpace(SCENE_CODE))
            {
                CYVATRA_FrmMsgBox.Show("品牌编码 业务单号 场景编码 不能为空", "信息提示", "");
                this.Close();
                return;
            }

            // InitGrid must run before GetFilesList, because the column setup and checkbox column
            // are in place before the data table is bound.
            InitGrid();
            GetFilesList();
            Bind();


        }

        private void btn_download_Click(object sender, EventArgs e)
        {
            // Rebuilt on every click. The worker thread keeps its own reference to the list it was
            // started with and clears that list at the end.
            rows_waitingToDownload = new List<Row>();
            foreach (Row r in grid_attachments.Rows)
            {
                // Accepts both "true" in any case and "1" as a ticked box.
                if (string.Equals(r["IS_SELECTED"].ToString(), "true", StringComparison.CurrentCultureIgnoreCase) || string.Equals(r["IS_SELECTED"].ToString(), "1"))
                    rows_waitingToDownload.Add(r);
            }
            if (rows_waitingToDownload.Count <= 0)
            {
                CYVATRA_FrmMsgBox.Show("请先选择要下载的文件", "信息提示", "");
                return;
            }

            PrepareToDownload();
        }

        private void grid_attachments_Click(object sender, EventArgs e)
        {
            // Downloads just the selected row when the clicked column is DOWNLOAD. This replaces
            // any list left from an earlier batch.
            if (this.grid_attachments.ColSel == this.grid_attachments.Cols.IndexOf("DOWNLOAD"))
            {
                Row r = this.grid_attachments.Rows[this.grid_attachments.RowSel];
                rows_waitingToDownload = new List<Row>()
                {
                    r
                };
                PrepareToDownload();
            }
        }

        /// <summary>
        /// 准备下载文件，选择文件的存放位置，弹出下载进度信息等..
        /// </summary>
        private void PrepareToDownload()
        {
            var dialog = new FolderBrowserDialog();
            dialog.Description = "请选择文件保存的位置";
            // Cancelling leaves everything unchanged and starts no thread.
            if (dialog.ShowDialog() != DialogResult.OK) return;

            // Normalises the trailing backslash, so both "D:\files" and "D:\files\" become
            // "D:\files\".
            directory = dialog.SelectedPath.TrimEnd('\\') + @"\";

            downloadWaitingBox = new CYVATRA_FrmMsgBox();
            downloadWaitingBox.BackColor = Color.White;
            downloadWaitingBox.SetInformation(string.Format("共{0}个文件，已下载0个文件", rows_waitingToDownload.Count), "正在下载，请稍后...");
            downloadWaitingBox.Show();

            // A Thread is a foreground thread by default, so the process keeps running until the
            // batch ends.
            var thread = new Thread(DownLoadFile);
            thread.Start();
        }

        private void DownLoadFile()
        {
            int successed = 0;
            List<Row> rows = rows_waitingToDownload;
            CYVATRA_FrmMsgBox waitingBox = downloadWaitingBox;
            string dir = directory;
            foreach (Row r in rows)
            {

                string file_src = r["FILE_SRC"].ToString();
                Match matches = Regex.Match(file_src, @"ftp://(.*?):(\d*?)/(.*)", RegexOptions.IgnoreCase);
                string ftpServerIP = matches.Groups[1].Value + ":" + matches.Groups[2].Value;
                string ftpRemotePath = matches.Groups[3].Value;

                string file_real_name = r["FILE_REAL_NAME"].ToString();
                string pass_user = r["SERVER_M_USER"].ToString();
                string pass_pawd = r["SERVER_M_PAWD"].ToString();
                string remote = r["AT_FILE_NAME"].ToString();

                //如果本地存在同名文件 弹出提示框 询问是否覆盖
                if (File.Exists(dir.TrimEnd('\\') + "\\" + file_real_name))
                {
                    var res = CYVATRA_FrmMsgBox.Show(string.Format("文件 {0} 在本地已经存在，是否覆盖？", file_real_name), "信息提示", CYVATRA_FrmMsgBox.MyButtons.YesNo, CYVATRA_FrmMsgBox.MyIcon.Question, "");
                    // Answering No skips the file without counting it, and the progress total
                    // still includes it.
                    if (res == DialogResult.No)
                    {
                        continue;
                    }
                }

                FtpWeb fw;
                try
                {
                    fw = new FtpWeb(ftpServerIP, ftpRemotePath, pass_user, pass_pawd);
                    // Saves the file under FILE_REAL_NAME in the chosen folder and asks the server
                    // for AT_FILE_NAME. A false result ends the whole batch, so later rows are not
                    // tried and no completion message appears.
                    var isDownloaded = fw.Download(dir, file_real_name, remote);
                    if (!isDownloaded)
                    {
                        CYVATRA_FrmMsgBox.Show("远程FTP服务器连接失败！", "下载失败", "");
                        waitingBox.Close(); return;
                    }
                }
                catch (Exception ex)
                {
                    // Errors whose message contains "No such file" are reported as a missing file.
                    // Any other exception is reported with its message. Both stop the batch.
                    if (ex.Message.Contains("No such file"))
                    {
                        CYVATRA_FrmMsgBox.Show("文件不存在！", "下载失败", "");
                        waitingBox.Close(); return;
                    }
                    CYVATRA_FrmMsgBox.Show(ex.Message, "下载失败", "");
                    waitingBox.Close(); return;
                }

                // Reached only after a successful download, so skipped or failed files are never
                // logged.
                IDictionary<string, object> dict = DictionaryNew.CreateObjectDictionary();
                dict[StaticConstant.UNIQUE_FLAG] = this.form_GUID;
                dict["UPLOAD_ID"] = r["UPLOAD_ID"].ToString();
                dict["CREATOR"] = UserBusiInfo.USER_ID;
                dict["MODIFIER"] = UserBusiInfo.USER_ID;
                dict["FILE_DIR"] = r["FILE_SRC"].ToString();
                dict["FILE_NAME"] = r["AT_FILE_NAME"].ToString();
                iFile.WriteToDownloadLog(dict);
                successed++;
                // The displayed count is successes only, which can stay below the total when files
                // are skipped.
                waitingBox.SetInformation(
string.Format("共{0}个文件，已下载{1}个文件", rows.Count, successed),
"正在下载，请稍后...");
            }
            rows.Clear();
            waitingBox.Close();
            // If every file was skipped, the progress box just closes with no message.
            if (successed > 0)
                CYVATRA_FrmMsgBox.Show("下载完成", "信息提示", "");
        }
    }
}
