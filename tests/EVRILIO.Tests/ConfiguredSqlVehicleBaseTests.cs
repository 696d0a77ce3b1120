/*
 * Drives the vehicle base-data classes against a live database. Most tests seed rows with literal
 * SQL, call the class under test inside InTransaction, and read back through the class's own query
 * methods or through ad hoc SQL. Each test then deletes the rows it seeded. The local Values
 * always prepends #USER_ID# U001. Tests whose parameter keys lack the # delimiters call
 * ConfiguredSqlTests.Values directly instead. Reads and calls expected to fail pass a null
 * transaction. Concurrency cases reuse an UPDATE_CONTROL_ID that was already used by an earlier
 * successful save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.DataAccess.Vehicle.BaseData.OcfRule;
using EVRILIO.DataAccess.Vehicle.BaseData.PurchaseBatchAssignRule;
using EVRILIO.DataAccess.Vehicle.BaseData.PurchaseValidateRule;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using Xunit;

namespace EVRILIO.Tests
{
    /// <summary>The vehicle base data jobs of 006 (BaseData) whose SQL stands in the shipped config, through their classes, against the database test.sh starts.</summary>
    public class ConfiguredSqlVehicleBaseTests
    {
        private static Dictionary<string, string> Values(params string[] pairs)
        {
            // #USER_ID# goes before the caller's pairs, so a caller's own #USER_ID# pair overrides
            // U001. A differently spelled key such as #USERID# is kept alongside it.
            return ConfiguredSqlTests.Values(new[] { "#USER_ID#", "U001" }.Concat(pairs).ToArray());
        }

        internal static void InTransaction(Action<DbTransaction> work)
        {
            // There is no catch here, unlike the shared helper. An exception from work skips
            // Commit and propagates straight to the test.
            DbTransaction tran = Gateway.Default.BeginTransaction();
            work(tran);
            tran.Commit();
        }

        private static string[] Column(DataTable dt, string column)
        {
            // Converts each cell with ToString, so assertions compare strings in row order
            // whatever the database type of the column.
            return dt.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
        }

        [Fact]
        public void FinancePeriodSetAsCurrentClosesTheEarlierOneAndDropsTheLaterOnes()
        {
            DFinancePeriodSet periods = new DFinancePeriodSet();
            // Saves 2024-05 with status 0 first, then 2024-03 and 2024-04 with status 1. Each save
            // commits in its own transaction.
            foreach (string[] p in new[] { new[] { "2024-05", "2024-05-01", "2024-05-31", "0" }, new[] { "2024-03", "2024-03-01", "2024-03-31", "1" },
                new[] { "2024-04", "2024-04-01", "2024-04-30", "1" } })
                InTransaction(tran => periods.SaveFinancePeriodSet(tran, Values("#CAR_BRAND_CODE#", "B801", "#FINANCE_PERIOD#", p[0], "#BEGIN_DATE#", p[1],
                    "#END_DATE#", p[2], "#PERIOD_STATUS#", p[3])));

            // After the later saves, 2024-05 is no longer listed. Only 2024-03 and 2024-04 remain.
            Assert.Equal(new[] { "2024-03", "2024-04" }, Column(periods.QueryFinancePeriodSet(null, Values("#CAR_BRAND_CODE#", "B801")), "FINANCE_PERIOD"));
            // The current period is identified by its END_DATE 2024-04-30. The next assertion
            // expects 2024-03 as the last closed period.
            Assert.Equal(new[] { "2024-04-30" }, Column(periods.QueryCurrentFinancePeriod(null, Values("#CAR_BRAND_CODE#", "B801")), "END_DATE"));
            Assert.Equal(new[] { "2024-03" }, Column(periods.QueryLastColsedFinancePeriod(null, Values("#CAR_BRAND_CODE#", "B801")), "FINANCE_PERIOD"));
            // A 2024-06 period whose end date is 2024-07-01 is expected to be rejected with a
            // DataAccessException.
            Assert.Throws<DataAccessException>(() => periods.SaveFinancePeriodSet(null, Values("#CAR_BRAND_CODE#", "B801", "#FINANCE_PERIOD#", "2024-06",
                "#BEGIN_DATE#", "2024-06-01", "#END_DATE#", "2024-07-01", "#PERIOD_STATUS#", "1")));
        }

        [Fact]
        public void CarTypeGroupIsKeptWithItsConfigsAndDealers()
        {
            // Two configs of brand B802 give the group one config to include and one to leave
            // outside.
            DBVairable.UpdateDataByVairable(@"insert into v_ve_base_cartypeconfig (car_brand_code, car_config_id, car_config_code, car_config_cn) values
                ('B802', 'CC801', 'C801', '轩逸 舒适版'), ('B802', 'CC802', 'C802', '轩逸 豪华版')", new Dictionary<string, string>(), "");
            DCarTypeGroup groups = new DCarTypeGroup();
            InTransaction(tran => groups.SaveCartypeGroup(tran, Values("#CARTYPE_GROUP_M_CODE#", "G801", "#CARTYPE_GROUP_M_NAME#", "轩逸组", "#CAR_BRAND_CODE#", "B802", "#IS_ENABLE#", "1")));
            DataRow group = Assert.Single(groups.QueryCartypeGroup(null, Values("#CAR_BRAND_CODE#", "B802")).Rows.Cast<DataRow>());
            string groupId = group["CARTYPE_GROUP_M_ID"].ToString();
            // The second save passes the group id and its current UPDATE_CONTROL_ID. It renames
            // the existing group rather than adding another, as the single-name assertion later
            // confirms.
            InTransaction(tran => groups.SaveCartypeGroup(tran, Values("#CARTYPE_GROUP_M_CODE#", "G801", "#CARTYPE_GROUP_M_NAME#", "轩逸系列", "#CAR_BRAND_CODE#", "B802",
                "#IS_ENABLE#", "1", "#CARTYPE_GROUP_M_ID#", groupId, "#UPDATE_CONTROL_ID#", group["UPDATE_CONTROL_ID"].ToString())));
            // Reusing the control id read before the rename is expected to throw
            // ConcurrencyException, and the name stays 轩逸系列.
            Assert.Throws<ConcurrencyException>(() => groups.SaveCartypeGroup(null, Values("#CARTYPE_GROUP_M_CODE#", "G801", "#CARTYPE_GROUP_M_NAME#", "旧名",
                "#CAR_BRAND_CODE#", "B802", "#IS_ENABLE#", "1", "#CARTYPE_GROUP_M_ID#", groupId, "#UPDATE_CONTROL_ID#", group["UPDATE_CONTROL_ID"].ToString())));
            Assert.Equal(new[] { "轩逸系列" }, Column(groups.QueryCartypeGroup(null, Values("#CAR_BRAND_CODE#", "B802")), "CARTYPE_GROUP_M_NAME"));

            // ofGroup serves both the _D query, which lists configs in the group, and the _TD
            // query, which lists configs outside it.
            Dictionary<string, string> ofGroup = Values("#CARTYPE_GROUP_M_ID#", groupId, "#CAR_BRAND_CODE#", "B802");
            InTransaction(tran => groups.AddCartypeGroup_D(tran, Values("#CARTYPE_GROUP_M_ID#", groupId, "#CAR_BRAND_CODE#", "B802", "#CAR_CONFIG_ID#", "CC801")));
            Assert.Equal(new[] { "C801" }, Column(groups.QueryCartypeGroup_D(null, ofGroup), "CAR_CONFIG_CODE"));
            Assert.Equal(new[] { "C802" }, Column(groups.QueryCartypeGroup_TD(null, ofGroup), "CAR_CONFIG_CODE"));
            DataRow item = groups.QueryCartypeGroup_D(null, ofGroup).Rows[0];
            // Cancelling takes the detail row's own id and control id. Afterwards the group holds
            // no configs, and both C801 and C802 show under _TD.
            InTransaction(tran => groups.CancelCartypeGroup_D(tran, Values("#CARTYPE_GROUP_D_ID#", item["CARTYPE_GROUP_D_ID"].ToString(), "#UPDATE_CONTROL_ID#", item["UPDATE_CONTROL_ID"].ToString())));
            Assert.Empty(groups.QueryCartypeGroup_D(null, ofGroup).Rows);
            Assert.Equal(2, groups.QueryCartypeGroup_TD(null, ofGroup).Rows.Count);

            // The first dealer save has no ORG_CARTYPE_GROUP_ID, so one link row is added for HOST
            // and read back enabled.
            InTransaction(tran => groups.SaveDlrCartypeGroup(tran, Values("#CARTYPE_GROUP_M_ID#", groupId, "#DLR_ID#", "HOST")));
            DataRow dlr = Assert.Single(groups.QueryDlrCartypeGroup(null, Values("#CAR_BRAND_CODE#", "B802")).Rows.Cast<DataRow>());
            Assert.Equal(new object[] { "PV", "1" }, new[] { dlr["DLR_CODE"], dlr["IS_ENABLE"] });
            // Passing the link id, its control id and IS_ENABLE 0 disables that same row, so the
            // query still returns one row, now with 0.
            InTransaction(tran => groups.SaveDlrCartypeGroup(tran, Values("#CARTYPE_GROUP_M_ID#", groupId, "#DLR_ID#", "HOST", "#IS_ENABLE#", "0",
                "#ORG_CARTYPE_GROUP_ID#", dlr["ORG_CARTYPE_GROUP_ID"].ToString(), "#UPDATE_CONTROL_ID#", dlr["UPDATE_CONTROL_ID"].ToString())));
            Assert.Equal(new[] { "0" }, Column(groups.QueryDlrCartypeGroup(null, Values("#CAR_BRAND_CODE#", "B802")), "IS_ENABLE"));
            DBVairable.UpdateDataByVairable("delete from v_ve_base_cartypeconfig where car_brand_code = 'B802'", new Dictionary<string, string>(), "");
        }

        [Fact]
        public void BrandsOfADealerAndOfADepartmentAreGrantedAndWithdrawn()
        {
            DBrandPrivilege brands = new DBrandPrivilege();
            // Grants NISSAN to dealer HOST. The read-back row carries the brand name 日产.
            InTransaction(tran => brands.SaveOrgDlrBrand(tran, Values("#DLR_ID#", "HOST", "#CAR_BRAND_CODE#", "NISSAN", "#IS_ENABLE#", "1")));
            DataRow dlr = Assert.Single(brands.QueryOrgDlrBrand(null, Values("#DLR_ID#", "HOST")).Rows.Cast<DataRow>());
            Assert.Equal("日产", dlr["CAR_BRAND_CN"]);
            // Saving again with the row's id, its control id and IS_ENABLE 0 withdraws the grant,
            // so filtering on IS_ENABLE 1 finds nothing.
            InTransaction(tran => brands.SaveOrgDlrBrand(tran, Values("#DLR_ID#", "HOST", "#CAR_BRAND_CODE#", "NISSAN", "#IS_ENABLE#", "0",
                "#ORG_DLR_BRAND_ID#", dlr["ORG_DLR_BRAND_ID"].ToString(), "#UPDATE_CONTROL_ID#", dlr["UPDATE_CONTROL_ID"].ToString())));
            Assert.Empty(brands.QueryOrgDlrBrand(null, Values("#DLR_ID#", "HOST", "#IS_ENABLE#", "1")).Rows);

            InTransaction(tran => brands.SaveOrgDeptBrand(tran, Values("#DEPT_ID#", "D001", "#CAR_BRAND_CODE#", "NISSAN", "#IS_ENABLE#", "1")));
            DataRow dept = Assert.Single(brands.QueryOrgDeptBrand(null, Values("#CAR_BRAND_CODE#", "NISSAN")).Rows.Cast<DataRow>());
            Assert.Equal("系统管理部", dept["DEPT_NAME"]);
            // The literal control id "stale" matches no row, so withdrawing the department grant
            // is expected to fail with ConcurrencyException.
            Assert.Throws<ConcurrencyException>(() => brands.SaveOrgDeptBrand(null, Values("#DEPT_ID#", "D001", "#CAR_BRAND_CODE#", "NISSAN", "#IS_ENABLE#", "0",
                "#ORG_DEPT_BRAND_ID#", dept["ORG_DEPT_BRAND_ID"].ToString(), "#UPDATE_CONTROL_ID#", "stale")));
            // Empties both brand tables entirely, not only the rows added here.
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
            // id is assigned inside the lambda so the returned key is still available after the
            // transaction commits.
            string id = null;
            InTransaction(tran => id = credits.AddDlrTrustCredit(tran, credit));
            // Adding the same data again is expected to throw DataAccessException. The copy passed
            // is rebuilt by flattening every key and value of credit back into pairs.
            Assert.Throws<DataAccessException>(() => credits.AddDlrTrustCredit(null, Values(credit.SelectMany(p => new[] { p.Key, p.Value }).ToArray())));

            credit["#BANK_NAME#"] = "农业银行";
            // Changes only the bank name and keeps the same brand, dealer and effective dates.
            InTransaction(tran => credits.UpdateDlrTrustCredit(tran, credit));
            DataRow now = Assert.Single(credits.QueryDlrTrustCredit(null, Values("#CAR_BRAND_CODE#", "NISSAN")).Rows.Cast<DataRow>());
            Assert.Equal(new object[] { "农业银行", "2024-12-31" }, new[] { now["BANK_NAME"], now["END_EFFECT_DATE"] });
            // The current row has a TRUST_CREDIT_ID different from the added one, so the change
            // writes a new record rather than editing the old one in place.
            Assert.NotEqual(id, now["TRUST_CREDIT_ID"]);
            DataTable history = credits.QueryHistoryDlrTrustCredit(null, Values("#DLR_ID#", "HOST"));
            // History holds two records for HOST, one disabled and one enabled. Sorting the flags
            // makes the check independent of row order.
            Assert.Equal(new[] { "0", "1" }, Column(history, "IS_ENABLE").OrderBy(s => s).ToArray());
            // Deletes every trust credit row.
            DBVairable.UpdateDataByVairable("delete from t_ve_db_entrust_credit where trust_credit_id is not null", new Dictionary<string, string>(), "");
        }

        [Fact]
        public void RollingDemandWeightsReplaceTheMonthsEarlierOnesAndTheBaseSeriesOnes()
        {
            DMonthCarRequirementSet weights = new DMonthCarRequirementSet();
            // Month weights for 2099-01 are 0.2 + 0.3 + 0.5 = 1.0.
            Dictionary<string, string> month = Values("#CAR_BRAND_CODE#", "B803", "#ADAPT_MONTH#", "2099-01", "#N3_MONTH#", "0.2", "#N2_MONTH#", "0.3", "#N1_MONTH#", "0.5");
            InTransaction(tran => weights.SaveRollNeedErrMonth(tran, month));
            month["#N1_MONTH#"] = "0.4";
            month["#N2_MONTH#"] = "0.4";
            // Resaving as 0.2 + 0.4 + 0.4 = 1.0 for the same brand and month replaces the earlier
            // row, so exactly one row remains, with N1 0.4.
            InTransaction(tran => weights.SaveRollNeedErrMonth(tran, month));
            DataRow row = Assert.Single(weights.QueryRollNeedErrMonth(null, Values("#CAR_BRAND_CODE#", "B803", "#ADAPT_MONTH#", "2099-01")).Rows.Cast<DataRow>());
            Assert.Equal(0.4m, row["N1_MONTH"]);
            month["#N1_MONTH#"] = "0.5";
            // Raising N1 back to 0.5 makes 0.2 + 0.4 + 0.5 = 1.1, and this save is expected to
            // throw DataAccessException.
            Assert.Throws<DataAccessException>(() => weights.SaveRollNeedErrMonth(null, month));

            DBVairable.UpdateDataByVairable(@"insert into t_mdm_ve_base_series (base_series_id, base_series_code, base_car_series_cn, car_brand_code) values
                ('BS801', 'S801', '轩逸', 'B803'), ('BS802', 'S802', '天籁', 'B803')", new Dictionary<string, string>(), "");
            DataTable series = new DataTable();
            // The column names of the coefficient table carry the # delimiters, the same way the
            // dictionary keys do.
            series.Columns.Add("#BASE_SERIES_ID#");
            series.Columns.Add("#BASE_SERIES_CODE#");
            series.Columns.Add("#COEFFICIENT#");
            series.Rows.Add("BS801", "S801", "0.6");
            series.Rows.Add("BS802", "S802", "0.4");
            // Table-valued saves take an object dictionary. The DataTable sits under
            // #BaseSeriesCoefficient#, next to the unique flag and the user.
            Dictionary<string, object> data = new Dictionary<string, object> { { StaticConstant.UNIQUE_FLAG, "" }, { "#USER_ID#", "U001" }, { "#BaseSeriesCoefficient#", series } };
            InTransaction(tran => weights.SaveBaseSeriesCoefficient(tran, data));
            series.Rows[0]["#COEFFICIENT#"] = "0.7";
            series.Rows[1]["#COEFFICIENT#"] = "0.3";
            // The same table object is saved again after its cells change from 0.6/0.4 to 0.7/0.3.
            // Only the new values are expected back, in series order.
            InTransaction(tran => weights.SaveBaseSeriesCoefficient(tran, data));
            DataTable dt = weights.QueryBaseSeriesCoefficient(null, Values("#CAR_BRAND_CODE#", "B803"));
            Assert.Equal(new[] { "0.7", "0.3" }, Column(dt, "COEFFICIENT"));
            DBVairable.UpdateDataByVairable("delete from t_mdm_ve_base_series where car_brand_code = 'B803'", new Dictionary<string, string>(), "");
        }

        [Fact]
        public void DealerHousesGetTheirMoveInCodesOnlyWithOneDefaultEach()
        {
            // Seeds dealer DLR801 in big area BA801 of brand B804, with two stock houses, H801 and
            // H802.
            DBVairable.UpdateDataByVairable(@"insert into t_mdm_org_dlr (dlr_id, dlr_code, dlr_short_name, big_area_id, car_brand_code) values ('DLR801', 'S801', '东风店', 'BA801', 'B804');
                insert into t_mdm_org_big_area (big_area_id, big_area_name, car_brand_code) values ('BA801', '华南大区', 'B804');
                insert into t_ve_db_car_stock_house (car_stock_house_id, car_house_code, car_house_name, dlr_id) values ('H801', 'K1', '主仓', 'DLR801'), ('H802', 'K2', '二仓', 'DLR801')",
                new Dictionary<string, string>(), "");
            DDlrStore store = new DDlrStore();
            DataTable houses = new DataTable();
            foreach (string column in new[] { "DLR_ID", "CAR_STOCK_HOUSE_ID", "ANSWER_CODE", "IS_DEFAULT_ADDR" })
                houses.Columns.Add(column);
            // Exactly one house, H801, is marked as the default move-in address at first.
            houses.Rows.Add("DLR801", "H801", "A801", "1");
            houses.Rows.Add("DLR801", "H802", "A802", "0");
            Dictionary<string, object> data = new Dictionary<string, object> { { StaticConstant.UNIQUE_FLAG, "" }, { "#USER_ID#", "U001" }, { "#DT_HOUSE#", houses } };
            InTransaction(tran => store.UpdateDlrStockHouseAnswerCode(tran, data));

            // These reads pass the helper's transaction rather than null, and the block commits
            // after all three asserts.
            InTransaction(tran =>
            {
                Assert.Equal(new[] { "华南大区" }, Column(store.QueryDlrBigArea(tran, Values("#CAR_BRAND_CODE#", "B804")), "BIG_AREA_NAME"));
                // Both houses of area BA801 come back carrying the answer codes just saved.
                Assert.Equal(new[] { "A801", "A802" }, Column(store.QueryDlrStockHouseByArea(tran, Values("#AREA_ID#", "BA801", "#IS_CONTAIN_ADDR_ENABLE#", "0")), "ANSWER_CODE"));
                // Only H801 is reported as the default.
                Assert.Equal(new[] { "H801" }, Column(store.QueryDlrStockHouseDefaultAddr(tran, Values("#DLR_ID#", "DLR801")), "CAR_STOCK_HOUSE_ID"));
            });

            // Marking H802 as default as well gives DLR801 two defaults.
            houses.Rows[1]["IS_DEFAULT_ADDR"] = "1";
            // This transaction is opened directly so it can be rolled back after the expected
            // exception. The exception's message is compared exactly.
            DbTransaction twoDefaults = Gateway.Default.BeginTransaction();
            Assert.Equal("专营店默认搬入地只有一个!", Assert.Throws<DataAccessException>(() => store.UpdateDlrStockHouseAnswerCode(twoDefaults, data)).Message);
            twoDefaults.Rollback();
            DBVairable.UpdateDataByVairable("delete from t_ve_db_car_stock_house where dlr_id = 'DLR801'; delete from t_mdm_org_big_area where big_area_id = 'BA801'; delete from t_mdm_org_dlr where dlr_id = 'DLR801'",
                new Dictionary<string, string>(), "");
        }

        [Fact]
        public void NoAssignTimeSpanAndDeductLimitAreChangedOnlyWithTheirControlId()
        {
            // The first update passes the seeded control id UC801.
            DBVairable.UpdateDataByVairable(@"insert into t_ve_db_no_partake_assign_time (no_partake_assign_time_id, car_config_id, update_control_id) values ('NP801', 'CC801', 'UC801')",
                new Dictionary<string, string>(), "");
            DNoAssignTimeSet set = new DNoAssignTimeSet();
            // The key #USERID# differs from #USER_ID#, so the dictionary carries both.
            Dictionary<string, string> span = Values("#USERID#", "U001", "#NO_PARTAKE_ASSIGN_TIME_ID#", "NP801", "#UPDATE_CONTROL_ID#", "UC801", "#STATUS#", "1",
                "#NO_PARTAKE_BEGIN_DATE#", "2024-03-01 08:00:00", "#NO_PARTAKE_END_DATE#", "2024-03-10 18:00:00");
            InTransaction(tran => set.UpdateNoAssignTime(tran, span));
            // The same span, still carrying UC801, is expected to throw ConcurrencyException once
            // the first update has committed.
            Assert.Throws<ConcurrencyException>(() => set.UpdateNoAssignTime(null, span));
            DataTable dt = DBVairable.QueryDataByVairable("select no_partake_end_date from t_ve_db_no_partake_assign_time where no_partake_assign_time_id = 'NP801'", new Dictionary<string, string>(), "");
            // The end date reads back as the DateTime 2024-03-10 18:00.
            Assert.Equal(new DateTime(2024, 3, 10, 18, 0, 0), dt.Rows[0][0]);

            InTransaction(tran => set.AddDeductLimit(tran, Values("#USERID#", "U001", "#CASH_TYPE_ID#", "PC801", "#BASE_SERIES_ID#", "BS801", "#DEDUCT_DAY#", "5")));
            // The generated id and control id of the new limit are read back with SQL, then passed
            // to the modify call.
            DataRow limit = DBVairable.QueryDataByVairable("select deduct_limit_id, update_control_id from t_ve_db_base_deduct_limit where cash_type_id = 'PC801'",
                new Dictionary<string, string>(), "").Rows[0];
            InTransaction(tran => set.ModifyDeductLimit(tran, Values("#USERID#", "U001", "#CASH_TYPE_ID#", "PC801", "#BASE_SERIES_ID#", "BS801", "#DEDUCT_DAY#", "7",
                "#DEDUCT_LIMIT_ID#", limit["DEDUCT_LIMIT_ID"].ToString(), "#UPDATE_CONTROL_ID#", limit["UPDATE_CONTROL_ID"].ToString())));
            // DEDUCT_DAY comes back as a decimal, 7m, after being changed from 5.
            Assert.Equal(7m, DBVairable.QueryDataByVairable("select deduct_day from t_ve_db_base_deduct_limit where cash_type_id = 'PC801'", new Dictionary<string, string>(), "").Rows[0][0]);
            DBVairable.UpdateDataByVairable("delete from t_ve_db_no_partake_assign_time where no_partake_assign_time_id = 'NP801'; delete from t_ve_db_base_deduct_limit where cash_type_id = 'PC801'",
                new Dictionary<string, string>(), "");
        }

        [Fact]
        public void FundAndOrderTypesOfABrandAreSetToTakePartInAssignment()
        {
            // Brand B805 links fund types PT801 (PB801) and PT802 (PB802), has one distribution
            // row DC801 for PT801 with ORDER_NO 1, and one order type link OB801. Each row has its
            // own control id.
            DBVairable.UpdateDataByVairable(@"insert into t_ve_db_purcash_type (purcash_type_id, purcash_type_name) values ('PT801', '现金'), ('PT802', '承兑');
                insert into t_ve_db_purcash_type_brand (purcash_type_brand_id, purcash_type_id, car_brand_code, update_control_id) values ('PB801', 'PT801', 'B805', 'UC1'), ('PB802', 'PT802', 'B805', 'UC2');
                insert into t_ve_db_discashtype (discashtype_id, purcash_type_id, car_brand_code, order_no, update_control_id) values ('DC801', 'PT801', 'B805', 1, 'UC3');
                insert into t_ve_db_order_type (order_type_id, order_type_name) values ('OT801', '常规订单');
                insert into t_ve_db_order_type_brand (order_type_brand_id, order_type_id, car_brand_code, update_control_id) values ('OB801', 'OT801', 'B805', 'UC4')",
                new Dictionary<string, string>(), "");
            DPurCashTypeDistributeSet cash = new DPurCashTypeDistributeSet();
            Assert.Equal(new[] { "PB801", "PB802" }, Column(cash.QueryPurCashTypeDistribute(null, Values("#CAR_BRAND_CODE#", "B805")), "PURCASH_TYPE_BRAND_ID"));
            // Saves PB802 with its control id UC2 and IS_ENABLE 0.
            InTransaction(tran => cash.SavePurCashTypeDistribute(tran, Values("#PURCASH_TYPE_BRAND_ID#", "PB802", "#UPDATE_CONTROL_ID#", "UC2", "#BAIL_TYPE#", "1",
                "#BUY_FLAG#", "1", "#MESSAGE_SEND#", "0", "#CANCEL_DAY#", "3", "#IS_ENABLE#", "0")));
            // With the IS_ENABLE 1 filter, only PB801 remains.
            Assert.Equal(new[] { "PB801" }, Column(cash.QueryPurCashTypeDistribute(null, Values("#CAR_BRAND_CODE#", "B805", "#IS_ENABLE#", "1")), "PURCASH_TYPE_BRAND_ID"));
            // For PT801 the result dictionary holds the bool false under the real-time assignment
            // key.
            Assert.Equal(false, cash.IsPurCashTypeDistribute(null, Values("#PURCASH_TYPE_ID#", "PT801", "#CAR_BRAND_CODE#", "B805"))["#是否参与实时分配#"]);
            // The same check for PT802 is expected to throw DataAccessException.
            Assert.Throws<DataAccessException>(() => cash.IsPurCashTypeDistribute(null, Values("#PURCASH_TYPE_ID#", "PT802", "#CAR_BRAND_CODE#", "B805")));

            DAssignPurchaseOrderConfigure order = new DAssignPurchaseOrderConfigure();
            // Moves DC801 from ORDER_NO 1 to 2, passing control id UC3.
            InTransaction(tran => order.UpdatePurCashAssignConfig(tran, Values("#DISCASHTYPE_ID#", "DC801", "#PURCASH_TYPE_ID#", "PT801", "#ORDER_NO#", "2",
                "#IS_ONLINE_STATUS#", "1", "#IS_BATCH_STATUS#", "0", "#CAR_BRAND_CODE#", "B805", "#UPDATE_CONTROL_ID#", "UC3")));
            DataRow assigned = Assert.Single(order.QueryPurCashAssignConfig(Values("#CAR_BRAND_CODE#", "B805")).Rows.Cast<DataRow>());
            // ORDER_NO reads back as a decimal, 2m, beside the text flag "1".
            Assert.Equal(new object[] { 2m, "1" }, new[] { assigned["ORDER_NO"], assigned["IS_ONLINE_STATUS"] });
            // The log table keeps ORDER_NO 1, the value from before the change.
            Assert.Equal(1m, DBVairable.QueryDataByVairable("select order_no from t_ve_db_discashtype_log where purcash_type_id = 'PT801'", new Dictionary<string, string>(), "").Rows[0][0]);
            // Repeating the change with UC3 is expected to throw ConcurrencyException.
            Assert.Throws<ConcurrencyException>(() => order.UpdatePurCashAssignConfig(null, Values("#DISCASHTYPE_ID#", "DC801", "#PURCASH_TYPE_ID#", "PT801", "#ORDER_NO#", "3",
                "#IS_ONLINE_STATUS#", "1", "#IS_BATCH_STATUS#", "0", "#CAR_BRAND_CODE#", "B805", "#UPDATE_CONTROL_ID#", "UC3")));

            DPurOrderTypeDistributeSet types = new DPurOrderTypeDistributeSet();
            InTransaction(tran => types.SavePurOrderTypeDistribute(tran, Values("#ORDER_TYPE_BRAND_ID#", "OB801", "#UPDATE_CONTROL_ID#", "UC4", "#DIS_ORDER#", "1",
                "#IS_ONLINE_STATUS#", "0", "#IS_BATCH_STATUS#", "1")));
            Assert.Equal(new[] { "常规订单" }, Column(types.QueryPurOrderTypeDistribute(null, Values("#CAR_BRAND_CODE#", "B805")), "ORDER_TYPE_NAME"));
            // After IS_BATCH_STATUS 1 is saved for OB801, order type OT801 is reported as true
            // under the batch assignment key.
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
            // Listing by dealer DLR802 returns both items of agent CA801.
            Assert.Equal(new[] { "临牌", "正式牌" }, Column(fees.GetCarBandAgentInfo(Values("#DLR_ID#", "DLR802")), "AGENT_ITEM_NAME"));
            // The delete reports true, and only AI802 is left under CA801.
            Assert.True(fees.DeleteCarBandAgentItemInfo(Values("#AGENT_ITEM_ID#", "AI801")));
            Assert.Equal(new[] { "AI802" }, Column(fees.GetCarBandAgentItemInfo(Values("#CAR_AGENT_ID#", "CA801")), "AGENT_ITEM_ID"));
            DBVairable.UpdateDataByVairable("delete from t_ve_db_car_agent_item where dlr_id = 'DLR802'; delete from t_ve_db_car_agent where dlr_id = 'DLR802'", new Dictionary<string, string>(), "");
        }

        [Fact]
        public void OrderCarConfigAutoRunDayAndDealerLimitAreLookedUp()
        {
            // CC801 is flagged as an order car ('1') and CC802 is not ('0'). AR801 sets a 09:30
            // run time, and DLR803 gets one assign-number row.
            DBVairable.UpdateDataByVairable(@"insert into t_ve_db_order_car_config (order_car_config_id, car_config_id, car_color_id, car_incolor_id, is_order_car_config, car_brand_code) values
                ('OC801', 'CC801', 'CO1', 'IN1', '1', 'B806'), ('OC802', 'CC802', 'CO1', 'IN1', '0', 'B806');
                insert into t_ve_db_batch_assign_auto_run (batch_assign_auto_run_id, runtime, car_brand_code) values ('AR801', '2024-03-05 09:30:00', 'B806');
                insert into t_ve_db_assign_num_by_org (dlr_id, car_config_id) values ('DLR803', 'BS801')", new Dictionary<string, string>(), "");
            DOrderCarConfigConfigure orderCars = new DOrderCarConfigConfigure();
            InTransaction(tran =>
            {
                Dictionary<string, string> car = Values("#CAR_CONFIG_ID#", "CC801", "#CAR_COLOR_ID#", "CO1", "#CAR_INCOLOR_ID#", "IN1", "#CAR_BRAND_CODE#", "B806");
                // For CC801 the check returns flag "1". For CC802 it returns a user message
                // instead.
                Assert.Equal("1", orderCars.CheckCarConfigIsOrderCar(tran, car)[MessageType.消息返回标记]);
                car["#CAR_CONFIG_ID#"] = "CC802";
                Assert.Equal("该车型配置不是订单车型", orderCars.CheckCarConfigIsOrderCar(tran, car)[MessageType.用户提醒信息]);
            });
            // RUNDATE is expected as the date part, 2024-03-05, of the seeded run time.
            Assert.Equal(new[] { "2024-03-05" }, Column(new DAssignAutoRunTimeSet().QueryAssignAutoRunDay(null, Values("#CAR_BRAND_CODE#", "B806")), "RUNDATE"));
            DDlrDistributeCarNumSet limits = new DDlrDistributeCarNumSet();
            // Existence is true only for DLR803, the dealer with a seeded row.
            Assert.True(limits.DlrDistributeCarNumSetExists(Values("#DLR_ID#", "DLR803"), null));
            Assert.False(limits.DlrDistributeCarNumSetExists(Values("#DLR_ID#", "DLR804"), null));
            DBVairable.UpdateDataByVairable(@"delete from t_ve_db_order_car_config where car_brand_code = 'B806'; delete from t_ve_db_batch_assign_auto_run where car_brand_code = 'B806';
                delete from t_ve_db_assign_num_by_org where dlr_id = 'DLR803'", new Dictionary<string, string>(), "");
        }

        [Fact]
        public void DistributionRateDetailRunsWithAnEndMonthAndKeepsToTheUsersDealers()
        {
            // Seeds dealer DLR811, a supplied config CC811, and one order line for VIN V811 in
            // status 600. The line's car has a first pre-instock date of 2024-03-05.
            DBVairable.UpdateDataByVairable(@"insert into t_mdm_org_dlr (dlr_id, dlr_code, dlr_short_name, org_type) values ('DLR811', 'S811', '天河店', '1');
                insert into v_ve_base_cartypeconfigcolor (car_config_id, car_color_id, car_incolor_id, supply_status, is_enable, base_series_id) values ('CC811', 'CO1', 'IN1', 'SP', '1', 'BS811');
                insert into t_ve_bu_pur_order (pur_order_id, pur_order_code) values ('PO811', 'P811');
                insert into t_ve_bu_pur_order_d (pur_order_d_id, pur_order_id, vin, dlr_id, pur_status, car_config_id, car_color_id, car_incolor_id) values ('PD811', 'PO811', 'V811', 'DLR811', '600', 'CC811', 'CO1', 'IN1');
                insert into t_mdm_dlr_car_store (car_id, vin, first_pre_instock_date) values ('CAR811', 'V811', '2024-03-05')", new Dictionary<string, string>(), "");
            DDistributionOfRate rates = new DDistributionOfRate();
            // The keys here have no # delimiters, so the shared Values is used. With dealer DLR811
            // and end month 2024-03, V811 is found.
            Assert.Equal(new[] { "V811" }, Column(rates.QueryDistributionOfRateDetailForExcel(ConfiguredSqlTests.Values("USER_ID", "U001", "DLR_ID", "DLR811", "CDATE_END", "2024-03")), "VIN"));
            // With only USER_ID given, no rows are returned.
            Assert.Empty(rates.QueryDistributionOfRateDetailForExcel(ConfiguredSqlTests.Values("USER_ID", "U001")).Rows);
            DBVairable.UpdateDataByVairable(@"delete from t_mdm_org_dlr where dlr_id = 'DLR811'; delete from v_ve_base_cartypeconfigcolor where car_config_id = 'CC811';
                delete from t_ve_bu_pur_order where pur_order_id = 'PO811'; delete from t_ve_bu_pur_order_d where pur_order_id = 'PO811'; delete from t_mdm_dlr_car_store where car_id = 'CAR811'",
                new Dictionary<string, string>(), "");
        }

        [Fact]
        public void OcfCancelTimeEditWithAnOldControlIdFails()
        {
            DBVairable.UpdateDataByVairable("insert into t_ve_db_ocf_cancel_time (ocf_cancel_time_id, week_days, car_brand_code, update_control_id) values ('OT812', 1, 'B812', 'UC812')",
                new Dictionary<string, string>(), "");
            DOcfCancelTimeSet times = new DOcfCancelTimeSet();
            // The keys are plain again. UC812 matches the control id seeded on OT812.
            Dictionary<string, string> edit = ConfiguredSqlTests.Values("OCF_CANCEL_TIME_ID", "OT812", "UPDATE_CONTROL_ID", "UC812", "IS_ENABLE", "1",
                "OPERATION_BEGIN_TIME", "2024-03-04 08:00:00", "OPERATION_END_TIME", "2024-03-04 18:00:00");
            InTransaction(tran => times.UpdateOcfCancelTimeSet(tran, edit));
            edit["OPERATION_END_TIME"] = "2024-03-04 12:00:00";
            // The second edit reuses UC812 and is expected to throw. Assert.Throws requires
            // exactly System.Exception, not a subclass.
            Assert.Throws<Exception>(() => times.UpdateOcfCancelTimeSet(null, edit));
            // The end time stays at 18:00 rather than the attempted 12:00.
            Assert.Equal(new DateTime(2024, 3, 4, 18, 0, 0), ConfiguredSqlTests.Query("select operation_end_time from t_ve_db_ocf_cancel_time where ocf_cancel_time_id = 'OT812'").Rows[0][0]);
            DBVairable.UpdateDataByVairable("delete from t_ve_db_ocf_cancel_time where ocf_cancel_time_id = 'OT812'", new Dictionary<string, string>(), "");
        }

        [Fact]
        public void BaseSeriesDealersAreAllRemovedWithAnEmptyList()
        {
            DBVairable.UpdateDataByVairable("insert into t_ve_db_batch_base_series (batch_base_series_id, base_series_id, dlr_id) values ('BB813', 'BS813', 'DLR813')", new Dictionary<string, string>(), "");
            // An empty DLR_IDS list is expected to remove every dealer row of BS813, which also
            // leaves nothing to clean up.
            InTransaction(tran => new DSET_BYBASECARSERIES().UpdateByBaseCarSeriesData(tran, ConfiguredSqlTests.Values("BASE_SERIES_ID", "BS813", "DLR_IDS", "", "USER_ID", "U001")));
            Assert.Empty(ConfiguredSqlTests.Query("select dlr_id from t_ve_db_batch_base_series where base_series_id = 'BS813'").Rows);
        }

        [Fact]
        public void NotSetAssignFactorsAreListedWithoutABrand()
        {
            DBVairable.UpdateDataByVairable(@"insert into t_cyvatra_lookup_value (lookup_type_code, lookup_value_code, lookup_value_name, order_no) values ('VE0166', 'F814', '订单日期', 1), ('VE0166', 'F815', '资金类型', 2)",
                new Dictionary<string, string>(), "");
            // Values() with no pairs sends only the unique flag and no brand. Both VE0166 lookup
            // codes come back as BATCH_ASSIGN_PRINCIPLE_ID.
            Assert.Equal(new[] { "F814", "F815" }, Column(new DBatchAssginPrinciple().QueryBatchAssginPrinciplePriorityNotSet(ConfiguredSqlTests.Values()), "BATCH_ASSIGN_PRINCIPLE_ID"));
            DBVairable.UpdateDataByVairable("delete from t_cyvatra_lookup_value where lookup_type_code = 'VE0166'", new Dictionary<string, string>(), "");
        }

        [Fact]
        public void DealerAssignNumbersOfOneCityAreSavedWithoutTouchingTheOtherCities()
        {
            // DLR815 is in city C1 and DLR816 in C2. Both start with EACH_NUM 1 for BS815.
            DBVairable.UpdateDataByVairable(@"insert into v_cyvatra_dlr_sale_brand_info (car_sale_brand_code, dlr_id, city_id, is_enable) values ('B815', 'DLR815', 'C1', '1'), ('B815', 'DLR816', 'C2', '1');
                insert into t_mdm_ve_base_series (base_series_id, car_brand_code, is_enable) values ('BS815', 'B815', '1');
                insert into t_ve_db_assign_num_by_org (assign_num_by_org_id, dlr_id, car_config_id, each_num, car_brand_code) values ('AN815', 'DLR815', 'BS815', 1, 'B815'), ('AN816', 'DLR816', 'BS815', 1, 'B815')",
                new Dictionary<string, string>(), "");
            // Saves EACH_NUM 3 for city C1 only.
            InTransaction(tran => new DDlrDistributeCarNumSet().SaveQuanBu(tran, ConfiguredSqlTests.Values("CAR_BRAND_CODE", "B815", "CITY_IDS", "C1", "EACH_NUM", "3", "USER_ID", "U001")));
            DataTable dt = ConfiguredSqlTests.Query("select dlr_id, each_num from t_ve_db_assign_num_by_org where car_brand_code = 'B815' order by dlr_id");
            // Only DLR815 changes to 3, while DLR816 in C2 keeps 1. Both are compared as decimals.
            Assert.Equal(new object[] { "DLR815", 3m, "DLR816", 1m }, dt.Rows.Cast<DataRow>().SelectMany(r => new[] { r["DLR_ID"], r["EACH_NUM"] }).ToArray());
            DBVairable.UpdateDataByVairable(@"delete from v_cyvatra_dlr_sale_brand_info where car_sale_brand_code = 'B815'; delete from t_mdm_ve_base_series where base_series_id = 'BS815';
                delete from t_ve_db_assign_num_by_org where car_brand_code = 'B815'", new Dictionary<string, string>(), "");
        }

        [Fact]
        public void RollingBaseSeriesWeightsKeepEveryBrandsRowsAndMonthWeightsSumAsDecimals()
        {
            DBVairable.UpdateDataByVairable(@"insert into v_ve_base_baseseries (base_series_id, base_series_code, car_brand_code, is_enable) values ('BS817', 'S817', 'B817', '1'), ('BS818', 'S818', 'B817', '1');
                insert into t_ve_db_roll_need_err_month (roll_need_err_month_id, adapt_month, car_brand_code, n3_month, n2_month, n1_month) values ('RM817', '2099-02', 'B817', 0.2, 0.3, 0.5)",
                new Dictionary<string, string>(), "");
            DRollBaseSeriesCoefSet weights = new DRollBaseSeriesCoefSet();
            // Querying by BASE_SERIES_ID returns only BS818 of the two seeded series.
            Assert.Equal(new[] { "BS818" }, Column(weights.QueryRollBaseSeriesInfo(ConfiguredSqlTests.Values("BASE_SERIES_ID", "BS818")), "BASE_SERIES_ID"));

            DataTable series = new DataTable();
            foreach (string column in new[] { "ROLL_BASE_SERIES_COEF_ID", "CAR_BRAND_CODE", "COEFFICIENT", "BASE_SERIES_ID" })
                series.Columns.Add(column);
            // Empty ids mark all three rows as new. The B819 row belongs to a different brand than
            // the other two.
            series.Rows.Add("", "B817", "0.6", "BS817");
            series.Rows.Add("", "B819", "1", "BS819");
            series.Rows.Add("", "B817", "0.4", "BS818");
            InTransaction(tran => weights.SaveRollBaseSeries(tran, new Dictionary<string, object> { { StaticConstant.UNIQUE_FLAG, "" }, { "USER_ID", "U001" }, { "RollBaseSeries", series } }));
            // Both B817 series are stored enabled. The B819 row is not checked here, though the
            // cleanup also deletes rows of B819.
            Assert.Equal(new[] { "BS817", "BS818" }, Column(ConfiguredSqlTests.Query("select base_series_id from t_ve_db_roll_base_series_coef where car_brand_code = 'B817' and is_enable = '1' order by 1"), "BASE_SERIES_ID"));

            DataTable month = new DataTable();
            foreach (string column in new[] { "ROLL_NEED_ERR_MONTH_ID", "ADAPT_MONTH", "CAR_BRAND_CODE", "N3_MONTH", "N2_MONTH", "N1_MONTH" })
                month.Columns.Add(column);
            // Sets RM817 to 0.6 + 0.3 + 0.1 = 1.0, passed under the same RollBaseSeries key that
            // the series save uses.
            month.Rows.Add("RM817", "2099-02", "B817", "0.6", "0.3", "0.1");
            InTransaction(tran => weights.SaveMonthRoll(tran, new Dictionary<string, object> { { StaticConstant.UNIQUE_FLAG, "" }, { "USER_ID", "U001" }, { "RollBaseSeries", month } }));
            // N1 reads back as the decimal 0.1.
            Assert.Equal(0.1m, ConfiguredSqlTests.Query("select n1_month from t_ve_db_roll_need_err_month where car_brand_code = 'B817'").Rows[0][0]);
            DBVairable.UpdateDataByVairable(@"delete from v_ve_base_baseseries where car_brand_code = 'B817'; delete from t_ve_db_roll_need_err_month where car_brand_code = 'B817';
                delete from t_ve_db_roll_base_series_coef where car_brand_code in ('B817', 'B819')", new Dictionary<string, string>(), "");
        }

        [Fact]
        public void BigPurchaseOrderAuditIsNeededOnlyForTheConfiguredCar()
        {
            // Seeds the system parameter for B820 at HOST and one enabled audit row for CC820 at
            // DLR820.
            DBVairable.UpdateDataByVairable(@"insert into t_cyvatra_sys_info (parameter_code, parameter_value, dlr_id, car_brand_code) values ('SYS_VE_PV_00001', '1', 'HOST', 'B820');
                insert into t_ve_db_big_purorder_audit (big_purorder_audit_id, dlr_id, car_config_id, car_color_id, car_incolor_id, car_brand_code, is_enable) values ('BA820', 'DLR820', 'CC820', 'CO1', 'IN1', 'B820', '1')",
                new Dictionary<string, string>(), "");
            DBigPurorderAuditConfigure audits = new DBigPurorderAuditConfigure();
            Dictionary<string, string> order = ConfiguredSqlTests.Values("#DLR_ID#", "DLR820", "#CAR_BRAND_CODE#", "B820", "#CAR_CONFIG_ID#", "CC820", "#CAR_COLOR_ID#", "CO1", "#CAR_INCOLOR_ID#", "IN1");
            InTransaction(tran =>
            {
                // CC820 matches the audit row and returns flag "1". CC821 has no row and returns
                // "0".
                Assert.Equal("1", audits.CheckBigPurorderAudit(tran, order)[MessageType.消息返回标记]);
                order["#CAR_CONFIG_ID#"] = "CC821";
                Assert.Equal("0", audits.CheckBigPurorderAudit(tran, order)[MessageType.消息返回标记]);
            });
            DBVairable.UpdateDataByVairable("delete from t_cyvatra_sys_info where car_brand_code = 'B820'; delete from t_ve_db_big_purorder_audit where car_brand_code = 'B820'", new Dictionary<string, string>(), "");
        }

        [Fact]
        public void SectionQuotaIsTakenTwiceInOneTransactionAndAClearedSectionHasNoneLeft()
        {
            // The quota row starts with can_use_section as the text '5' for section 1.
            DBVairable.UpdateDataByVairable(@"insert into t_ve_db_assing_quota (assing_quota_id, dlr_id, car_config_id, section, assign_quota, can_use_section, wait_assign_qty, car_brand_code, update_control_id, is_enable)
                values ('AQ822', 'DLR822', 'CC822', '1', 5, '5', 0, 'B822', 'UC822', '1');
                insert into v_ve_base_cartypeconfig (car_brand_code, car_config_id) values ('B822', 'CC822')", new Dictionary<string, string>(), "");
            DCarConfigureSection sections = new DCarConfigureSection();
            Dictionary<string, string> order = ConfiguredSqlTests.Values("DLR_ID", "DLR822", "CAR_CONFIG_ID", "CC822", "SECTION", "1", "USER_ID", "U001", "PUR_ORDER_D_ID", "PD822");
            // Two audits in one transaction take one each, so 5 becomes 3, which reads back as
            // text.
            InTransaction(tran =>
            {
                sections.UpdateConfigureOrderAudit(tran, order);
                sections.UpdateConfigureOrderAudit(tran, order);
            });
            Assert.Equal("3", ConfiguredSqlTests.Query("select can_use_section from t_ve_db_assing_quota where assing_quota_id = 'AQ822'").Rows[0][0]);
            // Clearing section 1 with ASSIGN_QUOTA 1 is expected to leave can_use_section at "-2".
            InTransaction(tran => sections.ClearDlrConfigureSection(tran, ConfiguredSqlTests.Values("DLR_ID", "DLR822", "CAR_CONFIG_ID", "CC822", "SECTION", "1", "ASSIGN_QUOTA", "1", "ASSIGN_MODE", "",
                "USER_ID", "U001", "CAR_BRAND_CODE", "B822")));
            Assert.Equal("-2", ConfiguredSqlTests.Query("select can_use_section from t_ve_db_assing_quota where assing_quota_id = 'AQ822'").Rows[0][0]);
            DBVairable.UpdateDataByVairable("delete from t_ve_db_assing_quota where dlr_id = 'DLR822'; delete from t_ve_db_assing_quota_log where dlr_id = 'DLR822'; delete from v_ve_base_cartypeconfig where car_brand_code = 'B822'",
                new Dictionary<string, string>(), "");
        }

        [Fact]
        public void OnlineAssignDealersOfOneCarSeriesAreSavedWithoutTouchingTheOtherSeries()
        {
            DBVairable.UpdateDataByVairable(@"insert into t_ve_db_assign_online (assign_online_id, base_series_id, car_series_id, car_brand_code, dlr_id, is_enable, update_control_id) values
                ('AO823', 'BS823', 'CS1', 'B823', 'DLR823', '1', 'UC1'), ('AO824', 'BS823', 'CS2', 'B823', 'DLR824', '1', 'UC2')", new Dictionary<string, string>(), "");
            // Rewrites only series CS1: row AO823, passed with control id UC1, gets dealer DLR825.
            InTransaction(tran => new DOnLineStoreBaseSeriesConfigure().SaveOnLineAssignBaseSeriesConfig(tran, new Dictionary<string, object> { { StaticConstant.UNIQUE_FLAG, "" },
                { "BASE_SERIES_ID", "BS823" }, { "CAR_SERIES_ID", "CS1" }, { "CAR_BRAND_CODE", "B823" }, { "USER_ID", "U001" }, { "ASSIGN_ONLINE_IDS", "AO823" },
                { "UPDATE_CONTROL_IDS", "UC1" }, { "DLR_IDS", "DLR825" }, { "PURCASH_TYPES", "PT1" } }));
            DataTable dt = ConfiguredSqlTests.Query("select car_series_id, dlr_id from t_ve_db_assign_online where car_brand_code = 'B823' order by car_series_id");
            // The CS2 row with DLR824 is left as seeded.
            Assert.Equal(new object[] { "CS1", "DLR825", "CS2", "DLR824" }, dt.Rows.Cast<DataRow>().SelectMany(r => new[] { r["CAR_SERIES_ID"], r["DLR_ID"] }).ToArray());
            DBVairable.UpdateDataByVairable("delete from t_ve_db_assign_online where car_brand_code = 'B823'", new Dictionary<string, string>(), "");
        }

        [Fact]
        public void DealerFundTypeIsAddedOnceWhenSavedTwiceInOneTransaction()
        {
            DOrgPurcashTypeConfigure types = new DOrgPurcashTypeConfigure();
            Dictionary<string, string> type = ConfiguredSqlTests.Values("PURCASH_TYPE_ID", "PT826", "CAR_BRAND_CODE", "B826", "DLR_ID", "DLR826", "MODIFIER", "U001");
            // The same dealer fund type is saved twice inside one transaction, and exactly one row
            // is expected afterwards.
            InTransaction(tran =>
            {
                types.SaveOrgPurcashTypeSingle(tran, type);
                types.SaveOrgPurcashTypeSingle(tran, type);
            });
            Assert.Single(ConfiguredSqlTests.Query("select org_purcash_type_id from t_ve_db_org_purcash_type where car_brand_code = 'B826'").Rows.Cast<DataRow>());
            DBVairable.UpdateDataByVairable("delete from t_ve_db_org_purcash_type where car_brand_code = 'B826'", new Dictionary<string, string>(), "");
        }
    }
}
