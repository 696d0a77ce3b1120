using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.DataAccess.Vehicle.BaseData.PurchaseBatchAssignRule;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using Xunit;

namespace EVRILIO.Tests
{
    /// <summary>The vehicle base data jobs of 006 (src/BaseData) whose SQL stands in the shipped config, through their classes, against the database test.sh starts.</summary>
    public class ConfiguredSqlVehicleBaseTests
    {
        private static Dictionary<string, string> Values(params string[] pairs)
        {
            return ConfiguredSqlTests.Values(new[] { "#USER_ID#", "U001" }.Concat(pairs).ToArray());
        }

        internal static void InTransaction(Action<DbTransaction> work)
        {
            DbTransaction tran = Gateway.Default.BeginTransaction();
            work(tran);
            tran.Commit();
        }

        private static string[] Column(DataTable dt, string column)
        {
            return dt.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
        }

        [Fact]
        public void FinancePeriodSetAsCurrentClosesTheEarlierOneAndDropsTheLaterOnes()
        {
            DFinancePeriodSet periods = new DFinancePeriodSet();
            foreach (string[] p in new[] { new[] { "2024-05", "2024-05-01", "2024-05-31", "0" }, new[] { "2024-03", "2024-03-01", "2024-03-31", "1" },
                new[] { "2024-04", "2024-04-01", "2024-04-30", "1" } })
                InTransaction(tran => periods.SaveFinancePeriodSet(tran, Values("#CAR_BRAND_CODE#", "B801", "#FINANCE_PERIOD#", p[0], "#BEGIN_DATE#", p[1],
                    "#END_DATE#", p[2], "#PERIOD_STATUS#", p[3])));

            Assert.Equal(new[] { "2024-03", "2024-04" }, Column(periods.QueryFinancePeriodSet(null, Values("#CAR_BRAND_CODE#", "B801")), "FINANCE_PERIOD"));
            Assert.Equal(new[] { "2024-04-30" }, Column(periods.QueryCurrentFinancePeriod(null, Values("#CAR_BRAND_CODE#", "B801")), "END_DATE"));
            Assert.Equal(new[] { "2024-03" }, Column(periods.QueryLastColsedFinancePeriod(null, Values("#CAR_BRAND_CODE#", "B801")), "FINANCE_PERIOD"));
            Assert.Throws<DataAccessException>(() => periods.SaveFinancePeriodSet(null, Values("#CAR_BRAND_CODE#", "B801", "#FINANCE_PERIOD#", "2024-06",
                "#BEGIN_DATE#", "2024-06-01", "#END_DATE#", "2024-07-01", "#PERIOD_STATUS#", "1")));
        }

