/*
 * Builds one Oracle SQL statement that lists dealer vehicle stock, runs it through a
 * SqlQueryParser and returns the rows as a DataTable. The statement is built in call order: first
 * a TMP common table expression of VINs, then a first SELECT over one store table limited to TMP
 * VINs, then UNION ALL, then a second SELECT over another store table that joins each VIN's latest
 * inbound record. Both SELECTs join the latest sale-order detail per VIN and receive the same
 * optional filters from the dictionary. Each SELECT also receives its own fixed list of move
 * states. Two private helpers double single quotes in values written straight into the text and
 * turn a comma-separated VIN string into a quoted IN list. DLR_ID_CONDITION, PARENT_DLR_ID and
 * DLR_ID are read with the indexer, so a dictionary missing any of them throws before the query
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DDlrCar
    {
        /// <summary>
        /// 综合查询
        /// </summary>
        /// <param name="dicParam">入参</param>
        public DataTable StockManage_Alltype(IDictionary<string, string> dicParam)
        {
            // Fragments are appended in the order of the Sql calls and form the final statement in
            // that order, so moving a call moves its fragment within the SQL.
            EVRILIO.Tools.SqlQueryParser sqlText = new SqlQueryParser();
            // TMP starts with VINs from purchase order detail rows whose PUR_STATUS is one of the
            // four listed codes.
            sqlText.Sql(@"WITH TMP AS 
                ( 
                SELECT p.VIN 
                FROM T_VE_BU_PUR_ORDER_D P /*防止代保管车被查出来-待验证*/ 
                WHERE P.PUR_STATUS IN ('700', '800', '910', '990') ");//增加主机厂匹配
            // Replace inserts ,'<escaped PARENT_DLR_ID>' before every closing parenthesis of the
            // generated condition. For example, a fragment ending in ('D1') ends in ('D1','P1')
            // when PARENT_DLR_ID is P1.
            sqlText.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " p.dlr_id", 600).Replace(")", ",'" + EscapeSqlLiteral(dicParam["PARENT_DLR_ID"]) + "')"));//主机厂
            // NOT EXISTS drops a purchased VIN that has an H6 in-store row dated after its
            // check_instock_date. UNION then adds VINs from transfer details in status 80 or 90
            // and removes duplicate VINs, so TMP lists each VIN once.
            sqlText.Sql(@"
                and not exists(select 1 from ve.t_ve_bu_in_store_order_d od where od.vin=p.vin and od.instock_type='H6'
                    and od.in_stock_date>p.check_instock_date)
                union 
                select /*+ index(td IDX03_T_VE_BU_TRANSFER_ORDER_D) */td.vin 
                from t_Ve_Bu_Transfer_Order t1 
                join t_ve_bu_transfer_order_d td 
                on t1.transfer_order_id = td.transfer_order_id 
                where td.status in ('80', '90') ");//限制主机厂状态为待内部调拨
            // Applies the same parent-dealer splice to the receiving dealer of the transfer order.
            sqlText.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " t1.transfer_in_dlr_id", 600).Replace(")", ",'" + EscapeSqlLiteral(dicParam["PARENT_DLR_ID"]) + "')"));//调入经销商
            // Every column of this first SELECT must match the second SELECT in count and order
            // for the UNION ALL. Columns this branch has no source for are filled with NULL, '' or
            // 0. DLR_SHORT_NAME falls back to the name for the DLR_ID parameter when no sale order
            // joined. In GETPRICEOVER the first matching WHEN wins. Take contract 100 and received
            // 40, with a type not 4/7 and a state not 04/05: the result is 正在收款, and it becomes
            // 收完款 once received reaches 100. With no joined sale order, SALE_TYPE_ID is NULL,
            // every IN and NOT IN test is unknown, and ELSE gives ''.
            sqlText.Sql(@"
                )
    SELECT
        M.CAR_ID,
        SALEORDER.DLR_ID, --暂定要调整
        CASE
           WHEN SALEORDER.DLR_ID IS NULL THEN
            (SELECT DLR.DLR_SHORT_NAME
               FROM T_MDM_ORG_DLR DLR
                WHERE DLR.DLR_ID = '" + EscapeSqlLiteral(dicParam["DLR_ID"]) + @"')
           ELSE
            (SELECT DLR.DLR_SHORT_NAME
               FROM T_MDM_ORG_DLR DLR
              WHERE DLR.DLR_ID = SALEORDER.DLR_ID)
        END AS DLR_SHORT_NAME,
        A.MOVE_STATE,
        F_DB_GETLOOKVALUE('VE0212', A.MOVE_STATE, '') AS MOVE_STATE_CN,
        v.CAR_BRAND_CN AS BRAND_CODE_CN,
        v.CAR_BRAND_CODE,
        v.CAR_SERIES_CNCODE,
        v.base_car_series_cncode AS BASE_CAR_SERIES_CNCODE,
        v.SMALL_CAR_TYPE_CODE,
        v.SMALL_CAR_TYPE_CN,
        v.CAR_CONFIG_CODE,
        v.CAR_CONFIG_CN,
        M.VIN,
        col.CAR_COLOR_NAME,
        ci.CAR_INCOLOR_NAME,
        --A.LAST_IN_DLRSTOCK_DATE,
        NULL LAST_IN_DLRSTOCK_DATE,
        A.CAR_STOCK_HOUSE_ID,
        A.CAR_STOCK_AREA_ID,
        A.CAR_STOCK_PLACE_ID,
        (SELECT H.CAR_HOUSE_NAME
            FROM T_VE_DB_CAR_STOCK_HOUSE H
           WHERE A.CAR_STOCK_HOUSE_ID = H.CAR_STOCK_HOUSE_ID) AS CAR_HOUSE_NAME,
        (SELECT CSA.CAR_AREA_NAME
            FROM T_VE_DB_CAR_STOCK_AREA CSA
           WHERE CSA.CAR_STOCK_AREA_ID = A.CAR_STOCK_AREA_ID) AS CAR_AREA_NAME,
        (SELECT PLACE.CAR_PLACE_NAME
            FROM T_VE_DB_CAR_STOCK_PLACE PLACE
           WHERE PLACE.CAR_STOCK_PLACE_ID = A.CAR_STOCK_PLACE_ID) AS CAR_PLACE_NAME,
        SALEORDER.SALE_ORDER_CODE,
        SALEORDER.SALE_CONTRACT_CODE,
        (SELECT CUST.CUST_NAME
            FROM T_MDM_DLR_CUST_INFO CUST
           WHERE CUST.DLR_CUST_NO = SALEORDER.BUY_CUST_ID) AS CUST_NAME,
        (SELECT EMP.EMP_NAME
            FROM T_MDM_ORG_EMPLOYEE EMP
           WHERE EMP.EMP_ID = SALEORDER.CA_EMP_ID
             AND ROWNUM = 1) AS EMP_NAME,
        NVL(A.ASSIGN_STATE, '0') ASSIGN_STATE,
        F_DB_GETLOOKVALUE('VE0127', NVL(A.ASSIGN_STATE, '0'), '') AS ASSIGN_STATE_CN,
        SALEORDER.ASSIGN_DATE AS ASSIGN_DATE,
        M.CAR_KEY_NO,
        M.ENGINE_NO,
        '' CERT_PLACE,
        '' SUPPLY_ID,
        M.QUALIFIED_CERT_NO,
        M.CAR_LICENSE_NO,
        A.FIRST_IN_HOSTSTOCK_DATE LAST_IN_HOSTSTOCK_DATE,
        NULL CAR_PRICE,
        NVL(A.SPECITAL_PRICE, 0) SPECITAL_PRICE, /*专营店销售特价*/
        NVL(A.WITH_TAX_COST, 0) WITH_TAX_COST, /*专营店含税成本价*/
        NVL(A.TAX_RATE, 0) TAX_RATE, /*专营店税率*/
        NVL(A.NO_TAX_COST, 0) NO_TAX_COST, /*专营店不含税成本价*/
        0 COLORPRICE,
        M.PRDDUCE_ADDR,
        A.OUT_COMFIRM_DATE,
        A.DLR_QUALITY_STATE,
        A.DLR_LIMIT_STATE,
        A.DLR_LIMIT_DESC, /*专营店限制说明*/
        '' AS CHECK_DESC,
        A.REMARK AS REMARK,
        A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID_STORE,
        CASE
            WHEN SALEORDER.SALE_TYPE_ID IN ('4', '7') THEN
            ''
            WHEN SALEORDER.SALE_TYPE_ID NOT IN ('4', '7') AND
                SALEORDER.SALE_ORDER_D_ID IS NULL THEN
            '未做订单'
            WHEN SALEORDER.SALE_TYPE_ID NOT IN ('4', '7') AND
                NVL(SALEORDER.CONTRACT_PRICE, 0) > 0 AND
                (NVL(SALEORDER.CONTRACT_PRICE, 0) -
                NVL(SALEORDER.RECE_CONTRACT_PRICE, 0) > 0) AND
                SALEORDER.SALE_ORDER_STATE NOT IN ('04', '05') THEN
            '正在收款'
            WHEN SALEORDER.SALE_TYPE_ID NOT IN ('4', '7') AND
                NVL(SALEORDER.CONTRACT_PRICE, 0) > 0 AND
                (NVL(SALEORDER.CONTRACT_PRICE, 0) =
                NVL(SALEORDER.RECE_CONTRACT_PRICE, 0)) AND
                SALEORDER.SALE_ORDER_STATE NOT IN ('04', '05') THEN
            '收完款'
            WHEN SALEORDER.SALE_TYPE_ID NOT IN ('4', '7') AND
                SALEORDER.SALE_ORDER_STATE IN ('04', '05') THEN
            ''
            WHEN SALEORDER.SALE_TYPE_ID NOT IN ('4', '7') AND
                SALEORDER.SALE_ORDER_STATE NOT IN ('04', '05') AND
                NVL(SALEORDER.RECE_CONTRACT_PRICE, 0) = 0 AND
                NVL(SALEORDER.CONTRACT_PRICE, 0) > 0 THEN
            '未收款'
            ELSE
            ''
        END GETPRICEOVER
        from t_mdm_dlr_car m
        inner join t_mdm_dlr_car_store a on a.vin=m.vin
        INNER JOIN TMP ON TMP.VIN=A.VIN 
        left join t_ve_db_car_stock_house hos on hos.car_stock_house_id=a.car_stock_house_id
        left join v_ve_base_cartypeconfig_mv v on v.car_config_id = m.car_config_id
        left join t_mdm_car_color col on col.car_color_id = m.car_color_id
        left join t_mdm_car_incolor ci on ci.car_incolor_id = m.car_incolor_id
        LEFT JOIN (SELECT row_number() over(partition by sod.vin order by sod.last_updated_date desc) rm,
                    SO.DLR_ID,
                    SO.BUY_CUST_ID,
                    SO.CA_EMP_ID,
                    SO.SALE_ORDER_CODE,
                    SO.SALE_TYPE_ID,
                    SOD.*
               FROM T_VE_BU_SALE_ORDER_D SOD
               JOIN T_VE_BU_SALE_ORDER SO ON SO.SALE_ORDER_ID = SOD.SALE_ORDER_ID
              WHERE 1 = 1
                AND NVL(SOD.ABNORMAL_TYPE, '0') = '0'
                AND NVL(SOD.ABNORMAL_STATE, '0') = '0'");
            // The dealer condition is inside the derived table, before ROW_NUMBER. So rank 1 is
            // the most recently updated detail among those dealers' orders only, after rows with a
            // nonzero abnormal type or state are removed.
            sqlText.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " so.DLR_ID", 600));
            // Joining on rm=1 keeps at most one sale-order row per VIN, so a VIN is not repeated.
            // WHERE 1=1 lets each later filter begin with AND.
            sqlText.Sql(@"    ) SALEORDER on saleorder.vin=m.vin and saleorder.rm=1
                where 1=1");
            // A nonempty CAR_BRAND_CODE_LIST is written into the text as an OR condition.
            // Otherwise the single brand is given as the named parameter @CAR_BRAND_CODE.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sqlText.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE_LIST"], "v.CAR_BRAND_CODE", 600));
            }
            else
            {
                sqlText.Sql("CAR_BRAND_CODE", @"   AND v.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            }

            // 基本信息  ***车型
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && dicParam["CAR_CONFIG_ID_LIST"].ToString().Length > 0)
            {
                // Configuration, colour and interior-colour filters are added only when their list
                // key exists and is nonempty. An absent key leaves that column unfiltered.
                sqlText.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "M.CAR_CONFIG_ID", 600));
            }
            // 基本信息  ***颜色
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && dicParam["CAR_COLOR_ID_LIST"].ToString().Length > 0)
            {
                sqlText.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID_LIST"].ToString(), "M.CAR_COLOR_ID", 600));
            }
            // 基本信息  ***内饰颜色
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && dicParam["CAR_INCOLOR_ID_LIST"].ToString().Length > 0)
            {
                sqlText.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID_LIST"].ToString(), "M.CAR_INCOLOR_ID", 600));
            }

            //状态 ***状态
            if (dicParam.ContainsKey("MOVE_STATE_LIST") && dicParam["MOVE_STATE_LIST"].ToString().Length > 0)
            {
                sqlText.Sql(StringHelper.GetQueryConditionUseOr(dicParam["MOVE_STATE_LIST"].ToString(), " A.MOVE_STATE", 600));
            }
            // 状态 ***是否分配
            if (dicParam.ContainsKey("ASSIGN_STATE") && dicParam["ASSIGN_STATE"].ToString().Length > 0)
            {
                // NVL maps a NULL assign state to '0', so ASSIGN_STATE '0' also matches rows that
                // were never assigned, as in the ASSIGN_STATE column of the select list.
                sqlText.Sql("ASSIGN_STATE", @"   AND NVL(A.ASSIGN_STATE,'0') = @ASSIGN_STATE");
            }
            // 状态 ***vin
            if (dicParam.ContainsKey("VIN") && dicParam["VIN"].ToString().Length > 0)
            {
                // The VIN filter goes through the Like overload under the key VIN, and the
                // dictionary value is not concatenated here.
                sqlText.Like("VIN", @"   AND M.VIN LIKE @VIN ");
            }
            if (dicParam.ContainsKey("VIN_LIST") && !string.IsNullOrEmpty(dicParam["VIN_LIST"]))
            {
                // VIN_LIST values are written directly into the text via BuildQuotedInList. For
                // example, A1, 'B2' becomes IN('A1','B2').
                sqlText.Sql("   AND A.VIN IN(" + BuildQuotedInList(dicParam["VIN_LIST"]) + ")");
            }

            //到货信息 ***车位
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && dicParam["CAR_STOCK_HOUSE_ID"].ToString().Length > 0)
            {
                // CAR_STOCK_HOUSE_ID goes through the same OR-condition builder, so it can carry
                // more than one house id.
                sqlText.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_STOCK_HOUSE_ID"].ToString(), " A.CAR_STOCK_HOUSE_ID", 600));
            }

            // The first branch keeps only these move states. This list shares no code with the
            // list closing the second branch.
            sqlText.Sql(@"
                and a.move_state in ('PL040', 'PL041', 'PL042', 'HS001', 'HS082', 'PM700', 'PM800', 'PR009')");
            // UNION ALL keeps every row from both branches and removes no duplicates.
            sqlText.Sql(
                " UNION ALL ");
            // In this branch, a stock house whose DLR_ID is not HOST gets its name from
            // CYVATRA.F_CYVATRA_GET_DLRNAME_BY_DLRID. When no house joined, HOS.DLR_ID is NULL,
            // the <> test is unknown, and the sale-order fallback is used. Unlike the first
            // branch, the latest inbound row fills the in-stock date, certificate place, supplier
            // and price, and the type-colour row fills the colour price. TMP is left-joined here
            // and therefore does not limit the rows.
            sqlText.Sql(@"SELECT
         M.CAR_ID,
         SALEORDER.DLR_ID, --暂定要调整
         CASE
           WHEN HOS.DLR_ID <> 'HOST' THEN
            CYVATRA.F_CYVATRA_GET_DLRNAME_BY_DLRID(HOS.DLR_ID)
           ELSE
            CASE
           WHEN SALEORDER.DLR_ID IS NULL THEN
            (SELECT DLR.DLR_SHORT_NAME
               FROM T_MDM_ORG_DLR DLR
                WHERE DLR.DLR_ID = '" + EscapeSqlLiteral(dicParam["DLR_ID"]) + @"')
           ELSE
            (SELECT DLR.DLR_SHORT_NAME
               FROM T_MDM_ORG_DLR DLR
              WHERE DLR.DLR_ID = SALEORDER.DLR_ID)
         END END AS DLR_SHORT_NAME,
         A.MOVE_STATE,
         F_DB_GETLOOKVALUE('VE0212', A.MOVE_STATE, '') AS MOVE_STATE_CN,
         v.CAR_BRAND_CN AS BRAND_CODE_CN,
        v.CAR_BRAND_CODE,
        v.CAR_SERIES_CNCODE,
        v.base_car_series_cncode AS BASE_CAR_SERIES_CNCODE,
        v.SMALL_CAR_TYPE_CODE,
        v.SMALL_CAR_TYPE_CN,
        v.CAR_CONFIG_CODE,
        v.CAR_CONFIG_CN,
        M.VIN,
        col.CAR_COLOR_NAME,
        ci.CAR_INCOLOR_NAME,
         DI.IN_STOCK_DATE LAST_IN_DLRSTOCK_DATE,
         A.CAR_STOCK_HOUSE_ID,
         A.CAR_STOCK_AREA_ID,
         A.CAR_STOCK_PLACE_ID,
         (SELECT H.CAR_HOUSE_NAME
            FROM T_VE_DB_CAR_STOCK_HOUSE H
           WHERE A.CAR_STOCK_HOUSE_ID = H.CAR_STOCK_HOUSE_ID) AS CAR_HOUSE_NAME,
         (SELECT CSA.CAR_AREA_NAME
            FROM T_VE_DB_CAR_STOCK_AREA CSA
           WHERE CSA.CAR_STOCK_AREA_ID = A.CAR_STOCK_AREA_ID) AS CAR_AREA_NAME,
         (SELECT PLACE.CAR_PLACE_NAME
            FROM T_VE_DB_CAR_STOCK_PLACE PLACE
           WHERE PLACE.CAR_STOCK_PLACE_ID = A.CAR_STOCK_PLACE_ID) AS CAR_PLACE_NAME,
         SALEORDER.SALE_ORDER_CODE,
         SALEORDER.SALE_CONTRACT_CODE,
         (SELECT CUST.CUST_NAME
            FROM T_MDM_DLR_CUST_INFO CUST
           WHERE CUST.DLR_CUST_NO = SALEORDER.BUY_CUST_ID) AS CUST_NAME,
         (SELECT EMP.EMP_NAME
            FROM T_MDM_ORG_EMPLOYEE EMP
           WHERE EMP.EMP_ID = SALEORDER.CA_EMP_ID
             AND ROWNUM = 1) AS EMP_NAME,
         NVL(A.ASSIGN_STATE, '0') ASSIGN_STATE,
         F_DB_GETLOOKVALUE('VE0127', NVL(A.ASSIGN_STATE, '0'), '') AS ASSIGN_STATE_CN,
         SALEORDER.ASSIGN_DATE AS ASSIGN_DATE,
         M.CAR_KEY_NO,
         M.ENGINE_NO,
         DI.CERT_PLACE,
         DI.SUPPLY_ID,
         M.QUALIFIED_CERT_NO,
         M.CAR_LICENSE_NO,
         A.FIRST_IN_HOSTSTOCK_DATE LAST_IN_HOSTSTOCK_DATE,
         NVL(DI.SALE_PRICE, 0) CAR_PRICE,
         NVL(A.SPECITAL_PRICE, 0) SPECITAL_PRICE, /*专营店销售特价*/
         NVL(A.WITH_TAX_COST, 0) WITH_TAX_COST, /*专营店含税成本价*/
         NVL(A.TAX_RATE, 0) TAX_RATE, /*专营店税率*/
         NVL(A.NO_TAX_COST, 0) NO_TAX_COST, /*专营店不含税成本价*/
         TC.DLR_COLOR_PRICE COLORPRICE,
         M.PRDDUCE_ADDR,
         A.OUT_COMFIRM_DATE,
         A.DLR_QUALITY_STATE,
         A.DLR_LIMIT_STATE,
         A.DLR_LIMIT_DESC, /*专营店限制说明*/
         '' AS CHECK_DESC,
         A.REMARK AS REMARK,
         A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID_STORE,
         CASE
            WHEN SALEORDER.SALE_TYPE_ID IN ('4', '7') THEN
            ''
            WHEN SALEORDER.SALE_TYPE_ID NOT IN ('4', '7') AND
                SALEORDER.SALE_ORDER_D_ID IS NULL THEN
            '未做订单'
            WHEN SALEORDER.SALE_TYPE_ID NOT IN ('4', '7') AND
                NVL(SALEORDER.CONTRACT_PRICE, 0) > 0 AND
                (NVL(SALEORDER.CONTRACT_PRICE, 0) -
                NVL(SALEORDER.RECE_CONTRACT_PRICE, 0) > 0) AND
                SALEORDER.SALE_ORDER_STATE NOT IN ('04', '05') THEN
            '正在收款'
            WHEN SALEORDER.SALE_TYPE_ID NOT IN ('4', '7') AND
                NVL(SALEORDER.CONTRACT_PRICE, 0) > 0 AND
                (NVL(SALEORDER.CONTRACT_PRICE, 0) =
                NVL(SALEORDER.RECE_CONTRACT_PRICE, 0)) AND
                SALEORDER.SALE_ORDER_STATE NOT IN ('04', '05') THEN
            '收完款'
            WHEN SALEORDER.SALE_TYPE_ID NOT IN ('4', '7') AND
                SALEORDER.SALE_ORDER_STATE IN ('04', '05') THEN
            ''
            WHEN SALEORDER.SALE_TYPE_ID NOT IN ('4', '7') AND
                SALEORDER.SALE_ORDER_STATE NOT IN ('04', '05') AND
                NVL(SALEORDER.RECE_CONTRACT_PRICE, 0) = 0 AND
                NVL(SALEORDER.CONTRACT_PRICE, 0) > 0 THEN
            '未收款'
            ELSE
            ''
        END GETPRICEOVER
          FROM T_MDM_DLR_CAR M
        /**************SQL优化测试****************/
        INNER JOIN T_VE_DLR_CAR_STORE A ON A.VIN = M.VIN
        /******************************/
        LEFT JOIN TMP ON TMP.VIN=A.VIN
          LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE HOS ON HOS.CAR_STOCK_HOUSE_ID =
                                                   A.CAR_STOCK_HOUSE_ID /*张三 255244*/
        left join v_ve_base_cartypeconfig_mv v on v.car_config_id = m.car_config_id
        left join t_mdm_car_color col on col.car_color_id = m.car_color_id
        left join t_mdm_car_incolor ci on ci.car_incolor_id = m.car_incolor_id
          LEFT JOIN T_MDM_CAR_TYPE_COLOR TC ON TC.CAR_CONFIG_ID=M.CAR_CONFIG_ID AND TC.CAR_COLOR_ID=M.CAR_COLOR_ID
               AND TC.CAR_INCOLOR_ID=M.CAR_INCOLOR_ID
        LEFT JOIN (select row_number()over(partition by di.vin order by di.in_stock_date desc) rm, di.* from T_VE_BU_IN_STORE_ORDER_D DI where 1=1
                                       AND DI.IS_ENABLE = '1'
            AND DI.INSTOCK_TYPE NOT IN
			   ('5', '6', '7', '8')
		   AND DI.INSTOCK_TYPE NOT LIKE 'H%'");//不录入内退采购单

            // This parent-dealer splice applies inside the inbound derived table. Only enabled
            // rows whose type is not 5–8 and does not begin with H are ranked, newest
            // in_stock_date first, and di.rm=1 keeps that latest one.
            sqlText.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " di.dlr_id", 600).
                Replace(")", ",'" + EscapeSqlLiteral(dicParam["PARENT_DLR_ID"]) + "')"));//主机厂
            // The sale-order derived table that follows repeats the first branch's, so both
            // branches resolve the same latest order for a VIN.
            sqlText.Sql(@" ) di on di.vin=m.vin and di.rm=1
          LEFT JOIN (SELECT row_number() over(partition by sod.vin order by sod.last_updated_date desc) rm,
                    SO.DLR_ID,
                    SO.BUY_CUST_ID,
                    SO.CA_EMP_ID,
                    SO.SALE_ORDER_CODE,
                    SO.SALE_TYPE_ID,
                    SOD.*
               FROM T_VE_BU_SALE_ORDER_D SOD
               JOIN T_VE_BU_SALE_ORDER SO ON SO.SALE_ORDER_ID = SOD.SALE_ORDER_ID
              WHERE 1 = 1
                AND NVL(SOD.ABNORMAL_TYPE, '0') = '0'
                AND NVL(SOD.ABNORMAL_STATE, '0') = '0'");
            // As in the first branch, this dealer filter is applied before ranking the sale
            // orders.
            sqlText.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " SO.DLR_ID", 600));

            sqlText.Sql(@" ) saleorder on saleorder.vin=m.vin and saleorder.rm=1
                where 1=1");
            // The brand filter repeats the first branch's choice between list and single code, so
            // both halves return the same brands.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sqlText.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE_LIST"], "v.CAR_BRAND_CODE", 600));
            }
            else
            {
                sqlText.Sql("CAR_BRAND_CODE", @"   AND v.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            }
            // Opens a group that passes vehicles with no inbound row and applies the date bounds
            // only to vehicles that have one. This keeps vehicles without an inbound record in the
            // result when a date range is given.
            sqlText.Sql(@"
   AND (DI.IN_STORE_D_ID IS NULL OR
       (DI.IN_STORE_D_ID IS NOT NULL ");
            //入库时间
            //日期是datetime 类型，判断时间区间需要转换为YYYY-MM-DD HH24:MI:SS.SSSSSS格式的字符串，否则默认为YYYY-MM-DD格式，时分秒取值为 00:00:00
            sqlText.Sql("LAST_IN_DLRSTOCK_DATE_BEGIN", @"AND di.in_stock_date >= TO_TIMESTAMP(@LAST_IN_DLRSTOCK_DATE_BEGIN,
                      'YYYY-MM-DD HH24:MI:SS.FF6') ");
            // Adding 1 to the timestamp moves the exclusive end bound one day later. An END value
            // of day D at 00:00:00 therefore admits every inbound time on day D.
            sqlText.Sql("LAST_IN_DLRSTOCK_DATE_END", @"AND di.in_stock_date < TO_TIMESTAMP(@LAST_IN_DLRSTOCK_DATE_END,
                      'YYYY-MM-DD HH24:MI:SS.FF6') + 1 ");
            // Closes both parentheses opened before the date bounds, so the group stays balanced
            // whichever date fragments are present.
            sqlText.Sql(@"
                        ))");
            // 基本信息  ***车型
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && dicParam["CAR_CONFIG_ID_LIST"].ToString().Length > 0)
            {
                // The optional filters below repeat the first branch's filters in the same order.
                // A filter changed in only one branch would make the two halves return different
                // vehicles.
                sqlText.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "M.CAR_CONFIG_ID", 600));
            }
            // 基本信息  ***颜色
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && dicParam["CAR_COLOR_ID_LIST"].ToString().Length > 0)
            {
                sqlText.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID_LIST"].ToString(), "M.CAR_COLOR_ID", 600));
            }
            // 基本信息  ***内饰颜色
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && dicParam["CAR_INCOLOR_ID_LIST"].ToString().Length > 0)
            {
                sqlText.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID_LIST"].ToString(), "M.CAR_INCOLOR_ID", 600));
            }

            //状态 ***状态
            if (dicParam.ContainsKey("MOVE_STATE_LIST") && dicParam["MOVE_STATE_LIST"].ToString().Length > 0)
            {
                sqlText.Sql(StringHelper.GetQueryConditionUseOr(dicParam["MOVE_STATE_LIST"].ToString(), " A.MOVE_STATE", 600));
            }
            // 状态 ***是否分配
            if (dicParam.ContainsKey("ASSIGN_STATE") && dicParam["ASSIGN_STATE"].ToString().Length > 0)
            {
                // The assignment filter matches the first branch's, including the NVL default of
                // '0'.
                sqlText.Sql("ASSIGN_STATE", @"   AND NVL(A.ASSIGN_STATE,'0') = @ASSIGN_STATE");
            }
            // 状态 ***vin
            if (dicParam.ContainsKey("VIN") && dicParam["VIN"].ToString().Length > 0)
            {
                // This VIN filter repeats the first branch's LIKE under the same key VIN.
                sqlText.Like("VIN", @"   AND M.VIN LIKE @VIN
                        ");
            }
            if (dicParam.ContainsKey("VIN_LIST") && !string.IsNullOrEmpty(dicParam["VIN_LIST"]))
            {
                // The VIN_LIST filter uses the same quoted IN list as the first branch.
                sqlText.Sql("   AND A.VIN IN(" + BuildQuotedInList(dicParam["VIN_LIST"]) + ")");
            }

            //到货信息 ***车位
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && dicParam["CAR_STOCK_HOUSE_ID"].ToString().Length > 0)
            {
                // The house filter repeats the first branch's OR condition on
                // A.CAR_STOCK_HOUSE_ID.
                sqlText.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_STOCK_HOUSE_ID"].ToString(), " A.CAR_STOCK_HOUSE_ID", 600));
            }

            // The second branch keeps only its own move states.
            sqlText.Sql(@"
               AND A.MOVE_STATE IN ('PM910', 'DS012', 'SM003', 'DS063', 'DS065', 'PR100', 'SM005', 'SM004')");
            // The second branch is further limited by the store row's own A.DLR_ID, without the
            // parent-dealer splice. The first branch has no store-dealer condition and is limited
            // through TMP instead.
            sqlText.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " A.DLR_ID", 600));

            // The finished text is run with dicParam. Its keys share their names with the @
            // parameters given to the keyed fragments.
            DataTable dt = sqlText.Query(dicParam);
            return dt;
        }

        /// <summary>
        /// Doubles every single quote so a value placed between quotes stays one SQL literal; for
        /// example, O'Neil becomes O''Neil. Null is returned as null, and concatenating it into the
        /// text yields nothing between the quotes.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds the body of an IN list from a comma-separated string by splitting on every comma,
        /// including commas inside quotes.
        /// </summary>
        private static string BuildQuotedInList(string list)
        {
            List<string> items = new List<string>();
            foreach (string part in list.Split(','))
            {
                // Each item is trimmed, so spaces around commas are not part of a VIN.
                string item = part.Trim();
                // The length check keeps a lone quote from reaching Substring(1, -1), which would
                // throw. Such an item is escaped instead, becoming ''''.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    // Strips one pair of surrounding quotes and turns doubled quotes back into
                    // single ones, so pre-quoted and bare items are treated alike. For example,
                    // 'B''2' becomes B'2, and escaping then gives 'B''2' again.
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                // Every item, including an empty one from a doubled comma, is escaped and wrapped
                // in quotes. For example, A1,,B2 yields 'A1','','B2'.
                items.Add("'" + EscapeSqlLiteral(item) + "'");
            }
            // The quoted items are joined with commas and no spaces, ready to place inside IN( ).
            return string.Join(",", items.ToArray());
        }
    }
}
