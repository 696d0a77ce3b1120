/*
 * Two entry points for the new and old customer new-order conversion report by vehicle series, one
 * at area level and one at dealer level. Each creates a fresh DKpiReportBySeries and delegates
 * with the code "11", passing the caller's dictionary through unchanged.
 */
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    public class DQueryNewIntentCustOrderBySeries
    {

        /// <summary>
        /// 查询新老客户新订单转化统计表-按车系查询-区域
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryOldCustNewOrderAreaBySeries(IDictionary<string, object> dicParam)
        {
            DKpiReportBySeries dKpi = new DKpiReportBySeries();

            // Both methods pass the same "11", so the two levels differ only in whether QueryArea
            // or QueryDlr runs.
            return dKpi.QueryArea(dicParam, "11");
        }

        /// <summary>
        /// 查询新老客户新订单转化统计表-按车系查询-专营店
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryQueryNewIntentCustOrderBySeries(IDictionary<string, object> dicParam)
        {
            DKpiReportBySeries dKpi = new DKpiReportBySeries();

            return dKpi.QueryDlr(dicParam, "11");
        }
    }
}
