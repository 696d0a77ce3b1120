/*
 * Reads and writes big-customer policy data in an Oracle database: basic policies
 * (T_VE_DB_BC_BASIC_POLICY), dealer policy applications (T_VE_BU_BC_DLR_POLICY) and their detail
 * lines (T_VE_BU_BC_DLR_POLICY_D). Queries start from fixed SQL ending in WHERE 1 = 1 and add AND
 * fragments through SqlQueryParser, so every filter can be chained the same way. Writes pass SQL,
 * the caller's dictionary, a transaction and the list of keys to bind to SqlQueryParser.Update.
 * Most updates match on the row id plus the current UPDATE_CONTROL_ID, set a new SYS_GUID() there,
 * and throw ConcurrencyException when no row changed. A caller must therefore read a row's control
 * id first and then send it back on the write.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using EVRILIO.Tools;
using System.Data;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.BigCustomer
{
    /// <summary>
	///BigCustomerPolicyService
	/// </summary>
    public class DBCPolicy
    {
        /// <summary>
        /// Returns basic policies joined to the last modifier's employee name and to the car
        /// configuration view; both joins are LEFT JOINs, so a policy with no matching employee or
        /// configuration is still returned, with nulls in those columns.
        /// </summary>
        public DataTable QueryBasicPolicy(IDictionary<string, string> dicParam)
        {
            // Each call builds its own parser, so filters added here never carry over to another
            // query.
            SqlQueryParser parser = new SqlQueryParser();
            // The base statement ends in WHERE 1 = 1 so that each later fragment can begin with
            // AND, whichever filters are present.
            parser.Sql(@"SELECT B.BASIC_POLICY_ID, /*基础政策ID*/
       B.BASIC_POLICY_CODE, /*基础政策编码*/
       B.BASIC_POLICY_TYPE, /*基础政策类别 基础政策类别值列表VE0192：基础优惠政策1;额外补贴2;提交车业绩3;其他10*/
       B.BASIC_POLICY_CONTENT, /*基础政策内容*/
       B.BASIC_POLICY_DEFAULT_VALUE, /*基础政策默认值*/
       B.BASIC_POLICY_STATUS, /*基础政策状态 基础政策状态VE0193：启用1;冻结2*/
       B.IS_BY_CAR_CONFIG, /*是否区分车型配置 是否区分车型配置  1区分 0不区分*/
       B.CAR_CONFIG_ID,
       C.SMALL_CAR_TYPE_CODE,
       C.CAR_SERIES_CN,
