/*
 * Builds and runs a paged query over purchase-order detail rows, each joined to its order header,
 * vehicle configuration, dealer organisation and optional VIN-display and car-store records.
 * QueryPurchaseOrderPageData starts from one fixed SELECT and appends one filter for each search
 * key the caller supplies, then an ORDER BY, and passes the same dicParam to QueryPage.
 * Multi-value keys go through AppendInValues, which writes one generated parameter per value back
 * into dicParam so the later QueryPage call has every value to bind. When no DLR_ID is supplied,
 * the dealer scope comes from a DCommonRule lookup for USER_ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 采购单查询
    /// </summary>
    public partial class DPurchaseOrder
    {
        /// <summary>
        /// 采购单查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryPurchaseOrderPageData(
            IDictionary<string, string> dicParam)
        {
            //创建查询对象
            SqlQueryParser query = new SqlQueryParser();
            #region 查询部分

            // A is the detail row and B its header. L and CS are outer joins, so rows still appear
            // without a display switch or store record. VIN is blanked until OUT_CONFIRIM_DATE is
            // set if either L.DISPLAY_BEFORE_PAY is '0', or L.DISPLAY_BEFORE_STORE is '0' and
            // PV_INSTORE_DATE is null. SEND_SH and TO_CAR_CONFIG_CODE show only when ASSIGN_DATE
            // is set and the status is not 'Z' and at least 600. DLRPURPRICE is product price
            // minus config price, null taken as 0: 100000 and 5000 give 95000, with TOTAL_PRICE
            // 100000 × PUR_QTY. Oracle treats '' as NULL, so a 'Z' row with no END_CAUSE shows the
            // VE0074 status name.
            query.Sql(@"SELECT A.PUR_ORDER_D_ID, /*整车采购单明细ID*/
                                   B.PUR_ORDER_ID, /*采购单ID*/
                                   VP.CAR_BRAND_CN, /*品牌名称*/
                                   A.CAR_BRAND_CODE, /*品牌编码*/
                                   VD.AREA_NAME, /*地区名称*/
                                   VD.BIG_AREA_NAME, /*大区名称*/
                                   VD.SMALL_AREA_NAME, /*小区名称*/
                                   VD.PROVINCE_NAME, /*省份名称*/
                                   VD.CITY_NAME, /*城市名称*/
                                   VD.DLR_ID,
                                   VD.DLR_SHORT_NAME, /*专营店简称*/
                                   B.PURCHASE_ORDER_TYPE_ID, /*采购单类型ID*/
                                   (SELECT OT.ORDER_TYPE_NAME
                                      FROM T_VE_DB_ORDER_TYPE OT
                                     WHERE OT.ORDER_TYPE_ID = B.PURCHASE_ORDER_TYPE_ID) ORDER_TYPE_NAME, /*采购单类型*/
                                   B.PUR_ORDER_CODE, /*采购单编号*/
                                   A.PUR_ORDER_D_CODE, /*采购单明细单号*/
                                   TO_CHAR(B.PUR_DATE,'YYYY-MM-DD HH24:MI:SS') PUR_DATE, /*采购日期*/
                                   B.CASH_TYPE_ID, /*资金类型ID*/
                                   (SELECT PT.PURCASH_TYPE_NAME
                                      FROM T_VE_DB_PURCASH_TYPE PT
                                     WHERE PT.PURCASH_TYPE_ID = B.CASH_TYPE_ID) PURCASH_TYPE_NAME, /*资金类型*/
                                   (SELECT PT.PURCASH_TYPE_NAME
                                      FROM T_VE_DB_PURCASH_TYPE PT
                                     WHERE PT.PURCASH_TYPE_ID = A.DEDUCT_CASH_TYPE_ID) DEDUCT_PUR_TYPE_NAME, /*扣款现金账户*/
                                   (SELECT PT.FUND_GROUP
                                      FROM T_VE_DB_PURCASH_TYPE PT
                                     WHERE PT.PURCASH_TYPE_ID = A.DEDUCT_CASH_TYPE_ID) FUND_GROUP,/*扣款现金账户为DNAF和融资类型*/
                                   DECODE(A.MAKE_CASH_TYPE_ID,
                       '3',
                       (SELECT PT.PURCASH_TYPE_NAME
                          FROM T_VE_BU_DLR_USABLE_AMOUNT_SNAP SAA,
                               T_VE_DB_PURCASH_TYPE           PT
                         WHERE PT.PURCASH_TYPE_ID = SAA.PRE_DEDUCT_CASH_TYPE
                           AND SAA.PUR_ORDER_D_ID = A.PUR_ORDER_D_ID
                           AND ROWNUM <= 1),
                       '') DFDLC_PURCASH_TYPE_NAME,
                                   B.PUR_STATUS, /*采购单状态*/
                                   F_DB_GETLOOKVALUE('VE0074', B.PUR_STATUS, '') PUR_STATUS_NAME, /*采购单状态名*/
                                   A.PUR_STATUS PUR_STATUS_DETAIL, /*明细采购单状态*/
                                   DECODE(A.PUR_STATUS,
                                          'Z',
                                          DECODE(A.END_CAUSE,
                                                 '',
                                                 F_DB_GETLOOKVALUE('VE0074', A.PUR_STATUS, ''),
                                                 F_DB_GETLOOKVALUE('VE0096', A.END_CAUSE, '')),
                                          F_DB_GETLOOKVALUE('VE0074', A.PUR_STATUS, '')) PUR_STATUS_DNAME, /*明细采购单状态名*/
                                   VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                                   VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                                   VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                   VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                   VP.CAR_CONFIG_CODE, /*18位码*/
                                   VP.CAR_COLOR_NAMECODE CAR_COLOR, /* 车身颜色名称&编码*/
                                   A.CAR_COLOR_PRICE, /*车身颜色价*/
                                   VP.CAR_INCOLOR_NAMECODE CAR_INCOLOR, /*内饰色名称&编码*/
                                   A.CAR_INCOLOR_PRICE, /*内饰颜色价*/
                                   (CASE
                                     WHEN A.OUT_CONFIRIM_DATE IS NULL AND
                                          ( L.DISPLAY_BEFORE_PAY = '0' OR
                                          (L.DISPLAY_BEFORE_STORE = '0' AND
                                          A.PV_INSTORE_DATE IS NULL)) THEN
                                      ''
                                     ELSE
                                      A.VIN
                                   END) AS VIN, /*VIN*/
                                   A.WL_STATUS WL_STATUS_DETAIL, /*明细物流状态*/
                                   F_DB_GETLOOKVALUE('VE0047', A.WL_STATUS, '') WL_STATUS_DNAME, /*物流状态名*/
                                   DECODE(A.IS_ONLINE_ASSIGN, '1', '是', '2', '是', '否') ONLINE_ASSIGN, /*是否参与在线分配名 */
                                   DECODE(A.IS_TWO_ASSING, '1', '是', '否') TWO_ASSING, /*是否参与NO2分配名*/
                                   -- VP.DLRPURPRICE,
                                   --VP.SUBSIDY,
                                   NVL(A.CAR_PRODUCT_PRICE, 0) - NVL(A.CAR_CONFIG_PRICE, 0) DLRPURPRICE,
                                   A.CAR_CONFIG_PRICE SUBSIDY,
                                   -- NVL(VP.DLRPURPRICE - VP.SUBSIDY, 0) CAR_PRODUCT_PRICE, /* 车辆单价*/
                                   NVL(A.CAR_PRODUCT_PRICE, 0) CAR_PRODUCT_PRICE, /* 车辆单价*/
                                   A.PUR_QTY, /*采购数量*/
                                   -- NVL(VP.DLRPURPRICE - VP.SUBSIDY, 0) * A.PUR_QTY TOTAL_PRICE, /* 总价*/
                                   NVL(A.CAR_PRODUCT_PRICE, 0) * A.PUR_QTY TOTAL_PRICE, /* 总价*/
                                   -- VP.CAR_PUSH, /*排量*/
                                   VP.CAR_PUSH,
                                   F_DB_GETLOOKVALUE('VE0079', B.DELIVER_MODE_ID, '') DELIVER_MODE, /*送货方式*/
                                    case
                                     when a.assign_date is not null and a.pur_status<>'Z' and a.pur_status>=600 then
                                      DECODE(A.SEND_SH_ID,
                                             '0',
                                             '可发车仓库',
                                             (SELECT SH.CAR_HOUSE_NAME
                                                FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                               WHERE SH.CAR_STOCK_HOUSE_ID = A.SEND_SH_ID))
                                     else
                                      ''
                                   end SEND_SH, /*发车仓库*/
                                   DECODE(A.SEND_SH_ID,
                                          '0',
                                          '可发车仓库',
                                          (SELECT SH.CAR_HOUSE_NAME
                                             FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                            WHERE SH.CAR_STOCK_HOUSE_ID = A.SEND_SH_ID)) INTENT_SEND_SH, /*意向发车仓库*/
                                   (SELECT SH.CAR_HOUSE_NAME
                                      FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                     WHERE SH.ANSWER_CODE = A.OLD_RECEIVE_SH_ID AND SH.IS_ENABLE='1') OLD_RECEIVE_SH, /*原搬入地*/
                                   (SELECT SH.CAR_HOUSE_NAME
                                      FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                     WHERE SH.ANSWER_CODE = A.RECEIVE_SH_ID AND SH.IS_ENABLE='1') RECEIVE_SH, /*搬入地*/
                                   A.RECEIVE_SH_ID, /*搬入地ID*/
                                   A.DESTINATION_STATUS, /*搬入地变更状态*/
                                   F_DB_GETLOOKVALUE('VE0048', A.DESTINATION_STATUS, '') DESTINATION_STATUS_NAME,
                                   TO_CHAR(B.CONFIR_DATE,'YYYY-MM-DD HH24:MI:SS') CONFIR_DATE, /*确认时间*/
                                   TO_CHAR(A.WAIT_ASSIGN_TIME,'YYYY-MM-DD HH24:MI:SS') WAIT_ASSIGN_TIME, /*进入分配池时间*/
                                   TO_CHAR(A.FREEZE_TIME,'YYYY-MM-DD HH24:MI:SS') FREEZE_TIME, /*冻结时间*/
                                   A.BAIL,/*冻结金额*/
                                   TO_CHAR(A.ASSIGN_DATE,'YYYY-MM-DD HH24:MI:SS') ASSIGN_DATE,  /*分配时间*/
                                   A.ASSIGN_NO, /*车辆分配号*/
                                   /*(SELECT CC.CAR_CONFIG_CODE
                                    FROM T_MDM_VE_CAR_CONFIG CC
                                    WHERE CC.CAR_CONFIG_ID = A.SOURCE_CAR_CONFIG_ID) SOURCE_CAR_CONFIG_CODE, /*原车型配置*/
                                     CASE 
                                           when a.assign_date is not null and a.pur_status<>'Z' and a.pur_status>=600
                                           THEN 
                                           (SELECT GG.SMALL_CAR_TYPE_CODE FROM V_VE_BASE_CARTYPECONFIG_MV GG WHERE GG.CAR_CONFIG_ID=A.CAR_CONFIG_ID )  
                                           ELSE
                                           ''
                                           END TO_CAR_CONFIG_CODE,/*分配到车型*/
                                   A.SOURCE_VIN, /*原VIN码*/
                                   F_DB_GETLOOKVALUE('VE0005', A.CAR_ASSIGN_TYPE, '') ASSIGN_TYPE_NAME, /*分配类型名*/
                                   TO_CHAR(CS.DLR_CHECK_DATE,'YYYY-MM-DD HH24:MI:SS')  DLR_CHECK_DATE,/*东风DLC确认时间*/
                                   TO_CHAR(A.OUT_CONFIRIM_DATE,'YYYY-MM-DD HH24:MI:SS')  OUT_CONFIRIM_DATE,/*出货确认指示时间*/
                                   A.CHECK_INSTOCK_DATE, /*验收入库时间*/
                                   DECODE(A.PUR_STATUS, 'Z', TO_CHAR(A.LAST_UPDATED_DATE,'YYYY-MM-DD HH24:MI:SS')) PV_REJECT_DATE_D, /*PV驳回时间*/
                                   A.END_CAUSE, /*结案原因*/
                                   F_DB_GETLOOKVALUE('VE0096', A.END_CAUSE, '') END_CAUSE_NAME, /*结案原因名*/
                                   TO_CHAR(A.CANCEL_DATE,'YYYY-MM-DD HH24:MI:SS')  CANCEL_DATE,/*配车解除日期*/
                                   TO_CHAR(CS.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') FIRST_IN_HOSTSTOCK_DATE, /*PV入库日期*/
                                   A.LINK_ORDER_ID, /*关联单据ID*/
                                   TO_CHAR(A.FIRST_LOGISTICS_TIME,'YYYY-MM-DD HH24:MI:SS') FIRST_LOGISTICS_TIME, /*首次物流执行计划时间*/
                                   TO_CHAR(A.FIRST_DELIVERY_TIME,'YYYY-MM-DD HH24:MI:SS') FIRST_DELIVERY_TIME,  /*首次送车通知时间*/
                                   TO_CHAR(A.FIRST_OUT_STOCK_TIME,'YYYY-MM-DD HH24:MI:SS') FIRST_OUT_STOCK_TIME,/*首次出库时间*/
                                   TO_CHAR(A.FIRST_OUT_DOOR_TIME,'YYYY-MM-DD HH24:MI:SS') FIRST_OUT_DOOR_TIME,/*首次出门时间*/
                                   TO_CHAR(A.LAST_LOGISTICS_TIME,'YYYY-MM-DD HH24:MI:SS') LAST_LOGISTICS_TIME,/*最后物流执行计划时间*/
                                   TO_CHAR(A.LAST_DELIVERY_TIME,'YYYY-MM-DD HH24:MI:SS') LAST_DELIVERY_TIME, /*最后送车通知时间*/
                                   TO_CHAR(A.LAST_OUT_STOCK_TIME,'YYYY-MM-DD HH24:MI:SS') LAST_OUT_STOCK_TIME,/*最后出库时间*/
                                   TO_CHAR(A.LAST_OUT_DOOR_TIME,'YYYY-MM-DD HH24:MI:SS') LAST_OUT_DOOR_TIME,/*最后出门时间*/
                                   A.LOGISTICS_PLACE, /*物流配送地*/
                                   DECODE(B.OCF_FLAG, '1', '是', '') OCF_FLAG_NAME, /*OCF标示名称*/
                                   TO_CHAR(A.FREE_DUE_DATE,'YYYY-MM-DD HH24:MI:SS') FREE_DUE_DATE,/*免息到期日期*/
                                   A.IS_PAY, /*是否还款*/
                                   NVL(TO_CHAR(CS.FIRST_PRE_INSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS'), (SELECT TO_CHAR(OOM.ASSIGN_DATE, 'yyyy-mm-dd')
                                   FROM VE.T_VE_DB_OCF_ORDER_M OOM
                                  WHERE OOM.PUR_ORDER_D_ID = A.PUR_ORDER_D_ID
                                    AND ROWNUM <= 1 )) FIRST_PRE_INSTOCK_DATE, /*受入预定日*/
                                   DECODE(B.CASH_TYPE_ID,
                                          '8',
                                          DECODE(A.IS_PAY, '1', '已还款', '未还款'),
                                          '') IS_PAYNAME,
                                   TO_CHAR(A.REPAYMENT_DATE,'YYYY-MM-DD HH24:MI:SS') REPAYMENT_DATE,  /*还款日期*/
                                   A.IS_CERT, /*是否合格证*/
                                   DECODE(B.CASH_TYPE_ID,
                                          '8',
                                          DECODE(A.IS_CERT, '1', '已发', '未发'),
                                          '') IS_CERT_NAME,
                                   TO_CHAR(A.QUALIFIED_CERT_DATE,'YYYY-MM-DD HH24:MI:SS') QUALIFIED_CERT_DATE,  /*合格证日期*/
                                   A.FREE_BOARD_BATCH, /*配版ID*/
                                   A.REPAY_TYPE, /*还款方式：值列表：VE0191*/
                                   F_DB_GETLOOKVALUE('VE0191', A.REPAY_TYPE, '') REPAY_TYPE_NAME, /*还款方式名*/
                                   DECODE(A.DNAF_REPAY_FLAG, '1', '是', '0', '否', '') DNAF_REPAY_FLAG_NAME, /*是否DNAF还款名*/
                                   TO_CHAR(A.DNAF_REPAY_TIME,'YYYY-MM-DD HH24:MI:SS') DNAF_REPAY_TIME, /*DNAF还款确认日期*/
                                   A.OCF_ORDER_NO,
                                    (SELECT CC.CAR_CONFIG_CODE
                                                 FROM T_MDM_VE_CAR_CONFIG CC
                                                WHERE CC.CAR_CONFIG_ID = A.SOURCE_CAR_CONFIG_ID
                                                  AND CC.IS_ENABLE = '1') SOURCE_CAR_CONFIG_CODE,
                                   A.SOURCE_PUR_ORDER_CODE,
                                   A.SOURCE_PRE_OFF_DATE,
                                   TO_CHAR(A.FREE_BOARD_DATE,'YYYY-MM-DD HH24:MI:SS') FREE_BOARD_DATE,
                                   A.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_DETAIL, /*明细并发控制字段*/
                                   B.UPDATE_CONTROL_ID /*并发控制字段*/
                              FROM T_VE_BU_PUR_ORDER_D          A,
                                   T_VE_BU_PUR_ORDER            B,
                                   v_ve_base_cartypeconfigcolor vp,
                                   MV_CYVATRA_DLR_ORG_VE               VD,
                                   T_VE_DB_VIN_DISPLAY_SWITCH L,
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
                               AND A.CAR_BRAND_CODE=L.CAR_BRAND_CODE(+)
                               AND A.DLR_ID=L.DLR_ID(+)
                              AND A.VIN = CS.VIN(+)");



            // Keyed fragments like this one bind the value stored in dicParam under the same key
            // name as @PUR_ORDER_D_ID.
            query.Sql("PUR_ORDER_D_ID", "   AND A.PUR_ORDER_D_ID = @PUR_ORDER_D_ID", DbDataType.VarChar);

            // NVL maps a null OCF_TYPE to 0, so an OCF_TYPE value of 0 also matches rows that have
            // no OCF type.
            query.Sql("OCF_TYPE", "  AND NVL(A.OCF_TYPE,0) = @OCF_TYPE", DbDataType.VarChar);

            // The non-empty check matters here because AppendInValues would turn an empty string
            // into a single NULL item, which no row can match.
            if (dicParam.ContainsKey("PURCHASE_ORDER_TYPE_ID") && !string.IsNullOrEmpty(dicParam["PURCHASE_ORDER_TYPE_ID"]))
            {
                query.Sql("  AND B.PURCHASE_ORDER_TYPE_ID  IN (");
                // For a value of "1,3", this emits @IN000_PURCHASE_ORDER_TYPE_ID,
                // @IN001_PURCHASE_ORDER_TYPE_ID inside the parentheses.
                AppendInValues(query, dicParam, "PURCHASE_ORDER_TYPE_ID", "PURCHASE_ORDER_TYPE_ID");
                query.Sql(")");
            }
            if (dicParam.ContainsKey("CASH_TYPE_ID") && !string.IsNullOrEmpty(dicParam["CASH_TYPE_ID"]))
            {
                query.Sql(" AND B.CASH_TYPE_ID IN (");
                AppendInValues(query, dicParam, "CASH_TYPE_ID", "CASH_TYPE_ID");
                query.Sql(")");
            }

            // The PUR_STATUS list is matched against either the detail status or the close reason,
            // so one selection can pick both status codes and END_CAUSE codes.
            if (dicParam.ContainsKey("PUR_STATUS") && !string.IsNullOrEmpty(dicParam["PUR_STATUS"]))
            {
                query.Sql("  AND (A.PUR_STATUS IN ( ");
                AppendInValues(query, dicParam, "PUR_STATUS", "PUR_STATUS");
                query.Sql(")  OR A.END_CAUSE IN (");
                // The tag differs from the previous call so the second set of generated keys
                // (IN000_END_CAUSE, …) does not overwrite the first set (IN000_PUR_STATUS, …) in
                // dicParam.
                AppendInValues(query, dicParam, "PUR_STATUS", "END_CAUSE");
                query.Sql(")) ");
            }

            if (dicParam.ContainsKey("WL_STATUS") && !string.IsNullOrEmpty(dicParam["WL_STATUS"]))
            {
                query.Sql(" AND A.WL_STATUS IN (");
                AppendInValues(query, dicParam, "WL_STATUS", "WL_STATUS");
                query.Sql(")");
            }

            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                // The helper's output is appended as it stands, in the same place as the other AND
                // clauses, so it carries its own leading AND.
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"].ToString(), "A.SOURCE_CAR_CONFIG_ID",600));
            }

            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                query.Sql("  AND A.SOURCE_CAR_COLOR_ID IN (");
                AppendInValues(query, dicParam, "CAR_COLOR_ID", "CAR_COLOR_ID");
                query.Sql(")");
            }


            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                query.Sql(" AND A.SOURCE_CAR_INCOLOR_ID IN  (");
                AppendInValues(query, dicParam, "CAR_INCOLOR_ID", "CAR_INCOLOR_ID");
                query.Sql(")");
            }

            //平台下级
            //查询平台所对应的的经销商
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                query.Sql(" AND (");
                // Removing "AND" from the helper output lets the DLR_ID and DELIVERY_DLR_ID
                // conditions sit inside one parenthesised OR. A row matches if the chosen dealers
                // either own it or take delivery of it.
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "A.DLR_ID", 600).Replace("AND"," "));
                query.Sql(" OR ");
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "A.DELIVERY_DLR_ID", 600).Replace("AND", " "));
                query.Sql(" ) ");
            }
            else
            {
                // The dealer scope comes from the user's account, and dicParam is expected to
                // contain USER_ID whenever DLR_ID is absent or empty.
                IDictionary<string, string> dictionary = new Dictionary<string, string>(); //非平台下级
                dictionary["USER_ID"] = dicParam["USER_ID"];//平台账号
                DCommonRule dcommonrule = new DCommonRule();
                // The returned string is fed to the same condition helper as a caller-supplied
                // DLR_ID, so it is used in the same format.
                string userId = dcommonrule.QueryUserDealer(dictionary);
                // An empty lookup result skips the OR wrapping, and the helper gets the empty
                // string as its value list.
                if (string.IsNullOrEmpty(userId))
                {
                    query.Sql(StringHelper.GetQueryConditionUseOr(userId, "A.DLR_ID", 600));
                }
                else
                {
                    // This mirrors the DLR_ID branch above, using the looked-up dealers for both
                    // the owning-dealer and delivering-dealer columns.
                    query.Sql(" AND (");
                    query.Sql(StringHelper.GetQueryConditionUseOr(userId, "A.DLR_ID",600).Replace("AND", " "));
                    query.Sql(" OR ");
                    query.Sql(StringHelper.GetQueryConditionUseOr(userId, "A.DELIVERY_DLR_ID", 600).Replace("AND", " "));
                    query.Sql(" ) ");//非平台权限
                }
            }
            // A comma in PUR_ORDER_CODE switches from a fuzzy search on one code to an exact match
            // on a list of codes.
            if (dicParam.ContainsKey("PUR_ORDER_CODE") && !string.IsNullOrEmpty(dicParam["PUR_ORDER_CODE"].ToString()))
            {
                //CODE多值查询
                String[] codes = dicParam["PUR_ORDER_CODE"].ToString().Split(',');
                if (codes.Length > 1)
                {
                    // The codes are written into the SQL text, not bound. Each single quote is
                    // doubled, and each comma becomes ','. For example, "P1,P2" becomes IN
                    // ('P1','P2'). Spaces around commas are kept as part of the codes.
                    query.Sql("   AND B.PUR_ORDER_CODE IN ('" + dicParam["PUR_ORDER_CODE"].ToString().Replace("'", "''").Replace(",", "','") + "')");
                }
                else
                {
                    // With a single code, the value is matched with wildcards on both sides, so a
                    // part of an order number finds every code that contains it.
                    query.Like("PUR_ORDER_CODE", "   AND B.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE", PercentSignStyle.LeftAndRight);
                }
            }
            // This is an exact filter on the header ID, unlike the detail-ID filter above.
            query.Sql("PUR_ORDER_ID", "   AND B.PUR_ORDER_ID = @PUR_ORDER_ID", DbDataType.VarChar);
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                query.Sql(" AND A.CAR_BRAND_CODE IN  (");
                AppendInValues(query, dicParam, "CAR_BRAND_CODE", "CAR_BRAND_CODE");
                query.Sql(")");
            }

            // Each date range binds text in 'YYYY-MM-DD HH24:MI:SS' format, so callers must send
            // values that TO_DATE can parse with that mask.
            query.Sql("ORDER_DATE_START", "   AND B.PUR_DATE >= TO_DATE(@ORDER_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VarChar);
            // Adding 1 to an Oracle DATE adds one day, and the bound is strict. An end value at
            // midnight therefore admits everything up to midnight of the next day, so the whole
            // end day is included.
            query.Sql("ORDER_DATE_END", "   AND B.PUR_DATE < TO_DATE(@ORDER_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.VarChar);

            query.Sql("CONFIR_DATE_START", "   AND B.CONFIR_DATE >= TO_DATE(@CONFIR_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VarChar);
            // The key really is CONFIR_DATE_EDN, so callers must send the end of the confirm-date
            // range under that spelling.
            query.Sql("CONFIR_DATE_EDN", "   AND B.CONFIR_DATE < TO_DATE(@CONFIR_DATE_EDN, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.VarChar);

            // The freeze, out-confirm, assign, stock-transfer, PV in-store and acceptance ranges
            // below all follow the same pattern: an inclusive start, and an end extended by one
            // day.
            query.Sql("FREEZE_TIME_START", "   AND A.FREEZE_TIME >= TO_DATE(@FREEZE_TIME_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VarChar);
            query.Sql("FREEZE_TIME_END", "   AND A.FREEZE_TIME < TO_DATE(@FREEZE_TIME_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.VarChar);

            query.Sql("OUT_CONFIRIM_DATE_START", "   AND A.OUT_CONFIRIM_DATE >= TO_DATE(@OUT_CONFIRIM_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VarChar);
            query.Sql("OUT_CONFIRIM_DATE_END", "   AND A.OUT_CONFIRIM_DATE < TO_DATE(@OUT_CONFIRIM_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.VarChar);

            query.Sql("ASSIGN_DATE_START", "   AND A.ASSIGN_DATE >= TO_DATE(@ASSIGN_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VarChar);
            query.Sql("ASSIGN_DATE_END", "   AND A.ASSIGN_DATE < TO_DATE(@ASSIGN_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.VarChar);

            query.Sql("LAST_TRUN_IN_STOCK_TIME_START", "   AND A.LAST_TRUN_IN_STOCK_TIME >= TO_DATE(@LAST_TRUN_IN_STOCK_TIME_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VarChar);
            query.Sql("LAST_TRUN_IN_STOCK_TIME_END", "   AND A.LAST_TRUN_IN_STOCK_TIME < TO_DATE(@LAST_TRUN_IN_STOCK_TIME_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.VarChar);

            query.Sql("PV_INSTORE_DATE_START", "   AND A.PV_INSTORE_DATE >= TO_DATE(@PV_INSTORE_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VarChar);
            query.Sql("PV_INSTORE_DATE_END", "   AND A.PV_INSTORE_DATE < TO_DATE(@PV_INSTORE_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.VarChar);


            query.Sql("CHECK_INSTOCK_DATE_START", "   AND A.CHECK_INSTOCK_DATE >= TO_DATE(@CHECK_INSTOCK_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VarChar);
            query.Sql("CHECK_INSTOCK_DATE_END", "   AND A.CHECK_INSTOCK_DATE < TO_DATE(@CHECK_INSTOCK_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.VarChar);

            if (dicParam.ContainsKey("DEDUCT_CASH_TYPE_ID") && !string.IsNullOrEmpty(dicParam["DEDUCT_CASH_TYPE_ID"]))
            {
                // This fragment has no leading space, so it depends on the text appended before it
                // ending in whitespace or a closing parenthesis.
                query.Sql("AND A.DEDUCT_CASH_TYPE_ID IN (");
                AppendInValues(query, dicParam, "DEDUCT_CASH_TYPE_ID", "DEDUCT_CASH_TYPE_ID");
                query.Sql(")");
            }
            // ASSIGN_TYPE and CAR_ASSIGN_TYPE both filter A.CAR_ASSIGN_TYPE. If both keys are
            // sent, both IN lists apply, so only values present in both lists match.
            if (dicParam.ContainsKey("ASSIGN_TYPE") && !string.IsNullOrEmpty(dicParam["ASSIGN_TYPE"]))
            {
                query.Sql(" AND A.CAR_ASSIGN_TYPE IN (");
                AppendInValues(query, dicParam, "ASSIGN_TYPE", "ASSIGN_TYPE");
                query.Sql(")");
            }
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // A single VIN is 17 characters, so a longer value is taken as a comma-separated
                // list and matched exactly. A value of 17 characters or fewer is searched as a
                // fragment.
                if (dicParam["VIN"].Length > 17)
                {
                    query.Sql(" AND A.VIN IN (");
                    AppendInValues(query, dicParam, "VIN", "VIN");
                    query.Sql(")");
                }
                else
                {
                    // The wildcards on both sides let a partial VIN, such as its last six
                    // characters, find every detail row that contains it.
                    query.Like("VIN", "  AND   A.VIN   LIKE @VIN", PercentSignStyle.LeftAndRight);
                }
            }
            if (dicParam.ContainsKey("CAR_ASSIGN_TYPE") && !string.IsNullOrEmpty(dicParam["CAR_ASSIGN_TYPE"]))
            {
                query.Sql(" AND A.CAR_ASSIGN_TYPE IN (");
                AppendInValues(query, dicParam, "CAR_ASSIGN_TYPE", "CAR_ASSIGN_TYPE");
                query.Sql(")");
            }
            if (dicParam.ContainsKey("ASSIGN_MODE") && !string.IsNullOrEmpty(dicParam["ASSIGN_MODE"]))
            {
                // A row counts as assign mode '2' whenever the assigning employee ID (null taken
                // as 0) resolves to a name. Only rows without a resolvable name are compared on
                // their stored ASSIGN_MODE.
                query.Sql("ASSIGN_MODE", " AND DECODE(CYVATRA.F_CYVATRA_GET_EMPNAME_BY_EMPID(NVL(A.ASSIGN_EMP_ID, 0)),null,A.ASSIGN_MODE,'2')=@ASSIGN_MODE", DbDataType.VarChar);
            }
            // ORDER BY must be appended last because every fragment is concatenated in call order.
            // Any filter added below this line would land after the ORDER BY.
            query.Sql("  ORDER  BY A.PUR_ORDER_D_CODE  ASC");
            #endregion

            // dicParam now holds both the caller's values and the generated IN parameters, and
            // QueryPage runs the assembled SQL with it for the requested page.
            return query.QueryPage(dicParam);
        }

        /// <summary>
        /// 将逗号分隔的多值条件逐个作为绑定参数追加到IN列表中
        /// </summary>
        private static void AppendInValues(SqlQueryParser query, IDictionary<string, string> dicParam, string key, string tag)
        {
            // Values are split on every comma, so one item cannot itself contain a comma.
            string[] items = dicParam[key].Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                // Trimming lets "A, B" and "A,B" produce the same items.
                string item = items[i].Trim();
                // Quoted items are unwrapped so callers may send either 'X' or X. Doubled quotes
                // inside are reduced to one, so 'O''K' becomes O'K.
                if (item.Length >= 2 && item[0] == '\'' && item[item.Length - 1] == '\'')
                {
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                // Only the first item goes without a separator, which keeps the list valid: item0,
                // item1, item2.
                string separator = i > 0 ? ", " : string.Empty;
                // An empty item, as in "A,,B", becomes a literal NULL. This keeps the comma count
                // valid, but the NULL itself never matches a row in an IN list.
                if (item.Length == 0)
                {
                    query.Sql(separator + "NULL");
                }
                else
                {
                    // The index is zero-padded to three digits and the tag is appended. Index 2
                    // with tag CASH_TYPE_ID gives IN002_CASH_TYPE_ID. The tag keeps names unique
                    // across calls that share one query.
                    string name = "IN" + i.ToString("D3") + "_" + tag;
                    // Writing into dicParam changes the caller's dictionary. It is the same
                    // dictionary passed to QueryPage, which is how @name gets its value.
                    dicParam[name] = item;
                    // The name is passed as the key so this fragment binds the value just stored,
                    // while the separator stays part of the emitted SQL text.
                    query.Sql(name, separator + "@" + name, DbDataType.VarChar);
                }
            }
        }
    }
}
