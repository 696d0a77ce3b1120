/*
 * Shows a paged grid of recorded SQL executions. On load, the date range is set to the current
 * month and the grid columns are defined. The query button resets the pager to page 1 with 30 rows
 * and gives it PageData as its data source. PageData sends the criteria to the resolved IOperLog
 * service. Reset clears the criteria group box.
 */
using VELTALIX.Framework.Controls;
using VELTALIX.TEC.Framework.Component.Container;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EVRILIO.UI.Common.SystemManage
{
    /// <summary>
    /// 系统SQL运行记录查询
    /// </summary>
    public partial class CYVATRA_SysSqlExecInfo : CYVATRA_BaseForm
    {
        public CYVATRA_SysSqlExecInfo()
        {
            InitializeComponent();
           
        }

        private void CYVATRA_SysSqlExecInfo_Load(object sender, EventArgs e)
        {
            DateTime date = DateTime.Now;
            // Moves back to the first day of the current month by subtracting Day minus 1 days:
            // day 17 minus 16 days gives day 1.
            date_starttime.Text = date.AddDays(-date.Day + 1).ToString("yyyy-MM-dd");
            // Takes the first day, adds one month and subtracts one day to get the month's last
            // day, which works for 28-, 30- and 31-day months.
            date_endtime.Text = date.AddDays(-date.Day + 1).AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd");

            lyFlexGrid1
                .NewColumnDefinition()
                .AddColumn("执行时间(秒)", "EXEC_TIME", FlexGridTextAlignment.Center, 80, false, true, "")
                .AddColumn("开始时间", "EXEC_START_TIME", FlexGridTextAlignment.Center, 135, false, true, "")
                .AddColumn("结束时间", "EXEC_END_TIME", FlexGridTextAlignment.Center, 135, false, true, "")
                .AddColumn("SQL语句", "EXEC_INFO", FlexGridTextAlignment.Center, 300, false, true, "")
                .AddColumn("用户操作信息", "OPER_INFO", FlexGridTextAlignment.Center, 300, false, true, "");

            // Binding null shows the empty column layout before any query runs.
            lyFlexGrid1.Bind(null);
        }

        private void btn_query_Click(object sender, EventArgs e)
        {
            try
            {
                // Restarting at page 1 keeps a new filter from holding an earlier page number.
                lyGridPager1.CurrentPageNumer = 1;
                lyGridPager1.PageSize = 30;
                lyGridPager1.PageDataQuery = this.PageData;
                lyGridPager1.BindGrid();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "温馨提示");
            }
        }

        /// <summary>
        /// 分页查询操作
        /// </summary>
        /// <returns></returns>
        private IDictionary<string, object> PageData()
        {
            IDictionary<string, object> map = new Dictionary<string, object>();
            //设置查询参数
            var dic = EVRILIO.Tools.UIHelper.DictionaryNew.CreateStringDictionary(false);
            dic[EVRILIO.Tools.StaticConstant.UNIQUE_FLAG] = btn_query.Guid;
            // Empty fields are left out of the parameters instead of being sent as empty strings.
            if (date_starttime.Text != string.Empty)
                dic["BEGIN_DATE"] = date_starttime.Text;
            if (date_endtime.Text != string.Empty)
                dic["END_DATE"] = date_endtime.Text;
            if (txt_seconds.Text != string.Empty)
                dic["SECOND_NUM"] = txt_seconds.Text;

            // Page number and size are read from the pager at call time, so each page request
            // carries the pager's current values.
            dic[EVRILIO.Tools.StaticConstant.PAGE_NO] = lyGridPager1.CurrentPageNumer.ToString();
            dic[EVRILIO.Tools.StaticConstant.PAGE_NUM] = lyGridPager1.PageSize.ToString();

            EVRILIO.Interface.Common.BaseData.IOperLog iOPERator = ContainerContext.Container.Resolve<EVRILIO.Interface.Common.BaseData.IOperLog>();
            map = iOPERator.QuerySysSqlExecInfo(dic);
            return map;
        }

        private void btn_reset_Click(object sender, EventArgs e)
        {
            lyGroupBox1.Reset();
        }
    }
}
