/*
 * Maintains T_VE_DB_OCF_CANCEL_ORDER_RANGE, which holds for each base series a reservation time
 * window, a cancel-day range and an enabled flag. Two read methods apply the same joins to series
 * and brand master data and the same filters: one returns a page, the other a full table with an
 * enabled/disabled label. Both use BuildInList to turn comma-separated base-series IDs into a
 * quoted IN list. SaveOrderRangeSetData adds a row only when the base series has none yet.
 * UpdateOrderRangeSetData replaces a row by deleting it under its concurrency token and inserting
 * a new one. Dates travel as 'yyyy-mm-dd hh24:mi:ss' strings in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;


namespace EVRILIO.DataAccess.Vehicle.BaseData.OcfRule
{
    public class DOcfOrderRangeSet
    {
        /// <summary>
        /// Returns one page through QueryPage, sorted by series name, then base-series code, then
        /// most recently updated first. A row is kept only when its base series, car series and
        /// brand are all enabled. Because the brand test is in WHERE, rows with no matching brand
        /// row are excluded even though the brand join is a LEFT JOIN.
        /// </summary>
        public IDictionary<string, object> QueryOrderRangeSetData(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            sqlQueryParser.Sql(@"SELECT T.CANCEL_ORDER_RANGE_ID, /*ID*/
                               S.CAR_BRAND_CODE,
                               N.CAR_BRAND_CN,
                               B.BASE_SERIES_CODE, /*基准车系编码*/
                               B.BASE_CAR_SERIES_CN, /*基准车系名称*/
                               S.CAR_SERIES_CODE, /*车系编码*/
                               S.CAR_SERIES_CN, /*车系名称*/
                               T.BASE_SERIES_ID, /*基准车系ID*/
                               TO_CHAR(T.DESTINE_BEGIN_TIME,'YYYY-MM-DD HH24:MI:SS') DESTINE_BEGIN_TIME, /*受入预定开始日期*/
                               TO_CHAR(T.DESTINE_END_TIME,'YYYY-MM-DD HH24:MI:SS') DESTINE_END_TIME ,/*受入预定结束日期*/
                               T.CANCEL_DAYS, /*取消范围*/
                               T.IS_ENABLE, /*是否启用*/
                               T.UPDATE_CONTROL_ID /*并发控制ID*/
                          FROM T_VE_DB_OCF_CANCEL_ORDER_RANGE T
                         INNER JOIN T_MDM_VE_BASE_SERIES B ON T.BASE_SERIES_ID = B.BASE_SERIES_ID
                         INNER JOIN T_MDM_VE_CAR_SERIES S ON B.CAR_SERIES_ID = S.CAR_SERIES_ID
                          LEFT JOIN T_MDM_CAR_BRAND N ON S.CAR_BRAND_CODE = N.CAR_BRAND_CODE
                         WHERE 1 = 1
                           AND B.IS_ENABLE = '1'
                           AND S.IS_ENABLE = '1'
                           AND N.IS_ENABLE = '1'
                        ");

            // BASE_SERIES_ID may hold several comma-separated IDs. They are written into the SQL
            // text after quoting by BuildInList, not bound as parameters.
            if (dicParam.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID"]))
            {
                sqlQueryParser.Sql("   AND T.BASE_SERIES_ID IN (" + BuildInList(dicParam["BASE_SERIES_ID"]) + ") /*基准车系ID*/");
            }

            // Unlike BASE_SERIES_ID, these fragments are not guarded here; each is passed to Sql
            // together with its parameter name. CANCEL_DAYS keeps ranges of at most the given
            // days, so 7 matches 3 and 7 but not 10.
            sqlQueryParser.Sql("CANCEL_DAYS", "   AND T.CANCEL_DAYS <= @CANCEL_DAYS /*取消范围*/");
            sqlQueryParser.Sql("IS_ENABLE", "   AND T.IS_ENABLE = @IS_ENABLE /*是否启用*/");
            sqlQueryParser.Sql("CAR_BRAND_CODE", "   AND S.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/");
            sqlQueryParser.Sql(@" ORDER BY S.CAR_SERIES_CN, B.BASE_SERIES_CODE, T.LAST_UPDATED_DATE DESC
                        ");

            return sqlQueryParser.QueryPage(dicParam);
        }

        /// <summary>
        /// Uses the same joins, filters and order as QueryOrderRangeSetData but returns every
        /// matching row through Query for export. The column order differs, and IS_ENABLE_NAME
        /// labels '1' as 启用 and any other value as 停用.
        /// </summary>
        public DataTable QueryOrderRangeSetDataForExcel(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            sqlQueryParser.Sql(@"SELECT T.CANCEL_ORDER_RANGE_ID, /*ID*/
                               S.CAR_BRAND_CODE,
                               N.CAR_BRAND_CN,
                               S.CAR_SERIES_CN, /*车系名称*/
                               B.BASE_SERIES_CODE, /*基准车系编码*/
                               B.BASE_CAR_SERIES_CN, /*基准车系名称*/
                               S.CAR_SERIES_CODE, /*车系编码*/                           
                               T.BASE_SERIES_ID, /*基准车系ID*/
                               T.CANCEL_DAYS, /*取消范围*/
                               TO_CHAR(T.DESTINE_BEGIN_TIME,'YYYY-MM-DD HH24:MI:SS') DESTINE_BEGIN_TIME, /*受入预定开始日期*/
                               TO_CHAR(T.DESTINE_END_TIME,'YYYY-MM-DD HH24:MI:SS') DESTINE_END_TIME ,/*受入预定结束日期*/                         
                               T.IS_ENABLE, /*是否启用*/
                               DECODE(T.IS_ENABLE,'1','启用','停用') as IS_ENABLE_NAME,
                               T.UPDATE_CONTROL_ID /*并发控制ID*/
                          FROM T_VE_DB_OCF_CANCEL_ORDER_RANGE T
                         INNER JOIN T_MDM_VE_BASE_SERIES B ON T.BASE_SERIES_ID = B.BASE_SERIES_ID
                         INNER JOIN T_MDM_VE_CAR_SERIES S ON B.CAR_SERIES_ID = S.CAR_SERIES_ID
                          LEFT JOIN T_MDM_CAR_BRAND N ON S.CAR_BRAND_CODE = N.CAR_BRAND_CODE
                         WHERE 1 = 1
                           AND B.IS_ENABLE = '1'
                           AND S.IS_ENABLE = '1'
                           AND N.IS_ENABLE = '1'
                        ");

            if (dicParam.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID"]))
            {
                sqlQueryParser.Sql("   AND T.BASE_SERIES_ID IN (" + BuildInList(dicParam["BASE_SERIES_ID"]) + ") /*基准车系ID*/");
            }

            sqlQueryParser.Sql("CANCEL_DAYS", "   AND T.CANCEL_DAYS <= @CANCEL_DAYS /*取消范围*/");
            sqlQueryParser.Sql("IS_ENABLE", "   AND T.IS_ENABLE = @IS_ENABLE /*是否启用*/");
            sqlQueryParser.Sql("CAR_BRAND_CODE", "   AND S.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/");
            sqlQueryParser.Sql(@" ORDER BY S.CAR_SERIES_CN, B.BASE_SERIES_CODE, T.LAST_UPDATED_DATE DESC
                        ");

            return sqlQueryParser.Query(dicParam);
        }

        /// <summary>
        /// Splits on commas, trims spaces and then outer single quotes from each item, doubles any
        /// quote left inside, and wraps the item in quotes. For example, "A1, 'B2'" gives 'A1','B2'
        /// and O'K gives 'O''K'. An empty item, as from a trailing comma, becomes ''.
        /// </summary>
        private static string BuildInList(string value)
        {
            List<string> items = new List<string>();
            foreach (string item in value.Split(','))
            {
                string id = item.Trim().Trim('\'');
                items.Add("'" + id.Replace("'", "''") + "'");
            }
            return string.Join(",", items.ToArray());
        }

        /// <summary>
        /// Edits a row by deleting it and inserting a replacement, so the row gets new
        /// CANCEL_ORDER_RANGE_ID and UPDATE_CONTROL_ID values from SYS_GUID(); anything holding the
        /// old ID must re-query. Both statements run on tran, and a zero-row result from either one
        /// throws.
        /// </summary>
        public IDictionary<string, object> UpdateOrderRangeSetData(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            string sqlstrDel = @" DELETE FROM T_VE_DB_OCF_CANCEL_ORDER_RANGE
                WHERE 1 = 1
                  AND CANCEL_ORDER_RANGE_ID = @CANCEL_ORDER_RANGE_ID
                  AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            // The delete matches the caller's UPDATE_CONTROL_ID as well as the ID. A row changed
            // or removed since it was read therefore yields zero rows and the exception before
            // anything is inserted.
            int iRetDel = SqlQueryParser.Update(sqlstrDel, dicParam, tran, "CANCEL_ORDER_RANGE_ID", "UPDATE_CONTROL_ID");
            if (iRetDel < 1)
            {
                throw new Exception("删除失败");
            }

            string sqlstrAdd = @"INSERT INTO T_VE_DB_OCF_CANCEL_ORDER_RANGE
                (CANCEL_ORDER_RANGE_ID, /*ID*/
                 BASE_SERIES_ID, /*基准车系ID*/
                 DESTINE_BEGIN_TIME, /*受入预定开始日期*/
                 DESTINE_END_TIME, /*受入预定结束日期*/
                 CANCEL_DAYS, /*取消范围*/
                 IS_ENABLE, /*是否启用*/
                 UPDATE_CONTROL_ID, /*并发控制ID*/
                 CREATOR,
                 CREATED_DATE,
                 MODIFIER,
                 LAST_UPDATED_DATE)
              VALUES
                (SYS_GUID(),
                 @BASE_SERIES_ID, /*基准车系ID*/
                 to_date(@DESTINE_BEGIN_TIME,'yyyy-mm-dd hh24:mi:ss'), /*受入预定开始日期*/
                 to_date(@DESTINE_END_TIME,'yyyy-mm-dd hh24:mi:ss'), /*受入预定结束日期*/
                 @CANCEL_DAYS, /*取消范围*/
                 @IS_ENABLE, /*是否启用*/
                 SYS_GUID(), /*并发控制ID*/
                 @USER_ID,
                 sysdate,
                 @USER_ID,
                 sysdate)";

            // Only these six parameters are bound. The two dates must be strings in the
            // 'yyyy-mm-dd hh24:mi:ss' form the queries produce with TO_CHAR, or to_date fails.
            int iRetAdd = SqlQueryParser.Update(sqlstrAdd, dicParam, tran, "BASE_SERIES_ID", "DESTINE_BEGIN_TIME", "DESTINE_END_TIME", "CANCEL_DAYS", "IS_ENABLE", "USER_ID");
            if (iRetAdd < 1)
            {
                throw new Exception("新增失败");
            }

            result["FLAG"] = "1";
            result["USER_MSG"] = "修改OCF预答复采购单取消范围设置成功";
            return result;
        }

        /// <summary>
        /// Adds one range row unless a row, enabled or not, already exists for the base series.
        /// </summary>
        public IDictionary<string, object> SaveOrderRangeSetData(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();

            SqlQueryParser sqlQueryParserCheck = new SqlQueryParser();
            sqlQueryParserCheck.Sql(@"SELECT *
                          FROM T_VE_DB_OCF_CANCEL_ORDER_RANGE
                         WHERE 1 = 1
                        ");
            sqlQueryParserCheck.Sql("BASE_SERIES_ID", "   AND BASE_SERIES_ID = @BASE_SERIES_ID");
            // The duplicate check is not given tran, unlike the insert that follows.
            DataTable dataTableCheck = sqlQueryParserCheck.Query(dicParam);

            // A duplicate returns FLAG "1", the same flag as success, without inserting anything;
            // only USER_MSG tells the two outcomes apart.
            if (dataTableCheck.Rows.Count > 0)
            {
                result["FLAG"] = "1";
                result["USER_MSG"] = "该基准车系已经存在,不能重复添加!";
                return result;
            }

            string sqlstrAdd = @"INSERT INTO T_VE_DB_OCF_CANCEL_ORDER_RANGE
                (CANCEL_ORDER_RANGE_ID, /*ID*/
                 BASE_SERIES_ID, /*基准车系ID*/
                 DESTINE_BEGIN_TIME, /*受入预定开始日期*/
                 DESTINE_END_TIME, /*受入预定结束日期*/
                 CANCEL_DAYS, /*取消范围*/
                 IS_ENABLE, /*是否启用*/
                 UPDATE_CONTROL_ID, /*并发控制ID*/
                 CREATOR,
                 CREATED_DATE,
                 MODIFIER,
                 LAST_UPDATED_DATE)
              VALUES
                (SYS_GUID(),
                 @BASE_SERIES_ID, /*基准车系ID*/
                 to_date(@DESTINE_BEGIN_TIME,'yyyy-mm-dd hh24:mi:ss'), /*受入预定开始日期*/
                 to_date(@DESTINE_END_TIME,'yyyy-mm-dd hh24:mi:ss'), /*受入预定结束日期*/
                 @CANCEL_DAYS, /*取消范围*/
                 @IS_ENABLE, /*是否启用*/
                 SYS_GUID(), /*并发控制ID*/
                 @USER_ID,
                 sysdate,
                 @USER_ID,
                 sysdate)";

            // The new row's ID and UPDATE_CONTROL_ID both come from SYS_GUID(), and CREATOR and
            // MODIFIER both take USER_ID.
            int iRetAdd = SqlQueryParser.Update(sqlstrAdd, dicParam, tran, "BASE_SERIES_ID", "DESTINE_BEGIN_TIME", "DESTINE_END_TIME", "CANCEL_DAYS", "IS_ENABLE", "USER_ID");
            if (iRetAdd < 1)
            {
                throw new Exception("新增失败");
            }

            result["FLAG"] = "1";
            result["USER_MSG"] = "新增OCF预答复采购单取消范围设置成功";
            return result;
        }
    }
}
