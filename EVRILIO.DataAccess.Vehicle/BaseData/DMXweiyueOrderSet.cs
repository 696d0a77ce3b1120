/*
 * Reads and writes interest-free breach penalty settings in Oracle tables through SqlQueryParser,
 * with every method driven by a string-keyed parameter dictionary. One group of methods handles
 * the per-brand penalty rate for each break count: the query returns enabled rates, the save looks
 * the row up and then either logs and updates it or inserts it, and the delete disables it. A
 * second group handles per-dealer warning-day settings and break orders: a query lists dealers
 * with their settings, a save inserts or updates one setting per DataTable row, and a clear method
 * resets break-order flags per dealer. Updates match on the UPDATE_CONTROL_ID the caller last read
 * and write a fresh SYS_GUID(), so a stale token matches no rows and the method throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;

using VELTALIX.TEC.Data.Data2;
using EVRILIO.Tools;


namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// Holds no instance state that any method reads, so callers share state only through the
    /// transaction and the dictionaries they pass in.
    /// </summary>
    public class DMXweiyueOrderSet
    {
        /// <summary>
        /// Brand code is mandatory, so a caller can never list every brand's penalty rows at once;
        /// only enabled penalty rows whose brand is also enabled in the brand master are returned.
        /// </summary>
        public DataTable QueryMXweiyueOrderSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("传入品牌编码参数为空！");
            }
            SqlQueryParser parser = new SqlQueryParser();
            // PUNISH_RATE comes back twice: concatenated with '%' for display (a rate of 5 reads
            // "5%") and raw as PUNISH_NUM for arithmetic or editing.
            parser.Sql(@"                   SELECT A.FREE_PUNISH_ID /*免息处罚ID*/,
                                       A.PUNISH_RATE || '%' AS PUNISH_RATE /*处罚率*/,
                                        A.PUNISH_RATE AS PUNISH_NUM,/*处罚率数值*/
                                       A.BREAK_TIMES /*违约次数*/,
                                       A.CAR_BRAND_CODE /*车辆品牌编码*/,
                                       A.UPDATE_CONTROL_ID /*并发控制字段*/,
                                       B.CAR_BRAND_CN
                                  FROM T_VE_DB_FREE_PUNISH A
                                 INNER JOIN T_MDM_CAR_BRAND B ON A.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                                                             AND B.IS_ENABLE = '1'
                                 WHERE 1 = 1
                        ");
            // The keyed overload ties this fragment to the CAR_BRAND_CODE entry of the dictionary;
            // its value binds to @CAR_BRAND_CODE.
            parser.Sql("CAR_BRAND_CODE", @"           AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Like);
            // BREAK_TIMES is optional here, but the save method always supplies it, so there this
            // query narrows to a single brand and break-count pair.
            parser.Sql("BREAK_TIMES", @"           AND A.BREAK_TIMES = @BREAK_TIMES", DbDataType.Like);
            // The IS_ENABLE filter comes after the optional fragments so that it stays inside the
            // WHERE clause, ahead of ORDER BY.
            parser.Sql(@"           AND A.IS_ENABLE = '1'
                                 ORDER BY A.CAR_BRAND_CODE, A.BREAK_TIMES
                        ");
            // Runs inside the caller's transaction, so the save method's lookup sees rows written
            // earlier in the same transaction.
            return parser.Query(dicParam, tran);
        }
        /// <summary>
        /// Inserts or updates one penalty rate for a brand and break count; the caller's
        /// transaction should wrap it, because the update path writes a log row and then the main
        /// row.
        /// </summary>
        public void SaveMXweiyueOrderSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Messages for all missing fields are collected before the method throws, so one
            // exception reports every empty field, each on its own line.
            StringBuilder msg = new StringBuilder();
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                msg.Append("车辆品牌编码[CAR_BRAND_CODE]不能为空;");
                msg.Append("\n");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                msg.Append("操作人[USER_ID]不能为空;");
                msg.Append("\n");
            }
            if (!dicParam.ContainsKey("PUNISH_RATE") || string.IsNullOrEmpty(dicParam["PUNISH_RATE"]))
            {
                msg.Append("处罚率[PUNISH_RATE]不能为空;");
                msg.Append("\n");
            }
            if (!dicParam.ContainsKey("BREAK_TIMES") || string.IsNullOrEmpty(dicParam["BREAK_TIMES"]))
            {
                msg.Append("违约次数[BREAK_TIMES]不能为空;");
                msg.Append("\n");
            }
            
            if (msg.Length > 0)
            {
                throw new DataAccessException(msg.ToString());
            }

            // The lookup reuses the caller's dictionary, so CAR_BRAND_CODE and BREAK_TIMES (both
            // checked above) pick the existing row. For example, brand code A with BREAK_TIMES 2
            // finds the enabled row for A's second breach, if there is one.
            DataTable table = QueryMXweiyueOrderSet(tran, dicParam);

            int userUpdate;
            string sqlUpdate;
            // A matching row selects the update path; an empty result selects the insert path.
            if (table!=null&&table.Rows!=null&&table.Rows.Count>0)
            {
              
                // msg is empty here, because any earlier message already threw, so only these two
                // checks can fill it.
                if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
                {
                    msg.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                    msg.Append("\n");
                }
                if (!dicParam.ContainsKey("FREE_PUNISH_ID") || string.IsNullOrEmpty(dicParam["FREE_PUNISH_ID"]))
                {
                    msg.Append("免息处罚ID[FREE_PUNISH_ID]不能为空;");
                    msg.Append("\n");
                }
                if (msg.Length > 0)
                {
                    // A caller that sends no row ID or token is treated as adding a new entry, so
                    // an existing brand and break-count pair is reported as an existing batch with
                    // that number rather than as missing fields.
                    throw new DataAccessException("第" + dicParam["BREAK_TIMES"].ToString() + "批次已存在!");
                }
                // Copies the current row into the log table under a new SYS_GUID() key, keeping
                // its old rate, token and dates but recording the caller as MODIFIER. The token is
                // matched here too, so the log is written only when the following update can also
                // match.
                string LogSql = @"INSERT INTO T_VE_DB_FREE_PUNISH_LOG
                      (FREE_PUNISH_ID /*免息处罚ID*/,
                       PUNISH_RATE /*处罚率*/,
                       BREAK_TIMES /*违约次数*/,
                       CAR_BRAND_CODE /*车辆品牌编码*/,
                       CREATOR /*创建人*/,
                       CREATED_DATE /*创建时间*/,
                       MODIFIER /*最后更新人员*/,
                       LAST_UPDATED_DATE /*最后更新时间*/,
                       IS_ENABLE /*是否可用*/,
                       UPDATE_CONTROL_ID /*并发控制字段*/)
                      SELECT SYS_GUID() /*免息处罚ID*/,
                             PUNISH_RATE /*处罚率*/,
                             BREAK_TIMES /*违约次数*/,
                             CAR_BRAND_CODE /*车辆品牌编码*/,
                             CREATOR /*创建人*/,
                             CREATED_DATE /*创建时间*/,
                             @USER_ID /*最后更新人员*/,
                             LAST_UPDATED_DATE /*最后更新时间*/,
                             IS_ENABLE /*是否可用*/,
                             UPDATE_CONTROL_ID
                        FROM T_VE_DB_FREE_PUNISH
                       WHERE FREE_PUNISH_ID = @FREE_PUNISH_ID
                         AND BREAK_TIMES = @BREAK_TIMES
                         AND CAR_BRAND_CODE = @CAR_BRAND_CODE
                         AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                int count = SqlQueryParser.Update(LogSql, dicParam, tran, new string[] { "USER_ID", "FREE_PUNISH_ID", "BREAK_TIMES", "CAR_BRAND_CODE","UPDATE_CONTROL_ID" });
                // Zero copied rows means the ID, brand, break count or token did not match; this
                // is reported as a concurrency failure before the main row is touched.
                if (count <= 0)
                {
                    throw new ConcurrencyException("新增免息违约处罚设置日志失败！");
                }
               
                // Only PUNISH_RATE changes; BREAK_TIMES and the brand are keys here, and a new
                // SYS_GUID() token makes every other holder of the old token fail its next save.
                sqlUpdate = @"UPDATE T_VE_DB_FREE_PUNISH
                                   SET PUNISH_RATE       = @PUNISH_RATE /*处罚率*/,
                                       MODIFIER          = @USER_ID /*最后更新人员*/,
                                       LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                       UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                 WHERE 1 = 1
                                   AND FREE_PUNISH_ID = @FREE_PUNISH_ID
                                   AND BREAK_TIMES = @BREAK_TIMES
                                   AND CAR_BRAND_CODE = @CAR_BRAND_CODE
                                   AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
              
                // The name list follows the order in which the placeholders appear in the SQL
                // text.
                userUpdate = SqlQueryParser.Update(sqlUpdate, dicParam, tran, new string[] { "PUNISH_RATE", "USER_ID"
                    , "FREE_PUNISH_ID", "BREAK_TIMES", "CAR_BRAND_CODE", "UPDATE_CONTROL_ID" });
                if (userUpdate <= 0)
                {
                    throw new ConcurrencyException("更新免息违约处罚设置失败！");
                }
            }
            else
            {
                // A new row gets SYS_GUID() for both its ID and its token, IS_ENABLE '1', and the
                // caller as both creator and modifier.
                sqlUpdate = @"INSERT INTO T_VE_DB_FREE_PUNISH
                                  (FREE_PUNISH_ID /*免息处罚ID*/,
                                   PUNISH_RATE /*处罚率*/,
                                   BREAK_TIMES /*违约次数*/,
                                   CAR_BRAND_CODE /*车辆品牌编码*/,
                                   CREATOR /*创建人*/,
                                   CREATED_DATE /*创建时间*/,
                                   MODIFIER /*最后更新人员*/,
                                   LAST_UPDATED_DATE /*最后更新时间*/,
                                   IS_ENABLE /*是否可用*/,
                                   UPDATE_CONTROL_ID /*并发控制字段*/)
                                VALUES
                                  (SYS_GUID(),
                                   @PUNISH_RATE,
                                   @BREAK_TIMES,
                                   @CAR_BRAND_CODE,
                                   @USER_ID,
                                   SYSDATE,
                                   @USER_ID,
                                   SYSDATE,
                                   '1',
                                   SYS_GUID())";
               
                // USER_ID is listed twice, once for each @USER_ID placeholder, in the order
                // CREATOR then MODIFIER.
                userUpdate = SqlQueryParser.Update(sqlUpdate, dicParam, tran, new string[] { "PUNISH_RATE", "BREAK_TIMES", "CAR_BRAND_CODE", "USER_ID", "USER_ID" });
                if (userUpdate <= 0)
                {
                    throw new ConcurrencyException("新增免息违约处罚设置失败！");
                }
            }
        }
        /// <summary>
        /// Disables rather than deletes a penalty row: the row stays in the table, but both query
        /// filters on IS_ENABLE = '1' stop returning it.
        /// </summary>
        public void DeleteMXweiyueOrderSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // As in the save method, all missing fields are gathered into one message before
            // throwing.
            StringBuilder msg = new StringBuilder();
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                msg.Append("车辆品牌编码[CAR_BRAND_CODE]不能为空;");
                msg.Append("\n");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                msg.Append("操作人[USER_ID]不能为空;");
                msg.Append("\n");
            }
            if (!dicParam.ContainsKey("BREAK_TIMES") || string.IsNullOrEmpty(dicParam["BREAK_TIMES"]))
            {
                msg.Append("违约次数[BREAK_TIMES]不能为空;");
                msg.Append("\n");
            }
            if (!dicParam.ContainsKey("FREE_PUNISH_ID") || string.IsNullOrEmpty(dicParam["FREE_PUNISH_ID"]))
            {
                msg.Append("免息处罚ID[FREE_PUNISH_ID]不能为空;");
                msg.Append("\n");
            }
            if (msg.Length > 0)
            {
                throw new DataAccessException(msg.ToString());
            }


            // IS_ENABLE is set to 'O', so the row no longer matches IS_ENABLE = '1'; the token is
            // also rotated, so older copies of the row can no longer be saved.
            string sqlDelete = @"UPDATE T_VE_DB_FREE_PUNISH
                               SET IS_ENABLE         = 'O' /*使用状态*/,
                                   MODIFIER          = @USER_ID /*最后更新人员*/,
                                   LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND FREE_PUNISH_ID = @FREE_PUNISH_ID
                               AND BREAK_TIMES = @BREAK_TIMES
                               AND CAR_BRAND_CODE = @CAR_BRAND_CODE
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            // UPDATE_CONTROL_ID is bound from the dictionary as well, and the WHERE clause
            // requires it to equal the stored token.
            int countDelete = SqlQueryParser.Update(sqlDelete, dicParam, tran, new string[] { "USER_ID", "FREE_PUNISH_ID", "BREAK_TIMES", "CAR_BRAND_CODE", "UPDATE_CONTROL_ID" });
            // A stale token or an already disabled row (whose token has changed) matches nothing
            // and lands here as a DataAccessException, not a ConcurrencyException.
            if (countDelete <= 0)
            {
                throw new DataAccessException("删除免息违约处罚信息失败！");
            }
        }
        //专营店免息违约查询
        public DataTable QueryOrderMXweiyueSet(IDictionary<string, string> dicParam)
        {
            
            // Lists one row per dealer and sales brand from the dealer view, filtered to ORG_TYPE
            // '1' or '3'. The left join keeps dealers with no enabled setting, with every F column
            // null.
            SqlQueryParser parser = new SqlQueryParser();
             // WEIYUE_DAYS counts break orders still flagged BREAK_QCSTATUS '0', correlated on
             // F.DLR_ID; a dealer with no enabled setting has a null F.DLR_ID, so its count is 0
             // even if it has such orders.
             parser.Sql(@"SELECT A.CAR_SALE_BRAND_CN AS CAR_BRAND_CN, /*品牌*/
                       A.AREA_ID,
                       A.AREA_NAME, /*地区*/
                       A.BIG_AREA_NAME, /*大区*/
                       A.PROVINCE_NAME, /* 省份*/
                       A.CITY_NAME, /*城市*/
                       A.DLR_SHORT_NAME, /* 专营店简称*/
                       (SELECT COUNT(1)
                          FROM T_VE_DB_FREE_BREAK_ORDER X
                         WHERE X.DLR_ID = F.DLR_ID
                           AND X.BREAK_QCSTATUS = '0') AS WEIYUE_DAYS, /*违约天数*/
                       F.FREE_BREAK_ID /*免息违约ID*/,
                       A.DLR_ID /*专营店ID*/,
                       F.DUE_WARN_DAYS /*到期预警天数*/,
                       F.BREAK_WARN_DAYS /*违约预警天数*/,
                       F.BREAK_LIMIT_DAYS /*违约极限天数*/,
                       A.CAR_SALE_BRAND_CODE AS CAR_BRAND_CODE /*车辆品牌编码*/,
                       F.IS_ENABLE /*是否可用*/,
                       F.UPDATE_CONTROL_ID /*并发控制字段*/
                  FROM V_CYVATRA_DLR_SALE_BRAND_INFO A
                  LEFT JOIN T_VE_DB_FREE_BREAK F ON A.DLR_ID = F.DLR_ID
                                                AND A.CAR_SALE_BRAND_CODE=F.CAR_BRAND_CODE
                                                AND F.IS_ENABLE = '1'
                 WHERE 1 = 1
                   AND A.ORG_TYPE IN ('1', '3') ");
             // FREE_BREAK_ID is applied to the A alias, the dealer view, not to the joined F
             // table.
             parser.Sql("FREE_BREAK_ID", @"           AND A.FREE_BREAK_ID = @FREE_BREAK_ID", DbDataType.Like);
            // The dealer-list condition is appended only when DLR_IDS holds a non-empty string,
            // and StringHelper builds the SQL text from that value rather than from a bound
            // parameter.
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "A.DLR_ID", 600));
            }
             // Filters on the view's sales brand, which is also the value returned as
             // CAR_BRAND_CODE.
             parser.Sql("CAR_BRAND_CODE", @"           AND A.CAR_SALE_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Like);
             // Sorts by the view's geographic ordering columns from zone down to dealer, so the
             // order follows that hierarchy rather than the dealer names.
             parser.Sql(@"       ORDER BY  A.ZONE_ORDER_NO, /*地区排列顺序*/
          A.BIG_AREA_ORDER_NO, /*大区排列顺序*/
          A.SMALL_AREA_ORDER_NO, /*小区排列顺序*/
          A.PROVINCE_ORDER_NO, /*省份排列顺序*/
          A.CITY_ORDER_NO, /*城市排列顺序*/
          A.DLR_ORDER_NO /*专营店排列顺序*/ 
                        ");
                // Runs outside any transaction; the cast gives null the DbTransaction type that
                // this call expects.
                return parser.Query(dicParam, (DbTransaction)null);
        }
        //清除违约标识
        public void ClearMxWeiYue(System.Data.Common.DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // One string dictionary is reused for every row; DLR_ID is overwritten on each pass,
            // and USER_ID is set once.
            IDictionary<string, string> dicParamString = new Dictionary<string, string>();
            // The rows arrive as a DataTable stored under OrderMXweiyueSet; a null or empty table
            // stops the method before anything is written.
            DataTable dic = (DataTable)dicParam["OrderMXweiyueSet"];
            if (dic==null||dic.Rows.Count<=0)
            {
                throw new DataAccessException("没有传入专营店免息违约数据！");
            }
            dicParamString["USER_ID"] = dicParam["USER_ID"].ToString();
            foreach (DataRow row in dic.Rows)
            {
                // Only DLR_ID is read from each row, so a dealer that appears twice is simply
                // processed twice.
                dicParamString["DLR_ID"] = row["DLR_ID"].ToString();

                SqlQueryParser parser = new SqlQueryParser();
                // First count: every break order for the dealer not yet cleared (BREAK_QCSTATUS
                // '0').
                parser.Sql(@"       SELECT COUNT(1)
                                              FROM T_VE_DB_FREE_BREAK_ORDER A
                        ")
                    .Sql("DLR_ID", @"                     WHERE A.DLR_ID = @DLR_ID")
                    .Sql(@"                       AND A.BREAK_QCSTATUS = '0'
                        ");
                DataTable table = parser.Query(dicParamString, tran);

                // COUNT(1) always returns exactly one row, so Rows[0][0] holds the count.
                int breakSum = int.Parse(table.Rows[0][0].ToString());


                SqlQueryParser parserCf = new SqlQueryParser();
                // Second count: the uncleared orders that are also flagged as penalised
                // (BREAK_CFSTATUS '1').
                parserCf.Sql(@"       SELECT COUNT(1)
                                              FROM T_VE_DB_FREE_BREAK_ORDER A
                        ")
                    .Sql("DLR_ID", @"                     WHERE A.DLR_ID = @DLR_ID")
                   .Sql(@"                       AND A.BREAK_QCSTATUS = '0'
                                                      AND A.BREAK_CFSTATUS = '1'
                        "); ;
                DataTable tableCf = parserCf.Query(dicParamString, tran);
                int breakCfSum = int.Parse(tableCf.Rows[0][0].ToString());


                //当前预警的单据数量和当前已经处罚单数量相同，则清除专营店违约处罚状态
                if (breakSum == breakCfSum)
                {

                    // Runs only when every uncleared order is penalised. For example, counts of 3
                    // and 3 set all three to '1', while counts of 3 and 2 change nothing, and
                    // counts of 0 and 0 run the update with no matching rows. The affected-row
                    // count is not checked.
                    SqlQueryParser.Update(@"                 UPDATE T_VE_DB_FREE_BREAK_ORDER A
                                          SET A.BREAK_QCSTATUS    = '1',  /* 清除处罚状态*/
                                              A.MODIFIER          = @USER_ID,  /*处罚状态*/
                                              A.LAST_UPDATED_DATE = SYSDATE
                                        WHERE A.DLR_ID = @DLR_ID 
                                          AND A.BREAK_CFSTATUS = '1'
                                          AND A.BREAK_QCSTATUS = '0'"
                    , dicParamString, tran, new string[] { "USER_ID", "DLR_ID" });
                }       
            }
        }
        //采购单违约保存
        public void SaveOrderMXweiyueSet(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Expects one DataTable row per dealer and brand, as returned by
            // QueryOrderMXweiyueSet, with values edited by the user.
            DataTable dic = (DataTable)dicParam["OrderMXweiyueSet"];
            if (dic==null||dic.Rows.Count==0)
            {
                throw new DataAccessException("没有传入免息采购单违约信息设置数据！");
            }
            // Built from the incoming dictionary; from here on it is the only dictionary passed to
            // the SQL calls, with per-row keys overwritten on each pass.
            IDictionary<string, string> dicParamString = ObjectExtentions.DicConstructWithChange(dicParam);
            dicParamString["USER_ID"] = dicParam["USER_ID"].ToString();


            // Counts rows saved by either branch; the final check compares it with the table's row
            // count.
            int countSave = 0;

            foreach (DataRow row in dic.Rows)
            {
                // Each value is trimmed, and DBNull.ToString() yields an empty string, so a null
                // or blank cell fails the empty checks below.
                dicParamString["DLR_ID"] = row["DLR_ID"].ToString().Trim();
                dicParamString["DLR_SHORT_NAME"] = row["DLR_SHORT_NAME"].ToString().Trim();
                dicParamString["DUE_WARN_DAYS"] = row["DUE_WARN_DAYS"].ToString().Trim();
                dicParamString["BREAK_WARN_DAYS"] = row["BREAK_WARN_DAYS"].ToString().Trim();
                dicParamString["BREAK_LIMIT_DAYS"] = row["BREAK_LIMIT_DAYS"].ToString().Trim();
                dicParamString["CAR_BRAND_CODE"] = row["CAR_BRAND_CODE"].ToString().Trim();

                // The keys were just assigned, so ContainsKey is always true; these checks act as
                // empty-value checks, and the first empty field throws without checking the rest.
                if (!dicParamString.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParamString["DLR_ID"]))
                {
                    throw new DataAccessException("专营店ID[DLR_ID]不能为空;");
                }
                if (!dicParamString.ContainsKey("DLR_SHORT_NAME") || string.IsNullOrEmpty(dicParamString["DLR_SHORT_NAME"]))
                {
                    throw new DataAccessException("专营店名称[DLR_SHORT_NAME]不能为空;");
                }
                if (!dicParamString.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParamString["CAR_BRAND_CODE"]))
                {
                    throw new DataAccessException("车辆品牌编码[CAR_BRAND_CODE]不能为空;");
                }
                if (!dicParamString.ContainsKey("DUE_WARN_DAYS") || string.IsNullOrEmpty(dicParamString["DUE_WARN_DAYS"]))
                {
                    throw new DataAccessException("到期预警天数[DUE_WARN_DAYS]不能为空;");
                }
                if (!dicParamString.ContainsKey("BREAK_WARN_DAYS") || string.IsNullOrEmpty(dicParamString["BREAK_WARN_DAYS"]))
                {
                    throw new DataAccessException("违约预警天数[BREAK_WARN_DAYS]不能为空;");
                }
                if (!dicParamString.ContainsKey("BREAK_LIMIT_DAYS") || string.IsNullOrEmpty(dicParamString["BREAK_LIMIT_DAYS"]))
                {
                    throw new DataAccessException("违约极限天数[BREAK_LIMIT_DAYS]不能为空;");
                }
                //校验无符号整型
                if (!StringHelper.IsSignlessInter(row["DUE_WARN_DAYS"].ToString().Trim()))
                {
                    // The day values must pass StringHelper.IsSignlessInter, and the message names
                    // the dealer so the user can find the bad row.
                    throw new DataAccessException("专营店[" + row["DLR_SHORT_NAME"].ToString().Trim() + "]的到期预警天数格式不正确，请输入正整数");
                }
                if (!StringHelper.IsSignlessInter(row["BREAK_WARN_DAYS"].ToString().Trim()))
                {
                    throw new DataAccessException("专营店[" + row["DLR_SHORT_NAME"].ToString().Trim() + "]的违约预警天数格式不正确，请输入正整数");
                }
                if (!StringHelper.IsSignlessInter(row["BREAK_LIMIT_DAYS"].ToString().Trim()))
                {
                    throw new DataAccessException("专营店[" + row["DLR_SHORT_NAME"].ToString().Trim() + "]的违约极限天数格式不正确，请输入正整数");
                }
                // Counts the enabled settings for this dealer and brand to choose between update
                // and insert.
                SqlQueryParser parser = new SqlQueryParser();
                parser.Sql(@"SELECT 
                             COUNT(1)
                         FROM  T_VE_DB_FREE_BREAK A
                         WHERE 1=1 
                         AND A.IS_ENABLE='1'
                         ")
                    .Sql("DLR_ID", "AND A.DLR_ID=@DLR_ID ")
                    .Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");

                DataTable queryTable = parser.Query(dicParamString, tran);
                // COUNT(1) returns one row, so Rows[0][0] is the count as text; "0" means there is
                // no enabled setting yet.
                string queryCancount = queryTable.Rows[0][0].ToString();

                int userUpdate;
                string sqlUpdate;
                if (queryTable != null && queryCancount != "0")
                {

                    // The ID and token are read from the current row only on this path; on the
                    // insert path, values left by an earlier row stay in the dictionary but are
                    // not named in that call.
                    dicParamString["UPDATE_CONTROL_ID"] = row["UPDATE_CONTROL_ID"].ToString().Trim();
                    dicParamString["FREE_BREAK_ID"] = row["FREE_BREAK_ID"].ToString().Trim();
                    if (!dicParamString.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParamString["UPDATE_CONTROL_ID"]))
                    {
                        throw new DataAccessException("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                    }
                    if (!dicParamString.ContainsKey("FREE_BREAK_ID") || string.IsNullOrEmpty(dicParamString["FREE_BREAK_ID"]))
                    {
                        throw new DataAccessException("免息违约ID[FREE_BREAK_ID]不能为空;");
                    }
                    // The WHERE clause requires an enabled row with the same ID, dealer, brand and
                    // token; a new SYS_GUID() token is written so that other copies of the row go
                    // stale.
                    sqlUpdate = @"UPDATE T_VE_DB_FREE_BREAK
                                   SET DUE_WARN_DAYS     = @DUE_WARN_DAYS /*到期预警天数*/,
                                       BREAK_WARN_DAYS   = @BREAK_WARN_DAYS /*违约预警天数*/,
                                       BREAK_LIMIT_DAYS  = @BREAK_LIMIT_DAYS /*违约极限天数*/,
                                       MODIFIER          = @USER_ID /*最后更新人员*/,
                                       LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                       UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                 WHERE 1 = 1
                                   AND IS_ENABLE = '1'
                                   AND FREE_BREAK_ID = @FREE_BREAK_ID
                                   AND DLR_ID = @DLR_ID
                                   AND CAR_BRAND_CODE = @CAR_BRAND_CODE
                                   AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                    // A zero count here means the row was changed or disabled since it was read,
                    // which is reported as a ConcurrencyException naming the dealer.
                    userUpdate = SqlQueryParser.Update(sqlUpdate, dicParamString, tran, new string[] { "DUE_WARN_DAYS", "BREAK_WARN_DAYS"
                    , "BREAK_LIMIT_DAYS", "USER_ID", "FREE_BREAK_ID", "DLR_ID", "CAR_BRAND_CODE", "UPDATE_CONTROL_ID" });
                    if (userUpdate <= 0)
                    {
                        throw new ConcurrencyException("专营店：" + row["DLR_SHORT_NAME"].ToString().Trim() + "更新免息采购单违约信息设置失败！");
                    }
                    countSave++;
                }
                else
                {

                    // A new setting gets SYS_GUID() for its ID and token, IS_ENABLE '1', and the
                    // caller as creator and modifier.
                    sqlUpdate = @"INSERT INTO T_VE_DB_FREE_BREAK
                                  (FREE_BREAK_ID /*免息违约ID*/,
                                   DLR_ID /*专营店ID*/,
                                   DUE_WARN_DAYS /*到期预警天数*/,
                                   BREAK_WARN_DAYS /*违约预警天数*/,
                                   BREAK_LIMIT_DAYS /*违约极限天数*/,
                                   CAR_BRAND_CODE /*车辆品牌编码*/,
                                   CREATOR /*创建人*/,
                                   CREATED_DATE /*创建时间*/,
                                   MODIFIER /*最后更新人员*/,
                                   LAST_UPDATED_DATE /*最后更新时间*/,
                                   IS_ENABLE /*是否可用*/,
                                   UPDATE_CONTROL_ID /*并发控制字段*/)
                                VALUES
                                  (SYS_GUID(),
                                   @DLR_ID,
                                   @DUE_WARN_DAYS,
                                   @BREAK_WARN_DAYS,
                                   @BREAK_LIMIT_DAYS,
                                   @CAR_BRAND_CODE,
                                   @USER_ID,
                                   SYSDATE,
                                   @USER_ID,
                                   SYSDATE,
                                   '1',
                                   SYS_GUID())";
                    // USER_ID appears twice to match the CREATOR and MODIFIER placeholders, in SQL
                    // order.
                    userUpdate = SqlQueryParser.Update(sqlUpdate, dicParamString, tran, new string[] { "DLR_ID", "DUE_WARN_DAYS"
                        , "BREAK_WARN_DAYS", "BREAK_LIMIT_DAYS", "CAR_BRAND_CODE", "USER_ID", "USER_ID" });
                    if (userUpdate <= 0)
                    {
                        throw new DataAccessException("专营店：" + row["DLR_SHORT_NAME"].ToString().Trim() + "新增免息采购单违约信息设置失败！");
                    }
                    countSave++;
                }
            }
            // Each loop pass either throws or adds one, so this check compares the saved total
            // with the number of rows passed in.
            if (countSave != dic.Rows.Count)
            {
                throw new DataAccessException("保存失败！");
            }
        }
        /// <summary>
        /// Returns a new, empty dictionary; the transaction and the parameters are not read.
        /// </summary>
        public IDictionary<string, object> MXweiyueOrderNotifySet(System.Data.Common.DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicRev = new Dictionary<string, object>();
            return dicRev;
        }
       
        private string PATHsql = "CYVATRA/整车管理/基础数据/采购类/免息采购单违约基础数据设置/";
    }
}
