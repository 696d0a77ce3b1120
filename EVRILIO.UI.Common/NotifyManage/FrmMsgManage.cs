/*
 * Builds a message query screen: on load it fills the two filter comboboxes from in-memory tables
 * and defines the grid columns. The query button gathers the filters into dicPageKey, sets the
 * pager back to page 1, installs PageDataQuery as the pager's data callback and binds.
 * PageDataQuery adds paging keys to the same dictionary and calls INotifyManage.GetALLMsg, so the
 * filters from the last query stay in force on every page change. After each bind or page change,
 * grid columns 9 and 10 get icons, and clicking them opens the read details or resends the
 * message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common.NotifyManage;
using EVRILIO.Tools;
using EVRILIO.UI.Common.Dialog;

namespace EVRILIO.UI.Common.NotifyManage
{
    public partial class FrmMsgManage : CYVATRA_BaseForm
    {
        /// <summary>
        /// 页面传入 key
        /// </summary>
        private IDictionary<string, object> dicPageKey = new Dictionary<string, object>();

        /// <summary>
        /// Constructor
        /// </summary>
        public FrmMsgManage()
        {
            InitializeComponent();
        }

        private void FrmMsgManage_Load(object sender, EventArgs e)
        {
            //绑定消息类型
            DataTable dt = new DataTable();
            // The VALUE entries are strings, and the selected one is passed on as the TYPE or
            // SENDED filter. ConditionQuery ignores index 0, treating it as the "请选择" entry passed
            // to BindCombox.
            dt.Columns.Add("NAME");
            dt.Columns.Add("VALUE");
            dt.Rows.Add(new object[] { "PC消息", "0" });
            dt.Rows.Add(new object[] { "短信", "1" });
            dt.Rows.Add(new object[] { "邮件", "2" });
            lyCombox21.DisplayMember = "NAME";
            lyCombox21.ValueMember = "VALUE";
            this.BindCombox(lyCombox21, dt, true, "请选择");

            //是否已发送
            DataTable dt1 = new DataTable();
            dt1.Columns.Add("NAME");
            dt1.Columns.Add("VALUE");
            dt1.Rows.Add(new object[] { "是", "1" });
            dt1.Rows.Add(new object[] { "否", "0" });
            lyCombox22.DisplayMember = "NAME";
            lyCombox22.ValueMember = "VALUE";
            this.BindCombox(lyCombox22, dt1, true, "请选择");

            // The order here fixes the grid indexes used elsewhere: from column 1, msg_id is 1,
            // send_type is 2, and so on up to READ at 9 and reSend at 10. Inserting or moving a
            // column breaks the hard-coded indexes in the click handler and in the icon loops.
            lyFlexGrid1.NewColumnDefinition()
                .AddColumn("消息ID", "msg_id", FlexGridTextAlignment.Center, 100, false, false, "")
                .AddColumn("类型", "send_type", FlexGridTextAlignment.Center, 100, false, false, "")
                .AddColumn("标题", "msg_title", FlexGridTextAlignment.Center, 400, false, true, "")
                .AddColumn("消息类型", "type", FlexGridTextAlignment.Center, 100, false, true, "")
                .AddColumn("是否已发送", "dFlag", FlexGridTextAlignment.Center, 100, false, true, "")
                .AddColumn("发送人", "emp_name", FlexGridTextAlignment.Center, 100, false, true, "")
                .AddColumn("发送日期", "send_date", FlexGridTextAlignment.Center, 100, false, true, "")
                .AddColumn("阅读次数", "count", FlexGridTextAlignment.Right, 100, false, true, "")
                .AddColumn("阅读明细", "READ", FlexGridTextAlignment.Center, 75, false, true, "")
                .AddColumn("操作", "reSend", FlexGridTextAlignment.Center, 75, false, true, "");

            //画grid
            this.lyFlexGrid1.Bind(null);
        }

        private void lyButton1_Click(object sender, EventArgs e)
        {
            ConditionQuery();
        }

        private void ConditionQuery()
        {
            try
            {
                // Cleared first because keys are only added for filled-in filters, so a filter
                // emptied since the last query must not linger.
                dicPageKey.Clear();
                if (this.lyTextBox21.Text != string.Empty) dicPageKey["TITLE"] = this.lyTextBox21.Text;
                if (this.lyCombox21.SelectedIndex > 0) dicPageKey["TYPE"] = this.lyCombox21.SelectedValue;
                // The value is cast to DateTime only when the text is non-empty, and sent as
                // "yyyy-MM-dd HH:mm:ss" text.
                if (this.lyDateEdit21.Text != string.Empty) dicPageKey["BEGINDATE"] = ((DateTime)this.lyDateEdit21.Value).ToString("yyyy-MM-dd HH:mm:ss");
                if (this.lyDateEdit22.Text != string.Empty) dicPageKey["ENDDATE"] = ((DateTime)this.lyDateEdit22.Value).ToString("yyyy-MM-dd HH:mm:ss");
                if (this.lyCombox22.SelectedIndex > 0) dicPageKey["SENDED"] = this.lyCombox22.SelectedValue;
                if (this.lySelectWindow1.Value != null) dicPageKey["CREATOR"] = this.lySelectWindow1.Value;

                // Starting at page 1 keeps a new filter from opening on a page number left over
                // from an earlier result.
                this.lyGridPager1.CurrentPageNumer = 1;
                lyGridPager1.PageDataQuery = new PageDataQueryHandler(PageDataQuery);
                this.lyGridPager1.BindGrid();
                // Row 0 is the header, so the loop starts at 1. Image 0 ("查看明细.png") goes in the
                // READ column and image 1 ("重新发送.png") in the reSend column.
                for (int i = 1; i < this.lyFlexGrid1.Rows.Count; i++)
                {
                    this.lyFlexGrid1.SetCellImage(i, 9, imageList1.Images[0]);
                    this.lyFlexGrid1.SetCellImage(i, 10, imageList1.Images[1]);
                } 
            }
            catch(Exception ex)
            {
                // Any failure while collecting filters or binding is reported in a message box.
                CYVATRA_FrmMsgBox.Show("查询失败：" + ex.Message, "信息提示", "");
            }
        }
        /// <summary>
        /// 查询数据委托函数
        /// </summary>
        /// <returns></returns>
        private IDictionary<string, object> PageDataQuery()
        {
            //添加（每页显示条数/当前需取页编号/唯一标识码/用户ID）
            this.dicPageKey[StaticConstant.PAGE_NUM] = this.lyGridPager1.PageSize.ToString();
            // The paging keys are rewritten on each call, so the pager's current page and size are
            // read at the moment it asks for data. Filter keys from ConditionQuery are kept.
            this.dicPageKey[StaticConstant.PAGE_NO] = this.lyGridPager1.CurrentPageNumer.ToString();
            this.dicPageKey[StaticConstant.UNIQUE_FLAG] = this.lyButton1.Guid;
            this.dicPageKey["EMP_ID"] = UserBusiInfo.EMP_ID;

            INotifyManage notify = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<INotifyManage>();
            
            //分页查询数据
            IDictionary<string, object> ret = notify.GetALLMsg(this.dicPageKey);
            // The service result must hold a DataTable under "DT_RESULT". The two empty columns
            // added here match the READ and reSend grid columns, which only ever show the icons.
            DataTable dt = (DataTable)ret["DT_RESULT"];
            dt.Columns.Add("READ");
            dt.Columns.Add("reSend");
            ret["DT_RESULT"] = dt;
            return ret;
        }

        private void lyFlexGrid1_Click(object sender, EventArgs e)
        {
            string msgID=string.Empty;
            string type = string.Empty;
            switch (this.lyFlexGrid1.Col)
            {
                case 9://查看
                    // Column 1 holds msg_id and column 2 holds send_type for the clicked row,
                    // following the column order set in the load handler.
                    msgID = this.lyFlexGrid1.Rows[this.lyFlexGrid1.Row][1].ToString();
                    type = this.lyFlexGrid1.Rows[this.lyFlexGrid1.Row][2].ToString();
                    View(msgID, type);
                    break;
                case 10://重发
                    msgID = this.lyFlexGrid1.Rows[this.lyFlexGrid1.Row][1].ToString();
                    type = this.lyFlexGrid1.Rows[this.lyFlexGrid1.Row][2].ToString();
                    Resend(msgID, type);
                    break;
                default:
                    break;
            }
            
        }
        /// <summary>
        /// 查看阅读明细
        /// </summary>
        /// <param name="msgID"></param>
        /// <param name="type"></param>
        private void View(string msgID,string type)
        {
            // Opens the read list for this message as a modal dialog. Control returns here only
            // after it closes.
            FrmReadedList frm = new FrmReadedList(msgID);
            frm.ShowDialog();
        }
        /// <summary>
        /// 重新发送
        /// </summary>
        /// <param name="msgID"></param>
        /// <param name="type"></param>
        private void Resend(string msgID, string type)
        {
            INotifyManage notify = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<INotifyManage>();
            IDictionary<string, object> dic = new Dictionary<string, object>();
            dic["MSG_ID"] = msgID;
            dic["TYPE"] = type;
            // A count above zero counts as success. The query is rerun first, so the grid is
            // refreshed and back on page 1 before the message box appears.
            int count=notify.ResendMsg(dic);
            if (count > 0)
            {
                this.ConditionQuery();
                CYVATRA_FrmMsgBox.Show("发送成功", "信息提示", "");
            }
            else
            {
                CYVATRA_FrmMsgBox.Show("发送失败", "信息提示", "");
            }
        }

        private void lyGridPager1_PageChanged(object sender, EventArgs e)
        {
            // Changing the page rebinds the rows and drops the icons, so they are set again with
            // the same loop as in ConditionQuery.
            for (int i = 1; i < this.lyFlexGrid1.Rows.Count; i++)
            {
                this.lyFlexGrid1.SetCellImage(i, 9, imageList1.Images[0]);
                this.lyFlexGrid1.SetCellImage(i, 10, imageList1.Images[1]);
            }
        }

        private void lyButton2_Click(object sender, EventArgs e)
        {
            // Only the inputs are reset; dicPageKey keeps the old filters until the next query, so
            // paging still uses them.
            this.lyCombox21.SelectedIndex = 0;
            this.lyCombox22.SelectedIndex = 0;
            this.lyTextBox21.Text = string.Empty;
            this.lyDateEdit21.Reset();
            this.lyDateEdit22.Reset();
            this.lySelectWindow1.Text = string.Empty;
            this.lySelectWindow1.Value = null;
        }
        /// <summary>
        /// 打开界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lySelectWindow1_Click(object sender, EventArgs e)
        {
            // Employee selection is scoped to the current user's organisation. Once the modal
            // dialog returns, its selected ID becomes the CREATOR filter value, and the name and
            // organisation ID go to Text and Tag.
            FrmEmplyoeeSelect fes = new FrmEmplyoeeSelect(UserBusiInfo.ORG_ID, null,null, false, false);
            fes.ShowDialog();
            this.lySelectWindow1.Value = fes.selEmpID;
            this.lySelectWindow1.Text = fes.selEmpName;
            this.lySelectWindow1.Tag = fes.selOrgID;
        }

    }
}
