/*
 * Reads and writes two Oracle tables: rate records that carry either a preference rate or an
 * accrual rate for one dealer ID and bill type (T_FI_DISCOUNT_RATE), and dealer-like partner
 * records (T_FI_NONDLR). Each query method follows the same steps. It starts a SqlQueryParser with
 * a base SELECT ending in "WHERE 1=1", appends an " AND ..." fragment for each filter key that is
 * present and non-empty in the caller's dictionary, and then runs Query or QueryPage with that
 * same dictionary. The write methods need a caller-owned DbTransaction. They build INSERT or
 * UPDATE text with @-named placeholders, pass it to SqlQueryParser.Update together with an
 * explicit list of dictionary keys, and report success only when exactly one row is affected.
 * AddDiscount_Rate closes the currently enabled rate for the same dealer and bill type before
 * inserting the new one, so the two statements must commit or roll back together in the caller's
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DBillLedger
    {
        /// <summary>
        /// 功能：主机厂优惠率与贴现率维护
        /// 说明：获取专营店
        /// </summary>
        /// <param name="dicData">查询参数</param>
        /// <returns></returns>
        public DataTable GetDiscount_Rate(IDictionary<string, string> dicData)
        {
            // A null dictionary fails with DataAccessException before any SQL is built. An empty
            // dictionary adds no filters and returns every rate row.
            if (dicData == null) throw new DataAccessException("参数dicParameter不能为空");

            #region SQL语句
            SqlQueryParser sqlParser = new SqlQueryParser();
            string strSql;
            // The dates come back as YYYY-MM-DD text, not date values. The dealer name comes from
            // a correlated subquery and is null when T_MDM_ORG_DLR has no matching DLR_ID.
            // IS_ENABLE_NO maps '0' to the disabled label and every other value, null included, to
            // the enabled label. IS_ELECTRO_NO maps only '1' to electronic and everything else to
            // paper. "WHERE 1=1" lets every filter below begin with AND.
            strSql = strSql = @"
                      SELECT 
                      PREFERENCE_CODE,  /*优惠率与贴现率维护单号*/
                       TO_CHAR(BEGIN_DATE,'YYYY-MM-DD') AS BEGIN_DATE ,  /*开始时间*/
                       ( SELECT D.DLR_SHORT_NAME FROM T_MDM_ORG_DLR D WHERE D.DLR_ID = A.DLR_ID) DLR_SHORT_NAME,   /*专营店简称*/
                       ACCRUAL_RATE,    /*贴现率*/
                       PREFERENCE_RATE,   /*优惠率*/
                       CREATOR,   /*创建人*/
                       TO_CHAR( END_DATE,'YYYY-MM-DD') AS END_DATE ,   /*结束时间*/ 
                       IS_ENABLE,   /*状态*/  
                       UPDATE_CONTROL_ID,  /*并发控制*/  
                       CASE IS_ENABLE WHEN '0' THEN '禁用' ELSE '启用' END AS IS_ENABLE_NO,
                       CASE IS_ELECTRO WHEN '1' THEN '电子票据' ELSE '纸质票据' END AS IS_ELECTRO_NO,    
                       DLR_ID,   /*专营店ID*/
                       CREATED_DATE,    /*创建时间*/
                       IS_ELECTRO    /*票据类型*/
                  FROM T_FI_DISCOUNT_RATE  A
                  WHERE  1=1 ";
            sqlParser.Sql(strSql);

            IDictionary<string, string> dicSqlParam = new Dictionary<string, string>();
            // Each filter applies only when its key exists and is non-empty, so a blank form field
            // filters nothing. The DLR_ID value goes through StringHelper.GetQueryConditionUseOr,
            // and the text it returns is appended as plain SQL with no key registered. The other
            // filters pass a key name along with their fragment.
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "DLR_ID", 600));
            }
            // This keeps rates starting on or after the given day. The value must match
            // YYYY-MM-DD, or TO_DATE fails when the statement runs.
            if (dicData.ContainsKey("BEGIN_DATE") && !string.IsNullOrEmpty(dicData["BEGIN_DATE"]))
            {
                sqlParser.Sql("BEGIN_DATE", " AND BEGIN_DATE >= TO_DATE(@BEGIN_DATE,'YYYY-MM-DD')", DbDataType.None);
            }
            // All the equality filters compare the stored column with the raw string from the
            // dictionary. For example, IS_ELECTRO "1" keeps only electronic-bill rows.
            if (dicData.ContainsKey("IS_ELECTRO") && !string.IsNullOrEmpty(dicData["IS_ELECTRO"]))
            {
                sqlParser.Sql("IS_ELECTRO", " AND IS_ELECTRO=@IS_ELECTRO", DbDataType.None);
            }
            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                sqlParser.Sql("IS_ENABLE", " AND IS_ENABLE=@IS_ENABLE", DbDataType.None);
            }
            if (dicData.ContainsKey("PREFERENCE_RATE") && !string.IsNullOrEmpty(dicData["PREFERENCE_RATE"]))
            {
                sqlParser.Sql("PREFERENCE_RATE", " AND PREFERENCE_RATE=@PREFERENCE_RATE", DbDataType.None);
            }
            if (dicData.ContainsKey("ACCRUAL_RATE") && !string.IsNullOrEmpty(dicData["ACCRUAL_RATE"]))
            {
                sqlParser.Sql("ACCRUAL_RATE", " AND ACCRUAL_RATE=@ACCRUAL_RATE", DbDataType.None);
            }
            #endregion
            // The ORDER BY must be appended after every filter, because an AND fragment placed
            // after it would make invalid SQL. Newest start comes first, and there is no second
            // sort key, so rows with equal start values have no set order.
            sqlParser.Sql(@"   ORDER BY  BEGIN_DATE  DESC");
            // The same dictionary that picked the filters is handed to Query, so each @
            // placeholder above uses the dictionary entry of the same name.
            DataTable dt = sqlParser.Query(dicData);
            return dt;
        }
        /// <summary>
        /// 功能：查询优惠率与贴现率数据，并以分页形式展现
        /// 说明：
        /// </summary>
        /// <param name="dicData">查询参数</param>
        /// <returns></returns>
        public IDictionary<string, object> GetDiscount_RatePage(IDictionary<string, string> dicData)
        {
            // Same null rule as GetDiscount_Rate. Apart from the name lookup, the QUERY_INFI
            // filter and the paged result, the query matches that method.
            if (dicData == null) throw new DataAccessException("参数dicParameter不能为空");

            #region SQL语句
            SqlQueryParser sqlParser = new SqlQueryParser();
            string strSql;
            // The name lookup unions two sources. One is the short name of an enabled dealer in
            // T_MDM_ORG_DLR. The other is COPNAME_S of an active organization whose ORGID,
            // converted to text, equals DLR_ID. This way, rate rows keyed by an organization ID
            // still get a name. UNION drops duplicates, so when both sources give the same name it
            // appears once. Unlike GetDiscount_Rate, a disabled dealer yields no name here.
            strSql = strSql = @"
                      SELECT 
                      PREFERENCE_CODE,  /*优惠率与贴现率维护单号*/
                       TO_CHAR(BEGIN_DATE,'YYYY-MM-DD') AS BEGIN_DATE ,  /*开始时间*/
                       (SELECT DLR_SHORT_NAME FROM T_MDM_ORG_DLR WHERE IS_ENABLE='1' AND DLR_ID=A.DLR_ID
                         UNION SELECT O.COPNAME_S
                         FROM T_VORG_ORGANIZATION O WHERE O.STATUS='1' AND TO_CHAR(O.ORGID)=A.DLR_ID) DLR_SHORT_NAME,   /*专营店简称*/
                       ACCRUAL_RATE,    /*贴现率*/
                       PREFERENCE_RATE,   /*优惠率*/
                       CREATOR,   /*创建人*/
                       TO_CHAR( END_DATE,'YYYY-MM-DD') AS END_DATE ,   /*结束时间*/ 
                       IS_ENABLE,   /*状态*/  
                       UPDATE_CONTROL_ID,  /*并发控制*/  
                       CASE IS_ENABLE WHEN '0' THEN '禁用' ELSE '启用' END AS IS_ENABLE_NO,
                       CASE IS_ELECTRO WHEN '1' THEN '电子票据' ELSE '纸质票据' END AS IS_ELECTRO_NO,    
                       DLR_ID,   /*专营店ID*/
                       CREATED_DATE,    /*创建时间*/
                       IS_ELECTRO    /*票据类型*/
                  FROM T_FI_DISCOUNT_RATE  A
                  WHERE  1=1 ";
            sqlParser.Sql(strSql);

            IDictionary<string, string> dicSqlParam = new Dictionary<string, string>();
            // These filters are the same as in GetDiscount_Rate, and blank values are likewise
            // ignored.
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "DLR_ID", 600));
            }
            if (dicData.ContainsKey("BEGIN_DATE") && !string.IsNullOrEmpty(dicData["BEGIN_DATE"]))
            {
                sqlParser.Sql("BEGIN_DATE", " AND BEGIN_DATE >= TO_DATE(@BEGIN_DATE,'YYYY-MM-DD')", DbDataType.None);
            }
            if (dicData.ContainsKey("IS_ELECTRO") && !string.IsNullOrEmpty(dicData["IS_ELECTRO"]))
            {
                sqlParser.Sql("IS_ELECTRO", " AND IS_ELECTRO=@IS_ELECTRO", DbDataType.None);
            }
            if (dicData.ContainsKey("PREFERENCE_RATE") && !string.IsNullOrEmpty(dicData["PREFERENCE_RATE"]))
            {
                sqlParser.Sql("PREFERENCE_RATE", " AND PREFERENCE_RATE=@PREFERENCE_RATE", DbDataType.None);
            }
            if (dicData.ContainsKey("ACCRUAL_RATE") && !string.IsNullOrEmpty(dicData["ACCRUAL_RATE"]))
            {
                sqlParser.Sql("ACCRUAL_RATE", " AND ACCRUAL_RATE=@ACCRUAL_RATE", DbDataType.None);
            }
            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                sqlParser.Sql("IS_ENABLE", " AND IS_ENABLE=@IS_ENABLE", DbDataType.None);
            }
            // QUERY_INFI is checked by value, not by emptiness. "0" keeps rates whose DLR_ID
            // matches no organization ORGID, "1" keeps only rates whose DLR_ID does match one, and
            // any other value, empty included, adds nothing.
            if (dicData.ContainsKey("QUERY_INFI"))
            {
                if (dicData["QUERY_INFI"] == "0")
                    sqlParser.Sql("AND NOT EXISTS(SELECT 1 FROM T_VORG_ORGANIZATION INFI WHERE TO_CHAR(INFI.ORGID)=A.DLR_ID)");
                else if (dicData["QUERY_INFI"] == "1")
                    sqlParser.Sql("AND EXISTS(SELECT 1 FROM T_VORG_ORGANIZATION INFI WHERE TO_CHAR(INFI.ORGID)=A.DLR_ID)");
            }
            #endregion
            // The ORDER BY is appended after the last filter, for the same reason as in
            // GetDiscount_Rate.
            sqlParser.Sql(@"   ORDER BY  BEGIN_DATE DESC");
            // QueryPage does the paging from the same dictionary. This method adds no page keys of
            // its own and returns whatever dictionary QueryPage builds.
            IDictionary<string, object> dic = sqlParser.QueryPage(dicData);
            return dic;
        }
        /// <summary>
        /// 功能：优惠率和贴现率新增
        /// 说明：
        /// </summary>
        /// <param name="dicData"></param>
        public bool AddDiscount_Rate(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Both checks come before any SQL. The transaction is required because the closing
            // UPDATE and the INSERT below must succeed or fail as one unit.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicData == null) throw new DataAccessException("参数dicParameter不能为空");

            // The two rates exclude each other by key presence, not by value. A dictionary that
            // has both keys is rejected even if one of them holds an empty string.
            if (dicData.ContainsKey("PREFERENCE_RATE") && dicData.ContainsKey("ACCRUAL_RATE"))
            {
                throw new DataAccessException("优惠率与贴现率只能选择一种！");
            }
            // The missing rate key is added to the caller's dictionary as "", so the INSERT has a
            // value for both placeholders. For example, if only ACCRUAL_RATE is supplied,
            // PREFERENCE_RATE becomes "" and the row stores just the accrual rate. If neither key
            // is present, only PREFERENCE_RATE is added, because the else branch is then skipped.
            if (!dicData.ContainsKey("PREFERENCE_RATE"))
            {
                dicData["PREFERENCE_RATE"] = "";
            }
            else if (!dicData.ContainsKey("ACCRUAL_RATE"))
            {
                dicData["ACCRUAL_RATE"] = "";
            }

            // This counts the enabled rows that share the new record's DLR_ID and IS_ELECTRO. It
            // runs through Query without the transaction argument.
            SqlQueryParser sq = new SqlQueryParser();
            sq.Sql("DLR_ID", " SELECT COUNT(1) AS COUNTS FROM T_FI_DISCOUNT_RATE T WHERE T.IS_ENABLE = '1' AND T.DLR_ID = @DLR_ID");
            sq.Sql("IS_ELECTRO", "AND T.IS_ELECTRO = @IS_ELECTRO");
            DataTable dt = sq.Query(dicData);
            StringBuilder sb = new StringBuilder();

            // COUNT always returns exactly one row, so Rows[0] exists. If the count is at least
            // one, the enabled rows for this dealer and bill type are closed: their END_DATE
            // becomes the new BEGIN_DATE and IS_ENABLE becomes '0'. For example, adding a
            // paper-bill rate for a dealer that already has an enabled paper-bill rate disables
            // the old one and ends it on the new start day. An enabled electronic-bill rate for
            // that dealer is untouched because its IS_ELECTRO differs.
            if (Convert.ToInt32(dt.Rows[0]["COUNTS"]) >= 1)
            {
                sb.Append(@"
                           UPDATE T_FI_DISCOUNT_RATE
                           SET 
                           END_DATE=to_date(@BEGIN_DATE,'YYYY-MM-DD'),  /*结束日期*/
                           IS_ENABLE = '0'  /*状态*/
                           WHERE 1 = 1 
                           AND IS_ENABLE = '1'
                           AND DLR_ID = @DLR_ID
                           AND IS_ELECTRO = @IS_ELECTRO
                    ");
                string strNewSql = sb.ToString();
                // The key list names the dictionary entries bound to this statement. Every @
                // placeholder in the UPDATE must appear in it.
                string[] strSqlKey ={ "BEGIN_DATE", "DLR_ID", "IS_ELECTRO" };
                // The number of closed rows is not checked, so the insert goes ahead even if the
                // UPDATE matched nothing.
                int reSult = SqlQueryParser.Update(strNewSql, dicData, tran, strSqlKey);

            }

            sb = new StringBuilder();
            // Both the record code and UPDATE_CONTROL_ID get a fresh sys_guid. The created and
            // updated times come from the database clock. SDP user and org IDs come from the
            // SDP_CONTEXT session context, with fixed fallback values when it is unset. IS_ENABLE
            // is taken from the caller and is not forced to enabled.
            sb.Append(@"
                                   INSERT INTO
                                  T_FI_DISCOUNT_RATE
                                  (
                                  preference_code,  /*优惠率与贴现率维护单号*/
                                  BEGIN_DATE,     /*开始时间*/
                                  PREFERENCE_RATE,  /*优惠率*/
                                  ACCRUAL_RATE,   /*贴现率*/
                                  END_DATE,    /*结束时间*/
                                  CREATOR,   /*创建人*/
                                  CREATED_DATE,  /*创建时间*/  
                                  MODIFIER,   /*最后更新人员*/
                                  LAST_UPDATED_DATE,  /*最后更新时间*/  
                                  IS_ENABLE,  /*是否可用*/    
                                  SDP_USER_ID,  /*SDP用户ID*/  
                                  SDP_ORG_ID,  /*SDP组织ID*/  
                                  UPDATE_CONTROL_ID,   /*并发字段*/   
                                  DLR_ID,   /*专营店ID*/  
                                  IS_ELECTRO   /*票据类型-0:纸票  1:电票*/   
                                  )
                                  VALUES
                                  (
                                  sys_guid(),
                                  to_date(@BEGIN_DATE,'YYYY-MM-DD'),
                                  @PREFERENCE_RATE,
                                  @ACCRUAL_RATE,
                                  to_date(@END_DATE,'YYYY-MM-DD'),
                                  @CREATOR,
                                  systimestamp,
                                  @MODIFIER,
                                  systimestamp,
                                  @IS_ENABLE,
                                  nvl(SYS_CONTEXT('SDP_CONTEXT','userid'),'88888'),
                                  nvl(SYS_CONTEXT('SDP_CONTEXT','orgid'),'2'),
                                  sys_guid(),
                                  @DLR_ID,
                                  @IS_ELECTRO
                                  )
            ");
            string strSql = sb.ToString();
            // There are nine keys, one for each @ placeholder in the INSERT. Both rate keys are
            // guaranteed to exist only through the defaulting step above.
            string[] strSqlKeys ={ "BEGIN_DATE", "PREFERENCE_RATE", "ACCRUAL_RATE", "END_DATE", "CREATOR", "MODIFIER", "DLR_ID", "IS_ELECTRO", "IS_ENABLE" };
            int result = SqlQueryParser.Update(strSql, dicData, tran, strSqlKeys);
            string NEW_TRADING_CODE = StringHelper.GetGUID();
            // Any row count other than one returns false without throwing. The earlier UPDATE
            // stays pending in the transaction, and the caller decides whether to commit or roll
            // back.
            if (result == 1)
            {
                return true;
            }
            else return false;
        }


        /// <summary>
        /// 功能：优惠率和贴现率修改及删除
        /// 说明：
        /// </summary>
        /// <param name="dicData"></param>
        public bool SaveDiscount_Rate(DbTransaction tran, IDictionary<string, string> dicData)
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicData == null) throw new DataAccessException("参数dicParameter不能为空");

            // Unlike AddDiscount_Rate, this method does not reject dictionaries with both rates.
            // Each missing rate key is filled with "" on its own, so both placeholders always have
            // a value.
            if (!dicData.ContainsKey("PREFERENCE_RATE"))
            {
                dicData["PREFERENCE_RATE"] = "";
            }
            if (!dicData.ContainsKey("ACCRUAL_RATE"))
            {
                dicData["ACCRUAL_RATE"] = "";
            }

            // The comparison is exact and case-sensitive: only ISupdate equal to "update" takes
            // this path. It changes END_DATE and IS_ENABLE on the single row that matches both
            // PREFERENCE_CODE and the UPDATE_CONTROL_ID the caller read earlier. If the control ID
            // does not match, no row is updated and the method returns false. This UPDATE does not
            // assign a new UPDATE_CONTROL_ID.
            if (dicData.ContainsKey("ISupdate") && dicData["ISupdate"] == "update")//禁用
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(@"
                           UPDATE T_FI_DISCOUNT_RATE
                           SET 
                           END_DATE=to_date(@END_DATE,'YYYY-MM-DD'),  /*结束日期*/
                           IS_ENABLE=@IS_ENABLE   /*状态*/
                           WHERE
                           PREFERENCE_CODE=@PREFERENCE_CODE
                           AND
                           UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
                    ");
                string strSql = sb.ToString();

                // The four keys match the four placeholders in this UPDATE. The rate keys are not
                // used on this path.
                string[] strSqlKeys = {  "END_DATE", "IS_ENABLE", "PREFERENCE_CODE","UPDATE_CONTROL_ID" };
                int result = SqlQueryParser.Update(strSql, dicData, tran, strSqlKeys);
                string NEW_TRADING_CODE = StringHelper.GetGUID();
                if (result == 1)
                {
                    return true;
                }
                else return false;
            }
            else//非禁用操作
            {
                // This path always adds a new row with a new code and control ID; it never edits
                // an existing record. CREATED_DATE comes from the caller as YYYY-MM-DD text rather
                // than from the database clock. Unlike AddDiscount_Rate, it first closes no other
                // enabled rate for the same dealer and bill type.
                StringBuilder sb = new StringBuilder();
                sb.Append(@"
                INSERT INTO
                                  T_FI_DISCOUNT_RATE
                                  (
                                  preference_code,  /*优惠率与贴现率维护单号*/
                                  BEGIN_DATE,     /*开始时间*/
                                  PREFERENCE_RATE,  /*优惠率*/
                                  ACCRUAL_RATE,   /*贴现率*/
                                  END_DATE,    /*结束时间*/
                                  CREATOR,   /*创建人*/
                                  CREATED_DATE,  /*创建时间*/  
                                  MODIFIER,   /*最后更新人员*/
                                  LAST_UPDATED_DATE,  /*最后更新时间*/  
                                  IS_ENABLE,  /*是否可用*/  
                                  SDP_USER_ID,  /*SDP用户ID*/  
                                  SDP_ORG_ID,  /*SDP组织ID*/   
                                  UPDATE_CONTROL_ID,   /*并发字段*/  
                                  DLR_ID,   /*专营店ID*/   
                                  IS_ELECTRO   /*票据类型-0:纸票  1:电票*/   
                                  )
                                  VALUES
                                  (
                                  sys_guid(),
                                  to_date(@BEGIN_DATE,'YYYY-MM-DD'),
                                  @PREFERENCE_RATE,
                                  @ACCRUAL_RATE,
                                  to_date(@END_DATE,'YYYY-MM-DD'),
                                  @CREATOR,
                                  to_date(@CREATED_DATE,'YYYY-MM-DD'), 
                                  @MODIFIER,
                                  systimestamp,
                                  @IS_ENABLE,
                                  nvl(SYS_CONTEXT('SDP_CONTEXT','userid'),'88888'),
                                  nvl(SYS_CONTEXT('SDP_CONTEXT','orgid'),'2'),
                                  sys_guid(),
                                  @DLR_ID,
                                  @IS_ELECTRO
                                  )
                   ");
                string strSql = sb.ToString();

                // There are ten keys: the nine used by AddDiscount_Rate plus CREATED_DATE, which
                // this INSERT binds from the caller.
                string[] strSqlKeys = { "BEGIN_DATE", "PREFERENCE_RATE", "ACCRUAL_RATE", "END_DATE", "CREATOR", "MODIFIER", "DLR_ID", "IS_ELECTRO", "CREATED_DATE", "IS_ENABLE" };
                int result = SqlQueryParser.Update(strSql, dicData, tran, strSqlKeys);
                string NEW_TRADING_CODE = StringHelper.GetGUID();
                // Returns true only when exactly one row was inserted. Otherwise it returns false
                // and leaves the transaction to the caller.
                if (result == 1)
                {
                    return true;
                }
                else return false;
            }
        }

        /// <summary>
        /// 功能：查询包含非专营店的专营店信息表
        /// 说明：
        /// </summary>
        /// <param name="dicData"></param>
        public DataTable GetNonDlr(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Only the dictionary is checked here; tran is passed straight to Query. An empty
            // dictionary returns every row in T_FI_NONDLR.
            if (dicData == null) throw new DataAccessException("参数dicParameter不能为空");

            #region SQL语句
            SqlQueryParser sqlParser = new SqlQueryParser();
            string strSql;
            // DEALER_RELEATION_NO maps '0' to the non-dealer label and every other value, null
            // included, to the supplier label. IS_ENABLE_NO uses the same mapping as the rate
            // queries. No ORDER BY is appended, so row order is left to the database.
            strSql = strSql = @"
                            SELECT 
                            DLR_ID,  /*专营店ID*/  
                            DLR_CODE,   /*专营店编码*/ 
                            DLR_SHORT_NAME,  /*专营店简称*/ 
                            INV_ADDR,   /*开票址*/  
                            SAP_ORGID,    /*sap专营店ID*/ 
                            SECOND_SAP_ORGID,
                            DEALER_RELEATION,   /*类型编码*/  
                            CASE DEALER_RELEATION WHEN '0' THEN '非专营店' ELSE '供应商' END AS DEALER_RELEATION_NO,
                            DEALER_TYPE,    /*所属公司代码*/  
                            CREATOR,    /*创建人*/  
                            CREATED_DATE,   /*创建时间*/  
                            MODIFIER,  /*最后更新人员*/  
                            LAST_UPDATED_DATE,  /*最后更新时间*/  
                            IS_ENABLE,   /*是否可用*/   
                            CASE IS_ENABLE WHEN '0' THEN '禁用' ELSE '启用' END AS IS_ENABLE_NO,
                            SDP_USER_ID,  /*SDP用户ID*/  
                            SDP_ORG_ID,   /*SDP织织ID*/  
                            UPDATE_CONTROL_ID   /*并发控制字段*/  
                            FROM T_FI_NONDLR 
                            WHERE  1=1 ";
            sqlParser.Sql(strSql);

            IDictionary<string, string> dicSqlParam = new Dictionary<string, string>();
            if (dicData.ContainsKey("DLR_CODE") && !string.IsNullOrEmpty(dicData["DLR_CODE"]))
            {
                // This is a LIKE match with wildcard placement set by PercentSignStyle.Both. The
                // EQUAL_ keys below give exact matches on the same columns. If both kinds are
                // supplied, both conditions apply together.
                sqlParser.Like("DLR_CODE", @"   AND DLR_CODE LIKE @DLR_CODE", PercentSignStyle.Both);
            }
            if (dicData.ContainsKey("EQUAL_DLR_CODE") && !string.IsNullOrEmpty(dicData["EQUAL_DLR_CODE"]))
            {
                sqlParser.Sql("EQUAL_DLR_CODE", @"   AND DLR_CODE = @EQUAL_DLR_CODE", DbDataType.None);
            }
            if (dicData.ContainsKey("DLR_SHORT_NAME") && !string.IsNullOrEmpty(dicData["DLR_SHORT_NAME"]))
            {
                sqlParser.Like("DLR_SHORT_NAME", " AND  DLR_SHORT_NAME LIKE @DLR_SHORT_NAME", PercentSignStyle.Both);
            }
            if (dicData.ContainsKey("EQUAL_DLR_SHORT_NAME") && !string.IsNullOrEmpty(dicData["EQUAL_DLR_SHORT_NAME"]))
            {
                sqlParser.Sql("EQUAL_DLR_SHORT_NAME", " AND  DLR_SHORT_NAME = @EQUAL_DLR_SHORT_NAME", DbDataType.None);
            }
            if (dicData.ContainsKey("INV_ADDR") && !string.IsNullOrEmpty(dicData["INV_ADDR"]))
            {
                sqlParser.Like("INV_ADDR", " AND  INV_ADDR LIKE @INV_ADDR", PercentSignStyle.Both);
            }
            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                sqlParser.Sql("IS_ENABLE", " AND  IS_ENABLE = @IS_ENABLE", DbDataType.None);
            }
            // This drops the row with the given DLR_ID. Combined with EQUAL_DLR_CODE or
            // EQUAL_DLR_SHORT_NAME, it finds other rows that share a code or name while leaving
            // that one row out.
            if (dicData.ContainsKey("EXCLUDE_DLR_ID") && !string.IsNullOrEmpty(dicData["EXCLUDE_DLR_ID"]))//排除的专营店id
            {
                sqlParser.Sql("EXCLUDE_DLR_ID", " AND  DLR_ID <> @EXCLUDE_DLR_ID", DbDataType.None);
            }
            #endregion

            // The filters are bound from the same dictionary, and the read runs with the caller's
            // transaction argument.
            DataTable dt = sqlParser.Query(dicData, tran);
            return dt;
        }

        /// <summary>
        /// 功能：查询包含非专营店的专营店信息表，并以分页形式展现
        /// 说明：
        /// </summary>
        /// <param name="dicData"></param>
        public IDictionary<string, object> GetNonDlrPage(IDictionary<string, string> dicData)
        {
            // This supports fewer filters than GetNonDlr: the EQUAL_ and EXCLUDE_DLR_ID keys are
            // ignored here, and only the LIKE filters and IS_ENABLE apply.
            if (dicData == null) throw new DataAccessException("参数dicParameter不能为空");

            #region SQL语句
            SqlQueryParser sqlParser = new SqlQueryParser();
            string strSql;
            strSql = strSql = @"
                          SELECT 
                            DLR_ID,  /*专营店ID*/
                            DLR_CODE,   /*专营店编码*/  
                            DLR_SHORT_NAME,  /*专营店简称*/
                            INV_ADDR,   /*开票址*/
                            SAP_ORGID,    /*sap专营店ID*/
                            SECOND_SAP_ORGID,
                            DEALER_RELEATION,   /*类型编码*/
                            DEALER_TYPE,    /*所属公司代码*/   
                            CASE DEALER_RELEATION WHEN '0' THEN '非专营店' ELSE '供应商' END AS DEALER_RELEATION_NO,
                            CREATOR,    /*创建人*/
                            CREATED_DATE,   /*创建时间*/
                            MODIFIER,  /*最后更新人员*/
                            LAST_UPDATED_DATE,  /*最后更新时间*/
                            IS_ENABLE,   /*是否可用*/
                            CASE IS_ENABLE WHEN '0' THEN '禁用' ELSE '启用' END AS IS_ENABLE_NO,
                            SDP_USER_ID,  /*SDP用户ID*/
                            SDP_ORG_ID,   /*SDP织织ID*/
                            UPDATE_CONTROL_ID   /*并发控制字段*/
                            FROM T_FI_NONDLR 
                            WHERE  1=1 ";
            sqlParser.Sql(strSql);

            IDictionary<string, string> dicSqlParam = new Dictionary<string, string>();
            // As elsewhere, blank values add no condition, and the LIKE fragments take their
            // wildcard placement from PercentSignStyle.Both.
            if (dicData.ContainsKey("DLR_CODE") && !string.IsNullOrEmpty(dicData["DLR_CODE"]))
            {
                sqlParser.Like("DLR_CODE", @" AND DLR_CODE LIKE @DLR_CODE", PercentSignStyle.Both);
            }
            if (dicData.ContainsKey("DLR_SHORT_NAME") && !string.IsNullOrEmpty(dicData["DLR_SHORT_NAME"]))
            {
                sqlParser.Like("DLR_SHORT_NAME", " AND  DLR_SHORT_NAME LIKE @DLR_SHORT_NAME", PercentSignStyle.Both);
            }
            if (dicData.ContainsKey("INV_ADDR") && !string.IsNullOrEmpty(dicData["INV_ADDR"]))
            {
                sqlParser.Like("INV_ADDR", "  AND  INV_ADDR LIKE @INV_ADDR", PercentSignStyle.Both);
            }
            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                sqlParser.Sql("IS_ENABLE", "  AND  IS_ENABLE = @IS_ENABLE", DbDataType.None);
            }
            #endregion

            // No ORDER BY is appended before paging. QueryPage reads any paging entries from the
            // same dictionary.
            IDictionary<string, object> dic = sqlParser.QueryPage(dicData);
            return dic;
        }
        /// <summary>
        /// 功能：包含非专营店的专营店信息新增
        /// 说明：
        /// </summary>
        /// <param name="dicData"></param>
        public bool AddNonDlr(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Both the transaction and the dictionary must be non-null before the INSERT is built.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicData == null) throw new DataAccessException("参数dicParameter不能为空");

            StringBuilder sb = new StringBuilder();
            // DLR_ID and UPDATE_CONTROL_ID are generated with sys_guid, so any DLR_ID the caller
            // supplies is not used. The timestamps come from the database clock, and the SDP IDs
            // come from the session context with fixed fallback values.
            sb.Append(@"
                                       INSERT INTO
                                        T_FI_NONDLR
                                        (
                                        DLR_ID,  /*专营店ID*/
                                        DLR_CODE,   /*专营店编码*/
                                        DLR_SHORT_NAME,  /*专营店简称*/
                                        INV_ADDR,   /*开票址*/
                                        SAP_ORGID,    /*sap专营店ID*/
                                        SECOND_SAP_ORGID,
                                        DEALER_RELEATION,   /*类型编码*/
                                        DEALER_TYPE,    /*所属公司代码*/
                                        CREATOR,    /*创建人*/
                                        CREATED_DATE,   /*创建时间*/
                                        MODIFIER,  /*最后更新人员*/
                                        LAST_UPDATED_DATE,  /*最后更新时间*/ 
                                        IS_ENABLE,   /*是否可用*/
                                        SDP_USER_ID,  /*SDP用户ID*/  
                                        SDP_ORG_ID,   /*SDP织织ID*/  
                                        UPDATE_CONTROL_ID   /*并发控制字段*/  
                                        )
                                        VALUES
                                        (
                                        sys_guid(),
                                        @DLR_CODE,
                                        @DLR_SHORT_NAME,
                                        @INV_ADDR,
                                        @SAP_ORGID,
                                        @SECOND_SAP_ORGID,
                                        @DEALER_RELEATION,
                                        @DEALER_TYPE,
                                        @CREATOR,
                                        systimestamp,
                                        @MODIFIER,
                                        systimestamp,
                                        @IS_ENABLE,
                                        nvl(SYS_CONTEXT('SDP_CONTEXT','userid'),'88888'),
                                        nvl(SYS_CONTEXT('SDP_CONTEXT','orgid'),'2'),
                                        sys_guid()
                                        )
            ");
            string strSql = sb.ToString();
            // These are the ten dictionary entries bound to the placeholders. DLR_ID is not among
            // them because the INSERT generates it.
            string[] keys = { "MODIFIER", "DLR_CODE", "DLR_SHORT_NAME", "INV_ADDR", "SAP_ORGID", "SECOND_SAP_ORGID", "DEALER_RELEATION", "DEALER_TYPE", "CREATOR", "IS_ENABLE" };
            int result = SqlQueryParser.Update(strSql, dicData, tran, keys);
            string NEW_TRADING_CODE = StringHelper.GetGUID();
            // Returns true only when exactly one row was inserted. Any other count returns false
            // without throwing, and the transaction is left to the caller.
            if (result == 1)
            {
                return true;
            }
            else return false;
        }
    }
}
