/*
 * Builds a 100×32 clickable tile that shows a file icon with a file name and a size label. It
 * turns blue with white text while the pointer is over it, goes back to white when the pointer
 * leaves, and starts a download when clicked.
 */
using System;
using VELTALIX.Framework.Controls;

namespace EVRILIO.UI.Common.NotifyManage
{
    class AttachmentItem : System.Windows.Forms.Control
    {
        /// <summary>
        /// filename and filesize are shown exactly as passed; the caller must put the file's id in
        /// Tag for a click to do anything.
        /// </summary>
        public AttachmentItem(string filename, string filesize)
        {
            this.Width = 100;
            this.Height = 32;
            this.Cursor = System.Windows.Forms.Cursors.Hand;

           
            LYPictureBox lypc = new LYPictureBox();
            lypc.Image = Properties.Resources.file;
            lypc.Width = lypc.Height = 32;
            this.Controls.Add(lypc);

            LYLabel label_filename = new LYLabel();
            label_filename.Top = 3;
            label_filename.Left = 35;
            label_filename.Text = filename;
            label_filename.AutoSize = true;
            label_filename.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
            this.Controls.Add(label_filename);

            LYLabel label_filesize = new LYLabel();
            label_filesize.Text = filesize;
            label_filesize.Left = 35;
            label_filesize.Top = 18;
            label_filesize.AutoSize = true;
            label_filesize.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left);
            this.Controls.Add(label_filesize);

            // Each handler is attached to the tile and to all three children, so hovering over or
            // clicking the icon or a label acts on the whole tile as well.
            EventHandler mhover = (sender, e) =>
                {
                    this.BackColor = System.Drawing.Color.FromArgb(0, 160, 230);
                    label_filename.ForeColor = label_filesize.ForeColor = System.Drawing.Color.White;
                };
            EventHandler mleave = (sender, e) =>
            {
                this.BackColor = System.Drawing.Color.White;
                label_filename.ForeColor = label_filesize.ForeColor = System.Drawing.SystemColors.ControlText;
            };
            EventHandler mclick = delegate(object sender, EventArgs e)
            {
                // If Tag is null the click is ignored; otherwise its string form is passed as the
                // id to AttachmentHelper.DownloadById.
                if (this.Tag == null)
                    return;
                string fid = this.Tag.ToString();
                AttachmentHelper.DownloadById(fid);
            };

            this.MouseEnter += mhover;
            lypc.MouseEnter += mhover;
            label_filename.MouseEnter += mhover;
            label_filesize.MouseEnter += mhover;

            this.MouseLeave += mleave;
            lypc.MouseLeave += mleave;
            label_filename.MouseLeave += mleave;
            label_filesize.MouseLeave += mleave;

            this.Click += mclick;
            lypc.Click += mclick;
            label_filename.Click += mclick;
            label_filesize.Click += mclick;

        }
    }
}
