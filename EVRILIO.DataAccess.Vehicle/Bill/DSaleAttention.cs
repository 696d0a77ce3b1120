/*
 * Counts pending to-do items for a dealer's sales attention list: overdue deliveries, overdue
 * pre-deliveries and recently approved authorizations. The counting methods build Oracle SQL with
 * SqlQueryParser from fixed text plus keyed fragments whose @ parameters come from the caller's
 * dictionary, then run Query. The pre-delivery count first queries the employee's position codes
 * and uses them to pick the warning-day column and whether to limit results to the employee's own
 * orders. The authorization count filters its fetched rows by dealer in memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Linq;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common.Interface;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
   /// <summary>
   /// Stateless query helpers; every method creates its own SqlQueryParser, so calls share nothing.
   /// </summary>
   public  class DSaleAttention
    {
        #region 待办事项
       /// <summary>
       /// 查询超期待交车数量
       /// </summary>
       /// <param name="dicParam"></param>
       /// <returns></returns>
       public int QueryDeliveryOutDateWarningCount(IDictionary<string,string> dicParam)
       {
           // Orders in state '04' with no abnormal type are matched to the enabled delivery
           // setting for their dealer and car brand, which supplies the alert days.
           SqlQueryParser sql = new SqlQueryParser ();
           sql.Sql ("SELECT COUNT(OD.Sale_Order_d_Id) C\r\n  FROM T_VE_BU_SALE_ORDER_D OD\r\n  JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID\r\n  JOIN (select Delivery_num ALERT_DAYS, DLR_ID, CAR_BRAND_CODE\r\n          from T_VE_DB_DELIVERY_SET\r\n         WHERE 1 = 1");
           sql.Sql ("DLR_ID","   AND DLR_ID=@DLR_ID");
           sql.Sql (" AND IS_ENABLE = '1') L ON L.DLR_ID = O.DLR_ID\r\n                                 AND L.CAR_BRAND_CODE = OD.CAR_BRAND_CODE\r\n  LEFT JOIN T_VE_BU_DELIVERY_ORDER D ON D.SALE_ORDER_D_ID =\r\n                                        OD.SALE_ORDER_D_ID\r\n WHERE 1 = 1\r\n   AND OD.IS_ENABLE = '1'\r\n   AND OD.SALE_ORDER_STATE IN ('04')\r\n   AND NVL(OD.ABNORMAL_TYPE,'0') ='0'");
           // The actual delivery date is used when present, otherwise the planned one. For
           // example, a planned day 10 with 3 alert days gives day 13, and the line counts once
           // SYSDATE is past day 13.
           sql.Sql (" AND (NVL(D.delivery_date, d.pre_delivery_date) + L.ALERT_DAYS < SYSDATE)\r\n                        ");
           sql.Sql ("DLR_ID","   AND O.DLR_ID=@DLR_ID");
           sql.Sql ("CAR_BRAND_CODE","   AND OD.CAR_BRAND_CODE=@CAR_BRAND_CODE");
           sql.Sql ("EMP_ID","   AND O.DLR_ID IN (SELECT DLR_ID FROM T_MDM_ORG_EMPLOYEE WHERE EMP_ID=@EMP_ID)");
           sql.Sql ("EMP_ID", "   AND O.CA_EMP_ID=@EMP_ID");
           DataTable dt = sql.Query (dicParam);

           // The single COUNT cell is parsed as an int; a missing or empty table yields 0.
           if (dt != null && dt.Rows.Count > 0)
               return Convert.ToInt32(dt.Rows[0][0].ToString());

           return 0;

       }
       /// <summary>
       /// 查询预交车超期预警数量
       /// </summary>
       /// <param name="dicParam"></param>
       /// <returns></returns>
       public int QueryDLRPreDeliveryOutDateWarning(IDictionary<string,string> dicParam)
       {
           // Distinct, non-empty position codes of the employee's enabled stations, used below to
           // choose the threshold rule.
           IList<string> positionCodeList = new List<string>();
           SqlQueryParser queryPosCode = new SqlQueryParser();
           queryPosCode.Sql(@"SELECT P.POSITION_CODE FROM T_CYVATRA_SYS_POSITION P,T_CYVATRA_SYS_POSITION_DETAIL D,T_MDM_ORG_EMPLOYEE_STATION S
                                    WHERE P.POSITION_ID=D.POSITION_ID AND D.STATION_ID=S.STATION_ID
                                      AND S.IS_ENABLE='1' AND D.IS_ENABLE='1' AND P.IS_ENABLE='1'
                                    ");
           queryPosCode.Sql("EMP_ID","AND S.EMP_ID=@EMP_ID");
           DataTable posCodeTable = queryPosCode.Query(dicParam);

           // Without any position row the count query is never run and the result is 0.
           if (posCodeTable == null || posCodeTable.Rows.Count <= 0)
           {
               return 0;
           }
           else 
           {
               foreach (DataRow row in posCodeTable.Rows)
               {
                   if (row["POSITION_CODE"].ToString() != "" && !positionCodeList.Contains(row["POSITION_CODE"].ToString()))
                       positionCodeList.Add(row["POSITION_CODE"].ToString());
               }
           }

           SqlQueryParser sql = new SqlQueryParser ();
           // Only order lines with a positive pre-deposit or received contract price join; NVL
           // treats nulls as 0.
           sql.Sql (@"SELECT COUNT(OD.SALE_ORDER_D_ID) C
                          FROM T_VE_BU_SALE_ORDER_D OD
                          JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID
                         AND( NVL(OD.PRE_DESPOIST, 0) > 0 
                         OR NVL(OD.RECE_CONTRACT_PRICE,0)>0)
                           ");
           //获取超期预警天数
           sql.Sql (@"             LEFT JOIN T_VE_DB_PRE_DELIVERY_DAY_SET C ON O.DLR_ID=C.DLR_ID AND C.IS_ENABLE='1'
                         WHERE 1 = 1
                           AND OD.IS_ENABLE = '1'
                           AND NVL(OD.ABNORMAL_TYPE,'0') ='0'
                           AND OD.SALE_ORDER_STATE  IN ('01','02', '03')");
           // Position codes are checked in priority order MDM_001, then VE0003, then VE0001. With
           // none of them, every line whose planned date is today or earlier counts.
           if (!positionCodeList.Contains("MDM_001") && !positionCodeList.Contains("VE0003") && !positionCodeList.Contains("VE0001"))
           {
               sql.Sql(@"   AND OD.PRE_DELIVER_DATE <= SYSDATE
                        ");
           }
           else if (positionCodeList.Contains("MDM_001"))
           {
               // Whole days between today's midnight and the planned date must exceed this role's
               // warning days. For example, planned 5 days ago with a setting of 3 gives 5 > 3, so
               // it counts. A missing setting becomes 0, so any line at least one day late counts.
               sql.Sql(@"   AND TRUNC(TO_DATE(TO_CHAR(SYSDATE, 'YYYY-MM-DD'), 'YYYY-MM-DD') -
                                     OD.PRE_DELIVER_DATE) > NVL(C.MANAGER_WARING_DAY,0)");
           }
           else if (positionCodeList.Contains("VE0003"))
           {
               sql.Sql(@"   AND TRUNC(TO_DATE(TO_CHAR(SYSDATE, 'YYYY-MM-DD'), 'YYYY-MM-DD') -
                                     OD.PRE_DELIVER_DATE) > NVL(C.SALE_MANAGE_WARING_DAY,0)");
           }
           else if (positionCodeList.Contains("VE0001"))
           {
               sql.Sql(@"   AND TRUNC(TO_DATE(TO_CHAR(SYSDATE, 'YYYY-MM-DD'), 'YYYY-MM-DD') -
                                     OD.PRE_DELIVER_DATE) > NVL(C.CA_WARING_DAY,0)");
           }

           // Covers the given dealer and every dealer whose parent is that dealer.
           sql.Sql ("DLR_ID","   AND O.DLR_ID IN ( select  p.dlr_id from t_mdm_org_dlr p left join t_mdm_org_dlr d on d.dlr_Id=p.parent_dlr_id where 1=1 and (p.dlr_id=@DLR_ID or d.dlr_id =@DLR_ID))");
           // Only a VE0001 holder without the two higher codes is limited to orders where they are
           // the assigned employee.
           if (positionCodeList.Contains("VE0001") && !positionCodeList.Contains("MDM_001") && !positionCodeList.Contains("VE0003") )
           {
               sql.Sql("EMP_ID", "   AND O.CA_EMP_ID=@EMP_ID");
           }
           DataTable dt = sql.Query (dicParam);

           if (dt != null && dt.Rows.Count > 0)
               return Convert.ToInt32 (dt.Rows[0][0].ToString ());            

           return 0;
       }

       /// <summary>
       /// 查询近30天授权未认领的数量
       /// </summary>
       /// <param name="dicParam"></param>
       /// <returns></returns>
       public int QueryLatestAuthorizationCount(IDictionary<string, string> dicParam)
       {
           SqlQueryParser sql = new SqlQueryParser();
           // Fetches enabled applications with status '3' made within the last 30 days, counted
           // from the current time, for all dealers; the dealer filter happens in the loop below.
           sql.Sql(@"select dlr_id, relation_dlr from t_ve_bu_bc_authorization a where a.is_enable='1' and a.bc_apply_status='3'
                    and a.apply_date > sysdate - 30"       
               );
           DataTable dt = sql.Query(dicParam);
           int num=0;
           foreach (DataRow dr in dt.Rows){
               // Matches when the dealer is the applicant or one of the comma separated dealer IDs
               // in the relation_dlr text.
               if (dr[0].ToString().Equals(dicParam.SafeGet("DLR_ID")) || dr[1].ToString().Split(',').Contains(dicParam.SafeGet("DLR_ID")))
               {
                   // Each matching application counts once, even when the dealer appears both as
                   // applicant and in relation_dlr.
                   num++;
               }
           }
           return num;
       }

        /// <summary>
        /// 获取“预约算价申请单”类型未转订单的总数
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int QuerySaleOrderNotChangeToContract(IDictionary<string, string> dicParam)
        {
            //预算价
            string source_type = "10";
            SqlQueryParser sql = new SqlQueryParser();            
          
            return 0;
        }
        #endregion
    }
}
