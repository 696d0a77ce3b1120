/*
 * Integration tests that seed rows with raw SQL through Execute, call data-access classes against
 * the live database, and then read the tables back with Query to check states, stamps and computed
 * columns. Each test writes its fixtures, acts inside a try block and deletes those rows in
 * finally, so the fixtures are removed even when an assertion fails; one test rolls back its own
 * transaction instead. Optimistic concurrency is checked through update_control_id. Control reads
 * the current stamp so a later call can pass it, and a reused or stale stamp is expected to throw
 * ConcurrencyException. Parameters travel as string dictionaries built by Values; some methods
 * read keys wrapped in # signs and others read bare keys.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EVRILIO.DataAccess.Vehicle.Bill;
using EVRILIO.DataAccess.Vehicle.Car;
using EVRILIO.DataAccess.Vehicle.Interface;
using EVRILIO.DataAccess.Vehicle.Report;
using EVRILIO.DataAccess.Vehicle.Report.Inventory;
using EVRILIO.Tools;
using Xunit;
using static EVRILIO.Tests.ConfiguredSqlTests;

namespace EVRILIO.Tests
{
    /// <summary>The 006 Car and Bill jobs (DDlrCar, DHostCar, DPurReturnOrder, DTransferOrder, DPurchaseOrder) whose SQL stands in the shipped config, against the database test.sh starts.</summary>
    public class ConfiguredSqlVehicleCarTests
    {
        /// <summary>
        /// Passes the given pairs on to the shared ConfiguredSqlTests.Values, with a USER_ID of
        /// U001 placed first. Every call in this class therefore carries that user without
        /// repeating it. Keys such as #USER_ID# are separate keys and do not collide with it.
        /// </summary>
        private static Dictionary<string, string> Values(params string[] pairs)
        {
            // The explicit class qualifier is needed. An unqualified Values here would resolve to
            // this same private method, not the one brought in by the static import, and would
            // recurse.
            return ConfiguredSqlTests.Values(new[] { "USER_ID", "U001" }.Concat(pairs).ToArray());
        }

        /// <summary>
        /// Reads the current update_control_id of one row so the next call can pass a stamp that is
        /// still valid. The table, key column and id are formatted straight into the statement, so
        /// callers pass only literal names and ids from the test. Rows[0] throws
        /// IndexOutOfRangeException when no row matches. A null stamp comes back as an empty string
        /// through DBNull.ToString.
        /// </summary>
        private static string Control(string table, string key, string id)
        {
            return Query(string.Format("select update_control_id from {0} where {1} = '{2}'", table, key, id)).Rows[0][0].ToString();
        }

        /// <summary>
        /// Walks one stock car through pricing, pre-assignment, a refused repeat, a sales assign
        /// that frees it and a delivery. Each write uses the stamp left by the step before it.
        /// </summary>
        [Fact]
        public void DealerStockCarIsPricedAssignedFreedAndHandedOver()
        {
            // The car has a store row and a master row. The store row starts free (assign_state
            // '0') in move state DS001, which the delivery later records as the previous move
            // state.
            Execute(@"insert into t_mdm_dlr_car_store (car_store_id, car_id, vin, dlr_id, move_state, assign_state, update_control_id) values ('CS901', 'CAR901', 'VIN901', 'D901', 'DS001', '0', 'K1');
                insert into t_mdm_dlr_car (vin, car_id, dlr_id, car_brand_code, update_control_id) values ('VIN901', 'CAR901', 'D901', 'NISSAN', 'C1')");
            try
            {
                DDlrCar car = new DDlrCar();
                InTransaction(tran =>
                {
                    // Assert.Single both checks that the price list has exactly one free car for
                    // D901 and yields its row. That row's UPDATE_CONTROL_ID is then passed to the
                    // special-price update in the same transaction.
                    DataRow free = Assert.Single(car.QueryDlrCarForPriceManage(tran, Values("DLR_ID", "D901")).Rows.Cast<DataRow>());
                    Assert.Equal("VIN901", free["VIN"]);
                    car.UpdateDlrCarForSpecitalPrice(tran, Values("IS_SPECITAL_PRICE", "1", "SPECITAL_PRICE", "98000", "CAR_ID", "CAR901", "UPDATE_CONTROL_ID", free["UPDATE_CONTROL_ID"].ToString()));
                });
                // Read after the first transaction so the pre-assignment gets whatever stamp the
                // price update left on the store row, not the seeded K1.
                string priced = Control("t_mdm_dlr_car_store", "car_id", "CAR901");
                // Assigns order AS901 with the fresh stamp. If this call did not change the stamp,
                // the next line would not throw.
                InTransaction(tran => car.UpdateDlrCarStoreForPreAssign(tran, Values("ASSIGN_STATE", "1", "ASSIGN_ORDER_CODE", "AS901", "CAR_ID", "CAR901", "UPDATE_CONTROL_ID", priced)));
                // the stamp the assignment replaced is refused as a concurrent edit
                Assert.Throws<ConcurrencyException>(() => InTransaction(tran => car.UpdateDlrCarStoreForPreAssign(tran, Values("ASSIGN_STATE", "1", "ASSIGN_ORDER_CODE", "AS902", "CAR_ID", "CAR901", "UPDATE_CONTROL_ID", priced))));
                // Read after the refused second assignment. The values must still be the first
                // assignment's AS901 and the price from the pricing step, and the stamp read here
                // feeds the sales assign below.
                DataRow stored = Query("select specital_price, assign_state, assign_order_code, update_control_id from t_mdm_dlr_car_store where car_id = 'CAR901'").Rows[0];
                // The price column comes back as a decimal, so the expected value is 98000m. A
                // boxed int or string would not be equal in the object-array comparison.
                Assert.Equal(new object[] { 98000m, "1", "AS901" }, new[] { stored["SPECITAL_PRICE"], stored["ASSIGN_STATE"], stored["ASSIGN_ORDER_CODE"] });

                InTransaction(tran =>
                {
                    // given only the old car the sales assign frees it and hands back the stamp it set
                    Dictionary<string, string> assign = Values("OLD_CAR_ID", "CAR901", "UPDATE_CONTROL_ID", stored["UPDATE_CONTROL_ID"].ToString());
                    // No CAR_ID is given, only OLD_CAR_ID. The test relies on the method writing
                    // the new store stamp back into the same dictionary, because the next line
                    // reads assign["UPDATE_CONTROL_ID"] after this call returns.
                    car.UpdateDlrCarForSalesAssign(tran, assign);
                    // Delivery must follow the sales assign in the same transaction. It takes the
                    // store stamp under UPDATE_CONTROL_ID_STORE, and it is the call whose effects
                    // the next two assertions read: the car sale row and the store's new move
                    // state.
                    car.UpdateDlrCarForDelivery(tran, Values("OWNER_CODE", "OW901", "CAR_ID", "CAR901", "UPDATE_CONTROL_ID_STORE", assign["UPDATE_CONTROL_ID"], "HANDOVER_PERSON", "E001", "HANDOVER_DATE", "2024-03-05", "VEH_HI_TYPE", "1", "VEH_CON_ID", "SVR901"));
                });
                // assign_state is back to '0' and move_state is SM000. pre_move_state holds DS001,
                // the seeded move state, so the car's state before delivery is kept one step back.
                Assert.Equal(new object[] { "0", "SM000", "DS001" }, Query("select assign_state, move_state, pre_move_state from t_mdm_dlr_car_store where car_id = 'CAR901'").Rows[0].ItemArray);
                // Delivery creates a t_mdm_dlr_car_sale row for the car, carrying the VIN and
                // dealer from its stock data and the owner code passed in.
                Assert.Equal(new object[] { "VIN901", "OW901", "D901" }, Query("select vin, owner_code, dlr_id from t_mdm_dlr_car_sale where car_id = 'CAR901'").Rows[0].ItemArray);
            }
            finally
            {
                // All three tables are cleaned by car_id, including the sale row that only the
                // delivery created.
                Execute("delete from t_mdm_dlr_car_store where car_id = 'CAR901'; delete from t_mdm_dlr_car where car_id = 'CAR901'; delete from t_mdm_dlr_car_sale where car_id = 'CAR901'");
            }
        }

        /// <summary>
        /// One dealer with two cars checks four stock reads at once. The total counts by move state
        /// and last stock-in date, the check list finds the invoiced car not yet in stock, the
        /// assign offer filters by colour and warehouse, and the series grouping places the car by
        /// age.
        /// </summary>
        [Fact]
        public void DealerStockIsTotalledGroupedCheckedAndOfferedForAssign()
        {
            // CAR905 is in DS001 in warehouse H905, last stocked in two days before now. CAR906 is
            // in PM910 with an invoice date and in_store_status '0'. Only CAR905 should match the
            // stock reads, and only CAR906 the check list.
            Execute(@"insert into t_mdm_dlr_car_store (car_store_id, car_id, vin, dlr_id, move_state, car_stock_house_id, last_in_dlrstock_date, update_control_id) values
                  ('CS905', 'CAR905', 'VIN905', 'D905', 'DS001', 'H905', localtimestamp - interval '2 day', 'K5');
                insert into t_mdm_dlr_car_store (car_store_id, car_id, vin, dlr_id, move_state, invoice_date, in_store_status, update_control_id) values ('CS906', 'CAR906', 'VIN906', 'D905', 'PM910', '2024-03-05', '0', 'K6');
                insert into t_mdm_dlr_car (vin, car_id, dlr_id, car_brand_code, car_series_code, car_config_id, car_color_id) values
                  ('VIN905', 'CAR905', 'D905', 'NISSAN', 'S905', 'CFG905', 'COL905'), ('VIN906', 'CAR906', 'D905', 'NISSAN', 'S905', 'CFG905', 'COL905');
                insert into t_mdm_car_color (car_color_id, car_color_code, car_color_name, car_brand_code, is_enable) values ('COL905', 'C905', '珍珠白', 'NISSAN', '1')");
            try
            {
                DDlrCar car = new DDlrCar();
                InTransaction(tran =>
                {
                    // The date-begin filter is a week back as a yyyy-MM-dd string, so CAR905,
                    // stocked in two days ago, falls inside it.
                    string week = System.DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd");
                    // MOVE_STATE_LIST is passed already quoted as an SQL list ("'DS001'"). CAR906
                    // in PM910 is left out, so STORE_SUM is 1.
                    DataRow total = Assert.Single(car.QueryDlrCarTotalStore(tran, Values("DLR_ID", "D905", "CAR_BRAND_CODE", "NISSAN", "MOVE_STATE_LIST", "'DS001'", "LAST_IN_DLRSTOCK_DATE_BEGIN", week)).Rows.Cast<DataRow>());
                    Assert.Equal(1m, System.Convert.ToDecimal(total["STORE_SUM"]));
                    // Only CAR906 has an invoice date after INVOICE_DATE_BEGIN and is flagged
                    // unchecked. The result is a single row with its VIN.
                    DataRow check = Assert.Single(car.QueryCarWaitInStockCheck(tran, Values("DLR_ID", "D905", "IS_CHECK", "0", "INVOICE_DATE_BEGIN", "2024-03-01")).Rows.Cast<DataRow>());
                    Assert.Equal("VIN906", check["VIN"]);
                    // Colour and warehouse lists are passed quoted. CAR906 has colour COL905 but
                    // no warehouse, so only CAR905 is offered.
                    DataRow free = Assert.Single(car.QueryDlrStoreCarForAssign(tran, Values("DLR_ID", "D905", "CAR_COLOR_ID_LIST", "'COL905'", "CAR_STOCK_HOUSE_ID_LIST", "'H905'")).Rows.Cast<DataRow>());
                    // MAX_DIFF comes back as 2 for the car stocked in two days ago, matching the
                    // seeded interval. Convert.ToDecimal makes the check independent of the
                    // column's numeric type.
                    Assert.Equal(new object[] { "VIN905", 2m }, new[] { free["VIN"], System.Convert.ToDecimal(free["MAX_DIFF"]) });
                    // This GROUP_TYPE value groups by series, as the CAR_SERIES_CODE column shows.
                    // The single S905 row counts one car in stock, and the same car falls in the
                    // 0-to-3-day bucket because it was stocked in two days ago.
                    DataRow series = Assert.Single(car.QueryDlrCarStoreGroup(tran, Values("GROUP_TYPE", "车系", "DLR_ID", "D905", "CAR_BRAND_CODE", "NISSAN", "MOVE_STATE_LIST", "'DS001'")).Rows.Cast<DataRow>());
                    Assert.Equal(new object[] { "S905", 1m, 1m }, new[] { series["CAR_SERIES_CODE"], System.Convert.ToDecimal(series["STORE_SUM"]), System.Convert.ToDecimal(series["CAR_0_TO_3_DAY_SUM"]) });
                });
            }
            finally
            {
                // Cleanup keys on dealer D905, which removes both seeded cars from the store and
                // master tables in one statement each.
                Execute("delete from t_mdm_dlr_car_store where dlr_id = 'D905'; delete from t_mdm_dlr_car where dlr_id = 'D905'; delete from t_mdm_car_color where car_color_id = 'COL905'");
            }
        }

        /// <summary>
        /// Takes a purchase return from 600 through stock-out (750), a settle refused at 750, a
        /// settle accepted at 800 (to 850) and an invoice-method change.
        /// </summary>
        [Fact]
        public void PurchaseReturnIsStockedOutSettledAndItsInvoiceHandled()
        {
            Execute(@"insert into t_ve_bu_pur_return_order (pur_return_id, pur_return_code, dlr_id, return_status, update_control_id) values ('PR901', 'PRC901', 'D901', '600', 'M1');
                insert into t_ve_bu_pur_return_order_d (pur_return_d_id, pur_return_id, car_id, vin, return_status, invoice_handle_method, update_control_id) values ('PRD901', 'PR901', 'CAR901', 'VIN901', '600', '1', 'D1')");
            try
            {
                DPurReturnOrder returns = new DPurReturnOrder();
                // This method family reads #-wrapped keys. The header stamp goes under
                // #UPDATE_CONTROL_ID_M# and the line stamp under #UPDATE_CONTROL_ID#. The same
                // dictionary is reused and its stamps are refreshed in place.
                Dictionary<string, string> order = Values("#PUR_RETURN_ID#", "PR901", "#USER_ID#", "U001", "#UPDATE_CONTROL_ID_M#", "M1", "#UPDATE_CONTROL_ID#", "D1");
                InTransaction(tran => returns.UpdatePurReturnOrderOut(tran, order));
                // Stock-out moves the header and its line together from 600 to 750.
                Assert.Equal(new object[] { "750", "750" }, Query("select m.return_status, d.return_status from t_ve_bu_pur_return_order m, t_ve_bu_pur_return_order_d d where m.pur_return_id = 'PR901' and d.pur_return_id = m.pur_return_id").Rows[0].ItemArray);
                // settling wants the return stocked out at the dealer (800): at 750 it is refused
                order["#UPDATE_CONTROL_ID_M#"] = Control("t_ve_bu_pur_return_order", "pur_return_id", "PR901");
                // Both stamps are refreshed first. The ConcurrencyException that follows can then
                // come only from the status condition, not from the stamps the stock-out replaced.
                order["#UPDATE_CONTROL_ID#"] = Control("t_ve_bu_pur_return_order_d", "pur_return_d_id", "PRD901");
                Assert.Throws<ConcurrencyException>(() => InTransaction(tran => returns.FIBalancePurReturnOrder(tran, order)));

                // The statement sets only return_status. The stamps already in order still match
                // the rows, so the settle below passes its checks.
                Execute("update t_ve_bu_pur_return_order set return_status = '800' where pur_return_id = 'PR901'; update t_ve_bu_pur_return_order_d set return_status = '800' where pur_return_id = 'PR901'");
                InTransaction(tran =>
                {
                    // Settling at 800 moves header and line to 850. The invoice query inside the
                    // same transaction already sees 850 on the line.
                    returns.FIBalancePurReturnOrder(tran, order);
                    DataRow line = Assert.Single(returns.QueryReturnOrderInvoiceInfo(tran, Values("PUR_RETURN_ID", "PR901")).Rows.Cast<DataRow>());
                    Assert.Equal(new object[] { "VIN901", "850", "1" }, new[] { line["VIN"], line["D_RETURN_STATUS"], line["INVOICE_HANDLE_METHOD"] });
                    // The line's stamp comes from the invoice query rather than Control. The query
                    // runs after the settle in the same transaction, so it already sees the
                    // settle's changes.
                    returns.UpdatReturnOrderInvoiceMethod(tran, Values("#PUR_RETURN_D_ID#", "PRD901", "#USER_ID#", "U001", "#INVOICE_HANDLE_METHOD#", "4", "#UPDATE_CONTROL_ID#", line["UPDATE_CONTROL_ID"].ToString()));
                });
                // After commit, both statuses are 850 and the line's invoice method has changed
                // from '1' to '4'.
                Assert.Equal(new object[] { "850", "850", "4" }, Query("select m.return_status, d.return_status, d.invoice_handle_method from t_ve_bu_pur_return_order m, t_ve_bu_pur_return_order_d d where m.pur_return_id = 'PR901' and d.pur_return_id = m.pur_return_id").Rows[0].ItemArray);
            }
            finally
            {
                Execute("delete from t_ve_bu_pur_return_order where pur_return_id = 'PR901'; delete from t_ve_bu_pur_return_order_d where pur_return_id = 'PR901'");
            }
        }

        /// <summary>
        /// A host-stock car's move state follows the bill status it is given. A dealer-return
        /// confirmation then moves it on, and a rejection moves it back to the state before
        /// confirmation.
        /// </summary>
        [Fact]
        public void HostCarMovesByBillStatusAndTheDealerReturnConfirmation()
        {
            Execute("insert into t_mdm_dlr_car_store (car_store_id, car_id, vin, dlr_id, move_state, update_control_id) values ('CS902', 'CAR902', 'VIN902', 'HOST', 'PM600', 'K2')");
            try
            {
                DHostCar host = new DHostCar();
                Dictionary<string, string> car = Values("#CAR_ID#", "CAR902", "#USER_ID#", "U001", "#CAR_STORE_ID#", "CS902", "#UPDATE_CONTROL_ID#", "K2", "#BILL_STATUS#", "700");
                // Bill status 700 sets move_state to PM700, and the seeded PM600 moves into
                // pre_move_state.
                InTransaction(tran => host.UpdateCarMoveStatus(tran, car));
                Assert.Equal(new object[] { "PM700", "PM600" }, Query("select move_state, pre_move_state from t_mdm_dlr_car_store where car_store_id = 'CS902'").Rows[0].ItemArray);
                // a bill status without a move state is refused
                car["#BILL_STATUS#"] = "ZZ";
                // The whole exception message is compared, so any change to its wording or to the
                // method path it names breaks this assertion.
                Assert.Equal("方法:DataAccess.Vehicle.Car.DHostCar.UpdateCarMoveStatus,获取单据状态对应流转状态失败！",
                    Assert.Throws<DataAccessException>(() => InTransaction(tran => host.UpdateCarMoveStatus(tran, car))).Message);

                // The stamp is read just before the call. The successful move to PM700 replaced
                // the seeded K2.
                Dictionary<string, string> confirm = Values("#CAR_ID#", "CAR902", "#USER_ID#", "U001", "#CAR_STORE_ID#", "CS902", "#OPERATE_TYPE#", OperationType.审核,
                    "#UPDATE_CONTROL_ID#", Control("t_mdm_dlr_car_store", "car_store_id", "CS902"));
                InTransaction(tran => host.UpdateDlrReturnPVConfirmCar(tran, confirm));
                // Confirming with OperationType.审核 sets move_state to PR102.
                Assert.Equal("PR102", Query("select move_state from t_mdm_dlr_car_store where car_store_id = 'CS902'").Rows[0][0]);
                // the rejection puts the car back into the state the confirmation left
                confirm["#OPERATE_TYPE#"] = OperationType.驳回;
                confirm["#UPDATE_CONTROL_ID#"] = Control("t_mdm_dlr_car_store", "car_store_id", "CS902");
                InTransaction(tran => host.UpdateDlrReturnPVConfirmCar(tran, confirm));
                // After the rejection the car is back in PM700, and pre_move_state holds PR102,
                // the confirmed state it left.
                Assert.Equal(new object[] { "PM700", "PR102" }, Query("select move_state, pre_move_state from t_mdm_dlr_car_store where car_store_id = 'CS902'").Rows[0].ItemArray);
            }
            finally
            {
                Execute("delete from t_mdm_dlr_car_store where car_store_id = 'CS902'");
            }
        }

        /// <summary>
        /// A VIN that appears in an import row reports as taken, and a VIN with no import row
        /// reports as free.
        /// </summary>
        [Fact]
        public void PurchaseOrderChecksWhetherAVinIsTakenByAnImport()
        {
            // The import row carries in_status '1' and build_status '1'. These are the only values
            // this test covers for a taken VIN.
            Execute("insert into t_ve_bu_pur_order_in (pur_order_in_id, vin, in_status, build_status) values ('IN901', 'VIN903', '1', '1')");
            try
            {
                DPurchaseOrder orders = new DPurchaseOrder();
                InTransaction(tran =>
                {
                    // The first call gets true from the seeded VIN903, and the second gets false
                    // for VIN904, which has no import row. Both run in one transaction.
                    Assert.True(orders.CheckVINIsAssign(tran, Values("#VIN#", "VIN903")));
                    Assert.False(orders.CheckVINIsAssign(tran, Values("#VIN#", "VIN904")));
                });
            }
            finally
            {
                Execute("delete from t_ve_bu_pur_order_in where pur_order_in_id = 'IN901'");
            }
        }

        [Fact]
        public void PurchaseOrderFindsADealerByItsCodeAlone()
        {
            // Nothing is seeded here. The test depends on a dealer with code PV and id HOST
            // already being in the database. Only DLR_CODE is passed, and exactly one row must
            // come back.
            InTransaction(tran => Assert.Equal("HOST", Assert.Single(new DPurchaseOrder().QueryDlrValuable(tran, Values("DLR_CODE", "PV")).Rows.Cast<DataRow>())["DLR_ID"]));
        }

        [Fact]
        public void SaleOrdersWithADepositAndNoCarAreOfferedForPurchase()
        {
            // The order has a detail row with a first payment date and no VIN or car. A lookup row
            // is seeded under type VE0092 with the same code as the order's sale_type_id.
            Execute(@"insert into t_ve_bu_sale_order (sale_order_id, sale_order_code, sale_type_id, dlr_id, sale_order_date, is_enable) values ('SO907', 'SOC907', '1', 'HOST', '2024-03-05', '1');
                insert into t_ve_bu_sale_order_d (sale_order_id, first_gathering_date, is_enable) values ('SO907', '2024-03-05', '1');
                insert into t_cyvatra_lookup_value (lookup_type_code, lookup_value_code, lookup_value_name) values ('VE0092', '1', '普通订单')");
            try
            {
                // Exactly one remaining sale order is returned for HOST, identified by its code.
                InTransaction(tran => Assert.Equal("SOC907", Assert.Single(new DPurchaseOrder().QueryDlrSaleOrderRemain(tran, Values("DLR_ID", "HOST")).Rows.Cast<DataRow>())["SALE_ORDER_CODE"]));
            }
            finally
            {
                // The lookup cleanup removes every row of type VE0092, not only the one seeded
                // here.
                Execute("delete from t_ve_bu_sale_order where sale_order_id = 'SO907'; delete from t_ve_bu_sale_order_d where sale_order_id = 'SO907'; delete from t_cyvatra_lookup_value where lookup_type_code = 'VE0092'");
            }
        }

        [Fact]
        public void PurchaseImportsWaitingToBeBuiltAreQueriedByUserAreaWithoutABrandList()
        {
            DPurchaseOrder orders = new DPurchaseOrder();
            // These overloads take no transaction. The first returns a dictionary whose
            // TOTAL_COUNT must be "0". With USER_AREA set and no brand list, both calls must run
            // and find nothing.
            Assert.Equal("0", orders.QueryWaitBuildPurOrder(Values("USER_AREA", "1"))["TOTAL_COUNT"].ToString());
            Assert.Empty(orders.QueryWaitBuildPurOrderAll(Values("USER_AREA", "1")).Rows);
        }

        [Fact]
        public void FreeInterestPurchaseCountsKeepToThePurchaseDates()
        {
            // HOST is registered as an organisation of type '2' with one purchase order and one
            // detail line. The order's purchase date lies before the queried range.
            Execute(@"insert into t_mdm_org_info (link_id, org_type) values ('HOST', '2');
                insert into t_ve_bu_pur_order (pur_order_id, dlr_id, cash_type_id, pur_date) values ('PO908', 'HOST', '8', '2024-01-10');
                insert into t_ve_bu_pur_order_d (pur_order_d_id, pur_order_id, pur_status) values ('PD908', 'PO908', '700')");
            try
            {
                // The dealer still gets exactly one row even though its only purchase falls
                // outside the range.
                DataRow dealer = Assert.Single(new DPurchaseOrder().QueryFreePurOrder(Values("DLR_IDS", "HOST", "PUR_DATE_START", "2024-03-01", "PUR_DATE_END", "2024-03-31")).Rows.Cast<DataRow>());
                // Both counts are zero because the purchase falls before PUR_DATE_START. A range
                // that took in the purchase would change them.
                Assert.Equal(new[] { 0m, 0m }, new[] { System.Convert.ToDecimal(dealer["FREE_DEDUCT_NO_REPAY"]), System.Convert.ToDecimal(dealer["FREE_ORDER_NUM"]) });
            }
            finally
            {
                Execute("delete from t_mdm_org_info where link_id = 'HOST' and org_type = '2'; delete from t_ve_bu_pur_order where pur_order_id = 'PO908'; delete from t_ve_bu_pur_order_d where pur_order_id = 'PO908'");
            }
        }

        [Fact]
        public void CarsWaitingForStockInAreListedForTheDealer()
        {
            // D905's two cars are in PM910 and SM000. Both rows have is_enable '1', and the master
            // rows carry the config code the list shows.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, dlr_code, parent_dlr_id) values ('D905', 'S905', 'HOST');
                insert into t_mdm_dlr_car_store (car_store_id, car_id, vin, dlr_id, dlr_code, move_state, is_enable) values
                ('CS905', 'CAR905', 'VIN905', 'D905', 'S905', 'PM910', '1'), ('CS906', 'CAR906', 'VIN906', 'D905', 'S905', 'SM000', '1');
                insert into t_mdm_dlr_car (car_id, vin, car_brand_code, car_config_code, is_enable) values ('CAR905', 'VIN905', 'NISSAN', 'C905', '1'), ('CAR906', 'VIN906', 'NISSAN', 'C905', '1')");
            try
            {
                InTransaction(tran =>
                {
                    // Parent dealer, dealer id and dealer code are all passed. Of the two enabled
                    // cars, only the PM910 one is waiting for stock-in.
                    DataTable dt = new DDlrCar().QueryCarWaitInStock(tran, Values("PARENT_DLR_ID", "HOST", "DLR_ID", "D905", "DLR_CODE", "S905"));
                    DataRow car = Assert.Single(dt.Rows.Cast<DataRow>());
                    Assert.Equal(new object[] { "VIN905", "C905" }, new[] { car["VIN"], car["CAR_CONFIG_CODE"] });
                });
            }
            finally
            {
                Execute("delete from t_mdm_org_dlr where dlr_id = 'D905'; delete from t_mdm_dlr_car_store where dlr_id = 'D905'; delete from t_mdm_dlr_car where car_config_code = 'C905'");
            }
        }

        [Fact]
        public void LoanCarAllotmentIsRecordedAndItsReleaseDisablesIt()
        {
            try
            {
                // No CREATOR is passed on the add. The assertion below expects the row to record
                // SYSTEM as its creator.
                InTransaction(tran => new DDNAFInterface().AddDNAFAllot(tran, Values("CAR_BRAND_CODE", "NISSAN", "DLR_ID", "HOST", "VIN", "VIN8841", "CAR_PRICE", "150000",
                    "ASS_DATE", "2024-03-05 10:00:00")));
                // Release runs in a separate transaction, after the add has committed, and its
                // CREATOR U001 is recorded on the row it writes.
                InTransaction(tran => new DDNAFInterface().CancelDNAFAllot(tran, Values("CAR_BRAND_CODE", "NISSAN", "DLR_ID", "HOST", "VIN", "VIN8841", "CAR_PRICE", "150000",
                    "ASS_DATE", "2024-03-06 10:00:00", "CREATOR", "U001")));
                // Ordering by assign_type fixes the row order, so flattening the two rows with
                // SelectMany gives a predictable eight-value array.
                DataTable rows = Query("select assign_type, is_enable, creator, car_price from t_ve_bu_dnaf_allot where vin = 'VIN8841' order by assign_type");
                // Two rows result. The add's row (assign_type '1') has been disabled by the
                // release, and the release writes its own disabled row (assign_type '2'). Both
                // keep the price of 150000.
                Assert.Equal(new object[] { "1", "0", "SYSTEM", 150000m, "2", "0", "U001", 150000m }, rows.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray).ToArray());
            }
            finally
            {
                Execute("delete from t_ve_bu_dnaf_allot where vin = 'VIN8841'");
            }
        }

        [Fact]
        public void SalesAssignWithoutAnOldCarAssignsTheGivenOne()
        {
            Execute("insert into t_mdm_dlr_car_store (car_store_id, car_id, vin, dlr_id, move_state, assign_state, update_control_id) values ('CS907', 'CAR907', 'VIN907', 'D901', 'DS001', '0', 'K7')");
            try
            {
                // Unlike the first test, no OLD_CAR_ID is given, so the call assigns the car named
                // by CAR_ID with the assign state and order code passed in, checked against stamp
                // K7.
                InTransaction(tran => new DDlrCar().UpdateDlrCarForSalesAssign(tran, Values("CAR_ID", "CAR907", "ASSIGN_STATE", "1", "ASSIGN_ORDER_CODE", "AS907", "UPDATE_CONTROL_ID", "K7")));
                Assert.Equal(new object[] { "1", "AS907" }, Query("select assign_state, assign_order_code from t_mdm_dlr_car_store where car_id = 'CAR907'").Rows[0].ItemArray);
            }
            finally
            {
                Execute("delete from t_mdm_dlr_car_store where car_id = 'CAR907'");
            }
        }

        [Fact]
        public void LicenceBackFillAlsoReachesTheSoldCar()
        {
            Execute(@"insert into t_mdm_dlr_car (vin, car_id, dlr_id, update_control_id) values ('VIN908', 'CAR908', 'D901', 'C8');
                insert into t_mdm_dlr_car_sale (car_sale_id, car_id, vin, update_control_id) values ('SL908', 'CAR908', 'VIN908', 'S8')");
            try
            {
                // The car and its sale row have separate stamps (C8 and S8). Both must be current
                // for the licence number to be written to both tables.
                InTransaction(tran => new DDlrCar().UpdateDlrCarLicenseByBusiness(tran, Values("LICENSE_ADDR", "广州", "LICENSE_DATE", "2024-03-05", "CAR_LICENSE", "1",
                    "CAR_LICENSE_NO", "A12345", "CAR_LICENSE_FIRSTSECT", "粤", "CAR_ID", "CAR908", "UPDATE_CONTROL_ID", "C8", "UPDATE_CONTROL_ID_SALE", "S8")));
                // The join on car_id returns one row holding both tables' licence numbers, and
                // they must be equal.
                Assert.Equal(new object[] { "A12345", "A12345" }, Query("select c.car_license_no, s.car_license_no from t_mdm_dlr_car c, t_mdm_dlr_car_sale s where c.car_id = 'CAR908' and s.car_id = c.car_id").Rows[0].ItemArray);
            }
            finally
            {
                Execute("delete from t_mdm_dlr_car where car_id = 'CAR908'; delete from t_mdm_dlr_car_sale where car_id = 'CAR908'");
            }
        }

        [Fact]
        public void DealerStockIsCountedByConfigurationAndEachCarFindsItsStockInLine()
        {
            // One car in PM910 is linked to colour and interior name rows. Its stock-in order has
            // two lines: one for this car's VIN and one for another VIN.
            Execute(@"insert into t_mdm_dlr_car_store (car_store_id, car_id, vin, dlr_id, move_state, assign_state) values ('CS909', 'CAR909', 'VIN909', 'D909', 'PM910', '0');
                insert into t_mdm_dlr_car (vin, car_id, dlr_id, car_color_id, car_incolor_id) values ('VIN909', 'CAR909', 'D909', 'COL909', 'INC909');
                insert into t_mdm_car_color (car_color_id, car_color_name) values ('COL909', '珍珠白');
                insert into t_mdm_car_incolor (car_incolor_id, car_incolor_name) values ('INC909', '米色');
                insert into t_ve_bu_in_store_order (in_store_id, dlr_id) values ('IS909', 'D909');
                insert into t_ve_bu_in_store_order_d (in_store_d_id, in_store_id, vin, dlr_id, instock_type, in_stock_date, check_state) values
                  ('ISD909A', 'IS909', 'VIN909', 'D909', '1', '2024-03-05 10:00:00', '0'), ('ISD909B', 'IS909', 'VIN910', 'D909', '1', '2024-03-05 10:00:00', '0')");
            try
            {
                DDlrCar car = new DDlrCar();
                // The dealer list is passed quoted. The pair "F", "F" is passed as it stands. One
                // row must come back, with colour and interior names joined in.
                DataRow store = Assert.Single(car.QueryDlrCarConfigStore(Values("DLR_ID_LIST", "'D909'", "F", "F")).Rows.Cast<DataRow>());
                Assert.Equal(new object[] { "珍珠白", "米色" }, new[] { store["CAR_COLOR_NAME"], store["CAR_INCOLOR_NAME"] });
                // the other car of the same stock-in order has the higher line id
                Assert.Equal("ISD909A", Assert.Single(car.QueryInstoreDetailInfo(Values("VIN", "VIN909", "DLR_ID_CONDITION", "'D909'")).Rows.Cast<DataRow>())["IN_STORE_D_ID"]);
            }
            finally
            {
                Execute(@"delete from t_mdm_dlr_car_store where car_id = 'CAR909'; delete from t_mdm_dlr_car where car_id = 'CAR909'; delete from t_mdm_car_color where car_color_id = 'COL909';
                    delete from t_mdm_car_incolor where car_incolor_id = 'INC909'; delete from t_ve_bu_in_store_order where in_store_id = 'IS909'; delete from t_ve_bu_in_store_order_d where in_store_id = 'IS909'");
            }
        }

        [Fact]
        public void HostStockListsShowCarsInTransitAndRunForHostStock()
        {
            Execute(@"insert into t_mdm_dlr_car_store (car_store_id, car_id, vin, dlr_id, move_state) values ('CS911', 'CAR911', 'VIN911', 'HOST', 'PR800');
                insert into t_mdm_dlr_car (vin, car_id, dlr_id, car_brand_code, car_config_id, car_color_id, car_incolor_id) values ('VIN911', 'CAR911', 'HOST', 'NISSAN', 'CFG911', 'COL911', 'INC911');
                insert into v_ve_base_cartypeconfig_mv (car_config_id, car_config_code) values ('CFG911', 'C911');
                insert into t_mdm_car_color (car_color_id, car_color_name) values ('COL911', '珍珠白');
                insert into t_mdm_car_incolor (car_incolor_id, car_incolor_name) values ('INC911', '米色');
                insert into t_ve_db_zone_user_set (zone_user_set_id, user_id, car_brand_code) values ('ZU911', 'U911', 'NISSAN')");
            try
            {
                DHostCar host = new DHostCar();
                // in-transit cars have no warehouse yet; a user without a chosen brand sees the areas of all his brands
                Dictionary<string, object> transit = new Dictionary<string, object> { { "STOCK_TYPE", "5" }, { "SHOW_TYPE", "1" }, { "TOTAL_TYPE", "1" }, { "HOST", "HOST" }, { "IS_ALL", "1" }, { "USER_ID", "U911" } };
                // DT_RESULT holds the page's table. The in-transit car must show up for user U911
                // even though no brand is chosen and the car has no warehouse.
                Assert.Equal("VIN911", Assert.Single(((DataTable)host.InitStockCarDetailInfoPage(transit)[StaticConstant.DT_RESULT]).Rows.Cast<DataRow>())["VIN"]);
                // D911 has no cars, so an empty result is expected. The call must still run
                // through without error for organisation type '2' and then '1' on the next lines.
                Dictionary<string, object> stock = new Dictionary<string, object> { { "STOCK_TYPE", "1" }, { "SHOW_TYPE", "1" }, { "TOTAL_TYPE", "1" }, { "HOST", "HOST" }, { "IS_ALL", "1" }, { "ORG_TYPE", "2" }, { "DLR_ID", "D911" }, { "DLR_TYPE", "1" } };
                Assert.Empty(((DataTable)host.InitStockCarDetailInfoPageByCopy(stock)[StaticConstant.DT_RESULT]).Rows);
                // The same dictionary is reused with only ORG_TYPE changed.
                stock["ORG_TYPE"] = "1";
                Assert.Empty(((DataTable)host.InitStockCarDetailInfoPageByCopy(stock)[StaticConstant.DT_RESULT]).Rows);
            }
            finally
            {
                Execute(@"delete from t_mdm_dlr_car_store where car_id = 'CAR911'; delete from t_mdm_dlr_car where car_id = 'CAR911'; delete from v_ve_base_cartypeconfig_mv where car_config_id = 'CFG911';
                    delete from t_mdm_car_color where car_color_id = 'COL911'; delete from t_mdm_car_incolor where car_incolor_id = 'INC911'; delete from t_ve_db_zone_user_set where zone_user_set_id = 'ZU911'");
            }
        }

        [Fact]
        public void AssigningACarToAPurchaseLineLogsTheLineFoundByItsColourAndInterior()
        {
            // Two purchase lines of one order share dealer, brand, configuration, colour and
            // interior, and both stand at status 400, so those fields alone cannot tell them
            // apart.
            Execute(@"insert into t_mdm_org_dlr (dlr_id) values ('D931');
                insert into v_ve_base_cartypeconfigcolor (car_config_id, car_color_id, car_incolor_id) values ('CC931', 'CO931', 'IN931');
                insert into t_ve_bu_pur_order (pur_order_id, dlr_id) values ('PO931', 'D931');
                insert into t_ve_bu_pur_order_d (pur_order_d_id, pur_order_id, pur_order_d_code, dlr_id, car_brand_code, car_config_id, car_color_id, car_incolor_id, pur_status, update_control_id)
                  values ('PD931', 'PO931', 'PDC931', 'D931', 'NISSAN', 'CC931', 'CO931', 'IN931', '400', 'U931'), ('PD932', 'PO931', 'PDC932', 'D931', 'NISSAN', 'CC931', 'CO931', 'IN931', '400', 'U932')");
            try
            {
                // the assigned car's configuration, colour and interior come as single bare ids
                InTransaction(tran => new DPurchaseOrder().AssignPurchaseOrder(tran, Values("PUR_ORDER_ID", "PO931", "PUR_ORDER_D_ID", "PD931", "UPDATE_CONTROL_ID", "U931", "DLR_ACCOUNT_ID", "A931",
                    "CAR_ID", "CAR931", "VIN", "VIN931", "CAR_CONFIG_ID", "CC931", "CAR_COLOR_ID", "CO931", "CAR_INCOLOR_ID", "IN931")));
                // The change log row for PD931 carries that line's own code PDC931, the brand and
                // the dealer. after_status is 600. A row written for PD932's code would fail here.
                Assert.Equal(new object[] { "PDC931", "NISSAN", "D931", "600" }, Query("select bill_code, car_brand_code, dlr_id, after_status from t_ve_bu_bill_change where bill_id = 'PD931'").Rows[0].ItemArray);
            }
            finally
            {
                Execute(@"delete from t_mdm_org_dlr where dlr_id = 'D931'; delete from v_ve_base_cartypeconfigcolor where car_config_id = 'CC931'; delete from t_ve_bu_pur_order where pur_order_id = 'PO931';
                    delete from t_ve_bu_pur_order_d where pur_order_id = 'PO931'; delete from t_ve_bu_bill_change where bill_id = 'PD931'");
            }
        }

        [Fact]
        public void BigPurchaseLineAuditLogsTheCodeOfTheLineItFinds()
        {
            // As in the assignment test, two lines with identical car data at status 310 are
            // seeded. The audit names PD933.
            Execute(@"insert into t_mdm_org_dlr (dlr_id) values ('D933');
                insert into v_ve_base_cartypeconfigcolor (car_config_id, car_color_id, car_incolor_id) values ('CC933', 'CO933', 'IN933');
                insert into t_ve_bu_pur_order (pur_order_id, dlr_id) values ('PO933', 'D933');
                insert into t_ve_bu_pur_order_d (pur_order_d_id, pur_order_id, pur_order_d_code, dlr_id, car_brand_code, car_config_id, car_color_id, car_incolor_id, pur_status, update_control_id)
                  values ('PD933', 'PO933', 'PDC933', 'D933', 'NISSAN', 'CC933', 'CO933', 'IN933', '310', 'U933'), ('PD934', 'PO933', 'PDC934', 'D933', 'NISSAN', 'CC933', 'CO933', 'IN933', '310', 'U934')");
            try
            {
                InTransaction(tran => new DPurchaseOrder().AuditBigPurchaseOrder(tran, Values("PUR_ORDER_ID", "PO933", "PUR_ORDER_D_ID", "PD933", "UPDATE_CONTROL_ID", "U933", "DLR_ID", "D933")));
                // The audit logs PD933 with its own code PDC933 and an after_status of 350.
                Assert.Equal(new object[] { "PDC933", "NISSAN", "350" }, Query("select bill_code, car_brand_code, after_status from t_ve_bu_bill_change where bill_id = 'PD933'").Rows[0].ItemArray);
            }
            finally
            {
                Execute(@"delete from t_mdm_org_dlr where dlr_id = 'D933'; delete from v_ve_base_cartypeconfigcolor where car_config_id = 'CC933'; delete from t_ve_bu_pur_order where pur_order_id = 'PO933';
                    delete from t_ve_bu_pur_order_d where pur_order_id = 'PO933'; delete from t_ve_bu_bill_change where bill_id = 'PD933'");
            }
        }

        [Fact]
        public void RfidStatsCountTheCarsOfTheEndDay()
        {
            // The RFID row is stamped at ten in the morning on the END_DATE day. It is counted
            // only if the whole end day is included, not just its first instant.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, dlr_short_name, car_brand_code) values ('DRVA1', '天河店', 'RVA');
                insert into t_mdm_dlr_car (vin, car_brand_code, car_config_id, car_color_id, car_incolor_id) values ('VINRVA1', 'RVA', 'CCRVA1', 'CORVA1', 'INRVA1');
                insert into v_ve_base_cartypeconfigcolor (car_config_id, car_brand_code, car_brand_cn, car_color_id, car_incolor_id) values ('CCRVA1', 'RVA', '日产', 'CORVA1', 'INRVA1');
                insert into t_ve_bu_car_rfid (vin, dlr_id, rfid_switch, is_enable, car_brand_code, last_updated_date) values ('VINRVA1', 'DRVA1', '1', '1', 'RVA', '2024-03-05 10:00:00')");
            try
            {
                // Dates are passed as yyyyMMdd strings without separators. The result table is
                // taken from the returned dictionary under DT_RESULT.
                DataTable dt = (DataTable)new DHostCar().QueryRfidInfoStat(Values("DLR_ID", "DRVA1", "BEGIN_DATE", "20240301", "END_DATE", "20240305"))[StaticConstant.DT_RESULT];
                Assert.Equal(1m, System.Convert.ToDecimal(Assert.Single(dt.Rows.Cast<DataRow>())["COUNT_NUM"]));
            }
            finally
            {
                Execute(@"delete from t_mdm_org_dlr where dlr_id = 'DRVA1'; delete from t_mdm_dlr_car where vin = 'VINRVA1';
                    delete from v_ve_base_cartypeconfigcolor where car_config_id = 'CCRVA1'; delete from t_ve_bu_car_rfid where vin = 'VINRVA1'");
            }
        }

        [Fact]
        public void CarSeriesIsUpdatedWithoutItsChineseNameOrOrderAndABaseSeriesAddedWithoutItsChineseName()
        {
            Execute("insert into t_mdm_ve_car_series (car_series_id, car_series_cn, is_enable, order_no, update_control_id) values ('CSRVA1', '轩逸', '1', '1', 'URVA1')");
            try
            {
                DProduct product = new DProduct();
                // The first update sends a new name and no ORDER_NO. The second sends ORDER_NO and
                // a disable but no name, checked against the stamp the first update left.
                InTransaction(tran => product.UpdateCarseries(tran, Values("CAR_SERIES_ID", "CSRVA1", "UPDATE_CONTROL_ID", "URVA1", "IS_ENABLE", "1", "CAR_SERIES_CN", "新轩逸")));
                InTransaction(tran => product.UpdateCarseries(tran, Values("CAR_SERIES_ID", "CSRVA1", "UPDATE_CONTROL_ID", Control("t_mdm_ve_car_series", "car_series_id", "CSRVA1"), "IS_ENABLE", "0", "ORDER_NO", "2")));
                // The name from the first update survives the second, which did not send it. The
                // order number and enable flag come from the second.
                Assert.Equal(new object[] { "新轩逸", "0", "2" }, Query("select car_series_cn, is_enable, order_no from t_mdm_ve_car_series where car_series_id = 'CSRVA1'").Rows[0].ItemArray);

                // The transactional helper's value-returning form hands back the new base series
                // id. Both the later update and the cleanup rely on it.
                string baseSeries = InTransaction(tran => product.AddBaseCarseries(tran, Values("CAR_SERIES_ID", "CSRVA1", "CAR_BRAND_CODE", "RVA", "BASE_SERIES_CODE", "BRVA1", "BASE_CAR_SERIES_EN", "SylphyRVA", "IS_ENABLE", "1")));
                InTransaction(tran => product.UpdateBaseCarseries(tran, Values("BASE_SERIES_ID", baseSeries, "UPDATE_CONTROL_ID", Control("t_mdm_ve_base_series", "base_series_id", baseSeries), "IS_ENABLE", "0")));
                // base_car_series_en keeps the value set at creation, because the update sent only
                // the enable flag.
                Assert.Equal(new object[] { "SylphyRVA", "0" }, Query("select base_car_series_en, is_enable from t_mdm_ve_base_series where car_series_id = 'CSRVA1'").Rows[0].ItemArray);
            }
            finally
            {
                Execute("delete from t_mdm_ve_car_series where car_series_id = 'CSRVA1'; delete from t_mdm_ve_base_series where car_series_id = 'CSRVA1'");
            }
        }

        [Fact]
        public void MiddleTypeUpdateRenewsItsStampAndAStaleDisableLeavesItsSmallTypes()
        {
            Execute(@"insert into t_mdm_middle_car_type (std_car_id, std_car_code, std_car_en, is_enable, update_control_id) values ('SCRVA1', 'STDRVA1', 'StdRva1', '1', 'URVA1');
                insert into v_ve_base_smallcartype (small_car_type_id, std_car_id) values ('SMRVA1', 'SCRVA1');
                insert into t_mdm_small_car_type (small_car_type_id, std_car_id, is_enable) values ('SMRVA1', 'SCRVA1', '1')");
            try
            {
                DProduct product = new DProduct();
                // One dictionary is reused for all three calls. Its fixed stamp URVA1 becomes
                // stale once the first update succeeds.
                Dictionary<string, string> middle = Values("STD_CAR_ID", "SCRVA1", "STD_CAR_CODE", "STDRVA1", "STD_CAR_EN", "StdRva1", "IS_ENABLE", "1", "MODIFIER", "U001", "UPDATE_CONTROL_ID", "URVA1");
                InTransaction(tran => product.UpdateMiddleCarType(tran, middle));
                // the stamp the update replaced is refused as a concurrent edit
                Assert.Throws<ConcurrencyException>(() => InTransaction(tran => product.UpdateMiddleCarType(tran, middle)));
                // a stale disable changes none of the small types under it
                middle["IS_ENABLE"] = "0";
                middle["UPDATE_CONTROL_ID"] = "STALE";
                // The disable carries a stamp that never existed and must be refused before any
                // change reaches the small types.
                Assert.Throws<ConcurrencyException>(() => InTransaction(tran => product.UpdateMiddleCarType(tran, middle)));
                // The small type under this middle type keeps is_enable '1', so the refused
                // disable left it unchanged.
                Assert.Equal("1", Query("select is_enable from t_mdm_small_car_type where small_car_type_id = 'SMRVA1'").Rows[0][0]);
            }
            finally
            {
                Execute(@"delete from t_mdm_middle_car_type where std_car_id = 'SCRVA1'; delete from v_ve_base_smallcartype where std_car_id = 'SCRVA1';
                    delete from t_mdm_small_car_type where small_car_type_id = 'SMRVA1'");
            }
        }

        [Fact]
        public void SmallTypeIsDisabledWithoutItsCodeAndItsStampRenewed()
        {
            Execute("insert into t_mdm_small_car_type (small_car_type_id, small_car_type_code, is_enable, update_control_id) values ('SMRVA2', 'SMCRVA2', '1', 'URVA2')");
            try
            {
                DProduct product = new DProduct();
                // Only id, stamp and enable flag are sent. small_car_type_code is left out.
                Dictionary<string, string> small = Values("SMALL_CAR_TYPE_ID", "SMRVA2", "UPDATE_CONTROL_ID", "URVA2", "IS_ENABLE", "0");
                InTransaction(tran => product.UpdateSmallCarType(tran, small));
                Assert.Equal("0", Query("select is_enable from t_mdm_small_car_type where small_car_type_id = 'SMRVA2'").Rows[0][0]);
                // Resending the same dictionary fails, which shows the first update replaced
                // URVA2.
                Assert.Throws<ConcurrencyException>(() => InTransaction(tran => product.UpdateSmallCarType(tran, small)));
            }
            finally
            {
                Execute("delete from t_mdm_small_car_type where small_car_type_id = 'SMRVA2'");
            }
        }

        [Fact]
        public void CarConfigsAreFoundByTwoFactoriesOrOneInTheCallersTransaction()
        {
            // This test opens its own transaction instead of using InTransaction. Each insert and
            // query is bound to it, and the finally block rolls it back, so no delete is needed.
            System.Data.Common.DbTransaction tran = VELTALIX.TEC.Data.Data2.Gateway.Default.BeginTransaction();
            try
            {
                // The three configurations exist only inside tran. Every product call below must
                // be given the same transaction to see them.
                VELTALIX.TEC.Data.Data2.Gateway.Default.FromCustomSql(@"insert into v_ve_base_cartypeconfig (car_brand_code, car_config_id, car_config_code, factory_code) values
                    ('RVA', 'CCRVA1', 'CRVA1', 'F1'), ('RVA', 'CCRVA2', 'CRVA2', 'F2'), ('RVA', 'CCRVA3', 'CRVA3', 'F3')").SetTransaction(tran).ExecuteNonQuery();
                DProduct product = new DProduct();
                // FACTORY_CODE_LIST is a plain comma list. F3 is excluded. The ids are sorted
                // before comparing because the query's row order is not relied on.
                DataTable two = product.QueryCarConfig(tran, Values("CAR_BRAND_CODE", "RVA", "FACTORY_CODE_LIST", "F1,F2"));
                Assert.Equal(new[] { "CCRVA1", "CCRVA2" }, two.Rows.Cast<DataRow>().Select(r => r["CAR_CONFIG_ID"].ToString()).OrderBy(c => c).ToArray());
                // the dialog needs no dealer when it is not limited to one
                DataRow one = Assert.Single(product.QueryCarConfigForDialog(tran, Values("CAR_BRAND_CODE", "RVA", "FACTORY_CODE", "F1")).Rows.Cast<DataRow>());
                Assert.Equal("CCRVA1", one["CAR_CONFIG_ID"]);
            }
            finally
            {
                tran.Rollback();
            }
        }

        [Fact]
        public void CarConfigUpdateIsUndoneWithItsTransactionAndHostPricesAreListedOnce()
        {
            Execute(@"insert into t_mdm_ve_car_config (car_config_id, car_config_code, car_brand_code, is_enable, update_control_id) values ('CCRVA4', 'CRVA4', 'RVA', '1', 'URVA4');
                insert into v_ve_base_cartypeconfig (car_brand_code, car_config_id, car_config_code) values ('RVA', 'CCRVA4', 'CRVA4');
                insert into t_mdm_ve_car_config_price (car_config_id, dlr_id, is_enable, car_sale_price) values ('CCRVA4', 'HOST', '1', 100000), ('CCRVA4', 'DRVA4', '1', 99000)");
            try
            {
                DProduct product = new DProduct();
                // The update runs, and then the same lambda throws. The test expects the
                // DataAccessException to come out of InTransaction.
                Assert.Throws<DataAccessException>(() => InTransaction(tran =>
                {
                    product.UpdateCarConfig(tran, Values("CAR_CONFIG_ID", "CCRVA4", "UPDATE_CONTROL_ID", "URVA4", "IS_HIDE", "1"));
                    throw new DataAccessException("后续步骤失败");
                }));
                // The stamp is still URVA4, so the update made before the throw did not persist.
                Assert.Equal("URVA4", Control("t_mdm_ve_car_config", "car_config_id", "CCRVA4"));
                // A null transaction is passed. With IS_PV '1', only HOST's price of 100000 comes
                // back out of the two enabled price rows.
                DataRow price = Assert.Single(product.QueryCarConfigPrice(null, Values("CAR_CONFIG_ID", "CCRVA4", "IS_PV", "1")).Rows.Cast<DataRow>());
                Assert.Equal(100000m, price["CAR_SALE_PRICE"]);
            }
            finally
            {
                Execute(@"delete from t_mdm_ve_car_config where car_config_id = 'CCRVA4'; delete from v_ve_base_cartypeconfig where car_config_id = 'CCRVA4';
                    delete from t_mdm_ve_car_config_price where car_config_id = 'CCRVA4'");
            }
        }

        [Fact]
        public void InteriorColourIsRenamedWithoutItsEnableFlag()
        {
            Execute("insert into t_mdm_car_incolor (car_incolor_id, car_incolor_code, car_incolor_name, car_brand_code, is_enable, update_control_id) values ('INRVA1', 'IRVA1', '米色', 'RVA', '1', 'URVA5')");
            try
            {
                // No IS_ENABLE is sent. The assertion shows the rename leaves the stored '1' in
                // place.
                InTransaction(tran => new DProduct().UpdateInColor(tran, Values("CAR_INCOLOR_ID", "INRVA1", "UPDATE_CONTROL_ID", "URVA5", "CAR_INCOLOR_NAME", "浅米色")));
                Assert.Equal(new object[] { "浅米色", "1" }, Query("select car_incolor_name, is_enable from t_mdm_car_incolor where car_incolor_id = 'INRVA1'").Rows[0].ItemArray);
            }
            finally
            {
                Execute("delete from t_mdm_car_incolor where car_incolor_id = 'INRVA1'");
            }
        }

        [Fact]
        public void LargeTypeIsRecodedAloneAStaleDisableLeavesItsMiddleTypesAndASeriesColourIsAddedByItsId()
        {
            Execute(@"insert into t_mdm_large_car_type (large_car_type_id, large_car_type_code, large_car_type_cn, large_car_type_en, is_enable, update_control_id) values ('LRVA1', 'LCRVA1', '大类RVA', 'LargeRVA', '1', 'URVA6'),
                  ('LRVA2', 'LCRVA3', '大类RVA3', 'LargeRVA3', '1', 'URVA7');
                insert into t_mdm_car_series_color (car_series_color_id, car_series_id, car_color_id, car_color_code, is_enable) values ('SCCRVA3', 'CSRVA2', 'CORVA3', 'CRVA3', '1');
                insert into v_ve_base_middlecartype (std_car_id, large_car_type_id) values ('SCRVA2', 'LRVA1');
                insert into t_mdm_middle_car_type (std_car_id, is_enable) values ('SCRVA2', '1')");
            try
            {
                DProduct product = new DProduct();
                // Only the code is sent besides the id, stamp and enable flag. The next line
                // checks that the new code was written.
                InTransaction(tran => product.UpdateLagerCarType(tran, Values("LARGE_CAR_TYPE_ID", "LRVA1", "UPDATE_CONTROL_ID", "URVA6", "IS_ENABLE", "1", "LARGE_CAR_TYPE_CODE", "LCRVA2")));
                Assert.Equal("LCRVA2", Query("select large_car_type_code from t_mdm_large_car_type where large_car_type_id = 'LRVA1'").Rows[0][0]);
                // The stale stamp makes the disable fail. This test expects a DataAccessException
                // here, not the ConcurrencyException the type-update tests above expect.
                Assert.Throws<DataAccessException>(() => InTransaction(tran => product.UpdateLagerCarType(tran, Values("LARGE_CAR_TYPE_ID", "LRVA1", "UPDATE_CONTROL_ID", "STALE", "IS_ENABLE", "0",
                    "LARGE_CAR_TYPE_CODE", "LCRVA2", "LARGE_CAR_TYPE_CN", "大类RVA", "LARGE_CAR_TYPE_EN", "LargeRVA"))));
                // The middle type linked to LRVA1 through the middle-type view row stays enabled
                // after the refused disable.
                Assert.Equal("1", Query("select is_enable from t_mdm_middle_car_type where std_car_id = 'SCRVA2'").Rows[0][0]);

                // Only the colour id is given, with no colour code. The series already has CORVA3.
                InTransaction(tran => product.AddCarSeriesColor(tran, Values("CAR_SERIES_ID", "CSRVA2", "CAR_COLOR_ID", "CORVA2", "IS_ENABLE", "1")));
                // Ordering by car_color_id gives CORVA2 then CORVA3, so the new colour sits
                // alongside the existing one.
                Assert.Equal(new object[] { "CORVA2", "CORVA3" }, Query("select car_color_id from t_mdm_car_series_color where car_series_id = 'CSRVA2' order by car_color_id").Rows.Cast<DataRow>().Select(r => r[0]).ToArray());
            }
            finally
            {
                Execute(@"delete from t_mdm_large_car_type where large_car_type_id in ('LRVA1', 'LRVA2'); delete from v_ve_base_middlecartype where std_car_id = 'SCRVA2';
                    delete from t_mdm_middle_car_type where std_car_id = 'SCRVA2'; delete from t_mdm_car_series_color where car_series_id = 'CSRVA2'");
            }
        }

        [Fact]
        public void ConfigColoursAreCountedOnceAndTheDealerStatsAndAreasRunOverTwoSeries()
        {
            // Two configurations in two series share one colour and interior under one dealer.
            // Price, colour-link and purchase-line rows exist for each, and the dealer is linked
            // to a province and big area.
            Execute(@"insert into t_mdm_org_info (org_id, org_type) values ('DRVC1', '1');
                insert into v_ve_produce (car_config_id, car_color_id, car_incolor_id, dlr_id, car_series_id, small_car_type_code, car_cost) values
                  ('CCRVC1', 'CORVC1', 'INRVC1', 'DRVC1', 'SRVC1', 'TRVC1', 1), ('CCRVC2', 'CORVC1', 'INRVC1', 'DRVC1', 'SRVC2', 'TRVC2', 1);
                insert into t_mdm_ve_car_config (car_config_id, car_config_code, is_enable) values ('CCRVC1', 'CRVC1', '1'), ('CCRVC2', 'CRVC2', '1');
                insert into t_mdm_ve_car_config_price (car_config_id, dlr_pur_price) values ('CCRVC1', 1), ('CCRVC2', 1);
                insert into t_mdm_car_type_color (car_config_id, car_color_id) values ('CCRVC1', 'CORVC1'), ('CCRVC2', 'CORVC1');
                insert into t_mdm_car_color (car_color_id) values ('CORVC1');
                insert into t_ve_bu_pur_order (pur_order_id) values ('PORVC1');
                insert into t_ve_bu_pur_order_d (pur_order_d_id, pur_order_id, dlr_id, car_config_id, car_color_id, car_incolor_id) values
                  ('PDRVC1', 'PORVC1', 'DRVC1', 'CCRVC1', 'CORVC1', 'INRVC1'), ('PDRVC2', 'PORVC1', 'DRVC1', 'CCRVC2', 'CORVC1', 'INRVC1');
                insert into t_mdm_org_dlr (dlr_id, province_id, big_area_id) values ('DRVC1', 'PRRVC1', 'BARVC1');
                insert into t_mdm_org_province (province_id) values ('PRRVC1');
                insert into t_mdm_org_big_area (big_area_id) values ('BARVC1')");
            try
            {
                DataTable colours = new DCarConfigReturnSummarize().QueryTypeCountOfColor(Values("DLR_ID", "DRVC1"));
                // Each configuration has the shared colour exactly once, so both COLOR_COUNT
                // values are 1 and not 2. The two equal values make the row order irrelevant.
                Assert.Equal(new[] { 1m, 1m }, colours.Rows.Cast<DataRow>().Select(r => System.Convert.ToDecimal(r["COLOR_COUNT"])));
                DCarConfigReturnSummarizeDLR dlr = new DCarConfigReturnSummarizeDLR();
                DataTable stats = dlr.QueryTypesToStat(Values("DLR_ID", "DRVC1", "FLAG", "1", "STOP", "0"));
                // Each series contains one configuration, so CONFIGINSERIES is 1 on both rows.
                Assert.Equal(new[] { 1m, 1m }, stats.Rows.Cast<DataRow>().Select(r => System.Convert.ToDecimal(r["CONFIGINSERIES"])));
                Assert.Equal("DRVC1", Assert.Single(dlr.QueryAreaProvinceDLR(Values("DLR_ID", "DRVC1", "STOP", "0")).Rows.Cast<DataRow>())["DLR_ID"]);
            }
            finally
            {
                Execute(@"delete from t_mdm_org_info where org_id = 'DRVC1'; delete from v_ve_produce where dlr_id = 'DRVC1'; delete from t_mdm_ve_car_config where car_config_id in ('CCRVC1', 'CCRVC2');
                    delete from t_mdm_ve_car_config_price where car_config_id in ('CCRVC1', 'CCRVC2'); delete from t_mdm_car_type_color where car_color_id = 'CORVC1';
                    delete from t_mdm_car_color where car_color_id = 'CORVC1'; delete from t_ve_bu_pur_order where pur_order_id = 'PORVC1'; delete from t_ve_bu_pur_order_d where pur_order_id = 'PORVC1';
                    delete from t_mdm_org_dlr where dlr_id = 'DRVC1'; delete from t_mdm_org_province where province_id = 'PRRVC1'; delete from t_mdm_org_big_area where big_area_id = 'BARVC1'");
            }
        }

        [Fact]
        public void WeightedDeliveryAndPurchaseAchievementsTakeAFractionalQuantity()
        {
            // The car type division gives configuration CCRVC3 an assess_rate of 0.5. The dealer
            // delivered 3 and purchased 3 of that configuration.
            Execute(@"insert into t_mdm_car_brand (car_brand_code, car_brand_cn) values ('RVC', '日产RVC');
                insert into t_mdm_org_dlr (dlr_id, dlr_short_name, car_brand_code, org_type) values ('DRVC2', '天河RVC', 'RVC', '1');
                insert into t_ve_db_ve_cartype_divide (cartype_divide_id, car_type_name, cartype_group_type, car_brand_code, carsaleing_begin, carsaleing_end, is_enable)
                  values ('CDRVC1', '轩逸', '0', 'RVC', '80', '100', '1');
                insert into t_ve_db_ve_cartype_divide_d (cartype_divide_id, car_config_id, assess_rate, is_enable) values ('CDRVC1', 'CCRVC3', 0.5, '1');
                insert into v_ve_bu_deliver_feat_report (dlr_id, car_config_id, car_brand_code, delivery_qty, delivery_date) values ('DRVC2', 'CCRVC3', 'RVC', 3, '2024-03-05');
                insert into t_ve_bu_pur_feat_report (dlr_id, car_config_id, car_brand_code, pur_qty, pur_date) values ('DRVC2', 'CCRVC3', 'RVC', 3, '2024-03-05')");
            try
            {
                // The same query dictionary drives all three reports. Its date range includes the
                // seeded delivery and purchase, and CHECKTYPE is '2'.
                Dictionary<string, string> query = Values("CHECKTYPE", "2", "BEGINDATE", "2024-03-01", "ENDDATE", "2024-03-31", "CAR_BRAND_CODE", "RVC", "DLR_IDS", "DRVC2");
                DCarSaledReport saled = new DCarSaledReport();
                // Both the dealer and area delivery reports must give a single row with 3 × 0.5 =
                // 1.5. An integer quantity column would lose the half.
                foreach (DataTable dt in new[] { saled.QueryCarSaledData(query), saled.QueryAreaCarSaledData(query) })
                    Assert.Equal(1.5m, System.Convert.ToDecimal(Assert.Single(dt.Rows.Cast<DataRow>())["达成量"]));
                // the dealer's row and the total of its car type
                DataTable purchased = new DCarSaleingReport().QuerySaleingCarByDlr(query);
                // The purchase report gives the dealer's row and its car type total, both 3 × 0.5
                // = 1.5.
                Assert.Equal(new[] { 1.5m, 1.5m }, purchased.Rows.Cast<DataRow>().Select(r => System.Convert.ToDecimal(r["达成量"])));
            }
            finally
            {
                Execute(@"delete from t_mdm_car_brand where car_brand_code = 'RVC'; delete from t_mdm_org_dlr where dlr_id = 'DRVC2'; delete from t_ve_db_ve_cartype_divide where cartype_divide_id = 'CDRVC1';
                    delete from t_ve_db_ve_cartype_divide_d where cartype_divide_id = 'CDRVC1'; delete from v_ve_bu_deliver_feat_report where dlr_id = 'DRVC2'; delete from t_ve_bu_pur_feat_report where dlr_id = 'DRVC2'");
            }
        }

        [Fact]
        public void InvoiceDetailCountsTheYearToDate()
        {
            // Two invoiced sale orders of the same dealer and configuration have first payment
            // dates on either side of a year boundary. Both dates are before ORDER_DATE.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, dlr_short_name) values ('DRVC3', '白云RVC');
                insert into t_mdm_car_brand (car_brand_code) values ('RVC');
                insert into t_mdm_dlr_cust_info (dlr_cust_no) values ('CURVC3');
                insert into t_mdm_org_employee (emp_id) values ('ERVC3');
                insert into t_mdm_ve_car_config (car_config_id, is_enable) values ('CCRVC4', '1');
                insert into v_ve_base_cartypeconfig (car_config_id, car_series_cn, base_series_code) values ('CCRVC4', '轩逸', 'BSRVC4');
                insert into t_ve_bu_sale_order (sale_order_id, sale_order_code, dlr_id, buy_cust_id, ca_emp_id, sale_type_id) values
                  ('SORVC1', 'SOCRVC1', 'DRVC3', 'CURVC3', 'ERVC3', '1'), ('SORVC2', 'SOCRVC2', 'DRVC3', 'CURVC3', 'ERVC3', '1');
                insert into t_ve_bu_sale_order_d (sale_order_id, is_enable, abnormal_type, rece_contract_price, fact_price, car_brand_code, car_config_id, first_gathering_date) values
                  ('SORVC1', '1', '0', 1, 1, 'RVC', 'CCRVC4', '2023-12-20'), ('SORVC2', '1', '0', 1, 1, 'RVC', 'CCRVC4', '2024-02-10');
                insert into t_fi_bu_car_sale_invoice (sub_sale_order_code, invoice_state) values ('SOCRVC1', '1'), ('SOCRVC2', '1')");
            try
            {
                // With SHOW_TYPE '4' the count covers the year of ORDER_DATE up to that date. Only
                // the order paid in that year is counted, so COUNT is 1.
                DataTable dt = new DCarConfigInvoiceDetail().GetInvoiceByDate(Values("DLR_ID_LIST", "DRVC3", "SHOW_TYPE", "4", "ORDER_DATE", "2024-03-05"));
                Assert.Equal(1m, System.Convert.ToDecimal(Assert.Single(dt.Rows.Cast<DataRow>())["COUNT"]));
            }
            finally
            {
                Execute(@"delete from t_mdm_org_dlr where dlr_id = 'DRVC3'; delete from t_mdm_car_brand where car_brand_code = 'RVC'; delete from t_mdm_dlr_cust_info where dlr_cust_no = 'CURVC3';
                    delete from t_mdm_org_employee where emp_id = 'ERVC3'; delete from t_mdm_ve_car_config where car_config_id = 'CCRVC4'; delete from v_ve_base_cartypeconfig where car_config_id = 'CCRVC4';
                    delete from t_ve_bu_sale_order where dlr_id = 'DRVC3'; delete from t_ve_bu_sale_order_d where car_config_id = 'CCRVC4'; delete from t_fi_bu_car_sale_invoice where sub_sale_order_code like 'SOCRVC%'");
            }
        }

        [Fact]
        public void SaleProfitTakesTheCostOfTheEnabledInStockRecordOnly()
        {
            // The sale is made by DRVC4, while both in-stock records sit under its parent PRVC4.
            // The cost is found through the parent dealer.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, parent_dlr_id) values ('DRVC4', 'PRVC4');
                insert into t_ve_bu_sale_order (sale_order_id, dlr_id, sale_type_id) values ('SORVC4', 'DRVC4', '1');
                insert into t_ve_bu_sale_order_d (sale_order_id, sale_order_d_id, sale_order_state, vin, sale_dlr_id, fact_price) values ('SORVC4', 'SDRVC4', '04', 'VINRVC4', 'DRVC4', 117000);
                insert into t_ve_bu_in_store_order_d (vin, dlr_id, instock_type, is_enable, with_tax_cost, in_stock_date) values
                  ('VINRVC4', 'PRVC4', '1', '1', 117000, '2024-03-01'), ('VINRVC4', 'PRVC4', '1', '0', 99000, '2024-03-02')");
            try
            {
                // PAGE_NUM is passed under its StaticConstant key. The paged result comes back as
                // a dictionary with the table under DT_RESULT.
                IDictionary<string, object> page = new DCarSaleProfitReport().QueryCarSaleProfitReportByPage(Values("DLR_ID_LIST", "DRVC4", StaticConstant.PAGE_NUM, "0"));
                DataRow sale = Assert.Single(((DataTable)page[StaticConstant.DT_RESULT]).Rows.Cast<DataRow>());
                // The expected 100000 equals 117000 divided by 1.17. No value derived from the
                // disabled record's 99000 gives it.
                Assert.Equal(100000m, System.Convert.ToDecimal(sale["WITH_TAX_COST"]));
            }
            finally
            {
                Execute(@"delete from t_mdm_org_dlr where dlr_id = 'DRVC4'; delete from t_ve_bu_sale_order where sale_order_id = 'SORVC4';
                    delete from t_ve_bu_sale_order_d where sale_order_id = 'SORVC4'; delete from t_ve_bu_in_store_order_d where vin = 'VINRVC4'");
            }
        }

        [Fact]
        public void ZTSalesKpisDealersAreReadUnderAParentWithAnApostrophe()
        {
            // The doubled quote in the SQL literal stores the parent id as O'RQ1, with one
            // apostrophe.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, parent_dlr_id, dlr_sort, is_enable) values ('DRQ11', 'O''RQ1', '1', '1'), ('DRQ12', 'PRQ12', '1', '1'), ('DRQ13', 'PRQ13', '1', '1')");
            try
            {
                DZTSalesKPIS kpis = new DZTSalesKPIS();
                // Passes a parent id under DLR_ID and reads the sorted dealer ids from the
                // DT_SEC_DLR table of the result.
                System.Func<string, string[]> dealers = parent => ((DataTable)kpis.InitFrmZTSalesKPIS(new Dictionary<string, object> { { "DLR_ID", parent } })["DT_SEC_DLR"])
                    .Rows.Cast<DataRow>().Select(r => r["DLR_ID"].ToString()).OrderBy(d => d).ToArray();
                // The parent is passed raw with its apostrophe, and its one child must still be
                // found.
                Assert.Equal(new[] { "DRQ11" }, dealers("O'RQ1"));
                // a list of two parents in the callers' quoted shape reads both
                Assert.Equal(new[] { "DRQ12", "DRQ13" }, dealers("PRQ12','PRQ13"));
            }
            finally
            {
                Execute("delete from t_mdm_org_dlr where dlr_id in ('DRQ11', 'DRQ12', 'DRQ13')");
            }
        }

        [Fact]
        public void CarTypeStoreContrastFiltersColoursAndSupplyByAListOfTwo()
        {
            // The dealer holds 1, 2 and 4 cars of three colours of one configuration whose supply
            // status is SP.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, dlr_short_name) values ('DRQ1', '天河RQ1');
                insert into v_ve_base_cartypeconfig_mv (car_config_id, car_config_code, car_brand_code, supply_status, is_enable) values ('CCRQ1', 'CFGRQ1', 'RQ1', 'SP', '1');
                insert into t_mdm_car_color (car_color_id, car_color_code, car_color_name) values ('COLRQ1', 'C1', '白'), ('COLRQ2', 'C2', '黑'), ('COLRQ3', 'C3', '红');
                insert into t_mdm_car_incolor (car_incolor_id, car_incolor_code, car_incolor_name) values ('INRQ1', 'I1', '米');
                insert into t_ve_daily_dlr_store (dlr_id, car_config_id, car_color_id, car_incolor_id, daily_num, daily_time, dlr_store_type) values
                  ('DRQ1', 'CCRQ1', 'COLRQ1', 'INRQ1', 1, '2024-03-05', 'PM910'), ('DRQ1', 'CCRQ1', 'COLRQ2', 'INRQ1', 2, '2024-03-05', 'PM910'), ('DRQ1', 'CCRQ1', 'COLRQ3', 'INRQ1', 4, '2024-03-05', 'PM910')");
            try
            {
                DCartypeStoreContrast contrast = new DCartypeStoreContrast();
                // plain and quoted lists of two colours and two supply states
                foreach (string[] lists in new[] { new[] { "COLRQ1,COLRQ2", "SP,TP" }, new[] { "'COLRQ1','COLRQ2'", "'SP','TP'" } })
                {
                    // Colour and supply lists arrive either plain or already quoted. Each loop
                    // pass sends one shape.
                    DataTable dt = contrast.QueryCarTypeStoreContrast(Values("DLR_ID", "DRQ1", "CAR_COLOR_ID", lists[0], "SUPPLY_STATUS", lists[1]));
                    // COLRQ1 and COLRQ2 hold 1 + 2 = 3 cars. The 4 of COLRQ3 must be excluded, and
                    // SP must match one entry of the supply list.
                    Assert.Equal(3m, dt.Rows.Cast<DataRow>().Sum(r => System.Convert.ToDecimal(r["QTY"])));
                }
            }
            finally
            {
                Execute(@"delete from t_mdm_org_dlr where dlr_id = 'DRQ1'; delete from v_ve_base_cartypeconfig_mv where car_config_id = 'CCRQ1';
                    delete from t_mdm_car_color where car_color_id like 'COLRQ%'; delete from t_mdm_car_incolor where car_incolor_id = 'INRQ1'; delete from t_ve_daily_dlr_store where dlr_id = 'DRQ1'");
            }
        }

        [Fact]
        public void DealerStockCarConfigWithZeroStockAddsTheCatalogueCarTypes()
        {
            // The dealer has one car of CCRQ2 in stock. CCRQ3 is in the catalogue view for the
            // same brand, with its series and type names, but no car.
            Execute(@"insert into t_mdm_org_dlr (dlr_id, dlr_short_name, parent_dlr_id, car_brand_code) values ('PRQ2', '天河RQ2', 'PRQ2', 'RQ2');
                insert into t_mdm_dlr_car_store (car_store_id, car_id, vin, dlr_id, move_state) values ('CSRQ2', 'CARRQ2', 'VINRQ2', 'PRQ2', 'PM910');
                insert into t_mdm_dlr_car (vin, car_id, dlr_id, car_config_id, car_color_id, car_incolor_id) values ('VINRQ2', 'CARRQ2', 'PRQ2', 'CCRQ2', 'COLRQ4', 'INRQ2');
                insert into v_ve_base_cartypeconfig_mv (car_config_id, car_config_code, car_brand_code, car_series_cncode, base_car_series_cncode, small_car_type_cn, is_enable, supply_status) values
                  ('CCRQ2', 'CFGRQ2', 'RQ2', '轩逸/S2', '轩逸/B2', '轩逸1.6', '1', 'SP'), ('CCRQ3', 'CFGRQ3', 'RQ2', '轩逸/S2', '轩逸/B2', '轩逸1.8', '1', 'SP');
                insert into t_mdm_car_color (car_color_id, car_color_code, car_color_name) values ('COLRQ4', 'C4', '白');
                insert into t_mdm_car_incolor (car_incolor_id, car_incolor_code, car_incolor_name) values ('INRQ2', 'I2', '米')");
            try
            {
                // CONTAIN_ZERO_FLAG "TRUE" asks for configurations without stock. First is used
                // because the stocked configuration is returned too.
                DataTable dt = new DDLRStockCarConfig().QueryDLRStockCarConfig(Values("STOCKTYPE", "2", "DLR_IDS", "PRQ2", "CAR_BRAND_CODE", "RQ2", "CONTAIN_ZERO_FLAG", "TRUE"));
                // the car type out of stock is listed with its names and no cars
                DataRow zero = dt.Rows.Cast<DataRow>().First(r => r["CAR_CONFIG_CODE"].ToString() == "CFGRQ3");
                // The zero row carries the catalogue's series, base series and type names, and a
                // CNT of 0.
                Assert.Equal(new object[] { "轩逸/S2", "轩逸/B2", "轩逸1.8", 0m }, new[] { zero["CAR_SERIES_CNCODE"], zero["BASE_SERIES_CNCODE"], zero["SMALL_CAR_TYPE_CN"], System.Convert.ToDecimal(zero["CNT"]) });
            }
            finally
            {
                Execute(@"delete from t_mdm_org_dlr where dlr_id = 'PRQ2'; delete from t_mdm_dlr_car_store where car_id = 'CARRQ2'; delete from t_mdm_dlr_car where car_id = 'CARRQ2';
                    delete from v_ve_base_cartypeconfig_mv where car_config_id in ('CCRQ2', 'CCRQ3'); delete from t_mdm_car_color where car_color_id = 'COLRQ4'; delete from t_mdm_car_incolor where car_incolor_id = 'INRQ2'");
            }
        }

        [Fact]
        public void DealerIOReportWithoutAQueryDateCountsTheOutstandingOrders()
        {
            // One outstanding sale order exists for the configuration under dealer PRQ5. No query
            // date is given to the report.
            Execute(@"insert into v_ve_produce (car_config_id, car_config_code, car_brand_code, dlr_id, car_series_code, base_series_code, small_car_type_code) values ('CCRQ5', 'CFGRQ5', 'RQ5', 'PRQ5', 'SRQ5', 'BRQ5', 'TRQ5');
                insert into v_ve_base_cartypeconfig_mv (car_config_id, car_config_code, car_brand_code, car_series_code, base_series_code, small_car_type_code) values ('CCRQ5', 'CFGRQ5', 'RQ5', 'SRQ5', 'BRQ5', 'TRQ5');
                insert into t_ve_bu_sale_order (sale_order_id, sale_order_code, dlr_id) values ('SORQ5', 'SOCRQ5', 'PRQ5');
                insert into t_ve_bu_outstanding (dlr_id, car_config_id, sale_order_code, car_brand_code, sale_order_date) values ('PRQ5', 'CCRQ5', 'SOCRQ5', 'RQ5', '2024-03-05')");
            try
            {
                DataTable dt = new DDLRIOManage().QueryDLRIOManage(Values("PARENT_DLR_ID", "PRQ5", "CAR_BRAND_CODE", "RQ5"));
                // ORDER_REMAIN is compared through ToString, so the check holds whatever numeric
                // type the column has.
                Assert.Equal("1", dt.Rows.Cast<DataRow>().First(r => r["CAR_CONFIG_CODE"].ToString() == "CFGRQ5")["ORDER_REMAIN"].ToString());
            }
            finally
            {
                Execute(@"delete from v_ve_produce where car_config_id = 'CCRQ5'; delete from v_ve_base_cartypeconfig_mv where car_config_id = 'CCRQ5';
                    delete from t_ve_bu_sale_order where sale_order_id = 'SORQ5'; delete from t_ve_bu_outstanding where sale_order_code = 'SOCRQ5'");
            }
        }

        [Fact]
        public void DealerRejectOfAPendingReturnIsLoggedAsARejection()
        {
            // The return and its line are at 100. The car's store row is in PR100 with PM910 as
            // its previous state, and each of the three rows has its own stamp.
            Execute(@"insert into t_ve_bu_pur_return_order (pur_return_id, pur_return_code, dlr_id, return_status, update_control_id) values ('PRB31', 'PRCB31', 'DB31', '100', 'MB31');
                insert into t_ve_bu_pur_return_order_d (pur_return_d_id, pur_return_id, car_id, return_status, update_control_id) values ('PRDB31', 'PRB31', 'CARB31', '100', 'DB31');
                insert into t_mdm_dlr_car_store (car_store_id, car_id, vin, dlr_id, move_state, pre_move_state, update_control_id) values ('CSB31', 'CARB31', 'VINB31', 'DB31', 'PR100', 'PM910', 'KB31');
                insert into t_mdm_org_dlr (dlr_id, dlr_short_name) values ('DB31', '店B31')");
            try
            {
                // This method reads bare keys, unlike the stock-out and settle methods. It takes
                // separate stamps for the header, the line and the car's store row.
                InTransaction(tran => new DPurReturnOrder().RejectPurReturnOrder(tran, Values("PUR_RETURN_ID", "PRB31", "PUR_RETURN_CODE", "PRCB31", "EMP_ID", "E001", "M_UPDATE_CONTROL_ID", "MB31",
                    "D_UPDATE_CONTROL_ID", "DB31", "DLR_ID", "DB31", "RETURN_DLR_ID", "DB31", "CAR_ID", "CARB31", "VIN", "VINB31", "CAR_BRAND_CODE", "NISSAN", "UPDATE_CONTROL_CAR_STORE_ID", "KB31")));
                // the dealer's rejection is not logged as the finance approval RETDLRFI
                Assert.Equal("RETREJECT", Assert.Single(Query("select change_type_id from t_ve_db_car_r where car_id = 'CARB31'").Rows.Cast<DataRow>())[0]);
            }
            finally
            {
                Execute(@"delete from t_ve_bu_pur_return_order where pur_return_id = 'PRB31'; delete from t_ve_bu_pur_return_order_d where pur_return_id = 'PRB31';
                    delete from t_mdm_dlr_car_store where car_id = 'CARB31'; delete from t_ve_db_car_r where car_id = 'CARB31'; delete from t_mdm_org_dlr where dlr_id = 'DB31'");
            }
        }

        [Fact]
        public void DealerStockConfigIsQueriedWithoutADealerList()
        {
            Execute(@"insert into t_mdm_dlr_car_store (car_store_id, car_id, vin, dlr_id, move_state, assign_state) values ('CSB33', 'CARB33', 'VINB33', 'DB33', 'PM910', '0');
                insert into t_mdm_dlr_car (vin, car_id, dlr_id, car_color_id, car_incolor_id) values ('VINB33', 'CARB33', 'DB33', 'COLB33', 'INCB33');
                insert into t_mdm_car_color (car_color_id, car_color_name) values ('COLB33', '白B33');
                insert into t_mdm_car_incolor (car_incolor_id, car_incolor_name) values ('INCB33', '米B33')");
            try
            {
                // No dealer list is passed, only the six single-letter pairs shown. The predicate
                // form of Assert.Single picks the seeded colour's row among any other stock
                // present.
                DataTable dt = new DDlrCar().QueryDlrCarConfigStore(Values("M", "M", "K", "K", "A", "A", "F", "F", "S", "S", "R", "R"));
                Assert.Equal("米B33", Assert.Single(dt.Rows.Cast<DataRow>(), r => "白B33".Equals(r["CAR_COLOR_NAME"]))["CAR_INCOLOR_NAME"]);
            }
            finally
            {
                Execute(@"delete from t_mdm_dlr_car_store where car_id = 'CARB33'; delete from t_mdm_dlr_car where car_id = 'CARB33';
                    delete from t_mdm_car_color where car_color_id = 'COLB33'; delete from t_mdm_car_incolor where car_incolor_id = 'INCB33'");
            }
        }

        [Fact]
        public void CarBackFromTemporaryIssueWithAStaleStampIsRefused()
        {
            // The car is enabled, in DS012, with current stamp NEWB34.
            Execute("insert into t_mdm_dlr_car_store (car_store_id, car_id, vin, dlr_id, move_state, is_enable, update_control_id) values ('CSB34', 'CARB34', 'VINB34', 'DB34', 'DS012', '1', 'NEWB34')");
            try
            {
                // another user changed the car after the caller read it under OLDB34
                Assert.Throws<ConcurrencyException>(() => InTransaction(tran => new DDlrCar().UpdateDlrCarStoreForTempIn(tran, Values("CAR_ID", "CARB34", "UPDATE_CONTROL_ID", "OLDB34",
                    "CAR_STOCK_HOUSE_ID", "HB34", "CAR_STOCK_AREA_ID", "AB34", "CAR_STOCK_PLACE_ID", "PB34", "CURRENT_MOVE_STATE", "DS012"))));
                // The refused call must leave the move state at DS012.
                Assert.Equal("DS012", Query("select move_state from t_mdm_dlr_car_store where car_store_id = 'CSB34'").Rows[0][0]);
            }
            finally
            {
                Execute("delete from t_mdm_dlr_car_store where car_store_id = 'CSB34'");
            }
        }
    }
}
