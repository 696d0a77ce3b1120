/*
 * Lists the attachments linked to one business record and downloads chosen ones over FTP into a
 * folder the user picks. On Load, InitGrid defines the columns, then GetFilesList queries the
 * IFileUpLoadManage service with the three link keys and binds the returned DataTable. The button
 * (all ticked rows) or a click on a row's download cell (that row only) fills
 * rows_waitingToDownload. PrepareToDownload then asks for a folder, shows a waiting box and starts
 * DownLoadFile on a new thread. The worker fetches each row's file and reports progress back to
 * the box through BeginInvoke.
 */
using C1.Win.C1FlexGrid;
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common.FileUpLoad;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework.Component;
using VELTALIX.TEC.Framework.Component.Container;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using UIHelper = EVRILIO.Tools.UIHelper;

namespace EVRILIO.UI.Common.Controls
{
    public partial class DownloadControl : UserControl
    {
        #region 传入参数

        /// <summary>
        /// 关联业务ID
        /// </summary>
        public string SENDING_LINK_ID { get; set; }

        /// <summary>
        /// 关联业务编码
        /// </summary>
        public string LINK_CODE { get; set; }


        /// <summary>
        /// 场景id
        /// </summary>
        public string SCENE_ID { get; set; }

        #endregion 传入参数

        /// <summary>
        /// Resolved from the container when the control is constructed; GetFilesList is its only
        /// user here.
        /// </summary>
        IFileUpLoadManage iFile = ContainerContext.Container.Resolve<IFileUpLoadManage>();

        /// <summary>
        /// 下载等待框
        /// </summary>
        CYVATRA_FrmMsgBox downloadWaitingBox;

        /// <summary>
        /// 待下载的行集
        /// </summary>
        List<C1.Win.C1FlexGrid.Row> rows_waitingToDownload;

        /// <summary>
        /// 文件下载位置
        /// </summary>
        string directory = string.Empty;

        /// <summary>
        /// This overload leaves the three link keys null, so they must be set before Load fires,
        /// because GetFilesList sends them then.
        /// </summary>
        public DownloadControl()
        {
            InitializeComponent();
            // This switch turns off the cross-thread check for controls.
            Control.CheckForIllegalCrossThreadCalls = false;
        }
        /// <summary>
        /// Sets the three link keys at once, so the control can be shown without further setup.
        /// </summary>
        public DownloadControl(string SENDING_LINK_ID, string LINK_CODE, string SCENE_ID)
        {
            InitializeComponent();
            Control.CheckForIllegalCrossThreadCalls = false;
            this.SENDING_LINK_ID = SENDING_LINK_ID;
            this.LINK_CODE = LINK_CODE;
            this.SCENE_ID = SCENE_ID;
        }
        /// <summary>
        /// 初始化grid
        /// </summary>
        private void InitGrid()
        {
            // The column keys must match the DataTable columns from GetFilesList, since
            // DownLoadFile reads FILE_SRC, AT_FILE_NAME, SERVER_M_USER and SERVER_M_PAWD from each
            // row by these names.
            grid_attachments
               .NewColumnDefinition()
               .AddColumn("pk", "UPLOAD_ID", FlexGridTextAlignment.Left, 100, false,false,"")//主键
               .AddColumn("关联业务id", "SENDING_LINK_ID", FlexGridTextAlignment.Left, 100, false,false,"")//关联业务ID
               .AddColumn("关联业务单号", "LINK_CODE", FlexGridTextAlignment.Left, 100, false, false, "")//关联业务编码
               .AddColumn("场景id", "SCENE_ID", FlexGridTextAlignment.Left, 100, false, false, "")//场景ID
                .AddColumn("请选择", "IS_SELECTED", FlexGridTextAlignment.Center, 70,true, true, "")//复选框字段
               .AddColumn("附件名称", "AT_FILE_NAME", FlexGridTextAlignment.Left, 200,false,true,"")//文件名称
               .AddColumn("附件路径", "FILE_SRC", FlexGridTextAlignment.Left, 200,false,true,"")//文件路径
               .AddColumn("附件大小", "FILE_SIZE", FlexGridTextAlignment.Left, 70, false, true, "")//附件大小
               .AddColumn("上传时间", "UPLOAD_TIME", FlexGridTextAlignment.Left, 90, false, true, "")//上传时间
               .AddColumn("FTP用户名", "SERVER_M_USER", FlexGridTextAlignment.Left, 100, false, false, "")//FTP用户名
               .AddColumn("FTP密码", "SERVER_M_PAWD", FlexGridTextAlignment.Left, 100, false, false, "")//FTP密码
               .AddColumn("下载", "DOWNLOAD", FlexGridTextAlignment.Left, 50, false, true, "");//下载列

            grid_attachments.Bind(null);
            grid_attachments.AddCheckBoxCol("IS_SELECTED", true);//把IS_SELECTED字段设置成复选框

            // Upload times show as dates only, e.g. 2020-05-01, dropping the time of day.
            this.grid_attachments.Cols["UPLOAD_TIME"].Style.Format = "yyyy-MM-dd";

        }

