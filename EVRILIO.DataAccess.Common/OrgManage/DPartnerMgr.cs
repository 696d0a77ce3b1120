/*
 * Reads and writes supplier records in an Oracle database: a filtered supplier listing, a
 * case-insensitive check for whether a supplier code is already taken among organization records,
 * and a save that either updates an existing supplier or creates a new one. A save writes, inside
 * one transaction, the supplier row, its administrator employee and user, the user's role link and
 * the matching rows in several organization tables. Every method reads the
 * StaticConstant.UNIQUE_FLAG entry of the caller's dictionary and passes it with each query, so
 * that key must be present. Each call builds its own SQL and parameters, and the methods share no
 * state while running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Common.OrgManage
{
    /// <summary>
    /// Stateless data-access class: callers pass every input as string keys in one dictionary and
    /// get back a table, a flag or a statement result.
    /// </summary>
    public class DPartnerMgr
    {
        private string conn = "DPS";

        /// <summary>
        /// 获取供应商数据
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns> 
        public DataTable GetPartnerList(IDictionary<string, string> dic)
        {
            // The empty table is replaced by the query result below, so it is only returned as-is
            // if that call returns nothing.
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            // Left joins keep suppliers that have no admin user, employee or role, with those
            // columns null. A user with several role rows gives one row per role, so a supplier
            // can appear more than once. decode turns is_enable '0' into '否' and every other
            // value, null included, into '是'.
            sb.Append(@"select t.supplier_id,t.supplier_name,t.supplier_desc,t.supplier_code,t.is_enable,t1.user_id,t1.password,t1.org_id,
                            t1.user_name,t2.emp_id,t2.emp_name,t3.role_id,decode(t.is_enable,'0','否','是') as enbaled
                            from t_mdm_org_supplier t left join t_eap_sys_user t1 on t.admin_id= t1.user_id
                            left join t_mdm_org_employee t2 on t1.emp_id=t2.emp_id
                            left join t_eap_sys_role_user t3 on t1.user_id=t3.user_id
                            where 1=1");

            // Each filter below adds one named bind parameter, so the SQL text and paramList
            // always grow together.
            List<Parameter> paramList = new List<Parameter>();
            // Only the presence of a key is tested, not its value. An empty SUPPLIER_ID still adds
            // the equality filter, and because Oracle treats '' as null, that filter matches no
            // rows.
            if (dic.ContainsKey("SUPPLIER_ID"))
            {
                sb.Append(" and t.supplier_id = :SUPPLIER_ID");
                Parameter paRel = new Parameter();
                paRel.parameterName = "SUPPLIER_ID";
                paRel.parameterValue = dic["SUPPLIER_ID"];
                paramList.Add(paRel);
            }

            if (dic.ContainsKey("SUPPLIER_NAME"))
            {
                sb.Append(" and t.supplier_name like :SUPPLIER_NAME");
                Parameter paRel = new Parameter();
                paRel.parameterName = "SUPPLIER_NAME";
                // Wrapped in % for a contains match: "abc" becomes "%abc%". An empty name gives
                // "%%", which matches every non-null name.
                paRel.parameterValue = "%" + dic["SUPPLIER_NAME"] + "%";
                paramList.Add(paRel);
            }

            if (dic.ContainsKey("SUPPLIER_CODE"))
            {
                sb.Append(" and t.supplier_code like :SUPPLIER_CODE");
                Parameter paRel = new Parameter();
                paRel.parameterName = "SUPPLIER_CODE";
                // Same contains match as the name filter, applied to the code column.
                paRel.parameterValue = "%" + dic["SUPPLIER_CODE"] + "%";
                paramList.Add(paRel);
            }

            if (dic.ContainsKey("ENABLED"))
            {
                sb.Append(" and t.is_enable = :ENABLED");
                Parameter paRel = new Parameter();
                paRel.parameterName = "ENABLED";
                paRel.parameterValue = dic["ENABLED"];
                paramList.Add(paRel);
            }

            // Missing UNIQUE_FLAG throws KeyNotFoundException from the dictionary indexer before
            // any query runs.
            dt = DBVairable.QueryDataByVairable(sb.ToString(), paramList, dic[StaticConstant.UNIQUE_FLAG]);

            return dt;
        }

        /// <summary>
        /// 判断供应商编码是否已存在
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public bool PartnerExisits(IDictionary<string, string> dic)
        {
            bool result = false;
            StringBuilder sBEW = new StringBuilder();
            // Counts rows in the organization info table, not the supplier table. The create
            // branch of SavePartner writes org_code there from SUPPLIER_CODE, so codes saved
            // through it are found here.
            sBEW.Append("SELECT COUNT(1) as NUM FROM T_MDM_ORG_INFO T WHERE 1=1  ");

            IDictionary<string, string> userParam = new Dictionary<string, string>();

            // An absent or empty SUPPLIER_CODE adds no filter. The count then covers every
            // organization row, so the method returns true whenever that table has any row.
            if (dic.ContainsKey("SUPPLIER_CODE") && dic["SUPPLIER_CODE"] != string.Empty)
            {
                sBEW.Append(" and upper(t.ORG_CODE)=:SUPPLIER_CODE ");
                // Both sides are upper-cased, so "ab1" and "AB1" count as the same code.
                userParam["SUPPLIER_CODE"] = dic["SUPPLIER_CODE"].ToString().ToUpper();
            }

            DataTable tableTmpEW = DBVairable.QueryDataByVairable(sBEW.ToString(), userParam, dic[StaticConstant.UNIQUE_FLAG]);

            // COUNT always returns exactly one row, so Rows[0][0] exists. Any value other than "0"
            // means the code is taken.
            if (tableTmpEW.Rows[0][0].ToString() != "0")
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 保存供应商信息
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int SavePartner(IDictionary<string, string> dic)
        {
            // Overwritten by every statement, so the value returned is the result of the last one
            // run: the role merge on update, or the organization relation insert on create.
            int ret = 0;

            StringBuilder sb = new StringBuilder();
            // Filled through ref by SaveUser, then written as the supplier's and organization's
            // admin id and used as the role link's user id.
            string userID = string.Empty;

            //事务处理
            DbTransaction myTran = Gateway.Default.BeginTransaction();
            // Every write below uses myTran. A failure in any step, including the duplicate-user
            // throw, lands in the catch, which rolls back everything done so far.
            try
            {
                //更新供应商具体数据
                if (dic.ContainsKey("SUPPLIER_ID") && dic["SUPPLIER_ID"] != string.Empty)
                {
                    #region 更新
                    //更新用户名、密码
                    string empID = string.Empty;
                    //添加人员
                    if (dic["EMP_ID"] == string.Empty)
                    {
                        //添加人员--创建供应商专属人员；
                        DEmployeeMgr dEMgr = new DEmployeeMgr();

                        // Runs when EMP_ID is empty. It creates a dedicated employee under the
                        // supplier (DLR_ID is the supplier id) with a fixed EMP_CODE and a name
                        // prefixed to the user name. empID is filled through ref, inside the same
                        // transaction.
                        IDictionary<string, string> simpleEmp = new Dictionary<string, string>();
                        simpleEmp["CODE"] = dic["SUPPLIER_CODE"];
                        simpleEmp["EMP_CODE"] = "PartAdmin";
                        simpleEmp["EMP_NAME"] = "供应商管理员_" + dic["USER_NAME"];
                        simpleEmp["CREATOR"] = dic["CREATOR"];
                        simpleEmp["MODIFIER"] = dic["CREATOR"];
                        simpleEmp["DLR_ID"] = dic["SUPPLIER_ID"];

                        ret = dEMgr.CreateSimpleEmployee(simpleEmp, ref empID, dic[StaticConstant.UNIQUE_FLAG], myTran);
                    }
                    else
                        empID = dic["EMP_ID"];
                    //更新用户
                    IDictionary<string, string> user = new Dictionary<string, string>();                    
                    // USER_ID is copied only when non-empty, so SaveUser gets no USER_ID key when
                    // the supplier had no user. In the update branch, dic must still hold USER_ID,
                    // USER_NAME, PASSWORD, EMP_NAME, EMP_ID and ROLE_ID.
                    if (dic["USER_ID"] != string.Empty)
                        user["USER_ID"] = dic["USER_ID"];
                    user[StaticConstant.UNIQUE_FLAG] = dic[StaticConstant.UNIQUE_FLAG];
                    user["USER_NAME"] = dic["USER_NAME"];
                    user["PASSWORD"] = dic["PASSWORD"];
                    user["USER_DESC"] = "";
                    user["USER_TYPE"] = "1";
                    user["ORG_ID"] = dic["SUPPLIER_ID"];
                    user["EMP_ID"] = empID;
                    user["EMP_NAME"] = dic["EMP_NAME"];
                    user["ENABLED"] = "1";
                    // The account is active from now and disabled five years later. Both dates are
                    // written as "yyyy-MM-dd HH:mm:ss" strings, e.g. 2030-01-01 09:00:00.
                    user["ACTIVE_DATE"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    user["DISABLE_DATE"] = DateTime.Now.AddYears(5).ToString("yyyy-MM-dd HH:mm:ss");

                    DEmployeeMgr dEMgr2 = new DEmployeeMgr();
                    // userID is whatever SaveUser sets through ref. The next lines replace it with
                    // the caller's USER_ID whenever one was supplied.
                    ret = dEMgr2.SaveUser(user, ref userID, myTran);
                    // SaveUser hands back the employee id; an existing user keeps its own user id.
                    if (dic["USER_ID"] != string.Empty)
                        userID = dic["USER_ID"];
                    //更新供应商信息
                    IDictionary<string, string> supParam = dic.DicFilterToNew("SUPPLIER_NAME,SUPPLIER_DESC,ENABLED,MODIFIER,SUPPLIER_CODE,SUPPLIER_ID");
                    sb.Append(@"update t_mdm_org_supplier t set t.supplier_name=:SUPPLIER_NAME,t.supplier_desc=:SUPPLIER_DESC,
                                t.is_enable=:ENABLED,t.modifier=:MODIFIER,t.supplier_code=:SUPPLIER_CODE,t.Admin_id=:ADMIN_ID
                                where t.supplier_id=:SUPPLIER_ID");
                    // ADMIN_ID is added after filtering because it comes from userID, not from
                    // dic.
                    supParam["ADMIN_ID"] = userID;
                    // Only the supplier row whose supplier_id equals SUPPLIER_ID changes. Its
                    // code, name, description, enable flag, modifier and admin are all
                    // overwritten.
                    ret = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), supParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), myTran);
                    sb.Clear();

                    //更新机构
                    IDictionary<string, string> orgParam = dic.DicFilterToNew("SUPPLIER_NAME,ENABLED,MODIFIER,SUPPLIER_CODE,SUPPLIER_ID");
                    // Keeps the organization info row, keyed by the same id as the supplier, in
                    // step with the supplier's code, name, flag and admin.
                    sb.Append(@"update t_mdm_org_info t set t.org_code=:SUPPLIER_CODE,t.org_name=:SUPPLIER_NAME,t.modifier=:MODIFIER,t.is_enable=:ENABLED
                                    ,t.admin_id=:ADMIN_ID
                                    where t.org_id =:SUPPLIER_ID");
                    orgParam["ADMIN_ID"] = userID;
                    ret = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), orgParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), myTran);
                    sb.Clear();

                    orgParam.Clear();
                    orgParam = dic.DicFilterToNew("SUPPLIER_NAME,SUPPLIER_CODE,SUPPLIER_ID");
                    // Only code and name are synced into the system organization table, so only
                    // those three keys are bound.
                    sb.Append(@"update t_eap_sys_organization t set t.org_code=:SUPPLIER_CODE,t.org_name=:SUPPLIER_NAME 
                                    where t.org_id =:SUPPLIER_ID");
                    ret = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), orgParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), myTran);
                    sb.Clear();

                    orgParam.Clear();
                    orgParam = dic.DicFilterToNew("SUPPLIER_NAME,SUPPLIER_CODE,SUPPLIER_ID");
                    // Same code and name sync for the real organization table, again keyed by
                    // org_id = SUPPLIER_ID.
                    sb.Append(@"update t_eap_sys_organization_real t set t.org_code=:SUPPLIER_CODE,t.org_name=:SUPPLIER_NAME 
                                    where t.org_id =:SUPPLIER_ID");
                    ret = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), orgParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), myTran);
                    sb.Clear();

                    orgParam.Clear();
                    orgParam = dic.DicFilterToNew("SUPPLIER_NAME,SUPPLIER_CODE,ENABLED,MODIFIER");
                    sb.Clear();
                    orgParam.Clear();
                    // This dictionary supplies the five named values used by the relation update
                    // below.
                    orgParam = dic.DicFilterToNew("SUPPLIER_NAME,SUPPLIER_CODE,SUPPLIER_ID,ENABLED,MODIFIER");
                    //更新组织关系实例
                    sb.Append(@"UPDATE T_MDM_ORG_RELATION_REAL T
                               SET 
                                   T.ORG_NAME          = @SUPPLIER_NAME,
                                   T.ORG_CODE         = @SUPPLIER_CODE,
                                   T.MODIFIER          = @MODIFIER,
                                   T.IS_ENABLE          = @ENABLED,
                                   T.UPDATE_CONTROL_ID          = sys_guid(),
                                   T.LAST_UPDATED_DATE = systimestamp
                             WHERE T.ORG_REAL_ID = @SUPPLIER_ID ");
                    // Matches relation rows by ORG_REAL_ID against SUPPLIER_ID. A fresh
                    // UPDATE_CONTROL_ID and timestamp are set on every matched row.
                    ret = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), orgParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), myTran);
                    sb.Clear();


                    orgParam.Clear();
                    // The dictionary is cleared first so that only ROLE_ID and USER_ID are bound
                    // to the merge.
                    orgParam["ROLE_ID"] = dic["ROLE_ID"];
                    orgParam["USER_ID"] = userID;
                    // Matching is on user_id alone. Any existing role rows for the user get the
                    // new role, and a user with none gets one inserted with a generated table_id.
                    sb.Append(@"Merge into t_eap_sys_role_user t
                                    using (select :ROLE_ID as role_id,:USER_ID as user_id from dual)t2
                                    on (t.user_id=t2.user_id)
                                    when matched then 
                                      update set t.role_id= t2.ROLE_ID
                                    when not matched then 
                                      insert(t.table_id,t.role_id,t.user_id)
                                      values(sys_guid(),t2.role_id,t2.user_id)");
                    ret = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), orgParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), myTran);
                    #endregion
                }
                else //新增
                {
                    #region 新增
                    //判断用户名是否重复
                    DEmployeeMgr dEMgr = new DEmployeeMgr();
                    // Checks the user name before anything is written. This branch does not call
                    // PartnerExisits, so a duplicate supplier code is not checked here.
                    bool isUserExisits = dEMgr.UserExisits(dic);

                    if (isUserExisits == true)
                    {
                        // Thrown inside the try, so the catch rolls back and rethrows it as a new
                        // DataAccessException with the same message.
                        throw new DataAccessException("用户名已存在，请重新选择用户名");
                    }

                    //添加供应商数据
                    string partId = StringHelper.GetGUID();
                    string empID = string.Empty;
                    string modelOrgID = string.Empty;
                    // Only the key's presence counts. With it, a new employee is created under
                    // partId and the user belongs to partId. Without it, the caller's EMP_ID and
                    // ORG_ID are used as given.
                    if (dic.ContainsKey("AUTOCREATED"))//自动创建人员
                    {
                        IDictionary<string, string> simpleEmp = new Dictionary<string, string>();
                        simpleEmp["CODE"] = dic["SUPPLIER_CODE"];
                        simpleEmp["EMP_CODE"] = "PartAdmin";
                        simpleEmp["EMP_NAME"] = "供应商管理员_" + dic["USER_NAME"];
                        simpleEmp["CREATOR"] = dic["CREATOR"];
                        simpleEmp["MODIFIER"] = dic["CREATOR"];
                        simpleEmp["DLR_ID"] = partId;
                        ret = dEMgr.CreateSimpleEmployee(simpleEmp, ref empID, dic[StaticConstant.UNIQUE_FLAG], myTran);
                        modelOrgID = partId;
                    }
                    else //直接添加用户
                    {
                        empID = dic["EMP_ID"];
                        modelOrgID = dic["ORG_ID"];
                    }

                    //用户数据
                    IDictionary<string, string> user = new Dictionary<string, string>();
                    // Unlike the update branch, EMP_NAME is built from the user name rather than
                    // read from dic.
                    user[StaticConstant.UNIQUE_FLAG] = dic[StaticConstant.UNIQUE_FLAG];
                    user["USER_NAME"] = dic["USER_NAME"];
                    user["PASSWORD"] = dic["PASSWORD"];
                    user["USER_DESC"] = "";
                    user["USER_TYPE"] = "1";
                    user["EMP_NAME"] = "供应商管理员_" + dic["USER_NAME"];
                    user["ORG_ID"] = modelOrgID;
                    user["EMP_ID"] = empID;
                    user["ENABLED"] = "1";
                    user["ACTIVE_DATE"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    user["DISABLE_DATE"] = DateTime.Now.AddYears(5).ToString("yyyy-MM-dd HH:mm:ss");
                    //创建用户
                    ret = dEMgr.SaveUser(user, ref userID, myTran);
                    sb.Clear();

                    user.Clear();
                    // The user dictionary is reused to carry only ROLE_ID, while the new userID is
                    // placed into the SQL text.
                    user["ROLE_ID"] = dic["ROLE_ID"];

                    sb.Append(@"insert into t_eap_sys_role_user(table_id,role_id,user_id) 
                                    values(sys_guid(),:ROLE_ID,'" + userID + @"')");
                    // Links the new user to the requested role. This must follow SaveUser, because
                    // userID is only known after that call.
                    ret = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), user, dic[StaticConstant.UNIQUE_FLAG].ToString(), myTran);
                    sb.Clear();


                    //供应商列表数据
                    IDictionary<string, string> supList = dic.DicFilterToNew("SUPPLIER_NAME,SUPPLIER_DESC,CAR_BRAND_CODE,CREATOR,ENABLED,MODIFIER,SUPPLIER_CODE");
                    
                    // partId becomes supplier_id and userID becomes admin_id. Both timestamps come
                    // from the database, and the SDP columns get the literal values shown.
                    sb.Append(@"insert into t_mdm_org_supplier(supplier_id,supplier_name,supplier_desc,
                                admin_id,creator,is_enable,modifier,supplier_code,CREATED_DATE,LAST_UPDATED_DATE,SDP_USER_ID,SDP_ORG_ID,UPDATE_CONTROL_ID)
                                values('")
                                .Append(partId).Append(@"',:SUPPLIER_NAME,:SUPPLIER_DESC,'")
                                .Append(userID)
                                .Append(@"',:CREATOR,:ENABLED,:MODIFIER,:SUPPLIER_CODE,systimestamp(6),systimestamp(6),'8888','2',sys_guid())");

                    ret = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), supList, dic[StaticConstant.UNIQUE_FLAG].ToString(), myTran);
                    sb.Clear();

                    //添加机构数据
                    IDictionary<string, string> orgList = dic.DicFilterToNew("SUPPLIER_NAME,CREATOR,MODIFIER,SUPPLIER_CODE,ENABLED");
                    
                    // The same partId is used as org_id and link_id, so the update branch can find
                    // this row by org_id = SUPPLIER_ID.
                    sb.Append(@"insert into t_mdm_org_info(org_id,org_code,org_name,org_type,creator,modifier,IS_ENABLE,ADMIN_ID,LINK_ID)
                                values('")
                                .Append(partId).Append(@"',:SUPPLIER_CODE,:SUPPLIER_NAME,'4',:CREATOR,:MODIFIER,:ENABLED,'")
                                .Append(userID).Append(@"','").Append(partId).Append("')");
                    ret = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), orgList, dic[StaticConstant.UNIQUE_FLAG].ToString(), myTran);
                    sb.Clear();


                    orgList.Clear();
                    orgList = dic.DicFilterToNew("SUPPLIER_NAME,SUPPLIER_CODE,MODIFIER,CREATOR");
                    // Stored as a root organization (parent '-1'), with COMPANYID also set to
                    // partId.
                    sb.Append(@"insert into t_eap_sys_organization(org_id,parent_org_id,org_code,org_name,created_by,last_updated_by,COMPANYID)
                                    values('")
                                    .Append(partId).Append(@"','-1',:SUPPLIER_CODE,:SUPPLIER_NAME,:CREATOR,:MODIFIER,'")
                                    .Append(partId).Append("')");
                    ret = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), orgList, dic[StaticConstant.UNIQUE_FLAG].ToString(), myTran);
                    sb.Clear();

                    orgList.Clear();
                    orgList = dic.DicFilterToNew("SUPPLIER_NAME,SUPPLIER_CODE");
                    // partId fills both org_realation_id and org_id, with parent id '1' and
                    // enabled '1'.
                    sb.Append(@"insert into t_eap_sys_organization_real(org_realation_id,org_id,parent_org_realation_id,org_name,org_code,enabled,created_time)
                                    values('")
                                    .Append(partId).Append(@"','").Append(partId).Append(@"','1',:SUPPLIER_NAME,:SUPPLIER_CODE,'1',SYSTIMESTAMP(3))");
                    ret = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), orgList, dic[StaticConstant.UNIQUE_FLAG].ToString(), myTran);
                    sb.Clear();

                    //插入组织关系
                    orgList.Clear();
                    orgList = dic.DicFilterToNew("SUPPLIER_NAME,SUPPLIER_CODE,ENABLED,CREATOR,MODIFIER");
                    // org_real_id is a new sys_guid, while org_tree_id and companyid are partId.
                    // link_id receives the supplier code, not partId.
                    sb.Append(@"insert into t_mdm_org_relation_real(org_real_id,org_tree_id,parent_org_tree_id,org_name,org_code,tree_type,org_belong_type,creator,modifier,is_enable,link_id,companyid)
                                values(sys_guid(),'").Append(partId).Append(@"','-1',:SUPPLIER_NAME,:SUPPLIER_CODE,'0','3',:CREATOR,:MODIFIER,:ENABLED,:SUPPLIER_CODE,'")
                                       .Append(partId).Append("')");
                    ret = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), orgList, dic[StaticConstant.UNIQUE_FLAG].ToString(), myTran);
                    sb.Clear();


                    orgList.Clear();
                    orgList = dic.DicFilterToNew("ENABLED,CREATOR,MODIFIER");
                    // The tree relation row carries only flags and audit fields, with the same
                    // tree and belong type codes as the relation instance above.
                    sb.Append(@"insert into t_mdm_org_relation(relation_pk_id,org_tree_id,parent_org_tree_id,tree_type,org_belong_type,parent_org_type,creator,modifier,is_enable,companyid)
                                values(sys_guid(),'").Append(partId).Append(@"','-1','0','3','2',:CREATOR,:MODIFIER,:ENABLED,'")
                                    .Append(partId).Append("')");
                    ret = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), orgList, dic[StaticConstant.UNIQUE_FLAG].ToString(), myTran);
                    #endregion
                }

                // Commit runs only after every statement of the chosen branch has succeeded, so a
                // save is applied completely or not at all.
                myTran.Commit();
            }
            catch (Exception e)
            {
                // Undoes every write made through myTran, including the employee and user rows
                // created by DEmployeeMgr.
                myTran.Rollback();
                // Only the message of the original exception is carried into the new
                // DataAccessException.
                throw new DataAccessException(e.Message);
            }

            // Returns the last statement's result, not a total count of affected rows.
            return ret;
        }
    }
}