        [Fact]
        public void CarTypeGroupIsKeptWithItsConfigsAndDealers()
        {
            DBVairable.UpdateDataByVairable(@"insert into v_ve_base_cartypeconfig (car_brand_code, car_config_id, car_config_code, car_config_cn) values
                ('B802', 'CC801', 'C801', '轩逸 舒适版'), ('B802', 'CC802', 'C802', '轩逸 豪华版')", new Dictionary<string, string>(), "");
            DCarTypeGroup groups = new DCarTypeGroup();
            InTransaction(tran => groups.SaveCartypeGroup(tran, Values("#CARTYPE_GROUP_M_CODE#", "G801", "#CARTYPE_GROUP_M_NAME#", "轩逸组", "#CAR_BRAND_CODE#", "B802", "#IS_ENABLE#", "1")));
            DataRow group = Assert.Single(groups.QueryCartypeGroup(null, Values("#CAR_BRAND_CODE#", "B802")).Rows.Cast<DataRow>());
            string groupId = group["CARTYPE_GROUP_M_ID"].ToString();
            InTransaction(tran => groups.SaveCartypeGroup(tran, Values("#CARTYPE_GROUP_M_CODE#", "G801", "#CARTYPE_GROUP_M_NAME#", "轩逸系列", "#CAR_BRAND_CODE#", "B802",
                "#IS_ENABLE#", "1", "#CARTYPE_GROUP_M_ID#", groupId, "#UPDATE_CONTROL_ID#", group["UPDATE_CONTROL_ID"].ToString())));
            Assert.Throws<ConcurrencyException>(() => groups.SaveCartypeGroup(null, Values("#CARTYPE_GROUP_M_CODE#", "G801", "#CARTYPE_GROUP_M_NAME#", "旧名",
                "#CAR_BRAND_CODE#", "B802", "#IS_ENABLE#", "1", "#CARTYPE_GROUP_M_ID#", groupId, "#UPDATE_CONTROL_ID#", group["UPDATE_CONTROL_ID"].ToString())));
            Assert.Equal(new[] { "轩逸系列" }, Column(groups.QueryCartypeGroup(null, Values("#CAR_BRAND_CODE#", "B802")), "CARTYPE_GROUP_M_NAME"));

            Dictionary<string, string> ofGroup = Values("#CARTYPE_GROUP_M_ID#", groupId, "#CAR_BRAND_CODE#", "B802");
            InTransaction(tran => groups.AddCartypeGroup_D(tran, Values("#CARTYPE_GROUP_M_ID#", groupId, "#CAR_BRAND_CODE#", "B802", "#CAR_CONFIG_ID#", "CC801")));
            Assert.Equal(new[] { "C801" }, Column(groups.QueryCartypeGroup_D(null, ofGroup), "CAR_CONFIG_CODE"));
            Assert.Equal(new[] { "C802" }, Column(groups.QueryCartypeGroup_TD(null, ofGroup), "CAR_CONFIG_CODE"));
            DataRow item = groups.QueryCartypeGroup_D(null, ofGroup).Rows[0];
            InTransaction(tran => groups.CancelCartypeGroup_D(tran, Values("#CARTYPE_GROUP_D_ID#", item["CARTYPE_GROUP_D_ID"].ToString(), "#UPDATE_CONTROL_ID#", item["UPDATE_CONTROL_ID"].ToString())));
            Assert.Empty(groups.QueryCartypeGroup_D(null, ofGroup).Rows);
            Assert.Equal(2, groups.QueryCartypeGroup_TD(null, ofGroup).Rows.Count);

            InTransaction(tran => groups.SaveDlrCartypeGroup(tran, Values("#CARTYPE_GROUP_M_ID#", groupId, "#DLR_ID#", "HOST")));
            DataRow dlr = Assert.Single(groups.QueryDlrCartypeGroup(null, Values("#CAR_BRAND_CODE#", "B802")).Rows.Cast<DataRow>());
            Assert.Equal(new object[] { "PV", "1" }, new[] { dlr["DLR_CODE"], dlr["IS_ENABLE"] });
            InTransaction(tran => groups.SaveDlrCartypeGroup(tran, Values("#CARTYPE_GROUP_M_ID#", groupId, "#DLR_ID#", "HOST", "#IS_ENABLE#", "0",
                "#ORG_CARTYPE_GROUP_ID#", dlr["ORG_CARTYPE_GROUP_ID"].ToString(), "#UPDATE_CONTROL_ID#", dlr["UPDATE_CONTROL_ID"].ToString())));
            Assert.Equal(new[] { "0" }, Column(groups.QueryDlrCartypeGroup(null, Values("#CAR_BRAND_CODE#", "B802")), "IS_ENABLE"));
            DBVairable.UpdateDataByVairable("delete from v_ve_base_cartypeconfig where car_brand_code = 'B802'", new Dictionary<string, string>(), "");
        }

        [Fact]
        public void BrandsOfADealerAndOfADepartmentAreGrantedAndWithdrawn()
        {
            DBrandPrivilege brands = new DBrandPrivilege();
            InTransaction(tran => brands.SaveOrgDlrBrand(tran, Values("#DLR_ID#", "HOST", "#CAR_BRAND_CODE#", "NISSAN", "#IS_ENABLE#", "1")));
            DataRow dlr = Assert.Single(brands.QueryOrgDlrBrand(null, Values("#DLR_ID#", "HOST")).Rows.Cast<DataRow>());
            Assert.Equal("日产", dlr["CAR_BRAND_CN"]);
            InTransaction(tran => brands.SaveOrgDlrBrand(tran, Values("#DLR_ID#", "HOST", "#CAR_BRAND_CODE#", "NISSAN", "#IS_ENABLE#", "0",
                "#ORG_DLR_BRAND_ID#", dlr["ORG_DLR_BRAND_ID"].ToString(), "#UPDATE_CONTROL_ID#", dlr["UPDATE_CONTROL_ID"].ToString())));
            Assert.Empty(brands.QueryOrgDlrBrand(null, Values("#DLR_ID#", "HOST", "#IS_ENABLE#", "1")).Rows);

            InTransaction(tran => brands.SaveOrgDeptBrand(tran, Values("#DEPT_ID#", "D001", "#CAR_BRAND_CODE#", "NISSAN", "#IS_ENABLE#", "1")));
            DataRow dept = Assert.Single(brands.QueryOrgDeptBrand(null, Values("#CAR_BRAND_CODE#", "NISSAN")).Rows.Cast<DataRow>());
            Assert.Equal("系统管理部", dept["DEPT_NAME"]);
            Assert.Throws<ConcurrencyException>(() => brands.SaveOrgDeptBrand(null, Values("#DEPT_ID#", "D001", "#CAR_BRAND_CODE#", "NISSAN", "#IS_ENABLE#", "0",
                "#ORG_DEPT_BRAND_ID#", dept["ORG_DEPT_BRAND_ID"].ToString(), "#UPDATE_CONTROL_ID#", "stale")));
            DBVairable.UpdateDataByVairable("delete from t_ve_db_org_dlr_brand; delete from t_ve_db_org_dept_brand", new Dictionary<string, string>(), "");
        }

        [Fact]
        public void DealerTrustCreditIsAddedOnceAndAChangeKeepsTheOldOneAsHistory()
        {
            DDlrTrustCredit credits = new DDlrTrustCredit();
            Dictionary<string, string> credit = Values("#CAR_BRAND_CODE#", "NISSAN", "#DLR_ID#", "HOST", "#TRUST_CRE_NUM#", "1", "#BANK_NAME#", "工商银行",
                "#BANK_ADDR#", "广州市天河路1号", "#ZIP#", "510000", "#LINK_MAN#", "张三", "#LINK_TEL#", "020-88888888", "#SIGN_MAN#", "李四",
                "#TRUST_CRE_NO#", "WT801", "#X_BANK_NAME#", "建设银行", "#X_BANK_ADDR#", "广州市中山路2号", "#X_POST_CODE#", "510001",
                "#X_LINK_MAN#", "王五", "#X_PHONE#", "020-66666666", "#START_EFFECT_DATE#", "2024-01-01", "#END_EFFECT_DATE#", "2024-12-31");
            string id = null;
            InTransaction(tran => id = credits.AddDlrTrustCredit(tran, credit));
            Assert.Throws<DataAccessException>(() => credits.AddDlrTrustCredit(null, Values(credit.SelectMany(p => new[] { p.Key, p.Value }).ToArray())));

            credit["#BANK_NAME#"] = "农业银行";
            InTransaction(tran => credits.UpdateDlrTrustCredit(tran, credit));
            DataRow now = Assert.Single(credits.QueryDlrTrustCredit(null, Values("#CAR_BRAND_CODE#", "NISSAN")).Rows.Cast<DataRow>());
            Assert.Equal(new object[] { "农业银行", "2024-12-31" }, new[] { now["BANK_NAME"], now["END_EFFECT_DATE"] });
            Assert.NotEqual(id, now["TRUST_CREDIT_ID"]);
            DataTable history = credits.QueryHistoryDlrTrustCredit(null, Values("#DLR_ID#", "HOST"));
            Assert.Equal(new[] { "0", "1" }, Column(history, "IS_ENABLE").OrderBy(s => s).ToArray());
            DBVairable.UpdateDataByVairable("delete from t_ve_db_entrust_credit where trust_credit_id is not null", new Dictionary<string, string>(), "");
        }

        [Fact]
        public void RollingDemandWeightsReplaceTheMonthsEarlierOnesAndTheBaseSeriesOnes()
        {
            DMonthCarRequirementSet weights = new DMonthCarRequirementSet();
            Dictionary<string, string> month = Values("#CAR_BRAND_CODE#", "B803", "#ADAPT_MONTH#", "2099-01", "#N3_MONTH#", "0.2", "#N2_MONTH#", "0.3", "#N1_MONTH#", "0.5");
            InTransaction(tran => weights.SaveRollNeedErrMonth(tran, month));
            month["#N1_MONTH#"] = "0.4";
            month["#N2_MONTH#"] = "0.4";
            InTransaction(tran => weights.SaveRollNeedErrMonth(tran, month));
            DataRow row = Assert.Single(weights.QueryRollNeedErrMonth(null, Values("#CAR_BRAND_CODE#", "B803", "#ADAPT_MONTH#", "2099-01")).Rows.Cast<DataRow>());
            Assert.Equal(0.4m, row["N1_MONTH"]);
            month["#N1_MONTH#"] = "0.5";
            Assert.Throws<DataAccessException>(() => weights.SaveRollNeedErrMonth(null, month));

            DBVairable.UpdateDataByVairable(@"insert into t_mdm_ve_base_series (base_series_id, base_series_code, base_car_series_cn, car_brand_code) values
                ('BS801', 'S801', '轩逸', 'B803'), ('BS802', 'S802', '天籁', 'B803')", new Dictionary<string, string>(), "");
            DataTable series = new DataTable();
            series.Columns.Add("#BASE_SERIES_ID#");
            series.Columns.Add("#BASE_SERIES_CODE#");
            series.Columns.Add("#COEFFICIENT#");
            series.Rows.Add("BS801", "S801", "0.6");
            series.Rows.Add("BS802", "S802", "0.4");
            Dictionary<string, object> data = new Dictionary<string, object> { { StaticConstant.UNIQUE_FLAG, "" }, { "#USER_ID#", "U001" }, { "#BaseSeriesCoefficient#", series } };
            InTransaction(tran => weights.SaveBaseSeriesCoefficient(tran, data));
            series.Rows[0]["#COEFFICIENT#"] = "0.7";
            series.Rows[1]["#COEFFICIENT#"] = "0.3";
            InTransaction(tran => weights.SaveBaseSeriesCoefficient(tran, data));
            DataTable dt = weights.QueryBaseSeriesCoefficient(null, Values("#CAR_BRAND_CODE#", "B803"));
            Assert.Equal(new[] { "0.7", "0.3" }, Column(dt, "COEFFICIENT"));
            DBVairable.UpdateDataByVairable("delete from t_mdm_ve_base_series where car_brand_code = 'B803'", new Dictionary<string, string>(), "");
        }

        [Fact]
        public void DealerHousesGetTheirMoveInCodesOnlyWithOneDefaultEach()
        {
            DBVairable.UpdateDataByVairable(@"insert into t_mdm_org_dlr (dlr_id, dlr_code, dlr_short_name, big_area_id, car_brand_code) values ('DLR801', 'S801', '东风店', 'BA801', 'B804');
                insert into t_mdm_org_big_area (big_area_id, big_area_name, car_brand_code) values ('BA801', '华南大区', 'B804');
                insert into t_ve_db_car_stock_house (car_stock_house_id, car_house_code, car_house_name, dlr_id) values ('H801', 'K1', '主仓', 'DLR801'), ('H802', 'K2', '二仓', 'DLR801')",
                new Dictionary<string, string>(), "");
            DDlrStore store = new DDlrStore();
            DataTable houses = new DataTable();
            foreach (string column in new[] { "DLR_ID", "CAR_STOCK_HOUSE_ID", "ANSWER_CODE", "IS_DEFAULT_ADDR" })
                houses.Columns.Add(column);
            houses.Rows.Add("DLR801", "H801", "A801", "1");
            houses.Rows.Add("DLR801", "H802", "A802", "0");
            Dictionary<string, object> data = new Dictionary<string, object> { { StaticConstant.UNIQUE_FLAG, "" }, { "#USER_ID#", "U001" }, { "#DT_HOUSE#", houses } };
            InTransaction(tran => store.UpdateDlrStockHouseAnswerCode(tran, data));

            InTransaction(tran =>
            {
                Assert.Equal(new[] { "华南大区" }, Column(store.QueryDlrBigArea(tran, Values("#CAR_BRAND_CODE#", "B804")), "BIG_AREA_NAME"));
                Assert.Equal(new[] { "A801", "A802" }, Column(store.QueryDlrStockHouseByArea(tran, Values("#AREA_ID#", "BA801", "#IS_CONTAIN_ADDR_ENABLE#", "0")), "ANSWER_CODE"));
                Assert.Equal(new[] { "H801" }, Column(store.QueryDlrStockHouseDefaultAddr(tran, Values("#DLR_ID#", "DLR801")), "CAR_STOCK_HOUSE_ID"));
            });

            houses.Rows[1]["IS_DEFAULT_ADDR"] = "1";
            DbTransaction twoDefaults = Gateway.Default.BeginTransaction();
            Assert.Equal("专营店默认搬入地只有一个!", Assert.Throws<DataAccessException>(() => store.UpdateDlrStockHouseAnswerCode(twoDefaults, data)).Message);
            twoDefaults.Rollback();
            DBVairable.UpdateDataByVairable("delete from t_ve_db_car_stock_house where dlr_id = 'DLR801'; delete from t_mdm_org_big_area where big_area_id = 'BA801'; delete from t_mdm_org_dlr where dlr_id = 'DLR801'",
                new Dictionary<string, string>(), "");
        }

        [Fact]
        public void NoAssignTimeSpanAndDeductLimitAreChangedOnlyWithTheirControlId()
        {
            DBVairable.UpdateDataByVairable(@"insert into t_ve_db_no_partake_assign_time (no_partake_assign_time_id, car_config_id, update_control_id) values ('NP801', 'CC801', 'UC801')",
                new Dictionary<string, string>(), "");
            DNoAssignTimeSet set = new DNoAssignTimeSet();
            Dictionary<string, string> span = Values("#USERID#", "U001", "#NO_PARTAKE_ASSIGN_TIME_ID#", "NP801", "#UPDATE_CONTROL_ID#", "UC801", "#STATUS#", "1",
                "#NO_PARTAKE_BEGIN_DATE#", "2024-03-01 08:00:00", "#NO_PARTAKE_END_DATE#", "2024-03-10 18:00:00");
            InTransaction(tran => set.UpdateNoAssignTime(tran, span));
            Assert.Throws<ConcurrencyException>(() => set.UpdateNoAssignTime(null, span));
            DataTable dt = DBVairable.QueryDataByVairable("select no_partake_end_date from t_ve_db_no_partake_assign_time where no_partake_assign_time_id = 'NP801'", new Dictionary<string, string>(), "");
            Assert.Equal(new DateTime(2024, 3, 10, 18, 0, 0), dt.Rows[0][0]);

            InTransaction(tran => set.AddDeductLimit(tran, Values("#USERID#", "U001", "#CASH_TYPE_ID#", "PC801", "#BASE_SERIES_ID#", "BS801", "#DEDUCT_DAY#", "5")));
            DataRow limit = DBVairable.QueryDataByVairable("select deduct_limit_id, update_control_id from t_ve_db_base_deduct_limit where cash_type_id = 'PC801'",
                new Dictionary<string, string>(), "").Rows[0];
            InTransaction(tran => set.ModifyDeductLimit(tran, Values("#USERID#", "U001", "#CASH_TYPE_ID#", "PC801", "#BASE_SERIES_ID#", "BS801", "#DEDUCT_DAY#", "7",
                "#DEDUCT_LIMIT_ID#", limit["DEDUCT_LIMIT_ID"].ToString(), "#UPDATE_CONTROL_ID#", limit["UPDATE_CONTROL_ID"].ToString())));
            Assert.Equal(7m, DBVairable.QueryDataByVairable("select deduct_day from t_ve_db_base_deduct_limit where cash_type_id = 'PC801'", new Dictionary<string, string>(), "").Rows[0][0]);
            DBVairable.UpdateDataByVairable("delete from t_ve_db_no_partake_assign_time where no_partake_assign_time_id = 'NP801'; delete from t_ve_db_base_deduct_limit where cash_type_id = 'PC801'",
                new Dictionary<string, string>(), "");
        }

        [Fact]
        public void FundAndOrderTypesOfABrandAreSetToTakePartInAssignment()
        {
            DBVairable.UpdateDataByVairable(@"insert into t_ve_db_purcash_type (purcash_type_id, purcash_type_name) values ('PT801', '现金'), ('PT802', '承兑');
                insert into t_ve_db_purcash_type_brand (purcash_type_brand_id, purcash_type_id, car_brand_code, update_control_id) values ('PB801', 'PT801', 'B805', 'UC1'), ('PB802', 'PT802', 'B805', 'UC2');
                insert into t_ve_db_discashtype (discashtype_id, purcash_type_id, car_brand_code, order_no, update_control_id) values ('DC801', 'PT801', 'B805', 1, 'UC3');
                insert into t_ve_db_order_type (order_type_id, order_type_name) values ('OT801', '常规订单');
                insert into t_ve_db_order_type_brand (order_type_brand_id, order_type_id, car_brand_code, update_control_id) values ('OB801', 'OT801', 'B805', 'UC4')",
                new Dictionary<string, string>(), "");
            DPurCashTypeDistributeSet cash = new DPurCashTypeDistributeSet();
            Assert.Equal(new[] { "PB801", "PB802" }, Column(cash.QueryPurCashTypeDistribute(null, Values("#CAR_BRAND_CODE#", "B805")), "PURCASH_TYPE_BRAND_ID"));
            InTransaction(tran => cash.SavePurCashTypeDistribute(tran, Values("#PURCASH_TYPE_BRAND_ID#", "PB802", "#UPDATE_CONTROL_ID#", "UC2", "#BAIL_TYPE#", "1",
                "#BUY_FLAG#", "1", "#MESSAGE_SEND#", "0", "#CANCEL_DAY#", "3", "#IS_ENABLE#", "0")));
            Assert.Equal(new[] { "PB801" }, Column(cash.QueryPurCashTypeDistribute(null, Values("#CAR_BRAND_CODE#", "B805", "#IS_ENABLE#", "1")), "PURCASH_TYPE_BRAND_ID"));
            Assert.Equal(false, cash.IsPurCashTypeDistribute(null, Values("#PURCASH_TYPE_ID#", "PT801", "#CAR_BRAND_CODE#", "B805"))["#是否参与实时分配#"]);
            Assert.Throws<DataAccessException>(() => cash.IsPurCashTypeDistribute(null, Values("#PURCASH_TYPE_ID#", "PT802", "#CAR_BRAND_CODE#", "B805")));

            DAssignPurchaseOrderConfigure order = new DAssignPurchaseOrderConfigure();
            InTransaction(tran => order.UpdatePurCashAssignConfig(tran, Values("#DISCASHTYPE_ID#", "DC801", "#PURCASH_TYPE_ID#", "PT801", "#ORDER_NO#", "2",
                "#IS_ONLINE_STATUS#", "1", "#IS_BATCH_STATUS#", "0", "#CAR_BRAND_CODE#", "B805", "#UPDATE_CONTROL_ID#", "UC3")));
            DataRow assigned = Assert.Single(order.QueryPurCashAssignConfig(Values("#CAR_BRAND_CODE#", "B805")).Rows.Cast<DataRow>());
            Assert.Equal(new object[] { 2m, "1" }, new[] { assigned["ORDER_NO"], assigned["IS_ONLINE_STATUS"] });
            Assert.Equal(1m, DBVairable.QueryDataByVairable("select order_no from t_ve_db_discashtype_log where purcash_type_id = 'PT801'", new Dictionary<string, string>(), "").Rows[0][0]);
            Assert.Throws<ConcurrencyException>(() => order.UpdatePurCashAssignConfig(null, Values("#DISCASHTYPE_ID#", "DC801", "#PURCASH_TYPE_ID#", "PT801", "#ORDER_NO#", "3",
                "#IS_ONLINE_STATUS#", "1", "#IS_BATCH_STATUS#", "0", "#CAR_BRAND_CODE#", "B805", "#UPDATE_CONTROL_ID#", "UC3")));

            DPurOrderTypeDistributeSet types = new DPurOrderTypeDistributeSet();
            InTransaction(tran => types.SavePurOrderTypeDistribute(tran, Values("#ORDER_TYPE_BRAND_ID#", "OB801", "#UPDATE_CONTROL_ID#", "UC4", "#DIS_ORDER#", "1",
                "#IS_ONLINE_STATUS#", "0", "#IS_BATCH_STATUS#", "1")));
            Assert.Equal(new[] { "常规订单" }, Column(types.QueryPurOrderTypeDistribute(null, Values("#CAR_BRAND_CODE#", "B805")), "ORDER_TYPE_NAME"));
            Assert.Equal(true, types.IsPurOrderTypeDistribute(null, Values("#ORDER_TYPE_ID#", "OT801", "#CAR_BRAND_CODE#", "B805"))["#是否参与批次分配#"]);
            DBVairable.UpdateDataByVairable(@"delete from t_ve_db_purcash_type where purcash_type_id in ('PT801', 'PT802'); delete from t_ve_db_purcash_type_brand where car_brand_code = 'B805';
                delete from t_ve_db_discashtype where car_brand_code = 'B805'; delete from t_ve_db_discashtype_log where car_brand_code = 'B805';
                delete from t_ve_db_order_type where order_type_id = 'OT801'; delete from t_ve_db_order_type_brand where car_brand_code = 'B805'", new Dictionary<string, string>(), "");
        }

        [Fact]
        public void AgencyServicesAreListedWithTheirItemsAndAnItemIsDeleted()
        {
            DBVairable.UpdateDataByVairable(@"insert into t_ve_db_car_agent (car_agent_id, agent_code, agent_name, dlr_id, car_brand_code) values ('CA801', 'AG1', '上牌', 'DLR802', 'NISSAN');
                insert into t_ve_db_car_agent_item (agent_item_id, car_agent_id, agent_item_code, agent_item_name, agent_item_price, dlr_id) values
                ('AI801', 'CA801', 'I1', '临牌', 100, 'DLR802'), ('AI802', 'CA801', 'I2', '正式牌', 300, 'DLR802')", new Dictionary<string, string>(), "");
            LicensePlateFeeManage fees = new LicensePlateFeeManage();
            Assert.Equal(new[] { "临牌", "正式牌" }, Column(fees.GetCarBandAgentInfo(Values("#DLR_ID#", "DLR802")), "AGENT_ITEM_NAME"));
            Assert.True(fees.DeleteCarBandAgentItemInfo(Values("#AGENT_ITEM_ID#", "AI801")));
            Assert.Equal(new[] { "AI802" }, Column(fees.GetCarBandAgentItemInfo(Values("#CAR_AGENT_ID#", "CA801")), "AGENT_ITEM_ID"));
            DBVairable.UpdateDataByVairable("delete from t_ve_db_car_agent_item where dlr_id = 'DLR802'; delete from t_ve_db_car_agent where dlr_id = 'DLR802'", new Dictionary<string, string>(), "");
        }

        [Fact]
        public void OrderCarConfigAutoRunDayAndDealerLimitAreLookedUp()
        {
            DBVairable.UpdateDataByVairable(@"insert into t_ve_db_order_car_config (order_car_config_id, car_config_id, car_color_id, car_incolor_id, is_order_car_config, car_brand_code) values
                ('OC801', 'CC801', 'CO1', 'IN1', '1', 'B806'), ('OC802', 'CC802', 'CO1', 'IN1', '0', 'B806');
                insert into t_ve_db_batch_assign_auto_run (batch_assign_auto_run_id, runtime, car_brand_code) values ('AR801', '2024-03-05 09:30:00', 'B806');
                insert into t_ve_db_assign_num_by_org (dlr_id, car_config_id) values ('DLR803', 'BS801')", new Dictionary<string, string>(), "");
            DOrderCarConfigConfigure orderCars = new DOrderCarConfigConfigure();
            InTransaction(tran =>
            {
                Dictionary<string, string> car = Values("#CAR_CONFIG_ID#", "CC801", "#CAR_COLOR_ID#", "CO1", "#CAR_INCOLOR_ID#", "IN1", "#CAR_BRAND_CODE#", "B806");
                Assert.Equal("1", orderCars.CheckCarConfigIsOrderCar(tran, car)[MessageType.消息返回标记]);
                car["#CAR_CONFIG_ID#"] = "CC802";
                Assert.Equal("该车型配置不是订单车型", orderCars.CheckCarConfigIsOrderCar(tran, car)[MessageType.用户提醒信息]);
            });
            Assert.Equal(new[] { "2024-03-05" }, Column(new DAssignAutoRunTimeSet().QueryAssignAutoRunDay(null, Values("#CAR_BRAND_CODE#", "B806")), "RUNDATE"));
            DDlrDistributeCarNumSet limits = new DDlrDistributeCarNumSet();
            Assert.True(limits.DlrDistributeCarNumSetExists(Values("#DLR_ID#", "DLR803"), null));
            Assert.False(limits.DlrDistributeCarNumSetExists(Values("#DLR_ID#", "DLR804"), null));
            DBVairable.UpdateDataByVairable(@"delete from t_ve_db_order_car_config where car_brand_code = 'B806'; delete from t_ve_db_batch_assign_auto_run where car_brand_code = 'B806';
                delete from t_ve_db_assign_num_by_org where dlr_id = 'DLR803'", new Dictionary<string, string>(), "");
        }
    }
}
