/*
 * Maintains the adjustment items and the special adjustment records that refer to them. Items are
 * rows of value-list type VE0175 in T_CYVATRA_LOOKUP_VALUE, and each T_VE_BU_SPECIAL_ADJUST row
 * stores one of their codes in ADJUST_ITEM. The item methods list, add and edit those rows. The
 * adjustment methods query, upsert, edit, approve and soft-delete adjustment rows. Every method
 * builds its SQL through SqlQueryParser from a string dictionary, and updates are guarded by
 * matching UPDATE_CONTROL_ID, which most adjustment writes renew with SYS_GUID(), so callers must
 * pass the value they last read and reload after writing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;

using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 特殊折扣调整表
    /// </summary>
    public class DSpecialAdjust
    {
        #region 调整项维护
        /// <summary>
        /// Lists the VE0175 items joined to their type row, newest first. IS_ENABLE_CN is the
        /// display text that F_DB_GETLOOKVALUE finds for IS_ENABLE in list DB0052.
        /// </summary>
        public DataTable QuerySpecialAdjustItem(DbTransaction tran, IDictionary<string, string> dicData)
        {
            SqlQueryParser spQp = new SqlQueryParser();
            spQp.Sql(@"SELECT B.LOOKUP_TYPE_CODE,
                               B.LOOKUP_VALUE_CODE,
                               B.LOOKUP_VALUE_NAME,
                               B.ORDER_NO,
                               B.CREATOR,
                               B.MODIFIER,
                               B.ATTRIBUTE1,
                               B.ATTRIBUTE2,
                               B.ATTRIBUTE3,
                               B.ATTRIBUTE4,
                               B.ATTRIBUTE5,
                               B.IS_ENABLE,
                               CYVATRA.F_DB_GETLOOKVALUE('DB0052', B.IS_ENABLE, '') AS IS_ENABLE_CN, /*启用状态中文*/
                               B.UPDATE_CONTROL_ID
                          FROM T_CYVATRA_LOOKUP_TYPE A
                         INNER JOIN T_CYVATRA_LOOKUP_VALUE B
                            ON A.LOOKUP_TYPE_CODE = B.LOOKUP_TYPE_CODE
                         WHERE 1 = 1
                           AND B.LOOKUP_TYPE_CODE = 'VE0175'");
            spQp.Condition("LOOKUP_VALUE_CODE", "AND B.LOOKUP_VALUE_CODE = @LOOKUP_VALUE_CODE", DbDataType.VARCHAR2);
            // The name filter is a substring match built with Oracle's || concatenation, so a
            // fragment matches anywhere in LOOKUP_VALUE_NAME.
            spQp.Condition("LOOKUP_VALUE_NAME", " AND B.LOOKUP_VALUE_NAME LIKE '%' || @LOOKUP_VALUE_NAME || '%'", DbDataType.VARCHAR2);
            // IS_ENABLE is also matched with LIKE and wildcards, so the value is found anywhere in
            // the column rather than compared exactly.
            spQp.Condition("IS_ENABLE","AND B.IS_ENABLE LIKE '%' || @IS_ENABLE || '%'", DbDataType.VARCHAR2);
            spQp.Sql(" ORDER BY B.CREATED_DATE DESC");
            DataTable dt = spQp.Query(dicData, null);

            return dt;
        }

        /// <summary>
        /// Adds one VE0175 item after validating the input and rejecting a name that is already
        /// used. A taken name returns a message starting with "ERROR:" instead of throwing, so
        /// callers must inspect the returned string. On success it returns a new GUID from
        /// StringHelper.
        /// </summary>
        public string AddSpecialAdjustItem(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 参数验证
            if (dicParam == null)
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Finance.AddSpecialAdjustItem,传入的参数为空！");
            }
            if (!dicParam.ContainsKey("LOOKUP_VALUE_CODE") || string.IsNullOrEmpty(dicParam["LOOKUP_VALUE_CODE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Finance.AddSpecialAdjustItem传入的特殊调整单项目编码参数为空！");
            }
            if (!dicParam.ContainsKey("LOOKUP_VALUE_NAME") || string.IsNullOrEmpty(dicParam["LOOKUP_VALUE_NAME"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Finance.AddSpecialAdjustItem传入的品牌编码参数为空！");
            }
            // A missing or empty IS_ENABLE defaults to "1", so new items are enabled unless the
            // caller says otherwise.
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                dicParam["IS_ENABLE"] = "1";
            }

            #endregion

            //判断编码是否已经使用

            SqlQueryParser sp1 = new SqlQueryParser();
            // A one-row SELECT FROM DUAL with two scalar subqueries. CODE is the largest existing
            // VE0175 value code read as a number. NAME is the given name if a VE0175 row already
            // has it, and null otherwise. TO_NUMBER needs every existing code of this type to be
            // numeric, or the query fails.
            string sql1 = @"SELECT (SELECT MAX(TO_NUMBER(V.LOOKUP_VALUE_CODE)) VAL
                          FROM T_CYVATRA_LOOKUP_VALUE V
                         WHERE V.LOOKUP_TYPE_CODE = 'VE0175') CODE,
                       (SELECT MAX(V.LOOKUP_VALUE_NAME) VAL
                          FROM T_CYVATRA_LOOKUP_VALUE V
                         WHERE V.LOOKUP_TYPE_CODE = 'VE0175'
                           AND V.LOOKUP_VALUE_NAME = @LOOKUP_VALUE_NAME) NAME
                  FROM DUAL";
            sp1.Sql("LOOKUP_VALUE_NAME", sql1, DbDataType.VARCHAR2);
            DataTable dt = sp1.Query(dicParam, null);

            if (dt != null && dt.Rows.Count > 0)
            {
                string name = dt.Rows[0]["NAME"].ToString();
                // A free name comes back as DBNull, whose ToString() is an empty string, so any
                // non-empty NAME means the name is taken.
                if (name != "") return "ERROR:项目名称已存在，请重新输入！";

                string code = dt.Rows[0]["CODE"].ToString();
                // The next code is the maximum plus one, with an empty result taken as 0. With no
                // items the result is "1"; with a maximum of 12 it is "13". It is stored under the
                // LOOKUP_TYPE_CODE key, while the INSERT below reads LOOKUP_VALUE_CODE as supplied
                // by the caller.
                dicParam["LOOKUP_TYPE_CODE"] = ((string.IsNullOrEmpty(code) ? 0 : Convert.ToInt32(code)) + 1).ToString();


            }
            else
            {
                // A query from DUAL yields one row, so this branch is reached only when Query
                // returns null or an empty table.
                throw new Exception();
            }
            string carBrandId = StringHelper.GetGUID();
            dicParam["CAR_SERIES_ID"] = carBrandId;


            // The type code is fixed to 'VE0175' and ORDER_NO to '255'. CREATOR and MODIFIER both
            // come from USER_ID, which the checks above do not validate.
            string sql = @"INSERT INTO T_CYVATRA_LOOKUP_VALUE 
                  (LOOKUP_TYPE_CODE,
                  LOOKUP_VALUE_CODE,
                  LOOKUP_VALUE_NAME,
                  ORDER_NO,
                  CREATOR,
                  MODIFIER,
                  IS_ENABLE,
                  CREATED_DATE,
                  ATTRIBUTE1,
                  ATTRIBUTE2,
                  ATTRIBUTE3,
                  ATTRIBUTE4,
                  ATTRIBUTE5) 
                  VALUES (
                  'VE0175',
                  @LOOKUP_VALUE_CODE,
                  @LOOKUP_VALUE_NAME,
                  '255',
                  @USER_ID,
                  @USER_ID,
                  @IS_ENABLE,
                  SYSDATE,
                  '',
                  '',
                  '',
                  '',
                  '')";
            int resultCnt = SqlQueryParser.Update(sql, dicParam, tran, new string[] { "LOOKUP_VALUE_CODE", "LOOKUP_VALUE_NAME", "USER_ID", "IS_ENABLE" });
            // Zero affected rows is reported as a ConcurrencyException.
            if (resultCnt <= 0)
            {
                throw new ConcurrencyException("新增特殊调整单项目失败！");
            }
            return carBrandId;
        }

        /// <summary>
        /// Counts VE0175 rows matching the name and/or code passed through the two Condition
        /// clauses. COUNT without grouping always returns one row, so Rows[0] exists.
        /// </summary>
        private bool CheckSpecialAdjustItemExists(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser spQp = new SqlQueryParser();
            spQp.Sql(@"SELECT COUNT(1) /*存在纪录行数*/
                          FROM T_CYVATRA_LOOKUP_TYPE A
                         INNER JOIN T_CYVATRA_LOOKUP_VALUE B
                            ON A.LOOKUP_TYPE_CODE = B.LOOKUP_TYPE_CODE
                         WHERE 1 = 1 AND B.LOOKUP_TYPE_CODE = 'VE0175'");
            spQp.Condition("LOOKUP_VALUE_NAME", " AND B.LOOKUP_VALUE_NAME = @LOOKUP_VALUE_NAME", DbDataType.VARCHAR2);
            spQp.Condition("LOOKUP_VALUE_CODE", " AND B.LOOKUP_VALUE_CODE = @LOOKUP_VALUE_CODE", DbDataType.VARCHAR2);
            DataTable dt = spQp.Query(dicParam, null);

            return int.Parse(dt.Rows[0][0].ToString()) > 0;
        }

        /// <summary>
        /// Renames or enables/disables the VE0175 item identified by LOOKUP_VALUE_CODE. Returns "1"
        /// on success and an "ERROR:" message when the name is longer than 100 characters. Missing
        /// name, control id, status or user throws DataAccessException.
        /// </summary>
        public string UpdateSpecialAdjustItem(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (dicParam == null)
            {
                throw new DataAccessException("传入的参数为空！");
            }
            if (!dicParam.ContainsKey("LOOKUP_VALUE_NAME") || string.IsNullOrEmpty(dicParam["LOOKUP_VALUE_NAME"]))
            {
                throw new DataAccessException("传入的参数LOOKUP_VALUE_NAME为空！");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("传入的参数UPDATE_CONTROL_ID为空！");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                throw new DataAccessException("传入的参数IS_ENABLE为空！");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("传入的参数USER_ID为空！");
            }
            // Length counts UTF-16 characters, so a name of 100 Chinese characters still passes.
            if (dicParam["LOOKUP_VALUE_NAME"].Length>100)return "ERROR:项目名称太长！";
 
            // Repeating the type code in WHERE limits the change to VE0175 rows. UPDATE_CONTROL_ID
            // is matched but not reassigned, so the same value stays valid for a later edit.
            string sql = @" UPDATE T_CYVATRA_LOOKUP_VALUE T
                               SET T.LOOKUP_VALUE_NAME = @LOOKUP_VALUE_NAME,
                                   T.IS_ENABLE         = @IS_ENABLE,
                                   T.SDP_USER_ID       = @USER_ID
                             WHERE T.LOOKUP_TYPE_CODE = 'VE0175'
                               AND T.LOOKUP_VALUE_CODE = @LOOKUP_VALUE_CODE
                               AND T.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID"; 
            int resultCnt = SqlQueryParser.Update(sql, dicParam, tran, new string[] { "LOOKUP_VALUE_NAME", "IS_ENABLE", "USER_ID", "LOOKUP_VALUE_CODE", "UPDATE_CONTROL_ID" });
            // Zero rows means no VE0175 row has that code with that control id.
            if (resultCnt <= 0)
            {
                throw new ConcurrencyException("更新特殊调整单项目失败！");
            }
            return "1";
        }

        #endregion
        /// <summary>
        /// 初始化特殊调整单录入
        /// </summary>
        /// <param name="tran"></param>
        /// <returns></returns>
        public DataTable InitSpecialAdjust(DbTransaction tran)
        {
            // Returns an empty table named "TABLE" with no columns and does not touch the
            // database.
            DataTable result = new DataTable("TABLE");
            return result;
        }
        /// <summary>
        /// Builds either the grid query or, when REPORTSQL is "1", the report query. It then
        /// appends the optional filters and sorts newest first. F_DB_GETLOOKVALUE turns
        /// ADJUST_TYPE, ADJUST_ITEM and VERIFY_STATUS codes into names from lists VE0174, VE0175
        /// and PA0054.
        /// </summary>
        public DataTable QuerySpecialAdjust(DbTransaction tran, IDictionary<string, string> dicData)
        {
            StringBuilder sbSql = new StringBuilder();
            // CHECKBOX is a constant 0 column. The LEFT JOINs keep adjustment rows whose dealer,
            // series, brand or car type is missing or disabled, leaving those columns null. The
            // dealer join only accepts ORG_TYPE '1' or '3'. Only rows with IS_ENABLE '1' are
            // returned, so rows soft-deleted by DeleteSpecialAdjust drop out.
            sbSql.Append(@"SELECT 0 AS CHECKBOX,
                           A.SPECIAL_ADJUST_ID,
                           A.DLR_ID, /*专营店ID*/
                           A.CAR_BRAND_CODE, /*品牌编码*/
                           A.CAR_SERIES_ID, /*车系ID*/
                           A.SMALL_CAR_TYPE_ID, /*车型ID*/
                           A.ADJUST_TYPE, /*所属类型*/
                           A.ADJUST_ITEM, /*调整项目 调整项目,值列表类型编码VE0175*/
                           A.ADJUST_NUM, /*调整数量*/
                           A.VERIFY_STATUS, /*审核状态*/
                           A.UPDATE_CONTROL_ID,
                           B.DLR_CODE,
                           B.DLR_SHORT_NAME, /*专营店简称*/
                           C.CAR_SERIES_CODE,
                           D.CAR_BRAND_CN, /*汽车品牌名称*/
                           E.SMALL_CAR_TYPE_CODE,
       
                           NVL(C.CAR_SERIES_CN, C.CAR_SERIES_CODE) CAR_SERIES_CN, /*车系名称*/
                           NVL(E.SMALL_CAR_TYPE_CN, E.SMALL_CAR_TYPE_CODE) SMALL_CAR_TYPE_CN,
       
                           TO_CHAR(A.ADJUST_MONTH, 'YYYY-MM-DD') ADJUST_MONTH, /*调整所属月份*/
                           F_DB_GETLOOKVALUE('VE0174',A.ADJUST_TYPE,'') AS ADJUST_TYPE_CN, /*所属类型名称*/
                           F_DB_GETLOOKVALUE('VE0175',A.ADJUST_ITEM,'') AS ADJUST_ITEM_CN, /*调整项目名称*/
                           F_DB_GETLOOKVALUE('PA0054',A.VERIFY_STATUS,'') AS VERIFY_STATUS_CN /*审核状态*/


                      FROM T_VE_BU_SPECIAL_ADJUST A
                      LEFT JOIN T_MDM_ORG_DLR B
                        ON A.DLR_ID = B.DLR_ID
                       AND B.IS_ENABLE = '1'
                        AND B.ORG_TYPE IN ('1','3')
                      LEFT JOIN T_MDM_VE_CAR_SERIES C
                        ON C.CAR_SERIES_ID = A.CAR_SERIES_ID
                       AND C.IS_ENABLE = '1'
                      LEFT JOIN T_MDM_CAR_BRAND D
                        ON D.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                       AND D.IS_ENABLE = '1'
                      LEFT JOIN T_MDM_SMALL_CAR_TYPE E
                        ON E.SMALL_CAR_TYPE_ID = A.SMALL_CAR_TYPE_ID
                       AND E.IS_ENABLE = '1'

                     WHERE A.IS_ENABLE = '1'
            ");
            // Report mode discards the grid SQL. It takes area and province names from
            // V_CYVATRA_DLR_ORG_VE, has no car type or status columns, and returns only rows with
            // VERIFY_STATUS '1'. Both variants end inside a WHERE clause, so the AND filters below
            // fit either one.
            if (dicData.ContainsKey("REPORTSQL") && dicData["REPORTSQL"] == "1")
            {
                sbSql.Clear();
                sbSql.Append(@"SELECT 0 AS ROWNO,
                               B.AREA_NAME,
                               B.BIG_AREA_NAME,
                               B.SMALL_AREA_NAME,
                               B.PROVINCE_NAME,
                               B.DLR_ID,
                               B.DLR_SHORT_NAME,
                               A.CAR_BRAND_CODE,
                               C.CAR_BRAND_CN,
                               A.CAR_SERIES_ID,
                               D.CAR_SERIES_CODE,
                               A.ADJUST_NUM,
                               A.ADJUST_TYPE,
                               A.ADJUST_ITEM,
                               NVL(D.CAR_SERIES_CN, D.CAR_SERIES_CODE) CAR_SERIES_CN,
                               F_DB_GETLOOKVALUE('VE0174',A.ADJUST_TYPE,'') AS ADJUST_TYPE_CN, /*所属类型名称*/
                               F_DB_GETLOOKVALUE('VE0175',A.ADJUST_ITEM,'') AS ADJUST_ITEM_CN /*调整项目名称*/
       
                          FROM T_VE_BU_SPECIAL_ADJUST A
                          LEFT JOIN V_CYVATRA_DLR_ORG_VE B
                            ON A.DLR_ID = B.DLR_ID
                           AND B.IS_ENABLE = '1'
                          LEFT JOIN T_MDM_CAR_BRAND C
                            ON C.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                           AND C.IS_ENABLE = '1'
                          LEFT JOIN T_MDM_VE_CAR_SERIES D
                            ON D.CAR_SERIES_ID = A.CAR_SERIES_ID
                           AND D.IS_ENABLE = '1'
                         WHERE A.IS_ENABLE = '1'
                           AND A.VERIFY_STATUS = '1'");
            }
            
             SqlQueryParser spQp = new SqlQueryParser();
             spQp.Sql(sbSql.ToString());
             IDictionary<string, string> dicParam = new Dictionary<string, string>();
             if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
             {
                 // Dealer ids are turned into a condition on A.DLR_ID by
                 // StringHelper.GetQueryConditionUseOr. The same helper serves series and car type
                 // ids below.
                 spQp.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.DLR_ID", 600));
             }
             if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
             {
                 // Brand codes arrive comma-separated. Single quotes are stripped and each comma
                 // becomes ',' so that "B1,B2" yields IN ('B1','B2'). ADJUST_TYPE, ADJUST_ITEM and
                 // VERIFY_STATUS use the same pattern.
                 spQp.Sql(string.Format(" AND A.CAR_BRAND_CODE IN ('{0}') ", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
             }
             if (dicData.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID"]))
             {
                 spQp.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_SERIES_ID"], "A.CAR_SERIES_ID", 600));
             }
             if (dicData.ContainsKey("SMALL_CAR_TYPE_ID") && !string.IsNullOrEmpty(dicData["SMALL_CAR_TYPE_ID"]))
             {
                 spQp.Sql(StringHelper.GetQueryConditionUseOr(dicData["SMALL_CAR_TYPE_ID"], "A.SMALL_CAR_TYPE_ID", 600));
             }
             if (dicData.ContainsKey("ADJUST_TYPE") && !string.IsNullOrEmpty(dicData["ADJUST_TYPE"]))
             {
                 spQp.Sql(string.Format(" AND A.ADJUST_TYPE IN ('{0}') ", dicData["ADJUST_TYPE"].Replace("'", "").Replace(",", "','")));
             }
             if (dicData.ContainsKey("ADJUST_ITEM") && !string.IsNullOrEmpty(dicData["ADJUST_ITEM"]))
             {
                 spQp.Sql(string.Format(" AND A.ADJUST_ITEM IN ('{0}') ", dicData["ADJUST_ITEM"].Replace("'", "").Replace(",", "','")));
             }
             // Month filters apply TO_DATE with 'YYYY-MM-DD', so callers must send dates in that
             // form.
             spQp.Condition("ADJUST_MONTH", " AND A.ADJUST_MONTH = TO_DATE(@ADJUST_MONTH,'YYYY-MM-DD')", DbDataType.VARCHAR2);
             spQp.Condition("ADJUST_MONTH_MIN", " AND A.ADJUST_MONTH >= TO_DATE(@ADJUST_MONTH_MIN,'YYYY-MM-DD')", DbDataType.VARCHAR2);
             // Adding 1 to an Oracle DATE moves it one day forward. The upper bound therefore
             // stops at the next midnight and includes all of the given day.
             spQp.Condition("ADJUST_MONTH_MAX", " AND A.ADJUST_MONTH < TO_DATE(@ADJUST_MONTH_MAX,'YYYY-MM-DD') + 1", DbDataType.VARCHAR2);
             spQp.Condition("ADJUST_NUM", " AND A.ADJUST_NUM = @ADJUST_NUM", DbDataType.VARCHAR2);
             if (dicData.ContainsKey("VERIFY_STATUS") && !string.IsNullOrEmpty(dicData["VERIFY_STATUS"]))
             {
                 spQp.Sql(string.Format(" AND A.VERIFY_STATUS IN ('{0}') ", dicData["VERIFY_STATUS"].Replace("'", "").Replace(",", "','")));
             }
           
             spQp.Sql(" ORDER BY A.CREATED_DATE DESC");
             DataTable dt = spQp.Query(dicData, null);

             return dt;
        }

        /// <summary>
        /// 录入特殊调整单
        /// </summary> 
        /// <param name="dicParam">
        /// DLR_ID=@DLR_ID,
        ///CAR_BRAND_CODE=@CAR_BRAND_CODE,
        ///CAR_SERIES_ID=@CAR_SERIES_ID,
        ///SMALL_CAR_TYPE_ID=@SMALL_CAR_TYPE_ID,
        ///ADJUST_TYPE=@ADJUST_TYPE,
        ///ADJUST_ITEM=@ADJUST_ITEM,
        ///ADJUST_MONTH=@ADJUST_MONTH,
        ///ADJUST_NUM=@ADJUST_NUM,
        /// </param>
        public string AddSpecialAdjust(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Saves one adjustment as an upsert keyed by dealer, brand, series, car type, type,
            // item and month. An existing row with status "0" is overwritten, an existing row with
            // any other status is left alone, and otherwise an unapproved row is inserted. With
            // IMPORTDATA "1" the input carries codes, which are first resolved to ids.
            string sbSql = "";
            SqlQueryParser spQp = new SqlQueryParser();
            DataTable dt = null;
            if (!dicParam.ContainsKey("ADJUST_MONTH") || string.IsNullOrEmpty(dicParam["ADJUST_MONTH"]))
            {
                throw new Exception("@请输入调整年月！");
            }
            DateTime adjustMonth;
            // DateTime.TryParse uses the current culture. The parsed value is rewritten as
            // yyyy-MM-dd so that TO_DATE and the TO_CHAR comparison below see one format. The day
            // part is kept as given.
            if (!DateTime.TryParse(dicParam["ADJUST_MONTH"], out adjustMonth))
            {
                throw new Exception("@调整年月格式不对！");
            }
            dicParam["ADJUST_MONTH"] = adjustMonth.ToString("yyyy-MM-dd");
            if (dicParam.ContainsKey("IMPORTDATA") && dicParam["IMPORTDATA"] == "1")
            {
                spQp.Clear();
                // Import mode resolves each code to the id of its enabled master-data row in a
                // single SELECT FROM DUAL. Each fragment is registered with the dictionary key
                // that supplies its parameter.
                spQp.Sql("SELECT ");
                spQp.Sql("CAR_BRAND_CODE", @"(SELECT B.CAR_BRAND_CODE
                                  FROM T_MDM_CAR_BRAND B
                                 WHERE B.CAR_BRAND_CODE = @CAR_BRAND_CODE AND B.IS_ENABLE = '1') CAR_BRAND_CODE,", DbDataType.VARCHAR2);
                spQp.Sql("DLR_CODE", @"(SELECT D.DLR_ID 
                                  FROM T_MDM_ORG_DLR D 
                                 WHERE D.DLR_CODE = @DLR_CODE AND D.IS_ENABLE = '1') DLR_ID,", DbDataType.VARCHAR2);
                spQp.Sql("CAR_SERIES_CODE", @"(SELECT S.CAR_SERIES_ID
                                  FROM T_MDM_VE_CAR_SERIES S
                                 WHERE S.CAR_SERIES_CODE = @CAR_SERIES_CODE AND S.IS_ENABLE = '1') CAR_SERIES_ID,", DbDataType.VARCHAR2);
                spQp.Sql("SMALL_CAR_TYPE_CODE", @"(SELECT T.SMALL_CAR_TYPE_ID
                                  FROM T_MDM_SMALL_CAR_TYPE T
                                 WHERE T.SMALL_CAR_TYPE_CODE = @SMALL_CAR_TYPE_CODE AND T.IS_ENABLE = '1') SMALL_CAR_TYPE_ID", DbDataType.VARCHAR2);
                spQp.Sql("FROM DUAL");
                dt = spQp.Query(dicParam);
                if (dt != null && dt.Rows.Count > 0)
                {
                    string msg = "";
                    var dr = dt.Rows[0];
                    // Each check overwrites msg, so when several lookups fail only the last one in
                    // this order is reported. For example, a missing dealer and a missing car type
                    // yield the car type message.
                    if (dr["CAR_BRAND_CODE"].ToString() == "") msg = "品牌不存在！";
                    if (dr["DLR_ID"].ToString() == "") msg = "专营店不存在！";
                    if (dr["CAR_SERIES_ID"].ToString() == "") msg = "车系不存在！";
                    if (dr["SMALL_CAR_TYPE_ID"].ToString() == "") msg = "车型不存在！";
                    if (!string.IsNullOrEmpty(msg))
                    {
                        // ROWNO, when present, puts the import row number into the message. ROWNO
                        // 7 gives a message starting with "@第7行，".
                        if (dicParam.ContainsKey("ROWNO")) throw new Exception("@第" + dicParam["ROWNO"] + "行，" + msg);
                        throw new Exception(msg);
                    }
                    // Each resolved column is copied back into dicParam. CAR_BRAND_CODE, DLR_ID,
                    // CAR_SERIES_ID and SMALL_CAR_TYPE_ID then hold ids for the duplicate check
                    // and the write.
                    foreach (DataColumn dcol in dt.Columns)
                    {
                        dicParam[dcol.ColumnName] = dr[dcol.ColumnName].ToString();
                    }
                }

            }

            //先检查数据重复
            spQp.Clear();
            // Looks for an enabled row with the same key. ADJUST_MONTH is compared as text through
            // TO_CHAR, which matches the yyyy-MM-dd form set above.
            spQp.Sql(@"SELECT A.SPECIAL_ADJUST_ID,A.UPDATE_CONTROL_ID,A.VERIFY_STATUS
                          FROM T_VE_BU_SPECIAL_ADJUST A
                         WHERE A.IS_ENABLE = '1'");
            spQp.Condition("DLR_ID", "AND A.DLR_ID = @DLR_ID", DbDataType.VARCHAR2);
            spQp.Condition("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VARCHAR2);
            spQp.Condition("CAR_SERIES_ID", "AND A.CAR_SERIES_ID = @CAR_SERIES_ID", DbDataType.VARCHAR2);
            spQp.Condition("SMALL_CAR_TYPE_ID", "AND A.SMALL_CAR_TYPE_ID = @SMALL_CAR_TYPE_ID", DbDataType.VARCHAR2);
            spQp.Condition("ADJUST_TYPE", "AND A.ADJUST_TYPE = @ADJUST_TYPE", DbDataType.VARCHAR2);
            spQp.Condition("ADJUST_ITEM", "AND A.ADJUST_ITEM = @ADJUST_ITEM", DbDataType.VARCHAR2);
            spQp.Condition("ADJUST_MONTH", "AND TO_CHAR(A.ADJUST_MONTH,'YYYY-MM-DD') = @ADJUST_MONTH", DbDataType.VARCHAR2);
            DataTable dt1 = spQp.Query(dicParam);
            if (dt1 != null && dt1.Rows.Count > 0)//有相同数据时进行更新（会引起对应数量的覆盖）
            {
                // Only status "0" rows are overwritten. For any other status the method writes
                // nothing and returns an empty string, the same value it returns after a
                // successful overwrite.
                if (dt1.Rows[0]["VERIFY_STATUS"].ToString() != "0") return "";//非“未审核”数据不处理

                // The id and control id just read feed the guarded UPDATE. If another edit happens
                // between the read and the write, the UPDATE affects zero rows.
                dicParam["SPECIAL_ADJUST_ID"] = dt1.Rows[0]["SPECIAL_ADJUST_ID"].ToString();
                dicParam["UPDATE_CONTROL_ID"] = dt1.Rows[0]["UPDATE_CONTROL_ID"].ToString();

                // The overwrite replaces ADJUST_NUM rather than adding to it. It sets CREATOR as
                // well as MODIFIER to USER_ID and issues a new UPDATE_CONTROL_ID.
                sbSql = @"UPDATE T_VE_BU_SPECIAL_ADJUST A
                               SET A.DLR_ID            = @DLR_ID /*专营店ID*/,
                                   A.CAR_BRAND_CODE    = @CAR_BRAND_CODE /*品牌编码*/,
                                   A.CAR_SERIES_ID     = @CAR_SERIES_ID /*车系ID*/,
                                   A.SMALL_CAR_TYPE_ID = @SMALL_CAR_TYPE_ID /*车型ID*/,
                                   A.ADJUST_TYPE       = @ADJUST_TYPE /*所属类别 所属类别,值列表类型编码VE0174*/,
                                   A.ADJUST_ITEM       = @ADJUST_ITEM /*调整项目 调整项目,值列表类型编码VE0175*/,
                                   A.ADJUST_MONTH      = TO_DATE(@ADJUST_MONTH, 'YYYY-MM-DD') /*调整所属月份*/,
                                   A.ADJUST_NUM        = @ADJUST_NUM /*调整数量*/,
                                   A.CREATOR           = @USER_ID /*创建人*/,
                                   A.MODIFIER          = @USER_ID /*最后更新人员*/,
                                   A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                   A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND A.SPECIAL_ADJUST_ID = @SPECIAL_ADJUST_ID
                               AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                            ";
                string[] fi1 = {"SPECIAL_ADJUST_ID","UPDATE_CONTROL_ID","DLR_ID", "CAR_BRAND_CODE", "CAR_SERIES_ID", "SMALL_CAR_TYPE_ID", "ADJUST_TYPE", "ADJUST_ITEM","ADJUST_MONTH", "ADJUST_NUM","USER_ID"};
                int ret1 = SqlQueryParser.Update(sbSql, dicParam, tran, fi1);
                if (ret1 <= 0)
                {
                    throw new ConcurrencyException();
                }
                return "";
            }
            else
            {
                StringBuilder sbSql1 = new StringBuilder();
                // New rows get a database-generated SPECIAL_ADJUST_ID from SYS_GUID() and
                // VERIFY_STATUS '0', the only status the overwrite branch accepts.
                sbSql1.Append(@"INSERT INTO T_VE_BU_SPECIAL_ADJUST
                              (SPECIAL_ADJUST_ID,
                               VERIFY_STATUS,
                               DLR_ID,
                               CAR_BRAND_CODE,
                               CAR_SERIES_ID,
                               SMALL_CAR_TYPE_ID,
                               ADJUST_TYPE,
                               ADJUST_ITEM,
                               ADJUST_MONTH,
                               ADJUST_NUM,
                               CREATOR,
                               MODIFIER)
                            VALUES
                              (SYS_GUID(),
                               '0',
                               @DLR_ID,
                               @CAR_BRAND_CODE,
                               @CAR_SERIES_ID,
                               @SMALL_CAR_TYPE_ID,
                               @ADJUST_TYPE,
                               @ADJUST_ITEM,
                               TO_DATE(@ADJUST_MONTH, 'YYYY-MM-DD'),
                               @ADJUST_NUM,
                               @USER_ID,
                               @USER_ID)");
                string[] fi = { "DLR_ID", "CAR_BRAND_CODE", "CAR_SERIES_ID", "SMALL_CAR_TYPE_ID", "ADJUST_TYPE", "ADJUST_ITEM", "ADJUST_MONTH", "ADJUST_NUM" ,"USER_ID"};
                int ret = SqlQueryParser.Update(sbSql1.ToString(), dicParam, tran, fi);
                // The returned string is a new GUID from StringHelper, separate from the
                // SYS_GUID() key stored in the row.
                string carBrandId = StringHelper.GetGUID();
                if (ret <= 0)
                {
                    throw new ConcurrencyException("新增特殊调整单录入失败！");
                }
                return carBrandId;
            }
        }

        private bool CheckSpecialAdjustExists(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            return true;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string UpdateSpecialAdjust(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The SQL parameters come from this copy with upper-cased keys. The presence checks
            // below read the original dictionary, so those two keys must already be upper case
            // there.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            foreach (string key in dicData.Keys)
            {
                dicParam[key.ToUpper()] = dicData[key];
            }
            if (!dicData.ContainsKey("SPECIAL_ADJUST_ID") || string.IsNullOrEmpty(dicData["SPECIAL_ADJUST_ID"]))
            {
                throw new Exception("主键为空。");
            }
            if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
            {
                throw new Exception("并发ID为空。");
            }
            StringBuilder sbSql = new StringBuilder();
            // Overwrites every business column with the values passed in and renews
            // UPDATE_CONTROL_ID. VERIFY_STATUS is left unchanged. ADJUST_MONTH is not normalised
            // here and must already be 'YYYY-MM-DD'.
            sbSql.Append(@"UPDATE T_VE_BU_SPECIAL_ADJUST
                               SET DLR_ID            = @DLR_ID,
                                   CAR_BRAND_CODE    = @CAR_BRAND_CODE,
                                   CAR_SERIES_ID     = @CAR_SERIES_ID,
                                   SMALL_CAR_TYPE_ID = @SMALL_CAR_TYPE_ID,
                                   ADJUST_TYPE       = @ADJUST_TYPE,
                                   ADJUST_ITEM       = @ADJUST_ITEM,
                                   ADJUST_MONTH      = TO_DATE(@ADJUST_MONTH, 'YYYY-MM-DD'),
                                   ADJUST_NUM        = @ADJUST_NUM,
                                   MODIFIER          = @MODIFIER,
                                   LAST_UPDATED_DATE = SYSTIMESTAMP,
                                   UPDATE_CONTROL_ID = SYS_GUID()
                             WHERE SPECIAL_ADJUST_ID = @SPECIAL_ADJUST_ID
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
            string[] fileds = { "SPECIAL_ADJUST_ID", "DLR_ID", "CAR_BRAND_CODE", "CAR_SERIES_ID", "SMALL_CAR_TYPE_ID", "ADJUST_TYPE", "ADJUST_ITEM", "ADJUST_MONTH", "ADJUST_NUM", "MODIFIER", "UPDATE_CONTROL_ID"};
            int resultCnt = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, fileds);
            // Zero rows means the id is unknown or its control id has changed since it was read.
            if (resultCnt == 0)
            {
                throw new ConcurrencyException();
            }
            return string.Empty;
        }

        /// <summary>
        /// 审核操作
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string UpdateSpecialAdjustStatus(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (!dicParam.ContainsKey("SPECIAL_ADJUST_ID") || string.IsNullOrEmpty(dicParam["SPECIAL_ADJUST_ID"]))
            {
                throw new Exception("主键为空。");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new Exception("并发ID为空。");
            }
            // USER_ID is read through the indexer without a presence check and becomes both
            // VERIFIER and MODIFIER.
            dicParam["VERIFIER"] = dicParam["USER_ID"];
            dicParam["MODIFIER"] = dicParam["USER_ID"];
            // AUDIT "1" approves the row with status "1". Any other value, such as "0" or "2",
            // sets the status back to "0".
            dicParam["VERIFY_STATUS"] = dicParam["AUDIT"] == "1" ? "1" : "0";
            StringBuilder sbSql = new StringBuilder();
            // Stamps VERFY_DATE and LAST_UPDATED_DATE with SYSTIMESTAMP and renews
            // UPDATE_CONTROL_ID, so the row must be re-read before any further edit.
            sbSql.Append(@"UPDATE T_VE_BU_SPECIAL_ADJUST
                               SET VERIFY_STATUS     = @VERIFY_STATUS,
                                   VERIFIER          = @VERIFIER,
                                   MODIFIER          = @MODIFIER,
                                   VERFY_DATE        = SYSTIMESTAMP,
                                   LAST_UPDATED_DATE = SYSTIMESTAMP,
                                   UPDATE_CONTROL_ID = SYS_GUID()
                             WHERE SPECIAL_ADJUST_ID = @SPECIAL_ADJUST_ID
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
            string[] fileds = { "VERIFY_STATUS", "VERIFIER", "MODIFIER", "SPECIAL_ADJUST_ID", "UPDATE_CONTROL_ID" };
            int resultCnt = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, fileds);
            if (resultCnt == 0)
            {
                throw new ConcurrencyException();
            }
            return string.Empty;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string DeleteSpecialAdjust(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            StringBuilder sbSql = new StringBuilder();
            // Soft delete: IS_ENABLE '0' hides the row from QuerySpecialAdjust and from
            // AddSpecialAdjust's duplicate lookup, so entering the same combination again inserts
            // a fresh row. UPDATE_CONTROL_ID is matched but not renewed.
            sbSql.Append(@"UPDATE T_VE_BU_SPECIAL_ADJUST
                               SET IS_ENABLE = '0', MODIFIER = @USER_ID
                             WHERE SPECIAL_ADJUST_ID = @SPECIAL_ADJUST_ID
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
            string[] fileds = { "SPECIAL_ADJUST_ID", "USER_ID", "UPDATE_CONTROL_ID"};
            int resultCnt = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, fileds);
            // Zero affected rows means the row was changed or removed since the caller read it.
            if (resultCnt == 0)
            {
                throw new ConcurrencyException();
            }
            return string.Empty;
        }
    }
}
