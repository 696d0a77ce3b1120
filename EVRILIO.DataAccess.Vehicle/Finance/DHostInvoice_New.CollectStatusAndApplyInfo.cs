/*
 * Changes the status of an invoice collect header, soft-deletes a header together with its detail
 * lines, searches invoice apply lines, and fetches an order code. The two private writers validate
 * the keys they need in a string dictionary, copy USER_ID into MODIFIER in that same dictionary,
 * and run their UPDATEs through SqlQueryParser.Update inside the transaction the caller passes in.
 * Each UPDATE sets UPDATE_CONTROL_ID to a new SYS_GUID(), and the header WHERE clauses require the
 * caller's current value, so a caller holding an older value changes no header row.
 * QuerryInvoiceApplyInfo wraps one large SELECT, appends a filter for each search key present in
 * dicData, and runs it. GetOrderCode passes its dictionary straight to DBHelper.GetOrderCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data.Common;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DHostInvoice_New
    {
        #region 修改发票/汇总单状态

        /// <summary>
        /// Sets ASTATUS on one enabled collect header by optimistic concurrency: a row changes only
        /// when COLLECT_INVOICE_M_ID and UPDATE_CONTROL_ID both match and IS_ENABLE is '1'. The
        /// returned count is therefore 0 when the caller's control id is stale, the header is
        /// disabled, or the id does not exist. The method does not throw on 0, so the caller has to
        /// check the result. Any of the four required keys that is missing or empty raises
        /// DataAccessException before the database is touched.
        /// </summary>
        private int Up_T_VE_BU_INV_COLLECT_Status(DbTransaction tran, IDictionary<string, string> dicParas)
        {
            #region 参数验证
            if (!dicParas.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParas["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制值为空！");
            }

            if (!dicParas.ContainsKey("COLLECT_INVOICE_M_ID") || string.IsNullOrEmpty(dicParas["COLLECT_INVOICE_M_ID"]))
            {
                throw new DataAccessException("销售发票汇总单ID为空！");
            }

            if (!dicParas.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParas["USER_ID"]))
            {
                throw new DataAccessException("操作人为空！");
            }

            if (!dicParas.ContainsKey("ASTATUS") || string.IsNullOrEmpty(dicParas["ASTATUS"]))
            {
                throw new DataAccessException("发票状态为空！");
            }

            // This writes into the caller's own dictionary, so MODIFIER is still there after the
            // call. USER_ID has no placeholder in the statement; its value reaches the SQL only
            // through @MODIFIER.
            dicParas["MODIFIER"] = dicParas["USER_ID"];
            #endregion

            StringBuilder strSql = new StringBuilder();
            // SYSDATE and SYS_GUID() are computed by the database and need no parameters. After a
            // successful update, the UPDATE_CONTROL_ID the caller holds is no longer current and
            // must be read again before another write to this header.
            strSql.Append(@"UPDATE T_VE_BU_INV_COLLECT_M
                               SET MODIFIER           = @MODIFIER /*最后更新人员*/,
                                   LAST_UPDATED_DATE  = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/,
                                   ASTATUS            = @ASTATUS /*汇总开票单状态 */
                             WHERE 1 = 1
                               AND IS_ENABLE = '1'
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                               AND COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID");//汇总单ID
            // These are exactly the keys named by the @ placeholders in the statement above.
            string[] modifyVals ={"COLLECT_INVOICE_M_ID", "UPDATE_CONTROL_ID", "MODIFIER", "ASTATUS"};
            int result = SqlQueryParser.Update(strSql.ToString(), dicParas, tran, modifyVals);
            return result;
        }
        #endregion

        #region 删除销售发票

        /// <summary>
        /// Soft-deletes a collect header and then its enabled detail lines by setting IS_ENABLE to
        /// '0', both inside the caller's transaction. Only the header update checks
        /// UPDATE_CONTROL_ID. The detail update matches on COLLECT_INVOICE_M_ID alone. The returned
        /// value is 0 when no header matched; otherwise it is the number of detail rows disabled.
        /// That number is also 0 when the header had no enabled lines, so 0 by itself does not tell
        /// the two cases apart.
        /// </summary>
        private int Del_T_VE_BU_INV_COLLECT_M(DbTransaction tran, IDictionary<string, string> dicParas)
        {
            #region 参数验证
            // Validates like the status update, except that ASTATUS is not required here.
            if (!dicParas.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParas["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制值为空！");
            }

            if (!dicParas.ContainsKey("COLLECT_INVOICE_M_ID") || string.IsNullOrEmpty(dicParas["COLLECT_INVOICE_M_ID"]))
            {
                throw new DataAccessException("销售发票汇总单ID为空！");
            }

            if (!dicParas.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParas["USER_ID"]))
            {
                throw new DataAccessException("操作人为空！");
            }

            dicParas["MODIFIER"] = dicParas["USER_ID"];
            #endregion

            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"UPDATE T_VE_BU_INV_COLLECT_M
                               SET MODIFIER           = @MODIFIER /*最后更新人员*/,
                                   LAST_UPDATED_DATE  = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/,
                                   IS_ENABLE          = '0' /* */
                             WHERE 1 = 1
                               AND IS_ENABLE = '1'
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                               AND COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID");//汇总单ID

            string[] modifyVals ={"COLLECT_INVOICE_M_ID", "UPDATE_CONTROL_ID", "MODIFIER"};
            // If the header matched nothing because its concurrency id was stale, zero is
            // returned at once and the detail lines are left untouched. Otherwise this result is
            // overwritten below by the detail count.
            int result = SqlQueryParser.Update(strSql.ToString(), dicParas, tran, modifyVals);
            if (result == 0)
            {
                return result;
            }

            #region 删除销售发票汇总单明细
            // The builder still holds the header statement; without Clear the detail statement
            // would be appended to it and the combined text sent as one command.
            strSql.Clear();
            // The detail rows are matched only by header id and enabled flag. Each changed row
            // gets its own new SYS_GUID(), and all of them get the same MODIFIER and SYSDATE.
            strSql.Append(@"UPDATE T_VE_BU_INV_COLLECT_D
                               SET MODIFIER           = @MODIFIER /*最后更新人员*/,
                                   LAST_UPDATED_DATE  = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/,
                                   IS_ENABLE          = '0' /* */
                             WHERE 1 = 1
                               AND IS_ENABLE = '1'
                               AND COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID");//汇总单ID

            // This runs only after the header update above changed a row, so the detail lines are
            // disabled only for a header whose concurrency check passed.
            result = SqlQueryParser.Update(strSql.ToString(), dicParas, tran, modifyVals);
            #endregion

            return result;
        }
        #endregion

        /// <summary>
        /// 销售发票明细查询
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QuerryInvoiceApplyInfo(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> parms = new Dictionary<string, object>();
            SqlQueryParser parser = new SqlQueryParser();
            // The inner query is wrapped as AA so that the filters below can name its columns.
            // That is also why several columns appear twice, once under a Chinese display alias
            // and once under the raw name the filters use, such as AA.DLR_ACCOUNT_CODE. T_EMP maps
            // login ids to employee names for the creator, checker and modifier columns. T_STA
            // supplies the display names for the two lookup types. APPLY_DLR_NAME reads customer
            // info when CUST_TYPE is '2' and the dealer short name otherwise. The SAP submitter
            // and the fallback submit time are filled only when the collect status, read as a
            // number, is above 50. The trailing WHERE 1 = 1 lets every appended filter begin with
            // AND.
            parser.Sql(@"SELECT AA.*
                  FROM (
WITH T_EMP AS
 (SELECT OE.EMP_NAME, OA.LOGIN_ID
    FROM MDM.T_MDM_ORG_ACCOUNT OA, MDM.T_MDM_ORG_EMPLOYEE OE
   WHERE OA.EMP_ID = OE.EMP_ID),
T_STA AS
 (SELECT LV.LOOKUP_VALUE_NAME AS VAL_NAME,
         LV.LOOKUP_VALUE_CODE AS VAL_CODE,
         LV.LOOKUP_TYPE_CODE  as VAL_TYPE
    FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE LV
   WHERE LV.LOOKUP_TYPE_CODE IN ('VE0039', 'VE0146'))
SELECT G.DLR_ACCOUNT_NAME AS 账户,
       G.DLR_ACCOUNT_CODE,
       E.CAR_BRAND_CODE,
       E.CAR_BRAND_CN,
       B.CUST_ID,
       B.CUST_TYPE,
       D.CAR_CONFIG_CODE,
       DECODE(B.CUST_TYPE,
              '2',
              (SELECT CI.CUST_NAME
                 FROM MDM.T_MDM_DLR_CUST_INFO CI
                WHERE CI.DLR_CUST_NO = B.CUST_ID),
              (SELECT E.DLR_SHORT_NAME
                 FROM MDM.T_MDM_ORG_DLR E
                WHERE E.DLR_ID = B.CUST_ID)) APPLY_DLR_NAME,
       A.DLR_SHORT_NAME 专营店,
       A.DLR_CODE AS 专营店编码,
       to_char(B.CHECK_DATE, 'YYYY-MM-DD') AS 下单时间,
       B.INVOICE_APPLY_NO AS 发票申请单号,
       B.INVOICE_APPLY_NO,
       F.COLLECT_BILL_NO AS 汇总单编号,
       F.COLLECT_BILL_NO,
       F.INVOICE_NO,
       C.VIN,
       F.INVOICE_NO AS 发票号,
       D.SMALL_CAR_TYPE_CODE AS 车型,
       D.CAR_CONFIG_CODE AS 配置18位码,
       H.ENGINE_NO AS 发动机号,
       H.QUALIFIED_CERT_NO AS 合格证,
       (SELECT RTRIM(CC.CAR_COLOR_NAME) || '(' || RTRIM(CC.CAR_COLOR_CODE) || ')'
          FROM MDM.T_MDM_CAR_COLOR CC
         WHERE CC.CAR_COLOR_ID = C.CAR_COLOR_ID
           AND ROWNUM = 1) AS 车身颜色,
       C.INVOICE_AMOUNT AS 价格,
       to_char(C.SEND_CAR_DATE, 'YYYY-MM-DD') AS 发车时间,
       
       (SELECT T_STA.VAL_NAME
          FROM VE.T_VE_BU_PUR_RETURN_ORDER   I,
               VE.T_VE_BU_PUR_RETURN_ORDER_D RD,
               VE.T_VE_BU_INV_APPLY_D        CC,
               T_STA
         WHERE I.PUR_RETURN_ID = RD.PUR_RETURN_ID
           AND CC.LINK_ORDER_ID = RD.PUR_ORDER_D_ID
           AND CC.INV_APPLY_D_ID = C.LINK_ORDER_ID
           AND T_STA.VAL_TYPE = 'VE0039'
           AND T_STA.VAL_CODE = I.PUR_RETURN_TYPE
           AND ROWNUM <= 1) AS 退回方式,
       (SELECT TO_CHAR(I.PV_FI_AUDIT_TIME, 'YYYY-MM-DD')
          FROM VE.T_VE_BU_PUR_RETURN_ORDER   I,
               VE.T_VE_BU_PUR_RETURN_ORDER_D RD,
               VE.T_VE_BU_INV_APPLY_D        CC
         WHERE I.PUR_RETURN_ID = RD.PUR_RETURN_ID
           AND CC.LINK_ORDER_ID = RD.PUR_ORDER_D_ID
           AND CC.INV_APPLY_D_ID = C.LINK_ORDER_ID
           AND ROWNUM <= 1) AS 退回时间,
       B.INVOICE_APPLY_STATUS,
       (SELECT T_STA.VAL_NAME
          FROM T_STA
         WHERE T_STA.VAL_TYPE = 'VE0146'
           AND T_STA.VAL_CODE = B.INVOICE_APPLY_STATUS) AS 单据状态,
       CYVATRA.F_CYVATRA_GET_EMPNAME_BY_USERID(B.CREATOR) AS 申请人,
       C.INVOICE_APPLY_DATE,
       to_char(C.INVOICE_APPLY_DATE, 'YYYY-MM-DD') AS 发票申请时间,
       (SELECT T_EMP.EMP_NAME FROM T_EMP WHERE T_EMP.LOGIN_ID = F.CREATOR) AS 汇总人,
       to_char(F.COLLECT_INVOICE_DATE, 'YYYY-MM-DD') AS 汇总时间,
       (SELECT T_EMP.EMP_NAME
          FROM T_EMP
         WHERE T_EMP.LOGIN_ID = B.CHECK_EMP_ID) AS 发票复核人,
       to_char(B.CHECK_DATE, 'YYYY-MM-DD') AS 发票复核时间,
       (SELECT T_EMP.EMP_NAME
          FROM T_EMP
         WHERE T_EMP.LOGIN_ID = F.MODIFIER
           and to_number(nvl(F.Astatus, 0)) > 50) AS SAP提交人,
       nvl((SELECT to_char(S.SEND_DATE, 'YYYY-MM-DD')
             FROM IFS.T_IFS_VE_SAP_S001 S
            WHERE S.COLLECT_BILL_NO = F.COLLECT_BILL_NO
              AND S.SEND_DATE IS NOT NULL
              AND ROWNUM = 1),
           (case
             when to_number(nvl(F.Astatus, 0)) > 50 then
              to_char(f.last_updated_date, 'YYYY-MM-DD')
             else
              ''
           end)) AS SAP提交时间,
       H.ETPT_CAR AS ET_PT车,
       (SELECT H.CREDENCENO
          FROM VE.T_VE_FI_SAPCREDENCE H
         WHERE H.COLLECTNO = F.COLLECT_INVOICE_M_ID) AS 凭证号码,
       B.INVOICE_APPLY_TYPE,
       DECODE(B.INVOICE_APPLY_TYPE,
              '1',
              '销售发票',
              '2',
              '增值税发票',
              '3',
              '红票') AS 发票类别,
       DECODE(SIGN(C.INVOICE_AMOUNT),
              1,
              (SELECT PD.CAR_PRODUCT_PRICE
                 FROM VE.T_VE_BU_PUR_ORDER_D PD
                WHERE PD.PUR_ORDER_D_ID = C.LINK_ORDER_ID),
              (SELECT PD.CAR_PRODUCT_PRICE * -1
                 FROM VE.T_VE_BU_PUR_ORDER_D PD, VE.T_VE_BU_INV_APPLY_D CC
                WHERE PD.PUR_ORDER_D_ID = CC.LINK_ORDER_ID
                  AND CC.INV_APPLY_D_ID = C.LINK_ORDER_ID)) AS CAR_PRODUCT_PRICE /*扣款金额*/
  FROM VE.T_VE_BU_INV_APPLY_M B
 INNER JOIN VE.T_VE_BU_INV_APPLY_D C
    ON B.INV_APPLY_M_ID = C.INV_APPLY_M_ID
  LEFT JOIN VE.T_VE_BU_INV_COLLECT_M F
    ON B.COLLECT_INVOICE_ID = F.COLLECT_INVOICE_M_ID
  LEFT JOIN MDM.T_MDM_ORG_DLR A
    ON B.CUST_ID = A.DLR_ID
  LEFT JOIN MDM.T_MDM_CAR_BRAND E
    ON E.CAR_BRAND_CODE = B.CAR_BRAND_CODE
   AND E.IS_ENABLE = '1'
  LEFT JOIN VE.V_VE_BASE_CARTYPECONFIG D
    ON C.CAR_CONFIG_ID = D.CAR_CONFIG_ID
  LEFT JOIN VE.T_VE_DB_DLR_ACCOUNT G
    ON B.DLR_ACCOUNT_CODE = G.DLR_ACCOUNT_CODE
   AND G.IS_ENABLE = '1'
   AND G.MODEL_NAME = 'VE'
  LEFT JOIN MDM.T_MDM_DLR_CAR H
    ON H.VIN = C.VIN
 WHERE B.IS_ENABLE = '1'


                 ) AA
                 WHERE 1 = 1
                ");
            parser.Sql("DLR_ACCOUNT_CODE", @" AND AA.DLR_ACCOUNT_CODE = @DLR_ACCOUNT_CODE");
            if (dicData.ContainsKey("CAR_BRAND_CODE")
                && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                // CAR_BRAND_CODE may be a comma-separated list. Single quotes are removed, then
                // each comma becomes ',', so "A1,B2" gives IN ('A1','B2'). Spaces are kept, so
                // "A1, B2" yields the value ' B2', which matches only a code that starts with a
                // space.
                parser.Sql(string.Format(@" AND AA.CAR_BRAND_CODE IN ('{0}')", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            if (dicData.ContainsKey("CUST_ID")
                && !string.IsNullOrEmpty(dicData["CUST_ID"]))
            {
                // Single quotes are removed from CUST_ID before it is handed to
                // StringHelper.GetQueryConditionUseOr, together with the column AA.CUST_ID.
                parser.Sql(StringHelper.GetQueryConditionUseOr(
                    dicData["CUST_ID"].Replace("'", ""),
                    "AA.CUST_ID",
                    600));
            }
            // These text filters match anywhere in the value, because the parameter is wrapped in
            // '%' on both sides.
            parser.Sql("CAR_CONFIG_CODE", @" AND AA.CAR_CONFIG_CODE LIKE '%' || @CAR_CONFIG_CODE || '%'");
            parser.Sql("VIN", @" AND AA.VIN LIKE '%' || @VIN || '%' ");
            parser.Sql("INVOICE_APPLY_NO", @" AND AA.INVOICE_APPLY_NO LIKE '%' || @INVOICE_APPLY_NO || '%' ");
            parser.Sql("COLLECT_BILL_NO", @" AND AA.COLLECT_BILL_NO LIKE '%' || @COLLECT_BILL_NO || '%' ");
            parser.Sql("INVOICE_NO", @" AND AA.INVOICE_NO LIKE '%' || @INVOICE_NO || '%' ");
            parser.Sql("INVOICE_APPLY_STATUS", @" AND AA.INVOICE_APPLY_STATUS = @INVOICE_APPLY_STATUS ");
            parser.Sql("INVOICE_APPLY_DATE_MIN", @" AND AA.INVOICE_APPLY_DATE >= TO_DATE(@INVOICE_APPLY_DATE_MIN,'YYYY-MM-DD') ");
            // The upper bound is midnight of the day after MAX, compared with <. A MAX of day D
            // therefore admits every time of day on D, while MIN starts at midnight of its own
            // day.
            parser.Sql("INVOICE_APPLY_DATE_MAX", @" AND AA.INVOICE_APPLY_DATE < TO_DATE(@INVOICE_APPLY_DATE_MAX,'YYYY-MM-DD')+1 ");
            parser.Sql("INVOICE_APPLY_TYPE", @" AND AA.INVOICE_APPLY_TYPE = @INVOICE_APPLY_TYPE ");
            // CUST_TYPE picks one of three filters. "0" keeps rows whose CUST_TYPE is '2'. Any
            // other value that is one character after Trim is compared with the dealer's
            // DLR_RELEATION. Longer values are compared with PV_COMP_CODE, so "A" and "ABC" take
            // different branches. The "0" test does not trim, so " 0" goes to the one-character
            // branch.
            if (dicData.ContainsKey("CUST_TYPE")
                && !string.IsNullOrEmpty(dicData["CUST_TYPE"]))
            {
                if (dicData["CUST_TYPE"] == "0")
                {
                    parser.Sql(" AND AA.CUST_TYPE IN ('2') ");
                }
                else if (dicData["CUST_TYPE"].Trim().Length == 1)
                {
                    parser.Sql("CUST_TYPE",
                    @" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O  
                    WHERE O.DLR_ID=AA.CUST_ID AND O.DLR_RELEATION=@CUST_TYPE)");
                }
                else
                {
                    parser.Sql("CUST_TYPE",
                    @" AND EXISTS(SELECT 1 FROM T_MDM_ORG_DLR O 
                       WHERE O.DLR_ID=AA.CUST_ID AND O.PV_COMP_CODE=@CUST_TYPE)");
                }
            }
            // dicData is the dictionary handed to Query, so @ names in the appended filters refer
            // to its keys.
            DataTable result = parser.Query(dicData);
            return result;
        }


        /// <summary>
        /// 获取订单编号
        /// </summary>
        /// <param name="dicOrder">参数</param>
        /// <returns>订单编号</returns>
        public string GetOrderCode(IDictionary<string, string> dicOrder)
        {
            return DBHelper.GetOrderCode(dicOrder);
        }
    }
}
