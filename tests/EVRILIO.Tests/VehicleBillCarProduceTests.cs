/*
 * Checks bill, car and production-plan data access. It first covers the argument checks that fail
 * before SQL runs, then production-plan queries and deletes against rows each test inserts itself.
 * Most data tests go through WithRows, which runs the setup SQL, the check and then the cleanup.
 * The import test instead runs inside one transaction that is always rolled back. Inserted rows
 * use distinctive ID prefixes and far-future years, while the week-calendar tests derive their
 * rows and expected values from DateTime.Today so they follow the current date.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.DataAccess.Vehicle.Bill;
using EVRILIO.DataAccess.Vehicle.Car;
using EVRILIO.DataAccess.Vehicle.Produce;
using EVRILIO.DataAccess.Vehicle.Report;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using Xunit;

namespace EVRILIO.Tests
{
    /// <summary>
    /// Vehicle data access (Bill, Car, Produce): the rules checked before the database is touched.
    /// </summary>
    public class VehicleBillCarProduceTests
    {
        [Fact]
        public void BillOrdersRefuseBadQuantitiesAndMissingKeys()
        {
            // The checks fire in this order: null input, then missing quantity or type keys, then
            // type 12 with a quantity of 2 refused for more than one unit, then a quantity of 1000
            // refused for exceeding 999.
            var order = new DPurchaseOrder();
            Assert.Contains("获取数据输入参数失败",
                Assert.Throws<DataAccessException>(() => order.AddPurchaseOrderMain(null, null)).Message);
            Assert.Contains("获取采购数量和采购单类型失败",
                Assert.Throws<DataAccessException>(() => order.AddPurchaseOrderMain(null, new Dictionary<string, string>())).Message);
            Assert.Contains("进口采购单只能采购一台",
                Assert.Throws<DataAccessException>(() => order.AddPurchaseOrderMain(null,
                    new Dictionary<string, string> { { "PUR_QTY", "2" }, { "PURCHASE_ORDER_TYPE_ID", "12" } })).Message);
            Assert.Contains("采购数量不能大于999",
                Assert.Throws<DataAccessException>(() => order.AddPurchaseOrderMain(null,
                    new Dictionary<string, string> { { "PUR_QTY", "1000" }, { "PURCHASE_ORDER_TYPE_ID", "1" } })).Message);

            // The order ID is present but the insured amount key is not, so the amount check
            // fails.
            Assert.Equal("传入的参数投保金额为空！",
                Assert.Throws<DataAccessException>(() => new DSaleOrder().UpdateInsureSale(null,
                    new Dictionary<string, string> { { "INSURE_SALE_ORDER_ID", "1" } })).Message);
        }

        [Fact]
        public void CarSavesNameTheMissingRowKey()
        {
            // ROWNO "3" appears in the message, which ends with the row's missing-key text even
            // though the other keys are present.
            var row = new Dictionary<string, string> { { "ROWNO", "3" }, { "CAR_ID", "C" }, { "USER_ID", "U" }, { "CAR_BRAND_CODE", "1" } };
            Assert.EndsWith("获取3行库存车ID失败！",
                Assert.Throws<DataAccessException>(() => new DHostCar().SaveDiscardSet(null, row)).Message);
            // The same dictionary with a null transaction fails on the transaction check instead.
            Assert.Equal("数据库事务不能为空",
                Assert.Throws<DataAccessException>(() => new DDlrCar().UpdateDlrCarStoreForMoverStore(null, row)).Message);
        }

        [Fact]
        public void ProducePlanImportNeedsTransactionAndParameters()
        {
            var produce = new DProduceMethod();
            // A null transaction raises ConcurrencyException here, not the DataAccessException
            // used by the other checks. A null parameter dictionary raises DataAccessException.
            Assert.Equal("参数tran为空！",
                Assert.Throws<ConcurrencyException>(() => produce.ImportEMPWeekPlan(null, new Dictionary<string, object>())).Message);
            Assert.Equal("参数dicParam为空",
                Assert.Throws<DataAccessException>(() => produce.ProcessEMPWeekData(null)).Message);
        }

        /// <summary>Runs the test's own SQL <paramref name="setup"/>, then <paramref name="check"/>, then <paramref name="cleanup"/> even when the check fails.</summary>
        private static void WithRows(string setup, string cleanup, Action check)
        {
            // Setup runs before the try, so if it throws, neither the check nor the cleanup runs.
            ConfiguredSqlTests.Execute(setup);
            try
            {
                check();
            }
            finally
            {
                // Cleanup runs in finally, so rows from a failed check are still deleted.
                ConfiguredSqlTests.Execute(cleanup);
            }
        }

        [Fact]
        public void ObjectWeekInJanuaryIsFoundFromTheLastWeeksOfTheYear()
        {
            // Today is in running week 50 of this year; its object week 02 lies in January of the next year.
            string year = DateTime.Today.Year.ToString(), next = (DateTime.Today.Year + 1).ToString();
            // The December master's week row maps today's running week 50 to object week 02 of
            // next year. The January master of next year has a day 14 days ahead carrying week 02.
            WithRows(string.Format(@"insert into t_ve_bu_emp_m (emp_m_id, job_year, job_month, is_enable) values ('EMG1', '{0}', '12', '1'), ('EMG2', '{1}', '01', '1');
                insert into t_ve_bu_emp_d (emp_d_id, emp_m_id, job_date, pass_count_week, is_enable) values ('EDG1', 'EMG1', current_date, '50', '1'), ('EDG2', 'EMG2', current_date + 14, '02', '1');
                insert into t_ve_bu_emp_w (emp_w_id, emp_m_id, pass_count_week, object_week, object_year, is_enable) values ('EWG1', 'EMG1', '50', '02', '{0}', '1')", year, next),
                "delete from t_ve_bu_emp_m where emp_m_id in ('EMG1', 'EMG2'); delete from t_ve_bu_emp_d where emp_m_id in ('EMG1', 'EMG2'); delete from t_ve_bu_emp_w where emp_m_id = 'EMG1'", () =>
            {
                var produce = new DProduceMethod();
                // The expected month comes from the day 14 days ahead, the January row, not from
                // today's December row.
                Assert.Equal(DateTime.Today.AddDays(14).ToString("yyyyMM"), produce.GetMinDateMonthInfo().Rows[0][0].ToString());
                // With no filters, only the next-year day row EDG2 comes back.
                Assert.Equal("EDG2", Assert.Single(produce.GetJobDate(new Dictionary<string, string>()).Rows.Cast<DataRow>())["EMP_D_ID"]);
                // The single row is object week 02, next year, month 01.
                Assert.Equal(new object[] { "02", next, "01" }, Assert.Single(produce.QueryObjYearAndWeek_New().Rows.Cast<DataRow>()).ItemArray);
                DataRow week = Assert.Single(produce.GetObjWeekInfo().Rows.Cast<DataRow>());
                Assert.Equal(new object[] { next, "01" }, new[] { week["JOB_YEAR"], week["JOB_MONTH"] });
            });
        }

        [Fact]
        public void WeekPlanShowsTheSameMonthOfTwoYearsAsTwoRows()
        {
            // Both masters are month 03 of different years. The first has running weeks 10 and 11,
            // the second only week 10.
            WithRows(@"insert into t_ve_bu_emp_m (emp_m_id, job_year, job_month, is_enable) values ('EMG3', '2091', '03', '1'), ('EMG4', '2092', '03', '1');
                insert into t_ve_bu_emp_w (emp_w_id, emp_m_id, pass_count_week, object_week, object_year, is_enable) values
                ('EWG3', 'EMG3', '10', '14', '2091', '1'), ('EWG4', 'EMG3', '11', '15', '2091', '1'), ('EWG5', 'EMG4', '10', '14', '2092', '1')",
                "delete from t_ve_bu_emp_m where emp_m_id in ('EMG3', 'EMG4'); delete from t_ve_bu_emp_w where emp_m_id in ('EMG3', 'EMG4')", () =>
            {
                DataTable weeks = new DProduceMethod().ProcessEMPWeekData(new Dictionary<string, string> { { "BEGIN_DATE", "209103" }, { "END_DATE", "209203" } });
                // Each year gets its own row. The first year's weeks fill columns 1 and 2, and the
                // second year's second column stays empty.
                Assert.Equal(new[] { "2091 10 11", "2092 10 " }, weeks.Rows.Cast<DataRow>().Select(r => r["JOB_YEAR"] + " " + r["PASS_COUNT_WEEK1"] + " " + r["PASS_COUNT_WEEK2"]).ToArray());
            });
        }

        [Fact]
        public void WeekPlanImportedAgainReplacesTheWeeksOfEveryUploadedMonth()
        {
            // Every write below shares this transaction, and the rollback in finally discards the
            // masters and the imported weeks alike.
            DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                DBVairable.UpdateDataByVairableWithTrans(@"insert into t_ve_bu_emp_m (emp_m_id, job_year, job_month, is_enable) values ('EMG5', '2091', '12', '1'), ('EMG6', '2092', '01', '1')",
                    new Dictionary<string, string>(), "", tran);
                for (int n = 0; n < 2; n++)
                {
                    DataTable sheet = new DataTable();
                    foreach (string column in new[] { "年", "月", "通算周", "对象周", "小周", "结束" })
                        sheet.Columns.Add(column);
                    // The first data row repeats the header names, like a sheet's title row.
                    sheet.Rows.Add("年", "月", "通算周", "对象周", "小周", "结束");
                    sheet.Rows.Add("2091", "12", "50", "02", "", "");
                    sheet.Rows.Add("2092", "1", "01", "05", "", "");
                    new DProduceMethod().ImportEMPWeekPlan(tran, new Dictionary<string, object> { { "TABLE", sheet }, { "USER_ID", "U001" } });
                }
                DataTable stored = DBVairable.QueryDataByVairableWithTrans("select emp_m_id from t_ve_bu_emp_w where emp_m_id in ('EMG5', 'EMG6') order by emp_m_id",
                    new Dictionary<string, string>(), "", tran);
                Assert.Equal(new object[] { "EMG5", "EMG6" }, stored.Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
            }
            finally
            {
                tran.Rollback();
            }
        }

        [Fact]
        public void DailyPlanOfAMonthKeepsToTheGivenFactory()
        {
            // Two factories have plans on the same day, 3 and 4 units. Filtering by FG1 must
            // return only the 3.
            WithRows(@"insert into t_ve_bu_emp_m (emp_m_id, job_year, job_month, is_enable) values ('EMG7', '2091', '05', '1');
                insert into t_ve_bu_emp_d (emp_d_id, emp_m_id, job_date, is_enable) values ('EDG7', 'EMG7', date '2091-05-07', '1');
                insert into t_ve_bu_date_hos_m (date_hos_m_id, factory_code, is_enable) values ('DHG1', 'FG1', '1'), ('DHG2', 'FG2', '1');
                insert into t_ve_bu_date_hos_d (date_hos_d_id, date_hos_m_id, plan_days, plany_qty, is_enable) values
                ('DDG1', 'DHG1', date '2091-05-07', 3, '1'), ('DDG2', 'DHG2', date '2091-05-07', 4, '1')",
                "delete from t_ve_bu_emp_m where emp_m_id = 'EMG7'; delete from t_ve_bu_emp_d where emp_m_id = 'EMG7'; delete from t_ve_bu_date_hos_m where date_hos_m_id in ('DHG1', 'DHG2'); delete from t_ve_bu_date_hos_d where date_hos_m_id in ('DHG1', 'DHG2')", () =>
            {
                DataTable days = new DProduceMethod().QueryDataJoinEmp(new Dictionary<string, string> { { "JOB_MONTH", "2091-05" }, { "FACTORY_CODE", "FG1" } });
                Assert.Equal("3", Assert.Single(days.Rows.Cast<DataRow>())["PLANY_QTY"].ToString());
            });
        }

        [Fact]
        public void MasterCombinationsPairEachCodeWithItsOwnColours()
        {
            // Each code has a single colour pair, so the expected result is two pairs, not the
            // four of a cross product.
            WithRows(@"insert into t_ve_bu_car_master_m (car_master_m_id, car_brand, eigteen_code, is_enable) values ('MMG1', 'BG1', 'EG1', '1'), ('MMG2', 'BG1', 'EG2', '1');
                insert into t_ve_bu_car_master_d (car_master_d_id, car_master_m_id, car_color, incolor, is_enable) values ('MDG1', 'MMG1', 'CG1', 'IG1', '1'), ('MDG2', 'MMG2', 'CG2', 'IG2', '1')",
                "delete from t_ve_bu_car_master_m where car_master_m_id in ('MMG1', 'MMG2'); delete from t_ve_bu_car_master_d where car_master_m_id in ('MMG1', 'MMG2')", () =>
            {
                DataTable pairs = new DProduceMethod().QueryMasterInfoByBrand(new Dictionary<string, string> { { "CAR_BRAND", "BG1" } });
                Assert.Equal(new[] { "EG1 CG1 IG1", "EG2 CG2 IG2" }, pairs.Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1] + " " + r[2]).OrderBy(x => x).ToArray());
            });
        }

        [Fact]
        public void WeeklyPlanDetailExportTakesItsMonthsFromTheDataAndItsColoursFromTheModel()
        {
            // Two colour rows with 5 and 6 units share one series and code. The model master lists
            // CG1 only under EG1 and CG2 under EG2, so only the CG1 row should be exported.
            WithRows(@"insert into t_ve_bu_car_weekno_m (car_weekno_m_id, car_brand, factory_code, base_series_code, eigteen_code, car_color, incolor, is_enable) values
                ('WMG1', 'NISSAN', 'FG3', 'SG1', 'EG1', 'CG1', 'IG1', '1'), ('WMG2', 'NISSAN', 'FG3', 'SG1', 'EG1', 'CG2', 'IG2', '1');
                insert into t_ve_bu_car_weekno_d (car_weekno_d_id, car_weekno_m_id, plan_year, plan_month, week_no, plany_qty, is_enable) values
                ('WDG1', 'WMG1', '2091', '06', '1', 5, '1'), ('WDG2', 'WMG2', '2091', '06', '1', 6, '1');
                insert into t_ve_bu_car_master_m (car_master_m_id, base_series_code, eigteen_code, is_enable) values ('MMG3', 'SG1', 'EG1', '1'), ('MMG4', 'SG1', 'EG2', '1');
                insert into t_ve_bu_car_master_d (car_master_d_id, car_master_m_id, car_color, incolor, is_enable) values ('MDG3', 'MMG3', 'CG1', 'IG1', '1'), ('MDG4', 'MMG4', 'CG2', 'IG2', '1')",
                @"delete from t_ve_bu_car_weekno_m where car_weekno_m_id in ('WMG1', 'WMG2'); delete from t_ve_bu_car_weekno_d where car_weekno_m_id in ('WMG1', 'WMG2');
                delete from t_ve_bu_car_master_m where car_master_m_id in ('MMG3', 'MMG4'); delete from t_ve_bu_car_master_d where car_master_m_id in ('MMG3', 'MMG4')", () =>
            {
                DataTable plan = new DProduceMethod().QueryWeekMSImportD(new Dictionary<string, string> { { "FACTORY_CODE", "FG3" } });
                DataRow row = Assert.Single(plan.Rows.Cast<DataRow>());
                // The week and total columns are named from the data's year-month: "W1" plus
                // year-month, and "合计" plus year-month. Both hold 5 for the one week.
                Assert.Equal(new object[] { "CG1", "5", "5" }, new[] { row["CAR_COLOR"], row["W12091-06"], row["合计2091-06"] });
            });
        }

        [Fact]
        public void WeekPlanMaintenanceTakesCodeListsWithOrWithoutQuotes()
        {
            // The current month and next month place the remaining rows relative to today's date.
            string month = DateTime.Today.ToString("MM"), next = DateTime.Today.AddMonths(1).ToString("yyyyMM");
            WithRows(string.Format(@"insert into t_ve_bu_date_hos_m (date_hos_m_id, car_brand, factory_code, base_series_code, eigteen_code, car_color, incolor, plan_year, plan_month, is_enable) values
                ('DHG1', 'NISSAN', 'FG5', 'SG5', 'EG5', 'CG5', 'IG5', '2091', '06', '1'), ('DHG2', 'NISSAN', 'FG5', 'SG5', 'EG5', 'CG6', 'IG5', '2091', '06', '1');
                insert into t_ve_bu_car_weekno_m (car_weekno_m_id, factory_code, base_series_code, is_enable) values ('WMG5', 'FG5', 'SG5', '1'), ('WMG6', 'FG6', 'SG6', '1');
                insert into t_ve_bu_car_weekno_d (car_weekno_d_id, car_weekno_m_id, plan_year, plan_month, is_enable) values
                ('WDG5', 'WMG5', '2091', '06', '1'), ('WDG6', 'WMG5', '2091', '07', '1'), ('WDG7', 'WMG6', '{1}', '{2}', '1');
                insert into t_ve_bu_emp_m (emp_m_id, job_year, job_month, is_enable) values ('EMG5', '{0}', '{3}', '1');
                insert into t_ve_bu_emp_d (emp_d_id, emp_m_id, job_date, is_enable) values ('EDG5', 'EMG5', current_date, '1')",
                DateTime.Today.Year, next.Substring(0, 4), next.Substring(4), month),
                @"delete from t_ve_bu_date_hos_m where date_hos_m_id in ('DHG1', 'DHG2'); delete from t_ve_bu_car_weekno_m where car_weekno_m_id in ('WMG5', 'WMG6');
                delete from t_ve_bu_car_weekno_d where car_weekno_m_id in ('WMG5', 'WMG6'); delete from t_ve_bu_emp_m where emp_m_id = 'EMG5'; delete from t_ve_bu_emp_d where emp_m_id = 'EMG5'", () =>
            {
                var produce = new DProduceMethod();
                // The colour list mixes a bare code and a quoted code. Only CG5 matches an
                // inserted row, because DHG2's CG6 is not listed.
                DataTable hos = produce.QueryDATEHOSTM(new Dictionary<string, string> { { "CAR_COLOR", "CG5, 'CG7'" }, { "FACTORY_CODE", "FG5" }, { "EIGTEEN_CODE", "EG5" } });
                Assert.Equal("CG5", Assert.Single(hos.Rows.Cast<DataRow>())["CAR_COLOR"]);
                // The year and month arrive already quoted, and a null transaction is passed. The
                // flag "1" is expected back.
                Assert.Equal("1", produce.DeleteTotal(new Dictionary<string, object> { { "FACTORY_CODE", "FG5" }, { "BASE_SERIES_CODE", "SG5" }, { "PLAN_YEAR", "'2091'" }, { "PLAN_MONTH", "'06'" } }, null)[MessageType.消息返回标记]);
                // Here the series code is quoted and the factory code is bare.
                Assert.Equal("1", produce.DeleteWeekMSImport(new Dictionary<string, object> { { "FACTORY_CODE", "FG6" }, { "BASE_SERIES_CODE", "'SG6'" } })[MessageType.消息返回标记]);
                // Only WDG6, month 07 under WMG5, is left. WDG5 went with the month-06 delete, and
                // WDG7 went with the FG6 delete.
                Assert.Equal(new object[] { "WDG6" }, ConfiguredSqlTests.Query("select car_weekno_d_id from t_ve_bu_car_weekno_d where car_weekno_m_id in ('WMG5', 'WMG6')")
                    .Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
            });
        }

        [Fact]
        public void WorkCalendarGridGivesEachMonthTwoRowsPlusOnePerMessageType()
        {
            // Lookup type VE0233 supplies two shift names, and each of the two months has one day
            // row.
            WithRows(@"insert into t_cyvatra_lookup_value (lookup_type_code, lookup_value_code, lookup_value_name) values ('VE0233', '1', '早班'), ('VE0233', '2', '晚班');
                insert into t_ve_bu_emp_m (emp_m_id, job_year, job_month, is_enable) values ('EMG8', '2091', '07', '1'), ('EMG9', '2091', '08', '1');
                insert into t_ve_bu_emp_d (emp_d_id, emp_m_id, job_date, pass_count_week, object_week_status, is_enable) values
                ('EDG8', 'EMG8', date '2091-07-02', '27', '0', '1'), ('EDG9', 'EMG9', date '2091-08-06', '32', '0', '1')",
                "delete from t_cyvatra_lookup_value where lookup_type_code = 'VE0233'; delete from t_ve_bu_emp_m where emp_m_id in ('EMG8', 'EMG9'); delete from t_ve_bu_emp_d where emp_m_id in ('EMG8', 'EMG9')", () =>
            {
                DataTable grid = new DProduceMethod().GetEDPInfo(new Dictionary<string, string> { { "BEGIN_MONTH", "209107" }, { "END_MONTH", "209108" } });
                // Each month takes a week header row, its month row, then one row per VE0233
                // value: 4 rows times 2 months gives 8.
                Assert.Equal(new[] { "通算周", "209107", "早班", "晚班", "通算周", "209108", "早班", "晚班" }, grid.Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray());
                // Row 4 is the second month's week header, showing running week 32 as "W32". Row 5
                // is its month row, showing "06", the day of month of EDG9's job date.
                Assert.Equal(new object[] { "W32", "06" }, new[] { grid.Rows[4][1], grid.Rows[5][1] });
            });
        }

        [Fact]
        public void WeeklyPlanDetailsLeaveOutDisabledDayRows()
        {
            // Both detail tables hold an enabled day with 3 units and a disabled day with 4 units.
            WithRows(@"insert into t_ve_bu_scweekhos_m (scweekhos_m_id, factory_code, is_enable) values ('SWG1', 'FG5', '1');
                insert into t_ve_bu_scweekhos_d (scweekhos_d_id, scweekhos_m_id, plan_days, plany_qty, is_enable) values ('SDG1', 'SWG1', date '2091-09-03', 3, '1'), ('SDG2', 'SWG1', date '2091-09-04', 4, '0');
                insert into t_ve_bu_weekhos_m (weekhos_m_id, factory_code, is_enable) values ('WHG1', 'FG5', '1');
                insert into t_ve_bu_weekhos_d (weekhos_d_id, weekhos_m_id, plan_days, plany_qty, is_enable) values ('HDG1', 'WHG1', date '2091-09-03', 3, '1'), ('HDG2', 'WHG1', date '2091-09-04', 4, '0')",
                @"delete from t_ve_bu_scweekhos_m where scweekhos_m_id = 'SWG1'; delete from t_ve_bu_scweekhos_d where scweekhos_m_id = 'SWG1';
                delete from t_ve_bu_weekhos_m where weekhos_m_id = 'WHG1'; delete from t_ve_bu_weekhos_d where weekhos_m_id = 'WHG1'", () =>
            {
                var produce = new DProduceMethod();
                var factory = new Dictionary<string, string> { { "FACTORY_CODE", "FG5" } };
                // Both queries return only the enabled day's 3.
                Assert.Equal("3", Assert.Single(produce.GetProDateHosDetailInfo(factory).Rows.Cast<DataRow>())["QTY"].ToString());
                Assert.Equal("3", Assert.Single(produce.GetSaleDateHosDetailInfo(factory).Rows.Cast<DataRow>())["QTY"].ToString());
            });
        }

        [Fact]
        public void OverHouseOrderTotalCountsTheOrdersThatAreThere()
        {
            WithRows(@"insert into t_ve_bu_over_housein_m (over_housein_m_id, car_brand_code, factory_code, base_series_code, distribute_order_num, over_order_num, over_order_l_num, is_enable)
                values ('OHG1', 'NISSAN', 'FG6', 'SG6', 1, 2, 3, '1')",
                "delete from t_ve_bu_over_housein_m where over_housein_m_id = 'OHG1'", () =>
            {
                DataTable info = new DProduceMethod().QueryOverHouseInfo(new Dictionary<string, string> { { "CAR_BRAND", "NISSAN" }, { "BASE_SERIES_CODE", "SG6" } });
                // ORDERNUM is 1 + 2 + 3, the three order counts of the row.
                Assert.Equal("6", Assert.Single(info.Rows.Cast<DataRow>())["ORDERNUM"].ToString());
            });
        }

        [Fact]
        public void ErrorRateOfAMonthWithoutPickupsIsTheRequirementTimesAHundredPercent()
        {
            // Requirements of 5 and 3 fall in consecutive months, with nothing handed out in
            // either.
            WithRows(@"insert into t_mdm_org_dlr (dlr_id, car_brand_code, org_type) values ('DRG1', 'BRG1', '1');
                insert into t_mdm_small_car_type (small_car_type_id, car_brand_code) values ('STG1', 'BRG1');
                insert into t_ve_bu_rne_distribute_to_num (roll_need, roll_handout, dlr_id, small_car_type_id, adaptmonth, is_enable) values
                ('5', '0', 'DRG1', 'STG1', '209101', '1'), ('3', '0', 'DRG1', 'STG1', '209102', '1')",
                "delete from t_mdm_org_dlr where dlr_id = 'DRG1'; delete from t_mdm_small_car_type where small_car_type_id = 'STG1'; delete from t_ve_bu_rne_distribute_to_num where dlr_id = 'DRG1'", () =>
            {
                DataRow row = Assert.Single(new DRequireErrorRate().QueryRNEALL(ConfiguredSqlTests.Values("DLR_IDS", "DRG1", "CAR_BRAND_CODES", "BRG1", "ADAPTMONTH", "209104")).Rows.Cast<DataRow>());
                // For ADAPTMONTH 209104, N3 is three months back (209101, requirement 5) and N2 is
                // two back (209102, requirement 3). With no pickups, each rate is the requirement
                // times 100%.
                Assert.Equal(new object[] { "500%", "300%" }, new[] { row["N3_MONTH"], row["N2_MONTH"] });
            });
        }

        [Fact]
        public void KpiReportsCountTheBatchesOfARowWithAnEmptyColumnAndCostEachBatchInYuan()
        {
            // One KPI row has an advice amount of 1000, come-one 4 and come-two 1, and leaves the
            // other come columns empty.
            WithRows(@"insert into t_mdm_org_dlr (dlr_id) values ('DKG1');
                insert into t_mdm_ve_base_series (base_series_id, base_series_code) values ('BSG1', 'SKG1');
                insert into t_ve_bu_kpis_report (calculate_date, dlr_id, base_car_series_code, advice_amount, dlr_come_one, dlr_come_two) values ('20910305', 'DKG1', 'SKG1', 1000, 4, 1)",
                "delete from t_mdm_org_dlr where dlr_id = 'DKG1'; delete from t_mdm_ve_base_series where base_series_id = 'BSG1'; delete from t_ve_bu_kpis_report where dlr_id = 'DKG1'", () =>
            {
                var dealer = new Dictionary<string, object> { { "DLR_ID", "DKG1" } };
                DataTable sales = (DataTable)new DSalesStatusStatistics().QuerySalesStatusStatistics(null, dealer)["DT_RESULT"];
                // COME_LA is 4 + 1 = 5; the empty columns don't turn the sum into null.
                Assert.Equal("5", Assert.Single(sales.Rows.Cast<DataRow>())["COME_LA"].ToString());
                DataRow room = Assert.Single(((DataTable)new DRoomSaleKPISReport().QueryRoomSaleKPISReport(null, dealer)["DT_RESULT"]).Rows.Cast<DataRow>());
                // The total is 5, and the cost per batch is 1000 / 5 = 200.00, with padding
                // trimmed before the comparison.
                Assert.Equal(new[] { "5", "200.00" }, new[] { room["DLR_COME_TA"].ToString(), room["SINGLE_COME_M"].ToString().Trim() });
            });
        }

        [Fact]
        public void DiscountBillSumsEachSeriesOnce()
        {
            // Two discount orders of 100 and 200 share one series. The view holds two config rows
            // for that series, so a plain join would count each order twice.
            WithRows(@"insert into t_ve_bu_discount_order (discount_order_id, car_series_id, amount, handle_status, dlr_id) values ('DOG1', 'CSG1', 100, '13', 'DDG1'), ('DOG2', 'CSG1', 200, '13', 'DDG1');
                insert into v_ve_produce (car_series_id, car_series_cncode, car_config_id) values ('CSG1', '轩逸', 'CCG1'), ('CSG1', '轩逸', 'CCG2')",
                "delete from t_ve_bu_discount_order where car_series_id = 'CSG1'; delete from v_ve_produce where car_series_id = 'CSG1'", () =>
            {
                DataRow row = Assert.Single(new DSapDlrDiscountBillQuery().QuerySapDlrDiscountBill(null, ConfiguredSqlTests.Values("DLR_ID", "DDG1")).Rows.Cast<DataRow>());
                // 100 + 200 = 300, not the 600 a doubled join would give.
                Assert.Equal(new object[] { "轩逸", 300m }, new[] { row[0], row[1] });
            });
        }
    }
}
