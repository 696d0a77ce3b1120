using System.Collections.Generic;
using System.Linq;
using System.Data;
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
            DBVairable.UpdateDataByVairable(@"insert into t_cyvatra_sys_position (position_id, position_code, position_name) values ('SVP1', 'SVP1', '销售顾问');
                insert into t_eap_sys_form (form_id, form_name) values ('SVF1', 'FrmSvcRemind');
                insert into t_eap_sys_menu (menu_id, form_id, menu_name) values ('SVM1', 'SVF1', '待办')", new Dictionary<string, string>(), null);
            MissionService service = new MissionService();
            Dictionary<string, string> dic = new Dictionary<string, string> { { "CONTENT", "跟进回访" }, { "EXPLAIN", "跟进回访" }, { "IS_ENABLE", "1" },
                { "FORM_NAME", "FrmSvcRemind" }, { "MENU_ID", "SVM1" }, { "DLL_NAME", "a.dll" }, { "CLASS_NAME", "A" }, { "METHOD_NAME", "M" },
                { "USER_ID", "U001" }, { "REMIND_TYPE", "2" }, { "PARAM", "" }, { "LINK_ID", "SVP1" }, { "ICON_NAME", "" } };
            Assert.Equal(1, service.WriteMission(dic, null));

            DataTable dt = service.GetRemindType(new Dictionary<string, string> { { "REMIND_NAME", "回访" } });
            Assert.Equal(new object[] { "跟进回访", "销售顾问", "是" }, new[] { dt.Rows[0]["remind_content"], dt.Rows[0]["name"], dt.Rows[0]["status"] });
            Assert.Equal("SVM1", service.GetMenuID(new Dictionary<string, string> { { "FORM_NAME", "FrmSvcRemind" } }).Rows[0]["menu_id"]);
            Assert.Equal(1, service.DeleteMission(new Dictionary<string, string> { { "MSG_ID", dt.Rows[0]["remind_id"].ToString() } }));
            Assert.Equal(0, service.GetRemindType(new Dictionary<string, string> { { "REMIND_NAME", "回访" } }).Rows.Count);
        }

        [Fact]
        public void ValueListValueIsAddedThenRenamed()
        {
            ValueListsManageService service = new ValueListsManageService();
            Dictionary<string, object> dic = new Dictionary<string, object> { { StaticConstant.UNIQUE_FLAG, "" }, { "IS_ADD", "1" }, { "HOST_ID", "HOST" },
                { "LOOKUP_TYPE_CODE", "DB0022" }, { "LOOKUP_VALUE_CODE", "9" }, { "LOOKUP_VALUE_NAME", "未知" }, { "IS_ENABLE", "1" }, { "CAR_BRAND_CODE", "NISSAN" } };
            Assert.Equal("1", service.SaveData(dic)[MessageType.消息返回标记]);
            dic["IS_ADD"] = "0";
            dic["LOOKUP_VALUE_NAME"] = "不详";
            Assert.Equal("1", service.SaveData(dic)[MessageType.消息返回标记]);

            DataRow[] rows = service.QueryInfoDetail(new Dictionary<string, object> { { "LOOKUP_TYPE_CODE", "DB0022" } }).Select("LOOKUP_VALUE_CODE = '9'");
            DBVairable.UpdateDataByVairable("delete from t_cyvatra_lookup_value where lookup_type_code = 'DB0022' and lookup_value_code = '9'", new Dictionary<string, string>(), "");
            Assert.Equal("不详", Assert.Single(rows)["LOOKUP_VALUE_NAME"]);
        }

        [Fact]
        public void OnlineUserDetailGivesTheAddressOfTheChosenEmployee()
        {
            // CYVATRA_UserOnLine itself can't open under Mono (its charts are not implemented there).
            DBVairable.UpdateDataByVairable("insert into t_mdm_org_account (login_id, login_name, emp_id) values ('L1', 'admin', 'E001');"
                + " insert into t_cyvatra_running_log (running_id, method_user, attribute2) values ('RL2', 'admin', '10.0.0.9')", new Dictionary<string, string>(), "");
            IDictionary<string, object> dic = new Dictionary<string, object> { { StaticConstant.UNIQUE_FLAG, "" }, { "QUERY_TYPE", "DETAIL" }, { "QUERY_EMP_ID", "E001" } };
            DataTable dt = (DataTable)new OperLogService().GetOnLineUserList(dic)[StaticConstant.DT_RESULT];
            Assert.Equal("10.0.0.9", Assert.Single(dt.Rows.Cast<DataRow>())["IP_ADR"]);
        }

        [Fact]
        public void CacheCategoryIsRefreshedRecordedAndReadBackAndServerStatsAreListed()
        {
            CacheManageService service = new CacheManageService();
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
            string cipher = service.DES_Encrypt(new Dictionary<string, string> { { "PASS", "123456" } });
            Assert.Equal("123456", new Secret { Password = "dcrm2014" }.DecryptDES(cipher));

            DBVairable.UpdateDataByVairable("insert into t_mdm_dcrm_card_degree (card_degree_code, card_degree_name, dlr_code) values ('G1', '金卡', 'SVD1')", new Dictionary<string, string>(), null);
            Assert.True(service.IsMemberDLR(new Dictionary<string, string> { { "DLR_CODE", "SVD1" }, { "DLR_ID", "" } }));
            Assert.False(service.IsMemberDLR(new Dictionary<string, string> { { "DLR_CODE", "SVD2" }, { "DLR_ID", "" } }));
        }

        [Fact]
        public void CalendarEntryWithPlainKeysIsWritten()
        {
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
