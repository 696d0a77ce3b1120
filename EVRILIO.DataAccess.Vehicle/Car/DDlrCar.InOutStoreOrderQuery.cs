/*
 * Builds and runs Oracle queries over dealer vehicle out-store and in-store orders, each starting
 * from a required DLR_ID and appending optional filter fragments to its own SqlQueryParser before
 * running it. Every method keeps the same order: check DLR_ID, write the fixed SELECT with its
 * joins and a trailing WHERE, append the AND filters, then run the query with the parameter
 * dictionary. QueryOutStoreOrderALL returns a plain DataTable, QueryInStoreOrderPage returns the
 * parser's paged result, and QueryInStoreOrderPageNew returns the whole table wrapped in a
 * dictionary under DT_RESULT. The methods share no state.
 */
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data;
using System;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DDlrCar
    {
        /// <summary>
        /// Returns every enabled out-store detail line joined to its dealer, car master data, stock
        /// record, interior colour, car configuration and storage location names. Optional list,
        /// type, VIN and date filters from dicParam are appended after the fixed WHERE.
        /// </summary>
        public DataTable QueryOutStoreOrderALL(IDictionary<string, string> dicParam)
        {
            // A missing key and an empty value are rejected the same way, before any SQL is built,
            // so the query never runs without a dealer id.
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("专营店id为空");
            }
            // Copying the caller's dictionary means any entries that AppendInCondition adds under
            // its generated prefixes land only in this copy. The copy, not dicParam, is the one
            // passed to Query, so those entries are available at execution while the caller's
            // dictionary stays as it was.
            IDictionary<string, string> queryParam = new Dictionary<string, string>(dicParam);
            var parser = new SqlQueryParser();
            // The inner subquery keeps only enabled headers and details whose out-store type is a
            // VE0050 lookup code under dealer 'DLR'. CAR_PRICE in the output comes from the stock
            // view's NO_TAX_COST, not from the subquery's OUT_SALE_PRICE, so it is null when no
            // enabled stock row matches both VIN and dealer. Because CAR.IS_ENABLE is tested in
            // the WHERE rather than in the join, lines whose VIN has no enabled car record drop
            // out even though CAR is left-joined.
            parser.Sql(@"SELECT ROWNUM,
                                OUTSTOREINFO.OUT_STORE_DATE, 
                               OUTSTOREINFO.DLR_OUT_STOCK_CODE,
                               OUTSTOREINFO.DLR_ID,
                               f_db_getlookvalue('VE0050', OUTSTOREINFO.OUT_STORE_TYPE, '') OUT_STORE_TYPE,
                               OUTSTOREINFO.VIN,
                               DLR.DLR_SHORT_NAME,
                               /*OUTSTOREINFO.CAR_PRICE,*/
                                CAR_STORE.NO_TAX_COST as CAR_PRICE,
                               CFG.SMALL_CAR_TYPE_CODE,
                               CFG.SMALL_CAR_TYPE_CN,
                               CAR.CAR_CONFIG_ID,
                               CAR.CAR_CONFIG_CODE,
                               CAR.CAR_INCOLOR_CODE,
                               INCOLOR.CAR_INCOLOR_NAME,
                               CAR.CAR_COLOR_CODE,
                               CAR.CAR_COLOR_NAME,
                               CAR.ENGINE_NO,
                               CAR.CAR_KEY_NO,
                               CAR.QUALIFIED_CERT_NO,
                               CAR.OFFLINE_DATE,
                               CAR.PRDDUCE_ADDR,
                               OUTSTOREINFO.CAR_STOCK_HOUSE_ID,
                               HUS.CAR_HOUSE_NAME,
                               OUTSTOREINFO.CAR_STOCK_AREA_ID,
                               AREA.CAR_AREA_NAME,
                               OUTSTOREINFO.CAR_STOCK_PLACE_ID,
                               PLA.CAR_PLACE_NAME,
                               f_db_getlookvalue('VE0212', CAR_STORE.MOVE_STATE, '') MOVE_STATE,
                               /*CAR_STORE.LAST_PRE_INSTOCK_DATE INSTOCK_DATE*/
                               to_char(CAR_STORE.LAST_IN_DLRSTOCK_DATE,'yyyy-mm-dd hh24:mi:ss') INSTOCK_DATE
                          FROM (SELECT OUTSTORE.OUT_STORE_DATE OUT_STORE_DATE,
                                       OUTSTORE.DLR_OUT_STOCK_CODE DLR_OUT_STOCK_CODE,
                                       OUTSTORE.DLR_ID DLR_ID,
                                       DETAIL.OUT_STORE_TYPE OUT_STORE_TYPE,
                                       DETAIL.VIN VIN,
                                       DETAIL.OUT_SALE_PRICE CAR_PRICE,
                                       DETAIL.CAR_STOCK_AREA_ID CAR_STOCK_AREA_ID,
                                       DETAIL.CAR_STOCK_HOUSE_ID CAR_STOCK_HOUSE_ID,
                                       DETAIL.CAR_STOCK_PLACE_ID CAR_STOCK_PLACE_ID,
                                       DETAIL.OUT_STORE_STATUS
                                  FROM T_VE_BU_OUT_STORE_ORDER OUTSTORE,
                                       T_VE_BU_OUT_STORE_ORDER_D DETAIL
                                 WHERE OUTSTORE.OUT_STORE_ID = DETAIL.OUT_STORE_ID
                                   AND OUTSTORE.IS_ENABLE = '1'
   and detail.out_store_type in (select lookup_value_code from t_cyvatra_lookup_value where lookup_type_code='VE0050' and dlr_id='DLR') /*出库明细中不查询和 PV端扯上关系的出库类型*/
                                   AND DETAIL.IS_ENABLE = '1') OUTSTOREINFO
                          INNER JOIN V_CYVATRA_DLR_ORG_VE DLR ON DLR.DLR_ID = OUTSTOREINFO.DLR_ID
                          LEFT JOIN T_MDM_DLR_CAR CAR ON OUTSTOREINFO.VIN = CAR.VIN
                          LEFT JOIN T_MDM_CAR_INCOLOR INCOLOR ON INCOLOR.CAR_INCOLOR_ID = CAR.CAR_INCOLOR_ID
                          LEFT JOIN v_ve_dlr_car_store CAR_STORE ON OUTSTOREINFO.VIN = CAR_STORE.VIN AND CAR_STORE.IS_ENABLE = 1 AND OUTSTOREINFO.DLR_ID=CAR_STORE.DLR_ID
                          LEFT JOIN V_VE_BASE_CARTYPECONFIG CFG ON CAR.CAR_CONFIG_ID =
                                                                   CFG.CAR_CONFIG_ID
                          LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE HUS ON OUTSTOREINFO.CAR_STOCK_HOUSE_ID =
                                                                   HUS.CAR_STOCK_HOUSE_ID
                                                               AND HUS.IS_ENABLE = 1 /*整车仓库*/
                          LEFT JOIN T_VE_DB_CAR_STOCK_AREA AREA ON OUTSTOREINFO.CAR_STOCK_AREA_ID =
                                                                   AREA.CAR_STOCK_AREA_ID
                                                               AND AREA.IS_ENABLE = 1 /*整车储区*/
                          LEFT JOIN T_VE_DB_CAR_STOCK_PLACE PLA ON OUTSTOREINFO.CAR_STOCK_PLACE_ID =
                                                                   PLA.CAR_STOCK_PLACE_ID
                                                               AND PLA.IS_ENABLE = 1 /*整车储位*/
                         WHERE CAR.IS_ENABLE = '1'
                        ");
            // This block runs only when the list key is present and non-empty; otherwise no
            // configuration filter is added at all, so every configuration matches.
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                // The list is passed to AppendInCondition together with the working copy and the
                // prefix CAR_CONFIG_ID_IN_, and the helper builds the IN condition on
                // CAR.CAR_CONFIG_ID.
                AppendInCondition(parser, queryParam, "CAR.CAR_CONFIG_ID", "CAR_CONFIG_ID_IN_", dicParam["CAR_CONFIG_ID_LIST"].ToString());
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                // The whole CAR_COLOR_ID_LIST value is passed under a single parameter name,
                // @CAR_COLOR_ID_LIST, inside the IN.
                parser.Sql("CAR_COLOR_ID_LIST", "   AND CAR.CAR_COLOR_ID IN (@CAR_COLOR_ID_LIST)", DbDataType.NVarChar);
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                parser.Sql("CAR_INCOLOR_ID_LIST", "   AND CAR.CAR_INCOLOR_ID IN (@CAR_INCOLOR_ID_LIST)", DbDataType.NVarChar);
            }
            parser.Sql("OUT_STORE_TYPE", "   AND OUTSTOREINFO.OUT_STORE_TYPE = @OUT_STORE_TYPE", DbDataType.NVarChar);

            // Dealer narrowing by list is optional. Without DLR_ID_LIST, only the fixed SQL and
            // the other filters limit which dealers appear; DLR_ID itself was only checked for
            // presence.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                // Uses the same helper as the configuration list, with the distinct prefix
                // DLR_ID_LIST_IN_ so that the generated names do not collide with the
                // CAR_CONFIG_ID_IN_ entries in the same dictionary.
                AppendInCondition(parser, queryParam, "OUTSTOREINFO.DLR_ID", "DLR_ID_LIST_IN_", dicParam["DLR_ID_LIST"].ToString());
            }
            parser.Like("VIN", "   AND OUTSTOREINFO.VIN LIKE @VIN", PercentSignStyle.Forward);
            // The begin date is inclusive from midnight of the given yyyyMMdd day.
            parser.Sql("OUTSTORE_BEGIN_DATE", "   AND OUTSTOREINFO.OUT_STORE_DATE >= TO_DATE(@OUTSTORE_BEGIN_DATE, 'yyyyMMdd')", DbDataType.NVarChar);
            // Adding 1 to the parsed end day makes the bound exclusive at the next midnight. A row
            // stamped late in the evening of the end day is still kept, while one at midnight of
            // the following day is not.
            parser.Sql("OUTSTORE_END_DATE", "   AND OUTSTOREINFO.OUT_STORE_DATE < TO_DATE(@OUTSTORE_END_DATE, 'yyyyMMdd') + 1", DbDataType.NVarChar);
            // Executes against queryParam so that parameters added by AppendInCondition are
            // visible. The result is the unpaged DataTable.
            return parser.Query(queryParam, null);
        }
        /// <summary>
        /// 查询DLR整车入库信息
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> QueryInStoreOrderPage(IDictionary<string, string> dicParam)
        {
            // The same presence check as the out-store query. Later steps also read
            // dicParam["DLR_ID"] directly, which relies on this guard having passed.
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("专营店id为空");
            }
            // The SQL is written in three pieces because the dealer subquery XX needs a different
            // WHERE depending on the form of DLR_ID. The hint makes Oracle drive the join from XX
            // and keep the FROM order.
            var parser = new SqlQueryParser();
            parser.Sql(@"SELECT /*+ LEADING(XX) ordered */ ROWNUM,
                               to_char(INSTOREINFO.IN_STOCK_DATE,'yyyy/mm/dd hh24:mi:ss') as IN_STOCK_DATE,
                               INSTOREINFO.IN_STORE_CODE,
                               INSTOREINFO.DLR_ID,
                               F_DB_GETLOOKVALUE('VE0052', INSTOREINFO.INSTOCK_TYPE,'') INSTOCK_TYPE,
                               CASE WHEN INSTOREINFO.IN_CAST_TYPE = '1' THEN ''
                               ELSE F_DB_GETLOOKVALUE('VE0055', INSTOREINFO.IN_CAST_CODE,'') END IN_CAST_CODE,
                                IN_CASE_DESC REMARK,
                               to_char(INSTOREINFO.CHECKED_DATE,'yyyy/mm/dd hh24:mi:ss') as CHECKED_DATE,
                               decode(INSTOREINFO.CHECK_STATE, '0', '合格', '1' , '事故车','2','不合格') CHECK_STATE,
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
                               FROM (SELECT A.DLR_ID
                                          FROM T_MDM_ORG_DLR A");
            // A DLR_ID without a single quote is bound as one parameter, giving the dealers whose
            // parent is that id. A value containing quotes is instead turned into literal IN-list
            // text by BuildQuotedInList, so several parent ids can be matched.
            if (!dicParam["DLR_ID"].ToString().Contains("'"))
                parser.Sql("DLR_ID", @"    WHERE A.PARENT_DLR_ID IN (@DLR_ID)", DbDataType.NVarChar);
            else parser.Sql(string.Format(@"    WHERE A.PARENT_DLR_ID IN ({0}) ", BuildQuotedInList(dicParam["DLR_ID"])));
            // CST collapses the cast rows to one row per IN_STORE_D_ID so that the left join
            // cannot multiply detail lines. Each MIN is taken per column, so type, code and
            // description may come from different cast rows. CHECK_STATE values other than 0, 1
            // and 2 decode to null, and IN_CAST_CODE is blank when the cast type is '1'.
            parser.Sql(@") XX
                          INNER JOIN  (SELECT INSTORE.IN_STORE_CODE IN_STORE_CODE,
                                        DETAIL.CHECK_STATE    CHECK_STATE,
                                        INSTORE.DLR_ID        DLR_ID,
                                        DETAIL.INSTOCK_TYPE   INSTOCK_TYPE,
                                        DETAIL.VIN            VIN,
                                        DETAIL.IN_STOCK_DATE  IN_STOCK_DATE,
                                        DETAIL.CREATED_DATE   CHECKED_DATE,
                                        CST.In_Case_Type      IN_CAST_TYPE,
                                        CST.IN_CASE_DESC      IN_CASE_DESC,
                                        CST.IN_CAST_CODE      IN_CAST_CODE,
                                        VE.F_VE_GET_IN_STORE_CAST_NAME(DETAIL.IN_STORE_D_ID,'NAME') IN_CAST_NAME /*获取车辆入库损伤代码名称*/ 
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
                         ON XX.DLR_ID = INSTOREINFO.DLR_ID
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
            // The VIN filter is skipped when the key is missing or the value is empty.
            if (dicParam.ContainsKey("VIN") && dicParam["VIN"].ToString().Length > 0)
            {
                // A comma after the first character selects the OR-list form. For example, "A,B"
                // has IndexOf 1, so it is split into an OR condition, while ",A" gives 0 and falls
                // through to the LIKE branch.
                if (dicParam["VIN"].ToString().IndexOf(',') > 0)
                {
                    // The comma-separated VINs and the column INSTOREINFO.VIN are handed to
                    // StringHelper.GetQueryConditionUseOr, and its output is appended as plain SQL
                    // text.
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["VIN"], "INSTOREINFO.VIN", 600));
                }
                else
                {
                    parser.Like("VIN", " AND INSTOREINFO.VIN LIKE @VIN", PercentSignStyle.Forward);
                }
            }
            if (dicParam.ContainsKey("ENGINE_NO") && dicParam["ENGINE_NO"].ToString().Length > 0)
            {
                
                    // ENGINE_NO belongs to the left-joined CAR table, so any value given here also
                    // removes rows that have no enabled car record.
                    parser.Like("ENGINE_NO", " AND CAR.ENGINE_NO LIKE @ENGINE_NO", PercentSignStyle.Forward);
            }
            parser.Sql("INSTOCK_TYPE", "   AND INSTOREINFO.INSTOCK_TYPE = @INSTOCK_TYPE", DbDataType.NVarChar);
            // This repeats the quote test from the XX subquery. With a quoted list, rows must both
            // belong to a child of a listed parent and have a DLR_ID that is itself in the list.
            // With a single unquoted id, only the parent test applies.
            if (dicParam["DLR_ID"].ToString().Contains("'"))
            {
                parser.Sql(string.Format(@"    AND INSTOREINFO.DLR_ID IN ({0}) ", BuildQuotedInList(dicParam["DLR_ID"])));
            }
            // Same inclusive start and next-midnight exclusive end as the out-store date range,
            // applied here to the detail's IN_STOCK_DATE.
            parser.Sql("INSTORE_BEGIN_DATE", "   AND INSTOREINFO.IN_STOCK_DATE >= TO_DATE(@INSTORE_BEGIN_DATE, 'yyyyMMdd')", DbDataType.NVarChar);
            parser.Sql("INSTORE_END_DATE", "   AND INSTOREINFO.IN_STOCK_DATE < TO_DATE(@INSTORE_END_DATE, 'yyyyMMdd')+1", DbDataType.NVarChar);
            // Unlike the out-store query, this runs against dicParam itself and returns the
            // parser's paged result dictionary rather than a DataTable.
            return parser.QueryPage(dicParam, null);
        }

        /// <summary>
        /// 查询DLR整车入库信息
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> QueryInStoreOrderPageNew(IDictionary<string, string> dicParam)
        {
            // The required-dealer check is identical to the other two methods and throws before
            // any SQL is built.
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("专营店id为空");
            }
            // This variant has no parent-dealer subquery. Dealers are matched directly on
            // INSTOREINFO.DLR_ID further down, and the result also carries amount, tax-inclusive
            // cost, configuration name and driver details.
            var parser = new SqlQueryParser();
            // Driver name and mobile come from a left join to purchase order detail on both VIN
            // and the in-store order's LINK_ORDER_ID, so they are null when no purchase line
            // matches that pair. Series codes are taken from the configuration view's CN-code
            // columns but keep the aliases used by QueryInStoreOrderPage.
            parser.Sql(@"SELECT /*+ LEADING(XX) ordered */ ROWNUM,
                               CFG.CAR_CONFIG_CN,
                               
                               to_char(INSTOREINFO.IN_STOCK_DATE,'yyyy/mm/dd hh24:mi:ss') as IN_STOCK_DATE,
                               INSTOREINFO.In_Store_Amount,
                               INSTOREINFO.IN_STORE_CODE,
                               INSTOREINFO.WITH_TAX_COST,
                               INSTOREINFO.DLR_ID,
                               F_DB_GETLOOKVALUE('VE0052', INSTOREINFO.INSTOCK_TYPE,'') INSTOCK_TYPE,
                               CASE WHEN INSTOREINFO.IN_CAST_TYPE = '1' THEN ''
                               ELSE F_DB_GETLOOKVALUE('VE0055', INSTOREINFO.IN_CAST_CODE,'') END IN_CAST_CODE,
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
            if (dicParam.ContainsKey("VIN") && dicParam["VIN"].ToString().Length > 0)
            {
                // Same rule as the older method: a comma at a position greater than 0 switches to
                // the OR-list form, and anything else is matched with LIKE.
                if (dicParam["VIN"].ToString().IndexOf(',') > 0)
                {
                    parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["VIN"], "INSTOREINFO.VIN", 600));
                }
                else
                {
                    parser.Like("VIN", " AND INSTOREINFO.VIN LIKE @VIN", PercentSignStyle.Forward);
                }
            }
            if (dicParam.ContainsKey("ENGINE_NO") && dicParam["ENGINE_NO"].ToString().Length > 0)
            {
                
                    parser.Like("ENGINE_NO", " AND CAR.ENGINE_NO LIKE @ENGINE_NO", PercentSignStyle.Forward);
            }
            // Unlike the VIN and engine checks, this compares against string.Empty instead of
            // checking the length.
            if (dicParam.ContainsKey("SMALL_CAR_TYPE_CODE") && dicParam["SMALL_CAR_TYPE_CODE"].ToString()!=string.Empty)
            {
                parser.Like("SMALL_CAR_TYPE_CODE", "   AND CFG.SMALL_CAR_TYPE_CODE LIKE @SMALL_CAR_TYPE_CODE", PercentSignStyle.Forward);
            }
            parser.Sql("INSTOCK_TYPE", "   AND INSTOREINFO.INSTOCK_TYPE = @INSTOCK_TYPE", DbDataType.NVarChar);

            if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // The dealer ids, which may be a comma-separated list, go through the same
                // OR-condition builder as multi-VIN input. This filters the in-store rows' own
                // dealer rather than the child dealers of a parent.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "INSTOREINFO.DLR_ID", 600));
            }
            parser.Sql("INSTORE_BEGIN_DATE", "   AND INSTOREINFO.IN_STOCK_DATE >= TO_DATE(@INSTORE_BEGIN_DATE, 'yyyyMMdd')", DbDataType.NVarChar);
            parser.Sql("INSTORE_END_DATE", "   AND INSTOREINFO.IN_STOCK_DATE < TO_DATE(@INSTORE_END_DATE, 'yyyyMMdd')+1", DbDataType.NVarChar);
            // The ORDER BY must be the last fragment appended, after every AND filter, or the SQL
            // that follows it would be invalid.
            parser.Sql("  order   by   INSTOREINFO.IN_STOCK_DATE ");
            // Query is used rather than QueryPage, so every matching row is fetched.
            DataTable dt = parser.Query(dicParam, null);
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            // The table is wrapped under DT_RESULT so that this method returns the same dictionary
            // type as the paged method, although no paging keys are added.
            dicResult["DT_RESULT"] = dt;
            return dicResult;
        }
    }
}
