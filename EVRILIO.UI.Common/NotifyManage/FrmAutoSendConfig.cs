/*
 * Lets a user search, edit and create automatic notification configurations through a paged grid
 * and an editing panel. On load the grid columns and combo boxes are set up, and the pager is
 * handed Data_Query, which sends the search filters to IAutoSend.QueryConfig for each page.
 * Double-clicking a grid row copies its values and receivers into the editor and keeps the row in
 * editingRow. Save and Send both read editingRow: Save uses it to choose between updating that
 * configuration and creating a new one. The Save button is disabled whenever the SQL text changes,
 * and is enabled again by loading a row or by a passing SQL check.
 */
#region using

using C1.Win.C1FlexGrid;
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common.FileUpLoad;
using EVRILIO.Interface.Common.NotifyManage;
using EVRILIO.Tools;
using EVRILIO.Tools.UIHelper;
using VELTALIX.TEC.Framework.Component.Container;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

#endregion using

namespace EVRILIO.UI.Common.NotifyManage
{
    public partial class FrmAutoSendConfig : CYVATRA_BaseForm
    {
        /// <summary>
        /// Holds the grid row last loaded by double-click. When it is null, Save sends no CONFIG_ID
        /// and sets SENDED_TIMES to 0, and Send refuses to run.
        /// </summary>
        private DataRow editingRow;
        private readonly INotifyManage notifymgr = ContainerContext.Container.Resolve<INotifyManage>();
        /// <summary>
        /// Used only by Data_Bind, to fetch the module list for combModule.
        /// </summary>
        private readonly IFileUpLoadConfig iFile = ContainerContext.Container.Resolve<IFileUpLoadConfig>();
        private IAutoSend _instance;

        public FrmAutoSendConfig()
        {
            InitializeComponent();
        }

        public IAutoSend Instance
        {
            get
            {
                // Resolves IAutoSend from the container on first access and reuses that instance
                // afterwards.
                if (_instance == null)
                    _instance = ContainerContext.Container.Resolve<IAutoSend>();
                return _instance;
            }
        }

        /// <summary>
        /// Grid_Init
        /// </summary>
        private void Grid_Init()
        {
            // Coded fields appear twice, once as the raw code column (MODULE_CODE, SEND_TYPE,
            // SEND_FREQUENCY, IS_ENABLE) and once as an _N column, so double-click can put the raw
            // codes back into the editor combos.
            lyFlexGrid1.NewColumnDefinition()
                .AddColumn("CONFIG_ID", "CONFIG_ID", FlexGridTextAlignment.LeftCenter, 100, false, false, "")
                .AddColumn("配置编码", "CONFIG_CODE", FlexGridTextAlignment.LeftCenter, 100, false, true)
                .AddColumn("配置名称", "CONFIG_NAME", FlexGridTextAlignment.LeftCenter, 100, false, true)
                .AddColumn("相关模块", "MODULE_CODE", FlexGridTextAlignment.LeftCenter, 100, false, false, "")
                .AddColumn("相关模块", "MODULE_N", FlexGridTextAlignment.CenterCenter, 100, false, true)
                .AddColumn("类型", "SEND_TYPE", FlexGridTextAlignment.LeftCenter, 100, false, false, "")
                .AddColumn("类型", "SEND_TYPE_N", FlexGridTextAlignment.CenterCenter, 100, false, true)
                .AddColumn("频次", "SEND_FREQUENCY", FlexGridTextAlignment.LeftCenter, 100, false, false, "")
                .AddColumn("频次", "SEND_FREQUENCY_N", FlexGridTextAlignment.CenterCenter, 100, false, true)
                .AddColumn("开始发送时间", "SEND_TIME_SPAN", FlexGridTextAlignment.CenterCenter, 100, false, true)
                .AddColumn("是否启用", "IS_ENABLE", FlexGridTextAlignment.LeftCenter, 100, false, false, "")
                .AddColumn("是否启用", "IS_ENABLE_N", FlexGridTextAlignment.CenterCenter, 100, false, true)
                .AddColumn("SQL", "SQL_CONTENT", FlexGridTextAlignment.LeftCenter, 100, false, true)
                .AddColumn("UPDATE_CONTROL_ID", "UPDATE_CONTROL_ID", FlexGridTextAlignment.LeftCenter, 100, false, false, "");
            lyFlexGrid1.Bind();

            // Gives the pager Data_Query as its callback for fetching a page.
            lyGridPager1.PageDataQuery = Data_Query;
        }

