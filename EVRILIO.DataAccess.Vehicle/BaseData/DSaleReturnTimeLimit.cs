/*
 * Stores and reads sale-return time limits per dealer and brand in T_VE_DB_SALE_RETURN_TIME_LIMIT,
 * plus a per-brand on/off switch kept in system configuration through DSysInfoConfigure under one
 * fixed parameter code. Writes run in the caller's DbTransaction and read their values from the
 * caller's string dictionary, to which several methods add keys such as CREATOR, DLR_ID,
 * PARAMETER_CODE or DLR_ID_0, DLR_ID_1. The list queries left-join the dealer view to the limit
 * table, so a dealer without an enabled row still appears with defaults. Each insert and update of
 * the limit table gives UPDATE_CONTROL_ID a new SYS_GUID, and the value a query returns is what
 * UpdateQueryLimitAll must be given back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public partial class DSaleReturnTimeLimit
    {
        /// <summary>
        /// Writes the brand's on/off switch value, PARAMETER_VALUE, to system configuration.
        /// MODIFIER, CAR_BRAND_CODE and UPDATE_CONTROL_ID are required as well, and a missing or
        /// empty key stops the call before anything is written. QueryLimitEnableSet returns the
        /// current UPDATE_CONTROL_ID of this same configuration entry, which is the value to pass
        /// here.
        /// </summary>
        public void SaveLimitEnableSet(DbTransaction tran, IDictionary<String, String> dicParam)
        {
            try
            {

                // The null checks come first so the key lookups below never run on a null
                // dictionary; their exceptions are caught by the catch at the end and rethrown
                // with the same message.
                if (null == tran) { throw new DataAccessException("数据库事务不能为空"); }
                if (null == dicParam) { throw new DataAccessException("参数dicParameter不能为空"); }
                // Each required key must be present and non-empty; whitespace-only values pass,
                // since only String.IsNullOrEmpty is tested, so a MODIFIER of " " is accepted.
                if (!dicParam.ContainsKey("PARAMETER_VALUE") || String.IsNullOrEmpty(dicParam["PARAMETER_VALUE"]))
                {
                    throw new DataAccessException("参数PARAMETER_VALUE不能为空");
                }
                if (!dicParam.ContainsKey("MODIFIER") || String.IsNullOrEmpty(dicParam["MODIFIER"]))
                {
                    throw new DataAccessException("参数MODIFIER不能为空");
                }
                if (!dicParam.ContainsKey("CAR_BRAND_CODE") || String.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
                {
                    throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
                }
                if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || String.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
                {
                    throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
                }

                // Fixed configuration code for the switch; QueryLimitEnableSet reads the same
                // code, so both must change together.
                dicParam["PARAMETER_CODE"] = "SYS_VE_PV_00086";

                // The switch is stored under StaticConstant.MAIN_ID rather than a dealer, so any
                // DLR_ID the caller put in the dictionary is overwritten. Both keys are written
                // into the caller's dictionary and stay there after the call.
                dicParam["DLR_ID"] = StaticConstant.MAIN_ID;

                // Runs inside tran, so committing or rolling back is left to the caller.
                DSysInfoConfigure.UpdateSysInfo(tran, dicParam);
            }
            catch (Exception ex)
            {
                // Any failure, including the validation exceptions above, comes out as a new
                // DataAccessException carrying only the original message; the original exception
                // type and inner exception are not kept.
                throw new DataAccessException(ex.Message);
            }

        }


        /// <summary>
        /// Replaces every limit row of the brand: deletes the brand's rows, then inserts one fresh
        /// enabled row per qualifying dealer, all with the same times. Needs USER_ID, the four time
        /// keys and CAR_BRAND_CODE in dicParam. The result is the insert count only, so 0 means no
        /// dealer qualified even when rows were deleted.
        /// </summary>
        public int SaveLimitSet(DbTransaction tran, IDictionary<String, String> dicParam)
        {
            // CREATOR and MODIFIER are copied from USER_ID because the insert below binds those
            // names; the caller's dictionary keeps both keys afterwards.
            dicParam["CREATOR"] = dicParam["USER_ID"];
            dicParam["MODIFIER"] = dicParam["USER_ID"];

            // The delete and the insert share tran, so if the insert fails the caller can roll
            // back both and the old rows remain.
            String sql = @"
                    DELETE FROM  T_VE_DB_SALE_RETURN_TIME_LIMIT 
                      WHERE CAR_BRAND_CODE=@CAR_BRAND_CODE
                    ";
            // The trailing name is the statement's only placeholder; each Update call in this file
            // lists exactly the @ placeholders of its statement, so a placeholder added to SQL
            // needs its name added to that list.
            int i = SqlQueryParser.Update(sql, dicParam, tran, "CAR_BRAND_CODE");
            // Inserts one row for each dealer of the brand found in V_CYVATRA_DLR_SALE_BRAND_INFO with
            // ORG_TYPE '1' or '3'. If the view has no such dealer, nothing is inserted and the
            // brand is left with no rows after the delete.
            String sql1 = @"INSERT INTO T_VE_DB_SALE_RETURN_TIME_LIMIT
              (
              SALE_RETURN_TIME_LIMIT_ID,    
               DLR_ID,                      
               SALE_RETURN_BEGIN_DATE,      
               SALE_RETURN_END_DATE,        
               LIMIT_SALE_RETURN_BEGIN_DATE,
               LIMIT_SALE_RETURN_END_DATE,
               SALE_RETURN_LIMIT_ENABLE,    
               CREATOR,                     
               CREATED_DATE,                
               MODIFIER,                    
               LAST_UPDATED_DATE,           
               IS_ENABLE,                                  
               UPDATE_CONTROL_ID,           
               CAR_BRAND_CODE              
              )
              SELECT 
              sys_guid() AS SALE_RETURN_TIME_LIMIT_ID/*销退限制时间设置ID*/,    
               DLR_ID,                      
               to_date(@SALE_RETURN_BEGIN_DATE,'hh24:mi:ss') AS SALE_RETURN_BEGIN_DATE/*客户销退开始时间*/,      
               to_date(@SALE_RETURN_END_DATE,'hh24:mi:ss') AS  SALE_RETURN_END_DATE/*客户销退结束时间*/,        
               to_date(@LIMIT_SALE_RETURN_BEGIN_DATE,'yyyy-mm-dd hh24:mi:ss') AS LIMIT_SALE_RETURN_BEGIN_DATE/*限制销退开始时间*/,
               to_date(@LIMIT_SALE_RETURN_END_DATE,'yyyy-mm-dd hh24:mi:ss') AS LIMIT_SALE_RETURN_END_DATE/*限制销退结束时间*/,  
                '1' AS SALE_RETURN_LIMIT_ENABLE/*是否启用销退  是否启用 0不启用 1启用*/,    
                @CREATOR AS CREATOR/*创建人*/,                     
                SYSDATE/*创建时间*/,                
                @MODIFIER AS MODIFIER/*最后更新人*/,                    
                sysdate/*最后更新时间*/,           
                '1' AS IS_ENABLE/*是否可用*/,                   
                 sys_guid() AS UPDATE_CONTROL_ID/*并发控制字段*/,           
                 CAR_SALE_BRAND_CODE/*品牌编码*/            
               FROM V_CYVATRA_DLR_SALE_BRAND_INFO 
                    WHERE 1=1
                         AND ORG_TYPE IN ('1','3')
                        AND CAR_SALE_BRAND_CODE=@CAR_BRAND_CODE";

            // SALE_RETURN_BEGIN_DATE and SALE_RETURN_END_DATE are converted with 'hh24:mi:ss'
            // only, so they must be time strings such as 08:30:00 and Oracle supplies the date
            // part; the two limit dates need the full 'yyyy-mm-dd hh24:mi:ss' form.
            // SALE_RETURN_LIMIT_ENABLE and IS_ENABLE are always stored as '1'.
            int j = SqlQueryParser.Update(sql1, dicParam, tran, "SALE_RETURN_BEGIN_DATE", "SALE_RETURN_END_DATE", "LIMIT_SALE_RETURN_BEGIN_DATE", "LIMIT_SALE_RETURN_END_DATE", "CREATOR", "MODIFIER", "CAR_BRAND_CODE");

            // j counts rows inserted, one per qualifying dealer; the delete count i is not part of
            // the result.
            return j;
        }
        /// <summary>
        /// Returns one page of the brand-dealer list with each dealer's enabled limit row. A dealer
        /// without a row having IS_ENABLE '1' gets SALE_RETURN_LIMIT_ENABLE '0', the disabled label
        /// in both name columns, and null times and ids. Optional filters are DLR_ID as a
        /// comma-separated list, CAR_BRAND_CODE and LIMIT_ENABLE.
        /// </summary>
        public IDictionary<String, Object> QueryLimit(IDictionary<String, String> dicParam)
        {

            SqlQueryParser db = new SqlQueryParser();
            // The inline view does the join and the outer SELECT only adds ROWNUM; because the
            // ORDER BY sits inside the view, ROWNUM follows the sorted order, so the first dealer
            // by area name gets 1. The view is left open here and closed by the ')' at the end of
            // the ORDER BY text.
            db.Sql(@"SELECT ROWNUM,
                               CAR_BRAND_CODE,
                               CAR_BRAND_CN,
                               AREA_ID,
                               AREA_CODE,
                               AREA_NAME,
                               BIG_AREA_ID,
                               BIG_AREA_CODE,
                               BIG_AREA_NAME,
                               SMALL_AREA_ID,
                               SMALL_AREA_CODE,
                               SMALL_AREA_NAME,
                               PROVINCE_ID,
                               PROVINCE_CODE,
                               PROVINCE_NAME,
                               CITY_ID,
                               CITY_CODE,
                               CITY_NAME,
                               DLR_ID,
                               DLR_SHORT_NAME,
                               SALE_RETURN_LIMIT_ENABLE,
                               SALE_RETURN_LIMIT_ENABLE_NAME,
                               IS_ENABLE,
                               SALE_RETURN_TIME_LIMIT_ID,
                               IS_ENABLE_NAME,
                               SALE_RETURN_BEGIN_DATE,
                               SALE_RETURN_END_DATE,
                               DLR_CODE,
                               UPDATE_CONTROL_ID,
                               LIMIT_SALE_RETURN_BEGIN_DATE,
                               LIMIT_SALE_RETURN_END_DATE
                          FROM (SELECT DLR.CAR_SALE_BRAND_CODE CAR_BRAND_CODE,
                                       DLR.CAR_SALE_BRAND_CN CAR_BRAND_CN,
                                       DLR.AREA_ID /*区域ID*/,
                                       DLR.AREA_CODE /*区域编码*/,
                                       DLR.AREA_NAME /*区域名称*/,
                                       DLR.BIG_AREA_ID /*大区ID*/,
                                       DLR.BIG_AREA_CODE /*大区编码*/,
                                       DLR.BIG_AREA_NAME /*大区名称*/,
                                       DLR.SMALL_AREA_ID /*小区ID*/,
                                       DLR.SMALL_AREA_CODE /*小区编码*/,
                                       DLR.SMALL_AREA_NAME /*小区名称*/,
                                       DLR.PROVINCE_ID /*省份ID*/,
                                       DLR.PROVINCE_CODE /*省份编码*/,
                                       DLR.PROVINCE_NAME /*省份名称*/,
                                       DLR.CITY_ID /*城市ID*/,
                                       DLR.CITY_CODE /*城市编码*/,
                                       DLR.CITY_NAME /*城市名称*/,
                                       DLR.DLR_ID /*专营店ID*/,
                                       DLR_SHORT_NAME /*专营店简称*/,
                                       NVL(LM.SALE_RETURN_LIMIT_ENABLE,'0') SALE_RETURN_LIMIT_ENABLE /*是否启用*/,
                                       DECODE(LM.SALE_RETURN_LIMIT_ENABLE, '1', '启用', '停用') SALE_RETURN_LIMIT_ENABLE_NAME,
                                       LM.IS_ENABLE /*是否启用*/,
                                       LM.SALE_RETURN_TIME_LIMIT_ID /*销退限制时间设置ID*/,
                                       DECODE(LM.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,
                                       TO_CHAR(LM.SALE_RETURN_BEGIN_DATE,'HH24:MI:SS') SALE_RETURN_BEGIN_DATE /*客户销退开始时间*/,
                                       TO_CHAR(LM.SALE_RETURN_END_DATE,'HH24:MI:SS') SALE_RETURN_END_DATE  /*客户销退结束时间*/,
                                       DLR.DLR_CODE,
                                       LM.UPDATE_CONTROL_ID,
                                       TO_CHAR(LM.LIMIT_SALE_RETURN_BEGIN_DATE,
                                               'yyyy/MM/dd HH24:mi:ss') LIMIT_SALE_RETURN_BEGIN_DATE /*限制销退开始时间*/,
                                       TO_CHAR(LM.LIMIT_SALE_RETURN_END_DATE,
                                               'yyyy/MM/dd HH24:mi:ss') LIMIT_SALE_RETURN_END_DATE /*限制销退结束时间*/
                                  FROM V_CYVATRA_DLR_SALE_BRAND_INFO DLR
                                  LEFT JOIN T_VE_DB_SALE_RETURN_TIME_LIMIT LM ON DLR.DLR_ID =
                                                                                 LM.DLR_ID
                                                                             AND DLR.CAR_SALE_BRAND_CODE =
                                                                                 LM.CAR_BRAND_CODE
                                                                            AND LM.IS_ENABLE = '1'
                                 WHERE 1 = 1 AND DLR.ORG_TYPE IN ('1','3') ");
            // AppendDlrIdCondition reads dicParam["DLR_ID"] directly, so this check keeps a
            // missing key from throwing and an empty value from becoming a single empty id.
            if (dicParam.ContainsKey("DLR_ID") && !String.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                AppendDlrIdCondition(db, dicParam);
            }
            // These filters belong to the WHERE of the inline view, so they must come after the
            // DLR_ID block and before the ORDER BY; CAR_BRAND_CODE is compared with the view's
            // sale brand code, not the limit table's column.
            db.Sql("CAR_BRAND_CODE", @"   AND DLR.CAR_SALE_BRAND_CODE = @CAR_BRAND_CODE",DbDataType.VarChar);
            // LIMIT_ENABLE is compared with the NVL-defaulted value, so LIMIT_ENABLE '0' also
            // matches dealers that have no enabled limit row at all.
            db.Sql("LIMIT_ENABLE", @"   AND NVL(LM.SALE_RETURN_LIMIT_ENABLE,'0') = @LIMIT_ENABLE", DbDataType.VarChar);
            // The trailing ')' closes the inline view opened by FROM (SELECT, so nothing may be
            // appended to db after this call.
            db.Sql(@"      ORDER BY AREA_NAME,
                              BIG_AREA_NAME,
                              SMALL_AREA_NAME,
                              PROVINCE_NAME,
                              DLR_SHORT_NAME)");
            // The second argument is null where other calls in this file pass the transaction, so
            // this read is not tied to any caller transaction.
            return db.QueryPage(dicParam, null);
        }

        /// <summary>
        /// 查询导出
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryLimitAll(IDictionary<String, String> dicParam)
        {

            // Same SQL as QueryLimit but returns every matching row as one DataTable for export;
            // the two texts are identical, so a change to columns, joins or filters in one must be
            // repeated in the other to keep export and screen in step.
            SqlQueryParser db = new SqlQueryParser();
            db.Sql(@"SELECT ROWNUM,
                               CAR_BRAND_CODE,
                               CAR_BRAND_CN,
                               AREA_ID,
                               AREA_CODE,
                               AREA_NAME,
                               BIG_AREA_ID,
                               BIG_AREA_CODE,
                               BIG_AREA_NAME,
                               SMALL_AREA_ID,
                               SMALL_AREA_CODE,
                               SMALL_AREA_NAME,
                               PROVINCE_ID,
                               PROVINCE_CODE,
                               PROVINCE_NAME,
                               CITY_ID,
                               CITY_CODE,
                               CITY_NAME,
                               DLR_ID,
                               DLR_SHORT_NAME,
                               SALE_RETURN_LIMIT_ENABLE,
                               SALE_RETURN_LIMIT_ENABLE_NAME,
                               IS_ENABLE,
                               SALE_RETURN_TIME_LIMIT_ID,
                               IS_ENABLE_NAME,
                               SALE_RETURN_BEGIN_DATE,
                               SALE_RETURN_END_DATE,
                               DLR_CODE,
                               UPDATE_CONTROL_ID,
                               LIMIT_SALE_RETURN_BEGIN_DATE,
                               LIMIT_SALE_RETURN_END_DATE
                          FROM (SELECT DLR.CAR_SALE_BRAND_CODE CAR_BRAND_CODE,
                                       DLR.CAR_SALE_BRAND_CN CAR_BRAND_CN,
                                       DLR.AREA_ID /*区域ID*/,
                                       DLR.AREA_CODE /*区域编码*/,
                                       DLR.AREA_NAME /*区域名称*/,
                                       DLR.BIG_AREA_ID /*大区ID*/,
                                       DLR.BIG_AREA_CODE /*大区编码*/,
                                       DLR.BIG_AREA_NAME /*大区名称*/,
                                       DLR.SMALL_AREA_ID /*小区ID*/,
                                       DLR.SMALL_AREA_CODE /*小区编码*/,
                                       DLR.SMALL_AREA_NAME /*小区名称*/,
                                       DLR.PROVINCE_ID /*省份ID*/,
                                       DLR.PROVINCE_CODE /*省份编码*/,
                                       DLR.PROVINCE_NAME /*省份名称*/,
                                       DLR.CITY_ID /*城市ID*/,
                                       DLR.CITY_CODE /*城市编码*/,
                                       DLR.CITY_NAME /*城市名称*/,
                                       DLR.DLR_ID /*专营店ID*/,
                                       DLR_SHORT_NAME /*专营店简称*/,
                                       NVL(LM.SALE_RETURN_LIMIT_ENABLE,'0') SALE_RETURN_LIMIT_ENABLE /*是否启用*/,
                                       DECODE(LM.SALE_RETURN_LIMIT_ENABLE, '1', '启用', '停用') SALE_RETURN_LIMIT_ENABLE_NAME,
                                       LM.IS_ENABLE /*是否启用*/,
                                       LM.SALE_RETURN_TIME_LIMIT_ID /*销退限制时间设置ID*/,
                                       DECODE(LM.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,
                                       TO_CHAR(LM.SALE_RETURN_BEGIN_DATE,'HH24:MI:SS') SALE_RETURN_BEGIN_DATE /*客户销退开始时间*/,
                                       TO_CHAR(LM.SALE_RETURN_END_DATE,'HH24:MI:SS') SALE_RETURN_END_DATE  /*客户销退结束时间*/,
                                       DLR.DLR_CODE,
                                       LM.UPDATE_CONTROL_ID,
                                       TO_CHAR(LM.LIMIT_SALE_RETURN_BEGIN_DATE,
                                               'yyyy/MM/dd HH24:mi:ss') LIMIT_SALE_RETURN_BEGIN_DATE /*限制销退开始时间*/,
                                       TO_CHAR(LM.LIMIT_SALE_RETURN_END_DATE,
                                               'yyyy/MM/dd HH24:mi:ss') LIMIT_SALE_RETURN_END_DATE /*限制销退结束时间*/
                                  FROM V_CYVATRA_DLR_SALE_BRAND_INFO DLR
                                  LEFT JOIN T_VE_DB_SALE_RETURN_TIME_LIMIT LM ON DLR.DLR_ID =
                                                                                 LM.DLR_ID
                                                                             AND DLR.CAR_SALE_BRAND_CODE =
                                                                                 LM.CAR_BRAND_CODE
                                                                             AND LM.IS_ENABLE = '1'
                                 WHERE 1 = 1 AND DLR.ORG_TYPE IN ('1','3')  ");
            // As in QueryLimit, the filters follow the optional DLR_ID clause and precede the
            // ORDER BY that closes the inline view.
            if (dicParam.ContainsKey("DLR_ID") && !String.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                AppendDlrIdCondition(db, dicParam);
            }
            db.Sql("CAR_BRAND_CODE", @"   AND DLR.CAR_SALE_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VarChar);
            db.Sql("LIMIT_ENABLE", @"   AND NVL(LM.SALE_RETURN_LIMIT_ENABLE,'0') = @LIMIT_ENABLE", DbDataType.VarChar);
            db.Sql(@"      ORDER BY AREA_NAME,
                              BIG_AREA_NAME,
                              SMALL_AREA_NAME,
                              PROVINCE_NAME,
                              DLR_SHORT_NAME)");
            // Query returns all rows, unpaged, with no transaction.
            return db.Query(dicParam, null);
        }
        /// <summary>
        /// 查询启用配置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<String, String> QueryLimitEnableSet(DbTransaction tran, IDictionary<String, String> dicParam)
        {

            // Reads the switch from system configuration under the same fixed code and MAIN_ID
            // that SaveLimitEnableSet writes. Unlike that method, these checks are not inside a
            // try, so the validation exceptions reach the caller exactly as thrown.
            if (null == tran) { throw new DataAccessException("数据库事务不能为空"); }
            if (null == dicParam) { throw new DataAccessException("参数dicParameter不能为空"); }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || String.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"])) throw new DataAccessException("参数#CAR_BRAND_CODE#不能为空");

            // Overwrites the caller's DLR_ID and PARAMETER_CODE entries, which stay in the
            // dictionary; CAR_BRAND_CODE is checked but passed on unchanged inside dicParam.
            dicParam["DLR_ID"] = StaticConstant.MAIN_ID;

            dicParam["PARAMETER_CODE"] = "SYS_VE_PV_00086";
            DataTable dt = DSysInfoConfigure.QuerySysInfoByCode(tran, dicParam);
            // Only the first row is read when several match; a null or empty result throws instead
            // of returning, so a returned dictionary always carries the success flag, the message,
            // SwitchValue and UPDATE_CONTROL_ID.
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                IDictionary<String, String> result = new Dictionary<String, String>();
                result[MessageType.消息返回标记] = "1";
                result[MessageType.用户提醒信息] = "查询客户销退限制时间成功！";
                // The fields are turned into strings with ToString, so a DBNull value becomes an
                // empty string rather than null.
                result["SwitchValue"] = (dt.Rows[0]["PARAMETER_VALUE"]).ToString();
                result["UPDATE_CONTROL_ID"] = (dt.Rows[0]["UPDATE_CONTROL_ID"]).ToString();
                return result;
            }
            else
            {
                throw new DataAccessException("查询结果为空");
            }
        }

        /// <summary>
        /// Saves one dealer's limit row. A non-empty SALE_RETURN_TIME_LIMIT_ID updates that row
        /// when it exists and otherwise inserts through the dealer view; an empty one inserts
        /// directly from the given DLR_ID and CAR_BRAND_CODE. Returns the affected row count, 0
        /// when the view has no matching dealer. SALE_RETURN_TIME_LIMIT_ID and the four time keys
        /// must be present, since they are read with the indexer.
        /// </summary>
        public Int32 SaveOrUpdateQueryLimit(DbTransaction tran, IDictionary<String, String> dicParam)
        {
            String aa = System.DateTime.Now.ToString();
            try
            {

                // Convert.ToDateTime and DateTime.Parse follow the current culture; these values
                // are parsed only to check their order, and the SQL receives the original strings
                // and converts them with its own format.
                DateTime saleReturnBeginDate = Convert.ToDateTime(dicParam["SALE_RETURN_BEGIN_DATE"].ToString());
                DateTime saleReturnEndDate = Convert.ToDateTime(dicParam["SALE_RETURN_END_DATE"].ToString());
                DateTime limitBeginDate = System.DateTime.Parse(dicParam["LIMIT_SALE_RETURN_BEGIN_DATE"].ToString());
                DateTime limitEndDate = System.DateTime.Parse(dicParam["LIMIT_SALE_RETURN_END_DATE"].ToString());

                // Only a positive CompareTo throws, so equal values pass. Example: begin 18:00:00
                // and end 08:00:00 on the same day stop the call with the first message, while
                // begin and end both 08:00:00 continue.
                if (saleReturnBeginDate.CompareTo(saleReturnEndDate) > 0)
                {
                    throw new DataAccessException("销退开始时间不能大于结束时间");
                }
                if (limitBeginDate.CompareTo(limitEndDate) > 0)
                {
                    throw new DataAccessException("限制销退开始时间不能大于结束时间");
                }
            }
            catch (FormatException)
            {
                // Only FormatException is translated; the two DataAccessException throws above are
                // a different type and leave the try unchanged.
                throw new DataAccessException("请输入正确是时间格式");
            }
            Int32 i = 0;
            // The indexer needs the key even for a new row; an empty string selects the plain
            // insert branch at the end.
            if (dicParam["SALE_RETURN_TIME_LIMIT_ID"] != null && dicParam["SALE_RETURN_TIME_LIMIT_ID"].ToString() != "")
            {
                SqlQueryParser db = new SqlQueryParser();
                // WHERE 1=1 lets the keyed condition be appended with a leading AND.
                db.Sql(@"SELECT * FROM T_VE_DB_SALE_RETURN_TIME_LIMIT WHERE 1=1");
                db.Sql("SALE_RETURN_TIME_LIMIT_ID", @"   AND SALE_RETURN_TIME_LIMIT_ID = @SALE_RETURN_TIME_LIMIT_ID", DbDataType.VarChar);
                // The lookup runs in tran, so a row inserted earlier in the same open transaction
                // is found and updated.
                DataTable countDt = db.Query(dicParam, tran);
                // Only existence matters here; the row's columns are not read.
                if (countDt.Rows.Count > 0)
                {
                    // Matches on the id alone and writes a new UPDATE_CONTROL_ID without comparing
                    // the old one, unlike UpdateQueryLimitAll; MODIFIER and LAST_UPDATED_DATE keep
                    // their values. All four times use the full date-time format here.
                    String updateSql = @"UPDATE T_VE_DB_SALE_RETURN_TIME_LIMIT SET 
                      SALE_RETURN_LIMIT_ENABLE=@SALE_RETURN_LIMIT_ENABLE/*是否启用*/,
                      SALE_RETURN_BEGIN_DATE=TO_DATE(@SALE_RETURN_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')/*客户销退开始时间*/,
                      SALE_RETURN_END_DATE=TO_DATE(@SALE_RETURN_END_DATE,'YYYY-MM-DD HH24:MI:SS')/*客户销退结束时间*/,
                      LIMIT_SALE_RETURN_BEGIN_DATE=TO_DATE(@LIMIT_SALE_RETURN_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')/*限制销退开始时间*/,
                      LIMIT_SALE_RETURN_END_DATE=TO_DATE(@LIMIT_SALE_RETURN_END_DATE,'YYYY-MM-DD HH24:MI:SS')/*限制销退结束时间*/,
                      UPDATE_CONTROL_ID=SYS_GUID()
                      WHERE SALE_RETURN_TIME_LIMIT_ID=@SALE_RETURN_TIME_LIMIT_ID/*限制ID*/";
                    // Returns 1 when the row still exists at update time; the row's DLR_ID and
                    // CAR_BRAND_CODE are not changed.
                    i = SqlQueryParser.Update(updateSql, dicParam, tran, "SALE_RETURN_LIMIT_ENABLE", "SALE_RETURN_BEGIN_DATE", "SALE_RETURN_END_DATE", "LIMIT_SALE_RETURN_BEGIN_DATE", "LIMIT_SALE_RETURN_END_DATE", "SALE_RETURN_TIME_LIMIT_ID");

                }
                else
                {
                    // A non-empty id that is not found adds one row for the caller's DLR_ID, if
                    // that dealer of the brand has ORG_TYPE '1' or '3' in the view.
                    String insertSql = @"INSERT INTO T_VE_DB_SALE_RETURN_TIME_LIMIT
                  (
                  SALE_RETURN_TIME_LIMIT_ID,    
                   DLR_ID,                      
                   SALE_RETURN_BEGIN_DATE,      
                   SALE_RETURN_END_DATE,        
                   LIMIT_SALE_RETURN_BEGIN_DATE,
                   LIMIT_SALE_RETURN_END_DATE,
                   SALE_RETURN_LIMIT_ENABLE,    
                   CREATOR,                     
                   CREATED_DATE,                
                   MODIFIER,                    
                   LAST_UPDATED_DATE,           
                   IS_ENABLE,                                  
                   UPDATE_CONTROL_ID,           
                   CAR_BRAND_CODE              
                  )
                  SELECT 
                  sys_guid() AS SALE_RETURN_TIME_LIMIT_ID/*销退限制时间设置ID*/,    
                   DLR_ID,                      
                   to_date(@SALE_RETURN_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS') AS SALE_RETURN_BEGIN_DATE/*客户销退开始时间*/,      
                   to_date(@SALE_RETURN_END_DATE,'YYYY-MM-DD HH24:MI:SS') AS  SALE_RETURN_END_DATE/*客户销退结束时间*/,        
                   to_date(@LIMIT_SALE_RETURN_BEGIN_DATE,'yyyy-mm-dd hh24:mi:ss') AS LIMIT_SALE_RETURN_BEGIN_DATE/*限制销退开始时间*/,
                   to_date(@LIMIT_SALE_RETURN_END_DATE,'yyyy-mm-dd hh24:mi:ss') AS LIMIT_SALE_RETURN_END_DATE/*限制销退结束时间*/,  
                    '1' AS SALE_RETURN_LIMIT_ENABLE/*是否启用销退  是否启用 0不启用 1启用*/,    
                    @USER_ID AS CREATOR/*创建人*/,                     
                    SYSDATE  AS CREATED_DATE/*创建时间*/,                
                    @USER_ID AS MODIFIER/*最后更新人*/,                    
                    SYSDATE  AS LAST_UPDATED_DATE/*最后更新时间*/,           
                    '1' AS IS_ENABLE/*是否可用*/,                   
                     sys_guid() AS UPDATE_CONTROL_ID/*并发控制字段*/,           
                     CAR_SALE_BRAND_CODE AS CAR_BRAND_CODE/*品牌编码*/            
                   FROM V_CYVATRA_DLR_SALE_BRAND_INFO WHERE CAR_SALE_BRAND_CODE=@CAR_BRAND_CODE AND DLR_ID=@DLR_ID AND ORG_TYPE IN ('1','3') ";
                    // The new row gets a fresh SYS_GUID id, not the id the caller passed, so a
                    // later call with that same id again finds nothing and inserts another row.
                    i = SqlQueryParser.Update(insertSql, dicParam, tran, "SALE_RETURN_BEGIN_DATE", "SALE_RETURN_END_DATE", "LIMIT_SALE_RETURN_BEGIN_DATE", "LIMIT_SALE_RETURN_END_DATE", "USER_ID", "CAR_BRAND_CODE", "DLR_ID");

                }
            }
            else
            {
                // Plain insert from the caller's values, with no check against the dealer view and
                // none for an existing row of the same dealer and brand, so each call adds one
                // row.
                String sql = @"INSERT INTO T_VE_DB_SALE_RETURN_TIME_LIMIT
                  (
                  SALE_RETURN_TIME_LIMIT_ID,    
                   DLR_ID,                      
                   SALE_RETURN_BEGIN_DATE,      
                   SALE_RETURN_END_DATE,        
                   LIMIT_SALE_RETURN_BEGIN_DATE,
                   LIMIT_SALE_RETURN_END_DATE,
                   SALE_RETURN_LIMIT_ENABLE,    
                   CREATOR,                     
                   CREATED_DATE,                
                   MODIFIER,                    
                   LAST_UPDATED_DATE,           
                   IS_ENABLE,                                  
                   UPDATE_CONTROL_ID,           
                   CAR_BRAND_CODE              
                  )
                  VALUES(
                  sys_guid()/*销退限制时间设置ID*/,    
                   @DLR_ID,                      
                   to_date(@SALE_RETURN_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')/*客户销退开始时间*/,      
                   to_date(@SALE_RETURN_END_DATE,'YYYY-MM-DD HH24:MI:SS')/*客户销退结束时间*/,        
                   to_date(@LIMIT_SALE_RETURN_BEGIN_DATE,'yyyy-mm-dd hh24:mi:ss')/*限制销退开始时间*/,
                   to_date(@LIMIT_SALE_RETURN_END_DATE,'yyyy-mm-dd hh24:mi:ss')/*限制销退结束时间*/,  
                    '1'/*是否启用销退  是否启用 0不启用 1启用*/,    
                    @USER_ID/*创建人*/,                     
                    SYSDATE/*创建时间*/,                
                    @USER_ID/*最后更新人*/,                    
                   SYSDATE/*最后更新时间*/,           
                    '1'/*是否可用*/,                   
                     sys_guid()/*并发控制字段*/,           
                     @CAR_BRAND_CODE/*品牌编码*/ )           
                   ";
                // Returns 1 for the single VALUES row; SALE_RETURN_LIMIT_ENABLE and IS_ENABLE are
                // stored as '1' whatever the dictionary holds.
                i = SqlQueryParser.Update(sql, dicParam, tran, "DLR_ID", "SALE_RETURN_BEGIN_DATE", "SALE_RETURN_END_DATE", "LIMIT_SALE_RETURN_BEGIN_DATE", "LIMIT_SALE_RETURN_END_DATE", "USER_ID", "CAR_BRAND_CODE");
            }
            return i;
        }

        /// <summary>
        /// Updates one limit row with an optimistic check: the WHERE needs both the id and the
        /// UPDATE_CONTROL_ID the caller read, and the SET replaces that control id. Example: two
        /// users load the row with the same control id; the first update returns 1 and changes it,
        /// the second then matches nothing and returns 0, so 0 means the row changed or vanished
        /// since it was read.
        /// </summary>
        public Int32 UpdateQueryLimitAll(DbTransaction tran, IDictionary<String, String> dicParam)
        {
            // Unlike SaveOrUpdateQueryLimit, this also records MODIFIER from USER_ID and
            // LAST_UPDATED_DATE.
            String updateSql = @"UPDATE T_VE_DB_SALE_RETURN_TIME_LIMIT
                 SET SALE_RETURN_LIMIT_ENABLE     = @SALE_RETURN_LIMIT_ENABLE /*是否启用*/,
                     SALE_RETURN_BEGIN_DATE       = TO_DATE(@SALE_RETURN_BEGIN_DATE,
                                                            'YYYY-MM-DD HH24:MI:SS') /*客户销退开始时间*/,
                     SALE_RETURN_END_DATE         = TO_DATE(@SALE_RETURN_END_DATE,
                                                            'YYYY-MM-DD HH24:MI:SS') /*客户销退结束时间*/,
                     LIMIT_SALE_RETURN_BEGIN_DATE = TO_DATE(@LIMIT_SALE_RETURN_BEGIN_DATE,
                                                            'YYYY-MM-DD HH24:mi:ss') /*限制销退开始时间*/,
                     LIMIT_SALE_RETURN_END_DATE   = TO_DATE(@LIMIT_SALE_RETURN_END_DATE,
                                                            'YYYY-MM-DD HH24:mi:ss') /*限制销退结束时间*/,
                     UPDATE_CONTROL_ID            = SYS_GUID(),
                     MODIFIER                     = @USER_ID,
                     LAST_UPDATED_DATE            = SYSDATE
               WHERE SALE_RETURN_TIME_LIMIT_ID = @SALE_RETURN_TIME_LIMIT_ID
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            // No validation or date parsing happens in C# here; a malformed time string fails
            // inside TO_DATE in the database.
            Int32 i = SqlQueryParser.Update(updateSql, dicParam, tran, "SALE_RETURN_LIMIT_ENABLE", "SALE_RETURN_BEGIN_DATE", "SALE_RETURN_END_DATE", "LIMIT_SALE_RETURN_BEGIN_DATE", "LIMIT_SALE_RETURN_END_DATE", "USER_ID", "SALE_RETURN_TIME_LIMIT_ID", "UPDATE_CONTROL_ID");
            return i;
        }

        /// <summary>
        /// Inserts rows for the brand's dealers in V_CYVATRA_DLR_SALE_BRAND_INFO, optionally only for
        /// the listed DLR_IDs, after checking that the fields are non-empty and that begin is not
        /// later than end. It does not check whether a row already exists, so repeating the call
        /// adds duplicate rows.
        /// </summary>
        public Int32 AddQueryLimitAll(DbTransaction tran, IDictionary<String, String> dicParam)
        {

            // CAR_BRAND_CODE is required here, which makes the brand condition appended further
            // down always present.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || String.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("品牌参数为空");
            }
            // Trim makes whitespace-only values fail, unlike the checks in SaveLimitEnableSet.
            if (!dicParam.ContainsKey("SALE_RETURN_BEGIN_DATE") || String.IsNullOrEmpty(dicParam["SALE_RETURN_BEGIN_DATE"].ToString().Trim()))
            {
                throw new DataAccessException("销退开始时间参数为空");
            }
            if (!dicParam.ContainsKey("SALE_RETURN_END_DATE") || String.IsNullOrEmpty(dicParam["SALE_RETURN_END_DATE"].ToString().Trim()))
            {
                throw new DataAccessException("销退结束时间参数为空");
            }
            if (!dicParam.ContainsKey("LIMIT_SALE_RETURN_BEGIN_DATE") || String.IsNullOrEmpty(dicParam["LIMIT_SALE_RETURN_BEGIN_DATE"].ToString().Trim()))
            {
                throw new DataAccessException("限制销退开始时间参数为空");
            }
            if (!dicParam.ContainsKey("LIMIT_SALE_RETURN_END_DATE") || String.IsNullOrEmpty(dicParam["LIMIT_SALE_RETURN_END_DATE"].ToString().Trim()))
            {
                throw new DataAccessException("限制销退结束时间参数为空");
            }
            // Required because this insert stores the caller's SALE_RETURN_LIMIT_ENABLE instead of
            // a fixed '1' as the other inserts do.
            if (!dicParam.ContainsKey("SALE_RETURN_LIMIT_ENABLE") || String.IsNullOrEmpty(dicParam["SALE_RETURN_LIMIT_ENABLE"].ToString().Trim()))
            {
                throw new DataAccessException("销退是否启用为空");
            }
            // These parses are not inside a try, so a malformed string surfaces as FormatException
            // rather than the DataAccessException used by SaveOrUpdateQueryLimit.
            DateTime saleReturnBeginDate = System.DateTime.Parse(dicParam["SALE_RETURN_BEGIN_DATE"].ToString());
            DateTime saleReturnEndDate = System.DateTime.Parse(dicParam["SALE_RETURN_END_DATE"].ToString());
            DateTime limitBeginDate = System.DateTime.Parse(dicParam["LIMIT_SALE_RETURN_BEGIN_DATE"].ToString());
            DateTime limitEndDate = System.DateTime.Parse(dicParam["LIMIT_SALE_RETURN_END_DATE"].ToString());
            // Equal begin and end are allowed; only a begin later than its end throws.
            if (saleReturnBeginDate.CompareTo(saleReturnEndDate) > 0)
            {
                throw new DataAccessException("销退开始时间不能大于结束时间");
            }
            if (limitBeginDate.CompareTo(limitEndDate) > 0)
            {
                throw new DataAccessException("限制销退开始时间不能大于结束时间");
            }

            // Insert-select over the dealer view with no ORG_TYPE filter, so every dealer row of
            // the brand in the view qualifies, whereas SaveLimitSet and QueryLimit keep only
            // ORG_TYPE '1' and '3'. WHERE 1=1 lets each later condition start with AND.
            StringBuilder sb = new StringBuilder();
            sb.Append(@"INSERT INTO T_VE_DB_SALE_RETURN_TIME_LIMIT
                 (SALE_RETURN_TIME_LIMIT_ID,
                  DLR_ID,
                  SALE_RETURN_BEGIN_DATE,
                  SALE_RETURN_END_DATE,
                  LIMIT_SALE_RETURN_BEGIN_DATE,
                  LIMIT_SALE_RETURN_END_DATE,
                  SALE_RETURN_LIMIT_ENABLE,
                  CREATOR,
                  CREATED_DATE,
                  MODIFIER,
                  LAST_UPDATED_DATE,
                  IS_ENABLE,
                  UPDATE_CONTROL_ID,
                  CAR_BRAND_CODE)
                 SELECT SYS_GUID() AS SALE_RETURN_TIME_LIMIT_ID /*销退限制时间设置ID*/,
                        DLR_ID,
                        TO_DATE(@SALE_RETURN_BEGIN_DATE, 'YYYY-MM-DD HH24:MI:SS') AS SALE_RETURN_BEGIN_DATE /*客户销退开始时间*/,
                        TO_DATE(@SALE_RETURN_END_DATE, 'YYYY-MM-DD HH24:MI:SS') AS SALE_RETURN_END_DATE /*客户销退结束时间*/,
                        TO_DATE(@LIMIT_SALE_RETURN_BEGIN_DATE, 'YYYY-MM-DD HH24:MI:SS') AS LIMIT_SALE_RETURN_BEGIN_DATE /*限制销退开始时间*/,
                        TO_DATE(@LIMIT_SALE_RETURN_END_DATE, 'YYYY-MM-DD HH24:MI:SS') AS LIMIT_SALE_RETURN_END_DATE /*限制销退结束时间*/,
                        @SALE_RETURN_LIMIT_ENABLE /*是否启用销退  是否启用 0不启用 1启用*/,
                        @USER_ID AS CREATOR /*创建人*/,
                        SYSDATE AS CREATED_DATE /*创建时间*/,
                        @USER_ID AS MODIFIER /*最后更新人*/,
                        SYSDATE,
                        '1' AS IS_ENABLE /*是否可用*/,
                        SYS_GUID() AS UPDATE_CONTROL_ID /*并发控制字段*/,
                        CAR_SALE_BRAND_CODE /*品牌编码*/
                   FROM V_CYVATRA_DLR_SALE_BRAND_INFO
                   WHERE 1=1");
            // Collects the generated placeholder names so they can be written into the SQL and
            // added to the bind list.
            List<String> dlrIdKeys = new List<String>();
            if (dicParam.ContainsKey("DLR_ID") && !String.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // Example: DLR_ID "D1, 'D2'" gives DLR_ID_0 = D1 and DLR_ID_1 = D2 and appends AND
                // DLR_ID IN (@DLR_ID_0,@DLR_ID_1). Only generated key names enter the SQL text;
                // the ids are bound as values. An empty segment, as in "D1,,D2", binds an empty
                // value.
                String[] dlrIds = dicParam["DLR_ID"].Split(',');
                for (int k = 0; k < dlrIds.Length; k++)
                {
                    String key = "DLR_ID_" + k;
                    dicParam[key] = dlrIds[k].Trim().Trim('\'');
                    dlrIdKeys.Add(key);
                }
                sb.Append(@"       AND  DLR_ID IN (@" + String.Join(",@", dlrIdKeys.ToArray()) + ")");
            }
            // Always true after the check at the top, so the brand filter is always appended.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !String.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                sb.Append(@"       AND  CAR_SALE_BRAND_CODE =@CAR_BRAND_CODE ");
            }
            // The fixed names plus each DLR_ID_k key make up the bind list, matching every
            // placeholder of the built statement.
            String[] propertys = { "SALE_RETURN_BEGIN_DATE", "SALE_RETURN_END_DATE", "LIMIT_SALE_RETURN_BEGIN_DATE","LIMIT_SALE_RETURN_END_DATE", "USER_ID", "CAR_BRAND_CODE", "SALE_RETURN_LIMIT_ENABLE" };
            List<String> propertyList = new List<String>(propertys);
            propertyList.AddRange(dlrIdKeys);
            // Returns the number of rows inserted, 0 when no dealer of the brand, or of the listed
            // ids, is in the view.
            Int32 count = SqlQueryParser.Update(sb.ToString(), dicParam,tran, propertyList.ToArray());
            return count;
        }

        /// <summary>
        /// Adds the dealer filter for QueryLimit and QueryLimitAll as an OR chain with one bound
        /// parameter per id. It writes DLR_ID_0, DLR_ID_1 and so on into the caller's dictionary,
        /// the same names AddQueryLimitAll uses, and never removes them.
        /// </summary>
        private static void AppendDlrIdCondition(SqlQueryParser db, IDictionary<String, String> dicParam)
        {
            String[] dlrIds = dicParam["DLR_ID"].Split(',');
            // Starting with 1 = 0 lets every id be added with a leading OR. Example: "D1,'D2'"
            // yields AND (1 = 0 OR DLR.DLR_ID = @DLR_ID_0 OR DLR.DLR_ID = @DLR_ID_1).
            db.Sql(@"   AND (1 = 0");
            for (int k = 0; k < dlrIds.Length; k++)
            {
                String key = "DLR_ID_" + k;
                // Spaces are trimmed before quotes, so " 'D2' " becomes D2, while "' D2'" keeps a
                // leading space because the quotes go only after the outer spaces.
                dicParam[key] = dlrIds[k].Trim().Trim('\'');
                db.Sql(key, @" OR DLR.DLR_ID = @" + key, DbDataType.VarChar);
            }
            // Closes the group opened with 1 = 0 so the OR chain stays inside the parentheses and
            // does not loosen the AND conditions around it.
            db.Sql(@")");
        }
    }
}
