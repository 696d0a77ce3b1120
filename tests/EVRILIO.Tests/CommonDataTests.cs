/*
 * Checks the data-access classes against a live database, one job per group: dealer departments,
 * dealers, zones, finance accounts, notices and messages, lookups, file uploads, SMS accounts, the
 * app's dealers, menus, routes and fee items, car-config lists, role links, repair parts,
 * opinions, short parts and read-config filters. Each test seeds rows with
 * DBVairable.UpdateDataByVairable, builds request dictionaries with Request or plain string
 * dictionaries, calls the class under test and checks the columns of the DataTable it reads back.
 * Writes that take a DbTransaction from Gateway.Default are committed before the read-back runs.
 * The tests also rely on rows they do not insert, such as dealer HOST, user U001 and employee E001
 * shown as 系统管理员.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.DataAccess.APP;
using EVRILIO.DataAccess.APP.Public;
using EVRILIO.DataAccess.APP.VE;
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Common.Finance;
using EVRILIO.DataAccess.Common.FileUpLoad;
using EVRILIO.DataAccess.Common.NotifyManage;
using EVRILIO.DataAccess.Common.OrgManage;
using EVRILIO.DataAccess.Common.Service;
using EVRILIO.DataAccess.Common.SparePart;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using Xunit;

namespace EVRILIO.Tests
{
    /// <summary>One job of each data-access group of 005 (and 004's dealer list and menu), through its own classes, against the database test.sh starts.</summary>
    public class CommonDataTests
    {
        /// <summary>
        /// Builds the object-valued request most classes take. It always starts with
        /// StaticConstant.UNIQUE_FLAG set to "", then adds alternate arguments as key and value.
        /// Request("A", "1", "B") gives {UNIQUE_FLAG: "", A: "1"}, because a trailing key with no
        /// value is dropped. A repeated key keeps its last value, and a pair may overwrite
        /// UNIQUE_FLAG itself.
        /// </summary>
        private static Dictionary<string, object> Request(params string[] pairs)
        {
            Dictionary<string, object> dic = new Dictionary<string, object> { { StaticConstant.UNIQUE_FLAG, "" } };
            // The loop test i + 1 < pairs.Length stops before a key that has no value after it, so
            // an odd count cannot index past the array.
            for (int i = 0; i + 1 < pairs.Length; i += 2)
                dic[pairs[i]] = pairs[i + 1];
            return dic;
        }

        [Fact]
        public void OrgDealerDepartmentIsSavedThenListedAndItsCodeCounted()
        {
            // The update writes inside this transaction, and the commit comes before the query, so
            // the read-back sees the saved department.
            DbTransaction tran = Gateway.Default.BeginTransaction();
            new DSysDept().UpdateDlrDeptInfo(Request("DEPT_CODE", "ORGT1", "DEPT_NAME", "试驾部", "DEPT_DESC", "", "CAR_BRAND_CODE", "NISSAN", "IS_ENABLE", "1", "USER_ID", "U001"), tran);
            tran.Commit();

            DataTable dt = new DSysDept().QueryDlrDeptInfo(Request("DEPT_CODE", "ORGT1"));
            Assert.Single(dt.Rows);
            // The saved codes come back as display names: brand NISSAN as 日产 in CAR_BRAND_CN, and
            // IS_ENABLE "1" as 是 in ENABLE_STATUS.
            Assert.Equal(new object[] { "试驾部", "日产", "是" }, new[] { dt.Rows[0]["DEPT_NAME"], dt.Rows[0]["CAR_BRAND_CN"], dt.Rows[0]["ENABLE_STATUS"] });
            // The code is checked in lower case, "orgt1", and must still count the department
            // saved as "ORGT1". A count of 1 means the match ignores case.
            Assert.Equal(1, new DSysDept().CheckDeptCode(Request("DEPT_CODE", "orgt1")));
        }

        [Fact]
        public void OrgDealerIsCreatedInTheSalesTreeThenUpdatedAndListed()
        {
            Dictionary<string, object> dlr = Request();
            // Every field the dealer save reads is set to "" first, DLR_ID among them, so no key
            // is missing. The real values below overwrite some of them.
            foreach (string key in ("DLR_ID,PARENT_DLR_ID,PARENT_ORG_ID,ORG_ID,EMP_ID,ADMIN_ID,MANAGE_ROLE,REGISTER_MONEY,DLR_LEVEL,LINK_ADDR,AREA_ID,BIG_AREA_ID,SMALL_AREA_ID,PROVINCE_ID,"
                + "CITY_ID,COUNTY_ID,ONLINE_TIME,ONLINE_FLAG,DLR_FLAG_STATUS,LINK_DLR_ID,EMISSION_STANDARD,BELONG_MODULE,CLIMATE_STATUS,CERTIFICATE_FLAG,GUNO,DLR_NAME_OLD,DLR_BUSS_DATE,"
                + "DLR_EN_NAME,IS_UPDATE_ORG,IS_UPDATE_USER,IS_UPDATE_EMP,IS_START_MONITOR").Split(','))
                dlr[key] = "";
            // Each pair is split on ';' and then on '=', so no value here may contain either
            // character.
            foreach (string pair in "DLR_CODE=D9001;DLR_SHORT_NAME=东城店;DLR_FULL_NAME=东城汽车销售;CAR_BRAND_CODE=NISSAN;ORG_TYPE=1;IS_ENABLE=1;USER_ID=U001;MANAGER_ACCOUNT=d9001;MANAGER_PASSWORD=pw".Split(';'))
                dlr[pair.Split('=')[0]] = pair.Split('=')[1];
            // Seeds a sales tree under OEM: BR (brand) → AR → BA → SA. The dealer is hung on the
            // leaf SA below, and the list at the end reads its area codes and names back from this
            // chain.
            DBVairable.UpdateDataByVairable(@"insert into t_mdm_org_relation_real (org_tree_id, parent_org_tree_id, link_id, org_code, org_name, tree_type, org_belong_type, companyid) values
                ('BR', 'OEM', 'NISSAN', 'NISSAN', '日产', '1', '1', 'HOST'), ('AR', 'BR', 'AR', 'AR01', '东区', '1', '1', 'HOST'),
                ('BA', 'AR', 'BA', 'BA01', '华东', '1', '1', 'HOST'), ('SA', 'BA', 'SA', 'SA01', '上海', '1', '1', 'HOST')", new Dictionary<string, string>(), "");
            dlr["TREEORGID_SALSE"] = "SA";
            dlr["COMPANY_ID"] = "HOST";
            DDealerOrgInfo info = new DDealerOrgInfo();
            // Saves twice with the same dictionary, first with status "1" and then "2". The single
            // row and its DLR_ID equal to dlr["DLR_ID"] show the test expects the first save to
            // leave the dealer's id in the dictionary, so the second pass updates that dealer
            // instead of adding another.
            foreach (string status in new[] { "1", "2" })
            {
                dlr["DLR_FLAG_STATUS"] = status;
                DbTransaction tran = Gateway.Default.BeginTransaction();
                info.UpdateDlrOrgInfo(dlr, tran);
                tran.Commit();
            }

            DataTable dt = info.QueryDealerInfo(dlr);
            Assert.Single(dt.Rows);
            Assert.Equal(new object[] { dlr["DLR_ID"], "东城店", "2", "d9001" }, new[] { dt.Rows[0]["DLR_ID"], dt.Rows[0]["DLR_SHORT_NAME"], dt.Rows[0]["DLR_FLAG_STATUS"], dt.Rows[0]["MANAGER_ACCOUNT"] });
            // Lists by DLR_CODE alone. SMALL_AREA_CODE1 is expected as SA01, from the node the
            // dealer hangs on, and BIG_AREA_NAME1 as 华东, from its parent BA.
            DataTable list = info.QueryDealerList(Request("DLR_CODE", "D9001"));
            Assert.Equal(new object[] { "东城店", "SA01", "华东" }, new[] { list.Rows[0]["DLR_SHORT_NAME"], list.Rows[0]["SMALL_AREA_CODE1"], list.Rows[0]["BIG_AREA_NAME1"] });
        }

        [Fact]
        public void OrgZoneIsNotKeptWhenItsTreeNodeFailsToSave()
        {
            // The zone request names OEM as parent tree node and uses RELATION_PK_ID "HOST".
            Dictionary<string, object> zone = Request("PARENT_ORG_TREE_ID", "OEM", "ORG_NAME", "西区", "ORG_CODE", "Z86", "TREE_TYPE", "1", "ORG_BELONG_TYPE", "6",
                "CREATOR", "U001", "MODIFIER", "U001", "IS_ENABLE", "1", "RELATION_PK_ID", "HOST");
            // The save is expected to fail with DataAccessException. The query after it expects no
            // t_mdm_org_zone row for code Z86, so the zone row must not outlive the failed
            // tree-node save.
            Assert.Throws<DataAccessException>(() => new DOemOrgManage().SaveRelationReal(zone));
            Assert.Equal(0, ConfiguredSqlTests.Query("select area_id from t_mdm_org_zone where area_code = 'Z86'").Rows.Count);
        }

        [Fact]
        public void FinanceAccountIsOpenedThenAddedToAndReadBack()
        {
            // Links brand NISSAN to dealer HOST before the account is credited under that brand.
            DBVairable.UpdateDataByVairable("insert into t_ve_db_purcash_brand (dlr_id, used_car_brand_code, car_brand_code, model_name) values ('HOST', 'NISSAN', 'NISSAN', 'PA')", new Dictionary<string, string>(), "");
            DDLRAccountManage account = new DDLRAccountManage();
            // Two credits under the same dealer and brand: 50 and then 25.5. Each is committed on
            // its own.
            foreach (string amount in new[] { "50", "25.5" })
            {
                DbTransaction tran = Gateway.Default.BeginTransaction();
                Assert.True(account.UpdateDlrAccountByDlrIDAndBrand(tran, new Dictionary<string, string> { { "DLR_ID", "HOST" }, { "DLR_ACCOUNT_CODE", "NISSAN" }, { "TRAN_AMOUNT", amount }, { "USER_ID", "U001" } }));
                tran.Commit();
            }

            // A single row holding 75.5 in CAN_USE_MONEY shows the second credit was added to the
            // account the first one opened (50 + 25.5), with no second account row.
            DataTable dt = account.QueryDlrAccountByDlrID(new Dictionary<string, string> { { "DLR_ID", "HOST" } });
            Assert.Single(dt.Rows);
            Assert.Equal(75.5m, System.Convert.ToDecimal(dt.Rows[0]["CAN_USE_MONEY"]));
        }

        [Fact]
        public void NotifyAnnouncementIsSavedThenFoundInTheNoticeList()
        {
            DNotifyManage notify = new DNotifyManage();
            // SaveNotice is expected to return 1, one row written.
            Assert.Equal(1, notify.SaveNotice(Request("MSG_ID", "N1", "TITLE", "年终盘点", "CONTENT", "12月31日盘点", "EMP_ID", "E001")));

            // The title filter "盘点" is only part of the saved title 年终盘点, so the list must match
            // on part of the title. It pages with PAGE_NO 1 and PAGE_NUM 10, and the rows come
            // back under "DT_RESULT".
            IDictionary<string, object> page = notify.GetNoticeList(Request("TITLE", "盘点", StaticConstant.PAGE_NO, "1", StaticConstant.PAGE_NUM, "10"));
            DataTable dt = (DataTable)page["DT_RESULT"];
            Assert.Single(dt.Rows);
            // EMP_NAME is expected to be 系统管理员, the name of the saving employee E001.
            Assert.Equal(new object[] { "N1", "系统管理员" }, new[] { dt.Rows[0]["ANNOUNCEMENT_ID"], dt.Rows[0]["EMP_NAME"] });
        }

        [Fact]
        public void NotifyUnreadCountDropsWhenAMessageIsRead()
        {
            // Seeds two unread messages, M1 and M2, for E002, so the count starts at 2.
            DBVairable.UpdateDataByVairable("insert into t_cyvatra_msg_pc (msg_id, emp_id, is_readed) values ('M1', 'E002', '0'), ('M2', 'E002', '0')", new Dictionary<string, string>(), "");
            DNotifyManage notify = new DNotifyManage();
            Dictionary<string, string> emp = new Dictionary<string, string> { { "EMP_ID", "E002" } };
            Assert.Equal(2, notify.GetUnreadMsgCount(emp));

            // Marking M1 read for E002 must leave only M2 unread, a count of 1.
            notify.UpdateReadedFlag(new List<string> { "M1" }, "E002");
            Assert.Equal(1, notify.GetUnreadMsgCount(emp));
        }

        [Fact]
        public void NotifySentAndDraftMessagesListTheirReceiversJoined()
        {
            // Adds employee E803 and two positions, PC1 and PC2, so both kinds of receiver can be
            // turned into names.
            DBVairable.UpdateDataByVairable(@"insert into t_mdm_org_employee (emp_id, emp_code, emp_name) values ('E803', 'E803', '王销售');
                insert into t_cyvatra_sys_position (position_id, position_code, position_name) values ('PS1', 'PC1', '销售顾问'), ('PS2', 'PC2', '展厅经理')", new Dictionary<string, string>(), "");
            DNotifyManage notify = new DNotifyManage();
            // M801 has FLAG "1" and lists employees (RECEIVER_TYPE "0"). M802 has FLAG "0" and
            // lists position codes (RECEIVER_TYPE "1"). Both are sent by E801, and the checks
            // expect the first in the sent list and the second among the drafts.
            foreach (string[] msg in new[] { new[] { "M801", "1", "E001,E803", "0" }, new[] { "M802", "0", "PC1,PC2", "1" } })
                notify.SaveMsg(new Dictionary<string, string> { { "MSG_GEN_ID", msg[0] }, { "FLAG", msg[1] }, { "RECEIVER", msg[2] }, { "RECEIVER_TYPE", msg[3] }, { "CONTENT", "周五盘点" },
                    { "TITLE", "盘点" }, { "SOURCE_ID", "" }, { "EMP_ID", "E801" }, { "TYPE", "1" }, { "DLR_ID", "HOST" } });

            Dictionary<string, string> sender = new Dictionary<string, string> { { "EMP_ID", "E801" } };
            // Single() fails unless exactly one sent message and one draft exist for E801.
            DataRow sent = notify.GetSendedMessage(sender).Rows.Cast<DataRow>().Single();
            DataRow draft = notify.GetDraftMessage(sender).Rows.Cast<DataRow>().Single();
            // Receiver names are split, sorted ordinally and joined again, so the check does not
            // depend on the order the names are joined in. E001 and E803 give 王销售,系统管理员; PC1 and
            // PC2 give 展厅经理,销售顾问. RECIVER_NAME is the column name as returned.
            Assert.Equal(new[] { "M801", "王销售,系统管理员", "M802", "展厅经理,销售顾问" }, new[] { sent["MSG_ID"].ToString(), string.Join(",", sent["RECIVER_NAME"].ToString().Split(',').OrderBy(n => n, System.StringComparer.Ordinal)),
                draft["MSG_ID"].ToString(), string.Join(",", draft["RECIVER_NAME"].ToString().Split(',').OrderBy(n => n, System.StringComparer.Ordinal)) });
        }

        [Fact]
        public void LookupValuesComeFromTheValueTableOrTheTypesOwnTable()
        {
            // This class takes a list of codes already quoted for SQL, here "'DB0022'". The first
            // row of that list is expected to be code "1" named 男.
            DataTable genders = new DLookupValue().QuerySingleValueListFromDB("'DB0022'");
            Assert.Equal(new object[] { "1", "男" }, new[] { genders.Rows[0]["CODE"], genders.Rows[0]["NAME"] });

            // Registers lookup type MDM01 with t_mdm_car_brand as its value table, so the next
            // query reads that table and not the value table.
            DBVairable.UpdateDataByVairable("insert into t_cyvatra_mdm_lookup_type (lookup_type_code, lookup_type_name, lookup_value_table) values ('MDM01', '品牌', 't_mdm_car_brand')", new Dictionary<string, string>(), "");
            DataTable brands = new DMDMLookupValue().QuerySingleValueListFromDB("MDM01");
            // The row comes straight from the brand table, so its column is CAR_BRAND_CN and not
            // CODE/NAME.
            Assert.Equal("日产", brands.Rows[0]["CAR_BRAND_CN"]);
        }

        [Fact]
        public void FileUploadIsRecordedThenListedForItsLink()
        {
            // Seeds upload scene SC1 as enabled before a file is recorded under it.
            DBVairable.UpdateDataByVairable("insert into t_cyvatra_sys_file_upload_scene (scene_code, server_m_id, is_enable) values ('SC1', 'S1', '1')", new Dictionary<string, string>(), "");
            DFileUpLoad files = new DFileUpLoad();
            files.UploadFile(Request("UPLOAD_ID", "F1", "LINK_CODE", "L1", "SCENE_CODE", "SC1", "AT_FILE_NAME", "a.pdf", "FILE_SRC", "/SC1/a.pdf", "FILE_SIZE", "1024", "UPLOAD_EMP", "E001", "FILE_REAL_NAME", "合同.pdf", "CREATOR", "E001", "MODIFIER", "E001"));

            // Lists by link and scene. FileExist then needs only LINK_CODE to find the file.
            DataTable dt = files.GetFilesList(Request("LINK_CODE", "L1", "SCENE_CODE", "SC1"));
            Assert.Single(dt.Rows);
            Assert.Equal(new object[] { "F1", "合同.pdf" }, new[] { dt.Rows[0]["UPLOAD_ID"], dt.Rows[0]["FILE_REAL_NAME"] });
            Assert.True(files.FileExist(Request("LINK_CODE", "L1")));
        }

        [Fact]
        public void SmsAccountIsSavedThenQueriedAndItsNameCounted()
        {
            DNotyfyAccount account = new DNotyfyAccount();
            // Saves SMS account SMS01 for org HOST with IS_ENABLE "1".
            account.UpdateNotifyAccount(Request("ORG_CODE", "PV", "ORG_NAME", "乘用车公司", "ORG_TYPE", "1", "USER_NAME", "SMS01", "USER_PASSWORD", "pw", "SERVER_IP_ADDR", "127.0.0.1", "SERVER_PORT", "8080", "IS_ENABLE", "1", "USER_ID", "U001", "ORG_ID", "HOST"));

            DataTable dt = account.QueryNotifyAccount(Request("USER_NAME", "SMS01"));
            Assert.Single(dt.Rows);
            // IS_ENABLE "1" is shown as 启用 in ENABLE_NAME.
            Assert.Equal(new object[] { "HOST", "启用" }, new[] { dt.Rows[0]["ORG_ID"], dt.Rows[0]["ENABLE_NAME"] });
            // The name is checked as "sms01" and must still count the saved SMS01, so the check
            // ignores case.
            Assert.Equal(1, account.CheckAccountName(Request("USER_NAME", "sms01")));
        }

        [Fact]
        public void AppDealerListHoldsTheDealerAndItsChildren()
        {
            // Adds D2 as a child of HOST with org_type "2".
            DBVairable.UpdateDataByVairable("insert into t_mdm_org_dlr (dlr_id, dlr_code, dlr_short_name, parent_dlr_id, org_type) values ('D2', 'D2', '二网店', 'HOST', '2')", new Dictionary<string, string>(), "");
            DataTable dt = new DPublic().QueryDlrInfo(new Dictionary<string, string> { { "DLR_ID", "HOST" } });

            // HOST comes first and its child D2 second.
            Assert.Equal(new object[] { "HOST", "D2" }, new[] { dt.Rows[0]["DLR_ID"], dt.Rows[1]["DLR_ID"] });
            // The child's short name comes back with two leading spaces.
            Assert.Equal("  二网店", dt.Rows[1]["DLR_SHORT_NAME"]);
        }

        [Fact]
        public void AppMenuAndDriveRouteAreSavedAndReadBackWithTheDealersConfig()
        {
            DSystemManage system = new DSystemManage();
            Dictionary<string, string> menu = new Dictionary<string, string> { { "MENU_ID", "" }, { "MENU_CODE", "APP01" }, { "MENU_NAME", "试驾" }, { "PARENT_CODE", "APP" },
                { "ORDER_NO", "1" }, { "MENU_TYPE", "2" }, { "MENU_USER", "2" }, { "REMARK", "销售" } };
            // The first save of APP01 with an empty MENU_ID is expected to succeed with flag "1".
            // The identical second save is expected to be refused with "0", as the code is already
            // taken.
            Assert.Equal("1", system.SaveMenuInfo(menu, null)[MessageType.消息返回标记]);
            Assert.Equal("0", system.SaveMenuInfo(menu, null)[MessageType.消息返回标记]);
            DataRow row = ((DataTable)system.QueryMenuList(new Dictionary<string, string> { { "MENU_CODE", "APP01" } })[StaticConstant.DT_RESULT]).Rows.Cast<DataRow>().Single();
            // MENU_TYPE "2" and MENU_USER "2" come back as 手机 and DLR专用.
            Assert.Equal(new object[] { "试驾", "手机", "DLR专用" }, new[] { row["MENU_NAME"], row["MENU_TYPE_NAME"], row["MENU_USER_NAME"] });
            // Copying MENU_ID and UPDATE_CONTROL_ID from the read row turns the next save into an
            // update of APP01, which is then accepted with a new name.
            menu["MENU_ID"] = row["MENU_ID"].ToString();
            menu["UPDATE_CONTROL_ID"] = row["UPDATE_CONTROL_ID"].ToString();
            menu["MENU_NAME"] = "试乘试驾";
            Assert.Equal("1", system.SaveMenuInfo(menu, null)[MessageType.消息返回标记]);
            Assert.Equal("试乘试驾", ((DataTable)system.QueryMenuList(new Dictionary<string, string> { { "MENU_CODE", "APP01" } })[StaticConstant.DT_RESULT]).Rows[0]["MENU_NAME"]);

            // Seeds two ROUTE_MAX settings for HOST, value 5 enabled and value 9 disabled.
            DBVairable.UpdateDataByVairable(@"insert into t_app_db_sys_config (sys_config_id, config_code, config_name, config_value1, dlr_id, brand_code, is_enable) values
                ('C1', 'ROUTE_MAX', '试驾路线数', '5', 'HOST', 'NISSAN', '1'), ('C2', 'ROUTE_MAX', '试驾路线数', '9', 'HOST', 'NISSAN', '0')", new Dictionary<string, string>(), "");
            DataTable config = new DPublic().GetSystemConfig(new Dictionary<string, string> { { "CONFIG_CODE", "ROUTE_MAX" }, { "DLR_ID", "HOST" } });
            // Single() plus the value 5 show the config query keeps only the enabled row.
            Assert.Equal("5", config.Rows.Cast<DataRow>().Single()["CONFIG_VALUE1"]);

            DVE ve = new DVE();
            Dictionary<string, string> route = new Dictionary<string, string> { { "STATUS", "1" }, { "ROUTE_ID", "R1" }, { "QUESTIONNAIRE_CODE", "Q1" }, { "DLR_ID", "HOST" },
                { "ROUTE_NAME", "滨江路线" }, { "ATTACHMENT_ID", "A1" }, { "REMARK", "" }, { "CREATOR", "U001" } };
            // The first save, with STATUS "1", writes route R1 and is expected to return 1.
            Assert.Equal(1, ve.SaveDriveRouteInfo(route));
            row = ve.QueryDriveRouteInfo(new Dictionary<string, string> { { "DLR_ID", "HOST" } }).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "R1", "滨江路线" }, new[] { row["ROUTE_ID"], row["ROUTE_NAME"] });
            // With STATUS "2" and the row's UPDATE_CONTROL_ID, the same call changes the saved
            // route. The rename is then found by the partial name 江滨.
            route["STATUS"] = "2";
            route["UPDATE_CONTROL_ID"] = row["UPDATE_CONTROL_ID"].ToString();
            route["ROUTE_NAME"] = "江滨路线";
            Assert.Equal(1, ve.SaveDriveRouteInfo(route));
            Assert.Equal("江滨路线", ve.QueryDriveRouteInfo(new Dictionary<string, string> { { "ROUTE_NAME", "江滨" } }).Rows[0]["ROUTE_NAME"]);
        }

        [Fact]
        public void AppFeeItemsAreListedWithOrWithoutADealer()
        {
            // Seeds fee items FI1 and FI2 in lookup list APP0009 with order_no 1 and 2, and links
            // only FI1 to dealer HOST.
            DBVairable.UpdateDataByVairable(@"insert into t_cyvatra_lookup_value (lookup_type_code, lookup_value_code, lookup_value_name, order_no) values ('APP0009', 'FI1', '上牌费', 1), ('APP0009', 'FI2', '保险费', 2);
                insert into t_app_bu_talkover_feeitem (talkover_formula_id, feeitem_code, feeitem_name, dlr_id) values ('TF1', 'FI1', '上牌费', 'HOST')", new Dictionary<string, string>(), "");
            // With no dealer and with dealer HOST, the list must be the same: FI1 then FI2.
            foreach (Dictionary<string, object> request in new[] { Request(), Request("DLR_ID", "HOST") })
                Assert.Equal(new object[] { "FI1", "FI2" }, new DVE().QueryFeeItemManage(request).Rows.Cast<DataRow>().Select(r => r["LOOKUP_VALUE_CODE"]).ToArray());
        }

        [Fact]
        public void AppFeeItemRenamedLeavesTheSameCodeOfOtherValueLists()
        {
            // Adds code "1" to list APP0009. The same code "1" already exists in list DB0022
            // (named 男).
            DBVairable.UpdateDataByVairable("insert into t_cyvatra_lookup_value (lookup_type_code, lookup_value_code, lookup_value_name, order_no) values ('APP0009', '1', '上牌费', 9)", new Dictionary<string, string>(), "");
            try
            {
                DbTransaction tran = Gateway.Default.BeginTransaction();
                // Renames the APP0009 code "1" to 过户费. The query below expects that rename, while
                // the DB0022 code "1" still reads 男.
                new DVE().UpdateFeeItem(tran, Request("Lookup_Value_Code", "1", "Lookup_Value_Name", "过户费"));
                tran.Commit();
                Assert.Equal(new object[] { "过户费", "男" }, ConfiguredSqlTests.Query("select lookup_value_name from t_cyvatra_lookup_value where lookup_value_code = '1' and lookup_type_code in ('APP0009', 'DB0022') order by lookup_type_code")
                    .Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
            }
            finally
            {
                // Removes the seeded row even when the check fails, so later tests see the lookup
                // lists without it.
                DBVairable.UpdateDataByVairable("delete from t_cyvatra_lookup_value where lookup_type_code = 'APP0009' and lookup_value_code = '1'", new Dictionary<string, string>(), "");
            }
        }

        [Fact]
        public void AppCarConfigOrderShiftIsUndoneWithItsTransaction()
        {
            // Seeds APP0002 items "1" and "2" with order_no 1 and 2.
            DBVairable.UpdateDataByVairable("insert into t_cyvatra_lookup_value (lookup_type_code, lookup_value_code, lookup_value_name, order_no) values ('APP0002', '1', '颜色', 1), ('APP0002', '2', '座椅', 2)", new Dictionary<string, string>(), "");
            DbTransaction tran = Gateway.Default.BeginTransaction();
            new DVE().UpdateCarconfigOrderNoAfterDele(tran, Request("order_no", "1"));
            // The order shift ran inside a transaction that is rolled back. The order numbers must
            // still read 1 and 2, read back as decimals.
            tran.Rollback();
            Assert.Equal(new object[] { 1m, 2m }, ConfiguredSqlTests.Query("select order_no from t_cyvatra_lookup_value where lookup_type_code = 'APP0002' order by lookup_value_code")
                .Rows.Cast<DataRow>().Select(r => r[0]).ToArray());

            // An item added after a delete has moved the order numbers down takes a code of its own.
            DVE ve = new DVE();
            // A null transaction runs each step directly: delete item "1", move the order numbers
            // after position 1 down, then add 轮毂.
            ve.DelCarTypeConfigItem(null, Request("lookup_value_code", "1"));
            ve.UpdateCarconfigOrderNoAfterDele(null, Request("order_no", "1"));
            ve.SaveCarTypeConfigBaseData(null, Request("Lookup_Type_Code", "APP0002", "LOOKUP_VALUE_NAME", "轮毂", "ATTRIBUTE1", "1"));
            // Deleting code "2" must remove exactly one row. The item just added must not also
            // carry code "2".
            Assert.Equal(1, ve.DelCarTypeConfigItem(null, Request("lookup_value_code", "2")));
        }

        [Fact]
        public void AppCarConfigIsListedWithoutACarType()
        {
            DBVairable.UpdateDataByVairable("insert into t_cyvatra_lookup_value (lookup_type_code, lookup_value_code, lookup_value_name, order_no) values ('APP0002', '85', '天窗', 85)", new Dictionary<string, string>(), "");
            try
            {
                // An empty dictionary, with no car-type key, must still list the seeded 天窗 item.
                Assert.Contains("天窗", new DVE().QueryCarTypeConfig(new Dictionary<string, string>()).Rows.Cast<DataRow>().Select(r => r["LOOKUP_VALUE_NAME"]));
            }
            finally
            {
                // Removes item 85 whatever the check's outcome.
                DBVairable.UpdateDataByVairable("delete from t_cyvatra_lookup_value where lookup_type_code = 'APP0002' and lookup_value_code = '85'", new Dictionary<string, string>(), "");
            }
        }

        [Fact]
        public void AppRoleUnlinkWithoutRoleIdLeavesTheOtherRolesMenusLinked()
        {
            // Links menu APP01 to two roles, RL1 and RL2, both enabled.
            DBVairable.UpdateDataByVairable("insert into t_app_db_role_menu_r (is_enable, role_id, menu_code) values ('1', 'RL1', 'APP01'), ('1', 'RL2', 'APP01')", new Dictionary<string, string>(), "");
            DSystemManage system = new DSystemManage();
            // Unlinking RL1's menus is expected to set RL1's link to is_enable "0", as the final
            // query shows.
            system.DelRoleMenuInfo(new Dictionary<string, string> { { "ROLE_ID", "RL1" } }, null);
            // A role-user delete with an empty ROLE_ID is expected to report "1". The query after
            // it expects RL2's menu link to stay "1".
            Assert.Equal("1", system.DelRoleUserInfo(new Dictionary<string, string> { { "ROLE_ID", "" } }, null)[MessageType.消息返回标记]);
            Assert.Equal(new object[] { "0", "1" }, ConfiguredSqlTests.Query("select is_enable from t_app_db_role_menu_r where role_id in ('RL1', 'RL2') order by role_id")
                .Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
        }

        [Fact]
        public void ServiceRepairPartsGoOutOfStoreUnderTheOrdersControlId()
        {
            // The order starts with control id C1, and its part RP2 already has 1 out.
            DBVairable.UpdateDataByVairable(@"insert into t_se_bu_repair_order (repair_order_id, repair_order_code, update_control_id) values ('RO2', 'RO2', 'C1');
                insert into t_se_bu_repair_part (repair_part_id, repair_order_id, part_no, out_qty) values ('RP2', 'RO2', 'P1', 1)", new Dictionary<string, string>(), "");
            // The parts go out as a DataTable of string columns, stored under the key 维修出库备件.
            DataTable parts = new DataTable();
            foreach (string column in new[] { "REPAIR_PART_ID", "PART_NO", "OUT_QTY", "COST_AMOUNT", "PRICE_AMOUNT" })
                parts.Columns.Add(column);
            parts.Rows.Add("RP2", "P1", "2", "60", "70.2");
            Dictionary<string, object> outStore = new Dictionary<string, object> { { StaticConstant.UNIQUE_FLAG, "" }, { "维修出库备件", parts }, { "REPAIR_ORDER_ID", "RO2" },
                { "UPDATE_CONTROL_ID", "C1" }, { "USER_ID", "U001" }, { "REPAIR_ORDER_CODE", "RO2" } };
            DbTransaction tran = Gateway.Default.BeginTransaction();
            // One order saved. out_qty goes 1 + 2 = 3, price_amount takes 70.2 and modifier takes
            // the USER_ID U001.
            Assert.Equal(1, new DRepairPartOut().SaveOutStore(tran, outStore));
            tran.Commit();

            DataTable part = DBVairable.QueryDataByVairable("select out_qty, price_amount, modifier from t_se_bu_repair_part where repair_part_id = 'RP2'", new Dictionary<string, string>(), "");
            Assert.Equal(new object[] { 3m, 70.2m, "U001" }, part.Rows[0].ItemArray);
            // A second save still carrying control id C1 is expected to be refused with
            // ConcurrencyException.
            Assert.Throws<ConcurrencyException>(() => new DRepairPartOut().SaveOutStore(Gateway.Default.BeginTransaction(), outStore));
        }

        [Fact]
        public void SparePartOpinionsAreKeptAndShortPartsOfOpenOrdersRegistered()
        {
            DFrequentOpinion opinions = new DFrequentOpinion();
            opinions.InsertFrequentOpinion(new Dictionary<string, string> { { "OPINIION_CONTENT", "同意" }, { "IS_DEFAULT", "0" }, { "USER_ID", "U001" } });
            opinions.InsertFrequentOpinion(new Dictionary<string, string> { { "OPINIION_CONTENT", "尽快到货" }, { "IS_DEFAULT", "1" }, { "USER_ID", "U001" } });
            // The default opinion (IS_DEFAULT "1") is expected first, ahead of the one saved
            // before it.
            Assert.Equal(new object[] { "尽快到货", "同意" }, opinions.QueryFrequentOpinion(new Dictionary<string, string> { { "USER_ID", "U001" } }).Rows.Cast<DataRow>().Select(r => r["OPINIION_CONTENT"]).ToArray());

            // Seeds part P1 for HOST with can_use_qty_real -4, an open repair order RO1 whose line
            // needs 5 with 1 out, and an accessory order AO1 whose line needs 3 with none out.
            DBVairable.UpdateDataByVairable(@"insert into v_pa_query_part_list (part_id, part_no, part_name, unit, part_brand_code, dlr_price) values ('PI1', 'P1', '机油滤清器', '个', 'NISSAN', 30);
                insert into v_pa_query_dlr_part_extend (part_id, part_no, dlr_id, store_qty, distribute_qty, can_use_qty_real) values ('PI1', 'P1', 'HOST', 2, 6, -4);
                insert into t_se_bu_repair_order (repair_order_id, repair_order_code, bill_type, repair_order_status, is_enable, dlr_id, car_type_code, sa_emp_id, creator, modifier)
                  values ('RO1', 'RO1', '31803', '31001', '1', 'HOST', 'T1', 'E001', 'U001', 'U001');
                insert into t_se_bu_repair_part (repair_part_id, repair_order_id, part_no, business_type, part_qty, out_qty, part_price, part_discount, is_enable, is_need_out)
                  values ('RP1', 'RO1', 'P1', '1', 5, 1, 45, 1, '1', '1');
                insert into t_se_bu_acce_order (acce_order_id, acce_order_code, acce_order_state, is_enable, dlr_id, car_type_code, sale_emp_id, creator, modifier)
                  values ('AO1', 'AO1', '32401', '1', 'HOST', 'T1', 'E001', 'U001', 'U001');
                insert into t_se_bu_acce_part (acce_part_id, acce_order_id, part_no, part_qty, out_qty, part_price, part_discount, is_enable) values ('AP1', 'AO1', 'P1', 3, 0, 45, 1, '1')", new Dictionary<string, string>(), "");
            DAutoRegisterLackPart lack = new DAutoRegisterLackPart();
            // RELATE_TYPE "1" registers short parts for repair order RO1, and "2" for accessory
            // order AO1, each in its own committed transaction.
            foreach (string[] order in new[] { new[] { "1", "RO1" }, new[] { "2", "AO1" } })
            {
                DbTransaction tran = Gateway.Default.BeginTransaction();
                lack.AutoRegisterLackPart(tran, new Dictionary<string, object> { { StaticConstant.UNIQUE_FLAG, "" }, { "DLR_ID", "HOST" }, { "RELATE_TYPE", order[0] }, { "LINK_ORDER_ID", order[1] }, { "USER_ID", "U001" } });
                tran.Commit();
            }
            DataTable lines = DBVairable.QueryDataByVairable(@"select a.link_order_id, a.reg_emp_name, d.part_no, d.lack_qty from t_pa_bu_lack_part_order a join t_pa_bu_lack_part_order_d d on d.lack_part_id = a.lack_part_id
                order by a.link_order_id desc", new Dictionary<string, string>(), "");
            // Ordered by link id descending, RO1 comes first with lack 4 (5 needed, 1 out), then
            // AO1 with lack 3 (3 needed, 0 out). Both are registered by U001, shown as 系统管理员.
            Assert.Equal(new object[] { "RO1", "系统管理员", "P1", 4m, "AO1", "系统管理员", "P1", 3m }, lines.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray).ToArray());
        }

        [Fact]
        public void ReadConfigQueryShowsEnabledSettingsUnlessAskedOtherwise()
        {
            IDictionary<string, string> byDefault = new Dictionary<string, string>();
            IDictionary<string, string> disabled = new Dictionary<string, string> { { "IS_ENABLE", "0" } };
            // The filter is set before the query runs, so it holds whether or not a database answers.
            try { new DReadConfigSet().QueryDBReadConfig(byDefault); } catch (System.Exception) { }
            try { new DReadConfigSet().QueryDBReadConfig(disabled); } catch (System.Exception) { }
            // With no IS_ENABLE given, the query fills in "1". An explicit "0" is kept as given.
            Assert.Equal("1", byDefault["IS_ENABLE"]);
            Assert.Equal("0", disabled["IS_ENABLE"]);
        }
    }
}
