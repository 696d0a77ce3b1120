/*
 * Builds parameterized SQL through one shared SqlQueryParser for menu maintenance, roles,
 * role-menu links and role members. Each method clears the parser, appends SQL fragments, then
 * runs a query or an update. Many fragments are paired with the dicData key whose value feeds
 * their parameter. Saves and deletes that check UPDATE_CONTROL_ID throw ConcurrencyException when
 * no row is affected. UpdateRoleMember is different: it opens its own transaction and runs an
 * Oracle-style MERGE through DBVairable instead of the parser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using VELTALIX.TEC.Data.Data2;
using VELTALIX.TEC.Data;
//系统管理
namespace EVRILIO.DataAccess.APP
{

    public class DSystemManage
    {
        /// <summary>
        /// One parser instance is reused by every method, and each method starts with Clear.
        /// Because of this, one DSystemManage object must not run two methods at the same time, or
        /// their SQL fragments would mix.
        /// </summary>
        SqlQueryParser parser = new SqlQueryParser();
        /// <summary>
        /// 1、菜单维护
        /// </summary>
        public IDictionary<string, object> QueryMenuList(IDictionary<string, string> dicData)
        {
            // Clear drops the fragments and parameters left over from whatever method used the
            // shared parser before.
            parser.Clear();
            // The parent name comes from a correlated subquery on the same table. MENU_TYPE '1'
            // and '2' get labels and any other value falls to 通用, while a MENU_USER outside 1–3
            // gives a NULL MENU_USER_NAME.
            parser.Sql(@"SELECT  
                        B.MENU_CODE /*菜单编码*/,
                        B.MENU_NAME /*菜单名称*/,
                        B.MENU_ID /*菜单ID*/,
                        B.PARENT_CODE /*父节点*/,
                        (SELECT A.MENU_NAME  FROM T_APP_DB_MENU A WHERE A.MENU_CODE = B.PARENT_CODE) AS PARENT_NAME,/*父菜单*/
                        B.ORDER_NO /*顺序号*/,
                        B.REMARK /*备注*/,
                        B.CREATOR /*创建人*/,
                        B.CREATED_DATE /*创建时间*/,
                        B.MODIFIER /*最后更新人员*/,
                        B.LAST_UPDATED_DATE /*最后更新时间*/,
                        B.IS_ENABLE /*是否可用:0不可用;1可用*/ , 
                        B.UPDATE_CONTROL_ID /*并发控制字段*/,
                        B.MENU_TYPE,
                        CASE B.MENU_TYPE
                        WHEN '1' THEN
                        '平板'
                        when '2' then
                        '手机'
                        else '通用'
                        end MENU_TYPE_NAME,
                        B.MENU_USER,
                        case B.MENU_USER
                        WHEN '1' THEN
                        'PV专用'
                        when '2' then
                        'DLR专用'
                        when '3' then
                        '公共'
                        end MENU_USER_NAME
                        FROM T_APP_DB_MENU B WHERE 1=1 ").Like("MENU_CODE", "AND B.MENU_CODE LIKE @MENU_CODE").Like("MENU_NAME", "AND B.MENU_NAME LIKE @MENU_NAME");

            // When PAGE_NO is present, the parser's paged result is returned unchanged. Otherwise
            // the full DataTable is wrapped in a dictionary with its own success flag.
            if (dicData.ContainsKey(StaticConstant.PAGE_NO))
            {
                return parser.QueryPage(dicData);
            }
            else
            {
                IDictionary<string, object> dicReturn = new Dictionary<string, object>();
                dicReturn[MessageType.消息返回标记] = "0";
                //返回数据
                System.Data.DataTable dtResult = parser.Query(dicData);
                // The flag is set to "1" only after Query has returned, so an exception from Query
                // leaves this method without a return value.
                dicReturn[StaticConstant.DT_RESULT] = dtResult;

                //成功标记
                dicReturn[MessageType.消息返回标记] = "1";
                return dicReturn;
            }
        }

        /// <summary>
        /// 保存菜单
        /// </summary>
        public IDictionary<string, object> SaveMenuInfo(IDictionary<string, string> dicData, DbTransaction tran)
        {
            parser.Clear();
            // Duplicate check: it looks for an enabled menu that already uses this MENU_CODE. On
            // edit it also excludes the row being edited, so saving menu 5 with its own unchanged
            // code "A01" finds no rows.
            parser.Sql("MENU_CODE", "SELECT MENU_CODE FROM T_APP_DB_MENU WHERE MENU_CODE=@MENU_CODE AND IS_ENABLE=1");
            // An empty MENU_ID means a new menu. The key must be present, or the indexer throws
            // KeyNotFoundException.
            if (dicData["MENU_ID"] != "")
            {
                parser.Sql("MENU_ID", " AND MENU_ID <> @MENU_ID");

            }
            DataTable dt = parser.Query(dicData);
            if (dt.Rows.Count > 0)
            {
                // The method returns a failure result before any write, so nothing is inserted or
                // updated.
                return ExecutionResult.Fail("该编号已经存在，请重新填写！");

            }
            if (dicData["MENU_ID"] == "")
            {
                #region 新增菜单
                parser.Clear();
                // The fragments fill the VALUES list in column order. Each one ends with its own
                // comma, and the REMARK fragment closes the parenthesis.
                parser.Sql(@"INSERT INTO T_APP_DB_MENU( 
                                PARENT_CODE /*父节点*/,
                                MENU_CODE /*菜单编码*/,
                                MENU_NAME /*菜单名称*/,
                                ORDER_NO /*顺序号*/,
                                MENU_TYPE /*菜单类型*/,
                                MENU_USER /*适用对象*/,
                                REMARK /*备注*/)VALUES(")
                            .Sql("PARENT_CODE", "@PARENT_CODE, /*父节点*/")
                            .Sql("MENU_CODE", "@MENU_CODE,/*菜单编码*/")
                            .Sql("MENU_NAME", "@MENU_NAME,/*菜单名称*/")
                            .Sql("ORDER_NO", "@ORDER_NO,/*顺序号*/")
                            .Sql("MENU_TYPE", "@MENU_TYPE,/*菜单类型*/")
                            .Sql("MENU_USER", "@MENU_USER,/*适用对象*/")
                            .Sql("REMARK", "@REMARK  /*备注*/)");
                #endregion
            }
            else
            {
                #region 修改
                parser.Clear();
                // The REMARK fragment carries the text "WHERE MENU_ID =" and the next fragment
                // supplies the value. UPDATE_CONTROL_ID then adds a version check, so a stale
                // value matches zero rows.
                parser.Sql(@"UPDATE T_APP_DB_MENU SET")
                            .Sql("MENU_CODE", "MENU_CODE = @MENU_CODE, /*菜单编码*/")
                            .Sql("PARENT_CODE", "PARENT_CODE = @PARENT_CODE, /*父节点*/")
                            .Sql("MENU_NAME", "MENU_NAME= @MENU_NAME,/*菜单名称*/")
                            .Sql("ORDER_NO", "ORDER_NO = @ORDER_NO, /*顺序号*/")
                            .Sql("MENU_TYPE", "MENU_TYPE = @MENU_TYPE, /*菜单类型*/")
                            .Sql("MENU_USER", "MENU_USER = @MENU_USER, /*适用对象*/")
                            .Sql("REMARK", "REMARK= @REMARK  WHERE MENU_ID = ")
                            .Sql("MENU_ID", "@MENU_ID")
                            .Sql("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");

                #endregion
            }
            int refRows = 0;
            // With a null transaction the statement runs on its own. Otherwise it joins the
            // caller's transaction.
            if (tran == null)
            {
                refRows = parser.Update(dicData);
            }
            else
            {
                refRows = parser.Update(dicData, tran);
            }
            // Zero affected rows means the MENU_ID is missing or the UPDATE_CONTROL_ID is stale.
            // In both cases this is reported as a concurrency conflict, not a failure result.
            if (refRows <= 0)
            {
                throw new ConcurrencyException();
            }
            return ExecutionResult.Success();

        }


        #region 角色管理
        /// <summary>
        /// 角色管理-列表
        /// </summary>
        public DataTable QueryRoleList(IDictionary<string, string> dicData)
        {
            parser.Clear();
            // Only enabled roles are listed. CREATOR narrows the list by exact match and ROLE_NAME
            // by LIKE.
            parser.Sql(@"SELECT ROLE_ID,
                               ROLE_NAME /*角色名称*/,
                               ROLE_LEVEL /*角色级别*/,
                               REMARK /*备注*/,
                               CREATOR /*创建人*/,
                               CREATED_DATE /*创建时间*/,
                               MODIFIER /*最后更新人员*/,
                               LAST_UPDATED_DATE /*最后更新时间*/,
                               IS_ENABLE /*是否可用:0不可用;1可用*/,
                               UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_APP_DB_ROLE
                         WHERE 1 = 1 AND IS_ENABLE = '1' ")
                .Sql("CREATOR", "AND CREATOR = @CREATOR")
                .Like("ROLE_NAME", "AND ROLE_NAME LIKE @ROLE_NAME");
            // The DataTable is returned directly, with no result dictionary or flag.
            return parser.Query(dicData);
        }
        /// <summary>
        /// 角色管理-保存
        /// </summary>
        public IDictionary<string, object> SaveRoleInfo(IDictionary<string, string> dicData, DbTransaction tran)
        {
            // An empty ROLE_ID selects an insert, and a missing key throws. On insert the row
            // count check below guards only against a failed insert.
            if (dicData["ROLE_ID"] == "")
            {
                #region 新增
                parser.Clear();
                parser.Sql(@"INSERT INTO T_APP_DB_ROLE
                            (ROLE_NAME /*角色名称*/, REMARK /*备注*/,CREATOR /*创建人*/)
                            VALUES(")
                            .Sql("ROLE_NAME", "@ROLE_NAME,")
                            .Sql("REMARK", " @REMARK,")
                            .Sql("CREATOR", " @CREATOR)");
                #endregion
            }
            else
            { 
                #region 修改
                parser.Clear();
                // WHERE 1=1 lets the keyed AND fragments that follow attach without special
                // handling for the first one.
                parser.Sql(@"UPDATE T_APP_DB_ROLE SET ")
                            .Sql("ROLE_NAME", "ROLE_NAME = @ROLE_NAME,")
                            .Sql("REMARK", "REMARK = @REMARK")
                            .Sql(" WHERE 1=1 ") 
                            .Sql("ROLE_ID", "AND ROLE_ID =@ROLE_ID")
                            .Sql("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                #endregion
            }

            int refRows = 0;
            if (tran == null)
            {
                refRows = parser.Update(dicData);
            }
            else
            {
                refRows = parser.Update(dicData, tran);
            }
            if (refRows <= 0)
            {
                throw new ConcurrencyException();
            }
            return ExecutionResult.Success();
        }

        /// <summary>
        /// 角色管理-删除
        /// </summary>
        public IDictionary<string, object> DelRoleInfo(IDictionary<string, string> dicData, DbTransaction tran)
        {
            // With an empty ROLE_ID no SQL is run, and the call fails as if no row matched.
            if (dicData["ROLE_ID"] == "")
            {
                throw new ConcurrencyException();
            }
            #region 删除
            parser.Clear();
            // Deletion is soft: IS_ENABLE becomes '0', guarded by the same UPDATE_CONTROL_ID
            // version check as the save.
            parser.Sql(@"UPDATE T_APP_DB_ROLE SET IS_ENABLE = '0'")
                        .Sql(" WHERE 1=1 ")
                        .Sql("ROLE_ID", "AND ROLE_ID =@ROLE_ID")
                        .Sql("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            #endregion

            int refRows = 0;
            if (tran == null)
            {
                refRows = parser.Update(dicData);
            }
            else
            {
                refRows = parser.Update(dicData, tran);
            }
            if (refRows <= 0)
            {
                throw new ConcurrencyException();
            }
            return ExecutionResult.Success();
        }
        /// <summary>
        /// 角色管理-删除菜单
        /// </summary>
        public IDictionary<string, object> DelRoleMenuInfo(IDictionary<string, string> dicData, DbTransaction tran)
        {
            // Unlike DelRoleInfo, an empty ROLE_ID here returns success without running any SQL.
            if (dicData["ROLE_ID"] == "")
            {
                return ExecutionResult.Success();
            }
            #region 删除
            parser.Clear();
            // This soft-disables every menu link of the role. The affected-row count is not
            // checked, so a role with no links still succeeds.
            parser.Sql(@"UPDATE T_APP_DB_ROLE_MENU_R SET IS_ENABLE = '0'")
                        .Sql(" WHERE 1=1 ")
                        .Sql("ROLE_ID", "AND ROLE_ID =@ROLE_ID");
            #endregion

            int refRows = 0;
            if (tran == null)
            {
                refRows = parser.Update(dicData);
            }
            else
            {
                refRows = parser.Update(dicData, tran);
            }
            return ExecutionResult.Success();
        }
        /// <summary>
        /// Same pattern as DelRoleMenuInfo, applied to the user-role links: empty ROLE_ID is a
        /// no-op success and the row count is ignored.
        /// </summary>
        public IDictionary<string, object> DelRoleUserInfo(IDictionary<string, string> dicData, DbTransaction tran)
        {
            if (dicData["ROLE_ID"] == "")
            {
                return ExecutionResult.Success();
            }
            #region 删除
            parser.Clear();
            parser.Sql(@"UPDATE T_APP_DB_USER_ROLE_R SET IS_ENABLE = '0'")
                        .Sql(" WHERE 1=1 ")
                        .Sql("ROLE_ID", "AND ROLE_ID =@ROLE_ID");
            #endregion

            int refRows = 0;
            if (tran == null)
            {
                refRows = parser.Update(dicData);
            }
            else
            {
                refRows = parser.Update(dicData, tran);
            }
            return ExecutionResult.Success();
        }
        /// <summary>
        /// 角色管理-获取选中角色的菜单信息
        /// </summary>
        public DataTable GetRoleMenu(IDictionary<string, string> dicData)
        {
            parser.Clear();
            // ROLE_ID sits in the ON clause, so every menu is returned. B.ROLE_ID is non-null only
            // where the role has that menu. For example, with menus M1 and M2 and a role holding
            // only M1, M1 carries the ROLE_ID and M2 carries NULL.
            parser.Sql(@"SELECT A.MENU_CODE, A.MENU_NAME, A.PARENT_CODE, B.ROLE_ID ,A.MENU_TYPE,A.MENU_USER
                          FROM T_APP_DB_MENU A
                          LEFT JOIN T_APP_DB_ROLE_MENU_R B
                            ON B.MENU_CODE = A.MENU_CODE")
                        .Sql("ROLE_ID", " AND B.ROLE_ID=@ROLE_ID")
                        .Sql(" ORDER BY A.ORDER_NO ");
            return parser.Query(dicData);
        }
        /// <summary>
        /// 角色管理-删除菜单信息
        /// </summary>
        public IDictionary<string, object> DelRoleMenu(IDictionary<string, string> dicData, DbTransaction tran)
        {
            parser.Clear();
            // This is a hard delete of the role's menu links. With SaveRoleMenu called once per
            // menu code, it lets a caller rewrite a role's menus inside one transaction.
            parser.Sql(@"DELETE FROM T_APP_DB_ROLE_MENU_R WHERE 1=1 ")
                    .Sql("ROLE_ID", "AND ROLE_ID = @ROLE_ID");
             // The transaction is passed straight through, with no null branch. The row count is
             // ignored, so deleting zero links is not an error.
             parser.Update(dicData, tran);
            return ExecutionResult.Success();
        }
        /// <summary>
        /// 角色管理-保存选中菜单
        /// </summary>
        public IDictionary<string, object> SaveRoleMenu(IDictionary<string, string> dicData, DbTransaction tran)
        {
            parser.Clear();
            // Each call inserts one role–menu pair, so the caller repeats it for each selected
            // MENU_CODE.
            parser.Sql(@"INSERT INTO T_APP_DB_ROLE_MENU_R(ROLE_ID,MENU_CODE) VALUES(")
                   .Sql("ROLE_ID", "@ROLE_ID,")
                   .Sql("MENU_CODE", "@MENU_CODE)");
            parser.Update(dicData, tran);
            return ExecutionResult.Success();
        }

        #region 角色管理-成员
        /// <summary>
        /// 角色管理-成员-列表
        /// </summary>
        public DataTable GetRoleMemberList(IDictionary<string, string> dicData)
        {
            parser.Clear();
            // LEFT JOINs keep a link row even when the user, employee or organization row is
            // absent; those columns then come back NULL. The ORG_ID filter compares against
            // T3.Companyid.
            parser.Sql(@"SELECT T.USER_ID, T1.USER_NAME, T2.EMP_NAME, T3.ORG_NAME
                          FROM T_APP_DB_USER_ROLE_R T
                          LEFT JOIN T_EAP_SYS_USER T1
                            ON T1.USER_ID = T.USER_ID
                          LEFT JOIN T_MDM_ORG_EMPLOYEE T2
                            ON T1.EMP_ID = T2.EMP_ID
                          LEFT JOIN T_EAP_SYS_ORGANIZATION T3
                            ON T1.ORG_ID = T3.ORG_ID
                         WHERE 1=1")
                       .Sql("ROLE_ID", " AND T.ROLE_ID = @ROLE_ID")
                       .Sql("ORG_ID", " AND T3.Companyid = @ORG_ID")
                       .Sql(" ORDER BY T3.ORG_NAME, T1.USER_NAME");
            return parser.Query(dicData);
        }

        /// <summary>
        /// 角色管理-成员-删除
        /// </summary>
        public int DelRoleMember(IDictionary<string, string> dicData)
        {
            // Returns the number of deleted links, or 0 if anything throws, including a missing
            // USER_LIST or ROLE_ID key.
            int sucessRow = 0;
            try
            {
                parser.Clear();
                parser.Sql(@"DELETE FROM T_APP_DB_USER_ROLE_R 
                         WHERE 1=1")
                         .Sql("ROLE_ID", " AND ROLE_ID = @ROLE_ID");
                // The copy receives the added USER_ID_n keys, so the caller's dictionary is left
                // unchanged.
                IDictionary<string, string> dicExecute = new Dictionary<string, string>(dicData);
                // USER_LIST is split on commas, and each id is trimmed of spaces and single quotes
                // and then bound as its own parameter. For example, "'u1', 'u2'" gives
                // USER_ID_0=u1 and USER_ID_1=u2, with SQL "AND USER_ID IN(@USER_ID_0,@USER_ID_1)".
                string[] userIds = dicData["USER_LIST"].Split(',');
                parser.Sql(" AND USER_ID IN(");
                for (int i = 0; i < userIds.Length; i++)
                {
                    string key = "USER_ID_" + i;
                    dicExecute[key] = userIds[i].Trim().Trim('\'');
                    parser.Sql(key, (i > 0 ? "," : "") + "@" + key);
                }
                parser.Sql(")");
                // No transaction is passed, so this delete stands on its own.
                sucessRow = parser.Update(dicExecute);
            }
            catch
            {
                sucessRow = 0;
            }
            return sucessRow;
        }

        /// <summary>
        /// 角色管理-成员-保存
        /// </summary>
        public int UpdateRoleMember(IDictionary<string, object> dicData)
        {
            // Opens its own transaction on the default gateway, and any caller transaction is not
            // used.
            int sucessRow = 0;
            //更新入库
            StringBuilder SB = new StringBuilder();
            DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                SB.Clear();
                // USER_LIST must hold a List<string>. A wrong type throws inside the try, which
                // rolls back and returns 0.
                List<string> UserList = (List<string>)dicData["USER_LIST"];
                // This parameter dictionary is shared by every MERGE, and USER_ID is overwritten
                // on each pass.
                IDictionary<string, string> dicexcute = ObjectExtentions.DicFilterToNew(dicData, "ROLE_ID");

                for (int i = 0; i < UserList.Count; i++)
                {
                    SB.Clear();
                    dicexcute["USER_ID"] = UserList[i];
                    // The MERGE inserts a pair only when it does not already exist, so re-saving
                    // current members adds no duplicates. It uses :name parameters and dual.
                    SB.Append(@"Merge into T_APP_DB_USER_ROLE_R t
                                    using (select :ROLE_ID as role_id,:USER_ID as user_id from dual)t2
                                    on ((t.role_id=t2.role_id)and(t.user_id=t2.user_id))
                                    WHEN NOT MATCHED THEN  
                                    INSERT (role_id,user_id)VALUES(:ROLE_ID,:USER_ID)");
                    // UNIQUE_FLAG must be present in dicData. The count from each call is
                    // overwritten and not checked.
                    sucessRow = DBVairable.UpdateDataByVairableWithTrans(SB.ToString(), dicexcute, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                }
                // Commit happens only after every user is processed. Any exception rolls back all
                // inserts, so members are added all or none.
                tran.Commit();
                // The result is 1 on commit whatever the per-row counts were, including for an
                // empty USER_LIST that inserts nothing.
                sucessRow = 1;
            }
            catch
            {
                tran.Rollback();
                sucessRow = 0;
            }
            return sucessRow;
        }
        #endregion
        #endregion
    }
}
