/*
 * Builds a SQL query that adds up twelve delivery counters from T_VE_BU_KPIS_REPORT for each
 * dealer, base car series and month within a date range. It then joins in dealer short names and
 * series names, falling back to the series code when no series name is found. The series filter is
 * added only when BASE_CAR_SERIES_CODE is not "-1". The resulting table is returned under
 * "DT_RESULT".
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;


using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    public class DCJJGFXCX
    {
        /// <summary>
        /// 查询  店面成交情况分析
        /// </summary>
        public IDictionary<string, object> QueryCJJGFXCX(IDictionary<string, object> dicParam)
        {
           
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            DataTable dt = null;
            IDictionary<string, string> listParameter = new Dictionary<string, string>();

            StringBuilder sbSqlQuery=new  StringBuilder();
            sbSqlQuery.Append(@"SELECT RES.*,DLR.DLR_SHORT_NAME,nvl(BASE.BASE_CAR_SERIES_CN,RES.BASE_CAR_SERIES_CODE) AS BASE_CAR_SERIES_NAME  FROM 
 (SELECT 
     SUBSTR(CALCULATE_DATE,0,6) AS CAL_MONTH,
     SUM(DLR_COME_ADD_DELIVER+
     DLR_COME_REMAIN_DELIVER+
     DLR_COME_ORDER_DELIVER+
     DLR_RETAIN_ADD_DELIVER+
     DLR_RETAIN_REMAIN_DELIVER+
     DLR_RETAIN_ORDER_DELIVER+
     DLR_DEVELOP_ADD_DELIVER+
     DLR_DEVELOP_REMAIN_DELIVER+
     DLR_DEVELOP_ORDER_DELIVER+
     DIRECT_NET_DELIVER+
     NO_DIRECT_NET_DELIVER+
     VIP_CUST_DELIVER) AS AMNT,
     DLR_ID /*专营店ID*/,
     BASE_CAR_SERIES_CODE /*基准车系编码*/
 FROM T_VE_BU_KPIS_REPORT
 WHERE 1=1   ");

            //传递基准车系编码（可以传递“-1” 代表全部车系）—字符型
            if (Convert.ToString(dicParam["BASE_CAR_SERIES_CODE"]) != "-1")
            {
                // The placeholder and its parameter are added together, so the "-1" case has
                // neither.
                sbSqlQuery.Append("AND  BASE_CAR_SERIES_CODE IN (@BASE_CAR_SERIES_CODE)  ");
                listParameter.Add("BASE_CAR_SERIES_CODE", dicParam["BASE_CAR_SERIES_CODE"].ToString());
            }
            // CALCULATE_DATE is read as yyyyMMdd, and BETWEEN includes both bounds; the month key
            // is the first six characters, so an eight-digit date becomes year plus month.
            sbSqlQuery.Append(@"              AND   TO_DATE(CALCULATE_DATE,'YYYYMMDD') BETWEEN  TO_DATE(@S_DATE,'YYYYMMDD') AND TO_DATE(@E_DATE,'YYYYMMDD')
         
              	GROUP BY DLR_ID,BASE_CAR_SERIES_CODE,SUBSTR(CALCULATE_DATE,0,6)) RES
              	 INNER JOIN t_mdm_org_dlr DLR ON RES.DLR_ID=DLR.DLR_ID
              	 LEFT JOIN t_Mdm_Ve_Base_Series BASE ON RES.BASE_CAR_SERIES_CODE=BASE.base_series_code");
            // START_DATE and END_DATE must be present and in yyyyMMdd form, or the ToString calls
            // or TO_DATE fail.
            listParameter.Add("S_DATE", dicParam["START_DATE"].ToString());
            listParameter.Add("E_DATE", dicParam["END_DATE"].ToString());

            dt = DBVairable.QueryDataByVairable(sbSqlQuery.ToString(), listParameter,
                StringHelper.GetGUID(), null);

            dicResult.Add("DT_RESULT", dt);

            return dicResult;
        }
    }
}
