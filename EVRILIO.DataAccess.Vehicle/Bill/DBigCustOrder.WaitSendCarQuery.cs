/*
 * Lists sale sub-orders for bulk-customer sales that are waiting for a car to be sent, as one
 * paged query built from two branches joined by UNION. The first branch takes sale orders of type
 * '5' in dealer VIP state 'P' whose sub-order has no VIN yet. The second takes type '4' orders
 * whose VIP order detail has status 'E'. One SqlQueryParser collects, in call order, the outer
 * SELECT, the first branch and its optional filters, the UNION and second branch with their
 * filters, and the closing ORDER BY. The caller's dictionary decides which filters are added, and
 * the same dictionary is then handed to QueryPage, whose result is returned.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DBigCustOrder
    {
        /// <summary>
        /// 大客户信息查询(大客户车辆分配->待发车信息)
        /// </summary>
        public IDictionary<string, object> QueryWaitSendCar(IDictionary<string, string> dicParam)
        {
            // Fragments are appended to this parser strictly in call order, so every AND clause
            // lands in the WHERE of whichever branch was written most recently. Moving a filter
            // call past the UNION text moves it into the other branch.
            SqlQueryParser parser = new SqlQueryParser();

            // The opening "SELECT * FROM (" wraps both branches so that the final ORDER BY can
            // sort the combined rows by column alias. Both branches list the same columns in the
            // same order, so UNION lines them up by position. This branch fills the VIP-order
            // columns with '' placeholders to keep the column count equal. Its joins are inner
            // joins: a sub-order with no matching configuration, color and interior-color row in
            // VP, or with no dealer row, is left out.
            parser.Sql(@"SELECT *
                          FROM (SELECT 0 IS_SELECTED,
                                       VP.CAR_BRAND_CN,
                                       VP.CAR_BRAND_CODE, /*品牌编码*/
                                       F_CYVATRA_GET_BRAND_OEM(VP.CAR_BRAND_CODE) SUPPLY_DLR_ID,
                                       SO.SALE_ORDER_CODE, /*订单单号*/
                                       SO.SALE_TYPE_ID,
                                       SO.BUY_MODLE_ID,
                                       SO.BUY_TYPE_ID,
                                       SO.SALE_MODE_ID,
                                       SO.BUY_USER_ID,
                                       '' VIP_ORDER_STATUS,
                                       '' VIP_ORDER_D_CODE,
                                       CI.CUST_NAME, /*客户名称*/
                                       '' USE_Cust_Name,
                                       CI.DLR_CUST_NO, /*专营店客户编码*/
                                       CIN.INTENT_CUST_NO,  /*意向客户编码*/
                                       SO.SALE_ORDER_DATE, /*订单时间*/
                                       F_CYVATRA_GET_EMPNAME_BY_EMPID(SO.CA_EMP_ID) EMP_NAME, /*业务代表*/
                                       OD.DLR_SHORT_NAME, /*下单专营店*/
                                       SOD.SUB_SALE_ORDER_CODE, /*子订单号*/
                                       '1' NUM, /*数量*/
                                       F_DB_GETLOOKVALUE('VE0013', CIN.VIP_TYPE_CODE, '') VIP_TYPE_CODE_NAME, /*大客户类型*/
                                       VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                                       VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                                       VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                       VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                       VP.CAR_CONFIG_ID, /*车型ID*/
                                       VP.CAR_CONFIG_CODE, /*18位码*/
                                       VP.CAR_COLOR_ID, /*颜色ID*/
                                       VP.CAR_COLOR_NAMECODE, /* 车身颜色名称&编码*/
                                       VP.CAR_INCOLOR_ID, /*内饰色ID*/
                                       VP.CAR_INCOLOR_NAMECODE, /*内饰色名称&编码*/
                                       SOD.VIN, /*VIN码*/
                                       TO_CHAR(SOD.PRE_DELIVER_DATE,'YYYY-MM-DD') PRE_DELIVER_DATE, /*希望交车日*/
                                       SOD.DELIVERY_DLR_ID, /*交车专营店ID*/
                                       SOD.SALE_DLR_ID, /*销售专营店ID*/
                                       SO.SALE_ORDER_ID, /*销售主单ID*/
                                       SO.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_SALE_M, /*销售主单并发控制ID*/
                                       SOD.SALE_ORDER_D_ID, /*销售子单ID*/
                                       SOD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_SALE_D, /*销售子单并发控制ID*/
                                       '' VIP_ORDER_ID, /*大客户主单ID*/
                                       '' UPDATE_CONTROL_ID_VIP_M, /*大客户主单并发控制ID*/
                                       '' VIP_ORDER_D_ID, /*大客户子单ID*/
                                       '' UPDATE_CONTROL_ID_VIP_D, /*大客户子单并发控制ID*/
                                       '' REJECT_REASON_CODE, /*驳回原因编码*/
                                       F_DB_GETLOOKVALUE('VE0264', '', '') REJECT_REASON_NAME, /*驳回原因中文名称*/
                                       SOD.FACT_PRICE, /*总金额*/
                                       (SELECT OD.DLR_SHORT_NAME
                                          FROM T_MDM_ORG_DLR OD
                                         WHERE OD.DLR_ID = SOD.DELIVERY_DLR_ID) DELIVERY_DLR_NAME, /*交车专营店*/
                                      (SELECT OD.DLR_CODE
                                          FROM T_MDM_ORG_DLR OD
                                         WHERE OD.DLR_ID = SOD.DELIVERY_DLR_ID) DELIVERY_DLR_CODE, /*交车专营店编码*/
                                       SOD.DELIVERY_FAC_HW_CODE,
                                       (SELECT SH.CAR_HOUSE_NAME
                                          FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                         WHERE SH.ANSWER_CODE = DELIVERY_FAC_HW_CODE) DELIVERY_HOUSE_NAME, /*交车仓库*/
                                       SOD.LAST_UPDATED_DATE,
                                       '发车' SEND_CAR /*发车*/
                                  FROM T_VE_BU_SALE_ORDER    SO,
                                       T_VE_BU_SALE_ORDER_D  SOD,
                                       T_MDM_DLR_CUST_INFO   CI,
                                       T_MDM_DLR_CUST_INTENT CIN,
                                       --V_VE_PRODUCE          VP,
                                       V_VE_BASE_CARTYPECONFIGCOLOR VP,
                                       T_MDM_ORG_DLR         OD
                                 WHERE SO.SALE_ORDER_ID = SOD.SALE_ORDER_ID
                                   AND SO.SALE_TYPE_ID = '5'
                                   AND SO.DLR_VIP_STATE = 'P'
                                   AND SO.BUY_CUST_ID = CI.DLR_CUST_NO
                                   AND CI.DLR_CUST_NO = CIN.DLR_CUST_NO
                                   AND CIN.INTENT_CUST_NO = SO.CUST_INTENT_ID
                                   AND SOD.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                                   AND SOD.CAR_COLOR_ID = VP.CAR_COLOR_ID
                                   AND SOD.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                                   --AND SOD.SALE_DLR_ID = VP.DLR_ID
                                   AND SOD.SALE_DLR_ID = OD.DLR_ID
                                   AND SOD.VIN IS NULL
                        ");
            // Each SELECT in the UNION has its own WHERE, so every filter is added once per
            // branch; the second branch repeats these calls with the same placeholder names. Each
            // key passed here matches the @ placeholder in its fragment.
            parser.Sql("CAR_BRAND_CODE", "           AND SOD.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NVarChar);
            parser.Sql("SALE_ORDER_D_ID", "           AND SOD.SALE_ORDER_D_ID = @SALE_ORDER_D_ID ", DbDataType.NVarChar);
            // The ContainsKey check keeps the indexer from throwing KeyNotFoundException when the
            // key is absent. An empty string skips the condition entirely.
            if (dicParam.ContainsKey("SALE_ORDER_D_ID_LIST") && dicParam["SALE_ORDER_D_ID_LIST"].ToString() != "")
            {
                // The list string and the column name go to StringHelper.GetQueryConditionUseOr,
                // and whatever condition text it returns is appended to this branch as it is.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["SALE_ORDER_D_ID_LIST"].ToString(), "SOD.SALE_ORDER_D_ID", 600));
            }
            // The customer-name filter is added only when the value is non-empty. Each
            // comma-separated term becomes its own substring match on the buyer's name.
            if (dicParam.ContainsKey("CUST_NAME") && !string.IsNullOrEmpty(dicParam["CUST_NAME"]))
            {
                parser.Sql(" AND (");
                // Worked example: the input "ab,c'd" yields ( CI.CUST_NAME LIKE '%ab%'OR
                // CI.CUST_NAME LIKE '%c''d%'). Doubling the quote keeps the literal closed. An
                // empty term, as in "ab,", becomes LIKE '%%', which matches every non-null name.
                string[] str = dicParam["CUST_NAME"].Split(',');
                for (int i = 0; i < str.Length; i++)
                {
                    if (i == 0)
                    {
                        // The first term has no leading OR, so the group opened by " AND (" starts
                        // with a bare condition. The literal's closing quote separates it from the
                        // OR that follows.
                        parser.Sql(" CI.CUST_NAME LIKE '%" + str[i].Replace("'", "''") + "%'");
                    }
                    else
                    {
                        parser.Sql("OR  CI.CUST_NAME LIKE '%" + str[i].Replace("'", "''") + "%'");
                    }
                }
                parser.Sql(")");
            }

            // OD is joined on SOD.SALE_DLR_ID, so this filter and the DLR_ID_LIST filter below
            // restrict the same dealer. When both are given, only IDs present in both lists
            // survive.
            if (dicParam.ContainsKey("SALE_DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["SALE_DLR_ID_LIST"]))
            {
                parser.Sql(" AND SOD.SALE_DLR_ID IN (" + ToSqlInList(dicParam["SALE_DLR_ID_LIST"]) + ")");
            }
            // This works the same way as the customer-name group, but on the order code. For
            // example, "A1,B2" keeps orders whose code contains A1 or contains B2.
            if (dicParam.ContainsKey("SALE_ORDER_CODE") && !string.IsNullOrEmpty(dicParam["SALE_ORDER_CODE"]))
            {
                parser.Sql(" AND (");
                string[] str = dicParam["SALE_ORDER_CODE"].Split(',');
                for (int i = 0; i < str.Length; i++)
                {
                    if (i == 0)
                    {
                        parser.Sql(" SO.SALE_ORDER_CODE LIKE '%" + str[i].Replace("'", "''") + "%'");
                    }
                    else
                    {
                        parser.Sql("OR  SO.SALE_ORDER_CODE LIKE '%" + str[i].Replace("'", "''") + "%'");
                    }
                }
                parser.Sql(")");
            }
            // Comparing the constant '1' with the bound value acts as a switch for the whole
            // branch. A value of '1' makes the clause true and leaves the rows unchanged. Any
            // other value makes it false, so this branch returns nothing and only second-branch
            // rows remain.
            parser.Sql("PV_STATUS", "AND '1'=@PV_STATUS ", DbDataType.NVarChar);
            // The date parameters arrive as text in YYYY-MM-DD form and are converted in SQL. The
            // start bound is inclusive from midnight of that day.
            parser.Sql("SALE_ORDER_DATE_START", " AND SO.SALE_ORDER_DATE >=TO_DATE(@SALE_ORDER_DATE_START,'YYYY-MM-DD')", DbDataType.NVarChar);
            // Adding 1 to the parsed end date and using a strict less-than includes the whole end
            // day. An end of day D becomes SALE_ORDER_DATE < D+1, so an order placed late on D
            // still matches.
            parser.Sql("SALE_ORDER_DATE_END", "AND SO.SALE_ORDER_DATE< TO_DATE(@SALE_ORDER_DATE_END,'YYYY-MM-DD')+1", DbDataType.NVarChar);
            // This is an equality test against a date with no time part. It matches only
            // sub-orders whose stored expected delivery date is exactly midnight of the given day.
            parser.Sql("PRE_DELIVER_DATE", "AND SOD.PRE_DELIVER_DATE=TO_DATE(@PRE_DELIVER_DATE,'YYYY-MM-DD')", DbDataType.NVarChar);
            // The comma list in the dictionary is turned into IN-list text by ToSqlInList and
            // concatenated into the SQL. These list filters are added only when the value is
            // non-empty.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                parser.Sql(" AND OD.DLR_ID IN (" + ToSqlInList(dicParam["DLR_ID_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("DELIVERY_DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DELIVERY_DLR_ID_LIST"]))
            {
                parser.Sql("AND SOD.DELIVERY_DLR_ID IN (" + ToSqlInList(dicParam["DELIVERY_DLR_ID_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                parser.Sql("AND SOD.CAR_BRAND_CODE IN (" + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("CA_EMP_ID") && !string.IsNullOrEmpty(dicParam["CA_EMP_ID"]))
            {
                parser.Sql("AND SO.CA_EMP_ID IN (" + ToSqlInList(dicParam["CA_EMP_ID"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                parser.Sql(" AND SOD.CAR_CONFIG_ID IN (" + ToSqlInList(dicParam["CAR_CONFIG_ID_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                parser.Sql(" AND SOD.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_ID_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                parser.Sql(" AND SOD.CAR_INCOLOR_ID IN (" + ToSqlInList(dicParam["CAR_INCOLOR_ID_LIST"]) + ")");
            }
            // The second branch joins the VIP order header and detail to the sale sub-order. It
            // also joins through a customer relation of type '01', keyed by the VIP detail code,
            // to a second customer row (CIF) whose name fills USE_Cust_Name. A VIP detail with no
            // such relation row drops out. Here PRE_DELIVER_DATE is taken from the VIP header's
            // expected delivery date, and LAST_UPDATED_DATE from the VIP detail. This branch has
            // no VIN condition.
            parser.Sql(@"        UNION
                                SELECT 0 IS_SELECTED,
                                       VP.CAR_BRAND_CN, /*品牌名称*/
                                       VP.CAR_BRAND_CODE, /*品牌编码*/
                                       F_CYVATRA_GET_BRAND_OEM(VP.CAR_BRAND_CODE) SUPPLY_DLR_ID,
                                       SO.SALE_ORDER_CODE, /*订单单号*/
                                       SO.SALE_TYPE_ID,
                                       SO.BUY_MODLE_ID,
                                       SO.BUY_TYPE_ID,
                                       SO.SALE_MODE_ID,
                                       SO.BUY_USER_ID,
                                       VOD.VIP_ORDER_STATUS,
                                       VOD.VIP_ORDER_D_CODE,
                                       CI.CUST_NAME, /*客户名称*/
                                       CIF.Cust_Name USE_Cust_Name,
                                       CI.DLR_CUST_NO, /*专营店客户编码*/
                                       CIN.INTENT_CUST_NO,  /*意向客户编码*/
                                       SO.SALE_ORDER_DATE, /*订单时间*/
                                       F_CYVATRA_GET_EMPNAME_BY_EMPID(SO.CA_EMP_ID) EMP_NAME, /*业务代表*/
                                       OD.DLR_SHORT_NAME, /*下单专营店*/
                                       SOD.SUB_SALE_ORDER_CODE, /*子订单号*/
                                       '1' NUM, /*数量*/
                                       F_DB_GETLOOKVALUE('VE0013', CIN.VIP_TYPE_CODE, '') VIP_TYPE_CODE_NAME, /*大客户类型*/
                                       VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                                       VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                                       VP.SMALL_CAR_TYPE_CODE, /*车型*/
                                       VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                                       VP.CAR_CONFIG_ID, /*车型ID*/
                                       VP.CAR_CONFIG_CODE, /*18位码*/
                                       VP.CAR_COLOR_ID, /*颜色ID*/
                                       VP.CAR_COLOR_NAMECODE, /* 车身颜色名称&编码*/
                                       VP.CAR_INCOLOR_ID, /*内饰色ID*/
                                       VP.CAR_INCOLOR_NAMECODE, /*内饰色名称&编码*/
                                       SOD.VIN, /*VIN码*/
                                       TO_CHAR(VO.EXPECT_DELIVERY_DATE,'YYYY-MM-DD') PRE_DELIVER_DATE, /*希望交车日*/
                                       SOD.DELIVERY_DLR_ID, /*交车专营店ID*/
                                       SOD.SALE_DLR_ID, /*销售专营店ID*/
                                       SO.SALE_ORDER_ID, /*销售主单ID*/
                                       SO.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_SALE_M, /*销售主单并发控制ID*/
                                       SOD.SALE_ORDER_D_ID, /*销售子单ID*/
                                       SOD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_SALE_D, /*销售子单并发控制ID*/
                                       VO.VIP_ORDER_ID, /*大客户主单ID*/
                                       VO.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_VIP_M, /*大客户主单并发控制ID*/
                                       VOD.VIP_ORDER_D_ID, /*大客户子单ID*/
                                       VOD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_VIP_D, /*大客户子单并发控制ID*/
                                       VOD.REJECT_REASON_CODE, /*驳回原因编码*/
                                       F_DB_GETLOOKVALUE('VE0264', VOD.REJECT_REASON_CODE, '') REJECT_REASON_NAME, /*驳回原因中文名称*/
                                       SOD.FACT_PRICE, /*总金额*/
                                       (SELECT OD.DLR_SHORT_NAME
                                          FROM T_MDM_ORG_DLR OD
                                         WHERE OD.DLR_ID = SOD.DELIVERY_DLR_ID) DELIVERY_DLR_NAME, /*交车专营店*/
                                       (SELECT OD.DLR_CODE
                                          FROM T_MDM_ORG_DLR OD
                                         WHERE OD.DLR_ID = SOD.DELIVERY_DLR_ID) DELIVERY_DLR_CODE, /*交车专营店编码*/
                                       SOD.DELIVERY_FAC_HW_CODE,
                                       (SELECT SH.CAR_HOUSE_NAME
                                          FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                         WHERE SH.ANSWER_CODE = DELIVERY_FAC_HW_CODE) DELIVERY_HOUSE_NAME, /*交车仓库*/
                                       VOD.LAST_UPDATED_DATE,
                                       '发车' SEND_CAR /*发车*/
                                  FROM T_VE_BU_SALE_ORDER    SO,
                                       T_VE_BU_SALE_ORDER_D  SOD,
                                       T_VE_BU_VIP_ORDER     VO,
                                       T_VE_BU_VIP_ORDER_D   VOD,
                                       T_MDM_DLR_CUST_INFO   CI,
                                       T_MDM_DLR_CUST_RELATION CR,
                                       T_MDM_DLR_CUST_INFO     CIF,
                                       T_MDM_DLR_CUST_INTENT CIN,
                                       --V_VE_PRODUCE          VP,
                                       V_VE_BASE_CARTYPECONFIGCOLOR VP,
                                       T_MDM_ORG_DLR         OD
                                 WHERE SO.SALE_ORDER_ID = SOD.SALE_ORDER_ID
                                   AND VOD.VIP_ORDER_D_CODE = CR.RELATION_NO
                                   AND CR.RELATION_TYPE_CODE = '01'
                                   AND CR.DLR_CUST_NO = CIF.DLR_CUST_NO
                                   AND SO.SALE_TYPE_ID = '4'
                                   AND VOD.VIP_ORDER_STATUS = 'E'
                                   AND SOD.SALE_ORDER_D_ID = VOD.SALE_ORDER_D_ID
                                   AND VO.VIP_ORDER_ID = VOD.VIP_ORDER_ID
                                   AND SO.BUY_CUST_ID = CI.DLR_CUST_NO
                                   AND CI.DLR_CUST_NO = CIN.DLR_CUST_NO
                                   AND CIN.INTENT_CUST_NO = SO.CUST_INTENT_ID
                                   AND SOD.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                                   AND SOD.CAR_COLOR_ID = VP.CAR_COLOR_ID
                                   AND SOD.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                                   --AND SOD.SALE_DLR_ID = VP.DLR_ID
                                   AND SOD.SALE_DLR_ID = OD.DLR_ID
                        ");
            // The filters from here down belong to the second branch and repeat the first branch's
            // set. PV_STATUS is replaced by DLR_STATUS and VIP_ORDER_STATUS.
            parser.Sql("CAR_BRAND_CODE", "           AND SOD.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.NVarChar);
            parser.Sql("SALE_ORDER_D_ID", "           AND SOD.SALE_ORDER_D_ID = @SALE_ORDER_D_ID ", DbDataType.NVarChar);
            // The same sub-order ID condition is rebuilt for this branch, so both halves of the
            // UNION are limited to the same IDs.
            if (dicParam.ContainsKey("SALE_ORDER_D_ID_LIST") && dicParam["SALE_ORDER_D_ID_LIST"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["SALE_ORDER_D_ID_LIST"].ToString(), "SOD.SALE_ORDER_D_ID", 600));
            }
            // This is the same constant-'1' switch as PV_STATUS, but it turns the VIP branch on or
            // off. Setting PV_STATUS and DLR_STATUS differently returns rows from only one branch.
            parser.Sql("DLR_STATUS", "AND '1'=@DLR_STATUS ", DbDataType.NVarChar);
            // The name search still matches the buyer (CI), not the related user customer CIF
            // shown in USE_Cust_Name.
            if (dicParam.ContainsKey("CUST_NAME") && !string.IsNullOrEmpty(dicParam["CUST_NAME"]))
            {
                parser.Sql(" AND (");
                string[] str = dicParam["CUST_NAME"].Split(',');
                for (int i = 0; i < str.Length; i++)
                {
                    if (i == 0)
                    {
                        parser.Sql(" CI.CUST_NAME LIKE '%" + str[i].Replace("'", "''") + "%'");
                    }
                    else
                    {
                        parser.Sql("OR  CI.CUST_NAME LIKE '%" + str[i].Replace("'", "''") + "%'");
                    }
                }
                parser.Sql(")");
            }

            if (dicParam.ContainsKey("SALE_DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["SALE_DLR_ID_LIST"]))
            {
                parser.Sql(" AND SOD.SALE_DLR_ID IN (" + ToSqlInList(dicParam["SALE_DLR_ID_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("SALE_ORDER_CODE") && !string.IsNullOrEmpty(dicParam["SALE_ORDER_CODE"]))
            {
                parser.Sql(" AND (");
                string[] str = dicParam["SALE_ORDER_CODE"].Split(',');
                for (int i = 0; i < str.Length; i++)
                {
                    if (i == 0)
                    {
                        parser.Sql(" SO.SALE_ORDER_CODE LIKE '%" + str[i].Replace("'", "''") + "%'");
                    }
                    else
                    {
                        parser.Sql("OR  SO.SALE_ORDER_CODE LIKE '%" + str[i].Replace("'", "''") + "%'");
                    }
                }
                parser.Sql(")");
            }
            // The branch already requires VOD.VIP_ORDER_STATUS = 'E'. Any other value here
            // therefore leaves this branch with no rows, while 'E' leaves it unchanged.
            parser.Sql("VIP_ORDER_STATUS", "AND VOD.VIP_ORDER_STATUS=@VIP_ORDER_STATUS", DbDataType.NVarChar);
            parser.Sql("SALE_ORDER_DATE_START", " AND SO.SALE_ORDER_DATE >=TO_DATE(@SALE_ORDER_DATE_START,'YYYY-MM-DD')", DbDataType.NVarChar);
            parser.Sql("SALE_ORDER_DATE_END", "AND SO.SALE_ORDER_DATE< TO_DATE(@SALE_ORDER_DATE_END,'YYYY-MM-DD')+1", DbDataType.NVarChar);
            // This filters on the sale sub-order's own date, while the PRE_DELIVER_DATE shown for
            // this branch comes from VO.EXPECT_DELIVERY_DATE. The filter and the displayed value
            // can refer to different dates.
            parser.Sql("PRE_DELIVER_DATE", "AND SOD.PRE_DELIVER_DATE=TO_DATE(@PRE_DELIVER_DATE,'YYYY-MM-DD')", DbDataType.NVarChar);
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                parser.Sql(" AND OD.DLR_ID IN (" + ToSqlInList(dicParam["DLR_ID_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("DELIVERY_DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DELIVERY_DLR_ID_LIST"]))
            {
                parser.Sql("AND SOD.DELIVERY_DLR_ID IN (" + ToSqlInList(dicParam["DELIVERY_DLR_ID_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                parser.Sql("AND SOD.CAR_BRAND_CODE IN (" + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("CA_EMP_ID") && !string.IsNullOrEmpty(dicParam["CA_EMP_ID"]))
            {
                parser.Sql("AND SO.CA_EMP_ID IN (" + ToSqlInList(dicParam["CA_EMP_ID"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                parser.Sql(" AND SOD.CAR_CONFIG_ID IN (" + ToSqlInList(dicParam["CAR_CONFIG_ID_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                parser.Sql(" AND SOD.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_ID_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                parser.Sql(" AND SOD.CAR_INCOLOR_ID IN (" + ToSqlInList(dicParam["CAR_INCOLOR_ID_LIST"]) + ")");
            }
            // This closes the parenthesis opened by the outer SELECT * FROM ( and sorts the
            // unioned rows by order code. UNION, unlike UNION ALL, also removes rows that are
            // identical in every column across both branches.
            parser.Sql(@" ) ORDER BY SALE_ORDER_CODE ASC
                        ");
            // The same dictionary that chose the optional clauses is passed to QueryPage, and
            // whatever it returns becomes this method's result.
            return parser.QueryPage(dicParam, null);
        }
    }
}
