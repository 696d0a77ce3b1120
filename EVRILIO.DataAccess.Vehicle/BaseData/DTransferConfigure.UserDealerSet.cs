/*
 * Reads and writes the transfer base settings in an Oracle database through SqlQueryParser: which
 * dealers a user sees per car brand, the weekly transfer times per brand, each employee's transfer
 * approval permission, and which small areas a user covers per brand. The two user lookups group
 * one row per login or employee and brand, and use WM_CONCAT to fold the linked dealer or
 * small-area IDs into comma lists. Those lists can then be filtered in an outer query with instr.
 * SaveUserDlrSet replaces a user's dealer set for a brand: it copies the old rows to a log table,
 * deletes them, and inserts one row per new dealer, all on the caller's DbTransaction. The other
 * writes are single INSERT, UPDATE or DELETE statements that throw when no row is affected, except
 * the small-area delete, which ignores its count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using System.Text;
namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 调拨基础设置数据访问类
    /// </summary>
    public partial class DTransferConfigure
    {
        /// <summary>
        /// 查询专营店用户
        /// dicParam["USER_ID"]  用户ID
        /// dicParam["USER_NAME"] 真实姓名
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public DataTable QueryUserDlrSetAll(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Builds a two-level query. The inner SELECT joins enabled accounts, employees,
            // employee brands, dealers and brands, and groups them to one row per login and brand.
            // The outer SELECT filters on the concatenated dealer list that the grouping produces.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // The LEFT JOIN to T_VE_DB_USERDEALER_SET also matches on brand. A user with no dealer
            // settings for a brand therefore still appears, with null DLR_ID, DLR_NAMES and
            // USERDEALER_SET_ID lists.
            sqlQuery.Sql(@"SELECT CAR_BRAND_CN,
                                USER_ID,
                               EMP_NAME,
                               LOGIN_NAME,
                               USER_TYPE,
                               COMP_TYPE,
                               CAR_BRAND_CODE,
                               USER_TYPENO,
                               DLR_ID,
                               DLR_NAMES,
                               USERDEALER_SET_ID
                          FROM (SELECT A.LOGIN_ID AS USER_ID, /*用户ID*/
                                       A.LOGIN_NAME, /*登录名*/
                                       B.EMP_NAME, /*用户姓名*/
                                       F_DB_GETLOOKVALUE('VE0266', D.COMP_TYPE, '') AS USER_TYPE, /*用户类别*/
                                       D.COMP_TYPE,
                                       BR.CAR_BRAND_CODE,
                                       BR.CAR_BRAND_CN,
                                       A.USER_TYPE as USER_TYPENO,
                                       WMSYS.WM_CONCAT(DD.DLR_ID) AS DLR_ID, /* 专营店ID*/
                                       WMSYS.WM_CONCAT(DD.DLR_SHORT_NAME) AS DLR_NAMES, /*专营店*/
                                       WMSYS.WM_CONCAT(C.USERDEALER_SET_ID) AS USERDEALER_SET_ID
                                  FROM T_MDM_ORG_ACCOUNT A
                                 INNER JOIN T_MDM_ORG_EMPLOYEE B ON A.EMP_ID = B.EMP_ID
                                                                AND A.IS_ENABLE = '1'
                                                                AND B.IS_ENABLE = '1'
                                 INNER JOIN T_MDM_ORG_EMPLOYEE_BR EBR ON B.EMP_ID = EBR.EMP_ID
                                                                     AND EBR.IS_ENABLE = '1'
                                 INNER JOIN T_MDM_ORG_DLR D ON B.DLR_ID = D.DLR_ID
                                                           AND D.IS_ENABLE = '1'
                                                           AND D.COMP_TYPE IN ('P', 'D')
                                 INNER JOIN T_MDM_CAR_BRAND BR ON EBR.CAR_BRAND_CODE =
                                                                  BR.CAR_BRAND_CODE
                                                              AND BR.IS_ENABLE = '1'
                                  LEFT JOIN T_VE_DB_USERDEALER_SET C ON A.LOGIN_ID = C.USER_ID
                                                                    AND C.IS_ENABLE = '1'
                                                                    AND EBR.CAR_BRAND_CODE=C.CAR_BRAND_CODE");
            // Only dealers whose ORG_TYPE is '1' or '3' are resolved into IDs and short names.
            // Settings that point at other dealers add nothing to the WM_CONCAT lists.
            sqlQuery.Sql(@"LEFT JOIN T_MDM_ORG_DLR DD ON C.DLR_ID = DD.DLR_ID AND DD.ORG_TYPE IN ('1','3') ");
            sqlQuery.Sql(@" WHERE 1 = 1 ");
            // The two-argument Sql overload ties the fragment to the parameter key of the same
            // name, so the brand and user-type filters depend on what dicParam holds when Query
            // runs.
            sqlQuery.Sql("CAR_BRAND_CODE", @"           AND EBR.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            sqlQuery.Sql("USER_TYPE", @"           AND D.COMP_TYPE  = @USER_TYPE");

            // This fixed condition keeps only COMP_TYPE 'P' rows, although the join also admits
            // 'D'. A USER_TYPE value of 'D' therefore yields no rows.
            sqlQuery.Sql(@"           AND D.COMP_TYPE  ='P'");
            // The USER_ID key is matched against B.EMP_ID, the employee ID, not against the
            // LOGIN_ID that the query returns as USER_ID.
            if (dicParam.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["USER_ID"], "B.EMP_ID", 600));
            }
            sqlQuery.Like("USER_NAME", " AND B.EMP_NAME LIKE @USER_NAME");
            // USER_Value is a second employee-ID list with the same helper condition on B.EMP_ID;
            // when both keys are given, both conditions are appended.
            if (dicParam.ContainsKey("USER_Value") && dicParam["USER_Value"] != null && dicParam["USER_Value"].ToString() != "")
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["USER_Value"].ToString(), "B.EMP_ID", 600));
            }
            // The closing parenthesis ends the inner SELECT. The outer WHERE 1 = 1 lets each later
            // filter start with AND or OR without special cases.
            sqlQuery.Sql(@" GROUP BY A.LOGIN_ID,
                                          B.EMP_NAME,
                                          A.LOGIN_NAME,
                                          A.USER_TYPE,
                                          D.COMP_TYPE,
                                          BR.CAR_BRAND_CODE,
                                          BR.CAR_BRAND_CN)
                         WHERE 1 = 1");
            // Filters on the aggregated DLR_ID list, not on a single column, so it runs after
            // grouping.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // Each requested dealer ID becomes one instr test. Together they are ORed inside
                // one parenthesised AND group, so a row matches if its list holds any requested
                // ID.
                string[] strSplit = dicParam["DLR_ID"].ToString().Split(',');
                sqlQuery.Sql("AND (");
                for (int i = 0; i < strSplit.Length; i++)
                {
                    if (i == 0)
                    {
                        // Commas are wrapped around both the stored list and the searched ID so
                        // that only whole entries match. For example, a stored list "D1,D2"
                        // becomes ",D1,D2," and matches ",D2,", but a search for "D" looks for
                        // ",D," and does not match. Single quotes are doubled because the ID is
                        // formatted straight into the SQL text.
                        sqlQuery.Sql(string.Format("instr(',' || rtrim(DLR_ID) || ',', ',{0},') >= 1", strSplit[i].Replace("'", "''")));
                    }
                    else
                    {
                        sqlQuery.Sql(string.Format("or instr(',' || rtrim(DLR_ID) || ',', ',{0},') >= 1", strSplit[i].Replace("'", "''")));
                    }
                }
                sqlQuery.Sql(")");
            }
            // Runs with no transaction (null), so the query does not take part in any transaction
            // the caller holds in tran.
            return sqlQuery.Query(dicParam, null);
        }
        /// <summary>
        /// 保存用户专营店设置信息
        /// dicParam["USER_ID"]  用户ID
        /// dicParam["DLR_ID"] 专营店ID
        /// dicParam["CUSER_ID"] 当前用户ID
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public IDictionary<string, object> SaveUserDlrSet(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // The lookup needs string parameters, so the three keys are copied out of the object
            // dictionary. Each must be present and non-null, because the indexer and ToString run
            // unguarded.
            IDictionary<string, string> dicParamQuery = new Dictionary<string, string>();
            dicParamQuery["USER_ID"] = dicParam["USER_ID"].ToString();
            dicParamQuery["DLR_ID"] = dicParam["DLR_ID"].ToString();
            dicParamQuery["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString();
            // Only USER_ID and CAR_BRAND_CODE shape this lookup. QueryUserDlrSetInfoByUser has no
            // DLR_ID fragment, so the DLR_ID copied above does not narrow it.
            DataTable dt = QueryUserDlrSetInfoByUser(dicParamQuery);
            // Logging and deleting only happen when the user already has enabled rows for this
            // brand. With none, the method goes straight to inserting.
            if (dt.Rows.Count > 0)
            {
                // Copies every current row for the user and brand into the log table with a new
                // GUID, stamping CUSER_ID and SYSDATE as creator and modifier. It must run before
                // the DELETE below, or there would be nothing left to copy.
                int logCount = SqlQueryParser.Update(@"   INSERT INTO T_VE_DB_USERDEALER_SET_LOG
                   SELECT SYS_GUID(),
                          USER_ID,
                          DLR_ID,
                          CAR_BRAND_CODE,
                          @CUSER_ID,
                          SYSDATE,
                          @CUSER_ID,
                          SYSDATE,
                          IS_ENABLE,
                          SDP_USER_ID,
                          SDP_ORG_ID,UPDATE_CONTROL_ID
                     FROM T_VE_DB_USERDEALER_SET
                    WHERE 1 = 1
                      AND USER_ID = @USER_ID
                      AND CAR_BRAND_CODE=@CAR_BRAND_CODE", dicParam, tran, "CUSER_ID", "USER_ID", "CAR_BRAND_CODE");
                // Removes all rows for the user and brand whatever their IS_ENABLE value, so the
                // inserts that follow become the complete new set.
                int delCount = SqlQueryParser.Update(@"DELETE FROM T_VE_DB_USERDEALER_SET
               WHERE 1 = 1
                 AND USER_ID = @USER_ID
                 AND CAR_BRAND_CODE=@CAR_BRAND_CODE", dicParam, tran, "USER_ID", "CAR_BRAND_CODE");
                // Only a negative count is treated as failure here. A log or delete that touches
                // zero rows still counts as success.
                if (delCount < 0 || logCount < 0)
                {
                    throw new Exception("新增日志失败");
                }
            }
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            // DLR_ID arrives as a comma list and is split into one insert per dealer. An empty
            // string splits into a single empty piece, so it inserts nothing and leaves the user
            // with no dealers for the brand after the delete above.
            string[] saveStrArr = dicParam["DLR_ID"].ToString().Split(',');
            foreach (string dlrID in saveStrArr)
            {
                // dicParam["DLR_ID"] is overwritten on each pass so that @DLR_ID binds the current
                // piece. After the loop, the caller's dictionary holds the last piece, not the
                // original list.
                dicParam["DLR_ID"] = dlrID;
                // Empty pieces are skipped. For example, "D1,,D2," inserts only D1 and D2.
                if (!string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
                {
                    // CREATOR and MODIFIER are filled from @USER_ID, the user being configured,
                    // while the log rows above use CUSER_ID.
                    int count = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_USERDEALER_SET
                (USERDEALER_SET_ID, USER_ID, DLR_ID, CAR_BRAND_CODE, CREATOR, MODIFIER)
              VALUES
                (SYS_GUID(),
                 @USER_ID,
                 @DLR_ID,
                 @CAR_BRAND_CODE,
                 @USER_ID,
                 @USER_ID)", dicParam, tran, "USER_ID", "DLR_ID", "CAR_BRAND_CODE");
                    // Any insert that affects no row throws. The caller's transaction is then left
                    // holding the log and delete, which it can roll back.
                    if (count < 1)
                    {
                        throw new Exception("新增用户专营店设置信息失败!");
                    }
                }
            }
            // FLAG "1" and USER_MSG are only reached after every insert has succeeded; every
            // failure surfaces as an exception, not as a different flag.
            dicResult["FLAG"] = "1";
            dicResult["USER_MSG"] = "保存用户专营店设置信息成功";
            return dicResult;
        }
        /// <summary>
        /// 查询专大区营店调拨调差率设置日志
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryTransferRateSetLog(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> param = new Dictionary<string, object>();
            return param;
        }

        /// <summary>
        /// 根据用户及品牌查询用户专营店设置
        /// dicParam["USER_ID"]  用户ID
        /// dicParam["CAR_BRAND_CODE"]  品牌编码
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryUserDlrSetInfoByUser(IDictionary<string, string> dicParam)
        {
            // Returns every column of the enabled setting rows. USER_ID and CAR_BRAND_CODE narrow
            // the result only through the keyed fragments, and IS_ENABLE = '1' is always appended.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"
                        SELECT *
                          FROM T_VE_DB_USERDEALER_SET
                         WHERE 1 = 1
                        ");
            sqlQuery.Sql("USER_ID", @"   AND USER_ID = @USER_ID");
            sqlQuery.Sql("CAR_BRAND_CODE", @"   AND CAR_BRAND_CODE = @CAR_BRAND_CODE");
            sqlQuery.Sql(" and IS_ENABLE='1'");
            // Takes no transaction and passes null. When SaveUserDlrSet calls it, it runs outside
            // that save's transaction.
            return sqlQuery.Query(dicParam, null);
        }
        /// <summary>
        /// 查询调拨时间设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QureyTransferTimeSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Joins transfer time rows to enabled brands, so time rows of disabled brands or
            // disabled times are not returned; the brand filter is optional.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"SELECT B.CAR_BRAND_CN,
                               A.CAR_BRAND_CODE,
                               A.DISTRIBUTETIME_ID,
                               A.WEEKDAY,
                               A.TRANSFERTIME
                          FROM T_VE_DB_TRANSFERSETINFO A
                         INNER JOIN T_MDM_CAR_BRAND B
                            ON A.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                         WHERE 1 = 1 ");
            sqlQuery.Sql("CAR_BRAND_CODE", @"AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            return sqlQuery.Query(dicParam, tran);
        }

        /// <summary>
        /// 删除调拨时间设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int DelTransferTimeSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Both keys are required, but only their presence is checked. An empty TRANSFERTIME
            // still reaches Convert.ToDateTime below.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE"))
            {
                throw new Exception("请传入品牌！");
            }
            if (!dicParam.ContainsKey("TRANSFERTIME"))
            {
                throw new Exception("请传入星期！");
            }
            string time = dicParam["TRANSFERTIME"];
            // For example, a Monday gives DayOfWeek 1, so weekDay is 2 and is compared with
            // TO_CHAR(..., 'D') below. An unparsable TRANSFERTIME makes Convert.ToDateTime throw a
            // FormatException before any SQL runs.
            int weekDay = Convert.ToInt32((Convert.ToDateTime(time)).DayOfWeek) + 1;//要加一是因为日期函数处理的不同，返回天数不一致
            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Clear();
            sqlQuery.Sql(@"DELETE T_VE_DB_TRANSFERSETINFO A WHERE 1=1");
            // Deletes rows whose date equals the given day or whose weekday equals the computed
            // one, so every stored time on that weekday for the brand goes, not just the exact
            // date. weekDay is an integer, so interpolating it into the SQL text adds no quoting
            // concerns.
            sqlQuery.Sql("TRANSFERTIME", $@" AND (TO_CHAR(A.TRANSFERTIME,'YYYY-MM-DD') = @TRANSFERTIME OR TO_CHAR(A.TRANSFERTIME ,'D') = '{weekDay}')");
            sqlQuery.Condition("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // Returns the number of deleted rows. Zero is passed back rather than treated as an
            // error.
            int iValue = sqlQuery.Update(dicParam, tran);
            return iValue;
        }

        /// <summary>
        /// 保存调拨时间设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int SaveTransferTimeSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Clear();
            // TRANSFERTIME must be a string in the form 'YYYY-MM-DD HH24:MI:SS' for to_date to
            // parse it. WEEKDAY is stored as given and is not derived from the date here.
            sbSql.Append(@"Insert into T_VE_DB_TRANSFERSETINFO(DISTRIBUTETIME_ID,WEEKDAY,
                            TRANSFERTIME,
                            CAR_BRAND_CODE,
                            CREATOR,
                            CREATED_DATE,
                            MODIFIER,
                            LAST_UPDATED_DATE,
                            UPDATE_CONTROL_ID
                            )
                            values(SYS_GUID(),@WEEKDAY/*星期*/,
                            to_date(@TRANSFERTIME,'YYYY-MM-DD HH24:MI:SS')/*调拨时间*/,
                            @CAR_BRAND_CODE/*品牌编码*/,
                            @CREATOR/*创建人*/,
                            SYSDATE/*创建时间*/,
                            @MODIFIER/*最后更新人员*/,
                            SYSDATE/*最后更新时间*/,
                            SYS_GUID()/*并发控制字段*/
                            )");
            // Names the dicParam keys bound as SQL parameters; all five appear in the statement
            // above.
            string[] conditionArray = { "CREATOR", "MODIFIER", "WEEKDAY", "TRANSFERTIME", "CAR_BRAND_CODE" };
            int iRet = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, conditionArray);
            // A single-row INSERT that affects nothing is reported as a ConcurrencyException.
            // Otherwise the method returns 1 rather than iRet.
            if (iRet == 0)
            {
                throw new ConcurrencyException();
            }
            return 1;
        }

        /// <summary>
        /// 查询调拨权限设置
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryTransferPopedomType(IDictionary<string, string> dicParam)
        {
            // Overwrites any DLR_ID the caller passed with StaticConstant.MAIN_ID, so the dealer
            // filter below always applies and the caller's dictionary is changed.
            dicParam["DLR_ID"] = StaticConstant.MAIN_ID;
            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"SELECT A.EMP_CODE,/* 员工编码*/
                               A.EMP_NAME, /* 员工姓名*/
                               B.DEPT_NAME, /*所属部门*/
                               F_DB_GETLOOKVALUE('VE0261', C.TRANSFER_POPEDOM_TYPE, '') AS TRANSFER_POPEDOM_NAME /*调拨审核权限*/,
                                C.TRANSFER_POPEDOM_TYPE,
                               C.TRANSFER_POPEDOM_ID,
                               C.UPDATE_CONTROL_ID,
                               A.EMP_ID
                          FROM T_MDM_ORG_EMPLOYEE A
                         INNER JOIN T_MDM_ORG_DEPT B ON A.DEPT_ID = B.DEPT_ID
                        ");
            // This fragment lands in the ON clause of the inner join with departments, before the
            // LEFT JOIN, so it limits which employees take part at all.
            sqlQuery.Sql("DLR_ID", @"                    AND A.DLR_ID = @DLR_ID");
            sqlQuery.Sql(@"                            AND A.IS_ENABLE = '1'
                                                    AND B.IS_ENABLE = '1'
                          LEFT JOIN T_VE_DB_TRANSFER_POPEDOM_SET C ON A.EMP_ID = C.EMP_ID
                          WHERE 1=1");
            if (dicParam.ContainsKey("EMP_ID") && !string.IsNullOrEmpty(dicParam["EMP_ID"]))
            {
                sqlQuery.Sql("EMP_ID", "AND A.EMP_ID=@EMP_ID");
            }
            sqlQuery.Like("EMP_NAME", "AND A.EMP_NAME LIKE @EMP_NAME");
            sqlQuery.Like("DEPT_NAME", "AND B.DEPT_NAME LIKE @DEPT_NAME");
            // Filtering on C.TRANSFER_POPEDOM_TYPE drops the employees without a permission row
            // whenever a type is requested.
            sqlQuery.Sql("TRANSFER_POPEDOM_TYPE", @"   AND C.TRANSFER_POPEDOM_TYPE = @TRANSFER_POPEDOM_TYPE");
            // Returns the paged result dictionary produced by QueryPage, not a DataTable, and runs
            // without a transaction.
            return sqlQuery.QueryPage(dicParam, null);
        }
        /// <summary>
        /// 新增调拨权限设置
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        public void AddTransferPopedomSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Only a key that is present with an empty value is rejected. An absent key passes
            // this check and is left to the INSERT binding.
            if (dicParam.ContainsKey("EMP_ID") && string.IsNullOrEmpty(dicParam["EMP_ID"]))
            {
                throw new DataAccessException("员工ID不能为空！");
            }
            if (dicParam.ContainsKey("TRANSFER_POPEDOM_TYPE") && string.IsNullOrEmpty(dicParam["TRANSFER_POPEDOM_TYPE"]))
            {
                throw new DataAccessException("调拨审核权限不能为空！");
            }
            // USER_ID is the acting user and fills CREATOR and MODIFIER. A new UPDATE_CONTROL_ID
            // is generated so that later updates can match on it.
            int count = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_TRANSFER_POPEDOM_SET
                (TRANSFER_POPEDOM_ID,
                 EMP_ID,
                 TRANSFER_POPEDOM_TYPE,
                 CREATOR,
                 CREATED_DATE,
                 MODIFIER,
                 LAST_UPDATED_DATE,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID)
              VALUES
                (SYS_GUID(),
                 @EMP_ID,
                 @TRANSFER_POPEDOM_TYPE,
                 @USER_ID,
                 SYSDATE,
                  @USER_ID,
                 SYSDATE,
                 '1',
                 SYS_GUID())", dicParam, tran, "EMP_ID", "TRANSFER_POPEDOM_TYPE", "USER_ID");

            if (!(count > 0))
            {
                throw new DataAccessException("新增用户调拨审核权限失败！");
            }
        }
        /// <summary>
        /// 更新调拨权限设置
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="tran"></param>
        public void UpdateTransferPopedomSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // As in the add method, these checks fire only for keys that are present but empty.
            if (dicParam.ContainsKey("TRANSFER_POPEDOM_ID") && string.IsNullOrEmpty(dicParam["TRANSFER_POPEDOM_ID"]))
            {
                throw new DataAccessException("用户调拨审核权限ID不能为空！");
            }
            if (dicParam.ContainsKey("UPDATE_CONTROL_ID") && string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制ID不能为空！");
            }
            // Optimistic concurrency: the row is updated only if its UPDATE_CONTROL_ID still
            // equals the value the caller read. A row changed or removed in between matches
            // nothing and leads to the exception below.
            int count = SqlQueryParser.Update(@"UPDATE VE.T_VE_DB_TRANSFER_POPEDOM_SET
                 SET
                     TRANSFER_POPEDOM_TYPE =  @TRANSFER_POPEDOM_TYPE,
                     MODIFIER = @USER_ID,
                     LAST_UPDATED_DATE = SYSDATE
               WHERE TRANSFER_POPEDOM_ID = @TRANSFER_POPEDOM_ID
               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran, "TRANSFER_POPEDOM_TYPE", "USER_ID", "TRANSFER_POPEDOM_ID", "UPDATE_CONTROL_ID");

            if (!(count > 0))
            {
                throw new DataAccessException("更新用户调拨审核权限失败！");
            }
        }
        /// <summary>
        /// Lists head-office users with their small-area settings, one row per user, dealer and
        /// brand, with area IDs, names, big-area names and setting IDs folded into comma lists. It
        /// returns either the full table or a page, depending on dtAll.
        /// </summary>
        public IDictionary<string, object> QueryUserSmallArea(IDictionary<string, object> dicIn)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // IS_SELECT is a constant 0 column added to every row. The LEFT JOINs keep users
            // without small-area settings, giving them null lists.
            sqlQuery.Sql(@"  select *  from (SELECT 0 as IS_SELECT,
                                   A.LOGIN_ID, /*用户ID*/
                                   A.LOGIN_NAME, /*登陆名*/
                                   B.EMP_NAME, /*用户姓名*/
                                   B.EMP_ID,
                                   D.DLR_ID,
                                   D.DLR_SHORT_NAME,
                                   
                                   BR.CAR_BRAND_CN,
                                   BR.CAR_BRAND_CODE,
                                  
                                   F_DB_GETLOOKVALUE('VE0266', D.COMP_TYPE, '') AS USER_TYPE, /*用户类别*/
                                   WMSYS.WM_CONCAT(C.SMALLAREA_ID) AS SMALLAREA_ID, 
                                   WMSYS.WM_CONCAT(C.UPDATE_CONTROL_ID) AS UPDATE_CONTROL_ID, /*控制并发ID*/
                                   WMSYS.WM_CONCAT(DISTINCT BA.BIG_AREA_NAME) AS BIG_AREA_NAME, /*区域*/
                                   WMSYS.WM_CONCAT(C.USERSAREA_SET_ID) AS USERSAREA_SET_ID, /*用户区域设置ID*/
                                   WMSYS.WM_CONCAT(F.SMALL_AREA_NAME) AS SMALL_AREA_NAME /*小区名*/
                              FROM T_MDM_ORG_ACCOUNT A
                             INNER JOIN T_MDM_ORG_EMPLOYEE B ON A.EMP_ID = B.EMP_ID
                                                            AND B.IS_ENABLE = '1'
                                                            AND A.IS_ENABLE = '1'
                             INNER JOIN T_MDM_ORG_EMPLOYEE_BR EBR ON B.EMP_ID = EBR.EMP_ID
                                                                 AND EBR.IS_ENABLE = '1'
                             INNER JOIN T_MDM_ORG_DLR D ON B.DLR_ID = D.DLR_ID
                                                       AND D.IS_ENABLE = '1'
                                                       AND D.COMP_TYPE IN ('P', 'D')
                              LEFT JOIN T_VE_DB_USESMALLRAREA_SET C ON C.USER_ID = A.EMP_ID
                                                              AND C.IS_ENABLE = '1'
                                                              AND EBR.CAR_BRAND_CODE=C.CAR_BRAND_CODE
                              LEFT JOIN T_MDM_ORG_SMALL_AREA F ON F.SMALL_AREA_ID = C.SMALLAREA_ID
                                                            AND F.IS_ENABLE = '1'
                                                            AND EBR.CAR_BRAND_CODE=F.CAR_BRAND_CODE
                              LEFT JOIN T_MDM_ORG_BIG_AREA BA /*大区*/
                                    ON BA.BIG_AREA_ID = F.BIG_AREA_ID
                              LEFT JOIN T_MDM_ORG_ZONE Z /*地区*/
                                    ON Z.AREA_ID = BA.AREA_ID
                              LEFT JOIN T_MDM_CAR_BRAND BR ON EBR.CAR_BRAND_CODE = BR.CAR_BRAND_CODE
                                                          AND BR.IS_ENABLE = '1'
                             WHERE 1 = 1");


            // User_Name is matched against B.EMP_ID, like USER_ID_LIST against A.EMP_ID, so both
            // take employee IDs rather than names.
            if (dicIn.ContainsKey("User_Name") && dicIn["User_Name"] != null && dicIn["User_Name"].ToString() != "")
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicIn["User_Name"].ToString(), "B.EMP_ID", 600));
            }
            if (dicIn.ContainsKey("USER_ID_LIST") && dicIn["USER_ID_LIST"] != null && dicIn["USER_ID_LIST"].ToString() != "")
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicIn["USER_ID_LIST"].ToString(), "A.EMP_ID", 600));
            }
            if (dicIn.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicIn["DLR_ID"].ToString()))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicIn["DLR_ID"].ToString(), "B.DLR_ID", 600));

            }
            // Both fixed conditions always apply: only COMP_TYPE 'P' and employees of the dealer
            // 'HOST' are listed. A DLR_ID filter naming another dealer therefore returns nothing.
            sqlQuery.Sql(@"    AND  D.COMP_TYPE='P' ");
            sqlQuery.Sql(@"  AND  B.DLR_ID='HOST'");
            if (dicIn.ContainsKey("CAR_BRAND_CODE_LIST") && dicIn["CAR_BRAND_CODE_LIST"] != null && dicIn["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                string[] brandCodes = dicIn["CAR_BRAND_CODE_LIST"].ToString().Split(',');
                for (int i = 0; i < brandCodes.Length; i++)
                {
                    // Each code is trimmed, stripped of surrounding single quotes, has inner
                    // quotes doubled and is re-quoted, because the list goes straight into the SQL
                    // text. For example, " 'A1' " becomes 'A1', and the whole input "A1, B2"
                    // becomes IN ('A1','B2').
                    brandCodes[i] = "'" + brandCodes[i].Trim().Trim('\'').Replace("'", "''") + "'";
                }
                sqlQuery.Sql(@" AND  EBR.CAR_BRAND_CODE IN (" + string.Join(",", brandCodes) + @" ) ");
            }
            // Closes the inner SELECT so that the small-area filter below can test the aggregated
            // SMALLAREA_ID list.
            sqlQuery.Sql(@" GROUP BY A.LOGIN_ID,
                                  B.EMP_NAME,
                                  B.EMP_ID,
                                  D.DLR_ID,
                                  D.DLR_SHORT_NAME,
                                  A.LOGIN_NAME,
                                  D.COMP_TYPE,
                                  BR.CAR_BRAND_CN,
                                  BR.CAR_BRAND_CODE)  where  1=1 ");
            // Same whole-entry match as the dealer filter in QueryUserDlrSetAll. For example, a
            // stored list "S1,S2" matches a requested "S2" but not "S" (quotes doubled). The
            // requested IDs are ORed.
            if (dicIn.ContainsKey("BIGAREA_PROVINCE_ID_LIST") && dicIn["BIGAREA_PROVINCE_ID_LIST"] != null && dicIn["BIGAREA_PROVINCE_ID_LIST"].ToString() != "")
            {
                string[] strSplit = dicIn["BIGAREA_PROVINCE_ID_LIST"].ToString().Split(',');
                sqlQuery.Sql("AND (");
                for (int i = 0; i < strSplit.Length; i++)
                {
                    if (i == 0)
                    {
                        sqlQuery.Sql(string.Format("instr(',' || rtrim(SMALLAREA_ID) || ',', ',{0},') >= 1", strSplit[i].Replace("'", "''")));
                    }
                    else
                    {
                        sqlQuery.Sql(string.Format("or instr(',' || rtrim(SMALLAREA_ID) || ',', ',{0},') >= 1", strSplit[i].Replace("'", "''")));
                    }
                }
                sqlQuery.Sql(")");
            }
            IDictionary<string, object> dicRightValue = new Dictionary<string, object>();
            // Any non-empty dtAll value returns the unpaged DataTable under DT_RESULT. Otherwise
            // the dictionary from QueryPage is returned as is, with whatever keys it builds.
            if (dicIn.ContainsKey("dtAll") && dicIn["dtAll"] != null && dicIn["dtAll"].ToString() != "")
            {
                dicRightValue["DT_RESULT"] = sqlQuery.Query(dicIn, null);
            }
            else
            {
                dicRightValue = sqlQuery.QueryPage(dicIn, null);
            }
            return dicRightValue;
        }

        /// <summary>
        /// Inserts one small-area assignment. EMP_ID fills the USER_ID column, while the USER_ID
        /// key is the acting user stored as creator and modifier.
        /// </summary>
        public string SaveSmallAreaSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@"INSERT INTO T_VE_DB_USESMALLRAREA_SET
                              (USERSAREA_SET_ID, 
                               USER_ID,
                               SMALLAREA_ID, 
                               CAR_BRAND_CODE, 
                               CREATOR, 
                               CREATED_DATE, 
                               MODIFIER, 
                               LAST_UPDATED_DATE )
                            VALUES
                              (SYS_GUID(),
                               @EMP_ID,
                               @SMALLAREA_ID,
                               @CAR_BRAND_CODE,
                               @USER_ID,
                              SYSDATE,
                               @USER_ID,
                               SYSDATE  )    ");
            string[] conditionArray = { "USER_ID", "EMP_ID", "CAR_BRAND_CODE", "SMALLAREA_ID" };
            int iRet = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, conditionArray);
            // A zero-row insert throws a ConcurrencyException carrying the save-failure message.
            // On success, an empty string is returned.
            if (iRet == 0)
            {
                throw new ConcurrencyException("保存用户区域设置失败！");
            }
            return string.Empty;
        }
        /// <summary>
        /// 删除用户区域设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void DelUserSmallAreaSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Removes every small-area row for the employee and brand, matching EMP_ID against the
            // USER_ID column as the insert above stores it. Calling this before SaveSmallAreaSet
            // for the same employee and brand keeps old assignments from piling up next to the new
            // ones.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@"     DELETE T_VE_DB_USESMALLRAREA_SET 
             WHERE   USER_ID=@EMP_ID  AND CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            string[] conditionArray = { "EMP_ID", "CAR_BRAND_CODE" };
            // The affected-row count is discarded, so deleting nothing is not an error.
            SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, conditionArray);
        }
    }
}
