/*
 * Reads and writes finance base data on an Oracle database: dealer invoice limits, banks, maker
 * and dealer bank accounts, brand fund links, other-sale types and items, auto-deduction windows,
 * entrusted loans, invoicing permissions, work or holiday dates and long-stock days. Each method
 * turns a string dictionary into SQL text, binds values through SqlQueryParser or DBVairable, and
 * returns a table, a dictionary of results, a count or a string. Many updates match
 * UPDATE_CONTROL_ID against the value the caller read and store a new SYS_GUID(), so a stale copy
 * changes nothing. Several edits retire the old row and insert a new one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// No fields are declared, so each method works only from its arguments and the database, and
    /// one instance can serve any number of calls. None of the methods commits or rolls back the
    /// DbTransaction it receives. When a method throws partway through, undoing its earlier
    /// statements is up to whoever owns that transaction.
    /// </summary>
    public class DFinanceRule
    { 
        #region 专营店发票面额与项目

        /// <summary>
        /// 专营店发票面额与项目数据
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryDLRInvoiceLimitRule(IDictionary<string, string> dicData)
        {
            // Only a null dictionary is rejected. A missing or empty filter key just leaves its
            // condition out, so an empty dictionary returns every row whose IS_ENABLE is '1'.
            if (dicData == null) throw new DataAccessException("参数dicParameter不能为空");
            
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // Names are resolved with scalar subqueries rather than joins: dealer short name, the
            // VE0177 amount name, the VE0178 item name and the brand name. Each subquery must
            // return at most one row, or Oracle fails the whole query. The amount name
            // '99999999999' is replaced by the no-limit text before it reaches the caller. Dates
            // come back as 'YYYY-MM-DD' strings, and MODIFIER is returned through
            // F_CYVATRA_GET_EMPNAME_BY_USERID instead of as the stored ID.
            sqlQueryParser.Sql(@"
                        SELECT
                                   A.DLR_INVO_LIMIT_ID,  /*发票面额与项目ID 主键ID*/   
                                   A.DLR_ID,    /*专营店ID*/
                                  ( SELECT D.DLR_SHORT_NAME FROM T_MDM_ORG_DLR D WHERE D.DLR_ID = A.DLR_ID) DLR_SHORT_NAME,   /*专营店简称*/
                                   A.INVOICE_AMOUNT,   /*专营店发票面额  发票面额 发票面额，值列表类型编码VE0177*/
                                  (SELECT    case  when   LOOKUP_VALUE_NAME ='99999999999' then '无限额'  else LOOKUP_VALUE_NAME  end LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0177' AND P.LOOKUP_VALUE_CODE=A.INVOICE_AMOUNT) AS INVOICE_AMOUNT_NO,  
                                  A. INVOICE_ITEM,    /*发票行项目名称  发票行项目名称 发票行项目名称，值列表类型编码VE0178*/
                                    (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0178' AND P.LOOKUP_VALUE_CODE=A.INVOICE_ITEM) AS INVOICE_ITEM_NO,  
                                   A.MODEL_NAME,      /*模块名称*/
                                   A.CAR_BRAND_CODE,   /*品牌编码*/
                                    (SELECT CAR_BRAND_CN FROM T_MDM_CAR_BRAND D WHERE D.CAR_BRAND_CODE=A. CAR_BRAND_CODE) AS CAR_BRANK_NAME,
                                   A.CREATOR,       /*创建人*/
                                   TO_CHAR( A.CREATED_DATE,'YYYY-MM-DD') AS CREATED_DATE,     /*创建时间*/
                                   F_CYVATRA_GET_EMPNAME_BY_USERID(A.MODIFIER) MODIFIER,       /*最后更新人员*/
                                   TO_CHAR(A.LAST_UPDATED_DATE,'YYYY-MM-DD') LAST_UPDATED_DATE,   /*最后更新时间*/
                                   A.IS_ENABLE,   /*状态*/
                                   SDP_USER_ID,  
                                   SDP_ORG_ID,
                                   UPDATE_CONTROL_ID, /*并发字段*/
                                   LIMIT_RECEIVE_PRECENT    /*开票最低收款比例*/
                              FROM T_VE_DB_DLR_INVO_LIMIT A  WHERE A.IS_ENABLE='1'
                                    ");
            IDictionary<string, string> paraDic = new Dictionary<string, string>();
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {

                // The dealer condition text comes from StringHelper.GetQueryConditionUseOr, which
                // is given the raw DLR_ID value and the column A.DLR_ID. Its result is appended as
                // returned, with no bound parameter.
                sqlQueryParser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.DLR_ID", 600));
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                // A comma list becomes a quoted IN list after all single quotes are stripped:
                // "1,2" turns into " AND car_brand_code IN ('1','2')", and "1" into IN ('1'). The
                // column is unqualified, and because the text is appended to the outer WHERE it
                // refers to table A.
                sqlQueryParser.Sql(" AND  car_brand_code IN ('" + dicData["CAR_BRAND_CODE"].ToString().Replace("'", "").Replace(",", "','") + "')");
                
            }
            // Rows are grouped by brand, and within a brand the most recently updated row comes
            // first.
            sqlQueryParser.Sql("   ORDER BY A.CAR_BRAND_CODE,A.LAST_UPDATED_DATE DESC");

            DataTable dt = sqlQueryParser.Query(dicData, null);
            return dt;
        }
        /// <summary>
        /// 专营店发票面额与项目设置操作
        /// </summary>
        /// <returns></returns>
        public string DLRInvoiceLimitRuleOperate(DbTransaction tran,IDictionary<string, string> dicParam)
        {
            // The method takes one of two paths depending on DLR_INVO_LIMIT_ID. With an ID it
            // edits that row in place, guarded by its token. Without one it treats the call as a
            // new setting for a dealer and brand pair. Success always returns an empty string, and
            // every failure surfaces as an exception, which leaves any statements already run
            // inside tran for the caller to roll back.
            SqlQueryParser sqlQueryParser; DataTable dt; int res;
            //单笔修改
            if (dicParam.ContainsKey("DLR_INVO_LIMIT_ID") && !string.IsNullOrEmpty(dicParam["DLR_INVO_LIMIT_ID"]))
            {
                #region 修改

                sqlQueryParser = new SqlQueryParser();
                sqlQueryParser.Sql(@"SELECT A.DLR_INVO_LIMIT_ID,
                           A.UPDATE_CONTROL_ID,
                           B.DLR_SHORT_NAME,
                           C.CAR_BRAND_CN
                      FROM T_VE_DB_DLR_INVO_LIMIT A
                      LEFT JOIN MDM.T_MDM_ORG_DLR B
                        ON B.DLR_ID = A.DLR_ID
                      LEFT JOIN MDM.T_MDM_CAR_BRAND C
                        ON C.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                     WHERE A.IS_ENABLE = '1'
                    ");
                // The lookup matches enabled rows with the same dealer and brand. The UPDATE below
                // never changes DLR_ID or CAR_BRAND_CODE, so the row being edited is itself one of
                // the matches. One row is therefore the normal case, and a second row means
                // another enabled row already holds this pair.
                sqlQueryParser.Sql("DLR_ID", " AND A.DLR_ID = @DLR_ID", DbDataType.NVarChar);               
                sqlQueryParser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NVarChar);
                dt = sqlQueryParser.Query(dicParam);
                // Example: editing a row for brand X at dealer Y while another enabled X/Y row
                // exists returns two rows. The message then names the brand and dealer taken from
                // the first row returned.
                if (dt != null && dt.Rows.Count > 1) {
                    throw new Exception(string.Format("已存在品牌【{0}】和专营店【{1}】该记录！", dt.Rows[0]["CAR_BRAND_CN"], dt.Rows[0]["DLR_SHORT_NAME"]));
                }

                // The WHERE clause needs both the row ID and the UPDATE_CONTROL_ID the caller last
                // read, and SET stores a fresh SYS_GUID(). A second editor still holding the old
                // token therefore matches no row. MODIFIER is written from the USER_ID key, so the
                // dictionary must carry the operator under that name.
                string sql_Upt = @"
                UPDATE T_VE_DB_DLR_INVO_LIMIT
                       SET LIMIT_RECEIVE_PRECENT = @LIMIT_RECEIVE_PRECENT,
                           INVOICE_AMOUNT    = @INVOICE_AMOUNT /*专营店发票面额  发票面额 发票面额，值列表类型编码VE0177*/,
                           INVOICE_ITEM      = @INVOICE_ITEM /*发票行项目名称  发票行项目名称 发票行项目名称，值列表类型编码VE0178*/,
                           MODIFIER          = @USER_ID /*最后更新人员*/,
                           LAST_UPDATED_DATE = SYSTIMESTAMP /*最后更新时间*/,
                           UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                     WHERE 1 = 1
                       AND DLR_INVO_LIMIT_ID = @DLR_INVO_LIMIT_ID
                       AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                // The string array names the dicParam keys passed as parameters for this
                // statement, alongside the SQL text and the caller's transaction.
                res = SqlQueryParser.Update(

                    sql_Upt, dicParam, tran, new string[] {
                        "INVOICE_AMOUNT","INVOICE_ITEM","USER_ID","DLR_INVO_LIMIT_ID","UPDATE_CONTROL_ID","LIMIT_RECEIVE_PRECENT" });

                // A count of zero means no row had this ID with this token, either because someone
                // else saved it first or because the ID is wrong. Both cases are reported as
                // ConcurrencyException.
                if (res <= 0) {
                    throw new ConcurrencyException();
                }                                       
                #endregion
            }
            else
            {
                #region 删除后新增
                // The replace path runs the same enabled dealer and brand lookup as the edit path.
                // Here no match can be the row being written, since no ID was supplied.
                sqlQueryParser = new SqlQueryParser();
                sqlQueryParser.Sql(@"SELECT A.DLR_INVO_LIMIT_ID,
                           A.UPDATE_CONTROL_ID,
                           B.DLR_SHORT_NAME,
                           C.CAR_BRAND_CN
                      FROM T_VE_DB_DLR_INVO_LIMIT A
                      LEFT JOIN MDM.T_MDM_ORG_DLR B
                        ON B.DLR_ID = A.DLR_ID
                      LEFT JOIN MDM.T_MDM_CAR_BRAND C
                        ON C.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                     WHERE A.IS_ENABLE = '1'");
                sqlQueryParser.Sql("DLR_ID", " AND A.DLR_ID = @DLR_ID", DbDataType.NVarChar);
                sqlQueryParser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.NVarChar);
                dt = sqlQueryParser.Query(dicParam);

                // With exactly one enabled match, the call is refused with a message naming that
                // brand and dealer. With two or more matches, the loop below sets each of them to
                // IS_ENABLE '0', and the insert then runs.
                if (dt != null && dt.Rows.Count > 0)
                {
                    if (dt.Rows.Count > 1)
                    {
                        // Each pass copies the current row's ID and token into dicParam so that
                        // the shared statement binds them. The caller's dictionary therefore ends
                        // the call holding the last disabled row's DLR_INVO_LIMIT_ID and
                        // UPDATE_CONTROL_ID. Each disable also gives that row a new token from
                        // SYS_GUID().
                        foreach (DataRow dr in dt.Rows)
                        {
                            dicParam["DLR_INVO_LIMIT_ID"] = dr["DLR_INVO_LIMIT_ID"].ToString();
                            dicParam["UPDATE_CONTROL_ID"] = dr["UPDATE_CONTROL_ID"].ToString();
                            string sql_Upt = @"
                            UPDATE T_VE_DB_DLR_INVO_LIMIT
                                   SET IS_ENABLE         = '0',
                                       MODIFIER          = @USER_ID /*最后更新人员*/,
                                       LAST_UPDATED_DATE = SYSTIMESTAMP /*最后更新时间*/,
                                       UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                                 WHERE 1 = 1
                                   AND DLR_INVO_LIMIT_ID = @DLR_INVO_LIMIT_ID
                                   AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                            res = SqlQueryParser.Update(

                                sql_Upt, dicParam, tran, new string[] {
                            "USER_ID","DLR_INVO_LIMIT_ID","UPDATE_CONTROL_ID"});
                        }
                    }
                    else
                    {
                        throw new Exception(string.Format("已存在品牌【{0}】和专营店【{1}】该记录，请重新选择！", dt.Rows[0]["CAR_BRAND_CN"], dt.Rows[0]["DLR_SHORT_NAME"]));
                    }                
                }


                // Both the ID and the first token come from sys_guid(), and CREATOR and MODIFIER
                // both come from USER_ID. The two SDP columns take SYS_CONTEXT values, with the
                // fixed fallbacks '88888' and '2' when the context value is null. The new row
                // starts with IS_ENABLE '1'.
                string sql_Add = @"INSERT INTO T_VE_DB_DLR_INVO_LIMIT
                  (DLR_INVO_LIMIT_ID, /*发票面额与项目ID 主键ID*/
                   DLR_ID, /*专营店ID*/
                   INVOICE_AMOUNT, /*专营店发票面额  发票面额 发票面额，值列表类型编码VE0177*/
                   INVOICE_ITEM, /*发票行项目名称  发票行项目名称 发票行项目名称，值列表类型编码VE0178*/
                   CAR_BRAND_CODE, /*品牌编码*/
                   CREATOR, /*创建人*/
                   CREATED_DATE, /*创建时间*/
                   MODIFIER, /*最后更新人员*/
                   LAST_UPDATED_DATE, /*最后更新时间*/
                   IS_ENABLE, /*是否可用*/
                   SDP_USER_ID,
                   SDP_ORG_ID,
                   UPDATE_CONTROL_ID, /*并发控制*/
                   LIMIT_RECEIVE_PRECENT /*开票最低收款比例*/)
                values
                  (sys_guid(),
                   @DLR_ID,
                   @INVOICE_AMOUNT,
                   @INVOICE_ITEM,
                   @CAR_BRAND_CODE,
                   @USER_ID,
                   systimestamp,
                   @USER_ID,
                   systimestamp,
                   '1',
                   nvl(SYS_CONTEXT('SDP_CONTEXT', 'userid'), '88888'),
                   nvl(SYS_CONTEXT('SDP_CONTEXT', 'orgid'), '2'),
                   sys_guid(),
                   @LIMIT_RECEIVE_PRECENT)";
                 res = SqlQueryParser.Update(

                    sql_Add, dicParam, tran, new string[] {
                        "DLR_ID","CAR_BRAND_CODE","INVOICE_AMOUNT","INVOICE_ITEM","LIMIT_RECEIVE_PRECENT","USER_ID"});

                // A single-row INSERT ... VALUES writes one row, so a count of zero or less is
                // treated as a failed insert and raised as ConcurrencyException, the same error as
                // a lost edit.
                if (res <= 0)
                {
                    throw new ConcurrencyException();
                }

                #endregion
            }
            // Success is signalled only by not throwing; the returned string is always empty.
            return "";
        }

        /// <summary>
        /// 专营店发票总金额新增
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddDLRInvoiceLimitRule(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The FrmDLR key picks one of three behaviours. "FrmDLR" counts existing rows,
            // "UPDATE" rewrites rows by dealer and brand, and any other value or no key at all
            // runs a duplicate check and then an insert. Each branch returns its count as a
            // string. The transaction is required even for the counting branch, whose query is not
            // run through it.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null) throw new DataAccessException("参数dicParameter不能为空");
            StringBuilder sbSql = new StringBuilder();
            // This branch has no IS_ENABLE condition, so disabled rows are counted too. With
            // neither DLR_ID nor CAR_BRAND_CODE supplied, it counts every row in the table.
            if (dicParam.ContainsKey("FrmDLR") && dicParam["FrmDLR"] == "FrmDLR")
            {
                sbSql.Append(@"
               select * from T_VE_DB_DLR_INVO_LIMIT where 1=1");
                IDictionary<string, string> paraDic = new Dictionary<string, string>();
                if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
                {
                    sbSql.Append(" AND  DLR_ID = @DLR_ID");
                    paraDic.Add("DLR_ID", dicParam["DLR_ID"]);
                }

                if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
                {
                    sbSql.Append(" AND  CAR_BRAND_CODE = @CAR_BRAND_CODE");
                    paraDic.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"]);
                }

                // dicParam must contain the StaticConstant.UNIQUE_FLAG key. It is read with the
                // indexer and no ContainsKey check, so on a standard Dictionary a missing key
                // throws KeyNotFoundException.
                DataTable dt = DBVairable.QueryDataByVairable(
                    sbSql.ToString(),
                    paraDic,
                    dicParam[StaticConstant.UNIQUE_FLAG].ToString());

                string id = StringHelper.GetGUID();

                // Example: two rows stored for the same dealer and brand, one enabled and one
                // disabled, give "2"; no match gives "0".
                int result = dt.Rows.Count;

                return result.ToString();
            }
            else if (dicParam.ContainsKey("FrmDLR") && dicParam["FrmDLR"] == "UPDATE")
            {


                // Rows are matched only by dealer and brand, with no token and no IS_ENABLE
                // condition, so every row for the pair is rewritten, disabled ones included.
                // CAR_BRAND_CODE is set to the value it was just matched on, so it does not
                // change. MODIFIER and LAST_UPDATED_DATE are left as they were.
                sbSql.Append(@"
               /*如果专营店ID和品牌ID都存在的话，则做更新处理*/

                   UPDATE T_VE_DB_DLR_INVO_LIMIT
                    SET 
                    INVOICE_AMOUNT=@INVOICE_AMOUNT,   /*发票总金额 */
                    INVOICE_ITEM=@INVOICE_ITEM,    /*行项目名称*/
                    LIMIT_RECEIVE_PRECENT=@LIMIT_RECEIVE_PRECENT,   /*开票最低收款比例*/
                    CAR_BRAND_CODE=@CAR_BRAND_CODE   /*品牌编码*/
                    WHERE
                    DLR_ID=@DLR_ID   /*专营店IDID*/
                    AND
                    CAR_BRAND_CODE=@CAR_BRAND_CODE   /*品牌ID*/
                ");
                string[] strColumn = {
                "INVOICE_AMOUNT",
                "INVOICE_ITEM",
                "LIMIT_RECEIVE_PRECENT",
                "CAR_BRAND_CODE",
                "DLR_ID",
                "CAR_BRAND_CODE",};
                // The count is returned as is. Zero matching rows gives "0" rather than an
                // exception, so the caller has to check it.
                int result = SqlQueryParser.Update(
                    sbSql.ToString(),
                    dicParam,
                    tran,
                    strColumn);
                string id = StringHelper.GetGUID();
                return result.ToString();
            }
            else
            {
                // The duplicate check covers brand, dealer and invoice item with no IS_ENABLE
                // condition. A disabled row holding the same three values therefore also blocks
                // the insert.
                SqlQueryParser squery = new SqlQueryParser();
                squery.Sql("SELECT * FROM T_VE_DB_DLR_INVO_LIMIT A where 1=1");
                squery.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);
                squery.Sql("DLR_ID", " AND A.DLR_ID=@DLR_ID", DbDataType.NVarChar);
                squery.Sql("INVOICE_ITEM", " AND A.INVOICE_ITEM=@INVOICE_ITEM", DbDataType.NVarChar);
                DataTable dt = squery.Query(dicParam);
                if (dt != null && dt.Rows.Count > 0)
                    throw new DataAccessException("已存在该记录！");
                //新增，新增时也要限制，不新增了已经存在的记录

                sbSql.Append(@"  
                                  INSERT INTO
                                  T_VE_DB_DLR_INVO_LIMIT
                                  (
                                  DLR_INVO_LIMIT_ID,   /*发票面额与项目ID 主键ID*/
                                  DLR_ID,   /*专营店ID*/
                                  INVOICE_AMOUNT,   /*专营店发票面额  发票面额 发票面额，值列表类型编码VE0177*/ 
                                  INVOICE_ITEM,   /*发票行项目名称  发票行项目名称 发票行项目名称，值列表类型编码VE0178*/   
                                  CAR_BRAND_CODE,  /*品牌编码*/ 
                                  CREATOR,  /*创建人*/
                                  CREATED_DATE,  /*创建时间*/
                                  MODIFIER,  /*最后更新人员*/
                                  LAST_UPDATED_DATE,  /*最后更新时间*/
                                  IS_ENABLE,  /*是否可用*/
                                  SDP_USER_ID,
                                  SDP_ORG_ID,
                                  UPDATE_CONTROL_ID,  /*并发控制*/
                                  LIMIT_RECEIVE_PRECENT  /*开票最低收款比例*/
                                  )
                                  values
                                  (
                                  sys_guid(),
                                  @DLR_ID,
                                  @INVOICE_AMOUNT,
                                  @INVOICE_ITEM,
                                  @CAR_BRAND_CODE,
                                  @CREATOR,
                                  systimestamp,
                                  @MODIFIER,
                                  systimestamp,
                                  '1',
                                  nvl(SYS_CONTEXT('SDP_CONTEXT','userid'),'88888'),
                                  nvl(SYS_CONTEXT('SDP_CONTEXT','orgid'),'2'),
                                  sys_guid(),
                                  @LIMIT_RECEIVE_PRECENT
                                  )");
                string[] strColumn = {
                "DLR_ID",
                "INVOICE_AMOUNT",
                "INVOICE_ITEM",
                "CAR_BRAND_CODE",
                "CREATOR",
                "MODIFIER",
                "LIMIT_RECEIVE_PRECENT"};
                // Returns the affected count as a string; for this single-row insert that is "1"
                // when it succeeds.
                int result = SqlQueryParser.Update(
                    sbSql.ToString(),
                    dicParam,
                    tran,
                    strColumn);
                string id = StringHelper.GetGUID();
                return result.ToString();
            }
        }
        /// <summary>
        /// 保存操作
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string SaveDLRInvoiceLimitRule(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The AllUpdate key chooses between an unchecked update by ID and a checked one. Both
            // write the new amount, item, dealer and brand, and stamp MODIFIER from USER_ID and
            // LAST_UPDATED_DATE from systimestamp. Both return the affected count as a string,
            // without throwing when it is zero.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null) throw new DataAccessException("参数dicParameter不能为空");
            StringBuilder sbSql = new StringBuilder();

            // Any non-null value selects this branch, including "" or "0". Only a missing key or a
            // null value sends the call to the checked update below.
            if (dicParam.ContainsKey("AllUpdate") && dicParam["AllUpdate"] != null)
            {   //如果存在的话，则作更新操作，皆存在不操作。
                // The row is matched by DLR_INVO_LIMIT_ID alone, with no token and no duplicate
                // query. The values overwrite whatever is stored, even if another user changed the
                // row after it was read.
                sbSql.Append(@"
               /*保存的Sql语句*/
                    UPDATE T_VE_DB_DLR_INVO_LIMIT
                    SET 
                    INVOICE_AMOUNT=@INVOICE_AMOUNT,   /*发票总金额 */
                    INVOICE_ITEM=@INVOICE_ITEM,    /*行项目名称*/
                    MODIFIER=@USER_ID,
                    LAST_UPDATED_DATE=systimestamp,
                    DLR_ID=@DLR_ID,    /*专营店ID*/
                    CAR_BRAND_CODE=@CAR_BRAND_CODE   /*品牌编码*/
                    WHERE
                    DLR_INVO_LIMIT_ID=@DLR_INVO_LIMIT_ID   /*发票面额与项目ID*/
            ");

                string[] strColumn = {
                    "INVOICE_AMOUNT",
                    "INVOICE_ITEM",
                    "DLR_ID",
                    "CAR_BRAND_CODE",
                    "USER_ID",
                    "DLR_INVO_LIMIT_ID",};
                int result = SqlQueryParser.Update(
                    sbSql.ToString(),
                    dicParam,
                    tran,
                    strColumn);
                return result.ToString();
            }

            else
            {
                //先查询是否存在，不存在时再修改，修改时也要限制，不修改当前的记录为已存在的记录
                SqlQueryParser squery = new SqlQueryParser();
                squery.Sql("SELECT A.DLR_INVO_LIMIT_ID FROM T_VE_DB_DLR_INVO_LIMIT A where 1=1");
                squery.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);
                squery.Sql("DLR_ID", " AND A.DLR_ID=@DLR_ID", DbDataType.NVarChar);
                squery.Sql("INVOICE_ITEM", " AND A.INVOICE_ITEM=@INVOICE_ITEM", DbDataType.NVarChar);
                squery.Sql("DLR_INVO_LIMIT_ID", " AND A.DLR_INVO_LIMIT_ID <> @DLR_INVO_LIMIT_ID", DbDataType.NVarChar);

                DataTable dt = squery.Query(dicParam);
                if (dt != null && dt.Rows.Count > 0)
                    throw new DataAccessException("已存在该记录！");

                // Here the row must still carry the caller's UPDATE_CONTROL_ID. If another save
                // got there first, the statement matches nothing and "0" is returned instead of an
                // exception.
                sbSql.Append(@"
               /*保存的Sql语句*/
                    UPDATE T_VE_DB_DLR_INVO_LIMIT
                    SET 
                    INVOICE_AMOUNT=@INVOICE_AMOUNT,   /*发票总金额 */
                    INVOICE_ITEM=@INVOICE_ITEM,    /*行项目名称*/
                    DLR_ID=@DLR_ID,    /*专营店ID*/
                    MODIFIER=@USER_ID,
                    LAST_UPDATED_DATE=systimestamp,
                    CAR_BRAND_CODE=@CAR_BRAND_CODE   /*品牌编码*/
                    WHERE
                    DLR_INVO_LIMIT_ID=@DLR_INVO_LIMIT_ID   /*发票面额与项目ID*/
                    AND
                    UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID   /*并发控制*/
            ");

                string[] strColumn = {
                    "INVOICE_AMOUNT",
                    "INVOICE_ITEM",
                    "DLR_INVO_LIMIT_ID",
                    "UPDATE_CONTROL_ID",
                    "DLR_ID",
                    "CAR_BRAND_CODE",
                    "USER_ID",   };
                int result = SqlQueryParser.Update(
                    sbSql.ToString(),
                    dicParam,
                    tran,
                    strColumn);
                return result.ToString();
            }
        }
        #endregion
        
        #region 银行资料
        /// <summary>
        /// 获取银行
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryBank(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Builds plain equality filters over T_MDM_BANK. The dictionary must not be null,
            // because its keys are read directly.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@"SELECT 
                          BANK_ID,
                          BANK_CODE,
                          BANK_NAME,
                          BANK_SHORT_NAME,
                          PARENT_BANK_ID,
                          ADDR1,ADDR2,
                          RELATION_NAME,
                          PHONE1,PHONE2,
                          FAX,
                          BANK_LEVEL,
                          REMARK,
                          ORDER_NO,
                          IS_ENABLE,
                          IS_SYSTEM,
                          UPDATE_CONTROL_ID
                          FROM T_MDM_BANK
                          WHERE 1=1 ");


            // Each field that is present and non-empty adds " AND COLUMN=@COLUMN" and copies its
            // value into dicPara, so only the supplied fields constrain the result. A dictionary
            // holding only the required flag returns every bank, enabled or not.
            IDictionary<string, string> dicPara = new Dictionary<string, string>();
            if (dicData.ContainsKey("BANK_ID") && !string.IsNullOrEmpty(dicData["BANK_ID"]))
            {
                sbSql.Append(" AND BANK_ID=@BANK_ID");
                dicPara.Add("BANK_ID", dicData["BANK_ID"]);
            }
            if (dicData.ContainsKey("BANK_CODE") && !string.IsNullOrEmpty(dicData["BANK_CODE"]))
            {
                sbSql.Append(" AND BANK_CODE=@BANK_CODE");
                dicPara.Add("BANK_CODE", dicData["BANK_CODE"]);
            }
            if (dicData.ContainsKey("BANK_NAME") && !string.IsNullOrEmpty(dicData["BANK_NAME"]))
            {
                sbSql.Append(" AND BANK_NAME=@BANK_NAME");
                dicPara.Add("BANK_NAME", dicData["BANK_NAME"]);
            }
            if (dicData.ContainsKey("BANK_SHORT_NAME") && !string.IsNullOrEmpty(dicData["BANK_SHORT_NAME"]))
            {
                sbSql.Append(" AND BANK_SHORT_NAME=@BANK_SHORT_NAME");
                dicPara.Add("BANK_SHORT_NAME", dicData["BANK_SHORT_NAME"]);
            }
            if (dicData.ContainsKey("PARENT_BANK_ID") && !string.IsNullOrEmpty(dicData["PARENT_BANK_ID"]))
            {
                sbSql.Append(" AND PARENT_BANK_ID=@PARENT_BANK_ID");
                dicPara.Add("PARENT_BANK_ID", dicData["PARENT_BANK_ID"]);
            }
            if (dicData.ContainsKey("ADDR1") && !string.IsNullOrEmpty(dicData["ADDR1"]))
            {
                sbSql.Append(" AND ADDR1=@ADDR1");
                dicPara.Add("ADDR1", dicData["ADDR1"]);
            }
            if (dicData.ContainsKey("ADDR2") && !string.IsNullOrEmpty(dicData["ADDR2"]))
            {
                sbSql.Append(" AND ADDR2=@ADDR2");
                dicPara.Add("ADDR2", dicData["ADDR2"]);
            }
            if (dicData.ContainsKey("RELATION_NAME") && !string.IsNullOrEmpty(dicData["RELATION_NAME"]))
            {
                sbSql.Append(" AND RELATION_NAME=@RELATION_NAME");
                dicPara.Add("RELATION_NAME", dicData["RELATION_NAME"]);
            }
            if (dicData.ContainsKey("PHONE1") && !string.IsNullOrEmpty(dicData["PHONE1"]))
            {
                sbSql.Append(" AND PHONE1=@PHONE1");
                dicPara.Add("PHONE1", dicData["PHONE1"]);
            }
            if (dicData.ContainsKey("PHONE2") && !string.IsNullOrEmpty(dicData["PHONE2"]))
            {
                sbSql.Append(" AND PHONE2=@PHONE2");
                dicPara.Add("PHONE2", dicData["PHONE2"]);
            }
            if (dicData.ContainsKey("FAX") && !string.IsNullOrEmpty(dicData["FAX"]))
            {
                sbSql.Append(" AND FAX=@FAX");
                dicPara.Add("FAX", dicData["FAX"]);
            }
            if (dicData.ContainsKey("BANK_LEVEL") && !string.IsNullOrEmpty(dicData["BANK_LEVEL"]))
            {
                sbSql.Append(" AND BANK_LEVEL=@BANK_LEVEL");
                dicPara.Add("BANK_LEVEL", dicData["BANK_LEVEL"]);
            }
            if (dicData.ContainsKey("REMARK") && !string.IsNullOrEmpty(dicData["REMARK"]))
            {
                sbSql.Append(" AND REMARK=@REMARK");
                dicPara.Add("REMARK", dicData["REMARK"]);
            }
            if (dicData.ContainsKey("ORDER_NO") && !string.IsNullOrEmpty(dicData["ORDER_NO"]))
            {
                sbSql.Append(" AND ORDER_NO=@ORDER_NO");
                dicPara.Add("ORDER_NO", dicData["ORDER_NO"]);
            }
            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                sbSql.Append(" AND IS_ENABLE=@IS_ENABLE");
                dicPara.Add("IS_ENABLE", dicData["IS_ENABLE"]);
            }
            if (dicData.ContainsKey("IS_SYSTEM") && !string.IsNullOrEmpty(dicData["IS_SYSTEM"]))
            {
                sbSql.Append(" AND IS_SYSTEM=@IS_SYSTEM");
                dicPara.Add("IS_SYSTEM", dicData["IS_SYSTEM"]);
            }

            // Like the other DBVairable calls, this one requires StaticConstant.UNIQUE_FLAG in
            // dicData and throws at the indexer if it is missing.
            DataTable dtRe = DBVairable.QueryDataByVairable(sbSql.ToString(), dicPara, dicData[StaticConstant.UNIQUE_FLAG].ToString());
            return dtRe;
        }

        /// <summary>
        /// 添加银行
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddBank(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // BANK_ID is taken from the caller rather than generated in SQL, so it must already be
            // unique before the call. The contact, level, remark and order columns are commented
            // out of both the column list and the value list, so they are left to the table's
            // defaults.
            int result = 0; string id = string.Empty;
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@"INSERT INTO T_MDM_BANK(
                          BANK_ID,
                          BANK_CODE,
                          BANK_NAME,
                          BANK_SHORT_NAME,
                          PARENT_BANK_ID,
                          ADDR1,
                          ADDR2,
                          /*RELATION_NAME,
                          PHONE1,
                          PHONE2,
                          FAX,
                          BANK_LEVEL,
                          REMARK,
                          ORDER_NO,*/
                          CREATOR,
                          MODIFIER,
                          IS_ENABLE,
                          IS_SYSTEM)
                          VALUES(
                          @BANK_ID,
                          @BANK_CODE,
                          @BANK_NAME,
                          @BANK_SHORT_NAME,
                          @PARENT_BANK_ID,
                          @ADDR1,
                          @ADDR2,
                          /*@RELATION_NAME,
                          @PHONE1,
                          @PHONE2,
                          @FAX,
                          @BANK_LEVEL,
                          @REMARK,
                          @ORDER_NO,*/
                          @CREATOR,
                          @MODIFIER,
                          @IS_ENABLE,
                          @IS_SYSTEM)");
            string[] strColumn = {
                "BANK_ID",
                "BANK_CODE",
                "BANK_NAME",
                "BANK_SHORT_NAME",
                "PARENT_BANK_ID",
                "ADDR1",
                "ADDR2",
                "CREATOR",
                "MODIFIER",
                "IS_ENABLE",
                "IS_SYSTEM"
            };
            // The returned value is a new GUID from StringHelper.GetGUID(), made after the insert;
            // it is not the BANK_ID that was stored.
            result = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, strColumn);
            id = StringHelper.GetGUID();
            // A zero count from the single-row insert is reported as ConcurrencyException carrying
            // the add-failed message.
            if (result <= 0)
            {
                throw new ConcurrencyException("新增新增银行资料失败！");
            }
            return id;
        }
        /// <summary>
        /// 修改保存
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string SaveBank(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Updates the editable bank fields by BANK_ID and the token the caller read.
            // BANK_CODE, the contact fields and the two status flags are commented out of SET, so
            // this method cannot change them. LAST_UPDATED_DATE and UPDATE_CONTROL_ID are set to
            // DEFAULT, so their new values come from the column defaults in the table definition.
            int result = 0; string id = string.Empty;
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@"UPDATE T_MDM_BANK SET
                          /*BANK_CODE=@BANK_CODE,*/
                          BANK_NAME=@BANK_NAME,
                          BANK_SHORT_NAME=@BANK_SHORT_NAME,
                          PARENT_BANK_ID=@PARENT_BANK_ID,
                          ADDR1=@ADDR1,
                          ADDR2=@ADDR2,
                          /*RELATION_NAME=@RELATION_NAME,
                          PHONE1=@PHONE1,
                          PHONE2=@PHONE2,
                          FAX=@FAX,
                          BANK_LEVEL=@BANK_LEVEL,
                          REMARK=@REMARK,
                          ORDER_NO=@ORDER_NO,*/
                          MODIFIER=@MODIFIER,
                          /*IS_ENABLE=@IS_ENABLE,
                          IS_SYSTEM=@IS_SYSTEM,*/
                          LAST_UPDATED_DATE=DEFAULT,
                          UPDATE_CONTROL_ID=default
                          WHERE BANK_ID=@BANK_ID AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            string[] strColumn = {
                "BANK_ID", 
                "BANK_NAME",
                "BANK_SHORT_NAME",
                "PARENT_BANK_ID",
                "ADDR1",
                "ADDR2",
                "MODIFIER",
                "UPDATE_CONTROL_ID"
            };
            result = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, strColumn);
            id = StringHelper.GetGUID();
            if (result <= 0)
            {
                // No matching row, whether from a stale token or an unknown BANK_ID, raises
                // ConcurrencyException with the update-failed message.
                throw new ConcurrencyException("更新银行资料失败！");
            }
            // As in AddBank, the result is a fresh GUID unrelated to the bank record.
            return id;
        }
        #endregion
    
        #region  主机厂银行账户
        /// <summary>
        /// SQL配制依照品牌、状态、银行名称、多个账户进行动态配制
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryHostBankAccount(IDictionary<string, string> dicData)
        {
            // The base filter keeps only IS_ENABLE '0' and '1', which hides the rows
            // SaveHostBankAccount retires with '2'. Brand names come from enabled brands only, so
            // a disabled brand shows a null CAR_BRAND_CN. For IS_DEFAULT and IS_ENABLE, '1' gets
            // one label and any other value the opposite label. MODEL_NAME maps 'PA' and 'VE' and
            // leaves other values null.
            if (dicData == null) throw new DataAccessException("参数dicParameter不能为空");
            StringBuilder sql = new StringBuilder();
            sql.Append(@"
                SELECT R.HOST_ACCOUNTNO_ID,  /*主机厂银行帐号ID 银行帐号ID 模块名称*/  
                 R.CAR_BRAND_CODE,    /*车辆品牌编码*/
                 (SELECT D.CAR_BRAND_CN FROM T_MDM_CAR_BRAND D WHERE D.CAR_BRAND_CODE=R.CAR_BRAND_CODE AND D.IS_ENABLE='1') AS CAR_BRAND_CN,
                 R.HOST_BANK_NAME,
                 R.HOST_ACCOUNT_NAME,  
                 R.HOST_ACCOUNT,
                 R.TOPORGNO,
                 R.IS_DEFAULT,
                 CASE R.IS_DEFAULT WHEN '1' THEN '默认' ELSE '非默认' END AS IS_DEFAULT_CN,   /*是否默认的文本值*/   
                 R.CREATOR, 
                 R.CREATED_DATE, 
                 R.UPDATE_CONTROL_ID, 
                 R.MODIFIER, 
                 R.MODEL_NAME,
                 CASE R.MODEL_NAME  WHEN 'PA' THEN '备件' WHEN 'VE' THEN '整车' END AS MODEL_NAME_CN,
                 R.LAST_UPDATED_DATE,  
                 R.IS_ENABLE,
                 CASE R.IS_ENABLE WHEN '1' THEN '启用' ELSE '停用' END AS IS_ENABLE_CN  /*状态文本值*/  
                FROM T_VE_BU_HOST_ACCOUNTNO R
                WHERE 1=1 
                AND IS_ENABLE IN ('0','1')");
            IDictionary<string, string> paraDic = new Dictionary<string, string>();

            //品牌ID
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                sql.Append(" AND  CAR_BRAND_CODE = @CAR_BRAND_CODE");
                paraDic.Add("CAR_BRAND_CODE", dicData["CAR_BRAND_CODE"]);
            }
            //银行名称
            if (dicData.ContainsKey("HOST_BANK_NAME") && !string.IsNullOrEmpty(dicData["HOST_BANK_NAME"]))
            {
                sql.Append(" AND  HOST_BANK_NAME = @HOST_BANK_NAME");
                paraDic.Add("HOST_BANK_NAME", dicData["HOST_BANK_NAME"]);
            }
            //银行帐号
            if (dicData.ContainsKey("HOST_ACCOUNT") && !string.IsNullOrEmpty(dicData["HOST_ACCOUNT"]))
            {
                sql.Append(" AND  HOST_ACCOUNT = @HOST_ACCOUNT");
                paraDic.Add("HOST_ACCOUNT", dicData["HOST_ACCOUNT"]);
            }
            //公司代码
            if (dicData.ContainsKey("TOPORGNO") && !string.IsNullOrEmpty(dicData["TOPORGNO"]))
            {
                sql.Append(" AND  TOPORGNO = @TOPORGNO");
                paraDic.Add("TOPORGNO", dicData["TOPORGNO"]);
            }
            //是否默认
            if (dicData.ContainsKey("IS_DEFAULT") && !string.IsNullOrEmpty(dicData["IS_DEFAULT"]))
            {
                sql.Append(" AND  IS_DEFAULT = @IS_DEFAULT");
                paraDic.Add("IS_DEFAULT", dicData["IS_DEFAULT"]);
            }
            //状态
            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                // Each supplied filter adds an exact equality condition and its bound value. An
                // IS_ENABLE filter narrows within the '0' and '1' range already applied, so asking
                // for '2' returns nothing.
                sql.Append(" AND  IS_ENABLE = @IS_ENABLE");
                paraDic.Add("IS_ENABLE", dicData["IS_ENABLE"]);
            }
            // dicData must carry StaticConstant.UNIQUE_FLAG for DBVairable.
            DataTable dtRe = DBVairable.QueryDataByVairable(sql.ToString(), paraDic, dicData[StaticConstant.UNIQUE_FLAG].ToString());
            return dtRe;
        }
        /// <summary>
        /// 执行SQL语句，新增操作
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddHostBankAccount(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null) throw new DataAccessException("参数dicParameter不能为空");
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // The duplicate count covers every row whose IS_ENABLE is '0' or '1' and whose
            // HOST_ACCOUNT matches. An account number already on an active or inactive row blocks
            // the add. Retired '2' rows are ignored.
            sqlQueryParser.Sql("HOST_ACCOUNT", " SELECT COUNT(1) AS COUNTS FROM T_VE_BU_HOST_ACCOUNTNO N WHERE N.IS_ENABLE IN ('0','1') AND N.HOST_ACCOUNT=@HOST_ACCOUNT", DbDataType.NVarChar);
            DataTable dt = sqlQueryParser.Query(dicParam);
            // COUNT(1) yields one row, so Rows[0] exists once the statement has run. Any count of
            // one or more raises ConcurrencyException with the duplicate-account message.
            if (Convert.ToInt32(dt.Rows[0]["COUNTS"]) >= 1)
            {
                throw new ConcurrencyException("已存在相同的主机厂账号，请确认后再操作！");
            }
            StringBuilder strBuilder = new StringBuilder();
            // The new row gets its ID and token from SYS_GUID(). It takes IS_ENABLE and MODEL_NAME
            // from the caller rather than fixed values, and reads creator and modifier from the
            // separate CREATOR and MODIFIER keys. The SDP columns are filled from SYS_CONTEXT with
            // fixed fallbacks.
            strBuilder.Append(@"  
                         INSERT into T_VE_BU_HOST_ACCOUNTNO
                          (
                          HOST_ACCOUNTNO_ID,   /*主机厂ID*/
                          CAR_BRAND_CODE,  /*车辆品牌编码*/
                          HOST_BANK_NAME,   /*银行名称*/
                          HOST_ACCOUNT,  /*帐号*/
                          TOPORGNO,   /*公司代码*/
                          IS_DEFAULT,  /*是否默认*/
                          UPDATE_CONTROL_ID,
                          CREATOR,   /*创建人*/
                          CREATED_DATE,   /*创建时间*/
                          MODIFIER,  /*最后更新人员*/
                          LAST_UPDATED_DATE,
                          IS_ENABLE,
                          MODEL_NAME,
                          SDP_USER_ID,
                          SDP_ORG_ID
                          )
                          values
                          (
                          SYS_GUID(),
                          @CAR_BRAND_CODE,
                          @HOST_BANK_NAME,
                          @HOST_ACCOUNT,
                          @TOPORGNO,
                          @IS_DEFAULT,
                          SYS_GUID(),
                          @CREATOR,
                          systimestamp,
                          @MODIFIER,
                          systimestamp,
                          @IS_ENABLE,
                          @MODEL_NAME,
                          nvl(SYS_CONTEXT('SDP_CONTEXT','userid'),'88888'),
                          nvl(SYS_CONTEXT('SDP_CONTEXT','orgid'),'2')
                          )

                        ");
            string[] strColumn = {
               "CAR_BRAND_CODE",
                "HOST_BANK_NAME",
                "HOST_ACCOUNT",
                 "TOPORGNO",
                "IS_DEFAULT",
                "MODIFIER",
                "CREATOR",
                "IS_ENABLE",
                "MODEL_NAME"};

            int result = SqlQueryParser.Update(strBuilder.ToString(), dicParam, tran, strColumn);
            string id = StringHelper.GetGUID();
            // Returns the insert's affected count as a string, "1" on success; a zero count is
            // returned rather than thrown.
            return result.ToString();
        }
        /// <summary>
        /// 执行SQL语句，保存操作
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string SaveHostBankAccount(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // An edit is done as retire-then-insert. The current row is switched to IS_ENABLE '2'
            // and a new row with the edited values is added, so the record gets a new
            // HOST_ACCOUNTNO_ID and token on every save. Both steps run inside the caller's
            // transaction, so a failed insert can be rolled back together with the retirement.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null) throw new DataAccessException("参数dicParameter不能为空");
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // The row being edited is identified by its UPDATE_CONTROL_ID, not its ID. Example:
            // editing the row with token T to account N counts enabled rows with HOST_ACCOUNT N
            // and a token other than T. Keeping the same number finds only the row itself, which
            // is excluded, so the count is zero. Unlike the add check, inactive '0' rows are not
            // counted.
            sqlQueryParser.Sql("HOST_ACCOUNT", " SELECT COUNT(1) AS COUNTS FROM T_VE_BU_HOST_ACCOUNTNO N WHERE N.IS_ENABLE IN ('1') AND N.HOST_ACCOUNT=@HOST_ACCOUNT ", DbDataType.NVarChar);
            sqlQueryParser.Sql("UPDATE_CONTROL_ID", "AND N.UPDATE_CONTROL_ID != @UPDATE_CONTROL_ID", DbDataType.NVarChar);
            DataTable dt = sqlQueryParser.Query(dicParam);
            if (Convert.ToInt32(dt.Rows[0]["COUNTS"]) >= 1)
            {
                throw new ConcurrencyException("已存在相同的主机厂账号，请确认后再操作！");
            }
            //首先更新原有数据 STOP
            int result = SqlQueryParser.Update(@" UPDATE T_VE_BU_HOST_ACCOUNTNO N
                                            SET N.IS_ENABLE='2',
                                            N.MODIFIER=@USER_ID,
                                            N.LAST_UPDATED_DATE=SYSTIMESTAMP
                                            WHERE 1 = 1
                                            AND N.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParam, tran, new string[] { "USER_ID", "UPDATE_CONTROL_ID" });
            // The retirement matched the row by token alone, set IS_ENABLE '2' and stamped
            // MODIFIER from USER_ID. Exactly one changed row is accepted. Zero means another save
            // already replaced the token the caller holds.
            if (result != 1)
            {
                throw new ConcurrencyException("状态更新失败！");
            }
            // The replacement row takes both CREATOR and MODIFIER from USER_ID and its status from
            // IS_ENABLE, so it can be saved directly as inactive '0'.
            StringBuilder strBuilder = new StringBuilder();
            //重新执行新增
            strBuilder.Append(@"  
                         INSERT into T_VE_BU_HOST_ACCOUNTNO
                          (
                          HOST_ACCOUNTNO_ID,   /*主机厂ID*/
                          CAR_BRAND_CODE,  /*车辆品牌编码*/
                          HOST_BANK_NAME,   /*银行名称*/
                          HOST_ACCOUNT,  /*帐号*/
                          TOPORGNO,   /*公司代码*/
                          IS_DEFAULT,  /*是否默认*/
                          UPDATE_CONTROL_ID,
                          CREATOR,   /*创建人*/
                          CREATED_DATE,   /*创建时间*/
                          MODIFIER,  /*最后更新人员*/
                          LAST_UPDATED_DATE,
                          IS_ENABLE,
                          MODEL_NAME,
                          SDP_USER_ID,
                          SDP_ORG_ID
                          )
                          VALUES
                          (
                          SYS_GUID(),
                          @CAR_BRAND_CODE,
                          @HOST_BANK_NAME,
                          @HOST_ACCOUNT,
                          @TOPORGNO,
                          @IS_DEFAULT,
                          SYS_GUID(),
                          @USER_ID,
                          systimestamp,
                          @USER_ID,
                          systimestamp,
                          @IS_ENABLE,
                          @MODEL_NAME,
                          nvl(SYS_CONTEXT('SDP_CONTEXT','userid'),'88888'),
                          nvl(SYS_CONTEXT('SDP_CONTEXT','orgid'),'2')
                          )

                        ");
            string[] strColumn = {
                "CAR_BRAND_CODE",
                "HOST_BANK_NAME",
                "HOST_ACCOUNT",
                "TOPORGNO",
                "IS_DEFAULT",
                "USER_ID",
                "USER_ID",
                "IS_ENABLE",
                "MODEL_NAME"
            };
            // Returns the insert's count as a string. The retirement above has already run, so a
            // zero here still leaves the old row retired unless the caller rolls back.
            result = SqlQueryParser.Update(strBuilder.ToString(), dicParam, tran, strColumn);
            string id = StringHelper.GetGUID();
            return result.ToString();
        }
        #endregion
        
        #region 专营店银行账户设置
        /// <summary>
        /// 查询专营店银行帐号信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryDLRBankAccount(IDictionary<string, string> dicData)
        {
            if (dicData == null) throw new DataAccessException("参数dicParameter不能为空");

            // The select is assembled in pieces because the optional MODEL_NAME condition is
            // placed at six points inside it, each through the keyed Sql overload with its own
            // fragment. The first ties the account-name lookup to the same module. The next four
            // use MODEL_NAME <> to read the same bank account number as registered under another
            // module, and the last filters the listed rows.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // ACCOUNT_TYPE_CN looks the type up in a union of enabled purchase-fund types
            // (FUND_GROUP '1', '2' or '4') and enabled VE0173 lookup values, so a type code may
            // come from either source. CAR_BRAND_CODE is returned under the alias DLR_ACCOUNT_CODE
            // and is the key matched against T_VE_DB_DLR_ACCOUNT.DLR_ACCOUNT_CODE.
            sqlQueryParser.Sql(@"   SELECT ACCOUNTNO_ID, /*银行帐号ID*/
                                   ACCOUNT_TYPE, /*帐号类型*/
                                   (SELECT S.PURCASH_TYPE_NAME
                                      FROM (SELECT P.PURCASH_TYPE_ID, /*资金类型ID*/
                                                   PURCASH_TYPE_NAME /*资金类型名称*/
                                              FROM T_VE_DB_PURCASH_TYPE P
                                             WHERE 1 = 1
                                               AND IS_ENABLE = '1'
                                               AND FUND_GROUP IN ('1', '2', '4')
                                            UNION
                                            SELECT E.LOOKUP_VALUE_CODE AS PURCASH_TYPE_ID, /*值编码*/
                                                   LOOKUP_VALUE_NAME   AS PURCASH_TYPE_NAME /*值名称*/
                                              FROM T_CYVATRA_LOOKUP_VALUE E
                                             WHERE LOOKUP_TYPE_CODE = 'VE0173'
                                               AND IS_ENABLE = '1') S
                                     WHERE S.PURCASH_TYPE_ID = ACCOUNT_TYPE) AS ACCOUNT_TYPE_CN, /*资金名称*/
                                   
                                   BANK_NAME, /*开户银行*/
                                   CAR_BRAND_CODE AS DLR_ACCOUNT_CODE, /*帐户*/
                                   (SELECT T.DLR_ACCOUNT_NAME
                                      FROM T_VE_DB_DLR_ACCOUNT T
                                     WHERE T.DLR_ACCOUNT_CODE = A.CAR_BRAND_CODE
                        ");
            sqlQueryParser.Sql("MODEL_NAME", "               AND T.MODEL_NAME = @MODEL_NAME", DbDataType.NVarChar);
            // A null CUST_TYPE is reported as 'A'. When CUST_TYPE is 'A', the name is the dealer
            // short name found by CUST_ID. For other values the name is looked up among person and
            // company customers joined through DLR_CUST_NO, and that UNION must yield at most one
            // name.
            sqlQueryParser.Sql(@"           ) DLR_ACCOUNT_NAME, /*整车账户名*/
                                   INVUNAME, /*开户名*/
                                   INV_ACCOUNT, /*开户帐号*/
                                   MODEL_NAME,
                                   DECODE(MODEL_NAME,'VE','整车','PA','备件','') MODEL_NAME_CN,
                                   CUST_ID, /*客户ID*/
                                   NVL(CUST_TYPE,'A')CUST_TYPE,
                                   DECODE(CUST_TYPE,'B','大客户','专营店') CUST_TYPE_CN,

                                   DECODE(CUST_TYPE,'A',
                                    (SELECT D.DLR_SHORT_NAME
                                    FROM T_MDM_ORG_DLR D
                                    WHERE D.DLR_ID = A.CUST_ID) , /*专营店简称*/
                                    (SELECT T.CUST_NAME FROM T_MDM_DLR_CUST_INFO T,T_MDM_DLR_CUST_PERSON P
                                    WHERE T.DLR_CUST_NO=P.DLR_CUST_NO
                                    AND P.PERSON_ID= A.CUST_ID
                                    UNION 
                                    SELECT T.CUST_NAME FROM T_MDM_DLR_CUST_INFO T,T_MDM_DLR_CUST_COMP P
                                    WHERE T.DLR_CUST_NO=P.DLR_CUST_NO
                                    AND P.COMP_ID= A.CUST_ID
                                    )  ) DLR_SHORT_NAME,

                                   TO_CHAR(CREATED_DATE, 'YYYY-MM-DD') AS CREATED_DATE, /*创建时间*/
                                   UPDATE_CONTROL_ID, /*并发控制字段*/
                                   IS_ENABLE /*是否可用*/,
                                   decode(IS_ENABLE,'1','启用','禁用') IS_ENABLE_CN,
                                   (SELECT C.DLR_ACCOUNT_NAME
                                      FROM T_VE_BU_DLR_ACCOUNTNO B, T_VE_DB_DLR_ACCOUNT C
                                     WHERE 1 = 1
                        ");
            // The OTH_ columns describe the other registration of the same INV_ACCOUNT: an enabled
            // row with a different module, created at the latest CREATED_DATE for its module,
            // account and status. ROWNUM<=1 keeps one row when several share that timestamp.
            // Example: for a VE row, an enabled PA row with the same account number supplies the
            // other account name, code and fund type.
            sqlQueryParser.Sql("MODEL_NAME", "             AND B.MODEL_NAME <> @MODEL_NAME", DbDataType.NVarChar);
            sqlQueryParser.Sql(@"               AND B.MODEL_NAME = C.MODEL_NAME
                                       AND B.CAR_BRAND_CODE = C.DLR_ACCOUNT_CODE
                                       AND B.INV_ACCOUNT = A.INV_ACCOUNT
                                       AND B.CREATED_DATE IN (SELECT MAX(C.CREATED_DATE) FROM T_VE_BU_DLR_ACCOUNTNO C
                                            WHERE C.MODEL_NAME=B.MODEL_NAME
                                              AND C.INV_ACCOUNT=B.INV_ACCOUNT
                                              AND C.IS_ENABLE=B.IS_ENABLE
                                          )
                                        AND ROWNUM<=1
                                       AND B.IS_ENABLE = '1') OTH_CAR_BRAND_CODE_CN, /*备件帐户名*/
                                        (SELECT C.DLR_ACCOUNT_CODE
                                      FROM T_VE_BU_DLR_ACCOUNTNO B, T_VE_DB_DLR_ACCOUNT C
                                     WHERE 1 = 1
                        ");
            sqlQueryParser.Sql("MODEL_NAME", "             AND B.MODEL_NAME <> @MODEL_NAME", DbDataType.NVarChar);
            sqlQueryParser.Sql(@"               AND B.MODEL_NAME = C.MODEL_NAME
                                       AND B.CAR_BRAND_CODE = C.DLR_ACCOUNT_CODE
                                       AND B.INV_ACCOUNT = A.INV_ACCOUNT
                                       AND B.CREATED_DATE IN (SELECT MAX(C.CREATED_DATE) FROM T_VE_BU_DLR_ACCOUNTNO C
                                            WHERE C.MODEL_NAME=B.MODEL_NAME
                                              AND C.INV_ACCOUNT=B.INV_ACCOUNT
                                              AND C.IS_ENABLE=B.IS_ENABLE
                                          )
                                        AND ROWNUM<=1
                                       AND B.IS_ENABLE = '1') OTH_CAR_BRAND_CODE_ID, /*备件A帐IDE*/
                                   (SELECT S.PURCASH_TYPE_NAME
                                      FROM (SELECT P.PURCASH_TYPE_ID, /*资金类型ID*/
                                                   PURCASH_TYPE_NAME /*资金类型名称*/
                                              FROM T_VE_DB_PURCASH_TYPE P
                                             WHERE 1 = 1
                                               AND IS_ENABLE = '1'
                                               AND FUND_GROUP IN ('1', '2', '4')
                                            UNION
                                            SELECT E.LOOKUP_VALUE_CODE AS PURCASH_TYPE_ID, /*值编码*/
                                                   LOOKUP_VALUE_NAME   AS PURCASH_TYPE_NAME /*值名称*/
                                              FROM T_CYVATRA_LOOKUP_VALUE E
                                             WHERE LOOKUP_TYPE_CODE = 'VE0173'
                                               AND IS_ENABLE = '1') S
                                     WHERE S.PURCASH_TYPE_ID =
                                           (SELECT B.ACCOUNT_TYPE
                                              FROM T_VE_BU_DLR_ACCOUNTNO B
                        ");
            // WHERE 1 = 1 is added on its own so the optional MODEL_NAME fragment that follows
            // always has a clause to join with AND.
            sqlQueryParser.Sql("                     WHERE 1 = 1");
            sqlQueryParser.Sql("MODEL_NAME", "                     AND B.MODEL_NAME <> @MODEL_NAME", DbDataType.NVarChar);
            sqlQueryParser.Sql(@"                       AND B.INV_ACCOUNT = A.INV_ACCOUNT
                                              AND B.CREATED_DATE IN (SELECT MAX(C.CREATED_DATE) FROM T_VE_BU_DLR_ACCOUNTNO C
                                            WHERE C.MODEL_NAME=B.MODEL_NAME
                                              AND C.INV_ACCOUNT=B.INV_ACCOUNT
                                              AND C.IS_ENABLE=B.IS_ENABLE
                                          )
                                        AND ROWNUM<=1
                                               AND B.IS_ENABLE = '1')) AS OTH_ACCOUNT_TY_CN, /*资金名称*/
                                   (SELECT B.ACCOUNT_TYPE
                                      FROM T_VE_BU_DLR_ACCOUNTNO B
                        ");
            sqlQueryParser.Sql("             WHERE 1 = 1");
            sqlQueryParser.Sql("MODEL_NAME", "             AND B.MODEL_NAME <> @MODEL_NAME", DbDataType.NVarChar);
            sqlQueryParser.Sql(@"               AND B.INV_ACCOUNT = A.INV_ACCOUNT
                                       AND B.CREATED_DATE IN (SELECT MAX(C.CREATED_DATE) FROM T_VE_BU_DLR_ACCOUNTNO C
                                            WHERE C.MODEL_NAME=B.MODEL_NAME
                                              AND C.INV_ACCOUNT=B.INV_ACCOUNT
                                              AND C.IS_ENABLE=B.IS_ENABLE
                                          )
                                        AND ROWNUM<=1
                                       AND B.IS_ENABLE = '1') AS OTH_ACCOUNT_TY
                            
                              FROM T_VE_BU_DLR_ACCOUNTNO A
                             WHERE 1 = 1
                             AND A.IS_ENABLE IN ('1','0')
                        ");
            // Filters the listed rows by their own module. The base condition already limits them
            // to IS_ENABLE '1' or '0', which leaves out the '2' copies written by
            // SaveDLRBankAccount.
            sqlQueryParser.Sql("MODEL_NAME", "       AND A.MODEL_NAME =@MODEL_NAME",DbDataType.NVarChar);
            IDictionary<string, string> dicPara = new Dictionary<string, string>();

            if (dicData.ContainsKey("TYPE") && !string.IsNullOrEmpty(dicData["TYPE"]))
            {
                // The remaining filters are appended after the MODEL_NAME condition and before
                // ORDER BY, so they apply to the outer row A. TYPE is matched against
                // ACCOUNT_TYPE.
                sqlQueryParser.Sql("TYPE","AND  ACCOUNT_TYPE = @TYPE", DbDataType.NVarChar);
                dicPara.Add("TYPE", dicData["TYPE"]);
            }
            if (dicData.ContainsKey("CUST_TYPE") && !string.IsNullOrEmpty(dicData["CUST_TYPE"]))
            {
                sqlQueryParser.Sql("CUST_TYPE", "AND  NVL(A.CUST_TYPE,0) = @CUST_TYPE", DbDataType.NVarChar);
                dicPara.Add("CUST_TYPE", dicData["CUST_TYPE"]);
            }
            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                sqlQueryParser.Sql("IS_ENABLE", "AND  A.IS_ENABLE = @IS_ENABLE", DbDataType.NVarChar);
                dicPara.Add("IS_ENABLE", dicData["IS_ENABLE"]);
            }
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // The DLR_ID key may carry several customer IDs separated by commas, and they are
                // matched against A.CUST_ID. After single quotes are removed, "a,b" becomes
                // A.CUST_ID IN ('a','b').
                sqlQueryParser.Sql("AND  A.CUST_ID  IN ('" + dicData["DLR_ID"].ToString().Replace("'", "").Replace(",", "','") + "')");
                dicPara.Add("DLR_ID", dicData["DLR_ID"]);
            }
            if (dicData.ContainsKey("BANK_NAME") && !string.IsNullOrEmpty(dicData["BANK_NAME"]))
            {
                // The three text filters use LIKE, with the percent-sign placement chosen by
                // PercentSignStyle.FrontAndBack. The earlier filters compare exactly.
                sqlQueryParser.Like("BANK_NAME", " AND  BANK_NAME LIKE @BANK_NAME", PercentSignStyle.FrontAndBack);
                dicPara.Add("BANK_NAME", dicData["BANK_NAME"]);
            }
            if (dicData.ContainsKey("INVUNAME") && !string.IsNullOrEmpty(dicData["INVUNAME"]))
            {
                sqlQueryParser.Like("INVUNAME", " AND  INVUNAME LIKE @INVUNAME", PercentSignStyle.FrontAndBack);
                dicPara.Add("INVUNAME", dicData["INVUNAME"]);
            }
            if (dicData.ContainsKey("INV_ACCOUNT") && !string.IsNullOrEmpty(dicData["INV_ACCOUNT"]))
            {
                sqlQueryParser.Like("INV_ACCOUNT", " AND  INV_ACCOUNT LIKE @INV_ACCOUNT", PercentSignStyle.FrontAndBack);
                dicPara.Add("INV_ACCOUNT", dicData["INV_ACCOUNT"]);
            }
            // Newest registrations come first. The query receives dicData itself, so every bound
            // value is taken from the caller's dictionary.
            sqlQueryParser.Sql("   ORDER BY  CREATED_DATE  DESC");
            DataTable dtRe = sqlQueryParser.Query(dicData);
            return dtRe;
        }
        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string AddDLRBankAccount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Only the account holder, account number and customer ID are required; the other
            // values, such as BANK_NAME, ACCOUNT_TYPE and MODEL_NAME, are bound as given.
            // IS_ENABLE is not in the insert, so the new row takes the column's default status.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicData == null) throw new DataAccessException("参数dicParameter不能为空");
            if (!dicData.ContainsKey("INVUNAME") || string.IsNullOrEmpty(dicData["INVUNAME"]))
            {
                throw new DataAccessException("开户名不能为空");
            }
            if (!dicData.ContainsKey("INV_ACCOUNT") || string.IsNullOrEmpty(dicData["INV_ACCOUNT"]))
            {
                throw new DataAccessException("开户帐号不能为空");
            }
            if (!dicData.ContainsKey("CUST_ID") || string.IsNullOrEmpty(dicData["CUST_ID"]))
            {
                throw new DataAccessException("客户ID不能为空");
            }
            StringBuilder strBuilder = null; int result = 0;
            strBuilder = new StringBuilder();
            // CREATOR and MODIFIER both come from USER_ID, and the ID and token are fresh
            // SYS_GUID() values.
            strBuilder.Append(@"  
                        INSERT INTO  
                      T_VE_BU_DLR_ACCOUNTNO 
                        (
                        ACCOUNTNO_ID,   /*银行帐号id*/ 
                        INVUNAME,    /*开户名*/ 
                        INV_ACCOUNT,    /*开户帐号*/  
                        BANK_NAME,    /*开户银行*/ 
                        ACCOUNT_TYPE,   /*帐号类型*/
                        CREATEd_DATE,    /*创建时间*/  
                        CREATOR,  /*创建人*/
                        MODIFIER,      /*最后更新人员*/
                        CAR_BRAND_CODE,   /*车辆品牌编码*/
                        CUST_ID,      /*客户ID*/
                        MODEL_NAME,
                        UPDATE_CONTROL_ID,   /*更新控制ID*/
                        CUST_TYPE
                        )
                     VALUES
                        (
                        SYS_GUID(),
                        @INVUNAME,
                        @INV_ACCOUNT,
                        @BANK_NAME,
                        @ACCOUNT_TYPE,
                        SYSTIMESTAMP,
                        @USER_ID,
                        @USER_ID,
                        @CAR_BRAND_CODE,
                        @CUST_ID,
                        @MODEL_NAME,
                        SYS_GUID(),
                        @CUST_TYPE
                        )");
            string[] strParams =
            {   "INVUNAME",
                "INV_ACCOUNT",
                "BANK_NAME",
                "ACCOUNT_TYPE",
                "USER_ID",
                "CAR_BRAND_CODE",
                "CUST_ID",
                "CUST_TYPE",
                "MODEL_NAME"
            };
            result = SqlQueryParser.Update(strBuilder.ToString(), dicData, tran, strParams);
            // A zero count from the single-row insert raises DataAccessException with the
            // add-failed text. Otherwise the count, "1", is returned as a string.
            if (result <= 0)
            {
                throw new DataAccessException("新增VE失败！");
            }
            string id = StringHelper.GetGUID();
            return result.ToString();
        }
        /// <summary>
        /// 专营店银行帐号更新，主要用于更新有效日期和状态，
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string SaveDLRBankAccount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Saves an edited dealer account by updating the row in place and then, once that
            // succeeds, inserting a copy of the new values with IS_ENABLE '2'. MODEL_NAME is
            // required here in addition to the three fields AddDLRBankAccount checks, because the
            // duplicate query is scoped to one module.
            int result = 0;
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicData == null) throw new DataAccessException("参数dicParameter不能为空");
            if (!dicData.ContainsKey("INVUNAME") || string.IsNullOrEmpty(dicData["INVUNAME"]))
            {
                throw new DataAccessException("开户名不能为空");
            }
            if (!dicData.ContainsKey("INV_ACCOUNT") || string.IsNullOrEmpty(dicData["INV_ACCOUNT"]))
            {
                throw new DataAccessException("开户帐号不能为空");
            }
            if (!dicData.ContainsKey("CUST_ID") || string.IsNullOrEmpty(dicData["CUST_ID"]))
            {
                throw new DataAccessException("客户ID不能为空");
            }
            if (!dicData.ContainsKey("MODEL_NAME") || string.IsNullOrEmpty(dicData["MODEL_NAME"]))
            {
                throw new DataAccessException("模块不能为空");
            }

            StringBuilder strBuilder = null; int isOprFlag = 0;
            SqlQueryParser squery = new SqlQueryParser();
            // The duplicate search looks for the same INV_ACCOUNT, the same module, status '1' or
            // '0', and an ACCOUNTNO_ID different from the row being saved. WHERE lives inside the
            // INV_ACCOUNT fragment, which the checks above guarantee is present. Example: account
            // N already active for VE on another row blocks saving this row as VE with N, while N
            // under PA does not.
            squery.Sql("SELECT ACCOUNTNO_ID FROM T_VE_BU_DLR_ACCOUNTNO T ");
            squery.Sql("INV_ACCOUNT", "   WHERE T.INV_ACCOUNT=@INV_ACCOUNT AND T.IS_ENABLE IN ('1','0')", DbDataType.NVarChar);
            squery.Sql("MODEL_NAME", " AND   T.MODEL_NAME=@MODEL_NAME", DbDataType.NVarChar);
            squery.Sql("ACCOUNTNO_ID", " AND   T.ACCOUNTNO_ID<>@ACCOUNTNO_ID", DbDataType.NVarChar);

            DataTable dtQueryFlags = squery.Query(dicData);
            if (dtQueryFlags.Rows.Count > 0) {
                throw new DataAccessException(" 已存相同的开户账号，请确认后再填写！");
            }
            squery = new SqlQueryParser();
            // SET is assembled from keyed fragments that each end in a comma, and the fixed
            // LAST_UPDATED_DATE assignment closes the list without one. Any fragment added later
            // must keep its trailing comma and stay before that line, or the statement will not
            // parse.
            squery.Sql(@" UPDATE T_VE_BU_DLR_ACCOUNTNO T
                                 SET ");
            squery.Sql("IS_ENABLE", "T.IS_ENABLE=@IS_ENABLE,", DbDataType.NVarChar);           
            squery.Sql("USER_ID", "   T.MODIFIER=@USER_ID,", DbDataType.NVarChar);
            squery.Sql("INVUNAME", "   T.INVUNAME=@INVUNAME,", DbDataType.NVarChar);
            squery.Sql("INV_ACCOUNT", "   T.INV_ACCOUNT=@INV_ACCOUNT,", DbDataType.NVarChar);
            squery.Sql("BANK_NAME", "   T.BANK_NAME=@BANK_NAME,", DbDataType.NVarChar);
            squery.Sql("CUST_TYPE", "   T.CUST_TYPE=@CUST_TYPE,", DbDataType.NVarChar);
            squery.Sql("ACCOUNT_TYPE", "   T.ACCOUNT_TYPE=@ACCOUNT_TYPE,", DbDataType.NVarChar);
            squery.Sql("CUST_ID", "   T.CUST_ID=@CUST_ID,", DbDataType.NVarChar);
            squery.Sql("CAR_BRAND_CODE", "   T.CAR_BRAND_CODE=@CAR_BRAND_CODE,", DbDataType.NVarChar);
            squery.Sql("MODEL_NAME", " T.MODEL_NAME=@MODEL_NAME,", DbDataType.NVarChar);           
            squery.Sql(@"  T.LAST_UPDATED_DATE=SYSTIMESTAMP
                                 WHERE T.IS_ENABLE IN ('1','0')");
            // The row must be active or inactive, have this ACCOUNTNO_ID and still carry the
            // caller's token.
            squery.Sql("ACCOUNTNO_ID", " AND T.ACCOUNTNO_ID=@ACCOUNTNO_ID", DbDataType.NVarChar);
            squery.Sql("UPDATE_CONTROL_ID", " AND T.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", DbDataType.NVarChar);
            // The instance Update runs the statement just built with dicData and the transaction.
            // Only a positive count lets the copy below be written.
            isOprFlag = squery.Update(dicData, tran);
            if (isOprFlag > 0)
            {
                strBuilder = new StringBuilder();
                // The copy repeats the new values with IS_ENABLE '2' and its own ID and token.
                // QueryDLRBankAccount and the duplicate check look only at '1' and '0', so the
                // copy stays out of both.
                strBuilder.Append(@"  
                        INSERT INTO  
                      T_VE_BU_DLR_ACCOUNTNO 
                        (
                        ACCOUNTNO_ID,   /*银行帐号id*/ 
                        INVUNAME,    /*开户名*/ 
                        INV_ACCOUNT,    /*开户帐号*/  
                        BANK_NAME,    /*开户银行*/ 
                        ACCOUNT_TYPE,   /*帐号类型*/
                        CREATEd_DATE,    /*创建时间*/  
                        CREATOR,  /*创建人*/
                        MODIFIER,      /*最后更新人员*/
                        CAR_BRAND_CODE,   /*车辆品牌编码*/
                        CUST_TYPE,
                        CUST_ID,      /*客户ID*/
                        MODEL_NAME,
                        IS_ENABLE,
                        UPDATE_CONTROL_ID   /*更新控制ID*/
                        )
                     VALUES
                        (
                        SYS_GUID(),
                        @INVUNAME,
                        @INV_ACCOUNT,
                        @BANK_NAME,
                        @ACCOUNT_TYPE,
                        systimestamp,
                        @USER_ID,
                        @USER_ID,
                        @CAR_BRAND_CODE,
                        @CUST_TYPE,
                        @CUST_ID,
                        @MODEL_NAME,
                        '2',
                        sys_guid()
                        )");
                string[] strParams =
                {   "INVUNAME",
                    "INV_ACCOUNT",
                    "BANK_NAME",
                    "ACCOUNT_TYPE",
                    "USER_ID",
                    "USER_ID",
                    "CAR_BRAND_CODE",
                    "CUST_ID",
                    "MODEL_NAME",
                    "CUST_TYPE",};
                result = SqlQueryParser.Update(strBuilder.ToString(), dicData, tran, strParams);
                if (result <= 0)
                {
                    throw new DataAccessException("新增VE失败！");
                }
            }
            else
            {
                // No row matched the ID and token, so the save is treated as lost to a concurrent
                // change and nothing is inserted.
                throw new ConcurrencyException();
            }
            // Returns the copy insert's count as a string, "1" when both steps succeed.
            return result.ToString();
        }

        /// <summary>
        /// 专营店银行账号启用/禁用设置
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicData">传入参数</param>
        /// <returns>错误信息</returns>
        public string SetEnable(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Sets the status of one dealer account row and also overwrites MODEL_NAME with the
            // value passed in. The token must match and is replaced with SYS_GUID(), so the next
            // call needs the new value.
            string sqlText = @"UPDATE T_VE_BU_DLR_ACCOUNTNO A
                       SET A.LAST_UPDATED_DATE = SYSTIMESTAMP,
                           A.UPDATE_CONTROL_ID = SYS_GUID(),
                           A.MODEL_NAME        = @MODEL_NAME,
                           A.MODIFIER          = @USER_ID,
                           A.IS_ENABLE         = @IS_ENABLE
                     WHERE A.ACCOUNTNO_ID = @ACCOUNTNO_ID
                       AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";

            int result = SqlQueryParser.Update(
                sqlText,
                dicData,
                tran,
                new string[] { "MODEL_NAME", "USER_ID", "IS_ENABLE", "ACCOUNTNO_ID", "UPDATE_CONTROL_ID" });
            // Zero rows means the ID is unknown or the token is stale; either way
            // ConcurrencyException is raised.
            if (result<=0)
            {
                throw new ConcurrencyException();
            }

            return "";
        }
        #endregion

        #region 专营店品牌资金设置
        /// <summary>
        /// 专营店品牌资金数据保存，采用的是先Update，然后Insert的策略
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicParam">参数集</param>
        /// <returns>错误信息</returns>
        public string SaveDLRBrandPurcash(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // All four keys must be present and non-empty, or a plain Exception is thrown with the
            // matching message. USED_CAR_BRAND_CODE is not checked.
            if (!dicParam.ContainsKey("DLR_ID")||string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new Exception("专营店编码不能为空。");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE")||string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new Exception("品牌编码不能为空。");
            }
            if (!dicParam.ContainsKey("MODEL_NAME") || string.IsNullOrEmpty(dicParam["MODEL_NAME"]))
            {
                throw new Exception("模块名称不能为空。");
            }
            if (!dicParam.ContainsKey("USER_ID")||string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new Exception("操作人不能为空。");
            }
            // The upsert runs in two steps. It first updates the existing link for this dealer,
            // brand and module, and only when that changes no row does it insert a new one. The
            // update has no token condition, so the last save wins. It also sets IS_ENABLE back to
            // '1', so saving a disabled link re-enables it.
            StringBuilder sqlText = new StringBuilder();
            //首先更新数据
            sqlText.Append(@"UPDATE T_VE_DB_PURCASH_BRAND A
                               SET A.USED_CAR_BRAND_CODE = @USED_CAR_BRAND_CODE /*使用品牌资金 采购资金类型品牌设置ID*/,
                                   A.MODIFIER            = @USER_ID /*最后更新人员*/,
                                   A.LAST_UPDATED_DATE   = SYSDATE /*最后更新时间*/,
                                   A.IS_ENABLE           = '1' /*是否可用*/,
                                   A.UPDATE_CONTROL_ID   = SYS_GUID() /*并发控制字段*/
                             WHERE 1 = 1
                               AND A.DLR_ID = @DLR_ID
                               AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE
                               AND A.MODEL_NAME= @MODEL_NAME
                           ");
            string[] strColumn = new string[] {
                "CAR_BRAND_CODE",
                "DLR_ID",
                "USED_CAR_BRAND_CODE",
                "USER_ID",
                "MODEL_NAME"
            };
            int result = SqlQueryParser.Update(sqlText.ToString(), dicParam, tran, strColumn);
            // Example: the first save for dealer D, brand B and module VE changes zero rows and
            // falls through to the insert. A second save for the same three values updates that
            // row and never reaches the insert.
            if (result==0)
            {
                sqlText.Clear();
                // Only the listed columns are supplied; IS_ENABLE, dates and the token are left to
                // the table's defaults. CREATOR and MODIFIER both come from USER_ID.
                sqlText.Append(@"INSERT INTO T_VE_DB_PURCASH_BRAND
                                  (PURCASH_BRAND_REL_ID,
                                   CAR_BRAND_CODE,
                                   DLR_ID,
                                   USED_CAR_BRAND_CODE,
                                   CREATOR,
                                   MODIFIER,
                                   MODEL_NAME)
                                VALUES
                                  (SYS_GUID() /*资金操作关联ID*/,
                                   @CAR_BRAND_CODE /*车辆品牌编码*/,
                                   @DLR_ID /*专营店ID*/,
                                   @USED_CAR_BRAND_CODE /*使用品牌资金 采购资金类型品牌设置ID*/,
                                   @USER_ID /*创建人*/,
                                   @USER_ID /*最后更新人员*/ ,
                                   @MODEL_NAME)
                                   ");
                strColumn = new string[] {
                    "CAR_BRAND_CODE",
                    "DLR_ID",
                    "USED_CAR_BRAND_CODE",
                    "USER_ID",
                    "MODEL_NAME"
                };
                result = SqlQueryParser.Update(sqlText.ToString(), dicParam, tran, strColumn);
                // A zero count on the single-row insert is raised as ConcurrencyException.
                if (result==0)
                {
                    throw new ConcurrencyException();
                }
            }
            // Success returns an empty string.
            return string.Empty;
        }

        /// <summary>
        /// 专营店品牌查询
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicParam">参数集</param>
        /// <returns>返回结果</returns>
        public IDictionary<string,object> QueryDLRBrandPurcash(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns a dictionary holding up to three tables, each chosen by its own flag.
            // DLR_DATA is included unless QUERY_DLR_ACCOUNT is present with a value other than
            // "1". BRAND_DATA is included only when QUERYBRAND is "1", and DLR_ACCOUNT_DATA only
            // when QUERYACCOUNT is "1". A key is absent from the result when its flag is off.
            IDictionary<string, object> result = new Dictionary<string,object>();
            SqlQueryParser squery = new SqlQueryParser();
            //查询专营店
            if (!dicParam.ContainsKey("QUERY_DLR_ACCOUNT")||dicParam["QUERY_DLR_ACCOUNT"]=="1")
            {
                // One SqlQueryParser is shared by the three sections, and Clear() before each
                // section keeps the previous SQL out of the next query.
                squery.Clear();
                squery.Sql(@"SELECT ROWNUM               AS ROWNO, /*行号*/
                               0                     AS IS_SELECT,
                               A.DLR_SORT            AS DLR_SORT /*专营店分类  0：一级店,1：二级网点,2：二手车店  值列表：5003*/,
                               A.DLR_ID              AS DLR_ID /*专营店ID*/,
                               A.DLR_CODE            AS DLR_CODE /*专营店编码*/,
                               A.DLR_SHORT_NAME      AS DLR_SHORT_NAME /*专营店简称*/,
                               A.DLR_FULL_NAME       AS DLR_FULL_NAME /*专营店全称*/,
                               A.UPDATE_CONTROL_ID   AS UPDATE_CONTROL_ID /*并发控制字段*/,
                               B.CAR_BRAND_CODE      AS CAR_BRAND_CODE,
                               B.USED_CAR_BRAND_CODE AS USED_CAR_BRAND_CODE,
                               C.DLR_ACCOUNT_NAME    as DLR_ACCOUNT_NAME

                          FROM T_MDM_ORG_DLR A
                          LEFT JOIN T_VE_DB_PURCASH_BRAND B
                            ON A.DLR_ID = B.DLR_ID ");
                // The module condition sits in the LEFT JOIN's ON clause, not in WHERE. A dealer
                // with no brand-fund row for that module therefore still appears, with null brand
                // columns, instead of being dropped.
                squery.Sql("MODEL_NAME", " AND B.MODEL_NAME =@MODEL_NAME", DbDataType.NVarChar);
                squery.Sql(@"    LEFT JOIN T_VE_DB_DLR_ACCOUNT C
                            ON B.USED_CAR_BRAND_CODE = C.DLR_ACCOUNT_CODE
                         WHERE 1 = 1 AND  A.COMP_TYPE='D' ");
                // Module 'PA' widens the dealer list to ORG_TYPE '1', '3' and '4'; any other
                // module, or none, uses '1' and '3'. Only rows with COMP_TYPE 'D' are listed.
                if (dicParam.ContainsKey("MODEL_NAME")&&dicParam["MODEL_NAME"]=="PA")
                {
                    squery.Sql(" AND A.ORG_TYPE IN ('1','3','4')");
                }
                else
                {
                    squery.Sql(" AND A.ORG_TYPE IN ('1','3')");
                }
                if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
                {
                    // Several dealer IDs may be passed comma-separated; after single quotes are
                    // removed, "d1,d2" becomes IN ('d1','d2').
                    squery.Sql(string.Format(" AND A.DLR_ID IN ('{0}')", dicParam["DLR_ID"].Replace("'", "").Replace(",", "','")));
                }
                // SETTING_STATUS filters on whether the left join found a row. '1' keeps dealers
                // that already have a brand-fund setting, and '0' keeps those without one.
                squery.Sql("SETTING_STATUS", " AND DECODE(B.DLR_ID,NULL,'0','1') = @SETTING_STATUS", DbDataType.NVarChar);
                DataTable dt = squery.Query(dicParam);
                result["DLR_DATA"] = dt;
            }
            //查询品牌
            if (dicParam.ContainsKey("QUERYBRAND") && dicParam["QUERYBRAND"] == "1")
            {
                squery.Clear();
                // Brands are ordered with IS_UNIFY_BRAND first (descending) and then by the
                // numeric value of CAR_BRAND_CODE. TO_NUMBER therefore needs every enabled brand
                // code to be numeric, or Oracle rejects the query.
                squery.Sql(@"SELECT A.CAR_BRAND_CODE, A.CAR_BRAND_CN
                          FROM T_MDM_CAR_BRAND A
                         WHERE A.IS_ENABLE = '1'
                        ORDER BY A.IS_UNIFY_BRAND DESC,TO_NUMBER(CAR_BRAND_CODE) ");
                DataTable dt = squery.Query(dicParam);
                result["BRAND_DATA"] = dt;
            }
            //查询账户
            if (dicParam.ContainsKey("QUERYACCOUNT") && dicParam["QUERYACCOUNT"] == "1")
            {
                squery.Clear();
                // DISTINCT returns each code and name pair once, ordered by account code.
                squery.Sql(@"SELECT DISTINCT A.DLR_ACCOUNT_CODE, A.DLR_ACCOUNT_NAME
                      FROM T_VE_DB_DLR_ACCOUNT A
                     WHERE A.IS_ENABLE = '1'");
                squery.Condition("MODEL_NAME", " AND A.MODEL_NAME = @MODEL_NAME", DbDataType.NVarChar);
                squery.Sql("  ORDER BY A.DLR_ACCOUNT_CODE");
                DataTable dt = squery.Query(dicParam);
                result["DLR_ACCOUNT_DATA"] = dt;
            }
            return result;
        }
        #endregion

        #region 其他销售类型设置（绩效考核方案设计需要依赖于其他销售项目的处理）
        /// <summary>
        /// 查询其他销售类型设置
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicParam">套餐数据</param>
        /// <returns></returns>
        public DataTable QueryOtherSaleType(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, string> retDataDic = new Dictionary<string, string>();
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            DataTable returnDataTable = null;
            StringBuilder SqlText = new StringBuilder();
            // The three _CN columns come from F_DB_GETLOOKVALUE with lookup type VE0227 for the
            // item, VE0226 for the tax and VE0225 for the type. The raw codes are returned under
            // _ID aliases.
            SqlText.Append(@"SELECT A.OTHER_SALE_TYPE_ID,
							A.OTHER_SALE_TYPE_CODE,
							A.OTHER_SALE_TYPE_CN,
							A.INVOICE_ITEM AS INVOICE_ITEM_ID,
							A.INVOICE_TYPE AS INVOICE_TYPE_ID,
							A.INVOICE_TAX AS INVOICE_TAX_ID,
							A.IS_ENABLE,
							A.UPDATE_CONTROL_ID,
							--B.OTH_SALE_ITEM_NAME INVOICE_ITEM_CN,
							DECODE(A.IS_ENABLE, '0', '停用', '1', '启用') IS_ENABLE_CN,
							F_DB_GETLOOKVALUE('VE0227',A.INVOICE_ITEM,'') INVOICE_ITEM_CN,
							F_DB_GETLOOKVALUE('VE0226',A.INVOICE_TAX,'') INVOICE_TAX_CN,
							F_DB_GETLOOKVALUE('VE0225',A.INVOICE_TYPE,'') INVOICE_TYPE_CN
							FROM T_VE_DB_OTHER_SALE_TYPE A
							--LEFT JOIN T_VE_DB_OTHER_SALE_ITEM B ON B.OTHER_SALE_TYPE_ID = A.OTHER_SALE_TYPE_ID
							WHERE 1 = 1 ");
            sqlQueryParser.Clear();
            sqlQueryParser.Sql(SqlText.ToString());
             
            if (dicParam.ContainsKey("OTHER_SALE_TYPE_ID") && !string.IsNullOrEmpty(dicParam["OTHER_SALE_TYPE_ID"]))
            {
                sqlQueryParser.Sql("OTHER_SALE_TYPE_ID", " AND A.OTHER_SALE_TYPE_ID = @OTHER_SALE_TYPE_ID", DbDataType.NVarChar);
            }
            // USELIKE "1" switches code and name to LIKE matching, with percent signs placed per
            // PercentSignStyle.FrontAndBack. Any other value, or no key, compares them exactly.
            // The other filters are always exact.
            if (dicParam.ContainsKey("USELIKE") && dicParam["USELIKE"].ToString() == "1")
            {
                if (dicParam.ContainsKey("OTHER_SALE_TYPE_CODE") && !string.IsNullOrEmpty(dicParam["OTHER_SALE_TYPE_CODE"]))
                {
                    sqlQueryParser.Like("OTHER_SALE_TYPE_CODE", " AND A.OTHER_SALE_TYPE_CODE LIKE @OTHER_SALE_TYPE_CODE", PercentSignStyle.FrontAndBack);
                }
                if (dicParam.ContainsKey("OTHER_SALE_TYPE_CN") && !string.IsNullOrEmpty(dicParam["OTHER_SALE_TYPE_CN"]))
                {
                    sqlQueryParser.Like("OTHER_SALE_TYPE_CN", " AND A.OTHER_SALE_TYPE_CN LIKE @OTHER_SALE_TYPE_CN", PercentSignStyle.FrontAndBack);
                }
            }
            else
            {
                if (dicParam.ContainsKey("OTHER_SALE_TYPE_CODE") && !string.IsNullOrEmpty(dicParam["OTHER_SALE_TYPE_CODE"]))
                {
                    sqlQueryParser.Sql("OTHER_SALE_TYPE_CODE", " AND A.OTHER_SALE_TYPE_CODE = @OTHER_SALE_TYPE_CODE", DbDataType.NVarChar);
                }
                if (dicParam.ContainsKey("OTHER_SALE_TYPE_CN") && !string.IsNullOrEmpty(dicParam["OTHER_SALE_TYPE_CN"]))
                {
                    sqlQueryParser.Sql("OTHER_SALE_TYPE_CN", " AND A.OTHER_SALE_TYPE_CN = @OTHER_SALE_TYPE_CN", DbDataType.NVarChar);
                }
            }
            
            if (dicParam.ContainsKey("INVOICE_ITEM") && !string.IsNullOrEmpty(dicParam["INVOICE_ITEM"]))
            {
                sqlQueryParser.Sql("INVOICE_ITEM", " AND A.INVOICE_ITEM = @INVOICE_ITEM", DbDataType.NVarChar);
            }
            if (dicParam.ContainsKey("INVOICE_TYPE") && !string.IsNullOrEmpty(dicParam["INVOICE_TYPE"]))
            {
                sqlQueryParser.Sql("INVOICE_TYPE", " AND A.INVOICE_TYPE = @INVOICE_TYPE", DbDataType.NVarChar);
            }
            if (dicParam.ContainsKey("INVOICE_TAX") && !string.IsNullOrEmpty(dicParam["INVOICE_TAX"]))
            {
                sqlQueryParser.Sql("INVOICE_TAX", " AND A.INVOICE_TAX = @INVOICE_TAX", DbDataType.NVarChar);
            }
            if (dicParam.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                sqlQueryParser.Sql("IS_ENABLE", " AND A.IS_ENABLE = @IS_ENABLE", DbDataType.NVarChar);
            }
            if (dicParam.ContainsKey("UPDATE_CONTROL_ID") && !string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                sqlQueryParser.Sql("UPDATE_CONTROL_ID", " AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", DbDataType.NVarChar);
            }
            // With no filters, every type is returned, enabled or not, in no set order since there
            // is no ORDER BY.
            returnDataTable = sqlQueryParser.Query(dicParam);
            return returnDataTable;
        }
        /// <summary>
        /// 新增其他销售类型配置
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddOtherSaleType(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // OTHER_SALE_TYPE_ID comes from the caller, so it must already be unique before the
            // call. Dates and the token are left to the table defaults.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@"insert into T_VE_DB_OTHER_SALE_TYPE
                        (other_sale_type_id,
                        other_sale_type_code,
                        other_sale_type_cn,
                        invoice_item,
                        invoice_type,
                        invoice_tax,
                        is_enable,
                        creator,
                        modifier) 
                        values(
                        @OTHER_SALE_TYPE_ID,
                        @OTHER_SALE_TYPE_CODE,
                        @OTHER_SALE_TYPE_CN,
                        @INVOICE_ITEM,
                        @INVOICE_TYPE,
                        @INVOICE_TAX,
                        @IS_ENABLE,
                        @CREATOR,
                        @MODIFIER)");
            string[] strColumn = {
                "OTHER_SALE_TYPE_ID",
                "OTHER_SALE_TYPE_CODE",
                "OTHER_SALE_TYPE_CN",
                "INVOICE_ITEM",
                "INVOICE_TYPE",
                "INVOICE_TAX",
                "IS_ENABLE",
                "CREATOR",
                "MODIFIER"
            };
            int result = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, strColumn);
            // The returned value is a new StringHelper GUID, not the OTHER_SALE_TYPE_ID just
            // stored.
            string id = StringHelper.GetGUID();
            // A zero count from the insert is raised as ConcurrencyException with the add-failed
            // text.
            if (result <= 0)
            {
                throw new ConcurrencyException("新增其他销售类型失败！");
            }
            return id;
        }
        /// <summary>
        /// 修改其他销售类型配置
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string UpdateOtherSaleType(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Rewrites every editable column, including code, name and status, by ID and the
            // caller's token. LAST_UPDATED_DATE and UPDATE_CONTROL_ID are set to DEFAULT, so their
            // new values come from the table's column defaults.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@"update T_VE_DB_OTHER_SALE_TYPE 
                        set other_sale_type_code=@OTHER_SALE_TYPE_CODE,
                        other_sale_type_cn=@OTHER_SALE_TYPE_CN,
                        invoice_item=@INVOICE_ITEM,
                        invoice_type=@INVOICE_TYPE,
                        invoice_tax=@INVOICE_TAX,
                        is_enable=@IS_ENABLE,
                        modifier=@MODIFIER,
                        last_updated_date=default,
                        UPDATE_CONTROL_ID=DEFAULT
                        where other_sale_type_id=@OTHER_SALE_TYPE_ID AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            string[] strColumn = {
                "OTHER_SALE_TYPE_ID",
                "OTHER_SALE_TYPE_CODE",
                "OTHER_SALE_TYPE_CN",
                "INVOICE_ITEM",
                "INVOICE_TYPE",
                "INVOICE_TAX",
                "IS_ENABLE",
                "MODIFIER",
                "UPDATE_CONTROL_ID"
            };
            int result = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, strColumn);
            // Zero rows, from a stale token or an unknown ID, raises ConcurrencyException; success
            // returns an empty string.
            if (result <= 0)
            {
                throw new ConcurrencyException("修改其他销售类型失败！");
            }
            return string.Empty;
        }
        #endregion

        #region 自动扣款时机服务

        /// <summary>
        ///查询自动扣款时机服务
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicParam">套餐数据</param>
        /// <returns></returns>
        public DataTable QueryAutoDeductTime(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Builds exact-match filters on each deduction-window column and runs them through
            // DBVairable, which needs StaticConstant.UNIQUE_FLAG in dicParam. An empty filter set
            // returns every row, enabled or not.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@"SELECT 
                      AUTO_DEDUCT_TIME_ID,
                      CAR_BRAND_CODE,
                      AUTO_DEDUCT_CLASS,
                      DEDUCT_START_MONTH,
                      DEDUCT_END_MONTH,
                      DEDUCT_START_DAY,
                      DEDUCT_END_DAY,
                      IS_ENABLE,
                      UPDATE_CONTROL_ID
                      FROM T_VE_DB_AUTO_DEDUCT_TIME
                      WHERE 1=1 ");
            IDictionary<string, string> paraDic = new Dictionary<string, string>();
            if (dicParam.ContainsKey("AUTO_DEDUCT_TIME_ID") && !string.IsNullOrEmpty(dicParam["AUTO_DEDUCT_TIME_ID"]))
            {
                sbSql.Append(" AND AUTO_DEDUCT_TIME_ID = @AUTO_DEDUCT_TIME_ID");
                paraDic.Add("AUTO_DEDUCT_TIME_ID", dicParam["AUTO_DEDUCT_TIME_ID"]);
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sbSql.Append(" AND CAR_BRAND_CODE = @CAR_BRAND_CODE");
                paraDic.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"]);
            }
            if (dicParam.ContainsKey("AUTO_DEDUCT_CLASS") && !string.IsNullOrEmpty(dicParam["AUTO_DEDUCT_CLASS"]))
            {
                sbSql.Append(" AND AUTO_DEDUCT_CLASS = @AUTO_DEDUCT_CLASS");
                paraDic.Add("AUTO_DEDUCT_CLASS", dicParam["AUTO_DEDUCT_CLASS"]);
            }
            if (dicParam.ContainsKey("DEDUCT_START_MONTH") && !string.IsNullOrEmpty(dicParam["DEDUCT_START_MONTH"]))
            {
                sbSql.Append(" AND DEDUCT_START_MONTH = @DEDUCT_START_MONTH");
                paraDic.Add("DEDUCT_START_MONTH", dicParam["DEDUCT_START_MONTH"]);
            }
            if (dicParam.ContainsKey("DEDUCT_END_MONTH") && !string.IsNullOrEmpty(dicParam["DEDUCT_END_MONTH"]))
            {
                sbSql.Append(" AND DEDUCT_END_MONTH = @DEDUCT_END_MONTH");
                paraDic.Add("DEDUCT_END_MONTH", dicParam["DEDUCT_END_MONTH"]);
            }
            if (dicParam.ContainsKey("DEDUCT_START_DAY") && !string.IsNullOrEmpty(dicParam["DEDUCT_START_DAY"]))
            {
                sbSql.Append(" AND DEDUCT_START_DAY = @DEDUCT_START_DAY");
                paraDic.Add("DEDUCT_START_DAY", dicParam["DEDUCT_START_DAY"]);
            }
            if (dicParam.ContainsKey("DEDUCT_END_DAY") && !string.IsNullOrEmpty(dicParam["DEDUCT_END_DAY"]))
            {
                sbSql.Append(" AND DEDUCT_END_DAY = @DEDUCT_END_DAY");
                paraDic.Add("DEDUCT_END_DAY", dicParam["DEDUCT_END_DAY"]);
            }
            if (dicParam.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                sbSql.Append(" AND IS_ENABLE = @IS_ENABLE");
                paraDic.Add("IS_ENABLE", dicParam["IS_ENABLE"]);
            }
            if (dicParam.ContainsKey("UPDATE_CONTROL_ID") && !string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                sbSql.Append(" AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
                paraDic.Add("UPDATE_CONTROL_ID", dicParam["UPDATE_CONTROL_ID"]);
            }
            DataTable dtRe = DBVairable.QueryDataByVairable(sbSql.ToString(), paraDic, dicParam[StaticConstant.UNIQUE_FLAG].ToString());
            return dtRe;
        }
        /// <summary>
        /// 新增保存自动扣款时机服务
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicParam">参数集</param>
        /// <returns></returns>
        public string SaveAutoDeductTime(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // ADDEDITFLAG chooses the statement: "1" inserts a new window, and "2" updates one by
            // ID and token. Any other value, or a missing key, runs nothing and leaves result at
            // 0. The call then ends in ConcurrencyException, the same error a stale token
            // produces.
            int result = 0; int iFlag = 0; string id = string.Empty;
            StringBuilder sbSql = new StringBuilder();
            if (dicParam.ContainsKey("ADDEDITFLAG") && dicParam["ADDEDITFLAG"] == "1")
            {
                // The new row gets its ID from SYS_GUID() and takes status, creator and modifier
                // from the caller. The token and dates are left to the table defaults.
                sbSql.Append(@"INSERT INTO T_VE_DB_AUTO_DEDUCT_TIME(
                      AUTO_DEDUCT_TIME_ID,
                      CAR_BRAND_CODE,
                      AUTO_DEDUCT_CLASS,
                      DEDUCT_START_MONTH,
                      DEDUCT_END_MONTH,
                      DEDUCT_START_DAY,
                      DEDUCT_END_DAY,
                      IS_ENABLE,
                      CREATOR,
                      MODIFIER)
                      VALUES(
                      SYS_GUID(),
                      @CAR_BRAND_CODE,
                      @AUTO_DEDUCT_CLASS,
                      @DEDUCT_START_MONTH,
                      @DEDUCT_END_MONTH,
                      @DEDUCT_START_DAY,
                      @DEDUCT_END_DAY,
                      @IS_ENABLE,
                      @CREATOR,
                      @MODIFIER
                      )");
                string[] strColumn = {
                    "CAR_BRAND_CODE",
                    "AUTO_DEDUCT_CLASS",
                    "DEDUCT_START_MONTH",
                    "DEDUCT_END_MONTH",
                    "DEDUCT_START_DAY",
                    "DEDUCT_END_DAY",
                    "IS_ENABLE",
                    "CREATOR",
                    "MODIFIER"
                };
                result = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, strColumn);
                iFlag = 1;
            }
            if (dicParam.ContainsKey("ADDEDITFLAG") && dicParam["ADDEDITFLAG"] == "2")
            {
                // LAST_UPDATED_DATE and UPDATE_CONTROL_ID are reset to their column defaults, so a
                // further save needs the token as it is stored after this one.
                sbSql.Append(@"UPDATE  T_VE_DB_AUTO_DEDUCT_TIME SET
                      CAR_BRAND_CODE=@CAR_BRAND_CODE,/*车辆品牌编码  品牌编码*/
                      AUTO_DEDUCT_CLASS=@AUTO_DEDUCT_CLASS,/*扣款类别  1：按月，2：具体时期*/
                      DEDUCT_START_MONTH=@DEDUCT_START_MONTH,/*扣款开始月份*/
                      DEDUCT_END_MONTH=@DEDUCT_END_MONTH,/*扣款结束月份*/
                      DEDUCT_START_DAY=@DEDUCT_START_DAY,/*扣款开始日期*/
                      DEDUCT_END_DAY=@DEDUCT_END_DAY,/*扣款结束日期*/
                      IS_ENABLE=@IS_ENABLE,/*是否可用*/
                      MODIFIER=@MODIFIER,/*最后更新人员*/
                      LAST_UPDATED_DATE=DEFAULT,/*最后更新时间*/
                      UPDATE_CONTROL_ID=DEFAULT
                      WHERE AUTO_DEDUCT_TIME_ID=@AUTO_DEDUCT_TIME_ID  AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                string[] strColumn = {
                    "AUTO_DEDUCT_TIME_ID",
                    "CAR_BRAND_CODE",
                    "AUTO_DEDUCT_CLASS",
                    "DEDUCT_START_MONTH",
                    "DEDUCT_END_MONTH",
                    "DEDUCT_START_DAY",
                    "DEDUCT_END_DAY",
                    "IS_ENABLE",
                    "MODIFIER",
                    "UPDATE_CONTROL_ID"
                };
                result = SqlQueryParser.Update(sbSql.ToString(), dicParam, tran, strColumn);
                iFlag = 2;
            }
            // The return value is a fresh GUID from StringHelper, not the stored
            // AUTO_DEDUCT_TIME_ID. Success and failure are told apart only by whether an exception
            // is thrown.
            id = StringHelper.GetGUID();
            if (result <= 0)
            {
                throw new ConcurrencyException("保存自动扣款时机失败！");
            }
            return id;
        }

        #endregion 自动扣款时机服务
        
        #region 委托贷款设置
        public IDictionary<string, object> QueryEntrustCredit(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Paging is on by default. Only ISPAGE equal to exactly "FALSE", in upper case, turns
            // it off and returns the whole list under the key DT_RESULT. Otherwise QueryPage
            // builds the paged dictionary from dicData.
            bool isPageData = true;
            if (dicData.ContainsKey("ISPAGE") && dicData["ISPAGE"] == "FALSE")
            {
                isPageData = false;
            }
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // The lookups are LEFT JOINs, but the WHERE condition on D.ORG_TYPE needs a dealer
            // row. Loans whose dealer is missing or disabled in V_CYVATRA_DLR_ORG_VE, or has
            // another org type, are not returned. The fund-type join resolves only types with
            // ACCOUNT_MARK '1', FUND_GROUP '2' or '4' and IS_ENABLE '1', and other types leave
            // PURCASH_TYPE_NAME null. All statuses are listed unless IS_ENABLE is filtered.
            sqlQueryParser.Sql(@"SELECT A.PURCASH_TYPE_ID          AS PURCASH_TYPE_ID /*采购资金类型ID*/,
                               C.PURCASH_TYPE_NAME        AS PURCASH_TYPE_NAME /*采购资金类型名称*/,
                               A.DLR_ID                   AS DLR_ID,
                               D.DLR_SHORT_NAME           AS DLR_SHORT_NAME,
                               A.ENTRUST_CREDIT_ID        AS ENTRUST_CREDIT_ID /*专营店委托贷款设置ID*/,
                               A.CAR_BRAND_CODE           AS CAR_BRAND_CODE /*车辆品牌编码*/,
                               B.CAR_BRAND_CN             AS CAR_BRAND_CN,
                               A.ENTRUST_PERIOD           AS ENTRUST_PERIOD /*委贷期数*/,
                               A.ENTRUST_NUMBER           AS ENTRUST_NUMBER /*委贷编号*/,
                               A.EFFECT_MAN               AS EFFECT_MAN /*有效签收人*/,
                               A.EFFECT_SIGN              AS EFFECT_SIGN /*有效签收章*/,
                               A.ENTRUST_BANK             AS ENTRUST_BANK /*委贷银行名称*/,
                               A.ENTRUST_BANK_ADDRESS     AS ENTRUST_BANK_ADDRESS /*委贷银行地址*/,
                               A.ENTRUST_BANK_POST        AS ENTRUST_BANK_POST /*委贷邮编*/,
                               A.ENTRUST_BANK_CONTRACT    AS ENTRUST_BANK_CONTRACT /*委贷联系人*/,
                               A.ENTRUST_BANK_PHONE       AS ENTRUST_BANK_PHONE /*委贷联系电话*/,
                               A.COORDINATE_BANK          AS COORDINATE_BANK /*协办行名称*/,
                               A.COORDINATE_BANK_ADDRESS  AS COORDINATE_BANK_ADDRESS /*协办行地址*/,
                               A.COORDINATE_BANK_CONTRACT AS COORDINATE_BANK_CONTRACT /*协办行联系人*/,
                               A.COORDINATE_BANK_POST     AS COORDINATE_BANK_POST /*协办行邮编*/,
                               A.COORDINATE_BANK_PHONE    AS COORDINATE_BANK_PHONE /*协办行电话*/,
                               A.CREATOR                  AS CREATOR /*创建人*/,
                               A.MODIFIER                 AS MODIFIER /*修改人*/,
                               E.DLR_ACCOUNT_NAME         AS DLR_ACCOUNT_NAME /*账户*/,
                               A.UPDATE_CONTROL_ID        AS UPDATE_CONTROL_ID /*并发控制字段*/,
       
                               F_CYVATRA_GET_EMPNAME_BY_USERID(A.MODIFIER) AS MODIFIER_NAME,
                               TO_CHAR(A.LAST_UPDATED_DATE, 'YYYY-MM-DD') AS LAST_UPDATED_DATE,
                               TO_CHAR(A.START_EFFECT_DATE, 'YYYY-MM-DD') AS START_EFFECT_DATE /*有效起始日期*/,
                               TO_CHAR(A.END_EFFECT_DATE, 'YYYY-MM-DD') AS END_EFFECT_DATE /*有效终止日期*/

                          FROM T_VE_DB_ENTRUST_CREDIT A
                          LEFT JOIN T_MDM_CAR_BRAND B
                            ON B.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                           AND B.IS_ENABLE = '1'
                          LEFT JOIN T_VE_DB_PURCASH_TYPE C
                            ON C.ACCOUNT_MARK = '1'
                           AND C.FUND_GROUP IN ('2','4')
                           AND C.PURCASH_TYPE_ID = A.PURCASH_TYPE_ID
                           AND C.IS_ENABLE = '1'
                          LEFT JOIN V_CYVATRA_DLR_ORG_VE D
                            ON D.DLR_ID = A.DLR_ID
                           AND D.IS_ENABLE = '1'                         
                          LEFT JOIN T_VE_DB_DLR_ACCOUNT E
                            ON E.DLR_ACCOUNT_CODE = A.CAR_BRAND_CODE
                           AND E.MODEL_NAME = 'VE'
                           AND E.IS_ENABLE = '1'
                         WHERE 1 = 1
                            AND D.ORG_TYPE IN ('1','3')
                        ");
            if (dicData.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                // The four list filters accept comma-separated values, with single quotes
                // stripped; "0,1" for IS_ENABLE becomes IN ('0','1'). DLR_ACCOUNT_CODE filters the
                // CAR_BRAND_CODE column.
                sqlQueryParser.Sql(string.Format(" and A.IS_ENABLE IN ('{0}')", dicData["IS_ENABLE"].Replace("'", "").Replace(",", "','")));
            }
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                sqlQueryParser.Sql(string.Format(" and A.DLR_ID IN ('{0}')", dicData["DLR_ID"].Replace("'", "").Replace(",", "','")));
            }
            if (dicData.ContainsKey("DLR_ACCOUNT_CODE") && !string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                sqlQueryParser.Sql(string.Format(" and A.CAR_BRAND_CODE IN ('{0}')", dicData["DLR_ACCOUNT_CODE"].Replace("'", "").Replace(",", "','")));
            }
            if (dicData.ContainsKey("PURCASH_TYPE_ID") && !string.IsNullOrEmpty(dicData["PURCASH_TYPE_ID"]))
            {
                sqlQueryParser.Sql(string.Format(" and A.PURCASH_TYPE_ID IN ('{0}')", dicData["PURCASH_TYPE_ID"].Replace("'", "").Replace(",", "','")));
            }
            // Each text filter concatenates percent signs around the bound value in SQL, so it is
            // a contains match. ENTRUST_PERIOD is compared the same way, as text.
            sqlQueryParser.Sql("ENTRUST_NUMBER", " and a.ENTRUST_NUMBER like '%' || @ENTRUST_NUMBER || '%'", DbDataType.NVarChar);
            sqlQueryParser.Sql("EFFECT_MAN", " and a.EFFECT_MAN like '%' || @EFFECT_MAN || '%'", DbDataType.NVarChar);
            sqlQueryParser.Sql("EFFECT_SIGN", " and a.EFFECT_SIGN like '%' || @EFFECT_SIGN || '%'", DbDataType.NVarChar);
            sqlQueryParser.Sql("ENTRUST_BANK", " and a.ENTRUST_BANK like '%' || @ENTRUST_BANK || '%'", DbDataType.NVarChar);
            sqlQueryParser.Sql("ENTRUST_BANK_ADDRESS", " and a.ENTRUST_BANK_ADDRESS like '%' || @ENTRUST_BANK_ADDRESS || '%'", DbDataType.NVarChar);
            sqlQueryParser.Sql("ENTRUST_BANK_POST", " and a.ENTRUST_BANK_POST like '%' || @ENTRUST_BANK_POST || '%'", DbDataType.NVarChar);
            sqlQueryParser.Sql("ENTRUST_PERIOD", " and a.ENTRUST_PERIOD like '%' || @ENTRUST_PERIOD || '%'", DbDataType.NVarChar);
            sqlQueryParser.Sql("ENTRUST_BANK_CONTRACT", " and a.ENTRUST_BANK_CONTRACT like '%' || @ENTRUST_BANK_CONTRACT || '%'", DbDataType.NVarChar);
            sqlQueryParser.Sql("ENTRUST_BANK_PHONE", " and a.ENTRUST_BANK_PHONE like '%' || @ENTRUST_BANK_PHONE || '%'", DbDataType.NVarChar);
            // Dates are passed as 'YYYY-MM-DD' strings. The start bound is inclusive from
            // midnight. The end bound adds one day and uses <, so for an end value of day D every
            // END_EFFECT_DATE time on D matches, while midnight of the next day does not.
            sqlQueryParser.Sql("START_EFFECT_DATE", " and a.START_EFFECT_DATE >= TO_DATE(@START_EFFECT_DATE,'YYYY-MM-DD')", DbDataType.NVarChar);
            sqlQueryParser.Sql("END_EFFECT_DATE", " and a.END_EFFECT_DATE < TO_DATE(@END_EFFECT_DATE,'YYYY-MM-DD')+1", DbDataType.NVarChar);
            sqlQueryParser.Sql("  ORDER BY A.LAST_UPDATED_DATE DESC ");
            if (isPageData)
            {
                return sqlQueryParser.QueryPage(dicData, tran);
            }
            else
            {
                IDictionary<string, object> dicResult = new Dictionary<string, object>();
                dicResult["DT_RESULT"] = sqlQueryParser.Query(dicData, tran);
                return dicResult;
            }
        }
        /// <summary>
        /// 增加专营店委托贷款设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddEntrustCredit(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 检查字段
            // These seven contact columns are optional for the caller but always receive a value.
            // Any that is missing or empty is set to string_null in dicParam itself, so this call
            // changes the caller's dictionary.
            string[] strColumn = new string[] {
                                    "ENTRUST_BANK_CONTRACT",
                                    "ENTRUST_BANK_PHONE",
                                    "COORDINATE_BANK",
                                    "COORDINATE_BANK_ADDRESS",
                                    "COORDINATE_BANK_CONTRACT",
                                    "COORDINATE_BANK_POST",
                                    "COORDINATE_BANK_PHONE"};
            // string_null is whatever the platform default encoding makes of the two fixed bytes,
            // so its exact text depends on the runtime and machine. UpdateEntrustCredit builds the
            // same value the same way.
            string string_null = Encoding.Default.GetString(new byte[] { 161, 161 });
            foreach (string colName in strColumn)
            {
                if (!dicParam.ContainsKey(colName) || string.IsNullOrEmpty(dicParam[colName]))
                    dicParam[colName] = string_null;
            }
            #endregion
            StringBuilder sqlBuilder = new StringBuilder();
            sqlBuilder.Append(@"INSERT INTO T_VE_DB_ENTRUST_CREDIT
                                  (PURCASH_TYPE_ID,
                                   ENTRUST_CREDIT_ID,
                                   DLR_ID,
                                   CAR_BRAND_CODE,
                                   ENTRUST_PERIOD,
                                   ENTRUST_NUMBER,
                                   EFFECT_MAN,
                                   START_EFFECT_DATE,
                                   END_EFFECT_DATE,
                                   EFFECT_SIGN,
                                   ENTRUST_BANK,
                                   ENTRUST_BANK_ADDRESS,
                                   ENTRUST_BANK_POST,
                                   ENTRUST_BANK_CONTRACT,
                                   ENTRUST_BANK_PHONE,
                                   COORDINATE_BANK,
                                   COORDINATE_BANK_ADDRESS,
                                   COORDINATE_BANK_CONTRACT,
                                   COORDINATE_BANK_POST,
                                   COORDINATE_BANK_PHONE,
                                   CREATOR,
                                   MODIFIER)
                                VALUES
                                  (@PURCASH_TYPE_ID /*采购资金类型ID*/,
                                   SYS_GUID() /*专营店委托贷款设置ID*/,
                                   @DLR_ID /*专营店ID*/,
                                   @CAR_BRAND_CODE /*车辆品牌编码*/,
                                   @ENTRUST_PERIOD /*委贷期数*/,
                                   @ENTRUST_NUMBER /*委贷编号*/,
                                   @EFFECT_MAN /*有效签收人*/,
                                   TO_DATE(@START_EFFECT_DATE, 'YYYY-MM-DD') /*有效起始日期*/,
                                   TO_DATE(@END_EFFECT_DATE, 'YYYY-MM-DD') /*有效终止日期*/,
                                   @EFFECT_SIGN /*有效签收章*/,
                                   @ENTRUST_BANK /*委贷银行名称*/,
                                   @ENTRUST_BANK_ADDRESS /*委贷银行地址*/,
                                   @ENTRUST_BANK_POST /*委贷邮编*/,
                                   @ENTRUST_BANK_CONTRACT /*委贷联系人*/,
                                   @ENTRUST_BANK_PHONE /*委贷联系电话*/,
                                   @COORDINATE_BANK /*协办行名称*/,
                                   @COORDINATE_BANK_ADDRESS /*协办行地址*/,
                                   @COORDINATE_BANK_CONTRACT /*协办行联系人*/,
                                   @COORDINATE_BANK_POST /*协办行邮编*/,
                                   @COORDINATE_BANK_PHONE /*协办行电话*/,
                                   @CREATOR /*创建人*/,
                                   @MODIFIER /*最后更新人员*/)
                                ");
            // strColumn is reused for the insert's bound keys. The row ID is generated by
            // SYS_GUID() and so is not listed, and IS_ENABLE and the token are left to table
            // defaults.
            strColumn = new string[] {
                                    "PURCASH_TYPE_ID",
                                    "DLR_ID",
                                    "CAR_BRAND_CODE",
                                    "ENTRUST_PERIOD",
                                    "ENTRUST_NUMBER",
                                    "EFFECT_MAN",
                                    "START_EFFECT_DATE",
                                    "END_EFFECT_DATE",
                                    "EFFECT_SIGN",
                                    "ENTRUST_BANK",
                                    "ENTRUST_BANK_ADDRESS",
                                    "ENTRUST_BANK_POST",
                                    "ENTRUST_BANK_CONTRACT",
                                    "ENTRUST_BANK_PHONE",
                                    "COORDINATE_BANK",
                                    "COORDINATE_BANK_ADDRESS",
                                    "COORDINATE_BANK_CONTRACT",
                                    "COORDINATE_BANK_POST",
                                    "COORDINATE_BANK_PHONE",
                                    "CREATOR",
                                    "MODIFIER"};
            // Zero rows from the single-row insert is raised as ConcurrencyException; success
            // returns an empty string.
            int result = SqlQueryParser.Update(sqlBuilder.ToString(), dicParam, tran, strColumn);
            if (result == 0)
                throw new ConcurrencyException();
            return string.Empty;
        }
        /// <summary>
        /// 更新专营店委托贷款设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string UpdateEntrustCredit(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 复制字段
            // An edit is done as retire-then-insert. The current row is read back and then updated
            // with its own stored values plus IS_ENABLE '0' and a new token, guarded by the
            // caller's token. AddEntrustCredit then inserts the edited values from dicParam as a
            // new row with a new ENTRUST_CREDIT_ID.
            string string_null = Encoding.Default.GetString(new byte[] { 161, 161 });
            IDictionary<string, string> queryDic = new Dictionary<string, string>();
            // MODIFIER, ENTRUST_CREDIT_ID and UPDATE_CONTROL_ID are read with the indexer, so all
            // three keys must be in dicParam. They are copied into queryDic, which drives both the
            // read and the retiring update.
            queryDic["MODIFIER"] = dicParam["MODIFIER"];
            queryDic["ENTRUST_CREDIT_ID"] = dicParam["ENTRUST_CREDIT_ID"];
            queryDic["UPDATE_CONTROL_ID"] = dicParam["UPDATE_CONTROL_ID"];
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            sqlQueryParser.Sql(@"
                    SELECT A.ENTRUST_NUMBER       as ENTRUST_NUMBER /*委贷编号*/,
                           A.EFFECT_MAN           as EFFECT_MAN /*有效签收人*/,
                           A.EFFECT_SIGN          as EFFECT_SIGN /*有效签收章*/,
                           A.ENTRUST_BANK         as ENTRUST_BANK /*委贷银行名称*/,
                           A.ENTRUST_BANK_ADDRESS as ENTRUST_BANK_ADDRESS /*委贷银行地址*/,
                           A.ENTRUST_BANK_POST    as ENTRUST_BANK_POST /*委贷邮编*/,
                           A.PURCASH_TYPE_ID      as PURCASH_TYPE_ID /*采购资金类型ID*/,
                           TO_CHAR(A.START_EFFECT_DATE,'YYYY-MM-DD')   as START_EFFECT_DATE /*有效起始日期*/,
                           TO_CHAR(A.END_EFFECT_DATE,'YYYY-MM-DD')     as END_EFFECT_DATE /*有效终止日期*/,      
       
                           ENTRUST_BANK_CONTRACT,
                           A.ENTRUST_BANK_PHONE,
                           A.COORDINATE_BANK,
                           A.COORDINATE_BANK_ADDRESS,
                           A.COORDINATE_BANK_CONTRACT,
                           A.COORDINATE_BANK_POST,
                           A.COORDINATE_BANK_PHONE,
                           A.ENTRUST_PERIOD
                      FROM T_VE_DB_ENTRUST_CREDIT A
                     WHERE 1 = 1
                    ");
            sqlQueryParser.Sql("ENTRUST_CREDIT_ID", " AND A.ENTRUST_CREDIT_ID = @ENTRUST_CREDIT_ID", DbDataType.NVarChar);
            List<string> listColumn = new List<string>();
            // The read uses only queryDic, so the values later written back are the stored ones,
            // not the caller's edits.
            DataTable resultDT = sqlQueryParser.Query(queryDic);
            if (resultDT != null && resultDT.Rows.Count > 0)
            {
                // Every column of the first row is copied into queryDic as text, and its name is
                // recorded in listColumn, so the UPDATE binds exactly the columns the SELECT
                // returned. Empty values, including database nulls (whose ToString is empty),
                // become string_null.
                foreach (DataColumn column in resultDT.Columns)
                {
                    listColumn.Add(column.ColumnName);
                    queryDic[column.ColumnName] = resultDT.Rows[0][column.ColumnName].ToString();
                    if (queryDic[column.ColumnName] == "")
                    {
                        queryDic[column.ColumnName] = string_null;
                    }
                }
                // The dates are passed through TO_DATE, so an empty one is replaced by the literal
                // "00001-01-01" instead of string_null. An empty PURCASH_TYPE_ID is replaced by
                // "1".
                if (queryDic["START_EFFECT_DATE"] == string_null)
                    queryDic["START_EFFECT_DATE"] = "00001-01-01";
                if (queryDic["END_EFFECT_DATE"] == string_null)
                    queryDic["END_EFFECT_DATE"] = "00001-01-01";
                if (queryDic["PURCASH_TYPE_ID"] == string_null)
                    queryDic["PURCASH_TYPE_ID"] = "1";
            }
            #endregion
            StringBuilder sbSql = new StringBuilder();
            // Every data column is set to the value just read. In effect the statement changes
            // only MODIFIER, LAST_UPDATED_DATE, IS_ENABLE and UPDATE_CONTROL_ID, apart from empty
            // stored values replaced by string_null or a fallback.
            sbSql.Append(@"UPDATE T_VE_DB_ENTRUST_CREDIT A
                               SET A.MODIFIER          = @MODIFIER /*最后更新人员*/,
                                   A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                                   A.IS_ENABLE         = '0' /*是否可用*/,
                                   A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/,

                                   A.ENTRUST_BANK_CONTRACT    = @ENTRUST_BANK_CONTRACT,
                                   A.ENTRUST_BANK_PHONE       = @ENTRUST_BANK_PHONE,
                                   A.COORDINATE_BANK          = @COORDINATE_BANK,
                                   A.COORDINATE_BANK_ADDRESS  = @COORDINATE_BANK_ADDRESS,
                                   A.COORDINATE_BANK_CONTRACT = @COORDINATE_BANK_CONTRACT,
                                   A.COORDINATE_BANK_POST     = @COORDINATE_BANK_POST,
                                   A.COORDINATE_BANK_PHONE    = @COORDINATE_BANK_PHONE,
                                   A.ENTRUST_PERIOD           = @ENTRUST_PERIOD,

                                   A.ENTRUST_NUMBER       = @ENTRUST_NUMBER /*委贷编号*/,
                                   A.EFFECT_MAN           = @EFFECT_MAN /*有效签收人*/,
                                   A.EFFECT_SIGN          = @EFFECT_SIGN /*有效签收章*/,
                                   A.ENTRUST_BANK         = @ENTRUST_BANK /*委贷银行名称*/,
                                   A.ENTRUST_BANK_ADDRESS = @ENTRUST_BANK_ADDRESS /*委贷银行地址*/,
                                   A.ENTRUST_BANK_POST    = @ENTRUST_BANK_POST /*委贷邮编*/,
                                   A.PURCASH_TYPE_ID      = @PURCASH_TYPE_ID /*采购资金类型ID*/,
                                   A.START_EFFECT_DATE    = TO_DATE(@START_EFFECT_DATE, 'YYYY-MM-DD') /*有效起始日期*/,
                                   A.END_EFFECT_DATE      = TO_DATE(@END_EFFECT_DATE, 'YYYY-MM-DD') /*有效终止日期*/

                             WHERE 1 = 1
                               AND A.ENTRUST_CREDIT_ID = @ENTRUST_CREDIT_ID
                               AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");

            listColumn.AddRange(new string[] {
                                //CAR_BRAND_CODE不能修改
                                "ENTRUST_CREDIT_ID",
                                "UPDATE_CONTROL_ID",
                                "MODIFIER" });
            // Zero rows means the caller's token is stale or the ID is unknown, and
            // ConcurrencyException stops the call before any insert.
            int result = SqlQueryParser.Update(sbSql.ToString(), queryDic, tran, listColumn.ToArray());
            if (result == 0)
                throw new ConcurrencyException();
            // The new row is built from the caller's dicParam, not from queryDic. AddEntrustCredit
            // fills empty contact fields with string_null and throws if its insert fails, so its
            // empty-string result is not needed here.
            AddEntrustCredit(tran, dicParam);
            return string.Empty;
        }
        #endregion 委托贷款设置

        #region 其他开票权限设置
        /// <summary>
        ///查询其他开票权限设置
        /// </summary>
        /// <param name="tran">数据库</param>
        /// <param name="dicData">套餐数据</param>
        /// <returns></returns>
        public IDictionary<string,object> QueryOthFlowOptionQuery(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The inner query joins names for account, other-sale type, item and employee. It is
            // wrapped as T so the caller's filters can refer to its output columns. FUN_AUTH codes
            // other than the three listed show the fallback label.
            string sbSql = @"SELECT A.CAR_BRAND_CODE,
               A.OTHINV_POPEDOM_ID AS OTHINV_POPEDOM_ID /*权限ID*/,
               A.INV_OTH_TYPE_ID AS INV_OTH_TYPE_ID /*单据类别ID*/,
               A.INV_OTH_ITEM_ID,
               A.FUN_AUTH AS FUN_AUTH /*功能权限*/,
               A.USER_ID AS USER_ID /*用户ID*/,
               A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID /*并发控制字段*/,
               A.IS_ENABLE,
               B.DLR_ACCOUNT_NAME, /*账户名称*/
               F.EMP_NAME AS USER_NAME,
               F.EMP_NAME,
               F.EMP_CODE,
               A.EMP_ID,
               DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_CN,
               DECODE(A.FUN_AUTH,
                      '1001',
                      '录入、导入',
                      '1002',
                      '业务审核',
                      '1003',
                      '业务复核',
                      '其他') AS FUN_NAME,
               C.OTHER_SALE_TYPE_CN AS TYPE_NAME,
       
               D.OTH_SALE_ITEM_NAME AS ITEM_NAME

          FROM T_VE_DB_OTHINV_POPEDOM A
          LEFT JOIN T_VE_DB_DLR_ACCOUNT B
            ON B.DLR_ACCOUNT_CODE = A.CAR_BRAND_CODE
           AND B.MODEL_NAME = 'VE'
           AND B.IS_ENABLE = '1'
          LEFT JOIN T_VE_DB_OTHER_SALE_TYPE C
            ON A.INV_OTH_TYPE_ID = C.OTHER_SALE_TYPE_ID
          LEFT JOIN T_VE_DB_OTHER_SALE_ITEM D
            ON A.INV_OTH_ITEM_ID = D.OTH_SALE_ITEM_ID
          LEFT JOIN T_MDM_ORG_ACCOUNT E
            ON A.USER_ID = E.LOGIN_ID
          LEFT JOIN T_MDM_ORG_EMPLOYEE F
            ON A.EMP_ID = F.EMP_ID
         WHERE 1 = 1
         ORDER BY A.LAST_UPDATED_DATE DESC";
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            sqlQueryParser.Sql(@"SELECT T.* FROM ("+ sbSql + ") T WHERE 1 = 1");
            sqlQueryParser.Condition("IS_ENABLE", " AND T.IS_ENABLE = @IS_ENABLE ", DbDataType.NVarChar);
            sqlQueryParser.Condition("FUN_AUTH", " AND T.FUN_AUTH = @FUN_AUTH", DbDataType.NVarChar);
            sqlQueryParser.Condition("INV_OTH_TYPE_ID", " AND T.INV_OTH_TYPE_ID = @INV_OTH_TYPE_ID", DbDataType.NVarChar);
            sqlQueryParser.Condition("INV_OTH_ITEM_ID", " AND T.INV_OTH_ITEM_ID = @INV_OTH_ITEM_ID", DbDataType.NVarChar);
            // USER_ID, EMP_ID and CAR_BRAND_CODE accept comma-separated lists, which become quoted
            // IN lists after single quotes are removed; "e1,e2" becomes T.EMP_ID IN ('e1','e2').
            if (dicData.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                sqlQueryParser.Sql(string.Format("AND T.USER_ID IN ('{0}')", dicData["USER_ID"].Replace("'", "").Replace(",", "','")));
            }
            if (dicData.ContainsKey("EMP_ID") && !string.IsNullOrEmpty(dicData["EMP_ID"]))
            {
                sqlQueryParser.Sql(string.Format("AND T.EMP_ID IN ('{0}')", dicData["EMP_ID"].Replace("'", "").Replace(",", "','")));
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                sqlQueryParser.Sql(string.Format("AND T.CAR_BRAND_CODE IN ('{0}')", dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")));
            }
            IDictionary<string, object> returnData = new Dictionary<string, object>();
            // Paging is chosen by the mere presence of StaticConstant.PAGE_NO. Without that key,
            // the whole result is returned under StaticConstant.DT_RESULT.
            if (dicData.ContainsKey(StaticConstant.PAGE_NO))
            {
                returnData = sqlQueryParser.QueryPage(dicData, null);
            }
            else
            {
                DataTable dt = sqlQueryParser.Query(dicData, null);
                returnData[StaticConstant.DT_RESULT] = dt;
            }
            return returnData;
        }

        /// <summary>
        /// 其他开票权限设置分页查询
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryOthFlowOptionQuery_Page(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Always paged. Unlike QueryOthFlowOptionQuery, it reads BBSUSER_ACCOUNT from
            // T_MDM_ORG_ACCOUNT and fills ITEM_NAME from the VE0227 lookup keyed by
            // INV_OTH_TYPE_ID, taking one match with ROWNUM = 1. USER_NAME and EMP_CODE come from
            // F_CYVATRA_GET_EMPID_BY_USERID and F_CYVATRA_GET_EMPNAME_BY_EMPID, as the aliases
            // stand.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            sqlQueryParser.Sql(@"        SELECT
                   A.CAR_BRAND_CODE,
                   T.BBSUSER_ACCOUNT,   /*用户名*/
                   A.OTHINV_POPEDOM_ID AS OTHINV_POPEDOM_ID /*权限ID*/,
                   A.INV_OTH_TYPE_ID AS INV_OTH_TYPE_ID /*单据类别ID*/,
                   A.FUN_AUTH AS FUN_AUTH /*功能权限*/,
                   A.USER_ID AS USER_ID /*用户ID*/,
                   A.EMP_ID AS EMP_ID /*员工编码*/,
                   A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID /*并发控制字段*/,
                   DECODE(A.FUN_AUTH,
                          '1001',
                          '录入、导入',
                          '1002',
                          '业务审核',
                          '1003',
                          '业务复核',
                          '其他') AS FUN_NAME,
                   (SELECT LV.LOOKUP_VALUE_NAME
                      FROM T_CYVATRA_LOOKUP_VALUE LV
                     WHERE LV.LOOKUP_TYPE_CODE = 'VE0227'
                       AND LV.LOOKUP_VALUE_CODE = A.INV_OTH_TYPE_ID
                       AND ROWNUM = 1) ITEM_NAME,
                   (SELECT N.CAR_BRAND_CN
                              FROM T_MDM_CAR_BRAND N
                             WHERE N.CAR_BRAND_CODE = A.CAR_BRAND_CODE) CAR_BRAND_CN, /*品牌名称*/
                   F_CYVATRA_GET_EMPID_BY_USERID(A.USER_ID) USER_NAME,
                   F_CYVATRA_GET_EMPNAME_BY_EMPID(A.EMP_ID) EMP_CODE,
                   A.IS_ENABLE,
                   DECODE(A.IS_ENABLE,'1','启用','禁用') IS_ENABLE_CN
              FROM T_VE_DB_OTHINV_POPEDOM A 
               LEFT JOIN T_MDM_ORG_ACCOUNT T 
                ON T.LOGIN_ID=A.USER_ID
                WHERE 1 = 1");
            // Each filter is added through Condition, keyed by its parameter name. IS_ENABLE,
            // EMP_ID, FUN_AUTH and INV_OTH_TYPE_ID are exact matches, and USER_NAME is a contains
            // match.
            sqlQueryParser.Condition("IS_ENABLE", " AND A.IS_ENABLE = @IS_ENABLE ", DbDataType.NVarChar);
            sqlQueryParser.Condition("EMP_ID", " AND A.EMP_ID = @EMP_ID ", DbDataType.NVarChar);
            sqlQueryParser.Condition("USER_NAME", " AND A.USER_NAME LIKE '%'|| @USER_NAME ||'%'", DbDataType.NVarChar);
            sqlQueryParser.Condition("FUN_AUTH", " AND A.FUN_AUTH = @FUN_AUTH", DbDataType.NVarChar);
            sqlQueryParser.Condition("INV_OTH_TYPE_ID", " AND A.INV_OTH_TYPE_ID = @INV_OTH_TYPE_ID", DbDataType.NVarChar);
            sqlQueryParser.Condition("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE IN (@CAR_BRAND_CODE)", DbDataType.NVarChar);
            return sqlQueryParser.QueryPage(dicData);
        }
        #endregion

        #region 其他销售项目
        /// <summary>
        ///查询其他销售项目
        /// </summary>
        /// <param name="dicData">套餐数据</param>
        /// <returns></returns>
        public DataTable QueryOthInvItem(IDictionary<string, string> dicData)
        {
            // ROWNUM is assigned as rows are fetched, with no ORDER BY, so ROWNO numbers rows in
            // the order the database returns them. All statuses are returned unless IS_ENABLE is
            // given. The code and name filters are contains matches, and the others are exact.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            sqlQueryParser.Sql(@"SELECT ROWNUM              AS ROWNO, /*行号*/
                               A.OTH_SALE_ITEM_ID   AS OTH_SALE_ITEM_ID /*其他销售项目ID*/,
                               A.OTHER_SALE_TYPE_ID AS OTHER_SALE_TYPE_ID /*其他销售类型ID*/,
                               A.OTH_SALE_ITEM_CODE AS OTH_SALE_ITEM_CODE /*其他销售类型编码*/,
                               A.OTH_SALE_ITEM_NAME AS OTH_SALE_ITEM_NAME /*其他销售类型名称*/,
                               A.CREATOR            AS CREATOR /*创建人*/,
                               A.CREATED_DATE       AS CREATED_DATE /*创建时间*/,
                               A.MODIFIER           AS MODIFIER /*最后更新人员*/,
                               A.LAST_UPDATED_DATE  AS LAST_UPDATED_DATE /*最后更新时间*/,
                               A.IS_ENABLE          AS IS_ENABLE /*是否可用*/,
                               A.SDP_USER_ID        AS SDP_USER_ID /*SDP用户ID*/,
                               A.SDP_ORG_ID         AS SDP_ORG_ID /*SDP组织ID*/,
                               A.UPDATE_CONTROL_ID  AS UPDATE_CONTROL_ID /*并发控制字段*/,
       
                               DECODE(A.IS_ENABLE,'1','启用','停用') AS IS_ENABLE_CN
                          FROM T_VE_DB_OTHER_SALE_ITEM A
                         WHERE 1 = 1");
            sqlQueryParser.Condition("OTH_SALE_ITEM_ID", " and A.OTH_SALE_ITEM_ID = @OTH_SALE_ITEM_ID", DbDataType.NVarChar);
            sqlQueryParser.Condition("OTHER_SALE_TYPE_ID", " and A.OTHER_SALE_TYPE_ID = @OTHER_SALE_TYPE_ID", DbDataType.NVarChar);
            sqlQueryParser.Condition("IS_ENABLE", " and A.IS_ENABLE = @IS_ENABLE", DbDataType.NVarChar);
            sqlQueryParser.Condition("OTH_SALE_ITEM_CODE", " and A.OTH_SALE_ITEM_CODE like '%' || @OTH_SALE_ITEM_CODE || '%'", DbDataType.NVarChar);
            sqlQueryParser.Condition("OTH_SALE_ITEM_NAME", " and A.OTH_SALE_ITEM_NAME like '%' || @OTH_SALE_ITEM_NAME || '%'", DbDataType.NVarChar);
            DataTable returnData = sqlQueryParser.Query(dicData);
            return returnData;
        }

        /// <summary>
        /// 新增其他销售项目
        /// </summary>
        /// <param name="tran">库事物</param>
        /// <param name="dicData">传入参数</param>
        /// <returns>错误信息</returns>
        public string AddOthInvItem(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Operator, code, name and type are required. A missing or empty IS_ENABLE defaults to
            // "1", written into dicData so the insert binds it.
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new Exception("操作人不能为空");
            }
            if (!dicData.ContainsKey("OTH_SALE_ITEM_CODE") || string.IsNullOrEmpty(dicData["OTH_SALE_ITEM_CODE"]))
            {
                throw new Exception("编码为空");
            }
            if (!dicData.ContainsKey("OTH_SALE_ITEM_NAME") || string.IsNullOrEmpty(dicData["OTH_SALE_ITEM_NAME"]))
            {
                throw new Exception("名称为空");
            }
            if (!dicData.ContainsKey("OTHER_SALE_TYPE_ID") || string.IsNullOrEmpty(dicData["OTHER_SALE_TYPE_ID"]))
            {
                throw new Exception("其它销售类型ID为空");
            }
            if (!dicData.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                dicData["IS_ENABLE"] = "1";
            }
            
            //验证名称编号是否重复
            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic["OTH_SALE_ITEM_CODE"] = dicData["OTH_SALE_ITEM_CODE"];
            dic["OTH_SALE_ITEM_NAME"] = dicData["OTH_SALE_ITEM_NAME"];
            dic["OTHER_SALE_TYPE_ID"] = dicData["OTHER_SALE_TYPE_ID"];

            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            sqlQueryParser.Sql(@"SELECT A.OTHER_SALE_TYPE_ID AS OTHER_SALE_TYPE_ID /*其他销售类型ID*/,
                               A.OTH_SALE_ITEM_CODE AS OTH_SALE_ITEM_CODE /*其他销售类型编码*/,
                               A.OTH_SALE_ITEM_NAME AS OTH_SALE_ITEM_NAME /*其他销售类型名称*/
                          FROM T_VE_DB_OTHER_SALE_ITEM A
                         WHERE 1 = 1");
            // The duplicate search is scoped to one other-sale type and matches rows whose code or
            // name equals the new one. The opening parenthesis sits in the code fragment and the
            // closing one in the name fragment, so these two conditions must stay together and in
            // this order. The checks above guarantee both keys are non-empty.
            sqlQueryParser.Condition("OTHER_SALE_TYPE_ID", "AND A.OTHER_SALE_TYPE_ID = @OTHER_SALE_TYPE_ID", DbDataType.NVarChar);
            sqlQueryParser.Condition("OTH_SALE_ITEM_CODE", "AND (A.OTH_SALE_ITEM_CODE = @OTH_SALE_ITEM_CODE", DbDataType.NVarChar);
            sqlQueryParser.Condition("OTH_SALE_ITEM_NAME", "OR A.OTH_SALE_ITEM_NAME = @OTH_SALE_ITEM_NAME)", DbDataType.NVarChar);
            DataTable returnData = sqlQueryParser.Query(dic);
            if (returnData != null && returnData.Rows.Count > 0)
            {
                // Only the first returned row is examined, name first. Example: if that row has
                // the same name, the name message is thrown even when the code also matches; if it
                // shares only the code, the code message is thrown. The user-facing text travels
                // as InnerException under the fixed outer message "BUSINESSERROR".
                if (returnData.Rows[0]["OTH_SALE_ITEM_NAME"].ToString() == dic["OTH_SALE_ITEM_NAME"])
                    throw new Exception("BUSINESSERROR", new Exception("其他销售项目名称已存在，请重新输入！"));
                if (returnData.Rows[0]["OTH_SALE_ITEM_CODE"].ToString()== dic["OTH_SALE_ITEM_CODE"])
                    throw new Exception("BUSINESSERROR", new Exception("其他销售项目编码已存在，请重新输入！"));
            }
            // The ID is generated by SYS_GUID(), and CREATOR and MODIFIER both come from USER_ID.
            string sqlText = @" INSERT INTO T_VE_DB_OTHER_SALE_ITEM
                              (OTH_SALE_ITEM_ID,
                               OTHER_SALE_TYPE_ID,
                               OTH_SALE_ITEM_CODE,
                               OTH_SALE_ITEM_NAME,
                               CREATOR,
                               MODIFIER,
                               IS_ENABLE)
                            VALUES
                              (SYS_GUID() /*其他销售项目ID*/,
                               @OTHER_SALE_TYPE_ID /*其他销售类型ID*/,
                               @OTH_SALE_ITEM_CODE /*其他销售类型编码*/,
                               @OTH_SALE_ITEM_NAME /*其他销售类型名称*/,
                               @USER_ID /*创建人*/,
                               @USER_ID /*最后更新人员*/,
                               @IS_ENABLE /*是否可用*/)
                            ";

            int result = SqlQueryParser.Update(
                sqlText,
                dicData,
                tran,
                new string[] { "OTH_SALE_ITEM_CODE", "OTH_SALE_ITEM_NAME", "USER_ID", "IS_ENABLE", "OTHER_SALE_TYPE_ID" });
            // A zero count from the insert raises a plain Exception; success returns an empty
            // string.
            if (result<=0)
            {
                throw new Exception("新增失败");
            }
            return "";
        }

        /// <summary>
        /// 修改其他销售项目
        /// </summary>
        /// <param name="tran">库事物</param>
        /// <param name="dicData">传入参数</param>
        /// <returns>错误信息</returns>
        public string AlterOthInvItem(DbTransaction tran, IDictionary<string, string> dicData)
        {

            // Requires operator, code, name, ID and token. IS_ENABLE defaults to "1" in dicData
            // when missing or empty, so omitting it re-enables a disabled item.
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new Exception("操作人不能为空");
            }
            if (!dicData.ContainsKey("OTH_SALE_ITEM_CODE") || string.IsNullOrEmpty(dicData["OTH_SALE_ITEM_CODE"]))
            {
                throw new Exception("编码为空");
            }
            if (!dicData.ContainsKey("OTH_SALE_ITEM_NAME") || string.IsNullOrEmpty(dicData["OTH_SALE_ITEM_NAME"]))
            {
                throw new Exception("名称为空");
            }
            if (!dicData.ContainsKey("OTH_SALE_ITEM_ID") || string.IsNullOrEmpty(dicData["OTH_SALE_ITEM_ID"]))
            {
                throw new Exception("ID为空");
            }
            if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
            {
                throw new Exception("控制并发ID为空");
            }
            if (!dicData.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicData["IS_ENABLE"]))
            {
                dicData["IS_ENABLE"] = "1";
            }


            // The row is matched by ID and the caller's token, and SYS_GUID() replaces the token,
            // so a second save with the old token matches nothing.
            string sqlText = @" UPDATE T_VE_DB_OTHER_SALE_ITEM A
                       SET A.OTH_SALE_ITEM_CODE = @OTH_SALE_ITEM_CODE /*其他销售类型编码*/,
                           A.OTH_SALE_ITEM_NAME = @OTH_SALE_ITEM_NAME /*其他销售类型名称*/,
                           A.MODIFIER           = @USER_ID /*最后更新人员*/,
                           A.LAST_UPDATED_DATE  = SYSDATE /*最后更新时间*/,
                           A.UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/,
                           A.IS_ENABLE          = @IS_ENABLE /*是否可用*/
                     WHERE 1 = 1
                       AND A.OTH_SALE_ITEM_ID = @OTH_SALE_ITEM_ID
                       AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                            ";

            int result = SqlQueryParser.Update(
                sqlText,
                dicData,
                tran,
                new string[] { "OTH_SALE_ITEM_CODE", "OTH_SALE_ITEM_NAME", "USER_ID", "IS_ENABLE", "OTH_SALE_ITEM_ID", "UPDATE_CONTROL_ID" });
            // A stale token or unknown ID surfaces as an Exception with the outer message
            // "BUSINESSERROR" and the concurrency text as its inner exception.
            if (result <= 0)
            {
                throw new Exception("BUSINESSERROR", new Exception("并发操作！"));
            }

            return "";
        }
        #endregion

        #region 开票权限设置--新建、修改、启用和禁用
        /// <summary>
        /// 保存开票权限设置
        /// </summary>
        /// <param name="tran">数据</param>
        /// <param name="dicParam">参数</param>
        /// <returns>返回受影响行数</returns>
        public int SaveFlowOption(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Saves one invoicing-permission row by insert or update and returns the changed-row
            // count, which is 1 whenever the method returns normally. A missing transaction is
            // reported as ConcurrencyException.
            SqlQueryParser sqlQj = new SqlQueryParser();
            int result = 0;

            if (tran == null)
            {
                throw new ConcurrencyException("事物不能为空");
            }
            //查询是否具有相同的记录，及数据ID
            if (!dicParam.ContainsKey("OTHINV_POPEDOM_ID") || string.IsNullOrEmpty(dicParam["OTHINV_POPEDOM_ID"]))
            {
                sqlQj.Sql(@" SELECT OTHINV_POPEDOM_ID,UPDATE_CONTROL_ID FROM T_VE_DB_OTHINV_POPEDOM P WHERE 1=1");
                sqlQj.Sql("CAR_BRAND_CODE", " AND CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);
                sqlQj.Sql("EMP_ID", " AND EMP_ID=@EMP_ID", DbDataType.NVarChar);
                sqlQj.Sql("FUN_AUTH", " AND FUN_AUTH=@FUN_AUTH", DbDataType.NVarChar);
                sqlQj.Sql("INV_OTH_TYPE_ID", " AND INV_OTH_TYPE_ID=@INV_OTH_TYPE_ID", DbDataType.NVarChar);                
                sqlQj.Sql("INV_OTH_ITEM_ID", " AND INV_OTH_ITEM_ID=@INV_OTH_ITEM_ID", DbDataType.NVarChar);
                DataTable dt = sqlQj.Query(dicParam, tran);
                if (dt != null && dt.Rows.Count > 0)
                {
                    dicParam["OTHINV_POPEDOM_ID"] = dt.Rows[0]["OTHINV_POPEDOM_ID"].ToString();
                    dicParam["UPDATE_CONTROL_ID"] = dt.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                }
            }
            // This second test sees any ID found above, so a match leads to the update branch.
            // Only when no row exists is a new one inserted.
            if (!dicParam.ContainsKey("OTHINV_POPEDOM_ID") || string.IsNullOrEmpty(dicParam["OTHINV_POPEDOM_ID"]))
            {
                // 不存在相同记录时新增
                string sqlText = @"INSERT INTO T_VE_DB_OTHINV_POPEDOM
                  (OTHINV_POPEDOM_ID,
                   FUN_AUTH,
                   USER_ID,
                   EMP_ID,
                   CREATOR,
                   CREATED_DATE,
                   MODIFIER,
                   LAST_UPDATED_DATE,
                   IS_ENABLE,
                   SDP_USER_ID,
                   SDP_ORG_ID,
                   INV_OTH_TYPE_ID,
                   INV_OTH_ITEM_ID,
                   CAR_BRAND_CODE,
                   UPDATE_CONTROL_ID)
                VALUES
                  (SYS_GUID(),
                   @FUN_AUTH,
                   (SELECT P.LOGIN_ID
                      FROM T_MDM_ORG_ACCOUNT P
                     WHERE P.IS_ENABLE = '1'
                       AND P.EMP_ID = @EMP_ID),
                   @EMP_ID,
                   @USER_ID,
                   SYSTIMESTAMP,
                   @USER_ID,
                   SYSTIMESTAMP,
                   @IS_ENABLE,
                   NVL(SYS_CONTEXT('SDP_CONTEXT', 'USERID'), '88888'),
                   NVL(SYS_CONTEXT('SDP_CONTEXT', 'ORGID'), '2'),
                   @INV_OTH_TYPE_ID,
                   @INV_OTH_ITEM_ID,
                   @CAR_BRAND_CODE,
                   SYS_GUID())";
                // The USER_ID column is filled from the enabled login of EMP_ID in
                // T_MDM_ORG_ACCOUNT. The USER_ID key of dicParam is the operator, written to
                // CREATOR and MODIFIER, so the column and the key share a name but hold different
                // values. If the employee has no enabled login, the column is null.
                result = SqlQueryParser.Update(
                    sqlText,
                    dicParam,
                    tran,
                    new string[] {
                        "FUN_AUTH",
                        "USER_ID",
                        "INV_OTH_TYPE_ID",
                        "INV_OTH_ITEM_ID",
                        "CAR_BRAND_CODE",
                        "EMP_ID",
                        "IS_ENABLE" });
                // Anything but exactly one inserted row raises ConcurrencyException with the
                // message asking to check the user name.
                if (result != 1)
                {
                    throw new ConcurrencyException("请检查输入的用户名是否可用！");
                }
            }
            else
            {
                //更新已有记录
                string sql_Del = @"UPDATE T_VE_DB_OTHINV_POPEDOM A
                   SET A.Car_Brand_Code    = @CAR_BRAND_CODE,
                       A.FUN_AUTH          = @FUN_AUTH,
                       A.INV_OTH_TYPE_ID   = @INV_OTH_TYPE_ID,
                       A.INV_OTH_ITEM_ID   = @INV_OTH_ITEM_ID,
                       A.MODIFIER          = @USER_ID,
                       A.UPDATE_CONTROL_ID = SYS_GUID(),
                       A.IS_ENABLE         = @IS_ENABLE,
                       A.LAST_UPDATED_DATE = SYSDATE,
                       A.EMP_ID            = @EMP_ID,
                       A.USER_ID          =
                       (SELECT P.LOGIN_ID
                          FROM T_MDM_ORG_ACCOUNT P
                         WHERE P.IS_ENABLE = '1'
                           AND P.EMP_ID = @EMP_ID)

                 WHERE 1 = 1
                   AND A.OTHINV_POPEDOM_ID = @OTHINV_POPEDOM_ID
                   AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";

                // The update sets every editable column and refreshes the USER_ID column from the
                // employee's enabled login, as the insert does. It needs the caller's token or the
                // one looked up above. The new SYS_GUID() token makes any other holder of the old
                // one fail.
                result = SqlQueryParser.Update(sql_Del, dicParam, tran,
                     new string[] {
                        "CAR_BRAND_CODE",
                        "INV_OTH_ITEM_ID",
                        "FUN_AUTH",
                        "INV_OTH_TYPE_ID",
                        "USER_ID",
                        "EMP_ID",
                        "OTHINV_POPEDOM_ID",
                        "UPDATE_CONTROL_ID",
                        "IS_ENABLE" });

                // The same exactly-one rule as the insert applies, so a stale token also gets the
                // user-name message.
                if (result != 1)
                {
                    throw new ConcurrencyException("请检查输入的用户名是否可用！");
                }
            }
            return result;
        }
        #endregion

        #region 工作或休息时间设置

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryWorkOrHoliDaySet(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Work and holiday dates live in fi.T_FI_LOOKUP_VALUE under LOOKUP_TYPE_CODE
            // 'ICBCBILL'. The value name holds the date, and the value code is the state text
            // joined to a GUID, as AddWorkOrHoliDaySet writes it. STATE and STATE_CN are derived
            // by searching the code for 'ISHOLIDAY'; other rows in the set count as workdays.
            SqlQueryParser squery = new SqlQueryParser();
            squery.Sql(@"SELECT ROWNUM,
       TO_CHAR(TO_DATE(LOOKUP_VALUE_NAME,'YYYY-MM-DD'),'YYYY-MM-DD') AS SETDATE,
       CASE WHEN A.LOOKUP_VALUE_CODE LIKE '%ISHOLIDAY%' THEN '假期' ELSE '工作日' END AS STATE_CN,
       CASE WHEN A.LOOKUP_VALUE_CODE LIKE '%ISHOLIDAY%' THEN 'ISHOLIDAY' ELSE 'ISWORKDAY' END AS STATE,
       UPDATE_CONTROL_ID
       FROM fi.T_FI_LOOKUP_VALUE A
 WHERE 1 = 1 AND A.IS_ENABLE='1' AND LOOKUP_TYPE_CODE = 'ICBCBILL' 
 AND (A.LOOKUP_VALUE_CODE LIKE '%ISWORKDAY%' OR A.LOOKUP_VALUE_CODE LIKE '%ISHOLIDAY%')");
            if (dicData.ContainsKey("DATESTATE") && !string.IsNullOrEmpty(dicData["DATESTATE"]))
            {
                // DATESTATE is a contains match on the code, so "ISHOLIDAY" keeps holidays and
                // "ISWORKDAY" keeps workdays.
                squery.Sql("DATESTATE", " and a.LOOKUP_VALUE_CODE like '%' || @DATESTATE || '%'", DbDataType.NVarChar);
            }
            if (dicData.ContainsKey("SETDATE") && !string.IsNullOrEmpty(dicData["SETDATE"]))
            {
                // The range filters parse both the stored name and the parameter with 'YYYYMMDD'
                // and are inclusive at both ends. SETDATE is the lower bound and SETDATE_END the
                // upper bound.
                squery.Sql("SETDATE", " and TO_DATE(a.LOOKUP_VALUE_NAME, 'YYYYMMDD')>=TO_DATE(@SETDATE, 'YYYYMMDD')", DbDataType.NVarChar);
            }
            if (dicData.ContainsKey("SETDATE_END") && !string.IsNullOrEmpty(dicData["SETDATE_END"]))
            {
                squery.Sql("SETDATE_END", " and TO_DATE(a.LOOKUP_VALUE_NAME, 'YYYYMMDD')<=TO_DATE(@SETDATE_END, 'YYYYMMDD')", DbDataType.NVarChar);
            }
            if (dicData.ContainsKey("UPDATE_CONTROL_ID") && !string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
            {
                squery.Sql("UPDATE_CONTROL_ID", " and a.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", DbDataType.NVarChar);
            }
            return squery.Query(dicData, tran);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryWorkOrHoliDaySetCount(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Covers the same row set as QueryWorkOrHoliDaySet, but SETDATE must equal the stored
            // name exactly as text, and STATE returns the raw code, GUID included. A date written
            // with different separators from the stored string matches nothing.
            SqlQueryParser squery = new SqlQueryParser();
            squery.Sql(@"SELECT ROWNUM,
       TO_CHAR(TO_DATE(LOOKUP_VALUE_NAME,'YYYY-MM-DD'),'YYYY-MM-DD') AS SETDATE,
       LOOKUP_VALUE_CODE AS STATE,
       UPDATE_CONTROL_ID
       FROM fi.T_FI_LOOKUP_VALUE A
 WHERE 1 = 1 AND A.IS_ENABLE='1' AND LOOKUP_TYPE_CODE = 'ICBCBILL' 
 AND (A.LOOKUP_VALUE_CODE LIKE '%ISWORKDAY%' OR A.LOOKUP_VALUE_CODE LIKE '%ISHOLIDAY%')");
            squery.Sql("DATESTATE", " and a.LOOKUP_VALUE_CODE like '%' || @DATESTATE || '%'", DbDataType.NVarChar);
            squery.Sql("SETDATE", " and a.LOOKUP_VALUE_NAME=@SETDATE", DbDataType.NVarChar);
            squery.Sql("UPDATE_CONTROL_ID", " and a.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", DbDataType.NVarChar);
            return squery.Query(dicData, tran);
        }

        /// <summary>
        /// 新增数据
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int AddWorkOrHoliDaySet(DbTransaction tran, IDictionary<string, string> dicParam) 
        {
            // The code is built in SQL as DATESTATE followed by a SYS_GUID() value, which keeps
            // codes unique even when a date is stored twice. The date string goes into
            // LOOKUP_VALUE_NAME as given. The count is returned without being tested.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@"INSERT INTO T_FI_LOOKUP_VALUE
                                  (LOOKUP_TYPE_CODE,
                                   LOOKUP_VALUE_CODE,
                                   LOOKUP_VALUE_NAME,
                                   ATTRIBUTE1,
                                   ATTRIBUTE2,
                                   ATTRIBUTE3,
                                   CREATOR,
                                   MODIFIER,
                                   UPDATE_CONTROL_ID,
                                   IS_ENABLE
                                   )
                                VALUES
                                  ('ICBCBILL' ,
                                   @DATESTATE||SYS_GUID(),
                                   @SETDATE,
                                   '工作或休息日设置',
                                   '工作或休息日设置',
                                   '',
                                   @USER_ID,
                                   @USER_ID,
                                   SYS_GUID(),
                                  '1'
                                   )");

            int result = SqlQueryParser.Update(sbSql.ToString(),
                                               dicParam, tran, new string[]{
                                                   "DATESTATE",
                                                   "SETDATE",
                                                   "USER_ID"});
            return result;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateWorkOrHoliDaySet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            StringBuilder sbSql = new StringBuilder();
            // Rows are matched by token and lookup type only, not by any ID. The code is rebuilt
            // from DATESTATE with a new GUID, so the same call can move a date between workday and
            // holiday. A stale token returns 0 rather than throwing.
            sbSql.Append(@"UPDATE T_FI_LOOKUP_VALUE V SET 
                            V.LOOKUP_VALUE_NAME=@SETDATE,
                            V.UPDATE_CONTROL_ID=SYS_GUID(),
                            V.MODIFIER=@USER_ID,
                            V.LOOKUP_VALUE_CODE=@DATESTATE||SYS_GUID()
                            where 1=1 AND V.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
                            AND V.LOOKUP_TYPE_CODE='ICBCBILL' ");
            int result = SqlQueryParser.Update(sbSql.ToString(),
                                      dicParam, tran, new string[]{
                                        "DATESTATE",
                                        "SETDATE",
                                        "USER_ID",
                                        "UPDATE_CONTROL_ID"});
            return result;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int DeleteWorkOrHoliDaySet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            StringBuilder sb = new StringBuilder();
            // An empty dictionary returns 0 without touching the database.
            if (dicParam.Keys.Count == 0)
            { return 0; }
            else 
            {
                List<string> list = new List<string>();
                sb.Append(@"DELETE T_FI_LOOKUP_VALUE  
                             where 1=1
                            AND LOOKUP_TYPE_CODE='ICBCBILL' ");
                // DATESTATE narrows the delete by a contains match on the code, and
                // UPDATE_CONTROL_ID by exact token; each adds its key to the bound list. With
                // neither key, only the lookup-type condition remains, and every 'ICBCBILL' row
                // matches.
                if (dicParam.ContainsKey("DATESTATE"))
                {
                    sb.Append("  AND LOOKUP_VALUE_CODE LIKE  '%' || @DATESTATE || '%'");
                    list.Add("DATESTATE");
                }
                if (dicParam.ContainsKey("UPDATE_CONTROL_ID"))
                {
                    sb.Append("  AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                    list.Add("UPDATE_CONTROL_ID");
                }
                // Returns the number of rows deleted.
                int result = SqlQueryParser.Update(sb.ToString(), dicParam, tran, list.ToArray());
                return result;
            }
        }
        #endregion

        #region 保存专营店长库存天数
        public int SaveDlrLongStoreDay(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // UPDATE_CONTROL_ID must be present, because it is read with the indexer before any
            // check. An empty value means no row is stored yet for the brand, so the key is
            // removed from dicParam and a row is inserted. Any other value updates the stored row
            // for that brand, guarded by the token.
            int result;
            //保存长库存天数和长库存二次折价JSON串
            StringBuilder strSql = new StringBuilder();
            if (dicParam["UPDATE_CONTROL_ID"].ToString() == "")
            {
                dicParam.Remove("UPDATE_CONTROL_ID");
                // The setting row carries the fixed code 'SYS_VE_PV_00100', DLR_ID 'HOST' and
                // module 'VE'. The day count goes to PARAMETER_VALUE and LONGSTORESECONDES to
                // ATTRIBUTE1, which are the columns QueryDlrLongStoreDay reads back.
                strSql.Append(@"INSERT INTO T_CYVATRA_SYS_INFO
                                  (SYS_INFO_ID,
                                   PARAMETER_CODE,
                                   DLR_ID,
                                   BUSINESS_MODLE,
                                   PARAMETER_NAME,
                                   PARAMETER_VALUE,
                                   ATTRIBUTE1,
                                   CAR_BRAND_CODE,
                                   CREATOR,
                                   MODIFIER,
                                   UPDATE_CONTROL_ID,
                                   IS_ENABLE
                                   )
                                VALUES
                                  (SYS_GUID(),
                                   'SYS_VE_PV_00100',
                                   'HOST',
                                   'VE',
                                   '专营店长库存天数',
                                   @LONGSTOREDAYS ,
                                   @LONGSTORESECONDES,
                                   @CAR_BRAND_CODE,
                                   @USER_ID,
                                   @USER_ID,
                                   SYS_GUID(),
                                  '1'
                                   )");
                string[] strCol = new string[] {
                                        "LONGSTOREDAYS",
                                        "LONGSTORESECONDES",
                                        "USER_ID",
                                        "CAR_BRAND_CODE"};
                // The insert count is returned without being tested.
                result = SqlQueryParser.Update(strSql.ToString(),
                                                   dicParam, tran, strCol); 
            }
            else 
            {
                // The row is matched by token, parameter code and brand, and SYS_GUID() gives it a
                // new token, so a later save needs the value read after this one. Zero rows
                // becomes ConcurrencyException.
                strSql.Append(@"UPDATE CYVATRA.T_CYVATRA_SYS_INFO SI SET 
                            SI.PARAMETER_VALUE=@LONGSTOREDAYS,
                            SI.ATTRIBUTE1=@LONGSTORESECONDES,
                            SI.UPDATE_CONTROL_ID=SYS_GUID(),
                            SI.MODIFIER=@USER_ID
                            
                            where 1=1 AND SI.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
                            AND SI.PARAMETER_CODE = 'SYS_VE_PV_00100' 
                            AND SI.CAR_BRAND_CODE =@CAR_BRAND_CODE");
                string[] strCol = new string[] {
                                        "LONGSTOREDAYS",
                                        "LONGSTORESECONDES",
                                        "USER_ID",
                                        "UPDATE_CONTROL_ID",
                                        "CAR_BRAND_CODE"};
                result = SqlQueryParser.Update(strSql.ToString(),
                                      dicParam, tran, strCol.ToArray());
                if (result <= 0)
                {
                    throw new ConcurrencyException();
                }
            }
             return result;
        }
        #endregion

        #region 查询专营店长库存天数
        public DataTable QueryDlrLongStoreDay(IDictionary<string, string> dicData)
        {
            // Lists brand codes '1', '2' and '4' from T_MDM_CAR_BRAND with their stored long-stock
            // setting, if any. The setting is left-joined on brand and parameter code, so a brand
            // with no saved row still appears once, with null days, value and token. A brand with
            // several saved rows for the code appears once per row.
            SqlQueryParser squery = new SqlQueryParser();
            squery.Sql(@"select cb.car_brand_cn,cb.CAR_BRAND_CODE,
       si.PARAMETER_VALUE LONGSTOREDAYS,
       si.ATTRIBUTE1 LONGSTORESECONDES,
       SI.UPDATE_CONTROL_ID
  from T_MDM_CAR_BRAND CB
  left join CYVATRA.T_CYVATRA_SYS_INFO SI ON SI.CAR_BRAND_CODE = CB.CAR_BRAND_CODE and si.PARAMETER_CODE = 'SYS_VE_PV_00100'
 where CB.car_brand_code in ('1', '2', '4')
      
      ");
            return squery.Query(dicData,null);
        }
        #endregion
    }
}
