/*
 * Builds a dealer daily report of order, return, cancellation, pickup, delivery, stock and
 * outstanding-order figures as one DataTable of display rows. QueryDLRIOManage first runs nine
 * queries built from the same parameter dictionary: one lists the configurations that set the row
 * layout, and eight return counts per configuration. It then writes two caption rows and walks the
 * configuration list in order. For each row it filters the count tables through the GetDTBy
 * helpers and sums the matches into detail, subtotal and series total rows, and it ends with a
 * grand total. ToSqlDate and ToSqlInList shape values that go straight into SQL text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using System.Data.SqlClient;
namespace EVRILIO.DataAccess.Vehicle.Report.Inventory
{
    /// <summary>
    /// 进销存报表-经销商 日报-数据访问层
    /// </summary>
   public class DDLRIOManage
   {
       /// <summary>
        /// 创建日期：2015-05-27
        /// 描述：查询经销商进销存日报
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
       public DataTable QueryDLRIOManage(IDictionary<string, string> dicData)
       {
           // All columns are added without a type, so every cell holds either header text or a
           // boxed integer, and callers must not expect numeric columns.
           DataTable dt = new DataTable();//创建最终返回结果

           /********先查询各个数据*******/
           DataTable dtCar = GetCarConfigInfo(dicData);
           // Each source query returns up to three rows per configuration, one each from the day,
           // month and year branches of a UNION ALL. Summing a filtered set collapses them: a day
           // row (2,0,0) and a month row (0,5,0) give 2 for the day and 5 for the month.
           DataTable dtOrder = GetSaleOrderInfo(dicData);
           // The queries run one after another before any report row is built, and they share
           // nothing but the dictionary. If QUERY_DATE cannot be parsed, the first builder that
           // formats it throws, so the method returns no table at all rather than a partial one.
           DataTable dtOrderReturn = GetSaleOrderReturnInfo(dicData);
           // Delivery returns and deliveries read the same report view and are told apart by
           // FEAT_TYPE. A type 4 row is counted in this table and, unless DEL_TYPE is "0", its
           // quantity is also part of the delivery sums in dtDeliver.
           DataTable dtDeliveryReturn = GetDeliveryReturnInfo(dicData);
           // Cancellations and order returns come from the same return table and differ in
           // RETURN_STATE: state 1 here, states 3 and 7 for dtOrderReturn. A single return record
           // therefore lands in at most one of the two measures.
           DataTable dtOrderCancel = GetSaleOrderCancelInfo(dicData);
           // Pickups and deliveries are quantity sums rather than line counts. A single record
           // with a quantity of 3 adds 3 to its period column, while one order line adds 1 to the
           // order count whatever its quantity.
           DataTable dtPurFeat = GetPurFeatInfo(dicData);
           // The sum loops read columns by name, such as DELIVERY_FEAT_DAY. If a query's column
           // alias changes without the matching loop changing, the DataRow indexer throws an
           // ArgumentException when that loop first reads the missing column.
           DataTable dtDeliver=GetDeliveryFeatInfo(dicData);
           // Storage rows are also split across several UNION ALL branches, one per stock
           // category, so a configuration can appear in many rows that must be added together.
           DataTable dtStorage = GetDLRStorageInfo(dicData);
           // Without QUERY_DATE this query reads the outstanding table with no date bound.
           DataTable dtOrderRemain = GetSaleOrderRemainInfo(dicData);

           /*******生成报表结构*********/
           dt.Columns.Add("CAR_SERIES_CODE");
           // Source rows are matched on the code columns only. The count queries return the base
           // series name as BASE_CAR_SERIES_CNCODE, not BASE_SERIES_CNCODE, so every name shown in
           // a detail row comes from dtCar and none comes from the count tables.
           dt.Columns.Add("CAR_SERIES_CNCODE");
           dt.Columns.Add("BASE_SERIES_CODE");
           dt.Columns.Add("BASE_SERIES_CNCODE");
           dt.Columns.Add("SMALL_CAR_TYPE_CODE");
           dt.Columns.Add("SMALL_CAR_TYPE_CN");
           dt.Columns.Add("CAR_CONFIG_CODE");
           // Each measure takes three adjacent columns in day, month, year order. This matches the
           // three UNION ALL branches of its query and the sub-captions written in the second
           // caption row below.
           dt.Columns.Add("ORDER_DAY");
           dt.Columns.Add("ORDER_MONTH");
           dt.Columns.Add("ORDER_YEAR");
           dt.Columns.Add("ORDER_RETURN_DAY");
           dt.Columns.Add("ORDER_RETURN_MONTH");
           dt.Columns.Add("ORDER_RETURN_YEAR");
           dt.Columns.Add("DELIVERY_RETURN_DAY");
           dt.Columns.Add("DELIVERY_RETURN_MONTH");
           dt.Columns.Add("DELIVERY_RETURN_YEAR");
           dt.Columns.Add("ORDER_CANCEL_DAY");
           dt.Columns.Add("ORDER_CANCEL_MONTH");
           dt.Columns.Add("ORDER_CANCEL_YEAR");
           dt.Columns.Add("PUR_FEAT_DAY");
           dt.Columns.Add("PUR_FEAT_MONTH");
           dt.Columns.Add("PUR_FEAT_YEAR");
           dt.Columns.Add("DELIVERY_FEAT_DAY");
           dt.Columns.Add("DELIVERY_FEAT_MONTH");
           dt.Columns.Add("DELIVERY_FEAT_YEAR");
           // The seven storage columns have no period split. Each holds one count per
           // configuration, added up from the storage query branches that fill that category.
           dt.Columns.Add("STORAGE_SW");
           dt.Columns.Add("STORAGE_XH");
           dt.Columns.Add("STORAGE_ZY");
           dt.Columns.Add("STORAGE_ZT");
           dt.Columns.Add("STORAGE_NG");
           dt.Columns.Add("STORAGE_QS");
           dt.Columns.Add("STORAGE_EW");
           // The table has 33 columns in all: 7 label columns, 6 measures times 3 periods for 18,
           // 7 storage columns, and this single outstanding order column.
           dt.Columns.Add("ORDER_REMAIN");
           /*******生成报表结构 End*********/

           if (dtCar != null && dtCar.Rows.Count>0)
           {
               // The first of two header rows holds the group captions. The second holds the day,
               // month and year sub-captions, so the header spans two rows above the data.
               DataRow drCar = dt.NewRow();
               // When dtCar is null or has no rows, this whole block is skipped and the method
               // returns the 33 columns with no rows at all, not even the two caption rows. An
               // empty report can therefore be recognised by a Rows.Count of zero.
               drCar["CAR_SERIES_CODE"] = "车系";
               drCar["CAR_SERIES_CNCODE"] = "车系";
               drCar["BASE_SERIES_CODE"] = "基准车系";
               drCar["BASE_SERIES_CNCODE"] = "基准车系";
               drCar["SMALL_CAR_TYPE_CODE"] = "车型";
               drCar["SMALL_CAR_TYPE_CN"] = "车型名称";
               drCar["CAR_CONFIG_CODE"] = "18位码";
               // In this first row all three ORDER columns carry the same caption, 订单数. Only the
               // second row's 当日, 当月 and 年累 tell the three columns apart.
               drCar["ORDER_DAY"] = "订单数";
               drCar["ORDER_MONTH"] = "订单数";
               drCar["ORDER_YEAR"] = "订单数";
               drCar["ORDER_RETURN_DAY"] = "退订数";
               drCar["ORDER_RETURN_MONTH"] = "退订数";
               drCar["ORDER_RETURN_YEAR"] = "退订数";
               drCar["DELIVERY_RETURN_DAY"] = "销货退回数";
               drCar["DELIVERY_RETURN_MONTH"] = "销货退回数";
               drCar["DELIVERY_RETURN_YEAR"] = "销货退回数";
               drCar["ORDER_CANCEL_DAY"] = "作废数";
               drCar["ORDER_CANCEL_MONTH"] = "作废数";
               drCar["ORDER_CANCEL_YEAR"] = "作废数";
               drCar["PUR_FEAT_DAY"] = "提车";
               drCar["PUR_FEAT_MONTH"] = "提车";
               drCar["PUR_FEAT_YEAR"] = "提车";
               drCar["DELIVERY_FEAT_DAY"] = "交车";
               drCar["DELIVERY_FEAT_MONTH"] = "交车";
               drCar["DELIVERY_FEAT_YEAR"] = "交车";
               // The first five storage columns share the group caption 库存 in this row. 全损车, 二级网点
               // and 订单余量 carry the same text in both caption rows.
               drCar["STORAGE_SW"] = "库存";
               drCar["STORAGE_XH"] = "库存";
               drCar["STORAGE_ZY"] = "库存";
               drCar["STORAGE_ZT"] = "库存";
               drCar["STORAGE_NG"] = "库存";
               drCar["STORAGE_QS"] = "全损车";
               drCar["STORAGE_EW"] = "二级网点";
               drCar["ORDER_REMAIN"] = "订单余量";
               // Caption rows are ordinary data rows of dt, so any reader that counts, sorts or
               // sums rows must skip the first two. Their text sits in columns that hold numbers
               // in every later row.
               dt.Rows.Add(drCar);

               // drCar is reused for the second caption row. The first row is already in the
               // table, so rebinding the variable leaves that row unchanged.
               drCar = dt.NewRow();
               drCar["CAR_SERIES_CODE"] = "车系";
               drCar["CAR_SERIES_CNCODE"] = "车系";
               drCar["BASE_SERIES_CODE"] = "基准车系";
               drCar["BASE_SERIES_CNCODE"] = "基准车系";
               drCar["SMALL_CAR_TYPE_CODE"] = "车型";
               drCar["SMALL_CAR_TYPE_CN"] = "车型名称";
               drCar["CAR_CONFIG_CODE"] = "18位码";
               // 当日, 当月 and 年累 label the day, month and year-to-date columns. Because all three
               // date ranges in the queries end at the close of the query date, the month figure
               // includes the day figure and the year figure includes the month figure.
               drCar["ORDER_DAY"] = "当日";
               drCar["ORDER_MONTH"] = "当月";
               drCar["ORDER_YEAR"] = "年累";
               drCar["ORDER_RETURN_DAY"] = "当日";
               drCar["ORDER_RETURN_MONTH"] = "当月";
               drCar["ORDER_RETURN_YEAR"] = "年累";
               drCar["DELIVERY_RETURN_DAY"] = "当日";
               drCar["DELIVERY_RETURN_MONTH"] = "当月";
               drCar["DELIVERY_RETURN_YEAR"] = "年累";
               drCar["ORDER_CANCEL_DAY"] = "当日";
               drCar["ORDER_CANCEL_MONTH"] = "当月";
               drCar["ORDER_CANCEL_YEAR"] = "年累";
               drCar["PUR_FEAT_DAY"] = "当日";
               drCar["PUR_FEAT_MONTH"] = "当月";
               drCar["PUR_FEAT_YEAR"] = "年累";
               drCar["DELIVERY_FEAT_DAY"] = "当日";
               drCar["DELIVERY_FEAT_MONTH"] = "当月";
               drCar["DELIVERY_FEAT_YEAR"] = "年累";
               // Here the storage columns get their own sub-captions, one per category, in the
               // same column order as the seven storage counts the query returns.
               drCar["STORAGE_SW"] = "实物库存";
               drCar["STORAGE_XH"] = "可供应库存";
               drCar["STORAGE_ZY"] = "自由库存";
               drCar["STORAGE_ZT"] = "在途车";
               drCar["STORAGE_NG"] = "NG";
               drCar["STORAGE_QS"] = "全损车";
               drCar["STORAGE_EW"] = "二级网点";
               drCar["ORDER_REMAIN"] = "订单余量";
               // After this Add, dt holds exactly two rows. The first row the loop writes, whether
               // it is a detail or a summary row, therefore lands at index 2.
               dt.Rows.Add(drCar);

               //遍历处理
               for (int i = 0; i < dtCar.Rows.Count; i++)
               {
                   //比较基准车系
                   if (i > 0 && dtCar.Rows[i - 1]["BASE_SERIES_CODE"].ToString().Trim() != dtCar.Rows[i]["BASE_SERIES_CODE"].ToString().Trim())
                   {
                       //写入小计
                       DataRow drXJ = dt.NewRow();
                       // The subtotal keeps the real series code and name so it still reads as
                       // part of that series. Only the lower level columns carry the subtotal
                       // label.
                       drXJ["CAR_SERIES_CODE"] = dtCar.Rows[i-1]["CAR_SERIES_CODE"];
                       // This block runs at the start of iteration i, for i of 1 or more, and
                       // closes the base series of row i-1 before row i's detail is written. With
                       // rows A1 and A2 in base series A and B1 in base series B, the subtotal for
                       // A is written when i reaches B1, between the A2 and B1 detail rows.
                       drXJ["CAR_SERIES_CNCODE"] = dtCar.Rows[i - 1]["CAR_SERIES_CNCODE"];
                       // Only the base series code is compared to decide on a subtotal. Two
                       // adjacent rows with different series but an equal base series code
                       // therefore get a series total and no subtotal.
                       drXJ["BASE_SERIES_CODE"] = "小计";
                       drXJ["BASE_SERIES_CNCODE"] = "小计";
                       drXJ["SMALL_CAR_TYPE_CODE"] = "小计";
                       drXJ["SMALL_CAR_TYPE_CN"] = "小计";
                       // All seven label cells are set before any count is summed, because the
                       // filter calls below read the series code back from drXJ rather than from
                       // dtCar.
                       drXJ["CAR_CONFIG_CODE"] = "小计";

                       // The subtotal is summed from the raw source rows of the whole base series,
                       // not from the detail rows already written, so it includes configurations
                       // of that base series that are absent from dtCar.
                       DataTable dtOrderTemp = GetDTByBaseSeries(dtOrder, drXJ["CAR_SERIES_CODE"].ToString(), dtCar.Rows[i - 1]["BASE_SERIES_CODE"].ToString().Trim());
                       // The series code is read back from drXJ and passed without Trim, while the
                       // base series code is trimmed. The break test above trims both, so the
                       // values passed to the filter can differ in spacing from the values that
                       // triggered the break.
                       DataTable dtOrderReturnTemp = GetDTByBaseSeries(dtOrderReturn, drXJ["CAR_SERIES_CODE"].ToString(), dtCar.Rows[i - 1]["BASE_SERIES_CODE"].ToString().Trim());
                       DataTable dtDeliveryReturnTemp = GetDTByBaseSeries(dtDeliveryReturn, drXJ["CAR_SERIES_CODE"].ToString(), dtCar.Rows[i - 1]["BASE_SERIES_CODE"].ToString().Trim());
                       DataTable dtOrderCancelTemp = GetDTByBaseSeries(dtOrderCancel, drXJ["CAR_SERIES_CODE"].ToString(), dtCar.Rows[i - 1]["BASE_SERIES_CODE"].ToString().Trim());
                       DataTable dtPurTemp = GetDTByBaseSeries(dtPurFeat, drXJ["CAR_SERIES_CODE"].ToString(), dtCar.Rows[i - 1]["BASE_SERIES_CODE"].ToString().Trim());
                       DataTable dtDeliveryTemp = GetDTByBaseSeries(dtDeliver, drXJ["CAR_SERIES_CODE"].ToString(), dtCar.Rows[i - 1]["BASE_SERIES_CODE"].ToString().Trim());
                       DataTable dtStorageTemp = GetDTByBaseSeries(dtStorage, drXJ["CAR_SERIES_CODE"].ToString(), dtCar.Rows[i - 1]["BASE_SERIES_CODE"].ToString().Trim());
                       // Rows of dtOrderRemain have a single ORDER_REMAIN count, so this filtered
                       // table feeds one sum instead of three.
                       DataTable dtOrderRemainTemp = GetDTByBaseSeries(dtOrderRemain, drXJ["CAR_SERIES_CODE"].ToString(), dtCar.Rows[i - 1]["BASE_SERIES_CODE"].ToString().Trim());

                       // A null filter result means no matching source rows, and the counts then
                       // become 0 rather than staying empty.
                       if (dtOrderTemp != null && dtOrderTemp.Rows.Count > 0)
                       {
                           // Worked case: base series A has configuration A1 with rows (1,0,0),
                           // (0,4,0) and (0,0,9), and A2 with rows (0,2,0) and (0,0,2). The filter
                           // returns all five rows, and the loop gives day 1, month 6 and year 11
                           // for the subtotal.
                           Int32 ORDER_DAY = 0;
                           Int32 ORDER_MONTH = 0;
                           Int32 ORDER_YEAR = 0;

                           for (int j = 0; j < dtOrderTemp.Rows.Count; j++)
                           {
                               // Convert.ToInt32 throws InvalidCastException on a DBNull cell and
                               // rounds a fractional value to a whole number. The sums depend on
                               // the source columns holding non-null whole numbers.
                               ORDER_DAY = ORDER_DAY + Convert.ToInt32(dtOrderTemp.Rows[j]["ORDER_DAY"]);
                               ORDER_MONTH = ORDER_MONTH + Convert.ToInt32(dtOrderTemp.Rows[j]["ORDER_MONTH"]);
                               ORDER_YEAR = ORDER_YEAR + Convert.ToInt32(dtOrderTemp.Rows[j]["ORDER_YEAR"]);
                           }

                           // These assignments only fill cells of the detached row. drXJ becomes
                           // part of dt when Rows.Add runs, after all eight measures have been
                           // written.
                           drXJ["ORDER_DAY"] = ORDER_DAY;
                           drXJ["ORDER_MONTH"] = ORDER_MONTH;
                           drXJ["ORDER_YEAR"] = ORDER_YEAR;
                       }
                       else
                       {
                           // With no matching rows, the subtotal shows 0 in all three period
                           // columns, so a base series with no orders still produces a complete
                           // row.
                           drXJ["ORDER_DAY"] = 0;
                           drXJ["ORDER_MONTH"] = 0;
                           drXJ["ORDER_YEAR"] = 0;
                       }

                       // Order returns are summed the same way. Rows (0,1,0) and (0,0,3) give 0
                       // for the day, 1 for the month and 3 for the year.
                       if (dtOrderReturnTemp != null && dtOrderReturnTemp.Rows.Count > 0)
                       {
                           Int32 ORDER_RETURN_DAY = 0;
                           Int32 ORDER_RETURN_MONTH = 0;
                           Int32 ORDER_RETURN_YEAR = 0;

                           for (int j = 0; j < dtOrderReturnTemp.Rows.Count; j++)
                           {
                               ORDER_RETURN_DAY = ORDER_RETURN_DAY + Convert.ToInt32(dtOrderReturnTemp.Rows[j]["ORDER_RETURN_DAY"]);
                               ORDER_RETURN_MONTH = ORDER_RETURN_MONTH + Convert.ToInt32(dtOrderReturnTemp.Rows[j]["ORDER_RETURN_MONTH"]);
                               ORDER_RETURN_YEAR = ORDER_RETURN_YEAR + Convert.ToInt32(dtOrderReturnTemp.Rows[j]["ORDER_RETURN_YEAR"]);
                           }

                           drXJ["ORDER_RETURN_DAY"] = ORDER_RETURN_DAY;
                           drXJ["ORDER_RETURN_MONTH"] = ORDER_RETURN_MONTH;
                           drXJ["ORDER_RETURN_YEAR"] = ORDER_RETURN_YEAR;
                       }
                       else
                       {
                           drXJ["ORDER_RETURN_DAY"] = 0;
                           drXJ["ORDER_RETURN_MONTH"] = 0;
                           drXJ["ORDER_RETURN_YEAR"] = 0;
                       }

                       // The day, month and year sums are independent running totals over the same
                       // filtered rows, so the row order of the filtered table does not change
                       // them.
                       if (dtDeliveryReturnTemp != null && dtDeliveryReturnTemp.Rows.Count > 0)
                       {
                           Int32 DELIVERY_RETURN_DAY = 0;
                           Int32 DELIVERY_RETURN_MONTH = 0;
                           Int32 DELIVERY_RETURN_YEAR = 0;

                           for (int j = 0; j < dtDeliveryReturnTemp.Rows.Count; j++)
                           {
                               DELIVERY_RETURN_DAY = DELIVERY_RETURN_DAY + Convert.ToInt32(dtDeliveryReturnTemp.Rows[j]["DELIVERY_RETURN_DAY"]);
                               DELIVERY_RETURN_MONTH = DELIVERY_RETURN_MONTH + Convert.ToInt32(dtDeliveryReturnTemp.Rows[j]["DELIVERY_RETURN_MONTH"]);
                               DELIVERY_RETURN_YEAR = DELIVERY_RETURN_YEAR + Convert.ToInt32(dtDeliveryReturnTemp.Rows[j]["DELIVERY_RETURN_YEAR"]);
                           }
                           drXJ["DELIVERY_RETURN_DAY"] = DELIVERY_RETURN_DAY;
                           drXJ["DELIVERY_RETURN_MONTH"] = DELIVERY_RETURN_MONTH;
                           drXJ["DELIVERY_RETURN_YEAR"] = DELIVERY_RETURN_YEAR;
                       }
                       else
                       {
                           drXJ["DELIVERY_RETURN_DAY"] = 0;
                           drXJ["DELIVERY_RETURN_MONTH"] = 0;
                           drXJ["DELIVERY_RETURN_YEAR"] = 0;
                       }

                       // Cancellations are dated by their creation date in the query. The
                       // subtotal's day column therefore counts cancellations created on the query
                       // date, whatever day the order was placed.
                       if (dtOrderCancelTemp != null && dtOrderCancelTemp.Rows.Count > 0)
                       {
                           Int32 ORDER_CANCEL_DAY = 0;
                           Int32 ORDER_CANCEL_MONTH = 0;
                           Int32 ORDER_CANCEL_YEAR = 0;

                           for (int j = 0; j < dtOrderCancelTemp.Rows.Count; j++)
                           {
                               ORDER_CANCEL_DAY = ORDER_CANCEL_DAY + Convert.ToInt32(dtOrderCancelTemp.Rows[j]["ORDER_CANCEL_DAY"]);
                               ORDER_CANCEL_MONTH = ORDER_CANCEL_MONTH + Convert.ToInt32(dtOrderCancelTemp.Rows[j]["ORDER_CANCEL_MONTH"]);
                               ORDER_CANCEL_YEAR = ORDER_CANCEL_YEAR + Convert.ToInt32(dtOrderCancelTemp.Rows[j]["ORDER_CANCEL_YEAR"]);
                           }

                           drXJ["ORDER_CANCEL_DAY"] = ORDER_CANCEL_DAY;
                           drXJ["ORDER_CANCEL_MONTH"] = ORDER_CANCEL_MONTH;
                           drXJ["ORDER_CANCEL_YEAR"] = ORDER_CANCEL_YEAR;
                       }
                       else
                       {
                           drXJ["ORDER_CANCEL_DAY"] = 0;
                           drXJ["ORDER_CANCEL_MONTH"] = 0;
                           drXJ["ORDER_CANCEL_YEAR"] = 0;
                       }

                       // Pickup figures are already quantity sums, so here the subtotal adds
                       // quantities. Two configurations with month pickups of 4 and 6 give a month
                       // subtotal of 10.
                       if (dtPurTemp != null && dtPurTemp.Rows.Count > 0)
                       {
                           Int32 PUR_FEAT_DAY = 0;
                           Int32 PUR_FEAT_MONTH = 0;
                           Int32 PUR_FEAT_YEAR = 0;

                           for (int j = 0; j < dtPurTemp.Rows.Count; j++)
                           {
                               PUR_FEAT_DAY = PUR_FEAT_DAY + Convert.ToInt32(dtPurTemp.Rows[j]["PUR_FEAT_DAY"]);
                               PUR_FEAT_MONTH = PUR_FEAT_MONTH + Convert.ToInt32(dtPurTemp.Rows[j]["PUR_FEAT_MONTH"]);
                               PUR_FEAT_YEAR = PUR_FEAT_YEAR + Convert.ToInt32(dtPurTemp.Rows[j]["PUR_FEAT_YEAR"]);
                           }

                           drXJ["PUR_FEAT_DAY"] = PUR_FEAT_DAY;
                           drXJ["PUR_FEAT_MONTH"] = PUR_FEAT_MONTH;
                           drXJ["PUR_FEAT_YEAR"] = PUR_FEAT_YEAR;
                       }
                       else
                       {
                           drXJ["PUR_FEAT_DAY"] = 0;
                           drXJ["PUR_FEAT_MONTH"] = 0;
                           drXJ["PUR_FEAT_YEAR"] = 0;
                       }

                       // Delivery quantities from type 4 rows are part of these sums unless
                       // DEL_TYPE is "0". The detail rows read the same table, so subtotal and
                       // detail figures are built from the same set of delivery types.
                       if (dtDeliveryTemp != null && dtDeliveryTemp.Rows.Count > 0)
                       {
                           Int32 DELIVERY_FEAT_DAY = 0;
                           Int32 DELIVERY_FEAT_MONTH = 0;
                           Int32 DELIVERY_FEAT_YEAR = 0;

                           for (int j = 0; j < dtDeliveryTemp.Rows.Count; j++)
                           {
                               DELIVERY_FEAT_DAY = DELIVERY_FEAT_DAY + Convert.ToInt32(dtDeliveryTemp.Rows[j]["DELIVERY_FEAT_DAY"]);
                               DELIVERY_FEAT_MONTH = DELIVERY_FEAT_MONTH + Convert.ToInt32(dtDeliveryTemp.Rows[j]["DELIVERY_FEAT_MONTH"]);
                               DELIVERY_FEAT_YEAR = DELIVERY_FEAT_YEAR + Convert.ToInt32(dtDeliveryTemp.Rows[j]["DELIVERY_FEAT_YEAR"]);
                           }
                           drXJ["DELIVERY_FEAT_DAY"] = DELIVERY_FEAT_DAY;
                           drXJ["DELIVERY_FEAT_MONTH"] = DELIVERY_FEAT_MONTH;
                           drXJ["DELIVERY_FEAT_YEAR"] = DELIVERY_FEAT_YEAR;
                       }
                       else
                       {
                           drXJ["DELIVERY_FEAT_DAY"] = 0;
                           drXJ["DELIVERY_FEAT_MONTH"] = 0;
                           drXJ["DELIVERY_FEAT_YEAR"] = 0;
                       }

                       // All seven storage categories are summed together in one pass, because
                       // they share the same filtered rows.
                       if (dtStorageTemp != null && dtStorageTemp.Rows.Count > 0)
                       {
                           // Each storage row carries a count in one category and zeros in the
                           // rest, so adding all seven columns per row keeps the categories apart.
                           // A row (3,0,0,0,0,0,0) and a row (0,2,0,0,0,0,0) give SW 3 and XH 2.
                           Int32 STORAGE_SW = 0;
                           Int32 STORAGE_XH = 0;
                           Int32 STORAGE_ZY = 0;
                           Int32 STORAGE_ZT = 0;
                           Int32 STORAGE_NG = 0;
                           Int32 STORAGE_QS = 0;
                           Int32 STORAGE_EW = 0;

                           for (int j = 0; j < dtStorageTemp.Rows.Count; j++)
                           {
                               STORAGE_SW = STORAGE_SW + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_SW"]);
                               STORAGE_XH = STORAGE_XH + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_XH"]);
                               STORAGE_ZY = STORAGE_ZY + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_ZY"]);
                               STORAGE_ZT = STORAGE_ZT + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_ZT"]);
                               STORAGE_NG = STORAGE_NG + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_NG"]);
                               STORAGE_QS = STORAGE_QS + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_QS"]);
                               STORAGE_EW = STORAGE_EW + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_EW"]);
                           }

                           drXJ["STORAGE_SW"] = STORAGE_SW;
                           drXJ["STORAGE_XH"] = STORAGE_XH;
                           drXJ["STORAGE_ZY"] = STORAGE_ZY;
                           drXJ["STORAGE_ZT"] = STORAGE_ZT;
                           drXJ["STORAGE_NG"] = STORAGE_NG;
                           drXJ["STORAGE_QS"] = STORAGE_QS;
                           drXJ["STORAGE_EW"] = STORAGE_EW;
                       }
                       else
                       {
                           drXJ["STORAGE_SW"] = 0;
                           drXJ["STORAGE_XH"] = 0;
                           drXJ["STORAGE_ZY"] = 0;
                           drXJ["STORAGE_ZT"] = 0;
                           drXJ["STORAGE_NG"] = 0;
                           drXJ["STORAGE_QS"] = 0;
                           drXJ["STORAGE_EW"] = 0;
                       }

                       // Outstanding counts of 2 under A1 and 5 under A2 give a subtotal of 7. A
                       // base series with no outstanding rows shows 0.
                       if (dtOrderRemainTemp != null && dtOrderRemainTemp.Rows.Count > 0)
                       {
                           Int32 ORDER_REMAIN = 0;

                           for (int j = 0; j < dtOrderRemainTemp.Rows.Count; j++)
                           {
                               ORDER_REMAIN = ORDER_REMAIN + Convert.ToInt32(dtOrderRemainTemp.Rows[j]["ORDER_REMAIN"]);
                           }

                           drXJ["ORDER_REMAIN"] = ORDER_REMAIN;
                       }
                       else
                       {
                           drXJ["ORDER_REMAIN"] = 0;
                       }

                       // The subtotal is added before the series total check and before row i's
                       // detail. It therefore sits directly under the last detail row of the base
                       // series it closes.
                       dt.Rows.Add(drXJ);
                   }

                   //比较车系是否换行处理
                   if (i > 0 && dtCar.Rows[i - 1]["CAR_SERIES_CODE"].ToString().Trim() != dtCar.Rows[i]["CAR_SERIES_CODE"].ToString().Trim())
                   {
                       //写入合计
                       DataRow drHJ = dt.NewRow();
                       // Unlike the subtotal, the series total writes 合计 into all seven label
                       // cells. The row itself does not show which series it closes; only its
                       // position after that series' rows does.
                       drHJ["CAR_SERIES_CODE"] = "合计";
                       drHJ["CAR_SERIES_CNCODE"] = "合计";
                       drHJ["BASE_SERIES_CODE"] = "合计";
                       drHJ["BASE_SERIES_CNCODE"] = "合计";
                       drHJ["SMALL_CAR_TYPE_CODE"] = "合计";
                       drHJ["SMALL_CAR_TYPE_CN"] = "合计";
                       drHJ["CAR_CONFIG_CODE"] = "合计";

                       // The series total filters on series code alone and therefore covers every
                       // base series of the previous series in one sum.
                       DataTable dtOrderTemp = GetDTBySeries(dtOrder, dtCar.Rows[i - 1]["CAR_SERIES_CODE"].ToString().Trim());
                       // The trimmed series code of row i-1 is used, so this total covers the
                       // series that has just ended, even though row i, which starts the new
                       // series, is already in hand.
                       DataTable dtOrderReturnTemp = GetDTBySeries(dtOrderReturn, dtCar.Rows[i - 1]["CAR_SERIES_CODE"].ToString().Trim());
                       DataTable dtDeliveryReturnTemp = GetDTBySeries(dtDeliveryReturn, dtCar.Rows[i - 1]["CAR_SERIES_CODE"].ToString().Trim());
                       DataTable dtOrderCancelTemp = GetDTBySeries(dtOrderCancel, dtCar.Rows[i - 1]["CAR_SERIES_CODE"].ToString().Trim());
                       DataTable dtPurTemp = GetDTBySeries(dtPurFeat, dtCar.Rows[i - 1]["CAR_SERIES_CODE"].ToString().Trim());
                       DataTable dtDeliveryTemp = GetDTBySeries(dtDeliver, dtCar.Rows[i - 1]["CAR_SERIES_CODE"].ToString().Trim());
                       DataTable dtStorageTemp = GetDTBySeries(dtStorage, dtCar.Rows[i - 1]["CAR_SERIES_CODE"].ToString().Trim());
                       DataTable dtOrderRemainTemp = GetDTBySeries(dtOrderRemain, dtCar.Rows[i - 1]["CAR_SERIES_CODE"].ToString().Trim());

                       // Because this filter ignores base series, the total can exceed the sum of
                       // the subtotals above it. It does so when the source holds rows of a base
                       // series of this series that has no row in dtCar and so never gets a
                       // subtotal.
                       if (dtOrderTemp != null && dtOrderTemp.Rows.Count > 0)
                       {
                           Int32 ORDER_DAY = 0;
                           Int32 ORDER_MONTH = 0;
                           Int32 ORDER_YEAR = 0;

                           for (int j = 0; j < dtOrderTemp.Rows.Count; j++)
                           {
                               ORDER_DAY = ORDER_DAY + Convert.ToInt32(dtOrderTemp.Rows[j]["ORDER_DAY"]);
                               ORDER_MONTH = ORDER_MONTH + Convert.ToInt32(dtOrderTemp.Rows[j]["ORDER_MONTH"]);
                               ORDER_YEAR = ORDER_YEAR + Convert.ToInt32(dtOrderTemp.Rows[j]["ORDER_YEAR"]);
                           }

                           drHJ["ORDER_DAY"] = ORDER_DAY;
                           drHJ["ORDER_MONTH"] = ORDER_MONTH;
                           drHJ["ORDER_YEAR"] = ORDER_YEAR;
                       }
                       else
                       {
                           drHJ["ORDER_DAY"] = 0;
                           drHJ["ORDER_MONTH"] = 0;
                           drHJ["ORDER_YEAR"] = 0;
                       }

                       // The sum loops here repeat the subtotal loops line for line and differ
                       // only in the filtered table they read. A change to one measure's summing
                       // has to be made in six places: the detail block, both subtotal blocks,
                       // both series total blocks and the grand total.
                       if (dtOrderReturnTemp != null && dtOrderReturnTemp.Rows.Count > 0)
                       {
                           Int32 ORDER_RETURN_DAY = 0;
                           Int32 ORDER_RETURN_MONTH = 0;
                           Int32 ORDER_RETURN_YEAR = 0;

                           for (int j = 0; j < dtOrderReturnTemp.Rows.Count; j++)
                           {
                               ORDER_RETURN_DAY = ORDER_RETURN_DAY + Convert.ToInt32(dtOrderReturnTemp.Rows[j]["ORDER_RETURN_DAY"]);
                               ORDER_RETURN_MONTH = ORDER_RETURN_MONTH + Convert.ToInt32(dtOrderReturnTemp.Rows[j]["ORDER_RETURN_MONTH"]);
                               ORDER_RETURN_YEAR = ORDER_RETURN_YEAR + Convert.ToInt32(dtOrderReturnTemp.Rows[j]["ORDER_RETURN_YEAR"]);
                           }

                           drHJ["ORDER_RETURN_DAY"] = ORDER_RETURN_DAY;
                           drHJ["ORDER_RETURN_MONTH"] = ORDER_RETURN_MONTH;
                           drHJ["ORDER_RETURN_YEAR"] = ORDER_RETURN_YEAR;
                       }
                       else
                       {
                           drHJ["ORDER_RETURN_DAY"] = 0;
                           drHJ["ORDER_RETURN_MONTH"] = 0;
                           drHJ["ORDER_RETURN_YEAR"] = 0;
                       }

                       // Delivery return totals for the series are built like the order totals.
                       // Subtotals of 1 and 2 give a series total of at least 3 in each period
                       // column.
                       if (dtDeliveryReturnTemp != null && dtDeliveryReturnTemp.Rows.Count > 0)
                       {
                           Int32 DELIVERY_RETURN_DAY = 0;
                           Int32 DELIVERY_RETURN_MONTH = 0;
                           Int32 DELIVERY_RETURN_YEAR = 0;

                           for (int j = 0; j < dtDeliveryReturnTemp.Rows.Count; j++)
                           {
                               DELIVERY_RETURN_DAY = DELIVERY_RETURN_DAY + Convert.ToInt32(dtDeliveryReturnTemp.Rows[j]["DELIVERY_RETURN_DAY"]);
                               DELIVERY_RETURN_MONTH = DELIVERY_RETURN_MONTH + Convert.ToInt32(dtDeliveryReturnTemp.Rows[j]["DELIVERY_RETURN_MONTH"]);
                               DELIVERY_RETURN_YEAR = DELIVERY_RETURN_YEAR + Convert.ToInt32(dtDeliveryReturnTemp.Rows[j]["DELIVERY_RETURN_YEAR"]);
                           }

                           drHJ["DELIVERY_RETURN_DAY"] = DELIVERY_RETURN_DAY;
                           drHJ["DELIVERY_RETURN_MONTH"] = DELIVERY_RETURN_MONTH;
                           drHJ["DELIVERY_RETURN_YEAR"] = DELIVERY_RETURN_YEAR;
                       }
                       else
                       {
                           drHJ["DELIVERY_RETURN_DAY"] = 0;
                           drHJ["DELIVERY_RETURN_MONTH"] = 0;
                           drHJ["DELIVERY_RETURN_YEAR"] = 0;
                       }

                       if (dtOrderCancelTemp != null && dtOrderCancelTemp.Rows.Count > 0)
                       {
                           Int32 ORDER_CANCEL_DAY = 0;
                           Int32 ORDER_CANCEL_MONTH = 0;
                           Int32 ORDER_CANCEL_YEAR = 0;

                           for (int j = 0; j < dtOrderCancelTemp.Rows.Count; j++)
                           {
                               ORDER_CANCEL_DAY = ORDER_CANCEL_DAY + Convert.ToInt32(dtOrderCancelTemp.Rows[j]["ORDER_CANCEL_DAY"]);
                               ORDER_CANCEL_MONTH = ORDER_CANCEL_MONTH + Convert.ToInt32(dtOrderCancelTemp.Rows[j]["ORDER_CANCEL_MONTH"]);
                               ORDER_CANCEL_YEAR = ORDER_CANCEL_YEAR + Convert.ToInt32(dtOrderCancelTemp.Rows[j]["ORDER_CANCEL_YEAR"]);
                           }

                           drHJ["ORDER_CANCEL_DAY"] = ORDER_CANCEL_DAY;
                           drHJ["ORDER_CANCEL_MONTH"] = ORDER_CANCEL_MONTH;
                           drHJ["ORDER_CANCEL_YEAR"] = ORDER_CANCEL_YEAR;
                       }
                       else
                       {
                           drHJ["ORDER_CANCEL_DAY"] = 0;
                           drHJ["ORDER_CANCEL_MONTH"] = 0;
                           drHJ["ORDER_CANCEL_YEAR"] = 0;
                       }

                       // Pickup totals add PUR_QTY sums from every base series of the series. The
                       // pickup query matches the dealer on the pickup report's own DLR_ID and
                       // joins no order tables, so these figures do not depend on orders at all.
                       if (dtPurTemp != null && dtPurTemp.Rows.Count > 0)
                       {
                           Int32 PUR_FEAT_DAY = 0;
                           Int32 PUR_FEAT_MONTH = 0;
                           Int32 PUR_FEAT_YEAR = 0;

                           for (int j = 0; j < dtPurTemp.Rows.Count; j++)
                           {
                               PUR_FEAT_DAY = PUR_FEAT_DAY + Convert.ToInt32(dtPurTemp.Rows[j]["PUR_FEAT_DAY"]);
                               PUR_FEAT_MONTH = PUR_FEAT_MONTH + Convert.ToInt32(dtPurTemp.Rows[j]["PUR_FEAT_MONTH"]);
                               PUR_FEAT_YEAR = PUR_FEAT_YEAR + Convert.ToInt32(dtPurTemp.Rows[j]["PUR_FEAT_YEAR"]);
                           }

                           drHJ["PUR_FEAT_DAY"] = PUR_FEAT_DAY;
                           drHJ["PUR_FEAT_MONTH"] = PUR_FEAT_MONTH;
                           drHJ["PUR_FEAT_YEAR"] = PUR_FEAT_YEAR;
                       }
                       else
                       {
                           drHJ["PUR_FEAT_DAY"] = 0;
                           drHJ["PUR_FEAT_MONTH"] = 0;
                           drHJ["PUR_FEAT_YEAR"] = 0;
                       }

                       if (dtDeliveryTemp != null && dtDeliveryTemp.Rows.Count > 0)
                       {
                           Int32 DELIVERY_FEAT_DAY = 0;
                           Int32 DELIVERY_FEAT_MONTH = 0;
                           Int32 DELIVERY_FEAT_YEAR = 0;

                           for (int j = 0; j < dtDeliveryTemp.Rows.Count; j++)
                           {
                               DELIVERY_FEAT_DAY = DELIVERY_FEAT_DAY + Convert.ToInt32(dtDeliveryTemp.Rows[j]["DELIVERY_FEAT_DAY"]);
                               DELIVERY_FEAT_MONTH = DELIVERY_FEAT_MONTH + Convert.ToInt32(dtDeliveryTemp.Rows[j]["DELIVERY_FEAT_MONTH"]);
                               DELIVERY_FEAT_YEAR = DELIVERY_FEAT_YEAR + Convert.ToInt32(dtDeliveryTemp.Rows[j]["DELIVERY_FEAT_YEAR"]);
                           }
                           drHJ["DELIVERY_FEAT_DAY"] = DELIVERY_FEAT_DAY;
                           drHJ["DELIVERY_FEAT_MONTH"] = DELIVERY_FEAT_MONTH;
                           drHJ["DELIVERY_FEAT_YEAR"] = DELIVERY_FEAT_YEAR;
                       }
                       else
                       {
                           drHJ["DELIVERY_FEAT_DAY"] = 0;
                           drHJ["DELIVERY_FEAT_MONTH"] = 0;
                           drHJ["DELIVERY_FEAT_YEAR"] = 0;
                       }

                       // Storage totals add every category row of the series. A series with SW
                       // rows of 3 and 4 from the two physical stock branches shows 7 in
                       // STORAGE_SW.
                       if (dtStorageTemp != null && dtStorageTemp.Rows.Count > 0)
                       {
                           Int32 STORAGE_SW = 0;
                           Int32 STORAGE_XH = 0;
                           Int32 STORAGE_ZY = 0;
                           Int32 STORAGE_ZT = 0;
                           Int32 STORAGE_NG = 0;
                           Int32 STORAGE_QS = 0;
                           Int32 STORAGE_EW = 0;

                           for (int j = 0; j < dtStorageTemp.Rows.Count; j++)
                           {
                               STORAGE_SW = STORAGE_SW + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_SW"]);
                               STORAGE_XH = STORAGE_XH + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_XH"]);
                               STORAGE_ZY = STORAGE_ZY + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_ZY"]);
                               STORAGE_ZT = STORAGE_ZT + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_ZT"]);
                               STORAGE_NG = STORAGE_NG + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_NG"]);
                               STORAGE_QS = STORAGE_QS + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_QS"]);
                               STORAGE_EW = STORAGE_EW + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_EW"]);
                           }

                           drHJ["STORAGE_SW"] = STORAGE_SW;
                           drHJ["STORAGE_XH"] = STORAGE_XH;
                           drHJ["STORAGE_ZY"] = STORAGE_ZY;
                           drHJ["STORAGE_ZT"] = STORAGE_ZT;
                           drHJ["STORAGE_NG"] = STORAGE_NG;
                           drHJ["STORAGE_QS"] = STORAGE_QS;
                           drHJ["STORAGE_EW"] = STORAGE_EW;
                       }
                       else
                       {
                           drHJ["STORAGE_SW"] = 0;
                           drHJ["STORAGE_XH"] = 0;
                           drHJ["STORAGE_ZY"] = 0;
                           drHJ["STORAGE_ZT"] = 0;
                           drHJ["STORAGE_NG"] = 0;
                           drHJ["STORAGE_QS"] = 0;
                           drHJ["STORAGE_EW"] = 0;
                       }

                       // Outstanding counts are added across all base series of the series. With
                       // none at all, the total shows 0 rather than leaving the cell empty.
                       if (dtOrderRemainTemp != null && dtOrderRemainTemp.Rows.Count > 0)
                       {
                           Int32 ORDER_REMAIN = 0;

                           for (int j = 0; j < dtOrderRemainTemp.Rows.Count; j++)
                           {
                               ORDER_REMAIN = ORDER_REMAIN + Convert.ToInt32(dtOrderRemainTemp.Rows[j]["ORDER_REMAIN"]);
                           }

                           drHJ["ORDER_REMAIN"] = ORDER_REMAIN;
                       }
                       else
                       {
                           drHJ["ORDER_REMAIN"] = 0;
                       }

                       // The series total is added after any subtotal written earlier in this
                       // iteration and before row i's detail. At a series change the order is
                       // therefore subtotal, total, and then the first detail row of the new
                       // series.
                       dt.Rows.Add(drHJ);
                   }

                   //写入明细行
                   DataRow dr = dt.NewRow();
                   // The label cells are copied as the objects stored in dtCar, so a DBNull label
                   // stays DBNull in the report. The filter calls below turn such a label into an
                   // empty string through ToString.
                   dr["CAR_SERIES_CODE"] = dtCar.Rows[i]["CAR_SERIES_CODE"];
                   dr["CAR_SERIES_CNCODE"] = dtCar.Rows[i]["CAR_SERIES_CNCODE"];
                   dr["BASE_SERIES_CODE"] = dtCar.Rows[i]["BASE_SERIES_CODE"];
                   dr["BASE_SERIES_CNCODE"] = dtCar.Rows[i]["BASE_SERIES_CNCODE"];
                   dr["SMALL_CAR_TYPE_CODE"] = dtCar.Rows[i]["SMALL_CAR_TYPE_CODE"];
                   dr["SMALL_CAR_TYPE_CN"] = dtCar.Rows[i]["SMALL_CAR_TYPE_CN"];
                   dr["CAR_CONFIG_CODE"] = dtCar.Rows[i]["CAR_CONFIG_CODE"];

                   // Matching uses series, base series and configuration code together, so the
                   // same configuration code under another series is kept apart.
                   DataTable dtOrderTmp = GetDTByCarConfig(dtOrder, dr["CAR_SERIES_CODE"].ToString(), dr["BASE_SERIES_CODE"].ToString(), dr["CAR_CONFIG_CODE"].ToString());
                   // None of the three codes passed here is trimmed, unlike the codes used for the
                   // break tests and for the series total filter.
                   DataTable dtOrderReturnTmp = GetDTByCarConfig(dtOrderReturn, dr["CAR_SERIES_CODE"].ToString(), dr["BASE_SERIES_CODE"].ToString(), dr["CAR_CONFIG_CODE"].ToString());
                   DataTable dtDeliveryReturnTmp = GetDTByCarConfig(dtDeliveryReturn, dr["CAR_SERIES_CODE"].ToString(), dr["BASE_SERIES_CODE"].ToString(), dr["CAR_CONFIG_CODE"].ToString());
                   DataTable dtOrderCancelTmp = GetDTByCarConfig(dtOrderCancel, dr["CAR_SERIES_CODE"].ToString(), dr["BASE_SERIES_CODE"].ToString(), dr["CAR_CONFIG_CODE"].ToString());
                   DataTable dtPurTmp = GetDTByCarConfig(dtPurFeat, dr["CAR_SERIES_CODE"].ToString(), dr["BASE_SERIES_CODE"].ToString(), dr["CAR_CONFIG_CODE"].ToString());
                   DataTable dtDeliveryTmp = GetDTByCarConfig(dtDeliver, dr["CAR_SERIES_CODE"].ToString(), dr["BASE_SERIES_CODE"].ToString(), dr["CAR_CONFIG_CODE"].ToString());
                   DataTable dtStorageTmp = GetDTByCarConfig(dtStorage, dr["CAR_SERIES_CODE"].ToString(), dr["BASE_SERIES_CODE"].ToString(), dr["CAR_CONFIG_CODE"].ToString());
                   DataTable dtOrderRemainTmp = GetDTByCarConfig(dtOrderRemain, dr["CAR_SERIES_CODE"].ToString(), dr["BASE_SERIES_CODE"].ToString(), dr["CAR_CONFIG_CODE"].ToString());

                   // A configuration in dtCar with no activity in any source table still gets a
                   // detail row. Each measure falls to its else branch, so the row shows 0 in
                   // every count column.
                   if (dtOrderTmp != null && dtOrderTmp.Rows.Count > 0)
                   {
                       Int32 ORDER_DAY = 0;
                       Int32 ORDER_MONTH = 0;
                       Int32 ORDER_YEAR = 0;

                       for (int j = 0; j < dtOrderTmp.Rows.Count; j++)
                       {
                           ORDER_DAY = ORDER_DAY + Convert.ToInt32(dtOrderTmp.Rows[j]["ORDER_DAY"]);
                           ORDER_MONTH = ORDER_MONTH + Convert.ToInt32(dtOrderTmp.Rows[j]["ORDER_MONTH"]);
                           ORDER_YEAR = ORDER_YEAR + Convert.ToInt32(dtOrderTmp.Rows[j]["ORDER_YEAR"]);
                       }

                       dr["ORDER_DAY"] = ORDER_DAY;
                       dr["ORDER_MONTH"] = ORDER_MONTH;
                       dr["ORDER_YEAR"] = ORDER_YEAR;
                   }
                   else
                   {
                       dr["ORDER_DAY"] = 0;
                       dr["ORDER_MONTH"] = 0;
                       dr["ORDER_YEAR"] = 0;
                   }

                   // Order returns are matched on the configuration recorded on the return row
                   // itself, which is the column the return query joins to VP, not on the order
                   // detail the return points to.
                   if (dtOrderReturnTmp != null && dtOrderReturnTmp.Rows.Count > 0)
                   {
                       Int32 ORDER_RETURN_DAY = 0;
                       Int32 ORDER_RETURN_MONTH = 0;
                       Int32 ORDER_RETURN_YEAR = 0;

                       for (int j = 0; j < dtOrderReturnTmp.Rows.Count; j++)
                       {
                           ORDER_RETURN_DAY = ORDER_RETURN_DAY + Convert.ToInt32(dtOrderReturnTmp.Rows[j]["ORDER_RETURN_DAY"]);
                           ORDER_RETURN_MONTH = ORDER_RETURN_MONTH + Convert.ToInt32(dtOrderReturnTmp.Rows[j]["ORDER_RETURN_MONTH"]);
                           ORDER_RETURN_YEAR = ORDER_RETURN_YEAR + Convert.ToInt32(dtOrderReturnTmp.Rows[j]["ORDER_RETURN_YEAR"]);
                       }

                       dr["ORDER_RETURN_DAY"] = ORDER_RETURN_DAY;
                       dr["ORDER_RETURN_MONTH"] = ORDER_RETURN_MONTH;
                       dr["ORDER_RETURN_YEAR"] = ORDER_RETURN_YEAR;
                   }
                   else
                   {
                       dr["ORDER_RETURN_DAY"] = 0;
                       dr["ORDER_RETURN_MONTH"] = 0;
                       dr["ORDER_RETURN_YEAR"] = 0;
                   }

                   // Delivery returns are matched through the configuration on the delivery view
                   // row, which is the column that query groups by through VP.
                   if (dtDeliveryReturnTmp != null && dtDeliveryReturnTmp.Rows.Count > 0)
                   {
                       Int32 DELIVERY_RETURN_DAY = 0;
                       Int32 DELIVERY_RETURN_MONTH = 0;
                       Int32 DELIVERY_RETURN_YEAR = 0;

                       for (int j = 0; j < dtDeliveryReturnTmp.Rows.Count; j++)
                       {
                           DELIVERY_RETURN_DAY = DELIVERY_RETURN_DAY + Convert.ToInt32(dtDeliveryReturnTmp.Rows[j]["DELIVERY_RETURN_DAY"]);
                           DELIVERY_RETURN_MONTH = DELIVERY_RETURN_MONTH + Convert.ToInt32(dtDeliveryReturnTmp.Rows[j]["DELIVERY_RETURN_MONTH"]);
                           DELIVERY_RETURN_YEAR = DELIVERY_RETURN_YEAR + Convert.ToInt32(dtDeliveryReturnTmp.Rows[j]["DELIVERY_RETURN_YEAR"]);
                       }

                       dr["DELIVERY_RETURN_DAY"] = DELIVERY_RETURN_DAY;
                       dr["DELIVERY_RETURN_MONTH"] = DELIVERY_RETURN_MONTH;
                       dr["DELIVERY_RETURN_YEAR"] = DELIVERY_RETURN_YEAR;
                   }
                   else
                   {
                       dr["DELIVERY_RETURN_DAY"] = 0;
                       dr["DELIVERY_RETURN_MONTH"] = 0;
                       dr["DELIVERY_RETURN_YEAR"] = 0;
                   }

                   // Cancellations use the configuration on the return table row, the same as
                   // order returns. One configuration can therefore show both returns and
                   // cancellations taken from different rows of that one table.
                   if (dtOrderCancelTmp != null && dtOrderCancelTmp.Rows.Count > 0)
                   {
                       Int32 ORDER_CANCEL_DAY = 0;
                       Int32 ORDER_CANCEL_MONTH = 0;
                       Int32 ORDER_CANCEL_YEAR = 0;

                       for (int j = 0; j < dtOrderCancelTmp.Rows.Count; j++)
                       {
                           ORDER_CANCEL_DAY = ORDER_CANCEL_DAY + Convert.ToInt32(dtOrderCancelTmp.Rows[j]["ORDER_CANCEL_DAY"]);
                           ORDER_CANCEL_MONTH = ORDER_CANCEL_MONTH + Convert.ToInt32(dtOrderCancelTmp.Rows[j]["ORDER_CANCEL_MONTH"]);
                           ORDER_CANCEL_YEAR = ORDER_CANCEL_YEAR + Convert.ToInt32(dtOrderCancelTmp.Rows[j]["ORDER_CANCEL_YEAR"]);
                       }

                       dr["ORDER_CANCEL_DAY"] = ORDER_CANCEL_DAY;
                       dr["ORDER_CANCEL_MONTH"] = ORDER_CANCEL_MONTH;
                       dr["ORDER_CANCEL_YEAR"] = ORDER_CANCEL_YEAR;
                   }
                   else
                   {
                       dr["ORDER_CANCEL_DAY"] = 0;
                       dr["ORDER_CANCEL_MONTH"] = 0;
                       dr["ORDER_CANCEL_YEAR"] = 0;
                   }

                   // Pickups use the configuration on the pickup report row. A detail row can show
                   // 0 for the month and a positive year figure when the configuration's pickups
                   // all fall earlier in the year.
                   if (dtPurTmp != null && dtPurTmp.Rows.Count > 0)
                   {
                       Int32 PUR_FEAT_DAY = 0;
                       Int32 PUR_FEAT_MONTH = 0;
                       Int32 PUR_FEAT_YEAR = 0;

                       for (int j = 0; j < dtPurTmp.Rows.Count; j++)
                       {
                           PUR_FEAT_DAY = PUR_FEAT_DAY + Convert.ToInt32(dtPurTmp.Rows[j]["PUR_FEAT_DAY"]);
                           PUR_FEAT_MONTH = PUR_FEAT_MONTH + Convert.ToInt32(dtPurTmp.Rows[j]["PUR_FEAT_MONTH"]);
                           PUR_FEAT_YEAR = PUR_FEAT_YEAR + Convert.ToInt32(dtPurTmp.Rows[j]["PUR_FEAT_YEAR"]);
                       }

                       dr["PUR_FEAT_DAY"] = PUR_FEAT_DAY;
                       dr["PUR_FEAT_MONTH"] = PUR_FEAT_MONTH;
                       dr["PUR_FEAT_YEAR"] = PUR_FEAT_YEAR;
                   }
                   else
                   {
                       dr["PUR_FEAT_DAY"] = 0;
                       dr["PUR_FEAT_MONTH"] = 0;
                       dr["PUR_FEAT_YEAR"] = 0;
                   }

                   // Deliveries are summed per configuration from the view rows joined to it. A
                   // configuration delivered 2 in one record and 1 in another shows 3 for each
                   // period that contains both records.
                   if (dtDeliveryTmp != null && dtDeliveryTmp.Rows.Count > 0)
                   {
                       Int32 DELIVERY_FEAT_DAY = 0;
                       Int32 DELIVERY_FEAT_MONTH = 0;
                       Int32 DELIVERY_FEAT_YEAR = 0;

                       for (int j = 0; j < dtDeliveryTmp.Rows.Count; j++)
                       {
                           DELIVERY_FEAT_DAY = DELIVERY_FEAT_DAY + Convert.ToInt32(dtDeliveryTmp.Rows[j]["DELIVERY_FEAT_DAY"]);
                           DELIVERY_FEAT_MONTH = DELIVERY_FEAT_MONTH + Convert.ToInt32(dtDeliveryTmp.Rows[j]["DELIVERY_FEAT_MONTH"]);
                           DELIVERY_FEAT_YEAR = DELIVERY_FEAT_YEAR + Convert.ToInt32(dtDeliveryTmp.Rows[j]["DELIVERY_FEAT_YEAR"]);
                       }
                       dr["DELIVERY_FEAT_DAY"] = DELIVERY_FEAT_DAY;
                       dr["DELIVERY_FEAT_MONTH"] = DELIVERY_FEAT_MONTH;
                       dr["DELIVERY_FEAT_YEAR"] = DELIVERY_FEAT_YEAR;
                   }
                   else
                   {
                       dr["DELIVERY_FEAT_DAY"] = 0;
                       dr["DELIVERY_FEAT_MONTH"] = 0;
                       dr["DELIVERY_FEAT_YEAR"] = 0;
                   }

                   // For one configuration the storage table can hold up to nine rows, one from
                   // each UNION ALL branch that finds stock for it, and all of them are added
                   // here.
                   if (dtStorageTmp != null && dtStorageTmp.Rows.Count > 0)
                   {
                       Int32 STORAGE_SW = 0;
                       Int32 STORAGE_XH = 0;
                       Int32 STORAGE_ZY = 0;
                       Int32 STORAGE_ZT = 0;
                       Int32 STORAGE_NG = 0;
                       Int32 STORAGE_QS = 0;
                       Int32 STORAGE_EW = 0;

                       for (int j = 0; j < dtStorageTmp.Rows.Count; j++)
                       {
                           STORAGE_SW = STORAGE_SW + Convert.ToInt32(dtStorageTmp.Rows[j]["STORAGE_SW"]);
                           STORAGE_XH = STORAGE_XH + Convert.ToInt32(dtStorageTmp.Rows[j]["STORAGE_XH"]);
                           STORAGE_ZY = STORAGE_ZY + Convert.ToInt32(dtStorageTmp.Rows[j]["STORAGE_ZY"]);
                           STORAGE_ZT = STORAGE_ZT + Convert.ToInt32(dtStorageTmp.Rows[j]["STORAGE_ZT"]);
                           STORAGE_NG = STORAGE_NG + Convert.ToInt32(dtStorageTmp.Rows[j]["STORAGE_NG"]);
                           STORAGE_QS = STORAGE_QS + Convert.ToInt32(dtStorageTmp.Rows[j]["STORAGE_QS"]);
                           STORAGE_EW = STORAGE_EW + Convert.ToInt32(dtStorageTmp.Rows[j]["STORAGE_EW"]);
                       }

                       dr["STORAGE_SW"] = STORAGE_SW;
                       dr["STORAGE_XH"] = STORAGE_XH;
                       dr["STORAGE_ZY"] = STORAGE_ZY;
                       dr["STORAGE_ZT"] = STORAGE_ZT;
                       dr["STORAGE_NG"] = STORAGE_NG;
                       dr["STORAGE_QS"] = STORAGE_QS;
                       dr["STORAGE_EW"] = STORAGE_EW;
                   }
                   else
                   {
                       dr["STORAGE_SW"] = 0;
                       dr["STORAGE_XH"] = 0;
                       dr["STORAGE_ZY"] = 0;
                       dr["STORAGE_ZT"] = 0;
                       dr["STORAGE_NG"] = 0;
                       dr["STORAGE_QS"] = 0;
                       dr["STORAGE_EW"] = 0;
                   }

                   // Outstanding orders have no period split, so a single sum fills the one
                   // ORDER_REMAIN cell. A configuration with no outstanding rows shows 0.
                   if (dtOrderRemainTmp != null && dtOrderRemainTmp.Rows.Count > 0)
                   {
                       Int32 ORDER_REMAIN = 0;

                       for (int j = 0; j < dtOrderRemainTmp.Rows.Count; j++)
                       {
                           ORDER_REMAIN = ORDER_REMAIN + Convert.ToInt32(dtOrderRemainTmp.Rows[j]["ORDER_REMAIN"]);
                       }

                       dr["ORDER_REMAIN"] = ORDER_REMAIN;
                   }
                   else
                   {
                       dr["ORDER_REMAIN"] = 0;
                   }

                   // When dtCar has exactly one row, i is 0 on the only pass. No break test fires,
                   // and the last-row block below is skipped because it needs i > 0, so the report
                   // holds the two captions, one detail row and the grand total, with no subtotal
                   // or series total.
                   dt.Rows.Add(dr);

                   //最后一行
                   if (i == dtCar.Rows.Count - 1 && i > 0)
                   {
                       //写入小计
                       DataRow drXJ = dt.NewRow();
                       // On the last row the closing subtotal uses row i itself, since no later
                       // row will trigger the change check.
                       drXJ["CAR_SERIES_CODE"] = dtCar.Rows[i]["CAR_SERIES_CODE"];
                       // If the last row starts a new base series, as with rows A1 then B1, the
                       // pass for B1 first writes the subtotal for A through the break test, then
                       // B1's detail. This block then writes a one-configuration subtotal for B
                       // and the closing series total.
                       drXJ["CAR_SERIES_CNCODE"] = dtCar.Rows[i]["CAR_SERIES_CNCODE"];
                       drXJ["BASE_SERIES_CODE"] = "小计";
                       drXJ["BASE_SERIES_CNCODE"] = "小计";
                       drXJ["SMALL_CAR_TYPE_CODE"] = "小计";
                       drXJ["SMALL_CAR_TYPE_CN"] = "小计";
                       drXJ["CAR_CONFIG_CODE"] = "小计";

                       // Here both the series code and the base series code come from row i, since
                       // the group being closed is the one the last row belongs to.
                       DataTable dtOrderTemp = GetDTByBaseSeries(dtOrder, drXJ["CAR_SERIES_CODE"].ToString(), dtCar.Rows[i]["BASE_SERIES_CODE"].ToString().Trim());
                       DataTable dtOrderReturnTemp = GetDTByBaseSeries(dtOrderReturn, drXJ["CAR_SERIES_CODE"].ToString(), dtCar.Rows[i]["BASE_SERIES_CODE"].ToString().Trim());
                       DataTable dtDeliveryReturnTemp = GetDTByBaseSeries(dtDeliveryReturn, drXJ["CAR_SERIES_CODE"].ToString(), dtCar.Rows[i]["BASE_SERIES_CODE"].ToString().Trim());
                       DataTable dtOrderCancelTemp = GetDTByBaseSeries(dtOrderCancel, drXJ["CAR_SERIES_CODE"].ToString(), dtCar.Rows[i]["BASE_SERIES_CODE"].ToString().Trim());
                       DataTable dtPurTemp = GetDTByBaseSeries(dtPurFeat, drXJ["CAR_SERIES_CODE"].ToString(), dtCar.Rows[i]["BASE_SERIES_CODE"].ToString().Trim());
                       DataTable dtDeliveryTemp = GetDTByBaseSeries(dtDeliver, drXJ["CAR_SERIES_CODE"].ToString(), dtCar.Rows[i]["BASE_SERIES_CODE"].ToString().Trim());
                       DataTable dtStorageTemp = GetDTByBaseSeries(dtStorage, drXJ["CAR_SERIES_CODE"].ToString(), dtCar.Rows[i]["BASE_SERIES_CODE"].ToString().Trim());
                       DataTable dtOrderRemainTemp = GetDTByBaseSeries(dtOrderRemain, drXJ["CAR_SERIES_CODE"].ToString(), dtCar.Rows[i]["BASE_SERIES_CODE"].ToString().Trim());

                       // The sums below mirror the subtotal block at the top of the loop. Order
                       // rows (0,0,4) and (0,0,5) in the last base series give a year subtotal of
                       // 9.
                       if (dtOrderTemp != null && dtOrderTemp.Rows.Count > 0)
                       {
                           Int32 ORDER_DAY = 0;
                           Int32 ORDER_MONTH = 0;
                           Int32 ORDER_YEAR = 0;

                           for (int j = 0; j < dtOrderTemp.Rows.Count; j++)
                           {
                               ORDER_DAY = ORDER_DAY + Convert.ToInt32(dtOrderTemp.Rows[j]["ORDER_DAY"]);
                               ORDER_MONTH = ORDER_MONTH + Convert.ToInt32(dtOrderTemp.Rows[j]["ORDER_MONTH"]);
                               ORDER_YEAR = ORDER_YEAR + Convert.ToInt32(dtOrderTemp.Rows[j]["ORDER_YEAR"]);
                           }

                           drXJ["ORDER_DAY"] = ORDER_DAY;
                           drXJ["ORDER_MONTH"] = ORDER_MONTH;
                           drXJ["ORDER_YEAR"] = ORDER_YEAR;
                       }
                       else
                       {
                           drXJ["ORDER_DAY"] = 0;
                           drXJ["ORDER_MONTH"] = 0;
                           drXJ["ORDER_YEAR"] = 0;
                       }

                       if (dtOrderReturnTemp != null && dtOrderReturnTemp.Rows.Count > 0)
                       {
                           Int32 ORDER_RETURN_DAY = 0;
                           Int32 ORDER_RETURN_MONTH = 0;
                           Int32 ORDER_RETURN_YEAR = 0;

                           for (int j = 0; j < dtOrderReturnTemp.Rows.Count; j++)
                           {
                               ORDER_RETURN_DAY = ORDER_RETURN_DAY + Convert.ToInt32(dtOrderReturnTemp.Rows[j]["ORDER_RETURN_DAY"]);
                               ORDER_RETURN_MONTH = ORDER_RETURN_MONTH + Convert.ToInt32(dtOrderReturnTemp.Rows[j]["ORDER_RETURN_MONTH"]);
                               ORDER_RETURN_YEAR = ORDER_RETURN_YEAR + Convert.ToInt32(dtOrderReturnTemp.Rows[j]["ORDER_RETURN_YEAR"]);
                           }

                           drXJ["ORDER_RETURN_DAY"] = ORDER_RETURN_DAY;
                           drXJ["ORDER_RETURN_MONTH"] = ORDER_RETURN_MONTH;
                           drXJ["ORDER_RETURN_YEAR"] = ORDER_RETURN_YEAR;
                       }
                       else
                       {
                           drXJ["ORDER_RETURN_DAY"] = 0;
                           drXJ["ORDER_RETURN_MONTH"] = 0;
                           drXJ["ORDER_RETURN_YEAR"] = 0;
                       }

                       if (dtDeliveryReturnTemp != null && dtDeliveryReturnTemp.Rows.Count > 0)
                       {
                           Int32 DELIVERY_RETURN_DAY = 0;
                           Int32 DELIVERY_RETURN_MONTH = 0;
                           Int32 DELIVERY_RETURN_YEAR = 0;

                           for (int j = 0; j < dtDeliveryReturnTemp.Rows.Count; j++)
                           {
                               DELIVERY_RETURN_DAY = DELIVERY_RETURN_DAY + Convert.ToInt32(dtDeliveryReturnTemp.Rows[j]["DELIVERY_RETURN_DAY"]);
                               DELIVERY_RETURN_MONTH = DELIVERY_RETURN_MONTH + Convert.ToInt32(dtDeliveryReturnTemp.Rows[j]["DELIVERY_RETURN_MONTH"]);
                               DELIVERY_RETURN_YEAR = DELIVERY_RETURN_YEAR + Convert.ToInt32(dtDeliveryReturnTemp.Rows[j]["DELIVERY_RETURN_YEAR"]);
                           }
                           drXJ["DELIVERY_RETURN_DAY"] = DELIVERY_RETURN_DAY;
                           drXJ["DELIVERY_RETURN_MONTH"] = DELIVERY_RETURN_MONTH;
                           drXJ["DELIVERY_RETURN_YEAR"] = DELIVERY_RETURN_YEAR;
                       }
                       else
                       {
                           drXJ["DELIVERY_RETURN_DAY"] = 0;
                           drXJ["DELIVERY_RETURN_MONTH"] = 0;
                           drXJ["DELIVERY_RETURN_YEAR"] = 0;
                       }

                       if (dtOrderCancelTemp != null && dtOrderCancelTemp.Rows.Count > 0)
                       {
                           Int32 ORDER_CANCEL_DAY = 0;
                           Int32 ORDER_CANCEL_MONTH = 0;
                           Int32 ORDER_CANCEL_YEAR = 0;

                           for (int j = 0; j < dtOrderCancelTemp.Rows.Count; j++)
                           {
                               ORDER_CANCEL_DAY = ORDER_CANCEL_DAY + Convert.ToInt32(dtOrderCancelTemp.Rows[j]["ORDER_CANCEL_DAY"]);
                               ORDER_CANCEL_MONTH = ORDER_CANCEL_MONTH + Convert.ToInt32(dtOrderCancelTemp.Rows[j]["ORDER_CANCEL_MONTH"]);
                               ORDER_CANCEL_YEAR = ORDER_CANCEL_YEAR + Convert.ToInt32(dtOrderCancelTemp.Rows[j]["ORDER_CANCEL_YEAR"]);
                           }

                           drXJ["ORDER_CANCEL_DAY"] = ORDER_CANCEL_DAY;
                           drXJ["ORDER_CANCEL_MONTH"] = ORDER_CANCEL_MONTH;
                           drXJ["ORDER_CANCEL_YEAR"] = ORDER_CANCEL_YEAR;
                       }
                       else
                       {
                           drXJ["ORDER_CANCEL_DAY"] = 0;
                           drXJ["ORDER_CANCEL_MONTH"] = 0;
                           drXJ["ORDER_CANCEL_YEAR"] = 0;
                       }

                       // Pickup quantities of 1 for the day, 3 for the month and 8 for the year in
                       // the last base series are written as they are, because this block adds
                       // nothing else to them.
                       if (dtPurTemp != null && dtPurTemp.Rows.Count > 0)
                       {
                           Int32 PUR_FEAT_DAY = 0;
                           Int32 PUR_FEAT_MONTH = 0;
                           Int32 PUR_FEAT_YEAR = 0;

                           for (int j = 0; j < dtPurTemp.Rows.Count; j++)
                           {
                               PUR_FEAT_DAY = PUR_FEAT_DAY + Convert.ToInt32(dtPurTemp.Rows[j]["PUR_FEAT_DAY"]);
                               PUR_FEAT_MONTH = PUR_FEAT_MONTH + Convert.ToInt32(dtPurTemp.Rows[j]["PUR_FEAT_MONTH"]);
                               PUR_FEAT_YEAR = PUR_FEAT_YEAR + Convert.ToInt32(dtPurTemp.Rows[j]["PUR_FEAT_YEAR"]);
                           }

                           drXJ["PUR_FEAT_DAY"] = PUR_FEAT_DAY;
                           drXJ["PUR_FEAT_MONTH"] = PUR_FEAT_MONTH;
                           drXJ["PUR_FEAT_YEAR"] = PUR_FEAT_YEAR;
                       }
                       else
                       {
                           drXJ["PUR_FEAT_DAY"] = 0;
                           drXJ["PUR_FEAT_MONTH"] = 0;
                           drXJ["PUR_FEAT_YEAR"] = 0;
                       }

                       if (dtDeliveryTemp != null && dtDeliveryTemp.Rows.Count > 0)
                       {
                           Int32 DELIVERY_FEAT_DAY = 0;
                           Int32 DELIVERY_FEAT_MONTH = 0;
                           Int32 DELIVERY_FEAT_YEAR = 0;

                           for (int j = 0; j < dtDeliveryTemp.Rows.Count; j++)
                           {
                               DELIVERY_FEAT_DAY = DELIVERY_FEAT_DAY + Convert.ToInt32(dtDeliveryTemp.Rows[j]["DELIVERY_FEAT_DAY"]);
                               DELIVERY_FEAT_MONTH = DELIVERY_FEAT_MONTH + Convert.ToInt32(dtDeliveryTemp.Rows[j]["DELIVERY_FEAT_MONTH"]);
                               DELIVERY_FEAT_YEAR = DELIVERY_FEAT_YEAR + Convert.ToInt32(dtDeliveryTemp.Rows[j]["DELIVERY_FEAT_YEAR"]);
                           }
                           drXJ["DELIVERY_FEAT_DAY"] = DELIVERY_FEAT_DAY;
                           drXJ["DELIVERY_FEAT_MONTH"] = DELIVERY_FEAT_MONTH;
                           drXJ["DELIVERY_FEAT_YEAR"] = DELIVERY_FEAT_YEAR;
                       }
                       else
                       {
                           drXJ["DELIVERY_FEAT_DAY"] = 0;
                           drXJ["DELIVERY_FEAT_MONTH"] = 0;
                           drXJ["DELIVERY_FEAT_YEAR"] = 0;
                       }

                       // For the last base series, storage rows (2,0,0,0,0,0,0), (0,1,0,0,0,0,0)
                       // and (1,0,0,0,0,0,0) give SW 3 and XH 1, with 0 in the other five storage
                       // columns.
                       if (dtStorageTemp != null && dtStorageTemp.Rows.Count > 0)
                       {
                           Int32 STORAGE_SW = 0;
                           Int32 STORAGE_XH = 0;
                           Int32 STORAGE_ZY = 0;
                           Int32 STORAGE_ZT = 0;
                           Int32 STORAGE_NG = 0;
                           Int32 STORAGE_QS = 0;
                           Int32 STORAGE_EW = 0;

                           for (int j = 0; j < dtStorageTemp.Rows.Count; j++)
                           {
                               STORAGE_SW = STORAGE_SW + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_SW"]);
                               STORAGE_XH = STORAGE_XH + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_XH"]);
                               STORAGE_ZY = STORAGE_ZY + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_ZY"]);
                               STORAGE_ZT = STORAGE_ZT + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_ZT"]);
                               STORAGE_NG = STORAGE_NG + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_NG"]);
                               STORAGE_QS = STORAGE_QS + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_QS"]);
                               STORAGE_EW = STORAGE_EW + Convert.ToInt32(dtStorageTemp.Rows[j]["STORAGE_EW"]);
                           }

                           drXJ["STORAGE_SW"] = STORAGE_SW;
                           drXJ["STORAGE_XH"] = STORAGE_XH;
                           drXJ["STORAGE_ZY"] = STORAGE_ZY;
                           drXJ["STORAGE_ZT"] = STORAGE_ZT;
                           drXJ["STORAGE_NG"] = STORAGE_NG;
                           drXJ["STORAGE_QS"] = STORAGE_QS;
                           drXJ["STORAGE_EW"] = STORAGE_EW;
                       }
                       else
                       {
                           drXJ["STORAGE_SW"] = 0;
                           drXJ["STORAGE_XH"] = 0;
                           drXJ["STORAGE_ZY"] = 0;
                           drXJ["STORAGE_ZT"] = 0;
                           drXJ["STORAGE_NG"] = 0;
                           drXJ["STORAGE_QS"] = 0;
                           drXJ["STORAGE_EW"] = 0;
                       }

                       if (dtOrderRemainTemp != null && dtOrderRemainTemp.Rows.Count > 0)
                       {
                           Int32 ORDER_REMAIN = 0;

                           for (int j = 0; j < dtOrderRemainTemp.Rows.Count; j++)
                           {
                               ORDER_REMAIN = ORDER_REMAIN + Convert.ToInt32(dtOrderRemainTemp.Rows[j]["ORDER_REMAIN"]);
                           }

                           drXJ["ORDER_REMAIN"] = ORDER_REMAIN;
                       }
                       else
                       {
                           drXJ["ORDER_REMAIN"] = 0;
                       }
                       // This subtotal is added right after the last detail row and before the
                       // closing series total, which keeps the same subtotal-then-total order used
                       // for the earlier groups.
                       dt.Rows.Add(drXJ);

                       //写入合计
                       DataRow drHJ = dt.NewRow();
                       // The closing series total is written whenever this block runs, even when
                       // the last row belongs to the same series as the row before it, because no
                       // later pass exists to write it.
                       drHJ["CAR_SERIES_CODE"] = "合计";
                       drHJ["CAR_SERIES_CNCODE"] = "合计";
                       drHJ["BASE_SERIES_CODE"] = "合计";
                       drHJ["BASE_SERIES_CNCODE"] = "合计";
                       drHJ["SMALL_CAR_TYPE_CODE"] = "合计";
                       drHJ["SMALL_CAR_TYPE_CN"] = "合计";
                       drHJ["CAR_CONFIG_CODE"] = "合计";

                       // The names end in 1 because the subtotal variables above are still in
                       // scope in this same block.
                       DataTable dtOrderTemp1 = GetDTBySeries(dtOrder, dtCar.Rows[i]["CAR_SERIES_CODE"].ToString().Trim());
                       DataTable dtOrderReturnTemp1 = GetDTBySeries(dtOrderReturn, dtCar.Rows[i]["CAR_SERIES_CODE"].ToString().Trim());
                       DataTable dtDeliveryReturnTemp1 = GetDTBySeries(dtDeliveryReturn, dtCar.Rows[i]["CAR_SERIES_CODE"].ToString().Trim());
                       DataTable dtOrderCancelTemp1 = GetDTBySeries(dtOrderCancel, dtCar.Rows[i]["CAR_SERIES_CODE"].ToString().Trim());
                       DataTable dtPurTemp1 = GetDTBySeries(dtPurFeat, dtCar.Rows[i]["CAR_SERIES_CODE"].ToString().Trim());
                       DataTable dtDeliveryTemp1 = GetDTBySeries(dtDeliver, dtCar.Rows[i]["CAR_SERIES_CODE"].ToString().Trim());
                       DataTable dtStorageTemp1 = GetDTBySeries(dtStorage, dtCar.Rows[i]["CAR_SERIES_CODE"].ToString().Trim());
                       DataTable dtOrderRemainTemp1 = GetDTBySeries(dtOrderRemain, dtCar.Rows[i]["CAR_SERIES_CODE"].ToString().Trim());

                       // These sums cover every source row of the last row's series. The last
                       // series therefore gets exactly one total, written here, since the break
                       // test only fires for series that end before the last row.
                       if (dtOrderTemp1 != null && dtOrderTemp1.Rows.Count > 0)
                       {
                           Int32 ORDER_DAY = 0;
                           Int32 ORDER_MONTH = 0;
                           Int32 ORDER_YEAR = 0;

                           for (int j = 0; j < dtOrderTemp1.Rows.Count; j++)
                           {
                               ORDER_DAY = ORDER_DAY + Convert.ToInt32(dtOrderTemp1.Rows[j]["ORDER_DAY"]);
                               ORDER_MONTH = ORDER_MONTH + Convert.ToInt32(dtOrderTemp1.Rows[j]["ORDER_MONTH"]);
                               ORDER_YEAR = ORDER_YEAR + Convert.ToInt32(dtOrderTemp1.Rows[j]["ORDER_YEAR"]);
                           }

                           drHJ["ORDER_DAY"] = ORDER_DAY;
                           drHJ["ORDER_MONTH"] = ORDER_MONTH;
                           drHJ["ORDER_YEAR"] = ORDER_YEAR;
                       }
                       else
                       {
                           drHJ["ORDER_DAY"] = 0;
                           drHJ["ORDER_MONTH"] = 0;
                           drHJ["ORDER_YEAR"] = 0;
                       }

                       if (dtOrderReturnTemp1 != null && dtOrderReturnTemp1.Rows.Count > 0)
                       {
                           Int32 ORDER_RETURN_DAY = 0;
                           Int32 ORDER_RETURN_MONTH = 0;
                           Int32 ORDER_RETURN_YEAR = 0;

                           for (int j = 0; j < dtOrderReturnTemp1.Rows.Count; j++)
                           {
                               ORDER_RETURN_DAY = ORDER_RETURN_DAY + Convert.ToInt32(dtOrderReturnTemp1.Rows[j]["ORDER_RETURN_DAY"]);
                               ORDER_RETURN_MONTH = ORDER_RETURN_MONTH + Convert.ToInt32(dtOrderReturnTemp1.Rows[j]["ORDER_RETURN_MONTH"]);
                               ORDER_RETURN_YEAR = ORDER_RETURN_YEAR + Convert.ToInt32(dtOrderReturnTemp1.Rows[j]["ORDER_RETURN_YEAR"]);
                           }

                           drHJ["ORDER_RETURN_DAY"] = ORDER_RETURN_DAY;
                           drHJ["ORDER_RETURN_MONTH"] = ORDER_RETURN_MONTH;
                           drHJ["ORDER_RETURN_YEAR"] = ORDER_RETURN_YEAR;
                       }
                       else
                       {
                           drHJ["ORDER_RETURN_DAY"] = 0;
                           drHJ["ORDER_RETURN_MONTH"] = 0;
                           drHJ["ORDER_RETURN_YEAR"] = 0;
                       }

                       if (dtDeliveryReturnTemp1 != null && dtDeliveryReturnTemp1.Rows.Count > 0)
                       {
                           Int32 DELIVERY_RETURN_DAY = 0;
                           Int32 DELIVERY_RETURN_MONTH = 0;
                           Int32 DELIVERY_RETURN_YEAR = 0;

                           for (int j = 0; j < dtDeliveryReturnTemp1.Rows.Count; j++)
                           {
                               DELIVERY_RETURN_DAY = DELIVERY_RETURN_DAY + Convert.ToInt32(dtDeliveryReturnTemp1.Rows[j]["DELIVERY_RETURN_DAY"]);
                               DELIVERY_RETURN_MONTH = DELIVERY_RETURN_MONTH + Convert.ToInt32(dtDeliveryReturnTemp1.Rows[j]["DELIVERY_RETURN_MONTH"]);
                               DELIVERY_RETURN_YEAR = DELIVERY_RETURN_YEAR + Convert.ToInt32(dtDeliveryReturnTemp1.Rows[j]["DELIVERY_RETURN_YEAR"]);
                           }

                           drHJ["DELIVERY_RETURN_DAY"] = DELIVERY_RETURN_DAY;
                           drHJ["DELIVERY_RETURN_MONTH"] = DELIVERY_RETURN_MONTH;
                           drHJ["DELIVERY_RETURN_YEAR"] = DELIVERY_RETURN_YEAR;
                       }
                       else
                       {
                           drHJ["DELIVERY_RETURN_DAY"] = 0;
                           drHJ["DELIVERY_RETURN_MONTH"] = 0;
                           drHJ["DELIVERY_RETURN_YEAR"] = 0;
                       }

                       if (dtOrderCancelTemp1 != null && dtOrderCancelTemp1.Rows.Count > 0)
                       {
                           Int32 ORDER_CANCEL_DAY = 0;
                           Int32 ORDER_CANCEL_MONTH = 0;
                           Int32 ORDER_CANCEL_YEAR = 0;

                           for (int j = 0; j < dtOrderCancelTemp1.Rows.Count; j++)
                           {
                               ORDER_CANCEL_DAY = ORDER_CANCEL_DAY + Convert.ToInt32(dtOrderCancelTemp1.Rows[j]["ORDER_CANCEL_DAY"]);
                               ORDER_CANCEL_MONTH = ORDER_CANCEL_MONTH + Convert.ToInt32(dtOrderCancelTemp1.Rows[j]["ORDER_CANCEL_MONTH"]);
                               ORDER_CANCEL_YEAR = ORDER_CANCEL_YEAR + Convert.ToInt32(dtOrderCancelTemp1.Rows[j]["ORDER_CANCEL_YEAR"]);
                           }

                           drHJ["ORDER_CANCEL_DAY"] = ORDER_CANCEL_DAY;
                           drHJ["ORDER_CANCEL_MONTH"] = ORDER_CANCEL_MONTH;
                           drHJ["ORDER_CANCEL_YEAR"] = ORDER_CANCEL_YEAR;
                       }
                       else
                       {
                           drHJ["ORDER_CANCEL_DAY"] = 0;
                           drHJ["ORDER_CANCEL_MONTH"] = 0;
                           drHJ["ORDER_CANCEL_YEAR"] = 0;
                       }

                       if (dtPurTemp1 != null && dtPurTemp1.Rows.Count > 0)
                       {
                           Int32 PUR_FEAT_DAY = 0;
                           Int32 PUR_FEAT_MONTH = 0;
                           Int32 PUR_FEAT_YEAR = 0;

                           for (int j = 0; j < dtPurTemp1.Rows.Count; j++)
                           {
                               PUR_FEAT_DAY = PUR_FEAT_DAY + Convert.ToInt32(dtPurTemp1.Rows[j]["PUR_FEAT_DAY"]);
                               PUR_FEAT_MONTH = PUR_FEAT_MONTH + Convert.ToInt32(dtPurTemp1.Rows[j]["PUR_FEAT_MONTH"]);
                               PUR_FEAT_YEAR = PUR_FEAT_YEAR + Convert.ToInt32(dtPurTemp1.Rows[j]["PUR_FEAT_YEAR"]);
                           }

                           drHJ["PUR_FEAT_DAY"] = PUR_FEAT_DAY;
                           drHJ["PUR_FEAT_MONTH"] = PUR_FEAT_MONTH;
                           drHJ["PUR_FEAT_YEAR"] = PUR_FEAT_YEAR;
                       }
                       else
                       {
                           drHJ["PUR_FEAT_DAY"] = 0;
                           drHJ["PUR_FEAT_MONTH"] = 0;
                           drHJ["PUR_FEAT_YEAR"] = 0;
                       }

                       // Delivery figures for the whole last series come from one filter on the
                       // series code alone. Base series rows of 2 and 6 in the year column give a
                       // year total of 8.
                       if (dtDeliveryTemp1 != null && dtDeliveryTemp1.Rows.Count > 0)
                       {
                           Int32 DELIVERY_FEAT_DAY = 0;
                           Int32 DELIVERY_FEAT_MONTH = 0;
                           Int32 DELIVERY_FEAT_YEAR = 0;

                           for (int j = 0; j < dtDeliveryTemp1.Rows.Count; j++)
                           {
                               DELIVERY_FEAT_DAY = DELIVERY_FEAT_DAY + Convert.ToInt32(dtDeliveryTemp1.Rows[j]["DELIVERY_FEAT_DAY"]);
                               DELIVERY_FEAT_MONTH = DELIVERY_FEAT_MONTH + Convert.ToInt32(dtDeliveryTemp1.Rows[j]["DELIVERY_FEAT_MONTH"]);
                               DELIVERY_FEAT_YEAR = DELIVERY_FEAT_YEAR + Convert.ToInt32(dtDeliveryTemp1.Rows[j]["DELIVERY_FEAT_YEAR"]);
                           }
                           drHJ["DELIVERY_FEAT_DAY"] = DELIVERY_FEAT_DAY;
                           drHJ["DELIVERY_FEAT_MONTH"] = DELIVERY_FEAT_MONTH;
                           drHJ["DELIVERY_FEAT_YEAR"] = DELIVERY_FEAT_YEAR;
                       }
                       else
                       {
                           drHJ["DELIVERY_FEAT_DAY"] = 0;
                           drHJ["DELIVERY_FEAT_MONTH"] = 0;
                           drHJ["DELIVERY_FEAT_YEAR"] = 0;
                       }

                       if (dtStorageTemp1 != null && dtStorageTemp1.Rows.Count > 0)
                       {
                           Int32 STORAGE_SW = 0;
                           Int32 STORAGE_XH = 0;
                           Int32 STORAGE_ZY = 0;
                           Int32 STORAGE_ZT = 0;
                           Int32 STORAGE_NG = 0;
                           Int32 STORAGE_QS = 0;
                           Int32 STORAGE_EW = 0;

                           for (int j = 0; j < dtStorageTemp1.Rows.Count; j++)
                           {
                               STORAGE_SW = STORAGE_SW + Convert.ToInt32(dtStorageTemp1.Rows[j]["STORAGE_SW"]);
                               STORAGE_XH = STORAGE_XH + Convert.ToInt32(dtStorageTemp1.Rows[j]["STORAGE_XH"]);
                               STORAGE_ZY = STORAGE_ZY + Convert.ToInt32(dtStorageTemp1.Rows[j]["STORAGE_ZY"]);
                               STORAGE_ZT = STORAGE_ZT + Convert.ToInt32(dtStorageTemp1.Rows[j]["STORAGE_ZT"]);
                               STORAGE_NG = STORAGE_NG + Convert.ToInt32(dtStorageTemp1.Rows[j]["STORAGE_NG"]);
                               STORAGE_QS = STORAGE_QS + Convert.ToInt32(dtStorageTemp1.Rows[j]["STORAGE_QS"]);
                               STORAGE_EW = STORAGE_EW + Convert.ToInt32(dtStorageTemp1.Rows[j]["STORAGE_EW"]);
                           }

                           drHJ["STORAGE_SW"] = STORAGE_SW;
                           drHJ["STORAGE_XH"] = STORAGE_XH;
                           drHJ["STORAGE_ZY"] = STORAGE_ZY;
                           drHJ["STORAGE_ZT"] = STORAGE_ZT;
                           drHJ["STORAGE_NG"] = STORAGE_NG;
                           drHJ["STORAGE_QS"] = STORAGE_QS;
                           drHJ["STORAGE_EW"] = STORAGE_EW;
                       }
                       else
                       {
                           drHJ["STORAGE_SW"] = 0;
                           drHJ["STORAGE_XH"] = 0;
                           drHJ["STORAGE_ZY"] = 0;
                           drHJ["STORAGE_ZT"] = 0;
                           drHJ["STORAGE_NG"] = 0;
                           drHJ["STORAGE_QS"] = 0;
                           drHJ["STORAGE_EW"] = 0;
                       }

                       if (dtOrderRemainTemp1 != null && dtOrderRemainTemp1.Rows.Count > 0)
                       {
                           Int32 ORDER_REMAIN = 0;

                           for (int j = 0; j < dtOrderRemainTemp1.Rows.Count; j++)
                           {
                               ORDER_REMAIN = ORDER_REMAIN + Convert.ToInt32(dtOrderRemainTemp1.Rows[j]["ORDER_REMAIN"]);
                           }

                           drHJ["ORDER_REMAIN"] = ORDER_REMAIN;
                       }
                       else
                       {
                           drHJ["ORDER_REMAIN"] = 0;
                       }

                       // After this Add the loop ends, and only the grand total row is left to be
                       // written.
                       dt.Rows.Add(drHJ);
                   }
               }

               //写入整体合计
               DataRow drZT = dt.NewRow();

               // The grand total is written once, after the loop, and only when dtCar had rows.
               // All seven of its label cells read 总计.
               drZT["CAR_SERIES_CODE"] = "总计";
               drZT["CAR_SERIES_CNCODE"] = "总计";
               drZT["BASE_SERIES_CODE"] = "总计";
               drZT["BASE_SERIES_CNCODE"] = "总计";
               drZT["SMALL_CAR_TYPE_CODE"] = "总计";
               drZT["SMALL_CAR_TYPE_CN"] = "总计";
               drZT["CAR_CONFIG_CODE"] = "总计";

               // The grand total sums every row each source query returned, not just the rows that
               // matched a configuration in dtCar, so it can differ from the sum of the series
               // totals.
               if (dtOrder != null && dtOrder.Rows.Count > 0)
               {
                   // Worked case: year rows of 3 for A1 and 5 for a configuration in a series with
                   // no row in dtCar give 8 in this row's year column, while the series totals
                   // above add up to 3.
                   Int32 ORDER_DAY = 0;
                   Int32 ORDER_MONTH = 0;
                   Int32 ORDER_YEAR = 0;

                   for (int j = 0; j < dtOrder.Rows.Count; j++)
                   {
                       ORDER_DAY = ORDER_DAY + Convert.ToInt32(dtOrder.Rows[j]["ORDER_DAY"]);
                       ORDER_MONTH = ORDER_MONTH + Convert.ToInt32(dtOrder.Rows[j]["ORDER_MONTH"]);
                       ORDER_YEAR = ORDER_YEAR + Convert.ToInt32(dtOrder.Rows[j]["ORDER_YEAR"]);
                   }

                   drZT["ORDER_DAY"] = ORDER_DAY;
                   drZT["ORDER_MONTH"] = ORDER_MONTH;
                   drZT["ORDER_YEAR"] = ORDER_YEAR;
               }
               else
               {
                   // A null or empty source table gives zeros here as well. Every one of the 33
                   // cells is therefore filled once dtCar has rows.
                   drZT["ORDER_DAY"] = 0;
                   drZT["ORDER_MONTH"] = 0;
                   drZT["ORDER_YEAR"] = 0;
               }

               // Return totals come from the whole return table. A report with no returns at all
               // shows 0 in all three return columns of this row.
               if (dtOrderReturn != null && dtOrderReturn.Rows.Count > 0)
               {
                   Int32 ORDER_RETURN_DAY = 0;
                   Int32 ORDER_RETURN_MONTH = 0;
                   Int32 ORDER_RETURN_YEAR = 0;

                   for (int j = 0; j < dtOrderReturn.Rows.Count; j++)
                   {
                       ORDER_RETURN_DAY = ORDER_RETURN_DAY + Convert.ToInt32(dtOrderReturn.Rows[j]["ORDER_RETURN_DAY"]);
                       ORDER_RETURN_MONTH = ORDER_RETURN_MONTH + Convert.ToInt32(dtOrderReturn.Rows[j]["ORDER_RETURN_MONTH"]);
                       ORDER_RETURN_YEAR = ORDER_RETURN_YEAR + Convert.ToInt32(dtOrderReturn.Rows[j]["ORDER_RETURN_YEAR"]);
                   }

                   drZT["ORDER_RETURN_DAY"] = ORDER_RETURN_DAY;
                   drZT["ORDER_RETURN_MONTH"] = ORDER_RETURN_MONTH;
                   drZT["ORDER_RETURN_YEAR"] = ORDER_RETURN_YEAR;
               }
               else
               {
                   drZT["ORDER_RETURN_DAY"] = 0;
                   drZT["ORDER_RETURN_MONTH"] = 0;
                   drZT["ORDER_RETURN_YEAR"] = 0;
               }

               if (dtDeliveryReturn != null && dtDeliveryReturn.Rows.Count > 0)
               {
                   Int32 DELIVERY_RETURN_DAY = 0;
                   Int32 DELIVERY_RETURN_MONTH = 0;
                   Int32 DELIVERY_RETURN_YEAR = 0;

                   for (int j = 0; j < dtDeliveryReturn.Rows.Count; j++)
                   {
                       DELIVERY_RETURN_DAY = DELIVERY_RETURN_DAY + Convert.ToInt32(dtDeliveryReturn.Rows[j]["DELIVERY_RETURN_DAY"]);
                       DELIVERY_RETURN_MONTH = DELIVERY_RETURN_MONTH + Convert.ToInt32(dtDeliveryReturn.Rows[j]["DELIVERY_RETURN_MONTH"]);
                       DELIVERY_RETURN_YEAR = DELIVERY_RETURN_YEAR + Convert.ToInt32(dtDeliveryReturn.Rows[j]["DELIVERY_RETURN_YEAR"]);
                   }
                   drZT["DELIVERY_RETURN_DAY"] = DELIVERY_RETURN_DAY;
                   drZT["DELIVERY_RETURN_MONTH"] = DELIVERY_RETURN_MONTH;
                   drZT["DELIVERY_RETURN_YEAR"] = DELIVERY_RETURN_YEAR;
               }
               else
               {
                   drZT["DELIVERY_RETURN_DAY"] = 0;
                   drZT["DELIVERY_RETURN_MONTH"] = 0;
                   drZT["DELIVERY_RETURN_YEAR"] = 0;
               }

               if (dtOrderCancel != null && dtOrderCancel.Rows.Count > 0)
               {
                   Int32 ORDER_CANCEL_DAY = 0;
                   Int32 ORDER_CANCEL_MONTH = 0;
                   Int32 ORDER_CANCEL_YEAR = 0;

                   for (int j = 0; j < dtOrderCancel.Rows.Count; j++)
                   {
                       ORDER_CANCEL_DAY = ORDER_CANCEL_DAY + Convert.ToInt32(dtOrderCancel.Rows[j]["ORDER_CANCEL_DAY"]);
                       ORDER_CANCEL_MONTH = ORDER_CANCEL_MONTH + Convert.ToInt32(dtOrderCancel.Rows[j]["ORDER_CANCEL_MONTH"]);
                       ORDER_CANCEL_YEAR = ORDER_CANCEL_YEAR + Convert.ToInt32(dtOrderCancel.Rows[j]["ORDER_CANCEL_YEAR"]);
                   }

                   drZT["ORDER_CANCEL_DAY"] = ORDER_CANCEL_DAY;
                   drZT["ORDER_CANCEL_MONTH"] = ORDER_CANCEL_MONTH;
                   drZT["ORDER_CANCEL_YEAR"] = ORDER_CANCEL_YEAR;
               }
               else
               {
                   drZT["ORDER_CANCEL_DAY"] = 0;
                   drZT["ORDER_CANCEL_MONTH"] = 0;
                   drZT["ORDER_CANCEL_YEAR"] = 0;
               }

               // This row adds PUR_QTY sums, not record counts, so a single pickup record of
               // quantity 5 contributes 5 to each period column whose range contains it.
               if (dtPurFeat != null && dtPurFeat.Rows.Count > 0)
               {
                   Int32 PUR_FEAT_DAY = 0;
                   Int32 PUR_FEAT_MONTH = 0;
                   Int32 PUR_FEAT_YEAR = 0;

                   for (int j = 0; j < dtPurFeat.Rows.Count; j++)
                   {
                       PUR_FEAT_DAY = PUR_FEAT_DAY + Convert.ToInt32(dtPurFeat.Rows[j]["PUR_FEAT_DAY"]);
                       PUR_FEAT_MONTH = PUR_FEAT_MONTH + Convert.ToInt32(dtPurFeat.Rows[j]["PUR_FEAT_MONTH"]);
                       PUR_FEAT_YEAR = PUR_FEAT_YEAR + Convert.ToInt32(dtPurFeat.Rows[j]["PUR_FEAT_YEAR"]);
                   }

                   drZT["PUR_FEAT_DAY"] = PUR_FEAT_DAY;
                   drZT["PUR_FEAT_MONTH"] = PUR_FEAT_MONTH;
                   drZT["PUR_FEAT_YEAR"] = PUR_FEAT_YEAR;
               }
               else
               {
                   drZT["PUR_FEAT_DAY"] = 0;
                   drZT["PUR_FEAT_MONTH"] = 0;
                   drZT["PUR_FEAT_YEAR"] = 0;
               }

               // Delivery grand totals follow DEL_TYPE in the same way as the detail rows, because
               // the unfiltered dtDeliver already reflects that choice.
               if (dtDeliver != null && dtDeliver.Rows.Count > 0)
               {
                   Int32 DELIVERY_FEAT_DAY = 0;
                   Int32 DELIVERY_FEAT_MONTH = 0;
                   Int32 DELIVERY_FEAT_YEAR = 0;

                   for (int j = 0; j < dtDeliver.Rows.Count; j++)
                   {
                       DELIVERY_FEAT_DAY = DELIVERY_FEAT_DAY + Convert.ToInt32(dtDeliver.Rows[j]["DELIVERY_FEAT_DAY"]);
                       DELIVERY_FEAT_MONTH = DELIVERY_FEAT_MONTH + Convert.ToInt32(dtDeliver.Rows[j]["DELIVERY_FEAT_MONTH"]);
                       DELIVERY_FEAT_YEAR = DELIVERY_FEAT_YEAR + Convert.ToInt32(dtDeliver.Rows[j]["DELIVERY_FEAT_YEAR"]);
                   }
                   drZT["DELIVERY_FEAT_DAY"] = DELIVERY_FEAT_DAY;
                   drZT["DELIVERY_FEAT_MONTH"] = DELIVERY_FEAT_MONTH;
                   drZT["DELIVERY_FEAT_YEAR"] = DELIVERY_FEAT_YEAR;
               }
               else
               {
                   drZT["DELIVERY_FEAT_DAY"] = 0;
                   drZT["DELIVERY_FEAT_MONTH"] = 0;
                   drZT["DELIVERY_FEAT_YEAR"] = 0;
               }

               if (dtStorage != null && dtStorage.Rows.Count > 0)
               {
                   Int32 STORAGE_SW = 0;
                   Int32 STORAGE_XH = 0;
                   Int32 STORAGE_ZY = 0;
                   Int32 STORAGE_ZT = 0;
                   Int32 STORAGE_NG = 0;
                   Int32 STORAGE_QS = 0;
                   Int32 STORAGE_EW = 0;

                   for (int j = 0; j < dtStorage.Rows.Count; j++)
                   {
                       STORAGE_SW = STORAGE_SW + Convert.ToInt32(dtStorage.Rows[j]["STORAGE_SW"]);
                       STORAGE_XH = STORAGE_XH + Convert.ToInt32(dtStorage.Rows[j]["STORAGE_XH"]);
                       STORAGE_ZY = STORAGE_ZY + Convert.ToInt32(dtStorage.Rows[j]["STORAGE_ZY"]);
                       STORAGE_ZT = STORAGE_ZT + Convert.ToInt32(dtStorage.Rows[j]["STORAGE_ZT"]);
                       STORAGE_NG = STORAGE_NG + Convert.ToInt32(dtStorage.Rows[j]["STORAGE_NG"]);
                       STORAGE_QS = STORAGE_QS + Convert.ToInt32(dtStorage.Rows[j]["STORAGE_QS"]);
                       STORAGE_EW = STORAGE_EW + Convert.ToInt32(dtStorage.Rows[j]["STORAGE_EW"]);
                   }

                   drZT["STORAGE_SW"] = STORAGE_SW;
                   drZT["STORAGE_XH"] = STORAGE_XH;
                   drZT["STORAGE_ZY"] = STORAGE_ZY;
                   drZT["STORAGE_ZT"] = STORAGE_ZT;
                   drZT["STORAGE_NG"] = STORAGE_NG;
                   drZT["STORAGE_QS"] = STORAGE_QS;
                   drZT["STORAGE_EW"] = STORAGE_EW;
               }
               else
               {
                   drZT["STORAGE_SW"] = 0;
                   drZT["STORAGE_XH"] = 0;
                   drZT["STORAGE_ZY"] = 0;
                   drZT["STORAGE_ZT"] = 0;
                   drZT["STORAGE_NG"] = 0;
                   drZT["STORAGE_QS"] = 0;
                   drZT["STORAGE_EW"] = 0;
               }

               // When QUERY_DATE equals today's date, the outstanding table is not read at all, so
               // this total then counts live orders with no date bound.
               if (dtOrderRemain != null && dtOrderRemain.Rows.Count > 0)
               {
                   Int32 ORDER_REMAIN = 0;

                   for (int j = 0; j < dtOrderRemain.Rows.Count; j++)
                   {
                       ORDER_REMAIN = ORDER_REMAIN + Convert.ToInt32(dtOrderRemain.Rows[j]["ORDER_REMAIN"]);
                   }

                   drZT["ORDER_REMAIN"] = ORDER_REMAIN;
               }
               else
               {
                   drZT["ORDER_REMAIN"] = 0;
               }

               // The grand total is the last row. For three configurations in two base series of
               // one series, the table holds 2 captions, 3 details, 2 subtotals, 1 series total
               // and this row, 9 rows in all.
               dt.Rows.Add(drZT);
           }

           // The table returned holds, in order, two header rows, then detail rows with subtotal
           // and series total rows placed between groups, then the grand total.
           return dt;
       }

       /// <summary>
        /// 按车型+基准车系+车系查询
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="CAR_SERIES_CODE"></param>
        /// <returns></returns>
        private DataTable GetDTByCarConfig(DataTable dt,string CAR_SERIES_CODE,string BASE_SERIES_CODE,string CAR_CONFIG_CODE)
       {
           // Null stands for both a missing table and no match, and every caller treats null as
           // zero.
           if (dt != null && dt.Rows.Count > 0)
           {
               // The codes are placed inside single-quoted DataTable filter literals, so a code
               // that contains a single quote changes the meaning of the expression.
               DataRow[] drs = dt.Select(" CAR_SERIES_CODE ='" + CAR_SERIES_CODE + "' AND BASE_SERIES_CODE = '" + BASE_SERIES_CODE + "' AND CAR_CONFIG_CODE = '" + CAR_CONFIG_CODE + "' ");
               // CopyToDataTable throws when it is given no rows, so an empty match must return
               // null before that call.
               if (drs.Length > 0)
               {
                   // The result is a fresh table detached from the source, which stays unchanged.
                   return drs.CopyToDataTable();
               }
               else
               {
                   // This helper copies the matching rows into a new table on each call. The
                   // detail block alone makes eight such calls per configuration, and each summary
                   // row makes eight more.
                   return null;
               }
           }
           else
           {
               return null;
           }
       }

        /// <summary>
        /// 按基准车系+车系查询
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="CAR_SERIES_CODE"></param>
        /// <returns></returns>
        private DataTable GetDTByBaseSeries(DataTable dt, string CAR_SERIES_CODE, string BASE_SERIES_CODE)
        {
            // This works the same way as GetDTByCarConfig but matches one level higher, at series
            // plus base series.
            if (dt != null && dt.Rows.Count > 0)
            {
                // The filter has the form CAR_SERIES_CODE ='S' AND BASE_SERIES_CODE = 'B'. With S1
                // and B1 it selects the rows of every configuration under series S1 and base
                // series B1, in the source table's order.
                DataRow[] drs = dt.Select(" CAR_SERIES_CODE ='" + CAR_SERIES_CODE + "' AND BASE_SERIES_CODE = '" + BASE_SERIES_CODE + "' ");
                // Select returns an empty array, not null, when nothing matches, so the length
                // test is what decides between copying and returning null.
                if (drs.Length > 0)
                {
                    return drs.CopyToDataTable();
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Filters on series code only and is used for series totals. It returns null when there is
        /// no table or no match.
        /// </summary>
        private DataTable GetDTBySeries(DataTable dt, string CAR_SERIES_CODE)
        {
            // With the series code S1, the filter text is CAR_SERIES_CODE ='S1', which selects the
            // rows of every base series and configuration in S1.
            if (dt != null && dt.Rows.Count > 0)
            {
                // The series code is placed inside a quoted filter literal, so it must not contain
                // a single quote.
                DataRow[] drs = dt.Select(" CAR_SERIES_CODE ='" + CAR_SERIES_CODE + "' ");
                if (drs.Length > 0)
                {
                    return drs.CopyToDataTable();
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 将查询日期规范为 yyyy-MM-dd 格式后再拼入SQL
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string ToSqlDate(string value)
        {
            // Parses with the current culture and then re-emits yyyy-MM-dd, so only this fixed
            // form reaches the SQL text. An unparsable value throws a FormatException before any
            // query runs.
            return Convert.ToDateTime(value).ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// 过滤IN条件列表，只保留编号或单引号包裹的编号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string ToSqlInList(string value)
        {
            // Items are split on commas and trimmed. Any item that is neither a bare run of
            // letters, digits and underscores nor such a run with hyphens wrapped in single quotes
            // is dropped without an error.
            List<string> items = new List<string>();
            // Split keeps empty pieces, so "A1,,B2" yields an empty middle item that the pattern
            // drops. A string with no commas becomes a single item.
            foreach (string item in value.Split(','))
            {
                // For the input A1, 'B-2',C 3 the trimmed items are A1, 'B-2' and C 3. The last
                // one holds a space and is dropped, so the result is A1,'B-2'.
                string s = item.Trim();
                // The quoted form may be empty, as in '', and may contain hyphens, while the bare
                // form needs at least one character and no hyphen.
                if (Regex.IsMatch(s, @"^('[A-Za-z0-9_\-]*'|[A-Za-z0-9_]+)$"))
                {
                    // Kept items are copied as written. A bare item goes into the IN list
                    // unquoted, and a quoted item keeps its quotes.
                    items.Add(s);
                }
            }
            // When every item is dropped the result is an empty string, which leaves the IN list
            // empty.
            return string.Join(",", items.ToArray());
        }

       /// <summary>
       /// 创建日期：2015-05-27
       /// 描述：查询车型信息
       /// </summary>
       /// <param name="dicData"></param>
       /// <returns></returns>
       private DataTable GetCarConfigInfo(IDictionary<string, string> dicData)
       {
           // This query yields the list of configuration rows that drives the whole report layout.
           SqlQueryParser sqlQuery = new SqlQueryParser();
           // DISTINCT runs over the seven label columns and the four order numbers, so one
           // configuration appears twice if its V_VE_PRODUCE rows carry different order numbers. A
           // missing order number is replaced by 9999 before sorting.
           sqlQuery.Sql(@"SELECT AA.CAR_SERIES_CODE,
                                AA.CAR_SERIES_CNCODE,
                                AA.BASE_SERIES_CODE,
                                AA.BASE_SERIES_CNCODE,
                                AA.SMALL_CAR_TYPE_CODE,
                                AA.SMALL_CAR_TYPE_CN,
                                AA.CAR_CONFIG_CODE
                            FROM (SELECT DISTINCT T.CAR_SERIES_CODE,
                                                T.CAR_SERIES_CNCODE,
                                                T.BASE_SERIES_CODE,
                                                T.BASE_SERIES_CNCODE,
                                                T.SMALL_CAR_TYPE_CODE,
                                                T.SMALL_CAR_TYPE_CN,
                                                T.CAR_CONFIG_CODE,
                                                NVL(T.SERIES_ORDER_NO, '9999') SERIES_ORDER_NO,
                                                NVL(T.BASE_SERIES_ORDER_NO, '9999') BASE_SERIES_ORDER_NO,
                                                NVL(T.SMALL_CAR_TYPE_ORDER_NO, '9999') SMALL_CAR_TYPE_ORDER_NO,
                                                NVL(T.CAR_CONFIG_ORDER_NO, '9999') CAR_CONFIG_ORDER_NO
                                    FROM V_VE_PRODUCE T
                                    WHERE 1=1 ");
           // Only the presence of CAR_BRAND_CODE is checked, not its value, so a key with an empty
           // value still adds the brand condition.
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           // This query has no DLR_ID branch. Without PARENT_DLR_ID the configuration list is not
           // limited by dealer, while the count queries still filter on DLR_ID, and configurations
           // with no dealer activity then show zeros.
           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND T.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
           }

           // A car type filter that is empty after trimming is skipped, which means all car types
           // are included.
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               // The condition text is built by StringHelper from the trimmed list and appended as
               // returned. The same call with a different column name appears in every count
               // query, so the layout and the counts are limited to the same car types.
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "T.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               // Only the exterior colour list applies here. CAR_INCOLOR_LIST filters the count
               // queries but not this list, so a configuration stays in the layout when no vehicle
               // matches the interior colour, and its detail row then shows zeros.
               sqlQuery.Sql(" AND T.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           // The ordering on series and then base series is what keeps each group contiguous for
           // the break logic in QueryDLRIOManage. Rows are not ordered within a base series.
           sqlQuery.Sql(@" ) AA
                         ORDER BY AA.SERIES_ORDER_NO, AA.BASE_SERIES_ORDER_NO ");
           // The dictionary passed to Query is the same one whose keys were tested above. Its
           // values fill the @ parameters named in the fragments.
           return sqlQuery.Query(dicData);
       }

       /// <summary>
       /// 创建日期 2015-05-27
       /// 描述：订单
       /// </summary>
       /// <param name="dicData"></param>
       /// <returns></returns>
       private DataTable GetSaleOrderInfo(IDictionary<string, string> dicData)
       {
           // A new parser is created on each call, so nothing built here carries over to the other
           // query builders or to a later report.
           SqlQueryParser sqlQuery = new SqlQueryParser();
           // Each branch counts order detail lines for one period. Each line adds 1 to the count,
           // whatever quantity it carries.
           sqlQuery.Sql(@"SELECT VP.CAR_SERIES_CODE,
                                VP.CAR_SERIES_CNCODE,
                                VP.BASE_SERIES_CODE,
                                VP.BASE_CAR_SERIES_CNCODE,
                                VP.SMALL_CAR_TYPE_CODE,
                                VP.SMALL_CAR_TYPE_CN,
                                VP.CAR_CONFIG_CODE,
                                COUNT(1) AS ORDER_DAY,
                                0 AS ORDER_MONTH,
                                0 AS ORDER_YEAR
                            FROM T_VE_BU_SALE_ORDER M
                            INNER JOIN T_VE_BU_SALE_ORDER_D D ON D.SALE_ORDER_ID = M.SALE_ORDER_ID
                            INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                        D.CAR_CONFIG_ID
                            WHERE M.IS_ENABLE = '1'
                            AND D.IS_ENABLE = '1'
                            AND M.SALE_TYPE_ID IN ('1', '2', '5', '6')
                            AND NVL(D.ABNORMAL_TYPE,'0') = '0'  ");

           // Each of the three branches repeats the brand, dealer, date and list filters. All
           // three must be kept in step, or the day, month and year figures would be drawn from
           // different sets of orders.
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               // Brand is matched on the order header, so every line of an order counts under the
               // order's brand.
               sqlQuery.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               // With PARENT_DLR_ID present, only orders of the first-level dealer itself are
               // counted, either with no secondary dealer or with a secondary dealer equal to the
               // dealer.
               sqlQuery.Sql("PARENT_DLR_ID", " AND M.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
               sqlQuery.Sql(" AND (M.SEC_DLR_ID IS NULL OR M.SEC_DLR_ID = M.DLR_ID)  ");//报表只查询当前一级经销商的订单
           }
           else
           {
               // Without PARENT_DLR_ID, orders are matched on the secondary dealer instead.
               sqlQuery.Sql("DLR_ID", " AND M.SEC_DLR_ID =@DLR_ID ", DbDataType.String);               
           }
           // Without QUERY_DATE the day, month and year branches have no date bounds, so all three
           // count the same rows.
           if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
           {
               // The range is half-open, from midnight of the query date up to but not including
               // midnight of the next day.
               sqlQuery.Sql(" AND M.SALE_ORDER_DATE >= TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') ");
               // The end bound is the same in all three branches, one day after the query date.
               // The day, month and year ranges therefore all close at midnight after it, which
               // for 2015-05-27 is 2015-05-28 00:00.
               sqlQuery.Sql(" AND M.SALE_ORDER_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
           }
           // Car types filter on the detail row's configuration, D.CAR_CONFIG_ID, which is also
           // the column joined to VP.
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "D.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               // The colour lists filter the detail row. ToSqlInList drops items that do not fit
               // its pattern before they reach the IN list.
               sqlQuery.Sql(" AND D.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND D.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }

           // The GROUP BY lists the same seven VP columns as the SELECT. Each branch returns one
           // row per distinct combination of these values that has at least one order line.
           sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");
           // UNION ALL appends the month rows after the day rows without removing duplicates. The
           // report only adds rows together and never depends on their order.
           sqlQuery.Sql(" UNION ALL ");
           // This branch counts the same order lines as the day branch but from the first of the
           // month. Its COUNT lands in ORDER_MONTH, and the other two columns are literal zeros.
           sqlQuery.Sql(@"SELECT VP.CAR_SERIES_CODE,
                                VP.CAR_SERIES_CNCODE,
                                VP.BASE_SERIES_CODE,
                                VP.BASE_CAR_SERIES_CNCODE,
                                VP.SMALL_CAR_TYPE_CODE,
                                VP.SMALL_CAR_TYPE_CN,
                                VP.CAR_CONFIG_CODE,
                                0 AS ORDER_DAY,
                                COUNT(1) AS ORDER_MONTH,
                                0 AS ORDER_YEAR
                            FROM T_VE_BU_SALE_ORDER M
                            INNER JOIN T_VE_BU_SALE_ORDER_D D ON D.SALE_ORDER_ID = M.SALE_ORDER_ID
                            INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                        D.CAR_CONFIG_ID
                            WHERE M.IS_ENABLE = '1'
                            AND D.IS_ENABLE = '1'
                            AND M.SALE_TYPE_ID IN ('1', '2', '5', '6')
                            AND NVL(D.ABNORMAL_TYPE,'0') = '0' ");

           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND M.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
               sqlQuery.Sql(" AND (M.SEC_DLR_ID IS NULL OR M.SEC_DLR_ID = M.DLR_ID)  ");
           }
           else
           {
               // As in the day branch, the non-parent fragment is handed to the parser without
               // first checking that DLR_ID is in the dictionary, unlike the brand filter.
               sqlQuery.Sql("DLR_ID", " AND M.SEC_DLR_ID =@DLR_ID ", DbDataType.String);
           }
           if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
           {
               // The month starts on day 01. For 2015-05-27 this gives 2015-05-01 up to but not
               // including 2015-05-28, so the month figure includes the day figure.
               String dtTemp = Convert.ToDateTime(dicData["QUERY_DATE"].ToString()).ToString("yyyy-MM") + "-01";
               // The month start is formatted with Convert.ToDateTime directly instead of
               // ToSqlDate. Both parse with the current culture, so both bounds come from the same
               // parsed date.
               sqlQuery.Sql(" AND M.SALE_ORDER_DATE >= TO_DATE('" + dtTemp + "','YYYY-MM-DD') ");
               sqlQuery.Sql(" AND M.SALE_ORDER_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
           }
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "D.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND D.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND D.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }
           sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");
           sqlQuery.Sql(" UNION ALL ");
           // The year branch counts from January 1, so when QUERY_DATE is set a configuration's
           // ORDER_YEAR is at least its ORDER_MONTH.
           sqlQuery.Sql(@"SELECT VP.CAR_SERIES_CODE,
                                VP.CAR_SERIES_CNCODE,
                                VP.BASE_SERIES_CODE,
                                VP.BASE_CAR_SERIES_CNCODE,
                                VP.SMALL_CAR_TYPE_CODE,
                                VP.SMALL_CAR_TYPE_CN,
                                VP.CAR_CONFIG_CODE,
                                0 AS ORDER_DAY,
                                0 AS ORDER_MONTH,
                                COUNT(1) AS ORDER_YEAR
                            FROM T_VE_BU_SALE_ORDER M
                            INNER JOIN T_VE_BU_SALE_ORDER_D D ON D.SALE_ORDER_ID = M.SALE_ORDER_ID
                            INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                        D.CAR_CONFIG_ID
                            WHERE M.IS_ENABLE = '1'
                            AND D.IS_ENABLE = '1'
                            AND M.SALE_TYPE_ID IN ('1', '2', '5', '6')
                            AND NVL(D.ABNORMAL_TYPE,'0') = '0' ");

           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND M.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
               sqlQuery.Sql(" AND (M.SEC_DLR_ID IS NULL OR M.SEC_DLR_ID = M.DLR_ID)  ");
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND M.SEC_DLR_ID =@DLR_ID ", DbDataType.String);
           }
           if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
           {
               // The year starts on January 1. For 2015-05-27 this gives 2015-01-01 up to but not
               // including 2015-05-28.
               String dtTemp = Convert.ToDateTime(dicData["QUERY_DATE"].ToString()).ToString("yyyy") + "-01-01";
               sqlQuery.Sql(" AND M.SALE_ORDER_DATE >= TO_DATE('" + dtTemp + "','YYYY-MM-DD') ");
               sqlQuery.Sql(" AND M.SALE_ORDER_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
           }
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "D.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND D.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND D.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }
           sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");
           // The three grouped branches come back as one table. A configuration with orders in all
           // three periods yields three rows here.
           return sqlQuery.Query(dicData);
       }

       /// <summary>
       /// 创建日期 2015-05-27
       /// 描述：销售订单退单
       /// </summary>
       /// <param name="dicData"></param>
       /// <returns></returns>
       private DataTable GetSaleOrderReturnInfo(IDictionary<string, string> dicData)
       {
           // As in the order query, three branches share one set of filters and differ only in the
           // start of the AUDIT_DATE range.
           SqlQueryParser sqlQuery = new SqlQueryParser();
           // Order returns are counted by audit date and joined back through the order detail to
           // the order header, so the dealer conditions apply to the original order.
           sqlQuery.Sql(@"SELECT VP.CAR_SERIES_CODE,
                               VP.CAR_SERIES_CNCODE,
                               VP.BASE_SERIES_CODE,
                               VP.BASE_CAR_SERIES_CNCODE,
                               VP.SMALL_CAR_TYPE_CODE,
                               VP.SMALL_CAR_TYPE_CN,
                               VP.CAR_CONFIG_CODE,
                               COUNT(1) AS ORDER_RETURN_DAY,
                               0 AS ORDER_RETURN_MONTH,
                               0 AS ORDER_RETURN_YEAR
                          FROM T_VE_BU_SALE_RETURN_ORDER T
                         INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                     T.CAR_CONFIG_ID
                         INNER JOIN T_VE_BU_SALE_ORDER_D D ON T.SALE_ORDER_D_ID = D.SALE_ORDER_D_ID
                         INNER JOIN T_VE_BU_SALE_ORDER M ON D.SALE_ORDER_ID = M.SALE_ORDER_ID
                         WHERE T.IS_ENABLE = '1'
                           AND VP.IS_ENABLE = '1'
                           AND T.SALE_ORDER_TYPE IN ('1','2')
                           AND T.RETURN_STATE IN ('3','7') ");
           // The brand filter here is on the return row, T.CAR_BRAND_CODE, while the dealer
           // filters below are on the order header M.
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND M.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
               sqlQuery.Sql(" AND (M.SEC_DLR_ID IS NULL OR M.SEC_DLR_ID = M.DLR_ID)  ");
           }
           else
           {
               // Without PARENT_DLR_ID, returns are matched on the order's secondary dealer, the
               // same column the order query uses. A dealer's returns are therefore those of the
               // orders counted for that dealer.
               sqlQuery.Sql("DLR_ID", " AND M.SEC_DLR_ID =@DLR_ID ", DbDataType.String);
           }
           if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
           {
               // Returns are dated by AUDIT_DATE, not by the order date.
               sqlQuery.Sql(" AND T.AUDIT_DATE >= TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') ");
               sqlQuery.Sql(" AND T.AUDIT_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
           }
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               // Car types filter the configuration on the return row, which is the same column
               // joined to VP, so the filter and the grouping use one configuration.
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "T.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }
           sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");

           sqlQuery.Sql(@" UNION ALL ");

           sqlQuery.Sql(@" SELECT VP.CAR_SERIES_CODE,
                               VP.CAR_SERIES_CNCODE,
                               VP.BASE_SERIES_CODE,
                               VP.BASE_CAR_SERIES_CNCODE,
                               VP.SMALL_CAR_TYPE_CODE,
                               VP.SMALL_CAR_TYPE_CN,
                               VP.CAR_CONFIG_CODE,
                               0 AS ORDER_RETURN_DAY,
                               COUNT(1) AS ORDER_RETURN_MONTH,
                               0 AS ORDER_RETURN_YEAR
                          FROM T_VE_BU_SALE_RETURN_ORDER T
                         INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                     T.CAR_CONFIG_ID
                         INNER JOIN T_VE_BU_SALE_ORDER_D D ON T.SALE_ORDER_D_ID = D.SALE_ORDER_D_ID
                         INNER JOIN T_VE_BU_SALE_ORDER M ON D.SALE_ORDER_ID = M.SALE_ORDER_ID
                         WHERE T.IS_ENABLE = '1'
                           AND VP.IS_ENABLE = '1'
                           AND T.SALE_ORDER_TYPE IN ('1','2')
                           AND T.RETURN_STATE IN ('3','7') ");
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND M.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
               sqlQuery.Sql(" AND (M.SEC_DLR_ID IS NULL OR M.SEC_DLR_ID = M.DLR_ID)  ");
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND M.SEC_DLR_ID =@DLR_ID ", DbDataType.String);
           }
           if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
           {
               // For a query date of 2015-05-27 the month branch keeps audits from 2015-05-01 up
               // to the end of 2015-05-27.
               String dtTemp = Convert.ToDateTime(dicData["QUERY_DATE"].ToString()).ToString("yyyy-MM") + "-01";
               sqlQuery.Sql(" AND T.AUDIT_DATE >= TO_DATE('" + dtTemp + "','YYYY-MM-DD') ");
               sqlQuery.Sql(" AND T.AUDIT_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
           }
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "T.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }
           sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");

           sqlQuery.Sql(@" UNION ALL ");

           sqlQuery.Sql(@" SELECT VP.CAR_SERIES_CODE,
                               VP.CAR_SERIES_CNCODE,
                               VP.BASE_SERIES_CODE,
                               VP.BASE_CAR_SERIES_CNCODE,
                               VP.SMALL_CAR_TYPE_CODE,
                               VP.SMALL_CAR_TYPE_CN,
                               VP.CAR_CONFIG_CODE,
                               0 AS ORDER_RETURN_DAY,
                               0 AS ORDER_RETURN_MONTH,
                               COUNT(1) AS ORDER_RETURN_YEAR
                          FROM T_VE_BU_SALE_RETURN_ORDER T
                         INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                     T.CAR_CONFIG_ID
                         INNER JOIN T_VE_BU_SALE_ORDER_D D ON T.SALE_ORDER_D_ID = D.SALE_ORDER_D_ID
                         INNER JOIN T_VE_BU_SALE_ORDER M ON D.SALE_ORDER_ID = M.SALE_ORDER_ID
                         WHERE T.IS_ENABLE = '1'
                           AND VP.IS_ENABLE = '1'
                           AND T.SALE_ORDER_TYPE IN ('1','2')
                           AND T.RETURN_STATE IN ('3','7') ");
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND M.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
               sqlQuery.Sql(" AND (M.SEC_DLR_ID IS NULL OR M.SEC_DLR_ID = M.DLR_ID)  ");
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND M.SEC_DLR_ID =@DLR_ID ", DbDataType.String);
           }
           if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
           {
               // The year branch starts on 2015-01-01 for the same date, so a return audited in
               // March counts in the year column only.
               String dtTemp = Convert.ToDateTime(dicData["QUERY_DATE"].ToString()).ToString("yyyy") + "-01-01";
               sqlQuery.Sql(" AND T.AUDIT_DATE >= TO_DATE('" + dtTemp + "','YYYY-MM-DD') ");
               sqlQuery.Sql(" AND T.AUDIT_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
           }
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "T.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }
           sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");
           // The result holds one row per branch for each group that had returns in that branch's
           // date range.
           return sqlQuery.Query(dicData);
       }

       /// <summary>
       /// 创建日期 2015-05-27
       /// 描述：销货退单
       /// </summary>
       /// <param name="dicData"></param>
       /// <returns></returns>
       private DataTable GetDeliveryReturnInfo(IDictionary<string, string> dicData)
       {
           // The delivery view is joined to the order by order code together with brand, then to
           // the order detail by order id. Every condition on M below therefore applies to the
           // order the delivery belongs to.
           SqlQueryParser sqlQuery = new SqlQueryParser();
           // Delivery returns come from the delivery report view, filtered on FEAT_TYPE '4' and
           // linked to orders by order code together with brand.
           sqlQuery.Sql(@"SELECT VP.CAR_SERIES_CODE,
                                VP.CAR_SERIES_CNCODE,
                                VP.BASE_SERIES_CODE,
                                VP.BASE_CAR_SERIES_CNCODE,
                                VP.SMALL_CAR_TYPE_CODE,
                                VP.SMALL_CAR_TYPE_CN,
                                VP.CAR_CONFIG_CODE,
                                COUNT(1) AS DELIVERY_RETURN_DAY,
                                0 AS DELIVERY_RETURN_MONTH,
                                0 AS DELIVERY_RETURN_YEAR
                            FROM V_VE_BU_DELIVER_FEAT_REPORT T
                            INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                        T.CAR_CONFIG_ID
                            INNER JOIN T_VE_BU_SALE_ORDER M ON T.ORDER_CODE = M.SALE_ORDER_CODE
                                                        AND T.CAR_BRAND_CODE = M.CAR_BRAND_CODE
                            INNER JOIN T_VE_BU_SALE_ORDER_D D ON D.SALE_ORDER_ID = M.SALE_ORDER_ID
                            WHERE T.FEAT_TYPE = '4' ");
           // Brand is matched on the view row. The join already requires the order's brand to
           // equal the view's brand, so both carry the same value.
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               // The day and month branches filter the view's own DLR_ID, while the year branch
               // filters the order's DLR_ID.
               sqlQuery.Sql("PARENT_DLR_ID", " AND T.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
               sqlQuery.Sql(" AND (M.SEC_DLR_ID IS NULL OR M.SEC_DLR_ID = M.DLR_ID)  ");
           }
           else
           {
               // Without PARENT_DLR_ID, delivery returns are matched on the order's secondary
               // dealer, as orders and order returns are.
               sqlQuery.Sql("DLR_ID", " AND M.SEC_DLR_ID =@DLR_ID ", DbDataType.String);
           }
           if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
           {
               // Delivery returns are dated by DELIVERY_DATE on the type 4 row, the same date
               // column the delivery query uses.
               sqlQuery.Sql(" AND T.DELIVERY_DATE >= TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') ");
               sqlQuery.Sql(" AND T.DELIVERY_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
           }
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "T.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }
           sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");
           sqlQuery.Sql(" UNION ALL ");
           sqlQuery.Sql(@"SELECT VP.CAR_SERIES_CODE,
                                VP.CAR_SERIES_CNCODE,
                                VP.BASE_SERIES_CODE,
                                VP.BASE_CAR_SERIES_CNCODE,
                                VP.SMALL_CAR_TYPE_CODE,
                                VP.SMALL_CAR_TYPE_CN,
                                VP.CAR_CONFIG_CODE,
                                0 AS DELIVERY_RETURN_DAY,
                                COUNT(1) AS DELIVERY_RETURN_MONTH,
                                0 AS DELIVERY_RETURN_YEAR
                            FROM V_VE_BU_DELIVER_FEAT_REPORT T
                            INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                        T.CAR_CONFIG_ID
                            INNER JOIN T_VE_BU_SALE_ORDER M ON T.ORDER_CODE = M.SALE_ORDER_CODE
                                                        AND T.CAR_BRAND_CODE = M.CAR_BRAND_CODE
                            INNER JOIN T_VE_BU_SALE_ORDER_D D ON D.SALE_ORDER_ID = M.SALE_ORDER_ID
                            WHERE T.FEAT_TYPE = '4' ");
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND T.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
               sqlQuery.Sql(" AND (M.SEC_DLR_ID IS NULL OR M.SEC_DLR_ID = M.DLR_ID)  ");
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND M.SEC_DLR_ID =@DLR_ID ", DbDataType.String);
           }
           if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
           {
               // A query date of 2016-02-29 gives a month start of 2016-02-01 and an end at
               // midnight after 2016-02-29.
               String dtTemp = Convert.ToDateTime(dicData["QUERY_DATE"].ToString()).ToString("yyyy-MM") + "-01";
               sqlQuery.Sql(" AND T.DELIVERY_DATE >= TO_DATE('" + dtTemp + "','YYYY-MM-DD') ");
               sqlQuery.Sql(" AND T.DELIVERY_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
           }
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "T.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }
           sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");

           sqlQuery.Sql(" UNION ALL ");
           sqlQuery.Sql(@"SELECT VP.CAR_SERIES_CODE,
                                VP.CAR_SERIES_CNCODE,
                                VP.BASE_SERIES_CODE,
                                VP.BASE_CAR_SERIES_CNCODE,
                                VP.SMALL_CAR_TYPE_CODE,
                                VP.SMALL_CAR_TYPE_CN,
                                VP.CAR_CONFIG_CODE,
                                0 AS DELIVERY_RETURN_DAY,
                                0 AS DELIVERY_RETURN_MONTH,
                                COUNT(1) AS DELIVERY_RETURN_YEAR
                            FROM V_VE_BU_DELIVER_FEAT_REPORT T
                            INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                        T.CAR_CONFIG_ID
                            INNER JOIN T_VE_BU_SALE_ORDER M ON T.ORDER_CODE = M.SALE_ORDER_CODE
                                                        AND T.CAR_BRAND_CODE = M.CAR_BRAND_CODE
                            INNER JOIN T_VE_BU_SALE_ORDER_D D ON D.SALE_ORDER_ID = M.SALE_ORDER_ID
                            WHERE T.FEAT_TYPE = '4' ");
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               // In this year branch the dealer condition is on the order header, not on the view
               // as in the day and month branches.
               sqlQuery.Sql("PARENT_DLR_ID", " AND M.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
               // With PARENT_DLR_ID present, the sub-dealer check on M.SEC_DLR_ID is the same in
               // all three branches, even though the year branch takes the dealer from M.
               sqlQuery.Sql(" AND (M.SEC_DLR_ID IS NULL OR M.SEC_DLR_ID = M.DLR_ID)  ");
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND M.SEC_DLR_ID =@DLR_ID ", DbDataType.String);
           }
           if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
           {
               String dtTemp = Convert.ToDateTime(dicData["QUERY_DATE"].ToString()).ToString("yyyy") + "-01-01";
               sqlQuery.Sql(" AND T.DELIVERY_DATE >= TO_DATE('" + dtTemp + "','YYYY-MM-DD') ");
               sqlQuery.Sql(" AND T.DELIVERY_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
           }
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "T.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }
           sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");
           // Up to three rows per group come back, one from each branch whose date range held a
           // type 4 row.
           return sqlQuery.Query(dicData);
       }

       /// <summary>
       /// 创建日期 2015-05-27
       /// 描述：订单作废
       /// </summary>
       /// <param name="dicData"></param>
       /// <returns></returns>
       private DataTable GetSaleOrderCancelInfo(IDictionary<string, string> dicData)
       {
           // This query matches the return query except that it reads RETURN_STATE 1, dates
           // records by CREATED_DATE and has no SALE_ORDER_TYPE filter, so it counts cancellations
           // of every order type.
           SqlQueryParser sqlQuery = new SqlQueryParser();
           // Cancellations read the same return table as order returns, told apart only by
           // RETURN_STATE, and are dated by CREATED_DATE.
           sqlQuery.Sql(@"SELECT VP.CAR_SERIES_CODE,
                               VP.CAR_SERIES_CNCODE,
                               VP.BASE_SERIES_CODE,
                               VP.BASE_CAR_SERIES_CNCODE,
                               VP.SMALL_CAR_TYPE_CODE,
                               VP.SMALL_CAR_TYPE_CN,
                               VP.CAR_CONFIG_CODE,
                               COUNT(1) AS ORDER_CANCEL_DAY,
                               0 AS ORDER_CANCEL_MONTH,
                               0 AS ORDER_CANCEL_YEAR
                          FROM T_VE_BU_SALE_RETURN_ORDER T
                         INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                     T.CAR_CONFIG_ID
                         INNER JOIN T_VE_BU_SALE_ORDER_D D ON T.SALE_ORDER_D_ID = D.SALE_ORDER_D_ID
                         INNER JOIN T_VE_BU_SALE_ORDER M ON D.SALE_ORDER_ID = M.SALE_ORDER_ID
                         WHERE T.IS_ENABLE = '1'
                           AND VP.IS_ENABLE = '1'
                           AND T.RETURN_STATE IN ('1') ");
           // Brand is matched on the return row, as in the order return query.
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND M.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
               sqlQuery.Sql(" AND (M.SEC_DLR_ID IS NULL OR M.SEC_DLR_ID = M.DLR_ID)  ");
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND M.SEC_DLR_ID =@DLR_ID ", DbDataType.String);
           }
           if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
           {
               // Cancellations are dated by creation date, while returns use the audit date, so
               // the same record can fall into different periods in the two metrics.
               sqlQuery.Sql(" AND T.CREATED_DATE >= TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') ");
               // The end bound is the day after the query date, as in the other builders. A
               // cancellation created at 23:59 on the query date is still in the day figure.
               sqlQuery.Sql(" AND T.CREATED_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
           }
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "T.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }
           sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");
           sqlQuery.Sql(" UNION ALL ");
           sqlQuery.Sql(@"SELECT VP.CAR_SERIES_CODE,
                               VP.CAR_SERIES_CNCODE,
                               VP.BASE_SERIES_CODE,
                               VP.BASE_CAR_SERIES_CNCODE,
                               VP.SMALL_CAR_TYPE_CODE,
                               VP.SMALL_CAR_TYPE_CN,
                               VP.CAR_CONFIG_CODE,
                               0 AS ORDER_CANCEL_DAY,
                               COUNT(1) AS ORDER_CANCEL_MONTH,
                               0 AS ORDER_CANCEL_YEAR
                          FROM T_VE_BU_SALE_RETURN_ORDER T
                         INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                     T.CAR_CONFIG_ID
                         INNER JOIN T_VE_BU_SALE_ORDER_D D ON T.SALE_ORDER_D_ID = D.SALE_ORDER_D_ID
                         INNER JOIN T_VE_BU_SALE_ORDER M ON D.SALE_ORDER_ID = M.SALE_ORDER_ID
                         WHERE T.IS_ENABLE = '1'
                           AND VP.IS_ENABLE = '1'
                           AND T.RETURN_STATE IN ('1') ");
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND M.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
               sqlQuery.Sql(" AND (M.SEC_DLR_ID IS NULL OR M.SEC_DLR_ID = M.DLR_ID)  ");
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND M.SEC_DLR_ID =@DLR_ID ", DbDataType.String);
           }
           if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
           {
               // The month range runs from the first of the month through the query date, so for
               // 2015-05-27 it covers 27 days.
               String dtTemp = Convert.ToDateTime(dicData["QUERY_DATE"].ToString()).ToString("yyyy-MM") + "-01";
               sqlQuery.Sql(" AND T.CREATED_DATE >= TO_DATE('" + dtTemp + "','YYYY-MM-DD') ");
               sqlQuery.Sql(" AND T.CREATED_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
           }
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "T.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }
           sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");
           sqlQuery.Sql(" UNION ALL ");
           sqlQuery.Sql(@"SELECT VP.CAR_SERIES_CODE,
                               VP.CAR_SERIES_CNCODE,
                               VP.BASE_SERIES_CODE,
                               VP.BASE_CAR_SERIES_CNCODE,
                               VP.SMALL_CAR_TYPE_CODE,
                               VP.SMALL_CAR_TYPE_CN,
                               VP.CAR_CONFIG_CODE,
                               0 AS ORDER_CANCEL_DAY,
                               0 AS ORDER_CANCEL_MONTH,
                               COUNT(1) AS ORDER_CANCEL_YEAR
                          FROM T_VE_BU_SALE_RETURN_ORDER T
                         INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                     T.CAR_CONFIG_ID
                         INNER JOIN T_VE_BU_SALE_ORDER_D D ON T.SALE_ORDER_D_ID = D.SALE_ORDER_D_ID
                         INNER JOIN T_VE_BU_SALE_ORDER M ON D.SALE_ORDER_ID = M.SALE_ORDER_ID
                         WHERE T.IS_ENABLE = '1'
                           AND VP.IS_ENABLE = '1'
                           AND T.RETURN_STATE IN ('1') ");
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND M.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
               sqlQuery.Sql(" AND (M.SEC_DLR_ID IS NULL OR M.SEC_DLR_ID = M.DLR_ID)  ");
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND M.SEC_DLR_ID =@DLR_ID ", DbDataType.String);
           }
           if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
           {
               // For 2015-05-27 the year range covers 2015-01-01 through 2015-05-27, that is 147
               // days.
               String dtTemp = Convert.ToDateTime(dicData["QUERY_DATE"].ToString()).ToString("yyyy") + "-01-01";
               sqlQuery.Sql(" AND T.CREATED_DATE >= TO_DATE('" + dtTemp + "','YYYY-MM-DD') ");
               sqlQuery.Sql(" AND T.CREATED_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
           }
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "T.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }
           sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");
           // One row per branch for each group comes back, carrying ORDER_CANCEL_DAY, _MONTH and
           // _YEAR, the names the report's sum loops read.
           return sqlQuery.Query(dicData);
       }

       /// <summary>
       /// 创建日期 2015-05-27
       /// 描述：提车
       /// </summary>
       /// <param name="dicData"></param>
       /// <returns></returns>
       private DataTable GetPurFeatInfo(IDictionary<string, string> dicData)
       {
           // The pickup query reads T_VE_BU_PUR_FEAT_REPORT joined only to VP, with no order
           // tables. The sub-dealer rule applied to orders has no counterpart here.
           SqlQueryParser sqlQuery = new SqlQueryParser();
           // Pickups add up PUR_QTY rather than counting rows, unlike the order counts.
           sqlQuery.Sql(@"SELECT VP.CAR_SERIES_CODE,
                                VP.CAR_SERIES_CNCODE,
                                VP.BASE_SERIES_CODE,
                                VP.BASE_CAR_SERIES_CNCODE,
                                VP.SMALL_CAR_TYPE_CODE,
                                VP.SMALL_CAR_TYPE_CN,
                                VP.CAR_CONFIG_CODE,
                                SUM(T.PUR_QTY) AS PUR_FEAT_DAY,
                                0 AS PUR_FEAT_MONTH,
                                0 AS PUR_FEAT_YEAR
                            FROM T_VE_BU_PUR_FEAT_REPORT T
                            INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                        T.CAR_CONFIG_ID
                            WHERE 1 = 1 ");
           // Brand is matched on the pickup report row itself.
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               // Both dealer branches filter the same column, T.DLR_ID, and only the parameter
               // used differs.
               sqlQuery.Sql("PARENT_DLR_ID", " AND T.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND T.DLR_ID =@DLR_ID ", DbDataType.String);
           }
           if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
           {
               // Pickups are dated by PUR_DATE, which differs from the order, return, cancellation
               // and delivery date columns. The measures for one query date therefore each follow
               // their own event date.
               sqlQuery.Sql(" AND T.PUR_DATE >= TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') ");
               sqlQuery.Sql(" AND T.PUR_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
           }
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "T.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("PUR_TYPE_ID") && dicData["PUR_TYPE_ID"].ToString().Trim() != "")
           {
               // The purchase type is inlined as a quoted literal, with each single quote doubled
               // so the value stays inside the literal.
               sqlQuery.Sql(" AND T.PURCHASE_ORDER_TYPE_ID = '" + dicData["PUR_TYPE_ID"].ToString().Trim().Replace("'", "''") + "' ");
           }
           sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");
           sqlQuery.Sql(" UNION ALL ");
           sqlQuery.Sql(@"SELECT VP.CAR_SERIES_CODE,
                                VP.CAR_SERIES_CNCODE,
                                VP.BASE_SERIES_CODE,
                                VP.BASE_CAR_SERIES_CNCODE,
                                VP.SMALL_CAR_TYPE_CODE,
                                VP.SMALL_CAR_TYPE_CN,
                                VP.CAR_CONFIG_CODE,
                                0 AS PUR_FEAT_DAY,
                                SUM(T.PUR_QTY) AS PUR_FEAT_MONTH,
                                0 AS PUR_FEAT_YEAR
                            FROM T_VE_BU_PUR_FEAT_REPORT T
                            INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                        T.CAR_CONFIG_ID
                            WHERE 1 = 1 ");
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND T.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND T.DLR_ID =@DLR_ID ", DbDataType.String);
           }
           if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
           {
               // The month branch starts on the first of the month of the query date, so for
               // 2015-05-27 it sums pickups from 2015-05-01 through the end of 2015-05-27.
               String dtTemp = Convert.ToDateTime(dicData["QUERY_DATE"].ToString()).ToString("yyyy-MM") + "-01";
               sqlQuery.Sql(" AND T.PUR_DATE >= TO_DATE('" + dtTemp + "','YYYY-MM-DD') ");
               sqlQuery.Sql(" AND T.PUR_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
           }
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "T.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("PUR_TYPE_ID") && dicData["PUR_TYPE_ID"].ToString().Trim() != "")
           {
               // The purchase type filter is repeated in each branch so that day, month and year
               // are summed over the same purchase types. A value of O'X becomes the SQL literal
               // 'O''X'.
               sqlQuery.Sql(" AND T.PURCHASE_ORDER_TYPE_ID = '" + dicData["PUR_TYPE_ID"].ToString().Trim().Replace("'", "''") + "' ");
           }
           sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");
           sqlQuery.Sql(" UNION ALL ");
           sqlQuery.Sql(@"SELECT VP.CAR_SERIES_CODE,
                                VP.CAR_SERIES_CNCODE,
                                VP.BASE_SERIES_CODE,
                                VP.BASE_CAR_SERIES_CNCODE,
                                VP.SMALL_CAR_TYPE_CODE,
                                VP.SMALL_CAR_TYPE_CN,
                                VP.CAR_CONFIG_CODE,
                                0 AS PUR_FEAT_DAY,
                                0 AS PUR_FEAT_MONTH,
                                SUM(T.PUR_QTY) AS PUR_FEAT_YEAR
                            FROM T_VE_BU_PUR_FEAT_REPORT T
                            INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                        T.CAR_CONFIG_ID
                            WHERE 1 = 1 ");
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND T.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND T.DLR_ID =@DLR_ID ", DbDataType.String);
           }
           if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
           {
               // The year branch starts on January 1 of the query date's year, so a query date of
               // 2015-01-15 gives equal month and year pickup ranges.
               String dtTemp = Convert.ToDateTime(dicData["QUERY_DATE"].ToString()).ToString("yyyy") + "-01-01";
               sqlQuery.Sql(" AND T.PUR_DATE >= TO_DATE('" + dtTemp + "','YYYY-MM-DD') ");
               sqlQuery.Sql(" AND T.PUR_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
           }
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "T.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("PUR_TYPE_ID") && dicData["PUR_TYPE_ID"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.PURCHASE_ORDER_TYPE_ID = '" + dicData["PUR_TYPE_ID"].ToString().Trim().Replace("'", "''") + "' ");
           }
           sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");
           // Up to three rows per group come back, each with one PUR_QTY sum and two zeros.
           return sqlQuery.Query(dicData);
       }

       /// <summary>
       /// 创建日期 2015-05-27
       /// 描述：交车
       /// </summary>
       /// <param name="dicData"></param>
       /// <returns></returns>
       private DataTable GetDeliveryFeatInfo(IDictionary<string, string> dicData)
       {
           // Deliveries use the same view and joins as delivery returns but with no fixed
           // FEAT_TYPE. The set of types depends on DEL_TYPE below.
           SqlQueryParser sqlQuery = new SqlQueryParser();
           // Deliveries add up DELIVERY_QTY from the delivery report view.
           sqlQuery.Sql(@"SELECT VP.CAR_SERIES_CODE,
                               VP.CAR_SERIES_CNCODE,
                               VP.BASE_SERIES_CODE,
                               VP.BASE_CAR_SERIES_CNCODE,
                               VP.SMALL_CAR_TYPE_CODE,
                               VP.SMALL_CAR_TYPE_CN,
                               VP.CAR_CONFIG_CODE,
                               SUM(T.DELIVERY_QTY) AS DELIVERY_FEAT_DAY,
                               0 AS DELIVERY_FEAT_MONTH,
                               0 AS DELIVERY_FEAT_YEAR
                          FROM V_VE_BU_DELIVER_FEAT_REPORT T
                         INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                     T.CAR_CONFIG_ID
                         INNER JOIN T_VE_BU_SALE_ORDER M ON T.ORDER_CODE = M.SALE_ORDER_CODE
                                                        AND T.CAR_BRAND_CODE = M.CAR_BRAND_CODE
                         INNER JOIN T_VE_BU_SALE_ORDER_D D ON D.SALE_ORDER_ID = M.SALE_ORDER_ID
                         WHERE 1 = 1 ");
           // Brand is matched on the view row, which the join ties to the order's brand.
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           // Only a DEL_TYPE equal to exactly "0" restricts the feature types. Any other value, or
           // no key, keeps all types.
           if (dicData.ContainsKey("DEL_TYPE") && dicData["DEL_TYPE"].ToString() == "0")
           {
               // With DEL_TYPE "0" only types 1 and 2 are summed, which leaves out type 4, the
               // type counted as delivery returns.
               sqlQuery.Sql(" AND T.FEAT_TYPE IN ('1', '2') ");
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               // For PARENT_DLR_ID the day branch takes the dealer from the view, while the
               // secondary dealer check still reads the order header.
               sqlQuery.Sql("PARENT_DLR_ID", " AND T.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
               sqlQuery.Sql(" AND (M.SEC_DLR_ID IS NULL OR M.SEC_DLR_ID = M.DLR_ID)  ");
           }
           else
           {
               // Without PARENT_DLR_ID the match is on the order's secondary dealer, which is how
               // the order, return and delivery queries select a secondary dealer's rows.
               sqlQuery.Sql("DLR_ID", " AND M.SEC_DLR_ID =@DLR_ID ", DbDataType.String);
           }
           if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
           {
               // Deliveries are dated by DELIVERY_DATE. When QUERY_DATE is absent or empty, no
               // date bound is added to any branch.
               sqlQuery.Sql(" AND T.DELIVERY_DATE >= TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') ");
               sqlQuery.Sql(" AND T.DELIVERY_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
           }
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "T.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }
           sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");

           sqlQuery.Sql(" UNION ALL ");
           sqlQuery.Sql(@"SELECT VP.CAR_SERIES_CODE,
                               VP.CAR_SERIES_CNCODE,
                               VP.BASE_SERIES_CODE,
                               VP.BASE_CAR_SERIES_CNCODE,
                               VP.SMALL_CAR_TYPE_CODE,
                               VP.SMALL_CAR_TYPE_CN,
                               VP.CAR_CONFIG_CODE,
                               0 AS DELIVERY_FEAT_DAY,
                               SUM(T.DELIVERY_QTY) AS DELIVERY_FEAT_MONTH,
                               0 AS DELIVERY_FEAT_YEAR
                          FROM V_VE_BU_DELIVER_FEAT_REPORT T
                         INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                     T.CAR_CONFIG_ID
                         INNER JOIN T_VE_BU_SALE_ORDER M ON T.ORDER_CODE = M.SALE_ORDER_CODE
                                                        AND T.CAR_BRAND_CODE = M.CAR_BRAND_CODE
                         INNER JOIN T_VE_BU_SALE_ORDER_D D ON D.SALE_ORDER_ID = M.SALE_ORDER_ID
                         WHERE 1 = 1 ");
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           // The DEL_TYPE test is repeated in the month and year branches so that all three
           // periods sum the same delivery types.
           if (dicData.ContainsKey("DEL_TYPE") && dicData["DEL_TYPE"].ToString() == "0")
           {
               sqlQuery.Sql(" AND T.FEAT_TYPE IN ('1', '2') ");
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND T.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
               sqlQuery.Sql(" AND (M.SEC_DLR_ID IS NULL OR M.SEC_DLR_ID = M.DLR_ID)  ");
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND M.SEC_DLR_ID =@DLR_ID ", DbDataType.String);
           }
           if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
           {
               // For 2015-05-27 the month start is 2015-05-01, so the month branch sums deliveries
               // from that day up to the end of the query date.
               String dtTemp = Convert.ToDateTime(dicData["QUERY_DATE"].ToString()).ToString("yyyy-MM") + "-01";
               sqlQuery.Sql(" AND T.DELIVERY_DATE >= TO_DATE('" + dtTemp + "','YYYY-MM-DD') ");
               sqlQuery.Sql(" AND T.DELIVERY_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
           }
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "T.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }
           sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");
           sqlQuery.Sql(" UNION ALL ");
           sqlQuery.Sql(@"SELECT VP.CAR_SERIES_CODE,
                               VP.CAR_SERIES_CNCODE,
                               VP.BASE_SERIES_CODE,
                               VP.BASE_CAR_SERIES_CNCODE,
                               VP.SMALL_CAR_TYPE_CODE,
                               VP.SMALL_CAR_TYPE_CN,
                               VP.CAR_CONFIG_CODE,
                               0 AS DELIVERY_FEAT_DAY,
                               0 AS DELIVERY_FEAT_MONTH,
                               SUM(T.DELIVERY_QTY) AS DELIVERY_FEAT_YEAR
                          FROM V_VE_BU_DELIVER_FEAT_REPORT T
                         INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                     T.CAR_CONFIG_ID
                         INNER JOIN T_VE_BU_SALE_ORDER M ON T.ORDER_CODE = M.SALE_ORDER_CODE
                                                        AND T.CAR_BRAND_CODE = M.CAR_BRAND_CODE
                         INNER JOIN T_VE_BU_SALE_ORDER_D D ON D.SALE_ORDER_ID = M.SALE_ORDER_ID
                         WHERE 1 = 1 ");
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("DEL_TYPE") && dicData["DEL_TYPE"].ToString() == "0")
           {
               sqlQuery.Sql(" AND T.FEAT_TYPE IN ('1', '2') ");
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               // This year branch filters the dealer on the order header, while the day and month
               // branches filter on the view.
               sqlQuery.Sql("PARENT_DLR_ID", " AND M.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
               sqlQuery.Sql(" AND (M.SEC_DLR_ID IS NULL OR M.SEC_DLR_ID = M.DLR_ID)  ");
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND M.SEC_DLR_ID =@DLR_ID ", DbDataType.String);
           }
           if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
           {
               // For a query date of 2015-12-31 the year branch spans the whole of 2015.
               String dtTemp = Convert.ToDateTime(dicData["QUERY_DATE"].ToString()).ToString("yyyy") + "-01-01";
               sqlQuery.Sql(" AND T.DELIVERY_DATE >= TO_DATE('" + dtTemp + "','YYYY-MM-DD') ");
               sqlQuery.Sql(" AND T.DELIVERY_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
           }
           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "T.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND T.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }
           sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");
           // The result has up to three rows per group, one per branch, with DELIVERY_QTY sums in
           // the matching period column.
           return sqlQuery.Query(dicData);
       }

       /// <summary>
       /// 创建日期 2015-05-27
       /// 描述：经销商进销存报表库存
       /// </summary>
       /// <param name="dicData"></param>
       /// <returns></returns>
       private DataTable GetDLRStorageInfo(IDictionary<string, string> dicData)
       {
           // None of the nine branches reads QUERY_DATE. The figures describe stock as the tables
           // hold it when the query runs, whatever date the report is for.
           SqlQueryParser sqlQuery = new SqlQueryParser(); 
           // Each UNION ALL branch fills exactly one storage category and leaves the others at 0,
           // so the report adds the branches up per configuration.
           sqlQuery.Sql(@"(SELECT VP.CAR_SERIES_CODE,
                                VP.CAR_SERIES_CNCODE,
                                VP.BASE_SERIES_CODE,
                                VP.BASE_CAR_SERIES_CNCODE,
                                VP.SMALL_CAR_TYPE_CODE,
                                VP.SMALL_CAR_TYPE_CN,
                                VP.CAR_CONFIG_CODE,
                                COUNT(1) AS STORAGE_SW, /*实物库存*/
                                0 AS STORAGE_XH, /*现货可功效库存*/
                                0 AS STORAGE_ZY, /*自由库存*/
                                0 AS STORAGE_ZT, /*在途车*/
                                0 AS STORAGE_NG, /*NG库存*/
                                0 AS STORAGE_QS, /*全损车*/
                                0 AS STORAGE_EW /*二级网点*/
                            FROM T_MDM_DLR_CAR_STORE A
                            INNER JOIN T_MDM_DLR_CAR W ON A.VIN = W.VIN
                            INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                        W.CAR_CONFIG_ID
                            WHERE 1 = 1 ");
           // In every storage branch the brand, type and colour filters apply to the vehicle row
           // W, not to the store row A.
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND W.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "W.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND W.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND W.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }

           // The first seven movement states are shared by several branches, and PR009 is added in
           // some of them, so the same vehicle can be counted in several categories.
           sqlQuery.Sql(@" AND A.MOVE_STATE IN
                               ('PL040', 'PL041', 'PL042', 'HS001', 'HS082', 'PM700', 'PM800', 'PR009') AND
                               EXISTS (SELECT 1
                                          FROM T_VE_BU_PUR_ORDER_D POD
                                         WHERE POD.VIN = A.VIN
                                           AND POD.PUR_STATUS = '700' ");
           // In these branches the dealer is matched through the purchase order detail inside
           // EXISTS, not through the store table's own dealer.
           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               // POD.DLR_ID is tested inside the EXISTS. A vehicle counts if any purchase order
               // line with status 700 for its VIN belongs to the dealer, and EXISTS adds each
               // vehicle at most once however many such lines there are.
               sqlQuery.Sql("PARENT_DLR_ID", " AND POD.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND POD.DLR_ID =@DLR_ID ", DbDataType.String);
           }

           // The leading parenthesis closes the EXISTS subquery opened in the fragment above, so
           // the dealer condition must be appended before it.
           sqlQuery.Sql(@"  ) GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE) ");
           // Each branch is wrapped in parentheses, so its GROUP BY stays inside the branch and
           // UNION ALL joins the grouped results.
           sqlQuery.Sql(" UNION ALL ");
           // This branch is the first physical stock branch without PR009. For each configuration
           // its XH count is therefore at most that branch's SW count.
           sqlQuery.Sql(@"(SELECT VP.CAR_SERIES_CODE,
                                VP.CAR_SERIES_CNCODE,
                                VP.BASE_SERIES_CODE,
                                VP.BASE_CAR_SERIES_CNCODE,
                                VP.SMALL_CAR_TYPE_CODE,
                                VP.SMALL_CAR_TYPE_CN,
                                VP.CAR_CONFIG_CODE,
                                0 AS STORAGE_SW, /*实物库存*/
                                COUNT(1) AS STORAGE_XH, /*现货可功效库存*/
                                0 AS STORAGE_ZY, /*自由库存*/
                                0 AS STORAGE_ZT, /*在途车*/
                                0 AS STORAGE_NG, /*NG库存*/
                                0 AS STORAGE_QS, /*全损车*/
                                0 AS STORAGE_EW /*二级网点*/
                            FROM T_MDM_DLR_CAR_STORE A
                            INNER JOIN T_MDM_DLR_CAR W ON A.VIN = W.VIN
                            INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                        W.CAR_CONFIG_ID
                            WHERE 1 = 1 ");
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND W.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "W.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND W.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND W.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }

           sqlQuery.Sql(@" AND A.MOVE_STATE IN ('PL040', 'PL041', 'PL042', 'HS001', 'HS082', 'PM700', 'PM800') AND
                               EXISTS (SELECT 1
                                          FROM T_VE_BU_PUR_ORDER_D POD
                                         WHERE POD.VIN = A.VIN
                                           AND POD.PUR_STATUS = '700' ");
           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND POD.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND POD.DLR_ID =@DLR_ID ", DbDataType.String);
           }

           sqlQuery.Sql(@"  ) GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE) ");
           sqlQuery.Sql(" UNION ALL ");
           // The in-transit branch uses the same movement states and purchase check as the first
           // physical stock branch, so for each configuration it returns the same count.
           sqlQuery.Sql(@"(SELECT VP.CAR_SERIES_CODE,
                                VP.CAR_SERIES_CNCODE,
                                VP.BASE_SERIES_CODE,
                                VP.BASE_CAR_SERIES_CNCODE,
                                VP.SMALL_CAR_TYPE_CODE,
                                VP.SMALL_CAR_TYPE_CN,
                                VP.CAR_CONFIG_CODE,
                                0 AS STORAGE_SW, /*实物库存*/
                                0 AS STORAGE_XH, /*现货可功效库存*/
                                0 AS STORAGE_ZY, /*自由库存*/
                                COUNT(1) AS STORAGE_ZT, /*在途车*/
                                0 AS STORAGE_NG, /*NG库存*/
                                0 AS STORAGE_QS, /*全损车*/
                                0 AS STORAGE_EW /*二级网点*/
                            FROM T_MDM_DLR_CAR_STORE A
                            INNER JOIN T_MDM_DLR_CAR W ON A.VIN = W.VIN
                            INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                        W.CAR_CONFIG_ID
                            WHERE 1 = 1 ");
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND W.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "W.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND W.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND W.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }

           sqlQuery.Sql(@" AND A.MOVE_STATE IN ('PL040', 'PL041', 'PL042', 'HS001', 'HS082', 'PM700', 'PM800', 'PR009')
                          AND EXISTS (SELECT 1
                                FROM T_VE_BU_PUR_ORDER_D POD
                                WHERE POD.VIN = A.VIN
                                AND POD.PUR_STATUS = '700' ");
           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND POD.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND POD.DLR_ID =@DLR_ID ", DbDataType.String);
           }

           sqlQuery.Sql(@"  ) GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE) ");
           sqlQuery.Sql(" UNION ALL ");
           // A store row holds one HOST_QUALITY_STATE, so a vehicle passes at most one of the two
           // NG branches.
           sqlQuery.Sql(@"(SELECT VP.CAR_SERIES_CODE,
                                VP.CAR_SERIES_CNCODE,
                                VP.BASE_SERIES_CODE,
                                VP.BASE_CAR_SERIES_CNCODE,
                                VP.SMALL_CAR_TYPE_CODE,
                                VP.SMALL_CAR_TYPE_CN,
                                VP.CAR_CONFIG_CODE,
                                0 AS STORAGE_SW, /*实物库存*/
                                0 AS STORAGE_XH, /*现货可功效库存*/
                                0 AS STORAGE_ZY, /*自由库存*/
                                0 AS STORAGE_ZT, /*在途车*/
                                COUNT(1) AS STORAGE_NG, /*NG库存*/
                                0 AS STORAGE_QS, /*全损车*/
                                0 AS STORAGE_EW /*二级网点*/
                            FROM T_MDM_DLR_CAR_STORE A
                            INNER JOIN T_MDM_DLR_CAR W ON A.VIN = W.VIN
                            INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                        W.CAR_CONFIG_ID
                            WHERE 1 = 1 ");
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND W.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "W.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND W.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND W.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }

           sqlQuery.Sql(@" AND A.MOVE_STATE IN ('PL040', 'PL041', 'PL042', 'HS001', 'HS082', 'PM700', 'PM800', 'PR009')
                          AND EXISTS (SELECT 1
                                FROM T_VE_BU_PUR_ORDER_D POD
                                WHERE POD.VIN = A.VIN
                                AND POD.PUR_STATUS = '700' ");
           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND POD.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND POD.DLR_ID =@DLR_ID ", DbDataType.String);
           }

           // Quality state B is counted as NG here and quality state C is counted as NG in the
           // next branch, so NG is the sum of both branches.
           sqlQuery.Sql(@" ) AND A.HOST_QUALITY_STATE ='B'
                         GROUP BY VP.CAR_SERIES_CODE,
                                  VP.CAR_SERIES_CNCODE,
                                  VP.BASE_SERIES_CODE,
                                  VP.BASE_CAR_SERIES_CNCODE,
                                  VP.SMALL_CAR_TYPE_CODE,
                                  VP.SMALL_CAR_TYPE_CN,
                                  VP.CAR_CONFIG_CODE) ");
           sqlQuery.Sql(" UNION ALL ");
           sqlQuery.Sql(@"(SELECT VP.CAR_SERIES_CODE,
                                VP.CAR_SERIES_CNCODE,
                                VP.BASE_SERIES_CODE,
                                VP.BASE_CAR_SERIES_CNCODE,
                                VP.SMALL_CAR_TYPE_CODE,
                                VP.SMALL_CAR_TYPE_CN,
                                VP.CAR_CONFIG_CODE,
                                0 AS STORAGE_SW, /*实物库存*/
                                0 AS STORAGE_XH, /*现货可功效库存*/
                                0 AS STORAGE_ZY, /*自由库存*/
                                0 AS STORAGE_ZT, /*在途车*/
                                COUNT(1) AS STORAGE_NG, /*NG库存*/
                                0 AS STORAGE_QS, /*全损车*/
                                0 AS STORAGE_EW /*二级网点*/
                            FROM T_MDM_DLR_CAR_STORE A
                            INNER JOIN T_MDM_DLR_CAR W ON A.VIN = W.VIN
                            INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                        W.CAR_CONFIG_ID
                            WHERE 1 = 1 ");
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND W.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "W.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND W.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND W.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }

           sqlQuery.Sql(@" AND A.MOVE_STATE IN ('PL040', 'PL041', 'PL042', 'HS001', 'HS082', 'PM700', 'PM800', 'PR009')
                          AND EXISTS (SELECT 1
                                FROM T_VE_BU_PUR_ORDER_D POD
                                WHERE POD.VIN = A.VIN
                                AND POD.PUR_STATUS = '700' ");
           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND POD.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND POD.DLR_ID =@DLR_ID ", DbDataType.String);
           }

           // The quality test sits after the parenthesis that closes EXISTS, so it applies to the
           // store row A and not to the purchase order line.
           sqlQuery.Sql(@" ) AND A.HOST_QUALITY_STATE = 'C'
                         GROUP BY VP.CAR_SERIES_CODE,
                                  VP.CAR_SERIES_CNCODE,
                                  VP.BASE_SERIES_CODE,
                                  VP.BASE_CAR_SERIES_CNCODE,
                                  VP.SMALL_CAR_TYPE_CODE,
                                  VP.SMALL_CAR_TYPE_CN,
                                  VP.CAR_CONFIG_CODE) ");
           sqlQuery.Sql(" UNION ALL ");
           // This second physical stock branch matches the dealer through the organisation table,
           // using the parent dealer when PARENT_DLR_ID is present, and covers a different set of
           // movement states. Its count adds to the first physical stock branch.
           sqlQuery.Sql(@"(SELECT VP.CAR_SERIES_CODE,
                                VP.CAR_SERIES_CNCODE,
                                VP.BASE_SERIES_CODE,
                                VP.BASE_CAR_SERIES_CNCODE,
                                VP.SMALL_CAR_TYPE_CODE,
                                VP.SMALL_CAR_TYPE_CN,
                                VP.CAR_CONFIG_CODE,
                                COUNT(1) AS STORAGE_SW, /*实物库存*/
                                0 AS STORAGE_XH, /*现货可功效库存*/
                                0 AS STORAGE_ZY, /*自由库存*/
                                0 AS STORAGE_ZT, /*在途车*/
                                0 AS STORAGE_NG, /*NG库存*/
                                0 AS STORAGE_QS, /*全损车*/
                                0 AS STORAGE_EW /*二级网点*/
                            FROM T_MDM_DLR_CAR_STORE A
                            INNER JOIN T_MDM_DLR_CAR W ON A.VIN = W.VIN
                            INNER JOIN T_MDM_ORG_DLR Q ON A.DLR_ID = Q.DLR_ID
                            INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                        W.CAR_CONFIG_ID
                            WHERE 1 = 1  ");
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND W.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               // With PARENT_DLR_ID this matches stores whose dealer has that parent, which can
               // include secondary dealers. Without it, Q.DLR_ID equals the store's own dealer
               // through the join.
               sqlQuery.Sql("PARENT_DLR_ID", " AND Q.PARENT_DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND Q.DLR_ID =@DLR_ID ", DbDataType.String);
           }

           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "W.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND W.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND W.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }
           // This branch has no EXISTS on the purchase order, so vehicles in these states are
           // counted by where they are stored alone.
           sqlQuery.Sql(@"  AND A.MOVE_STATE IN ('PM910', 'DS012', 'SM003', 'DS063',
                            'DS065', 'PR100', 'PR800', 'PR801', 'PR009')
                        GROUP BY VP.CAR_SERIES_CODE,
                                VP.CAR_SERIES_CNCODE,
                                VP.BASE_SERIES_CODE,
                                VP.BASE_CAR_SERIES_CNCODE,
                                VP.SMALL_CAR_TYPE_CODE,
                                VP.SMALL_CAR_TYPE_CN,
                                VP.CAR_CONFIG_CODE) ");
           sqlQuery.Sql(" UNION ALL ");
           // This second XH branch keeps PM910 and DS012 stock with an accepted quality state, and
           // its count adds to the first XH branch.
           sqlQuery.Sql(@"(SELECT VP.CAR_SERIES_CODE,
                                VP.CAR_SERIES_CNCODE,
                                VP.BASE_SERIES_CODE,
                                VP.BASE_CAR_SERIES_CNCODE,
                                VP.SMALL_CAR_TYPE_CODE,
                                VP.SMALL_CAR_TYPE_CN,
                                VP.CAR_CONFIG_CODE,
                                0 AS STORAGE_SW, /*实物库存*/
                                COUNT(1) AS STORAGE_XH, /*现货可功效库存*/
                                0 AS STORAGE_ZY, /*自由库存*/
                                0 AS STORAGE_ZT, /*在途车*/
                                0 AS STORAGE_NG, /*NG库存*/
                                0 AS STORAGE_QS, /*全损车*/
                                0 AS STORAGE_EW /*二级网点*/
                            FROM T_MDM_DLR_CAR_STORE A
                            INNER JOIN T_MDM_DLR_CAR W ON A.VIN = W.VIN
                            INNER JOIN T_MDM_ORG_DLR Q ON A.DLR_ID = Q.DLR_ID
                            INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                        W.CAR_CONFIG_ID
                            WHERE 1 = 1  ");
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND W.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "W.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND W.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND W.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }

           // NVL maps a null quality state to '0', which is then kept together with state '1'.
           sqlQuery.Sql(@" AND A.MOVE_STATE IN ('PM910', 'DS012') AND
                               NVL(A.DLR_QUALITY_STATE,'0') IN (0, '1')");
           // Here the dealer condition is appended after the movement state condition, unlike the
           // other branches, which changes where the condition sits but not the result.
           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND Q.PARENT_DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND Q.DLR_ID =@DLR_ID ", DbDataType.String);
           }
           sqlQuery.Sql(@"   GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE) ");
           sqlQuery.Sql(" UNION ALL ");
           sqlQuery.Sql(@"(SELECT VP.CAR_SERIES_CODE,
                                VP.CAR_SERIES_CNCODE,
                                VP.BASE_SERIES_CODE,
                                VP.BASE_CAR_SERIES_CNCODE,
                                VP.SMALL_CAR_TYPE_CODE,
                                VP.SMALL_CAR_TYPE_CN,
                                VP.CAR_CONFIG_CODE,
                                0 AS STORAGE_SW, /*实物库存*/
                                0 AS STORAGE_XH, /*现货可功效库存*/
                                COUNT(1) AS STORAGE_ZY, /*自由库存*/
                                0 AS STORAGE_ZT, /*在途车*/
                                0 AS STORAGE_NG, /*NG库存*/
                                0 AS STORAGE_QS, /*全损车*/
                                0 AS STORAGE_EW /*二级网点*/
                            FROM T_MDM_DLR_CAR_STORE A
                            INNER JOIN T_MDM_DLR_CAR W ON A.VIN = W.VIN
                            INNER JOIN T_MDM_ORG_DLR Q ON A.DLR_ID = Q.DLR_ID
                            INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                        W.CAR_CONFIG_ID
                            WHERE 1 = 1  ");
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND W.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND Q.PARENT_DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
           }
           else
           {
               sqlQuery.Sql("DLR_ID", " AND Q.DLR_ID =@DLR_ID ", DbDataType.String);
           }

           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "W.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND W.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND W.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }

           // Free stock adds two conditions to the shared state, a null or 0 assign state and an
           // accepted quality state.
           sqlQuery.Sql(@"  AND A.MOVE_STATE = 'PM910'
                            AND NVL(A.ASSIGN_STATE, 0) = 0
                            AND NVL(A.DLR_QUALITY_STATE, 0) IN (0, '1')
                            GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE) ");
           sqlQuery.Sql(" UNION ALL ");

           // Rows of dealers whose DLR_ID equals their PARENT_DLR_ID are excluded here. With
           // PARENT_DLR_ID set, this counts stock held by that dealer's secondary dealers and not
           // by the dealer itself.
           sqlQuery.Sql(@"(SELECT VP.CAR_SERIES_CODE,
                                   VP.CAR_SERIES_CNCODE,
                                   VP.BASE_SERIES_CODE,
                                   VP.BASE_CAR_SERIES_CNCODE,
                                   VP.SMALL_CAR_TYPE_CODE,
                                   VP.SMALL_CAR_TYPE_CN,
                                   VP.CAR_CONFIG_CODE,
                                   0 AS STORAGE_SW, /*实物库存*/
                                   0 AS STORAGE_XH, /*现货可功效库存*/
                                   0 AS STORAGE_ZY, /*自由库存*/
                                   0 AS STORAGE_ZT, /*在途车*/
                                   0 AS STORAGE_NG, /*NG库存*/
                                   0 AS STORAGE_QS, /*全损车*/
                                   COUNT(1) AS STORAGE_EW /*二级网点*/
                              FROM T_MDM_DLR_CAR_STORE A
                             INNER JOIN T_MDM_DLR_CAR W ON A.VIN = W.VIN
                             INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID =
                                                                         W.CAR_CONFIG_ID
                             INNER JOIN T_MDM_ORG_DLR B ON A.DLR_ID = B.DLR_ID
                             WHERE 1 = 1
                               AND B.DLR_ID <> B.PARENT_DLR_ID ");
           if (dicData.ContainsKey("CAR_BRAND_CODE"))
           {
               sqlQuery.Sql("CAR_BRAND_CODE", " AND W.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
           }

           if (dicData.ContainsKey("PARENT_DLR_ID"))
           {
               sqlQuery.Sql("PARENT_DLR_ID", " AND B.PARENT_DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
           }
           else
           {
               // Without PARENT_DLR_ID, a row passes only if the given DLR_ID differs from its own
               // parent, since B.DLR_ID <> B.PARENT_DLR_ID is also required.
               sqlQuery.Sql("DLR_ID", " AND B.DLR_ID =@DLR_ID ", DbDataType.String);
           }

           if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "W.CAR_CONFIG_ID", 600));
           }

           if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND W.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
           }

           if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
           {
               sqlQuery.Sql(" AND W.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
           }

           // The state list matches the second physical stock branch. With PARENT_DLR_ID set,
           // every vehicle counted here is also counted in that SW branch.
           sqlQuery.Sql(@"  AND A.MOVE_STATE IN ('PM910', 'DS012', 'SM003', 'DS063',
                                'DS065', 'PR100', 'PR800', 'PR801', 'PR009')
                         GROUP BY VP.CAR_SERIES_CODE,
                                  VP.CAR_SERIES_CNCODE,
                                  VP.BASE_SERIES_CODE,
                                  VP.BASE_CAR_SERIES_CNCODE,
                                  VP.SMALL_CAR_TYPE_CODE,
                                  VP.SMALL_CAR_TYPE_CN,
                                  VP.CAR_CONFIG_CODE) ");
           // The nine grouped branches come back as one table with seven count columns each, ready
           // to be filtered by configuration and added up.
           return sqlQuery.Query(dicData);
       }

       /// <summary>
       /// 创建日期：2015-05-27
       /// 描述：查询订单余量
       /// </summary>
       /// <param name="dicData"></param>
       /// <returns></returns>
       private DataTable GetSaleOrderRemainInfo(IDictionary<string, string> dicData)
       {
           // DateTime.Now is the clock of the machine running this code, not the database's clock,
           // so it decides which of the two outstanding sources is read.
           SqlQueryParser sqlQuery = new SqlQueryParser();
           // The date is compared as a string with today's date in yyyy-MM-dd form, so a value
           // that means today but is written in another format falls through to the else branch.
           if (dicData.ContainsKey("QUERY_DATE") && dicData["QUERY_DATE"].ToString() == DateTime.Now.ToString("yyyy-MM-dd"))
           {
               // For today, outstanding orders are counted from live orders with no date bound.
               sqlQuery.Sql(@"SELECT VP.CAR_SERIES_CODE,
                               VP.CAR_SERIES_CNCODE,
                               VP.BASE_SERIES_CODE,
                               VP.BASE_CAR_SERIES_CNCODE,
                               VP.SMALL_CAR_TYPE_CODE,
                               VP.SMALL_CAR_TYPE_CN,
                               VP.CAR_CONFIG_CODE,
                               COUNT(1) AS ORDER_REMAIN
                          FROM T_VE_BU_SALE_ORDER         A,
                               T_VE_BU_SALE_ORDER_D       B,
                               V_VE_BASE_CARTYPECONFIG_MV VP
                         WHERE A.SALE_ORDER_ID = B.SALE_ORDER_ID
                           AND B.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1' ");

               // In this branch brand is matched on the order header A.
               if (dicData.ContainsKey("CAR_BRAND_CODE"))
               {
                   sqlQuery.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
               }

               if (dicData.ContainsKey("PARENT_DLR_ID"))
               {
                   sqlQuery.Sql("PARENT_DLR_ID", " AND A.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
                   sqlQuery.Sql(" AND (A.SEC_DLR_ID IS NULL OR A.SEC_DLR_ID = A.DLR_ID)  ");//报表只查询当前一级经销商的订单
               }
               else
               {
                   // The non-parent case is matched on the secondary dealer, as in the order
                   // queries.
                   sqlQuery.Sql("DLR_ID", " AND A.SEC_DLR_ID =@DLR_ID ", DbDataType.String);
               }


               // Car type and colour filters in this branch read the order detail B, whose
               // configuration is also the one joined to VP.
               if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
               {
                   sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "B.CAR_CONFIG_ID", 600));
               }

               if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
               {
                   sqlQuery.Sql(" AND B.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
               }

               if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
               {
                   sqlQuery.Sql(" AND B.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
               }
               // This branch has no SALE_TYPE_ID or ABNORMAL_TYPE condition, so its count covers
               // enabled lines of every order type.
               sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");
           }
           else
           {
               // For any other date, outstanding orders come from the outstanding table, joined to
               // orders on both order code and dealer, and limited to that single day's order
               // date.
               sqlQuery.Sql(@"SELECT VP.CAR_SERIES_CODE,
                                   VP.CAR_SERIES_CNCODE,
                                   VP.BASE_SERIES_CODE,
                                   VP.BASE_CAR_SERIES_CNCODE,
                                   VP.SMALL_CAR_TYPE_CODE,
                                   VP.SMALL_CAR_TYPE_CN,
                                   VP.CAR_CONFIG_CODE,
                                   COUNT(1) AS ORDER_REMAIN
                              FROM T_VE_BU_OUTSTANDING        A,
                                   T_VE_BU_SALE_ORDER         B,
                                   V_VE_BASE_CARTYPECONFIG_MV VP
                             WHERE A.SALE_ORDER_CODE = B.SALE_ORDER_CODE
                               AND A.DLR_ID = B.DLR_ID
                               AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID ");
               // In this branch the brand and configuration are read from the outstanding row A.
               // The order header B only supplies the dealer match and the secondary dealer check.
               if (dicData.ContainsKey("CAR_BRAND_CODE"))
               {
                   sqlQuery.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.String);
               }

               if (dicData.ContainsKey("PARENT_DLR_ID"))
               {
                   // A.DLR_ID is matched, and through the join on A.DLR_ID = B.DLR_ID the order's
                   // dealer is the same one.
                   sqlQuery.Sql("PARENT_DLR_ID", " AND A.DLR_ID =@PARENT_DLR_ID ", DbDataType.String);
                   sqlQuery.Sql(" AND (B.SEC_DLR_ID IS NULL OR B.SEC_DLR_ID = B.DLR_ID)  ");//报表只查询当前一级经销商的订单
               }
               else
               {
                   sqlQuery.Sql("DLR_ID", " AND B.SEC_DLR_ID =@DLR_ID ", DbDataType.String);
               }
               if (dicData.ContainsKey("QUERY_DATE") && !StringHelper.IsNullOrEmpty(dicData["QUERY_DATE"].ToString()))
               {
                   // The range reads SALE_ORDER_DATE on the outstanding row and is one day wide.
                   // For 2015-05-26 it keeps rows whose order date falls on that day.
                   sqlQuery.Sql(" AND A.SALE_ORDER_DATE >= TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') ");
                   sqlQuery.Sql(" AND A.SALE_ORDER_DATE < TO_DATE('" + ToSqlDate(dicData["QUERY_DATE"]) + "','YYYY-MM-DD') + 1 ");
               }

               if (dicData.ContainsKey("CAR_TYPE_LIST") && dicData["CAR_TYPE_LIST"].ToString().Trim() != "")
               {
                   // The type and colour filters read the outstanding row's own columns, the same
                   // row whose configuration is joined to VP.
                   sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_TYPE_LIST"].ToString().Trim(), "A.CAR_CONFIG_ID", 600));
               }

               if (dicData.ContainsKey("CAR_COLOR_LIST") && dicData["CAR_COLOR_LIST"].ToString().Trim() != "")
               {
                   sqlQuery.Sql(" AND A.CAR_COLOR_ID IN (" + ToSqlInList(dicData["CAR_COLOR_LIST"].ToString().Trim()) + ")");
               }

               if (dicData.ContainsKey("CAR_INCOLOR_LIST") && dicData["CAR_INCOLOR_LIST"].ToString().Trim() != "")
               {
                   sqlQuery.Sql(" AND A.CAR_INCOLOR_ID IN (" + ToSqlInList(dicData["CAR_INCOLOR_LIST"].ToString().Trim()) + ")");
               }
               sqlQuery.Sql(@"  GROUP BY VP.CAR_SERIES_CODE,
                                    VP.CAR_SERIES_CNCODE,
                                    VP.BASE_SERIES_CODE,
                                    VP.BASE_CAR_SERIES_CNCODE,
                                    VP.SMALL_CAR_TYPE_CODE,
                                    VP.SMALL_CAR_TYPE_CN,
                                    VP.CAR_CONFIG_CODE ");
           }
           // Each configuration yields at most one row here, since there is no day, month or year
           // split.
           return sqlQuery.Query(dicData);
       }
    }
}
