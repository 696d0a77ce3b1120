/*
 * Builds and runs the dispatch detail report query for purchase order lines that have a linked
 * invoice application, and a matching row count. Each public method creates its own
 * SqlQueryParser. It starts it with a fixed multi-table join and appends optional filter clauses,
 * each chosen only when its key in dicParam holds a non-empty value. When no dealer list is given,
 * it falls back to the dealers returned for USER_ID by DCommonRule. ToSqlInList turns
 * comma-separated parameter values into quoted literal lists for the IN clauses. The list query
 * returns either a full table or a paged result, depending on the dtAll key.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// The class holds no fields, so every call builds its SQL from scratch and two calls share no
    /// state.
    /// </summary>
    public class DFrmCarSendReport
    {
        /// <summary>
        /// 发车明细报表
        /// </summary>
        public IDictionary<string, object> QueryFrmCarSendReport(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //定义SqlQueryParser
            SqlQueryParser q = new SqlQueryParser();

            #region 查询SQL 语句
            // Because all eleven sources are inner-joined, a line appears only when it has a
            // dealer car, a stock record, and an invoice application detail whose LINK_ORDER_ID
            // equals this line's PUR_ORDER_D_ID. Each scalar subquery yields NULL when no lookup
            // row matches. The receiving warehouse is matched on ANSWER_CODE among enabled rows,
            // while the sending warehouse is matched on CAR_STOCK_HOUSE_ID. In Oracle '' is NULL,
            // and DECODE treats NULL as equal to NULL, so a dealer with no parent is matched to
            // the region view by its own DLR_ID.
            q.Sql(@"SELECT 
                       NVL(VD.AREA_NAME, '大客户') AREA_NAME, /*地区名称*/
                       NVL(VD.BIG_AREA_NAME, '大客户') BIG_AREA_NAME, /*大区名称*/
                       NVL(VD.SMALL_AREA_NAME, '大客户') SMALL_AREA_NAME, /*小区名称*/
                       NVL(VD.PROVINCE_NAME, '大客户') PROVINCE_NAME, /*省份名称*/
                       NVL(VD.CITY_NAME, '大客户') CITY_NAME, /*城市名称*/
                       VD.DLR_SHORT_NAME, /*专营店简称*/
                       VP.CAR_BRAND_CN, /*品牌名称*/
                       VP.CAR_SERIES_CN || '/' || VP.CAR_SERIES_CODE CAR_SERIES_CNCODE, /*车系名称&编码*/
                       VP.BASE_CAR_SERIES_CN || '/' || VP.BASE_SERIES_CODE BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                       VP.SMALL_CAR_TYPE_CODE, /*车型*/
                       VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                       VP.CAR_CONFIG_CODE, /*18位码*/
                       DC.BATTERY_NUMBER, /*电池编号*/
                       C.CAR_COLOR_NAME || '/' || C.CAR_COLOR_CODE CAR_COLOR, /* 车身颜色名称&编码*/
                       D.CAR_INCOLOR_NAME || '/' || D.CAR_INCOLOR_CODE CAR_INCOLOR, /*内饰色名称&编码*/
                       B.PUR_ORDER_CODE, /*采购单编号*/
                       B.PURCHASE_ORDER_TYPE_ID, /*采购单类型ID*/
                       (SELECT OT.ORDER_TYPE_NAME
                          FROM T_VE_DB_ORDER_TYPE OT
                         WHERE OT.ORDER_TYPE_ID = B.PURCHASE_ORDER_TYPE_ID) ORDER_TYPE_NAME, /*采购单类型*/
                       B.CASH_TYPE_ID, /*资金类型ID*/
                       (SELECT PT.PURCASH_TYPE_NAME
                          FROM T_VE_DB_PURCASH_TYPE PT
                         WHERE PT.PURCASH_TYPE_ID = B.CASH_TYPE_ID) PURCASH_TYPE_NAME, /*资金类型*/
                       (SELECT PC.PURCASH_TYPE_NAME
                          FROM T_VE_DB_PURCASH_TYPE PC
                         WHERE PC.PURCASH_TYPE_ID = A.MAKE_CASH_TYPE_ID) MAKE_PURCASH_TYPE,
                               
                       (SELECT PC.PURCASH_TYPE_NAME
                          FROM T_VE_DB_PURCASH_TYPE PC
                         WHERE PC.PURCASH_TYPE_ID = A.DEDUCT_CASH_TYPE_ID) DEDUCT_PURCASH_TYPE,
                       DC.VIN, /*VIN*/
                       DC.ENGINE_NO, /*发动机号*/
                       TO_CHAR(DCS.FIRST_IN_HOSTSTOCK_DATE, 'YYYY-MM-DD HH24:MI:SS') PV_INSTORE_DATE, /*入库日期*/
                       TO_CHAR(A.OUT_CONFIRIM_DATE, 'YYYY-MM-DD HH24:MI:SS') OUT_CONFIRIM_DATE, /*出货确认指示时间*/
                       A.SEND_SH_ID, /*发车仓库ID*/
                       
                       (SELECT SH.CAR_HOUSE_NAME
                          FROM T_VE_DB_CAR_STOCK_HOUSE SH
                         WHERE SH.ANSWER_CODE = A.RECEIVE_SH_ID
                           and SH.Is_Enable = '1') RECEIVE_SH, /*搬入地*/
                       
                       TO_CHAR(DCS.FIRST_IN_DLRSTOCK_DATE, 'YYYY-MM-DD HH24:MI:SS') FIRST_IN_DLRSTOCK_DATE, /* DLR入库时间*/
                       
                       NVL(A.CAR_PRODUCT_PRICE, 0) DLRPURPRICE,
                       AM.INVOICE_APPLY_NO, /*发票申请单号*/
                       DC.QUALIFIED_CERT_NO,
                       (SELECT SH.CAR_HOUSE_NAME
                          FROM T_VE_DB_CAR_STOCK_HOUSE SH
                         WHERE SH.CAR_STOCK_HOUSE_ID = A.SEND_SH_ID) SEND_SH /*发车仓库*/
                       

                  FROM T_VE_BU_PUR_ORDER_D        A,
                       T_VE_BU_PUR_ORDER          B,
                       V_VE_BASE_CARTYPECONFIG_MV VP,
                       T_MDM_CAR_COLOR            C,
                       T_MDM_CAR_INCOLOR          D,
                       T_MDM_ORG_DLR              E,
                       V_CYVATRA_DLR_ORG_VE           VD,
                       T_MDM_DLR_CAR              DC,
                       T_MDM_DLR_CAR_STORE        DCS,
                       T_VE_BU_INV_APPLY_D        AD,
                       T_VE_BU_INV_APPLY_M        AM
                 WHERE A.PUR_ORDER_ID = B.PUR_ORDER_ID
                   AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                   AND A.CAR_COLOR_ID = C.CAR_COLOR_ID
                   AND A.CAR_INCOLOR_ID = D.CAR_INCOLOR_ID
                   AND A.DLR_ID = E.DLR_ID
                   AND DECODE(E.PARENT_DLR_ID, '', E.DLR_ID, E.PARENT_DLR_ID) = VD.DLR_ID
                   AND A.VIN = DC.VIN
                   AND A.VIN = DCS.VIN
                   AND AM.INV_APPLY_M_ID = AD.INV_APPLY_M_ID
                   AND AD.VIN = A.VIN
                   AND AD.LINK_ORDER_ID = A.PUR_ORDER_D_ID /*采购单与申请单关联*/
                   AND A.PUR_STATUS IN ('700', '800', '910')
                   AND AM.INVOICE_APPLY_TYPE = '2' /*增值税发票*/
                   AND AM.CUST_ID IS NOT NULL
                 ");

            #region 品牌
            // The brand codes are quoted by ToSqlInList. For example, "A1, B2" becomes 'A1','B2',
            // and the IN clause is added only when the value is non-empty.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                q.Sql(@"     AND A.CAR_BRAND_CODE  IN (" + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + " )  ");
            }
            #endregion

            #region 经销商ID
            // Explicit dealer IDs are matched against VD.DLR_ID, which is the dealer resolved to
            // its parent. The fallback branch matches A.DLR_ID, which is the order line's own
            // dealer.
            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"]))
            {
                q.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "VD.DLR_ID", 600));
            }
            else
            {
                //用户对应经销商
                IDictionary<string, string> dicParamm = new Dictionary<string, string>();
                // The fallback reads USER_ID directly, so dicParam must contain that key when
                // DLR_IDS is absent or empty; otherwise the indexer throws KeyNotFoundException.
                dicParamm["USER_ID"] = dicParam["USER_ID"];
                DCommonRule dDCommonRule = new DCommonRule();
                string userDealerId = dDCommonRule.QueryUserDealer(dicParamm);
                q.Sql(StringHelper.GetQueryConditionUseOr(userDealerId, "A.DLR_ID", 600));
            }
            #endregion

            #region 车系物料ID
            // Configuration IDs go through the same OR-condition helper as dealer IDs, rather than
            // through ToSqlInList.
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                q.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "A.CAR_CONFIG_ID", 600));
            }
            #endregion

            #region 车身颜色
            // Body colour IDs are quoted individually. An embedded quote is doubled, so C'3
            // becomes 'C''3'.
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                q.Sql(@"   AND A.CAR_COLOR_ID  IN (" + ToSqlInList(dicParam["CAR_COLOR_ID_LIST"]) + " )  ");
            }
            #endregion

            #region 内饰颜色
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                q.Sql(@"     AND A.CAR_INCOLOR_ID  IN (" + ToSqlInList(dicParam["CAR_INCOLOR_ID_LIST"]) + " )  ");
            }
            #endregion

            #region 采购单据资金类型
            // This filter is on the purchase order header's cash type (B), not on the line, so
            // every line of a matching order qualifies.
            if (dicParam.ContainsKey("CASH_TYPE_LIST") && !string.IsNullOrEmpty(dicParam["CASH_TYPE_LIST"]))
            {
                q.Sql(@"     AND B.CASH_TYPE_ID IN (" + ToSqlInList(dicParam["CASH_TYPE_LIST"]) + " )  ");
            }
            #endregion

            #region 操作资金类型
            // This filter is on the line's deduction cash type. The line's make cash type is shown
            // in the output but cannot be filtered on here.
            if (dicParam.ContainsKey("DEDUCT_CASH_TYPE_LIST") && !string.IsNullOrEmpty(dicParam["DEDUCT_CASH_TYPE_LIST"]))
            {
                q.Sql(@"     AND A.DEDUCT_CASH_TYPE_ID IN (" + ToSqlInList(dicParam["DEDUCT_CASH_TYPE_LIST"]) + " )  ");
            }
            #endregion

            #region VIN
            // The VIN list is handed whole to SplitJointWhereStr, with 17 as the only entry in its
            // length array.
            if (dicParam.ContainsKey("VIN_LIST") && dicParam["VIN_LIST"] != null && dicParam["VIN_LIST"].ToString() != "")
            {
                q.Sql(StringHelper.SplitJointWhereStr("A.VIN", dicParam["VIN_LIST"].ToString(), new int[] { 17 }));
            }
            #endregion

            #region 出货确认指示时间
            // Each keyed clause names the parameter it binds as @BEGIN_DATE or @END_DATE. Adding 1
            // to the END_DATE value shifts the exclusive upper bound one day later, so a bare day
            // value includes that whole day.
            q.Sql("BEGIN_DATE", " AND A.OUT_CONFIRIM_DATE >=  to_date(@BEGIN_DATE, 'yyyy-mm-dd HH24:mi:ss') ");
            q.Sql("END_DATE", " AND  A.OUT_CONFIRIM_DATE <  to_date(@END_DATE, 'yyyy-mm-dd HH24:mi:ss')+1 ");
            #endregion

            #region 经销商启用状态
            // Dealer and configuration enable states are filtered only through their own
            // parameters, IS_ENABLE_DLR and IS_ENABLE_CONFIG.
            q.Sql("IS_ENABLE_DLR", " AND  E.IS_ENABLE = @IS_ENABLE_DLR");
            #endregion

            #region 车系物料启用状态
            q.Sql("IS_ENABLE_CONFIG", " AND  VP.IS_ENABLE = @IS_ENABLE_CONFIG");
            #endregion

            #region 排序
            // Clauses are appended in call order, so this ORDER BY has to stay after every filter.
            // Any condition added below it would be placed after the ORDER BY.
            q.Sql(@" ORDER BY VP.CAR_BRAND_CN,
                                   VD.AREA_NAME,
                                   VD.BIG_AREA_NAME,
                                   VD.SMALL_AREA_NAME,
                                   VD.PROVINCE_NAME,
                                   VD.CITY_NAME,
                                   VD.DLR_SHORT_NAME ");
            #endregion


            // Any non-empty dtAll returns the entire result as a table under the DT_RESULT key.
            // Otherwise QueryPage returns its own dictionary, and only that path uses tran.
            if (dicParam.ContainsKey("dtAll") && !string.IsNullOrEmpty(dicParam["dtAll"]))
            {
                IDictionary<string, object> dic = new Dictionary<string, object>();
                dic["DT_RESULT"] = q.Query(dicParam);
                return dic;
            }
            else
            {
                return q.QueryPage(dicParam, tran);
            }
            #endregion


        }



        /// <summary>
        /// 发车明细报表总数
        /// </summary>
        public int QueryFrmCarSendCount(IDictionary<string, string> dicParam)
        {
            // The count stays 0 unless the query returns a row.
            DataTable dt = null;
            int contCount = 0;
            SqlQueryParser q = new SqlQueryParser();

            #region 查询SQL 语句
            // The filtered rows are wrapped in a derived table so that COUNT(1) returns a single
            // row with a single cell. The closing parenthesis is supplied by the ORDER BY clause
            // further down.
            q.Sql(@"SELECT COUNT(1) FROM (SELECT 1
                           FROM T_VE_BU_PUR_ORDER_D           A,
                                T_VE_BU_PUR_ORDER             B,
                                V_VE_BASE_CARTYPECONFIG_MV   VP,
                                T_MDM_CAR_COLOR               C,
                                T_MDM_CAR_INCOLOR             D,
                                T_MDM_ORG_DLR                 E,
                                V_CYVATRA_DLR_ORG_VE             VD,
                                T_MDM_DLR_CAR                DC,
                                T_MDM_DLR_CAR_STORE          DCS,
                                T_VE_BU_INV_APPLY_D          AD,
                                T_VE_BU_INV_APPLY_M          AM
                            WHERE A.PUR_ORDER_ID = B.PUR_ORDER_ID
                            AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                            AND A.CAR_COLOR_ID = C.CAR_COLOR_ID
                            AND A.CAR_INCOLOR_ID = D.CAR_INCOLOR_ID
                            AND A.DLR_ID = E.DLR_ID
                            AND DECODE(E.PARENT_DLR_ID,'',E.DLR_ID,E.PARENT_DLR_ID) = VD.DLR_ID
                            AND A.VIN = DC.VIN
                            AND A.VIN = DCS.VIN
                            AND AM.INV_APPLY_M_ID = AD.INV_APPLY_M_ID
                            AND AD.VIN = A.VIN
                            AND AD.LINK_ORDER_ID = A.PUR_ORDER_D_ID /*采购单与申请单关联*/
                            AND A.PUR_STATUS IN ('700', '800', '910')
                            AND AM.INVOICE_APPLY_TYPE = '2' /*增值税发票*/
                            AND AM.CUST_ID IS NOT NULL     ");
            #region 品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                q.Sql(@"     AND A.CAR_BRAND_CODE  IN (" + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + " )  ");
            }
            #endregion

            #region 经销商ID
            // As in the list query, explicit IDs filter on the parent-resolved VD.DLR_ID, and the
            // user fallback filters on A.DLR_ID.
            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"]))
            {
                q.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "VD.DLR_ID", 600));
            }
            else
            {
                //用户对应经销商
                IDictionary<string, string> dicParamm = new Dictionary<string, string>();
                // USER_ID is required here whenever DLR_IDS is missing or empty, because the
                // indexer throws when the key is absent.
                dicParamm["USER_ID"] = dicParam["USER_ID"];
                DCommonRule dDCommonRule = new DCommonRule();
                string userDealerId = dDCommonRule.QueryUserDealer(dicParamm);
                q.Sql(StringHelper.GetQueryConditionUseOr(userDealerId, "A.DLR_ID", 600));
            }
            #endregion

            #region 车系物料ID
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                q.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "A.CAR_CONFIG_ID", 600));
            }
            #endregion

            #region 车身颜色
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                q.Sql(@"     AND A.CAR_COLOR_ID  IN (" + ToSqlInList(dicParam["CAR_COLOR_ID_LIST"]) + " )  ");
            }
            #endregion

            #region 内饰颜色
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                q.Sql(@"     AND A.CAR_INCOLOR_ID  IN (" + ToSqlInList(dicParam["CAR_INCOLOR_ID_LIST"]) + " )  ");
            }
            #endregion

            #region 采购单据资金类型
            if (dicParam.ContainsKey("CASH_TYPE_LIST") && !string.IsNullOrEmpty(dicParam["CASH_TYPE_LIST"]))
            {
                q.Sql(@"     AND B.CASH_TYPE_ID IN (" + ToSqlInList(dicParam["CASH_TYPE_LIST"]) + " )  ");
            }
            #endregion

            #region 操作资金类型
            if (dicParam.ContainsKey("DEDUCT_CASH_TYPE_LIST") && !string.IsNullOrEmpty(dicParam["DEDUCT_CASH_TYPE_LIST"]))
            {
                q.Sql(@"     AND A.DEDUCT_CASH_TYPE_ID IN (" + ToSqlInList(dicParam["DEDUCT_CASH_TYPE_LIST"]) + " )  ");
            }
            #endregion

            #region VIN
            if (dicParam.ContainsKey("VIN_LIST") && dicParam["VIN_LIST"] != null && dicParam["VIN_LIST"].ToString() != "")
            {
                //模糊
                if (!(dicParam["VIN_LIST"].ToString().IndexOf(",") > 0))
                {
                    if (dicParam["VIN_LIST"].ToString().Trim().Length == 17)
                        q.Sql("VIN_LIST", " AND  A.VIN =@VIN_LIST  ");
                    else
                        q.Like("VIN_LIST", " AND  A.VIN LIKE @VIN_LIST  ");
                }
                else//分割
                {
                    // A value that contains a comma is split by the OR-condition helper on A.VIN.
                    q.Sql(StringHelper.GetQueryConditionUseOr(dicParam["VIN_LIST"].ToString(), "A.VIN", 600));
                }
            }
            #endregion

            #region 出货确认指示时间
            // These date bounds behave as in the list query: the start is inclusive, and the end
            // is exclusive at END_DATE plus one day.
            q.Sql("BEGIN_DATE", " AND A.OUT_CONFIRIM_DATE >=  to_date(@BEGIN_DATE, 'yyyy-mm-dd HH24:mi:ss') ");
            q.Sql("END_DATE", " AND  A.OUT_CONFIRIM_DATE <  to_date(@END_DATE, 'yyyy-mm-dd HH24:mi:ss')+1 ");
            #endregion

            #region 经销商启用状态
            q.Sql("IS_ENABLE_DLR", " AND  E.IS_ENABLE = @IS_ENABLE_DLR");
            #endregion

            #region 车系物料启用状态
            q.Sql("IS_ENABLE_CONFIG", " AND  VP.IS_ENABLE = @IS_ENABLE_CONFIG");
            #endregion

            #region 排序
            // The trailing ") " closes the derived table opened by SELECT COUNT(1) FROM (.
            // Removing it leaves the statement with an unbalanced parenthesis.
            q.Sql(@" ORDER BY VP.CAR_BRAND_CN,
                                   VD.AREA_NAME,
                                   VD.BIG_AREA_NAME,
                                   VD.SMALL_AREA_NAME,
                                   VD.PROVINCE_NAME,
                                   VD.CITY_NAME,
                                   VD.DLR_SHORT_NAME ) ");
            #endregion

            // Both branches run the count through q.Query with the same parameters.
            if (dicParam.ContainsKey("dtAll") && !string.IsNullOrEmpty(dicParam["dtAll"]))
            {
                dt = q.Query(dicParam);
            }
            else
            {
                dt = q.Query(dicParam);
            }
            #endregion

            #region 获取总数


            // The count is read from the first cell of the first row as text and parsed. A null
            // table or a table with no rows leaves the result at 0.
            if (dt != null && dt.Rows.Count > 0)
            {
                contCount = int.Parse(dt.Rows[0][0].ToString());
            }
            #endregion


            return contCount;
        }

        /// <summary>
        /// 将逗号分隔的值转换为带引号的 SQL IN 列表
        /// </summary>
        private static string ToSqlInList(string list)
        {
            // Splitting on commas keeps empty entries, so "A,,B" produces 'A','','B'. Callers pass
            // only non-empty strings, so list is never null here.
            string[] items = list.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                // Each item is trimmed of spaces, then of surrounding single quotes, and any
                // remaining quotes are doubled. For example, " 'B2' " becomes 'B2' and C'3 becomes
                // 'C''3'.
                items[i] = "'" + items[i].Trim().Trim('\'').Replace("'", "''") + "'";
            }
            // The quoted items are joined with commas and no spaces, ready to sit inside the
            // caller's IN ( ... ) text.
            return string.Join(",", items);
        }
    }
}
