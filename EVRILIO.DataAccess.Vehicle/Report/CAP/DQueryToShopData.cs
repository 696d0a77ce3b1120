/*
 * Builds a per-dealer, per-base-series daily report from T_VE_CAP_KPIS_DATE_SUM. Each row has DAY1
 * to DAY31 columns, a period AMOUNT from KPIS_ID '7' rows, an LZ_AMOUNT from KPIS_ID '8' rows and
 * an LZ_RATE percentage, and a closing 合计 row follows. InitFrmQueryToShopData loads the brand and
 * dealer lists a query form starts from. QueryToShopData runs Calculate, which issues two queries
 * with the same parameters and merges them: QueryToShopDayData yields one row per dealer key, date
 * and series, and QueryToShopSummaryData yields zero-filled day columns with period sums.
 * REPORT_TYPE "0" makes both queries key on PARENT_DLR_ID, so rows of dealers sharing a parent are
 * summed together; any other value keys on the dealer itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;


namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    /// <summary>
    /// 销售到店客流统计
    /// </summary>
    public class DQueryToShopData
    {
        /// <summary>
        /// Returns the enabled brands under DT_RESULT and the enabled dealers with DLR_SORT '1'
        /// under DT_SEC_DLR. When DLR_ID is given, the dealers are narrowed to those whose
        /// PARENT_DLR_ID appears in that list. The whole dicParam is handed to both queries.
        /// </summary>
        public IDictionary<string, object> InitFrmQueryToShopData(IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> iDic = new Dictionary<string, object>();
            DataTable items = null;
            SqlQueryParser qp = new SqlQueryParser();

            qp.Sql(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");
            items = qp.Query(dicParam);
            iDic.Add("DT_RESULT", items);

            items = null;
            // The same parser is reused for the second statement, so it is cleared first;
            // otherwise the dealer SQL would be appended to the brand SQL.
            qp.Clear();
            qp.Sql(@"SELECT 
                DLR.DLR_ID,
                DLR.PARENT_DLR_ID,
                DLR.DLR_CODE,
                DLR.DLR_SHORT_NAME
                FROM T_MDM_ORG_DLR DLR
                WHERE 1=1 
                AND DLR.DLR_SORT='1'
                AND DLR.IS_ENABLE='1' ");
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "DLR.PARENT_DLR_ID", 600));
            }
            items = qp.Query(dicParam);
            iDic.Add("DT_SEC_DLR", items);

            return iDic;
        }
        /// <summary>
        /// Wraps Calculate's merged table under DT_RESULT, the same key InitFrmQueryToShopData uses
        /// for its first table.
        /// </summary>
        public IDictionary<string, object> QueryToShopData(IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> iDic = new Dictionary<string, object>();

            iDic.Add("DT_RESULT", Calculate(dicParam));
            return iDic;
        }
        /// <summary>
        /// 数据查询 每日到店客流
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private DataTable QueryToShopDayData(IDictionary<string, object> dicParam)
        {
            // Produces one row per dealer key, KPI date and base series, with the summed
            // KPIS_VALUE of KPIS_ID '7' rows as AMOUNT. Calculate later matches these rows to
            // summary rows on DLR_ID and BASE_CAR_SERIES_CODE.
            IDictionary<string, object> iDic = new Dictionary<string, object>();
            // Only the date values that the @ placeholders need go into iDicPar, and it is what
            // reaches Query. Other filters enter the SQL as text built by StringHelper.
            IDictionary<string, object> iDicPar = new Dictionary<string, object>();
            DataTable items = null;
            SqlQueryParser qp = new SqlQueryParser();
            // C_DAY is numeric (1 to 31) so Calculate can form a column name from it, e.g. a date
            // on the 5th gives DAY5.
            qp.Sql(@"SELECT to_number(to_CHAR(t.kpis_date,'DD')) AS  C_DAY,to_CHAR(t.kpis_date,'DAY') AS  WEEK_DAY,");
            // In mode "0", PARENT_DLR_ID is given the alias DLR_ID, so the output column has the
            // same name in both modes and Calculate's filter works either way.
            if (dicParam.ContainsKey("REPORT_TYPE") && !string.IsNullOrEmpty(dicParam["REPORT_TYPE"].ToString()) && dicParam["REPORT_TYPE"].ToString() == "0")
            {
                qp.Sql(@"B.PARENT_DLR_ID AS DLR_ID,");
            }
            else
            {
                qp.Sql(@"B.DLR_ID,");
            }
            qp.Sql(@"vbs.base_car_series_cn intent_car_base_series_name ,sum(KPIS_VALUE) AS AMOUNT,'3' Come_State,
										t.base_car_series_code 
                     from t_ve_cap_kpis_date_sum t 
                        INNER JOIN  t_Mdm_Ve_Base_Series vbs
                        ON t.base_car_series_code=vbs.base_series_code
                         INNER JOIN MDM.T_MDM_ORG_DLR B ON T.DLR_ID=B.DLR_ID 
 WHERE t.kpis_id='7' ");
            //统计周期开始
            if (dicParam.ContainsKey("COME_TIME_START") && !string.IsNullOrEmpty(dicParam["COME_TIME_START"].ToString()))
            {
                // The start bound is inclusive and the end bound (below) is exclusive. To include
                // a last day, the caller passes the following day as COME_TIME_END.
                qp.Sql("COME_TIME_START", " AND t.kpis_date>=TO_date(@COME_TIME_START,'yyyy-MM-dd')");
                iDicPar.Add("COME_TIME_START", dicParam["COME_TIME_START"].ToString());
            }
            //统计周期结束
            if (dicParam.ContainsKey("COME_TIME_END") && !string.IsNullOrEmpty(dicParam["COME_TIME_END"].ToString()))
            {
                qp.Sql("COME_TIME_END", " AND t.kpis_date<TO_date(@COME_TIME_END,'yyyy-MM-dd')");
                iDicPar.Add("COME_TIME_END", dicParam["COME_TIME_END"].ToString());
            }
            //经销商筛选
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // The dealer filter uses the same column the SELECT reports. In mode "0", a parent
                // id in DLR_ID therefore matches the rows of all its child dealers.
                if (dicParam.ContainsKey("REPORT_TYPE") && !string.IsNullOrEmpty(dicParam["REPORT_TYPE"].ToString()) && dicParam["REPORT_TYPE"].ToString() == "0")
                {
                    qp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "B.PARENT_DLR_ID", 600));
                }
                else
                {
                    qp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "B.DLR_ID", 600));
                }
            }
            //品牌筛选
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "t.CAR_BRAND_CODE", 600));
            }

            //意向车系筛选
            if (dicParam.ContainsKey("INTENT_CAR_BASE_SERIES_ID") && !string.IsNullOrEmpty(dicParam["INTENT_CAR_BASE_SERIES_ID"].ToString()))
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["INTENT_CAR_BASE_SERIES_ID"].ToString(), "t.base_car_series_code", 600));
            }
            // Grouping includes kpis_date, so each output row is one calendar date. When the
            // period spans months, two rows can share a C_DAY, and Calculate adds both into one
            // DAY column.
            if (dicParam.ContainsKey("REPORT_TYPE") && !string.IsNullOrEmpty(dicParam["REPORT_TYPE"].ToString()) && dicParam["REPORT_TYPE"].ToString() == "0")
            {
                qp.Sql(" GROUP BY B.PARENT_DLR_ID,t.kpis_date, t.base_car_series_code,vbs.base_car_series_cn");
            }
            else
            {
                qp.Sql(" GROUP BY B.dlr_id,t.kpis_date, t.base_car_series_code,vbs.base_car_series_cn");
            }
            items = qp.Query(iDicPar);
            return items;
        }

        /// <summary>
        /// 每个汇总板块客流量
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private DataTable QueryToShopSummaryData(IDictionary<string, object> dicParam)
        {
            // Produces one row per dealer key and base series. AMOUNT is the period sum of KPIS_ID
            // '7' values, and LZ_AMOUNT is the sum of KPIS_ID '8' values for the same key, which
            // NVL turns into 0 when the left join finds none.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            IDictionary<string, object> iDicPar = new Dictionary<string, object>();
            DataTable items = null;
            SqlQueryParser qp = new SqlQueryParser();
            // DAY1 to DAY31 and LZ_RATE are placeholders that Calculate overwrites. DLR_SHORT_NAME
            // comes from the final join on SS.DLR_ID, so in mode "0" it is the parent dealer's
            // name.
            qp.Sql(@"SELECT DLR.DLR_SHORT_NAME,
            SS.DLR_ID,
            SS.INTENT_CAR_BASE_SERIES_NAME,
            SS.BASE_CAR_SERIES_CODE,
            0.0 AS DAY1,
            0.0 AS DAY2,
            0.0 AS DAY3,
            0.0 AS DAY4,
            0.0 AS DAY5,
            0.0 AS DAY6,
            0.0 AS DAY7,
            0.0 AS DAY8,
            0.0 AS DAY9,
            0.0 AS DAY10,
            0.0 AS DAY11,
            0.0 AS DAY12,
            0.0 AS DAY13,
            0.0 AS DAY14,
            0.0 AS DAY15,
            0.0 AS DAY16,
            0.0 AS DAY17,
            0.0 AS DAY18,
            0.0 AS DAY19,
            0.0 AS DAY20,
            0.0 AS DAY21,
            0.0 AS DAY22,
            0.0 AS DAY23,
            0.0 AS DAY24,
            0.0 AS DAY25,
            0.0 AS DAY26,
            0.0 AS DAY27,
            0.0 AS DAY28,
            0.0 AS DAY29,
            0.0 AS DAY30,
            0.0 AS DAY31,
            SS.AMOUNT,
            NVL(LZ.LZ_AMOUNT, 0.0) AS LZ_AMOUNT,
            '0' AS LZ_RATE
  FROM (SELECT SUM(T.KPIS_VALUE) AMOUNT,
               VBS.BASE_CAR_SERIES_CN INTENT_CAR_BASE_SERIES_NAME,
               T.BASE_CAR_SERIES_CODE,");
            if (dicParam.ContainsKey("REPORT_TYPE") && !string.IsNullOrEmpty(dicParam["REPORT_TYPE"].ToString()) && dicParam["REPORT_TYPE"].ToString() == "0")
            {
                qp.Sql(@"AA.PARENT_DLR_ID AS DLR_ID");
            }
            else
            {
                qp.Sql(@"AA.DLR_ID");
            }
            // The SS subquery joins the series master, so only series found in
            // T_MDM_VE_BASE_SERIES produce report rows. LZ sums for other series have no SS row to
            // attach to.
            qp.Sql(@"
          FROM T_VE_CAP_KPIS_DATE_SUM T
         INNER JOIN T_MDM_VE_BASE_SERIES VBS
            ON T.BASE_CAR_SERIES_CODE = VBS.BASE_SERIES_CODE
            INNER JOIN T_MDM_ORG_DLR AA /*修改查询一网包含二网数据*/
            ON T.DLR_ID=AA.DLR_ID /*修改查询一网包含二网数据*/
         WHERE T.KPIS_ID = '7'
           ");
            if (dicParam.ContainsKey("COME_TIME_START") && !string.IsNullOrEmpty(dicParam["COME_TIME_START"].ToString()))
            {
                qp.Sql("COME_TIME_START", " AND t.kpis_date>=TO_DATE(@COME_TIME_START,'YYYY-MM-DD')");
                iDicPar.Add("COME_TIME_START", dicParam["COME_TIME_START"].ToString());
            }
            if (dicParam.ContainsKey("COME_TIME_END") && !string.IsNullOrEmpty(dicParam["COME_TIME_END"].ToString()))
            {
                qp.Sql("COME_TIME_END", " AND t.kpis_date<TO_DATE(@COME_TIME_END,'YYYY-MM-DD')");
                iDicPar.Add("COME_TIME_END", dicParam["COME_TIME_END"]);
            }
            if (dicParam.ContainsKey("REPORT_TYPE") && !string.IsNullOrEmpty(dicParam["REPORT_TYPE"].ToString()) && dicParam["REPORT_TYPE"].ToString() == "0")
            {
                if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
                {
                    qp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "AA.PARENT_DLR_ID", 600));
                }
            }
            else
            {
                if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
                {
                    qp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "AA.DLR_ID", 600));
                }
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "t.CAR_BRAND_CODE", 600));
            }
            //意向车系筛选
            if (dicParam.ContainsKey("INTENT_CAR_BASE_SERIES_ID") && !string.IsNullOrEmpty(dicParam["INTENT_CAR_BASE_SERIES_ID"].ToString()))
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["INTENT_CAR_BASE_SERIES_ID"].ToString(), "t.base_car_series_code", 600));
            }
            if (dicParam.ContainsKey("REPORT_TYPE") && !string.IsNullOrEmpty(dicParam["REPORT_TYPE"].ToString()) && dicParam["REPORT_TYPE"].ToString() == "0")
            {
                qp.Sql(" GROUP BY AA.PARENT_DLR_ID, T.BASE_CAR_SERIES_CODE, VBS.BASE_CAR_SERIES_CN");
            }
            else
            {
                qp.Sql(" GROUP BY AA.DLR_ID, T.BASE_CAR_SERIES_CODE, VBS.BASE_CAR_SERIES_CN");
            }

            // The LZ subquery repeats the period, dealer, brand and series filters so that its
            // sums cover the same scope as SS. Its key columns are shaped to match SS.DLR_ID and
            // BASE_CAR_SERIES_CODE.
            qp.Sql(@" ) SS
               LEFT JOIN (SELECT SUM(T.KPIS_VALUE) LZ_AMOUNT,
                    T.BASE_CAR_SERIES_CODE,");
            if (dicParam.ContainsKey("REPORT_TYPE") && !string.IsNullOrEmpty(dicParam["REPORT_TYPE"].ToString()) && dicParam["REPORT_TYPE"].ToString() == "0")
            {
                qp.Sql("BB.PARENT_DLR_ID AS DLR_ID");
            }
            else
            {
                qp.Sql("BB.DLR_ID");
            }
            qp.Sql(@"  FROM T_VE_CAP_KPIS_DATE_SUM T
             INNER JOIN T_MDM_ORG_DLR BB  /*修改查询一网包含二网数据*/
            ON T.DLR_ID=BB.DLR_ID   /*修改查询一网包含二网数据*/
              WHERE T.KPIS_ID = '8'
               ");
            // The date placeholders are reused without adding them to iDicPar again: they were
            // added above, and Dictionary.Add would throw on a duplicate key.
            if (dicParam.ContainsKey("COME_TIME_START") && !string.IsNullOrEmpty(dicParam["COME_TIME_START"].ToString()))
            {
                qp.Sql("COME_TIME_START", " AND t.kpis_date>=TO_DATE(@COME_TIME_START,'YYYY-MM-DD')");
            }
            if (dicParam.ContainsKey("COME_TIME_END") && !string.IsNullOrEmpty(dicParam["COME_TIME_END"].ToString()))
            {
                qp.Sql("COME_TIME_END", " AND t.kpis_date<TO_DATE(@COME_TIME_END,'YYYY-MM-DD')");
            }
            if (dicParam.ContainsKey("REPORT_TYPE") && !string.IsNullOrEmpty(dicParam["REPORT_TYPE"].ToString()) && dicParam["REPORT_TYPE"].ToString() == "0")
            {
                if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
                {
                    qp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "BB.PARENT_DLR_ID", 600));
                }
            }
            else
            {
                if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
                {
                    qp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "BB.DLR_ID", 600));
                }
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"].ToString(), "t.CAR_BRAND_CODE", 600));
            }
            //意向车系筛选
            if (dicParam.ContainsKey("INTENT_CAR_BASE_SERIES_ID") && !string.IsNullOrEmpty(dicParam["INTENT_CAR_BASE_SERIES_ID"].ToString()))
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["INTENT_CAR_BASE_SERIES_ID"].ToString(), "t.base_car_series_code", 600));
            }
            if (dicParam.ContainsKey("REPORT_TYPE") && !string.IsNullOrEmpty(dicParam["REPORT_TYPE"].ToString()) && dicParam["REPORT_TYPE"].ToString() == "0")
            {
                qp.Sql("GROUP BY BB.PARENT_DLR_ID, T.BASE_CAR_SERIES_CODE) LZ");
            }
            else
            {
                qp.Sql("GROUP BY BB.DLR_ID, T.BASE_CAR_SERIES_CODE) LZ");
            }
            // The LEFT JOIN keeps SS rows that have no LZ sums. The inner join to the dealer table
            // drops SS rows whose DLR_ID has no dealer record.
            qp.Sql(@"    ON SS.DLR_ID = LZ.DLR_ID
              AND SS.BASE_CAR_SERIES_CODE = LZ.BASE_CAR_SERIES_CODE
              INNER JOIN MDM.T_MDM_ORG_DLR DLR
              ON SS.DLR_ID = DLR.DLR_ID");
            items = qp.Query(iDicPar);
            return items;
        }
        /// <summary>
        /// Runs both queries, folds each day row into its summary row, sets LZ_RATE for each row
        /// and appends a total row. The table returned is the summary table, modified in place.
        /// </summary>
        private DataTable Calculate(IDictionary<string, object> dicParam)
        {
            DataTable items = QueryToShopDayData(dicParam);
            DataTable itemBase = QueryToShopSummaryData(dicParam);

            DataRow dr;
            DataRow[] drs;
            string strDLR_ID;
            string strSERIES_CODE;
            string strDay;

            for (int i = 0; i < itemBase.Rows.Count; i++)
            {
                dr = itemBase.Rows[i];
                strDLR_ID = dr["dlr_id"].ToString();
                strSERIES_CODE = dr["BASE_CAR_SERIES_CODE"].ToString();
                // Collects every day row with the same dealer key and series; the ids are compared
                // as text inside the filter expression.
                drs = items.Select("dlr_id='" + strDLR_ID + "' and base_car_series_code='" + strSERIES_CODE + "'");
                foreach (DataRow dr2 in drs)
                {
                    strDay = "DAY" + dr2["C_DAY"].ToString();
                    // The value is added rather than assigned, so dates in different months that
                    // share a day number accumulate. For example, AMOUNT 3 on the 5th of one month
                    // and 2 on the 5th of the next leave DAY5 at 5.
                    itemBase.Rows[i][strDay] = Convert.ToInt32(itemBase.Rows[i][strDay].ToString()) + Convert.ToInt32(dr2["AMOUNT"].ToString());
                }
                // LZ_RATE is LZ_AMOUNT × 100 / AMOUNT with two decimals, e.g. 3 and 8 give
                // "37.50%". Both values pass through Convert.ToInt32, so they must read as whole
                // numbers.
                itemBase.Rows[i]["LZ_RATE"] = (Convert.ToInt32(itemBase.Rows[i]["LZ_AMOUNT"].ToString()) * 100.0 / Convert.ToInt32(itemBase.Rows[i]["AMOUNT"].ToString())).ToString("0.00") + "%";

            }
            // An empty result returns without a total row. Compute over no rows yields DBNull,
            // whose empty text Convert.ToInt32 cannot parse.
            if (itemBase.Rows.Count == 0) return itemBase;
            //增加合计dr
            DataRow drTotal = itemBase.NewRow();
            // The four key and name columns get 合计 so the row reads as a label rather than a
            // dealer.
            drTotal["DLR_SHORT_NAME"] = "合计";
            drTotal["DLR_ID"] = "合计";
            drTotal["INTENT_CAR_BASE_SERIES_NAME"] = "合计";
            drTotal["BASE_CAR_SERIES_CODE"] = "合计";
            // Among this table's columns, only DAY1 to DAY31 contain "DAY". The sums are taken
            // before drTotal is added to Rows, so the total row never counts itself.
            foreach (DataColumn dc in itemBase.Columns)
            {
                if (dc.ColumnName.Contains("DAY"))
                    drTotal[dc.ColumnName] = itemBase.Compute("Sum(" + dc.ColumnName + ")", "");

            }
            drTotal["LZ_AMOUNT"] = itemBase.Compute("Sum(LZ_AMOUNT)", "");

            drTotal["AMOUNT"] = itemBase.Compute("Sum(AMOUNT)", "");
            // The total rate is recomputed from the summed counts, not averaged from row rates.
            // For example, rows with 1/2 and 3/8 give 4/10 = "40.00%", not the mean of 50.00% and
            // 37.50%.
            drTotal["LZ_RATE"] = (Convert.ToInt32(drTotal["LZ_AMOUNT"].ToString()) * 100.0 / Convert.ToInt32(drTotal["AMOUNT"].ToString())).ToString("0.00") + "%";
            itemBase.Rows.Add(drTotal);
            return itemBase;
        }
    }
}
