/*
 * Builds and runs two Oracle queries for the purchase-order partial class by appending SQL text to
 * a SqlQueryParser and then calling Query with the caller's parameter dictionary.
 * QueryFreePurOrder returns one row per dealer with counts and an amount from correlated
 * subqueries over orders of cash type '8'. Those rows are narrowed by an optional purchase-date
 * range, brand filters, and a dealer-id condition taken either from the caller or from the user's
 * dealer rights. QueryPurchaseOrderInfo returns purchase-order header rows with lookup names,
 * filtered by optional keys and run inside the caller's transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Data;
using System.Data.Common;

using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    ///<summary>
    /// 类名：DPurchaseOrder.cs
    /// 描述：采购单业务
    /// 生成时间：2016/12/29 17:08:10
    ///</summary>
    public partial class DPurchaseOrder
    {

        /// <summary>
        /// 经销商订车情况查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryFreePurOrder(IDictionary<string, string> dicParam)
        {           
            // Builds the statement in order: select list with six correlated subqueries, the FROM
            // and WHERE on the dealer view, brand and dealer conditions, then ORDER BY. Each
            // subquery is correlated on M.DLR_ID = N.DLR_ID and excludes detail rows whose
            // PUR_STATUS is 'Z'.
            SqlQueryParser oQueryParser = new SqlQueryParser();
            // IS_FREEZE: NVL2 gives 2 when SA.FREEZE_DATE is set and 0 otherwise, and DECODE maps
            // these to the frozen or unfrozen label. Because SA is left-joined, a dealer with no
            // SALEINFO_ASSI row has a null date and shows as unfrozen.
            oQueryParser.Sql(@"SELECT N.AREA_NAME,
                        N.BIG_AREA_NAME,
                        N.PROVINCE_NAME,
                        N.SMALL_AREA_NAME,
                        N.CITY_NAME,
                        N.DLR_SHORT_NAME,
                        N.DLR_ID,
                        N.CAR_BRAND_CODE,
                        N.CAR_BRAND_CN,
                        DECODE(NVL2(SA.FREEZE_DATE, 2, 0), '2', '已冻结', '0', '未冻结') IS_FREEZE, /*是否冻结*/
                        (SELECT COUNT(1)
                            FROM T_VE_BU_PUR_ORDER M, T_VE_BU_PUR_ORDER_D D
                            WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                            AND M.CASH_TYPE_ID = '8'
                            AND D.IS_PAY = '1'
                            AND D.IS_CERT = '1'
                            AND M.DLR_ID = N.DLR_ID
                            AND D.PUR_STATUS <> 'Z'
                            AND D.REPAYMENT_DATE < D.FREE_DUE_DATE ");
            // The date bounds are repeated after every subquery because each subquery has its own
            // alias M; dropping them from one would make that column ignore the date range. The
            // start bound is strict, so an order timed exactly at midnight of the start day is
            // excluded.
            oQueryParser.Sql("PUR_DATE_START", " AND M.PUR_DATE > TO_DATE(@PUR_DATE_START, 'YYYY-MM-DD') ", DbDataType.Auto);
            // Adding 1 to the end date moves the bound to midnight of the next day, so an end of
            // day D still counts orders at any time on D.
            oQueryParser.Sql("PUR_DATE_END", "  AND M.PUR_DATE < TO_DATE(@PUR_DATE_END, 'YYYY-MM-DD') + 1 ", DbDataType.Auto);
            // ADVANCE_REPAY counts paid, certified details repaid before FREE_DUE_DATE, and
            // EXPIRE_REPAY counts those repaid on or after it. A detail with a null repayment or
            // due date matches neither comparison.
            oQueryParser.Sql(@") AS ADVANCE_REPAY,
                               (SELECT COUNT(1)
                              FROM T_VE_BU_PUR_ORDER M, T_VE_BU_PUR_ORDER_D D
                             WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                               AND M.CASH_TYPE_ID = '8'
                               AND D.IS_PAY = '1'
                               AND D.IS_CERT = '1'
                               AND D.PUR_STATUS <> 'Z'
                               AND M.DLR_ID = N.DLR_ID
                               AND D.REPAYMENT_DATE >= D.FREE_DUE_DATE  ");
            oQueryParser.Sql("PUR_DATE_START", " AND M.PUR_DATE > TO_DATE(@PUR_DATE_START, 'YYYY-MM-DD') ", DbDataType.Auto);
            oQueryParser.Sql("PUR_DATE_END", "  AND M.PUR_DATE < TO_DATE(@PUR_DATE_END, 'YYYY-MM-DD') + 1 ", DbDataType.Auto);
            // EXPIRE_NO_REPAY counts paid details whose IS_CERT is null or '0'.
            oQueryParser.Sql(@"  ) AS EXPIRE_REPAY,
                               (SELECT COUNT(1)
                              FROM T_VE_BU_PUR_ORDER M, T_VE_BU_PUR_ORDER_D D
                             WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                               AND M.CASH_TYPE_ID = '8'
                               AND D.IS_PAY = '1'
                               AND NVL(D.IS_CERT, 0) = '0'
                               AND D.PUR_STATUS <> 'Z'
                               AND M.DLR_ID = N.DLR_ID ");
            oQueryParser.Sql("PUR_DATE_START", " AND M.PUR_DATE > TO_DATE(@PUR_DATE_START, 'YYYY-MM-DD') ", DbDataType.Auto);
            oQueryParser.Sql("PUR_DATE_END", "  AND M.PUR_DATE < TO_DATE(@PUR_DATE_END, 'YYYY-MM-DD') + 1 ", DbDataType.Auto);
            // This SUM covers the same rows as EXPIRE_NO_REPAY, but over zero rows SUM yields
            // NULL, not 0 as COUNT does. A dealer with no such details therefore gets a null
            // amount.
            oQueryParser.Sql(@"   ) AS EXPIRE_NO_REPAY,
                               (SELECT SUM(NVL(D.CAR_PRODUCT_PRICE, 0))
                                FROM T_VE_BU_PUR_ORDER M, T_VE_BU_PUR_ORDER_D D
                                WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                                AND M.CASH_TYPE_ID = '8'
                                AND D.IS_PAY = '1'
                                AND NVL(D.IS_CERT, 0) = '0'
                                AND D.PUR_STATUS <> 'Z'
                                AND M.DLR_ID = N.DLR_ID  ");
            oQueryParser.Sql("PUR_DATE_START", " AND M.PUR_DATE > TO_DATE(@PUR_DATE_START, 'YYYY-MM-DD') ", DbDataType.Auto);
            oQueryParser.Sql("PUR_DATE_END", "  AND M.PUR_DATE < TO_DATE(@PUR_DATE_END, 'YYYY-MM-DD') + 1 ", DbDataType.Auto);
            // PUR_STATUS >= '700' is a string comparison: '800' passes and '650' does not. 'Z'
            // would also pass lexically, which the separate <> 'Z' test removes.
            oQueryParser.Sql(@"  ) AS EXPIRE_NO_REPAY_AMOUNT,
                               (SELECT COUNT(1)
                              FROM T_VE_BU_PUR_ORDER M, T_VE_BU_PUR_ORDER_D D
                             WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                               AND M.CASH_TYPE_ID = '8'
                               AND D.PUR_STATUS >= '700'
                               AND NVL(D.IS_PAY, 0) = '0'
                               AND NVL(D.IS_CERT, 0) = '0'
                               AND D.PUR_STATUS <> 'Z'
                               AND M.DLR_ID = N.DLR_ID ");
            oQueryParser.Sql("PUR_DATE_START", " AND M.PUR_DATE > TO_DATE(@PUR_DATE_START, 'YYYY-MM-DD') ", DbDataType.Auto);
            oQueryParser.Sql("PUR_DATE_END", "  AND M.PUR_DATE < TO_DATE(@PUR_DATE_END, 'YYYY-MM-DD') + 1 ", DbDataType.Auto);
            // FREE_ORDER_NUM counts every non-'Z' detail of cash type '8' in the date range,
            // whatever its pay or certificate flags.
            oQueryParser.Sql(@"   ) AS FREE_DEDUCT_NO_REPAY,
                               (SELECT COUNT(1)
                              FROM T_VE_BU_PUR_ORDER M, T_VE_BU_PUR_ORDER_D D
                             WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                               AND M.CASH_TYPE_ID = '8'
                               AND D.PUR_STATUS <> 'Z'
                               AND M.DLR_ID = N.DLR_ID  ");
            oQueryParser.Sql("PUR_DATE_START", " AND M.PUR_DATE > TO_DATE(@PUR_DATE_START, 'YYYY-MM-DD') ", DbDataType.Auto);
            oQueryParser.Sql("PUR_DATE_END", "  AND M.PUR_DATE < TO_DATE(@PUR_DATE_END, 'YYYY-MM-DD') + 1 ", DbDataType.Auto);
            // WHERE 1 = 1 lets every later fragment start with AND. The inner join keeps only
            // dealers that have a T_MDM_ORG_INFO row with ORG_TYPE '2'.
            oQueryParser.Sql(@"   ) AS FREE_ORDER_NUM
                              FROM V_CYVATRA_DLR_ORG_VE N
                             INNER JOIN T_MDM_ORG_INFO OI ON N.DLR_ID = OI.LINK_ID
                              LEFT JOIN T_VE_DB_DLR_SALEINFO_ASSI SA ON N.DLR_ID = SA.DLR_ID
                             WHERE 1 = 1
                               AND OI.ORG_TYPE = '2' ");

            // The single CAR_BRAND_CODE equality and the CAR_BRAND_CODE_LIST filter below are
            // independent, so both can narrow the same query.
            oQueryParser.Sql("CAR_BRAND_CODE", "   AND N.CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.Auto);

            //传入的经销商ID集合优先处理            
            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"]))
            {                
                #region 添加权限管控条件
                // The condition text is appended raw; 600 is passed through as the existing note
                // states.
                oQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "N.DLR_ID", 600));//支持600个
                #endregion
            }
            else
            {
                //经销商权限放置在此
                IDictionary<string, string> dicTemp = new Dictionary<string, string>();
                // Only USER_ID is copied, so QueryUserDealer sees none of the caller's other
                // filters. A dictionary without USER_ID makes this indexer throw
                // KeyNotFoundException.
                dicTemp["USER_ID"] = dicParam["USER_ID"];
                DataAccess.Vehicle.BaseData.DCommonRule dacRule = new BaseData.DCommonRule();
                string strDlrIds = dacRule.QueryUserDealer(dicTemp);
                oQueryParser.Sql(StringHelper.GetQueryConditionUseOr(strDlrIds, "N.DLR_ID", 600));//支持600个
            }

            // A missing key, null or empty string skips the brand list filter entirely.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                string[] arrBrandCodes = dicParam["CAR_BRAND_CODE_LIST"].Split(',');
                List<string> listBrandCodes = new List<string>();
                foreach (string strBrandCode in arrBrandCodes)
                {
                    // Each entry is trimmed of spaces and surrounding quotes, then inner quotes
                    // are doubled and the value is wrapped in quotes. For example, " A,'B'"
                    // becomes 'A','B'. An empty entry, as in "A,,B", yields ''.
                    listBrandCodes.Add("'" + strBrandCode.Trim().Trim('\'').Replace("'", "''") + "'");
                }
                // The codes are inlined into the SQL text rather than bound as parameters, so the
                // quote doubling above is what keeps each value a single literal.
                oQueryParser.Sql("   AND N.CAR_BRAND_CODE IN (" + string.Join(",", listBrandCodes) + " ) ");
            }
            

            // Rows are grouped by brand and then follow the configured region-hierarchy order down
            // to the dealer.
            oQueryParser.Sql(@"ORDER BY N.CAR_BRAND_CODE,
                   N.ZONE_ORDER_NO,/*地区排列顺序*/
                   N.BIG_AREA_ORDER_NO,/*大区排列顺序*/
                   N.SMALL_AREA_ORDER_NO,/*小区排列顺序*/
                   N.PROVINCE_ORDER_NO,/*省份排列顺序*/
                   N.CITY_ORDER_NO, /*城市排列顺序*/
                   N.DLR_ORDER_NO");

            // A null transaction is passed, unlike QueryPurchaseOrderInfo, which uses the
            // caller's.
            return oQueryParser.Query(dicParam, null);
        }


        #region 批售、电联售车、批售冻结查询

        /// <summary>
        /// 批售采购(电联售车)：查询采购单信息
        /// </summary>
        /// <param name="dicParam">
        /// 支持参数：
        /// PUR_ORDER_ID  :采购单ID
        /// PURCHASE_ORDER_TYPE_ID  :采购单类型ID
        /// CASH_TYPE_ID :资金类型ID 
        /// PUR_STATUS  :采购单状态
        /// PUR_ORDER_CODE  :采购单编号
        /// </param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public DataTable QueryPurchaseOrderInfo(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            SqlQueryParser oQueryParser = new SqlQueryParser();
            // Each name subquery yields null when no row matches; Oracle raises an error if it
            // finds more than one. IS_ENABLE_NAME shows the disabled label for any value other
            // than '1', including null.
            oQueryParser.Sql(@"SELECT A.PUR_ORDER_ID, /*采购单ID*/
                               A.PUR_ORDER_CODE, /*采购单编号*/
                               A.DLR_ID, /*专营店ID*/
                               (SELECT OD.DLR_SHORT_NAME
                                  FROM T_MDM_ORG_DLR OD
                                 WHERE OD.DLR_ID = A.DLR_ID) DLR_SHORT_NAME, /*专营店简称*/
                               A.SUPPLY_ID, /*供应商ID*/
                               A.PURCHASE_ORDER_TYPE_ID, /*采购单类型ID*/
                               (SELECT OT.ORDER_TYPE_NAME
                                  FROM T_VE_DB_ORDER_TYPE OT
                                 WHERE OT.ORDER_TYPE_ID = A.PURCHASE_ORDER_TYPE_ID) ORDER_TYPE_NAME, /*采购单类型*/
                               A.CASH_TYPE_ID, /*资金类型ID*/
                               (SELECT PT.PURCASH_TYPE_NAME
                                  FROM T_VE_DB_PURCASH_TYPE PT
                                 WHERE PT.PURCASH_TYPE_ID = A.CASH_TYPE_ID) PURCASH_TYPE_NAME, /*资金类型*/
                               A.DELIVER_MODE_ID, /*送货方式ID*/
                               F_DB_GETLOOKVALUE('VE0079', A.DELIVER_MODE_ID, '') DELIVER_MODE, /*送货方式*/
                               A.PUR_DATE, /*采购日期*/
                               TO_CHAR(A.PUR_DATE, 'YYYY-MM-DD') PUR_DATE_STR, /*采购日期字符*/
                               A.PUR_STATUS, /*采购单状态*/
                               F_DB_GETLOOKVALUE('VE0074', A.PUR_STATUS, '') PUR_STATUS_NAME, /*采购单状态名*/
                               A.WL_STATUS, /*物流状态*/
                               F_DB_GETLOOKVALUE('VE0047', A.WL_STATUS, '') WL_STATUS_NAME, /*物流状态名*/
                               A.FI_STATUS, /*财务状态*/
                               F_DB_GETLOOKVALUE('VE0142', A.FI_STATUS, '') FI_STATUS_NAME, /*财务状态名*/
                               A.PRE_DELIVERY_DATE, /*预计交车日期*/
                               A.CONFIR_EMP_ID, /*确认人员*/
                               A.CONFIR_DATE, /*确认时间*/
                               A.AUDIT_EMP_ID, /*审核人员*/
                               A.AUDIT_DATE, /*审核日期*/
                               A.MAKE_EMP_ID, /*制单人员*/
                               A.PV_AUDIT_EMP_ID, /*PV审核人员*/
                               A.PV_AUDITOR, /*PV审核人*/
                               A.PV_REJECT_EMP_ID, /*PV驳回人员*/
                               A.PV_REJECT_DATE, /*PV驳回时间*/
                               A.SPECIAL_REASON, /*特殊采购原因*/
                               A.IS_ENABLE, /*是否可用*/
                               DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
                               A.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_VE_BU_PUR_ORDER A
                         WHERE 1 = 1
                        ");            

            // Each keyed fragment binds the @ parameter of the same name from dicParam.
            oQueryParser.Sql("PUR_ORDER_ID", "   AND A.PUR_ORDER_ID = @PUR_ORDER_ID", DbDataType.Auto);
            oQueryParser.Sql("PURCHASE_ORDER_TYPE_ID", "   AND A.PURCHASE_ORDER_TYPE_ID = @PURCHASE_ORDER_TYPE_ID", DbDataType.Auto);//采购单类型ID
            oQueryParser.Sql("CASH_TYPE_ID", "   AND A.CASH_TYPE_ID = @CASH_TYPE_ID", DbDataType.Auto);//资金类型ID
            oQueryParser.Sql("PUR_STATUS", "   AND A.PUR_STATUS = @PUR_STATUS", DbDataType.Auto);//采购单状态
            // The order-code filter uses LIKE with PercentSignStyle.Both, unlike the equality
            // filters above.
            oQueryParser.Like("PUR_ORDER_CODE", "   AND A.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE", PercentSignStyle.Both);
            
            // Running on tran lets callers read the order state within their own uncommitted
            // changes.
            return oQueryParser.Query(dicParam, tran);
        }

        #endregion

    }

}
