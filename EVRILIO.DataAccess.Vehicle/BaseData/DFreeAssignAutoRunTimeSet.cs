/*
 * Stores each brand's schedule of weekday-and-time run moments in T_VE_DB_FREE_ASSIGN_AUTO_RUN.
 * The two query methods read a brand's enabled rows back as distinct weekday names and distinct
 * HH24:MI times, which are the two DataTables AssignAutoRunTime takes. Saving copies the brand's
 * existing rows into T_VE_DB_FREE_ASSIGN_AUTO_LOG, deletes the enabled ones, then inserts one row
 * per weekday-time pair. Each inserted row is stamped with the next concrete occurrence from
 * getFreeAssignDate. All writes use the caller's transaction, which this class never commits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;
using System.Data.Common;
using System.Collections;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 免息配板漏斗自动运行时机设置
    /// </summary>
    public class DFreeAssignAutoRunTimeSet
    {
        private string PATHsql = "CYVATRA/整车管理/基础数据/采购类/免息配板漏斗自动运行时机设置/";
        /// <summary>
        /// Returns the distinct weekday names of the brand's enabled run moments, as Oracle's
        /// TO_CHAR(..., 'DAY') text, so several moments on one weekday collapse into one row.
        /// Throws DataAccessException before querying when CAR_BRAND_CODE is missing or empty.
        /// </summary>
        public DataTable QueryFreeAssignAutoRunDay(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //入参验证
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
                {
                throw new DataAccessException("品牌编码[CAR_BRAND_CODE]不能为空;");
            }
            //查询
            SqlQueryParser parser = new SqlQueryParser();
            // WHERE 1 = 1 lets the brand fragment appended next begin with AND.
            parser.Sql(@" SELECT DISTINCT TO_CHAR(T.RUNTIME, 'DAY') AS RUNTIMEDAY
                              FROM T_VE_DB_FREE_ASSIGN_AUTO_RUN T
                             WHERE 1 = 1
                               AND T.IS_ENABLE = '1'
                        ");
            parser.Sql("CAR_BRAND_CODE", @"       AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NVarChar);
            return parser.Query(dicParam,tran);
        }
        /// <summary>
        /// Projects times as HH24:MI, so a run at 08:30 on Monday and another at 08:30 on Friday
        /// give a single 08:30 row; the day list and the time list are independent and do not
        /// record which time belonged to which day.
        /// </summary>
        public DataTable QueryFreeAssignAutoRunTime(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //入参验证
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("品牌编码[CAR_BRAND_CODE]不能为空;");
            }
            //查询
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT DISTINCT TO_CHAR(T.RUNTIME, 'HH24:MI') AS RUNTIME
                                                FROM T_VE_DB_FREE_ASSIGN_AUTO_RUN T
                                               WHERE 1 = 1
                                                 AND T.IS_ENABLE = '1'
                                    ");
            parser.Sql("CAR_BRAND_CODE", @"             AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NVarChar);
            return parser.Query(dicParam,tran);
        }

        /// <summary>
        /// The dictionary indexer and casts need the AssignAutoRunDaySet DataTable (column
        /// RUNTIMEDAY), the AssignAutoRunTimeSet DataTable (column RUNTIME), USER_ID and
        /// CAR_BRAND_CODE; a missing key fails there, before the explicit checks below.
        /// </summary>
        public void AssignAutoRunTime(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            /*获取前台选中的时机和日期*/
            DataTable AssignAutoRunDaySet = (DataTable)dicParam["AssignAutoRunDaySet"];
            DataTable AssignAutoRunTimeSet = (DataTable)dicParam["AssignAutoRunTimeSet"];

            IDictionary<string, string> dicInData = dicParam.DicConstructWithChange();
            // Values are copied with ToString(), so a null value throws NullReferenceException
            // here; the checks below then only catch empty strings.
            dicInData["USER_ID"] = dicParam["USER_ID"].ToString();
            dicInData["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
            //入参验证
            if (!dicInData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicInData["USER_ID"]))
              {
                throw new DataAccessException("操作人ID[USER_ID]不能为空;");
            }
            if (!dicInData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicInData["CAR_BRAND_CODE"]))
              {
                throw new DataAccessException("品牌编码[CAR_BRAND_CODE]不能为空;");
            }

            /*根据产品线编码先保存旧的信息*/
            string OldStr= @"   INSERT INTO T_VE_DB_FREE_ASSIGN_AUTO_LOG
                            (FREE_ASSIGN_AUTO_RUN_ID /*免息配板漏斗自动运行时机设置ID*/,
                             RUNTIME /*运行时机*/,
                             CAR_BRAND_CODE /*品牌编码*/,
                             CREATOR /*创建人*/,
                             CREATED_DATE /*创建时间*/,
                             MODIFIER /*最后更新人员*/,
                             LAST_UPDATED_DATE /*最后更新时间*/,
                             IS_ENABLE /*是否可用*/,
                             UPDATE_CONTROL_ID /*并发控制字段*/)
                            SELECT FREE_ASSIGN_AUTO_RUN_ID /*免息配板漏斗自动运行时机设置ID*/,
                                   RUNTIME /*运行时机*/,
                                   CAR_BRAND_CODE /*品牌编码*/,
                                   CREATOR /*创建人*/,
                                   CREATED_DATE /*创建时间*/,
                                   MODIFIER /*最后更新人员*/,
                                   LAST_UPDATED_DATE /*最后更新时间*/,
                                   IS_ENABLE /*是否可用*/,
                                   UPDATE_CONTROL_ID
                              FROM T_VE_DB_FREE_ASSIGN_AUTO_RUN
                             WHERE 1 = 1
                               AND CAR_BRAND_CODE = @CAR_BRAND_CODE";
            // Old rows are logged before the delete so the previous schedule survives; this copy
            // takes every row of the brand, while the delete removes only enabled ones.
            SqlQueryParser.Update(OldStr, dicInData, tran, "CAR_BRAND_CODE");

            /*删除这个产品线的信息*/
            string deleteSql = @"DELETE FROM  T_VE_DB_FREE_ASSIGN_AUTO_RUN T
                                        WHERE 1 = 1
                                        AND T.IS_ENABLE = '1'
                                        AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE";
            // If either input table is empty, the loops insert nothing and the brand ends with no
            // enabled schedule.
            SqlQueryParser.Update(deleteSql, dicInData, tran, "CAR_BRAND_CODE");
            
            /*循环增加*/
             foreach (DataRow row in AssignAutoRunDaySet.Rows)
            {
                 // Every selected weekday is paired with every selected time, so 2 days and 3
                 // times insert 6 rows.
                 foreach (DataRow rowtime in AssignAutoRunTimeSet.Rows)
                 {
                     string strday = row["RUNTIMEDAY"].ToString();
                     string strtime = rowtime["RUNTIME"].ToString();
                     //获取保存时间
                     string gtrunday = getFreeAssignDate(strday,strtime);
                     // getFreeAssignDate returns a DataTable cell's ToString(), which the INSERT
                     // parses back with TO_DATE and the 'YYYY/MM/DD HH24:MI:SS' mask.
                     dicInData["RUNTIME"] =gtrunday;

                     string sqlStr = @"INSERT INTO T_VE_DB_FREE_ASSIGN_AUTO_RUN (
                                               FREE_ASSIGN_AUTO_RUN_ID /*免息漏斗自动运行时机设置ID*/,
                                               RUNTIME /*运行时机*/,
                                               CAR_BRAND_CODE /*品牌编码*/,
                                               CREATOR /*创建人*/,
                                               CREATED_DATE /*创建时间*/,
                                               MODIFIER /*最后更新人员*/,
                                               LAST_UPDATED_DATE /*最后更新时间*/,
                                               IS_ENABLE /*是否可用*/,
                                               UPDATE_CONTROL_ID /*并发控制字段*/
                                          )
                                           VALUES(
                                               SYS_GUID(),
                                               TO_DATE(@RUNTIME,'YYYY/MM/DD HH24:MI:SS'),
                                               @CAR_BRAND_CODE,
                                               @USER_ID,
                                               SYSDATE,
                                               @USER_ID,
                                               SYSDATE,
                                               '1',
                                               SYS_GUID()
                                          )";
                     int ret = SqlQueryParser.Update(sqlStr, dicInData, tran,"RUNTIME","CAR_BRAND_CODE","USER_ID");
                     // An insert affecting no row stops the save; the log, the delete and any
                     // earlier inserts remain in the uncommitted transaction for the caller.
                     if (!(ret > 0))
                     {
                         throw new DataAccessException("保存免息漏斗自动运行时机设置失败！");
                     }
                 }
            }
        }
        /// <summary>
        /// 得到免息漏斗下次运行日期
        /// </summary>
        /// <param name="strday">日期</param>
        /// <param name="strtime">时间</param>
        /// <returns></returns>
        private string getFreeAssignDate(string strday, string strtime)
           {
            string strdatetime="";

            Dictionary<string, string> dicall = new Dictionary<string, string>();
            dicall["strtime"] = strtime;
            dicall["strday"] = strday;
              SqlQueryParser ParseStr = new SqlQueryParser();
            // Column 1 is today's weekday name in the same TO_CHAR 'DAY' form the day query
            // returns; column 0 is only the constant 1.
            ParseStr.Sql(@"SELECT 1,
                            TO_CHAR(SYSDATE, 'DAY') AS TODAY
                    FROM DUAL
                    WHERE 1 = 1");
            DataTable eeq = ParseStr.Query(dicall);
            string gettoday = eeq.Rows[0][1].ToString();
            // A plain string match: strday equals today's name only when it is in that same
            // TO_CHAR text. On a match, the run may still fall today.
            if (strday.Equals(gettoday))
            {
                StringBuilder sb=new StringBuilder();
                sb.Append(@"  SELECT 1,
              TO_DATE(((TO_CHAR(SYSDATE, 'YYYYMMDD')) || @STRTIME),
                      'YYYYMMDD HH24:MI')
        FROM DUAL
        WHERE 1 = 1
          AND SYSDATE < TO_DATE(((TO_CHAR(SYSDATE, 'YYYYMMDD')) ||  @STRTIME),
                                'YYYYMMDD HH24:MI')");
                IDictionary<string, string> paramInfo = new Dictionary<string, string>();
                paramInfo.Add("STRTIME",dicall["strtime"].ToString());
                
                
                DataTable gettoday1 = DBVairable.QueryDataByVairable(sb.ToString(), paramInfo, StringHelper.GetGUID());
                // This covers a match on the current weekday. At 10:00 on a Monday, Monday with
                // 14:00 gives today at 14:00, because the query keeps the row only while that
                // moment is after SYSDATE. Monday with 09:00 returns no row and falls through.
                if (gettoday1.Rows.Count == 1 && gettoday1 != null)
                {
                    strdatetime = gettoday1.Rows[0][1].ToString();
                }
                else 
                {
                    SqlQueryParser TODATE = new SqlQueryParser();
                    // NEXT_DAY returns the first such weekday strictly after SYSDATE, so a time
                    // already passed today moves to the same weekday one week later.
                    TODATE.Sql("STRDAY", @"SELECT TO_DATE((TO_CHAR(NEXT_DAY(SYSDATE, @STRDAY), 'YYYY-MM-DD') ||");
                    TODATE.Sql("STRTIME", @"               @STRTIME),");
                    TODATE .Sql(@"'YYYY-MM-DD HH24:MI:SS')FROM DUAL  ");          
                    DataTable affter = DBVairable.QueryDataByVairable(TODATE.ToString(), dicall, StringHelper.GetGUID());
                    strdatetime = affter.Rows[0][0].ToString();
                }
            }
            else 
            {
                StringBuilder sb=new StringBuilder();
                // For a different weekday, NEXT_DAY gives the coming date with that name, joined
                // with strtime; on a Monday, Wednesday yields the date two days ahead.
                sb.Append(@"SELECT TO_DATE((TO_CHAR(NEXT_DAY(SYSDATE, @STRDAY), 'YYYY-MM-DD') ||
                       @STRTIME),
                       'YYYY-MM-DD HH24:MI:SS')
                  FROM DUAL WHERE 1=1");
                DataTable affter = DBVairable.QueryDataByVairable(sb.ToString(), dicall, StringHelper.GetGUID());
                strdatetime = affter.Rows[0][0].ToString();
            }
            return strdatetime;
              
           }
    }
}
