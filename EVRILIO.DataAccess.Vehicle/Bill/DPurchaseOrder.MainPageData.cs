/*
 * Builds and runs the paged purchase order search: a fixed SELECT joins order detail lines (A) to
 * their order header (B), the vehicle config and color view and the dealer organisation, and
 * optional filters taken from dicParam are then appended one by one. Dealer scope comes either
 * from an explicit DLR_ID list or from the dealers that DCommonRule.QueryUserDealer returns for
 * USER_ID. ToInList turns comma-separated values into quoted SQL IN lists. Fragments are appended
 * in call order, so the base SELECT must come first and every filter must be added before
 * QueryPage runs the query with the same dictionary.
 */
using System;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;

using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;


namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 采购订单数据访问类
    /// </summary>	
    public partial class DPurchaseOrder
    {
        #region 采购订单查询

        /// <summary>
        /// 采购订单查询
        /// </summary>
        /// <param name="dicParam">参数集合</param>
        /// <returns>采购订单查询结果集</returns>
        public IDictionary<string, object> QueryPurchaseOrderMainPageData(IDictionary<string, string> dicParam)
        {
            // The parser collects SQL text in the order of the calls below, and QueryPage at the
            // end executes the combined text.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // WHERE 1 = 1 lets every later fragment begin with AND. The inner joins to vp (on
            // config, color and interior color together) and to VD drop detail lines with no
            // matching row there, while the (+) outer joins keep lines that have no switch row or
            // store row. MAKE_EMP shows 'PV' for order types 2, 5 and 6 and the maker's name
            // otherwise.
            sqlQuery.Sql(@"SELECT distinct B.PUR_ORDER_ID, /*采购单ID*/
                                VP.CAR_BRAND_CN, /*品牌名称*/
                                VP.CAR_BRAND_CODE, /*品牌编码*/
                                VD.AREA_NAME, /*地区名称*/
                                VD.BIG_AREA_NAME, /*大区名称*/
                                VD.SMALL_AREA_NAME, /*小区名称*/
                                VD.PROVINCE_NAME, /*省份名称*/
                                VD.CITY_NAME, /*城市名称*/
                                VD.DLR_ID,
                                VD.DLR_SHORT_NAME, /*专营店简称*/
                                VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                                VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                                VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                VP.CAR_CONFIG_CODE, /*18位码*/
                                VP.CAR_COLOR_NAMECODE CAR_COLOR, /* 车身颜色名称&编码*/
                                VP.CAR_INCOLOR_NAMECODE CAR_INCOLOR, /*内饰色名称&编码*/
                                VP.CAR_PUSH,
                                B.PURCHASE_ORDER_TYPE_ID, /*采购单类型ID*/
                                (SELECT OT.ORDER_TYPE_NAME
                                   FROM T_VE_DB_ORDER_TYPE OT
                                  WHERE OT.ORDER_TYPE_ID = B.PURCHASE_ORDER_TYPE_ID) ORDER_TYPE_NAME, /*采购单类型*/
                                B.PUR_ORDER_CODE, /*采购单编号*/
                                 B.PUR_QTY,/*采购数量*/
                                TO_CHAR(B.PUR_DATE, 'YYYY-MM-DD HH24:MI:SS') PUR_DATE, /*采购日期*/
                                DECODE(B.PURCHASE_ORDER_TYPE_ID,'2','PV','5','PV',6,'PV',F_CYVATRA_GET_EMPNAME_BY_EMPID(B.MAKE_EMP_ID)) MAKE_EMP, /*制单人员名*/
                                B.CASH_TYPE_ID, /*资金类型ID*/
                                (SELECT PT.PURCASH_TYPE_NAME
                                   FROM T_VE_DB_PURCASH_TYPE PT
                                  WHERE PT.PURCASH_TYPE_ID = B.CASH_TYPE_ID) PURCASH_TYPE_NAME, /*资金类型*/
                                B.PUR_STATUS, /*采购单状态*/
                                F_DB_GETLOOKVALUE('VE0074', B.PUR_STATUS, '') PUR_STATUS_NAME, /*采购单状态名*/
                                F_DB_GETLOOKVALUE('VE0079', B.DELIVER_MODE_ID, '') DELIVER_MODE, /*送货方式*/
                                B.CONFIR_DATE, /*确认时间*/
                                (SELECT SOD.FIRST_GATHERING_DATE
                                   FROM T_VE_BU_SALE_ORDER_D SOD
                                  WHERE SOD.SALE_ORDER_D_ID = A.LINK_ORDER_ID)  FIRST_GATHERING_DATE, /*客户订单确认时间*/
                                B.OCF_FLAG,
                                DECODE(B.OCF_FLAG, '1', '是', '') OCF_FLAG_NAME, /*OCF标示名称*/
                                A.IS_TWO_ASSING,
                                DECODE(A.IS_TWO_ASSING, '1', '是', '否') TWO_ASSING, /*是否参与NO2分配名*/
                                B.UPDATE_CONTROL_ID /*并发控制字段*/
                  FROM T_VE_BU_PUR_ORDER_D          A,
                       T_VE_BU_PUR_ORDER            B,
                       v_ve_base_cartypeconfigcolor vp,
                       MV_CYVATRA_DLR_ORG_VE            VD,
                       T_VE_DB_VIN_DISPLAY_SWITCH   L,
                       T_MDM_DLR_CAR_STORE          CS
                 WHERE 1 = 1
                   AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                   AND A.SOURCE_CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                   AND A.SOURCE_CAR_COLOR_ID = VP.CAR_COLOR_ID
                   AND A.SOURCE_CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                  /* AND VP.IS_ENABLE = '1'*/
                   /*AND VP.COLOR_IS_ENABLE = '1'*/
                   /*AND VP.INCOLOR_IS_ENABLE = '1'*/
                   AND A.DLR_ID = VD.DLR_ID
                   AND A.CAR_BRAND_CODE = L.CAR_BRAND_CODE(+)
                   AND A.DLR_ID = L.DLR_ID(+)
                   AND A.VIN = CS.VIN(+)");
            // A fragment passed with a dicParam key carries an @ placeholder of the same name,
            // bound as VARCHAR. The list filters below are instead concatenated into the SQL text
            // through ToInList.
            sqlQuery.Sql("PUR_ORDER_D_ID", "   AND A.PUR_ORDER_D_ID = @PUR_ORDER_D_ID", DbDataType.VARCHAR);
            // NVL turns a null OCF_TYPE into 0, so a filter value of 0 also matches lines where
            // OCF_TYPE was never set.
            sqlQuery.Sql("OCF_TYPE", "  AND NVL(A.OCF_TYPE,0) = @OCF_TYPE", DbDataType.VARCHAR);

            if (dicParam.ContainsKey("PURCHASE_ORDER_TYPE_ID") && !string.IsNullOrEmpty(dicParam["PURCHASE_ORDER_TYPE_ID"]))
            {
                sqlQuery.Sql("  AND B.PURCHASE_ORDER_TYPE_ID  IN (" + ToInList(dicParam["PURCHASE_ORDER_TYPE_ID"]) + ")");
            }
            if (dicParam.ContainsKey("CASH_TYPE_ID") && !string.IsNullOrEmpty(dicParam["CASH_TYPE_ID"]))
            {
                sqlQuery.Sql(" AND B.CASH_TYPE_ID IN (" + ToInList(dicParam["CASH_TYPE_ID"]) + ")");
            }
            if (dicParam.ContainsKey("PUR_STATUS") && !string.IsNullOrEmpty(dicParam["PUR_STATUS"]))
            {
                // One value list is tested against both the line status and the end cause, so a
                // line matches if either column is in the list.
                sqlQuery.Sql("  AND (A.PUR_STATUS IN ( " + ToInList(dicParam["PUR_STATUS"]) + ")  OR A.END_CAUSE IN (" + ToInList(dicParam["PUR_STATUS"]) + ")) ");
            }
            if (dicParam.ContainsKey("WL_STATUS") && !string.IsNullOrEmpty(dicParam["WL_STATUS"]))
            {
                sqlQuery.Sql(" AND A.WL_STATUS IN (" + ToInList(dicParam["WL_STATUS"]) + ")");
                // Whenever a WL_STATUS filter is given, lines whose status is 910 are also left
                // out.
                sqlQuery.Sql(" AND (A.PUR_STATUS  <> '910')");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                // Configuration ids are turned into a condition by the shared helper rather than
                // ToInList, and its output is appended as it stands.
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"].ToString(), "A.SOURCE_CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                sqlQuery.Sql("  AND A.SOURCE_CAR_COLOR_ID IN (" + ToInList(dicParam["CAR_COLOR_ID"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                sqlQuery.Sql(" AND A.SOURCE_CAR_INCOLOR_ID IN  (" + ToInList(dicParam["CAR_INCOLOR_ID"]) + ")");
            }
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // The helper output has its AND words blanked out so that two conditions fit
                // inside one bracket joined by OR. A line then matches when either its own dealer
                // or its delivery dealer is in the list.
                sqlQuery.Sql(" AND (");
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "A.DLR_ID", 600).Replace("AND", " "));
                sqlQuery.Sql(" OR ");
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "A.DELIVERY_DLR_ID", 600).Replace("AND", " "));
                sqlQuery.Sql(" ) ");
            }
            else
            {
                IDictionary<string, string> dic = new Dictionary<string, string>();
                // With no DLR_ID, dicParam must hold USER_ID, because the dictionary indexer
                // throws when the key is absent.
                dic["USER_ID"] = dicParam["USER_ID"];
                DCommonRule dcommonrule = new DCommonRule();
                string returnvalue = dcommonrule.QueryUserDealer(dic);
                // When the user lookup returns null or empty, the helper's output for that empty
                // value is appended on its own, without the OR bracket.
                if (string.IsNullOrEmpty(returnvalue))
                {
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(returnvalue, "A.DLR_ID", 600));
                }
                else
                {
                    // A non-empty user lookup is scoped the same way as an explicit DLR_ID: the
                    // line's dealer or its delivery dealer must be among the user's dealers.
                    sqlQuery.Sql(" AND (");
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(returnvalue, "A.DLR_ID", 600).Replace("AND", " "));
                    sqlQuery.Sql(" OR ");
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(returnvalue, "A.DELIVERY_DLR_ID", 600).Replace("AND", " "));
                    sqlQuery.Sql(" ) ");
                }
            }
            if (dicParam.ContainsKey("PUR_ORDER_CODE") && !string.IsNullOrEmpty(dicParam["PUR_ORDER_CODE"].ToString()))
            {
                string[] results = dicParam["PUR_ORDER_CODE"].ToString().Split(',');
                // Two or more comma-separated codes give an exact IN match. A single code gives a
                // LIKE match with % on both sides, so "A1" finds any code that contains A1.
                if (results.Length > 1)
                {
                    // Quotes are doubled and each comma becomes ',' inside one pair of quotes. For
                    // example, A1,B2 becomes IN ('A1','B2'). The parts are not trimmed, so a space
                    // after a comma stays in the value.
                    sqlQuery.Sql("   AND B.PUR_ORDER_CODE IN ('" + dicParam["PUR_ORDER_CODE"].ToString().Replace("'", "''").Replace(",", "','") + "')");
                }
                else
                {
                    sqlQuery.Like("PUR_ORDER_CODE", "   AND B.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE", PercentSignStyle.Both);
                }

            }
            sqlQuery.Sql("PUR_ORDER_ID", "   AND B.PUR_ORDER_ID = @PUR_ORDER_ID", DbDataType.VARCHAR);
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sqlQuery.Sql(" AND A.CAR_BRAND_CODE IN  (" + ToInList(dicParam["CAR_BRAND_CODE"]) + ")");
            }
            // Each start bound is inclusive. Its end partner adds one to the converted date, which
            // in Oracle date arithmetic is one day, and compares with <, so an end value at
            // midnight covers that whole day.
            sqlQuery.Sql("ORDER_DATE_START", "   AND B.PUR_DATE >= TO_DATE(@ORDER_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VARCHAR);
            sqlQuery.Sql("ORDER_DATE_END", "   AND B.PUR_DATE < TO_DATE(@ORDER_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.VARCHAR);
            sqlQuery.Sql("CONFIR_DATE_START", "   AND B.CONFIR_DATE >= TO_DATE(@CONFIR_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VARCHAR);
            // The key here is CONFIR_DATE_EDN, so callers must send that exact name for the
            // confirm-date end bound.
            sqlQuery.Sql("CONFIR_DATE_EDN", "   AND B.CONFIR_DATE < TO_DATE(@CONFIR_DATE_EDN, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.VARCHAR);
            sqlQuery.Sql("FREEZE_TIME_START", "   AND A.FREEZE_TIME >= TO_DATE(@FREEZE_TIME_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VARCHAR);
            sqlQuery.Sql("FREEZE_TIME_END", "   AND A.FREEZE_TIME < TO_DATE(@FREEZE_TIME_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.VARCHAR);
            sqlQuery.Sql("OUT_CONFIRIM_DATE_START", "   AND A.OUT_CONFIRIM_DATE >= TO_DATE(@OUT_CONFIRIM_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VARCHAR);
            sqlQuery.Sql("OUT_CONFIRIM_DATE_END", "   AND A.OUT_CONFIRIM_DATE < TO_DATE(@OUT_CONFIRIM_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.VARCHAR);
            sqlQuery.Sql("ASSIGN_DATE_START", "   AND A.ASSIGN_DATE >= TO_DATE(@ASSIGN_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VARCHAR);
            sqlQuery.Sql("ASSIGN_DATE_END", "   AND A.ASSIGN_DATE < TO_DATE(@ASSIGN_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.VARCHAR);
            sqlQuery.Sql("LAST_TRUN_IN_STOCK_TIME_START", "   AND A.LAST_TRUN_IN_STOCK_TIME >= TO_DATE(@LAST_TRUN_IN_STOCK_TIME_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VARCHAR);
            sqlQuery.Sql("LAST_TRUN_IN_STOCK_TIME_END", "   AND A.LAST_TRUN_IN_STOCK_TIME < TO_DATE(@LAST_TRUN_IN_STOCK_TIME_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.VARCHAR);
            sqlQuery.Sql("PV_INSTORE_DATE_START", "   AND A.PV_INSTORE_DATE >= TO_DATE(@PV_INSTORE_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VARCHAR);
            sqlQuery.Sql("PV_INSTORE_DATE_END", "   AND A.PV_INSTORE_DATE < TO_DATE(@PV_INSTORE_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.VARCHAR);
            sqlQuery.Sql("CHECK_INSTOCK_DATE_START", "   AND A.CHECK_INSTOCK_DATE >= TO_DATE(@CHECK_INSTOCK_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VARCHAR);
            sqlQuery.Sql("CHECK_INSTOCK_DATE_END", "   AND A.CHECK_INSTOCK_DATE < TO_DATE(@CHECK_INSTOCK_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.VARCHAR);
            if (dicParam.ContainsKey("DEDUCT_CASH_TYPE_ID") && !string.IsNullOrEmpty(dicParam["DEDUCT_CASH_TYPE_ID"]))
            {
                sqlQuery.Sql("AND A.DEDUCT_CASH_TYPE_ID IN (" + ToInList(dicParam["DEDUCT_CASH_TYPE_ID"]) + ")");
            }
            if (dicParam.ContainsKey("ASSIGN_TYPE") && !string.IsNullOrEmpty(dicParam["ASSIGN_TYPE"]))
            {
                // ASSIGN_TYPE and CAR_ASSIGN_TYPE both filter A.CAR_ASSIGN_TYPE. If both are
                // given, a line must be in both lists.
                sqlQuery.Sql(" AND A.CAR_ASSIGN_TYPE IN (" + ToInList(dicParam["ASSIGN_TYPE"]) + ")");
            }
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // IndexOf > 0 only counts a comma after the first character, so a value that
                // starts with a comma falls through to the substring branch.
                if (dicParam["VIN"].IndexOf(",") > 0)
                    sqlQuery.Sql("AND A.VIN IN (" + ToInList(dicParam["VIN"].ToString()) + ")");
                else if (!dicParam["VIN"].Contains(",") && dicParam["VIN"].ToString().Length == 17)
                {
                    // A single value of exactly 17 characters is matched by equality through a
                    // bound parameter.
                    sqlQuery.Sql("VIN", "AND A.VIN = @VIN/*VIN*/", DbDataType.VARCHAR);
                }
                else
                {
                    // Any other single value is a substring search with quotes doubled. For
                    // example, ABC becomes INSTR(A.VIN,'ABC')>0.
                    sqlQuery.Sql("AND INSTR(A.VIN,'" + dicParam["VIN"].ToString().Replace("'", "''") + "')>0");
                }
            }
            if (dicParam.ContainsKey("CAR_ASSIGN_TYPE") && !string.IsNullOrEmpty(dicParam["CAR_ASSIGN_TYPE"]))
            {
                sqlQuery.Sql(" AND A.CAR_ASSIGN_TYPE IN (" + ToInList(dicParam["CAR_ASSIGN_TYPE"]) + ")");// 分配类型
            }
            // 分配方式  1=自动分配 2=按员工分配 
            if (dicParam.ContainsKey("ASSIGN_MODE") && !string.IsNullOrEmpty(dicParam["ASSIGN_MODE"]))
            {
                // When no employee name is found for ASSIGN_EMP_ID (null is read as 0), the stored
                // ASSIGN_MODE is compared. When a name is found, the line counts as mode 2.
                sqlQuery.Sql("ASSIGN_MODE", " AND DECODE(CYVATRA.F_CYVATRA_GET_EMPNAME_BY_EMPID(NVL(A.ASSIGN_EMP_ID, 0)),null,A.ASSIGN_MODE,'2')=@ASSIGN_MODE", DbDataType.VARCHAR);
            }
            // The whole dicParam is handed to QueryPage, which supplies the values for the @
            // placeholders added above.
            return sqlQuery.QueryPage(dicParam);
        }

        /// <summary>
        /// Splits on commas, trims each part, removes one pair of surrounding single quotes,
        /// doubles any quotes left and rewraps the part. For example, 1, '2',a'b becomes
        /// '1','2','a''b'. An empty part such as the middle of a,,b becomes '', and a lone ' stays
        /// unstripped and becomes ''''.
        /// </summary>
        private static string ToInList(string value)
        {
            return string.Join(",", value.Split(',')
                .Select(v => v.Trim())
                .Select(v => v.Length >= 2 && v.StartsWith("'") && v.EndsWith("'") ? v.Substring(1, v.Length - 2) : v)
                .Select(v => "'" + v.Replace("'", "''") + "'")
                .ToArray());
        }
        #endregion
    }
}
