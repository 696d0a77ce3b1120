/*
 * Reads and updates dealer-store vehicle inbound records with Oracle SQL. Each query method builds
 * a SqlQueryParser by adding a fixed SELECT and then filter fragments in order, and runs it with
 * Query(dicParam), so the same dictionary both chooses the filters and supplies the @ parameter
 * values. Comma-separated VIN and dealer lists go through FilterCondition before
 * StringHelper.GetQueryConditionUseOr writes them into the SQL text. Single values are bound as @
 * parameters. QueryInStoreOrderAllNew hands off to the portal variant when TO_PORTAL is set, and
 * the one update method reads a store-car row, updates it guarded by its UPDATE_CONTROL_ID, then
 * writes a log entry through DSaleOrder on the caller's transaction.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using EVRILIO.DataAccess.Vehicle.Bill;
using EVRILIO.Tools;

#endregion

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// 专卖店EDI车类.
    /// </summary>
    public partial class DDlrCar
    {
        private readonly string SQLPATH = "CYVATRA/整车管理/车/专营店车籍/";

        /// <summary>
        /// Builds rows from enabled inbound-order detail lines for the requested dealers, with car,
        /// configuration, damage and purchase-order driver columns, sorted by inbound time. The
        /// derived table INSTOREINFO joins each enabled header to its enabled detail lines. It also
        /// collapses a line's enabled damage rows to one with min(), so several damage entries do
        /// not multiply the rows. The inner join to V_CYVATRA_DLR_ORG_VE drops lines whose dealer
        /// is absent from that view; the other joins are left joins, so missing car, configuration
        /// or purchase data only leaves nulls.
        /// </summary>
        public DataTable QueryInStoreOrderAllNew(IDictionary<string, string> dicParam)
        {
         
             // A non-empty TO_PORTAL switches to the export layout with the same dictionary; that
             // method repeats the DLR_ID check, so taking this branch before the check below does
             // not bypass it.
             if (dicParam.ContainsKey("TO_PORTAL")&&!string.IsNullOrEmpty(dicParam["TO_PORTAL"]))
                {
                     return QueryInStoreOrderAllNewToPortal(dicParam);
                }
             
             // A missing, null or empty DLR_ID raises DataAccessException before any SQL is built,
             // which also means the DLR_ID branch further down always runs in this method.
             if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
                {
                    throw new DataAccessException("专营店id为空");
                 }
             var sqlQuery = new SqlQueryParser();
             // CHECK_STATE codes 0, 1 and 2 become display text through decode, and any other code
             // yields null. IN_CAST_CODE is blanked when the line's damage type is '1'. Both times
             // are formatted with to_char, so those DataTable columns hold strings, not dates.
             sqlQuery.Sql(@"SELECT  
                               CFG.CAR_CONFIG_CN,
                               to_char(INSTOREINFO.IN_STOCK_DATE,'yyyy/mm/dd hh24:mi:ss') as IN_STOCK_DATE,
                               INSTOREINFO.In_Store_Amount,
                               INSTOREINFO.IN_STORE_CODE,
                               INSTOREINFO.WITH_TAX_COST,
                               INSTOREINFO.DLR_ID,
                               F_DB_GETLOOKVALUE('VE0052', INSTOREINFO.INSTOCK_TYPE,'') INSTOCK_TYPE,
                               CASE WHEN INSTOREINFO.IN_CAST_TYPE = '1' THEN ''
                               ELSE INSTOREINFO.IN_CAST_CODE END IN_CAST_CODE,
                                IN_CASE_DESC REMARK,
                               to_char(INSTOREINFO.CHECKED_DATE,'yyyy/mm/dd hh24:mi:ss') as CHECKED_DATE,
                               decode(INSTOREINFO.CHECK_STATE, '0', '合格', '1' , '事故车','2','不合格') CHECK_STATE,
                                INSTOREINFO.VIN,
                               DLR.DLR_SHORT_NAME,
                               CFG.CAR_SERIES_CNCODE  CAR_SERIES_CODE,
                               CFG.BASE_CAR_SERIES_CNCODE  BASE_SERIES_CODE,
                               CFG.SMALL_CAR_TYPE_CODE,
                               CFG.SMALL_CAR_TYPE_CN,
                               CAR.CAR_CONFIG_ID,
                               CAR.CAR_CONFIG_CODE,
                               CAR.CAR_INCOLOR_CODE,
                               CAR.CAR_INCOLOR_NAME,
                               CAR.CAR_COLOR_CODE,
                               CAR.CAR_COLOR_NAME,
                               CAR.ENGINE_NO,
                               CAR.QUALIFIED_CERT_NO,
                               IN_CAST_NAME,
                               Q.DRI_NAME,
                               Q.DRIMOBILE
                               FROM (SELECT INSTORE.IN_STORE_CODE IN_STORE_CODE,
 INSTORE.In_Store_Amount,
                                        DETAIL.WITH_TAX_COST,
                                        DETAIL.CHECK_STATE    CHECK_STATE,
                                        INSTORE.DLR_ID        DLR_ID,
                                        DETAIL.INSTOCK_TYPE   INSTOCK_TYPE,
                                        DETAIL.VIN            VIN,
                                        DETAIL.IN_STOCK_DATE  IN_STOCK_DATE,
                                        DETAIL.CREATED_DATE   CHECKED_DATE,
                                        CST.In_Case_Type      IN_CAST_TYPE,
                                        CST.IN_CASE_DESC      IN_CASE_DESC,
                                        CST.IN_CAST_CODE      IN_CAST_CODE,
                                        VE.F_VE_GET_IN_STORE_CAST_NAME(DETAIL.IN_STORE_D_ID,'NAME') IN_CAST_NAME, /*获取车辆入库损伤代码名称*/ 
                                        INSTORE.LINK_ORDER_ID
                          FROM T_VE_BU_IN_STORE_ORDER   INSTORE
                          inner join T_VE_BU_IN_STORE_ORDER_D DETAIL on INSTORE.IN_STORE_ID = DETAIL.IN_STORE_ID  AND DETAIL.IS_ENABLE = '1'
                          left join  (SELECT IN_STORE_D_ID,
                                       min(In_Case_Type) In_Case_Type, 
                                       min(IN_CAST_CODE) IN_CAST_CODE,
                                       min(IN_CASE_DESC) IN_CASE_DESC
                               FROM T_VE_BU_IN_STORE_CAST STORE_CAST 
                               WHERE STORE_CAST.IS_ENABLE = '1'
                               group by IN_STORE_D_ID ) CST on  CST.IN_STORE_D_ID = DETAIL.IN_STORE_D_ID
                         WHERE 
                          INSTORE.IS_ENABLE = '1') INSTOREINFO
                       
                         INNER JOIN V_CYVATRA_DLR_ORG_VE DLR ON DLR.DLR_ID = INSTOREINFO.DLR_ID
                          LEFT JOIN T_MDM_DLR_CAR CAR ON INSTOREINFO.VIN = CAR.VIN AND CAR.IS_ENABLE = '1'
                          LEFT JOIN v_ve_dlr_car_store CAR_STORE ON INSTOREINFO.VIN =
                                                                     CAR_STORE.VIN
                                                                 AND CAR_STORE.IS_ENABLE = 1
                                                                 AND INSTOREINFO.DLR_ID=CAR_STORE.DLR_ID
                          LEFT JOIN V_VE_BASE_CARTYPECONFIG CFG ON CAR.CAR_CONFIG_ID =
                                                                   CFG.CAR_CONFIG_ID
                          LEFT JOIN T_VE_BU_PUR_ORDER_D Q ON INSTOREINFO.VIN = Q.VIN AND INSTOREINFO.LINK_ORDER_ID = Q.PUR_ORDER_ID
                          WHERE 1=1
                        ");
             if(dicParam.ContainsKey("VIN") && dicParam["VIN"].ToString().Length >0)
             {
                 // A comma after the first character selects the list form. For example, "V1,V2"
                 // has its comma at index 2 and becomes an OR condition on INSTOREINFO.VIN. A
                 // value starting with a comma, such as ",V1", has IndexOf 0 and falls to the LIKE
                 // branch.
                 if(dicParam["VIN"].ToString().IndexOf(',')>0)
                 {
                    // List values are written into the SQL text itself rather than bound, so they
                    // first pass through FilterCondition, which strips spaces, quotes and other
                    // punctuation.
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(FilterCondition(dicParam["VIN"]),"INSTOREINFO.VIN",600));
                 }
                 else
                  {
                    
                     // A single VIN goes through the parser's Like helper as the bound parameter
                     // @VIN, with no FilterCondition step.
                     sqlQuery.Like("VIN", " AND INSTOREINFO.VIN LIKE @VIN");
                }
             }
             
             if(dicParam.ContainsKey("ENGINE_NO") && dicParam["ENGINE_NO"].ToString().Length > 0)
             {
                     // The engine number uses the same Like helper and has no comma-list form.
                     sqlQuery.Like("ENGINE_NO", " AND CAR.ENGINE_NO LIKE @ENGINE_NO");
             }
             sqlQuery.Sql("INSTOCK_TYPE", "   AND INSTOREINFO.INSTOCK_TYPE = @INSTOCK_TYPE",DbDataType.NumChar);
             if(dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"]) )
             {
                     // The dealer list is filtered and turned into an OR condition the same way as
                     // the VIN list, so "D1,D2" matches inbound lines of either dealer, and a
                     // single ID goes through the same path.
                     sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(FilterCondition(dicParam["DLR_ID"].ToString()),"INSTOREINFO.DLR_ID",600));
             }
             // The begin bound is inclusive from midnight of the given yyyyMMdd day.
             sqlQuery.Sql("INSTORE_BEGIN_DATE", "   AND INSTOREINFO.IN_STOCK_DATE >= TO_DATE(@INSTORE_BEGIN_DATE, 'yyyyMMdd')",DbDataType.NumChar);
            // Adding 1 to the parsed end date and comparing with < keeps the whole end day. The
            // end value parses to midnight of that day, +1 moves it to midnight of the next day,
            // so a record at 23:59:59 on the end day is still returned.
            sqlQuery.Sql("INSTORE_END_DATE", "   AND INSTOREINFO.IN_STOCK_DATE < TO_DATE(@INSTORE_END_DATE, 'yyyyMMdd')+1",DbDataType.NumChar);
            // The qualified name refers to the DATE column of the derived table, not to the
            // to_char text of the same name in the SELECT list, so the ordering is chronological
            // rather than by string.
            sqlQuery.Sql("  order   by   INSTOREINFO.IN_STOCK_DATE ");
            return sqlQuery.Query(dicParam);
        }
        
        /// <summary>
        /// Produces the portal export layout, with the same inbound rows and filters as
        /// QueryInStoreOrderAllNew but Chinese column aliases. It adds warehouse, storage-area and
        /// storage-place names by joining the store record's location IDs to their tables. The
        /// empty-string columns such as 序号, 蓄电池检测代码, BEFORE and AFTER appear in the result with no
        /// data. Code that reads columns by name depends on these aliases, so renaming one changes
        /// the DataTable column names.
        /// </summary>
        public DataTable QueryInStoreOrderAllNewToPortal(IDictionary<string, string> dicParam)
        {
             // Same mandatory dealer rule as the non-portal query; a direct call without DLR_ID
             // throws here.
             if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
                {
                    throw new DataAccessException("专营店id为空");
                 }
             var sqlQuery = new SqlQueryParser();
             // The inbound time is formatted with dashes and without seconds, unlike the slash
             // format with seconds in QueryInStoreOrderAllNew. CAR_STORE is left-joined on VIN and
             // dealer and the three location tables hang off it, so a car with no enabled store
             // record gets null location names.
             sqlQuery.Sql(@"SELECT  
                               /*+ LEADING(XX) ordered */ '' 序号,
                               DLR.DLR_SHORT_NAME 网点名称,
                               INSTOREINFO.IN_STORE_CODE 入库单据号,
                               to_char(INSTOREINFO.IN_STOCK_DATE,'yyyy-mm-dd hh24:mi') as IN_STOCK_DATE,
                               INSTOREINFO.VIN VIN码,
                               CFG.CAR_CONFIG_CN 车型名称,
                               CFG.SMALL_CAR_TYPE_CODE 车型,
                               CAR.CAR_COLOR_NAME 车身颜色,
                               CAR.CAR_INCOLOR_NAME 内饰颜色,
                               CAR_STORE_HOUSE.CAR_HOUSE_NAME 仓库,
                               STOCK_AREA.CAR_AREA_NAME 储区,
                               STOCK_PLACE.CAR_PLACE_NAME 储位,
                               CAR.ENGINE_NO 发动机号,
                               '' 蓄电池检测代码,                               
                               '' BEFORE,
                               '' AFTER
                               
                               
                               FROM (SELECT INSTORE.IN_STORE_CODE IN_STORE_CODE,
 INSTORE.In_Store_Amount,
                                        DETAIL.WITH_TAX_COST,
                                        DETAIL.CHECK_STATE    CHECK_STATE,
                                        INSTORE.DLR_ID        DLR_ID,
                                        DETAIL.INSTOCK_TYPE   INSTOCK_TYPE,
                                        DETAIL.VIN            VIN,
                                        DETAIL.IN_STOCK_DATE  IN_STOCK_DATE,
                                        DETAIL.CREATED_DATE   CHECKED_DATE,
                                        CST.In_Case_Type      IN_CAST_TYPE,
                                        CST.IN_CASE_DESC      IN_CASE_DESC,
                                        CST.IN_CAST_CODE      IN_CAST_CODE,
                                        VE.F_VE_GET_IN_STORE_CAST_NAME(DETAIL.IN_STORE_D_ID,'NAME') IN_CAST_NAME, /*获取车辆入库损伤代码名称*/ 
                                        INSTORE.LINK_ORDER_ID
                          FROM T_VE_BU_IN_STORE_ORDER   INSTORE
                          inner join T_VE_BU_IN_STORE_ORDER_D DETAIL on INSTORE.IN_STORE_ID = DETAIL.IN_STORE_ID  AND DETAIL.IS_ENABLE = '1'
                          left join  (SELECT IN_STORE_D_ID,
                                       min(In_Case_Type) In_Case_Type, 
                                       min(IN_CAST_CODE) IN_CAST_CODE,
                                       min(IN_CASE_DESC) IN_CASE_DESC
                               FROM T_VE_BU_IN_STORE_CAST STORE_CAST 
                               WHERE STORE_CAST.IS_ENABLE = '1'
                               group by IN_STORE_D_ID ) CST on  CST.IN_STORE_D_ID = DETAIL.IN_STORE_D_ID
                         WHERE 
                          INSTORE.IS_ENABLE = '1') INSTOREINFO
                       
                         INNER JOIN V_CYVATRA_DLR_ORG_VE DLR ON DLR.DLR_ID = INSTOREINFO.DLR_ID
                          LEFT JOIN T_MDM_DLR_CAR CAR ON INSTOREINFO.VIN = CAR.VIN AND CAR.IS_ENABLE = '1'
                          LEFT JOIN v_ve_dlr_car_store CAR_STORE ON INSTOREINFO.VIN =
                                                                     CAR_STORE.VIN
                                                                 AND CAR_STORE.IS_ENABLE = 1
                                                                 AND INSTOREINFO.DLR_ID=CAR_STORE.DLR_ID
                          LEFT JOIN VE.T_VE_DB_CAR_STOCK_HOUSE CAR_STORE_HOUSE ON CAR_STORE.CAR_STOCK_HOUSE_ID =
                                                       CAR_STORE_HOUSE.CAR_STOCK_HOUSE_ID
                          LEFT JOIN VE.T_VE_DB_CAR_STOCK_AREA STOCK_AREA ON CAR_STORE.CAR_STOCK_AREA_ID =
                                                 STOCK_AREA.CAR_STOCK_AREA_ID
                          LEFT JOIN VE.T_VE_DB_CAR_STOCK_PLACE STOCK_PLACE ON CAR_STORE.CAR_STOCK_PLACE_ID =
                                                   STOCK_PLACE.CAR_STOCK_PLACE_ID
                          LEFT JOIN V_VE_BASE_CARTYPECONFIG CFG ON CAR.CAR_CONFIG_ID =
                                                                   CFG.CAR_CONFIG_ID
                          LEFT JOIN T_VE_BU_PUR_ORDER_D Q ON INSTOREINFO.VIN = Q.VIN AND INSTOREINFO.LINK_ORDER_ID = Q.PUR_ORDER_ID
                          WHERE 1=1
                        ");
             // This filter block matches the one in QueryInStoreOrderAllNew; a change to one
             // usually needs the same change in the other so both layouts keep returning the same
             // rows.
             if(dicParam.ContainsKey("VIN") && dicParam["VIN"].ToString().Length >0)
             {
                 if(dicParam["VIN"].ToString().IndexOf(',')>0)
                 {
                    // Same comma-list rule as the non-portal query: a comma at index 0 does not
                    // count, and list values pass through FilterCondition before entering the SQL
                    // text.
                    sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(FilterCondition(dicParam["VIN"]),"INSTOREINFO.VIN",600));
                 }
                 else
                  {
                    
                     sqlQuery.Like("VIN", " AND INSTOREINFO.VIN LIKE @VIN");
                }
             }
             
             if(dicParam.ContainsKey("ENGINE_NO") && dicParam["ENGINE_NO"].ToString().Length > 0)
             {
                     sqlQuery.Like("ENGINE_NO", " AND CAR.ENGINE_NO LIKE @ENGINE_NO");
             }
             sqlQuery.Sql("INSTOCK_TYPE", "   AND INSTOREINFO.INSTOCK_TYPE = @INSTOCK_TYPE",DbDataType.NumChar);
             if(dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"]) )
             {
                     // The dealer list again becomes an OR condition built from filtered text.
                     sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(FilterCondition(dicParam["DLR_ID"].ToString()),"INSTOREINFO.DLR_ID",600));
             }
             sqlQuery.Sql("INSTORE_BEGIN_DATE", "   AND INSTOREINFO.IN_STOCK_DATE >= TO_DATE(@INSTORE_BEGIN_DATE, 'yyyyMMdd')",DbDataType.NumChar);
            // The +1 on the parsed end date makes the range cover the whole end day.
            sqlQuery.Sql("INSTORE_END_DATE", "   AND INSTOREINFO.IN_STOCK_DATE < TO_DATE(@INSTORE_END_DATE, 'yyyyMMdd')+1",DbDataType.NumChar);
            // Ordering uses the DATE column, so the minute-level text in the output has no effect
            // on row order.
            sqlQuery.Sql("  order   by   INSTOREINFO.IN_STOCK_DATE ");
            return sqlQuery.Query(dicParam);
        }
        
        /// <summary>
        /// 根据查询条件查询专营店车籍,返回数据集.
        /// <param name="dicParam">将所有参数组成的字典类型对象</param>
        /// <returns>System.Data.DataTable</returns>
        /// </summary>
        public DataTable QueryInStoreOrderAll(IDictionary<string, string> dicParam)
        {
             // Uses exact-match filters and selects dealers by parent ID. It has no TO_PORTAL
             // switch and requires a non-empty DLR_ID like the other two queries.
             if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
                {
                    throw new DataAccessException("专营店id为空");
                 }
             var sqlQuery = new SqlQueryParser();
             // ROWNUM is assigned as rows are fetched, and this query has no ORDER BY, so the
             // numbering follows whatever order the database returns. The series codes come from
             // CAR_SERIES_CODE and BASE_SERIES_CODE, not from the CNCODE columns used by
             // QueryInStoreOrderAllNew.
             sqlQuery.Sql(@"SELECT ROWNUM,
                               to_char(INSTOREINFO.IN_STOCK_DATE,'yyyy/mm/dd hh24:mi:ss') as IN_STOCK_DATE,
                               INSTOREINFO.IN_STORE_CODE,
                               INSTOREINFO.DLR_ID,
                               F_DB_GETLOOKVALUE('VE0052', INSTOREINFO.INSTOCK_TYPE,'') INSTOCK_TYPE,
                               CASE WHEN INSTOREINFO.IN_CAST_TYPE = '1' THEN ''
                               ELSE INSTOREINFO.IN_CAST_CODE END IN_CAST_CODE,
                                IN_CASE_DESC REMARK,
                               to_char(INSTOREINFO.CHECKED_DATE,'yyyy/mm/dd hh24:mi:ss') as CHECKED_DATE,
                              decode(INSTOREINFO.CHECK_STATE,
                                              '0',
                                              '合格',
                                              '1',
                                              '事故车',
                                              '2',
                                              '不合格') CHECK_STATE,
                                INSTOREINFO.VIN,
                               DLR.DLR_SHORT_NAME,
                               CFG.CAR_SERIES_CODE,
                               CFG.BASE_SERIES_CODE,
                               CFG.SMALL_CAR_TYPE_CODE,
                               CFG.SMALL_CAR_TYPE_CN,
                               CAR.CAR_CONFIG_ID,
                               CAR.CAR_CONFIG_CODE,
                               CAR.CAR_INCOLOR_CODE,
                               CAR.CAR_INCOLOR_NAME,
                               CAR.CAR_COLOR_CODE,
                               CAR.CAR_COLOR_NAME,
                               CAR.ENGINE_NO,
                               CAR.QUALIFIED_CERT_NO,
                               IN_CAST_NAME
                          FROM (SELECT INSTORE.IN_STORE_CODE IN_STORE_CODE,
                                        DETAIL.CHECK_STATE    CHECK_STATE,
                                        INSTORE.DLR_ID        DLR_ID,
                                        DETAIL.INSTOCK_TYPE   INSTOCK_TYPE,
                                        DETAIL.VIN            VIN,
                                        DETAIL.IN_STOCK_DATE  IN_STOCK_DATE,
                                        DETAIL.CREATED_DATE   CHECKED_DATE,
                                        CST.In_Case_Type      IN_CAST_TYPE,
                                        CST.IN_CASE_DESC      IN_CASE_DESC,
                                        CST.IN_CAST_CODE      IN_CAST_CODE,
                                        VE.F_VE_GET_IN_STORE_CAST_NAME(DETAIL.IN_STORE_D_ID, 'NAME') IN_CAST_NAME /*获取车辆入库损伤代码名称*/
                          FROM T_VE_BU_IN_STORE_ORDER   INSTORE
                          inner join T_VE_BU_IN_STORE_ORDER_D DETAIL on INSTORE.IN_STORE_ID = DETAIL.IN_STORE_ID  AND DETAIL.IS_ENABLE = '1'
                          left join  (SELECT IN_STORE_D_ID,
                                       min(In_Case_Type) In_Case_Type, 
                                       min(IN_CAST_CODE) IN_CAST_CODE,
                                       min(IN_CASE_DESC) IN_CASE_DESC
                               FROM T_VE_BU_IN_STORE_CAST STORE_CAST 
                               WHERE STORE_CAST.IS_ENABLE = '1'
                               group by IN_STORE_D_ID ) CST on  CST.IN_STORE_D_ID = DETAIL.IN_STORE_D_ID
                         WHERE 
                          INSTORE.IS_ENABLE = '1') INSTOREINFO
                         INNER JOIN V_CYVATRA_DLR_ORG_VE DLR ON DLR.DLR_ID = INSTOREINFO.DLR_ID
                          LEFT JOIN T_MDM_DLR_CAR CAR ON INSTOREINFO.VIN = CAR.VIN AND CAR.IS_ENABLE = '1'
                          LEFT JOIN v_ve_dlr_car_store CAR_STORE ON INSTOREINFO.VIN =
                                                                     CAR_STORE.VIN
                                                                 AND CAR_STORE.IS_ENABLE = 1
                                                                 AND INSTOREINFO.DLR_ID=CAR_STORE.DLR_ID
                          LEFT JOIN V_VE_BASE_CARTYPECONFIG CFG ON CAR.CAR_CONFIG_ID =
                                                                   CFG.CAR_CONFIG_ID
                          WHERE 1=1
                        ");
            // Exact equality on the bound @VIN, with no LIKE and no comma-list form.
            sqlQuery.Sql("VIN", "   AND INSTOREINFO.VIN = @VIN",DbDataType.NumChar);
             sqlQuery.Sql("ENGINE_NO", "   AND CAR.ENGINE_NO = @ENGINE_NO",DbDataType.NumChar);
            sqlQuery.Sql("INSTOCK_TYPE", "   AND INSTOREINFO.INSTOCK_TYPE = @INSTOCK_TYPE", DbDataType.NumChar);
             // Returns lines of the dealers whose PARENT_DLR_ID is the given value. If P has
             // children C1 and C2, lines of C1 and C2 come back, and P's own lines appear only if
             // some T_MDM_ORG_DLR row lists P as its own parent.
             sqlQuery.Sql("DLR_ID", "    AND INSTOREINFO.DLR_ID IN (SELECT A.DLR_ID FROM T_MDM_ORG_DLR A WHERE A.PARENT_DLR_ID in (@DLR_ID) )", DbDataType.NumChar);

            sqlQuery.Sql("INSTORE_BEGIN_DATE", "   AND INSTOREINFO.IN_STOCK_DATE >= TO_DATE(@INSTORE_BEGIN_DATE, 'yyyyMMdd')", DbDataType.NumChar);
            // As in the other queries, the +1 makes the end date include its whole day.
            sqlQuery.Sql("INSTORE_END_DATE", "   AND INSTOREINFO.IN_STOCK_DATE < TO_DATE(@INSTORE_END_DATE, 'yyyyMMdd') + 1", DbDataType.NumChar);
           
            return sqlQuery.Query(dicParam);
        }
        
        /// <summary>
        /// 车辆管理，更改机构
        /// </summary>
        ///  <param name="dicParam">
        /// VIN码:VIN
        ///  指定经销商：DLR_ID
        ///  备注：REMARK
        /// 车辆状态：DLR_QUALITY_STATE  A-正在运输  B-可售凭证在途-代表厂家   C-可售凭证到店   D-临库凭证在途-代表临库   E-车辆到店-正式库存     F-已转移-N
        /// </param>
        /// <returns>0 or 大于0的int类型数字</returns>
        public int UpdateCarSaleOnStockManager(DbTransaction tran,IDictionary<string, object> dicParam)
        {
             var dicParamChanges = dicParam.DicConstructWithChange();
            // Sets remark, quality state and modifier on a dealer store-car record found by VIN,
            // then writes a store-car log; the update and the log both run on tran. A missing VIN
            // key or an empty VIN throws before any query.
            if (!dicParam.ContainsKey("VIN") || string.IsNullOrEmpty(dicParam["VIN"].ToString()))
            {
                throw new DataAccessException("传入参数VIN码为空！");
            }
            
            var sqlQueryRef = new SqlQueryParser();
            // Reads the current enabled store-car record so its CAR_STORE_ID and UPDATE_CONTROL_ID
            // can drive the guarded update below.
            sqlQueryRef.Sql(@"SELECT S.VIN,
                    S.CAR_ID,
                    S.DLR_ID,
                    S.CAR_STORE_ID,
                    S.UPDATE_CONTROL_ID
                    FROM T_MDM_DLR_CAR_STORE S
                    WHERE 1=1  AND S.IS_ENABLE='1'  ");
            sqlQueryRef.Sql("VIN", " AND S.VIN=@VIN");
            sqlQueryRef.Sql("CAR_ID", " AND S.CAR_ID=@CAR_ID");
            DataTable storeCarData = sqlQueryRef.Query(dicParam);
            // Null or zero rows means no enabled store-car record for this VIN and raises
            // DataAccessException; with several matches only the first row is used.
            if (storeCarData == null || storeCarData.Rows.Count < 1)
            {
                throw new DataAccessException("该VIN码在销售车信息中不存在！");
            }

            // Both values are written into the caller's dictionary, so after the call dicParam
            // also holds CAR_STORE_ID and UPDATE_CONTROL_ID, which the update statement reads from
            // there.
            dicParam["CAR_STORE_ID"] = storeCarData.Rows[0]["CAR_STORE_ID"].ToString();
            dicParam["UPDATE_CONTROL_ID"] = storeCarData.Rows[0]["UPDATE_CONTROL_ID"].ToString();


            // The WHERE clause requires the UPDATE_CONTROL_ID just read, so if the stored value no
            // longer equals it, no row matches and the count is zero. SET puts the column back to
            // its default. The trailing names match the @ parameters in the statement; REMARK,
            // USER_ID and DLR_QUALITY_STATE come from the caller.
            var updatestorecar = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_STORE S
                    SET S.REMARK=@REMARK,
                        S.MODIFIER=@USER_ID,
                        S.DLR_QUALITY_STATE=@DLR_QUALITY_STATE,
                        S.UPDATE_CONTROL_ID=DEFAULT,
		                S.LAST_UPDATED_DATE=DEFAULT
                    WHERE CAR_STORE_ID=@CAR_STORE_ID
                          AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID",
                                           dicParam, tran,
                                           "REMARK",
                                           "USER_ID",
                                           "DLR_QUALITY_STATE",
                                           "CAR_STORE_ID",
                                           "UPDATE_CONTROL_ID");

            // A zero count surfaces as an exception, so the method only ever returns a positive
            // number of updated rows.
            if (updatestorecar <= 0)
            {
                throw new DataAccessException("保存车辆明细信息失败！");
            }
            var order = new DSaleOrder();
            
            // The log uses the dealer from the record just read, not any DLR_ID passed in
            // dicParam. It runs on the same tran, so it commits or rolls back together with the
            // update.
            order.SaveStoreCarLog(tran, dicParam["VIN"].ToString(), storeCarData.Rows[0]["DLR_ID"].ToString() , "", "");

            return updatestorecar;
        }


        /// <summary>
        /// Lists inbound damage entries for a VIN, with each code translated through lookup type
        /// VE0265. It reads T_VE_BU_IN_STORE_CAST directly without the min() collapsing of the
        /// order queries, so a car with several entries returns several rows.
        /// </summary>
        public DataTable QueryInStoreDetailOnClick(IDictionary<string, object> dicParam)
        {
            var sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"SELECT 
                T.VIN,
                T.IN_CAST_CODE,
                f_db_getlookvalue('VE0265',T.IN_CAST_CODE,'') IN_CAST_CODE_CN,
                T.IN_CASE_DESC
                FROM T_VE_BU_IN_STORE_CAST T
                WHERE 1=1
                        ");
             sqlQuery.Sql("VIN", " AND T.VIN=@VIN");
            return sqlQuery.Query(dicParam);
        }
        
        /// <summary>
        /// Outbound counterpart of QueryInStoreDetailOnClick. It has the same shape against
        /// T_VE_BU_OUT_STORE_CAST and uses the same VE0265 lookup type for code names.
        /// </summary>
        public DataTable QueryOutStoreDetailOnClick(IDictionary<string, object> dicParam)
        {
            var sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"SELECT 
                    T.VIN,
                    T.OUT_CAST_CODE,
                    f_db_getlookvalue('VE0265',T.OUT_CAST_CODE,'') OUT_CAST_CODE_CN,
                    T.OUT_CASE_DESC
                    FROM T_VE_BU_OUT_STORE_CAST T
                    WHERE 1=1
                        ");
             sqlQuery.Sql("VIN", " AND T.VIN=@VIN");
            return sqlQuery.Query(dicParam);
        }
        
        /// <summary>
        /// 查询车辆入库具体信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryInstoreDetailInfo(IDictionary<string, string> dicParam)
        {
            // Returns the check result of the most recent inbound detail line for a VIN within a
            // dealer list, ignoring inbound types 4 and 5. The SQL is assembled in pieces because
            // the VIN and dealer filters must land inside nested subqueries. The innermost one
            // finds the latest IN_STOCK_DATE, D1 takes the highest IN_STORE_D_ID with that date,
            // and the outer query joins that ID back to the detail table.
            var sqlQuery = new SqlQueryParser();
            // QUALITY_STATE falls back to 'A' when null, and CHECK_STATE_CN is the VE0054 lookup
            // name of the check code. The text stops inside the innermost WHERE so the next
            // fragments extend it.
            sqlQuery.Sql(
                @" SELECT IND.IN_STORE_ID,
                                       IND.IN_STORE_D_ID,
                                       IND.CERT_PLACE,
                                       IND.CHECK_STATE,
                                       F_DB_GETLOOKVALUE('VE0054',IND.CHECK_STATE,'') CHECK_STATE_CN,
                                       NVL(IND.QUALITY_STATE ,'A') AS QUALITY_STATE,
                                       IND.CHECK_DESC
                                  FROM T_VE_BU_IN_STORE_ORDER INM
                                 INNER JOIN T_VE_BU_IN_STORE_ORDER_D IND ON INM.IN_STORE_ID =
                                                                            IND.IN_STORE_ID
                                 INNER JOIN (SELECT MAX(D1.IN_STORE_D_ID) AS IN_STORE_D_ID
                                               FROM T_VE_BU_IN_STORE_ORDER_D D1
                                              WHERE D1.IN_STOCK_DATE IN
                                                    (SELECT MAX(DD.IN_STOCK_DATE)
                                                       FROM T_VE_BU_IN_STORE_ORDER_D DD
                                                      WHERE DD.INSTOCK_TYPE NOT IN ('4', '5')
                        ");
            // Narrows the latest-date search to the requested VIN.
            sqlQuery.Sql(
                "VIN", "                                AND DD.VIN = @VIN");
            // DLR_ID_CONDITION is read without a ContainsKey check, unlike the DLR_ID handling in
            // the other methods, so callers are expected to supply it. Its filtered comma list
            // restricts the latest-date search to those dealers.
            sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(
                FilterCondition(dicParam["DLR_ID_CONDITION"].ToString()), " DD.DLR_ID", 600));
            // These parentheses close the IN subquery and, after the VIN filter on D1, the derived
            // table TT. They must come after the inner filters and before the outer WHERE clause,
            // or the SQL will not parse.
            sqlQuery.Sql(
                @")");
            // The IN list matches on dates only, so without this VIN filter on D1 a line of
            // another car with the same timestamp could win the MAX.
            sqlQuery.Sql(
                "VIN", "                                AND D1.VIN = @VIN");
            sqlQuery.Sql(
                @") TT ON TT.IN_STORE_D_ID =");
            // D1 does not exclude types 4 and 5. If the highest ID carrying the latest date
            // belongs to such a line, this outer filter removes it and the method returns no row.
            sqlQuery.Sql(
                @"                                                                      IND.IN_STORE_D_ID
                                 WHERE 1 = 1
                                   AND IND.INSTOCK_TYPE NOT IN ('4', '5')
                        ");
            // Repeats the VIN condition on the outer detail row.
            sqlQuery.Sql(
                "VIN", "           AND IND.VIN = @VIN");
            // Repeats the dealer list condition on the outer detail row, again built from filtered
            // text.
            sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(
                FilterCondition(dicParam["DLR_ID_CONDITION"].ToString()), " IND.DLR_ID", 600));
            // TT yields at most one IN_STORE_D_ID, so the result is that single detail line's
            // check data or empty.
            return sqlQuery.Query(dicParam);
        }

        /// <summary>
        /// 过滤拼接条件中的非法字符,只保留字母、数字、逗号、横线和下划线.
        /// </summary>
        /// <param name="value">逗号分隔的条件值</param>
        /// <returns>过滤后的条件值</returns>
        private static string FilterCondition(string value)
        {
            // Null and empty input are returned as they are, so a null input gives back null
            // rather than an empty string.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            var builder = new StringBuilder();
            // Keeps characters that char.IsLetterOrDigit accepts, which include non-Latin letters,
            // plus comma, hyphen and underscore; everything else, including spaces and quotes, is
            // dropped. For example, "D1, D-2;x'" becomes "D1,D-2x".
            foreach (var ch in value)
            {
                if (char.IsLetterOrDigit(ch) || ch == ',' || ch == '-' || ch == '_')
                {
                    builder.Append(ch);
                }
            }
            // Commas survive so the result can still be split into a list downstream; input made
            // only of removed characters comes back as an empty string.
            return builder.ToString();
        }
    }
}
