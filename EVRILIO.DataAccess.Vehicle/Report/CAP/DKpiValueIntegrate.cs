/*
 * Builds a dealer sales-funnel KPI report with Oracle SQL run through SqlQueryParser, and returns
 * each result under the key "DT" of a new dictionary. QueryKpiValueIntegrate calls
 * QueryKpiValueIntegrateByArea and QueryKpiValueIntegrateByDLR with the same dicParam. It then
 * stacks one nationwide row, the big-area rows and the dealer rows into a table that copies the
 * dealer result's schema. QueryKpiValueIntegrate_PV stands alone: it reads daily KPI sums, one
 * outer-joined subquery per KPI, and returns dealer rows only. Each query reads START_DATE,
 * END_DATE and CAR_BRAND_CODE from dicParam and narrows to DLR_ID when that key holds non-empty
 * text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    /// <summary>
    /// Holds no fields, and each method builds its own SqlQueryParser, so calls share no state and
    /// may run in any order.
    /// </summary>
    public class DKpiValueIntegrate
    {
        /// <summary>
        /// 以大区小区专营店为维度，查询各个专营店信息汇总
        /// </summary>
        public IDictionary<string, object> QueryKpiValueIntegrate(IDictionary<string, object> dicParam)
        {
            // The merged table is stored under "DT" at the end, the same key
            // QueryKpiValueIntegrate_PV uses, so callers read either report the same way.
            IDictionary<string, object> dicRet = new Dictionary<string, object>();

            //1、查出大区
            DataTable dtArea = QueryKpiValueIntegrateByArea(dicParam);

            //2、查出专营店
            DataTable dt = QueryKpiValueIntegrateByDLR(dicParam);

            //3、合并
            DataTable dtResult = dt.Clone();

            // dt.Clone above copied only the dealer query's columns, with no rows, so every row
            // added here must use those column names. This nationwide row is added before any area
            // or dealer row, so it is row 0 even when both queries return nothing.
            DataRow row = dtResult.NewRow();
            // All three name columns get the same text, as the area rows below do with their
            // big-area name, so no name column of a total row is left DBNull.
            row["BIG_AREA_NAME"] = "全国";
            row["SMALL_AREA_NAME"] = "全国";
            row["DLR_SHORT_NAME"] = "全国";
            // Twelve running int totals, one per count column. COME_NUM1/COME_NUM2 and
            // INTENT_ADD_NUM1/2/3 are the same SQL source column under different aliases, so the
            // totals within each group come out equal.
            int COME_NUM1_SUM = 0;//实际来店利准
            int COME_TARGET_NUM_SUM = 0;//来店计划
            int TEST_DRIVE_NUM_SUM = 0;//试乘试驾数
            int INTENT_ADD_NUM1_SUM = 0;//新增意向客户

            int INTENT_ADD_NUM2_SUM = 0;//新增意向客户
            int COME_NUM2_SUM = 0;//实际来店数

            int INTENT_ADD_ORDER_NUM_SUM = 0;//新增意向客户产生订单
            int INTENT_ADD_NUM3_SUM = 0;//新增意向客户

            int INTENT_REMAIN_ORDER_NUM_SUM = 0;//留存意向客户产生订单
            int INTENT_REMAIN_NUM_SUM = 0;//留存意向客户

            int RETAIN_DELIVER_NUM_SUM = 0;//保有客户交车
            int ALL_DELIVER_NUM_SUM = 0;//全部交车
            // Totals are summed from the area rows, not the dealer rows. Each cell is turned into
            // text and parsed, so a DBNull cell (empty text) or a non-integer value such as 12.5
            // makes Convert.ToInt32 throw FormatException. With no area rows the loop never runs
            // and every total stays 0.
            for (int i = 0; i < dtArea.Rows.Count; i++)
            {
                COME_NUM1_SUM = COME_NUM1_SUM + Convert.ToInt32(dtArea.Rows[i]["COME_NUM1"].ToString());
                COME_TARGET_NUM_SUM = COME_TARGET_NUM_SUM + Convert.ToInt32(dtArea.Rows[i]["COME_TARGET_NUM"].ToString());
                TEST_DRIVE_NUM_SUM = TEST_DRIVE_NUM_SUM + Convert.ToInt32(dtArea.Rows[i]["TEST_DRIVE_NUM"].ToString());
                INTENT_ADD_NUM1_SUM = INTENT_ADD_NUM1_SUM + Convert.ToInt32(dtArea.Rows[i]["INTENT_ADD_NUM1"].ToString());

                INTENT_ADD_NUM2_SUM = INTENT_ADD_NUM2_SUM + Convert.ToInt32(dtArea.Rows[i]["INTENT_ADD_NUM2"].ToString());
                COME_NUM2_SUM = COME_NUM2_SUM + Convert.ToInt32(dtArea.Rows[i]["COME_NUM2"].ToString());

                INTENT_ADD_ORDER_NUM_SUM = INTENT_ADD_ORDER_NUM_SUM + Convert.ToInt32(dtArea.Rows[i]["INTENT_ADD_ORDER_NUM"].ToString());
                INTENT_ADD_NUM3_SUM = INTENT_ADD_NUM3_SUM + Convert.ToInt32(dtArea.Rows[i]["INTENT_ADD_NUM3"].ToString());

                INTENT_REMAIN_ORDER_NUM_SUM = INTENT_REMAIN_ORDER_NUM_SUM + Convert.ToInt32(dtArea.Rows[i]["INTENT_REMAIN_ORDER_NUM"].ToString());
                INTENT_REMAIN_NUM_SUM = INTENT_REMAIN_NUM_SUM + Convert.ToInt32(dtArea.Rows[i]["INTENT_REMAIN_NUM"].ToString());

                RETAIN_DELIVER_NUM_SUM = RETAIN_DELIVER_NUM_SUM + Convert.ToInt32(dtArea.Rows[i]["RETAIN_DELIVER_NUM"].ToString());
                ALL_DELIVER_NUM_SUM = ALL_DELIVER_NUM_SUM + Convert.ToInt32(dtArea.Rows[i]["ALL_DELIVER_NUM"].ToString());
            }
            // The sums are written into row before the rates because each rate line below reads
            // its operands back from row, not from the locals.
            row["COME_NUM1"] = COME_NUM1_SUM;
            row["COME_TARGET_NUM"] = COME_TARGET_NUM_SUM;
            row["TEST_DRIVE_NUM"] = TEST_DRIVE_NUM_SUM;
            row["INTENT_ADD_NUM1"] = INTENT_ADD_NUM1_SUM;

            row["INTENT_ADD_NUM2"] = INTENT_ADD_NUM2_SUM;
            row["COME_NUM2"] = COME_NUM2_SUM;

            row["INTENT_ADD_ORDER_NUM"] = INTENT_ADD_ORDER_NUM_SUM;
            row["INTENT_ADD_NUM3"] = INTENT_ADD_NUM3_SUM;

            row["INTENT_REMAIN_ORDER_NUM"] = INTENT_REMAIN_ORDER_NUM_SUM;
            row["INTENT_REMAIN_NUM"] = INTENT_REMAIN_NUM_SUM;

            row["RETAIN_DELIVER_NUM"] = RETAIN_DELIVER_NUM_SUM;
            row["ALL_DELIVER_NUM"] = ALL_DELIVER_NUM_SUM;

            // Each rate is numerator / denominator * 100, rounded to two places and stored as
            // text, with "0" when the denominator is 0, like the SQL DECODE(x, 0, 0, ...).
            // Example: 45 visits against a plan of 60 gives 75.00, and 1 test drive over 3 new
            // intents gives 33.33. The national rate is recomputed from the summed counts rather
            // than averaged from the area rates, so larger areas weigh more.
            row["COME_RATE"] = Convert.ToInt32(row["COME_TARGET_NUM"]) == 0 ? "0" : Math.Round((Convert.ToDecimal(row["COME_NUM1"]) / Convert.ToDecimal(row["COME_TARGET_NUM"]) * 100), 2).ToString();
            row["TEST_RATE"] = Convert.ToInt32(row["INTENT_ADD_NUM1"]) == 0 ? "0" : Math.Round((Convert.ToDecimal(row["TEST_DRIVE_NUM"]) / Convert.ToDecimal(row["INTENT_ADD_NUM1"]) * 100), 2).ToString();
            // Math.Round(decimal, int) sends a midpoint to the even digit, while Oracle ROUND,
            // used for the area and dealer rows, rounds it away from zero. An exact midpoint such
            // as 12.345 therefore shows as 12.34 here and as 12.35 in SQL.
            row["COME_TRANSFER_RATE"] = Convert.ToInt32(row["COME_NUM2"]) == 0 ? "0" : Math.Round((Convert.ToDecimal(row["INTENT_ADD_NUM2"]) / Convert.ToDecimal(row["COME_NUM2"]) * 100), 2).ToString();
            row["ADD_ORDER_TRANSFER_RATE"] = Convert.ToInt32(row["INTENT_ADD_NUM3"]) == 0 ? "0" : Math.Round((Convert.ToDecimal(row["INTENT_ADD_ORDER_NUM"]) / Convert.ToDecimal(row["INTENT_ADD_NUM3"]) * 100), 2).ToString();
            row["REMAIN_ORDER_TRANSFER_RATE"] = Convert.ToInt32(row["INTENT_REMAIN_NUM"]) == 0 ? "0" : Math.Round((Convert.ToDecimal(row["INTENT_REMAIN_ORDER_NUM"]) / Convert.ToDecimal(row["INTENT_REMAIN_NUM"]) * 100), 2).ToString();
            row["RETAIN_DELIVER_RATE"] = Convert.ToInt32(row["ALL_DELIVER_NUM"]) == 0 ? "0" : Math.Round((Convert.ToDecimal(row["RETAIN_DELIVER_NUM"]) / Convert.ToDecimal(row["ALL_DELIVER_NUM"]) * 100), 2).ToString();

            // Added first, so the final order is the national row, then all area rows, then all
            // dealer rows; areas are not interleaved with their own dealers.
            dtResult.Rows.Add(row);

            //大区
            for (int i = 0; i < dtArea.Rows.Count; i++)
            {
                // One row per big area, in the BIG_AREA_ORDER_NO order the area query sorts by.
                // Its rates are copied as SQL computed them, not recomputed here.
                DataRow row_dtDLR = dtResult.NewRow();
                row_dtDLR["BIG_AREA_NAME"] = dtArea.Rows[i]["BIG_AREA_NAME"];
                // The area query returns no SMALL_AREA_NAME or DLR_SHORT_NAME, so the big-area
                // name fills all three name columns. BIG_AREA_ORDER_NO is not carried over,
                // because dtResult has no such column.
                row_dtDLR["SMALL_AREA_NAME"] = dtArea.Rows[i]["BIG_AREA_NAME"];
                row_dtDLR["DLR_SHORT_NAME"] = dtArea.Rows[i]["BIG_AREA_NAME"];
                row_dtDLR["COME_NUM1"] = dtArea.Rows[i]["COME_NUM1"];
                row_dtDLR["COME_TARGET_NUM"] = dtArea.Rows[i]["COME_TARGET_NUM"];
                row_dtDLR["COME_RATE"] = dtArea.Rows[i]["COME_RATE"];
                row_dtDLR["TEST_DRIVE_NUM"] = dtArea.Rows[i]["TEST_DRIVE_NUM"];
                row_dtDLR["INTENT_ADD_NUM1"] = dtArea.Rows[i]["INTENT_ADD_NUM1"];
                row_dtDLR["TEST_RATE"] = dtArea.Rows[i]["TEST_RATE"];

                row_dtDLR["INTENT_ADD_NUM2"] = dtArea.Rows[i]["INTENT_ADD_NUM2"];
                row_dtDLR["COME_NUM2"] = dtArea.Rows[i]["COME_NUM2"];
                row_dtDLR["COME_TRANSFER_RATE"] = dtArea.Rows[i]["COME_TRANSFER_RATE"];

                row_dtDLR["INTENT_ADD_ORDER_NUM"] = dtArea.Rows[i]["INTENT_ADD_ORDER_NUM"];
                row_dtDLR["INTENT_ADD_NUM3"] = dtArea.Rows[i]["INTENT_ADD_NUM3"];
                row_dtDLR["ADD_ORDER_TRANSFER_RATE"] = dtArea.Rows[i]["ADD_ORDER_TRANSFER_RATE"];

                row_dtDLR["INTENT_REMAIN_ORDER_NUM"] = dtArea.Rows[i]["INTENT_REMAIN_ORDER_NUM"];
                row_dtDLR["INTENT_REMAIN_NUM"] = dtArea.Rows[i]["INTENT_REMAIN_NUM"];
                row_dtDLR["REMAIN_ORDER_TRANSFER_RATE"] = dtArea.Rows[i]["REMAIN_ORDER_TRANSFER_RATE"];

                row_dtDLR["RETAIN_DELIVER_NUM"] = dtArea.Rows[i]["RETAIN_DELIVER_NUM"];
                row_dtDLR["ALL_DELIVER_NUM"] = dtArea.Rows[i]["ALL_DELIVER_NUM"];
                row_dtDLR["RETAIN_DELIVER_RATE"] = dtArea.Rows[i]["RETAIN_DELIVER_RATE"];
                dtResult.Rows.Add(row_dtDLR);
            }

            //专营店
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Dealer rows are copied field by field, values and SQL-computed rates unchanged,
                // in the big-area, small-area and dealer order set by the dealer query's ORDER BY.
                DataRow row_dt = dtResult.NewRow();
                row_dt["BIG_AREA_NAME"] = dt.Rows[i]["BIG_AREA_NAME"];
                row_dt["SMALL_AREA_NAME"] = dt.Rows[i]["SMALL_AREA_NAME"];
                row_dt["DLR_SHORT_NAME"] = dt.Rows[i]["DLR_SHORT_NAME"];
                row_dt["COME_NUM1"] = dt.Rows[i]["COME_NUM1"];
                row_dt["COME_TARGET_NUM"] = dt.Rows[i]["COME_TARGET_NUM"];
                row_dt["COME_RATE"] = dt.Rows[i]["COME_RATE"];
                row_dt["TEST_DRIVE_NUM"] = dt.Rows[i]["TEST_DRIVE_NUM"];
                row_dt["INTENT_ADD_NUM1"] = dt.Rows[i]["INTENT_ADD_NUM1"];
                row_dt["TEST_RATE"] = dt.Rows[i]["TEST_RATE"];

                row_dt["INTENT_ADD_NUM2"] = dt.Rows[i]["INTENT_ADD_NUM2"];
                row_dt["COME_NUM2"] = dt.Rows[i]["COME_NUM2"];
                row_dt["COME_TRANSFER_RATE"] = dt.Rows[i]["COME_TRANSFER_RATE"];

                row_dt["INTENT_ADD_ORDER_NUM"] = dt.Rows[i]["INTENT_ADD_ORDER_NUM"];
                row_dt["INTENT_ADD_NUM3"] = dt.Rows[i]["INTENT_ADD_NUM3"];
                row_dt["ADD_ORDER_TRANSFER_RATE"] = dt.Rows[i]["ADD_ORDER_TRANSFER_RATE"];

                row_dt["INTENT_REMAIN_ORDER_NUM"] = dt.Rows[i]["INTENT_REMAIN_ORDER_NUM"];
                row_dt["INTENT_REMAIN_NUM"] = dt.Rows[i]["INTENT_REMAIN_NUM"];
                row_dt["REMAIN_ORDER_TRANSFER_RATE"] = dt.Rows[i]["REMAIN_ORDER_TRANSFER_RATE"];

                row_dt["RETAIN_DELIVER_NUM"] = dt.Rows[i]["RETAIN_DELIVER_NUM"];
                row_dt["ALL_DELIVER_NUM"] = dt.Rows[i]["ALL_DELIVER_NUM"];
                row_dt["RETAIN_DELIVER_RATE"] = dt.Rows[i]["RETAIN_DELIVER_RATE"];
                dtResult.Rows.Add(row_dt);
            }
           
            // Only the merged table is returned; dtArea and dt are not exposed to the caller.
            dicRet["DT"] = dtResult;

            return dicRet;
        }

        /// <summary>
        /// 以大区小区专营店为维度，查询各个专营店信息
        /// </summary>
        public DataTable QueryKpiValueIntegrateByDLR(IDictionary<string, object> dicParam)
        {
            DataTable dt = null;
            // Sql appends fragments in call order, so the sequence of calls below is the shape of
            // the final statement. A fragment that leaves subquery T open must be followed by the
            // conditions meant for T and then by the fragment that closes it.
            SqlQueryParser parser = new SqlQueryParser();

            // KPI table A joins dealer table B, whose PARENT_DLR_ID points into org view C, so
            // each KPI row is reported under its parent dealer's names. Subquery T sums enabled,
            // non-zero targets per dealer and is outer-joined, so a dealer with no target still
            // appears with COME_TARGET_NUM 0 and COME_RATE 0. There is no outer GROUP BY, so
            // matching rows are not merged: a range spanning two KPI months can give a dealer two
            // rows. Inside T, the alias A means the target table, not the KPI table.
            parser.Sql(@" SELECT C.BIG_AREA_NAME, /*大区*/
                                C.SMALL_AREA_NAME, /*小区*/
                                C.DLR_SHORT_NAME, /*专营店*/
                                A.DEALER_FACT_NUM COME_NUM1, /*实际来店数*/
                                NVL(T.COME_TARGET_NUM, 0) COME_TARGET_NUM, /*来店计划*/
                                DECODE(NVL(T.COME_TARGET_NUM, 0),
                                        0,
                                        0,
                                        ROUND(A.DEALER_FACT_NUM / NVL(T.COME_TARGET_NUM, 0) * 100, 2)) AS COME_RATE, /*来店完成率*/
       
                                A.TEST_DRIVE_CAR_NUM TEST_DRIVE_NUM, /*试乘试驾数*/
                                A.ADD_NEW_CUSTOMER_NUM INTENT_ADD_NUM1, /*新增意向客户*/
                                DECODE(A.ADD_NEW_CUSTOMER_NUM,
                                        0,
                                        0,
                                        ROUND(A.TEST_DRIVE_CAR_NUM / A.ADD_NEW_CUSTOMER_NUM * 100, 2)) AS TEST_RATE, /*试乘试驾完成率*/
       
                                A.ADD_NEW_CUSTOMER_NUM INTENT_ADD_NUM2,
                                A.DEALER_FACT_NUM COME_NUM2,
                                DECODE(A.DEALER_FACT_NUM,
                                        0,
                                        0,
                                        ROUND(A.ADD_NEW_CUSTOMER_NUM / A.DEALER_FACT_NUM * 100, 2)) AS COME_TRANSFER_RATE, /*留资率*/
       
                                A.ADD_INTENT_ORDER_NUM INTENT_ADD_ORDER_NUM, /*新增意向客户产生订单*/
                                A.ADD_NEW_CUSTOMER_NUM INTENT_ADD_NUM3,
                                DECODE(A.ADD_NEW_CUSTOMER_NUM,
                                        0,
                                        0,
                                        ROUND(A.ADD_INTENT_ORDER_NUM / A.ADD_NEW_CUSTOMER_NUM * 100, 2)) AS ADD_ORDER_TRANSFER_RATE, /*新增意向客户订单转换率*/
       
                                A.LEAVE_INTENT_ORDER_NUM INTENT_REMAIN_ORDER_NUM, /*留存意向客户产生订单*/
                                A.ADD_INTENT_CUSTOMER_NUM INTENT_REMAIN_NUM, /*留存意向客户*/
                                DECODE(A.ADD_INTENT_CUSTOMER_NUM,
                                        0,
                                        0,
                                        ROUND(A.LEAVE_INTENT_ORDER_NUM / A.ADD_INTENT_CUSTOMER_NUM * 100,
                                            2)) AS REMAIN_ORDER_TRANSFER_RATE, /*新增意向客户订单转换率*/
       
                                A.RETAIN_SALE_CAR_NUM RETAIN_DELIVER_NUM, /*保有客户交车*/
                                A.DELIVERY_QTY ALL_DELIVER_NUM, /*全部交车*/
                                DECODE(A.DELIVERY_QTY,
                                        0,
                                        0,
                                        ROUND(A.RETAIN_SALE_CAR_NUM / A.DELIVERY_QTY * 100, 2)) AS RETAIN_DELIVER_RATE
                            FROM VE.T_VE_CAP_VOPR_DLRKPI_INFO A,
                                MDM.T_MDM_ORG_DLR B,
                                CYVATRA.V_CYVATRA_DLR_ORG_VE C,
                                (SELECT A.DLR_ID, SUM(A.TARGET_VALUE) AS COME_TARGET_NUM
                                    FROM VE.T_VE_BU_PUR_MONTH_TARGET A, VE.T_VE_DB_TARGET_TYPE B
                                    WHERE A.IS_ENABLE = '1'
                                    AND A.TARGET_VALUE <> 0
                                    AND A.CARTYPE_DIVIDE_ID = B.TARGET_TYPE_ID
                                    AND B.TARGET_TYPE_NAME = '展厅来店批次目标' ");

            // Still inside T. The date text is parsed as YYYY-MM-DD and cut down to YYYYMM, and
            // single quotes are doubled so the text stays within the SQL literal. The start month
            // is included and the end month excluded, so a range from early January to mid-March
            // of one year covers January and February only. Text not in YYYY-MM-DD form can make
            // Oracle raise a date conversion error when the query runs.
            parser.Sql(" AND A.TARGET_MONTH >= TO_CHAR(TO_DATE('" + dicParam["START_DATE"].ToString().Trim().Replace("'", "''") + "', 'YYYY-MM-DD'), 'YYYYMM') ");
            parser.Sql(" AND A.TARGET_MONTH < TO_CHAR(TO_DATE('" + dicParam["END_DATE"].ToString().Trim().Replace("'", "''") + "', 'YYYY-MM-DD'), 'YYYYMM') ");

            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
            {
                // DLR_ID narrows T on the target table's own dealer column; the same list is
                // applied again below to C.DLR_ID. A present key whose value is null would throw
                // on ToString.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "A.DLR_ID", 600));
            }

            // Closes T, then joins A to B by dealer, B's parent to C, and C to T with the Oracle
            // (+) marker on T's side. It keeps only C rows whose DLR_SORT is '0'.
            parser.Sql(@" GROUP BY A.DLR_ID) T
                     WHERE A.DLR_ID = B.DLR_ID
                       AND B.PARENT_DLR_ID = C.DLR_ID
                       AND C.DLR_ID = T.DLR_ID(+)
                       AND C.DLR_SORT = '0' ");

            //品牌4共享品牌1数据
            if (dicParam["CAR_BRAND_CODE"].ToString() == "4")
            {
                // For brand 4, org view C is matched on the literal brand '1', while the filter on
                // A below still uses the passed code. Brand-4 KPI rows are therefore placed in the
                // brand-1 dealer hierarchy.
                parser.Sql(" AND C.CAR_BRAND_CODE = '1' ");
            }
            else
            {
                // Any other brand filters C by the bound @CAR_BRAND_CODE parameter instead of
                // concatenated text. The key must still exist, because the if above reads it with
                // the indexer.
                parser.Sql("CAR_BRAND_CODE", " AND C.CAR_BRAND_CODE =  @CAR_BRAND_CODE ", DbDataType.VarChar);
            }

            // Called on both branches, so A is filtered by the caller's own code, 4 included.
            parser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE =  @CAR_BRAND_CODE ", DbDataType.VarChar);

            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
            {
                // This DLR_ID filter is on C, the parent dealer, so the list selects parent
                // dealers, and child dealers' KPI rows come in through B.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "C.DLR_ID", 600));
            }

            // Same month-level window as inside T, now on the KPI month column, so actuals and
            // targets cover the same months.
            parser.Sql(" AND A.KPI_YEAR_AND_MONTH >= TO_CHAR(TO_DATE('" + dicParam["START_DATE"].ToString().Trim().Replace("'", "''") + "', 'YYYY-MM-DD'), 'YYYYMM') ");
            parser.Sql(" AND A.KPI_YEAR_AND_MONTH < TO_CHAR(TO_DATE('" + dicParam["END_DATE"].ToString().Trim().Replace("'", "''") + "', 'YYYY-MM-DD'), 'YYYYMM') ");

            // Sorted by the org view's order numbers; QueryKpiValueIntegrate appends the dealer
            // rows in exactly this order.
            parser.Sql(" ORDER BY C.BIG_AREA_ORDER_NO, C.SMALL_AREA_ORDER_NO, C.DLR_ORDER_NO ");

            // Returns the table as the query produced it; this method adds no totals or computed
            // columns.
            dt = parser.Query(dicParam);
            return dt;
        }

        /// <summary>
        /// 以大区小区专营店为维度，查询各个大区信息汇总
        /// </summary>
        public DataTable QueryKpiValueIntegrateByArea(IDictionary<string, object> dicParam)
        {
            DataTable dt = null;
            // Uses the same joins and filters as QueryKpiValueIntegrateByDLR. A change to one
            // query's conditions needs the same change here, or the area rows and dealer rows will
            // cover different data.
            SqlQueryParser parser = new SqlQueryParser();

            // Aggregates per big area. Every count is a SUM over the joined rows, and every rate
            // divides the summed numerator by the summed denominator, giving a weighted rate
            // rather than an average. Example: dealers at 10 of 20 and 30 of 40 planned visits
            // give 40/60 = 66.67, not the 62.5 average of 50 and 75. BIG_AREA_ORDER_NO is grouped
            // and selected so the rows can be sorted by it.
            parser.Sql(@" SELECT C.BIG_AREA_NAME, /*大区*/
                                C.BIG_AREA_ORDER_NO,
                                SUM(A.DEALER_FACT_NUM) COME_NUM1, /*实际来店数*/
                                SUM(NVL(T.COME_TARGET_NUM, 0)) COME_TARGET_NUM, /*来店计划*/
                                DECODE(SUM(NVL(T.COME_TARGET_NUM, 0)),
                                        0,
                                        0,
                                        ROUND(SUM(A.DEALER_FACT_NUM) / SUM(NVL(T.COME_TARGET_NUM, 0)) * 100,
                                            2)) AS COME_RATE, /*来店完成率*/
       
                                SUM(A.TEST_DRIVE_CAR_NUM) TEST_DRIVE_NUM, /*试乘试驾数*/
                                SUM(A.ADD_NEW_CUSTOMER_NUM) INTENT_ADD_NUM1, /*新增意向客户*/
                                DECODE(SUM(A.ADD_NEW_CUSTOMER_NUM),
                                        0,
                                        0,
                                        ROUND(SUM(A.TEST_DRIVE_CAR_NUM) / SUM(A.ADD_NEW_CUSTOMER_NUM) * 100,
                                            2)) AS TEST_RATE, /*试乘试驾完成率*/
       
                                SUM(A.ADD_NEW_CUSTOMER_NUM) INTENT_ADD_NUM2,
                                SUM(A.DEALER_FACT_NUM) COME_NUM2,
                                DECODE(SUM(A.DEALER_FACT_NUM),
                                        0,
                                        0,
                                        ROUND(SUM(A.ADD_NEW_CUSTOMER_NUM) / SUM(A.DEALER_FACT_NUM) * 100, 2)) AS COME_TRANSFER_RATE, /*留资率*/
       
                                SUM(A.ADD_INTENT_ORDER_NUM) INTENT_ADD_ORDER_NUM, /*新增意向客户产生订单*/
                                SUM(A.ADD_NEW_CUSTOMER_NUM) INTENT_ADD_NUM3,
                                DECODE(SUM(A.ADD_NEW_CUSTOMER_NUM),
                                        0,
                                        0,
                                        ROUND(SUM(A.ADD_INTENT_ORDER_NUM) / SUM(A.ADD_NEW_CUSTOMER_NUM) * 100,
                                            2)) AS ADD_ORDER_TRANSFER_RATE, /*新增意向客户订单转换率*/
       
                                SUM(A.LEAVE_INTENT_ORDER_NUM) INTENT_REMAIN_ORDER_NUM, /*留存意向客户产生订单*/
                                SUM(A.ADD_INTENT_CUSTOMER_NUM) INTENT_REMAIN_NUM, /*留存意向客户*/
                                DECODE(SUM(A.ADD_INTENT_CUSTOMER_NUM),
                                        0,
                                        0,
                                        ROUND(SUM(A.LEAVE_INTENT_ORDER_NUM) /
                                            SUM(A.ADD_INTENT_CUSTOMER_NUM) * 100,
                                            2)) AS REMAIN_ORDER_TRANSFER_RATE, /*新增意向客户订单转换率*/
       
                                SUM(A.RETAIN_SALE_CAR_NUM) RETAIN_DELIVER_NUM, /*保有客户交车*/
                                SUM(A.DELIVERY_QTY) ALL_DELIVER_NUM, /*全部交车*/
                                DECODE(SUM(A.DELIVERY_QTY),
                                        0,
                                        0,
                                        ROUND(SUM(A.RETAIN_SALE_CAR_NUM) / SUM(A.DELIVERY_QTY) * 100,
                                            2)) AS RETAIN_DELIVER_RATE
                            FROM VE.T_VE_CAP_VOPR_DLRKPI_INFO A,
                                MDM.T_MDM_ORG_DLR B,
                                CYVATRA.V_CYVATRA_DLR_ORG_VE C,
                                (SELECT A.DLR_ID, SUM(A.TARGET_VALUE) AS COME_TARGET_NUM
                                    FROM VE.T_VE_BU_PUR_MONTH_TARGET A, VE.T_VE_DB_TARGET_TYPE B
                                    WHERE A.IS_ENABLE = '1'
                                    AND A.TARGET_VALUE <> 0
                                    AND A.CARTYPE_DIVIDE_ID = B.TARGET_TYPE_ID
                                    AND B.TARGET_TYPE_NAME = '展厅来店批次目标' ");

            // Month window inside T, with the same rule as the dealer query: start month included,
            // end month excluded.
            parser.Sql(" AND A.TARGET_MONTH >= TO_CHAR(TO_DATE('" + dicParam["START_DATE"].ToString().Trim().Replace("'", "''") + "', 'YYYY-MM-DD'), 'YYYYMM') ");
            parser.Sql(" AND A.TARGET_MONTH < TO_CHAR(TO_DATE('" + dicParam["END_DATE"].ToString().Trim().Replace("'", "''") + "', 'YYYY-MM-DD'), 'YYYYMM') ");

            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
            {
                // Narrows T's targets on the target table's dealer; the filter on C follows after
                // the joins.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "A.DLR_ID", 600));
            }

            // Closes T and applies the dealer query's join chain: KPI dealer to parent through B,
            // parent to C, and T outer-joined on C.
            parser.Sql(@" GROUP BY A.DLR_ID) T
                     WHERE A.DLR_ID = B.DLR_ID
                       AND B.PARENT_DLR_ID = C.DLR_ID
                       AND C.DLR_ID = T.DLR_ID(+)
                       AND C.DLR_SORT = '0' ");

            //品牌4共享品牌1数据
            if (dicParam["CAR_BRAND_CODE"].ToString() == "4")
            {
                // Brand 4 reads the org view as brand '1', as the dealer query does, so area
                // totals and dealer rows fall under the same hierarchy.
                parser.Sql(" AND C.CAR_BRAND_CODE = '1' ");
            }
            else
            {
                // Other brands bind the caller's code to C.
                parser.Sql("CAR_BRAND_CODE", " AND C.CAR_BRAND_CODE =  @CAR_BRAND_CODE ", DbDataType.VarChar);
            }

            // Called on both branches, so the KPI rows keep the caller's own code.
            parser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE =  @CAR_BRAND_CODE ", DbDataType.VarChar);

            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
            {
                // With this filter, area totals cover only the listed parent dealers, and so does
                // the nationwide row QueryKpiValueIntegrate sums from them.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "C.DLR_ID", 600));
            }

            // KPI month window matching T's, so targets and actuals span the same months.
            parser.Sql(" AND A.KPI_YEAR_AND_MONTH >= TO_CHAR(TO_DATE('" + dicParam["START_DATE"].ToString().Trim().Replace("'", "''") + "', 'YYYY-MM-DD'), 'YYYYMM') ");
            parser.Sql(" AND A.KPI_YEAR_AND_MONTH < TO_CHAR(TO_DATE('" + dicParam["END_DATE"].ToString().Trim().Replace("'", "''") + "', 'YYYY-MM-DD'), 'YYYYMM') ");

            // Groups by name and order number together, and the ORDER BY sets the order of the
            // area rows in the merged report.
            parser.Sql(@" GROUP BY C.BIG_AREA_NAME, C.BIG_AREA_ORDER_NO
                          ORDER BY C.BIG_AREA_ORDER_NO ");

            // The returned table carries BIG_AREA_ORDER_NO, which the merge in
            // QueryKpiValueIntegrate does not copy.
            dt = parser.Query(dicParam);
            return dt;
        }



        /// <summary>
        /// Builds the dealer-level report from a daily KPI table instead of the monthly one. Each
        /// KPI is summed per parent dealer in its own grouped subquery, and all nine subqueries are
        /// outer-joined to the org view, so each dealer appears at most once. No nationwide or area
        /// rows are added. The column names match the dealer query's, so both results under "DT"
        /// share one shape.
        /// </summary>
        public IDictionary<string, object> QueryKpiValueIntegrate_PV(IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicRet = new Dictionary<string, object>();

            DataTable dt = null;

            // One parser holds the whole statement. Each subquery is left open by one Sql call and
            // closed by the GROUP BY fragment that starts the next, so these calls must stay in
            // this order.
            SqlQueryParser parser = new SqlQueryParser();

            // Here T is the org view, not the target subquery of the other methods. AA sums
            // KPIS_VALUE for one KPIS_ID per parent dealer, reached from the daily row's dealer
            // through B.PARENT_DLR_ID, where B and C are both the dealer table. NVL turns a dealer
            // missing from a subquery into 0, and DECODE then turns a zero denominator into a rate
            // of 0.
            parser.Sql(@"SELECT T.BIG_AREA_NAME, /*大区*/
                                T.SMALL_AREA_NAME, /*小区*/
                                T.DLR_SHORT_NAME, /*专营店*/
                                NVL(AA.COME_NUM, 0) COME_NUM1, /*实际来店数*/
                                NVL(BB.COME_TARGET_NUM, 0) COME_TARGET_NUM, /*来店计划*/
                                DECODE(NVL(BB.COME_TARGET_NUM, 0),
                                        0,
                                        0,
                                        ROUND(NVL(AA.COME_NUM, 0) / NVL(BB.COME_TARGET_NUM, 0) * 100,
                                            2)) AS COME_RATE, /*来店完成率*/
                    
                                NVL(CC.TEST_DRIVE_NUM, 0) TEST_DRIVE_NUM, /*试乘试驾数*/
                                NVL(DD.INTENT_ADD_NUM, 0) INTENT_ADD_NUM1, /*新增意向客户*/
                                DECODE(NVL(DD.INTENT_ADD_NUM, 0),
                                        0,
                                        0,
                                        ROUND(NVL(CC.TEST_DRIVE_NUM, 0) / NVL(DD.INTENT_ADD_NUM, 0) * 100,
                                            2)) AS TEST_RATE, /*试乘试驾完成率*/
       
                                NVL(DD.INTENT_ADD_NUM, 0) INTENT_ADD_NUM2,
                                NVL(AA.COME_NUM, 0) COME_NUM2,
                                DECODE(NVL(AA.COME_NUM, 0),
                                        0,
                                        0,
                                        ROUND(NVL(DD.INTENT_ADD_NUM, 0) / NVL(AA.COME_NUM, 0) * 100, 2)) AS COME_TRANSFER_RATE, /*留资率*/
       
                                NVL(EE.INTENT_ADD_ORDER_NUM, 0) INTENT_ADD_ORDER_NUM, /*新增意向客户产生订单*/
                                NVL(DD.INTENT_ADD_NUM, 0) INTENT_ADD_NUM3,
                                DECODE(NVL(DD.INTENT_ADD_NUM, 0),
                                        0,
                                        0,
                                        ROUND(NVL(EE.INTENT_ADD_ORDER_NUM, 0) /
                                            NVL(DD.INTENT_ADD_NUM, 0) * 100,
                                            2)) AS ADD_ORDER_TRANSFER_RATE, /*新增意向客户订单转换率*/
       
                                NVL(FF.INTENT_REMAIN_ORDER_NUM, 0) INTENT_REMAIN_ORDER_NUM, /*留存意向客户产生订单*/
                                NVL(GG.INTENT_REMAIN_NUM, 0) INTENT_REMAIN_NUM, /*留存意向客户*/
                                DECODE(NVL(GG.INTENT_REMAIN_NUM, 0),
                                        0,
                                        0,
                                        ROUND(NVL(FF.INTENT_REMAIN_ORDER_NUM, 0) /
                                            NVL(GG.INTENT_REMAIN_NUM, 0) * 100,
                                            2)) AS REMAIN_ORDER_TRANSFER_RATE, /*新增意向客户订单转换率*/
       
                                NVL(HH.RETAIN_DELIVER_NUM, 0) RETAIN_DELIVER_NUM, /*保有客户交车*/
                                NVL(II.ALL_DELIVER_NUM, 0) ALL_DELIVER_NUM, /*全部交车*/
                                DECODE(NVL(II.ALL_DELIVER_NUM, 0),
                                        0,
                                        0,
                                        ROUND(NVL(HH.RETAIN_DELIVER_NUM, 0) /
                                            NVL(II.ALL_DELIVER_NUM, 0) * 100,
                                            2)) AS RETAIN_DELIVER_RATE
                            FROM CYVATRA.V_CYVATRA_DLR_ORG_VE T,
                                (SELECT C.DLR_ID, SUM(A.KPIS_VALUE) AS COME_NUM
                                    FROM VE.T_VE_CAP_KPIS_DATE_SUM A,
                                        MDM.T_MDM_ORG_DLR         B,
                                        MDM.T_MDM_ORG_DLR         C
                                    WHERE A.DLR_ID = B.DLR_ID
                                    AND B.PARENT_DLR_ID = C.DLR_ID
                                    AND A.KPIS_ID = '7'
                                    AND A.KPIS_VALUE > 0  ");

            // Brand filter on AA's daily rows; like every KPI subquery, it keeps the caller's code
            // even for brand 4.
            parser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE =  @CAR_BRAND_CODE ", DbDataType.VarChar);

            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
            {
                // Restricts AA to the listed parent dealers; the same filter is repeated in each
                // subquery and once more on T.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "C.DLR_ID", 600));
            }

            // Day-level window: KPIS_DATE is compared with the date itself, so START_DATE counts
            // from midnight and END_DATE is excluded entirely. To include the last day of a month,
            // pass the first day of the next month. BB uses whole months, so a range ending
            // mid-month counts visits up to that day but no target for that month.
            parser.Sql(" AND A.KPIS_DATE >= TO_DATE('" + dicParam["START_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");
            parser.Sql(" AND A.KPIS_DATE < TO_DATE('" + dicParam["END_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");

            // Closes AA and opens BB, the monthly target subquery, which has no brand condition
            // and no dealer-table join.
            parser.Sql(@" GROUP BY C.DLR_ID) AA /*来店批次*/,
                        (SELECT A.DLR_ID, SUM(A.TARGET_VALUE) AS COME_TARGET_NUM
                            FROM VE.T_VE_BU_PUR_MONTH_TARGET A, VE.T_VE_DB_TARGET_TYPE B
                            WHERE A.IS_ENABLE = '1'
                            AND A.TARGET_VALUE <> 0
                            AND A.CARTYPE_DIVIDE_ID = B.TARGET_TYPE_ID
                            AND B.TARGET_TYPE_NAME = '展厅来店批次目标' ");

            // BB's month window, using the same YYYYMM rule as the other methods.
            parser.Sql(" AND A.TARGET_MONTH >= TO_CHAR(TO_DATE('" + dicParam["START_DATE"].ToString().Trim().Replace("'", "''") + "', 'YYYY-MM-DD'), 'YYYYMM') ");
            parser.Sql(" AND A.TARGET_MONTH < TO_CHAR(TO_DATE('" + dicParam["END_DATE"].ToString().Trim().Replace("'", "''") + "', 'YYYY-MM-DD'), 'YYYYMM') ");

            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
            {
                // BB filters on the target table's own DLR_ID, because it does not map dealers to
                // parents through the dealer table.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "A.DLR_ID", 600));
            }

            // Closes BB and opens CC, which feeds TEST_DRIVE_NUM; like AA, it keeps only rows with
            // a positive KPIS_VALUE.
            parser.Sql(@" GROUP BY A.DLR_ID) BB /*来店计划数*/,
                       (SELECT C.DLR_ID, SUM(A.KPIS_VALUE) AS TEST_DRIVE_NUM
                          FROM VE.T_VE_CAP_KPIS_DATE_SUM A,
                               MDM.T_MDM_ORG_DLR         B,
                               MDM.T_MDM_ORG_DLR         C
                         WHERE A.DLR_ID = B.DLR_ID
                           AND B.PARENT_DLR_ID = C.DLR_ID
                           AND A.KPIS_ID = '9'
                           AND A.KPIS_VALUE > 0  ");

            // Brand filter on CC's daily rows.
            parser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE =  @CAR_BRAND_CODE ", DbDataType.VarChar);

            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "C.DLR_ID", 600));
            }

            parser.Sql(" AND A.KPIS_DATE >= TO_DATE('" + dicParam["START_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");
            parser.Sql(" AND A.KPIS_DATE < TO_DATE('" + dicParam["END_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");

            // Closes CC and opens DD, which feeds INTENT_ADD_NUM. That value is the denominator of
            // TEST_RATE and ADD_ORDER_TRANSFER_RATE and the numerator of COME_TRANSFER_RATE.
            parser.Sql(@" GROUP BY C.DLR_ID) CC /*试乘试驾*/,
                       (SELECT C.DLR_ID, SUM(A.KPIS_VALUE) AS INTENT_ADD_NUM
                          FROM VE.T_VE_CAP_KPIS_DATE_SUM A,
                               MDM.T_MDM_ORG_DLR         B,
                               MDM.T_MDM_ORG_DLR         C
                         WHERE A.DLR_ID = B.DLR_ID
                           AND B.PARENT_DLR_ID = C.DLR_ID
                           AND A.KPIS_ID = '8'
                           AND A.KPIS_VALUE > 0 ");

            parser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE =  @CAR_BRAND_CODE ", DbDataType.VarChar);

            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "C.DLR_ID", 600));
            }

            parser.Sql(" AND A.KPIS_DATE >= TO_DATE('" + dicParam["START_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");
            parser.Sql(" AND A.KPIS_DATE < TO_DATE('" + dicParam["END_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");

            // Closes DD and opens EE, which feeds INTENT_ADD_ORDER_NUM. EE, FF and II filter
            // KPIS_VALUE <> 0 instead of > 0, so negative daily values are summed in those three
            // and dropped from the others.
            parser.Sql(@" GROUP BY C.DLR_ID) DD /*新增意向客户*/,
                       (SELECT C.DLR_ID, SUM(A.KPIS_VALUE) AS INTENT_ADD_ORDER_NUM
                          FROM VE.T_VE_CAP_KPIS_DATE_SUM A,
                               MDM.T_MDM_ORG_DLR         B,
                               MDM.T_MDM_ORG_DLR         C
                         WHERE A.DLR_ID = B.DLR_ID
                           AND B.PARENT_DLR_ID = C.DLR_ID
                           AND A.KPIS_VALUE <> 0
                           AND A.KPIS_ID = '11'  ");

            // Brand filter on EE's daily rows.
            parser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE =  @CAR_BRAND_CODE ", DbDataType.VarChar);

            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "C.DLR_ID", 600));
            }

            parser.Sql(" AND A.KPIS_DATE >= TO_DATE('" + dicParam["START_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");
            parser.Sql(" AND A.KPIS_DATE < TO_DATE('" + dicParam["END_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");

            // Closes EE and opens FF, which feeds INTENT_REMAIN_ORDER_NUM, the numerator of
            // REMAIN_ORDER_TRANSFER_RATE over GG.
            parser.Sql(@" GROUP BY C.DLR_ID) EE /*新增意向客户产生订单*/,
                       (SELECT C.DLR_ID, SUM(A.KPIS_VALUE) AS INTENT_REMAIN_ORDER_NUM
                          FROM VE.T_VE_CAP_KPIS_DATE_SUM A,
                               MDM.T_MDM_ORG_DLR         B,
                               MDM.T_MDM_ORG_DLR         C
                         WHERE A.DLR_ID = B.DLR_ID
                           AND B.PARENT_DLR_ID = C.DLR_ID
                           AND A.KPIS_VALUE <> 0
                           AND A.KPIS_ID = '12'  ");

            parser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE =  @CAR_BRAND_CODE ", DbDataType.VarChar);

            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "C.DLR_ID", 600));
            }

            parser.Sql(" AND A.KPIS_DATE >= TO_DATE('" + dicParam["START_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");
            parser.Sql(" AND A.KPIS_DATE < TO_DATE('" + dicParam["END_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");

            // Closes FF and opens GG, which feeds INTENT_REMAIN_NUM. A dealer with FF rows but no
            // GG rows gets REMAIN_ORDER_TRANSFER_RATE 0 through NVL and DECODE.
            parser.Sql(@" GROUP BY C.DLR_ID) FF /*留存意向客户产生订单*/,
                       (SELECT C.DLR_ID, SUM(A.KPIS_VALUE) AS INTENT_REMAIN_NUM
                          FROM VE.T_VE_CAP_KPIS_DATE_SUM A,
                               MDM.T_MDM_ORG_DLR         B,
                               MDM.T_MDM_ORG_DLR         C
                         WHERE A.DLR_ID = B.DLR_ID
                           AND B.PARENT_DLR_ID = C.DLR_ID
                           AND A.KPIS_ID = '10'
                           AND A.KPIS_VALUE > 0  ");

            parser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE =  @CAR_BRAND_CODE ", DbDataType.VarChar);

            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "C.DLR_ID", 600));
            }

            parser.Sql(" AND A.KPIS_DATE >= TO_DATE('" + dicParam["START_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");
            parser.Sql(" AND A.KPIS_DATE < TO_DATE('" + dicParam["END_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");

            // Closes GG and opens HH, which feeds RETAIN_DELIVER_NUM, divided by II's
            // ALL_DELIVER_NUM for RETAIN_DELIVER_RATE. Example: 12 retained-customer deliveries
            // out of 48 gives 25.
            parser.Sql(@" GROUP BY C.DLR_ID) GG /*留存意向客户数*/,
                       (SELECT C.DLR_ID, SUM(A.KPIS_VALUE) AS RETAIN_DELIVER_NUM
                          FROM VE.T_VE_CAP_KPIS_DATE_SUM A,
                               MDM.T_MDM_ORG_DLR         B,
                               MDM.T_MDM_ORG_DLR         C
                         WHERE A.DLR_ID = B.DLR_ID
                           AND B.PARENT_DLR_ID = C.DLR_ID
                           AND A.KPIS_ID = '14'
                           AND A.KPIS_VALUE > 0  ");

            parser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE =  @CAR_BRAND_CODE ", DbDataType.VarChar);

            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "C.DLR_ID", 600));
            }

            parser.Sql(" AND A.KPIS_DATE >= TO_DATE('" + dicParam["START_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");
            parser.Sql(" AND A.KPIS_DATE < TO_DATE('" + dicParam["END_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");

            // Closes HH and opens II, the last subquery, which the next fragment closes before
            // starting the outer WHERE.
            parser.Sql(@" GROUP BY C.DLR_ID) HH /*保有客户交车*/,
                       (SELECT C.DLR_ID, SUM(A.KPIS_VALUE) AS ALL_DELIVER_NUM
                          FROM VE.T_VE_CAP_KPIS_DATE_SUM A,
                               MDM.T_MDM_ORG_DLR         B,
                               MDM.T_MDM_ORG_DLR         C
                         WHERE A.DLR_ID = B.DLR_ID
                           AND B.PARENT_DLR_ID = C.DLR_ID
                           AND A.KPIS_VALUE <> 0
                           AND A.KPIS_ID = '13'  ");

            parser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE =  @CAR_BRAND_CODE ", DbDataType.VarChar);

            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "C.DLR_ID", 600));
            }

            parser.Sql(" AND A.KPIS_DATE >= TO_DATE('" + dicParam["START_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");
            parser.Sql(" AND A.KPIS_DATE < TO_DATE('" + dicParam["END_DATE"].ToString().Trim().Replace("'", "''") + "', 'yyyy-MM-dd') ");

            // Each subquery is grouped by DLR_ID, so each outer join adds at most one row per
            // dealer. The OR list keeps dealers with a row in any subquery and drops those with
            // none, so a dealer with no activity and no target in the range is absent rather than
            // shown as zeros.
            parser.Sql(@" GROUP BY C.DLR_ID) II /*全部交车*/
                 WHERE T.DLR_ID = AA.DLR_ID(+)
                   AND T.DLR_ID = BB.DLR_ID(+)
                   AND T.DLR_ID = CC.DLR_ID(+)
                   AND T.DLR_ID = DD.DLR_ID(+)
                   AND T.DLR_ID = EE.DLR_ID(+)
                   AND T.DLR_ID = FF.DLR_ID(+)
                   AND T.DLR_ID = GG.DLR_ID(+)
                   AND T.DLR_ID = HH.DLR_ID(+)
                   AND T.DLR_ID = II.DLR_ID(+)
                   AND (AA.COME_NUM IS NOT NULL OR BB.COME_TARGET_NUM IS NOT NULL OR
                        CC.TEST_DRIVE_NUM IS NOT NULL OR DD.INTENT_ADD_NUM IS NOT NULL OR
                        EE.INTENT_ADD_ORDER_NUM IS NOT NULL OR
                        FF.INTENT_REMAIN_ORDER_NUM IS NOT NULL OR
                        GG.INTENT_REMAIN_NUM IS NOT NULL OR
                        HH.RETAIN_DELIVER_NUM IS NOT NULL OR II.ALL_DELIVER_NUM IS NOT NULL)
                   AND T.DLR_SORT = '0' ");

            //品牌4共享品牌1数据
            if (dicParam["CAR_BRAND_CODE"].ToString() == "4")
            {
                // Brand 4 selects org rows of brand '1', while the KPI subquery filters above
                // still used the caller's code.
                parser.Sql(" AND T.CAR_BRAND_CODE = '1' ");
            }
            else
            {
                // Other brands bind the caller's code on T.
                parser.Sql("CAR_BRAND_CODE", " AND T.CAR_BRAND_CODE =  @CAR_BRAND_CODE ", DbDataType.VarChar);
            }

            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
            {
                // Final parent-dealer filter on T, matching the DLR_ID filters already applied
                // inside each subquery.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "T.DLR_ID", 600));
            }

            // Same org-view ordering as the dealer query in QueryKpiValueIntegrateByDLR.
            parser.Sql(" ORDER BY T.BIG_AREA_ORDER_NO,T.SMALL_AREA_ORDER_NO,T.DLR_ORDER_NO ");

            // The table is stored unchanged under "DT"; this report adds no total rows.
            dt = parser.Query(dicParam);
            dicRet["DT"] = dt;
            return dicRet;
        }
    }
}
