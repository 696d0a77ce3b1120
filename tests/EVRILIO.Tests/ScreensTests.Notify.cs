using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using EVRILIO.UI.Common.CacheManage;
using EVRILIO.UI.Common.Controls;
using EVRILIO.UI.Common.NotifyManage;
using EVRILIO.UI.Common.SystemManage;
using VELTALIX.Framework.Controls;
using Xunit;

namespace EVRILIO.Tests
{
    public partial class ScreensTests
    {
        [Fact]
        public void AutoSendConfigSavedIsFoundAndSentToItsReceiver()
        {
            string code = "AS" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DataTable receivers = new DataTable();
            foreach (string c in new[] { "RECEIVER", "EMP_ID", "MOBILE", "EMAIL" }) receivers.Columns.Add(c);
            receivers.Rows.Add("系统管理员", "E001", "13800000007", "a@b.c");
            using (FrmAutoSendConfig config = Open(new FrmAutoSendConfig()))
            {
                Field<Control>(config, "txtConfigCode2").Text = code;
                Field<Control>(config, "txtConfigName2").Text = "自动发送";
                Field<LYCombox2>(config, "combModule").SelectedValue = "VE";
                Field<LYCombox2>(config, "combType2").SelectedValue = "0";
                Field<LYCombox2>(config, "combFrequency2").SelectedValue = "2";
                Field<LYDateEdit2>(config, "dtSendTime").Value = new DateTime(2026, 1, 1, 8, 30, 0);
                Field<LYSelectWindow>(config, "swReceiver").Value = receivers;
                Field<Control>(config, "txtSQL").Text = "select 1 from dual";
                Click(config, "btnSave_Click");
                Assert.Equal(new[] { "保存成功" }, messages);

                Field<Control>(config, "txtConfigCode").Text = code;
                Click(config, "btnQuery_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(config, "lyFlexGrid1");
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("日", grid[grid.Rows.Fixed, "SEND_FREQUENCY_N"]);

                grid.Select(grid.Rows.Fixed, 1);
                Click(config, "lyFlexGrid1_DoubleClick");
                Assert.Equal("系统管理员", Field<LYSelectWindow>(config, "swReceiver").Text);
                Click(config, "btnSend_Click");
            }
            using (FrmAutoSendLog log = Open(new FrmAutoSendLog()))
            {
                Field<Control>(log, "txtConfigCode").Text = code;
                Click(log, "btnQuery_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(log, "lyFlexGrid1");
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("13800000007", grid[grid.Rows.Fixed, "MOBILE"]);
                Assert.Equal("未发送", grid[grid.Rows.Fixed, "STATUS_N"]);
            }
        }

        [Fact]
        public void NotifyTemplateSavedIsFoundAndItsCodeNotTakenTwice()
        {
            string code = "T" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
            using (FrmSysNotifyTemplateSet screen = Open(new FrmSysNotifyTemplateSet()))
            {
                for (int i = 0; i < 2; i++)
                {
                    Field<Control>(screen, "txt2_MODULE_CODE").Text = code;
                    Field<Control>(screen, "txt2_MODULE_NAME").Text = "出车通知";
                    Field<LYCombox2>(screen, "comb2_BELONGTO").SelectedValue = "SE";
                    Field<LYCombox2>(screen, "comb2_IS_ENABLE").SelectedValue = "1";
                    Field<Control>(screen, "txt2_TITLE_MODULE").Text = "出车";
                    Field<Control>(screen, "txt2_CONTENT_MODULE").Text = "尊敬的[对象]，[服务人员]已经出车";
                    Click(screen, "btn_Save_Click");
                }
                Field<Control>(screen, "txt_MODULE_CODE").Text = code;
                Click(screen, "btn_Query_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "lyFlexGrid1");
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("售后服务", grid[grid.Rows.Fixed, "BELONGTO_NAME"]);
            }
        }

        [Fact]
        public void NotifyAccountSavedIsFound()
        {
            string name = "sms" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (FrmSysNotyfyAccount screen = Open(new FrmSysNotyfyAccount()))
            {
                Field<LYCombox2>(screen, "comb2_ORG_TYPE").SelectedValue = "2";
                Field<LYSelectWindow>(screen, "sel2_ORG_CODE").Text = "S7";
                Field<LYSelectWindow>(screen, "sel2_ORG_CODE").Value = "DS7";
                Field<Control>(screen, "txt2_ORG_NAME").Text = "店";
                Field<Control>(screen, "txt2_ACCOUNT_NAME").Text = name;
                Field<Control>(screen, "txt2_PSWD").Text = "pw";
                Field<Control>(screen, "txt2_IP_ADDR").Text = "127.0.0.1";
                Field<Control>(screen, "txt2_PORT").Text = "8890";
                Field<LYCombox2>(screen, "comb2_IS_ENABLE").SelectedValue = "1";
                Click(screen, "btn_Save_Click");
                Field<Control>(screen, "txt_ACCOUNT_NAME").Text = name;
                Click(screen, "btn_Query_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "lyFlexGrid1");
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("专营店", grid[grid.Rows.Fixed, "ORG_TYPE_NAME"]);
            }
        }

        [Fact]
        public void NotifyRecipientsSavedAsANewListAreShownAgain()
        {
            string name = "名单" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string id;
            using (FrmContactInfo contacts = Open(new FrmContactInfo(string.Empty, string.Empty)))
            {
                Field<Control>(contacts, "lyTextBox21").Text = name;
                DataTable rows = (DataTable)((BindingSource)Field<C1FlexGrid>(contacts, "lyFlexGrid1").DataSource).DataSource;
                rows.Rows[0].ItemArray = new object[] { "系统管理员", "E001", "1", "13800000008", "a@b.c" };
                Click(contacts, "btn_Save_Click");
                Assert.Equal(new[] { "保存成功！" }, messages);
                id = contacts.moduleID;
            }
            using (FrmContactInfo contacts = Open(new FrmContactInfo(id, name)))
            {
                C1FlexGrid grid = Field<C1FlexGrid>(contacts, "lyFlexGrid1");
                Assert.Equal("13800000008", grid[grid.Rows.Fixed, "MOBILE"]);
                Assert.Equal("1", grid[grid.Rows.Fixed, "TYPE"]);
            }
        }

        [Fact]
        public void NotifySceneSavedIsFoundAndTakesAUserAsReceiver()
        {
            string code = "SC" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (FrmSysNotyfySet screen = Open(new FrmSysNotyfySet()))
            {
                Field<Control>(screen, "txt_SCENE_CODE2").Text = code;
                Field<Control>(screen, "txt_SCENE_Name2").Text = "交车提醒";
                Field<LYCombox2>(screen, "cbModule2").SelectedValue = "SE";
                Field<LYCombox2>(screen, "cbSendType2").SelectedValue = "1";
                Click(screen, "btnSave_Click");
                Field<Control>(screen, "txt_SCENE_CODE").Text = code;
                Click(screen, "btn_Query_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "gridSceneInfo");
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("售后服务", grid[grid.Rows.Fixed, "BELONGTO_N"]);
                Assert.Equal("短信", grid[grid.Rows.Fixed, "SEND_TYPE_N"]);

                grid.Select(grid.Rows.Fixed, 1);
                Click(screen, "gridSceneInfo_DoubleClick");
                Field<LYSelectWindow>(screen, "winReceiver").Text = "系统管理员";
                Field<LYSelectWindow>(screen, "winReceiver").Value = "E001";
                Click(screen, "btnSaveDetail_Click");
                C1FlexGrid receivers = Field<C1FlexGrid>(screen, "gridAlertObject");
                Assert.Equal(receivers.Rows.Fixed + 1, receivers.Rows.Count);
                Assert.Equal("系统管理员", receivers[receivers.Rows.Fixed, "RECEIVER_N"]);
            }
            Assert.Equal(new[] { "操作成功", "成功添加1条记录" }, messages);
        }

        [Fact]
        public void PartsNotifySceneIsRenamed()
        {
            string code = "PA" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (FrmSysNotyfySet_PA screen = Open(new FrmSysNotyfySet_PA()))
            {
                Field<Control>(screen, "txt_SCENE_CODE2").Text = code;
                Field<Control>(screen, "txt_SCENE_Name2").Text = "到货提醒";
                Click(screen, "btnSave_Click");
                Field<Control>(screen, "txt_SCENE_CODE").Text = code;
                Click(screen, "btn_Query_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "gridSceneInfo");
                grid.Select(grid.Rows.Fixed, 1);
                Click(screen, "gridSceneInfo_DoubleClick");
                Field<Control>(screen, "txt_SCENE_Name2").Text = "到货通知";
                Click(screen, "btnSave_Click");
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("到货通知", grid[grid.Rows.Fixed, "ATTRIBUTE1"]);
                Assert.Equal("备件", grid[grid.Rows.Fixed, "BELONGTO_N"]);
            }
            Assert.Equal(new[] { "操作成功", "操作成功" }, messages);
        }

        [Fact]
        public void ReminderTypesAreListedByNameWithTheirPositions()
        {
            Execute("insert into t_cyvatra_sys_position (position_id, position_code, position_name, org_realation_type) values ('PR11', 'PR11', '销售顾问', '2')");
            Execute("insert into t_cyvatra_sys_remind (remind_id, remind_content, form_name, link_id, record_method) values ('RM11', '待回访R11', 'FrmVisit', 'PR11', 'Count')");
            using (FrmSysRemind screen = Open(new FrmSysRemind()))
            {
                Field<Control>(screen, "lyTextBox26").Text = "回访R11";
                Click(screen, "lyButton4_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "lyFlexGrid1");
                Assert.Empty(messages);
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("销售顾问", grid[grid.Rows.Fixed, "name"]);
                // The position types offered are the organisation types.
                Assert.Equal("专营店", ((DataTable)Field<LYCombox2>(screen, "lyCombox24").DataSource).Select("CODE = '2'")[0]["NAME"]);
            }
        }

        [Fact]
        public void CacheCategoryIsRefreshedAndItsTimeShown()
        {
            using (FrmCacheRefresh screen = Open(new FrmCacheRefresh()))
            {
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "dataGridViewX1");
                int row = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Single(r => "品牌信息".Equals(grid[r, "TYPE_NAME"]));
                grid.Select(row, grid.Cols["OPERATION"].Index);
                Click(screen, "dataGridViewX1_Click");
                Assert.IsType<DataTable>(new EVRILIO.Caching.CacheClient().Get(EVRILIO.CacheData.CacheTypeHead.BrandInfo));
                row = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Single(r => "品牌信息".Equals(grid[r, "TYPE_NAME"]));
                Assert.NotEqual(string.Empty, Convert.ToString(grid[row, "UPDATE_TIME"]));

                // A double click shows the category's cached table.
                grid.Select(row, 1);
                Click(screen, "dataGridViewX1_DoubleClick");
            }
            Assert.Contains("FrmCacheDetail: FrmCacheDetail", messages);
        }

        [Fact]
        public void CacheServerStatsAreShown()
        {
            using (FrmCacheStats screen = Open(new FrmCacheStats()))
            {
                DataTable stats = (DataTable)Field<C1FlexGrid>(screen, "dataGridViewX1").DataSource;
                Assert.NotEmpty(stats.Select("NAME = 'curr_connections'"));
            }
        }

        [Fact]
        public void CacheRefreshPeriodIsSavedAndShownAgain()
        {
            using (FrmRefresConfig screen = Open(new FrmRefresConfig()))
            {
                DataTable periods = (DataTable)Field<C1FlexGrid>(screen, "dataGridViewX1").DataSource;
                periods.Select("Type_Name = '地区信息'")[0]["Period"] = "12";
                Click(screen, "buttonX1_Click");
            }
            using (FrmRefresConfig screen = Open(new FrmRefresConfig()))
            {
                DataTable periods = (DataTable)Field<C1FlexGrid>(screen, "dataGridViewX1").DataSource;
                Assert.Equal("12", periods.Select("Type_Name = '地区信息'")[0]["Period"]);
            }
            Assert.Equal(new[] { "设置成功" }, messages);
        }

        [Fact]
        public void CacheTestLoadsTheBaseDataFromTheCacheAndTheDatabase()
        {
            using (CYVATRA_CacheTest screen = Open(new CYVATRA_CacheTest()))
            {
                Assert.Contains("(总共)加载用时", Field<Control>(screen, "lyTextBox21").Text);
                Field<RadioButton>(screen, "lyRadioButton2").Checked = true;
                Assert.Empty(messages);
                Assert.NotEmpty(((DataTable)Field<LYCombox2>(screen, "lyCombox26").DataSource).Select("TYPE_VALUE = 'DB0022'"));
            }
        }
    }
}
