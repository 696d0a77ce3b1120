/*
 * Runs a dealer lookup and a set of message and waiting-box demonstrations. On load, dealer rows
 * from the service become "code short-name" strings in a shared autocomplete list, the same rows
 * are bound to the grid, and the time of each phase is shown in lbMsg. Editing column 1 of the
 * grid places a TextBox over the cell, and the box writes its text back to the cell when it loses
 * focus. Toolbar buttons open the message box variants and an example form, and two buttons run a
 * delayed delegate under a waiting box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using EVRILIO.UI.Common.Controls;
using VELTALIX.TEC.Framework.Component.Container;
using EVRILIO.Interface.Common;
using EVRILIO.Interface.Vehicle;
using System.Threading;
using VELTALIX.Framework.Controls;
using EVRILIO.Tools;
namespace EVRILIO.UI.Common.SystemManage
{
    /// <summary>
    /// 销售合同
    /// </summary>
    public partial class SaleContractManage2 : CYVATRA_BaseForm
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Filled once on load and shared by Txt_Seach and by every overlay box created in
        /// lyFlexGrid1_BeforeEdit.
        /// </summary>
        AutoCompleteStringCollection ilist = new AutoCompleteStringCollection();

        /// <summary>
        ///构造函数
        /// </summary> 
        public SaleContractManage2()
        {
            InitializeComponent();
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            CYVATRA_FrmMsgBox.Show(3000, "TEST", "信息提示", "");
        }

        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            CYVATRA_FrmMsgBox.Show("TEST", "test", CYVATRA_FrmMsgBox.MyButtons.OKCancel, CYVATRA_FrmMsgBox.MyIcon.Question, "");
        }

        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            CYVATRA_FrmMsgBox.Show("TEST", "test", CYVATRA_FrmMsgBox.MyButtons.YesNo, CYVATRA_FrmMsgBox.MyIcon.Question, "");
        }

        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            IDictionary<string, string> myDic = new Dictionary<string, string>();
            // The MessageType keys keep the text shown to the user apart from the raw exception
            // text.
            myDic[MessageType.用户提醒信息] = "系统出现异常,请联系管理员!";
            myDic[MessageType.原始异常信息] = "ORA-0001:字符转换失败";

            CYVATRA_FrmMsgBox.Show(myDic, "信息提示", "");
        }

        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            FrmExample frm = new FrmExample();

            frm.Show();
        }

        private void SaleContractManage2_Load(object sender, EventArgs e)
        {
            // Timestamps dt0 to dt3 mark off three phases: the service query, building the list
            // and binding the grid.
            DateTime dt0 = DateTime.Now;

            #region 专营店客户简称测试
            Txt_Seach.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            Txt_Seach.AutoCompleteSource = AutoCompleteSource.CustomSource;

            IDealerInfo _IDealerInfo = ContainerContext.Container.Resolve<IDealerInfo>();
            DataTable dt = _IDealerInfo.GetDealerInfo(new Dictionary<string, string>());

            dt.TableName = "专营店信息";
            DateTime dt1 = DateTime.Now;
            foreach (DataRow item in dt.Rows)
            {
                // For example, code "A001" and short name "North" give "A001 North".
                string strDealerInfo = item["DLR_CODE"].ToString() + " " + item["DLR_SHORT_NAME"].ToString();

                ilist.Add(strDealerInfo);
            }

            Txt_Seach.AutoCompleteCustomSource = ilist;
            #endregion

            DateTime dt2 = DateTime.Now;
            // Declares two grid columns over DLR_CODE and DLR_SHORT_NAME for BindControl to use.
            lyFlexGrid1.Tag = "专营店编码:DLR_CODE:true:left:200:true,专营店名称:DLR_SHORT_NAME:true:left:200:true";
            BindControl(dt, lyFlexGrid1);

            DateTime dt3 = DateTime.Now;
            // Shows the seconds for each phase separated by slashes, for example "0.5/0.02/0.1".
            lbMsg.Text = (dt1 - dt0).TotalSeconds.ToString() + "/" + (dt2 - dt1).TotalSeconds.ToString() + "/" + (dt3 - dt2).TotalSeconds.ToString();

            dataHisRecordControl1.Ctl_record = this.splitContainer2;
            dataHisRecordControl1.Form_Name = this.Name;
        }

        private void lyFlexGrid1_BeforeEdit(object sender, RowColEventArgs e)
        {
            // Gives each cell its own box name, for example row 3, column 1 gives "LYTextBox_3_1".
            // The name is used to find a box that was created earlier.
            string tbxName = "LYTextBox_" + e.Row + "_" + e.Col;
            // Only column 1 below header row 0 gets an overlay. Other cells edit normally.
            if (e.Col == 1 && e.Row > 0)
            {
                // Scroll bars are hidden and the grid is greyed while the overlay is shown.
                // tbx_LostFocus restores both.
                lyFlexGrid1.ScrollBars = ScrollBars.None;
                lyFlexGrid1.BackColor = System.Drawing.Color.LightGray;
                // Reuses the existing box: it copies the current cell value, shows the box, moves
                // it to the cell rectangle and focuses it.
                if (lyFlexGrid1.Controls.ContainsKey(tbxName))
                {
                    lyFlexGrid1.Controls[tbxName].Text = lyFlexGrid1[e.Row, e.Col].ToString();
                    lyFlexGrid1.Controls[tbxName].Visible = true;

                    System.Drawing.Rectangle r = lyFlexGrid1.GetCellRect(e.Row, e.Col, false);
                    lyFlexGrid1.Controls[tbxName].Bounds = r;
                    lyFlexGrid1.Controls[tbxName].Focus();

                }
                else
                {
                    // The first edit of a cell creates its box with the shared autocomplete list
                    // and the lost-focus handler.
                    TextBox tbx = new TextBox();
                    tbx.Name = tbxName;
                    tbx.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                    tbx.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    tbx.AutoCompleteCustomSource = ilist;
                    tbx.Text = lyFlexGrid1[e.Row, 1].ToString();
                    tbx.LostFocus += new EventHandler(tbx_LostFocus);
                    tbx.TabIndex = lyFlexGrid1.TabIndex - 1;//设置同Grid控件同级,解决Enter切焦点问题
                    // The box is wrapped in a HostedControl with the grid, the row and column 1,
                    // and its position is updated before the box is focused.
                    HostedControl myHc = new HostedControl(lyFlexGrid1, tbx, e.Row, 1);
                    myHc.UpdatePosition();
                    // Stores "row,col", for example "3,1", which tbx_LostFocus splits to find the
                    // cell it writes back to.
                    tbx.Tag = e.Row + "," + e.Col; ;
                    tbx.Focus();
                }


            }
        }

        /// <summary>
        /// Undoes the greying and scroll-bar hiding and hides the box. It then parses the Tag, for
        /// example "3,1", and writes the box text into lyFlexGrid1[3,1].
        /// </summary>
        void tbx_LostFocus(object sender, EventArgs e)
        {
            lyFlexGrid1.BackColor = System.Drawing.Color.Empty;
            lyFlexGrid1.ScrollBars = ScrollBars.Both;
            Control ctl = (Control)sender;
            ctl.Visible = false;
            string[] strRowCol = ctl.Tag.ToString().Split(',');
            lyFlexGrid1[Convert.ToInt32(strRowCol[0]), Convert.ToInt32(strRowCol[1])] = ctl.Text;
            lyFlexGrid1.Enabled = true;
        }

        private void lyFlexGrid1_ChangeEdit(object sender, EventArgs e)
        {
        }

        private void lyFlexGrid1_AfterEdit(object sender, RowColEventArgs e)
        {
        }

        private void lyButton5_Click(object sender, EventArgs e)
        {

        }

        private void lyButton5_Click_1(object sender, EventArgs e)
        {
            // The waiting box runs the delegate, which sleeps 10 seconds and then sets
            // lyTextBox10. The other arguments are passed to the waiting box as given.
            CYVATRA_WaitingBox box = new CYVATRA_WaitingBox(delegate(object obj, EventArgs args)
            {
                Thread.Sleep(10000);
                lyTextBox10.Text = "TEST";
            }, 5, "Please Wait...", false, false);
            box.ShowDialog(this);
            // Message is read after the dialog closes. A null or empty message shows nothing.
            string message = box.Message;
            if (!string.IsNullOrEmpty(message))
                MessageBox.Show(message);
        }

        private void lyButton7_Click(object sender, EventArgs e)
        {
            // Same pattern with a 5-second delay and the default waiting-box options, and its
            // message is not checked.
            CYVATRA_WaitingBox box = new CYVATRA_WaitingBox(delegate(object obj, EventArgs args)
            {
                Thread.Sleep(5000);
                lyTextBox10.Text = "TEST";
            });
            box.ShowDialog(this);


        }

        /// <summary>
        /// Blocks the calling thread for 3000 ms.
        /// </summary>
        private void stops()
        {
            Thread.Sleep(3000);
        }

    }
}
