/*
 * Reads and updates dealer check-in data for vehicles, using Oracle SQL built through
 * SqlQueryParser; each method takes the caller's transaction and a string dictionary of filter
 * values. QueryDlrCheckIn returns one list from two sources: transfer orders arriving at a dealer,
 * and purchase order details. It does this by appending fragments in a strict order around a UNION
 * inside an outer SELECT, and ToSqlInList turns comma-separated lists into inline literals.
 * QueryOtherDlrDeliveryInfo looks up delivering and selling dealers on sale order details, and
 * QueryDlrWaitCheckInInfo lists purchase details of one order type in nearly the same column shape
 * as the purchase branch. UpdateBigCustDlrLogisticStatus moves a detail's logistics status from
 * '8' to '5', the value both check-in queries require, and throws ConcurrencyException when
 * nothing changes.
 */
using EVRILIO.Tools;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
   public partial class DPurchaseOrder
    {
        #region 获取Dms车辆信息
        /// <summary>
        /// 获取Dms车辆信息
        /// </summary>
        public DataTable QueryDlrCheckIn(System.Data.Common.DbTransaction tran ,System.Collections.Generic.IDictionary<string,string> dicParam)
        {
            // A new parser is built per call, and fragments go into the statement in the order of
            // the Sql and Like calls below, so that order decides which UNION branch each filter
            // lands in.
            var sqlQueryer = new SqlQueryParser();
            // Opens the outer SELECT * FROM ( and the first branch, which gives one row per
            // transfer order detail whose sale order, car and stock record all match. Columns that
            // only purchase orders have are filled with '' (NULL in Oracle), and the type is fixed
            // to '3', so the branches line up column by column. A column added here must be added
            // at the same position after UNION, or the statement fails. V_VE_PRODUCE is joined on
            // the receiving dealer, so a car with no row for that dealer drops out. The
            // parenthesis opened here is closed only by the final fragment.
            sqlQueryer.Sql(
                          @"SELECT *
                          FROM (SELECT /*+ leading(tr) NO_MERGE(VP) */  0 IS_SELECTED,
                                       '' PUR_ORDER_D_ID,
                                       '' PUR_ORDER_ID,
                                       TR.TRANSFER_ORDER_ID,
                                       TRD.TRANSFER_ORDER_D_ID,
                                       TR.TRANSFER_OUT_DLR_ID DLR_ID_OUT,
                                       (SELECT OD.DLR_SHORT_NAME
                                          FROM T_MDM_ORG_DLR OD
                                         WHERE OD.DLR_ID = TR.TRANSFER_OUT_DLR_ID) ORG_NAME_OUT,
                                       TO_CHAR(TR.APPLY_DATE, 'YYYY-MM-DD') APPLY_DATE, /*调拨日期*/
                                       TR.STATUS,
                                       TR.TRANSFER_ORDER_CODE PUR_ORDER_CODE, /*采购单编号*/
                                       '' PUR_ORDER_D_CODE, /*采购单子单编号*/
                                       TR.TRANSFER_IN_DLR_ID DLR_ID,
                                       TR.TRANSFER_OUT_DLR_ID SUPPLY_ID,
                                       '3' PURCHASE_ORDER_TYPE_ID,
                                       '调拨入库' ORDER_TYPE_NAME, /*采购单类型*/
                                       '' RECEIVE_SH,
                                       '' WL_STATUS_DNAME,
                                       '' PUR_STATUS_DNAME,
                                       TR.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_DETAIL,
                                       '' DRI_NAME,
                                       '' DRIMOBILE,
                                       VP.CAR_CONFIG_ID, /*车型配置ID*/
                                       VP.CAR_COLOR_ID, /*车身颜色ID*/
                                       VP.CAR_INCOLOR_ID, /*内饰ID*/
                                       VP.BASE_SERIES_ID, /*基准车系ID*/
                                       VP.CAR_BRAND_CODE, /*品牌编码*/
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
                                       VP.CARRPRICE, /* 车身价*/
                                       VP.DLRPURPRICE TOTAL_PRICE, /* 总价*/
                                       VP.CAR_PUSH, /*排量*/
                                       VP.DLRPURPRICE, /* 车辆单价*/
                                       DC.VIN,
                                       DC.CAR_ID,
                                       A.FACT_PRICE BAIL,
                                       NVL(A.FACT_PRICE,0) CAR_PRODUCT_PRICE,
                                       '' SEND_SH_ID,
                                       '' RECEIVE_SH_ID,
                                       '' DELIVERY_DLR_ID,
                                       SH.CAR_HOUSE_NAME, /*整车仓库*/
                                       DCS.DLR_ID DLR_ID_CAR, /*库存车所属专营店*/
                                       (SELECT T.ORG_NAME
                                          FROM V_CYVATRA_ORG_BRAND_RELATION T
                                         WHERE T.ORG_TYPE = '1'
                                           AND T.CAR_BRAND_CODE = DC.CAR_BRAND_CODE) ORG_NAME_CAR, /*库存车所属专营店*/
                                       DCS.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_CAR, /*库存车并发控制字段*/
                                       DC.ENGINE_NO, /*发动机号*/
                                       DC.QUALIFIED_CERT_NO, /*合格证号*/
                                       DC.CAR_KEY_NO, /*车钥匙号*/
                                       DC.PRODUCE_DATE, /*生产日期*/
                                       DC.PRDDUCE_ADDR, /*产地*/
                                       A.CREATED_DATE
                                  FROM T_VE_BU_TRANSFER_ORDER TR
                                 INNER JOIN T_VE_BU_TRANSFER_ORDER_D TRD ON TR.TRANSFER_ORDER_ID =
                                                                            TRD.TRANSFER_ORDER_ID
                                 INNER JOIN T_VE_BU_SALE_ORDER_D A ON TRD.SALE_ORDER_ID =
                                                                      A.SALE_ORDER_ID
                                 INNER JOIN T_VE_BU_SALE_ORDER B ON A.SALE_ORDER_ID =
                                                                    B.SALE_ORDER_ID
                                                                AND B.IS_ENABLE = '1' /*销售订单*/
                                 INNER JOIN T_MDM_DLR_CAR DC ON DC.VIN = A.VIN
                                 /*INNER JOIN V_VE_DLR_CAR_STORE DCS ON DC.VIN = DCS.VIN AND DCS.DLR_ID = TR.Transfer_Out_Dlr_Id*/
                                 INNER JOIN T_MDM_DLR_CAR_STORE DCS ON DCS.VIN = DC.VIN
                                 INNER JOIN V_VE_PRODUCE VP ON DC.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                                                           AND DC.CAR_COLOR_ID = VP.CAR_COLOR_ID
                                                           AND DC.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                                                           /*AND VP.IS_ENABLE = '1'
                                                           AND VP.COLOR_IS_ENABLE = '1'
                                                           AND VP.INCOLOR_IS_ENABLE = '1'*/
                                                           AND TR.TRANSFER_IN_DLR_ID = VP.DLR_ID
                                  LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE SH ON DCS.CAR_STOCK_HOUSE_ID =
                                                                          SH.CAR_STOCK_HOUSE_ID
                                  LEFT JOIN   t_ve_bu_car_rfid RF ON     DC.VIN = RF.VIN  
                                 WHERE 1 = 1
                                   AND A.IS_ENABLE = '1'
                                   AND B.SALE_TYPE_ID = '3'
                                   AND TR.STATUS ='70'
                                   --AND SALE_CONTRACT_CODE IS NOT NULL
                                   --AND SALE_CONTRACT_DATE IS NOT NULL  调入店是新DMS店，调出店是老店的场景
                                   AND NVL(ABNORMAL_TYPE, 0) = '0'
                                   AND DCS.MOVE_STATE NOT IN ('PR009','PR102')
                                   AND SALE_ORDER_STATE IN ('05')
                        ");
            // Brand list filter for the transfer branch. It must be appended before UNION to land
            // in this branch, and the same test is repeated after UNION for the purchase branch.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
	        {
                // The values are written into the SQL text as quoted literals by ToSqlInList
                // rather than passed as parameters.
                sqlQueryer.Sql(
                              @"   AND VP.CAR_BRAND_CODE IN ("+ ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + ") ");
            }
            // Keyed fragments named after dicParam entries; here DLR_ID filters on the receiving
            // dealer of the transfer, not on the dealer that owns the stock record.
            sqlQueryer.Sql("DLR_ID",
                              @"           AND TR.TRANSFER_IN_DLR_ID = @DLR_ID")
                      .Sql("CAR_BRAND_CODE",
                              @"           AND VP.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // Skipped when VIN is missing or empty, so transfer rows are then not limited by VIN.
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // The condition text returned by StringHelper.SplitQueryConditionUseLike for
                // DC.VIN is appended as it is, inside the transfer branch.
                sqlQueryer.Sql(StringHelper.SplitQueryConditionUseLike(dicParam["VIN"], "DC.VIN"));
            }
            // RF is a left join, so comparing RF.rfid removes every row without a matching RFID
            // record. Without an RFID value the join only adds columns that nothing selects.
            // Duplicate rows caused by several RFID records for one VIN are identical and are
            // collapsed by UNION.
            if (dicParam.ContainsKey("RFID") && !string.IsNullOrEmpty(dicParam["RFID"]))
            {
                // Keyed RFID fragment for the transfer branch, added only after the explicit
                // presence check above.
                sqlQueryer.Sql("RFID", "AND RF.rfid=@RFID");
            }
            // In this branch PUR_ORDER_CODE is matched against the transfer order code, which this
            // branch reports as PUR_ORDER_CODE, so one search value filters both branches by their
            // own order code. The next fragment starts the second branch with UNION, not UNION
            // ALL, so identical rows are returned once. This branch uses DELIVERY_DLR_ID as the
            // dealer for type '6' orders and DLR_ID for the others. TOTAL_PRICE is the unit price
            // times PUR_QTY, e.g. 100000 × 2 = 200000. DLRPURPRICE counts a missing part as 0,
            // e.g. 100000 + NULL = 100000.
            sqlQueryer.Like("PUR_ORDER_CODE",
                              @"           AND TR.TRANSFER_ORDER_CODE LIKE @PUR_ORDER_CODE")
                      .Sql(
                              @"        UNION
                                SELECT 0 IS_SELECTED,
                                       A.PUR_ORDER_D_ID, /*整车采购单明细ID*/
                                       B.PUR_ORDER_ID,
                                       '' TRANSFER_ORDER_ID,
                                       '' TRANSFER_ORDER_D_ID,
                                       '' DLR_ID_OUT,
                                       '' ORG_NAME_OUT,
                                       TO_CHAR(B.PUR_DATE,'YYYY-MM-DD') APPLY_DATE,
                                       '' STATUS,
                                       B.PUR_ORDER_CODE, /*采购单编号*/
                                       A.PUR_ORDER_D_CODE, /*采购单子单编号*/
                                       --B.DLR_ID, /*专营店ID*/
                                       DECODE(B.PURCHASE_ORDER_TYPE_ID, '6', A.DELIVERY_DLR_ID, A.DLR_ID) DLR_ID,
                                       B.SUPPLY_ID, /*供应商ID*/
                                       B.PURCHASE_ORDER_TYPE_ID, /*采购单类型ID*/
                                       (SELECT OT.ORDER_TYPE_NAME
                                          FROM T_VE_DB_ORDER_TYPE OT
                                         WHERE OT.ORDER_TYPE_ID = B.PURCHASE_ORDER_TYPE_ID) ORDER_TYPE_NAME, /*采购单类型*/
                                       (SELECT SH.CAR_HOUSE_NAME
                                          FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                         WHERE SH.ANSWER_CODE = A.RECEIVE_SH_ID AND SH.IS_ENABLE='1') RECEIVE_SH, /*搬入地*/
                                       F_DB_GETLOOKVALUE('VE0047', A.WL_STATUS, '') WL_STATUS_DNAME, /*物流状态名*/
                                       F_DB_GETLOOKVALUE('VE0074', A.PUR_STATUS, '') PUR_STATUS_DNAME, /*明细采购单状态名*/
                                       A.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_DETAIL, /*明细并发控制字段*/
                                       A.DRI_NAME, /*司机姓名*/
                                       A.DRIMOBILE, /*司机手机号*/
                                       VP.CAR_CONFIG_ID, /*车型配置ID*/
                                       VP.CAR_COLOR_ID, /*车身颜色ID*/
                                       VP.CAR_INCOLOR_ID, /*内饰ID*/
                                       VP.BASE_SERIES_ID, /*基准车系ID*/
                                       VP.CAR_BRAND_CODE, /*品牌编码*/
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
                                       --VP.DLRPURPRICE TOTAL_PRICE, /* 总价*/
                                       --VP.CAR_PUSH, /*排量*/
                                       --VP.DLRPURPRICE, /* 车辆单价*/
                                       A.CAR_COLOR_PRICE COLORPRICE, /*车身颜色价*/
                                       A.CAR_INCOLOR_PRICE INCOLORPRICE, /*内饰颜色价*/
                                       A.CAR_PRICE CARRPRICE, /*车身价*/
                                       NVL(A.CAR_PRODUCT_PRICE, 0) * A.PUR_QTY TOTAL_PRICE , /* 总价*/
                                       VP.CAR_PUSH, /*排量*/
                                       NVL(A.CAR_PRODUCT_PRICE, 0) + NVL(A.CAR_CONFIG_PRICE, 0) DLRPURPRICE,  
                                       DC.VIN,
                                       DC.CAR_ID,
                                       A.BAIL,
                                       A.CAR_PRODUCT_PRICE,
                                       A.SEND_SH_ID,
                                       A.RECEIVE_SH_ID,
                                       A.DELIVERY_DLR_ID,
                                       SH.CAR_HOUSE_NAME, /*整车仓库*/
                                       DCS.DLR_ID DLR_ID_CAR, /*库存车所属专营店*/
                                       (SELECT T.ORG_NAME
                                          FROM V_CYVATRA_ORG_BRAND_RELATION T
                                         WHERE T.ORG_TYPE = '1'
                                           AND T.CAR_BRAND_CODE = DC.CAR_BRAND_CODE) ORG_NAME_CAR, /*库存车所属专营店*/
                                       DCS.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_CAR, /*库存车并发控制字段*/
                                       DC.ENGINE_NO, /*发动机号*/
                                       DC.QUALIFIED_CERT_NO, /*合格证号*/
                                       DC.CAR_KEY_NO, /*车钥匙号*/
                                       DC.PRODUCE_DATE, /*生产日期*/
                                       DC.PRDDUCE_ADDR, /*产地*/
                                       A.CREATED_DATE
                                  /*FROM T_VE_BU_PUR_ORDER_D     A,
                                       T_VE_BU_PUR_ORDER       B,
                                       --V_VE_PRODUCE            VP,
                                       V_VE_BASE_CARTYPECONFIGCOLOR VP,
                                       V_VE_DLR_CAR_STORE     DCS, \*库存车*\
                                       T_MDM_DLR_CAR           DC,
                                       T_VE_DB_CAR_STOCK_HOUSE SH,
                                        t_ve_bu_car_rfid RF*/
                                    FROM T_VE_BU_PUR_ORDER_D A
                                     INNER JOIN T_VE_BU_PUR_ORDER B
                                        ON A.PUR_ORDER_ID = B.PUR_ORDER_ID
                                     INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP
                                        ON A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                                       AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
                                       AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                                     INNER JOIN V_VE_DLR_CAR_STORE DCS /*库存车*/
                                        ON A.VIN = DCS.VIN
                                     INNER JOIN T_MDM_DLR_CAR DC
                                        ON DCS.VIN = DC.VIN
                                      LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE SH
                                        ON DCS.CAR_STOCK_HOUSE_ID = SH.CAR_STOCK_HOUSE_ID
                                      LEFT JOIN t_ve_bu_car_rfid RF
                                        ON A.VIN = RF.VIN
                                 WHERE 1 = 1
                                   /*AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                                   AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                                   AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
                                   AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                                   AND A.VIN = DCS.VIN
                                   AND DCS.VIN = DC.VIN
                                   AND A.VIN=RF.VIN(+)
                                   AND DCS.CAR_STOCK_HOUSE_ID = SH.CAR_STOCK_HOUSE_ID(+)*/
                                   --AND A.DLR_ID = VP.DLR_ID
                                   /*AND VP.IS_ENABLE = '1'
                                   AND VP.COLOR_IS_ENABLE = '1'
                                   AND VP.INCOLOR_IS_ENABLE = '1'*/
                                   AND DCS.MOVE_STATE NOT IN ('PR009','PR102')
                                   AND A.PUR_STATUS IN ('700', '800') /*采购单类型*/
                                   AND A.WL_STATUS = '5' /*物流状态*/
                                   AND NVL(A.MULTI_TRAN_FLAG, 0) = '0' /*多段运输标识*/
                        ");
            // The type list reaches only the purchase branch because it is appended after UNION;
            // transfer rows keep their fixed type '3' whatever the list holds.
            if (dicParam.ContainsKey("ORDER_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["ORDER_TYPE_ID_LIST"]))
            {
                // Same literal-list form as the brand filter, e.g. "5,'6'" becomes IN ('5','6').
                sqlQueryer.Sql(
                              @"   AND B.PURCHASE_ORDER_TYPE_ID IN (" + ToSqlInList(dicParam["ORDER_TYPE_ID_LIST"]) + ") /*采购单类型ID*/");
            }
            // Same brand list as in the transfer branch, now checked against the purchase branch's
            // V_VE_BASE_CARTYPECONFIGCOLOR view.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sqlQueryer.Sql(
                              @"   AND VP.CAR_BRAND_CODE IN ("+ ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + ") ");
            }
            // The dealer condition is split over two calls. The first writes the DECODE expression
            // ending in '=', and the second supplies @DLR_ID, so they must stay together and in
            // this order. For a type '6' order the delivery dealer is compared; for any other
            // type, the detail's own dealer.
            sqlQueryer.Sql(
                              @"   AND DECODE(B.PURCHASE_ORDER_TYPE_ID, '6', A.DELIVERY_DLR_ID, A.DLR_ID) =")
                      .Sql("DLR_ID",
                              @"       @DLR_ID");
            // Same RFID check as in the transfer branch, applied to this branch's left-joined RF,
            // with the same effect of dropping rows that have no RFID record.
            if (dicParam.ContainsKey("RFID") && !string.IsNullOrEmpty(dicParam["RFID"]))
            {
                sqlQueryer.Sql("RFID", "AND RF.rfid=@RFID");
            }

            // Single brand code filter for the purchase branch, matching the one added before
            // UNION.
            sqlQueryer.Sql("CAR_BRAND_CODE",
                              @"           AND VP.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // VIN condition for the purchase branch, built the same way as for the transfer
            // branch.
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                sqlQueryer.Sql(StringHelper.SplitQueryConditionUseLike(dicParam["VIN"], "DC.VIN"));
            }
            // Adds the purchase order code match for this branch. It then closes the parenthesis
            // opened in the first SELECT and sorts the merged rows by CREATED_DATE, newest first.
            // That date comes from the sale order detail in the transfer branch and from the
            // purchase detail in the purchase branch, so both kinds interleave by their own dates.
            sqlQueryer.Like("PUR_ORDER_CODE",
                               @"           AND B.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE")
                      .Sql(
                              @" ) ORDER BY CREATED_DATE DESC
                        "); 
            // The same dicParam that chose the fragments is passed with the caller's transaction
            // to run the assembled statement.
            return sqlQueryer.Query(dicParam,tran);
        }

        /// <summary>
        /// 将逗号分隔的值列表转换为带引号的SQL字面量列表
        /// </summary>
        private static string ToSqlInList(string list)
        {
            // Splits on every comma regardless of quotes, so a value that itself contains a comma
            // becomes two items. Consecutive commas give empty items that end up as ''.
            string[] items = list.Split(',');
            // Each item is rewritten in place in the array that is joined at the end.
            for (int i = 0; i < items.Length; i++)
            {
                // Trimming keeps spaces around commas out of the literal, e.g. " A1 " becomes A1.
                string item = items[i].Trim();
                // Strips one pair of enclosing single quotes, so callers may send values quoted or
                // bare. The length check keeps a lone ' from counting as a pair.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    // Only the outer pair is removed; any quote left inside is handled by the
                    // doubling below.
                    item = item.Substring(1, item.Length - 2);
                }
                // Embedded quotes are doubled before wrapping, so each item stays one literal.
                // Example: " 'A1' ,B2,C'3" gives 'A1','B2','C''3'.
                items[i] = "'" + item.Replace("'", "''") + "'";
            }
            // Joined with bare commas, ready to sit between the IN parentheses written by the
            // caller.
            return string.Join(",", items);
        }
        #endregion

        #region 获取调出方信息
        /// <summary>
        /// 获取调出方信息
        /// </summary>
        public DataTable QueryOtherDlrDeliveryInfo(System.Data.Common.DbTransaction tran ,System.Collections.Generic.IDictionary<string, string> dicParam)
        {
            // Returns delivering and selling dealer ID pairs from sale order details. There is no
            // DISTINCT, so several matching details give several rows.
            var sqlQueryer = new SqlQueryParser();
            // Joins header and detail through the WHERE clause; every optional filter below is
            // appended after this base condition.
            sqlQueryer.Sql(
                         @"SELECT SOD.DELIVERY_DLR_ID, SOD.SALE_DLR_ID
                          FROM T_VE_BU_SALE_ORDER SO, T_VE_BU_SALE_ORDER_D SOD
                         WHERE SO.SALE_ORDER_ID = SOD.SALE_ORDER_ID
                        ");
            // Each optional filter targets the detail row. SALE_TYPE_ID '5' is appended after them
            // unconditionally, so every returned pair comes from a type '5' sale order whatever
            // filters are given.
            sqlQueryer.Sql("VIN",
                              @"   AND SOD.VIN = @VIN")
                      .Sql("SALE_DLR_ID",
                              @"   AND SOD.SALE_DLR_ID = @SALE_DLR_ID")
                      .Sql("DELIVERY_DLR_ID",
                              @"   AND SOD.DELIVERY_DLR_ID = @DELIVERY_DLR_ID")
                      .Sql(
                              @"   AND SO.SALE_TYPE_ID = '5'
                        ");
            // Runs with the caller's transaction; with no filter values the result covers every
            // type '5' sale order detail.
            return sqlQueryer.Query(dicParam,tran);
        }
        #endregion

        #region 查询专营店车辆整备入库TAB页信息
        /// <summary>
        /// 查询专营店车辆整备入库TAB页信息
        /// </summary>
        public DataTable QueryDlrWaitCheckInInfo(System.Data.Common.DbTransaction tran ,System.Collections.Generic.IDictionary<string, string> dicParam)
        {
            // Separate parser; unlike QueryDlrCheckIn there is no UNION, so fragment order only
            // matters relative to the base WHERE clause.
            var sqlQueryer = new SqlQueryParser();
            // Lists purchase details of order type '5' that have WL_STATUS '5' and PUR_STATUS 700
            // or 800, and whose car is in dealer stock. All joins are inner joins written in
            // WHERE. So, unlike QueryDlrCheckIn, a car without a stock house, or a detail whose
            // dealer has no T_MDM_ORG_DLR row, is left out. Columns follow the purchase branch of
            // QueryDlrCheckIn except that APPLY_DATE is empty, DLR_ID comes from the header and
            // DLR_CODE is added. PUR_ORDER_ID, CAR_PUSH and CREATED_DATE are absent. There is no
            // ORDER BY, so row order is up to the database.
            sqlQueryer.Sql(
                         @"SELECT 0 IS_SELECTED,
                               A.PUR_ORDER_D_ID, /*整车采购单明细ID*/
                               '' TRANSFER_ORDER_ID,
                               '' TRANSFER_ORDER_D_ID,
                               '' DLR_ID_OUT,
                               '' ORG_NAME_OUT,
                               '' APPLY_DATE,
                               '' STATUS,
                               B.PUR_ORDER_CODE, /*采购单编号*/
                               A.PUR_ORDER_D_CODE, /*采购单子单编号*/
                               B.DLR_ID, /*专营店ID*/
                               B.SUPPLY_ID, /*供应商ID*/
                               B.PURCHASE_ORDER_TYPE_ID, /*采购单类型ID*/
                               (SELECT OT.ORDER_TYPE_NAME
                                  FROM T_VE_DB_ORDER_TYPE OT
                                 WHERE OT.ORDER_TYPE_ID = B.PURCHASE_ORDER_TYPE_ID) ORDER_TYPE_NAME, /*采购单类型*/
                               (SELECT SH.CAR_HOUSE_NAME
                                  FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                 WHERE SH.ANSWER_CODE = A.RECEIVE_SH_ID AND SH.IS_ENABLE='1') RECEIVE_SH, /*搬入地*/
                               F_DB_GETLOOKVALUE('VE0047', A.WL_STATUS, '') WL_STATUS_DNAME, /*物流状态名*/
                               F_DB_GETLOOKVALUE('VE0074', A.PUR_STATUS, '') PUR_STATUS_DNAME, /*明细采购单状态名*/
                               A.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_DETAIL, /*明细并发控制字段*/
                               A.DRI_NAME, /*司机姓名*/
                               A.DRIMOBILE, /*司机手机号*/
                               VP.CAR_CONFIG_ID, /*车型配置ID*/
                               VP.CAR_COLOR_ID, /*车身颜色ID*/
                               VP.CAR_INCOLOR_ID, /*内饰ID*/
                               VP.BASE_SERIES_ID, /*基准车系ID*/
                               VP.CAR_BRAND_CODE, /*品牌编码*/
                               VP.CAR_BRAND_CN, /*品牌名称*/
                               VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                               VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                               VP.SMALL_CAR_TYPE_CODE, /*车型*/
                               VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                               VP.CAR_CONFIG_CODE, /*18位码*/
                               VP.CAR_COLOR_NAMECODE CAR_COLOR, /* 车身颜色名称&编码*/
                               VP.CAR_INCOLOR_NAMECODE CAR_INCOLOR, /*内饰色名称&编码*/
                               A.CAR_COLOR_PRICE COLORPRICE, /*车身颜色价*/
                               A.CAR_INCOLOR_PRICE INCOLORPRICE, /*内饰颜色价*/
                               A.CAR_PRICE CARRPRICE, /*车身价*/
                               NVL(A.CAR_PRODUCT_PRICE, 0) * A.PUR_QTY TOTAL_PRICE, /* 总价*/
                               NVL(A.CAR_PRODUCT_PRICE, 0) + NVL(A.CAR_CONFIG_PRICE, 0) DLRPURPRICE,
                               DC.VIN,
                               DC.CAR_ID,
                               A.BAIL,
                               A.CAR_PRODUCT_PRICE,
                               A.SEND_SH_ID,
                               A.RECEIVE_SH_ID,
                               A.DELIVERY_DLR_ID,
                               SH.CAR_HOUSE_NAME, /*整车仓库*/
                               DCS.DLR_ID DLR_ID_CAR, /*库存车所属专营店*/
                               (SELECT T.ORG_NAME
                                  FROM V_CYVATRA_ORG_BRAND_RELATION T
                                 WHERE T.ORG_TYPE = '1'
                                   AND T.CAR_BRAND_CODE = DC.CAR_BRAND_CODE) ORG_NAME_CAR, /*库存车所属专营店*/
                               DCS.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_CAR, /*库存车并发控制字段*/
                               DC.ENGINE_NO, /*发动机号*/
                               DC.QUALIFIED_CERT_NO, /*合格证号*/
                               DC.CAR_KEY_NO, /*车钥匙号*/
                               DC.PRODUCE_DATE, /*生产日期*/
                               DC.PRDDUCE_ADDR, /*产地*/
                               OD.DLR_CODE /*专营店编码*/
                          FROM T_VE_BU_PUR_ORDER_D          A,
                               T_VE_BU_PUR_ORDER            B,
                               V_VE_BASE_CARTYPECONFIGCOLOR VP,
                               T_MDM_DLR_CAR_STORE          DCS, /*库存车*/
                               T_MDM_DLR_CAR                DC,
                               T_VE_DB_CAR_STOCK_HOUSE      SH,
                               T_MDM_ORG_DLR                OD
                         WHERE 1 = 1
                           AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                           AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
                           AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                           AND A.VIN = DCS.VIN
                           AND DCS.VIN = DC.VIN
                           AND DCS.CAR_STOCK_HOUSE_ID = SH.CAR_STOCK_HOUSE_ID
                           AND OD.DLR_ID = A.DLR_ID
                           AND DCS.MOVE_STATE NOT IN ('PR009', 'PR102')
                           AND A.PUR_STATUS IN ('700', '800') /*采购单类型*/
                           AND A.WL_STATUS = '5' /*物流状态*/
                           AND NVL(A.MULTI_TRAN_FLAG, 0) = '0' /*多段运输标识*/
                           AND B.PURCHASE_ORDER_TYPE_ID = '5'
                        ");
            // VIN is matched exactly here, not through StringHelper. DLR_ID filters on the
            // detail's dealer, while the DLR_ID column returned comes from header B.
            sqlQueryer.Sql("VIN",
                              @"   AND A.VIN = @VIN")
                      .Sql("DLR_ID",
                              @"   AND A.DLR_ID = @DLR_ID");
            // Returns the rows read with the caller's transaction.
            return sqlQueryer.Query(dicParam,tran);
        }
        #endregion

        #region 更新专营店物流状态
        /// <summary>
        /// 更新专营店物流状态
        /// </summary>
        public void UpdateBigCustDlrLogisticStatus(System.Data.Common.DbTransaction tran ,System.Collections.Generic.IDictionary<string, string> dicParam)
        {
            // Moves a detail from logistics status '8' to '5', but only while it is still '8',
            // matched on VIN and dealer. '5' is the status both QueryDlrCheckIn and
            // QueryDlrWaitCheckInInfo require, so updated details can then appear in those lists.
            // The array names the dicParam entries the statement reads.
            int result = SqlQueryParser.Update(
                         @"       UPDATE T_VE_BU_PUR_ORDER_D POD
                        SET POD.WL_STATUS = '5'
                      WHERE POD.WL_STATUS = '8'
                        AND POD.VIN = @VIN
                        AND POD.DLR_ID = @DLR_ID"
                     , dicParam,tran, new[] { "VIN", "DLR_ID" });
            // A result of zero or less means no detail for this VIN and dealer was in status '8',
            // for example because an earlier call already moved it, and is raised to the caller as
            // ConcurrencyException. More than one matching row passes this check.
            if (result <= 0)
                throw new ConcurrencyException();
        }
        #endregion
    }
}