        /// <summary>
        /// Data_Query
        /// </summary>
        private IDictionary<string, object> Data_Query()
        {
            // Combines the search filters with the pager's current page number and page size into
            // one parameter set for QueryConfig.
            var parameters = DictionaryNew.CreateObjectDictionary(false);
            parameters["CONFIG_CODE"] = txtConfigCode.Text.Trim();
            parameters["CONFIG_NAME"] = txtConfigName.Text.Trim();
            parameters["SEND_TYPE"] = combType.SelectedValue;
            parameters["SEND_FREQUENCY"] = combFrequency.SelectedValue;
            parameters[StaticConstant.PAGE_NO] = this.lyGridPager1.CurrentPageNumer;
            parameters[StaticConstant.PAGE_NUM] = this.lyGridPager1.PageSize;
            return Instance.QueryConfig(parameters);
        }

        /// <summary>
        /// Data_Bind
        /// </summary>
        private void Data_Bind()
        {
            //PC消息、邮件、短信
            var typeSource = new DataTable();
            typeSource.Columns.Add("val");
            typeSource.Columns.Add("text");
            // typeSource only supplies the val/text schema; each list is a Clone of it, which
            // copies the columns but no rows.
            var typeSourceDt = typeSource.Clone();

            // Send type codes are 0 for PC message, 1 for email and 2 for SMS. swReceiver_Click
            // compares the displayed text PC消息, not the code.
            typeSourceDt.Rows.Add("0", "PC消息");
            typeSourceDt.Rows.Add("1", "邮件");
            typeSourceDt.Rows.Add("2", "短信");
            //频次：年、月、日、周
            var frequencyDt = typeSource.Clone();
            // Frequency codes are 0 for year, 1 for month, 2 for day and 3 for week. The editor
            // logic checks the texts 年, 月, 日 and 周, so these texts must stay as they are.
            frequencyDt.Rows.Add("0", "年");
            frequencyDt.Rows.Add("1", "月");
            frequencyDt.Rows.Add("2", "日");
            frequencyDt.Rows.Add("3", "周");
            //周
            var weekDt = typeSource.Clone();
            // Each weekday name is three characters long, which the double-click loader relies on
            // when it splits SEND_TIME_SPAN with Substring(0, 3).
            weekDt.Rows.Add("1", "星期一");
            weekDt.Rows.Add("2", "星期二");
            weekDt.Rows.Add("3", "星期三");
            weekDt.Rows.Add("4", "星期四");
            weekDt.Rows.Add("5", "星期五");
            weekDt.Rows.Add("6", "星期六");
            weekDt.Rows.Add("7", "星期日");
            var parameters = DictionaryNew.CreateObjectDictionary(false);
            // InitFormInfo returns a dictionary whose 相关模块 entry is cast to the module DataTable.
            var result = iFile.InitFormInfo(parameters);
            //相关模块
            var moduleDt = (DataTable)result["相关模块"];
            var enabledDt = new DataTable();
            enabledDt.Columns.Add("val");
            enabledDt.Columns.Add("text");
            enabledDt.Rows.Add("1", "启用");
            enabledDt.Rows.Add("0", "禁用");

            BindCombox(combType, typeSourceDt, true, "全部");
            BindCombox(combType2, typeSourceDt, false, "全部");
            BindCombox(combFrequency, frequencyDt, true, "全部");
            BindCombox(combFrequency2, frequencyDt, false, "全部");
            BindCombox(combModule, moduleDt, false, "全部");
            BindCombox(combSendTime, weekDt, false, "全部");
            BindCombox(combEnabled, enabledDt, false, "全部");
        }
        #region 事件 +

        /// <summary>
        /// 窗体加载
        /// </summary>
        private void FrmAutoSendConfig_Load(object sender, EventArgs e)
        {
            Grid_Init();
            Data_Bind();
            dtSendTime.Dock = combSendTime.Dock = DockStyle.Fill;
            combSendTime.Dock = dtWeek.Dock = DockStyle.Left;
        }

        /// <summary>
        /// 查询按钮点击
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            // Resets to page 1 so that a new filter is shown from its first page.
            lyGridPager1.CurrentPageNumer = 1;
            lyGridPager1.BindGrid();
        }

