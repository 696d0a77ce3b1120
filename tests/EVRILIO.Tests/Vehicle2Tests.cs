using System;
using System.Collections.Generic;
using EVRILIO.DataAccess.Vehicle.Bill;
using EVRILIO.DataAccess.Vehicle.Car;
using EVRILIO.DataAccess.Vehicle.Produce;
using EVRILIO.Tools;
using Xunit;

namespace EVRILIO.Tests
{
    /// <summary>
    /// Vehicle data access, group 2 (Bill, Car, Produce): the rules checked before the database is touched.
    /// </summary>
    public class Vehicle2Tests
    {
        [Fact]
        public void BillOrdersRefuseBadQuantitiesAndMissingKeys()
        {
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

            Assert.Equal("传入的参数投保金额为空！",
                Assert.Throws<DataAccessException>(() => new DSaleOrder().UpdateInsureSale(null,
                    new Dictionary<string, string> { { "INSURE_SALE_ORDER_ID", "1" } })).Message);
        }

        [Fact]
        public void CarSavesNameTheMissingRowKey()
        {
            var row = new Dictionary<string, string> { { "ROWNO", "3" }, { "CAR_ID", "C" }, { "USER_ID", "U" }, { "CAR_BRAND_CODE", "1" } };
            Assert.EndsWith("获取3行库存车ID失败！",
                Assert.Throws<DataAccessException>(() => new DHostCar().SaveDiscardSet(null, row)).Message);
            Assert.Equal("数据库事务不能为空",
                Assert.Throws<DataAccessException>(() => new DDlrCar().UpdateDlrCarStoreForMoverStore(null, row)).Message);
        }

        [Fact]
        public void ProducePlanImportNeedsTransactionAndParameters()
        {
            var produce = new DProduceMethod();
            Assert.Equal("参数tran为空！",
                Assert.Throws<ConcurrencyException>(() => produce.ImportEMPWeekPlan(null, new Dictionary<string, object>())).Message);
            Assert.Equal("参数dicParam为空",
                Assert.Throws<DataAccessException>(() => produce.ProcessEMPWeekData(null)).Message);
        }
    }
}
