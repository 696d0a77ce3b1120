/*
 * Drives the application's screens and helper classes in-process against a live database. Each
 * test seeds rows with SQL through DBVairable, opens a screen with Open, fills controls it reaches
 * with Field, runs private event handlers by name with Click, and then checks grids, table counts,
 * files or the recorded message texts. The static field makes services get registered and the
 * admin user signed in once, before any test runs. While a form opened by Open lives, a timer
 * answers every modal window: file dialogs get the saveAs path, and other boxes have their texts
 * added to messages before being closed or accepted. xUnit builds a new instance for each test, so
 * messages and saveAs start empty every time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using EVRILIO.Tools;
using EVRILIO.UI.Common;
using EVRILIO.UI.Common.Controls;
using EVRILIO.UI.Common.DC;
using EVRILIO.UI.Common.DataHisRecord;
using EVRILIO.UI.Common.Dialog;
using EVRILIO.UI.Common.FileUpLoad;
using EVRILIO.UI.Common.NotifyManage;
using EVRILIO.UI.Common.SystemManage;
using EVRILIO.UI.Common.TinyMsg;
using Xunit;

namespace EVRILIO.Tests
{
    /// <summary>
    /// The screens of 008 through their own handlers, with the services the start registers and the
    /// user it signs in, against the database that test.sh starts; message boxes are answered and recorded.
    /// </summary>
    public partial class ScreensTests
    {
        /// <summary>
        /// A static field initializer runs before the class is first used, so Start runs once for
        /// the whole run rather than once per test; the stored object is never read.
        /// </summary>
        private static readonly object started = Start();
        /// <summary>
        /// Filled only by the timer that Open starts, in the order the boxes appear. Tests compare
        /// the whole list, so an extra box makes an exact-match assertion fail.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        /// <summary>The path a file save dialog is answered with (typed as its file name, then saved).</summary>
        private string saveAs;

        /// <summary>
        /// Returns a bare object only so the call can sit in a field initializer; services are
        /// registered before the admin user is signed in.
        /// </summary>
        private static object Start()
        {
            EVRILIO.Main.Program.RegisterServices();
            EVRILIO.Main.Program.SignIn("admin");
            return new object();
        }

        [Fact]
        public void AnnouncementSavedIsFoundByTheQuery()
        {
            // Eight hex characters of a GUID make the title unique per run, so the count of
            // exactly one notice holds on a database that keeps rows from earlier runs.
            string title = "公告" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A picture in the text goes to the server of the notice pictures' scene first.
            System.IO.File.WriteAllText("n38.png", "图38");
            // Port 2121 and the ftp38/pw38 credentials match the ones passed to WithFtpServer
            // below, so the upload reaches that server.
            Execute("insert into t_cyvatra_sys_file_addr (server_m_id, server_m_code, server_m_name, server_m_ipaddr, server_m_port, server_m_user, server_m_pawd, is_enable) values ('FN38', 'PICTURES', '公告图片', '127.0.0.1', '2121', 'ftp38', 'pw38', '1')");
            // The scene code links the notice pictures to server FN38, and its catalog pic38 is
            // the subfolder where the uploaded copy is read back.
            Execute("insert into t_cyvatra_sys_file_upload_scene (scene_id, scene_code, scene_name, server_m_id, scene_catalog, is_enable) values ('SN38', 'cyvatra_notice_pic', '公告图片', 'FN38', 'pic38', '1')");
            // The returned root is combined with the scene catalog and the file name to read the
            // uploaded picture after the save.
            string root = WithFtpServer("ftp38", "pw38", _ =>
            {
                // Disposing the form also disposes the answering timer, through the Disposed
                // handler added in Open.
                using (FrmAnnouncementMaintain maintain = Open(new FrmAnnouncementMaintain()))
                {
                    Field<Control>(maintain, "txtTitle").Text = title;
                    Field<WinHtmlEditor.HtmlEditor>(maintain, "htmlEditor1").BodyHtml = "<IMG src=\"file:///n38.png\">";
                    Click(maintain, "btnSave_Click");
                }
            });
            // Equal content under root/pic38/n38.png shows the picture went to the scene's folder
            // with its name unchanged.
            Assert.Equal("图38", System.IO.File.ReadAllText(System.IO.Path.Combine(root, "pic38", "n38.png")));
            Assert.Contains("发布成功", messages);
            Assert.Equal(1, CountNotices(title));

            using (FrmAnnouncement query = Open(new FrmAnnouncement()))
            {
                Field<Control>(query, "txtTitle").Text = title;
                Click(query, "btnQuery_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(query, "gridNotice");
                // Rows.Fixed counts the header rows, so Fixed + 1 means exactly one data row
                // matched.
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                // The first data row sits at index Rows.Fixed; the column is taken by its name.
                Assert.Equal(title, grid[grid.Rows.Fixed, "ANNOUN_TITLE"]);
            }
        }

        [Fact]
        public void AnnouncementWithoutTitleIsRefused()
        {
            // The count taken before the attempt is compared afterwards to show that the refused
            // save inserted nothing.
            int before = CountNotices(null);
            using (FrmAnnouncementMaintain maintain = Open(new FrmAnnouncementMaintain()))
            {
                Click(maintain, "btnSave_Click");
            }
            // An exact one-element list shows that the refusal text was the only box shown.
            Assert.Equal(new[] { "请填写公告标题" }, messages);
            Assert.Equal(before, CountNotices(null));
        }

        [Fact]
        public void VersionNoteIsSaved()
        {
            // A unique version number keeps the row count at exactly one across runs.
            string no = "V" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (FrmVersionAdd add = Open(new FrmVersionAdd()))
            {
                Field<Control>(add, "lyTextBox21").Text = no;
                Field<Control>(add, "lyTextBox22").Text = "菜单";
                Field<Control>(add, "lyTextBox24").Text = "前";
                Field<Control>(add, "lyTextBox25").Text = "后";
                Click(add, "lyButton1_Click");
            }
            Assert.Contains("保存成功", messages);
            // The :U placeholder is bound to the number by Count.
            Assert.Equal(1, Count("select count(1) from t_cyvatra_version_annoucement where version_no = :U", no));
        }

        [Fact]
        public void VersionNoteWithoutNumberIsRefused()
        {
            using (FrmVersionAdd add = Open(new FrmVersionAdd()))
            {
                // Nothing is filled in, so the number check is the first to fail.
                Click(add, "lyButton1_Click");
            }
            // The refusal text must be the only box shown.
            Assert.Equal(new[] { "请填写版本号" }, messages);
        }

        [Fact]
        public void ValueListTypeIsQueriedAndItsValuesShown()
        {
            using (ValueListsManage screen = Open(new ValueListsManage()))
            {
                // A partial name is typed; the query must return a single type, whose code is
                // checked next.
                Field<Control>(screen, "txt_TYPE_NAME").Text = "性";
                Click(screen, "btn_Query_Click");
                C1FlexGrid types = Field<C1FlexGrid>(screen, "lyFlexGrid1");
                Assert.Equal(types.Rows.Fixed + 1, types.Rows.Count);
                Assert.Equal("DB0022", types[types.Rows.Fixed, "LOOKUP_TYPE_CODE"]);

                // Selects the single found row before the double-click handler runs, so the values
                // grid is filled for that type.
                types.Row = types.Rows.Fixed;
                Click(screen, "lyFlexGrid1_DoubleClick");
                C1FlexGrid values = Field<C1FlexGrid>(screen, "lyFlexGrid2");
                Assert.Equal("男", values[values.Rows.Fixed, "LOOKUP_VALUE_NAME"]);
            }
            // Neither the query nor the double-click may raise any box.
            Assert.Empty(messages);
        }

        [Fact]
        public void OperationLogRowIsFoundByUserName()
        {
            // The creator is the signed-in user, and exec_exception carries the text that the grid
            // shows in its CONTENT column.
            Execute("insert into t_cyvatra_running_log (running_id, running_no, exec_start_time, exec_end_time, exec_result, exec_exception, creator, attribute1, attribute2)"
                + " values ('RL1', 'RN1', localtimestamp, localtimestamp, '1', '查询', 'admin', '1500', '127.0.0.1')");
            using (CYVATRA_OperLogQuery query = Open(new CYVATRA_OperLogQuery()))
            {
                // Only part of the user name is typed, so the query must match on a fragment.
                Field<Control>(query, "txt_username").Text = "adm";
                Click(query, "lyButton1_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(query, "lyFlexGrid1");
                Assert.Empty(messages);
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("查询", grid[grid.Rows.Fixed, "CONTENT"]);
            }
        }

        [Fact]
        public void UsersOnlineScreenOpensAndListsTheUserWithLogRows()
        {
            // Two statements in one call, separated by ';'. The account ties login online9 to
            // employee E001, and the log row names that login as its method user.
            Execute("insert into t_mdm_org_account (login_id, login_name, emp_id) values ('L9', 'online9', 'E001');"
                + " insert into t_cyvatra_running_log (running_id, method_user, attribute2) values ('RL9', 'online9', '10.0.0.8')");
            using (CYVATRA_UserOnLine screen = Open(new CYVATRA_UserOnLine()))
            {
                Field<Control>(screen, "txt_USER_NAME").Text = "online9";
                Click(screen, "btn_query_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "lyFlexGrid1");
                Assert.Empty(messages);
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                // The employee name comes from E001, the employee that the account row points at.
                Assert.Equal("系统管理员", grid[grid.Rows.Fixed, "EMP_NAME"]);
                // The pie of users by organisation type holds the type with the users' count.
                Assert.Contains(Field<System.Windows.Forms.DataVisualization.Charting.Chart>(screen, "chart1").Series[0].Points, p => p.LegendText.StartsWith("#VALX") && p.LegendText != "#VALX0人");
            }
            // The online-user detail of E001 in ServicesTests counts its own rows only.
            Execute("delete from t_mdm_org_account where login_id = 'L9'; delete from t_cyvatra_running_log where running_id = 'RL9'");
        }

        [Fact]
        public void FileServerIsSavedAndFoundByTheQuery()
        {
            using (FrmFileServerConfig screen = Open(new FrmFileServerConfig()))
            {
                // The txt2_ boxes are the edit fields; the query box used later is the separate
                // txt_SERVER_M_CODE.
                Field<Control>(screen, "txt2_SERVER_M_CODE").Text = "FS1";
                Field<Control>(screen, "txt2_SERVER_M_NAME").Text = "文件服务器";
                Field<Control>(screen, "txt2_SERVER_M_IPADDR").Text = "127.0.0.1";
                Field<Control>(screen, "txt2_SERVER_M_PORT").Text = "21";
                Field<Control>(screen, "txt2_SERVER_M_USER").Text = "ftp";
                Field<Control>(screen, "txt2_SERVER_M_PAWD").Text = "ftp";
                Field<VELTALIX.Framework.Controls.LYCombox2>(screen, "comb2_IS_ENABLE").SelectedValue = "1";
                Click(screen, "btn_Save_Click");
                // Exactly one box, the success text, may appear for the first save.
                Assert.Equal(new[] { "保存成功！" }, messages);

                Field<Control>(screen, "txt_SERVER_M_CODE").Text = "FS1";
                Click(screen, "btn_Query_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "lyFlexGrid1");
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                // The grid shows the enable flag "1" as its display name.
                Assert.Equal("启用", grid[grid.Rows.Fixed, "ENABLE_NAME"]);

                // A code saved in lower case is not saved a second time.
                for (int i = 0; i < 2; i++)
                {
                    Field<Control>(screen, "txt2_SERVER_M_CODE").Text = "fs2";
                    Field<Control>(screen, "txt2_SERVER_M_NAME").Text = "备用服务器";
                    Field<Control>(screen, "txt2_SERVER_M_IPADDR").Text = "127.0.0.1";
                    Field<Control>(screen, "txt2_SERVER_M_PORT").Text = "21";
                    Field<Control>(screen, "txt2_SERVER_M_USER").Text = "ftp";
                    Field<Control>(screen, "txt2_SERVER_M_PAWD").Text = "ftp";
                    Field<VELTALIX.Framework.Controls.LYCombox2>(screen, "comb2_IS_ENABLE").SelectedValue = "1";
                    Click(screen, "btn_Save_Click");
                }
                // One row after two identical saves shows that the duplicate code was not stored
                // again.
                Assert.Equal(1, Count("select count(1) from t_cyvatra_sys_file_addr where server_m_code = :U", "fs2"));
            }
        }

        [Fact]
        public void ConditionsAreKeptAsHistoryAndReadBack()
        {
            // A unique form key keeps the saved history apart from earlier runs.
            string form = "FrmHis" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The panel stands for a screen's condition area; its text box is saved under its
            // Name, txtVin, which the second table is filtered on.
            Panel conditions = new Panel();
            conditions.Controls.Add(new VELTALIX.Framework.Controls.LYTextBox2 { Name = "txtVin", Text = "VIN001" });
            using (HisDataSave save = Open(new HisDataSave(form, conditions)))
            {
                Field<Control>(save, "Txt_Name").Text = "常用";
                Click(save, "btn_Save_Click");
            }
            Assert.Equal(new[] { "暂存记录成功!" }, messages);
            // The first table holds the saved record with its NAME; the second holds one KEY/VALUE
            // row per condition control.
            DataTable[] his = HisDataManage.GetControlsHis(form);
            Assert.Equal("常用", Assert.Single(his[0].Rows.Cast<DataRow>())["NAME"]);
            // DataTable.Select filters on KEY, and Assert.Single requires exactly one txtVin
            // entry.
            Assert.Equal("VIN001", Assert.Single(his[1].Select("KEY = 'txtVin'"))["VALUE"]);
        }

        [Fact]
        public void CityDialogGroupsCitiesUnderTheirProvince()
        {
            // A province and an enabled city under it give the dialog a group to build when it
            // loads.
            Execute("insert into t_mdm_org_province (province_id, province_code, province_name, order_no) values ('PS6', 'PS6', '省', 1)");
            Execute("insert into t_mdm_org_city (city_id, city_code, city_name, province_id, is_enable, order_no) values ('CS6', 'CS6', '市', 'PS6', '1', 1)");
            using (CYVATRA_CityQuery dialog = Open(new CYVATRA_CityQuery()))
            {
                Assert.Empty(messages);
                // The check box name is "CheckBox_" followed by the province id; Find with true
                // searches nested controls too.
                Assert.Single(dialog.Controls.Find("CheckBox_PS6", true));
            }
        }

        [Fact]
        public void NotifyRecipientsShowTheirContacts()
        {
            // Links employee E001 to sending link MS6, the id the contact screen is opened with.
            Execute("insert into t_cyvatra_sys_sending_custom (send_user_id, emp_id, send_type, sending_link_id) values ('SS6', 'E001', '1', 'MS6')");
            // The contact details of E001 that the grid must show.
            Execute("insert into t_cyvatra_sys_emp_send_info (emp_id, rec_mobile, rec_email) values ('E001', '13800000006', 'a@b.c')");
            // The first argument is the sending link id whose recipients are listed.
            using (FrmContactInfo contacts = Open(new FrmContactInfo("MS6", "模板")))
            {
                C1FlexGrid grid = Field<C1FlexGrid>(contacts, "lyFlexGrid1");
                Assert.Empty(messages);
                Assert.Equal("13800000006", grid[grid.Rows.Fixed, "MOBILE"]);
            }
        }

        [Fact]
        public void NotifySetupOffersThePartsModule()
        {
            using (FrmSysNotyfySet_PA setup = Open(new FrmSysNotyfySet_PA()))
            {
                Assert.Empty(messages);
                // The module list is the combo's DataSource table, and its first row must carry
                // code PA.
                Assert.Equal("PA", ((DataTable)Field<VELTALIX.Framework.Controls.LYCombox2>(setup, "cbModule").DataSource).Rows[0]["CODE"]);
            }
        }

        [Fact]
        public void DealerDialogListsADealerOfTheTree()
        {
            // An enabled dealer and a relation row (tree type 0) that places it in the
            // organisation tree.
            Execute("insert into t_mdm_org_dlr (dlr_id, dlr_code, dlr_short_name, dlr_full_name, link_addr, manager_name, is_enable) values ('DS7', 'S7', '店', '专营店全称', '地址', '经理', '1')");
            Execute("insert into t_mdm_org_relation_real (org_tree_id, tree_type, org_belong_type, link_id) values ('TS7', '0', '1', 'DS7')");
            using (CYVATRA_DealerQuery dialog = Open(new CYVATRA_DealerQuery()))
            {
                Click(dialog, "lyButton1_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(dialog, "lyFlexGrid1");
                Assert.Empty(messages);
                // Other dealers may also be listed, so the row is searched among the data rows;
                // Single fails if DS7 is missing or appears twice.
                int row = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Single(r => "DS7".Equals(grid[r, "DLR_ID"]));
                Assert.Equal("专营店全称", grid[row, "DLR_FULL_NAME"]);
                Assert.Equal("经理", grid[row, "MANAGER_NAME"]);
            }
        }

        [Fact]
        public void ProvinceDealerDialogGroupsTheDealersWithoutComplaint()
        {
            // Only loading is checked: opening the dialog may raise no box.
            using (CYVATRA_DealerQueryByProvince dialog = Open(new CYVATRA_DealerQueryByProvince()))
                Assert.Empty(messages);
        }

        [Fact]
        public void MessageListShowsASentMessageWithItsReadCount()
        {
            // A sent message, one delivered detail row and one read mark for E001, so the read
            // count should be 1.
            Execute("insert into t_cyvatra_sys_sending_msg (msg_id, msg_title, creator) values ('MS9', '站内信S9', 'E001')");
            Execute("insert into t_cyvatra_sys_sending_msg_d (msg_send_id, msg_id, send_type, is_delived) values ('DS9', 'MS9', '0', '1')");
            Execute("insert into t_cyvatra_msg_pc (msg_id, emp_id, is_readed) values ('MS9', 'E001', '1')");
            using (FrmMsgManage manage = Open(new FrmMsgManage()))
            {
                Field<Control>(manage, "lyTextBox21").Text = "站内信S9";
                Click(manage, "lyButton1_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(manage, "lyFlexGrid1");
                Assert.Empty(messages);
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("MS9", grid[grid.Rows.Fixed, "msg_id"]);
                // Convert.ToString makes the check independent of the numeric type the count
                // column holds.
                Assert.Equal("1", Convert.ToString(grid[grid.Rows.Fixed, "count"]));
            }
        }

        [Fact]
        public void UploadedFileIsListedByItsBusinessNumber()
        {
            // A server, a scene on that server and an upload tied to business number BILL10; the
            // server name in the grid comes through the scene.
            Execute("insert into t_cyvatra_sys_file_addr (server_m_id, server_m_code, server_m_name, server_m_ipaddr, is_enable) values ('FA10', 'FA10', '附件服务器', '127.0.0.1', '1')");
            Execute("insert into t_cyvatra_sys_file_upload_scene (scene_id, scene_code, scene_name, server_m_id, is_enable) values ('SC10', 'SC10', '场景', 'FA10', '1')");
            Execute("insert into t_cyvatra_sys_file_upload_info (upload_id, scene_code, link_code, at_file_name, file_src, upload_time, is_enable) values ('UP10', 'SC10', 'BILL10', 'a.txt', '/SC10', localtimestamp, '1')");
            using (FrmFileUpLoadManage screen = Open(new FrmFileUpLoadManage()))
            {
                Field<Control>(screen, "txt_LINK_CODE").Text = "BILL10";
                Click(screen, "btn_Query_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "lyFlexGrid1");
                Assert.Empty(messages);
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("a.txt", grid[grid.Rows.Fixed, "AT_FILE_NAME"]);
                Assert.Equal("附件服务器", grid[grid.Rows.Fixed, "SERVER_M_NAME"]);
            }
        }

        [Fact]
        public void UploadSceneSavedIsFoundByTheQuery()
        {
            // The server that the scene's server combo is set to below.
            Execute("insert into t_cyvatra_sys_file_addr (server_m_id, server_m_code, server_m_name, server_m_ipaddr, is_enable) values ('FB10', 'FB10', '场景服务器', '127.0.0.1', '1')");
            using (FrmFileUpLoadConfig screen = Open(new FrmFileUpLoadConfig()))
            {
                Field<Control>(screen, "txt2_SCENE_CODE").Text = "SCN10";
                Field<Control>(screen, "txt2_SCENE_NAME").Text = "场景10";
                Field<Control>(screen, "txt2_SCENE_CATALOG").Text = "dir10";
                // SelectedIndex 1 picks the second entry of each list, whatever it holds.
                Field<VELTALIX.Framework.Controls.LYCombox2>(screen, "comb2_ORG_TYPE").SelectedIndex = 1;
                Field<VELTALIX.Framework.Controls.LYCombox2>(screen, "comb2_LINK_MODULE").SelectedIndex = 1;
                Field<VELTALIX.Framework.Controls.LYCombox2>(screen, "comb2_SERVER_M_ID").SelectedValue = "FB10";
                Field<VELTALIX.Framework.Controls.LYCombox2>(screen, "comb2_IS_ENABLE").SelectedValue = "1";
                Click(screen, "btn_Save_Click");
                // The save must show only its success text.
                Assert.Equal(new[] { "保存成功！" }, messages);

                Field<Control>(screen, "txt_SCENE_CODE").Text = "SCN10";
                Click(screen, "btn_Query_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(screen, "lyFlexGrid1");
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("场景10", grid[grid.Rows.Fixed, "SCENE_NAME"]);
                Assert.Equal("启用", grid[grid.Rows.Fixed, "ENABLE_NAME"]);
            }
        }

        [Fact]
        public void SmsAccountSavedEnabledIsFoundByTheQueryAndDisablesTheDealersOther()
        {
            // The finally block deletes the new account and re-enables WX1 even if an assertion
            // fails, so later runs start from the enabled account again.
            try
            {
                // the dealer's account the start brings is enabled: saving another enabled one asks to disable it
                using (FrmSetAccountDetail detail = Open(new FrmSetAccountDetail(), true))
                {
                    // Every one of these boxes gets the same value; only the name, pay account and
                    // enable flag differ.
                    foreach (string box in new[] { "TXTDLR_PHONE", "TXTAPPID", "TXTDLR_ADDRESS", "TXTWECHATTOKEN", "TXTWECHATCODE", "TXTAPPSECRET_KEY", "TXTAPPSECRET_KEY_S", "TEXTPAY_KEY", "TEXTPAY_KEY_S" })
                        Field<Control>(detail, box).Text = "K10";
                    Field<Control>(detail, "TXTWECHATNAME").Text = "公众号10";
                    Field<Control>(detail, "TEXTPAY_ACCOUNT").Text = "1010";
                    Field<VELTALIX.Framework.Controls.LYCombox2>(detail, "com_Is_Enable").SelectedValue = "1";
                    Click(detail, "SaveBtn_Click");
                }
                // The first text is the question accepted through Open's accept flag; the second
                // is the success after saving.
                Assert.Equal(new[] { "当前系统已存在状态为启用的公众号【乘用车公司服务号】,如需继续保存，需将这些公众号重置为停用状态，确认要继续保存吗？", "新增成功！" }, messages);

                using (FrmTinyMsgBaseUserSet query = Open(new FrmTinyMsgBaseUserSet()))
                {
                    C1FlexGrid grid = Field<C1FlexGrid>(query, "lyFlexGrid_TinyMsgList");
                    // Each pair is an account name and the state its single row must show: the new
                    // one enabled, the earlier one now disabled.
                    foreach (string[] account in new[] { new[] { "公众号10", "启用" }, new[] { "乘用车公司服务号", "停用" } })
                    {
                        Field<Control>(query, "txtPublicAccount").Text = account[0];
                        Click(query, "QueryBtn_Click");
                        Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                        Assert.Equal(account[1], grid[grid.Rows.Fixed, "ENABLE_STATE"]);
                    }
                }
                // Still two messages, so the queries raised no box of their own.
                Assert.Equal(2, messages.Count);
            }
            finally
            {
                Execute("delete from t_cyvatra_db_weixin_set where wechatname = '公众号10'; update t_cyvatra_db_weixin_set set is_enable = '1' where weixin_set_id = 'WX1'");
            }
        }

        [Fact]
        public void MemberPointPaymentListsThePointsTheMemberServiceGives()
        {
            // One card record for dealer D10 and card M10: 300 PV points, 800 dealer points and a
            // balance of 50.
            System.Xml.Linq.XElement book = System.Xml.Linq.XElement.Parse("<Dcrm><Card IC_CARD_NO='M10' DLR_CODE='D10' PV_CAN_USE_POINT='300' DLR_CAN_USE_POINT='800' MEMBER_CARD_BALANCE='50'"
                + " END_DATE='2030-01-01' PV_POINT_LOWLIMIT='0' DLR_POINT_LOWLIMIT='0' CARD_BALANCE_LOWLIMIT='0' /></Dcrm>");
            // The local server holds the card record for the service call below; the using block
            // stops it afterwards.
            using (BankFrontEnd.DcrmServer server = new BankFrontEnd.DcrmServer("http://127.0.0.1:18891/dcrm/", book))
            {
                server.Start();
                IDictionary<string, object> points = VELTALIX.TEC.Framework.Component.Container.ContainerContext.Container.Resolve<EVRILIO.Interface.Common.IMemberHelperService>()
                    .GetWsMemberPointDetail(new Dictionary<string, string> { { "DLR_CODE", "D10" }, { "IC_CARD_NO", "M10" }, { "SCENE_CODE", "101" }, { "SMTYPE", "" }, { "CARTYPE", "" } });
                DataSet member = new DataSet();
                // Copy gives tables that belong to no other DataSet, which Tables.Add requires;
                // points maps table names to DataTables.
                member.Tables.Add(((DataTable)points["会员卡积分"]).Copy());
                member.Tables.Add(((DataTable)points["会员卡虚拟积分"]).Copy());
                // The entry data matches the card record: same dealer, card and scene 101.
                MemberEnterInfo enter = new MemberEnterInfo { Scene = "101", SceneName = "维修", DlrCode = "D10", Ic_card_no = "M10", ReceiveMoney = "1000" };
                using (MemberPointPayList pay = Open(new MemberPointPayList(enter, member)))
                {
                    C1FlexGrid grid = Field<C1FlexGrid>(pay, "lyFlexGrid1");
                    Assert.Empty(messages);
                    // The second data row (Fixed + 1) must be the dealer points, and its 800 is
                    // the DLR_CAN_USE_POINT of the card record.
                    Assert.Equal("DLR", grid[grid.Rows.Fixed + 1, "POINT_CODE"]);
                    Assert.Equal(800m, Convert.ToDecimal(grid[grid.Rows.Fixed + 1, "INVENTED_POIOT"]));
                }
            }
        }

        [Fact]
        public void TableExportedToExcelIsReadBack()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("VIN");
            dt.Columns.Add("QTY", typeof(int));
            dt.Rows.Add("VIN10", 3);
            // A fixed temp path; the export writes over it each run.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "export10.xls");
            ExcelHandle excel = new ExcelHandle();
            Assert.True(excel.ExportExcelByPath(dt, path));
            DataTable back = excel.ImportExcelByPath(path);
            Assert.Equal("VIN10", Assert.Single(back.Rows.Cast<DataRow>())["VIN"]);
            // The integer 3 is compared as text, so the column type after import does not matter.
            Assert.Equal("3", back.Rows[0]["QTY"].ToString());
            Assert.Empty(messages);
        }

        [Fact]
        public void BatchPrintRendersTheReportAndLeavesNoPageFiles()
        {
            // The report folder and a minimal report file are placed where PrintHelper resolves
            // them, relative to its own base path.
            System.IO.Directory.CreateDirectory(PrintForm.PrintHelper.GetFullPath(System.IO.Path.Combine("RDLC", "Batch")));
            System.IO.File.WriteAllText(PrintForm.PrintHelper.GetFullPath(System.IO.Path.Combine("RDLC", "Batch", "batch10.rdlc")), "<Report/>");
            // The table name DataSet1 is what the batch binds; an unnamed table is refused.
            DataTable rows = new DataTable("DataSet1");
            rows.Columns.Add("VIN");
            rows.Rows.Add("VIN10");
            PrintBatch batch = new PrintBatch();
            // Adding a table with no name throws, and the message must mention TableName.
            Assert.Contains("TableName", Assert.ThrowsAny<Exception>(() => batch.AddDataSource(new DataTable())).Message);
            // AddParameter returns the batch, so the print call chains on it.
            batch.AddParameter("DLR", "店").PrintData("Batch", "batch10.rdlc", rows);
            // No page image may be left in the working directory after printing.
            Assert.False(System.IO.File.Exists("page1.png"));
            Assert.Single(batch.Report.DataSources);
        }

        [Fact]
        public void AttachmentIsUploadedAndDownloadedThroughThePortOfItsServer()
        {
            // The download folder is unique per run and ends with "/", so the file name is simply
            // appended to it in the final check.
            string local = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "p66.txt"), down = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "down" + Guid.NewGuid().ToString("N")) + "/";
            System.IO.File.WriteAllText(local, "附件66");
            System.IO.Directory.CreateDirectory(down);
            // Port 2121 and the ftp66/pw66 credentials match the server started below; scene SC66
            // stores into folder att66.
            Execute("insert into t_cyvatra_sys_file_addr (server_m_id, server_m_code, server_m_name, server_m_ipaddr, server_m_port, server_m_user, server_m_pawd, is_enable) values ('FP66', 'FP66', 'FTP', '127.0.0.1', '2121', 'ftp66', 'pw66', '1')");
            Execute("insert into t_cyvatra_sys_file_upload_scene (scene_id, scene_code, scene_name, server_m_id, scene_catalog, is_enable) values ('SC66', 'SC66', '端口', 'FP66', 'att66', '1')");
            // The root returned here is not needed; the check reads the downloaded copy instead.
            WithFtpServer("ftp66", "pw66", _ =>
            {
                // An open host form keeps the answering timer alive during the upload and
                // download, so the completion box is recorded.
                using (Form host = Open(new Form()))
                {
                    // A non-empty result counts as a successful upload.
                    Assert.NotEqual(string.Empty, AttachmentHelper.Upload("NISSAN", "BILL66", "SC66", local));
                    // 下载 into the folder the folder dialog leaves.
                    DataTable rows = DBVairable.QueryDataByVairable("select file_src, at_file_name, attribute2 file_real_name, 'ftp66' server_m_user, 'pw66' server_m_pawd, upload_id from t_cyvatra_sys_file_upload_info where link_code = 'BILL66'", new Dictionary<string, string>(), "");
                    // Sets the private static fields by reflection: the target folder, the rows to
                    // fetch and the waiting box.
                    foreach (KeyValuePair<string, object> chosen in new Dictionary<string, object> { { "directory", down }, { "rows_waitingToDownload", rows.Rows }, { "downloadWaitingBox", new CYVATRA_FrmMsgBox() } })
                        typeof(AttachmentHelper).GetField(chosen.Key, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, chosen.Value);
                    // Runs the private static download directly, without going through the folder
                    // dialog.
                    typeof(AttachmentHelper).GetMethod("DownLoadFile", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
                }
            });
            Assert.Equal(new[] { "下载完成" }, messages);
            // The download keeps the original file name p66.txt and its content.
            Assert.Equal("附件66", System.IO.File.ReadAllText(down + "p66.txt"));
        }

        [Fact]
        public void Excel2007ExportWithMergesOrAGridRenamesAndKeepsOnlyTheColumnsOfItsDictionary()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("CODE");
            dt.Columns.Add("NOTE");
            dt.Rows.Add("C74", "x");
            string merged = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "merged74.xlsx"), fromGrid = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "grid74.xlsx");
            // Deleting first makes sure the files checked below come from this run; File.Delete
            // does not throw when the file is missing.
            System.IO.File.Delete(merged);
            System.IO.File.Delete(fromGrid);
            // Only CODE is mapped, to header 编码; NOTE has no entry and must not appear.
            Dictionary<string, string> dic = new Dictionary<string, string> { { "CODE", "编码" } };
            // A copy is passed so that whatever the first export does to the columns, the second
            // export starts from the original table.
            Assert.True(new ExcelFor2007().ExportExcelByPath(dt.Copy(), merged, "T", "D", dic, new List<mergedCells>()));
            Assert.True(new ExcelFor2007().ExportExcelByPath(dt, fromGrid, "T", "D", dic, new VELTALIX.Framework.Controls.LYFlexGrid()));
            // In both files the third row (index 2) must hold the single renamed header and no
            // cell for NOTE.
            foreach (string path in new[] { merged, fromGrid })
                using (System.IO.FileStream fs = System.IO.File.OpenRead(path))
                    Assert.Equal(new[] { "编码" }, NPOI.SS.UserModel.WorkbookFactory.Create(fs).GetSheetAt(0).GetRow(2).Cells.Select(c => c.StringCellValue));
        }

        [Fact]
        public void FlexGridExportMergesEachRunOfEqualValuesOnItsOwn()
        {
            // A grid with one header row and two columns whose captions become the sheet's header.
            var grid = new VELTALIX.Framework.Controls.LYFlexGrid();
            grid.Cols.Count = 2;
            grid.Rows.Count = 1;
            grid[0, 0] = "编码";
            grid[0, 1] = "序号";
            DataTable dt = new DataTable();
            dt.Columns.Add("CODE");
            dt.Columns.Add("NO");
            // Codes A, A, B, A, A with NO set to the row index 0 to 4, so equal codes form two
            // separate runs of A.
            foreach (string code in new[] { "A", "A", "B", "A", "A" })
                dt.Rows.Add(code, dt.Rows.Count);
            // Setting saveAs makes Open's timer type this path into the save dialog and accept it.
            saveAs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "merge75.xlsx");
            System.IO.File.Delete(saveAs);
            using (Form host = Open(new Form()))
                new ExcelHandle().ExportFlexGridExcelByDialog(grid, 1, dt, "merge75", false, "T", "D");
            Assert.Equal(new[] { "导出成功" }, messages);
            using (System.IO.FileStream fs = System.IO.File.OpenRead(saveAs))
                Assert.Equal(new[] { "A1:B1", "A2:B2", "A4:A5", "A7:A8" }, new NPOI.XSSF.UserModel.XSSFWorkbook(fs).GetSheetAt(0).MergedRegions.Select(r => r.FormatAsString()));
        }

        /// <summary>
        /// Runs SQL with no bound parameters; callers also pass several statements separated by
        /// ';'.
        /// </summary>
        private static void Execute(string sql)
        {
            DBVairable.UpdateDataByVairable(sql, new Dictionary<string, string>(), "");
        }

        /// <summary>
        /// The value is bound to the :U placeholder, and the first cell of the result is taken as
        /// the count.
        /// </summary>
        private static int Count(string sql, string value)
        {
            return Convert.ToInt32(DBVairable.QueryDataByVairable(sql, new Dictionary<string, string> { { "U", value } }, "").Rows[0][0]);
        }

        /// <summary>
        /// A null title is sent as an empty string in TITLE; a title counts announcements with
        /// exactly that title.
        /// </summary>
        private static int CountNotices(string title)
        {
            IDictionary<string, string> param = new Dictionary<string, string>();
            param["TITLE"] = title ?? string.Empty;
            DataTable dt = DBVairable.QueryDataByVairable(
                "select count(1) from t_cyvatra_sys_announcement where announ_title = :TITLE or :TITLE is null", param, "");
            return Convert.ToInt32(dt.Rows[0][0]);
        }

        /// <summary>Shows the screen (its Load runs) with a timer that closes each message box it opens, or with
        /// <paramref name="accept"/> answers a question box with its first choice (是/确定).</summary>
        private T Open<T>(T form, bool accept = false) where T : Form
        {
            // Every 100 ms the timer checks for modal windows; it runs on the UI thread, so it
            // fires while a dialog's own message loop is running.
            Timer answer = new Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                // The open forms are copied first because closing a box changes
                // Application.OpenForms during the loop.
                foreach (Form open in new List<Form>(OpenForms()))
                {
                    // File dialogs show as modal forms whose type is nested in CommonDialog; they
                    // are answered only when a test has set saveAs.
                    if (open.Modal && saveAs != null && open.GetType().DeclaringType == typeof(CommonDialog))
                    {
                        // The editable drop-down combo is the file name box; the accept button
                        // then saves under that path.
                        open.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = saveAs;
                        ((Button)open.AcceptButton).PerformClick();
                    }
                    else if (open.Modal)
                    {
                        // Boxes other than CYVATRA_FrmMsgBox are recorded by type name and
                        // caption; the application's own box is recorded only by its labels.
                        if (!(open is CYVATRA_FrmMsgBox)) messages.Add(open.GetType().Name + ": " + open.Text);
                        foreach (Control c in open.Controls)
                            if (c is Label) messages.Add(c.Text.TrimStart('?', '×', ' '));
                        // With accept set, the application's box is confirmed through its accept
                        // button; every other box is closed.
                        if (accept && open is CYVATRA_FrmMsgBox) ((Button)open.AcceptButton).PerformClick(); else open.Close();
                    }
                }
            };
            answer.Start();
            // The timer lives as long as the form and is disposed with it.
            form.Disposed += (s, e) => answer.Dispose();
            form.Show();
            // DoEvents lets the form's Load and any queued messages run before the test continues.
            Application.DoEvents();
            return form;
        }

        private static IEnumerable<Form> OpenForms()
        {
            // Yields lazily, so the caller copies the list before closing anything.
            foreach (Form f in Application.OpenForms) yield return f;
        }

        private static void Click(Form form, string handler, EventArgs e = null)
        {
            // Only non-public instance methods are searched; the form itself is the sender and
            // EventArgs.Empty the default arguments.
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, e ?? EventArgs.Empty });
        }

        private static T Field<T>(Form form, string name) where T : class
        {
            // Walks up the base types because GetField does not return private fields declared in
            // a base class.
            for (Type t = form.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(form);
            }
            // Reached only when no type in the chain declares a field of that name.
            throw new MissingFieldException(form.GetType().Name, name);
        }

        [Fact]
        public void FirstFormClosedInTheMainTabsTakesItsTabAlong()
        {
            KRBTabControl.KRBTabControl tabMain = new KRBTabControl.KRBTabControl { Name = "tabMain" };
            tabMain.TabPages.Add(new VELTALIX.KRBTabControl.TabPageEx("首页"));
            using (Form mdi = Open(new Form { Name = "MDIFrame", Controls = { tabMain } }))
            using (CYVATRA_BaseForm opener = new CYVATRA_BaseForm())
            {
                FrmVersionAdd screen = new FrmVersionAdd();
                opener.OpenFormInMDI(screen);
                // Opening the screen in the main window adds a second tab.
                Assert.Equal(2, tabMain.TabPages.Count);
                screen.Close();
                // Once its messages are handled, the main window still shows its first tab.
                Application.DoEvents();
                // Only the first page remains, so closing the screen removed its tab.
                Assert.Equal(new[] { "首页" }, tabMain.TabPages.Cast<TabPage>().Select(t => t.Text));
            }
        }

        [Fact]
        public void BatchPrintedTwiceBindsOnlyTheNewTable()
        {
            System.IO.Directory.CreateDirectory(PrintForm.PrintHelper.GetFullPath(System.IO.Path.Combine("RDLC", "Batch")));
            System.IO.File.WriteAllText(PrintForm.PrintHelper.GetFullPath(System.IO.Path.Combine("RDLC", "Batch", "batch11.rdlc")), "<Report/>");
            DataTable first = new DataTable("DataSet1");
            first.Columns.Add("VIN");
            first.Rows.Add("VIN11");
            // Clone copies the schema and the name DataSet1 but no rows, so the second table has
            // its own single row.
            DataTable second = first.Clone();
            second.Rows.Add("VIN12");
            PrintBatch batch = new PrintBatch();
            batch.PrintData("Batch", "batch11.rdlc", first);
            batch.PrintData("Batch", "batch11.rdlc", second);
            // After the second print only one data source remains, and it is the second table
            // itself.
            Assert.Same(second, Assert.Single(batch.Report.DataSources).Value);
        }
    }
}