        /// <summary>
        /// 获取文件列表信息
        /// </summary>
        private void GetFilesList()
        {
            // The three keys are sent even when null; the service decides which files match.
            IDictionary<string, object> parameters = UIHelper.DictionaryNew.CreateObjectDictionary(false);
            parameters["SENDING_LINK_ID"] = SENDING_LINK_ID;
            parameters["LINK_CODE"] = LINK_CODE;
            parameters["SCENE_ID"] = SCENE_ID;
            IDictionary<string, object> dirs = iFile.GetFilesList(parameters);
            // The result must hold a DataTable under this key; the next line uses it without a
            // null check.
            System.Data.DataTable dt = dirs.SafeGet("DataTable") as System.Data.DataTable;
            // Both columns exist only in the grid, not in the service data: every row starts
            // unticked and shows the link text that grid_attachments_Click reacts to.
            dt.Columns.Add("IS_SELECTED", typeof(bool));
            dt.Columns.Add("DOWNLOAD");
            foreach (System.Data.DataRow item in dt.Rows)
            {
                item["IS_SELECTED"] = false;
                item["DOWNLOAD"] = "下载";
            }
            grid_attachments.Bind(dt);
            //设置下载文本框格式，这样看着有个超链接的感觉
            this.grid_attachments.Cols["DOWNLOAD"].Style.ForeColor = System.Drawing.Color.Blue;
            // The blue underlined text makes the DOWNLOAD cells look like links.
            this.grid_attachments.Cols["DOWNLOAD"].Style.Font = new System.Drawing.Font("宋体", 9.0F, System.Drawing.FontStyle.Underline);

        }

