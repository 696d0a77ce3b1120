/*
 * Delegates the remaining-customer report to DKpiReportBySeries: the area query goes to QueryArea
 * and the dealer query to QueryDlr. Each passes dicParam unchanged with the fixed code 10 and
 * returns that result as it is.
 */
using System.Data.Common;
using System.Collections.Generic;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    public class DQueryRemainCust
    {

        /// <summary>
        /// 查询大区数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryRemainCustArea(IDictionary<string, object> dicParam)
        {
            DKpiReportBySeries bll = new DKpiReportBySeries();
            return bll.QueryArea(dicParam, "10");
        }

        #region 查询经销商数据
        /// <summary>
        /// 查询经销商数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryQueryRemainCust(IDictionary<string, object> dicParam)
        {
            DKpiReportBySeries bll = new DKpiReportBySeries();
            return bll.QueryDlr(dicParam, "10");
        }
        #endregion

    }
}
