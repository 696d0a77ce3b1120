/*
 * Counts each dealer's intent customers per intent level within a date range, and returns one row
 * per dealer with its big and small area names. QueryBusPlanMainQuery builds one column per level
 * from the LevelSource table. BindInList turns the dealer and car-type lists into numbered bind
 * variables. The date variables are added last, and the SQL runs through DBVairable, with the
 * DataTable returned under DT_RESULT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Collections;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    public class DBusPlanMainQuery
    {
        /// <summary>
        /// 按意向级别统计各专营店意向客户数
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryBusPlanMainQuery(IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            DataTable dtResult = null;

            IDictionary<string, string> dicVarParam = new Dictionary<string, string>();

            StringBuilder sb = new StringBuilder();

            DataTable dt = dicParam["LevelSource"] as DataTable;

            StringBuilder sb1 = new StringBuilder();
            StringBuilder countlevelpart = new StringBuilder();

            // Seeding the total with 0 keeps the STOTAL expression valid when LevelSource has no
            // rows; each level then adds its column, e.g. levels H and A give 0+U.LV_H+U.LV_A.
            sb1.Append("0");
            string levelvalue;


            for (int i = 0; i < dt.Rows.Count; i++)
            {
                
                levelvalue=dt.Rows[i]["LOOKUP_VALUE_CODE"].ToString();
                 sb1.Append("+U.LV_" + levelvalue);

                 // Each level becomes a pivot column that sums AMNT only for rows of that level.
                 // The trailing comma is closed by the t.dlr_id that follows in the SQL.
                 countlevelpart.Append("sum(decode(T.INTENT_LEVEL, '" + levelvalue + "', AMNT,0)) as LV_" + levelvalue + ",");
            }

            sb.Append(@"SELECT 
            BIG.BIG_AREA_NAME,SML.SMALL_AREA_NAME, 
            DLR.DLR_SHORT_NAME,U.*,(" + sb1.ToString() + @") AS STOTAL
                                          FROM 
                                          (SELECT
                                         " + countlevelpart.ToString() + @"
                                          t.dlr_id
                                         FROM (
            SELECT COUNT(1) AS AMNT,CUST.DLR_ID,ITNT.INTENT_LEVEL  FROM T_MDM_DLR_CUST_INTENT ITNT INNER JOIN T_MDM_DLR_CUST_INFO CUST
            ON ITNT.DLR_CUST_NO=CUST.DLR_CUST_NO
            WHERE CUST.DLR_ID IN(" + BindInList(dicParam["DLR_ID"].ToString(), "DLR_ID", dicVarParam) + @")
             AND ITNT.CREATED_DATE>=TO_DATE(@S_DATE,'YYYY-MM-DD') AND  ITNT.CREATED_DATE<TO_DATE(@E_DATE,'YYYY-MM-DD')+1");
            // A CAR_TYPE of "-1" leaves out the car-type filter, so intents of every car type are
            // counted.
            if (Convert.ToString(dicParam["CAR_TYPE"]) != "-1")
            {
                sb.Append(" AND itnt.intent_car_type IN(" + BindInList(dicParam["CAR_TYPE"].ToString(), "CAR_TYPE", dicVarParam) + ")");
            }
            sb.Append(@"
             GROUP BY ITNT.INTENT_LEVEL,CUST.DLR_ID) T
             GROUP BY T.DLR_ID) U INNER JOIN T_MDM_ORG_DLR DLR
             ON U.DLR_ID=DLR.DLR_ID 
             INNER JOIN 
            T_MDM_ORG_SMALL_AREA SML
            ON DLR.SMALL_AREA_ID=SML.SMALL_AREA_ID
            INNER JOIN T_MDM_ORG_BIG_AREA BIG
            ON DLR.BIG_AREA_ID=BIG.BIG_AREA_ID");

             // The end bound is TO_DATE(E_DATE)+1 with a strict less-than, so intents created at
             // any time on the end day still count.
             dicVarParam.Add("S_DATE", dicParam["START_DATE"].ToString());
                dicVarParam.Add("E_DATE", dicParam["END_DATE"].ToString());


          dtResult =  DBVairable.QueryDataByVairable(sb.ToString(),dicVarParam,StringHelper.GetGUID(),null);

         

          dicResult.Add("DT_RESULT", dtResult);
            return dicResult;
        }

        private static string BindInList(string value, string name, IDictionary<string, string> dicVarParam)
        {
            string[] items = value.Split(new string[] { "','" }, StringSplitOptions.None);
            StringBuilder names = new StringBuilder();
            for (int i = 0; i < items.Length; i++)
            {
                if (i > 0)
                {
                    names.Append(",");
                }
                names.Append("@" + name + "_" + i);
                // The shared dictionary throws on a repeated key, so each call in one query needs
                // a distinct name.
                dicVarParam.Add(name + "_" + i, items[i]);
            }
            return names.ToString();
        }
    }
}
