/*
 * Thin wrappers that return an area-level and a dealer-level report grouped by base series, each
 * delegating to DKpiReportBySeries with the fixed code "8" and passing dicParam through unchanged.
 */
using System.Collections.Generic;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    public class DNewIntentCustSummaryBySeries
    {
        #region 按基准车系统计（新增意向客户汇总）区域按基准车系
        /// <summary>
        ///按基准车系统计（新增意向客户汇总）区域按基准车系
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryNewIntentCustSummaryAreaBySeries(IDictionary<string, object> dicParam)
        {
            // A new DKpiReportBySeries is created on every call.
            DKpiReportBySeries dReport = new DKpiReportBySeries();
            return dReport.QueryArea(dicParam, "8");
        }
        #endregion

        #region 按基准车系统计（新增意向客户汇总）经销商按基准车系
        /// <summary>
        /// 按基准车系统计（新增意向客户汇总）经销商按基准车系
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryNewIntentCustSummaryBySeries(IDictionary<string, object> dicParam)
        {
            // Dealer-level counterpart of the area method above, using the same code "8".
            DKpiReportBySeries dReport = new DKpiReportBySeries();
            return dReport.QueryDlr(dicParam, "8");
        }
        #endregion
    }
}