C.CAR_CONFIG_CODE,
       B.BASIC_POLICY_DESCRIPTION, /*基础政策描述*/
       B.CREATOR, /*创建人*/
       B.CREATED_DATE, /*创建时间*/
       B.MODIFIER, /*最后更新人员*/
       EMP.EMP_NAME,
       B.LAST_UPDATED_DATE, /*最后更新时间*/
       B.IS_ENABLE, /*是否可用*/
       B.UPDATE_CONTROL_ID /*并发控制字段*/
  FROM T_VE_DB_BC_BASIC_POLICY B
  LEFT JOIN T_MDM_ORG_EMPLOYEE EMP ON EMP.EMP_ID = B.MODIFIER
  LEFT JOIN V_VE_BASE_CARTYPECONFIG C ON C.CAR_CONFIG_ID=B.CAR_CONFIG_ID
 WHERE 1 = 1
                        ");

            // Each keyed call pairs a dictionary key with an AND fragment that uses a parameter of
            // the same name, so the key and the @name must stay spelled alike.
            parser.Sql("BASIC_POLICY_ID", "AND BASIC_POLICY_ID = @BASIC_POLICY_ID/*基础政策ID*/", DbDataType.VarChar);
            parser.Sql("BASIC_POLICY_CODE", "AND BASIC_POLICY_CODE = @BASIC_POLICY_CODE/*基础政策编码*/", DbDataType.VarChar);
            parser.Sql("BASIC_POLICY_TYPE", "AND BASIC_POLICY_TYPE = @BASIC_POLICY_TYPE/*基础政策类别 基础政策类别值列表VE0192：基础优惠政策1;额外补贴2;提交车业绩3;其他10*/", DbDataType.VarChar);
            // Content is matched with LIKE through the parser's Like call, while the other columns
            // here use exact equality.
            parser.Like("BASIC_POLICY_CONTENT", "AND BASIC_POLICY_CONTENT LIKE @BASIC_POLICY_CONTENT/*基础政策内容*/");
            parser.Sql("BASIC_POLICY_DEFAULT_VALUE", "AND BASIC_POLICY_DEFAULT_VALUE = @BASIC_POLICY_DEFAULT_VALUE/*基础政策默认值*/", DbDataType.VarChar);
            parser.Sql("BASIC_POLICY_STATUS", "AND BASIC_POLICY_STATUS = @BASIC_POLICY_STATUS/*基础政策状态 基础政策状态VE0193：启用1;冻结2*/", DbDataType.VarChar);
            parser.Sql("IS_BY_CAR_CONFIG", "AND IS_BY_CAR_CONFIG = @IS_BY_CAR_CONFIG/*是否区分车型配置 是否区分车型配置  1区分 0不区分*/", DbDataType.VarChar);
            parser.Sql("BASIC_POLICY_DESCRIPTION", "AND BASIC_POLICY_DESCRIPTION = @BASIC_POLICY_DESCRIPTION/*基础政策描述*/", DbDataType.VarChar);
            // The modifier column is written with the B alias, as are CAR_CONFIG_ID and the date
            // columns below; CAR_CONFIG_ID also exists on the view C.
            parser.Sql("MODIFIER", "AND B.MODIFIER = @MODIFIER/*最后更新人员*/", DbDataType.VarChar);
            parser.Sql("CAR_CONFIG_ID", " AND B.CAR_CONFIG_ID=@CAR_CONFIG_ID", DbDataType.VarChar);
            // Filters on the joined employee name, so only policies whose MODIFIER matches an
            // employee with that exact name remain.
            parser.Sql("EMP_NAME", " AND EMP.EMP_NAME =@EMP_NAME", DbDataType.VarChar);
            // The start day is read in YYYY/MM/DD form and compared with >=, so rows from midnight
            // of that day onward are kept.
            parser.Sql("MODIFIED_DATE_BEG", " AND B.LAST_UPDATED_DATE >=TO_TIMESTAMP(@MODIFIED_DATE_BEG,'YYYY/MM/DD')", DbDataType.VarChar);
            // Adding 1 to the end day and using < keeps the whole end day: for an end day D, every
            // row stamped before midnight after D passes, including ones late on D itself.
            parser.Sql("MODIFIED_DATE_END", " AND B.LAST_UPDATED_DATE < TO_TIMESTAMP(@MODIFIED_DATE_END,'YYYY/MM/DD')+1", DbDataType.VarChar);
            parser.Sql("IS_ENABLE", "AND B.IS_ENABLE = @IS_ENABLE/*是否可用*/", DbDataType.VarChar);
            // Runs the assembled statement with the same dictionary, which also supplies the
            // values for every @parameter added above.
            return parser.Query(dicParam);
        }

        /// <summary>
        /// Requires a transaction and throws DataAccessException without one; otherwise it returns
        /// a new DataTable with no columns or rows, whatever the database holds.
        /// </summary>
        public DataTable QueryBasicPolicyType(DbTransaction tran)
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            DataTable dt = new DataTable();
            return dt;
        }

        /// <summary>
        /// Inserts one basic policy inside the caller's transaction; MODIFIER fills both CREATOR
        /// and MODIFIER, so the dictionary needs no separate creator key.
        /// </summary>
        public int AddBasicPolicy(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The {0} and {1} slots sit just before MODIFIER in the column list and in the value
            // list; they are filled by string.Format below, so the two lists stay in the same
            // order.
            string sql = @"INSERT INTO T_VE_DB_BC_BASIC_POLICY
              (
              BASIC_POLICY_ID   ,/*基础政策ID*/
              BASIC_POLICY_CODE   ,/*基础政策编码*/
              BASIC_POLICY_TYPE   ,/*基础政策类别 基础政策类别值列表VE0192：基础优惠政策1;额外补贴2;提交车业绩3;其他10*/
              BASIC_POLICY_CONTENT   ,/*基础政策内容*/
              BASIC_POLICY_DEFAULT_VALUE   ,/*基础政策默认值*/
              BASIC_POLICY_STATUS   ,/*基础政策状态 基础政策状态VE0193：启用1;冻结2*/
              IS_BY_CAR_CONFIG   ,/*是否区分车型配置 是否区分车型配置  1区分 0不区分*/
              BASIC_POLICY_DESCRIPTION   ,/*基础政策描述*/
              CREATOR   ,/*创建人*/
{0}
              MODIFIER   /*最后更新人员*/
              )
              VALUES
              (
              @BASIC_POLICY_ID,/*基础政策ID*/
              @BASIC_POLICY_CODE,/*基础政策编码*/
              @BASIC_POLICY_TYPE,/*基础政策类别 基础政策类别值列表VE0192：基础优惠政策1;额外补贴2;提交车业绩3;其他10*/
              @BASIC_POLICY_CONTENT,/*基础政策内容*/
              @BASIC_POLICY_DEFAULT_VALUE,/*基础政策默认值*/
              @BASIC_POLICY_STATUS,/*基础政策状态 基础政策状态VE0193：启用1;冻结2*/
              @IS_BY_CAR_CONFIG,/*是否区分车型配置 是否区分车型配置  1区分 0不区分*/
              @BASIC_POLICY_DESCRIPTION,/*基础政策描述*/
              @MODIFIER,/*创建人*/
{1}
              @MODIFIER/*最后更新人员*/
              )";
            // These are the keys bound as parameters; each @name in the statement needs its key
            // here, and MODIFIER appears once even though the statement uses it twice.
            List<string> paramNames = new List<string> {
                    "BASIC_POLICY_ID",
                    "BASIC_POLICY_CODE",
                    "BASIC_POLICY_TYPE",
                    "BASIC_POLICY_CONTENT",
                    "BASIC_POLICY_DEFAULT_VALUE",
                    "BASIC_POLICY_STATUS",
                    "IS_BY_CAR_CONFIG",
                    "BASIC_POLICY_DESCRIPTION",
                    "MODIFIER" };
            // Only the presence of the CAR_CONFIG_ID key is tested: when it exists, even with an
            // empty value, the column and @CAR_CONFIG_ID are spliced in and the key is bound;
            // otherwise both slots become empty and the column is left out of the insert.
            if (dicParam.ContainsKey("CAR_CONFIG_ID")) { sql = string.Format(sql, "CAR_CONFIG_ID,", "@CAR_CONFIG_ID,"); paramNames.Add("CAR_CONFIG_ID"); }
            else
            { sql = string.Format(sql, "", ""); }
            // Update runs the statement on the given transaction and returns the affected row
            // count.
            int rows_affected = SqlQueryParser.Update(sql, dicParam, tran, paramNames.ToArray());
            // An insert that adds no row is reported as ConcurrencyException, the same exception
            // the updates use.
            if (rows_affected <= 0) { throw new ConcurrencyException(); }
            return rows_affected;
        }

        /// <summary>
        /// Updates a basic policy's editable fields with optimistic locking: the WHERE needs both
        /// the id and the control id the caller read earlier.
        /// </summary>
        public int UpdateBasicPolicy(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The SET list stamps SYSTIMESTAMP and a fresh sys_guid() control id, so any other
            // holder of the old control id will match no row on its next write.
            string sql = @"UPDATE T_VE_DB_BC_BASIC_POLICY SET
              BASIC_POLICY_TYPE = @BASIC_POLICY_TYPE,/*基础政策类别 基础政策类别值列表VE0192：基础优惠政策1;额外补贴2;提交车业绩3;其他10*/
              BASIC_POLICY_CONTENT = @BASIC_POLICY_CONTENT,/*基础政策内容*/
              BASIC_POLICY_DEFAULT_VALUE = @BASIC_POLICY_DEFAULT_VALUE,/*基础政策默认值*/
              BASIC_POLICY_STATUS = @BASIC_POLICY_STATUS,/*基础政策状态 基础政策状态VE0193：启用1;冻结2*/
              IS_BY_CAR_CONFIG = @IS_BY_CAR_CONFIG,/*是否区分车型配置 是否区分车型配置  1区分 0不区分*/
              BASIC_POLICY_DESCRIPTION = @BASIC_POLICY_DESCRIPTION,/*基础政策描述*/
              MODIFIER = @MODIFIER,/*最后更新人员*/
              LAST_UPDATED_DATE = SYSTIMESTAMP,/*最后更新时间*/
              IS_ENABLE = @IS_ENABLE,/*是否可用*/
              UPDATE_CONTROL_ID = sys_guid()
              WHERE 1=1
              AND BASIC_POLICY_ID = @BASIC_POLICY_ID/*基础政策ID*/
              AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID/*并发控制字段*/";

            // The ten keys listed cover every @parameter in the statement, including the two WHERE
            // keys.
            int rows_affected = SqlQueryParser.Update(sql, dicParam, tran,
                "BASIC_POLICY_TYPE",
                "BASIC_POLICY_CONTENT",
                "BASIC_POLICY_DEFAULT_VALUE",
                "BASIC_POLICY_STATUS",
                "IS_BY_CAR_CONFIG",
                "BASIC_POLICY_DESCRIPTION",
                "MODIFIER",
                "IS_ENABLE",
                "BASIC_POLICY_ID",
                "UPDATE_CONTROL_ID");
            // Zero rows means the id is unknown or the control id is stale, and either case throws
            // ConcurrencyException.
            if (rows_affected <= 0) { throw new ConcurrencyException(); }
            return rows_affected;
        }

        /// <summary>
        /// Deletes softly: the row stays, IS_ENABLE becomes '0', and the control id is replaced, so
        /// a delete also invalidates copies held elsewhere.
        /// </summary>
        public int DeleteBasicPolicy(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // IS_ENABLE is a fixed '0' in the SQL, so only MODIFIER and the two WHERE keys are
            // bound.
            string sql = @"UPDATE T_VE_DB_BC_BASIC_POLICY SET
              MODIFIER = @MODIFIER/*最后更新人员*/,
              LAST_UPDATED_DATE = SYSTIMESTAMP/*最后更新时间*/,
              IS_ENABLE = '0'/*是否可用*/,
UPDATE_CONTROL_ID= SYS_GUID()
              WHERE 1=1
              AND BASIC_POLICY_ID = @BASIC_POLICY_ID/*基础政策ID*/
              AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID/*并发控制字段*/";

            // MODIFIER, BASIC_POLICY_ID and UPDATE_CONTROL_ID must all be in the dictionary.
            int rows_affected = SqlQueryParser.Update(sql, dicParam, tran,
                "MODIFIER",
                "BASIC_POLICY_ID",
                "UPDATE_CONTROL_ID");
            if (rows_affected <= 0) { throw new ConcurrencyException(); }
            return rows_affected;
        }

        /// <summary>
        /// Sets BASIC_POLICY_STATUS to whatever value the caller passes; the same statement serves
        /// for both values shown in the column comments.
        /// </summary>
        public int FreezeActiveBasicPolicy(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The control id is matched in WHERE but not replaced in SET, so the caller's control
            // id still matches this row after the call.
            string sql = @"UPDATE T_VE_DB_BC_BASIC_POLICY SET
              BASIC_POLICY_STATUS = @BASIC_POLICY_STATUS/*基础政策状态 基础政策状态VE0193：启用1;冻结2*/,
              MODIFIER = @MODIFIER/*最后更新人员*/,
              LAST_UPDATED_DATE = SYSTIMESTAMP/*最后更新时间*/
              WHERE 1=1
              AND BASIC_POLICY_ID = @BASIC_POLICY_ID/*基础政策ID*/
              AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID/*并发控制字段*/";

            // The status, the modifier and the two WHERE keys are bound.
            int rows_affected = SqlQueryParser.Update(sql, dicParam, tran,
                "BASIC_POLICY_STATUS",
                "MODIFIER",
                "BASIC_POLICY_ID",
                "UPDATE_CONTROL_ID");
            // No matching row with that id and control id throws ConcurrencyException.
            if (rows_affected <= 0) { throw new ConcurrencyException(); }
            return rows_affected;
        }

        /// <summary>
        /// Pages through dealer policy applications whose authorization is approved, active and not
        /// expired; the result is the dictionary that QueryPage builds from the parameters and
        /// transaction.
        /// </summary>
        public IDictionary<string, object> QueryDLRPolicyApply(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // Inner joins to the authorization and dealer tables drop applications whose
            // authorization or dealer is disabled; the four employee subqueries are LEFT JOINs, so
            // a missing applicant, auditor, rechecker or recorder name leaves a null instead of
            // dropping the row.
            parser.Sql(@"SELECT P.DLR_POLICY_ID, /*专营店政策ID*/
                               P.UPDATE_CONTROL_ID, /*并发控制ID*/
                               P.DLR_ID, /*专营店ID*/
                               D.DLR_SHORT_NAME, /*专营店名称*/
                               A.AUTHORIZATION_CODE, /*报备单号*/
                               A.PURCHASE_COMPANY_NAME, /*采购单位*/
                               A.PURCHASE_COMPANY_PROPERTY, /*单位性质*/
                               A.LINK_MAN, /*联系人*/
                               A.LINK_TEL, /*办公电话*/
                               A.LINK_MOBILE, /*手机*/
                               A.USE_COMPANY_NAME, /*使用单位*/
                               P.APPLY_USER, /*申请人*/
                               US1.EMP_NAME APPLY_USER_NAME,
                               P.APPLY_DATE, /*申请日期*/
                               P.BC_APPLY_STATUS, /*审批状态*/
                               P.AUDIT_USER, /*审批人*/
                               US2.EMP_NAME AUDIT_USER_NAME,
                               P.AUDIT_DATE, /*审批日期*/
                               P.AUDIT_REMARK, /*审批备注*/
                               P.POLICY_BEGIN_TIME /*政策有效期起始*/,
                               P.POLICY_END_TIME /*政策有效期截止*/,
                               P.RECHECK_DATE /*复核日期*/,
                               P.RECHECK_USER /*复核者*/,
                               US3.EMP_NAME RECHECK_USER_NAME,
                               P.RECHECK_REMARK /*复核备注*/,
US4.EMP_NAME RECORD_USER_NAME,
P.RECORD_USER,
P.RECORD_DATE,
P.RECORD_REMARK,
                               P.APPLY_CONTENT,
                               P.FILE_PATH
                          FROM T_VE_BU_BC_DLR_POLICY P
                          JOIN T_VE_BU_BC_AUTHORIZATION A ON P.AUTHORIZATION_CODE =
                                                             A.AUTHORIZATION_CODE
                                                         AND A.IS_ENABLE = '1'
                          JOIN T_MDM_ORG_DLR D ON D.DLR_ID = P.DLR_ID
                                              AND D.IS_ENABLE = '1'
                          LEFT JOIN (SELECT AC.LOGIN_ID, EMP.EMP_NAME
                                       FROM T_MDM_ORG_ACCOUNT AC
                                       JOIN T_MDM_ORG_EMPLOYEE EMP ON AC.EMP_ID = EMP.EMP_ID WHERE EMP.IS_ENABLE='1') US1 ON US1.LOGIN_ID =
                                                                                                     P.APPLY_USER
                          LEFT JOIN (SELECT AC.LOGIN_ID, EMP.EMP_NAME
                                       FROM T_MDM_ORG_ACCOUNT AC
                                       JOIN T_MDM_ORG_EMPLOYEE EMP ON AC.EMP_ID = EMP.EMP_ID WHERE EMP.IS_ENABLE='1') US2 ON US2.LOGIN_ID =
                                                                                                     P.AUDIT_USER
                          LEFT JOIN (SELECT AC.LOGIN_ID, EMP.EMP_NAME
                                       FROM T_MDM_ORG_ACCOUNT AC
                                       JOIN T_MDM_ORG_EMPLOYEE EMP ON AC.EMP_ID = EMP.EMP_ID WHERE EMP.IS_ENABLE='1') US3 ON US3.LOGIN_ID =
                                                                                                     P.RECHECK_USER
LEFT JOIN (SELECT AC.LOGIN_ID, EMP.EMP_NAME
                                       FROM T_MDM_ORG_ACCOUNT AC
                                       JOIN T_MDM_ORG_EMPLOYEE EMP ON AC.EMP_ID = EMP.EMP_ID WHERE EMP.IS_ENABLE='1') US4 ON US4.LOGIN_ID =
                                                                                                     P.RECORD_USER
                         WHERE A.BC_APPLY_STATUS = '3' /*已审核授权*/
                           AND (A.AUTHORIZATION_STATUS = '1' AND A.AUTHORIZATION_END_DATE > SYSDATE) /*授权有效*/
                           AND P.IS_ENABLE = '1'
                        ");

            // With a non-empty DLR_ID the dealer filter comes from DBCCommon.SplitDLRString;
            // otherwise the dealers are looked up from the user.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // The DLR_ID text is handed to the shared helper together with the column name
                // P.DLR_ID and 500, and the returned SQL text is appended as is.
                parser.Sql(common.SplitDLRString(dicParam["DLR_ID"], "P.DLR_ID", 500));
            }
            else
            {
                // When no dealer is given, the caller's USER_ID selects the dealer list; this
                // indexer throws KeyNotFoundException if USER_ID is absent.
                DCommonRule rule = new DCommonRule();
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic["USER_ID"] = dicParam["USER_ID"];
                // QueryUserDealer returns the user's dealers as one comma-separated string.
                string getDealers = rule.QueryUserDealer(dic);
                // The list is turned into quoted values before building the OR condition: a result
                // of a,b becomes 'a','b', by wrapping the whole string in quotes and replacing
                // each comma with ','.
                parser.Sql(StringHelper.GetQueryConditionUseOr("'" + getDealers.Replace(",", "','") + "'", "P.DLR_ID", 600));
            }
            parser.Sql("DLR_POLICY_ID", " AND P.DLR_POLICY_ID=@DLR_POLICY_ID", DbDataType.VarChar);
            parser.Sql("IS_ENABLE", " AND P.IS_ENABLE=@IS_ENABLE", DbDataType.VarChar);
            parser.Sql("BC_APPLY_STATUS", "   AND P.BC_APPLY_STATUS = @BC_APPLY_STATUS /*审批状态*/", DbDataType.VarChar);
            parser.Sql("PURCHASE_COMPANY_NAME", "   AND A.PURCHASE_COMPANY_NAME = @PURCHASE_COMPANY_NAME /*采购单位*/", DbDataType.VarChar);
            parser.Sql("USE_COMPANY_NAME", "   AND A.USE_COMPANY_NAME = @USE_COMPANY_NAME /*使用单位*/", DbDataType.VarChar);
            parser.Sql("AUTHORIZATION_CODE", "   AND A.AUTHORIZATION_CODE = @AUTHORIZATION_CODE /*报备单号*/", DbDataType.VarChar);
            // Apply-date bounds follow the same pattern as the basic policy dates: inclusive start
            // day, and an end day made inclusive with +1 and <.
            parser.Sql("APPLY_DATE_BEG", "   AND P.APPLY_DATE >= TO_DATE(@APPLY_DATE_BEG, 'YYYY/MM/DD') /*申请日期开始*/", DbDataType.VarChar);
            parser.Sql("APPLY_DATE_END", "   AND P.APPLY_DATE < TO_DATE(@APPLY_DATE_END, 'YYYY/MM/DD') + 1 /*申请日期结束*/", DbDataType.VarChar);
            // The ORDER BY is added after all filters because it must close the statement; any new
            // filter has to go above this line.
            parser.Sql(" Order by p.created_date desc");
            // QueryPage gets the transaction as well, unlike the plain Query calls in the other
            // read methods.
            return parser.QueryPage(dicParam, tran);
        }

        /// <summary>
        /// Creates a dealer policy application with status '1', the database's SYSDATE as apply
        /// date, and USER_ID as applicant.
        /// </summary>
        public int AddDLRPolicyApply(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // USER_NAME fills both CREATOR and MODIFIER, while USER_ID fills APPLY_USER, so the
            // dictionary carries both keys.
            string sql = @"INSERT INTO T_VE_BU_BC_DLR_POLICY
              (
              DLR_POLICY_ID   ,/*专营店政策ID*/
              AUTHORIZATION_CODE   ,/*大客户授权编码*/
              FILE_PATH   ,/*文件路径*/
              APPLY_CONTENT   ,/*工联单内容*/
              DLR_ID   ,/*专营店ID*/
              BC_APPLY_STATUS   ,/*大客户申请状态*/
              APPLY_DATE   ,/*申请时间*/
              APPLY_USER   ,/*申请者*/
              CREATOR   ,/*创建人*/
              MODIFIER   /*最后更新人员*/
              )
              VALUES
              (
              @DLR_POLICY_ID   ,/*专营店政策ID*/
              @AUTHORIZATION_CODE   ,/*大客户授权编码*/
              @FILE_PATH   ,/*文件路径*/
              @APPLY_CONTENT   ,/*工联单内容*/
              @DLR_ID   ,/*专营店ID*/
              '1'   ,/*大客户申请状态*/
              SYSDATE   ,/*申请时间*/
              @USER_ID   ,/*申请者*/
              @USER_NAME   ,/*创建人*/
              @USER_NAME   /*最后更新人员*/
              )";

            // Seven keys are bound; the status and date are literals in the SQL and need no key.
            int rows_affected = SqlQueryParser.Update(sql, dicParam, tran,
                    "DLR_POLICY_ID",
                    "AUTHORIZATION_CODE",
                    "FILE_PATH",
                    "APPLY_CONTENT",
                    "DLR_ID",
                    "USER_ID",
                    "USER_NAME");
            // An insert that adds no row throws ConcurrencyException.
            if (rows_affected <= 0) { throw new ConcurrencyException(); }
            return rows_affected;
        }

        /// <summary>
        /// Rewrites the editable fields of an application under optimistic locking and returns the
        /// affected row count as text.
        /// </summary>
        public string UpdateDLRPolicyApply(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // APPLY_DATE is parsed as YYYY-MM-DD here, with dashes, unlike the slash format the
            // query filters use, so callers must send this shape.
            string sql = @"UPDATE  T_VE_BU_BC_DLR_POLICY A 	/*专营店大客户政策表*/
                            SET  A.AUTHORIZATION_CODE=@AUTHORIZATION_CODE,	/*大客户授权编码*/
                             A.FILE_PATH=@FILE_PATH,	/*文件路径*/
                             A.APPLY_CONTENT=@APPLY_CONTENT,	/*工联单内容*/
                             A.DLR_ID=@DLR_ID,	/*专营店ID*/
                             A.BC_APPLY_STATUS=@BC_APPLY_STATUS,	/*大客户申请状态 大客户申请状态（有复核）值列表VE0198*/
                             A.APPLY_DATE=TO_DATE(@APPLY_DATE,'YYYY-MM-DD'),	/*申请时间*/
                             A.APPLY_USER=@APPLY_USER,	/*申请者*/
                             A.MODIFIER=@USER_ID,	/*最后更新人员*/
                             A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                             A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                            WHERE  A.DLR_POLICY_ID=@DLR_POLICY_ID	
                             AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	";

            // USER_ID becomes MODIFIER; APPLY_USER is taken as a separate key and may differ from
            // the person making the change.
            int rows_affected = SqlQueryParser.Update(sql, dicParam, tran,
                "AUTHORIZATION_CODE",
                "FILE_PATH",
                "APPLY_CONTENT",
                "DLR_ID",
                "BC_APPLY_STATUS",
                "APPLY_DATE",
                "APPLY_USER",
                "USER_ID",
                "DLR_POLICY_ID",
                "UPDATE_CONTROL_ID");
            // A stale control id or unknown DLR_POLICY_ID matches no row and throws
            // ConcurrencyException.
            if (rows_affected <= 0) { throw new ConcurrencyException(); }
            return rows_affected.ToString();
        }

        /// <summary>
        /// 停用专营店政策申请
        /// </summary>
        public string DeleteDLRPolicyApply(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 验证
            // Both the transaction and the dictionary are checked before any SQL is built, and
            // each missing one throws DataAccessException with its own message.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null) throw new DataAccessException("参数dicParameter不能为空");
            #endregion

            // Sets status to 'NA' and IS_ENABLE to the caller's IS_ENABLE value, and replaces the
            // control id.
            string sql = @"UPDATE  T_VE_BU_BC_DLR_POLICY A 	/*专营店大客户政策表*/
              SET  A.MODIFIER=@USER_ID,	/*最后更新人员*/
               A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
               A.IS_ENABLE=@IS_ENABLE,	/*是否可用*/
               A.BC_APPLY_STATUS='NA',
               A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
              WHERE  A.DLR_POLICY_ID=@DLR_POLICY_ID	
               AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	";

            // IS_ENABLE must be in the dictionary because the SQL binds it rather than using a
            // literal.
            int rows_affected = SqlQueryParser.Update(sql, dicParam, tran,
                                                "USER_ID",
                                                "IS_ENABLE",
                                                "DLR_POLICY_ID",
                                                "UPDATE_CONTROL_ID");
            // On failure the exception carries a message describing the failed disable; on success
            // the method returns the fixed string "1".
            if (rows_affected <= 0) { throw new ConcurrencyException("停用专营店政策申请失败"); }
            return "1";
        }

        /// <summary>
        /// 专营店政策申请提交审核
        /// </summary>
        public string SubmitDLRPolicyApply(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 验证
            // The same null checks as the delete, with the same messages.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null) throw new DataAccessException("参数dicParameter不能为空");
            #endregion

            // Moves the application to status '2' whatever its current status is; the WHERE tests
            // only the id and control id.
            string sql = @"UPDATE  T_VE_BU_BC_DLR_POLICY A 	/*专营店大客户政策表*/
              SET  A.BC_APPLY_STATUS='2',	/*大客户申请状态 大客户申请状态（有复核）值列表VE0198*/
               A.MODIFIER=@USER_ID,	/*最后更新人员*/
               A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
               A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
              WHERE  A.DLR_POLICY_ID=@DLR_POLICY_ID	
               AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	";

            // Only USER_ID and the two WHERE keys are bound.
            int rows_affected = SqlQueryParser.Update(sql, dicParam, tran,
                                                "USER_ID",
                                                "DLR_POLICY_ID",
                                                "UPDATE_CONTROL_ID"
                                                );
            // Zero rows throws ConcurrencyException with a message about the failed submission.
            if (rows_affected <= 0) { throw new ConcurrencyException("专营店政策申请提交审核失败"); }
            return "1";
        }

        /// <summary>
        /// 专营店政策申请审核
        /// </summary>
        public string AuditDLRPolicyApply(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 验证
            // The transaction and the dictionary must be non-null; each missing one throws
            // DataAccessException.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null) throw new DataAccessException("参数dicParameter不能为空");
            #endregion

            // Stores the caller's status, the policy validity window, auditor and remark; both
            // validity dates are parsed as YYYY/MM/DD.
            string sql = @"UPDATE  T_VE_BU_BC_DLR_POLICY A 	/*专营店大客户政策表*/
              SET  A.BC_APPLY_STATUS=@BC_APPLY_STATUS,	/*大客户申请状态 大客户申请状态（有复核）值列表VE0198*/
       A.POLICY_BEGIN_TIME  = TO_DATE(@POLICY_BEGIN_TIME, 'YYYY/MM/DD'), /*政策有效期起始*/
       A.POLICY_END_TIME    = TO_DATE(@POLICY_END_TIME, 'YYYY/MM/DD'), /*政策有效期截止*/
               A.AUDIT_DATE=SYSDATE,	/*审核日期*/
               A.AUDIT_USER=@USER_ID,	/*审批者*/
               A.AUDIT_REMARK=@AUDIT_REMARK,	/*审批备注*/
               A.MODIFIER=@USER_NAME,	/*最后更新人员*/
               A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
               A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
              WHERE  A.DLR_POLICY_ID=@DLR_POLICY_ID	
               AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	";
            // USER_ID is recorded as AUDIT_USER and USER_NAME as MODIFIER, so both keys must be
            // supplied.
            int rows_affected = SqlQueryParser.Update(sql, dicParam, tran,
                                                "BC_APPLY_STATUS",
                                                "POLICY_BEGIN_TIME",
                                                "POLICY_END_TIME",
                                                "USER_ID",
                                                "AUDIT_REMARK",
                                                "USER_NAME",
                                                "DLR_POLICY_ID",
                                                "UPDATE_CONTROL_ID"
                                                );
            // No row with that id and control id throws ConcurrencyException; success returns "1".
            if (rows_affected <= 0) { throw new ConcurrencyException(); }
            return "1";
        }

        /// <summary>
        /// 录入专营店政策
        /// </summary>
        public int AddRecordDLRPolicy(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Stamps record date, recorder (USER_ID) and remark without changing BC_APPLY_STATUS,
            // so recording leaves the approval state as it was.
            string sql = @"UPDATE T_VE_BU_BC_DLR_POLICY A /*专营店大客户政策表*/
                 SET A.RECORD_DATE       = SYSDATE, /*录入日期*/
                     A.RECORD_USER       = @USER_ID, /*政策录入人*/
                     A.RECORD_REMARK     = @RECORD_REMARK, /*录入备注*/
                     A.MODIFIER          = @MODIFIER, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE A.DLR_POLICY_ID = @DLR_POLICY_ID
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";

            // MODIFIER here is its own key, separate from USER_ID.
            int rows_affected = SqlQueryParser.Update(sql, dicParam, tran,
                "USER_ID",
                "RECORD_REMARK",
                "MODIFIER",
                "DLR_POLICY_ID",
                "UPDATE_CONTROL_ID");
            // A stale control id or unknown DLR_POLICY_ID throws ConcurrencyException.
            if (rows_affected <= 0) { throw new ConcurrencyException(); }
            return rows_affected;
        }
        /// <summary>
        /// 二次确认
        /// </summary>
        public int UpdateDLRPolicySecondCheck(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Sets the fixed status '8' and a new control id; the current status is not checked in
            // the WHERE.
            string sql = @"UPDATE  T_VE_BU_BC_DLR_POLICY A 	/*专营店大客户政策表*/
                            SET  A.BC_APPLY_STATUS='8',	/*大客户申请状态 大客户申请状态（有复核）值列表VE0198*/
                             A.MODIFIER=@USER_ID,	/*最后更新人员*/
                             A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                             A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                            WHERE  A.DLR_POLICY_ID=@DLR_POLICY_ID	
                             AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	";
            // Binds USER_ID as MODIFIER plus the two WHERE keys.
            int rows_affected = SqlQueryParser.Update(sql, dicParam, tran,
                "USER_ID",
                "DLR_POLICY_ID",
                "UPDATE_CONTROL_ID");
            // Zero rows throws ConcurrencyException.
            if (rows_affected <= 0) { throw new ConcurrencyException(); }
            return rows_affected;
        }
        /// <summary>
        /// 复核
        /// </summary>
        public int RecheckDLRPolicyApply(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // RECHECK_REMARK is bound from the AUDIT_REMARK key, so callers put the recheck remark
            // under that name.
            string sql = @"UPDATE T_VE_BU_BC_DLR_POLICY A /*专营店大客户政策表*/
                 SET A.BC_APPLY_STATUS   = @BC_APPLY_STATUS, /*大客户申请状态 大客户申请状态（有复核）值列表VE0198*/
                     A.RECHECK_DATE      = SYSDATE, /*复核日期*/
                     A.RECHECK_USER      = @USER_ID, /*复核者*/
                     A.RECHECK_REMARK    = @AUDIT_REMARK, /*复核备注*/
                     A.MODIFIER          = @USER_NAME, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE A.DLR_POLICY_ID = @DLR_POLICY_ID
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            // The recheck status comes from the caller; USER_ID becomes RECHECK_USER and USER_NAME
            // becomes MODIFIER.
            int rows_affected = SqlQueryParser.Update(sql, dicParam, tran,
                "BC_APPLY_STATUS",
                "USER_ID",
                "AUDIT_REMARK",
                "USER_NAME",
                "DLR_POLICY_ID",
                "UPDATE_CONTROL_ID");
            // A stale control id or unknown DLR_POLICY_ID throws ConcurrencyException.
            if (rows_affected <= 0) { throw new ConcurrencyException(); }
            return rows_affected;
        }
        /// <summary>
        /// Lists policy detail lines with their application's dealer and validity window and the
        /// configuration view's names; a null dictionary throws DataAccessException.
        /// </summary>
        public DataTable QueryDLRPolicyDetail(IDictionary<string, string> dicParam)
        {
            if (dicParam == null)
                throw new DataAccessException("参数dicParameter不能为空");

            SqlQueryParser parser = new SqlQueryParser();
            // C.CAR_CONFIG_ID(+) is Oracle's old outer-join mark, so a detail line without a car
            // configuration is still returned; for type '3' the CASE returns '', which Oracle
            // treats as NULL, so POLICY_VALUE comes back null for those lines.
            parser.Sql(@"SELECT A.DLR_POLICY_D_ID, /*专营店政策明细ID*/
       A.DLR_POLICY_ID, /*专营店政策ID*/
       B.DLR_ID,
       B.POLICY_BEGIN_TIME,
       B.POLICY_END_TIME,
       C.CAR_CONFIG_ID,
       DLR.DLR_SHORT_NAME,
       A.AUTHORIZATION_CODE, /*大客户授权编码*/
       A.BASIC_POLICY_ID, /*基础政策ID*/
       A.BASIC_POLICY_TYPE, /*基础政策类别 基础政策类别 VE0192：基础优惠政策1;额外补贴2;提交车业绩3;其他10*/
       A.BASIC_POLICY_CONTENT, /*基础政策内容*/
       case when a.basic_policy_type='3' then '' else A.POLICY_VALUE end POLICY_VALUE, /*政策数值 基础政策默认值*/
       A.POLICY_CAR_CONFIG_ID, /*政策车型配置 政策车型配置,为空则不区分*/
       A.UPDATE_CONTROL_ID,
       C.CAR_SERIES_CN,
       C.SMALL_CAR_TYPE_CODE,
       C.CAR_CONFIG_CODE
  FROM T_VE_BU_BC_DLR_POLICY_D A, /*专营店大客户政策明细表*/
       T_VE_BU_BC_DLR_POLICY   B,
       V_VE_BASE_CARTYPECONFIG C,
       T_MDM_ORG_DLR           DLR
 WHERE 1 = 1
   AND A.DLR_POLICY_ID = B.DLR_POLICY_ID
   AND DLR.DLR_ID = B.DLR_ID
   AND A.POLICY_CAR_CONFIG_ID = C.CAR_CONFIG_ID(+)");
            // A non-empty DLR_ID is split on commas and turned into a quoted IN list by
            // QuoteInList.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                parser.Sql(" AND B.DLR_ID IN (" + QuoteInList(dicParam["DLR_ID"]) + ")");
            }
            parser.Sql("AUTHORIZATION_CODE", " AND B.AUTHORIZATION_CODE=@AUTHORIZATION_CODE", DbDataType.VarChar);
            parser.Sql("BASIC_POLICY_TYPE", " AND A.BASIC_POLICY_TYPE=@BASIC_POLICY_TYPE", DbDataType.VarChar);
            // The DLR_POLICY_ID filter narrows to the detail lines of one application.
            parser.Sql("DLR_POLICY_ID", "   AND  A.DLR_POLICY_ID=@DLR_POLICY_ID	", DbDataType.VarChar);
            parser.Sql("BASIC_POLICY_ID", " AND A.BASIC_POLICY_ID=@BASIC_POLICY_ID", DbDataType.VarChar);
            parser.Sql("IS_ENABLE", " AND A.IS_ENABLE=@IS_ENABLE", DbDataType.VarChar);
            // Runs without a transaction, through the parser's Query overload that takes only the
            // dictionary.
            return parser.Query(dicParam);
        }

        /// <summary>
        /// Inserts one detail line for an application; MODIFIER fills both CREATOR and MODIFIER.
        /// </summary>
        public int AddDLRPolicyDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            string sql = @"INSERT INTO T_VE_BU_BC_DLR_POLICY_D
              (
              DLR_POLICY_D_ID   ,/*专营店政策明细ID*/
              DLR_POLICY_ID   ,/*专营店政策ID*/
              AUTHORIZATION_CODE   ,/*大客户授权编码*/
              BASIC_POLICY_ID   ,/*基础政策ID*/
              BASIC_POLICY_CODE   ,/*基础政策编码*/
              BASIC_POLICY_TYPE   ,/*基础政策类别 基础政策类别 VE0192：基础优惠政策1;额外补贴2;提交车业绩3;其他10*/
              BASIC_POLICY_CONTENT   ,/*基础政策内容*/
              POLICY_VALUE   ,/*政策数值 基础政策默认值*/
              POLICY_CAR_CONFIG_ID   ,/*政策车型配置 政策车型配置,为空则不区分*/
              CREATOR   ,/*创建人*/
              MODIFIER   /*最后更新人员*/
              )
              VALUES
              (
              @DLR_POLICY_D_ID,/*专营店政策明细ID*/
              @DLR_POLICY_ID,/*专营店政策ID*/
              @AUTHORIZATION_CODE,/*大客户授权编码*/
              @BASIC_POLICY_ID,/*基础政策ID*/
              @BASIC_POLICY_CODE,/*基础政策编码*/
              @BASIC_POLICY_TYPE,/*基础政策类别 基础政策类别 VE0192：基础优惠政策1;额外补贴2;提交车业绩3;其他10*/
              @BASIC_POLICY_CONTENT,/*基础政策内容*/
              @POLICY_VALUE,/*政策数值 基础政策默认值*/
              @POLICY_CAR_CONFIG_ID,/*政策车型配置 政策车型配置,为空则不区分*/
              @MODIFIER,/*创建人*/
              @MODIFIER/*最后更新人员*/
              )";

            // Ten keys are bound, matching the ten @parameters in the VALUES list.
            int rows_affected = SqlQueryParser.Update(sql, dicParam, tran,
                "DLR_POLICY_D_ID",
                "DLR_POLICY_ID",
                "AUTHORIZATION_CODE",
                "BASIC_POLICY_ID",
                "BASIC_POLICY_CODE",
                "BASIC_POLICY_TYPE",
                "BASIC_POLICY_CONTENT",
                "POLICY_VALUE",
                "POLICY_CAR_CONFIG_ID",
                "MODIFIER");
            // An insert that adds no row throws ConcurrencyException.
            if (rows_affected <= 0) { throw new ConcurrencyException(); }
            return rows_affected;
        }

        /// <summary>
        /// Replaces every editable field of one detail line, including IS_ENABLE, under optimistic
        /// locking on DLR_POLICY_D_ID and its control id.
        /// </summary>
        public int UpdateDLRPolicyDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            string sql = @"UPDATE T_VE_BU_BC_DLR_POLICY_D
                 SET BASIC_POLICY_ID      = @BASIC_POLICY_ID /*基础政策ID*/,
                     BASIC_POLICY_CODE    = @BASIC_POLICY_CODE /*基础政策编码*/,
                     BASIC_POLICY_TYPE    = @BASIC_POLICY_TYPE /*基础政策类别 基础政策类别 VE0192：基础优惠政策1;额外补贴2;提交车业绩3;其他10*/,
                     BASIC_POLICY_CONTENT = @BASIC_POLICY_CONTENT /*基础政策内容*/,
                     POLICY_VALUE         = @POLICY_VALUE /*政策数值 基础政策默认值*/,
                     POLICY_CAR_CONFIG_ID = @POLICY_CAR_CONFIG_ID /*政策车型配置 政策车型配置,为空则不区分*/,
                     MODIFIER             = @MODIFIER /*最后更新人员*/,
                     LAST_UPDATED_DATE    = SYSTIMESTAMP /*最后更新时间*/,
                     IS_ENABLE            = @IS_ENABLE /*是否可用*/,
                     UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
               WHERE DLR_POLICY_D_ID = @DLR_POLICY_D_ID /*专营店政策明细ID*/
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/";

            // All ten keys must be present, since each is bound to a SET or WHERE parameter.
            int rows_affected = SqlQueryParser.Update(sql, dicParam, tran,
                "BASIC_POLICY_ID",
                "BASIC_POLICY_CODE",
                "BASIC_POLICY_TYPE",
                "BASIC_POLICY_CONTENT",
                "POLICY_VALUE",
                "POLICY_CAR_CONFIG_ID",
                "MODIFIER",
                "IS_ENABLE",
                "DLR_POLICY_D_ID",
                "UPDATE_CONTROL_ID");
            // A stale control id or unknown detail id throws ConcurrencyException.
            if (rows_affected <= 0) { throw new ConcurrencyException(); }
            return rows_affected;
        }

        /// <summary>
        /// Soft-deletes one detail line by setting IS_ENABLE to '0' and replacing its control id.
        /// </summary>
        public int DeleteDLRPolicyDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            string sql = @"UPDATE T_VE_BU_BC_DLR_POLICY_D
                 SET MODIFIER             = @MODIFIER /*最后更新人员*/,
                     LAST_UPDATED_DATE    = SYSTIMESTAMP /*最后更新时间*/,
                     IS_ENABLE            = '0' /*是否可用*/,
                     UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
               WHERE DLR_POLICY_D_ID = @DLR_POLICY_D_ID /*专营店政策明细ID*/
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/";

            // Only MODIFIER and the two WHERE keys are needed.
            int rows_affected = SqlQueryParser.Update(sql, dicParam, tran,
                "MODIFIER",
                "DLR_POLICY_D_ID",
                "UPDATE_CONTROL_ID");
            // Zero rows throws ConcurrencyException.
            if (rows_affected <= 0) { throw new ConcurrencyException(); }
            return rows_affected;
        }

        /// <summary>
        /// Reports enabled detail lines of enabled applications whose status is '6', with car
        /// configuration names from a LEFT JOIN.
        /// </summary>
        public DataTable QueryDLRPolicyReport(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT P.AUTHORIZATION_CODE,
       P.DLR_ID,
       P.BC_APPLY_STATUS, /*6:复审通过，流程完成*/
       PD.BASIC_POLICY_ID,
       PD.BASIC_POLICY_TYPE,
       PD.BASIC_POLICY_CONTENT,
       PD.POLICY_VALUE,
       PD.POLICY_CAR_CONFIG_ID,
       C.SMALL_CAR_TYPE_CODE,
       C.CAR_SERIES_CN,
       C.CAR_CONFIG_CODE
  FROM T_VE_BU_BC_DLR_POLICY P
  JOIN T_VE_BU_BC_DLR_POLICY_D PD ON PD.DLR_POLICY_ID = P.DLR_POLICY_ID
                                 AND PD.IS_ENABLE = '1'
  LEFT JOIN V_VE_BASE_CARTYPECONFIG C ON C.CAR_CONFIG_ID =
                                         PD.POLICY_CAR_CONFIG_ID
 WHERE P.IS_ENABLE = '1'
   AND P.BC_APPLY_STATUS = '6'");
            // The AUTHORIZATION_CODE_LIST key is compared with = as one value, not split into a
            // list.
            parser.Sql("AUTHORIZATION_CODE_LIST", " AND P.AUTHORIZATION_CODE =@AUTHORIZATION_CODE_LIST", DbDataType.VarChar);
            // Dealer filtering uses the same shared helper as the paged application query, and
            // only when DLR_ID is non-empty.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                parser.Sql(common.SplitDLRString(dicParam["DLR_ID"], "P.DLR_ID", 500));
            }
            // Only the key's presence is checked here, and its raw value goes to
            // GetQueryConditionUseOr with the column PD.BASIC_POLICY_ID and 600.
            if (dicParam.ContainsKey("BASIC_POLICY_ID_LIST"))
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASIC_POLICY_ID_LIST"], "PD.BASIC_POLICY_ID", 600));
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 查询全部的专营店政策类型
        /// </summary>
        public DataTable QueryDLRPolicyAllType(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // The inner query groups detail lines by type, content, value, configuration and
            // IS_ENABLE, keeping groups with IS_ENABLE '1', so each distinct enabled combination
            // appears once however many applications use it.
            parser.Sql(@"SELECT T.BASIC_POLICY_CONTENT,
                               T.POLICY_VALUE,
                               T.POLICY_CAR_CONFIG_ID,
                               T.BASIC_POLICY_TYPE,
                               C.CAR_SERIES_CN,
                               C.CAR_CONFIG_CODE,
                               C.SMALL_CAR_TYPE_CODE
                          FROM (SELECT PD.BASIC_POLICY_TYPE,
                                       PD.BASIC_POLICY_CONTENT,
                                       PD.POLICY_VALUE,
                                       PD.POLICY_CAR_CONFIG_ID
                                  FROM T_VE_BU_BC_DLR_POLICY_D PD
                                 GROUP BY PD.BASIC_POLICY_TYPE,
                                          PD.BASIC_POLICY_CONTENT,
                                          PD.POLICY_VALUE,
                                          PD.POLICY_CAR_CONFIG_ID,
                                          PD.IS_ENABLE
                                HAVING PD.IS_ENABLE = '1') T
                          LEFT JOIN V_VE_BASE_CARTYPECONFIG C ON C.CAR_CONFIG_ID =
                                                                 T.POLICY_CAR_CONFIG_ID
                         WHERE 1 = 1
                        ");
            // Both filters apply to the grouped rows T; the CAR_CONFIG_ID key is matched against
            // POLICY_CAR_CONFIG_ID.
            parser.Sql("BASIC_POLICY_TYPE", "   AND T.BASIC_POLICY_TYPE = @BASIC_POLICY_TYPE", DbDataType.VarChar);
            parser.Sql("CAR_CONFIG_ID", "   AND T.POLICY_CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.VarChar);
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 判断申请单报备单号是否存在
        /// </summary>
        public DataTable QueryDLRPolicyApplyRepeat(IDictionary<string, string> dicParam)
        {
            #region 验证
            // A null dictionary throws DataAccessException.
            if (dicParam == null) throw new DataAccessException("参数dicParameter不能为空");
            #endregion
            SqlQueryParser parser = new SqlQueryParser();
            // No IS_ENABLE filter is applied, so rows disabled by DeleteDLRPolicyApply are also
            // returned along with their current control id.
            parser.Sql(@"SELECT DLR_POLICY_ID,
                         UPDATE_CONTROL_ID,
                         FILE_PATH,
                         APPLY_CONTENT,
                         BC_APPLY_STATUS
                         FROM T_VE_BU_BC_DLR_POLICY A WHERE 1=1");
            // Without an AUTHORIZATION_CODE key the query adds no filter of its own here.
            parser.Sql("AUTHORIZATION_CODE", " AND A.AUTHORIZATION_CODE=@AUTHORIZATION_CODE", DbDataType.VarChar);
            return parser.Query(dicParam);
        }
        /// <summary>
        /// Same update as UpdateDLRPolicyApply, and it also sets IS_ENABLE back to '1', so a row
        /// found by QueryDLRPolicyApplyRepeat can be reused even after it was disabled.
        /// </summary>
        public string UpdateDLRPolicyApplyByAdd(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            string sql = @"UPDATE  T_VE_BU_BC_DLR_POLICY A 	/*专营店大客户政策表*/
                            SET  A.AUTHORIZATION_CODE=@AUTHORIZATION_CODE,	/*大客户授权编码*/
                             A.FILE_PATH=@FILE_PATH,	/*文件路径*/
                             A.APPLY_CONTENT=@APPLY_CONTENT,	/*工联单内容*/
                             A.DLR_ID=@DLR_ID,	/*专营店ID*/
                             A.BC_APPLY_STATUS=@BC_APPLY_STATUS,	/*大客户申请状态 大客户申请状态（有复核）值列表VE0198*/
                             A.APPLY_DATE=TO_DATE(@APPLY_DATE,'YYYY-MM-DD'),	/*申请时间*/
                             A.APPLY_USER=@APPLY_USER,	/*申请者*/
                             A.MODIFIER=@USER_ID,	/*最后更新人员*/
                             A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                             A.UPDATE_CONTROL_ID=SYS_GUID(),/*并发控制字段*/
                             A.IS_ENABLE='1'
                            WHERE  A.DLR_POLICY_ID=@DLR_POLICY_ID	
                             AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	";

            // The bound keys match UpdateDLRPolicyApply's list; APPLY_DATE again uses the
            // YYYY-MM-DD form.
            int rows_affected = SqlQueryParser.Update(sql, dicParam, tran,
                "AUTHORIZATION_CODE",
                "FILE_PATH",
                "APPLY_CONTENT",
                "DLR_ID",
                "BC_APPLY_STATUS",
                "APPLY_DATE",
                "APPLY_USER",
                "USER_ID",
                "DLR_POLICY_ID",
                "UPDATE_CONTROL_ID");
            // Zero rows throws ConcurrencyException; otherwise the count is returned as a string.
            if (rows_affected <= 0) { throw new ConcurrencyException(); }
            return rows_affected.ToString();
        }

        /// <summary>
        /// Builds a SQL IN list from comma-separated text: each item is trimmed of spaces and outer
        /// single quotes, inner quotes are doubled, and the item is wrapped in quotes. For example,
        /// a, 'b' ,c becomes 'a','b','c', and O'Neil becomes 'O''Neil'.
        /// </summary>
        private static string QuoteInList(string values)
        {
            return string.Join(",", values.Split(',')
                .Select(v => "'" + v.Trim().Trim('\'').Replace("'", "''") + "'")
                .ToArray());
        }

        private readonly string SQLPATH = "CYVATRA/整车管理/大客户结算/大客户政策/";
        DBCSaleOrderLog dBCSaleOrderLog = new DBCSaleOrderLog();
        /// <summary>
        /// Shared helper instance that QueryDLRPolicyApply and QueryDLRPolicyReport use to turn a
        /// DLR_ID string into SQL text.
        /// </summary>
        DBCCommon common = new DBCCommon();
    }
}
