/*
 * Lets the user build a list of notification receivers in a grid and hands it back to the caller.
 * Rows come from the employee picker dialog or, when allowAddNew is set, are typed into a blank
 * row at the end of the grid. The handlers share one rule: a last row whose RECEIVER, MOBILE and
 * EMAIL are all blank after trimming is an entry row, not a receiver. That row is dropped before
 * picked employees are added or the result is returned. btnOK_Click fills SelectedReceivers and
 * SelectedNames.
 */
using VELTALIX.Framework.Controls;
using EVRILIO.UI.Common.Dialog;
using EVRILIO.Tools;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EVRILIO.UI.Common.NotifyManage
{
    public partial class FrmAutoSendReceiverSelect : Form
    {
        /// <summary>
        /// Null when the grid was empty at confirm time; otherwise the grid's table, with the
        /// trailing blank entry row removed.
        /// </summary>
        public DataTable SelectedReceivers { get; set; }

        public string SelectedNames { get; set; }

        private bool allowAddNew = false;

        public FrmAutoSendReceiverSelect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The extra Load delegate is added after InitializeComponent has attached
        /// FrmAutoSendReceiverSelect_Load, so it runs after Grid_Init. dataLoad then replaces the
        /// grid contents, including any blank row Grid_Init added.
        /// </summary>
        public FrmAutoSendReceiverSelect(bool allowAddNew,DataTable dataLoad)
	    {
            InitializeComponent();
            this.allowAddNew = allowAddNew;
            this.Load += delegate { if (dataLoad != null) lyFlexGrid1.Bind(dataLoad); };
	    }

        private void Grid_Init()
        {
            // EMP_ID is defined but not visible, so each row can carry the employee key the user
            // never sees.
            lyFlexGrid1.NewColumnDefinition().AddColumn("收件人", "RECEIVER", FlexGridTextAlignment.Center, 100, true, true)
                .AddColumn("手机号", "MOBILE", FlexGridTextAlignment.Center, 100, true, true)
                .AddColumn("邮箱", "EMAIL", FlexGridTextAlignment.Center, 100, true, true)
                .AddColumn("EMP_ID", "EMP_ID", FlexGridTextAlignment.Center, 100, false, false);
            lyFlexGrid1.AutoAddRowNumber=false;
            lyFlexGrid1.Bind(null);
            // Gives the user an empty row to type into right away.
            if (allowAddNew)
            {
                DataTable dt = lyFlexGrid1.FetchData();
                dt.Rows.Add(dt.NewRow());
                lyFlexGrid1.Bind(dt);
            }
        }

        private void Init_Data()
        {
        }

        private void FrmAutoSendReceiverSelect_Load(object sender, EventArgs e)
        {
            Grid_Init();
            Init_Data();
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            FrmEmplyoeeSelect fSelect = new FrmEmplyoeeSelect(UserBusiInfo.ORG_ID, true,false);
            DialogResult ret= fSelect.ShowDialog();
            if(ret!= System.Windows.Forms.DialogResult.OK)return;
            DataRow[] drlis = fSelect.drSelectRows;
            // Drops a blank trailing entry row first, so picked employees are not placed after an
            // empty line.
            DataTable dt = lyFlexGrid1.FetchData();
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[dt.Rows.Count - 1];
                string s = dr["RECEIVER"].ToString().Trim() + dr["MOBILE"].ToString().Trim() + dr["EMAIL"].ToString().Trim();
                if (s.Length <= 0)
                    dt.Rows.RemoveAt(dt.Rows.Count - 1);
            }
            foreach (var drnew in drlis)
            {
                // Values are added by position, so they rely on the grid's column order RECEIVER,
                // MOBILE, EMAIL, EMP_ID; the picker's EMP_NAME goes into RECEIVER.
                dt.Rows.Add(new object[] { drnew["EMP_NAME"], drnew["MOBILE"], drnew["EMAIL"],drnew["EMP_ID"] });
            }
            lyFlexGrid1.Bind(dt);
            // Reuses the click logic to put a fresh blank row back at the end when adding is
            // allowed.
            lyFlexGrid1_Click(null,null);
        }

        private void lyFlexGrid1_Click(object sender, EventArgs e)
        {
            DataTable dt = lyFlexGrid1.FetchData();
            // Keeps exactly one entry row available. If the last row has any content, for example
            // only MOBILE "123" so s has length 3, a new blank row is appended.
            if (dt.Rows.Count <= 0 && allowAddNew)
            {
                DataTable dtbind = lyFlexGrid1.FetchData();
                dtbind.Rows.Add(dtbind.NewRow());
                lyFlexGrid1.Bind(dtbind);
                return;
            }
            if (dt.Rows.Count <= 0) return;
            DataRow dr = dt.Rows[dt.Rows.Count - 1];
            string s = dr["RECEIVER"].ToString().Trim() + dr["MOBILE"].ToString().Trim() + dr["EMAIL"].ToString().Trim();
            if (s.Length > 0 && allowAddNew)
            {
                DataTable dtbind = lyFlexGrid1.FetchData();
                dtbind.Rows.Add(dtbind.NewRow());
                lyFlexGrid1.Bind(dtbind);
            }
        }

        private void lyFlexGrid1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete&&lyFlexGrid1.RowSel>0)
            {
                DataTable dtbind = lyFlexGrid1.FetchData();
                // Grid row n maps to table row n - 1, which is why RowSel must be above 0.
                dtbind.Rows.RemoveAt(lyFlexGrid1.RowSel - 1);
                lyFlexGrid1.Bind(dtbind);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The result is OK even when nothing was chosen; callers tell that case apart by
            // SelectedReceivers being null.
            this.DialogResult = DialogResult.OK;
            DataTable dt = lyFlexGrid1.FetchData();
            if (dt.Rows.Count <= 0)
            {
                this.SelectedReceivers = null;
                this.SelectedNames = String.Empty;
                this.Close();
                return;
            }
            DataRow dr = dt.Rows[dt.Rows.Count - 1];
            string s = dr["RECEIVER"].ToString().Trim() + dr["MOBILE"].ToString().Trim() + dr["EMAIL"].ToString().Trim();
            if (s.Length <= 0)
                dt.Rows.RemoveAt(dt.Rows.Count - 1);
            this.SelectedReceivers = dt;
            // For rows "A", "B" and a blank entry row, the blank row is removed above and the
            // names become "A,B".
            this.SelectedNames = String.Join(",", SelectedReceivers.AsEnumerable().Select(r=>r["RECEIVER"].ToString().Trim()).ToArray());
            this.Close();
        }
    }
}
