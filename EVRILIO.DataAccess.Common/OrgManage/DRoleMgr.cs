/*
 * Reads and writes roles and their links to organizations, users and menu or button privileges, by
 * building SQL text with named ":" parameters and handing it to DBVairable together with the
 * dictionary value under StaticConstant.UNIQUE_FLAG. Each write method begins a transaction on the
 * default gateway, runs its statements in it, and returns 1 after commit or 0 after rollback when
 * an exception is caught. A role-menu save first deletes the role's privileges in the transaction.
 * It then hands new rows in batches of up to 500 to background threads running InsertData. The
 * instance fields threadCount and errFlag let CommitWhenInserted wait for every batch before it
 * commits or rolls back, so one instance should run only one menu save at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using VELTALIX.TEC.Data.Data2;
using System.Threading;

using EVRILIO.Tools;
using EVRILIO.Tools.DBHandle;

namespace EVRILIO.DataAccess.Common.OrgManage
{
    /// <summary>
    /// Its only state is the two public fields that coordinate the insert threads of a menu save;
    /// every other value is rebuilt from the caller's dictionary on each call.
    /// </summary>
    public class DRoleMgr
    {
        #region 角色创建查询
        /// <summary>
        /// Filters are appended only for keys present in dic, but the StaticConstant.UNIQUE_FLAG
        /// key is read with the indexer and so must always be present.
        /// </summary>
        public DataTable GetRoleList(IDictionary<string, string> dic)
        {
            // Returns one row per role and organization link: a role with several links appears
            // several times, and a role with none appears once with null link columns.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            // The org type label comes from the values list rows whose dic_type is ORG_TYPE. The
            // builtIn column shows one label for role_org_type '0' and the other for any other
            // value, including a null from a missing link. "where 1=1" lets every optional filter
            // begin with "and".
            strSql.Append(@"select t.role_id,t.role_code,t.role_name,t.role_desc,t.enabled,
                            t1.org_realation_id,t1.role_org_type,t3.dic_value,decode(t1.role_org_type,'0','是','否') as builtIn,sor.org_name 
                            from t_eap_sys_role t left join t_eap_sys_role_org t1 on t.role_id=t1.role_id
                            left join t_eap_sys_organization_real sor on t1.org_realation_id=sor.org_realation_id 
                            left join (select t2.dic_key,t2.dic_value from  T_EAP_SYS_VALUES_LIST t2
                            where t2.dic_type='ORG_TYPE')t3 on t1.org_realation_type= t3.dic_key
                            where 1=1  ");

            List<Parameter> pList = new List<Parameter>();
            if (dic.ContainsKey("ROLE_TYPE"))
            {// 组织关系类型
                // Keeps built-in roles (role_org_type '0') whose link type equals ROLE_TYPE. It
                // also keeps non-built-in roles ('1') linked either to ORG_ID itself or to a
                // direct child of ORG_ID in t_mdm_org_relation. Inside the subquery the alias t
                // means t_mdm_org_relation, not the role table.
                strSql.Append(@"and ((t1.org_realation_type=:ROLE_TYPE and t1.role_org_type='0') 
                                 or(t1.role_org_type='1' and 
                               ((t1.org_realation_id =:ORG_ID)or t1.org_realation_id in 
                                (select t.org_tree_id from t_mdm_org_relation t where t.parent_org_tree_id=:ORG_ID))))");
                Parameter p = new Parameter();
                p.parameterName = "ROLE_TYPE";
                p.parameterValue = dic["ROLE_TYPE"];
                pList.Add(p);

                // The clause above uses :ORG_ID, and ORG_ID is bound only inside the ROLE_TYPE
                // branch, so a caller sending ROLE_TYPE needs to send ORG_ID as well.
                if (dic.ContainsKey("ORG_ID"))
                {
                    Parameter p1 = new Parameter();
                    p1.parameterName = "ORG_ID";
                    p1.parameterValue = dic["ORG_ID"];
                    pList.Add(p1);
                }
            }
            if (dic.ContainsKey("ROLE_NAME"))
            {// 角色名称
                strSql.Append(" and t.role_name like :ROLE_NAME");
                Parameter p = new Parameter();
                p.parameterName = "ROLE_NAME";
                // Wrapping the value in % turns the filter into a substring match: "adm" becomes
                // "%adm%" and matches "sysadmin". An empty ROLE_NAME gives "%%", which matches
                // every non-null name.
                p.parameterValue = "%" + dic["ROLE_NAME"] + "%";
                pList.Add(p);
            }
            if (dic.ContainsKey("ROLE_ORG_TYPE"))
            {// 角色组织关系类型
                strSql.Append(" and t1.role_org_type = :ROLE_ORG_TYPE");
                Parameter p = new Parameter();
                p.parameterName = "ROLE_ORG_TYPE";
                p.parameterValue = dic["ROLE_ORG_TYPE"];
                pList.Add(p);
            }

            // Groups the output rows by linked organization; under Oracle's default ascending
            // order, rows with no link sort last.
            strSql.Append(" order by t1.org_realation_id");

            dt = DBVairable.QueryDataByVairable(strSql.ToString(), pList, dic[StaticConstant.UNIQUE_FLAG], null);

            return dt;
        }

        /// <summary>
        /// 保存角色
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int SaveRole(IDictionary<string, string> dic)
        {
            // Each statement's result overwrites this value, but the value returned is set only
            // after the transaction ends: 1 after commit, 0 after rollback.
            int iSucess = 0;
            StringBuilder strSql = new StringBuilder();
            string roleID = string.Empty;
            // The transaction is begun outside the try, so an exception from BeginTransaction
            // reaches the caller instead of becoming 0.
            DbTransaction transaction = VELTALIX.TEC.Data.Data2.Gateway.Default.BeginTransaction();
            try
            {
                // A non-empty ROLE_ID updates that role's code, name, description and modifier and
                // leaves its organization link as is. A missing or empty ROLE_ID inserts a new
                // role together with one organization link.
                if (dic.ContainsKey("ROLE_ID") && dic["ROLE_ID"] != string.Empty)
                {// 更新
                    roleID = StringHelper.GetGUID();
                    // The comma-separated list names the keys that the update statement binds.
                    IDictionary<string, string> dicRO = dic.DicFilterToNew("ROLE_CODE,ROLE_NAME,ROLE_DESC,MODIFIER,ROLE_ID");
                    strSql.Append(@"update t_eap_sys_role t set t.role_code=:ROLE_CODE,t.role_name=:ROLE_NAME,t.role_desc=:ROLE_DESC,t.last_updated_by=:MODIFIER
                                where t.role_id=:ROLE_ID");
                    iSucess = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dicRO, dic[StaticConstant.UNIQUE_FLAG].ToString(), transaction);
                }
                else
                {// 增加
                    // The same generated id is written into both inserts, so the new role_org row
                    // points at the new role row.
                    roleID = StringHelper.GetGUID();
                    IDictionary<string, string> dicRO = dic.DicFilterToNew("ROLE_CODE,ROLE_NAME,ROLE_DESC,CREATOR,MODIFIER");
                    // Both timestamps come from the database clock at millisecond precision
                    // through SYSTIMESTAMP(3).
                    strSql.Append(@"insert into t_eap_sys_role(role_id,role_code,role_name,role_desc,created_by,last_updated_by,CREATED_TIME,LAST_UPDATED_TIME)
                                values('" + roleID + "',:ROLE_CODE,:ROLE_NAME,:ROLE_DESC,:CREATOR,:MODIFIER,SYSTIMESTAMP(3),SYSTIMESTAMP(3))");
                    iSucess = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dicRO, dic[StaticConstant.UNIQUE_FLAG].ToString(), transaction);

                    // Without this Clear, the second insert text would be appended to the first.
                    strSql.Clear();
                    IDictionary<string, string> dicROrg = dic.DicFilterToNew("ORG_ID,CREATOR,MODIFIER,ORG_TYPE");
                    // New links are always created as role_org_type '1', which GetRoleList does
                    // not show as built-in, with enabled '1'. Their own id comes from sys_guid()
                    // in the database, and ORG_TYPE fills org_realation_type, which GetRoleList's
                    // ROLE_TYPE filter compares against.
                    strSql.Append(@"insert into t_eap_sys_role_org(role_org_id,role_id,org_realation_id,role_org_type,enabled,created_by,last_updated_by,CREATED_TIME,LAST_UPDATED_TIME,ORG_REALATION_TYPE)
                                values(sys_guid(),'" + roleID + "',:ORG_ID,'1','1',:CREATOR,:MODIFIER,SYSTIMESTAMP(3),SYSTIMESTAMP(3),:ORG_TYPE)");
                    iSucess = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dicROrg, dic[StaticConstant.UNIQUE_FLAG].ToString(), transaction);
                }
                // Committing only after both inserts means a failed link insert also undoes the
                // role row.
                transaction.Commit();
                // 1 is returned whatever the affected row counts were, so an update whose ROLE_ID
                // matches no row still reports 1.
                iSucess = 1;
            }
            catch (Exception ex)
            {
                // The caught exception is dropped; the caller learns only that the result is 0.
                transaction.Rollback();
                iSucess = 0;
            }

            return iSucess;
        }

        /// <summary>
        /// 删除角色
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int DeleteRole(IDictionary<string, string> dic)
        {
            // Removes the role's user links, then its organization links, then the role itself,
            // all in one transaction. The child rows are gone before the parent row is deleted,
            // and a failure at any step undoes all three.
            int iSucess = 0;
            StringBuilder strSql = new StringBuilder();
            DbTransaction transaction = VELTALIX.TEC.Data.Data2.Gateway.Default.BeginTransaction();
            try
            {
                // 删除角色用户关系
                strSql.Append("delete from  t_eap_sys_role_user t where t.role_id=:ROLE_ID");
                // One parameter dictionary serves all three statements, since each binds only
                // ROLE_ID.
                IDictionary<string, string> dicParameter = dic.DicFilterToNew("ROLE_ID");
                iSucess = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dicParameter, dic[StaticConstant.UNIQUE_FLAG].ToString(), transaction);

                // 角色组织关系
                strSql.Clear();
                strSql.Append("delete from t_eap_sys_role_org t where t.role_id=:ROLE_ID");
                iSucess = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dicParameter, dic[StaticConstant.UNIQUE_FLAG].ToString(), transaction);
                strSql.Clear();
                // 删除角色
                strSql.Append("delete from t_eap_sys_role t where t.role_id=:ROLE_ID ");
                iSucess = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dicParameter, dic[StaticConstant.UNIQUE_FLAG].ToString(), transaction);

                transaction.Commit();
                // 1 is returned even when ROLE_ID matched no rows.
                iSucess = 1;
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                iSucess = 0;
            }
            return iSucess;
        }
        #endregion
        /// <summary>
        /// 获取角色用户列表
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable GetRoleUserList(IDictionary<string, string> dic)
        {

            // Returns the users assigned to ROLE_ID with login name, employee name and
            // organization name. The left joins keep a user row when the employee or organization
            // row is missing.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            // t4 is joined only so the COMPANYID filter can use it; every t4 row matching the
            // employee's dlr_id yields its own output row.
            strSql.Append(@"select t.user_id,t1.user_name,t2.emp_name,t3.org_name 
                            from t_eap_sys_role_user t left join t_eap_sys_user t1 on t.user_id=t1.user_id 
                            left join t_mdm_org_employee t2 on t1.emp_id=t2.emp_id
                            left join t_mdm_org_relation_real t4 on t2.dlr_id=t4.link_id 
                            left join t_eap_sys_organization t3 on t1.org_id=t3.org_id 
                            where t.role_id =:ROLE_ID");

            List<Parameter> pList = new List<Parameter>();
            if (dic.ContainsKey("ROLE_ID") && dic.ContainsKey("ROLE_ID").ToString().Trim() != "")
            {
                Parameter p = new Parameter();
                p.parameterName = "ROLE_ID";
                p.parameterValue = dic["ROLE_ID"];
                pList.Add(p);
            }

            // Empty or whitespace-only values skip the filter here, unlike the filters in
            // GetRoleList.
            if (dic.ContainsKey("USER_NAME") && dic["USER_NAME"].ToString().Trim() != "")
            {
                strSql.Append(" and t1.user_name like :USER_NAME");
                Parameter p = new Parameter();
                p.parameterName = "USER_NAME";
                p.parameterValue = "%" + dic["USER_NAME"] + "%";
                pList.Add(p);
            }

            if (dic.ContainsKey("EMP_NAME") && dic["EMP_NAME"].ToString().Trim() != "")
            {
                strSql.Append(" and t2.emp_name like :EMP_NAME");
                Parameter p = new Parameter();
                p.parameterName = "EMP_NAME";
                p.parameterValue = "%" + dic["EMP_NAME"] + "%";
                pList.Add(p);
            }

            if (dic.ContainsKey("COMPANYID") && dic["COMPANYID"].ToString().Trim() != "")
            {
                // Company is matched exactly, without wildcards.
                strSql.Append(" and t4.companyid=:COMPANYID ");
                Parameter p = new Parameter();
                p.parameterName = "COMPANYID";
                p.parameterValue = dic["COMPANYID"];
                pList.Add(p);
            }
            dt = DBVairable.QueryDataByVairable(strSql.ToString(), pList, dic[StaticConstant.UNIQUE_FLAG], null);

            return dt;

        }


        /// <summary>
        /// 保存角色用户信息
        /// </summary>
        public int SaveRoleUser(IDictionary<string, object> dic)
        {
            // Adds each user in USER_LIST to ROLE_ID. Users already assigned to the role are kept
            // even when missing from the list.
            int iSucess = 0;
            StringBuilder strSql = new StringBuilder();
            DbTransaction transaction = VELTALIX.TEC.Data.Data2.Gateway.Default.BeginTransaction();
            try
            {
                strSql.Clear();
                // 用户列表
                List<string> userList = (List<string>)dic["USER_LIST"];
                // dicParameter is reused across the loop: USER_ID is overwritten on each pass
                // while ROLE_ID stays the same.
                IDictionary<string, string> dicParameter = dic.DicFilterToNew("ROLE_ID", false);
                // An empty list runs no statement and commits, so the method returns 1.
                for (int i = 0; i < userList.Count; i++)
                {
                    strSql.Clear();
                    dicParameter["USER_ID"] = userList[i];
                    // The MERGE inserts only when the role and user pair is not already present.
                    // Listing the same user twice, or re-saving an existing assignment, adds no
                    // second row. dual supplies the single source row.
                    strSql.Append(@"Merge into t_eap_sys_role_user t
                                    using (select :ROLE_ID as role_id,:USER_ID as user_id from dual)t2
                                    on ((t.role_id=t2.role_id)and(t.user_id=t2.user_id))
                                    WHEN NOT MATCHED THEN  
                                    INSERT(table_id,role_id,user_id)  values(sys_guid(),:ROLE_ID,:USER_ID)");
                    // All merges share one transaction, so one failing user undoes the earlier
                    // ones as well.
                    iSucess = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dicParameter, dic[StaticConstant.UNIQUE_FLAG].ToString(), transaction);
                }
                transaction.Commit();
                iSucess = 1;
            }
            catch
            {
                transaction.Rollback();
                iSucess = 0;
            }
            return iSucess;
        }

        /// <summary>
        /// 删除角色用户信息
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int DeleteRoleUser(IDictionary<string, object> dic)
        {
            int iSucess = 0;
            StringBuilder strSql = new StringBuilder();
            // 用户列表
            List<string> userList = (List<string>)dic["USER_LIST"];
            IDictionary<string, string> dicParameter = dic.DicFilterToNew("ROLE_ID", false);
            // USER_LIST and ROLE_ID are read before the transaction begins, so a missing key or a
            // wrong type throws to the caller instead of returning 0.
            DbTransaction transaction = VELTALIX.TEC.Data.Data2.Gateway.Default.BeginTransaction();
            try
            {
                for (int i = 0; i < userList.Count; i++)
                {
                    dicParameter["USER_ID"] = userList[i];
                    strSql.Clear();
                    // A user not assigned to the role deletes zero rows and raises no error.
                    strSql.Append(@"delete from t_eap_sys_role_user t where t.role_id=:ROLE_ID and t.user_id=:USER_ID");
                    iSucess = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dicParameter, dic[StaticConstant.UNIQUE_FLAG].ToString(), transaction);
                }
                transaction.Commit();
                iSucess = 1;
            }
            catch
            {
                transaction.Rollback();
                iSucess = 0;
            }
            return iSucess;
        }

        /// <summary>
        /// 获取角色菜单信息
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable GetRoleMenu(IDictionary<string, string> dic)
        {
            // Lists enabled menus, each with isChecked '1' when the role holds a privilege whose
            // object_id equals the menu id, and '0' otherwise.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            // The subquery does not filter by object_type, so a privilege of any type with a
            // matching id marks the menu. Oracle's decode treats null as equal to null, which
            // turns the unmatched left join into '0'.
            strSql.Append(@"select t.menu_id,t.parent_menu_id,t.menu_name,t.menu_order,decode(t3.object_id,null,'0','1') isChecked,t.form_id
                            from t_eap_sys_menu t left join 
                            (select t2.object_id from t_eap_sys_role_priv t2 where t2.role_id=:ROLE_ID) t3 on t.menu_id=t3.object_id
                            where 1=1 and t.enabled='1'  ");

            List<Parameter> pList = new List<Parameter>();

            if (dic.ContainsKey("ROLE_ID"))
            {
                Parameter p = new Parameter();
                p.parameterName = "ROLE_ID";
                p.parameterValue = dic["ROLE_ID"];
                pList.Add(p);
            }


            if (dic.ContainsKey("USER_ID"))
            {
                // The condition on t5.user_id drops the rows the left join would add, so only
                // menus granted to some role of USER_ID remain.
                strSql.Append(@" and t.menu_id in (select t4.object_id from t_eap_sys_role_priv t4 
                                left join t_eap_sys_role_user t5 on t4.role_id=t5.role_id
                                where t5.user_id=:USER_ID)");
                Parameter p = new Parameter();
                p.parameterName = "USER_ID";
                p.parameterValue = dic["USER_ID"];
                pList.Add(p);
            }
            // Only the key's presence matters; any value, including "0", limits the result to
            // menus the role holds.
            if (dic.ContainsKey("CHECKED"))
            {
                strSql.Append(" and t3.object_id is not null");
            }

            dt = DBVairable.QueryDataByVairable(strSql.ToString(), pList, dic[StaticConstant.UNIQUE_FLAG], null);
            return dt;
        }

        /// <summary>
        /// 保存角色菜单信息
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int SaveRoleMenu(IDictionary<string, object> dic)
        {
            // Replaces the role's privileges. MENU_LIST maps object id (key) to object type
            // (value). The delete runs in the transaction, while the inserts run on background
            // threads, and CommitWhenInserted decides the result.
            int iSucess = 0;
            StringBuilder strSql = new StringBuilder();
            DbTransaction transaction = VELTALIX.TEC.Data.Data2.Gateway.Default.BeginTransaction();
            try
            {
                strSql.Append("delete from t_eap_sys_role_priv t where t.role_id=:ROLE_ID");
                IDictionary<string, string> dicParameter = dic.DicFilterToNew("ROLE_ID", false);
                iSucess = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dicParameter, dic[StaticConstant.UNIQUE_FLAG].ToString(), transaction);
                strSql.Clear();
                dicParameter.Clear();
                // "where 1=0" returns no rows but gives the column layout, so dTable starts empty
                // with the privilege table's columns. The positional rows added below assume those
                // columns begin with table id, role id, object id and object type.
                strSql.Append("select * from t_eap_sys_role_priv where 1=0");
                DataTable dTable = DBVairable.QueryDataByVairableWithTrans(strSql.ToString(), dicParameter, dic[StaticConstant.UNIQUE_FLAG].ToString(), transaction);
                IDictionary<string, string> dictList = (IDictionary<string, string>)dic["MENU_LIST"];
                int indexNum = 0;
                // Both shared fields are reset before any thread starts, because
                // CommitWhenInserted compares threadCount with this save's batch count.
                threadCount = 0;
                errFlag = false;
                int threadID = 0;
                // Ceiling division gives the number of batches: 1 or 500 entries give 1, 501 gives
                // 2, and 0 gives 0. With 0, no thread starts, the wait ends at once, and the
                // commit keeps only the delete, so an empty list clears the role's privileges.
                int threadNum = (dictList.Count + 499) / 500;
                foreach (KeyValuePair<string, string> menuList in dictList)
                {
                    indexNum++;
                    string tableID = StringHelper.GetGUID();
                    dTable.Rows.Add(new object[]{tableID, dic["ROLE_ID"], menuList.Key, menuList.Value});
                    // A batch is sent each time the table reaches 500 rows, and the else branch
                    // sends the last partial batch. With 1203 entries, sends happen at entries
                    // 500, 1000 and 1203 (203 rows), 3 threads in all, matching (1203+499)/500 =
                    // 3. With exactly 1000, the last entry takes the first branch, so 2 threads
                    // start, matching 2.
                    if (dTable.Rows.Count % 500==0)
                    {
                        // The copy gives the thread its own table, so the Clear below and the rows
                        // added afterwards do not change a batch already in flight.
                        DataTable myTable = dTable.Copy();
                        ParameterizedThreadStart insertDataStart = new ParameterizedThreadStart(InsertData);
                        Thread insertDataThread = new Thread(insertDataStart);
                        IDictionary<string, object> dicPara = new Dictionary<string, object>();
                        dicPara["table"] = myTable;
                        dicPara["tableName"] = "t_eap_sys_role_priv";
                        object dicPara2 = (object)dicPara;
                        insertDataThread.Start(dicPara2);
                        dTable.Clear();
                    }
                    else if (indexNum == dictList.Count)
                    {
                        DataTable myTable = dTable.Copy();
                        ParameterizedThreadStart insertDataStart = new ParameterizedThreadStart(InsertData);
                        Thread insertDataThread = new Thread(insertDataStart);
                        IDictionary<string, object> dicPara = new Dictionary<string, object>();
                        dicPara["table"] = myTable;
                        dicPara["tableName"] = "t_eap_sys_role_priv";
                        object dicPara2 = (object)dicPara;
                        insertDataThread.Start(dicPara2);
                        dTable.Clear();
                    }
                }
                // Blocks until every started batch has reported back, then commits or rolls back
                // and returns 1 or 0.
                iSucess = CommitWhenInserted(transaction, threadNum);
            }
            catch
            {
                transaction.Rollback();
                iSucess = 0;
            }
            return iSucess;
        }

        /// <summary>
        /// 保存角色菜单信息
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int SaveRoleMenu_1(IDictionary<string, object> dic)
        {
            // Runs the same sequence as SaveRoleMenu: the parameterized delete in the transaction,
            // 500-row batches on threads, and the same wait and commit rule. The same batch
            // arithmetic applies.
            int iSucess = 0;
            StringBuilder strSql = new StringBuilder();
            string strInsert = "insert into t_eap_sys_role_priv(TABLE_ID,ROLE_ID,OBJECT_ID,OBJECT_TYPE) value ('{0}','{1}','{2}','{3}')";
            DbTransaction transaction = VELTALIX.TEC.Data.Data2.Gateway.Default.BeginTransaction();
            try
            {
                string delSql = "delete from t_eap_sys_role_priv t where t.role_id='" + dic["ROLE_ID"] + "'";
                CustomSqlSection customSqlSection = VELTALIX.TEC.Data.Data2.Gateway.Default.FromCustomSql(delSql);
                customSqlSection.SetTransaction(transaction);
                // This parameterized delete is the one that runs inside the transaction.
                strSql.Append("delete from t_eap_sys_role_priv t where t.role_id=:ROLE_ID");
                IDictionary<string, string> dicParameter = dic.DicFilterToNew("ROLE_ID", false);
                iSucess = DBVairable.UpdateDataByVairableWithTrans(strSql.ToString(), dicParameter, dic[StaticConstant.UNIQUE_FLAG].ToString(), transaction);
                strSql.Clear();
                dicParameter.Clear();
                strSql.Append("select * from t_eap_sys_role_priv where 1=0");
                DataTable dTable = DBVairable.QueryDataByVairableWithTrans(strSql.ToString(), dicParameter, dic[StaticConstant.UNIQUE_FLAG].ToString(), transaction);
                IDictionary<string, string> dictList = (IDictionary<string, string>)dic["MENU_LIST"];
                int indexNum = 0;
                threadCount = 0;
                errFlag = false;
                // Batch count is the same ceiling of the entry count over 500 used in
                // SaveRoleMenu.
                int threadNum = (dictList.Count + 499) / 500;
                foreach (KeyValuePair<string, string> menuList in dictList)
                {
                    indexNum++;
                    string tableID = StringHelper.GetGUID();
                    dTable.Rows.Add(new object[]{tableID, dic["ROLE_ID"], menuList.Key, menuList.Value});
                    if (dTable.Rows.Count%500==0)
                    {
                        DataTable myTable = dTable.Copy();
                        ParameterizedThreadStart insertDataStart = new ParameterizedThreadStart(InsertData);
                        Thread insertDataThread = new Thread(insertDataStart);
                        IDictionary<string, object> dicPara = new Dictionary<string, object>();
                        dicPara["table"] = myTable;
                        dicPara["tableName"] = "t_eap_sys_role_priv";
                        object dicPara2 = (object)dicPara;
                        insertDataThread.Start(dicPara2);
                        dTable.Clear();
                    }
                    else if(indexNum == dictList.Count)
                    {
                        DataTable myTable = dTable.Copy();
                        ParameterizedThreadStart insertDataStart = new ParameterizedThreadStart(InsertData);
                        Thread insertDataThread = new Thread(insertDataStart);
                        IDictionary<string, object> dicPara = new Dictionary<string, object>();
                        dicPara["table"] = myTable;
                        dicPara["tableName"] = "t_eap_sys_role_priv";
                        object dicPara2 = (object)dicPara;
                        insertDataThread.Start(dicPara2);
                        dTable.Clear();
                    }
                }
                iSucess = CommitWhenInserted(transaction, threadNum);
            }
            catch
            {
                transaction.Rollback();
                iSucess = 0;
            }
            return iSucess;
        }

        /// <summary>
        /// Waits until all threadNum insert threads of a role-menu save have finished, then
        /// commits the transaction and returns 1, or rolls it back and returns 0 when one failed.
        /// </summary>
        private int CommitWhenInserted(DbTransaction transaction, int threadNum)
        {
            // VolatileRead forces a fresh read of the counter on each 10 ms poll. Every InsertData
            // call increments the counter on both its success and its failure path, so the loop
            // ends once every batch started by the save has finished.
            while (Thread.VolatileRead(ref threadCount) != threadNum)
            {
                Thread.Sleep(10);
            }
            // Each worker sets errFlag before its increment, so a failure is already visible by
            // the time the count reaches threadNum.
            if (errFlag)
            {
                transaction.Rollback();
                return 0;
            }
            transaction.Commit();
            return 1;
        }

        /// <summary>
        /// 获取角色按钮信息
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable GetButtonList(IDictionary<string, string> dic)
        {
            // Lists form functions with isChecked '1' when the role holds a privilege of
            // object_type '2' for that function id. Unlike GetRoleMenu, no enabled filter applies.
            // CHECKED again acts by key presence alone.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"select t.function_id,t.form_id,t.function_name,t.function_code,decode(t3.object_id,null,'0','1') isChecked
                            from t_eap_sys_form_function t left join 
                            (select t2.object_id from t_eap_sys_role_priv t2 where t2.role_id=:ROLE_ID and t2.object_type='2') t3 on t.function_id=t3.object_id
                            where 1=1 ");

            List<Parameter> pList = new List<Parameter>();
            if (dic.ContainsKey("ROLE_ID"))
            {
                Parameter p = new Parameter();
                p.parameterName = "ROLE_ID";
                p.parameterValue = dic["ROLE_ID"].ToString();
                pList.Add(p);
            }
            if (dic.ContainsKey("CHECKED"))
            {
                strSql.Append(" and t3.object_id is not null");
            }

            dt = DBVairable.QueryDataByVairable(strSql.ToString(), pList, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);

            return dt;
        }

        /// <summary>
        /// 获取菜单角色列表
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable GetMenuRoleList(IDictionary<string, string> dic)
        {

            // Lists the roles holding a privilege whose object id equals a menu id, with the role,
            // menu, built-in label and organization name. Inner joins drop privileges whose role
            // or menu row no longer exists, and a role with several organization links gives one
            // row per link.
            DataTable dt = new DataTable();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"select t1.role_name ,t1.role_desc,t2.menu_name,decode(t3.role_org_type,'0','是','否') as builtIn,sor.org_name from t_eap_sys_role_priv t
                            inner join t_eap_sys_role t1 on t1.role_id=t.role_id
                            inner join t_eap_sys_menu t2 on t2.menu_id=t.object_id
                            left join t_eap_sys_role_org t3 on t1.role_id=t3.role_id
                            left join t_eap_sys_organization_real sor on t3.org_realation_id=sor.org_realation_id 
                            where 1=1 ");

            List<Parameter> pList = new List<Parameter>();
            if (dic.ContainsKey("MENU_ID"))//按钮查询中，传按钮ID
            {
                // Without MENU_ID, every menu privilege of every role is returned.
                strSql.Append(" and  t2.menu_id=:MENU_ID ");
                Parameter p = new Parameter();
                p.parameterName = "MENU_ID";
                p.parameterValue = dic["MENU_ID"].ToString();
                pList.Add(p);
            }


            dt = DBVairable.QueryDataByVairable(strSql.ToString(), pList, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dt;
        }

        //判断此角色编码是否存在
        public bool isExitRoleCode(IDictionary<string, string> dic)
        {

            // Reports whether another role already uses ROLE_CODE, which must be present in dic. A
            // non-empty ROLE_ID excludes that role itself. For example, if code R01 exists only on
            // role A, a check with ROLE_ID A returns false (an edit that keeps its own code), and
            // a check without ROLE_ID returns true.
            DataTable dt = new DataTable();
            List<Parameter> pList = new List<Parameter>();
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select count(*) con from t_eap_sys_role t where 1=1 ");
            Parameter pCode = new Parameter();
            pCode.parameterName = "ROLE_CODE";
            pCode.parameterValue = dic["ROLE_CODE"].ToString();
            pList.Add(pCode);
            if (dic.ContainsKey("ROLE_ID") && dic["ROLE_ID"] != string.Empty)
            {
                strSql.Append(" and t.role_code=:ROLE_CODE and t.role_id != :ROLE_ID ");
                Parameter p = new Parameter();
                p.parameterName = "ROLE_ID";
                p.parameterValue = dic["ROLE_ID"].ToString();
                pList.Add(p);
            }
            else
            {
                strSql.Append(" and t.role_code=:ROLE_CODE ");
            }

            dt = DBVairable.QueryDataByVairable(strSql.ToString(), pList, dic[StaticConstant.UNIQUE_FLAG], null);
            // count(*) returns one row even when nothing matches, so the decision rests on the
            // count. The unquoted alias con comes back from Oracle as CON.
            if (dt.Rows.Count > 0)
            {
                if (Convert.ToInt32(dt.Rows[0]["CON"].ToString()) > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Thread entry point for a menu-save batch: it expects a dictionary holding a DataTable
        /// under "table" and a table name under "tableName", and passes both to
        /// DBPatchOperator.InsertPatchDataEx.
        /// </summary>
        private void InsertData(object ParObject)
        {
            try
            {
                var dicParaObj = (IDictionary<string, object>)ParObject;
                DBPatchOperator aD = new DBPatchOperator();
                aD.InsertPatchDataEx((System.Data.DataTable)dicParaObj["table"], (string)dicParaObj["tableName"]);
                // The increment comes after the insert, so the waiting loop counts a batch only
                // once its insert has returned.
                Interlocked.Increment(ref threadCount);
            }
            catch
            {
                // A failed cast or insert lands here; setting errFlag before the increment keeps
                // the failure visible to CommitWhenInserted, and the increment still lets its wait
                // end.
                errFlag = true;
                Interlocked.Increment(ref threadCount);
            }
        }

        /// <summary>
        /// Number of finished insert batches in the current menu save. Worker threads raise it with
        /// Interlocked.Increment, CommitWhenInserted reads it with VolatileRead, and each menu save
        /// resets it to 0.
        /// </summary>
        public int threadCount = 0;
        /// <summary>
        /// Set to true by any failed batch and reset only when a menu save starts, so one failure
        /// makes CommitWhenInserted roll back.
        /// </summary>
        public bool errFlag = false;
    }
}
