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
            // "AS" plus the first 8 hex digits of a new Guid gives a 10-character code that is new
            // on each run, so the query by code below can only find the row saved here.
            string code = "AS" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DataTable receivers = new DataTable();
            // The receiver window's value is a table with these four columns. One row is enough
            // for both the reload check and the send log below.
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
                // Only one message may appear for the save, so any validation prompt makes the
                // comparison fail.
                Assert.Equal(new[] { "保存成功" }, messages);

                Field<Control>(config, "txtConfigCode").Text = code;
                Click(config, "btnQuery_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(config, "lyFlexGrid1");
                // Rows.Fixed counts the header rows, so Fixed + 1 rows means exactly one data row
                // matched the code.
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                // The frequency saved as "2" is shown by its name in SEND_FREQUENCY_N, not as the
                // raw code.
                Assert.Equal("日", grid[grid.Rows.Fixed, "SEND_FREQUENCY_N"]);

                // Selecting the first data row and double clicking loads the saved rule back into
                // the edit fields, which is why the receiver window shows the receiver's name
                // afterwards.
                grid.Select(grid.Rows.Fixed, 1);
                Click(config, "lyFlexGrid1_DoubleClick");
                Assert.Equal("系统管理员", Field<LYSelectWindow>(config, "swReceiver").Text);
                // The send works on the rule loaded by the double click. FrmAutoSendLog then finds
                // one log row for the code, carrying the receiver's mobile and the status text
                // asserted below.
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
            // With its receivers taken off, the rule is saved and then saved again.
            messages.Clear();
            // receivers.Clone() copies the columns but none of the rows, so each save below runs
            // with an empty receiver table. Clearing messages first lets the assertion count only
            // these two saves.
            using (FrmAutoSendConfig config = Open(new FrmAutoSendConfig()))
            {
                Field<Control>(config, "txtConfigCode").Text = code;
                C1FlexGrid grid = Field<C1FlexGrid>(config, "lyFlexGrid1");
                // Each pass queries, reloads and saves again, so the second save starts from what
                // the first one stored and must still succeed.
                for (int i = 0; i < 2; i++)
                {
                    Click(config, "btnQuery_Click");
                    grid.Select(grid.Rows.Fixed, 1);
                    Click(config, "lyFlexGrid1_DoubleClick");
                    Field<LYSelectWindow>(config, "swReceiver").Value = receivers.Clone();
                    Click(config, "btnSave_Click");
                }
                Assert.Equal(new[] { "保存成功", "保存成功" }, messages);
            }
        }

        [Fact]
        public void AutoSendConfigSendBeforeARowIsChosenAsksForOne()
        {
            using (FrmAutoSendConfig config = Open(new FrmAutoSendConfig()))
            {
                // No row was double clicked, so no rule is loaded and the send only shows its
                // prompt.
                Click(config, "btnSend_Click");
            }
            Assert.Equal(new[] { "请先双击选择要发送的配置" }, messages);
        }

        [Fact]
        public void NotifyTemplateSavedIsFoundAndItsCodeNotTakenTwice()
        {
            // The code is upper-cased and saved twice with the same values. The query must still
            // find one row, so the second save does not add a duplicate.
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
                // The BELONGTO value "SE" chosen above is shown by its name in BELONGTO_NAME.
                Assert.Equal("售后服务", grid[grid.Rows.Fixed, "BELONGTO_NAME"]);
            }
        }

        [Fact]
        public void NotifyAccountSavedIsFound()
        {
            string name = "sms" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (FrmSysNotyfyAccount screen = Open(new FrmSysNotyfyAccount()))
            {
                // The organisation select window is filled by setting its Text and Value directly,
                // as a pick from the window would.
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
                // ORG_TYPE "2" is shown by its name in ORG_TYPE_NAME. Other tests expect the same
                // name for code '2' among the organisation types.
                Assert.Equal("专营店", grid[grid.Rows.Fixed, "ORG_TYPE_NAME"]);
            }
        }

        [Fact]
        public void NotifySceneIsSavedTakesAUserAsReceiverAndIsDeleted()
        {
            string code = "SC" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (FrmSysNotyfySet screen = Open(new FrmSysNotyfySet(), true))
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

                // The double click makes the found scene the current one, so the receiver saved
                // next belongs to it.
                grid.Select(grid.Rows.Fixed, 1);
                Click(screen, "gridSceneInfo_DoubleClick");
                Field<LYSelectWindow>(screen, "winReceiver").Text = "系统管理员";
                Field<LYSelectWindow>(screen, "winReceiver").Value = "E001";
                Click(screen, "btnSaveDetail_Click");
                C1FlexGrid receivers = Field<C1FlexGrid>(screen, "gridAlertObject");
                Assert.Equal(receivers.Rows.Fixed + 1, receivers.Rows.Count);
                // The receiver grid shows the employee's name in RECEIVER_N, not the id E001 given
                // as the window's value.
                Assert.Equal("系统管理员", receivers[receivers.Rows.Fixed, "RECEIVER_N"]);

                // IS_SELECTED marks the receiver row. btnDelete2 removes marked receivers, and
                // btmDelete then removes the scene itself, which empties the scene grid.
                receivers[receivers.Rows.Fixed, "IS_SELECTED"] = true;
                Click(screen, "btnDelete2_Click");
                Assert.Equal(receivers.Rows.Fixed, receivers.Rows.Count);
                Click(screen, "btmDelete_Click");
                Assert.Equal(grid.Rows.Fixed, grid.Rows.Count);
            }
            // The order matters: the scene save, the receiver add, and then each of the two
            // deletes showing a confirmation before its own result.
            Assert.Equal(new[] { "操作成功", "成功添加1条记录", "确认要删除吗", "成功删除1条数据", "确认要删除吗", "删除成功" }, messages);
        }

        [Fact]
        public void PartsNotifySceneIsRenamed()
        {
            string code = "PA" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The parts screen saves a scene from code and name alone, with no module or send type
            // set. Its BELONGTO is still shown by a name.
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
                // After the double click loads the scene, the second save renames it in place. The
                // grid still has one row, and ATTRIBUTE1 carries the new name.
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
            // The position's org_realation_type '2' uses the same code as the organisation types
            // offered in lyCombox24.
            Execute("insert into t_cyvatra_sys_position (position_id, position_code, position_name, org_realation_type) values ('PR11', 'PR11', '销售顾问', '2')");
            Execute("insert into t_cyvatra_sys_remind (remind_id, remind_content, form_name, link_id, record_method) values ('RM11', '待审核R11', 'FrmVisit', 'PR11', 'Count')");
            using (FrmSysRemind screen = Open(new FrmSysRemind()))
            {
                // The search text is part of the reminder's content, so the query matches on a
                // fragment of remind_content.
                Field<Control>(screen, "lyTextBox26").Text = "审核R11";
                Click(screen, "lyButton4_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "lyFlexGrid1");
                Assert.Empty(messages);
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                // The reminder's link_id 'PR11' is the position's id, and the grid shows that
                // position's name in the "name" column.
                Assert.Equal("销售顾问", grid[grid.Rows.Fixed, "name"]);
                // The position types offered are the organisation types.
                Assert.Equal("专营店", ((DataTable)Field<LYCombox2>(screen, "lyCombox24").DataSource).Select("CODE = '2'")[0]["NAME"]);
            }
            // Other tests list missions and positions by name: leave none behind.
            Execute("delete from t_cyvatra_sys_remind where remind_id = 'RM11'; delete from t_cyvatra_sys_position where position_id = 'PR11'");
        }

        [Fact]
        public void CacheCategoryIsRefreshedAndItsTimeShown()
        {
            using (FrmCacheRefresh screen = Open(new FrmCacheRefresh()))
            {
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "dataGridViewX1");
                // Row finds the category by its TYPE_NAME. Single fails the test if the name is
                // missing or appears twice.
                int row = Row(grid, "品牌信息");
                // The cell is in the OPERATION column, which is the column whose click refreshes
                // the category.
                grid.Select(row, grid.Cols["OPERATION"].Index);
                Click(screen, "dataGridViewX1_Click");
                // After the refresh, the cache holds the brands as a DataTable under the BrandInfo
                // key.
                Assert.IsType<DataTable>(new EVRILIO.Caching.CacheClient().Get(EVRILIO.CacheData.CacheTypeHead.BrandInfo));
                row = Row(grid, "品牌信息");
                // The row is found again by name after the refresh instead of reusing the earlier
                // index. Its UPDATE_TIME must no longer be empty.
                Assert.NotEqual(string.Empty, Convert.ToString(grid[row, "UPDATE_TIME"]));

                // A double click shows the category's cached table.
                grid.Select(row, 1);
                // The double click opens the detail form. That form is recorded in messages, and
                // the assertion after the using block checks for it.
                Click(screen, "dataGridViewX1_DoubleClick");
            }
            Assert.Contains("FrmCacheDetail: FrmCacheDetail", messages);
        }

        [Fact]
        public void CacheServerStatsAreShown()
        {
            using (FrmCacheStats screen = Open(new FrmCacheStats()))
            {
                // The stats grid is bound to a DataTable of NAME/VALUE rows. A curr_connections
                // row shows that the server answered.
                DataTable stats = (DataTable)Field<C1FlexGrid>(screen, "dataGridViewX1").DataSource;
                Assert.NotEmpty(stats.Select("NAME = 'curr_connections'"));
            }
        }

        [Fact]
        public void RefreshedBrandsAreOnTheMemcachedServerAndTheCacheScreensShowThem()
        {
            // Dropped first, so that the refresh adds both to the server.
            new EVRILIO.Caching.CacheClient().Remove(EVRILIO.CacheData.CacheTypeHead.BrandInfo);
            // Both keys are removed so the refresh must add them back. That is what makes the
            // later item count higher.
            new EVRILIO.Caching.CacheClient().Remove("CacheDataManage");
            // The server's curr_items count before the refresh is the baseline for the comparison
            // below.
            int items = CacheServerItems();
            using (FrmCacheRefresh screen = Open(new FrmCacheRefresh()))
            {
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "dataGridViewX1");
                // picked as a click does: the view's current cell, then its selection
                grid.Refresh();
                // The C1FlexGrid hosts exactly one DataGridView here, and Single fails otherwise.
                // The view's rows start after the fixed rows: grid row 3 with 1 fixed row is view
                // row 2.
                DataGridView view = grid.Controls.OfType<DataGridView>().Single();
                view.CurrentCell = view["OPERATION", Row(grid, "品牌信息") - grid.Rows.Fixed];
                Click(screen, "dataGridViewX1_Click");
            }
            // A plain get from another client finds the brands.
            using (System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient("127.0.0.1", 11299))
            {
                // This uses the memcached text protocol. "get BrandInfo" returns the stored value
                // and "quit" makes the server close the connection, so ReadToEnd can return.
                byte[] get = System.Text.Encoding.ASCII.GetBytes("get BrandInfo\r\nquit\r\n");
                client.GetStream().Write(get, 0, get.Length);
                Assert.Contains("NISSAN", new System.IO.StreamReader(client.GetStream()).ReadToEnd());
            }
            // The count is higher only because the two removed keys were stored again by the
            // refresh.
            Assert.True(CacheServerItems() > items);

            DataTable shown = null;
            // FrmCacheReview is shown without Open. Dialogs runs the double click, hands the
            // detail form it opens to the callback, and the callback copies its table and closes
            // it so the click can return.
            using (FrmCacheReview review = new FrmCacheReview())
            {
                review.Show();
                C1FlexGrid grid = Field<C1FlexGrid>(review, "dataGridViewX1");
                grid.Select(Row(grid, "品牌信息"), 1);
                Dialogs(() => { Click(review, "dataGridViewX1_DoubleClick_1"); return 0; },
                    detail => { shown = (DataTable)Field<C1FlexGrid>(detail, "dataGridViewX1").DataSource; detail.Close(); });
            }
            // The detail form shows the cached brand table itself, so the NISSAN row must be
            // there.
            Assert.Contains(shown.Rows.Cast<DataRow>(), r => "NISSAN".Equals(r["CAR_BRAND_CODE"]));
        }

        /// <summary>
        /// Reads curr_items from a fresh stats screen. Select(...)[0] throws if the row is missing,
        /// and int.Parse throws if the value is not a whole number.
        /// </summary>
        private int CacheServerItems()
        {
            using (FrmCacheStats screen = Open(new FrmCacheStats()))
                return int.Parse(((DataTable)Field<C1FlexGrid>(screen, "dataGridViewX1").DataSource).Select("NAME = 'curr_items'")[0]["VALUE"].ToString());
        }

        /// <summary>
        /// The range covers only the data rows: with Fixed 1 and Count 5 it yields rows 1 to 4, and
        /// exactly one of them must carry the type name.
        /// </summary>
        private static int Row(C1FlexGrid grid, string typeName)
        {
            return Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Single(r => typeName.Equals(grid[r, "TYPE_NAME"]));
        }

        [Fact]
        public void CacheRefreshPeriodIsSavedAndShownAgain()
        {
            using (FrmRefresConfig screen = Open(new FrmRefresConfig()))
            {
                DataTable periods = (DataTable)Field<C1FlexGrid>(screen, "dataGridViewX1").DataSource;
                // The period is changed in the DataTable the grid is bound to, and buttonX1 saves
                // it.
                periods.Select("Type_Name = '地区信息'")[0]["Period"] = "12";
                Click(screen, "buttonX1_Click");
            }
            // A second, new screen reads the period from storage again, so "12" proves the save
            // and not the first form's edited table.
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
            EVRILIO.Caching.CacheClient cache = new EVRILIO.Caching.CacheClient();
            // The key is removed first, so finding it after the screen opens shows the screen
            // loaded the base data into the cache.
            cache.Remove("LookupType_PA0052");
            using (CYVATRA_CacheTest screen = Open(new CYVATRA_CacheTest()))
            {
                Assert.Contains("(总共)加载用时", Field<Control>(screen, "lyTextBox21").Text);
                Assert.NotNull(cache.Get("LookupType_PA0052"));
                cache.Remove("LookupType_PA0052");
                // Choosing the second option leaves the removed key absent. The combo is still
                // filled, including DB0022, so that path reads from the database instead.
                Field<RadioButton>(screen, "lyRadioButton2").Checked = true;
                Assert.Null(cache.Get("LookupType_PA0052"));
                Assert.Empty(messages);
                Assert.NotEmpty(((DataTable)Field<LYCombox2>(screen, "lyCombox26").DataSource).Select("TYPE_VALUE = 'DB0022'"));
            }
        }

        [Fact]
        public void SentMessageIsResentAndItsReadersListed()
        {
            // The message, its delivery detail and a read record for E001 are inserted, so the
            // search finds the message and the readers list has a row.
            Execute("insert into t_cyvatra_sys_sending_msg (msg_id, msg_title, creator) values ('MS12', '站内信S12', 'E001')");
            Execute("insert into t_cyvatra_sys_sending_msg_d (msg_send_id, msg_id, send_type, is_delived) values ('DS12', 'MS12', '1', '1')");
            Execute("insert into t_cyvatra_msg_pc (msg_id, emp_id, is_readed) values ('MS12', 'E001', '1')");
            using (FrmMsgManage manage = Open(new FrmMsgManage()))
            {
                Field<Control>(manage, "lyTextBox21").Text = "站内信S12";
                Click(manage, "lyButton1_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(manage, "lyFlexGrid1");
                // The click on this cell of the first row resends the message, shows one message
                // and changes the dFlag value asserted below.
                grid.Select(grid.Rows.Fixed, 10);
                Click(manage, "lyFlexGrid1_Click");
                Assert.Equal("否", grid[grid.Rows.Fixed, "dFlag"]);
            }
            Assert.Equal(new[] { "发送成功" }, messages);
            // The readers form is opened with the message id and lists the employee who read it by
            // name.
            using (FrmReadedList readers = Open(new FrmReadedList("MS12")))
            {
                C1FlexGrid grid = Field<C1FlexGrid>(readers, "lyFlexGrid1");
                Assert.Equal("系统管理员", grid[grid.Rows.Fixed, "emp_name"]);
            }
        }

        [Fact]
        public void CertificateOfAFactoryUserIsFoundAsValid()
        {
            // One Execute runs three statements: the user with its organisation, the
            // organisation's name, and a running-history row keyed by the user name cert13 and
            // company HOST.
            Execute("insert into t_eap_sys_user (user_id, user_name, emp_name, org_id) values ('U13', 'cert13', '证书用户13', 'O13');"
                + " insert into t_mdm_org_relation_real (org_tree_id, companyid, org_name) values ('O13', 'HOST', '主机厂13');"
                + " insert into t_cyvatra_running_his (exec_method, attribute1, attribute2, attribute3, attribute4, attribute5) values ('证书已认证', '127.0.0.1', 'cert13', 'HOST', '2026-01-01', '2027-01-01')");
            using (FrmCertificateQuey query = Open(new FrmCertificateQuey()))
            {
                Field<Control>(query, "lyTextBox21").Text = "证书用户13";
                Click(query, "lyButton2_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(query, "lyFlexGrid1");
                Assert.Empty(messages);
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("是", grid[grid.Rows.Fixed, "VALIFLAG"]);
                // The query matches on the employee name typed in, and DLR_NAME comes from the
                // organisation row O13.
                Assert.Equal("主机厂13", grid[grid.Rows.Fixed, "DLR_NAME"]);
            }
            // Only the user and organisation rows are deleted here, so the running-history row
            // stays in the table.
            Execute("delete from t_eap_sys_user where user_id = 'U13'; delete from t_mdm_org_relation_real where org_tree_id = 'O13'");
        }

        [Fact]
        public void AnnouncementIsEditedViewedAndDeleted()
        {
            string title = "公告" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Execute("insert into t_cyvatra_sys_announcement (announcement_id, announ_title, announ_content, creator) values ('AN14', '旧标题14', '内容', 'E001')");
            // Opening with the id loads the inserted announcement. Its old title in txtTitle shows
            // the load worked before it is replaced.
            using (FrmAnnouncementMaintain maintain = Open(new FrmAnnouncementMaintain("AN14")))
            {
                Assert.Equal("旧标题14", Field<Control>(maintain, "txtTitle").Text);
                Field<Control>(maintain, "txtTitle").Text = title;
                Click(maintain, "btnSave_Click");
            }
            using (FrmAnnounceView view = Open(new FrmAnnounceView("AN14")))
                Assert.Equal(title, view.Text);
            using (FrmAnnouncement query = Open(new FrmAnnouncement(), true))
            {
                Field<Control>(query, "txtTitle").Text = title;
                Click(query, "btnQuery_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(query, "gridNotice");
                // IS_SELECT marks the found row. The delete asks for confirmation and then reports
                // one record deleted.
                grid[grid.Rows.Fixed, "IS_SELECT"] = true;
                Click(query, "btnDelete_Click");
            }
            Assert.Equal(new[] { "发布成功", "确认要删除选中行吗", "共删除1条记录" }, messages);
            // No announcement with the new title is left after the delete.
            Assert.Equal(0, CountNotices(title));
        }

        [Fact]
        public void RecipientTemplateOfAMessageIsSavedReopenedAndDeleted()
        {
            string id;
            // An empty id and name open a new recipient template.
            using (FrmSysNotifySendSelects select = Open(new FrmSysNotifySendSelects("M15", string.Empty, string.Empty)))
            {
                Field<Control>(select, "lyTextBox21").Text = "模板15";
                DataTable rows = (DataTable)((BindingSource)Field<C1FlexGrid>(select, "lyFlexGrid1").DataSource).DataSource;
                // ItemArray sets all five columns of the first row at once: name, employee id,
                // notify way "0", mobile and an empty last value.
                rows.Rows[0].ItemArray = new object[] { "系统管理员", "E001", "0", "13800000015", "" };
                Click(select, "btn_Save_Click");
                Assert.Equal(DialogResult.OK, select.DialogResult);
                // moduleID holds the saved template's id, and the next steps reopen and delete the
                // template by it.
                id = select.moduleID;
            }
            using (FrmSysNotifySendSelects select = Open(new FrmSysNotifySendSelects("M15", id, "模板15")))
            {
                C1FlexGrid grid = Field<C1FlexGrid>(select, "lyFlexGrid1");
                Assert.Equal("13800000015", grid[grid.Rows.Fixed, "MOBILE"]);
                Assert.Equal("模板15", Field<Control>(select, "lyTextBox21").Text);
            }
            using (FrmContactInfo contacts = Open(new FrmContactInfo(id, "模板15")))
                Click(contacts, "lyButton2_Click");
            Assert.Equal(new[] { "删除成功" }, messages);
            // Count binds the :U parameter to the template id. Zero rows means the delete removed
            // every recipient linked to it.
            Assert.Equal(0, Count("select count(1) from t_cyvatra_sys_sending_custom where sending_link_id = :U", id));
        }

        [Fact]
        public void RecipientWithoutANotifyWayIsRefused()
        {
            using (FrmContactInfo contacts = Open(new FrmContactInfo(string.Empty, string.Empty)))
            {
                Field<Control>(contacts, "lyTextBox21").Text = "模板16";
                DataTable rows = (DataTable)((BindingSource)Field<C1FlexGrid>(contacts, "lyFlexGrid1").DataSource).DataSource;
                // The notify-way column is left empty, so the save refuses the row and nothing is
                // stored under the template name.
                rows.Rows[0].ItemArray = new object[] { "系统管理员", "E001", "", "", "" };
                Click(contacts, "btn_Save_Click");
            }
            Assert.Equal(new[] { "通知方式不能为空！" }, messages);
            Assert.Equal(0, Count("select count(1) from t_cyvatra_sys_sending_custom where attribute1 = :U", "模板16"));
        }

        [Fact]
        public void SingleRecipientIsSavedWithItsMobile()
        {
            // Link_Code is set by the initializer before the form is opened. The save stores it in
            // attribute1 of the recipient row.
            using (FrmSysNotifySendSelect select = Open(new FrmSysNotifySendSelect { Link_Code = "单据17" }))
            {
                Field<LYSelectWindow>(select, "sel_EMP_ID").Text = "系统管理员";
                Field<LYSelectWindow>(select, "sel_EMP_ID").Value = "E001";
                Field<LYCombox2>(select, "comb_SEND_TYPE").SelectedValue = "1";
                Field<Control>(select, "txt_Moblie").Text = "13800000017";
                Click(select, "btn_Save_Click");
            }
            Assert.Equal(new[] { "保存成功！" }, messages);
            Assert.Equal(1, Count("select count(1) from t_cyvatra_sys_sending_custom where attribute1 = :U and emp_id = 'E001' and send_type = '1'", "单据17"));
            // The save also writes the mobile into t_cyvatra_sys_emp_send_info.
            Assert.Equal(1, Count("select count(1) from t_cyvatra_sys_emp_send_info where rec_mobile = :U", "13800000017"));
        }

        [Fact]
        public void SavedRecipientIsShownWhenItsLinkIsOpenedAgain()
        {
            // The recipient row is inserted directly. Opening with Link_Id ML37 must load it back
            // without showing any message.
            Execute("insert into t_cyvatra_sys_sending_custom (send_user_id, emp_id, send_type, sending_link_id, attribute1) values ('SS37', 'E001', '2', 'ML37', '单据37')");
            using (FrmSysNotifySendSelect select = Open(new FrmSysNotifySendSelect { Link_Id = "ML37" }))
            {
                Assert.Empty(messages);
                Assert.Equal("系统管理员", Field<LYSelectWindow>(select, "sel_EMP_ID").Text);
                Assert.Equal("2", Field<LYCombox2>(select, "comb_SEND_TYPE").SelectedValue);
                Assert.Equal("单据37", Field<Control>(select, "txt_Link_Code").Text);
            }
        }

        [Fact]
        public void AutoSendReceiverDialogHandsBackTheTypedReceivers()
        {
            using (FrmAutoSendReceiverSelect select = Open(new FrmAutoSendReceiverSelect(true, null)))
            {
                C1FlexGrid grid = Field<C1FlexGrid>(select, "lyFlexGrid1");
                grid[grid.Rows.Fixed, "RECEIVER"] = "客户";
                grid[grid.Rows.Fixed, "MOBILE"] = "13800000018";
                Click(select, "lyFlexGrid1_Click");
                // After a row is typed, the click appends a blank row, so the grid has two data
                // rows.
                Assert.Equal(grid.Rows.Fixed + 2, grid.Rows.Count);
                Click(select, "btnOK_Click");
                Assert.Equal("客户", select.SelectedNames);
                // Only the filled row is handed back. The blank row added by the click is not
                // among the selected receivers.
                Assert.Equal(1, select.SelectedReceivers.Rows.Count);
            }
        }

        [Fact]
        public void ReminderTypeIsSavedWithItsCallback()
        {
            // The posts offered are those of the employees' stations.
            Execute("insert into t_mdm_org_employee (emp_id, emp_code, emp_name) values ('ER19', 'ER19', '审批人R19')");
            Execute("insert into t_mdm_org_employee_station (emp_station_id, emp_id, station_id, station_type) values ('ESR19', 'ER19', 'STR19', '1')");
            Execute("insert into t_cyvatra_sys_position (position_id, position_code, position_name) values ('POR19', 'R19POS', '审批岗R19')");
            Execute("insert into t_cyvatra_sys_position_detail (position_detail_id, position_id, station_id) values ('PDR19', 'POR19', 'STR19')");
            // The program runs from its folder: the callback's assembly is opened by its file name.
            string folder = Environment.CurrentDirectory;
            // The working folder is switched to the test binaries' folder and restored in finally,
            // so later tests keep the folder they started with.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                using (FrmSysRemind screen = Open(new FrmSysRemind()))
                {
                    Field<Control>(screen, "lyTextBox21").Text = "待审批R19";
                    Field<Control>(screen, "lyTextBox25").Text = "FrmApprove";
                    Field<Control>(screen, "lyTextBox23").Text = "MENU19";
                    // Picking the DLL makes the class and method lists visible and fills them from
                    // that assembly.
                    Field<LYCombox2>(screen, "lyCombox21").SelectedValue = "EVRILIO.Tools.dll";
                    // The class and method are picked from the lists the DLL fills.
                    LYCombox2 classes = Field<LYCombox2>(screen, "lyCombox22"), methods = Field<LYCombox2>(screen, "lyCombox23");
                    Assert.True(classes.Visible && methods.Visible);
                    classes.SelectedValue = "EVRILIO.Tools.StringHelper";
                    methods.SelectedValue = "GetGUID";
                    // The post is required: left at its prompt, nothing is saved.
                    Click(screen, "lyButton1_Click");
                    // CheckedItems holds the position code R19POS, and that code is what the saved
                    // reminder stores in link_id.
                    Field<LYDropDownList2>(screen, "lyDropDownList21").CheckedItems = new System.Collections.Generic.List<object> { "R19POS" };
                    Click(screen, "lyButton1_Click");
                }
            }
            finally
            {
                Environment.CurrentDirectory = folder;
            }
            // The first click failed only for the missing post, with its message ending in a
            // newline, and the second click saved.
            Assert.Equal(new[] { "岗位不能为空\n", "保存成功" }, messages);
            Assert.Equal(1, Count("select count(1) from t_cyvatra_sys_remind where remind_content = :U and record_class = 'EVRILIO.Tools.StringHelper' and record_method = 'GetGUID' and link_id = 'R19POS'", "待审批R19"));
            Execute("delete from t_cyvatra_sys_remind where remind_content = '待审批R19'; delete from t_mdm_org_employee where emp_id = 'ER19';"
                + " delete from t_mdm_org_employee_station where emp_station_id = 'ESR19'; delete from t_cyvatra_sys_position where position_id = 'POR19';"
                + " delete from t_cyvatra_sys_position_detail where position_detail_id = 'PDR19'");
        }

        [Fact]
        public void AnnouncementEditedFromTheListIsSavedInPlace()
        {
            // The title contains the Guid-based id, so the query by title finds only this
            // announcement.
            string id = "AN" + Guid.NewGuid().ToString("N").Substring(0, 8), title = "公告" + id;
            Execute("insert into t_cyvatra_sys_announcement (announcement_id, announ_title, announ_content, creator) values ('" + id + "', '" + title + "', '内容', 'E001')");
            string shown = null;
            using (FrmAnnouncement query = new FrmAnnouncement())
            {
                query.Show();
                Field<Control>(query, "txtTitle").Text = title;
                Click(query, "btnQuery_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(query, "gridNotice");
                // Setting grid.Row makes the first data row the current one, which is the row the
                // edit opens.
                grid.Row = grid.Rows.Fixed;
                Dialogs(() => { Click(query, "btnEdit_Click"); return 0; }, maintain =>
                {
                    shown = Field<Control>(maintain, "txtTitle").Text;
                    Field<Control>(maintain, "txtTitle").Text = title + "改";
                    Click(maintain, "btnSave_Click");
                    // If the save did not close the dialog with OK, it is closed here so the edit
                    // click can return.
                    if (maintain.DialogResult != DialogResult.OK) maintain.Close();
                });
            }
            Assert.Equal(title, shown);
            Assert.Equal(new[] { "保存成功" }, messages);
            // The old title is gone and the id now has the edited title, so the edit updated the
            // same announcement rather than adding one.
            Assert.Equal(0, CountNotices(title));
            Assert.Equal(1, Count("select count(1) from t_cyvatra_sys_announcement where announcement_id = :U and announ_title like '%改'", id));
            Execute("delete from t_cyvatra_sys_announcement where announcement_id = '" + id + "'");
        }

        [Fact]
        public void RecipientTemplateIsDeletedOnlyWhileItIsOpen()
        {
            // A recipient of its own: the contact saved with it is no other test's.
            Execute("insert into t_mdm_org_employee (emp_id, emp_code, emp_name) values ('ES39', 'ES39', '收件人S39')");
            string id;
            using (FrmSysNotifySendSelects select = Open(new FrmSysNotifySendSelects("M39", string.Empty, string.Empty)))
            {
                Field<Control>(select, "lyTextBox21").Text = "模板39";
                DataTable rows = (DataTable)((BindingSource)Field<C1FlexGrid>(select, "lyFlexGrid1").DataSource).DataSource;
                rows.Rows[0].ItemArray = new object[] { "收件人S39", "ES39", "0", "13800000039", "" };
                Click(select, "btn_Save_Click");
                id = select.moduleID;
            }
            // Switched to a new template, the delete has no template to delete.
            using (FrmSysNotifySendSelects select = Open(new FrmSysNotifySendSelects("M39", id, "模板39")))
            {
                // Switching lyCombox21 to "3" leaves no template open, so the delete click after
                // it removes nothing and shows no message.
                Field<LYCombox2>(select, "lyCombox21").SelectedValue = "3";
                Click(select, "lyButton4_Click");
            }
            Assert.Empty(messages);
            Assert.Equal(1, Count("select count(1) from t_cyvatra_sys_sending_custom where sending_link_id = :U", id));
            // Once deleted, it is not deleted again.
            using (FrmSysNotifySendSelects select = Open(new FrmSysNotifySendSelects("M39", id, "模板39")))
            {
                Click(select, "lyButton4_Click");
                // The first click deletes and reports once. The second finds no template left and
                // shows nothing more.
                Click(select, "lyButton4_Click");
            }
            Assert.Equal(new[] { "删除成功" }, messages);
            Assert.Equal(0, Count("select count(1) from t_cyvatra_sys_sending_custom where sending_link_id = :U", id));
            Execute("delete from t_cyvatra_sys_emp_send_info where emp_id = 'ES39'; delete from t_mdm_org_employee where emp_id = 'ES39'");
        }

        [Fact]
        public void PartsNotifySceneResetLeavesNoReceiversToDelete()
        {
            string code = "PR" + Guid.NewGuid().ToString("N").Substring(0, 8);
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
                Field<LYSelectWindow>(screen, "winReceiver").Text = "系统管理员";
                Field<LYSelectWindow>(screen, "winReceiver").Value = "E001";
                Click(screen, "btnSaveDetail_Click");
                C1FlexGrid receivers = Field<C1FlexGrid>(screen, "gridAlertObject");
                Assert.Equal(receivers.Rows.Fixed + 1, receivers.Rows.Count);
                // The reset empties the receiver grid without a delete, so no confirmation or
                // delete message is added.
                Click(screen, "btnReset2_Click");
                Assert.Equal(receivers.Rows.Fixed, receivers.Rows.Count);
            }
            Assert.Equal(new[] { "操作成功", "成功添加1条记录" }, messages);
        }

        [Fact]
        public void ReminderTypeOpenedIsSavedAfterAnotherIsDeleted()
        {
            Execute("insert into t_mdm_org_employee (emp_id, emp_code, emp_name) values ('ER40', 'ER40', '审批人R40')");
            Execute("insert into t_mdm_org_employee_station (emp_station_id, emp_id, station_id, station_type) values ('ESR40', 'ER40', 'STR40', '1')");
            Execute("insert into t_cyvatra_sys_position (position_id, position_code, position_name) values ('POR40', 'R40POS', '审批岗R40')");
            Execute("insert into t_cyvatra_sys_position_detail (position_detail_id, position_id, station_id) values ('PDR40', 'POR40', 'STR40')");
            foreach (string id in new[] { "RA40", "RB40" })
                Execute("insert into t_cyvatra_sys_remind (remind_id, remind_content, form_name, menu_id, record_dll, record_class, record_method, link_id)"
                    + " values ('" + id + "', '待办R40" + id + "', 'FrmApprove', 'MENU40', 'EVRILIO.Tools.dll', 'EVRILIO.Tools.StringHelper', 'GetGUID', 'R40POS')");
            string folder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                using (FrmSysRemind screen = Open(new FrmSysRemind()))
                {
                    Field<Control>(screen, "lyTextBox26").Text = "R40";
                    Click(screen, "lyButton4_Click");
                    C1FlexGrid grid = Field<C1FlexGrid>(screen, "lyFlexGrid1");
                    // Finds a data row by remind_id. Single fails if the query returned the id
                    // twice or not at all.
                    Func<string, int> row = id => Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Single(r => id.Equals(grid[r, "remind_id"]));
                    grid.Select(row("RA40"), 1);
                    Click(screen, "lyFlexGrid1_DoubleClick");
                    grid.Select(row("RB40"), 1);
                    // RA40 was loaded by the double click, then RB40 was selected and deleted. The
                    // save that follows must still update RA40 and not the deleted row.
                    Click(screen, "lyButton3_Click");
                    Field<Control>(screen, "lyTextBox21").Text = "待办改R40";
                    Click(screen, "lyButton1_Click");
                }
            }
            finally
            {
                Environment.CurrentDirectory = folder;
            }
            Assert.Equal(new[] { "删除成功", "保存成功" }, messages);
            // RA40 carries the new content, so the save updated the reminder loaded before the
            // delete.
            Assert.Equal(1, Count("select count(1) from t_cyvatra_sys_remind where remind_id = 'RA40' and remind_content = :U", "待办改R40"));
            Execute("delete from t_cyvatra_sys_remind where remind_id in ('RA40', 'RB40'); delete from t_mdm_org_employee where emp_id = 'ER40';"
                + " delete from t_mdm_org_employee_station where emp_station_id = 'ESR40'; delete from t_cyvatra_sys_position where position_id = 'POR40';"
                + " delete from t_cyvatra_sys_position_detail where position_detail_id = 'PDR40'");
        }
    }
}
