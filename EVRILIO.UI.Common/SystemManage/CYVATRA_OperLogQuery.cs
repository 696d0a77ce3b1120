/*
 * Shows operation log records in a paged grid, with filters for organization, user name, IP, date
 * range and a minimum execution time. Load sets the dates to the current month, defines the grid
 * columns and, if a user was preset, fills the filters and queries at once. The query button
 * points the pager at PageData, which turns the filters plus the pager's page number and size into
 * a string dictionary for the IOperLog service. Double-clicking a row opens a detail dialog.
 * Export sends the same filters without paging to GetALLOperLog and writes the rows to an Excel
 * file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using EVRILIO.Interface.Common.BaseData;
using VELTALIX.TEC.Framework.Common;
using VELTALIX.TEC.Framework.Component.Container;
using EVRILIO.Tools;
using EVRILIO.Tools.UIHelper;
using VELTALIX.Framework.Controls;


namespace EVRILIO.UI.Common.SystemManage
{
    public partial class CYVATRA_OperLogQuery : CYVATRA_BaseForm
    {
        /// <summary>
        /// Leaves query_user_name empty, so Load shows the form without running a query.
        /// </summary>
        public CYVATRA_OperLogQuery()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores a user name and IP that Load copies into the filter boxes before it queries at
        /// once.
        /// </summary>
        public CYVATRA_OperLogQuery(string user_name,string user_ip)
        {
            InitializeComponent();
            this.query_user_name = user_name;
            this.query_user_ip = user_ip;
        }
        /// <summary>
        /// Load compares this with the empty string; any other value, including null, starts the
        /// automatic query.
        /// </summary>
        private string query_user_name = "";
        private string query_user_ip = "";

        private void CYVATRA_OperLogQuery_Load(object sender, EventArgs e)
        {
            DateTime sysDate = DateTime.Now;
            // Subtracting (Day - 1) days lands on day 1 of the month: on day 15, -15 + 1 = -14
            // days gives day 1.
            this.date_starttime.Text = sysDate.AddDays(-sysDate.Day+1).ToString("yyyy-MM-dd");
            // From day 1, add a month and step back one day to reach the month's last day; in a
            // 30-day month this gives day 30.
            this.date_endtime.Text = sysDate.AddDays(-sysDate.Day + 1).AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd");
 
            // The field names must match the result columns, because the double-click handler and
            // the export read cells and headers by these names.
            this.lyFlexGrid1.NewColumnDefinition()
               .AddColumn("ID", "RUNNING_ID", FlexGridTextAlignment.CenterCenter, 100, false, false)
               .AddColumn("运行批次号", "RUNNING_NO", FlexGridTextAlignment.CenterCenter, 100, false, false)
               .AddColumn("组织名", "ORG_NAME", FlexGridTextAlignment.CenterCenter, 100, false, true)
               .AddColumn("用户名", "USER_NAME", FlexGridTextAlignment.CenterCenter, 80, false, true)
               .AddColumn("员工名", "EMP_NAME", FlexGridTextAlignment.CenterCenter, 80, false, true)

               .AddColumn("IP地址", "IP_ADDR", FlexGridTextAlignment.CenterCenter, 100, false, true)
               .AddColumn("执行时间(秒)", "EXEC_TIME", FlexGridTextAlignment.CenterCenter, 80, false, true)
               .AddColumn("开始时间", "EXEC_START_TIME", FlexGridTextAlignment.CenterCenter, 135, false, true)
               .AddColumn("结束时间", "EXEC_END_TIME", FlexGridTextAlignment.CenterCenter, 135, false, true)
               .AddColumn("操作内容", "CONTENT", FlexGridTextAlignment.CenterCenter, 300, false, true)
               ;
            this.lyFlexGrid1.Bind(null);


            if (this.query_user_name != "")
            {
                this.txt_username.Text = this.query_user_name;
                this.txt_ip_addr.Text = this.query_user_ip;
                // Runs the same path as the query button; the handler ignores its sender and
                // arguments, so nulls are passed.
                lyButton1_Click(null, null);
            }

        }


        

        #region 分页数据
        /// <summary>
        /// 分页数据
        /// </summary>
        private IDictionary<string, object> PageData()
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            // A filter key is added only when its input has text, so the service receives no key
            // for a blank filter.
            IDictionary<string, string> summyPara = DictionaryNew.CreateStringDictionary(false);
            summyPara[StaticConstant.UNIQUE_FLAG] = this.btn_query.Guid;
            if (this.txt_username.Text.Trim() != string.Empty) summyPara["QUERY_USER_NAME"] = this.txt_username.Text.Trim();
            if (this.txt_ip_addr.Text.Trim() != string.Empty) summyPara["QUERY_IP_ADDR"] = this.txt_ip_addr.Text.Trim();
            if (this.txt_org_name.Text.Trim() != string.Empty) summyPara["QUERY_ORG_NAME"] = this.txt_org_name.Text.Trim();
            // The date and seconds texts are passed untrimmed, unlike the text-box filters above.
            if (this.date_starttime.Text != string.Empty) summyPara["BEGIN_DATE"] = this.date_starttime.Text;
            if (this.date_endtime.Text != string.Empty) summyPara["END_DATE"] = this.date_endtime.Text;

            if (this.txt_seconds.Text != string.Empty) summyPara["SECOND_NUM"] = this.txt_seconds.Text;

            summyPara[StaticConstant.UNIQUE_FLAG] = this.btn_query.Guid;
            // These come from the pager, which lyButton1_Click sets to page 1 and size 30 before
            // binding.
            summyPara[StaticConstant.PAGE_NO] = this.lyGridPager1.CurrentPageNumer.ToString();
            summyPara[StaticConstant.PAGE_NUM] = this.lyGridPager1.PageSize.ToString();

            IOperLog hlep_service = ContainerContext.Container.Resolve<IOperLog>();
            result = hlep_service.GetOperLog(summyPara);
            return result;
        }
        #endregion

        private void lyButton1_Click(object sender, EventArgs e)
        {
            try
            {
                // Going back to page 1 keeps a new filter from opening on a page number left over
                // from the last query.
                this.lyGridPager1.CurrentPageNumer = 1;
                this.lyGridPager1.PageSize = 30;
                // BindGrid fetches its rows through this callback, so PageData reads the filter
                // boxes each time it is called.
                this.lyGridPager1.PageDataQuery = new PageDataQueryHandler(this.PageData);
                this.lyGridPager1.BindGrid();

            }
            catch (Exception mismatch)
            {
                // Any failure from the pager or the service is shown to the user instead of being
                // thrown further.
                MessageBox.Show(this, mismatch.Message, "温馨提示");
            }
        }

        private void lyButton2_Click(object sender, EventArgs e)
        {
            // Only the two date pickers are reset; the text filters keep their values.
            this.date_starttime.Reset();
            this.date_endtime.Reset();
        }

        private void lyFlexGrid1_DoubleClick(object sender, EventArgs e)
        {
            int sel_row = this.lyFlexGrid1.RowSel;
            // Row numbers of 0 or less are skipped, so the header row and an empty selection open
            // nothing.
            if (sel_row > 0)
            {
                string running_no = this.lyFlexGrid1[sel_row, "RUNNING_NO"].ToString();
                string content = this.lyFlexGrid1[sel_row, "CONTENT"].ToString();
                string start_time = this.lyFlexGrid1[sel_row, "EXEC_START_TIME"].ToString();
                string end_time = this.lyFlexGrid1[sel_row, "EXEC_END_TIME"].ToString();
                string exec_time = this.lyFlexGrid1[sel_row, "EXEC_TIME"].ToString();

                // Opens the detail dialog modally with the selected row's values.
                CYVATRA_Log_D frm = new CYVATRA_Log_D(running_no, start_time, end_time, exec_time, content);
                frm.ShowDialog();
            }
        }

        #region 导出用户操作日志
        private void btn_excel_Click(object sender, EventArgs e)
        {
            try
            {
                IDictionary<string, object> result_dic = new Dictionary<string, object>(); 
                IDictionary<string, string> summyPara = DictionaryNew.CreateStringDictionary(false);
                summyPara[StaticConstant.UNIQUE_FLAG] = this.btn_query.Guid;
                if (this.txt_username.Text.Trim() != string.Empty) summyPara["QUERY_USER_NAME"] = this.txt_username.Text.Trim();
                if (this.txt_ip_addr.Text.Trim() != string.Empty) summyPara["QUERY_IP_ADDR"] = this.txt_ip_addr.Text.Trim();
                if (this.txt_org_name.Text.Trim() != string.Empty) summyPara["QUERY_ORG_NAME"] = this.txt_org_name.Text.Trim();
                if (this.date_starttime.Text != string.Empty) summyPara["BEGIN_DATE"] = this.date_starttime.Text;
                if (this.date_endtime.Text != string.Empty) summyPara["END_DATE"] = this.date_endtime.Text;
                if (this.txt_seconds.Text != string.Empty) summyPara["SECOND_NUM"] = this.txt_seconds.Text;
                IOperLog hlep_service = ContainerContext.Container.Resolve<IOperLog>();
                result_dic = hlep_service.GetALLOperLog(summyPara);

                // The service result must hold a DataTable under the DT_RESULT key.
                DataTable dt_result = (DataTable)result_dic[StaticConstant.DT_RESULT];

                string file_path = TxtExtension.GetExcelFilePath("用户操作日志记录");
                // A null path ends the export without writing a file.
                if (file_path == null) return;
                // Maps result column names to the header text of the sheet; RUNNING_ID and
                // RUNNING_NO have no entry here.
                IDictionary<string, string> header_siz = new Dictionary<string, string>(); 
                header_siz["ORG_NAME"] = "所属组织";
                header_siz["USER_NAME"] = "用户名";
                header_siz["EMP_NAME"] = "员工姓名";
                header_siz["IP_ADDR"] = "IP地址";
                header_siz["EXEC_TIME"] = "执行时长";
                header_siz["EXEC_START_TIME"] = "开始时间";
                header_siz["EXEC_END_TIME"] = "结束时间";
                header_siz["CONTENT"] = "操作内容";
                // Building the helper is the last step; no method is called on it afterwards.
                var helper = new ExcelHelper2(file_path, true, dt_result, "用户操作日志记录", header_siz);

            }
            catch (Exception ex)
            {
                // Errors from the service, the cast or the file step go to the shared exception
                // dialog.
                CYVATRA_FrmMsgBox.ShowException(ex);
            }

        }
        #endregion

    }
}
