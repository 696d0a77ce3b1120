/*
 * A dialog that lists the attachments stored for one link code and scene code, and lets the user
 * add or delete them. Every change goes through the file service or the upload helper and then
 * reloads the list, which also rebuilds Files from the AT_FILE_NAME column. The list is first
 * loaded on the form's Load event, so Files stays null until the dialog has been shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EVRILIO.Interface.Common.FileUpLoad;
using EVRILIO.Tools;
using EVRILIO.Tools.UIHelper;
using VELTALIX.TEC.Framework.Component.Container;

namespace EVRILIO.UI.Common.FileUpLoad
{
    /// <summary>
    /// 附件上传明细：列出关联编码下的附件，添加（上传到文件服务器）与删除；Files 为附件名，以 ';' 分隔
    /// </summary>
    public class FrmFileUpLoadDetail : Form
    {
        private readonly string brandCode;
        private readonly string linkCode;
        private readonly string sceneCode;
        /// <summary>
        /// Resolved from the container when the form is constructed, not on each call.
        /// </summary>
        private readonly IFileUpLoadManage iFile = ContainerContext.Container.Resolve<IFileUpLoadManage>();
        private readonly DataGridView gridFiles = new DataGridView();

        public FrmFileUpLoadDetail(string brandCode, string linkCode, string sceneCode)
        {
            this.brandCode = brandCode;
            this.linkCode = linkCode;
            this.sceneCode = sceneCode;
            Text = "附件上传";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(560, 320);
            gridFiles.Dock = DockStyle.Fill;
            gridFiles.ReadOnly = true;
            gridFiles.AllowUserToAddRows = false;
            gridFiles.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Right-to-left flow puts 关闭 rightmost, then 删除, then 添加; the DialogResult on 关闭
            // closes the modal dialog without a click handler.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button btnClose = new Button { Text = "关闭", DialogResult = DialogResult.OK };
            Button btnDelete = new Button { Text = "删除" };
            Button btnAdd = new Button { Text = "添加" };
            btnDelete.Click += btnDelete_Click;
            btnAdd.Click += btnAdd_Click;
            buttons.Controls.AddRange(new Control[] { btnClose, btnDelete, btnAdd });
            Controls.Add(gridFiles);
            Controls.Add(buttons);
            Load += (s, e) => LoadFiles();
        }

        /// <summary>附件名，以 ';' 分隔</summary>
        public string Files { get; private set; }

        private void LoadFiles()
        {
            IDictionary<string, object> dic = DictionaryNew.CreateObjectDictionary();
            dic["LINK_CODE"] = linkCode;
            dic["SCENE_CODE"] = sceneCode;
            // The query is keyed by link and scene code only, with an empty brand code, while
            // brandCode is used only for uploads.
            dic["BRAND_CODE"] = string.Empty;
            // A result without a "DataTable" entry, or one that is not a DataTable, yields an
            // empty table, which gives an empty grid and an empty Files value.
            DataTable dt = iFile.GetFilesList(dic).SafeGet("DataTable") as DataTable ?? new DataTable();
            gridFiles.DataSource = dt;
            List<string> names = new List<string>();
            foreach (DataRow row in dt.Rows)
                names.Add(row["AT_FILE_NAME"].ToString());
            // For example, rows "a.pdf" and "b.jpg" give "a.pdf;b.jpg", and no rows gives an empty
            // string.
            Files = string.Join(";", names.ToArray());
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // Cancelling the file dialog returns before the reload, so the grid stays as it
                // is.
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                try
                {
                    AttachmentHelper.Upload(brandCode, linkCode, sceneCode, dialog.FileName);
                }
                catch (Exception ex)
                {
                    // A failed upload is reported, and the list is still reloaded below.
                    CYVATRA_FrmMsgBox.ShowException(ex.Message, ex);
                }
            }
            LoadFiles();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Does nothing when no row is selected.
            if (gridFiles.CurrentRow == null) return;
            DataRowView row = (DataRowView)gridFiles.CurrentRow.DataBoundItem;
            IDictionary<string, object> dic = DictionaryNew.CreateObjectDictionary();
            dic["UPLOAD_ID"] = row["UPLOAD_ID"].ToString();
            IDictionary<string, object> result = iFile.DeleteFile(dic);
            // Shows the service's message whether the delete succeeded or not, then reloads the
            // list to show the outcome.
            CYVATRA_FrmMsgBox.Show(Convert.ToString(result.SafeGet(MessageType.用户提醒信息)), "信息提示", "");
            LoadFiles();
        }
    }
}
