/*
 * Builds the report of delivered big-customer vehicle sale lines, one row per sale order detail.
 * Each row shows the customer, car type, dealer, balance flag and the two uploaded document files
 * for its sub sale order. The SQL is assembled in two layers. Filters on base columns go inside a
 * subquery, and once the subquery is closed, further filters test its computed file-name and
 * balance columns through the alias T.
 */
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 大客户平衡车上报 dal
    /// </summary>
    public class DBigCustBalanced
    {
        /// <summary>
        /// 大客户平衡车上报
        /// </summary>
        public DataTable QueryBigCustBalanced(IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // Only enabled sale orders of sale type 5 or 6 are listed, and only where the detail
            // is in state '05' with no abnormal type. Row_number with rm = 1 keeps one file name
            // per link_code, so each scalar subquery yields a single value, and UPLOAD_TIME1/2
            // take the latest enabled upload for the same scene. The left join keeps vehicles
            // without a balance record, which DECODE reports as '否'.
            query.Sql(@"SELECT * FROM (
                            SELECT D.VIN /*VIN*/,
                               D.SUB_SALE_ORDER_CODE,
       (select at_file_name
          from (select row_number() over(partition by t.link_code order by t.link_code) rm,
                       t.link_code,
                       t.at_file_name
                  from T_CYVATRA_SYS_FILE_UPLOAD_INFO t
                 where t.SCENE_CODE = 'cyvatra_pv_banlance_custinfo'  and t.is_enable='1') tm1
         where tm1.rm = 1
           and tm1.link_code = d.sub_sale_order_code) AS AT_FILE_NAME1,
       to_char((SELECT MAX(UPLOAD_TIME) UPLOAD_TIME
                 FROM T_CYVATRA_SYS_FILE_UPLOAD_INFO
                WHERE LINK_CODE = D.SUB_SALE_ORDER_CODE
                  AND SCENE_CODE = 'cyvatra_pv_banlance_custinfo' AND IS_ENABLE = '1'),
               'yyyy-mm-dd hh24:mi:ss') AS UPLOAD_TIME1,
       (select at_file_name
          from (select row_number() over(partition by t.link_code order by t.link_code) rm,
                       t.link_code,
                       t.at_file_name
                  from T_CYVATRA_SYS_FILE_UPLOAD_INFO t
                 where t.SCENE_CODE = 'cyvatra_pv_banlance_drivecard'  and t.is_enable='1') tm1
         where tm1.rm = 1
           and tm1.link_code = d.sub_sale_order_code) AS AT_FILE_NAME2,
       to_char((SELECT MAX(UPLOAD_TIME) AS UPLOAD_TIME
                 FROM T_CYVATRA_SYS_FILE_UPLOAD_INFO
                WHERE LINK_CODE = D.SUB_SALE_ORDER_CODE
                  AND SCENE_CODE = 'cyvatra_pv_banlance_drivecard' AND IS_ENABLE = '1'),
               'yyyy-mm-dd hh24:mi:ss') AS UPLOAD_TIME2,        
                               CU.CUST_NAME,
                               DECODE(CU.CUST_CLASS_CODE, '1', '公司', '0', '个人') AS CUST_CLASS_DESC,
                               F_DB_GETLOOKVALUE('DB0009', M.BUY_USER_ID, M.CAR_BRAND_CODE) AS VIP_CODE_DESC,
                               VP.CAR_SERIES_CNCODE,
                               VP.BASE_CAR_SERIES_CNCODE BASE_SERIES_CNCODE,
                               VP.SMALL_CAR_TYPE_CN,
                               VP.CAR_CONFIG_CODE,
                               D.CAR_CUST_ID,
                               (SELECT T.CUST_NAME
                                  FROM T_MDM_DLR_CUST_INFO T
                                 WHERE T.DLR_CUST_NO = D.CAR_CUST_ID) AS USER_CUST_NAME,
                               CU.PHONE,
                               E.DELIVERY_DATE,
                               DECODE(M.SALE_TYPE_ID, '5', '是', '否') AS ORDTYPE,
                               (SELECT DLR_SHORT_NAME
                                  FROM T_MDM_ORG_DLR
                                 WHERE DLR_ID = D.DELIVERY_DLR_ID
                                   AND IS_ENABLE = '1') DLR_SHORT_NAME,
                               DECODE(VM.IS_BALANCE, '1', '是', '否') IS_BANLANCE
                          FROM T_VE_BU_SALE_ORDER M
                         INNER JOIN T_VE_BU_SALE_ORDER_D D ON M.SALE_ORDER_ID = D.SALE_ORDER_ID
                         INNER JOIN T_MDM_DLR_CUST_INFO CU ON CU.DLR_CUST_NO = M.BUY_CUST_ID
                         INNER JOIN V_VE_BASE_CARTYPECONFIG_MV VP ON VP.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                         INNER JOIN T_VE_BU_DELIVERY_ORDER E ON E.SALE_ORDER_D_ID =
                                                                D.SALE_ORDER_D_ID
                          LEFT JOIN T_VE_BU_BANLANCE_DEFINED VM ON VM.VIN = D.VIN
                                                               AND VM.IS_ENABLE = '1'
                         WHERE M.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1'
                           AND M.SALE_TYPE_ID IN ('5', '6')
                           AND NVL(D.ABNORMAL_TYPE, '0') = '0'
                           AND D.SALE_ORDER_STATE = '05'
                        ");
            // Dates are parsed as YYYY/MM/DD. Adding 1 to END_DATE with a strict < keeps the whole
            // end day: for END_DATE D, a delivery at 23:59 on D is included and one at 00:00 the
            // next day is not.
            query.Sql("BEGIN_DATE", @" AND E.DELIVERY_DATE>=TO_DATE(@BEGIN_DATE,'YYYY/MM/DD')");
            query.Sql("END_DATE", @"   AND E.DELIVERY_DATE< TO_DATE(@END_DATE,'YYYY/MM/DD') + 1 ");
            // VIN is matched as a substring, so a value 'ABC' admits any VIN containing ABC.
            if (dicParam.ContainsKey("VIN") && !StringHelper.IsNullOrEmpty(dicParam["VIN"]))
            {
                query.Sql("VIN", @"           AND D.VIN LIKE '%' || @VIN || '%'");
            }
            // DLR_ID is treated as a list and turned into a condition on the order's dealer
            // m.dlr_id, not the delivery dealer.
            if (!string.IsNullOrEmpty(ObjectExtentions.SafeGet(dicParam,"DLR_ID")))
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "m.dlr_id", 600));
            }
            // Closes the subquery so the filters below can use its computed columns; WHERE 1=1
            // lets every later fragment start with AND.
            query.Sql(") T WHERE 1=1");
            // IS_PICTURE 1 keeps rows with both files uploaded, 0 keeps rows missing at least one,
            // and any other value leaves the file columns unfiltered.
            if (dicParam.ContainsKey("IS_PICTURE") && dicParam["IS_PICTURE"].ToString() == "1")
            {
                query.Sql(" AND T.AT_FILE_NAME1 IS NOT NULL AND T.AT_FILE_NAME2 IS NOT NULL");
            }
            if (dicParam.ContainsKey("IS_PICTURE") && dicParam["IS_PICTURE"].ToString() == "0")
            {
                query.Sql(" AND (T.AT_FILE_NAME1 IS  NULL OR T.AT_FILE_NAME2 IS  NULL)");
            }
            // IS_BANLANCE is compared against the decoded texts '是' and '否' produced inside the
            // subquery, not against the stored flag. A value of 1 keeps balanced vehicles, and 0
            // keeps the rest.
            if (dicParam.ContainsKey("IS_BANLANCE") && dicParam["IS_BANLANCE"].ToString() == "1")
            {
                query.Sql(" AND IS_BANLANCE='是'");
            }
            if (dicParam.ContainsKey("IS_BANLANCE") && dicParam["IS_BANLANCE"].ToString() == "0")
            {
                query.Sql(" AND (IS_BANLANCE IS  NULL OR IS_BANLANCE='否')");
            }
            return query.Query(dicParam);
        }
    }
}
