/*
 * Reads dealer stock car data from an Oracle database and returns it as DataTables for export and
 * lookup. QueryDLRStoreDetailForExport builds one large query with a fresh SqlQueryParser. It
 * appends optional filters driven by the keys in dicParam, closes with the required status-flag
 * group and ordering, and runs the query with the same dictionary as parameters. The two "new"
 * export methods pass the call along to QueryDLRStoreDetail_LuniaYS and take the DataTable out of
 * its result dictionary. QueryDlrCar is a separate lookup of car master and stock rows by car id
 * or VIN. The methods keep no state between calls.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    ///  专营店库存车
    /// </summary>
    public partial class DDlrCar
    {
        /// <summary>
        /// 导出专营店库存车辆信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDLRStoreDetailForExport(IDictionary<string, string> dicParam)
        {
            // Each call gets its own parser, so fragments from one export never carry into
            // another.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The Chinese column aliases become the column names of the returned DataTable. PUR,
            // INST and ORD each first pick one row per VIN with a MAX id: the latest purchase
            // detail (excluding pur_status Z and C), the latest in-store order and the latest sale
            // order. They are then joined on both VIN and DLR_ID, so a record from another dealer
            // does not attach. PR gives one return status per VIN and returning dealer, using MAX
            // over RETURN_STATUS.
            sqlParser.Sql(
                    @"SELECT 
              ROWNUM 序号,
              DLR.DLR_SHORT_NAME 专营店,/*专营店简称*/
                (select t.car_brand_cn  from t_mdm_car_brand t where t.car_brand_code=b.car_brand_code) 品牌,
              A.VIN VIN码, /*VIN码*/
              F_DB_GETLOOKVALUE('VE0212',A.MOVE_STATE,'') 库存状态,/*流转状态CN*/
              CFG.CAR_SERIES_CNCODE 车系,/*车系*/
              CFG.BASE_SERIES_CNCODE 基准车系,/*基准车系*/
              CFG.SMALL_CAR_TYPE_CODE 车型编码,/*车型编码*/
              CFG.SMALL_CAR_TYPE_CN 车型,/*车型名称*/
              B.CAR_CONFIG_CODE  十八位码, /*车型配置编码*/
              B.CAR_COLOR_NAME 车身颜色, /*车身颜色名称*/
              B.CAR_INCOLOR_NAME 内饰颜色, /*内饰颜色名称*/
              TO_CHAR(A.LAST_IN_DLRSTOCK_DATE,'YYYY-MM-DD') 入库日期, /*专营店最一次入库日期*/
              HUS.CAR_HOUSE_NAME 入库仓库,/*仓库*/
              AREA.CAR_AREA_NAME 储区,/*储区*/
              PLA.CAR_PLACE_NAME 储位,/*储位*/
              ORD.SALE_ORDER_CODE 订单号,/*销售订单号*/
              ORD.SALE_CONTRACT_CODE 合同号,/*合同号*/
              ORD.CUST_NAME 客户名称,/*客户名称*/
              ORD.EMP_NAME 销售顾问, /*销售顾问*/
              F_DB_GETLOOKVALUE('VE0127',A.ASSIGN_STATE,'') 配车状态,/*专营店销售配车状态CN*/
              TO_CHAR(A.ASSIGN_DATE,'YYYY-MM-DD') 配车时间, /*采购配车时间*/
              B.CAR_KEY_NO 钥匙号, /*钥匙号*/
              B.ENGINE_NO 发动机号, /*发动机号*/
              B.QUALIFIED_CERT_NO 合格证, /*合格证号*/
              B.CAR_LICENSE_NO 车牌号, /*车牌号(全)*/
              TO_CHAR(A.FIRST_IN_HOSTSTOCK_DATE,'YYYY-MM-DD') PV入库日期, /*主机店第一次入库日期*/
              TO_CHAR(A.OUT_COMFIRM_DATE,'YYYY-MM-DD') PV出货确认日期, /*主机厂出货确认时间*/
              INST.CHECK_DESC 验收说明,
              A.REMARK 库存备注 /*专营店_备注*/
			 FROM T_MDM_DLR_CAR_STORE A /*库存车*/
                      LEFT JOIN T_MDM_DLR_CAR B ON A.CAR_ID = B.CAR_ID AND A.VIN = B.VIN AND B.IS_ENABLE = '1' /*专营店车辆信息*/
                                    --LEFT JOIN T_MDM_DLR_CAR_SALE SALE ON SALE.VIN=A.VIN AND SALE.IS_ENABLE='1'
                      LEFT JOIN (
                          SELECT 
                          DISTINCT PODS.VIN,
                          PODS.DLR_ID,
                          NVL(PODS.CAR_PRODUCT_PRICE,0) CAR_PRODUCT_PRICE,/*产品采购价*/
                          NVL(PODS.CAR_PRICE,0) CAR_PRICE,/*车身价*/
                          NVL(PODS.CAR_COLOR_PRICE,0) CAR_COLOR_PRICE,/*车身颜色价*/
                          NVL(PODS.CAR_INCOLOR_PRICE,0) CAR_INCOLOR_PRICE,/*内饰价*/
                          NVL(PODS.CAR_CONFIG_PRICE,0) CAR_CONFIG_PRICE,/*采购配置价*/
                          PODS.BATCH_CODE,/*波次编码*/
                          PODS.ASSIGN_NO,/*车辆分配号*/
                          PO.SUPPLY_ID /*采购-供应商*/
                          FROM (SELECT DISTINCT PD.VIN, 
						        MAX(PD.PUR_ORDER_D_ID) PUR_ORDER_D_ID, 
						        MAX(PD.LAST_UPDATED_DATE)
                                FROM  T_VE_BU_PUR_ORDER_D PD 
						        INNER JOIN T_VE_BU_PUR_ORDER PO ON PO.PUR_ORDER_ID=PD.PUR_ORDER_ID AND PO.IS_ENABLE='1'
						        WHERE 1=1 AND PD.IS_ENABLE='1' AND PD.VIN IS NOT NULL
                                       GROUP BY PD.VIN) POD
                          LEFT JOIN T_VE_BU_PUR_ORDER_D PODS ON PODS.PUR_ORDER_D_ID=POD.PUR_ORDER_D_ID AND PODS.IS_ENABLE='1'
                          INNER JOIN T_VE_BU_PUR_ORDER PO ON PO.PUR_ORDER_ID=PODS.PUR_ORDER_ID AND PO.IS_ENABLE='1'
							            WHERE PODS.VIN IS NOT NULL and pods.pur_status not in('Z','C')
                        ) PUR ON PUR.VIN=A.VIN AND PUR.DLR_ID=A.DLR_ID
                       LEFT JOIN (SELECT  DISTINCT PRD.VIN,
						            PRTN.RETURN_DLR_ID DLR_ID,
							            MAX(PRD.LAST_UPDATED_DATE),
							            MAX(PRD.RETURN_STATUS) RETURN_STATUS
						            FROM T_VE_BU_PUR_RETURN_ORDER_D PRD 
						            INNER JOIN T_VE_BU_PUR_RETURN_ORDER PRTN 
						            ON PRTN.PUR_RETURN_ID = PRD.PUR_RETURN_ID AND PRTN.IS_ENABLE = '1'
						            WHERE PRD.IS_ENABLE = '1'                      
						            GROUP BY VIN,PRTN.RETURN_DLR_ID) PR ON PR.VIN = A.VIN AND PR.DLR_ID=A.DLR_ID
                      LEFT JOIN V_CYVATRA_DLR_ORG_VE DLR ON A.DLR_ID=DLR.DLR_ID/*专营店视图*/
                      LEFT JOIN V_VE_OEM_PRODUCT CFG ON B.CAR_CONFIG_ID=CFG.CAR_CONFIG_ID /*车型配置视图*/
                        AND B.CAR_COLOR_ID=CFG.CAR_COLOR_ID
                        AND B.CAR_INCOLOR_ID=CFG.CAR_INCOLOR_ID
                      LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE HUS ON A.CAR_STOCK_HOUSE_ID=HUS.CAR_STOCK_HOUSE_ID AND HUS.IS_ENABLE=1/*整车仓库*/
                      LEFT JOIN (
					        SELECT 
					        DISTINCT INSD.VIN,
					        INSD.DLR_ID,
					        NVL(INSD.QUALITY_STATE,'A') QUALITY_STATE,/*质量状态*/
					        INSD.CHECK_STATE,
					        INSD.CHECK_DESC,
					        INSD.CERT_PLACE ,
					        INSD.LIMIT_STATE ,
					        INSD.SUPPLY_ID  SUPPLY_ID_IN_STORE_D,
					        NVL(INS.COST_TOTAL,0) COST_TOTAL,
					        NVL(INS.IN_STORE_AMOUNT,0) IN_STORE_AMOUNT,
					        NVL(INS.VAT,0) VAT,/*增值税总额*/
					        WAREHOUSE_EMP_NAME
					        FROM (
						        SELECT DISTINCT VIN,
						        MAX(IN_STORE_ID) IN_STORE_ID,
						        MAX(LAST_UPDATED_DATE)
							        FROM T_VE_BU_IN_STORE_ORDER_D
							        WHERE IS_ENABLE='1'
							        GROUP  BY VIN
							        ) INSTMP
					        INNER JOIN T_VE_BU_IN_STORE_ORDER  INS ON INS.IN_STORE_ID=INSTMP.IN_STORE_ID  AND INS.IS_ENABLE='1'
					        INNER JOIN T_VE_BU_IN_STORE_ORDER_D INSD ON INSD.IN_STORE_ID=INS.IN_STORE_ID AND  INSD.IS_ENABLE='1' 
                           ) INST ON INST.VIN=A.VIN AND INST.DLR_ID=A.DLR_ID
                      LEFT JOIN T_VE_DB_CAR_STOCK_AREA AREA ON A.CAR_STOCK_AREA_ID=AREA.CAR_STOCK_AREA_ID AND AREA.IS_ENABLE='1'/*整车储区*/
                      LEFT JOIN T_VE_DB_CAR_STOCK_PLACE PLA ON A.CAR_STOCK_PLACE_ID=PLA.CAR_STOCK_PLACE_ID AND PLA.IS_ENABLE='1'/*整车储位*/
                      LEFT JOIN (
                        SELECT  DISTINCT DD.VIN ,
								        DH.DLR_ID,
                        DH.SALE_ORDER_CODE,/*销售订单号*/ 
                        SOD.SALE_CONTRACT_CODE,/*合同号*/ 
                        CUS.CUST_NAME ,/*客户名称*/ 
                        EMP.EMP_NAME /*销售顾问*/
                        FROM (SELECT DISTINCT SOD.VIN,
					            MAX(SOD.SALE_ORDER_ID) SALE_ORDER_ID,
						        MAX(SOD.LAST_UPDATED_DATE)
					            FROM T_VE_BU_SALE_ORDER_D SOD
						        WHERE SOD.IS_ENABLE='1'  GROUP BY SOD.VIN) DD
				            LEFT JOIN T_VE_BU_SALE_ORDER DH ON  DD.SALE_ORDER_ID=DH.SALE_ORDER_ID AND DH.IS_ENABLE='1'/*销售订单*/
				            INNER JOIN T_VE_BU_SALE_ORDER_D SOD ON SOD.SALE_ORDER_ID=DD.SALE_ORDER_ID AND SOD.IS_ENABLE='1'
				            LEFT JOIN T_MDM_DLR_CUST_INFO CUS ON DH.BUY_CUST_ID=CUS.DLR_CUST_NO AND CUS.IS_ENABLE='1'/*专营店客户信息*/
				            LEFT JOIN T_MDM_ORG_EMPLOYEE EMP ON DH.CA_EMP_ID=EMP.EMP_ID AND EMP.IS_ENABLE='1'
					            WHERE 1=1
				            AND SOD.SALE_ORDER_ID=DH.SALE_ORDER_ID 
				            AND  SOD.ABNORMAL_TYPE='0' 
				            AND SOD.ABNORMAL_STATE='0'  
                      ) ORD   ON A.VIN=ORD.VIN  AND ORD.DLR_ID=A.DLR_ID/*销售订单*/
                      WHERE A.IS_ENABLE = '1'
                        ");
            // A brand list takes priority over a single brand code. The single code is only a
            // fallback when the list key is missing or empty.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // The helper's text is appended straight after the WHERE clause built so far, so
                // it has to begin with its own connector.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE_LIST"], "B.CAR_BRAND_CODE", 600));
            }
            else
            {
                // Binds CAR_BRAND_CODE as a VarChar parameter named after the dictionary key.
                // Exact match only, no wildcard.
                sqlParser.Sql("CAR_BRAND_CODE", "   AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VarChar);
            }
            // Matches the sales assign state exactly. The same code is shown translated in the
            // 配车状态 column.
            sqlParser.Sql("ASSIGN_STATE", " AND A.ASSIGN_STATE=@ASSIGN_STATE", DbDataType.VarChar);
            // The list filters below all follow one pattern: they apply only when the key exists
            // with a non-empty value, and each adds a condition over a single column.
            if (dicParam.ContainsKey("SMALL_CAR_TYPE_CODE_LIST") && !string.IsNullOrEmpty(dicParam["SMALL_CAR_TYPE_CODE_LIST"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["SMALL_CAR_TYPE_CODE_LIST"], "CFG.SMALL_CAR_TYPE_CODE", 600));
            }
            // Filters by configuration id on the dealer car row B. Rows whose B join found nothing
            // have a null id and cannot match.
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "B.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID_LIST"], "B.CAR_COLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID_LIST"], "B.CAR_INCOLOR_ID", 600));
            }
            if (dicParam.ContainsKey("MOVE_STATE_LIST") && !string.IsNullOrEmpty(dicParam["MOVE_STATE_LIST"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["MOVE_STATE_LIST"], "A.MOVE_STATE", 600));
            }
            // The dealer filter also admits VINs that have a purchase detail in status 700 or 800
            // for one of the listed dealers. Such stock rows can therefore pass even when A.DLR_ID
            // is another dealer.
            if (dicParam.ContainsKey("DLR_ID_CONDITION") && !string.IsNullOrEmpty(dicParam["DLR_ID_CONDITION"]))
            {
                // The 1=1 gives the helper's condition a left operand inside the first bracket of
                // the OR.
                sqlParser.Sql(" AND ((1=1");
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"], "A.DLR_ID", 600));
                sqlParser.Sql(")");

                // This subquery has no IS_ENABLE check, so disabled purchase detail rows still
                // count here.
                sqlParser.Sql(" OR A.Vin IN(SELECT vin FROM t_ve_bu_pur_order_d pd WHERE pd.pur_status IN('700','800') ");
                // The same dealer list is applied a second time, this time to the purchase
                // detail's dlr_id column.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_CONDITION"], "pd.dlr_id", 600));
                // Closes both the IN subquery and the outer bracket opened at " AND ((1=1".
                sqlParser.Sql("))");
            }
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID_LIST"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_STOCK_HOUSE_ID_LIST"], "A.CAR_STOCK_HOUSE_ID", 600));
            }
            // Substring search. PercentSignStyle.Both wraps the value in % on each side, so "123"
            // matches any VIN containing 123.
            sqlParser.Like("VIN", "   AND A.VIN LIKE @VIN", PercentSignStyle.Both);
            // An exact VIN list can be combined with the substring search above. A row must pass
            // both.
            if (dicParam.ContainsKey("VIN_LIST") && !string.IsNullOrEmpty(dicParam["VIN_LIST"]))
            {
                // BuildQuotedInList is defined elsewhere in this partial class. Its output is
                // spliced into the SQL as text, not bound as a parameter.
                sqlParser.Sql("   AND A.VIN IN(" + BuildQuotedInList(dicParam["VIN_LIST"]) + ")");
            }
            // Rows with no dealer stock-in date always pass the date range. Only dated rows are
            // checked against the begin and end bounds.
            sqlParser.Sql(" AND (A.LAST_IN_DLRSTOCK_DATE IS NULL OR (1=1 ");
            // The begin value is parsed with fractional seconds to six places, so the string has
            // to match that mask.
            sqlParser.Sql("LAST_IN_DLRSTOCK_DATE_BEGIN", "   AND A.LAST_IN_DLRSTOCK_DATE >=TO_TIMESTAMP( @LAST_IN_DLRSTOCK_DATE_BEGIN , 'yyyy-mm-dd hh24:mi:ss.ff6')", DbDataType.VarChar);
            // The +1 adds one day to the end bound. An end value at midnight therefore lets in
            // rows up to midnight of the next day, covering the whole end day.
            sqlParser.Sql("LAST_IN_DLRSTOCK_DATE_END", "   AND A.LAST_IN_DLRSTOCK_DATE <=TO_TIMESTAMP( @LAST_IN_DLRSTOCK_DATE_END , 'yyyy-mm-dd hh24:mi:ss.ff6')+1 ", DbDataType.VarChar);
            // Closes the date bracket. When neither bound is given, it reduces to NULL OR (1=1)
            // and filters nothing.
            sqlParser.Sql("))");
            sqlParser.Sql(" AND (1=2");//1=2代表没有勾选条件，则查不到任何数据;开发提取配车时需要用到整车展示
            // Each status flag is turned on by passing the flag's own letter as its value, for
            // example M=M. Flags are OR-ed together, so checking several flags widens the result.
            // M takes the listed move states, plus rows whose return status is 300, 601 or R.
            sqlParser.Sql("M", @"   OR   (@M= 'M' AND A.MOVE_STATE IN('PM910', 'PM700', 'PL040', 'PL041', 'PM800', 'PR100', 'DS012', 'PL042', 'SM003', 'DS063', 'DS065') 
                                                        OR  PR.RETURN_STATUS IN ('300', '601', 'R'))     ", DbDataType.VarChar);//M
            // K selects only move state DS020.
            sqlParser.Sql("K", "        OR (@K = 'K' AND A.MOVE_STATE = 'DS020')           ", DbDataType.VarChar);//K
            // A uses a subset of M's move states, leaving out PR100, SM003, DS063 and DS065, and
            // also requires dealer quality state 0.
            sqlParser.Sql("A", @"        OR (@A = 'A'  AND A.MOVE_STATE IN('PM910', 'PM700', 'PL040', 'PL041', 'PM800', 'DS012', 'PL042') 
                                                    AND  A.DLR_QUALITY_STATE = '0' 
                                                   /*AND  PR.RETURN_STATUS IN('300', '601', 'R')*/ )         ", DbDataType.VarChar);//A
            // F narrows further to three move states with quality state 0 and assign state 0.
            // Going by the assign-state filter above, that means not yet assigned.
            sqlParser.Sql("F", "        OR (@F = 'F' AND A.MOVE_STATE IN('PM910','PM700','PM800') AND A.DLR_QUALITY_STATE = '0' AND A.ASSIGN_STATE = '0')          ", DbDataType.VarChar);//F
            // S selects move states SM005 and SM004.
            sqlParser.Sql("S", "        OR (@S = 'S' AND A.MOVE_STATE IN('SM005', 'SM004'))   ", DbDataType.VarChar);//S
            // R requires both a listed move state and a return status of exactly 300. A return in
            // status 601 or R therefore does not count under R.
            sqlParser.Sql("R", "        OR (@R = 'R' AND A.MOVE_STATE IN('PM700', 'PL040', 'PL041', 'PM800', 'PL042')AND  PR.RETURN_STATUS IN ('300')) ", DbDataType.VarChar);//R
            // Closes the flag group opened with "(1=2". Newest stock records by CREATED_DATE come
            // first.
            sqlParser.Sql(
           @"  )
						ORDER BY A.CREATED_DATE DESC");

            // The whole dictionary supplies the parameter values. The null transaction means the
            // query runs outside any caller transaction.
            return sqlParser.Query(dicParam, (DbTransaction)null);
        }

        /// <summary>
        /// 导出专营店库存车辆信息(新)
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDLRStoreDetailForExportNew(IDictionary<string, string> dicParam)
        {
            // Kept as a separate entry point. All the work is done by the LuniaYS variant.
            return QueryDLRStoreDetailForExportLuniaYS(dicParam);
        }


        /// <summary>
        /// 导出专营店库存车辆信息(新)
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDLRStoreDetailForExportLuniaYS(IDictionary<string, string> dicParam)
        {
            // QueryDLRStoreDetail_LuniaYS is defined elsewhere in this partial class and returns
            // several results keyed by name.
            IDictionary<string, object> ds_result= QueryDLRStoreDetail_LuniaYS(dicParam);             
             // The "as" cast returns null instead of throwing when the DT_RESULT entry is not a
             // DataTable.
             return ds_result[StaticConstant.DT_RESULT] as DataTable;
            
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDlrCar(IDictionary<string, string> dicParam)
        {
            // A separate parser from the export query. Only two optional filters are added after
            // the base SQL.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The inner joins drop cars that have no stock row or no product view row matching
            // config, color and interior color all at once. The sale order joins take every
            // enabled detail for the VIN, not just the latest one, so a car can appear in more
            // than one row.
            sqlParser.Sql(
                       @"SELECT A.VIN /*VIN*/,
                               A.CAR_BRAND_CODE /*品牌编码*/,
                               C.CAR_BRAND_CN /*车辆品牌*/,
                               A.CAR_SERIES_CODE /*车系编码*/,
                               C.CAR_SERIES_CNCODE/*车系*/,
                               A.CAR_TYPE_CODE /*车型编码*/,
                               A.BASE_SERIES_CODE /*基准车系编码*/,
                               C.BASE_SERIES_CNCODE BASE_CAR_SERIES_CNCODE/*基准车系*/,
                               C.CAR_INCOLOR_CODE /*内饰颜色编码*/,
                               C.CAR_INCOLOR_NAME /*内饰颜色*/,
                               A.CAR_COLOR_CODE /*车身颜色编码*/,
                               A.CAR_COLOR_NAME /*车身颜色名称*/,
                               A.ETPT_CAR /*ETPT车*/,
                               A.TRAN_TYPE /*变速箱类型*/,
                               A.PRDDUCE_ADDR /*产地*/,
                               A.CAR_CONFIG_CODE /*车型配置编码*/,
                               A.ENGINE_NO /*发动机号*/,
                               A.ENGINE_CARPUSH /*发动机排量*/,
                               A.QUALIFIED_CERT_NO /*合格证号*/,
                               A.QUALIFIED_CERT_DATE /*合格证日期*/,
                               A.FUEL_TYPE /*燃油类型*/,
                               A.PRODUCE_DATE /*生产日期*/,
                               A.OFFLINE_DATE /*下线日期*/,
                               A.CAR_KEY_NO /*钥匙号*/,
                               A.FACTORY_CODE /*制造工厂*/,
                               A.UNDERPAN_NO /*底盘号*/,
                               A.LICENSE_ADDR /*上牌地址*/,
                               A.LICENSE_DATE /*上牌日期*/,
                               A.CAR_LICENSE /*车牌号*/,
                               A.CAR_LICENSE_NO /*车牌号(全)*/,
                               A.CAR_LICENSE_FIRSTSECT /*车牌区号*/,
                               A.CREATOR /*创建人*/,
                               A.CREATED_DATE /*创建时间*/,
                               A.MODIFIER /*最后更新人员*/,
                               A.LAST_UPDATED_DATE /*最后更新时间*/,
                               A.IS_ENABLE /*是否可用*/,
                               A.SDP_USER_ID /*SDP用户ID*/,
                               A.SDP_ORG_ID /*SDP组织ID*/,
                               A.UPDATE_CONTROL_ID /*并发控制字段*/,
                               A.CAR_ID /*车籍ID*/,
                               A.SALE_DATE /*销售日期*/,
                               DLR.DLR_SHORT_NAME /*所有者*/,
                               B.REMARK/*备注*/,
                               D.CAR_PLACE_NAME /*储位*/,
							f_db_getlookvalue('VE0212',B.MOVE_STATE,'') MOVE_STATE_CN,/*流转状态*/
							CUS.CUST_FULL_NAME/*客户名称*/
                          FROM T_MDM_DLR_CAR A
                         INNER JOIN T_MDM_DLR_CAR_STORE B ON A.VIN = B.VIN
                         INNER JOIN V_VE_OEM_PRODUCT C ON C.CAR_CONFIG_ID=A.CAR_CONFIG_ID
									AND C.CAR_COLOR_ID=A.CAR_COLOR_ID
									AND C.CAR_INCOLOR_ID=A.CAR_INCOLOR_ID
                         LEFT JOIN T_VE_DB_CAR_STOCK_PLACE D ON B.CAR_STOCK_PLACE_ID=D.CAR_STOCK_PLACE_ID
                         LEFT JOIN V_CYVATRA_DLR_ORG_VE DLR ON B.DLR_ID=DLR.DLR_ID
						LEFT JOIN T_VE_BU_SALE_ORDER_D SD ON SD.VIN=A.VIN AND SD.IS_ENABLE='1'
						LEFT JOIN T_VE_BU_SALE_ORDER SO ON SO.SALE_ORDER_ID=SD.SALE_ORDER_ID AND SO.IS_ENABLE='1'
						LEFT JOIN T_MDM_DLR_CUST_INFO CUS ON CUS.DLR_CUST_NO=SO.BUY_CUST_ID AND CUS.IS_ENABLE=1 
                         WHERE B.IS_ENABLE = '1'
                        ");
            // Exact match on CAR_ID, added only as the parameterized fragment keyed by CAR_ID.
            sqlParser.Sql("CAR_ID", " AND A.CAR_ID =@CAR_ID", DbDataType.VarChar);
            // Exact VIN match on A. The export method above uses LIKE for VIN, but this one does
            // not.
            sqlParser.Sql("VIN", " AND A.VIN=@VIN", DbDataType.VarChar);
            // Runs with dicParam as the parameter source and no transaction, the same as the
            // export query.
            return sqlParser.Query(dicParam, (DbTransaction)null);

        }
    }
}
