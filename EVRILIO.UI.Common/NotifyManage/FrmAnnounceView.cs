/*
 * Shows one announcement. On load, the form asks the resolved INotifyManage service for the notice
 * matching the ID given to the constructor, puts its content into the read-only HTML editor and
 * uses its title as the caption. It then fetches the attachments for the same ID and adds a link
 * label for each one to the bottom panel. Clicking a label downloads the file by the upload ID
 * stored in that label's Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common.NotifyManage;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework.Component.Container;

namespace EVRILIO.UI.Common.NotifyManage
{
    public partial class FrmAnnounceView : Form
    {
        /// <summary>
        /// Stays empty when the parameterless constructor is used, and Load then sends an empty
        /// GUID.
        /// </summary>
        string ID = string.Empty;
        public FrmAnnounceView()
        {
            InitializeComponent();
        }

        public FrmAnnounceView(string guid)
        {
            InitializeComponent();
            ID = guid;
        }

        private void FrmAnnounceView_Load(object sender, EventArgs e)
        {
            IDictionary<string, object> param = new Dictionary<string, object>();
            // Requests the first page of ten with a fresh unique flag on every load, passing this
            // form's ID under the GUID key.
            param[StaticConstant.PAGE_NO] = 1;
            param[StaticConstant.PAGE_NUM] = 10;
            param[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            param["GUID"] = ID;
            INotifyManage imanagent = ContainerContext.Container.Resolve<INotifyManage>();
            IDictionary<string, object> dt = imanagent.GetNoticeList(param);
            DataTable dtTable = dt.SafeGet(StaticConstant.DT_RESULT) as DataTable;
            // Only the first returned row is used: its content goes to the editor and its title
            // replaces the form caption.
            if (dtTable.Rows.Count > 0)
            {
                this.htmlEditor1.BodyHtml = dtTable.Rows[0]["announ_content"].ToString();
                this.Text = dtTable.Rows[0]["announ_title"].ToString();
            }

            Dictionary<string, object> _paramfiles = new Dictionary<string, object>();
            _paramfiles["MSG_ID"] = ID;
            IDictionary<string, object> dt1 = imanagent.GetAnnounceAttachments(_paramfiles);
            DataTable dtFiles = dt1[StaticConstant.DT_RESULT] as DataTable;

            AttachmentInfo attachmentInfo = new AttachmentInfo();
            // Adds one link label per attachment row; every label gets the same AttachmentInfo
            // object as Tag, and its file list grows with each row.
            foreach (DataRow r in dtFiles.Rows)
            {
                File file = new File();
                file.UploadId = r["UPLOAD_ID"].ToString();
                file.FileName = r["AT_FILE_NAME"].ToString();
                attachmentInfo.Files.Add(file);
                attachmentInfo.SceneCode = "cyvatra_common_notice";
                attachmentInfo.BrandCode = "999";

                LYLinkLabel linkLabel = new LYLinkLabel();
                // Name holds the upload ID that the click handler passes to the download.
                linkLabel.Name = r["UPLOAD_ID"].ToString();
                linkLabel.Text = r["AT_FILE_NAME"].ToString();
                linkLabel.Tag = attachmentInfo;
                linkLabel.Click += new EventHandler(FrmAnnounceView_Click);
                linkLabel.Dock = DockStyle.Left;
                panel1.Controls.Add(linkLabel);
            }
        }

        private void FrmAnnounceView_Click(object sender, EventArgs args)
        {
            LYLinkLabel linkLabel = (LYLinkLabel)sender;
            // Downloads by the upload ID kept in Name; the Tag is not read here.
            AttachmentHelper.DownloadById(linkLabel.Name);
        }
    }
}
