/*
 * Builds Oracle report queries over H4 stock-ins of cars on purchase order lines, measuring how
 * long each car has stayed against the WARN_DAY and EXTEND_DAY set per dealer and warehouse. The
 * public methods come in three pairs, for detail rows, counts per warehouse and counts per dealer;
 * in each pair one method pages its result through SqlQueryParser.QueryPage and the "All" method
 * returns every row as a DataTable through Query for export. Each method creates its own
 * SqlQueryParser, appends fixed SQL, then appends optional conditions taken from dicParam in the
 * order the text needs, because later fragments close subqueries, start UNION ALL branches or end
 * with ORDER BY. Two private helpers turn comma-separated ids into quoted IN lists, while
 * user-based dealer limits come from DCommonRule.QueryUserDealer and StringHelper. The class has
 * no fields, so nothing is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;
using System.Collections;

namespace EVRILIO.DataAccess.Vehicle.BaseData.OcfRule
{
    /// <summary>
    /// DF,DLC积压车超期预警统计表
    /// </summary>
    public class DDFDLCOverTimeWarning
    {
        /// <summary>
        /// 将逗号分隔的值转换为带引号的IN列表
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToSqlInList(string value)
        {
            // Each comma-separated item becomes one quoted SQL literal. For example, the input A,
            // 'B',C'D gives 'A','B','C''D'.
            List<string> items = new List<string>();
            // Split is called without options, so empty items are kept: A,,B gives 'A','','B', and
            // a trailing comma in A,B, adds a final ''. A null value would throw here, which is
            // why the callers in this class test IsNullOrEmpty before calling.
            foreach (string item in value.Split(','))
            {
                // Whitespace is removed first and then every leading and trailing single quote.
                // This lets callers pass values that are already quoted without producing doubled
                // outer quotes.
                string trimmed = item.Trim().Trim('\'');
                // Any quote left inside the value is doubled so that it stays part of the literal.
                // For example, C'D becomes 'C''D'.
                items.Add("'" + trimmed.Replace("'", "''") + "'");
            }
            // The items keep their input order, and duplicates are kept as well. An empty input
            // still yields one item, the empty literal, because Split returns one element for it.
            return string.Join(",", items.ToArray());
        }

        /// <summary>
        /// 将逗号分隔的值按批次转换为用OR连接的IN条件
        /// </summary>
        /// <param name="value"></param>
        /// <param name="column"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        private static string ToSqlInCondition(string value, string column, int size)
        {
            // Values are split on bare commas. Trimming and quoting are left to ToSqlInList, which
            // handles each batch.
            string[] values = value.Split(',');
            // groups gets one "column IN (...)" text per batch. For example, A,B,C with column
            // S.DLR_ID and size 2 gives S.DLR_ID IN ('A','B') and S.DLR_ID IN ('C'), and the
            // method returns    AND (S.DLR_ID IN ('A','B') OR S.DLR_ID IN ('C')). size must be at
            // least 1, because the loop advances by size.
            List<string> groups = new List<string>();
            // Values are taken in runs of at most size per IN list. For example, 1300 ids with
            // size 600 give three lists of 600, 600 and 100.
            for (int i = 0; i < values.Length; i += size)
            {
                // The last batch holds only the values that remain, so string.Join never reads
                // past the end of the array.
                int count = Math.Min(size, values.Length - i);
                // The batch is joined back into one string so that ToSqlInList can quote each
                // value in it.
                groups.Add(column + " IN (" + ToSqlInList(string.Join(",", values, i, count)) + ")");
            }
            // The batches are joined with OR and wrapped in one pair of parentheses. This keeps
            // them as a single condition next to the surrounding ANDs. The result starts with AND,
            // so it can only be appended after an existing WHERE.
            return "   AND (" + string.Join(" OR ", groups.ToArray()) + ")";
        }

        /// <summary>
        /// 查询DF,DLC积压车超期预警统计表明细
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDFDLCOverTimeWarningDetail(IDictionary<string, string> dicParam)
        {
            // Builds the paged detail list of H4 stock-ins that are held past, or close to, their
            // allowed storage period. Each filter is added only when its parameter is present.
            SqlQueryParser parser = new SqlQueryParser();
            // EXCEEDDAY is the number of days past the allowed period, measured up to the
            // out-confirm date or up to today if there is none. It never goes below zero. For
            // example, a car stocked in on day 0 with EXTEND_DAY 30 gives EXCEEDDAY 10 on day 40
            // and LEFTDAY 0. On day 25 it gives EXCEEDDAY 0 and LEFTDAY 5. PStoreDate is the
            // stock-in day plus EXTEND_DAY. The outer AA wrapper lets the ORDER BY and the
            // optional UNION ALL branch close together.
            parser.Sql(@"SELECT AA.*
                      FROM (SELECT G.CAR_BRAND_CODE,
                                   G.CAR_BRAND_CN,
                                   G.BIG_AREA_NAME,
                                   G.SMALL_AREA_NAME,
                                   G.PROVINCE_NAME,
                                   G.CITY_NAME,
                                   G.DLR_ID,
                                   G.DLR_SHORT_NAME,
                                   H.CAR_HOUSE_NAME,
                                   M.PUR_ORDER_CODE,
                                   D.PUR_ORDER_D_CODE,
                                   D.VIN,
                                   P.SMALL_CAR_TYPE_CN,
                                   P.CAR_CONFIG_CODE,
                                   P.CAR_CONFIG_ID,
                                   P.CAR_COLOR_ID,
                                   P.CAR_COLOR_NAME,
                                   P.CAR_INCOLOR_ID,
                                   P.CAR_INCOLOR_NAME,
                                   (CASE
                                     WHEN (TRUNC(NVL(D.OUT_CONFIRIM_DATE, SYSDATE)) -
                                          TRUNC(MM.CREATED_DATE) - S.EXTEND_DAY >= 0) THEN
                                      TRUNC(NVL(D.OUT_CONFIRIM_DATE, SYSDATE)) -
                                      TRUNC(MM.CREATED_DATE) - S.EXTEND_DAY
                                     ELSE
                                      0
                                   END) AS EXCEEDDAY,
                                   (CASE
                                     WHEN (S.EXTEND_DAY - (TRUNC(NVL(D.OUT_CONFIRIM_DATE, SYSDATE)) -
                                          TRUNC(MM.CREATED_DATE)) > 0) THEN
                                      S.EXTEND_DAY - (TRUNC(NVL(D.OUT_CONFIRIM_DATE, SYSDATE)) -
                                      TRUNC(MM.CREATED_DATE))
                                     ELSE
                                      0
                                   END) AS LEFTDAY,
                                   decode(D.OUT_CONFIRIM_DATE,'','否','是') IS_CONFIRM,
                                    TO_CHAR(MM.CREATED_DATE,'YYYY-MM-DD HH24:MI:SS') AS FIRST_TRUN_IN_STOCK_TIME,
                                   TRUNC(MM.CREATED_DATE)+S.EXTEND_DAY  as PStoreDate,
                                   to_char(D.ASSIGN_DATE,'YYYY-MM-DD HH24:MI:SS') AS ASSIGN_DATE,
                                   TO_CHAR(D.OUT_CONFIRIM_DATE,'YYYY-MM-DD HH24:MI:SS') AS OUT_CONFIRIM_DATE,
                                   (MM.CREATED_DATE + S.EXTEND_DAY) AS EXCEEDDATE
                          FROM T_VE_BU_PUR_ORDER M,
                               T_VE_BU_PUR_ORDER_D D,
                               T_VE_BU_IN_STORE_ORDER MM,
                                T_VE_BU_IN_STORE_ORDER_D DD,
                               T_VE_DB_CAR_STOCK_HOUSE H,
                               V_VE_BASE_CARTYPECONFIGCOLOR P,
                               V_CYVATRA_DLR_ORG_VE G,
                               T_VE_DB_DLC_EXTEND_WARN S
                         WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                           AND M.PURCHASE_ORDER_TYPE_ID IN ('1', '2', '7', '8', '9')
                           AND M.CASH_TYPE_ID = '3'
                           AND  DD.INSTOCK_TYPE = 'H4' 
                          --- AND D.PUR_STATUS IN ('600', '700', '910')
                           AND MM.IN_STORE_ID = DD.IN_STORE_ID
                           AND DD.CAR_STOCK_HOUSE_ID = H.CAR_STOCK_HOUSE_ID
                           AND S.STOCK_HOUSE_ID = H.CAR_STOCK_HOUSE_ID
                           AND G.DLR_ID = M.DLR_ID
                           AND D.CAR_CONFIG_ID = P.CAR_CONFIG_ID
                           AND D.CAR_COLOR_ID = P.CAR_COLOR_ID
                           AND D.CAR_INCOLOR_ID = P.CAR_INCOLOR_ID
                           AND S.DLR_ID = M.DLR_ID
                           AND P.IS_ENABLE = '1'
                           AND S.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1'
                           AND H.IS_ENABLE = '1'
                           AND DD.IS_ENABLE = '1'
                           AND TRUNC(MM.CREATED_DATE) <= TRUNC(SYSDATE)
                           AND TRUNC(MM.CREATED_DATE) >= TRUNC(D.ASSIGN_DATE)
                           AND D.VIN = DD.VIN");
            // Added only when CAR_BRAND_CODE is supplied, and bound as a parameter.
            parser.Sql("CAR_BRAND_CODE", @"   AND S.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.General);
            // An explicit dealer list takes priority. Otherwise the rows are limited to the
            // dealers linked to USER_ID.
            string dlrFilter;
            // ContainsKey comes first because reading a missing key through the IDictionary
            // indexer throws KeyNotFoundException. A DLR_ID that is present but empty takes the
            // user lookup below, the same as a missing one.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // All the given ids go into one IN list with no batching, so DLR_ID 1,2,3 becomes
                // AND S.DLR_ID IN ('1','2','3').
                dlrFilter = @"   AND S.DLR_ID IN (" + ToSqlInList(dicParam["DLR_ID"]) + ")";
            }
            else
            {
                // Only USER_ID is passed on for the dealer lookup. This path requires dicParam to
                // contain USER_ID, or the indexer throws.
                IDictionary<string, string> dicParam1 = new Dictionary<string, string>();
                //获取经销商
                dicParam1["USER_ID"] = dicParam["USER_ID"];
                // A new DCommonRule is made for each call, since the class holds no instance of
                // it.
                DCommonRule dcomm = new DCommonRule();
                // The returned dealer string goes unchanged into
                // StringHelper.GetQueryConditionUseOr, together with the column name S.DLR_ID.
                string _DLR_ID = dcomm.QueryUserDealer(dicParam1);
                // The dealer ids of the user are written in batches of 600 per IN list, joined
                // with OR.
                dlrFilter = StringHelper.GetQueryConditionUseOr(_DLR_ID, "S.DLR_ID", 600);
            }
            // The dealer condition is appended on both paths. It is kept in dlrFilter instead of
            // being written inline, so that the UNION ALL branch further down can append the same
            // text without a second lookup.
            parser.Sql(dlrFilter);
            // VIN is matched with LIKE, using the wildcard placement that PercentSignStyle.At
            // selects.
            parser.Like("VIN", @"   AND D.VIN LIKE @VIN", PercentSignStyle.At);
            // Each id filter accepts a comma-separated list, which ToSqlInList quotes.
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID"]))
            {
                // DD is the stock-in line, so this limits the rows by the warehouse the car was
                // stocked into. H and S are joined on that same warehouse id, so their rows narrow
                // with it.
                parser.Sql(@"   AND DD.CAR_STOCK_HOUSE_ID IN (" + ToSqlInList(dicParam["CAR_STOCK_HOUSE_ID"]) + ")");
            }
            // Matched on the order line D. P is joined on the same id, so the configuration code
            // shown in each row follows this filter.
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                // The values are written into the SQL text, not bound, which is why ToSqlInList
                // doubles any quote inside an id.
                parser.Sql(@"   AND D.CAR_CONFIG_ID IN (" + ToSqlInList(dicParam["CAR_CONFIG_ID"]) + ")");
            }
            // CAR_COLOR_ID limits the exterior colour of the order line. A key that is present but
            // empty adds no condition, as with the other id lists.
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                // P is joined on the colour id as well, so the colour name in the row belongs to
                // the filtered id.
                parser.Sql(@"   AND D.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_ID"]) + ")");
            }
            // CAR_INCOLOR_ID limits the interior colour in the same way.
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                parser.Sql(@"   AND D.CAR_INCOLOR_ID IN (" + ToSqlInList(dicParam["CAR_INCOLOR_ID"]) + ")");
            }
            // Display_method picks the time window: 0 means within the warning range, 1 and 3 mean
            // past EXTEND_DAY, and 4 means closed orders with end cause 5. Any other value adds no
            // time filter.
            if (dicParam.ContainsKey("Display_method"))
            {
                // A Display_method that is present but empty adds no time window, the same as a
                // missing key.
                if (!string.IsNullOrEmpty(dicParam["Display_method"]))
                {
                    // For example, with WARN_DAY 5 and EXTEND_DAY 7, a car stocked in on day 0 is
                    // listed on days 6 and 7 only. Day 5 is not yet after the warning day, and day
                    // 8 is past EXTEND_DAY.
                    if (dicParam["Display_method"] == "0")
                    {
                       // The OR group has its own parentheses so it stays one term of the AND
                       // chain. Without the OR, a row whose WARN_DAY and EXTEND_DAY are both zero
                       // could never pass, because today cannot be after the stock-in day and also
                       // on or before it.
                       parser.Sql(@" 
                           AND ((TRUNC(SYSDATE) > S.WARN_DAY + TRUNC(MM.CREATED_DATE)
                           AND TRUNC(SYSDATE) <= S.EXTEND_DAY + TRUNC(MM.CREATED_DATE))
                           OR (S.WARN_DAY='0' AND S.EXTEND_DAY='0'))
                           ");
                    }
                    // Keeps cars whose stock-in day plus EXTEND_DAY is already behind today. For
                    // example, stock-in on day 0 with EXTEND_DAY 30 qualifies from day 31.
                    if (dicParam["Display_method"] == "1" || dicParam["Display_method"] == "3" )
                    {
                        // Mode 2 is not matched here, so in mode 2 the first SELECT has no age
                        // filter. Mode 3 ends with this filter, while mode 1 also gets the
                        // closed-line branch below.
                        parser.Sql(@"
                          
                           AND TRUNC(SYSDATE) > S.EXTEND_DAY + TRUNC(MM.CREATED_DATE)");
                    }
                    // Mode 4 lists order lines with status Z and end cause 5.
                    if (dicParam["Display_method"] == "4")
	                {
                        // Mode 4 adds no open-status list further down, so status Z with end cause
                        // 5 is the only status rule of the query.
                        parser.Sql(@" AND D.PUR_STATUS IN ('Z')
                                    AND D.END_CAUSE IN ('5')");
	                }
                }
            }
            // START_DATE_P and END_DATE_P filter on the planned store-out date, which is the
            // stock-in day plus EXTEND_DAY. Each condition is added only when its key is present.
            parser.Sql("START_DATE_P", @"   AND (TRUNC(MM.CREATED_DATE) + S.EXTEND_DAY) >= TO_DATE(@START_DATE_P, 'YYYY-MM-DD') ", DbDataType.General);
            // Adding 1 to the end date lets the whole of that day count.
            parser.Sql("END_DATE_P", @"   AND (TRUNC(MM.CREATED_DATE) + S.EXTEND_DAY) <= TO_DATE(@END_DATE_P, 'YYYY-MM-DD') + 1", DbDataType.General);
            // START_DATE and END_DATE filter on the stock-in record date, truncated to the day.
            parser.Sql("START_DATE", @"AND TRUNC(MM.CREATED_DATE) >= TO_DATE(@START_DATE, 'YYYY-MM-DD')",DbDataType.General);
            // The upper bound is exclusive of the next day, so the end day is included completely.
            parser.Sql("END_DATE", @" AND TRUNC(MM.CREATED_DATE) < TO_DATE(@END_DATE, 'YYYY-MM-DD') + 1 ", DbDataType.General);
            // This compares the FIRST_TRUN_IN_STOCK_TIME column of the order line D. It is a
            // different column from the output FIRST_TRUN_IN_STOCK_TIME, which is taken from
            // MM.CREATED_DATE.
            parser.Sql("START_DATE_IN", @"  AND D.FIRST_TRUN_IN_STOCK_TIME >= TO_DATE(@START_DATE_IN, 'YYYY-MM-DD') ", DbDataType.General);
            // The column is compared without TRUNC, so the + 1 is what keeps every time on the end
            // day below the bound, up to midnight of the next day.
            parser.Sql("END_DATE_IN", @" AND D.FIRST_TRUN_IN_STOCK_TIME < TO_DATE(@END_DATE_IN, 'YYYY-MM-DD') + 1", DbDataType.General);
            // Is_Frim 1 keeps the statuses 700, 800, 910 and 990. Any other non-empty value keeps
            // 600. An empty value adds no status filter at all. Mode 4 adds no status filter here.
            bool closedMode = dicParam.ContainsKey("Display_method") && dicParam["Display_method"] == "4";
            // Without the closedMode test, mode 4 would pair PUR_STATUS IN ('Z') with an
            // open-status list, and no line could match both.
            if (dicParam.ContainsKey("Is_Frim") && !closedMode)
            {
                // An empty Is_Frim ends here with no status condition, so the first SELECT then
                // accepts every status.
                if (!string.IsNullOrEmpty(dicParam["Is_Frim"]))
                {
                    if (!string.IsNullOrEmpty(dicParam["Is_Frim"]))
                    {
                        // The comparison is on the exact text, so a value such as " 1" with spaces
                        // does not match and takes the 600 branch.
                        if (dicParam["Is_Frim"].ToString() == "1")
                        {
                            // Is_Frim 1 lists lines in 700, 800, 910 or 990 and leaves out 600.
                            parser.Sql(@"AND D.PUR_STATUS IN ('700', '800', '910', '990')");
                            
                        }
                        else
                        {
                            // Every other non-empty value, including 0, keeps the 600 lines only.
                            parser.Sql(@"AND D.PUR_STATUS='600'");
                        }
                    }
                }
            }
            else if (!closedMode)
            {
                // With no Is_Frim key, every status from both groups is accepted.
                parser.Sql(@"AND D.PUR_STATUS IN ('600','700', '800', '910', '990')");
            }
           
            // Modes 1 and 2 append a second branch for closed lines, with status Z and end cause
            // 5. This branch must come after every condition of the first branch, because it
            // begins a new SELECT inside AA.
            if (dicParam.ContainsKey("Display_method"))
            {
                // An empty Display_method appends no closed-line branch.
                if (!string.IsNullOrEmpty(dicParam["Display_method"]))
                {
                    // Mode 2 reaches only this branch. Its first SELECT gets no age filter, and
                    // the age condition inside is for mode 1 alone, so mode 2 lists open and
                    // closed lines of any age.
                    if (dicParam["Display_method"] == "1" || dicParam["Display_method"] == "2")
	                {
                        // The columns must match the first SELECT in number and order for UNION
                        // ALL to work. This branch has no IS_ENABLE checks.
                        parser.Sql(@"        UNION ALL
                                             SELECT G.CAR_BRAND_CODE,
                                                       G.CAR_BRAND_CN,
                                                       G.BIG_AREA_NAME,
                                                       G.SMALL_AREA_NAME,
                                                       G.PROVINCE_NAME,
                                                       G.CITY_NAME,
                                                       G.DLR_ID,
                                                       G.DLR_SHORT_NAME,
                                                       H.CAR_HOUSE_NAME,
                                                       M.PUR_ORDER_CODE,
                                                       D.PUR_ORDER_D_CODE,
                                                       D.VIN,
                                                       P.SMALL_CAR_TYPE_CN,
                                                       P.CAR_CONFIG_CODE,
                                                       P.CAR_CONFIG_ID,
                                                       P.CAR_COLOR_ID,
                                                       P.CAR_COLOR_NAME,
                                                       P.CAR_INCOLOR_ID,
                                                       P.CAR_INCOLOR_NAME,               
                                                       (CASE
                                                         WHEN (TRUNC(NVL(D.OUT_CONFIRIM_DATE, SYSDATE)) -
                                                              TRUNC(MM.CREATED_DATE) - S.EXTEND_DAY >= 0) THEN
                                                          TRUNC(NVL(D.OUT_CONFIRIM_DATE, SYSDATE)) -
                                                          TRUNC(MM.CREATED_DATE) - S.EXTEND_DAY
                                                         ELSE
                                                          0
                                                       END) AS EXCEEDDAY,
                                                       (CASE
                                                         WHEN (S.EXTEND_DAY - (TRUNC(NVL(D.OUT_CONFIRIM_DATE, SYSDATE)) -
                                                              TRUNC(MM.CREATED_DATE)) > 0) THEN
                                                          S.EXTEND_DAY - (TRUNC(NVL(D.OUT_CONFIRIM_DATE, SYSDATE)) -
                                                          TRUNC(MM.CREATED_DATE))
                                                         ELSE
                                                          0
                                                       END) AS LEFTDAY, 
                                                        (CASE WHEN D.OUT_CONFIRIM_DATE IS NULL THEN '否' else '是' end) IS_CONFIRM,            
                                                       TO_CHAR(MM.CREATED_DATE, 'YYYY-MM-DD HH24:MI:SS') AS FIRST_TRUN_IN_STOCK_TIME,
                                                       TRUNC(MM.CREATED_DATE)+S.EXTEND_DAY as PStoreDate,
                                                       to_char(D.ASSIGN_DATE, 'YYYY-MM-DD HH24:MI:SS') as ASSIGN_DATE ,
                                                        TO_CHAR(D.OUT_CONFIRIM_DATE, 'YYYY-MM-DD HH24:MI:SS') AS OUT_CONFIRIM_DATE,
                                                       (MM.CREATED_DATE + S.EXTEND_DAY) AS EXCEEDDATE
                                              FROM T_VE_BU_PUR_ORDER M,
                                                   T_VE_BU_PUR_ORDER_D D,
                                                   T_VE_BU_IN_STORE_ORDER MM,
                                                   T_VE_BU_IN_STORE_ORDER_D DD,
                                                   T_VE_DB_CAR_STOCK_HOUSE H,
                                                   V_VE_BASE_CARTYPECONFIGCOLOR P,
                                                   V_CYVATRA_DLR_ORG_VE G,
                                                   T_VE_DB_DLC_EXTEND_WARN S
                                             WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                                               AND M.PURCHASE_ORDER_TYPE_ID IN ('1', '2', '7', '8', '9')
                                               AND M.CASH_TYPE_ID = '3'
                                               AND D.PUR_STATUS IN ('Z')
                                               AND D.END_CAUSE IN ('5')
                                              AND  DD.INSTOCK_TYPE = 'H4'
                                               AND G.DLR_ID = M.DLR_ID
                                               AND MM.IN_STORE_ID=DD.IN_STORE_ID
                                               AND DD.CAR_STOCK_HOUSE_ID = H.CAR_STOCK_HOUSE_ID
                                               AND TRUNC(MM.CREATED_DATE) <= TRUNC(SYSDATE)
                                               AND TRUNC(MM.CREATED_DATE) >= TRUNC(D.ASSIGN_DATE)
                                               AND D.CAR_CONFIG_ID = P.CAR_CONFIG_ID
                                               AND D.CAR_COLOR_ID = P.CAR_COLOR_ID
                                               AND D.CAR_INCOLOR_ID = P.CAR_INCOLOR_ID
                                               AND S.DLR_ID = M.DLR_ID
                                               AND D.VIN = DD.VIN
                                               AND S.STOCK_HOUSE_ID = DD.CAR_STOCK_HOUSE_ID");
                        // This repeats the filters of the first branch because the WHERE of the
                        // UNION ALL branch is separate. The dealer filter is the one built for the
                        // first branch: the explicit DLR_ID, or else the dealers of the user.
                        parser.Sql("CAR_BRAND_CODE", @"   AND S.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.General);
                        // The same dlrFilter string is appended a second time, so both SELECTs are
                        // limited to exactly the same dealers.
                        parser.Sql(dlrFilter);
                        // Parameter names that are already bound are reused here, so both branches
                        // see the same values.
                        parser.Like("VIN", @"   AND D.VIN LIKE @VIN", PercentSignStyle.At);
                        // The tests match those of the first SELECT, so a key that filtered the
                        // open lines also filters the closed ones.
                        if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID"]))
                        {
                            // DD.CAR_STOCK_HOUSE_ID is tied to S in this branch, so this also
                            // limits which warning settings are joined.
                            parser.Sql(@"   AND DD.CAR_STOCK_HOUSE_ID IN (" + ToSqlInList(dicParam["CAR_STOCK_HOUSE_ID"]) + ")");
                        }
                        // Configuration ids, as in the first SELECT.
                        if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
                        {
                            parser.Sql(@"   AND D.CAR_CONFIG_ID IN (" + ToSqlInList(dicParam["CAR_CONFIG_ID"]) + ")");
                        }
                        // Exterior colour ids, as in the first SELECT.
                        if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
                        {
                            parser.Sql(@"   AND D.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_ID"]) + ")");
                        }
                        // Interior colour ids, as in the first SELECT.
                        if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
                        {
                            parser.Sql(@"   AND D.CAR_INCOLOR_ID IN (" + ToSqlInList(dicParam["CAR_INCOLOR_ID"]) + ")");
                        }

                        // The date filters below repeat those of the first SELECT in the same
                        // order, so a range that limits the open lines also limits the closed
                        // lines.
                        parser.Sql("START_DATE_P", @"   AND (TRUNC(MM.CREATED_DATE) + S.EXTEND_DAY) >= TO_DATE(@START_DATE_P, 'YYYY-MM-DD') ", DbDataType.General);
                        parser.Sql("END_DATE_P", @"   AND (TRUNC(MM.CREATED_DATE) + S.EXTEND_DAY) <= TO_DATE(@END_DATE_P, 'YYYY-MM-DD') + 1", DbDataType.General);
                        // The stock-in record date is truncated, so START_DATE is inclusive from
                        // the start of that day.
                        parser.Sql("START_DATE", @"AND TRUNC(MM.CREATED_DATE) >= TO_DATE(@START_DATE, 'YYYY-MM-DD')", DbDataType.General);
                        parser.Sql("END_DATE", @" AND TRUNC(MM.CREATED_DATE) < TO_DATE(@END_DATE, 'YYYY-MM-DD') + 1 ", DbDataType.General);
                        // As in the first SELECT, this uses the column on D, not the stock-in
                        // record date.
                        parser.Sql("START_DATE_IN", @"  AND D.FIRST_TRUN_IN_STOCK_TIME >= TO_DATE(@START_DATE_IN, 'YYYY-MM-DD') ", DbDataType.General);
                        parser.Sql("END_DATE_IN", @" AND D.FIRST_TRUN_IN_STOCK_TIME < TO_DATE(@END_DATE_IN, 'YYYY-MM-DD') + 1", DbDataType.General);
                        // No Is_Frim condition is applied to this branch, so the closed lines keep
                        // status Z whatever Is_Frim holds.
                        if (dicParam.ContainsKey("Display_method"))
                        {
                            if (!string.IsNullOrEmpty(dicParam["Display_method"]))
                            {
                                // Only mode 1 limits the closed lines to those past EXTEND_DAY;
                                // for mode 2 this test fails and they are left unlimited by age.
                                if (dicParam["Display_method"] == "1")
                                {
                                    // Same age rule as in the first SELECT: a car stocked in on
                                    // day 0 with EXTEND_DAY 10 is kept from day 11.
                                    parser.Sql(@"
                          
                           AND TRUNC(SYSDATE) > S.EXTEND_DAY + TRUNC(MM.CREATED_DATE)");
                                }
                            }
                        }
	                }
                }
            }
            // This closes the AA wrapper. The sort order is warehouse, dealer, configuration,
            // type, VIN, then colours.
            parser.Sql(@"           ) AA
                         ORDER BY AA.CAR_HOUSE_NAME,
                                  AA.DLR_SHORT_NAME,
                                  AA.CAR_CONFIG_CODE,
                                  AA.SMALL_CAR_TYPE_CN,
                                  AA.VIN,
                                  AA.CAR_COLOR_NAME,
                                  AA.CAR_INCOLOR_NAME");
            // QueryPage pages the result using the paging values in dicParam.
            return parser.QueryPage(dicParam);
        }

        /// <summary>
        /// 查询明细的完整数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        
        public DataTable QueryDFDLCOverTimeWarningDetailAll(IDictionary<string, string> dicParam)
        {
            // Each call starts a new parser, so none of the paged query's conditions carry over.
            // This method never reads USER_ID, so it can run without that key.
            SqlQueryParser parser = new SqlQueryParser();
            // This is the unpaged export of the detail list. ROWNUM is assigned before the outer
            // ORDER BY is applied. Inner DD keeps only the latest H4 stock-in per VIN, which drops
            // any row with a later H4 stock-in for the same VIN. Dates come back as DATE values
            // rather than formatted text.
            parser.Sql(@"SELECT rownum, AA.*
                      FROM (SELECT G.CAR_BRAND_CODE,
                                   G.CAR_BRAND_CN,
                                   G.BIG_AREA_NAME,
                                   G.SMALL_AREA_NAME,
                                   G.PROVINCE_NAME,
                                   G.CITY_NAME,
                                   G.DLR_ID,
                                   G.DLR_SHORT_NAME,
                                   H.CAR_HOUSE_NAME,
                                   M.PUR_ORDER_CODE,
                                   D.PUR_ORDER_D_CODE,
                                   D.VIN,
                                   P.SMALL_CAR_TYPE_CN,
                                   P.CAR_CONFIG_CODE,
                                   P.CAR_CONFIG_ID,
                                   P.CAR_COLOR_ID,
                                   P.CAR_COLOR_NAME,
                                   P.CAR_INCOLOR_ID,
                                   P.CAR_INCOLOR_NAME,
                                   (CASE
                                     WHEN (TRUNC(NVL(D.OUT_CONFIRIM_DATE, SYSDATE)) -
                                          TRUNC(MM.CREATED_DATE) - S.EXTEND_DAY >= 0) THEN
                                      TRUNC(NVL(D.OUT_CONFIRIM_DATE, SYSDATE)) -
                                      TRUNC(MM.CREATED_DATE) - S.EXTEND_DAY
                                     ELSE
                                      0
                                   END) AS EXCEEDDAY,
                                   (CASE
                                     WHEN (S.EXTEND_DAY - (TRUNC(NVL(D.OUT_CONFIRIM_DATE, SYSDATE)) -
                                          TRUNC(MM.CREATED_DATE)) > 0) THEN
                                      S.EXTEND_DAY - (TRUNC(NVL(D.OUT_CONFIRIM_DATE, SYSDATE)) -
                                      TRUNC(MM.CREATED_DATE))
                                     ELSE
                                      0
                                   END) AS LEFTDAY,
                                   (CASE
                                     WHEN D.OUT_CONFIRIM_DATE IS NULL THEN
                                      '否'
                                     else
                                      '是'
                                   end) IS_CONFIRM,
                                    MM.CREATED_DATE FIRST_TRUN_IN_STOCK_TIME,
                                   TRUNC(MM.CREATED_DATE)+S.EXTEND_DAY  as PStoreDate,
                                   D.ASSIGN_DATE,
                                   D.OUT_CONFIRIM_DATE,
                                   (MM.CREATED_DATE + S.EXTEND_DAY) AS EXCEEDDATE
                          FROM T_VE_BU_PUR_ORDER M,
                               T_VE_BU_PUR_ORDER_D D,
                               T_VE_BU_IN_STORE_ORDER MM,
                               (SELECT *
                                  FROM T_VE_BU_IN_STORE_ORDER_D DD
                                 WHERE DD.INSTOCK_TYPE = 'H4'
                                   AND not EXISTS
                                 (SELECT 1
                                          FROM T_VE_BU_IN_STORE_ORDER_D DDD
                                         WHERE DDD.VIN = DD.VIN
                                           AND DDD.INSTOCK_TYPE = 'H4'
                                           AND DDD.CREATED_DATE > DD.CREATED_DATE)) DD,
                               T_VE_DB_CAR_STOCK_HOUSE H,
                               V_VE_BASE_CARTYPECONFIGCOLOR P,
                               V_CYVATRA_DLR_ORG_VE G,
                               T_VE_DB_DLC_EXTEND_WARN S
                         WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                           AND M.PURCHASE_ORDER_TYPE_ID IN ('1', '2', '7', '8', '9')
                           AND M.CASH_TYPE_ID = '3'
                           AND MM.IN_STORE_ID = DD.IN_STORE_ID
                           AND DD.CAR_STOCK_HOUSE_ID = H.CAR_STOCK_HOUSE_ID
                           AND S.STOCK_HOUSE_ID = H.CAR_STOCK_HOUSE_ID
                           AND G.DLR_ID = M.DLR_ID
                           AND D.CAR_CONFIG_ID = P.CAR_CONFIG_ID
                           AND D.CAR_COLOR_ID = P.CAR_COLOR_ID
                           AND D.CAR_INCOLOR_ID = P.CAR_INCOLOR_ID
                           AND S.DLR_ID = M.DLR_ID
                           AND P.IS_ENABLE = '1'
                           AND S.IS_ENABLE = '1'
                           AND D.IS_ENABLE = '1'
                           AND H.IS_ENABLE = '1'
                           AND DD.IS_ENABLE = '1'
                           AND TRUNC(MM.CREATED_DATE) <= TRUNC(SYSDATE)
                           AND TRUNC(MM.CREATED_DATE) >= TRUNC(D.ASSIGN_DATE)
                           AND D.VIN = DD.VIN");
            // Mode 4 lists closed lines, so the open statuses 600, 700 and 910 are kept only in the other modes.
            if (!(dicParam.ContainsKey("Display_method") && dicParam["Display_method"] == "4"))
            {
                // Without an Is_Frim key this is the only status rule of the first SELECT, so
                // lines in 800 and 990, which the paged query lists by default, are left out here.
                parser.Sql(@"   AND D.PUR_STATUS IN ('600', '700', '910')");
            }
            // Unlike the paged query, this one applies no user dealer limit when DLR_ID is absent.
            parser.Sql("CAR_BRAND_CODE", @"   AND S.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.General);
            // A DLR_ID that is present but empty adds no dealer condition here, so every dealer is
            // included.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // All ids go into one quoted IN list; for example, 1,2 gives S.DLR_ID IN
                // ('1','2').
                parser.Sql(@"   AND S.DLR_ID IN (" + ToSqlInList(dicParam["DLR_ID"]) + ")");
            }
            // The VIN pattern is bound as @VIN, with the wildcard placement chosen by
            // PercentSignStyle.At, as in the paged query.
            parser.Like("VIN", @"   AND D.VIN LIKE @VIN", PercentSignStyle.At);
            // The id lists below use the same tests as the paged query: each is built only when
            // its key holds text.
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID"]))
            {
                // DD here is the subquery of latest H4 stock-ins, so the warehouse matched is the
                // one of the car's latest H4 stock-in.
                parser.Sql(@"   AND DD.CAR_STOCK_HOUSE_ID IN (" + ToSqlInList(dicParam["CAR_STOCK_HOUSE_ID"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                // Matched on D; P follows through its join on the same configuration id.
                parser.Sql(@"   AND D.CAR_CONFIG_ID IN (" + ToSqlInList(dicParam["CAR_CONFIG_ID"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                // Exterior colour of the order line.
                parser.Sql(@"   AND D.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_ID"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                // Interior colour of the order line.
                parser.Sql(@"   AND D.CAR_INCOLOR_ID IN (" + ToSqlInList(dicParam["CAR_INCOLOR_ID"]) + ")");
            }
            // Mode 0 here keeps cars where today falls after the stock-in day plus WARN_DAY and on
            // or before the stock-in day plus EXTEND_DAY. For example, with WARN_DAY 20 and
            // EXTEND_DAY 30, the window is days 21 to 30.
            if (dicParam.ContainsKey("Display_method"))
            {
                // A Display_method present but empty adds no time window, as with a missing key.
                if (!string.IsNullOrEmpty(dicParam["Display_method"]))
                {
                    if (dicParam["Display_method"] == "0")
                    {
                        // Unlike the paged query's mode 0, rows whose WARN_DAY and EXTEND_DAY are
                        // both zero are not added back, so they never fall in this window.
                        parser.Sql(@" 
                           AND TRUNC(SYSDATE) > S.WARN_DAY + TRUNC(MM.CREATED_DATE)
                           AND TRUNC(SYSDATE) <= S.EXTEND_DAY + TRUNC(MM.CREATED_DATE)");
                    }
                    // Mode 3 gets this filter on the only SELECT; mode 1 gets it too and also adds
                    // the closed-line branch further down.
                    if (dicParam["Display_method"] == "1" || dicParam["Display_method"] == "3")
                    {
                        parser.Sql(@"
                          
                           AND TRUNC(SYSDATE) > S.EXTEND_DAY + TRUNC(MM.CREATED_DATE)");
                    }
                    if (dicParam["Display_method"] == "4")
                    {
                        // The open-status list and the Is_Frim rule are both skipped for mode 4,
                        // so this Z condition is the only status rule of the first SELECT.
                        parser.Sql(@" AND D.PUR_STATUS IN ('Z')
                                    AND D.END_CAUSE IN ('5')");
                    }
                }
            }
            // The date filters mirror the paged query and are added only when their keys are
            // present.
            parser.Sql("START_DATE_P", @"   AND (TRUNC(MM.CREATED_DATE) + S.EXTEND_DAY) >= TO_DATE(@START_DATE_P, 'YYYY-MM-DD') ", DbDataType.General);
            parser.Sql("END_DATE_P", @"   AND (TRUNC(MM.CREATED_DATE) + S.EXTEND_DAY) <= TO_DATE(@END_DATE_P, 'YYYY-MM-DD') + 1", DbDataType.General);
            // The stock-in record date is truncated, so START_DATE includes the whole start day.
            parser.Sql("START_DATE", @"AND TRUNC(MM.CREATED_DATE) >= TO_DATE(@START_DATE, 'YYYY-MM-DD')", DbDataType.General);
            // With < and + 1, a stock-in on the end day itself is kept, while one on the following
            // day is not.
            parser.Sql("END_DATE", @" AND TRUNC(MM.CREATED_DATE) < TO_DATE(@END_DATE, 'YYYY-MM-DD') + 1 ", DbDataType.General);
            // As in the paged query, this compares the column on D, not MM.CREATED_DATE.
            parser.Sql("START_DATE_IN", @"  AND D.FIRST_TRUN_IN_STOCK_TIME >= TO_DATE(@START_DATE_IN, 'YYYY-MM-DD') ", DbDataType.General);
            parser.Sql("END_DATE_IN", @" AND D.FIRST_TRUN_IN_STOCK_TIME < TO_DATE(@END_DATE_IN, 'YYYY-MM-DD') + 1", DbDataType.General);
            // Is_Frim 1 keeps the statuses 700, 800, 910 and 990. Any other non-empty value
            // excludes them. A missing key adds no extra status filter beyond the base list.
            // Mode 4 adds no status filter here.
            if (dicParam.ContainsKey("Is_Frim") && !(dicParam.ContainsKey("Display_method") && dicParam["Display_method"] == "4"))
            {
                // An empty Is_Frim adds nothing here, leaving the base list of 600, 700 and 910.
                if (!string.IsNullOrEmpty(dicParam["Is_Frim"]))
                {
                    if (!string.IsNullOrEmpty(dicParam["Is_Frim"]))
                    {
                        // Only the exact text 1 picks the IN list; every other non-empty value
                        // takes NOT IN.
                        if (dicParam["Is_Frim"].ToString() == "1")
                        {
                            // Combined with the base list 600, 700 and 910, this leaves 700 and
                            // 910, because 800 and 990 were already excluded by the base list.
                            parser.Sql(@"AND D.PUR_STATUS IN ('700', '800', '910', '990')");

                        }
                        else
                        {
                            // Combined with the base list, this leaves only 600. For example,
                            // Is_Frim 0 returns the 600 lines alone, which is what the paged query
                            // gives for the same value.
                            parser.Sql(@"AND D.PUR_STATUS NOT IN ('700', '800', '910', '990')");
                        }
                    }
                }
            }

            // For modes 1 and 2, the closed-line branch is appended, using the same latest-H4 DD
            // subquery.
            if (dicParam.ContainsKey("Display_method"))
            {
                // An empty Display_method appends no closed-line branch.
                if (!string.IsNullOrEmpty(dicParam["Display_method"]))
                {
                    // As in the paged query, modes 1 and 2 add the closed lines, and mode 2 adds
                    // them with no age filter on either SELECT.
                    if (dicParam["Display_method"] == "1" || dicParam["Display_method"] == "2")
                    {
                        // The columns must stay aligned with the first SELECT for UNION ALL to
                        // work.
                        parser.Sql(@"        UNION ALL
                                             SELECT G.CAR_BRAND_CODE,
                                                       G.CAR_BRAND_CN,
                                                       G.BIG_AREA_NAME,
                                                       G.SMALL_AREA_NAME,
                                                       G.PROVINCE_NAME,
                                                       G.CITY_NAME,
                                                       G.DLR_ID,
                                                       G.DLR_SHORT_NAME,
                                                       H.CAR_HOUSE_NAME,
                                                       M.PUR_ORDER_CODE,
                                                       D.PUR_ORDER_D_CODE,
                                                       D.VIN,
                                                       P.SMALL_CAR_TYPE_CN,
                                                       P.CAR_CONFIG_CODE,
                                                       P.CAR_CONFIG_ID,
                                                       P.CAR_COLOR_ID,
                                                       P.CAR_COLOR_NAME,
                                                       P.CAR_INCOLOR_ID,
                                                       P.CAR_INCOLOR_NAME,               
                                                       (CASE
                                                         WHEN (TRUNC(NVL(D.OUT_CONFIRIM_DATE, SYSDATE)) -
                                                              TRUNC(MM.CREATED_DATE) - S.EXTEND_DAY >= 0) THEN
                                                          TRUNC(NVL(D.OUT_CONFIRIM_DATE, SYSDATE)) -
                                                          TRUNC(MM.CREATED_DATE) - S.EXTEND_DAY
                                                         ELSE
                                                          0
                                                       END) AS EXCEEDDAY,
                                                       (CASE
                                                         WHEN (S.EXTEND_DAY - (TRUNC(NVL(D.OUT_CONFIRIM_DATE, SYSDATE)) -
                                                              TRUNC(MM.CREATED_DATE)) > 0) THEN
                                                          S.EXTEND_DAY - (TRUNC(NVL(D.OUT_CONFIRIM_DATE, SYSDATE)) -
                                                          TRUNC(MM.CREATED_DATE))
                                                         ELSE
                                                          0
                                                       END) AS LEFTDAY, 
                                                        (CASE WHEN D.OUT_CONFIRIM_DATE IS NULL THEN '否' else '是' end) IS_CONFIRM,            
                                                       MM.CREATED_DATE FIRST_TRUN_IN_STOCK_TIME,
                                                       TRUNC(MM.CREATED_DATE)+S.EXTEND_DAY as PStoreDate,
                                                       D.ASSIGN_DATE,
                                                       D.OUT_CONFIRIM_DATE,
                                                       (MM.CREATED_DATE + S.EXTEND_DAY) AS EXCEEDDATE
                                              FROM T_VE_BU_PUR_ORDER M,
                                                   T_VE_BU_PUR_ORDER_D D,
                                                   T_VE_BU_IN_STORE_ORDER MM,
                                                   (SELECT *
                                                      FROM T_VE_BU_IN_STORE_ORDER_D DD
                                                     WHERE DD.INSTOCK_TYPE = 'H4'
                                                       AND not EXISTS
                                                     (SELECT 1
                                                              FROM T_VE_BU_IN_STORE_ORDER_D DDD
                                                             WHERE DDD.VIN = DD.VIN
                                                               AND DDD.INSTOCK_TYPE = 'H4'
                                                               AND DDD.CREATED_DATE > DD.CREATED_DATE)) DD,
                                                   T_VE_DB_CAR_STOCK_HOUSE H,
                                                   V_VE_BASE_CARTYPECONFIGCOLOR P,
                                                   V_CYVATRA_DLR_ORG_VE G,
                                                   T_VE_DB_DLC_EXTEND_WARN S
                                             WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                                               AND M.PURCHASE_ORDER_TYPE_ID IN ('1', '2', '7', '8', '9')
                                               AND M.CASH_TYPE_ID = '3'
                                               AND D.PUR_STATUS IN ('Z')
                                               AND D.END_CAUSE IN ('5')
                                               AND G.DLR_ID = M.DLR_ID
                                               AND MM.IN_STORE_ID = DD.IN_STORE_ID
                                               AND DD.CAR_STOCK_HOUSE_ID = H.CAR_STOCK_HOUSE_ID
                                               AND TRUNC(MM.CREATED_DATE) <= TRUNC(SYSDATE)
                                               AND TRUNC(MM.CREATED_DATE) >= TRUNC(D.ASSIGN_DATE)
                                               AND D.CAR_CONFIG_ID = P.CAR_CONFIG_ID
                                               AND D.CAR_COLOR_ID = P.CAR_COLOR_ID
                                               AND D.CAR_INCOLOR_ID = P.CAR_INCOLOR_ID
                                               AND S.DLR_ID = M.DLR_ID
                                               AND D.VIN = DD.VIN
                                               AND S.STOCK_HOUSE_ID = DD.CAR_STOCK_HOUSE_ID");
                        // These filters are repeated because the conditions of the first branch do
                        // not reach this SELECT.
                        parser.Sql("CAR_BRAND_CODE", @"   AND S.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.General);
                        // The dealer condition is written again from DLR_ID, since this method
                        // keeps no dlrFilter string; without DLR_ID neither SELECT has a dealer
                        // limit.
                        if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
                        {
                            // Same single quoted IN list as in the first SELECT.
                            parser.Sql(@"   AND S.DLR_ID IN (" + ToSqlInList(dicParam["DLR_ID"]) + ")");
                        }
                        // VIN is bound under the same name as in the first SELECT, so both see one
                        // pattern.
                        parser.Like("VIN", @"   AND D.VIN LIKE @VIN", PercentSignStyle.At);
                        // The id filters repeat those of the first SELECT in the same form.
                        if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID"]))
                        {
                            // DD is again the latest-H4 subquery, and in this branch it is also
                            // tied to S on the warehouse id.
                            parser.Sql(@"   AND DD.CAR_STOCK_HOUSE_ID IN (" + ToSqlInList(dicParam["CAR_STOCK_HOUSE_ID"]) + ")");
                        }
                        if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
                        {
                            // Configuration ids, as in the first SELECT.
                            parser.Sql(@"   AND D.CAR_CONFIG_ID IN (" + ToSqlInList(dicParam["CAR_CONFIG_ID"]) + ")");
                        }
                        if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
                        {
                            // Exterior colour ids, as in the first SELECT.
                            parser.Sql(@"   AND D.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_ID"]) + ")");
                        }
                        if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
                        {
                            // Interior colour ids, as in the first SELECT.
                            parser.Sql(@"   AND D.CAR_INCOLOR_ID IN (" + ToSqlInList(dicParam["CAR_INCOLOR_ID"]) + ")");
                        }

                        // The date filters repeat those of the first SELECT, so both SELECTs cover
                        // the same date range.
                        parser.Sql("START_DATE_P", @"   AND (TRUNC(MM.CREATED_DATE) + S.EXTEND_DAY) >= TO_DATE(@START_DATE_P, 'YYYY-MM-DD') ", DbDataType.General);
                        parser.Sql("END_DATE_P", @"   AND (TRUNC(MM.CREATED_DATE) + S.EXTEND_DAY) <= TO_DATE(@END_DATE_P, 'YYYY-MM-DD') + 1", DbDataType.General);
                        parser.Sql("START_DATE", @"AND TRUNC(MM.CREATED_DATE) >= TO_DATE(@START_DATE, 'YYYY-MM-DD')", DbDataType.General);
                        // The end day is kept whole through < and + 1 on the truncated stock-in
                        // date.
                        parser.Sql("END_DATE", @" AND TRUNC(MM.CREATED_DATE) < TO_DATE(@END_DATE, 'YYYY-MM-DD') + 1 ", DbDataType.General);
                        // Compares the column on D, as in the first SELECT.
                        parser.Sql("START_DATE_IN", @"  AND D.FIRST_TRUN_IN_STOCK_TIME >= TO_DATE(@START_DATE_IN, 'YYYY-MM-DD') ", DbDataType.General);
                        parser.Sql("END_DATE_IN", @" AND D.FIRST_TRUN_IN_STOCK_TIME < TO_DATE(@END_DATE_IN, 'YYYY-MM-DD') + 1", DbDataType.General);
                        // The Is_Frim rule is applied again to this branch.
                        if (dicParam.ContainsKey("Is_Frim"))
                        {
                            // Unlike the paged query, this method applies Is_Frim to the closed
                            // branch as well. An empty value adds nothing.
                            if (!string.IsNullOrEmpty(dicParam["Is_Frim"]))
                            {
                                if (!string.IsNullOrEmpty(dicParam["Is_Frim"]))
                                {
                                    // Only the exact text 1 takes the IN list; other non-empty
                                    // values take NOT IN.
                                    if (dicParam["Is_Frim"].ToString() == "1")
                                    {
                                        // With this branch fixed to status Z, no status can
                                        // satisfy both conditions, so Is_Frim 1 yields no closed
                                        // lines.
                                        parser.Sql(@"AND D.PUR_STATUS IN ('700', '800', '910', '990')");

                                    }
                                    else
                                    {
                                        // Z is not in this list, so any Is_Frim other than 1 keeps
                                        // the closed lines.
                                        parser.Sql(@"AND D.PUR_STATUS NOT IN ('700', '800', '910', '990')");
                                    }
                                }
                            }
                        }
                        if (dicParam.ContainsKey("Display_method"))
                        {
                            if (!string.IsNullOrEmpty(dicParam["Display_method"]))
                            {
                                // Only mode 1 limits the closed lines to those past EXTEND_DAY; in
                                // mode 2 they are listed at any age.
                                if (dicParam["Display_method"] == "1")
                                {
                                    // Same rule as the first SELECT: with EXTEND_DAY 10, a car
                                    // stocked in on day 0 qualifies from day 11.
                                    parser.Sql(@"
                          
                           AND TRUNC(SYSDATE) > S.EXTEND_DAY + TRUNC(MM.CREATED_DATE)");
                                }
                            }
                        }
                    }
                }
            }
            // This closes AA and sorts the result the same way as the paged list.
            parser.Sql(@"           ) AA
                         ORDER BY AA.CAR_HOUSE_NAME,
                                  AA.DLR_SHORT_NAME,
                                  AA.CAR_CONFIG_CODE,
                                  AA.SMALL_CAR_TYPE_CN,
                                  AA.VIN,
                                  AA.CAR_COLOR_NAME,
                                  AA.CAR_INCOLOR_NAME");
            // Query returns every row without paging.
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 查询DF,DLC积压车超期预警统计表经销商
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDFDLCOverTimeWarningStore(IDictionary<string, string> dicParam)
        {
            // The counts take their start day from FIRST_TRUN_IN_STOCK_TIME on the order line D,
            // not from MM.CREATED_DATE as the detail queries do, and no IS_ENABLE condition is
            // added anywhere in this query.
            SqlQueryParser parser = new SqlQueryParser();
            // Builds the paged per-warehouse counts, followed by one 合计 row per brand. ALARM_DAY
            // is 1 while today is after the first stock-in day plus WARN_DAY and on or before the
            // first stock-in day plus EXTEND_DAY. BREAK_DAY is 1 once today is after the first
            // stock-in day plus EXTEND_DAY. With WARN_DAY 20 and EXTEND_DAY 30, day 25 counts as
            // alarm and day 31 counts as break. A missing WARN_DAY or EXTEND_DAY is read as 0.
            parser.Sql(@"(
                        SELECT T.CAR_BRAND_CN,
                               T.CAR_HOUSE_NAME,
                               SUM(ALARM_DAY) AS ALRAM_DYA_COUNT,
                               SUM(BREAK_DAY) AS BREAK_DAY_COUNT
                          FROM (SELECT H.CAR_STOCK_HOUSE_ID,
                                       C.CAR_BRAND_CN,
                                       H.CAR_HOUSE_NAME,
                                       (CASE
                                         WHEN ((TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                                              NVL(S.WARN_DAY, 0)) <
                                              TRUNC(SYSDATE)) AND
                                              (TRUNC(SYSDATE)) <=
                                              (TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                                              NVL(S.EXTEND_DAY, 0)) THEN
                                          1
                                         ELSE
                                          0
                                       END) AS ALARM_DAY,
                                       (CASE
                                         WHEN (TRUNC(SYSDATE) >
                                              (TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                                              NVL(S.EXTEND_DAY, 0))) THEN
                                          1
                                         ELSE
                                          0
                                       END) AS BREAK_DAY
                                  FROM T_VE_BU_PUR_ORDER       M,
                                       T_VE_BU_PUR_ORDER_D     D,
                                        T_VE_BU_IN_STORE_ORDER MM,
                                       (SELECT *
                                          FROM T_VE_BU_IN_STORE_ORDER_D DD
                                         WHERE DD.INSTOCK_TYPE = 'H4'
                                           AND not EXISTS
                                         (SELECT 1
                                                  FROM T_VE_BU_IN_STORE_ORDER_D DDD
                                                 WHERE DDD.VIN = DD.VIN
                                                   AND DDD.INSTOCK_TYPE = 'H4'
                                                   AND DDD.CREATED_DATE > DD.CREATED_DATE)) DD,
                                       T_VE_DB_CAR_STOCK_HOUSE H,
                                       T_VE_DB_DLC_EXTEND_WARN S,
                                       T_MDM_CAR_BRAND C
                                 WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                                   AND M.PURCHASE_ORDER_TYPE_ID IN ('1', '2', '7', '8', '9')
                                   AND M.CASH_TYPE_ID = '3'");
            //获取经销商
            IDictionary<string, string> dicParam1 = new Dictionary<string, string>();
            // This always needs USER_ID, because this method has no explicit dealer filter.
            dicParam1["USER_ID"] = dicParam["USER_ID"];
            // The lookup runs once per call even though two SELECTs use its result.
            DCommonRule dcomm = new DCommonRule();
            // The dealer limit here is on D.DLR_ID, while the dealer count queries limit on
            // S.DLR_ID.
            string _DLR_ID = dcomm.QueryUserDealer(dicParam1);
            // The user dealer limit is added to the first SELECT. The same _DLR_ID is reused for
            // the total branch.
            parser.Sql(StringHelper.GetQueryConditionUseOr(_DLR_ID, "D.DLR_ID", 600));

            // DISPLAY_METHOD, in upper case here, limits the statuses: empty means 600, 700 and
            // 910, 0 means 600, and 1 means 700 and 910. Other values add no status filter.
            if (dicParam.ContainsKey("DISPLAY_METHOD"))
            {
                // The test is == "" on a present key, so an empty DISPLAY_METHOD gets the combined
                // list, while a missing key adds no status condition and every status is counted.
                if (dicParam["DISPLAY_METHOD"] == "")
                {
                    // 600, 700 and 910 together are the union of the lists used for 0 and 1.
                    parser.Sql(@"  AND D.PUR_STATUS IN ('600','700','910')");
                }
                else if (dicParam["DISPLAY_METHOD"] == "0")
                {
                    // Mode 0 counts only the lines in status 600.
                    parser.Sql(@"  AND D.PUR_STATUS IN ('600')");
                }
                else if (dicParam["DISPLAY_METHOD"] == "1")
                {
                    // Mode 1 counts the lines in 700 or 910.
                    parser.Sql(@"  AND D.PUR_STATUS IN ('700','910')");
                }
            }

            // The join conditions are added after the optional filters. Both are plain AND
            // clauses, so their order does not change the result.
            parser.Sql(@" AND MM.IN_STORE_ID = DD.IN_STORE_ID
                           AND DD.VIN = D.VIN
                           AND DD.CAR_STOCK_HOUSE_ID = H.CAR_STOCK_HOUSE_ID
                           AND TRUNC(MM.CREATED_DATE) <= TRUNC(SYSDATE)
                           AND TRUNC(MM.CREATED_DATE) >= TRUNC(D.ASSIGN_DATE)
                           AND S.DLR_ID = M.DLR_ID
                           AND S.STOCK_HOUSE_ID = DD.CAR_STOCK_HOUSE_ID
                           AND S.CAR_BRAND_CODE = C.CAR_BRAND_CODE ");
            // S is joined to C on the brand code, so this filter also fixes the brand name each
            // row is grouped under.
            parser.Sql("CAR_BRAND_CODE", @"           AND S.CAR_BRAND_CODE =@CAR_BRAND_CODE", DbDataType.General);
            // The id is bound as a single parameter inside IN, so it matches one value.
            parser.Sql("STOCK_HOUSE_ID", @"           AND  H.CAR_STOCK_HOUSE_ID IN (@STOCK_HOUSE_ID)", DbDataType.General);
            // FIRST_TRUN_IN_STOCK_TIME on D is truncated here, so the start day is inclusive
            // whatever the time of day.
            parser.Sql("FIRST_TRUN_IN_STOCK_TIMESTART", @"           AND TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) >= TO_DATE(@FIRST_TRUN_IN_STOCK_TIMESTART, 'YYYY-MM-DD')", DbDataType.General);
            // The < with + 1 keeps the whole end day. In a UNION ALL the result columns take their
            // names from the first SELECT, so the aliases written in the 合计 branch do not reach
            // the result.
            parser.Sql("FIRST_TRUN_IN_STOCK_TIMEEND", @"           AND TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) <  TO_DATE(@FIRST_TRUN_IN_STOCK_TIMEEND, 'YYYY-MM-DD') + 1", DbDataType.General);
            // Groups by warehouse and brand. The second SELECT adds a total per brand, with the
            // warehouse shown as 合计.
            parser.Sql(@"           ) T
                         GROUP BY T.CAR_HOUSE_NAME,CAR_BRAND_CN
                         )
                         UNION ALL
                         (
                        SELECT CAR_BRAND_CN,
                            '合计' AS CAR_HOUSE_NAME,  
                               NVL(SUM(ALARM_DAY), 0) AS ALARM_DAY_COUNT,
                               NVL(SUM(BREAK_DAY), 0) AS BREAK_DAY_COUNT
                          FROM (
                                
                                SELECT H.CAR_STOCK_HOUSE_ID,
                                        C.CAR_BRAND_CN,
                                        H.CAR_HOUSE_NAME,
                                        (CASE
                                          WHEN ((TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                                               NVL(S.WARN_DAY, 0)) <
                                               TRUNC(SYSDATE)) AND
                                               (TRUNC(SYSDATE) <=
                                               (TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                                               NVL(S.EXTEND_DAY, 0))) THEN
                                           1
                                          ELSE
                                           0
                                        END) AS ALARM_DAY,
                                        (CASE
                                          WHEN (TRUNC(SYSDATE) >
                                               (TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                                               NVL(S.EXTEND_DAY, 0))) THEN
                                           1
                                          ELSE
                                           0
                                        END) AS BREAK_DAY
                                  FROM T_VE_BU_PUR_ORDER       M,
                                        T_VE_BU_PUR_ORDER_D     D,
                                         T_VE_BU_IN_STORE_ORDER MM,
                                       (SELECT *
                                          FROM T_VE_BU_IN_STORE_ORDER_D DD
                                         WHERE DD.INSTOCK_TYPE = 'H4'
                                           AND not EXISTS
                                         (SELECT 1
                                                  FROM T_VE_BU_IN_STORE_ORDER_D DDD
                                                 WHERE DDD.VIN = DD.VIN
                                                   AND DDD.INSTOCK_TYPE = 'H4'
                                                   AND DDD.CREATED_DATE > DD.CREATED_DATE)) DD,
                                       T_VE_DB_CAR_STOCK_HOUSE H,
                                       T_VE_DB_DLC_EXTEND_WARN S,
                                       T_MDM_CAR_BRAND C
                                 WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                                   AND M.PURCHASE_ORDER_TYPE_ID IN ('1', '2', '7', '8', '9')
                                   AND M.CASH_TYPE_ID = '3'");

// The same dealer limit as the first branch is applied here, so the totals cover the same rows.
parser.Sql(StringHelper.GetQueryConditionUseOr(_DLR_ID, "D.DLR_ID", 600));
            // The status rule must match the first SELECT, or the 合计 rows would count statuses
            // that the warehouse rows leave out.
            if (dicParam.ContainsKey("DISPLAY_METHOD"))
            {
                if (dicParam["DISPLAY_METHOD"] == "")
                {
                    // Combined list for an empty DISPLAY_METHOD, as above.
                    parser.Sql(@"  AND D.PUR_STATUS IN ('600','700','910')");
                }
                else if (dicParam["DISPLAY_METHOD"] == "0")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('600')");
                }
                else if (dicParam["DISPLAY_METHOD"] == "1")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('700','910')");
                }
            }

            // These joins must match the first branch, or the totals will not add up to the
            // per-warehouse rows.
            parser.Sql(@" AND MM.IN_STORE_ID = DD.IN_STORE_ID
                           AND DD.VIN = D.VIN
                           AND DD.CAR_STOCK_HOUSE_ID = H.CAR_STOCK_HOUSE_ID
                           AND TRUNC(MM.CREATED_DATE) <= TRUNC(SYSDATE)
                           AND TRUNC(MM.CREATED_DATE) >= TRUNC(D.ASSIGN_DATE)
                           AND S.DLR_ID = M.DLR_ID
                           AND S.STOCK_HOUSE_ID = DD.CAR_STOCK_HOUSE_ID
                           AND S.CAR_BRAND_CODE = C.CAR_BRAND_CODE");
            // The brand filter is bound again under the same name, so the totals cover the same
            // brand.
            parser.Sql("CAR_BRAND_CODE", @"           AND S.CAR_BRAND_CODE =@CAR_BRAND_CODE", DbDataType.General);
            // Same single-value warehouse filter as in the first SELECT, so with STOCK_HOUSE_ID
            // set the totals are for that one warehouse.
            parser.Sql("STOCK_HOUSE_ID", @"           AND  H.CAR_STOCK_HOUSE_ID IN (@STOCK_HOUSE_ID)", DbDataType.General);
            // The same date range as the first SELECT, on the order line's first stock-in time.
            parser.Sql("FIRST_TRUN_IN_STOCK_TIMESTART", @"           AND TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) >= TO_DATE(@FIRST_TRUN_IN_STOCK_TIMESTART, 'YYYY-MM-DD')", DbDataType.General);
            parser.Sql("FIRST_TRUN_IN_STOCK_TIMEEND", @"           AND TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) <  TO_DATE(@FIRST_TRUN_IN_STOCK_TIMEEND, 'YYYY-MM-DD') + 1", DbDataType.General);
            // The total branch is grouped only by brand.
            parser.Sql(@"               ) T           
                        GROUP BY  CAR_BRAND_CN  
                                   )
                        ");
            // The paged result mixes warehouse rows and 合计 rows in UNION ALL order.
            return parser.QueryPage(dicParam);
        }


        /// <summary>
        /// 查询经销商的整数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDFDLCOverTimeWwarningStoreAll(IDictionary<string, string> dicParam)
        {
            // USER_ID and DLR_ID are never read here, so this export adds no dealer condition of
            // any kind and runs without either key.
            SqlQueryParser parser = new SqlQueryParser();
            // This is the export version, with Chinese column headings and a ROWNUM sequence
            // column. No user dealer limit is applied here.
            parser.Sql(@"
SELECT ROWNUM 序列号 , ts.*  FROM (
(
                        SELECT  
                          T.CAR_BRAND_CN AS 品牌,
                               T.CAR_HOUSE_NAME AS 仓库,
                               SUM(ALARM_DAY) AS  即将超时数,
                               SUM(BREAK_DAY) AS 已经超时数
                          FROM (SELECT H.CAR_STOCK_HOUSE_ID,
                                       C.CAR_BRAND_CN,
                                       H.CAR_HOUSE_NAME,
                                       (CASE
                                         WHEN ((TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                                              NVL(S.WARN_DAY, 0)) <
                                              TRUNC(SYSDATE)) AND
                                              (TRUNC(SYSDATE)) <=
                                              (TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                                              NVL(S.EXTEND_DAY, 0)) THEN
                                          1
                                         ELSE
                                          0
                                       END) AS ALARM_DAY,
                                       (CASE
                                         WHEN (TRUNC(SYSDATE) >
                                              (TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                                              NVL(S.EXTEND_DAY, 0))) THEN
                                          1
                                         ELSE
                                          0
                                       END) AS BREAK_DAY
                                  FROM T_VE_BU_PUR_ORDER       M,
                                       T_VE_BU_PUR_ORDER_D     D,
                                        T_VE_BU_IN_STORE_ORDER MM,
                                       (SELECT *
                                          FROM T_VE_BU_IN_STORE_ORDER_D DD
                                         WHERE DD.INSTOCK_TYPE = 'H4'
                                           AND not EXISTS
                                         (SELECT 1
                                                  FROM T_VE_BU_IN_STORE_ORDER_D DDD
                                                 WHERE DDD.VIN = DD.VIN
                                                   AND DDD.INSTOCK_TYPE = 'H4'
                                                   AND DDD.CREATED_DATE > DD.CREATED_DATE)) DD,
                                       T_VE_DB_CAR_STOCK_HOUSE H,
                                       T_VE_DB_DLC_EXTEND_WARN S,
                                       T_MDM_CAR_BRAND C
                                 WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                                   AND M.PURCHASE_ORDER_TYPE_ID IN ('1', '2', '7', '8', '9')
                                   AND M.CASH_TYPE_ID = '3'");
            // The same status rule as the paged warehouse query.
            if (dicParam.ContainsKey("DISPLAY_METHOD"))
            {
                if (dicParam["DISPLAY_METHOD"] == "")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('600','700','910')");
                }
                else if (dicParam["DISPLAY_METHOD"] == "0")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('600')");
                }
                else if (dicParam["DISPLAY_METHOD"] == "1")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('700','910')");
                }
            }

            // These joins close the inner WHERE; the optional filters after them all begin with
            // AND, so they chain onto it.
            parser.Sql(@" AND MM.IN_STORE_ID = DD.IN_STORE_ID
                           AND DD.VIN = D.VIN
                           AND DD.CAR_STOCK_HOUSE_ID = H.CAR_STOCK_HOUSE_ID
                           AND TRUNC(MM.CREATED_DATE) <= TRUNC(SYSDATE)
                           AND TRUNC(MM.CREATED_DATE) >= TRUNC(D.ASSIGN_DATE)
                           AND S.DLR_ID = M.DLR_ID
                           AND S.STOCK_HOUSE_ID = DD.CAR_STOCK_HOUSE_ID
                           AND S.CAR_BRAND_CODE = C.CAR_BRAND_CODE ");
            // Brand filter, bound as @CAR_BRAND_CODE as in the paged version.
            parser.Sql("CAR_BRAND_CODE", @"           AND S.CAR_BRAND_CODE =@CAR_BRAND_CODE", DbDataType.General);
            // Warehouse ids arrive as a comma-separated list and are quoted through ToSqlInList.
            if (dicParam.ContainsKey("STOCK_HOUSE_ID")&&!string.IsNullOrEmpty(dicParam["STOCK_HOUSE_ID"].ToString()))
            {
                // Unlike the paged version, which binds a single id, this accepts several:
                // STOCK_HOUSE_ID 1,2 becomes IN ('1','2').
                parser.Sql(@"           AND  H.CAR_STOCK_HOUSE_ID IN (" + ToSqlInList(dicParam["STOCK_HOUSE_ID"].ToString()) + ")");
            }
            // The export filters on the stock-in record date, not on FIRST_TRUN_IN_STOCK_TIME.
            parser.Sql("FIRST_TRUN_IN_STOCK_TIMESTART", @"           AND TRUNC(MM.CREATED_DATE) >= TO_DATE(@FIRST_TRUN_IN_STOCK_TIMESTART, 'YYYY-MM-DD')", DbDataType.General);
            // The alarm and break flags still measure age from D.FIRST_TRUN_IN_STOCK_TIME, while
            // this range selects on MM.CREATED_DATE.
            parser.Sql("FIRST_TRUN_IN_STOCK_TIMEEND", @"           AND TRUNC(MM.CREATED_DATE) <  TO_DATE(@FIRST_TRUN_IN_STOCK_TIMEEND, 'YYYY-MM-DD') + 1", DbDataType.General);
            // The per-brand 合计 rows follow the warehouse rows.
            parser.Sql(@"           ) T
                         GROUP BY T.CAR_HOUSE_NAME,CAR_BRAND_CN
                         )
                         UNION ALL
                         (
                        SELECT CAR_BRAND_CN,
                            '合计' AS CAR_HOUSE_NAME,  
                               NVL(SUM(ALARM_DAY), 0) AS ALARM_DAY_COUNT,
                               NVL(SUM(BREAK_DAY), 0) AS BREAK_DAY_COUNT
                          FROM (
                                
                                SELECT H.CAR_STOCK_HOUSE_ID,
                                        C.CAR_BRAND_CN,
                                        H.CAR_HOUSE_NAME,
                                        (CASE
                                          WHEN ((TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                                               NVL(S.WARN_DAY, 0)) <
                                               TRUNC(SYSDATE)) AND
                                               (TRUNC(SYSDATE) <=
                                               (TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                                               NVL(S.EXTEND_DAY, 0))) THEN
                                           1
                                          ELSE
                                           0
                                        END) AS ALARM_DAY,
                                        (CASE
                                          WHEN (TRUNC(SYSDATE) >
                                               (TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                                               NVL(S.EXTEND_DAY, 0))) THEN
                                           1
                                          ELSE
                                           0
                                        END) AS BREAK_DAY
                                  FROM T_VE_BU_PUR_ORDER       M,
                                        T_VE_BU_PUR_ORDER_D     D,
                                         T_VE_BU_IN_STORE_ORDER MM,
                                       (SELECT *
                                          FROM T_VE_BU_IN_STORE_ORDER_D DD
                                         WHERE DD.INSTOCK_TYPE = 'H4'
                                           AND not EXISTS
                                         (SELECT 1
                                                  FROM T_VE_BU_IN_STORE_ORDER_D DDD
                                                 WHERE DDD.VIN = DD.VIN
                                                   AND DDD.INSTOCK_TYPE = 'H4'
                                                   AND DDD.CREATED_DATE > DD.CREATED_DATE)) DD,
                                       T_VE_DB_CAR_STOCK_HOUSE H,
                                       T_VE_DB_DLC_EXTEND_WARN S,
                                       T_MDM_CAR_BRAND C
                                 WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                                   AND M.PURCHASE_ORDER_TYPE_ID IN ('1', '2', '7', '8', '9')
                                   AND M.CASH_TYPE_ID = '3'");
            // The total branch repeats the status rule so that its sums cover the same lines as
            // the warehouse rows. The result headings come from the first SELECT, so the 合计 rows
            // appear under 品牌, 仓库 and the two count headings.
            if (dicParam.ContainsKey("DISPLAY_METHOD"))
            {
                if (dicParam["DISPLAY_METHOD"] == "")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('600','700','910')");
                }
                else if (dicParam["DISPLAY_METHOD"] == "0")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('600')");
                }
                else if (dicParam["DISPLAY_METHOD"] == "1")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('700','910')");
                }
            }

            // Same joins as the first SELECT.
            parser.Sql(@" AND MM.IN_STORE_ID = DD.IN_STORE_ID
                           AND DD.VIN = D.VIN
                           AND DD.CAR_STOCK_HOUSE_ID = H.CAR_STOCK_HOUSE_ID
                           AND TRUNC(MM.CREATED_DATE) <= TRUNC(SYSDATE)
                           AND TRUNC(MM.CREATED_DATE) >= TRUNC(D.ASSIGN_DATE)
                           AND S.DLR_ID = M.DLR_ID
                           AND S.STOCK_HOUSE_ID = DD.CAR_STOCK_HOUSE_ID
                           AND S.CAR_BRAND_CODE = C.CAR_BRAND_CODE");
            // Brand again, under the same parameter name.
            parser.Sql("CAR_BRAND_CODE", @"           AND S.CAR_BRAND_CODE =@CAR_BRAND_CODE", DbDataType.General);
            // The warehouse ids are applied again so that the 合计 rows cover only the selected
            // warehouses.
            if (dicParam.ContainsKey("STOCK_HOUSE_ID") && !string.IsNullOrEmpty(dicParam["STOCK_HOUSE_ID"].ToString()))
            {
                parser.Sql(@"           AND  H.CAR_STOCK_HOUSE_ID IN (" + ToSqlInList(dicParam["STOCK_HOUSE_ID"].ToString()) + ")");
            }
            // Same date range on MM.CREATED_DATE as the first SELECT.
            parser.Sql("FIRST_TRUN_IN_STOCK_TIMESTART", @"           AND TRUNC(MM.CREATED_DATE) >= TO_DATE(@FIRST_TRUN_IN_STOCK_TIMESTART, 'YYYY-MM-DD')", DbDataType.General);
            // ROWNUM numbers the rows in the order the union returns them, since no ORDER BY is
            // given.
            parser.Sql("FIRST_TRUN_IN_STOCK_TIMEEND", @"           AND TRUNC(MM.CREATED_DATE) <  TO_DATE(@FIRST_TRUN_IN_STOCK_TIMEEND, 'YYYY-MM-DD') + 1", DbDataType.General);
            // The outer ts wrapper allows ROWNUM to number the combined rows.
            parser.Sql(@"               ) T           
                        GROUP BY  CAR_BRAND_CN  
                                   ) )ts
                        ");
            // Returns all rows for export.
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 查询DF,DLC积压车超期预警统计表代理店
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDFDLCOverTimeWarningDLR(IDictionary<string, string> dicParam)
        {
            // G here is T_MDM_ORG_DLR, not the view V_CYVATRA_DLR_ORG_VE used by the detail
            // queries. As in the warehouse counts, no IS_ENABLE condition is added.
            SqlQueryParser parser = new SqlQueryParser();
            // Builds the paged per-dealer counts, followed by one 合计 row per brand. It uses the
            // same ALARM_DAY and BREAK_DAY rules as the warehouse counts. Only dealer org types 1
            // and 3 are joined.
            parser.Sql(@"SELECT T.CAR_BRAND_CN,
       T.DLR_SHORT_NAME,
       SUM(ALARM_DAY) AS ALARM_DAY_COUNT,
       SUM(BREAK_DAY) AS BREAK_DAY_COUNT
  FROM (SELECT G.DLR_ID,
               C.CAR_BRAND_CN,
               G.DLR_SHORT_NAME,
               (CASE
                 WHEN ((TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                      NVL(S.WARN_DAY, 0)) < TRUNC(SYSDATE)) AND
                      (TRUNC(SYSDATE) <= (TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                      NVL(S.EXTEND_DAY, 0))) THEN
                  1
                 ELSE
                  0
               END) AS ALARM_DAY,
               (CASE
                 WHEN (TRUNC(SYSDATE) > (TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                      NVL(S.EXTEND_DAY, 0))) THEN
                  1
                 ELSE
                  0
               END) AS BREAK_DAY
          FROM T_VE_BU_PUR_ORDER       M,
               T_VE_BU_PUR_ORDER_D     D,
                T_VE_BU_IN_STORE_ORDER MM,
               (SELECT *
                  FROM T_VE_BU_IN_STORE_ORDER_D DD
                 WHERE DD.INSTOCK_TYPE = 'H4'
                   AND not EXISTS
                 (SELECT 1
                          FROM T_VE_BU_IN_STORE_ORDER_D DDD
                         WHERE DDD.VIN = DD.VIN
                           AND DDD.INSTOCK_TYPE = 'H4'
                           AND DDD.CREATED_DATE > DD.CREATED_DATE)) DD,
               T_VE_DB_CAR_STOCK_HOUSE H,
                T_MDM_ORG_DLR           G,
               T_VE_DB_DLC_EXTEND_WARN S,
               T_MDM_CAR_BRAND C
         WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
           AND M.PURCHASE_ORDER_TYPE_ID IN ('1', '2', '7', '8', '9')
           AND M.CASH_TYPE_ID = '3'
           AND G.ORG_TYPE IN ('1','3')");
            // The same DISPLAY_METHOD status rule as the warehouse counts.
            if (dicParam.ContainsKey("DISPLAY_METHOD"))
            {
                // DISPLAY_METHOD is read in upper case here, while the detail queries read
                // Display_method.
                if (dicParam["DISPLAY_METHOD"] == "")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('600','700','910')");
                }
                else if (dicParam["DISPLAY_METHOD"] == "0")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('600')");
                }
                else if (dicParam["DISPLAY_METHOD"] == "1")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('700','910')");
                }
            }

            // G is joined through M.DLR_ID, so a dealer is counted only when its org row has type
            // 1 or 3; S is linked to the same dealer.
            parser.Sql(@" AND MM.IN_STORE_ID = DD.IN_STORE_ID
                           AND DD.VIN = D.VIN
                           AND DD.CAR_STOCK_HOUSE_ID = H.CAR_STOCK_HOUSE_ID
                           AND TRUNC(MM.CREATED_DATE) <= TRUNC(SYSDATE)
                           AND TRUNC(MM.CREATED_DATE) >= TRUNC(D.ASSIGN_DATE)
                           AND S.DLR_ID = M.DLR_ID
                           AND G.DLR_ID=M.DLR_ID
                           AND S.STOCK_HOUSE_ID = DD.CAR_STOCK_HOUSE_ID
                           AND S.CAR_BRAND_CODE = C.CAR_BRAND_CODE");
            // Brand filter, bound as @CAR_BRAND_CODE.
            parser.Sql("CAR_BRAND_CODE", @"           AND S.CAR_BRAND_CODE =@CAR_BRAND_CODE", DbDataType.General);
            // Explicit dealer ids are split into batches of 600 per IN list. Without them, the
            // dealers of the user are used, which requires USER_ID.
            if (dicParam.ContainsKey("DLR_ID")&&!string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // ToSqlInCondition quotes and batches the ids and returns text starting with AND,
                // so it is appended as it is. For example, DLR_ID 1,2 gives    AND (S.DLR_ID IN
                // ('1','2')).
                parser.Sql(ToSqlInCondition(dicParam["DLR_ID"].ToString(), "S.DLR_ID", 600));
            }
            else
            {
                // Reading USER_ID throws KeyNotFoundException when the key is missing, so a caller
                // without DLR_ID must supply it.
                IDictionary<string, string> dicParam1 = new Dictionary<string, string>();
                //获取经销商
                dicParam1["USER_ID"] = dicParam["USER_ID"];
                DCommonRule dcomm = new DCommonRule();
                // The lookup result goes through StringHelper.GetQueryConditionUseOr on S.DLR_ID,
                // the same column as the explicit path.
                string _DLR_ID = dcomm.QueryUserDealer(dicParam1);
                parser.Sql(StringHelper.GetQueryConditionUseOr(_DLR_ID, "S.DLR_ID", 600));
            }
            // The date range applies to the stock-in record day, and the end day is inclusive.
            parser.Sql("FIRST_TRUN_IN_STOCK_TIMESTART", @"           AND TRUNC(MM.CREATED_DATE) >= TO_DATE(@FIRST_TRUN_IN_STOCK_TIMESTART, 'YYYY-MM-DD')", DbDataType.General);
            // The alarm and break flags still age from D.FIRST_TRUN_IN_STOCK_TIME, so this range
            // selects by one date and the flags count by another.
            parser.Sql("FIRST_TRUN_IN_STOCK_TIMEEND", @"           AND TRUNC(MM.CREATED_DATE) <  TO_DATE(@FIRST_TRUN_IN_STOCK_TIMEEND, 'YYYY-MM-DD') + 1", DbDataType.General);
            // Groups by dealer and brand. The UNION ALL branch adds a total per brand, with 合计 as
            // the dealer name.
            parser.Sql(@"           ) T
                           GROUP BY T.DLR_SHORT_NAME, t.CAR_BRAND_CN
                         UNION ALL
                         (
                           SELECT CAR_BRAND_CN,
                                '合计' AS DLR_SHORT_NAME,
                                NVL(SUM(ALARM_DAY), 0) AS ALARM_DAY_COUNT,
                                NVL(SUM(BREAK_DAY), 0) AS BREAK_DAY_COUNT
                           FROM (SELECT G.DLR_ID,
                                        C.CAR_BRAND_CN,
                                        G.DLR_SHORT_NAME,
                                        (CASE
                                          WHEN ((TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                                               NVL(S.WARN_DAY, 0)) <
                                               TRUNC(SYSDATE)) AND
                                               (TRUNC(SYSDATE) <=
                                               (TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                                               NVL(S.EXTEND_DAY, 0))) THEN
                                           1
                                          ELSE
                                           0
                                        END) AS ALARM_DAY,
                                        (CASE
                                          WHEN (TRUNC(SYSDATE) >
                                               (TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                                               NVL(S.EXTEND_DAY, 0))) THEN
                                           1
                                          ELSE
                                           0
                                        END) AS BREAK_DAY
                                   FROM T_VE_BU_PUR_ORDER       M,
                                        T_VE_BU_PUR_ORDER_D     D,
                                         T_VE_BU_IN_STORE_ORDER MM,
                                   (SELECT *
                                      FROM T_VE_BU_IN_STORE_ORDER_D DD
                                     WHERE DD.INSTOCK_TYPE = 'H4'
                                       AND not EXISTS
                                     (SELECT 1
                                              FROM T_VE_BU_IN_STORE_ORDER_D DDD
                                             WHERE DDD.VIN = DD.VIN
                                               AND DDD.INSTOCK_TYPE = 'H4'
                                               AND DDD.CREATED_DATE > DD.CREATED_DATE)) DD,
                                   T_VE_DB_CAR_STOCK_HOUSE H,
                                    T_MDM_ORG_DLR           G,
                                   T_VE_DB_DLC_EXTEND_WARN S,
                                   T_MDM_CAR_BRAND C
                             WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                               AND M.PURCHASE_ORDER_TYPE_ID IN ('1', '2', '7', '8', '9')
                               AND M.CASH_TYPE_ID = '3'
                               AND G.ORG_TYPE IN ('1','3')");
            // The total branch gets the same status rule, so its sums match the dealer rows.
            if (dicParam.ContainsKey("DISPLAY_METHOD"))
            {
                if (dicParam["DISPLAY_METHOD"] == "")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('600','700','910')");
                }
                else if (dicParam["DISPLAY_METHOD"] == "0")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('600')");
                }
                else if (dicParam["DISPLAY_METHOD"] == "1")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('700','910')");
                }
            }

            // Same joins, including the org link through G.
            parser.Sql(@" AND MM.IN_STORE_ID = DD.IN_STORE_ID
                       AND DD.VIN = D.VIN
                       AND DD.CAR_STOCK_HOUSE_ID = H.CAR_STOCK_HOUSE_ID
                       AND TRUNC(MM.CREATED_DATE) <= TRUNC(SYSDATE)
                       AND TRUNC(MM.CREATED_DATE) >= TRUNC(D.ASSIGN_DATE)
                       AND S.DLR_ID = M.DLR_ID
                       AND G.DLR_ID=M.DLR_ID
                       AND S.STOCK_HOUSE_ID = DD.CAR_STOCK_HOUSE_ID
                       AND S.CAR_BRAND_CODE = C.CAR_BRAND_CODE");
            // Brand again, under the same parameter name.
            parser.Sql("CAR_BRAND_CODE", @"           AND S.CAR_BRAND_CODE =@CAR_BRAND_CODE", DbDataType.General);
            // The dealer limit is repeated so that the totals cover the same dealers as the rows
            // above them.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // A second ToSqlInCondition call produces the same text, since it depends only on
                // DLR_ID.
                parser.Sql(ToSqlInCondition(dicParam["DLR_ID"].ToString(), "S.DLR_ID", 600));
            }
            else
            {
                // The user lookup runs a second time here with the same USER_ID; the first result
                // is not kept for this branch.
                IDictionary<string, string> dicParam1 = new Dictionary<string, string>();
                //获取经销商
                dicParam1["USER_ID"] = dicParam["USER_ID"];
                DCommonRule dcomm = new DCommonRule();
                string _DLR_ID = dcomm.QueryUserDealer(dicParam1);
                parser.Sql(StringHelper.GetQueryConditionUseOr(_DLR_ID, "S.DLR_ID", 600));
            }
            // Same date range as the first SELECT.
            parser.Sql("FIRST_TRUN_IN_STOCK_TIMESTART", @"           AND TRUNC(MM.CREATED_DATE) >= TO_DATE(@FIRST_TRUN_IN_STOCK_TIMESTART, 'YYYY-MM-DD')", DbDataType.General);
            parser.Sql("FIRST_TRUN_IN_STOCK_TIMEEND", @"           AND TRUNC(MM.CREATED_DATE) <  TO_DATE(@FIRST_TRUN_IN_STOCK_TIMEEND, 'YYYY-MM-DD') + 1", DbDataType.General);
            // This closes the total SELECT; no ORDER BY is written, and the result columns take
            // their names from the first SELECT, so the totals appear under DLR_SHORT_NAME as 合计.
            parser.Sql(@"            ) T
                          GROUP BY CAR_BRAND_CN
                                   )
                        ");
            // The paged result holds the dealer rows followed by the brand totals.
            return parser.QueryPage(dicParam);
        }

     /// <summary>
        /// 查询代理店的整数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDFDLCOverTimeWarningDLRAll(IDictionary<string, string> dicParam)
        {
            // This reads USER_ID when DLR_ID is empty or missing, unlike the warehouse export,
            // which never reads it.
            SqlQueryParser parser = new SqlQueryParser();
            // This is the export of the per-dealer counts, with Chinese headings. The outer X
            // wrapper lets ROWNUM number the combined rows.
            parser.Sql(@"SELECT ROWNUM 序号,X.*  FROM (
        SELECT T.CAR_BRAND_CN 品牌,
       T.DLR_SHORT_NAME 专营店,
       SUM(ALARM_DAY) AS 即将超期数,
       SUM(BREAK_DAY) AS 已经超期数
  FROM (SELECT G.DLR_ID,
               C.CAR_BRAND_CN,
               G.DLR_SHORT_NAME,
               (CASE
                 WHEN ((TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                      NVL(S.WARN_DAY, 0)) < TRUNC(SYSDATE)) AND
                      (TRUNC(SYSDATE) <= (TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                      NVL(S.EXTEND_DAY, 0))) THEN
                  1
                 ELSE
                  0
               END) AS ALARM_DAY,
               (CASE
                 WHEN (TRUNC(SYSDATE) > (TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                      NVL(S.EXTEND_DAY, 0))) THEN
                  1
                 ELSE
                  0
               END) AS BREAK_DAY
          FROM T_VE_BU_PUR_ORDER       M,
               T_VE_BU_PUR_ORDER_D     D,
                T_VE_BU_IN_STORE_ORDER MM,
               (SELECT *
                  FROM T_VE_BU_IN_STORE_ORDER_D DD
                 WHERE DD.INSTOCK_TYPE = 'H4'
                   AND not EXISTS
                 (SELECT 1
                          FROM T_VE_BU_IN_STORE_ORDER_D DDD
                         WHERE DDD.VIN = DD.VIN
                           AND DDD.INSTOCK_TYPE = 'H4'
                           AND DDD.CREATED_DATE > DD.CREATED_DATE)) DD,
               T_VE_DB_CAR_STOCK_HOUSE H,
                T_MDM_ORG_DLR           G,
               T_VE_DB_DLC_EXTEND_WARN S,
               T_MDM_CAR_BRAND C
         WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
           AND M.PURCHASE_ORDER_TYPE_ID IN ('1', '2', '7', '8', '9')
           AND M.CASH_TYPE_ID = '3'
           AND G.ORG_TYPE IN ('1','3')");
            // The status rule matches the paged dealer counts.
            if (dicParam.ContainsKey("DISPLAY_METHOD"))
            {
                if (dicParam["DISPLAY_METHOD"] == "")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('600','700','910')");
                }
                else if (dicParam["DISPLAY_METHOD"] == "0")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('600')");
                }
                else if (dicParam["DISPLAY_METHOD"] == "1")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('700','910')");
                }
            }

            // Same joins as the paged dealer query, with G linked through M.DLR_ID.
            parser.Sql(@" AND MM.IN_STORE_ID = DD.IN_STORE_ID
                           AND DD.VIN = D.VIN
                           AND DD.CAR_STOCK_HOUSE_ID = H.CAR_STOCK_HOUSE_ID
                           AND TRUNC(MM.CREATED_DATE) <= TRUNC(SYSDATE)
                           AND TRUNC(MM.CREATED_DATE) >= TRUNC(D.ASSIGN_DATE)
                           AND S.DLR_ID = M.DLR_ID
                           AND G.DLR_ID=M.DLR_ID
                           AND S.STOCK_HOUSE_ID = DD.CAR_STOCK_HOUSE_ID
                           AND S.CAR_BRAND_CODE = C.CAR_BRAND_CODE");
            // Brand filter, bound as @CAR_BRAND_CODE.
            parser.Sql("CAR_BRAND_CODE", @"           AND S.CAR_BRAND_CODE =@CAR_BRAND_CODE", DbDataType.General);
            // The same dealer rule as the paged dealer query: explicit ids in batches of 600, or
            // else the dealers of the user.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // Explicit ids are quoted and split into IN lists of at most 600 by
                // ToSqlInCondition.
                parser.Sql(ToSqlInCondition(dicParam["DLR_ID"].ToString(), "S.DLR_ID", 600));
            }
            else
            {
                // Without DLR_ID this path reads USER_ID and throws if it is missing.
                IDictionary<string, string> dicParam1 = new Dictionary<string, string>();
                //获取经销商
                dicParam1["USER_ID"] = dicParam["USER_ID"];
                DCommonRule dcomm = new DCommonRule();
                // The user's dealers go through StringHelper on S.DLR_ID, as in the paged query.
                string _DLR_ID = dcomm.QueryUserDealer(dicParam1);
                parser.Sql(StringHelper.GetQueryConditionUseOr(_DLR_ID, "S.DLR_ID", 600));
            }
            // The range selects on the stock-in record day, as in the paged dealer counts.
            parser.Sql("FIRST_TRUN_IN_STOCK_TIMESTART", @"           AND TRUNC(MM.CREATED_DATE) >= TO_DATE(@FIRST_TRUN_IN_STOCK_TIMESTART, 'YYYY-MM-DD')", DbDataType.General);
            parser.Sql("FIRST_TRUN_IN_STOCK_TIMEEND", @"           AND TRUNC(MM.CREATED_DATE) <  TO_DATE(@FIRST_TRUN_IN_STOCK_TIMEEND, 'YYYY-MM-DD') + 1", DbDataType.General);
            // The brand totals are appended with 合计 as the dealer name.
            parser.Sql(@"           ) T
                           GROUP BY T.DLR_SHORT_NAME, t.CAR_BRAND_CN
                         UNION ALL
                         (
                           SELECT CAR_BRAND_CN,
                                '合计' AS DLR_SHORT_NAME,
                                NVL(SUM(ALARM_DAY), 0) AS ALARM_DAY_COUNT,
                                NVL(SUM(BREAK_DAY), 0) AS BREAK_DAY_COUNT
                           FROM (SELECT G.DLR_ID,
                                        C.CAR_BRAND_CN,
                                        G.DLR_SHORT_NAME,
                                        (CASE
                                          WHEN ((TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                                               NVL(S.WARN_DAY, 0)) <
                                               TRUNC(SYSDATE)) AND
                                               (TRUNC(SYSDATE) <=
                                               (TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                                               NVL(S.EXTEND_DAY, 0))) THEN
                                           1
                                          ELSE
                                           0
                                        END) AS ALARM_DAY,
                                        (CASE
                                          WHEN (TRUNC(SYSDATE) >
                                               (TRUNC(D.FIRST_TRUN_IN_STOCK_TIME) +
                                               NVL(S.EXTEND_DAY, 0))) THEN
                                           1
                                          ELSE
                                           0
                                        END) AS BREAK_DAY
                                   FROM T_VE_BU_PUR_ORDER       M,
                                        T_VE_BU_PUR_ORDER_D     D,
                                         T_VE_BU_IN_STORE_ORDER MM,
                                   (SELECT *
                                      FROM T_VE_BU_IN_STORE_ORDER_D DD
                                     WHERE DD.INSTOCK_TYPE = 'H4'
                                       AND not EXISTS
                                     (SELECT 1
                                              FROM T_VE_BU_IN_STORE_ORDER_D DDD
                                             WHERE DDD.VIN = DD.VIN
                                               AND DDD.INSTOCK_TYPE = 'H4'
                                               AND DDD.CREATED_DATE > DD.CREATED_DATE)) DD,
                                   T_VE_DB_CAR_STOCK_HOUSE H,
                                    T_MDM_ORG_DLR           G,
                                   T_VE_DB_DLC_EXTEND_WARN S,
                                   T_MDM_CAR_BRAND C
                             WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                               AND M.PURCHASE_ORDER_TYPE_ID IN ('1', '2', '7', '8', '9')
                               AND M.CASH_TYPE_ID = '3'
                               AND G.ORG_TYPE IN ('1','3')");
            // The total branch repeats the status rule so its sums cover the same lines.
            if (dicParam.ContainsKey("DISPLAY_METHOD"))
            {
                if (dicParam["DISPLAY_METHOD"] == "")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('600','700','910')");
                }
                else if (dicParam["DISPLAY_METHOD"] == "0")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('600')");
                }
                else if (dicParam["DISPLAY_METHOD"] == "1")
                {
                    parser.Sql(@"  AND D.PUR_STATUS IN ('700','910')");
                }
            }

            // Same joins as the first SELECT of this export.
            parser.Sql(@" AND MM.IN_STORE_ID = DD.IN_STORE_ID
                       AND DD.VIN = D.VIN
                       AND DD.CAR_STOCK_HOUSE_ID = H.CAR_STOCK_HOUSE_ID
                       AND TRUNC(MM.CREATED_DATE) <= TRUNC(SYSDATE)
                       AND TRUNC(MM.CREATED_DATE) >= TRUNC(D.ASSIGN_DATE)
                       AND S.DLR_ID = M.DLR_ID
                       AND G.DLR_ID=M.DLR_ID
                       AND S.STOCK_HOUSE_ID = DD.CAR_STOCK_HOUSE_ID
                       AND S.CAR_BRAND_CODE = C.CAR_BRAND_CODE");
            // Brand again, under the same parameter name.
            parser.Sql("CAR_BRAND_CODE", @"           AND S.CAR_BRAND_CODE =@CAR_BRAND_CODE", DbDataType.General);
            // The dealer limit is repeated for the total branch.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // Same batched dealer condition as the first SELECT.
                parser.Sql(ToSqlInCondition(dicParam["DLR_ID"].ToString(), "S.DLR_ID", 600));
            }
            else
            {
                // The user lookup is repeated for this branch with the same USER_ID.
                IDictionary<string, string> dicParam1 = new Dictionary<string, string>();
                //获取经销商
                dicParam1["USER_ID"] = dicParam["USER_ID"];
                DCommonRule dcomm = new DCommonRule();
                string _DLR_ID = dcomm.QueryUserDealer(dicParam1);
                parser.Sql(StringHelper.GetQueryConditionUseOr(_DLR_ID, "S.DLR_ID", 600));
            }
            // Same date range as the first SELECT.
            parser.Sql("FIRST_TRUN_IN_STOCK_TIMESTART", @"           AND TRUNC(MM.CREATED_DATE) >= TO_DATE(@FIRST_TRUN_IN_STOCK_TIMESTART, 'YYYY-MM-DD')", DbDataType.General);
            parser.Sql("FIRST_TRUN_IN_STOCK_TIMEEND", @"           AND TRUNC(MM.CREATED_DATE) <  TO_DATE(@FIRST_TRUN_IN_STOCK_TIMEEND, 'YYYY-MM-DD') + 1", DbDataType.General);
            // Closes the total SELECT and the X wrapper. The headings 品牌, 专营店 and the two count
            // headings come from the first SELECT, and ROWNUM numbers the rows as the union
            // returns them, since no ORDER BY is given.
            parser.Sql(@"            ) T
                          GROUP BY CAR_BRAND_CN
                                   )
                    ) X
                        ");
            // Returns the full set without paging.
            return parser.Query(dicParam);
        }
    }
}
