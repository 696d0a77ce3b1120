/*
 * Builds and runs a paged Oracle query over vehicle purchase-order detail rows, each joined to its
 * order header, vehicle configuration, dealer stock record, warehouse and dealer organisation
 * data. QueryVINPurOrderPageForCarCancel first gives a SqlQueryParser a fixed SELECT with its join
 * list. It then appends one WHERE fragment for each filter that dicData carries with a non-empty
 * value, appends ORDER BY, and hands the same dicData to QueryPage. List filters are spliced into
 * the SQL text directly. Keyed Sql and Like calls pass a dicData key together with a fragment that
 * refers to it as an @ parameter. When no explicit dealer list is given, the caller's dealer scope
 * is fetched through DCommonRule from USER_ID.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 整车采购单 数据层用来连接数据库
    /// </summary>
    public partial class DPurchaseOrder
    {
        #region 取消调度
        /// <summary>
        /// 取消调度查询
        /// </summary>
        public IDictionary<string, object> QueryVINPurOrderPageForCarCancel(IDictionary<string, string> dicData)
        {
            // The parser collects SQL text in call order. The base SELECT must therefore go first,
            // each filter fragment after it, and the ORDER BY last.
            var oQuery = new SqlQueryParser();
            // Inner joins keep only detail rows whose VIN has a T_MDM_DLR_CAR_STORE record, whose
            // stock house exists, whose config/colour/interior triple matches
            // MV_VE_BASE_CARTYPECONFIGCOLOR, and whose dealer is in MV_CYVATRA_DLR_ORG_VE. Only
            // SBR is outer-joined with (+), so a missing brand-store link leaves SBR columns null
            // instead of dropping the row. WHERE 1 = 1 lets every later fragment start with AND.
            // TOTAL_PRICE is NVL(CAR_PRODUCT_PRICE,0) times PUR_QTY: 100000 × 2 = 200000, and the
            // result is null when PUR_QTY is null. DLRPURPRICE adds the product and config prices
            // with nulls as 0, so 100000 + null = 100000.
            oQuery.Sql(@"
                         SELECT 0 IS_SELECTED,
                               A.CAN_OUT_CONFIRM_DATE, /*允许出货确认日期*/
                               A.PUR_ORDER_D_ID, /*整车采购单明细ID*/
                               B.PUR_ORDER_ID, /*采购单ID*/
                               B.PUR_ORDER_CODE, /*采购单编号*/
                               B.DLR_ID, /*专营店ID*/
                               VD.AREA_NAME, /*地区名称*/
                               VD.BIG_AREA_NAME, /*大区名称*/
                               VD.SMALL_AREA_NAME, /*小区名称*/
                               VD.PROVINCE_NAME, /*省份名称*/
                               VD.CITY_NAME, /*城市名称*/
                               VD.DLR_SHORT_NAME, /*专营店简称*/
                                 A.DLR_ACCOUNT_ID,/*专营店可用金额ID*/
                               PACK_DLR_ACCOUNT.FUN_GET_CANUSED_TOTAL_AMT(A.DLR_ID,
                                                  A.DLR_ACCOUNT_ID,
                                                  'Y') AS REMAIN, /*专营店可用金额*/
                               B.SUPPLY_ID, /*供应商ID*/
                               B.PURCHASE_ORDER_TYPE_ID, /*采购单类型ID*/
                               (SELECT OT.ORDER_TYPE_NAME
                                  FROM T_VE_DB_ORDER_TYPE OT
                                 WHERE OT.ORDER_TYPE_ID = B.PURCHASE_ORDER_TYPE_ID) ORDER_TYPE_NAME, /*采购单类型*/
                               B.CASH_TYPE_ID, /*资金类型ID*/
                               (SELECT PT.PURCASH_TYPE_NAME
                                  FROM T_VE_DB_PURCASH_TYPE PT
                                 WHERE PT.PURCASH_TYPE_ID = B.CASH_TYPE_ID) PURCASH_TYPE_NAME, /*资金类型*/
                               F_CYVATRA_GET_EMPNAME_BY_EMPID(B.MAKE_EMP_ID) MAKE_EMP, /*制单人员名*/
                               decode(A.DEDUCT_CASH_TYPE_ID,'8','',A.DEDUCT_CASH_TYPE_ID) DEDUCT_CASH_TYPE_ID , /*扣款现金账户ID*/
                               (SELECT PT.PURCASH_TYPE_NAME
                                  FROM T_VE_DB_PURCASH_TYPE PT
                                 WHERE PT.PURCASH_TYPE_ID = A.DEDUCT_CASH_TYPE_ID) DEDUCT_PUR_TYPE_NAME, /*扣款现金账户*/
                               B.DELIVER_MODE_ID, /*送货方式ID*/
                               F_DB_GETLOOKVALUE('VE0079', B.DELIVER_MODE_ID, '') DELIVER_MODE, /*送货方式*/
                               TO_CHAR(B.PUR_DATE, 'YYYY-MM-DD HH24:MI:SS') PUR_DATE, /*采购日期*/
                               TO_CHAR(B.PUR_DATE, 'YYYY-MM-DD') PUR_DATE_STR, /*采购日期字符*/
                               B.PUR_STATUS, /*采购单状态*/
                               F_DB_GETLOOKVALUE('VE0074', B.PUR_STATUS, '') PUR_STATUS_NAME, /*采购单状态名*/
                               B.WL_STATUS, /*物流状态*/
                               F_DB_GETLOOKVALUE('VE0047', B.WL_STATUS, '') WL_STATUS_NAME, /*物流状态名*/
                               B.FI_STATUS, /*财务状态*/
                               F_DB_GETLOOKVALUE('VE0142', B.FI_STATUS, '') FI_STATUS_NAME, /*财务状态名*/
                               B.PRE_DELIVERY_DATE, /*预计交车日期*/
                               B.SPECIAL_REASON, /*特殊采购原因*/
                               '下载' DOWNLOAD, /*下载附件*/
                               B.IS_ENABLE, /*是否可用*/
                               DECODE(B.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用名*/
                               B.UPDATE_CONTROL_ID , /*并发控制字段*/
                               A.PUR_ORDER_D_CODE, /*采购单明细单号*/
                               A.CAR_PRICE, /*车身价*/
                               A.CAR_COLOR_PRICE, /*车身颜色价*/
                               A.CAR_INCOLOR_PRICE, /*内饰颜色价*/
                               A.CAR_CONFIG_PRICE, /*配置采购价*/
                               B.PUR_QTY, /*采购数量*/
                               A.IS_ONLINE_ASSIGN, /*是否参与在线分配  1.状态：1-在库；2-在线2.默认为参与状态*/
                               DECODE(A.IS_ONLINE_ASSIGN, '1', '是', '2', '是', '否') ONLINE_ASSIGN, /*是否参与在线分配名 */
                               A.IS_TWO_ASSING, /*是否参与NO2分配*/
                               DECODE(A.IS_TWO_ASSING, '1', '是', '否') TWO_ASSING, /*是否参与NO2分配名*/
                               A.CUST_CERT_NO, /*客户证件号*/
                               A.CUST_ID, /*客户ID*/
                               A.OLD_RECEIVE_SH_ID, /*原搬入地ID*/
                               A.RECEIVE_SH_ID, /*搬入地ID*/
                               (SELECT SH.CAR_HOUSE_NAME
                                  FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                 WHERE SH.ANSWER_CODE = A.RECEIVE_SH_ID AND SH.IS_ENABLE='1') RECEIVE_SH, /*搬入地*/
                               A.SEND_SH_ID, /*发车仓库ID*/
                               A.WL_STATUS WL_STATUS_DETAIL, /*明细物流状态*/
                               F_DB_GETLOOKVALUE('VE0047', A.WL_STATUS, '') WL_STATUS_DNAME, /*物流状态名*/
                               A.FI_STATUS FI_STATUS_DETAIL, /*明细财务状态*/
                               F_DB_GETLOOKVALUE('VE0142', A.FI_STATUS, '') FI_STATUS_DNAME, /*财务状态名*/
                               A.ASSIGN_DATE, /*分配时间*/
                               A.ASSIGN_TYPE, /*分配类型*/
                               A.ASSIGN_MODE, /*分配模式*/
                               A.CANCEL_DATE, /*配车解除日期*/
                               A.ASSIGN_NO, /*车辆分配号*/
                               A.CAR_ASSIGN_TYPE, /*车辆分配类型*/
                               F_DB_GETLOOKVALUE('VE0046', A.CAR_ASSIGN_TYPE, '') CAR_ASSIGN_TYPE_NAME, /*车辆分配类型名*/
                               NVL(A.BAIL, 0) BAIL, /*保证金*/
                               A.CAR_ID, /*车籍ID*/
                               A.VIN, /*VIN*/
                               A.SOURCE_CAR_CONFIG_ID, /*原车型配置ID*/
                               A.SOURCE_CAR_COLOR_ID, /*原车身颜色ID*/
                               A.SOURCE_CAR_INCOLOR_ID, /*原内饰ID*/
                               (SELECT CC.CAR_CONFIG_CODE
                                  FROM T_MDM_VE_CAR_CONFIG CC
                                 WHERE CC.CAR_CONFIG_ID = A.SOURCE_CAR_CONFIG_ID) SOURCE_CAR_CONFIG_CODE, /*原车型配置*/
                               (SELECT CO.CAR_COLOR_NAME || '/' || CO.CAR_COLOR_CODE
                                  FROM T_MDM_CAR_COLOR CO
                                 WHERE CO.CAR_COLOR_ID = A.SOURCE_CAR_COLOR_ID) SOURCE_CAR_COLOR_NAME, /*原车身颜色*/
                               (SELECT CI.CAR_INCOLOR_NAME || '/' || CI.CAR_INCOLOR_CODE
                                  FROM T_MDM_CAR_INCOLOR CI
                                 WHERE CI.CAR_INCOLOR_ID = A.SOURCE_CAR_INCOLOR_ID) SOURCE_CAR_INCOLOR_NAME, /*原内饰*/
                               A.CAR_CONFIG_ID, /*车型配置ID*/
                               A.CAR_COLOR_ID, /*车身颜色ID*/
                               A.CAR_INCOLOR_ID, /*内饰ID*/
                               VP.BASE_SERIES_ID, /*基准车系ID*/
                               VP.CAR_BRAND_CN, /*品牌名称*/
                               VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                               VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                               VP.SMALL_CAR_TYPE_CODE, /*车型*/
                               VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                               VP.CAR_CONFIG_CODE, /*18位码*/
                               VP.CAR_COLOR_NAMECODE CAR_COLOR, /* 车身颜色名称&编码*/
                               VP.CAR_INCOLOR_NAMECODE CAR_INCOLOR, /*内饰色名称&编码*/
                               --VP.COLORPRICE, /* 车身颜色价*/
                               --VP.INCOLORPRICE, /* 内饰价*/
                               --VP.CARRPRICE, /* 车身价*/
                               A.CAR_PRICE CARRPRICE, /*车身价*/
                               A.CAR_COLOR_PRICE COLORPRICE, /*车身颜色价*/
                               A.CAR_INCOLOR_PRICE INCOLORPRICE, /*内饰颜色价*/
                               --VP.SUBSIDY,
                               A.CAR_CONFIG_PRICE SUBSIDY,
                               A.PUR_QTY  PUR_QTY_D, /*采购子单数量*/                         
                               B.OCF_FLAG,/*OCF标示*/
                               DECODE(B.OCF_FLAG,'1','是','') OCF_FLAG_NAME,/*OCF标示名称*/     
                               A.CAR_PRODUCT_PRICE,  /* 车辆单价*/
                               NVL(A.CAR_PRODUCT_PRICE, 0)* A.PUR_QTY TOTAL_PRICE, /* 总价*/
                               --VP.CAR_PUSH, /*排量*/
                               VP.CAR_PUSH, /*排量*/
                               --VP.DLRPURPRICE, /* 车辆单价*/
                               NVL(A.CAR_PRODUCT_PRICE, 0) + NVL(A.CAR_CONFIG_PRICE, 0) DLRPURPRICE,
                               TO_CHAR(DCS.OFFLINE_PER_DATE, 'YYYY-MM-DD HH24:MI:SS') OFFLINE_PER_DATE, /*受入预定日期*/
                               TO_CHAR(DCS.FIRST_IN_HOSTSTOCK_DATE, 'YYYY-MM-DD HH24:MI:SS') PV_INSTORE_DATE, /*PV入库日期*/
                               A.OUT_CONFIRIM_DATE, /*出货确认指示时间*/
                               A.ARRIVE_PREP_DATE, /*店铺到达预定日期*/
                               A.RECEIVE_DATE, /*到货实际日期*/
                               A.CHECK_INSTOCK_DATE, /*验收入库时间*/
                               A.END_CAUSE, /*结案原因*/
                               F_DB_GETLOOKVALUE('VE0096', A.END_CAUSE, '') END_CAUSE_NAME, /*结案原因名*/
                               A.RELATE_TYPE, /*关联类型*/
                               A.LINK_ORDER_ID, /*关联单据ID*/
                               A.IS_PAY, /*是否还款*/
                               A.IS_CERT, /*是否合格证*/
                               DECODE(A.IS_CERT, '1', '已发', '0', '未发', '') IS_CERT_NAME, /*是否合格证名*/
                               DECODE(A.IS_PAY, '1', '已还款', '0', '未还款', '') IS_PAY_NAME, /*是否还款名*/
                               A.QUALIFIED_CERT_DATE, /*合格证日期*/
                               A.FREE_DUE_DATE, /*免息到期日期*/
                               A.REPAYMENT_DATE, /*还款日期*/
                               A.DESTINATION_STATUS, /*目的地变更状态*/
                               F_DB_GETLOOKVALUE('VE0048', A.DESTINATION_STATUS, '') DESTINATION_STATUS_NAME, /*目的地变更状态名*/
                               A.PUR_STATUS PUR_STATUS_DETAIL, /*明细采购单状态*/
                               F_DB_GETLOOKVALUE('VE0074', A.PUR_STATUS, '') PUR_STATUS_DNAME, /*明细采购单状态名*/
                               A.CAROUT_CONFIRM_TYPE, /*出货确认方式*/
                               DECODE(A.CAROUT_CONFIRM_TYPE,
                                      '1',
                                      '自动出货确认',
                                      '0',
                                      '非自动出货确认',
                                      '非自动出货确认') CAROUT_CONFIRM_NAME, /*出货确认方式名*/
                               A.SEND_CAR_FLAG, /*发车标志*/
                               A.CAR_BRAND_CODE, /*品牌编码*/
                               A.IS_ENABLE IS_ENABLE_DETAIL, /*明细是否可用*/
                               DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_DNAME, /*明细是否可用名*/
                               A.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_DETAIL, /*明细并发控制字段*/
                               A.LINK_ORDER_CODE, /*关联单号*/
                               A.PRE_PUR_STATUS, /*采购单前状态*/
                               A.CAROUT_PRI_FLAG, /*自动出货优化标识*/
                               DECODE(A.CAROUT_PRI_FLAG, '1', '优先', '非优先') CAROUT_PRI_FLAG_NAME, /*自动出货优化标识名*/
                              (SELECT OD.DLR_SHORT_NAME
                                 FROM T_MDM_ORG_DLR OD
                                WHERE OD.DLR_ID = A.DELIVERY_DLR_ID) DELIVERY_DLR_SHORT_NAME, /*交货专营店简称*/
                               A.WAIT_ASSIGN_TIME, /*进入分配池时间*/
                               A.FREEZE_TIME, /*冻结时间*/
                               A.LOGISTICS_PLACE, /*物流配送地*/
                               A.REPAY_TYPE, /*还款方式：值列表：VE0191*/
                               F_DB_GETLOOKVALUE('VE0191', A.REPAY_TYPE, '') REPAY_TYPE_NAME, /*还款方式名*/
                               NVL(A.DNAF_REPAY_FLAG,0) DNAF_REPAY_FLAG, /*是否DNAF还款*/
                               DECODE(A.DNAF_REPAY_FLAG, '1', '是', '否') DNAF_REPAY_FLAG_NAME, /*是否DNAF还款名*/
                               A.DNAF_REPAY_TIME, /*DNAF还款确认日期*/
                               SH.CAR_HOUSE_NAME, /*整车仓库*/
                               DCS.HOST_QUALITY_STATE, /*主机厂质量状态*/
                               DECODE(NVL(DCS.HOST_QUALITY_STATE, 'A'), 'B', 'NG车辆', '正常车辆') HOST_QUALITY_STATE_NAME ,/*主机厂质量状态名*/
                               --TEMP.TYPE3 FIRST_PRE_OFFONLINE_DATE,/*首次预计车辆下线日期*/
                               --TEMP.TYPE6 PRE_OFFONLINE_DATE/*预计车辆下线日期*/
                              TO_CHAR(DCS.FIRST_PRE_INSTOCK_DATE, 'yyyy-mm-dd hh24:mi:ss') FIRST_PRE_OFFONLINE_DATE, /*首次预计车辆下线日期*/
                              TO_CHAR(DCS.LAST_PRE_INSTOCK_DATE, 'yyyy-mm-dd hh24:mi:ss') PRE_OFFONLINE_DATE /*预计车辆下线日期*/
                          FROM T_VE_BU_PUR_ORDER_D     A,
                               T_VE_BU_PUR_ORDER       B,
                               --V_VE_PRODUCE            VP,
                               MV_VE_BASE_CARTYPECONFIGCOLOR VP,
                               T_MDM_DLR_CAR_STORE     DCS, /*库存车*/
                               T_VE_DB_CAR_STOCK_HOUSE SH,
                               MV_CYVATRA_DLR_ORG_VE          VD,
                               T_VE_DB_CAR_STOCK_BRAND_RF   SBR
                         WHERE 1 = 1
                           AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                           AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
                           AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                           AND A.SEND_SH_ID = SBR.CAR_STOCK_HOUSE_ID(+)
                           AND A.CAR_BRAND_CODE = SBR.CAR_BRAND_CODE(+)
                           AND A.VIN = DCS.VIN
                          -- AND A.PUR_ORDER_D_ID = TEMP.LINK_ORDER_ID(+)
                           AND DCS.CAR_STOCK_HOUSE_ID = SH.CAR_STOCK_HOUSE_ID
                           --AND A.DLR_ID = VP.DLR_ID
                           AND A.DLR_ID = VD.DLR_ID
                        ");
            // Keyed calls such as this one pass the dicData key whose @ parameter the fragment
            // binds, along with the fragment text. The same dicData later goes to QueryPage.
            oQuery.Sql("DELIVER_MODE_ID", "   AND B.DELIVER_MODE_ID = @DELIVER_MODE_ID");
            // Each *_LIST value is concatenated into an IN (...) clause exactly as given. It must
            // therefore already be a comma-separated list of SQL literals, such as '1','2'. A
            // missing key or an empty string adds no condition.
            if (dicData.ContainsKey("CASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicData["CASH_TYPE_ID_LIST"]))
            {
                oQuery.Sql("   AND B.CASH_TYPE_ID IN (" + dicData["CASH_TYPE_ID_LIST"].ToString() + ") /*资金类型ID*/");
            }
            if (dicData.ContainsKey("MAKE_CASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicData["MAKE_CASH_TYPE_ID_LIST"]))
            {
                // This filters on the detail row's MAKE_CASH_TYPE_ID, not the header CASH_TYPE_ID
                // that CASH_TYPE_ID_LIST tests.
                oQuery.Sql("   AND A.MAKE_CASH_TYPE_ID IN (" + dicData["MAKE_CASH_TYPE_ID_LIST"].ToString() + ") /*资金类型ID*/");
            }
            //应抵未抵传入1
            if(dicData.ContainsKey("IS_PAYOFF")&&!string.IsNullOrEmpty(dicData["IS_PAYOFF"]))
            {
                // Only the exact value "1" adds these conditions; any other non-empty IS_PAYOFF
                // adds nothing. The block keeps rows that have no deduct cash type and an
                // out-confirm date, whose IS_PAY is '0' or null (NVL turns null into 0), and whose
                // detail status is not 'Z'.
                if (dicData["IS_PAYOFF"] == "1")
                {
                    //预开采购页面，财务资金应抵未抵查询用
                    oQuery.Sql(@"   AND A.DEDUCT_CASH_TYPE_ID IS NULL
                                AND  A.OUT_CONFIRIM_DATE IS NOT NULL
                                AND NVL(A.IS_PAY ,0)='0'
                                AND A.PUR_STATUS<>'Z'
                    ");
                }
            }
            // MXPayOff works the same way: only "1" adds the block. The block requires
            // MAKE_CASH_TYPE_ID '8', FI_STATUS '40', a FREE_DUE_DATE that is set, and PUR_STATUS
            // at least '700' but not 'Z'. The >= test compares strings, so '800' passes. The 'Z'
            // row is removed by the separate NOT IN line.
            if (dicData.ContainsKey("MXPayOff") && !string.IsNullOrEmpty(dicData["MXPayOff"]))
            {
                if (dicData["MXPayOff"] == "1")
                {
                    //财务免息查询
                    oQuery.Sql(@"   AND A.MAKE_CASH_TYPE_ID IN ('8') /*资金类型ID*/
                                   AND A.FI_STATUS IN ('40')                                  
                                   AND A.PUR_STATUS>='700'
                                   AND A.PUR_STATUS NOT IN ('Z')
                                   AND A.FREE_DUE_DATE IS NOT NULL
                                   ");
                    // IS_PAY is read only inside the MXPayOff "1" block. "1" keeps rows with a
                    // REPAYMENT_DATE, and any other non-empty value keeps rows without one. The
                    // same key also drives the keyed NVL(A.IS_PAY,'0') filter further down.
                    if (dicData.ContainsKey("IS_PAY") && !string.IsNullOrEmpty(dicData["IS_PAY"]))
                    {
                        if (dicData["IS_PAY"] == "1")
                        {
                            oQuery.Sql(@"  AND A.REPAYMENT_DATE IS NOT NULL");
                        }
                        else
                        {
                            oQuery.Sql(@"  AND A.REPAYMENT_DATE IS  NULL");
                        }
                    }
                }
            }

            // NVL uses MAKE_CASH_TYPE_ID when it is set and falls back to DEDUCT_CASH_TYPE_ID
            // otherwise. A row with MAKE_CASH_TYPE_ID null and DEDUCT_CASH_TYPE_ID '2' therefore
            // matches a list containing '2'. A row with MAKE_CASH_TYPE_ID '1' and
            // DEDUCT_CASH_TYPE_ID '2' does not.
            if (dicData.ContainsKey("DEDUCT_CASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicData["DEDUCT_CASH_TYPE_ID_LIST"]))
            {
                oQuery.Sql("   AND NVL(A.MAKE_CASH_TYPE_ID,A.DEDUCT_CASH_TYPE_ID) IN (" + dicData["DEDUCT_CASH_TYPE_ID_LIST"].ToString() + ") /*资金类型ID*/");
            }
            if (dicData.ContainsKey("ORDER_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicData["ORDER_TYPE_ID_LIST"]))
            {
                oQuery.Sql("   AND B.PURCHASE_ORDER_TYPE_ID IN (" + dicData["ORDER_TYPE_ID_LIST"].ToString() + ") /*采购单类型ID*/");
            }
            // An explicit DLR_ID_LIST takes precedence. Only when it is absent or empty does the
            // USER_ID branch limit A.DLR_ID to the dealers returned by QueryUserDealer.
            if (dicData.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicData["DLR_ID_LIST"]))
            {
                // Unlike most list filters here, the dealer list goes through
                // StringHelper.GetQueryConditionUseOr instead of a plain IN splice.
                oQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"], "A.DLR_ID", 600));
            }
            else
            {
                if (dicData.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicData["USER_ID"]))
                {
                    // QueryUserDealer receives a fresh dictionary that holds only USER_ID, so no
                    // other filter in dicData reaches it. Its result goes through the same
                    // OR-condition helper as an explicit dealer list.
                    var uDicData = new Dictionary<string, string>();
                    uDicData["USER_ID"] = dicData["USER_ID"];
                    var dCommonRule = new DCommonRule();
                    var dealerCode = dCommonRule.QueryUserDealer(uDicData); //查询登录用户的有效权限
                    oQuery.Sql(StringHelper.GetQueryConditionUseOr(dealerCode, "A.DLR_ID", 600));
                }
            }
            if (dicData.ContainsKey("PUR_STATUS_LIST") && !string.IsNullOrEmpty(dicData["PUR_STATUS_LIST"]))
            {
                // PUR_STATUS_LIST, WL_STATUS_LIST and FI_STATUS_LIST test the detail row's A.*
                // statuses. They do not test the header B.* statuses that the PUR_STATUS,
                // WL_STATUS and FI_STATUS columns show.
                oQuery.Sql("   AND A.PUR_STATUS IN (" + dicData["PUR_STATUS_LIST"].ToString() + ") /*资金类型ID*/");
            }
            if (dicData.ContainsKey("WL_STATUS_LIST") && !string.IsNullOrEmpty(dicData["WL_STATUS_LIST"]))
            {
                oQuery.Sql("   AND A.WL_STATUS IN (" + dicData["WL_STATUS_LIST"].ToString() + ") /*物流状态ID*/");
            }
            if (dicData.ContainsKey("FI_STATUS_LIST") && !string.IsNullOrEmpty(dicData["FI_STATUS_LIST"]))
            {
                oQuery.Sql("   AND A.FI_STATUS IN (" + dicData["FI_STATUS_LIST"].ToString() + ") /*财务状态ID*/");
            }
            //车型配置ID_LIST
            if (dicData.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_ID_LIST"]))
            {
                // Config IDs use the OR helper, as dealer IDs do. The colour and interior ID lists
                // below are spliced into a plain IN.
                oQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_CONFIG_ID_LIST"], "A.CAR_CONFIG_ID", 600));
            }
            //车身颜色ID_LIST
            if (dicData.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_COLOR_ID_LIST"]))
            {
                oQuery.Sql("   AND A.CAR_COLOR_ID IN (" + dicData["CAR_COLOR_ID_LIST"].ToString() + ") /*颜色ID*/");
            }
            //内饰ID_LIST
            if (dicData.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_INCOLOR_ID_LIST"]))
            {
                oQuery.Sql("   AND A.CAR_INCOLOR_ID IN (" + dicData["CAR_INCOLOR_ID_LIST"].ToString() + ") /*内饰ID*/");
            }
            //品牌编码
            if (dicData.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE_LIST"]))
            {
                oQuery.Sql("   AND A.CAR_BRAND_CODE IN (" + dicData["CAR_BRAND_CODE_LIST"].ToString() + ") ");
            }
            //整车仓库
            if (dicData.ContainsKey("CAR_STOCK_HOUSE_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_STOCK_HOUSE_ID_LIST"]))
            {
                // This narrows by the warehouse of the joined stock record
                // (DCS.CAR_STOCK_HOUSE_ID), not by the detail's SEND_SH_ID.
                oQuery.Sql("   AND DCS.CAR_STOCK_HOUSE_ID IN (" + dicData["CAR_STOCK_HOUSE_ID_LIST"].ToString() + ") ");
            }
            //有效性判断
            if (dicData.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicData["SUPPLY_STATUS"]))
            {
                // SUPPLY_STATUS is tested on the inner-joined configuration view VP, so it narrows
                // rows by a property of the vehicle config/colour/interior combination.
                oQuery.Sql("   AND VP.SUPPLY_STATUS IN (" + dicData["SUPPLY_STATUS"].ToString() + ") ");
            }
            //库存类型
            if (dicData.ContainsKey("IF_ONLINE_LIST") && !string.IsNullOrEmpty(dicData["IF_ONLINE_LIST"]))
            {
                // IF_ONLINE_LIST and the keyed IF_ONLINE filter both test the stock record's
                // DCS.IF_ONLINE.
                oQuery.Sql("  AND DCS.IF_ONLINE IN (" + dicData["IF_ONLINE_LIST"].ToString() + ") ");
            }
            //VIN
            if (dicData.ContainsKey("VIN") && !string.IsNullOrEmpty(dicData["VIN"]))
            {
                // The VIN condition is not bound by key. StringHelper.SplitJointWhereStr builds
                // its text from the column name, the raw input and the value 17.
                oQuery.Sql(StringHelper.SplitJointWhereStr("A.VIN", dicData["VIN"], 17));
            }
            //代理商代码
            if (dicData.ContainsKey("DLR_RELATION_LIST") && !string.IsNullOrEmpty(dicData["DLR_RELATION_LIST"]))
            {
                // DLR_RELATION_LIST holds relate codes, not dealer IDs. The subquery maps them
                // through T_VE_DB_DLR_RELATION to the DLR_ID values that A.DLR_ID must fall in.
                // Without this list, a non-empty USER_ID adds the caller's dealer scope from
                // QueryUserDealer through the OR helper.
                oQuery.Sql("  AND A.DLR_ID IN (SELECT DR.DLR_ID FROM T_VE_DB_DLR_RELATION DR WHERE DR.RELATE_CODE IN (" + dicData["DLR_RELATION_LIST"].ToString() + ")) ");
            }
            else
            {
                if (dicData.ContainsKey("USER_ID") && dicData["USER_ID"].Length > 0)
                {
                    var uDicData = new Dictionary<string, string>();
                    uDicData["USER_ID"] = dicData["USER_ID"];
                    var dCommonRule = new DCommonRule();
                    var dealerCode = dCommonRule.QueryUserDealer(uDicData); //查询登录用户的有效权限
                    oQuery.Sql(StringHelper.GetQueryConditionUseOr(dealerCode, "A.DLR_ID", 600));
                }
            }

            // Any non-empty OUT_RULE value adds this block. Inside the inner parentheses, AND
            // binds tighter than OR. A row passes in two cases. First, status is '600' and
            // MAKE_CASH_TYPE_ID is not '3'; a null MAKE_CASH_TYPE_ID fails this case. Second,
            // status is '600', MAKE_CASH_TYPE_ID is '3', DCS.DFDLC_FLAG is '1', and either
            // DF_CHANGE_STORE is 1 or DF_CHANGE_STORE is 0 and an enabled 'H4' in-store detail
            // exists for the VIN. A missing SBR link counts as 0 through NVL.
            if (dicData.ContainsKey("OUT_RULE") && !string.IsNullOrEmpty(dicData["OUT_RULE"]))
            {
                oQuery.Sql(@" AND ((A.PUR_STATUS = '600' AND A.MAKE_CASH_TYPE_ID <> '3') OR
                               (A.PUR_STATUS = '600' AND A.MAKE_CASH_TYPE_ID = '3' AND
                               DCS.DFDLC_FLAG = '1' AND (NVL(SBR.DF_CHANGE_STORE, 0) = 0 AND
                                  EXISTS (SELECT 1
                                            FROM T_VE_BU_IN_STORE_ORDER_D ISOD
                                           WHERE ISOD.INSTOCK_TYPE = 'H4'
                                             AND ISOD.VIN = A.VIN
                                             AND ISOD.IS_ENABLE = '1') OR
        (NVL(SBR.DF_CHANGE_STORE, 0) = 1)) )) ");
            }

            // CASH_TYPE_ID matches the header row. PUR_STATUS, FI_STATUS and WL_STATUS below match
            // the detail row.
            oQuery.Sql("CASH_TYPE_ID", "   AND B.CASH_TYPE_ID =@CASH_TYPE_ID/*资金类型ID*/");
            oQuery.Sql("PUR_STATUS", "   AND A.PUR_STATUS =@PUR_STATUS /*明细采购单状态*/");
            oQuery.Sql("FI_STATUS", "   AND A.FI_STATUS =@FI_STATUS /*明细财务状态*/");
            oQuery.Sql("WL_STATUS", "   AND A.WL_STATUS =@WL_STATUS /*物流状态*/");
            // The filter calls FUN_GET_CANUSED_SELF_AMT with the detail's MAKE_CASH_TYPE_ID. The
            // REMAIN output column comes from FUN_GET_CANUSED_TOTAL_AMT with 'Y' instead. The
            // REMAIN input is converted with to_number before the comparison.
            oQuery.Sql("REMAIN", "   AND PACK_DLR_ACCOUNT.FUN_GET_CANUSED_SELF_AMT(A.DLR_ID,A.DLR_ACCOUNT_ID,A.MAKE_CASH_TYPE_ID) >=to_number(@REMAIN) /*可用金额*/");
            // The scalar subquery joins bill changes of type '11' that reached status 'E' to
            // sale-order details for the same VIN. ROWNUM <= 1 keeps it to one value. If no such
            // change exists the subquery yields null, the comparison is unknown, and the row is
            // dropped whenever BEGIN_DATE is supplied.
            oQuery.Sql("BEGIN_DATE", @"   AND  (SELECT BC.CREATED_DATE FROM T_VE_BU_BILL_CHANGE BC, T_VE_BU_SALE_ORDER_D SOD WHERE BC.BILL_TYPE = '11' AND BC.AFTER_STATUS = 'E' AND SOD.VIN = A.VIN AND BC.BILL_CODE = SOD.SUB_SALE_ORDER_CODE  AND ROWNUM <= 1)  >=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')");
            // END_DATE adds one day in Oracle date arithmetic and compares with <=. An end of a
            // given day at 00:00:00 therefore covers that whole day and also the next day's exact
            // midnight. The other end bounds below use < with +1.
            oQuery.Sql("END_DATE", @"   AND  (SELECT BC.CREATED_DATE FROM T_VE_BU_BILL_CHANGE BC, T_VE_BU_SALE_ORDER_D SOD WHERE BC.BILL_TYPE = '11' AND BC.AFTER_STATUS = 'E' AND SOD.VIN = A.VIN AND BC.BILL_CODE = SOD.SUB_SALE_ORDER_CODE  AND ROWNUM <= 1) <=TO_DATE(@END_DATE,'YYYY-MM-DD HH24:MI:SS')+1");
            // Start bounds are inclusive. Each end bound adds one day and compares with <, so an
            // end value at 00:00:00 of a day takes in every time on that day.
            oQuery.Sql("CONFIR_DATE_START", " AND  B.CONFIR_DATE>=TO_DATE(@CONFIR_DATE_START,'YYYY-MM-DD HH24:MI:SS')");
            oQuery.Sql("CONFIR_DATE_END", "AND B.CONFIR_DATE<TO_DATE(@CONFIR_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");
            oQuery.Sql("ASSGIN_DATE_BEGIN", " AND  A.ASSIGN_DATE>=TO_DATE(@ASSGIN_DATE_BEGIN,'YYYY-MM-DD HH24:MI:SS')");
            oQuery.Sql("ASSGIN_DATE_END", "AND A.ASSIGN_DATE<TO_DATE(@ASSGIN_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");
            oQuery.Sql("OUT_CONFIRM_START", "AND  A.OUT_CONFIRIM_DATE>=TO_DATE(@OUT_CONFIRM_START,'YYYY-MM-DD HH24:MI:SS')");
            oQuery.Sql("OUT_CONFIRM_END", "AND  A.OUT_CONFIRIM_DATE<TO_DATE(@OUT_CONFIRM_END,'YYYY-MM-DD HH24:MI:SS')+1");
            oQuery.Sql("PUR_DATE_BEGIN", " AND  B.PUR_DATE>=TO_DATE(@PUR_DATE_BEGIN,'YYYY-MM-DD HH24:MI:SS')");
            oQuery.Sql("PUR_DATE_END", "AND B.PUR_DATE<TO_DATE(@PUR_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");
            // A detail row with no logistics status counts as 0 here, so it passes whenever
            // WL_STATUS_SPECIAL is above 0.
            oQuery.Sql("WL_STATUS_SPECIAL", "   AND NVL(A.WL_STATUS,0) <@WL_STATUS_SPECIAL /*物流状态特殊*/");
            //车型配置
            oQuery.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID =@CAR_CONFIG_ID /*车型配置ID*/");
            //车身颜色
            oQuery.Sql("CAR_COLOR_ID", "   AND A.CAR_COLOR_ID =@CAR_COLOR_ID /*车身颜色ID*/");
            //内饰颜色
            oQuery.Sql("CAR_INCOLOR_ID", "   AND A.CAR_INCOLOR_ID=@CAR_INCOLOR_ID /*内饰颜色ID*/");
            // A comma splits the input. "P1,P2" gives two parts and becomes IN ('P1','P2'), with
            // any single quote doubled first. "P1" gives one part and goes to the keyed Like call
            // instead. "P1," also splits into two parts and becomes IN ('P1','').
            if (dicData.ContainsKey("PUR_ORDER_CODE") && !string.IsNullOrEmpty(dicData["PUR_ORDER_CODE"].ToString()))
            {
                string[] pur_order_codes = dicData["PUR_ORDER_CODE"].ToString().Split(',');
                if (pur_order_codes.Length > 1)
                {
                    oQuery.Sql("   AND B.PUR_ORDER_CODE IN ('" + dicData["PUR_ORDER_CODE"].ToString().Replace("'", "''").Replace(",", "','") + "')");
                }
                else
                {
                    oQuery.Like("PUR_ORDER_CODE", "   AND B.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE");
                }
            }
            // The keyed filters from here on match single values on the brand code, the stock
            // record's IF_ONLINE, and the detail's DNAF repay flag and certificate flag.
            oQuery.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/");
            oQuery.Sql("IF_ONLINE", "   AND DCS.IF_ONLINE =@IF_ONLINE/*库存类型*/");
            oQuery.Sql("DNAF_REPAY_FLAG", " AND  A.DNAF_REPAY_FLAG=@DNAF_REPAY_FLAG");
            oQuery.Sql("IS_CERT", " AND  A.IS_CERT=@IS_CERT");
            // FREE_DUE_DATE bounds use the same inclusive-start, next-day-exclusive-end pattern as
            // the other date ranges.
            oQuery.Sql("FREE_DUE_DATE_START", "AND A.FREE_DUE_DATE>=TO_DATE(@FREE_DUE_DATE_START,'YYYY-MM-DD HH24:MI:SS')");
            oQuery.Sql("FREE_DUE_DATE_END", "AND A.FREE_DUE_DATE <TO_DATE(@FREE_DUE_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");
            // A row with a null IS_PAY counts as '0' here. IS_PAY "0" therefore also returns rows
            // that never had the flag set.
            oQuery.Sql("IS_PAY", " AND  NVL(A.IS_PAY,'0')=@IS_PAY");
            oQuery.Sql("PUR_DATE_START", "AND  B.PUR_DATE>=TO_DATE(@PUR_DATE_START,'YYYY-MM-DD HH24:MI:SS')");
            oQuery.Sql("PUR_DATE_END", "AND B.PUR_DATE<TO_DATE(@PUR_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");


            // ORDER BY must be the final fragment, with the newest detail rows first. Any
            // condition appended after this call would land after the ORDER BY clause.
            oQuery.Sql(@" ORDER BY A.CREATED_DATE DESC
                        ");
            // QueryPage runs the assembled SQL with the same dicData the filters were read from
            // and returns its dictionary result unchanged.
            return oQuery.QueryPage(dicData);
        }
        #endregion
    }
}
