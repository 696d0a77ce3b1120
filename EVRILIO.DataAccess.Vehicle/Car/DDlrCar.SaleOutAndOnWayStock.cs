/*
 * Builds two Oracle queries over dealer car stock with SqlQueryParser and returns each result as a
 * DataTable. StockManage_SaleOut returns store rows in move states SM005 or SM004.
 * StockManage_OnWayStock returns store rows that have a purchase order detail with status 700 and
 * one of several PL, PM, HS or PR move states. Each method appends SQL fragments in a fixed order:
 * the select list and joins, dealer conditions placed inside subqueries and ON clauses, then WHERE
 * 1 = 1 and optional filters read from dicParam. It then passes the same dictionary to
 * parser.Query. QuoteVinList turns a comma-separated VIN string into the quoted literal list used
 * by the VIN_LIST filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using VELTALIX.TEC.Data.Data2;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    //经销商库存查询
    public partial class DDlrCar
    {
        /// <summary>
        /// 查询已交为客户库存
        /// </summary>
        public DataTable StockManage_SaleOut(IDictionary<string, string> dicParam)
        {
            // Each parser.Sql call extends one statement in call order, so one call can open a
            // subquery that a later call closes; reordering or dropping a call breaks the SQL.
            SqlQueryParser parser = new SqlQueryParser();

            // DLR_SHORT_NAME comes from the stock house's dealer unless that dealer is 'HOST' or
            // null (null makes <> unknown and falls to ELSE). It then comes from the sale order's
            // dealer, and only without one from DLR_ID, whose quotes are doubled before splicing.
            // GETPRICEOVER takes the first matching branch: sale types 4 and 7 give ''. With
            // contract 100 and 40 received outside states 04/05 it gives '正在收款', with 100 received
            // '收完款', and states 04 or 05 give '交车'. DI keeps enabled in-store details, excluding
            // types 5–8 and any starting with H.
            parser.Sql(@"
SELECT
 M.CAR_ID,
 SALE_M.DLR_ID, --暂定要调整
 CASE
   WHEN HOS.DLR_ID <> 'HOST' THEN
    CYVATRA.F_CYVATRA_GET_DLRNAME_BY_DLRID(HOS.DLR_ID)
   ELSE
    CASE
   WHEN SALE_M.DLR_ID IS NULL THEN
    (SELECT DLR.DLR_SHORT_NAME
       FROM T_MDM_ORG_DLR DLR
      WHERE DLR.DLR_ID = '" + (dicParam["DLR_ID"] ?? string.Empty).Replace("'", "''") + @"')
   ELSE
    (SELECT DLR.DLR_SHORT_NAME
       FROM T_MDM_ORG_DLR DLR
      WHERE DLR.DLR_ID = SALE_M.DLR_ID)
 END END AS DLR_SHORT_NAME,
 A.MOVE_STATE,
 F_DB_GETLOOKVALUE('VE0212', A.MOVE_STATE, '') AS MOVE_STATE_CN,
 B.CAR_BRAND_CN AS BRAND_CODE_CN,
　 B.CAR_BRAND_CODE,
 B.CAR_SERIES_CNCODE,
 B.base_car_series_cncode AS BASE_CAR_SERIES_CNCODE,
 B.SMALL_CAR_TYPE_CODE,
 B.SMALL_CAR_TYPE_CN,
 B.CAR_CONFIG_CODE,
         b.CAR_CONFIG_CN,
 M.VIN,
 COL.CAR_COLOR_NAME,
 CI.CAR_INCOLOR_NAME,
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
 SALE_M.SALE_ORDER_CODE,
 SALE_D.SALE_CONTRACT_CODE,
 (SELECT CUST.CUST_NAME
    FROM T_MDM_DLR_CUST_INFO CUST
   WHERE CUST.DLR_CUST_NO = SALE_M.BUY_CUST_ID) AS CUST_NAME,
 (SELECT EMP.EMP_NAME
    FROM T_MDM_ORG_EMPLOYEE EMP
   WHERE EMP.EMP_ID = SALE_M.CA_EMP_ID
     AND ROWNUM = 1) AS EMP_NAME,
 NVL(A.ASSIGN_STATE, '0') ASSIGN_STATE,
 F_DB_GETLOOKVALUE('VE0127', NVL(A.ASSIGN_STATE, '0'), '') AS ASSIGN_STATE_CN,
 SALE_D.ASSIGN_DATE AS ASSIGN_DATE,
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
         WHEN SALE_M.SALE_TYPE_ID IN ('4', '7') THEN
          ''
         WHEN SALE_M.SALE_TYPE_ID NOT IN ('4', '7') AND
              SALE_D.SALE_ORDER_D_ID IS NULL THEN
          '未做订单'
         WHEN SALE_M.SALE_TYPE_ID NOT IN ('4', '7') AND
              NVL(SALE_D.CONTRACT_PRICE, 0) > 0 AND
              (NVL(SALE_D.CONTRACT_PRICE, 0) -
              NVL(SALE_D.RECE_CONTRACT_PRICE, 0) > 0) AND
              SALE_D.SALE_ORDER_STATE NOT IN ('04', '05') THEN
          '正在收款'
         WHEN SALE_M.SALE_TYPE_ID NOT IN ('4', '7') AND
              NVL(SALE_D.CONTRACT_PRICE, 0) > 0 AND
              (NVL(SALE_D.CONTRACT_PRICE, 0) =
              NVL(SALE_D.RECE_CONTRACT_PRICE, 0)) AND
              SALE_D.SALE_ORDER_STATE NOT IN ('04', '05') THEN
          '收完款'
         WHEN SALE_M.SALE_TYPE_ID NOT IN ('4', '7') AND
              SALE_D.SALE_ORDER_STATE IN ('04', '05') THEN
          '交车'
         WHEN SALE_M.SALE_TYPE_ID NOT IN ('4', '7') AND
              SALE_D.SALE_ORDER_STATE NOT IN ('04', '05') AND
              NVL(SALE_D.RECE_CONTRACT_PRICE, 0) = 0 AND
              NVL(SALE_D.CONTRACT_PRICE, 0) > 0 THEN
          '未收款'
         ELSE
          ''
       END GETPRICEOVER
  FROM T_MDM_DLR_CAR M
/**************SQL优化测试****************/
 INNER JOIN T_VE_DLR_CAR_STORE A ON A.VIN = M.VIN
