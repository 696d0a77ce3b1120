/*
 * Calls service classes directly against the test database, seeding and reading tables with
 * DBVairable's update and query methods. Each test builds the string or object dictionaries the
 * service methods take, then checks the returned counts, flags and tables; some remove their own
 * rows afterwards. Two tests run local HTTP servers, DcrmServer and WxPayServer, on fixed loopback
 * ports inside using blocks, so they are disposed when the test ends. The WeChat test also points
 * a system parameter at its server. MessageType.消息返回标记 is read as the result flag, with "1"
 * expected on success.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml.Linq;
using BankFrontEnd;
using EVRILIO.Service.BaseData;
using EVRILIO.Service.Common;
using EVRILIO.Service.NotifyManage;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework.Component.Security;
using Xunit;

namespace EVRILIO.Tests
{
    /// <summary>Service methods the screens call, through the service classes the start registers, against the database test.sh starts.</summary>
    public class ServicesTests
    {
        [Fact]
        public void MissionIsWrittenListedWithItsPositionsFoundByMenuThenDeleted()
        {
            // One batch of three statements seeds position SVP1, form FrmSvcRemind, and menu SVM1
            // pointing at that form.
            DBVairable.UpdateDataByVairable(@"insert into t_cyvatra_sys_position (position_id, position_code, position_name) values ('SVP1', 'SVP1', '销售顾问');
                insert into t_eap_sys_form (form_id, form_name) values ('SVF1', 'FrmSvcRemind');
                insert into t_eap_sys_menu (menu_id, form_id, menu_name) values ('SVM1', 'SVF1', '待办')", new Dictionary<string, string>(), null);
            MissionService service = new MissionService();
            // LINK_ID SVP1 ties the mission to the seeded position, and GetRemindType later
            // reports it under that position's name 销售顾问.
            Dictionary<string, string> dic = new Dictionary<string, string> { { "CONTENT", "跟进回访" }, { "EXPLAIN", "跟进回访" }, { "IS_ENABLE", "1" },
                { "FORM_NAME", "FrmSvcRemind" }, { "MENU_ID", "SVM1" }, { "DLL_NAME", "a.dll" }, { "CLASS_NAME", "A" }, { "METHOD_NAME", "M" },
                { "USER_ID", "U001" }, { "REMIND_TYPE", "2" }, { "PARAM", "" }, { "LINK_ID", "SVP1" }, { "ICON_NAME", "" } };
            Assert.Equal(1, service.WriteMission(dic, null));

            // Searching REMIND_NAME 回访 matches the content 跟进回访, and the row shows status 是 for
            // the mission saved with IS_ENABLE 1.
            DataTable dt = service.GetRemindType(new Dictionary<string, string> { { "REMIND_NAME", "回访" } });
            Assert.Equal(new object[] { "跟进回访", "销售顾问", "是" }, new[] { dt.Rows[0]["remind_content"], dt.Rows[0]["name"], dt.Rows[0]["status"] });
            // GetMenuID finds the menu by form name: FrmSvcRemind belongs to form SVF1, whose menu
            // is SVM1.
            Assert.Equal("SVM1", service.GetMenuID(new Dictionary<string, string> { { "FORM_NAME", "FrmSvcRemind" } }).Rows[0]["menu_id"]);
            // The remind_id read back is the MSG_ID to delete; after the delete, the same search
            // returns no rows.
            Assert.Equal(1, service.DeleteMission(new Dictionary<string, string> { { "MSG_ID", dt.Rows[0]["remind_id"].ToString() } }));
            Assert.Equal(0, service.GetRemindType(new Dictionary<string, string> { { "REMIND_NAME", "回访" } }).Rows.Count);
        }

        [Fact]
        public void ValueListValueIsAddedThenRenamed()
        {
            ValueListsManageService service = new ValueListsManageService();
            // IS_ADD 1 inserts value 9 (未知) under lookup type DB0022. The second save, with IS_ADD
            // 0, updates that same key to 不详.
            Dictionary<string, object> dic = new Dictionary<string, object> { { StaticConstant.UNIQUE_FLAG, "" }, { "IS_ADD", "1" }, { "HOST_ID", "HOST" },
                { "LOOKUP_TYPE_CODE", "DB0022" }, { "LOOKUP_VALUE_CODE", "9" }, { "LOOKUP_VALUE_NAME", "未知" }, { "IS_ENABLE", "1" }, { "CAR_BRAND_CODE", "NISSAN" } };
            Assert.Equal("1", service.SaveData(dic)[MessageType.消息返回标记]);
            dic["IS_ADD"] = "0";
            dic["LOOKUP_VALUE_NAME"] = "不详";
            Assert.Equal("1", service.SaveData(dic)[MessageType.消息返回标记]);

            // The rows are read before the cleanup delete and asserted after it, so the row is
            // removed even when the assertion fails.
            DataRow[] rows = service.QueryInfoDetail(new Dictionary<string, object> { { "LOOKUP_TYPE_CODE", "DB0022" } }).Select("LOOKUP_VALUE_CODE = '9'");
            DBVairable.UpdateDataByVairable("delete from t_cyvatra_lookup_value where lookup_type_code = 'DB0022' and lookup_value_code = '9'", new Dictionary<string, string>(), "");
            Assert.Equal("不详", Assert.Single(rows)["LOOKUP_VALUE_NAME"]);
        }

        [Fact]
        public void OnlineUserDetailGivesTheAddressOfTheChosenEmployee()
        {
            // Links login admin to employee E001, and records a running-log entry by admin with
            // attribute2 10.0.0.9.
            DBVairable.UpdateDataByVairable("insert into t_mdm_org_account (login_id, login_name, emp_id) values ('L1', 'admin', 'E001');"
                + " insert into t_cyvatra_running_log (running_id, method_user, attribute2) values ('RL2', 'admin', '10.0.0.9')", new Dictionary<string, string>(), "");
            // QUERY_TYPE DETAIL with QUERY_EMP_ID E001 asks about that employee; the single result
            // row's IP_ADR must equal the log entry's attribute2.
            IDictionary<string, object> dic = new Dictionary<string, object> { { StaticConstant.UNIQUE_FLAG, "" }, { "QUERY_TYPE", "DETAIL" }, { "QUERY_EMP_ID", "E001" } };
            DataTable dt = (DataTable)new OperLogService().GetOnLineUserList(dic)[StaticConstant.DT_RESULT];
            Assert.Equal("10.0.0.9", Assert.Single(dt.Rows.Cast<DataRow>())["IP_ADR"]);
        }

        [Fact]
        public void CacheCategoryIsRefreshedRecordedAndReadBackAndServerStatsAreListed()
        {
            CacheManageService service = new CacheManageService();
            // After refreshing 品牌信息, the category row has a non-empty UPDATE_TIME and the cached
            // data includes brand NISSAN. GetServerStatus also lists exactly one curr_connections
            // row.
            service.RefreshCategoryData("品牌信息");

            DataRow brand = service.GetCategory().Select("TYPE_NAME = '品牌信息'")[0];
            Assert.NotEqual("", brand["UPDATE_TIME"].ToString());
            Assert.Contains(service.GetCacheData("品牌信息").Rows.Cast<DataRow>(), r => r["CAR_BRAND_CODE"].ToString() == "NISSAN");
            Assert.Single(service.GetServerStatus().Select("NAME = 'curr_connections'"));
        }

        [Fact]
        public void MemberPasswordIsDesEncryptedWithTheSetKeyAndMemberDealerIsKnownByCardLevels()
        {
            MemberHelperService service = new MemberHelperService();
            // DES_Encrypt's output decrypts back to 123456 through Secret.DecryptDES with the
            // password set below, so both sides use the same key.
            string cipher = service.DES_Encrypt(new Dictionary<string, string> { { "PASS", "123456" } });
            Assert.Equal("123456", new Secret { Password = "dcrm2014" }.DecryptDES(cipher));

            // A card-level row for dealer code SVD1 makes SVD1 a member dealer, while SVD2, which
            // has none, is not. DLR_ID is passed empty in both calls.
            DBVairable.UpdateDataByVairable("insert into t_mdm_dcrm_card_degree (card_degree_code, card_degree_name, dlr_code) values ('G1', '金卡', 'SVD1')", new Dictionary<string, string>(), null);
            Assert.True(service.IsMemberDLR(new Dictionary<string, string> { { "DLR_CODE", "SVD1" }, { "DLR_ID", "" } }));
            Assert.False(service.IsMemberDLR(new Dictionary<string, string> { { "DLR_CODE", "SVD2" }, { "DLR_ID", "" } }));
        }

        [Fact]
        public void DcrmPointsAreReadForTheCardAndSceneAndASettlementOfAMemberDealerIsTaken()
        {
            // The XML handed to DcrmServer holds card M1 at SVD1 with 800 usable points, plus
            // virtual points V01 for scene 101 and V02 for scene 102.
            XElement book = new XElement("Dcrm",
                new XElement("Card", new XAttribute("IC_CARD_NO", "M1"), new XAttribute("DLR_CODE", "SVD1"), new XAttribute("DLR_CAN_USE_POINT", "800")),
                new XElement("Point", new XAttribute("IC_CARD_NO", "M1"), new XAttribute("SCENE_CODE", "101"), new XAttribute("POINT_CODE", "V01")),
                new XElement("Point", new XAttribute("IC_CARD_NO", "M1"), new XAttribute("SCENE_CODE", "102"), new XAttribute("POINT_CODE", "V02")));
            using (DcrmServer server = new DcrmServer("http://127.0.0.1:18891/dcrm/", book))
            {
                server.Start();
                MemberHelperService service = new MemberHelperService();
                // Asking for scene 101 returns the card's points and only V01, since V02 belongs
                // to scene 102.
                IDictionary<string, object> points = service.GetWsMemberPointDetail(new Dictionary<string, string> { { "DLR_CODE", "SVD1" }, { "IC_CARD_NO", "M1" }, { "SCENE_CODE", "101" } });
                Assert.Equal("1", points[MessageType.消息返回标记]);
                Assert.Equal("800", ((DataTable)points["会员卡积分"]).Rows[0]["DLR_CAN_USE_POINT"]);
                DataTable virtualPoints = (DataTable)points["会员卡虚拟积分"];
                Assert.Equal("V01", virtualPoints.Rows[0]["POINT_CODE"]);
                Assert.Equal(1, virtualPoints.Rows.Count);

                DataTable balance = new DataTable();
                // The settlement table carries dealer, balance code, business key and scene.
                // Get_WS_Point returns 1 for member dealer SVD1, and 0 once the dealer is changed
                // to SVD2.
                balance.Columns.AddRange(new[] { new DataColumn("DLR_CODE"), new DataColumn("BALANCE_CODE"), new DataColumn("BUSINESS_KEY"), new DataColumn("SCENE") });
                balance.Rows.Add("SVD1", "B1", "RO1", "101");
                Assert.Equal("1", service.Get_WS_Point(new Dictionary<string, object> { { "获取积分", balance } }));
                balance.Rows[0]["DLR_CODE"] = "SVD2";
                Assert.Equal("0", service.Get_WS_Point(new Dictionary<string, object> { { "获取积分", balance } }));
                // Only one Balance element is in the XML afterwards, so only the SVD1 settlement
                // reached the server.
                Assert.Single(book.Elements("Balance"));
            }
        }

        [Fact]
        public void WeChatPayOrderIsRecordedWithItsQrCodeAndOnlyAPaymentTheServiceReportsIsBooked()
        {
            // Points the WeChat pay address parameter at the local WxPayServer; this update is not
            // undone after the test.
            DBVairable.UpdateDataByVairable("update t_cyvatra_sys_info set parameter_value = 'http://127.0.0.1:18892/wxpay/' where parameter_code = 'SYS_CYVATRA_WXPAY_CIP_URL'", new Dictionary<string, string>(), null);
            using (WxPayServer server = new WxPayServer("http://127.0.0.1:18892/wxpay/"))
            {
                server.Start();
                Dictionary<string, string> order = new Dictionary<string, string> { { "DLR_ID", "HOST" }, { "MONEY", "1234" }, { "SENCE", "SE201" }, { "BIIL_ID", "G1" },
                    { "PRODUCT_ID", "SVP01" }, { "BUSI_NO", "SVB01" }, { "VIN", "" }, { "DLR_CUST_NO", "" }, { "GOODS_BODY", "维修款" }, { "ATTACH", "" }, { "USER_ID", "HOST" } };
                IDictionary<string, object> pay = new EVRILIO.Service.TinyMsg.TinyMsgPayService().LoadTinyMsgPay(order);
                Assert.Equal(new object[] { "1", "SVP01", "gh_pv" }, new[] { pay["STATE"], pay["PRODUCT_ID"], ((DataTable)pay["收款对象"]).Rows[0]["CODE"] });
                Assert.IsAssignableFrom<System.Drawing.Image>(pay["二维码"]);

                DataTable rows = new DataTable();
                rows.Columns.AddRange(new[] { new DataColumn("WEI_NO"), new DataColumn("BUSI_NO") });
                rows.Rows.Add("SVP01", "SVB01");
                Dictionary<string, object> sync = new Dictionary<string, object> { { "Datas", rows }, { "Param", new Dictionary<string, string> { { "DLR_ID", "HOST" }, { "CLIENT_IP", "127.0.0.1" } } } };
                EVRILIO.Service.TinyMsg.TinyMsgPayCheckService check = new EVRILIO.Service.TinyMsg.TinyMsgPayCheckService();
                // While the server reports the order unpaid, the check returns MSG_TYPE 1, and
                // loading the same order again still succeeds with SVP01.
                Assert.Equal("1", check.RefurbishMsgPayDataInfo(sync)["MSG_TYPE"]);
                Assert.Equal("SVP01", new EVRILIO.Service.TinyMsg.TinyMsgPayService().LoadTinyMsgPay(order)["PRODUCT_ID"]);
                // Once the server marks SVP01 paid with amount 1234 and the check runs again,
                // loading the order throws with 单据已付款.
                server.SetPaid("SVP01", "wx-buyer", 1234);
                check.RefurbishMsgPayDataInfo(sync);
                Assert.Contains("单据已付款", Assert.ThrowsAny<System.Exception>(() => new EVRILIO.Service.TinyMsg.TinyMsgPayService().LoadTinyMsgPay(order)).Message);
            }
        }

        [Fact]
        public void CalendarEntryWithPlainKeysIsWritten()
        {
            // The dictionary from CreateStringDictionary(false) takes plain keys such as Subject
            // and DISCRIPTION. The written entry's description is then found by its subject.
            Dictionary<string, string> dic = EVRILIO.Tools.UIHelper.DictionaryNew.CreateStringDictionary(false);
            dic["Subject"] = "试驾回访";
            dic["DISCRIPTION"] = "致电";
            dic["COLOR"] = "Default";
            dic["BEGIN_DATE"] = "2024-03-05 14:30:00";
            dic["END_DATE"] = "2024-03-05 15:00:00";
            Assert.Equal(1, new ScheduleService().WriteSchdule(dic));
            Assert.Equal("致电", DBVairable.QueryDataByVairable("select discription from t_cyvatra_sys_schedule where subject = '试驾回访'", new Dictionary<string, string>(), null).Rows[0][0]);
        }
    }
}
