using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Vehicle.Bill;
using EVRILIO.DataAccess.Vehicle.Car;
using EVRILIO.DataAccess.Vehicle.Customer;
using EVRILIO.DataAccess.Vehicle.Finance;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.Examples
{
    /// <summary>006: one job of each group (Bill, Car, Customer, Finance) for the dealer HOST, in the transactions and request dictionaries they take.</summary>
    public static class VehicleDataExample
    {
        public static void Run()
        {
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            DbTransaction tran = Gateway.Default.BeginTransaction();

            // Bill (plain keys): a sale order with two lines, then the dealer's orders of today a page of one line at a time.
            DSaleOrder order = new DSaleOrder();
            order.AddSaleOrder(tran, Values("SALE_ORDER_ID", "SO1", "SALE_ORDER_CODE", "XS0001", "SALE_TYPE_ID", "1", "BUY_CUST_ID", "C1", "CUST_INTENT_ID", "I1",
                "CA_EMP_ID", "E001", "BUY_MODLE_ID", "1", "CAR_BRAND_CODE", "NISSAN", "DLR_ID", "HOST", "SALE_ORDER_DATE", today, "USER_ID", "U001", "IS_ENABLE", "1"));
            foreach (string[] line in new[] { new[] { "1", "158000" }, new[] { "2", "172000" } })
                order.AddSaleOrderDetail(tran, Values("SALE_ORDER_D_ID", "SOD" + line[0], "SALE_ORDER_ID", "SO1", "CAR_CUST_ID", "C1", "SUB_SALE_ORDER_CODE", "XS0001-" + line[0],
                    "CAR_CONFIG_ID", "CC1", "CAR_COLOR_ID", "CL1", "CAR_INCOLOR_ID", "IC1", "FACT_PRICE", line[1], "PRE_DESPOIST", "5000", "SALE_ORDER_STATE", "01",
                    "ABNORMAL_TYPE", "0", "PRE_DELIVER_DATE", today, "SALE_DLR_ID", "HOST", "CAR_BRAND_CODE", "NISSAN", "USER_ID", "U001", "IS_ENABLE", "1"));
            tran.Commit();
            IDictionary<string, object> page = order.QuerySaleOrder(Values("DLR_ID", "HOST", "SALE_ORDER_DATE_START", today, "SALE_ORDER_DATE_END", today,
                StaticConstant.PAGE_NO, "2", StaticConstant.PAGE_NUM, "1"));
            Console.WriteLine("sale orders of HOST today: " + page["TOTAL_COUNT"] + " lines, page 2 of " + page["TOTAL_PAGE"] + ":");
            foreach (DataRow row in ((DataTable)page[StaticConstant.DT_RESULT]).Rows)
                Console.WriteLine("  " + row["SUB_SALE_ORDER_CODE"] + " price " + row["FACT_PRICE"] + " deposit " + row["PRE_DESPOIST"] + " on " + row["SALE_ORDER_DATE"]);

            // Car (plain keys): three cars of HOST, two in stock (DS001), one of them stocked 20 days ago; the stock totalled, then only this week's.
            foreach (string[] car in new[] { new[] { "CAR1", "DS001", "2" }, new[] { "CAR2", "DS001", "20" }, new[] { "CAR3", "PM910", "0" } })
                DBVairable.UpdateDataByVairable("insert into t_mdm_dlr_car_store (car_store_id, car_id, vin, dlr_id, move_state, last_in_dlrstock_date)"
                    + " values (:CAR_ID, :CAR_ID, :VIN, 'HOST', :MOVE_STATE, to_date(:IN_DATE, 'YYYY-MM-DD'));"
                    + " insert into t_mdm_dlr_car (vin, car_id, dlr_id, car_brand_code) values (:VIN, :CAR_ID, 'HOST', 'NISSAN')",
                    new Dictionary<string, string> { { "CAR_ID", car[0] }, { "VIN", "LGBH52E0" + car[0] }, { "MOVE_STATE", car[1] },
                        { "IN_DATE", DateTime.Today.AddDays(-int.Parse(car[2])).ToString("yyyy-MM-dd") } }, "");
            DDlrCar cars = new DDlrCar();
            tran = Gateway.Default.BeginTransaction();
            foreach (string since in new[] { "", DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd") })
                foreach (DataRow row in cars.QueryDlrCarTotalStore(tran, Values("DLR_ID", "HOST", "CAR_BRAND_CODE", "NISSAN", "MOVE_STATE_LIST", "'DS001'",
                    "LAST_IN_DLRSTOCK_DATE_BEGIN", since)).Rows)
                    Console.WriteLine("stock of HOST " + row["CAR_BRAND_CODE"] + (since == "" ? "" : " since " + since) + ": " + row["STORE_SUM"]);

            // Customer (#KEY# keys): a customer's guide results set, set again, and read back.
            DVisitCustomer visit = new DVisitCustomer();
            Dictionary<string, string> guide = Values("#SALING_GUID_ID#", "G1,G2,G3", "#INTENT_CUST_ID#", "I1", "#CAR_BRAND_CODE#", "NISSAN", "#DLR_ID#", "HOST",
                "#CREATOR#", "U001");
            visit.UpdateGuidResult(tran, guide);
            guide["#SALING_GUID_ID#"] = "G2,G4";
            visit.UpdateGuidResult(tran, guide);
            foreach (DataRow row in visit.QueryGuidResult(tran, Values("#INTENT_CUST_ID#", "I1", "#DLR_ID#", "HOST")).Rows)
                Console.WriteLine("guide result of I1: " + row["SALING_GUID_ID"] + " = " + row["GUID_RELUST"]);

            // Finance (plain keys): a prepayment account, its customer, and the customer's account read back.
            DDLRCustAccount accounts = new DDLRCustAccount();
            string id = accounts.AddCollectAccount(tran, Values("ACCOUNT_CODE", "YS0001", "ACCOUNT_TYPE", "1", "ACCOUNT_NAME", "张三预收款", "DLR_ID", "HOST",
                "CREATOR", "U001"));
            accounts.AddCollectCust(tran, Values("CUST_ID", "C1", "CUST_NAME", "张三", "CUST_CLASS", "0", "ACCOUNT_ID", id, "DLR_ID", "HOST", "CREATOR", "U001"));
            foreach (DataRow row in accounts.QueryCollectCust(tran, Values("CUST_ID", "C1")).Rows)
                Console.WriteLine("account of " + row["CUST_NAME"] + ": " + row["ACCOUNT_CODE"] + " " + row["ACCOUNT_NAME"] + ", balance " + row["ACCOUNT_BALANCE"]);
            tran.Commit();
        }

        /// <summary>A request dictionary as the screens pass it: the request's #UNIQUE_FLAG# and the given keys.</summary>
        static Dictionary<string, string> Values(params string[] pairs)
        {
            Dictionary<string, string> dic = new Dictionary<string, string> { { StaticConstant.UNIQUE_FLAG, Guid.NewGuid().ToString() } };
            for (int i = 0; i + 1 < pairs.Length; i += 2)
                dic[pairs[i]] = pairs[i + 1];
            return dic;
        }
    }
}