/******************************/
  LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE HOS ON HOS.CAR_STOCK_HOUSE_ID =
                                           A.CAR_STOCK_HOUSE_ID /*王五 255244*/
  LEFT JOIN V_VE_BASE_CARTYPECONFIG_MV B ON B.CAR_CONFIG_ID= M.CAR_CONFIG_ID
  LEFT JOIN T_MDM_CAR_COLOR COL ON COL.CAR_COLOR_ID=M.CAR_COLOR_ID
  LEFT JOIN T_MDM_CAR_INCOLOR CI ON CI.CAR_INCOLOR_ID=M.CAR_INCOLOR_ID
  LEFT JOIN T_MDM_CAR_TYPE_COLOR TC ON TC.CAR_CONFIG_ID=M.CAR_CONFIG_ID AND TC.CAR_COLOR_ID=M.CAR_COLOR_ID
       AND TC.CAR_INCOLOR_ID=M.CAR_INCOLOR_ID
  LEFT JOIN (select row_number()over(partition by di.vin order by di.in_stock_date desc) rm, di.* from T_VE_BU_IN_STORE_ORDER_D DI where 1=1
                                       AND DI.IS_ENABLE = '1'
            AND DI.INSTOCK_TYPE NOT IN
			   ('5', '6', '7', '8')
		   AND DI.INSTOCK_TYPE NOT LIKE 'H%'");
            // Every ')' in the helper's condition becomes ,'PARENT_DLR_ID-value') with quotes
            // doubled, so where the condition closes a value list the parent dealer's id is added
            // to it. DLR_ID_CONDITION is read without a ContainsKey check here and in each later
            // use, so it must be present and non-null.
            parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " di.dlr_id", 600).Replace(")", ",'" + (dicParam["PARENT_DLR_ID"] ?? string.Empty).Replace("'", "''") + "')"));
            // rm = 1 keeps the newest in_stock_date per VIN among details that passed the dealer
            // filter. The sale detail subquery opened next ranks each VIN's details by
            // last_updated_date.
            parser.Sql(@" ) di on di.vin=m.vin and di.rm=1
  LEFT JOIN (select * from ( 
                        select X.*,ROW_NUMBER()OVER(PARTITION BY X.VIN ORDER BY X.last_updated_date DESC) RN from 
                        T_VE_BU_SALE_ORDER_D X, 
                        T_VE_BU_SALE_ORDER Y 
                        WHERE Y.SALE_ORDER_ID = X.SALE_ORDER_ID  ");
            // Placed inside the ranking subquery, so RN counts only orders of the filtered
            // dealers.
            parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " y.DLR_ID", 600));
            // The abnormal checks run after RN = 1 is chosen: if a VIN's newest detail is
            // abnormal, SALE_D is null for it rather than an older detail.
            parser.Sql(@"
                        ) SALE_D WHERE RN=1 
                        AND NVL(SALE_D.ABNORMAL_TYPE, '0') = '0' 
                        AND NVL(SALE_D.ABNORMAL_STATE, '0') = '0' ) SALE_D ON SALE_D.VIN = M.VIN");
            parser.Sql(@"
  LEFT JOIN T_VE_BU_SALE_ORDER SALE_M ON SALE_M.SALE_ORDER_ID =
                                         SALE_D.SALE_ORDER_ID");
            // Appended before WHERE, this becomes part of the LEFT JOIN's ON clause, so another
            // dealer's order yields null SALE_M columns instead of removing the car.
            parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " SALE_M.DLR_ID", 600));
            // WHERE 1 = 1 lets each optional filter below begin with AND whichever of them are
            // added.
            parser.Sql(@" WHERE 1 = 1   
                        ");
            //品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE_LIST"], "B.CAR_BRAND_CODE", 600));
            }
            else
            {
                // Used only when no brand list is given; the two-argument form pairs the fragment
                // with the dicParam key behind @CAR_BRAND_CODE.
                parser.Sql("CAR_BRAND_CODE", "   AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            }
     
            //车型配置
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && dicParam["CAR_CONFIG_ID_LIST"].ToString().Length > 0)
            {
                // Each list filter is added only when its key exists and holds text; the condition
                // text comes from the same helper as the dealer filters.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "M.CAR_CONFIG_ID", 600));
            }
            //车身颜色
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && dicParam["CAR_COLOR_ID_LIST"].ToString().Length > 0)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID_LIST"].ToString(), "M.CAR_COLOR_ID", 600));
            }
            //内饰颜色
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && dicParam["CAR_INCOLOR_ID_LIST"].ToString().Length > 0)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID_LIST"].ToString(), "M.CAR_INCOLOR_ID", 600));
            }
            //变更状态
            if (dicParam.ContainsKey("MOVE_STATE_LIST") && dicParam["MOVE_STATE_LIST"].ToString().Length > 0)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["MOVE_STATE_LIST"].ToString(), " A.MOVE_STATE", 600));
            }
            //分配状态
            if (dicParam.ContainsKey("ASSIGN_STATE") && dicParam["ASSIGN_STATE"].ToString().Length > 0)
            {
                // Null ASSIGN_STATE is compared as '0', the same way the column is selected, so
                // filtering on '0' also returns rows with no state.
                parser.Sql("ASSIGN_STATE", "   AND NVL(A.ASSIGN_STATE,'0') = @ASSIGN_STATE");
            }
            //VIN
            if (dicParam.ContainsKey("VIN") && dicParam["VIN"].ToString().Length > 0)
            {
                parser.Like("VIN", @"   AND M.VIN LIKE @VIN
                        ");
            }

            //VIN_LIST
            if (dicParam.ContainsKey("VIN_LIST") && !string.IsNullOrEmpty(dicParam["VIN_LIST"]))
            {
                // VIN_LIST is inlined as literals rather than bound; QuoteVinList escapes each
                // entry, so "A1, B2" becomes IN('A1','B2').
                parser.Sql("   AND A.VIN IN(" + QuoteVinList(dicParam["VIN_LIST"]) + ")");
            }

            // 仓库名称
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && dicParam["CAR_STOCK_HOUSE_ID"].ToString().Length > 0)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_STOCK_HOUSE_ID"].ToString(), " A.CAR_STOCK_HOUSE_ID", 600));
            }

            // Cars with no in-store detail pass whatever dates are given; only cars with a detail
            // are held to the optional begin and end bounds.
            parser.Sql(@"   AND (di.in_store_d_id IS NULL OR
                               (di.in_store_d_id is not null
                        ");
            parser.Sql("LAST_IN_DLRSTOCK_DATE_BEGIN", @"       AND di.in_stock_date >= TO_TIMESTAMP(@LAST_IN_DLRSTOCK_DATE_BEGIN,
                      'YYYY-MM-DD HH24:MI:SS.FF6')
                        ");
            // Adding 1 makes the end bound cover the whole end day: an end of day D at
            // 00:00:00.000000 admits times before midnight at the start of D+1.
            parser.Sql("LAST_IN_DLRSTOCK_DATE_END", @"       AND di.in_stock_date < TO_TIMESTAMP(@LAST_IN_DLRSTOCK_DATE_END,
                      'YYYY-MM-DD HH24:MI:SS.FF6') + 1
                        ");
            parser.Sql(@"                      ))
                        ");

            // The store rows are filtered by dealer too, without the parent dealer added for DI.
            parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " A.DLR_ID", 600));
            // Because this is ANDed with any MOVE_STATE_LIST filter, only SM005 and SM004 rows are
            // returned.
            parser.Sql(" AND A.MOVE_STATE IN ('SM005','SM004')");
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 查询在途库存
        /// </summary>
        public DataTable StockManage_OnWayStock(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // LEADING(A) NO_MERGE(A) are Oracle optimizer hints about join order and view merging.
            // Stock rows come from T_MDM_DLR_CAR_STORE, and each car needs a purchase order detail
            // (POD, inner join). LAST_IN_DLRSTOCK_DATE and CAR_PRICE are null, CERT_PLACE and
            // SUPPLY_ID are empty, and WITH_TAX_COST and COLORPRICE come from POD. GETPRICEOVER
            // gives '' rather than '交车' for states 04 or 05. SALE_D keeps a non-abnormal detail
            // whose SUB_SALE_ORDER_CODE equals the highest one for its VIN.
            parser.Sql(@"
SELECT /*+ LEADING(A) NO_MERGE(A) */
	M.CAR_ID,
	SALE_M.DLR_ID, --暂定要调整
	CASE
	   WHEN HOS.DLR_ID <> 'HOST' THEN
		CYVATRA.F_CYVATRA_GET_DLRNAME_BY_DLRID(HOS.DLR_ID)
	   ELSE
		CASE
	   WHEN SALE_M.DLR_ID IS NULL THEN
		(SELECT DLR.DLR_SHORT_NAME
		   FROM T_MDM_ORG_DLR DLR
		  WHERE DLR.DLR_ID = '" + (dicParam["DLR_ID"] ?? string.Empty).Replace("'", "''") + @"')
	   ELSE
		(SELECT DLR.DLR_SHORT_NAME
		   FROM T_MDM_ORG_DLR DLR
		  WHERE DLR.DLR_ID = SALE_M.DLR_ID)
	END END AS DLR_SHORT_NAME,
	A.MOVE_STATE,
	F_DB_GETLOOKVALUE('VE0212', A.MOVE_STATE, '') AS MOVE_STATE_CN,
	B.CAR_BRAND_CN AS BRAND_CODE_CN,
	　 B.CAR_BRAND_CODE,
	B.CAR_SERIES_CNCODE,
	B.base_car_series_cncode AS BASE_CAR_SERIES_CNCODE,
	B.SMALL_CAR_TYPE_CODE,
	B.SMALL_CAR_TYPE_CN,
	B.CAR_CONFIG_CODE,
         b.CAR_CONFIG_CN,
	M.VIN,
 COL.CAR_COLOR_NAME,
 CI.CAR_INCOLOR_NAME,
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
	SALE_M.SALE_ORDER_CODE,
	SALE_D.SALE_CONTRACT_CODE,
	(SELECT CUST.CUST_NAME
		FROM T_MDM_DLR_CUST_INFO CUST
	   WHERE CUST.DLR_CUST_NO = SALE_M.BUY_CUST_ID) AS CUST_NAME,
	(SELECT EMP.EMP_NAME
		FROM T_MDM_ORG_EMPLOYEE EMP
	   WHERE EMP.EMP_ID = SALE_M.CA_EMP_ID
		 AND ROWNUM = 1) AS EMP_NAME,
	NVL(A.ASSIGN_STATE, '0') ASSIGN_STATE,
	F_DB_GETLOOKVALUE('VE0127', NVL(A.ASSIGN_STATE, '0'), '') AS ASSIGN_STATE_CN,
	SALE_D.ASSIGN_DATE AS ASSIGN_DATE,
	M.CAR_KEY_NO,
	M.ENGINE_NO,
	'' CERT_PLACE,
	'' SUPPLY_ID,
	M.QUALIFIED_CERT_NO,
	M.CAR_LICENSE_NO,
	A.FIRST_IN_HOSTSTOCK_DATE LAST_IN_HOSTSTOCK_DATE,
	NULL CAR_PRICE,
	NVL(A.SPECITAL_PRICE, 0) SPECITAL_PRICE, /*专营店销售特价*/
	NVL(POD.CAR_PRODUCT_PRICE, 0) WITH_TAX_COST, /*专营店含税成本价*/
   NVL(A.TAX_RATE, 0) TAX_RATE, /*专营店税率*/
   NVL(A.NO_TAX_COST, 0) NO_TAX_COST, /*专营店不含税成本价*/
   POD.CAR_COLOR_PRICE COLORPRICE,
	M.PRDDUCE_ADDR,
	A.OUT_COMFIRM_DATE,
	A.DLR_QUALITY_STATE,
	A.DLR_LIMIT_STATE,
	A.DLR_LIMIT_DESC, /*专营店限制说明*/
	'' AS CHECK_DESC,
	A.REMARK AS REMARK,
	A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID_STORE,
    CASE
         WHEN SALE_M.SALE_TYPE_ID IN ('4', '7') THEN
          ''
         WHEN SALE_M.SALE_TYPE_ID NOT IN ('4', '7') AND
              SALE_D.SALE_ORDER_D_ID IS NULL THEN
          '未做订单'
         WHEN SALE_M.SALE_TYPE_ID NOT IN ('4', '7') AND
              NVL(SALE_D.CONTRACT_PRICE, 0) > 0 AND
              (NVL(SALE_D.CONTRACT_PRICE, 0) -
              NVL(SALE_D.RECE_CONTRACT_PRICE, 0) > 0) AND
              SALE_D.SALE_ORDER_STATE NOT IN ('04', '05') THEN
          '正在收款'
         WHEN SALE_M.SALE_TYPE_ID NOT IN ('4', '7') AND
              NVL(SALE_D.CONTRACT_PRICE, 0) > 0 AND
              (NVL(SALE_D.CONTRACT_PRICE, 0) =
              NVL(SALE_D.RECE_CONTRACT_PRICE, 0)) AND
              SALE_D.SALE_ORDER_STATE NOT IN ('04', '05') THEN
          '收完款'
         WHEN SALE_M.SALE_TYPE_ID NOT IN ('4', '7') AND
              SALE_D.SALE_ORDER_STATE IN ('04', '05') THEN
          ''
         WHEN SALE_M.SALE_TYPE_ID NOT IN ('4', '7') AND
              SALE_D.SALE_ORDER_STATE NOT IN ('04', '05') AND
              NVL(SALE_D.RECE_CONTRACT_PRICE, 0) = 0 AND
              NVL(SALE_D.CONTRACT_PRICE, 0) > 0 THEN
          '未收款'
         ELSE
          ''
       END GETPRICEOVER
  FROM T_MDM_DLR_CAR M
/**************SQL优化测试****************/
 INNER JOIN T_MDM_DLR_CAR_STORE A ON A.VIN = M.VIN
/******************************/
INNER JOIN VE.T_VE_BU_PUR_ORDER_D POD ON POD.VIN = M.VIN
  LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE HOS ON HOS.CAR_STOCK_HOUSE_ID =
                                           A.CAR_STOCK_HOUSE_ID /*王五 255244*/
  LEFT JOIN V_VE_BASE_CARTYPECONFIG_MV B ON B.CAR_CONFIG_ID= M.CAR_CONFIG_ID
  LEFT JOIN T_MDM_CAR_COLOR COL ON COL.CAR_COLOR_ID=M.CAR_COLOR_ID
  LEFT JOIN T_MDM_CAR_INCOLOR CI ON CI.CAR_INCOLOR_ID=M.CAR_INCOLOR_ID
  LEFT JOIN T_MDM_CAR_TYPE_COLOR TC ON TC.CAR_CONFIG_ID=M.CAR_CONFIG_ID AND TC.CAR_COLOR_ID=M.CAR_COLOR_ID
       AND TC.CAR_INCOLOR_ID=M.CAR_INCOLOR_ID
  LEFT JOIN (SELECT *
               FROM T_VE_BU_SALE_ORDER_D SALE_D
              WHERE 1 = 1
                AND NVL(SALE_D.ABNORMAL_TYPE, '0') = '0'
                AND NVL(SALE_D.ABNORMAL_STATE, '0') = '0'
                AND SALE_D.SUB_SALE_ORDER_CODE =
                    (SELECT MAX(SUB_SALE_ORDER_CODE)
                       FROM T_VE_BU_SALE_ORDER_D T
                      WHERE T.VIN = SALE_D.VIN
                        AND EXISTS
                      (SELECT 1
                               FROM T_VE_BU_SALE_ORDER T
                              WHERE 1 = 1
                                AND T.SALE_ORDER_ID = SALE_D.SALE_ORDER_ID");
            // The EXISTS tests the outer detail's own sale order against the dealer condition. If
            // it fails, MAX sees no rows, returns null and the detail is dropped; if it passes,
            // MAX spans every detail of the VIN.
            parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " t.DLR_ID", 600));
            // Closes EXISTS, MAX and SALE_D in that order. Abnormal checks apply to the outer row
            // only, so a VIN whose highest code is abnormal gets no SALE_D.
            parser.Sql(@"            ))) SALE_D ON SALE_D.VIN = M.VIN");
            parser.Sql(@"
  LEFT JOIN T_VE_BU_SALE_ORDER SALE_M ON SALE_M.SALE_ORDER_ID = SALE_D.SALE_ORDER_ID");
            // Again part of the ON clause, so another dealer's order nulls SALE_M rather than
            // removing the car.
            parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), " SALE_M.DLR_ID", 600));
            parser.Sql(@" WHERE 1 = 1   ");

           
            //品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // The optional filters match StockManage_SaleOut one for one; this query has no
                // in-stock date filter.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE_LIST"], "B.CAR_BRAND_CODE", 600));
            }
            else
            {
                parser.Sql("CAR_BRAND_CODE", "   AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            }

            //车型配置
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && dicParam["CAR_CONFIG_ID_LIST"].ToString().Length > 0)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "M.CAR_CONFIG_ID", 600));
            }
            //车身颜色
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && dicParam["CAR_COLOR_ID_LIST"].ToString().Length > 0)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID_LIST"].ToString(), "M.CAR_COLOR_ID", 600));
            }
            //内饰颜色
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && dicParam["CAR_INCOLOR_ID_LIST"].ToString().Length > 0)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID_LIST"].ToString(), "M.CAR_INCOLOR_ID", 600));
            }
            //变更状态
            if (dicParam.ContainsKey("MOVE_STATE_LIST") && dicParam["MOVE_STATE_LIST"].ToString().Length > 0)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["MOVE_STATE_LIST"].ToString(), " A.MOVE_STATE", 600));
            }
            //分配状态
            if (dicParam.ContainsKey("ASSIGN_STATE") && dicParam["ASSIGN_STATE"].ToString().Length > 0)
            {
                parser.Sql("ASSIGN_STATE", "   AND NVL(A.ASSIGN_STATE,'0') = @ASSIGN_STATE");
            }
            //VIN
            if (dicParam.ContainsKey("VIN") && dicParam["VIN"].ToString().Length > 0)
            {
                parser.Like("VIN", @"   AND M.VIN LIKE @VIN
                        ");
            }
            //VIN_LIST
            if (dicParam.ContainsKey("VIN_LIST") && !string.IsNullOrEmpty(dicParam["VIN_LIST"]))
            {
                parser.Sql("   AND A.VIN IN(" + QuoteVinList(dicParam["VIN_LIST"]) + ")");
            }

            // 仓库名称
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && dicParam["CAR_STOCK_HOUSE_ID"].ToString().Length > 0)
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_STOCK_HOUSE_ID"].ToString(), " A.CAR_STOCK_HOUSE_ID", 600));
            }
            // These states and PUR_STATUS = '700' are added unconditionally, so MOVE_STATE_LIST
            // can only narrow within them.
            parser.Sql(@"AND
       A.MOVE_STATE IN ('PL040', 'PL041', 'PL042', 'PM700', 'PM800', 'HS001', 'HS082', 'PR009')
       AND POD.PUR_STATUS = '700'");

            // The dealer condition applies to the purchase order's dealer, where
            // StockManage_SaleOut uses A.DLR_ID.
            parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"].ToString(), "POD.DLR_ID", 600));
            return parser.Query(dicParam);
        }

        /// <summary>
        /// Splits on commas, trims each entry, strips one pair of surrounding single quotes if
        /// present, doubles any quote left and rewraps it, so " 'AB1', CD2" gives 'AB1','CD2'.
        /// </summary>
        private static string QuoteVinList(string vinList)
        {
            // Empty entries survive as '' ("A,,B" gives 'A','','B'), and a lone ' is too short to
            // strip, so it becomes ''''.
            return string.Join(",", vinList.Split(',')
                .Select(v => v.Trim())
                .Select(v => v.Length >= 2 && v.StartsWith("'") && v.EndsWith("'") ? v.Substring(1, v.Length - 2) : v)
                .Select(v => "'" + v.Replace("'", "''") + "'")
                .ToArray());
        }
    }
}
