/*
 * Builds and runs two Oracle queries over big-customer orders. Each joins a sale order header and
 * detail to the matching VIP order header and detail, the buying customer, the ordering dealer and
 * a car configuration/colour view, keeping only SALE_TYPE_ID '4'. Each method starts a fresh
 * SqlQueryParser with its own fixed SELECT, appends AND clauses chosen from the keys of dicParam,
 * then hands the same dictionary to Query. QueryBigCustOrderInfo returns a wide row with lookup
 * names, mortgage figures and the update-control IDs of all four order tables, and runs under the
 * caller's transaction. QueryBigCustOrderInfoForExcel returns a narrower export row and unions its
 * filtered SELECT with whatever ReturnSQLDLR appends.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using VELTALIX.TEC.Data;
using VELTALIX.TEC;
using System.Collections;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DBigCustOrder
    {
        /// <summary>
        /// Rows are driven by the pairing of a sale order detail with its VIP order detail, and an
        /// extra matching CIN or VP row repeats a line. Keys missing from dicParam or holding empty
        /// strings add no hand-built clause, and tran goes straight to Query at the end.
        /// </summary>
        public DataTable QueryBigCustOrderInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A new parser per call keeps fragments from earlier calls out of this query, and
            // everything appended below follows the base WHERE text in call order.
            SqlQueryParser sqp = new SqlQueryParser();
            // The text ends inside the WHERE clause, so every later fragment starts with AND. CS
            // is outer-joined with (+), so orders without a VIN or stock record still appear with
            // a null ASSING_CODE, while CI, CIN, VP and OD are inner joins that drop unmatched
            // orders. The four UPDATE_CONTROL_ID columns need separate aliases because a DataTable
            // cannot hold duplicate column names. MONTFEE returns NULL when MORTGAGE_TIMES is null
            // or zero instead of dividing by zero; a fee of 12000 over 12 terms gives 1000. Inside
            // the delivery-dealer subqueries, alias OD means the inner T_MDM_ORG_DLR, not the
            // ordering dealer.
            sqp.Sql(@"SELECT VP.CAR_BRAND_CN, /*品牌名称*/
                                                   VP.CAR_BRAND_CODE, /*品牌编码*/
                                                   SO.SALE_ORDER_CODE, /*订单单号*/
                                                   CI.CUST_NAME, /*客户名称*/
                                                   CI.DLR_CUST_NO, /*专营店客户编码*/
                                                   SO.SALE_ORDER_DATE, /*订单时间*/
                                                   F_CYVATRA_GET_EMPNAME_BY_EMPID(SO.CA_EMP_ID) EMP_NAME, /*业务代表*/
                                                   F_CYVATRA_GET_EMPNAME_BY_EMPID(VO.ORDER_EMP_ID) ORDER_EMP_NAME, /*下单业代*/
                                                   F_CYVATRA_GET_EMPNAME_BY_EMPID(VO.FEAT_EMP_ID) FEAT_EMP_NAME, /*业绩业代*/
                                                   OD.DLR_SHORT_NAME, /*下单专营店*/
                                                   SOD.SUB_SALE_ORDER_CODE, /*子订单号*/
                                                   VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                                                   VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                                                   VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                                   (SELECT BA.BANK_NAME
                                                      FROM T_VE_DB_DLR_BANK BA
                                                        WHERE BA.BANK_ID = VO.CBANK_ID) BANK_NAME, /*按揭银行*/
                                                   (SELECT SH.CAR_HOUSE_NAME
                                                      FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                                     WHERE SH.ANSWER_CODE = DELIVERY_FAC_HW_CODE) DELIVERY_HOUSE_NAME, /*交车仓库*/
                                                   VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                                   VP.CAR_CONFIG_ID, /*车型ID*/
                                                   VO.PRICE, /*价格*/
                                                   VP.CAR_CONFIG_CODE, /*18位码*/
                                                   VP.CAR_COLOR_ID, /*颜色ID*/
                                                   VP.CAR_COLOR_NAMECODE, /* 车身颜色名称&编码*/
                                                   VP.CAR_INCOLOR_ID, /*内饰色ID*/
                                                   VP.CAR_INCOLOR_NAMECODE, /*内饰色名称&编码*/
                                                   VOD.VIP_ORDER_STATUS,
                                                   F_DB_GETLOOKVALUE('VE0263', VOD.VIP_ORDER_STATUS, '') VIP_ORDER_STATUS_NAME, /*订单状态*/
                                                   SOD.VIN, /*VIN码*/
                                                   CS.ASSING_CODE, /*分配号*/
                                                   PRE_DELIVER_DATE, /*交车完成预定日*/
                                                   (SELECT OD.DLR_SHORT_NAME
                                                      FROM T_MDM_ORG_DLR OD
                                                     WHERE OD.DLR_ID = SOD.DELIVERY_DLR_ID) DELIVERY_DLR_NAME, /*交车专营店*/
                                                   (SELECT OD.DLR_CODE
                                                      FROM T_MDM_ORG_DLR OD
                                                     WHERE OD.DLR_ID = SOD.DELIVERY_DLR_ID) DELIVERY_DLR_CODE, /*交车专营店编码*/
                                                   SOD.DELIVERY_DLR_ID, /*交车专营店ID*/
                                                   VOD.DELIVERY_QTY AS NUM, /*数量*/
                                                   F_DB_GETLOOKVALUE('VE0013', CIN.VIP_TYPE_CODE, '') VIP_TYPE_CODE_NAME, /*大客户类型*/
                                                   SO.SALE_ORDER_ID, /*销售主单ID*/
                                                   SO.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_SALE_M, /*销售主单并发控制ID*/
                                                   SOD.SALE_ORDER_D_ID, /*销售子单ID*/
                                                   SOD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_SALE_D, /*销售子单并发控制ID*/
                                                   VO.VIP_ORDER_ID, /*大客户主单ID*/
                                                   VO.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_VIP_M, /*大客户主单并发控制ID*/
                                                   VOD.VIP_ORDER_D_ID, /*大客户子单ID*/
                                                   VOD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_VIP_D, /*大客户子单并发控制ID*/
                                                   VO.EXPECT_DELIVERY_DATE, /*希望交车日期*/
                                                   VO.DELIVERY_DIVISION, /*发车区分编码*/
                                                   VO.CBANK_ID, /*按揭银行ID*/
                                                   F_DB_GETLOOKVALUE('VE0214', VO.DELIVERY_DIVISION, '') DELIVERY_DIVISIONNAME, /*发车区分*/
                                                   VO.MORTGAGE_FEE, /*按揭金额*/
                                                   DECODE(NVL(VO.MORTGAGE_TIMES, 0),
                                                          0,
                                                          NULL,
                                                          NVL(VO.MORTGAGE_FEE, 0) / NVL(VO.MORTGAGE_TIMES, 0)) MONTFEE, /*每期金额*/
                                                   VO.PAY_TYPE, /*付款方式编码*/
                                                   VO.BUY_TYPE, /*购买类型编码*/
                                                   F_DB_GETLOOKVALUE('VE0117', VO.PAY_TYPE, '') PAY_TYPENAME, /*付款方式*/
                                                   F_DB_GETLOOKVALUE('VE0215', VO.BUY_TYPE, '') BUY_TYPENAME, /*购车类型*/
                                                   VO.MORTGAGE_TIMES, /*期数*/
                                                   VO.BUY_FOR, /*用途编码*/
                                                   F_DB_GETLOOKVALUE('VE0216', VO.BUY_FOR, '') BUY_FORNAME, /*用途*/
                                                   VOD.REJECT_REASON_CODE, /*驳回原因编码*/
                                                   F_DB_GETLOOKVALUE('VE0264', VOD.REJECT_REASON_CODE, '') REJECT_REASON_NAME, /*驳回原因中文名称*/
                                                   SOD.FACT_PRICE, /*总金额*/
                                                   VO.TAX_RATE, /*购置费*/
                                                   VO.TRAVAL_FEE, /*运输费*/
                                                   VO.OTHER_ITEM_1, /*其他项目一*/
                                                   VO.OTHER_SUM_1, /*其他项目金额一*/
                                                   VO.OTHER_ITEM_2, /*其他项目二*/
                                                   VO.OTHER_SUM_2, /*其他项目金额二*/
                                                   SOD.DELIVERY_FAC_HW_CODE,
                                                   '发车' SEND_CAR /*发车*/
                                              FROM T_VE_BU_SALE_ORDER    SO,
                                                   T_VE_BU_SALE_ORDER_D  SOD,
                                                   T_VE_BU_VIP_ORDER     VO,
                                                   T_VE_BU_VIP_ORDER_D   VOD,
                                                   T_MDM_DLR_CUST_INFO   CI,
                                                   T_MDM_DLR_CUST_INTENT CIN,
                                                   T_MDM_DLR_CAR_STORE   CS,
                                                   v_ve_base_cartypeconfigcolor          VP,
                                                   T_MDM_ORG_DLR         OD
                                             WHERE SO.SALE_ORDER_ID = SOD.SALE_ORDER_ID
                                               AND SO.SALE_TYPE_ID = '4'
                                               AND SOD.SALE_ORDER_D_ID = VOD.SALE_ORDER_D_ID
                                               AND VO.VIP_ORDER_ID = VOD.VIP_ORDER_ID
                                               AND SO.BUY_CUST_ID = CI.DLR_CUST_NO
                                               AND CI.DLR_CUST_NO = CIN.DLR_CUST_NO
                                               AND SOD.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                                               AND SOD.CAR_COLOR_ID = VP.CAR_COLOR_ID
                                               AND SOD.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                                               --AND SOD.SALE_DLR_ID = VP.DLR_ID
                                               AND SOD.SALE_DLR_ID = OD.DLR_ID
                                               AND SOD.VIN = CS.VIN(+)
                        ");
            // The value is not concatenated here. The clause carries a @CAR_BRAND_CODE placeholder
            // named like the key passed beside it, and dicParam is handed to Query at the end.
            sqp.Sql("CAR_BRAND_CODE", @"AND VOD.CAR_BRAND_CODE =@CAR_BRAND_CODE");  
            // Same keyed pattern as the brand filter, applied to the VIP order detail ID.
            sqp.Sql("VIP_ORDER_D_ID", @"AND VOD.VIP_ORDER_D_ID =@VIP_ORDER_D_ID");
            // CUST_NAME holds comma-separated fragments that are OR-ed together as substring
            // matches inside one parenthesised group. The group as a whole is then ANDed with the
            // other conditions; without the parentheses the OR would escape them.
            if (dicParam.ContainsKey("CUST_NAME") && !string.IsNullOrEmpty(dicParam["CUST_NAME"]))
            {
                sqp.Sql(" AND (");
                // Split keeps empty pieces. "A,,B" yields three items, and the empty one becomes
                // LIKE '%%', which matches every non-null name, so the whole group passes for any
                // named customer.
                string[] strs = dicParam["CUST_NAME"].Split(new char[] { ',' });
                for (int i = 0; i < strs.Length; i++)
                {
                    // Only the first term omits OR, so for "A,B" the group reads AND ( name LIKE
                    // '%A%' OR name LIKE '%B%' ).
                    if (i == 0)
                    {
                        // Each single quote is doubled so a value like a'b stays inside the Oracle
                        // string literal. The text is still concatenated into the SQL, and any %
                        // or _ in it keeps its LIKE wildcard meaning.
                        sqp.Sql(" CI.CUST_NAME LIKE '%" + strs[i].Replace("'", "''") + "%'");
                    }
                    else
                    {
                        sqp.Sql("OR  CI.CUST_NAME LIKE '%" + strs[i].Replace("'", "''") + "%'");
                    }
                   
                }
                // Closes the group opened above; the open and close must stay paired or the
                // statement will not parse.
                sqp.Sql(")");
            }
            // The raw string goes through this class's ToSqlInList and is placed between IN ( and
            // ). Whatever that returns must therefore form a valid Oracle IN list.
            if (dicParam.ContainsKey("SALE_DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["SALE_DLR_ID_LIST"]))
            {
                sqp.Sql(" AND SOD.SALE_DLR_ID IN (" + ToSqlInList(dicParam["SALE_DLR_ID_LIST"]) + ")");
            } 
            // Same comma-separated OR group as CUST_NAME, matched against the sale order code.
            if (dicParam.ContainsKey("SALE_ORDER_CODE") && !string.IsNullOrEmpty(dicParam["SALE_ORDER_CODE"]))
            {
                sqp.Sql(" AND (");
                string[] strs1 = dicParam["SALE_ORDER_CODE"].Split(new char[] { ',' });
                for (int i = 0; i < strs1.Length; i++)
                {
                    if (i == 0)
                    {
                        sqp.Sql(" SO.SALE_ORDER_CODE LIKE '%" + strs1[i].Replace("'", "''") + "%'");
                    }
                    else
                    {
                        sqp.Sql("OR  SO.SALE_ORDER_CODE LIKE '%" + strs1[i].Replace("'", "''") + "%'");
                    }
                   
                }
                sqp.Sql(")");
            }
            // The status list and the single keyed status filter that follows are both ANDed in.
            // If both are given, a single status outside the list yields no rows.
            if (dicParam.ContainsKey("VIP_ORDER_STATUS_LIST") && !string.IsNullOrEmpty(dicParam["VIP_ORDER_STATUS_LIST"]))
            {
                sqp.Sql(" AND VOD.VIP_ORDER_STATUS IN (" + ToSqlInList(dicParam["VIP_ORDER_STATUS_LIST"]) + ")");
            }
            sqp.Sql("VIP_ORDER_STATUS", @"AND VOD.VIP_ORDER_STATUS=@VIP_ORDER_STATUS");
            // The start bound is inclusive from midnight of the given YYYY-MM-DD day.
            sqp.Sql("SALE_ORDER_DATE_START", @" AND SO.SALE_ORDER_DATE >=TO_DATE(@SALE_ORDER_DATE_START,'YYYY-MM-DD')");
            // Adding 1 to the parsed end date and comparing with < makes the whole end day count.
            // An end of day D admits SALE_ORDER_DATE values up to, but not including, midnight at
            // the start of D+1.
            sqp.Sql("SALE_ORDER_DATE_END", @"AND SO.SALE_ORDER_DATE< TO_DATE(@SALE_ORDER_DATE_END,'YYYY-MM-DD')+1");
            // Exact equality with a parsed date at midnight, so it only hits EXPECT_DELIVERY_DATE
            // values stored without a time part.
            sqp.Sql("EXPECT_DELIVERY_DATE", @"AND VO.EXPECT_DELIVERY_DATE=TO_DATE(@EXPECT_DELIVERY_DATE,'YYYY-MM-DD')");
            // OD is joined on SOD.SALE_DLR_ID, so ORDERDLES restricts the same dealer column as
            // SALE_DLR_ID_LIST, and when both are given they are ANDed.
            if (dicParam.ContainsKey("ORDERDLES") && !string.IsNullOrEmpty(dicParam["ORDERDLES"]))
            {
                sqp.Sql(" AND OD.DLR_ID IN (" + ToSqlInList(dicParam["ORDERDLES"]) + ")");
            } 
            // CHANGEDLRS filters on the sale detail's delivery dealer, not the ordering dealer.
            if (dicParam.ContainsKey("CHANGEDLRS") && !string.IsNullOrEmpty(dicParam["CHANGEDLRS"]))
            {
                sqp.Sql("AND SOD.DELIVERY_DLR_ID IN (" + ToSqlInList(dicParam["CHANGEDLRS"]) + ")");
            } 
            // The value goes through the same list conversion as the dealer lists and is matched
            // against SO.CA_EMP_ID, the column that also feeds EMP_NAME in this query.
            if (dicParam.ContainsKey("CA_EMP_ID") && !string.IsNullOrEmpty(dicParam["CA_EMP_ID"]))
            {
                sqp.Sql("AND SO.CA_EMP_ID IN (" + ToSqlInList(dicParam["CA_EMP_ID"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                sqp.Sql(" AND SOD.CAR_CONFIG_ID IN (" + ToSqlInList(dicParam["CAR_CONFIG_ID"]) + ")");
            }
            // ASSING_CODE lives in the outer-joined CS. An order without a stock record has a null
            // ASSING_CODE, and LIKE on null is never true, so supplying this key drops such
            // orders.
            if (dicParam.ContainsKey("ASSING_CODE") && !string.IsNullOrEmpty(dicParam["ASSING_CODE"]))
            {
                sqp.Sql(" AND (");
                string[] strs1 = dicParam["ASSING_CODE"].Split(new char[] { ',' });
                for (int i = 0; i < strs1.Length; i++)
                {
                    if (i == 0)
                    {
                        sqp.Sql(" CS.ASSING_CODE LIKE '%" + strs1[i].Replace("'", "''") + "%'");
                    }
                    else
                    {
                        sqp.Sql("OR  CS.ASSING_CODE LIKE '%" + strs1[i].Replace("'", "''") + "%'");
                    }
                   
                }
                sqp.Sql(")");
            }
            // Every clause must be appended before this call. Query receives the same dicParam so
            // the keyed placeholders can take their values, and it runs with tran.
            return sqp.Query(dicParam, tran);
        }
        #region 大客户订单导出
        /// <summary>
        /// 大客户订单导出
        /// </summary>
        public DataTable QueryBigCustOrderInfoForExcel(IDictionary<string, string> dicParam)
        {
            // Export variant: no transaction reaches Query, and the statement is a UNION of this
            // filtered SELECT with the part ReturnSQLDLR appends.
            SqlQueryParser sqp = new SqlQueryParser();
            // Selects 22 columns, so the part appended after UNION must produce the same number of
            // columns, in this order, with compatible types. UNION also removes duplicate rows
            // across both parts. PD and SH are chained outer joins, so orders with no linked
            // purchase detail still appear with null CAR_HOUSE_NAME and OUT_CONFIRIM_DATE. CIN is
            // not joined here, so customers without an intent row are kept, and EMP_NAME comes
            // from VO.ORDER_EMP_ID.
            sqp.Sql(@"SELECT VP.CAR_BRAND_CN, /*品牌名称*/
                               SO.SALE_ORDER_CODE, /*订单单号*/
                               CI.CUST_NAME, /*客户名称*/
                               SO.SALE_ORDER_DATE, /*订单时间*/
                               F_CYVATRA_GET_EMPNAME_BY_EMPID(VO.ORDER_EMP_ID) EMP_NAME, /*业务代表*/
                               OD.DLR_SHORT_NAME, /*下单专营店*/
                               SOD.SUB_SALE_ORDER_CODE, /*子订单号*/
                               VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                               VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                               VP.SMALL_CAR_TYPE_CODE, /*车型*/
                               VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                               VP.CAR_CONFIG_CODE, /*18位码*/
                               VP.CAR_COLOR_NAMECODE, /* 车身颜色名称&编码*/
                               VP.CAR_INCOLOR_NAMECODE, /*内饰色名称&编码*/
                               VOD.VIP_ORDER_STATUS,
                               F_DB_GETLOOKVALUE('VE0263', VOD.VIP_ORDER_STATUS, '') VIP_ORDER_STATUS_NAME, /*订单状态*/
                               SOD.VIN, /*VIN码*/
                               CS.ASSING_CODE, /*分配号*/
                               SH.CAR_HOUSE_NAME,
                               PRE_DELIVER_DATE, /*交车完成预定日*/
                               (SELECT OD.DLR_SHORT_NAME
                                  FROM T_MDM_ORG_DLR OD
                                 WHERE OD.DLR_ID = SOD.DELIVERY_DLR_ID) DELIVERY_DLR_NAME, /*交车专营店*/
                                PD.OUT_CONFIRIM_DATE
                          FROM T_VE_BU_SALE_ORDER   SO,
                               T_VE_BU_SALE_ORDER_D SOD,
                               T_VE_BU_VIP_ORDER    VO,
                               T_VE_BU_VIP_ORDER_D  VOD,
                               T_MDM_DLR_CUST_INFO  CI,
                               T_MDM_DLR_CAR_STORE  CS,
                               T_VE_BU_PUR_ORDER_D PD,
                               T_VE_DB_CAR_STOCK_HOUSE SH,
                               v_ve_base_cartypeconfigcolor         VP,
                               T_MDM_ORG_DLR        OD
                         WHERE SO.SALE_ORDER_ID = SOD.SALE_ORDER_ID
                           AND SO.SALE_TYPE_ID = '4'
                           AND SOD.SALE_ORDER_D_ID = VOD.SALE_ORDER_D_ID
                           AND VO.VIP_ORDER_ID = VOD.VIP_ORDER_ID
                           AND SO.BUY_CUST_ID = CI.DLR_CUST_NO
                           AND SOD.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND SOD.CAR_COLOR_ID = VP.CAR_COLOR_ID
                           AND SOD.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                           --AND SOD.SALE_DLR_ID = VP.DLR_ID
                           AND SOD.SALE_DLR_ID = OD.DLR_ID
                           AND SOD.VIN = CS.VIN(+)
                           AND SOD.Link_Order_Id=PD.PUR_ORDER_D_ID(+)
                           AND PD.Send_Sh_Id=SH.CAR_STOCK_HOUSE_ID(+) ");
            sqp.Sql("CAR_BRAND_CODE", @"AND VOD.CAR_BRAND_CODE =@CAR_BRAND_CODE");
            // Brand-list filter added on top of the single keyed brand; both apply when both keys
            // are set.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sqp.Sql(" AND VOD.CAR_BRAND_CODE IN (" + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + ")");
            }
            // Same comma-separated OR group, quote doubling and empty-piece behaviour as in
            // QueryBigCustOrderInfo.
            if (dicParam.ContainsKey("CUST_NAME") && !string.IsNullOrEmpty(dicParam["CUST_NAME"]))
            {
                sqp.Sql(" AND (");
                string[] strs = dicParam["CUST_NAME"].Split(new char[] { ',' });
                for (int i = 0; i < strs.Length; i++)
                {
                    if (i == 0)
                    {
                        sqp.Sql(" CI.CUST_NAME LIKE '%" + strs[i].Replace("'", "''") + "%'");
                    }
                    else
                    {
                        sqp.Sql("OR  CI.CUST_NAME LIKE '%" + strs[i].Replace("'", "''") + "%'");
                    }

                }
                sqp.Sql(")");
            }
            if (dicParam.ContainsKey("SALE_ORDER_CODE") && !string.IsNullOrEmpty(dicParam["SALE_ORDER_CODE"]))
            {
                sqp.Sql(" AND (");
                string[] strs1 = dicParam["SALE_ORDER_CODE"].Split(new char[] { ',' });
                for (int i = 0; i < strs1.Length; i++)
                {
                    if (i == 0)
                    {
                        sqp.Sql(" SO.SALE_ORDER_CODE LIKE '%" + strs1[i].Replace("'", "''") + "%'");
                    }
                    else
                    {
                        sqp.Sql("OR  SO.SALE_ORDER_CODE LIKE '%" + strs1[i].Replace("'", "''") + "%'");
                    }

                }
                sqp.Sql(")");
            }
            if (dicParam.ContainsKey("VIP_ORDER_STATUS_LIST") && !string.IsNullOrEmpty(dicParam["VIP_ORDER_STATUS_LIST"]))
            {
                sqp.Sql(" AND VOD.VIP_ORDER_STATUS IN (" + ToSqlInList(dicParam["VIP_ORDER_STATUS_LIST"]) + ")");
            }
            // Same date window as the query above: the start is inclusive, and the end day is
            // inclusive through the +1 and the strict <.
            sqp.Sql("SALE_ORDER_DATE_START", @" AND SO.SALE_ORDER_DATE >=TO_DATE(@SALE_ORDER_DATE_START,'YYYY-MM-DD')");
            sqp.Sql("SALE_ORDER_DATE_END", @"AND SO.SALE_ORDER_DATE< TO_DATE(@SALE_ORDER_DATE_END,'YYYY-MM-DD')+1");
            // Ordering-dealer and delivery-dealer lists behave as in QueryBigCustOrderInfo.
            if (dicParam.ContainsKey("ORDERDLES") && !string.IsNullOrEmpty(dicParam["ORDERDLES"]))
            {
                sqp.Sql(" AND OD.DLR_ID IN (" + ToSqlInList(dicParam["ORDERDLES"]) + ")");
            }
            if (dicParam.ContainsKey("CHANGEDLRS") && !string.IsNullOrEmpty(dicParam["CHANGEDLRS"]))
            {
                sqp.Sql("AND SOD.DELIVERY_DLR_ID IN (" + ToSqlInList(dicParam["CHANGEDLRS"]) + ")");
            }
            if (dicParam.ContainsKey("CA_EMP_ID") && !string.IsNullOrEmpty(dicParam["CA_EMP_ID"]))
            {
                sqp.Sql("AND SO.CA_EMP_ID IN (" + ToSqlInList(dicParam["CA_EMP_ID"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                sqp.Sql(" AND SOD.CAR_CONFIG_ID IN (" + ToSqlInList(dicParam["CAR_CONFIG_ID"]) + ")");
            }
            // The colour and interior-colour lists exist only in the export and narrow on the sale
            // detail's IDs.
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                sqp.Sql(" AND SOD.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_ID"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                sqp.Sql(" AND SOD.CAR_INCOLOR_ID IN (" + ToSqlInList(dicParam["CAR_INCOLOR_ID"]) + ")");
            }
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // A standard VIN is 17 characters. A value of that length or shorter is taken as
                // one partial VIN and matched anywhere in SOD.VIN. A longer value is treated as
                // several VINs and goes through ToSqlInList for exact IN matching, so one full VIN
                // followed by a comma, at 18 characters, takes the list branch.
                if (dicParam["VIN"].Length <= 17)
                {
                    // This path uses the parser's Like helper with the VIN key and percent signs
                    // on both sides, so the value is not concatenated here.
                    sqp.Like("VIN", "  AND   SOD.VIN   LIKE @VIN", PercentSignStyle.BothSide);
                }
                else
                {
                    sqp.Sql(" AND SOD.VIN IN (" + ToSqlInList(dicParam["VIN"]) + ")");
                }
                    
            }
            // Same OR group on the outer-joined stock record, with the same effect of dropping
            // orders that have no stock record.
            if (dicParam.ContainsKey("ASSING_CODE") && !string.IsNullOrEmpty(dicParam["ASSING_CODE"]))
            {
                sqp.Sql(" AND (");
                string[] strs1 = dicParam["ASSING_CODE"].Split(new char[] { ',' });
                for (int i = 0; i < strs1.Length; i++)
                {
                    if (i == 0)
                    {
                        sqp.Sql(" CS.ASSING_CODE LIKE '%" + strs1[i].Replace("'", "''") + "%'");
                    }
                    else
                    {
                        sqp.Sql("OR  CS.ASSING_CODE LIKE '%" + strs1[i].Replace("'", "''") + "%'");
                    }

                }
                sqp.Sql(")");
            }
            // Every filter meant for the first SELECT must be appended before this point; anything
            // added after it belongs to the second SELECT.
            sqp.Sql(" union ");
            // ReturnSQLDLR receives the parser already holding the first SELECT and UNION, plus
            // the same dicParam. The parser it returns replaces sqp, so that is the one queried
            // next.
            sqp = ReturnSQLDLR(sqp, dicParam);
            // Null is passed for the transaction, and dicParam again supplies the values for any
            // keyed placeholders in the combined text.
            return sqp.Query(dicParam, null);
        }
        #endregion
    }
}
