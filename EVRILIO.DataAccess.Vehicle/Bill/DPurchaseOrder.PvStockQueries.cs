/*
 * Builds paged Oracle queries over purchase-order and dealer-stock tables for vehicle replacement.
 * QueryCanTurnedCar lists purchase-order detail lines whose car is in move state PM600 or HS088
 * while the detail status is 600, narrowed by optional filters and by dealer scope.
 * QueryPvStoreCar first calls IsSetDlrCashStroage to check a brand-level system parameter, and
 * copies stock-house IDs from QueryDLRCanAssginStock into dicParam. It then runs one of two nearly
 * identical stock queries; the second also joins the dealer cash-stock setup. Both list queries
 * build their SQL in a SqlQueryParser by appending fragments in order, put ORDER BY last, and pass
 * dicParam to QueryPage.
 */
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 采购单（订货整车）数据访问类
    /// </summary>
    public partial class DPurchaseOrder
    {
        /// <summary>
        /// 可转代用车车查询
        /// </summary>
        /// <param name="dicParam">查询参数</param>
        /// <returns>查询结果</returns>
        public IDictionary<string, object> QueryCanTurnedCar(IDictionary<string, string> dicParam)
        {
            // A new parser per call keeps fragments from one query out of the next. Each Sql call
            // appends text in call order, so the base SELECT must come first and ORDER BY last.
            SqlQueryParser sqlParser = new SqlQueryParser();

            // Returned rows are cars whose detail is still waiting for shipment confirmation. The
            // price column adds body, exterior colour and interior colour prices, for example
            // 100000 + 2000 + 500 = 102500. In Oracle, a null in any of the three makes the sum
            // null. M.DLR_ID = E.DLR_ID(+) is an outer join, so an order whose dealer has no
            // T_MDM_ORG_DLR row still appears, with DLR_NAME null. TURN repeats the WHERE test on
            // MOVE_STATE and PUR_STATUS, so every returned row has TURN = 1. The last condition
            // drops a line only when both cash-type columns equal '4'. With make '4' and deduct
            // '2' the line is kept; with both '4' it is dropped.
            sqlParser.Sql(
                    @"SELECT M.PUR_ORDER_ID /*采购单ID*/,
                                   d.CAR_PRICE +d.CAR_COLOR_PRICE  +d.CAR_INCOLOR_PRICE	 AS price ,
                                   M.PUR_ORDER_CODE /*采购单编号*/,
                                   M.DLR_ID /*专营店ID*/,
                                   E.DLR_SHORT_NAME AS DLR_NAME /*专营店名称*/,
                                   M.SUPPLY_ID /*供应商ID*/,
                                   M.PURCHASE_ORDER_TYPE_ID /*采购单类型ID*/,
                                   (SELECT OT.ORDER_TYPE_NAME
                                      FROM T_VE_DB_ORDER_TYPE OT
                                     WHERE OT.ORDER_TYPE_ID = M.PURCHASE_ORDER_TYPE_ID
                                       AND OT.IS_ENABLE = '1') AS PURORDER_TYPE_NAME /*采购单类型*/,
                                   M.CASH_TYPE_ID AS PURCASH_TYPE_ID /*资金类型ID*/,
                                   (SELECT PT.PURCASH_TYPE_NAME
                                      FROM T_VE_DB_PURCASH_TYPE PT
                                     WHERE PT.PURCASH_TYPE_ID = M.CASH_TYPE_ID
                                       AND PT.IS_ENABLE = '1') AS PURCASH_TYPE_NAME /*采购资金类型*/,
                                   M.DELIVER_MODE_ID /*送货方式ID*/,
                                   TO_CHAR(M.PUR_DATE, 'YYYY-MM-DD') AS CONFIRM_DATE /*采购日期*/,
                                   M.PUR_STATUS /*采购单状态*/,
                                   M.WL_STATUS /*物流状态*/,
                                   M.FI_STATUS /*财务状态*/,
                                   M.PRE_DELIVERY_DATE /*预计交车日期*/,
                                   M.CONFIR_EMP_ID /*确认人员*/,
                                   M.CONFIR_DATE /*确认时间*/,
                                   M.AUDIT_EMP_ID /*审核人员*/,
                                   M.AUDIT_DATE /*审核日期*/,
                                   M.MAKE_EMP_ID /*制单人员*/,
                                   M.PV_AUDIT_EMP_ID /*PV审核人员*/,
                                   M.PV_AUDITOR /*PV审核人*/,
                                   M.PV_REJECT_EMP_ID /*PV驳回人员*/,
                                   M.PV_REJECT_DATE /*PV驳回时间*/,
                                   M.SPECIAL_REASON /*特殊采购原因*/,
                                   M.CREATOR /*创建人*/,
                                   M.CREATED_DATE /*创建时间*/,
                                   M.MODIFIER /*最后更新人员*/,
                                   M.LAST_UPDATED_DATE /*最后更新时间*/,
                                   M.IS_ENABLE /*是否可用*/,
                                   M.SDP_USER_ID /*SDP用户ID*/,
                                   M.SDP_ORG_ID /*SDP组织ID*/,
                                   M.UPDATE_CONTROL_ID /*并发控制字段*/,
                                   M.OLD_CASH_TYPE_ID /*原资金类型ID*/,
                                   DECODE(M.OCF_FLAG, '1', '是', '否') AS IS_OCF,
                                   D.PUR_ORDER_D_ID /*整车采购单明细ID*/,
                                   D.PUR_ORDER_D_CODE /*采购单明细单号*/,
                                   D.PUR_QTY /*采购数量*/,
                                   D.CUST_ID /*客户ID*/,
                                   D.SEND_SH_ID /*发车仓库ID*/,
                                   (SELECT CSH.CAR_HOUSE_NAME
                                   FROM T_VE_DB_CAR_STOCK_HOUSE CSH WHERE CSH.CAR_STOCK_HOUSE_ID = D.SEND_SH_ID) AS SEND_SH_NAME,
                                   D.CAR_ID /*车籍ID*/,
                                   C.VIN /*VIN码*/,
                                   D.CAR_CONFIG_ID /*车型配置ID*/,
                                   B.CAR_BRAND_CODE /*车辆品牌CODE*/,
                                   B.CAR_BRAND_CN /*车辆品牌名称*/,
                                   B.CAR_SERIES_CNCODE,
                                   B.BASE_SERIES_CNCODE,
                                   B.CAR_COLOR_ID /*车身颜色ID*/,
                                   B.CAR_COLOR_CODE /*车身颜色编码*/,
                                   B.CAR_COLOR_NAME /*车身颜色名称*/,
                                   B.CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                   B.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                   B.CAR_INCOLOR_NAME /*内饰颜色名称*/,
                                   B.CAR_INCOLOR_CODE /*内饰颜色编码*/,
                                   B.CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                                   B.CAR_CONFIG_CODE /*车型配置CODE*/,
                                   B.SMALL_CAR_TYPE_CODE /*车型*/,
                                   B.SMALL_CAR_TYPE_CN,
 TO_CHAR(A.LAST_PRE_INSTOCK_DATE, 'YYYY-MM-DD HH24:MI:SS')  AS OFFLINE_PER_DATE /*受入预定日*/,
                                
                                   '车辆置换' AS IS_TURN,
                                   CASE
                                     WHEN A.MOVE_STATE IN ('PM600', 'HS088') AND D.PUR_STATUS = '600' THEN
                                      1
                                     ELSE
                                      0
                                   END AS TURN
                              FROM T_VE_BU_PUR_ORDER_D          D,
                                   T_VE_BU_PUR_ORDER            M,
                                   T_MDM_DLR_CAR                C,
                                   T_MDM_DLR_CAR_STORE          A,
                                   V_VE_BASE_CARTYPECONFIGCOLOR B,
                                   T_MDM_ORG_DLR                E
                             WHERE 1 = 1
                               AND D.PUR_ORDER_ID = M.PUR_ORDER_ID
                               AND D.CAR_ID = C.CAR_ID
                               AND C.CAR_ID = A.CAR_ID
                               AND C.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                               AND C.CAR_COLOR_ID = B.CAR_COLOR_ID
                               AND C.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
                               AND M.DLR_ID = E.DLR_ID(+)
                               AND A.MOVE_STATE IN ('PM600', 'HS088') /*未作出货确认指示[待出货确认],先分配再入库*/
                               AND D.PUR_STATUS = '600' /*等待出货确认指示*/
                               AND (D.MAKE_CASH_TYPE_ID<>'4' OR D.DEDUCT_CASH_TYPE_ID<>'4')
                              
                        ");

            //车型品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // The key passed with the fragment matches its @CAR_BRAND_CODE placeholder. The
                // brand is tested on the car record C, not on the view B.
                sqlParser.Sql("CAR_BRAND_CODE",
                    @"   AND C.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            }

            //采购单类型
            if (dicParam.ContainsKey("PURCHASE_ORDER_TYPE_ID") && !string.IsNullOrEmpty(dicParam["PURCHASE_ORDER_TYPE_ID"]))
            {
                // A comma-separated list of order-type IDs from the caller goes through
                // ToSafeInList and is placed inside an IN clause.
                sqlParser.Sql(
                    "   AND M.PURCHASE_ORDER_TYPE_ID IN (" + ToSafeInList(dicParam["PURCHASE_ORDER_TYPE_ID"].ToString()) + ")");
            }

            //专营店
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // When the caller names dealers, that list is the only dealer scope, and the
                // user's own dealers are not consulted.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "M.DLR_ID"));
            }
            else
            {
                //查询参数
                IDictionary<string, string> parameter = new Dictionary<string, string>();
                // With no DLR_ID given, USER_ID is read without a ContainsKey guard, so the caller
                // must supply it. A missing key throws from the dictionary indexer.
                parameter["USER_ID"] = dicParam["USER_ID"];

                //调用接口得到专营店
                DCommonRule comRule = new DCommonRule();
                // The dealer IDs come back as a string from DCommonRule and are turned into an OR
                // condition on M.DLR_ID, the same way as an explicit DLR_ID list.
                string dlrId = comRule.QueryUserDealer(parameter);

                // One of the two dealer branches always adds a dealer condition, so this query
                // never runs without dealer scope.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dlrId, "M.DLR_ID")); //专营店
            }            
            
            //采购日期 
            if (dicParam.ContainsKey("BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["BEGIN_DATE"]))
                sqlParser.Sql("BEGIN_DATE",
                    "   AND TO_CHAR(M.PUR_DATE,'YYYYMMDD')>=@BEGIN_DATE");

            // The purchase date is formatted as YYYYMMDD and compared as text, so BEGIN_DATE and
            // END_DATE must be eight-digit year-month-day strings. Only then does string order
            // match date order. Both bounds are inclusive, and either can be given alone.
            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
                sqlParser.Sql("END_DATE",
                    "   AND TO_CHAR(M.PUR_DATE,'YYYYMMDD')<=@END_DATE");


            // Matching on the VIN value is left to StringHelper.SplitJointWhereStr, which gets the
            // column, the raw input and the number 17.
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                sqlParser.Sql(StringHelper.SplitJointWhereStr("C.VIN", dicParam["VIN"], 17));
            }

            // The order-code filter uses the same helper, here with the two numbers 19 and 22.
            if (dicParam.ContainsKey("PUR_ORDER_CODE") && !string.IsNullOrEmpty(dicParam["PUR_ORDER_CODE"].ToString()))
            {
                // This tests the header code M.PUR_ORDER_CODE, not the detail code
                // D.PUR_ORDER_D_CODE that is also selected.
                sqlParser.Sql(StringHelper.SplitJointWhereStr("M.PUR_ORDER_CODE", dicParam["PUR_ORDER_CODE"], 19, 22));
            }

            //车系
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                // Configuration IDs are matched on the view B, which the base join already ties to
                // the car's own configuration.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"].ToString(),
                                                                  "B.CAR_CONFIG_ID"));
            }

            // A colour list turns into an IN clause on the view's exterior colour ID.
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
                sqlParser.Sql("   AND B.CAR_COLOR_ID IN (" + ToSafeInList(dicParam["CAR_COLOR_ID"]) + ")");

            // The interior colour list is handled the same way, on B.CAR_INCOLOR_ID.
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
                sqlParser.Sql("   AND B.CAR_INCOLOR_ID IN (" + ToSafeInList(dicParam["CAR_INCOLOR_ID"]) + ")");
            //如果提报的订单明细有没有开票占用自己，则不允许转代用车
            if (dicParam.ContainsKey("NO_DLC_DNAF") && dicParam["NO_DLC_DNAF"] == "TRUE")
            {
                // This runs only when NO_DLC_DNAF is exactly "TRUE"; the comparison is
                // case-sensitive, so "true" does not trigger it. It drops any detail line that has
                // a usable-amount snapshot row with PRE_DEDUCT_CASH_TYPE '4'.
                sqlParser.Sql(@"   AND NOT EXISTS (select 1 from T_VE_BU_DLR_USABLE_AMOUNT_SNAP S where S.PUR_ORDER_D_ID=D.PUR_ORDER_D_ID AND S.PRE_DEDUCT_CASH_TYPE='4') ");
            }

            // Ordering by the detail ID gives paging a fixed row order. Any fragment added after
            // this line would land after ORDER BY.
            sqlParser.Sql(
                     @" ORDER BY D.PUR_ORDER_D_ID
                        ");
            // The same dictionary supplies both the @ placeholder values and the paging input, and
            // the result comes back as a dictionary.
            return sqlParser.QueryPage(dicParam);
        }

        /// <summary>
        /// PV资源查询(取得当前库存集合)
        /// </summary>
        /// <param name="dicParam">查询参数</param>
        /// <returns>待生成出仓单采购单车辆信息集合</returns>
        public IDictionary<string, object> QueryPvStoreCar(IDictionary<string, string> dicParam)
        {
            // The chosen branch depends on a system parameter, and both branches share the same
            // stock filters. The cash-stock branch also requires a matching
            // T_VE_DB_STORE_CASH_DEALER row for the stock house and base series.
            SqlQueryParser sqlParser = new SqlQueryParser();

            //车厂指定b 是否走    专营店现金储备方式
            bool isSetDlrCashStroage = this.IsSetDlrCashStroage(dicParam);

            //获取专营店可分配库存集合
            DataTable dlrAssignTable = this.QueryDLRCanAssginStock(dicParam);
            // The quoted list is built here and then written into the caller's dictionary, so the
            // caller's dicParam changes after this call.
            string ids = string.Empty;

            // If the table is null or empty, CAR_STOCK_HOUSE_ID_LIST is left as the caller set it.
            // If the caller never set it, no stock-house list filter is applied.
            if (dlrAssignTable != null && dlrAssignTable.Rows.Count > 0)
            {
                // Each row adds one quoted ID and a trailing comma. Rows H1 and H2 give 'H1','H2',
                // after the last comma is trimmed below.
                foreach (DataRow dr in dlrAssignTable.Rows)
                {
                    ids = ids + "'" + dr["CAR_STOCK_HOUSE_ID"].ToString() + "'" + ",";

                }
                // This overwrites any CAR_STOCK_HOUSE_ID_LIST the caller passed. It is set before
                // the branch, so both queries below use it.
                dicParam["CAR_STOCK_HOUSE_ID_LIST"] = ids.TrimEnd(',');
            }


            // When the brand parameter is off, stock is chosen by the car-store flags alone, with
            // no cash-dealer join.
            if (!isSetDlrCashStroage)//如果没有走专营店现金方式
            {
                // Only cars in move state HS001 that are not discarded or assigned are listed.
                // None of the transfer, lease, PDI, over-stock or logistics limit flags may be
                // '1'. The quality state must be 'A' or null, and the host limit state must be 0,
                // 1 or 2. NVL makes a null flag count as 0, so cars with unset flags pass. Prices
                // come from V_VE_PRODUCE, joined on configuration, both colours and the stock's
                // DLR_ID.
                sqlParser.Sql(
                    @"SELECT M.VIN /*VIN*/,
                                    M.CAR_BRAND_CODE /*品牌编码*/,
                                    B.CAR_BRAND_CN /*品牌名称*/,
                                    M.CAR_ID /*车籍ID*/,
                                    M.UPDATE_CONTROL_ID AS CAR_UPDATE_CONTROL_ID /*并发控制字段*/,
                                    M.ETPT_CAR /*ETPT车*/,
                                    DECODE(M.ETPT_CAR, '1', 'ETPT车', '非ETPT车') AS ETPT_CAR_NAME, /*ETPT车名*/
                                    M.CAR_CONFIG_ID /*车型配置ID*/,
                                    B.CAR_COLOR_ID /*车身颜色ID*/,
                                    B.CAR_COLOR_CODE /*车身颜色编码*/,
                                    B.CAR_COLOR_NAME /*车身颜色名称*/,
                                    B.CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                    B.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                    B.CAR_INCOLOR_NAME /*内饰颜色名称*/,
                                    B.CAR_INCOLOR_CODE /*内饰颜色编码*/,
                                    B.CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                                    B.CAR_CONFIG_CODE /*车型配置CODE*/,
                                    B.SMALL_CAR_TYPE_CODE /*车型*/,
                                    B.CARRPRICE AS CAR_PRICE /*车身单价*/,
                                    B.DLRPURPRICE AS CAR_PRODUCT_PRICE /*车辆单价*/,
                                    B.COLORPRICE AS CAR_COLOR_PRICE /*车身颜色单价*/,
                                    B.INCOLORPRICE AS CAR_INCOLOR_PRICE /*内饰色单价*/,
                                    A.HOST_LIMIT_STATE, /*主机厂限制状态*/
                                    F_DB_GETLOOKVALUE('VE0213', A.HOST_LIMIT_STATE, '') AS HOST_LIMIT_STATE_NAME, /*主机厂限制状态名*/
                                    A.HOST_LIMITR_EASON_ID, /*主机厂限制原因ID*/
                                    (SELECT LE.LIMITR_EASON
                                        FROM T_VE_DB_LIMITR_EASON LE
                                        WHERE LE.LIMITR_EASON_ID = A.HOST_LIMITR_EASON_ID) AS LIMITR_EASON, /*主机厂限制原因*/
                                    A.CAR_STOCK_HOUSE_ID /*库存ID*/,
                                    (SELECT C.CAR_HOUSE_NAME
                                        FROM T_VE_DB_CAR_STOCK_HOUSE C
                                        WHERE C.CAR_STOCK_HOUSE_ID = A.CAR_STOCK_HOUSE_ID) AS CAR_HOUSE_NAME /*库存名称*/,
                                    A.AREA_ID,
                                    (SELECT AD.AREA_NAME
                                        FROM V_CYVATRA_VE_AREA_BRAND AD
                                        WHERE AD.AREA_ID = A.AREA_ID
                                        AND AD.CAR_BRAND_CODE = M.CAR_BRAND_CODE) AS AREA_NAME,  
                                    '车辆置换' AS IS_TURN,
                                    TO_CHAR(A.LAST_PRE_INSTOCK_DATE, 'YYYY-MM-DD HH24:MI:SS') AS PRE_DELIVERY_DATE, /*受入预定日*/
                                    TO_CHAR(A.LAST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') AS PV_IN_STOCK_DATE
                                FROM T_MDM_DLR_CAR         M,
                                    T_MDM_DLR_CAR_STORE   A,
                                    V_VE_PRODUCE          B
                                WHERE 1 = 1
                                AND M.CAR_ID = A.CAR_ID
                                AND A.MOVE_STATE = 'HS001'
                                    --AND M.ETPT_CAR IS NULL
                                AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                                AND B.CAR_COLOR_ID = M.CAR_COLOR_ID
                                AND B.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID
                                AND B.DLR_ID = A.DLR_ID
                                AND NVL(A.DISCARD_SET, 0) = '0'
                                AND NVL(A.SHIFT_OUT_STOCK_LIMIT, 0) <> '1' /*转库限制*/
                                AND NVL(A.LEASE_LIMIT, 0) <> '1' /*租借限制*/
                                AND NVL(A.PDI_LIMIT, 0) <> '1' /*PDI限制*/
                                AND NVL(A.OVER_STORE_LIMIT, 0) <> '1' /*超库存限制*/
                                AND NVL(A.LOGISTICS_LIMIT, 0) <> '1' /*物流限制*/
                                AND (A.HOST_QUALITY_STATE = 'A' OR A.HOST_QUALITY_STATE IS NULL)
                                AND NVL(A.HOST_LIMIT_STATE, 0) IN ('0','1','2')
                                AND NVL(A.ASSIGN_FLAG,0)='0'
                        ");

                //车型品牌
                sqlParser.Sql("CAR_BRAND_CODE", "   AND M.CAR_BRAND_CODE =  @CAR_BRAND_CODE ");

                //主机厂ID
                sqlParser.Sql("HOST_ID", "   AND A.DLR_ID =  @HOST_ID ");

                //车身颜色
                sqlParser.Sql("CAR_COLOR_ID", "   AND B.CAR_COLOR_ID =  @CAR_COLOR_ID ");

                //内饰颜色
                sqlParser.Sql("CAR_INCOLOR_ID", "   AND B.CAR_INCOLOR_ID =  @CAR_INCOLOR_ID ");

                //车型配置
                sqlParser.Sql("CAR_CONFIG_ID", "   AND M.CAR_CONFIG_ID =  @CAR_CONFIG_ID ");

                //区域条件用户控制
                if (dicParam.ContainsKey("AREA_ID") && dicParam["AREA_ID"].ToString().Length > 0)
                {
                    // An explicit area wins over the user's area set. NVL maps a null area to '1',
                    // so cars with no area match when AREA_ID is '1'.
                    sqlParser.Sql("AREA_ID", "  AND NVL(A.AREA_ID,'1')=@AREA_ID");
                }
                else
                {
                    // With no AREA_ID, a USER_ID limits cars to areas set for that user and the
                    // car's brand in T_VE_DB_ZONE_USER_SET. With neither key, no area condition is
                    // added.
                    if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"].ToString().Length > 0)
                    {
                        // This subquery is correlated on M.CAR_BRAND_CODE, so a user's areas only
                        // count for the brand they were set for.
                        sqlParser.Sql("USER_ID",
                            @" AND NVL(A.AREA_ID,'1') IN
                                            (SELECT ZU.AREA_ID
                                                FROM T_VE_DB_ZONE_USER_SET ZU
                                                WHERE ZU.CAR_BRAND_CODE = M.CAR_BRAND_CODE
                                                AND ZU.USER_ID=@USER_ID)");
                    }

                }
                //是否在线
                if (dicParam.ContainsKey("IF_ONLINE") && !string.IsNullOrEmpty(dicParam["IF_ONLINE"]))
                    sqlParser.Sql("IF_ONLINE", "   AND A.IF_ONLINE =  @IF_ONLINE ");

                //VIN码
                if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
                {
                    // The comma test needs a comma after the first character. "A,B" takes the IN
                    // path, while "ABC" or a value starting with a comma takes the LIKE path.
                    if (dicParam["VIN"].IndexOf(",") > 0)
                    {
                        // Several VINs give an exact-match IN list, with no pattern matching.
                        sqlParser.Sql("   AND M.VIN IN (" + ToSafeInList(dicParam["VIN"]) + ")");
                    }
                    else
                    {
                        // A single VIN goes through the parser's Like call, bound to @VIN.
                        sqlParser.Like("VIN", "   AND M.VIN LIKE @VIN ");
                    }
                }

                //出仓仓库
                if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID"]))
                    sqlParser.Sql("   AND A.CAR_STOCK_HOUSE_ID IN (" + ToSafeInList(dicParam["CAR_STOCK_HOUSE_ID"]) + ")");

                //ETPT车
                if (dicParam.ContainsKey("ETPT_CAR") && !string.IsNullOrEmpty(dicParam["ETPT_CAR"]))
                    sqlParser.Sql("ETPT_CAR", "   AND NVL(M.ETPT_CAR,0) =  @ETPT_CAR ");

                //车系
                if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "M.CAR_CONFIG_ID"));//车系

                //出仓仓库
                if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID_LIST"]))
                    sqlParser.Sql("   AND A.CAR_STOCK_HOUSE_ID IN (" + ToSafeInList(dicParam["CAR_STOCK_HOUSE_ID_LIST"]) + ")");




                // CUSTOM_CONDITION is appended as given, after all other filters and before ORDER
                // BY, so it has to be a complete fragment that starts with AND.
                if (dicParam.ContainsKey("CUSTOM_CONDITION") && !string.IsNullOrEmpty(dicParam["CUSTOM_CONDITION"]))
                {
                    // This text is not bound to any parameter; it becomes part of the SQL itself.
                    sqlParser.Sql(dicParam["CUSTOM_CONDITION"]);
                }
                // Rows sort by IF_ONLINE, then by OFFLINE_PER_DATE, both ascending.
                sqlParser.Sql(" order by a.if_online, A.OFFLINE_PER_DATE ");
            }
            else
            {
                // This is the cash-stock variant. It joins T_VE_DB_STORE_CASH_DEALER on stock
                // house and base series, and keeps only enabled setup rows. A car is listed only
                // if its stock house and series have a cash-dealer entry, on top of the same
                // car-store filters as the other branch.
                sqlParser.Sql(
                    @"SELECT M.VIN /*VIN*/,
                                   M.CAR_BRAND_CODE /*品牌编码*/,
                                   B.CAR_BRAND_CN /*品牌名称*/,
                                   M.CAR_ID /*车籍ID*/,
                                   M.UPDATE_CONTROL_ID AS CAR_UPDATE_CONTROL_ID /*并发控制字段*/,
                                   M.ETPT_CAR /*ETPT车*/,
                                   DECODE(M.ETPT_CAR, '1', 'ETPT车', '非ETPT车') AS ETPT_CAR_NAME, /*ETPT车名*/
                                   M.CAR_CONFIG_ID /*车型配置ID*/,
                                   B.CAR_COLOR_ID /*车身颜色ID*/,
                                   B.CAR_COLOR_CODE /*车身颜色编码*/,
                                   B.CAR_COLOR_NAME /*车身颜色名称*/,
                                   B.CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                   B.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                   B.CAR_INCOLOR_NAME /*内饰颜色名称*/,
                                   B.CAR_INCOLOR_CODE /*内饰颜色编码*/,
                                   B.CAR_INCOLOR_NAMECODE /*内饰色名称编码*/,
                                   B.CAR_CONFIG_CODE /*车型配置CODE*/,
                                   B.SMALL_CAR_TYPE_CODE /*车型*/,
                                   B.CARRPRICE AS CAR_PRICE /*车身单价*/,
                                   B.DLRPURPRICE AS CAR_PRODUCT_PRICE /*车辆单价*/,
                                   B.COLORPRICE AS CAR_COLOR_PRICE /*车身颜色单价*/,
                                   B.INCOLORPRICE AS CAR_INCOLOR_PRICE /*内饰色单价*/,
                                   A.HOST_LIMIT_STATE, /*主机厂限制状态*/
                                   F_DB_GETLOOKVALUE('VE0213', A.HOST_LIMIT_STATE, '') AS HOST_LIMIT_STATE_NAME, /*主机厂限制状态名*/
                                   A.HOST_LIMITR_EASON_ID, /*主机厂限制原因ID*/
                                   (SELECT LE.LIMITR_EASON
                                      FROM T_VE_DB_LIMITR_EASON LE
                                     WHERE LE.LIMITR_EASON_ID = A.HOST_LIMITR_EASON_ID) AS LIMITR_EASON, /*主机厂限制原因*/
                                   A.CAR_STOCK_HOUSE_ID /*库存ID*/,
                                   (SELECT C.CAR_HOUSE_NAME
                                      FROM T_VE_DB_CAR_STOCK_HOUSE C
                                     WHERE C.CAR_STOCK_HOUSE_ID = A.CAR_STOCK_HOUSE_ID) AS CAR_HOUSE_NAME /*库存名称*/,
                                   A.AREA_ID,
                                   (SELECT AD.AREA_NAME
                                        FROM V_CYVATRA_VE_AREA_BRAND AD
                                        WHERE AD.AREA_ID = A.AREA_ID
                                        AND AD.CAR_BRAND_CODE = M.CAR_BRAND_CODE) AS AREA_NAME, 
                                   '车辆置换' AS IS_TURN,
                                   TO_CHAR(A.LAST_PRE_INSTOCK_DATE, 'YYYY-MM-DD HH24:MI:SS') AS PRE_DELIVERY_DATE, /*受入预定日*/
                                   TO_CHAR(A.LAST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') AS PV_IN_STOCK_DATE
                              FROM T_MDM_DLR_CAR             M,
                                   T_MDM_DLR_CAR_STORE       A,
                                   V_VE_PRODUCE              B,
                                   T_VE_DB_STORE_CASH_DEALER SCD
                             WHERE 1 = 1
                               AND M.CAR_ID = A.CAR_ID
                               AND SCD.CAR_STOCK_HOUSE_ID = A.CAR_STOCK_HOUSE_ID
                               AND SCD.BASE_SERIES_ID = B.BASE_SERIES_ID
                               AND SCD.IS_ENABLE = '1'
                               AND A.MOVE_STATE = 'HS001'
                                  --AND M.ETPT_CAR IS NULL
                               AND B.CAR_CONFIG_ID = M.CAR_CONFIG_ID
                               AND B.CAR_COLOR_ID = M.CAR_COLOR_ID
                               AND B.CAR_INCOLOR_ID = M.CAR_INCOLOR_ID
                               AND B.DLR_ID = A.DLR_ID
                               AND NVL(A.DISCARD_SET, 0) = '0'
                               AND NVL(A.SHIFT_OUT_STOCK_LIMIT, 0) <> '1' /*转库限制*/
                               AND NVL(A.LEASE_LIMIT, 0) <> '1' /*租借限制*/
                               AND NVL(A.PDI_LIMIT, 0) <> '1' /*PDI限制*/
                               AND NVL(A.OVER_STORE_LIMIT, 0) <> '1' /*超库存限制*/
                               AND NVL(A.LOGISTICS_LIMIT, 0) <> '1' /*物流限制*/
                               AND (A.HOST_QUALITY_STATE = 'A' OR A.HOST_QUALITY_STATE IS NULL)
                               AND NVL(A.HOST_LIMIT_STATE, 0) IN ('0','1','2')
                               AND NVL(A.ASSIGN_FLAG,0)='0'
                        ");

                //指定专营店
                sqlParser.Sql("DLR_ID", "   AND SCD.DLR_ID= @DLR_ID");//告诉SCD 专营店ID 必须入参

                //指定资金类型ID
                sqlParser.Sql("PURCASH_TYPE_ID", "   AND SCD.PURCASH_TYPE_ID= @PURCASH_TYPE_ID");


                //车型品牌
                sqlParser.Sql("CAR_BRAND_CODE", "   AND M.CAR_BRAND_CODE =  @CAR_BRAND_CODE    ");

                //主机厂ID
                sqlParser.Sql("HOST_ID", "   AND A.DLR_ID =  @HOST_ID ");

                //车身颜色
                sqlParser.Sql("CAR_COLOR_ID", "   AND B.CAR_COLOR_ID =  @CAR_COLOR_ID ");

                //内饰颜色
                sqlParser.Sql("CAR_INCOLOR_ID", "   AND B.CAR_INCOLOR_ID =  @CAR_INCOLOR_ID ");

                //车型配置
                sqlParser.Sql("CAR_CONFIG_ID", "   AND M.CAR_CONFIG_ID =  @CAR_CONFIG_ID ");

                //区域条件用户控制
                if (dicParam.ContainsKey("AREA_ID") && dicParam["AREA_ID"].ToString().Length > 0)
                {
                    // Area handling matches the other branch: an explicit AREA_ID comes first, and
                    // a null area counts as '1'.
                    sqlParser.Sql("AREA_ID", "  AND NVL(A.AREA_ID,'1')=@AREA_ID");
                }
                else
                {
                    // The USER_ID area set applies only when AREA_ID is missing or empty.
                    if (dicParam.ContainsKey("USER_ID") && dicParam["USER_ID"].ToString().Length > 0)
                    {
                        // The subquery is correlated on the car's brand, as in the other branch.
                        sqlParser.Sql("USER_ID",
                            @" AND NVL(A.AREA_ID,'1') IN
                                            (SELECT ZU.AREA_ID
                                                FROM T_VE_DB_ZONE_USER_SET ZU
                                                WHERE ZU.CAR_BRAND_CODE = M.CAR_BRAND_CODE
                                                AND ZU.USER_ID=@USER_ID)");
                    }

                }

                //是否在线
                if (dicParam.ContainsKey("IF_ONLINE") && !string.IsNullOrEmpty(dicParam["IF_ONLINE"]))
                    sqlParser.Sql("IF_ONLINE", "   AND A.IF_ONLINE =  @IF_ONLINE ");

                //VIN码
                if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
                {
                    // The comma rule is the same as in the other branch: a comma after the first
                    // character selects an IN list.
                    if (dicParam["VIN"].IndexOf(",") > 0)
                    {
                        // A list of VINs is matched exactly through an IN clause.
                        sqlParser.Sql("   AND M.VIN IN (" + ToSafeInList(dicParam["VIN"]) + ")");
                    }
                    else
                    {
                        // A single VIN is matched with LIKE through the parser.
                        sqlParser.Like("VIN", "   AND M.VIN LIKE @VIN ");
                    }
                }

                //出仓仓库
                if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID"]))
                    sqlParser.Sql("   AND A.CAR_STOCK_HOUSE_ID IN (" + ToSafeInList(dicParam["CAR_STOCK_HOUSE_ID"]) + ")");

                //ETPT车
                if (dicParam.ContainsKey("ETPT_CAR") && !string.IsNullOrEmpty(dicParam["ETPT_CAR"]))
                    sqlParser.Sql("ETPT_CAR", "   AND NVL(M.ETPT_CAR,0) =  @ETPT_CAR ");

                //车系
                if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "M.CAR_CONFIG_ID"));//车系

                //出仓仓库
                if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID_LIST"]))
                    sqlParser.Sql("   AND A.CAR_STOCK_HOUSE_ID IN (" + ToSafeInList(dicParam["CAR_STOCK_HOUSE_ID_LIST"]) + ")");




                // The custom fragment is appended unchanged, and it must come before the ORDER BY
                // added next.
                if (dicParam.ContainsKey("CUSTOM_CONDITION") && !string.IsNullOrEmpty(dicParam["CUSTOM_CONDITION"]))
                {
                    // As in the other branch, this text is not parameter-bound.
                    sqlParser.Sql(dicParam["CUSTOM_CONDITION"]);
                }
                // The sort order is the same in both branches, so paging behaves the same
                // whichever query ran.
                sqlParser.Sql(" order by a.if_online, A.OFFLINE_PER_DATE ");
            }


            // The branch only decides what SQL text was built. Both branches are run and paged
            // here with the same dicParam.
            return sqlParser.QueryPage(dicParam);
        }


        /// <summary>
        /// 车厂指定b 是否走    专营店现金储备方式
        /// </summary>
        public bool IsSetDlrCashStroage(IDictionary<string, string> dicParam)
        {
            // Only the brand is copied into a new dictionary, so no other caller keys reach this
            // query's placeholders.
            IDictionary<string, string> dicDeduct = new Dictionary<string, string>();
            // CAR_BRAND_CODE is read without a ContainsKey guard, so callers, including
            // QueryPvStoreCar, must supply it. A missing key throws.
            dicDeduct["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
            // A fresh parser is used here so this lookup does not add to the caller's parser.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // This looks for an enabled SYS_VE_PV_00042 parameter whose value is '1'. A value of
            // '0' or a disabled row does not count.
            sqlParser.Sql(
                        @"SELECT * FROM  T_CYVATRA_SYS_INFO A 
                           WHERE A.PARAMETER_CODE='SYS_VE_PV_00042' 
                           AND A.PARAMETER_VALUE='1' 
                           AND A.IS_ENABLE='1'
                        ");
            // The brand condition ties the setting to one brand, so each brand is switched on
            // separately.
            sqlParser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            // Query is used instead of QueryPage, so the lookup returns a plain DataTable with no
            // paging.
            DataTable dlrBak = sqlParser.Query(dicDeduct);
            // The result defaults to false, so a brand with no matching row takes the non-cash
            // path.
            bool result = false;
            // One matching row is enough; duplicate rows give the same true result.
            if (dlrBak.Rows.Count > 0)
            {
                // True sends QueryPvStoreCar to the cash-dealer query, which filters on DLR_ID and
                // PURCASH_TYPE_ID through the SCD table.
                result = true;
            }
            // Only the row count matters here; the contents of the matching rows are not used.
            return result;
        }

    }
}
