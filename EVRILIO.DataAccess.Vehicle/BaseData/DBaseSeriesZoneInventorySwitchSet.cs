/*
 * Reads and writes the per-area stock switch for each base series. The read queries build every
 * pair of enabled base series and sales area that share a brand. They then left-join the stored
 * switch row, so a pair with no row is shown as switched off ('0'). The paged, full and export
 * queries share the same join and filters and differ only in columns and in whether the result is
 * paged. Multi-value base-series and area filters go through ToInList into quoted IN lists. Insert
 * and update take the caller's transaction, so committing is left to the caller.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 基准车系大区库存开关设置数据访问类
    /// </summary>
    public class DBaseSeriesZoneInventorySwitchSet
    {
        #region 查询区域

        /// <summary>
        /// 查询区域
        /// </summary>
        /// <param name="dicParam">查询字典</param>
        /// <returns>区域查询结果</returns>
        public IDictionary<string, object> QueryAreaInfo(IDictionary<string, string> dicParam)
        {
            // Returns a dictionary rather than a bare table so the caller gets the area list under
            // the key DT_AREA.
            IDictionary<string, object> dic = new Dictionary<string, object>();
            SqlQueryParser query = new SqlQueryParser();

            // UNION ALL adds one pseudo-area per brand, with AREA_ID '1' and the name '全部', in
            // front of the real areas. Columns are paired by position, so the view must expose
            // area id, area name, brand code and company id in that order.
            query.Sql(@"  SELECT * FROM (SELECT * FROM V_CYVATRA_VE_AREA_BRAND
union all
select '1'as AREA_ID ,'全部' as AREA_NAME ,CAR_BRAND_CODE,'HOST' COMPANYID FROM T_MDM_CAR_BRAND 
) where 1=1");
            // Without CAR_BRAND_CODE, the result holds the areas of every brand, and one '全部' row
            // per brand.
            query.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.NVarChar);

            // The rows are placed in the dictionary created above and are not returned directly.
            DataTable dtAera = query.Query(dicParam);

            dic["DT_AREA"] = dtAera;

            return dic;
        }

        #endregion

        #region 基准车系大区库存开关设置

        /// <summary>
        /// 查询大区库存开关设置 删选区域显示
        /// </summary>
        /// <param name="dicParam">查询字典</param>
        /// <returns>查询结果</returns>
        public IDictionary<string, object> QueryBaseSeriesZoneInventorySwitchSet(IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();

            // S.ZONE_SWITCH_ID and S.UPDATE_CONTROL_ID come back null for pairs with no switch
            // row. Callers need them to choose between insert and update, and to pass the control
            // id back into the update.
            query.Sql(@"SELECT AA.CAR_BRAND_CODE,
                               AA.CAR_BRAND_CN,
                               AA.BASE_SERIES_ID,
                               AA.BASE_CAR_SERIES_CNCODE,
                               AA.AREA_ID,
                               AA.AREA_NAME,
                               S.ZONE_SWITCH_ID,
                              NVL(s.assign_switch,'0') assign_switch,
                               S.IS_ENABLE,
                               S.UPDATE_CONTROL_ID FROM (SELECT B.BASE_SERIES_ID,
                                                           B.CAR_BRAND_CODE,
                                                           B.CAR_BRAND_CN,
                                                           B.BASE_CAR_SERIES_CNCODE,
                                                           A.AREA_ID,
                                                           A.AREA_NAME
                                                      FROM V_VE_BASE_BASESERIES B,
                                                           V_CYVATRA_VE_AREA_BRAND  A
                                                     WHERE B.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                                                       AND B.IS_ENABLE = '1') AA
                          LEFT JOIN T_VE_DB_ZONE_SWITCH S ON AA.BASE_SERIES_ID = S.BASE_SERIES_ID
                                                         AND AA.AREA_ID = S.AREA_ID
                         WHERE 1 = 1");
            query.Sql("CAR_BRAND_CODE", "   AND AA.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NVarChar);

            // This filter is added only when a non-empty value is present. An empty string would
            // otherwise produce an IN list of one empty literal.
            if (dicParam.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID"]))
            {
                // A comma-separated value such as "A, 'B'" becomes 'A','B' and is written straight
                // into the SQL text rather than bound as a parameter.
                query.Sql("   AND AA.BASE_SERIES_ID IN (" + ToInList(dicParam["BASE_SERIES_ID"]) + ")");
            }
            // NVL is applied here too, so filtering on '0' also matches pairs that have no switch
            // row yet.
            query.Sql("ASSIGN_SWITCH", "   AND NVL(S.ASSIGN_SWITCH, '0') = @ASSIGN_SWITCH", DbDataType.NVarChar);

            if (dicParam.ContainsKey("AREA_ID") && !string.IsNullOrEmpty(dicParam["AREA_ID"]))
            {
                query.Sql("   AND AA.AREA_ID IN (" + ToInList(dicParam["AREA_ID"]) + ")");
            }

            // The ORDER BY is appended after every filter, because any AND added after it would
            // make the statement invalid.
            query.Sql("   ORDER BY AA.BASE_SERIES_ID,AA.AREA_ID");

            // The same SQL as the full query below, run through QueryPage instead.
            return query.QueryPage(dicParam);
        }

        /// <summary>
        /// 查询大区库存开关设置
        /// </summary>
        /// <param name="dicParam">查询字典</param>
        /// <returns>查询结果</returns>
        public DataTable QueryBaseSeriesZoneInventorySwitchSetAll(IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();

            // This duplicates the paged statement, so any change to columns or filters has to be
            // made in both methods.
            query.Sql(@"SELECT AA.CAR_BRAND_CODE,
                               AA.CAR_BRAND_CN,
                               AA.BASE_SERIES_ID,
                               AA.BASE_CAR_SERIES_CNCODE,
                               AA.AREA_ID,
                               AA.AREA_NAME,
                               S.ZONE_SWITCH_ID,
                              NVL(s.assign_switch,'0') assign_switch,
                               S.IS_ENABLE,
                               S.UPDATE_CONTROL_ID FROM (SELECT B.BASE_SERIES_ID,
                                                           B.CAR_BRAND_CODE,
                                                           B.CAR_BRAND_CN,
                                                           B.BASE_CAR_SERIES_CNCODE,
                                                           A.AREA_ID,
                                                           A.AREA_NAME
                                                      FROM V_VE_BASE_BASESERIES B,
                                                           V_CYVATRA_VE_AREA_BRAND  A
                                                     WHERE B.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                                                       AND B.IS_ENABLE = '1') AA
                          LEFT JOIN T_VE_DB_ZONE_SWITCH S ON AA.BASE_SERIES_ID = S.BASE_SERIES_ID
                                                         AND AA.AREA_ID = S.AREA_ID
                         WHERE 1 = 1");
            query.Sql("CAR_BRAND_CODE", "   AND AA.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NVarChar);

            if (dicParam.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID"]))
            {
                query.Sql("   AND AA.BASE_SERIES_ID IN (" + ToInList(dicParam["BASE_SERIES_ID"]) + ")");
            }
            query.Sql("ASSIGN_SWITCH", "   AND NVL(S.ASSIGN_SWITCH, '0') = @ASSIGN_SWITCH", DbDataType.NVarChar);

            if (dicParam.ContainsKey("AREA_ID") && !string.IsNullOrEmpty(dicParam["AREA_ID"]))
            {
                query.Sql("   AND AA.AREA_ID IN (" + ToInList(dicParam["AREA_ID"]) + ")");
            }

            query.Sql("   ORDER BY AA.BASE_SERIES_ID,AA.AREA_ID");

            // Query returns every matching row as one table, with no paging.
            return query.Query(dicParam);
        }

        /// <summary>
        /// 导出大区库存开关设置
        /// </summary>
        /// <param name="dicParam">条件</param>
        /// <return>查询结果集</return>
        public DataTable ExportBaseSeriesZoneInventorySwitchSet(IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();

            // Column aliases become the export headers. DECODE turns switch value '1' into '开启',
            // and anything else, including a missing row, into '关闭'.
            query.Sql(@"SELECT AA.CAR_BRAND_CN 品牌,
                               AA.BASE_CAR_SERIES_CNCODE 基准车系,
                               AA.AREA_NAME 区域,
                               DECODE(NVL(S.ASSIGN_SWITCH,'0'),'1','开启','关闭') 库存开关
                          FROM (SELECT B.BASE_SERIES_ID,
                                       B.CAR_BRAND_CODE,
                                       B.CAR_BRAND_CN,
                                       B.BASE_CAR_SERIES_CNCODE,
                                       A.AREA_ID,
                                       A.AREA_NAME
                                  FROM V_VE_BASE_BASESERIES B, V_CYVATRA_VE_AREA_BRAND A
                                 WHERE B.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                                   AND B.IS_ENABLE = '1') AA
                          LEFT JOIN T_VE_DB_ZONE_SWITCH S ON AA.BASE_SERIES_ID = S.BASE_SERIES_ID
                                                         AND AA.AREA_ID = S.AREA_ID
                         WHERE 1 = 1");
            // The filters and their order match the two queries above, so an export shows the same
            // rows the user last filtered.
            query.Sql("CAR_BRAND_CODE", "   AND AA.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NVarChar);

            if (dicParam.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID"]))
            {
                query.Sql("   AND AA.BASE_SERIES_ID IN (" + ToInList(dicParam["BASE_SERIES_ID"]) + ")");
            }
            query.Sql("ASSIGN_SWITCH", "   AND NVL(S.ASSIGN_SWITCH, '0') = @ASSIGN_SWITCH", DbDataType.NVarChar);

            if (dicParam.ContainsKey("AREA_ID") && !string.IsNullOrEmpty(dicParam["AREA_ID"]))
            {
                query.Sql("   AND AA.AREA_ID IN (" + ToInList(dicParam["AREA_ID"]) + ")");
            }

            query.Sql(@"    ORDER BY AA.BASE_SERIES_ID, AA.AREA_ID");

            return query.Query(dicParam);
        }

        /// <summary>
        /// 基准车系大区库存开关设置-新增
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">存储数据字典</param>
        /// <return>新增条数</return>
        public int InsertBaseSeriesZoneInventorySwitchSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // SYS_GUID supplies both the new row id and the first concurrency token. USER_ID fills
            // both creator and modifier. The trailing names list the dictionary keys that are
            // bound as parameters.
            int cnt = SqlQueryParser.Update(@"   INSERT INTO T_VE_DB_ZONE_SWITCH
                   (ZONE_SWITCH_ID,
                    BASE_SERIES_ID,
                    ASSIGN_SWITCH,
                    CREATOR,
                    CREATED_DATE,
                    MODIFIER,
                    LAST_UPDATED_DATE,
                    IS_ENABLE,
                    UPDATE_CONTROL_ID,
                    AREA_ID)
                 VALUES
                   (SYS_GUID(),
                    @BASE_SERIES_ID,
                    @ASSIGN_SWITCH,
                    @USER_ID,
                    SYSDATE,
                    @USER_ID,
                    SYSDATE,
                    '1',
                    SYS_GUID(),
                    @AREA_ID)", dicParam, tran, "BASE_SERIES_ID", "ASSIGN_SWITCH", "USER_ID", "AREA_ID");
            // Returns the number of inserted rows, which is 1 for a single VALUES insert.
            return cnt;
        }

        /// <summary>
        /// 基准车系大区库存开关设置-修改
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">存储数据字典</param>
        /// <return>修改条数</return>
        public int UpdateBaseSeriesZoneInventorySwitchSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The row must be enabled and must match on id, base series, area and
            // UPDATE_CONTROL_ID. If another change or a disabled row breaks any of these, nothing
            // is updated.
            int cnt = SqlQueryParser.Update(@"      UPDATE T_VE_DB_ZONE_SWITCH
                       SET ASSIGN_SWITCH     = @ASSIGN_SWITCH,
                           MODIFIER          = @USER_ID,
                           LAST_UPDATED_DATE = SYSDATE
                     WHERE ZONE_SWITCH_ID = @ZONE_SWITCH_ID
                       AND BASE_SERIES_ID = @BASE_SERIES_ID
                       AND IS_ENABLE = '1'
                       AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                       AND AREA_ID = @AREA_ID", dicParam, tran, "ASSIGN_SWITCH", "USER_ID", "ZONE_SWITCH_ID", "BASE_SERIES_ID", "UPDATE_CONTROL_ID", "AREA_ID");
            // A count of 0 tells the caller that the row was missing, disabled or held a different
            // control id.
            return cnt;
        }

        /// <summary>
        /// 将逗号分隔的值转换为带引号的列表
        /// </summary>
        private static string ToInList(string value)
        {
            // Each comma-separated piece becomes one quoted literal, so 'A,B' yields two items.
            List<string> items = new List<string>();
            foreach (string part in value.Split(','))
            {
                // Surrounding spaces are removed before the quote check, so " 'B' " is recognised
                // as already quoted.
                string item = part.Trim();
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    // One outer pair of quotes is stripped and doubled inner quotes are undone:
                    // 'O''K' becomes O'K. This means quoted and unquoted input end up the same.
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                // Any remaining quote is doubled to keep it inside the literal, so O'K becomes
                // 'O''K'. An empty piece from "A,," adds ''.
                items.Add("'" + item.Replace("'", "''") + "'");
            }
            // The items are joined with commas, ready to sit between the IN parentheses the
            // callers write.
            return string.Join(",", items.ToArray());
        }
        #endregion
    }
}
