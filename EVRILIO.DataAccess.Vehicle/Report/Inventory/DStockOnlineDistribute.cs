/*
 * Builds Oracle SQL text for a stock-distribution report over dealer car-store records and
 * purchase-order assignments, and returns each result as a DataTable. Every public method creates
 * its own SqlQueryParser, appends fixed SQL plus fragments registered under dicParam keys (mostly
 * DATE_BEG and DATE_END), then runs Query with that same dictionary, so calls share no state. The
 * four simple queries return raw rows for one stock or assignment category each. The three report
 * queries count cars per brand, configuration, exterior color, interior color and dealer, then
 * UNPIVOT those counts into labelled rows. Values spliced straight into the SQL text go through
 * EscapeSqlText or ToSqlTextList, which double single quotes and turn comma lists into quoted
 * literals.
 */
using System.Data;
using EVRILIO.Tools;
using System.Collections.Generic;


namespace EVRILIO.DataAccess.Vehicle.Report.Inventory
{
    /// <summary>
    /// 在线在库车辆分配
    /// </summary>
    public class DStockOnlineDistribute
    {
        /// <summary>
        /// 查询标题
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public DataTable QueryTableTitle(IDictionary<string, string> dicParam)
        {
            // Returns one row per enabled V_VE_PRODUCE row. There is no GROUP BY or DISTINCT, so
            // repeated product rows in the view come back as repeated rows.
            var helper = new SqlQueryParser();

            // Only the brand name and the code columns are selected, and only rows whose IS_ENABLE
            // is '1' are kept.
            helper.Sql(@"SELECT VP.CAR_BRAND_CN,
                               VP.CAR_SERIES_CNCODE,
                               VP.BASE_SERIES_CNCODE,
                               VP.SMALL_CAR_TYPE_CODE,
                               VP.CAR_CONFIG_CODE,
                               VP.CAR_COLOR_NAMECODE,
                               VP.CAR_INCOLOR_NAMECODE
                          FROM V_VE_PRODUCE VP
                         WHERE VP.IS_ENABLE = '1'
                        ");

            // No keyed fragment or placeholder is added here, so dicParam reaches Query but
            // nothing in this SQL refers to it.
            return helper.Query(dicParam);
        }

        /// <summary>
        /// 未分配在线车
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public DataTable QueryInStoreNoAssignCar(IDictionary<string, string> dicParam)
        {
            // Pairs each store row with its car row for cars in move state 'HS001' whose IF_ONLINE
            // flag is '0'.
            var helper = new SqlQueryParser();

            // The comma join with DC.VIN = CS.VIN is an inner join, so a store row with no
            // matching T_MDM_DLR_CAR row is dropped. SELECT * returns the columns of both tables.
            helper.Sql(@"SELECT *
                          FROM T_MDM_DLR_CAR_STORE CS, T_MDM_DLR_CAR DC
                         WHERE DC.VIN = CS.VIN
                           AND CS.MOVE_STATE = 'HS001' AND CS.IF_ONLINE='0'
                        ");

            // Lower bound, registered under the DATE_BEG key. TO_DATE with 'YYYY/MM/DD' yields
            // midnight at the start of that day, so the whole begin day is included.
            helper.Sql("DATE_BEG", "   AND DC.OFFLINE_DATE >= TO_DATE(@DATE_BEG,'YYYY/MM/DD')");
            // Adding 1 to the parsed end date moves the bound to midnight of the next day, and the
            // comparison is strict. An end day N therefore admits any time on day N, and begin and
            // end both set to day N select exactly that one day.
            helper.Sql("DATE_END", "   AND DC.OFFLINE_DATE <TO_DATE(@DATE_END,'YYYY/MM/DD')+1");

            // The @DATE_BEG and @DATE_END placeholders in the keyed fragments name entries of the
            // dictionary that is passed here.
            return helper.Query(dicParam);
        }

        /// <summary>
        /// 查询门市分配线上在途在库未分配
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public DataTable QueryInStoreOnlineNoAssignCar(IDictionary<string, string> dicParam)
        {
            // Same shape as QueryInStoreNoAssignCar, but it keeps store rows whose IF_ONLINE is
            // '1'.
            var helper = new SqlQueryParser();

            // The inner VIN join and the 'HS001' move state match the not-online query. Only the
            // IF_ONLINE value differs.
            helper.Sql(@"SELECT *
                          FROM T_MDM_DLR_CAR_STORE CS, T_MDM_DLR_CAR DC
                         WHERE DC.VIN = CS.VIN
                           AND CS.MOVE_STATE = 'HS001' AND CS.IF_ONLINE='1'
                        ");

            // The day range is taken from the store table's OFFLINE_PER_DATE instead of the car
            // table's OFFLINE_DATE.
            helper.Sql("DATE_BEG", "   AND CS.OFFLINE_PER_DATE >=TO_DATE(@DATE_BEG,'YYYY/MM/DD')");
            // The end day is inclusive through the same +1 day with a strict less-than comparison.
            helper.Sql("DATE_END", "   AND CS.OFFLINE_PER_DATE <TO_DATE(@DATE_END,'YYYY/MM/DD')+1");

            // The dictionary supplies the @DATE_BEG and @DATE_END values named in the two keyed
            // fragments.
            return helper.Query(dicParam);
        }

        /// <summary>
        /// 查询门市分配在库已分配车
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public DataTable QueryInStoreAssignedCar(IDictionary<string, string> dicParam)
        {
            // Returns store rows joined to purchase-order header and detail rows where the
            // detail's CAR_ASSIGN_TYPE is '0' (in-stock assignment, per the SQL comment). There is
            // no MOVE_STATE or IF_ONLINE filter here, unlike the two unassigned queries.
            var helper = new SqlQueryParser();

            // The store row is matched through the detail's VIN, and the header only through
            // PUR_ORDER_ID. A detail without a header row, or a VIN without a store row, is
            // dropped by the inner comma joins.
            helper.Sql(@"SELECT *
                          FROM T_MDM_DLR_CAR_STORE CS, T_VE_BU_PUR_ORDER PO, T_VE_BU_PUR_ORDER_D PD
                         WHERE PO.PUR_ORDER_ID = PD.PUR_ORDER_ID
                           AND CS.VIN = PD.VIN
                           AND PD.CAR_ASSIGN_TYPE = '0' /*在库分配*/
                        ");

            // Assigned cars are windowed by the detail's ASSIGN_DATE, not by any offline date.
            helper.Sql("DATE_BEG", "   AND PD.ASSIGN_DATE >=TO_DATE(@DATE_BEG,'YYYY/MM/DD')");
            // Inclusive end day, through the +1 day and the strict comparison.
            helper.Sql("DATE_END", "   AND PD.ASSIGN_DATE <TO_DATE(@DATE_END,'YYYY/MM/DD')+1");

            // The dictionary supplies the date placeholders used by the keyed fragments.
            return helper.Query(dicParam);
        }

        /// <summary>
        /// 查询门市分配线上在途在库已分配车
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public DataTable QueryInStoreOnlineAssignedCar(IDictionary<string, string> dicParam)
        {
            // Identical to QueryInStoreAssignedCar except that it keeps details with
            // CAR_ASSIGN_TYPE '1' (online assignment).
            var helper = new SqlQueryParser();

            // The joins and the SELECT * column set are the same as in the in-stock assigned
            // query, so the two results have matching shapes.
            helper.Sql(@"SELECT *
                          FROM T_MDM_DLR_CAR_STORE CS, T_VE_BU_PUR_ORDER PO, T_VE_BU_PUR_ORDER_D PD
                         WHERE PO.PUR_ORDER_ID = PD.PUR_ORDER_ID
                           AND CS.VIN = PD.VIN
                           AND PD.CAR_ASSIGN_TYPE = '1' /*在线分配*/
                        ");

            // The window again uses PD.ASSIGN_DATE, and the end day is included through the +1 day
            // bound.
            helper.Sql("DATE_BEG", "   AND PD.ASSIGN_DATE >=TO_DATE(@DATE_BEG,'YYYY/MM/DD')");
            helper.Sql("DATE_END", "   AND PD.ASSIGN_DATE  <TO_DATE(@DATE_END,'YYYY/MM/DD')+1");

            // Query receives the same dictionary whose DATE_BEG and DATE_END entries the
            // placeholders name.
            return helper.Query(dicParam);
        }

        /// <summary>
        /// 报表查询(不按下线时间)
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public DataTable QueryReportNotByDay(IDictionary<string, string> dicParam)
        {
            // Builds the summary report without a per-day split. TITLE holds each enabled product
            // combination whose dealer appears in the org-brand relation for the same brand with
            // ORG_TYPE '1'. Four LEFT JOINed subqueries A to D count VINs per combination and
            // dealer for unassigned in-stock, assigned in-stock, unassigned online and assigned
            // online cars. The SQL is spread over several Sql calls so that a user-area filter and
            // date fragments can be inserted inside each subquery.
            var helper = new SqlQueryParser();

            // DECODE maps the UNPIVOT column name T to two labels. COLUMN2 is in-stock car for C1
            // and C2 and online car for C3 and C4. COLUMN3 is unassigned for C1 and C3 and
            // assigned for C2 and C4. Example: C1=3, C2=0, C3=1, C4=2 yields four rows with
            // COLUMN4 values 3, 0, 1, 2, each carrying SUM 6.
            helper.Sql(@"SELECT * FROM (SELECT F_MDM_GET_CARBRAND_BY_CODE(CAR_BRAND_CODE) CAR_BRAND_CN,
                               CAR_SERIES_CNCODE,
                               BASE_CAR_SERIES_CNCODE,
                               SMALL_CAR_TYPE_CODE,
                               CAR_CONFIG_CODE,
                               CAR_COLOR_NAMECODE,
                               CAR_INCOLOR_NAMECODE,
                               S AS SUM,
                               DECODE(T,
                                      'C1',
                                      '在库车',
                                      'C2',
                                      '在库车',
                                      'C3',
                                      '在线车',
                                      'C4',
                                      '在线车') COLUMN2,
                               DECODE(T,
                                      'C1',
                                      '未分配',
                                      'C2',
                                      '已分配',
                                      'C3',
                                      '未分配',
                                      'C4',
                                      '已分配') COLUMN3,
                               CS COLUMN4
                          FROM (SELECT TITLE.CAR_BRAND_CODE,
                                       TITLE.CAR_CONFIG_ID,
                                       TITLE.CAR_COLOR_ID,
                                       TITLE.CAR_INCOLOR_ID,
                                       CI.BASE_CAR_SERIES_CNCODE,
                                       CI.CAR_CONFIG_CODE,
                                       CI.CAR_SERIES_CNCODE,
                                       CI.SMALL_CAR_TYPE_CODE,
                                       CC.CAR_COLOR_NAMECODE,
                                       CC.CAR_INCOLOR_NAMECODE,
                                       TITLE.DLR_ID,
                                       NVL(A.C, 0) + NVL(B.C, 0) + NVL(C.C, 0) + NVL(D.C, 0) S,
                                       NVL(A.C, 0) C1,
                                       NVL(B.C, 0) C2,
                                       NVL(C.C, 0) C3,
                                       NVL(D.C, 0) C4
                                  FROM (SELECT VP.CAR_CONFIG_ID， VP.CAR_COLOR_ID,
                                               VP.CAR_BRAND_CODE,
                                               VP.CAR_INCOLOR_ID,
                                               VP.DLR_ID
                                          FROM V_VE_PRODUCE VP
                                         WHERE VP.IS_ENABLE = '1'
                                           AND VP.DLR_ID IN
                                               (SELECT DLR_ID
                                                  FROM CYVATRA.V_CYVATRA_ORG_BRAND_RELATION T
                                                 WHERE T.ORG_TYPE = '1'
                                                   AND T.CAR_BRAND_CODE = VP.CAR_BRAND_CODE)");
            // Grouping by the five keys collapses repeated V_VE_PRODUCE rows, so each combination
            // and dealer appears once in TITLE; otherwise every count would be repeated per
            // duplicate. Subquery A then counts store rows in move state 'HS001' that are not
            // online and whose ASSIGN_FLAG is '0'. NVL treats a null flag as '0'.
            helper.Sql(@"                         GROUP BY VP.CAR_CONFIG_ID， VP.CAR_COLOR_ID,
                                                  VP.CAR_BRAND_CODE,
                                                  VP.CAR_INCOLOR_ID,
                                                  VP.DLR_ID) TITLE
                                  LEFT JOIN (
                                            /*未分配主机厂在库库存*/
                                            SELECT DC.CAR_BRAND_CODE,
                                                    DC.CAR_CONFIG_ID,
                                                    DC.CAR_COLOR_ID,
                                                    COUNT(CS.VIN) C,
                                                    CS.DLR_ID,
                                                    DC.CAR_INCOLOR_ID
                                              FROM T_MDM_DLR_CAR_STORE CS
                                              JOIN T_MDM_DLR_CAR DC ON DC.VIN = CS.VIN
                                             WHERE 1 = 1
                                               AND CS.MOVE_STATE = 'HS001'
                                               AND CS.IF_ONLINE = '0' AND NVL(CS.ASSIGN_FLAG,'0')='0'");

            // A null or empty USER_ID from SafeGet raises DataAccessException before Query runs.
            // The same check repeats before each of the four subqueries. Nothing between the
            // checks touches dicParam, so only this first one can throw.
            if (!string.IsNullOrEmpty(dicParam.SafeGet("USER_ID")))
            {
                // Limits the counted store rows to areas that t_ve_db_zone_user_set assigns to the
                // user for any brand in CAR_BRAND_CODE_LIST. NVL treats a null area_id as '1'.
                // USER_ID is quote-doubled by EscapeSqlText, and the brand list is rendered by
                // ToSqlTextList, so "A,B" becomes 'A','B'. The list is read through the indexer
                // rather than SafeGet.
                helper.Sql(string.Format(@"   and nvl(CS.area_id,'1') in (select area_id from 
        t_ve_db_zone_user_set t where t.user_id='{0}' and t.car_brand_code in ({1})) /*用户区域权限关联*/", EscapeSqlText(dicParam["USER_ID"]), ToSqlTextList(dicParam["CAR_BRAND_CODE_LIST"])));
            }
            else
            {
                // The message says that USER_ID was not passed in. Throwing here stops the
                // half-built SQL from ever reaching Query.
                throw new DataAccessException("USER_ID没有传入！");
            }
            // For unassigned in-stock cars, the day compared is the car's OFFLINE_DATE, falling
            // back to the store's OFFLINE_PER_DATE when that is null.
            helper.Sql("DATE_BEG", "           AND nvl(DC.OFFLINE_DATE, cs.OFFLINE_PER_DATE) >= TO_DATE(@DATE_BEG, 'YYYY/MM/DD')");
            // The upper bound uses the same NVL expression with the +1 day, strict-less-than end,
            // so the end day is included.
            helper.Sql("DATE_END", "           AND nvl(DC.OFFLINE_DATE, cs.OFFLINE_PER_DATE) < TO_DATE(@DATE_END, 'YYYY/MM/DD') + 1");
            // Closes subquery A and LEFT JOINs it on brand, configuration, color, interior color
            // and dealer. TITLE rows with no match keep null counts, which the outer NVL turns
            // into 0. Subquery B then counts store rows joined to enabled order details of type
            // '0' whose store ASSIGN_FLAG is '1'. Its keys come from the detail's columns rather
            // than the car table.
            helper.Sql(@"                     GROUP BY DC.CAR_BRAND_CODE,
                                                       DC.CAR_CONFIG_ID,
                                                       DC.CAR_COLOR_ID,
                                                       CS.DLR_ID,
                                                       DC.CAR_INCOLOR_ID) A ON TITLE.CAR_BRAND_CODE =
                                                                               A.CAR_BRAND_CODE
                                                                           AND TITLE.CAR_CONFIG_ID =
                                                                               A.CAR_CONFIG_ID
                                                                           AND TITLE.CAR_COLOR_ID =
                                                                               A.CAR_COLOR_ID
                                                                           AND TITLE.DLR_ID =
                                                                               A.DLR_ID
                                                                           AND TITLE.CAR_INCOLOR_ID =
                                                                               A.CAR_INCOLOR_ID
                                  LEFT JOIN (
                                            /*已分配主机厂在库库存*/
                                            SELECT PD.CAR_BRAND_CODE,
                                                    PD.CAR_COLOR_ID,
                                                    PD.CAR_INCOLOR_ID,
                                                    COUNT(CS.VIN) C,
                                                    CS.DLR_ID,
                                                    PD.CAR_CONFIG_ID
                                              FROM T_MDM_DLR_CAR_STORE CS
                                              JOIN T_VE_BU_PUR_ORDER_D PD ON PD.VIN = CS.VIN
                                              JOIN T_VE_BU_PUR_ORDER PO ON PO.PUR_ORDER_ID =
                                                                           PD.PUR_ORDER_ID
                                             WHERE 1 = 1
                                               AND PD.IS_ENABLE = '1'
                                               AND CS.IS_ENABLE = '1' AND NVL(CS.ASSIGN_FLAG,'0')='1'
                                               AND PD.CAR_ASSIGN_TYPE = '0' /*在库分配*/
                        ");

            // Same guard as before subquery A. Since USER_ID already passed that check, this
            // branch always takes the filter path.
            if (!string.IsNullOrEmpty(dicParam.SafeGet("USER_ID")))
            {
                // Applies the same user-area restriction to the store rows counted in subquery B.
                helper.Sql(string.Format(@"   and nvl(CS.area_id,'1') in (select area_id from 
        t_ve_db_zone_user_set t where t.user_id='{0}' and t.car_brand_code in ({1})) /*用户区域权限关联*/", EscapeSqlText(dicParam["USER_ID"]), ToSqlTextList(dicParam["CAR_BRAND_CODE_LIST"])));
            }
            else
            {
                // This throw cannot be reached once the first check has passed, because dicParam
                // is unchanged in between.
                throw new DataAccessException("USER_ID没有传入！");
            }
            // Assigned in-stock counts are windowed by the detail's ASSIGN_DATE, matching
            // QueryInStoreAssignedCar.
            helper.Sql("DATE_BEG", "           AND PD.ASSIGN_DATE >= TO_DATE(@DATE_BEG, 'YYYY/MM/DD')");
            // The end bound includes the whole end day through the +1 day.
            helper.Sql("DATE_END", "           AND PD.ASSIGN_DATE < TO_DATE(@DATE_END, 'YYYY/MM/DD') + 1");
            // Closes B and joins it to TITLE on the same five keys. Subquery C counts unassigned
            // online cars. It matches A, except that IF_ONLINE must be '1'.
            helper.Sql(@"                     GROUP BY PD.CAR_BRAND_CODE,
                                                       PD.CAR_COLOR_ID,
                                                       PD.CAR_INCOLOR_ID,
                                                       CS.DLR_ID,
                                                       PD.CAR_CONFIG_ID) B ON TITLE.CAR_BRAND_CODE =
                                                                              B.CAR_BRAND_CODE
                                                                          AND TITLE.CAR_CONFIG_ID =
                                                                              B.CAR_CONFIG_ID
                                                                          AND TITLE.CAR_COLOR_ID =
                                                                              B.CAR_COLOR_ID
                                                                          AND TITLE.DLR_ID =
                                                                              B.DLR_ID
                                                                          AND TITLE.CAR_INCOLOR_ID =
                                                                              B.CAR_INCOLOR_ID
                                  LEFT JOIN (
                                            /*未分配主机厂在线库存*/
                                            SELECT DC.CAR_BRAND_CODE,
                                                    DC.CAR_COLOR_ID,
                                                    DC.CAR_INCOLOR_ID,
                                                    COUNT(CS.VIN) C,
                                                    CS.DLR_ID,
                                                    DC.CAR_CONFIG_ID
                                              FROM T_MDM_DLR_CAR_STORE CS
                                              JOIN T_MDM_DLR_CAR DC ON DC.VIN = CS.VIN
                                             WHERE 1 = 1
                                               AND CS.MOVE_STATE = 'HS001'
                                               AND CS.IF_ONLINE = '1' AND NVL(CS.ASSIGN_FLAG,'0')='0'
                        ");

            // The repeated USER_ID guard sits before subquery C's area filter.
            if (!string.IsNullOrEmpty(dicParam.SafeGet("USER_ID")))
            {
                // The user-area filter for C's store rows. Its text differs from the earlier
                // copies only in letter case.
                helper.Sql(string.Format(@"   and nvl(CS.area_id,'1') in (select area_id from 
        t_ve_db_zone_user_set t where t.user_id='{0}' and t.car_brand_code IN ({1})) /*用户区域权限关联*/", EscapeSqlText(dicParam["USER_ID"]), ToSqlTextList(dicParam["CAR_BRAND_CODE_LIST"])));
            }
            else
            {
                // Not reachable once the first USER_ID check has passed.
                throw new DataAccessException("USER_ID没有传入！");
            }
            // Unassigned online cars are windowed on the store's OFFLINE_PER_DATE only, as in
            // QueryInStoreOnlineNoAssignCar.
            helper.Sql("DATE_BEG", "           AND CS.OFFLINE_PER_DATE >= TO_DATE(@DATE_BEG, 'YYYY/MM/DD')");
            // The end bound includes the end day through the +1 day.
            helper.Sql("DATE_END", "           AND CS.OFFLINE_PER_DATE < TO_DATE(@DATE_END, 'YYYY/MM/DD') + 1");
            // Closes C and joins it to TITLE on the five keys. Subquery D counts assigned online
            // cars. It mirrors B, with CAR_ASSIGN_TYPE '1'.
            helper.Sql(@"                     GROUP BY DC.CAR_BRAND_CODE,
                                                       DC.CAR_COLOR_ID,
                                                       DC.CAR_INCOLOR_ID,
                                                       CS.DLR_ID,
                                                       DC.CAR_CONFIG_ID) C ON TITLE.CAR_BRAND_CODE =
                                                                              C.CAR_BRAND_CODE
                                                                          AND TITLE.CAR_CONFIG_ID =
                                                                              C.CAR_CONFIG_ID
                                                                          AND TITLE.CAR_COLOR_ID =
                                                                              C.CAR_COLOR_ID
                                                                          AND TITLE.DLR_ID =
                                                                              C.DLR_ID
                                                                          AND TITLE.CAR_INCOLOR_ID =
                                                                              C.CAR_INCOLOR_ID
                                  LEFT JOIN (
                                            /*已分配主机厂在线库存*/
                                            SELECT PD.CAR_BRAND_CODE,
                                                    PD.CAR_COLOR_ID,
                                                    PD.CAR_INCOLOR_ID,
                                                    COUNT(CS.VIN) C,
                                                    CS.DLR_ID,
                                                    PD.CAR_CONFIG_ID
                                              FROM T_MDM_DLR_CAR_STORE CS
                                              JOIN T_VE_BU_PUR_ORDER_D PD ON PD.VIN = CS.VIN
                                              JOIN T_VE_BU_PUR_ORDER PO ON PO.PUR_ORDER_ID =
                                                                           PD.PUR_ORDER_ID
                                             WHERE 1 = 1
                                               AND PD.IS_ENABLE = '1'
                                               AND CS.IS_ENABLE = '1' AND NVL(CS.ASSIGN_FLAG,'0')='1'
                                               AND PD.CAR_ASSIGN_TYPE = '1' /*在线分配*/
                        ");

            // The last repeated USER_ID guard comes before subquery D's area filter.
            if (!string.IsNullOrEmpty(dicParam.SafeGet("USER_ID")))
            {
                // The user-area filter for D's store rows, built the same way as for A to C.
                helper.Sql(string.Format(@"   and nvl(CS.area_id,'1') in (select area_id from 
        t_ve_db_zone_user_set t where t.user_id='{0}' and t.car_brand_code IN ({1})) /*用户区域权限关联*/", EscapeSqlText(dicParam["USER_ID"]), ToSqlTextList(dicParam["CAR_BRAND_CODE_LIST"])));
            }
            else
            {
                // Not reachable once the first USER_ID check has passed.
                throw new DataAccessException("USER_ID没有传入！");
            }
            // Assigned online counts are windowed by ASSIGN_DATE, like B.
            helper.Sql("DATE_BEG", "           AND PD.ASSIGN_DATE >= TO_DATE(@DATE_BEG, 'YYYY/MM/DD')");
            // The end day is included through the +1 day.
            helper.Sql("DATE_END", "           AND PD.ASSIGN_DATE < TO_DATE(@DATE_END, 'YYYY/MM/DD') + 1");
            // Closes D, then inner joins the configuration view and the configuration-color view.
            // A TITLE combination missing from either view is dropped even if it has stock. Only
            // combinations with a positive total survive. UNPIVOT skips nulls by default, but NVL
            // has already made every count non-null, so each survivor yields four rows, zeros
            // included. WHERE 1=1 lets the optional filters all start with AND.
            helper.Sql(@"                     GROUP BY PD.CAR_BRAND_CODE,
                                                       PD.CAR_COLOR_ID,
                                                       PD.CAR_INCOLOR_ID,
                                                       CS.DLR_ID,
                                                       PD.CAR_CONFIG_ID) D ON TITLE.CAR_BRAND_CODE =
                                                                              D.CAR_BRAND_CODE
                                                                          AND TITLE.CAR_CONFIG_ID =
                                                                              D.CAR_CONFIG_ID
                                                                          AND TITLE.CAR_COLOR_ID =
                                                                              D.CAR_COLOR_ID
                                                                          AND TITLE.DLR_ID =
                                                                              D.DLR_ID
                                                                          AND TITLE.CAR_INCOLOR_ID =
                                                                              D.CAR_INCOLOR_ID
                                  JOIN V_VE_BASE_CARTYPECONFIG CI ON CI.CAR_CONFIG_ID =
                                                                     TITLE.CAR_CONFIG_ID
                                  JOIN V_VE_BASE_CARTYPECONFIGCOLOR CC ON CC.CAR_CONFIG_ID =
                                                                          TITLE.CAR_CONFIG_ID
                                                                      AND CC.CAR_COLOR_ID =
                                                                          TITLE.CAR_COLOR_ID
                                                                      AND CC.CAR_INCOLOR_ID =
                                                                          TITLE.CAR_INCOLOR_ID
                                 WHERE NVL(A.C, 0) + NVL(B.C, 0) + NVL(C.C, 0) + NVL(D.C, 0) > 0) TM 
                                 UNPIVOT(CS FOR T IN (C1, C2, C3, C4))
                            WHERE 1=1
                        ");
            // Narrows the unpivoted rows to one brand under the CAR_BRAND_CODE key. This is the
            // combination's own brand, separate from CAR_BRAND_CODE_LIST, which only drives the
            // user-area filter.
            helper.Sql("CAR_BRAND_CODE", "  AND CAR_BRAND_CODE=@CAR_BRAND_CODE");

            // Each list filter is added whenever its key exists in dicParam, whatever its value.
            // ToSqlTextList turns the comma-separated value into quoted literals, so "12, '34'"
            // becomes '12','34'.
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST"))
            {
                // The filter applies to TM's CAR_CONFIG_ID, which comes from TITLE, so it selects
                // product combinations rather than individual cars.
                helper.Sql(@"AND CAR_CONFIG_ID IN (" + ToSqlTextList(dicParam.SafeGet("CAR_CONFIG_ID_LIST")) + ")");
            }
            // The exterior color list is expanded in the same way as the configuration list.
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST"))
            {
                // The filter matches TITLE's CAR_COLOR_ID after the unpivot.
                helper.Sql(@" AND CAR_COLOR_ID IN (" + ToSqlTextList(dicParam.SafeGet("CAR_COLOR_ID_LIST")) + ")");
            }
            // The interior color list is expanded in the same way.
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST"))
            {
                // The filter matches TITLE's CAR_INCOLOR_ID after the unpivot.
                helper.Sql(@"  AND CAR_INCOLOR_ID IN (" + ToSqlTextList(dicParam.SafeGet("CAR_INCOLOR_ID_LIST")) + ")");
            }

            // Closes the inner select as T and inner joins V_VE_BASE_CARTYPECONFIG on brand name
            // and configuration code to get sort keys. Rows sort by brand, series order, base
            // series order and configuration order. If the view holds several rows for one brand
            // name and configuration code, each report row repeats once per match.
            helper.Sql(@") T INNER JOIN V_VE_BASE_CARTYPECONFIG V ON T.CAR_BRAND_CN=V.CAR_BRAND_CN AND T.CAR_CONFIG_CODE=V.CAR_CONFIG_CODE
 ORDER BY V.CAR_BRAND_CN, V.CAR_SERIES_ORDER_NO, V.BASE_SERIES_ORDER_NO, V.CAR_CONFIG_ORDER_NO");

            // The dictionary supplies @CAR_BRAND_CODE, @DATE_BEG and @DATE_END for the keyed
            // fragments.
            return helper.Query(dicParam);
        }
        /// <summary>
        /// 报表查询(不按下线时间)
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public DataTable QueryReportNotByDayNew(IDictionary<string, string> dicParam)
        {
            // A variant of QueryReportNotByDay with the same inner columns and the same C1 to C4
            // labels, built from two count subqueries instead of four. The VP common table
            // expression replaces V_VE_PRODUCE as the source of combinations. Brand and id filters
            // narrow VP before counting, and the final rows get no sort-key join or ORDER BY.
            var helper = new SqlQueryParser();
            // Interior colors are matched on both configuration and the exterior color row's
            // CAR_INCOLOR_ID, so VP holds only the exterior and interior pairs that the color
            // table lists for each enabled configuration.
            helper.Sql(@"WITH VP AS
                        (
                        SELECT A.CAR_BRAND_CODE, A.CAR_CONFIG_ID,D.CAR_COLOR_ID, B.CAR_INCOLOR_ID  ,A.DLR_ID       
                         FROM T_VE_DB_VE_ORG_CAR_CONFIG  A
                         INNER JOIN T_MDM_CAR_TYPE_COLOR D ON D.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                         INNER JOIN T_MDM_CAR_TYPE_INCOLOR B ON A.CAR_CONFIG_ID = B.CAR_CONFIG_ID AND D.CAR_INCOLOR_ID=B.CAR_INCOLOR_ID
                         WHERE A.IS_ENABLE = '1'
                        ");
            // CAR_BRAND_CODE narrows VP, and with it TITLE, to one brand before any counting.
            helper.Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            // This fragment uses the CAR_CONFIG_ID key with a single placeholder inside IN.
            // QueryReportNotByDay instead expands the *_LIST keys with ToSqlTextList.
            helper.Sql("CAR_CONFIG_ID", @"   AND A.CAR_CONFIG_ID IN (@CAR_CONFIG_ID)");
            // Narrows VP by the CAR_COLOR_ID key through a placeholder in the same way.
            helper.Sql("CAR_COLOR_ID", @"   AND D.CAR_COLOR_ID IN (@CAR_COLOR_ID)");
            // Narrows VP by the CAR_INCOLOR_ID key through a placeholder in the same way.
            helper.Sql("CAR_INCOLOR_ID", @"   AND B.CAR_INCOLOR_ID IN (@CAR_INCOLOR_ID)");
            // The C1 to C4 mapping is: C1=A.C (unassigned in-stock), C2=B.C (type '0' assigned),
            // C3=A.D (unassigned online), C4=B.D (type '1' assigned). The EXISTS requires a
            // relation row for both brand and dealer. A and B are keyed without brand. USER_ID is
            // read directly, with no DataAccessException branch. An empty CAR_BRAND_CODE_LIST
            // becomes the literal '1', so the IN list is never empty. This chunk ends
            // mid-comparison.
            helper.Sql(@") 
                        SELECT F_MDM_GET_CARBRAND_BY_CODE(CAR_BRAND_CODE) CAR_BRAND_CN,
                               CAR_SERIES_CNCODE,
                               BASE_CAR_SERIES_CNCODE,
                               SMALL_CAR_TYPE_CODE,
                               CAR_CONFIG_CODE,
                               CAR_COLOR_NAMECODE,
                               CAR_INCOLOR_NAMECODE,
                               S AS SUM,
                               DECODE(T,
                                      'C1',
                                      '在库车',
                                      'C2',
                                      '在库车',
                                      'C3',
                                      '在线车',
                                      'C4',
                                      '在线车') COLUMN2,
                               DECODE(T,
                                      'C1',
                                      '未分配',
                                      'C2',
                                      '已分配',
                                      'C3',
                                      '未分配',
                                      'C4',
                                      '已分配') COLUMN3,
                               CS COLUMN4
                          FROM (SELECT TITLE.CAR_BRAND_CODE,
                                       TITLE.CAR_CONFIG_ID,
                                       TITLE.CAR_COLOR_ID,
                                       TITLE.CAR_INCOLOR_ID,
                                       CI.BASE_CAR_SERIES_CNCODE,
                                       CI.CAR_CONFIG_CODE,
                                       CI.CAR_SERIES_CNCODE,
                                       CI.SMALL_CAR_TYPE_CODE,
                                       CC.CAR_COLOR_NAMECODE,
                                       CC.CAR_INCOLOR_NAMECODE,
                                       TITLE.DLR_ID,
                                       NVL(A.C, 0) + NVL(B.C, 0) + NVL(A.D, 0) + NVL(B.D, 0) S,
                                       NVL(A.C, 0) C1,
                                       NVL(B.C, 0) C2,
                                       NVL(A.D, 0) C3,
                                       NVL(B.D, 0) C4
                                  FROM (SELECT VP.CAR_CONFIG_ID， VP.CAR_COLOR_ID,
                                               VP.CAR_BRAND_CODE,
                                               VP.CAR_INCOLOR_ID,
                                               VP.DLR_ID
                                          FROM VP
                                         WHERE EXISTS (SELECT 1
                                                  FROM CYVATRA.V_CYVATRA_ORG_BRAND_RELATION T
                                                 WHERE T.ORG_TYPE = '1'
                                                   AND T.CAR_BRAND_CODE = VP.CAR_BRAND_CODE
                                                   AND VP.DLR_ID = T.DLR_ID)
                                         GROUP BY VP.CAR_CONFIG_ID， VP.CAR_COLOR_ID,
                                                  VP.CAR_BRAND_CODE,
                                                  VP.CAR_INCOLOR_ID,
                                                  VP.DLR_ID) TITLE
                                  LEFT JOIN (SELECT DC.CAR_CONFIG_ID,
                                                   DC.CAR_COLOR_ID,
                                                   SUM(CASE CS.IF_ONLINE
                                                         WHEN '0' THEN
                                                          1
                                                         ELSE
                                                          0
                                                       END) C,
                                                   SUM(CASE CS.IF_ONLINE
                                                         WHEN '1' THEN
                                                          1
                                                         ELSE
                                                          0
                                                       END) D,
                                                   CS.DLR_ID,
                                                   DC.CAR_INCOLOR_ID
                                              FROM T_MDM_DLR_CAR_STORE CS
                                              JOIN T_MDM_DLR_CAR DC ON DC.VIN = CS.VIN
                                             WHERE 1 = 1
                                               AND CS.MOVE_STATE = 'HS001'
                                               AND NVL(CS.ASSIGN_FLAG, '0') = '0'
                                               AND EXISTS
                                             (SELECT 1
                                                      FROM T_VE_DB_ZONE_USER_SET T
                                                     WHERE T.USER_ID = '" + EscapeSqlText(dicParam["USER_ID"].ToString()) + @"'
                                                       AND T.CAR_BRAND_CODE IN (" + (string.IsNullOrEmpty(dicParam.SafeGet("CAR_BRAND_CODE_LIST")) ? "'1'" : ToSqlTextList(dicParam["CAR_BRAND_CODE_LIST"])) + @")
                                                       AND T.AREA_ID = NVL(CS.AREA_ID, '1'))
                                               AND NVL(DC.OFFLINE_DATE, CS.OFFLINE_PER_DATE) >=
                        ");
            // Supplies the right-hand side of the offline-date lower bound. It is registered under
            // DATE_BEG and starts at midnight of the begin day.
            helper.Sql("DATE_BEG", @"                           TO_DATE(@DATE_BEG, 'YYYY/MM/DD')");
            // Opens the upper-bound comparison on the same NVL offline-date expression. Its
            // right-hand side comes from the next fragment.
            helper.Sql(@"                       AND NVL(DC.OFFLINE_DATE, CS.OFFLINE_PER_DATE) <
                        ");
            // The +1 day makes the strict upper bound include the whole end day.
            helper.Sql("DATE_END", @"                           TO_DATE(@DATE_END, 'YYYY/MM/DD') + 1");
            // Closes A and joins it on configuration, both colors and dealer, without brand. B
            // counts assigned store rows (ASSIGN_FLAG '1') and splits them by CAR_ASSIGN_TYPE: '0'
            // adds to C and '1' adds to D. A detail with any other type value adds to neither, yet
            // still forms a group.
            helper.Sql(@"                     GROUP BY CAR_CONFIG_ID,
                                                      CAR_COLOR_ID,
                                                      CAR_INCOLOR_ID,
                                                      CS.DLR_ID) A ON TITLE.CAR_CONFIG_ID =
                                                                      A.CAR_CONFIG_ID
                                                                  AND TITLE.CAR_COLOR_ID =
                                                                      A.CAR_COLOR_ID
                                                                  AND TITLE.CAR_INCOLOR_ID =
                                                                      A.CAR_INCOLOR_ID
                                                                  AND TITLE.DLR_ID = A.DLR_ID
                                
                                  LEFT JOIN (
                                            /*2已分配主机厂在库库存*/
                                            SELECT --PD.CAR_BRAND_CODE,
                                             PD.CAR_COLOR_ID,
                                              PD.CAR_INCOLOR_ID,
                                              SUM(CASE PD.CAR_ASSIGN_TYPE
                                                    WHEN '0' THEN
                                                     1
                                                    ELSE
                                                     0
                                                  END) C,
                                              SUM(CASE PD.CAR_ASSIGN_TYPE
                                                    WHEN '1' THEN
                                                     1
                                                    ELSE
                                                     0
                                                  END) D,
                                              CS.DLR_ID,
                                              PD.CAR_CONFIG_ID
                                              FROM T_MDM_DLR_CAR_STORE CS
                                              JOIN T_VE_BU_PUR_ORDER_D PD ON PD.VIN = CS.VIN
                                              JOIN T_VE_BU_PUR_ORDER PO ON PO.PUR_ORDER_ID =
                                                                           PD.PUR_ORDER_ID
                                             WHERE 1 = 1
                                               AND PD.IS_ENABLE = '1'
                                               AND CS.IS_ENABLE = '1'
                                               AND NVL(CS.ASSIGN_FLAG, '0') = '1'
                                                  -- AND PD.CAR_ASSIGN_TYPE = '0' /*在库分配*/ AND PD.CAR_ASSIGN_TYPE = '1' /*在线分配*/
                                               AND EXISTS
                                             (SELECT 1
                                                      FROM T_VE_DB_ZONE_USER_SET T
                                                     WHERE T.USER_ID = '" + EscapeSqlText(dicParam["USER_ID"].ToString()) + @"'
                                                       AND T.CAR_BRAND_CODE IN (" + (string.IsNullOrEmpty(dicParam.SafeGet("CAR_BRAND_CODE_LIST")) ? "'1'" : ToSqlTextList(dicParam["CAR_BRAND_CODE_LIST"])) + @")
                                                       AND T.AREA_ID = NVL(CS.AREA_ID, '1')) /*用户区域权限关联*/
                                               AND PD.ASSIGN_DATE >=
                        ");
            // Lower bound on the detail's ASSIGN_DATE, registered under DATE_BEG.
            helper.Sql("DATE_BEG", @"                           TO_DATE(@DATE_BEG, 'YYYY/MM/DD')");
            // Opens the ASSIGN_DATE upper bound. Its right-hand side follows under DATE_END.
            helper.Sql(@"                       AND PD.ASSIGN_DATE <
                        ");
            // The end bound includes the whole end day through the +1 day.
            helper.Sql("DATE_END", @"                           TO_DATE(@DATE_END, 'YYYY/MM/DD') + 1");
            // Closes B, joins it on the four keys, and adds the configuration and color views by
            // inner join. Only combinations with a positive total are kept. UNPIVOT then emits C1
            // to C4 as four rows each, zero counts included.
            helper.Sql(@"                     GROUP BY PD.CAR_COLOR_ID,
                                                       CS.DLR_ID,
                                                       PD.CAR_INCOLOR_ID,
                                                       PD.CAR_CONFIG_ID) B ON TITLE.CAR_CONFIG_ID =
                                                                              B.CAR_CONFIG_ID
                                                                          AND TITLE.CAR_COLOR_ID =
                                                                              B.CAR_COLOR_ID
                                                                          AND TITLE.CAR_INCOLOR_ID =
                                                                              B.CAR_INCOLOR_ID
                                                                          AND TITLE.DLR_ID =
                                                                              B.DLR_ID
                                  JOIN V_VE_BASE_CARTYPECONFIG CI ON CI.CAR_CONFIG_ID =
                                                                     TITLE.CAR_CONFIG_ID
                                  JOIN V_VE_BASE_CARTYPECONFIGCOLOR CC ON CC.CAR_CONFIG_ID =
                                                                          TITLE.CAR_CONFIG_ID
                                                                      AND CC.CAR_COLOR_ID =
                                                                          TITLE.CAR_COLOR_ID
                                                                      AND CC.CAR_INCOLOR_ID =
                                                                          TITLE.CAR_INCOLOR_ID
                                 WHERE NVL(A.C, 0) + NVL(B.C, 0) + NVL(A.D, 0) + NVL(B.D, 0) > 0) TM UNPIVOT(CS FOR T IN (C1, C2, C3, C4))
                         WHERE 1 = 1
                        ");

            // Applies the brand filter again after the unpivot. It repeats the VP narrowing done
            // under the same key.
            helper.Sql("CAR_BRAND_CODE", "   AND CAR_BRAND_CODE = @CAR_BRAND_CODE");

            // The dictionary fills the VP filter placeholders and the date bounds.
            return helper.Query(dicParam);
        }

        /// <summary>
        /// 报表查询按车辆下线时间展示
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public DataTable QueryReportByDay(IDictionary<string, string> dicParam)
        {
            // Daily report. TITLE is the Cartesian product of product combinations, built as in
            // QueryReportNotByDay, with a generated list of MM-DD labels for each calendar day
            // from DATE_BEG to DATE_END. Subquery C totals unassigned cars per combination, dealer
            // and day, and D totals assigned cars. Only C3 and C4 are unpivoted, so each surviving
            // combination-day yields one unassigned row and one assigned row, with the day in
            // COLUMN2.
            var helper = new SqlQueryParser();
            // DATE_BEG and DATE_END are read through the indexer and inlined into the calendar
            // SQL. CONNECT BY emits LEVEL 1 through (end − begin + 1). If end is two days after
            // begin, levels 1, 2 and 3 label begin, begin+1 and begin+2. The comma before DAY has
            // no join condition, so each combination gets each day. Store rows receive the same
            // MM-DD format from NVL(DC.OFFLINE_DATE, CS.OFFLINE_PER_DATE).
            helper.Sql(@"SELECT *
                          FROM (SELECT F_MDM_GET_CARBRAND_BY_CODE(CAR_BRAND_CODE) CAR_BRAND_CN,
                                       CAR_SERIES_CNCODE, CAR_BRAND_CODE,
                               BASE_CAR_SERIES_CNCODE,
                               SMALL_CAR_TYPE_CODE,
                               CAR_CONFIG_CODE,
                               CAR_COLOR_NAMECODE,
                               CAR_INCOLOR_NAMECODE,
                                       S AS SUM,
                                       DAY AS COLUMN2,
                                       DECODE(T,
                                              'C1',
                                              '未分配',
                                              'C2',
                                              '已分配',
                                              'C3',
                                              '未分配',
                                              'C4',
                                              '已分配') COLUMN3,
                                       CS COLUMN4, CAR_CONFIG_ID, CAR_COLOR_ID, CAR_INCOLOR_ID
                                  FROM (SELECT TITLE.CAR_BRAND_CODE,
                                               TITLE.CAR_CONFIG_ID,
                                               TITLE.CAR_COLOR_ID,
                                               TITLE.CAR_INCOLOR_ID,
                                               TITLE.DAY,
                                               NVL(C.C, 0) C3,
                                               NVL(D.C, 0) C4,
                                               CI.BASE_CAR_SERIES_CNCODE,
                                               CI.CAR_CONFIG_CODE,
                                               CI.CAR_SERIES_CNCODE,
                                               CI.SMALL_CAR_TYPE_CODE,
                                               CC.CAR_COLOR_NAMECODE,
                                               CC.CAR_INCOLOR_NAMECODE,
                                               TITLE.DLR_ID,
                                               NVL(C.C, 0) + NVL(D.C, 0) S
                                          FROM (SELECT *
                                                  FROM (SELECT VP.CAR_CONFIG_ID， VP.CAR_COLOR_ID,
                                                               VP.CAR_BRAND_CODE,
                                                               VP.CAR_INCOLOR_ID,
                                                               VP.DLR_ID
                                                          FROM V_VE_PRODUCE VP
                                                         WHERE VP.IS_ENABLE = '1'
                                                           AND VP.DLR_ID IN
                                                               (SELECT DLR_ID
                                                                  FROM CYVATRA.V_CYVATRA_ORG_BRAND_RELATION T
                                                                 WHERE T.ORG_TYPE = '1'
                                                                   AND T.CAR_BRAND_CODE =
                                                                       VP.CAR_BRAND_CODE)
                                                         GROUP BY VP.CAR_CONFIG_ID， VP.CAR_COLOR_ID,
                                                                  VP.CAR_BRAND_CODE,
                                                                  VP.CAR_INCOLOR_ID,
                                                                  VP.DLR_ID) T,
                                                       (SELECT to_char(TO_DATE('" + EscapeSqlText(dicParam["DATE_BEG"]) + @"', 'YYYY/MM/DD') + LEVEL -1,'MM-DD') AS DAY
                                  FROM DUAL
                                CONNECT BY LEVEL <= TO_DATE('" + EscapeSqlText(dicParam["DATE_END"]) + @"', 'YYYY/MM/DD')-TO_DATE('" + EscapeSqlText(dicParam["DATE_BEG"]) + @"', 'YYYY/MM/DD') + 1 ) DAY) TITLE
                                          LEFT JOIN (
                                                    /*未分配*/
                                                    SELECT CAR_BRAND_CODE,
                                                            CAR_CONFIG_ID,
                                                            CAR_COLOR_ID,
                                                            CAR_INCOLOR_ID,
                                                            DLR_ID,
                                                            DAY,
                                                            SUM(C) C
                                                      FROM (
                                                             /*未分配主机厂在库库存*/
                                                             SELECT DC.CAR_BRAND_CODE,
                                                                     DC.CAR_CONFIG_ID,
                                                                     DC.CAR_COLOR_ID,
                                                                     CS.DLR_ID,
                                                                     DC.CAR_INCOLOR_ID,
                                                                     TO_CHAR(NVL(DC.OFFLINE_DATE,
                                                                                 CS.OFFLINE_PER_DATE),
                                                                             'MM-DD') DAY,
                                                                     COUNT(CS.VIN) C
                                                               FROM T_MDM_DLR_CAR_STORE CS
                                                               JOIN T_MDM_DLR_CAR DC ON DC.VIN = CS.VIN
                                                              WHERE 1 = 1
                                                                AND CS.MOVE_STATE = 'HS001'
                                                                AND CS.IF_ONLINE = '0'
                                                                AND NVL(CS.ASSIGN_FLAG, '0') = '0'");

            // USER_ID is required here too. A null or empty value throws before the first branch's
            // area filter is added.
            if (!string.IsNullOrEmpty(dicParam.SafeGet("USER_ID")))
            {
                // Restricts the unassigned in-stock branch to the user's zone areas for the listed
                // brands. A null area_id counts as '1'.
                helper.Sql(string.Format(@"   and nvl(CS.area_id,'1') in (select area_id from 
     t_ve_db_zone_user_set t where t.user_id='{0}' and t.car_brand_code  in ({1})) /*用户区域权限关联*/", EscapeSqlText(dicParam["USER_ID"]), ToSqlTextList(dicParam["CAR_BRAND_CODE_LIST"])));
            }
            else
            {
                // The message reports that USER_ID was missing. Query never runs with a partial
                // statement.
                throw new DataAccessException("USER_ID没有传入！");
            }


            // The window uses the same NVL offline-date expression that produces this branch's DAY
            // label.
            helper.Sql("DATE_BEG", "           AND nvl(DC.OFFLINE_DATE, cs.OFFLINE_PER_DATE) >= TO_DATE(@DATE_BEG, 'YYYY/MM/DD')");
            // The end day is included through the +1 day and the strict comparison.
            helper.Sql("DATE_END", "           AND nvl(DC.OFFLINE_DATE, cs.OFFLINE_PER_DATE) < TO_DATE(@DATE_END, 'YYYY/MM/DD') + 1");
            // UNION ALL keeps both branches' rows, even identical ones. The outer GROUP BY with
            // SUM(C) then adds in-stock and online counts for the same key and day, so 2 in-stock
            // plus 1 online on one day gives C = 3. The online branch repeats the filters with
            // IF_ONLINE '1'.
            helper.Sql(@"                                       GROUP BY DC.CAR_BRAND_CODE,
                                                                        DC.CAR_CONFIG_ID,
                                                                        DC.CAR_COLOR_ID,
                                                                        CS.DLR_ID,
                                                                        DC.CAR_INCOLOR_ID,
                                                                        TO_CHAR(NVL(DC.OFFLINE_DATE,
                                                                                    CS.OFFLINE_PER_DATE),
                                                                                'MM-DD')
                                                             UNION ALL
                                                             /*未分配主机厂在线库存*/
                                                             SELECT DC.CAR_BRAND_CODE,
                                                                    DC.CAR_CONFIG_ID,
                                                                    DC.CAR_COLOR_ID,
                                                                    CS.DLR_ID,
                                                                    DC.CAR_INCOLOR_ID,
                                                                    TO_CHAR(NVL(DC.OFFLINE_DATE,
                                                                                CS.OFFLINE_PER_DATE),
                                                                            'MM-DD') DAY,
                                                                    COUNT(CS.VIN) C
                                                               FROM T_MDM_DLR_CAR_STORE CS
                                                               JOIN T_MDM_DLR_CAR DC ON DC.VIN = CS.VIN
                                                              WHERE 1 = 1
                                                                AND CS.MOVE_STATE = 'HS001'
                                                                AND CS.IF_ONLINE = '1'
                                                                AND NVL(CS.ASSIGN_FLAG, '0') = '0'");

            // The repeated guard before the online branch cannot throw once the first one has
            // passed.
            if (!string.IsNullOrEmpty(dicParam.SafeGet("USER_ID")))
            {
                // The same user-area restriction for the unassigned online branch.
                helper.Sql(string.Format(@"   and nvl(CS.area_id,'1') in (select area_id from 
        t_ve_db_zone_user_set t where t.user_id='{0}' and t.car_brand_code  in ({1})) /*用户区域权限关联*/", EscapeSqlText(dicParam["USER_ID"]), ToSqlTextList(dicParam["CAR_BRAND_CODE_LIST"])));
            }
            else
            {
                // Not reachable after the first USER_ID check succeeds.
                throw new DataAccessException("USER_ID没有传入！");
            }
            // The unassigned online branch is windowed on the store's OFFLINE_PER_DATE.
            helper.Sql("DATE_BEG", "           AND CS.OFFLINE_PER_DATE >= TO_DATE(@DATE_BEG, 'YYYY/MM/DD')");
            // The end day is included through the +1 day.
            helper.Sql("DATE_END", "           AND CS.OFFLINE_PER_DATE < TO_DATE(@DATE_END, 'YYYY/MM/DD') + 1");
            // Closes C and joins it to TITLE on the key and on DAY, so counts land only on
            // matching calendar labels. D starts with assigned in-stock cars (type '0',
            // ASSIGN_FLAG '1'), labelled by the MM-DD of ASSIGN_DATE.
            helper.Sql(@"                                       GROUP BY DC.CAR_BRAND_CODE,
                                                                       DC.CAR_CONFIG_ID,
                                                                       DC.CAR_COLOR_ID,
                                                                       CS.DLR_ID,
                                                                       DC.CAR_INCOLOR_ID,
                                                                       TO_CHAR(NVL(DC.OFFLINE_DATE,
                                                                                   CS.OFFLINE_PER_DATE),
                                                                               'MM-DD')) T
                                                     GROUP BY CAR_BRAND_CODE,
                                                               CAR_CONFIG_ID,
                                                               CAR_COLOR_ID,
                                                               CAR_INCOLOR_ID,
                                                               DLR_ID,
                                                               DAY) C ON TITLE.CAR_BRAND_CODE =
                                                                         C.CAR_BRAND_CODE
                                                                     AND TITLE.CAR_CONFIG_ID =
                                                                         C.CAR_CONFIG_ID
                                                                     AND TITLE.CAR_COLOR_ID =
                                                                         C.CAR_COLOR_ID
                                                                     AND TITLE.DLR_ID = C.DLR_ID
                                                                     AND TITLE.CAR_INCOLOR_ID =
                                                                         C.CAR_INCOLOR_ID
                                                                     AND TITLE.DAY = C.DAY
                                          LEFT JOIN (SELECT CAR_BRAND_CODE,
                                                           CAR_CONFIG_ID,
                                                           CAR_COLOR_ID,
                                                           CAR_INCOLOR_ID,
                                                           DLR_ID,
                                                           DAY,
                                                           SUM(C) C
                                                      FROM (
                                                            /*已分配主机厂在库库存*/
                                                            SELECT PD.CAR_BRAND_CODE,
                                                                    PD.CAR_COLOR_ID,
                                                                    PD.CAR_INCOLOR_ID,
                                                                    CS.DLR_ID,
                                                                    PD.CAR_CONFIG_ID,
                                                                    TO_CHAR(PD.ASSIGN_DATE, 'MM-DD') DAY,
                                                                    COUNT(CS.VIN) C
                                                              FROM T_MDM_DLR_CAR_STORE CS
                                                              JOIN T_VE_BU_PUR_ORDER_D PD ON PD.VIN =
                                                                                             CS.VIN
                                                              JOIN T_VE_BU_PUR_ORDER PO ON PO.PUR_ORDER_ID =
                                                                                           PD.PUR_ORDER_ID
                                                             WHERE 1 = 1
                                                               AND PD.IS_ENABLE = '1'
                                                               AND CS.IS_ENABLE = '1'
                                                               AND PD.CAR_ASSIGN_TYPE = '0' /*在库分配*/
                                                               AND NVL(CS.ASSIGN_FLAG, '0') = '1'");

            // The repeated guard before the assigned in-stock branch's filter.
            if (!string.IsNullOrEmpty(dicParam.SafeGet("USER_ID")))
            {
                // The same user-area restriction for assigned in-stock store rows.
                helper.Sql(string.Format(@"   and nvl(CS.area_id,'1') in (select area_id from 
        t_ve_db_zone_user_set t where t.user_id='{0}' and t.car_brand_code  in ({1})) /*用户区域权限关联*/", EscapeSqlText(dicParam["USER_ID"]), ToSqlTextList(dicParam["CAR_BRAND_CODE_LIST"])));
            }
            else
            {
                // Not reachable after the first USER_ID check succeeds.
                throw new DataAccessException("USER_ID没有传入！");
            }
            // Assigned rows are windowed on ASSIGN_DATE, the same date that gives their DAY label.
            helper.Sql("DATE_BEG", "           AND PD.ASSIGN_DATE >= TO_DATE(@DATE_BEG, 'YYYY/MM/DD')");
            // The end day is included through the +1 day.
            helper.Sql("DATE_END", "           AND PD.ASSIGN_DATE < TO_DATE(@DATE_END, 'YYYY/MM/DD') + 1");
            // UNION ALL adds the assigned online branch (type '1'). D's outer GROUP BY sums both
            // branches per key and day, the same way as for C.
            helper.Sql(@"                                       GROUP BY PD.CAR_BRAND_CODE,
                                                                       PD.CAR_COLOR_ID,
                                                                       PD.CAR_INCOLOR_ID,
                                                                       CS.DLR_ID,
                                                                       PD.CAR_CONFIG_ID,
                                                                       TO_CHAR(PD.ASSIGN_DATE, 'MM-DD')
                                                            UNION ALL
                                                            /*已分配主机厂在线库存*/
                                                            SELECT PD.CAR_BRAND_CODE,
                                                                   PD.CAR_COLOR_ID,
                                                                   PD.CAR_INCOLOR_ID,
                                                                   CS.DLR_ID,
                                                                   PD.CAR_CONFIG_ID,
                                                                   TO_CHAR(PD.ASSIGN_DATE, 'MM-DD') DAY,
                                                                   COUNT(CS.VIN) C
                                                              FROM T_MDM_DLR_CAR_STORE CS
                                                              JOIN T_VE_BU_PUR_ORDER_D PD ON PD.VIN =
                                                                                             CS.VIN
                                                              JOIN T_VE_BU_PUR_ORDER PO ON PO.PUR_ORDER_ID =
                                                                                           PD.PUR_ORDER_ID
                                                             WHERE 1 = 1
                                                               AND PD.IS_ENABLE = '1'
                                                               AND CS.IS_ENABLE = '1'
                                                               AND PD.CAR_ASSIGN_TYPE = '1' /*在线分配*/
                                                               AND NVL(CS.ASSIGN_FLAG, '0') = '1'");

            // The repeated guard before the assigned online branch's filter.
            if (!string.IsNullOrEmpty(dicParam.SafeGet("USER_ID")))
            {
                // The same user-area restriction for assigned online store rows.
                helper.Sql(string.Format(@"   and nvl(CS.area_id,'1') in (select area_id from 
        t_ve_db_zone_user_set t where t.user_id='{0}' and t.car_brand_code  in ({1})) /*用户区域权限关联*/", EscapeSqlText(dicParam["USER_ID"]), ToSqlTextList(dicParam["CAR_BRAND_CODE_LIST"])));
            }
            else
            {
                // Not reachable after the first USER_ID check succeeds.
                throw new DataAccessException("USER_ID没有传入！");
            }
            // ASSIGN_DATE lower bound for the assigned online branch.
            helper.Sql("DATE_BEG", "           AND PD.ASSIGN_DATE >= TO_DATE(@DATE_BEG, 'YYYY/MM/DD')");
            // The end day is included through the +1 day.
            helper.Sql("DATE_END", "           AND PD.ASSIGN_DATE < TO_DATE(@DATE_END, 'YYYY/MM/DD') + 1");
            // Closes D and joins the views, then keeps combination-days with a positive total.
            // UNPIVOT of C3 and C4 gives two rows each, so C=3 and D=0 yields COLUMN4 values 3 and
            // 0 with SUM 3. The result MM is inner joined to V_VE_BASE_CARTYPECONFIG for sort
            // keys, and WHERE 1=1 lets the optional filters start with AND.
            helper.Sql(@"                                       GROUP BY PD.CAR_BRAND_CODE,
                                                                      PD.CAR_COLOR_ID,
                                                                      PD.CAR_INCOLOR_ID,
                                                                      CS.DLR_ID,
                                                                      PD.CAR_CONFIG_ID,
                                                                      TO_CHAR(PD.ASSIGN_DATE, 'MM-DD')) T
                                                     GROUP BY CAR_BRAND_CODE,
                                                              CAR_CONFIG_ID,
                                                              CAR_COLOR_ID,
                                                              CAR_INCOLOR_ID,
                                                              DLR_ID,
                                                              DAY) D ON TITLE.CAR_BRAND_CODE =
                                                                        D.CAR_BRAND_CODE
                                                                    AND TITLE.CAR_CONFIG_ID =
                                                                        D.CAR_CONFIG_ID
                                                                    AND TITLE.CAR_COLOR_ID =
                                                                        D.CAR_COLOR_ID
                                                                    AND TITLE.DLR_ID = D.DLR_ID
                                                                    AND TITLE.CAR_INCOLOR_ID =
                                                                        D.CAR_INCOLOR_ID
                                                                    AND TITLE.DAY = D.DAY
                                          JOIN V_VE_BASE_CARTYPECONFIG CI ON CI.CAR_CONFIG_ID =
                                                                             TITLE.CAR_CONFIG_ID
                                          JOIN V_VE_BASE_CARTYPECONFIGCOLOR CC ON CC.CAR_CONFIG_ID =
                                                                                  TITLE.CAR_CONFIG_ID
                                                                              AND CC.CAR_COLOR_ID =
                                                                                  TITLE.CAR_COLOR_ID
                                                                              AND CC.CAR_INCOLOR_ID =
                                                                                  TITLE.CAR_INCOLOR_ID
                                         WHERE NVL(C.C, 0) + NVL(D.C, 0) > 0
                                        
                                        ) TM UNPIVOT(CS FOR T IN (C3, C4))) MM INNER JOIN V_VE_BASE_CARTYPECONFIG V ON V.CAR_BRAND_CN=MM.CAR_BRAND_CN AND V.CAR_CONFIG_CODE=MM.CAR_CONFIG_CODE
                    WHERE 1=1 ");
            // Each optional filter on MM is appended whenever its key exists in dicParam.
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST"))
            {
                // The configuration list is expanded to quoted literals by ToSqlTextList.
                helper.Sql(@"AND MM.CAR_CONFIG_ID IN (" + ToSqlTextList(dicParam.SafeGet("CAR_CONFIG_ID_LIST")) + ")");
            }
            // CAR_BRAND_CODE is expanded as a list here, so "A,B" matches either brand. The other
            // reports bind this key as a single @CAR_BRAND_CODE value.
            if (dicParam.ContainsKey("CAR_BRAND_CODE"))
            {
                // Filters on MM.CAR_BRAND_CODE, which this report exposes alongside the brand
                // name.
                helper.Sql(@"AND MM.CAR_BRAND_CODE IN (" + ToSqlTextList(dicParam.SafeGet("CAR_BRAND_CODE")) + ")");
            }
            // The exterior color list filter on MM.
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST"))
            {
                // Expanded by ToSqlTextList in the same way.
                helper.Sql(@" AND MM.CAR_COLOR_ID IN (" + ToSqlTextList(dicParam.SafeGet("CAR_COLOR_ID_LIST")) + ")");
            }
            // The interior color list filter on MM.
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST"))
            {
                // Expanded by ToSqlTextList in the same way.
                helper.Sql(@"  AND MM.CAR_INCOLOR_ID IN (" + ToSqlTextList(dicParam.SafeGet("CAR_INCOLOR_ID_LIST")) + ")");
            }
            // The order keys do not include DAY or the labels, so rows that tie on them have no
            // defined relative order.
            helper.Sql(@" ORDER BY V.CAR_BRAND_CN, V.CAR_SERIES_ORDER_NO, V.BASE_SERIES_ORDER_NO, V.CAR_CONFIG_ORDER_NO");

            // The dictionary supplies @DATE_BEG and @DATE_END for the keyed fragments. The
            // calendar already inlined the same two values.
            return helper.Query(dicParam);
        }

        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        /// <param name="value">值</param>
        /// <returns></returns>
        private static string EscapeSqlText(string value)
        {
            // Doubles every single quote so the value can sit inside a '...' SQL literal, so O'K
            // becomes O''K. A null input returns null, which string.Format and + concatenation
            // render as empty text.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 将逗号分隔的值列表转为SQL字符串常量列表
        /// </summary>
        /// <param name="value">值列表</param>
        /// <returns></returns>
        private static string ToSqlTextList(string value)
        {
            // A null or empty input is returned unchanged, and no quotes are added.
            if (string.IsNullOrEmpty(value))
            {
                // The caller gets back exactly what it passed, either null or an empty string.
                return value;
            }
            // Commas always separate items, even inside quotes, so "'a,b'" splits into "'a" and
            // "b'".
            var items = value.Split(',');
            // Each item is rewritten in place, so the array keeps its length and order.
            for (int i = 0; i < items.Length; i++)
            {
                // Trimming makes " A" and "A" produce the same literal.
                var item = items[i].Trim();
                // An item already wrapped in single quotes is unwrapped and its doubled quotes
                // restored, so it is not quoted twice. For example, 'O''K' becomes O'K before
                // being re-escaped. A lone ' is shorter than 2 and is not unwrapped.
                if (item.Length >= 2 && item[0] == '\'' && item[item.Length - 1] == '\'')
                {
                    // Substring drops the first and last characters. For the item '' this gives an
                    // empty value.
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                // Each item is escaped and wrapped, so A becomes 'A', O'K becomes 'O''K', and a
                // lone ' becomes ''''.
                items[i] = "'" + EscapeSqlText(item) + "'";
            }
            // Items are joined with commas and no spaces, so "A, 'B'" returns 'A','B'. An empty
            // item from ",," becomes ''.
            return string.Join(",", items);
        }

    }
}
