/*
 * Forwards customer-to-shop report requests by vehicle series to DKpiReportBySeries, passing
 * report code "7" to either its area-level query or its dealer-level query and returning that
 * query's result dictionary directly.
 */
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
	public class DCustToShopBySeries
	{
		public IDictionary<string, object> QueryCustToShopAreaBySeries(DbTransaction tran, IDictionary<string, object> dicParam)
		{
			DKpiReportBySeries dkpi = new DKpiReportBySeries();
			return dkpi.QueryArea(dicParam, "7");
		}

		public IDictionary<string, object> QueryCustToShopBySeries( IDictionary<string, object> dicParam)
		{
			DKpiReportBySeries dkpi = new DKpiReportBySeries();
			return dkpi.QueryDlr(dicParam, "7");
		}
	}
}
