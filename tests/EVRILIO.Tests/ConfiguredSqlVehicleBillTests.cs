/*
 * Runs the configured data-access classes for sale orders, agent service orders, big-customer
 * orders and authorizations, purchase plans, import summaries, delivery orders, returns and
 * invoice applications against a live database, and checks the rows they write or return. Where a
 * test needs existing rows, it writes them either with DBVairable.UpdateDataByVairable or Execute
 * outside any transaction, or inside a Gateway transaction that is later rolled back. Several
 * tests exercise optimistic concurrency: each update passes the update_control_id it read, and a
 * stale one makes the call throw. Values, Query, Execute and InTransaction come from
 * ConfiguredSqlTests through the static import. DAgentTransactOrder, DSaleOrderLog, DSaleOrderFavo
 * and the purchase classes take keys wrapped in '#', while DSaleOrder, DBigCustOrder and the
 * authorization classes take plain keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.DataAccess.Vehicle.BigCustomer;
using EVRILIO.DataAccess.Vehicle.Bill;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using Xunit;
using static EVRILIO.Tests.ConfiguredSqlTests;

namespace EVRILIO.Tests
{
    /// <summary>The 006 Bill/Car jobs whose SQL stands in the shipped config (EVRILIO.Main/config/VELTALIX.TEC.config), against the database test.sh starts.</summary>
    public class ConfiguredSqlVehicleBillTests
    {
        /// <summary>
        /// Adds an agent service order for one sale line and then tries to add a second one for the
        /// same line. The second attempt must be refused. Everything runs in one transaction that
        /// is rolled back at the end, so nothing is stored.
        /// </summary>
        [Fact]
        public void AgentServiceOrderIsAddedWithItsItemsOnceASaleLine()
        {
            // The item table has a single registration item priced 300, which matches the
            // AGENT_DUE_AMOUNT of 300 given below.
            DataTable items = new DataTable { Columns = { "AGENT_ITEM_CODE", "AGENT_ITEM_NAME", "AGENT_ITEM_PRICE" }, Rows = { new object[] { "SP", "上牌", "300" } } };
            IDictionary<string, object> order = new Dictionary<string, object> { { StaticConstant.UNIQUE_FLAG, "" } };
            // Every scalar field is stored under its name wrapped in '#', because that is the key
            // form DAgentTransactOrder reads.
            foreach (string[] pair in new[] { new[] { "SALE_ORDER_D_ID", "SOD805" }, new[] { "SUB_SALE_ORDER_CODE", "SO805-1" }, new[] { "BUY_CUST_ID", "C805" }, new[] { "VIN", "VIN805" },
                new[] { "AGENT_TYPE", "1" }, new[] { "AGENT_ADDR", "武汉" }, new[] { "AGENT_DUE_AMOUNT", "300" }, new[] { "RECEIVED_AMOUNT", "0" }, new[] { "SERVICE_FEE", "0" },
                new[] { "AGENT_EMP_ID", "E001" }, new[] { "DLR_ID", "HOST" }, new[] { "CAR_BRAND_CODE", "NISSAN" }, new[] { "USER_ID", "U001" } })
                order["#" + pair[0] + "#"] = pair[1];
            // The item rows are passed as a DataTable under #DT_ORDER_D#. The add writes the
            // header together with these detail rows.
            order["#DT_ORDER_D#"] = items;
            DAgentTransactOrder agent = new DAgentTransactOrder();
            DbTransaction tran = Gateway.Default.BeginTransaction();
            agent.AddSaleOrderAgent(tran, order);
            // The lookup uses the sale line id together with the sub order code, and it must find
            // exactly the one header just added. A new header is expected to start in state "1".
            DataRow added = Assert.Single(agent.QuerySaleOrderAgent(tran, Values("#SALE_ORDER_D_ID#", "SOD805", "#SUB_SALE_ORDER_CODE#", "SO805-1")).Rows.Cast<DataRow>());
            Assert.Equal("1", added["SALE_AGENT_STATE"]);
            // The detail query is keyed by the generated SALE_ORDER_AGENT_ID. This proves the item
            // row was linked to the new header.
            Assert.Equal("SP", Assert.Single(agent.QuerySaleOrderAgentDetail(tran, Values("#SALE_ORDER_AGENT_ID#", added["SALE_ORDER_AGENT_ID"].ToString())).Rows.Cast<DataRow>())["AGENT_ITEM_CODE"]);
            // The same dictionary is reused for the second add. These keys are removed so that any
            // id, code or state the first add may have set does not carry over, and the refusal
            // then comes from the existing order on the sale line.
            order.Remove("#SALE_ORDER_AGENT_ID#"); order.Remove("#SALE_ORDER_AGENT_CODE#"); order.Remove("#SALE_AGENT_STATE#");
            // The message says the order already has an agent service sale order and cannot be
            // added again. The duplicate check is therefore per sale line, not per generated id.
            Assert.Equal("该订单已有代办服务销售单，无法新增", Assert.Throws<DataAccessException>(() => agent.AddSaleOrderAgent(tran, order)).Message);
            tran.Rollback();
        }

        /// <summary>
        /// Walks one agent order through its life: read, filled in on return, refused payment with
        /// a stale stamp, paid with a fresh stamp, and deleted. The deletion doubles as cleanup.
        /// </summary>
        [Fact]
        public void AgentServiceOrderIsFilledInPaidAndDeletedWithItsItems()
        {
            // The seed is committed outside any transaction. Header AG801 owes 500, and its items
            // SP 300 and JC 200 add up to that. Control ids K1, KD1 and KD2 are the stamps the
            // later updates must present.
            DBVairable.UpdateDataByVairable(@"insert into t_ve_bu_sale_order_agent (sale_order_agent_id, sale_order_d_id, sub_sale_order_code, agent_due_amount, received_amount, sale_agent_state, update_control_id)
                values ('AG801', 'SOD801', 'SO801-1', 500, 0, '1', 'K1');
                insert into t_ve_bu_sale_order_agent_d (sale_order_agent_d_id, sale_order_agent_id, agent_item_code, agent_item_price, agent_item_banc_fee, update_control_id)
                values ('AGD801', 'AG801', 'SP', 300, 0, 'KD1'), ('AGD802', 'AG801', 'JC', 200, 0, 'KD2')", new Dictionary<string, string>(), "");
            DAgentTransactOrder agent = new DAgentTransactOrder();
            DbTransaction tran = Gateway.Default.BeginTransaction();
            Assert.Equal("AG801", Assert.Single(agent.QuerySaleOrderAgent(tran, Values("#SALE_ORDER_D_ID#", "SOD801", "#SUB_SALE_ORDER_CODE#", "SO801-1")).Rows.Cast<DataRow>())["SALE_ORDER_AGENT_ID"]);
            DataTable items = agent.QuerySaleOrderAgentDetail(tran, Values("#SALE_ORDER_AGENT_ID#", "AG801"));
            // The detail query returns JC before SP, the reverse of insertion order, so this
            // assertion depends on the query's own ordering.
            Assert.Equal(new object[] { "JC", "SP" }, items.Rows.Cast<DataRow>().Select(r => r["AGENT_ITEM_CODE"]).ToArray());

            // The return sets the due amount to 520, which is the earlier 500 plus the service fee
            // of 20. It also records the plate prefix and number and the licence date, and it
            // passes the stamp K1 read at seeding.
            agent.UpdateSaleOrderAgentReturn(tran, Values("#UPDATE_CONTROL_ID#", "K1", "#SALE_ORDER_AGENT_ID#", "AG801", "#AGENT_DUE_AMOUNT#", "520", "#SERVICE_FEE#", "20",
                "#CAR_FIRST_NO#", "鄂A", "#CAR_LICENSE#", "12345", "#CAR_LICENSE_DATE#", "2024-03-05", "#AGENT_EMP_ID#", "E801", "#USER_ID#", "U001"));
            // The detail update sets the bank fee of item AGD802 to 180, presenting that item's
            // own stamp KD2.
            agent.UpdateSaleOrderAgentDetailReturn(tran, Values("#UPDATE_CONTROL_ID#", "KD2", "#SALE_ORDER_AGENT_D_ID#", "AGD802", "#AGENT_ITEM_PRICE#", "200", "#AGENT_ITEM_BANC_FEE#", "180", "#USER_ID#", "U001"));
            // the control id the return moved on no longer matches: the payment is refused as a concurrent edit
            Assert.Throws<ConcurrencyException>(() => agent.UpdateSaleOrderByReceived(tran, Values("#UPDATE_CONTROL_ID#", "K1", "#SALE_ORDER_AGENT_ID#", "AG801", "#TOTAL_AMOUNT#", "520", "#USER_ID#", "U001")));
            // The commit keeps the return and the detail update even though the payment threw
            // inside the same transaction. The ConcurrencyException therefore does not undo
            // earlier work on the transaction.
            tran.Commit();

            // The header is reread after the commit to obtain the update_control_id that the
            // return moved on to. The next payment needs that value.
            DataRow order = Query("select sale_agent_state, car_license, agent_due_amount, update_control_id from t_ve_bu_sale_order_agent where sale_order_agent_id = 'AG801'").Rows[0];
            // After a return the state is "3". The due amount comes back as decimal 520 because
            // the column is numeric.
            Assert.Equal(new object[] { "3", "12345", 520m }, new[] { order["SALE_AGENT_STATE"], order["CAR_LICENSE"], order["AGENT_DUE_AMOUNT"] });
            Assert.Equal(180m, Query("select agent_item_banc_fee from t_ve_bu_sale_order_agent_d where sale_order_agent_d_id = 'AGD802'").Rows[0][0]);

            tran = Gateway.Default.BeginTransaction();
            // The payment uses the fresh stamp and a total of 520. It moves the state to "2" and
            // sets RECEIVED_AMOUNT to 520.
            agent.UpdateSaleOrderByReceived(tran, Values("#UPDATE_CONTROL_ID#", order["UPDATE_CONTROL_ID"].ToString(), "#SALE_ORDER_AGENT_ID#", "AG801", "#TOTAL_AMOUNT#", "520", "#USER_ID#", "U001"));
            DataRow paid = agent.QuerySaleOrderAgent(tran, Values("#SALE_ORDER_D_ID#", "SOD801", "#SUB_SALE_ORDER_CODE#", "SO801-1")).Rows[0];
            Assert.Equal(new object[] { "2", 520m }, new[] { paid["SALE_AGENT_STATE"], paid["RECEIVED_AMOUNT"] });
            // The delete must present the stamp read after the payment, because the payment
            // changed it again.
            agent.DeleteSaleOrderAgent(tran, Values("#SALE_ORDER_AGENT_ID#", "AG801", "#UPDATE_CONTROL_ID#", paid["UPDATE_CONTROL_ID"].ToString(), "#USER_ID#", "U001"));
            tran.Commit();
            // The union all counts matching rows in both the header and detail tables. Zero rows
            // means the delete removed the header and both of its items.
            Assert.Equal(0, Query("select sale_order_agent_id from t_ve_bu_sale_order_agent where sale_order_agent_id = 'AG801' union all select sale_order_agent_id from t_ve_bu_sale_order_agent_d where sale_order_agent_id = 'AG801'").Rows.Count);
        }

        /// <summary>
        /// Writes a sale order header and one line through DSaleOrder with plain keys, commits, and
        /// reads them back through the list and detail queries outside the transaction.
        /// </summary>
        [Fact]
        public void SaleOrderIsAddedWithItsLineAndReadBack()
        {
            DSaleOrder order = new DSaleOrder();
            DbTransaction tran = Gateway.Default.BeginTransaction();
            order.AddSaleOrder(tran, Values("SALE_ORDER_ID", "SO806", "SALE_ORDER_CODE", "XS806", "SALE_TYPE_ID", "1", "BUY_CUST_ID", "C806", "CUST_INTENT_ID", "I806",
                "CA_EMP_ID", "E806", "BUY_MODLE_ID", "1", "CAR_BRAND_CODE", "1", "DLR_ID", "D806", "SALE_ORDER_DATE", "2024-03-05", "USER_ID", "U001", "IS_ENABLE", "1"));
            // The line links to the header through SALE_ORDER_ID SO806. It carries the price
            // 150000 and deposit 5000 that the list query must return.
            order.AddSaleOrderDetail(tran, Values("SALE_ORDER_D_ID", "SOD806", "SALE_ORDER_ID", "SO806", "CAR_CUST_ID", "C806", "SUB_SALE_ORDER_CODE", "XS806-1",
                "CAR_CONFIG_ID", "CC806", "CAR_COLOR_ID", "CL806", "CAR_INCOLOR_ID", "IC806", "FACT_PRICE", "150000", "PRE_DESPOIST", "5000", "SALE_ORDER_STATE", "01",
                "ABNORMAL_TYPE", "0", "PRE_DELIVER_DATE", "2024-03-20", "SALE_DLR_ID", "D806", "CAR_BRAND_CODE", "1", "USER_ID", "U001", "IS_ENABLE", "1"));
            // The commit is needed because QuerySaleOrder and QuerySaleOrderD take no transaction
            // and would not see uncommitted rows.
            tran.Commit();
            try
            {
                // The list query filters by dealer and by a one-day date range, and it returns its
                // table under StaticConstant.DT_RESULT.
                DataTable page = (DataTable)order.QuerySaleOrder(Values("DLR_ID", "D806", "SALE_ORDER_DATE_START", "2024-03-05", "SALE_ORDER_DATE_END", "2024-03-05"))[StaticConstant.DT_RESULT];
                DataRow row = Assert.Single(page.Rows.Cast<DataRow>());
                // SALE_ORDER_DATE comes back as the text "2024-03-05 00:00:00", so the query
                // formats the date rather than returning a DateTime. The prices come back as
                // decimals.
                Assert.Equal(new object[] { "SOD806", "XS806", "XS806-1", 150000m, 5000m, "2024-03-05 00:00:00" },
                    new[] { row["SALE_ORDER_D_ID"], row["SALE_ORDER_CODE"], row["SUB_SALE_ORDER_CODE"], row["FACT_PRICE"], row["PRE_DESPOIST"], row["SALE_ORDER_DATE"] });
                // Querying lines by header id returns the header's SALE_TYPE_ID on the line row,
                // so the line query joins the header.
                Assert.Equal("1", Assert.Single(order.QuerySaleOrderD(Values("SALE_ORDER_ID", "SO806")).Rows.Cast<DataRow>())["SALE_TYPE_ID"]);
            }
            finally
            {
                // Deleting both tables by sale_order_id removes the header and its line whatever
                // the assertions did.
                DBVairable.UpdateDataByVairable("delete from t_ve_bu_sale_order where sale_order_id = 'SO806'; delete from t_ve_bu_sale_order_d where sale_order_id = 'SO806'", new Dictionary<string, string>(), "");
            }
        }

        /// <summary>
        /// Builds a big-customer order on a seeded sale order of type '4' and checks the joined
        /// summary row. All writes share one transaction that is rolled back in finally.
        /// </summary>
        [Fact]
        public void BigCustomerOrderIsAddedWithItsLineAndListedWithItsSaleOrder()
        {
            DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                // The seed supplies the sale order, its line, the customer name, the intent link
                // and the car config row. The summary query joins these to fill SALE_ORDER_CODE
                // and CUST_NAME.
                Gateway.Default.FromCustomSql(@"insert into t_ve_bu_sale_order (sale_order_id, sale_order_code, sale_type_id, buy_cust_id, is_enable) values ('SO807', 'XS807', '4', 'C807', '1');
                    insert into t_ve_bu_sale_order_d (sale_order_d_id, sale_order_id, sub_sale_order_code, car_config_id, car_color_id, car_incolor_id, sale_dlr_id, fact_price)
                    values ('SOD807', 'SO807', 'XS807-1', 'CC807', 'CL807', 'IC807', 'HOST', 150000);
                    insert into t_mdm_dlr_cust_info (dlr_cust_no, cust_name) values ('C807', '某集团');
                    insert into t_mdm_dlr_cust_intent (intent_cust_no, dlr_cust_no) values ('I807', 'C807');
                    insert into v_ve_base_cartypeconfigcolor (car_config_id, car_color_id, car_incolor_id, car_brand_code, car_config_code) values ('CC807', 'CL807', 'IC807', 'NISSAN', 'CODE807')")
                    .SetTransaction(tran).ExecuteNonQuery();
                DBigCustOrder orders = new DBigCustOrder();
                // DBigCustOrder takes the dictionary first and the transaction second. A mortgage
                // of 120000 over 24 times leads to the monthly fee checked below.
                orders.AddBigCustOrder(Values("VIP_ORDER_ID", "VO807", "PAY_TYPE", "2", "MORTGAGE_FEE", "120000", "MORTGAGE_TIMES", "24", "EXPECT_DELIVERY_DATE", "2024-04-01",
                    "PRICE", "150000", "OTHER_ITEM_1", "上牌", "OTHER_SUM_1", "500", "ORDER_EMP_ID", "E001", "USER_ID", "U001"), tran);
                orders.AddBigCustOrderD(Values("VIP_ORDER_D_ID", "VOD807", "VIP_ORDER_ID", "VO807", "SALE_ORDER_D_ID", "SOD807", "DELIVERY_QTY", "1", "CAR_BRAND_CODE", "NISSAN",
                    "VIP_ORDER_D_CODE", "VC807", "USER_ID", "U001"), tran);
                // QueryBigCustOrderInfo takes the transaction first. It finds the order through
                // the line id VOD807, which points at sale line SOD807.
                DataRow row = Assert.Single(orders.QueryBigCustOrderInfo(tran, Values("VIP_ORDER_D_ID", "VOD807")).Rows.Cast<DataRow>());
                // MONTFEE is 120000 / 24 = 5000. VIP_ORDER_STATUS "A" is set by the add. The
                // dealer short name and employee name are looked up for HOST and E001 in rows this
                // test does not insert, so they depend on data already in the database.
                Assert.Equal(new object[] { "XS807", "某集团", "乘用车公司", "系统管理员", "A", 24m, 500m, 5000m },
                    new[] { row["SALE_ORDER_CODE"], row["CUST_NAME"], row["DLR_SHORT_NAME"], row["ORDER_EMP_NAME"], row["VIP_ORDER_STATUS"], row["MORTGAGE_TIMES"], row["OTHER_SUM_1"], row["MONTFEE"] });
            }
            finally
            {
                tran.Rollback();
            }
        }

        /// <summary>
        /// Rejecting a big-customer order must fail when the line stamp is stale, even though the
        /// header stamp matches.
        /// </summary>
        [Fact]
        public void BigCustomerOrderRejectWithAStaleStampIsRefused()
        {
            DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                Gateway.Default.FromCustomSql(@"insert into t_ve_bu_sale_order (sale_order_id, sale_order_code, sale_type_id, update_control_id) values ('SO808', 'XS808', '4', 'KM');
                    insert into t_ve_bu_sale_order_d (sale_order_d_id, sale_order_id, sale_order_state, update_control_id) values ('SOD808', 'SO808', '01', 'KD')").SetTransaction(tran).ExecuteNonQuery();
                // The header stamp KM matches the seed but the line stamp "OLD" does not.
                // Assert.Throws<Exception> passes only for exactly System.Exception, not a
                // subclass, so this call throws a plain Exception rather than
                // ConcurrencyException.
                Assert.Throws<Exception>(() => new DBigCustOrder().PVBigCustOrderReject(Values("SALE_ORDER_ID", "SO808", "USER_ID", "U001",
                    "UPDATE_CONTROL_ID_SALE_M", "KM", "UPDATE_CONTROL_ID_SALE_D", "OLD"), tran));
            }
            finally
            {
                tran.Rollback();
            }
        }

        /// <summary>
        /// Only authorizations whose data square row has the requested status are listed.
        /// </summary>
        [Fact]
        public void BigCustomerAuthorizationsAreFilteredBySquareStatus()
        {
            // AC808 has square status '1' and AC809 has '0'. Both belong to dealer HOST and are
            // enabled, so the status is the only difference between them.
            DBVairable.UpdateDataByVairable(@"insert into t_ve_bu_bc_authorization (authorization_id, authorization_code, dlr_id, is_enable, created_date) values ('AU808', 'AC808', 'HOST', '1', SYSDATE), ('AU809', 'AC809', 'HOST', '1', SYSDATE);
                insert into t_ve_bu_bc_data_square (data_square_id, authorization_code, bc_square_status) values ('DS808', 'AC808', '1'), ('DS809', 'AC809', '0')", new Dictionary<string, string>(), "");
            try
            {
                // Filtering on SQUARE_BC_SQUARE_STATUS "1" must leave only AC808.
                DataTable page = (DataTable)new DAuthorization().QueryAuthorizationAPPLY(Values("DLR_ID", "HOST", "SQUARE_BC_SQUARE_STATUS", "1"))[StaticConstant.DT_RESULT];
                Assert.Equal("AC808", Assert.Single(page.Rows.Cast<DataRow>())["AUTHORIZATION_CODE"]);
            }
            finally
            {
                DBVairable.UpdateDataByVairable("delete from t_ve_bu_bc_authorization where authorization_id in ('AU808', 'AU809'); delete from t_ve_bu_bc_data_square where data_square_id in ('DS808', 'DS809')", new Dictionary<string, string>(), "");
            }
        }

        /// <summary>
        /// relation_dlr holds a comma-separated list of dealer ids, and a dealer must match a whole
        /// entry, not part of one.
        /// </summary>
        [Fact]
        public void BigCustomerAuthorizationsOfARelatedDealerAreThoseListingItsWholeId()
        {
            // 'D760,Y76' contains the text D76 only inside D760, while 'Y76,D76' lists D76 as a
            // whole entry.
            Execute("insert into t_ve_bu_bc_authorization (authorization_id, authorization_code, dlr_id, relation_dlr, is_enable, created_date) values ('AU76A', 'AC76A', 'HOST', 'D760,Y76', '1', SYSDATE), ('AU76B', 'AC76B', 'HOST', 'Y76,D76', '1', SYSDATE)");
            try
            {
                // With QUERY "1" the filter uses QUERY_DLR_ID against the related dealers. Only
                // AC76B lists D76 whole, so it is the single row returned.
                DataTable page = (DataTable)new DAuthorization().QueryAuthorizationAPPLY(Values("QUERY", "1", "QUERY_DLR_ID", "D76"))[StaticConstant.DT_RESULT];
                Assert.Equal("AC76B", Assert.Single(page.Rows.Cast<DataRow>())["AUTHORIZATION_CODE"]);
            }
            finally
            {
                Execute("delete from t_ve_bu_bc_authorization where authorization_id in ('AU76A', 'AU76B')");
            }
        }

        /// <summary>
        /// The policy report must accept a dealer list of exactly one thousand ids and still match
        /// the last one.
        /// </summary>
        [Fact]
        public void BigCustomerPolicyReportTakesAThousandDealers()
        {
            DBVairable.UpdateDataByVairable(@"insert into t_ve_bu_bc_dlr_policy (dlr_policy_id, authorization_code, dlr_id, bc_apply_status, is_enable) values ('DP808', 'AC808', 'D0999', '6', '1');
                insert into t_ve_bu_bc_dlr_policy_d (dlr_policy_d_id, dlr_policy_id, basic_policy_id, is_enable) values ('DPD808', 'DP808', 'BP808', '1')", new Dictionary<string, string>(), "");
            try
            {
                // This builds 1000 quoted ids from 'D0000' to 'D0999'; for example i = 7 gives
                // 'D0007'. The seeded policy belongs to D0999, the last entry, so a list that was
                // cut short would miss it.
                string dealers = string.Join(",", Enumerable.Range(0, 1000).Select(i => "'D" + i.ToString("0000") + "'"));
                DataTable report = new DBCPolicy().QueryDLRPolicyReport(Values("DLR_ID", dealers, "AUTHORIZATION_CODE_LIST", "AC808"));
                // The report joins the policy header to its detail, so the detail's
                // BASIC_POLICY_ID BP808 appears on the single row.
                Assert.Equal("BP808", Assert.Single(report.Rows.Cast<DataRow>())["BASIC_POLICY_ID"]);
            }
            finally
            {
                DBVairable.UpdateDataByVairable("delete from t_ve_bu_bc_dlr_policy where dlr_policy_id = 'DP808'; delete from t_ve_bu_bc_dlr_policy_d where dlr_policy_d_id = 'DPD808'", new Dictionary<string, string>(), "");
            }
        }

        /// <summary>
        /// A sale order log entry is written and read back in the same transaction.
        /// </summary>
        [Fact]
        public void SaleOrderChangeIsLoggedAndListed()
        {
            DSaleOrderLog log = new DSaleOrderLog();
            DbTransaction tran = Gateway.Default.BeginTransaction();
            log.AddSaleOrderLog(tran, Values("#SALE_ORDER_D_ID#", "SOD802", "#SALE_ORDER_CODE#", "SO802", "#SUB_SALE_ORDER_CODE#", "SO802-1", "#OPERATE_TYPE#", "2",
                "#BUY_CUST_ID#", "C802", "#DLR_ID#", "D802", "#CAR_BRAND_CODE#", "1", "#USER_ID#", "U001"));
            // The read happens before the commit on the same transaction, so it sees the
            // uncommitted row.
            DataTable dt = log.QuerySaleOrderLog(tran, Values("#SALE_ORDER_D_ID#", "SOD802"));
            tran.Commit();
            // The cleanup runs before the assertions, so the log row is removed even if an
            // assertion fails.
            DBVairable.UpdateDataByVairable("delete from t_ve_bu_sale_order_log where sale_order_d_id = 'SOD802'", new Dictionary<string, string>(), "");
            DataRow row = Assert.Single(dt.Rows.Cast<DataRow>());
            // OPERATOR comes back as the USER_ID that was passed to the add.
            Assert.Equal(new object[] { "SO802-1", "2", "U001" }, new[] { row["SUB_SALE_ORDER_CODE"], row["OPERATE_TYPE"], row["OPERATOR"] });
        }

        /// <summary>
        /// Favour, purchase requirement and month plan status updates succeed only with the stamp
        /// that was read. A repeated audit with the old stamp is refused.
        /// </summary>
        [Fact]
        public void FavourRequirementAndMonthPlanStatesMoveOnOnlyFromTheStampRead()
        {
            // Each of the three rows starts with its own stamp (KF, KR, KM) and a starting state
            // that the updates must move on.
            DBVairable.UpdateDataByVairable(@"insert into t_ve_bu_sale_order_favo (sale_order_favo_id, favo_state, update_control_id) values ('FV801', '0', 'KF');
                insert into t_ve_bu_pur_require (month_plan_id, demand_state, update_control_id) values ('PR801', '1', 'KR');
                insert into t_ve_bu_month_plan (month_plan_id, plan_status, update_control_id) values ('MP801', '1', 'KM')", new Dictionary<string, string>(), "");
            DbTransaction tran = Gateway.Default.BeginTransaction();
            // UpdateSaleOrderFavoStatus returns the string "1" here after it sets the state and
            // the audit employee.
            Assert.Equal("1", new DSaleOrderFavo().UpdateSaleOrderFavoStatus(tran, Values("#SALE_ORDER_FAVO_ID#", "FV801", "#FAVO_STATE#", "1", "#AUDIT_EMP_ID#", "E801", "#UPDATE_CONTROL_ID#", "KF")));
            // The requirement update takes no target state, yet demand_state moves from '1' to
            // '2', so the method sets the next state itself.
            new DPurRequireOrder().UpdatePurRequireOrderStatus(tran, Values("#MONTH_PLAN_ID#", "PR801", "#USER_ID#", "U001", "#UPDATE_CONTROL_ID#", "KR"));
            new DPurMonthPlan().PVAuditMonthPlanOrder(tran, Values("#MONTH_PLAN_ID#", "MP801", "#USER_ID#", "U001", "#UPDATE_CONTROL_ID#", "KM"));
            // a second audit with the stamp read before the first is refused
            Assert.Throws<ConcurrencyException>(() => new DPurMonthPlan().PVAuditMonthPlanOrder(tran, Values("#MONTH_PLAN_ID#", "MP801", "#USER_ID#", "U001", "#UPDATE_CONTROL_ID#", "KM")));
            // The refused second audit leaves the first one in place, so the commit stores all
            // three changes.
            tran.Commit();
            // Each table contributes one row, so the comma join yields a single row, and its
            // ItemArray follows the select list order.
            DataRow row = Query(@"select f.favo_state, f.audit_emp_id, r.demand_state, m.plan_status from t_ve_bu_sale_order_favo f, t_ve_bu_pur_require r, t_ve_bu_month_plan m
                where f.sale_order_favo_id = 'FV801' and r.month_plan_id = 'PR801' and m.month_plan_id = 'MP801'").Rows[0];
            Assert.Equal(new object[] { "1", "E801", "2", "2" }, row.ItemArray);
        }

        /// <summary>
        /// Saving an import summary writes one header and one line per purchase line given, and
        /// returns the generated id and number.
        /// </summary>
        [Fact]
        public void ImportCarSummaryIsSavedWithALinePerPurchaseLine()
        {
            // The column name is wrapped in '#' because the detail rows are read with the same key
            // form as the scalar fields.
            DataTable lines = new DataTable();
            lines.Columns.Add("#PUR_ORDER_D_ID#");
            lines.Rows.Add("POD801");
            lines.Rows.Add("POD802");
            DbTransaction tran = Gateway.Default.BeginTransaction();
            // The result dictionary carries #TOTAL_ID# and #TOTAL_NO#, which AddImportTotalOrder
            // generates. The test reads them rather than choosing them.
            IDictionary<string, object> result = new DImportTotalOrder().AddImportTotalOrder(tran, new Dictionary<string, object> { { "#DLR_ID#", "D803" }, { "#USER_ID#", "U001" }, { "#dtDetail#", lines } });
            tran.Commit();
            string id = result["#TOTAL_ID#"].ToString();
            DataTable saved = Query("select o.total_no, o.total_qty, d.pur_order_d_id from t_ve_bu_import_total_order o join t_ve_bu_import_total_order_d d on d.total_id = o.total_id where o.total_id = '" + id + "' order by d.pur_order_d_id");
            Assert.Equal(new object[] { "POD801", "POD802" }, saved.Rows.Cast<DataRow>().Select(r => r["PUR_ORDER_D_ID"]).ToArray());
            // TOTAL_QTY is 2, the number of rows in the detail table. The stored TOTAL_NO must
            // equal the number returned to the caller.
            Assert.Equal(new object[] { result["#TOTAL_NO#"], 2m }, new[] { saved.Rows[0]["TOTAL_NO"], saved.Rows[0]["TOTAL_QTY"] });
        }

        /// <summary>
        /// A line update flagged as coming from the app stores its new advice price, and lines can
        /// then be found by id or by state.
        /// </summary>
        [Fact]
        public void SaleOrderLineIsSavedFromTheAppAndReadByItsIdOrState()
        {
            // SOD811 is in state '01' and SOD812 in state '02', both under SO811. Each has its own
            // stamp.
            DBVairable.UpdateDataByVairable(@"insert into t_ve_bu_sale_order (sale_order_id, sale_type_id, is_enable) values ('SO811', '1', '1');
                insert into t_ve_bu_sale_order_d (sale_order_d_id, sale_order_id, sub_sale_order_code, sale_order_state, update_control_id)
                values ('SOD811', 'SO811', 'XS811-1', '01', 'K811'), ('SOD812', 'SO811', 'XS811-2', '02', 'K812')", new Dictionary<string, string>(), "");
            try
            {
                DSaleOrder order = new DSaleOrder();
                DbTransaction tran = Gateway.Default.BeginTransaction();
                // StaticConstant.PARA_APP_FLAG "1" selects the app path. The line stamp goes under
                // UPDATE_CONTROL_ID_DETAIL, and K811 matches the seed.
                order.UpdateSaleOrderDetail(tran, Values(StaticConstant.PARA_APP_FLAG, "1", "SALE_ORDER_ID", "SO811", "SALE_ORDER_D_ID", "SOD811", "SUB_SALE_ORDER_CODE", "XS811-1",
                    "UPDATE_CONTROL_ID_DETAIL", "K811", "FACT_PRICE", "150000", "ADVICE_PRICE", "160000", "SALE_ORDER_STATE", "01", "USER_ID", "U001"));
                tran.Commit();
                Assert.Equal(160000m, Assert.Single(order.QuerySaleOrderD(Values("SALE_ORDER_D_ID", "SOD811")).Rows.Cast<DataRow>())["ADVICE_PRICE"]);
                // A state query can return lines of other orders already in the database, so the
                // result is narrowed to SO811 before expecting only XS811-2.
                Assert.Equal(new object[] { "XS811-2" }, order.QuerySaleOrderD(Values("SALE_ORDER_STATE", "02")).Rows.Cast<DataRow>()
                    .Where(r => "SO811".Equals(r["SALE_ORDER_ID"])).Select(r => r["SUB_SALE_ORDER_CODE"]).ToArray());
            }
            finally
            {
                DBVairable.UpdateDataByVairable("delete from t_ve_bu_sale_order where sale_order_id = 'SO811'; delete from t_ve_bu_sale_order_d where sale_order_id = 'SO811'", new Dictionary<string, string>(), "");
            }
        }

        /// <summary>
        /// Saving a delivery order with a shorter item list disables the items that are no longer
        /// listed and keeps the others enabled.
        /// </summary>
        [Fact]
        public void DeliveryOrderSaveDisablesOnlyTheItemsTheUserRemoved()
        {
            DBVairable.UpdateDataByVairable(@"insert into t_ve_bu_delivery_order (delivery_order_id, sale_order_d_id, is_enable, update_control_id) values ('DO813', 'SOD813', '1', 'K813');
                insert into t_ve_bu_delivery_order_d (delivery_order_d_id, delivery_order_id, delivery_item_code, is_choose, is_enable, update_control_id)
                values ('DOD813', 'DO813', 'A', '1', '1', 'KA'), ('DOD814', 'DO813', 'B', '1', '1', 'KB')", new Dictionary<string, string>(), "");
            try
            {
                // Only item A is submitted, with its stamp KA. Item B was dropped by the user.
                DataTable items = new DataTable { Columns = { "DELIVERY_ORDER_D_ID", "UPDATE_CONTROL_ID", "DELIVERY_ITEM_CODE", "IS_CHOOSE" }, Rows = { new object[] { "DOD813", "KA", "A", "1" } } };
                DbTransaction tran = Gateway.Default.BeginTransaction();
                // A Dictionary<string, object> is used because DT_ORDER_D must hold the DataTable
                // itself.
                new DSaleOrder().UpdateDeliveryOrder(tran, new Dictionary<string, object> { { "DELIVERY_ORDER_ID", "DO813" }, { "UPDATE_CONTROL_ID", "K813" }, { "SALE_ORDER_D_ID", "SOD813" },
                    { "DLR_ID", "D813" }, { "CAR_BRAND_CODE", "1" }, { "USER_ID", "U001" }, { "DT_ORDER_D", items } });
                tran.Commit();
                DataTable saved = Query("select delivery_item_code, is_enable from t_ve_bu_delivery_order_d where delivery_order_id = 'DO813' order by delivery_item_code");
                // Ordered by item code, A stays '1' and B becomes '0'. B's row is disabled, not
                // deleted.
                Assert.Equal(new object[] { "1", "0" }, saved.Rows.Cast<DataRow>().Select(r => r["IS_ENABLE"]).ToArray());
            }
            finally
            {
                DBVairable.UpdateDataByVairable("delete from t_ve_bu_delivery_order where delivery_order_id = 'DO813'; delete from t_ve_bu_delivery_order_d where delivery_order_id = 'DO813'", new Dictionary<string, string>(), "");
            }
        }

        /// <summary>
        /// Recomputing the agent due amount sums only the item prices whose is_enable is '1'.
        /// </summary>
        [Fact]
        public void AgentDueAmountSumsOnlyTheEnabledItems()
        {
            // The header says 500, but only SP at 300 is enabled; JC at 200 is disabled.
            DBVairable.UpdateDataByVairable(@"insert into t_ve_bu_sale_order_agent (sale_order_agent_id, sale_order_d_id, agent_due_amount, is_enable) values ('AG815', 'SOD815', 500, '1');
                insert into t_ve_bu_sale_order_agent_d (sale_order_agent_d_id, sale_order_agent_id, agent_item_code, agent_item_price, is_enable)
                values ('AGD815', 'AG815', 'SP', 300, '1'), ('AGD816', 'AG815', 'JC', 200, '0')", new Dictionary<string, string>(), "");
            try
            {
                DbTransaction tran = Gateway.Default.BeginTransaction();
                new DSaleOrder().UpdateAgentPrice(tran, Values("SALE_ORDER_D_ID", "SOD815", "SALE_ORDER_AGENT_ID", "AG815"));
                tran.Commit();
                // After the recalculation the due amount is 300, so the disabled 200 was left out.
                Assert.Equal(300m, Query("select agent_due_amount from t_ve_bu_sale_order_agent where sale_order_agent_id = 'AG815'").Rows[0][0]);
            }
            finally
            {
                DBVairable.UpdateDataByVairable("delete from t_ve_bu_sale_order_agent where sale_order_agent_id = 'AG815'; delete from t_ve_bu_sale_order_agent_d where sale_order_agent_id = 'AG815'", new Dictionary<string, string>(), "");
            }
        }

        /// <summary>
        /// A dealer row whose online_flag is '2' is reported as using the new system.
        /// </summary>
        [Fact]
        public void DealerOnlineInTheNewSystemIsRecognised()
        {
            DBVairable.UpdateDataByVairable("insert into t_mdm_org_dlr (dlr_id, online_flag) values ('D818', '2')", new Dictionary<string, string>(), "");
            try
            {
                Assert.True(new DSaleOrder().IsDLRUseNewSys("D818"));
            }
            finally
            {
                DBVairable.UpdateDataByVairable("delete from t_mdm_org_dlr where dlr_id = 'D818'", new Dictionary<string, string>(), "");
            }
        }

        /// <summary>
        /// Adding a car owner generates CAR_OWNER_ID and writes it back into the caller's
        /// dictionary.
        /// </summary>
        [Fact]
        public void CarOwnerIsStoredUnderTheIdLeftToTheCaller()
        {
            // The dictionary has no CAR_OWNER_ID before the call. Reading owner["CAR_OWNER_ID"]
            // afterwards would throw KeyNotFoundException if the add had not stored it there.
            Dictionary<string, string> owner = Values("DLR_CUST_NO", "C819", "VIN", "VIN819", "CAR_ID", "CAR819", "CAR_BRAND_CODE", "1", "USER_ID", "U001");
            DbTransaction tran = Gateway.Default.BeginTransaction();
            new DSaleOrder().AddCarOwnerForDelivey(tran, owner);
            tran.Commit();
            DataTable saved = Query("select vin from t_mdm_dlr_carowner_cust where car_owner_id = '" + owner["CAR_OWNER_ID"] + "'");
            // The row is deleted by VIN before the assertion, so the cleanup does not depend on
            // the result.
            DBVairable.UpdateDataByVairable("delete from t_mdm_dlr_carowner_cust where vin = 'VIN819'", new Dictionary<string, string>(), "");
            Assert.Equal("VIN819", Assert.Single(saved.Rows.Cast<DataRow>())[0]);
        }

        /// <summary>
        /// A line whose contract price and loan fee are both fully received is labelled as paid in
        /// full by both the list and the print queries.
        /// </summary>
        [Fact]
        public void ContractPaidInFullWithItsLoanFeeIsListedAndPrintedAsPaid()
        {
            // The contract price is 100000 with 100000 received, and the loan poundage is 1000
            // with 1000 received, so nothing is outstanding.
            DBVairable.UpdateDataByVairable(@"insert into t_ve_bu_sale_order (sale_order_id, sale_order_code, sale_type_id, is_enable) values ('SO820', 'XS820', '1', '1');
                insert into t_ve_bu_sale_order_d (sale_order_d_id, sale_order_id, sale_order_state, contract_price, rece_contract_price, loan_poundage, received_loan_poundage, is_enable)
                values ('SOD820', 'SO820', '02', 100000, 100000, 1000, 1000, '1')", new Dictionary<string, string>(), "");
            try
            {
                DSaleOrder order = new DSaleOrder();
                // The list query is keyed by header id and the print query by line id. Both filter
                // on RECEIVED_STATE "1" and must give the same label.
                DataTable listed = (DataTable)order.QuerySaleContractDetail(Values("SALE_ORDER_ID", "SO820", "RECEIVED_STATE", "1", "SALE_TYPE_ID", ""))[StaticConstant.DT_RESULT];
                Assert.Equal("收完款", Assert.Single(listed.Rows.Cast<DataRow>())["RECEIVED_STATE_CN"]);
                DataTable printed = (DataTable)order.QuerySaleContractDetailByPrint(Values("SALE_ORDER_D_ID", "SOD820", "RECEIVED_STATE", "1", "SALE_TYPE_ID", ""))[StaticConstant.DT_RESULT];
                Assert.Equal("收完款", Assert.Single(printed.Rows.Cast<DataRow>())["RECEIVED_STATE_CN"]);
            }
            finally
            {
                DBVairable.UpdateDataByVairable("delete from t_ve_bu_sale_order where sale_order_id = 'SO820'; delete from t_ve_bu_sale_order_d where sale_order_id = 'SO820'", new Dictionary<string, string>(), "");
            }
        }

        /// <summary>
        /// The charge items of a sale line carry the accessory return amount recorded for that
        /// line.
        /// </summary>
        [Fact]
        public void ChargeItemsCarryTheAccessoryReturnOfTheLine()
        {
            // No header row is inserted for SOB32, so the charge-item query returns the line
            // without needing its sale order.
            DBVairable.UpdateDataByVairable(@"insert into t_ve_bu_sale_order_d (sale_order_d_id, sale_order_id, fact_price, is_enable) values ('SODB32', 'SOB32', 100000, '1');
                insert into t_ve_bu_sale_acce_return (sale_order_d_id, return_amount, is_enable) values ('SODB32', 800, '1')", new Dictionary<string, string>(), "");
            try
            {
                // The query takes a transaction, which the InTransaction helper supplies, and the
                // table it returns is passed back out.
                DataTable items = InTransaction(tran => new DSaleOrder().QuerySaleOrderChargeItems(tran, Values("SALE_ORDER_D_ID", "SODB32")));
                Assert.Equal(800m, Assert.Single(items.Rows.Cast<DataRow>())["RETURN_AMOUNT"]);
            }
            finally
            {
                DBVairable.UpdateDataByVairable("delete from t_ve_bu_sale_order_d where sale_order_d_id = 'SODB32'; delete from t_ve_bu_sale_acce_return where sale_order_d_id = 'SODB32'", new Dictionary<string, string>(), "");
            }
        }

        /// <summary>
        /// A line in state '01' with no VIN and nothing received can be restocked and refunded.
        /// </summary>
        [Fact]
        public void OrderLineWithoutAVinAndNothingReceivedCanBeRestockedAndRefunded()
        {
            // The return order SRB46 points at the line. The line has no VIN, and no stock row is
            // seeded.
            DBVairable.UpdateDataByVairable(@"insert into t_ve_bu_sale_order (sale_order_id, dlr_id) values ('SOB46', 'DB46');
                insert into t_ve_bu_sale_order_d (sale_order_d_id, sale_order_id, sale_order_state) values ('SODB46', 'SOB46', '01');
                insert into t_ve_bu_sale_return_order (sale_order_retrun_id, sale_order_d_id, return_state) values ('SRB46', 'SODB46', '1')", new Dictionary<string, string>(), "");
            try
            {
                // a big customer's line before quoting has no VIN, so no stock row to look at
                Assert.True(InTransaction(tran => new DSaleReturn().CanReinstoreAndRefund(tran, Values("SALE_ORDER_D_ID", "SODB46"))));
            }
            finally
            {
                DBVairable.UpdateDataByVairable(@"delete from t_ve_bu_sale_order where sale_order_id = 'SOB46'; delete from t_ve_bu_sale_order_d where sale_order_d_id = 'SODB46';
                    delete from t_ve_bu_sale_return_order where sale_order_retrun_id = 'SRB46'", new Dictionary<string, string>(), "");
            }
        }

        /// <summary>
        /// The latest-authorization count includes a dealer only where relation_dlr lists its whole
        /// id.
        /// </summary>
        [Fact]
        public void LatestAuthorizationsCountADealerOnlyWhereItsWholeIdIsRelated()
        {
            // 'DB750,YB75' contains DB75 only inside DB750, while 'YB75,DB75' lists it whole. Both
            // are enabled with status '3'.
            Execute("insert into t_ve_bu_bc_authorization (authorization_id, dlr_id, relation_dlr, is_enable, bc_apply_status, apply_date) values ('AUB75A', 'XB75', 'DB750,YB75', '1', '3', sysdate), ('AUB75B', 'XB75', 'YB75,DB75', '1', '3', sysdate)");
            try
            {
                // Only AUB75B counts, so the result is 1.
                Assert.Equal(1, new DSaleAttention().QueryLatestAuthorizationCount(Values("DLR_ID", "DB75")));
            }
            finally
            {
                Execute("delete from t_ve_bu_bc_authorization where authorization_id in ('AUB75A', 'AUB75B')");
            }
        }

        /// <summary>
        /// Updating an invoice application line stores the status passed in and also disables the
        /// line.
        /// </summary>
        [Fact]
        public void CancelledInvoiceApplicationLineTakesTheStatusGiven()
        {
            DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                // The line is seeded with status '20' and enabled, inside the transaction that is
                // rolled back in finally.
                Gateway.Default.FromCustomSql("insert into t_ve_bu_inv_apply_d (inv_apply_d_id, invoice_apply_status, is_enable) values ('IDB76', '20', '1')").SetTransaction(tran).ExecuteNonQuery();
                // The status 88 is taken from the caller, not computed by the method.
                new DPurReturnOrder().UpdateINVApplyStatus(tran, Values("INV_APPLY_D_ID", "IDB76", "INVOICE_APPLY_STATUS", "88", "USER_ID", "U001"));
                // Reading on the same transaction sees the update: the status is "88" and
                // is_enable has been set to "0".
                Assert.Equal(new object[] { "88", "0" }, Gateway.Default.FromCustomSql("select invoice_apply_status, is_enable from t_ve_bu_inv_apply_d where inv_apply_d_id = 'IDB76'").SetTransaction(tran).ToDataSet().Tables[0].Rows[0].ItemArray);
            }
            finally
            {
                tran.Rollback();
            }
        }
    }
}
