/*
 * Reads and writes each dealer's delivery time limits per brand, reads and writes a brand-level
 * master switch, and decides whether a delivery is allowed at the current moment. Each public
 * method takes a string dictionary of inputs. Most of them take a caller-supplied DbTransaction
 * and throw DataAccessException or ConcurrencyException on missing input or unexpected row counts.
 * The master switch is reached through DSysInfoConfigure, while dealer limits live in
 * T_VE_DB_DELIVERY_TIME_LIMIT, which is left-joined onto the dealer/brand view so dealers without
 * a record still show up. Saves never update in place: the old row is copied to the _L table,
 * deleted and inserted again with fresh ids, and a text line is written to T_CYVATRA_LOG_INFO.
 * CheckDeliveryTime ties these together by reading the switch first and the dealer's limit row
 * second.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 交车时间限制设置信息数据操作
    /// </summary>
    public class DDeliveryTimeLimitConfigure
    {
        /// <summary>
        /// 交车时间总开关（查询）
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">其中:dicParameter["CAR_BRAND_CODE"]  品牌编码不能为空</param>
        /// <returns></returns>
        public IDictionary<string, string> QueryDeliveryTimeLimitSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
                throw new DataAccessException("参数#CAR_BRAND_CODE#不能为空");
            // This writes PARAMETER_CODE into the caller's own dictionary, so the key is still
            // there after the method returns; CheckDeliveryTime passes a separate dicSwitch rather
            // than its own input, and the lookup receives the fixed code together with the
            // caller's CAR_BRAND_CODE.
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00004";
            System.Data.DataTable queryTable = DSysInfoConfigure.QuerySysInfoByCode(tran, dicParameter);
            // Only the first row is read and any further rows are ignored; a null or empty table
            // falls through to the else branch and throws instead of returning a default value.
            if (queryTable != null
                && queryTable.Rows != null
                && queryTable.Rows.Count > 0)
            {
                IDictionary<string, string> result = new Dictionary<string, string>();
                result[MessageType.消息返回标记] = "1";
                result[MessageType.用户提醒信息] = "查询专营店交车时间限制总开关成功！";
                // SwitchValue is the raw PARAMETER_VALUE text; CheckDeliveryTime treats "1" as on
                // and "0" as off, and throws on any other value.
                result["SwitchValue"] = queryTable.Rows[0]["PARAMETER_VALUE"].ToString();
                //修改时用到的开关控制ID
                result["UPDATE_CONTROL_ID"] = queryTable.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                return result;
            }
            else
                throw new DataAccessException("查询结果为空");
        }

        /// <summary>
        /// 交车时间总开关（修改）
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"> <br/>
        /// 其中:dicParameter["PARAMETER_VALUE"] 是要修改的参数值不能为空<br/>
        /// 其中:dicParameter["MODIFIER"] 修改人不能为空<br/>
        /// 其中:dicParameter["CAR_BRAND_CODE"] 品牌不能为空<br/>
        /// 其中:dicParameter["UPDATE_CONTROL_ID"] 修改控制ID(根据该Id 来判断并发)</param>
        /// <returns></returns>
        public void UpdateDeliveryTimeLimitSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // All four keys must be non-empty. UPDATE_CONTROL_ID is expected to be the value
            // returned by QueryDeliveryTimeLimitSwitch, and it is passed unchanged to
            // DSysInfoConfigure.UpdateSysInfo.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("PARAMETER_VALUE") || string.IsNullOrEmpty(dicParameter["PARAMETER_VALUE"]))
            {
                throw new DataAccessException("参数PARAMETER_VALUE不能为空");
            }
            if (!dicParameter.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParameter["MODIFIER"]))
            {
                throw new DataAccessException("参数MODIFIER不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
            }
            // Like the query, this overwrites keys in the caller's dictionary: any DLR_ID the
            // caller supplied is replaced by StaticConstant.MAIN_ID, so the switch is always
            // written under that id and never under a dealer's.
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00004";
            dicParameter["DLR_ID"] = StaticConstant.MAIN_ID;
            DSysInfoConfigure.UpdateSysInfo(tran, dicParameter);
        }

        /// <summary>
        /// 查询专营店交车时间限制
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public System.Data.DataTable QueryDeliveryTimeLimit(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Returns an unpaged table of dealer/brand pairs with their limit settings. Unlike the
            // paged variant it keeps LIMIT_DELIVERY_BEGIN_TIME and LIMIT_DELIVERY_END_TIME as raw
            // columns, and CheckDeliveryTime parses those values with DateTime.Parse.
            SqlQueryParser parser = new SqlQueryParser();
            // View B drives the query, so every dealer/brand pair of org type '1' or '3' yields a
            // row even without a limit record; in that case the A columns are null and NVL reports
            // IS_ENABLE as '0'. LPAD pads or cuts the stored time to five characters and RPAD then
            // appends ':00' up to eight, e.g. '8:30' becomes '08:30' and then '08:30:00'. ROWNUM
            // is taken in the outer select, so it numbers rows after the inner ORDER BY has been
            // applied.
            parser.Sql(@"SELECT ROWNUM, T.*
                      FROM (SELECT B.CAR_SALE_BRAND_CODE CAR_BRAND_CODE, /*品牌编码*/
                                   B.CAR_SALE_BRAND_CN CAR_BRAND_CN,
                                   A.DELIVERY_TIME_LIMIT_ID /*交车时间限制设置ID*/,
                                   B.AREA_NAME,
                                   B.BIG_AREA_NAME,
                                   B.SMALL_AREA_NAME,
                                   B.PROVINCE_NAME,
                                   B.CITY_NAME,
                                   B.DLR_ID /*专营店ID*/,
                                   B.DLR_CODE /*专营店CODE*/,
                                   B.DLR_SHORT_NAME /*专营店名称*/,
                                   NVL(A.IS_ENABLE, '0') IS_ENABLE /*参数值是否可用*/,
                                   RPAD(lpad(A.DELIVERY_BEGIN_TIME, 5, '0'), 8, ':00') DELIVERY_BEGIN_TIME /*交车开始时间*/,
                                   RPAD(lpad(A.DELIVERY_END_TIME, 5, '0'), 8, ':00') DELIVERY_END_TIME /*交车结束时间*/,
                                   A.LIMIT_DELIVERY_BEGIN_TIME /*限制交车开始时间*/,
                                   A.LIMIT_DELIVERY_END_TIME /*限制交车结束时间*/,
                                   A.CREATED_DATE /*创建时间*/,
                                   A.CREATOR /*创建人*/,
                                   A.LAST_UPDATED_DATE /*最后更新时间*/,
                                   A.MODIFIER /*最后更新人员*/,
                                   A.SDP_USER_ID /*SDP用户ID*/,
                                   A.SDP_ORG_ID /*SDP组织ID*/,
                                   A.UPDATE_CONTROL_ID /*并发控制字段*/
                              FROM V_CYVATRA_DLR_SALE_BRAND_INFO B
                              LEFT JOIN T_VE_DB_DELIVERY_TIME_LIMIT A ON A.DLR_ID = B.DLR_ID
                                                                     AND B.CAR_SALE_BRAND_CODE =
                                                                         A.CAR_BRAND_CODE
                             WHERE 1 = 1 AND B.ORG_TYPE IN ('1','3')");
            // DLR_ID_LIST is optional. When it is present, StringHelper builds an extra condition
            // on B.DLR_ID from it. CheckDeliveryTime sets it to a single dealer id to narrow the
            // result to that dealer.
            if (dicParameter.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParameter["DLR_ID_LIST"]))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParameter["DLR_ID_LIST"], "B.DLR_ID", 600));
            }
            // The keyed overloads bind @CAR_BRAND_CODE and @IS_ENABLE by name from dicParameter.
            // The IS_ENABLE filter compares against the NVL'd value, so filtering on '0' also
            // returns pairs that have no limit record at all.
            parser.Sql("CAR_BRAND_CODE", "AND B.CAR_SALE_BRAND_CODE=@CAR_BRAND_CODE", DbDataType._varchar);
            parser.Sql("IS_ENABLE", @"   AND NVL(A.IS_ENABLE,'0') = @IS_ENABLE", DbDataType._varchar);
            // This fragment also closes the inline view opened by the first SELECT, so every
            // filter must be appended before it. Oracle sorts nulls first in descending order, so
            // pairs without a record, whose CREATED_DATE is null, come at the top.
            parser.Sql(@"ORDER BY A.CREATED_DATE DESC) T");
            // The query runs inside tran and returns the whole matching set as one DataTable, with
            // no paging.
            return parser.Query(dicParameter, tran);
        }

        /// <summary>
        /// 查询专营店交车时间限制
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryPageDeliveryTimeLimit(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Uses the same join and filters as QueryDeliveryTimeLimit, but the limit dates come
            // back as 'YYYY-MM-DD HH24:MI:SS' text, the format SaveDeliveryTimeLimit and
            // UpdateNationwideDLRSet pass to TO_DATE. The result is fetched through
            // SqlQueryParser.QueryPage and comes back as a dictionary rather than a table.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT A.DELIVERY_TIME_LIMIT_ID /*交车时间限制设置ID*/,
                               B.AREA_NAME,
                               B.BIG_AREA_NAME,
                               B.SMALL_AREA_NAME,
                               B.PROVINCE_NAME,
                               B.CITY_NAME,
                               B.DLR_ID /*专营店ID*/,
                               B.DLR_CODE /*专营店CODE*/,
                               B.DLR_SHORT_NAME /*专营店名称*/,
                               RPAD(lpad(A.DELIVERY_BEGIN_TIME, 5, '0'), 8, ':00') DELIVERY_BEGIN_TIME /*交车开始时间*/,
                               RPAD(lpad(A.DELIVERY_END_TIME, 5, '0'), 8, ':00') DELIVERY_END_TIME /*交车结束时间*/,
                               TO_CHAR(A.LIMIT_DELIVERY_BEGIN_TIME, 'YYYY-MM-DD HH24:MI:SS') LIMIT_DELIVERY_BEGIN_TIME/*限制交车开始时间*/,
                               TO_CHAR(A.LIMIT_DELIVERY_END_TIME, 'YYYY-MM-DD HH24:MI:SS')  LIMIT_DELIVERY_END_TIME/*限制交车结束时间*/,
                               NVL(A.IS_ENABLE,'0')  IS_ENABLE/*参数值是否可用*/,
                               A.CREATED_DATE /*创建时间*/,
                               A.CREATOR /*创建人*/,
                               A.LAST_UPDATED_DATE /*最后更新时间*/,
                               A.MODIFIER /*最后更新人员*/,
                               A.SDP_USER_ID /*SDP用户ID*/,
                               A.SDP_ORG_ID /*SDP组织ID*/,
                               A.UPDATE_CONTROL_ID /*并发控制字段*/,
                               B.CAR_SALE_BRAND_CODE  CAR_BRAND_CODE, /*品牌编码*/
                               B.CAR_SALE_BRAND_CN CAR_BRAND_CN
                          FROM V_CYVATRA_DLR_SALE_BRAND_INFO B
                          LEFT JOIN T_VE_DB_DELIVERY_TIME_LIMIT A ON A.DLR_ID = B.DLR_ID
                                                             AND B.CAR_SALE_BRAND_CODE =A.CAR_BRAND_CODE
                         WHERE 1 = 1 AND B.ORG_TYPE IN ('1','3')");
            if (dicParameter.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParameter["DLR_ID_LIST"]))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParameter["DLR_ID_LIST"], "B.DLR_ID", 600));
            }
            parser.Sql("CAR_BRAND_CODE", "AND B.CAR_SALE_BRAND_CODE=@CAR_BRAND_CODE", DbDataType._varchar);
            parser.Sql("IS_ENABLE", @"   AND NVL(A.IS_ENABLE,'0') = @IS_ENABLE", DbDataType._varchar);
            // There is no ROWNUM wrapper here, so the ORDER BY ends the statement and needs no
            // closing parenthesis.
            parser.Sql(@"ORDER BY A.CREATED_DATE DESC");
            return parser.QueryPage(dicParameter, tran);
        }

        /// <summary>
        /// 保存交车时间限制
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"><br/>
        /// 其中：dicParameter["DLR_ID"] 专营店ID不能为空<br/>
        /// 其中：dicParameter["DELIVERY_BEGIN_TIME"] 交车开始时间不能为空<br/>
        /// 其中：dicParameter["DELIVERY_END_TIME"] 交车结束时间不能为空<br/>
        /// 其中：dicParameter["LIMIT_DELIVERY_BEGIN_TIME"] 限制交车开始时间允许为空<br/>
        /// 其中：dicParameter["LIMIT_DELIVERY_END_TIME"] 限制交车结束时间允许为空<br/>
        /// 其中：dicParameter["IS_ENABLE"] 是否启用不允许为空
        /// 其中：dicParameter["MODIFIER"]  用户ID不能为空
        /// </param>
        public void SaveDeliveryTimeLimit(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // DLR_ID, IS_ENABLE, CAR_BRAND_CODE and MODIFIER must be non-empty, whereas the four
            // time keys only have to exist and may hold empty strings. The replace branch also
            // binds DELIVERY_TIME_LIMIT_ID, UPDATE_CONTROL_ID and USER_ID from dicParameter, and
            // none of those three is checked here.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParameter["DLR_ID"]))
            {
                throw new DataAccessException("参数DLR_ID不能为空");
            }
            if (!dicParameter.ContainsKey("DELIVERY_BEGIN_TIME"))
            {
                throw new DataAccessException("参数DELIVERY_BEGIN_TIME必须包含");
            }
            if (!dicParameter.ContainsKey("DELIVERY_END_TIME"))
            {
                throw new DataAccessException("参数DELIVERY_END_TIME必须包含");
            }
            if (!dicParameter.ContainsKey("LIMIT_DELIVERY_BEGIN_TIME"))
            {
                throw new DataAccessException("参数LIMIT_DELIVERY_BEGIN_TIME必须包含");
            }
            if (!dicParameter.ContainsKey("LIMIT_DELIVERY_END_TIME"))
            {
                throw new DataAccessException("参数LIMIT_DELIVERY_END_TIME必须包含");
            }
            if (!dicParameter.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParameter["IS_ENABLE"]))
            {
                throw new DataAccessException("参数IS_ENABLE不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }
            if (!dicParameter.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParameter["MODIFIER"]))
            {
                throw new DataAccessException("参数MODIFIER不能为空");
            }
            // The existence lookup gets its own dictionary, so the keys it needs are set without
            // touching dicParameter, which later feeds every insert and delete below.
            IDictionary<string, string> logParameter=ObjectExtentions.DicConstruct(dicParameter);
            IDictionary<string, string> dicLogResult = new Dictionary<string, string>();//消息返回
            #region 建立查询参数
            logParameter.Add("DLR_ID", dicParameter["DLR_ID"]);
            logParameter.Add("CAR_BRAND_CODE", dicParameter["CAR_BRAND_CODE"]);
            #endregion
            // The lookup matches DLR_ID and CAR_BRAND_CODE among rows whose IS_ENABLE is 0 or 1.
            // Only whether a row came back decides between the replace branch and the plain
            // insert; the row's own values are not read.
            DataTable dtTimeOut = this.QueryDeliveryTimeOnly(tran, logParameter);
            int rows = 0;
            int rows1 = 0;
            int insertRow = 0;
            string log = string.Empty;
            int logRow = 0;
            // Replace path: the log copy, the delete and the re-insert all run in tran. The row is
            // identified by DELIVERY_TIME_LIMIT_ID and UPDATE_CONTROL_ID taken from dicParameter,
            // not from dtTimeOut, so the caller must send the values of the row it last read.
            if (dtTimeOut != null && dtTimeOut.Rows != null && dtTimeOut.Rows.Count != 0 && dtTimeOut.Rows[0] != null)//如果有记录
            {
                //记录日志
#region
                string logSql = @"INSERT INTO T_VE_DB_DELIVERY_TIME_LIMIT_L A /*新记录专营店交车时间限制日志*/
                (A.DELIVERY_TIME_LIMIT_ID,
                 A.DLR_ID,
                 A.LIMIT_DELIVERY_BEGIN_TIME,
                 A.LIMIT_DELIVERY_END_TIME,
                 A.DELIVERY_BEGIN_TIME,
                 A.DELIVERY_END_TIME,
                 A.CAR_BRAND_CODE,
                 A.CREATOR,
                 A.CREATED_DATE,
                 A.MODIFIER,
                 A.LAST_UPDATED_DATE,
                 A.IS_ENABLE,
                 A.SDP_USER_ID,
                 A.SDP_ORG_ID,
                 A.UPDATE_CONTROL_ID)
                SELECT SYS_GUID(), /*交车时间限制设置ID*/
                       DLR_ID, /*专营店ID*/
                       LIMIT_DELIVERY_BEGIN_TIME, /*交车开始时间*/
                       LIMIT_DELIVERY_END_TIME, /*交车结束时间*/
                       DELIVERY_BEGIN_TIME, /*限制交车开始时间*/
                       DELIVERY_END_TIME, /*限制交车结束时间*/
                       CAR_BRAND_CODE, /*品牌编码*/
                       CREATOR, /*创建人*/
                       CREATED_DATE, /*创建时间*/
                       @USER_ID, /*最后更新人员*/
                       SYSDATE, /*最后更新时间*/
                       IS_ENABLE, /*是否可用*/
                       SDP_USER_ID, /*SDP用户ID*/
                       SDP_ORG_ID, /*SDP组织ID*/
                       UPDATE_CONTROL_ID /*并发控制字段*/
                  FROM T_VE_DB_DELIVERY_TIME_LIMIT /*交车时间限制设置*/
                 WHERE DELIVERY_TIME_LIMIT_ID = @DELIVERY_TIME_LIMIT_ID /*交车时间限制ID*/
                   AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/
                   AND CAR_BRAND_CODE = @CAR_BRAND_CODE";
#endregion
                // Copies the current row into T_VE_DB_DELIVERY_TIME_LIMIT_L under a new SYS_GUID
                // id, with USER_ID as modifier and SYSDATE as update time. It matches only when
                // the id, the control id and the brand all agree, so a stale UPDATE_CONTROL_ID
                // copies nothing and rows stays 0.
                rows = SqlQueryParser.Update(logSql, dicParameter, tran, "USER_ID","DELIVERY_TIME_LIMIT_ID", "UPDATE_CONTROL_ID", "CAR_BRAND_CODE");

                //记录删除最表信息
                #region
                string delSql = @"DELETE FROM T_VE_DB_DELIVERY_TIME_LIMIT
               WHERE DELIVERY_TIME_LIMIT_ID = @DELIVERY_TIME_LIMIT_ID /*交车时间限制ID*/
                 AND UPDATE_CONTROL_ID =@UPDATE_CONTROL_ID";
                #endregion
                // The old row is deleted only if its UPDATE_CONTROL_ID still equals the caller's,
                // which is the optimistic concurrency check: if another save has already replaced
                // the row, the control id no longer matches and rows1 stays 0.
                rows1 = SqlQueryParser.Update(delSql, dicParameter, tran, "DELIVERY_TIME_LIMIT_ID", "UPDATE_CONTROL_ID");
                //重新新增数据
                string strSql = @"INSERT INTO T_VE_DB_DELIVERY_TIME_LIMIT
                (DELIVERY_TIME_LIMIT_ID /*交车时间限制设置ID*/,
                 DLR_ID /*专营店ID*/,
                 DELIVERY_BEGIN_TIME /*交车开始时间*/,
                 DELIVERY_END_TIME /*交车结束时间*/,
                 LIMIT_DELIVERY_BEGIN_TIME /*限制交车开始时间*/,
                 LIMIT_DELIVERY_END_TIME /*限制交车结束时间*/,
                 IS_ENABLE /*参数值是否可用*/,
                 CREATED_DATE /*创建时间*/,
                 CREATOR /*创建人*/,
                 LAST_UPDATED_DATE /*最后更新时间*/,
                 MODIFIER /*最后更新人员*/,
                 UPDATE_CONTROL_ID /*并发控制字段*/,
                 CAR_BRAND_CODE /*品牌编码 */)
              VALUES
                (SYS_GUID() /*交车时间限制设置ID*/,
                 @DLR_ID /*专营店ID*/,
                 @DELIVERY_BEGIN_TIME /*交车开始时间*/,
                 @DELIVERY_END_TIME /*交车结束时间*/,
                 TO_DATE(@LIMIT_DELIVERY_BEGIN_TIME, 'YYYY-MM-DD HH24:MI:SS') /*限制交车开始时间*/,
                 TO_DATE(@LIMIT_DELIVERY_END_TIME, 'YYYY-MM-DD HH24:MI:SS') /*限制交车结束时间*/,
                 @IS_ENABLE /*是否可用*/,
                 SYSDATE /*创建时间*/,
                 @MODIFIER /*创建人*/,
                 SYSDATE /*最后更新时间*/,
                 @MODIFIER /*最后更新人员*/,
                 SYS_GUID() /*并发控制字段*/,
                 @CAR_BRAND_CODE /*品牌编码*/)";
                // The replacement gets new SYS_GUID values for both DELIVERY_TIME_LIMIT_ID and
                // UPDATE_CONTROL_ID, so the record has a new identity after every save and a
                // caller must read it again before the next save. CREATOR and CREATED_DATE are
                // reset to the current modifier and time.
                insertRow= Tools.SqlQueryParser.Update(strSql, dicParameter, tran, "DLR_ID", "DELIVERY_BEGIN_TIME", "DELIVERY_END_TIME", "LIMIT_DELIVERY_BEGIN_TIME", "LIMIT_DELIVERY_END_TIME", "IS_ENABLE", "MODIFIER", "CAR_BRAND_CODE");


                // Each of the three statements must touch exactly one row. For example, a stale
                // control id gives rows = 0, rows1 = 0 and insertRow = 1, so ConcurrencyException
                // is thrown. The inserted row then still sits in the open transaction, and undoing
                // it is left to whoever owns tran.
                if (rows != 1 || rows1 != 1 || insertRow !=1)
                {
                    throw new ConcurrencyException("保存失败");
                }                
                // The log line is built only after the count check, so a failed save writes no log
                // entry. The same message format is used in the insert branch below.
                log = "用户:" + dicParameter["MODIFIER"].ToString()
                    + "专营店ID：" + dicParameter["DLR_ID"]
                     + "启用：" + dicParameter["IS_ENABLE"]
                    + "交车时间:" + dicParameter["DELIVERY_BEGIN_TIME"] + "~" + dicParameter["DELIVERY_END_TIME"]
                    + "限制交车:" + dicParameter["LIMIT_DELIVERY_BEGIN_TIME"] + "~" + dicParameter["LIMIT_DELIVERY_END_TIME"]
                    ;
                dicLogResult["MESSAGE"] = log;
                //记录日志
                #region
                string logSql2 = @"INSERT INTO T_CYVATRA_LOG_INFO(
    ID,
    MODEL_TYPE,
    PRO_FUN_NAME,
    EXECUTE_STEP,
    LOG_LEVEL,
    LOG_MESSAGE,
    LOG_TIME)
  VALUES
  (
    SEQ_CYVATRA_LOGGER_SEQ.NEXTVAL,  
    'VE',  
    'T_VE_DB_DELIVERY_TIME_LIMIT',  /*PRO_FUN_NAME:存储过程或方法名称*/
    '交车时间限制',  /*EXECUTE_STEP:存储过程或方法执行到什么步骤*/
    'I',  /*LOG_LEVEL:日志级别：I-信息，E-错误，W-警告*/
    @MESSAGE,  /*LOG_MESSAGE:日志信息*/
    SYSDATE  /*LOG_TIME:日志时间*/
)
";
#endregion
                // The log row takes its id from SEQ_CYVATRA_LOGGER_SEQ and binds only @MESSAGE,
                // taken from dicLogResult rather than from dicParameter.
                logRow= Tools.SqlQueryParser.Update(logSql2, dicLogResult, tran, "MESSAGE");
            } 
            else//没有记录 则新增
            {
                //新增
                string strSql = @"INSERT INTO T_VE_DB_DELIVERY_TIME_LIMIT
                (DELIVERY_TIME_LIMIT_ID /*交车时间限制设置ID*/,
                 DLR_ID /*专营店ID*/,
                 DELIVERY_BEGIN_TIME /*交车开始时间*/,
                 DELIVERY_END_TIME /*交车结束时间*/,
                 LIMIT_DELIVERY_BEGIN_TIME /*限制交车开始时间*/,
                 LIMIT_DELIVERY_END_TIME /*限制交车结束时间*/,
                 IS_ENABLE /*参数值是否可用*/,
                 CREATED_DATE /*创建时间*/,
                 CREATOR /*创建人*/,
                 LAST_UPDATED_DATE /*最后更新时间*/,
                 MODIFIER /*最后更新人员*/,
                 UPDATE_CONTROL_ID /*并发控制字段*/,
                 CAR_BRAND_CODE /*品牌编码 */)
              VALUES
                (SYS_GUID() /*交车时间限制设置ID*/,
                 @DLR_ID /*专营店ID*/,
                 @DELIVERY_BEGIN_TIME /*交车开始时间*/,
                 @DELIVERY_END_TIME /*交车结束时间*/,
                 TO_DATE(@LIMIT_DELIVERY_BEGIN_TIME, 'YYYY-MM-DD HH24:MI:SS') /*限制交车开始时间*/,
                 TO_DATE(@LIMIT_DELIVERY_END_TIME, 'YYYY-MM-DD HH24:MI:SS') /*限制交车结束时间*/,
                 @IS_ENABLE /*是否可用*/,
                 SYSDATE /*创建时间*/,
                 @MODIFIER /*创建人*/,
                 SYSDATE /*最后更新时间*/,
                 @MODIFIER /*最后更新人员*/,
                 SYS_GUID() /*并发控制字段*/,
                 @CAR_BRAND_CODE /*品牌编码*/)";
                // First save for this dealer and brand: the new row is inserted with no log copy
                // and no delete, and its ids come from SYS_GUID just as in the replace path.
                rows = Tools.SqlQueryParser.Update(strSql, dicParameter, tran, "DLR_ID", "DELIVERY_BEGIN_TIME", "DELIVERY_END_TIME", "LIMIT_DELIVERY_BEGIN_TIME", "LIMIT_DELIVERY_END_TIME", "IS_ENABLE", "MODIFIER", "CAR_BRAND_CODE");
                // Any count other than one is reported as ConcurrencyException even though no
                // control id is involved here, so callers see the same exception type from both
                // paths.
                if (rows != 1)
                {
                    throw new ConcurrencyException("保存失败");
                }
                log = "用户:" + dicParameter["MODIFIER"].ToString()
                    +"专营店ID："+dicParameter["DLR_ID"]
                    + "启用："+dicParameter["IS_ENABLE"]
                    + "交车时间:" + dicParameter["DELIVERY_BEGIN_TIME"] + "~" + dicParameter["DELIVERY_END_TIME"]
                    + "限制交车:" + dicParameter["LIMIT_DELIVERY_BEGIN_TIME"] + "~" + dicParameter["LIMIT_DELIVERY_END_TIME"]
                    ;
                dicLogResult["MESSAGE"] = log;
                //记录日志
                #region
                string logSql = @"INSERT INTO T_CYVATRA_LOG_INFO(
    ID,
    MODEL_TYPE,
    PRO_FUN_NAME,
    EXECUTE_STEP,
    LOG_LEVEL,
    LOG_MESSAGE,
    LOG_TIME)
  VALUES
  (
    SEQ_CYVATRA_LOGGER_SEQ.NEXTVAL,  
    'VE',  
    'T_VE_DB_DELIVERY_TIME_LIMIT',  /*PRO_FUN_NAME:存储过程或方法名称*/
    '交车时间限制',  /*EXECUTE_STEP:存储过程或方法执行到什么步骤*/
    'I',  /*LOG_LEVEL:日志级别：I-信息，E-错误，W-警告*/
    @MESSAGE,  /*LOG_MESSAGE:日志信息*/
    SYSDATE  /*LOG_TIME:日志时间*/
)
";
#endregion
                logRow= Tools.SqlQueryParser.Update(logSql, dicLogResult, tran, "MESSAGE");
            }
        }

        /// <summary>
        /// 查询记录
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        private System.Data.DataTable QueryDeliveryTimeOnly(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Called only by SaveDeliveryTimeLimit to test whether a limit row already exists.
            SqlQueryParser parser = new SqlQueryParser();
            // IS_ENABLE is compared with the numeric literals 0 and 1. Rows holding any other
            // value are not found, and the save then takes the plain insert path.
            parser.Sql(@"SELECT *
                          FROM T_VE_DB_DELIVERY_TIME_LIMIT
                         WHERE IS_ENABLE IN (0, 1)
                        ");
            // These conditions bind @DLR_ID, @CAR_BRAND_CODE and @IS_ENABLE by name;
            // SaveDeliveryTimeLimit supplies only DLR_ID and CAR_BRAND_CODE in its lookup
            // dictionary.
            parser.Sql("DLR_ID", "   AND DLR_ID = @DLR_ID", DbDataType._varchar);
            parser.Sql("CAR_BRAND_CODE", "   AND CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType._varchar);
            parser.Sql("IS_ENABLE", "   AND IS_ENABLE = @IS_ENABLE", DbDataType._varchar);
            return parser.Query(dicParameter);
        }

        /// <summary>
        /// 检查交车时间
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// 其中：dicParameter["DLR_ID"]专营店ID不能为空
        /// 其中：dicParameter["CAR_BRAND_CODE"]  品牌编码不能为空
        /// <returns></returns>
        public IDictionary<string,string> CheckDeliveryTime(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // DLR_ID and CAR_BRAND_CODE must be non-empty. The result holds MessageType.消息返回标记 as
            // "1" when delivery is allowed and "0" when it is blocked, with the reason text under
            // MessageType.用户提醒信息.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("DLR_ID")||string.IsNullOrEmpty(dicParameter["DLR_ID"]))
            {
                throw new DataAccessException("参数DLR_ID不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }
            IDictionary<string, string> result = new Dictionary<string, string>();//返回结果集
            //1可以，0不行
            bool flag=true;
            string strReason = string.Empty;
            // Both lookups receive fresh dictionaries built from dicParameter, so keys written by
            // the called methods, such as PARAMETER_CODE and DLR_ID_LIST, stay out of the caller's
            // input.
            IDictionary<string, string> dicSwitch = ObjectExtentions.DicConstruct(dicParameter);
            dicSwitch["CAR_BRAND_CODE"] = dicParameter["CAR_BRAND_CODE"];
            //优先判断总开关
            IDictionary<string, string> dicSwitchResult = this.QueryDeliveryTimeLimitSwitch(tran, dicSwitch);
            // QueryDeliveryTimeLimitSwitch throws when no switch row exists and otherwise always
            // sets SwitchValue, so this branch is reached for "1". A value of "0" allows delivery,
            // and any other value throws below.
            if ((!dicSwitchResult.ContainsKey("SwitchValue")) || dicSwitchResult["SwitchValue"].Equals("1"))//总开关开启时判断
            {
                IDictionary<string, string> dicCheck = ObjectExtentions.DicConstruct(dicParameter);
                dicCheck["DLR_ID"] = dicParameter["DLR_ID"];
                // Setting DLR_ID_LIST to the one dealer id makes QueryDeliveryTimeLimit add the
                // dealer condition; that query does not filter on the DLR_ID key itself.
                dicCheck["DLR_ID_LIST"] = dicParameter["DLR_ID"];
                dicCheck["CAR_BRAND_CODE"] = dicParameter["CAR_BRAND_CODE"];
                // Rows[0] below is the first row after ORDER BY CREATED_DATE DESC for this dealer
                // and brand.
                System.Data.DataTable resultTable = this.QueryDeliveryTimeLimit(tran, dicCheck);
                // When the view has no matching dealer/brand pair, nothing restricts delivery, so
                // it is allowed.
                if (resultTable == null || resultTable.Rows == null || resultTable.Rows.Count == 0)//无数据
                {
                    flag = true;
                    strReason = "该专营店无交车时间限制数据";
                }
                else if (resultTable.Rows[0]["IS_ENABLE"].ToString().Equals("0"))//未启用
                {
                    // This covers both a disabled record and a pair with no record at all, because
                    // the query maps a missing IS_ENABLE to '0'.
                    flag = true;
                    strReason = "该专营店无交车时间限制未启用";
                }
                else//该专营店有交车限制时间
                {
                    // Delivery is blocked only when both limit bounds are present and the current
                    // local time lies between them, with both ends inclusive. For example, with a
                    // begin of 09:00 and an end of 18:00 on the same day, 12:00 blocks, 18:00
                    // exactly still blocks, and an empty end allows delivery. Each raw column
                    // value is turned to text and parsed back with DateTime.Parse.
                    if (!string.IsNullOrEmpty(resultTable.Rows[0]["LIMIT_DELIVERY_BEGIN_TIME"].ToString()) 
                        && DateTime.Parse(resultTable.Rows[0]["LIMIT_DELIVERY_BEGIN_TIME"].ToString()) <= DateTime.Now
                        && !string.IsNullOrEmpty(resultTable.Rows[0]["LIMIT_DELIVERY_END_TIME"].ToString())
                        && DateTime.Parse(resultTable.Rows[0]["LIMIT_DELIVERY_END_TIME"].ToString()) >= DateTime.Now)//时间在限制时间范围内
                    {
                        flag = false;
                        strReason = "当前时间在限制交车时间范围内";
                    }
                    else//不满足条件可以交车
                    {
                        // This branch is reached when a bound is missing or the current time is
                        // outside the window. The daily DELIVERY_BEGIN_TIME and DELIVERY_END_TIME
                        // columns play no part in this decision.
                        flag = true;
                        strReason = "当前时间满足交车的时间限制";
                    }
                }
            }
            else if (dicSwitchResult["SwitchValue"].Equals("0"))
            {
                // With the switch off, every dealer may deliver whatever its own limit record
                // says, and the dealer query is never run.
                flag = true;
                strReason = "交车时间限制总开关关闭";
            }
            else
                throw new DataAccessException("开关数据异常");
            // flag is only set to false on the inside-window path, so every other path that
            // returns reports "1".
            result[MessageType.消息返回标记] = flag ? "1" : "0";
            result[MessageType.用户提醒信息] = strReason;
            return result;
        }

        /// <summary>
        /// Puts today's short date in front of a time-of-day string and parses the result; for
        /// example, "08:30" becomes today at 08:30. Both the formatting and the parsing use the
        /// current culture, so they agree with each other. Any failure is rethrown as
        /// DataAccessException carrying the original message.
        /// </summary>
        private DateTime TimeToDateTime(string time)
        {
            try
            {
                string dt=string.Format("{0} {1}",DateTime.Now.ToShortDateString(),time);
                return DateTime.Parse(dt);
            }
            catch (Exception ex)
            {
               throw new DataAccessException(string.Format("数据格式异常:{0}",ex.Message));
            }
           
        }

        private readonly string SQLPATH = "CYVATRA/整车管理/基础数据/交车时间限制管理/";
        #region 下发全国专营店

        /// <summary>
        /// 将总部的数据下发到全国所有专营店
        /// </summary>
        /// <param name="dicParameter"></param>
        /// <param name="tran">Transaction</param>
        public void UpdateNationwideDLRSet(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Pushes one brand's settings to every dealer of that brand in three steps: archive
            // the existing rows, delete the brand's rows, then insert one row per dealer from the
            // view. All required keys are checked before any SQL runs, and a missing key raises a
            // plain Exception rather than DataAccessException.
            System.Text.StringBuilder queryDeleteSql = new System.Text.StringBuilder();
            //删除交车设置记录
            queryDeleteSql.Append("Delete  T_VE_DB_DELIVERY_TIME_LIMIT WHERE CAR_BRAND_CODE =@CAR_BRAND_CODE");
            System.Text.StringBuilder queryDltSql = new System.Text.StringBuilder();
            IDictionary<string, string> queryDltDic = new Dictionary<string, string>();
            // parameterDic carries only USER_ID for the log copy, while queryDltDic carries the
            // brand and the new settings for the bulk insert; the delete builds its own dictionary
            // later.
            IDictionary<string, string> parameterDic = new Dictionary<string, string>();
            //修改人
            if (!dicParameter.Keys.Contains("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new Exception("USER_ID参数不存在");

            }
            else
            {
                parameterDic["USER_ID"] = dicParameter["USER_ID"];
            }
            //品牌编码不能为空
            if (!dicParameter.Keys.Contains("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new Exception("CAR_BRAND_CODE参数不存在");

            }
            else
            {
                queryDltDic["CAR_BRAND_CODE"] = dicParameter["CAR_BRAND_CODE"];
            }
            //交车开始时间
            if (!dicParameter.Keys.Contains("DELIVERY_BEGIN_TIME") || string.IsNullOrEmpty(dicParameter["DELIVERY_BEGIN_TIME"]))
            {
                throw new Exception("DELIVERY_BEGIN_TIME参数不存在");

            }
            else
            {
                queryDltDic["DELIVERY_BEGIN_TIME"] = dicParameter["DELIVERY_BEGIN_TIME"];
            }
            //交车结束时间
            if (!dicParameter.Keys.Contains("DELIVERY_END_TIME") || string.IsNullOrEmpty(dicParameter["DELIVERY_END_TIME"]))
            {
                throw new Exception("DELIVERY_END_TIME参数不存在");

            }
            else
            {
                queryDltDic["DELIVERY_END_TIME"] = dicParameter["DELIVERY_END_TIME"];
            }
            //限制交车开始时间
            if (!dicParameter.Keys.Contains("LIMIT_DELIVERY_BEGIN_TIME"))
            {
                // The two limit times only need to be present and may be empty, unlike the daily
                // times, IS_ENABLE and MODIFIER, which must be non-empty.
                throw new Exception("LIMIT_DELIVERY_BEGIN_TIME参数不存在");
            }
            else
            {
                queryDltDic["LIMIT_DELIVERY_BEGIN_TIME"] = dicParameter["LIMIT_DELIVERY_BEGIN_TIME"];
            }
            //限制交车结束时间
            if (!dicParameter.Keys.Contains("LIMIT_DELIVERY_END_TIME"))
            {
                throw new Exception("LIMIT_DELIVERY_END_TIME参数不存在");
            }
            else
            {
                queryDltDic["LIMIT_DELIVERY_END_TIME"] = dicParameter["LIMIT_DELIVERY_END_TIME"];
            }
            //是否启用
            if (!dicParameter.Keys.Contains("IS_ENABLE") || string.IsNullOrEmpty(dicParameter["IS_ENABLE"]))
            {
                throw new Exception("IS_ENABLE参数不存在");
            }
            else
            {
                queryDltDic["IS_ENABLE"] = dicParameter["IS_ENABLE"];
            }
            //最后更新人员
            if (!dicParameter.Keys.Contains("MODIFIER") || string.IsNullOrEmpty(dicParameter["MODIFIER"]))
            {
                throw new Exception("MODIFIER参数不存在");
            }
            else
            {
                queryDltDic["MODIFIER"] = dicParameter["MODIFIER"];
            }
            //记录日志
            queryDltSql.Append(
                                   @" INSERT INTO  T_VE_DB_DELIVERY_TIME_LIMIT_L A 	/*新记录专营店交车时间限制日志*/
                              (
	                               A.DELIVERY_TIME_LIMIT_ID,
	                               A.DLR_ID,
	                               A.LIMIT_DELIVERY_BEGIN_TIME,
	                               A.LIMIT_DELIVERY_END_TIME,
	                               A.DELIVERY_BEGIN_TIME,
	                               A.DELIVERY_END_TIME,
	                               A.CAR_BRAND_CODE,
	                               A.CREATOR,
	                               A.CREATED_DATE,
	                               A.MODIFIER,
	                               A.LAST_UPDATED_DATE,
	                               A.IS_ENABLE,
	                               A.SDP_USER_ID,
	                               A.SDP_ORG_ID,
	                               A.UPDATE_CONTROL_ID
                              )
          
                              SELECT 	 SYS_GUID(),	/*交车时间限制设置ID*/
	                             DLR_ID,	/*专营店ID*/
	                             LIMIT_DELIVERY_BEGIN_TIME,	/*交车开始时间*/
	                             LIMIT_DELIVERY_END_TIME,	/*交车结束时间*/
	                             DELIVERY_BEGIN_TIME,	/*限制交车开始时间*/
	                             DELIVERY_END_TIME,	/*限制交车结束时间*/
	                             CAR_BRAND_CODE,	/*品牌编码*/
	                             CREATOR,	/*创建人*/
	                             CREATED_DATE,	/*创建时间*/
                                 @USER_ID,	/*最后更新人员*/
	                               SYSDATE,	/*最后更新时间*/
	                             IS_ENABLE,	/*是否可用*/
	                             SDP_USER_ID,	/*SDP用户ID*/
	                             SDP_ORG_ID,	/*SDP组织ID*/
	                             UPDATE_CONTROL_ID	/*并发控制字段*/
                            FROM  T_VE_DB_DELIVERY_TIME_LIMIT 	/*交车时间限制设置*/");
            // The bulk insert below takes the brand code from the view's CAR_SALE_BRAND_CODE and,
            // unlike the two list queries, applies no ORG_TYPE filter to the view.
            System.Text.StringBuilder queryDltSql1 = new System.Text.StringBuilder();
            // Inserts one new row for each dealer/brand pair of this brand in
            // V_CYVATRA_DLR_SALE_BRAND_INFO, each with its own new ids.
            queryDltSql1.Append(@"
                            INSERT INTO T_VE_DB_DELIVERY_TIME_LIMIT
                              (DELIVERY_TIME_LIMIT_ID /*交车时间限制设置ID*/,
                               DLR_ID /*专营店ID*/,
                               DELIVERY_BEGIN_TIME /*交车开始时间*/,
                               DELIVERY_END_TIME /*交车结束时间*/,
                               LIMIT_DELIVERY_BEGIN_TIME /*限制交车开始时间*/,
                               LIMIT_DELIVERY_END_TIME /*限制交车结束时间*/,
                               IS_ENABLE /*参数值是否可用*/,
                               CREATED_DATE /*创建时间*/,
                               CREATOR /*创建人*/,
                               LAST_UPDATED_DATE /*最后更新时间*/,
                               MODIFIER /*最后更新人员*/,
                               UPDATE_CONTROL_ID /*并发控制字段*/,
                               CAR_BRAND_CODE /*品牌编码 */)
                              SELECT SYS_GUID() /*交车时间限制设置ID*/,
                                     DLR_ID /*专营店ID*/,
                                     @DELIVERY_BEGIN_TIME /*交车开始时间*/,
                                     @DELIVERY_END_TIME /*交车结束时间*/,
                                     TO_DATE(@LIMIT_DELIVERY_BEGIN_TIME, 'YYYY-MM-DD HH24:MI:SS') /*限制交车开始时间*/,
                                     TO_DATE(@LIMIT_DELIVERY_END_TIME, 'YYYY-MM-DD HH24:MI:SS') /*限制交车结束时间*/,
                                     @IS_ENABLE /*是否可用*/,
                                     SYSDATE /*创建时间*/,
                                     @MODIFIER /*创建人*/,
                                     SYSDATE /*最后更新时间*/,
                                     @MODIFIER /*最后更新人员*/,
                                     SYS_GUID() /*并发控制字段*/,
                                     CAR_SALE_BRAND_CODE /*品牌编码*/
                                FROM V_CYVATRA_DLR_SALE_BRAND_INFO
                                            WHERE 1=1 AND 
                                                CAR_SALE_BRAND_CODE=@CAR_BRAND_CODE");

            //记录交车时间设置日志
            if (DBVairable.UpdateDataByVairableWithTrans(queryDltSql.ToString(),
                                                        parameterDic,
                                                        dicParameter[StaticConstant.UNIQUE_FLAG],
                                                        tran
                                                        ) > 0)
            {
                // This block runs only when the log copy wrote at least one row. That copy has no
                // WHERE clause, so it archives every row of T_VE_DB_DELIVERY_TIME_LIMIT, whatever
                // its brand, each under a new id. Both DBVairable calls read
                // dicParameter[StaticConstant.UNIQUE_FLAG], a key the checks above do not cover.
                IDictionary<string, string> deleteDic = new Dictionary<string, string>();
                deleteDic["CAR_BRAND_CODE"] = dicParameter["CAR_BRAND_CODE"];
                // The delete removes every row of this brand, for every dealer. Only a negative
                // count is treated as failure, so deleting zero rows is accepted, and the bulk
                // insert below runs in either case.
                if (DBVairable.UpdateDataByVairableWithTrans(queryDeleteSql.ToString(),
                                                    deleteDic,
                                                    dicParameter[StaticConstant.UNIQUE_FLAG],
                                                    tran
                                             ) < 0)
                {
                    throw new Exception("更新全国专营店设置失败!");
                }

            }

            //新增交车时间设置
            SqlQueryParser.Update(queryDltSql1.ToString(), queryDltDic, tran,
                    "CAR_BRAND_CODE", "DELIVERY_BEGIN_TIME", "DELIVERY_END_TIME",
                                                 "LIMIT_DELIVERY_BEGIN_TIME", "LIMIT_DELIVERY_END_TIME",
                                                 "IS_ENABLE", "MODIFIER");



        }
        #endregion
    }
}
