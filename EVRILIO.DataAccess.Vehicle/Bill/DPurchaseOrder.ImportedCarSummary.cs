/*
 * Reads purchase-order detail lines that are in status 320 and have a sending warehouse, turns
 * chosen lines into an imported-car summary order, and reads the imported summary input table by
 * month. QueryImportPurchaseOrder builds one Oracle SELECT through SqlQueryParser by appending
 * dealer, vehicle and date conditions. SafeSqlList, using SqlListPattern, screens the raw lists
 * that are concatenated into that SQL. GatheringImportPurchaseOrder takes detail IDs from its
 * Pur_Orders table and works inside the caller's transaction: it writes a summary header and one
 * summary detail per line, moves each purchase detail from 320 to 330, and then stores the count
 * on the header. Because the query returns only status 320, lines that have been gathered stop
 * appearing in it, while QueryImportBase works on its own table and shares nothing with the other
 * two.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.Tools;
using System;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 整车采购单表
    /// </summary>
    public partial class DPurchaseOrder
    {
        /// <summary>
        /// 拼接到SQL中的列表值格式：引号字面量或字母数字，以逗号分隔
        /// </summary>
        private static readonly Regex SqlListPattern = new Regex(@"\A\s*('[^']*'|[A-Za-z0-9_\-]+)(\s*,\s*('[^']*'|[A-Za-z0-9_\-]+))*\s*\z");

        /// <summary>
        ///  查询导入采购单
        ///  检索条件:USER_ID(人员ID)
        ///           DLR_IDS(专营店ID)
        ///           CAR_CONFIG_IDS(车型配置ID)
        ///           CAR_COLOR_IDS(颜色ID)
        ///           CAR_INCOLOR_IDS(内饰ID)
        ///           OUT_CON_BEGIN_DATE(查询所有采购单的起始时间)
        ///           OUT_CON_END_DATE(查询所有采购单的终止时间)
        /// </summary>
        /// <param name="dicParam">检索条件</param>
        /// <returns>内容</returns>
        public IDictionary<string, object> QueryImportPurchaseOrder(IDictionary<string, string> dicParam)
        {
            // A new parser is made for each call, so conditions cannot carry over from earlier
            // calls; every fragment below is appended, in order, to this one statement.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The base statement inner-joins detail A to header B, to VP on config, colour and
            // interior with all three enable flags '1', and to VD on dealer. A line whose
            // combination is disabled, or whose dealer is not in VD, is therefore not returned.
            // PUR_STATUS '320' with a non-null SEND_SH_ID is the state that
            // GatheringImportPurchaseOrder expects and changes to 330. WHERE 1 = 1 lets every
            // appended fragment begin with AND.
            sqlParser.Sql(@"SELECT 0 IS_SELECT,
                               A.CAN_OUT_CONFIRM_DATE,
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
                               B.SUPPLY_ID, /*供应商ID*/
                               B.PURCHASE_ORDER_TYPE_ID, /*采购单类型ID*/
                               (SELECT OT.ORDER_TYPE_NAME
                                  FROM T_VE_DB_ORDER_TYPE OT
                                 WHERE OT.ORDER_TYPE_ID = B.PURCHASE_ORDER_TYPE_ID) ORDER_TYPE_NAME, /*采购单类型*/
                               B.CASH_TYPE_ID, /*资金类型ID*/
                               (SELECT PT.PURCASH_TYPE_NAME
                                  FROM T_VE_DB_PURCASH_TYPE PT
                                 WHERE PT.PURCASH_TYPE_ID = B.CASH_TYPE_ID) PURCASH_TYPE_NAME, /*资金类型*/
                               A.DEDUCT_CASH_TYPE_ID, /*扣款现金账户ID*/
                               /*(SELECT PT.PURCASH_TYPE_NAME
                                                                                      FROM T_VE_DB_PURCASH_TYPE PT
                                                                                     WHERE PT.PURCASH_TYPE_ID = A.DEDUCT_CASH_TYPE_ID)*/
                               '自筹现金' DEDUCT_PUR_TYPE_NAME, /*扣款现金账户*/
                               B.DELIVER_MODE_ID, /*送货方式ID*/
                               F_DB_GETLOOKVALUE('VE0079', B.DELIVER_MODE_ID, '') DELIVER_MODE, /*送货方式*/
                               B.PUR_DATE, /*采购日期*/
                               TO_CHAR(B.PUR_DATE, 'YYYY-MM-DD') PUR_DATE_STR, /*采购日期字符*/
                               B.PUR_STATUS, /*采购单状态*/
                               F_DB_GETLOOKVALUE('VE0074', B.PUR_STATUS, '') PUR_STATUS_NAME, /*采购单状态名*/
                               B.WL_STATUS, /*物流状态*/
                               F_DB_GETLOOKVALUE('VE0047', B.WL_STATUS, '') WL_STATUS_NAME, /*物流状态名*/
                               B.FI_STATUS, /*财务状态*/
                               F_DB_GETLOOKVALUE('VE0142', B.FI_STATUS, '') FI_STATUS_NAME, /*财务状态名*/
                               B.PRE_DELIVERY_DATE, /*预计交车日期*/
                               B.CONFIR_EMP_ID, /*确认人员*/
                               B.CONFIR_DATE, /*确认时间*/
                               B.AUDIT_EMP_ID, /*审核人员*/
                               B.AUDIT_DATE, /*审核日期*/
                               B.MAKE_EMP_ID, /*制单人员*/
                               F_CYVATRA_GET_EMPNAME_BY_USERID(B.MAKE_EMP_ID) MAKE_EMP, /*制单人员名*/
                               B.PV_AUDIT_EMP_ID, /*PV审核人员*/
                               B.PV_AUDITOR, /*PV审核人*/
                               B.PV_REJECT_EMP_ID, /*PV驳回人员*/
                               B.PV_REJECT_DATE, /*PV驳回时间*/
                               B.SPECIAL_REASON, /*特殊采购原因*/
                               B.IS_ENABLE, /*是否可用*/
                               DECODE(B.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用名*/
                               B.UPDATE_CONTROL_ID, /*并发控制字段*/
                               A.PUR_ORDER_D_CODE, /*采购单明细单号*/
                               A.CAR_PRODUCT_PRICE, /*产品采购价*/
                               A.CAR_PRICE, /*车身价*/
                               A.CAR_COLOR_PRICE, /*车身颜色价*/
                               A.CAR_INCOLOR_PRICE, /*内饰颜色价*/
                               A.CAR_CONFIG_PRICE, /*配置采购价*/
                               A.PUR_QTY, /*采购数量*/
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
                               (SELECT SH.CAR_HOUSE_NAME
                                  FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                 WHERE SH.CAR_STOCK_HOUSE_ID = A.SEND_SH_ID AND SH.IS_ENABLE='1') SEND_SH, /*发车仓库*/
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
                               VP.CAR_BRAND_CN, /*品牌名称*/
                               VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                               VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                               VP.SMALL_CAR_TYPE_CODE, /*车型*/
                               VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                               VP.CAR_CONFIG_CODE, /*18位码*/
                               VP.CAR_COLOR_NAMECODE CAR_COLOR, /* 车身颜色名称&编码*/
                               VP.CAR_INCOLOR_NAMECODE CAR_INCOLOR, /*内饰色名称&编码*/
                               VP.COLORPRICE, /* 车身颜色价*/
                               VP.INCOLORPRICE, /* 内饰价*/
                               --VP.CARRPRICE, /* 车身价*/
                               --VP.DLRPURPRICE TOTAL_PRICE, /* 总价*/
                               --VP.DLRPURPRICE, /* 车辆单价*/
                               A.PV_INSTORE_DATE, /*PV入库日期*/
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
                               A.DELIVERY_DLR_ID, /*交货专营店ID*/
                               (SELECT OD.DLR_SHORT_NAME
                                  FROM T_MDM_ORG_DLR OD
                                 WHERE OD.DLR_ID = A.DELIVERY_DLR_ID) DELIVERY_DLR_SHORT_NAME, /*交货专营店简称*/
                               A.CAR_BRAND_CODE, /*品牌编码*/
                               A.IS_ENABLE IS_ENABLE_DETAIL, /*明细是否可用*/
                               DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_DNAME, /*明细是否可用名*/
                               A.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_DETAIL, /*明细并发控制字段*/
                               A.LINK_ORDER_CODE, /*关联单号*/
                               A.PRE_PUR_STATUS, /*采购单前状态*/
                               A.CAROUT_PRI_FLAG, /*自动出货优化标识*/
                               A.WAIT_ASSIGN_TIME, /*进入分配池时间*/
                               A.FREEZE_TIME, /*冻结时间*/
                               A.FIRST_LOGISTICS_TIME, /*首次物流执行计划时间*/
                               A.FIRST_DELIVERY_TIME, /*首次送车通知时间*/
                               A.FIRST_OUT_STOCK_TIME, /*首次出库时间*/
                               A.FIRST_OUT_DOOR_TIME, /*首次出门时间*/
                               A.FIRST_TRUN_IN_STOCK_TIME, /*首次转入入库时间*/
                               A.LAST_TRUN_IN_STOCK_TIME, /*最后转入入库时间*/
                               A.LAST_LOGISTICS_TIME, /*最后物流执行计划时间*/
                               A.LAST_DELIVERY_TIME, /*最后送车通知时间*/
                               A.LAST_OUT_STOCK_TIME, /*最后出库时间*/
                               A.LAST_OUT_DOOR_TIME, /*最后出门时间*/
                               A.LOGISTICS_PLACE, /*物流配送地*/
                               A.REPAY_TYPE, /*还款方式：值列表：VE0191*/
                               F_DB_GETLOOKVALUE('VE0191', A.REPAY_TYPE, '') REPAY_TYPE_NAME, /*还款方式名*/
                               A.DNAF_REPAY_FLAG, /*是否DNAF还款*/
                               DECODE(A.DNAF_REPAY_FLAG, '1', '是', '0', '否', '') DNAF_REPAY_FLAG_NAME, /*是否DNAF还款名*/
                               A.DNAF_REPAY_TIME /*DNAF还款确认日期*/
                          FROM T_VE_BU_PUR_ORDER_D A,
                               T_VE_BU_PUR_ORDER   B,
                               V_VE_BASE_CARTYPECONFIGCOLOR        VP,
                               V_CYVATRA_DLR_ORG_VE      VD
                         WHERE 1 = 1
                           AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                           AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
                           AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID  
                           AND VP.IS_ENABLE = '1'
                           AND VP.COLOR_IS_ENABLE = '1'
                           AND VP.INCOLOR_IS_ENABLE = '1'
                           AND A.DLR_ID = VD.DLR_ID
                           AND A.PUR_STATUS = '320'
                           AND A.SEND_SH_ID IS NOT NULL
                        ");
            //专营店权限
            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"]))
            {
                // A dealer list supplied by the caller takes precedence over the user's dealer
                // scope; the helper turns the list and the column into a condition on A.DLR_ID.
                sqlParser.Sql( StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "A.DLR_ID", 600));

            }
            else
            {
                //用户专营店权限范围 
                IDictionary<string, string> mDicParam = new Dictionary<string, string>();
                // USER_ID is indexed directly, so it is required whenever DLR_IDS is absent or
                // empty; a Dictionary throws KeyNotFoundException for a missing key.
                mDicParam["USER_ID"] = dicParam["USER_ID"];
                // The dealer-scope lookup always runs with brand code "4", whatever CAR_BRAND_CODE
                // filter is applied further down.
                mDicParam["CAR_BRAND_CODE"] = "4";
                DCommonRule mDCommonRule = new DCommonRule();
                // The returned string is passed to the same helper as DLR_IDS, so it is treated as
                // the same kind of dealer list.
                string strUserDealer = mDCommonRule.QueryUserDealer(mDicParam);

                // A null or empty scope both mean the user has no dealers.
                if (string.IsNullOrEmpty(strUserDealer))
                {
                    // In Oracle an empty string literal is NULL and IN (NULL) matches nothing, so
                    // a user without dealer scope gets no rows, not every dealer.
                    sqlParser.Sql(" AND A.DLR_ID IN ('') ");
                }
                else
                {
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(strUserDealer,
                                                                 "A.DLR_ID", 600));
                }
            }
            
            // Each optional filter is added only when its key is present and non-empty; a missing
            // or empty key leaves that dimension unfiltered.
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"]))
            {
                // Configuration IDs go through the helper like dealer IDs; the colour and interior
                // lists below are instead concatenated directly after screening.
                sqlParser.Sql( StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_IDS"].ToString(), "A.CAR_CONFIG_ID", 600));
            }

            if (dicParam.ContainsKey("CAR_COLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_IDS"]))
            {
                // The raw list is pasted between the parentheses, so it must already be
                // SQL-shaped, e.g. 'C1','C2'. SafeSqlList replaces anything that fails
                // SqlListPattern with '', which makes the IN list match no row instead of running
                // arbitrary text.
                sqlParser.Sql("   AND A.CAR_COLOR_ID IN (" + SafeSqlList(dicParam["CAR_COLOR_IDS"].ToString()) + ") /*颜色ID*/");
            }

            if (dicParam.ContainsKey("CAR_INCOLOR_IDS") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_IDS"]))
            {
                // The screening is the same as for colours: 'I1', 'I2' passes, while X Y, which
                // has a space between tokens but no comma, is replaced by ''.
                sqlParser.Sql("   AND A.CAR_INCOLOR_ID IN (" + SafeSqlList(dicParam["CAR_INCOLOR_IDS"].ToString()) + ") /*内饰ID*/");
            }
            if (dicParam.ContainsKey("OUT_CON_BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["OUT_CON_BEGIN_DATE"]))
            {
                // B.PUR_DATE is rendered as YYYYMMDD text, and for that format text order equals
                // date order, so the bound is expected as a quoted eight-digit string. A rejected
                // bound becomes '', which Oracle treats as NULL, so the comparison is never true
                // and every row is filtered out.
                sqlParser.Sql("   AND TO_CHAR(B.PUR_DATE,'YYYYMMDD') >=(" + SafeSqlList(dicParam["OUT_CON_BEGIN_DATE"].ToString()) + ")");
            }

            if (dicParam.ContainsKey("OUT_CON_END_DATE") && !string.IsNullOrEmpty(dicParam["OUT_CON_END_DATE"]))
            {
                // The upper bound is inclusive (<=), like the lower bound, and is screened the
                // same way; when both are given, only purchase dates inside the closed range
                // remain.
                sqlParser.Sql("   AND TO_CHAR(B.PUR_DATE,'YYYYMMDD')<=(" + SafeSqlList(dicParam["OUT_CON_END_DATE"].ToString()) + ")");
            }

            // These named conditions take their values from dicParam, which is later handed to
            // Query or QueryPage, and bind them as parameters instead of concatenating them.
            // PUR_ORDER_CODE is matched with LIKE against the header code.
            sqlParser.Like("PUR_ORDER_CODE", "   AND B.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE /*采购单编号*/", PercentSignStyle.Both); sqlParser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/", DbDataType.VarChar);
            // This condition filters on the header's purchase order type through the ORDER_TYPE_ID
            // parameter taken from dicParam.
            sqlParser.Sql("ORDER_TYPE_ID", "   AND B.PURCHASE_ORDER_TYPE_ID = @ORDER_TYPE_ID /*品牌编码*/", DbDataType.VarChar);
            // ORDER BY must be the last fragment, because any condition appended after it would
            // follow the ORDER BY clause. Sorting by header ID keeps the lines of one purchase
            // order next to each other.
            sqlParser.Sql("ORDER BY B.PUR_ORDER_ID");
            bool bFlag = false;
            // IS_ALL chooses between an unpaged and a paged result. Only the exact text "1"
            // selects the unpaged result; any other value, such as "true" or "Y", is paged.
            if (dicParam.ContainsKey("IS_ALL") && !string.IsNullOrEmpty(dicParam["IS_ALL"]))
            {
                if (dicParam["IS_ALL"].ToString() == "1")
                {
                    bFlag = true;
                }
            }

            if (bFlag == true)
            {
                // The unpaged table is wrapped in a dictionary under StaticConstant.DT_RESULT, so
                // both branches return the same type.
                IDictionary<string, object> dicResult = new Dictionary<string, object>();

                dicResult[StaticConstant.DT_RESULT] = sqlParser.Query(dicParam, null);
                return dicResult;
            }
            else
            {
                // The paged branch returns QueryPage's dictionary unchanged, with dicParam passed
                // so the named conditions can read their values.
                return sqlParser.QueryPage(dicParam, null);
            }
        }

        /// <summary>
        /// 校验拼接到SQL中的列表值，不合法时返回空串字面量
        /// </summary>
        /// <param name="value">列表值</param>
        /// <returns>可拼接的值</returns>
        private static string SafeSqlList(string value)
        {
            // The input is returned unchanged only when the whole string, anchored by \A and \z,
            // is one or more comma-separated tokens. Each token must be a single-quoted literal
            // with no inner quote, or a bare run of letters, digits, _ or -. For example, 'A1',
            // 'B2' and C01,C02 pass, while 'A'B' and A;B fail and yield ''.
            return SqlListPattern.IsMatch(value) ? value : "''";
        }

        /// <summary>
        /// 进口车汇总单保存
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dic">参数</param>
        /// <returns>内容</returns>
        public IDictionary<string, object> GatheringImportPurchaseOrder(DbTransaction tran, IDictionary<string, object> dic)
        {
            // dicSql is cleared and refilled before each statement, and every statement runs on
            // tran. The method never commits or rolls back, so the caller must roll back whenever
            // a DataAccessException escapes after a write.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            string strSql = string.Empty;
            int iNum = 0;


            // All validation happens before any write, so these failures leave the transaction
            // untouched. Pur_Orders must be a DataTable with a PUR_ORDER_D_ID column, because the
            // cast below throws for any other type.
            if (!dic.ContainsKey("Pur_Orders"))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.GatheringImportPurchaseOrder,获取采购单明细单失败！");
            }

            DataTable dtOrder = (DataTable)dic["Pur_Orders"];
            // An empty table is rejected here, so a header with zero lines is never created.
            if (dtOrder.Rows.Count <= 0)
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.GatheringImportPurchaseOrder,获取采购单明细单为空！");
            }
            // CREATOR and MODIFIER must both be present and non-empty, since their text is reused
            // for the header and for every detail row.
            if (!dic.ContainsKey("CREATOR") || string.IsNullOrEmpty(dic["CREATOR"].ToString()))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.GatheringImportPurchaseOrder,创建人为空！");
            }

            if (!dic.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dic["MODIFIER"].ToString()))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.GatheringImportPurchaseOrder,创建人为空！");
            }
            //主表
            IDictionary<string, string> dicSql = new Dictionary<string, string>();
            string strHeaderId = string.Empty;
            // The summary number comes from the order-code generator on the same transaction,
            // keyed by the summary type and DLR_ID. DLR_ID is indexed directly, so it must be
            // present in dic.
            string strTotalNo = DBHelper.GetOrderCode(tran, OrderCodeType.进口车汇总单, dic["DLR_ID"].ToString());
            // TOTAL_QTY starts at '0' and is set only after every detail succeeds. TOTAL_ID is
            // produced by SYS_GUID inside the database, so C# does not know it after this insert.
            strSql = @"INSERT INTO T_VE_BU_IMPORT_TOTAL_ORDER A
                      (A.TOTAL_ID,A.TOTAL_NO,A.TOTAL_QTY,A.TOTAL_STATUS,A.CREATOR,A.CREATED_DATE,A.MODIFIER,A.LAST_UPDATED_DATE,A.IS_ENABLE,A.UPDATE_CONTROL_ID)
                      VALUES
                     (SYS_GUID(),@TOTAL_NO,'0',@TOTAL_STATUS,@CREATOR,SYSDATE,@MODIFIER,SYSDATE,'1',SYS_GUID())";

            dicSql.Add("TOTAL_NO", strTotalNo);
            dicSql.Add("TOTAL_STATUS", "1");
            dicSql.Add("CREATOR", dic["CREATOR"].ToString());
            dicSql.Add("MODIFIER", dic["MODIFIER"].ToString());

            iNum = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dicSql, string.Empty, tran);

            // An insert that affects no row counts as a failure and aborts the method.
            if (iNum == 0)
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.GatheringImportPurchaseOrder,保存进口车汇总单主表出错！");
            }
            strSql = string.Empty;
            dicSql.Clear();
            iNum = 0;

            //获取主表ID
            strSql = @"SELECT A.TOTAL_ID FROM  T_VE_BU_IMPORT_TOTAL_ORDER A WHERE A.TOTAL_NO=@TOTAL_NO";
            // The generated TOTAL_ID is read back by TOTAL_NO on the same transaction, which can
            // see the uncommitted insert; if several rows match, the first one is taken.
            dicSql.Add("TOTAL_NO", strTotalNo);
            DataTable dtHeader = DBVairable.QueryDataByVairableWithTrans(strSql, dicSql, string.Empty, tran);
            if (dtHeader.Rows.Count > 0)
            {
                strHeaderId = dtHeader.Rows[0]["TOTAL_ID"].ToString();
            }
            else
            {
                // Reaching this point means the header was already inserted on tran, so the
                // caller's rollback must undo it.
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.GatheringImportPurchaseOrder,获取主表ID！");
            }

            // iQty counts lines that were both inserted and moved to the new status; since any
            // failure throws, it equals dtOrder.Rows.Count once the loop finishes.
            int iQty = 0; //汇总数量

            //明细表

            for (int i = 0; i < dtOrder.Rows.Count; i++)
            {
                strSql = string.Empty;
                dicSql.Clear();
                iNum = 0;
                strSql = @"INSERT INTO T_VE_BU_IMPORT_TOTAL_ORDER_D B
                         (B.TOTAL_D_ID,B.TOTAL_ID,B.PUR_ORDER_D_ID,B.TOTAL_STATUS,B.CREATOR,B.CREATED_DATE,B.MODIFIER,B.LAST_UPDATED_DATE,B.IS_ENABLE,B.UPDATE_CONTROL_ID)
                          VALUES
                         (SYS_GUID(),@TOTAL_ID,@PUR_ORDER_D_ID,@TOTAL_STATUS,@CREATOR,SYSDATE,@MODIFIER,SYSDATE,'1',SYS_GUID())";

                // Each summary detail links the header ID to one purchase detail line and starts
                // with status "1".
                dicSql.Add("TOTAL_ID", strHeaderId);
                dicSql.Add("PUR_ORDER_D_ID", dtOrder.Rows[i]["PUR_ORDER_D_ID"].ToString());
                dicSql.Add("TOTAL_STATUS", "1");
                dicSql.Add("CREATOR", dic["CREATOR"].ToString());
                dicSql.Add("MODIFIER", dic["MODIFIER"].ToString());

                iNum = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dicSql, string.Empty, tran);

                if (iNum == 0)
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.GatheringImportPurchaseOrder,保存进口车汇总单明细表出错！");
                }

                strSql = string.Empty;
                dicSql.Clear();
                iNum = 0;
                // The status guard makes the move from 320 to 330 conditional, so a line that was
                // already gathered updates no row and aborts the whole summary. For example, with
                // rows D1, D2, D1, the third pass finds D1 already at 330, iNum is 0, and the
                // exception is thrown after three summary details have been written.
                strSql = @"UPDATE T_VE_BU_PUR_ORDER_D C
                           SET C.PUR_STATUS='330'
                          WHERE C.PUR_ORDER_D_ID=@PUR_ORDER_D_ID
                           AND C.PUR_STATUS='320'";

                dicSql.Add("PUR_ORDER_D_ID", dtOrder.Rows[i]["PUR_ORDER_D_ID"].ToString());

                iNum = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dicSql, string.Empty, tran);

                if (iNum == 0)
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.GatheringImportPurchaseOrder,更新采购单出错！");
                }
                iQty = iQty + 1;
            }

            //更新主表数量
            strSql = string.Empty;
            dicSql.Clear();
            iNum = 0;
            // The count is concatenated as text: three rows give iQty 3, Convert.ToDecimal gives
            // 3, and TOTAL_QTY becomes '3'. Only TOTAL_ID is bound as a parameter.
            strSql = @"UPDATE T_VE_BU_IMPORT_TOTAL_ORDER D
                        SET D.TOTAL_QTY='" + Convert.ToDecimal(iQty) + "'       WHERE D.TOTAL_ID=@TOTAL_ID";
            dicSql.Add("TOTAL_ID", strHeaderId);
            iNum = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dicSql, string.Empty, tran);

            if (iNum == 0)
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.GatheringImportPurchaseOrder,更新主表数量出错！");
            }

            // The success flag "1" and the user message are returned only after every statement
            // above has affected at least one row.
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "汇总进口车采购订单成功！";
            return dicResult;
        }

        /// <summary>
        /// 查询进口车汇总统计
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns>内容</returns>
        public IDictionary<string, object> QueryImportBase(IDictionary<string, string> dicParam)
        {
            // This query runs outside any transaction and reads enabled T_VE_BU_IMPORT_TOTAL_IN
            // rows without paging.
            StringBuilder stbSql = new StringBuilder();
            IDictionary<string, string> dicSql = new Dictionary<string, string>();
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            // ROWNUM numbers the rows in fetch order, and since there is no ORDER BY, that
            // numbering has no fixed order.
            stbSql.Append(@"SELECT ROWNUM,
                                A.TOTAL_IN_ID,
                                A.IN_TYPE,
                                A.REGION,
                                A.RECEIVER,
                                A.BUYER,
                                A.ORDER_MONTH,
                                A.ORDER_PERIOD_TYPE,
                                A.PRODUCT_MONTH,
                                A.PRODUCT_PERIOD_TYPE,
                                A.BASE_SERIES_CODE,
                                A.MODEL_NAME,
                                A.PACK_CODE,
                                A.SPEC_CODE,
                                A.REGION_CODE,
                                A.PRODUCT_BUYER,
                                A.CAR_COLOR_CODE,
                                A.CAR_INCOLOR_CODE,
                                A.ORDER_TYPE,
                                A.QTY,
                                A.CREATED_DATE   
                                FROM T_VE_BU_IMPORT_TOTAL_IN A 
                                WHERE A.IS_ENABLE='1'");

            // ORDER_MONTH is an exact equality bound as a parameter; if the key is missing or
            // empty, enabled rows from every month are returned.
            if (dicParam.ContainsKey("ORDER_MONTH") && !string.IsNullOrEmpty(dicParam["ORDER_MONTH"]))
            {
                stbSql.Append(" AND  A.ORDER_MONTH=@ORDER_MONTH");
                dicSql.Add("ORDER_MONTH", dicParam["ORDER_MONTH"].ToString());
            }

            // The table is stored under the literal key "dt_Result", so callers must read that key
            // from the returned dictionary.
            dicResult["dt_Result"] = DBVairable.QueryDataByVairable(stbSql.ToString(), dicSql, string.Empty, (string)null);

            return dicResult;
        }

    }
}
