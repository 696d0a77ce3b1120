/*
 * Searches the log of automatic sends and shows the results page by page. On load, the grid
 * columns are defined and Grid_Query is handed to the pager as its data callback. Then the type,
 * frequency and module combos are filled: the first two from fixed tables, the modules from the
 * file-upload config service. The query button checks the date range, moves the pager back to page
 * one and asks it to rebind. Grid_Query reads the filter controls and pager state afresh on each
 * call and passes them to the lazily resolved IAutoSend service.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common.FileUpLoad;
using EVRILIO.Interface.Common.NotifyManage;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework.Component.Container;
using VELTALIX.TEC.Public.Common;
using UIHelper = EVRILIO.Tools.UIHelper;

namespace EVRILIO.UI.Common.NotifyManage
{
    public partial class FrmAutoSendLog : CYVATRA_BaseForm
    {
        // FileUpLoadConfig
        IFileUpLoadConfig iFile = ContainerContext.Container.Resolve<IFileUpLoadConfig>();
        public FrmAutoSendLog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 接口
        /// </summary>
        private IAutoSend _instance;

        public IAutoSend Instance
        {
            get
            {
                // Resolved from the container only on first access and cached in _instance, so
                // every later query reuses the same service object.
                _instance = _instance == null ? ContainerContext.Container.Resolve<IAutoSend>() : _instance;
                return _instance;
            }
        }

        /// <summary>
        /// grid初始化方法
        /// </summary>
        private void Grid_Init()
        {
            //添加显示列
            this.lyFlexGrid1.NewColumnDefinition()
                .AddColumn("配置编码", "CONFIG_CODE", FlexGridTextAlignment.LeftCenter, 100, false, true)
                .AddColumn("配置名称", "CONFIG_NAME", FlexGridTextAlignment.LeftCenter, 100, false, true)
                .AddColumn("相关模块", "MODULE_N", FlexGridTextAlignment.CenterCenter, 70, false, true)
                .AddColumn("类型", "SEND_TYPE_N", FlexGridTextAlignment.CenterCenter, 70, false, true)
                .AddColumn("频次", "SEND_FREQUENCY_N", FlexGridTextAlignment.CenterCenter, 60, false, true)
                .AddColumn("收件人", "RECEIVER", FlexGridTextAlignment.LeftCenter, 100, false, true)
                .AddColumn("手机", "MOBILE", FlexGridTextAlignment.CenterCenter, 100, false, true)
                .AddColumn("邮箱", "EMAIL", FlexGridTextAlignment.LeftCenter, 170, false, true)
                .AddColumn("发送时间", "SEND_TIME", FlexGridTextAlignment.CenterCenter, 150, false, true)
                .AddColumn("状态", "STATUS_N", FlexGridTextAlignment.CenterCenter, 100, false, true);
            //初始化表格
            lyFlexGrid1.Bind(null);
            // The pager gets a delegate rather than data, so each page change rebuilds the filters
            // from whatever the controls hold at that moment.
            this.lyGridPager1.PageDataQuery = this.Grid_Query;
        }

        /// <summary>
        /// 绑定类型、频次和相关模块
        /// </summary>
        private void Data_Bind()
        {
            DataTable dtSendType = new DataTable();
            dtSendType.Columns.Add("val");
            dtSendType.Columns.Add("text");

            // Clone copies the val/text columns but no rows, matching the ValueMember "val" and
            // DisplayMember "text" the designer sets on combType and combFrequency.
            DataTable dtFrequency = dtSendType.Clone();
            DataTable dtModule;

            // Columns added by name only are string-typed, so these codes reach the query as the
            // strings "0", "1" and "2".
            dtSendType.Rows.Add("0", "PC消息");
            dtSendType.Rows.Add("1", "邮件");
            dtSendType.Rows.Add("2", "短信");

            dtFrequency.Rows.Add("0", "年");
            dtFrequency.Rows.Add("1", "月");
            dtFrequency.Rows.Add("2", "日");
            dtFrequency.Rows.Add("3", "周");
            dtFrequency.Rows.Add("4", "一次");

            // combModule uses DisplayMember "name" and ValueMember "code", so the table stored
            // under "相关模块" must carry those columns.
            IDictionary<string, object> dicCol = UIHelper.DictionaryNew.CreateObjectDictionary(false);
            IDictionary<string, object> dicResult = iFile.InitFormInfo(dicCol);
            dtModule = (DataTable)dicResult["相关模块"];

            BindCombox(combType, dtSendType, true, "全部");
            BindCombox(combFrequency, dtFrequency, true, "全部");
            BindCombox(combModule, dtModule, true, "全部");
        }

        /// <summary>
        /// 查询日志
        /// </summary>
        private IDictionary<string, object> Grid_Query()
        {
            IDictionary<string, object> param = UIHelper.DictionaryNew.CreateObjectDictionary(false);
            param["CONFIG_CODE"] = this.txtConfigCode.Text.Trim();
            param["CONFIG_NAME"] = this.txtConfigName.Text.Trim();
            param["SEND_TYPE"] = this.combType.SelectedValue;
            param["SEND_FREQUENCY"] = this.combFrequency.SelectedValue;
            param["MODULE_CODE"] = this.combModule.SelectedValue;
            // Dates are sent as the edit boxes' raw text, so an empty box sends an empty string
            // rather than a null.
            param["DTFROM"] = this.dtFrom.Text;
            param["DTTO"] = this.dtTo.Text;
            // Paging comes from the pager itself, which makes the current page number part of
            // every query.
            param[StaticConstant.PAGE_NO] = this.lyGridPager1.CurrentPageNumer;
            param[StaticConstant.PAGE_NUM] = this.lyGridPager1.PageSize;
            return this.Instance.QuerySendLog(param);
        }

        #region 事件
        /// <summary>
        /// 重置按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReset_Click(object sender, EventArgs e)
        {
            this.lyGroupBox1.Reset();
        }

        /// <summary>
        /// 查询按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            // The range is checked only when both boxes hold text. A start of the 5th and an end
            // of the 1st give TotalDays of 4, which is above 0, so a message is shown and nothing
            // is queried. Equal dates give 0 and pass. DateTime.Parse throws if either text does
            // not parse.
            if (!this.dtFrom.Text.Equals(string.Empty) && !this.dtTo.Text.Equals(string.Empty) && (DateTime.Parse(this.dtFrom.Text) - DateTime.Parse(this.dtTo.Text)).TotalDays > 0)
            {
                CYVATRA_FrmMsgBox.Show("开始日期不能大于结束日期");
                return;
            }
            //初始为第一页
            this.lyGridPager1.CurrentPageNumer = 1;
            // The page is reset first so that a new filter does not open on a page number left
            // over from an earlier search.
            this.lyGridPager1.BindGrid();
        }

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmAutoSendLog_Load(object sender, EventArgs e)
        {
            Grid_Init();
            Data_Bind();
        }
        #endregion
    }
}