        /// <summary>
        /// flex行双击
        /// </summary>
        private void lyFlexGrid1_DoubleClick(object sender, EventArgs e)
        {
            // Row 0 is treated as the header, so the data row index is RowSel - 1; for example,
            // selecting grid row 3 reads FetchData row 2.
            if (lyFlexGrid1.RowSel <= 0) return;
            var row = lyFlexGrid1.FetchData().Rows[lyFlexGrid1.RowSel - 1];
            txtConfigCode2.Text = row["CONFIG_CODE"].ToString();
            txtConfigName2.Text = row["CONFIG_NAME"].ToString();
            combModule.SelectedValue = row["MODULE_CODE"].ToString();
            combType2.SelectedValue = row["SEND_TYPE"].ToString();
            combFrequency2.SelectedValue = row["SEND_FREQUENCY"].ToString();
            combEnabled.SelectedValue = row["IS_ENABLE"].ToString();
            // Yearly, monthly and daily configs keep the whole send time in one date picker
            // string.
            if (combFrequency2.SelectedText.Equals("年") || combFrequency2.SelectedText.Equals("月") || combFrequency2.SelectedText.Equals("日"))
                dtSendTime.Text = row["SEND_TIME_SPAN"].ToString();
            if (combFrequency2.SelectedText.Equals("周"))
            {
                // Weekly spans are stored as the weekday, a space and then the time, e.g. "星期三
                // 08:30". The first three characters give the weekday, and the rest, starting with
                // the space, goes to dtWeek.
                combSendTime.Text = row["SEND_TIME_SPAN"].ToString().Substring(0, 3);
                dtWeek.Text = row["SEND_TIME_SPAN"].ToString().Substring(3);
            }
            var parameters = DictionaryNew.CreateObjectDictionary(false);
            parameters["CONFIG_ID"] = row["CONFIG_ID"];
            // Receivers are loaded separately by CONFIG_ID. Their RECEIVER names, joined with
            // commas, become the display text, and the table itself is kept as the value that Save
            // sends.
            var dt = Instance.QueryReceivers(parameters).SafeGet(StaticConstant.DT_RESULT) as DataTable;
            swReceiver.Text = string.Join(",", dt.AsEnumerable().Select(r => r["RECEIVER"].ToString()).ToArray());
            swReceiver.Value = dt;
            txtSQL.Text = row["SQL_CONTENT"].ToString();
            // Setting txtSQL.Text above fires txtSQL_TextChanged, which disables Save. Enabling it
            // here, after that, lets a loaded row be saved without checking its SQL again.
            editingRow = row;
            btnSave.Enabled = true;
        }

        /// <summary>
        /// 重置2按钮点击
        /// </summary>
        private void btnReset2_Click(object sender, EventArgs e)
        {
            // Clearing editingRow makes the next save create a new configuration.
            lyGroupBox3.Reset();
            editingRow = null;
        }

