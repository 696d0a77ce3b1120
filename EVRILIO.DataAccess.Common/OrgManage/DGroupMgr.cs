/*
 * Data access for groups, each with its sales areas, its assigned dealers and one administrator
 * user. The read methods build SQL with named parameters and run it through DBVairable; the save
 * methods run several writes in one DbTransaction from Gateway.Default and commit only at the end.
 * The tables are linked by key: t_mdm_org_group.principal_name holds the admin user id, and
 * t_mdm_org_group_area_d.remark holds the group id of each dealer row. Every public method indexes
 * dic[StaticConstant.UNIQUE_FLAG] directly, so callers must always supply that key.
 */
using System;
using System.Data;
using System.Collections;
using EVRILIO.Tools;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using VELTALIX.TEC.Data.Data2;
namespace EVRILIO.DataAccess.Common.OrgManage
{
    /// <summary>
    /// Holds no state between calls, so each method builds its own SQL, parameters and transaction
    /// and depends only on the dictionary it is given.
    /// </summary>
    public class DGroupMgr
    {

        private string conn = "DPS";
        
        /// <summary>
        /// Optional filters come from the TEAM_CODE and GROUP_NAME keys. A missing or all-blank
        /// value adds no condition, so an empty dictionary, apart from the unique flag, returns
        /// every group.
        /// </summary>
        public DataTable GetGroupList(IDictionary<string, string> dic)
        {
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            // The left joins follow principal_name to the admin user, then to that user's employee
            // and role rows. A group with no admin still appears, with null user columns. A user
            // with two role rows gives two rows for the same group. addr_street is read back as
            // group_desc because SaveGroup stores GROUP_DESC in that column.
            sb.Append(@"select t.group_id,t.group_name,t.team_code,t.group_tel,t.addr_street as group_desc,t.addr,t.email,t1.user_name,t1.user_id,
                            t1.password,t1.org_id, t2.emp_id,t2.emp_name,t3.role_id from t_mdm_org_group t 
                            left join t_eap_sys_user t1 on t.principal_name=t1.user_id
                            left join t_mdm_org_employee t2 on t1.emp_id=t2.emp_id 
                            left join t_eap_sys_role_user t3 on t1.user_id=t3.user_id");

            List<Parameter> parList = new List<Parameter>();
            // The constant true condition lets each optional filter below begin with AND, whether
            // or not an earlier filter was added.
            sb.Append(" where 1=1 ");

            // The blank check uses the trimmed value, but the untrimmed value is what gets bound.
            // For example, " AB" passes the check and becomes "% AB%".
            if (dic.ContainsKey("TEAM_CODE") && dic["TEAM_CODE"].ToString().Trim().Length > 0)
            {
                Parameter par = new Parameter();
                sb.Append(" AND T.TEAM_CODE like :TEAM_CODE ");
                par.parameterName = "TEAM_CODE";
                // Both sides are wrapped in wildcards, so this is a contains match. A TEAM_CODE of
                // "AB" binds "%AB%" and matches "XABY".
                par.parameterValue = "%" + dic["TEAM_CODE"] + "%";
                parList.Add(par);
            }
            if (dic.ContainsKey("GROUP_NAME") && dic["GROUP_NAME"].ToString().Trim().Length > 0)
            {
                Parameter par = new Parameter();
                sb.Append(" AND T.GROUP_NAME like :GROUP_NAME ");
                par.parameterName = "GROUP_NAME";
                par.parameterValue = "%" + dic["GROUP_NAME"] + "%";
                parList.Add(par);
            }
            dt = DBVairable.QueryDataByVairable(sb.ToString(), parList, dic[StaticConstant.UNIQUE_FLAG], null);
            return dt;
        }

        /// <summary>
        /// Lists the dealer rows of one group together with each dealer's short name and area. The
        /// group is matched on the remark column, which the save methods fill with the group id.
        /// </summary>
        public DataTable GetDLRList(IDictionary<string, string> dic)
        {
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            // group_area_id is selected from both t and t2, so the result holds two columns
            // derived from that name.
            sb.Append(@"select t.group_area_id,t.dlr_id,t.remark as group_id,t1.dlr_short_name,t2.group_area_id,t2.group_area_name 
                            from t_mdm_org_group_area_d t left join t_mdm_org_dlr t1 on t.dlr_id=t1.dlr_id
                            left join t_mdm_org_group_area t2 on t.group_area_id= t2.group_area_id
                            where t.remark= :GROUP_ID");

            List<Parameter> parList = new List<Parameter>();

            if (dic.ContainsKey("GROUP_ID"))
            {
                Parameter par = new Parameter();
                par.parameterName = "GROUP_ID";
                par.parameterValue = dic["GROUP_ID"];
                parList.Add(par);
            }
            // CAR_BRAND_CODE is a comma-separated list. Each item may be wrapped in single quotes
            // with doubled inner quotes. Each item becomes its own bind parameter instead of being
            // written into the SQL text.
            if (dic.ContainsKey("CAR_BRAND_CODE"))
            {
                string[] brandCodes = dic["CAR_BRAND_CODE"].Split(',');
                List<string> brandNames = new List<string>();
                for (int i = 0; i < brandCodes.Length; i++)
                {
                    string code = brandCodes[i].Trim();
                    // Only items of two or more characters that start and end with a quote are
                    // unwrapped. For example, "'B''C'" becomes "B'C", while "A" and a lone "'" are
                    // kept as they are.
                    if (code.Length > 1 && code.StartsWith("'") && code.EndsWith("'"))
                    {
                        code = code.Substring(1, code.Length - 2).Replace("''", "'");
                    }
                    Parameter brandPar = new Parameter();
                    // Adding the index keeps parameter names unique. The input "'A','B'" produces
                    // CAR_BRAND_CODE0="A" and CAR_BRAND_CODE1="B", and the SQL "in
                    // (:CAR_BRAND_CODE0,:CAR_BRAND_CODE1)".
                    brandPar.parameterName = "CAR_BRAND_CODE" + i;
                    brandPar.parameterValue = code;
                    parList.Add(brandPar);
                    brandNames.Add(":CAR_BRAND_CODE" + i);
                }
                // An empty CAR_BRAND_CODE value still splits into one empty item, so the IN list
                // always has at least one parameter.
                sb.Append(" and t1.car_brand_code in (" + string.Join(",", brandNames) + ")") ;
            }

            dt = DBVairable.QueryDataByVairable(sb.ToString(), parList, dic[StaticConstant.UNIQUE_FLAG], null);
            return dt;
        }

        /// <summary>
        /// Lists the areas that belong to one group. GROUP_ID must be present in dic, because the
        /// indexer is used without checking for the key.
        /// </summary>
        public DataTable GetAreaList(IDictionary<string, string> dic)
        {
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            sb.Append(@"select t.group_area_id, t.group_area_name,t.group_id from t_mdm_org_group_area t where t.group_id=:GROUP_ID");

            List<Parameter> parList = new List<Parameter>();

            Parameter par = new Parameter();
            par.parameterName = "GROUP_ID";
            par.parameterValue = dic["GROUP_ID"];
            parList.Add(par);


            dt = DBVairable.QueryDataByVairable(sb.ToString(), parList, dic[StaticConstant.UNIQUE_FLAG], null);
            return dt;
        }


        /// <summary>
        /// Finds dealers from DLR_LIST that already have a row in t_mdm_org_group_area_d, so the
        /// caller can reject a dealer that is already assigned. STR2VARLIST turns DLR_LIST into a
        /// set of rows.
        /// </summary>
        public DataTable CheckDlRIsExist (IDictionary<string, string> dic)
        {
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();

            // When a group id is given, that group's own rows are left out, so the dealers of a
            // group being edited are not reported as conflicts with that same group.
            if (dic.ContainsKey("GROUP_ID") && dic["GROUP_ID"]!=string.Empty)
            {
                // Left joining the list and then requiring t3.dlr_id to be non-null keeps only
                // assignment rows whose dealer is in DLR_LIST, which works like an inner join.
                sb.Append(@"select t2.dlr_short_name,t2.dlr_id from t_mdm_org_group_area_d t left join t_mdm_org_dlr t2 on t.dlr_id =t2.dlr_id
                               left join (select a.column_value as dlr_id from table(STR2VARLIST(:DLR_LIST)) a) t3 on t.dlr_id =t3.dlr_id
                               where t3.dlr_id is not null and t.remark !=:GROUP_ID");
                IDictionary<string, string> _parameters = new Dictionary<string, string>();

                _parameters["DLR_LIST"] = dic["DLR_LIST"].ToString();
                _parameters["GROUP_ID"] = dic["GROUP_ID"].ToString();
                // This overload takes a string dictionary rather than a Parameter list, and it
                // passes null where the other queries pass the unique flag.
                dt = DBVairable.QueryDataByVairable(sb.ToString(), _parameters, null, null);
            }
            else
            {
                // Without a group id, any existing assignment of a listed dealer is reported,
                // including assignments to any group.
                sb.Append(@"select t2.dlr_short_name,t2.dlr_id from t_mdm_org_group_area_d t left join t_mdm_org_dlr t2 on t.dlr_id =t2.dlr_id
                               left join (select a.column_value as dlr_id from table(STR2VARLIST(:DLR_LIST)) a) t3 on t.dlr_id =t3.dlr_id
                               where t3.dlr_id is not null");
                IDictionary<string, string> _parameters = new Dictionary<string, string>();

                _parameters["DLR_LIST"] = dic["DLR_LIST"].ToString();
                dt = DBVairable.QueryDataByVairable(sb.ToString(), _parameters, null, null);
            }
            return dt;
        }


        /// <summary>
        /// 保存集团
        /// </summary>
        public IDictionary<string, object> SaveGroup(IDictionary<string, string> dic)
        {
            // Callers read the outcome from returnParams. "Result" holds an error message when a
            // validation check fails. "COUNT" is 1 after a commit. "GROUP_ID" is set only when a
            // new group is created.
            IDictionary<string, object> returnParams = new Dictionary<string, object>();
            //记录操作影响的行数(正确返回1，否则0)
            int cnt = 0;
            StringBuilder sb = new StringBuilder();
           
            string userId = string.Empty;
            // The transaction is started before any check. For that reason each early return below
            // rolls it back before returning.
            DbTransaction trans = Gateway.Default.BeginTransaction();
            try
            {
                

                //修改
                if (dic.ContainsKey("GROUP_ID") && dic["GROUP_ID"] != string.Empty)
                {
                    //处理员工
                    string empId = string.Empty;
                    // An empty EMP_ID means the group has no employee yet. In that case a
                    // placeholder employee is created with the code "GroupAdmin" and the group id
                    // as DLR_ID, and empId is filled in through the ref argument.
                    if (dic["EMP_ID"] != string.Empty && dic["EMP_ID"] != "")
                    {
                        empId = dic["EMP_ID"];
                    }
                    else
                    {
                        IDictionary<string, string> par = new Dictionary<string, string>();
                        par["CODE"] = dic["GROUP_CODE"];
                        par["EMP_CODE"] = "GroupAdmin";
                        par["EMP_NAME"] = "集团管理员_" + dic["USER_NAME"];
                        par["CREATOR"] = dic["CREATOR"];
                        par["MODIFIER"] = dic["CREATOR"];
                        par["DLR_ID"] = dic["GROUP_ID"];

                        // The employee insert is handed the same transaction as the group writes
                        // below.
                        DEmployeeMgr demp = new DEmployeeMgr();
                        var UsrCnt = demp.CreateSimpleEmployee(par, ref empId, dic[StaticConstant.UNIQUE_FLAG],
                            trans);
                    }

                    //修改用户
                     if (dic["USER_ID"] != string.Empty && dic["USER_ID"] != "")
                    {
                    IDictionary<string, string> dicUser = new Dictionary<string, string>();
                    dicUser["USER_ID"] = dic["USER_ID"];
                    dicUser[StaticConstant.UNIQUE_FLAG] = dic[StaticConstant.UNIQUE_FLAG];
                    dicUser["USER_NAME"] = dic["USER_NAME"];
                    dicUser["EMP_NAME"] = dic["EMP_NAME"];
                    dicUser["PASSWORD"] = dic["PASSWORD"];
                    dicUser["USER_DESC"] = "";
                    dicUser["USER_TYPE"] = "1";
                    dicUser["ORG_ID"] = dic["ORG_ID"];
                    dicUser["EMP_ID"] = empId;
                    dicUser["ENABLED"] = "1";
                    // The account is made active from now, with a disable date five years ahead,
                    // both written as "yyyy-MM-dd HH:mm:ss" strings.
                    dicUser["ACTIVE_DATE"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    dicUser["DISABLE_DATE"] = DateTime.Now.AddYears(5).ToString("yyyy-MM-dd HH:mm:ss");
                    DEmployeeMgr dempMgr1 = new DEmployeeMgr();
                    var iUserCount = dempMgr1.SaveUser(dicUser, ref userId, trans);

                    // userId is set back to the caller's USER_ID after SaveUser. This ensures the
                    // role, group and organisation writes below use that id, whatever SaveUser
                    // wrote into the ref argument.
                    userId = dic["USER_ID"];
                    }
                else
                {
                    DEmployeeMgr demp = new DEmployeeMgr();
                    // The whole input dictionary is passed to the existence check. If it finds a
                    // match, the transaction is rolled back and only the "Result" message is
                    // returned, with no COUNT.
                    if (demp.UserExisits(dic))
                    {
                        returnParams["Result"] = "管理员帐号名称已存在，请重新选择用户名";
                        trans.Rollback();
                        return returnParams;
                    }
                    
                    //新增用户
                    string USER_ID = StringHelper.GetGUID();
                    IDictionary<string, string> dicUser = new Dictionary<string, string>();
                    dicUser[StaticConstant.UNIQUE_FLAG] = dic[StaticConstant.UNIQUE_FLAG];
                    dicUser["USER_NAME"] = dic["USER_NAME"];
                    dicUser["PASSWORD"] = dic["PASSWORD"];
                    dicUser["USER_DESC"] = "";
                    dicUser["USER_TYPE"] = "1";
                    // A new admin user is attached to the group itself as its organisation, and
                    // userId receives its id from SaveUser.
                    dicUser["ORG_ID"] = dic["GROUP_ID"];
                    dicUser["EMP_ID"] = empId;
                    dicUser["EMP_NAME"] = "集团管理员_" + dic["USER_NAME"];
                    dicUser["ENABLED"] = "1";
                    dicUser["ACTIVE_DATE"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); 
                    dicUser["DISABLE_DATE"] = DateTime.Now.AddYears(5).ToString("yyyy-MM-dd HH:mm:ss");
                    var iUserCount = demp.SaveUser(dicUser, ref userId, trans);
                }
                    
                //角色授权
                sb.Clear();
                IDictionary<string, string> _parameters = new Dictionary<string, string>();
                _parameters["USER_ID"] = userId;

                // All existing role rows of the user are deleted before a single ROLE_ID row is
                // inserted, so after a save the user holds exactly one role. Reversing these two
                // steps would delete the new row as well.
                sb.Append(@"delete from t_eap_sys_role_user t where t.user_id=:USER_ID");
                DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);

                _parameters["ROLE_ID"] = dic["ROLE_ID"];

                sb.Clear();

                sb.Append(@"insert into t_eap_sys_role_user(table_id,role_id,user_id) 
                                    values(sys_guid(),:ROLE_ID,:USER_ID)");

                cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);

                

                    sb.Clear();

                    #region 更新集团信息
                    // The group's code is stored in team_code and its description in addr_street.
                    // The group is also re-enabled and given userId as its principal.
                    IDictionary<string, string> _parametera = dic.DicFilterToNew("GROUP_NAME,GROUP_CODE,GROUP_TEL,EMAIL,ADDR,GROUP_DESC,MODIFIER,GROUP_ID");
                    _parametera["USER_ID"] = userId;
                    sb.Append(@"update t_mdm_org_group t set t.group_name=:GROUP_NAME,t.TEAM_CODE=:GROUP_CODE,t.group_tel=:GROUP_TEL,
                                t.principal_name=:USER_ID,t.email=:EMAIL,t.addr=:ADDR,t.addr_street=:GROUP_DESC,t.is_enable='1',t.modifier=:MODIFIER where t.group_id=:GROUP_ID");
                    cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parametera, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);

                    sb.Clear();
                    #endregion

                    #region 更新组织人员关系表
                    IDictionary<string, string> _parameters1 = dic.DicFilterToNew("GROUP_NAME,GROUP_CODE,GROUP_ID,MODIFIER,CREATOR");
                    _parameters1["USER_ID"] = userId;
                    // The MERGE updates the matching org_info row, or creates one with org_type
                    // '3' if there is none. This also lets an edit repair a group that lacks its
                    // organisation row.
                    sb.Append(@"Merge into t_mdm_org_info t
                                    using (select :GROUP_ID as org_id from dual)t2
                                    on (t.org_id=t2.org_id)
                                    when matched then
                                    update 
                                    set t.org_code=:GROUP_CODE,t.org_name=:GROUP_NAME,t.ADMIN_ID=:USER_ID
                                    WHEN NOT MATCHED THEN  
                                    INSERT(org_id,org_code,org_name,org_type,creator,modifier,IS_ENABLE,ADMIN_ID,LINK_ID)
                                    values(:GROUP_ID,:GROUP_CODE,:GROUP_NAME,'3',:CREATOR,:MODIFIER,'1',:USER_ID,:GROUP_ID)");

                    cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters1, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                    sb.Clear();
                    _parameters1.Clear();

                    _parameters1 = dic.DicFilterToNew("GROUP_NAME,GROUP_CODE,GROUP_ID,CREATOR,MODIFIER");
                    // The system organisation row uses the group id as both org_id and COMPANYID,
                    // and uses parent '-1' when inserted.
                    sb.Append(@"merge into t_eap_sys_organization t1
                                    using (select :GROUP_ID as group_id from dual) t2
                                    on (t1.org_id=t2.group_id)
                                    when matched then
                                    update
                                    set t1.org_code=:GROUP_CODE,t1.org_name=:GROUP_NAME 
                                    when not matched then
                                    insert(org_id,parent_org_id,org_code,org_name,created_by,last_updated_by,COMPANYID)
                                     values(:GROUP_ID,'-1',:GROUP_CODE,:GROUP_NAME,:CREATOR,:MODIFIER,:GROUP_ID)");
                    cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters1, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                    sb.Clear();
                    _parameters1.Clear();

                    _parameters1 = dic.DicFilterToNew("GROUP_NAME,GROUP_CODE,GROUP_ID");
                    // The relation row reuses the group id as its own key, with parent '1' and the
                    // current timestamp when it is inserted.
                    sb.Append(@"merge into t_eap_sys_organization_real t1
                                    using (select :GROUP_ID as group_id from dual) t2
                                    on (t1.org_id=t2.group_id)
                                    when matched then
                                    update
                                    set t1.org_code=:GROUP_CODE,t1.org_name=:GROUP_NAME 
                                    when not matched then
                                    insert(org_realation_id,org_id,parent_org_realation_id,org_name,org_code,enabled,created_time)
                                    values(:GROUP_ID,:GROUP_ID,'1',:GROUP_NAME,:GROUP_CODE,'1',SYSTIMESTAMP(3))");
                     cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters1, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                    #endregion

                   // Dealer rows are rebuilt only when DLR_LIST is non-blank. A missing or blank
                   // list leaves the existing assignments as they are.
                   if (dic.ContainsKey("DLR_LIST") && dic["DLR_LIST"].ToString().Trim().Length > 0)
                   {
                       //更新大区明细数据                    
                       _parameters1.Clear();
                       _parameters1 = dic.DicFilterToNew("GROUP_ID");
                       sb.Clear();

                       // Every dealer row of the group is deleted first, then one row is inserted
                       // per listed dealer. As a result, dealers left out of the new list lose
                       // their assignment.
                       sb.Append(@"delete from t_mdm_org_group_area_d t 
                                    where t.remark=:group_id ");

                       cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters1, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);

                       _parameters1.Clear();
                       _parameters1 = dic.DicFilterToNew("CREATOR,MODIFIER,GROUP_ID,DLR_LIST");
                       sb.Clear();

                       // Each re-inserted dealer gets the group id both in GROUP_AREA_ID and in
                       // remark, so any area assignment made earlier by SaveArea is replaced by
                       // the group id.
                       sb.Append(@"insert into t_mdm_org_group_area_d(area_dlr_id,GROUP_AREA_ID,dlr_id,creator,modifier,is_enable,remark)
                                        select sys_guid() as area_dlr_id,:GROUP_ID,a.column_value as dlr_id,:CREATOR as creator,:MODIFIER as modifier,'1' as is_enable,:GROUP_ID as remark from table(STR2VARLIST(:DLR_LIST)) a");

                       cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters1, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);

                   }

                   sb.Clear();

                   _parameters1.Clear();

                    _parameters1 = dic.DicFilterToNew("GROUP_NAME,GROUP_CODE,GROUP_ID");
                    // The organisation tree node is keyed by org_tree_id equal to the group id.
                    // Its name and code are refreshed, or it is inserted at parent '-1' with fixed
                    // type values.
                    sb.Append(@"merge into t_mdm_org_relation_real t
                                    using(select :GROUP_ID as org_id,:GROUP_CODE as org_code,:GROUP_NAME as org_name from dual) t1
                                    on (t.org_tree_id=t1.org_id)
                                    when matched then
                                         update set t.org_name=t1.org_name,t.org_code=t1.org_code
                                    when not matched then
                                    insert (t.org_real_id,t.org_tree_id,t.parent_org_tree_id,t.org_name,t.org_code,
                                            t.tree_type,t.org_belong_type,t.creator,t.modifier,t.link_id,t.companyid)
                                    values(sys_guid(),:GROUP_ID,'-1',:GROUP_NAME,:GROUP_CODE,'3','2','1','1',:GROUP_ID,:GROUP_ID)");
                      cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters1, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);                    
                }
                else
                {                    
                    sb.Clear();
                    // The group code must be unique among org codes regardless of case. Both sides
                    // are upper-cased, so an input of "ab" matches an existing "Ab".
                    sb.Append(@"SELECT COUNT(1) as NUM FROM T_MDM_ORG_INFO T WHERE 1=1 ");
                    sb.Append(" and upper(t.ORG_CODE)=:GROUP_CODE ");

                    IDictionary<string, string> _parameters = new Dictionary<string, string>();
                    _parameters["GROUP_CODE"] = dic["GROUP_CODE"].ToString().ToUpper();

                    DataTable dtCheck = DBVairable.QueryDataByVairable(sb.ToString(), _parameters, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);

                    // A COUNT query always returns one row. The row-count check only guards the
                    // read of NUM before a positive count rejects the code.
                    if (dtCheck.Rows.Count > 0)
                    {
                        if (int.Parse(dtCheck.Rows[0]["NUM"].ToString())>0)
                        {
                            returnParams["Result"] = "集团编码已存在，请重新选择";
                            trans.Rollback();
                            return returnParams;
                        }
                    }
                    sb.Clear();
                    // Login names are checked the same way against the account table, again
                    // regardless of case.
                    sb.Append(@"SELECT COUNT(1) as NUM FROM T_MDM_ORG_ACCOUNT T WHERE 1=1 ");
                    sb.Append(" and upper(t.LOGIN_NAME)=:USER_NAME ");

                    IDictionary<string, string> _parameters2 = new Dictionary<string, string>();
                    _parameters2["USER_NAME"] = dic["USER_NAME"].ToString().ToUpper();

                    DataTable dtCheck1 = DBVairable.QueryDataByVairable(sb.ToString(), _parameters2, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
                    DEmployeeMgr demp = new DEmployeeMgr();
                    if (dtCheck1.Rows.Count > 0)
                    {
                        if (int.Parse(dtCheck1.Rows[0]["NUM"].ToString()) > 0)
                        {
                            returnParams["Result"] = "管理员帐号已存在，请重新选择用户名";
                            trans.Rollback();
                            return returnParams;
                        }               
                    }
               

                    //新增集团
                string groupId = StringHelper.GetGUID();
                string empId = string.Empty;
                string orgId = string.Empty;

                // Only the presence of the AUTOCREATED key matters, not its value. With the key, a
                // placeholder employee and the organisation are tied to the new group. Without it,
                // EMP_ID and ORG_ID must be supplied in dic.
                if (dic.ContainsKey("AUTOCREATED"))
                {
                    IDictionary<string, string> par = new Dictionary<string, string>();
                    par["CODE"] = dic["GROUP_CODE"];
                    par["EMP_CODE"] = "GroupAdmin";
                    par["EMP_NAME"] = "集团管理员_" + dic["USER_NAME"];
                    par["CREATOR"] = dic["CREATOR"];
                    par["MODIFIER"] = dic["CREATOR"];
                    par["DLR_ID"] = groupId;

                    
                    var UsrCnt = demp.CreateSimpleEmployee(par, ref empId, dic[StaticConstant.UNIQUE_FLAG],
                        trans);

                    orgId = groupId;
                }
                else
                {
                    empId = dic["EMP_ID"];
                    orgId = dic["ORG_ID"];
                }
                    //新增用户
                    IDictionary<string, string> dicUser = new Dictionary<string, string>();
                    dicUser[StaticConstant.UNIQUE_FLAG] = dic[StaticConstant.UNIQUE_FLAG];
                    dicUser["USER_NAME"] = dic["USER_NAME"];
                    dicUser["PASSWORD"] = dic["PASSWORD"];
                    dicUser["EMP_NAME"] = "集团管理员_" + dic["USER_NAME"];
                    dicUser["USER_DESC"] = "";
                    dicUser["USER_TYPE"] = "1";
                    dicUser["ORG_ID"] = orgId;
                    dicUser["EMP_ID"] = empId;
                    dicUser["ENABLED"] = "1";
                    dicUser["ACTIVE_DATE"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    dicUser["DISABLE_DATE"] = DateTime.Now.AddYears(5).ToString("yyyy-MM-dd HH:mm:ss");

                    // userId is filled here by SaveUser, and every statement below depends on it:
                    // the role row, principal_name and ADMIN_ID.
                    var iUserCount = demp.SaveUser(dicUser, ref userId, trans);

                    sb.Clear();
                    // The user dictionary is cleared and reused as the parameter set for the role
                    // insert, which binds only ROLE_ID. The user id is written into the SQL text.
                    dicUser.Clear();

                    dicUser["ROLE_ID"] = dic["ROLE_ID"];

                    sb.Append(@"insert into t_eap_sys_role_user(table_id,role_id,user_id) 
                                    values(sys_guid(),:ROLE_ID,'" + userId + @"')");

                    cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), dicUser, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                    sb.Clear();

                    #region 新增集团组织
                    //处理插入Sql字符串
                    _parameters = dic.DicFilterToNew("GROUP_NAME,GROUP_CODE,GROUP_TEL,EMAIL,ADDR,GROUP_DESC,CREATOR,MODIFIER");

                    // The new group starts with the admin user as principal. The same GROUP_DESC
                    // to addr_street mapping is used as in the edit path.
                    sb.Append(@"insert into t_mdm_org_group(group_id,team_code,group_name,principal_name,group_tel,email,addr,addr_street,creator,modifier)
                                    values('" + groupId + @"',:GROUP_CODE,:GROUP_NAME,'" + userId + @"',:GROUP_TEL,:EMAIL,:ADDR,:GROUP_DESC,:CREATOR,:MODIFIER)");

                    cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                    sb.Clear();

                    _parameters = dic.DicFilterToNew("GROUP_NAME,GROUP_CODE,CREATOR,MODIFIER");                    
                    // These inserts create the same set of organisation rows that the edit path
                    // merges: org_info, the system organisation, its relation row and the tree
                    // node. They must exist for the group to appear in the organisation structure.
                    sb.Append(@"insert into t_mdm_org_info(org_id,org_code,org_name,org_type,creator,modifier,IS_ENABLE,ADMIN_ID,LINK_ID)
                                values('" + groupId + @"',:GROUP_CODE,:GROUP_NAME,'3',:CREATOR,:MODIFIER,'1','" + userId + @"','" + groupId + @"')");

                    cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);


                     sb.Clear();
                      _parameters.Clear();
                     _parameters = dic.DicFilterToNew("GROUP_NAME,GROUP_CODE,MODIFIER,CREATOR");
                    sb.Append(@"insert into t_eap_sys_organization(org_id,parent_org_id,org_code,org_name,created_by,last_updated_by,COMPANYID)
                                    values('" + groupId + @"','-1',:GROUP_CODE,:GROUP_NAME,:CREATOR,:MODIFIER,'" + groupId + @"')");
                    cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                   sb.Clear();
                   _parameters.Clear();

                   _parameters = dic.DicFilterToNew("GROUP_NAME,GROUP_CODE");
                    sb.Append(@"insert into t_eap_sys_organization_real(org_realation_id,org_id,parent_org_realation_id,org_name,org_code,enabled,created_time)
                                    values('" + groupId + @"','" + groupId + @"','1',:GROUP_NAME,:GROUP_CODE,'1',SYSTIMESTAMP(3))");
                    cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);

                    sb.Clear();
                    _parameters.Clear();
                    _parameters = dic.DicFilterToNew("GROUP_NAME,GROUP_CODE");
                    sb.Append(@"insert into t_mdm_org_relation_real(org_real_id,org_tree_id,parent_org_tree_id,org_name,
                                    org_code,tree_type,org_belong_type,creator,modifier,link_id,companyid)
                                    values(sys_guid(),'" + groupId + @"','-1',:GROUP_NAME,:GROUP_CODE,'3','2','1','1','" + groupId + @"','" + groupId + @"')");
                    cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);

                   

                        // Listed dealers are assigned to the new group, with the group id in both
                        // GROUP_AREA_ID and remark, as in the edit path.
                        if (dic.ContainsKey("DLR_LIST") && dic["DLR_LIST"].ToString().Trim().Length > 0)
                        {
                            _parameters.Clear();
                            _parameters = dic.DicFilterToNew("CREATOR,MODIFIER,DLR_LIST");
                            sb.Clear();
                            sb.Append(@"insert into t_mdm_org_group_area_d(area_dlr_id,GROUP_AREA_ID,dlr_id,creator,modifier,is_enable,remark)
                                        select sys_guid() as area_dlr_id,'" + groupId + @"',a.column_value as dlr_id,:CREATOR as creator,:MODIFIER as modifier,'1' as is_enable,'" + groupId + @"' as remark from table(STR2VARLIST(:DLR_LIST)) a");

                            cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);
                        }

                        #endregion
                        returnParams["GROUP_ID"] = groupId;                    
                }

                // The commit is reached only after every write has succeeded, so COUNT is set only
                // when all writes are stored together.
                trans.Commit();
                returnParams["COUNT"] = 1;
            }
            catch (Exception exp)
            {
                // Any failure rolls back every write made so far. It is rethrown as a
                // DataAccessException that carries only the original message.
                trans.Rollback();
                throw new DataAccessException(exp.Message);
            }
            return returnParams;
        }


        /// <summary>
        /// 保存集团区域
        /// </summary>
        public int SaveArea(IDictionary<string, string> dic)
        {
            int cnt = 0;
            //记录操作影响的行数(正确返回1，否则0)            
            StringBuilder sb = new StringBuilder();

            DbTransaction trans = Gateway.Default.BeginTransaction();

            string areaId = string.Empty;

            try
            {

                //修改
                if (dic.ContainsKey("AREA_ID") && dic["AREA_ID"] != string.Empty)
                {
                    #region 更新集团区域信息
                    IDictionary<string, string> _parameters = dic.DicFilterToNew("AREA_NAME,GROUP_ID,MODIFIER,IS_ENABLE,AREA_ID");
                                       

                    sb.Append(@"update t_mdm_org_group_area t set t.group_area_name=:AREA_NAME,t.group_id=:GROUP_ID,t.modifier=:MODIFIER,
                                t.is_enable=:IS_ENABLE where t.group_area_id=:AREA_ID");

                    cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);


                    sb.Clear();

                    _parameters = dic.DicFilterToNew("AREA_ID,GROUP_ID,DLR_LIST");

                    // Only dealer rows that already belong to GROUP_ID through remark are moved,
                    // so listing a dealer of another group has no effect.
                    sb.Append(@"update  t_mdm_org_group_area_d t set t.group_area_id=:AREA_ID
                                    where t.remark = :GROUP_ID
                                    and t.dlr_id  in
                                    (select a.column_value from table(STR2VARLIST(:DLR_LIST)) a)");

                    cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);

                    sb.Clear();

                    _parameters.Clear();

                    _parameters = dic.DicFilterToNew("GROUP_ID,DLR_LIST_NOT_IN");

                    // Dealers in DLR_LIST_NOT_IN are reset to the area id '1'. This update runs
                    // after the one above, so a dealer named in both lists ends with '1'.
                    sb.Append(@"update  t_mdm_org_group_area_d t set t.group_area_id='1'
                                    where t.remark = :GROUP_ID
                                    and t.dlr_id  in
                                    (select a.column_value from table(STR2VARLIST(:DLR_LIST_NOT_IN)) a)");

                    cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);

                     #endregion

                }
                else
                {

                    //新增集团区域
                    areaId = StringHelper.GetGUID();
                
                    #region 新增集团区域
                    //处理插入Sql字符串
                    IDictionary<string, string> _parameters = dic.DicFilterToNew("AREA_NAME,GROUP_ID,CREATOR,MODIFIER,IS_ENABLE");

                    // The new area is inserted before its dealers are pointed at areaId, so the
                    // dealer rows always refer to an existing area.
                    sb.Append(@"insert into t_mdm_org_group_area(group_area_id,group_area_name,group_id,creator,modifier,is_enable)
                                values('"+areaId+"',:AREA_NAME,:GROUP_ID,:CREATOR,:MODIFIER,:IS_ENABLE)");

                    cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);

                    _parameters = dic.DicFilterToNew("DLR_LIST,GROUP_ID");

                    sb.Clear();

                    // A new area only takes dealers. No dealer is reset here, unlike the edit
                    // path.
                    sb.Append(@"update  t_mdm_org_group_area_d t set t.group_area_id='" + areaId + @"'
                                    where t.remark = :GROUP_ID
                                    and t.dlr_id  in
                                    (select a.column_value from table(STR2VARLIST(:DLR_LIST)) a)");

                    cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters, dic[StaticConstant.UNIQUE_FLAG].ToString(), trans);

                    #endregion

                }
                trans.Commit();
                // Intermediate row counts are discarded. The method reports 1 for any committed
                // save.
                cnt = 1;
            }
            catch (Exception exp)
            {
                trans.Rollback();
                throw new DataAccessException(exp.Message);
            }
            return cnt;
        }
        /// <summary>
        /// 获取集团信息
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable GetGroupInfo(IDictionary<string, string> dic)
        {
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            string sql = @"select t.group_id,t.team_code,t.group_name,t.group_tel,t.addr,t.email,t.addr_street
                            from t_mdm_org_group t where t.principal_name=:USER_ID";

            List<Parameter> parList = new List<Parameter>();

            Parameter par = new Parameter();
            par.parameterName = "USER_ID";
            par.parameterValue = dic["USER_ID"];
            parList.Add(par);

            dt = DBVairable.QueryDataByVairable(sql, parList, dic[StaticConstant.UNIQUE_FLAG],null);
            return dt;
        }

        /// <summary>
        /// 保存简单集团信息
        /// </summary>
        public int SaveSimpleGroup(IDictionary<string, string> dic)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                //处理更新Sql字符串
                IDictionary<string, string> _parameters = dic.DicFilterToNew("GROUP_TEL,EMAIL,ADDR,GROUP_DESC,MODIFIER,GROUP_ID");
                sb.Append(@"update t_mdm_org_group t set t.group_tel=:GROUP_TEL,t.email=:EMAIL,t.addr=:ADDR,
                            t.addr_street=:GROUP_DESC,t.is_enable='1',t.modifier=:MODIFIER where t.group_id=:GROUP_ID");
                // Passing null instead of a transaction runs the single update on its own. The
                // return value is whatever UpdateDataByVairableWithTrans reports.
                int cnt = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), _parameters, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
                return cnt;
            }
            catch (Exception)
            {
                // Any failure is replaced by a ConcurrencyException, and the original exception
                // and its message are not passed on.
                throw new ConcurrencyException();
            }
        }

        /// <summary>
        /// Lists the dealers assigned to a group through the remark column. The left join keeps an
        /// assignment row even when its dealer record is missing, with null dealer columns.
        /// </summary>
        public DataTable GetGroupDealerList(IDictionary<string, string> dic)
        {
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            sb.Append(@"select t.remark as group_id,t1.dlr_id,t1.dlr_code,t1.dlr_short_name from  t_mdm_org_group_area_d t 
              left join t_mdm_org_dlr t1 on t.dlr_id=t1.dlr_id
              where 1=1 
                 and t.remark=:GROUP_ID ");
            List<Parameter> parList = new List<Parameter>();

            Parameter par = new Parameter();
            par.parameterName = "GROUP_ID";
            par.parameterValue = dic["GROUP_ID"];
            parList.Add(par);

            dt = DBVairable.QueryDataByVairable(sb.ToString(), parList, dic[StaticConstant.UNIQUE_FLAG],null);
            return dt;
        }
    }
}
