/*
 * Serves a report on old customers' new orders by car series. It loads enabled car brands for the
 * page and builds comma-joined lists of the enabled series, filtered by brand when one is given.
 * Area-level and dealer-level queries are handed to DKpiReportBySeries with the fixed code "12".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.Tools.DataHandle;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    public class DOldCustNewOrderBySeries
    {
        /// <summary>
        /// 初始化页面
        /// </summary>
        public IDictionary<string, object> InitFrmOldCustNewOrderBySeries(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();

            DataTable dt = null;
            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");
            dt = sp.Query(dicParam);

            // Callers read the enabled brands as a DataTable under the "DT_RESULT" key.
            result.Add("DT_RESULT", dt);
            return result;
        }

        /// <summary>
        /// 获取品牌下所有车系
        /// </summary>       
        public IDictionary<string, object> GetCarBrandAllSeries(IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            #region
            string strSeriesCode = "";
            string strSeriesName = "";

            DataTable dt = new DataTable();
            SqlQueryParser sp = new SqlQueryParser();
            // The "1=1" condition lets each optional filter below be appended with a leading AND.
            sp.Sql("select   DISTINCT *    FROM  T_MDM_VE_CAR_SERIES  F where 1=1 ");

            // A missing or empty brand code skips the filter, so series of every brand are
            // returned.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString() != "")
            {
                sp.Sql(@"CAR_BRAND_CODE", @"      AND  F.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            }

            sp.Sql("  AND  F.IS_ENABLE='1'");

            dt = sp.Query(dicParam);

            // Codes and names are appended in the same row order, so the Nth code matches the Nth
            // name.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strSeriesCode = strSeriesCode + dt.Rows[i]["CAR_SERIES_CODE"].ToString() + ",";
                strSeriesName = strSeriesName + dt.Rows[i]["CAR_SERIES_CN"].ToString() + ",";
            }

            // For example, rows S1 and S2 give "S1,S2," and trimming leaves "S1,S2". With no rows,
            // both results are empty strings.
            strSeriesCode = strSeriesCode.TrimEnd(',');
            strSeriesName = strSeriesName.TrimEnd(',');

            result["SeriesCode"] = strSeriesCode;
            result["SeriesName"] = strSeriesName;
            #endregion
            return result;
        }

        /// <summary>
        /// 查询旧客订单指标大区信息
        /// </summary>
        public IDictionary<string, object> QueryOldCustNewOrderAreaBySeries(IDictionary<string, object> dicParam)
        {
            DKpiReportBySeries dateDic = new DKpiReportBySeries();

            // The area query reuses the shared series KPI logic, selected by the code "12".
            return dateDic.QueryArea(dicParam, "12");
        }

        /// <summary>
        /// 查询旧客订单指标经销商信息
        /// </summary>
        public IDictionary<string, object> QueryOldCustNewOrderBySeries(IDictionary<string, object> dicParam)
        {
            DKpiReportBySeries dateDic = new DKpiReportBySeries();

            // Same code as the area query, but at dealer level.
            return dateDic.QueryDlr(dicParam, "12");
        }
    }
}
