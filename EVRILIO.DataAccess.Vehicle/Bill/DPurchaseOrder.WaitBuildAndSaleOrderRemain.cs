/*
 * Runs two read-only queries for the purchase-order data layer. Each builds its SQL by appending
 * fragments to a new SqlQueryParser and then executes it with the caller's parameter dictionary.
 * QueryWaitBuildPurOrderAll links imported purchase-order rows to the matching in-stock vehicle,
 * its warehouse, its product price row and the importing dealer. It keeps only stock that is
 * unassigned and free of restrictions. QueryDlrSaleOrderRemain lists deposit-paid sale order lines
 * that have no VIN yet and have not been turned into purchase orders, inside a transaction the
 * caller supplies. The two methods share no state, and list-valued entries are pasted into IN
 * clauses exactly as the caller passes them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Data;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// DPurchaseOrder DAL。
    /// </summary>
    public partial class DPurchaseOrder
    {
        /// <summary>
        /// 查询返回待生成采购单的列表【库存车】
        /// </summary>
        /// <param name="dicParam">参数集合：DLR_ID、USER_ID等</param>
        /// <returns>查询DataTable结果集</returns>
        public DataTable QueryWaitBuildPurOrderAll(IDictionary<string, string> dicParam)
        {
            // Builds one SELECT in a fixed order: the fixed joins and filters first, then optional
            // fragments chosen from dicParam. Every added fragment is ANDed onto the WHERE clause,
            // so each one can only narrow the result. The order matters because every fragment
            // continues the text that came before it.
            SqlQueryParser query = new SqlQueryParser();

            // Import rows qualify only when enabled, imported (IN_STATUS 1) and ready to build
            // (BUILD_STATUS 1). They are matched to stock by VIN, and the stock must be in move
            // state HS001. CAR_PRODUCT_PRICE treats a missing price or subsidy as 0: a price of
            // 150000 with a subsidy of 5000 gives 145000, and a null subsidy gives 150000.
            // DLR_STORE takes the ANSWER_CODE of an enabled default warehouse of the importing
            // dealer, and ROWNUM <= 1 keeps the scalar subquery to one row when several qualify.
            query.Sql(
            @"SELECT 0 IS_SELECTED,
                               A.PUR_ORDER_IN_ID, /*采购单导入ID */
                               A.PUR_ORDER_CODE, /*采购单编号 专营店编码(5位)+单据编码(BU)+时间戳(YYYYMMDD)+5位流水号(00001)*/
                               A.ORDER_TYPE_ID, /*采购单类型ID*/
                               A.DLR_SHORT_NAME, /*专营店简称*/
                                (SELECT PT.PURCASH_TYPE_ID
                                          FROM T_VE_DB_PURCASH_TYPE PT
                                         WHERE PT.PURCASH_TYPE_NAME = A.PURCASH_TYPE_NAME) PURCASH_TYPE_ID,
                               A.PURCASH_TYPE_NAME, /*采购资金类型名称*/
                               A.IN_STATUS, /*导入状态 导入状态  VE0168*/
                               F_DB_GETLOOKVALUE('VE0168', A.IN_STATUS, '') IN_STATUS_NAME, /*导入状态名*/
                               A.BUILD_STATUS, /*生成状态 生成状态  VE0169*/
                               F_DB_GETLOOKVALUE('VE0169', A.BUILD_STATUS, '') BUILD_STATUS_NAME, /*生成状态名*/
                               A.REMARK, /*备注*/
                               A.IS_ENABLE, /*是否可用*/
                               DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
                               A.UPDATE_CONTROL_ID, /*并发控制字段*/
                               A.INTERVENE_WAY,
                               DC.CAR_BRAND_CODE, /*品牌编码*/
                               VP.CAR_BRAND_CN, /*品牌名称*/
                               VP.CAR_SERIES_CNCODE, /*车系*/
                               VP.BASE_SERIES_CNCODE, /*基准车系*/
                               VP.SMALL_CAR_TYPE_CODE, /*车型*/
                               VP.CAR_CONFIG_CODE, /*18位码*/
                               VP.CAR_COLOR_NAMECODE, /*车身颜色*/
                               VP.CAR_INCOLOR_NAMECODE, /*内饰颜色*/
                               VP.COLORPRICE, /*颜色价格*/
                               VP.INCOLORPRICE, /*内饰价格*/
                               VP.CARRPRICE, /*车身单价*/
                               VP.DLRPURPRICE, /*车辆单价*/
                               VP.SUBSIDY, /*补贴价*/
                               NVL(VP.DLRPURPRICE, 0) - NVL(VP.SUBSIDY, 0) CAR_PRODUCT_PRICE, /*总价*/
                               DC.ETPT_CAR, /*ETPT车*/
                               DECODE(DC.ETPT_CAR, 'ET/PT', 'ETPT车', '非ETPT车') ETPT_CAR_NAME, /*ETPT车名*/
                               DC.CAR_CONFIG_ID, /*车型配置ID*/
                               DC.CAR_COLOR_ID, /*车身颜色ID*/
                               DC.CAR_INCOLOR_ID, /*内饰颜色ID*/
                               DC.CAR_INCOLOR_NAME, /*内饰颜色名称*/
                               DC.SUPPLIER_ID, /*供应商ID*/
                               DCS.VIN, /*VIN码*/
                                (SELECT VAB.AREA_NAME
                                  FROM V_CYVATRA_VE_AREA_BRAND VAB
                                 WHERE VAB.AREA_ID = DCS.AREA_ID AND DC.CAR_BRAND_CODE=VAB.CAR_BRAND_CODE) AREA_NAME,
                               DCS.PDI_LIMIT, /*主机厂PDI限制*/
                               DECODE(DCS.PDI_LIMIT, '1', '是', '否') PDI_LIMIT_NAME, /*主机厂PDI限制名*/
                               DCS.DISCARD_TYPE, /*主机厂报废类型*/
                               F_DB_GETLOOKVALUE('VE0211', DCS.DISCARD_TYPE, '') DISCARD_TYPE_NAME, /*主机厂报废类型名*/
                               DCS.DISCARD_DATE, /*主机厂报废日期*/
                               DCS.DISCARD_SET, /*主机厂报废设置*/
                               DECODE(DCS.DISCARD_SET, '1', '已设置', '未设置') DISCARD_SET_NAME, /*主机厂报废设置名*/
                               DCS.DISCARD_DESC, /*主机厂报废原因*/
                               DCS.OVER_STORE_LIMIT, /*主机厂超库存限制*/
                               DECODE(DCS.OVER_STORE_LIMIT, '1', '是', '否') OVER_STORE_LIMIT_NAME, /*主机厂超库存限制名*/
                               DCS.LOGISTICS_LIMIT, /*主机厂物流限制*/
                               DECODE(DCS.LOGISTICS_LIMIT, '1', '是', '否') LOGISTICS_LIMIT_NAME, /*主机厂物流限制名*/
                               DCS.SHIFT_OUT_STOCK_LIMIT, /*主机厂转库限制*/
                               DECODE(DCS.SHIFT_OUT_STOCK_LIMIT, '1', '是', '否') SHIFT_OUT_STOCK_LIMIT_NAME, /*主机厂转库限制名*/
                               DCS.LEASE_LIMIT, /*主机厂租借限制*/
                               DECODE(DCS.LEASE_LIMIT, '1', '是', '否') EASE_LIMIT_NAME, /*主机厂租借限制名*/
                               DCS.DLR_CODE, /*专营店编码*/
                               DCS.CAR_ID, /*车籍ID*/
                               DCS.CAR_STORE_ID, /*库存车ID*/
                               DCS.DLR_ID DLR_ID_HOST, /*专营店ID*/
                               DCS.CAR_STOCK_HOUSE_ID, /*整车仓库ID*/
                               DCS.CAR_STOCK_AREA_ID, /*整车储区ID*/
                               DCS.CAR_STOCK_PLACE_ID, /*整车储位ID*/
                               DCS.MOVE_STATE, /*流转状态*/
                               F_DB_GETLOOKVALUE('VE0212', DCS.MOVE_STATE, '') MOVE_STATE_NAME, /*流转状态名*/
                               DCS.PRE_MOVE_STATE, /*前置流转状态*/
                               DCS.HOST_QUALITY_STATE, /*主机厂质量状态*/
                               DECODE(NVL(DCS.HOST_QUALITY_STATE, 'A'), 'B', 'NG车辆', '正常车辆') HOST_QUALITY_STATE_NAME, /*主机厂质量状态名*/
                               DCS.HOST_LIMIT_STATE, /*主机厂限制状态*/
                               F_DB_GETLOOKVALUE('VE0213', DCS.HOST_LIMIT_STATE, '') HOST_LIMIT_STATE_NAME, /*主机厂限制状态名*/
                               DCS.HOST_LIMITR_EASON_ID, /*主机厂限制原因ID*/
                               DCS.IF_ONLINE, /*库存类型*/
                               F_DB_GETLOOKVALUE('VE0005', DCS.IF_ONLINE, '') IF_ONLINE_NAME, /*库存类型名*/
                               DCS.LONG_STORE_LIMIT, /*主机厂长库存限制*/
                               DECODE(DCS.LONG_STORE_LIMIT, '1', '长库存', '非长库存') LONG_STORE_LIMIT_NAME, /*主机厂长库存限制名*/
                               SH.CAR_HOUSE_CODE, /*车辆仓库编码*/
                               SH.CAR_HOUSE_NAME, /*车辆仓库名称*/
                               SH.ANSWER_CODE, /*ANSWER仓库编码*/
                               VP.CAR_COST, /*车辆成本价*/
                               DCS.CAR_COST_LIMIT, /*车辆成本限制*/
                               DECODE(DCS.CAR_COST_LIMIT, '1', '车辆成本限制', '非车辆成本限制') CAR_COST_LIMIT_NAME, /*车辆成本限制名*/
                               '1' AS DELIMODE, /*送货方式*/
                              -- '1' AS DELIMODEID, /*送货方式ID*/
                               DCS.LIMIT_EASON_REMARK, /*限制原因备注*/
                               OD.DLR_ID,
                               OD.COMP_TYPE,
                               (SELECT SH.ANSWER_CODE
          FROM T_VE_DB_CAR_STOCK_HOUSE SH
         WHERE SH.DLR_ID = OD.DLR_ID
           AND SH.IS_DEFAULT_ADDR = '1'
           AND SH.IS_ENABLE='1'
           AND ROWNUM <= 1) DLR_STORE    
                          FROM T_MDM_DLR_CAR           DC, /*车辆信息*/
                               T_MDM_DLR_CAR_STORE     DCS, /*库存车*/
                               T_VE_DB_CAR_STOCK_HOUSE SH,
                               V_VE_PRODUCE            VP,
                               T_VE_BU_PUR_ORDER_IN    A, /*采购单导入信息*/
                               T_MDM_ORG_DLR           OD,
                               T_VE_DB_VE_ORG_CAR_CONFIG OCC
                         WHERE A.IS_ENABLE = '1'
                           AND A.IN_STATUS = '1'
                           AND SH.IS_ENABLE='1'
                           AND A.BUILD_STATUS = '1'
                           AND A.VIN = DCS.VIN /*关联条件*/
                           AND DC.CAR_ID = DCS.CAR_ID
                           AND DCS.CAR_STOCK_HOUSE_ID = SH.CAR_STOCK_HOUSE_ID
                           AND DCS.MOVE_STATE IN ('HS001') /*库存车*/
                        ");
            // Keyed on DLR_ID, the same entry that binds @DLR_ID. It limits the stock vehicles to
            // the given dealer, which the inline note marks as the manufacturer side.
            query.Sql("DLR_ID", "   AND DCS.DLR_ID = @DLR_ID /*属于厂商*/");
            // The product row must match the vehicle's configuration, body color, interior color
            // and the stocking dealer, so each vehicle picks up the price row for that exact
            // combination. OD is reached through the import row's DLR_CODE compared with the
            // dealer's ANSWER code, not through an ID.
            query.Sql(
            @"   AND VP.CAR_CONFIG_ID = DC.CAR_CONFIG_ID
                           AND VP.CAR_COLOR_ID = DC.CAR_COLOR_ID
                           AND VP.CAR_INCOLOR_ID = DC.CAR_INCOLOR_ID
                           AND VP.DLR_ID = DCS.DLR_ID
                           AND DC.CAR_CONFIG_ID = OCC.CAR_CONFIG_ID
                           AND DCS.DLR_ID = OCC.DLR_ID
                           AND OCC.IS_ENABLE = '1'
                           --AND VP.DLR_ID = OD.DLR_ID
                           AND VP.IS_ENABLE = '1'
                           AND VP.COLOR_IS_ENABLE = '1'
                           AND VP.INCOLOR_IS_ENABLE = '1'
                           AND A.DLR_CODE = OD.DLR_ANSWER_CODE /*关联条件*/
                        ");
            // Uses the same DLR_ID value in the opposite direction. Imports whose own dealer is
            // that dealer are dropped, so only imports from other dealers against its stock
            // remain.
            query.Sql("DLR_ID", "   AND OD.DLR_ID <> @DLR_ID /*不处理导入专营店为主机厂的数据*/");
            // Every restriction flag counts as clear when it is '0' or NULL. For example, a
            // vehicle with LEASE_LIMIT NULL passes and one with LEASE_LIMIT '1' is excluded.
            // HOST_LIMIT_STATE must be below 3 or NULL, and quality must be 'A' or NULL.
            query.Sql(
            @"   AND (DCS.HOST_LIMIT_STATE < 3 OR DCS.HOST_LIMIT_STATE IS NULL) /*正常手动限制或者配车解除限制??参考特殊采购单*/
                           AND (DCS.ASSIGN_FLAG = '0' OR DCS.ASSIGN_FLAG IS NULL) /*未分配*/
                           AND (DCS.HOST_QUALITY_STATE = 'A' OR DCS.HOST_QUALITY_STATE IS NULL) /*质量状态正常*/
                           AND (DCS.PDI_LIMIT = '0' OR DCS.PDI_LIMIT IS NULL) /*无PDI限制*/
                           AND (DCS.OVER_STORE_LIMIT = '0' OR DCS.OVER_STORE_LIMIT IS NULL) /*无超库存限制*/
                           AND (DCS.LOGISTICS_LIMIT = '0' OR DCS.LOGISTICS_LIMIT IS NULL) /*无物流限制*/
                           AND (DCS.SHIFT_OUT_STOCK_LIMIT = '0' OR
                               DCS.SHIFT_OUT_STOCK_LIMIT IS NULL) /*无转库限制*/
                           AND (DCS.LEASE_LIMIT = '0' OR DCS.LEASE_LIMIT IS NULL) /*无租借限制*/
                           --AND (DC.ETPT_CAR = '0' OR DC.ETPT_CAR IS NULL) /*ETPT车*/
                           AND DCS.CAR_STOCK_HOUSE_ID IS NOT NULL /*整车仓库ID不为空*/
                           AND (DCS.DISCARD_SET = '0' OR DCS.DISCARD_SET IS NULL) /*无报废设置*/
                              /*AND DC.CAR_INCOLOR_NAME IS NOT NULL /*内饰颜色不为空:测试先注释*/
                        ");
            // Also requires the warehouse to belong to the dealer in DLR_ID, in line with the
            // stock filter above.
            query.Sql("DLR_ID", "   AND SH.DLR_ID = @DLR_ID");

            // VP.CAR_COST > 0 drops vehicles whose cost is zero, negative or NULL, because a NULL
            // comparison is not true in SQL.
            query.Sql(
            @"   AND DCS.IS_ENABLE = '1'
                           AND DC.IS_ENABLE = '1'
                           AND SH.IS_ENABLE = '1'
                           AND VP.CAR_COST > 0
                        ");
            // ContainsKey is checked before the indexer because an IDictionary indexer throws on a
            // missing key. Area restriction applies only when USER_AREA is exactly "1".
            if (dicParam.ContainsKey("USER_AREA") && dicParam["USER_AREA"] == "1")
            {
                // An area restriction without a user cannot be built, so the method fails before
                // running any SQL.
                if (!string.IsNullOrEmpty(dicParam.SafeGet("USER_ID")))
                {
                    // The same brand list is used here to narrow the user's area assignments and
                    // again below to filter the vehicles themselves.
                    string userBrandCodes = dicParam.SafeGet("CAR_BRAND_CODE_LIST");
                    // A stock vehicle with no area is treated as area '1'. With
                    // CAR_BRAND_CODE_LIST set to 'B1','B2', the subquery gains "and
                    // t.car_brand_code IN ('B1','B2')". With an empty list it matches on user
                    // only.
                    query.Sql("USER_ID", string.Format(
                        "   and nvl(dcs.area_id,'1') in (select area_id from \r\n        t_ve_db_zone_user_set t where t.user_id=@USER_ID{0}) /*用户区域权限关联*/",
                        string.IsNullOrEmpty(userBrandCodes) ? string.Empty : " and t.car_brand_code IN (" + userBrandCodes + ")"));
                }
                else
                {
                    // Thrown when USER_AREA is "1" but USER_ID is missing or empty.
                    throw new DataAccessException("USER_ID没有传入！");
                }
            }
            // Keyed on CAR_BRAND_CODE, which binds a single brand. The list form below can be
            // combined with it, and both then have to hold.
            query.Sql("CAR_BRAND_CODE", "   AND DC.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // The list text goes into the IN clause verbatim, so it must already be a valid SQL
            // value list such as 'B1','B2'.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                query.Sql("   AND DC.CAR_BRAND_CODE IN (" + dicParam["CAR_BRAND_CODE_LIST"].ToString() + ") ");
            }
            // When USER_ID is given, only import rows created by that user remain. This holds in
            // addition to any area restriction above.
            query.Sql("USER_ID", "   AND A.CREATOR = @USER_ID");
            // Added only for a non-empty ETPT_CAR value. NVL maps a missing ETPT flag to 0, so
            // passing 0 matches vehicles with no flag as well.
            if (dicParam.ContainsKey("ETPT_CAR") && !string.IsNullOrEmpty(dicParam["ETPT_CAR"]))
            {
                query.Sql("ETPT_CAR", "   AND NVL(DC.ETPT_CAR,0) = @ETPT_CAR /*ETPT车型*/");
            }
            // Runs the query without a transaction, binding the @ placeholders from the same
            // dictionary.
            return query.Query(dicParam);
        }

        /// <summary>
        /// QueryDlrSaleOrderRemain
        /// </summary>
        /// <param name="tran">连接</param>
        /// <param name="dicParam">参数</param>
        /// <returns>表</returns>
        public DataTable QueryDlrSaleOrderRemain(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Builds the remaining-sale-order query in the same append-then-run way and executes
            // it on the caller's transaction. The result is sorted newest order date first.
            SqlQueryParser query = new SqlQueryParser();

            // A line qualifies when it and its header are enabled, the order has a date, the first
            // deposit has been received and no VIN is assigned yet. A NULL ABNORMAL_STATE becomes
            // 'XX' and so passes the NOT IN test. The order must not be converted to purchase yet,
            // and its sale type must be listed under lookup VE0092. C, TC, D, E and DLR are left
            // joins, so a line with no matching enabled SP or TP product row still appears, with
            // NULL product columns.
            query.Sql("SELECT 0 IS_SELECTED,\r\n" +
                                "A.SALE_ORDER_D_ID, /*销售子单ID*/\r\n" +
                               "A.SALE_ORDER_ID, /*销售单ID*/\r\n" +
                               "A.CAR_CUST_ID, /*车主客户ID*/\r\n" +
                               "E.CUST_NAME, /*车主客户*/\r\n" +
                               "E.CRED_NO,\r\n" +
                               "E.DLR_CUST_NO,\r\n" +
                               "A.SUB_SALE_ORDER_CODE, /*销售子订单号*/\r\n" +
                               "A.CAR_ID, /*车籍ID*/\r\n" +
                               "A.VIN, /*VIN*/\r\n" +
                               "A.FACT_PRICE, /*实际销售价*/\r\n" +
                               "A.ADVICE_PRICE, /*建议销售价*/\r\n" +
                               "A.PRE_DESPOIST, /*预收订金*/\r\n" +
                               "A.RECEIVED_DESPOIST, /*已收订金*/\r\n" +
                               "A.RECEIVED_AMOUNT, /*已收金额*/\r\n" +
                               "A.LOAN_BANK_CODE, /*按揭银行编码*/\r\n" +
                               "A.LOAN_POUNDAGE, /*按揭手续费*/\r\n" +
                               "A.LOAN_BANK_PAY, /*按揭手首付*/\r\n" +
                               "A.LOAN_AMOUNT, /*按揭款*/\r\n" +
                               "A.SALE_ORDER_STATE, /*子订单状态*/\r\n" +
                               "F_DB_GETLOOKVALUE('VE0020', A.SALE_ORDER_STATE, '') SALE_ORDER_STATE_NAME, /*子订单状态名*/\r\n" +
                               "A.FAVO_APPLY_STATE, /*优惠申请状态*/\r\n" +
                               "A.ABNORMAL_TYPE, /*异常类型*/\r\n" +
                               "A.ABNORMAL_STATE, /*异常状态*/\r\n" +
                               "B.SALE_ORDER_DATE, /*销售订单日期*/\r\n" +
                               "B.SALE_CONTRACT_DATE, /*销售合同日期*/\r\n" +
                               "A.PRE_DELIVER_DATE, /*预交车日期*/\r\n" +
                               "A.SALE_CONTRACT_CODE, /*合同编码*/\r\n" +
                               "A.LINK_ORDER_ID, /*关联单据ID*/\r\n" +
                               "A.DELIVERY_DLR_ID, /*交货专营店ID*/\r\n" +
                               "A.DELIVERY_FAC_HW_CODE, /*交车网点仓库PV编码*/\r\n" +
                               "A.IS_INVOICE, /*是否开票*/\r\n" +
                               "A.REPLACE_CAR_BRAND, /*置换车辆品牌*/\r\n" +
                               "A.REPLACE_CAR_NO, /*置换车辆车牌*/\r\n" +
                               "A.REPLACE_VIN, /*置换车辆VIN码*/\r\n" +
                               "A.REPLACE_CONTRACT_CODE, /*置换合同编号*/\r\n" +
                               "A.CONSIGN_FALG, /*发车控制标志*/\r\n" +
                               "A.ASSIGN_DATE, /*配车时间*/\r\n" +
                               "A.ASSIGN_EMP_NO, /*配车人*/\r\n" +
                               "A.SALE_DLR_ID, /*销售专营店ID*/\r\n" +
                               "A.GATHERING_DATE, /*收款日期*/\r\n" +
                               "A.GATHERING_MAN, /*收款人*/\r\n" +
                               "A.INVOICE_PRICE, /*发票金额*/\r\n" +
                               "A.DLR_POINT_AMOUNT, /*DLR积分金额*/\r\n" +
                               "A.FACTORY_POINT_AMOUNT, /*主机厂积分金额*/\r\n" +
                               "A.CONSUME_CARD_AMOUNT, /*会员卡消费金额*/\r\n" +
                               "A.IS_ENABLE AS IS_ENABLE_DETAIL, /*是否可用*/\r\n" +
                               "DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/\r\n" +
                               "A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID_DETAIL, /*并发控制字段*/\r\n" +
                               "A.RECEIVED_LOAN_POUNDAGE, /*已收按揭手续费*/\r\n" +
                               "A.CREATED_DATE, /*创建时间*/\r\n" +
                               "A.CREATOR, /*创建人*/\r\n" +
                               "A.LAST_UPDATED_DATE, /*最后更新时间*/\r\n" +
                               "A.MODIFIER, /*最后更新人员*/\r\n" +
                               "C.CAR_BRAND_CODE, /* 品牌*/\r\n" +
                               "C.CAR_BRAND_CN, /* 品牌中文名称*/\r\n" +
                               "C.CAR_SERIES_CNCODE, /*车系名称&编码*/\r\n" +
                               "C.BASE_SERIES_CNCODE, /*基准车系名称&编码*/\r\n" +
                               "C.SMALL_CAR_TYPE_CODE, /*车型*/\r\n" +
                               "C.SMALL_CAR_TYPE_CN, /*车型名称*/\r\n" +
                               "C.CAR_CONFIG_CN,\r\n" +
                               "C.CAR_CONFIG_ID, /* 车型配置ID*/\r\n" +
                               "C.CAR_CONFIG_CODE, /*车型配置编码*/\r\n" +
                               "C.SUPPLY_STATUS, /*供应状态*/\r\n" +
                               "C.POWER_TYPE, /* 动力类型*/\r\n" +
                               "C.CAR_COLOR_ID, /* 颜色ID*/\r\n" +
                               "C.CAR_COLOR_CODE, /* 颜色编码*/\r\n" +
                               "C.CAR_COLOR_NAME, /*颜色名称*/\r\n" +
                               "C.CAR_COLOR_NAMECODE, /* 车身颜色名称&编码*/\r\n" +
                               "C.CAR_INCOLOR_ID, /*内饰色ID*/\r\n" +
                               "C.CAR_INCOLOR_CODE, /*内饰色编码*/\r\n" +
                               "C.CAR_INCOLOR_NAME, /*内饰色名称*/\r\n" +
                               "C.CAR_INCOLOR_NAMECODE, /*内饰色名称&编码*/\r\n" +
                               "C.DLR_ID, /*专营店ID*/\r\n" +
                               "D.EMP_CODE, /*销售顾问CODE*/\r\n" +
                               "D.EMP_NAME, /*销售顾问名称*/\r\n" +
                               "B.SALE_ORDER_CODE, /*销售单编号*/\r\n" +
                               "B.SALE_TYPE_ID, /*销售类型ID  1.普通订单2.大客户订单3.调出单*/\r\n" +
                               "B.BUY_CUST_ID, /*购车客户ID*/\r\n" +
                               "B.CUST_INTENT_ID, /*意向客户ID  1.个人客户2.公司客户A.专营店R.往来团体 2A大客户 2C大客户*/\r\n" +
                               "B.CA_EMP_ID, /*销售顾问ID  1.外观2.价格*/\r\n" +
                               "B.SALE_CHANNELS_ID, /*销售渠道ID  1.已作废3.已取消5.已做配车解除7.ANSWER未分配9.ANSWER返回错误信息*/\r\n" +
                               "B.RECOMMEND_CUST_ID, /*推荐人客户ID*/\r\n" +
                               "B.RECOMMEND_MEMBER_CODE, /*推荐人车主卡号*/\r\n" +
                               "B.BUY_MEMBER_CODE, /*购车人车主卡号*/\r\n" +
                               "B.BUY_MODLE_ID, /*购买形态ID*/\r\n" +
                               "B.BUY_TYPE_ID, /*购买方式ID*/\r\n" +
                               "B.SALE_MODE_ID, /*销售方式ID*/\r\n" +
                               "B.BUY_USER_ID, /*购买用途ID*/\r\n" +
                               "B.DLR_VIP_STATE, /*专营店大客户异店状态*/\r\n" +
                               "B.DLR_VIP_DATE, /*专营店大客户异店时间*/\r\n" +
                               "B.IS_TO_PURCHASE, /*是否转采购单*/\r\n" +
                               "B.DLR_ID, /*专营店ID*/\r\n" +
                               "B.IS_ENABLE, /*是否可用*/\r\n" +
                               "B.UPDATE_CONTROL_ID, /*并发控制字段*/\r\n" +
                               "DLR.DLR_SHORT_NAME , /*专营店名称*/\r\n" +
       "(SELECT CC.CUST_TYPE_NAME\r\n" +
          "FROM T_MDM_CUST_CLASS CC\r\n" +
         "WHERE CC.CUST_CLASS_CODE = E.CUST_CLASS_CODE) CUST_TYPE_NAME " +
       "/*客户类型*/\r\n" +
                          "FROM T_VE_BU_SALE_ORDER_D A /*销售订单明细*/\r\n" +
                         "INNER JOIN T_VE_BU_SALE_ORDER B ON A.SALE_ORDER_ID = B.SALE_ORDER_ID /*销售订单*/\r\n" +
                          "LEFT JOIN V_VE_PRODUCE C ON A.CAR_CONFIG_ID = C.CAR_CONFIG_ID\r\n" +
                                                  "AND A.CAR_COLOR_ID = C.CAR_COLOR_ID /*车辆产品*/\r\n" +
                                                  "AND A.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID\r\n" +
                                                  "AND C.IS_ENABLE = '1'\r\n" +
                                                  "AND C.COLOR_IS_ENABLE = '1'\r\n" +
                                                  "AND C.INCOLOR_IS_ENABLE = '1'\r\n" +
                                                  "AND B.DLR_ID = C.DLR_ID\r\n" +
                                                  "AND C.SUPPLY_STATUS IN ('SP', 'TP')\r\n" +
                          "LEFT JOIN T_MDM_CAR_TYPE_COLOR TC ON A.CAR_CONFIG_ID = TC.CAR_CONFIG_ID\r\n" +
                                                             "AND A.CAR_COLOR_ID = TC.CAR_COLOR_ID\r\n" +
                                                             "AND A.CAR_INCOLOR_ID = TC.CAR_INCOLOR_ID\r\n" +
                                                             "AND TC.IS_ENABLE = '1'\r\n" +
                          "LEFT JOIN T_MDM_ORG_EMPLOYEE D ON B.CA_EMP_ID = D.EMP_ID /*员工信息*/\r\n" +
                          "LEFT JOIN T_MDM_DLR_CUST_INFO E ON A.CAR_CUST_ID = E.DLR_CUST_NO /*客户信息*/\r\n" +
                          "LEFT JOIN V_CYVATRA_DLR_ORG_VE DLR ON DLR.DLR_ID = B.DLR_ID /*专营店基本信息*/\r\n" +
                          "LEFT JOIN V_VE_BASE_CARTYPECONFIG CTC ON A.CAR_CONFIG_ID = CTC.CAR_CONFIG_ID /*专营店基本信息*/\r\n" +
                         "WHERE A.IS_ENABLE = '1'\r\n" +
                           "AND B.IS_ENABLE = '1'\r\n" +
                           "AND B.SALE_ORDER_DATE IS NOT NULL\r\n" +
                           "AND A.FIRST_GATHERING_DATE IS NOT NULL /*已收定金*/\r\n" +
                           "AND A.VIN IS NULL\r\n" +
                           "AND NVL(A.ABNORMAL_STATE, 'XX') NOT IN ('10', '11', '15')\r\n" +
                           "AND NVL(B.IS_TO_PURCHASE, '0') = '0' /*是否转采购单*/\r\n" +
                           "AND B.SALE_TYPE_ID /*销售类型*/\r\n" +
                               "IN (SELECT LV.LOOKUP_VALUE_CODE /*允许转销售订单余量的销售类型值编码*/\r\n" +
                                     "FROM T_CYVATRA_LOOKUP_VALUE LV\r\n" +
                                    "WHERE LV.LOOKUP_TYPE_CODE = 'VE0092')\r\n" +
                        "");

            // Limits the result to one dealer's sale orders through the DLR_ID entry.
            query.Sql("DLR_ID", "   AND B.DLR_ID = @DLR_ID /*专营店ID*/");
            // Customer name filter through the parser's Like method. E is a left join, so lines
            // without a customer record drop out once this is applied.
            query.Like("CUST_NAME", "   AND E.CUST_NAME LIKE @CUST_NAME");
            // The filters on C exclude lines whose product row did not join, because a NULL column
            // never equals a bound value.
            query.Sql("CAR_BRAND_CODE", "   AND C.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            query.Sql("CAR_CONFIG_ID", "   AND C.CAR_CONFIG_ID = @CAR_CONFIG_ID /* 车型配置ID*/");
            query.Sql("CAR_COLOR_ID", "   AND C.CAR_COLOR_ID = @CAR_COLOR_ID /* 颜色ID*/");
            query.Sql("CAR_INCOLOR_ID", "   AND C.CAR_INCOLOR_ID = @CAR_INCOLOR_ID /*内饰色ID*/");
            // Any non-empty COLOR_SUPPLY_STATUS value turns this on, and the value itself is not
            // used. NVL to 'SP' keeps lines that have no enabled color row in TC.
            if (dicParam.ContainsKey("COLOR_SUPPLY_STATUS") && dicParam["COLOR_SUPPLY_STATUS"].ToString() != "")
            {
                query.Sql(" AND NVL(TC.SUPPLY_STATUS,'SP') IN ('SP','TP')");
            }
            // The configuration list is turned into a condition by
            // StringHelper.GetQueryConditionUseOr, and its returned text is appended as it is.
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                query.Sql(EVRILIO.Tools.StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "C.CAR_CONFIG_ID", 600));
            }
            // The interior color list is inserted verbatim, so it must already be a valid SQL
            // value list.
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                query.Sql("AND C.CAR_INCOLOR_ID IN (" + dicParam["CAR_INCOLOR_ID_LIST"] + ")");
            }
            // The body color list is inserted verbatim in the same way.
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                query.Sql("AND C.CAR_COLOR_ID IN (" + dicParam["CAR_COLOR_ID_LIST"] + ")");
            }
            // The dealer list can be combined with the single DLR_ID filter, and both must then
            // hold.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                query.Sql("AND B.DLR_ID IN (" + dicParam["DLR_ID_LIST"] + ")");
            }
            // The brand list is inserted verbatim and checks C, so lines without a product row
            // drop out when it is set.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                query.Sql("AND C.CAR_BRAND_CODE IN (" + dicParam["CAR_BRAND_CODE_LIST"] + ")");
            }
            // The ORDER BY is appended last so that every optional filter lands in the WHERE
            // clause before it.
            query.Sql(" ORDER BY B.SALE_ORDER_DATE DESC\r\n" +
                        "");
            // Runs on the given transaction, so it can see uncommitted changes made earlier in
            // that transaction.
            return query.Query(dicParam, tran);
        }
    }
}