        /// <summary>
        /// 窗体加载时执行方法
        /// </summary>
        private void DownloadControl_Load(object sender, EventArgs e)
        {
            InitGrid();
            GetFilesList();
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        private void btn_download_Click(object sender, EventArgs e)
        {
            #region 把选择的文件行加入集合中

            rows_waitingToDownload = new List<C1.Win.C1FlexGrid.Row>();
            //把选中的行加入等待下载的集合
            foreach (C1.Win.C1FlexGrid.Row row in this.grid_attachments.Rows)
            {
                // The checkbox value can come back as a bool or a number, so "True" (any case) and
                // "1" both count as ticked.
                if (string.Equals(row["IS_SELECTED"].ToString(), "true", StringComparison.CurrentCultureIgnoreCase) || string.Equals(row["IS_SELECTED"].ToString(), "1"))
                {
                    rows_waitingToDownload.Add(row);
                }
            }
            // With nothing ticked the user is told to select first, and no folder dialog or thread
            // is started.
            if (rows_waitingToDownload.Count <= 0)
            {
                CYVATRA_FrmMsgBox.Show("请先选择要下载的文件", "信息提示", "");
                return;
            }

            #endregion 把选择的文件行加入集合中

            //开始准备下载
            PrepareToDownload();
        }

        /// <summary>
        /// 单击下载时执行
        /// </summary>
        private void grid_attachments_Click(object sender, EventArgs e)
        {
            // Only a click in the DOWNLOAD column on a data row starts a download; rows below
            // Rows.Fixed are header rows and are ignored.
            if (this.grid_attachments.ColSel == grid_attachments.Cols.IndexOf("DOWNLOAD")
                && this.grid_attachments.RowSel >= this.grid_attachments.Rows.Fixed)
            {
                //只下载当前行
                C1.Win.C1FlexGrid.Row row = this.grid_attachments.Rows[this.grid_attachments.RowSel];
                // Replaces the shared list, so any earlier ticked selection is not downloaded by
                // this click.
                rows_waitingToDownload = new List<C1.Win.C1FlexGrid.Row>() { row };
                PrepareToDownload();
            }
        }

        /// <summary>
        /// 准备开始下载
        /// </summary>
        private void PrepareToDownload()
        {
            //打开下载位置窗口
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = "请选择文件保存的位置";
            // Cancelling the folder dialog ends here, before any box or thread exists.
            if (fbd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // Trimming then appending gives exactly one trailing backslash: "D:\Files" and
            // "D:\Files\" both become "D:\Files\".
            this.directory = fbd.SelectedPath.TrimEnd('\\') + "\\";

            //显示等待下载窗口
            downloadWaitingBox = new CYVATRA_FrmMsgBox();
            downloadWaitingBox.BackColor = System.Drawing.Color.White;
            // Starts at zero; DownLoadFile updates the same text after each file.
            downloadWaitingBox.SetInformation(string.Format("共{0}个文件，已下载0个文件", rows_waitingToDownload.Count), "正在下载，请稍后...");
            downloadWaitingBox.Show();

            //开始下载选择的文件
            System.Threading.Thread t = new System.Threading.Thread(DownLoadFile);
            // The download runs off the UI thread so the waiting box stays responsive while files
            // transfer.
            t.Start();
        }

        /// <summary>
        /// 下载指定的列
        /// </summary>
        private void DownLoadFile()
        {
            List<C1.Win.C1FlexGrid.Row> rows = rows_waitingToDownload;
            CYVATRA_FrmMsgBox box = downloadWaitingBox;
            string dir = directory;
            // total is fixed at the number of chosen rows, so skipped rows still count in "共N个文件".
            int total = rows.Count;
            int i = 0;
            //遍历集合开始下载
            foreach (C1.Win.C1FlexGrid.Row row in rows)
            {
                string FILE_SRC = row["FILE_SRC"].ToString();
                //利用正则表达式匹配，格式为： ftp://主机:端口/目录
                System.Text.RegularExpressions.Match ma = System.Text.RegularExpressions.Regex.Match(FILE_SRC, @"ftp://(.*?):(\d*?)/(.*)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                string _ftpUrl = ma.Groups[1].Value;//主机
                // A path without a port, or in another format, is skipped.
                int _port;//端口
                // A skipped row does not raise i, so the final count can stay below total.
                if (!ma.Success || !int.TryParse(ma.Groups[2].Value, out _port))
                {
                    continue;
                }
                string remoteDirPath = ma.Groups[3].Value;//目录

                string filename = row["AT_FILE_NAME"].ToString();
                string ftpUser = row["SERVER_M_USER"].ToString();
                string ftpPwd = row["SERVER_M_PAWD"].ToString();

                // Each file gets its own connection, built from that row's own credentials and
                // closed straight after the transfer.
                FileTransfer ftpHelp = new FileTransfer(_ftpUrl, remoteDirPath, ftpUser, ftpPwd, _port);
                ftpHelp.Get(filename, dir);
                ftpHelp.DisConnect();
                // i counts only files that reached this point, which drives the progress text.
                i++;
                // Progress is passed to the UI thread that owns the box, while the user has not
                // closed it.
                int done = i;
                // done is a fresh copy per pass, so each queued update shows its own count rather
                // than i's later value.
                if (box.IsHandleCreated) box.BeginInvoke(new Action(() => box.SetInformation(string.Format("共{0}个文件，已下载{1}个文件", total, done), "正在下载，请稍后...")));
            }

            // The list, box and directory were taken when this worker started, so a second
            // download started meanwhile is not affected by this one.
            rows.Clear();
            // If the box's handle is gone, neither the close nor the completion message is run.
            if (box.IsHandleCreated) box.BeginInvoke(new Action(() =>
            {
                box.Close();
                // Shown only after the waiting box is closed, on the box's thread.
                CYVATRA_FrmMsgBox.Show("下载完成", "信息提示", "");
            }));

        }
    }
}
