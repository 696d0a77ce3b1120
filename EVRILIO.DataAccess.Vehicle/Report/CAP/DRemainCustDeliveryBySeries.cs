/*
 * Backs a by-series report page. The init method returns a single row that joins every enabled
 * series code, and every name, with commas. The two query methods hand the parameters to
 * DKpiReportBySeries, using QueryArea for the area view and QueryDlr for the dealer view.
 */
namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Text;
    using EVRILIO.Tools;

    public class DRemainCustDeliveryBySeries
    {
        /// <summary>
        /// 初始化页面
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitFrmRemainCustDeliveryBySeries(IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            DataTable dtResult = null;
            SqlQueryParser sqlParser = new SqlQueryParser();
            #region SqlBuilder
            sqlParser.Sql(@" SELECT 
                            BASE_SERIES_CODE CAR_SERIES_CODE,
                            BASE_CAR_SERIES_CN CAR_SERIES_CN
                            FROM V_VE_BASE_BASESERIES
                            WHERE 1 = 1   ");
            sqlParser.Sql("CAR_BRAND_CODE"," AND car_brand_code=@CAR_BRAND_CODE ",DbDataType.String);
            sqlParser.Sql(@"  AND IS_ENABLE = '1'   ORDER BY SERIES_ORDER_NO,BASE_SERIES_ORDER_NO,BASE_SERIES_CODE ");
            #endregion

            dtResult = sqlParser.Query(dicParam);
            // Clone copies only the schema, so dt has the two aliased columns and no rows.
            DataTable dt=dtResult.Clone();
            DataRow dr;
            //添加‘全部’车系
            StringBuilder code = new StringBuilder();
            StringBuilder name = new StringBuilder();
            for (int i = 0; i < dtResult.Rows.Count;i++ )
            {
                dr = dtResult.Rows[i];
                // Each value gets a leading comma that is removed after the loop, so codes X and Y
                // give ",X,Y" and then "X,Y".
                code.Append("," + dr["CAR_SERIES_CODE"].ToString());
                name.Append("," + dr["CAR_SERIES_CN"].ToString());
            }
            // With no series rows nothing is removed, and the combined row holds empty strings.
            if (dtResult.Rows.Count>0)
            {
                code.Remove(0,1);
                name.Remove(0,1);
            }
            // The result always has exactly one row, however many series were found.
            DataRow ll = dt.NewRow();
            ll["CAR_SERIES_CODE"] = code.ToString();
            ll["CAR_SERIES_CN"] = name.ToString();
            dt.Rows.Add(ll);
            dicResult.Add("DT_RESULT", dt);
            return dicResult;
        }

        /// <summary>
        /// 车系报表按区域统计
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryRemainCustDeliveryAreaBySeries(IDictionary<string, object> dicParam)
        {
            DKpiReportBySeries dao = new DKpiReportBySeries();
            // A new DKpiReportBySeries is created per call; this method and the dealer query pass
            // the same "14" argument and differ only in calling QueryArea rather than QueryDlr.
            return dao.QueryArea(dicParam,"14");
        }

        /// <summary>
        /// 车系报表按经销商统计
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryRemainCustDeliveryBySeries(IDictionary<string, object> dicParam)
        {
            DKpiReportBySeries dao = new DKpiReportBySeries();
            return dao.QueryDlr(dicParam, "14");
        }
    }
}