        /// <summary>
        /// 保存 +
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Checks run in order: required controls, then receivers, then send time. Each failure
            // shows a message and stops before any service call.
            if (!VerifyControls(true, lyGroupBox3)) return;
            if (swReceiver.Value == null)
            {
                CYVATRA_FrmMsgBox.Show("收件人不能为空", "信息提示");
                return;
            }
            var parameters = DictionaryNew.CreateObjectDictionary(false);
            // For 年/月/日 the picker text is stored as it is; for 周 it is the weekday text plus a
            // space plus the time, the form the double-click loader splits.
            if (combFrequency2.SelectedText.Equals("年") || combFrequency2.SelectedText.Equals("月") || combFrequency2.SelectedText.Equals("日"))
                parameters["SEND_TIME_SPAN"] = dtSendTime.Text;
            if (combFrequency2.SelectedText.Equals("周"))
                parameters["SEND_TIME_SPAN"] = combSendTime.Text + " " + dtWeek.Text;
            // A weekly span is never empty because of its space (even "星期一 " has text), so the
            // separate dtWeek test is what catches a missing time.
            if (parameters["SEND_TIME_SPAN"].ToString().Equals(string.Empty) || (combFrequency2.SelectedText.Equals("周") && dtWeek.Text.Equals(string.Empty)))
            {
                CYVATRA_FrmMsgBox.Show("发送时间不能为空", "信息提示");
                return;
            }
            parameters["CONFIG_CODE"] = txtConfigCode2.Text.Trim();
            parameters["CONFIG_NAME"] = txtConfigName2.Text.Trim();
            parameters["MODULE_CODE"] = combModule.SelectedValue;
            parameters["SEND_TYPE"] = combType2.SelectedValue;
            parameters["SEND_FREQUENCY"] = combFrequency2.SelectedValue;
            parameters["MODIFIER"] = UserBusiInfo.USER_ID;
            parameters["RECEIVERS"] = swReceiver.Value;
            parameters["SQL_CONTENT"] = txtSQL.Text.Trim();
            parameters["CREATOR"] = UserBusiInfo.USER_ID;
            parameters["IS_ENABLE"] = combEnabled.SelectedValue;
            // New configs start with SENDED_TIMES 0. Edits carry CONFIG_ID and UPDATE_CONTROL_ID
            // from the loaded row, so UpdateConfig handles both cases.
            if (editingRow == null)
            {
                parameters["SENDED_TIMES"] = 0;
            }
            else
            {
                parameters["CONFIG_ID"] = editingRow["CONFIG_ID"];
                parameters["UPDATE_CONTROL_ID"] = editingRow["UPDATE_CONTROL_ID"];
            }
            // The code-uniqueness check receives the full parameter set, including CONFIG_ID when
            // editing. It runs before UpdateConfig is called.
            var exist = Instance.ConfigCodeExist(parameters);
            if (exist)
            {
                CYVATRA_FrmMsgBox.Show("配置编码已经存在", "信息提示");
                return;
            }
            var res = Instance.UpdateConfig(parameters);
            // A positive result counts as success. The editor is then reset, which clears
            // editingRow, and the grid is queried again from page 1.
            if (res > 0)
            {
                CYVATRA_FrmMsgBox.Show("保存成功", "信息提示");
                btnReset2_Click(null, null);
                btnQuery_Click(null, null);
            }
            else
            {
                CYVATRA_FrmMsgBox.Show("保存失败", "信息提示");
            }
        }

        /// <summary>
        /// 重置按钮点击
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            lyGroupBox1.Reset();
        }

        private void combFrequency2_SelectedValueChanged(object sender, EventArgs e)
        {
            // Shows the single picker for 年/月/日 and the weekday combo plus dtWeek for 周.
            dtSendTime.Visible = combFrequency2.SelectedText.Equals("年") || combFrequency2.SelectedText.Equals("月") || combFrequency2.SelectedText.Equals("日");
            lblSendTime.Text = combFrequency2.SelectedText.Equals("次") ? "发送次数：" : "发送时间：";
            combSendTime.Visible = dtWeek.Visible = combFrequency2.SelectedText.Equals("周");
            if (dtSendTime.Visible)
            {
                // Each CustomFormat fixes the seconds to a literal 00; for example, a daily time
                // shows as "14:30:00".
                if (combFrequency2.SelectedText.Equals("年"))
                    dtSendTime.CustomFormat = "MM月dd日 HH:mm:00";
                if (combFrequency2.SelectedText.Equals("月"))
                    dtSendTime.CustomFormat = "dd日 HH:mm:00";
                if (combFrequency2.SelectedText.Equals("日"))
                    dtSendTime.CustomFormat = "HH:mm:00";
            }
        }

        private void swReceiver_Click(object sender, EventArgs e)
        {
            // The first argument is true for every send type except PC消息. The current receiver
            // table is passed in so the dialog starts from the existing selection.
            var frm = new FrmAutoSendReceiverSelect(!combType2.SelectedText.Equals("PC消息"), swReceiver.Value as DataTable);
            // Cancelling leaves the current receivers unchanged.
            if (frm.ShowDialog() != DialogResult.OK) return;
            swReceiver.Text = frm.SelectedNames;
            swReceiver.Value = frm.SelectedReceivers;
        }

        private void btnCheckSQL_Click(object sender, EventArgs e)
        {
            var sql = txtSQL.Text.Trim();
            var valid = false;
            try
            {
                // The SQL is actually executed, with a fresh GUID as the second argument. A
                // non-null result marks it valid, and any exception marks it invalid.
                var dt = DBHelper.ExcuteQueryResult(sql, StringHelper.GetGUID());
                if (dt != null) valid = true;
            }
            catch
            {
                valid = false;
            }
            if (valid)
            {
                CYVATRA_FrmMsgBox.Show("验证通过", "信息提示");
                // After an SQL edit, only a passing check enables Save again.
                btnSave.Enabled = true;
            }
            else
                CYVATRA_FrmMsgBox.Show("校验失败","信息提示");
        }

        private void txtSQL_TextChanged(object sender, EventArgs e)
        {
            // Any SQL edit disables Save, including the edit made when a row is loaded. Save is
            // enabled again by a passing check or by the row load itself.
            btnSave.Enabled = false;
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // Send acts on the row loaded by double-click, not on the current grid selection.
            if (editingRow == null)
            {
                CYVATRA_FrmMsgBox.Show("请先双击选择要发送的配置", "信息提示");
                return;
            }
            var parameters = DictionaryNew.CreateObjectDictionary(false);
            parameters["CONFIG_ID"] = editingRow["CONFIG_ID"];
            parameters["CREATOR"] = UserBusiInfo.USER_ID;
            parameters["MODIFIER"] = UserBusiInfo.USER_ID;
            // Writes a send log entry carrying the config id and the current user as creator and
            // modifier.
            Instance.WriteSendLog(parameters);
            MessageBox.Show("ok");
        }
        #endregion 事件 -
    }
}
