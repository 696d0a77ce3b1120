/*
 * Lists purchase order detail lines that carry a VIN, together with their order header, car model
 * and color data, dealer, stock record and the dealer's available amount. The method first writes
 * a fixed Oracle SELECT whose WHERE clause starts with 1 = 1. It then appends optional AND
 * fragments, one after another, driven by keys in dicData. Some list values are spliced into the
 * text as IN lists. Other values are left as @ placeholders, and the same dictionary is handed to
 * Query at the end, after the ORDER BY clause.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurchaseOrder
    {

        /// <summary>
        /// 采购订单订单查询，包含车的资源分配结果
        /// </summary>
        public DataTable QueryVINPurOrderAll(IDictionary<string, string> dicData)
        {

            // The parser collects SQL text in call order. The base SELECT must therefore come
            // first and the ORDER BY last, because every filter in between begins with AND and
            // relies on the WHERE 1 = 1 that precedes it.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The scalar subquery gives NULL when DEDUCT_CASH_TYPE_ID is NULL or matches no row.
            // The first DECODE maps '1' to 是 and every other value, NULL included, to 否. The
            // package function runs once per returned row.
            sqlParser.Sql(@"SELECT DECODE(A.DNAF_REPAY_FLAG, '1', '是', '否') 是否DNAF还款,
                        (SELECT PT.PURCASH_TYPE_NAME
                                  FROM T_VE_DB_PURCASH_TYPE PT
                                 WHERE PT.PURCASH_TYPE_ID = A.DEDUCT_CASH_TYPE_ID) 扣款现金账户, /*扣款现金账户*/
                               VP.CAR_BRAND_CN 品牌, /*品牌名称*/ 
                                B.PUR_ORDER_CODE 采购单编号, /*采购单编号*/  
                                A.VIN VIN码, /*VIN*/    
                               /*       VD.AREA_NAME, \*地区名称*\
                                             VD.BIG_AREA_NAME, \*大区名称*\
                                             VD.SMALL_AREA_NAME, \*小区名称*\
                                             VD.PROVINCE_NAME, \*省份名称*\
                                             VD.CITY_NAME, \*城市名称*\*/
                               VD.DLR_SHORT_NAME 专营店, /*专营店简称*/
                               PACK_DLR_ACCOUNT.FUN_GET_CANUSED_TOTAL_AMT(A.DLR_ID,
                                                                          A.DLR_ACCOUNT_ID,
                                                                          'Y') AS 专营店可用金额, /*专营店可用金额*/
                               
                               VP.CAR_SERIES_CNCODE 车系, /*车系名称&编码*/
                               VP.BASE_SERIES_CNCODE 基准车系, /*基准车系名称&编码*/
                               VP.SMALL_CAR_TYPE_CN 车型, /*车型名称*/");
            // Oracle does not allow an unquoted identifier to start with a digit, so this alias is
            // wrapped in double quotes, built from char literals.
            sqlParser.Sql(" VP.CAR_CONFIG_CODE  " + '"' + "18位码" + '"' + ", /*18位码*/");
            // The three price columns come from the detail row A rather than from VP. A plain join
            // to DCS on VIN drops lines whose VIN is NULL or absent from the store table. The (+)
            // keeps stock records that have no matching stock house. VP must match on config,
            // color and interior all together.
            sqlParser.Sql(@"VP.CAR_COLOR_NAMECODE 车身颜色, /* 车身颜色名称&编码*/
                               --VP.COLORPRICE 车身颜色价, /* 车身颜色价*/
                               A.CAR_COLOR_PRICE COLORPRICE, /*车身颜色价*/
                               VP.CAR_INCOLOR_NAMECODE 内饰色, /*内饰色名称&编码*/
                               --VP.INCOLORPRICE 内饰价, /* 内饰价*/
                               A.CAR_INCOLOR_PRICE INCOLORPRICE, /*内饰颜色价*/
                               A.VIN VIN码, /*VIN*/
                               --VP.CARRPRICE 车身价, /* 车身价*/
                               A.CAR_PRICE CARRPRICE, /*车身价*/
                               B.PUR_DATE 下单日期,
                               F_CYVATRA_GET_EMPNAME_BY_EMPID(B.MAKE_EMP_ID) 下单人, /*制单人员名*/
                               A.CAN_OUT_CONFIRM_DATE 出货确认日期, /*允许出货确认日期*/
                               A.FREE_DUE_DATE 免息到期日期, /*免息到期日期*/
                               DECODE(A.IS_PAY, '1', '已还款', '0', '未还款', '') 还款状态, /*是否还款名*/
                               DECODE(A.IS_CERT, '1', '已发', '0', '未发', '') 是否发合格证, /*是否合格证名*/
                               A.REPAYMENT_DATE 还款日期 /*还款日期*/
                          FROM T_VE_BU_PUR_ORDER_D     A,
                               T_VE_BU_PUR_ORDER       B,
                               --V_VE_PRODUCE            VP,
                               V_VE_BASE_CARTYPECONFIGCOLOR VP,
                               T_MDM_DLR_CAR_STORE     DCS, /*库存车*/
                               T_VE_DB_CAR_STOCK_HOUSE SH,
                               V_CYVATRA_DLR_ORG_VE          VD
                         WHERE 1 = 1
                           AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                           AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
                           AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                          -- AND VP.IS_ENABLE = '1'
                           --AND VP.COLOR_IS_ENABLE = '1'
                           --AND VP.INCOLOR_IS_ENABLE = '1'
                           AND A.VIN = DCS.VIN
                           AND DCS.CAR_STOCK_HOUSE_ID = SH.CAR_STOCK_HOUSE_ID(+)
                          -- AND A.DLR_ID = VP.DLR_ID
                           AND A.DLR_ID = VD.DLR_ID");
            // The key name is passed along with a fragment that holds the matching
            // @DELIVER_MODE_ID placeholder. Its value reaches the parser only through
            // Query(dicData).
            sqlParser.Sql("DELIVER_MODE_ID", "   AND B.DELIVER_MODE_ID = @DELIVER_MODE_ID");
            // Each list filter checks that the key exists and that its value is non-empty. A
            // missing or empty key leaves the column unfiltered. The value goes through SafeInList
            // and is spliced into IN (...) as text, not bound as a parameter.
            if (dicData.ContainsKey("CASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicData["CASH_TYPE_ID_LIST"]))
            {
                sqlParser.Sql("   AND B.CASH_TYPE_ID IN (" + SafeInList(dicData["CASH_TYPE_ID_LIST"].ToString()) + ") /*资金类型ID*/");
            }
            if (dicData.ContainsKey("MAKE_CASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicData["MAKE_CASH_TYPE_ID_LIST"]))
            {
                sqlParser.Sql("   AND A.MAKE_CASH_TYPE_ID IN (" + SafeInList(dicData["MAKE_CASH_TYPE_ID_LIST"].ToString()) + ") /*资金类型ID*/");
            }
            
            #region 出货确认未还款订单查询
            // Only the value "1" adds these conditions, and any other value adds nothing. A NULL
            // IS_PAY counts as '0', so lines with no pay flag count as unpaid.
            if (dicData.ContainsKey("IS_PAYOFF") && !string.IsNullOrEmpty(dicData["IS_PAYOFF"]))
            {
                if (dicData["IS_PAYOFF"] == "1")
                {
                    sqlParser.Sql(@"   AND A.DEDUCT_CASH_TYPE_ID IS NULL
                                AND  A.OUT_CONFIRIM_DATE IS NOT NULL
                                AND NVL(A.IS_PAY ,0)='0'
                                AND A.PUR_STATUS<>'Z'
                    ");

                }
            }
            
            #endregion
           
            #region 免息还款查询
            // Only "1" turns this on. It fixes cash type '8' and finance status '40', and requires
            // a free-interest due date.
            if (dicData.ContainsKey("MXPayOff") && !string.IsNullOrEmpty(dicData["MXPayOff"]))
            {
                if (dicData["MXPayOff"] == "1")
                {
                    sqlParser.Sql(@"   AND A.MAKE_CASH_TYPE_ID IN ('8') /*资金类型ID*/
                                   AND A.FI_STATUS IN ('40')                                  
                                   AND A.PUR_STATUS>='700'
                                   AND A.PUR_STATUS NOT IN ('Z')
                                   AND A.FREE_DUE_DATE IS NOT NULL
                                   ");
                    // "1" requires a repayment date, and any other non-empty value requires that
                    // date to be NULL. The separate IS_PAY equality filter further down is
                    // appended as well, so both conditions apply together.
                    if (dicData.ContainsKey("IS_PAY") && !string.IsNullOrEmpty(dicData["IS_PAY"]))
                    {
                        if (dicData["IS_PAY"] == "1")
                        {
                            sqlParser.Sql("  AND A.REPAYMENT_DATE IS NOT NULL");
                        }
                        else 
                        {
                            sqlParser.Sql("  AND A.REPAYMENT_DATE IS  NULL");
                        }
                    }

                }
            }
            #endregion


            if (dicData.ContainsKey("DEDUCT_CASH_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicData["DEDUCT_CASH_TYPE_ID_LIST"]))
            {
                sqlParser.Sql("   AND A.DEDUCT_CASH_TYPE_ID IN (" + SafeInList(dicData["DEDUCT_CASH_TYPE_ID_LIST"].ToString()) + ") /*资金类型ID*/");
            }
            if (dicData.ContainsKey("ORDER_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicData["ORDER_TYPE_ID_LIST"]))
            {
                sqlParser.Sql("   AND B.PURCHASE_ORDER_TYPE_ID IN (" + SafeInList(dicData["ORDER_TYPE_ID_LIST"].ToString()) + ") /*采购单类型ID*/");
            }
            // Dealer scope follows a priority. An explicit DLR_ID_LIST wins. Otherwise the dealers
            // returned for USER_ID restrict A.DLR_ID. With neither key present, lines from all
            // dealers are returned.
            if (dicData.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicData["DLR_ID_LIST"]))
            {
                sqlParser.Sql("   AND A.DLR_ID IN (" + SafeInList(dicData["DLR_ID_LIST"].ToString()) + ") /*专营店ID*/");
            }
            else
            {
                if (dicData.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicData["USER_ID"]))
                {
                    // A new dictionary holding only USER_ID is built, so none of the other filter
                    // keys reach QueryUserDealer.
                    IDictionary<string, string> dic = new Dictionary<string, string>();
                    dic["USER_ID"] = dicData["USER_ID"];
                    DCommonRule common = new DCommonRule();

                    string dealerQuery = common.QueryUserDealer(dic);
                    // The dealer query result becomes a condition on A.DLR_ID through
                    // StringHelper.GetQueryConditionUseOr, with 600 passed as its third argument.
                    sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dealerQuery, "A.DLR_ID", 600));
                }
            }
            if (dicData.ContainsKey("PUR_STATUS_LIST") && !string.IsNullOrEmpty(dicData["PUR_STATUS_LIST"]))
            {
                sqlParser.Sql("   AND A.PUR_STATUS IN (" + SafeInList(dicData["PUR_STATUS_LIST"].ToString()) + ") /*资金类型ID*/");
            }
            if (dicData.ContainsKey("WL_STATUS_LIST") && !string.IsNullOrEmpty(dicData["WL_STATUS_LIST"]))
            {
                sqlParser.Sql("   AND A.WL_STATUS IN (" + SafeInList(dicData["WL_STATUS_LIST"].ToString()) + ") /*物流状态ID*/");
            }
            if (dicData.ContainsKey("FI_STATUS_LIST") && !string.IsNullOrEmpty(dicData["FI_STATUS_LIST"]))
            {
                sqlParser.Sql("   AND A.FI_STATUS IN (" + SafeInList(dicData["FI_STATUS_LIST"].ToString()) + ") /*财务状态ID*/");
            }
            // Unlike the other list filters, this list goes through both SafeInList and
            // GetQueryConditionUseOr, the same way as the dealer scope above.
            if (dicData.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_ID_LIST"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(SafeInList(dicData["CAR_CONFIG_ID_LIST"]), "A.CAR_CONFIG_ID", 600));
            }
            if (dicData.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_COLOR_ID_LIST"]))
            {
                sqlParser.Sql("   AND A.CAR_COLOR_ID IN (" + SafeInList(dicData["CAR_COLOR_ID_LIST"].ToString()) + ") /*颜色ID*/");
            }
            if (dicData.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_INCOLOR_ID_LIST"]))
            {
                sqlParser.Sql("   AND A.CAR_INCOLOR_ID IN (" + SafeInList(dicData["CAR_INCOLOR_ID_LIST"].ToString()) + ") /*内饰ID*/");
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE_LIST"]))
            {
                sqlParser.Sql("   AND A.CAR_BRAND_CODE IN (" + SafeInList(dicData["CAR_BRAND_CODE_LIST"].ToString()) + ") ");
            }
            if (dicData.ContainsKey("CAR_STOCK_HOUSE_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_STOCK_HOUSE_ID_LIST"]))
            {
                sqlParser.Sql("   AND DCS.CAR_STOCK_HOUSE_ID IN (" + SafeInList(dicData["CAR_STOCK_HOUSE_ID_LIST"].ToString()) + ") ");
            }
            if (dicData.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicData["SUPPLY_STATUS"]))
            {
                sqlParser.Sql("   AND VP.SUPPLY_STATUS IN (" + SafeInList(dicData["SUPPLY_STATUS"].ToString()) + ") ");
            }
            if (dicData.ContainsKey("IF_ONLINE_LIST") && !string.IsNullOrEmpty(dicData["IF_ONLINE_LIST"]))
            {
                sqlParser.Sql("  AND DCS.IF_ONLINE IN (" + SafeInList(dicData["IF_ONLINE_LIST"].ToString()) + ") ");
            }
            // The VIN filter is added through Like rather than Sql. Its value is bound from
            // dicData when Query runs.
            if (dicData.ContainsKey("VIN") && !string.IsNullOrEmpty(dicData["VIN"]))
            {
                sqlParser.Like("VIN", "   AND A.VIN LIKE @VIN /*VIN*/");
            }
            if (dicData.ContainsKey("DLR_RELATION_LIST") && !string.IsNullOrEmpty(dicData["DLR_RELATION_LIST"]))
            {
                // This keeps lines whose dealer has any relation code in the list, using a
                // subquery on T_VE_DB_DLR_RELATION.
                sqlParser.Sql("  AND A.DLR_ID IN (SELECT DR.DLR_ID FROM T_VE_DB_DLR_RELATION DR WHERE DR.RELATE_CODE IN (" + SafeInList(dicData["DLR_RELATION_LIST"].ToString()) + ")) ");
            }
            // Any non-empty value applies this rule. A line must have status '600' and either a
            // cash type other than '3', or cash type '3' with DFDLC_FLAG '1' on its stock record.
            if (dicData.ContainsKey("OUT_RULE") && !string.IsNullOrEmpty(dicData["OUT_RULE"]))
            {
                sqlParser.Sql(@" AND ((A.PUR_STATUS = '600' AND A.MAKE_CASH_TYPE_ID <> '3') OR
                               (A.PUR_STATUS = '600' AND A.MAKE_CASH_TYPE_ID = '3' AND
                               DCS.DFDLC_FLAG = '1')) ");
            }

            // These single-value equality filters are ANDed with the list forms above. Supplying
            // both CASH_TYPE_ID and CASH_TYPE_ID_LIST therefore requires both conditions to hold.
            sqlParser.Sql("CASH_TYPE_ID", "   AND B.CASH_TYPE_ID =@CASH_TYPE_ID/*资金类型ID*/");
            sqlParser.Sql("PUR_STATUS", "   AND A.PUR_STATUS =@PUR_STATUS /*明细采购单状态*/");
            sqlParser.Sql("FI_STATUS", "   AND A.FI_STATUS =@FI_STATUS /*明细财务状态*/");
            sqlParser.Sql("WL_STATUS", "   AND A.WL_STATUS =@WL_STATUS /*物流状态*/");
            // Each date range is inclusive at the start and uses "< end + 1" at the end, because
            // Oracle date plus 1 adds one day. An end value at 00:00:00 on day D therefore covers
            // all of D. Values must match the 'YYYY-MM-DD HH24:MI:SS' mask.
            sqlParser.Sql("CONFIR_DATE_START", " AND  B.CONFIR_DATE>=TO_DATE(@CONFIR_DATE_START,'YYYY-MM-DD HH24:MI:SS')");
            sqlParser.Sql("CONFIR_DATE_END", "AND B.CONFIR_DATE<TO_DATE(@CONFIR_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");
            sqlParser.Sql("ASSGIN_DATE_BEGIN", " AND  A.ASSIGN_DATE>=TO_DATE(@ASSGIN_DATE_BEGIN,'YYYY-MM-DD HH24:MI:SS')");
            sqlParser.Sql("ASSGIN_DATE_END", "AND A.ASSIGN_DATE<TO_DATE(@ASSGIN_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");
            sqlParser.Sql("OUT_CONFIRM_START", "AND  A.OUT_CONFIRIM_DATE>=TO_DATE(@OUT_CONFIRM_START,'YYYY-MM-DD HH24:MI:SS')");
            sqlParser.Sql("OUT_CONFIRM_END", "AND  A.OUT_CONFIRIM_DATE<TO_DATE(@OUT_CONFIRM_END,'YYYY-MM-DD HH24:MI:SS')+1");
            sqlParser.Sql("PUR_DATE_BEGIN", " AND  B.PUR_DATE>=TO_DATE(@PUR_DATE_BEGIN,'YYYY-MM-DD HH24:MI:SS')");
            sqlParser.Sql("PUR_DATE_END", "AND B.PUR_DATE<TO_DATE(@PUR_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");
            // NVL turns a NULL logistics status into 0, so lines with no status pass whenever the
            // given value is above 0.
            sqlParser.Sql("WL_STATUS_SPECIAL", "   AND NVL(A.WL_STATUS,0) <@WL_STATUS_SPECIAL /*物流状态特殊*/");
            sqlParser.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID =@CAR_CONFIG_ID /*车型配置ID*/");
            sqlParser.Sql("CAR_COLOR_ID", "   AND A.CAR_COLOR_ID =@CAR_COLOR_ID /*车身颜色ID*/");
            sqlParser.Sql("CAR_INCOLOR_ID", "   AND A.CAR_INCOLOR_ID=@CAR_INCOLOR_ID /*内饰颜色ID*/");
            // The order code filter is also added through Like rather than Sql, in the same way as
            // VIN.
            sqlParser.Like("PUR_ORDER_CODE", "   AND B.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE /*采购单编号*/");
            sqlParser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/");
            sqlParser.Sql("IF_ONLINE", "   AND DCS.IF_ONLINE =@IF_ONLINE/*库存类型*/");

            #region 还款及合格证条件
            // These equality filters on the repayment flag and the certificate flag compare the
            // stored values directly.
            sqlParser.Sql("DNAF_REPAY_FLAG", " AND  A.DNAF_REPAY_FLAG=@DNAF_REPAY_FLAG");
            sqlParser.Sql("IS_CERT", " AND  A.IS_CERT=@IS_CERT");
      

            sqlParser.Sql("FREE_DUE_DATE_START", "AND A.FREE_DUE_DATE>=TO_DATE(@FREE_DUE_DATE_START,'YYYY-MM-DD HH24:MI:SS')");
            sqlParser.Sql("FREE_DUE_DATE_END", "AND A.FREE_DUE_DATE <TO_DATE(@FREE_DUE_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");

            // NVL makes a NULL IS_PAY match the value "0", which agrees with the DECODE and the
            // unpaid filter earlier.
            sqlParser.Sql("IS_PAY", " AND  NVL(A.IS_PAY,'0')=@IS_PAY");
            // PUR_DATE_START is a second lower-bound key, used alongside PUR_DATE_BEGIN. If both
            // are supplied, both bounds apply.
            sqlParser.Sql("PUR_DATE_START", "AND  B.PUR_DATE>=TO_DATE(@PUR_DATE_START,'YYYY-MM-DD HH24:MI:SS')");
            sqlParser.Sql("PUR_DATE_END", "AND B.PUR_DATE<TO_DATE(@PUR_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1");

            
             #endregion
            // Rows are sorted newest first by creation date. This clause must stay last, because
            // any AND appended after it would break the statement.
            sqlParser.Sql(@" ORDER BY A.CREATED_DATE DESC
                        ");
            // The same dictionary that drove the fragments is passed to Query, which returns the
            // result as a DataTable.
            return sqlParser.Query(dicData);
        }
    }
}
