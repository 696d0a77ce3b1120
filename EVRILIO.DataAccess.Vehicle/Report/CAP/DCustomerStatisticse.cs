/*
 * Counts customer intents per dealer, with one column per customer source and a total, for a set
 * of dealers, a date range, intent levels and, optionally, car types. The source codes in the
 * DataTable under CustSource drive both the pivot columns and the STOTAL sum, so that part of the
 * SQL is built as text and only the two dates are bound as parameters. The dealer set is DLR_ID,
 * or, when that is absent or empty, the dealers DCommonRule returns for USER_ID. The table comes
 * back under DT_RESULT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    public class DCustomerStatisticse
    {
        /// <summary>
        /// 客户统计数据查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryCustomerStatisticse(IDictionary<string, object> dicParam)
        {
            try
            {
                IDictionary<string, object> result = new Dictionary<string, object>();
                DataTable dtResult = null;
                IDictionary<string, string> sqlParm = new Dictionary<string, string>();
                StringBuilder strSql = new StringBuilder();
                // CustSource must hold a DataTable; any other value makes this null, and the loop
                // below then throws, which the catch rewraps.
                DataTable custSource = dicParam["CustSource"] as DataTable;

                //动态列名和动态求和
                StringBuilder strSum = new StringBuilder();
                StringBuilder strDaiic = new StringBuilder();
                // Starting at 0 keeps the total valid when there are no source rows; codes A and B
                // give 0+U.cs_A+U.cs_B.
                strSum.Append("0");
                for (int j = 0; j < custSource.Rows.Count; j++)
                {
                    string code = custSource.Rows[j]["CODE"].ToString();
                    strSum.Append("+U.cs_" + code);
                    // Each code adds a column cs_<code> that sums AMNT only where the source
                    // matches, e.g. sum(decode(t.customer_source, 'A', AMNT,0)) as cs_A,; the
                    // trailing comma is needed because t.dlr_id follows.
                    strDaiic.Append("sum(decode(t.customer_source, '" + code + "', AMNT,0)) as cs_" + code + ",");

                }
                // The inner select counts intents per dealer and source, the middle one folds them
                // into one row per dealer, and the outer one adds area and dealer names; WHERE 1=1
                // lets every later condition start with AND.
                strSql.Append(@"SELECT big.big_area_name,sml.small_area_name, dlr.DLR_FULL_NAME,
                              dlr.dlr_short_name,U.*,(" + strSum.ToString() + @") AS STOTAL
                              FROM 
                              (SELECT
                             " + strDaiic.ToString() + @"
                              t.dlr_id
                              FROM (
                              SELECT COUNT(1) AS AMNT,cust.dlr_id,itnt.customer_source  FROM t_mdm_dlr_cust_intent itnt INNER JOIN t_mdm_dlr_cust_info cust
                              ON itnt.dlr_cust_no=cust.dlr_cust_no 
                              WHERE 1=1 ");
                //DLR信息判断
                if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"]))
                {
                    strSql.Append(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "CUST.DLR_ID", 600));
                }
                else
                {
                    //专营店
                    IDictionary<string, string> queryParm = new Dictionary<string, string>();
                    // USER_ID is read without a key check, so it must be present whenever DLR_ID
                    // is missing or empty.
                    queryParm["USER_ID"] = dicParam["USER_ID"].ToString();
                    DCommonRule comBll = new DCommonRule();
                    string dealer = comBll.QueryUserDealer(queryParm);
                    strSql.Append(StringHelper.GetQueryConditionUseOr(dealer, "CUST.DLR_ID", 600));
                }
                //时间
                strSql.Append(" AND itnt.created_date>=to_date(@S_DATE,'yyyy-MM-dd') AND  itnt.created_date<to_date(@E_DATE,'yyyy-MM-dd')+1\r\n                               AND itnt.intent_level IN('" + ToInList(dicParam["LEVEL_CLASS"].ToString()) + "') ");

                //车型
                if (dicParam["CAR_TYPE"].ToString() != "-1")
                {
                    // A CAR_TYPE of -1 means no car type filter; any other value is quoted item by
                    // item through ToInList.
                    strSql.Append(" AND itnt.intent_car_type IN('" + ToInList(dicParam["CAR_TYPE"].ToString()) + "')");
                }
                // Inner joins drop any dealer that has no matching dealer, small area or big area
                // row.
                strSql.Append(@" GROUP BY itnt.customer_source,cust.dlr_id) t
                               GROUP BY t.dlr_id) U INNER JOIN t_mdm_org_dlr dlr
                               ON u.dlr_id=dlr.dlr_id 
                               INNER JOIN 
                              T_MDM_ORG_SMALL_AREA SML
                              ON dlr.small_area_id=sml.small_area_id
                              INNER JOIN t_mdm_org_big_area big
                              ON dlr.big_area_id=big.big_area_id");

                // The end bound is to_date(E_DATE)+1 and exclusive, so records from the whole
                // END_DATE day are counted.
                sqlParm.Add("S_DATE", dicParam["START_DATE"].ToString());
                sqlParm.Add("E_DATE", dicParam["END_DATE"].ToString());

                dtResult = DBVairable.QueryDataByVairable(strSql.ToString(), sqlParm, StringHelper.GetGUID());

                result.Add("DT_RESULT", dtResult);
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }  

        /// <summary>
        /// Takes items already joined by ',' and doubles the single quotes inside each item, so the
        /// caller can wrap the result in quotes; A','O'B becomes A','O''B, which the SQL reads as
        /// 'A','O''B'.
        /// </summary>
        private static string ToInList(string value)
        {
            string[] items = value.Split(new string[] { "','" }, StringSplitOptions.None);
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = items[i].Replace("'", "''");
            }
            return string.Join("','", items);
        }
         
    }
}
