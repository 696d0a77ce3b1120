/*
 * Builds and runs a per-dealer count of customer intents, split by intent level. GetLeveltSource
 * reads the level lookup rows, and the caller passes that table in as "LevelSource" to
 * QueryCustomerFromQuery. That method pivots the counts into LV_<code> columns plus a STOTAL sum,
 * filtered by optional brand, dealer list, date range and car type. It then left-joins the result
 * onto dealer org info. AppendInParams turns a list string into numbered named parameters held in
 * the same dictionary that is handed to DBVairable with the SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Linq;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    public class DCustomerFromQuery
    {
        public IDictionary<string, object> QueryCustomerFromQuery(IDictionary<string,object> dicParam)
        {
            try
            {
                IDictionary<string, object> dicResult = new Dictionary<string, object>();
                DataTable dtResult = null;
                // Collects every named parameter value used by the SQL text; it is passed whole to
                // DBVairable, so each @name in the text needs a key here.
                IDictionary<string, string> sDistParam = new Dictionary<string, string>();
                StringBuilder sb = new StringBuilder();

                DataTable dtl = dicParam["LevelSource"] as DataTable;
                StringBuilder sbl = new StringBuilder();
                StringBuilder sb_case = new StringBuilder();
                // Starting with "0" keeps the STOTAL expression valid even with no levels; levels
                // A and B give "0+U.LV_A+U.LV_B".
                sbl.Append("0");
                for (int i = 0; i < dtl.Rows.Count;i++ )
                {
                    string lv=dtl.Rows[i]["LOOKUP_VALUE_CODE"].ToString();
                    sbl.Append("+U.LV_"+lv);
                    // Each level yields one column summing AMNT only where INTENT_LEVEL matches,
                    // else 0; the trailing comma is needed because t.dlr_id follows the last
                    // fragment.
                    sb_case.Append("sum(decode(T.INTENT_LEVEL, '" + lv + "', AMNT,0)) as LV_"+lv+",");
                }

                // The outer select names LV_A, LV_B, LV_F, LV_H, LV_L and LV_O directly, so these
                // must be among the pivot columns built from LevelSource.
                sb.Append(@"SELECT AA.DLR_ID,
       AA.DLR_SHORT_NAME,
       aa.BIG_AREA_NAME,
       aa.SMALL_AREA_NAME,
      NVL (bb.STOTAL,0)  as STOTAL ,
       NVL(bb.LV_A, 0)  as LV_A,
       NVL(BB.LV_B, 0)  as LV_B ,
       NVL(BB.LV_F, 0)  as LV_F,
       NVL(BB.LV_H, 0)  as LV_H,
       NVL(BB.LV_L, 0)  as LV_L,
       NVL(BB.LV_O, 0) as LV_O
  FROM  v_cyvatra_dlr_org_info AA
  LEFT JOIN (");
                // The innermost query counts intents per dealer and level, the middle one pivots
                // them into one row per dealer, and the outer one adds dealer, small area and big
                // area names.
                sb.Append(@"SELECT 
            BIG.BIG_AREA_NAME,SML.SMALL_AREA_NAME, 
            DLR.DLR_SHORT_NAME,U.*,(" + sbl.ToString()+@") AS STOTAL
                                          FROM 
                                          (SELECT
                                         " +
              sb_case.ToString()+ @"
                                          t.dlr_id
                                         FROM (
            SELECT COUNT(1) AS AMNT,CUST.DLR_ID,ITNT.INTENT_LEVEL  FROM T_MDM_DLR_CUST_INTENT ITNT INNER JOIN T_MDM_DLR_CUST_INFO CUST
            ON ITNT.DLR_CUST_NO=CUST.DLR_CUST_NO
            WHERE  1=1");

                if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString() != "")
                {
                    sb.Append("  and   ITNT.CAR_BRAND_CODE=@CAR_BRAND_CODE");
                    sDistParam.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"].ToString());
                }

                // DLR_ID is read without ContainsKey, so the key must be present; a non-empty
                // value is split into numbered parameters.
                if (dicParam["DLR_ID"].ToString() != "")
                {
                    sb.Append("  and  CUST.DLR_ID IN(" + AppendInParams(sDistParam, "DLR_ID_", dicParam["DLR_ID"].ToString()) + ")");
                }

                if (dicParam.ContainsKey("START_DATE") && dicParam["START_DATE"].ToString() != "")
                {
                    // The @S_DATE and @E_DATE values are added to the parameters after the SQL is
                    // built.
                    sb.Append("   AND ITNT.CREATED_DATE>=TO_DATE(@S_DATE,'YYYY-MM-DD')");
                }

                if (dicParam.ContainsKey("END_DATE") && dicParam["END_DATE"].ToString() != "")
                {
                    // Adding 1 day and using "<" includes every time on the end day itself.
                    sb.Append("   AND  ITNT.CREATED_DATE<TO_DATE(@E_DATE,'YYYY-MM-DD')+1");
                }

                // "-1" means no car-type filter; CAR_TYPE must be present in dicParam.
                if (dicParam["CAR_TYPE"].ToString() != "-1")
                {
                    sb.Append("  AND itnt.intent_car_type IN(" + AppendInParams(sDistParam, "CAR_TYPE_", dicParam["CAR_TYPE"].ToString()) + ")");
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
                // The left join plus NVL lets dealers with no matching intents still appear, with
                // zero counts.
                sb.Append(@")BB
    ON AA.DLR_ID = BB.DLR_ID 
    WHERE aa.TREE_TYPE='1'"
);
                // Both date keys are read here regardless of the checks above, so START_DATE and
                // END_DATE must exist in dicParam.
                sDistParam.Add("S_DATE", dicParam["START_DATE"].ToString());
                sDistParam.Add("E_DATE", dicParam["END_DATE"].ToString());
                dtResult = DBVairable.QueryDataByVairable(sb.ToString(), sDistParam, StringHelper.GetGUID());

                dicResult.Add("DT_RESULT", dtResult);

                return dicResult;
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception carrying only the original message.
                throw new Exception(ex.Message);
                 
            }
        }

        private static string AppendInParams(IDictionary<string, string> param, string prefix, string value)
        {
            string[] items = value.Split(new string[] { "','" }, StringSplitOptions.None);
            List<string> names = new List<string>();
            for (int i = 0; i < items.Length; i++)
            {
                string key = prefix + i;
                param.Add(key, items[i]);
                names.Add("@" + key);
            }
            return string.Join(",", names.ToArray());
        }

        /// <summary>
        /// Returns LOOKUP_VALUE_CODE and LOOKUP_VALUE_NAME rows for the six level codes; the query
        /// takes no parameters, so an empty dictionary is passed.
        /// </summary>
        public DataTable GetLeveltSource()
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            DataTable dtResult = null;
            SqlQueryParser sqlParser = new SqlQueryParser();
            #region SqlBuilder
            sqlParser.Sql(@"SELECT V.LOOKUP_VALUE_CODE,V.LOOKUP_VALUE_NAME 
                                 FROM T_CYVATRA_LOOKUP_VALUE V WHERE V.LOOKUP_TYPE_CODE='VE0017' 
                                 AND V.LOOKUP_VALUE_CODE IN('H','A','B','O','F','L')");

            #endregion

            dtResult = sqlParser.Query(dicResult);
            return dtResult;
        }
    }
}
