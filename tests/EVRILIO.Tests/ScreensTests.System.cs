/*
 * Tests for the attachment, system-management and SMS screens. They drive real forms against a
 * database and check the results. Each test seeds rows through Execute, builds a screen with Open
 * and reaches its private controls by name through Field. It then runs event handlers by name
 * through Click and checks grids, the shared messages list and row counts from Count. File tests
 * run a local pyftpdlib server through WithFtpServer, and one payment test starts a WxPayServer.
 * Several tests clear messages between steps, so each later check sees only the messages of the
 * step before it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using EVRILIO.UI.Common;
using EVRILIO.UI.Common.DataHisRecord;
using EVRILIO.UI.Common.FileUpLoad;
using EVRILIO.UI.Common.SystemManage;
using EVRILIO.UI.Common.TinyMsg;
using VELTALIX.Framework.Controls;
using Xunit;

namespace EVRILIO.Tests
{
    /// <summary>The screens of the start's menu groups 附件, 系统管理 and 短信.</summary>
    public partial class ScreensTests
    {
        /// <summary>
        /// Seeds one operation log with two detail statements: 'select 12' with attribute1 3000 and
        /// 'select 1' with attribute1 1000. With 2 typed as the seconds threshold, only 'select 12'
        /// is expected, so the threshold has to fall between the two values as the screen compares
        /// them.
        /// </summary>
        [Fact]
        public void SqlExecInfoListsTheSlowStatementsOfTheMonth()
        {
            // Both detail times are the first hour of the current month, from date_trunc('month',
            // localtimestamp) plus one hour. This keeps them inside the screen's month on any run,
            // and it is why the start time must end in 01:00:00.000000.
            Execute("insert into t_cyvatra_running_log (running_id, running_no, exec_exception) values ('RL12', 'RN12', '保存订单');"
                + " insert into t_cyvatra_running_log_d (running_no, exec_info, attribute1, attribute3, exec_start_time, exec_end_time)"
                + " values ('RN12', 'select 12', '3000', '1', date_trunc('month', localtimestamp) + interval '1 hour', date_trunc('month', localtimestamp) + interval '1 hour'),"
                + " ('RN12', 'select 1', '1000', '1', date_trunc('month', localtimestamp) + interval '1 hour', date_trunc('month', localtimestamp) + interval '1 hour')");
            using (CYVATRA_SysSqlExecInfo screen = Open(new CYVATRA_SysSqlExecInfo()))
            {
                Field<Control>(screen, "txt_seconds").Text = "2";
                Click(screen, "btn_query_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "lyFlexGrid1");
                Assert.Empty(messages);
                // Rows.Fixed is the number of header rows, so Fixed + 1 rows means exactly one
                // data row: the 1000 statement was filtered out.
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("select 12", grid[grid.Rows.Fixed, "EXEC_INFO"]);
                // OPER_INFO is not stored on the detail row. It comes from exec_exception of the
                // parent log that shares running_no RN12.
                Assert.Equal("保存订单", grid[grid.Rows.Fixed, "OPER_INFO"]);
                Assert.EndsWith(" 01:00:00.000000", (string)grid[grid.Rows.Fixed, "EXEC_START_TIME"]);
            }
            // Both tables are cleared by the keys seeded above, so the log rows are not left for
            // later queries of the month.
            Execute("delete from t_cyvatra_running_log where running_id = 'RL12'; delete from t_cyvatra_running_log_d where running_no = 'RN12'");
        }

        /// <summary>
        /// The parent log has creator 'admin' and exec_exception '明细'. Its single detail has
        /// exec_info 'update 13' and remark 'SQL', which the detail window should show as CONTENT
        /// and TYPE.
        /// </summary>
        [Fact]
        public void OperationLogRowOpensItsDetailSteps()
        {
            Execute("insert into t_cyvatra_running_log (running_id, running_no, exec_start_time, exec_end_time, exec_result, exec_exception, creator) values ('RL13', 'RN13', localtimestamp, localtimestamp, '1', '明细', 'admin');"
                + " insert into t_cyvatra_running_log_d (running_no, exec_info, attribute1, remark, exec_start_time) values ('RN13', 'update 13', '500', 'SQL', localtimestamp)");
            using (CYVATRA_OperLogQuery query = Open(new CYVATRA_OperLogQuery()))
            {
                // Only 'adm' is typed, so the query has to match on part of the user name. Other
                // logs by the same user can be listed too.
                Field<Control>(query, "txt_username").Text = "adm";
                Click(query, "lyButton1_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(query, "lyFlexGrid1");
                // Because other rows may be listed, the row is picked by its RUNNING_NO. Single
                // throws if RN13 appears zero times or more than once.
                grid.Row = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Single(r => "RN13".Equals(grid[r, "RUNNING_NO"]));
                // The double-click asks to open the detail window. That request shows up as a
                // message starting with the form's type name, which is all this step can check.
                Click(query, "lyFlexGrid1_DoubleClick");
                Assert.Contains(messages, m => m.StartsWith("CYVATRA_Log_D"));
            }
            // The detail window is built directly with the running number and four empty strings.
            // Its grid should then hold only the one seeded step.
            using (CYVATRA_Log_D detail = Open(new CYVATRA_Log_D("RN13", "", "", "", "")))
            {
                C1FlexGrid grid = Field<C1FlexGrid>(detail, "lyFlexGrid1");
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("update 13", grid[grid.Rows.Fixed, "CONTENT"]);
                Assert.Equal("SQL", grid[grid.Rows.Fixed, "TYPE"]);
            }
            Execute("delete from t_cyvatra_running_log where running_id = 'RL13'; delete from t_cyvatra_running_log_d where running_no = 'RN13'");
        }

        /// <summary>
        /// Seeds a file server, a scene with link module VE and one upload under bill BILL14 with
        /// brand code in attribute1. Then it writes one download entry for it through the file
        /// service taken from the container.
        /// </summary>
        [Fact]
        public void DownloadLogListsTheDownloadWithItsUser()
        {
            Execute("insert into t_cyvatra_sys_file_addr (server_m_id, server_m_code, server_m_name, server_m_ipaddr, is_enable) values ('FA14', 'FA14', '日志服务器', '127.0.0.1', '1')");
            Execute("insert into t_cyvatra_sys_file_upload_scene (scene_id, scene_code, scene_name, server_m_id, org_type, link_module, is_enable) values ('SC14', 'SC14', '日志场景', 'FA14', '1', 'VE', '1')");
            Execute("insert into t_cyvatra_sys_file_upload_info (upload_id, scene_code, link_code, at_file_name, file_src, attribute1, upload_time, is_enable) values ('UP14', 'SC14', 'BILL14', 'b.txt', '/SC14', 'NISSAN', localtimestamp, '1')");
            // The dictionary keys are the column names the service writes. UPLOAD_ID ties the
            // entry to UP14, and CREATOR and MODIFIER name the downloading user U001.
            ContainerResolve<EVRILIO.Interface.Common.FileUpLoad.IFileUpLoadManage>().WriteToDownloadLog(new Dictionary<string, object> { { "UPLOAD_ID", "UP14" }, { "CREATOR", "U001" }, { "MODIFIER", "U001" } });
            using (FrmFileDownloadLog screen = Open(new FrmFileDownloadLog()))
            {
                Field<Control>(screen, "txt_link_code").Text = "BILL14";
                Click(screen, "btn_query_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "grid_log");
                Assert.Empty(messages);
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("b.txt", grid[grid.Rows.Fixed, "FILE_NAME"]);
                // BRAND_NAME and MODULE_NAME are display names the screen derives from the stored
                // codes: attribute1 for the brand and link_module 'VE' for the module.
                Assert.Equal("日产", grid[grid.Rows.Fixed, "BRAND_NAME"]);
                Assert.Equal("整车销售", grid[grid.Rows.Fixed, "MODULE_NAME"]);
                // The user column does not show the id U001. It shows a name followed by the login
                // in brackets, resolved from that user.
                Assert.Equal("系统管理员(admin)", grid[grid.Rows.Fixed, "DOWNLOAD_USER_NAME"]);
            }
        }

        /// <summary>
        /// Adds a scene through the form, then tries a second scene with a different code but the
        /// same catalog and module. The second one must be refused.
        /// </summary>
        [Fact]
        public void SceneAddedIsListedAndItsFolderIsNotTakenTwice()
        {
            Execute("insert into t_cyvatra_sys_file_addr (server_m_id, server_m_code, server_m_name, server_m_ipaddr, is_enable) values ('FC15', 'FC15', '场景管理服务器', '127.0.0.1', '1')");
            using (FrmSceneMgr screen = Open(new FrmSceneMgr()))
            {
                Field<Control>(screen, "txt_scenecode").Text = "SCN15";
                Field<Control>(screen, "txt_scenename").Text = "场景15";
                Field<Control>(screen, "txt_catalog").Text = "dir15";
                Field<LYCombox2>(screen, "com_module").SelectedValue = "VE";
                Field<LYCombox2>(screen, "com_orgtype").SelectedValue = "1";
                Field<LYCombox2>(screen, "com_server").SelectedValue = "FC15";
                Field<LYCombox2>(screen, "com_enable").SelectedValue = "1";
                // Every combo is set before adding: module VE, organisation type 1, server FC15
                // and enabled 1. Only the code, name and catalog are typed.
                Click(screen, "btn_add_Click");
                // Equal on the whole list proves the add produced the success text and nothing
                // else.
                Assert.Equal(new[] { "添加成功！" }, messages);
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "grid_scene");
                // The new scene is found by code among all listed scenes. Single fails if the add
                // listed it twice.
                int row = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Single(r => "SCN15".Equals(grid[r, "SCENE_CODE"]));
                Assert.Equal("场景15", grid[row, "SCENE_NAME"]);

                // The list is cleared so that the next check sees only the message of the second
                // add.
                messages.Clear();
                Field<Control>(screen, "txt_scenecode").Text = "SCN15B";
                Field<Control>(screen, "txt_scenename").Text = "场景15B";
                // The catalog 'dir15' and module 'VE' are the same as before, so the stored
                // catalog would also be the same. That is what the duplicate check refuses.
                Field<Control>(screen, "txt_catalog").Text = "dir15";
                Field<LYCombox2>(screen, "com_module").SelectedValue = "VE";
                Click(screen, "btn_add_Click");
                Assert.Equal(new[] { "场景目录名重复，请重新填写" }, messages);
            }
            // The stored catalog is the module code, an underscore and the typed folder, so 'VE'
            // and 'dir15' give 'VE_dir15'. One row proves the refused add wrote nothing.
            Assert.Equal(1, Count("select count(1) from t_cyvatra_sys_file_upload_scene where scene_catalog = :U", "VE_dir15"));
        }

        /// <summary>
        /// Saves a read configuration for menu MENU16, finds it by menu name, then shows that a
        /// second save for the same menu is refused. Finally it deletes the row.
        /// </summary>
        [Fact]
        public void ReadConfigIsSavedQueriedAndDeleted()
        {
            using (FrmReadConfigSet screen = Open(new FrmReadConfigSet(), true))
            {
                // The selector holds the menu id in Value and its display name in Text. Both are
                // set because the save stores the id and the query matches on the name.
                LYSelectWindow function = Field<LYSelectWindow>(screen, "sw_function");
                function.Value = "MENU16";
                function.Text = "菜单16";
                Field<LYCombox2>(screen, "cm_ModulType").SelectedValue = "PA";
                Field<LYCombox2>(screen, "cm_Enable").SelectedValue = "1";
                Field<LYCombox2>(screen, "cm_dataType").SelectedValue = "1";
                Field<LYCombox2>(screen, "cm_N_Years_age").SelectedValue = "2";
                Click(screen, "btn_Edit_Click");
                Assert.Equal(new[] { "保存成功!" }, messages);

                messages.Clear();
                Field<Control>(screen, "sw_function_q").Text = "菜单16";
                Click(screen, "btn_Query_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "fg_Result");
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                // The grid turns the saved codes into Chinese labels: data type '1' gives '报表库',
                // and the history column gives '历史库' for the years setting chosen above.
                Assert.Equal("报表库", grid[grid.Rows.Fixed, "CONFIG_TYPE_CN"]);
                Assert.Equal("历史库", grid[grid.Rows.Fixed, "CONFIG_TYPE_AGO_CN"]);

                // The same menu is configured once only.
                function.Value = "MENU16";
                function.Text = "菜单16";
                Field<LYCombox2>(screen, "cm_ModulType").SelectedValue = "PA";
                Field<LYCombox2>(screen, "cm_Enable").SelectedValue = "1";
                // The data type differs from the first save ('0' against '1'), yet the save is
                // still refused. The duplicate check is therefore keyed on the menu, not on the
                // whole setting.
                Field<LYCombox2>(screen, "cm_dataType").SelectedValue = "0";
                Click(screen, "btn_Edit_Click");
                Assert.Equal(new[] { "该菜单已配置！" }, messages);

                messages.Clear();
                // Selecting the first data row is what tells the delete handler which
                // configuration to remove.
                grid.Row = grid.Rows.Fixed;
                Click(screen, "btn_Delete_Click");
                // Contains rather than Equal, since the delete may add other messages besides the
                // result.
                Assert.Contains("删除成功!", messages);
            }
            // Zero rows for MENU16 proves the delete reached the table and not only the grid.
            Assert.Equal(0, Count("select count(1) from t_pa_db_read_config where config_function = :U", "MENU16"));
        }

        [Fact]
        public void MenuSelectReturnsTheChosenMenuAndIsOpenedByTheReadConfigScreen()
        {
            // Seeds a module M17 of type M under the root parent '-1' and a form F17 of type F
            // under it, both enabled. The tree then has a node to pick.
            Execute("insert into t_eap_sys_menu (menu_id, menu_name, menu_type, parent_menu_id, menu_order, enabled) values ('M17', '模块17', 'M', '-1', '1', '1'), ('F17', '窗体17', 'F', 'M17', '1', '1')");
            using (FrmMenuSelectWindow select = Open(new FrmMenuSelectWindow()))
            {
                TreeView tree = Field<TreeView>(select, "tree_Menu");
                // Find with searchAllChildren true searches every level by node key. The test
                // relies on nodes being keyed by menu id, so F17 is found under its module.
                tree.SelectedNode = tree.Nodes.Find("F17", true).Single();
                Click(select, "btn_Select_Click");
                // After the select button, SelectedValue carries the menu id and SelectedText its
                // name. These are the two values the read-configuration selector takes.
                Assert.Equal("F17", select.SelectedValue);
                Assert.Equal("窗体17", select.SelectedText);
            }
            using (FrmReadConfigSet screen = Open(new FrmReadConfigSet()))
            {
                // Clicking the function selector asks to open the menu picker. That request is
                // checked after the screen is closed.
                Click(screen, "sw_function_Click");
            }
            Assert.Contains(messages, m => m.StartsWith("FrmMenuSelectWindow"));
            Execute("delete from t_eap_sys_menu where menu_id in ('M17', 'F17')");
        }

        /// <summary>
        /// Saves one calendar entry through the edit window. It then reads the stored row back by
        /// its subject.
        /// </summary>
        [Fact]
        public void CalendarEntryIsSavedForTheUser()
        {
            // The constructor takes subject, content, begin time, end time and a flag, so the form
            // opens already filled.
            using (CYVATRACalenderEdit edit = Open(new CYVATRACalenderEdit("日程18", "内容18", new DateTime(2026, 1, 2, 9, 0, 0), new DateTime(2026, 1, 2, 10, 0, 0), false)))
            {
                Click(edit, "lyButton1_Click");
            }
            Assert.Empty(messages);
            // begin_date is formatted to the minute with to_char, so the check compares only the
            // date, hours and minutes given to the constructor.
            DataTable dt = EVRILIO.Tools.DBVairable.QueryDataByVairable("select emp_id, discription, to_char(begin_date, 'yyyy-mm-dd hh24:mi') b from t_cyvatra_sys_schedule where subject = :U", new Dictionary<string, string> { { "U", "日程18" } }, "");
            DataRow row = Assert.Single(dt.Rows.Cast<DataRow>());
            // The entry is stored under employee E001 although no employee was given. The window
            // fills it from the signed-in user.
            Assert.Equal("E001", row["EMP_ID"]);
            Assert.Equal("内容18", row["DISCRIPTION"]);
            Assert.Equal("2026-01-02 09:00", row["B"]);
        }

        /// <summary>
        /// Saves the conditions of a search panel as a named history, then restores them through
        /// the selection dialog. Finally it deletes the history.
        /// </summary>
        [Fact]
        public void HistoryChosenFillsTheConditionsAndCanBeDeleted()
        {
            // The form name gets the first 8 hex characters of a new Guid. Histories saved by
            // earlier runs therefore never match this form.
            string form = "FrmSel" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The panel stands for a screen's condition area. History is saved per control of the
            // panel, here one text box named txtVin holding 'VIN019'.
            Panel conditions = new Panel();
            LYTextBox2 vin = new LYTextBox2 { Name = "txtVin", Text = "VIN019" };
            conditions.Controls.Add(vin);
            using (HisDataSave save = Open(new HisDataSave(form, conditions)))
            {
                Field<Control>(save, "Txt_Name").Text = "常用19";
                Click(save, "btn_Save_Click");
            }
            // The text box is emptied before restoring. Its value afterwards can only have come
            // from the saved history.
            vin.Text = string.Empty;
            messages.Clear();
            using (HisDataSelect select = Open(new HisDataSelect(form, conditions), true))
            {
                C1FlexGrid grid = Field<C1FlexGrid>(select, "lyFlexGrid1");
                grid.Row = grid.Rows.Fixed;
                // Double-clicking the first history row writes the saved values back into the
                // panel's controls by name.
                Click(select, "lyFlexGrid1_DoubleClick");
                Assert.Equal("VIN019", vin.Text);
            }
            using (HisDataSelect select = Open(new HisDataSelect(form, conditions), true))
            {
                C1FlexGrid grid = Field<C1FlexGrid>(select, "lyFlexGrid1");
                grid.Row = grid.Rows.Fixed;
                // itm_Click deletes the selected history row. The dialog is opened again first, so
                // this runs on a fresh list.
                Click(select, "itm_Click");
                Assert.Contains("删除成功！", messages);
            }
            // GetControlsHis returns tables for the form, and the first one must now have no rows
            // left.
            Assert.Empty(HisDataManage.GetControlsHis(form)[0].Rows);
        }

        [Fact]
        public void SmsAccountIsEditedAndDeletedFromTheList()
        {
            // Seeds one account with every column the detail form shows, among them appid 'A20'
            // and dealer phone '020'. The form is expected to load these values and save the phone
            // back.
            Execute("insert into t_cyvatra_db_weixin_set (weixin_set_id, wechatcode, wechatname, dlr_id, dlr_code, is_enable, is_delete, appid, appsecret, wechattoken, pay_account, pay_safety_key, dlr_phone, dlr_address, update_control_id)"
                + " values ('WX20', 'gh_20', '公众号20', 'HOST', 'PV', '0', '0', 'A20', 'S20', 'T20', 2020, 'K20', '020', '地址20', 'UC20')");
            using (FrmTinyMsgBaseUserSet list = Open(new FrmTinyMsgBaseUserSet(), true))
            {
                Field<Control>(list, "txtPublicAccount").Text = "公众号20";
                Click(list, "QueryBtn_Click");
                LYFlexGrid grid = Field<LYFlexGrid>(list, "lyFlexGrid_TinyMsgList");
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                grid.Row = grid.Rows.Fixed;
                // The data row is taken from the grid's table before the modify click. The same
                // row is handed to the detail form as reDr.
                DataRow row = grid.FetchData().Rows[0];
                Click(list, "ModifiBtn_Click");
                // The modify button asks to open the detail form. The request appears as the
                // form's type name and title, and is the only message.
                Assert.Equal(new[] { "FrmSetAccountDetail: 微信支付账号设置" }, messages);
                messages.Clear();

                // IsAdd false together with the row puts the detail form in edit mode. Its fields
                // are filled from reDr, as the appid check shows.
                using (FrmSetAccountDetail detail = Open(new FrmSetAccountDetail { reDr = row, IsAdd = false }))
                {
                    Assert.Equal("A20", Field<Control>(detail, "TXTAPPID").Text);
                    Field<Control>(detail, "TXTDLR_PHONE").Text = "021";
                    Click(detail, "SaveBtn_Click");
                }
                Assert.Equal(new[] { "修改成功！" }, messages);
                // The saved phone '021' must be in the table under the same weixin_set_id. This
                // proves an update and not a new row.
                Assert.Equal(1, Count("select count(1) from t_cyvatra_db_weixin_set where weixin_set_id = 'WX20' and dlr_phone = :U", "021"));

                messages.Clear();
                // The list is queried again before deleting so that the row reflects the saved
                // edit.
                Click(list, "QueryBtn_Click");
                grid.Row = grid.Rows.Fixed;
                Click(list, "DeleteBtn_Click");
                Assert.Contains("删除成功！", messages);
                // After the delete the grid holds only header rows.
                Assert.Equal(grid.Rows.Fixed, grid.Rows.Count);
            }
        }

        [Fact]
        public void SmsPayCheckListsAPendingPayment()
        {
            // The payment is pending (status '0'), its business type is SE201 and the amount is
            // stored as 12300. The car and customer rows seeded next are joined by VIN and dealer
            // customer number.
            Execute("insert into t_cyvatra_wxpay_record (unique_id, wei_no, busi_no, busi_type, dlr_id, dlr_wei_account, dlr_cust_no, vin, amount, status, begin_time, is_enable)"
                + " values ('WR21', 'WN21', 'BN21', 'SE201', 'HOST', 'gh_pv', 'C21', 'VIN21', 12300, '0', localtimestamp, '1')");
            // t_mdm_dlr_car gives the plate shown as CAR_NO through the VIN, and
            // t_mdm_dlr_cust_info gives PHONE through dlr_cust_no 'C21'.
            Execute("insert into t_mdm_dlr_car (vin, car_license_no) values ('VIN21', '粤A0021'); insert into t_mdm_dlr_cust_info (dlr_cust_no, cust_name, phone) values ('C21', '客户21', '13800000021')");
            using (FrmTinyMsgPayCheck screen = Open(new FrmTinyMsgPayCheck()))
            {
                Field<Control>(screen, "TXT_BUSICODE").Text = "BN21";
                Click(screen, "QueryBtn_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "lyFlexGrid_PayList");
                Assert.Empty(messages);
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                // STATUSCN and BUSI_TYPE are display texts for the stored codes '0' and SE201.
                Assert.Equal("未支付", grid[grid.Rows.Fixed, "STATUSCN"]);
                Assert.Equal("维修结算收款", grid[grid.Rows.Fixed, "BUSI_TYPE"]);
                Assert.Equal("粤A0021", grid[grid.Rows.Fixed, "CAR_NO"]);
                Assert.Equal("13800000021", grid[grid.Rows.Fixed, "PHONE"]);
                // The stored 12300 is shown as 123, so the amount is kept in hundredths: 12300 /
                // 100 = 123.
                Assert.Equal(123m, Convert.ToDecimal(grid[grid.Rows.Fixed, "AMOUNT"]));
            }
        }

        /// <summary>
        /// Loads an existing file server into the edit fields and changes only its login. The save
        /// must then update that same server.
        /// </summary>
        [Fact]
        public void FileServerEditedKeepsItsCodeAndSavesTheNewLogin()
        {
            Execute("insert into t_cyvatra_sys_file_addr (server_m_id, server_m_code, server_m_name, server_m_ipaddr, server_m_port, server_m_user, server_m_pawd, is_enable) values ('FD22', 'FD22', '旧服务器', '127.0.0.1', '21', 'old', 'old', '1')");
            using (FrmFileServerConfig screen = Open(new FrmFileServerConfig()))
            {
                Field<Control>(screen, "txt_SERVER_M_CODE").Text = "FD22";
                Click(screen, "btn_Query_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "lyFlexGrid1");
                grid.Row = grid.Rows.Fixed;
                // The double-click copies the selected server into the txt2_ edit fields,
                // including its code FD22.
                Click(screen, "lyFlexGrid1_DoubleClick");
                Field<Control>(screen, "txt2_SERVER_M_USER").Text = "new";
                Click(screen, "btn_Save_Click");
            }
            Assert.Equal(new[] { "保存成功！" }, messages);
            // A row with code FD22 and user 'new' proves the save kept the code and stored the
            // changed login.
            Assert.Equal(1, Count("select count(1) from t_cyvatra_sys_file_addr where server_m_code = 'FD22' and server_m_user = :U", "new"));
        }

        [Fact]
        public void VersionNotesAreQueriedAndDeleted()
        {
            // The note stores its menu name in attribute1 and belongs to module '共用'. It is listed
            // by the view screen and then deleted on the announcement screen.
            Execute("insert into t_cyvatra_version_annoucement (unique_id, version_no, attribute1, belong_module, last_updated_date) values ('VA23', 'V23X', '菜单23', '共用', localtimestamp)");
            using (FrmVersionView view = Open(new FrmVersionView()))
            {
                Field<Control>(view, "lyTextBox21").Text = "V23X";
                Click(view, "lyButton1_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(view, "lyFlexGrid1");
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                // The view shows attribute1 in the column named 'menu'.
                Assert.Equal("菜单23", grid[grid.Rows.Fixed, "menu"]);
            }
            Assert.Empty(messages);
            using (FrmVersionAnnouce screen = Open(new FrmVersionAnnouce(), true))
            {
                Field<Control>(screen, "lyTextBox21").Text = "V23X";
                Click(screen, "lyButton1_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "lyFlexGrid1");
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                // Deletion works on the ticked IS_SELECT cells, not on the current row, so the one
                // listed note is ticked.
                grid[grid.Rows.Fixed, "IS_SELECT"] = true;
                Click(screen, "lyButton2_Click");
                // The result message reports how many records were deleted, here 1.
                Assert.Contains("共删除1条记录", messages);
                Assert.Equal(grid.Rows.Fixed, grid.Rows.Count);
            }
        }

        /// <summary>
        /// Finds a value type by a one-character part of its name, opens it and adds a value with
        /// code 9 and name 未知. The new value must appear in the values grid.
        /// </summary>
        [Fact]
        public void ValueIsAddedToAListType()
        {
            using (ValueListsManage screen = Open(new ValueListsManage()))
            {
                Field<Control>(screen, "txt_TYPE_NAME").Text = "性";
                Click(screen, "btn_Query_Click");
                C1FlexGrid types = Field<C1FlexGrid>(screen, "lyFlexGrid1");
                types.Row = types.Rows.Fixed;
                // The double-click opens the type for editing, so the txt2_ fields typed next
                // create a value under that type.
                Click(screen, "lyFlexGrid1_DoubleClick");
                Field<Control>(screen, "txt2_TYPE_CODE").Text = "9";
                Field<Control>(screen, "txt2_TYPE_NAME").Text = "未知";
                Click(screen, "btn_Save_Click");
                Assert.Equal(new[] { "保存成功！" }, messages);
                C1FlexGrid values = Field<C1FlexGrid>(screen, "lyFlexGrid2");
                // The value is looked for by name among all rows, since the type already has other
                // values.
                Assert.Contains(Enumerable.Range(values.Rows.Fixed, values.Rows.Count - values.Rows.Fixed), r => "未知".Equals(values[r, "LOOKUP_VALUE_NAME"]));
            }
            // The cleanup names type DB0022. It assumes that this is the first type whose name
            // contains '性'.
            Execute("delete from t_cyvatra_lookup_value where lookup_type_code = 'DB0022' and lookup_value_code = '9'");
        }

        [Fact]
        public void SmsPayCheckSyncBooksThePaymentTheServiceReports()
        {
            // The payment service address is read from t_cyvatra_sys_info. It is pointed at the
            // local WxPayServer started below on the same prefix.
            Execute("update t_cyvatra_sys_info set parameter_value = 'http://127.0.0.1:18893/wxpay/' where parameter_code = 'SYS_CYVATRA_WXPAY_CIP_URL'");
            // Pending payment WN25 for bill BN25 with amount 500, which the local service reports
            // as paid.
            Execute("insert into t_cyvatra_wxpay_record (unique_id, wei_no, busi_no, busi_type, dlr_id, dlr_wei_account, amount, status, begin_time, is_enable) values ('WR25', 'WN25', 'BN25', 'VE101', 'HOST', 'gh_pv', 500, '0', localtimestamp, '1')");
            using (BankFrontEnd.WxPayServer server = new BankFrontEnd.WxPayServer("http://127.0.0.1:18893/wxpay/"))
            using (FrmTinyMsgPayCheck screen = Open(new FrmTinyMsgPayCheck()))
            {
                server.Start();
                // SetPaid marks WN25 as paid with the same amount 500. Sync is then expected to
                // book it.
                server.SetPaid("WN25", "wx-buyer25", 500);
                Field<Control>(screen, "TXT_BUSICODE").Text = "BN25";
                // Sync before any query is refused. The screen needs a queried list to work on.
                Click(screen, "BTN_REFURBISH_Click");
                Assert.Equal(new[] { "请先查询数据！" }, messages);

                messages.Clear();
                Click(screen, "QueryBtn_Click");
                LYFlexGrid grid = Field<LYFlexGrid>(screen, "lyFlexGrid_PayList");
                // After the query, sync without a ticked row is refused with a separate message.
                Click(screen, "BTN_REFURBISH_Click");
                Assert.Equal(new[] { "请至少选择一条数据再进行同步！" }, messages);

                messages.Clear();
                // The row is ticked through the grid's table, in the ISCHECK column that sync
                // reads.
                grid.FetchData().Rows[0]["ISCHECK"] = 1;
                Click(screen, "BTN_REFURBISH_Click");
                Assert.Equal(new[] { "同步成功！" }, messages);
                // The booked payment is no longer pending, so the list that sync requeries is
                // empty.
                Assert.Equal(grid.Rows.Fixed, grid.Rows.Count);

                // Filtering on status '1' brings the payment back, now labelled as paid.
                Field<LYCombox2>(screen, "COM_PAYSTATE").SelectedValue = "1";
                Click(screen, "QueryBtn_Click");
                Assert.Equal("已支付", grid[grid.Rows.Fixed, "STATUSCN"]);
            }
        }

        [Fact]
        public void UploadedFileOpensItsDownloadListAndItsUploadDialog()
        {
            Execute("insert into t_cyvatra_sys_file_addr (server_m_id, server_m_code, server_m_name, server_m_ipaddr, is_enable) values ('FE26', 'FE26', '下载服务器', '127.0.0.1', '1')");
            Execute("insert into t_cyvatra_sys_file_upload_scene (scene_id, scene_code, scene_name, server_m_id, is_enable) values ('SC26', 'SC26', '下载场景', 'FE26', '1')");
            // The upload has file_size '2048' and a file_src with an explicit port. The file size
            // is checked below in the download list's format.
            Execute("insert into t_cyvatra_sys_file_upload_info (upload_id, scene_code, link_code, at_file_name, file_src, file_size, attribute1, upload_time, is_enable)"
                + " values ('UP26', 'SC26', 'BILL26', 'c.txt', 'ftp://127.0.0.1:21/SC26', '2048', 'NISSAN', localtimestamp, '1')");
            using (FrmFileUpLoadManage screen = Open(new FrmFileUpLoadManage()))
            {
                Field<Control>(screen, "txt_LINK_CODE").Text = "BILL26";
                Click(screen, "btn_Query_Click");
                // Row 1 is the first data row, given the grid's single header row.
                Field<C1FlexGrid>(screen, "lyFlexGrid1").Row = 1;
                // lyButton1 asks to open the download window and btn_Add the upload dialog. Both
                // requests are checked by type name after the screen is closed.
                Click(screen, "lyButton1_Click");
                Click(screen, "btn_Add_Click");
            }
            Assert.Contains(messages, m => m.StartsWith("FrmFileDownload:"));
            Assert.Contains(messages, m => m.StartsWith("FrmFileUpLoadDetail:"));

            messages.Clear();
            using (FrmFileDownload download = Open(new FrmFileDownload("NISSAN", "BILL26", "SC26")))
            {
                C1FlexGrid grid = Field<C1FlexGrid>(download, "grid_attachments");
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                // The size 2048 bytes is shown in kilobytes with two decimals: 2048 / 1024 = 2, so
                // '2.00 KB'.
                Assert.Equal("2.00 KB", grid[grid.Rows.Fixed, "FILE_SIZE"]);
                // The window resolves the brand code and scene code into display names for its
                // header boxes.
                Assert.Equal("日产", Field<Control>(download, "txtBrand").Text);
                Assert.Equal("下载场景", Field<Control>(download, "txtScene").Text);
                // No attachment is ticked, so the download is refused with the message checked
                // after the window is closed.
                Click(download, "btn_download_Click");
            }
            Assert.Equal(new[] { "请先选择要下载的文件" }, messages);

            messages.Clear();
            // An empty brand code is enough for the constructor to report all three required codes
            // in one message.
            using (FrmFileDownload download = Open(new FrmFileDownload("", "BILL26", "SC26")))
                Assert.Equal(new[] { "品牌编码 业务单号 场景编码 不能为空" }, messages);
        }

        [Fact]
        public void UploadDialogListsTheFilesOfItsBillAndDeletesOne()
        {
            Execute("insert into t_cyvatra_sys_file_addr (server_m_id, server_m_code, server_m_name, server_m_ipaddr, is_enable) values ('FF27', 'FF27', '上传服务器', '127.0.0.1', '1')");
            Execute("insert into t_cyvatra_sys_file_upload_scene (scene_id, scene_code, scene_name, server_m_id, is_enable) values ('SC27', 'SC27', '上传场景', 'FF27', '1')");
            Execute("insert into t_cyvatra_sys_file_upload_info (upload_id, scene_code, link_code, at_file_name, file_src, upload_time, is_enable) values ('UP27', 'SC27', 'BILL27', 'd.txt', 'ftp://127.0.0.1:21/SC27', localtimestamp, '1')");
            // Files lists the file names of the bill, here the one seeded 'd.txt'. After deleting,
            // it becomes empty.
            using (FrmFileUpLoadDetail detail = Open(new FrmFileUpLoadDetail("NISSAN", "BILL27", "SC27")))
            {
                Assert.Equal("d.txt", detail.Files);
                DataGridView grid = detail.Controls.OfType<DataGridView>().Single();
                // Setting CurrentCell on the dialog's grid selects the row that the delete handler
                // removes.
                grid.CurrentCell = grid.Rows[0].Cells[0];
                Click(detail, "btnDelete_Click");
                Assert.Equal(string.Empty, detail.Files);
            }
            Assert.Single(messages);
            // The delete only disables the record: the row stays, with is_enable '0'.
            Assert.Equal(1, Count("select count(1) from t_cyvatra_sys_file_upload_info where is_enable = '0' and upload_id = :U", "UP27"));
        }

        [Fact]
        public void OnlineUserClickedShowsTheAddressesItWorkedFromAndOpensItsLog()
        {
            Execute("insert into t_mdm_org_account (login_id, login_name, emp_id) values ('L28', 'online28', 'E001');"
                + " insert into t_cyvatra_running_log (running_id, method_user, attribute2) values ('RL28', 'online28', '10.0.0.28')");
            using (CYVATRA_UserOnLine screen = Open(new CYVATRA_UserOnLine()))
            {
                Field<Control>(screen, "txt_USER_NAME").Text = "online28";
                Click(screen, "btn_query_Click");
                Field<C1FlexGrid>(screen, "lyFlexGrid1").Row = 1;
                // A single click on the user row fills the second grid with the addresses that
                // user worked from.
                Click(screen, "lyFlexGrid1_Click");
                C1FlexGrid detail = Field<C1FlexGrid>(screen, "lyFlexGrid2");
                Assert.Contains(Enumerable.Range(detail.Rows.Fixed, detail.Rows.Count - detail.Rows.Fixed), r => "10.0.0.28".Equals(detail[r, "IP_ADR"]));
                // A double-click asks to open that user's operation log. It is the only message of
                // the test, so the single click produced none.
                Click(screen, "lyFlexGrid1_DoubleClick");
            }
            Assert.Equal(new[] { "CYVATRA_OperLogQuery: 用户操作日志" }, messages);
            Execute("delete from t_mdm_org_account where login_id = 'L28'; delete from t_cyvatra_running_log where running_id = 'RL28'");
        }

        [Fact]
        public void OnlineUsersAreListedByTheOrganisationTypeChosen()
        {
            // Seeds a dealer of comp_type 'D', an employee of it, that employee's login and one
            // log row. The online list then shows the user under the dealer's short name.
            Execute("insert into t_mdm_org_dlr (dlr_id, dlr_code, dlr_short_name, comp_type) values ('D30', 'D30', '专营店30', 'D');"
                + " insert into t_mdm_org_employee (emp_id, emp_code, emp_name, dlr_id) values ('E30', 'E30', '员工30', 'D30');"
                + " insert into t_mdm_org_account (login_id, login_name, emp_id) values ('L30', 'online30', 'E30');"
                + " insert into t_cyvatra_running_log (running_id, method_user) values ('RL30', 'online30')");
            using (CYVATRA_UserOnLine screen = Open(new CYVATRA_UserOnLine()))
            {
                LYCombox2 type = Field<LYCombox2>(screen, "comb_ORG_TYPE");
                // The type's code is looked up by its display name in the combo's own table, so
                // the test does not depend on the code value.
                type.SelectedValue = ((DataTable)type.DataSource).Select("NAME = '专营店'")[0]["CODE"];
                Field<Control>(screen, "txt_USER_NAME").Text = "online30";
                Click(screen, "btn_query_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "lyFlexGrid1");
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                // ORG_NAME shows dlr_short_name, reached from the login through the employee's
                // dlr_id.
                Assert.Equal("专营店30", grid[grid.Rows.Fixed, "ORG_NAME"]);
            }
            Assert.Empty(messages);
            Execute("delete from t_mdm_org_dlr where dlr_id = 'D30'; delete from t_mdm_org_employee where emp_id = 'E30'; delete from t_mdm_org_account where login_id = 'L30'; delete from t_cyvatra_running_log where running_id = 'RL30'");
        }

        [Fact]
        public void FileUploadedToTheFtpServerIsListedAndDeletedThere()
        {
            // The local file name e29.txt is kept on the FTP server, so its path is checked under
            // the scene folder.
            string local = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "e29.txt");
            System.IO.File.WriteAllText(local, "附件29");
            Execute("insert into t_cyvatra_sys_file_addr (server_m_id, server_m_code, server_m_name, server_m_ipaddr, server_m_port, server_m_user, server_m_pawd, is_enable) values ('FG29', 'FG29', 'FTP', '127.0.0.1', '2121', 'ftp29', 'pw29', '1')");
            Execute("insert into t_cyvatra_sys_file_upload_scene (scene_id, scene_code, scene_name, server_m_id, scene_catalog, is_enable) values ('SC29', 'SC29', 'FTP场景', 'FG29', 'att29', '1')");
            WithFtpServer("ftp29", "pw29", root =>
            {
                // The upload dialog's 添加 hands the chosen file to AttachmentHelper.Upload.
                using (FrmFileUpLoadDetail detail = Open(new FrmFileUpLoadDetail("NISSAN", "BILL29", "SC29")))
                    Assert.NotEqual(string.Empty, AttachmentHelper.Upload("NISSAN", "BILL29", "SC29", local));
                Assert.Empty(messages);
                // The file lands in the scene_catalog folder att29 under the served root, with its
                // content unchanged.
                Assert.Equal("附件29", System.IO.File.ReadAllText(System.IO.Path.Combine(root, "att29", "e29.txt")));
                using (FrmFileUpLoadManage screen = Open(new FrmFileUpLoadManage(), true))
                {
                    Field<Control>(screen, "txt_LINK_CODE").Text = "BILL29";
                    Click(screen, "btn_Query_Click");
                    LYFlexGrid grid = Field<LYFlexGrid>(screen, "lyFlexGrid1");
                    // FILE_SRC is built from the server address, port and scene catalog.
                    Assert.Equal("ftp://127.0.0.1:2121/att29", grid[grid.Rows.Fixed, "FILE_SRC"]);
                    // The row is ticked through the grid's table because the delete works on
                    // IS_SELECTED, not on the current row.
                    grid.FetchData().Rows[0]["IS_SELECTED"] = true;
                    Click(screen, "comb_Delete_Click");
                    Assert.Equal(grid.Rows.Fixed, grid.Rows.Count);
                }
                Assert.Contains("成功删除1条数据", messages);
                // Deleting the record also removes the file from the FTP folder.
                Assert.False(System.IO.File.Exists(System.IO.Path.Combine(root, "att29", "e29.txt")));
            });
        }

        [Fact]
        public void SecondFileOfASceneIsUploadedAndDownloadedUnderItsName()
        {
            // A fresh download folder per run, named with a whole Guid, so the read-back file can
            // only be this run's download.
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "down" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            string first = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "f31.txt"), second = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "g31.txt");
            System.IO.File.WriteAllText(first, "附件31");
            System.IO.File.WriteAllText(second, "附件31B");
            Execute("insert into t_cyvatra_sys_file_addr (server_m_id, server_m_code, server_m_name, server_m_ipaddr, server_m_port, server_m_user, server_m_pawd, is_enable) values ('FI31', 'FI31', 'FTP', '127.0.0.1', '2121', 'ftp31', 'pw31', '1')");
            Execute("insert into t_cyvatra_sys_file_upload_scene (scene_id, scene_code, scene_name, server_m_id, scene_catalog, is_enable) values ('SC31', 'SC31', '两个附件', 'FI31', 'att31', '1')");
            WithFtpServer("ftp31", "pw31", root =>
            {
                // The upload dialog's 添加, twice into the same scene.
                using (FrmFileUpLoadDetail detail = Open(new FrmFileUpLoadDetail("NISSAN", "BILL31", "SC31")))
                    Assert.Equal(2, new[] { first, second }.Count(file => AttachmentHelper.Upload("NISSAN", "BILL31", "SC31", file) != string.Empty));
                Assert.Empty(messages);
                using (FrmFileDownload download = Open(new FrmFileDownload("NISSAN", "BILL31", "SC31")))
                {
                    C1FlexGrid grid = Field<C1FlexGrid>(download, "grid_attachments");
                    // The scene has exactly two attachments, so the search covers two rows from
                    // Rows.Fixed. The second file is picked by its name.
                    Row row = grid.Rows[Enumerable.Range(grid.Rows.Fixed, 2).Single(r => "g31.txt".Equals(grid[r, "AT_FILE_NAME"]))];
                    // 下载 of that row into the folder 选择 (a folder dialog) leaves, with its waiting box.
                    foreach (KeyValuePair<string, object> chosen in new Dictionary<string, object> { { "directory", folder + "/" }, { "rows_waitingToDownload", new List<Row> { row } }, { "downloadWaitingBox", new CYVATRA_FrmMsgBox() } })
                        typeof(FrmFileDownload).GetField(chosen.Key, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(download, chosen.Value);
                    // DownLoadFile is private and takes no arguments, so it is called through
                    // reflection after the fields are set.
                    typeof(FrmFileDownload).GetMethod("DownLoadFile", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(download, null);
                }
            });
            Assert.Equal(new[] { "下载完成" }, messages);
            // The content is that of g31.txt, not f31.txt. The download therefore fetched the
            // picked row's file and wrote it under its own name.
            Assert.Equal("附件31B", System.IO.File.ReadAllText(System.IO.Path.Combine(folder, "g31.txt")));
        }

        [Fact]
        public void DownloadControlListsTheFilesOfItsBill()
        {
            Execute("insert into t_cyvatra_sys_file_addr (server_m_id, server_m_code, server_m_name, server_m_ipaddr, is_enable) values ('FJ32', 'FJ32', '控件服务器', '127.0.0.1', '1')");
            Execute("insert into t_cyvatra_sys_file_upload_scene (scene_id, scene_code, scene_name, server_m_id, is_enable) values ('SC32', 'SC32', '控件场景', 'FJ32', '1')");
            Execute("insert into t_cyvatra_sys_file_upload_info (upload_id, scene_code, link_code, at_file_name, file_src, upload_time, is_enable) values ('UP32', 'SC32', 'BILL32', 'h.txt', 'ftp://127.0.0.1:21/SC32', localtimestamp, '1')");
            // Only the bill code is given, with an empty brand and scene. The control still lists
            // the bill's attachments.
            EVRILIO.UI.Common.Controls.DownloadControl control = new EVRILIO.UI.Common.Controls.DownloadControl(string.Empty, "BILL32", string.Empty);
            // The control is placed on a plain form so that it gets created and loads its list
            // when shown.
            using (Form host = Open(new Form { Controls = { control } }))
            {
                // Find with true searches nested controls, since the grid sits inside the user
                // control.
                C1FlexGrid grid = (C1FlexGrid)control.Controls.Find("grid_attachments", true).Single();
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("h.txt", grid[grid.Rows.Fixed, "AT_FILE_NAME"]);
                // 'SC32' is both the scene id and the scene code seeded above.
                Assert.Equal("SC32", grid[grid.Rows.Fixed, "SCENE_ID"]);
            }
            Assert.Empty(messages);
        }

        [Fact]
        public void HistoryDialogsAreLeftToTheirControlNotPutOnTheMenu()
        {
            // The main form is built for login 'admin'. Its first top menu holds groups of screen
            // entries titled by form name.
            using (EVRILIO.Main.MainForm main = new EVRILIO.Main.MainForm("admin"))
            {
                ToolStripMenuItem screens = (ToolStripMenuItem)main.MainMenuStrip.Items[0];
                // Groups are cast to ToolStripMenuItem, but their entries only to ToolStripItem,
                // so separators inside a group do not break the cast.
                List<string> entries = screens.DropDownItems.Cast<ToolStripMenuItem>().SelectMany(g => g.DropDownItems.Cast<ToolStripItem>()).Select(i => i.Text).ToList();
                Assert.Contains("SaleContractManage2", entries);
                Assert.DoesNotContain("HisDataSave", entries);
                Assert.DoesNotContain("HisDataSelect", entries);
            }
        }

        [Fact]
        public void MainPictureIsUploadedAndSetForTheBrand()
        {
            // 设置为主图 copies the picture into the program's resources/login first.
            string login = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "resources", "login");
            // The login resource folder is removed first, so a file from an earlier run cannot
            // satisfy the checks.
            if (System.IO.Directory.Exists(login)) System.IO.Directory.Delete(login, true);
            string local = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "main30.png");
            // A 20 by 10 PNG is small enough to be accepted as a main picture.
            using (System.Drawing.Bitmap picture = new System.Drawing.Bitmap(20, 10))
                picture.Save(local, System.Drawing.Imaging.ImageFormat.Png);
            Execute("insert into t_cyvatra_sys_file_addr (server_m_id, server_m_code, server_m_name, server_m_ipaddr, server_m_port, server_m_user, server_m_pawd, is_enable) values ('FH30', 'FH30', '主图服务器', '127.0.0.1', '2121', 'ftp30', 'pw30', '1')");
            // The scene must have code PICTURE_ATTACHMENT, and its catalog pic30 is the FTP folder
            // checked afterwards.
            Execute("insert into t_cyvatra_sys_file_upload_scene (scene_id, scene_code, scene_name, server_m_id, scene_catalog, is_enable) values ('SC30', 'PICTURE_ATTACHMENT', '主图', 'FH30', 'pic30', '1')");
            // WithFtpServer returns the served root, so its folder can be read after the server
            // has been stopped.
            string root = WithFtpServer("ftp30", "pw30", _ =>
            {
                using (FrmSettingImage screen = Open(new FrmSettingImage()))
                {
                    // The picture as 选择图片 (an open-file dialog) leaves it.
                    foreach (KeyValuePair<string, string> chosen in new Dictionary<string, string> { { "fileLocalPath", local }, { "fileRealName", "main30.png" }, { "postFix", "png" } })
                        typeof(FrmSettingImage).GetField(chosen.Key, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(screen, chosen.Value);
                    // The picture is set for one brand, which becomes dic_key in the values list.
                    Field<LYCombox2>(screen, "lyCombox21").SelectedValue = "NISSAN";
                    Click(screen, "lyButton2_Click");
                }
            });
            // Exactly one file is on the server. Its name, which may differ from the local name,
            // is the one both tables must store.
            string name = Assert.Single(System.IO.Directory.GetFiles(System.IO.Path.Combine(root, "pic30")).Select(System.IO.Path.GetFileName));
            // dic_type 'PICUTRE_NAME' is spelled as the stored type is.
            Assert.Equal(1, Count("select count(1) from t_eap_sys_values_list where dic_type = 'PICUTRE_NAME' and dic_key = 'NISSAN' and dic_value = :U", name));
            Assert.Equal(1, Count("select count(1) from t_cyvatra_sys_file_upload_info where scene_code = 'PICTURE_ATTACHMENT' and attribute2 = :U", name));
            Assert.Contains("主图设置成功", messages);
        }

        /// <summary>Runs <paramref name="job"/> while Debian's pyftpdlib serves a new folder (given to the job, and returned) on 127.0.0.1:2121, a port other than FTP's own, to <paramref name="user"/>.</summary>
        private static string WithFtpServer(string user, string password, Action<string> job)
        {
            // A fresh root for each call, so uploads from one test are never seen by another.
            string root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ftp" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(root);
            using (System.Diagnostics.Process ftp = System.Diagnostics.Process.Start("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p 2121 -w -u " + user + " -P " + password + " -d " + root))
            {
                try
                {
                    // There is no readiness check: the job runs after a fixed 1500 ms, on the
                    // assumption that the server is listening by then.
                    System.Threading.Thread.Sleep(1500);
                    job(root);
                }
                finally
                {
                    // Kill sits in finally so that a failing job still stops the server and frees
                    // port 2121 for the next test.
                    ftp.Kill();
                }
            }
            // The root is returned after the server stops. The files stay on disk for the caller's
            // checks.
            return root;
        }

        [Fact]
        public void ValuePickedOnTheFifthRowIsTheOneEdited()
        {
            // Seeds type VLI12 with six values V1 to V6. Names are 值1 to 值6 and order_no 1 to 6,
            // from generate_series.
            Execute("insert into t_cyvatra_lookup_type (lookup_type_code, lookup_type_name) values ('VLI12', '值列表I12')");
            Execute("insert into t_cyvatra_lookup_value (lookup_type_code, lookup_type_name, lookup_value_code, lookup_value_name, order_no)"
                + " select 'VLI12', '值列表I12', 'V' || n, '值' || n, n from generate_series(1, 6) n");
            using (ValueListsManage screen = Open(new ValueListsManage()))
            {
                Field<Control>(screen, "txt_TYPE_NAME").Text = "值列表I12";
                Click(screen, "btn_Query_Click");
                C1FlexGrid types = Field<C1FlexGrid>(screen, "lyFlexGrid1");
                types.Row = types.Rows.Fixed;
                Click(screen, "lyFlexGrid1_DoubleClick");
                C1FlexGrid values = Field<C1FlexGrid>(screen, "lyFlexGrid2");
                // Refresh lays the grid out before its DataGridView child is looked up.
                values.Refresh();
                DataGridView view = values.Controls.OfType<DataGridView>().Single();
                // view[0, 4] is column 0 of zero-based row 4, the fifth value, which is 值5 by
                // order_no.
                view.CurrentCell = view[0, 4];
                Click(screen, "lyFlexGrid2_DoubleClick");
                // The edit fields must hold the fifth row's code and name, showing that the
                // double-click read the row that was picked.
                Assert.Equal(values[values.Rows.Fixed + 4, "LOOKUP_VALUE_CODE"], Field<Control>(screen, "txt2_TYPE_CODE").Text);
                Assert.Equal("值5", Field<Control>(screen, "txt2_TYPE_NAME").Text);
            }
            Assert.Empty(messages);
            Execute("delete from t_cyvatra_lookup_type where lookup_type_code = 'VLI12'; delete from t_cyvatra_lookup_value where lookup_type_code = 'VLI12'");
        }

        [Fact]
        public void ConditionsWithAnEmptyDateAreKept()
        {
            // A unique history name per run, from 8 hex characters of a new Guid.
            string name = "记录" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (SaleContractManage2 screen = Open(new SaleContractManage2()))
            {
                EVRILIO.UI.Common.Controls.DataHisRecordControl record = Field<EVRILIO.UI.Common.Controls.DataHisRecordControl>(screen, "dataHisRecordControl1");
                // The date condition starts empty. Saving the conditions with that empty date is
                // the case under test.
                Assert.Equal("", Field<LYDateEdit>(screen, "lyDateEdit1").Text);
                // The history dialog gets the form name and condition container that the screen's
                // own record control holds.
                using (HisDataSave save = Open(new HisDataSave(record.Form_Name, record.Ctl_record)))
                {
                    Field<Control>(save, "Txt_Name").Text = name;
                    Click(save, "btn_Save_Click");
                }
            }
            Assert.Equal(new[] { "暂存记录成功!" }, messages);
        }

        [Fact]
        public void OperationLogExportWritesTheRowsShown()
        {
            Execute("insert into t_cyvatra_running_log (running_id, running_no, exec_start_time, exec_end_time, exec_result, exec_exception, creator, attribute1, attribute2) values"
                + " ('RLI12A', 'RNI12A', localtimestamp, localtimestamp, '1', '导出一', 'admin', '100', '10.0.12.1'), ('RLI12B', 'RNI12B', localtimestamp - interval '1 hour', localtimestamp, '1', '导出二', 'admin', '200', '10.0.12.1')");
            saveAs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "oplogI12.xls");
            // The earlier export is removed so that the workbook read below is the one this click
            // writes. File.Delete does not throw for a missing file.
            System.IO.File.Delete(saveAs);
            using (CYVATRA_OperLogQuery query = Open(new CYVATRA_OperLogQuery()))
            {
                Field<Control>(query, "txt_ip_addr").Text = "10.0.12.1";
                Click(query, "lyButton1_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(query, "lyFlexGrid1");
                Click(query, "btn_excel_Click");
                Assert.Empty(messages);
                // The file is read as an .xls workbook. The header is sheet row 1 and the data
                // start at row 2.
                NPOI.SS.UserModel.ISheet sheet = new NPOI.HSSF.UserModel.HSSFWorkbook(System.IO.File.OpenRead(saveAs)).GetSheetAt(0);
                // Columns are found by header text, so reordering the export's columns does not
                // break the test.
                int content = sheet.GetRow(1).Cells.Single(c => c.StringCellValue == "操作内容").ColumnIndex;
                // Data rows run from 2 to LastRowNum inclusive, which is LastRowNum - 1 rows. With
                // LastRowNum 3 that is rows 2 and 3, matching the grid row for row.
                Assert.Equal(Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Select(r => grid[r, "CONTENT"]),
                    Enumerable.Range(2, sheet.LastRowNum - 1).Select(r => sheet.GetRow(r).GetCell(content).StringCellValue));
                // The entry started now comes before the one started an hour earlier, so the list
                // is newest first.
                Assert.Equal(new object[] { "导出一", "导出二" }, Enumerable.Range(grid.Rows.Fixed, 2).Select(r => grid[r, "CONTENT"]));
                int seconds = sheet.GetRow(1).Cells.Single(c => c.StringCellValue.StartsWith("执行时")).ColumnIndex;
                // The time column shows attribute1 divided by 1000: 100 becomes 0.1 and 200
                // becomes 0.2.
                Assert.Equal(new[] { "0.1", "0.2" }, Enumerable.Range(2, 2).Select(r => sheet.GetRow(r).GetCell(seconds).ToString()));
            }
            Execute("delete from t_cyvatra_running_log where running_id in ('RLI12A', 'RLI12B')");
        }

        [Fact]
        public void VersionNoteTemplateIsDownloaded()
        {
            // saveAs names the file the template download writes. It is deleted first so the check
            // reads a new copy.
            saveAs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "versionI12.xlsx");
            System.IO.File.Delete(saveAs);
            using (FrmVersionAnnouce screen = Open(new FrmVersionAnnouce()))
                Click(screen, "lyLinkLabel1_LinkClicked", new LinkLabelLinkClickedEventArgs(null));
            Assert.Equal(new[] { "模板下载成功" }, messages);
            // The template's first row must give these seven column names in this order.
            Assert.Equal(new[] { "版本号", "使用组织", "所属模块", "菜单名", "修改前", "修改后", "备注" },
                new ExcelHandle().ImportExcelByPath(saveAs).Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        }

        private static T ContainerResolve<T>()
        {
            // Resolves a service from the framework's shared container, as the download-log test
            // does to write its entry.
            return VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<T>();
        }

        [Fact]
        public void SceneEnteredAfterAnEditIsSavedAsANewScene()
        {
            Execute("insert into t_cyvatra_sys_file_addr (server_m_id, server_m_code, server_m_name, server_m_ipaddr, is_enable) values ('FU3A', 'FU3A', '场景服务器U3', '127.0.0.1', '1')");
            // The seeded scene already has a prefixed catalog 'VE_u3a'. Saving it unchanged must
            // keep its code and catalog.
            Execute("insert into t_cyvatra_sys_file_upload_scene (scene_id, scene_code, scene_name, server_m_id, scene_catalog, org_type, link_module, is_enable) values ('SU3A', 'SU3A', '场景U3', 'FU3A', 'VE_u3a', '1', 'VE', '1')");
            using (FrmFileUpLoadConfig screen = Open(new FrmFileUpLoadConfig()))
            {
                Field<Control>(screen, "txt_SCENE_CODE").Text = "SU3A";
                Click(screen, "btn_Query_Click");
                Field<C1FlexGrid>(screen, "lyFlexGrid1").Row = 1;
                // The double-click loads SU3A into the txt2_ and comb2_ edit fields. The first
                // save writes it back unchanged.
                Click(screen, "lyFlexGrid1_DoubleClick");
                Click(screen, "btn_Save_Click");

                // A new code, name and catalog are typed into the same fields after the first
                // save. The second save stores them as a separate scene.
                Field<Control>(screen, "txt2_SCENE_CODE").Text = "SU3B";
                Field<Control>(screen, "txt2_SCENE_NAME").Text = "场景U3B";
                Field<Control>(screen, "txt2_SCENE_CATALOG").Text = "u3b";
                Field<LYCombox2>(screen, "comb2_ORG_TYPE").SelectedValue = "1";
                Field<LYCombox2>(screen, "comb2_LINK_MODULE").SelectedValue = "VE";
                Field<LYCombox2>(screen, "comb2_SERVER_M_ID").SelectedValue = "FU3A";
                Field<LYCombox2>(screen, "comb2_IS_ENABLE").SelectedValue = "1";
                Click(screen, "btn_Save_Click");
            }
            Assert.Equal(new[] { "保存成功！", "保存成功！" }, messages);
            // SU3A still exists under its own code, so the second save did not overwrite the
            // edited scene.
            Assert.Equal(1, Count("select count(1) from t_cyvatra_sys_file_upload_scene where scene_id = 'SU3A' and scene_code = :U", "SU3A"));
            // The typed catalog 'u3b' is stored with the module prefix: 'VE' and 'u3b' give
            // 'VE_u3b'.
            Assert.Equal(1, Count("select count(1) from t_cyvatra_sys_file_upload_scene where scene_catalog = :U", "VE_u3b"));
        }

        [Fact]
        public void DownloadThatCannotBeWrittenIsReportedAndNotLogged()
        {
            string local = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "u3c.txt");
            System.IO.File.WriteAllText(local, "附件U3");
            Execute("insert into t_cyvatra_sys_file_addr (server_m_id, server_m_code, server_m_name, server_m_ipaddr, server_m_port, server_m_user, server_m_pawd, is_enable) values ('FU3C', 'FU3C', 'FTP', '127.0.0.1', '2121', 'ftpu3', 'pwu3', '1')");
            Execute("insert into t_cyvatra_sys_file_upload_scene (scene_id, scene_code, scene_name, server_m_id, scene_catalog, is_enable) values ('SU3C', 'SU3C', '下载失败', 'FU3C', 'attu3', '1')");
            WithFtpServer("ftpu3", "pwu3", root =>
            {
                using (FrmFileUpLoadDetail detail = Open(new FrmFileUpLoadDetail("NISSAN", "BILLU3C", "SU3C")))
                    Assert.NotEqual(string.Empty, AttachmentHelper.Upload("NISSAN", "BILLU3C", "SU3C", local));
                using (FrmFileDownload download = Open(new FrmFileDownload("NISSAN", "BILLU3C", "SU3C")))
                {
                    C1FlexGrid grid = Field<C1FlexGrid>(download, "grid_attachments");
                    // The folder chosen is gone when the file is written.
                    string gone = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gone" + Guid.NewGuid().ToString("N")) + "/";
                    foreach (KeyValuePair<string, object> chosen in new Dictionary<string, object> { { "directory", gone }, { "rows_waitingToDownload", new List<Row> { grid.Rows[grid.Rows.Fixed] } }, { "downloadWaitingBox", new CYVATRA_FrmMsgBox() } })
                        typeof(FrmFileDownload).GetField(chosen.Key, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(download, chosen.Value);
                    typeof(FrmFileDownload).GetMethod("DownLoadFile", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(download, null);
                }
            });
            // The failure gives one message and no completion text.
            Assert.DoesNotContain("下载完成", messages);
            Assert.Single(messages);
            // No download log row joins to the bill's uploads, so a failed write is not logged.
            Assert.Equal(0, Count("select count(1) from t_cyvatra_sys_download_log l join t_cyvatra_sys_file_upload_info u on u.upload_id = l.upload_id where u.link_code = :U", "BILLU3C"));
        }

        [Fact]
        public void DownloadControlSkipsAFileWhosePathHasNoPort()
        {
            Execute("insert into t_cyvatra_sys_file_addr (server_m_id, server_m_code, server_m_name, server_m_ipaddr, is_enable) values ('FU3D', 'FU3D', '控件服务器U3', '127.0.0.1', '1')");
            Execute("insert into t_cyvatra_sys_file_upload_scene (scene_id, scene_code, scene_name, server_m_id, is_enable) values ('SU3D', 'SU3D', '控件场景U3', 'FU3D', '1')");
            Execute("insert into t_cyvatra_sys_file_upload_info (upload_id, scene_code, link_code, at_file_name, file_src, upload_time, is_enable) values ('UPU3D', 'SU3D', 'BILLU3D', 'u3d.txt', 'ftp://127.0.0.1/SU3D', localtimestamp, '1')");
            EVRILIO.UI.Common.Controls.DownloadControl control = new EVRILIO.UI.Common.Controls.DownloadControl(string.Empty, "BILLU3D", string.Empty);
            using (Form host = Open(new Form { Controls = { control } }))
            {
                C1FlexGrid grid = (C1FlexGrid)control.Controls.Find("grid_attachments", true).Single();
                CYVATRA_FrmMsgBox box = new CYVATRA_FrmMsgBox();
                // The waiting box is shown first, so closing it is something the download does.
                box.Show();
                // 下载 of that row into the folder the folder dialog leaves, with its waiting box.
                foreach (KeyValuePair<string, object> chosen in new Dictionary<string, object> { { "directory", System.IO.Path.GetTempPath() }, { "rows_waitingToDownload", new List<Row> { grid.Rows[grid.Rows.Fixed] } }, { "downloadWaitingBox", box } })
                    control.GetType().GetField(chosen.Key, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(control, chosen.Value);
                control.GetType().GetMethod("DownLoadFile", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(control, null);
                // The download closes the box later through the message loop. Up to 100 DoEvents
                // passes let that happen before the check.
                for (int n = 0; n < 100 && !box.IsDisposed; n++)
                    Application.DoEvents();
                Assert.True(box.IsDisposed);
            }
            // The skipped file still ends with the completion message, and with no other.
            Assert.Equal(new[] { "下载完成" }, messages);
        }

        [Fact]
        public void FileTheServerCannotDeleteIsReportedAndTheListRequeried()
        {
            Execute("insert into t_cyvatra_sys_file_addr (server_m_id, server_m_code, server_m_name, server_m_ipaddr, is_enable) values ('FU3E', 'FU3E', '删除服务器U3', '127.0.0.1', '1')");
            Execute("insert into t_cyvatra_sys_file_upload_scene (scene_id, scene_code, scene_name, server_m_id, is_enable) values ('SU3E', 'SU3E', '删除场景U3', 'FU3E', '1')");
            // No FTP server listens on port 2.
            Execute("insert into t_cyvatra_sys_file_upload_info (upload_id, scene_code, link_code, at_file_name, file_src, upload_time, is_enable) values ('UPU3E', 'SU3E', 'BILLU3E', 'u3e.txt', 'ftp://127.0.0.1:2/SU3E', localtimestamp, '1')");
            // The file's server address has port 2, which is not listening, so deleting the file
            // on the server fails.
            using (FrmFileUpLoadManage screen = Open(new FrmFileUpLoadManage(), true))
            {
                Field<Control>(screen, "txt_LINK_CODE").Text = "BILLU3E";
                Click(screen, "btn_Query_Click");
                LYFlexGrid grid = Field<LYFlexGrid>(screen, "lyFlexGrid1");
                grid.FetchData().Rows[0]["IS_SELECTED"] = true;
                Click(screen, "comb_Delete_Click");
                // The selection is cleared afterwards, which shows the list was queried again
                // after the failure.
                Assert.False((bool)grid.FetchData().Rows[0]["IS_SELECTED"]);
            }
            // The confirmation question comes first, then the general error message.
            Assert.Equal(new[] { "确定要删除吗", "系统出现异常,请联系管理员!" }, messages);
            // The record is still enabled, so the failed server delete left the database
            // unchanged.
            Assert.Equal(1, Count("select count(1) from t_cyvatra_sys_file_upload_info where is_enable = '1' and upload_id = :U", "UPU3E"));
        }

        [Fact]
        public void MainPictureSetIsTheOneLastAcceptedNotARefusedOrAnEarlierOne()
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "pic" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            // Two local pictures: one of 20 by 10 that is accepted and one of 800 by 400 that is
            // refused.
            string chosen = System.IO.Path.Combine(folder, "mainU3.png"), large = System.IO.Path.Combine(folder, "largeU3.png");
            using (System.Drawing.Bitmap picture = new System.Drawing.Bitmap(20, 10))
                picture.Save(chosen, System.Drawing.Imaging.ImageFormat.Png);
            using (System.Drawing.Bitmap picture = new System.Drawing.Bitmap(800, 400))
                picture.Save(large, System.Drawing.Imaging.ImageFormat.Png);
            // A picture of the same name set earlier from another folder is still in resources/login.
            string login = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "resources", "login");
            System.IO.Directory.CreateDirectory(login);
            // The old file has the chosen picture's name but text content, so a wrong copy would
            // give different bytes.
            System.IO.File.WriteAllText(System.IO.Path.Combine(login, "mainU3.png"), "旧图");
            Execute("insert into t_cyvatra_sys_file_addr (server_m_id, server_m_code, server_m_name, server_m_ipaddr, server_m_port, server_m_user, server_m_pawd, is_enable) values ('FH30', 'FH30', '主图服务器', '127.0.0.1', '2121', 'ftp30', 'pw30', '1')");
            Execute("insert into t_cyvatra_sys_file_upload_scene (scene_id, scene_code, scene_name, server_m_id, scene_catalog, is_enable) values ('SC30', 'PICTURE_ATTACHMENT', '主图', 'FH30', 'pic30', '1')");
            string root = WithFtpServer("ftp30", "pw30", _ =>
            {
                using (FrmSettingImage screen = Open(new FrmSettingImage()))
                {
                    // 选择图片 twice: the picture, then one over 760x360, which is refused.
                    foreach (string file in new[] { chosen, large })
                    {
                        // saveAs is the file the picture chooser returns for this click.
                        saveAs = file;
                        Click(screen, "lyButton1_Click");
                    }
                    // saveAs is cleared so that later dialogs do not get the last picture.
                    saveAs = null;
                    Field<LYCombox2>(screen, "lyCombox21").SelectedValue = "NISSAN";
                    Click(screen, "lyButton2_Click");
                }
            });
            Assert.Contains("主图设置成功", messages);
            // The only uploaded file has the bytes of the accepted picture, not those of the
            // refused one or of the old copy.
            Assert.Equal(System.IO.File.ReadAllBytes(chosen), System.IO.File.ReadAllBytes(Assert.Single(System.IO.Directory.GetFiles(System.IO.Path.Combine(root, "pic30")))));
        }

        [Fact]
        public void VersionNoteTemplateIsSavedOverAnEarlierCopy()
        {
            saveAs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "versionU3.xlsx");
            // An earlier file with different content is put at the target path, so the save dialog
            // asks about overwriting.
            System.IO.File.WriteAllText(saveAs, "旧模板");
            using (FrmVersionAnnouce screen = Open(new FrmVersionAnnouce()))
            using (Timer confirm = new Timer { Interval = 10 })
            {
                // The save dialog's question whether to overwrite the file is answered OK.
                confirm.Tick += (s, e) =>
                {
                    // The forms are copied to a list first, since clicking the accept button
                    // closes a form while the loop still walks them.
                    foreach (Form open in new List<Form>(OpenForms()))
                        if (open.GetType().Name == "MessageBoxForm") ((Button)open.AcceptButton).PerformClick();
                };
                confirm.Start();
                Click(screen, "lyButton6_Click");
            }
            Assert.Contains("模板下载成功", messages);
            // The saved file must match the template under the program's Template folder byte for
            // byte.
            Assert.Equal(System.IO.File.ReadAllBytes(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template", "版本发布内容模板.xlsx")), System.IO.File.ReadAllBytes(saveAs));
        }

        [Fact]
        public void VersionNotesAreFilteredByTheOrganisationChosen()
        {
            // Two notes with the same version and menu belong to modules '共用' and '专营店端'. The
            // organisation filter below must keep only the first.
            Execute("insert into t_cyvatra_version_annoucement (unique_id, version_no, attribute1, belong_module, last_updated_date) values ('VAU3A', 'VU3H', '菜单U3', '共用', localtimestamp), ('VAU3B', 'VU3H', '菜单U3', '专营店端', localtimestamp)");
            using (FrmVersionView view = Open(new FrmVersionView()))
            {
                Field<Control>(view, "lyTextBox21").Text = "VU3H";
                // Organisation '3' is expected to list only the shared note.
                Field<LYCombox2>(view, "lyCombox21").SelectedValue = "3";
                Click(view, "lyButton1_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(view, "lyFlexGrid1");
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("共用", grid[grid.Rows.Fixed, "belong_module"]);
            }
            Assert.Empty(messages);
        }

        [Fact]
        public void CacheTestLoadedByOneCallEachRunsEveryStepFromTheCacheAndFromTheDatabase()
        {
            using (CYVATRA_CacheTest screen = Open(new CYVATRA_CacheTest()))
            {
                foreach (string source in new[] { "lyRadioButton4", "lyRadioButton2" })
                {
                    // Checking each source radio button runs the load at once. The result box must
                    // report the MDM value-list load time for both.
                    Field<RadioButton>(screen, source).Checked = true;
                    Assert.Contains("(MDM值列表)加载用时", Field<Control>(screen, "lyTextBox21").Text);
                }
            }
            Assert.Empty(messages);
        }

        [Fact]
        public void CacheTestCombosStillCascadeAfterALoadFailed()
        {
            // An MDM type naming a table that is not there makes the combined load from the database throw.
            Execute("insert into t_cyvatra_mdm_lookup_type (lookup_type_code, lookup_type_name, lookup_value_table) values ('MT76', '缺表76', 'no_table_76')");
            using (CYVATRA_CacheTest screen = Open(new CYVATRA_CacheTest()))
            {
                // Radio button 4 is checked before MT76 is picked, then 3 and finally 2. Only the
                // last step, the combined database load, is expected to fail.
                Field<RadioButton>(screen, "lyRadioButton4").Checked = true;
                Field<LYCombox2>(screen, "lyCombox28").SelectedValue = "MT76";
                Field<RadioButton>(screen, "lyRadioButton3").Checked = true;
                Field<RadioButton>(screen, "lyRadioButton2").Checked = true;
                // The failure gives one message box titled 温馨提示 and nothing else.
                Assert.Equal(new[] { "MessageBoxForm: 温馨提示" }, messages);
                Field<LYCombox2>(screen, "lyCombox28").SelectedValue = "DB0022";
                // After the failure, picking DB0022 still fills the dependent combo with its
                // values, '男' among them.
                Assert.NotEmpty(((DataTable)Field<LYCombox2>(screen, "lyCombox29").DataSource).Select("Name = '男'"));
            }
            Execute("delete from t_cyvatra_mdm_lookup_type where lookup_type_code = 'MT76'");
        }
    }
}
