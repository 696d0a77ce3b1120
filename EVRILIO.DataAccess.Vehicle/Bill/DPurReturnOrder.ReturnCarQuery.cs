/*
 * Queries and updates vehicle purchase-return data: it finds dealer cars that can still be put on
 * a return, changes the delivery mode and car return type of a return header, and reads return
 * orders and their in-store cast records. Each query method makes a SqlQueryParser, appends one
 * fixed SELECT, then appends optional AND fragments chosen from keys in a string dictionary. It
 * then hands the same dictionary to the parser to run the SQL, so dictionary keys and
 * @placeholders share names. The update runs one statement inside the caller's transaction and
 * guards it with the UPDATE_CONTROL_ID concurrency token. Column aliases tie the methods together:
 * M_UPDATE_CONTROL_ID from the order query is the key the update matches on, and IN_STORE_D_ID
 * from it can filter the cast query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurReturnOrder
    {       

        /// <summary>
        /// 查询车辆列表信息
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryCarForPurReturn(IDictionary<string, string> dicParam)
        {
            // The base query starts from each enabled purchase-car row P and inner-joins the car,
            // its stock row A, the dealer stock row Q, the config/colour view, the purchase order
            // detail D and the order view VPM. A car is dropped if any of these is missing. D must
            // be in status 910 or 990, and no return detail for D may exist with a status other
            // than C, R or N. A's quality state, with null read as '0', must match a VE0098 lookup
            // value. G is a left join, so CAR_STOCK_HOUSE_ID is null when no house has that answer
            // code. IS_CHECKED and DELIVER_MODE_CODE are constant columns the caller can fill.
            SqlQueryParser parser = new SqlQueryParser();
            //基本语句
            //车辆信息
            parser.Sql (@"SELECT 0 IS_CHECKED,
                                   P.VIN /*VIN*/,
                                   P.PUR_DLR_CODE /*采购专营店*/,
                                   P.DISPATCH_HOUSE_ID /*发车仓库ID*/,
                                   P.PUR_FREEZE_BAIL /*采购冻结金额*/,
                                   P.RECEIVE_HOUSE_ID /*接收仓库*/,
                                   P.DEDUCT_AMOUNT /*扣款金额*/,
                                   P.ARRIVE_DATE /*到店日期*/,
                                   P.INVOICE_CODE /*开票号*/,
                                   P.INVOICE_DATE /*开票日期*/,
                                   P.INVOICE_AMOUNT /*开票金额*/,
                                   P.CREATOR /*创建人*/,
                                   P.CREATED_DATE /*创建时间*/,
                                   P.MODIFIER /*最后更新人员*/,
                                   P.LAST_UPDATED_DATE /*最后更新时间*/,
                                   P.IS_ENABLE /*是否可用*/,
                                   P.SDP_USER_ID /*SDP用户ID*/,
                                   P.SDP_ORG_ID /*SDP组织ID*/,
                                   P.UPDATE_CONTROL_ID /*并发控制字段*/,
                                   P.CAR_ID /*车籍ID*/,
                                   P.CAR_PUR_ID /*采购车ID*/,
                                   P.PUR_DLR_ID /*采购专营店ID*/,
                                   P.PUR_ORDER_D_ID /*整车采购单明细ID*/,
                                   P.ORDER_TYPE_ID /*采购单类型ID*/,
                                   B.CAR_COLOR_ID, /* 颜色ID*/
                                   B.CAR_COLOR_CODE, /* 颜色编码*/
                                   B.CAR_COLOR_NAME, /*颜色名称*/
                                   B.COLORPRICE, /*颜色价格*/
                                   B.CAR_INCOLOR_ID, /*内饰色ID*/
                                   B.CAR_INCOLOR_CODE, /*内饰色编码*/
                                   B.CAR_INCOLOR_NAME, /*内饰色名称*/
                                   VPM.CAR_INCOLOR_PRICE AS INCOLORPRICE, /*内饰价格*/
                                   VPM.CAR_PRICE AS DLRPURPRICE, /*车辆单价*/
                                   B.CAR_CONFIG_ID /*车型ID*/,
                                   B.SMALL_CAR_TYPE_CODE, /* 车型小类编码*/
                                   B.SMALL_CAR_TYPE_CN, /*车型小类中文名称*/
                                   B.BASE_SERIES_ID, /* 基准车系ID*/
                                   B.BASE_SERIES_CODE, /* 基准车系编码*/
                                   B.BASE_CAR_SERIES_CN AS BASE_SERIES_NAME, /* 基准车系名称*/
                                   B.CAR_SERIES_ID, /*车系ID*/
                                   B.CAR_SERIES_CODE, /* 车系编码*/
                                   B.CAR_SERIES_CN AS CAR_SERIES_NAME /* 车系名称*/,
                                   B.BASE_SERIES_CNCODE, /* 基准车系名称*/
                                   B.CAR_SERIES_CNCODE /* 车系名称*/,
                                   B.CAR_INCOLOR_NAMECODE /*内饰色名称&编码*/,
                                   B.CAR_COLOR_NAMECODE /* 车身颜色名称&编码*/,
                                   B.CAR_BRAND_CODE, /* 品牌*/
                                   B.CAR_BRAND_CN /* 品牌中文名称*/,
                                   B.CAR_CONFIG_CODE,
                                   M.ENGINE_NO,
                                   M.QUALIFIED_CERT_NO,
                                   A.HOUSE_DLR_ID,
                                   VPM.PURCASH_TYPE_NAME /*采购单类型名称*/,
                                   VPM.PUR_ORDER_CODE /*采购单编码*/,
                                   VPM.CAR_PRODUCT_PRICE,
                                   VPM.ORDER_TYPE_NAME,
                                   A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_CAR_STORE_ID,
                                   G.CAR_STOCK_HOUSE_ID,
                                   '' AS DELIVER_MODE_CODE,
                                   A.CAR_STOCK_HOUSE_ID AS PUR_RETURN_HOUSE_ID,
                                   Q.UPDATE_CONTROL_ID AS VE_STORE_UPDATE_CONTROL_ID
                              FROM T_MDM_DLR_CAR_PUR P
                             INNER JOIN T_MDM_DLR_CAR M ON P.CAR_ID = M.CAR_ID
                                                       AND P.VIN = M.VIN
                             INNER JOIN T_MDM_DLR_CAR_STORE A ON P.CAR_ID = A.CAR_ID
                                                             AND P.VIN = A.VIN
                             INNER JOIN T_VE_DLR_CAR_STORE Q ON P.VIN = Q.VIN AND P.PUR_DLR_ID = Q.DLR_ID
                             INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR B ON M.CAR_CONFIG_ID =
                                                                          B.CAR_CONFIG_ID
                                                                      AND M.CAR_COLOR_ID =
                                                                          B.CAR_COLOR_ID
                                                                      AND M.CAR_INCOLOR_ID =
                                                                          B.CAR_INCOLOR_ID
                             INNER JOIN T_VE_BU_PUR_ORDER_D D ON P.PUR_ORDER_D_ID = D.PUR_ORDER_D_ID
                                                             AND P.VIN = D.VIN
                                                             AND P.PUR_DLR_ID = D.DLR_ID
                                    
                                                             AND D.PUR_STATUS IN ('910', '990')
                                                             AND NOT EXISTS
                             (SELECT 1
                                                                    FROM T_VE_BU_PUR_RETURN_ORDER   RM,
                                                                         T_VE_BU_PUR_RETURN_ORDER_D RD
                                                                   WHERE RM.PUR_RETURN_ID =
                                                                         RD.PUR_RETURN_ID
                                                                     AND RD.PUR_ORDER_D_ID =
                                                                         D.PUR_ORDER_D_ID
                                                                     AND RD.RETURN_STATUS NOT IN
                                                                         ('C', 'R', 'N'))
                             INNER JOIN V_VE_PUR_ORDER VPM ON D.PUR_ORDER_D_ID = VPM.PUR_ORDER_D_ID
                             INNER JOIN T_CYVATRA_LOOKUP_VALUE E ON E.LOOKUP_TYPE_CODE = 'VE0098'
                                                            AND NVL(A.DLR_QUALITY_STATE, '0') =
                                                                E.LOOKUP_VALUE_CODE
                              LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE G ON D.RECEIVE_SH_ID = G.ANSWER_CODE
                             WHERE 1 = 1
                               AND P.IS_ENABLE = '1'
                               AND A.MOVE_STATE='PM910' 
 
                        ");

            //销退类型
            if (dicParam.ContainsKey("RETURN_TYPE") && !string.IsNullOrEmpty(dicParam["RETURN_TYPE"]))
            {
                // This switch runs only when RETURN_TYPE is present and not empty. If the key is
                // missing or empty, no ORDER_TYPE_ID condition is added and every order type that
                // passes the base query is returned.
                switch (dicParam["RETURN_TYPE"].ToString())
                {
                    case "12":
                        // Return type 12 limits cars to purchase order type 5. The MOVE_STATE
                        // condition here is the same as the one already in the base WHERE.
                        parser.Sql(@"AND P.ORDER_TYPE_ID='5' AND A.MOVE_STATE='PM910' 
                                 ");
                        break;
                    case "2":
                        // Return type 2 allows order types 1, 2, 7, 8 and 9, leaving out type 5,
                        // which only return type 12 or the default branch admits.
                        parser.Sql(@"AND P.ORDER_TYPE_ID IN ('1', '2', '7', '8', '9')");
                        // NVL makes a null ASSIGN_STATE count as '0', so cars with no assign state
                        // pass this condition just as cars with state '0' do.
                        parser.Sql(@"AND NVL(A.ASSIGN_STATE, '0') = '0'");
                        break;
                    default:
                        // Any other non-empty value, for example "4", allows the union of both
                        // branches above: order types 1, 2, 5, 7, 8 and 9, with no assign-state
                        // check.
                        parser.Sql(@"AND P.ORDER_TYPE_ID IN ('1', '2', '5', '7', '8', '9')");
                        break;
                }
            }

            //专营店ID
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
                parser.Sql("DLR_ID", "  AND A.DLR_ID=@DLR_ID");
            //出货仓库ID
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID"]))
            {
                // This condition and the dealer condition just above both filter on the stock row
                // A. The house matched here is the same value the SELECT returns as
                // PUR_RETURN_HOUSE_ID.
                parser.Sql("CAR_STOCK_HOUSE_ID", "  AND A.CAR_STOCK_HOUSE_ID =@CAR_STOCK_HOUSE_ID");
            }
            //VIN号
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // A comma after the first character switches to an exact IN list. Example: "V1,V2"
                // gives an index of 2 and takes the IN branch. A value with no comma, or whose
                // only comma is at index 0 such as ",V1", goes to the LIKE branch instead.
                if (dicParam["VIN"].IndexOf(",") > 0)
                {
                    // Each comma-separated piece is trimmed of spaces and then of outer single
                    // quotes, its inner quotes are doubled, and it is wrapped in quotes. Example:
                    // "V1, 'V2'" becomes 'V1','V2'. Empty pieces become '' entries.
                    string vinList = string.Join(",", dicParam["VIN"].Split(',').Select(v => "'" + v.Trim().Trim('\'').Replace("'", "''") + "'"));
                    // The IN list is written straight into the SQL text through the
                    // single-argument overload, not bound as a named parameter. Here the value is
                    // compared with M.VIN, while the LIKE branch compares M.VIN with @VIN.
                    parser.Sql(@"          AND M.VIN IN (" + vinList + ") ");
                }
                else
                {
                    // A single VIN is matched with LIKE against the VIN key through the parser's
                    // Like helper. Where the wildcard goes is set by PercentSignStyle.Back.
                    parser.Like("VIN", "          AND M.VIN LIKE @VIN", PercentSignStyle.Back);
                }
            }
            // ORDER BY must be appended after every optional AND fragment, because any condition
            // added after it would land outside the WHERE clause. Rows come back with the oldest
            // purchase-car record first.
            parser.Sql(@"  ORDER BY P.CREATED_DATE
                        ");

            // The full parameter dictionary is passed to QueryPage, so the keys tested above
            // supply @DLR_ID, @CAR_STOCK_HOUSE_ID and @VIN. The result is a dictionary rather than
            // the DataTable the other queries return.
            return parser.QueryPage(dicParam);
        }

        /// <summary>
        /// 修改采购销退主单的车损退回类型,送货方式
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateDLRReturn(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Optimistic concurrency: the row is changed only if its UPDATE_CONTROL_ID still
            // equals M_UPDATE_CONTROL_ID, and the statement sets a new SYS_GUID token. A second
            // caller holding the old token then matches no row. The header must also be in status
            // 100. The trailing names list the dictionary keys bound to the placeholders, and
            // USER_ID is written as MODIFIER. M_UPDATE_CONTROL_ID is the alias
            // QueryPurReturnOrderInfo gives to the header token.
            int iResult = SqlQueryParser.Update(@"UPDATE T_VE_BU_PUR_RETURN_ORDER A /*采购销退主单*/
                                 SET A.DELIVER_MODE_CODE = @DELIVER_MODE_CODE,
                                     A.MODIFIER          = @USER_ID, /*最后更新人员*/
                                     A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                     A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                                     A.CAR_RETURN_TYPE   = @CAR_RETURN_TYPE
                               WHERE A.UPDATE_CONTROL_ID = @M_UPDATE_CONTROL_ID
                                 AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                                 AND A.RETURN_STATUS = '100'", dicParam, tran, "DELIVER_MODE_CODE", "USER_ID", "M_UPDATE_CONTROL_ID", "PUR_RETURN_ID", "CAR_RETURN_TYPE");
            // The affected row count is returned without any check here. A result of 0 means the
            // token was stale, the id did not match, or the header was not in status 100, and the
            // caller has to treat that as a failed update inside its transaction.
            return iResult;
        }      

        /// <summary>
        /// 查询采购销退单信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPurReturnOrderInfo(IDictionary<string, string> dicParam)
        {
            // One row is built for each enabled return detail B of an enabled header A in status
            // 750. The row carries readable names from F_DB_GETLOOKVALUE lookups (VE0039, VE0108,
            // VE0040, VE0097) and from scalar subqueries for dealers, houses, areas, places and
            // brand. Return type 2 and type 12 always qualify. Type 4 qualifies only with car
            // return type 2, and type 11 only with big-customer return type 2. The car's stock
            // view row must belong to the header's out dealer, and VP is matched on that same
            // dealer.
            SqlQueryParser parser = new SqlQueryParser();
            //查询出库专营店库存
            parser.Sql(@"SELECT 0 IS_SELECTED,
                                   A.PUR_RETURN_CODE, /*专营店销退申请单号  专营店编码+销退类型+日期+4位流水号：V2321BU2012030009*/
                                   A.PUR_RETURN_TYPE, /*销退类型*/
                                   F_DB_GETLOOKVALUE('VE0039', A.PUR_RETURN_TYPE, '') PUR_RETURN_TYPE_NAME, /*销退类型名*/
                                   A.RETURN_DLR_ID, /*销退专营店ID*/
                                   (SELECT OD.DLR_SHORT_NAME
                                      FROM T_MDM_ORG_DLR OD
                                     WHERE OD.DLR_ID = A.RETURN_DLR_ID) RETURN_DLR_NAME, /*销退专营店简称*/
                                   A.PURCHASE_DLR_ID, /*采购专营店ID*/
                                   (SELECT OD.DLR_SHORT_NAME
                                      FROM T_MDM_ORG_DLR OD
                                     WHERE OD.DLR_ID = A.PURCHASE_DLR_ID) PURCHASE_DLR_NAME, /*采购专营店简称*/
                                   A.OUT_DLR_ID, /*出库专营店ID*/
                                   (SELECT OD.DLR_SHORT_NAME
                                      FROM T_MDM_ORG_DLR OD
                                     WHERE OD.DLR_ID = A.OUT_DLR_ID) OUT_DLR_NAME, /*出库专营店简称*/
                                   A.DELIVER_MODE_CODE, /*送货方式*/
                                   F_DB_GETLOOKVALUE('VE0108', A.DELIVER_MODE_CODE, '') DELIVER_MODE_NAME, /*送货方式名*/
                                   TO_CHAR(A.RETURN_DATE, 'YYYY-MM-DD') RETURN_DATE, /*销退日期*/
                                   A.RETURN_STATUS AS M_RETURN_STATUS, /*销退状态*/
                                   F_DB_GETLOOKVALUE('VE0040', A.RETURN_STATUS, '') M_RETURN_STATUS_NAME, /*销退状态名*/
                                   A.CAR_RETURN_TYPE, /*车损退回类型*/
                                   F_DB_GETLOOKVALUE('VE0097', A.CAR_RETURN_TYPE, '') CAR_RETURN_TYPE_NAME, /*车损退回类型名*/
                                   A.AUDIT_EMP_ID, /*审核人员ID*/
                                   F_CYVATRA_GET_EMPNAME_BY_USERID(A.AUDIT_EMP_ID) AUDIT_EMP_NAME, /*审核人员NAME*/
                                   A.AUDIT_DATE, /*审核日期*/
                                   A.FI_AUDIT_EMP_ID, /*财务审核人员ID*/
                                   F_CYVATRA_GET_EMPNAME_BY_USERID(A.FI_AUDIT_EMP_ID) FI_AUDIT_EMP_NAME, /*财务审核人员NAME*/
                                   A.FI_AUDIT_TIME, /*财务审核时间*/
                                  
                                   DECODE(A.IS_ENABLE, '1', '启用', '停用') M_IS_ENABLE_NAME, /*是否可用*/
                                   A.UPDATE_CONTROL_ID AS M_UPDATE_CONTROL_ID, /*并发控制字段*/
                                   A.PV_AUDIT_EMP_ID, /*PV审核人员ID*/
                                   F_CYVATRA_GET_EMPNAME_BY_USERID(A.PV_AUDIT_EMP_ID) PV_AUDIT_EMP_NAME, /*PV审核人员NAME*/
                                   A.PV_AUDIT_DATE, /*PV审核日期*/
                                   A.PV_FI_AUDIT_EMP_ID, /*PV财务审核人员ID*/
                                   F_CYVATRA_GET_EMPNAME_BY_USERID(A.PV_FI_AUDIT_EMP_ID) PV_FI_AUDIT_EMP_NAME, /*PV审核人员NAME*/
                                   A.PV_FI_AUDIT_TIME, /*PV财务审核时间*/
                                   B.PUR_RETURN_D_ID, /*专营店销退申请明细ID  GUID*/
                                   B.PUR_RETURN_ID, /*专营店销退申请ID*/
                                   B.PUR_ORDER_D_ID, /*整车采购单明细ID*/
                                   B.CAR_ID, /*车籍ID*/
                                   B.VIN, /*VIN*/
                                   B.ORG_CAR_CONFIG_ID, /*车型配置网点关系ID*/
                                   B.CAR_CONFIG_ID, /*车型配置ID*/
                                   B.CAR_COLOR_ID, /*车身颜色ID*/
                                   B.CAR_INCOLOR_ID, /*内饰颜色ID*/
                                   B.OUT_HOUSE_ID, /*出库仓库*/
                                   (SELECT SH.CAR_HOUSE_NAME
                                      FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                     WHERE SH.CAR_STOCK_HOUSE_ID = B.OUT_HOUSE_ID
                                       AND SH.IS_ENABLE = '1') OUT_HOUSE, /*出库仓库名*/
                                   B.PUR_RETURN_HOUSE_ID, /*销退仓库*/
                                   (SELECT SH.CAR_HOUSE_NAME
                                      FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                     WHERE SH.CAR_STOCK_HOUSE_ID = B.PUR_RETURN_HOUSE_ID
                                       AND SH.IS_ENABLE = '1') PUR_RETURN_HOUSE, /*销退仓库名*/
                                   B.RETURN_AMOUNT, /*销退车款*/
                                   B.RETURN_QTY, /*销退数量  可重复*/
                                   B.INVOICE_NO, /*发票号*/
                                   B.INVOICE_HANDLE_METHOD, /*发票处理方式  1.未申请发票2.已经申请发票但是没有开发票3.回收作废4.开红票*/
                                   B.IS_DEDUCT, /*是否抵扣  0-发票未抵扣；1-发票已抵扣*/
                                  TO_CHAR(VPO.CHECK_INSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') AS ACCEPTANCE_DATE, /*验收时间*/
                                   B.REMARK, /*备注*/
                                   B.CAR_BRAND_CODE, /*品牌编码*/
                                   (SELECT CB.CAR_BRAND_CN
                                      FROM T_MDM_CAR_BRAND CB
                                     WHERE CB.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                                       AND CB.IS_ENABLE = '1') CAR_BRAND_CN, /*品牌编码名*/
                                   B.IS_ENABLE, /*是否可用*/
                                   DECODE(B.IS_ENABLE, '1', '启用', '停用') D_IS_ENABLE_NAME, /*是否可用*/
                                   B.UPDATE_CONTROL_ID D_UPDATE_CONTROL_ID, /*并发控制字段*/
                                   B.RETURN_STATUS AS D_RETURN_STATUS, /*子单销退状态*/
                                   F_DB_GETLOOKVALUE('VE0040', B.RETURN_STATUS, '') D_RETURN_STATUS_NAME, /*子单销退状态名*/
                                   CS.CAR_STORE_ID,
                                   CS.UPDATE_CONTROL_ID AS UPDATE_CONTROL_CAR_STORE_ID,
                                   VP.BASE_SERIES_CODE, /*基准车系*/
                                   VP.CAR_CONFIG_CODE, /*车型配置*/
                                   VP.CAR_COLOR_NAME || '/' || VP.CAR_COLOR_CODE CAR_COLOR, /*车身颜色*/
                                   VP.CAR_INCOLOR_NAME || '/' || VP.CAR_INCOLOR_CODE CAR_INCOLOR, /*内饰颜色*/
                                   VPO.CAR_COLOR_PRICE AS COLORPRICE, /*颜色价格*/
                                   VPO.CAR_INCOLOR_PRICE AS INCOLORPRICE, /*内饰价格*/
                                   VPO.CAR_PRICE AS DLRPURPRICE, /*车辆单价*/
                                   VP.BASE_SERIES_CNCODE, /* 基准车系名称*/
                                   VP.CAR_SERIES_CNCODE /* 车系名称*/,
                                   VP.CAR_INCOLOR_NAMECODE /*内饰色名称&编码*/,
                                   VP.CAR_COLOR_NAMECODE /* 车身颜色名称&编码*/,
                                   VPO.PUR_ORDER_CODE, /*采购单编号*/
                                   VPO.PURCASH_TYPE_NAME, /*采购单类型*/
                                   VPO.CONFIR_DATE, /*确认时间*/
                                   CS.CAR_STOCK_HOUSE_ID /*整车仓库ID*/,
                                   (SELECT SH.CAR_HOUSE_NAME
                                      FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                     WHERE SH.CAR_STOCK_HOUSE_ID = CS.CAR_STOCK_HOUSE_ID
                                       AND SH.IS_ENABLE = '1') AS CAR_HOUSE_NAME,
                                   CS.CAR_STOCK_AREA_ID /*整车储区ID*/,
                                   (SELECT SA.CAR_AREA_NAME
                                      FROM T_VE_DB_CAR_STOCK_AREA SA
                                     WHERE SA.CAR_STOCK_AREA_ID = CS.CAR_STOCK_AREA_ID
                                       AND SA.IS_ENABLE = '1') AS CAR_AREA_NAME,
                                   CS.CAR_STOCK_PLACE_ID /*整车储位ID*/,
                                   (SELECT SP.CAR_PLACE_NAME
                                      FROM T_VE_DB_CAR_STOCK_PLACE SP
                                     WHERE SP.CAR_STOCK_PLACE_ID = CS.CAR_STOCK_PLACE_ID
                                       AND SP.IS_ENABLE = '1') AS CAR_PLACE_NAME,
                                   C.ENGINE_NO /*发动机号*/,
                                   C.ENGINE_CARPUSH /*发动机排量*/,
                                   C.QUALIFIED_CERT_NO /*合格证号*/,
                                   C.CAR_KEY_NO /*钥匙号*/,
                                   C.PRDDUCE_ADDR /*产地*/,
                                   C.PRODUCE_DATE /*生产日期(*/,
                                   ISOD.IN_STORE_D_ID,
                                   ISOD.IN_STOCK_DATE,
                                   VP.CAR_COST,
                                   VP.CAR_SALE_PRICE,
                                   F_CYVATRA_GET_EMPNAME_BY_USERID(A.CREATOR) CREATOR_NAME,
                                   A.BIG_CUS_RETURN_TYPE
                              FROM T_VE_BU_PUR_RETURN_ORDER     A /*采购销退主单*/,
                                   T_VE_BU_PUR_RETURN_ORDER_D   B, /*采购销退明细单*/
                                   T_MDM_DLR_CAR                C,
                                   v_ve_dlr_car_store            CS,
                                   V_VE_PRODUCE                 VP,
                                   V_VE_PUR_ORDER               VPO,
                                   T_VE_BU_IN_STORE_ORDER_D     ISOD,
                                   T_VE_BU_IN_STORE_ORDER       ISO
                         WHERE A.PUR_RETURN_ID = B.PUR_RETURN_ID
                           AND B.CAR_ID = C.CAR_ID
                           AND B.VIN = C.VIN
                           AND B.CAR_ID = CS.CAR_ID
                           AND B.VIN = CS.VIN
                           AND B.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND B.CAR_COLOR_ID = VP.CAR_COLOR_ID
                           AND B.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                           AND B.PUR_ORDER_D_ID = VPO.PUR_ORDER_D_ID
                           AND B.VIN = ISOD.VIN
                           AND CS.DLR_ID = VP.DLR_ID
                           AND ISOD.IN_STORE_ID = ISO.IN_STORE_ID
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                           AND ISOD.INSTOCK_TYPE IN ('1', '2', '3', '5')
                           AND ISO.IS_ENABLE = '1'
                           AND ((A.PUR_RETURN_TYPE = '2') OR
                               (A.PUR_RETURN_TYPE = '4' AND A.CAR_RETURN_TYPE = '2') OR
                               (A.PUR_RETURN_TYPE = '11' AND A.BIG_CUS_RETURN_TYPE='2') OR
                               (A.PUR_RETURN_TYPE='12'))
                           AND A.RETURN_STATUS IN ('750')
                           and a.out_dlr_id=cs.dlr_id 
                        ");
            // Empty or missing dealer ids add no condition, so the query then covers return
            // dealers with a status-750 header of the allowed types.
            if (dicParam.ContainsKey("RETURN_DLR_ID") && !string.IsNullOrEmpty(dicParam["RETURN_DLR_ID"].ToString()))
            {
                parser.Sql("RETURN_DLR_ID", "   AND A.RETURN_DLR_ID=@RETURN_DLR_ID");
            }
            // This restricts the out dealer. The base WHERE already requires it to equal the stock
            // row's dealer, so this also narrows which stock dealer is used.
            if (dicParam.ContainsKey("OUT_DLR_ID") && !string.IsNullOrEmpty(dicParam["OUT_DLR_ID"].ToString()))
            {
                parser.Sql("OUT_DLR_ID", "          AND A.OUT_DLR_ID=@OUT_DLR_ID ");
            }
            // When VIN is not supplied, rows for every VIN that passes the other conditions are
            // returned.
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"].ToString()))
            {
                // The VIN condition is built by StringHelper.SplitJointWhereStr from the column
                // name B.VIN, the raw VIN text and 17. It is appended as a ready SQL fragment
                // through the single-argument overload, not through a keyed placeholder like the
                // dealer filters.
                parser.Sql(EVRILIO.Tools.StringHelper.SplitJointWhereStr("B.VIN", dicParam["VIN"], 17));
            }
            // ISOD is joined to B only by VIN, so each enabled in-store detail of type 1, 2, 3 or
            // 5 for that VIN on an enabled in-store header gives a separate row for the same
            // return detail. No ORDER BY is added, so row order is left to the database.
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 查询入库铸造信息
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public DataTable QueryInStoreCast(IDictionary<string, string> dicParam)
        {
            // Returns cast records of type 1 for enabled in-store details. Type 4 in-store details
            // are included here, although the order query above leaves them out.
            SqlQueryParser parser = new SqlQueryParser();
            // IN_CAST_CODE_NAME is resolved through lookup type VE0053 with an empty default. Both
            // the cast row and its in-store detail must be enabled.
            parser.Sql(@" SELECT A.IN_STORE_CAST_ID,
                                  A.IN_STORE_D_ID,
                                  A.VIN,
                                  A.IN_CASE_TYPE,
                                  A.IN_CAST_CODE,
                                  F_DB_GETLOOKVALUE('VE0053',A.IN_CAST_CODE,'') AS IN_CAST_CODE_NAME,
                                  A.IN_CASE_DESC
                             FROM T_VE_BU_IN_STORE_CAST A, T_VE_BU_IN_STORE_ORDER_D D
                            WHERE A.IN_STORE_D_ID = D.IN_STORE_D_ID
                              AND A.IS_ENABLE = '1'
                              AND D.IS_ENABLE = '1'
                              AND A.IN_CASE_TYPE = '1'
                              AND D.INSTOCK_TYPE IN ('1', '2', '3', '4', '5')
                        ");
            // Unlike the other methods, these three keyed filters are passed to the parser with no
            // ContainsKey or empty check in this method, so whether an absent key drops its
            // condition is left to SqlQueryParser.
            parser.Sql("VIN", "      AND D.VIN = @VIN");
            parser.Sql("DLR_ID", "      AND D.DLR_ID = @DLR_ID");
            // IN_STORE_D_ID lines up with the ISOD.IN_STORE_D_ID column returned by
            // QueryPurReturnOrderInfo, so a row from that query can feed this filter directly.
            parser.Sql("IN_STORE_D_ID", "      AND A.IN_STORE_D_ID = @IN_STORE_D_ID");

            // The whole dictionary is passed again, so the same keys that chose the filters above
            // also supply @VIN, @DLR_ID and @IN_STORE_D_ID when the SQL runs.
            return parser.Query(dicParam);
        }

    }
}
