/*
 * Reads, inserts and updates stock cycle settings kept per dealer and car brand. The query method
 * uses SqlQueryParser to build SQL in steps: a fixed select over a dealer-brand view left-joined
 * to the cycle table, optional filters taken from the parameter dictionary, then an ordering. It
 * returns either every row or a page. The exist check looks up rows by brand and dealer inside a
 * transaction, the insert adds a row, and the update changes the cycle under an UPDATE_CONTROL_ID
 * check. The query returns DLR_STOCK_CYCLE_ID and UPDATE_CONTROL_ID, which the update expects back
 * in its parameters.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 说明:理论库存周期设定Dao
    /// 创建时间:2012-2-15
    /// </summary>
    public class DTheoryInventoryPeriod
    {
        /// <summary>
        /// 查询理论库存周期设定信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryTheoryInventoryPeriodInfo(IDictionary<string, object> dicParam)
        {
            SqlQueryParser qc = new SqlQueryParser();

            // Because of the left join, dealer-brand pairs that have no cycle row still appear,
            // with null STOCK_CYCLE, DLR_STOCK_CYCLE_ID and UPDATE_CONTROL_ID. IS_SELECTED is the
            // constant '0' on every row.
            qc.Sql(@"SELECT '0' IS_SELECTED,
                                ROWNUM R,
                               A.CAR_SALE_BRAND_CODE CAR_BRAND_CODE,
                               A.CAR_SALE_BRAND_CN CAR_BRAND_CN,
                               A.BIG_AREA_NAME,
                               A.SMALL_AREA_NAME,
                               A.PROVINCE_NAME,
                               A.CITY_NAME,
                               A.DLR_ID,
                               A.DLR_SHORT_NAME,
                               T.STOCK_CYCLE,
                               T.DLR_STOCK_CYCLE_ID,
                               T.UPDATE_CONTROL_ID
                          FROM V_CYVATRA_DLR_SALE_BRAND_INFO A
                          LEFT JOIN t_ve_db_dlr_stock_cycle T ON A.CAR_SALE_BRAND_CODE =
                                                                 T.CAR_BRAND_CODE
                                                             AND A.DLR_ID = T.DLR_ID
                         WHERE A.IS_ENABLE = '1' 
                               AND A.ORG_TYPE IN ('1','3')");
            // Each filter is added only when its key exists and its value's text is non-empty. The
            // value is read with ToString, so it must not be null.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"].ToString()))
            {
                // The comma-separated brand list is written into the SQL text through ToSqlInList,
                // not bound as a parameter. For example, "A, 'B'" becomes 'A','B'.
                qc.Sql(@"     AND A.CAR_SALE_BRAND_CODE IN (" + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + ")");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                // Binds @CAR_BRAND_CODE from dicParam under the key given as the first argument.
                qc.Sql("CAR_BRAND_CODE", @"   AND A.CAR_SALE_BRAND_CODE=@CAR_BRAND_CODE");
            }
            if (dicParam.ContainsKey("STOCK_CYCLE") && !string.IsNullOrEmpty(dicParam["STOCK_CYCLE"].ToString()))
            {
                // This filter is on a column of the joined table, so dealer-brand pairs that have
                // no cycle row have a null STOCK_CYCLE and drop out once it is applied.
                qc.Sql("STOCK_CYCLE", @"      AND T.STOCK_CYCLE=@STOCK_CYCLE");
            }
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // DLR_ID can hold several comma-separated IDs, which are inlined in the same way
                // as the brand list.
                qc.Sql(@"           AND A.DLR_ID IN (" + ToSqlInList(dicParam["DLR_ID"]) + ")");
            }
            // ORDER BY is appended after every optional filter so that it follows the full WHERE
            // clause.
            qc.Sql(@" ORDER BY A.BIG_AREA_ORDER_NO,
                      A.SMALL_AREA_ORDER_NO,
                      A.PROVINCE_ORDER_NO,
                      A.CITY_ORDER_NO,
                      A.DLR_ORDER_NO");
            // IS_ALL must be present in dicParam. "1" returns the whole table under the key
            // DT_RESULT. Any other value hands paging to QueryPage with the same parameters.
            if (dicParam["IS_ALL"].ToString() == "1")
            {
                DataTable dtResult = qc.Query(dicParam);
                IDictionary<string, object> pageResult = new Dictionary<string, object>();
                pageResult["DT_RESULT"] = dtResult;
                return pageResult;
            }
            else
            {
                return qc.QueryPage(dicParam);
            }

        }

        /// <summary>
        /// 将逗号分隔的值转换为安全的SQL IN列表
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToSqlInList(object value)
        {
            // Splits on every comma, so an empty segment such as the middle of "A,,B" ends up as
            // ''.
            string[] items = value.ToString().Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // Strips one pair of surrounding quotes before the item is re-quoted, so " 'AB' "
                // gives 'AB' rather than '''AB'''. A lone "'" is shorter than 2 characters, keeps
                // its quote and becomes ''''.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                // Doubles any inner quote, so O'K becomes 'O''K'.
                items[i] = "'" + item.Replace("'", "''") + "'";
            }
            return string.Join(",", items);
        }

        /// <summary>
        /// 修改理论库存周期设定
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateTheoryInventoryPeriod(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The WHERE matches on the ID and UPDATE_CONTROL_ID, so zero rows means the ID no
            // longer exists or the row was changed since it was read; every successful update
            // gives the row a new UPDATE_CONTROL_ID via SYS_GUID().
            int nResult = SqlQueryParser.Update(
                       @"UPDATE VE.T_VE_DB_DLR_STOCK_CYCLE
                                SET 
                                    
                                    STOCK_CYCLE = @STOCK_CYCLE,
                                   
                                    MODIFIER = @USER_ID,
                                    LAST_UPDATED_DATE = SYSDATE,
                                    
                                    
                                    UPDATE_CONTROL_ID = SYS_GUID()
                              WHERE DLR_STOCK_CYCLE_ID = @DLR_STOCK_CYCLE_ID
                                AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID"
                       , dicParam, tran, new string[] { "USER_ID", "DLR_STOCK_CYCLE_ID", "STOCK_CYCLE", "UPDATE_CONTROL_ID" });
            // Turns a zero row count into ConcurrencyException, so a caller cannot take a stale or
            // missing row for a successful update.
            if (nResult <= 0)
            {
                throw new ConcurrencyException();
            }

            return nResult;
        }
        /// <summary>
        /// 新增理论库存周期设定
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int InsertTheoryInventoryPeriod(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The new row gets two separate SYS_GUID values, one for its ID and one for its
            // control ID. USER_ID is written as both creator and modifier, and IS_ENABLE is set to
            // '1'.
            int nResult = SqlQueryParser.Update(
                @"INSERT INTO T_VE_DB_DLR_STOCK_CYCLE
                (DLR_STOCK_CYCLE_ID,
                 DLR_ID,
                 STOCK_CYCLE,
                 CAR_BRAND_CODE,
                 CREATOR,
                 CREATED_DATE,
                 MODIFIER,
                 LAST_UPDATED_DATE,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID)
              VALUES
                (SYS_GUID(),
                 @DLR_ID,
                 @STOCK_CYCLE,
                 @CAR_BRAND_CODE,
                 @USER_ID,
                 SYSDATE,
                 @USER_ID,
                 SYSDATE,
                 '1',
                 SYS_GUID())", dicParam, tran, new string[] { "DLR_ID", "STOCK_CYCLE", "CAR_BRAND_CODE", "USER_ID" });

           
            // Returns the affected row count. Unlike the update, it does not check that count.
            return nResult;
        }
        /// <summary>
        /// 验证理论库存周期设定是否已经存在
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable ExistTheoryInventoryPeriod(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser qc = new SqlQueryParser();
            // WHERE 1 = 1 lets each later fragment start with AND.
            qc.Sql(@"SELECT *
                          FROM T_VE_DB_DLR_STOCK_CYCLE E
                         WHERE 1 = 1
                        ");
            qc.Sql("CAR_BRAND_CODE", "   AND E.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            qc.Sql("DLR_ID", "   AND E.DLR_ID = @DLR_ID");
            // Runs inside the caller's transaction and returns all columns of matching rows. An
            // empty table means no setting exists for that brand and dealer.
            return qc.Query(dicParam, tran);
        }
    }
}
